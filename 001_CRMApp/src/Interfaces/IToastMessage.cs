/*
 * Contract to show a toast message with a given length string.
 */
namespace CRMApp.Interfaces
{
    public interface IToastMessage
    {
        void DisplayToast(string Message, string length);
    }
}
