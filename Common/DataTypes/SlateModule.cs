using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Honeywell.SLATE.Common.DataTypesRegister;

namespace Honeywell.SLATE.Common.DataTypes
{
    /// <summary>
    /// A module selected for the device (an entry of modules.xml) with the registers and IO features of its definition
    /// file.
    /// </summary>
    public class SlateModule : ISlateModuleDesigner
    {
        /// <summary>
        /// An exact line "showallconfig=on" in SlateTools.ini beside the program shows the categories that the
        /// configuration screens hide.
        /// </summary>
        private static readonly bool ShowAllConfig = File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SlateTools.ini")) &&
            File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SlateTools.ini")).Contains("showallconfig=on");

        public uint ModuleNumber { get; set; }

        /// <summary>
        /// "m" followed by the number as modules.xml writes it, e.g. "m2".
        /// </summary>
        public string ModuleId { get; set; }

        public string Name { get; set; }
        public string Description { get; set; }

        /// <summary>
        /// The module type (modules.xml "type"), the identifier of its entry in SlateModuleList.xml, e.g. "SB.1".
        /// </summary>
        public string Identifier { get; set; }

        public string Option { get; set; }
        public string Uuid { get; set; }

        /// <summary>
        /// The registers of the definition (its features with register_fields), in definition order.
        /// </summary>
        public List<SlateRegisterBase> Registers { get; } = new List<SlateRegisterBase>();

        /// <summary>
        /// The configuration registers (R_Type RT_CONFIG...), in definition order.
        /// </summary>
        public IEnumerable<SlateRegisterBase> ConfigurableRegisters
        {
            get { return Registers.Where(r => r.RegisterType.StartsWith("RT_CONFIG")); }
        }

        /// <summary>
        /// The IO features (features with r_io_type), in definition order.
        /// </summary>
        public List<SlateModuleFeature> Features { get; } = new List<SlateModuleFeature>();

        /// <summary>
        /// The device that selected the module.
        /// </summary>
        internal SlateDevice Device { get; set; }

        /// <summary>
        /// From the entry of the module type in SlateModuleList.xml: the designer type its moduletype names, and its
        /// moduletype and moduleversion joined by a dot (the identifier's form, e.g. "SB.1").
        /// </summary>
        public ModuleTypes ModuleType { get; set; }
        public string ModuleVersion { get; set; }

        public bool IsSettingsSaved { get; set; } = true;

        public RegisterCategory[] DesignerRegisterCategories
        {
            get { return SortCategories(Registers); }
        }

        public IEnumerable<ISlateRegisterDesigner> DesignerRegisters
        {
            get { return Registers; }
        }

        /// <summary>
        /// The screens of the configuration: the categories of the configuration registers but "Curve Point Data" and
        /// "Configured Input/Output Setup", unless SlateTools.ini shows all.
        /// </summary>
        public RegisterCategory[] ConfigurableCategories
        {
            get
            {
                return SortCategories(ConfigurableRegisters.Where(r => ShowAllConfig ||
                    (!r.Category.Name.Contains("Curve Point Data") && !r.Category.Name.Contains("Configured Input/Output Setup"))));
            }
        }

        IEnumerable<ISlateRegisterDesigner> ISlateModuleDesigner.ConfigurableRegisters
        {
            get
            {
                RegisterCategory[] categories = ConfigurableCategories;
                return ConfigurableRegisters.Where(r => categories.Contains(r.Category));
            }
        }

        public ISlateRegisterDesigner GetDesignerRegister(ulong registerNumber)
        {
            return Registers.FirstOrDefault(r => r.DesignerRegisterNumber == registerNumber);
        }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// The registers' categories once each, ordered by their text "sort$name" as the older program ordered them.
        /// </summary>
        private static RegisterCategory[] SortCategories(IEnumerable<SlateRegisterBase> registers)
        {
            return registers.Select(r => r.Category).Distinct().OrderBy(c => c.Sort + "$" + c.Name).ToArray();
        }
    }
}
