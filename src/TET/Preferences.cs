/*
 * Shows and stores the user's name and KUID user id as two lines of preferences.txt in the bin
 * folder; SavePreferences writes both back as typed.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Jet;

namespace TET
{
    unsafe class Preferences : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label m_lblName;
        private System.Windows.Forms.TextBox m_txtName;
        private System.Windows.Forms.Label m_lblUserID;
        private System.Windows.Forms.TextBox m_txtUserID;
        private System.Windows.Forms.Button m_btnOK;

        public Preferences()
        {
            InitializeComponent();
            // the file holds two lines: the user's name, then the KUID user id
            string[] lines = File.Exists(PreferencesFile()) ? File.ReadAllLines(PreferencesFile()) : new string[0];
            // A missing or short file leaves the boxes empty.
            if (lines.Length > 0) m_txtName.Text = lines[0];
            if (lines.Length > 1) m_txtUserID.Text = lines[1];
        }

        public void SavePreferences()
        {
            File.WriteAllLines(PreferencesFile(), new string[] { m_txtName.Text, m_txtUserID.Text });
        }

        /// <summary>
        /// The bin folder is read from the global data manager on each call.
        /// </summary>
        private static string PreferencesFile() { return Path.Combine(Module1.GetBinDirectory(), "preferences.txt"); }


        private void InitializeComponent()
        {
            this.m_lblName = new System.Windows.Forms.Label();
            this.m_txtName = new System.Windows.Forms.TextBox();
            this.m_lblUserID = new System.Windows.Forms.Label();
            this.m_txtUserID = new System.Windows.Forms.TextBox();
            this.m_btnOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // m_lblName
            // 
            this.m_lblName.Location = new System.Drawing.Point(24, 8);
            this.m_lblName.Name = "m_lblName";
            this.m_lblName.Size = new System.Drawing.Size(176, 24);
            this.m_lblName.TabIndex = 0;
            this.m_lblName.Text = Module1.TableText(61);
            // 
            // m_txtName
            // 
            this.m_txtName.Location = new System.Drawing.Point(24, 32);
            this.m_txtName.Name = "m_txtName";
            this.m_txtName.Size = new System.Drawing.Size(312, 20);
            this.m_txtName.TabIndex = 1;
            this.m_txtName.Text = "";
            // 
            // m_lblUserID
            // 
            this.m_lblUserID.Location = new System.Drawing.Point(24, 64);
            this.m_lblUserID.Name = "m_lblUserID";
            this.m_lblUserID.Size = new System.Drawing.Size(176, 24);
            this.m_lblUserID.TabIndex = 2;
            this.m_lblUserID.Text = Module1.TableText(62);
            // 
            // m_txtUserID
            // 
            this.m_txtUserID.Location = new System.Drawing.Point(24, 88);
            this.m_txtUserID.Name = "m_txtUserID";
            this.m_txtUserID.Size = new System.Drawing.Size(120, 20);
            this.m_txtUserID.TabIndex = 3;
            this.m_txtUserID.Text = "";
            // 
            // m_btnOK
            // 
            this.m_btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_btnOK.Location = new System.Drawing.Point(128, 128);
            this.m_btnOK.Name = "m_btnOK";
            this.m_btnOK.Size = new System.Drawing.Size(88, 24);
            this.m_btnOK.TabIndex = 4;
            this.m_btnOK.Text = Module1.TableText(4);
            //
            this.AcceptButton = this.m_btnOK;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(344, 164);
            this.Controls.Add(this.m_btnOK);
            this.Controls.Add(this.m_txtUserID);
            this.Controls.Add(this.m_lblUserID);
            this.Controls.Add(this.m_txtName);
            this.Controls.Add(this.m_lblName);
            this.Name = "Preferences";
            this.Text = Module1.TableText(60);
            this.ResumeLayout(false);
        }
    }
}
