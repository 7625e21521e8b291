using CRMApp.Models.CRM;
using System.Collections.Generic;

namespace CRMApp.Models.FI
{
    public class EnquiryQuestions
    {
        public Enquiries objEnquiry { get; set; }
        public int QuestionSetsId { get; set; }
        public List<QuestionAnswer> lstQuestionAnswer { get; set; }
        public Location Location { get; set; }
        public string ErrorMessage { get; set; } //Server side validation message, will be sent on Error  
    }
}
