// Stand-in for the lender's CRM backend: LeadDetail/ customer OTP-validation tasks (generate, resend, verify OTPs; approve the task once every customer is verified).
using Newtonsoft.Json.Linq;

namespace CrmServer
{
    public sealed partial class Api
    {
        void Otp()
        {
            Get("LeadDetail/GetPendingOTPApprovalTaskList", q => Arr(Page(Pending(t => (int)t["TaskTypeId"] == 41).SelectMany(t => t["lstCustomers"].Select(x =>
            {
                var c = S.Find("customers", (long)x["CustomerId"]);
                var v = TaskView(t);
                v["CustomerId"] = x["CustomerId"]; v["CustomerName"] = S.FullName(c); v["ContactNumber"] = x["MobileNo"]; v["WorkflowStatus"] = t["TaskStatusId"];
                v["EntityType"] = c?["EntityType"] ?? 0; v["CreatedBy"] = S.Name("users", (long?)c?["CreatedBy"] ?? 0, "fullname");
                v["CustOrganizationName"] = Store.Text(c?["objCustomerCorporateDetail"]?["OrganizationName"]);
                return v;
            })), q)));
            Get("LeadDetail/GetOTPTaskDetailsByWorkflowId", q =>
            {
                var t = S.Find("tasks", q.Long("TaskDataId"));
                if (t == null || (long)t["WorkflowDataId"] != q.Long("WorkflowDataId")) return null;
                return new JObject { ["WorkflowDataId"] = t["WorkflowDataId"], ["TaskDataId"] = t["TaskDataId"], ["IsSuccess"] = true,
                    ["lstCustomers"] = Arr(t["lstCustomers"].Select(x => OtpCustomer(t, (JObject)x))) };
            });
            Get("LeadDetail/RequestOTP", q => NewOtp(q, null));
            Get("LeadDetail/ResendOTP", q => NewOtp(q, S.Find("otps", q.Long("OTPId"))));
            Get("LeadDetail/VerifyOTP", q =>
            {
                var s = S.Find("otps", q.Long("OTPId"));
                return Live(s) ? OtpAnswer(s, null) : new JObject { ["IsSuccess"] = false, ["IsExpired"] = true, ["ErrorMessage"] = "The OTP has expired, please request a new one" };
            });
            Post("LeadDetail/VerifyCustomerOTP", b =>
            {
                var s = S.Find("otps", (long?)b["objOTPSession"]?["OTPId"] ?? 0);
                if (s == null) return new JObject { ["IsSuccess"] = false, ["ErrorMessage"] = "No OTP was requested" };
                if (!Live(s)) return new JObject { ["IsSuccess"] = false, ["IsExpired"] = true, ["ErrorMessage"] = "The OTP has expired" };
                if (Store.Text(b["OTPCode"])?.Trim() != (string)s["Code"]) { s["Attempts"] = ((int?)s["Attempts"] ?? 0) + 1; return new JObject { ["IsSuccess"] = false, ["ErrorMessage"] = "Invalid OTP" }; }
                s["StatusId"] = 2; s["ValidatedOn"] = Store.Now; s["ValidatedBy"] = Me["UserId"]; s["Remarks"] = b["objOTPSession"]["Remarks"];
                var t = S.Rows("tasks").FirstOrDefault(x => (int)x["TaskTypeId"] == 41 && (long)x["WorkflowDataId"] == (long)s["WorkflowDataId"]);
                if (t?["lstCustomers"].FirstOrDefault(x => (long)x["CustomerId"] == (long)s["CustomerId"]) is JObject vc)
                {
                    vc["IsValidated"] = true; vc["ValidatedOn"] = Store.Now; vc["ValidatedBy"] = Me["fullname"]; vc["Remarks"] = b["objOTPSession"]["Remarks"];
                    vc["ValidatedUpto"] = DateTime.Now.AddDays((int)S.Org["OTPValidDays"]).ToString("s");
                }
                return new JObject { ["IsSuccess"] = true, ["IsExpired"] = false, ["ErrorMessage"] = "OTP verified successfully" };
            });
            Post("LeadDetail/OTPValidationTaskPost", b =>
            {
                var t = S.Find("tasks", (long?)b["TaskDataId"] ?? 0);
                if (t == null || (int)t["TaskStatusId"] != 0 || (int)t["TaskTypeId"] != 41 || t["lstCustomers"].Any(x => (bool?)x["IsValidated"] != true)) return false;
                CloseTask(t, (int?)b["ApprovalTypeId"] ?? 1, Store.Text(b["Comments"]) ?? "All customers verified by OTP");
                return true;
            });
        }

