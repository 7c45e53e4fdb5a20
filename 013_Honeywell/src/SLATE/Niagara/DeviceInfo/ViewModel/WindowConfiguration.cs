/*
 * Supplies the window manager with the window type for each window key: here only
 * DeviceInfoWindow.Main, mapped to MainWindow. Each call builds a new dictionary.
 */
using System;
using System.Collections.Generic;
using Honeywell.SLATE.Common.WPF.Configuration;

namespace Honeywell.SLATE.Niagara.DeviceInfo.ViewModel
{
    public enum DeviceInfoWindow
    {
        /// <summary>
        /// This key is the one MainViewModel passes to CloseWindow.
        /// </summary>
        Main
    }

    public class WindowConfiguration : IWindowConfiguration
    {
        public Dictionary<object, Type> GetWindowsMap()
        {
            var configuration = new Dictionary<object, Type>();
            configuration.Add(DeviceInfoWindow.Main, typeof(MainWindow));
            return configuration;
        }
    }
}
