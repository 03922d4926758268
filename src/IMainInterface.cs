/*
 * Declares serial-port operations that each take the SerialPort to use: three writes of a byte
 * array, plus reads returning either the bytes received or a bool.
 */
using System.IO.Ports;

namespace WindowsFormsApplication1
{
    public interface IMainInterface
    {
        void SendData(SerialPort port, byte[] data);
        void Write_Multi(SerialPort port, byte[] data);
        void Write_Config(SerialPort port, byte[] data);

        bool ReivedData(SerialPort port, byte[] dataCompare);

        byte[] ReivedData_Input(SerialPort port);
        byte[] ReivedData_Modbus(SerialPort port);
        byte[] ReivedData_ModbusAddr256(SerialPort port);
        bool ReivedData_Func16(SerialPort port);
    }
}
