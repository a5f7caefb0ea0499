/*
 * Lists the template kinds by each template tag's text. On OK or a double-click it builds a new
 * config of the chosen kind for the owning main window.
 */
using System;
using System.Windows.Forms;
using TETLib;

namespace TET
{
    // File > New: a new config of the kind chosen from the templates
    unsafe class NewForm : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label m_lblKind;
        private System.Windows.Forms.ListBox m_lstKinds;
        private System.Windows.Forms.Button m_btnOK;
        private System.Windows.Forms.Button m_btnCancel;

        public NewForm()
        {
            InitializeComponent();
            Container* templates = Module1.GetTemplates();
            for (uint index = 0; index < Module1.GetTagCount(templates); index++)
            {
                // The list keeps the templates' order, so SelectedIndex later picks the same
                // template tag.
                m_lstKinds.Items.Add(Module1.GetText(Module1.GetTagAt(templates, index), 4));
            }
        }

        private void InitializeComponent()
        {
            this.m_lblKind = new System.Windows.Forms.Label();
            this.m_lstKinds = new System.Windows.Forms.ListBox();
            this.m_btnOK = new System.Windows.Forms.Button();
            this.m_btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // m_lblKind
            // 
            this.m_lblKind.Location = new System.Drawing.Point(8, 8);
            this.m_lblKind.Name = "m_lblKind";
            this.m_lblKind.Size = new System.Drawing.Size(240, 20);
            this.m_lblKind.Text = Module1.TableText(101);
            // 
            // m_lstKinds
            // 
            this.m_lstKinds.Location = new System.Drawing.Point(8, 32);
            this.m_lstKinds.Name = "m_lstKinds";
            this.m_lstKinds.Size = new System.Drawing.Size(240, 160);
            this.m_lstKinds.TabIndex = 0;
            this.m_lstKinds.DoubleClick += new System.EventHandler(this.btnOK_Click);
            // 
            // m_btnOK
            // 
            this.m_btnOK.Location = new System.Drawing.Point(8, 200);
            this.m_btnOK.Name = "m_btnOK";
            this.m_btnOK.Size = new System.Drawing.Size(88, 24);
            this.m_btnOK.TabIndex = 1;
            this.m_btnOK.Text = Module1.TableText(4);
            this.m_btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.Location = new System.Drawing.Point(160, 200);
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.Size = new System.Drawing.Size(88, 24);
            this.m_btnCancel.TabIndex = 2;
            this.m_btnCancel.Text = Module1.TableText(5);
            this.m_btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // NewForm
            // 
            this.AcceptButton = this.m_btnOK;
            this.CancelButton = this.m_btnCancel;
            this.ClientSize = new System.Drawing.Size(256, 232);
            this.Controls.Add(this.m_btnCancel);
            this.Controls.Add(this.m_btnOK);
            this.Controls.Add(this.m_lstKinds);
            this.Controls.Add(this.m_lblKind);
            this.Name = "NewForm";
            this.Text = Module1.TableText(100);
            this.ResumeLayout(false);
        }

        // the kind's tags and containers, made from its template, become the owner's config
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (m_lstKinds.SelectedIndex < 0) return;
            GUITag* kind = Module1.GetTagAt(Module1.GetTemplates(), (uint)m_lstKinds.SelectedIndex);
            // The bare name config.txt has no folder, so the first save of this config asks for
            // one.
            Container* config = Module1.NewContainer("config.txt", null);
            *(int*)((nint)config + 32) = *(int*)((nint)kind + 28);
            // The config's template field at +32 now holds the kind tag's value from +28, and
            // LoadGuiContainer builds from it.
            Module1.LoadGuiContainer((GUIContainer*)config, (TagContainer*)((nint)config + 32), false);
            ((CTET)this.Owner).ShowConfig((GUIContainer*)config);
            this.DialogResult = DialogResult.OK;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }
    }
}
