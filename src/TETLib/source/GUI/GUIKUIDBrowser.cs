/*
 * Keeps a KUID as text and as a native KUID buffer kept in step. Every path edit re-parses the
 * text into m_KUID and marks the project modified. The browse button points a GC handle held by
 * the data manager at this control, then opens the browser. SetKUIDBrowser builds the row: a name
 * box, the KUID box and the browse button.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using std;

namespace TET
{
	// a KUID in a text box with a button that picks it in the KUID browser
	internal class GUIKUIDBrowser : Control
	{
		protected unsafe GUITag* m_parent;

		protected TextBox m_path;

		protected Button m_browser;

		protected unsafe KUID* m_KUID;

		protected System.ComponentModel.Container m_cmp;

		// the asset kind the browser filters on
		public string m_label;

		public TextBox GetPath()
		{
			return this.m_path;
		}

		// the KUID browser's choice: m_path's text change keeps m_KUID and marks the project modified
		public void SetKUID(string kuidText)
		{
			this.m_path.Text = kuidText;
		}

		protected unsafe void BrowseCallBack(object sender, EventArgs e)
		{
			GUIDataManager* dataManager = Module1.GetDataManager();
			// Reads the handle value stored at byte offset 272 of the data manager. It retargets
			// that one existing handle instead of allocating a new one, so only the control
			// browsed most recently is referenced.
			GCHandle gCHandle = (GCHandle)new IntPtr(*(int*)((nint)dataManager + 272));
			gCHandle.Target = this;
			Module1.ShowKuidBrowser(dataManager);
		}

		protected unsafe void PathChanged(object sender, EventArgs e)
		{
			// Runs on every change, including the assignment SetKUID makes, so m_KUID always
			// follows the box.
			Module1.ParseKUID(this.m_path.Text, this.m_KUID);
			Module1.SetModifiedState(Module1.GetDataManager(), true);
		}

		protected unsafe void Modification(object sender, EventArgs e)
		{
			Module1.SetModifiedState(Module1.GetDataManager(), true);
		}
	}

	internal partial class GUIStringKUIDBrowser
	{
		public unsafe void SetKUIDBrowser(GUITag* parent, string name, string kuidText, string kind)
		{
			this.m_parent = parent;
			// base.m_label holds the asset kind string, while this.m_label is this class's own
			// TextBox for the name.
			base.m_label = kind;
			// The 12-byte KUID buffer must exist before ParseKUID writes into it here and in
			// PathChanged.
			this.m_KUID = (KUID*)Module1.operator_new(12u);
			Module1.ParseKUID(kuidText, this.m_KUID);
			this.m_label = new TextBox();
			this.m_label.Text = name;
			this.m_label.Location = new Point(0, 0);
			this.m_label.Size = new Size(135, 10);
			this.m_label.TextChanged += new EventHandler(this.Modification);
			this.m_path = new TextBox();
			this.m_path.Text = kuidText;
			this.m_path.Location = new Point(150, 0);
			this.m_path.Size = new Size(180, 10);
			// Hooked after the initial Text is set, so building the row does not mark the project
			// modified.
			this.m_path.TextChanged += new EventHandler(this.PathChanged);
			this.m_browser = new Button();
			this.m_browser.Text = Module1.TableText(75);
			this.m_browser.Location = new Point(340, 0);
			this.m_browser.Size = new Size(75, 23);
			this.m_browser.Click += new EventHandler(this.BrowseCallBack);
			this.Controls.Add(this.m_label);
			this.Controls.Add(this.m_path);
			this.Controls.Add(this.m_browser);
		}
	}
}
