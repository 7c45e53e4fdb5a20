namespace Honeywell.SLATE.Common.DataTypes
{
    /// <summary>
    /// Holds the namespace that 007's Program imports until the device types (SlateDevice, issue 5)
    /// are in; drop this file then.
    /// </summary>
    internal static class DataTypesNamespace
    {
    }
}
