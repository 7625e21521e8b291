/*
 * Insurance details where the company id and expiry date are nullable, so either may be unset.
 */
using System;

namespace CRMApp.Models.CRM
{
    public class PLInsuranceModel
    {
        public decimal InsuranceAmount { get; set; }
        public string InsuranceNo { get; set; }
        public int? InsuranceCompanyId { get; set; }
        public DateTime? InsuranceExpireDate { get; set; }
    }
}
