/*
 * Reports connectivity through the Connectivity plugin's current IsConnected flag, and also holds
 * a "Short" toast-length constant.
 */
using Plugin.Connectivity;

namespace CRMApp.UtilityComponents
{
    public class CheckInternet
    {
        public static class ToastLength
        {
            public const string Short = "Short";
        }

        public static bool DoIHaveInternet()
        {
            return CrossConnectivity.Current.IsConnected;
        }
    }
}
