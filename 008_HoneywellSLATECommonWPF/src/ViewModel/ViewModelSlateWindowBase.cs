using Honeywell.SLATE.Common.WPF.Service;

namespace Honeywell.SLATE.Common.WPF.ViewModel
{
    /// <summary>
    /// Base for ViewModels that work with Windows (forms) and use Window Manager.
    /// </summary>
    public abstract class ViewModelSlateWindowBase : ViewModelSlateBase
    {
        /// <summary>
        /// Handed down so view models can open windows and dialogs without a reference to any view.
        /// </summary>
        protected readonly IWindowManager WindowManager;

        protected ViewModelSlateWindowBase(IWindowManager windowManager)
        {
            WindowManager = windowManager;
        }
    }
}
