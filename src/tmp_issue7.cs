namespace TET {
class about : System.Windows.Forms.Form {}
class Preferences : System.Windows.Forms.Form { public void SavePreferences(){} }
}
