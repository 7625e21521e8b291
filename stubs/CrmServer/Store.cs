// Stand-in for the lender's CRM backend: the in-memory record store (collections of JSON records keyed by collection name, ids assigned on add).
using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SkiaSharp;

namespace CrmServer
{
    public sealed class Store
    {
        public readonly JObject Data;
        public JObject User;                       // the last user who signed in: the backend's idea of "who is calling"
        public string BaseUrl;                     // scheme://host:port of the current request
        readonly Random rnd = new Random();

        public Store(string file) { Data = (JObject)Parse(File.ReadAllText(file)); }

        public static JToken Parse(string json)
        {
            using var r = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None, FloatParseHandling = FloatParseHandling.Decimal };
            return JToken.ReadFrom(r);
        }

        public JObject Org => (JObject)Data["organisation"];
        public JObject Me => User ?? (JObject)All("users").First();
        public JArray All(string c) => (JArray)(Data[c] ??= new JArray());
        public IEnumerable<JObject> Rows(string c) => All(c).Cast<JObject>();
        public string KeyOf(string c) => (string)Data["keys"]?[c] ?? "Id";
        public JObject Find(string c, long id) => Rows(c).FirstOrDefault(r => (long?)r[KeyOf(c)] == id);
        public IEnumerable<JObject> Where(string c, string field, long v) => Rows(c).Where(r => (long?)r[field] == v);
        public string Name(string c, long id, string field) => (string)Find(c, id)?[field];

        public JObject Add(string c, JObject r)
        {
            var k = KeyOf(c);
            if (((long?)r[k] ?? 0) <= 0) r[k] = NextId(c);
            All(c).Add(r);
            return r;
        }

        public long NextId(string c) => Rows(c).Select(x => (long?)x[KeyOf(c)] ?? 0).DefaultIfEmpty(0).Max() + 1;

        // Add, or replace the fields of the record with the same key.
        public JObject Upsert(string c, JObject r)
        {
            var old = Find(c, (long?)r[KeyOf(c)] ?? 0);
            if (old == null) return Add(c, r);
            old.Merge(r, new JsonMergeSettings { MergeArrayHandling = MergeArrayHandling.Replace, MergeNullValueHandling = MergeNullValueHandling.Merge });
            return old;
        }

        public string Digits(int n) => string.Concat(Enumerable.Range(0, n).Select(_ => rnd.Next(10)));
        public static string Now => DateTime.Now.ToString("s", CultureInfo.InvariantCulture);
        public static DateTime? Date(JToken t) => DateTime.TryParse((string)t, CultureInfo.InvariantCulture, DateTimeStyles.None, out var d) ? d : null;
        public static string Text(JToken t) => t == null || t.Type == JTokenType.Null ? null : (string)t;

        // Copies the named fields that have a value (nulls are left out so value-type members on the app side keep their defaults).
        public static JObject Pick(JObject src, params string[] fields)
        {
            var o = new JObject();
            foreach (var f in fields) { var v = src?[f]; if (v != null && v.Type != JTokenType.Null) o[f] = v.DeepClone(); }
            return o;
        }

        public string FullName(JObject c) => c == null ? null :
            (int?)c["EntityType"] > 0 && Text(c["objCustomerCorporateDetail"]?["OrganizationName"]) is string org ? org
            : string.Join(" ", new[] { Text(c["FirstName"]), Text(c["MiddleName"]), Text(c["LastName"]) }.Where(s => !string.IsNullOrWhiteSpace(s)));

        // Stores an uploaded file (base64) and returns its document record.
        public JObject SaveFile(string base64, string name, int docType, long entityId, int entityType)
        {
            return Add("documents", new JObject { ["DocumentName"] = name ?? "document.jpg", ["DocumentTypeId"] = docType, ["EntityId"] = entityId,
                ["EntityTypeId"] = entityType, ["StatusId"] = 0, ["UploadDate"] = Now, ["UploadedBy"] = (long)Me["UserId"], ["Data"] = Convert.ToBase64String(Bytes(base64)) });
        }

        static byte[] Bytes(string base64) => Convert.FromBase64String(base64.Contains(',') ? base64[(base64.IndexOf(',') + 1)..] : base64);

        // The pictures of one document (the app names it .pdf): a PDF with a page per picture, as base64.
        public static string Pdf(IEnumerable<string> pictures)
        {
            var ms = new MemoryStream();
            using (var doc = SKDocument.CreatePdf(ms))
                foreach (var p in pictures)
                {
                    using var bmp = SKBitmap.Decode(Bytes(p));
                    doc.BeginPage(bmp.Width, bmp.Height).DrawBitmap(bmp, 0, 0);
                    doc.EndPage();
                }
            return Convert.ToBase64String(ms.ToArray());
        }

        public string FileUrl(long id) => $"{BaseUrl}/files/{id}";
    }
}
