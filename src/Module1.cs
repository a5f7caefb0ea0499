/*
 * Helpers that let managed code work directly on native memory laid out in 4-byte slots. The slots
 * hold several kinds of data: GCHandle values stored as 32-bit integers that keep objects such as
 * Panel, TreeNode instances and strings reachable, three-pointer vectors with begin, end and
 * capacity at offsets 4, 8 and 12, reference-counted string cache nodes, and linked tree nodes
 * with left, right and parent links at offsets 0, 4 and 8. Vector helpers compute sizes as the
 * byte distance from begin to end shifted right by two and check indexes against that size, and
 * the handle-holding vectors free each element's handle before shrinking or deleting storage.
 * String assignment helpers drop the old cache node reference, then take one on the new node under
 * the cache lock, bumping the node's count and the cache-wide count together. Iterators are
 * two-slot records of owning container and current position, and equality helpers require a shared
 * owner before comparing positions.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Forms;

internal partial class Module1
{
	/// <summary>
	/// Turns the 32-bit value in the slot back into a GCHandle, frees it so the object can be
	/// collected, then zeroes the slot to mark it empty. The slot must hold a live handle:
	/// converting zero back to a GCHandle throws, so a second free on the same slot fails.
	/// </summary>
	[DebuggerStepThrough]
	internal static unsafe void FreeHandleSlot(GcHandleCell* cell)
	{
		GCHandle hndl = (GCHandle)new IntPtr(*(int*)cell);
		hndl.Free();
		*(int*)cell = default;
	}

	/// <summary>
	/// Resolves the handle stored in the slot and casts its target to TreeNode; the slot keeps the
	/// handle, so nothing is freed. A target of another type makes the cast throw
	/// InvalidCastException.
	/// </summary>
	internal static unsafe TreeNode GetTreeNode(GcHandleCell* cell)
	{
		GCHandle hndl = (GCHandle)new IntPtr(*(int*)cell);
		return (TreeNode)hndl.Target;
	}

	/// <summary>
	/// Reads the handle from the slot and returns its TreeNode target without freeing or changing
	/// the slot.
	/// </summary>
	internal static unsafe TreeNode PeekTreeNode(GcHandleCell* cell)
	{
		GCHandle hndl = (GCHandle)new IntPtr(*(int*)cell);
		return (TreeNode)hndl.Target;
	}

	/// <summary>
	/// Returns the Panel kept reachable by the handle in the slot; the handle stays allocated and
	/// the slot is unchanged.
	/// </summary>
	internal static unsafe Panel GetPanelFromHandle(PanelHandleSlot* slot)
	{
		GCHandle hndl = (GCHandle)new IntPtr(*(int*)slot);
		return (Panel)hndl.Target;
	}

	/// <summary>
	/// Reinterprets the 32-bit slot value as a GUITag pointer with no dereference or null check, so
	/// a zero slot yields a null pointer.
	/// </summary>
	internal static unsafe TET.GUITag* ReadGuiTagPointer(Jet.GuiTagSlot* slot)
	{
		return (TET.GUITag*)*(int*)slot;
	}

	/// <summary>
	/// Deletes the storage block without touching its elements, then zeroes begin, end and capacity
	/// so the vector reads as empty; a second call sees a null begin and only zeroes again.
	/// </summary>
	internal static unsafe void ReleaseBuffer(std.FloatVector* buffer)
	{
		uint first = (uint)*(int*)((nint)buffer + 4);
		if (first != 0U)
		{
			operator_delete((void*)first);
		}
		*(int*)((nint)buffer + 4) = default;
		*(int*)((nint)buffer + 8) = default;
		*(int*)((nint)buffer + 12) = default;
	}

	/// <summary>
	/// Count is the byte span from begin (offset 4) to end (offset 8) shifted right by two;
	/// subtraction binds before the shift. A null begin means no storage and yields 0. Begin 0x1000
	/// and end 0x1010 give 16 &gt;&gt; 2 = 4.
	/// </summary>
	internal static unsafe uint GetBufferCount(std.FloatVector* buffer)
	{
		uint first = (uint)*(int*)((nint)buffer + 4);
		int count;
		if (first == 0U)
		{
			count = default;
		}
		else
		{
			count = *(int*)((nint)buffer + 8) - (int)first >> 2;
		}
		return (uint)count;
	}

	/// <summary>
	/// Writes the pointer held in value into count consecutive 4-byte slots from destination and
	/// returns the slot just past the last one written; count 3 returns destination + 12, and count
	/// 0 writes nothing and returns destination.
	/// </summary>
	internal static unsafe TET.GUITag** CopyGuiTagPointers(std.GuiTagVector* vector, TET.GUITag** destination, uint count, TET.GUITag** value)
	{
		uint remaining = count;
		for (TET.GUITag** ptr = destination; remaining > 0U; remaining = remaining - 1U)
		{
			*(int*)ptr = *(int*)value;
			ptr = (TET.GUITag**)((nint)ptr + 4);
		}
		return (TET.GUITag**)((int)(count * 4U) + (nint)destination);
	}

	/// <summary>
	/// Stores the tag pointer into the slot as a 32-bit value, overwriting the old one without
	/// releasing it, and returns the slot for chaining.
	/// </summary>
	internal static unsafe Jet.GuiTagSlot* AssignTagPointer(Jet.GuiTagSlot* slot, TETLib.Tag* from)
	{
		*(int*)slot = (int)from;
		return slot;
	}

	/// <summary>
	/// Copies the pointers in [first, last) to destination with memmove_s, which handles overlap,
	/// and returns destination advanced by the bytes copied. With first and last 12 bytes apart,
	/// count is 3, byteCount 12 and the result is destination + 12.
	/// </summary>
	internal static unsafe TETLib.Tag** CopyTagRange(std.NativeTagList* list, TETLib.Tag** first, TETLib.Tag** last, TETLib.Tag** destination)
	{
		uint count = (uint)(int)((nint)last - (nint)first >> 2);
		int byteCount = (int)count * 4;
		TETLib.Tag** ptr = (TETLib.Tag**)((nint)destination + byteCount);
		// An empty range skips the memmove_s call and returns destination unchanged.
		if (count > 0U)
		{
			memmove_s(destination, (uint)byteCount, first, (uint)byteCount);
		}
		return ptr;
	}

	/// <summary>
	/// Same copy as CopyTagRange for GUITag pointers: four bytes per element, and the result is the
	/// end of the written block.
	/// </summary>
	internal static unsafe TET.GUITag** CopyGuiTagRange(std.GuiTagVector* vector, TET.GUITag** first, TET.GUITag** last, TET.GUITag** destination)
	{
		uint count = (uint)(int)((nint)last - (nint)first >> 2);
		int byteCount = (int)count * 4;
		TET.GUITag** ptr = (TET.GUITag**)((nint)destination + byteCount);
		if (count > 0U)
		{
			memmove_s(destination, (uint)byteCount, first, (uint)byteCount);
		}
		return ptr;
	}

	/// <summary>
	/// Treats destination as an end position: the block is written to end there, starting byteCount
	/// bytes before it, and that start is returned so backward copies can chain. memmove_s keeps
	/// this correct when the ranges overlap, as when shifting elements toward the end of one array.
	/// </summary>
	internal static unsafe TET.GUITag** MoveGuiTagsBackward(TET.GUITag** first, TET.GUITag** last, TET.GUITag** destination)
	{
		int count = (int)((nint)last - (nint)first >> 2);
		int byteCount = count * 4;
		TET.GUITag** ptr = (TET.GUITag**)((nint)destination - byteCount);
		if (count > 0)
		{
			memmove_s(ptr, (uint)byteCount, first, (uint)byteCount);
		}
		return ptr;
	}

	/// <summary>
	/// Rotates [first, last) left so the element at mid becomes the first, moving each pointer once
	/// by following cycles. Euclid's method below finds the greatest common divisor of the length
	/// and the shift, which is the number of independent cycles.
	/// </summary>
	internal static unsafe void RotateTagRange(TETLib.Tag** first, TETLib.Tag** mid, TETLib.Tag** last, int* distanceTag, TETLib.Tag** valueTag)
	{
		int shift = (int)((nint)mid - (nint)first >> 2);
		int count = (int)((nint)last - (nint)first >> 2);
		int factor = count;
		int divisor = shift;
		// A zero shift leaves factor equal to count, so the rotation below is skipped.
		if (shift != 0)
		{
			int remainder;
			// For count 6 and shift 2: 6 % 2 = 0, so factor becomes 2 and the loop stops, giving
			// two cycles of three elements each.
			do
			{
				remainder = factor % divisor;
				factor = divisor;
				divisor = remainder;
			}
			while (remainder != 0);
		}
		// Nothing moves when factor equals count, which happens when mid equals first or last, or
		// when the range is empty.
		if (factor < count && 0 < factor)
		{
			// Cycles start at index factor and count down to 1. With count 6 and shift 2, the
			// cycle from index 2 fills 2 from 4, 4 from 0 and 0 from the saved 2. The cycle from
			// index 1 fills 1 from 3, 3 from 5 and 5 from the saved 1.
			TETLib.Tag** start = (TETLib.Tag**)(factor * 4 + (nint)first);
			do
			{
				TETLib.Tag** hole = start;
				// The starting value is saved because its slot is overwritten first and the saved
				// value closes the cycle.
				TETLib.Tag* saved = (TETLib.Tag*)*(int*)start;
				TETLib.Tag** next = (TETLib.Tag**)(shift * 4 + (nint)start);
				// Stepping shift slots forward wraps to first when it lands exactly on last.
				TETLib.Tag** current = ((nint)next == (nint)last) ? first : next;
				if ((nint)current != (nint)start)
				{
					do
					{
						*(int*)hole = *(int*)current;
						hole = current;
						// tail counts slots from current to last; when stepping shift slots would
						// reach or pass last, the step wraps to first + (shift - tail).
						int tail = (int)((nint)last - (nint)current >> 2);
						if (shift < tail)
						{
							current = (TETLib.Tag**)(shift * 4 + (nint)current);
						}
						else
						{
							current = (TETLib.Tag**)((shift - tail) * 4 + (nint)first);
						}
					}
					while ((nint)current != (nint)start);
				}
				*(int*)hole = (int)saved;
				factor = factor - 1;
				start = (TETLib.Tag**)((nint)start - 4);
			}
			while (factor > 0);
		}
	}

	/// <summary>
	/// Compares only the stored cache node pointers, not characters: values are equal exactly when
	/// they refer to the same node, and two empty (zero) values compare equal.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool PStringEquals(Jet.PString* value, Jet.PString* otherString)
	{
		return *(int*)value == *(int*)otherString;
	}

	/// <summary>
	/// Drops the target's reference on its current node, if any, then stores the node that
	/// AddCachedString returns for the new text; returns target for chaining.
	/// </summary>
	internal static unsafe Jet.PString* AssignPString(Jet.PString* target, sbyte* newString)
	{
		uint node = (uint)*(int*)target;
		if (node != 0U)
		{
			ReleaseCachedString((Jet.PStringCache*)*(int*)stringCache, (Jet.PStringCache.Node*)node);
		}
		*(int*)target = (int)AddCachedString((Jet.PStringCache*)*(int*)stringCache, (byte*)newString);
		return target;
	}

	/// <summary>
	/// Parses the text stored 24 bytes into the cache node with strtol in the given radix; an empty
	/// value (null node) gives 0. strtol stops at the first character invalid for the radix, so
	/// "1Fz" with radix 16 yields 31.
	/// </summary>
	internal static unsafe int PStringToInt(Jet.PString* value, int radix)
	{
		uint node = (uint)*(int*)value;
		int result;
		if (node != 0U)
		{
			result = strtol((sbyte*)(node + 24U), null, radix);
		}
		else
		{
			result = 0;
		}
		return result;
	}

	/// <summary>
	/// Frees the handle in the slot and zeroes it; the slot must hold a live handle.
	/// </summary>
	[DebuggerStepThrough]
	internal static unsafe void FreeObjectHandleSlot(ObjectHandleSlot* slot)
	{
		GCHandle hndl = (GCHandle)new IntPtr(*(int*)slot);
		hndl.Free();
		*(int*)slot = default;
	}

	/// <summary>
	/// Fills a two-slot iterator with the owning record and the record's begin pointer, after
	/// checking that begin is not past end (offset 8); a violation goes to
	/// _invalid_parameter_noinfo. The owner slot is zeroed before the check and set afterward.
	/// </summary>
	internal static unsafe std.PStringIterator* CreateRangeIterator(std.PStringVector* record, std.PStringIterator* iterator)
	{
		Jet.PString* ptr = (Jet.PString*)*(int*)((nint)record + 4);
		*(int*)iterator = default;
		bool flag = (nuint)ptr <= (uint)*(int*)((nint)record + 8);
		if (!flag)
		{
			_invalid_parameter_noinfo();
		}
		*(int*)iterator = (int)record;
		*(int*)((nint)iterator + 4) = (int)ptr;
		return iterator;
	}

	/// <summary>
	/// Initializes the vector to empty by zeroing begin, end and capacity; it frees nothing, so any
	/// block or handles it held before are not released here.
	/// </summary>
	internal static unsafe std.StringVector* ResetStringVector(std.StringVector* vector)
	{
		*(int*)((nint)vector + 4) = default;
		*(int*)((nint)vector + 8) = default;
		*(int*)((nint)vector + 12) = default;
		return vector;
	}

	/// <summary>
	/// Frees the GCHandle in each slot from begin to end, deletes the block and zeroes all three
	/// pointers. A null begin skips both steps and only zeroes.
	/// </summary>
	internal static unsafe void ClearStringVector(std.StringVector* vector)
	{
		uint first = (uint)*(int*)((nint)vector + 4);
		if (first != 0U)
		{
			FreeStringRange(vector, (StringHandle*)first, (StringHandle*)*(int*)((nint)vector + 8));
			StringHandle* ptr = (StringHandle*)*(int*)((nint)vector + 4);
			if (ptr != null)
			{
				operator_delete(ptr);
			}
		}
		*(int*)((nint)vector + 4) = default;
		*(int*)((nint)vector + 8) = default;
		*(int*)((nint)vector + 12) = default;
	}

	/// <summary>
	/// Size is (end - begin) &gt;&gt; 2 because each slot is a 4-byte handle; null begin gives 0.
	/// </summary>
	internal static unsafe uint GetStringVectorSize(std.StringVector* vector)
	{
		uint first = (uint)*(int*)((nint)vector + 4);
		int count;
		if (first == 0U)
		{
			count = default;
		}
		else
		{
			count = *(int*)((nint)vector + 8) - (int)first >> 2;
		}
		return (uint)count;
	}

	/// <summary>
	/// Returns the slot address begin + index * 4 after checking that storage exists and index is
	/// below the size. Index 2 with begin 0x2000 gives 0x2008.
	/// </summary>
	internal static unsafe StringHandle* GetStringVectorItem(std.StringVector* vector, uint index)
	{
		uint first = (uint)*(int*)((nint)vector + 4);
		if (first == 0U || index >= (uint)(*(int*)((nint)vector + 8) - (int)first >> 2))
		{
			_invalid_parameter_noinfo();
		}
		return (StringHandle*)((int)(index * 4U) + *(int*)((nint)vector + 4));
	}

	/// <summary>
	/// Allocates a normal GCHandle for text, keeping the string reachable until the handle is
	/// freed, and stores it as a 32-bit value. The slot's previous value is overwritten, not freed,
	/// and each call creates a handle that needs its own free.
	/// </summary>
	internal static unsafe StringHandle* AllocateStringHandle(StringHandle* handle, string text)
	{
		IntPtr intPtr = (IntPtr)GCHandle.Alloc(text);
		*(int*)handle = (int)intPtr.ToPointer();
		return handle;
	}

	/// <summary>
	/// Frees the string handle and zeroes the slot; the slot must not already be zero.
	/// </summary>
	[DebuggerStepThrough]
	internal static unsafe void FreeStringHandleSlot(StringHandle* handle)
	{
		GCHandle hndl = (GCHandle)new IntPtr(*(int*)handle);
		hndl.Free();
		*(int*)handle = default;
	}

	/// <summary>
	/// Returns the string the handle refers to, leaving the handle allocated.
	/// </summary>
	internal static unsafe string ReadStringHandle(StringHandle* handle)
	{
		GCHandle hndl = (GCHandle)new IntPtr(*(int*)handle);
		return (string)hndl.Target;
	}

	/// <summary>
	/// Like CreateRangeIterator but positions the iterator at the end pointer (offset 8), with the
	/// same begin-not-past-end check.
	/// </summary>
	internal static unsafe std.PStringIterator* CreateEndIterator(std.PStringVector* record, std.PStringIterator* iterator)
	{
		Jet.PString* ptr = (Jet.PString*)*(int*)((nint)record + 8);
		*(int*)iterator = default;
		bool flag = (uint)*(int*)((nint)record + 4) <= (nuint)ptr;
		if (!flag)
		{
			_invalid_parameter_noinfo();
		}
		*(int*)iterator = (int)record;
		*(int*)((nint)iterator + 4) = (int)ptr;
		return iterator;
	}

	/// <summary>
	/// Frees the GCHandle in each 4-byte slot of [first, last) and zeroes each slot, leaving the
	/// storage allocated; an empty range does nothing, and every slot in it must hold a live
	/// handle.
	/// </summary>
	internal static unsafe void FreeStringRange(std.StringVector* vector, StringHandle* first, StringHandle* last)
	{
		StringHandle* ptr = first;
		if ((nint)first != (nint)last)
		{
			do
			{
				GCHandle hndl = (GCHandle)new IntPtr(*(int*)ptr);
				hndl.Free();
				*(int*)ptr = default;
				ptr = (StringHandle*)((nint)ptr + 4);
			}
			while ((nint)ptr != (nint)last);
		}
	}

	/// <summary>
	/// Gives every slot in [first, last) the same cache node. Each slot drops its old reference and
	/// then gains one on value's node, so three slots and a non-null node raise the node count at
	/// offset 16 and the cache total at offset 4 by three each.
	/// </summary>
	internal static unsafe void AssignPStringRange(Jet.PString* first, Jet.PString* last, Jet.PString* value)
	{
		if ((nint)first != (nint)last)
		{
			do
			{
				uint current = (uint)*(int*)first;
				if (current != 0U)
				{
					ReleaseCachedString((Jet.PStringCache*)*(int*)stringCache, (Jet.PStringCache.Node*)current);
				}
				Jet.PStringCache.Node* node = (Jet.PStringCache.Node*)*(int*)value;
				Jet.PStringCache* cache = (Jet.PStringCache*)*(int*)stringCache;
				if (node != null)
				{
					// The node's count and the cache-wide count are bumped together between
					// LockStringCache and UnlockStringCache.
					LockStringCache(cache);
					*(int*)((nint)node + 16) = *(int*)((nint)node + 16) + 1;
					*(int*)((nint)cache + 4) = *(int*)((nint)cache + 4) + 1;
					UnlockStringCache(cache);
				}
				*(int*)first = (int)node;
				first = (Jet.PString*)((nint)first + 4);
			}
			while ((nint)first != (nint)last);
		}
	}

	/// <summary>
	/// Retargets each existing handle in [first, last) to value's string rather than allocating
	/// handles, so every slot must already hold a live handle; afterward all refer to the same
	/// string object.
	/// </summary>
	internal static unsafe void CopyStringHandleRange(StringHandle* first, StringHandle* last, StringHandle* value)
	{
		if ((nint)first != (nint)last)
		{
			do
			{
				GCHandle source = (GCHandle)new IntPtr(*(int*)value);
				string target = (string)source.Target;
				GCHandle destination = (GCHandle)new IntPtr(*(int*)first);
				destination.Target = target;
				first = (StringHandle*)((nint)first + 4);
			}
			while ((nint)first != (nint)last);
		}
	}

	/// <summary>
	/// Constructs a value in place: takes a new reference on value's node under the cache lock and
	/// stores it without releasing anything, treating destination as uninitialized. A null
	/// destination does nothing; a null node stores zero.
	/// </summary>
	internal static unsafe void AssignPStringAt(std.PStringSlot* slot, Jet.PString* destination, Jet.PString* value)
	{
		if (destination != null)
		{
			Jet.PStringCache.Node* node = (Jet.PStringCache.Node*)*(int*)value;
			Jet.PStringCache* cache = (Jet.PStringCache*)*(int*)stringCache;
			if (node != null)
			{
				LockStringCache(cache);
				*(int*)((nint)node + 16) = *(int*)((nint)node + 16) + 1;
				*(int*)((nint)cache + 4) = *(int*)((nint)cache + 4) + 1;
				UnlockStringCache(cache);
			}
			*(int*)destination = (int)node;
		}
	}

	/// <summary>
	/// Constructs a slot in place by allocating a fresh GCHandle to the source handle's target, so
	/// source and destination own separate handles to one object; a null destination does nothing.
	/// </summary>
	internal static unsafe void CopyStringHandleAt(std.StringHandleAllocator* helper, StringHandle* destination, StringHandle* value)
	{
		if (destination != null)
		{
			GCHandle source = (GCHandle)new IntPtr(*(int*)value);
			IntPtr intPtr = (IntPtr)GCHandle.Alloc(source.Target);
			*(int*)destination = (int)intPtr.ToPointer();
		}
	}

	/// <summary>
	/// Frees the handle at the slot and zeroes it.
	/// </summary>
	internal static unsafe void FreeStringHandleAt(std.StringHandleAllocator* helper, StringHandle* handle)
	{
		GCHandle hndl = (GCHandle)new IntPtr(*(int*)handle);
		hndl.Free();
		*(int*)handle = default;
	}

	/// <summary>
	/// Assigns [first, last) to slots from destination in ascending order, releasing each
	/// destination's old node and referencing the source's node, and returns the slot after the
	/// last one written. Ascending order fits when destination starts before the source or the
	/// ranges do not overlap.
	/// </summary>
	internal static unsafe Jet.PString* CopyPStringsForward(Jet.PString* first, Jet.PString* last, Jet.PString* destination, std.forward_iterator_tag iteratorCategory, std._Nonscalar_ptr_iterator_tag pointerCategory, std._Range_checked_iterator_tag rangeChecked)
	{
		if ((nint)first != (nint)last)
		{
			do
			{
				uint current = (uint)*(int*)destination;
				if (current != 0U)
				{
					ReleaseCachedString((Jet.PStringCache*)*(int*)stringCache, (Jet.PStringCache.Node*)current);
				}
				Jet.PStringCache.Node* node = (Jet.PStringCache.Node*)*(int*)first;
				Jet.PStringCache* cache = (Jet.PStringCache*)*(int*)stringCache;
				if (node != null)
				{
					LockStringCache(cache);
					*(int*)((nint)node + 16) = *(int*)((nint)node + 16) + 1;
					*(int*)((nint)cache + 4) = *(int*)((nint)cache + 4) + 1;
					UnlockStringCache(cache);
				}
				*(int*)destination = (int)node;
				destination = (Jet.PString*)((nint)destination + 4);
				first = (Jet.PString*)((nint)first + 4);
			}
			while ((nint)first != (nint)last);
		}
		return destination;
	}

	/// <summary>
	/// Assigns [first, last) to the slots ending at destination, walking both ranges from the back,
	/// and returns the start of the written block. Going backward lets destination overlap the
	/// source from the right, as when shifting elements toward the end of one array.
	/// </summary>
	internal static unsafe Jet.PString* CopyPStringsBackward(Jet.PString* first, Jet.PString* last, Jet.PString* destination, std.forward_iterator_tag iteratorCategory, std._Nonscalar_ptr_iterator_tag pointerCategory, std._Range_checked_iterator_tag rangeChecked)
	{
		if ((nint)first != (nint)last)
		{
			do
			{
				// Both pointers step back before use because last and destination are end
				// positions.
				last = (Jet.PString*)((nint)last - 4);
				destination = (Jet.PString*)((nint)destination - 4);
				uint current = (uint)*(int*)destination;
				if (current != 0U)
				{
					ReleaseCachedString((Jet.PStringCache*)*(int*)stringCache, (Jet.PStringCache.Node*)current);
				}
				Jet.PStringCache.Node* node = (Jet.PStringCache.Node*)*(int*)last;
				Jet.PStringCache* cache = (Jet.PStringCache*)*(int*)stringCache;
				if (node != null)
				{
					LockStringCache(cache);
					*(int*)((nint)node + 16) = *(int*)((nint)node + 16) + 1;
					*(int*)((nint)cache + 4) = *(int*)((nint)cache + 4) + 1;
					UnlockStringCache(cache);
				}
				*(int*)destination = (int)node;
			}
			while ((nint)last != (nint)first);
		}
		return destination;
	}

	/// <summary>
	/// Backward copy for string handles: each destination handle must already be allocated and is
	/// retargeted to the matching source's string; returns the first destination slot written.
	/// </summary>
	internal static unsafe StringHandle* CopyStringHandlesBackward(StringHandle* first, StringHandle* last, StringHandle* destination, std.forward_iterator_tag iteratorCategory, std._Nonscalar_ptr_iterator_tag pointerCategory, std._Range_checked_iterator_tag rangeChecked)
	{
		if ((nint)first != (nint)last)
		{
			do
			{
				last = (StringHandle*)((nint)last - 4);
				destination = (StringHandle*)((nint)destination - 4);
				GCHandle source = (GCHandle)new IntPtr(*(int*)last);
				string target = (string)source.Target;
				GCHandle copy = (GCHandle)new IntPtr(*(int*)destination);
				copy.Target = target;
			}
			while ((nint)last != (nint)first);
		}
		return destination;
	}

	/// <summary>
	/// ORs flags into the 32-bit field at offset 84; bits already set stay set, so an existing 0x1
	/// with flags 0x4 gives 0x5.
	/// </summary>
	internal static unsafe void SetDialogStyleFlags(CXDialogTemplate* dialogTemplate, int flags)
	{
		*(int*)((nint)dialogTemplate + 84) = *(int*)((nint)dialogTemplate + 84) | flags;
	}

	/// <summary>
	/// Frees the handle in the slot and zeroes it.
	/// </summary>
	internal static unsafe void FreeTetHandleSlot(TET.TetHandleSlot* slot)
	{
		GCHandle hndl = (GCHandle)new IntPtr(*(int*)slot);
		hndl.Free();
		*(int*)slot = default;
	}

	/// <summary>
	/// Frees the button's handle and zeroes the slot; the slot must hold a live handle.
	/// </summary>
	[DebuggerStepThrough]
	internal static unsafe void FreeButtonHandleSlot(ButtonHandleSlot* slot)
	{
		GCHandle hndl = (GCHandle)new IntPtr(*(int*)slot);
		hndl.Free();
		*(int*)slot = default;
	}

	/// <summary>
	/// Frees every text box handle from begin to end, deletes the block and zeroes begin, end and
	/// capacity; a vector without storage is only zeroed.
	/// </summary>
	internal static unsafe void ClearTextBoxVector(std.TextBoxVector* vector)
	{
		uint first = (uint)*(int*)((nint)vector + 4);
		if (first != 0U)
		{
			FreeTextBoxRange(vector, (TextBoxHandleSlot*)first, (TextBoxHandleSlot*)*(int*)((nint)vector + 8));
			TextBoxHandleSlot* ptr = (TextBoxHandleSlot*)*(int*)((nint)vector + 4);
			if (ptr != null)
			{
				operator_delete(ptr);
			}
		}
		*(int*)((nint)vector + 4) = default;
		*(int*)((nint)vector + 8) = default;
		*(int*)((nint)vector + 12) = default;
	}

	/// <summary>
	/// Size is (end - begin) &gt;&gt; 2; null begin gives 0.
	/// </summary>
	internal static unsafe uint GetTextBoxVectorSize(std.TextBoxVector* vector)
	{
		uint first = (uint)*(int*)((nint)vector + 4);
		int count;
		if (first == 0U)
		{
			count = default;
		}
		else
		{
			count = *(int*)((nint)vector + 8) - (int)first >> 2;
		}
		return (uint)count;
	}

	/// <summary>
	/// Reports an invalid parameter when there is no storage or index is not below the size, then
	/// returns begin + index * 4.
	/// </summary>
	internal static unsafe TextBoxHandleSlot* GetTextBoxVectorItem(std.TextBoxVector* vector, uint index)
	{
		uint first = (uint)*(int*)((nint)vector + 4);
		if (first == 0U || index >= (uint)(*(int*)((nint)vector + 8) - (int)first >> 2))
		{
			_invalid_parameter_noinfo();
		}
		return (TextBoxHandleSlot*)((int)(index * 4U) + *(int*)((nint)vector + 4));
	}

	/// <summary>
	/// Removes the last element by freeing the handle at end - 4 and moving end back four bytes; an
	/// empty or unallocated vector is left as it is.
	/// </summary>
	internal static unsafe void PopTextBoxVectorBack(std.TextBoxVector* vector)
	{
		uint first = (uint)*(int*)((nint)vector + 4);
		bool isEmpty = first == 0U || *(int*)((nint)vector + 8) - (int)first >> 2 == 0;
		if (!isEmpty)
		{
			int last = *(int*)((nint)vector + 8);
			FreeTextBoxRange(vector, (TextBoxHandleSlot*)(last - 4), (TextBoxHandleSlot*)last);
			*(int*)((nint)vector + 8) = *(int*)((nint)vector + 8) - 4;
		}
	}

	/// <summary>
	/// Checks that begin is not past end, then, for a non-empty vector, calls CopyTextBoxesForward
	/// with a source running from end to end and destination begin. It frees the handles from the
	/// returned position up to end and makes that position the new end.
	/// </summary>
	internal static unsafe void RelocateTextBoxVectorEnd(std.TextBoxVector* vector)
	{
		TextBoxHandleSlot* last = (TextBoxHandleSlot*)*(int*)((nint)vector + 8);
		bool flag = (uint)*(int*)((nint)vector + 4) <= (nuint)last;
		if (!flag)
		{
			_invalid_parameter_noinfo();
		}
		TextBoxHandleSlot* first = (TextBoxHandleSlot*)*(int*)((nint)vector + 4);
		bool flag2 = (nuint)first <= (uint)*(int*)((nint)vector + 8);
		if (!flag2)
		{
			_invalid_parameter_noinfo();
		}
		if (first != last)
		{
			TextBoxHandleSlot* newLast = CopyTextBoxesForward(last, (TextBoxHandleSlot*)*(int*)((nint)vector + 8), first, default, default, default);
			FreeTextBoxRange(vector, newLast, (TextBoxHandleSlot*)*(int*)((nint)vector + 8));
			*(int*)((nint)vector + 8) = (int)newLast;
		}
	}

	/// <summary>
	/// Size is (end - begin) &gt;&gt; 2, or 0 with null begin.
	/// </summary>
	internal static unsafe uint GetButtonVectorSize(std.ButtonVector* vector)
	{
		uint first = (uint)*(int*)((nint)vector + 4);
		int count;
		if (first == 0U)
		{
			count = default;
		}
		else
		{
			count = *(int*)((nint)vector + 8) - (int)first >> 2;
		}
		return (uint)count;
	}

	/// <summary>
	/// Returns begin + index * 4 after checking that storage exists and index is in range.
	/// </summary>
	internal static unsafe ButtonHandleSlot* GetButtonVectorItem(std.ButtonVector* vector, uint index)
	{
		uint first = (uint)*(int*)((nint)vector + 4);
		if (first == 0U || index >= (uint)(*(int*)((nint)vector + 8) - (int)first >> 2))
		{
			_invalid_parameter_noinfo();
		}
		return (ButtonHandleSlot*)((int)(index * 4U) + *(int*)((nint)vector + 4));
	}

	/// <summary>
	/// Frees the last button's handle and shrinks end by one 4-byte slot; does nothing on an empty
	/// vector.
	/// </summary>
	internal static unsafe void PopButtonVectorBack(std.ButtonVector* vector)
	{
		uint first = (uint)*(int*)((nint)vector + 4);
		bool isEmpty = first == 0U || *(int*)((nint)vector + 8) - (int)first >> 2 == 0;
		if (!isEmpty)
		{
			int last = *(int*)((nint)vector + 8);
			FreeButtonRange(vector, (ButtonHandleSlot*)(last - 4), (ButtonHandleSlot*)last);
			*(int*)((nint)vector + 8) = *(int*)((nint)vector + 8) - 4;
		}
	}

	/// <summary>
	/// Same steps as RelocateTextBoxVectorEnd for buttons: handles from the position returned by
	/// CopyButtonsForward up to end are freed, and that position becomes the new end.
	/// </summary>
	internal static unsafe void RelocateButtonVectorEnd(std.ButtonVector* vector)
	{
		ButtonHandleSlot* last = (ButtonHandleSlot*)*(int*)((nint)vector + 8);
		bool flag = (uint)*(int*)((nint)vector + 4) <= (nuint)last;
		if (!flag)
		{
			_invalid_parameter_noinfo();
		}
		ButtonHandleSlot* first = (ButtonHandleSlot*)*(int*)((nint)vector + 4);
		bool flag2 = (nuint)first <= (uint)*(int*)((nint)vector + 8);
		if (!flag2)
		{
			_invalid_parameter_noinfo();
		}
		if (first != last)
		{
			ButtonHandleSlot* newLast = CopyButtonsForward(last, (ButtonHandleSlot*)*(int*)((nint)vector + 8), first, default, default, default);
			FreeButtonRange(vector, newLast, (ButtonHandleSlot*)*(int*)((nint)vector + 8));
			*(int*)((nint)vector + 8) = (int)newLast;
		}
	}

	/// <summary>
	/// Frees the text box handle and zeroes the slot.
	/// </summary>
	[DebuggerStepThrough]
	internal static unsafe void FreeTextBoxHandleSlot(TextBoxHandleSlot* handle)
	{
		GCHandle hndl = (GCHandle)new IntPtr(*(int*)handle);
		hndl.Free();
		*(int*)handle = default;
	}

	/// <summary>
	/// The position slot takes the node pointer stored at offset 4 of the container, and the owner
	/// slot takes the container.
	/// </summary>
	internal static unsafe std.XContainer.iterator* CreateXIterator(std.XContainer* container, std.XContainer.iterator* iterator)
	{
		*(int*)((nint)iterator + 4) = *(int*)((nint)container + 4);
		*(int*)iterator = (int)container;
		return iterator;
	}

	/// <summary>
	/// Sets up the vector with room for capacity slots and no elements; capacity 0 returns false
	/// and leaves the vector zeroed.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool ReserveTextBoxVector(std.TextBoxVector* vector, uint capacity)
	{
		*(int*)((nint)vector + 4) = default;
		*(int*)((nint)vector + 8) = default;
		*(int*)((nint)vector + 12) = default;
		if (capacity == 0U)
		{
			return false;
		}
		// 1073741823 is the largest count whose byte size, capacity * 4, fits in 32 bits; larger
		// requests throw before allocating.
		bool flag = 1073741823U < capacity;
		if (flag)
		{
			ThrowVectorTooLong();
		}
		// Begin and end both point at the new block, so size is 0, and capacity end lies capacity
		// * 4 bytes on: capacity 5 gives a 20-byte block ending at begin + 20.
		TextBoxHandleSlot* ptr = (TextBoxHandleSlot*)operator_new(capacity * 4U);
		*(int*)((nint)vector + 4) = (int)ptr;
		*(int*)((nint)vector + 8) = (int)ptr;
		*(int*)((nint)vector + 12) = (int)((int)capacity * 4 + (nint)ptr);
		return true;
	}

	/// <summary>
	/// Frees the GCHandle in each slot of [first, last) and zeroes it; storage is untouched and an
	/// empty range does nothing.
	/// </summary>
	internal static unsafe void FreeTextBoxRange(std.TextBoxVector* vector, TextBoxHandleSlot* first, TextBoxHandleSlot* last)
	{
		TextBoxHandleSlot* ptr = first;
		if ((nint)first != (nint)last)
		{
			do
			{
				GCHandle hndl = (GCHandle)new IntPtr(*(int*)ptr);
				hndl.Free();
				*(int*)ptr = default;
				ptr = (TextBoxHandleSlot*)((nint)ptr + 4);
			}
			while ((nint)ptr != (nint)last);
		}
	}

	/// <summary>
	/// Same steps as ClearTextBoxVector: handles freed, block deleted, pointers zeroed.
	/// </summary>
	internal static unsafe void DestroyTextBoxVector(std.TextBoxVector* vector)
	{
		uint first = (uint)*(int*)((nint)vector + 4);
		if (first != 0U)
		{
			FreeTextBoxRange(vector, (TextBoxHandleSlot*)first, (TextBoxHandleSlot*)*(int*)((nint)vector + 8));
			TextBoxHandleSlot* ptr = (TextBoxHandleSlot*)*(int*)((nint)vector + 4);
			if (ptr != null)
			{
				operator_delete(ptr);
			}
		}
		*(int*)((nint)vector + 4) = default;
		*(int*)((nint)vector + 8) = default;
		*(int*)((nint)vector + 12) = default;
	}

	/// <summary>
	/// Frees each button handle in [first, last) and zeroes its slot; every slot in the range must
	/// hold a live handle.
	/// </summary>
	internal static unsafe void FreeButtonRange(std.ButtonVector* vector, ButtonHandleSlot* first, ButtonHandleSlot* last)
	{
		ButtonHandleSlot* ptr = first;
		if ((nint)first != (nint)last)
		{
			do
			{
				GCHandle hndl = (GCHandle)new IntPtr(*(int*)ptr);
				hndl.Free();
				*(int*)ptr = default;
				ptr = (ButtonHandleSlot*)((nint)ptr + 4);
			}
			while ((nint)ptr != (nint)last);
		}
	}

	/// <summary>
	/// Both iterators must share a non-null owner, enforced through _invalid_parameter_noinfo;
	/// equality then depends only on the node pointer at offset 4.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsXIteratorEqual(std.XContainer.const_iterator* left, std.XContainer.const_iterator* right)
	{
		uint owner = (uint)*(int*)left;
		if (owner == 0U || (int)owner != *(int*)right)
		{
			_invalid_parameter_noinfo();
		}
		return *(int*)((nint)left + 4) == *(int*)((nint)right + 4);
	}

	/// <summary>
	/// Returns the node pointer held in the iterator's second slot.
	/// </summary>
	internal static unsafe std.XTreeBase._Node* GetXIteratorNode(std.XContainer.const_iterator* iterator)
	{
		return (std.XTreeBase._Node*)*(int*)((nint)iterator + 4);
	}

	/// <summary>
	/// Returns the address of the byte 21 bytes into the node for the caller to read or write.
	/// </summary>
	internal static unsafe sbyte* GetXNodeValueAddress(std.XTreeBase._Node* node)
	{
		return (sbyte*)((nint)node + 21);
	}

	/// <summary>
	/// Links sit at fixed offsets (left 0, right 4, parent 8); each accessor returns the link's
	/// address so callers can rewire it.
	/// </summary>
	internal static unsafe std.XTreeBase._Node** GetXNodeLeftLink(std.XTreeBase._Node* node)
	{
		return (std.XTreeBase._Node**)node;
	}

	internal static unsafe std.XTreeBase._Node** GetXNodeRightLink(std.XTreeBase._Node* node)
	{
		return (std.XTreeBase._Node**)((nint)node + 4);
	}

	internal static unsafe std.XTreeBase._Node** GetXNodeParentLink(std.XTreeBase._Node* node)
	{
		return (std.XTreeBase._Node**)((nint)node + 8);
	}

	/// <summary>
	/// Reads the header node pointer at offset 4 of the container and returns that node's parent
	/// link address (offset 8).
	/// </summary>
	internal static unsafe std.XTreeBase._Node** GetXHeadLink(std.XContainer* container)
	{
		return (std.XTreeBase._Node**)(*(int*)((nint)container + 4) + 8);
	}

	/// <summary>
	/// Same link layout as X nodes: left 0, right 4, parent 8.
	/// </summary>
	internal static unsafe std.YTreeBase._Node** GetYNodeLeftLink(std.YTreeBase._Node* node)
	{
		return (std.YTreeBase._Node**)node;
	}

	internal static unsafe std.YTreeBase._Node** GetYNodeRightLink(std.YTreeBase._Node* node)
	{
		return (std.YTreeBase._Node**)((nint)node + 4);
	}

	internal static unsafe std.YTreeBase._Node** GetYNodeParentLink(std.YTreeBase._Node* node)
	{
		return (std.YTreeBase._Node**)((nint)node + 8);
	}

	/// <summary>
	/// Owner slot is the container; position is the header node pointer from the container's offset
	/// 4.
	/// </summary>
	internal static unsafe std.YContainer.iterator* CreateYIterator(std.YContainer* container, std.YContainer.iterator* iterator)
	{
		*(int*)((nint)iterator + 4) = *(int*)((nint)container + 4);
		*(int*)iterator = (int)container;
		return iterator;
	}

	/// <summary>
	/// Left link at offset 0, right at 4, parent at 8, as for the other node kinds.
	/// </summary>
	internal static unsafe std.ZTreeBase._Node** GetZNodeLeftLink(std.ZTreeBase._Node* node)
	{
		return (std.ZTreeBase._Node**)node;
	}

	internal static unsafe std.ZTreeBase._Node** GetZNodeRightLink(std.ZTreeBase._Node* node)
	{
		return (std.ZTreeBase._Node**)((nint)node + 4);
	}

	internal static unsafe std.ZTreeBase._Node** GetZNodeParentLink(std.ZTreeBase._Node* node)
	{
		return (std.ZTreeBase._Node**)((nint)node + 8);
	}

	/// <summary>
	/// Owner is the container; position is the header node pointer at offset 4.
	/// </summary>
	internal static unsafe std.ZContainer.iterator* CreateZIterator(std.ZContainer* container, std.ZContainer.iterator* iterator)
	{
		*(int*)((nint)iterator + 4) = *(int*)((nint)container + 4);
		*(int*)iterator = (int)container;
		return iterator;
	}

	/// <summary>
	/// Left link of the node, at offset 0.
	/// </summary>
	internal static unsafe std.AbTreeBase._Node** GetAbNodeLeftLink(std.AbTreeBase._Node* node)
	{
		return (std.AbTreeBase._Node**)node;
	}

	internal static unsafe std.AbTreeBase._Node** GetAbNodeRightLink(std.AbTreeBase._Node* node)
	{
		return (std.AbTreeBase._Node**)((nint)node + 4);
	}

	internal static unsafe std.AbTreeBase._Node** GetAbNodeParentLink(std.AbTreeBase._Node* node)
	{
		return (std.AbTreeBase._Node**)((nint)node + 8);
	}

	/// <summary>
	/// Owner is the container; position is the header node pointer at offset 4.
	/// </summary>
	internal static unsafe std.AbContainer.iterator* CreateAbIterator(std.AbContainer* container, std.AbContainer.iterator* iterator)
	{
		*(int*)((nint)iterator + 4) = *(int*)((nint)container + 4);
		*(int*)iterator = (int)container;
		return iterator;
	}

	/// <summary>
	/// Moves to the next node through IncrementXIterator and returns the same iterator, so the call
	/// acts as a prefix increment.
	/// </summary>
	internal static unsafe std.XContainer.iterator* AdvanceXIterator(std.XContainer.iterator* iterator)
	{
		IncrementXIterator((std.XContainer.const_iterator*)iterator);
		return iterator;
	}

	/// <summary>
	/// Address of the byte 20 bytes into an X node, just before the byte returned by
	/// GetXNodeValueAddress.
	/// </summary>
	internal static unsafe sbyte* GetXNodeFlag(std.XTreeBase._Node* node)
	{
		return (sbyte*)((nint)node + 20);
	}

	/// <summary>
	/// Address of the header node's right link (offset 4), found through the header pointer at
	/// offset 4 of the container.
	/// </summary>
	internal static unsafe std.XTreeBase._Node** GetXSentinelLink(std.XContainer* container)
	{
		return (std.XTreeBase._Node**)(*(int*)((nint)container + 4) + 4);
	}

	/// <summary>
	/// Y nodes keep this byte at offset 33, not 20 as X nodes do.
	/// </summary>
	internal static unsafe sbyte* GetYNodeFlag(std.YTreeBase._Node* node)
	{
		return (sbyte*)((nint)node + 33);
	}

	/// <summary>
	/// Parent link (offset 8) of the header node held at offset 4 of the container.
	/// </summary>
	internal static unsafe std.YTreeBase._Node** GetYHeadLink(std.YContainer* container)
	{
		return (std.YTreeBase._Node**)(*(int*)((nint)container + 4) + 8);
	}

	/// <summary>
	/// Right link (offset 4) of the container's header node.
	/// </summary>
	internal static unsafe std.YTreeBase._Node** GetYSentinelLink(std.YContainer* container)
	{
		return (std.YTreeBase._Node**)(*(int*)((nint)container + 4) + 4);
	}

	/// <summary>
	/// Byte at offset 33 of a Z node.
	/// </summary>
	internal static unsafe sbyte* GetZNodeFlag(std.ZTreeBase._Node* node)
	{
		return (sbyte*)((nint)node + 33);
	}

	/// <summary>
	/// Parent link of the Z container's header node.
	/// </summary>
	internal static unsafe std.ZTreeBase._Node** GetZHeadLink(std.ZContainer* container)
	{
		return (std.ZTreeBase._Node**)(*(int*)((nint)container + 4) + 8);
	}

	/// <summary>
	/// Right link of the Z container's header node.
	/// </summary>
	internal static unsafe std.ZTreeBase._Node** GetZSentinelLink(std.ZContainer* container)
	{
		return (std.ZTreeBase._Node**)(*(int*)((nint)container + 4) + 4);
	}

	/// <summary>
	/// Byte at offset 33 of an Ab node.
	/// </summary>
	internal static unsafe sbyte* GetAbNodeFlag(std.AbTreeBase._Node* node)
	{
		return (sbyte*)((nint)node + 33);
	}

	/// <summary>
	/// Parent link of the Ab container's header node.
	/// </summary>
	internal static unsafe std.AbTreeBase._Node** GetAbHeadLink(std.AbContainer* container)
	{
		return (std.AbTreeBase._Node**)(*(int*)((nint)container + 4) + 8);
	}

	/// <summary>
	/// Right link of the Ab container's header node.
	/// </summary>
	internal static unsafe std.AbTreeBase._Node** GetAbSentinelLink(std.AbContainer* container)
	{
		return (std.AbTreeBase._Node**)(*(int*)((nint)container + 4) + 4);
	}

	/// <summary>
	/// Same owner check and position comparison as IsXIteratorEqual, for Y iterators.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsYIteratorEqual(std.YContainer.const_iterator* left, std.YContainer.const_iterator* right)
	{
		uint owner = (uint)*(int*)left;
		if (owner == 0U || (int)owner != *(int*)right)
		{
			_invalid_parameter_noinfo();
		}
		return *(int*)((nint)left + 4) == *(int*)((nint)right + 4);
	}

	/// <summary>
	/// Same owner check and position comparison, for Z iterators.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsZIteratorEqual(std.ZContainer.const_iterator* left, std.ZContainer.const_iterator* right)
	{
		uint owner = (uint)*(int*)left;
		if (owner == 0U || (int)owner != *(int*)right)
		{
			_invalid_parameter_noinfo();
		}
		return *(int*)((nint)left + 4) == *(int*)((nint)right + 4);
	}

	/// <summary>
	/// Same owner check and position comparison, for Ab iterators.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsAbIteratorEqual(std.AbContainer.const_iterator* left, std.AbContainer.const_iterator* right)
	{
		uint owner = (uint)*(int*)left;
		if (owner == 0U || (int)owner != *(int*)right)
		{
			_invalid_parameter_noinfo();
		}
		return *(int*)((nint)left + 4) == *(int*)((nint)right + 4);
	}

	/// <summary>
	/// Address of the byte at offset 32, just before the one returned by GetYNodeFlag.
	/// </summary>
	internal static unsafe sbyte* GetYNodeColor(std.YTreeBase._Node* node)
	{
		return (sbyte*)((nint)node + 32);
	}

	internal static unsafe sbyte* GetZNodeColor(std.ZTreeBase._Node* node)
	{
		return (sbyte*)((nint)node + 32);
	}

	internal static unsafe sbyte* GetAbNodeColor(std.AbTreeBase._Node* node)
	{
		return (sbyte*)((nint)node + 32);
	}

	/// <summary>
	/// Advances through IncrementYIterator and returns the iterator itself.
	/// </summary>
	internal static unsafe std.YContainer.iterator* AdvanceYIterator(std.YContainer.iterator* iterator)
	{
		IncrementYIterator((std.YContainer.const_iterator*)iterator);
		return iterator;
	}

	/// <summary>
	/// Position slot of the iterator, read as a Y node pointer.
	/// </summary>
	internal static unsafe std.YTreeBase._Node* GetYIteratorNode(std.YContainer.const_iterator* iterator)
	{
		return (std.YTreeBase._Node*)*(int*)((nint)iterator + 4);
	}

	/// <summary>
	/// Advances through IncrementZIterator and returns the iterator itself.
	/// </summary>
	internal static unsafe std.ZContainer.iterator* AdvanceZIterator(std.ZContainer.iterator* iterator)
	{
		IncrementZIterator((std.ZContainer.const_iterator*)iterator);
		return iterator;
	}

	internal static unsafe std.ZTreeBase._Node* GetZIteratorNode(std.ZContainer.const_iterator* iterator)
	{
		return (std.ZTreeBase._Node*)*(int*)((nint)iterator + 4);
	}

	/// <summary>
	/// Advances through IncrementAbIterator and returns the iterator itself.
	/// </summary>
	internal static unsafe std.AbContainer.iterator* AdvanceAbIterator(std.AbContainer.iterator* iterator)
	{
		IncrementAbIterator((std.AbContainer.const_iterator*)iterator);
		return iterator;
	}

	internal static unsafe std.AbTreeBase._Node* GetAbIteratorNode(std.AbContainer.const_iterator* iterator)
	{
		return (std.AbTreeBase._Node*)*(int*)((nint)iterator + 4);
	}

	/// <summary>
	/// Deletes the storage block without touching elements and zeroes begin, end and capacity; a
	/// second call sees a null begin and only zeroes again.
	/// </summary>
	internal static unsafe void ReleaseContainerVector(std.ContainerVector* buffer)
	{
		uint first = (uint)*(int*)((nint)buffer + 4);
		if (first != 0U)
		{
			operator_delete((void*)first);
		}
		*(int*)((nint)buffer + 4) = default;
		*(int*)((nint)buffer + 8) = default;
		*(int*)((nint)buffer + 12) = default;
	}
}
