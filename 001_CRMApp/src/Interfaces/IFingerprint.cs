/*
 * Declares an authenticate call and a separate call that cancels the cipher.
 */
namespace CRMApp.Interfaces
{
    public interface IFingerprint
    {
        void Authenticate();
        void CancelCipher();
    }
}
