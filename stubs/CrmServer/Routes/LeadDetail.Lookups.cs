// Stand-in for the lender's CRM backend: LeadDetail/ master-data look-ups (loan types, sources, owners, schemes, pin codes, banks, question sets, forms...).
using Newtonsoft.Json.Linq;

namespace CrmServer
{
    public sealed partial class Api
    {
        void Lookups()
        {
            Get("LeadDetail/GetLoanTypesByProductType1", q => new JObject
            {
                ["lstLoanTypes"] = Dict(S.Where("loanTypes", "ProductTypeId", q.Long("ProductTypeId")).Select(l => ((object)(int)l["LoanTypeId"], (string)l["Name"]))),
                ["lstSegments"] = Arr(S.Where("segments", "ProductTypeId", q.Long("ProductTypeId")))
            });
            Get("LeadDetail/GetSourceNamesForSource", q => Dict(S.Where("sources", "LeadSourceId", q.Long("LeadSourceId"))
                .Where(s => (long)s["BranchId"] == 0 || q.Long("branchId") == 0 || (long)s["BranchId"] == q.Long("branchId"))
                .Select(s => ((object)(long)s["LeadSourceDetailId"], (string)s["Name"]))));
            Get("LeadDetail/GetLeadOwners", q => Dict(S.Rows("users")
                .Where(u => q.Long("branchId") == 0 || u["CompanyRoles"].Any(r => (long)r["CompanyRoleId"] == q.Long("branchId")))
                .Select(u => ((object)(long)u["UserId"], (string)u["fullname"]))));
            Get("LeadDetail/GetAllRelationsByOrgId", q => Arr(S.Rows("relations").Select(r => Merge(r, new JObject { ["StatusId"] = 0, ["OrganizationId"] = S.Org["OrganizationId"], ["SystemDefined"] = 1 }))));
            Get("LeadDetail/GetCollateralCategoryTypes", q => Dict(new[] { ((object)0, "--Select--") }
                .Concat(S.Where("collateralCategories", "CollateralTypeId", q.Long("CollateralTypeId")).Select(c => ((object)(long)c["Id"], (string)c["Name"])))));
            Get("LeadDetail/GetAllQuestionsByQuestionSetID", q => S.Find("questionSets", q.Long("questionSetId"))?["Questions"] ?? new JArray());
            Get("LeadDetail/GetQuestionSetById", q => S.Find("questionSets", q.Long("questionSetId")));
            Get("LeadDetail/GetEnquirySettings", q => Arr(S.Rows("enquirySettings").Where(e => (long)e["ProductTypeId"] == q.Long("ProductTypeId")
                && (long)e["LoanTypeId"] == q.Long("LoanTypeId") && (long)e["LoanSegmentId"] == q.Long("LoanSegmentId") && (long)e["OrganizationId"] == q.Long("OrganizationId"))));
            Get("LeadDetail/GetEnquirySettingsConfig", q => Arr(S.Where("enquirySettings", "OrganizationId", q.Long("organizationId"))));
            Get("LeadDetail/GetTags", q => Arr(S.Where("tags", "EntityTypeId", q.Long("EntityType"))
                .Select(t => Merge(t, new JObject { ["OrganizationId"] = S.Org["OrganizationId"], ["TaggingTypeId"] = 2, ["SystemGenerated"] = 0, ["StatusId"] = 0 }))));
            Get("LeadDetail/GetSchemeTypesByProductType", q => Arr(S.Where("schemes", "ProductTypeId", q.Long("ProductTypeId"))
                .Where(s => (long)s["BranchId"] == 0 || (long)s["BranchId"] == q.Long("BranchId")).Select(s => Store.Pick(s, "SchemeId", "SchemeName", "ProductTypeId"))));
            Get("LeadDetail/IsHolidayMenuinLeadDetailEnabled", q => (bool?)S.Find("schemes", q.Long("SchemeId"))?["HolidayManagement"] ?? false);
            Get("LeadDetail/GetDealerByBranchId", q => Arr(S.Where("dealers", "BranchId", q.Long("BranchId")).Select(d => Store.Pick(d, "ContactId", "ContactName"))));
            Get("LeadDetail/GetPurposeOfLoanByOrgId", q => Arr(S.Rows("purposes")));
            Get("LeadDetail/GetLoanSubSegmentsBySegmentId", q => Arr(S.Where("subSegments", "LoanSegmentId", q.Long("LoanSegmentId"))));
            Get("LeadDetail/GetProductCategoryByOrgId", q => Arr(S.Rows("productCategories")));
            Get("LeadDetail/GetInsuranceCompaniesByOrganization", q => Arr(S.Rows("insuranceCompanies").Select(i => Merge(i, new JObject { ["StatusId"] = 0, ["OrganizationId"] = S.Org["OrganizationId"] }))));
            Get("LeadDetail/GetCustomerGuarrantorLimit", q => Store.Pick(S.Org, "CustomerLimit", "GuarrantorLimit"));
            Get("LeadDetail/GetRegExValidators", q => S.Data["regexValidators"]);
            Get("LeadDetail/GetAllUploadDocumentTypesByProductId", q => Arr(S.Where("documentTypes", "ProductId", q.Long("ProdId")).Select(d => new JObject
            {
                ["UploadDocumentTypesByProductId"] = d["UploadDocumentTypesByProductId"], ["DocumentTypeId"] = d["DocumentTypeId"], ["ProductId"] = d["ProductId"],
                ["OrganizationId"] = S.Org["OrganizationId"], ["StatusId"] = 0, ["IsCustomer"] = false,
                ["UploadDocumentTypes"] = new JObject { ["UploadDocumentTypeId"] = d["DocumentTypeId"], ["DocumentName"] = d["DocumentName"], ["Description"] = d["DocumentName"] }
            })));

            // Pin codes: one "areas" record per area, with its town, state and post office.
            Get("LeadDetail/GetAddressByPinCode", q => Arr(S.Where("areas", "Pincode", q.Long("Pincode")).Select(a => Store.Pick(a, "AreaName", "Ward", "Town", "State", "PostOfficeId", "PostOfficeName"))));
            Get("LeadDetail/GetPostofficeByPinCode", q => Arr(S.Where("areas", "Pincode", q.Long("Pincode")).GroupBy(a => (long)a["PostOfficeId"]).Select(g => new JObject
                { ["PostOfficeId"] = g.Key, ["PostOfficeName"] = g.First()["PostOfficeName"], ["PinCode"] = g.First()["Pincode"], ["OrganizationId"] = S.Org["OrganizationId"] })));
            Get("LeadDetail/GetAllCountryAddresses", q => Arr(S.Where("countryAddresses", "OrganizationId", q.Long("OrganizationId")).Select(c =>
            {
                var o = Store.Pick(c, "CountryAddressId", "CountryId", "OrganizationId", "StatusId");
                o["AddressJSONData"] = c["Fields"].ToString(Newtonsoft.Json.Formatting.None);
                return o;
            })));
            Get("LeadDetail/GetAllAreaOrgs", q =>
            {
                var areas = S.Rows("areas");
                if (q.Int("Countryid", -1) >= 0)
                    return Arr((q.Int("Countryid") == 0 ? areas : Enumerable.Empty<JObject>()).GroupBy(a => (long)a["StateId"]).Select(g => AddrDdl(g.Key, (string)g.First()["State"])));
                if (q.Int("Stateid", -1) >= 0)
                    return Arr(S.Where("areas", "StateId", q.Long("Stateid")).Select(a => (string)a["Town"]).Distinct().Select(t => AddrDdl(t, t)));
                return Arr(areas.Where(a => string.Equals((string)a["Town"], q.Str("Town"), StringComparison.OrdinalIgnoreCase)).Select(a => AddrDdl(a["AreaId"], (string)a["AreaName"])));
            });

            // Banks: search by IFSC, bank or branch name.
            Get("LeadDetail/GetAllBankDetailsByText", q => Arr(S.Rows("bankDetails").Where(b => Has((string)b["IFSCCode"], q.Str("SearchText"))
                || Has((string)b["BankName"], q.Str("SearchText")) || Has((string)b["BranchName"], q.Str("SearchText"))).Select(BankDetails)));
            Get("LeadDetail/GetBankDetailsByBankDetailID", q => S.Find("bankDetails", q.Long("BankDetailId")) is JObject b
                ? new JObject { ["BankId"] = b["BankId"], ["BankName"] = b["BankName"], ["OrganizationId"] = S.Org["OrganizationId"], ["objBankDetails"] = BankDetails(b) } : null);

            Get("LeadDetail/GetQuestionSetDataByAnswerID", q => S.Find("answers", q.Long("questionAnswerId")));
            Get("LeadDetail/GetSegmentByLeadDetailId", q => new JValue((string)S.Find("segments", (long?)S.Find("leads", q.Long("Id"))?["LoanSegmentId"] ?? 0)?["SubLoanType"] ?? ""));
        }

        static JObject AddrDdl(object id, string name) => new JObject { ["Id"] = Convert.ToString(id), ["Name"] = name };
        static JObject Merge(JObject a, JObject b) { var o = (JObject)a.DeepClone(); o.Merge(b); return o; }
        JObject BankDetails(JObject b) => Merge(b, new JObject { ["BankNameDisplay"] = $"{b["BankName"]} - {b["BranchName"]} ({b["IFSCCode"]})" });
    }
}
