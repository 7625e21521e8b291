/*
 * Shows one collateral record that arrives through navigation. OnNavigatedTo reads the
 * "CollateralList" parameter and points each bindable section property at the matching member of
 * the record's decoded details. It fills display names from enum descriptions and sets at most one
 * section flag to true, so the view can show the section that fits the collateral type. It then
 * sends a "CollateralView" message through MessagingCenter, whether or not a record came in. Every
 * property raises change notifications through Prism's SetProperty, so the bound view refreshes as
 * each assignment lands. A separate command asks the user to confirm logout and then resets
 * navigation to the login page.
 */
using CRMApp.Models.CRM;
using CRMApp.UtilityComponents;
using CRMApp.Views.CRM;
using Prism.Navigation;
using Xamarin.Forms;
using System;
using Xamarin.Essentials;
using Prism.Mvvm;

namespace CRMApp.ViewModels.CRM
{
    public class CollateralViewPageViewModel : BindableBase, INavigationAware
    {
        /// <summary>
        /// Set in the constructor and used only by the logout command to replace the navigation
        /// stack.
        /// </summary>
        private INavigationService _navigationService { get; }
        /// <summary>
        /// Bound to a logout tap and wired to LogoutCommand in the constructor.
        /// </summary>
        public Command TapLogoutCommand { get; set; }
        /// <summary>
        /// Backing field for the whole record. It starts as an empty instance so bindings have an
        /// object to read before navigation replaces it.
        /// </summary>
        Collateral objCollateral = new Collateral();

        public Collateral CollateralItem
        {
            get { return objCollateral; }

            set { SetProperty(ref objCollateral, value); }
        }

        /// <summary>
        /// Each section field from here on starts as an empty instance. OnNavigatedTo overwrites it
        /// with the matching member of the record's details, which may be null, so the type branch
        /// checks for null before using it.
        /// </summary>
        CollateralDetails objCollateralDtls = new CollateralDetails();

        public CollateralDetails CollateralDtls

        {
            get { return objCollateralDtls; }

            set { SetProperty(ref objCollateralDtls, value); }
        }

        CollateralPropertyDetails objPropertyDtls = new CollateralPropertyDetails();

        public CollateralPropertyDetails PropertyDtls

        {
            get { return objPropertyDtls; }

            set { SetProperty(ref objPropertyDtls, value); }
        }
        CollateralPolicyDetails objInsurance = new CollateralPolicyDetails();
        public CollateralPolicyDetails InsuranceDtls

        {
            get { return objInsurance; }

            set { SetProperty(ref objInsurance, value); }
        }

        CollateralThirdPartyGuarantee objThirdParty = new CollateralThirdPartyGuarantee();
        public CollateralThirdPartyGuarantee ThirdParty

        {
            get { return objThirdParty; }

            set { SetProperty(ref objThirdParty, value); }
        }

        CollateralDebtors objDebtors = new CollateralDebtors();
        public CollateralDebtors Debtors

        {
            get { return objDebtors; }

            set { SetProperty(ref objDebtors, value); }
        }

        CollateralPMME objPMME = new CollateralPMME();
        public CollateralPMME PMMEValues

        {
            get { return objPMME; }

            set { SetProperty(ref objPMME, value); }
        }

        CollateralMutualFunds objMutualFunds = new CollateralMutualFunds();
        public CollateralMutualFunds MutualFunds

        {
            get { return objMutualFunds; }

            set { SetProperty(ref objMutualFunds, value); }
        }

        CollateralFD objFD = new CollateralFD();
        public CollateralFD FDValues

        {
            get { return objFD; }

            set { SetProperty(ref objFD, value); }
        }

        CollateralBonds objBonds = new CollateralBonds();
        public CollateralBonds BondsValues

        {
            get { return objBonds; }

            set { SetProperty(ref objBonds, value); }
        }


        CollateralShares objShares = new CollateralShares();
        public CollateralShares ShareValues

        {
            get { return objShares; }

            set { SetProperty(ref objShares, value); }
        }

        /// <summary>
        /// Set once in the constructor to a fixed heading and not changed elsewhere in this class.
        /// </summary>
        private string _title = "";
        public string Title
        {
            get { return _title;
            }
            set
            {
                SetProperty(ref _title, value);
            }
        }

        public CollateralViewPageViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
            TapLogoutCommand = new Command(LogoutCommand);
            Title = "Collateral Details";
        }

        /// <summary>
        /// Section visibility flags all start false. Each type branch in OnNavigatedTo sets at most
        /// one of them to true, so the view shows the section whose flag is on.
        /// </summary>
        bool hasPropertyVal = false;
        public bool HasPropertyVal
        {
            get
            {
                return hasPropertyVal;
            }
            set
            {
                SetProperty(ref hasPropertyVal, value);
            }
        }
        bool hasInsuranceVal = false;
        public bool HasInsuranceVal
        {
            get
            {
                return hasInsuranceVal;
            }
            set
            {
                SetProperty(ref hasInsuranceVal, value);
            }
        }

