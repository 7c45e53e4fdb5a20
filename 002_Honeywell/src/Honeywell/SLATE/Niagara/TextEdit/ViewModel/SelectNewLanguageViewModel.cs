using System.Collections.Generic;
using System.Linq;
using System.Windows;

using GalaSoft.MvvmLight.CommandWpf;

using Honeywell.SLATE.Common.DataTypes;
using Honeywell.SLATE.Common.Services;
using Honeywell.SLATE.Common.WPF.Messages;
using Honeywell.SLATE.Common.WPF.Service;
using Honeywell.SLATE.Common.WPF.ViewModel;
using Honeywell.SLATE.Niagara.TextEdit.Configuration;

namespace Honeywell.SLATE.Niagara.TextEdit.ViewModel
{
    /// <summary>
    /// Class SelectNewLanguageViewModel - the View Model for the Select New Language dialog.
    /// </summary>
    public class SelectNewLanguageViewModel : ViewModelNiagaraDialogBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SelectNewLanguageViewModel"/> class.
        /// </summary>
        /// <param name="deviceService">Language device interface.</param>
        /// <param name="windowManager">Dialog interface.</param>
        public SelectNewLanguageViewModel(SlateDeviceService deviceService, IWindowManager windowManager)
            : base(deviceService, windowManager)
        {
        }

        /// <summary>
        /// Add handler executed when the dialog was successfully loaded.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="eventArgs">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        public override void Loaded(object sender, RoutedEventArgs eventArgs)
        {
            // Clears any choice left from an earlier opening, so Add stays disabled until the user
            // picks a language.
            SelectedLanguage = null;
        }

        /// <summary>
        /// Gets the languages that can added into the Target Text Edit project.
        /// </summary>
        /// <value>The languages to add.</value>
        public IEnumerable<SlateLanguage> LanguagesToAdd
        {
            // Computed on each read, so it reflects profiles added since the last time the dialog
            // opened.
            get
            {
                // Get the already installed languages
                IEnumerable<string> existingLangs = DataProvider.LanguageProfiles.Select(e => e.TwoLetterCode);

                // return languages without existing ones
                return SlateLanguage.GetLanguages().Where(e => !existingLangs.Contains(e.TwoLetterCode));
            }
        }

        /// <summary>
        /// Gets or sets the selected language.
        /// </summary>
        /// <value>The selected language.</value>
        public SlateLanguage SelectedLanguage { get; set; }

        private RelayCommand _add;
        /// <summary>
        /// Gets the add language command.
        /// </summary>
        /// <value>The add command.</value>
        public RelayCommand Add
        {
            get
            {
                // Enabled only when a language is selected.
                return _add ?? (_add = new RelayCommand(() =>
                {
                    try
                    {
                        // Add the new language.
                        DeviceService.AddLanguageProfile(SelectedLanguage);
                    }
                    catch (System.Exception ex)
                    {
                        // A failure is reported through the messenger instead of being rethrown; a
                        // null message becomes an empty string.
                        MessengerInstance.Send(new ShowDialogMessage(DialogTypes.Error, ex.Message ?? ""));
                    }
                    finally
                    {
                        // The dialog closes whether the add succeeded or failed.
                        Cancel.Execute(null);
                    }
                },
                () => SelectedLanguage != null));
            }
        }

        private RelayCommand _cancel;
        /// <summary>
        /// Gets the cancel command.
        /// </summary>
        /// <value>The cancel command.</value>
        public RelayCommand Cancel
        {
            get
            {
                return _cancel ?? (_cancel = new RelayCommand(
                    () => WindowManager.CloseWindow(TextEditWindow.SelectNewLanguage)));
            }
        }
    }
}
