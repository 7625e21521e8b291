// Stand-in for the lender's CRM backend: CAM/ (credit assessment data per lead, secured-loan property visit data); saving completes the lead's CAM / visit task.
using Newtonsoft.Json.Linq;

namespace CrmServer
{
    public sealed partial class Api
    {
        void Cam()
        {
            Post("CAM/SaveLeadCAMData", b =>
            {
                var lead = (long?)b["LeadDetailId"] ?? 0;
                if (S.Find("leads", lead) == null || b["objLeadDetailCAMDataDTO"] is not JObject data) return false;
                var row = S.Rows("camData").FirstOrDefault(c => (long)c["LeadDetailId"] == lead) ?? S.Add("camData", new JObject { ["LeadDetailId"] = lead });
                row["TaskDataId"] = b["TaskDataId"]; row["objLeadDetailCAMDataDTO"] = data.DeepClone(); row["SavedOn"] = Store.Now;
                CloseLeadTask(lead, 97, (long?)b["TaskDataId"] ?? 0);
                return true;
            });
            Get("CAM/GetLeadCAMData", q =>
            {
                var row = S.Rows("camData").FirstOrDefault(c => (long)c["LeadDetailId"] == q.Long("LeadDetailId"));
                if (row == null) return null;
                var cam = Store.Pick(row, "LeadDetailCAMId", "LeadDetailId", "TaskDataId", "objLeadDetailCAMDataDTO");
                return Merge(Store.Pick(row, "LeadDetailCAMId", "LeadDetailId", "TaskDataId"), new JObject { ["objLeadDetailCAM"] = cam });
            });
            Get("CAM/GetLeadSecuredData", q => S.Find("leads", q.Long("LeadDetailId"))?["Secured"] ?? new JObject { ["LeadDetailId"] = q.Long("LeadDetailId") });
            Post("CAM/SaveLeadSecuredData", b =>
            {
                var l = S.Find("leads", (long?)b["LeadDetailId"] ?? 0);
                if (l == null || b["objCAMSecuredDTO"] is not JObject) return false;
                l["Secured"] = b.DeepClone();
                CloseLeadTask((long)l["LeadDetailId"], 102, (long?)b["TaskDataId"] ?? 0);
                return true;
            });
        }

        void CloseLeadTask(long lead, int type, long taskDataId)
        {
            var t = Pending(x => (int)x["TaskTypeId"] == type && (int)x["EntityType"] == 7 && (long)x["EntityId"] == lead && (taskDataId == 0 || (long)x["TaskDataId"] == taskDataId)).FirstOrDefault();
            if (t != null) CloseTask(t, 1, "Saved");
        }
    }
}
