// Stand-in for the lender's CRM backend: enquiries (LeadDetail/ save, list, view; Enquiry/ status, customer mapping, filter).
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace CrmServer
{
    public sealed partial class Api
    {
        void Enquiry()
        {
            Post("LeadDetail/AddEnquiryandQuestions", b =>
            {
                var e = b["objEnquiry"] as JObject;
                string err = e == null || string.IsNullOrWhiteSpace(Store.Text(e["Name"])) ? "Please enter the customer name"
                    : !Regex.IsMatch(Store.Text(e["Mobile"]) ?? "", "^[6-9][0-9]{9}$") ? "Please enter a valid 10 digit mobile number"
                    : ((decimal?)e["LoanAmount"] ?? 0) <= 0 ? "Please enter the loan amount" : null;
                if (err != null) return new JObject { ["ErrorMessage"] = err };
                var row = (JObject)e.DeepClone();
                row["QuestionSetsId"] = b["QuestionSetsId"]; row["lstQuestionAnswer"] = b["lstQuestionAnswer"] ?? new JArray(); row["Location"] = b["Location"];
                var old = S.Find("enquiries", (long?)e["EnquiryId"] ?? 0);
                if (old == null) { row["EnquiryId"] = 0; row["StatusId"] = 0; row["CreatedBy"] = Me["UserId"]; row["CreatedOn"] = Store.Now; S.Add("enquiries", row); }
                else { row["StatusId"] = old["StatusId"]; row["CreatedBy"] = old["CreatedBy"]; row["CreatedOn"] = old["CreatedOn"]; old.Merge(row, new JsonMergeSettings { MergeArrayHandling = MergeArrayHandling.Replace }); row = old; }
                return EnquiryDetails(row);
            });
            Get("LeadDetail/GetAllEnquiries", q => Arr(S.Rows("enquiries").Where(e => (int)e["StatusId"] == 0).Select(EnquiryView)));
            Get("LeadDetail/GetEnquiryDetailsById", q => S.Find("enquiries", q.Long("EnquiryId")) is JObject e ? EnquiryDetails(e) : null);
            Get("Enquiry/SetEnquiryStatus", q =>
            {
                var status = q.Str("StatusId") switch { "Active" => 0, "Deleted" => 1, "Rejected" => 2, var s => int.TryParse(s, out var i) ? i : -1 };
                if (S.Find("enquiries", q.Long("EnquiryId")) is not JObject e || status is < 0 or > 2) return false;
                e["StatusId"] = status;
                return true;
            });
            Post("Enquiry/SetCustomerMappingByEnquiryId", b =>
            {
                var e = S.Find("enquiries", (long?)b["EnquiryId"] ?? 0); var c = S.Find("customers", (long?)b["CustomerId"] ?? 0);
                if (e == null || c == null) return false;
                e["CustomerId"] = c["CustomerId"]; c["EnquiryId"] = e["EnquiryId"];
                return true;
            });
            Post("Enquiry/GetEnquiryByEnquiryFilter", b => Arr(S.Rows("enquiries").Where(e => (int)e["StatusId"] == 0
                && (Store.Date(b["FollowupDate"]) is not DateTime d || Store.Date(e["FollowupDate"])?.Date == d.Date)
                && (b["LeadCondition"] == null || (int)e["LeadType"] == (int)b["LeadCondition"])).Select(EnquiryView)));
        }

        JObject EnquiryView(JObject e)
        {
            var o = (JObject)e.DeepClone();
            foreach (var k in new[] { "lstQuestionAnswer", "QuestionSetsId", "Location", "CustomerId" }) o.Remove(k);
            o["LoanTypeName"] = S.Rows("loanTypes").FirstOrDefault(l => (int)l["ProductTypeId"] == (int)e["ProductTypeId"] && (int)l["LoanTypeId"] == (int)e["LoanTypeId"])?["Name"];
            o["LoanSegmentName"] = S.Name("segments", (long?)e["LoanSegmentId"] ?? 0, "SubLoanType");
            o["CreatedByUserName"] = S.Name("users", (long?)e["CreatedBy"] ?? 0, "fullname");
            if ((long?)e["CustomerId"] is long c) o["objCustomerEnquiryDetails"] = new JObject { ["EnquiryId"] = e["EnquiryId"], ["CustomerId"] = c };
            return o;
        }

        JObject EnquiryDetails(JObject e) => new JObject { ["objEnquiry"] = EnquiryView(e), ["QuestionSetsId"] = e["QuestionSetsId"] ?? 0,
            ["lstQuestionAnswer"] = e["lstQuestionAnswer"] ?? new JArray(), ["Location"] = e["Location"], ["ErrorMessage"] = null };
    }
}
