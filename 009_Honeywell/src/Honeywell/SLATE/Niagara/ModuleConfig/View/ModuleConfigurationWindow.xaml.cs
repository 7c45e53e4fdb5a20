/*
 * Code-behind for the module configuration window: it reads its view model from DataContext and
 * turns two UI gestures into actions, sending a register-info message through the default
 * messenger or showing a hint while protect mode is on.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GalaSoft.MvvmLight.Messaging;
using Honeywell.SLATE.Common.DataTypesRegister;
using Honeywell.SLATE.Common.WPF.View;
using Honeywell.SLATE.Niagara.ModuleConfig.Messages;
using Honeywell.SLATE.Niagara.ModuleConfig.ViewModel;
using CommonServiceLocator;

namespace Honeywell.SLATE.Niagara.ModuleConfig.View
{
    /// <summary>
    ///     Interaction logic for ModuleConfigurationWindow.xaml
    /// </summary>
    public partial class ModuleConfigurationWindow : SlateWindow
    {
        #region Constructor

        public ModuleConfigurationWindow()
        {
            InitializeComponent();
        }
        
        #endregion

        #region Private properties

        private ModuleConfigurationViewModel ViewModel
        {
            get
            { 
                // Yields null when DataContext holds any other type.
                return DataContext as ModuleConfigurationViewModel; 
            }
        }

        #endregion

        #region Register info button event

        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            var registerInfo = ((Button) sender).CommandParameter as SlateRegisterBase;
            // Buttons whose CommandParameter is not a SlateRegisterBase are ignored and no message
            // is sent.
            if (registerInfo == null)
                return;

            Messenger.Default.Send(new ShowRegisterInfoMessage(registerInfo));
        }

        private void RegisterItem_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Outside protect mode the double-click does nothing here; only in protect mode is the
            // user told how to unlock editing.
            if (!ViewModel.IsProtectModeActive)
                return;

            MessageBox.Show(@"Uncheck the 'Protect Mode' checkbox in the lower left corner of the window to change value.", Title, MessageBoxButton.OK, MessageBoxImage.Information);
        }
        

        #endregion
    }
}
