/*
 * Helpers that work on native vector records, cached string handles and GC handle slots through
 * raw 32-bit pointer arithmetic, with every address stored and computed as an int. Each vector
 * record keeps three words at offsets 4, 8 and 12: the start of storage, one past the last
 * element, and one past the allocated capacity. Counts are therefore (last - start) divided by the
 * element size, and a zero start means an empty, unallocated vector. The allocation helpers fill
 * those words, and the copy-assign helpers reuse, extend or replace the target's storage by
 * comparing the source count with the target's size and capacity. The release helpers free storage
 * and zero all three words, and string handles are released through the shared stringCache.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using std;

internal partial class Module1
{
    /// <summary>
    /// Frees the storage block at offset 4 without touching the elements it holds. It then zeroes
    /// start, last and capacity end so the record reads as empty, and a second call skips the
    /// delete and only zeroes again.
    /// </summary>
    internal static unsafe void ResetBuffer(NativeTagList* list)
    {
        uint first = (uint)(*(int*)((IntPtr)list + 4));
        if (first != 0U)
        {
            operator_delete((void*)first);
        }
        *(int*)((IntPtr)list + 4) = 0;
        *(int*)((IntPtr)list + 8) = 0;
        *(int*)((IntPtr)list + 12) = 0;
    }

    /// <summary>
    /// Delegates entirely to DestroyElements, so every string handle is released before the storage
    /// is freed.
    /// </summary>
    internal static unsafe void DestroyList(PStringVector* record)
    {
        DestroyElements(record);
    }

    /// <summary>
    /// Returns the address of the slot at position, after a bounds check against the live count.
    /// </summary>
    internal static unsafe Jet.PString* ElementAt(PStringVector* record, uint position)
    {
        uint first = (uint)(*(int*)((IntPtr)record + 4));
        // The compare is unsigned and uses (last - start) >> 2, so for 3 elements positions 0 to 2
        // pass and 3 goes to _invalid_parameter_noinfo. A zero start goes there for any position.
        if (first == 0U || position >= (uint)(*(int*)((IntPtr)record + 8) - (int)first >> 2))
        {
            _invalid_parameter_noinfo();
        }
        // The address is start + position * 4; for start 1000 and position 2 the result is 1008.
        return (Jet.PString*)((int)(position * 4U) + *(int*)((IntPtr)record + 4));
    }

    /// <summary>
    /// Resets the record, then for a nonzero capacity allocates room for that many four-byte slots
    /// with last equal to start, so the vector is empty but has capacity.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AllocateBuffer(NativeTagList* list, uint capacity)
    {
        *(int*)((IntPtr)list + 4) = 0;
        *(int*)((IntPtr)list + 8) = 0;
        *(int*)((IntPtr)list + 12) = 0;
        // With zero capacity nothing is allocated, all three words stay zero and false tells the
        // caller not to copy into the record.
        if (capacity == 0U)
        {
            return false;
        }
        // 1073741823 is the largest count whose byte size capacity * 4 still fits in 32 bits;
        // 1073741824 * 4 would wrap to 0 and allocate too little.
        if (capacity > 1073741823U)
        {
            ThrowVectorTooLong();
        }
        // The slots are left uninitialized. The end word becomes start + capacity * 4, so capacity
        // 5 at start 2000 gives an end of 2020.
        TETLib.Tag** storage = (TETLib.Tag**)operator_new(capacity * 4U);
        *(int*)((IntPtr)list + 4) = (int)storage;
        *(int*)((IntPtr)list + 8) = (int)storage;
        *(int*)((IntPtr)list + 12) = (int)capacity * 4 + (int)storage;
        return true;
    }

    /// <summary>
    /// Same steps as ResetBuffer: the block is freed without per-element cleanup and the three
    /// words are zeroed.
    /// </summary>
    internal static unsafe void FreeBuffer(NativeTagList* list)
    {
        uint first = (uint)(*(int*)((IntPtr)list + 4));
        if (first != 0U)
        {
            operator_delete((void*)first);
        }
        *(int*)((IntPtr)list + 4) = 0;
        *(int*)((IntPtr)list + 8) = 0;
        *(int*)((IntPtr)list + 12) = 0;
    }

    /// <summary>
    /// In C# subtraction binds tighter than the shift, so the count is (last - start) &gt;&gt; 2;
    /// start 1000 and last 1012 give 3. A zero start yields 0 without reading last.
    /// </summary>
    internal static unsafe uint GetElementCount(PStringVector* record)
    {
        uint first = (uint)(*(int*)((IntPtr)record + 4));
        int count;
        if (first == 0U)
        {
            count = 0;
        }
        else
        {
            count = *(int*)((IntPtr)record + 8) - (int)first >> 2;
        }
        return (uint)count;
    }

    /// <summary>
    /// Releases each string handle in [start, last) through the cache, frees the storage block,
    /// then zeroes all three words so the record is empty even when it had no storage.
    /// </summary>
    internal static unsafe void DestroyElements(PStringVector* record)
    {
        uint first = (uint)(*(int*)((IntPtr)record + 4));
        if (first != 0U)
        {
            Jet.PString* last = (Jet.PString*)(*(int*)((IntPtr)record + 8));
            Jet.PString* current = (Jet.PString*)first;
            if (current != last)
            {
                do
                {
                    uint handle = (uint)(*(int*)current);
                    // Both the handle and the cache pointer held in stringCache must be nonzero.
                    // Zero handles, and every handle while no cache is in place, are skipped
                    // rather than released.
                    if (handle != 0U && *(int*)stringCache != 0)
                    {
                        ReleaseCachedString((Jet.PStringCache*)*(int*)stringCache, (Jet.PStringCache.Node*)handle);
                    }
                    current = (Jet.PString*)((IntPtr)current + 4);
                }
                while (current != last);
            }
            Jet.PString* storage = (Jet.PString*)(*(int*)((IntPtr)record + 4));
            if (storage != null)
            {
                operator_delete((void*)storage);
            }
        }
        *(int*)((IntPtr)record + 4) = 0;
        *(int*)((IntPtr)record + 8) = 0;
        *(int*)((IntPtr)record + 12) = 0;
    }

    /// <summary>
    /// Releases the handles in [first, last) but neither frees storage nor moves the record's last
    /// word. The caller has to adjust the vector end itself, and first equal to last does nothing.
    /// </summary>
    internal static unsafe void DestroyRange(PStringVector* record, Jet.PString* first, Jet.PString* last)
    {
        Jet.PString* current = first;
        if (first != last)
        {
            do
            {
                uint handle = (uint)(*(int*)current);
                if (handle != 0U && *(int*)stringCache != 0)
                {
                    ReleaseCachedString((Jet.PStringCache*)*(int*)stringCache, (Jet.PStringCache.Node*)handle);
                }
                current = (Jet.PString*)((IntPtr)current + 4);
            } while (current != last);
        }
    }

    /// <summary>
    /// Frees the storage and zeroes the three words without visiting the elements, the same steps
    /// as ResetBuffer.
    /// </summary>
    internal static unsafe void ReleaseVector(ContainerVector* buffer)
    {
        uint first = (uint)(*(int*)((IntPtr)buffer + 4));
        if (first != 0U)
        {
            operator_delete((void*)first);
        }
        *(int*)((IntPtr)buffer + 4) = 0;
        *(int*)((IntPtr)buffer + 8) = 0;
        *(int*)((IntPtr)buffer + 12) = 0;
    }

    /// <summary>
    /// Same free-and-zero sequence as ResetBuffer, with no per-element step.
    /// </summary>
    internal static unsafe void ReleaseNodes(ComboVector* vector)
    {
        uint first = (uint)(*(int*)((IntPtr)vector + 4));
        if (first != 0U)
        {
            operator_delete((void*)first);
        }
        *(int*)((IntPtr)vector + 4) = 0;
        *(int*)((IntPtr)vector + 8) = 0;
        *(int*)((IntPtr)vector + 12) = 0;
    }

    /// <summary>
    /// Releases the single handle stored at pointer under the same nonzero checks as
    /// DestroyElements. The memory holding the handle is not freed and the handle value is not
    /// cleared.
    /// </summary>
    internal static unsafe void DeallocatePointer(PStringSlot* slot, Jet.PString* pointer)
    {
        uint handle = (uint)(*(int*)pointer);
        if (handle != 0U && *(int*)stringCache != 0)
        {
            ReleaseCachedString((Jet.PStringCache*)*(int*)stringCache, (Jet.PStringCache.Node*)handle);
        }
    }

    /// <summary>
    /// Returns the C string of the string object that begins 12 bytes into the error object.
    /// </summary>
    internal static unsafe sbyte* GetErrorMessage(std.logic_error* error)
    {
        return StringCStr((std.basic_string*)((IntPtr)error + 12));
    }

    /// <summary>
    /// Forwards the byte count to operator_new and returns its block.
    /// </summary>
    internal static unsafe void* AllocateMemory(uint size)
    {
        return operator_new(size);
    }

    /// <summary>
    /// A zero handle gives a null pointer; otherwise the data starts 24 bytes into the cache node,
    /// so a node at 4096 yields 4120.
    /// </summary>
    internal static unsafe sbyte* GetDataPointer(Jet.PString* str)
    {
        uint node = (uint)(*(int*)str);
        uint result = 0U;
        if (node != 0U)
        {
            result = node + 24U;
        }
        return (sbyte*)result;
    }

    /// <summary>
    /// Zeroes the handle without releasing whatever it held, so it suits only a slot that does not
    /// yet own a node.
    /// </summary>
    internal static unsafe Jet.PString* ResetHandle(Jet.PString* str)
    {
        *(int*)str = 0;
        return str;
    }

    /// <summary>
    /// Releases the node but leaves the handle value in place, so the slot still names the released
    /// node afterwards.
    /// </summary>
    internal static unsafe void ReleaseHandle(Jet.PString* str)
    {
        uint node = (uint)(*(int*)str);
        if (node != 0U && *(int*)stringCache != 0)
        {
            ReleaseCachedString((Jet.PStringCache*)*(int*)stringCache, (Jet.PStringCache.Node*)node);
        }
    }

    /// <summary>
    /// Same computation as GetDataPointer: a zero handle gives null, otherwise the node address
    /// plus 24.
    /// </summary>
    internal static unsafe sbyte* GetDataAddress(Jet.PString* str)
    {
        uint node = (uint)(*(int*)str);
        uint result = 0U;
        if (node != 0U)
        {
            result = node + 24U;
        }
        return (sbyte*)result;
    }

    /// <summary>
    /// Null pointers are ignored; anything else goes to operator_delete.
    /// </summary>
    internal static unsafe void @delete(void* memory)
    {
        if (memory != null)
        {
            operator_delete(memory);
        }
    }

    /// <summary>
    /// Overwrites the handle with the node AddCachedString returns for newString without releasing
    /// the previous node. Unlike the release paths, it reads the cache pointer without a zero
    /// check.
    /// </summary>
    internal static unsafe Jet.PString* AssignFromString(Jet.PString* str, sbyte* newString)
    {
        *(int*)str = (int)AddCachedString((Jet.PStringCache*)*(int*)stringCache, (byte*)newString);
        return str;
    }

    /// <summary>
    /// Makes str share otherString's node. The counters at offset 16 of the node and offset 4 of
    /// the cache are raised under the cache lock, then str's old node is released, and then the new
    /// node pointer is stored.
    /// </summary>
    internal static unsafe Jet.PString* AssignShared(Jet.PString* str, Jet.PString* otherString)
    {
        uint current = (uint)(*(int*)str);
        Jet.PStringCache.Node* node = (Jet.PStringCache.Node*)(*(int*)otherString);
        Jet.PStringCache* cache = (Jet.PStringCache*)(*(int*)stringCache);
        // The increment runs before the release, so when both handles already hold the same node
        // its counter goes up before the release runs on it. A zero source leaves str zero after
        // releasing its old node.
        if (node != null)
        {
            LockStringCache(cache);
            *(int*)((IntPtr)node + 16) += 1;
            *(int*)((IntPtr)cache + 4) += 1;
            UnlockStringCache(cache);
        }
        // A zero old handle has nothing to release.
        if (current != 0U)
        {
            ReleaseCachedString((Jet.PStringCache*)*(int*)stringCache, (Jet.PStringCache.Node*)current);
        }
        *(int*)str = (int)node;
        return str;
    }

    /// <summary>
    /// Like AssignShared, but no previous node is released, so the destination is treated as not
    /// yet owning one. A zero source simply stores zero.
    /// </summary>
    [SpecialName]
    internal static unsafe Jet.PString* CopyReference(Jet.PString* str, Jet.PString* otherString)
    {
        Jet.PStringCache.Node* node = (Jet.PStringCache.Node*)(*(int*)otherString);
        Jet.PStringCache* cache = (Jet.PStringCache*)(*(int*)stringCache);
        if (node != null)
        {
            LockStringCache(cache);
            *(int*)((IntPtr)node + 16) += 1;
            *(int*)((IntPtr)cache + 4) += 1;
            UnlockStringCache(cache);
        }
        *(int*)str = (int)node;
        return str;
    }

    /// <summary>
    /// Forwards to the ANSI MessageBoxA with the same arguments and returns its result.
    /// </summary>
    internal static unsafe int MessageBox(HWND__* hWnd, sbyte* lpText, sbyte* lpCaption, uint uType)
    {
        return MessageBoxA(hWnd, lpText, lpCaption, uType);
    }

    internal static unsafe void ProcessGeometry(TrainzGeometryBaseResource* resource, Jet.Particle* dest)
    {
    }

    /// <summary>
    /// Returns null for every resource.
    /// </summary>
    internal static unsafe Jet.Particle* GetGeometryParticle(TrainzGeometryBaseResource* resource)
    {
        return null;
    }

    /// <summary>
    /// Reads the pointer stored 108 bytes into the resource; resource is dereferenced without a
    /// null check.
    /// </summary>
    internal static unsafe TrainzIndexedMeshDefinition* GetMeshDefinition(TrainzIndexedMeshResource* resource)
    {
        return (TrainzIndexedMeshDefinition*)(*(int*)((IntPtr)resource + 108));
    }

    /// <summary>
    /// The slot holds a GCHandle value as an int. It is converted back, freed, and the slot zeroed;
    /// a zero slot makes the conversion throw InvalidOperationException.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe void ReleaseObjectHandle(ae* slot)
    {
        IntPtr pointer = new IntPtr(*(int*)slot);
        GCHandle gcHandle = (GCHandle)pointer;
        gcHandle.Free();
        *(int*)slot = 0;
    }

    /// <summary>
    /// Ignores the comparer and compares the two handle values through AreHandlesEqual.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AreStringsEqual(std.PStringComparer* comparer, Jet.PString* left, Jet.PString* right)
    {
        return AreHandlesEqual(left, right);
    }

    internal static unsafe NativeNoOpValue* Identity(NativeNoOpValue* value)
    {
        return value;
    }

    internal static unsafe std.ee* ResetPointer(std.ee* pointer)
    {
        *(int*)pointer = 0;
        return pointer;
    }

    /// <summary>
    /// Returns value unchanged; other is not read.
    /// </summary>
    [SpecialName]
    internal static unsafe NativeNoOpValue* CopyAssign(NativeNoOpValue* value, NativeNoOpValue* other)
    {
        return value;
    }

    /// <summary>
    /// Frees the node memory when it is non-null; the count argument does not change what is freed.
    /// </summary>
    internal static unsafe void DeallocateNode(std.ListNodeAllocator* allocator, std.list._Node* node, uint count)
    {
        if (node != null)
        {
            operator_delete((void*)node);
        }
    }

    internal static unsafe void ReleaseNodeReference(std.ListNodePointerAllocator* allocator, std.list._Node** node)
    {
    }

    /// <summary>
    /// Returns the same fixed count whatever value is passed.
    /// </summary>
    internal static unsafe uint GetMaxSize(NativeNoOpValue* value)
    {
        return 536870911U;
    }

    /// <summary>
    /// Calls DestroyListNode on the node with a zero second argument.
    /// </summary>
    internal static unsafe void DestroyNode(std.ListNodeAllocator* allocator, std.list._Node* node)
    {
        DestroyListNode(node, 0U);
    }

    /// <summary>
    /// The write happens only when the destination is non-null, and value is dereferenced only in
    /// that case.
    /// </summary>
    internal static unsafe void AssignNodePointer(std.ListNodePointerAllocator* allocator, std.list._Node** node, std.list._Node** value)
    {
        if (node != null)
        {
            *(int*)node = *(int*)value;
        }
    }

    /// <summary>
    /// Compares node pointers, not text. Two handles are equal only when they refer to the same
    /// node or are both zero.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AreHandlesEqual(Jet.PString* str, Jet.PString* otherString)
    {
        return *(int*)str == *(int*)otherString;
    }

    /// <summary>
    /// Copy-assigns elementList into the vector that starts 8 bytes into the handler, using
    /// CopyListElements.
    /// </summary>
    internal static unsafe void CopyElementList(TET.GUIErrorHandler* handler, std.ListElementVector* elementList)
    {
        CopyListElements((std.ListElementVector*)((IntPtr)handler + 8), elementList);
    }

    /// <summary>
    /// Stores the flag as a one-byte bool at offset 4 of the handler.
    /// </summary>
    internal static unsafe void SetShowMessage(TET.GUIErrorHandler* handler, [MarshalAs(UnmanagedType.U1)] bool showMessage)
    {
        *(bool*)((IntPtr)handler + 4) = showMessage;
    }

    /// <summary>
    /// Same convert, free and zero steps as ReleaseObjectHandle.
    /// </summary>
    internal static unsafe void ReleaseEoHandle(TET.eo* slot)
    {
        IntPtr pointer = new IntPtr(*(int*)slot);
        GCHandle gcHandle = (GCHandle)pointer;
        gcHandle.Free();
        *(int*)slot = 0;
    }

    /// <summary>
    /// Builds an eight-byte iterator holding the list address in its first word and the start
    /// pointer in its second. The iterator is zeroed first, and a start above last is passed to
    /// _invalid_parameter_noinfo.
    /// </summary>
    internal static unsafe TagIterator* BeginIterator(NativeTagList* list, TagIterator* iterator)
    {
        TETLib.Tag** first = (TETLib.Tag**)(*(int*)((IntPtr)list + 4));
        *(int*)iterator = 0;
        if ((uint)first > (uint)(*(int*)((IntPtr)list + 8)))
        {
            _invalid_parameter_noinfo();
        }
        *(int*)iterator = (int)list;
        *(int*)((IntPtr)iterator + 4) = (int)first;
        return iterator;
    }

    /// <summary>
    /// Same as BeginIterator but stores the last pointer, giving the one-past-end position under
    /// the same start-not-above-last check.
    /// </summary>
    internal static unsafe TagIterator* EndIterator(NativeTagList* list, TagIterator* iterator)
    {
        TETLib.Tag** last = (TETLib.Tag**)(*(int*)((IntPtr)list + 8));
        *(int*)iterator = 0;
        if ((uint)(*(int*)((IntPtr)list + 4)) > (uint)last)
        {
            _invalid_parameter_noinfo();
        }
        *(int*)iterator = (int)list;
        *(int*)((IntPtr)iterator + 4) = (int)last;
        return iterator;
    }

    /// <summary>
    /// Same count formula as GetElementCount, applied to tag pointer slots.
    /// </summary>
    internal static unsafe uint GetTagCount(NativeTagList* list)
    {
        uint first = (uint)(*(int*)((IntPtr)list + 4));
        int count;
        if (first == 0U)
        {
            count = 0;
        }
        else
        {
            count = *(int*)((IntPtr)list + 8) - (int)first >> 2;
        }
        return (uint)count;
    }

    /// <summary>
    /// Same bounds check and start + position * 4 address as ElementAt.
    /// </summary>
    internal static unsafe TETLib.Tag** GetTagAt(NativeTagList* list, uint position)
    {
        uint first = (uint)(*(int*)((IntPtr)list + 4));
        if (first == 0U || position >= (uint)(*(int*)((IntPtr)list + 8) - (int)first >> 2))
        {
            _invalid_parameter_noinfo();
        }
        return (TETLib.Tag**)((int)(position * 4U) + *(int*)((IntPtr)list + 4));
    }

    /// <summary>
    /// Same convert, free and zero steps as ReleaseObjectHandle.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe void ReleaseAfHandle(af* slot)
    {
        IntPtr pointer = new IntPtr(*(int*)slot);
        GCHandle gcHandle = (GCHandle)pointer;
        gcHandle.Free();
        *(int*)slot = 0;
    }

    /// <summary>
    /// Copy-assigns source into target, picking a path by comparing the source count with the
    /// target's size and capacity. Self-assignment returns target untouched.
    /// </summary>
    internal static unsafe NativeSubPossibilityList* CopyContainer(NativeSubPossibilityList* target, NativeSubPossibilityList* source)
    {
        if (target != source)
        {
            uint sourceFirst = (uint)(*(int*)((IntPtr)source + 4));
            int sourceLast = 0;
            int count = 0;
            if (sourceFirst != 0U)
            {
                sourceLast = *(int*)((IntPtr)source + 8);
                count = (sourceLast - (int)sourceFirst) >> 2;
            }
            // An empty source clears the target through ClearTagContainers and keeps nothing from
            // the copy paths.
            if (count == 0)
            {
                ClearTagContainers(target);
                return target;
            }
            uint first = (uint)(*(int*)((IntPtr)target + 4));
            int size;
            if (first == 0U)
            {
                size = 0;
            }
            else
            {
                size = *(int*)((IntPtr)target + 8) - (int)first >> 2;
            }
            // When enough live elements exist, the first count are overwritten and the leftovers
            // from the new end to the old end are destroyed. last then becomes start + count * 4:
            // with size 5 and count 3, slots 3 and 4 are destroyed and last is start + 12.
            if ((uint)count <= (uint)size)
            {
                TagContainer* newLast = CopyContainerRange((TagContainer*)sourceFirst, (TagContainer*)sourceLast, (TagContainer*)first);
                TagContainer* oldLast = (TagContainer*)(*(int*)((IntPtr)target + 8));
                TagContainer* current = newLast;
                if (current != oldLast)
                {
                    do
                    {
                        DestroyTagContainer(current, 0U);
                        current = (TagContainer*)((IntPtr)current + 4);
                    }
                    while (current != oldLast);
                }
                uint copiedFirst = (uint)(*(int*)((IntPtr)source + 4));
                int copiedCount;
                if (copiedFirst == 0U)
                {
                    copiedCount = 0;
                }
                else
                {
                    copiedCount = *(int*)((IntPtr)source + 8) - (int)copiedFirst >> 2;
                }
                *(int*)((IntPtr)target + 8) = copiedCount * 4 + *(int*)((IntPtr)target + 4);
                return target;
            }
            int capacity;
            if (first == 0U)
            {
                capacity = 0;
            }
            else
            {
                capacity = *(int*)((IntPtr)target + 12) - (int)first >> 2;
            }
            // When the capacity suffices, the first size source elements overwrite the live ones
            // and the rest are copied into the spare slots after the old last. With size 2,
            // capacity 4 and count 3, middle is sourceFirst + 8 and one element is added, leaving
            // last at start + 12.
            if ((uint)count <= (uint)capacity)
            {
                TagContainer* middle = (TagContainer*)(GetContainerCount(target) * 4U + sourceFirst);
                CopyContainerRange((TagContainer*)sourceFirst, middle, (TagContainer*)first);
                *(int*)((IntPtr)target + 8) = (int)CopyContainerRange(middle, (TagContainer*)(*(int*)((IntPtr)source + 8)), (TagContainer*)(*(int*)((IntPtr)target + 8)));
                return target;
            }
            // When the capacity is too small, every live element is destroyed and the old block
            // freed before fresh storage is allocated.
            if (first != 0U)
            {
                TagContainer* last = (TagContainer*)(*(int*)((IntPtr)target + 8));
                TagContainer* current = (TagContainer*)first;
                if (current != last)
                {
                    do
                    {
                        DestroyTagContainer(current, 0U);
                        current = (TagContainer*)((IntPtr)current + 4);
                    }
                    while (current != last);
                }
                TagContainer* storage = (TagContainer*)(*(int*)((IntPtr)target + 4));
                if (storage != null)
                {
                    operator_delete((void*)storage);
                }
            }
            // AllocateContainer zeroes the three words before allocating exactly the source count,
            // so the freed block is no longer referenced. last is set to the end
            // CopyContainerRange returns.
            if (AllocateContainer(target, GetContainerCount(source)))
            {
                *(int*)((IntPtr)target + 8) = (int)CopyContainerRange((TagContainer*)(*(int*)((IntPtr)source + 4)), (TagContainer*)(*(int*)((IntPtr)source + 8)), (TagContainer*)(*(int*)((IntPtr)target + 4)));
            }
        }
        return target;
    }

    /// <summary>
    /// Count of four-byte container slots, (last - start) &gt;&gt; 2, or 0 when start is zero.
    /// </summary>
    internal static unsafe uint GetContainerCount(NativeSubPossibilityList* list)
    {
        uint first = (uint)(*(int*)((IntPtr)list + 4));
        int count;
        if (first == 0U)
        {
            count = 0;
        }
        else
        {
            count = *(int*)((IntPtr)list + 8) - (int)first >> 2;
        }
        return (uint)count;
    }

    /// <summary>
    /// Same bounds check and start + position * 4 address as ElementAt.
    /// </summary>
    internal static unsafe TagContainer* GetContainerAt(NativeSubPossibilityList* list, uint position)
    {
        uint first = (uint)(*(int*)((IntPtr)list + 4));
        if (first == 0U || position >= (uint)(*(int*)((IntPtr)list + 8) - (int)first >> 2))
        {
            _invalid_parameter_noinfo();
        }
        return (TagContainer*)((int)(position * 4U) + *(int*)((IntPtr)list + 4));
    }

    /// <summary>
    /// Count of four-byte slots, (last - start) &gt;&gt; 2, or 0 when start is zero.
    /// </summary>
    internal static unsafe uint GetVectorSize(ContainerVector* buffer)
    {
        uint first = (uint)(*(int*)((IntPtr)buffer + 4));
        int count;
        if (first == 0U)
        {
            count = 0;
        }
        else
        {
            count = *(int*)((IntPtr)buffer + 8) - (int)first >> 2;
        }
        return (uint)count;
    }

    /// <summary>
    /// Allocates a normal GCHandle for the tree view and stores its value in the slot as an int.
    /// This keeps the object reachable until a release helper frees the handle.
    /// </summary>
    internal static unsafe TreeViewHandleSlot* AllocateTreeViewHandle(TreeViewHandleSlot* slot, TreeView t)
    {
        IntPtr pointer = (IntPtr)GCHandle.Alloc(t);
        *(int*)slot = (int)pointer.ToPointer();
        return slot;
    }

    /// <summary>
    /// Same convert, free and zero steps as ReleaseObjectHandle.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe void ReleaseTreeViewHandle(TreeViewHandleSlot* slot)
    {
        IntPtr pointer = new IntPtr(*(int*)slot);
        GCHandle gcHandle = (GCHandle)pointer;
        gcHandle.Free();
        *(int*)slot = 0;
    }

    /// <summary>
    /// Same convert, free and zero steps as ReleaseObjectHandle.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe void ReleasePanelHandle(PanelHandleSlot* slot)
    {
        IntPtr pointer = new IntPtr(*(int*)slot);
        GCHandle gcHandle = (GCHandle)pointer;
        gcHandle.Free();
        *(int*)slot = 0;
    }

    /// <summary>
    /// Converts the stored handle back and casts its target to Panel; a null target gives null.
    /// </summary>
    internal static unsafe Panel GetPanelTarget(PanelHandleSlot* slot)
    {
        IntPtr pointer = new IntPtr(*(int*)slot);
        GCHandle gcHandle = (GCHandle)pointer;
        return (Panel)gcHandle.Target;
    }

    /// <summary>
    /// Follows the same assignment plan as CopyContainer, but the elements are plain pointers
    /// copied with memmove_s. Nothing is destroyed when the target shrinks, and old storage is
    /// freed without per-element cleanup.
    /// </summary>
    internal static unsafe std.ListElementVector* CopyListElements(std.ListElementVector* target, std.ListElementVector* source)
    {
        if (target != source)
        {
            uint sourceFirst = (uint)(*(int*)((IntPtr)source + 4));
            int sourceLast = 0;
            int count = 0;
            if (sourceFirst != 0U)
            {
                sourceLast = *(int*)((IntPtr)source + 8);
                count = (sourceLast - (int)sourceFirst) >> 2;
            }
            if (count == 0)
            {
                // An empty source clears the target through ClearListElements.
                ClearListElements(target);
                return target;
            }
            uint first = (uint)(*(int*)((IntPtr)target + 4));
            int size;
            if (first == 0U)
            {
                size = 0;
            }
            else
            {
                size = *(int*)((IntPtr)target + 8) - (int)first >> 2;
            }
            // With enough live slots the pointers are overwritten in place and last becomes start
            // + count * 4; for count 4 that is start + 16.
            if ((uint)count <= (uint)size)
            {
                CopyElementRange((TETLib.ListElement**)sourceFirst, (TETLib.ListElement**)sourceLast, (TETLib.ListElement**)first);
                uint copiedFirst = (uint)(*(int*)((IntPtr)source + 4));
                int copiedCount;
                if (copiedFirst == 0U)
                {
                    copiedCount = 0;
                }
                else
                {
                    copiedCount = *(int*)((IntPtr)source + 8) - (int)copiedFirst >> 2;
                }
                *(int*)((IntPtr)target + 8) = copiedCount * 4 + *(int*)((IntPtr)target + 4);
                return target;
            }
            int capacity;
            if (first == 0U)
            {
                capacity = 0;
            }
            else
            {
                capacity = *(int*)((IntPtr)target + 12) - (int)first >> 2;
            }
            // The first size pointers overwrite live slots and MoveElementRange places the rest
            // after the old last; its returned end becomes the new last.
            if ((uint)count <= (uint)capacity)
            {
                TETLib.ListElement** middle = (TETLib.ListElement**)(GetListCount(target) * 4U + sourceFirst);
                CopyElementRange((TETLib.ListElement**)sourceFirst, middle, (TETLib.ListElement**)first);
                *(int*)((IntPtr)target + 8) = (int)MoveElementRange(target, middle, (TETLib.ListElement**)(*(int*)((IntPtr)source + 8)), (TETLib.ListElement**)(*(int*)((IntPtr)target + 8)));
                return target;
            }
            // The old block is freed before AllocateList resets the words and allocates exactly
            // the source count.
            if (first != 0U)
            {
                operator_delete((void*)first);
            }
            if (AllocateList(target, GetListCount(source)))
            {
                *(int*)((IntPtr)target + 8) = (int)MoveElementRange(target, (TETLib.ListElement**)(*(int*)((IntPtr)source + 4)), (TETLib.ListElement**)(*(int*)((IntPtr)source + 8)), (TETLib.ListElement**)(*(int*)((IntPtr)target + 4)));
            }
        }
        return target;
    }

    /// <summary>
    /// Same convert, free and zero steps as ReleaseObjectHandle.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe void ReleaseEqHandle(eq* slot)
    {
        IntPtr pointer = new IntPtr(*(int*)slot);
        GCHandle gcHandle = (GCHandle)pointer;
        gcHandle.Free();
        *(int*)slot = 0;
    }

    /// <summary>
    /// Zeroes both iterator words so it refers to no list and no position.
    /// </summary>
    internal static unsafe TagIterator* ResetIterator(TagIterator* iterator)
    {
        *(int*)iterator = 0;
        *(int*)((IntPtr)iterator + 4) = 0;
        return iterator;
    }

    /// <summary>
    /// Returns the pointer held in the reference's first word.
    /// </summary>
    internal static unsafe TET.GUIContainer* GetContainerPointer(Jet.ContainerSlot* reference)
    {
        return (TET.GUIContainer*)(*(int*)reference);
    }

    /// <summary>
    /// Same convert, free and zero steps as ReleaseObjectHandle.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe void ReleaseEsHandle(es* slot)
    {
        IntPtr pointer = new IntPtr(*(int*)slot);
        GCHandle gcHandle = (GCHandle)pointer;
        gcHandle.Free();
        *(int*)slot = 0;
    }

    /// <summary>
    /// Same steps and limits as AllocateBuffer, for container slots.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AllocateContainer(NativeSubPossibilityList* list, uint capacity)
    {
        *(int*)((IntPtr)list + 4) = 0;
        *(int*)((IntPtr)list + 8) = 0;
        *(int*)((IntPtr)list + 12) = 0;
        if (capacity == 0U)
        {
            return false;
        }
        if (capacity > 1073741823U)
        {
            ThrowVectorTooLong();
        }
        TagContainer* storage = (TagContainer*)operator_new(capacity * 4U);
        *(int*)((IntPtr)list + 4) = (int)storage;
        *(int*)((IntPtr)list + 8) = (int)storage;
        *(int*)((IntPtr)list + 12) = (int)capacity * 4 + (int)storage;
        return true;
    }

    /// <summary>
    /// Count of four-byte element slots, (last - start) &gt;&gt; 2, or 0 when start is zero.
    /// </summary>
    internal static unsafe uint GetListCount(std.ListElementVector* list)
    {
        uint first = (uint)(*(int*)((IntPtr)list + 4));
        int count;
        if (first == 0U)
        {
            count = 0;
        }
        else
        {
            count = *(int*)((IntPtr)list + 8) - (int)first >> 2;
        }
        return (uint)count;
    }

    /// <summary>
    /// Same steps and limits as AllocateBuffer, for list element pointer slots.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AllocateList(std.ListElementVector* list, uint capacity)
    {
        *(int*)((IntPtr)list + 4) = 0;
        *(int*)((IntPtr)list + 8) = 0;
        *(int*)((IntPtr)list + 12) = 0;
        if (capacity == 0U)
        {
            return false;
        }
        if (capacity > 1073741823U)
        {
            ThrowVectorTooLong();
        }
        TETLib.ListElement** storage = (TETLib.ListElement**)operator_new(capacity * 4U);
        *(int*)((IntPtr)list + 4) = (int)storage;
        *(int*)((IntPtr)list + 8) = (int)storage;
        *(int*)((IntPtr)list + 12) = (int)capacity * 4 + (int)storage;
        return true;
    }

    /// <summary>
    /// Stores the pointer in the slot with no counting or release and returns the slot.
    /// </summary>
    internal static unsafe Jet.ContainerSlot* SetContainerPointer(Jet.ContainerSlot* reference, TETLib.Container* from)
    {
        *(int*)reference = (int)from;
        return reference;
    }

    /// <summary>
    /// Byte-copies the pointer slots in [first, last) to dest with memmove_s, which tolerates
    /// overlapping ranges, and returns dest + count * 4. Copying 3 slots to 3000 returns 3012, and
    /// an empty range returns dest without copying.
    /// </summary>
    internal static unsafe TETLib.Tag** CopyTagRange(TETLib.Tag** first, TETLib.Tag** last, TETLib.Tag** dest)
    {
        int count = ((int)last - (int)first) >> 2;
        int byteCount = count * 4;
        TETLib.Tag** result = (TETLib.Tag**)(byteCount + (int)dest);
        if (count > 0)
        {
            memmove_s((void*)dest, (uint)byteCount, (void*)first, (uint)byteCount);
        }
        return result;
    }

    /// <summary>
    /// Copies element by element in forward order through CopyTagContainer, writing each source
    /// slot to the slot at the same distance from dest. With first 1000 and dest 2000 the element
    /// at 1004 goes to 2004, and the return value is dest + count * 4.
    /// </summary>
    internal static unsafe TagContainer* CopyContainerRange(TagContainer* first, TagContainer* last, TagContainer* dest)
    {
        TagContainer* result = (TagContainer*)((((int)last - (int)first) >> 2) * 4 + (int)dest);
        TagContainer* current = first;
        if (first != last)
        {
            int offset = (int)dest - (int)first;
            do
            {
                CopyTagContainer((TagContainer*)(offset + (int)current), current);
                current = (TagContainer*)((IntPtr)current + 4);
            }
            while (current != last);
        }
        return result;
    }

    /// <summary>
    /// Same memmove_s copy and dest + count * 4 result as CopyTagRange.
    /// </summary>
    internal static unsafe TETLib.ListElement** CopyElementRange(TETLib.ListElement** first, TETLib.ListElement** last, TETLib.ListElement** dest)
    {
        int count = ((int)last - (int)first) >> 2;
        int byteCount = count * 4;
        TETLib.ListElement** result = (TETLib.ListElement**)(byteCount + (int)dest);
        if (count > 0)
        {
            memmove_s((void*)dest, (uint)byteCount, (void*)first, (uint)byteCount);
        }
        return result;
    }

    /// <summary>
    /// Same byte copy as CopyElementRange; the list argument is not read.
    /// </summary>
    internal static unsafe TETLib.ListElement** MoveElementRange(std.ListElementVector* list, TETLib.ListElement** first, TETLib.ListElement** last, TETLib.ListElement** dest)
    {
        uint count = (uint)(((int)last - (int)first) >> 2);
        int byteCount = (int)count * 4;
        TETLib.ListElement** result = (TETLib.ListElement**)(byteCount + (int)dest);
        if (count > 0U)
        {
            memmove_s((void*)dest, (uint)byteCount, (void*)first, (uint)byteCount);
        }
        return result;
    }

    /// <summary>
    /// Replaces the handle with what InternCachedString returns for the cache and the current
    /// handle, reading the cache pointer without a zero check.
    /// </summary>
    internal static unsafe void InternString(Jet.PString* str)
    {
        *(int*)str = (int)InternCachedString(*(int*)stringCache, *(int*)str);
    }

    /// <summary>
    /// Returns the address 300 bytes into the manager, so changes go straight into the manager;
    /// nothing is copied.
    /// </summary>
    internal static unsafe TET.WindowStats* GetWindowStats(TET.GUIDataManager* manager)
    {
        return (TET.WindowStats*)((IntPtr)manager + 300);
    }

    /// <summary>
    /// Returns the address of the vector held 284 bytes into the manager, not a copy.
    /// </summary>
    internal static unsafe GuiTagVector* GetSelectionList(TET.GUIDataManager* manager)
    {
        return (GuiTagVector*)((IntPtr)manager + 284);
    }

    /// <summary>
    /// The manager keeps a GCHandle value at offset 280. Only the handle's target is replaced, so
    /// that handle must already be allocated.
    /// </summary>
    internal static unsafe void SetInputBox(TET.GUIDataManager* manager, TET.InputBox inputBox)
    {
        IntPtr pointer = new IntPtr(*(int*)((IntPtr)manager + 280));
        GCHandle gcHandle = (GCHandle)pointer;
        gcHandle.Target = inputBox;
    }

    /// <summary>
    /// Compares the string handles at offset 4 of each tag by node identity, as AreHandlesEqual
    /// does.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AreTagsEqual(TETLib.Tag* tag1, TETLib.Tag* tag2)
    {
        return AreHandlesEqual((Jet.PString*)((IntPtr)tag1 + 4), (Jet.PString*)((IntPtr)tag2 + 4));
    }

    /// <summary>
    /// Same bounds check and start + position * 4 address as GetContainerAt.
    /// </summary>
    internal static unsafe TagContainer* GetContainerAtIndex(NativeSubPossibilityList* list, uint position)
    {
        uint first = (uint)(*(int*)((IntPtr)list + 4));
        if (first == 0U || position >= (uint)(*(int*)((IntPtr)list + 8) - (int)first >> 2))
        {
            _invalid_parameter_noinfo();
        }
        return (TagContainer*)((int)(position * 4U) + *(int*)((IntPtr)list + 4));
    }

    /// <summary>
    /// These elements are 52 bytes, so the count is a plain division: a 156-byte span gives 3.
    /// </summary>
    internal static unsafe uint GetAttachmentPointCount(std.AttachmentPointVector* points)
    {
        uint first = (uint)(*(int*)((IntPtr)points + 4));
        int result;
        if (first == 0U)
        {
            result = 0;
        }
        else
        {
            result = (*(int*)((IntPtr)points + 8) - (int)first) / 52;
        }
        return (uint)result;
    }

    /// <summary>
    /// Positions scale by 52, so position 2 sits at start + 104. A zero start or a position at or
    /// past the count goes to _invalid_parameter_noinfo.
    /// </summary>
    internal static unsafe TrainzIndexedMeshDefinition.GenericAttachmentPoint* GetAttachmentPointAt(std.AttachmentPointVector* points, uint position)
    {
        uint first = (uint)(*(int*)((IntPtr)points + 4));
        if (first == 0U || position >= (uint)((*(int*)((IntPtr)points + 8) - (int)first) / 52))
        {
            _invalid_parameter_noinfo();
        }
        return (TrainzIndexedMeshDefinition.GenericAttachmentPoint*)((int)(position * 52U) + *(int*)((IntPtr)points + 4));
    }

    /// <summary>
    /// Follows the same assignment plan as CopyListElements for tag pointer slots. When the target
    /// shrinks or is reallocated, nothing is released per element.
    /// </summary>
    internal static unsafe NativeTagList* CopyTagVector(NativeTagList* target, NativeTagList* source)
    {
        if (target != source)
        {
            uint sourceFirst = (uint)(*(int*)((IntPtr)source + 4));
            int sourceLast = 0;
            int count = 0;
            if (sourceFirst != 0U)
            {
                sourceLast = *(int*)((IntPtr)source + 8);
                count = (sourceLast - (int)sourceFirst) >> 2;
            }
            if (count == 0)
            {
                // An empty source clears the target through ClearTagList.
                ClearTagList(target);
                return target;
            }
            uint first = (uint)(*(int*)((IntPtr)target + 4));
            int size;
            if (first == 0U)
            {
                size = 0;
            }
            else
            {
                size = *(int*)((IntPtr)target + 8) - (int)first >> 2;
            }
            // Enough live slots: the pointers are overwritten and last becomes start + count * 4.
            if ((uint)count <= (uint)size)
            {
                CopyTagRange((TETLib.Tag**)sourceFirst, (TETLib.Tag**)sourceLast, (TETLib.Tag**)first);
                uint copiedFirst = (uint)(*(int*)((IntPtr)source + 4));
                int copiedCount;
                if (copiedFirst == 0U)
                {
                    copiedCount = 0;
                }
                else
                {
                    copiedCount = *(int*)((IntPtr)source + 8) - (int)copiedFirst >> 2;
                }
                *(int*)((IntPtr)target + 8) = copiedCount * 4 + *(int*)((IntPtr)target + 4);
                return target;
            }
            int capacity;
            if (first == 0U)
            {
                capacity = 0;
            }
            else
            {
                capacity = *(int*)((IntPtr)target + 12) - (int)first >> 2;
            }
            // Capacity suffices: the first size slots are overwritten, the rest go past the old
            // last, and the returned end becomes the new last.
            if ((uint)count <= (uint)capacity)
            {
                TETLib.Tag** middle = (TETLib.Tag**)(GetTagCount(target) * 4U + sourceFirst);
                CopyTagRange((TETLib.Tag**)sourceFirst, middle, (TETLib.Tag**)first);
                *(int*)((IntPtr)target + 8) = (int)CopyTagRange(target, middle, (TETLib.Tag**)(*(int*)((IntPtr)source + 8)), (TETLib.Tag**)(*(int*)((IntPtr)target + 8)));
                return target;
            }
            if (first != 0U)
            {
                operator_delete((void*)first);
            }
            // AllocateBuffer resets the words and sizes the new block to exactly the source count
            // before the copy.
            if (AllocateBuffer(target, GetTagCount(source)))
            {
                *(int*)((IntPtr)target + 8) = (int)CopyTagRange(target, (TETLib.Tag**)(*(int*)((IntPtr)source + 4)), (TETLib.Tag**)(*(int*)((IntPtr)source + 8)), (TETLib.Tag**)(*(int*)((IntPtr)target + 4)));
            }
        }
        return target;
    }

    /// <summary>
    /// Same convert, free and zero steps as ReleaseObjectHandle.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe void ReleaseAcHandle(ac* slot)
    {
        IntPtr pointer = new IntPtr(*(int*)slot);
        GCHandle gcHandle = (GCHandle)pointer;
        gcHandle.Free();
        *(int*)slot = 0;
    }

    /// <summary>
    /// Same convert, free and zero steps as ReleaseObjectHandle.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe void ReleaseAdHandle(ad* slot)
    {
        IntPtr pointer = new IntPtr(*(int*)slot);
        GCHandle gcHandle = (GCHandle)pointer;
        gcHandle.Free();
        *(int*)slot = 0;
    }

    /// <summary>
    /// Count of four-byte slots, (last - start) &gt;&gt; 2, or 0 when start is zero.
    /// </summary>
    internal static unsafe uint GetSelectionCount(GuiTagVector* vector)
    {
        uint first = (uint)(*(int*)((IntPtr)vector + 4));
        int count;
        if (first == 0U)
        {
            count = 0;
        }
        else
        {
            count = *(int*)((IntPtr)vector + 8) - (int)first >> 2;
        }
        return (uint)count;
    }

    /// <summary>
    /// Retargets the already allocated GCHandle in the slot to t and returns the slot. The handle
    /// value stored in the slot does not change.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe WindowHandleSlot* SetControlTarget(WindowHandleSlot* slot, Control t)
    {
        IntPtr pointer = new IntPtr(*(int*)slot);
        GCHandle gcHandle = (GCHandle)pointer;
        gcHandle.Target = t;
        return slot;
    }

    /// <summary>
    /// Converts the stored handle back and casts its target to Control, the same steps as
    /// GetControlTarget; a null target gives null.
    /// </summary>
    internal static unsafe Control GetControl(WindowHandleSlot* slot)
    {
        IntPtr pointer = new IntPtr(*(int*)slot);
        GCHandle gcHandle = (GCHandle)pointer;
        return (Control)gcHandle.Target;
    }

    internal static unsafe Control GetControlTarget(WindowHandleSlot* slot)
    {
        IntPtr pointer = new IntPtr(*(int*)slot);
        GCHandle gcHandle = (GCHandle)pointer;
        return (Control)gcHandle.Target;
    }

    /// <summary>
    /// Retargets the existing handle to the button without allocating a new one and returns the
    /// slot.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe ButtonHandleSlot* SetButtonTarget(ButtonHandleSlot* slot, Button t)
    {
        IntPtr pointer = new IntPtr(*(int*)slot);
        GCHandle gcHandle = (GCHandle)pointer;
        gcHandle.Target = t;
        return slot;
    }

    /// <summary>
    /// Casts the handle target to Button, the same steps as GetButtonTarget.
    /// </summary>
    internal static unsafe Button GetButton(ButtonHandleSlot* slot)
    {
        IntPtr pointer = new IntPtr(*(int*)slot);
        GCHandle gcHandle = (GCHandle)pointer;
        return (Button)gcHandle.Target;
    }

    internal static unsafe Button GetButtonTarget(ButtonHandleSlot* slot)
    {
        IntPtr pointer = new IntPtr(*(int*)slot);
        GCHandle gcHandle = (GCHandle)pointer;
        return (Button)gcHandle.Target;
    }

    /// <summary>
    /// Retargets the existing handle to the label and returns the slot unchanged.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe LabelHandleSlot* SetLabelTarget(LabelHandleSlot* slot, Label t)
    {
        IntPtr pointer = new IntPtr(*(int*)slot);
        GCHandle gcHandle = (GCHandle)pointer;
        gcHandle.Target = t;
        return slot;
    }

    internal static unsafe Label GetLabel(LabelHandleSlot* slot)
    {
        IntPtr pointer = new IntPtr(*(int*)slot);
        GCHandle gcHandle = (GCHandle)pointer;
        return (Label)gcHandle.Target;
    }

    /// <summary>
    /// Same bounds check and start + position * 4 address as ElementAt, for container pointer
    /// slots.
    /// </summary>
    internal static unsafe TETLib.Container** GetContainerHandleAt(ContainerVector* buffer, uint position)
    {
        uint first = (uint)(*(int*)((IntPtr)buffer + 4));
        if (first == 0U || position >= (uint)(*(int*)((IntPtr)buffer + 8) - (int)first >> 2))
        {
            _invalid_parameter_noinfo();
        }
        return (TETLib.Container**)((int)(position * 4U) + *(int*)((IntPtr)buffer + 4));
    }

    /// <summary>
    /// Same bounds-checked computation as GetContainerHandleAt.
    /// </summary>
    internal static unsafe TETLib.Container** GetContainerPointerAt(ContainerVector* buffer, uint position)
    {
        uint first = (uint)(*(int*)((IntPtr)buffer + 4));
        if (first == 0U || position >= (uint)(*(int*)((IntPtr)buffer + 8) - (int)first >> 2))
        {
            _invalid_parameter_noinfo();
        }
        return (TETLib.Container**)((int)(position * 4U) + *(int*)((IntPtr)buffer + 4));
    }

    /// <summary>
    /// Same as AllocateTreeViewHandle: allocates a normal GCHandle for the tree node and stores its
    /// value in the cell as an int.
    /// </summary>
    internal static unsafe GcHandleCell* AllocateTreeNodeHandle(GcHandleCell* cell, TreeNode t)
    {
        IntPtr pointer = (IntPtr)GCHandle.Alloc(t);
        *(int*)cell = (int)pointer.ToPointer();
        return cell;
    }
}
