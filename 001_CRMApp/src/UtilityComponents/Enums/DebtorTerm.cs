/*
 * Debtor term, with ShortTerm at 1 and LongTerm implicitly at 2.
 */
using System.ComponentModel;

namespace CRMApp.UtilityComponents
{
    public enum DebtorTerm
    {
        [Description("Short Term")]
        ShortTerm = 1,
        [Description("Long Term")]
        LongTerm
    }
}
