/*
 * Serves as the base for the main window. It shows message boxes requested through
 * ShowDialogMessage and tells the window managers, through notification messages, when it has
 * loaded and when it has closed. When IsSingleInstance is true, it also hooks its native window
 * procedure so that a custom window message brings it forward. The hook is added on
 * SourceInitialized and removed on Unloaded, together with the dialog registration. Closing this
 * window sends NotifyShutdown, which makes a window manager close every tracked window and shut
 * the application down.
 */
using GalaSoft.MvvmLight.Messaging;
using Honeywell.SLATE.Common.Helpers;
using Honeywell.SLATE.Common.WPF.Messages;
using Honeywell.SLATE.Common.WPF.Service;
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Interop;

namespace Honeywell.SLATE.Common.WPF.View
{
    /// <summary>
    /// Common Main Window Methods
    /// </summary>
    public class SlateMainWindow : SlateWindow
    {
        /// <summary>
        /// Defaults to false. It is read only once, in OnSourceInitialized, so it must be set
        /// before the native handle is created to take effect.
        /// </summary>
        public static readonly DependencyProperty IsSingleInstanceProperty =
            DependencyProperty.Register("IsSingleInstance", typeof(bool), typeof(SlateWindow),
                new PropertyMetadata(false));

        protected SlateMainWindow()
        {
            // false means only messages of exactly the ShowDialogMessage type are received, not
            // derived types.
            Messenger.Default.Register<ShowDialogMessage>(this, ShowDialog, false);
            Loaded += OnLoadEventHandler;
            Unloaded += OnUnloaded;
            Closed += OnClosed;
            SourceInitialized += OnSourceInitialized;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
        }

        private void OnUnloaded(object sender, RoutedEventArgs routedEventArgs)
        {
            Messenger.Default.Unregister<ShowDialogMessage>(this);
            var hwndSource = PresentationSource.FromVisual(this) as HwndSource;
            hwndSource?.RemoveHook(WndProc);
        }

        private void OnSourceInitialized(object sender, EventArgs eventArgs)
        {
            if (!IsSingleInstance)
                return;

            var hwndSource = PresentationSource.FromVisual(this) as HwndSource;
            hwndSource?.AddHook(WndProc);
        }

        /// <summary>
        /// Overwrite in derived classes to add new message handling
        /// </summary>
        [DebuggerStepThrough]
        protected virtual IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // handled is never set and zero is returned, so the message still goes on to default
            // processing.
            if (msg == NativeMethods.WM_SHOWME_MAIN)
            {
                ShowMe();
            }
            return IntPtr.Zero;
        }

        private void ShowDialog(ShowDialogMessage message)
        {
            MessageBoxButton button = MessageBoxButton.OK;
            var icon = MessageBoxImage.Asterisk;

            // Determine the button/icon combination to display
            switch (message.DialogType)
            {
                case DialogTypes.Info:
                case DialogTypes.Information:
                    button = MessageBoxButton.OK;
                    icon = MessageBoxImage.Asterisk;
                    break;
                case DialogTypes.Error:
                    button = MessageBoxButton.OK;
                    icon = MessageBoxImage.Hand;
                    break;
                case DialogTypes.Question:
                // Question and YesNo are the only types with Yes/No buttons, so only they can
                // return Yes or No to ShowDialog callers.
                case DialogTypes.YesNo:
                    button = MessageBoxButton.YesNo;
                    icon = MessageBoxImage.Question;
                    break;
                case DialogTypes.Warning:
                    button = MessageBoxButton.OK;
                    icon = MessageBoxImage.Exclamation;
                    break;
                // NoButton keeps the OK button and only drops the icon. Types not listed keep OK
                // with the Asterisk icon.
                case DialogTypes.NoButton:
                    icon = MessageBoxImage.None;
                    break;
            }

            var result = MessageBox.Show(message.Text, "SLATE Tool", button, icon);

            // Store result in the message so the caller can read it
            message.Result = result;
        }

        private void OnClosed(object sender, EventArgs eventArgs)
        {
            // SlateWindow's Closed handler was attached earlier in the base constructor, so
            // WindowClosedMessage goes out before this shutdown notice.
            Messenger.Default.Send(new NotificationMessage(Notifications.NotifyShutdown));
        }

        private void OnLoadEventHandler(object sender, RoutedEventArgs args)
        {
            // Lets the window manager add this window to its tracked list so shutdown closes it
            // too.
            Messenger.Default.Send(new NotificationMessage(Notifications.NotifyMainWindow));
        }

        protected void ShowMe()
        {
            if (WindowState == WindowState.Minimized)
            {
                WindowState = WindowState.Normal;
            }
            // According to some sources these steps gurantee that an app will be brought to foreground.
            var currentTopmost = Topmost;
            // ReSharper disable once RedundantAssignment
            Topmost = true;
            // Restoring the saved value leaves the Topmost setting as it was after the brief
            // raise.
            Topmost = currentTopmost;
        }

        public bool IsSingleInstance
        {
            get { return (bool)GetValue(IsSingleInstanceProperty); }
            set { SetValue(IsSingleInstanceProperty, value); }
        }
    }
}
