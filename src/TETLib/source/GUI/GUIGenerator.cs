/*
 * Holds the state for a generator panel: format and range text boxes, generate, sort and random
 * buttons, digit-count radio buttons and several flags, all starting null or false. The panel
 * keeps a raw pointer to its owning container, set through SetParent. A click handler passes the
 * clicked button to that container's DeleteElementArray. Until SetParent runs, the handler does
 * nothing.
 */
using System;
using System.Windows.Forms;

namespace TET
{
	internal partial class GUIGenerator : Control
	{
		public bool yOffsetBefore;

		/// <summary>
		/// This is an unmanaged pointer that the garbage collector does not track, so it must stay
		/// valid for as long as the delete handler can fire.
		/// </summary>
		protected unsafe GUIContainer* m_parent;

		protected Label m_generateLabel;

		protected Label m_formatText;

		protected Label m_rangeStartText;

		protected Label m_rangeEndText;

		protected TextBox m_format;

		protected TextBox m_rangeStart;

		protected TextBox m_rangeEnd;

		protected Button m_generate;

		protected Button m_sort;

		protected Button m_random;

		protected RadioButton m_1Digit;

		protected RadioButton m_2Digits;

		protected RadioButton m_3Digits;

		protected GroupBox m_groupBox;

		protected bool generateClicked;

		protected bool createComboBox;

		protected bool createAllMeshComboBox;

		protected bool createAllDupComboBox;

		protected bool clickAllMesh;

		protected bool clickAllDup;

		protected bool foundDup;

		public unsafe GUIGenerator()
		{
			this.m_parent = null;
			this.m_groupBox = null;
			this.m_generateLabel = null;
			this.m_formatText = null;
			this.m_rangeStartText = null;
			this.m_rangeEndText = null;
			this.m_format = null;
			this.m_rangeStart = null;
			this.m_rangeEnd = null;
			this.m_generate = null;
			this.m_sort = null;
			this.m_random = null;
			this.m_1Digit = null;
			this.m_2Digits = null;
			this.m_3Digits = null;
			this.generateClicked = false;
			this.createComboBox = false;
			this.createAllMeshComboBox = false;
			this.createAllDupComboBox = false;
			this.clickAllMesh = false;
			this.clickAllDup = false;
			this.foundDup = false;
			this.yOffsetBefore = false;
		}

		public unsafe void SetParent(GUIContainer* parent)
		{
			this.m_parent = parent;
		}

		public void SetGroupBox(GroupBox inGroupBox)
		{
			this.m_groupBox = inGroupBox;
		}

		protected unsafe void DeleteTagArrayButtonCallBack(object sender, EventArgs e)
		{
			GUIContainer* parent = this.m_parent;
			if (parent != null)
			{
				// The cast assumes the handler is attached only to Button events; any other sender
				// throws InvalidCastException.
				parent->DeleteElementArray((Button)sender);
			}
		}
	}
}
