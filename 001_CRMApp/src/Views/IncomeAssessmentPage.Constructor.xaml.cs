/*
 * Loads the page's XAML, which sets the stack fields, then gives each of the three bound stacks an
 * item template built in code.
 */
using Xamarin.Forms;

namespace CRMApp.Views
{
    public partial class IncomeAssessmentPage : ContentPage
    {
        public IncomeAssessmentPage()
        {
            InitializeComponent();
            BindableLayout.SetItemTemplate(stkCattle, CreateIncomeAssessmentItemTemplate());
            BindableLayout.SetItemTemplate(stkAddIncome, CreateIncomeTypeTemplate());
            BindableLayout.SetItemTemplate(stkLiabilities, CreateLiveStockLiabilityTemplate());
        }
    }
}
