namespace TET {
class NewForm : System.Windows.Forms.Form {}
class DirectoryForm : System.Windows.Forms.Form {}
}
unsafe partial class Module1 {
}
