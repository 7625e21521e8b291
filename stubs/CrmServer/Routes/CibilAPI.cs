// Stand-in for the lender's CRM backend: the credit bureau (consent OTP, bureau check computed from the customer's data, audits, report documents).
using Newtonsoft.Json.Linq;

namespace CrmServer
{
    public sealed partial class Api
    {
        void Cibil()
        {
            Get("LeadDetail/GetCustomerCreditBureauAudits", q => Arr(S.Where("creditAudits", "CustomerId", q.Long("CustomerId"))));
            // A recent check is shown as is; otherwise a consent OTP is generated (the app asks the customer for it and compares).
            Get("LeadDetail/GetCreditBureauOTPForConsentCustomer", q =>
            {
                var recent = S.Where("creditAudits", "CustomerId", q.Long("CustId")).Where(a => Store.Date(a["CreatedDate"]) > DateTime.Now.AddDays(-(int)S.Org["ConsentValidDays"])).ToList();
                if (recent.Count > 0) return new JObject { ["BureauResponse"] = Arr(recent), ["OTP"] = null };
                var c = S.Find("customers", q.Long("CustId")) ?? throw new Fail("Customer not found");
                var otp = S.Add("consents", new JObject { ["CustomerId"] = c["CustomerId"], ["Code"] = S.Digits(6), ["AgencyId"] = q.Int("CBAgencyId"),
                    ["ExpiryDate"] = DateTime.Now.AddMinutes((int)S.Org["OTPExpiryMinutes"]).ToString("s") });
                Console.WriteLine($"Credit bureau consent OTP {otp["Code"]} sent to {c["ContactNumber"]} (customer #{c["CustomerId"]})");
                return new JObject { ["OTP"] = otp["Code"], ["BureauResponse"] = new JArray() };
            });
            Post("CibilAPI/GetBulkCibilScore", b => Arr((b["CustomerIds"] ?? new JArray()).Select(x => S.Find("customers", (long)x)).Where(c => c != null
                && S.Rows("consents").Any(o => (long)o["CustomerId"] == (long)c["CustomerId"] && Store.Date(o["ExpiryDate"]) > DateTime.Now.AddDays(-(int)S.Org["ConsentValidDays"])))
                .Select(c => BureauCheck(c, (int?)b["EnquiryType"] ?? 0, (decimal?)b["LoanAmount"] ?? 0))));
            Get("Customer/CrifRespOrginalReport", q => new JValue(S.Find("creditAudits", q.Long("CBAId")) is JObject a && (long)a["CustomerId"] == q.Long("CustId")
                && (long?)a["ReportDocumentId"] is long d ? S.FileUrl(d) : ""));
            Post("LeadDetail/GetCreditBureauLeadCustomer", b =>
            {
                var j = b.Type == JTokenType.String ? Store.Parse((string)b) : b;
                return Arr(S.Where("leadCustomers", "LeadDetailId", (long?)j["LeadDetailId"] ?? 0).SelectMany(lc => S.Where("creditAudits", "CustomerId", (long)lc["CustomerId"])));
            });
        }

        // The score follows the customer's profile and the lender's own book: KYC held, income against the amount asked, live and closed leads.
        JObject BureauCheck(JObject c, int agency, decimal amount)
        {
            var id = (long)c["CustomerId"];
            var leads = S.Where("leadCustomers", "CustomerId", id).Select(lc => S.Find("leads", (long)lc["LeadDetailId"])).Where(l => l != null).ToList();
            int active = leads.Count(l => (int)l["StatusId"] == 0), closed = leads.Count(l => (int)l["StatusId"] == 4);
            var income = (decimal?)c["AnnualIncome"] ?? 0;
            var score = 600 + (Store.Text(c["PanCard"]) != null ? 40 : 0) + (Store.Text(c["AadharCard"]) != null ? 20 : 0) + 25 * closed - 15 * active
                + (int)Math.Min(100, amount > 0 ? income / amount * 50 : 50);
            score = Math.Clamp(score, 300, 900);
            var audit = S.Add("creditAudits", new JObject
            {
                ["CustomerId"] = id, ["CreditBureauAgencyId"] = agency, ["CreatedDate"] = Store.Now, ["CreatedBy"] = Me["UserId"], ["CreditScore"] = score,
                ["ActiveAccounts"] = active, ["OverdueAccounts"] = 0, ["NumberOfEnquiries"] = S.Where("creditAudits", "CustomerId", id).Count() + 1, ["NumberOfAccounts"] = active + closed,
                ["LastEnquiryAmount"] = amount, ["EntityType"] = c["EntityType"] ?? 0, ["RequestType"] = 0, ["StatusId"] = 0, ["UserNameForApp"] = Me["fullname"],
                ["RiskDesc"] = score >= 750 ? "Low risk" : score >= 650 ? "Medium risk" : "High risk"
            });
            var report = $"<html><body><h3>Credit report #{audit["CreditBureauAuditId"]}</h3><p>{S.FullName(c)} (CIF #{id}), PAN {c["PanCard"]}</p>"
                + $"<p>Score {score} ({audit["RiskDesc"]}); active loans {active}, closed loans {closed}; enquiry amount {amount}</p></body></html>";
            var doc = S.SaveFile(Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(report)), $"CreditReport_{audit["CreditBureauAuditId"]}.html", 6, id, 19);
            audit["ReportDocumentId"] = doc["UploadDocumentId"]; audit["CreditCheckAutomaticDocURL"] = S.FileUrl((long)doc["UploadDocumentId"]);
            return audit;
        }
    }
}
