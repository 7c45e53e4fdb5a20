using System;
using System.Collections.Generic;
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

        public ModuleTypes ModuleType { get; set; }
        public string ModuleVersion { get; set; }
        public bool IsSettingsSaved { get; set; } = true;

        public RegisterCategory[] DesignerRegisterCategories
        {
            get { throw new NotImplementedException(); }
        }

        public IEnumerable<ISlateRegisterDesigner> DesignerRegisters
        {
            get { return Registers; }
        }

        public RegisterCategory[] ConfigurableCategories
        {
            get { throw new NotImplementedException(); }
        }

        IEnumerable<ISlateRegisterDesigner> ISlateModuleDesigner.ConfigurableRegisters
        {
            get { return ConfigurableRegisters; }
        }

        public ISlateRegisterDesigner GetDesignerRegister(ulong registerNumber)
        {
            return Registers.FirstOrDefault(r => r.DesignerRegisterNumber == registerNumber);
        }
    }
}
