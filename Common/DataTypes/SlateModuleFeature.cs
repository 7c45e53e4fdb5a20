using System.Collections.Generic;

namespace Honeywell.SLATE.Common.DataTypes
{
    /// <summary>
    /// An IO feature of a module definition: the registers that a wire-sheet binding of this feature sets.
    /// </summary>
    public class SlateModuleFeature
    {
        public string FeatureId { get; set; }

        /// <summary>
        /// The feature type id (FID_...).
        /// </summary>
        public string FeatureType { get; set; }

        /// <summary>
        /// Register number per element name (r_io_type, r_low_in, ...) without the "r"; "0" or "-1" means none.
        /// </summary>
        public Dictionary<string, string> RegisterNumbers { get; } = new Dictionary<string, string>();
    }
}
