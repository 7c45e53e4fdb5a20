namespace Honeywell.SLATE.Common.DataTypes
{
    /// <summary>
    /// A block of the wire sheet's block map (SlatePreCompileBlockIOMap.xml). Priority and relinquish are "0" when the
    /// file has none.
    /// </summary>
    public class WiresheetBlockData
    {
        public string BlockUUID { get; set; }
        public string BlockPriorityValue { get; set; } = "0";
        public string BlockRelinquishValue { get; set; } = "0";
    }
}
