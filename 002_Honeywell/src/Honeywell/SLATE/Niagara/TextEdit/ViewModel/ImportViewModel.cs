/*
 * Drives the language import dialog. On load, a worker thread opens the archive at
 * FileSelectionService's path, lists its languages and reads the device's designer modules.
 * Choosing a language rebuilds Modules on the UI thread by pairing device modules with archive
 * entries of the same module type. The import commands start another worker thread that passes the
 * archive, language and an optional module number to DeviceService, and the archive is disposed on
 * close.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Threading;
using Honeywell.SLATE.Common.DataTypes;
using Honeywell.SLATE.Common.Services;
using Honeywell.SLATE.Common.WPF.Service;
using Honeywell.SLATE.Common.WPF.ViewModel;
using Honeywell.SLATE.Niagara.TextEdit.Configuration;
using Honeywell.SLATE.Niagara.TextEdit.Services;

namespace Honeywell.SLATE.Niagara.TextEdit.ViewModel
{
    public class ImportViewModel : ViewModelNiagaraDialogBase
    {
        /// <summary>
        /// Static, so it is shared by every ImportViewModel instance; it is held only while the
        /// import thread is created and started, not while the import runs.
        /// </summary>
        private static readonly object Lock = new object();

        private readonly FileSelectionService _fileSelectionService;

        private bool _isBusy;
        private SlateLanguageArchive _languageArchive;
        private IEnumerable<SlateLanguage> _languages;
        private SlateLanguage _selectedLanguage;
        /// <summary>
        /// Designer modules of the device, captured in Loaded; RefreshModuleContainers iterates it,
        /// so it must be set before the first language is selected.
        /// </summary>
        private ISlateModuleDesigner[] _modulesCache;

        public ImportViewModel(IWindowManager windowManager, FileSelectionService fileSelectionService, SlateDeviceService deviceService)
            : base(deviceService, windowManager)
        {
            _fileSelectionService = fileSelectionService;
            Modules = new ObservableCollection<ModuleContainer>();
        }

        public string FileName
        {
            get { return Path.GetFileName(_fileSelectionService.LanguageFilePath); }
        }

        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                if (_isBusy == value) return;
                _isBusy = value;
                RaisePropertyChanged();
            }
        }

        public ObservableCollection<ModuleContainer> Modules { get; }

        public IEnumerable<SlateLanguage> Languages
        {
            get { return _languages; }
            set
            {
                if (_languages == value) return;
                _languages = value;
                RaisePropertyChanged();
            }
        }

        public SlateLanguage SelectedLanguage
        {
            get { return _selectedLanguage; }
            set
            {
                // Unlike Languages, there is no equality check, so assigning the same language
                // again still raises the change and rebuilds the module list.
                _selectedLanguage = value;
                RaisePropertyChanged();
                // Runs the rebuild on the UI thread, because Modules is an ObservableCollection
                // for the view and this setter is also called from the loading thread.
                DispatcherHelper.CheckBeginInvokeOnUI(RefreshModuleContainers);
            }
        }

        public RelayCommand Close
        {
            get
            {
                return new RelayCommand(() => WindowManager.CloseWindow(TextEditWindow.Import));
            }
        }

        private RelayCommand _importAll;
        public RelayCommand ImportAll
        {
            get { return _importAll ?? (_importAll = new RelayCommand(() => { StartImportAsync(); })); }
        }

        public ModuleContainer SelectedModule { get; set; }

        private RelayCommand _importSelected;
        public RelayCommand ImportSelected
        {
            // Enabled only while a module is selected; the import is limited to that module's
            // ModuleNumber, whereas ImportAll passes no number.
            get { return _importSelected ?? (_importSelected = new RelayCommand(() => StartImportAsync(SelectedModule.Module.ModuleNumber), () => SelectedModule != null)); }
        }

        /// <summary>
        /// Rebuilds Modules from scratch: a device module gets a container only when the archive
        /// has an entry of its ModuleType, and it keeps at most one container per ModuleId.
        /// </summary>
        private void RefreshModuleContainers()
        {
            Modules.Clear();
            var modulesToUpdate = _languageArchive.GetModulesForLanguage(SelectedLanguage);

            foreach (var module in _modulesCache)
            {
                foreach (var m in modulesToUpdate.Values)
                {
                    if (m.ModuleType != module.ModuleType) continue;

                    // Example: device module id 7 of type T, archive entries m1 and m2 of type T.
                    // m1 adds a container; for m2 it is replaced only if m1 was NotCompatible, so
                    // the first compatible entry wins.
                    var modules = Modules.Where(c => c.Module.ModuleId == module.ModuleId).ToList();
                    if (modules.Count == 0)
                    {
                        Modules.Add(new ModuleContainer(module)
                        {
                            Compatibility = SlateLanguageArchive.GetCompatibility(m, module.ModuleVersion),
                            ArchiveVersion = m.ToString()
                        });
                    }
                    else if (modules.Count == 1 && !modules.First().IsCompatible)
                    {
                        Modules.Remove(modules.First());
                        Modules.Add(new ModuleContainer(module)
                        {
                            Compatibility = SlateLanguageArchive.GetCompatibility(m, module.ModuleVersion),
                            ArchiveVersion = m.ToString()
                        });
                    }
                }
            }
        }

        private void StartImportAsync(uint? moduleNumber = null)
        {
            lock (Lock)
            {
                var thread = new Thread(() =>
                {
                    try
                    {
                        IsBusy = true;
                        DeviceService.LoadLanguageArchive(_languageArchive, SelectedLanguage, moduleNumber);
                        // Dialogs go through the UI dispatcher because this code runs on the
                        // worker thread; on failure the exception message is appended to the text.
                        DispatcherHelper.CheckBeginInvokeOnUI(() => WindowManager.ShowDialog(DialogTypes.NoButton, "Language import completed."));
                    }
                    catch (Exception ex)
                    {
                        DispatcherHelper.CheckBeginInvokeOnUI(() => WindowManager.ShowDialog(DialogTypes.Error, "Language import failed. " + ex.Message));
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                });
                thread.Start();
            }
        }

        /// <summary>
        /// Starts loading in the background and returns at once; base.Loaded runs while the archive
        /// is still loading.
        /// </summary>
        public override void Loaded(object sender, RoutedEventArgs eventArgs)
        {
            var thread = new Thread(() =>
            {
                try
                {
                    IsBusy = true;
                    _languageArchive = SlateLanguageArchive.LoadArchive(_fileSelectionService.LanguageFilePath);
                    Languages = _languageArchive.Languages;
                    _modulesCache = DeviceService.ActualDesignerDevice.DesignerModules;
                    // Set last, after _languageArchive and _modulesCache, because its setter
                    // triggers RefreshModuleContainers, which reads both; an archive with no
                    // languages leaves it null.
                    SelectedLanguage = Languages.FirstOrDefault();
                }
                catch (Exception ex)
                {
                    DispatcherHelper.CheckBeginInvokeOnUI(() =>
                    {
                        WindowManager.ShowDialog(DialogTypes.Error, "Language Archive file loading failed. " + ex.Message);
                        // After a load failure the error is shown, then the import window is
                        // closed through the Close command.
                        Close.Execute(null);
                    });
                }
                finally
                {
                    IsBusy = false;
                }
            });
            thread.Start();
            base.Loaded(sender, eventArgs);
        }

        public override void Closing(object sender, System.ComponentModel.CancelEventArgs eventArgs)
        {
            if(_languageArchive != null)
                _languageArchive.Dispose();
            base.Closing(sender, eventArgs);
        }

        /// <summary>
        /// One row of the module list: a device module paired with the compatibility and version
        /// text of its chosen archive entry.
        /// </summary>
        public class ModuleContainer : ViewModelSlateBase
        {
            public ModuleContainer(ISlateModuleDesigner module)
            {
                Module = module;
            }

            public ISlateModuleDesigner Module { get; }
            public ModuleCompatibility Compatibility { get; set; }
            /// <summary>
            /// Forward, Backward and any other value count as compatible; only NotCompatible lets
            /// RefreshModuleContainers replace the row.
            /// </summary>
            public bool IsCompatible { get { return Compatibility != ModuleCompatibility.NotCompatible; } }
            public string CompatibilityHint
            {
                get
                {
                    switch (Compatibility)
                    {
                        case ModuleCompatibility.Forward:
                            return "Compatible";
                        case ModuleCompatibility.Backward:
                            return "Backward compatible";
                        case ModuleCompatibility.NotCompatible:
                            return "Not Compatible";
                        default:
                            return "Unknown";
                    }
                }
            }
            public string ArchiveVersion { get; set; }
        }
    }
}
