/*
 * Credit bureau sources numbered 0 to 7 in declaration order, each with display text. Appending a
 * member keeps the stored values of earlier ones, while inserting one in the middle shifts every
 * value after it.
 */
using System.ComponentModel;

namespace CRMApp.UtilityComponents
{
    public enum CreditBureauAgencies
    {
        [Description("CRIF High Marks")]
        Crif = 0,
        [Description("CIBIL")]
        Cibil,
        [Description("Other")]
        Other,
        [Description("Equifax")]
        Equifax,
        [Description("Experian")]
        Experian,
        [Description("Cibil API")]
        CibilAPI,
        [Description("CRIF Sync High Marks")]
        CrifSync,
        [Description("CRIF JLG Sync High Marks")]
        CrifJLGSync
    }
}
