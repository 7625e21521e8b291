/*
 * Bank origin, starting at 1 so ForeignBank implicitly takes 2.
 */
using System.ComponentModel;

namespace CRMApp.UtilityComponents
{
    public enum BankTypes
    {
        [Description("Local Bank")] LocalBank = 1,
        [Description("Foreign Bank")] ForeignBank
    }
}
