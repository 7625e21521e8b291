/*
 * Shows a grid of KYC document types for a contact being created or edited. From that grid the
 * user can open the camera page for a type or preview an already stored image. On Finish it checks
 * the required documents and submits the contact. The constructor takes the view model from
 * BindingContext, adds the Finish button and subscribes to the "KYC" message. Each message copies
 * the view model's document list and rebuilds the grid. Btn_Clicked validates, asks for
 * confirmation, serializes objModel with the attached documents, picks an update, create or
 * save-for-lead call, then navigates according to AppConstants flags. The view model's IsLoading
 * flag is the busy guard shared by the preview tap and the Finish button.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using CRMApp.Models.CRM;
using CRMApp.UtilityComponents;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static CRMApp.ServiceCalls.CRMCalls;

namespace CRMApp.Views.DetailViewContact
{
    public partial class KYCUploadDocuments : ContentPage
    {
        /// <summary>
        /// Built in code and appended to stkMainLayout after the XAML content, so it sits below the
        /// document grid.
        /// </summary>
        readonly Button btn;
        ImageSource DocImage;
        readonly ViewModels.KYCUploadDocumentsViewModel objUploadDocs;
        /// <summary>
        /// Seeded from the view model, then overwritten with objModel.LeadDetailId on every "KYC"
        /// message and every Finish press. Zero selects CreateContact on Finish, and a non-zero
        /// value sends the back button to the borrowers list.
        /// </summary>
        int LeadId;
        Grid gd;
        /// <summary>
        /// Page-local copy of the view model's lstDocs, replaced on each "KYC" message. The grid,
        /// the Finish validation and the submission all read this copy.
        /// </summary>
        System.Collections.Generic.List<UploadDocument> lstUploadDocs = new System.Collections.Generic.List<UploadDocument>();
        public KYCUploadDocuments()
        {
            InitializeComponent();
            // InitializeComponent must leave a KYCUploadDocumentsViewModel in BindingContext;
            // otherwise objUploadDocs is null and reading LeadId on the next line throws.
            objUploadDocs = BindingContext as ViewModels.KYCUploadDocumentsViewModel;
            LeadId = objUploadDocs.LeadId;

            btn = new Button
            {
                Text = "Finish",
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand,
                BackgroundColor = (Color)Application.Current.Resources["TileColor"],
                CornerRadius = 20,
                Margin = 10
            };
            btn.Effects.Add(Effect.Resolve("Gradient.GradientButton"));
            stkMainLayout.Children.Add(btn);
            btn.Clicked += Btn_Clicked;

            // The page itself is the subscriber. The handler ignores the sender and reads
            // objUploadDocs directly. An empty list leaves whatever grid was built before in
            // place. The subscription is removed only after a successful create on Finish.
            MessagingCenter.Subscribe<ViewModels.KYCUploadDocumentsViewModel>(this, "KYC", (s) =>
            {
                lstUploadDocs.Clear();
                // The copy constructor gives a new list but shares the UploadDocument objects with
                // the view model. Later edits to those objects, such as the .pdf rename on Finish,
                // are therefore visible on both sides.
                lstUploadDocs = new System.Collections.Generic.List<UploadDocument>(objUploadDocs.lstDocs);
                LeadId = objUploadDocs.objModel.LeadDetailId;
                if (lstUploadDocs.Count > 0)
                {
                    DocumentsToBeUploaded();
                }
            });
        }
        /// <summary>
        /// Clears StkSubLayout and builds one grid with star columns in a 4:1:1:4 ratio: document
        /// name, eye icon, camera icon and file count. Each row number is the item's index in
        /// lstUploadDocs, so a skipped item leaves an empty row. Any exception is swallowed, and in
        /// that case the grid is not added.
        /// </summary>
        void DocumentsToBeUploaded()
        {
            try
            {
                StkSubLayout.Children?.Clear();
                gd = new Grid()
                {
                    BackgroundColor = Color.White,
                    Padding = new Thickness(10, 0, 10, 10),
                    ColumnDefinitions = new ColumnDefinitionCollection()
                {
                    new ColumnDefinition(){Width =new GridLength(4,GridUnitType.Star)},
                    new ColumnDefinition(){Width =new GridLength(1,GridUnitType.Star)},
                    new ColumnDefinition(){Width =new GridLength(1,GridUnitType.Star)},
                    new ColumnDefinition(){Width =new GridLength(4,GridUnitType.Star)},
                }
                };
                // Comma-separated document type ids. They are matched as strings against
                // DocumentTypeId.ToString(), so "3" matches type 3 but " 3" with a space does not.
                // A matching row's name gets a trailing "*".
                var mandatoryDocs = AppConstants.loginModel.KYCIndividualReqDocs?.Split(',');
                foreach (var item in lstUploadDocs)
                {
                    // Document type id 1 never gets a row in this grid.
                    if (item.DocumentTypeId != 1)
                    {
                        var DocumentType = new Label();
                        if (mandatoryDocs != null && mandatoryDocs.Length > 0 && mandatoryDocs.Any(x => x.Equals(item.DocumentTypeId.ToString())))
                        {
                            DocumentType.Text = item.DocumentName + "*";
                        }
                        else
                        {
                            DocumentType.Text = item.DocumentName;
                        }
                        DocumentType.Style = (Style)Application.Current.Resources["BasicLabelStyle"];
                        var camera = new Image();
                        var viewDoc = new Image();
                        var customDoc = new Image();

                        camera.HeightRequest = 30;
                        camera.Source = "camera.png";
                        camera.Aspect = Aspect.AspectFit;
                        var cameraTap = new TapGestureRecognizer();
                        camera.GestureRecognizers.Add(cameraTap);
                        viewDoc.HeightRequest = 30;
                        viewDoc.Source = "eye.png";
                        viewDoc.Aspect = Aspect.AspectFit;
                        var viewEyeTap = new TapGestureRecognizer();
                        viewDoc.GestureRecognizers.Add(viewEyeTap);
                        // Ignored while IsLoading is true. Otherwise it fetches the stored
                        // document's URL, which arrives as a JSON string, and shows it in the
                        // imgDoc overlay. The flag is cleared on success, on an empty or null
                        // response, and on exception.
                        viewEyeTap.Tapped += async (s, e) =>
                        {
                            if (objUploadDocs.IsLoading == false)
                            {
                                try
                                {
                                    objUploadDocs.IsLoading = true;
                                    string response = await GetCustDocURL(item.UploadDocumentId);
                                    if (response != null)
                                    {
                                        string imgURL = JsonConvert.DeserializeObject<string>(response);
                                        if (!string.IsNullOrEmpty(imgURL))
                                        {
                                            // Uri throws on a malformed URL; the catch below then
                                            // only clears the busy flag.
                                            imgDoc.Source = ImageSource.FromUri(new Uri(imgURL));
                                            // Waits 100 ms after assigning the source before
                                            // making the overlay visible.
                                            await Task.Delay(100);
                                            imgDoc.IsVisible = true;
                                        }
                                    }
                                    objUploadDocs.IsLoading = false;
                                }
                                catch (Exception)
                                {
                                    objUploadDocs.IsLoading = false;
                                }
                                objUploadDocs.IsLoading = false;
                            }
                        };
                        // Not guarded by IsLoading. Passes this row's DocumentTypeId as
                        // "DocumentsID", because each lambda captures its own loop item.
                        cameraTap.Tapped += async (s, e) =>
                        {
                            var nav = new NavigationParameters
                            {
                                { "DocumentsID", item.DocumentTypeId }
                            };
                            await objUploadDocs._navigationService.NavigateAsync("MultipleDocsUploadPage", nav);
                        };
                        customDoc.Aspect = Aspect.AspectFit;
                        customDoc.HeightRequest = 60;
                        customDoc.WidthRequest = 100;

                        gd.Children.Add(DocumentType, 0, lstUploadDocs.IndexOf(item));
                        // The eye icon appears only for rows already stored on the server, that is
                        // with UploadDocumentId above zero.
                        if (item.UploadDocumentId > 0)
                        {
                            gd.Children.Add(viewDoc, 1, lstUploadDocs.IndexOf(item));
                        }
                        gd.Children.Add(camera, 2, lstUploadDocs.IndexOf(item));
                        // Blank when lstUploadFile is null, and "0" when the list exists but is
                        // empty.
                        var DocCount = new Label() { Text = item.lstUploadFile?.Count.ToString() };
                        DocCount.Style = (Style)Application.Current.Resources["BasicLabelStyle"];
                        gd.Children.Add(DocCount, 3, lstUploadDocs.IndexOf(item));
                    }
                }

                StkSubLayout.Children.Add(gd);
            }
            catch (Exception)
            {

            }
        }
        private async void Btn_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (!objUploadDocs.IsLoading)
                {
                    // Refreshes LeadId so that the create-or-save choice below uses the model's
                    // current lead.
                    LeadId = objUploadDocs.objModel.LeadDetailId;
                    System.Collections.Generic.List<UploadDocument> lstDocs = new System.Collections.Generic.List<UploadDocument>();
                    lstDocs.Clear();

                    if (!string.IsNullOrEmpty(AppConstants.loginModel.KYCIndividualReqDocs))
                    {
                        // Only the DocumentTypeId of these built entries is read below. int.Parse
                        // throws on a non-numeric entry, and the outer catch then reports "Failed
                        // To create Contact".
                        var ReqDocs = AppConstants.loginModel.KYCIndividualReqDocs?.Split(',');
                        foreach (var item in ReqDocs)
                        {
                            lstDocs.Add(new UploadDocument
                            {
                                DocumentTypeId = int.Parse(item),
                                EntityTypeId = EvtatoEntities.Customer,
                                UploadDate = DateTime.Now.Date,
                                FromBulkAssets = true,
                                DocumentName = AppConstants.GetEnumDescription((UploadDocumentTypes)int.Parse(item)).Replace(" ", "_") + ".jpg",
                            });
                        }
                        if (lstDocs.Count > 0)
                        {
                            foreach (var item in lstDocs)
                            {
                                // Nullable result. It is null when no row has that type, and null
                                // == 0 is false, so the check is skipped. It is 0 when the row
                                // exists but nothing is stored on the server yet. For example,
                                // with required ids "2,5", a type-2 row with UploadDocumentId 0
                                // and no files stops with "<name> is mandatory", while a missing
                                // type 5 passes.
                                var DocumentType = lstUploadDocs.Where(x => x.DocumentTypeId == item.DocumentTypeId).FirstOrDefault()?.UploadDocumentId;
                                if (DocumentType == 0)
                                {
                                    if (lstUploadDocs.Where(x => x.DocumentTypeId == item.DocumentTypeId).FirstOrDefault().lstUploadFile == null)
                                    {
                                        await Application.Current.MainPage.DisplayAlert("", lstUploadDocs.Where(x => x.DocumentTypeId == item.DocumentTypeId).FirstOrDefault()?.DocumentName + " is mandatory", "Ok");
                                        return;

                                    }
                                    else if (lstUploadDocs.Where(x => x.DocumentTypeId == item.DocumentTypeId).FirstOrDefault()?.lstUploadFile?.Count == 0)
                                    {
                                        await Application.Current.MainPage.DisplayAlert("", lstUploadDocs.Where(x => x.DocumentTypeId == item.DocumentTypeId).FirstOrDefault()?.DocumentName + " is mandatory", "Ok");
                                        return;
                                    }
                                }
                            }
                        }
                    }
                    // Counts rows whose lstUploadFile is not null, including empty lists. Rows
                    // stored only on the server with a null list do not count. With
                    // NoOfKYCRequiredDocs 3 and two such rows, the alert shows and nothing is
                    // sent.
                    if (AppConstants.loginModel.NoOfKYCRequiredDocs != null)
                    {
                        if (lstUploadDocs.Where(a => a.lstUploadFile != null).ToList().Count < AppConstants.loginModel.NoOfKYCRequiredDocs)
                        {
                            await Application.Current.MainPage.DisplayAlert("", $"Please Upload atleast {AppConstants.loginModel.NoOfKYCRequiredDocs} Documents", "ok");
                            return;
                        }
                    }
                    // Choosing "No" falls through to the IsLoading reset below without sending
                    // anything.
                    var ConfirmAlert = await Application.Current.MainPage.DisplayAlert("", "Are you sure to send the details.", "Yes", "No");
                    if (ConfirmAlert)
                    {
                        objUploadDocs.IsLoading = true;
                        foreach (var item in lstUploadDocs)
                        {
                            // A row with more than one captured file has ".jpg" in its name
                            // replaced by ".pdf", and a single file keeps its name. The rename
                            // changes the shared objects, so it persists if the submission is
                            // retried.
                            if (item.lstUploadFile != null && item.lstUploadFile.Count > 1)
                            {
                                item.DocumentName = item.DocumentName.Replace(".jpg", ".pdf");
                            }
                        }

                        // Only rows with a non-null file list are attached to the serialized
                        // model.
                        objUploadDocs.objModel.lstCustomerDocuments = lstUploadDocs.Where(x => x.lstUploadFile != null).ToList();
                        var customerData = JsonConvert.SerializeObject(objUploadDocs.objModel);
                        string Response = null;
                        // The request is chosen by mode. Editing with a loaded _editCus calls
                        // UpdateContact. Otherwise LeadId 0 calls CreateContact, and any other
                        // lead id calls SaveNewContactForLead.
                        if (objUploadDocs.edit && objUploadDocs._editCus != null)
                        {
                            Response = await UpdateContact(customerData);
                        }
                        else if (LeadId == 0)
                        {
                            Response = await CreateContact(customerData);
                        }
                        else
                        {
                            Response = await SaveNewContactForLead(customerData);

                        }
                        // A null response counts as failure, and the message wording depends on
                        // edit mode.
                        if (Response != null)
                        {
                            objUploadDocs.IsLoading = false;
                            // JObject.Parse throws on a non-JSON body, which sends control to the
                            // catch below.
                            var Responsejson = JObject.Parse(Response);
                            var data = JsonConvert.DeserializeObject<CustomerResponseModel>(Response);
                            // Success means ErrorMessage is null or empty. This is also true when
                            // data or objCustomer is null.
                            if (string.IsNullOrEmpty(data?.objCustomer?.ErrorMessage))
                            {
                                if (objUploadDocs.edit && objUploadDocs._editCus != null)
                                {
                                    if (data.objCustomer.StatusId == 0)
                                    {
                                        await Application.Current.MainPage.DisplayAlert("", "Contact Updated Successfully", "Ok");
                                    }
                                    AppConstants.customerData = null;
                                }
                                else
                                {
                                    // Stops listening for "KYC" once a new contact has been saved,
                                    // so later messages no longer rebuild this page.
                                    MessagingCenter.Unsubscribe<ViewModels.KYCUploadDocumentsViewModel>(this, "KYC");
                                    // StatusId 0 reports the new CustomerId and 2 reports pending
                                    // approval. Any other status shows no message but still
                                    // continues to navigation.
                                    if (data?.objCustomer?.StatusId == 0)
                                    {
                                        await Application.Current.MainPage.DisplayAlert("", "Contact Created Successfully with ID " + data?.objCustomer?.CustomerId, "Ok");
                                    }
                                    else if (data?.objCustomer?.StatusId == 2)
                                    {
                                        await Application.Current.MainPage.DisplayAlert("", "Contact Created Successfully and pending for approval", "Ok");
                                    }
                                    AppConstants.customerData = null;
                                }
                                // There are three outcomes. A new contact not started from the
                                // borrower page goes home. Otherwise, when the edit did not come
                                // from a lead, it alerts and goes home. Otherwise, when started
                                // from the borrower page, it returns to the lead's borrower list.
                                // If none of these apply, the page stays open.
                                if (!objUploadDocs.edit && objUploadDocs._editCus == null && !AppConstants.IsContactfromBorrowerPage)
                                {
                                    await objUploadDocs._navigationService.NavigateAsync("myapp:///NavigationPage/HomePage");
                                    AppConstants.customerData = null;
                                }
                                else if (!AppConstants.IsContactEditFromLead)
                                {
                                    await Application.Current.MainPage.DisplayAlert("", "Contact Updated Successfully", "Ok");
                                    await objUploadDocs._navigationService.NavigateAsync("myapp:///NavigationPage/HomePage");
                                    AppConstants.customerData = null;
                                }
                                else if (AppConstants.IsContactfromBorrowerPage)
                                {
                                    var nav = new NavigationParameters
                                    {
                                        { "LeadId", LeadId },
                                        { "LoanSegmentIndex",objUploadDocs.LoanSegmentIndex },
                                        { "ProductTypeId",objUploadDocs.ProductTypeId },
                                        { "LoanType",objUploadDocs.SelectedLoanType },
                                        { "BorrowerTypeId",objUploadDocs.objModel.LoanBorrowerTypeId }
                                    };
                                    // In edit mode the borrower list also receives the edit flag,
                                    // the edited contact and the lead status.
                                    if (objUploadDocs.edit)
                                    {
                                        nav.Add("IsContactEdit", objUploadDocs.edit);
                                        nav.Add("ContactEditModel", objUploadDocs._editCus);
                                        nav.Add("LeadStatus", objUploadDocs.LeadStatusId);
                                    }
                                    await objUploadDocs._navigationService.NavigateAsync("LeadBorrowersListPage", nav);
                                    AppConstants.customerData = null;
                                    // Cleared so that the next contact flow does not return to the
                                    // borrower list by default.
                                    AppConstants.IsContactfromBorrowerPage = false;
                                }
                            }
                            else
                            {
                                // Shows the server-supplied error text, and the user stays on the
                                // page.
                                await Application.Current.MainPage.DisplayAlert("", data.objCustomer.ErrorMessage, "Ok");
                            }
                        }
                        else
                        {
                            if (objUploadDocs.edit && objUploadDocs._editCus != null)
                                await Application.Current.MainPage.DisplayAlert("", "Failed To Update Contact", "Ok");
                            else
                                await Application.Current.MainPage.DisplayAlert("", "Failed To create Contact", "Ok");
                        }
                    }
                    // Reached after success, failure or cancel. The validation returns above exit
                    // earlier, but IsLoading has not been set at that point.
                    objUploadDocs.IsLoading = false;
                }
            }
            catch (Exception)
            {
                // Any exception in validation, the request or parsing clears the busy flag and
                // reports a create failure, even in edit mode.
                objUploadDocs.IsLoading = false;
                await Application.Current.MainPage.DisplayAlert("", "Failed To create Contact", "Ok");
            }
        }

        /// <summary>
        /// Hides the full-size document preview opened by the eye icon.
        /// </summary>
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                imgDoc.IsVisible = false;
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// When the edit came from a lead, default back behaviour applies. When a lead or a loaded
        /// edit is involved, it first starts navigation to LeadBorrowersListPage without awaiting
        /// it and clears the cached customer data. In every case it then returns the base result.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if (AppConstants.IsContactEditFromLead)
            {
                return base.OnBackButtonPressed();
            }
            if (LeadId != 0 || (objUploadDocs.edit && objUploadDocs._editCus != null))
            {
                var nav = new NavigationParameters
                {
                    { "LeadId", LeadId },
                    { "ProductTypeId",objUploadDocs.ProductTypeId },
                    { "LoanType",objUploadDocs.SelectedLoanType },
                    { "BorrowerTypeId",objUploadDocs.objModel.LoanBorrowerTypeId },
                    { "LoanSegmentIndex",objUploadDocs.LoanSegmentIndex }
                };
                if (objUploadDocs.edit)
                {
                    nav.Add("IsContactEdit", objUploadDocs.edit);
                    nav.Add("ContactEditModel", objUploadDocs._editCus);
                    nav.Add("LeadStatus", objUploadDocs.LeadStatusId);
                }
                objUploadDocs._navigationService.NavigateAsync("LeadBorrowersListPage", nav);
                AppConstants.customerData = null;
            }
            return base.OnBackButtonPressed();
        }
    }
}
