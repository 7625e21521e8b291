using System;

namespace CRMApp.UtilityComponents
{
    /// <summary>
    /// Ownership form, with Single at 1 and Partnership at 2.
    /// </summary>
    public enum Ownership
    {
        Single = 1,
        Partnership = 2
    }
}
