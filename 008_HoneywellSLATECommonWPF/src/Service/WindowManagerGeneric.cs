/*
 * Performs the same window tracking as WindowManager, but its keys are of type T, for example an
 * enum of window identifiers. Keys map to window types through the configuration. Show requests
 * run on the UI thread through DispatcherHelper. Closes arrive either directly or from a
 * SlateWindow's WindowClosedMessage, and both paths end in CloseWindow. Notification messages add
 * the main window to tracking and, on shutdown, close every tracked window before the application
 * exits. All access to the open-window list goes through one lock.
 */
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using Honeywell.SLATE.Common.WPF.Configuration;
using Honeywell.SLATE.Common.WPF.Messages;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Honeywell.SLATE.Common.WPF.Service
{
    /// <summary>
    /// Manages window creation and messaging
    /// </summary>
    public class WindowManagerGeneric<T>
    {
        #region Services
        /// <summary>
        /// Windows opened here plus the main window; only touched under _lock.
        /// </summary>
        private readonly List<Window> _openedWindows = new List<Window>();
        /// <summary>
        /// Maps each key to the Window type created for it. Lookups go by runtime type, so keys
        /// sharing a type share one window.
        /// </summary>
        private readonly Dictionary<T, Type> _windowsMap;
        #endregion

        private readonly object _lock = new object();

        #region Closing windows logic
        /// <summary>
        /// Key of the window being closed, null while none is, so every mapped key, default(T)
        /// included, can be closed.
        /// </summary>
        private object _closingWindow;
        #endregion
        
        public WindowManagerGeneric(IWindowConfiguration<T> config)
        {
            var messenger = Messenger.Default;
            // This instance receives every NotificationMessage and WindowClosedMessage sent on the
            // default messenger. The messenger calls it synchronously on the sending thread.
            messenger.Register<NotificationMessage>(this, ProcessNotificationMessage);
            messenger.Register<WindowClosedMessage>(this, CloseWindowFromMessage);
            _windowsMap = config.GetWindowsMap();
        }

        /// <summary>
        /// Finds the first key whose type equals the closed window's runtime type; windows of other
        /// types are ignored. The lock is left before CloseWindow takes it again.
        /// </summary>
        private void CloseWindowFromMessage(WindowClosedMessage message)
        {
            T window;

            lock (_lock)
            {
                var type = message.WindowToClose.GetType();
                if (!_windowsMap.ContainsValue(type)) return;

                window = _windowsMap
                    .FirstOrDefault(w => w.Value == type).Key;
            }

            CloseWindow(window);
        }

        public void CloseWindow(T window)
        {
            lock (_lock)
            {
                // Equals(object, object) boxes a value-type key to compare it with the stored one.
                // The nested call made by Close, through Closed and WindowClosedMessage on the
                // same thread, re-enters the lock and stops here.
                if (Equals(_closingWindow, window) || !_windowsMap.ContainsKey(window))
                {
                    return;
                }

                var windowToClose = _openedWindows.FirstOrDefault(w => w.GetType() == _windowsMap[window]);

                // No tracked instance of this type means there is nothing to close.
                if (windowToClose == null) return;

                // Exceptions from Close are dropped. The finally block always untracks the window
                // and resets the guard.
                try
                {
                    _closingWindow = window;
                    windowToClose.Close();
                }
                catch (Exception)
                {
                }
                finally
                {
                    _openedWindows.Remove(windowToClose);
                    _closingWindow = null;
                }
            }
        }

        private void ProcessNotificationMessage(NotificationMessage message)
        {
            lock (_lock)
            {
                if (message.Notification == Notifications.NotifyShutdown)
                {
                    // A copy is iterated because each Close leads back into CloseWindow, which
                    // removes entries from _openedWindows.
                    foreach (var window in _openedWindows.ToList())
                    {
                        window.Close();
                    }

                    Application.Current.Shutdown();
                }
                else if (message.Notification == Notifications.NotifyMainWindow)
                {
                    // Tracks the main window only once, so the shutdown loop closes it too.
                    if (!_openedWindows.Contains(Application.Current.MainWindow))
                        _openedWindows.Add(Application.Current.MainWindow);
                }
            }
        }

        /// <summary>
        /// Returns after queueing or, on the UI thread, after the action has run inline; the
        /// re-entrant lock lets the inline action lock again. DispatcherHelper must have been
        /// initialised.
        /// </summary>
        private void ShowNewWindow(T window, T parent)
        {
            lock (_lock)
            {
                if (!_windowsMap.ContainsKey(window))
                {
                    return;
                }

                var windowType = _windowsMap[window];

                var openedWindow = _openedWindows.FirstOrDefault(w => w.GetType() == windowType);
                // Only a tracked instance that is hidden matches here. With no instance, the
                // null-conditional gives null, which is not false.
                if (openedWindow?.IsVisible == false)
                {
                    _openedWindows.Remove(openedWindow);
                    // Copied because the lambda captures the variable, which is set to null right
                    // after.
                    var openedWindowCopy = openedWindow;
                    DispatcherHelper.CheckBeginInvokeOnUI(() => openedWindowCopy.Close());
                    openedWindow = null;
                }

                if (openedWindow != null)
                {
                    // A visible instance gets focus instead of a duplicate being opened.
                    DispatcherHelper.CheckBeginInvokeOnUI(() => openedWindow.Focus());
                }
                else
                {
                    DispatcherHelper.CheckBeginInvokeOnUI(() =>
                    {
                        // Runs on the UI thread, under the lock again, unless an earlier queued call
                        // has opened a window of this type meanwhile; the window type needs a
                        // parameterless constructor.
                        Window newWindow;
                        lock (_lock)
                        {
                            if (_openedWindows.Any(w => w.GetType() == windowType)) return;
                            newWindow = Activator.CreateInstance(windowType) as Window;
                            _openedWindows.Add(newWindow);
                        }

                        // A parent that is a mapped key makes the window modal. Its owner is the
                        // parent type's tracked window, or null if none is open, and ShowDialog
                        // blocks until it closes.
                        if (parent != null && _windowsMap.ContainsKey(parent))
                        {
                            Window owningWindow;
                            lock (_lock)
                            {
                                owningWindow = _openedWindows
                                    .FirstOrDefault(w => w.GetType() == _windowsMap[parent]);
                            }
                            newWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                            newWindow.Owner = owningWindow;
                            newWindow.ShowInTaskbar = false;
                            newWindow.ShowDialog();
                        }
                        else
                        {
                            newWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                            newWindow.Show();
                        }

                    });
                }
            }
        }

        /// <summary>
        /// parent is a key, not a Window.
        /// </summary>
        public void ShowModalWindow(T window, T parent)
        {
            ShowNewWindow(window, parent);
        }

        public void ShowNewWindow(T window)
        {
            // For a reference-type T, default(T) is null, which gives a modeless window centred on
            // the screen.
            ShowNewWindow(window, default(T));
        }

        public string ShowOpenFileDialog(string filter)
        {
            // FilterIndex is 1-based, so the first filter pair is preselected.
            var dlg = new OpenFileDialog
            {
                Filter = filter,
                FilterIndex = 1,
                Multiselect = false
            };

            bool? result = dlg.ShowDialog();

            // Cancelling makes ShowDialog return false or null, which yields null here.
            if (result == true)
            {
                return dlg.FileName;
            }

            return null;
        }

        public string[] ShowOpenFilesDialog(string filter)
        {
            var dlg = new OpenFileDialog
            {
                Filter = filter,
                FilterIndex = 1,
                Multiselect = true
            };

            bool? result = dlg.ShowDialog();

            if (result == true)
            {
                return dlg.FileNames;
            }

            // Cancelling yields an empty array rather than null.
            return new string[] { };
        }

        /// <summary>
        /// Save passed file using save dialog. Returns file name that was selected. Null if canceled.
        /// </summary>
        public string ShowSaveFileDialog(string title, string filter, string fileName)
        {
            // Create a File Save As dialog box
            var dlg = new SaveFileDialog
            {
                Title = title,
                FileName = fileName,
                Filter = filter,
                FilterIndex = 1,
            };

            bool? result = dlg.ShowDialog();

            if (result == true)
            {
                return dlg.FileName;
            }

            return null;
        }

        /// <summary>
        /// The synchronous Send lets SlateMainWindow's handler fill in Result before it is read.
        /// Without a handler it stays None.
        /// </summary>
        public MessageBoxResult ShowDialog(DialogTypes type, string message)
        {
            var dialogMessage = new ShowDialogMessage(type, message);
            Messenger.Default.Send(dialogMessage);
            return dialogMessage.Result;
        }
    }
}
