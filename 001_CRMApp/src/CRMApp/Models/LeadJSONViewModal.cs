/*
 * Carries an interest rate and a list of int day-of-week values on which EMI due dates are
 * restricted; the list starts null.
 */
using System.Collections.Generic;

namespace CRMApp.Models.CRM
{
    public class LeadJSONViewModal
    {
        public decimal InterestRate { get; set; }
        public List<int> lstEMIDueDateRestrictedDaysOfWeek { get; set; }
    }
}
