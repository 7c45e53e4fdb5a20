/*
 * Main window view model with commands that open each report window modally, passing
 * ReportsWindow.Main as the second argument, and a command that closes the main window.
 */
using GalaSoft.MvvmLight.CommandWpf;
using Honeywell.SLATE.Common.Services;
using Honeywell.SLATE.Common.WPF.Service;
using Honeywell.SLATE.Common.WPF.ViewModel;

namespace Honeywell.SLATE.Niagara.Reports.ViewModel
{
    public class MainViewModel : ViewModelSlateWindowBase
    {

        public MainViewModel(IWindowManager windowManager, SlateDeviceService deviceService)
            : base(windowManager)
        {

        }

        private RelayCommand _openSystemErrorReport;
        /// <summary>
        /// Each open command is built on its first read and reused, and its key matches an entry in
        /// WindowConfiguration's map.
        /// </summary>
        public RelayCommand OpenSystemErrorReport => _openSystemErrorReport ?? (_openSystemErrorReport = new RelayCommand(() =>
            WindowManager.ShowModalWindow(ReportsWindow.SystemError, ReportsWindow.Main)));

        /// <summary>
        /// Unlike the open commands, Close builds a new command on every read.
        /// </summary>
        public RelayCommand Close => new RelayCommand(() => WindowManager.CloseWindow(ReportsWindow.Main));

        private RelayCommand _openBlockResourceReport;
        public RelayCommand OpenBlockResourceReport => _openBlockResourceReport ?? (_openBlockResourceReport = new RelayCommand(() =>
            WindowManager.ShowModalWindow(ReportsWindow.BlockResourceReport, ReportsWindow.Main)));

        private RelayCommand _openBacNetReport;
        public RelayCommand OpenBacNetReport => _openBacNetReport ?? (_openBacNetReport = new RelayCommand(() =>
            WindowManager.ShowModalWindow(ReportsWindow.BacNetReport, ReportsWindow.Main)));

        private RelayCommand _openModBusReport;
        public RelayCommand OpenModBusReport => _openModBusReport ?? (_openModBusReport = new RelayCommand(() =>
            WindowManager.ShowModalWindow(ReportsWindow.ModBusReport, ReportsWindow.Main)));
        
    }
}
