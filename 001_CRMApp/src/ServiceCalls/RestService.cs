/*
 * HTTP helpers that return a response body as a string, or null when the request fails in
 * transport or is cancelled. All three methods share one static HttpClient, so instances of the
 * class hold no state of their own.
 */
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace CRMApp.ServiceCalls
{
    public class RestService
    {
        /// <summary>
        /// Shared by every instance for the process lifetime, so any setting changed on it affects
        /// all calls.
        /// </summary>
        static readonly HttpClient client = new HttpClient();

        public async Task<string> GetRequestRawAsync(string url)
        {
            try
            {
                // Reads the body whatever the status code, so an error response comes back as text
                // rather than null.
                using (var response = await client.GetAsync(url).ConfigureAwait(false))
                    return await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            }
            catch (HttpRequestException) { return null; }
            catch (TaskCanceledException) { return null; }
        }

        public string GetRequestRaw(string url)
        {
            try
            {
                // Blocks the calling thread until the whole body is read; on the UI thread the
                // screen stays frozen for that time.
                using (var response = client.Send(new HttpRequestMessage(HttpMethod.Get, url)))
                using (var reader = new StreamReader(response.Content.ReadAsStream()))
                    return reader.ReadToEnd();
            }
            catch (HttpRequestException) { return null; }
            catch (TaskCanceledException) { return null; }
        }

        public async Task<string> PostRequestRaw(string url, string json)
        {
            try
            {
                // A null json is sent as an empty body that is still labelled application/json in
                // UTF-8.
                using (var content = new StringContent(json ?? "", Encoding.UTF8, "application/json"))
                using (var response = await client.PostAsync(url, content).ConfigureAwait(false))
                    return await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            }
            catch (HttpRequestException) { return null; }
            catch (TaskCanceledException) { return null; }
        }
    }
}
