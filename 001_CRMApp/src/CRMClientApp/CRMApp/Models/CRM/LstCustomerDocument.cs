/*
 * Describes one uploaded customer document and derives a readable type name from its numeric type.
 */
using CRMApp.UtilityComponents;

namespace CRMApp.Models.CRM
{
    public class LstCustomerDocument
    {
        public int UploadDocumentId { get; set; }
        public int EntityId { get; set; }
        public int EntityTypeId { get; set; }
        public string DocumentName { get; set; }
        public int StatusId { get; set; }
        public int DocumentProofTypeId { get; set; }
        public int DocumentTypeId { get; set; }
        /// <summary>
        /// A DocumentTypeId of 0 gives an empty string, and any other value is cast to
        /// UploadDocumentTypes and described.
        /// </summary>
        public string DocumentType { get { return ((DocumentTypeId != 0) ? ((UploadDocumentTypes)DocumentTypeId).GetEnumDescription() : string.Empty); } }
    }
}
