namespace Honeywell.SLATE.Common.Strings
{
    /// <summary>
    /// A text of one value of an enumeration register.
    /// </summary>
    public class SlateStringEnum : SlateStringBase
    {
        public SlateStringEnum(ulong registerNumber, SlateStringTypes type, ushort index, string text)
            : base(registerNumber, type, text)
        {
            Index = index;
        }

        public ushort Index { get; }
    }
}
