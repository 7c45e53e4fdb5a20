using System.Collections.Generic;
using Honeywell.SLATE.Common.DataTypesRegister;

namespace Honeywell.SLATE.Common.DataTypes
{
    /// <summary>
    /// A module of the device as the designer programs edit it.
    /// </summary>
    public interface ISlateModuleDesigner
    {
        ModuleTypes ModuleType { get; }
        string ModuleId { get; }
        string ModuleVersion { get; }
        uint ModuleNumber { get; }
        string Name { get; }

        /// <summary>
        /// False while a register value changed since the configuration was loaded or saved.
        /// </summary>
        bool IsSettingsSaved { get; }

        RegisterCategory[] DesignerRegisterCategories { get; }
        IEnumerable<ISlateRegisterDesigner> DesignerRegisters { get; }
        RegisterCategory[] ConfigurableCategories { get; }
        IEnumerable<ISlateRegisterDesigner> ConfigurableRegisters { get; }

        /// <summary>
        /// The register of that number, or null when the module has none.
        /// </summary>
        ISlateRegisterDesigner GetDesignerRegister(ulong registerNumber);
    }
}
