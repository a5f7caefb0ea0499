/*
 * Lists the assets of a chosen kind whose KUID or name holds the search text. The picked KUID goes
 * to the GUIKUIDBrowser kept in the data manager, and the window then hides instead of closing.
 */
using System;
using System.Runtime.InteropServices;
using Jet;

namespace TET
{
    unsafe partial class KUIDBrowser
    {
        public KUIDBrowser()
        {
            InitializeComponent();
            // the kinds of the asset list (m_kindMap, a native std::map, is left unused: a few strings need no tree)
            m_filter.Items.AddRange(Module1.TADGetAssetKinds());
        }


        private void InitializeComponent()
        {
            this.m_filter = new System.Windows.Forms.ComboBox();
            this.m_txtSearch = new System.Windows.Forms.TextBox();
            this.m_btnRefresh = new System.Windows.Forms.Button();
            this.m_KUIDList = new System.Windows.Forms.ListBox();
            this.m_btnSelect = new System.Windows.Forms.Button();
            this.m_btnNullKUID = new System.Windows.Forms.Button();
            this.m_btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // m_filter
            // 
            this.m_filter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_filter.Location = new System.Drawing.Point(8, 8);
            this.m_filter.Name = "m_filter";
            this.m_filter.Size = new System.Drawing.Size(120, 21);
            this.m_filter.TabIndex = 0;
            this.m_filter.SelectedIndexChanged += new System.EventHandler(this.OnSelectKind);
            // 
            // m_txtSearch
            // 
            this.m_txtSearch.Location = new System.Drawing.Point(136, 8);
            this.m_txtSearch.Name = "m_txtSearch";
            this.m_txtSearch.Size = new System.Drawing.Size(192, 20);
            this.m_txtSearch.TabIndex = 1;
            this.m_txtSearch.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.KeypressCallback);
            // 
            // m_btnRefresh
            // 
            this.m_btnRefresh.Location = new System.Drawing.Point(336, 7);
            this.m_btnRefresh.Name = "m_btnRefresh";
            this.m_btnRefresh.Size = new System.Drawing.Size(80, 23);
            this.m_btnRefresh.TabIndex = 2;
            this.m_btnRefresh.Text = Module1.TableText(71);
            this.m_btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // m_KUIDList
            // 
            this.m_KUIDList.Location = new System.Drawing.Point(8, 38);
            this.m_KUIDList.Name = "m_KUIDList";
            this.m_KUIDList.Size = new System.Drawing.Size(408, 264);
            this.m_KUIDList.TabIndex = 3;
            // 
            // m_btnSelect
            // 
            this.m_btnSelect.Location = new System.Drawing.Point(8, 312);
            this.m_btnSelect.Name = "m_btnSelect";
            this.m_btnSelect.Size = new System.Drawing.Size(88, 24);
            this.m_btnSelect.TabIndex = 4;
            this.m_btnSelect.Text = Module1.TableText(72);
            this.m_btnSelect.Click += new System.EventHandler(this.btnSelect_Click);
            // 
            // m_btnNullKUID
            // 
            this.m_btnNullKUID.Location = new System.Drawing.Point(104, 312);
            this.m_btnNullKUID.Name = "m_btnNullKUID";
            this.m_btnNullKUID.Size = new System.Drawing.Size(88, 24);
            this.m_btnNullKUID.TabIndex = 5;
            this.m_btnNullKUID.Text = Module1.TableText(73);
            this.m_btnNullKUID.Click += new System.EventHandler(this.btnNullKUID_Click);
            // 
            // m_btnClose
            // 
            this.m_btnClose.Location = new System.Drawing.Point(328, 312);
            this.m_btnClose.Name = "m_btnClose";
            this.m_btnClose.Size = new System.Drawing.Size(88, 24);
            this.m_btnClose.TabIndex = 6;
            this.m_btnClose.Text = Module1.TableText(74);
            this.m_btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // KUIDBrowser
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(424, 344);
            this.Controls.Add(this.m_btnClose);
            this.Controls.Add(this.m_btnNullKUID);
            this.Controls.Add(this.m_btnSelect);
            this.Controls.Add(this.m_KUIDList);
            this.Controls.Add(this.m_btnRefresh);
            this.Controls.Add(this.m_txtSearch);
            this.Controls.Add(this.m_filter);
            this.Name = "KUIDBrowser";
            this.Text = Module1.TableText(70);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.FormClosing);
            this.Load += new System.EventHandler(this.KUIDBrowser_Load);
            this.ResumeLayout(false);
        }

        // the assets of the filter's kind whose KUID or name holds the search text
        internal void PerformSearch()
        {
            m_KUIDList.Items.Clear();
            foreach (string asset in Module1.TADSearchAssets(m_filter.Text, m_txtSearch.Text))
            {
                m_KUIDList.Items.Add(asset);
            }
        }

        // the KUID goes into the GUIKUIDBrowser that opened the browser
        private void SetBrowserKUID(string kuidText)
        {
            // Slot 272 of the data manager holds a GCHandle to that GUIKUIDBrowser; hiding rather
            // than closing keeps this window for its next use.
            GCHandle gCHandle = (GCHandle)new IntPtr(*(int*)((nint)Module1.GetDataManager() + 272));
            ((GUIKUIDBrowser)gCHandle.Target).SetKUID(kuidText);
            this.Hide();
        }

        private void btnSelect_Click(object sender, EventArgs e)
        {
            string asset = (string)m_KUIDList.SelectedItem;
            if (asset != null)
            {
                // Each row starts with the KUID text, so everything before the first space is
                // sent.
                SetBrowserKUID(asset.Substring(0, asset.IndexOf(' ')));
            }
        }

        private void btnNullKUID_Click(object sender, EventArgs e)
        {
            SetBrowserKUID("<kuid:0:0>");
        }
    }
} // namespace TET
