/*
 * Backs the Modbus report dialog by exposing the device service's Modbus objects, with Close and
 * Export commands. Export writes nine CSV columns per object: the register range as a raw item,
 * then the other eight values as a line.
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
    public class ModbusReportViewModel : ViewModelNiagaraDialogBase
    {
        #region ExportHeaders

        /// <summary>
        /// Nine titles. Registers is filled by the raw item written before each row, and the other
        /// eight match the row array in order.
        /// </summary>
        private static readonly IEnumerable<string> ExportHeaders = new[]
        {
            "Registers",
            "Register Name",
            "Resource",
            "Data Type",
            "Data Size",
            "Units",
            "Min Value",
            "Max Value",
            "Enumerations"
        };

        #endregion ExportHeaders

        #region Ctor

        public ModbusReportViewModel(IWindowManager windowManager, SlateDeviceService deviceService)
            : base(deviceService, windowManager)
        {

        }
        #endregion Ctor

        #region Commands

        private RelayCommand _export;

        /// <summary>
        /// Being expression-bodied, each read returns DeviceService.ModbusObjects again rather than
        /// a stored sequence.
        /// </summary>
        public IEnumerable<SlateModbusObject> ModbusData => DeviceService.ModbusObjects;

        public RelayCommand Close => new RelayCommand(() => WindowManager.CloseWindow(ReportsWindow.ModBusReport));

        public RelayCommand Export
        {
            get
            {
                return _export ?? (_export = new RelayCommand(() =>
                {
                    // The suggested name is the device name plus a suffix, so device "AHU1" gives
                    // "AHU1_Modbus".
                    var filePath = WindowManager.ShowSaveFileDialog(
                        "Save Modbus Interface Report",
                        "Comma separated values (.csv)|*.csv|All Files (*.*)|*.*",
                        $"{Device.DeviceName}_Modbus");
                    // A null or empty path, as from a cancelled dialog, ends the export without
                    // writing a file.
                    if (string.IsNullOrEmpty(filePath)) return;

                    using (var csv = new CsvWriter(filePath))
                    {
                        csv.WriteLine(ExportHeaders);
                        foreach (var point in ModbusData)
                        {
                            // Data type and size are turned to text with ToString so they sit in
                            // the row beside the other values.
                            var row = new[]
                            {
                                point.Name,
                                point.Resource,
                                point.DataType.ToString(),
                                point.DataSize.ToString(),
                                point.Unit.ShortName,
                                point.RangeMin,
                                point.RangeMax,
                                point.EnumsText
                            };
                            // The range is wrapped as a formula inside CSV quotes, so 40001-40002
                            // is written as "=""40001-40002""". A spreadsheet reads this as
                            // ="40001-40002" and shows the text unchanged instead of converting it
                            // to a number or date. It must come before WriteLine so that it stays
                            // the first column.
                            csv.WriteRawItem($"\"=\"\"{point.RegistersRange}\"\"\"");
                            csv.WriteLine(row);
                        }
                    }
                }));
            }
        }

        #endregion
    }
}
