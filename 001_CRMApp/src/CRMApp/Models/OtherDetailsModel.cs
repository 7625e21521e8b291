using System;

namespace CRMApp.Models.CRM
{
    public class OtherDetailsModel
    {
        /// <summary>
        /// Label
        /// </summary>
        public string Label { get; set; }

        /// <summary>
        /// Type
        /// </summary>
        public int Type { get; set; }

        /// <summary>
        /// RegularExpression
        /// </summary>
        public string RegularExpression { get; set; }

        /// <summary>
        /// Options
        /// </summary>
        public string Options { get; set; }


        /// <summary>
        /// IsRequired
        /// </summary>
        public int IsRequired { get; set; }

        /// <summary>
        /// UDFType
        /// </summary>
        public string UDFType { get; set; }

        /// <summary>
        /// Gets or sets the UserAnswer.
        /// </summary>
        public string UserAnswer { get; set; }

        public int EntityUDFFormId { get; set; }
        public string Section { get; set; }
    }
}
