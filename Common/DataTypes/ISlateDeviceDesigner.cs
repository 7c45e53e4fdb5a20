namespace Honeywell.SLATE.Common.DataTypes
{
    /// <summary>
    /// The device as the designer programs edit it: its modules, where it lives and its languages.
    /// </summary>
    public interface ISlateDeviceDesigner
    {
        ISlateModuleDesigner[] DesignerModules { get; }
        string DeviceName { get; }
        string DevicePath { get; }
        string StationName { get; }

        /// <summary>
        /// The language whose texts the registers show and edit.
        /// </summary>
        SlateLanguage ActualLanguage { get; }

        /// <summary>
        /// The custom languages of the device (its language profiles).
        /// </summary>
        SlateLanguage[] Languages { get; }
    }
}
