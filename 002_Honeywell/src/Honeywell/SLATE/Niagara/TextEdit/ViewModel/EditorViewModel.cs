/*
 * Backs the text editor window. The user picks a module, then a register category, then a
 * register, and the view reads that register's strings and enum items. A separate common-texts
 * pane lists registers 5300–5399 of the common-texts module. Choosing one builds an editable copy
 * of its enum items, which the add and remove commands change. Save writes the copy back into the
 * register and persists custom strings. One dirty flag is set by edits and cleared by a successful
 * save, and both closing and switching registers prompt while it is set; discarding reloads the
 * custom strings.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using Honeywell.SLATE.Common.DataTypes;               
using Honeywell.SLATE.Common.Services;
using Honeywell.SLATE.Common.WPF.Messages;
using Honeywell.SLATE.Common.WPF.Service;
using Honeywell.SLATE.Common.WPF.ViewModel;
using Honeywell.SLATE.Niagara.TextEdit.Configuration;
using Honeywell.SLATE.Common.Strings;
using Honeywell.SLATE.Common.DataTypesRegister;

namespace Honeywell.SLATE.Niagara.TextEdit.ViewModel
{
    public class EditorViewModel : ViewModelNiagaraDialogBase
    {
        private RelayCommand _close = null;
        private RelayCommand _save = null;
        private RelayCommand _textChanged = null;
        private bool _isTextChanged = false;
        private SlateRegisterBase _selectedCommonTextsRegister = null;
        private RelayCommand _addCommonText = null;
        private ObservableCollection<SlateEnumItem> _selectedCommonTexts;
        private IEnumerable<SlateRegisterBase> _commonTextsRegisters;


        /// <summary>
        /// Clears the dirty flag and drops the cached common-text copy, so the next read rebuilds
        /// it from the selected register.
        /// </summary>
        public override void Loaded(object sender, RoutedEventArgs eventArgs)
        {
            _isTextChanged = false;
            SelectedCommonTexts = null;
        }

        /// <summary>
        /// The dialog's Result is read right after Send, so this relies on the receiver filling it
        /// in before Send returns. Yes saves, and any other answer reloads the custom strings to
        /// throw away in-memory edits. eventArgs.Cancel is never set, so the window closes in both
        /// cases.
        /// </summary>
        public override void Closing(object sender, CancelEventArgs eventArgs)
        {
            if (!_isTextChanged)
                return;
            var dw = new ShowDialogMessage(DialogTypes.YesNo,
                        "Do you wish to save your changes before closing?");
            MessengerInstance.Send(dw);

            if (dw.Result == MessageBoxResult.Yes)
            {
                Save.Execute(null);
            }
            else
            {
                DeviceService.ReloadCustomStrings();
            }
        }

        #region Constructors
        
        public EditorViewModel(SlateDeviceService deviceService, IWindowManager windowManager)
            : base(deviceService, windowManager)
        {
        }
        
        #endregion

        #region Public properties
        public string WindowTitle { get { return "SLATE Text Edit - " + Device.ActualLanguage.Name; } }
        public IEnumerable<ISlateModuleDesigner> Modules
        {
            get { return Device.DesignerModules; }
        }

        // this wrapper is needed to preselect first module if nothing is selected 
        // so it can force a PropertyChanged notification
        public override ISlateModuleDesigner SelectedModule
        {
            // Falls back to the first module when none is chosen; this is null only when Modules
            // is empty.
            get { return base.SelectedModule ?? Modules.FirstOrDefault(); }
            set
            {
                if (base.SelectedModule == value) return;

                base.SelectedModule = value;
                // An empty property name raises a change for every property; then the new module's
                // categories are pushed into RegisterCategories.
                RaisePropertyChanged("");
                RaisePropertyChanged("RegisterCategories");
                RegisterCategories = SelectedModule?.DesignerRegisterCategories;
            }
        }
        
        private RegisterCategory[] _registerCategories = null;

        public RegisterCategory[] RegisterCategories
        {
            // When no categories were assigned, falls back to those of the selected module.
            get { return _registerCategories ?? SelectedModule?.DesignerRegisterCategories; }
            set
            {
                if (_registerCategories == value) return;
                _registerCategories = value;
                RaisePropertyChanged("");
            }
        }

        private RegisterCategory _selectedRegisterCategory;
        public RegisterCategory SelectedRegisterCategory
        {
            get { return _selectedRegisterCategory; }
            set
            {
                if (_selectedRegisterCategory == value) return;
                _selectedRegisterCategory = value;
                // Tells the view to switch tabs, then makes bindings re-read the register list for
                // the new category.
                MessengerInstance.Send(new SelectTabControlMessage());
                RaisePropertyChanged("SelectedRegisters");
            }
        }

        public IEnumerable<ISlateRegisterDesigner> SelectedRegisters
        {
            get
            {
                // Matches categories by Name rather than by reference. The query is deferred, so
                // it is evaluated again on each enumeration, and it is null when no category is
                // selected.
                return _selectedRegisterCategory != null ?
                    SelectedModule.DesignerRegisters.Where(r => r.Category.Name == _selectedRegisterCategory.Name) : null;
            }
        }

        private ISlateRegisterDesigner _selectedRegister;
        public override ISlateRegisterDesigner SelectedRegister
        {
            get { return _selectedRegister; }
            set
            {
                if (_selectedRegister == value) return;
                _selectedRegister = value;
                RaisePropertyChanged("SelectedStrings");
                RaisePropertyChanged("SelectedEnums");
                RaisePropertyChanged("IsEnumsEditorVisible");
                RaisePropertyChanged("SelectedRegisterName");
                MessengerInstance.Send(new SelectTabControlMessage());
            }
        }
        public string SelectedRegisterName
        {
            // For example, register number 5301 is shown as "r5301".
            get { return (SelectedRegister == null) ? "No register is selected" : string.Format("r{0}", SelectedRegister.DesignerRegisterNumber);  }
        }

        public bool IsEnumsEditorVisible
        {
            // True only when the selected register has at least one enum item.
            get { return SelectedEnums != null && SelectedEnums.Any(); }
        }

        public IEnumerable<SlateStringBase> SelectedStrings
        {
            get { return SelectedRegister?.RegisterStrings; }
        }

        public IEnumerable<SlateEnumItem> SelectedEnums
        {
            get { return SelectedRegister?.Enums; }
        }

        public IEnumerable<SlateRegisterBase> CommonTextsRegisters
        {
            get
            {
                // The query result is cached, and the discard path of SelectedCommonTextsRegister
                // resets the cache. The range includes 5300 and excludes 5400. The result is null
                // when there is no common-texts module or it is not a SlateModule.
                if (_commonTextsRegisters != null) return _commonTextsRegisters;

                var module = Modules.FirstOrDefault(m => m.ModuleType == ModuleTypes.CommonTexts) as SlateModule;
       
                return _commonTextsRegisters = module?.Registers.Where(r => r.DesignerRegisterNumber >= 5300 &&
                                      r.DesignerRegisterNumber < 5400);
            }
        }

        public SlateRegisterBase SelectedCommonTextsRegister
        {
            get { return _selectedCommonTextsRegister; }
            set
            {
                if (_selectedCommonTextsRegister == value) return;
                // The prompt runs before the field is reassigned, so choosing Yes saves the edits
                // into the register being left, not into the new one. Choosing No reloads the
                // strings and drops both caches.
                if (_isTextChanged)
                {
                    var r = WindowManager.ShowDialog(DialogTypes.YesNo, "Do you wish to save your changes?");
                    if (r == MessageBoxResult.Yes)
                    {
                        Save.Execute(null);
                    }
                    else
                    {
                        DeviceService.ReloadCustomStrings();
                        SelectedCommonTexts = null; // reload strings
                        _commonTextsRegisters = null;
                    }
                    _isTextChanged = false;
                }
                // Dropping the copy after the assignment makes the getter rebuild it from the new
                // register's Enums.
                _selectedCommonTextsRegister = value;
                SelectedCommonTexts = null; // reload strings
                RaisePropertyChanged("");
            }
        }
  
        public ObservableCollection<SlateEnumItem> SelectedCommonTexts
        {
            get
            {
                // Creates the copy lazily. Edits change only this collection until Save assigns it
                // back to the register.
                return (SelectedCommonTextsRegister == null) ? null
                : _selectedCommonTexts ??
                    (_selectedCommonTexts = new ObservableCollection<SlateEnumItem>(SelectedCommonTextsRegister.Enums));
            }
            set
            {
                // Setting null invalidates the copy so the next read rebuilds it.
                _selectedCommonTexts = value;
                RaisePropertyChanged("");               
            }
        }
        #endregion

        #region Public commands

        public RelayCommand AddCommonText
        {
            get
            {
                // Can run only while a common-texts register is selected.
                return _addCommonText ??
                       (_addCommonText = new RelayCommand(AddNewSelectedCommonText,
                           () => SelectedCommonTextsRegister != null));
            }
        }

        private void AddNewSelectedCommonText()
        {
            if (SelectedCommonTexts == null)
                return;

            // The next index is the largest value plus one, or 1 for an empty list; for example,
            // values {1, 2, 5} give 6.
            int i = 1;
            if (SelectedCommonTexts.Count > 0)
            {
                i = SelectedCommonTexts.Max(e => e.Value) + 1;
            }

            // check if we reached max
            if (i > UInt16.MaxValue)
            {
                bool reuseIndex = false;
                i = 1;
                foreach (ushort c in SelectedCommonTexts.Select(t => t.Value).OrderBy(t => t))
                {
                    if (c != i)
                    {
                        var r = WindowManager.ShowDialog(DialogTypes.YesNo, 
                            String.Format("Max. commont text index reached. Do you want to reuse index {0}?", i));
                        if (r == MessageBoxResult.Yes)
                        {
                            reuseIndex = true;
                        }
                        break;
                    }
                    ++i;
                }
                if (!reuseIndex)
                {
                    WindowManager.ShowDialog(DialogTypes.Error, "Max. number of commont texts reached.");
                    return;
                }
            }

            // Here i is at most UInt16.MaxValue, so the cast keeps its value.
            var index = (ushort) i;
            // Each new item gets two empty strings, a value text and an HMI-only text, both keyed
            // by the register number and the new index.
            SelectedCommonTexts.Add(new SlateEnumItem(index,
               new SlateStringEnum(SelectedCommonTextsRegister.DesignerRegisterNumber,
                              SlateStringTypes.RegisterEnumValue, index, string.Empty),
               new SlateStringEnum(SelectedCommonTextsRegister.DesignerRegisterNumber,
                              SlateStringTypes.RegisterEnumHMIOnly, index, string.Empty)));
            _isTextChanged = true;
        }

        private RelayCommand<SlateEnumItem> _removeString = null;
        public RelayCommand<SlateEnumItem> RemoveCommonText
        {
            get
            {
                return _removeString ?? (_removeString = new RelayCommand<SlateEnumItem>(item =>
                {
                    // Removes the item from the copy only; the register changes on Save.
                    SelectedCommonTexts.Remove(item);
                    _isTextChanged = true;
                }));
            }
        }

        public RelayCommand Close
        {
            get
            {
                return _close ?? (_close = new RelayCommand(() =>
                {
                    // Closing the window fires Closing, which prompts if edits are pending.
                    WindowManager.CloseWindow(TextEditWindow.Editor);
                }));
            }
        }

        /// <summary>
        /// Can run only while the dirty flag is set. The flag is cleared only after
        /// SaveCustomStrings succeeds, so after a failure Save stays enabled and an error dialog is
        /// shown.
        /// </summary>
        public override RelayCommand Save
        {
            get
            {
                return _save ?? (_save = new RelayCommand(() =>
                {
                    try
                    {
                        // Copies the edited list back as an array before persisting, so the saved
                        // strings include added and removed items.
                        if (SelectedCommonTextsRegister != null)
                            SelectedCommonTextsRegister.Enums = SelectedCommonTexts?.ToArray();

                        DeviceService.SaveCustomStrings();

                        _isTextChanged = false;
                    }
                    catch (Exception e)
                    {
                        MessengerInstance.Send(new ShowDialogMessage(DialogTypes.Error, "Unable to save custom text. " + e.Message));
                    }
                }, () => _isTextChanged));
            }
        }

        public RelayCommand TextChanged
        {
            get
            {
                // Bound to text edits in the view; the dirty flag it sets also enables Save.
                return _textChanged ?? (_textChanged = new RelayCommand(() => { _isTextChanged = true; }));
            }
        }

        /// <summary>
        /// A constant true the view can bind to.
        /// </summary>
        public bool ScrollToTop => true;
        #endregion
    }
}
