/*
 * Starts the Windows Forms update window and sends exceptions raised during startup, on the UI
 * thread or on other threads to one log-entry format. StartApplication attaches both exception
 * handlers before Startup.Initialize and the form run, so failures there are logged too. All three
 * paths build their text with CreateErrorReport and pass it to BtcJLLogger.Error.
 */
using System;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using BtcJL.Utility;
using Localization;
using Services;
using UpdateApp;

namespace Launcher
{
    static class Bootstrap
    {
        internal static void StartApplication(string[] args)
        {
            try
            {
                Application.ThreadException += new ThreadExceptionEventHandler(Catch_ThreadException);
                AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(Catch_UnhandledException);
                Application.EnableVisualStyles();
                // This must run before the application creates any window, so it comes before
                // UpdateForm is constructed.
                Application.SetCompatibleTextRenderingDefault(false);
                Startup.Initialize();

                string initParam = "";
                // Only the first argument is forwarded; null or empty args give the form an empty
                // string.
                if (args != null && args.Length > 0) initParam = args[0];

                Application.Run(new UpdateForm(initParam));
            }
            catch (Exception ex)
            {
                BtcJLLogger.Error(CreateErrorReport(ex, string.Empty));
            }
        }

        /// <summary>
        /// Writes exceptions thrown on the UI thread to the log.
        /// </summary>
        private static void Catch_ThreadException(
            object sender,
            ThreadExceptionEventArgs e)
        {
            string errorMsg = CreateErrorReport(e.Exception, e.ToString());

            BtcJLLogger.Error(errorMsg);
        }

        /// <summary>
        /// Writes exceptions not handled in any thread to the log.
        /// </summary>
        private static void Catch_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // ExceptionObject need not be an Exception; then the cast yields null and the report
            // falls back to the event args' text.
            string errorMsg = CreateErrorReport(e.ExceptionObject as Exception, e.ToString());

            BtcJLLogger.Error(errorMsg);
        }

        /// <summary>
        /// 创建异常报告
        /// </summary>
        internal static string CreateErrorReport(Exception ex, string detail)
        {
            StringBuilder errorMsg = new StringBuilder();

            errorMsg.AppendLine(StringLookup.GetString(21932));
            errorMsg.AppendLine("DateTime:" + DateTime.Now);

            // The detail text is written only when ex is null.
            if (ex != null)
            {
                errorMsg.AppendLine("Exception:" + ex.GetType().Name);
                errorMsg.AppendLine("Exception:" + ex.Message);
                errorMsg.AppendLine("Exception:" + ex.StackTrace);
            }
            else
            {
                errorMsg.AppendLine("Exception:" + detail);
            }

            errorMsg.AppendLine(StringLookup.GetString(22148));
            return errorMsg.ToString();
        }
    }
}
