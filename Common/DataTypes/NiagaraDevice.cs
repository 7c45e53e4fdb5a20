namespace Honeywell.SLATE.Common.DataTypes
{
    /// <summary>
    /// A SLATE device of a Niagara station: a device folder inside the station.
    /// </summary>
    public class NiagaraDevice
    {
        internal NiagaraDevice(string deviceName, string devicePath)
        {
            DeviceName = deviceName;
            DevicePath = devicePath;
        }

        public string DeviceName { get; }

        internal string DevicePath { get; }

        public override string ToString()
        {
            return DeviceName;
        }
    }
}
