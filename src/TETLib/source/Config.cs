/*
 * Keeps a config file as a tree of native containers and tags reached through fixed byte offsets,
 * and converts that tree to and from text. ReadConfig parses text line by line, growing the tree
 * through AddTag and AddContainer and putting unreadable lines into an error handler. WriteConfig
 * and WriteTag walk the tree back to text, first pulling each tag's current value out of its
 * editor. UpdateContainerEditor links a container to its template from templates.txt, which
 * GetTemplates reads once, may seed it with the template's tags, and gives each tag a type id and
 * an editor. FreeContainer, FreeTag and RemoveTag release the strings, handles and controls a tag
 * or container holds.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using Jet;
using TET;
using TETLib;

// The config model: a Container holds its tags in file order; a tag that names a child container points at it.
// Tag: +4 name, +8 value, +12 quoted, +16 editor type, +20 parent container, +24 editor control,
//      +28 child container, +36 delete button, +40 kind filter or file data type, +73 non-compulsory.
// Container: +4 name (the file's path for the root), +8 tags, +24 parent, +28 tree node, +32 template container,
//      +36 the tag that names it, +40 its GUIGenerator.
internal partial class Module1
{
    /// <summary>
    /// Type ids kept at tag +16; CreateTagEditor switches on them, and AddContainer marks container
    /// tags with ContainerTag.
    /// </summary>
    internal const uint StringTag = 0, KUIDTag = 1, StringKUIDTag = 2, KUIDBrowserTag = 3, FilePathTag = 4, FilePathEditTag = 5, VectorTag = 6, ComboTag = 7, ContainerTag = 8;
    /// <summary>
    /// Vertical distance between editor rows in ShowTags.
    /// </summary>
    const int RowHeight = 26;
    /// <summary>
    /// Cache filled by GetTemplates on its first call and returned afterwards.
    /// </summary>
    static unsafe Container* m_templates;

    internal static unsafe string GetText(void* item, int offset) { return TADGetPStringCStr((PString*)((nint)item + offset)); }

    /// <summary>
    /// The field holds a 32-bit GCHandle value. Zero means unset and yields null; a handle whose
    /// target is not a T makes the cast throw.
    /// </summary>
    internal static unsafe T GetHandleTarget<T>(void* item, int offset) where T : class
    {
        int handle = *(int*)((nint)item + offset);
        return handle == 0 ? null : (T)((GCHandle)new IntPtr(handle)).Target;
    }

    /// <summary>
    /// Stores the new handle's 32-bit value in the field, which keeps the target reachable by the
    /// GC until that handle is freed.
    /// </summary>
    static unsafe void SetHandleTarget(void* item, int offset, object target)
    {
        *(int*)((nint)item + offset) = (int)((IntPtr)GCHandle.Alloc(target)).ToPointer();
    }

    /// <summary>
    /// Zeroes the 112-byte tag, so every pointer and handle field starts at 0; checks such as tag
    /// +24 != 0 in UpdateContainerEditor depend on this.
    /// </summary>
    internal static unsafe GUITag* ConstructGuiTag(GUITag* tag)
    {
        return (GUITag*)ZeroNative(tag, 112);
    }

    /// <summary>
    /// Returns a zeroed 44-byte container. A null parent makes it a root. It starts with no tree
    /// node, no template, no naming tag and no generator.
    /// </summary>
    internal static unsafe Container* NewContainer(string name, Container* parent)
    {
        Container* container = (Container*)ZeroNative(operator_new(44u), 44);
        AssignPString((PString*)((nint)container + 4), name);
        *(int*)((nint)container + 24) = (int)parent;
        return container;
    }

    internal static unsafe uint GetTagCount(Container* container) { return GetTagCount((std.NativeTagList*)((nint)container + 8)); }

    /// <summary>
    /// The list stores 32-bit pointers, so the element is read as an int and cast back to a tag
    /// pointer.
    /// </summary>
    internal static unsafe GUITag* GetTagAt(Container* container, uint index) { return (GUITag*)*(int*)GetTagAt((std.NativeTagList*)((nint)container + 8), index); }

    // the tag that names the container in its parent; null for the root
    internal static unsafe Tag* GetTag(Container* container) { return (Tag*)*(int*)((nint)container + 36); }

    /// <summary>
    /// Non-null only for tags that AddContainer made, which point at their child container.
    /// </summary>
    internal static unsafe Container* GetChild(GUITag* tag) { return (Container*)*(int*)((nint)tag + 28); }

    /// <summary>
    /// The name goes through a temporary PString, which is released once CreateGuiTag has used it.
    /// The value and quoted flag are then written, and the tag is appended, so the list keeps file
    /// order. The type stays StringTag until UpdateContainerEditor or AddContainer sets it.
    /// </summary>
    internal static unsafe GUITag* AddTag(Container* container, string name, string value, bool quoted)
    {
        PString* nameString = ResetHandle((PString*)operator_new(4u));
        AssignPString(nameString, name);
        Tag* tag = CreateGuiTag((GUIContainer*)container, StringTag, container, nameString);
        ReleaseHandle(nameString);
        operator_delete(nameString);
        AssignPString((PString*)((nint)tag + 8), value);
        *(byte*)((nint)tag + 12) = quoted ? (byte)1 : (byte)0;
        PushBack((std.NativeTagList*)((nint)container + 8), (int)tag);
        return (GUITag*)tag;
    }

    /// <summary>
    /// Links the pair both ways: tag +28 points at the child and child +36 at the tag. The child's
    /// parent is the given container, and the naming tag's value stays empty.
    /// </summary>
    internal static unsafe Container* AddContainer(Container* container, string name)
    {
        GUITag* tag = AddTag(container, name, "", false);
        *(int*)((nint)tag + 16) = (int)ContainerTag;
        Container* child = NewContainer(name, container);
        *(int*)((nint)tag + 28) = (int)child;
        *(int*)((nint)child + 36) = (int)tag;
        return child;
    }

    /// <summary>
    /// Climbs the parent links at +24 to the root, whose name is the file path. A relative name
    /// such as cfg/config.txt is resolved against the current directory before its folder is taken.
    /// </summary>
    internal static unsafe string GetConfigDirectory(Container* container)
    {
        while (*(int*)((nint)container + 24) != 0) container = (Container*)*(int*)((nint)container + 24);
        return Path.GetDirectoryName(Path.GetFullPath(GetText(container, 4)));
    }

    /// <summary>
    /// Accepts kuid:U:C or kuid2:U:C:V, with or without angle brackets and surrounding spaces. The
    /// plain form gets version 0. For example, &lt;kuid2:123:45:2&gt; splits into kuid2, 123, 45
    /// and 2, giving user 123, content 45 and version 2. The user ID is signed, and content and
    /// version are unsigned. The KUID is written only when every part parses.
    /// </summary>
    internal static unsafe bool ParseKUID(string text, KUID* kuid)
    {
        string[] parts = text.Trim().TrimStart('<').TrimEnd('>').Split(':');
        bool kuid2 = parts[0] == "kuid2";
        if (parts.Length != (kuid2 ? 4 : 3) || (parts[0] != "kuid" && !kuid2)
            || !int.TryParse(parts[1], out int user) || !uint.TryParse(parts[2], out uint content))
        {
            return false;
        }
        uint version = 0;
        if (kuid2 && !uint.TryParse(parts[3], out version)) return false;
        *(int*)kuid = user;
        *(uint*)((nint)kuid + 4) = content;
        *(uint*)((nint)kuid + 8) = version;
        return true;
    }

    /// <summary>
    /// Version 0 is written in the short form, so &lt;kuid2:123:45:0&gt; comes back as
    /// &lt;kuid:123:45&gt;.
    /// </summary>
    internal static unsafe string FormatKUID(KUID* kuid)
    {
        uint version = GetKUIDVersion(kuid);
        return version == 0 ? string.Format("<kuid:{0}:{1}>", GetKUIDUserID(kuid), GetKUIDContentID(kuid))
            : string.Format("<kuid2:{0}:{1}:{2}>", GetKUIDUserID(kuid), GetKUIDContentID(kuid), version);
    }

    // Reads config text into the container: "name value" tags, "name { ... }" containers. The lines it
    // cannot read go to errors as "line N: text".
    internal static unsafe void ReadConfig(string text, Container* container, GUIErrorHandler* errors)
    {
        // Removing carriage returns lets CRLF and LF text split alike; error line numbers are the
        // index plus 1.
        string[] lines = text.Replace("\r", "").Split('\n');
        for (int index = 0; index < lines.Length; index++)
        {
            string line = lines[index].Trim();
            if (line.Length == 0) continue;
            string error = "line " + (index + 1) + ": " + line;
            // A closing brace moves back to the parent container; at the root there is nothing to
            // close, so it is reported.
            if (line == "}")
            {
                if (*(int*)((nint)container + 24) == 0) AddError(errors, error);
                else container = (Container*)*(int*)((nint)container + 24);
                continue;
            }
            // The name ends at the first space, tab or brace, so name{ gives the name name and the
            // value {.
            int space = line.IndexOfAny(new char[] { ' ', '\t', '{' });
            string name = space < 0 ? line : line.Substring(0, space);
            string value = space < 0 ? "" : line.Substring(space).Trim();
            // A container opens either with { on the same line or with a bare name followed by a
            // line holding only {. In the second case, the brace line is skipped by the index++.
            if (value == "{" || (value.Length == 0 && index + 1 < lines.Length && lines[index + 1].Trim() == "{"))
            {
                if (value.Length == 0) index++;
                container = AddContainer(container, name);
                continue;
            }
            // After the opening quote, following lines are appended with \n until a closing quote
            // turns up. For example, desc "a then b" gives "a\nb" and then the value a\nb. The
            // closing quote must be the last character; otherwise the line is reported, and the
            // index goes back to first so the borrowed lines are parsed again as lines of their
            // own.
            bool quoted = value.StartsWith("\"");
            if (quoted)
            {
                // a quoted value may go on over the next lines
                int first = index;
                while (value.IndexOf('"', 1) < 0 && index + 1 < lines.Length) value += "\n" + lines[++index].TrimEnd();
                int close = value.IndexOf('"', 1);
                if (close != value.Length - 1)
                {
                    AddError(errors, error);
                    index = first;
                    continue;
                }
                value = value.Substring(1, close - 1);
            }
            else if (value.Length == 0 || (value.StartsWith("<") && !IsKUID(value)))
            {
                AddError(errors, error);
                continue;
            }
            AddTag(container, name, value, quoted);
        }
        // Each container still open at the end gets one error, numbered with the last line and
        // naming the container from +4.
        while (*(int*)((nint)container + 24) != 0)
        {
            AddError(errors, "line " + lines.Length + ": } " + GetText(container, 4));
            container = (Container*)*(int*)((nint)container + 24);
        }
    }

    // the error list of a GUIErrorHandler (+8) holds a ListElement (a PString) for each line not read
    static unsafe void AddError(GUIErrorHandler* errors, string text)
    {
        // Each error is a PString of its own; FreeErrorHandler releases them one by one.
        PString* error = ResetHandle((PString*)operator_new(4u));
        AssignPString(error, text);
        PushBack((std.ListElementVector*)((nint)errors + 8), (int)error);
    }

    internal static unsafe string[] GetErrors(GUIErrorHandler* errors)
    {
        // The list's element array pointer sits at list +4, and each 4-byte slot holds a PString
        // pointer.
        std.ListElementVector* list = (std.ListElementVector*)((nint)errors + 8);
        string[] texts = new string[GetListCount(list)];
        for (int index = 0; index < texts.Length; index++) texts[index] = TADGetPStringCStr((PString*)*(int*)(*(int*)((nint)list + 4) + index * 4));
        return texts;
    }

    internal static unsafe GUIErrorHandler* NewErrorHandler()
    {
        // A zeroed 24-byte handler starts with an empty error list.
        return (GUIErrorHandler*)ZeroNative(operator_new(24u), 24);
    }

    internal static unsafe void FreeErrorHandler(GUIErrorHandler* errors)
    {
        // Releases each error string, then the element array, then the handler itself; the pointer
        // must not be used afterwards.
        std.ListElementVector* list = (std.ListElementVector*)((nint)errors + 8);
        for (int index = 0; index < (int)GetListCount(list); index++)
        {
            PString* error = (PString*)*(int*)(*(int*)((nint)list + 4) + index * 4);
            ReleaseHandle(error);
            operator_delete(error);
        }
        operator_delete((void*)*(int*)((nint)list + 4));
        operator_delete(errors);
    }

    static unsafe bool IsKUID(string text)
    {
        // A scratch 12-byte KUID is needed only to test whether the text parses.
        KUID* kuid = (KUID*)operator_new(12u);
        bool isKUID = ParseKUID(text, kuid);
        operator_delete(kuid);
        return isKUID;
    }

    // the config text of the container's tags and child containers, read back from their editors
    internal static unsafe string WriteConfig(Container* container, int depth)
    {
        StringBuilder text = new StringBuilder();
        for (uint index = 0; index < GetTagCount(container); index++) text.Append(WriteTag(GetTagAt(container, index), depth));
        return text.ToString();
    }

    // a tag's line, or a child container with its tags; an empty non-compulsory tag is left out
    internal static unsafe string WriteTag(GUITag* tag, int depth)
    {
        // Two spaces per depth. ReadTagFromEditor runs first, so edits made on screen are what
        // gets written.
        string indent = new string(' ', depth * 2);
        ReadTagFromEditor(tag);
        string name = GetText(tag, 4);
        string value = GetText(tag, 8);
        if (GetChild(tag) != null)
        {
            // A child container gives its name line, then braces at the same indent around its
            // tags, which are written one level deeper.
            return indent + name + "\r\n" + indent + "{\r\n" + WriteConfig(GetChild(tag), depth + 1) + indent + "}\r\n";
        }
        // Tag +73 is the non-compulsory flag that UpdateContainerEditor sets from a template's
        // optional rule.
        if (*(byte*)((nint)tag + 73) != 0 && value.Length == 0) return "";
        // Empty values and values containing whitespace or newlines are quoted, so ReadConfig
        // reads them back as one value.
        bool quoted = *(byte*)((nint)tag + 12) != 0 || value.Length == 0 || value.IndexOfAny(new char[] { ' ', '\t', '\n' }) >= 0;
        // The name is padded to 30 columns including the indent. At depth 1 this is 2 spaces plus
        // a name padded to 28, so the value starts at column 31. A longer name is not cut.
        return indent + name.PadRight(30 - indent.Length) + " " + (quoted ? "\"" + value + "\"" : value) + "\r\n";
    }

    internal static unsafe void FreeTag(GUITag* tag)
    {
        // The child container is freed first. Then the editor (+24) and delete button (+36) are
        // disposed along with their handle slots, and finally the strings at +4, +8 and +40 and
        // the tag block.
        if (GetChild(tag) != null) FreeContainer(GetChild(tag));
        foreach (int offset in new int[] { 24, 36 })
        {
            Control control = GetHandleTarget<Control>(tag, offset);
            if (control == null) continue;
            control.Dispose();
            FreeObjectHandleSlot((ObjectHandleSlot*)((nint)tag + offset));
        }
        foreach (int offset in new int[] { 4, 8, 40 }) ReleaseHandle((PString*)((nint)tag + offset));
        operator_delete(tag);
    }

    internal static unsafe void FreeContainer(Container* container)
    {
        // Frees every tag, then the tag buffer. The tree node at +28 is taken out of its TreeView
        // if it is still in one, and the generator handle slot at +40 is freed.
        for (uint index = 0; index < GetTagCount(container); index++) FreeTag(GetTagAt(container, index));
        FreeBuffer((std.NativeTagList*)((nint)container + 8));
        if (*(int*)((nint)container + 28) != 0)
        {
            TreeNode node = GetTreeNode((GcHandleCell*)((nint)container + 28));
            if (node.TreeView != null) node.Remove();
            FreeHandleSlot((GcHandleCell*)((nint)container + 28));
        }
        if (*(int*)((nint)container + 40) != 0) FreeObjectHandleSlot((ObjectHandleSlot*)((nint)container + 40));
        ReleaseHandle((PString*)((nint)container + 4));
        operator_delete(container);
    }

    // removes the tag from its container and frees it
    internal static unsafe void RemoveTag(GUITag* tag)
    {
        // The owning container comes from tag +20. The tag is erased from that container's list
        // before it is freed, so the list does not keep a pointer to freed memory.
        Container* container = (Container*)*(int*)((nint)tag + 20);
        for (int index = 0; index < (int)GetTagCount(container); index++)
        {
            if (GetTagAt(container, (uint)index) == tag) EraseAt((std.NativeTagList*)((nint)container + 8), index);
        }
        FreeTag(tag);
    }

    // the templates of each asset kind, read once from templates.txt in the bin folder
    internal static unsafe Container* GetTemplates()
    {
        // The file is read into an empty, nameless root; its parse errors are thrown away.
        if (m_templates == null)
        {
            m_templates = NewContainer("", null);
            GUIErrorHandler* errors = NewErrorHandler();
            ReadConfig(File.ReadAllText(Path.Combine(GetBinDirectory(), "templates.txt")), m_templates, errors);
            FreeErrorHandler(errors);
        }
        return m_templates;
    }

    // the tag of the given name, else the tag named "*", in a template container
    internal static unsafe GUITag* FindTag(Container* container, string name)
    {
        // An exact name match returns at once; otherwise the last * tag seen is returned. A null
        // container gives null.
        GUITag* found = null;
        for (uint index = 0; container != null && index < GetTagCount(container); index++)
        {
            GUITag* tag = GetTagAt(container, index);
            if (GetText(tag, 4) == name) return tag;
            if (GetText(tag, 4) == "*") found = tag;
        }
        return found;
    }

    // Gives the container its template and each tag its type and editor. A new container (not loading)
    // first gets the template's tags, the optional ones flagged non-compulsory, and its child containers.
    internal static unsafe void UpdateContainerEditor(Container* container, TagContainer* containerTemplate, [MarshalAs(UnmanagedType.U1)] bool loading)
    {
        // containerTemplate points at a cell holding the template pointer, which is kept at
        // container +32.
        Container* template = (Container*)*(int*)containerTemplate;
        *(int*)((nint)container + 32) = (int)template;
        // Seeding happens only when not loading. The * wildcard is skipped, and template
        // containers become empty child containers.
        for (uint index = 0; !loading && template != null && index < GetTagCount(template); index++)
        {
            GUITag* templateTag = GetTagAt(template, index);
            string[] rule = GetText(templateTag, 8).Split(',');
            if (GetText(templateTag, 4) == "*") continue;
            if (GetChild(templateTag) != null)
            {
                AddContainer(container, GetText(templateTag, 4));
                continue;
            }
            // A rule reads as type[:subtype],options. String and file values are quoted. A combo
            // starts at its first option, and a kuid type starts at <kuid:0:0>. For example,
            // combo,a,b,optional gives the value a and sets the non-compulsory flag; the check is
            // > 0 so that only an option, not the type, counts.
            bool text = rule[0] == "string" || rule[0].StartsWith("file");
            GUITag* tag = AddTag(container, GetText(templateTag, 4), rule[0] == "combo" ? rule[1] : rule[0].StartsWith("kuid") ? "<kuid:0:0>" : "", text);
            *(byte*)((nint)tag + 73) = Array.IndexOf(rule, "optional") > 0 ? (byte)1 : (byte)0;
        }
        // This pass also covers the tags just added. Tags that already have an editor at +24 are
        // skipped, so repeated calls do not rebuild them.
        for (uint index = 0; index < GetTagCount(container); index++)
        {
            GUITag* tag = GetTagAt(container, index);
            if (*(int*)((nint)tag + 24) != 0) continue;
            GUITag* templateTag = FindTag(template, GetText(tag, 4));
            // A child container gets the template's matching child, or 0, at +32 before
            // LoadGuiContainer receives the address of that cell.
            if (GetChild(tag) != null)
            {
                *(int*)((nint)GetChild(tag) + 32) = templateTag != null ? *(int*)((nint)templateTag + 28) : 0;
                LoadGuiContainer((GUIContainer*)GetChild(tag), (TagContainer*)((nint)GetChild(tag) + 32), loading);
                continue;
            }
            string[] rule = (templateTag != null ? GetText(templateTag, 8) : "").Split(',');
            string[] type = rule[0].Split(':');
            string value = GetText(tag, 8);
            // Template types come first: kuid:mesh gives KUIDBrowserTag, file:mesh gives
            // FilePathTag and file:other gives FilePathEditTag. A templated tag of another type is
            // a StringTag. Without a template, the value decides. A KUID value gives KUIDTag for a
            // tag named kuid and StringKUIDTag otherwise. An unquoted value with a comma after its
            // first character gives VectorTag.
            uint id = type[0] == "kuid" ? (type.Length > 1 ? KUIDBrowserTag : KUIDTag) : type[0] == "kuids" ? StringKUIDTag
                : type[0] == "file" ? (type[1] == "mesh" ? FilePathTag : FilePathEditTag) : type[0] == "list" ? VectorTag : type[0] == "combo" ? ComboTag
                : templateTag != null ? StringTag
                : IsKUID(value) ? (GetText(tag, 4) == "kuid" ? KUIDTag : StringKUIDTag)
                : *(byte*)((nint)tag + 12) == 0 && value.IndexOf(',') > 0 ? VectorTag : StringTag;
            *(int*)((nint)tag + 16) = (int)id;
            // The subtype after the colon, such as mesh, goes to +40; it is empty when there is
            // none.
            AssignPString((PString*)((nint)tag + 40), type.Length > 1 ? type[1] : "");
            CreateTagEditor(tag, rule);
        }
    }
}
