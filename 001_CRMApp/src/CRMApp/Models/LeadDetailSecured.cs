/*
 * Carries a secured-loan property check for one lead and task. LeadDetailSecured pairs the lead
 * and task ids with a SecuredLoanDTO, which records the visit and the property answers. Most of
 * those answers are enums from the utility namespace, aliased here as CRD.
 */
using CRD = CRMApp.UtilityComponents;
using System;

namespace CRMApp.Models.CRM
{
    public class LeadDetailSecured
    {
        public int LeadDetailId { get; set; }
        public int TaskDataId { get; set; }
      public SecuredLoanDTO objCAMSecuredDTO { get; set; }
    }
   
    public class SecuredLoanDTO
    {
        /// <summary>
        /// DateOfVisit is not nullable, so an unset visit date reads as DateTime.MinValue.
        /// </summary>
        public DateTime DateOfVisit { get; set; }
        public int ProductCategoryId { get; set; }
        public CRD.enumYorN OwnershipName { get; set; }
        public CRD.enumYorN AddressMatchWithProperty { get; set; }
        public int DistancefromBranch { get; set; }
        public CRD.enumYorN BusinessSetup { get; set; }
        public CRD.enumPropertyTypes TypeOfProperty { get; set; }
        public int CommericalSpace { get; set; }
        public int ValueOfProperty { get; set; }
        public CRD.enumYorN undertakingtakenfromCust { get; set; }
        public CRD.enumYorN CommercialSpaceBuilt { get; set; }
        public CRD.enumYorN IsIsolatedProperty { get; set; }       
        /// <summary>
        /// IsorginalDoc is a string while the neighbouring answers use enumYorN, so it is not bound
        /// to that enum's values.
        /// </summary>
        public string IsorginalDoc { get; set; }
        public int MarketValueAsPerMoneybox { get; set; }
        public CRD.enumConditionProp ConditionOfProperty { get; set; }
        public CRD.enumAccessProp AccessibilityoFProperty { get; set; }
        public CRD.enumTraceability Traceability { get; set; }
        public string LandMark { get; set; }
        public string Remarks { get; set; }
        public Location LatLong { get; set; }
    }
}
