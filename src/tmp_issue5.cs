namespace TET {
unsafe class GUIKUIDBrowser : System.Windows.Forms.Control { protected GUITag* m_parent; protected System.Windows.Forms.TextBox m_path; protected System.Windows.Forms.Button m_browser; protected KUID* m_KUID; protected object m_cmp; public string m_label; public System.Windows.Forms.TextBox GetPath(){return m_path;} }
unsafe partial class GUIStringKUIDBrowser { public void SetKUIDBrowser(GUITag* parent, string name, string kuidText, string kind){ m_label = new System.Windows.Forms.TextBox{Text=name}; m_path = new System.Windows.Forms.TextBox{Text=kuidText}; } }
partial class KUIDBrowser { void PerformSearch(){} }
}
unsafe partial class Module1 {
internal static void TADForceDatabaseYield(){}
}
