/*
 * Builds, in code, the row template for the enquiry details list. Each row is a CustomListViewCell
 * that holds a rounded, shadowed Frame. Inside the frame is a three-column grid: gray header
 * labels fill the first row, and labels bound to Question, Answer and AnswerRemarks fill the
 * second. Every label gets its style from GetStyle. GetStyle looks up "BasicLabelStyle" first in
 * the page's own resources and then in the application's.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CRMApp.CustomControls;

namespace CRMApp.Views
{
    public partial class EnquiryDetailsViewPage : ContentPage
    {
        /// <summary>
        /// Each call builds a new cell with its own labels. The bindings resolve against the cell's
        /// binding context, so each list item needs Question, Answer and AnswerRemarks properties.
        /// </summary>
        object LoadDataTemplate()
        {
            var cell = new CustomListViewCell();

            var questionLabel = new Label
            {
                Style = GetStyle("BasicLabelStyle"),
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
            };
            // The binding is by path name only, so a misspelt or missing property leaves the label
            // empty instead of throwing.
            questionLabel.SetBinding(Label.TextProperty, "Question");

            var answerLabel = new Label
            {
                Style = GetStyle("BasicLabelStyle"),
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
            };
            answerLabel.SetBinding(Label.TextProperty, "Answer");

            var answerRemarksLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                Style = GetStyle("BasicLabelStyle"),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
            };
            answerRemarksLabel.SetBinding(Label.TextProperty, "AnswerRemarks");

            // The columns are star-sized 2:5:3, so the grid's width splits 20%, 50% and 30%. For
            // example, 300 units gives 60, 150 and 90. Both rows are Auto, so each row is as tall
            // as its tallest label.
            var frame = new Frame
            {
                BorderColor = Color.LightGray,
                CornerRadius = 10,
                HasShadow = true,
                Margin = new Thickness(5),
                Padding = new Thickness(0),
                Content = new Grid
                {
                    Margin = new Thickness(5),
                    RowDefinitions =
                    {
                        new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto") },
                        new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto") },
                    },
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("2*")
                        },
                        new ColumnDefinition
                         { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("5*") },
                        new ColumnDefinition
                         { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("3*") }
                    },
                    Children =
                      {
                        {
                            new Label
                            {
                                // Each child entry gives column first and then row. These headers
                                // therefore sit in row 0, across columns 0 to 2, directly above
                                // the bound labels in row 1.
                                Text = "Question",
                                Style = GetStyle("BasicLabelStyle"),
                                HorizontalOptions = LayoutOptions.Center,
                                TextColor = Color.Gray,
                            },
                            0, 0
                        },
                        {
                            new Label
                            {
                                Text = "Answer",
                                Style = GetStyle("BasicLabelStyle"),
                                HorizontalOptions = LayoutOptions.Center,
                                TextColor = Color.Gray,
                            },
                            1, 0
                        },
                        {
                            new Label
                            {
                                Text = "Answer Remarks",
                                Style = GetStyle("BasicLabelStyle"),
                                HorizontalOptions = LayoutOptions.Center,
                                TextColor = Color.Gray,
                            },
                            2, 0
                        },
                        { questionLabel, 0, 1 },
                        { answerLabel, 1, 1 },
                        { answerRemarksLabel, 2, 1 },
                    },
                }
            };
            // The frame replaces the cell's entire view, so the grid is the only content shown for
            // each item.
            cell.View = frame;
            return cell;
        }

        /// <summary>
        /// Returns null when the key is found nowhere or its value is not a Style. Labels given a
        /// null Style keep their default look.
        /// </summary>
        Style GetStyle(string key)
        {
            object value;
            // The page's resources are checked first, so a page-level style with the same key
            // overrides the application-wide one.
            if (Resources != null && Resources.TryGetValue(key, out value))
                return value as Style;
            // The null-conditional operator covers the case where Application.Current is not set,
            // which falls through to returning null.
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value as Style;
            return null;
        }
    }
}
