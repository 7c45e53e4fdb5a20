/*
 * Maps each ReportsWindow key to the window class it opens, and supplies that map through
 * IWindowConfiguration.
 */
using System;
using System.Collections.Generic;
using Honeywell.SLATE.Common.WPF.Configuration;
using Honeywell.SLATE.Common.WPF.View;
using Honeywell.SLATE.Niagara.Reports.View;

namespace Honeywell.SLATE.Niagara.Reports
{
    /// <summary>
    /// Keys for the five report application windows, each with one entry in GetWindowsMap.
    /// </summary>
    internal enum ReportsWindow { Main, SystemError, BlockResourceReport, BacNetReport, ModBusReport }

    internal class WindowConfiguration : IWindowConfiguration
    {
        #region IWindowConfiguration Members

        /// <summary>
        /// Builds a new dictionary on every call. Add throws on a repeated key, so each enum value
        /// can appear only once.
        /// </summary>
        public Dictionary<object, Type> GetWindowsMap()
        {
            var windowsMap = new Dictionary<object, Type>();
            windowsMap.Add(ReportsWindow.Main, typeof(MainWindow));
            windowsMap.Add(ReportsWindow.SystemError, typeof(SystemErrorWindow));
            windowsMap.Add(ReportsWindow.BlockResourceReport, typeof(BlockResourceReportWindow));
            windowsMap.Add(ReportsWindow.BacNetReport, typeof(BacNetReportWindow));
            windowsMap.Add(ReportsWindow.ModBusReport, typeof(ModbusReportWindow));
            return windowsMap;
        }

        #endregion IWindowConfiguration Members
    }
}
