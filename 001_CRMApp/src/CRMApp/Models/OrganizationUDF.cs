/*
 * Describes one organisation-defined field: its UDF name, label, requirement, regex, data type and
 * options, plus the user's answer in UserAns.
 */
using System.Collections.Generic;
using CRMApp.UtilityComponents;

namespace CRMApp.Models
{
    public class OrganizationUDF
    {
        public UDF UDF { get; set; }
        public string UDFLabel { get; set; }
        public enumRequired Required { get; set; }
        public string RegExpression { get; set; }
        /// <summary>
        /// DataOptionJSON and DataOptions are separate properties, and nothing here keeps them in
        /// sync.
        /// </summary>
        public string DataOptionJSON { get; set; }
        public string DataType { get; set; }
        public List<string> DataOptions { get; set; }
        public bool IsMandatory { get; set; }
        public string UserAns { get; set; }
    }

    public class UDF
    {
        public string Name { get; set; }
    }
}
