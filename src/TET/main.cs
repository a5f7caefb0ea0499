/*
 * Runs the main editor window: a tree of configuration containers, a group box showing the
 * selected one, an error list and a viewport with camera buttons. Viewport mouse and key handlers
 * do not act directly. They only record which buttons and keys (X, Y, Alt) are held in boolean
 * fields. Menu handlers open owned modal forms and close them once ShowDialog returns. Edit
 * handlers flag the data manager as modified, but only while the byte at offset 485 of the data
 * manager is zero. Tree selection rebuilds the group box for the chosen node.
 */
using System;
using System.ComponentModel;
using Jet;

namespace TET
{
    unsafe partial class CTET : System.Windows.Forms.Form
    {
        public bool running;
        public std.NativeSubPossibilityList* m_currentSubPossibilities;
        public RenderingData* m_renderingData;
        std.NativeTagList* m_nonCompulsoryTags;
        GUIContainer* m_configFile;
        GUIContainer* m_currentlySelectedContainer;
        TagContainer* m_possibility;
        InputBox m_inputBox;
        NewForm m_frmNewForm;
        DirectoryForm m_frmDirectoryForm;
        Preferences m_frmPersonalDetailsForm;
        about m_frmAbout;
        System.Windows.Forms.GroupBox m_groupBox;
        System.Windows.Forms.Splitter splitter1;
        System.Windows.Forms.Splitter splitter2;
        System.Windows.Forms.Splitter splitter3;
        System.Windows.Forms.Splitter splitter4;
        System.Windows.Forms.Splitter splitter5;
        System.Windows.Forms.TreeView m_treeView;
        System.Windows.Forms.ListBox m_txtErrorBox;
        System.Windows.Forms.PictureBox m_pcbHeader;
        System.Windows.Forms.OpenFileDialog m_openFileDialog;
        System.Windows.Forms.SaveFileDialog m_saveFileDialog;
        System.Windows.Forms.Button btnRefreshErrorBox;
        System.Windows.Forms.TreeNode m_tipNode;
        System.Windows.Forms.PictureBox m_viewportPictBox;
        System.Windows.Forms.GroupBox m_grbCameraControls;
        System.Windows.Forms.GroupBox m_grbMoveButton;
        System.Windows.Forms.Button m_btnMoveLeftButton;
        System.Windows.Forms.Button m_btnMoveRightButton;
        System.Windows.Forms.Button m_btnMoveUpButton;
        System.Windows.Forms.Button m_btnMoveDownButton;
        System.Windows.Forms.GroupBox m_grbRotateButton;
        System.Windows.Forms.Button m_btnRotateLeftButton;
        System.Windows.Forms.Button m_btnRotateRightButton;
        System.Windows.Forms.Button m_btnRotateUpButton;
        System.Windows.Forms.Button m_btnRotateDownButton;
        System.Windows.Forms.GroupBox m_grbZoomButton;
        System.Windows.Forms.Button m_btnZoomInButton;
        System.Windows.Forms.Button m_btnZoomOutButton;
        System.Windows.Forms.Button m_btnResetButton;
        float m_timer = 0.0f;
        System.Windows.Forms.CheckBox m_chkbAnimate;
        sbyte* m_buttonPressed;
        System.Windows.Forms.MainMenu m_mnuMainMenu;
        System.Windows.Forms.MenuItem m_mnuFileMenu;
        System.Windows.Forms.MenuItem m_mnuFileNew;
        System.Windows.Forms.MenuItem m_mnuFileOpen;
        System.Windows.Forms.MenuItem m_mnuFileDirectory;
        System.Windows.Forms.MenuItem m_mnuFileSpacer1;
        System.Windows.Forms.MenuItem m_mnuFileSave;
        System.Windows.Forms.MenuItem m_mnuFileSaveAs;
        System.Windows.Forms.MenuItem m_mnuFileSpacer2;
        System.Windows.Forms.MenuItem m_mnuFileExit;
        System.Windows.Forms.MenuItem m_mnuOptionMenu;
        System.Windows.Forms.MenuItem m_mnuEditPersonalDetails;
        System.Windows.Forms.MenuItem m_mnuHelpMenu;
        System.Windows.Forms.MenuItem m_mnuHelpAbout;
        System.Windows.Forms.MenuItem m_mnuHelpHelp;
        System.Windows.Forms.MenuItem m_mnuDebug;
        System.Windows.Forms.MenuItem m_mnuEditCut;
        System.Windows.Forms.MenuItem m_mnuEditCopy;
        System.Windows.Forms.MenuItem m_mnuEditPaste;
        System.Windows.Forms.MenuItem m_mnuEditSpacer;
        System.Windows.Forms.MenuItem m_mnuEditSpacer2;
        System.Windows.Forms.MenuItem m_mnuEditRefresh;
        System.Windows.Forms.MenuItem m_mnuEditInExplorer;

