/*
 * Lays out one row of four text boxes: a name box 135 wide at x=0, then the user, content and
 * version ID boxes, each 60 wide, at x=150, 225 and 300, leaving 15-pixel gaps. The getters hand
 * these boxes to callers that read or fill them. SetKUID(KUID*) pulls the three parts out of a
 * native KUID and forwards them to a three-value overload.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TET
{
	internal partial class GUIStringKUID : Control
	{
		private TextBox m_label;

		private TextBox m_userID;

		private TextBox m_contentID;

		private TextBox m_versionID;

		public GUIStringKUID()
		{
			this.m_label = null;
			this.m_userID = null;
			this.m_contentID = null;
			this.m_versionID = null;
			this.m_label = new TextBox();
			this.m_userID = new TextBox();
			this.m_contentID = new TextBox();
			this.m_versionID = new TextBox();
			// Only the name box marks the project modified, because the three ID boxes get no
			// change handler here.
			this.m_label.TextChanged += new EventHandler(this.Modification);
			Point location = new Point(0, 0);
			this.m_label.Location = location;
			Point location2 = new Point(150, 0);
			this.m_userID.Location = location2;
			Point location3 = new Point(225, 0);
			this.m_contentID.Location = location3;
			Point location4 = new Point(300, 0);
			this.m_versionID.Location = location4;
			Size size = new Size(135, 10);
			this.m_label.Size = size;
			Size size2 = new Size(60, 10);
			this.m_userID.Size = size2;
			Size size3 = new Size(60, 10);
			this.m_contentID.Size = size3;
			Size size4 = new Size(60, 10);
			this.m_versionID.Size = size4;
			this.m_label.Visible = true;
			this.m_userID.Visible = true;
			this.m_contentID.Visible = true;
			this.m_versionID.Visible = true;
			// With AutoSize on, a single-line TextBox fits its height to its font, so the height
			// of 10 set above does not hold.
			this.m_label.AutoSize = true;
			this.m_userID.AutoSize = true;
			this.m_contentID.AutoSize = true;
			this.m_versionID.AutoSize = true;
			this.Controls.Add(this.m_label);
			this.Controls.Add(this.m_userID);
			this.Controls.Add(this.m_contentID);
			this.Controls.Add(this.m_versionID);
		}

		public unsafe void SetKUID(KUID* kuid)
		{
			// The content ID and version are cast to int, while the user ID is passed through as
			// returned.
			this.SetKUID(Module1.GetKUIDUserID(kuid), (int)Module1.GetKUIDContentID(kuid), (int)Module1.GetKUIDVersion(kuid));
		}

		public TextBox GetTagName()
		{
			return this.m_label;
		}

		public TextBox GetUserID()
		{
			return this.m_userID;
		}

		public TextBox GetContentID()
		{
			return this.m_contentID;
		}

		public TextBox GetVersionID()
		{
			return this.m_versionID;
		}

		protected unsafe void Modification(object sender, EventArgs e)
		{
			Module1.SetModifiedState(Module1.GetDataManager(), true);
		}
	}
}
