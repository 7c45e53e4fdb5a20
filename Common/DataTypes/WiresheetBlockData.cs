namespace Honeywell.SLATE.Common.DataTypes
{
    /// <summary>
    /// A block of the wire sheet's block map (SlatePreCompileBlockIOMap.xml). Priority and relinquish are "0" when the
    /// file has none. In the block resource report an IO block has the resource and feature of its binding (empty
    /// without one), a network block the resource "Network".
    /// </summary>
    public class WiresheetBlockData
    {
        public string BlockName { get; set; }
        public string BlockTypeText { get; set; }
        public string DesignerResource { get; set; } = "";
        public string FeatureType { get; set; } = "";
        public string FeatureName { get; set; } = "";
        public string BlockUUID { get; set; }
        public string BlockPriorityValue { get; set; } = "0";
        public string BlockRelinquishValue { get; set; } = "0";
    }
}
