/*
 * Drives the asset entry screen for a lead, filling a cascade of vehicle type, make, class and
 * variant lists and saving the result. When the page is opened without a picker result,
 * OnNavigatingTo reads LeadId and loads the type and make lists from GetVehicleCreationInfo. If
 * the lead already carries a vehicle, the same method prefills the fields and selects list
 * positions by case-insensitive name match. A make change loads its classes in MakeChanged, and a
 * class change loads its variants in ClassChanged; while a stored vehicle exists, each of these
 * also selects the matching stored name. The search commands open PickerSearchPage, and the index
 * it returns comes back through OnNavigatingTo. CompleteLead validates the form, posts it and
 * moves on to LeadOtherDetailsPage, with IsLoading serving as the busy guard that every handler
 * checks.
 */
using CRMApp.ServiceCalls;
using CRMApp.UtilityComponents;
using CRMApp.Models;
using CRMApp.Models.CRM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using CRMApp.Interfaces;
using Microsoft.AppCenter.Crashes;

namespace CRMApp.ViewModels.CRM
{
    public class AssetPageViewModel : Prism.Mvvm.BindableBase, INavigationAware
    {
        INavigationService _navigationService;
        LeadDetailsRootObject LeadDetails;
        /// <summary>
        /// Vehicle already stored on the lead, taken from the LeadDetails parameter; while it is
        /// non-null, MakeChanged and ClassChanged select the class and variant whose names match
        /// it.
        /// </summary>
        public ObjLeadVehicleForApp objLeadVehicleForApp;
        /// <summary>
        /// Replaced by the server reply in OnNavigatingTo; its lstVehicleTypes and lstVehicleMakes
        /// are read by position, in the same order as VehicleTypesSource and VehicleMakeSource,
        /// which are projected from them.
        /// </summary>
        public AssetInputModel assetInputModel = new AssetInputModel();
        /// <summary>
        /// Server lists behind VehicleClassSource and VehicleVariantSource; the name lists are
        /// projected from these in order, so a picker index picks the matching id here.
        /// </summary>
        public List<VehicleClass> vehicleClass = new List<VehicleClass>();
        public List<VehicleClassVariant> vehicleVariant = new List<VehicleClassVariant>();
        List<AssetInputModel> _lstVehicles = new List<AssetInputModel>();
        string _title;
        int LeadId;
        LeadOtherDetailsModel leadotherdetails = new LeadOtherDetailsModel();
        bool _isLoading;
        bool _errorVisible;
        string _errorMessage;
        string _regNum;
        string _ownerName;
        string _manufacturingYear;
        DateTime _regDate = DateTime.Today;
        string _invoiceAmount;
        List<string> _vehicleTypes = new List<string>();
        List<string> _vehicleMakeSource = new List<string>();
        List<string> _vehicleClassSource = new List<string>();
        List<string> _vehicleVariantSource = new List<string>();
        /// <summary>
        /// -1 means nothing chosen; CompleteLead refuses to save while any of the four is -1, and
        /// FindIndex also returns -1 when a stored name has no match in its list.
        /// </summary>
        int _vehicleTypeIndex = -1;
        int _vehicleMakeIndex = -1;
        int _vehicleClassIndex = -1;
        int _vehicleVariantIndex = -1;
        public AssetPageViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
            Title = "Asset Details";
            IsLoading = false;
            CompleteLeadCommand = new Command(CompleteLead);
            TapSearchCommand = new Command(gotoSearchPage);
            TapLogoutCommand = new Command(LogOut);
            TapSettingsCommand = new Command(gotoPrintPage);
            VehicleMakeChangedCommand = new Command(MakeChanged);
            VehicleClassChangedCommand = new Command(ClassChanged);
            SearchVehicleMakeCommand = new Command<object>(SearchVehicleMake);
            SearchVehicleMakeClassCommand = new Command<object>(SearchVehicleMakeClass);
            SearchVarientCommand = new Command<object>(SearchVarient);

        }

