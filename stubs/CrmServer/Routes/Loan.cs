// Stand-in for the lender's CRM backend: Loan/ (customer UDFs, vendor lead sources, temporary file upload); the contact search lives with the contacts.
using Newtonsoft.Json.Linq;

namespace CrmServer
{
    public sealed partial class Api
    {
        void Loan()
        {
            Get("Loan/GetAllCustomerUDFs", q => Arr(S.Rows("customerUDFs").Select(u => Merge(u, new JObject { ["OrganizationId"] = q.Long("OrganizationId") }))));
            Get("Loan/GetVendoreLeadSource", q => Dict(S.Rows("leadSources").Select(s => ((object)(int)s["LeadSourceId"], (string)s["Name"]))));
            Post("Loan/UploadFilesS3Temp", b =>
            {
                if (string.IsNullOrEmpty(Store.Text(b["Base64Data"]))) return false;
                S.SaveFile((string)b["Base64Data"], Store.Text(b["FileName"]), 6, 0, 0)["TempGuid"] = b["TempGuid"];
                return true;
            });
        }
    }
}
