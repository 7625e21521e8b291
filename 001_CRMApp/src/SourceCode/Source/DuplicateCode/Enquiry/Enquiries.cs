/*
 * Holds one loan enquiry: identifiers for product, loan type and segment, the applicant's contact
 * details, the loan amount, status, lead source and follow-up data, plus a linked question set and
 * customer detail. The read-only properties work out their display text from the stored enum
 * values and dates each time they are read. This means they never fall out of step with the stored
 * values, but they raise no change notifications.
 */
using CRMApp.UtilityComponents;
using System;
using Xamarin.Forms;

namespace CRMApp.Models.FI
{
    public class Enquiries
    {
        public int EnquiryId { get; set; }

        public int ProductTypeId { get; set; }
        

        public int LoanTypeId { get; set; }
        public int LoanSegmentId { get; set; }
        public string Name { get; set; }
        public DateTime? DateOfBirth { get; set; }
        public long Mobile { get; set; }
        public string Email { get; set; }
        /// <summary>
        /// A float holds about seven significant digits, so very large amounts lose precision.
        /// </summary>
        public float LoanAmount { get; set; }
        public string PINCode { get; set; }
        public int OrganizationId { get; set; }
        public int? EnquirySettingId { get; set; }
        public string ProductName
        {
            // Casts ProductTypeId to LoanTypes before describing it. An id with no matching member
            // still casts, because C# enum casts are not range-checked.
            get { return AppConstants.GetEnumDescription((LoanTypes)this.ProductTypeId); }
        }
        public string LoanSegmentName { get; set; }
        public string LoanTypeName { get; set; }
		public string DOB
		{
			get
			{
				// Yields null when DateOfBirth is null. Otherwise, for example, 5 March 1990
				// becomes "05-03-1990".
				return this.DateOfBirth?.ToString("dd-MM-yyyy");
			}
		}
        public EnquiriesStatus StatusId { get; set; }
        public int? CreatedBy { get; set; }
        public DateTime? CreatedOn { get; set; }
        public string LastName { get; set; }
        public float ComfortableEMI { get; set; }
        public LeadSource LeadSource { get; set; }
        public LeadConditionStatus LeadType { get; set; }
        public DateTime? FollowupDate { get; set; }
        public string Remarks { get; set; }
        public int? SubSegmentId { get; set; }
        public int? ProductCategoryId { get; set; }
        public int? PurposeofLoan { get; set; }
        public string CreatedByUserName { get; set; }
        public QuestionSet objQuestionSet { get; set; }
        public string LeadSourceName
        {
            get
            {
                return AppConstants.GetEnumDescription(this.LeadSource);
            }
        }
        public string LeadTypeName
        {
            get
            {
                return AppConstants.GetEnumDescription(this.LeadType);
            }
        }
        public string EnquiryStatus
        {
            get
            {
                return AppConstants.GetEnumDescription(this.StatusId);
            }
        }
        public string FollowDate
        {
            get
            {
                return this.FollowupDate?.ToString("dd-MM-yyyy");
            }
        }
        public CustomerEnquiryDetail objCustomerEnquiryDetails { get; set; }


    
    }
}
