/*
 * Proof kind of an uploaded document, with NA as 0.
 */
namespace CRMApp.UtilityComponents
{
    public enum UploadDocumentProofTypes
    {
        NA = 0,
        IdentityProof = 1,
        AddressProof = 2
    }
}
