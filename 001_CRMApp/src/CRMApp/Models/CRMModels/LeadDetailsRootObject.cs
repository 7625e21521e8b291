/*
 * Describes a lead as it is assembled for the app. The root object groups the lead summary, the
 * borrower and guarantor lists, the vehicle, the workflow history and the personal-loan asset
 * detail. The borrower and guarantor lists are ObservableCollection, so UI bindings see items
 * being added or removed, while the history is a plain List. The asset detail derives a readable
 * borrower profile from its numeric employment type.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using CRMApp.UtilityComponents;

namespace CRMApp.Models.CRM
{
    public class ObjAddress
    {
        public int AddressId { get; set; }
        public string AddressLine1 { get; set; }
        public string Area { get; set; }
        public string Town { get; set; }
        public string Postcode { get; set; }
        public int StateId { get; set; }
        public int StatusId { get; set; }
        public object Landmark { get; set; }
        public object PoliceStation { get; set; }
    }

    public class ObjPLAssetDetail
    {
        public int PLAssetDetailId { get; set; }
        public int EmploymentType { get; set; }
        /// <summary>
        /// Casts the stored integer to the EmploymentType enum and asks
        /// AppConstants.GetEnumDescription for its text. It is recomputed on every read and has no
        /// setter.
        /// </summary>
        public string BorrowerProfile { get { return AppConstants.GetEnumDescription((CRMApp.UtilityComponents.EmploymentType)EmploymentType); } }
        public decimal InsuranceAmount { get; set; }
        public string InsuranceNo { get; set; }
        public int? InsuranceCompanyId { get; set; }
        public DateTime? InsuranceExpireDate { get; set; }
        public int? PLSalaryBorrowerId { get; set; }
        public object PLOrganizationBorrowerId { get; set; }
        public int OrganizationId { get; set; }
        public int CreatedBy { get; set; }
        public DateTime CreatedDate { get; set; }
        public int StatusId { get; set; }
        public InsuranceCompany objInsuranceCompany { get; set; }
        public PLSalaryBorrower PLSalaryBorrower { get; set; }
        public PLOrganizationBorrower PLOrganizationBorrower { get; set; }
        public ObjPLAssetOtherInfo objPLAssetOtherInfo { get; set; }
        public List<InsuranceCompany> lstInsuranceCompanies { get; set; }
        public object lstUploadedDocuments { get; set; }
        public float? OtherIncome { get; set; }
        public string SourceOfOtherIncome { get; set; }
        public float MonthlyIncome { get; set; }
        public float TotalIncome { get; set; }
    }

    public class LeadDetailsRootObject
    {
        public ObjLeadDetailForAPP objLeadDetailForAPP { get; set; }
        public ObservableCollection<LstLeadCustomerForApp> lstLeadCustomerForApp { get; set; }
        /// <summary>
        /// Guarantors reuse the customer row type, so both lists share one shape.
        /// </summary>
        public ObservableCollection<LstLeadCustomerForApp> lstLeadGuarantorForApp { get; set; }
        public ObjLeadVehicleForApp objLeadVehicleForApp { get; set; }
        public List<LstLeadWFHistory> lstLeadWFHistory { get; set; }
        public ObjPLAssetDetail objPLAssetDetail { get; set; }



    }
}
