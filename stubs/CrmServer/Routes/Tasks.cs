// Stand-in for the lender's CRM backend: workflow tasks (LeadDetail/ task lists, approvals, FI/TVR, bulk documents, bank update) and Workflow/ (penny drop, PDD tasks).
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace CrmServer
{
    public sealed partial class Api
    {
        IEnumerable<JObject> Pending(Func<JObject, bool> f) => S.Rows("tasks").Where(t => (int)t["TaskStatusId"] == 0 && f(t)).OrderByDescending(t => (long)t["TaskDataId"]);
        int EntityType(string v) => int.TryParse(v, out var i) ? i : (int?)S.Data["entityTypes"][v] ?? -1;

        void Tasks()
        {
            Get("LeadDetail/GetPendingTaskListByType", q => Arr(Page(Pending(t => (int)t["EntityType"] == EntityType(q.Str("workflowDataEntityType"))), q).Select(TaskView)));
            Get("LeadDetail/GetPendingTaskListByTypeCategory", q => Arr(Pending(t => (int)t["EntityType"] == EntityType(q.Str("workflowDataEntityType")) && (int)t["TaskTypeId"] == q.Int("TaskTypeid")).Select(TaskView)));
            Get("LeadDetail/GetBulkDocData", q => Arr(Pending(t => (int)t["TaskTypeId"] == 49).Select(TaskView)));
            Get("LeadDetail/GetCustomerBankUpdateTasksData", q => Arr(Pending(t => (int)t["TaskTypeId"] == 44).Select(TaskView)));
            Get("LeadDetail/GetPendingTaskListTileCount", q => Arr(Pending(t => (int)t["TaskTypeId"] is 11 or 21 or 102).GroupBy(t => (int)t["EntityType"]).Select(g => new JObject
                { ["WorkflowTypeId"] = g.Key, ["WorkflowDesc"] = S.Data["workflows"][g.Key.ToString()], ["Count"] = g.Count(), ["WorkflowDataEntityType"] = g.Key })));
            Get("LeadDetail/GetCountofTasks", q => new JObject
            {
                ["LeadPending"] = S.Rows("leads").Count(l => (int)l["StatusId"] == 1), ["LeadRepair"] = S.Rows("leads").Count(l => (int)l["StatusId"] == 5),
                ["ContactPending"] = S.Rows("customers").Count(c => (int)c["StatusId"] == 2), ["ContactRepair"] = S.Rows("customers").Count(c => (int)c["StatusId"] == 3),
                ["TaskInprogressCount"] = Pending(t => true).Count(), ["TaskRepairCount"] = S.Rows("tasks").Count(t => (int)t["TaskStatusId"] == 3)
            });

            // Approval with questionnaire and documents
            Get("LeadDetail/GetApprovalWithoutCETask", q =>
            {
                var t = Pending(x => (long)x["WorkflowDataId"] == q.Long("WorkflowDataId") && ((int?)x["TaskId"] ?? (int)x["TaskTypeId"]) == q.Int("TaskId")).FirstOrDefault();
                if (t == null) return null;
                var qs = (JObject)S.Find("questionSets", (long?)t["QuestionSetId"] ?? 0)?.DeepClone() ?? new JObject { ["QuestionSetsId"] = 0, ["Questions"] = new JArray() };
                var ans = S.Find("answers", (long?)t["QuestionSetAnswerId"] ?? 0);
                qs["QuestionSetAnswer"] = ans;
                return new JObject { ["TaskDataId"] = t["TaskDataId"], ["TaskId"] = t["TaskId"] ?? t["TaskTypeId"], ["WorkflowDataId"] = t["WorkflowDataId"], ["QuestionSetModel"] = qs,
                    ["ApprovalTypeId"] = 0, ["Comments"] = t["Comments"], ["QuestionSetAnswer"] = ans, ["QuestionSetTaskNumber"] = 1, ["lstTaskDocuments"] = t["lstTaskDocuments"] ?? new JArray() };
            });
            Post("LeadDetail/ApprovalTaskPostWithoutCE", b =>
            {
                var t = S.Find("tasks", (long?)b["TaskDataId"] ?? 0);
                var status = (int?)b["ApprovalTypeId"] ?? 0;
                if (t == null || (int)t["TaskStatusId"] != 0 || status is < 1 or > 3) return false;
                var sent = (b["lstTaskDocuments"] as JArray ?? new JArray()).Cast<JObject>().ToList();
                bool Given(JObject d) => Store.Text(d["UploadFile"]) != null || (d["lstUploadFile"] as JArray)?.Count > 0 || (d["lstTempUploadDTO"] as JArray)?.Count > 0;
                if (status == 1 && (t["lstTaskDocuments"] ?? new JArray()).Any(req => (string)req["IsDocumentMandatory"] == "Yes"
                    && !sent.Any(d => (string)d["DocumentType"] == (string)req["DocumentType"] && Given(d)))) return false;
                foreach (var d in sent) { if (((long?)d["MemberId"] ?? 0) == 0) d["MemberId"] = t["EntityId"]; d["TaskId"] = t["TaskDataId"]; }
                SaveTaskDocs(new JArray(sent));
                if (b["QuestionSetAnswer"]?["QuestionAnswers"] is JArray qa && qa.Count > 0)
                    t["QuestionSetAnswerId"] = SaveAnswers((long)t["EntityId"], (int)t["EntityType"], (long?)b["QuestionSetAnswer"]["QuestionSetsId"] ?? 0, qa)["QuestionSetAnswerId"];
                CloseTask(t, status, Store.Text(b["Comments"]));
                return true;
            });

            // Field investigation and tele-verification of a lead's applicants
            Get("LeadDetail/GetCustomersForFieldTVRInvestigation", q => Arr(S.Find("tasks", q.Long("TaskDataId")) is JObject t ? FIList(t) : Enumerable.Empty<JObject>()));
            Post("LeadDetail/SaveCustomerFieldInvestigation", b =>
            {
                var t = S.Find("tasks", (long?)b["TaskDataId"] ?? 0) ?? throw new Fail("Task not found");
                if (((int?)b["FIResult"] ?? 0) == 0) throw new Fail("Please select the result");
                var cust = (long)b["CustomerId"]; var isFi = (int)t["TaskTypeId"] == 22;
                var audit = S.Rows("fiAudits").FirstOrDefault(a => (long)a["TaskDataId"] == (long)t["TaskDataId"] && (long)a["EntityId"] == cust) ?? S.Add("fiAudits", new JObject());
                foreach (var f in (b["FIDocs"] as JArray ?? new JArray()).Select(x => (string)x).Where(x => !string.IsNullOrEmpty(x)))
                    S.SaveFile(f, isFi ? "FI.jpg" : "TVR.jpg", 6, cust, 19);
                audit.Merge(new JObject
                {
                    ["EntityId"] = cust, ["EntityType"] = b["EntityType"] ?? 0, ["FIResult"] = b["FIResult"], ["FIDate"] = Store.Text(b["FIDate"]) ?? Store.Now, ["CreatedBy"] = Me["UserId"],
                    ["FIAuthority"] = Me["fullname"], ["FIRemarks"] = b["FIRemarks"], ["LocationInfo"] = b["LocationInfo"], ["TaskDataId"] = t["TaskDataId"], ["IsFI"] = isFi,
                    ["QuestionSetAnswerId"] = b["QuestionAns"] is JArray qa && qa.Count > 0 ? SaveAnswers(cust, 19, (long?)b["QuestionSetId"] ?? 0, qa)["QuestionSetAnswerId"] : null
                });
                return audit["FIAuditId"];
            });

            // Bulk documents of a lead's applicants; customer bank-account update
            Get("LeadDetail/GetBulkDocumentByEntityId", q => Arr((q.Int("EntityType") == 7 ? S.Where("leadCustomers", "LeadDetailId", q.Long("EntityId")).Select(l => (long)l["CustomerId"]) : new[] { q.Long("EntityId") })
                .Select(id => S.Find("customers", id)).Where(c => c != null).Select(c => new JObject { ["CustomerId"] = c["CustomerId"], ["MemberName"] = S.FullName(c),
                    ["ContactNumber"] = Store.Text(c["ContactNumber"]), ["GenderName"] = (int?)c["Gender"] == 1 ? "Female" : "Male", ["strCustomerId"] = $"# {c["CustomerId"]}" })));
            Get("LeadDetail/GetCustomerBankModelByEntityId", q =>
            {
                var t = S.Find("tasks", q.Long("taskDataId")); var c = S.Find("customers", q.Long("EntityId"));
                if (t == null || c == null) return null;
                var bank = (JObject)t["Bank"] ?? new JObject(); var bd = S.Find("bankDetails", (long?)bank["BankDetailId"] ?? 0);
                return new JObject
                {
                    ["TaskDataId"] = t["TaskDataId"], ["CustomerId"] = c["CustomerId"], ["MemberName"] = S.FullName(c), ["ContactNumber"] = Store.Text(c["ContactNumber"]),
                    ["GenderName"] = (int?)c["Gender"] == 1 ? "Female" : "Male", ["strCustomerId"] = $"# {c["CustomerId"]}", ["AccountType"] = bank["AccountType"] ?? 0,
                    ["AccountNo"] = bank["AccountNo"], ["BankAccountName"] = bank["BankAccountName"], ["BankId"] = bd?["BankId"] ?? 0, ["BankDetailId"] = bd?["BankDetailId"],
                    ["BranchName"] = bd?["BranchName"], ["IFSCCode"] = bd?["IFSCCode"], ["lstBankDetailViewModel"] = bd == null ? new JArray() : new JArray(BankDetails(bd)),
                    ["PennyDropSettingData"] = S.Org["PennyDropSetting"]
                };
            });
            Post("LeadDetail/ApprovalCustomerBankUpdateTask", b =>
            {
                var t = S.Find("tasks", (long?)b["TaskDataId"] ?? 0); var c = S.Find("customers", (long?)b["CustomerId"] ?? 0);
                var bd = S.Rows("bankDetails").FirstOrDefault(x => string.Equals((string)x["IFSCCode"], Store.Text(b["IFSCCode"]), StringComparison.OrdinalIgnoreCase));
                if (t == null || c == null || bd == null || (int)t["TaskStatusId"] != 0 || !Regex.IsMatch(Store.Text(b["AccountNo"]) ?? "", "^[0-9]{9,18}$")) return false;
                c["BankDetailId"] = bd["BankDetailId"]; c["BankNo"] = b["AccountNo"]; c["BankAccountType"] = b["AccountType"]; c["BankAccountName"] = b["BankAccountName"];
                CloseTask(t, 1, "Bank details updated");
                return true;
            });
        }

        void Workflow()
        {
            // "Penny drop": the IFSC must be a known branch, the account number well formed and the name that of the task's customer.
            Post("Workflow/VerifyCustomerBankAccount", b =>
            {
                var t = S.Find("tasks", (long?)b["TaskDataId"] ?? 0); var c = S.Find("customers", (long?)t?["EntityId"] ?? 0);
                var name = Store.Text(b["BeneficiaryName"]) ?? "";
                bool ok = S.Rows("bankDetails").Any(x => string.Equals((string)x["IFSCCode"], Store.Text(b["IFSCCode"]), StringComparison.OrdinalIgnoreCase))
                    && Regex.IsMatch(Store.Text(b["BeneficiaryAccountNo"]) ?? "", "^[0-9]{9,18}$") && c != null && Has(name, (string)c["FirstName"]);
                return new JValue(ok ? "true" : "false");
            });
            Get("Workflow/GetPDDDocumentsTask", q => new JObject
            {
                ["lstbulkDocViewModels"] = Arr(Pending(t => (int)t["TaskTypeId"] is 13 or 14).Select(t => { var v = TaskView(t); v["strInitiatedOn"] = v["InitiatedOn"]; v["strWorkflowDataId"] = $"# {t["WorkflowDataId"]}";
                    v["VehicleId"] = S.Rows("assets").FirstOrDefault(a => (long)a["LeadDetailId"] == (long)t["EntityId"])?["VehicleId"]; return v; })),
                ["lstPDDDocuments"] = S.Org["PDDDocuments"], ["lstPreDocuments"] = S.Org["PreDocuments"]
            });
            Get("Workflow/CompletePDDDocumentsTask", q =>
            {
                var t = S.Find("tasks", q.Long("TaskDataId"));
                if (t == null || (int)t["TaskStatusId"] != 0 || (int)t["TaskTypeId"] is not (13 or 14)) return false;
                CloseTask(t, 1, q.Str("Comments"));
                return true;
            });
        }

        JObject SaveAnswers(long entity, int entityType, long setId, JArray qa) => S.Add("answers", new JObject
        {
            ["EntityId"] = entity, ["QuestionSetsId"] = setId, ["EntityTypeId"] = entityType, ["OrganizationId"] = S.Org["OrganizationId"],
            ["AnswerJSON"] = qa.ToString(Newtonsoft.Json.Formatting.None), ["QuestionAnswers"] = qa.DeepClone()
        });

        // Closes a task (1 approved, 2 rejected, 3 sent for repair) and moves the lead or contact it approves along.
        void CloseTask(JObject t, int status, string comments)
        {
            t["TaskStatusId"] = status; t["ApprovedBy"] = Me["fullname"]; t["ApprovedOn"] = Store.Now; t["Comments"] = comments;
            if ((int)t["TaskTypeId"] != 11) return;
            var id = (long)t["EntityId"];
            if ((int)t["EntityType"] == 7 && S.Find("leads", id) is JObject l) { l["StatusId"] = status == 1 ? 0 : status == 2 ? 2 : 5; if (status == 3) l["Comments"] = comments; }
            if ((int)t["EntityType"] is 5 or 8 && S.Find("customers", id) is JObject c) c["StatusId"] = status == 1 ? 0 : status == 2 ? 1 : 3;
        }

        // LeadTaskTodoModel
        JObject TaskView(JObject t)
        {
            var o = Store.Pick(t, "TaskDataId", "TaskTypeId", "WorkflowDataId", "EntityId", "EntityType", "TaskInitiatedOn", "lstTaskDocuments", "Comments");
            var et = (int)t["EntityType"];
            foreach (JObject d in o["lstTaskDocuments"] ?? new JArray()) d["TaskId"] = t["TaskDataId"];   // what is uploaded for them is tied to the task
            o["TaskId"] = t["TaskId"] ?? t["TaskTypeId"]; o["WorkflowId"] = et; o["WorkflowTypeId"] = et; o["CreatedOn"] = t["TaskInitiatedOn"]; o["WorkflowStaus"] = t["TaskStatusId"];
            o["WorkflowDesc"] = S.Data["workflows"][et.ToString()]; o["TaskDesc"] = S.Data["taskTypes"][(string)t["TaskTypeId"]];
            o["InitiatedOn"] = Store.Date(t["TaskInitiatedOn"])?.ToString("dd-MM-yyyy");
            var lead = et == 7 ? S.Find("leads", (long)t["EntityId"]) : null;
            var c = lead != null ? Borrower((long)lead["LeadDetailId"]) : S.Find("customers", (long)t["EntityId"]);
            o["CustomerId"] = c?["CustomerId"] ?? 0; o["CustomerName"] = S.FullName(c) ?? "";
            o["Branch"] = S.Name("branches", (long?)lead?["CompanyRoleId"] ?? (long?)S.Find("centres", (long?)c?["CentreId"] ?? 0)?["BranchId"] ?? 0, "RoleName");
            if (lead != null) o["LoanType"] = S.Rows("loanTypes").FirstOrDefault(x => (int)x["ProductTypeId"] == (int)lead["ProductTypeId"] && (int)x["LoanTypeId"] == (int)lead["LoanTypeId"])?["Name"];
            return o;
        }

        // FIListModel rows: one per applicant of the task's lead (or the customer a non-lead task is for), with this task's result if any.
        IEnumerable<JObject> FIList(JObject t) => ((int)t["EntityType"] == 7 ? S.Where("leadCustomers", "LeadDetailId", (long)t["EntityId"])
            : new[] { new JObject { ["CustomerId"] = t["EntityId"], ["BorrowerTypeId"] = 0 } }).Select(lc =>
        {
            var c = S.Find("customers", (long)lc["CustomerId"]);
            var a = S.Rows("fiAudits").FirstOrDefault(x => (long)x["TaskDataId"] == (long)t["TaskDataId"] && (long)x["EntityId"] == (long)lc["CustomerId"]);
            var o = new JObject { ["TaskDataId"] = t["TaskDataId"], ["CustomerId"] = lc["CustomerId"], ["CustomerName"] = S.FullName(c), ["strCustomId"] = $"# {lc["CustomerId"]}",
                ["RelationName"] = (int)lc["BorrowerTypeId"] == 0 ? "Borrower" : "Guarantor", ["QuestionSetId"] = t["QuestionSetId"], ["IsFI"] = (int)t["TaskTypeId"] == 22,
                ["FIAuditId"] = a?["FIAuditId"] ?? 0, ["Status"] = a == null ? "Pending" : (int)a["FIResult"] == 1 ? "Positive" : "Negative" };
            if (a != null) o["FIResult"] = a["FIResult"];
            return o;
        });
    }
}
