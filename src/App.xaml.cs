namespace SilverlightApplication1 {
    using System;
    using System.Diagnostics;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Ink;
    using System.Windows.Media.Animation;

    public partial class App : Application {

        /// <summary>
        /// Handlers are attached before InitializeComponent, so they are in place before startup
        /// can run.
        /// </summary>
        public App() {
            this.Startup += this.Application_Startup;
            this.Exit += this.Application_Exit;
            this.UnhandledException += this.Application_UnhandledException;

            // Standard initialization
            InitializeComponent();
        }

        private void Application_Startup(object sender, StartupEventArgs e) {
            // Load the main control
            this.RootVisual = new MainPage();
        }

        private void Application_Exit(object sender, EventArgs e) {

        }

        // Code to execute if an unhandled exception is caught
        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e) {

            // Report the error to the browser when not running under a debugger
            if(!Debugger.IsAttached) {

                // This prevents the default handler from firing
                e.Handled = true;

                // Post the error message to the DOM
                Deployment.Current.Dispatcher.BeginInvoke(delegate { ReportErrorToDOM(e); });

            }
        }

        // Print the error to the DOM
        private void ReportErrorToDOM(ApplicationUnhandledExceptionEventArgs e) {

            // All failures here are swallowed; throwing from within the unhandled-exception path
            // would raise the error again.
            try {
                // Build message
                string errorMsg = e.ExceptionObject.Message + e.ExceptionObject.StackTrace;
                // Escapes backslashes, turns double quotes into single quotes and turns CRLF into
                // \n, so the text stays inside the double-quoted script string; a lone \r or \n is
                // left as it is.
                errorMsg = errorMsg.Replace("\\", "\\\\").Replace('"', '\'').Replace("\r\n", @"\n");

                // Raise an exception that will be consumed by global error handling
                System.Windows.Browser.HtmlPage.Window.Eval(
                    "throw new Error(\"Unhandled Error in Silverlight Application " + errorMsg + "\");");
            } catch (Exception) 
            { }
        }
    }
}
