using System;
using System.Diagnostics;
using System.IO;
using Jet;

namespace TET
{
	internal unsafe partial class GUIFilePathEdit
	{
		private string FullPath(string file)
		{
			return Path.Combine(Module1.GetConfigDirectory((TETLib.Container*)*(int*)((nint)this.m_parent + 20)), file);
		}

		// opens the file with the system's program for it: on Unix through the desktop's opener
		private void Edit()
		{
			if (Environment.OSVersion.Platform == PlatformID.Unix) Process.Start("xdg-open", "\"" + this.FullPath(this.m_path.Text) + "\"");
			else Process.Start(this.FullPath(this.m_path.Text));
		}

		// creates the file (empty) named in the box, or after the tag, in the config's folder
		private void NewCallBack(object sender, EventArgs e)
		{
			string file = this.m_path.Text;
			if (file.Length == 0)
			{
				string extension = Module1.TADGetPStringCStr(this.m_dataType) == "script" ? ".gs" : ".txt";
				file = Module1.TADGetPStringCStr((PString*)((byte*)this.m_parent + 4)) + extension;
			}
			File.AppendAllText(this.FullPath(file), "");
			this.m_path.Text = file;
		}
	}
}
