/*
 * Gives each test its own server on a loopback port, found by opening a TcpListener on port 0 and
 * closing it again. The customers file is a temp file whose rows follow a fixed header. Tests run
 * one at a time because the stubs share static state, such as Application.Current, the page
 * address and the swapped Console.Error.
 */
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace SilverlightApplication1.Tests {
    using System;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Net.Sockets;

    // The site of the start on a free loopback port, serving a customers file that the test writes.
    public sealed class Site : IDisposable {
        public const string Header = "CustomerID\tCompanyName\tCity";

        private readonly HttpListener listener;

        public Site(params string[] rows) {
            this.File = Path.GetTempFileName();
            this.Write(rows);
            var port = new TcpListener(IPAddress.Loopback, 0);
            port.Start();
            this.Page = new Uri("http://127.0.0.1:" + ((IPEndPoint)port.LocalEndpoint).Port + "/");
            port.Stop();
            this.listener = Program.Serve(this.File, this.Page);
        }

        public string File { get; private set; }
        public Uri Page { get; private set; }

        public void Write(params string[] rows) {
            // The whole file is rewritten with the header first; the server reads it on every
            // request, so the next load sees these rows.
            System.IO.File.WriteAllLines(this.File, new[] { Header }.Concat(rows));
        }

        public void Dispose() {
            this.listener.Stop();
            System.IO.File.Delete(this.File);
        }
    }
}
