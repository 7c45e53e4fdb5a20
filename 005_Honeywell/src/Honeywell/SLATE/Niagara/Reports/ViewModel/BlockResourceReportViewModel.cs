/*
 * Backs the I/O block resource report dialog by exposing the device service's wiresheet blocks,
 * with Close and Export commands. Export writes the blocks as CSV rows under five column titles to
 * a path chosen in a save dialog.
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
    public class BlockResourceReportViewModel : ViewModelNiagaraDialogBase
    {
        #region ExportHeaders

        /// <summary>
        /// Five titles in the same order as the five block values written for each row in Export.
        /// </summary>
        private static readonly string[] ExportHeaders = new[]
        {
            "Block Name",
            "Block Type",
            "Resource",
            "Feature Type",
            "Feature Name"
        };

        #endregion ExportHeaders

        #region Ctor

        public BlockResourceReportViewModel(IWindowManager windowManager, SlateDeviceService deviceService)
            : base(deviceService, windowManager)
        {

        }
        #endregion Ctor

        #region Commands

        private IEnumerable<WiresheetBlockData> _blockMapData;
        private RelayCommand _export;

        /// <summary>
        /// Cached on the first read, so later reads return the same sequence even if
        /// DeviceService.WiresheetBlocks would now return another. A null result is not kept and is
        /// fetched again on the next read.
        /// </summary>
        public IEnumerable<WiresheetBlockData> BlockMapData => _blockMapData ?? (_blockMapData = DeviceService.WiresheetBlocks);

        /// <summary>
        /// A new command is built on every read, and it closes the window registered under
        /// ReportsWindow.BlockResourceReport.
        /// </summary>
        public RelayCommand Close => new RelayCommand(() => WindowManager.CloseWindow(ReportsWindow.BlockResourceReport));

        public RelayCommand Export
        {
            get
            {
                // Created on the first read and reused after that.
                return _export ?? (_export = new RelayCommand(() =>
                {
                    // The suggested name is the device name plus a suffix, so device "AHU1" gives
                    // "AHU1_IOResources".
                    var filePath = WindowManager.ShowSaveFileDialog(
                        "Save I/O Block Resource Report",
                        "Comma separated values (.csv)|*.csv|All Files (*.*)|*.*",
                        $"{Device.DeviceName}_IOResources");
                    // A null or empty path, as from a cancelled dialog, ends the export without
                    // writing a file.
                    if (string.IsNullOrEmpty(filePath)) return;

                    using (var csv = new CsvWriter(filePath))
                    {
                        csv.WriteLine(ExportHeaders);
                        // Each block gives exactly one row, and an empty sequence leaves the file
                        // with only the header line.
                        foreach (var block in BlockMapData)
                        {
                            var row = new[]
                            {
                                block.BlockName,
                                block.BlockTypeText,
                                block.DesignerResource,
                                block.FeatureType,
                                block.FeatureName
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
