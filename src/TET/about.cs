/*
 * The About box shows a caption, the running assembly's version after a table text, and a close
 * button, with all labels taken from the string table.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using Jet;

namespace TET
{
    unsafe class about : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label m_lblName;
        private System.Windows.Forms.Label m_lblVersion;
        private System.Windows.Forms.Button m_btnClose;

        public about()
        {
            InitializeComponent();
        }


        private void InitializeComponent()
        {
            this.m_lblName = new System.Windows.Forms.Label();
            this.m_lblVersion = new System.Windows.Forms.Label();
            this.m_btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // m_lblName
            // 
            this.m_lblName.Location = new System.Drawing.Point(24, 16);
            this.m_lblName.Name = "m_lblName";
            this.m_lblName.Size = new System.Drawing.Size(240, 24);
            this.m_lblName.TabIndex = 0;
            this.m_lblName.Text = Module1.TableText(24);
            // 
            // m_lblVersion
            // 
            this.m_lblVersion.Location = new System.Drawing.Point(24, 40);
            this.m_lblVersion.Name = "m_lblVersion";
            this.m_lblVersion.Size = new System.Drawing.Size(240, 24);
            this.m_lblVersion.TabIndex = 1;
            this.m_lblVersion.Text = Module1.TableText(64) + " " + Assembly.GetExecutingAssembly().GetName().Version;
            // 
            // m_btnClose
            // 
            this.m_btnClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_btnClose.Location = new System.Drawing.Point(100, 72);
            this.m_btnClose.Name = "m_btnClose";
            this.m_btnClose.Size = new System.Drawing.Size(88, 24);
            this.m_btnClose.TabIndex = 2;
            this.m_btnClose.Text = Module1.TableText(65);
            //
            this.AcceptButton = this.m_btnClose;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(288, 108);
            this.Controls.Add(this.m_btnClose);
            this.Controls.Add(this.m_lblVersion);
            this.Controls.Add(this.m_lblName);
            this.Name = "about";
            this.Text = Module1.TableText(63);
            this.ResumeLayout(false);
        }
    }
}
