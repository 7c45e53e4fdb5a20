namespace Honeywell.SLATE.Common.DataTypes
{
    /// <summary>
    /// A Modbus register of the device (SlateModbusRegisters.xml), as the Modbus report shows it.
    /// </summary>
    public class SlateModbusObject
    {
        public string Name { get; set; }
        public string Resource { get; set; }
        public string DataType { get; set; }
        public string DataSize { get; set; }
        public SlateUnit Unit { get; set; }
        public string RangeMin { get; set; }
        public string RangeMax { get; set; }
        public string EnumsText { get; set; }
        public string RegistersRange { get; set; }
    }
}
