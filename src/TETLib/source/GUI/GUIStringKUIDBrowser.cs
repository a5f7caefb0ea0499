/*
 * Adds a text box, m_label, to a KUID browser and hands it out through GetTagName; the constructor
 * nulls it and five other references.
 */
using System.Windows.Forms;

namespace TET
{
	internal partial class GUIStringKUIDBrowser : GUIKUIDBrowser
	{
		private TextBox m_label;

		public unsafe GUIStringKUIDBrowser()
		{
			this.m_label = null;
			this.m_parent = null;
			this.m_path = null;
			this.m_browser = null;
			this.m_KUID = null;
			this.m_cmp = null;
		}

		public TextBox GetTagName()
		{
			return this.m_label;
		}
	}
}
