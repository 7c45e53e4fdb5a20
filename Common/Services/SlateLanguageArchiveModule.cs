using Honeywell.SLATE.Common.DataTypes;

namespace Honeywell.SLATE.Common.Services
{
    /// <summary>
    /// A module whose texts a language archive holds.
    /// </summary>
    public class SlateLanguageArchiveModule
    {
        public ModuleTypes ModuleType { get; set; }

        /// <summary>
        /// The module type of modules.xml (the identifier of SlateModuleList.xml), e.g. "SB.1".
        /// </summary>
        public string ModuleId { get; set; }

        public string ModuleVersion { get; set; }
        public uint ModuleNumber { get; set; }

        public override string ToString()
        {
            return ModuleVersion;
        }
    }
}
