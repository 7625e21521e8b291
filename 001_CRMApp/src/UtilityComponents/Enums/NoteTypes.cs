using System.ComponentModel;

namespace CRMApp.UtilityComponents
{
    /// <summary>
    /// Note kinds from Call at 1 to ReNewFinance at 4, which displays as Renew Finance.
    /// </summary>
    public enum NoteTypes
    {
        [Description("Call")]
        Call = 1,
        [Description("Favorite")]
        Favorite,
        [Description("Others")]
        Others,
        [Description("Renew Finance")]
        ReNewFinance
    }
}
