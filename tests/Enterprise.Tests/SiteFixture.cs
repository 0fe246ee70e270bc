/*
 * Runs the site for the tests: it finds host/start above the test binaries, starts it under bash
 * on a free loopback port, waits until a page answers, and kills it on dispose. The collection
 * definition makes xUnit share one fixture and its Client among all classes marked
 * [Collection("site")].
 */
namespace Enterprise.Tests
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Net;
    using System.Net.Http;
    using System.Net.Sockets;
    using System.Threading;
    using Xunit;

    /// <summary>
    /// Starts the site with the README's start command on a free loopback port, and stops it after the tests
    /// </summary>
    public sealed class SiteFixture : IDisposable
    {
        private readonly Process host;

        public SiteFixture()
        {
            string root = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "host", "start")))
            {
                root = Path.GetDirectoryName(root);
            }

            // Port 0 lets the system pick a free port; the listener is stopped at once so the site
            // can bind that port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            ProcessStartInfo start = new ProcessStartInfo("bash", Path.Combine(root, "host", "start")) { UseShellExecute = false };
            start.Environment["PORT"] = port.ToString();
            this.host = Process.Start(start);
            this.Client = new HttpClient { BaseAddress = new Uri("http://127.0.0.1:" + port + "/"), Timeout = TimeSpan.FromMinutes(2) };
            // Polls once a second, and gives up after ten minutes or as soon as the script has
            // exited.
            for (DateTime until = DateTime.Now.AddMinutes(10); !this.Answers(); Thread.Sleep(1000))
            {
                if (DateTime.Now > until || this.host.HasExited)
                {
                    throw new InvalidOperationException("The site did not start");
                }
            }
        }

        public HttpClient Client { get; private set; }

        private bool Answers()
        {
            try
            {
                // Connection errors come out of Result wrapped in AggregateException and count as
                // not answering yet.
                return this.Client.GetAsync("ShowAllItemCartable.aspx").Result.IsSuccessStatusCode;
            }
            catch (AggregateException)
            {
                return false;
            }
        }

        public void Dispose()
        {
            // Kill(true) ends the whole process tree, including the processes the script started.
            this.host.Kill(true);
            this.host.WaitForExit();
        }
    }

    [CollectionDefinition("site")]
    public class SiteCollection : ICollectionFixture<SiteFixture>
    {
    }
}
