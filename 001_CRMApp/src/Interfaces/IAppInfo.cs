/*
 * Declares one device-info operation with no return value.
 */
namespace CRMApp.Interfaces
{
    public interface IAppInfo
    {
        void GetDeviceInfo();
    }
}
