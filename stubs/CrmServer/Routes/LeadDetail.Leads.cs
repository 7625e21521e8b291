// Stand-in for the lender's CRM backend: LeadDetail/ lead routes (create, list, view, applicants, assets, income, collateral, other details, notes, dashboard).
using System.Globalization;
using Newtonsoft.Json.Linq;

namespace CrmServer
{
    public sealed partial class Api
    {
        void Leads()
        {
            Post("LeadDetail/SaveLeadDetails", b =>
            {
                var inp = (JObject)b;
                string err = (decimal?)inp["LoanAmount"] > 0 ? (int?)inp["LoanTenure"] > 0 ? null : "Please enter the loan tenure" : "Please enter the loan amount";
                if (!Me["OrganizationProducts"].Any(p => (int)p["ProductId"] == ((int?)inp["ProductTypeId"] ?? -1))) err ??= "The product is not enabled for this user";
                if (S.Find("users", (long?)inp["LeadOwnerId"] ?? 0) == null) err ??= "Please select a valid lead owner";
                if (err != null) return new JObject { ["ErrorMessage"] = err };
                var lead = S.Find("leads", (long?)inp["LeadDetailId"] ?? 0);
                var data = Store.Pick(inp, "ProductTypeId", "AssetDetailId", "LoanTypeId", "LoanCategoryId", "LoanSegmentId", "LoanAmount", "LoanTenure", "LeadOwnerId",
                    "LeadSourceId", "LeadSourceDetailId", "ConditionStatusId", "FollowUpOn", "OrganizationId", "CompanyRoleId", "SchemeId", "CentreId", "DealerId",
                    "LeadTags", "objLeadJSONViewModal", "SubSegmentId", "ProductCategoryId", "PurposeofLoan", "ComfortableEMI", "location");
                if (lead != null) lead.Merge(data, new JsonMergeSettings { MergeArrayHandling = MergeArrayHandling.Replace });
                else
                {
                    data["StatusId"] = 3; data["CreatedOn"] = Store.Now; data["CreatedBy"] = Me["UserId"];
                    lead = S.Add("leads", data);
                }
                var id = (long)lead["LeadDetailId"];
                var cust = (long?)inp["AppCustomerId"] ?? 0;
                if (cust > 0 && S.Find("customers", cust) != null && !S.Where("leadCustomers", "LeadDetailId", id).Any(l => (long)l["CustomerId"] == cust))
                    S.Add("leadCustomers", new JObject { ["LeadDetailId"] = id, ["CustomerId"] = cust, ["BorrowerTypeId"] = 0, ["OrderTypeId"] = 1, ["RelationToBorrower"] = 25 });
                var d = Store.Pick(lead, "LeadDetailId", "ProductTypeId", "AssetDetailId", "LoanTypeId", "LoanCategoryId", "LoanAmount", "LoanTenure", "LeadOwnerId",
                    "LeadSourceId", "LeadSourceDetailId", "FollowUpOn", "CreatedOn", "CreatedBy", "StatusId", "OrganizationId", "CompanyRoleId");
                d["ConditionStatusId"] = Store.Text(lead["ConditionStatusId"]);
                d["PrimaryBorrowerName"] = S.FullName(Borrower(id));
                d["CustomerCount"] = Applicants(id, 0).Count(); d["GuarantorCount"] = Applicants(id, 1).Count();
                return new JObject { ["LeadDetailId"] = id, ["objLeadDetail"] = d, ["CustomerId"] = cust, ["LoanTypeId"] = lead["LoanTypeId"], ["ErrorMessage"] = null };
            });

            Get("LeadDetail/GetLeadList", q => Arr(Page(S.Rows("leads").Where(l => (int)l["StatusId"] != 99 && (int)l["StatusId"] == q.Int("LeadStatusId")
                && (q.Long("intBranchId") == 0 || (long)l["CompanyRoleId"] == q.Long("intBranchId"))
                && (q.Long("intLeadOwnerId") == 0 || (long)l["LeadOwnerId"] == q.Long("intLeadOwnerId")))
                .OrderByDescending(l => (long)l["LeadDetailId"]), q).Select(LeadRow)));

            Get("LeadDetail/GetLeadViewDetails", q => S.Find("leads", q.Long("LeadDetailId")) is JObject l ? LeadView(l) : null);
            Get("LeadDetail/GetCustomersByLeadDetailId", q => Arr(S.Where("leadCustomers", "LeadDetailId", q.Long("LeadDetailId")).Select(lc =>
            {
                var o = Store.Pick(lc, "LeadCustomerId", "LeadDetailId", "BorrowerTypeId", "OrderTypeId", "RelationToBorrower", "GuarantorTypeId");
                o["BorrowerId"] = lc["CustomerId"];
                o["Customer"] = ContactView(S.Find("customers", (long)lc["CustomerId"]));
                if (S.Find("relations", (long?)lc["RelationToBorrower"] ?? -1) is JObject r) o["objRelation"] = r;
                return o;
            })));
            Get("LeadDetail/AddExistingCustomertoLead", q =>
            {
                long lead = q.Long("LeadDetailId"), cust = q.Long("CustomerId");
                if (S.Find("leads", lead) == null || S.Find("customers", cust) == null || S.Where("leadCustomers", "LeadDetailId", lead).Any(l => (long)l["CustomerId"] == cust)) return false;
                S.Add("leadCustomers", new JObject { ["LeadDetailId"] = lead, ["CustomerId"] = cust, ["BorrowerTypeId"] = q.Int("BorrowerTypeId"),
                    ["OrderTypeId"] = Applicants(lead, q.Int("BorrowerTypeId")).Count() + 1 });
                return true;
            });
            Get("LeadDetail/UpdateRelationToBorrower", q => S.Find("leadCustomers", q.Long("LeadCustomerId")) is JObject lc && (lc["RelationToBorrower"] = q.Int("RelationType")) != null);
            Get("LeadDetail/UpdateGuarantorType", q => S.Find("leadCustomers", q.Long("LeadCustomerId")) is JObject lc && (lc["GuarantorTypeId"] = q.Int("GuarantorType")) != null);
            Get("LeadDetail/DeleteLeadDetail", q => S.Find("leads", q.Long("LeadDetailId")) is JObject l && (l["StatusId"] = 99) != null);
            Get("LeadDetail/InitiateLeadDetailsForMobile", q =>
            {
                var c = S.Find("customers", q.Long("CustomerId"));
                var centre = S.Find("centres", (long?)c?["CentreId"] ?? 0);
                var branch = Me["CompanyRoles"].Select(r => (long)r["CompanyRoleId"]).OrderBy(r => r != ((long?)centre?["BranchId"] ?? 0)).First();
                var enq = S.Find("enquiries", (long?)c?["EnquiryId"] ?? 0);
                return new JObject { ["BranchId"] = branch, ["CenterId"] = centre?["CentreId"] ?? 0,
                    ["ProposedAmount"] = (decimal?)enq?["LoanAmount"] ?? Math.Round(((decimal?)c?["AnnualIncome"] ?? 0) / 2) };
            });

            // Vehicle asset
            Get("LeadDetail/GetVehicleCreationScreen", q =>
            {
                var o = S.Rows("assets").FirstOrDefault(a => (long)a["LeadDetailId"] == q.Long("LeadDetailId"))?.DeepClone() as JObject ?? new JObject { ["LeadDetailId"] = q.Long("LeadDetailId") };
                o["LoanTypeId"] = q.Int("LoanTypeId"); o["lstVehicleTypes"] = S.All("vehicleTypes"); o["lstVehicleMakes"] = S.All("vehicleMakes");
                return o;
            });
            Post("LeadDetail/SaveLoanAsset", b =>
            {
                var a = (JObject)b; var id = (long?)a["LeadDetailId"] ?? 0;
                if (S.Find("leads", id) == null) return new JObject { ["ErrorMessage"] = "Lead not found" };
                var row = Store.Pick(a, "LeadDetailId", "LoanTypeId", "VehicleTypeId", "VehicleMakeId", "VehicleClassId", "VehicleClassVariantId", "MfgYear", "OwnerName", "RegistrationNo", "DateOfReg", "InvoiceAmount");
                row["VehicleId"] = S.Rows("assets").FirstOrDefault(x => (long)x["LeadDetailId"] == id)?["VehicleId"] ?? 0;
                S.Upsert("assets", row);
                return LeadOther(S.Find("leads", id));
            });
            Get("LeadDetail/GetVehicleByRegistrationNumber", q => Arr(S.Rows("assets").Where(a => Plate(q.Str("RegistrationNumber")) != "" && Plate(a["RegistrationNo"]).Contains(Plate(q.Str("RegistrationNumber"))))));

            // Income, property, collateral
            Post("LeadDetail/SaveLoanIncome", b =>
            {
                var l = S.Find("leads", (long?)b["LeadDetailId"] ?? 0) ?? throw new Fail("Lead not found");
                var inc = (JObject)b.DeepClone();
                foreach (JObject d in (inc["lstPLAssetDocs"] as JArray ?? new JArray()).ToList())
                    if (Store.Text(d["UploadFile"]) is string f) { d["UploadDocumentId"] = S.SaveFile(f, (string)d["DocumentName"], (int?)d["DocumentTypeId"] ?? 6, (long)l["LeadDetailId"], 14)["UploadDocumentId"]; d.Remove("UploadFile"); }
                l["Income"] = inc;
                return LeadOther(l);
            });
            Post("LeadDetail/SavePropertyLoanAsset", b =>
            {
                var l = S.Find("leads", (long?)b["LeadDetailId"] ?? 0) ?? throw new Fail("Lead not found");
                var p = (JObject)b["objPropertyAssetDetail"]?.DeepClone() ?? throw new Fail("Property details missing");
                foreach (JObject d in (p["lstUploadedDocuments"] as JArray ?? new JArray()))
                    if (Store.Text(d["UploadFile"]) is string f) { d["UploadDocumentId"] = S.SaveFile(f, (string)d["DocumentName"], (int?)d["DocumentTypeId"] ?? 6, (long)l["LeadDetailId"], 14)["UploadDocumentId"]; d.Remove("UploadFile"); }
                l["Property"] = p;
                return LeadOther(l);
            });
            Post("LeadDetail/AddorUpdateCollateral", b => S.Find("leads", (long?)b["LeadDetailId"] ?? 0) == null ? throw new Fail("Lead not found")
                : S.Upsert("collaterals", (JObject)b.DeepClone())["CollateralId"]);
            string[] collateralTypes = { "Property", "Insurance", "Third Party Guarantee", "Debtors", "PMME", "Mutual Funds", "FD", "Bonds", "Shares" };
            Get("LeadDetail/GetListOfCollateralsByLeadDetailId", q => Arr(S.Where("collaterals", "LeadDetailId", q.Long("LeadDetailId")).Select(c => Merge(c, new JObject
            {   // as the lender's API: the details decrypted, with the owner and the type and category names
                ["DecrCollateralDetails"] = c["objCollateralDetails"], ["Name"] = c["objCollateralDetails"]?["OwnerName"],
                ["CollateralTypeName"] = collateralTypes.ElementAtOrDefault(((int?)c["CollateralTypeId"] ?? 0) - 1),
                ["CategoryTypeName"] = S.Name("collateralCategories", (long?)c["CollateralCategoryTypeId"] ?? 0, "Name")
            }))));

            // Other details (UDF form) and submission for approval
            Get("LeadDetail/GetUDFFormJsonData", q =>
            {
                bool Fits(JToken v, long want) => v == null || v.Type == JTokenType.Null || (long)v == want;
                var f = S.Rows("udfForms").FirstOrDefault(x => (int)x["FormTypeId"] == q.Int("FormTypeId") && Fits(x["ProductTypeId"], q.Long("ProductTypeId"))
                    && Fits(x["LoanTypeId"], q.Long("LoanTypeId")) && Fits(x["LoanSegmentId"], q.Long("LoanSegmentId")));
                if (f == null) return null;
                var o = Store.Pick(f, "EntityUDFFormId", "FormName", "FormTypeId", "ProductTypeId", "LoanTypeId", "LoanSegmentId", "OrganizationId");
                o["ProductTypeId"] ??= q.Long("ProductTypeId");
                o["JsonData"] = new JArray(f["Fields"].Select(x => Merge((JObject)x, new JObject { ["EntityUDFFormId"] = f["EntityUDFFormId"] }))).ToString(Newtonsoft.Json.Formatting.None);
                o["EntityId"] = q.Long("LeadDetailId");
                if (S.Find("leads", q.Long("LeadDetailId"))?["entityUDF"] is JObject u)
                {
                    var e = (JObject)u.DeepClone();
                    e["EntityUDFId"] = q.Long("LeadDetailId"); e["EntityUDFFormId"] = f["EntityUDFFormId"];
                    e["UDF13"] = new JObject(u.Properties().Where(p => p.Name.StartsWith("UDF") && p.Value.Type != JTokenType.Null)).ToString(Newtonsoft.Json.Formatting.None);
                    o["objEntityUDF"] = e;
                }
                return o;
            });
            Post("LeadDetail/AddLeadOtherDetails", b =>
            {
                var l = S.Find("leads", (long?)b["LeadDetailId"] ?? 0) ?? throw new Fail("Lead not found");
                var u = new JObject(((JObject)b["entityUDF"] ?? new JObject()).Properties().Where(p => p.Name.StartsWith("UDF") && p.Value.Type != JTokenType.Null));
                l["entityUDF"] = u;
                if ((bool?)b["isSubmit"] == true)
                {
                    var form = S.Find("udfForms", (long?)b["entityUDF"]?["EntityUDFFormId"] ?? 0)?["Fields"];
                    var missing = form?.FirstOrDefault(f => (int?)f["IsRequired"] == 0 && string.IsNullOrWhiteSpace((string)u[(string)f["UDFType"]]));
                    if (missing != null) throw new Fail($"{missing["Label"]} is required");
                    var repair = S.Rows("tasks").FirstOrDefault(t => (int)t["EntityType"] == 7 && (long)t["EntityId"] == (long)l["LeadDetailId"] && (int)t["TaskStatusId"] == 3);
                    if (repair != null) { repair["TaskStatusId"] = 0; repair["TaskInitiatedOn"] = Store.Now; }
                    else if (!S.Rows("tasks").Any(t => (int)t["TaskTypeId"] == 11 && (int)t["EntityType"] == 7 && (long)t["EntityId"] == (long)l["LeadDetailId"] && (int)t["TaskStatusId"] == 0))
                        S.Add("tasks", new JObject { ["TaskTypeId"] = 11, ["WorkflowDataId"] = NextWorkflow(), ["EntityType"] = 7, ["EntityId"] = l["LeadDetailId"], ["TaskStatusId"] = 0,
                            ["TaskInitiatedOn"] = Store.Now, ["QuestionSetId"] = S.Org["LeadApprovalQuestionSetId"] });
                    l["StatusId"] = 1;
                }
                return l["LeadDetailId"];
            });

            // Business references (buyers, suppliers, personal references)
            Get("LeadDetail/GetLeadDetailReferences", q => Arr(S.Where("references", "LeadDetailId", q.Long("LeadDetailId"))
                .Where(r => q.Int("ReferenceType") == 0 || (int)r["ReferenceType"] == q.Int("ReferenceType"))));
            Post("LeadDetail/SaveBusinessDetailData", b =>
            {
                if (S.Find("leads", (long?)b["LeadDetailId"] ?? 0) == null) return false;
                var r = Store.Pick((JObject)b, "LeadReferenceId", "LeadDetailId", "Order", "DataJSON", "StatusId", "ReferenceType");
                r["objLeadDetailReferenceBuyerPayload"] = b["BuyerData"]; r["objLeadDetailReferenceSupplierPayload"] = b["SupplierData"]; r["objLeadDetailReferencePersonalPayload"] = b["PersonalData"];
                if (r["objLeadDetailReferencePersonalPayload"] is JObject p) p["PersonalVerification"] = (int?)p["PersonalVerification"] ?? 0;   // a column that is never null
                r["Name"] = Store.Text(b["Name"]) ?? Store.Text(b["BuyerData"]?["NameofBuyer"]) ?? Store.Text(b["SupplierData"]?["NameofSupplier"]) ?? Store.Text(b["PersonalData"]?["NameofPersonalReference"]);
                S.Upsert("references", r);
                return true;
            });
            Get("LeadDetail/DeleteBusinessDetailDataById", q => S.Find("references", q.Long("Id")) is JObject r && S.All("references").Remove(r));

            // Notes
            Post("LeadDetail/SaveContactNotes", b =>
            {
                if (string.IsNullOrWhiteSpace(Store.Text(b["NoteInfo"]))) return "Invalid Note";
                if (((long?)b["EntityId"] ?? 0) <= 0) return false;
                var n = Store.Pick((JObject)b, "EntityId", "EntityTypeId", "NoteTypeId", "NoteInfo", "FollowUpOn", "FollowUpBy", "location");
                n["CreatedOn"] = DateTime.Now.ToString("yyyy-MM-dd"); n["CreatedBy"] = Me["UserId"]; n["UserName"] = Me["fullname"];
                n["FollowUpOn"] ??= n["CreatedOn"];
                S.Add("notes", n);
                return true;
            });
            Get("LeadDetail/GetNotesById", q => Arr(S.Where("notes", "EntityId", q.Long("Id")).Where(n => (int)n["EntityTypeId"] == q.Int("EntityTypeId")).OrderByDescending(n => (long)n["LeadNoteId"])));

            Get("LeadDetail/GetDashBoardAPIsForCRM", q =>
            {
                var leads = S.Rows("leads").Where(l => (int)l["StatusId"] != 99).ToList();
                return new JObject
                {
                    ["lstLeadStatusCount"] = Arr(((JObject)S.Data["leadStatuses"]).Properties().Select(p => new JObject
                        { ["_LeadStatus"] = int.Parse(p.Name), ["LeadStatusType"] = p.Value, ["LeadCount"] = leads.Count(l => (int)l["StatusId"] == int.Parse(p.Name)) })),
                    ["lstLeadCountByArea"] = Arr(leads.Select(l => Borrower((long)l["LeadDetailId"])).Where(c => c != null).GroupBy(c => ((string)c["Area"], (string)c["Town"]))
                        .Select(g => new JObject { ["Area"] = g.Key.Item1, ["City"] = g.Key.Item2, ["LeadCount"] = g.Count() })),
                    ["lstLeadDealsClosedByMonth"] = Arr(leads.Where(l => (int)l["StatusId"] == 4).Select(l => Store.Date(l["CreatedOn"]) ?? DateTime.Today).GroupBy(d => (d.Year, d.Month))
                        .OrderBy(g => g.Key).Select(g => new JObject { ["DateMonth"] = g.Key.Month.ToString(), ["DateYear"] = g.Key.Year, ["LeadCount"] = g.Count() }))
                };
            });
        }

