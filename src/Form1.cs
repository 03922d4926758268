using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace WindowsFormsApplication1
{
    /// <summary>
    /// Main window. Each button sends one Modbus RTU request to the board at address 1 and reads
    /// the reply with the controller's matching reader.
    /// </summary>
    public partial class Form1 : Form, IFormView
    {
        MainController _mainController;
        CommandSender _commandSender = new CommandSender();
        const string CheckFailed = "The board's reply failed its check.";

        public Form1()
        {
            InitializeComponent();
        }

        public void SetController(MainController mainController)
        {
            _mainController = mainController;
        }

        public string LabelOut1 { set { label1.Text = value; } }
        public string LabelOut2 { set { label2.Text = value; } }
        public string LabelOut3 { set { label3.Text = value; } }
        public string LabelOut4 { set { label4.Text = value; } }
        public string LabelOut5 { set { label5.Text = value; } }
        public string LabelOut6 { set { label6.Text = value; } }
        public string LabelOut7 { set { label7.Text = value; } }
        public string LabelOut8 { set { label8.Text = value; } }

        /// <summary>
        /// Opens the port when it is closed and returns the frame: address, function, SendData
        /// and the two CRC bytes.
        /// </summary>
        private Byte[] BuildRequest(Byte function, Byte[] sendData)
        {
            if (!serialPort1.IsOpen)
            {
                serialPort1.PortName = textBox1.Text;
                serialPort1.Open();
            }
            _commandSender.SlaveAddress = 1;
            _commandSender.Function = function;
            _commandSender.SendData = sendData;
            List<byte> frame = new List<byte> { _commandSender.SlaveAddress, _commandSender.Function };
            frame.AddRange(_commandSender.SendData);
            _commandSender.CheckSum = CRC16.ComputeChecksum(frame.ToArray());
            frame.AddRange(_commandSender.CheckSum);
            return frame.ToArray();
        }

        /// <summary>
        /// The bytes typed into textBox2 in hex, separated by spaces.
        /// </summary>
        private Byte[] TextBoxBytes()
        {
            return textBox2.Text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(s => Convert.ToByte(s, 16)).ToArray();
        }

        /// <summary>
        /// Shows a read reply: with its flag set, the reply without the flag goes into textBox2;
        /// otherwise only a message is shown.
        /// </summary>
        private bool ShowReply(Byte[] data, int flagIndex)
        {
            if (data[flagIndex] != 1)
            {
                MessageBox.Show(CheckFailed);
                return false;
            }
            textBox2.Text = string.Join(" ", data.Where((b, i) => i != flagIndex).Select(b => b.ToString("X2")));
            return true;
        }

        private void ShowWriteResult(bool accepted)
        {
            MessageBox.Show(accepted ? "The board took the data." : CheckFailed);
        }

        private void button1_Click(object sender, EventArgs e)
        {
            _mainController.SendData(serialPort1, BuildRequest(0x04, new Byte[] { 0x00, 0x00, 0x00, 0x09 }));
            Thread.Sleep(300);
            _commandSender.Data_In = _mainController.ReivedData_Input(serialPort1);
            if (ShowReply(_commandSender.Data_In, 12))
            {
                _mainController.ShowData(_commandSender.Data_In);
            }
        }

        private void button2_Click(object sender, EventArgs e)
        {
            _mainController.SendData(serialPort1, BuildRequest(0x03, new Byte[] { 0x00, 0x00, 0x00, 0x25 }));
            Thread.Sleep(300);
            _commandSender.Data_Modbus = _mainController.ReivedData_Modbus(serialPort1);
            if (ShowReply(_commandSender.Data_Modbus, 32))
            {
                _mainController.ShowData(_commandSender.Data_Modbus);
            }
        }

        private void button3_Click(object sender, EventArgs e)
        {
            _mainController.SendData(serialPort1, BuildRequest(0x03, new Byte[] { 0x01, 0x00, 0x00, 0x1C }));
            Thread.Sleep(300);
            _commandSender.Data_ModbusAddr256 = _mainController.ReivedData_ModbusAddr256(serialPort1);
            ShowReply(_commandSender.Data_ModbusAddr256, 24);
        }

        private void button4_Click(object sender, EventArgs e)
        {
            Byte[] header = { 0x01, 0x00, 0x00, 0x1C, 0x38 };
            _mainController.Write_Multi(serialPort1, BuildRequest(0x10, header.Concat(TextBoxBytes()).ToArray()));
            Thread.Sleep(300);
            ShowWriteResult(_mainController.ReivedData_Func16(serialPort1));
        }

        private void button5_Click(object sender, EventArgs e)
        {
            Byte[] header = { 0x00, 0x12, 0x00, 0x13, 0x26 };
            _mainController.Write_Config(serialPort1, BuildRequest(0x10, header.Concat(TextBoxBytes()).ToArray()));
            Thread.Sleep(300);
            ShowWriteResult(_mainController.ReivedData_Func16(serialPort1));
        }

        private void button6_Click(object sender, EventArgs e)
        {
            Byte[] frame = BuildRequest(0x06, TextBoxBytes());
            _mainController.SendData(serialPort1, frame);
            Thread.Sleep(300);
            // A write-single-register reply echoes the request.
            ShowWriteResult(_mainController.ReivedData(serialPort1, frame));
        }
    }
}
