namespace Jet { [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 16)] internal struct RenderingData { } }
namespace TET {
unsafe partial class GUIFilePath { public GUIFilePath(Jet.PString* d){ m_path = new System.Windows.Forms.TextBox(); } void LoadMesh(string f){} }
partial class GUIFilePathEdit { void Edit(){} void NewCallBack(object s, System.EventArgs e){} }
}
unsafe partial class Module1 {
internal static bool LoadRenderingWindows(TETLib.DataManager* d, Jet.RenderingData* r){return true;}
}
