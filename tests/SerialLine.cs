using System;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using WindowsFormsApplication1;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WindowsFormsApplication1.Tests
{
    /// <summary>
    /// A serial cable made of a pair of pseudo-terminals from socat. ProgramEnd is the port name
    /// the program opens; the test plays the board on the other end.
    /// </summary>
    public sealed class SerialLine : IDisposable
    {
        readonly string _folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        readonly Process _socat;
        readonly SerialPort _board;

        public string ProgramEnd { get; }

        public SerialLine()
        {
            Directory.CreateDirectory(_folder);
            ProgramEnd = Path.Combine(_folder, "program");
            string boardEnd = Path.Combine(_folder, "board");
            _socat = Process.Start(new ProcessStartInfo("socat",
                $"pty,raw,echo=0,link={ProgramEnd} pty,raw,echo=0,link={boardEnd}") { UseShellExecute = false });
            for (int i = 0; i < 50 && !(File.Exists(ProgramEnd) && File.Exists(boardEnd)); i++)
            {
                Thread.Sleep(100);
            }
            _board = new SerialPort(boardEnd) { ReadTimeout = 3000 };
            _board.Open();
        }

        /// <summary>
        /// Reads what the program put on the line: exactly count bytes, then checks that no more
        /// follow.
        /// </summary>
        public byte[] ReadRequest(int count)
        {
            var request = new byte[count];
            for (int read = 0; read < count; )
            {
                read += _board.Read(request, read, count - read);
            }
            Thread.Sleep(50);
            Assert.Equal(0, _board.BytesToRead);
            return request;
        }

        /// <summary>
        /// Answers as the board and waits until the whole reply waits at the program's end.
        /// </summary>
        public void Answer(byte[] reply, SerialPort programPort = null)
        {
            _board.Write(reply, 0, reply.Length);
            for (int i = 0; programPort != null && i < 50 && programPort.BytesToRead < reply.Length; i++)
            {
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Answers as the board in two pieces, the second 200 ms after the first has arrived.
        /// </summary>
        public void AnswerInTwoPieces(byte[] reply, SerialPort programPort)
        {
            Answer(reply.Take(3).ToArray(), programPort);
            new Thread(() => { Thread.Sleep(200); Answer(reply.Skip(3).ToArray()); }).Start();
        }

        /// <summary>
        /// A Modbus RTU frame: the body followed by its CRC, low byte first.
        /// </summary>
        public static byte[] Frame(params byte[] body)
        {
            return body.Concat(CRC16.ComputeChecksum(body)).ToArray();
        }

        /// <summary>
        /// A read reply from address 1: function, byte count, then count bytes that differ from
        /// each other and from their own index.
        /// </summary>
        public static byte[] ReadReply(byte function, int count)
        {
            return Frame(new byte[] { 1, function, (byte)count }
                .Concat(Enumerable.Range(0, count).Select(i => (byte)(i * 3 + 100))).ToArray());
        }

        public void Dispose()
        {
            _board.Close();
            _socat.Kill();
            _socat.WaitForExit();
            Directory.Delete(_folder, true);
        }
    }
}
