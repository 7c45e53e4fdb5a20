namespace Honeywell.SLATE.Common.Strings
{
    /// <summary>
    /// A text of a register: the default text of the database and the text of the current language.
    /// </summary>
    public class SlateStringBase
    {
        public SlateStringBase(ulong registerNumber, SlateStringTypes type, string text)
        {
            RegisterNumber = registerNumber;
            StringType = type;
            DefaultText = text;
            DesignerText = text;
        }

        public ulong RegisterNumber { get; }
        public SlateStringTypes StringType { get; }
        public string DefaultText { get; set; }
        public string DesignerText { get; set; }

        /// <summary>
        /// The id of the text in the string files: register * 1000000 + type key + enum value, in ten digits.
        /// </summary>
        internal string StringId
        {
            get { return (RegisterNumber * 1000000 + (ulong)StringType + (ulong)((this as SlateStringEnum)?.Index ?? 0)).ToString("D10"); }
        }
    }
}