        /// <summary>
        /// Both start at -1 before any value is assigned.
        /// </summary>
        int tipMenuIndex = -1;
        int tipMenuTagIndex = -1;

        PString* m_clipBoard;

        bool m_isKeyXDown;
        bool m_isKeyYDown;
        bool m_isButtonDown;
        bool m_isMidleDown;
        bool m_isLeftDown;
        bool m_isRightDown;
        bool m_isAltDown;
        bool m_isCtrlDown;

        int m_oldX;
        int m_oldY;

        int m_splitterOldX;
        internal bool m_isAnimated;
        bool m_closing;

        bool m_msgBoxPoped;
        bool m_criticalShutDown;

        // returns the entry of the localised string table at the given index
        static PString* GetStringEntry(int index)
        {
            std.PStringVector* strings = Module1.GetStrings((TETLib.DataManager*)Module1.GetDataManager());
            return (PString*)(*(int*)((byte*)strings + 4) + index * 4);
        }

        public void SetConfigContainer(GUIContainer* container) { m_configFile = container; }
        public GUIContainer* GetConfigContainer() { return m_configFile; }
        public System.Windows.Forms.TreeView GetTreeView() { return m_treeView; }
        public System.Windows.Forms.GroupBox GetGroupBox() { return m_groupBox; }
        public System.Windows.Forms.GroupBox GetCameraGroupBox() { return m_grbCameraControls; }
        public System.Windows.Forms.CheckBox GetChkbAnimate() { return m_chkbAnimate; }
        public System.Windows.Forms.PictureBox GetBanner() { return m_pcbHeader; }

        /// <summary>
        /// Shows or hides the camera group, its three sub-groups, their move, rotate and zoom
        /// buttons and the animate check box together. The reset button is not in this list, so its
        /// visibility is left as is.
        /// </summary>
        internal void SetCameraControlsState(bool state)
        {
            m_grbCameraControls.Visible = state;

            m_grbMoveButton.Visible = state;
            m_btnMoveLeftButton.Visible = state;
            m_btnMoveRightButton.Visible = state;
            m_btnMoveUpButton.Visible = state;
            m_btnMoveDownButton.Visible = state;

            m_grbRotateButton.Visible = state;
            m_btnRotateLeftButton.Visible = state;
            m_btnRotateRightButton.Visible = state;
            m_btnRotateUpButton.Visible = state;
            m_btnRotateDownButton.Visible = state;

            m_grbZoomButton.Visible = state;
            m_btnZoomInButton.Visible = state;
            m_btnZoomOutButton.Visible = state;

            m_chkbAnimate.Visible = state;
        }
        /// <summary>
        /// Puts the C string of m_clipBoard on the system clipboard, so m_clipBoard must already
        /// hold the text to copy.
        /// </summary>
        void Copy(Object sender, EventArgs e) { System.Windows.Forms.Clipboard.SetDataObject(Module1.TADGetPStringCStr(m_clipBoard)); }

        /// <summary>
        /// DisposeLabels runs while the labels are still in the group box. Controls.Clear only
        /// removes controls and does not dispose them. SelectTreeNode then refills the emptied box
        /// for the selected node.
        /// </summary>
        void TreeViewSelect(Object sender, System.Windows.Forms.TreeViewEventArgs e) 
        {
            Module1.DisposeLabels(m_groupBox);
            m_groupBox.Controls.Clear();
            System.Windows.Forms.TreeNode node = m_treeView.SelectedNode;
            SelectTreeNode(node); 
        }

        /// <summary>
        /// Does nothing when no container is selected. The sender must be the Button that was
        /// clicked.
        /// </summary>
        void DeleteButtonCallBack(Object sender, EventArgs e) { if (m_currentlySelectedContainer != null) Module1.RemoveButtonCallback(m_currentlySelectedContainer, (System.Windows.Forms.Button)sender); }

        void DeleteTagArrayButtonCallBack(Object sender, EventArgs e) { if(m_currentlySelectedContainer != null) Module1.RemoveTagArrayButtonCallback(m_currentlySelectedContainer, (System.Windows.Forms.Button)sender); }

        /// <summary>
        /// The VisibleChanged hook lets NewFormHide re-wire callbacks when the form hides, which
        /// also ends ShowDialog. Close then releases the hidden form.
        /// </summary>
        void FileNewClick(Object sender, EventArgs e)
        {   
            m_frmNewForm = new NewForm();
            m_frmNewForm.VisibleChanged += new System.EventHandler(this.NewFormHide);                
            this.AddOwnedForm(m_frmNewForm);
            m_frmNewForm.ShowDialog();
            m_frmNewForm.Close();
            m_frmNewForm = null;
        }