        static string Plate(JToken t) => new string(((string)t ?? "").Where(char.IsLetterOrDigit).ToArray()).ToUpperInvariant();
        long NextWorkflow() => S.Rows("tasks").Select(t => (long)t["WorkflowDataId"]).DefaultIfEmpty(7000).Max() + 1;
        IEnumerable<JObject> Applicants(long lead, int type) => S.Where("leadCustomers", "LeadDetailId", lead).Where(l => (int)l["BorrowerTypeId"] == type).OrderBy(l => (int?)l["OrderTypeId"] ?? 0);
        JObject Borrower(long lead) => Applicants(lead, 0).Select(l => S.Find("customers", (long)l["CustomerId"])).FirstOrDefault();

        JObject LeadRow(JObject l)
        {
            var id = (long)l["LeadDetailId"];
            var o = Store.Pick(l, "LeadDetailId", "ProductTypeId", "LeadSourceId", "ConditionStatusId", "LoanTypeId", "StatusId", "CreatedOn", "Comments");
            o["IndexNo"] = id; o["PrimaryBorrowerName"] = S.FullName(Borrower(id));
            o["LeadOwnerName"] = S.Name("users", (long)l["LeadOwnerId"], "fullname"); o["CreatedBy"] = S.Name("users", (long?)l["CreatedBy"] ?? 0, "fullname");
            o["CAMCount"] = S.Where("camData", "LeadDetailId", id).Count(); o["ProposalCount"] = 0; o["IsLeadDeleteEnabled"] = (int)l["StatusId"] == 3;
            return o;
        }

