/*
 * Tells the window manager which view type to open for each TextEditWindow key, using boxed enum
 * values as keys in an object-keyed dictionary.
 */
using System;
using System.Collections.Generic;

using Honeywell.SLATE.Common.WPF.Configuration;
using Honeywell.SLATE.Niagara.TextEdit.View;

namespace Honeywell.SLATE.Niagara.TextEdit.Configuration
{
    /// <summary>
    /// Write here all the views with their keys to be used with the WindowManager
    /// </summary>
    public enum TextEditWindow
    {
        /// <summary>
        /// This is the enum's default value, and it has no entry in the window map.
        /// </summary>
        Unknown = 0,
        Main = 1,
        Editor = 2,
        SelectNewLanguage = 3,
        Import = 4
    }

    public class WindowConfiguration : IWindowConfiguration
    {
        public Dictionary<object, Type> GetWindowsMap()
        {
            // A new dictionary is built on every call, so changing one returned map does not
            // affect later calls.
            return new Dictionary<object, Type>
           {
               { TextEditWindow.Main, typeof(MainWindow) },
               { TextEditWindow.Editor, typeof(EditorWindow) },
               { TextEditWindow.SelectNewLanguage, typeof(SelectNewLanguageWindow) },
               { TextEditWindow.Import, typeof(ImportWindow) },
           };
        }
    }
}
