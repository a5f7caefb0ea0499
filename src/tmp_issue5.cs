namespace TET {
unsafe class GUIKUIDBrowser : System.Windows.Forms.Control { protected GUITag* m_parent; protected System.Windows.Forms.TextBox m_path; protected System.Windows.Forms.Button m_browser; protected KUID* m_KUID; protected object m_cmp; public string m_label; }
partial class KUIDBrowser { void PerformSearch(){} }
}
unsafe partial class Module1 {
internal static void TADForceDatabaseYield(){}
}
