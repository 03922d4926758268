/*
 * Attaches a controller to the form and pushes text into eight write-only output labels, which the
 * controller cannot read back.
 */
namespace WindowsFormsApplication1
{
    public interface IFormView
    {
        void SetController(MainController mainController);

        //get/set ค่าที่อยู่บน form 
        string LabelOut1 { set; }
        string LabelOut2 { set; }
        string LabelOut3 { set; }
        string LabelOut4 { set; }
        string LabelOut5 { set; }
        string LabelOut6 { set; }
        string LabelOut7 { set; }
        string LabelOut8 { set; }
    }
}
