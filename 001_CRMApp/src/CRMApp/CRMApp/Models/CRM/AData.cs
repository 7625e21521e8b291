/*
 * Two plain classes: AdrObject nests one AData record under its PrintLetterBarcodeData property,
 * and AData keeps fourteen string fields with no parsing or checks.
 */
namespace CRMApp.Models.CRM
{
    public class AdrObject
    {
        public AData PrintLetterBarcodeData { get; set; }
    }

    /// <summary>
    /// Every field is a string, including ayob and adob, so no date or number format is enforced
    /// here and anything reading them must parse them itself.
    /// </summary>
    public class AData
    {
        public string auid { get; set; }
        public string aname { get; set; }
        public string agender { get; set; }
        public string ayob { get; set; }
        public string adob { get; set; }
        public string aco { get; set; }
        public string agname { get; set; }
        public string ahouse { get; set; }
        public string astreet { get; set; }
        public string aloc { get; set; }
        public string avtc { get; set; }
        public string adist { get; set; }
        public string astate { get; set; }
        public string apc { get; set; }
    }
}
