/*
 * Builds, lays out and reads back the WinForms editors of tags. CreateTagEditor picks a control
 * from the type id at tag +16 and stores GCHandles to it and to a delete button at +24 and +36.
 * ShowTags places those controls in a GroupBox, a row per tag, headed by a GUIGenerator when the
 * container is numbered. ReadTagFromEditor copies the edited name and value back into the tag's
 * strings before writing. The remove callbacks delete a tag or a list element, mark the data
 * modified and redraw. The partial classes add setters to the editor controls, GUIVector's element
 * handling and GUIGenerator's count label.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Jet;
using TET;
using TETLib;

// The tag editors: each tag gets the editor of its type and a delete button, laid out a row a tag.
internal partial class Module1
{
    /// <summary>
    /// Receives each leaf tag together with the container that holds it.
    /// </summary>
    internal unsafe delegate void TagVisitor(GUITag* tag, Container* container);

    // visits every tag of the container and of its child containers
    internal static unsafe void ForEachTag(Container* container, TagVisitor visit)
    {
        // Depth first: container tags are descended into but not visited themselves, and other
        // tags are visited in list order. A null container visits nothing.
        for (uint index = 0; container != null && index < GetTagCount(container); index++)
        {
            GUITag* tag = GetTagAt(container, index);
            if (GetChild(tag) != null) ForEachTag(GetChild(tag), visit);
            else visit(tag, container);
        }
    }

    // a container of numbered elements, such as a kuid-table
    internal static unsafe bool IsNumbered(Container* container)
    {
        // True only if there is at least one tag and every tag name parses as an integer. Names 0,
        // 1, 2 give true; 0, foo gives false; an empty container gives false.
        uint count = GetTagCount(container);
        for (uint index = 0; index < count; index++)
        {
            if (!int.TryParse(GetText(GetTagAt(container, index), 4), out int number)) return false;
        }
        return count > 0;
    }

    internal static unsafe GUIGenerator GetGenerator(Container* container)
    {
        // Only numbered containers get a generator. It is made once, kept at +40 and reused by
        // later calls.
        if (!IsNumbered(container)) return null;
        if (*(int*)((nint)container + 40) == 0)
        {
            GUIGenerator generator = new GUIGenerator();
            generator.SetParent((GUIContainer*)container);
            SetHandleTarget(container, 40, generator);
        }
        return GetHandleTarget<GUIGenerator>(container, 40);
    }

    static unsafe void CreateTagEditor(GUITag* tag, string[] rule)
    {
        string name = GetText(tag, 4);
        string value = GetText(tag, 8);
        KUID* kuid = (KUID*)operator_new(12u);
        // The value is parsed once. The KUID editors receive it only when it parses; otherwise
        // their fields stay blank.
        bool isKUID = ParseKUID(value, kuid);
        Control editor;
        switch ((uint)*(int*)((nint)tag + 16))
        {
            case KUIDTag:
                GUIKUID kuidEditor = new GUIKUID();
                if (isKUID) kuidEditor.SetKUID(kuid);
                editor = kuidEditor;
                break;
            case StringKUIDTag:
                GUIStringKUID stringKuid = new GUIStringKUID();
                stringKuid.GetTagName().Text = name;
                if (isKUID) stringKuid.SetKUID(kuid);
                editor = stringKuid;
                break;
            case KUIDBrowserTag:
                GUIStringKUIDBrowser browser = new GUIStringKUIDBrowser();
                browser.SetKUIDBrowser(tag, name, value, GetText(tag, 40));
                editor = browser;
                break;
            case FilePathTag:
            case FilePathEditTag:
                // Both file editors receive a pointer to the subtype string at +40; only
                // FilePathEditTag gets the GUIFilePathEdit control.
                GUIFilePath filePath = *(int*)((nint)tag + 16) == FilePathTag ? new GUIFilePath((PString*)((nint)tag + 40)) : new GUIFilePathEdit((PString*)((nint)tag + 40));
                filePath.SetParent(tag);
                filePath.GetPath().Text = value;
                editor = filePath;
                break;
            case VectorTag:
                GUIVector vector = new GUIVector();
                vector.SetVector(tag, value.Split(','));
                editor = vector;
                break;
            case ComboTag:
                ComboBox combo = new ComboBox();
                // The choices are the rule's entries other than the type and optional. The text is
                // set even when the value is not among them.
                foreach (string item in rule) if (item != rule[0] && item != "optional") combo.Items.Add(item);
                combo.Text = value;
                editor = combo;
                break;
            // StringTag and any other id get a name-and-value editor built on the data pointers of
            // the strings at +4 and +8.
            default:
                GUIDoubleString doubleString = new GUIDoubleString();
                doubleString.SetDoubleString(GetDataPointer((PString*)((nint)tag + 4)), GetDataPointer((PString*)((nint)tag + 8)));
                editor = doubleString;
                break;
        }
        operator_delete(kuid);
        // Wide editors (560) carry their own name field. ShowTags uses this width to decide
        // whether to add a label.
        editor.Size = new Size(editor is GUIDoubleString || editor is GUIStringKUID || editor is GUIKUIDBrowser ? 560 : 360, 24);
        Button delete = new Button();
        delete.Text = TableText(40);
        delete.Size = new Size(60, 22);
        // The tag pointer rides in the button's Tag, and RemoveButtonCallback casts it back.
        delete.Tag = (int)tag;
        SetHandleTarget(tag, 24, editor);
        SetHandleTarget(tag, 36, delete);
    }

    // the tag's name and value from its editor
    internal static unsafe void ReadTagFromEditor(GUITag* tag)
    {
        // name stays null for editors without a name field, which leaves the tag's name unchanged.
        // value starts as the stored text, so an editor that fails to parse, or one not listed
        // here, keeps it.
        Control editor = GetHandleTarget<Control>(tag, 24);
        string name = null;
        string value = GetText(tag, 8);
        KUID* kuid = (KUID*)operator_new(12u);
        switch (editor)
        {
            case GUIDoubleString doubleString:
                name = doubleString.GetTagName().Text;
                value = doubleString.GetTagValue().Text;
                break;
            case GUIKUID kuidEditor:
                if (kuidEditor.GetKUID(kuid)) value = FormatKUID(kuid);
                break;
            case GUIStringKUID stringKuid:
                name = stringKuid.GetTagName().Text;
                string version = stringKuid.GetVersionID().Text.Trim();
                // The three boxes are joined into kuid2 text, with a blank version read as 0. For
                // example, user 123, content 45 and no version give <kuid:123:45> after
                // FormatKUID.
                if (ParseKUID("<kuid2:" + stringKuid.GetUserID().Text + ":" + stringKuid.GetContentID().Text + ":" + (version.Length == 0 ? "0" : version) + ">", kuid)) value = FormatKUID(kuid);
                break;
            case GUIStringKUIDBrowser browser:
                name = browser.GetTagName().Text;
                value = browser.GetPath().Text;
                break;
            case GUIFilePath filePath:
                value = filePath.GetPath().Text;
                break;
            case GUIVector vector:
                value = vector.GetValue();
                break;
            case ComboBox combo:
                value = combo.Text;
                break;
        }
        operator_delete(kuid);
        if (name != null) AssignPString((PString*)((nint)tag + 4), name);
        AssignPString((PString*)((nint)tag + 8), value);
    }

    // the editors of the container's tags, a row each, with their delete buttons
    internal static unsafe void ShowTags(GroupBox box, Container* container)
    {
        // Labels are disposed because Clear only detaches controls; editors and buttons belong to
        // their tags and are reused.
        DisposeLabels(box);
        box.Controls.Clear();
        int y = 20;
        GUIGenerator generator = GetGenerator(container);
        if (generator != null)
        {
            generator.SetGroupBox(box);
            generator.ShowCount((int)GetTagCount(container));
            generator.SetBounds(8, y, 560, 22);
            box.Controls.Add(generator);
            y += RowHeight;
        }
        for (uint index = 0; index < GetTagCount(container); index++)
        {
            GUITag* tag = GetTagAt(container, index);
            if (GetChild(tag) != null) continue;
            Control editor = GetHandleTarget<Control>(tag, 24);
            // Only narrow editors get a label column; wide ones start at x 8 and cover the name
            // themselves.
            if (editor.Width < 560)
            {
                Label label = new Label();
                label.Text = GetText(tag, 4);
                label.SetBounds(8, y + 3, 190, 20);
                box.Controls.Add(label);
            }
            editor.Location = new Point(editor.Width < 560 ? 208 : 8, y);
            box.Controls.Add(editor);
            Button delete = GetHandleTarget<Button>(tag, 36);
            // x 576 sits just right of the widest editor, whose span is 8 + 560 = 568.
            delete.Location = new Point(576, y);
            box.Controls.Add(delete);
            y += RowHeight;
        }
    }

    // the rows' name labels, made anew by each ShowTags
    internal static void DisposeLabels(Control box)
    {
        // The loop runs backwards because disposing a control removes it from the collection and
        // would shift the later indices.
        for (int index = box.Controls.Count - 1; index >= 0; index--) if (box.Controls[index] is Label) box.Controls[index].Dispose();
    }

    internal static unsafe void RemoveButtonCallback(GUIContainer* container, Button button)
    {
        // The box is taken before RemoveTag, since FreeTag disposes this button and detaches it
        // from its parent.
        GroupBox box = button.Parent as GroupBox;
        RemoveTag((GUITag*)(int)button.Tag);
        SetModifiedState(GetDataManager(), true);
        if (box != null) ShowTags(box, (Container*)container);
    }

    // removes an element of a tag's comma list
    internal static unsafe void RemoveTagArrayButtonCallback(GUIContainer* container, Button button)
    {
        ((GUIVector)button.Parent).RemoveElement(button);
        // The button's parent is the GUIVector that owns the element.
        SetModifiedState(GetDataManager(), true);
    }
}

namespace TET
{
    partial class GUIDoubleString
    {
        /// <summary>
        /// A null pointer shows as empty text.
        /// </summary>
        public unsafe void SetTagName(sbyte* tagName) { m_tagName.Text = tagName == null ? "" : Module1.CString((byte*)tagName); }

        public unsafe void SetTagValue(sbyte* tagValue) { m_tagValue.Text = tagValue == null ? "" : Module1.CString((byte*)tagValue); }
    }

    partial class GUIKUID
    {
        public void SetKUID(int userID, int contentID, int versionID)
        {
            m_userID.Text = userID.ToString();
            m_contentID.Text = contentID.ToString();
            // Version 0 shows as a blank box, which ReadTagFromEditor reads back as 0.
            m_versionID.Text = versionID == 0 ? "" : versionID.ToString();
        }
    }

    partial class GUIStringKUID
    {
        public void SetKUID(int userID, int contentID, int versionID)
        {
            m_userID.Text = userID.ToString();
            m_contentID.Text = contentID.ToString();
            m_versionID.Text = versionID == 0 ? "" : versionID.ToString();
        }
    }

    // a comma list, a text box and a delete button an element
    partial class GUIVector
    {
        public unsafe void SetVector(GUITag* parent, string[] values)
        {
            // Fresh native vectors hold the GCHandles of each text box and its delete button at
            // matching indices; m_size grows once for each value.
            m_parent = parent;
            m_dimension = (std.TextBoxVector*)Module1.NewVector();
            m_deleteButtons = (std.ButtonVector*)Module1.NewVector();
            foreach (string value in values)
            {
                TextBox box = new TextBox();
                // Each element is trimmed, so 1, 2 gives boxes 1 and 2.
                box.Text = value.Trim();
                Button delete = new Button();
                delete.Text = "x";
                Module1.PushBack(m_dimension, (int)((IntPtr)GCHandle.Alloc(box)).ToPointer());
                Module1.PushBack(m_deleteButtons, (int)((IntPtr)GCHandle.Alloc(delete)).ToPointer());
                Controls.Add(box);
                Controls.Add(delete);
                m_size++;
            }
            PlaceElements();
        }

        void PlaceElements()
        {
            // Each element takes a 50-pixel box and a 20-pixel button, with a stride of 74. For
            // example, element 2 starts at x 148.
            m_xOffSet = 0;
            for (uint index = 0; index < (uint)m_size; index++)
            {
                GetElement(index).SetBounds(m_xOffSet, 0, 50, 22);
                GetDeleteButton(index).SetBounds(m_xOffSet + 50, 0, 20, 22);
                m_xOffSet += 74;
            }
        }

        unsafe TextBox GetElement(uint index) { return (TextBox)((GCHandle)new IntPtr(*(int*)Module1.GetTextBoxVectorItem(m_dimension, index))).Target; }

        unsafe Button GetDeleteButton(uint index) { return Module1.GetButton(Module1.GetButtonVectorItem(m_deleteButtons, index)); }

        /// <summary>
        /// Joins the box texts with commas and no trimming; no elements give an empty string.
        /// </summary>
        public string GetValue()
        {
            string[] values = new string[m_size];
            for (uint index = 0; index < (uint)m_size; index++) values[index] = GetElement(index).Text;
            return string.Join(",", values);
        }

        public unsafe void RemoveElement(Button delete)
        {
            // The button is found by reference. Both controls and their handle slots are freed,
            // and the same index is erased from both vectors so they stay aligned. The rest are
            // then moved left. An unknown button changes nothing.
            for (uint index = 0; index < (uint)m_size; index++)
            {
                if (GetDeleteButton(index) != delete) continue;
                GetElement(index).Dispose();
                delete.Dispose();
                Module1.FreeTextBoxHandleSlot(Module1.GetTextBoxVectorItem(m_dimension, index));
                Module1.FreeButtonHandleSlot(Module1.GetButtonVectorItem(m_deleteButtons, index));
                Module1.EraseAt(m_dimension, (int)index);
                Module1.EraseAt(m_deleteButtons, (int)index);
                m_size--;
                PlaceElements();
                return;
            }
        }
    }

    // heads the rows of a container of numbered elements; their delete buttons come here
    partial class GUIGenerator
    {
        public void ShowCount(int count)
        {
            // The label is made on the first call; later calls only update its text.
            if (m_generateLabel == null)
            {
                m_generateLabel = new Label();
                m_generateLabel.AutoSize = true;
                Controls.Add(m_generateLabel);
            }
            // Table text 41 is a format whose {0} receives the count.
            m_generateLabel.Text = string.Format(Module1.TableText(41), count);
        }

        public void HookDeleteButton(Button delete, bool hook)
        {
            // Unhooking first keeps repeated calls from attaching the handler twice; with hook
            // false, the button ends up unhooked.
            delete.Click -= DeleteTagArrayButtonCallBack;
            if (hook) delete.Click += DeleteTagArrayButtonCallBack;
        }
    }
}
