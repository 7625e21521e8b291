/*
 * Declares No as 1 and Yes as 2, each with matching Description text.
 */
using System.ComponentModel;
namespace CRMApp.UtilityComponents
{
    public enum SystemGeneratedTag
    {
        [Description("No")]
        No = 1,
        [Description("Yes")]
        Yes
    }
}
