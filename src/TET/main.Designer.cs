using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Jet;

namespace TET
{
    unsafe partial class CTET
    {
        public CTET()
        {
            InitializeComponent();
            m_renderingData = (RenderingData*)Module1.ZeroNative(Module1.operator_new(16u), 16);
            *(int*)m_renderingData = (int)((IntPtr)GCHandle.Alloc(m_viewportPictBox)).ToPointer();
            m_clipBoard = Module1.ResetHandle((PString*)Module1.operator_new(4u));
            m_inputBox = new InputBox();
            this.AddOwnedForm(m_inputBox);
            Module1.SetInputBox(Module1.GetDataManager(), m_inputBox);
            SetCameraControlsState(false);
            running = true;
        }

        static Button CameraButton(GroupBox group, int text, int x, int y, MouseEventHandler mouseUp)
        {
            Button button = new Button();
            button.Text = Module1.TableText(text);
            button.SetBounds(x, y, 46, 22);
            button.MouseUp += mouseUp;
            group.Controls.Add(button);
            return button;
        }

        static GroupBox CameraGroup(GroupBox owner, int text, int x)
        {
            GroupBox group = new GroupBox();
            group.Text = Module1.TableText(text);
            group.SetBounds(x, 14, 104, 96);
            owner.Controls.Add(group);
            return group;
        }

