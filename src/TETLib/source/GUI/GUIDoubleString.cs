/*
 * Shows a pair of side-by-side text boxes and marks the shared data manager as modified whenever
 * the text in either box changes. Callers fill both boxes through SetDoubleString using raw
 * byte-string pointers, or reach the live boxes directly through the two getters.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TET
{
	internal partial class GUIDoubleString : Control
	{
		private TextBox m_tagName;

		private TextBox m_tagValue;

		public GUIDoubleString()
		{
			this.m_tagName = null;
			this.m_tagValue = null;
			this.m_tagName = new TextBox();
			this.m_tagName.TextChanged += new EventHandler(this.TextChangedVerification);
			this.m_tagValue = new TextBox();
			this.m_tagValue.TextChanged += new EventHandler(this.TextChangedVerification);
			Point location = new Point(0, 0);
			this.m_tagName.Location = location;
			// The value box starts at x 200, which leaves a 50-pixel gap after the 150-wide name
			// box.
			Point location2 = new Point(200, 0);
			this.m_tagValue.Location = location2;
			Size size = new Size(150, 10);
			this.m_tagName.Size = size;
			Size size2 = new Size(300, 10);
			this.m_tagValue.Size = size2;
			this.m_tagName.AutoSize = true;
			this.m_tagValue.AutoSize = true;
			this.Controls.Add(this.m_tagName);
			this.Controls.Add(this.m_tagValue);
		}

		public unsafe void SetDoubleString(sbyte* tagName, sbyte* tagValue)
		{
			this.SetTagName(tagName);
			this.SetTagValue(tagValue);
		}

		public TextBox GetTagName()
		{
			return this.m_tagName;
		}

		public TextBox GetTagValue()
		{
			return this.m_tagValue;
		}

		protected unsafe void Modification(object sender, EventArgs e)
		{
			Module1.SetModifiedState(Module1.GetDataManager(), true);
		}

		/// <summary>
		/// The sender is ignored, so an edit in either box sets the same modified flag.
		/// </summary>
		protected unsafe void TextChangedVerification(object sender, EventArgs e)
		{
			Module1.SetModifiedState(Module1.GetDataManager(), true);
		}
	}
}
