using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows;

using Honeywell.SLATE.Common.Helpers;

using GalaSoft.MvvmLight.Threading;

namespace Honeywell.Common
{
    /// <summary>
    /// A common bootstrapping helper class.
    /// </summary>
    public static class Bootstrap
    {
        /// <summary>
        /// Initialise the application
        /// </summary>
        public static void InitApp()
        {
            // Exceptions on the UI dispatcher are caught here; the next handler covers exceptions
            // on every other thread.
            Application.Current.DispatcherUnhandledException += Current_DispatcherUnhandledException;
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
        }

        /// <summary>
        /// Checks the single instance.
        /// </summary>
        ///
        /// <param name="mutex">The mutex.</param>
        /// <param name="broadcastMsg">The broadcase MSG.</param>
        /// <returns>true if instance is single, false otherwise.</returns>
        public static bool CheckSingleInstance(Mutex mutex, int broadcastMsg)
        {
            // A zero timeout makes this a non-blocking probe; the boolean is 'exitContext'. A true
            // result means this process holds the mutex.
            var firstInstance = mutex.WaitOne(TimeSpan.Zero, true);
            if (firstInstance)
            {
                // The mutex is released at once, so the named object only lives as long as some
                // process keeps a reference to it.
                mutex.ReleaseMutex();
                return true;
            }
            // With HWND_BROADCAST every top-level window receives broadcastMsg. This lets
            // the running instance react to the second launch.
            NativeMethods.PostMessage((IntPtr)NativeMethods.HWND_BROADCAST, broadcastMsg, IntPtr.Zero, IntPtr.Zero);
            return false;
        }

        /// <summary>
        /// Handle any unhandled exceptions that occur in the background threads
        /// </summary>
        ///
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">Unhandled exception event information.</param>
        static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // The finally block ends the process even if logging or showing the message box
            // throws.
            try
            {
                var exception = e.ExceptionObject as Exception;
                ShowMessage(exception);
            }
            finally
            {
                Environment.Exit(-1);
            }
        }

        /// <summary>
        /// Method to handle the dispatcher level events
        /// </summary>
        ///
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">  Dispatcher Unhandled Exception Event Args.</param>
        private static void Current_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            try
            {
                ShowMessage(e.Exception);
                // Handled is set, but the finally block still exits, so the application never
                // continues after a UI exception.
                e.Handled = true;
            }
            finally
            {
                Environment.Exit(-1);
            }
        }


        /// <summary>
        /// To set the priority of the process
        /// </summary>
        ///
        /// <param name="priority">the priotity to set</param>
        public static void SetAppPriority(ProcessPriorityClass priority)
        {
            Process.GetCurrentProcess().PriorityClass = priority;
        }

        /// <summary>
        /// Handler for any unhandled exceptions
        /// </summary>
        ///
        /// <exception cref="IOException">            Thrown when an IO failure occurred. </exception>
        /// <exception cref="UnauthorizedAccessException">Thrown when an Unauthorized Access error condition occurs. </exception>
        /// <exception cref="SecurityException">         Thrown when security error condition occurs. </exception>
        /// <exception cref="Exception">                 Thrown when an exception error condition occurs. </exception>
        ///
        /// <param name="ex">         Exception that occurred. </param>
        /// <param name="logFilePath">Full pathname of the log file.</param>
        /// <returns>Error log file path.</returns>
        public static string LogUnhandledException(Exception ex, string logFilePath = null)
        {
            // GetTempPath already ends in a separator, so the path holds a doubled backslash,
            // which Windows accepts. The timestamp has one-second resolution, so two failures in
            // the same second share a file.
            var filePath = string.IsNullOrEmpty(logFilePath)
                           ? Path.GetTempPath() + @"\errorLog_" + DateTime.Now.ToString(@"yyyy-MM-dd_HHmmss") + ".txt"
                           : logFilePath;
            // The file is opened in append mode, so the recursive calls for inner exceptions add
            // to the same file instead of replacing it.
            using (var stream = new StreamWriter(filePath, true))
            {
                var assemblyName = Assembly.GetExecutingAssembly().GetName();
                stream.WriteLine(string.Format("{0} {1}", assemblyName.Name, assemblyName.Version));
                stream.WriteLine(ex != null ? ex.Message : null);
                stream.WriteLine(ex != null ? ex.StackTrace : null);
                stream.WriteLine();
            }
            // Each inner exception is written as its own block, outermost first, until an
            // exception has no inner exception.
            if (ex?.InnerException != null)
            {
                LogUnhandledException(ex.InnerException, filePath);  // writing multiple exception into same log file, if there were any
            }

            return filePath;
        }

        /// <summary>
        /// Show a Message Box with the Exception
        /// </summary>
        ///
        /// <exception cref="IOException">            Thrown when an IO failure occurred. </exception>
        /// <exception cref="UnauthorizedAccessException">Thrown when an Unauthorized Access error condition occurs. </exception>
        /// <exception cref="SecurityException">         Thrown when security error condition occurs. </exception>
        ///
        /// <param name="ex">The exception to show.</param>
        private static void ShowMessage(Exception ex)
        {
            // The log is written before the box is shown, so the path in the message already
            // exists; a failed write throws before any box appears.
            var logFilePath = LogUnhandledException(ex);
            var text = (ex != null ? ex.Message : null) + "\n\nLocation of Error Log file: " + Environment.NewLine +
                       Path.GetDirectoryName(logFilePath) + "\\" + Path.GetFileName(logFilePath) + ".";
            MessageBox.Show(text, "Application Error", MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }
}
