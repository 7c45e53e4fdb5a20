/*
 * Tracks open WPF windows by mapping caller-chosen keys, read once from the configuration, to
 * window types; each lookup finds the first tracked instance of the key's type. Show requests are
 * queued onto the UI thread through DispatcherHelper. Closing happens either on request or when a
 * SlateWindow's Closed event arrives as a WindowClosedMessage, and both paths end in CloseWindow.
 * Notification messages from the main window add it to tracking and, on shutdown, close every
 * tracked window before the application exits. File and message dialogs are offered alongside.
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
    public class WindowManager : IWindowManager
    {
        #region services
        /// <summary>
        /// Windows this manager opened, plus the main window once NotifyMainWindow arrives. Every
        /// read and write happens under _lock.
        /// </summary>
        private readonly List<Window> _openedWindows = new List<Window>();
        /// <summary>
        /// Keys are the identifiers callers pass to the Show and Close methods; values are the
        /// window types to create. Keys sharing a type resolve to the same tracked window.
        /// </summary>
        private readonly Dictionary<object, Type> _windowsMap;
        #endregion

        private readonly object _lock = new object();

        #region Closing windows logic
        /// <summary>
        /// Key being closed right now, null otherwise. Close raises Closed, SlateWindow sends
        /// WindowClosedMessage, and the handler calls CloseWindow again on the same thread. The
        /// re-entrant lock lets that nested call in, and this field makes it return at once.
        /// </summary>
        private object _closingWindow;
        #endregion

        public WindowManager(IWindowConfiguration config)
        {
            var messenger = Messenger.Default;
            // Messenger.Default sends synchronously, so these handlers run on whichever thread
            // sends the message.
            messenger.Register<NotificationMessage>(this, ProcessNotificationMessage);
            messenger.Register<WindowClosedMessage>(this, CloseWindowFromMessage);
            _windowsMap = config.GetWindowsMap();
        }

        /// <summary>
        /// Turns a closed window back into a key: the first map entry whose type equals the
        /// window's runtime type. Windows of unmapped types are ignored. The lock is released
        /// before CloseWindow takes it again.
        /// </summary>
        private void CloseWindowFromMessage(WindowClosedMessage message)
        {
            object window;
            lock (_lock)
            {
                var type = message.WindowToClose.GetType();
                if (!_windowsMap.ContainsValue(type)) return;

                window = _windowsMap
                    .FirstOrDefault(w => w.Value == type).Key;
            }

            CloseWindow(window);
        }

        public void CloseWindow(object window)
        {
            lock (_lock)
            {
                // Stops the nested call made while this key is being closed, and ignores keys that
                // were never mapped.
                if (Equals(_closingWindow, window) || !_windowsMap.ContainsKey(window))
                {
                    return;
                }

                // If no instance of the type is tracked, for example because it was already
                // removed, nothing happens.
                var windowToClose = _openedWindows.FirstOrDefault(w => w.GetType() == _windowsMap[window]);

                if (windowToClose == null) return;

                // Any exception from Close is swallowed. The finally block still untracks the
                // window and clears the guard, so the key can be closed again later.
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
                    // A copy is iterated because each Close leads back into CloseWindow through
                    // WindowClosedMessage, which removes the window from _openedWindows during the
                    // loop.
                    foreach (var window in _openedWindows.ToList())
                    {
                        window.Close();
                    }
                    Application.Current.Shutdown();
                }
                else if (message.Notification == Notifications.NotifyMainWindow)
                {
                    // Added only once, whether or not its type is mapped, so the shutdown loop
                    // closes it as well.
                    if (!_openedWindows.Contains(Application.Current.MainWindow))
                        _openedWindows.Add(Application.Current.MainWindow);
                }
            }
        }

        /// <summary>
        /// Returns once the work is queued or, on the UI thread, after the action has run inline.
        /// DispatcherHelper needs DispatcherHelper.Initialize to have run.
        /// </summary>
        private void ShowNewWindow(object window, object parent)
        {
            lock (_lock)
            {
                if (!_windowsMap.ContainsKey(window))
                {
                    return;
                }

                var windowType = _windowsMap[window];

                var openedWindow = _openedWindows.FirstOrDefault(w => w.GetType() == windowType);
                // A tracked but hidden instance is untracked, closed on the UI thread and replaced
                // by a new one. With no instance, null?.IsVisible is null, not false, so this is
                // skipped.
                if (openedWindow?.IsVisible == false)
                {
                    _openedWindows.Remove(openedWindow);
                    // The lambda captures the variable, not its value, so without this copy the
                    // queued Close would read the null assigned below.
                    var openedWindowCopy = openedWindow;
                    DispatcherHelper.CheckBeginInvokeOnUI(() => openedWindowCopy.Close());
                    openedWindow = null;
                }

                if (openedWindow != null)
                {
                    // A visible instance already exists, so it gets focus instead of a second
                    // window being opened.
                    DispatcherHelper.CheckBeginInvokeOnUI(() => openedWindow.Focus());
                }
                else
                {
                    DispatcherHelper.CheckBeginInvokeOnUI(() =>
                    {
                        // The window type needs a public parameterless constructor. The instance
                        // is created and added on the UI thread, under the lock again, unless an
                        // earlier queued call has opened a window of this type meanwhile.
                        Window newWindow;
                        lock (_lock)
                        {
                            if (_openedWindows.Any(w => w.GetType() == windowType)) return;
                            newWindow = Activator.CreateInstance(windowType) as Window;
                            _openedWindows.Add(newWindow);
                        }

                        // A mapped parent key makes the window modal. Its owner is the tracked
                        // window of the parent's type, or null if none is open, and ShowDialog
                        // blocks until the new window closes.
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
        /// owner is a map key, not a Window. An unmapped owner gives a modeless window centred on
        /// the screen.
        /// </summary>
        public void ShowModalWindow(object window, object owner)
        {
            ShowNewWindow(window, owner);
        }

        public void ShowNewWindow(object window)
        {
            ShowNewWindow(window, null);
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

            // ShowDialog gives false or null when cancelled; only true returns a path, otherwise
            // the result is null.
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

            // Cancelling gives an empty array, never null.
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
        /// Send runs the recipients synchronously, so Result is already set when it is read. With
        /// no SlateMainWindow handler registered, it stays MessageBoxResult.None, the enum default.
        /// </summary>
        public MessageBoxResult ShowDialog(DialogTypes type, string message)
        {
            var dialogMessage = new ShowDialogMessage(type, message);
            Messenger.Default.Send(dialogMessage);
            return dialogMessage.Result;
        }
    }
}