        /// <summary>
        /// Set to true in OnNavigatedTo whenever the ownership name is anything but "Single", which
        /// includes the empty string produced for ownership code 0. Nothing in this class sets it
        /// back to false.
        /// </summary>
        private bool _IsPartnerShip = false;

        /// <summary>
        /// Checks if partnership is selected.
        /// </summary>
        public bool IsPartnerShip
        {
            get
            {
                return _IsPartnerShip;
            }
            set
            {
                SetProperty(ref _IsPartnerShip, value);
            }
        }
        /// <summary>
        /// The four flags from here through HasGovVal split the third-party guarantee section by
        /// guarantee category. At most one of them is set true on each navigation.
        /// </summary>
        bool hasBankVal = false;

        public bool HasBankVal
        {
            get
            {
                return hasBankVal;
            }
            set
            {
                SetProperty(ref hasBankVal, value);
            }
        }
        bool hasPersonalVal = false;

        public bool HasPersonalVal
        {
            get
            {
                return hasPersonalVal;
            }
            set
            {
                SetProperty(ref hasPersonalVal, value);
            }
        }
        bool hasCorporateVal = false;

        public bool HasCorporateVal
        {
            get
            {
                return hasCorporateVal;
            }
            set
            {
                SetProperty(ref hasCorporateVal, value);
            }
        }
        bool hasGovVal = false;

        public bool HasGovVal
        {
            get
            {
                return hasGovVal;
            }
            set
            {
                SetProperty(ref hasGovVal, value);
            }
        }
        bool hasDebtors = false;

        public bool HasDebtors
        {
            get
            {
                return hasDebtors;
            }
            set
            {
                SetProperty(ref hasDebtors, value);
            }
        }
        bool hasPMME = false;

