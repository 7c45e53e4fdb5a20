/*
 * Serves as the base view model. It adds caller-name property notifications, a refresh-all helper,
 * and empty Loaded and Closing hooks that SlateWindow invokes.
 */
using GalaSoft.MvvmLight;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.Windows;

namespace Honeywell.SLATE.Common.WPF.ViewModel
{
    /// <summary>
    /// Common functionality for Slate ViewModels
    /// </summary>
    public abstract class ViewModelSlateBase : ViewModelBase
    {
        public override void RaisePropertyChanged([CallerMemberName] string caller = "")
        {
            base.RaisePropertyChanged(caller);
        }

        protected void RefreshBindings()
        {
            // An empty property name tells WPF bindings that every property changed, so all of
            // them are read again.
            RaisePropertyChanged(string.Empty);
        }

        public virtual void Loaded(object sender, RoutedEventArgs eventArgs) { }

        public virtual void Closing(object sender, CancelEventArgs eventArgs) { }
    }
}
