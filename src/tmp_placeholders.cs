namespace TET {
class NewForm : System.Windows.Forms.Form {}
class DirectoryForm : System.Windows.Forms.Form {}
unsafe partial class CTET { void SelectTreeNode(System.Windows.Forms.TreeNode n){} void OpenFileOk(object s, System.ComponentModel.CancelEventArgs e){} void SaveConfigFile(){} bool IsAllowedToPaste(System.Windows.Forms.IDataObject d){return false;} void SetDeleteButtonCallBacks(GUIContainer* c){} void SetComboBoxCallBack(){} void SetModificationCallBack(TETLib.Container* c){} }
partial class GUIDoubleString { unsafe void SetTagName(sbyte* s){} unsafe void SetTagValue(sbyte* s){} }
partial class GUIKUID { void SetKUID(int a, int b, int c){} }
partial class GUIStringKUID { void SetKUID(int a, int b, int c){} }
partial class CTET { void Cut(object s, System.EventArgs e){} void Paste(object s, System.EventArgs e){} void SaveFileOk(object s, System.ComponentModel.CancelEventArgs e){} }
}
unsafe partial class Module1 {
internal static void RemoveButtonCallback(TET.GUIContainer* c, System.Windows.Forms.Button b){}
internal static void RemoveTagArrayButtonCallback(TET.GUIContainer* c, System.Windows.Forms.Button b){}
internal static TETLib.Tag* GetTag(TETLib.Container* c){return null;}
internal static void UpdateContainerEditor(TETLib.Container* c, TagContainer* t, bool l){}
internal static TET.GUITag* ConstructGuiTag(TET.GUITag* t){return t;}
// contract for the helpers, written for real by the config model
internal static bool ParseKUID(string text, KUID* kuid){return false;}
internal static string FormatKUID(KUID* kuid){return "";}
internal static string GetConfigDirectory(TETLib.Container* container){return "";}
}
