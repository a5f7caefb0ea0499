/*
 * Tests File > New. A timer answers the NewForm dialog by choosing a kind and clicking a button.
 * The tests check the compulsory tags made for traincar and how edits set the shared byte at
 * offset 485. They also cover Save As, a reopen-and-save round trip, that New clears what an
 * earlier Open left, and that Cancel leaves no config.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace TET.Tests
{
    [Collection("TET")]
    public unsafe class NewConfigTests
    {
        // File > New with the dialog answered by a click on the given button after choosing the kind
        static CTET New(string kind, string button, CTET tet = null)
        {
            // Passing an existing window lets a test run New after Open.
            tet = tet ?? new CTET();
            tet.Show();
            // FileNewClick does not return while NewForm is open, so a 50 ms timer ticking in that
            // dialog's loop makes the choice; NewForm is found among the window's owned forms.
            Timer answer = new Timer { Interval = 50 };
            answer.Tick += delegate
            {
                answer.Stop();
                NewForm form = tet.OwnedForms.OfType<NewForm>().Single();
                ((ListBox)form.Controls["m_lstKinds"]).SelectedItem = kind;
                ((Button)form.Controls[button]).PerformClick();
            };
            answer.Start();
            ConfigTests.Call(tet, "FileNewClick", null, null);
            Application.DoEvents();
            return tet;
        }

        [Fact]
        public void NewMakesTheKindsCompulsoryTagsThatSaveAsAndOpenReadBack()
        {
            CTET tet = New("traincar", "m_btnOK");
            Assert.Equal(new[] { "mesh-table", "kuid-table" }, tet.GetTreeView().Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
            Control[] editors = tet.GetGroupBox().Controls.Cast<Control>().ToArray();
            // Three combo boxes are shown: the kind, then 2.9 and 0.
            Assert.Equal(new[] { "traincar", "2.9", "0" }, editors.OfType<ComboBox>().Select(c => c.Text));
            Assert.Equal(new[] { "username", "category-class", "description" }, editors.OfType<GUIDoubleString>().Select(d => d.GetTagName().Text));
            // A new config starts with the byte at offset 485 cleared.
            Assert.Equal(0, *((byte*)Module1.GetDataManager() + 485));
            editors.OfType<ComboBox>().Last().Text = "1";
            Assert.Equal(1, *((byte*)Module1.GetDataManager() + 485));
            Module1.SetModifiedState(Module1.GetDataManager(), false);
            editors.OfType<GUIDoubleString>().First().GetTagValue().Text = "Box van";
            Assert.Equal(1, *((byte*)Module1.GetDataManager() + 485));
            Control categoryClass = editors.OfType<GUIDoubleString>().ElementAt(1);
            // The category-class row's delete button is the one at the same Top.
            editors.OfType<Button>().Single(b => b.Top == categoryClass.Top).PerformClick();
            string file = Path.Combine(Path.GetTempPath(), "new-config.txt");
            tet.GetType().GetField("m_saveFileDialog", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(tet, new SaveFileDialog { FileName = file });
            ConfigTests.Call(tet, "SaveFileOk", null, null);
            string saved = File.ReadAllText(file);
            // Saved tag names are padded to a column before the value.
            Assert.Contains("username                       \"Box van\"", saved);
            Assert.DoesNotContain("category-class", saved);
            // description, which the test never fills, is absent too.
            Assert.DoesNotContain("description", saved);
            CTET opened = ConfigTests.Open(saved, out string copy);
            ConfigTests.Call(opened, "SaveConfigFile");
            // Opening the saved text and saving it again must reproduce it exactly.
            Assert.Equal(saved, File.ReadAllText(copy));
        }

        [Fact]
        public void NewAfterAnOpenStartsWithoutTheOldErrorsAndMesh()
        {
            CTET tet = ConfigTests.Open(ConfigTests.Sample, out string file);
            // A mesh and visible camera controls are set up so the test can see New clear them.
            Module1.LoadRenderingMesh(tet.m_renderingData, "tree.im");
            tet.SetCameraControlsState(true);
            New("scenery", "m_btnOK", tet);
            Assert.Empty(ConfigTests.Field<ListBox>(tet, "m_txtErrorBox").Items);
            Assert.Equal("", Module1.TADGetPStringCStr((Jet.PString*)((byte*)tet.m_renderingData + 4)));
            Assert.False(tet.GetCameraGroupBox().Visible);
        }

        [Fact]
        public void CancelLeavesTheWindowWithoutConfig()
        {
            CTET tet = New("scenery", "m_btnCancel");
            // Cancel leaves the tree view with no root node.
            Assert.Empty(tet.GetTreeView().Nodes);
        }
    }
}
