/*
 * Exchanges fixed-length binary frames with a device over a SerialPort that the caller passes in,
 * and hands decoded values to a form view. The constructor links controller and view in both
 * directions, so the view can call back into it. Writes send a fixed number of leading bytes (8,
 * 47 or 65). Replies are read in one of two ways: ReivedData and ReivedData_Func16 block until
 * exactly 8 bytes arrive, while the other readers take whatever is buffered in one Read. Those
 * readers check the frame's last two bytes against CRC16.ComputeChecksum of the preceding bytes
 * and copy chosen positions into a smaller array that carries a 1 or 0 match flag, which ShowData
 * can then format for display.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;

namespace WindowsFormsApplication1
{
    /// <summary>
    /// Holds no port of its own: each method receives the SerialPort from its caller, so opening
    /// the port, closing it and pairing each send with the matching read all rest with the caller.
    /// </summary>
    public class MainController : IMainInterface
    {
        #region Declarations
        /// <summary>
        /// Set once in the constructor. ShowData writes all of its output through it.
        /// </summary>
        IFormView _formView;
        /// <summary>
        /// Only ReivedData uses this 8-byte buffer, and each call overwrites all 8 entries before
        /// comparing. Because it is a field and not a local, calls to ReivedData on one instance
        /// must not overlap, or they would read into the same array.
        /// </summary>
        Byte[] result = new Byte[8];

        /// <summary>
        /// Passing this to SetController gives the view a reference back to its controller. A null
        /// formView makes that call throw NullReferenceException.
        /// </summary>
        public MainController(IFormView formView)
        {
            _formView = formView;
            _formView.SetController(this);
        }
        #endregion Declarations

        #region Methods
        /// <summary>
        /// Returns true only when the 8 bytes received match dataCompare exactly, as judged by
        /// ByteArrayCompare. A dataCompare of any length other than 8 can never match. If the port
        /// has a read timeout, a Read that times out throws, and the exception leaves this method.
        /// </summary>
        public bool ReivedData(SerialPort port,Byte[] dataCompare)
        {
            // 8 bytes are read, waiting for the rest when the reply arrives in pieces. The reply is
            // then compared in full against the expected frame.
            for (int count = 0; count < 8; )
            {
                count += port.Read(result, count, 8 - count);
            }

            if (ByteArrayCompare(result, dataCompare) == true)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Takes a single snapshot of the buffered bytes and treats it as a 23-byte frame: bytes 0
        /// to 20 are checked against the checksum in bytes 21 and 22. If fewer than 23 bytes had
        /// arrived, the unfilled entries of the 50-byte buffer stay zero and still take part in the
        /// check.
        /// </summary>
        public Byte[] ReivedData_Input(SerialPort port)
        {
            List<byte> check_data = new List<byte>();
            // The count is read once, before the Read call. Bytes that arrive after this point, or
            // beyond the buffer's 50, stay in the port buffer for the next call.
            int BytesToRead = port.BytesToRead;
            byte[] result = new byte[50];
            Byte flg = 0;
            // Used only to hold the computed checksum in its CheckSum property.
            CommandSender dataCheck = new CommandSender();
            
            port.Read(result, 0, Math.Min(BytesToRead, result.Length));

            // The 21 bytes 0 to 20 form the checksum input, in frame order.
            check_data.Add(result[0]);
            check_data.Add(result[1]);
            check_data.Add(result[2]);
            check_data.Add(result[3]);
            check_data.Add(result[4]);
            check_data.Add(result[5]);
            check_data.Add(result[6]);
            check_data.Add(result[7]);
            check_data.Add(result[8]);
            check_data.Add(result[9]);
            check_data.Add(result[10]);
            check_data.Add(result[11]);
            check_data.Add(result[12]);
            check_data.Add(result[13]);
            check_data.Add(result[14]);
            check_data.Add(result[15]);
            check_data.Add(result[16]);
            check_data.Add(result[17]);
            check_data.Add(result[18]);
            check_data.Add(result[19]);
            check_data.Add(result[20]);

            // CheckSum[0] is compared with byte 21 and CheckSum[1] with byte 22. The byte order
            // that ComputeChecksum returns must therefore match the order in which the device
            // sends them.
            dataCheck.CheckSum = CRC16.ComputeChecksum(check_data.ToArray());

            if (dataCheck.CheckSum[0] == result[21] && dataCheck.CheckSum[1] == result[22])
            {
                flg = 1;
                // Layout of the 13 entries: entries 0 to 3 take every other byte (4, 6, 8, 10);
                // entries 4 to 11 take bytes 13 to 20 in a row; entry 12 is the flag. This matches
                // what ShowData expects. For example, frame bytes 13 and 14 become entries 4 and
                // 5, which ShowData joins into its first 16-bit value.
                var data_output = new byte[13];
                data_output[0] = result[4];
                data_output[1] = result[6];
                data_output[2] = result[8];
                data_output[3] = result[10];
                data_output[4] = result[13];
                data_output[5] = result[14];
                data_output[6] = result[15];
                data_output[7] = result[16];
                data_output[8] = result[17];
                data_output[9] = result[18];
                data_output[10] = result[19];
                data_output[11] = result[20];
                data_output[12] = flg;
                return data_output;
            }
            else
            {
                // On a checksum mismatch, all 13 entries are zero, flag included. Data bytes can
                // also be zero in a valid reply, so callers must test entry 12 rather than the
                // data.
                var data_output = new byte[13];
                return data_output;
            }
        }
        /// <summary>
        /// Same single-snapshot read as ReivedData_Input, but for a 79-byte frame: bytes 0 to 76
        /// are checked against bytes 77 and 78. On a match it returns 50 entries, otherwise 33. In
        /// both cases the flag sits at index 32, so a caller can read index 32 before relying on
        /// the array length.
        /// </summary>
        public Byte[] ReivedData_Modbus(SerialPort port)
        {
            List<byte> check_data = new List<byte>();
            int BytesToRead = port.BytesToRead;
            // Holds up to 100 bytes. A longer frame leaves its remaining bytes in the port buffer
            // for the next read.
            byte[] result = new byte[100];
            Byte flg = 0;
            CommandSender dataCheck = new CommandSender();

            port.Read(result, 0, Math.Min(BytesToRead, result.Length));

            // The 77 bytes 0 to 76 form the checksum input.
            check_data.Add(result[0]);
            check_data.Add(result[1]);
            check_data.Add(result[2]);
            check_data.Add(result[3]);
            check_data.Add(result[4]);
            check_data.Add(result[5]);
            check_data.Add(result[6]);
            check_data.Add(result[7]);
            check_data.Add(result[8]);
            check_data.Add(result[9]);
            check_data.Add(result[10]);
            check_data.Add(result[11]);
            check_data.Add(result[12]);
            check_data.Add(result[13]);
            check_data.Add(result[14]);
            check_data.Add(result[15]);
            check_data.Add(result[16]);
            check_data.Add(result[17]);
            check_data.Add(result[18]);
            check_data.Add(result[19]);
            check_data.Add(result[20]);
            check_data.Add(result[21]);
            check_data.Add(result[22]);
            check_data.Add(result[23]);
            check_data.Add(result[24]);
            check_data.Add(result[25]);
            check_data.Add(result[26]);
            check_data.Add(result[27]);
            check_data.Add(result[28]);
            check_data.Add(result[29]);
            check_data.Add(result[30]);
            check_data.Add(result[31]);
            check_data.Add(result[32]);
            check_data.Add(result[33]);
            check_data.Add(result[34]);
            check_data.Add(result[35]);
            check_data.Add(result[36]);
            check_data.Add(result[37]);
            check_data.Add(result[38]);
            check_data.Add(result[39]);
            check_data.Add(result[40]);
            check_data.Add(result[41]);
            check_data.Add(result[42]);
            check_data.Add(result[43]);
            check_data.Add(result[44]);
            check_data.Add(result[45]);
            check_data.Add(result[46]);
            check_data.Add(result[47]);
            check_data.Add(result[48]);
            check_data.Add(result[49]);
            check_data.Add(result[50]);
            check_data.Add(result[51]);
            check_data.Add(result[52]);
            check_data.Add(result[53]);
            check_data.Add(result[54]);
            check_data.Add(result[55]);
            check_data.Add(result[56]);
            check_data.Add(result[57]);
            check_data.Add(result[58]);
            check_data.Add(result[59]);
            check_data.Add(result[60]);
            check_data.Add(result[61]);
            check_data.Add(result[62]);
            check_data.Add(result[63]);
            check_data.Add(result[64]);
            check_data.Add(result[65]);
            check_data.Add(result[66]);
            check_data.Add(result[67]);
            check_data.Add(result[68]);
            check_data.Add(result[69]);
            check_data.Add(result[70]);
            check_data.Add(result[71]);
            check_data.Add(result[72]);
            check_data.Add(result[73]);
            check_data.Add(result[74]);
            check_data.Add(result[75]);
            check_data.Add(result[76]);

            // The checksum is compared with bytes 77 and 78, in the same order as
            // ReivedData_Input.
            dataCheck.CheckSum = CRC16.ComputeChecksum(check_data.ToArray());

            if (dataCheck.CheckSum[0] == result[77] && dataCheck.CheckSum[1] == result[78])
            {
                flg = 1;
                // Entries 0 to 11 copy the same frame positions as ReivedData_Input, so ShowData
                // displays them the same way. Entries 12 to 19 take every other byte from 22 to
                // 36. Entries 20 to 29 take scattered positions, ending with bytes 69, 72, 74 and
                // 76. Entries 33 to 49 take bytes 52 to 68 in a row.
                var data_output = new byte[50];
                data_output[0] = result[4];
                data_output[1] = result[6];
                data_output[2] = result[8];
                data_output[3] = result[10];
                data_output[4] = result[13];
                data_output[5] = result[14];
                data_output[6] = result[15];
                data_output[7] = result[16];
                data_output[8] = result[17];
                data_output[9] = result[18];
                data_output[10] = result[19];
                data_output[11] = result[20];
                data_output[12] = result[22];
                data_output[13] = result[24];
                data_output[14] = result[26];
                data_output[15] = result[28];
                data_output[16] = result[30];
                data_output[17] = result[32];
                data_output[18] = result[34];
                data_output[19] = result[36];
                data_output[20] = result[40];
                data_output[21] = result[42];
                data_output[22] = result[43];
                data_output[23] = result[44];
                data_output[24] = result[46];
                data_output[25] = result[50];
                data_output[26] = result[69];
                data_output[27] = result[72];
                data_output[28] = result[74];
                data_output[29] = result[76];

                // Bytes 47 and 48 go just before the flag, so the flag stays at index 32 in both
                // branches.
                data_output[30] = result[47];
                data_output[31] = result[48];
                data_output[32] = flg;
                data_output[33] = result[52];
                data_output[34] = result[53];
                data_output[35] = result[54];
                data_output[36] = result[55];
                data_output[37] = result[56];
                data_output[38] = result[57];
                data_output[39] = result[58];
                data_output[40] = result[59];
                data_output[41] = result[60];
                data_output[42] = result[61];
                data_output[43] = result[62];
                data_output[44] = result[63];
                data_output[45] = result[64];
                data_output[46] = result[65];
                data_output[47] = result[66];
                data_output[48] = result[67];
                data_output[49] = result[68];
                return data_output;
            }
            else
            {
                // Unlike ReivedData_Input, the mismatch branch still copies data from the
                // unchecked frame. Entries 0 to 25 and 30 to 31 come from the same positions as in
                // the match branch. Entries 26 to 29 come from bytes 51, 54, 56 and 58 instead, so
                // their meaning depends on the flag.
                Byte falseflg = 0;
                var data_output = new byte[33];
                data_output[0] = result[4];
                data_output[1] = result[6];
                data_output[2] = result[8];
                data_output[3] = result[10];
                data_output[4] = result[13];
                data_output[5] = result[14];
                data_output[6] = result[15];
                data_output[7] = result[16];
                data_output[8] = result[17];
                data_output[9] = result[18];
                data_output[10] = result[19];
                data_output[11] = result[20];
                data_output[12] = result[22];
                data_output[13] = result[24];
                data_output[14] = result[26];
                data_output[15] = result[28];
                data_output[16] = result[30];
                data_output[17] = result[32];
                data_output[18] = result[34];
                data_output[19] = result[36];
                data_output[20] = result[40];
                data_output[21] = result[42];
                data_output[22] = result[43];
                data_output[23] = result[44];
                data_output[24] = result[46];
                data_output[25] = result[50];
                data_output[26] = result[51];
                data_output[27] = result[54];
                data_output[28] = result[56];
                data_output[29] = result[58];

                data_output[30] = result[47];
                data_output[31] = result[48];
                data_output[32] = falseflg;
                return data_output;
            }
        }
        /// <summary>
        /// Single-snapshot read of a 61-byte frame: bytes 0 to 58 are checked against bytes 59 and
        /// 60. Unlike the other readers, it copies every byte from 3 up, with nothing skipped. On a
        /// match, entry k is byte k+3 for k below 24, entry 24 is the flag, and entry k is byte k+2
        /// from 25 to 56. For example, entry 25 is byte 27 and entry 56 is byte 58.
        /// </summary>
        public Byte[] ReivedData_ModbusAddr256(SerialPort port)
        {
            List<byte> check_data = new List<byte>();
            int BytesToRead = port.BytesToRead;
            byte[] result = new byte[100];
            Byte flg = 0;
            CommandSender dataCheck = new CommandSender();

            port.Read(result, 0, Math.Min(BytesToRead, result.Length));

            // The 59 bytes 0 to 58 form the checksum input.
            check_data.Add(result[0]);
            check_data.Add(result[1]);
            check_data.Add(result[2]);
            check_data.Add(result[3]);
            check_data.Add(result[4]);
            check_data.Add(result[5]);
            check_data.Add(result[6]);
            check_data.Add(result[7]);
            check_data.Add(result[8]);
            check_data.Add(result[9]);
            check_data.Add(result[10]);
            check_data.Add(result[11]);
            check_data.Add(result[12]);
            check_data.Add(result[13]);
            check_data.Add(result[14]);
            check_data.Add(result[15]);
            check_data.Add(result[16]);
            check_data.Add(result[17]);
            check_data.Add(result[18]);
            check_data.Add(result[19]);
            check_data.Add(result[20]);
            check_data.Add(result[21]);
            check_data.Add(result[22]);
            check_data.Add(result[23]);
            check_data.Add(result[24]);
            check_data.Add(result[25]);
            check_data.Add(result[26]);
            check_data.Add(result[27]);
            check_data.Add(result[28]);
            check_data.Add(result[29]);
            check_data.Add(result[30]);
            check_data.Add(result[31]);
            check_data.Add(result[32]);
            check_data.Add(result[33]);
            check_data.Add(result[34]);
            check_data.Add(result[35]);
            check_data.Add(result[36]);
            check_data.Add(result[37]);
            check_data.Add(result[38]);
            check_data.Add(result[39]);
            check_data.Add(result[40]);
            check_data.Add(result[41]);
            check_data.Add(result[42]);
            check_data.Add(result[43]);
            check_data.Add(result[44]);
            check_data.Add(result[45]);
            check_data.Add(result[46]);
            check_data.Add(result[47]);
            check_data.Add(result[48]);
            check_data.Add(result[49]);
            check_data.Add(result[50]);
            check_data.Add(result[51]);
            check_data.Add(result[52]);
            check_data.Add(result[53]);
            check_data.Add(result[54]);
            check_data.Add(result[55]);
            check_data.Add(result[56]);
            check_data.Add(result[57]);
            check_data.Add(result[58]);

            dataCheck.CheckSum = CRC16.ComputeChecksum(check_data.ToArray());

            // The checksum is compared with bytes 59 and 60.
            if (dataCheck.CheckSum[0] == result[59] && dataCheck.CheckSum[1] == result[60])
            {
                flg = 1;
                var data_output = new byte[57];
                data_output[0] = result[3];
                data_output[1] = result[4];
                data_output[2] = result[5];
                data_output[3] = result[6];
                data_output[4] = result[7];
                data_output[5] = result[8];
                data_output[6] = result[9];
                data_output[7] = result[10];
                data_output[8] = result[11];
                data_output[9] = result[12];
                data_output[10] = result[13];
                data_output[11] = result[14];
                data_output[12] = result[15];
                data_output[13] = result[16];
                data_output[14] = result[17];
                data_output[15] = result[18];
                data_output[16] = result[19];
                data_output[17] = result[20];
                data_output[18] = result[21];
                data_output[19] = result[22];
                data_output[20] = result[23];
                data_output[21] = result[24];
                data_output[22] = result[25];
                data_output[23] = result[26];
                data_output[24] = flg;
                data_output[25] = result[27];
                data_output[26] = result[28];
                data_output[27] = result[29];
                data_output[28] = result[30];
                data_output[29] = result[31];
                data_output[30] = result[32];
                data_output[31] = result[33];
                data_output[32] = result[34];
                data_output[33] = result[35];
                data_output[34] = result[36];
                data_output[35] = result[37];
                data_output[36] = result[38];
                data_output[37] = result[39];
                data_output[38] = result[40];
                data_output[39] = result[41];
                data_output[40] = result[42];
                data_output[41] = result[43];
                data_output[42] = result[44];
                data_output[43] = result[45];
                data_output[44] = result[46];
                data_output[45] = result[47];
                data_output[46] = result[48];
                data_output[47] = result[49];
                data_output[48] = result[50];
                data_output[49] = result[51];
                data_output[50] = result[52];
                data_output[51] = result[53];
                data_output[52] = result[54];
                data_output[53] = result[55];
                data_output[54] = result[56];
                data_output[55] = result[57];
                data_output[56] = result[58];
                return data_output;
            }
            else
            {
                Byte falseflg = 0;
                // On a mismatch, only the first 24 data entries (bytes 3 to 26) are returned, with
                // the 0 flag at index 24. The flag index is the same as in the match branch.
                var data_output = new byte[25];
                data_output[0] = result[3];
                data_output[1] = result[4];
                data_output[2] = result[5];
                data_output[3] = result[6];
                data_output[4] = result[7];
                data_output[5] = result[8];
                data_output[6] = result[9];
                data_output[7] = result[10];
                data_output[8] = result[11];
                data_output[9] = result[12];
                data_output[10] = result[13];
                data_output[11] = result[14];
                data_output[12] = result[15];
                data_output[13] = result[16];
                data_output[14] = result[17];
                data_output[15] = result[18];
                data_output[16] = result[19];
                data_output[17] = result[20];
                data_output[18] = result[21];
                data_output[19] = result[22];
                data_output[20] = result[23];
                data_output[21] = result[24];
                data_output[22] = result[25];
                data_output[23] = result[26];
                data_output[24] = falseflg;
                return data_output;
            }
        }
        /// <summary>
        /// Blocks until 8 bytes arrive, then returns true only if the checksum of bytes 0 to 5
        /// equals bytes 6 and 7 and byte 1 is 0x10. Any other reply returns false; no exception is
        /// raised for a mismatch. It reads into a local 50-byte array and leaves the shared 8-byte
        /// field untouched.
        /// </summary>
        public bool ReivedData_Func16(SerialPort port)
        {
            List<byte> check_data = new List<byte>();
            byte[] result = new byte[50];
            CommandSender dataCheck = new CommandSender();
            // Exactly 8 bytes are read, waiting for the rest when the reply arrives in pieces. The
            // CRC is taken over the first 6 and compared with the last 2.
            for (int count = 0; count < 8; )
            {
                count += port.Read(result, count, 8 - count);
            }

            check_data.Add(result[0]);
            check_data.Add(result[1]);
            check_data.Add(result[2]);
            check_data.Add(result[3]);
            check_data.Add(result[4]);
            check_data.Add(result[5]);
            dataCheck.CheckSum = CRC16.ComputeChecksum(check_data.ToArray());

            // All three conditions must hold. A frame with a valid checksum but a different second
            // byte still returns false.
            if (dataCheck.CheckSum[0] == result[6] && dataCheck.CheckSum[1] == result[7] && result[1] == 0x10)
            {
                return true;
            }

            return false;
        }


        /// <summary>
        /// Sends only the first 8 bytes of data; anything beyond them is ignored. An array shorter
        /// than 8 makes SerialPort.Write throw ArgumentException.
        /// </summary>
        public void SendData(SerialPort port, Byte[] data)
        {
            port.Write(data, 0, 8);
        }
        /// <summary>
        /// Sends exactly the first 65 bytes, so data must hold at least 65.
        /// </summary>
        public void Write_Multi(SerialPort port, Byte[] data)
        {
            port.Write(data, 0, 65);
        }
        /// <summary>
        /// Sends exactly the first 47 bytes, so data must hold at least 47.
        /// </summary>
        public void Write_Config(SerialPort port, Byte[] data)
        {
            port.Write(data, 0, 47);
        }
        /// <summary>
        /// Pushes entries 0 to 11 of a reply to the view: entries 0 to 3 as single bytes, then
        /// entries 4 to 11 as four 16-bit registers, high byte first.
        /// </summary>
        public void ShowData(Byte[] data)
        {
            // Entries 0 to 3 are shown as plain decimal values from 0 to 255. For the output of
            // ReivedData_Input or ReivedData_Modbus, these are frame bytes 4, 6, 8 and 10. The
            // array must have at least 12 entries, or indexing throws IndexOutOfRangeException.
            _formView.LabelOut1 = data[0].ToString();
            _formView.LabelOut2 = data[1].ToString();
            _formView.LabelOut3 = data[2].ToString();
            _formView.LabelOut4 = data[3].ToString();
            // Each pair is read as high byte then low byte. For example, data[4] = 0x01 and
            // data[5] = 0x2C give 256 + 44 = 300. The shift happens after promotion to int, so the
            // result never wraps and stays within 0 to 65535.
            _formView.LabelOut5 = (data[4] << 8 | data[5]).ToString();
            _formView.LabelOut6 = (data[6] << 8 | data[7]).ToString();
            _formView.LabelOut7 = (data[8] << 8 | data[9]).ToString();
            _formView.LabelOut8 = (data[10] << 8 | data[11]).ToString();
        }
        /// <summary>
        /// Uses structural equality rather than reference equality: the result is true only when
        /// both arrays have the same length and equal bytes at every index.
        /// </summary>
        private bool ByteArrayCompare(byte[] a1, byte[] a2)
        {
            return System.Collections.StructuralComparisons.StructuralEqualityComparer.Equals(a1, a2);
        }

        #endregion Methods

    }
}
