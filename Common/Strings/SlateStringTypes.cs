namespace Honeywell.SLATE.Common.Strings
{
    /// <summary>
    /// What a text of a register is.
    /// </summary>
    public enum SlateStringTypes
    {
        Name,
        Description,
        RegisterEnumValue,
        RegisterEnumHMIOnly
    }
}
