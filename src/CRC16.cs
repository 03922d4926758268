namespace WindowsFormsApplication1
{
    /// <summary>
    /// Modbus RTU CRC-16: initial value 0xFFFF, reflected polynomial 0xA001.
    /// </summary>
    public static class CRC16
    {
        /// <summary>
        /// Returns the checksum low byte first, the order in which it goes on the line.
        /// </summary>
        public static byte[] ComputeChecksum(byte[] bytes)
        {
            ushort crc = 0xFFFF;
            foreach (byte b in bytes)
            {
                crc ^= b;
                for (int i = 0; i < 8; i++)
                {
                    if ((crc & 1) != 0)
                    {
                        crc = (ushort)((crc >> 1) ^ 0xA001);
                    }
                    else
                    {
                        crc >>= 1;
                    }
                }
            }
            return new byte[] { (byte)(crc & 0xFF), (byte)(crc >> 8) };
        }
    }
}
