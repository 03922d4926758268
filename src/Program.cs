/*
 * Builds Form1 and wires a MainController to it before Application.Run, which blocks on the form's
 * message loop until the form closes.
 */
using System;
using System.Windows.Forms;

namespace WindowsFormsApplication1
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Form1 view = new Form1();
            /* เชื่อม controller เข้ากับ view */
            MainController controller = new MainController(view);
            Application.Run(view);
        }
    }
}
