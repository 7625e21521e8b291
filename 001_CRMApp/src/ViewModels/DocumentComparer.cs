/*
 * Treats two upload documents as equal when their DocumentTypeId values match, and hashes by that
 * id, so LINQ set operations keep one document per type.
 */
using CRMApp.Models.CRM;
using System.Collections.Generic;

namespace CRMApp.ViewModels
{
    public class DocumentComparer : IEqualityComparer<UploadDocument>
    {
        public bool Equals(UploadDocument doc1, UploadDocument doc2)
        {
            if (doc1.DocumentTypeId == doc2.DocumentTypeId)
            {
                return true;
            }
            return false;
        }


        public int GetHashCode(UploadDocument obj)
        {
            return obj.DocumentTypeId.GetHashCode();
        }
    }
}
