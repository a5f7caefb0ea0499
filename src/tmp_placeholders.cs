namespace Jet { [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 16)] internal struct RenderingData { } }
namespace TET {
class about : System.Windows.Forms.Form {}
class Preferences : System.Windows.Forms.Form { public void SavePreferences(){} }
class NewForm : System.Windows.Forms.Form {}
class DirectoryForm : System.Windows.Forms.Form {}
unsafe class GUIKUIDBrowser : System.Windows.Forms.Control { protected GUITag* m_parent; protected System.Windows.Forms.TextBox m_path; protected System.Windows.Forms.Button m_browser; protected KUID* m_KUID; protected object m_cmp; public string m_label; }
}
namespace TET {
unsafe partial class CTET { void SelectTreeNode(System.Windows.Forms.TreeNode n){} void OpenFileOk(object s, System.ComponentModel.CancelEventArgs e){} void SaveConfigFile(){} bool IsAllowedToPaste(System.Windows.Forms.IDataObject d){return false;} void SetDeleteButtonCallBacks(GUIContainer* c){} void SetComboBoxCallBack(){} void SetModificationCallBack(TETLib.Container* c){} }
partial class GUIDoubleString { unsafe void SetTagName(sbyte* s){} unsafe void SetTagValue(sbyte* s){} }
partial class GUIKUID { void SetKUID(int a, int b, int c){} }
partial class GUIStringKUID { void SetKUID(int a, int b, int c){} }
unsafe partial class GUIFilePath { public GUIFilePath(Jet.PString* d){ m_path = new System.Windows.Forms.TextBox(); } void LoadMesh(string f){} }
partial class GUIFilePathEdit { void Edit(){} void NewCallBack(object s, System.EventArgs e){} }
partial class KUIDBrowser { void PerformSearch(){} }
}
unsafe partial class Module1 {
internal static void RemoveButtonCallback(TET.GUIContainer* c, System.Windows.Forms.Button b){}
internal static void RemoveTagArrayButtonCallback(TET.GUIContainer* c, System.Windows.Forms.Button b){}
internal static TETLib.Tag* GetTag(TETLib.Container* c){return null;}
internal static void UpdateContainerEditor(TETLib.Container* c, TagContainer* t, bool l){}
internal static TET.GUITag* ConstructGuiTag(TET.GUITag* t){return t;}
internal static bool LoadRenderingWindows(TETLib.DataManager* d, Jet.RenderingData* r){return true;}
internal static void TADForceDatabaseYield(){}
}
namespace TET { partial class CTET { void Cut(object s, System.EventArgs e){} void Paste(object s, System.EventArgs e){} void SaveFileOk(object s, System.ComponentModel.CancelEventArgs e){} } }
