/*
 * Helpers that work on native objects by fixed byte offsets. Vectors keep their first, last and
 * end-of-capacity pointers at offsets 4, 8 and 12. Checked iterators keep the owning container at
 * offset 0 and the position at offset 4. Handle slots store a 32-bit GCHandle value that refers to
 * a managed control. Two pieces of state are shared: the static dataManager pointer, set by
 * InitDataManager and read by GetDataManager and similar callers, and the static stringCache, used
 * by CreateGuiTag. CreateKuidBrowser must run before ShowKuidBrowser so that the handle at offset
 * 268 holds a KUIDBrowser.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Jet;
using TET;
using TETLib;

internal partial class Module1
{
	/// <summary>
	/// Deletes the vector's storage without any per-element cleanup, then zeroes first, last and
	/// end so the vector reads as empty.
	/// </summary>
	internal unsafe static void FreeVector(std.ComboVector* vector)
	{
		// A zero first pointer means nothing was allocated, so only the three fields are cleared.
		uint first = (uint)(*(int*)((nint)vector + 4));
		if (first != 0u)
		{
			operator_delete((void*)first);
		}
		*(int*)((nint)vector + 4) = 0;
		*(int*)((nint)vector + 8) = 0;
		*(int*)((nint)vector + 12) = 0;
	}

	/// <summary>
	/// Makes every slot in [_First, _Last) refer to the object that _Val's handle targets. Each
	/// destination slot must already hold an allocated GCHandle, because only its Target is
	/// replaced and no handle is created. An empty range changes nothing.
	/// </summary>
	internal unsafe static void CopyTextBoxHandles(TextBoxHandleSlot* _First, TextBoxHandleSlot* _Last, TextBoxHandleSlot* _Val)
	{
		if (_First != _Last)
		{
			TextBox textBox;
			do
			{
				// The first four bytes of a slot are its handle value read as an int; the source
				// is re-read on every pass.
				GCHandle source = (GCHandle)new IntPtr(*(int*)_Val);
				textBox = (TextBox)source.Target;
				GCHandle destination = (GCHandle)new IntPtr(*(int*)_First);
				destination.Target = textBox;
				_First++;
			}
			while (_First != _Last);
		}
	}

	/// <summary>
	/// Button counterpart of CopyTextBoxHandles, with the same rule that destination handles must
	/// already exist.
	/// </summary>
	internal unsafe static void CopyButtonHandles(ButtonHandleSlot* _First, ButtonHandleSlot* _Last, ButtonHandleSlot* _Val)
	{
		if (_First != _Last)
		{
			Button button;
			do
			{
				GCHandle source = (GCHandle)new IntPtr(*(int*)_Val);
				button = (Button)source.Target;
				GCHandle destination = (GCHandle)new IntPtr(*(int*)_First);
				destination.Target = button;
				_First++;
			}
			while (_First != _Last);
		}
	}

	/// <summary>
	/// Constructs a slot in place by allocating a new GCHandle to the object behind _Val's handle,
	/// so the two slots own separate handles that are freed separately. A null _Ptr skips
	/// construction, and helper is not read.
	/// </summary>
	internal unsafe static void AllocTextBoxHandle(std.TextBoxHandleAllocator* helper, TextBoxHandleSlot* _Ptr, TextBoxHandleSlot* _Val)
	{
		if (_Ptr != null)
		{
			GCHandle source = (GCHandle)new IntPtr(*(int*)_Val);
			*(int*)_Ptr = (int)((IntPtr)GCHandle.Alloc(source.Target)).ToPointer();
		}
	}

	/// <summary>
	/// Frees the slot's handle and zeroes the slot; the slot must hold a live handle on entry.
	/// </summary>
	internal unsafe static void FreeTextBoxHandle(std.TextBoxHandleAllocator* helper, TextBoxHandleSlot* _Ptr)
	{
		GCHandle handle = (GCHandle)new IntPtr(*(int*)_Ptr);
		handle.Free();
		*(int*)_Ptr = 0;
	}

	internal unsafe static void AllocButtonHandle(std.ButtonHandleAllocator* helper, ButtonHandleSlot* _Ptr, ButtonHandleSlot* _Val)
	{
		if (_Ptr != null)
		{
			GCHandle source = (GCHandle)new IntPtr(*(int*)_Val);
			*(int*)_Ptr = (int)((IntPtr)GCHandle.Alloc(source.Target)).ToPointer();
		}
	}

	internal unsafe static void FreeButtonHandle(std.ButtonHandleAllocator* helper, ButtonHandleSlot* _Ptr)
	{
		GCHandle handle = (GCHandle)new IntPtr(*(int*)_Ptr);
		handle.Free();
		*(int*)_Ptr = 0;
	}

	/// <summary>
	/// Assigns from [_First, _Last) to consecutive slots starting at _Dest, retargeting the
	/// existing destination handles. Returns the slot just past the last write; copying 3 slots
	/// returns _Dest + 3. Walking upward gives the right result when the destination starts at or
	/// below the source. The tag arguments only select this overload.
	/// </summary>
	internal unsafe static TextBoxHandleSlot* CopyTextBoxesForward(TextBoxHandleSlot* _First, TextBoxHandleSlot* _Last, TextBoxHandleSlot* _Dest, std.forward_iterator_tag forwardTag, std._Nonscalar_ptr_iterator_tag nonscalarTag, std._Range_checked_iterator_tag rangeCheckedTag)
	{
		if (_First != _Last)
		{
			TextBox textBox;
			do
			{
				GCHandle source = (GCHandle)new IntPtr(*(int*)_First);
				textBox = (TextBox)source.Target;
				GCHandle destination = (GCHandle)new IntPtr(*(int*)_Dest);
				destination.Target = textBox;
				_Dest++;
				_First++;
			}
			while (_First != _Last);
		}
		return _Dest;
	}

	/// <summary>
	/// Button counterpart of CopyTextBoxesForward; it returns _Dest advanced by the number of
	/// elements copied.
	/// </summary>
	internal unsafe static ButtonHandleSlot* CopyButtonsForward(ButtonHandleSlot* _First, ButtonHandleSlot* _Last, ButtonHandleSlot* _Dest, std.forward_iterator_tag forwardTag, std._Nonscalar_ptr_iterator_tag nonscalarTag, std._Range_checked_iterator_tag rangeCheckedTag)
	{
		if (_First != _Last)
		{
			Button button;
			do
			{
				GCHandle source = (GCHandle)new IntPtr(*(int*)_First);
				button = (Button)source.Target;
				GCHandle destination = (GCHandle)new IntPtr(*(int*)_Dest);
				destination.Target = button;
				_Dest++;
				_First++;
			}
			while (_First != _Last);
		}
		return _Dest;
	}

	/// <summary>
	/// Copies from the back: _Last and _Dest are decremented before each assignment, so _Dest marks
	/// the end of the destination and the returned pointer is its start. For a 2-element range with
	/// _Dest at slot 5, slots 4 and 3 are written and slot 3 is returned. Back-to-front order keeps
	/// overlapping ranges correct when the destination lies above the source.
	/// </summary>
	internal unsafe static TextBoxHandleSlot* CopyTextBoxesBackward(TextBoxHandleSlot* _First, TextBoxHandleSlot* _Last, TextBoxHandleSlot* _Dest, std.forward_iterator_tag forwardTag, std._Nonscalar_ptr_iterator_tag nonscalarTag, std._Range_checked_iterator_tag rangeCheckedTag)
	{
		if (_First != _Last)
		{
			do
			{
				_Last--;
				_Dest--;
				GCHandle source = (GCHandle)new IntPtr(*(int*)_Last);
				TextBox textBox = (TextBox)source.Target;
				GCHandle destination = (GCHandle)new IntPtr(*(int*)_Dest);
				destination.Target = textBox;
			}
			while (_Last != _First);
		}
		return _Dest;
	}

	/// <summary>
	/// Button counterpart of CopyTextBoxesBackward.
	/// </summary>
	internal unsafe static ButtonHandleSlot* CopyButtonsBackward(ButtonHandleSlot* _First, ButtonHandleSlot* _Last, ButtonHandleSlot* _Dest, std.forward_iterator_tag forwardTag, std._Nonscalar_ptr_iterator_tag nonscalarTag, std._Range_checked_iterator_tag rangeCheckedTag)
	{
		if (_First != _Last)
		{
			do
			{
				_Last--;
				_Dest--;
				GCHandle source = (GCHandle)new IntPtr(*(int*)_Last);
				Button button = (Button)source.Target;
				GCHandle destination = (GCHandle)new IntPtr(*(int*)_Dest);
				destination.Target = button;
			}
			while (_Last != _First);
		}
		return _Dest;
	}

	/// <summary>
	/// Returns the address of the name stored at byte offset 92 of the mesh record; nothing is
	/// copied.
	/// </summary>
	internal unsafe static PString* GetMeshName(MeshData* mesh)
	{
		return (PString*)((nint)mesh + 92);
	}

	internal unsafe static void LoadGuiContainer(GUIContainer* _this, TagContainer* childTemplate, [MarshalAs(UnmanagedType.U1)] bool loading)
	{
		UpdateContainerEditor((Container*)_this, childTemplate, loading);
	}

	/// <summary>
	/// Allocates 112 bytes, constructs a GUITag there, and stores ID at offset 16 and parent at
	/// offset 20. The tag then takes its own counted reference to the cached string node behind
	/// name.
	/// </summary>
	internal unsafe static TETLib.Tag* CreateGuiTag(GUIContainer* _this, uint ID, Container* parent, PString* name)
	{
		GUITag* memory = (GUITag*)operator_new(112u);
		GUITag* ptr;
		// If ConstructGuiTag throws, constructed stays false and the finally block frees the raw
		// block before the exception continues; on success the block is kept.
		bool constructed = false;
		try
		{
			if (memory != null)
			{
				ptr = ConstructGuiTag(memory);
			}
			else
			{
				ptr = (GUITag*)null;
			}
			constructed = true;
		}
		finally
		{
			if (!constructed)
			{
				operator_delete((void*)memory);
			}
		}
		*(int*)((nint)ptr + 16) = (int)ID;
		*(int*)((nint)ptr + 20) = (int)parent;
		// The constructed tag may already hold a name node at offset 4; that node is released to
		// the shared cache before being overwritten.
		uint current = (uint)(*(int*)((nint)ptr + 4));
		if (current != 0u)
		{
			ReleaseCachedString((PStringCache*)*(int*)stringCache, (PStringCache.Node*)current);
		}
		// A PString's first field is its cache node pointer. A null node stores a null name and
		// leaves all counts unchanged.
		PStringCache.Node* node = (PStringCache.Node*)*(int*)name;
		PStringCache* cache = (PStringCache*)*(int*)stringCache;
		if (node != null)
		{
			// Under the cache lock, both the node's count at offset 16 and the cache's counter at
			// offset 4 rise by one, so these updates do not interleave with other lock holders.
			LockStringCache(cache);
			*(int*)((nint)node + 16) = *(int*)((nint)node + 16) + 1;
			*(int*)((nint)cache + 4) = *(int*)((nint)cache + 4) + 1;
			UnlockStringCache(cache);
		}
		*(int*)((nint)ptr + 4) = (int)node;
		return (TETLib.Tag*)ptr;
	}

	/// <summary>
	/// Frees the slot's handle and zeroes the slot; the same pattern repeats for the other slot
	/// kinds below.
	/// </summary>
	internal unsafe static void FreeGoHandle(GoHandleSlot* _Ptr)
	{
		GCHandle handle = (GCHandle)new IntPtr(*(int*)_Ptr);
		handle.Free();
		*(int*)_Ptr = 0;
	}

	internal unsafe static void FreeGpHandle(GpHandleSlot* _Ptr)
	{
		GCHandle handle = (GCHandle)new IntPtr(*(int*)_Ptr);
		handle.Free();
		*(int*)_Ptr = 0;
	}

	/// <summary>
	/// Reads the Label through the handle without freeing or changing it.
	/// </summary>
	internal unsafe static Label GetLabelTarget(LabelHandleSlot* _Ptr)
	{
		GCHandle handle = (GCHandle)new IntPtr(*(int*)_Ptr);
		return (Label)handle.Target;
	}

	[DebuggerStepThrough]
	internal unsafe static void FreeGrHandle(GrHandleSlot* _Ptr)
	{
		GCHandle handle = (GCHandle)new IntPtr(*(int*)_Ptr);
		handle.Free();
		*(int*)_Ptr = 0;
	}

	[DebuggerStepThrough]
	internal unsafe static void FreeGsHandle(GsHandleSlot* _Ptr)
	{
		GCHandle handle = (GCHandle)new IntPtr(*(int*)_Ptr);
		handle.Free();
		*(int*)_Ptr = 0;
	}

	/// <summary>
	/// Zeroes first, last and end so the vector starts empty with no allocation; returns the same
	/// pointer.
	/// </summary>
	internal unsafe static std.AnsiStringVector* InitAnsiVector(std.AnsiStringVector* _this)
	{
		*(int*)((nint)_this + 4) = 0;
		*(int*)((nint)_this + 8) = 0;
		*(int*)((nint)_this + 12) = 0;
		return _this;
	}

	/// <summary>
	/// Releases every string and the storage by way of ReleaseAnsiStrings, which also zeroes the
	/// fields.
	/// </summary>
	internal unsafe static void DestroyAnsiVector(std.AnsiStringVector* _this)
	{
		ReleaseAnsiStrings(_this);
	}

	/// <summary>
	/// Counts elements as (last - first) &gt;&gt; 2 because each element is 4 bytes. For example,
	/// first 0x1000 and last 0x100C give 12 &gt;&gt; 2 = 3. A null first yields 0.
	/// </summary>
	internal unsafe static uint GetAnsiVectorSize(std.AnsiStringVector* _this)
	{
		uint num = (uint)(*(int*)((nint)_this + 4));
		int result;
		if (num == 0u)
		{
			result = 0;
		}
		else
		{
			result = *(int*)((nint)_this + 8) - (int)num >> 2;
		}
		return (uint)result;
	}

	internal unsafe static AnsiString* GetAnsiVectorItem(std.AnsiStringVector* _this, uint _Pos)
	{
		uint num = (uint)(*(int*)((nint)_this + 4));
		// Calls _invalid_parameter_noinfo when there is no storage or _Pos is not below the size;
		// for size 3, positions 0 to 2 pass.
		if (num == 0u || (uint)(*(int*)((nint)_this + 8) - (int)num >> 2) <= _Pos)
		{
			_invalid_parameter_noinfo();
		}
		// The element address is first + _Pos * 4; _Pos 2 gives first + 8.
		return (AnsiString*)((int)(_Pos * 4u) + *(int*)((nint)_this + 4));
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsContainerLess(std.ContainerLessComparer* comparer, Container** _Left, Container** _Right)
	{
		return (uint)(*(int*)_Left) < (uint)(*(int*)_Right);
	}

	/// <summary>
	/// Writes the 4-byte value at _Val into _Count consecutive slots starting at _Ptr. Returns _Ptr
	/// + _Count elements, so _Count 0 writes nothing and returns _Ptr.
	/// </summary>
	internal unsafe static TETLib.Tag** FillTagPointers(std.NativeTagList* list, TETLib.Tag** _Ptr, uint _Count, TETLib.Tag** _Val)
	{
		uint num = _Count;
		TETLib.Tag** ptr = (TETLib.Tag**)_Ptr;
		if (0u < _Count)
		{
			do
			{
				*(int*)ptr = *(int*)_Val;
				num--;
				ptr = (TETLib.Tag**)((nint)ptr + 4);
			}
			while (num > 0);
		}
		return (TETLib.Tag**)((_Count * 4) + (nint)_Ptr);
	}

	/// <summary>
	/// Builds a checked iterator: the result is cleared, then gets the vector at offset 0 and the
	/// first pointer at offset 4. A first pointer above last triggers the invalid-parameter call.
	/// </summary>
	internal unsafe static std.TextBoxIterator* GetBeginIterator(std.TextBoxVector* _this, std.TextBoxIterator* _Result)
	{
		TextBoxHandleSlot* _First = (TextBoxHandleSlot*)*(int*)((nint)_this + 4);
		*(int*)_Result = 0;
		if ((nuint)(nint)_First > (uint)(*(int*)((nint)_this + 8)))
		{
			_invalid_parameter_noinfo();
		}
		*(int*)_Result = (int)_this;
		*(int*)((nint)_Result + 4) = (int)_First;
		return _Result;
	}

	/// <summary>
	/// Same as GetBeginIterator but positioned at last (offset 8), which is one past the final
	/// element.
	/// </summary>
	internal unsafe static std.TextBoxIterator* GetEndIterator(std.TextBoxVector* _this, std.TextBoxIterator* _Result)
	{
		TextBoxHandleSlot* ptr = (TextBoxHandleSlot*)*(int*)((nint)_this + 8);
		*(int*)_Result = 0;
		if ((uint)(*(int*)((nint)_this + 4)) > (nuint)(nint)ptr)
		{
			_invalid_parameter_noinfo();
		}
		*(int*)_Result = (int)_this;
		*(int*)((nint)_Result + 4) = (int)ptr;
		return _Result;
	}

	/// <summary>
	/// Calls ReleaseAnsiString on each 4-byte element from first up to last, deletes the storage,
	/// then zeroes first, last and end. A null first skips releasing and deleting but still clears
	/// the fields.
	/// </summary>
	internal unsafe static void ReleaseAnsiStrings(std.AnsiStringVector* _this)
	{
		uint first = (uint)(*(int*)((nint)_this + 4));
		if (first != 0u)
		{
			AnsiString* last = (AnsiString*)*(int*)((nint)_this + 8);
			AnsiString* current = (AnsiString*)first;
			if (current != last)
			{
				do
				{
					ReleaseAnsiString(current);
					current = (AnsiString*)((nint)current + 4);
				}
				while (current != last);
			}
			AnsiString* storage = (AnsiString*)*(int*)((nint)_this + 4);
			if (storage != null)
			{
				operator_delete(storage);
			}
		}
		*(int*)((nint)_this + 4) = 0;
		*(int*)((nint)_this + 8) = 0;
		*(int*)((nint)_this + 12) = 0;
	}

	/// <summary>
	/// Releases the strings in [_First, _Last) only; the vector's pointers and storage are left
	/// unchanged.
	/// </summary>
	internal unsafe static void DestroyAnsiRange(std.AnsiStringVector* _this, AnsiString* _First, AnsiString* _Last)
	{
		for (AnsiString* result = (AnsiString*)_First; result != _Last; result = (AnsiString*)((nint)result + 4))
		{
			ReleaseAnsiString(result);
		}
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool AreIteratorsUnequal(std.PStringIterator* left, std.PStringIterator* right)
	{
		uint num = (uint)(*(int*)left);
		if (num == 0u || (int)num != *(int*)right)
		{
			_invalid_parameter_noinfo();
		}
		return *(int*)((nint)left + 4) != *(int*)((nint)right + 4);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool AreIteratorsUnequal(std.TagIterator* left, std.TagIterator* right)
	{
		uint num = (uint)(*(int*)left);
		if (num == 0u || (int)num != *(int*)right)
		{
			_invalid_parameter_noinfo();
		}
		return *(int*)((nint)left + 4) != *(int*)((nint)right + 4);
	}

	/// <summary>
	/// Moves (last - first) / 4 tag pointers to _Ptr in a single memmove_s call, which handles
	/// overlapping ranges. Returns the end of the destination; 5 tags move 20 bytes and return _Ptr
	/// plus 20 bytes.
	/// </summary>
	internal unsafe static TETLib.Tag** MoveTagsForward(std.NativeTagList* _this, TETLib.Tag** _First, TETLib.Tag** _Last, TETLib.Tag** _Ptr)
	{
		uint count = (uint)((int)_Last - (int)_First >> 2);
		int byteCount = (int)count * 4;
		nint result = byteCount + (nint)_Ptr;
		if (count > 0)
		{
			memmove_s((void*)_Ptr, (uint)byteCount, (void*)_First, (uint)byteCount);
		}
		return (TETLib.Tag**)result;
	}

	/// <summary>
	/// _Dest marks the end of the destination, so the start is _Dest minus the byte count and the
	/// whole block moves in one memmove_s. Three tags with _Dest at 0x2010 start at 0x2004, which
	/// is also the return value.
	/// </summary>
	internal unsafe static TETLib.Tag** MoveTagsBackward(TETLib.Tag** _First, TETLib.Tag** _Last, TETLib.Tag** _Dest)
	{
		int byteCount = (int)((int)_Last - (int)_First >> 2) * 4;
		TETLib.Tag** ptr = (TETLib.Tag**)((nint)_Dest - byteCount);
		if (byteCount / 4 > 0)
		{
			memmove_s((void*)ptr, (uint)byteCount, (void*)_First, (uint)byteCount);
		}
		return ptr;
	}

	/// <summary>
	/// Copies each element with CopyAnsiString instead of a block move, walking from the back.
	/// Every source pointer is shifted by the constant gap _Dest - _Last; a gap of 8 puts each
	/// string two slots higher. Returns the start of the destination.
	/// </summary>
	internal unsafe static AnsiString* MoveAnsiStringsBackward(AnsiString* _First, AnsiString* _Last, AnsiString* _Dest)
	{
		AnsiString* ptr = (AnsiString*)((nint)_Dest - ((int)_Last - (int)_First >> 2 << 2));
		AnsiString* ptr2 = _Last;
		if (_First != _Last)
		{
			int num = (int)((nint)_Dest - (nint)_Last);
			do
			{
				ptr2 = (AnsiString*)((nint)ptr2 - 4);
				CopyAnsiString((AnsiString*)(num + (nint)ptr2), ptr2);
			}
			while (ptr2 != _First);
		}
		return ptr;
	}

	/// <summary>
	/// Stores the raw GUITag** at offset 4 of the holder; GetIteratorBase reads it back, and its
	/// tag argument only selects the overload.
	/// </summary>
	internal unsafe static void SetIteratorBase(std.IteratorBaseHolder* _this, GUITag** _Base)
	{
		*(int*)((nint)_this + 4) = (int)_Base;
	}

	internal unsafe static GUITag** GetIteratorBase(std.IteratorBaseHolder* _It, std._Different_checked_iterator_base_type_tag tag)
	{
		return (GUITag**)*(int*)((nint)_It + 4);
	}

	[DebuggerStepThrough]
	internal unsafe static void FreeWindowHandle(WindowHandleSlot* _Ptr)
	{
		GCHandle handle = (GCHandle)new IntPtr(*(int*)_Ptr);
		handle.Free();
		*(int*)_Ptr = 0;
	}

	[DebuggerStepThrough]
	internal unsafe static void FreeLabelHandle(LabelHandleSlot* _Ptr)
	{
		GCHandle handle = (GCHandle)new IntPtr(*(int*)_Ptr);
		handle.Free();
		*(int*)_Ptr = 0;
	}

	/// <summary>
	/// Element count computed the same way as GetAnsiVectorSize: (last - first) &gt;&gt; 2, or 0
	/// when first is null.
	/// </summary>
	internal unsafe static uint GetComboSize(std.ComboVector* _this)
	{
		uint num = (uint)(*(int*)((nint)_this + 4));
		int result;
		if (num == 0u)
		{
			result = 0;
		}
		else
		{
			result = *(int*)((nint)_this + 8) - (int)num >> 2;
		}
		return (uint)result;
	}

	/// <summary>
	/// Tree nodes keep their value at byte offset 12; this returns that address.
	/// </summary>
	internal unsafe static PString* GetNodeName(std.NameTree._Node* _Pnode)
	{
		return (PString*)((nint)_Pnode + 12);
	}

	/// <summary>
	/// Reinterprets the pointer without converting or copying anything.
	/// </summary>
	internal unsafe static PString* AsPString(std.ComboValue* _Val)
	{
		return (PString*)_Val;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool ReserveComboElements(std.ComboVector* _this, uint _Capacity)
	{
		*(int*)((nint)_this + 4) = 0;
		*(int*)((nint)_this + 8) = 0;
		*(int*)((nint)_this + 12) = 0;
		if (_Capacity == 0u)
		{
			return false;
		}
		// The limit keeps _Capacity * 4 within 32-bit unsigned range: 1073741823 * 4 = 4294967292.
		if (1073741823u < _Capacity)
		{
			ThrowVectorTooLong();
		}
		// After allocation, first and last both point at the storage (size 0) and end points at
		// storage + _Capacity * 4.
		ComboElement** ptr = (ComboElement**)operator_new(_Capacity * 4u);
		*(int*)((nint)_this + 4) = (int)ptr;
		*(int*)((nint)_this + 8) = (int)ptr;
		*(int*)((nint)_this + 12) = (int)(_Capacity * 4 + (nint)ptr);
		return true;
	}

	/// <summary>
	/// Runs VerifyIteratorOffset on the iterator viewed as its const form and returns the same
	/// pointer unchanged.
	/// </summary>
	internal unsafe static std.AbContainer.iterator* NormalizeComboIterator(std.AbContainer.iterator* _this)
	{
		VerifyIteratorOffset((std.AbContainer.const_iterator*)_this);
		return _this;
	}

	/// <summary>
	/// Begin and end iterators for the combo vector, built with the same clear-then-fill and order
	/// check as GetBeginIterator and GetEndIterator.
	/// </summary>
	internal unsafe static std.ComboIterator* GetComboBegin(std.ComboVector* _this, std.ComboIterator* _Result)
	{
		ComboElement** ptr = (ComboElement**)*(int*)((nint)_this + 4);
		*(int*)_Result = 0;
		if ((nuint)(nint)ptr > (uint)(*(int*)((nint)_this + 8)))
		{
			_invalid_parameter_noinfo();
		}
		*(int*)_Result = (int)_this;
		*(int*)((nint)_Result + 4) = (int)ptr;
		return _Result;
	}

	internal unsafe static std.ComboIterator* GetComboEnd(std.ComboVector* _this, std.ComboIterator* _Result)
	{
		ComboElement** ptr = (ComboElement**)*(int*)((nint)_this + 8);
		*(int*)_Result = 0;
		if ((uint)(*(int*)((nint)_this + 4)) > (nuint)(nint)ptr)
		{
			_invalid_parameter_noinfo();
		}
		*(int*)_Result = (int)_this;
		*(int*)((nint)_Result + 4) = (int)ptr;
		return _Result;
	}

	/// <summary>
	/// Each float is copied as its int bit pattern, so values are reproduced bit for bit. The
	/// vector argument is not read. Returns _Ptr + _Count.
	/// </summary>
	internal unsafe static float* FillFloats(std.FloatVector* allocator, float* _Ptr, uint _Count, float* _Val)
	{
		uint num = _Count;
		float* ptr = (float*)_Ptr;
		if (0u < _Count)
		{
			do
			{
				*(int*)ptr = *(int*)_Val;
				num--;
				ptr = (float*)((nint)ptr + 4);
			}
			while (num > 0);
		}
		return (float*)((_Count * 4) + (nint)_Ptr);
	}

	/// <summary>
	/// Float counterpart of MoveTagsForward: a single overlap-aware memmove_s, returning the end of
	/// the destination.
	/// </summary>
	internal unsafe static float* MoveFloatsForward(std.FloatVector* _this, float* _First, float* _Last, float* _Ptr)
	{
		uint count = (uint)((int)_Last - (int)_First >> 2);
		int byteCount = (int)count * 4;
		nint result = byteCount + (nint)_Ptr;
		if (count > 0)
		{
			memmove_s((void*)_Ptr, (uint)byteCount, (void*)_First, (uint)byteCount);
		}
		return (float*)result;
	}

	/// <summary>
	/// Float counterpart of MoveTagsBackward: _Dest is the end of the destination and the returned
	/// pointer is its start.
	/// </summary>
	internal unsafe static float* MoveFloatsBackward(float* _First, float* _Last, float* _Dest)
	{
		int byteCount = (int)((int)_Last - (int)_First >> 2) * 4;
		float* ptr = (float*)((nint)_Dest - byteCount);
		if (byteCount / 4 > 0)
		{
			memmove_s((void*)ptr, (uint)byteCount, (void*)_First, (uint)byteCount);
		}
		return ptr;
	}

	/// <summary>
	/// Zeroes WindowStats field by field: ints at 0 to 12, a byte at 16, four-int groups at 20, 36,
	/// 52, 68 and 84, twenty ints from 100 to 176, and a byte at 180. Bytes not written, such as 17
	/// to 19, keep their contents.
	/// </summary>
	internal unsafe static WindowStats* ResetWindowStats(WindowStats* _this)
	{
		*(int*)_this = 0;
		*(int*)((nint)_this + 4) = 0;
		*(int*)((nint)_this + 8) = 0;
		*(int*)((nint)_this + 12) = 0;
		*((sbyte*)_this + 16) = 0;
		*(int*)((nint)_this + 20) = 0;
		*(int*)((nint)_this + 20 + 4) = 0;
		*(int*)((nint)_this + 20 + 8) = 0;
		*(int*)((nint)_this + 20 + 12) = 0;
		*(int*)((nint)_this + 36) = 0;
		*(int*)((nint)_this + 36 + 4) = 0;
		*(int*)((nint)_this + 36 + 8) = 0;
		*(int*)((nint)_this + 36 + 12) = 0;
		*(int*)((nint)_this + 52) = 0;
		*(int*)((nint)_this + 52 + 4) = 0;
		*(int*)((nint)_this + 52 + 8) = 0;
		*(int*)((nint)_this + 52 + 12) = 0;
		*(int*)((nint)_this + 68) = 0;
		*(int*)((nint)_this + 68 + 4) = 0;
		*(int*)((nint)_this + 68 + 8) = 0;
		*(int*)((nint)_this + 68 + 12) = 0;
		*(int*)((nint)_this + 84) = 0;
		*(int*)((nint)_this + 84 + 4) = 0;
		*(int*)((nint)_this + 84 + 8) = 0;
		*(int*)((nint)_this + 84 + 12) = 0;
		*(int*)((nint)_this + 100) = 0;
		*(int*)((nint)_this + 100 + 4) = 0;
		*(int*)((nint)_this + 100 + 8) = 0;
		*(int*)((nint)_this + 100 + 12) = 0;
		*(int*)((nint)_this + 100 + 16) = 0;
		*(int*)((nint)_this + 100 + 20) = 0;
		*(int*)((nint)_this + 100 + 24) = 0;
		*(int*)((nint)_this + 100 + 28) = 0;
		*(int*)((nint)_this + 100 + 32) = 0;
		*(int*)((nint)_this + 100 + 36) = 0;
		*(int*)((nint)_this + 100 + 40) = 0;
		*(int*)((nint)_this + 100 + 44) = 0;
		*(int*)((nint)_this + 100 + 48) = 0;
		*(int*)((nint)_this + 100 + 52) = 0;
		*(int*)((nint)_this + 100 + 56) = 0;
		*(int*)((nint)_this + 100 + 60) = 0;
		*(int*)((nint)_this + 100 + 64) = 0;
		*(int*)((nint)_this + 100 + 68) = 0;
		*(int*)((nint)_this + 100 + 72) = 0;
		*(int*)((nint)_this + 100 + 76) = 0;
		*((sbyte*)_this + 180) = 0;
		return _this;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool InitDataManager(sbyte* binDirectory)
	{
		// Allocates 488 bytes for a GUIDataManager, using the same free-if-the-constructor-throws
		// pattern as CreateGuiTag.
		GUIDataManager* memory = (GUIDataManager*)operator_new(488u);
		GUIDataManager* ptr;
		bool constructed = false;
		try
		{
			if (memory != null)
			{
				ptr = ConstructGuiDataManager(memory);
			}
			else
			{
				ptr = (GUIDataManager*)null;
			}
			constructed = true;
		}
		finally
		{
			if (!constructed)
			{
				operator_delete((void*)memory);
			}
		}
		// The manager is published to the static dataManager before SetBinDirectory and LoadData
		// run, and it stays stored even when LoadData returns false.
		dataManager = (DataManager*)ptr;
		SetBinDirectory((DataManager*)ptr, binDirectory);
		return LoadData(dataManager, binDirectory);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool CreateKuidBrowser(GUIDataManager* _this, RenderingData* renderingData)
	{
		if (!LoadRenderingWindows((DataManager*)_this, renderingData))
		{
			return false;
		}
		GCHandle handle = (GCHandle)new IntPtr(*(int*)((nint)_this + 268));
		KUIDBrowser browser = new KUIDBrowser();
		handle.Target = browser;
		return true;
	}

	internal unsafe static GUIDataManager* GetDataManager()
	{
		return (GUIDataManager*)dataManager;
	}

	/// <summary>
	/// Copies m_label from the GUIKUIDBrowser held by the handle at offset 272 into the browser's
	/// filter text, then shows the browser. CreateKuidBrowser must have run first so the handle at
	/// offset 268 targets a KUIDBrowser.
	/// </summary>
	internal unsafe static void ShowKuidBrowser(GUIDataManager* _this)
	{
		GCHandle handle = (GCHandle)new IntPtr(*(int*)((nint)_this + 272));
		GUIKUIDBrowser asking = (GUIKUIDBrowser)handle.Target;
		GCHandle browser = (GCHandle)new IntPtr(*(int*)((nint)_this + 268));
		((KUIDBrowser)browser.Target).m_filter.Text = asking.m_label;
		((KUIDBrowser)browser.Target).Show();
	}

	/// <summary>
	/// Deletes the GUITag vector's storage without per-element cleanup and zeroes first, last and
	/// end.
	/// </summary>
	internal unsafe static void FreeGuiTagVector(std.GuiTagVector* vector)
	{
		uint first = (uint)(*(int*)((nint)vector + 4));
		if (first != 0u)
		{
			operator_delete((void*)first);
		}
		*(int*)((nint)vector + 4) = 0;
		*(int*)((nint)vector + 8) = 0;
		*(int*)((nint)vector + 12) = 0;
	}

	/// <summary>
	/// Each of these tree node accessors returns the address of the value stored at byte offset 12.
	/// </summary>
	internal unsafe static Container** GetContainerNodeValue(std.ContainerTree._Node* _Pnode)
	{
		return (Container**)((nint)_Pnode + 12);
	}

	internal unsafe static PString* GetPStringNodeValue(std.PStringTree._Node* _Pnode)
	{
		return (PString*)((nint)_Pnode + 12);
	}

	internal unsafe static PString* GetTagNodeName(std.TagNameTree._Node* _Pnode)
	{
		return (PString*)((nint)_Pnode + 12);
	}

	/// <summary>
	/// Same allocation rules as ReserveComboElements: zero capacity returns false, the 1073741823
	/// limit applies, and the new vector starts with size 0.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool ReserveContainers(std.ContainerVector* buffer, uint _Capacity)
	{
		*(int*)((nint)buffer + 4) = 0;
		*(int*)((nint)buffer + 8) = 0;
		*(int*)((nint)buffer + 12) = 0;
		if (_Capacity == 0u)
		{
			return false;
		}
		if (1073741823u < _Capacity)
		{
			ThrowVectorTooLong();
		}
		Container** ptr = (Container**)operator_new(_Capacity * 4u);
		*(int*)((nint)buffer + 4) = (int)ptr;
		*(int*)((nint)buffer + 8) = (int)ptr;
		*(int*)((nint)buffer + 12) = (int)(_Capacity * 4 + (nint)ptr);
		return true;
	}

	internal unsafe static Container** AsContainerPointer(std.ContainerValue* _Val)
	{
		return (Container**)_Val;
	}

	internal unsafe static PString* AsPStringPointer(std.PStringValue* _Val)
	{
		return (PString*)_Val;
	}

	internal unsafe static PString* AsPStringRef(std.PStringRefValue* _Val)
	{
		return (PString*)_Val;
	}

	/// <summary>
	/// Each of these checks the iterator through VerifyIteratorOffset and returns it unchanged.
	/// </summary>
	internal unsafe static std.ZContainer.iterator* NormalizeZIterator(std.ZContainer.iterator* _this)
	{
		VerifyIteratorOffset((std.ZContainer.const_iterator*)_this);
		return _this;
	}

	internal unsafe static std.XContainer.iterator* NormalizeXIterator(std.XContainer.iterator* _this)
	{
		VerifyIteratorOffset((std.XContainer.const_iterator*)_this);
		return _this;
	}

	internal unsafe static std.YContainer.iterator* NormalizeYIterator(std.YContainer.iterator* _this)
	{
		VerifyIteratorOffset((std.YContainer.const_iterator*)_this);
		return _this;
	}

	/// <summary>
	/// Checked begin and end iterators for the Container vector: the owner goes at offset 0, the
	/// position at offset 4, and the first &lt;= last order is verified.
	/// </summary>
	internal unsafe static std.ContainerIterator* GetContainerBegin(std.ContainerVector* _this, std.ContainerIterator* _Result)
	{
		Container** ptr = (Container**)*(int*)((nint)_this + 4);
		*(int*)_Result = 0;
		if ((nuint)(nint)ptr > (uint)(*(int*)((nint)_this + 8)))
		{
			_invalid_parameter_noinfo();
		}
		*(int*)_Result = (int)_this;
		*(int*)((nint)_Result + 4) = (int)ptr;
		return _Result;
	}

	internal unsafe static std.ContainerIterator* GetContainerEnd(std.ContainerVector* _this, std.ContainerIterator* _Result)
	{
		Container** ptr = (Container**)*(int*)((nint)_this + 8);
		*(int*)_Result = 0;
		if ((uint)(*(int*)((nint)_this + 4)) > (nuint)(nint)ptr)
		{
			_invalid_parameter_noinfo();
		}
		*(int*)_Result = (int)_this;
		*(int*)((nint)_Result + 4) = (int)ptr;
		return _Result;
	}

	/// <summary>
	/// Checked begin and end iterators for the native tag list, built the same way as the Container
	/// ones.
	/// </summary>
	internal unsafe static std.TagIterator* GetTagBegin(std.NativeTagList* _this, std.TagIterator* _Result)
	{
		TETLib.Tag** ptr = (TETLib.Tag**)*(int*)((nint)_this + 4);
		*(int*)_Result = 0;
		if ((nuint)(nint)ptr > (uint)(*(int*)((nint)_this + 8)))
		{
			_invalid_parameter_noinfo();
		}
		*(int*)_Result = (int)_this;
		*(int*)((nint)_Result + 4) = (int)ptr;
		return _Result;
	}

	internal unsafe static std.TagIterator* GetTagEnd(std.NativeTagList* _this, std.TagIterator* _Result)
	{
		TETLib.Tag** ptr = (TETLib.Tag**)*(int*)((nint)_this + 8);
		*(int*)_Result = 0;
		if ((uint)(*(int*)((nint)_this + 4)) > (nuint)(nint)ptr)
		{
			_invalid_parameter_noinfo();
		}
		*(int*)_Result = (int)_this;
		*(int*)((nint)_Result + 4) = (int)ptr;
		return _Result;
	}
}
