/*
 * Extends a file-path field with Edit and New buttons that sit on the same spot at (200,0), with
 * only one shown at a time. Whenever the path text changes, Edit is shown for a non-empty path and
 * New for an empty one. Both captions come from the data manager's string table.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using std;

namespace TET
{
	internal partial class GUIFilePathEdit : GUIFilePath
	{
		private Button m_btnEdit;

		private Button m_btnNew;

		public unsafe GUIFilePathEdit(Jet.PString* dataType) : base(dataType)
		{
			this.m_btnEdit = null;
			this.m_btnEdit = new Button();
			PStringVector* editStrings = Module1.GetStrings((TETLib.DataManager*)Module1.GetDataManager());
			// Reads the table pointer stored at byte offset 4 of the string vector, then indexes
			// PString entry 146 from it. The New caption below uses entry 148 in the same way.
			Jet.PString* editText = (Jet.PString*)*(int*)((byte*)editStrings + 4) + 146;
			this.m_btnEdit.Text = Module1.TADGetPStringCStr(editText);
			Point location = new Point(200, 0);
			this.m_btnEdit.Location = location;
			Size size = new Size(50, 20);
			this.m_btnEdit.Size = size;
			this.m_btnEdit.Click += new EventHandler(this.EditCallBack);
			// Starts in the empty-path state, with Edit hidden and New shown, until the path text
			// next changes.
			this.m_btnEdit.Visible = false;
			this.Controls.Add(this.m_btnEdit);
			this.m_btnNew = null;
			this.m_btnNew = new Button();
			PStringVector* newStrings = Module1.GetStrings((TETLib.DataManager*)Module1.GetDataManager());
			Jet.PString* newText = (Jet.PString*)*(int*)((byte*)newStrings + 4) + 148;
			this.m_btnNew.Text = Module1.TADGetPStringCStr(newText);
			Point location2 = new Point(200, 0);
			this.m_btnNew.Location = location2;
			Size size2 = new Size(50, 20);
			this.m_btnNew.Size = size2;
			this.m_btnNew.Click += new EventHandler(this.NewCallBack);
			this.Controls.Add(this.m_btnNew);
			// This is hooked only after both buttons exist, because the handler sets the
			// visibility of both.
			this.m_path.TextChanged += new EventHandler(this.TextchangedCallBack);
		}

		private void EditCallBack(object sender, EventArgs e)
		{
			this.Edit();
		}

		private void TextchangedCallBack(object sender, EventArgs e)
		{
			// Any text at all, even whitespace, counts as non-empty and switches to Edit.
			if (this.m_path.Text.Length != 0)
			{
				this.m_btnEdit.Visible = true;
				this.m_btnNew.Visible = false;
				return;
			}
			this.m_btnEdit.Visible = false;
			this.m_btnNew.Visible = true;
		}
	}
}
