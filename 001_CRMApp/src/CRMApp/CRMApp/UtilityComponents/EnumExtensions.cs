/*
 * Lets any enum value call GetEnumDescription as an extension, forwarding the call to
 * AppConstants.
 */
using System;

namespace CRMApp.UtilityComponents
{
    public static class EnumExtensions
    {
        public static string GetEnumDescription(this Enum enumName)
        {
            return AppConstants.GetEnumDescription(enumName);
        }
    }
}
