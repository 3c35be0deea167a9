/*
 * Runs App from start to finish against a Site. Program.Start sets the page address, creates App
 * and raises its Startup. The tests then read the root visual's named grid and pager. When the
 * load fails or dispatched work throws, they instead capture the script the page would be asked to
 * evaluate. Evaluated collects that script by swapping Console.Error, because the page stub writes
 * evaluated code there.
 */
namespace SilverlightApplication1.Tests {
    using System;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using SilverlightApplication1.Web;
    using Telerik.Windows.Controls;
    using Xunit;

    public class AppTests {
        [Fact]
        public void StartShowsTheSitesCustomersInTheGridAndPager() {
            using (var site = new Site("ALFKI\tAlpha Foods\tBerlin", "BONAP\tBon Appetit\tMarseille", "CHOPS\tChop House\tBern")) {
                // The load finishes inside Start, so the grid already holds the site's rows when
                // Start returns.
                var page = (MainPage)Program.Start(site.Page).RootVisual;
                var grid = (RadGridView)page.FindName("RadGridView1");
                Assert.Equal(new[] { "ALFKI", "BONAP", "CHOPS" }, grid.ItemsSource.Cast<Customer>().Select(c => c.CustomerID));
                // The pager must hold the very list the grid shows, not a copy of it.
                Assert.Same(grid.ItemsSource, ((DataPager)page.FindName("DataPager1")).Source);
            }
        }

        [Fact]
        public void FailedLoadIsHandledAndThrownIntoThePage() {
            using (var site = new Site()) {
                // With the file gone, the server's File.ReadAllLines throws, so GetCustomers
                // answers 500 with the exception's message and the load throws.
                File.Delete(site.File);
                // Start returns only when the error was marked handled.
                var script = Evaluated(() => Assert.Null(Program.Start(site.Page).RootVisual));
                Assert.StartsWith("throw new Error(\"Unhandled Error in Silverlight Application Load operation failed for query 'GetCustomers': 500 ", script);
            }
        }

        [Fact]
        public void DispatcherErrorIsEscapedForThePageScript() {
            // Creating App sets Application.Current, and the dispatcher runs work through it, so
            // App's UnhandledException handler sees what the work throws.
            new App();
            var script = Evaluated(() => Deployment.Current.Dispatcher.BeginInvoke(() => throw new Exception("a\\b\"c\r\nd")));
            // The message a\b"c, then CR LF, then d, must reach the script as a\\b'c\nd, followed
            // by three spaces and the stack trace.
            Assert.StartsWith("throw new Error(\"Unhandled Error in Silverlight Application a\\\\b'c\\nd   at ", script);
        }

        private static string Evaluated(Action action) {
            // Standard error is restored in finally, so a failing action does not leave it
            // redirected for later tests.
            var error = Console.Error;
            var script = new StringWriter();
            Console.SetError(script);
            try {
                action();
            } finally {
                Console.SetError(error);
            }
            return script.ToString();
        }
    }
}
