/*
 * Installs crash handling and a single-instance check for WPF applications. After InitApp, an
 * unhandled exception from the UI dispatcher or from any thread is logged to a text file, shown in
 * an error box, and then ends the process with exit code -1. Logging walks the chain of inner
 * exceptions recursively and appends each one to the same file. InitApp needs Application.Current
 * to exist, so it is called once the WPF application has been created.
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

        public static bool CheckSingleInstance(Mutex mutex, int broadcastMsg)
        {
            // A zero timeout makes this a non-blocking probe. On success, one acquisition is
            // released right away, so this call leaves the mutex's ownership count as it was.
            if (mutex.WaitOne(TimeSpan.Zero, true))
            {
                mutex.ReleaseMutex();
                return true;
            }
            // Posted to HWND_BROADCAST, so every top-level window receives the message and a
            // running copy can bring itself forward.
            NativeMethods.PostMessage((IntPtr)NativeMethods.HWND_BROADCAST, broadcastMsg, IntPtr.Zero, IntPtr.Zero);
            return false;
        }

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            try
            {
                ShowMessage(e.ExceptionObject as Exception);
            }
            finally
            {
                // Exit sits in finally, so the process still terminates if logging or the message
                // box throws.
                Environment.Exit(-1);
            }
        }

        private static void Current_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            try
            {
                ShowMessage(e.Exception);
                // Marking the exception handled does not keep the app alive, because the finally
                // block exits anyway.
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
            // The default name has one-second resolution. The writer opens in append mode, so
            // crashes within the same second share one file.
            var logPath = string.IsNullOrEmpty(logFilePath)
                ? Path.GetTempPath() + @"\errorLog_" + DateTime.Now.ToString("yyyy-MM-dd_HHmmss") + ".txt"
                : logFilePath;

            using (var writer = new StreamWriter(logPath, true))
            {
                AssemblyName name = Assembly.GetExecutingAssembly().GetName();
                writer.WriteLine(string.Format("{0} {1}", name.Name, name.Version));
                writer.WriteLine((ex != null ? ex.Message : null));
                writer.WriteLine((ex != null ? ex.StackTrace : null));
                writer.WriteLine();
            }

            // Recursion passes the resolved path, so inner exceptions land in the same file. For
            // example, an exception with one inner exception writes two blocks, and each block
            // starts with the assembly name and version.
            if (ex?.InnerException != null)
            {
                LogUnhandledException(ex.InnerException, logPath);
            }
            return logPath;
        }

        private static void ShowMessage(Exception ex)
        {
            var logPath = LogUnhandledException(ex);
            // The log path is split into directory and file name and then joined again, so the box
            // shows the full file location.
            var message = (ex != null ? ex.Message : null) + "\n\nLocation of Error Log file: " +
                 Environment.NewLine + Path.GetDirectoryName(logPath) + @"\" +
                 Path.GetFileName(logPath) + ".";
            MessageBox.Show(message, "Application Error", MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }
}
