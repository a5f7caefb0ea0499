using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Jet;

namespace TET
{
	internal unsafe partial class GUIFilePath
	{
		public GUIFilePath(PString* dataType)
		{
			this.m_parent = null;
			this.m_dataType = dataType;
			this.m_openFileDialog = null;
			// at the default 8.25 pt Mono leaves the text out of the 20 pixel high buttons
			this.Font = new Font(this.Font.FontFamily, 8f);
			this.m_path = new TextBox();
			Point location = new Point(0, 0);
			this.m_path.Location = location;
			Size size = new Size(195, 20);
			this.m_path.Size = size;
			this.Controls.Add(this.m_path);
			this.m_browser = new Button();
			this.m_browser.Text = "...";
			Point location2 = new Point(255, 0);
			this.m_browser.Location = location2;
			Size size2 = new Size(30, 20);
			this.m_browser.Size = size2;
			this.m_browser.Click += new EventHandler(this.BrowserCallBack);
			this.Controls.Add(this.m_browser);
			Size size3 = new Size(290, 22);
			this.Size = size3;
		}

		// the open dialog for the data type: meshes, else any file
		private void BrowserCallBack(object sender, EventArgs e)
		{
			this.m_openFileDialog = new OpenFileDialog();
			this.m_openFileDialog.Filter = Module1.TableText(Module1.TADGetPStringCStr(this.m_dataType) == "mesh" ? 90 : 91);
			this.m_openFileDialog.InitialDirectory = Module1.GetConfigDirectory((TETLib.Container*)*(int*)((nint)this.m_parent + 20));
			this.m_openFileDialog.FileOk += new CancelEventHandler(this.OpenFileOk);
			this.m_openFileDialog.ShowDialog(this);
		}

		// the file by its name in the config's folder (when it is in it), shown in the viewport
		private void LoadMesh(string file)
		{
			string folder = Module1.GetConfigDirectory((TETLib.Container*)*(int*)((nint)this.m_parent + 20));
			string inFolder = folder.TrimEnd('/', '\\') + Path.DirectorySeparatorChar;
			if (folder.Length != 0 && file.StartsWith(inFolder))
			{
				file = file.Substring(inFolder.Length);
			}
			this.m_path.Text = file;
			CTET tet = this.FindForm() as CTET;
			if (tet != null)
			{
				Module1.LoadRenderingMesh(tet.m_renderingData, file);
				tet.SetCameraControlsState(true);
			}
		}
	}
}