        void InitializeComponent()
        {
            MouseEventHandler buttonsUp = new MouseEventHandler(this.ButtonsMouseUp);
            this.SuspendLayout();
            // menus
            m_mnuFileNew = new MenuItem(Module1.TableText(11), new EventHandler(this.FileNewClick));
            m_mnuFileOpen = new MenuItem(Module1.TableText(12), new EventHandler(this.FileOpenClick));
            m_mnuFileSpacer1 = new MenuItem("-");
            m_mnuFileSave = new MenuItem(Module1.TableText(13), new EventHandler(this.FileSaveClick));
            m_mnuFileSaveAs = new MenuItem(Module1.TableText(14), new EventHandler(this.FileSaveAsClick));
            m_mnuFileSpacer2 = new MenuItem("-");
            m_mnuFileExit = new MenuItem(Module1.TableText(15), new EventHandler(this.FileExitClick));
            m_mnuFileMenu = new MenuItem(Module1.TableText(10), new MenuItem[] { m_mnuFileNew, m_mnuFileOpen, m_mnuFileSpacer1, m_mnuFileSave, m_mnuFileSaveAs, m_mnuFileSpacer2, m_mnuFileExit });
            m_mnuEditCut = new MenuItem(Module1.TableText(17), new EventHandler(this.Cut));
            m_mnuEditCopy = new MenuItem(Module1.TableText(18), new EventHandler(this.Copy));
            m_mnuEditPaste = new MenuItem(Module1.TableText(19), new EventHandler(this.Paste));
            MenuItem editMenu = new MenuItem(Module1.TableText(16), new MenuItem[] { m_mnuEditCut, m_mnuEditCopy, m_mnuEditPaste });
            editMenu.Popup += new EventHandler(this.UpdateClipBoard);
            editMenu.Popup += new EventHandler(this.EnableMenuElement);
            m_mnuEditPersonalDetails = new MenuItem(Module1.TableText(21), new EventHandler(this.OptionPersonalDetails));
            m_mnuOptionMenu = new MenuItem(Module1.TableText(20), new MenuItem[] { m_mnuEditPersonalDetails });
            m_mnuHelpAbout = new MenuItem(Module1.TableText(23), new EventHandler(this.HelpAboutClick));
            m_mnuHelpMenu = new MenuItem(Module1.TableText(22), new MenuItem[] { m_mnuHelpAbout });
            m_mnuMainMenu = new MainMenu(new MenuItem[] { m_mnuFileMenu, editMenu, m_mnuOptionMenu, m_mnuHelpMenu });
            // the config tree on the left
            m_treeView = new TreeView();
            m_treeView.Dock = DockStyle.Left;
            m_treeView.Width = 220;
            m_treeView.HideSelection = false;
            m_treeView.AfterSelect += new TreeViewEventHandler(this.TreeViewSelect);
            m_treeView.MouseHover += new EventHandler(this.TreeViewHoverCallBack);
            splitter1 = new Splitter();
            splitter1.Dock = DockStyle.Left;
            // the viewport and its camera controls on the right
            Panel viewportPanel = new Panel();
            viewportPanel.Dock = DockStyle.Right;
            viewportPanel.Width = 340;
            m_viewportPictBox = new PictureBox();
            m_viewportPictBox.Dock = DockStyle.Fill;
            m_viewportPictBox.BackColor = System.Drawing.Color.Black;
            m_viewportPictBox.MouseEnter += new EventHandler(this.ViewportFocus);
            m_viewportPictBox.MouseLeave += new EventHandler(this.ViewportReleaseFocus);
            m_viewportPictBox.MouseDown += new MouseEventHandler(this.ViewportMouseDown);
            m_viewportPictBox.MouseUp += new MouseEventHandler(this.ViewportMouseUp);
            m_viewportPictBox.KeyDown += new KeyEventHandler(this.ViewportKeyDown);
            m_viewportPictBox.KeyUp += new KeyEventHandler(this.ViewportKeyUp);
            m_grbCameraControls = new GroupBox();
            m_grbCameraControls.Text = Module1.TableText(25);
            m_grbCameraControls.Dock = DockStyle.Bottom;
            m_grbCameraControls.Height = 150;
            m_grbMoveButton = CameraGroup(m_grbCameraControls, 26, 4);
            m_btnMoveUpButton = CameraButton(m_grbMoveButton, 34, 29, 16, buttonsUp);
            m_btnMoveLeftButton = CameraButton(m_grbMoveButton, 32, 4, 42, buttonsUp);
            m_btnMoveRightButton = CameraButton(m_grbMoveButton, 33, 54, 42, buttonsUp);
            m_btnMoveDownButton = CameraButton(m_grbMoveButton, 35, 29, 68, buttonsUp);
            m_grbRotateButton = CameraGroup(m_grbCameraControls, 27, 114);
            m_btnRotateUpButton = CameraButton(m_grbRotateButton, 34, 29, 16, buttonsUp);
            m_btnRotateLeftButton = CameraButton(m_grbRotateButton, 32, 4, 42, buttonsUp);
            m_btnRotateRightButton = CameraButton(m_grbRotateButton, 33, 54, 42, buttonsUp);
            m_btnRotateDownButton = CameraButton(m_grbRotateButton, 35, 29, 68, buttonsUp);
            m_grbZoomButton = CameraGroup(m_grbCameraControls, 28, 224);
            m_btnZoomInButton = CameraButton(m_grbZoomButton, 36, 29, 16, buttonsUp);
            m_btnZoomOutButton = CameraButton(m_grbZoomButton, 37, 29, 68, buttonsUp);
            m_btnResetButton = CameraButton(m_grbCameraControls, 29, 4, 118, buttonsUp);
            m_chkbAnimate = new CheckBox();
            m_chkbAnimate.Text = Module1.TableText(30);
            m_chkbAnimate.SetBounds(114, 118, 200, 22);
            m_chkbAnimate.CheckedChanged += new EventHandler(this.ChkbAnimateCheckChanged);
            m_grbCameraControls.Controls.Add(m_chkbAnimate);
            viewportPanel.Controls.Add(m_viewportPictBox);
            viewportPanel.Controls.Add(m_grbCameraControls);
            splitter3 = new Splitter();
            splitter3.Dock = DockStyle.Right;
            // the errors of the last file read, under the tag editors
            m_txtErrorBox = new ListBox();
            m_txtErrorBox.Dock = DockStyle.Bottom;
            m_txtErrorBox.Height = 100;
            m_txtErrorBox.MouseHover += new EventHandler(this.ErrorBoxMouseHoverCallBack);
            splitter2 = new Splitter();
            splitter2.Dock = DockStyle.Bottom;
            m_groupBox = new GroupBox();
            m_groupBox.Dock = DockStyle.Fill;
            m_groupBox.MouseHover += new EventHandler(this.GroupBoxMouseHoverCallBack);
            m_saveFileDialog = new SaveFileDialog();
            m_saveFileDialog.DefaultExt = "txt";
            m_saveFileDialog.FileName = "config.txt";
            m_saveFileDialog.Filter = Module1.TableText(52);
            m_saveFileDialog.FileOk += new CancelEventHandler(this.SaveFileOk);
            // the form
            this.Controls.Add(m_groupBox);
            this.Controls.Add(splitter2);
            this.Controls.Add(m_txtErrorBox);
            this.Controls.Add(splitter3);
            this.Controls.Add(viewportPanel);
            this.Controls.Add(splitter1);
            this.Controls.Add(m_treeView);
            this.ClientSize = new System.Drawing.Size(1240, 720);
            this.Menu = m_mnuMainMenu;
            this.Text = Module1.TableText(24);
            this.Load += new EventHandler(this.FormLoadCallBack);
            this.Deactivate += new EventHandler(this.DeactivationCallBack);
            base.LocationChanged += new EventHandler(this.LocationChanged);
            this.ResumeLayout(false);
        }

        protected override void Dispose(bool disposing)
        {
            running = false;
            base.Dispose(disposing);
        }
    }
}
