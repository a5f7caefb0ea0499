/*
 * Exercises the config editor end to end by driving a CTET window through reflection. Open writes
 * text to a temp file and hands it to the File > Open handler. Select walks the tree by node text
 * and returns the editors that the group box then holds. The tests then assert on the tree, the
 * error list, the editors, the saved files and the clipboard. Private handlers are invoked
 * directly with a null sender and null arguments, so no dialog is shown. All tests share the one
 * data manager of the TET collection, so the byte at offset 485 that they check is program-wide
 * state.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace TET.Tests
{
    [Collection("TET")]
    public unsafe class ConfigTests
    {
        internal const string Sample = "kind \"scenery\"\nkuid <kuid:12345:100>\nusername \"Gum tree\"\ncategory-era 1950s,1960s\n"
            + "description \"A tall tree,\nseen from far\"\nmesh-table\n{\n  default\n  {\n    mesh \"tree.im\"\n  }\n}\n"
            + "kuid-table\n{\n  0 <kuid:44179:60013>\n  1 <kuid2:44179:60014:2>\n}\nbroken \"unterminated\ncustom-tag hello\n";

        /// <summary>
        /// With no extra arguments an empty array is passed, which suits parameterless methods such
        /// as SaveConfigFile; event handlers are given two nulls for sender and event args.
        /// </summary>
        internal static object Call(object target, string name, params object[] arguments)
        {
            return target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(target, arguments);
        }

        /// <summary>
        /// A missing field name makes GetField return null, and the call then throws.
        /// </summary>
        internal static T Field<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
        }

        // a CTET with the sample opened through File > Open's dialog
        internal static CTET Open(string text, out string file)
        {
            // A new GUID in the name gives every call its own file.
            file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + "config.txt");
            File.WriteAllText(file, text);
            CTET tet = new CTET();
            tet.Show();
            // A dialog with FileName preset lets OpenFileOk read the path without anything being
            // shown.
            typeof(CTET).GetField("m_openFileDialog", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(tet, new OpenFileDialog { FileName = file });
            Call(tet, "OpenFileOk", null, null);
            return tet;
        }

        static Control[] Select(CTET tet, string path)
        {
            // Path segments are node texts separated by '/'; empty segments are dropped, so ""
            // selects the root, and First throws if a segment names no child.
            TreeNode node = tet.GetTreeView().Nodes[0];
            foreach (string name in path.Split('/').Where(n => n.Length > 0)) node = node.Nodes.Cast<TreeNode>().First(n => n.Text == name);
            tet.GetTreeView().SelectedNode = node;
            // The controls are read after SelectedNode is set, so they are the editors for that
            // node.
            return tet.GetGroupBox().Controls.Cast<Control>().ToArray();
        }

        [Fact]
        public void OpenShowsTheTreeTheEditorsAndTheBrokenLine()
        {
            CTET tet = Open(Sample, out string file);
            TreeNode root = tet.GetTreeView().Nodes[0];
            // Only containers become child nodes; plain tags such as kind and username appear as
            // editors instead.
            Assert.Equal(new[] { "mesh-table", "kuid-table" }, root.Nodes.Cast<TreeNode>().Select(n => n.Text));
            Assert.Equal("default", root.Nodes[0].Nodes[0].Text);
            Assert.Equal(new[] { "line 19: broken \"unterminated" }, Field<ListBox>(tet, "m_txtErrorBox").Items.Cast<string>());
            Control[] editors = Select(tet, "");
            Assert.Equal("Gum tree", editors.OfType<GUIDoubleString>().First().GetTagValue().Text);
            Assert.Equal("100", editors.OfType<GUIStringKUID>().Single().GetContentID().Text);
            // category-era 1950s,1960s is edited by a GUIVector whose value keeps the comma list,
            // so item 1 is 1960s.
            Assert.Equal("1960s", editors.OfType<GUIVector>().Single().GetValue().Split(',')[1]);
            Assert.Equal("scenery", editors.OfType<ComboBox>().Single().Text);
            // username is the first GUIDoubleString and custom-tag the last.
            Assert.Equal("hello", editors.OfType<GUIDoubleString>().Last().GetTagValue().Text);
            // The numbered kuid-table is edited through a GUIGenerator.
            Assert.Single(Select(tet, "kuid-table").OfType<GUIGenerator>());
        }

        [Fact]
        public void SaveWritesTheChangedValueAndNotTheDeletedTag()
        {
            CTET tet = Open(Sample, out string file);
            Control[] editors = Select(tet, "");
            editors.OfType<GUIDoubleString>().First().GetTagValue().Text = "Red gum";
            // Typing into the editor is expected to set the byte at offset 485 of the shared data
            // manager to 1.
            Assert.Equal(1, *((byte*)Module1.GetDataManager() + 485));
            // The root page's last button is taken as custom-tag's delete, which is why the
            // expected text below drops that tag.
            Button delete = editors.OfType<Button>().Last();
            delete.PerformClick();
            Call(tet, "SaveConfigFile");
            // The unreadable broken line is absent from the expected text as well.
            string expected = Sample.Replace("Gum tree", "Red gum").Replace("broken \"unterminated\n", "").Replace("custom-tag hello\n", "");
            Assert.Equal(Normalise(expected), Normalise(File.ReadAllText(file)));
            string other = file + ".other.txt";
            // Save As to a second path must produce exactly what the plain save wrote.
            typeof(CTET).GetField("m_saveFileDialog", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(tet, new SaveFileDialog { FileName = other });
            Call(tet, "SaveFileOk", null, null);
            Assert.Equal(File.ReadAllText(file), File.ReadAllText(other));
        }

        static string Normalise(string text)
        {
            // Drops carriage returns and collapses runs of spaces, so line endings and column
            // padding do not affect the comparison; for example mesh followed by four spaces and
            // "tree.im" becomes mesh "tree.im".
            return string.Join("\n", text.Replace("\r", "").Split('\n').Select(line => string.Join(" ", line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))));
        }

        [Fact]
        public void CopyCutAndPasteMoveAContainersTextThroughTheClipboard()
        {
            CTET tet = Open(Sample, out string file);
            Select(tet, "mesh-table");
            Call(tet, "Copy", null, null);
            // Copied text uses CRLF line ends and two spaces of indent per level.
            Assert.StartsWith("mesh-table\r\n{\r\n  default\r\n  {\r\n    mesh", (string)Clipboard.GetDataObject().GetData(DataFormats.Text));
            Select(tet, "kuid-table");
            Call(tet, "Cut", null, null);
            // Cut removes the kuid-table node, which leaves mesh-table as the root's only child.
            Assert.Equal(new[] { "mesh-table" }, tet.GetTreeView().Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
            Assert.True((bool)Call(tet, "IsAllowedToPaste", Clipboard.GetDataObject()));
            Select(tet, "mesh-table/default");
            Call(tet, "Paste", null, null);
            // The path down is root, mesh-table, default, and then the pasted kuid-table as
            // default's first child.
            Assert.Equal("kuid-table", tet.GetTreeView().Nodes[0].Nodes[0].Nodes[0].Nodes[0].Text);
            // a container pasted into the numbered kuid-table: a row's delete frees its tag once
            Select(tet, "mesh-table/default/kuid-table");
            // The clipboard still holds the cut kuid-table, so this pastes it into the pasted
            // copy.
            Call(tet, "Paste", null, null);
            Select(tet, "mesh-table/default/kuid-table").OfType<Button>().First().PerformClick();
            Assert.NotEqual((int)Module1.operator_new(112u), (int)Module1.operator_new(112u));
            Clipboard.SetDataObject("name \"unterminated");
            // Text with an unterminated quote is refused for pasting.
            Assert.False((bool)Call(tet, "IsAllowedToPaste", Clipboard.GetDataObject()));
        }

        [Fact]
        public void TheReaderListsEachLineItCannotRead()
        {
            TETLib.Container* config = Module1.NewContainer("", null);
            GUIErrorHandler* errors = Module1.NewErrorHandler();
            Module1.ReadConfig("}\nkuid <kuid:1>\nname\n{\n  text \"two\nlines\"\n  open \"quote\n  after \"1\"\nlonely\n", config, errors);
            Assert.Equal(new[] { "line 1: }", "line 2: kuid <kuid:1>", "line 7: open \"quote", "line 9: lonely", "line 10: } name" }, Module1.GetErrors(errors));
            TETLib.Container* name = Module1.GetChild(Module1.GetTagAt(config, 0));
            // As the asserts show, offset 8 gives a tag's value and offset 4 its name; the value
            // of text keeps its newline.
            Assert.Equal("two\nlines", Module1.GetText(Module1.GetTagAt(name, 0), 8));
            Assert.Equal("after", Module1.GetText(Module1.GetTagAt(name, 1), 4));
            Assert.Equal("1", Module1.GetText(Module1.GetTagAt(name, 1), 8));
        }
    }
}
