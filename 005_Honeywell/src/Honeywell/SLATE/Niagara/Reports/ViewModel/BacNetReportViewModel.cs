/*
 * Backs the BACnet report dialog by exposing the device service's BACnet objects for binding, with
 * Close and Export commands. Export asks for a save path, then writes a header row and one CSV row
 * per object through CsvWriter.
 */
using System.Collections.Generic;
using GalaSoft.MvvmLight.CommandWpf;
using Honeywell.SLATE.Common.DataTypes;
using Honeywell.SLATE.Common.Services;
using Honeywell.SLATE.Common.WPF.Service;
using Honeywell.SLATE.Common.WPF.ViewModel;
using Honeywell.SLATE.Common.Csv;

namespace Honeywell.SLATE.Niagara.Reports.ViewModel
{
    public class BacNetReportViewModel : ViewModelNiagaraDialogBase
    {
        #region ExportHeaders

        /// <summary>
        /// Eight column titles whose order must match the eight values built for each object in
        /// Export, or the columns end up mislabelled.
        /// </summary>
        private static readonly IEnumerable<string> ExportHeaders = new[]
        {
            "Object ID",
            "Object Name",
            "Resource",
            "BACnet Type",
            "Units",
            "Min Value",
            "Max Value",
            "Enumerations"
        };

        #endregion ExportHeaders

        #region Ctor

        public BacNetReportViewModel(IWindowManager windowManager, SlateDeviceService deviceService)
            : base(deviceService, windowManager)
        {

        }
        #endregion Ctor

        #region Commands

        private RelayCommand _export;

        /// <summary>
        /// Being expression-bodied, each read returns DeviceService.BacNetObjects again rather than
        /// a stored sequence.
        /// </summary>
        public IEnumerable<SlateBacNetObject> BacNetData => DeviceService.BacNetObjects;

        /// <summary>
        /// A new command is built on every read, and it closes the window registered under
        /// ReportsWindow.BacNetReport.
        /// </summary>
        public RelayCommand Close => new RelayCommand(() => WindowManager.CloseWindow(ReportsWindow.BacNetReport));

        public RelayCommand Export
        {
            get
            {
                // Created on the first read and reused after that.
                return _export ?? (_export = new RelayCommand(() =>
                {
                    // The suggested file name is the device name with a suffix, so device "AHU1"
                    // gives "AHU1_BACnet".
                    var filePath = WindowManager.ShowSaveFileDialog(
                        "Save BACnet Interface Report",
                        "Comma separated values (.csv)|*.csv|All Files (*.*)|*.*",
                        $"{Device.DeviceName}_BACnet");
                    // A null or empty path, as from a cancelled dialog, ends the export without
                    // writing a file.
                    if (string.IsNullOrEmpty(filePath)) return;

                    // The using block disposes the writer even if writing a row throws.
                    using (var csv = new CsvWriter(filePath))
                    {
                        csv.WriteLine(ExportHeaders);
                        foreach (var point in BacNetData)
                        {
                            var row = new[]
                            {
                                point.Id,
                                point.Name,
                                point.Resource,
                                point.BacNetTypeText,
                                point.Unit.ShortName,
                                point.RangeMin,
                                point.RangeMax,
                                point.EnumsText
                            };
                            csv.WriteLine(row);
                        }

                    }
                }));
            }
        }

        #endregion
    }
}
