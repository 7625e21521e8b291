/*
 * Plain data models for collateral records and their kind-specific details. Collateral carries
 * identifiers (type, category, status, organization, creator, lead detail), display names, a raw
 * CollateralData string and two CollateralDetails instances. CollateralDetails groups one optional
 * nested object per collateral kind: property, policy, third-party guarantee, PMME, mutual funds,
 * fixed deposit, bonds, debtors and shares. Only properties whose setters call Prism's SetProperty
 * raise change notification, and these are mostly the *Name display strings. Nothing in these
 * classes fills one part from another, so callers must keep the ids, names and nested objects
 * consistent.
 */
using CRMApp.UtilityComponents;
using Prism.Mvvm;
using System;
using System.Collections.Generic;

namespace CRMApp.Models.CRM
{
    /// <summary>
    /// Only OwnerShipName notifies through SetProperty; changes to any other property of a
    /// Collateral are not signalled to bound views.
    /// </summary>
    public class Collateral : BindableBase
    {
        public int CollateralId { get; set; }
        public int CollateralTypeId { get; set; }
        public int CollateralCategoryTypeId { get; set; }
        public int StatusId { get; set; }
        public int OrganizationId { get; set; }
        public int CreatedBy { get; set; }
        public DateTime CreatedOn { get; set; }
        /// <summary>
        /// Held as an opaque string; no code here parses it into objCollateralDetails or
        /// DecrCollateralDetails, or builds it from them.
        /// </summary>
        public string CollateralData { get; set; }
        public CollateralDetails objCollateralDetails { get; set; }
        /// <summary>
        /// A second, independent CollateralDetails reference of the same type as
        /// objCollateralDetails; nothing here copies values between the two.
        /// </summary>
        public CollateralDetails DecrCollateralDetails { get; set; }
        /// <summary>
        /// Null until assigned, because the class has no constructor or initializer for it.
        /// </summary>
        public Dictionary<int, string> lstLeadCustomers { get; set; }

        public string Remarks { get; set; }
        public int LeadDetailId { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Stored as given, with no range check on the value.
        /// </summary>
        public decimal Percentage { get; set; }
        public string CollateralTypeName { get; set; }
        public string CategoryTypeName { get; set; }
        string _OwnerShipName;
        /// <summary>
        /// Prefix read by strCollateralId; it is an instance field that nothing reassigns, so every
        /// instance reads "# ".
        /// </summary>
        string str = "# ";
        /// <summary>
        /// SetProperty stores the value and raises PropertyChanged only when the new string differs
        /// from the current one.
        /// </summary>
        public string OwnerShipName
        {
            get { return _OwnerShipName; }
            set { SetProperty(ref _OwnerShipName, value); }

        }
        /// <summary>
        /// Computed on each read by concatenating the prefix and the id, so CollateralId 42 gives
        /// "# 42" and an unset id of 0 gives "# 0". No notification is raised for it when
        /// CollateralId changes.
        /// </summary>
        public string strCollateralId
        {
            get { return str + CollateralId; }            
        }

    }


    /// <summary>
    /// Does not derive from BindableBase, so none of its properties notify. Each nested object
    /// stays null unless set, and an instance may carry any subset of them.
    /// </summary>
    public class CollateralDetails
    {
        public string OwnerName { get; set; }
        public int OwnerShip { get; set; }
        public decimal OwnerShipPercentage { get; set; }
        public string PartnershipDetails { get; set; }
        public decimal Value { get; set; }
        public OwnerProp OwnerOfProperty { get; set; }
        public string Remarks { get; set; }

        public CollateralPropertyDetails objCollateralPropertyDetails { get; set; }
        public CollateralPolicyDetails objCollateralPolicyDetails { get; set; }
        public CollateralThirdPartyGuarantee objCollateralThirdPartyGuarantee { get; set; }
        public CollateralPMME objCollateralPMME { get; set; }
        public CollateralMutualFunds objCollateralMutualFunds { get; set; }
        public CollateralFD objCollateralFD { get; set; }
        public CollateralBonds objCollateralBonds { get; set; }
        public CollateralDebtors objCollateralDebtors { get; set; }
        public CollateralShares objCollateralShares { get; set; }
    }