        void FileOpenClick(Object sender, EventArgs e) 
        {
            // A new dialog is built for each open. The initial directory is relative to the
            // working directory, and RestoreDirectory puts the working directory back afterwards.
            // Its FileOk event is routed to this form's OpenFileOk.
            m_openFileDialog = new System.Windows.Forms.OpenFileDialog();
            m_openFileDialog.DefaultExt = "txt";
            m_openFileDialog.FileOk += new CancelEventHandler(OpenFileOk);
            m_openFileDialog.InitialDirectory = ".\\bin\\";
            m_openFileDialog.Filter = Module1.TADGetPStringCStr(GetStringEntry(52));
            m_openFileDialog.RestoreDirectory = true;
            m_openFileDialog.ShowDialog();
        }

        void FileSaveClick(Object sender, EventArgs e) { SaveConfigFile(); }

        void FileSaveAsClick(Object sender, EventArgs e) { m_saveFileDialog.ShowDialog(); }

        /// <summary>
        /// Disposes the form directly instead of calling Close.
        /// </summary>
        void FileExitClick(Object sender, EventArgs e) { Dispose(true); }

        void HelpAboutClick(Object sender, EventArgs e)
        {
            m_frmAbout = new TET.about();
            this.AddOwnedForm(m_frmAbout);
            m_frmAbout.ShowDialog();
            m_frmAbout.Close();
            m_frmAbout = null;
        }

        void OptionPersonalDetails(Object sender, EventArgs e)
        {
            m_frmPersonalDetailsForm = new TET.Preferences();
            this.AddOwnedForm(m_frmPersonalDetailsForm);
            m_frmPersonalDetailsForm.ShowDialog();
            // Preferences are saved however the dialog was dismissed.
            if (m_frmPersonalDetailsForm != null) m_frmPersonalDetailsForm.SavePreferences();
            m_frmPersonalDetailsForm = null;
        }

        /// <summary>
        /// Flips the flag whatever the check box's Checked value is, so the two stay in step only
        /// if they start in agreement.
        /// </summary>
        void ChkbAnimateCheckChanged(Object sender, EventArgs e) { if (!m_isAnimated) m_isAnimated = true; else m_isAnimated = false; }

        void ButtonsMouseUp(Object sender, System.Windows.Forms.MouseEventArgs e)  { if(e.Button == System.Windows.Forms.MouseButtons.Left) m_isButtonDown = false; }

        void ViewportFocus(Object sender, EventArgs e) { m_viewportPictBox.Cursor = System.Windows.Forms.Cursors.NoMove2D;}

        void ViewportReleaseFocus(Object sender, EventArgs e) {}

        /// <summary>
        /// Focusing the viewport makes the later key events reach ViewportKeyDown. Each button is
        /// tested separately, so several flags can be set at once.
        /// </summary>
        void ViewportMouseDown(Object sender, System.Windows.Forms.MouseEventArgs e) 
        {
            m_viewportPictBox.Focus();

            if(e.Button == System.Windows.Forms.MouseButtons.Middle) 
            {
                m_viewportPictBox.Cursor = System.Windows.Forms.Cursors.IBeam;
                m_isMidleDown = true;
            }
            if(e.Button == System.Windows.Forms.MouseButtons.Left) 
            {
                m_viewportPictBox.Cursor = System.Windows.Forms.Cursors.IBeam;
                m_isLeftDown = true;
            }
            if(e.Button == System.Windows.Forms.MouseButtons.Right) 
            {
                m_viewportPictBox.Cursor = System.Windows.Forms.Cursors.IBeam; 
                m_isRightDown = true;
            }
        }

        void ViewportMouseUp(Object sender, System.Windows.Forms.MouseEventArgs e) 
        {
            if(e.Button == System.Windows.Forms.MouseButtons.Middle) 
            {
                m_viewportPictBox.Cursor = System.Windows.Forms.Cursors.Arrow;
                m_isMidleDown = false; 
            }
            if(e.Button == System.Windows.Forms.MouseButtons.Left) 
            {
                m_viewportPictBox.Cursor = System.Windows.Forms.Cursors.Arrow;
                m_isLeftDown = false; 
            }
            if(e.Button == System.Windows.Forms.MouseButtons.Right) 
            {
                m_viewportPictBox.Cursor = System.Windows.Forms.Cursors.Arrow;
                m_isRightDown = false;
            }
        }

