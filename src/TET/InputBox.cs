/*
 * Shows a modal dialog with one text field and two buttons, and keeps the typed text in m_value
 * for the caller to read after the dialog returns. The label, button and title texts come from
 * fixed entries of the localised string table. Confirming with button1 or Enter stores the text,
 * and button2 stores null. Every exit path hides the form rather than closing it and brings the
 * Owner forward, so an Owner must be set before ShowDialog is called.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Jet;

namespace TET
{
    unsafe class InputBox : System.Windows.Forms.Form
    {
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button2;
        private string m_value;
        
        private System.ComponentModel.Container components;

        public InputBox()
        {
            InitializeComponent();
        }

        // returns either the value typed by the user, or null if the user canceled input via one of the buttons.
        public string GetValue() { return m_value; }

        /// <summary>
        /// Hides the base ShowDialog. It clears any earlier answer first, so closing the window by
        /// other means leaves GetValue returning null. It also yields the database before the modal
        /// loop blocks this thread.
        /// </summary>
        new public void ShowDialog() 
        {
            m_value = null;
            Module1.TADForceDatabaseYield();
            base.ShowDialog();
        }

        /// <summary>
        /// Drops the control references before the container is disposed. Components are disposed
        /// only on an explicit dispose, not from a finalizer.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            txtName = null;
            label1 = null;
            button1 = null;
            button2 = null;

            if(disposing)
            {
                if( components != null )
                    components.Dispose();
            }

            base.Dispose( disposing );
        }

        // returns the entry of the localised string table at the given index
        private static PString* GetStringEntry(int index)
        {
            // Treats the 32-bit value at byte 4 of the vector as a base address and steps 4 bytes
            // per entry, so index 3 lands 12 bytes past that base.
            std.PStringVector* strings = Module1.GetStrings((TETLib.DataManager*)Module1.GetDataManager());
            return (PString*)(*(int*)((byte*)strings + 4) + index * 4);
        }

        private void InitializeComponent()
        {
            this.txtName = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(24, 32);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(312, 20);
            this.txtName.TabIndex = 0;
            this.txtName.Text = "";
            this.txtName.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.KeyPressCallBack);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(24, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(176, 24);
            this.label1.TabIndex = 1;
            this.label1.Text = Module1.TADGetPStringCStr(GetStringEntry(3));
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(32, 72);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(88, 24);
            this.button1.TabIndex = 2;
            this.button1.Text = Module1.TADGetPStringCStr(GetStringEntry(4));
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(192, 72);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(104, 24);
            this.button2.TabIndex = 3;
            this.button2.Text = Module1.TADGetPStringCStr(GetStringEntry(5));
            this.button2.Click += new System.EventHandler(this.button2_Click);
            //
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(344, 102);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtName);
            this.Name = "InputBox";
            this.Text = Module1.TADGetPStringCStr(GetStringEntry(6));
            this.ResumeLayout(false);
        }

        private void button1_Click(object sender, EventArgs e)
        { 
            m_value = txtName.Text;

            this.Hide();
            // Hide ends the modal loop, so ShowDialog returns here. Owner must not be null.
            this.Owner.BringToFront();
        }

        private void button2_Click(object sender, EventArgs e)
        {
            m_value = null;

            this.Hide();
            this.Owner.BringToFront();
        }
        private void KeyPressCallBack(object sender, KeyPressEventArgs e) 
        { 
            // Enter confirms exactly as button1 does; other keys pass through to the text box.
            if(e.KeyChar == '\r') //'\r' = 'Enter'
            {
                m_value = txtName.Text;
                this.Hide();
                this.Owner.BringToFront();
            }
        }
    }
}
