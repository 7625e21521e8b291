/*
 * Holds three lead summaries: counts per lead status, counts per area and city, and closed counts
 * per month and year. CRMDashboardModel simply groups one list of each.
 */
using System.Collections.Generic;
using CRMApp.UtilityComponents;

namespace CRMApp.Models.CRM
{
    public class LeadStatusCount
    {
        public LeadStatus _LeadStatus { get; set; }
        public string LeadStatusType { get; set; }
        public int LeadCount { get; set; }
    }

    public class LeadCountByArea
    {
        public string Area { get; set; }
        public string City { get; set; }
        public int LeadCount { get; set; }
    }

    public class LeadsClosedByMonth
    {
        /// <summary>
        /// The month is a string and the year an int, so sorting rows chronologically needs the
        /// month text mapped to a number; ordering by the string alone would be alphabetical.
        /// </summary>
        public string DateMonth { get; set; }
        public int DateYear { get; set; }
        public int LeadCount { get; set; }
    }

    public class CRMDashboardModel
    {
        public List<LeadStatusCount> lstLeadStatusCount { get; set; }
        public List<LeadCountByArea> lstLeadCountByArea { get; set; }
        public List<LeadsClosedByMonth> lstLeadDealsClosedByMonth { get; set; }
    }

}