        /// <summary>
        /// Opens PickerSearchPage with the variant names and a VehicleVarient flag; the chosen
        /// position comes back through OnNavigatingTo as PickerResult.
        /// </summary>
        private async void SearchVarient(object obj)
        {
            try
            {
                NavigationParameters _navigationParameters = new NavigationParameters();
                _navigationParameters.Add("IsPickerSearch", VehicleVariantSource);
                _navigationParameters.Add("VehicleVarient", true);
                await _navigationService.NavigateAsync("PickerSearchPage", _navigationParameters);
            }
            catch (Exception exc)
            {
                
            }
        }

        /// <summary>
        /// Same round trip as SearchVarient, but with the class names and the VehicleClass flag.
        /// </summary>
        private async void SearchVehicleMakeClass(object obj)
        {
            try
            {
                NavigationParameters _navigationParameters = new NavigationParameters();
                _navigationParameters.Add("IsPickerSearch", VehicleClassSource);
                _navigationParameters.Add("VehicleClass", true);
                await _navigationService.NavigateAsync("PickerSearchPage", _navigationParameters);
            }
            catch (Exception exc)
            {

            }
        }

        /// <summary>
        /// Same round trip as SearchVarient, but with the make names and the VehicleMake flag.
        /// </summary>
        private async void SearchVehicleMake(object obj)
        {
            try
            {
                NavigationParameters _navigationParameters = new NavigationParameters();
                _navigationParameters.Add("IsPickerSearch", VehicleMakeSource);
                _navigationParameters.Add("VehicleMake", true);
                await _navigationService.NavigateAsync("PickerSearchPage", _navigationParameters);
            }
            catch (Exception exc)
            {

            }
        }


