// Stand-in for the lender's CRM backend: contacts/customers (save, update, search, duplicate checks, views, documents, repair list) across LeadDetail/, Customer/ and Loan/.
using System.Globalization;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace CrmServer
{
    public sealed partial class Api
    {
        // CustomerIdentifier (1..8) and KYC UploadDocumentTypes -> the customer field holding that number.
        static readonly Dictionary<int, string> IdField = new() { [1] = "ContactNumber", [2] = "LandLineNumber", [3] = "PanCard", [4] = "DrivingLicense", [5] = "AadharCard", [6] = "RationCard", [7] = "Passport", [8] = "VoterId" };
        static readonly Dictionary<int, string> DocField = new() { [3] = "PanCard", [4] = "AadharCard", [7] = "Passport", [8] = "VoterId", [9] = "RationCard", [10] = "DrivingLicense" };

        void Customers()
        {
            Post("LeadDetail/SaveNewCustomerOrContact", b => SaveCustomer((JObject)b, false, 0));
            Post("LeadDetail/SaveNewCustomerForLead", b => SaveCustomer((JObject)b, false, (long?)b["LeadDetailId"] ?? 0));
            Post("Customer/UpdateContact", b => SaveCustomer((JObject)b, true, 0));
            Get("Customer/GetCustomerDetailsById", q => S.Find("customers", q.Long("CustomerId")) is JObject c ? CustomerView(c, false) : null);
            Get("LeadDetail/GetCustomerDetails", q => S.Find("customers", q.Long("CustomerId")) is JObject c ? CustomerView(c, true) : new JObject { ["ErrorMessage"] = "Contact not found" });
            Get("LeadDetail/GetCustomerByIdentifier", q => ByIdentifier(q.Str("IdNumber"), q.Int("IdType")) is JObject c ? CustomerView(c, true) : null);
            Get("LeadDetail/GetCustomerDedupeCheck", q =>
            {
                var c = ByIdentifier(q.Str("IdNumber"), q.Int("IdType"));
                return new JObject { ["DuplicateCount"] = c == null ? 0 : 1, ["CustomerIdentifier"] = q.Int("IdType"), ["CustomerId"] = c?["CustomerId"] ?? 0, ["IsContactExists"] = c != null,
                    ["EntityType"] = q.Int("EntityTypeId"), ["ErrorMessage"] = c == null ? null : "A customer with this number already exists" };
            });
            Get("Customer/GetCustDocURL", q => new JValue(S.Find("documents", q.Long("UploadDocumentId")) != null ? S.FileUrl(q.Long("UploadDocumentId")) : ""));
            Get("Customer/GetCustomersUnderRepair", q => Arr(S.Rows("customers").Where(c => (int)c["StatusId"] == 3).Select(c =>
            {
                var t = S.Rows("tasks").LastOrDefault(x => (int)x["EntityType"] == 8 && (long)x["EntityId"] == (long)c["CustomerId"] && (int)x["TaskStatusId"] == 3);
                return new JObject { ["WorkflowDataId"] = t?["WorkflowDataId"] ?? 0, ["TaskDataId"] = t?["TaskDataId"] ?? 0, ["Comments"] = t?["Comments"], ["CustomerId"] = c["CustomerId"],
                    ["CustomerName"] = S.FullName(c), ["ContactNumber"] = Store.Text(c["ContactNumber"]), ["FatherName"] = c["FatherName"], ["Town"] = c["Town"] };
            })));

            Get("Loan/GetCustomersBySearchFilter", q =>
            {
                var dob = DateTime.TryParseExact(q.Str("DOB"), new[] { "dd/MM/yyyy", "dd-MM-yyyy", "yyyy-MM-dd", "MM/dd/yyyy" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out var d) ? d : (DateTime?)null;
                var docField = DocField.GetValueOrDefault(q.Int("DocumentTypeId"));
                var found = S.Rows("customers").Where(c => (int)c["StatusId"] != 1
                    && (q.Long("ContactNo") == 0 || Has(Store.Text(c["ContactNumber"]), q.Str("ContactNo")) || Has(Store.Text(c["AlternateMobileNo"]), q.Str("ContactNo")))
                    && (q.Long("CustomerId") == 0 || (long)c["CustomerId"] == q.Long("CustomerId"))
                    && (q.Str("FirstName").Trim() == "" || Has((string)c["FirstName"], q.Str("FirstName")) || Has(S.FullName(c), q.Str("FirstName")))
                    && (q.Str("LastName").Trim() == "" || Has((string)c["LastName"], q.Str("LastName")))
                    && (q.Str("Email").Trim() == "" || Has((string)c["Email"], q.Str("Email")))
                    && (q.Str("FatherName").Trim() == "" || Has((string)c["FatherName"], q.Str("FatherName")))
                    && (q.Int("EntityType", -1) < 0 || ((int?)c["EntityType"] ?? 0) == q.Int("EntityType"))
                    && (docField == null || q.Str("DocumentIdNo").Trim() == "" || string.Equals((string)c[docField], q.Str("DocumentIdNo").Trim(), StringComparison.OrdinalIgnoreCase))
                    && (dob == null || Store.Date(c["DOB"])?.Date == dob));
                return Arr(Page(found.OrderByDescending(c => (long)c["CustomerId"]), q).Select(c => new JObject
                {
                    ["CustomerId"] = c["CustomerId"], ["Name"] = S.FullName(c), ["ContactType"] = c["EntityType"] ?? 0, ["ContactNumber"] = c["ContactNumber"], ["Email"] = c["Email"],
                    ["DateOfBirth"] = c["DOB"], ["AadharCard"] = c["AadharCard"], ["DocumentType"] = docField == null ? 0 : q.Int("DocumentTypeId"),
                    ["DocumentIdNo"] = docField == null ? null : c[docField], ["CustomerStatus"] = c["StatusId"], ["City"] = c["Town"],
                    ["BranchId"] = S.Find("centres", (long?)c["CentreId"] ?? 0)?["BranchId"] ?? 0
                }));
            });
        }

        JObject ByIdentifier(string number, int type)
        {
            var f = IdField.GetValueOrDefault(type);
            return f == null || string.IsNullOrWhiteSpace(number) ? null
                : S.Rows("customers").FirstOrDefault(c => (int)c["StatusId"] != 1 && string.Equals(Store.Text(c[f])?.Trim(), number.Trim(), StringComparison.OrdinalIgnoreCase));
        }

        object SaveCustomer(JObject inp, bool update, long leadId)
        {
            JObject Answer(JObject c, string err) => new JObject { ["objCustomer"] = new JObject { ["CustomerId"] = c?["CustomerId"] ?? 0, ["FirstName"] = c?["FirstName"] ?? inp["FirstName"],
                ["LastName"] = c?["LastName"] ?? inp["LastName"], ["CreatedBy"] = Me["UserId"], ["StatusId"] = c?["StatusId"] ?? 0, ["ErrorMessage"] = err } };
            var old = update ? S.Find("customers", (long?)inp["CustomerId"] ?? 0) : null;
            if (update && old == null) return Answer(null, "Contact not found");
            if (string.IsNullOrWhiteSpace(S.FullName(inp))) return Answer(null, "Please enter the contact name");
            if (((long?)inp["ContactNumber"] ?? 0) <= 0) return Answer(null, "Please enter the contact number");
            foreach (var (type, f) in IdField.Where(x => x.Key != 1 && x.Key != 2))
                if (Store.Text(inp[f]) is string v && v.Trim() != "" && ByIdentifier(v, type) is JObject dup && dup != old)
                    return Answer(null, $"A customer with this {Regex.Replace(f, "([a-z])([A-Z])", "$1 $2")} already exists (CIF #{dup["CustomerId"]})");

            var c = (JObject)inp.DeepClone();
            var id = update ? (long)old["CustomerId"] : S.NextId("customers");
            c["CustomerId"] = id;
            // Files: photo, KYC images and the document list are kept as documents; the record keeps their ids only.
            var docs = update ? (JArray)old["lstCustomerDocuments"]?.DeepClone() ?? new JArray() : new JArray();
            foreach (var (field, type) in new[] { ("CustomerPhoto", 1), ("AadharDocData", 4), ("PANDocData", 3), ("VoterDocData", 8), ("DrivingLicenseDocData", 10), ("Form60DocData", 6) })
                if (Store.Text(c[field]) is string data && data.Length > 16)
                {
                    docs.Where(x => (int)x["DocumentTypeId"] == type).ToList().ForEach(x => x.Remove());
                    docs.Add(DocMeta(S.SaveFile(data, type == 1 ? "Photo.jpg" : $"{field}.jpg", type, id, 19)));
                    c[field] = null;
                }
            foreach (JObject d in (inp["lstCustomerDocuments"] as JArray ?? new JArray()))
            {
                var files = (d["lstUploadFile"] as JArray)?.Select(x => (string)x).Where(x => !string.IsNullOrEmpty(x)).ToList() ?? new List<string>();
                if (Store.Text(d["UploadFile"]) is string one) files.Add(one);
                if (files.Count == 0) continue;
                var first = S.SaveFile(files.Count > 1 ? Store.Pdf(files) : files[0], Store.Text(d["DocumentName"]), (int?)d["DocumentTypeId"] ?? 6, id, 19);
                docs.Where(x => (int)x["DocumentTypeId"] == ((int?)d["DocumentTypeId"] ?? 6)).ToList().ForEach(x => x.Remove());
                docs.Add(DocMeta(first));
            }
            c["lstCustomerDocuments"] = docs;
            if (update)
            {
                c["StatusId"] = old["StatusId"]; c["CreatedBy"] = old["CreatedBy"]; c["EnquiryId"] = old["EnquiryId"] ?? c["EnquiryId"];
                var repair = S.Rows("tasks").LastOrDefault(t => (int)t["EntityType"] == 8 && (long)t["EntityId"] == id && (int)t["TaskStatusId"] == 3);
                if (repair != null) { repair["TaskStatusId"] = 0; repair["TaskInitiatedOn"] = Store.Now; c["StatusId"] = 2; }
                // null = not sent; without an address line the stored address stays (the wizard shows it read-only on edit)
                var kept = string.IsNullOrEmpty(Store.Text(c["AddressLine1"])) ? AddressFields : Array.Empty<string>();
                foreach (var p in c.Properties().Where(x => x.Value.Type != JTokenType.Null && !kept.Contains(x.Name)).ToList()) old[p.Name] = p.Value;
                return Answer(old, null);
            }
            c["CreatedBy"] = Me["UserId"]; c["CreatedOn"] = Store.Now;
            S.Add("customers", c);
            c["StatusId"] = (bool?)Me["ContactApproval"] == true ? 2 : 0;
            if ((int)c["StatusId"] == 2)
                S.Add("tasks", new JObject { ["TaskTypeId"] = 11, ["WorkflowDataId"] = NextWorkflow(), ["EntityType"] = 8, ["EntityId"] = id, ["TaskStatusId"] = 0,
                    ["TaskInitiatedOn"] = Store.Now, ["QuestionSetId"] = S.Org["LeadApprovalQuestionSetId"] });
            if (S.Find("enquiries", (long?)c["EnquiryId"] ?? 0) is JObject enq) enq["CustomerId"] = id;
            if (leadId > 0 && S.Find("leads", leadId) != null)
                S.Add("leadCustomers", new JObject { ["LeadDetailId"] = leadId, ["CustomerId"] = id, ["BorrowerTypeId"] = c["LoanBorrowerTypeId"] ?? 0,
                    ["OrderTypeId"] = Applicants(leadId, (int?)c["LoanBorrowerTypeId"] ?? 0).Count() + 1, ["RelationToBorrower"] = c["RelationToBorrower"], ["GuarantorTypeId"] = c["GuarantorTypeId"] });
            return Answer(c, null);
        }

        static JObject DocMeta(JObject d) => new JObject { ["UploadDocumentId"] = d["UploadDocumentId"], ["EntityId"] = d["EntityId"], ["EntityTypeId"] = d["EntityTypeId"],
            ["DocumentName"] = d["DocumentName"], ["StatusId"] = 0, ["DocumentProofTypeId"] = 0, ["DocumentTypeId"] = d["DocumentTypeId"], ["UploadDate"] = d["UploadDate"], ["UploadedBy"] = d["UploadedBy"] };

        static readonly string[] AddressFields = { "AddressId", "AddressLine1", "AddressLine2", "Area", "Town", "Postcode", "StateId", "Landmark", "PoliceStation", "PostOfficeId", "Taluka" };
        JObject AddressOf(JObject c) => c == null ? null : Merge(Store.Pick(c, AddressFields), new JObject { ["StatusId"] = 0 });

        // The stored CustomerModal plus what the backend derives (photo URL, centres, tags, audits, notes, histories).
        JObject CustomerView(JObject c, bool details)
        {
            var id = (long)c["CustomerId"];
            var o = (JObject)c.DeepClone();
            var photo = (long?)c["lstCustomerDocuments"]?.FirstOrDefault(d => (int)d["DocumentTypeId"] == 1)?["UploadDocumentId"];
            o["PhotoURL"] = photo is long p ? S.FileUrl(p) : null;
            o["CustomerPhotoExists"] = photo != null;
            // what the backend's tables never hold as null
            foreach (var (k, v) in new (string, JToken)[] { ("CustomerDetail", new JObject()), ("LanguageId", 0), ("AddressId", 0), ("StateId", 0), ("CountryId", 0), ("EntityType", 0), ("EnquiryId", 0) })
                if ((o[k]?.Type ?? JTokenType.Null) == JTokenType.Null) o[k] = v;
            o["lstCentreNames"] = Arr(new[] { (long?)c["CentreId"] ?? 0 }.Concat((c["lstCustomerCenterIds"] ?? new JArray()).Select(x => (long)x)).Distinct()
                .Select(x => S.Name("centres", x, "CentreName")).Where(n => n != null).Select(n => new JValue(n)));
            o["lstCustomerTags"] = Arr((c["CustomerTags"] ?? new JArray()).Select(t => S.Find("tags", (long)t)).Where(t => t != null).Select(t => new JObject
                { ["CustomerTaggingId"] = t["TaggingId"], ["CustomerId"] = id, ["TaggingId"] = t["TaggingId"], ["StatusId"] = 0, ["objTagging"] = Store.Pick(t, "TaggingId", "Name") }));
            o["lstCreditBureauAudit"] = Arr(S.Where("creditAudits", "CustomerId", id));
            o["lstLeadNotes"] = Arr(S.Where("notes", "EntityId", id).Where(n => (int)n["EntityTypeId"] == 15));
            if (!details) return o;
            var fi = S.Where("fiAudits", "EntityId", id).ToList();
            JObject By(JObject a) => Store.Pick(S.Find("users", (long?)a["CreatedBy"] ?? 0), "UserId", "username");
            o["lstFieldInvestigationAudit"] = Arr(fi.Where(a => (bool)a["IsFI"]).Select(a => { var x = Store.Pick(a, "FIAuditId", "EntityId", "EntityType", "FIResult", "FIDate", "CreatedBy", "FIAuthority", "FIRemarks", "LocationInfo", "QuestionSetAnswerId", "TaskDataId"); x["objUserProfile"] = By(a); return x; }));
            o["lstTeleVerificationAudit"] = Arr(fi.Where(a => !(bool)a["IsFI"]).Select(a => new JObject { ["TVRAuditId"] = a["FIAuditId"], ["EntityId"] = id, ["EntityType"] = 19,
                ["TVRResult"] = a["FIResult"], ["TVRDate"] = a["FIDate"], ["CreatedBy"] = a["CreatedBy"], ["TVRAuthority"] = a["FIAuthority"], ["TVRRemarks"] = a["FIRemarks"],
                ["QuestionSetAnswerId"] = a["QuestionSetAnswerId"], ["TaskDataId"] = a["TaskDataId"], ["VerificationTypeId"] = 2, ["objUserProfile"] = By(a) }));
            o["lstLeadHistoryModel"] = Arr(S.Where("leadCustomers", "CustomerId", id).Select(lc => (lc, l: S.Find("leads", (long)lc["LeadDetailId"]))).Where(x => x.l != null && (int)x.l["StatusId"] != 99)
                .Select(x => new JObject { ["LeadDetailId"] = x.l["LeadDetailId"], ["LoanTypeId"] = x.l["ProductTypeId"], ["LoanNo"] = (string)x.l["LeadDetailId"], ["LoanAmount"] = x.l["LoanAmount"],
                    ["LoanStatus"] = (int)x.l["StatusId"] switch { 1 => 3, 2 => 4, 4 => 1, _ => 0 },   // FinanceStatus: pending approvals, rejected, completed, open
                    ["LeadStatus"] = x.l["StatusId"], ["CustomerTypeId"] = x.lc["BorrowerTypeId"], ["OrderType"] = x.lc["OrderTypeId"] ?? 1 }));
            if ((o["lstCustomerhistory"]?.Type ?? JTokenType.Null) == JTokenType.Null) o["lstCustomerhistory"] = new JArray();   // loans the lender booked for this customer
            return o;
        }

        // The customer as the lead applicant list shows it (ContactDetailsModel).
        JObject ContactView(JObject c)
        {
            if (c == null) return null;
            var o = CustomerView(c, false);
            o["Address"] = AddressOf(c); o["FullName"] = S.FullName(c); o["AadarCard"] = c["AadharCard"]; o["PANCard"] = c["PanCard"];
            return o;
        }
    }
}
