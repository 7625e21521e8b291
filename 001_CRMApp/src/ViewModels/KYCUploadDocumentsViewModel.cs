/*
 * Holds the state of the KYC upload screen, filled from navigation parameters before the page
 * appears. A first arrival supplies the required documents plus lead, product, loan and customer
 * context, and in edit mode the customer's saved documents replace entries of the same type. A
 * later arrival carrying "DocumentsID" only attaches files to the matching document. Both paths
 * send the "KYC" message so that a subscriber can refresh from this view model. Logout asks for
 * confirmation, then resets navigation to the login page.
 */
using Prism.Mvvm;
using Prism.Navigation;
using CRMApp.Models.CRM;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;
using CRMApp.UtilityComponents;
using Prism;
using CRMApp.Views;
using CRMApp.ServiceCalls;
using System;
using Plugin.Connectivity;
using Plugin.Media;
using System.Linq;

namespace CRMApp.ViewModels
{
    public class KYCUploadDocumentsViewModel : BindableBase, INavigationAware
    {
        public string SelectedLoanType = "";
        public int LeadId;
        /// <summary>
        /// Stays -1 unless a "LeadStatus" parameter arrives.
        /// </summary>
        public int LeadStatusId = -1;
        public int ProductTypeId;
        public string LoanSegmentIndex;
        public CustomerModal objModel = new CustomerModal();
        /// <summary>
        /// Kept between arrivals: the "DocumentsID" path searches the list stored by the earlier
        /// first arrival.
        /// </summary>
        public List<UploadDocument> lstDocs = new List<UploadDocument>();
        public INavigationService _navigationService { get; set; }
        private string _title;
        public bool edit;
        public CustomerModal _editCus;
        /// <summary>
        /// Documents already saved for the customer being edited; empty unless an edit model
        /// arrives.
        /// </summary>
        private List<UploadDocument> customerEditDocs = new List<UploadDocument>();
        public string Title
        {
            get => _title;
            set { SetProperty(ref _title, value); }
        }
        private bool _isLoading = false;
        public bool IsLoading
        {
            get => _isLoading;
            set
            {
                SetProperty(ref _isLoading, value);
            }
        }
        private bool _noDocs = false;
        public bool NoDocs
        {
            get => _noDocs;
            set { SetProperty(ref _noDocs, value); }
        }
        public ICommand TapLogoutCommand { get; set; }
        public KYCUploadDocumentsViewModel(INavigationService navigationService)
        {
            Title = "Upload KYC";
            _navigationService = navigationService;
            TapLogoutCommand = new Command(LogOut);

        }
        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
        }

        public void OnNavigatingTo(INavigationParameters parameters)
        {
            // With no parameters nothing changes, and the page keeps its previous state.
            if (parameters.Count > 0)
            {
                if (parameters.ContainsKey("DocumentsID"))
                {
                    // On this path "DocsUpload" holds a list of strings, while on a first arrival
                    // the same key holds documents. The early return leaves every other field
                    // unchanged.
                    List<string> tingasses = parameters["DocsUpload"] as List<string>;
                    int tek = (int)parameters["DocumentsID"];
                    UploadDocument docu = lstDocs.Where(d => d.DocumentTypeId == tek).FirstOrDefault();
                    docu.lstUploadFile = tingasses;
                    MessagingCenter.Send<KYCUploadDocumentsViewModel>(this, "KYC");
                    return;
                }
                if (parameters.ContainsKey("LeadStatus")) 
                {
                    LeadStatusId = (int)parameters["LeadStatus"];
                }
                if (parameters.ContainsKey("IsContactEdit"))
                {
                    edit = (bool)parameters["IsContactEdit"];
                    _editCus = parameters["ContactEditModel"] as CustomerModal;
                    if (_editCus != null)
                    {
                        customerEditDocs = _editCus.lstCustomerDocuments;
                    }
                }
                if (parameters.ContainsKey("ProductTypeId"))
                {
                    ProductTypeId = int.Parse(parameters["ProductTypeId"].ToString());
                }
                if (parameters.ContainsKey("LoanSegmentIndex"))
                {
                    LoanSegmentIndex = parameters["LoanSegmentIndex"] as string;
                }
                if (parameters.ContainsKey("LoanType")) {
                    SelectedLoanType = parameters["LoanType"].ToString();
                }
                if (parameters.ContainsKey("CustomerModel")) {
                    objModel = parameters["CustomerModel"] as  CustomerModal;
                }
                // Read without a ContainsKey check, so every first arrival is expected to supply
                // "DocsUpload".
                lstDocs = parameters["DocsUpload"] as List<UploadDocument>;
                if (parameters.ContainsKey("LeadId")) {
                    LeadId = (int)parameters["LeadId"];
                }
                if (lstDocs.Count > 0)
                {
                    if (edit && _editCus != null)
                    {
                        // Example: required types {1,2,3} with saved edit documents of types {2,4}
                        // give {1,3,2,4}. The saved copy wins for type 2, and type 4 is added even
                        // though it was not required.
                        lstDocs.RemoveAll(x => customerEditDocs.Any(y => y.DocumentTypeId == x.DocumentTypeId));
                        lstDocs.AddRange(customerEditDocs);
                        // Each name is the type's enum description with spaces turned into
                        // underscores, plus ".jpg". For example, "Id Proof" becomes
                        // "Id_Proof.jpg".
                        lstDocs.ForEach(x => x.DocumentName = (AppConstants.GetEnumDescription((UploadDocumentTypes)x.DocumentTypeId).Replace(" ", "_")) + ".jpg");
                    }
                    // Clears the single-file reference on every document so that nothing starts
                    // out attached.
                    foreach (var dm in lstDocs) {
                        dm.UploadFile = null;
                    }
                    MessagingCenter.Send<KYCUploadDocumentsViewModel>(this, "KYC");
                }
                else
                {
                    // An empty list shows the no-documents state and sends no message.
                    NoDocs = true;
                }

            }
        }

        private async void LogOut()
        {
            var confirm = await Application.Current.MainPage.DisplayAlert("", "Are you sure you want to logout?", "Yes", "No");

            if (confirm)
            {
                await _navigationService.NavigateAsync("myapp:///NavigationPage/LoginNewPage");
            }

        }
    }
}
