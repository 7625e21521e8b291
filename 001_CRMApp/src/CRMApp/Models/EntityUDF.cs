/*
 * Holds one record of up to fifty free-text answers (UDF1 to UDF50) alongside two integer keys,
 * with no logic of its own. Answers are kept by slot number. The lead tests, for example, read the
 * other-details form's "Owned" back from UDF2 and "Good customer" from UDF46 of a lead's
 * entityUDF.
 */
namespace CRMApp.Models.CRM
{
    public class EntityUDF
    {
        public int EntityUDFId { get; set; }
        /// <summary>
        /// Kept apart from EntityUDFId. This class does not check that the two ids relate to each
        /// other.
        /// </summary>
        public int EntityUDFFormId { get; set; }
        /// <summary>
        /// Every slot is a plain string that may be null. Nothing here limits its length or format,
        /// so numbers such as years in business are stored as text.
        /// </summary>
        public string UDF1 { get; set; }
        public string UDF2 { get; set; }
        public string UDF3 { get; set; }
        public string UDF4 { get; set; }
        public string UDF5 { get; set; }
        public string UDF6 { get; set; }
        public string UDF7 { get; set; }
        public string UDF8 { get; set; }
        public string UDF9 { get; set; }
        public string UDF10 { get; set; }
        public string UDF11 { get; set; }
        public string UDF12 { get; set; }
        public string UDF13 { get; set; }
        public string UDF14 { get; set; }
        public string UDF15 { get; set; }
        public string UDF16 { get; set; }
        public string UDF17 { get; set; }
        public string UDF18 { get; set; }
        public string UDF19 { get; set; }
        public string UDF20 { get; set; }
        public string UDF21 { get; set; }
        public string UDF22 { get; set; }
        public string UDF23 { get; set; }
        public string UDF24 { get; set; }
        public string UDF25 { get; set; }
        public string UDF26 { get; set; }
        public string UDF27 { get; set; }
        public string UDF28 { get; set; }
        public string UDF29 { get; set; }
        public string UDF30 { get; set; }
        public string UDF31 { get; set; }
        public string UDF32 { get; set; }
        public string UDF33 { get; set; }
        public string UDF34 { get; set; }
        public string UDF35 { get; set; }
        public string UDF36 { get; set; }
        public string UDF37 { get; set; }
        public string UDF38 { get; set; }
        /// <summary>
        /// Renaming or renumbering a slot changes which stored answer a reader finds, as the tests
        /// match UDF2 and UDF46 by name.
        /// </summary>
        public string UDF39 { get; set; }
        public string UDF40 { get; set; }
        public string UDF41 { get; set; }
        public string UDF42 { get; set; }
        public string UDF43 { get; set; }
        public string UDF44 { get; set; }
        public string UDF45 { get; set; }
        public string UDF46 { get; set; }
        public string UDF47 { get; set; }
        public string UDF48 { get; set; }
        public string UDF49 { get; set; }
        public string UDF50 { get; set; }
    }
}
