/*
 * Plain holder of two bytes and five byte arrays; nothing checks or allocates them, so each array
 * stays null until set.
 */
namespace WindowsFormsApplication1
{
    public class CommandSender
    {
        public byte SlaveAddress { get; set; }
        public byte Function     { get; set; }
        public byte[] SendData   { get; set; }
        public byte[] CheckSum   { get; set; }
        public byte[] Data_In    { get; set; }
        public byte[] Data_Modbus   { get; set; }
        public byte[] Data_ModbusAddr256   { get; set; }
    }
    
}
