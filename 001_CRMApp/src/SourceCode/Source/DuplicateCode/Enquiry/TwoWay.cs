/*
 * Holds an enquiry-to-customer identifier pair, and the follow-up date and lead condition used to
 * filter enquiries.
 */
using System;

namespace CRMApp.Models.FI
{
    public class CustomerEnquiryDetail
    {
        public int EnquiryId { get; set; }
        public int CustomerId { get; set; }
    }

    public class EnquiryFilterDTO
    {
        public DateTime? FollowupDate { get; set; }
        public UtilityComponents.LeadConditionStatus LeadCondition { get; set; }
   
    }


}
