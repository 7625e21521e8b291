/*
 * Startup and composition root for a Prism and Xamarin.Forms app. Prism's base constructor runs
 * RegisterTypes and then OnInitialized. OnInitialized starts App Center with analytics and crash
 * reporting, fixes every culture setting to en-IN, and restores or seeds values in
 * Application.Current.Properties. It then picks the server base URL and the first login page:
 * LoginPage if no user list is stored, LoginNewPage otherwise. Both routes resolve against the
 * names registered in RegisterTypes. OnStart later reports any crash or low-memory warning from
 * the previous session to App Center.
 */
using CRMApp.CustomControls;
using CRMApp.Models;
using CRMApp.ServiceCalls;
using CRMApp.UtilityComponents;
using CRMApp.ViewModels;
using CRMApp.ViewModels.CRM;
using CRMApp.ViewModels.FI;
using CRMApp.Views;
using CRMApp.Views.ContactViewDetails;
using CRMApp.Views.CRM;
using CRMApp.Views.DetailViewContact;
using CRMApp.Views.FI;
using CRMApp.Views.Vendor;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Prism;
using Prism.Ioc;
using Prism.Unity;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using Telerik.XamarinForms.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CRMApp
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class App : PrismApplication
	{
		/// <summary>
		/// Parameterless form for platforms that need no extra container registrations; it chains
		/// to the main constructor with a null initializer.
		/// </summary>
		public App() : this(null)
		{
		}

		/// <summary>
		/// The platform initializer is handed to Prism, which uses it to add platform-specific
		/// registrations before RegisterTypes and OnInitialized run.
		/// </summary>
		public App(IPlatformInitializer initializer) : base(initializer)
		{
		}

		/// <summary>
		/// Prism calls this as async void and does not await it, so the first page appears only
		/// once one of the NavigateAsync calls below completes.
		/// </summary>
		protected override async void OnInitialized()
		{
			// Loads App.xaml resources before any page is built, since pages created by navigation
			// may reference them.
			InitializeComponent();
			// App Center is started before the setup below, so Crashes.TrackError in the catch
			// block further down has an active service to report to.
			AppCenter.Start("android={Your Android App secret here};" +
				  "uwp={Your UWP App secret here};" +
				  "ios={Your iOS App secret here};",
				  typeof(Analytics), typeof(Crashes));

			// Every culture setting is pinned to en-IN, so dates, numbers and currency parse and
			// format the same way whatever the device locale is. The two DefaultThread settings
			// cover threads that have not set their own culture.
			CultureInfo.CurrentCulture = new CultureInfo("en-IN");
			CultureInfo.CurrentUICulture = new CultureInfo("en-IN");
			CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("en-IN");
			CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo("en-IN");
			Thread.CurrentThread.CurrentCulture = new CultureInfo("en-IN");
			Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-IN");

			// ClientCode keeps whatever value it already had unless a "Code" value was persisted
			// earlier.
			if (Application.Current.Properties.ContainsKey("Code"))
			{
				AppConstants.ClientCode = Application.Current.Properties["Code"].ToString();
			}

			// The IsDetailView flag is restored when present. Otherwise false is stored, so later
			// reads of that key find a value.
			if (Application.Current.Properties.ContainsKey("IsDetailView"))
			{
				AppConstants.IsDetailView = (bool)Application.Current.Properties["IsDetailView"];
			}
			else
			{
				Application.Current.Properties.Add("IsDetailView", false);
			}

			// Properties is a dictionary, so Add would throw on a key that already exists. The key
			// check both avoids that and guarantees that the indexer reads of "MultiUserList" and
			// "Env" below do not fail for a missing key.
			if (!Application.Current.Properties.Keys.Contains("MultiUserList"))
			{
				Application.Current.Properties.Add("MultiUserList", null);
			}

			if (!Application.Current.Properties.Keys.Contains("Env"))
			{
				Application.Current.Properties.Add("Env", null);
			}
			// A null user list means the first-time or single-user route. The base URL is looked
			// up from the client code, and the user goes to LoginPage. When a list is stored, the
			// saved environment URL is used and LoginNewPage opens instead.
			if (Application.Current.Properties["MultiUserList"] == null)
			{
				// Any failure in the lookup, trimming or parsing is reported to App Center and
				// swallowed. Navigation to LoginPage still happens, and BaseUrl keeps its previous
				// value.
				try
				{
					// The client code is trimmed and lower-cased before the lookup, so " ABC " and
					// "abc" query the same entry.
					var URLdata = CRMCalls.GetAppBaseURLS(AppConstants.ClientCode.Trim().ToLower());
					// A missing reply, the literal text "null", or any reply containing "error"
					// leaves BaseUrl unchanged.
					if (URLdata != null && URLdata != "null" && !URLdata.Contains("error"))
					{
						// JObject.Parse throws for anything that is not a JSON object, for example
						// an array. The exception goes to the catch block instead of producing a
						// partly filled AppUrl.
						var d = JObject.Parse(URLdata);
						var d1 = JsonConvert.DeserializeObject<AppUrl>(d.ToString());
						AppConstants.BaseUrl = d1.URL.Trim();
					}
				}
				catch (Exception ex)
				{
					// The tag identifies which method raised the error in App Center reports.
					var crashParams = new Dictionary<string, string>
					{
						{ "App","OnInitialized" }
					};
					Crashes.TrackError(ex, crashParams);
				}

				// The URI builds a NavigationPage with LoginPage as its root, so later pages can
				// push onto a navigation stack.
				await NavigationService.NavigateAsync($"NavigationPage/LoginPage");
			}
			else
			{
				// Assumes an "Env" value was stored along with the user list. The key itself was
				// guaranteed to exist above.
				AppConstants.BaseUrl = Application.Current.Properties["Env"].ToString();
				await NavigationService.NavigateAsync($"NavigationPage/LoginNewPage");
			}
		}

		/// <summary>
		/// Each page is registered for navigation under its class name, which is the segment used
		/// in navigation URIs such as "NavigationPage/LoginPage". A page left out here cannot be
		/// reached by name.
		/// </summary>
		protected override void RegisterTypes(IContainerRegistry containerRegistry)
		{
			// Registering NavigationPage is what lets the "NavigationPage/..." prefix in
			// OnInitialized resolve.
			containerRegistry.RegisterForNavigation<NavigationPage>();
			containerRegistry.RegisterForNavigation<RootPage>();
			containerRegistry.RegisterForNavigation<MainPage>();
			containerRegistry.RegisterForNavigation<AssetPage>();
			containerRegistry.RegisterForNavigation<AssetViewPage>();
			containerRegistry.RegisterForNavigation<ContactsListPage>();
			containerRegistry.RegisterForNavigation<ContactViewPage>();
			containerRegistry.RegisterForNavigation<CreateContactPage>();
			containerRegistry.RegisterForNavigation<LeadBorrowersListPage>();
			containerRegistry.RegisterForNavigation<LeadCreationPage>();
			containerRegistry.RegisterForNavigation<LeadDetailsTabbedPage>();
			containerRegistry.RegisterForNavigation<LeadDetailViewPage>();
			containerRegistry.RegisterForNavigation<LeadListPage>();
			containerRegistry.RegisterForNavigation<ClientCodePage>();
			containerRegistry.RegisterForNavigation<LoginPage>();
			containerRegistry.RegisterForNavigation<VersionExpiredPage>();
			containerRegistry.RegisterForNavigation<FIApprovalPage>();
			containerRegistry.RegisterForNavigation<InvestigationListPage>();
			containerRegistry.RegisterForNavigation<PrinterSettingsPage>();
			containerRegistry.RegisterForNavigation<LoginNewPage>();
			containerRegistry.RegisterForNavigation<CRMDashbordPage>();
			containerRegistry.RegisterForNavigation<CRMAddNotePage>();
			containerRegistry.RegisterForNavigation<LeadCustomersPage>();
			containerRegistry.RegisterForNavigation<LeadSecurityPage>();
			containerRegistry.RegisterForNavigation<LeadCollateralCreationPage>();
			containerRegistry.RegisterForNavigation<CollateralViewPage>();
			containerRegistry.RegisterForNavigation<IncomePage>();
			containerRegistry.RegisterForNavigation<EnquiryPage>();
			containerRegistry.RegisterForNavigation<QuestionSetPage>();
			containerRegistry.RegisterForNavigation<TaskTodoListPage>();
			containerRegistry.RegisterForNavigation<EnquiryDetailsPage>();
			containerRegistry.RegisterForNavigation<EnquiryDetailsViewPage>();
			containerRegistry.RegisterForNavigation<LeadOtherDetailsPage>();
			containerRegistry.RegisterForNavigation<TaskCountPage>();
			containerRegistry.RegisterForNavigation<FIDocuments>();
			// From here on, each page is paired with an explicit view model type, which Prism
			// binds as the page's BindingContext when it navigates to that page.
			containerRegistry.RegisterForNavigation<EMICalculator, EMICalculatorViewModel>();
			containerRegistry.RegisterForNavigation<ContactsMainPage, ContactsMainPageViewModel>();
			containerRegistry.RegisterForNavigation<PropertyLeadAssetPage, PropertyLeadAssetPageViewModel>();
			containerRegistry.RegisterForNavigation<CustomerPreferencePage, CustomerPreferencePageViewModel>();
			containerRegistry.RegisterForNavigation<CreateCustomerDetailsPage, CreateCustomerDetailsPageViewModel>();
			containerRegistry.RegisterForNavigation<EmploymentDetailsPage, EmploymentDetailsPageViewModel>();
			containerRegistry.RegisterForNavigation<ContactDetailsPage, ContactDetailsPageViewModel>();
			containerRegistry.RegisterForNavigation<AddressDetailsPage, AddressDetailsPageViewModel>();
			containerRegistry.RegisterForNavigation<BusinessAddressDetails, BusinessAddressDetailsViewModel>();
			containerRegistry.RegisterForNavigation<AddBusinessAddress, AddBusinessAddressViewModel>();
			containerRegistry.RegisterForNavigation<CustomerBankDetailsPage, CustomerBankDetailsPageViewModel>();
			containerRegistry.RegisterForNavigation<ContactReferences, ContactReferencesViewModel>();
			containerRegistry.RegisterForNavigation<AddContactReference, AddContactReferenceViewModel>();
			containerRegistry.RegisterForNavigation<KYCDetails, KYCDetailsViewModel>();
			containerRegistry.RegisterForNavigation<CustomerOtherDetails, CustomerOtherDetailsViewModel>();
			containerRegistry.RegisterForNavigation<KYCUploadDocuments, KYCUploadDocumentsViewModel>();
			containerRegistry.RegisterForNavigation<SettingsPage, SettingsPageViewModel>();
			containerRegistry.RegisterForNavigation<HomePage, HomePageViewModel>();
			containerRegistry.RegisterForNavigation<CreditCheckPage, CreditCheckPageViewModel>();
			containerRegistry.RegisterForNavigation<CustomerDocumentPage, CustomerDocumentPageViewModel>();
			containerRegistry.RegisterForNavigation<LoanHistoryPage, LoanHistoryPageViewModel>();
			containerRegistry.RegisterForNavigation<LeadHistoryPage, LeadHistoryPageViewModel>();
			containerRegistry.RegisterForNavigation<CustomerNotesPage, CustomerNotesPageViewModel>();
			containerRegistry.RegisterForNavigation<LeadStatusPage, LeadStatusPageViewModel>();
			containerRegistry.RegisterForNavigation<WorkflowTasksCountPage, WorkflowTasksCountPageViewModel>();
			containerRegistry.RegisterForNavigation<TaskTodoViewPage, TaskTodoViewPageViewModel>();
			containerRegistry.RegisterForNavigation<VendorListPage, VendorListPageViewModel>();
			containerRegistry.RegisterForNavigation<VendorCreatePage, VendorCreatePageViewModel>();
			containerRegistry.RegisterForNavigation<VendorViewPage, VendorViewPageViewModel>();
			containerRegistry.RegisterForNavigation<CameraPOC, CameraPOCViewModel>();
			containerRegistry.RegisterForNavigation<BulkDocumentsUpload, BulkDocumentsUploadViewModel>();
			containerRegistry.RegisterForNavigation<BulkDocCustomers, BulkDocCustomersViewModel>();
			containerRegistry.RegisterForNavigation<BankUpdateCustomers, BankUpdateCustomersViewModel>();
			containerRegistry.RegisterForNavigation<PickerSearchPage, PickerSearchPageViewModel>();
			containerRegistry.RegisterForNavigation<BankUpdateApproval, BankUpdateApprovalViewModel>();
			containerRegistry.RegisterForNavigation<PDDTasks, PDDTasksViewModel>();
			containerRegistry.RegisterForNavigation<MultipleDocsUploadPage, MultipleDocsUploadPageViewModel>();
			containerRegistry.RegisterForNavigation<RepairTaskMenuPage, RepairTaskMenuPageViewModel>();
			containerRegistry.RegisterForNavigation<ContactRepairTaskListPage, ContactRepairTaskListPageViewModel>();
			containerRegistry.RegisterForNavigation<MultipleUsersPage, MultipleUsersPageViewModel>();
			containerRegistry.RegisterForNavigation<ServiceSegmentPage, ServiceSegmentPageViewModel>();
			containerRegistry.RegisterForNavigation<TaskTypeSelectionPage, TaskTypeSelectionPageViewModel>();
			containerRegistry.RegisterForNavigation<TVRDisplayPage, TVRDisplayPageViewModel>();
			containerRegistry.RegisterForNavigation<TVRDisplayMenu, TVRDisplayMenuViewModel>();
			containerRegistry.RegisterForNavigation<OTPTasksListPage, OTPTasksListPageViewModel>();
			containerRegistry.RegisterForNavigation<OTPCompleteTaskPage, OTPCompleteTaskPageViewModel>();
			containerRegistry.RegisterForNavigation<IncomeAssessmentPage, IncomeAssessmentPageViewModel>();
			containerRegistry.RegisterForNavigation<CustomerViewFIPage, CustomerViewFIPageViewModel>();
			containerRegistry.RegisterForNavigation<KiranaSegmentPage, KiranaSegmentPageViewModel>();
			// The view model named here does not follow the page-name-plus-ViewModel pattern used
			// elsewhere, so this explicit pairing is what connects the two.
			containerRegistry.RegisterForNavigation<FIApprovalViewPage, FIApprovalViewModel>();
			containerRegistry.RegisterForNavigation<TradingSegmentPage, TradingSegmentPageViewModel>();
			containerRegistry.RegisterForNavigation<Manufacturing, ManufacturingViewModel>();
			containerRegistry.RegisterForNavigation<SecuredLoanPage, SecuredLoanPageViewModel>();
		}

		/// <summary>
		/// Prism's OnStart runs after startup. The awaited App Center queries report on the session
		/// before this one.
		/// </summary>
		protected async override void OnStart()
		{
			// Handle when your app starts
			if (await Crashes.HasCrashedInLastSessionAsync())
			{
				// The previous session's crash exception is sent again as a tracked error under a
				// fixed key, so it shows up alongside handled errors.
				var crashReport = await Crashes.GetLastSessionCrashReportAsync();
				var crashLog = new Dictionary<string, string>
				{
					{ "LastCrashLog","fool" }
				};
				Crashes.TrackError(crashReport.Exception, crashLog);
			}
			// App Center has no exception object for a low-memory warning, so a new Exception is
			// created just to record that event.
			if (await Crashes.HasReceivedMemoryWarningInLastSessionAsync())
			{
				Crashes.TrackError(new Exception("Crash Because of Low memory"));
			}
		}

		/// <summary>
		/// A NavigationPage subclass registered in RegisterTypes. Its only constructor requires the
		/// page that starts its stack.
		/// </summary>
		public class RootPage : NavigationPage
		{
			public RootPage(Page rootPage) : base(rootPage)
			{
			}
		}
	}
}