    /// <summary>
    /// The numeric codes (PropertyStatus, ImpairmentReference, CompletionStatusId, StateId,
    /// Location) and their notifying *Name strings are set separately, and no code here keeps a
    /// code and its name in step.
    /// </summary>
    public class CollateralPropertyDetails : BindableBase
    {
        public DateTime DateOfRegistration { get; set; }
        public decimal PropertyAge { get; set; }
        public decimal TotalCollateralValue { get; set; }
        public string ReferenceNo { get; set; }
        public string PropertyAddress { get; set; }
        public int PropertyStatus { get; set; }
        public decimal NoOfUnits { get; set; }
        public string PropertyArea { get; set; }
        public int ImpairmentReference { get; set; }
        public decimal MarketValue { get; set; }
        public decimal GovtValue { get; set; }
        public decimal DistressedValuation { get; set; }
        public bool IsConsiderForValuation { get; set; }

        public string East { get; set; }
        public string West { get; set; }
        public string North { get; set; }
        public string South { get; set; }
        public int PattaIssuingProperty { get; set; }
        public string Remarks { get; set; }
        public decimal AmountDeductedLegalOtherCost { get; set; }
        public int CompletionStatusId { get; set; }
        public int StateId { get; set; }
        public string Town { get; set; }
        public string Area { get; set; }
        public string AddressLine1 { get; set; }
        public int Location { get; set; }
        /// <summary>
        /// Nullable, so a missing post code is null rather than 0.
        /// </summary>
        public int? PostCode { get; set; }
        public string AddressLine2 { get; set; }           
        string _PropertyStatusName;
        public string PropertyStatusName { get { return _PropertyStatusName; } set { SetProperty(ref _PropertyStatusName, value); } }
        string _ImpairmentName;
        public string ImpairmentName { get { return _ImpairmentName; } set { SetProperty(ref _ImpairmentName, value); } }
        string _RegisteredByName;
        public string RegisteredByName { get { return _RegisteredByName; } set { SetProperty(ref _RegisteredByName, value); } }
        string _CompletionStatusName;
        public string CompletionStatusName { get { return _CompletionStatusName; } set { SetProperty(ref _CompletionStatusName, value); } }

        string _StateName;
        public string StateName { get { return _StateName; } set { SetProperty(ref _StateName, value); } }

        string _LocationName;
        public string LocationName { get { return _LocationName; } set { SetProperty(ref _LocationName, value); } }

        /// <summary>
        /// A string alongside the bool IsConsiderForValuation; the two are not linked, so each has
        /// to be set on its own.
        /// </summary>
        string _ConsiderForValuation;
        public string ConsiderForValuation { get { return _ConsiderForValuation; } set { SetProperty(ref _ConsiderForValuation, value); } }

        /// <summary>
        /// This List and the ObservableCollection below hold the same element type but are separate
        /// collections; both are null until assigned, and neither is synchronised with the other.
        /// </summary>
        public List<CollateralPropertyOwner> lstCollateralPropertyOwner { get; set; }

        public System.Collections.ObjectModel.ObservableCollection<CollateralPropertyOwner> CollateralPropertyOwner { get; set; }
        public string PropBearingNo { get; set; }
        public string Measuring { get; set; }
        public string Bounded { get; set; }
    }

    /// <summary>
    /// Share is nullable, so an owner without a recorded share has null rather than 0.
    /// </summary>
    public class CollateralPropertyOwner
    {
        public string Name { get; set; }
        public string Address { get; set; }
        public int? Share { get; set; }
    }

    /// <summary>
    /// No check orders StartDate before EndDate. The PremiumFrequency code and the notifying
    /// PremiumName are set independently.
    /// </summary>
    public class CollateralPolicyDetails : BindableBase
    {
        public string ProviderName { get; set; }
        public string Policy_CertificateTitle { get; set; }
        public string ReferenceNo { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public decimal NoOfUnits { get; set; }
        public decimal Value { get; set; }
        public decimal PremiumAmount { get; set; }
        public int PremiumFrequency { get; set; }
        public decimal MatureValue { get; set; }
        public decimal CurrentValue { get; set; }

        public string BeneficiaryDetails { get; set; }
        public string NomineeDetails { get; set; }
        public string Remarks { get; set; }

        string _PremiumName;
        public string PremiumName { get { return _PremiumName; } set { SetProperty(ref _PremiumName, value); } }        
    }

    /// <summary>
    /// Holds four parallel groups (bank, personal, corporate and government guarantee), each with
    /// its own amount, currency, rate and reference number, plus BankTypeId paired with the
    /// notifying BankTypeName.
    /// </summary>
    public class CollateralThirdPartyGuarantee : BindableBase
    {

