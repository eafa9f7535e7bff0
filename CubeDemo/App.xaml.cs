using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace CubeDemo
{
    public partial class App : Application
    {
        public App()
        {
            // Handlers are wired before InitializeComponent so startup, exit and unhandled errors
            // are all routed here once the application object exists.
            this.Startup += this.Application_Startup;
            this.Exit += this.Application_Exit;
            this.UnhandledException += this.Application_UnhandledException;

            this.InitializeComponent();
        }

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            // Setting RootVisual shows the page; it can only be assigned once, so the Page is
            // created here and never replaced.
            this.RootVisual = new Page();
        }

        private void Application_Exit(object sender, EventArgs e)
        {

        }

        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            // If the app is running outside of the debugger then report the exception using
            // the browser's exception mechanism.
            if (!System.Diagnostics.Debugger.IsAttached)
            {

                // NOTE: This will allow the application to continue running after an exception has been thrown
                // but not handled. 
                e.Handled = true;
                // Any failure while reporting, such as the HTML bridge being unavailable, is
                // swallowed so reporting never raises a second unhandled error.
                try
                {
                    // The message and stack trace are joined with no separator.
                    string errorMsg = e.ExceptionObject.Message + e.ExceptionObject.StackTrace;
                    // Double quotes become single quotes and CRLF becomes a literal \n so the text
                    // cannot end the JavaScript string literal built below.
                    errorMsg = errorMsg.Replace('"', '\'').Replace("\r\n", "\\n");

                    System.Windows.Browser.HtmlPage.Window.Eval("throw new Error(\"Unhandled Error in Silverlight 2 Application " + errorMsg + "\");");
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
