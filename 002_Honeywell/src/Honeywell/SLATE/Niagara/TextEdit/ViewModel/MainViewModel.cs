/*
 * Backs the main window, which lists language profiles from DataProvider. Edit loads the selected
 * language on a worker thread and then opens the editor. AddNew and Import open modal windows and
 * then bring the list back in line with DataProvider. Remove confirms, then deletes the profile
 * through the device service. Export writes an archive on a worker thread. IsBusy is raised around
 * the background work.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using Honeywell.SLATE.Common.DataTypes;
using Honeywell.SLATE.Common.Services;
using Honeywell.SLATE.Common.WPF.Messages;
using Honeywell.SLATE.Common.WPF.Service;
using Honeywell.SLATE.Common.WPF.ViewModel;
using Honeywell.SLATE.Niagara.TextEdit.Configuration;
using Honeywell.SLATE.Niagara.TextEdit.Services;
using Honeywell.SLATE.Common.Strings;
using Honeywell.SLATE.Common.DataTypesRegister;

namespace Honeywell.SLATE.Niagara.TextEdit.ViewModel
{
    public class MainViewModel : ViewModelNiagaraDialogBase
    {
        /// <summary>
        /// The limit AddNew checks before opening the new-language window.
        /// </summary>
        private const byte MaxNumberOfLanguages = 12;
        /// <summary>
        /// Carries the chosen archive path to the import window.
        /// </summary>
        private readonly FileSelectionService _fileSelectionService;
        private SlateLanguage _selectedLanguage = null;
        private RelayCommand _export = null;
        private RelayCommand _import = null;
        private RelayCommand _edit = null;
        private RelayCommand _cancel = null;
        private RelayCommand _addNew = null;
        private RelayCommand _remove = null;
        private bool _isBusy = false;          

        public MainViewModel(SlateDeviceService deviceService, IWindowManager windowManager, FileSelectionService fileSelectionService)
            : base(deviceService, windowManager)
        {
            _fileSelectionService = fileSelectionService;
            // Takes an initial snapshot; AddNew and Import bring it up to date later.
            Languages = new ObservableCollection<SlateLanguage>(DataProvider.LanguageProfiles);
               
        }

        #region Events/Handlers
        #endregion

        #region Private properties
        #endregion
                      
        #region Private methods

        /// <summary>
        /// Decides whether Edit and Remove can run.
        /// </summary>
        private bool IsLanguageSelected()
        {
            return (SelectedLanguage != null);
        }

        /// <summary>
        /// Brings Languages in line with DataProvider by difference, comparing items with Contains,
        /// that is, by SlateLanguage equality. Profiles missing from the list are added, then
        /// entries no longer present are removed. Removals are collected first because removing
        /// from an ObservableCollection while enumerating it throws InvalidOperationException.
        /// </summary>
        private void RefreshLanguages()
        {
            // add new once
            IEnumerable<SlateLanguage> languageProfiles = DataProvider.LanguageProfiles;
            foreach (var sl in languageProfiles.Where(sl => !Languages.Contains(sl)))
                Languages.Add(sl);

            // remove deleted
            var removedLanguages = new List<SlateLanguage>();
            foreach (var sl in Languages)
            {
                if (!languageProfiles.Contains(sl))
                    removedLanguages.Add(sl);
            }

            foreach (SlateLanguage sl in removedLanguages)
                Languages.Remove(sl);
        }
        #endregion

        #region Public properties
        public ObservableCollection<SlateLanguage> Languages { get; }
        public SlateLanguage SelectedLanguage    
        {
	        get
	        {
                return _selectedLanguage;
	        }
	        set
	        {
                if ( value == _selectedLanguage ) return;
                _selectedLanguage = value;

                // Raises a change for every property.
                RaisePropertyChanged("");
	        }
        }
        #endregion

        # region Public commands

        public RelayCommand Edit
        {
            get
            {
                return _edit ?? (_edit = new RelayCommand(() =>
                {
                    // SetLanguage runs off the UI thread. Opening the editor is queued to the UI
                    // thread without waiting, so the finally block can clear IsBusy before the
                    // window appears.
                    new Thread(() =>
                    {
                        try
                        {
                            IsBusy = true;
                            DeviceService.SetLanguage(SelectedLanguage);
                            DispatcherHelper.CheckBeginInvokeOnUI(
                                () => WindowManager.ShowModalWindow(TextEditWindow.Editor, owner: TextEditWindow.Main));
                        }
                        catch (Exception e)
                        {
                            MessengerInstance.Send(new ShowDialogMessage(DialogTypes.Error,
                                "SLATE Strings loading failed. " + e.Message));
                        }
                        finally
                        {
                            IsBusy = false;
                        }
                    }).Start();
                }, IsLanguageSelected));
            }
        }

        public RelayCommand Remove
        {
            get
            {
                return _remove ?? (_remove = new RelayCommand(() =>
                {
                    // Returns without action if the selection is not in the list.
                    SlateLanguage removeLanguage = Languages.FirstOrDefault(l => l == SelectedLanguage);
                    if (removeLanguage == null) 
                        return;

                    var dialog = new ShowDialogMessage(DialogTypes.YesNo, "Do you really want to remove " + removeLanguage.Name +
                                                       " language profile?");
                    Messenger.Default.Send(dialog);
                    // Result is read right after Send, so it depends on the dialog being answered
                    // synchronously.
                    if (dialog.Result != MessageBoxResult.Yes) 
                        return;

                    try
                    {
                        // The list is updated only when the device service removal succeeds;
                        // otherwise an error is shown and the entry stays.
                        DeviceService.RemoveLanguageProfile(removeLanguage);
                        Languages.Remove(removeLanguage);
                    }
                    catch(Exception e)
                    {
                        MessengerInstance.Send(new ShowDialogMessage(DialogTypes.Error, "Unable to remove language " + removeLanguage.Name + ". " + e.Message));
                    }
                }, IsLanguageSelected));
            }
        }

        public RelayCommand Export
        {
            get
            {
                return _export ?? (_export = new RelayCommand(() =>
                {
                    // The default file name is the device name plus a suffix. A null or empty path
                    // means the user cancelled.
                    string path = WindowManager.ShowSaveFileDialog("Save SLATE Language Archive...",
                        "SLATE Language Archive|*.sxn", Device.DeviceName + "_LanuageArchive");
                    if (String.IsNullOrEmpty(path))
                        return;

                    // Both the completion and the error dialogs are marshalled back to the UI
                    // thread.
                    new Thread(() =>
                    {
                        try
                        {
                            IsBusy = true;
                            DeviceService.ExportLanguage(path);
                            DispatcherHelper.CheckBeginInvokeOnUI(
                                () => WindowManager.ShowDialog(DialogTypes.Info, "Language export completed."));
                        }
                        catch (Exception ex)
                        {                            
                            DispatcherHelper.CheckBeginInvokeOnUI(() => WindowManager.ShowDialog(DialogTypes.Error, ex.Message));
                        }
                        finally
                        {
                            IsBusy = false;
                        }
                    }).Start();
                }));
            }
        }

        public RelayCommand Import
        {
            get
            {
                return _import ?? (_import = new RelayCommand(() =>
                {
                    string path = WindowManager.ShowOpenFileDialog("SLATE Language Archive|*.sxn");
                    if (String.IsNullOrEmpty(path))
                        return;
                    
                    // The import window opens only for an existing file.
                    if (System.IO.File.Exists(path))
                    {
                        _fileSelectionService.LanguageFilePath = path;
                        WindowManager.ShowModalWindow(TextEditWindow.Import, owner: TextEditWindow.Main);  
                    }
                    // The list is rebuilt from DataProvider in every case, replacing all entries.
                    Languages.Clear();
                    foreach (SlateLanguage sl in DataProvider.LanguageProfiles)
                    {
                        Languages.Add(sl);
                    }

                }));
            }
        }

        public RelayCommand AddNew
        {
            get
            {
                return _addNew ?? (_addNew = new RelayCommand(() =>
                {
                    // For example, with 12 profiles only an info message is shown.
                    if (Languages.Count >= MaxNumberOfLanguages)
                    {
                        WindowManager.ShowDialog(DialogTypes.Info, 
                            String.Format("Max. number of languages for the SLATE KIT is {0}.", MaxNumberOfLanguages));
                    }
                    else
                    {
                        // The window is modal, so RefreshLanguages runs after it closes and picks
                        // up any profile it created.
                        WindowManager.ShowModalWindow(TextEditWindow.SelectNewLanguage,
                            owner: TextEditWindow.Main);
                        RefreshLanguages();
                    }
                }));
            }
        }

        public RelayCommand Cancel
        {
            get
            {
                return _cancel ?? (_cancel = new RelayCommand(() =>
                {
                    WindowManager.CloseWindow(TextEditWindow.Main);
                }));
            }
        }


        #endregion
        /// <summary>
        /// Set from the worker threads in Edit and Export. A change raises a notification for all
        /// properties.
        /// </summary>
        public bool IsBusy
        {
            get
            {
                return _isBusy;
            }
            set
            {
                if (_isBusy == value) return;
                _isBusy = value;

                RaisePropertyChanged("");
            }
        }
    }
}
