/*
 * Declares what the designer needs from one module register: its category and number, its strings,
 * its value as text with a default check and Reset, enum items with lookup by a 16-bit value and
 * selection, type flags, data type name, byte size and a safety-verified flag.
 */
using System.Collections.Generic;
using Honeywell.SLATE.Common.Strings;

namespace Honeywell.SLATE.Common.DataTypesRegister
{
    /// <summary>
    /// A register of a module as the designer programs edit it.
    /// </summary>
    public interface ISlateRegisterDesigner
    {
        RegisterCategory Category { get; }
        ulong DesignerRegisterNumber { get; }
        IEnumerable<SlateStringBase> RegisterStrings { get; }
        SlateEnumItem[] Enums { get; }
        SlateEnumItem SelectedEnumItem { get; set; }
        void SetEnumValue(SlateEnumItem item);
        SlateEnumItem GetEnumItem(ushort value);
        string Value { get; set; }
        bool IsValueDefault { get; }
        void Reset();
        bool IsStringType { get; }
        bool IsEnumType { get; }
        string DataType { get; }
        int SizeInBytes { get; }
        bool IsSafetyVerified { get; }
    }
}
