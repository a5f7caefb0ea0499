namespace TET
{
    // File > Directory has no code: the main window only keeps a field of this type
    class DirectoryForm : System.Windows.Forms.Form
    {
    }
}
