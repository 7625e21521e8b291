/*
 * Contract for a single call that closes the application.
 */
namespace CRMApp.Interfaces
{
    public interface IAppService
    {
        void CloseApp();
    }
}
