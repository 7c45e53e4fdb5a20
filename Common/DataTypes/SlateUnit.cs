namespace Honeywell.SLATE.Common.DataTypes
{
    /// <summary>
    /// An engineering unit of SlateUnits.xml.
    /// </summary>
    public class SlateUnit
    {
        public uint BacNetCode { get; set; }
        public string Name { get; set; }
        public string ShortName { get; set; }
        public string Category { get; set; }
    }
}