        void ViewportKeyDown(Object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // KeyCode never equals the Alt modifier flag, so the Alt test relies on the
            // virtual-key value 18. The X and Y tests accept either form, 88 and 89.
            if(e.KeyCode == System.Windows.Forms.Keys.Alt || e.KeyValue == 18) 
                m_isAltDown = true; 

            if(e.KeyCode == System.Windows.Forms.Keys.X || e.KeyValue == 88) 
                m_isKeyXDown = true; 

            if(e.KeyCode == System.Windows.Forms.Keys.Y || e.KeyValue == 89) 
                m_isKeyYDown = true; 
        }

        void ViewportKeyUp(Object sender, System.Windows.Forms.KeyEventArgs e) 
        {
            if(e.KeyCode == System.Windows.Forms.Keys.Alt || e.KeyValue == 18) 
                m_isAltDown = false; 

            if(e.KeyCode == System.Windows.Forms.Keys.X || e.KeyValue == 88) 
                m_isKeyXDown = false; 

            if(e.KeyCode == System.Windows.Forms.Keys.Y || e.KeyValue == 89) 
                m_isKeyYDown = false; 
        }

        /// <summary>
        /// Marks the data manager as modified only while the byte at offset 485 of the data manager
        /// is zero.
        /// </summary>
        void Modification(Object sender, System.EventArgs e) { if(*((byte*)Module1.GetDataManager() + 485) == 0) Module1.SetModifiedState(Module1.GetDataManager(), true); }

        void LocationChanged(Object sender, EventArgs e) {}

        /// <summary>
        /// Runs on every visibility change but acts only when the new form becomes hidden. It then
        /// re-attaches the delete, combo box and modification callbacks to the current config
        /// container.
        /// </summary>
        void NewFormHide(Object sender, EventArgs e) 
        {
            if(((System.Windows.Forms.Control)sender).Visible == false)
            {
                SetDeleteButtonCallBacks(m_configFile);
                SetComboBoxCallBack();
                SetModificationCallBack((TETLib.Container*)m_configFile);
            }
        }

        /// <summary>
        /// With no selection, cut, copy and paste are all disabled. Otherwise cut and copy depend
        /// on the container having a tag, and paste depends on IsAllowedToPaste accepting the
        /// clipboard contents.
        /// </summary>
        void EnableMenuElement(Object sender, EventArgs e)
        {
            if (m_currentlySelectedContainer == null)
            {
                m_mnuEditCopy.Enabled = false;
                m_mnuEditCut.Enabled = false;
                m_mnuEditPaste.Enabled = false;
            }
            else 
            { 
                if(Module1.GetTag((TETLib.Container*)m_currentlySelectedContainer) != null)
                {
                    m_mnuEditCopy.Enabled = true;
                    m_mnuEditCut.Enabled = true;
                }
                else
                {
                    m_mnuEditCopy.Enabled = false;
                    m_mnuEditCut.Enabled = false;
                }
                if(IsAllowedToPaste(System.Windows.Forms.Clipboard.GetDataObject()))
                {
                    m_mnuEditPaste.Enabled = true;
                }
                else
                {
                    m_mnuEditPaste.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Moves focus to the tree only when the form itself, not one of its child controls, holds
        /// focus. The error box and group box hover handlers follow the same rule.
        /// </summary>
        void TreeViewHoverCallBack(Object sender, EventArgs e) { if(this.Focused == true) m_treeView.Focus(); }

        /// <summary>
        /// Sets Modified on the sending text box when it is one. It then applies the same
        /// offset-485 check as Modification.
        /// </summary>
        void TextChangedVerification(Object sender, EventArgs e)
        {
            System.Windows.Forms.TextBox verificationTextBox = sender as System.Windows.Forms.TextBox;
            if(verificationTextBox != null) verificationTextBox.Modified = true;

            if(*((byte*)Module1.GetDataManager() + 485) == 0) Module1.SetModifiedState(Module1.GetDataManager(), true);
        }

        void ErrorBoxMouseHoverCallBack(Object sender, EventArgs e){ if(this.Focused == true) m_txtErrorBox.Focus(); }

        void GroupBoxMouseHoverCallBack(Object sender, EventArgs e) { if(this.Focused) m_groupBox.Focus(); }

        void FormLoadCallBack(Object sender, EventArgs e) { Activate(); this.BringToFront(); }

        /// <summary>
        /// Yields the database whenever the main window loses activation.
        /// </summary>
        void DeactivationCallBack(Object sender, EventArgs e) { Module1.TADForceDatabaseYield(); }
        #region Dispose
        /// <summary>
        /// Suppresses finalization, then disposes the form and its resources right away.
        /// </summary>
        public void ReleaseNativeState()
        {
            GC.SuppressFinalize(this);
            Dispose(true);
        }
        #endregion
    }
}