        public bool HasPMME
        {
            get
            {
                return hasPMME;
            }
            set
            {
                SetProperty(ref hasPMME, value);
            }
        }
        bool hasMutualFunds = false;
        public bool HasMutualFunds
        {
            get
            {
                return hasMutualFunds;
            }
            set
            {
                SetProperty(ref hasMutualFunds, value);
            }
        }
        bool hasFD = false;
        public bool HasFD
        {
            get
            {
                return hasFD;
            }
            set
            {
                SetProperty(ref hasFD, value);
            }
        }
        bool hasBonds = false;
        public bool HasBonds
        {
            get
            {
                return hasBonds;
            }
            set
            {
                SetProperty(ref hasBonds, value);
            }
        }
        bool hasShares = false;
        public bool HasShares
        {
            get
            {
                return hasShares;
            }
            set
            {
                SetProperty(ref hasShares, value);
            }
        }
        /// <summary>
        /// Left empty, so leaving the page neither saves nor clears any of the loaded sections.
        /// </summary>
        public void OnNavigatedFrom(INavigationParameters parameters)
        {

        }
        /// <summary>
        /// The record is read only when parameters are present and contain "CollateralList". The
        /// Count check short-circuits before the key lookup, so an empty parameter set skips
        /// straight to the message at the end and all sections keep their current values.
        /// </summary>
        public void OnNavigatedTo(INavigationParameters parameters)
        {
            if (parameters.Count > 0)
            {
                if (parameters.ContainsKey("CollateralList"))
                {
                    // The value must be a Collateral with a non-null DecrCollateralDetails,
                    // because the next line dereferences both without a check. The as cast yields
                    // null for any other type.
                    CollateralItem = parameters["CollateralList"] as Collateral;


                    // Ownership code 0 becomes an empty name, and any other code is cast to
                    // Ownership and replaced by its enum description. Code 0 therefore gives "",
                    // which still differs from "Single" and so also marks partnership below.
                    CollateralItem.OwnerShipName = CollateralItem.DecrCollateralDetails.OwnerShip == 0 ? string.Empty : AppConstants.GetEnumDescription(((Ownership)CollateralItem.DecrCollateralDetails.OwnerShip)).ToString();

                    if (CollateralItem.OwnerShipName != "Single")
                    {
                        IsPartnerShip = true;
                    }

                    // Each assignment here shares the section object held by the record rather
                    // than copying it. Names filled in later are therefore written onto the
                    // record's own details too.
                    CollateralDtls = CollateralItem.DecrCollateralDetails;

                    PropertyDtls = CollateralItem.DecrCollateralDetails.objCollateralPropertyDetails;

                    InsuranceDtls = CollateralItem.DecrCollateralDetails.objCollateralPolicyDetails;

                    ThirdParty = CollateralItem.DecrCollateralDetails.objCollateralThirdPartyGuarantee;

                    Debtors = CollateralItem.DecrCollateralDetails.objCollateralDebtors;

                    PMMEValues = CollateralItem.DecrCollateralDetails.objCollateralPMME;

                    MutualFunds = CollateralItem.DecrCollateralDetails.objCollateralMutualFunds;

                    FDValues = CollateralItem.DecrCollateralDetails.objCollateralFD;

                    BondsValues = CollateralItem.DecrCollateralDetails.objCollateralBonds;

                    ShareValues = CollateralItem.DecrCollateralDetails.objCollateralShares;
                    // Only one branch of this chain runs. It is chosen by CollateralTypeId and
                    // also needs the matching section to be non-null. A listed type whose section
                    // is null, or a type not listed, sets no flag, so no section is shown.
                    if (CollateralItem.CollateralTypeId == (int)CollateralTypes.Property && PropertyDtls != null)
                    {
                        // Every code-to-name line follows the same rule: 0 maps to an empty
                        // string, and any other value is cast to its enum and replaced by that
                        // enum's description text.
                        PropertyDtls.PropertyStatusName = CollateralItem.DecrCollateralDetails.objCollateralPropertyDetails.PropertyStatus == 0 ? string.Empty : AppConstants.GetEnumDescription(((PropertyStatus)CollateralItem.DecrCollateralDetails.objCollateralPropertyDetails.PropertyStatus)).ToString();
                        PropertyDtls.ImpairmentName = CollateralItem.DecrCollateralDetails.objCollateralPropertyDetails.ImpairmentReference == 0 ? string.Empty : AppConstants.GetEnumDescription(((ImpairmentReferenceTypes)CollateralItem.DecrCollateralDetails.objCollateralPropertyDetails.ImpairmentReference)).ToString();
                        PropertyDtls.RegisteredByName = CollateralItem.DecrCollateralDetails.objCollateralPropertyDetails.PattaIssuingProperty == 0 ? string.Empty : AppConstants.GetEnumDescription(((PattaIssuingProperty)CollateralItem.DecrCollateralDetails.objCollateralPropertyDetails.PattaIssuingProperty));
                        PropertyDtls.CompletionStatusName = CollateralItem.DecrCollateralDetails.objCollateralPropertyDetails.CompletionStatusId == 0 ? string.Empty : AppConstants.GetEnumDescription(((CompletionStatus)CollateralItem.DecrCollateralDetails.objCollateralPropertyDetails.CompletionStatusId)).ToString();
                        PropertyDtls.StateName = CollateralItem.DecrCollateralDetails.objCollateralPropertyDetails.StateId == 0 ? string.Empty : AppConstants.GetEnumDescription(((States)CollateralItem.DecrCollateralDetails.objCollateralPropertyDetails.StateId)).ToString();
                        PropertyDtls.LocationName = CollateralItem.DecrCollateralDetails.objCollateralPropertyDetails.Location == 0 ? string.Empty : AppConstants.GetEnumDescription(((LocationTypes)CollateralItem.DecrCollateralDetails.objCollateralPropertyDetails.Location)).ToString();
                        // The boolean is turned into "Yes" or "No" text for display.
                        PropertyDtls.ConsiderForValuation = CollateralItem.DecrCollateralDetails.objCollateralPropertyDetails.IsConsiderForValuation ? "Yes" : "No";
                        // The null-conditional chain guards the owner list; when any link is null
                        // the assignment is skipped.
                        if (CollateralItem?.DecrCollateralDetails?.objCollateralPropertyDetails?.lstCollateralPropertyOwner != null)
                        {
                            PropertyDtls.lstCollateralPropertyOwner = CollateralItem.DecrCollateralDetails.objCollateralPropertyDetails.lstCollateralPropertyOwner;
                        }

                        PropertyDtls.Bounded = CollateralItem.DecrCollateralDetails.objCollateralPropertyDetails.Bounded;
                        PropertyDtls.Measuring = CollateralItem.DecrCollateralDetails.objCollateralPropertyDetails.Measuring;
                        PropertyDtls.PropBearingNo = CollateralItem.DecrCollateralDetails.objCollateralPropertyDetails.PropBearingNo;
                        HasPropertyVal = true;
                    }
                    else if (CollateralItem.CollateralTypeId == (int)CollateralTypes.PolicyCertificates && InsuranceDtls != null)
                    {
                        // Only the premium frequency needs a name lookup; the rest of the policy
                        // section is bound as stored.
                        InsuranceDtls.PremiumName = CollateralItem.DecrCollateralDetails.objCollateralPolicyDetails.PremiumFrequency == 0 ? string.Empty : AppConstants.GetEnumDescription((PremiumFrequencyTypes)CollateralItem.DecrCollateralDetails.objCollateralPolicyDetails.PremiumFrequency).ToString();
                        HasInsuranceVal = true;
                    }
                    else if (CollateralItem.CollateralTypeId == (int)CollateralTypes.ThirdPartyGuarantee && ThirdParty != null)
                    {
                        // The guarantee category picks which of the four third-party flags turns
                        // on, and BankTypeName is filled only for the bank category.
                        if (CollateralItem.CollateralCategoryTypeId == (int)ThirdPartyGuaranteeTypes.BankTypeGuarantee)
                        {
                            ThirdParty.BankTypeName = CollateralItem.DecrCollateralDetails.objCollateralThirdPartyGuarantee.BankTypeId == 0 ? string.Empty : AppConstants.GetEnumDescription((BankTypes)CollateralItem.DecrCollateralDetails.objCollateralThirdPartyGuarantee.BankTypeId).ToString();
                            HasBankVal = true;
                        }
                        else if (CollateralItem.CollateralCategoryTypeId == (int)ThirdPartyGuaranteeTypes.PersonalGuaranteeTypes)
                        {
                            HasPersonalVal = true;
                        }
                        else if (CollateralItem.CollateralCategoryTypeId == (int)ThirdPartyGuaranteeTypes.CorporateGuaranteeTypes)
                        {
                            HasCorporateVal = true;
                        }
                        else if (CollateralItem.CollateralCategoryTypeId == (int)ThirdPartyGuaranteeTypes.GovernmentTypeGuaranteeTypes)
                        {
                            HasGovVal = true;
                        }
                        else if (CollateralItem.CollateralCategoryTypeId == 0)
                        {
                            // Category 0 clears all four category flags. A category that matches
                            // none of these branches leaves the flags unchanged.
                            HasCorporateVal = HasGovVal = HasPersonalVal = HasBankVal = false;
                        }
                    }
                    else if (CollateralItem.CollateralTypeId == (int)CollateralTypes.Debtors && Debtors != null)
                    {
                        // Debtor term 0 gives an empty TermName, and any other value gives its
                        // DebtorTerm description.
                        Debtors.TermName = CollateralItem.DecrCollateralDetails.objCollateralDebtors.Term == 0 ? string.Empty : AppConstants.GetEnumDescription((DebtorTerm)CollateralItem.DecrCollateralDetails.objCollateralDebtors.Term).ToString();
                        HasDebtors = true;
                    }
                    else if (CollateralItem.CollateralTypeId == (int)CollateralTypes.PMME && PMMEValues != null)
                    {
                        // PMME type 0 gives an empty TypeName; otherwise the PMMETypes description
                        // is used.
                        PMMEValues.TypeName = CollateralItem.DecrCollateralDetails.objCollateralPMME.Type == 0 ? string.Empty : AppConstants.GetEnumDescription((PMMETypes)CollateralItem.DecrCollateralDetails.objCollateralPMME.Type).ToString();
                        HasPMME = true;
                    }
                    else if (CollateralItem.CollateralTypeId == (int)CollateralTypes.MutualFunds && MutualFunds != null)
                    {
                        // The mutual funds, FD, bonds and shares branches need no name lookups and
                        // only raise their flag.
                        HasMutualFunds = true;
                    }
                    else if (CollateralItem.CollateralTypeId == (int)CollateralTypes.FD && FDValues != null)
                    {
                        HasFD = true;
                    }
                    else if (CollateralItem.CollateralTypeId == (int)CollateralTypes.Bonds && BondsValues != null)
                    {
                        HasBonds = true;
                    }
                    else if (CollateralItem.CollateralTypeId == (int)CollateralTypes.Shares && ShareValues != null)
                    {
                        HasShares = true;
                    }
                }
            }

            // Sent after every property and flag has been set, and on every navigation to the
            // page. A "CollateralView" subscriber therefore runs against the final state, even
            // when no record was passed.
            MessagingCenter.Send(this, "CollateralView");
        }
        public void OnNavigatingTo(INavigationParameters parameters)
        {
        }

        /// <summary>
        /// Declared async void as a command handler, so the alert and navigation finish after the
        /// command call returns. DisplayAlert returns true only when the user taps "Yes"; answering
        /// "No" leaves the page as it is.
        /// </summary>
        private async void LogoutCommand()
        {
            if (await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("", "Are you sure you want to logout?", "Yes", "No"))
            {
                // An absolute URI makes Prism rebuild the stack as NavigationPage then
                // LoginNewPage, so back navigation cannot return to this page.
                await _navigationService.NavigateAsync("myapp:///NavigationPage/LoginNewPage");
            }
        }
    }
}