        #region public get set
        public string Title
        {
            get { return _title; }
            set
            {
                SetProperty(ref _title, value);
            }
        }
        public List<AssetInputModel> LstVehicles
        {
            get { return _lstVehicles; }
            set
            {
                SetProperty(ref _lstVehicles, value);
            }
        }
        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                SetProperty(ref _isLoading, value);
            }
        }

        public bool ErrorVisible
        {
            get { return _errorVisible; }
            set
            {
                SetProperty(ref _errorVisible, value);
            }
        }

        public string ErrorMessage
        {
            get { return _errorMessage; }
            set
            {
                SetProperty(ref _errorMessage, value);
            }
        }

        public string RegistrationNumber
        {
            get { return _regNum; }
            set
            {
                SetProperty(ref _regNum, value);
            }
        }

        public string OwnerName
        {
            get { return _ownerName; }
            set
            {
                SetProperty(ref _ownerName, value);
            }
        }
        public string ManufacturingYear
        {
            get { return _manufacturingYear; }
            set
            {
                SetProperty(ref _manufacturingYear, value);
            }
        }
        public DateTime RegistrationDate
        {
            get { return _regDate; }
            set
            {
                SetProperty(ref _regDate, value);
            }
        }
        public List<string> VehicleTypesSource
        {
            get { return _vehicleTypes; }
            set
            {
                SetProperty(ref _vehicleTypes, value);
            }
        }
        public List<string> VehicleMakeSource
        {
            get { return _vehicleMakeSource; }
            set
            {
                SetProperty(ref _vehicleMakeSource, value);
            }
        }
        public List<string> VehicleClassSource
        {
            get { return _vehicleClassSource; }
            set
            {
                SetProperty(ref _vehicleClassSource, value);
            }
        }
        public List<string> VehicleVariantSource
        {
            get { return _vehicleVariantSource; }
            set
            {
                SetProperty(ref _vehicleVariantSource, value);
            }
        }
        public string InvoiceAmount
        {
            get { return _invoiceAmount; }
            set
            {
                SetProperty(ref _invoiceAmount, value);
            }
        }

        public int VehicleTypeIndex
        {
            get { return _vehicleTypeIndex; }
            set
            {
                SetProperty(ref _vehicleTypeIndex, value);
            }
        }
        public int VehicleMakeIndex
        {
            get { return _vehicleMakeIndex; }
            set
            {
                SetProperty(ref _vehicleMakeIndex, value);
            }
        }
        public int VehicleClassIndex
        {
            get { return _vehicleClassIndex; }
            set
            {
                SetProperty(ref _vehicleClassIndex, value);
            }
        }
        public int VehicleVariantIndex
        {
            get { return _vehicleVariantIndex; }
            set
            {
                SetProperty(ref _vehicleVariantIndex, value);
            }
        }
        #endregion

        #region Events
        public ICommand TapSearchCommand { get; set; }
        public ICommand TapLogoutCommand { get; set; }
        public ICommand TapSettingsCommand { get; set; }
        public ICommand CompleteLeadCommand { get; set; }
        public ICommand VehicleMakeChangedCommand { get; set; }
        public ICommand VehicleClassChangedCommand { get; set; }

        public ICommand SearchVehicleMakeCommand { get; set; }
        public ICommand SearchVehicleMakeClassCommand { get; set; }
        public ICommand SearchVarientCommand { get; set; }
        #endregion


        /// <summary>
        /// Checks connectivity, then validates the fields in a fixed order and stops at the first
        /// gap. It then asks for confirmation, posts the asset, and moves to LeadOtherDetailsPage
        /// when the reply carries no error. Any exception, including a failed parse, is sent to
        /// crash tracking.
        /// </summary>
        private async void CompleteLead()
        { 
            if (!IsLoading)
            {
                if (!CheckInternet.DoIHaveInternet())
                {
                    DependencyService.Get<IToastMessage>().DisplayToast("No Internet Connection","Short");
                    return;
                }
                IsLoading = true;
                try
                {
                    // The registration number is mandatory only when the logged-in profile has
                    // RegNoRequired set.
                    if(AppConstants.loginModel.RegNoRequired && string.IsNullOrEmpty(RegistrationNumber))
                    {
                        DisplayError("Asset Registration Number");
                        IsLoading = false;
                        return;
                    }
                    if (string.IsNullOrEmpty(ManufacturingYear))
                    {
                        DisplayError("Asset Manufacture year");
                        IsLoading = false;
                        return;
                    }
                    // Example: "19755" has five characters and is rejected here, before any
                    // parsing.
                    if (!string.IsNullOrEmpty(ManufacturingYear) && ManufacturingYear.Length>4)
                    {
                        DisplayError("Valid Manufacture year");
                        IsLoading = false;
                        return;
                    }
                    if (!string.IsNullOrEmpty(ManufacturingYear))
                    {
                        // Example: "1970" parses but is below 1975, so an alert replaces the
                        // inline error. Text with non-digits makes int.Parse throw, and the catch
                        // below handles it.
                        if (int.Parse(ManufacturingYear) < 1975 || int.Parse(ManufacturingYear) > DateTime.Now.Year)
                        {
                            IsLoading = false;
                            await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("", "Please enter Manufacture Year b/w1975 - " + DateTime.Now.Year.ToString(), "Ok");
                            return;
                        }
                    }

                    if (string.IsNullOrEmpty(OwnerName))
                    {
                        DisplayError("Asset Owner");
                        IsLoading = false;
                        return;
                    }
                    if (string.IsNullOrEmpty(InvoiceAmount))
                    {
                        DisplayError("Asset Invoice Amount");
                        IsLoading = false;
                        return;
                    }
                    // Each index stays -1 until a picker choice or a prefill match sets it.
                    if (VehicleTypeIndex==-1)
                    {
                        DisplayError("Vehicle Type");
                        IsLoading = false;
                        return;
                    }
                    if (VehicleMakeIndex==-1)
                    {
                        DisplayError("Vehicle make");
                        IsLoading = false;
                        return;
                    }
                    if (VehicleClassIndex==-1)
                    {
                        DisplayError("Vehicle Class");
                        IsLoading = false;
                        return;
                    }
                    if (VehicleVariantIndex==-1)
                    {
                        DisplayError("Vehicle variant");
                        IsLoading = false;
                        return;
                    }
                    // Nothing is sent unless the user confirms; answering No only clears the busy
                    // flag.
                    bool result = await Application.Current.MainPage.DisplayAlert("FenteVex", "Are you sure to Save Details", "Yes", "No");
                    if (!result)
                    {
                        IsLoading = false;
                        return;
                    }
                    // Ids are looked up by picker position in the same lists each picker's names
                    // were built from.
                    AssetInputModel assetModel = new AssetInputModel();
                    assetModel.DateOfReg = RegistrationDate;
                    // decimal.Parse throws on non-numeric text, and the catch below handles it.
                    assetModel.InvoiceAmount = decimal.Parse(InvoiceAmount);
                    assetModel.LeadDetailId = LeadId;
                    // Fixed value 1; the same 1 is passed to GetVehicleCreationInfo when the lists
                    // are loaded.
                    assetModel.LoanTypeId = 1;
                    assetModel.MfgYear = int.Parse(ManufacturingYear);
                    assetModel.OwnerName = OwnerName;
                    assetModel.RegistrationNo = RegistrationNumber;
                    assetModel.VehicleClassId = vehicleClass[VehicleClassIndex].VehicleClassId;
                    assetModel.VehicleClassVariantId = vehicleVariant[VehicleVariantIndex].VehicleClassVariantId;
                    assetInputModel.VehicleId = assetInputModel.lstVehicleTypes[VehicleTypeIndex].VehicleTypeId;
                    assetModel.VehicleMakeId = assetInputModel.lstVehicleMakes[VehicleMakeIndex].VehicleMakeId;
                    assetModel.VehicleTypeId = assetInputModel.lstVehicleTypes[VehicleTypeIndex].VehicleTypeId;
                    // The request body is the JSON form of assetModel.
                    var response = await CRMCalls.SaveLeadAsset(JsonConvert.SerializeObject(assetModel));
                    if (response != null)
                    {
                        JObject jsonResult = JObject.Parse(response);
                        leadotherdetails= JsonConvert.DeserializeObject<LeadOtherDetailsModel>(jsonResult.ToString());
                        // A null ErrorMessage in the reply counts as success; the reply object is
                        // passed on together with the lead id.
                        if (leadotherdetails.ErrorMessage == null)
                        {
                            NavigationParameters _navigationParameters = new NavigationParameters();
                            _navigationParameters.Add("LeadId", assetModel.LeadDetailId);
                            _navigationParameters.Add("LeadDetails", leadotherdetails);
                            await _navigationService.NavigateAsync("LeadOtherDetailsPage", _navigationParameters);
                        }
                        else
                        {
                            IsLoading = false;
                            await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("", leadotherdetails.ErrorMessage, "Ok");
                        }
                    }
                    else
                    {
                        await Application.Current.MainPage.DisplayAlert("", "Failed to submit details", "Ok");
                    }
                }
                catch(Exception exc)
                {
                    // Tags the crash report with the class and the server call that was in
                    // progress.
                    var properties = new Dictionary<string, string> { { "AssetPageViewModel", "SaveLeadAsset" } };
                    Crashes.TrackError(exc, properties);
                }
                // Reached after success, a server error, a null response or an exception. The
                // early validation returns clear the flag themselves, so the busy flag is released
                // on every path.
                IsLoading = false;
            }
        }

        private async void LogOut()
        {
            if (!IsLoading)
            { 
                bool result = await Application.Current.MainPage.DisplayAlert("", "Are you sure you want to logout?", "Yes", "No");
                if (result)
                {
                    await _navigationService.NavigateAsync("myapp:///NavigationPage/LoginNewPage");
                }
            }
        }
        private async void gotoPrintPage()
        {
            if (!IsLoading)
            { 
                IsLoading = true;
                IsLoading = false;
            }
        }
        private async void gotoSearchPage()
        {
            if (!IsLoading)
            { 
                IsLoading = true;
                IsLoading = false;
            }
        } 
        /// <summary>
        /// Loads the classes for the chosen make's id and rebuilds VehicleClassSource from them. It
        /// does nothing while busy or when no make is chosen.
        /// </summary>
        public async void MakeChanged()
        {
            if(!IsLoading)
            {
                if(VehicleMakeIndex==-1)
                {
                    return;
                }
                IsLoading =true;
                try
                { 
                    // Make ids come from assetInputModel.lstVehicleMakes, which is in the same
                    // order as VehicleMakeSource.
                    string make = assetInputModel.lstVehicleMakes[VehicleMakeIndex].VehicleMakeId; 
                    var response = await CRMCalls.GetVehicleClassInfo(make);
                    if (response != null)
                    {
                        JArray jsonResult = JArray.Parse(response);
                        vehicleClass = JsonConvert.DeserializeObject<List<VehicleClass>>(jsonResult.ToString());
                        VehicleClassSource = vehicleClass.Select(a => a.ClassName).ToList();
                        if(objLeadVehicleForApp!=null)
                        {
                            // The busy flag is dropped before the class index is set. If setting
                            // the index raises ClassChanged, its IsLoading guard then lets it
                            // fetch the variants.
                            IsLoading =false;
                           VehicleClassIndex=VehicleClassSource.FindIndex(z=>z.Equals(objLeadVehicleForApp.VehicleClass,StringComparison.InvariantCultureIgnoreCase));
                        }
                    }
                }
                catch(Exception exc)
                {
                    await Application.Current.MainPage.DisplayAlert("", "Failed to fetch vehicle class", "Ok");
                    var properties = new Dictionary<string, string> { { "AssetPageViewModel", "GetVehicleClassInfo" } };
                    Crashes.TrackError(exc, properties);
                }
                IsLoading=false;
            }
        }
        /// <summary>
        /// Loads the variants for the chosen class's id and rebuilds VehicleVariantSource from
        /// them; it does nothing while busy.
        /// </summary>
        public async void ClassChanged()
        {
            if(!IsLoading)
            { 
                IsLoading = true;
                try
                {
                    if(VehicleClassIndex>-1)
                    { 
                        string classId = vehicleClass[VehicleClassIndex].VehicleClassId; 
                        var response = await CRMCalls.GetVehicleVariantsByClassId(classId);
                        if (response != null)
                        {
                            JArray jsonResult = JArray.Parse(response);
                            vehicleVariant = JsonConvert.DeserializeObject<List<VehicleClassVariant>>(jsonResult.ToString());
                            VehicleVariantSource = vehicleVariant.Select(a => a.VariantName).ToList();
                            if(objLeadVehicleForApp!=null)
                            {
                                // Cleared for the same reason as in MakeChanged, before a stored
                                // variant name is matched.
                                IsLoading =false;
                            VehicleVariantIndex=VehicleVariantSource.FindIndex(v=>v.Equals(objLeadVehicleForApp.VehicleVariant,StringComparison.InvariantCultureIgnoreCase));
                            }
                        }
                    }
                    else
                    {
                        // With no class chosen, the variant choice is cleared too.
                        VehicleVariantIndex=-1;
                    }
                }
                catch (Exception exc)
                {
                    await Application.Current.MainPage.DisplayAlert("", "Failed to fetch vehicle variants", "Ok");
                    var properties = new Dictionary<string, string> { { "AssetPageViewModel", "GetVehicleVariantsByClassId" } };
                    Crashes.TrackError(exc, properties);
                }
                IsLoading = false;
            }
        }
        /// <summary>
        /// Example: DisplayError("Vehicle Type") sets the message to "* Please provide Vehicle
        /// Type" and makes it visible.
        /// </summary>
        private void DisplayError(string msg)
        {
            ErrorVisible = true;
            ErrorMessage = "* Please provide " + msg;
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
        }
        /// <summary>
        /// Record which picker a result from PickerSearchPage belongs to; make is checked first,
        /// then class, then variant.
        /// </summary>
        bool make, vclass, varient;
        /// <summary>
        /// Has two entry paths. A return from PickerSearchPage carries PickerResult and only sets
        /// one index. A first opening loads the lists and prefills the form from any stored
        /// vehicle.
        /// </summary>
        public async void OnNavigatingTo(INavigationParameters parameters)
        {
            if (parameters.ContainsKey("PickerResult"))
            {
                // All three flag keys are read unconditionally, so the picker page must send each
                // of them back alongside PickerResult.
                make = (bool)parameters["VehicleMake"];
                vclass = (bool)parameters["VehicleClass"];
                varient = (bool)parameters["VehicleVarient"];
                if (make)
                {
                    VehicleMakeIndex = (int)parameters["PickerResult"];
                }
                else if (vclass)
                {
                    VehicleClassIndex = (int)parameters["PickerResult"];
                }
                else if (varient)
                {
                    VehicleVariantIndex = (int)parameters["PickerResult"];
                }

            }
            else
            {

                if (parameters.Count > 0)
                {
                    // LeadId is read only when parameters are present; otherwise it keeps its
                    // current value.
                    LeadId = int.Parse(parameters["LeadId"].ToString());
                }
                try
                {
                    // The lists must be loaded before the prefill below, because the prefill looks
                    // names up in VehicleTypesSource and VehicleMakeSource.
                    var response = await CRMCalls.GetVehicleCreationInfo(LeadId, 1);
                    if (response != null)
                    {
                        JObject jsonResult = JObject.Parse(response);
                        assetInputModel = JsonConvert.DeserializeObject<AssetInputModel>(jsonResult.ToString());
                        VehicleTypesSource = assetInputModel.lstVehicleTypes.Select(a => a.Description).ToList();
                        VehicleMakeSource = assetInputModel.lstVehicleMakes.Select(a => a.MakeName).ToList();
                    }
                }
                catch (Exception exc)
                {
                    await Application.Current.MainPage.DisplayAlert("", "Failed to fetch vehicle info", "Ok");
                    var properties = new Dictionary<string, string> { { "AssetPageViewModel", "GetVehicleCreationInfo" } };
                    Crashes.TrackError(exc, properties);
                }
                if (parameters.ContainsKey("LeadDetails"))
                {
                    LeadDetails = parameters["LeadDetails"] as LeadDetailsRootObject;
                    if (LeadDetails != null)
                    {
                        try
                        {
                            // Stored before the make index is set, so the class and variant
                            // handlers can match this vehicle's names when the cascade runs.
                            objLeadVehicleForApp = LeadDetails.objLeadVehicleForApp;
                            if (objLeadVehicleForApp != null)
                            {
                                OwnerName = objLeadVehicleForApp.OwnerName;

                                ManufacturingYear = objLeadVehicleForApp.MfgYear.ToString();
                                RegistrationDate = Convert.ToDateTime(objLeadVehicleForApp.RegDate);
                                // Case-insensitive name match; with no match the index becomes -1
                                // and the type must be picked by hand.
                                VehicleTypeIndex = VehicleTypesSource.FindIndex(x => x.Equals(objLeadVehicleForApp.VehicleType, StringComparison.InvariantCultureIgnoreCase));
                                await Task.Delay(500);
                                VehicleMakeIndex = VehicleMakeSource.FindIndex(y => y.Equals(objLeadVehicleForApp.VehicleMakeName, StringComparison.InvariantCultureIgnoreCase));
                                InvoiceAmount = Convert.ToString(objLeadVehicleForApp.InvoiceAmount);
                            }
                        }
                        catch (Exception exc)
                        { 
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Looks up vehicles by registration number and replaces LstVehicles with the deserialized
        /// list. A null response leaves the current list in place.
        /// </summary>
        public async void GetVehicleDtls(string registrationNumber)
        {
            try
            {
                var response = await CRMCalls.GetVehicleByRegistrationNumber(registrationNumber);
                if (response != null)
                {
                    LstVehicles = JsonConvert.DeserializeObject<List<AssetInputModel>>(response);
                }
            }
            catch (Exception exc)
            {
            }
        }

    }
}