        JObject LeadOther(JObject l) => new JObject { ["objLeadDetail"] = Store.Pick(l, "LeadDetailId", "ProductTypeId", "AssetDetailId", "LoanTypeId", "LoanCategoryId",
            "LoanAmount", "LoanTenure", "LeadOwnerId", "LeadSourceId", "LeadSourceDetailId", "LoanSegmentId"), ["ErrorMessage"] = null };

        JObject LeadView(JObject l)
        {
            var id = (long)l["LeadDetailId"];
            var d = Store.Pick(l, "LeadDetailId", "ProductTypeId", "LoanCategoryId", "LoanAmount", "LoanTenure", "ConditionStatusId", "LeadSourceId", "FollowUpOn",
                "LoanTypeId", "LoanSegmentId", "ProductCategoryId", "PurposeofLoan");
            d["LoanSubSegmentId"] = l["SubSegmentId"]; d["LeadStatusId"] = l["StatusId"];
            d["Branch"] = S.Name("branches", (long?)l["CompanyRoleId"] ?? 0, "RoleName"); d["LeadOwner"] = S.Name("users", (long?)l["LeadOwnerId"] ?? 0, "fullname");
            d["LeadSourceName"] = S.Name("sources", (long?)l["LeadSourceDetailId"] ?? 0, "Name"); d["SchemeName"] = S.Name("schemes", (long?)l["SchemeId"] ?? 0, "SchemeName");
            d["CentreName"] = S.Name("centres", (long?)l["CentreId"] ?? 0, "CentreName"); d["DealerName"] = S.Name("dealers", (long?)l["DealerId"] ?? 0, "ContactName");
            d["lstNotes"] = Arr(S.Where("notes", "EntityId", id).Where(n => (int)n["EntityTypeId"] == 14));
            d["LeadDetailTaggings"] = Arr((l["LeadTags"] ?? new JArray()).Select(t => S.Find("tags", (long)t)).Where(t => t != null).Select(t => new JObject
                { ["LeadTaggingId"] = t["TaggingId"], ["LeadDetailId"] = id, ["TaggingId"] = t["TaggingId"], ["StatusId"] = 0, ["objTagging"] = Store.Pick(t, "TaggingId", "Name") }));
            JObject App(JObject lc)
            {
                var c = S.Find("customers", (long)lc["CustomerId"]);
                return new JObject { ["CIFID"] = lc["CustomerId"], ["LeadCustomerId"] = lc["LeadCustomerId"], ["Name"] = S.FullName(c), ["BorrowerTypeId"] = lc["BorrowerTypeId"],
                    ["OrderTypeId"] = lc["OrderTypeId"] ?? 1, ["RelationToBorrower"] = S.Name("relations", (long?)lc["RelationToBorrower"] ?? -1, "RelationName"),
                    ["Address"] = AddressOf(c), ["MobileNumber"] = Store.Text(c?["ContactNumber"]) };
            }
            var o = new JObject { ["objLeadDetailForAPP"] = d, ["lstLeadCustomerForApp"] = Arr(Applicants(id, 0).Select(App)), ["lstLeadGuarantorForApp"] = Arr(Applicants(id, 1).Select(App)) };
            if (S.Rows("assets").FirstOrDefault(a => (long)a["LeadDetailId"] == id) is JObject v)
                o["objLeadVehicleForApp"] = new JObject { ["VehicleId"] = v["VehicleId"], ["RegistrationNo"] = v["RegistrationNo"], ["OwnerName"] = v["OwnerName"], ["MfgYear"] = v["MfgYear"],
                    ["VehicleType"] = S.Name("vehicleTypes", (long?)v["VehicleTypeId"] ?? 0, "Description"), ["VehicleMakeName"] = S.Name("vehicleMakes", (long?)v["VehicleMakeId"] ?? 0, "MakeName"),
                    ["VehicleClass"] = S.Name("vehicleClasses", (long?)v["VehicleClassId"] ?? 0, "ClassName"), ["VehicleVariant"] = S.Name("vehicleVariants", (long?)v["VehicleClassVariantId"] ?? 0, "VariantName"),
                    ["InvoiceAmount"] = v["InvoiceAmount"] ?? 0, ["DateOfReg"] = v["DateOfReg"], ["CreatedBy"] = S.Name("users", (long?)l["CreatedBy"] ?? 0, "fullname") };
            o["lstLeadWFHistory"] = Arr(S.Rows("tasks").Where(t => (int)t["EntityType"] == 7 && (long)t["EntityId"] == id).Select(t => new JObject
            {
                ["TaskOrderId"] = t["TaskDataId"], ["TaskTypeId"] = t["TaskTypeId"], ["TaskDesc"] = S.Data["taskTypes"][(string)t["TaskTypeId"]], ["TaskStatusId"] = t["TaskStatusId"],
                ["TaskApprovedBy"] = t["ApprovedBy"], ["TaskApprovedOn"] = t["ApprovedOn"], ["TaskRemarks"] = t["Comments"], ["TaskInitiatedOn"] = t["TaskInitiatedOn"],
                ["LeadInitiatedDate"] = l["CreatedOn"], ["LeadCreatedBy"] = S.Name("users", (long?)l["CreatedBy"] ?? 0, "fullname"),
                ["TAT"] = $"{((Store.Date(t["ApprovedOn"]) ?? DateTime.Now) - (Store.Date(t["TaskInitiatedOn"]) ?? DateTime.Now)).Days} days"
            }));
            if (l["Income"] is JObject inc)
                o["objPLAssetDetail"] = Merge(Store.Pick(inc, "EmploymentType", "PLSalaryBorrower", "PLOrganizationBorrower", "objPLAssetOtherInfo"),
                    new JObject { ["PLAssetDetailId"] = id, ["OrganizationId"] = S.Org["OrganizationId"], ["CreatedBy"] = l["CreatedBy"], ["CreatedDate"] = l["CreatedOn"], ["StatusId"] = 0 });
            return o;
        }
    }
}
