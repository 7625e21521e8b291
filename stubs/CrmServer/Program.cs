// Stand-in for the lender's CRM backend: host start-up (command line, Kestrel on 127.0.0.1, in-process start for tests).
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;

namespace CrmServer
{
    public sealed class Server : IDisposable
    {
        internal WebApplication App;
        public string BaseUrl { get; internal set; }
        public Store Store { get; internal set; }
        public void Stop() { if (App == null) return; App.StopAsync().GetAwaiter().GetResult(); ((IDisposable)App).Dispose(); App = null; }
        public void Dispose() => Stop();
    }

    /// <summary>
    /// Both members return at once and register nothing, unlike the default ConsoleLifetime, which
    /// hooks Ctrl+C and SIGTERM so that either one stops the host.
    /// </summary>
    sealed class QuietLifetime : IHostLifetime
    {
        public Task WaitForStartAsync(CancellationToken c) => Task.CompletedTask;
        public Task StopAsync(CancellationToken c) => Task.CompletedTask;
    }

    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = 5080; string urls = null, data = null;
            for (int i = 0; i + 1 < args.Length; i++)
                switch (args[i]) { case "--port": port = int.Parse(args[++i]); break; case "--urls": urls = args[++i]; break; case "--data": data = args[++i]; break; }
            if (urls != null) port = new Uri(urls.Split(';')[0].Replace("*", "localhost").Replace("+", "localhost")).Port;
            using var server = Start(port, data, true);
            Console.WriteLine($"CRM backend stand-in listening on {server.BaseUrl}  (client code lookup: {server.BaseUrl}/enterprise, API: {server.BaseUrl}/api/)");
            server.App.WaitForShutdownAsync().GetAwaiter().GetResult();   // Ctrl+C / SIGTERM
        }

        // In-process start for tests: port 0 picks a free port; the host leaves the process's signals alone.
        public static Server Start(int port = 0, string dataFile = null) => Start(port, dataFile, false);

        static Server Start(int port, string dataFile, bool console)
        {
            var store = new Store(dataFile ?? Path.Combine(AppContext.BaseDirectory, "data.json"));
            var builder = WebApplication.CreateSlimBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
            builder.Logging.ClearProviders();
            if (!console) builder.Services.AddSingleton<IHostLifetime, QuietLifetime>();
            builder.WebHost.UseKestrel(o => o.Listen(System.Net.IPAddress.Loopback, port));
            var app = builder.Build();
            Api.Map(app, store);
            app.StartAsync().GetAwaiter().GetResult();
            var url = app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First().TrimEnd('/');
            return new Server { App = app, Store = store, BaseUrl = url };
        }
    }
}
