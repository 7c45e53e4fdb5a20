/*
 * Backs an annunciator configuration dialog: it lists the analyzers of the selected module, lets
 * the user pick a language and an analyzer, and binds that analyzer's enable, trigger and
 * implied-final settings. InitVariables clears all cached state; it runs at construction and again
 * on Loaded, so the analyzer list is rebuilt from SelectedModule on each load. Changing the
 * language or the analyzer notifies every binding and refills AnalyzerInputs and DiagnosticTexts
 * from SelectedAnalyzer. Closing with unsaved module settings asks whether to save; declining
 * reloads the configuration.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using GalaSoft.MvvmLight.CommandWpf;
using Honeywell.SLATE.Common.DataTypes;
using Honeywell.SLATE.Common.DataTypesRegister;
using Honeywell.SLATE.Common.Services;
using Honeywell.SLATE.Common.WPF.Messages;
using Honeywell.SLATE.Common.WPF.Service;
using Honeywell.SLATE.Common.WPF.ViewModel;
using Honeywell.SLATE.Niagara.ModuleConfig.Configuration;

namespace Honeywell.SLATE.Niagara.ModuleConfig.ViewModel
{
	public class AnnunciatorWizardViewModel : ViewModelNiagaraDialogBase
	{
		/// <summary>
		/// Shown as the first TriggerModules entry, and returned by SelectedTriggerModule when no
		/// module matches the trigger register.
		/// </summary>
		private const string NoneString = "None";
		private Analyzer[] _analyzers;
		private Analyzer _selectedAnalyzer;
		private SlateLanguage _selectedLanguage;
		private RelayCommand _editText;
		private RelayCommand _close;

		public AnnunciatorWizardViewModel(SlateDeviceService deviceService, IWindowManager windowManager)
			: base(deviceService, windowManager)
		{
			InitVariables();
		}

		public void InitVariables()
		{
			_analyzers = null;
			_selectedAnalyzer = null;
			_selectedLanguage = null;
			_editText = null;
			AnalyzerInputs = new ObservableCollection<Analyzer.AnnunciatorInput>();
			DiagnosticTexts = new ObservableCollection<Analyzer.DiagnosticText>();

			// This assignment goes through the setter, so the first language is pushed to
			// DeviceService and the collections are refilled; the collections above must exist
			// first because RefreshInputs clears them.
			SelectedLanguage = Languages.FirstOrDefault();
		}

		public override void Loaded(object sender, RoutedEventArgs eventArgs)
		{
			// Resetting before base.Loaded discards the cached analyzers and selections from a
			// previous opening.
			InitVariables();
			base.Loaded(sender, eventArgs);
		}

		private void RefreshInputs()
		{
			AnalyzerInputs.Clear();
			foreach (var input in SelectedAnalyzer.Inputs)
			{
				AnalyzerInputs.Add(input);
			}

			DiagnosticTexts.Clear();
			foreach (var diagnosticText in SelectedAnalyzer.DiagnosticTexts)
			{
				DiagnosticTexts.Add(diagnosticText);
			}
		}

		public IEnumerable<SlateLanguage> Languages
		{
			get
			{
				return DataProvider.LanguageProfiles;
			}
		}

		public SlateLanguage SelectedLanguage
		{
			get
			{
				// Falls back to the first profile until a language has been chosen.
				return _selectedLanguage ?? Languages.FirstOrDefault();
			}
			set
			{
				if (_selectedLanguage == value)
				{
					return;
				}

				_selectedLanguage = value;
				try
				{
					DeviceService.SetLanguage(_selectedLanguage);
				}
				catch (Exception ex)
				{
					// A failed SetLanguage is only reported; the new selection is kept and the
					// refresh below still runs.
					MessengerInstance.Send(new ShowDialogMessage(DialogTypes.Error, "Loading of custom strings failed. " + ex.Message));
				}

				// An empty property name tells WPF that every property on this object may have
				// changed.
				RaisePropertyChanged(string.Empty);
				RefreshInputs();
			}
		}

		public IEnumerable<Analyzer> Analyzers
		{
			get
			{
				// Built on first access and cached until InitVariables clears it.
				return _analyzers ?? (_analyzers = Analyzer.GetAnalyzers(SelectedModule));
			}
		}

		public Analyzer SelectedAnalyzer
		{
			get
			{
				// With no explicit choice, the first analyzer is used, or null when the module has
				// none.
				return _selectedAnalyzer ?? Analyzers.FirstOrDefault();
			}
			set
			{
				if (Equals(_selectedAnalyzer, value))
				{
					return;
				}

				_selectedAnalyzer = value;
				RaisePropertyChanged(string.Empty);
				RefreshBindings();
				RefreshInputs();
			}
		}

		public ObservableCollection<Analyzer.AnnunciatorInput> AnalyzerInputs
		{
			get; set;
		}

		public ObservableCollection<Analyzer.DiagnosticText> DiagnosticTexts
		{
			get; set;
		}

		public SlateEnumItem SelectedAnalyzerEnableOption
		{
			get
			{
				return SelectedAnalyzer.EnableRegister.SelectedEnumItem;
			}
			set
			{
				// Null values from the binding are ignored.
				if (SelectedAnalyzer.EnableRegister.SelectedEnumItem == value || value == null)
				{
					return;
				}

				SelectedAnalyzer.EnableRegister.SetEnumValue(value);
				RaisePropertyChanged(string.Empty);
			}
		}

		public IEnumerable<object> TriggerModules
		{
			get
			{
				// A new list is built on each read, with the "None" string at index 0 ahead of the
				// device's modules.
				var modules = new List<object>(Device.DesignerModules);
				modules.Insert(0, NoneString);
				return modules.ToArray();
			}
		}

		public object SelectedTriggerModule
		{
			get
			{
				// The register stores a module number as text; for example "3" selects the module
				// whose ModuleNumber is 3. No match yields "None".
				var module = Device.DesignerModules.FirstOrDefault(m => m.ModuleNumber.ToString() == SelectedAnalyzer.TriggerModuleRegister.Value);
				if (module == null)
				{
					return NoneString;
				}

				return module;
			}
			set
			{
				if (value == null)
				{
					return;
				}

				// Any value that is not a module, such as the "None" string, stores 0.
				var triggerModule = (uint)0;
				var slateModuleDesigner = value as ISlateModuleDesigner;
				if (slateModuleDesigner != null)
				{
					triggerModule = slateModuleDesigner.ModuleNumber;
				}

				SelectedAnalyzer.TriggerModuleRegister.Value = triggerModule.ToString();
			}
		}

		public SlateEnumItem SelectedTriggerType
		{
			get
			{
				return SelectedAnalyzer.TriggerTypeRegister.SelectedEnumItem;
			}
			set
			{
				if (value == null)
				{
					return;
				}

				// Stores the enum item's numeric value as text, not its display name.
				SelectedAnalyzer.TriggerTypeRegister.Value = value.Value.ToString();
			}
		}

		public RelayCommand Close
		{
			get
			{
				return _close ?? (_close = new RelayCommand(OnClose));
			}
		}

		public RelayCommand EditText
		{
			get
			{
				return _editText ?? (_editText = new RelayCommand(OnEditText));
			}
		}

		public bool IsImpliedFinal
		{
			get
			{
				return SelectedAnalyzer.IsImpliedFinal;
			}

			set
			{
				SelectedAnalyzer.IsImpliedFinal = value;
			}
		}

		public string Title
		{
			get
			{
				return "Annunciator Configuration Wizard - " + SelectedModule.Name;
			}
		}

		private void OnClose()
		{

			// The prompt appears only when settings are unsaved. Yes runs Save; No reloads the
			// configuration, which drops the edits. The window closes in every case.
			if (!SelectedModule.IsSettingsSaved)
			{
				var dialogMessage = new ShowDialogMessage(DialogTypes.YesNo, "Do you wish to save your changes before closing?");
				MessengerInstance.Send(dialogMessage);
				if (dialogMessage.Result == MessageBoxResult.Yes)
				{
					Save.Execute(null);
				}
				else
				{
					DeviceService.ReloadConfiguration();
				}
			}

			WindowManager.CloseWindow(ModuleConfigWindow.AnnunciatorWizard);
		}

		private void OnEditText()
		{
			// Opens the text editor as a modal window owned by the wizard window.
			WindowManager.ShowModalWindow(ModuleConfigWindow.AnnunciatorEditText, ModuleConfigWindow.AnnunciatorWizard);
		}
	}
}
