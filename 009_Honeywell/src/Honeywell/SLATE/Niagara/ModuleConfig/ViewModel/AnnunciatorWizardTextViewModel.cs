/*
 * Backs the annunciator text editor by exposing the input names and diagnostic texts of the
 * analyzer selected in the owning wizard view model. A flag tracks unsaved edits, and the device
 * service saves or reloads them. TextChanged sets the flag, which also enables SaveStrings. On
 * close with pending edits, the user is asked to save; any other answer reloads the custom
 * strings. The flag is then cleared and the editor window closes.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using GalaSoft.MvvmLight.CommandWpf;
using Honeywell.SLATE.Common.Services;
using Honeywell.SLATE.Common.WPF.Messages;
using Honeywell.SLATE.Common.WPF.Service;
using Honeywell.SLATE.Common.WPF.ViewModel;
using Honeywell.SLATE.Niagara.ModuleConfig.Configuration;

namespace Honeywell.SLATE.Niagara.ModuleConfig.ViewModel
{
    public class AnnunciatorWizardTextViewModel : ViewModelNiagaraDialogBase
    {
        #region Private fields

        private readonly AnnunciatorWizardViewModel _annunciatorWizardViewModel;
        /// <summary>
        /// Set by TextChanged and cleared after a successful save or on close; it also serves as
        /// the CanExecute condition of SaveStrings.
        /// </summary>
        private bool _isTextChanged;
        private RelayCommand _textChanged;
        private RelayCommand _saveStrings;
        private RelayCommand _closeStringsEditor;
        
        #endregion

        #region Constructor

        public AnnunciatorWizardTextViewModel(SlateDeviceService deviceService, IWindowManager windowManager, AnnunciatorWizardViewModel annunciatorWizardViewModel) : base(deviceService, windowManager)
        {
            _annunciatorWizardViewModel = annunciatorWizardViewModel;
        }
        
        #endregion

        #region Commands

        public RelayCommand SaveStrings
        {
            get
            {
                return _saveStrings ?? (_saveStrings = new RelayCommand(() =>
                {
                    try
                    {
                        DeviceService.SaveCustomStrings();
                        // The flag is cleared only after a successful save, so a failed save keeps
                        // the command enabled for another try.
                        _isTextChanged = false;
                    }
                    catch (Exception ex)
                    {
                        MessengerInstance.Send(new ShowDialogMessage(DialogTypes.Error, "Unable to save custom text. " + ex.Message));
                    }
                }, () => _isTextChanged));
            }
        }
        
        public RelayCommand CloseStringsEditor
        {
            get { return _closeStringsEditor ?? (_closeStringsEditor = new RelayCommand(OnCloseEditText)); }
        }

        public RelayCommand TextChanged
        {
            get { return _textChanged ?? (_textChanged = new RelayCommand(() => _isTextChanged = true)); }
        }

        #endregion

        #region Public properties

        public IEnumerable<Analyzer.AnnunciatorInput> AnalyzerInputs
        {
            get { return _annunciatorWizardViewModel.AnalyzerInputs; }
        }

        public IEnumerable<Analyzer.DiagnosticText> DiagnosticTexts
        {
            // This is read from the wizard on every access, so it follows the wizard's current
            // analyzer selection.
            get { return _annunciatorWizardViewModel.SelectedAnalyzer.DiagnosticTexts; }
        }

        #endregion

        /// <summary>
        /// Composed on each read from the selected module and the wizard's selected analyzer.
        /// </summary>
        public string Title { get { return "Edit Annunciator Text - " + SelectedModule.Name + " - " + _annunciatorWizardViewModel.SelectedAnalyzer.Name; } }

        #region Private methods

        private void OnCloseEditText()
        {
            if (_isTextChanged)
            {
                var message = new ShowDialogMessage(DialogTypes.Question, "Do you wish to save your changes before closing?");
                MessengerInstance.Send(message);
                // The answer is read right after Send, so it depends on a recipient setting Result
                // during the send; any answer other than Yes takes the reload path.
                if (message.Result == MessageBoxResult.Yes)
                {
                    // A failed save shows its own error dialog, and the editor still closes below.
                    SaveStrings.Execute(null);
                }
                else
                {
                    try
                    {
                        // Reloads the custom strings instead of saving them, which is the path
                        // taken when the user declines to save.
                        DeviceService.ReloadCustomStrings();

                    }
                    catch (Exception ex)
                    {
                        MessengerInstance.Send(new ShowDialogMessage(DialogTypes.Error, "Configuration error. " + ex.Message));
                    }
                       
                    
                }
                // The flag is reset whatever the outcome, including after a failed save or reload.
                _isTextChanged = false;
            }

            // The editor window closes in every case, with or without pending changes.
            WindowManager.CloseWindow(ModuleConfigWindow.AnnunciatorEditText);
        }
        
        #endregion

    }
}
