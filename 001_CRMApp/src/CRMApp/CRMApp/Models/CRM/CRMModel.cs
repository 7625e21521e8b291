/*
 * Plain data classes with no logic, nested into one tree. IncomeModel is the root and is keyed by
 * LeadDetailId. It holds one PLSalaryBorrower, one PLInsuranceModel, one PLOrganizationBorrower,
 * an ObjPLAssetOtherInfo, a list of UploadDocument and a Location. ObjPLAssetOtherInfo in turn
 * holds one PLAssetLiveStock, so asset details sit two levels below the root. Every
 * reference-typed member starts as null, so code walking the tree must check each level before
 * dereferencing it, for example objPLAssetOtherInfo before objPLAssetLiveStock.
 */
using System;
using System.Collections.Generic;
using CRMApp.UtilityComponents;
namespace CRMApp.Models.CRM
{
    /// <summary>
    /// Pairs a loan segment id with a sub loan type, given both as an int id and as a string; the
    /// two are set independently and are not checked against each other.
    /// </summary>
    public class SegmentModel
    {
        public int LoanSegmentId { get; set; }
        public int SubLoanTypeId { get; set; }
        public string SubLoanType { get; set; }


    }

    public class IncomeModel
    {
        /// <summary>
        /// EmploymentType is a bare int; nothing in this class links its value to which of the
        /// salary, insurance or organization objects is filled, so any of them may be null or set
        /// regardless of it.
        /// </summary>
        public int EmploymentType { get; set; }
        public PLSalaryBorrower PLSalaryBorrower { get; set; }
        public PLInsuranceModel PLInsuranceModel { get; set; }
        public PLOrganizationBorrower PLOrganizationBorrower { get; set; }
        /// <summary>
        /// The same type also appears as PLOrganizationBorrower.objPLAssetOtherInfo; the two
        /// references are separate, and setting one leaves the other unchanged.
        /// </summary>
        public ObjPLAssetOtherInfo objPLAssetOtherInfo { get; set; }

        public int LeadDetailId { get; set; }
        public List<UploadDocument> lstPLAssetDocs { get; set; }
        public Location location { get; set; }
    }



    public class PLSalaryBorrower
    {
        /// <summary>
        /// The id is nullable here while PLOrganizationBorrowerId is a plain int, so an unset
        /// salary record reads as null but an unset organization record reads as 0.
        /// </summary>
        public int? PLSalaryBorrowerId { get; set; }
        public string EmployerName { get; set; }
        public decimal? AnnualSalary { get; set; }
        /// <summary>
        /// AddressId and objAddress are separate values; assigning objAddress does not fill
        /// AddressId, and the reverse holds too.
        /// </summary>
        public int? AddressId { get; set; }
        public DateTime? JoiningDate { get; set; }
        public string Designation { get; set; }
        public string Department { get; set; }
        public string EmployeeId { get; set; }
        public int? OrganizationType { get; set; }
        public string Sector { get; set; }
        public int? NoOfEmployees { get; set; }
        public Address objAddress { get; set; }
        public string CurrentEmployer { get; set; }
        public int? TotalWorkExperience { get; set; }
        public int? NoOfYearsRemainService { get; set; }
        /// <summary>
        /// Non-nullable float, unlike the nullable decimal fields above, so a missing value reads
        /// as 0 rather than null and cannot be told apart from a real zero.
        /// </summary>
        public float TotalEMIAmountPerMonth { get; set; }

    }

    public class PLOrganizationBorrower
    {
        public int PLOrganizationBorrowerId { get; set; }
        public string OrganizationName { get; set; }
        public decimal? AnnualProfit { get; set; }
        public int? AddressId { get; set; }
        public DateTime? IncorporationDate { get; set; }
        public int? OrganizationType { get; set; }
        public string Sector { get; set; }
        /// <summary>
        /// Designation is an int? while strDesignation is a string; as with OrganizationType and
        /// strOrganizationTypes, each pair is stored apart and must be kept consistent by whoever
        /// sets it.
        /// </summary>
        public int? Designation { get; set; }
        public string PAN { get; set; }
        public string TAN { get; set; }
        public string GST { get; set; }
        public int? NoOfEmployees { get; set; }
        public decimal? AnnualIncome { get; set; }
        public Address objAddress { get; set; }
        public DateTime? BusinessStartDate { get; set; }
        public float? BusinessProfitITR { get; set; }
        public int? ApplicantType { get; set; }
        public int? IndustryType { get; set; }
        public int? ProfessionType { get; set; }
        public float? Depreciation { get; set; }
        /// <summary>
        /// Untyped object next to the typed objPLAssetOtherInfo below; no conversion between them
        /// happens in this class, so either may be set without the other.
        /// </summary>
        public Object jsonPLAssetOtherInfo { get; set; }

        public ObjPLAssetOtherInfo objPLAssetOtherInfo { get; set; }
        public string strDesignation { get; set; }
        public string strOrganizationTypes { get; set; }
    }

    public class ObjPLAssetOtherInfo
    {
        /// <summary>
        /// Enum properties in this class are non-nullable, so an unset one holds the enum's zero
        /// value rather than null.
        /// </summary>
        public EnumConstitution Constitution { get; set; }

        public int NoofBusFamilyMem { get; set; }

        public string BusStartBy { get; set; }

        public int YearsOfBus { get; set; }

        public int ExistLOBExp { get; set; }

        public EnumAssetYesOrNo ITRfiled { get; set; }

        public string BusRegInfo { get; set; }
        public EnumAssetYesOrNo GSTTaken { get; set; }
        public PLAssetLiveStock objPLAssetLiveStock { get; set; }
        public string BusEmailID { get; set; }

        public EnumBusinessPremise BusPremise { get; set; }
    }

    public class PLAssetLiveStock
    {

        public int NoofDesiLCow { get; set; }

        public int NoofDesiDCow { get; set; }

        public int NoofCrBrdLCow { get; set; }

        public int NoofCrBrdDCow { get; set; }

        public int NoofLBuff { get; set; }
        public int NoofDBuff { get; set; }
        /// <summary>
        /// TotDryCattle and TotLacCattle are plain settable counts; this class does not sum them
        /// from the per-kind counts above, so they stay exactly as given.
        /// </summary>
        public int TotDryCattle { get; set; }

        public int TotLacCattle { get; set; }

        public decimal MaintCost { get; set; }

        public int NoofRetCust { get; set; }

        public EnumFeedTypes FeedTypeId { get; set; }
        public String OtherFeedType { get; set; }
        public decimal? FeedQuant { get; set; }

        public EnumAssetYesOrNo AddIncome { get; set; }
        public int AddIncAmt { get; set; }


        public EnumEmpRelation EmpRelation { get; set; }
        public decimal AgrLand { get; set; }

        public EnumAssetYesOrNo IsAgrSameCty { get; set; }

        public EnumAssetYesOrNo CustRearLand { get; set; }
        public EnumAssetYesOrNo CowShedPlace { get; set; }

        public EnumAssetYesOrNo CustRearResdLand { get; set; }
        public EnumAssetYesOrNo CatlePrg { get; set; }
        /// <summary>
        /// Non-nullable DateTime, so when unset it holds DateTime.MinValue instead of null,
        /// whatever CatlePrg is set to.
        /// </summary>
        public DateTime dtPrgcatle { get; set; }

        public EnumReprodType ReprodType { get; set; }
    }
}
