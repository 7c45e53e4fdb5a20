/*
 * Backs the Limit Module Wizard's main window. It exposes three commands: two open the input setup
 * and block setup dialogs modally from the wizard, and the third closes the wizard. The work of
 * editing is done in those two dialogs' own view models.
 */
namespace Honeywell.SLATE.Niagara.ModuleConfig.ViewModel
{
    using System.Windows;

    using Common.Services;
    using Common.WPF.Service;
    using Common.WPF.ViewModel;

    using Configuration;

    using GalaSoft.MvvmLight.CommandWpf;

    /// <summary>
    /// Represents a view model for the Limit Module Wizard window.
    /// </summary>
    public class LimitWizardViewModel : ViewModelNiagaraDialogBase
    {
        #region fields

        private RelayCommand _closeWindow;
        private RelayCommand _inputSetup;
        private RelayCommand _blockSetup;
        #endregion

        #region constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="LimitWizardViewModel"/> class.
        /// </summary>
        /// <param name="deviceService">The device service.</param>
        /// <param name="windowManager">The window manager.</param>
        public LimitWizardViewModel(SlateDeviceService deviceService, IWindowManager windowManager)
            : base(deviceService, windowManager)
        {
        }
        #endregion

        #region commands

        public RelayCommand InputSetup
        {
            get
            {
                // Each command is created on its first read and then reused, so the bound buttons
                // keep the same instance.
                return _inputSetup ?? (_inputSetup = new RelayCommand(OpenInputSetup, false));
            }
        }

        public RelayCommand BlockSetup
        {
            get
            {
                return _blockSetup ?? (_blockSetup = new RelayCommand(OpenBlockSetup, false));
            }
        }

        public RelayCommand CloseWindow
        {
            get
            {
                return _closeWindow ?? (_closeWindow = new RelayCommand(() => WindowManager.CloseWindow(ModuleConfigWindow.LimitWizard), false));
            }
        }
        #endregion

        private void OpenInputSetup()
        {
            // Opens the input setup window modally, naming the wizard window as the second
            // argument.
            WindowManager.ShowModalWindow(ModuleConfigWindow.LimitInputSetup, ModuleConfigWindow.LimitWizard);
        }

        private void OpenBlockSetup()
        {
            // Same as OpenInputSetup, but for the block setup window.
            WindowManager.ShowModalWindow(ModuleConfigWindow.LimitBlockSetup, ModuleConfigWindow.LimitWizard);
        }
    }
}
