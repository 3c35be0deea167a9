// The start, standing in for the web site and for the browser page whose Silverlight plug-in
// hosts App: it serves the site's NorthwindDomainService from a tab-separated customers file,
// starts App as the plug-in does and prints the root visual's grid as text.
namespace SilverlightApplication1 {
    using System;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Runtime.Serialization.Json;
    using System.Text;
    using System.Threading.Tasks;
    using System.Windows.Browser;
    using System.Windows.Controls;
    using System.Windows.Ria.Data;
    using SilverlightApplication1.Web;
    using Telerik.Windows.Controls;

    public static class Program {
        public static void Main(string[] args) {
            var page = new Uri(args.Length > 1 ? args[1] : "http://localhost:8731/");
            var site = Serve(args[0], page);
            var app = Start(page);
            var grid = (app.RootVisual as UserControl)?.FindName("RadGridView1") as RadGridView;
            var rows = grid == null ? new object[0] : grid.ItemsSource.Cast<object>().ToArray();
            if (rows.Length > 0) {
                var columns = rows[0].GetType().GetProperties();
                Console.WriteLine(string.Join("\t", columns.Select(c => c.Name)));
                foreach (var row in rows) {
                    Console.WriteLine(string.Join("\t", columns.Select(c => c.GetValue(row))));
                }
            }
            app.Stop();
            site.Stop();
        }

        // Sets the page's address, creates App and raises its Startup.
        public static App Start(Uri page) {
            HtmlPage.Document.DocumentUri = page;
            var app = new App();
            app.Start();
            return app;
        }

        // Serves GetCustomers of the site's domain service beside the page; the file is read
        // anew on every request, and anything else is not found.
        public static HttpListener Serve(string customersFile, Uri page) {
            var site = new HttpListener();
            site.Prefixes.Add(new Uri(page, ".").ToString());
            site.Start();
            var query = new Uri(page, "DataService.axd/SilverlightApplication1-Web-NorthwindDomainService/GetCustomers").AbsolutePath;
            Task.Run(async () => {
                while (true) {
                    Answer(await site.GetContextAsync(), query, customersFile);
                }
            });
            return site;
        }

        private static void Answer(HttpListenerContext context, string query, string customersFile) {
            byte[] body;
            try {
                if (context.Request.Url.AbsolutePath != query) {
                    context.Response.StatusCode = 404;
                    body = new byte[0];
                } else {
                    // The header names Customer's members; an empty cell is null.
                    var lines = File.ReadAllLines(customersFile).Where(l => l != "").ToArray();
                    var members = lines[0].Split('\t').Select(typeof(Customer).GetProperty).ToArray();
                    var customers = lines.Skip(1).Select(line => {
                        var customer = new Customer();
                        var cells = line.Split('\t');
                        for (int i = 0; i < members.Length; i++) {
                            members[i].SetValue(customer, cells[i] == "" ? null : cells[i]);
                        }
                        return (Entity)customer;
                    }).ToArray();
                    var json = new MemoryStream();
                    new DataContractJsonSerializer(typeof(Entity[]), new[] { typeof(Customer) }).WriteObject(json, customers);
                    body = json.ToArray();
                }
            } catch (Exception e) {
                context.Response.StatusCode = 500;
                body = Encoding.UTF8.GetBytes(e.Message);
            }
            context.Response.OutputStream.Write(body);
            context.Response.Close();
        }
    }
}
