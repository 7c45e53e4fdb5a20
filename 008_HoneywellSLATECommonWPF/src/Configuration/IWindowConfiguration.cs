/*
 * Both interfaces return a map from keys to window types; the generic one types the key as T.
 */
using System;
using System.Collections.Generic;

namespace Honeywell.SLATE.Common.WPF.Configuration
{
    public interface IWindowConfiguration
    {
        Dictionary<object, Type> GetWindowsMap();
    }

    public interface IWindowConfiguration<T>
    {
        Dictionary<T, Type> GetWindowsMap();
    }

}
