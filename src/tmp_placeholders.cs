namespace TET {
class DirectoryForm : System.Windows.Forms.Form {}
}
unsafe partial class Module1 {
}
