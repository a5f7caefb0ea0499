/*
 * Holds editor controls that live inside a native tag tree. GUIKUID shows a KUID as three
 * read-only text boxes placed side by side. It also keeps its own native copy of the KUID, which
 * SetKUID replaces and GetKUID hands back. GUIFilePath links a path text box and a browse button
 * to a parent GUITag. When a file is chosen it loads it, clears a flag on the parent and marks the
 * data manager as modified. Both classes release their state by suppressing finalization and then
 * calling Dispose(true).
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Jet;

namespace TET
{
    unsafe partial class GUIKUID : Control
    {
        KUID* m_kuid;
        TextBox m_userID;
        TextBox m_contentID;
        TextBox m_versionID;

        public GUIKUID() : base()
        {
            m_kuid = null;
            m_userID = null;
            m_contentID = null;
            m_versionID = null;

            m_userID = new TextBox();
            m_contentID = new TextBox();
            m_versionID = new TextBox();
            // Boxes start 75 pixels apart and are each 60 wide, leaving a 15-pixel gap: the user
            // ID is at 0, the content ID at 75 and the version at 150.
            Point userIDPoint = new Point(0, 0);
            Point contentIDPoint = new Point(75, 0);
            Point versionIDPoint = new Point(150, 0);
            m_userID.Location = userIDPoint;
            m_contentID.Location = contentIDPoint;
            m_versionID.Location = versionIDPoint;

            Size userIDSize = new Size(60, 10);          
            Size contentIDSize = new Size(60, 10);           
            Size versionIDSize = new Size(60, 10);
            m_userID.Size = userIDSize;
            m_contentID.Size = contentIDSize;
            m_versionID.Size = versionIDSize;

            m_userID.Visible = true;
            m_contentID.Visible = true;
            m_versionID.Visible = true;

            m_userID.AutoSize = true;
            m_contentID.AutoSize = true;
            m_versionID.AutoSize = true;

            m_userID.ReadOnly = true;
            m_contentID.ReadOnly = true;
            m_versionID.ReadOnly = true;

            Controls.Add(m_userID);
            Controls.Add(m_contentID);
            Controls.Add(m_versionID);
        }


        /// <summary>
        /// Copies the caller's KUID into a fresh 12-byte native block, so the control does not
        /// depend on the caller's pointer staying valid. If the copy constructor throws, the
        /// finally block frees the block and m_kuid keeps its old value. If allocation returns
        /// null, m_kuid becomes null and GetKUID then reports false. The previous copy is freed
        /// only after the new one exists. The three parts shown are read from the caller's kuid,
        /// not from the copy.
        /// </summary>
        public void SetKUID(KUID* kuid) { 

            // make a copy of the KUID
            KUID* allocated = (KUID*)Module1.AllocateMemory(12u);
            bool constructed = false;
            KUID* copy;
            try
            {
                copy = allocated != null ? Module1.CopyConstructKUID(allocated, kuid) : null;
                constructed = true;
            }
            finally
            {
                if (!constructed) Module1.delete((void*)allocated);
            }
            if (m_kuid != null) Module1.delete((void*)m_kuid);
            m_kuid = copy;

            SetKUID(Module1.GetKUIDUserID(kuid), (int)Module1.GetKUIDContentID(kuid), (int)Module1.GetKUIDVersion(kuid));  
        }

        /// <summary>
        /// Writes the stored KUID into o_kuid and returns true. With nothing stored, it returns
        /// false and leaves o_kuid untouched.
        /// </summary>
        public bool GetKUID(KUID* o_kuid)
        {
            if (m_kuid != null)
            {
                Module1.AssignKUID(o_kuid, m_kuid);
                return true;
            }
            return false;
        }

        public TextBox GetUserID() { return m_userID; }

        public TextBox GetContentID() { return m_contentID; }

        public TextBox GetVersionID() { return m_versionID; }
        #region Dispose
        public void ReleaseKuidState()
        {
            GC.SuppressFinalize(this);
            Dispose(true);
        }
        #endregion
    }

    unsafe partial class GUIFilePath : Control
    {
        protected TextBox m_path;
        protected Button m_browser;
        protected OpenFileDialog m_openFileDialog;
        protected GUITag* m_parent;
        protected PString* m_dataType;

        public void SetParent(GUITag* parent) { m_parent = parent; }

        public TextBox GetPath() { return m_path; }

        public GUITag* GetParent() { return m_parent; }

        public PString* GetDataType() { return m_dataType; }

        /// <summary>
        /// LoadMesh receives the chosen file name before the dialog reference is dropped.
        /// Afterwards the data manager is flagged as modified so the change counts as unsaved.
        /// </summary>
        protected void OpenFileOk(Object sender, CancelEventArgs e)
        {
            *(sbyte*)((byte*)m_parent + 73) = 0;    //m_nonCompulsoryTag = false;
                
            LoadMesh(m_openFileDialog.FileName);
            Module1.SetModifiedState(Module1.GetDataManager(), true);
            m_openFileDialog = null;
        }
        #region Dispose
        public void ReleaseFilePathState()
        {
            GC.SuppressFinalize(this);
            Dispose(true);
        }
        #endregion
    }
}
