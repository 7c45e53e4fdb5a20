/*
 * Serves as the base for application windows. On load it forwards the event to a
 * ViewModelSlateBase DataContext and takes focus. On closing it lets that view model cancel
 * through the CancelEventArgs. On close it sends WindowClosedMessage so window managers untrack
 * it.
 */
using GalaSoft.MvvmLight.Messaging;
using Honeywell.SLATE.Common.WPF.Messages;
using Honeywell.SLATE.Common.WPF.ViewModel;
using System;
using System.ComponentModel;
using System.Windows;

namespace Honeywell.SLATE.Common.WPF.View
{
    /// <summary>
    /// Common Slate Window Methods
    /// </summary>
    public abstract class SlateWindow : Window
    {
        protected SlateWindow()
        {
            Closing += OnClosing;
            Closed += OnClosed;
            Loaded += OnLoaded;
        }

        private void OnClosing(object sender, CancelEventArgs cancelEventArgs)
        {
            // A DataContext of any other type is ignored, and the close goes ahead.
            var viewModel = DataContext as ViewModelSlateBase;
            viewModel?.Closing(sender, cancelEventArgs);
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (DataContext is ViewModelSlateBase viewModel)
                viewModel.Loaded(sender, e);

            Focus();
        }

        private void OnClosed(object sender, EventArgs eventArgs)
        {
            Messenger.Default.Send(new WindowClosedMessage(this));
        }
    }
}
