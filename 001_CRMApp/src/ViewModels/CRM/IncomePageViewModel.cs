/*
 * Drives the income and business-details step for one lead. OnNavigatingTo reads the navigation
 * parameters, prefills the bound properties from the passed lead details, and starts unawaited
 * loads of the lead's references, the insurance companies and the regex validators. The buyer,
 * supplier and personal reference popups share one set of id, order, status and country fields.
 * Each popup save posts a BusinessLeadDetailDTO, then resets the form and reloads the three
 * reference lists. CompleteLead validates the form, builds an IncomeModel for a salaried or an
 * organization borrower, posts it and navigates on with the returned details. IsLoading is the
 * shared busy flag that most handlers check first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using CRMApp.Models.CRM;
using Prism.Mvvm;
using Prism.Navigation;
using Xamarin.Forms;
using CRMApp.UtilityComponents;
using CRMApp.ServiceCalls;
using Newtonsoft.Json;
using System.Text.RegularExpressions;
using Plugin.Media;
using System.IO;
using CRMApp.Interfaces;
using CRMApp.Models.FI;
using Newtonsoft.Json.Linq;
using System.Collections.ObjectModel;

namespace CRMApp.ViewModels.CRM
{
    /// <summary>
    /// Prism view model whose bindable properties all raise change notifications through
    /// SetProperty. Of the navigation callbacks, only OnNavigatingTo does any work, so all setup
    /// for a lead happens before the page appears. Most handlers are async void, so an exception
    /// they do not catch is not returned to any caller.
    /// </summary>
    public class IncomePageViewModel : BindableBase, INavigationAware, INavigatedAware, INavigatingAware
    {
        private INavigationService _navigationService;
        /// <summary>
        /// Lead snapshot passed in as the "LeadDetails" navigation parameter. OnNavigatingTo
        /// prefills the fields from it, and PincodeCommand reads its saved post office id to
        /// preselect a post office.
        /// </summary>
        private LeadDetailsRootObject LeadDetails;
        /// <summary>
        /// Lead id taken from the "LeadId" navigation parameter. It keys the reference fetch and is
        /// sent in every DTO and IncomeModel. BuyerEditClicked, SupplierEditClicked and
        /// PersonalEditClicked overwrite it with the edited row's LeadDetailId, so later saves,
        /// refreshes and the final submit use that value.
        /// </summary>
        private int LeadId;
        /// <summary>
        /// Text of the "LoanType" navigation parameter. CompleteLead goes to LeadSecurityPage only
        /// when it equals "Secured Loan" exactly, and to LeadOtherDetailsPage in every other case,
        /// including when it was never set.
        /// </summary>
        private string SelectedLoanType;
        #region Property for Command
        /// <summary>
        /// Commands bound by the page. Each one the handlers below rely on is created in the
        /// constructor, and the edit and delete commands receive the tapped LeadDetailReference as
        /// their parameter.
        /// </summary>
        public ICommand CompleteLeadCommand { set; get; }
        public ICommand TapSearchCommand { set; get; }
        public ICommand TapLogoutCommand { get; set; }
        public ICommand TapSettingsCommand { get; set; }
        public ICommand BorrowerTypeIndexChanged { get; set; }
        public ICommand PincodeChanged { set; get; }
        public ICommand BuyerPincodeChanged { set; get; }
        public ICommand SupplierPincodeChanged { set; get; }
        public ICommand PerPincodeChanged { set; get; }
        public ICommand BuyerCommand { set; get; }
        public ICommand SaveBuyerDetails { set; get; }
        public ICommand BuyerEditCommand { set; get; }
        public ICommand BuyerDeleteCommand { set; get; }
        public ICommand CloseBuyerCommand { set; get; }
        public ICommand SupplierCommand { set; get; }
        public ICommand SaveSupplierDetails { set; get; }
        public ICommand SupplierEditCommand { set; get; }
        public ICommand SupplierDeleteCommand { set; get; }
        public ICommand CloseSupplierCommand { set; get; }
        public ICommand PersonalCommand { set; get; }
        public ICommand SavePersonalDetails { set; get; }
        public ICommand PersonalEditCommand { set; get; }
        public ICommand PersonalDeleteCommand { set; get; }
        public ICommand ClosePersonalCommand { set; get; }
        public ICommand TotLactCommand { set; get; }
        public ICommand TotDryCommand { set; get; }
        public ICommand ITRIndexChangeCommand { set; get; }
        public ICommand CaptureITRUploadCommand { set; get; }
        public ICommand CancelITRSelected { set; get; }
        public ICommand ITRGallerySelected { set; get; }
        public ICommand ITRCameraSelected { set; get; }
        public ICommand ITRImageRemoveCommand { set; get; }
        public ICommand PregcattleIndexChangedCommand { set; get; }
        public ICommand GSTChangedCommand { set; get; }
        public ICommand AddIncomeChangedCommand { set; get; }
        #endregion

        #region Object Declaration
        /// <summary>
        /// Filled from the SaveLoanIncome response and handed to the next page as the "LeadDetails"
        /// navigation parameter.
        /// </summary>
        LeadOtherDetailsModel leadotherdetails = new LeadOtherDetailsModel();
        LeadBasicDetailsVM leadBasicDtls = new LeadBasicDetailsVM();
        /// <summary>
        /// Holds the most recently picked or captured ITR image. Each pick replaces this object
        /// while the earlier ones stay in lstITRImages, and only this one is checked by
        /// CompleteLead and uploaded by GetUploadedFiles.
        /// </summary>
        PDFImages ITRdoc = new PDFImages();
        #endregion

        #region Constructor
        /// <summary>
        /// Builds every picker source from its enum and wires the commands. It makes no service
        /// calls; those all start from OnNavigatingTo once the lead id is known.
        /// </summary>
        public IncomePageViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
            Title = "Business Details";

            #region Drop down source mapping
            // Each dictionary maps an enum member's integer value to its description, and the
            // bound list holds the descriptions in the order they were added. Picker position i
            // therefore matches ElementAt(i).Key. For an enum whose members are 1, 2 and 3,
            // picking the second row gives index 1 and key 2. Two members sharing one integer
            // value would make Add throw.
            foreach (var item in Enum.GetValues(typeof(EmploymentType)))
            {
                borrowerProfileSource.Add((int)item, AppConstants.GetEnumDescription((Enum)item));
            }
            // The code relies on the dictionary listing entries in insertion order, which holds
            // because nothing is ever removed from these maps.
            BorrowerProfileSource = borrowerProfileSource.Select(a => a.Value).ToList();

            foreach (var item1 in Enum.GetValues(typeof(OrganizationTypes)))
            {
                organizationTypeSource.Add((int)item1, AppConstants.GetEnumDescription((Enum)item1));
            }
            OrganizationTypeSource = organizationTypeSource.Select(a => a.Value).ToList();

            // StateSource order is what PincodeCommand searches by state name and what
            // CompleteLead maps back to a state id through stateSource.
            foreach (var item2 in Enum.GetValues(typeof(States)))
            {
                stateSource.Add((int)item2, AppConstants.GetEnumDescription((Enum)item2));
            }
            StateSource = stateSource.Select(a => a.Value).ToList();

            foreach (var item3 in Enum.GetValues(typeof(DesignationTypes)))
            {
                designationSource.Add((int)item3, AppConstants.GetEnumDescription((Enum)item3));
            }
            DesignationSource = designationSource.Select(a => a.Value).ToList();

            // The reference save methods map country picker positions 0 to 2 back to Countries
            // values by hand rather than through dicCountry.
            foreach (var item4 in Enum.GetValues(typeof(Countries)))
            {
                dicCountry.Add((int)item4, AppConstants.GetEnumDescription((Enum)item4));
            }
            lstCountry = dicCountry.Select(a => a.Value).ToList();

            foreach (var item5 in Enum.GetValues(typeof(enumVerification)))
            {
                VerifiedBuyer.Add((int)item5, AppConstants.GetEnumDescription((Enum)item5));
            }
            VerifiedBuyers = VerifiedBuyer.Select(a => a.Value).ToList();

            // EmpRelation is built from enumBloodRelations, the enum SavePersonalDetailsClicked
            // uses for the relation with the applicant. lstEmpRelation below comes from
            // EnumEmpRelation and feeds the livestock employee relation instead.
            foreach (var item6 in Enum.GetValues(typeof(enumBloodRelations)))
            {
                BloodRelation.Add((int)item6, AppConstants.GetEnumDescription((Enum)item6));
            }
            EmpRelation = BloodRelation.Select(a => a.Value).ToList();

            // Built from EnumAssetYesOrNo. The yes/no handlers below read picker index 0 as Yes
            // and every other index, including the unset -1, as No.
            foreach (var item7 in Enum.GetValues(typeof(EnumAssetYesOrNo)))
            {
                ITRFiled.Add((int)item7, AppConstants.GetEnumDescription((Enum)item7));
            }
            lstITR = ITRFiled.Select(a => a.Value).ToList();

            foreach (var item8 in Enum.GetValues(typeof(EnumFeedTypes)))
            {
                FeedTypes.Add((int)item8, AppConstants.GetEnumDescription((Enum)item8));
            }
            lstFeedTypes = FeedTypes.Select(a => a.Value).ToList();

            foreach (var item9 in Enum.GetValues(typeof(EnumAddIncomeSrc)))
            {
                AddIncomeSrc.Add((int)item9, AppConstants.GetEnumDescription((Enum)item9));
            }
            lstAddIncome = AddIncomeSrc.Select(a => a.Value).ToList();

            foreach (var item10 in Enum.GetValues(typeof(EnumEmpRelation)))
            {
                empRelation.Add((int)item10, AppConstants.GetEnumDescription((Enum)item10));
            }
            lstEmpRelation = empRelation.Select(a => a.Value).ToList();

            foreach (var item11 in Enum.GetValues(typeof(EnumReprodType)))
            {
                Reprodtype.Add((int)item11, AppConstants.GetEnumDescription((Enum)item11));
            }
            lstReprodType = Reprodtype.Select(a => a.Value).ToList();

            foreach (var item12 in Enum.GetValues(typeof(EnumBusinessPremise)))
            {
                BusinessPremise.Add((int)item12, AppConstants.GetEnumDescription((Enum)item12));
            }
            lstBusinessPremise = BusinessPremise.Select(a => a.Value).ToList();

            foreach (var item13 in Enum.GetValues(typeof(EnumConstitution)))
            {
                Constitutions.Add((int)item13, AppConstants.GetEnumDescription((Enum)item13));
            }
            lstConstitution = Constitutions.Select(a => a.Value).ToList();
            #endregion

            #region Command Mapping
            // These are plain Command objects without a CanExecute check. Double taps are held off
            // only by the IsLoading checks inside the handlers.
            CompleteLeadCommand = new Command(CompleteLead);
            TapSearchCommand = new Command(gotoSearchPage);
            TapLogoutCommand = new Command(LogOut);
            TapSettingsCommand = new Command(gotoPrintPage);
            BorrowerTypeIndexChanged = new Command(BorrowerTypeChanged);
            BuyerCommand = new Command(AddBuyerClicked);
            SaveBuyerDetails = new Command(SaveBuyerDetailsClicked);
            // The generic Command<LeadDetailReference> passes the bound item of the tapped list
            // row to the edit and delete handlers.
            BuyerEditCommand = new Command<LeadDetailReference>(BuyerEditClicked);
            BuyerDeleteCommand = new Command<LeadDetailReference>(BuyerDeleteClicked);
            CloseBuyerCommand = new Command(CloseBuyerClicked);
            SupplierCommand = new Command(AddSupplierClicked);
            SaveSupplierDetails = new Command(SaveSupplierDetailsClicked);
            SupplierEditCommand = new Command<LeadDetailReference>(SupplierEditClicked);
            SupplierDeleteCommand = new Command<LeadDetailReference>(SupplierDeleteClicked);
            CloseSupplierCommand = new Command(CloseSupplierClicked);
            PersonalCommand = new Command(AddPersonalClicked);
            SavePersonalDetails = new Command(SavePersonalDetailsClicked);
            PersonalEditCommand = new Command<LeadDetailReference>(PersonalEditClicked);
            PersonalDeleteCommand = new Command<LeadDetailReference>(PersonalDeleteClicked);
            ClosePersonalCommand = new Command(ClosePersonalClicked);
            TotLactCommand = new Command(TotalLactCalculation);
            TotDryCommand = new Command(TotalDryCalculation);
            PincodeChanged = new Command(PincodeCommand);
            ITRIndexChangeCommand = new Command(ITRIndexCommand);
            CaptureITRUploadCommand = new Command(CaptureITRCommand);
            CancelITRSelected = new Command(CancelITRSelectedCommand);
            ITRGallerySelected = new Command(ITRGalleryChoosen);
            ITRCameraSelected = new Command(ITRCameraChoosen);
            ITRImageRemoveCommand = new Command(RemoveITRImage);
            PregcattleIndexChangedCommand = new Command(PregcattleIndexChanged);
            GSTChangedCommand = new Command(GSTChanged);
            AddIncomeChangedCommand = new Command(AddIncomeChanged);
            #endregion
        }

        /// <summary>
        /// Index 0 of the additional income picker means Yes and shows the amount field. No, or no
        /// selection, hides it without clearing AddIncomeAmt, and CompleteLead still sends that
        /// amount.
        /// </summary>
        private void AddIncomeChanged()
        {
            if (AddIncomeIndex == 0)
            {
                IsAddIncomeAmtVisible = true;
            }
            else
            {
                IsAddIncomeAmtVisible = false;
            }
        }

        /// <summary>
        /// Choosing Yes enables the GST entry and clears earlier text, so re-selecting Yes always
        /// starts empty. Choosing No disables the entry but keeps its text. CompleteLead copies GST
        /// only while IsGstNoEnabled is true.
        /// </summary>
        private void GSTChanged()
        {
            //selection= 0 -Yes,1-No
            if (GSTNo == 0)
            {
                IsGstNoEnabled = true;
                GST = string.Empty;
            }
            else
            {
                IsGstNoEnabled = false;
            }
        }

        /// <summary>
        /// IsPregCattle decides whether CompleteLead checks and sends the due date and reproduction
        /// type.
        /// </summary>
        private void PregcattleIndexChanged()
        {
            //selection= 0 -Yes,1-No
            if (PregcattleIndex == 0)
            {
                IsPregCattle = true;
            }
            else
            {
                IsPregCattle = false;
            }
        }

        /// <summary>
        /// ITRUploadStk shows the upload area and makes CompleteLead require an image in ITRdoc
        /// before submitting.
        /// </summary>
        private void ITRIndexCommand()
        {
            //selection= 0 -Yes,1-No
            if (ITRIndex == 0)
            {
                ITRUploadStk = true;
            }
            else
            {
                ITRUploadStk = false;
            }
        }

        /// <summary>
        /// Shows the choice between camera and gallery. Both choosers hide it again as their first
        /// step.
        /// </summary>
        private void CaptureITRCommand(object obj)
        {
            ITRCamAction = true;
        }

        private void CancelITRSelectedCommand(object obj)
        {
            ITRCamAction = false;
        }

        /// <summary>
        /// Picks a photo, keeps its raw bytes and a base64 string of the resized bytes, and appends
        /// it to lstITRImages. A cancelled pick returns null and changes nothing. Failures are only
        /// reported to App Center Crashes, tagged with this method's name.
        /// </summary>
        private async void ITRGalleryChoosen(object obj)
        {
            try
            {
                ITRCamAction = false;

                MemoryStream ms = new MemoryStream();

                // Initialize must complete before IsPickPhotoSupported is read.
                await CrossMedia.Current.Initialize();

                // Without photo access the alert is shown and nothing is added.
                if (!CrossMedia.Current.IsPickPhotoSupported)
                {
                    await Application.Current.MainPage.DisplayAlert("Photos Not Supported", ":( Permission not granted to photos.", "Ok");
                    return;
                }

                var file = await CrossMedia.Current.PickPhotoAsync(new Plugin.Media.Abstractions.PickMediaOptions
                {
                    PhotoSize = Plugin.Media.Abstractions.PhotoSize.Medium,
                    CompressionQuality = 100,
                    CustomPhotoSize = 100
                }
                );

                if (file == null)
                {
                    return;
                }

                // The picked file's stream is copied into memory so the same bytes can be both
                // resized and stored.
                MemoryStream theMemStream = new MemoryStream();
                // A new object is created for every pick, so the entry already in lstITRImages
                // keeps its own data.
                ITRdoc = new PDFImages();
                file.GetStream().CopyTo(theMemStream);
                // Images, which GetUploadedFiles sends, is base64 of the resized bytes rather than
                // of the raw file; msArray keeps the unresized bytes.
                ITRdoc.Images = Convert.ToBase64String(DependencyService.Get<IMediaService>().ResizeImageBasedOnMegaPixels(theMemStream.ToArray()));
                ITRdoc.msArray = theMemStream.ToArray();

                lstITRImages.Add(ITRdoc);

                // The count label mirrors the list size and is updated only when an image is
                // added.
                if (lstITRImages.Count > 0)
                {
                    ITRImageLbl = lstITRImages.Count;
                }
            }
            catch (Exception ex)
            {
                // The attributes tag the tracked error with the class and method it came from.
                Dictionary<string, string> attributes = new Dictionary<string, string>
                {
                   { "IncomePageViewModel", "ITRGalleryChoosen" }
                };
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex, attributes);
            }
        }

        /// <summary>
        /// Same flow as ITRGalleryChoosen, but using the camera. The photo is stored under a fixed
        /// directory and file name with cropping allowed, and a cancelled capture returns null and
        /// adds nothing.
        /// </summary>
        private async void ITRCameraChoosen()
        {
            try
            {
                ITRCamAction = false;
                MemoryStream ms = new MemoryStream();

                await CrossMedia.Current.Initialize();

                // The device must both have a camera and support capture before a photo is taken.
                if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                {
                    await Application.Current.MainPage.DisplayAlert("No Camera", ":( No camera available.", "Ok");
                    return;
                }

                var file = await CrossMedia.Current.TakePhotoAsync(new Plugin.Media.Abstractions.StoreCameraMediaOptions
                {
                    Directory = "Sample",
                    Name = "ITRImage.jpg",
                    PhotoSize = Plugin.Media.Abstractions.PhotoSize.Medium,
                    CompressionQuality = 100,
                    CustomPhotoSize = 100,
                    AllowCropping = true
                });

                if (file == null)
                    return;

                MemoryStream theMemStream = new MemoryStream();
                ITRdoc = new PDFImages();
                file.GetStream().CopyTo(theMemStream);
                ITRdoc.Images = Convert.ToBase64String(DependencyService.Get<IMediaService>().ResizeImageBasedOnMegaPixels(theMemStream.ToArray()));
                ITRdoc.msArray = theMemStream.ToArray();

                lstITRImages.Add(ITRdoc);

                if (lstITRImages.Count > 0)
                {
                    ITRImageLbl = lstITRImages.Count;
                }

            }
            catch (Exception ex)
            {
                Dictionary<string, string> attributes = new Dictionary<string, string>
                {
                   { "IncomePageViewModel", "ITRCameraChoosen" }
                };
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex, attributes);
            }
        }

        /// <summary>
        /// After confirmation, clears only the base64 image of the current ITRdoc; lstITRImages and
        /// ITRImageLbl keep their values. With Images null, CompleteLead asks for an image again
        /// while ITRUploadStk is set. When there is no current image, nothing happens.
        /// </summary>
        private async void RemoveITRImage(object obj)
        {
            if (ITRdoc.Images != null)
            {
                var answer = await Application.Current.MainPage.DisplayAlert("", "Are you sure.You want to delete the Document", "Yes", "No");

                if (answer)
                {
                    ITRdoc.Images = null;
                }
            }
        }

        /// <summary>
        /// Total dry animals is the sum of the three dry counts; for example 2 desi, 3 cross breed
        /// and 1 buffalo give 6. It is recomputed only when this command runs, and CompleteLead
        /// sends whatever total is stored.
        /// </summary>
        private void TotalDryCalculation()
        {
            TotNoofDry = NoofDesiCowdry + NoofCBCowdry + NoofBuffaloDry;
        }

        /// <summary>
        /// Same sum for lactating animals; for example 4 + 0 + 2 gives 6. It is refreshed only when
        /// the command fires.
        /// </summary>
        private void TotalLactCalculation()
        {
            TotNooflact = NoofDesiCowlact + NoofCBCowlact + NoofBuffalolact;
        }

        /// <summary>
        /// Add buyer Details command
        /// </summary>
        private void AddBuyerClicked()
        {
            // Opens the shared reference overlay with only the buyer form visible. The form fields
            // are not reset here, so they hold whatever the last close, save or edit left in them.
            IsLeadReferencePageVisible = true;
            IsBuyerStackVisible = true;
            IsPersonalStackVisible = false;
            IsSupplierStackVisible = false;
            LeadErrorVisible = false;
            // Half-transparent black backdrop behind the popup.
            LeadDetailBgColor = Color.FromRgba(0, 0, 0, 0.5);
        }

        /// <summary>
        /// Save Buyer details
        /// </summary>
        private async void SaveBuyerDetailsClicked()
        {
            // IsLoading prevents a second save while one is running. Validation runs in the order
            // below and stops at the first failure. LeadReferenceDisplayError clears IsLoading, so
            // returning from inside the try leaves the form usable.
            if (!IsLoading)
            {
                IsLoading = true;
                try
                {
                    if (string.IsNullOrEmpty(BuyerName))
                    {
                        LeadReferenceDisplayError("Please enter Name.");
                        return;
                    }

                    // Zero is the unset value for these integer fields, so a count or percentage
                    // of 0 is refused.
                    if (TotNoOfbuyers == 0)
                    {
                        LeadReferenceDisplayError("Please enter Total no of buyers.");
                        return;
                    }

                    if (string.IsNullOrEmpty(AddDetail))
                    {
                        LeadReferenceDisplayError("Please enter address details.");
                        return;
                    }
                    // CountryIndex is shared by the buyer, supplier and personal forms, and
                    // closing or saving any of them sets it back to 0.
                    if (CountryIndex == -1)
                    {
                        LeadReferenceDisplayError("Please select country.");
                        return;
                    }
                    if (BuyerStateIndex == -1)
                    {
                        LeadReferenceDisplayError("Please select state.");
                        return;
                    }
                    if (string.IsNullOrEmpty(BuyerKnownSince))
                    {
                        LeadReferenceDisplayError("Please enter Known Since.");
                        return;
                    }
                    if (string.IsNullOrEmpty(BuyerPhnNo))
                    {
                        LeadReferenceDisplayError("Please enter Phone number.");
                        return;
                    }
                    // Only the length is checked here. long.Parse below throws on non-digit
                    // characters, and the catch then only clears IsLoading, without a message.
                    if (BuyerPhnNo.Length != 10)
                    {
                        LeadReferenceDisplayError("Please enter 10 digit Phone number.");
                        return;
                    }
                    if (string.IsNullOrEmpty(BusinessType))
                    {
                        LeadReferenceDisplayError("Please enter Type of Business.");
                        return;
                    }
                    if (PerSoldToBuyer == 0)
                    {
                        LeadReferenceDisplayError("Please enter percentage sold to buyer.");
                        return;
                    }

                    // LeadReferenceID is 0 for a new buyer, or the row's id when BuyerEditClicked
                    // filled the form. The same id, LeadId and Order are repeated inside
                    // BuyerData.
                    var businessLeadDetailDTO = new BusinessLeadDetailDTO();
                    businessLeadDetailDTO.BuyerData = new BuyerLeadDetailDTO();
                    businessLeadDetailDTO.LeadReferenceId = LeadReferenceID;
                    businessLeadDetailDTO.LeadDetailId = LeadId;
                    businessLeadDetailDTO.DataJSON = null;
                    businessLeadDetailDTO.Order = Order;
                    businessLeadDetailDTO.Name = BuyerName;
                    // StatusID 1 maps to Active and 2 to Delete. Any other value, such as the 0
                    // left by a reset, leaves StatusId at its default.
                    if (StatusID == 1)
                    {
                        businessLeadDetailDTO.StatusId = enumLeadDetailStatus.Active;
                    }
                    else if (StatusID == 2)
                    {
                        businessLeadDetailDTO.StatusId = enumLeadDetailStatus.Delete;
                    }
                    businessLeadDetailDTO.ReferenceType = enumLeadDetailReference.Buyer;
                    businessLeadDetailDTO.SupplierData = null;
                    businessLeadDetailDTO.PersonalData = null;

                    businessLeadDetailDTO.BuyerData.NameofBuyer = BuyerName;
                    businessLeadDetailDTO.BuyerData.TotalNoofBuyers = TotNoOfbuyers;
                    // Picker positions 0, 1 and 2 map to the three countries named below. Any
                    // other index leaves CountryId and CountryName unset.
                    if (CountryIndex == 0)
                    {
                        businessLeadDetailDTO.BuyerData.CountryId = Countries.INDIA;
                        businessLeadDetailDTO.BuyerData.CountryName = "INDIA";
                    }
                    else if (CountryIndex == 1)
                    {
                        businessLeadDetailDTO.BuyerData.CountryId = Countries.TANZANIA;
                        businessLeadDetailDTO.BuyerData.CountryName = "TANZANIA";
                    }
                    else if (CountryIndex == 2)
                    {
                        businessLeadDetailDTO.BuyerData.CountryId = Countries.NIGERIA;
                        businessLeadDetailDTO.BuyerData.CountryName = "NIGERIA";
                    }
                    // The state id is sent as the picker index plus one; for example index 4 gives
                    // 5. BuyerEditClicked subtracts one to restore the index.
                    businessLeadDetailDTO.BuyerData.StateId = BuyerStateIndex + 1;
                    businessLeadDetailDTO.BuyerData.AddressDetail = AddDetail;
                    businessLeadDetailDTO.BuyerData.PhoneNumber = BuyerPhnNo != null ? long.Parse(BuyerPhnNo) : 0;
                    businessLeadDetailDTO.BuyerData.KnownSince = BuyerKnownSince;
                    businessLeadDetailDTO.BuyerData.TypeofBusiness = BusinessType;
                    businessLeadDetailDTO.BuyerData.Percentage = PerSoldToBuyer;
                    businessLeadDetailDTO.BuyerData.Order = Order;
                    businessLeadDetailDTO.BuyerData.LeadDetailId = LeadId;
                    businessLeadDetailDTO.BuyerData.LeadDetailReferenceId = LeadReferenceID;
                    businessLeadDetailDTO.BuyerData.ReferenceType = enumLeadDetailReference.Buyer;

                    // The server answers with a boolean in text form. bool.Parse throws on
                    // anything else, and the catch handles that by clearing IsLoading.
                    var apiResult = await CRMCalls.SaveBusinessDetailData(JsonConvert.SerializeObject(businessLeadDetailDTO));

                    if (apiResult != null)
                    {
                        if (bool.Parse(apiResult))
                        {
                            //Refresh the buyerList
                            LeadReferenceID = 0;
                            // On success the form is cleared to the same state CloseBuyerClicked
                            // leaves, so the next Add starts as a new entry.
                            Order = 0;
                            BuyerName = string.Empty;
                            StatusID = 0;
                            TotNoOfbuyers = 0;
                            CountryIndex = 0;
                            BuyerStateIndex = -1;
                            AddDetail = string.Empty;
                            BuyerPhnNo = string.Empty; ;
                            BuyerKnownSince = string.Empty;
                            BusinessType = string.Empty;
                            PerSoldToBuyer = 0;
                            // Starts the list reload without waiting for it, so the confirmation
                            // alert may show before the lists update.
                            GetBusinessDetailsData();
                            IsBuyerStackVisible = false;
                            IsLeadReferencePageVisible = false;
                            IsLoading = false;
                            await Application.Current.MainPage.DisplayAlert("Information", "Buyer reference details has been saved", "ok");
                        }
                        else
                        {
                            IsLoading = false;
                            await Application.Current.MainPage.DisplayAlert("Information", "Oops!Something went wrong.Please try again later.", "ok");
                        }
                    }
                    // Also reached when the call returned null; in that case no message is shown.
                    IsLoading = false;
                }
                catch (Exception ex)
                {
                    IsLoading = false;
                }
            }
            else
            {
                IsLoading = false;
            }
        }

        /// <summary>
        /// Edit Buyer
        /// </summary>
        /// <param name="editBuyer"></param>
        private void BuyerEditClicked(LeadDetailReference editBuyer)
        {
            // Loads a tapped buyer row into the form and opens the buyer popup. Row-level id,
            // order and name are set first, then overwritten by the matching payload values, and
            // LeadId is replaced by the payload's LeadDetailId. A missing payload throws, and the
            // catch only clears IsLoading, so the popup stays closed.
            if (!IsLoading)
            {
                IsLoading = true;
                try
                {
                    LeadReferenceID = editBuyer.LeadReferenceId;
                    LeadId = editBuyer.LeadDetailId;
                    Order = editBuyer.Order;
                    BuyerName = editBuyer.Name;
                    StatusID = editBuyer.StatusId == enumLeadDetailStatus.Active ? 1 : 2;
                    // Marks which kind of reference is being edited: 1 for buyer, 2 for supplier,
                    // 3 for personal.
                    ReferenceId = 1;

                    BuyerName = editBuyer.objLeadDetailReferenceBuyerPayload.NameofBuyer;
                    // A null count or percentage loads as 0, which the save validation refuses
                    // until the user enters a value.
                    TotNoOfbuyers = editBuyer.objLeadDetailReferenceBuyerPayload.TotalNoofBuyers.HasValue ? editBuyer.objLeadDetailReferenceBuyerPayload.TotalNoofBuyers.Value : 0;
                    AddDetail = editBuyer.objLeadDetailReferenceBuyerPayload.AddressDetail;
                    // The stored country enum value is used directly as the picker index.
                    CountryIndex = editBuyer.objLeadDetailReferenceBuyerPayload.CountryId;
                    // Reverses the plus-one done on save; for example a stored 5 gives index 4.
                    BuyerStateIndex = editBuyer.objLeadDetailReferenceBuyerPayload.StateId - 1;
                    var phoneNo = editBuyer.objLeadDetailReferenceBuyerPayload.PhoneNumber;
                    BuyerPhnNo = editBuyer.objLeadDetailReferenceBuyerPayload.PhoneNumber.ToString();
                    BusinessType = editBuyer.objLeadDetailReferenceBuyerPayload.TypeofBusiness;
                    PerSoldToBuyer = editBuyer.objLeadDetailReferenceBuyerPayload.Percentage.HasValue ? editBuyer.objLeadDetailReferenceBuyerPayload.Percentage.Value : 0;
                    LeadId = editBuyer.objLeadDetailReferenceBuyerPayload.LeadDetailId;
                    Order = editBuyer.objLeadDetailReferenceBuyerPayload.Order;
                    BuyerName = editBuyer.objLeadDetailReferenceBuyerPayload.NameofBuyer;
                    BuyerKnownSince = editBuyer.objLeadDetailReferenceBuyerPayload.KnownSince;

                    IsLoading = false;
                    IsBuyerStackVisible = true;
                    IsLeadReferencePageVisible = true;
                    LeadErrorVisible = false;
                }
                catch (Exception ex)
                {
                    IsLoading = false;
                }
            }
            else
            {
                IsLoading = false;
            }
        }

        /// <summary>
        /// Delete Buyer
        /// </summary>
        /// <param name="deleteBuyer"></param>
        private async void BuyerDeleteClicked(LeadDetailReference deleteBuyer)
        {
            // Deletes the tapped buyer by its reference id without a confirmation prompt, then
            // reloads the lists. Afterwards LeadReferenceID keeps the deleted row's id until a
            // close or a successful save resets it.
            if (!IsLoading)
            {
                IsLoading = true;
                try
                {
                    LeadReferenceID = deleteBuyer.LeadReferenceId;
                    var apiResult = await CRMCalls.DeleteBusinessDetailDataById(LeadReferenceID);

                    // A null or false answer shows the generic failure alert. A non-boolean answer
                    // throws into the catch, which shows nothing.
                    if (apiResult != null && bool.Parse(apiResult))
                    {
                        GetBusinessDetailsData();
                        IsLoading = false;
                        await Application.Current.MainPage.DisplayAlert("Information", "Buyer reference details has been deleted.", "ok");
                    }
                    else
                    {
                        IsLoading = false;
                        await Application.Current.MainPage.DisplayAlert("Information", "Oops!Something went wrong.", "ok");
                    }
                    IsLoading = false;
                }
                catch (Exception ex)
                {
                    IsLoading = false;
                }
            }
            else
            {
                IsLoading = false;
            }
        }

        /// <summary>
        /// Close ADD Buyer
        /// </summary>
        private void CloseBuyerClicked()
        {
            // Resets the buyer form to its empty state: ids and counts 0, the first country
            // preselected and no state (-1). It then hides the overlay.
            LeadReferenceID = 0;
            Order = 0;
            BuyerName = string.Empty;
            StatusID = 0;
            TotNoOfbuyers = 0;
            CountryIndex = 0;
            BuyerStateIndex = -1;
            AddDetail = string.Empty;
            BuyerPhnNo = string.Empty; ;
            BuyerKnownSince = string.Empty;
            BusinessType = string.Empty;
            PerSoldToBuyer = 0;
            IsLeadReferencePageVisible = false;
            IsBuyerStackVisible = false;
        }

        /// <summary>
        /// Add Supplier Command
        /// </summary>
        private void AddSupplierClicked()
        {
            // Opens the overlay with only the supplier form visible. As with the buyer form, its
            // fields are not reset here.
            IsLeadReferencePageVisible = true;
            IsPersonalStackVisible = false;
            IsSupplierStackVisible = true;
            IsBuyerStackVisible = false;
            LeadErrorVisible = false;
            LeadDetailBgColor = Color.FromRgba(0, 0, 0, 0.5);
        }
        /// <summary>
        /// Save Supplier Details
        /// </summary>
        private async void SaveSupplierDetailsClicked()
        {
            // Same flow as SaveBuyerDetailsClicked, with a supplier payload and without a
            // percentage check.
            if (!IsLoading)
            {
                IsLoading = true;
                try
                {
                    if (string.IsNullOrEmpty(SupplierName))
                    {
                        LeadReferenceDisplayError("Please enter Name.");
                        return;
                    }

                    // TotNoOfSupplier is nullable, so both an empty entry (null) and 0 are
                    // refused.
                    if (TotNoOfSupplier == 0 || TotNoOfSupplier == null)
                    {
                        LeadReferenceDisplayError("Please enter Total no of supplier.");
                        return;
                    }

                    if (string.IsNullOrEmpty(SupplierAddDetail))
                    {
                        LeadReferenceDisplayError("Please enter address details.");
                        return;
                    }
                    if (CountryIndex == -1)
                    {
                        LeadReferenceDisplayError("Please select country.");
                        return;
                    }
                    if (SupplierStateIndex == -1)
                    {
                        LeadReferenceDisplayError("Please select state.");
                        return;
                    }
                    if (string.IsNullOrEmpty(SupplierKnownSince))
                    {
                        LeadReferenceDisplayError("Please enter Known Since.");
                        return;
                    }
                    if (string.IsNullOrEmpty(SupplierPhnNo))
                    {
                        LeadReferenceDisplayError("Please enter Phone number.");
                        return;
                    }
                    if (SupplierPhnNo.Length != 10)
                    {
                        LeadReferenceDisplayError("Please enter 10 digit Phone number.");
                        return;
                    }
                    if (string.IsNullOrEmpty(SupplierBusinessType))
                    {
                        LeadReferenceDisplayError("Please enter Type of Business.");
                        return;
                    }

                    var businessLeadDetailDTO = new BusinessLeadDetailDTO();
                    businessLeadDetailDTO.SupplierData = new SupplierLeadDetailDTO();
                    businessLeadDetailDTO.LeadReferenceId = LeadReferenceID;
                    businessLeadDetailDTO.LeadDetailId = LeadId;
                    businessLeadDetailDTO.Order = Order;
                    businessLeadDetailDTO.Name = SupplierName;
                    if (StatusID == 1)
                    {
                        businessLeadDetailDTO.StatusId = enumLeadDetailStatus.Active;
                    }
                    else if (StatusID == 2)
                    {
                        businessLeadDetailDTO.StatusId = enumLeadDetailStatus.Delete;
                    }
                    businessLeadDetailDTO.ReferenceType = enumLeadDetailReference.Supplier;
                    businessLeadDetailDTO.BuyerData = null;
                    businessLeadDetailDTO.PersonalData = null;

                    businessLeadDetailDTO.SupplierData.NameofSupplier = SupplierName;
                    businessLeadDetailDTO.SupplierData.TotalNoofSuppliers = TotNoOfSupplier;
                    if (CountryIndex == 0)
                    {
                        businessLeadDetailDTO.SupplierData.CountryId = Countries.INDIA;
                        businessLeadDetailDTO.SupplierData.CountryName = "INDIA";
                    }
                    else if (CountryIndex == 1)
                    {
                        businessLeadDetailDTO.SupplierData.CountryId = Countries.TANZANIA;
                        businessLeadDetailDTO.SupplierData.CountryName = "TANZANIA";
                    }
                    else if (CountryIndex == 2)
                    {
                        businessLeadDetailDTO.SupplierData.CountryId = Countries.NIGERIA;
                        businessLeadDetailDTO.SupplierData.CountryName = "NIGERIA";
                    }
                    // Same plus-one state id rule as the buyer form; SupplierEditClicked subtracts
                    // one again.
                    businessLeadDetailDTO.SupplierData.StateId = SupplierStateIndex + 1;
                    businessLeadDetailDTO.SupplierData.AddressDetail = SupplierAddDetail;
                    businessLeadDetailDTO.SupplierData.PhoneNumber = SupplierPhnNo != null ? long.Parse(SupplierPhnNo) : 0;
                    businessLeadDetailDTO.SupplierData.KnownSince = SupplierKnownSince;
                    businessLeadDetailDTO.SupplierData.TypeofBusiness = SupplierBusinessType;
                    businessLeadDetailDTO.SupplierData.Order = Order;
                    businessLeadDetailDTO.SupplierData.LeadDetailId = LeadId;
                    businessLeadDetailDTO.SupplierData.LeadDetailReferenceId = LeadReferenceID;
                    businessLeadDetailDTO.SupplierData.ReferenceType = enumLeadDetailReference.Supplier;

                    var apiResult = await CRMCalls.SaveBusinessDetailData(JsonConvert.SerializeObject(businessLeadDetailDTO));

                    if (apiResult != null)
                    {
                        if (bool.Parse(apiResult))
                        {
                            // The reset on success matches CloseSupplierClicked.
                            LeadReferenceID = 0;
                            Order = 0;
                            SupplierName = string.Empty;
                            StatusID = 0;
                            TotNoOfSupplier = 0;
                            CountryIndex = 0;
                            SupplierStateIndex = -1;
                            SupplierAddDetail = string.Empty;
                            SupplierPhnNo = string.Empty; ;
                            SupplierKnownSince = string.Empty;
                            SupplierBusinessType = string.Empty;
                            GetBusinessDetailsData();
                            IsSupplierStackVisible = false;
                            IsLeadReferencePageVisible = false;
                            IsLoading = false;
                            await Application.Current.MainPage.DisplayAlert("Information", "Supplier reference details has been saved", "ok");
                        }
                        else
                        {
                            IsLoading = false;
                            await Application.Current.MainPage.DisplayAlert("Information", "Oops!Something went wrong.Please try again later.", "ok");
                        }
                    }
                    IsLoading = false;
                }
                catch (Exception ex)
                {
                    IsLoading = false;
                }
            }
            else
            {
                IsLoading = false;
            }
        }

        /// <summary>
        /// Edit Supplier
        /// </summary>
        /// <param name="editSupplier"></param>
        private void SupplierEditClicked(LeadDetailReference editSupplier)
        {
            // Loads a supplier row into the form and opens the supplier popup. Unlike the buyer
            // edit, LeadId stays at the row-level LeadDetailId and Order is not taken from the
            // payload.
            if (!IsLoading)
            {
                IsLoading = true;
                try
                {
                    LeadReferenceID = editSupplier.LeadReferenceId;
                    LeadId = editSupplier.LeadDetailId;
                    Order = editSupplier.Order;
                    SupplierName = editSupplier.Name;
                    StatusID = editSupplier.StatusId == enumLeadDetailStatus.Active ? 1 : 2;
                    ReferenceId = 2;

                    SupplierName = editSupplier.objLeadDetailReferenceSupplierPayload.NameofSupplier;
                    TotNoOfSupplier = editSupplier.objLeadDetailReferenceSupplierPayload.TotalNoofSuppliers;
                    CountryIndex = editSupplier.objLeadDetailReferenceSupplierPayload.CountryId;
                    SupplierStateIndex = editSupplier.objLeadDetailReferenceSupplierPayload.StateId - 1;
                    SupplierAddDetail = editSupplier.objLeadDetailReferenceSupplierPayload.AddressDetail;
                    // A null phone number loads as an empty string, which save validation then
                    // rejects.
                    SupplierPhnNo = editSupplier?.objLeadDetailReferenceSupplierPayload?.PhoneNumber != null ? editSupplier?.objLeadDetailReferenceSupplierPayload?.PhoneNumber.ToString() : string.Empty;
                    SupplierBusinessType = editSupplier.objLeadDetailReferenceSupplierPayload.TypeofBusiness;
                    SupplierKnownSince = editSupplier.objLeadDetailReferenceSupplierPayload.KnownSince;


                    IsLoading = false;
                    IsSupplierStackVisible = true;
                    IsLeadReferencePageVisible = true;
                    LeadErrorVisible = false;
                }
                catch (Exception ex)
                {
                    IsLoading = false;
                }
            }
            else
            {
                IsLoading = false;
            }
        }

        /// <summary>
        /// Delete Supplier
        /// </summary>
        /// <param name="deleteSupplier"></param>
        private async void SupplierDeleteClicked(LeadDetailReference deleteSupplier)
        {
            // Same delete flow as BuyerDeleteClicked, applied to a supplier row.
            if (!IsLoading)
            {
                IsLoading = true;
                try
                {
                    LeadReferenceID = deleteSupplier.LeadReferenceId;
                    var apiResult = await CRMCalls.DeleteBusinessDetailDataById(LeadReferenceID);

                    if (apiResult != null && bool.Parse(apiResult))
                    {
                        GetBusinessDetailsData();
                        IsLoading = false;
                        await Application.Current.MainPage.DisplayAlert("Information", "Supplier reference details has been deleted.", "ok");
                    }
                    else
                    {
                        IsLoading = false;
                        await Application.Current.MainPage.DisplayAlert("Information", "Oops!Something went wrong.", "ok");
                    }
                    IsLoading = false;
                }
                catch (Exception ex)
                {
                    IsLoading = false;
                }
            }
            else
            {
                IsLoading = false;
            }
        }

        /// <summary>
        /// Close ADD Supplier
        /// </summary>
        private void CloseSupplierClicked()
        {
            // Resets the supplier form as CloseBuyerClicked does for buyers, then hides the
            // overlay.
            LeadReferenceID = 0;
            Order = 0;
            SupplierName = string.Empty;
            StatusID = 0;
            TotNoOfSupplier = 0;
            CountryIndex = 0;
            SupplierStateIndex = -1;
            SupplierAddDetail = string.Empty;
            SupplierPhnNo = string.Empty; ;
            SupplierKnownSince = string.Empty;
            SupplierBusinessType = string.Empty;
            IsLeadReferencePageVisible = false;
            IsSupplierStackVisible = false;
        }


        /// <summary>
        /// Add Personal Command
        /// </summary>
        private void AddPersonalClicked()
        {
            // Opens the overlay with only the personal reference form visible.
            IsLeadReferencePageVisible = true;
            IsPersonalStackVisible = true;
            IsSupplierStackVisible = false;
            IsBuyerStackVisible = false;
            LeadErrorVisible = false;
            LeadDetailBgColor = Color.FromRgba(0, 0, 0, 0.5);
        }

        /// <summary>
        /// Save Personal Details
        /// </summary>
        private async void SavePersonalDetailsClicked()
        {
            // Same save flow for a personal reference. Name, address, country, state, a
            // 10-character phone, known-since and relation are required. There is no count,
            // business type or percentage check.
            if (!IsLoading)
            {
                IsLoading = true;
                try
                {
                    if (string.IsNullOrEmpty(PerName))
                    {
                        LeadReferenceDisplayError("Please enter Name.");
                        return;
                    }

                    if (string.IsNullOrEmpty(PersonalAdd))
                    {
                        LeadReferenceDisplayError("Please enter address details.");
                        return;
                    }
                    if (CountryIndex == -1)
                    {
                        LeadReferenceDisplayError("Please select country.");
                        return;
                    }
                    if (PerStateIndex == -1)
                    {
                        LeadReferenceDisplayError("Please select state.");
                        return;
                    }
                    if (string.IsNullOrEmpty(PerPhnNo))
                    {
                        LeadReferenceDisplayError("Please enter Phone number.");
                        return;
                    }
                    if (PerPhnNo.Length != 10)
                    {
                        LeadReferenceDisplayError("Please enter 10 digit Phone number.");
                        return;
                    }
                    if (string.IsNullOrEmpty(PerKnownSince))
                    {
                        LeadReferenceDisplayError("Please select Known Since.");
                        return;
                    }
                    // VerPerRelationIndex is nullable; both null and -1 mean nothing was chosen.
                    if (VerPerRelationIndex == null || VerPerRelationIndex == -1)
                    {
                        LeadReferenceDisplayError("Please select Relation with applicant.");
                        return;
                    }

                    var businessLeadDetailDTO = new BusinessLeadDetailDTO();
                    businessLeadDetailDTO.PersonalData = new PersonalLeadDetailDTO();
                    businessLeadDetailDTO.LeadReferenceId = LeadReferenceID;
                    businessLeadDetailDTO.LeadDetailId = LeadId;
                    businessLeadDetailDTO.Order = Order;
                    businessLeadDetailDTO.Name = PerName;
                    if (StatusID == 1)
                    {
                        businessLeadDetailDTO.StatusId = enumLeadDetailStatus.Active;
                    }
                    else if (StatusID == 2)
                    {
                        businessLeadDetailDTO.StatusId = enumLeadDetailStatus.Delete;
                    }
                    businessLeadDetailDTO.ReferenceType = enumLeadDetailReference.Personal;
                    businessLeadDetailDTO.BuyerData = null;
                    businessLeadDetailDTO.SupplierData = null;


                    businessLeadDetailDTO.PersonalData.NameofPersonalReference = PerName;
                    if (CountryIndex == 0)
                    {
                        businessLeadDetailDTO.PersonalData.CountryId = Countries.INDIA;
                        businessLeadDetailDTO.PersonalData.CountryName = "INDIA";
                    }
                    else if (CountryIndex == 1)
                    {
                        businessLeadDetailDTO.PersonalData.CountryId = Countries.TANZANIA;
                        businessLeadDetailDTO.PersonalData.CountryName = "TANZANIA";
                    }
                    else if (CountryIndex == 2)
                    {
                        businessLeadDetailDTO.PersonalData.CountryId = Countries.NIGERIA;
                        businessLeadDetailDTO.PersonalData.CountryName = "NIGERIA";
                    }
                    businessLeadDetailDTO.PersonalData.StateId = PerStateIndex + 1;
                    businessLeadDetailDTO.PersonalData.Address = PersonalAdd;
                    businessLeadDetailDTO.PersonalData.PhoneNumber = PerPhnNo != null ? long.Parse(PerPhnNo) : 0;
                    businessLeadDetailDTO.PersonalData.KnownSince = PerKnownSince;
                    // Only picker positions 0 and 1 become a relation value. Any other index
                    // leaves RelationshipwithApplicant at its default.
                    if (VerPerRelationIndex == 0)
                    {
                        businessLeadDetailDTO.PersonalData.RelationshipwithApplicant = enumBloodRelations.Husband;
                    }
                    else if (VerPerRelationIndex == 1)
                    {
                        businessLeadDetailDTO.PersonalData.RelationshipwithApplicant = enumBloodRelations.wife;
                    }
                    businessLeadDetailDTO.PersonalData.Order = Order;
                    businessLeadDetailDTO.PersonalData.LeadDetailId = LeadId;
                    businessLeadDetailDTO.PersonalData.LeadDetailReferenceId = LeadReferenceID;
                    businessLeadDetailDTO.PersonalData.ReferenceType = enumLeadDetailReference.Personal;

                    var apiResult = await CRMCalls.SaveBusinessDetailData(JsonConvert.SerializeObject(businessLeadDetailDTO));

                    if (apiResult != null)
                    {
                        if (bool.Parse(apiResult))
                        {
                            LeadReferenceID = 0;
                            Order = 0;
                            PerName = string.Empty;
                            // StatusID is reset to -1 here and in ClosePersonalClicked, while the
                            // buyer and supplier resets use 0. Neither value maps to a status on
                            // the next save.
                            StatusID = -1;
                            CountryIndex = 0;
                            PerStateIndex = -1;
                            PersonalAdd = string.Empty;
                            PerPhnNo = string.Empty;
                            PerKnownSince = string.Empty;
                            VerPerRelationIndex = -1;
                            GetBusinessDetailsData();
                            IsPersonalStackVisible = false;
                            IsLeadReferencePageVisible = false;
                            IsLoading = false;
                            await Application.Current.MainPage.DisplayAlert("Information", "Personal reference details has been saved", "ok");
                        }
                        else
                        {
                            IsLoading = false;
                            await Application.Current.MainPage.DisplayAlert("Information", "Oops!Something went wrong.Please try again later.", "ok");
                        }
                    }
                    IsLoading = false;
                }
                catch (Exception ex)
                {
                    IsLoading = false;
                }
            }
            else
            {
                IsLoading = false;
            }
        }

        /// <summary>
        /// Edit Personal Details
        /// </summary>
        /// <param name="editPersonal"></param>
        private void PersonalEditClicked(LeadDetailReference editPersonal)
        {
            // Loads a personal row into the form and opens the personal popup. Like the buyer
            // edit, it replaces Order and LeadId with the payload values.
            if (!IsLoading)
            {
                IsLoading = true;
                try
                {
                    LeadReferenceID = editPersonal.LeadReferenceId;
                    LeadId = editPersonal.LeadDetailId;
                    Order = editPersonal.Order;
                    PerName = editPersonal.Name;
                    StatusID = editPersonal.StatusId == enumLeadDetailStatus.Active ? 1 : 2;
                    ReferenceId = 3;

                    PerName = editPersonal.objLeadDetailReferencePersonalPayload.NameofPersonalReference;
                    CountryIndex = editPersonal.objLeadDetailReferencePersonalPayload.CountryId;
                    PerStateIndex = editPersonal.objLeadDetailReferencePersonalPayload.StateId - 1;
                    PersonalAdd = editPersonal.objLeadDetailReferencePersonalPayload.Address;
                    var perPhoneNo = editPersonal.objLeadDetailReferencePersonalPayload.PhoneNumber;
                    PerPhnNo = editPersonal.objLeadDetailReferencePersonalPayload.PhoneNumber.ToString();
                    // The stored relation minus one becomes the picker position; for example a
                    // stored 2 selects index 1.
                    VerPerRelationIndex = editPersonal.objLeadDetailReferencePersonalPayload.RelationshipwithApplicant - 1;
                    Order = editPersonal.objLeadDetailReferencePersonalPayload.Order;
                    LeadId = editPersonal.objLeadDetailReferencePersonalPayload.LeadDetailId;
                    PerKnownSince = editPersonal.objLeadDetailReferencePersonalPayload.KnownSince;


                    IsLoading = false;
                    IsPersonalStackVisible = true;
                    IsLeadReferencePageVisible = true;
                    LeadErrorVisible = false;
                }
                catch (Exception ex)
                {
                    IsLoading = false;
                }
            }
            else
            {
                IsLoading = false;
            }
        }

        /// <summary>
        /// Delete Personal details
        /// </summary>
        /// <param name="deletePersonal"></param>
        private async void PersonalDeleteClicked(LeadDetailReference deletePersonal)
        {
            // Same delete flow as BuyerDeleteClicked, applied to a personal reference row.
            if (!IsLoading)
            {
                IsLoading = true;
                try
                {
                    LeadReferenceID = deletePersonal.LeadReferenceId;
                    var apiResult = await CRMCalls.DeleteBusinessDetailDataById(LeadReferenceID);

                    if (apiResult != null && bool.Parse(apiResult))
                    {
                        GetBusinessDetailsData();
                        IsLoading = false;
                        await Application.Current.MainPage.DisplayAlert("Information", "Personal reference details has been deleted.", "ok");
                    }
                    else
                    {
                        IsLoading = false;
                        await Application.Current.MainPage.DisplayAlert("Information", "Oops!Something went wrong.", "ok");
                    }
                    IsLoading = false;
                }
                catch (Exception ex)
                {
                    IsLoading = false;
                }
            }
            else
            {
                IsLoading = false;
            }
        }

        /// <summary>
        /// Close Add Personal 
        /// </summary>
        private void ClosePersonalClicked()
        {
            // Resets the personal form; the relation picker goes back to -1 (nothing chosen).
            LeadReferenceID = 0;
            Order = 0;
            PerName = string.Empty;
            StatusID = -1;
            CountryIndex = 0;
            PerStateIndex = -1;
            PersonalAdd = string.Empty;
            PerPhnNo = string.Empty;
            PerKnownSince = string.Empty;
            VerPerRelationIndex = -1;
            IsLeadReferencePageVisible = false;
            IsPersonalStackVisible = false;
        }

        /// <summary>
        /// Get All lead References
        /// </summary>
        public async void GetBusinessDetailsData()
        {
            // Fetches every reference for LeadId and splits the results by ReferenceType into the
            // buyer, supplier and personal lists. A type with no rows gets null rather than an
            // empty list, and CompleteLead reads null as not added. For example, two buyers and no
            // suppliers leave leadDetailsSupplierReference null. A null response leaves all three
            // lists as they were. Callers cannot await this async void method.
            try
            {
                string leadDetailsReferenceResult = await CRMCalls.GetLeadDetailReferences(LeadId, 0);
                if (leadDetailsReferenceResult != null)
                {
                    // A response that is not a JSON array of references throws into the catch. The
                    // catch only clears IsLoading and leaves the lists unchanged.
                    var lstLeadDetailReferences = JsonConvert.DeserializeObject<List<LeadDetailReference>>(leadDetailsReferenceResult);
                    leadDetailsBuyerReference = lstLeadDetailReferences.Count(x => x.ReferenceType == enumLeadDetailReference.Buyer) > 0 ? lstLeadDetailReferences.Where(x => x.ReferenceType == enumLeadDetailReference.Buyer).ToList() : null;
                    leadDetailsSupplierReference = lstLeadDetailReferences.Count(x => x.ReferenceType == enumLeadDetailReference.Supplier) > 0 ? lstLeadDetailReferences.Where(x => x.ReferenceType == enumLeadDetailReference.Supplier).ToList() : null;
                    leadDetailsPersonalReference = lstLeadDetailReferences.Count(x => x.ReferenceType == enumLeadDetailReference.Personal) > 0 ? lstLeadDetailReferences.Where(x => x.ReferenceType == enumLeadDetailReference.Personal).ToList() : null;
                }
            }
            catch (Exception ex)
            {
                IsLoading = false;
            }

        }

        /// <summary>
        /// Get All Insurance Company details
        /// </summary>
        public async void GetInsuranceCompanyDetails()
        {
            // Appends each company's name to InsuranceCompDetails, in response order, without
            // clearing it first, so each call adds the names again. CompleteLead and
            // OnNavigatingTo convert between picker position and company id by adding or
            // subtracting one.
            try
            {
                string leadInsuranceCompDetailsResult = await CRMCalls.GetInsuranceCompanyDetails();
                if (leadInsuranceCompDetailsResult != null)
                {
                    var lstInsuranceCompanies = JsonConvert.DeserializeObject<List<InsuranceCompany>>(leadInsuranceCompDetailsResult);
                    foreach (var item in lstInsuranceCompanies)
                    {
                        InsuranceCompDetails.Add(item.InsuranceCompanyName);
                    }
                    return;
                }
            }
            catch (Exception ex)
            {
                IsLoading = false;
            }
        }
        #endregion
        /// <summary>
        /// Index 0 shows the salaried (job) section. Every other index, including -1, shows the
        /// organization section.
        /// </summary>
        private void BorrowerTypeChanged()
        {
            if (BorrowerProfileIndex == 0)
            {
                JobStk = true;
                OrganizationStk = false;
            }
            else
            {
                JobStk = false;
                OrganizationStk = true;
            }
        }

        /// <summary>
        /// Submits the page. After a confirmation and an internet check, it builds an IncomeModel
        /// for the salaried profile (index 0) or for an organization, posts it with SaveLoanIncome
        /// and navigates to the next step. Validation failures return early after clearing
        /// IsLoading themselves. A declined prompt, a missing connection or an exception falls
        /// through to the final reset of IsLoading.
        /// </summary>
        private async void CompleteLead()
        {
            if (!IsLoading)
            {
                IsLoading = true;
                try
                {

                    // Answering No skips everything; IsLoading is cleared at the end.
                    var answer = await Application.Current.MainPage.DisplayAlert("FenteVex", "Are you sure to Continue", "Yes", "No");
                    if (answer)
                    {
                        if (CheckInternet.DoIHaveInternet())
                        {
                            // The salaried path sends its fields without any validation.
                            if (BorrowerProfileIndex == 0)
                            {
                                // If the location lookup fails, the failure is tracked and the
                                // empty Location created here is sent instead.
                                var locationn = new Location();
                                try
                                {
                                    locationn = await GetGeoLocation.GetCurrentLocation();
                                }
                                catch (Exception ex)
                                {
                                    Dictionary<string, string> attributes = new Dictionary<string, string>
                                    {
                                       { "IncomePageViewModel", "locationn" }
                                    };
                                    Microsoft.AppCenter.Crashes.Crashes.TrackError(ex, attributes);
                                }

                                var incomeModel = new IncomeModel();
                                incomeModel.PLSalaryBorrower = new PLSalaryBorrower();
                                incomeModel.PLSalaryBorrower.objAddress = new Address();
                                incomeModel.LeadDetailId = LeadId;
                                // The picker index becomes the enum value through the dictionary
                                // key at that position; -1 sends 0.
                                incomeModel.EmploymentType = BorrowerProfileIndex == -1 ? 0 : borrowerProfileSource.ElementAt(BorrowerProfileIndex).Key;
                                incomeModel.PLSalaryBorrower.AnnualSalary = AnnualSalary;
                                incomeModel.PLSalaryBorrower.JoiningDate = DateOfJoining;
                                incomeModel.PLSalaryBorrower.EmployeeId = EmployeeId;
                                incomeModel.PLSalaryBorrower.EmployerName = EmployerName;
                                incomeModel.PLSalaryBorrower.Department = Department;
                                incomeModel.PLSalaryBorrower.Designation = Designation;
                                incomeModel.PLSalaryBorrower.NoOfEmployees = NoOfEmployees;
                                incomeModel.PLSalaryBorrower.OrganizationType = OrganizationTypeIndex == -1 ? 0 : organizationTypeSource.ElementAt(OrganizationTypeIndex).Key;
                                incomeModel.PLSalaryBorrower.Sector = Sector;
                                // The state index becomes a state id through stateSource's key at
                                // that position, unlike the reference forms, which add one.
                                incomeModel.PLSalaryBorrower.objAddress.StateId = StateIndex == -1 ? 0 : stateSource.ElementAt(StateIndex).Key;
                                incomeModel.PLSalaryBorrower.objAddress.Town = City;
                                incomeModel.PLSalaryBorrower.objAddress.AddressLine1 = Address;
                                incomeModel.PLSalaryBorrower.objAddress.Area = Area;
                                incomeModel.PLSalaryBorrower.objAddress.Postcode = PinCode;
                                incomeModel.PLSalaryBorrower.objAddress.Landmark = Landmark;
                                incomeModel.location = locationn;

                                // The response must be a JSON object; otherwise JObject.Parse
                                // throws and the outer catch handles it. The object is then read
                                // as LeadOtherDetailsModel for the next page.
                                var apiResult = await CRMCalls.SaveLoanIncome(JsonConvert.SerializeObject(incomeModel));
                                if (apiResult != null)
                                {
                                    var json = JObject.Parse(apiResult);
                                    leadotherdetails = JsonConvert.DeserializeObject<LeadOtherDetailsModel>(json.ToString());

                                    // Secured loans go to the security page, and any other or
                                    // missing loan type goes to the other details page. Both pages
                                    // receive the lead id and the returned details.
                                    if (SelectedLoanType == "Secured Loan")
                                    {
                                        NavigationParameters parameters = new NavigationParameters();
                                        parameters.Add("LeadId", incomeModel.LeadDetailId);
                                        parameters.Add("LeadDetails", leadotherdetails);
                                        await _navigationService.NavigateAsync("LeadSecurityPage", parameters);
                                    }
                                    else
                                    {
                                        NavigationParameters parameters = new NavigationParameters();
                                        parameters.Add("LeadId", incomeModel.LeadDetailId);
                                        parameters.Add("LeadDetails", leadotherdetails);
                                        await _navigationService.NavigateAsync("LeadOtherDetailsPage", parameters);
                                    }
                                }
                                else
                                {
                                    // A null response keeps the user on this page.
                                    await Application.Current.MainPage.DisplayAlert("", "Failed To Save Income Details", "Ok");
                                }
                            }
                            else
                            {
                                // Organization path, in this order: location, segment-specific
                                // checks, address checks, reference and document checks. The model
                                // is built only after all of them pass.
                                var locationn = new Location();
                                try
                                {
                                    locationn = await GetGeoLocation.GetCurrentLocation();
                                }
                                catch (Exception ex)
                                {
                                    Dictionary<string, string> attributes = new Dictionary<string, string>
                                    {
                                       { "IncomePageViewModel", "location" }
                                    };
                                    Microsoft.AppCenter.Crashes.Crashes.TrackError(ex, attributes);
                                }

                                // The segment text is lowercased and its spaces removed before
                                // matching; for example "Live Stock" becomes "livestock". A null
                                // segment stays null and matches no branch.
                                string loanSegmentPage = LoanSegmentIndex?.ToLower().Replace(" ", "");
                                if (loanSegmentPage == "livestock")
                                {
                                    // Animal counts may be 0 but not negative.
                                    if (NoofDesiCowlact < 0)
                                    {
                                        // DisplayError adds the prefix "Please provide ", so the
                                        // user sees for example "Please provide no of desi cow
                                        // lactating."
                                        DisplayError("no of desi cow lactating.");
                                        return;
                                    }
                                    if (NoofDesiCowdry < 0)
                                    {
                                        DisplayError("no of desi cow dry.");
                                        return;
                                    }
                                    if (NoofCBCowlact < 0)
                                    {
                                        DisplayError("no of cross breed cow lactating.");
                                        return;
                                    }
                                    if (NoofCBCowdry < 0)
                                    {
                                        DisplayError("no of cross breed dry.");
                                        return;
                                    }
                                    if (NoofBuffalolact < 0)
                                    {
                                        DisplayError("no of buffalo lactating.");
                                        return;
                                    }
                                    if (NoofBuffaloDry < 0)
                                    {
                                        DisplayError("no of buffalo dry.");
                                        return;
                                    }
                                    // Retail customers and monthly maintenance cost must be
                                    // non-zero for livestock.
                                    if (NoofRetCust == 0)
                                    {
                                        DisplayError("no of retail customers.");
                                        return;
                                    }
                                    if (MonthlyMaintenance == 0)
                                    {
                                        DisplayError("monthly total cattle maintenance cost.");
                                        return;
                                    }
                                    // -1 means the feed type or the additional income picker was
                                    // never set.
                                    if (FeedTypeIndex == -1)
                                    {
                                        DisplayError("feed type details.");
                                        return;
                                    }
                                    if (AddIncomeIndex == -1)
                                    {
                                        DisplayError("additional income details.");
                                        return;
                                    }
                                    if (AgriLand < 0)
                                    {
                                        DisplayError("agriculture land ownership details(in Acres).");
                                        return;
                                    }
                                    if (PregcattleIndex == -1)
                                    {
                                        DisplayError("pregnant cattle details.");
                                        return;
                                    }
                                    // The due date and reproduction type are required only when
                                    // the pregnant cattle answer is Yes. A due date equal to
                                    // DateTime.Today is treated as not entered.
                                    if (IsPregCattle)
                                    {
                                        if (PregCattleDueDate == DateTime.Today)
                                        {
                                            DisplayError("pregnant cattle due date details.");
                                            return;
                                        }
                                        if (ReprodTypeIndex == -1)
                                        {
                                            DisplayError("type of reproduction details.");
                                            return;
                                        }
                                    }
                                }

                                // The PIN Code checks apply to every organization segment, not
                                // only livestock.
                                if (string.IsNullOrEmpty(PinCode))
                                {
                                    DisplayError("PIN Code.");
                                    return;
                                }
                                if (!string.IsNullOrEmpty(PinCode))
                                {
                                    // The pattern is the value at position 17 of lstValidations,
                                    // taken by position rather than by key. If GetRegexValidations
                                    // has not filled the dictionary yet, ElementAt throws and the
                                    // outer catch ends the submit without a message.
                                    if (!Regex.IsMatch(PinCode, lstValidations?.ElementAt(17).Value))
                                    {
                                        DisplayError("Valid PIN Code");
                                        return;
                                    }
                                }
                                // State, city, area and first address line are required. Address2,
                                // landmark, police station and taluka are optional.
                                if (StateIndex == -1)
                                {
                                    DisplayError("State.");
                                    return;
                                }
                                if (string.IsNullOrEmpty(City))
                                {
                                    DisplayError("City.");
                                    return;
                                }
                                if (string.IsNullOrEmpty(Area))
                                {
                                    DisplayError("Area.");
                                    return;
                                }
                                if (string.IsNullOrEmpty(Address))
                                {
                                    DisplayError("AddressLine1.");
                                    return;
                                }

                                // Uses the same normalized segment as above. These four segments
                                // need at least one supplier and one personal reference, and the
                                // lists are null when none exist.
                                var loanSegmentPageCondition = LoanSegmentIndex?.ToLower().Replace(" ", "");
                                switch (loanSegmentPageCondition)
                                {
                                    case "service":
                                    case "trading":
                                    case "manufacturing":
                                    case "kirana":
                                        if (leadDetailsSupplierReference == null)
                                        {
                                            await Application.Current.MainPage.DisplayAlert("Alert", "Please Add Supplier reference details", "Ok");
                                            IsLoading = false;
                                            return;
                                        }
                                        if (leadDetailsPersonalReference == null)
                                        {
                                            await Application.Current.MainPage.DisplayAlert("Alert", "Please Add Personal reference details", "Ok");
                                            IsLoading = false;
                                            return;
                                        }
                                        break;
                                }
                                // When the ITR answer is Yes, the current ITRdoc must hold an
                                // image. Removing it with RemoveITRImage makes this check fail.
                                if (ITRUploadStk)
                                {
                                    if (string.IsNullOrEmpty(ITRdoc.Images))
                                    {
                                        await Application.Current.MainPage.DisplayAlert("", "Please upload relevant Document Image", "ok");
                                        IsLoading = false;
                                        return;
                                    }
                                }
                                // Livestock needs a buyer reference and a personal reference
                                // instead of a supplier reference.
                                switch (loanSegmentPageCondition)
                                {
                                    case "livestock":
                                        if (leadDetailsBuyerReference == null)
                                        {
                                            await Application.Current.MainPage.DisplayAlert("Alert", "Please Add Buyer reference details", "Ok");
                                            IsLoading = false;
                                            return;
                                        }
                                        if (leadDetailsPersonalReference == null)
                                        {
                                            await Application.Current.MainPage.DisplayAlert("Alert", "Please Add Personal reference details", "Ok");
                                            IsLoading = false;
                                            return;
                                        }
                                        break;
                                }

                                // Every nested object is created up front, including the livestock
                                // part, so that part is sent with default values for the other
                                // segments too.
                                var incomeModel = new IncomeModel();
                                incomeModel.PLOrganizationBorrower = new PLOrganizationBorrower();
                                incomeModel.objPLAssetOtherInfo = new ObjPLAssetOtherInfo();
                                incomeModel.objPLAssetOtherInfo.objPLAssetLiveStock = new PLAssetLiveStock();
                                incomeModel.PLOrganizationBorrower.objAddress = new Address();
                                incomeModel.LeadDetailId = LeadId;
                                incomeModel.EmploymentType = BorrowerProfileIndex == -1 ? 0 : borrowerProfileSource.ElementAt(BorrowerProfileIndex).Key;
                                incomeModel.PLOrganizationBorrower.Sector = Sector;

                                // State id is taken from the stateSource key, as on the salaried
                                // path.
                                incomeModel.PLOrganizationBorrower.objAddress.StateId = StateIndex == -1 ? 0 : stateSource.ElementAt(StateIndex).Key;
                                incomeModel.PLOrganizationBorrower.objAddress.Town = City;
                                incomeModel.PLOrganizationBorrower.objAddress.AddressLine1 = Address;
                                incomeModel.PLOrganizationBorrower.objAddress.AddressLine2 = Address2 ?? string.Empty;
                                incomeModel.PLOrganizationBorrower.objAddress.Area = Area;
                                incomeModel.PLOrganizationBorrower.objAddress.Postcode = PinCode;
                                // PostOfficeId is sent only for a real selection; null or -1 sends
                                // null. The id comes from the post office dictionary, the
                                // displayed names and the selected position.
                                incomeModel.PLOrganizationBorrower.objAddress.PostOfficeId = PostOfficeIndex != -1 && PostOfficeIndex != null ? AppUtils.GetMasterIdBySelectedText(dictPostOffices, PostOffices, (int)PostOfficeIndex) : (int?)null;
                                incomeModel.PLOrganizationBorrower.objAddress.Landmark = Landmark;
                                incomeModel.PLOrganizationBorrower.objAddress.PoliceStation = PoliceStation;
                                incomeModel.PLOrganizationBorrower.objAddress.Taluka = Taluka;
                                incomeModel.PLOrganizationBorrower.OrganizationName = OrganizationName;
                                // -1 for organization type or designation sends 0.
                                incomeModel.PLOrganizationBorrower.OrganizationType = OrganizationTypeIndex == -1 ? 0 : organizationTypeSource.ElementAt(OrganizationTypeIndex).Key;
                                incomeModel.PLOrganizationBorrower.Sector = Sector;
                                incomeModel.PLOrganizationBorrower.NoOfEmployees = NoOfEmployees;
                                incomeModel.PLOrganizationBorrower.IncorporationDate = DateOfIncorporation;
                                incomeModel.PLOrganizationBorrower.AnnualIncome = TurnOver;
                                incomeModel.PLOrganizationBorrower.AnnualProfit = AnnualProfit;
                                incomeModel.PLOrganizationBorrower.Designation = DesignationIndex == -1 ? 0 : designationSource.ElementAt(DesignationIndex).Key;
                                incomeModel.PLOrganizationBorrower.PAN = PAN;
                                incomeModel.PLOrganizationBorrower.TAN = TAN;
                                // GST is validated here, after part of the model is built, and
                                // only when the GST answer is Yes. The pattern is position 15 of
                                // lstValidations with every space removed. When the answer is No,
                                // GST is not copied at all.
                                if (IsGstNoEnabled)
                                {
                                    if (string.IsNullOrEmpty(GST))
                                    {
                                        IsLoading = false;
                                        await Application.Current.MainPage.DisplayAlert("", "Please enter GST No", "Ok");
                                        return;
                                    }
                                    if (!string.IsNullOrEmpty(GST))
                                    {
                                        if (!Regex.IsMatch(GST, lstValidations?.ElementAt(15).Value.Replace(" ", "")))
                                        {
                                            IsLoading = false;
                                            await Application.Current.MainPage.DisplayAlert("", "Please enter valid GST No", "Ok");
                                            return;
                                        }
                                    }
                                    incomeModel.PLOrganizationBorrower.GST = GST;
                                }
                                // The location from the start of this path, or an empty Location
                                // if the lookup failed.
                                incomeModel.location = locationn;

                                incomeModel.PLOrganizationBorrower.AddressId = null;
                                // Picker index plus one gives the enum value; for example index 0
                                // gives 1, and with nothing chosen (-1) the cast gives 0.
                                // BusinessPremise below uses the same rule.
                                incomeModel.objPLAssetOtherInfo.Constitution = (EnumConstitution)(Constitution + 1);
                                // An empty family member count sends 0. Text that is not an
                                // integer makes int.Parse throw into the outer catch.
                                incomeModel.objPLAssetOtherInfo.NoofBusFamilyMem = !string.IsNullOrEmpty(NoOfFamMemsInBusiness) ? int.Parse(NoOfFamMemsInBusiness) : 0;
                                incomeModel.objPLAssetOtherInfo.BusStartBy = BusinessStartedOn;
                                incomeModel.objPLAssetOtherInfo.YearsOfBus = YearsOfBusinessEstablishment;
                                incomeModel.objPLAssetOtherInfo.ExistLOBExp = ExpInBusiness;
                                // Index 0 of the ITR and GST pickers sends Yes; any other index,
                                // including -1, sends No.
                                incomeModel.objPLAssetOtherInfo.ITRfiled = ITRIndex == 0 ? EnumAssetYesOrNo.Yes : EnumAssetYesOrNo.No;
                                incomeModel.objPLAssetOtherInfo.BusRegInfo = BusinessRegDetails;
                                incomeModel.objPLAssetOtherInfo.GSTTaken = GSTNo == 0 ? EnumAssetYesOrNo.Yes : EnumAssetYesOrNo.No;
                                incomeModel.objPLAssetOtherInfo.BusEmailID = BusinessEmailID;
                                incomeModel.objPLAssetOtherInfo.BusPremise = (EnumBusinessPremise)(BusinessPremiseIndex + 1);

                                incomeModel.PLInsuranceModel = new PLInsuranceModel();
                                incomeModel.PLInsuranceModel.InsuranceExpireDate = InsuranceExpiry;
                                // The insurance company id is the picker position plus one; with
                                // no selection it stays at its default.
                                if (InsuranceIndex > -1)
                                {
                                    incomeModel.PLInsuranceModel.InsuranceCompanyId = InsuranceIndex + 1;
                                }
                                // A negative amount is sent as 0, and a null policy number as an
                                // empty string.
                                incomeModel.PLInsuranceModel.InsuranceAmount = InsuranceAMT > 0 ? InsuranceAMT : 0;
                                incomeModel.PLInsuranceModel.InsuranceNo = InsuranceNo != null ? InsuranceNo : "";


                                // Always adds one ITR upload entry, carrying whatever
                                // ITRdoc.Images holds, even when the ITR answer is No.
                                incomeModel.lstPLAssetDocs = GetUploadedFiles(incomeModel);

                                string loanSegmentPages = LoanSegmentIndex?.ToLower().Replace(" ", "");
                                // Livestock details are filled only for the livestock segment.
                                // FeedTypeIndex was checked above, so the ElementAt call stays in
                                // range.
                                if (loanSegmentPages == "livestock")
                                {
                                    incomeModel.objPLAssetOtherInfo.objPLAssetLiveStock.NoofDesiLCow = NoofDesiCowlact;
                                    incomeModel.objPLAssetOtherInfo.objPLAssetLiveStock.NoofDesiDCow = NoofDesiCowdry;
                                    incomeModel.objPLAssetOtherInfo.objPLAssetLiveStock.NoofCrBrdLCow = NoofCBCowlact;
                                    incomeModel.objPLAssetOtherInfo.objPLAssetLiveStock.NoofCrBrdDCow = NoofCBCowdry;
                                    incomeModel.objPLAssetOtherInfo.objPLAssetLiveStock.NoofLBuff = NoofBuffalolact;
                                    incomeModel.objPLAssetOtherInfo.objPLAssetLiveStock.NoofDBuff = NoofBuffaloDry;
                                    incomeModel.objPLAssetOtherInfo.objPLAssetLiveStock.TotLacCattle = TotNooflact;
                                    incomeModel.objPLAssetOtherInfo.objPLAssetLiveStock.TotDryCattle = TotNoofDry;
                                    incomeModel.objPLAssetOtherInfo.objPLAssetLiveStock.NoofRetCust = NoofRetCust;
                                    incomeModel.objPLAssetOtherInfo.objPLAssetLiveStock.MaintCost = MonthlyMaintenance;
                                    incomeModel.objPLAssetOtherInfo.objPLAssetLiveStock.FeedTypeId = (EnumFeedTypes)FeedTypes.ElementAt(FeedTypeIndex).Key;
                                    incomeModel.objPLAssetOtherInfo.objPLAssetLiveStock.OtherFeedType = OtherFeedType;
                                    incomeModel.objPLAssetOtherInfo.objPLAssetLiveStock.FeedQuant = FeedConsumption;
                                    incomeModel.objPLAssetOtherInfo.objPLAssetLiveStock.AddIncome = AddIncomeIndex == 0 ? EnumAssetYesOrNo.Yes : EnumAssetYesOrNo.No;
                                    incomeModel.objPLAssetOtherInfo.objPLAssetLiveStock.AddIncAmt = AddIncomeAmt!=null?AddIncomeAmt:0;
                                    // Employee relation index plus one gives the enum value; -1
                                    // sends 0.
                                    incomeModel.objPLAssetOtherInfo.objPLAssetLiveStock.EmpRelation = EmpRelationIndex != -1 ? (EnumEmpRelation)(EmpRelationIndex + 1) : 0;
                                    incomeModel.objPLAssetOtherInfo.objPLAssetLiveStock.AgrLand = AgriLand;
                                    // For these yes/no pickers, 0 means Yes and anything else,
                                    // including -1, means No.
                                    incomeModel.objPLAssetOtherInfo.objPLAssetLiveStock.IsAgrSameCty = SameCityAgriIndex == 0 ? EnumAssetYesOrNo.Yes : EnumAssetYesOrNo.No;
                                    incomeModel.objPLAssetOtherInfo.objPLAssetLiveStock.CustRearLand = RearOnOwnLandIndex == 0 ? EnumAssetYesOrNo.Yes : EnumAssetYesOrNo.No;
                                    incomeModel.objPLAssetOtherInfo.objPLAssetLiveStock.CustRearResdLand = RearCattleInResPlaceIndex == 0 ? EnumAssetYesOrNo.Yes : EnumAssetYesOrNo.No;
                                    incomeModel.objPLAssetOtherInfo.objPLAssetLiveStock.CowShedPlace = CowShedIndex == 0 ? EnumAssetYesOrNo.Yes : EnumAssetYesOrNo.No;
                                    incomeModel.objPLAssetOtherInfo.objPLAssetLiveStock.CatlePrg = PregcattleIndex == 0 ? EnumAssetYesOrNo.Yes : EnumAssetYesOrNo.No;
                                    // The due date and reproduction type are sent only when the
                                    // pregnant cattle answer is Yes.
                                    if (IsPregCattle)
                                    {
                                        incomeModel.objPLAssetOtherInfo.objPLAssetLiveStock.dtPrgcatle = PregCattleDueDate;
                                        incomeModel.objPLAssetOtherInfo.objPLAssetLiveStock.ReprodType = (EnumReprodType)(ReprodTypeIndex + 1);
                                    }
                                }

                                // Posting, parsing and navigation match the salaried path.
                                var apiResult = await CRMCalls.SaveLoanIncome(JsonConvert.SerializeObject(incomeModel));
                                if (apiResult != null)
                                {
                                    var json = JObject.Parse(apiResult);
                                    leadotherdetails = JsonConvert.DeserializeObject<LeadOtherDetailsModel>(json.ToString());
                                    if (SelectedLoanType == "Secured Loan")
                                    {
                                        NavigationParameters parameters = new NavigationParameters();
                                        parameters.Add("LeadId", incomeModel.LeadDetailId);
                                        parameters.Add("LeadDetails", leadotherdetails);
                                        await _navigationService.NavigateAsync("LeadSecurityPage", parameters);
                                    }
                                    else
                                    {
                                        NavigationParameters parameters = new NavigationParameters();
                                        parameters.Add("LeadId", incomeModel.LeadDetailId);
                                        parameters.Add("LeadDetails", leadotherdetails);
                                        await _navigationService.NavigateAsync("LeadOtherDetailsPage", parameters);
                                    }
                                }
                                else
                                {
                                    await Application.Current.MainPage.DisplayAlert("", "Failed To Save Income Details", "Ok");
                                }
                            }
                        }
                        else
                        {
                            // When offline, only a short toast is shown and nothing is sent.
                            DependencyService.Get<IToastMessage>().DisplayToast("No Internet Connection", CheckInternet.ToastLength.Short);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any unexpected failure is tracked with the method name, and the user sees no
                    // message.
                    Dictionary<string, string> attributes = new Dictionary<string, string>
                    {
                       { "IncomePageViewModel", "CompleteLead" }
                    };
                    Microsoft.AppCenter.Crashes.Crashes.TrackError(ex, attributes);
                }
                // Reached on every path that does not return early.
                IsLoading = false;
            }
        }
        /// <summary>
        /// Wraps the current ITR image in a one-item upload list for the lead. The document name is
        /// the ITR type's description with spaces removed, plus ".jpg"; for example a description
        /// "Ab Cd" gives "AbCd.jpg". UploadDate is the device's local time.
        /// </summary>
        private List<UploadDocument> GetUploadedFiles(IncomeModel incomeModel)
        {
            return new List<UploadDocument>()
            {
                   new UploadDocument()
                   {
                       UploadDocumentId =0,
                       EntityId = LeadId,
                       EntityTypeId = EvtatoEntities.LeadDetail,
                       DocumentName = AppConstants.GetEnumDescription(UploadDocumentTypes.ITR).Replace(" ","") + ".jpg",
                       StatusId =UploadDocumentStatus.Active,
                       DocumentProofTypeId =UploadDocumentProofTypes.NA,
                       DocumentTypeId =37,
                       UploadDate =DateTime.Now,
                       UploadedBy =0,
                       UploadFile =ITRdoc.Images,
                       lstUploadFile =null,
                       FromBulkAssets=false
                   }

            };
        }

        private async void LogOut()
        {
            if (!IsLoading)
            {
                var answer = await Application.Current.MainPage.DisplayAlert("", "Are you sure you want to logout?", "Yes", "No");
                if (answer)
                {
                    await _navigationService.NavigateAsync("myapp:///NavigationPage/LoginNewPage");
                }
            }
        }

        private void gotoPrintPage()
        {
            if (!IsLoading)
            {
                IsLoading = true;
                IsLoading = false;
            }
        }

        private void gotoSearchPage()
        {
            if (!IsLoading)
            {
                IsLoading = true;
                IsLoading = false;
            }
        }

        /// <summary>
        /// Holds the segment name passed as "LoanSegmentIndex", which is text rather than a number.
        /// The code compares it only after lowercasing it and removing spaces.
        /// </summary>
        private string _LoanSegmentIndex;
        public string LoanSegmentIndex
        {
            get
            {
                return _LoanSegmentIndex;
            }
            set
            {
                SetProperty(ref _LoanSegmentIndex, value);
            }
        }

        /// <summary>
        /// True while the GST answer is Yes. CompleteLead validates and sends GST only when this is
        /// set.
        /// </summary>
        bool _IsGstNoEnabled;
        public bool IsGstNoEnabled
        {
            get
            {
                return _IsGstNoEnabled;
            }
            set
            {
                SetProperty(ref _IsGstNoEnabled, value);
            }
        }

        #region GetSet for Income details command
        /// <summary>
        /// Fixed at DateTime.Today when the view model is created.
        /// </summary>
        DateTime _DOIMaxDate = DateTime.Today;
        public DateTime DOIMaxDate
        {
            get
            {
                return _DOIMaxDate;
            }
            set
            {
                SetProperty(ref _DOIMaxDate, value);
            }
        }

        /// <summary>
        /// Shared by all three reference forms: 1 means Active and 2 means Delete when saving.
        /// OnNavigatingTo may also set it from the "LeadStatus" parameter, and the resets set it to
        /// 0 or -1.
        /// </summary>
        int _StatusID;
        public int StatusID
        {
            get
            {
                return _StatusID;
            }
            set
            {
                SetProperty(ref _StatusID, value);
            }
        }
        /// <summary>
        /// Order of the reference being edited, copied into the saved DTO; 0 for a new entry.
        /// </summary>
        int _Order;
        public int Order
        {
            get
            {
                return _Order;
            }
            set
            {
                SetProperty(ref _Order, value);
            }
        }
        /// <summary>
        /// Set to 1, 2 or 3 by the buyer, supplier and personal edit handlers.
        /// </summary>
        int _ReferenceId;
        public int ReferenceId
        {
            get
            {
                return _ReferenceId;
            }
            set
            {
                SetProperty(ref _ReferenceId, value);
            }
        }
        int _YearsOfBusinessEstablishment;
        public int YearsOfBusinessEstablishment
        {
            get
            {
                return _YearsOfBusinessEstablishment;
            }
            set
            {
                SetProperty(ref _YearsOfBusinessEstablishment, value);
            }
        }


        #endregion

        #region UI display string
        List<LoanSegmentVM> segmentModel = new List<LoanSegmentVM>();
        List<string> _loanSegments = new List<string>();
        public List<string> LoanSegments
        {
            get
            {
                return _loanSegments;
            }
            set
            {
                SetProperty(ref _loanSegments, value);
            }
        }
        /// <summary>
        /// Post office names shown in the picker, rebuilt by PincodeCommand from dictPostOffices in
        /// the same order. A picker index therefore maps to the dictPostOffices key at that
        /// position.
        /// </summary>
        List<string> _PostOffices = new List<string>();
        public List<string> PostOffices
        {
            get
            {
                return _PostOffices;
            }
            set
            {
                SetProperty(ref _PostOffices, value);
            }
        }


        /// <summary>
        /// "Next" when a loan type was passed in navigation, otherwise "Submit".
        /// </summary>
        string _incomeSubmitText;
        public string IncomeSubmitText
        {
            get
            {
                return _incomeSubmitText;
            }
            set
            {
                SetProperty(ref _incomeSubmitText, value);
            }
        }

        Color _LeadDetailBgColor;
        public Color LeadDetailBgColor
        {
            get
            {
                return _LeadDetailBgColor;
            }
            set
            {
                SetProperty(ref _LeadDetailBgColor, value);
            }
        }

        /// <summary>
        /// JobStk and OrganizationStk switch between the salaried and organization sections, and
        /// BorrowerTypeChanged keeps exactly one of them true.
        /// </summary>
        private bool _jobStk;
        public bool JobStk
        {
            get { return _jobStk; }
            set { SetProperty(ref _jobStk, value); }
        }

        private bool _organizationStk;
        public bool OrganizationStk
        {
            get { return _organizationStk; }
            set { SetProperty(ref _organizationStk, value); }
        }

        string _title;
        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }

        /// <summary>
        /// Set from the "ProductTypeId" parameter; starts at -1.
        /// </summary>
        private int ProductTypeID = -1;

        /// <summary>
        /// ErrorVisible and ErrorMessage show the page-level validation errors from CompleteLead.
        /// LeadErrorVisible and LeadErrorMessage below belong to the reference popup.
        /// </summary>
        bool _errorVisible;
        public bool ErrorVisible
        {
            get
            {
                return _errorVisible;
            }
            set
            {
                SetProperty(ref _errorVisible, value);
            }
        }

        /// <summary>
        /// Cleared each time a reference popup opens.
        /// </summary>
        bool _LeadErrorVisible;
        public bool LeadErrorVisible
        {
            get
            {
                return _LeadErrorVisible;
            }
            set
            {
                SetProperty(ref _LeadErrorVisible, value);
            }
        }

        string _errorMessage;
        public string ErrorMessage
        {
            get
            {
                return _errorMessage;
            }
            set
            {
                SetProperty(ref _errorMessage, value);
            }
        }
        string _LeadErrorMessage;
        public string LeadErrorMessage
        {
            get
            {
                return _LeadErrorMessage;
            }
            set
            {
                SetProperty(ref _LeadErrorMessage, value);
            }
        }

        /// <summary>
        /// Busy flag shared by the save, edit, delete, submit and PIN lookup handlers. Most of them
        /// do nothing when it is already set, and each clears it when it finishes or fails.
        /// </summary>
        private bool _isLoading;
        public bool IsLoading
        {
            get { return _isLoading; }
            set { SetProperty(ref _isLoading, value); }
        }

        /// <summary>
        /// -1 until chosen; 0 selects the salaried path in CompleteLead. OnNavigatingTo sets it
        /// directly from the saved EmploymentType.
        /// </summary>
        int _borrowerProfileIndex = -1;
        public int BorrowerProfileIndex
        {
            get
            {
                return _borrowerProfileIndex;
            }
            set
            {
                SetProperty(ref _borrowerProfileIndex, value);
            }
        }

        /// <summary>
        /// Descriptions in the same order as borrowerProfileSource, so the selected position maps
        /// to that dictionary's key.
        /// </summary>
        List<string> _borrowerProfileSource = new List<string>();
        /// <summary>
        /// ComboBoxSource for borrower profile
        /// </summary>
        public List<string> BorrowerProfileSource
        {
            get
            {
                return _borrowerProfileSource;
            }
            set
            {
                SetProperty(ref _borrowerProfileSource, value);
            }
        }

        List<string> _organizationTypeSource = new List<string>();
        /// <summary>
        /// ComboBoxSource for organization type
        /// </summary>
        public List<string> OrganizationTypeSource
        {
            get
            {
                return _organizationTypeSource;
            }
            set
            {
                SetProperty(ref _organizationTypeSource, value);
            }
        }

        List<string> _stateSource = new List<string>();
        /// <summary>
        /// ComboBoxSource for state
        /// </summary>
        public List<string> StateSource
        {
            get
            {
                return _stateSource;
            }
            set
            {
                SetProperty(ref _stateSource, value);
            }
        }

        /// <summary>
        /// Country names for the reference forms' picker, whose positions 0 to 2 the save methods
        /// map back by hand.
        /// </summary>
        List<string> _lstCountry = new List<string>();
        public List<string> lstCountry
        {
            get
            {
                return _lstCountry;
            }
            set
            {
                SetProperty(ref _lstCountry, value);
            }
        }
        List<string> _VerifiedBuyers = new List<string>();
        public List<string> VerifiedBuyers
        {
            get
            {
                return _VerifiedBuyers;
            }
            set
            {
                SetProperty(ref _VerifiedBuyers, value);
            }
        }
        List<string> _lstITR = new List<string>();
        public List<string> lstITR
        {
            get
            {
                return _lstITR;
            }
            set
            {
                SetProperty(ref _lstITR, value);
            }
        }
        List<string> _lstFeedTypes = new List<string>();
        public List<string> lstFeedTypes
        {
            get
            {
                return _lstFeedTypes;
            }
            set
            {
                SetProperty(ref _lstFeedTypes, value);
            }
        }
        List<string> _lstAddIncome = new List<string>();
        public List<string> lstAddIncome
        {
            get
            {
                return _lstAddIncome;
            }
            set
            {
                SetProperty(ref _lstAddIncome, value);
            }
        }
        List<string> _lstEmpRelation = new List<string>();
        public List<string> lstEmpRelation
        {
            get
            {
                return _lstEmpRelation;
            }
            set
            {
                SetProperty(ref _lstEmpRelation, value);
            }
        }
        List<string> _lstReprodType = new List<string>();
        public List<string> lstReprodType
        {
            get
            {
                return _lstReprodType;
            }
            set
            {
                SetProperty(ref _lstReprodType, value);
            }
        }
        List<string> _lstBusinessPremise = new List<string>();
        public List<string> lstBusinessPremise
        {
            get
            {
                return _lstBusinessPremise;
            }
            set
            {
                SetProperty(ref _lstBusinessPremise, value);
            }
        }
        List<string> _lstConstitution = new List<string>();
        public List<string> lstConstitution
        {
            get
            {
                return _lstConstitution;
            }
            set
            {
                SetProperty(ref _lstConstitution, value);
            }
        }
        List<string> _EmpRelation = new List<string>();
        public List<string> EmpRelation
        {
            get
            {
                return _EmpRelation;
            }
            set
            {
                SetProperty(ref _EmpRelation, value);
            }
        }

        List<string> _designationSource = new List<string>();
        /// <summary>
        /// ComboBoxSource for borrower Designation
        /// </summary>
        public List<string> DesignationSource
        {
            get
            {
                return _designationSource;
            }
            set
            {
                SetProperty(ref _designationSource, value);
            }
        }

        /// <summary>
        /// Key-to-description maps behind the picker lists. Positions in each map line up with
        /// positions in the matching list.
        /// </summary>
        Dictionary<int, string> borrowerProfileSource = new Dictionary<int, string>();
        Dictionary<int, string> organizationTypeSource = new Dictionary<int, string>();
        Dictionary<int, string> stateSource = new Dictionary<int, string>();
        Dictionary<int, string> designationSource = new Dictionary<int, string>();
        Dictionary<int, string> dicCountry = new Dictionary<int, string>();
        Dictionary<int, string> VerifiedBuyer = new Dictionary<int, string>();
        Dictionary<int, string> BloodRelation = new Dictionary<int, string>();
        Dictionary<int, string> ITRFiled = new Dictionary<int, string>();
        Dictionary<int, string> FeedTypes = new Dictionary<int, string>();
        Dictionary<int, string> AddIncomeSrc = new Dictionary<int, string>();
        Dictionary<int, string> empRelation = new Dictionary<int, string>();
        Dictionary<int, string> Reprodtype = new Dictionary<int, string>();
        Dictionary<int, string> BusinessPremise = new Dictionary<int, string>();
        /// <summary>
        /// Post office id to name. Each PIN lookup adds to it and nothing clears it, so names from
        /// earlier PIN codes stay in the list.
        /// </summary>
        Dictionary<int, string> dictPostOffices = new Dictionary<int, string>();
        /// <summary>
        /// Validator patterns from GetRegexValidations, read by position with ElementAt for the PIN
        /// code and GST checks. Empty until that call completes.
        /// </summary>
        Dictionary<int, string> lstValidations = new Dictionary<int, string>();
        Dictionary<int, string> Constitutions = new Dictionary<int, string>();


        /// <summary>
        /// Salaried borrower fields, sent only on the salaried path of CompleteLead.
        /// </summary>
        decimal _annualSalary;
        public decimal AnnualSalary
        {
            get { return _annualSalary; }
            set { SetProperty(ref _annualSalary, value); }
        }

        string _employeeId;
        public string EmployeeId
        {
            get { return _employeeId; }
            set { SetProperty(ref _employeeId, value); }
        }

        string _designation;
        public string Designation
        {
            get { return _designation; }
            set { SetProperty(ref _designation, value); }
        }

        /// <summary>
        /// Insurance fields, sent in PLInsuranceModel on the organization path.
        /// </summary>
        decimal _InsuranceAMT;
        public decimal InsuranceAMT
        {
            get { return _InsuranceAMT; }
            set { SetProperty(ref _InsuranceAMT, value); }
        }

        string _InsuranceNo;
        public string InsuranceNo
        {
            get { return _InsuranceNo; }
            set { SetProperty(ref _InsuranceNo, value); }
        }

        DateTime _InsuranceExpiry = DateTime.Today;
        public DateTime InsuranceExpiry
        {
            get
            {
                return _InsuranceExpiry;
            }
            set
            {
                SetProperty(ref _InsuranceExpiry, value);
            }
        }
        /// <summary>
        /// Position in InsuranceCompDetails, -1 for none. The company id sent is this plus one.
        /// </summary>
        int _InsuranceIndex = -1;
        public int InsuranceIndex
        {
            get
            {
                return _InsuranceIndex;
            }
            set
            {
                SetProperty(ref _InsuranceIndex, value);
            }
        }

        /// <summary>
        /// Company names loaded by GetInsuranceCompanyDetails.
        /// </summary>
        private ObservableCollection<string> _InsuranceCompDetails = new ObservableCollection<string>();
        public ObservableCollection<string> InsuranceCompDetails
        {
            get { return _InsuranceCompDetails; }
            set { SetProperty(ref _InsuranceCompDetails, value); }
        }

        string _department;
        public string Department
        {
            get { return _department; }
            set { SetProperty(ref _department, value); }
        }

        string _employerName;
        public string EmployerName
        {
            get { return _employerName; }
            set { SetProperty(ref _employerName, value); }
        }

        string _sector;
        public string Sector
        {
            get { return _sector; }
            set { SetProperty(ref _sector, value); }
        }

        int _noOfEmployees;
        public int NoOfEmployees
        {
            get { return _noOfEmployees; }
            set { SetProperty(ref _noOfEmployees, value); }
        }

        /// <summary>
        /// State picker position; -1 means none, and the organization path refuses it.
        /// PincodeCommand sets it by matching the state name, and a name not found gives -1.
        /// </summary>
        int _stateIndex = -1;

        public int StateIndex
        {
            get
            {
                return _stateIndex;
            }
            set
            {
                SetProperty(ref _stateIndex, value);
            }
        }

        DateTime _maxDOJDate = DateTime.Now;
        /// <summary>
        /// Value of max JOJ Date
        /// </summary>
        public DateTime MaxDOJDate
        {
            get
            {
                return _maxDOJDate;
            }
            set
            {
                SetProperty(ref _maxDOJDate, value);
            }
        }

        string _city;
        public string City
        {
            get { return _city; }
            set { SetProperty(ref _city, value); }
        }

        string _address;
        public string Address
        {
            get { return _address; }
            set { SetProperty(ref _address, value); }
        }

        string _address2;
        public string Address2
        {
            get { return _address2; }
            set { SetProperty(ref _address2, value); }
        }

        string _Taluka;
        public string Taluka
        {
            get { return _Taluka; }
            set { SetProperty(ref _Taluka, value); }
        }

        string _area;
        public string Area
        {
            get { return _area; }
            set { SetProperty(ref _area, value); }
        }

        /// <summary>
        /// CompleteLead checks it against a server-supplied pattern. PincodeCommand acts only once
        /// it is six characters long.
        /// </summary>
        string _pincode;
        public string PinCode
        {
            get { return _pincode; }
            set { SetProperty(ref _pincode, value); }
        }

        /// <summary>
        /// Nullable post office picker position; -1 or null means none. PincodeCommand preselects
        /// the saved post office only while this is -1.
        /// </summary>
        int? _PostOfficeIndex = -1;
        public int? PostOfficeIndex
        {
            get { return _PostOfficeIndex; }
            set { SetProperty(ref _PostOfficeIndex, value); }
        }
        string _PoliceStation;
        public string PoliceStation
        {
            get { return _PoliceStation; }
            set { SetProperty(ref _PoliceStation, value); }
        }

        string _landmark;
        public string Landmark
        {
            get { return _landmark; }
            set { SetProperty(ref _landmark, value); }
        }
        /// <summary>
        /// Starts at the current date and time. Null is allowed and is sent as is.
        /// </summary>
        DateTime? _dateOfJoining = DateTime.Now;
        public DateTime? DateOfJoining
        {
            get { return _dateOfJoining; }
            set { SetProperty(ref _dateOfJoining, value); }
        }


        #region Organization details

        string _organizationName;
        public string OrganizationName
        {
            get { return _organizationName; }
            set { SetProperty(ref _organizationName, value); }
        }

        /// <summary>
        /// Whole-number turnover, sent as AnnualIncome. OnNavigatingTo casts the saved value to
        /// int, dropping any fraction.
        /// </summary>
        int _turnOver;
        public int TurnOver
        {
            get { return _turnOver; }
            set { SetProperty(ref _turnOver, value); }
        }

        int _annualProfit;
        public int AnnualProfit
        {
            get { return _annualProfit; }
            set { SetProperty(ref _annualProfit, value); }
        }

        string _PAN;
        public string PAN
        {
            get { return _PAN; }
            set { SetProperty(ref _PAN, value); }
        }

        string _TAN;
        public string TAN
        {
            get { return _TAN; }
            set { SetProperty(ref _TAN, value); }
        }
        string _GST;
        public string GST
        {
            get { return _GST; }
            set { SetProperty(ref _GST, value); }
        }

        DateTime _dateOfIncorporation = DateTime.Now;
        public DateTime DateOfIncorporation
        {
            get { return _dateOfIncorporation; }
            set { SetProperty(ref _dateOfIncorporation, value); }
        }

        int _organizationTypeIndex = -1;
        public int OrganizationTypeIndex
        {
            get
            {
                return _organizationTypeIndex;
            }
            set
            {
                SetProperty(ref _organizationTypeIndex, value);
            }
        }

        /// <summary>
        /// Designation picker position, -1 for none. CompleteLead maps it to a key through
        /// designationSource.
        /// </summary>
        int _deesignationIndex = -1;
        public int DesignationIndex
        {
            get
            {
                return _deesignationIndex;
            }
            set
            {
                SetProperty(ref _deesignationIndex, value);
            }
        }
        /// <summary>
        /// Constitution picker position, -1 for none. The stored enum value is this plus one.
        /// </summary>
        int _Constitution = -1;
        public int Constitution
        {
            get
            {
                return _Constitution;
            }
            set
            {
                SetProperty(ref _Constitution, value);
            }
        }
        /// <summary>
        /// Entered as text and parsed with int.Parse on submit.
        /// </summary>
        string _NoOfFamMemsInBusiness;
        public string NoOfFamMemsInBusiness
        {
            get { return _NoOfFamMemsInBusiness; }
            set { SetProperty(ref _NoOfFamMemsInBusiness, value); }
        }
        string _BusinessStartedOn;
        public string BusinessStartedOn
        {
            get { return _BusinessStartedOn; }
            set { SetProperty(ref _BusinessStartedOn, value); }
        }
        int _ExpInBusiness;
        public int ExpInBusiness
        {
            get { return _ExpInBusiness; }
            set { SetProperty(ref _ExpInBusiness, value); }
        }
        string _BusinessRegDetails;
        public string BusinessRegDetails
        {
            get { return _BusinessRegDetails; }
            set { SetProperty(ref _BusinessRegDetails, value); }
        }
        /// <summary>
        /// GST answer picker position: 0 is Yes, 1 is No, -1 is unset.
        /// </summary>
        int _GSTNo = -1;
        public int GSTNo
        {
            get
            {
                return _GSTNo;
            }
            set
            {
                SetProperty(ref _GSTNo, value);
            }
        }
        string _BusinessEmailID;
        public string BusinessEmailID
        {
            get { return _BusinessEmailID; }
            set { SetProperty(ref _BusinessEmailID, value); }
        }
        #endregion

        #region Lead screen properties
        int _LoanSegmentID = -1;
        public int LoanSegmentID
        {
            get
            {
                return _LoanSegmentID;
            }
            set
            {
                SetProperty(ref _LoanSegmentID, value);
            }
        }

        /// <summary>
        /// ITR answer: 0 is Yes, 1 is No, -1 is unset. Only 0 is sent as Yes.
        /// </summary>
        int _ITRIndex = -1;
        public int ITRIndex
        {
            get
            {
                return _ITRIndex;
            }
            set
            {
                SetProperty(ref _ITRIndex, value);
            }
        }

        /// <summary>
        /// Livestock animal counts; a negative value is refused on submit, zero is allowed.
        /// </summary>
        int _NoofDesiCowlact;
        public int NoofDesiCowlact
        {
            get { return _NoofDesiCowlact; }
            set { SetProperty(ref _NoofDesiCowlact, value); }
        }

        int _NoofDesiCowdry;
        public int NoofDesiCowdry
        {
            get { return _NoofDesiCowdry; }
            set { SetProperty(ref _NoofDesiCowdry, value); }
        }
        int _NoofCBCowlact;
        public int NoofCBCowlact
        {
            get { return _NoofCBCowlact; }
            set { SetProperty(ref _NoofCBCowlact, value); }
        }

        int _NoofCBCowdry;
        public int NoofCBCowdry
        {
            get { return _NoofCBCowdry; }
            set { SetProperty(ref _NoofCBCowdry, value); }
        }

        int _NoofBuffalolact;
        public int NoofBuffalolact
        {
            get { return _NoofBuffalolact; }
            set { SetProperty(ref _NoofBuffalolact, value); }
        }
        int _NoofBuffaloDry;
        public int NoofBuffaloDry
        {
            get { return _NoofBuffaloDry; }
            set { SetProperty(ref _NoofBuffaloDry, value); }
        }

        /// <summary>
        /// Totals set by the TotLact and TotDry commands, or loaded from the saved lead.
        /// </summary>
        int _TotNooflact;
        public int TotNooflact
        {
            get { return _TotNooflact; }
            set { SetProperty(ref _TotNooflact, value); }
        }

        int _TotNoofDry;
        public int TotNoofDry
        {
            get { return _TotNoofDry; }
            set { SetProperty(ref _TotNoofDry, value); }
        }

        /// <summary>
        /// Must be non-zero for the livestock segment.
        /// </summary>
        int _NoofRetCust;
        public int NoofRetCust
        {
            get { return _NoofRetCust; }
            set { SetProperty(ref _NoofRetCust, value); }
        }

        decimal _MonthlyMaintenance;
        public decimal MonthlyMaintenance
        {
            get { return _MonthlyMaintenance; }
            set { SetProperty(ref _MonthlyMaintenance, value); }
        }

        /// <summary>
        /// Feed type picker position. -1 is refused for livestock, and the key sent comes from
        /// FeedTypes at this position.
        /// </summary>
        int _FeedTypeIndex = -1;
        public int FeedTypeIndex
        {
            get
            {
                return _FeedTypeIndex;
            }
            set
            {
                SetProperty(ref _FeedTypeIndex, value);
            }
        }
        string _OtherFeedType;
        public string OtherFeedType
        {
            get { return _OtherFeedType; }
            set { SetProperty(ref _OtherFeedType, value); }
        }

        decimal? _FeedConsumption;
        public decimal? FeedConsumption
        {
            get { return _FeedConsumption; }
            set { SetProperty(ref _FeedConsumption, value); }
        }

        /// <summary>
        /// Additional income answer: 0 (Yes) shows the amount field, 1 is No, and -1 is refused for
        /// livestock.
        /// </summary>
        int _AddIncomeIndex = -1;
        public int AddIncomeIndex
        {
            get
            {
                return _AddIncomeIndex;
            }
            set
            {
                SetProperty(ref _AddIncomeIndex, value);
            }
        }

        /// <summary>
        /// Employee relation picker position. The stored enum value is this plus one, and -1 sends
        /// 0.
        /// </summary>
        int _EmpRelationIndex = -1;
        public int EmpRelationIndex
        {
            get
            {
                return _EmpRelationIndex;
            }
            set
            {
                SetProperty(ref _EmpRelationIndex, value);
            }
        }

        /// <summary>
        /// Agricultural land in acres; a negative value is refused for livestock.
        /// </summary>
        decimal _AgriLand;
        public decimal AgriLand
        {
            get { return _AgriLand; }
            set { SetProperty(ref _AgriLand, value); }
        }
        string _SameCityAgri;
        public string SameCityAgri
        {
            get { return _SameCityAgri; }
            set { SetProperty(ref _SameCityAgri, value); }
        }
        string _RearOnOwnLand;
        public string RearOnOwnLand
        {
            get { return _RearOnOwnLand; }
            set { SetProperty(ref _RearOnOwnLand, value); }
        }
        string _CowShed;
        public string CowShed
        {
            get { return _CowShed; }
            set { SetProperty(ref _CowShed, value); }
        }
        string _RearCattleInResPlace;
        public string RearCattleInResPlace
        {
            get { return _RearCattleInResPlace; }
            set { SetProperty(ref _RearCattleInResPlace, value); }
        }

        /// <summary>
        /// Pregnant cattle answer: 0 is Yes, 1 is No, and -1 is refused for livestock.
        /// </summary>
        int _PregcattleIndex = -1;
        public int PregcattleIndex
        {
            get
            {
                return _PregcattleIndex;
            }
            set
            {
                SetProperty(ref _PregcattleIndex, value);
            }
        }

        /// <summary>
        /// Cow shed answer: 0 is Yes, any other value is No.
        /// </summary>
        int _CowShedIndex = -1;
        public int CowShedIndex
        {
            get
            {
                return _CowShedIndex;
            }
            set
            {
                SetProperty(ref _CowShedIndex, value);
            }
        }

        bool _IsPregCattle;
        public bool IsPregCattle
        {
            get
            {
                return _IsPregCattle;
            }
            set
            {
                SetProperty(ref _IsPregCattle, value);
            }
        }

        /// <summary>
        /// Defaults to the time the view model was created.
        /// </summary>
        DateTime _PregCattleDueDate = DateTime.Now;
        public DateTime PregCattleDueDate
        {
            get { return _PregCattleDueDate; }
            set { SetProperty(ref _PregCattleDueDate, value); }
        }

        int _ReprodTypeIndex = -1;
        public int ReprodTypeIndex
        {
            get
            {
                return _ReprodTypeIndex;
            }
            set
            {
                SetProperty(ref _ReprodTypeIndex, value);
            }
        }
        #endregion

        #region References UI properties
        /// <summary>
        /// Get/Set for IsLeadReferencePageVisible
        /// </summary>
        bool _IsLeadReferencePageVisible;
        /// <summary>
        /// Shows the overlay that hosts the three reference forms. The three stack flags below
        /// choose which form is visible inside it.
        /// </summary>
        public bool IsLeadReferencePageVisible
        {
            get { return _IsLeadReferencePageVisible; }
            set { SetProperty(ref _IsLeadReferencePageVisible, value); }
        }
        /// <summary>
        /// Get/Set for BuyerPopupVisible
        /// </summary>
        bool _IsBuyerStackVisible;
        public bool IsBuyerStackVisible
        {
            get
            {
                return _IsBuyerStackVisible;
            }
            set
            {
                SetProperty(ref _IsBuyerStackVisible, value);
            }
        }
        /// <summary>
        /// Get/Set for SupplierPopupVisible
        /// </summary>
        bool _IsSupplierStackVisible;
        public bool IsSupplierStackVisible
        {
            get
            {
                return _IsSupplierStackVisible;
            }
            set
            {
                SetProperty(ref _IsSupplierStackVisible, value);
            }
        }
        /// <summary>
        /// Get/Set for PersonalPopupVisible
        /// </summary>
        bool _IsPersonalStackVisible;
        public bool IsPersonalStackVisible
        {
            get
            {
                return _IsPersonalStackVisible;
            }
            set
            {
                SetProperty(ref _IsPersonalStackVisible, value);
            }
        }
        /// <summary>
        /// Get/Set for Buyer Name
        /// </summary>
        string _BuyerName;
        public string BuyerName
        {
            get { return _BuyerName; }
            set { SetProperty(ref _BuyerName, value); }
        }
        /// <summary>
        /// Zero means not entered and is refused on save.
        /// </summary>
        int _TotNoOfbuyers;
        public int TotNoOfbuyers
        {
            get { return _TotNoOfbuyers; }
            set { SetProperty(ref _TotNoOfbuyers, value); }
        }
        string _AddDetail;
        public string AddDetail
        {
            get { return _AddDetail; }
            set { SetProperty(ref _AddDetail, value); }
        }
        /// <summary>
        /// Buyer state picker position, -1 for none. It is saved as this plus one.
        /// </summary>
        int _BuyerStateIndex = -1;

        public int BuyerStateIndex
        {
            get
            {
                return _BuyerStateIndex;
            }
            set
            {
                SetProperty(ref _BuyerStateIndex, value);
            }
        }
        /// <summary>
        /// Country picker position shared by all three reference forms. It defaults to 0, the first
        /// country.
        /// </summary>
        int _CountryIndex;
        public int CountryIndex
        {
            get
            {
                return _CountryIndex;
            }
            set
            {
                SetProperty(ref _CountryIndex, value);
            }
        }
        string _BuyerCity;
        public string BuyerCity
        {
            get { return _BuyerCity; }
            set { SetProperty(ref _BuyerCity, value); }
        }

        string _BuyerPinCode;
        public string BuyerPinCode
        {
            get { return _BuyerPinCode; }
            set { SetProperty(ref _BuyerPinCode, value); }
        }

        string _BuyerTaluka;
        public string BuyerTaluka
        {
            get { return _BuyerTaluka; }
            set { SetProperty(ref _BuyerTaluka, value); }
        }

        string _BuyerPostOffice;
        public string BuyerPostOffice
        {
            get { return _BuyerPostOffice; }
            set { SetProperty(ref _BuyerPostOffice, value); }
        }
        /// <summary>
        /// Entered as text and must be exactly 10 characters; converted with long.Parse on save.
        /// </summary>
        string _BuyerPhnNo;
        public string BuyerPhnNo
        {
            get { return _BuyerPhnNo; }
            set { SetProperty(ref _BuyerPhnNo, value); }
        }

        string _BuyerKnownSince;
        public string BuyerKnownSince
        {
            get { return _BuyerKnownSince; }
            set { SetProperty(ref _BuyerKnownSince, value); }
        }

        string _BusinessType;
        public string BusinessType
        {
            get { return _BusinessType; }
            set { SetProperty(ref _BusinessType, value); }
        }

        int _MonthlySales;
        public int MonthlySales
        {
            get { return _MonthlySales; }
            set { SetProperty(ref _MonthlySales, value); }
        }

        /// <summary>
        /// Percentage of sales to this buyer; 0 is refused on save.
        /// </summary>
        int _PerSoldToBuyer;
        public int PerSoldToBuyer
        {
            get { return _PerSoldToBuyer; }
            set { SetProperty(ref _PerSoldToBuyer, value); }
        }

        /// <summary>
        /// Yes/no pickers for the livestock land and rearing questions: 0 is Yes, anything else is
        /// No.
        /// </summary>
        int _SameCityAgriIndex = -1;
        public int SameCityAgriIndex
        {
            get
            {
                return _SameCityAgriIndex;
            }
            set
            {
                SetProperty(ref _SameCityAgriIndex, value);
            }
        }
        int _RearOnOwnLandIndex = -1;
        public int RearOnOwnLandIndex
        {
            get
            {
                return _RearOnOwnLandIndex;
            }
            set
            {
                SetProperty(ref _RearOnOwnLandIndex, value);
            }
        }
        int _RearCattleInResPlaceIndex = -1;
        public int RearCattleInResPlaceIndex
        {
            get
            {
                return _RearCattleInResPlaceIndex;
            }
            set
            {
                SetProperty(ref _RearCattleInResPlaceIndex, value);
            }
        }

        /// <summary>
        /// Get/Set for Supplier Name
        /// </summary>
        string _SupplierName;
        public string SupplierName
        {
            get { return _SupplierName; }
            set { SetProperty(ref _SupplierName, value); }
        }
        /// <summary>
        /// Nullable, so an empty entry is null. Both null and 0 are refused on save.
        /// </summary>
        int? _TotNoOfSupplier;
        public int? TotNoOfSupplier
        {
            get { return _TotNoOfSupplier; }
            set { SetProperty(ref _TotNoOfSupplier, value); }
        }
        string _SupplierAddDetail;
        public string SupplierAddDetail
        {
            get { return _SupplierAddDetail; }
            set { SetProperty(ref _SupplierAddDetail, value); }
        }
        int _SupplierStateIndex = -1;

        public int SupplierStateIndex
        {
            get
            {
                return _SupplierStateIndex;
            }
            set
            {
                SetProperty(ref _SupplierStateIndex, value);
            }
        }
        string _SupplierCity;
        public string SupplierCity
        {
            get { return _SupplierCity; }
            set { SetProperty(ref _SupplierCity, value); }
        }

        string _SupplierPinCode;
        public string SupplierPinCode
        {
            get { return _SupplierPinCode; }
            set { SetProperty(ref _SupplierPinCode, value); }
        }

        string _SupplierTaluka;
        public string SupplierTaluka
        {
            get { return _SupplierTaluka; }
            set { SetProperty(ref _SupplierTaluka, value); }
        }
        string _SupplierKnownSince;
        public string SupplierKnownSince
        {
            get { return _SupplierKnownSince; }
            set { SetProperty(ref _SupplierKnownSince, value); }
        }

        string _SupplierPostOffice;
        public string SupplierPostOffice
        {
            get { return _SupplierPostOffice; }
            set { SetProperty(ref _SupplierPostOffice, value); }
        }

        string _SupplierBusinessType;
        public string SupplierBusinessType
        {
            get { return _SupplierBusinessType; }
            set { SetProperty(ref _SupplierBusinessType, value); }
        }

        string _SupplierPhnNo;
        public string SupplierPhnNo
        {
            get { return _SupplierPhnNo; }
            set { SetProperty(ref _SupplierPhnNo, value); }
        }

        int _SupplierMonthlySales;
        public int SupplierMonthlySales
        {
            get { return _SupplierMonthlySales; }
            set { SetProperty(ref _SupplierMonthlySales, value); }
        }

        /// <summary>
        /// Get/Set for Personal Name
        /// </summary>
        string _PerName;
        public string PerName
        {
            get { return _PerName; }
            set { SetProperty(ref _PerName, value); }
        }
        string _PersonalAdd;
        public string PersonalAdd
        {
            get { return _PersonalAdd; }
            set { SetProperty(ref _PersonalAdd, value); }
        }
        int _PerStateIndex = -1;

        public int PerStateIndex
        {
            get
            {
                return _PerStateIndex;
            }
            set
            {
                SetProperty(ref _PerStateIndex, value);
            }
        }
        string _PerCity;
        public string PerCity
        {
            get { return _PerCity; }
            set { SetProperty(ref _PerCity, value); }
        }

        string _PerPinCode;
        public string PerPinCode
        {
            get { return _PerPinCode; }
            set { SetProperty(ref _PerPinCode, value); }
        }

        string _PerTaluka;
        public string PerTaluka
        {
            get { return _PerTaluka; }
            set { SetProperty(ref _PerTaluka, value); }
        }

        string _PerPostOffice;
        public string PerPostOffice
        {
            get { return _PerPostOffice; }
            set { SetProperty(ref _PerPostOffice, value); }
        }
        string _PerKnownSince;
        public string PerKnownSince
        {
            get { return _PerKnownSince; }
            set { SetProperty(ref _PerKnownSince, value); }
        }

        string _PerPhnNo;
        public string PerPhnNo
        {
            get { return _PerPhnNo; }
            set { SetProperty(ref _PerPhnNo, value); }
        }

        /// <summary>
        /// Relation picker position. Only 0 and 1 are mapped on save, and null or -1 is refused.
        /// </summary>
        int? _VerPerRelationIndex = -1;
        /// <summary>
        /// Value of borrower verification person relation
        /// </summary>
        public int? VerPerRelationIndex
        {
            get
            {
                return _VerPerRelationIndex;
            }
            set
            {
                SetProperty(ref _VerPerRelationIndex, value);
            }
        }

        /// <summary>
        /// 0 means a new reference. The edit and delete handlers set it to a row's id, and the
        /// resets set it back to 0.
        /// </summary>
        int _LeadReferenceID;
        public int LeadReferenceID
        {
            get
            {
                return _LeadReferenceID;
            }
            set
            {
                SetProperty(ref _LeadReferenceID, value);
            }
        }

        /// <summary>
        /// Set true by OnNavigatingTo only for the livestock segment, and never set back to false
        /// in this class.
        /// </summary>
        bool _IsLiveStockStkVisible;
        public bool IsLiveStockStkVisible
        {
            get
            {
                return _IsLiveStockStkVisible;
            }
            set
            {
                SetProperty(ref _IsLiveStockStkVisible, value);
            }
        }

        /// <summary>
        /// Set by ITRIndexCommand. While true, CompleteLead demands an ITR image.
        /// </summary>
        bool _ITRUploadStk;
        public bool ITRUploadStk
        {
            get
            {
                return _ITRUploadStk;
            }
            set
            {
                SetProperty(ref _ITRUploadStk, value);
            }
        }

        /// <summary>
        /// Null when the lead has no buyer references; set by GetBusinessDetailsData. The supplier
        /// and personal lists below follow the same rule.
        /// </summary>
        List<LeadDetailReference> _leadDetailsBuyerReference;
        public List<LeadDetailReference> leadDetailsBuyerReference
        {
            get
            {
                return _leadDetailsBuyerReference;
            }
            set
            {
                SetProperty(ref _leadDetailsBuyerReference, value);
            }
        }

        List<LeadDetailReference> _leadDetailsSupplierReference;
        public List<LeadDetailReference> leadDetailsSupplierReference
        {
            get
            {
                return _leadDetailsSupplierReference;
            }
            set
            {
                SetProperty(ref _leadDetailsSupplierReference, value);
            }
        }

        List<LeadDetailReference> _leadDetailsPersonalReference;
        public List<LeadDetailReference> leadDetailsPersonalReference
        {
            get
            {
                return _leadDetailsPersonalReference;
            }
            set
            {
                SetProperty(ref _leadDetailsPersonalReference, value);
            }
        }

        /// <summary>
        /// Visibility of the camera or gallery chooser.
        /// </summary>
        bool _ITRcamAction;
        public bool ITRCamAction
        {
            get
            {
                return this._ITRcamAction;
            }
            set
            {
                this.SetProperty(ref this._ITRcamAction, value);
            }
        }

        bool _IsITRGalleryVisible;
        public bool IsITRGalleryVisible
        {
            get
            {
                return _IsITRGalleryVisible;
            }
            set
            {
                SetProperty(ref _IsITRGalleryVisible, value);
            }
        }

        string _ITRImageString;
        public string ITRImageString
        {
            get
            {
                return _ITRImageString;
            }
            set
            {
                SetProperty(ref _ITRImageString, value);
            }
        }

        /// <summary>
        /// All images picked in this session, newest last.
        /// </summary>
        List<PDFImages> _lstITRImages = new List<PDFImages>();
        public List<PDFImages> lstITRImages
        {
            get
            {
                return _lstITRImages;
            }
            set
            {
                SetProperty(ref _lstITRImages, value);
            }
        }

        List<UploadDocument> _lstITRUploadImages;
        public List<UploadDocument> lstITRUploadImages
        {
            get
            {
                return _lstITRUploadImages;
            }
            set
            {
                SetProperty(ref _lstITRUploadImages, value);
            }
        }
        /// <summary>
        /// Count label for lstITRImages.
        /// </summary>
        int _ITRImageLbl;
        public int ITRImageLbl
        {
            get
            {
                return _ITRImageLbl;
            }
            set
            {
                SetProperty(ref _ITRImageLbl, value);
            }
        }

        /// <summary>
        /// Business premise picker position; sent as this plus one.
        /// </summary>
        int _BusinessPremiseIndex = -1;
        public int BusinessPremiseIndex
        {
            get
            {
                return _BusinessPremiseIndex;
            }
            set
            {
                SetProperty(ref _BusinessPremiseIndex, value);
            }
        }
        #endregion
        /// <summary>
        /// Additional income amount; sent even when the answer is No.
        /// </summary>
        int _AddIncomeAmt;
        public int AddIncomeAmt
        {
            get { return _AddIncomeAmt; }
            set { SetProperty(ref _AddIncomeAmt, value); }
        }

        #region UI property
        bool _IsAddIncomeAmtVisible;
        public bool IsAddIncomeAmtVisible
        {
            get { return _IsAddIncomeAmtVisible; }
            set { SetProperty(ref _IsAddIncomeAmtVisible, value); }
        }
        #endregion
        /// <summary>
        /// Replaces lstValidations with the server's id-to-pattern map. OnNavigatingTo does not
        /// await it, so a submit that runs before it completes reads an empty dictionary. Failures
        /// are only tracked.
        /// </summary>
        public async void GetRegexValidations()
        {
            try
            {
                string regexResults = await CRMCalls.GetRegExValidators();
                if (regexResults != null)
                {
                    lstValidations = JsonConvert.DeserializeObject<Dictionary<int, string>>(regexResults);
                }
            }
            catch (Exception ex)
            {
                Dictionary<string, string> attributes = new Dictionary<string, string>
                {
                   { "IncomePageViewModel", "GetRegexValidations" }
                };
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex, attributes);
            }
        }

        /// <summary>
        /// Looks up the address for a six-character PIN code while not busy. It fills City,
        /// StateIndex and Taluka from the first matching area, merges that PIN's post offices into
        /// dictPostOffices and rebuilds PostOffices. Text that is not a number makes
        /// Convert.ToInt32 throw, and the error is tracked.
        /// </summary>
        public async void PincodeCommand()
        {
            if (PinCode.Length == 6 && !IsLoading)
            {
                IsLoading = true;
                try
                {
                    string result = await CRMCalls.GetAddressByPinCode(Convert.ToInt32(PinCode));
                    if (result != null)
                    {
                        List<AreaOrganizationDTO> lstAreas = JsonConvert.DeserializeObject<List<AreaOrganizationDTO>>(result);

                        if (lstAreas != null && lstAreas.Count > 0)
                        {
                            City = lstAreas.FirstOrDefault().Town;
                            // Matches the area's state name against the picker list, ignoring
                            // case; no match gives -1.
                            StateIndex = StateSource.FindIndex(x => x.Equals(lstAreas.FirstOrDefault().State, StringComparison.OrdinalIgnoreCase));
                            Taluka = lstAreas.FirstOrDefault().Ward;

                            // Post offices are fetched with a second call for the same PIN, and
                            // only when at least one area came back.
                            string resultPostOffice = await CRMCalls.GetPostofficeByPinCode(Convert.ToInt32(PinCode));
                            if (resultPostOffice != null)
                            {
                                var postOfficesResults = JsonConvert.DeserializeObject<List<PostOffice>>(resultPostOffice);
                                // Post offices already known by id are skipped, so repeated
                                // lookups of the same PIN add no duplicates.
                                foreach (var postoffice in postOfficesResults)
                                {
                                    if (!dictPostOffices.ContainsKey(postoffice.PostOfficeId))
                                    {
                                        dictPostOffices.Add(postoffice.PostOfficeId, postoffice.PostOfficeName);
                                    }
                                }
                                PostOffices = dictPostOffices.Select(a => a.Value).ToList();
                                // Only when nothing is selected yet: selects the position of the
                                // lead's saved post office id. A lead without one looks up id 0,
                                // which gives -1 unless a post office has that id.
                                if (PostOfficeIndex == -1)
                                    PostOfficeIndex = dictPostOffices.Keys.ToList().IndexOf(LeadDetails?.objPLAssetDetail?.PLOrganizationBorrower?.objAddress?.PostOfficeId ?? 0);
                            }
                        }
                    }
                    else
                    {
                        // A null response clears the address fields. An empty area list leaves
                        // them unchanged.
                        await Application.Current.MainPage.DisplayAlert("", "No address found for given pincode", "Ok");
                        City = "";
                        StateIndex = -1;
                        Taluka = string.Empty;
                    }
                }
                catch (Exception ex)
                {
                    Dictionary<string, string> attributes = new Dictionary<string, string>
                    {
                       { "IncomePageViewModel", "PincodeCommand" }
                    };
                    Microsoft.AppCenter.Crashes.Crashes.TrackError(ex, attributes);
                }
                // Cleared on every path after the busy flag was set.
                IsLoading = false;
            }
        }
        #endregion




        /// <summary>
        /// Shows a page-level message with the "Please provide " prefix and clears IsLoading, so
        /// callers can return straight away.
        /// </summary>
        private void DisplayError(string msg)
        {
            ErrorVisible = true;
            ErrorMessage = "Please provide " + msg;
            IsLoading = false;
        }

        /// <summary>
        /// Shows the given message inside the reference popup, unchanged, and clears IsLoading.
        /// </summary>
        private void LeadReferenceDisplayError(string msg)
        {
            LeadErrorVisible = true;
            LeadErrorMessage = msg;
            IsLoading = false;
        }
        #region Navigation Overrides

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
        }
        /// <summary>
        /// Sets up the page before it appears. It reads LeadId and the optional status, product
        /// type, segment and loan type, starts the reference and insurance loads, prefills fields
        /// from LeadDetails, then starts the regex load. None of the three loads is awaited. Any
        /// exception, such as a missing or non-numeric "LeadId", is only tracked and leaves the
        /// page partly filled.
        /// </summary>
        public async void OnNavigatingTo(INavigationParameters parameters)
        {
            try
            {
                // Reset so PincodeCommand may preselect the lead's saved post office.
                PostOfficeIndex = -1;
                if (parameters.Count > 0)
                {
                    // A non-empty parameter set must contain "LeadId", whose text form is parsed
                    // as an int.
                    LeadId = int.Parse((parameters["LeadId"]).ToString());
                    // These casts unbox, so LeadStatus and ProductTypeId must be boxed ints.
                    if (parameters.ContainsKey("LeadStatus"))
                        StatusID = (int)(parameters["LeadStatus"]);

                    if (parameters.ContainsKey("ProductTypeId"))
                        ProductTypeID = (int)(parameters["ProductTypeId"]);

                    if (parameters.ContainsKey("LoanSegmentIndex"))
                    {
                        LoanSegmentIndex = parameters["LoanSegmentIndex"] as string;
                        string loanSegmentPage = LoanSegmentIndex?.ToLower().Replace(" ", "");
                        // The livestock segment shows the livestock section.
                        if (loanSegmentPage == "livestock")
                        {
                            IsLiveStockStkVisible = true;
                        }
                    }

                    // Uses the LeadId that was just set.
                    GetBusinessDetailsData();
                    GetInsuranceCompanyDetails();
                    if (parameters.ContainsKey("LeadDetails"))
                    {
                        LeadDetails = parameters["LeadDetails"] as LeadDetailsRootObject;
                        if (LeadDetails != null && LeadDetails.objPLAssetDetail != null)
                        { //Insurance Details
                            // The saved company id minus one becomes the picker position; for
                            // example id 3 selects index 2. No id gives -1.
                            InsuranceIndex = (LeadDetails.objPLAssetDetail.InsuranceCompanyId == null ? -1 : LeadDetails.objPLAssetDetail.InsuranceCompanyId - 1) ?? default(int);
                            InsuranceAMT = LeadDetails.objPLAssetDetail.InsuranceAmount;
                            InsuranceExpiry = LeadDetails.objPLAssetDetail.InsuranceExpireDate ?? DateTime.Now;
                            InsuranceNo = LeadDetails.objPLAssetDetail.InsuranceNo ?? string.Empty;
                            // EmploymentType is used directly as the picker position.
                            BorrowerProfileIndex = LeadDetails.objPLAssetDetail.EmploymentType;
                            if (BorrowerProfileIndex == 0)
                            {
                                if (LeadDetails.objPLAssetDetail.PLSalaryBorrower != null)
                                {
                                    AnnualSalary = LeadDetails.objPLAssetDetail.PLSalaryBorrower.AnnualSalary ?? 0;
                                    DateOfJoining = LeadDetails.objPLAssetDetail.PLSalaryBorrower.JoiningDate;
                                    EmployeeId = LeadDetails.objPLAssetDetail.PLSalaryBorrower.EmployeeId;
                                    EmployerName = LeadDetails.objPLAssetDetail.PLSalaryBorrower.EmployerName;
                                    Department = LeadDetails.objPLAssetDetail.PLSalaryBorrower.Department;
                                    Designation = LeadDetails.objPLAssetDetail.PLSalaryBorrower.Designation;
                                    NoOfEmployees = LeadDetails.objPLAssetDetail.PLSalaryBorrower.NoOfEmployees ?? default(int);
                                    OrganizationTypeIndex = LeadDetails.objPLAssetDetail.PLSalaryBorrower.OrganizationType ?? default(int);
                                    Sector = LeadDetails.objPLAssetDetail.PLSalaryBorrower.Sector;
                                    if (LeadDetails.objPLAssetDetail.PLSalaryBorrower.objAddress != null)
                                    {
                                        // StateId is used directly as the state picker position
                                        // here.
                                        StateIndex = LeadDetails.objPLAssetDetail.PLSalaryBorrower.objAddress.StateId;
                                        City = LeadDetails.objPLAssetDetail.PLSalaryBorrower.objAddress.Town;
                                        Address = LeadDetails.objPLAssetDetail.PLSalaryBorrower.objAddress.AddressLine1;
                                        Area = LeadDetails.objPLAssetDetail.PLSalaryBorrower.objAddress.Area;
                                        PinCode = LeadDetails.objPLAssetDetail.PLSalaryBorrower.objAddress.Postcode;
                                        Landmark = LeadDetails.objPLAssetDetail.PLSalaryBorrower.objAddress.Landmark;
                                    }
                                }
                            }
                            else
                            {
                                if (LeadDetails.objPLAssetDetail.PLOrganizationBorrower != null)
                                {
                                    Sector = LeadDetails.objPLAssetDetail.PLOrganizationBorrower.Sector;
                                    if (LeadDetails.objPLAssetDetail.PLOrganizationBorrower.objAddress != null)
                                    {
                                        StateIndex = LeadDetails.objPLAssetDetail.PLOrganizationBorrower.objAddress.StateId;
                                        City = LeadDetails.objPLAssetDetail.PLOrganizationBorrower.objAddress.Town;
                                        Address = LeadDetails.objPLAssetDetail.PLOrganizationBorrower.objAddress.AddressLine1;
                                        Address2 = LeadDetails.objPLAssetDetail.PLOrganizationBorrower.objAddress.AddressLine2;
                                        // dictPostOffices is empty until a PIN lookup has run, in
                                        // which case this gives -1 and PincodeCommand may choose
                                        // the post office later.
                                        PostOfficeIndex = dictPostOffices.Keys.ToList().IndexOf(LeadDetails.objPLAssetDetail.PLOrganizationBorrower.objAddress.PostOfficeId ?? 0);
                                        PoliceStation = LeadDetails.objPLAssetDetail.PLOrganizationBorrower.objAddress.PoliceStation;
                                        Area = LeadDetails.objPLAssetDetail.PLOrganizationBorrower.objAddress.Area;
                                        PinCode = LeadDetails.objPLAssetDetail.PLOrganizationBorrower.objAddress.Postcode;
                                        Landmark = LeadDetails.objPLAssetDetail.PLOrganizationBorrower.objAddress.Landmark;
                                    }
                                    OrganizationName = LeadDetails.objPLAssetDetail.PLOrganizationBorrower.OrganizationName;
                                    OrganizationTypeIndex = LeadDetails.objPLAssetDetail.PLOrganizationBorrower.OrganizationType ?? default(int);
                                    Sector = LeadDetails.objPLAssetDetail.PLOrganizationBorrower.Sector;
                                    NoOfEmployees = LeadDetails.objPLAssetDetail.PLOrganizationBorrower.NoOfEmployees ?? default(int);
                                    DateOfIncorporation = LeadDetails.objPLAssetDetail.PLOrganizationBorrower.IncorporationDate ?? DateTime.Now;
                                    // Decimal amounts are cast to int, dropping any fraction; for
                                    // example 1250.75 loads as 1250. Null loads as 0.
                                    TurnOver = (int?)LeadDetails.objPLAssetDetail.PLOrganizationBorrower.AnnualIncome ?? default(int);
                                    AnnualProfit = (int?)LeadDetails.objPLAssetDetail.PLOrganizationBorrower.AnnualProfit ?? default(int);
                                    DesignationIndex = LeadDetails.objPLAssetDetail.PLOrganizationBorrower.Designation ?? default(int);
                                    PAN = LeadDetails.objPLAssetDetail.PLOrganizationBorrower.PAN;
                                    TAN = LeadDetails.objPLAssetDetail.PLOrganizationBorrower.TAN;
                                    GST = LeadDetails.objPLAssetDetail.PLOrganizationBorrower.GST;
                                    if (LeadDetails.objPLAssetDetail.PLOrganizationBorrower.objPLAssetOtherInfo != null)
                                    {
                                        BusinessEmailID = LeadDetails.objPLAssetDetail.PLOrganizationBorrower.objPLAssetOtherInfo.BusEmailID != null ? LeadDetails.objPLAssetDetail.PLOrganizationBorrower.objPLAssetOtherInfo.BusEmailID : string.Empty;
                                        // Stored enum values minus one give picker positions,
                                        // reversing the plus-one in CompleteLead; for example
                                        // premise 2 selects index 1.
                                        BusinessPremiseIndex = (int)LeadDetails.objPLAssetDetail.PLOrganizationBorrower.objPLAssetOtherInfo.BusPremise - 1;
                                        BusinessRegDetails = LeadDetails.objPLAssetDetail.PLOrganizationBorrower.objPLAssetOtherInfo.BusRegInfo != null ? LeadDetails.objPLAssetDetail.PLOrganizationBorrower.objPLAssetOtherInfo.BusRegInfo : string.Empty;
                                        BusinessStartedOn = LeadDetails.objPLAssetDetail.PLOrganizationBorrower.objPLAssetOtherInfo.BusStartBy;
                                        YearsOfBusinessEstablishment = LeadDetails.objPLAssetDetail.PLOrganizationBorrower.objPLAssetOtherInfo.YearsOfBus;
                                        Constitution = (int)LeadDetails.objPLAssetDetail.PLOrganizationBorrower.objPLAssetOtherInfo.Constitution - 1;
                                        ExpInBusiness = LeadDetails.objPLAssetDetail.PLOrganizationBorrower.objPLAssetOtherInfo.ExistLOBExp;
                                        NoOfFamMemsInBusiness = LeadDetails.objPLAssetDetail.PLOrganizationBorrower.objPLAssetOtherInfo.NoofBusFamilyMem.ToString();
                                        // Yes loads as index 0, and any other stored value loads
                                        // as 1 (No).
                                        ITRIndex = LeadDetails.objPLAssetDetail.PLOrganizationBorrower.objPLAssetOtherInfo.ITRfiled == EnumAssetYesOrNo.Yes ? 0 : 1;
                                        GSTNo = LeadDetails.objPLAssetDetail.PLOrganizationBorrower.objPLAssetOtherInfo.GSTTaken == EnumAssetYesOrNo.Yes ? 0 : 1;
                                        if (LeadDetails.objPLAssetDetail.PLOrganizationBorrower.objPLAssetOtherInfo.objPLAssetLiveStock != null)
                                        {
                                            NoofDesiCowlact = LeadDetails.objPLAssetDetail.PLOrganizationBorrower.objPLAssetOtherInfo.objPLAssetLiveStock.NoofDesiLCow;
                                            NoofDesiCowdry = LeadDetails.objPLAssetDetail.PLOrganizationBorrower.objPLAssetOtherInfo.objPLAssetLiveStock.NoofDesiDCow;
                                            NoofCBCowlact = LeadDetails.objPLAssetDetail.PLOrganizationBorrower.objPLAssetOtherInfo.objPLAssetLiveStock.NoofCrBrdLCow;
                                            NoofCBCowdry = LeadDetails.objPLAssetDetail.PLOrganizationBorrower.objPLAssetOtherInfo.objPLAssetLiveStock.NoofCrBrdDCow;
                                            NoofBuffalolact = LeadDetails.objPLAssetDetail.PLOrganizationBorrower.objPLAssetOtherInfo.objPLAssetLiveStock.NoofLBuff;
                                            NoofBuffaloDry = LeadDetails.objPLAssetDetail.PLOrganizationBorrower.objPLAssetOtherInfo.objPLAssetLiveStock.NoofDBuff;
                                            TotNooflact = LeadDetails.objPLAssetDetail.PLOrganizationBorrower.objPLAssetOtherInfo.objPLAssetLiveStock.TotLacCattle;
                                            TotNoofDry = LeadDetails.objPLAssetDetail.PLOrganizationBorrower.objPLAssetOtherInfo.objPLAssetLiveStock.TotDryCattle;
                                            NoofRetCust = LeadDetails.objPLAssetDetail.PLOrganizationBorrower.objPLAssetOtherInfo.objPLAssetLiveStock.NoofRetCust;
                                            MonthlyMaintenance = LeadDetails.objPLAssetDetail.PLOrganizationBorrower.objPLAssetOtherInfo.objPLAssetLiveStock.MaintCost;
                                            OtherFeedType = LeadDetails.objPLAssetDetail.PLOrganizationBorrower.objPLAssetOtherInfo.objPLAssetLiveStock.OtherFeedType;
                                            FeedConsumption = LeadDetails.objPLAssetDetail.PLOrganizationBorrower.objPLAssetOtherInfo.objPLAssetLiveStock.FeedQuant;
                                            AddIncomeIndex = LeadDetails.objPLAssetDetail.PLOrganizationBorrower.objPLAssetOtherInfo.objPLAssetLiveStock.AddIncome == EnumAssetYesOrNo.Yes ? 0 : 1;
                                            AddIncomeAmt = LeadDetails.objPLAssetDetail.PLOrganizationBorrower.objPLAssetOtherInfo.objPLAssetLiveStock.AddIncAmt;
                                            FeedTypeIndex = (int)LeadDetails.objPLAssetDetail.PLOrganizationBorrower.objPLAssetOtherInfo.objPLAssetLiveStock.FeedTypeId - 1;
                                            EmpRelationIndex = (int)LeadDetails.objPLAssetDetail.PLOrganizationBorrower.objPLAssetOtherInfo.objPLAssetLiveStock.EmpRelation - 1;
                                            PregcattleIndex = LeadDetails.objPLAssetDetail.PLOrganizationBorrower.objPLAssetOtherInfo.objPLAssetLiveStock.CatlePrg == EnumAssetYesOrNo.Yes ? 0 : 1;
                                            AgriLand = LeadDetails.objPLAssetDetail.PLOrganizationBorrower.objPLAssetOtherInfo.objPLAssetLiveStock.AgrLand;
                                            SameCityAgriIndex = LeadDetails.objPLAssetDetail.PLOrganizationBorrower.objPLAssetOtherInfo.objPLAssetLiveStock.IsAgrSameCty == EnumAssetYesOrNo.Yes ? 0 : 1;
                                            RearOnOwnLandIndex = LeadDetails.objPLAssetDetail.PLOrganizationBorrower.objPLAssetOtherInfo.objPLAssetLiveStock.CustRearLand == EnumAssetYesOrNo.Yes ? 0 : 1;
                                            RearCattleInResPlaceIndex = LeadDetails.objPLAssetDetail.PLOrganizationBorrower.objPLAssetOtherInfo.objPLAssetLiveStock.CustRearResdLand == EnumAssetYesOrNo.Yes ? 0 : 1;
                                            CowShedIndex = LeadDetails.objPLAssetDetail.PLOrganizationBorrower.objPLAssetOtherInfo.objPLAssetLiveStock.CowShedPlace == EnumAssetYesOrNo.Yes ? 0 : 1;
                                            // The saved due date is taken as is; CompleteLead
                                            // refuses one equal to today.
                                            PregCattleDueDate = LeadDetails.objPLAssetDetail.PLOrganizationBorrower.objPLAssetOtherInfo.objPLAssetLiveStock.dtPrgcatle;
                                            ReprodTypeIndex = (int)LeadDetails.objPLAssetDetail.PLOrganizationBorrower.objPLAssetOtherInfo.objPLAssetLiveStock.ReprodType - 1;

                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Fetches the validator patterns without awaiting them.
                    GetRegexValidations();

                    // A loan type switches the button text to "Next". Without one, the text is
                    // "Submit" and SelectedLoanType stays null.
                    if (parameters.ContainsKey("LoanType"))
                    {
                        SelectedLoanType = (parameters["LoanType"]).ToString();
                        IncomeSubmitText = "Next";
                    }
                    else
                        IncomeSubmitText = "Submit";
                }
            }
            catch (Exception ex)
            {
                Dictionary<string, string> attributes = new Dictionary<string, string>
                {
                   { "IncomePageViewModel", "OnNavigatingTo" }
                };
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex, attributes);
            }
        }
        #endregion
    }
}
