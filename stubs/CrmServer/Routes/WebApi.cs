// Stand-in for the lender's CRM backend: WebApi/ (sign-in, vehicle and address look-ups, bulk task posts, document uploads) and Account/ (app version).
using Newtonsoft.Json.Linq;

namespace CrmServer
{
    public sealed partial class Api
    {
        void WebApi()
        {
            Get("WebApi/Login", q =>
            {
                var u = S.Rows("users").FirstOrDefault(x => string.Equals((string)x["username"], q.Str("username").Trim(), StringComparison.OrdinalIgnoreCase));
                if (u == null || (string)u["Password"] != q.Str("password"))
                {
                    S.Add("loginFailures", new JObject { ["UserName"] = q.Str("username"), ["IMEI"] = q.Str("imei"), ["On"] = Store.Now, ["Reason"] = "wrong password" });
                    return new JObject { ["IsSuccessful"] = false, ["ErrorMessage"] = "The User name or Password provided are incorrect" };
                }
                S.User = u;
                var o = (JObject)u.DeepClone();
                o.Remove("Password");
                o.AddFirst(new JProperty("IsSuccessful", true));
                return o;
            });
            Get("WebApi/LoginFailed", q => S.Add("loginFailures", new JObject { ["UserName"] = q.Str("UserName"), ["IMEI"] = q.Str("IMEI"), ["On"] = Store.Now, ["Reason"] = "wrong PIN" }) != null);

            Get("WebApi/GetVehicleClassByMakeId", q => Arr(S.Where("vehicleClasses", "VehicleMakeId", q.Long("VehMakeId"))));
            Get("WebApi/GetVehicleVariantsByClassId", q => Arr(S.Where("vehicleVariants", "VehicleClassId", q.Long("VehClassId"))));
            Get("WebApi/GetCustomerAddressByPinCode", q => Arr(S.Where("areas", "Pincode", q.Long("Pincode")).Select(a =>
                Store.Pick(a, "AreaId", "AreaName", "Town", "Pincode", "State")).Select(a => { a["StatusId"] = 0; a["CountryId"] = 0; return a; })));
            Get("WebApi/GetCentresByBranchId", q => Arr(S.Rows("centres").Where(c => q.Long("branchId") == 0 || (long)c["BranchId"] == q.Long("branchId"))));
            Get("WebApi/GetAllCategories", q => Arr(S.Rows("categories").Select(c => { var o = (JObject)c.DeepClone(); o["OrganizationId"] = S.Org["OrganizationId"]; o["StatusId"] = 0; return o; })));

            // Bulk FI / TVR tasks complete only when every applicant of the lead has a result; bulk document tasks complete on approval.
            Get("WebApi/_BulkFieldInvestigationTaskPost", q => BulkTaskPost(q.Long("intTaskDataId")));
            Get("WebApi/_BulkTVRInvestigationTaskPost", q => BulkTaskPost(q.Long("intTaskDataId")));

            Post("WebApi/AddVehicleDocs", b => SaveTaskDocs((JArray)b) > 0);
            Post("WebApi/UploadBulkDocuments", b => SaveTaskDocs((JArray)b) > 0);
        }

        bool BulkTaskPost(long taskDataId)
        {
            var t = S.Find("tasks", taskDataId);
            if (t == null || (int)t["TaskStatusId"] != 0) return false;
            if ((int)t["TaskTypeId"] is 22 or 23 && FIList(t).Any(f => ((int?)f["FIResult"] ?? 0) == 0)) return false;
            if ((t["lstTaskDocuments"] ?? new JArray()).Any(req => (string)req["IsDocumentMandatory"] == "Yes"
                && !S.Rows("documents").Any(d => (long?)d["TaskDataId"] == taskDataId && (int)d["DocumentTypeId"] == (int)req["DocumentType"]))) return false;
            CloseTask(t, 1, "Approved");
            return true;
        }

        // Stores each file of a List<TaskDocuments> / List<PDDTaskDocuments>; returns how many files were kept.
        int SaveTaskDocs(JArray docs)
        {
            int n = 0;
            foreach (JObject d in docs)
            {
                var files = (d["lstUploadFile"] as JArray)?.Select(f => (string)f).ToList() ?? new List<string>();
                if (Store.Text(d["UploadFile"]) is string one) files.Add(one);
                foreach (var f in files.Where(f => !string.IsNullOrEmpty(f)))
                {
                    var doc = S.SaveFile(f, Store.Text(d["txtFileName"]) ?? $"Document_{d["DocumentType"]}.jpg", (int?)d["DocumentType"] ?? 6, (long?)d["MemberId"] ?? 0, 19);
                    doc["TaskDataId"] = (long?)d["TaskId"] ?? 0;
                    n++;
                }
            }
            return n;
        }

        void Account()
        {
            Get("Account/GetAppVersion", q => (string)S.Org["AppVersions"][q.Str("AppTypeId")] ?? "0");
        }
    }
}
