using System;
using System.IO.Ports;
using System.Linq;
using Xunit;

namespace WindowsFormsApplication1.Tests
{
    public class MainControllerTests : IClassFixture<SerialLine>, IDisposable
    {
        readonly SerialLine _line;
        readonly SerialPort _port;
        readonly MainController _controller;

        public MainControllerTests(SerialLine line)
        {
            _line = line;
            _port = new SerialPort(line.ProgramEnd);
            _port.Open();
            _controller = new MainController(new Form1());
        }

        public void Dispose()
        {
            _port.Close();
        }

        [Fact]
        public void Crc16_GivesModbusChecksumLowByteFirst()
        {
            Assert.Equal(new byte[] { 0xC5, 0xCD }, CRC16.ComputeChecksum(new byte[] { 0x01, 0x03, 0x00, 0x00, 0x00, 0x0A }));
        }

        [Fact]
        public void Writers_PutExactlyTheFirst8_65And47Bytes()
        {
            byte[] data = Enumerable.Range(1, 70).Select(i => (byte)i).ToArray();
            _controller.SendData(_port, data);
            Assert.Equal(data.Take(8), _line.ReadRequest(8));
            _controller.Write_Multi(_port, data);
            Assert.Equal(data.Take(65), _line.ReadRequest(65));
            _controller.Write_Config(_port, data);
            Assert.Equal(data.Take(47), _line.ReadRequest(47));
        }

        [Fact]
        public void ReivedData_IsTrueOnlyForTheExpectedFrame()
        {
            byte[] frame = SerialLine.Frame(0x01, 0x06, 0x00, 0x05, 0x01, 0x2C);
            _line.AnswerInTwoPieces(frame, _port);
            Assert.True(_controller.ReivedData(_port, frame));
            _line.Answer(frame, _port);
            Assert.True(_controller.ReivedData(_port, frame));
            byte[] other = (byte[])frame.Clone();
            other[5] ^= 1;
            _line.Answer(other, _port);
            Assert.False(_controller.ReivedData(_port, frame));
        }

        [Fact]
        public void ReivedData_Func16_NeedsRightCrcAndFunction16()
        {
            byte[] reply = SerialLine.Frame(0x01, 0x10, 0x01, 0x00, 0x00, 0x1C);
            _line.Answer(reply, _port);
            Assert.True(_controller.ReivedData_Func16(_port));
            _line.AnswerInTwoPieces(reply, _port);
            Assert.True(_controller.ReivedData_Func16(_port));
            _line.Answer(SerialLine.Frame(0x01, 0x03, 0x01, 0x00, 0x00, 0x1C), _port);
            Assert.False(_controller.ReivedData_Func16(_port));
            reply[7] ^= 1;
            _line.Answer(reply, _port);
            Assert.False(_controller.ReivedData_Func16(_port));
        }

        [Fact]
        public void ReivedData_Input_UnpacksA23ByteReply()
        {
            byte[] reply = SerialLine.ReadReply(0x04, 18);
            _line.Answer(reply, _port);
            byte[] expected = new[] { 4, 6, 8, 10, 13, 14, 15, 16, 17, 18, 19, 20 }.Select(i => reply[i]).Concat(new byte[] { 1 }).ToArray();
            Assert.Equal(expected, _controller.ReivedData_Input(_port));

            reply[21] ^= 1;
            _line.Answer(reply, _port);
            Assert.Equal(new byte[13], _controller.ReivedData_Input(_port));
        }

        [Fact]
        public void ReivedData_Modbus_UnpacksA79ByteReply()
        {
            byte[] reply = SerialLine.ReadReply(0x03, 74);
            _line.Answer(reply, _port);
            byte[] data = _controller.ReivedData_Modbus(_port);
            Assert.Equal(50, data.Length);
            Assert.Equal(1, data[32]);
            Assert.Equal(new[] { 69, 72, 74, 76 }.Select(i => reply[i]), data.Skip(26).Take(4));
            Assert.Equal(reply.Skip(52).Take(17), data.Skip(33));

            reply[78] ^= 1;
            _line.Answer(reply, _port);
            data = _controller.ReivedData_Modbus(_port);
            Assert.Equal(33, data.Length);
            Assert.Equal(0, data[32]);
        }

        [Fact]
        public void ReivedData_ModbusAddr256_UnpacksA61ByteReply()
        {
            byte[] reply = SerialLine.ReadReply(0x03, 56);
            _line.Answer(reply, _port);
            byte[] data = _controller.ReivedData_ModbusAddr256(_port);
            Assert.Equal(57, data.Length);
            Assert.Equal(1, data[24]);
            Assert.Equal(reply[27], data[25]);
            Assert.Equal(reply[58], data[56]);

            reply[59] ^= 1;
            _line.Answer(reply, _port);
            data = _controller.ReivedData_ModbusAddr256(_port);
            Assert.Equal(25, data.Length);
            Assert.Equal(0, data[24]);
        }
    }
}
