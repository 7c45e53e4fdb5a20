/*
 * Shows the build output kept in SlateCompile.txt in the device folder. Loaded scans the file to
 * set a one-line status and the internal wiresheet flag. It then fills LogText with either the
 * error and warning lines or the whole file, depending on the full log option, and toggling that
 * option later swaps the text. ShowErrors reads the flag, so before the first Loaded it adds no
 * wiresheet guidance. A missing file puts "System not built" in both the status and the log.
 */
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using GalaSoft.MvvmLight.CommandWpf;
using Honeywell.SLATE.Common.Services;
using Honeywell.SLATE.Common.WPF.Service;
using Honeywell.SLATE.Common.WPF.ViewModel;

namespace Honeywell.SLATE.Niagara.Reports.ViewModel
{
    public class SystemErrorViewModel : ViewModelNiagaraDialogBase
    {
        #region Commands

        private bool _isFullBuildSystemLogChecked;
        private string _statusText;

        /// <summary>
        /// Rebuilt from Device.DevicePath on every read.
        /// </summary>
        private string CompileOutputPath => Path.Combine(Device.DevicePath, "SlateCompile.txt");
        private void ShowErrors()
        {
            if (!File.Exists(CompileOutputPath)) { LogText = "System not built"; return; }

            var sb = new StringBuilder();
            // The guidance paragraph is added only when the last Loaded scan found an Internal
            // Wiresheet Error line.
            if (_internalWireSheetError)
            {
                sb.AppendLine("Internal Wiresheet Errors were detected.");
                sb.AppendLine("Internal Wiresheet Errors can be caused by corrupted I/O Blocks, Application Blocks, Macro Blocks.");
                sb.AppendLine("To correct the problem it maybe neccessary to remove latest block additions to the wiresheet and ");
                sb.AppendLine("then add the block(s) back in. ");
                sb.AppendLine("Usage of a multivariable variable type can cause a Internal Wiresheet Error. ");
                sb.AppendLine("If there are mutiple Internal Wiresheet Errors, the error is usually related to the first ");
                sb.AppendLine("error detected. ").AppendLine();
            }
            var lines = File.ReadAllLines(CompileOutputPath);

            // Each line containing "Error:" or "Warning:" is kept with a blank line after it. A
            // line containing both is added twice, and all other lines, including wiresheet lines
            // without "Error:", are dropped.
            foreach (var line in lines)
            {
                if (line.Contains("Error:")) sb.AppendLine(line).AppendLine();
                if (line.Contains("Warning:")) sb.AppendLine(line).AppendLine();
            }
            // The builder is empty only when there was no guidance and no matching line, as with
            // an empty file.
            LogText = sb.Length > 0 ? sb.ToString() : "No errors or warnings detected.";
        }
        private void ShowLog()
        {
            // Shows the whole file unfiltered.
            LogText = File.Exists(CompileOutputPath) ? File.ReadAllText(CompileOutputPath) : "System not built";
        }

        public override void Loaded(object sender, RoutedEventArgs eventArgs)
        {
            base.Loaded(sender, eventArgs);
            // Reset so that a flag from an earlier load does not carry over.
            _internalWireSheetError = false;
            if (File.Exists(CompileOutputPath))
            {
                var errDetected = false;
                var lines = File.ReadAllLines(CompileOutputPath);
                // Stays as the status when no line matches, including when the file is empty.
                StatusText = "Build System detected no errors";
                foreach (var line in lines)
                {
                    // These lines set the flag and count as errors for the status.
                    if (line.Contains("Internal Wiresheet Error"))
                    {
                        // Wiresheet lines are checked first, so they still set the flag after
                        // another error has been seen.
                        _internalWireSheetError = true;
                        StatusText = "Build System detected Errors";
                        errDetected = true;
                        continue;
                    }
                    // Once errDetected is true, later warnings and errors no longer change the
                    // status. For lines "Warning: a", "Error: b", "Warning: c", the status goes to
                    // Warnings, then to Errors, and stays at Errors.
                    if (!errDetected && line.Contains("Warning:"))
                    {
                        StatusText = "Build System detected Warnings";
                        continue;
                    }
                    if (!errDetected && line.Contains("Error:"))
                    {
                        StatusText = "Build System detected Errors";
                        errDetected = true;
                        continue;
                    }
                }
            }
            else
            {
                StatusText = "System not built";
            }
            // Runs after the scan so that the internal wiresheet flag is already set. Errors are
            // the default view; the full log is shown while its option stays checked.
            if (_isFullBuildSystemLogChecked) ShowLog(); else ShowErrors();
        }

        #endregion Commands

        #region Ctor

        public SystemErrorViewModel(IWindowManager windowManager, SlateDeviceService deviceService)
            : base(deviceService, windowManager)
        {

        }

        #endregion Ctor

        public string StatusText
        {
            get
            {
                return _statusText;
            }
            set
            {
                // No change notification is raised when the value is unchanged.
                if (_statusText == value) return;
                _statusText = value;
                RaisePropertyChanged();
            }
        }

        public bool IsFullBuildSystemLogChecked
        {
            get
            {
                return _isFullBuildSystemLogChecked;
            }
            set
            {
                // Each real change reads the file again, showing the full log when checked and the
                // filtered errors otherwise.
                if (_isFullBuildSystemLogChecked == value) return;
                _isFullBuildSystemLogChecked = value;
                RaisePropertyChanged();
                if (_isFullBuildSystemLogChecked)
                {
                    ShowLog();
                }
                else
                {
                    ShowErrors();
                }
            }
        }


        private RelayCommand _close;
        private bool _internalWireSheetError;
        private string _logText;

        /// <summary>
        /// Built once, on the first read.
        /// </summary>
        public RelayCommand Close => _close ?? (_close = new RelayCommand(() => WindowManager.CloseWindow(ReportsWindow.SystemError)));


        public string LogText
        {
            get
            {
                return _logText;
            }
            set
            {
                if (_logText == value) return;
                _logText = value;
                RaisePropertyChanged();
            }
        }
        
    }
}
