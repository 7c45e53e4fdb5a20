namespace Honeywell.SLATE.Common.DataTypes
{
    /// <summary>
    /// One field of a device's design information: its name and its editable value.
    /// </summary>
    public class DeviceInfoItem
    {
        public DeviceInfoItem(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; }
        public string Value { get; set; }
    }
}
