/*
 * Builds and edits the main window's config, a tree of native containers whose tags may each own a
 * child container. ShowConfig mirrors the containers into TreeNodes carrying their pointer in Tag,
 * and each container keeps a handle to its node at +28. Cut and Paste change the native tags first
 * and the tree after. After a load or paste, handlers are hooked again over the whole config by
 * removing and then adding, leaving one subscription each.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Jet;
using TETLib;
using Container = TETLib.Container;

namespace TET
{
    // the main window's config: open, show, edit, save, and the Edit menu
    unsafe partial class CTET
    {
        static TreeNode CreateTreeNode(Container* container)
        {
            // The root container has no tag and shows only the file name of its path; other
            // containers show their text as is.
            string name = Module1.GetText(container, 4);
            TreeNode node = new TreeNode(Module1.GetTag(container) == null ? Path.GetFileName(name) : name);
            // The pointer is kept as an int, which SelectTreeNode turns back into a container.
            node.Tag = (int)container;
            Module1.AllocateTreeNodeHandle((GcHandleCell*)((nint)container + 28), node);
            // Recurses only into tags that own a child container; plain tags get no node.
            for (uint index = 0; index < Module1.GetTagCount(container); index++)
            {
                Container* child = Module1.GetChild(Module1.GetTagAt(container, index));
                if (child != null) node.Nodes.Add(CreateTreeNode(child));
            }
            return node;
        }

        // makes the container the config of the window: its tree, its callbacks, not modified
        internal void ShowConfig(GUIContainer* config)
        {
            // The selection, controls and tree are emptied before the old config is freed, since
            // all of them refer to its containers.
            m_currentlySelectedContainer = null;
            Module1.DisposeLabels(m_groupBox);
            m_groupBox.Controls.Clear();
            m_treeView.Nodes.Clear();
            m_txtErrorBox.Items.Clear();
            Module1.LoadRenderingMesh(m_renderingData, "");
            SetCameraControlsState(false);
            if (m_configFile != null) Module1.FreeContainer((Container*)m_configFile);
            SetConfigContainer(config);
            m_treeView.Nodes.Add(CreateTreeNode((Container*)config));
            m_treeView.ExpandAll();
            m_treeView.SelectedNode = m_treeView.Nodes[0];
            Module1.SetModifiedState(Module1.GetDataManager(), false);
        }

        internal void LoadConfigFile(string file)
        {
            // A full path lets SaveConfigFile write straight back without asking for a name.
            Container* config = Module1.NewContainer(Path.GetFullPath(file), null);
            GUIErrorHandler* errors = Module1.NewErrorHandler();
            Module1.ReadConfig(File.ReadAllText(file), config, errors);
            GUITag* kind = Module1.FindTag(config, "kind");
            // The template comes from the kind tag's value (text at +8). With no kind tag or an
            // unknown kind, 0 is stored and the container loads without a template.
            GUITag* kindTemplate = kind != null ? Module1.FindTag(Module1.GetTemplates(), Module1.GetText(kind, 8)) : null;
            *(int*)((nint)config + 32) = kindTemplate != null ? *(int*)((nint)kindTemplate + 28) : 0;
            Module1.LoadGuiContainer((GUIContainer*)config, (TagContainer*)((nint)config + 32), true);
            ShowConfig((GUIContainer*)config);
            // Errors are added after ShowConfig, which empties the error box, and are read before
            // the handler is freed.
            m_txtErrorBox.Items.AddRange(Module1.GetErrors(errors));
            Module1.FreeErrorHandler(errors);
            // The hooks run after ShowConfig has made this config the window's one.
            SetDeleteButtonCallBacks(m_configFile);
            SetComboBoxCallBack();
            SetModificationCallBack(config);
        }

        void OpenFileOk(Object sender, CancelEventArgs e) { LoadConfigFile(m_openFileDialog.FileName); }

        void SelectTreeNode(TreeNode node)
        {
            m_currentlySelectedContainer = node == null ? null : (GUIContainer*)(int)node.Tag;
            if (m_currentlySelectedContainer == null) return;
            Container* container = (Container*)m_currentlySelectedContainer;
            m_groupBox.Text = node.Text;
            Module1.ShowTags(m_groupBox, container);
            UpdateClipBoard(null, null);
        }

        // the selected container's text, for Copy
        void UpdateClipBoard(Object sender, EventArgs e)
        {
            if (m_currentlySelectedContainer == null) return;
            Container* container = (Container*)m_currentlySelectedContainer;
            GUITag* tag = (GUITag*)Module1.GetTag(container);
            // The root writes the whole config; any other container writes only its own tag.
            Module1.AssignPString(m_clipBoard, tag == null ? Module1.WriteConfig(container, 0) : Module1.WriteTag(tag, 0));
        }

        void SaveConfigFile()
        {
            if (m_configFile == null) return;
            // a new config has no folder yet
            if (!Path.IsPathRooted(Module1.GetText(m_configFile, 4)))
            {
                // A config named config.txt by NewForm takes this branch. SaveFileOk, when it
                // runs, stores the chosen name and calls back here with a rooted path.
                m_saveFileDialog.ShowDialog();
                return;
            }
            File.WriteAllText(Module1.GetText(m_configFile, 4), Module1.WriteConfig((Container*)m_configFile, 0));
            // The flag clears only after the write; a failing write throws first and leaves it
            // set.
            Module1.SetModifiedState(Module1.GetDataManager(), false);
        }

        void SaveFileOk(Object sender, CancelEventArgs e)
        {
            if (m_configFile == null) return;
            // The new name goes into the PString at +4, the path that SaveConfigFile tests and
            // writes to.
            Module1.AssignPString((PString*)((nint)m_configFile + 4), m_saveFileDialog.FileName);
            Module1.GetTreeNode((GcHandleCell*)((nint)m_configFile + 28)).Text = Path.GetFileName(m_saveFileDialog.FileName);
            SaveConfigFile();
        }

        // the clipboard holds text that reads as tags
        bool IsAllowedToPaste(IDataObject data)
        {
            if (data == null || !data.GetDataPresent(DataFormats.Text)) return false;
            Container* container = Module1.NewContainer("", null);
            GUIErrorHandler* errors = Module1.NewErrorHandler();
            Module1.ReadConfig((string)data.GetData(DataFormats.Text), container, errors);
            // Accepts the text only if it parses into at least one tag with no errors; the trial
            // container and handler are freed either way.
            bool allowed = Module1.GetErrors(errors).Length == 0 && Module1.GetTagCount(container) > 0;
            Module1.FreeErrorHandler(errors);
            Module1.FreeContainer(container);
            return allowed;
        }

        void Cut(Object sender, EventArgs e)
        {
            Container* container = (Container*)m_currentlySelectedContainer;
            if (container == null || Module1.GetTag(container) == null) return;
            UpdateClipBoard(sender, e);
            Copy(sender, e);
            // The selection is dropped and the parent is read before RemoveTag; the cut container
            // is not touched after that.
            m_currentlySelectedContainer = null;
            Container* parent = (Container*)*(int*)((nint)container + 24);
            Module1.RemoveTag((GUITag*)Module1.GetTag(container));
            Module1.SetModifiedState(Module1.GetDataManager(), true);
            m_treeView.SelectedNode = Module1.GetTreeNode((GcHandleCell*)((nint)parent + 28));
            SelectTreeNode(m_treeView.SelectedNode);
        }

        void Paste(Object sender, EventArgs e)
        {
            IDataObject data = Clipboard.GetDataObject();
            if (m_currentlySelectedContainer == null || !IsAllowedToPaste(data)) return;
            Container* container = (Container*)m_currentlySelectedContainer;
            // Only tags from this index on are new: with 3 tags and a 2-tag paste, nodes are added
            // for indices 3 and 4.
            uint first = Module1.GetTagCount(container);
            GUIErrorHandler* errors = Module1.NewErrorHandler();
            Module1.ReadConfig((string)data.GetData(DataFormats.Text), container, errors);
            Module1.FreeErrorHandler(errors);
            Module1.LoadGuiContainer(m_currentlySelectedContainer, (TagContainer*)((nint)container + 32), true);
            TreeNode node = Module1.GetTreeNode((GcHandleCell*)((nint)container + 28));
            for (uint index = first; index < Module1.GetTagCount(container); index++)
            {
                Container* child = Module1.GetChild(Module1.GetTagAt(container, index));
                if (child != null) node.Nodes.Add(CreateTreeNode(child));
            }
            node.ExpandAll();
            // The new controls need their handlers, and removing before adding leaves the old ones
            // with one each.
            SetDeleteButtonCallBacks(m_configFile);
            SetComboBoxCallBack();
            SetModificationCallBack((Container*)m_configFile);
            Module1.SetModifiedState(Module1.GetDataManager(), true);
            SelectTreeNode(node);
        }

        // each delete button reaches its handler once: a tag's, an element of a comma list's, a numbered element's
        void SetDeleteButtonCallBacks(GUIContainer* config)
        {
            Module1.ForEachTag((Container*)config, delegate (GUITag* tag, Container* container)
            {
                // Handle slots used here: tag +36 holds its delete button, tag +24 its edit
                // control, and container +40 its generator.
                Button delete = Module1.GetHandleTarget<Button>(tag, 36);
                GUIGenerator generator = Module1.GetGenerator(container);
                // the generator made while the container was numbered lets go of the button once it is not
                Module1.GetHandleTarget<GUIGenerator>(container, 40)?.HookDeleteButton(delete, generator != null);
                delete.Click -= DeleteButtonCallBack;
                // Numbered containers, those with a generator, get no DeleteButtonCallBack;
                // removing first keeps one subscription however often this runs.
                if (generator == null) delete.Click += DeleteButtonCallBack;
                GUIVector vector = Module1.GetHandleTarget<Control>(tag, 24) as GUIVector;
                if (vector == null) return;
                foreach (Control control in vector.Controls)
                {
                    if (!(control is Button)) continue;
                    // Only the buttons inside a GUIVector get the array delete handler, again
                    // removed before it is added.
                    control.Click -= DeleteTagArrayButtonCallBack;
                    control.Click += DeleteTagArrayButtonCallBack;
                }
            });
        }

        void SetComboBoxCallBack()
        {
            Module1.ForEachTag((Container*)m_configFile, delegate (GUITag* tag, Container* container)
            {
                ComboBox combo = Module1.GetHandleTarget<Control>(tag, 24) as ComboBox;
                if (combo == null) return;
                combo.TextChanged -= Modification;
                combo.TextChanged += Modification;
            });
        }

        void SetModificationCallBack(Container* config)
        {
            Module1.ForEachTag(config, delegate (GUITag* tag, Container* container)
            {
                // Only TextBoxes directly inside each tag's control get the verification handler;
                // nested ones are not searched.
                foreach (Control control in Module1.GetHandleTarget<Control>(tag, 24).Controls)
                {
                    if (!(control is TextBox)) continue;
                    control.TextChanged -= TextChangedVerification;
                    control.TextChanged += TextChangedVerification;
                }
            });
        }
    }
}