        public string BankGuarCollateralRefNo { get; set; }
        public string OwnerName { get; set; }
        public string PersonalGuarProviderName { get; set; }
        public string ProviderAddress { get; set; }
        public string Remarks { get; set; }      
        public DateTime ValidUpTo { get; set; }
        public decimal BankGuarAmount { get; set; }
        /// <summary>
        /// Currency fields in this class are typed decimal, like the amount and rate fields.
        /// </summary>
        public decimal BankGuarCurrency { get; set; }
        public decimal BankGuarRate { get; set; }
        public string GuranteeFrom { get; set; }
        public int BankTypeId { get; set; }
        string _BankTypeName;
        public string BankTypeName { get { return _BankTypeName; } set { SetProperty(ref _BankTypeName, value); } }
        public string BankDetails { get; set; }



        public string Guarantee { get; set; }
        public string Director { get; set; }

        public string BankGuarantee { get; set; }

        public decimal PersonalGuarAmount { get; set; }
        public decimal PersonalGuarCurrency { get; set; }
        public decimal PersonalGuarRate { get; set; }
        public decimal CorporateGuarAmount { get; set; }
        public decimal CorporateGuarCurrency { get; set; }
        public decimal CorporateGuarRate { get; set; }
        public decimal GovtGuarAmount { get; set; }
        public decimal GovtGuarCurrency { get; set; }
        public decimal GovtGuarRate { get; set; }

        public string PersonalCollateralRefNo { get; set; }
        public string CorporateCollateralRefNo { get; set; }
        public string GovtCollateralRefNo { get; set; }

        public string CorporateProviderName { get; set; }
        public string GovtProviderName { get; set; }
    }



    /// <summary>
    /// Term is a numeric code, and TermName is its notifying display text; setting one does not
    /// update the other.
    /// </summary>
    public class CollateralDebtors : BindableBase
    {
        public string OwnerName { get; set; }
        public int Term { get; set; }
        string _TermName;
        public string TermName { get { return _TermName; } set { SetProperty(ref _TermName, value); } }

        public string Description { get; set; }
        public ChargeInterest ChargeInterest { get; set; }
        public DateTime DateOfSubmission { get; set; }
        public DateTime NextDueDate { get; set; }
        public string CollateralRefNo { get; set; }

    }

    /// <summary>
    /// A plain class without change notification.
    /// </summary>
    public class CollateralShares
    {
        public string CollateralRefNo { get; set; }
        public int Equity { get; set; }
        public string Company { get; set; }
        public decimal FaceValue { get; set; }
        public decimal CurrentPrice { get; set; }
        public decimal MarketPrice { get; set; }
        public decimal ChangePercentage { get; set; }
        public decimal Volume { get; set; }
    }
    /// <summary>
    /// Type is a numeric code, and TypeName is its notifying display text; both must be set by the
    /// caller.
    /// </summary>
    public class CollateralPMME : BindableBase
    {
        public string CollateralRefNo { get; set; }
        public string Name { get; set; }
        public DateTime PurchaseDate { get; set; }
        public string SerialNumber { get; set; }
        public int Quantity { get; set; }
        public int Type { get; set; }
        string _TypeName;
        public string TypeName { get { return _TypeName; } set { SetProperty(ref _TypeName, value); } }
        public string CreditMitigationType { get; set; }

        public string Description { get; set; }
        public string Remarks { get; set; }

    }

    /// <summary>
    /// Every numeric field here, including the values, is an int, so only whole numbers are held.
    /// </summary>
    public class CollateralMutualFunds
    {
        public string CollateralRefNo { get; set; }
        public string MutualFundName { get; set; }
        public int FolioNo { get; set; }
        public int CIFNumber { get; set; }
        public int NoOfUnits { get; set; }
        public int TotalValue { get; set; }
        public int ISINNumber { get; set; }
        public string Remarks { get; set; }
        public int MatureValue { get; set; }
        public int CurrentValue { get; set; }
        public string IssuedBy { get; set; }
    }

    /// <summary>
    /// Rate and AccountNumber are ints while the balances are decimals.
    /// </summary>
    public class CollateralFD
    {
        public string CollateralRefNo { get; set; }
        public int CIFNumber { get; set; }
        public string CustomerName { get; set; }
        public decimal Currency { get; set; }
        public string AccountType { get; set; }
        public decimal Balance { get; set; }
        public int Rate { get; set; }
        public int AccountNumber { get; set; }
        public decimal AvailableBalanceForUtilisation { get; set; }
        public DateTime AccountExpiryDate { get; set; }
        public string Remarks { get; set; }
    }
    /// <summary>
    /// A plain class; NumberOfUnits and Value are whole-number ints.
    /// </summary>
    public class CollateralBonds
    {
        public string CollateralRefNo { get; set; }
        public int CIFNumber { get; set; }
        public int NumberOfUnits { get; set; }
        public int Value { get; set; }
        public string Remarks { get; set; }
    }
}
