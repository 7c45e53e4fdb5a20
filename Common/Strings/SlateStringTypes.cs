namespace Honeywell.SLATE.Common.Strings
{
    /// <summary>
    /// What a text of a register is; the value is the key of its string id (register * 1000000 + key + enum value).
    /// </summary>
    public enum SlateStringTypes
    {
        Name = 1000,
        Description = 4000,
        RegisterEnumValue = 10000,
        RegisterEnumHMIOnly = 11000
    }
}
