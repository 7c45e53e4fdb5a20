namespace Honeywell.SLATE.Common.Helpers
{
    /// <summary>
    /// Standard CRC-16 (CRC-16/ARC): reflected polynomial 0xA001, initial value 0, no final XOR.
    /// The checksum is updated one byte at a time; the caller keeps the running value.
    /// </summary>
    public class Crc16
    {
        private const ushort Polynomial = 0xA001;

        public ushort ComputeChecksum(byte value, ushort crc)
        {
            crc ^= value;
            for (int bit = 0; bit < 8; bit++)
            {
                if ((crc & 1) != 0)
                {
                    crc = (ushort)((crc >> 1) ^ Polynomial);
                }
                else
                {
                    crc = (ushort)(crc >> 1);
                }
            }
            return crc;
        }
    }
}
