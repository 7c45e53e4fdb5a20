/*
 * Maps each ModuleConfigWindow key to the window class that displays it, as the
 * IWindowConfiguration interface requires. Every enum member has exactly one entry. A member added
 * to the enum without a matching entry here has no window type in the map.
 */
using System;
using System.Collections.Generic;

using Honeywell.SLATE.Common.WPF.Configuration;
using Honeywell.SLATE.Niagara.ModuleConfig.View;

namespace Honeywell.SLATE.Niagara.ModuleConfig.Configuration
{
    /// <summary>
    /// The views with their keys to be used with the WindowManager
    /// </summary>
    public enum ModuleConfigWindow
    {
        Main,
        ModuleConfig,
        AnnunciatorWizard,
        AnnunciatorEditText,
        LimitWizard,
        LimitInputSetup,
        LimitBlockSetup,
        RegisterInfo
    }

    public class WindowConfiguration : IWindowConfiguration
    {
        public Dictionary<object, Type> GetWindowsMap()
        {
            // A new dictionary is built on each call, so a caller can change its copy without
            // affecting other callers.
            return new Dictionary<object, Type>
            {
                { ModuleConfigWindow.Main, typeof(MainWindow) },
                { ModuleConfigWindow.ModuleConfig, typeof(ModuleConfigurationWindow) },
                { ModuleConfigWindow.AnnunciatorWizard, typeof(AnnunciatorWizardWindow) },
                { ModuleConfigWindow.AnnunciatorEditText, typeof(AnnunciatorEditTextWindow) },
                { ModuleConfigWindow.LimitWizard, typeof(LimitWizardWindow) },
                { ModuleConfigWindow.LimitInputSetup, typeof(LimitInputSetupWindow) },
                { ModuleConfigWindow.LimitBlockSetup, typeof(LimitBlockSetupWindow) },
                { ModuleConfigWindow.RegisterInfo, typeof(RegisterInfoWindow) },
            };
        }
    }
}
