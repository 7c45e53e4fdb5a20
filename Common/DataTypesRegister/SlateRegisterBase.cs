using System;
using System.Collections.Generic;
using System.Linq;
using Honeywell.SLATE.Common.DataTypes;
using Honeywell.SLATE.Common.DeviceBuild;
using Honeywell.SLATE.Common.Strings;

namespace Honeywell.SLATE.Common.DataTypesRegister
{
    /// <summary>
    /// A register of a module, as its definition file gives it; a configuration register with the value to compile.
    /// </summary>
    public class SlateRegisterBase : ISlateRegisterDesigner
    {
        private SlateStringBase nameString;
        private SlateStringBase descriptionString;

        /// <summary>
        /// R_Type; configuration registers have a type starting with RT_CONFIG.
        /// </summary>
        public string RegisterType { get; set; }

        /// <summary>
        /// The definition's id, "r" and the register number, e.g. "r7".
        /// </summary>
        public string RegisterId { get; set; }

        /// <summary>
        /// The feature's description, the register's display name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// R_Description.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// R_DataType: bool, EnumSingle, EnumMulti, U8, S8, U16, S16, U32, S32, F32, String, UTF8 or SafetyPackage.
        /// </summary>
        public string DataType { get; set; }

        private string value;

        /// <summary>
        /// The current value: the default, then a wire-sheet binding's value, then the user's value. A value set here
        /// is the user's: one equal to the default is no user value, as on the older configuration screens, and a
        /// change leaves the module's settings unsaved.
        /// </summary>
        public string Value
        {
            get { return value; }
            set
            {
                if (this.value == value)
                {
                    return;
                }
                this.value = value;
                UserValue = (value == DefaultValue) ? null : value;
                Module.IsSettingsSaved = false;
            }
        }

        /// <summary>
        /// Sets the value as the device load finds it, neither a user value nor a change.
        /// </summary>
        internal void LoadValue(string loadedValue)
        {
            value = loadedValue;
        }

        public string DefaultValue { get; set; }

        /// <summary>
        /// The value saved by the user in SlateModuleConfig.xml, or null when the user set none.
        /// </summary>
        public string UserValue { get; set; }

        /// <summary>
        /// R_EnumID, or "~none~" when the register is not an enumeration.
        /// </summary>
        public string EnumId { get; set; }

        /// <summary>
        /// The names of the enumeration's values (SlateEnums.xml), keyed by the value's text.
        /// </summary>
        public Dictionary<string, string> EnumNames { get; } = new Dictionary<string, string>();

        public RegisterCategory Category { get; set; }

        /// <summary>
        /// The module whose definition holds the register.
        /// </summary>
        internal SlateModule Module { get; set; }

        /// <summary>
        /// R_ValueMin and R_ValueMax; when either is empty, the range of the data type ("0".."0" for enumerations).
        /// </summary>
        public string MinValue { get; set; } = "0";
        public string MaxValue { get; set; } = "0";

        /// <summary>
        /// R_MaxSize, "0" when the definition has none.
        /// </summary>
        public string MaxSize { get; set; } = "0";

        /// <summary>
        /// The units name ("No Units" for unit-less registers) and its BACnet code ("256" when none).
        /// </summary>
        public string Units { get; set; } = "No Units";
        public string UnitsCode { get; set; } = "256";

        public ulong DesignerRegisterNumber
        {
            get { return ulong.Parse(RegisterId.Substring(1)); }
        }

        /// <summary>
        /// The register's name and description texts, then the texts of its enumeration values.
        /// </summary>
        public IEnumerable<SlateStringBase> RegisterStrings
        {
            get
            {
                nameString = nameString ?? new SlateStringBase(DesignerRegisterNumber, SlateStringTypes.Name, Name);
                descriptionString = descriptionString ?? new SlateStringBase(DesignerRegisterNumber, SlateStringTypes.Description, Description);
                return new[] { nameString, descriptionString }.Concat((Enums ?? new SlateEnumItem[0]).SelectMany(e => new[] { e.NameString, e.DescriptionString }).Where(s => s != null));
            }
        }

        /// <summary>
        /// The values of the enumeration (SlateEnums.xml), in file order; empty when the register is not one.
        /// </summary>
        public SlateEnumItem[] Enums { get; set; } = new SlateEnumItem[0];

        public SlateEnumItem SelectedEnumItem
        {
            get { return Enums.FirstOrDefault(e => e.Value.ToString() == Value); }
            set { SetEnumValue(value); }
        }

        public void SetEnumValue(SlateEnumItem item)
        {
            if (item != null)
            {
                Value = item.Value.ToString();
            }
        }

        public SlateEnumItem GetEnumItem(ushort value)
        {
            return Enums.FirstOrDefault(e => e.Value == value);
        }

        public bool IsValueDefault
        {
            get { return Value == DefaultValue; }
        }

        public void Reset()
        {
            Value = DefaultValue;
        }

        public bool IsStringType
        {
            get { return (DataType == "String") || (DataType == "UTF8"); }
        }

        public bool IsEnumType
        {
            get { return EnumId != "~none~"; }
        }

        /// <summary>
        /// The size of the data type as it is compiled; strings take R_MaxSize, a safety package 20 bytes.
        /// </summary>
        public int SizeInBytes
        {
            get
            {
                int[] type;
                if (!DeviceConfigurationBuilder.RegisterTypes.TryGetValue(DataType, out type))
                {
                    return (DataType == "SafetyPackage") ? 20 : 0;
                }
                return (type[1] == DeviceConfigurationBuilder.VariableSize) ? int.Parse(MaxSize) : type[1];
            }
        }

        /// <summary>
        /// RT_IsVerified; only "False" makes a register non-safety.
        /// </summary>
        public bool IsSafetyVerified { get; set; }
    }
}
