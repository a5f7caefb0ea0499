/*
 * Tests the file-path editors of tags. In the first test a mesh is chosen through GUIFilePath's
 * open handler on an opened config. The test then checks the written path, the shared byte at
 * offset 485, the camera group, the renderer's mesh name and the saved text. In the second test a
 * GUIFilePathEdit on a tag in a temporary folder creates a script file, and the test checks the
 * file and which buttons show.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Jet;
using Xunit;

namespace TET.Tests
{
    [Collection("TET")]
    public unsafe class FileTagTests
    {
        // a tag of the data type in a root container whose name is the config's path in a new temp folder
        static GUITag* NewTag(string name, string dataType, out string folder)
        {
            // A random folder per call means every created file is new.
            folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            GUITag* tag = Module1.AddTag(Module1.NewContainer(Path.Combine(folder, "config.txt"), null), name, "", false);
            // The test below builds its path editor over this same PString at offset 40.
            Module1.AssignPString((PString*)((nint)tag + 40), dataType);
            ((byte*)tag)[73] = 1;
            return tag;
        }

        [Theory]
        [InlineData("body.im", "body.im")]
        [InlineData("/elsewhere/body.im", "/elsewhere/body.im")]
        public void ChosenMeshIsNamedInTheConfigFolderSavedAndShown(string chosen, string named)
        {
            CTET tet = ConfigTests.Open(ConfigTests.Sample, out string file);
            // Ties the rendering data to the window's viewport, so the chosen mesh can reach the
            // renderer.
            Module1.LoadRenderingWindows(null, tet.m_renderingData);
            // The root's first child is mesh-table, and its first child is default, whose page
            // holds the one GUIFilePath, for mesh.
            TreeNode node = tet.GetTreeView().Nodes[0].Nodes[0].Nodes[0];
            tet.GetTreeView().SelectedNode = node;
            GUIFilePath filePath = tet.GetGroupBox().Controls.OfType<GUIFilePath>().Single();
            ((byte*)filePath.GetParent())[73] = 1;
            // Clearing the state first means the check below shows that the choice itself set the
            // byte.
            Module1.SetModifiedState(Module1.GetDataManager(), false);
            typeof(GUIFilePath).GetField("m_openFileDialog", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(filePath, new OpenFileDialog { FileName = Path.Combine(Path.GetDirectoryName(file), chosen) });
            ConfigTests.Call(filePath, "OpenFileOk", null, null);
            Assert.Equal(named, filePath.GetPath().Text);
            Assert.Equal(0, ((byte*)filePath.GetParent())[73]);
            Assert.Equal(1, *((byte*)Module1.GetDataManager() + 485));
            Assert.True(tet.GetCameraGroupBox().Visible);
            // Offset 4 of the rendering data holds the mesh file name.
            Assert.Equal(named, Module1.TADGetPStringCStr((PString*)((byte*)tet.m_renderingData + 4)));
            ConfigTests.Call(tet, "SaveConfigFile");
            // The saved tag name may be padded before its value, hence the " +".
            Assert.Matches("mesh +\"" + Regex.Escape(named) + "\"", File.ReadAllText(file));
            tet.Dispose();
        }

        [Fact]
        public void NewCreatesTheFileNamedAfterTheTagAndShowsEdit()
        {
            GUITag* tag = NewTag("script", "script", out string folder);
            GUIFilePathEdit filePath = new GUIFilePathEdit((PString*)((nint)tag + 40));
            // Links the editor to the tag, whose container is named by the config's path in the
            // new folder.
            filePath.SetParent(tag);
            Form form = new Form();
            form.Controls.Add(filePath);
            form.Show();
            Button edit = filePath.Controls.OfType<Button>().First(b => b.Text == "Edit");
            Button create = filePath.Controls.OfType<Button>().First(b => b.Text == "New");
            // Edit stays hidden while no file is named.
            Assert.False(edit.Visible);
            create.PerformClick();
            // New names the file after the tag with .gs, so "script" gives script.gs, created
            // beside config.txt.
            Assert.Equal("script.gs", filePath.GetPath().Text);
            Assert.True(File.Exists(Path.Combine(folder, "script.gs")));
            Assert.True(edit.Visible);
            Assert.False(create.Visible);
            form.Dispose();
        }
    }
}
