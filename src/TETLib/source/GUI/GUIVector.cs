/*
 * Holds the pieces of an editable vector: native vectors of dimension text boxes and delete
 * buttons, an add button, a size, an x offset and an expandable flag. The accessors return these
 * values as stored, and Modification marks the project modified.
 */
using System;
using System.Windows.Forms;
using std;

namespace TET
{
	internal partial class GUIVector : Control
	{
		/// <summary>
		/// Both native vectors are handed out as raw pointers, so callers share them rather than
		/// receive copies.
		/// </summary>
		private unsafe TextBoxVector* m_dimension;

		private unsafe ButtonVector* m_deleteButtons;

		private Button m_addButton;

		private int m_size;

		private int m_xOffSet;

		private bool m_isExpandable;

		private Panel m_panel;

		private unsafe GUITag* m_parent;

		public void SetPanel(Panel panel)
		{
			this.m_panel = panel;
		}

		public unsafe void SetParent(GUITag* parent)
		{
			this.m_parent = parent;
		}

		public unsafe TextBoxVector* GetVectors()
		{
			return this.m_dimension;
		}

		public unsafe ButtonVector* GetButtons()
		{
			return this.m_deleteButtons;
		}

		public int GetSize()
		{
			return this.m_size;
		}

		public bool IsExpandable()
		{
			return this.m_isExpandable;
		}

		public unsafe void Modification(object sender, EventArgs e)
		{
			Module1.SetModifiedState(Module1.GetDataManager(), true);
		}
	}
}
