namespace Honeywell.SLATE.Common.DataTypes
{
    /// <summary>
    /// A BACnet object of the device (SlateBACnetObjects.xml), as the BACnet report shows it.
    /// </summary>
    public class SlateBacNetObject
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Resource { get; set; }
        public string BacNetTypeText { get; set; }
        public SlateUnit Unit { get; set; }
        public string RangeMin { get; set; }
        public string RangeMax { get; set; }
        public string EnumsText { get; set; }
    }
}
