/*
 * Shows a read-only list of question and answer pairs in the page's grid. The view model comes
 * from the binding context. When it sends the "Hi" message, the page copies its question answers
 * and builds one grid row per pair in code.
 */
using System;
using CRMApp.Models.FI;
using CRMApp.ViewModels.FI;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Collections.Generic;
using Prism;
using Prism.Ioc;
using Telerik.XamarinForms.DataGrid;

namespace CRMApp.Views.FI
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FIApprovalViewPage : ContentPage
    {
        /// <summary>
        /// Taken from BindingContext in the constructor; its QuestionSetAnswer is read only once
        /// the message arrives.
        /// </summary>
        FIApprovalViewModel fiapprovalvm;
        List<QuestionAnswer> questionsAns = new List<QuestionAnswer>();
        public FIApprovalViewPage()
        {
            InitializeComponent();
            fiapprovalvm = BindingContext as FIApprovalViewModel;

            // The handler unsubscribes first, so the grid is filled only once; a later "Hi"
            // message would otherwise add a duplicate set of rows.
            MessagingCenter.Subscribe<FIApprovalViewModel>(this, "Hi", (s) =>
            {
                MessagingCenter.Unsubscribe<FIApprovalViewModel>(this, "Hi");
                questionsAns = fiapprovalvm.QuestionSetAnswer.QuestionAnswers;
                AddControlsFromCodeBehind();
            });
        }

        void AddControlsFromCodeBehind()
        {
            try
            {
                // A null or empty list leaves the grid unchanged.
                if (questionsAns != null && questionsAns.Count > 0)
                {
                    foreach (QuestionAnswer Item in questionsAns)
                    {
                        grdFI.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30, GridUnitType.Absolute) });
                        // The same three columns are reassigned on each pass. Star weights 38, 2
                        // and 60 out of 100 give the question 38% of the width, the colon 2% and
                        // the answer 60%.
                        grdFI.ColumnDefinitions = new ColumnDefinitionCollection
                        {
                            new ColumnDefinition { Width = new GridLength(38, GridUnitType.Star) },
                            new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) },
                            new ColumnDefinition { Width = new GridLength(60, GridUnitType.Star) },
                        };

                        Label labelQuestVal = new Label { Style = (Style)Application.Current.Resources["BasicLabelStyle"] };
                        {
                            labelQuestVal.Text = Item.Question;
                            labelQuestVal.FontSize = 12;
                        }
                        // Count - 1 is the row added in this pass, so each pair sits on its own
                        // 30-unit row.
                        grdFI.Children.Add(labelQuestVal, 0, grdFI.RowDefinitions.Count - 1);

                        Label labelSepVal = new Label { Style = (Style)Application.Current.Resources["BasicLabelStyle"] };
                        {
                            labelSepVal.Text = ":";
                            labelSepVal.FontSize = 12;
                        }
                        grdFI.Children.Add(labelSepVal, 1, grdFI.RowDefinitions.Count - 1);

                        Label labelAnsVal = new Label { Style = (Style)Application.Current.Resources["BasicLabelStyle"] };
                        {
                            labelAnsVal.Text = Item.Answer;
                            labelAnsVal.FontSize = 12;
                        }
                        grdFI.Children.Add(labelAnsVal, 2, grdFI.RowDefinitions.Count - 1);
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }
    }
}
