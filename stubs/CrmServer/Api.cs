// Stand-in for the lender's CRM backend: route registration, query access and the Web API style answers (JSON, plain text, 500 "An error has occurred.").
using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CrmServer
{
    // Query string values, read the way the app writes them (no URL encoding on its side; names are case-insensitive).
    public sealed class Q
    {
        readonly IQueryCollection q;
        public Q(IQueryCollection q) { this.q = q; }
        public string Str(string k) => q.TryGetValue(k, out var v) ? v.ToString() : "";
        public long Long(string k, long d = 0) => long.TryParse(Str(k), NumberStyles.Any, CultureInfo.InvariantCulture, out var v) ? v : d;
        public int Int(string k, int d = 0) => (int)Long(k, d);
        public decimal Dec(string k) => decimal.TryParse(Str(k), NumberStyles.Any, CultureInfo.InvariantCulture, out var v) ? v : decimal.Parse(Str(k), CultureInfo.CurrentCulture);
        public bool Bool(string k) => bool.TryParse(Str(k), out var v) && v;
    }

    // A failed save: answered as the ASP.NET Web API error body the app looks for.
    public sealed class Fail : Exception { public Fail(string m) : base(m) { } }

    public sealed partial class Api
    {
        readonly WebApplication app;
        readonly Store S;
        Api(WebApplication app, Store s) { this.app = app; S = s; }

        public static void Map(WebApplication app, Store s)
        {
            var api = new Api(app, s);
            api.WebApi(); api.Account(); api.Loan(); api.Lookups(); api.Leads(); api.Customers(); api.Tasks(); api.Otp();
            api.Enquiry(); api.Workflow(); api.Utility(); api.Cam(); api.Cibil();
            app.MapGet("/files/{id:long}", (long id) =>
            {
                var d = s.Find("documents", id);
                if (d == null) return Results.NotFound();
                var name = (string)d["DocumentName"] ?? "";
                var type = Path.GetExtension(name).ToLowerInvariant() switch { ".pdf" => "application/pdf", ".png" => "image/png", ".txt" => "text/plain", ".html" => "text/html", _ => "image/jpeg" };
                return Results.File(Convert.FromBase64String((string)d["Data"]), type);
            });
            app.MapGet("/{code}", (string code, HttpRequest r) => Answer(s, r, () =>
                s.Rows("clients").Any(c => string.Equals((string)c["Code"], code.Trim(), StringComparison.OrdinalIgnoreCase))
                    ? new JObject { ["URL"] = s.BaseUrl + "/api/" } : null));
        }

        void Get(string path, Func<Q, object> h) => app.MapGet("/api/" + path, (HttpRequest r) => Answer(S, r, () => h(new Q(r.Query))));

        void Post(string path, Func<JToken, object> h) => app.MapPost("/api/" + path, async (HttpRequest r) =>
        {
            var body = await new StreamReader(r.Body).ReadToEndAsync();
            return Answer(S, r, () => h(Store.Parse(body)));
        });

        static IResult Answer(Store s, HttpRequest r, Func<object> h)
        {
            try
            {
                object o;
                lock (s) { s.BaseUrl = $"{r.Scheme}://{r.Host}"; o = h(); }
                var text = o switch
                {
                    null => "null",
                    bool b => b ? "true" : "false",
                    string t => t,
                    JToken j => j.ToString(Formatting.None),
                    IFormattable f => f.ToString(null, CultureInfo.InvariantCulture),
                    _ => JsonConvert.SerializeObject(o)
                };
                return Results.Text(text, "application/json");
            }
            catch (Exception e)
            {
                Console.WriteLine($"{r.Path}: {e.Message}");
                // Only Message and ExceptionMessage are sent here, for every failure and always
                // with status 500, whereas an ASP.NET Web API error body with error details turned
                // on also carries ExceptionType and StackTrace.
                return Results.Text(new JObject { ["Message"] = "An error has occurred.", ["ExceptionMessage"] = e.Message }.ToString(Formatting.None), "application/json", null, 500);
            }
        }

        // Shorthands used by the route files.
        JObject Me => S.Me;
        static JArray Arr(IEnumerable<JToken> e) => new JArray(e);
        static JObject Dict(IEnumerable<(object k, string v)> e) { var o = new JObject(); foreach (var (k, v) in e) o[Convert.ToString(k, CultureInfo.InvariantCulture)] = v; return o; }
        static IEnumerable<T> Page<T>(IEnumerable<T> e, Q q) => e.Skip(Math.Max(0, q.Int("Offset"))).Take(q.Int("Limit") > 0 ? q.Int("Limit") : int.MaxValue);
        static bool Has(string s, string part) => !string.IsNullOrWhiteSpace(part) && s != null && s.Contains(part.Trim(), StringComparison.OrdinalIgnoreCase);
    }
}
