/*
 * Reads and writes native memory of a 32-bit layout by raw byte offsets, holding pointers as int.
 * It covers tree iterators, vectors of 4-byte elements, small strings, heap text, KUID fields and
 * the data manager. Vectors keep their first, last and end-of-storage pointers at +4, +8 and +12,
 * and PushBack, EraseAt and the clear helpers all work on that shape. NewAnsiText carries managed
 * text into native memory as a zero-terminated UTF-8 copy, which its holder frees with
 * operator_delete. LoadData fills the string table, and TableText serves it by index for the
 * forms' captions.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using Jet;
using TET;
using TETLib;

internal partial class Module1
{
    /// <summary>
    /// GetBinDirectory and TableText read through this without a null check, so it must point at a
    /// loaded manager before any form builds its captions.
    /// </summary>
    internal static unsafe DataManager* dataManager;

    // std::_Xlen
    internal static void ThrowVectorTooLong()
    {
        throw new InvalidOperationException("vector<T> too long");
    }

    // checked iterators must belong to a container
    internal static unsafe void VerifyIteratorOffset(void* iterator)
    {
        if (*(int*)iterator == 0)
        {
            _invalid_parameter_noinfo();
        }
    }

    // in-order successor in a tree whose nodes link left +0, right +4, parent +8
    static unsafe void IncrementTreeIterator(void* iterator, int nilFlagOffset)
    {
        VerifyIteratorOffset(iterator);
        // The current node sits at +4 of the iterator, and the byte at nilFlagOffset marks the
        // sentinel node, from which stepping is refused.
        int node = *(int*)((nint)iterator + 4);
        if (*(sbyte*)((nint)node + nilFlagOffset) != 0)
        {
            _invalid_parameter_noinfo();
        }
        int right = *(int*)((nint)node + 4);
        // With a real right child, the successor is that child's leftmost descendant: for R with
        // left chain R→A→B, the walk ends at B once B's left is nil.
        if (*(sbyte*)((nint)right + nilFlagOffset) == 0)
        {
            node = right;
            while (*(sbyte*)(*(int*)(nint)node + nilFlagOffset) == 0)
            {
                node = *(int*)(nint)node;
            }
        }
        else
        {
            int parent;
            // Otherwise climb while the node is its parent's right child; the parent first reached
            // from a left side is the successor, or the sentinel past the last node.
            while (*(sbyte*)((parent = *(int*)((nint)node + 8)) + nilFlagOffset) == 0 && node == *(int*)((nint)parent + 4))
            {
                node = parent;
            }
            node = parent;
        }
        *(int*)((nint)iterator + 4) = node;
    }

    /// <summary>
    /// The node layouts differ only in where the nil flag byte sits: offset 20 here, 33 for the
    /// other three.
    /// </summary>
    internal static unsafe void IncrementXIterator(std.XContainer.const_iterator* iterator) { IncrementTreeIterator(iterator, 20); }

    internal static unsafe void IncrementYIterator(std.YContainer.const_iterator* iterator) { IncrementTreeIterator(iterator, 33); }

    internal static unsafe void IncrementZIterator(std.ZContainer.const_iterator* iterator) { IncrementTreeIterator(iterator, 33); }

    internal static unsafe void IncrementAbIterator(std.AbContainer.const_iterator* iterator) { IncrementTreeIterator(iterator, 33); }

    // vector<TagContainer>::clear
    internal static unsafe void ClearTagContainers(std.NativeSubPossibilityList* vector)
    {
        // The TagContainers are stored in place, 4 bytes each, and each is destroyed with flags 0
        // so none is freed alone; the storage is kept for reuse.
        for (int current = *(int*)((nint)vector + 4); current != *(int*)((nint)vector + 8); current += 4)
        {
            DestroyTagContainer((TagContainer*)current, 0u);
        }
        *(int*)((nint)vector + 8) = *(int*)((nint)vector + 4);
    }

    // vector<ListElement*>::clear
    internal static unsafe void ClearListElements(std.ListElementVector* vector) { *(int*)((nint)vector + 8) = *(int*)((nint)vector + 4); }

    // vector<Tag*>::clear
    internal static unsafe void ClearTagList(std.NativeTagList* vector) { *(int*)((nint)vector + 8) = *(int*)((nint)vector + 4); }

    // TagContainer destructor: it only points at its template container
    internal static unsafe void DestroyTagContainer(TagContainer* container, uint flags)
    {
        *(int*)container = 0;
        if ((flags & 1u) != 0u) operator_delete(container);
    }

    // TagContainer copy constructor
    internal static unsafe TagContainer* CopyTagContainer(TagContainer* container, TagContainer* other)
    {
        *(int*)container = *(int*)other;
        return container;
    }

    // list node destructor
    internal static unsafe void DestroyListNode(std.list._Node* node, uint flags)
    {
        if ((flags & 1u) != 0u) operator_delete(node);
    }

    // std::string::c_str: the text stands in the string up to 15 characters, else behind a pointer
    internal static unsafe sbyte* StringCStr(std.basic_string* str)
    {
        // The capacity word at +24 picks the place: below 16 the buffer at +4 holds the text
        // itself, and from 16 on +4 holds a pointer to it.
        return *(uint*)((nint)str + 24) < 16u ? (sbyte*)((nint)str + 4) : (sbyte*)*(int*)((nint)str + 4);
    }

    internal static unsafe AnsiString* CopyAnsiString(AnsiString* target, AnsiString* source)
    {
        // A null text stays null; otherwise target gets a fresh buffer of its own, so the two can
        // be released apart.
        int text = *(int*)source;
        *(int*)target = text == 0 ? 0 : (int)NewAnsiText(CString((byte*)text));
        return target;
    }

    internal static unsafe void ReleaseAnsiString(AnsiString* str)
    {
        operator_delete((void*)*(int*)str);
        *(int*)str = 0;
    }

    static unsafe byte* NewAnsiText(string text)
    {
        // Encodes as UTF-8 and adds one zero byte, so "abc" takes 4 bytes with copy[3] = 0.
        byte[] bytes = Encoding.UTF8.GetBytes(text);
        byte* copy = (byte*)operator_new((uint)bytes.Length + 1u);
        Marshal.Copy(bytes, 0, (IntPtr)copy, bytes.Length);
        copy[bytes.Length] = 0;
        return copy;
    }

    // PString = text
    internal static unsafe void AssignPString(PString* target, string text)
    {
        byte* copy = NewAnsiText(text);
        AssignPString(target, (sbyte*)copy);
        operator_delete(copy);
    }

    internal static unsafe KUID* CopyConstructKUID(KUID* kuid, KUID* other)
    {
        return AssignKUID(kuid, other);
    }

    /// <summary>
    /// A KUID is three 4-byte words: user id at +0, content id at +4 and version at +8, as the
    /// getters below read them.
    /// </summary>
    internal static unsafe KUID* AssignKUID(KUID* kuid, KUID* other)
    {
        *(int*)kuid = *(int*)other;
        *(int*)((nint)kuid + 4) = *(int*)((nint)other + 4);
        *(int*)((nint)kuid + 8) = *(int*)((nint)other + 8);
        return kuid;
    }

    internal static unsafe int GetKUIDUserID(KUID* kuid) { return *(int*)kuid; }

    internal static unsafe uint GetKUIDContentID(KUID* kuid) { return *(uint*)((nint)kuid + 4); }

    internal static unsafe uint GetKUIDVersion(KUID* kuid) { return *(uint*)((nint)kuid + 8); }

    internal static unsafe GUIDataManager* ConstructGuiDataManager(GUIDataManager* manager)
    {
        // Clears 488 bytes in 4-byte steps, so the modified flag at byte 485 starts false. Program
        // later reads slot 268 as the KUID browser's handle and KUIDBrowser reads slot 272 as its
        // GUIKUIDBrowser.
        ZeroNative(manager, 488);
        foreach (int slot in new int[] { 268, 272, 280 })
        {
            *(int*)((nint)manager + slot) = (int)((IntPtr)GCHandle.Alloc(null)).ToPointer();
        }
        ResetWindowStats(GetWindowStats(manager));
        return manager;
    }

    internal static unsafe void SetBinDirectory(DataManager* manager, sbyte* binDirectory)
    {
        ReleaseAnsiString((AnsiString*)((nint)manager + 20));
        *(int*)((nint)manager + 20) = (int)NewAnsiText(new string(binDirectory));
    }

    internal static unsafe string GetBinDirectory()
    {
        return CString((byte*)*(int*)((nint)dataManager + 20));
    }

    internal static unsafe std.PStringVector* GetStrings(DataManager* manager)
    {
        return (std.PStringVector*)((nint)manager + 4);
    }

    internal static unsafe void SetModifiedState(GUIDataManager* manager, [MarshalAs(UnmanagedType.U1)] bool modified)
    {
        *(byte*)((nint)manager + 485) = modified ? (byte)1 : (byte)0;
    }

    // the string table: lines "index text" in strings.txt of the bin folder
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool LoadData(DataManager* manager, sbyte* binDirectory)
    {
        string file = Path.Combine(new string(binDirectory), "strings.txt");
        // A missing file is the only false result; a file whose lines all fail to parse still
        // returns true.
        if (!File.Exists(file))
        {
            return false;
        }
        std.PStringVector* strings = GetStrings(manager);
        DestroyElements(strings);
        foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
        {
            int space = line.IndexOf(' ');
            // Skips lines with no space, a leading space or a non-numeric index.
            if (space <= 0 || !int.TryParse(line.Substring(0, space), out int index))
            {
                continue;
            }
            // The table grows with zero entries up to the index: "71 Refresh" on a 3-entry table
            // pushes 69 zeros, then stores "Refresh" at 71. A later line with the same index
            // overwrites it.
            while (GetElementCount(strings) <= (uint)index)
            {
                PushBack(strings, 0);
            }
            AssignPString(ElementAt(strings, (uint)index), line.Substring(space + 1));
        }
        return true;
    }

    internal static unsafe void* ZeroNative(void* memory, int size)
    {
        // Callers pass multiples of 4 (488, 16), since each step writes a whole int.
        for (int offset = 0; offset < size; offset += 4)
        {
            *(int*)((nint)memory + offset) = 0;
        }
        return memory;
    }

    internal static unsafe void* NewVector() { return ZeroNative(operator_new(16u), 16); }

    // the entry of the string table at the given index
    internal static unsafe string TableText(int index)
    {
        std.PStringVector* strings = GetStrings(dataManager);
        return index < GetElementCount(strings) ? TADGetPStringCStr(ElementAt(strings, (uint)index)) : "";
    }

    // vector<4-byte element>::push_back
    internal static unsafe void PushBack(void* vector, int value)
    {
        int first = *(int*)((nint)vector + 4);
        int last = *(int*)((nint)vector + 8);
        // When the vector is full, capacity becomes count * 2 + 4 elements, so 0 grows to 4 and 4
        // to 12. The old block is deleted, so pointers into the vector go stale.
        if (last == *(int*)((nint)vector + 12))
        {
            int count = (last - first) >> 2;
            int storage = (int)operator_new((uint)(count * 2 + 4) * 4u);
            if (count > 0)
            {
                memmove_s((void*)storage, (uint)count * 4u, (void*)first, (uint)count * 4u);
            }
            operator_delete((void*)first);
            *(int*)((nint)vector + 4) = first = storage;
            *(int*)((nint)vector + 12) = storage + (count * 2 + 4) * 4;
            last = storage + count * 4;
        }
        *(int*)(nint)last = value;
        *(int*)((nint)vector + 8) = last + 4;
    }

    // vector<4-byte element>::erase of the element at the given index
    internal static unsafe void EraseAt(void* vector, int index)
    {
        int first = *(int*)((nint)vector + 4);
        int last = *(int*)((nint)vector + 8);
        int position = first + index * 4;
        // Shifts the later elements down by one: erasing index 1 of 5 moves elements 2 to 4 into 1
        // to 3. The index must be below the count, since nothing here checks it.
        memmove_s((void*)position, (uint)(last - position), (void*)(position + 4), (uint)(last - position - 4));
        *(int*)((nint)vector + 8) = last - 4;
    }
}
