/*
 * Pairs a centre id with its display name.
 */
namespace CRMApp.Models.Centers
{
    public class Centre
    {
        public int CentreId { get; set; }
        public string CentreName { get; set; }
    }
}