        static bool Live(JObject s) => s != null && (int)s["StatusId"] == 0 && Store.Date(s["ExpiryDate"]) > DateTime.Now;

        // A fresh code for a new session, or for the given one on resend; printed so a tester can read it.
        JObject NewOtp(Q q, JObject s)
        {
            var cust = q.Long("CustomerId"); var wf = q.Long("WorkflowDataId");
            if (s == null)
            {
                foreach (var old in S.Rows("otps").Where(o => (long)o["CustomerId"] == cust && (long)o["WorkflowDataId"] == wf && (int)o["StatusId"] == 0)) old["StatusId"] = 1;
                s = S.Add("otps", new JObject { ["WorkflowDataId"] = wf, ["CustomerId"] = cust, ["EntityId"] = q.Long("EntityId"), ["EntityType"] = q.Str("EntityType"), ["MobileNo"] = q.Long("MobileNo") });
            }
            s["Code"] = S.Digits((int?)Me["OTPTypeId"] ?? 6); s["StatusId"] = 0; s["CreatedDate"] = Store.Now; s["CreatedBy"] = Me["UserId"];
            s["ExpiryDate"] = DateTime.Now.AddMinutes((int)S.Org["OTPExpiryMinutes"]).ToString("s");
            Console.WriteLine($"OTP {s["Code"]} sent to {s["MobileNo"]} (customer #{cust}, workflow #{wf}, OTP id {s["OTPId"]})");
            return OtpAnswer(s, q);
        }

        JObject OtpAnswer(JObject s, Q q) => new JObject
        {
            ["objOTPSession"] = new JObject { ["OTPId"] = s["OTPId"], ["EntityId"] = s["EntityId"], ["EntityType"] = 19, ["CreatedDate"] = s["CreatedDate"], ["ExpiryDate"] = s["ExpiryDate"],
                ["StatusId"] = s["StatusId"], ["CreatedBy"] = s["CreatedBy"], ["OrganizationId"] = S.Org["OrganizationId"], ["MobileNo"] = s["MobileNo"], ["ChannelAccess"] = 0 },
            ["IsRequested"] = true, ["IsSuccess"] = true, ["MobileNo"] = s["MobileNo"], ["CustomerId"] = s["CustomerId"], ["WorkflowDataId"] = s["WorkflowDataId"]
        };

        // OTPValidationCustomers
        JObject OtpCustomer(JObject t, JObject x)
        {
            var o = Store.Pick(x, "CustomerId", "MobileNo", "EntityId", "BorrowerType", "Remarks", "ValidatedUpto", "ValidatedBy", "ValidatedOn");
            var c = S.Find("customers", (long)x["CustomerId"]);
            var s = S.Rows("otps").LastOrDefault(z => (long)z["CustomerId"] == (long)x["CustomerId"] && (long)z["WorkflowDataId"] == (long)t["WorkflowDataId"]);
            o["CustomerName"] = S.FullName(c); o["EntityType"] = 19; o["CustomerEntityType"] = c?["EntityType"] ?? 0; o["IsValidated"] = (bool?)x["IsValidated"] ?? false;
            o["OTPValidDays"] = S.Org["OTPValidDays"]; o["MobileNoValidDays"] = S.Org["OTPValidDays"]; o["IsOTPRequested"] = s != null;
            if (Live(s)) { o["OTPId"] = s["OTPId"]; o["ExpiryDate"] = s["ExpiryDate"]; o["StatusId"] = s["StatusId"]; }
            return o;
        }
    }
}
