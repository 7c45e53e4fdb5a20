/*
 * Routes unhandled exceptions from the WPF dispatcher and from the AppDomain through ShowMessage.
 * ShowMessage writes each exception to a log file and shows the file's location in a message box.
 * Both handlers then end the process with exit code -1. InitApp reads Application.Current, so it
 * has to run once an Application object exists. CheckSingleInstance and SetAppPriority are
 * separate start-up helpers for the caller.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Threading;

using Honeywell.SLATE.Common.Helpers;

namespace Honeywell.Common
{
    public static class Bootstrap
    {
        public static void InitApp()
        {
            Application.Current.DispatcherUnhandledException += Current_DispatcherUnhandledException;
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
            
        }

        /// <summary>
        /// Checks whether no other instance holds the mutex; otherwise broadcasts the given message.
        /// </summary>
        public static bool CheckSingleInstance(Mutex mutex, int broadcastMsg)
        {
            // code to check for multiple instances
            if (mutex.WaitOne(TimeSpan.Zero, true))
            {
                // cleanup
                mutex.ReleaseMutex();
                // The mutex is taken without waiting and released straight away, so true only
                // means no other holder owned it at that moment.
                return true;
            }
            // send our Windows message for broadcast
            NativeMethods.PostMessage(
                (IntPtr)NativeMethods.HWND_BROADCAST,
                broadcastMsg,
                IntPtr.Zero,
                IntPtr.Zero);

            // Reached when another holder owns the mutex; the message has been posted with
            // HWND_BROADCAST as its target before false is returned.
            return false;
        }

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            try
            {
                // ExceptionObject is typed object and may not be an Exception; ex is then null,
                // and the logging and message code still run because they use ?., producing an
                // empty message.
                var ex = e.ExceptionObject as Exception;
                ShowMessage(ex);
            }
            finally
            {
                // Sitting in finally makes the process exit even if logging or the message box
                // throws.
                Environment.Exit(-1);
            }
        }

        private static void Current_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            try
            {
                ShowMessage(e.Exception);
                e.Handled = true;
            }
            finally
            {
                Environment.Exit(-1);
            }
        }

        public static void SetAppPriority(ProcessPriorityClass priority)
        {
            Process.GetCurrentProcess().PriorityClass = priority;
        }

        public static string LogUnhandledException(Exception ex, string logFilePath = null)
        {
            // With no path given, a new file name is built in the temp folder, stamped to the
            // second in the form yyyy-MM-dd_HHmmss; a supplied path is used as it is.
            var filePath = string.IsNullOrEmpty(logFilePath) ? Path.GetTempPath() + @"\errorLog_" + DateTime.Now.ToString("yyyy-MM-dd_HHmmss") + ".txt" : logFilePath;

            // The file is opened in append mode, so calls with the same path add blocks instead of
            // overwriting.
            using (var writer = new StreamWriter(filePath, true))
            {
                // GetExecutingAssembly names the assembly that holds this class, which need not be
                // the application's entry assembly.
                var assemblyName = Assembly.GetExecutingAssembly().GetName();
                writer.WriteLine(string.Format("{0} {1}", assemblyName.Name, assemblyName.Version));
                writer.WriteLine(ex?.Message);
                writer.WriteLine(ex?.StackTrace);
                writer.WriteLine();
            }

            // recursive in case we have inner exceptions
            if (ex?.InnerException != null)
            {
                // Passing the same filePath puts every inner exception's block, each headed by the
                // assembly name and version, into one file; an exception nested two levels deep
                // gives three blocks.
                LogUnhandledException(ex.InnerException, filePath);
            }

            return filePath;
        }

        private static void ShowMessage(Exception ex)
        {
            var path = LogUnhandledException(ex);
            var message = ex?.Message + "\n\nLocation of Error Log file: " +
                Environment.NewLine + Path.GetDirectoryName(path) + @"\" + Path.GetFileName(path) + ".";

            MessageBox.Show(message, "Application Error",
                MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }
}
