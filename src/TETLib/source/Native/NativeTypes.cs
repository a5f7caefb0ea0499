/*
 * Gives each native type a fixed byte size and nothing else: none declares a field, so the code
 * reaches members by adding byte offsets to a pointer and reading a word, as in
 * GetConfigDirectory((Container*)*(int*)((nint)m_parent + 20)). Because these structs are empty,
 * sizeof and a pointer step of each equal its declared Size. The std types mirror container
 * headers, iterators and tree nodes whose links are read the same way. Pointers kept inside these
 * blocks are read back through int, which holds because operator_new serves every block from an
 * arena that ends below 2 GiB.
 */
using System.Runtime.InteropServices;

// The native structs that the code reaches through pointers, with the sizes of the
// 32-bit layout it was written for (4-byte pointers, see the offsets in Module1).

[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct GcHandleCell { }
/// <summary>
/// Each of these 4-byte types is one 32-bit word that the code reads or writes as *(int*)p;
/// stepping a pointer of such a type moves 4 bytes, so an array of them is walked word by word.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct TreeViewHandleSlot { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct PanelHandleSlot { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct ObjectHandleSlot { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct StringHandle { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct ButtonHandleSlot { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct WindowHandleSlot { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct LabelHandleSlot { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct TextBoxHandleSlot { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct GoHandleSlot { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct GpHandleSlot { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct GrHandleSlot { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct GsHandleSlot { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct ac { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct ad { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct ae { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct af { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct eq { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct es { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct HWND__ { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct AnsiString { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct TagContainer { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct ComboElement { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct NativeNoOpValue { }
[StructLayout(LayoutKind.Sequential, Size = 88)] internal struct CXDialogTemplate { }
[StructLayout(LayoutKind.Sequential, Size = 96)] internal struct MeshData { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct TrainzGeometryBaseResource { }
[StructLayout(LayoutKind.Sequential, Size = 112)] internal struct TrainzIndexedMeshResource { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct TrainzIndexedMeshDefinition
{
    /// <summary>
    /// Nesting only scopes the name: the 52-byte attachment point adds nothing to the 4 bytes of
    /// its enclosing type, which holds no attachment point itself.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 52)] internal struct GenericAttachmentPoint { }
}

// user, content, version
[StructLayout(LayoutKind.Sequential, Size = 12)] internal struct KUID { }

namespace Jet
{
    /// <summary>
    /// A PString's word is the address of its cache node, or 0 when the string is empty; for 0,
    /// TADGetPStringCStr returns "" and InternCachedString returns 0 without a lookup.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct PString { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct GuiTagSlot { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct ContainerSlot { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct JetColumnInfo { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct Particle { }
    /// <summary>
    /// The cache's 8 bytes match operator_new(8u) in Module1's static constructor, which sets the
    /// count at +4 to 0; that request becomes a 32-byte block, (8 + 15) &amp; ~15 = 16 plus the
    /// 16-byte size header. Node's 24 bytes end where its text begins, so AddCachedString allocates
    /// 25 plus the text's UTF-8 length: for "abc" that is 28 bytes, a 48-byte block.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct PStringCache
    {
        // +16 reference count, +24 the NUL-terminated text
        [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct Node { }
    }
}

namespace TETLib
{
    // the offsets of a tag and a container are listed in src/TETLib/source/Config.cs
    [StructLayout(LayoutKind.Sequential, Size = 112)] internal struct Tag { }
    /// <summary>
    /// The GUI reaches a container through the word at +20 of its m_parent, as in
    /// GetConfigDirectory((TETLib.Container*)*(int*)((nint)this.m_parent + 20)); the GUIContainer
    /// below declares the same 44 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 44)] internal struct Container { }
    // an error of a GUIErrorHandler (+8 its list): a PString
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct ListElement { }
    /// <summary>
    /// Same 488 bytes as GUIDataManager, whose listed offsets run up to +485, inside that size.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 488)] internal struct DataManager { }
}

namespace TET
{
    [StructLayout(LayoutKind.Sequential, Size = 112)] internal struct GUITag { }
    [StructLayout(LayoutKind.Sequential, Size = 184)] internal struct WindowStats { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct GUIErrorHandler { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct TetHandleSlot { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct eo { }

    /// <summary>
    /// Unlike the other structs here it carries a method; having no fields, a GUIContainer value
    /// holds no data, so what it passes on is its address.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 44)]
    internal unsafe struct GUIContainer
    {
        /// <summary>
        /// fixed (&amp;this) takes the address of the struct the call is made on, so a call through
        /// a GUIContainer* hands Module1.RemoveButtonCallback the native block itself along with
        /// the button.
        /// </summary>
        public void DeleteElementArray(System.Windows.Forms.Button button) { fixed (GUIContainer* c = &this) Module1.RemoveButtonCallback(c, button); }
    }

    // +4 string table, +20 bin directory, +268 KUIDBrowser, +272 the GUIKUIDBrowser that asked,
    // +280 InputBox, +284 selection list, +300 window stats, +485 modified
    [StructLayout(LayoutKind.Sequential, Size = 488)] internal struct GUIDataManager { }
}

namespace std
{
    /// <summary>
    /// The std container headers here each take 16 bytes, four 4-byte words, and the iterators
    /// below take 8, two words.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 16)] internal struct NativeTagList { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] internal struct PStringVector { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] internal struct ContainerVector { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] internal struct ComboVector { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] internal struct GuiTagVector { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] internal struct FloatVector { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] internal struct NativeSubPossibilityList { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] internal struct StringVector { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] internal struct TextBoxVector { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] internal struct ButtonVector { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] internal struct AnsiStringVector { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] internal struct ListElementVector { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] internal struct AttachmentPointVector { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct PStringIterator { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct TagIterator { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct TextBoxIterator { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct ComboIterator { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct ContainerIterator { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct IteratorBaseHolder { }
    [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct NativeKindMap { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct PStringSlot { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct PStringValue { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct PStringRefValue { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct ContainerValue { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct ComboValue { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct ee { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct ListNodeAllocator { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct ListNodePointerAllocator { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct PStringComparer { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct ContainerLessComparer { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct StringHandleAllocator { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct TextBoxHandleAllocator { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct ButtonHandleAllocator { }
    // std::string: +4 buffer or first chars, +20 size, +24 capacity
    [StructLayout(LayoutKind.Sequential, Size = 28)] internal struct basic_string { }
    [StructLayout(LayoutKind.Sequential, Size = 40)] internal struct logic_error { }
    /// <summary>
    /// With no StructLayout these tag types get the runtime's 1-byte size for an empty struct; they
    /// are used as types only and hold no data.
    /// </summary>
    internal struct forward_iterator_tag { }
    internal struct _Nonscalar_ptr_iterator_tag { }
    internal struct _Range_checked_iterator_tag { }
    internal struct _Different_checked_iterator_base_type_tag { }

    // trees: +4 head node; iterators: +0 owner, +4 node
    [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct XContainer
    {
        [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct iterator { }
        [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct const_iterator { }
    }
    /// <summary>
    /// The Y, Z and Ab trees share X's 12-byte header and 8-byte iterators; only their nodes
    /// differ, 36 bytes against X's 24.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct YContainer
    {
        [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct iterator { }
        [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct const_iterator { }
    }
    [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct ZContainer
    {
        [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct iterator { }
        [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct const_iterator { }
    }
    [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct AbContainer
    {
        [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct iterator { }
        [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct const_iterator { }
    }
    // left +0, right +4, parent +8; X: flag +20, value +21; Y, Z, Ab: colour +32, flag +33
    internal struct XTreeBase { [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct _Node { } }
    /// <summary>
    /// In the 36-byte nodes the three links take +0 to +11 and colour and flag sit at +32 and +33,
    /// so +12 to +31 is a 20-byte stretch between them, and +34 to +35 remain within the 36.
    /// </summary>
    internal struct YTreeBase { [StructLayout(LayoutKind.Sequential, Size = 36)] internal struct _Node { } }
    internal struct ZTreeBase { [StructLayout(LayoutKind.Sequential, Size = 36)] internal struct _Node { } }
    internal struct AbTreeBase { [StructLayout(LayoutKind.Sequential, Size = 36)] internal struct _Node { } }
    internal struct NameTree { [StructLayout(LayoutKind.Sequential, Size = 20)] internal struct _Node { } }
    internal struct ContainerTree { [StructLayout(LayoutKind.Sequential, Size = 20)] internal struct _Node { } }
    internal struct PStringTree { [StructLayout(LayoutKind.Sequential, Size = 20)] internal struct _Node { } }
    internal struct TagNameTree { [StructLayout(LayoutKind.Sequential, Size = 20)] internal struct _Node { } }
    internal struct list { [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct _Node { } }
}
