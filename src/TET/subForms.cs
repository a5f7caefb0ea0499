/*
 * Lists KUIDs in a window with a kind filter and a search box. Load, Show, Refresh and a change of
 * kind each rerun PerformSearch. Closing is cancelled and the form is only hidden, so one instance
 * can be shown again. Only ReleaseBrowserState actually disposes it. Each key press resets
 * m_counter to 10, and other code can read and change it through the public getter and setter.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace TET
{
    /// <summary>
    /// This window lets the user pick a KUID among the known assets; the user can search for it.
    /// </summary>
    partial class KUIDBrowser : System.Windows.Forms.Form
    {
        public ComboBox m_filter;

        public unsafe Jet.JetColumnInfo *m_array;
        public TextBox m_txtSearch;
        int m_counter;

        // list of known KUID kinds 
        unsafe std.NativeKindMap *m_kindMap;

		// Required designer variable.
		private System.ComponentModel.Container m_components = null;
		private System.Windows.Forms.ListBox m_KUIDList;
		private System.Windows.Forms.Button m_btnSelect;
		private System.Windows.Forms.Button m_btnNullKUID;
		private System.Windows.Forms.Button m_btnClose;
        private System.Windows.Forms.Button m_btnRefresh;

        public int GetCounter() { return m_counter; }
        public void SetCounter(int counter) { m_counter = counter; }

        /// <summary>
        /// Hides the base Show so the list is searched again before every display.
        /// </summary>
        new public void Show() 
        {
            PerformSearch();
            base.Show();
        }

        protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (m_components != null)
				{
					m_components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

        private void btnClose_Click(object sender, System.EventArgs e)
        {
            this.Hide();
        }

        private void btnRefresh_Click(object sender, System.EventArgs e)
        {
            PerformSearch();
        }

        private void KUIDBrowser_Load(object sender, EventArgs e)
        {
            PerformSearch();
        }

        private void OnSelectKind(object sender, EventArgs e)
        {
            PerformSearch();
        }

        /// <summary>
        /// Cancelling the close keeps the instance and its native pointers alive for the next Show.
        /// </summary>
        private void FormClosing(object sender, CancelEventArgs e)
        {
            e.Cancel = true;
            this.Hide();
        }

        private void KeypressCallback(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // Any key press resets the counter to 10, whatever its current value.
            m_counter = 10;
        }
        #region Dispose
        /// <summary>
        /// The only path here that really disposes the browser, since closing and the Close button
        /// only hide it.
        /// </summary>
        public void ReleaseBrowserState()
        {
            GC.SuppressFinalize(this);
            Dispose(true);
        }
        #endregion
    }
} // namespace TET
