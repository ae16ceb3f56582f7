/*
 * Catches exceptions left unhandled on the UI dispatcher, hands each to the error reporter and
 * marks it handled so the application keeps running.
 */
using Renvolin.Utilities;
using System.Windows;
using System.Windows.Threading;

namespace Renvolin
{
    public partial class App : Application
    {
        private void App_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            ErrorReporting.ReportError(e.Exception);
            e.Handled = true;
        }

    }
}
