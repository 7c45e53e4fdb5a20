/*
 * Holds one value of an enumeration register with its name and description texts; the register's
 * string list reads both, in that order, and leaves out null texts.
 */
using Honeywell.SLATE.Common.Strings;

namespace Honeywell.SLATE.Common.DataTypesRegister
{
    /// <summary>
    /// A value of an enumeration register with its texts.
    /// </summary>
    public class SlateEnumItem
    {
        public SlateEnumItem(ushort value, SlateStringEnum valueString, SlateStringEnum hmiOnlyString)
        {
            // SelectedEnumItem compares this number's text with the register's Value.
            Value = value;
            NameString = valueString;
            DescriptionString = hmiOnlyString;
        }

        public ushort Value { get; }
        public SlateStringBase NameString { get; }
        public SlateStringBase DescriptionString { get; }
    }
}
