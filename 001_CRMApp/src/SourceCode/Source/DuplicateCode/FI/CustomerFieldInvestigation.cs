using System;
using System.Collections.Generic;
using CRMApp.Models.CRM;

namespace CRMApp.Models.FI
{
    public class CustomerFieldInvestigation
    {

        public int CustomerId
        {
            get;
            set;
        }
        public int? FIResult
        {
            get;
            set;
        }
        public DateTime FIDate
        {
            get;
            set;
        }
        public int EntityType
        {
            get;
            set;
        }
        public string FIRemarks
        {
            get;
            set;
        }
        /// <summary>
        /// To Use in offline mode, where the heck location will be null when calling sync through Xlabs, although I explicitly injected locationinfo in CustomerFIPostParam
        /// I found they injecting locationinfo later in the call
        /// 
        /// Send both Locationinfo and Location in Json
        /// lat|lang|addres|datetime|inthouse/booking(app)
        /// 
        /// Latitude, Longitude, Address, Date and "inthouse"
        /// Date Format : string.Format("{0:ddd, MMM d, yyyy h:mm:ss tt}", DateTime.Now)
        /// </summary>
        /// <value>The location.</value>
        public Location Location
        {
            get; set;
        }
        public string LocationInfo { get; set; }
        public List<string> FIDocs
        {
            get;
            set;
        }
        public int TaskDataId { get; set; }

        public int? QuestionSetId { get; set; }
        public List<QuestionAnswer> QuestionAns { get; set; }
        public int FIAuditId { get; set; }
        public bool IsFI { get; set; }
    }
}
