/*
 * Provides low-level pointer helpers for native node, element, slot, entry and Wal storage. Sized
 * allocation routines choose between @new and bcwt by byte count. Release routines hand bctc a
 * byte count computed the same way, so a block must be released with the element size and count it
 * was allocated with. Small accessors reinterpret a pointer, read or write the 8-byte pointer
 * stored at an address, or add a fixed offset to it. Wal owner helpers keep one pointer in the
 * first 8 bytes of a WalOwner and destroy a displaced Wal with chas before freeing its 152 bytes.
 * Many members are casts, identity returns or empty bodies, giving callers a uniform set of hooks.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

internal partial class Module1
{
	#region Methods

	/// <summary>
	/// Sized form of the external release routine, taking the block and its byte count; the Wal
	/// helpers here pass 152 and DestroyCell passes 120.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void delete(void* p0, ulong p1);

	/// <summary>
	/// Unsized form of the same external release routine, taking only the block.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void delete(void* p0);

	/// <summary>
	/// Reinterprets the address without reading memory, so the result aliases the same storage as
	/// source.
	/// </summary>
	internal static unsafe NativeInterop.BwpHandle* CastToNodeHead(NativeInterop.NodeSource* source)
	{
		return (NativeInterop.BwpHandle*)source;
	}

	/// <summary>
	/// Returns a fixed limit; the source is never read, so any pointer, including null, gives the
	/// same value.
	/// </summary>
	internal static unsafe ulong GetNodeMaxCount(NativeInterop.NodeSource* source)
	{
		return 230584300921369395UL;
	}

	/// <summary>
	/// Copies the 8-byte pointer held in source into _Location and returns _Location so calls can
	/// chain; source keeps its value.
	/// </summary>
	internal static unsafe NativeInterop.NodePointer3** AssignNodePointer(NativeInterop.NodePointer3** _Location, NativeInterop.NodePointer3** source)
	{
		*(long*)_Location = *(long*)source;
		return _Location;
	}

	internal static unsafe NativeInterop.BwpHandle* CastToNodeHeadFromBuffer(NativeInterop.NativeBlock16Bytes128* buffer)
	{
		return (NativeInterop.BwpHandle*)buffer;
	}

	/// <summary>
	/// Returns the same fixed limit as GetNodeMaxCount without reading the list.
	/// </summary>
	internal static unsafe ulong GetNodeListMaxCount(NativeInterop.NodeList* list)
	{
		return 230584300921369395UL;
	}

	internal static unsafe NativeInterop.NodeList* CastToNodeList(NativeInterop.NodeSource* source)
	{
		return (NativeInterop.NodeList*)source;
	}

	internal static unsafe NativeInterop.NodeIterator2* CastToNodeIterator(NativeInterop.NodeAllocator2* allocator)
	{
		return (NativeInterop.NodeIterator2*)allocator;
	}

	internal static unsafe NativeInterop.NodeAllocatorBase* CastToAllocatorBase(NativeInterop.NodeAllocator2* allocator)
	{
		return (NativeInterop.NodeAllocatorBase*)allocator;
	}

	/// <summary>
	/// Frees one 40-byte block, the per-node size AllocateNodes uses; the allocator argument is
	/// ignored.
	/// </summary>
	internal static unsafe void FreeEntryBlock(NativeInterop.NodeAllocatorBase* _Al, NativeInterop.NodeLink2* _Ptr)
	{
		bctc(_Ptr, 40UL);
	}

	internal static unsafe NativeInterop.NodeIterator2* ReturnIterator(NativeInterop.NodeIterator2* _Val)
	{
		return _Val;
	}

	internal static unsafe NativeInterop.NodeList* CastToNodeListFromProxy(NativeInterop.NativeBlock16Bytes32* proxy)
	{
		return (NativeInterop.NodeList*)proxy;
	}

	internal static unsafe NativeInterop.NodeAllocatorBase* CastToAllocatorBaseFromHolder(NativeInterop.NativeBlock16Bytes18* holder)
	{
		return (NativeInterop.NodeAllocatorBase*)holder;
	}

	/// <summary>
	/// Overwrites the first 8 bytes of the allocator with the pointer cglj returns for the same
	/// address viewed as a NodeAllocatorBase.
	/// </summary>
	internal static unsafe void SetAllocatorFromNode(NativeInterop.NodeAllocator2* allocator)
	{
		*(long*)allocator = (long)cglj((NativeInterop.NodeAllocatorBase*)allocator);
	}

	/// <summary>
	/// Stores *_New_val into *_Val and returns the old *_Val; *_New_val is not cleared, so with
	/// *_Val = A and *_New_val = B the call returns A and both slots then hold B.
	/// </summary>
	internal static unsafe NativeInterop.NodeLink2* ExchangeNodeLink(NativeInterop.NodeLink2** _Val, NativeInterop.NodeLink2** _New_val)
	{
		long rhs = *(long*)_Val;
		*(long*)_Val = *(long*)_New_val;
		return (NativeInterop.NodeLink2*)rhs;
	}

	/// <summary>
	/// Frees one 40-byte node block, as FreeEntryBlock does; the allocator is not read.
	/// </summary>
	internal static unsafe void FreeNodeBlock(NativeInterop.NodeAllocatorBase* _Al, NativeInterop.NodeLink2* _Ptr)
	{
		bctc(_Ptr, 40UL);
	}

	/// <summary>
	/// Empty body: a raw pointer slot needs no destruction.
	/// </summary>
	internal static unsafe void DestroyNodePointer(NativeInterop.NodeLink2** _Obj)
	{
	}

	/// <summary>
	/// Releases _Count contiguous 40-byte nodes; _Count must equal the count passed to
	/// AllocateNodes, because bctc receives _Count * 40 bytes.
	/// </summary>
	internal static unsafe void FreeNodeArray(NativeInterop.NodeAllocatorBase* _Al, NativeInterop.NodeLink2* _Ptr, ulong _Count)
	{
		bctc(_Ptr, _Count * 40UL);
	}

	internal static unsafe NativeInterop.NodeValue2* IdentityNodeValue(NativeInterop.NodeValue2* _Val)
	{
		return _Val;
	}

	internal static unsafe void NoOpNodeRelease(NativeInterop.NodeAllocatorBase* allocator, NativeInterop.NodeValue2* _Ptr)
	{
	}

	internal static unsafe void AssignNodeLink(NativeInterop.NodeLink2** _Obj, NativeInterop.NodeLink2** source)
	{
		*(long*)_Obj = *(long*)source;
	}

	/// <summary>
	/// Allocates _Count 40-byte nodes as one block and returns it uncast to any constructed state.
	/// </summary>
	internal static unsafe NativeInterop.NodeLink2* AllocateNodes(NativeInterop.NodeAllocatorBase* allocator, ulong _Count)
	{
		// The bound keeps _Count * 40 inside 64 bits: 461168601842738790 * 40 =
		// 18446744073709551600, just below 2^64. Any larger count reaches bcec before the
		// multiplication.
		if (_Count > 461168601842738790UL)
		{
			bcec();
		}
		ulong count = _Count * 40UL;
		void* result;
		// A zero count returns null without calling either allocator.
		if (count == 0UL)
		{
			result = null;
		}
		else if (count >= 4096UL)
		{
			result = bcwt(count);
		}
		else
		{
			result = @new(count);
		}
		return (NativeInterop.NodeLink2*)result;
	}

	/// <summary>
	/// Same release as FreeNodeArray: bctc receives _Count * 40 bytes, so _Count must match the
	/// allocation.
	/// </summary>
	internal static unsafe void FreeNodeRange(NativeInterop.NodeAllocatorBase* allocator, NativeInterop.NodeLink2* _Ptr, ulong _Count)
	{
		bctc(_Ptr, _Count * 40UL);
	}

	internal static unsafe NativeInterop.NodeAllocatorBase* ForwardAllocator(NativeInterop.NodeAllocatorBase* allocator)
	{
		return allocator;
	}

	internal static unsafe void NoOpNodeValue(NativeInterop.NodeValue2* _Location)
	{
	}

	internal static unsafe NativeInterop.NodeLink2** IdentityNodeLinkPtr(NativeInterop.NodeLink2** _Val)
	{
		return _Val;
	}

	internal static unsafe NativeInterop.NodeLink2** IdentityNodeLinkArg(NativeInterop.NodeLink2** _Arg)
	{
		return _Arg;
	}

	internal static unsafe NativeInterop.NodeLink2** AssignNodeLinkPtr(NativeInterop.NodeLink2** _Location, NativeInterop.NodeLink2** source)
	{
		*(long*)_Location = *(long*)source;
		return _Location;
	}

	/// <summary>
	/// Placement form: returns _Where unchanged. The size and tag are ignored; the tag's type only
	/// selects this overload.
	/// </summary>
	internal static unsafe void* PlacementNew(ulong size, void* _Where, af.__clr_placement_new_t tag)
	{
		return _Where;
	}

	internal static unsafe void* PlacementNew(ulong size, void* _Where, ce.__clr_placement_new_t tag)
	{
		return _Where;
	}

	/// <summary>
	/// Views both Data blocks as UnsafeData and lets cedr copy source into target. Returns target
	/// so the call can be chained like an assignment.
	/// </summary>
	internal static unsafe nt.db_repair.Data* CopyDataBlock(nt.db_repair.Data* target, nt.db_repair.Data* source)
	{
		nt.db_repair.UnsafeData* ptr = (nt.db_repair.UnsafeData*)target;
		nt.db_repair.UnsafeData* right = (nt.db_repair.UnsafeData*)source;
		cedr(ptr, right);
		return target;
	}

	/// <summary>
	/// Dereferences proxy to get the node pointer it holds and returns that pointer plus 28 bytes,
	/// so a node at p yields p + 28.
	/// </summary>
	internal static unsafe NativeInterop.NodeValue2* GetNodeValueSlot(NativeInterop.NodeProxy* proxy)
	{
		return (NativeInterop.NodeValue2*)(*(long*)proxy + 28L);
	}

	/// <summary>
	/// Passes cgnk the tree, the head pointer stored in the tree's first 8 bytes, and the value.
	/// </summary>
	internal static unsafe void SetNodeTreeValue(NativeInterop.NodeTree* tree, NativeInterop.Element2* _Val)
	{
		cgnk((NativeInterop.jes*)tree, *(long*)tree, (NativeInterop.jeq*)_Val);
	}

	internal static unsafe NativeInterop.NodeRef* CastToNodeRef(NativeInterop.NodeStorage* storage)
	{
		return (NativeInterop.NodeRef*)storage;
	}

	/// <summary>
	/// Stores only _Pnode in the proxy's first 8 bytes; _Plist is never recorded.
	/// </summary>
	internal static unsafe NativeInterop.NodeProxy* InitNodeProxy(NativeInterop.NodeProxy* proxy, NativeInterop.NodeLink2* _Pnode, NativeInterop.NodeIterator2* _Plist)
	{
		*(long*)proxy = (long)_Pnode;
		return proxy;
	}

	internal static unsafe void NoOpNodeListItem(NativeInterop.NodeIterator2* list, NativeInterop.NodeLink2* _Ptr)
	{
	}

	/// <summary>
	/// Stores the address of the int, not its value, so the int must outlive the pair reference.
	/// </summary>
	internal static unsafe NativeInterop.PairRef* InitPairRefFromInt(NativeInterop.PairRef* pair, int* _Val)
	{
		*(long*)pair = (long)_Val;
		return pair;
	}

	/// <summary>
	/// Records _This_arg's address in the reference; the tag only selects this overload.
	/// </summary>
	internal static unsafe NativeInterop.NodeRef* InitPairRefWithArgs(NativeInterop.NodeRef* reference, NativeInterop._Exact_args_t tag, NativeInterop.Element2* _This_arg)
	{
		*(long*)reference = (long)_This_arg;
		return reference;
	}

	internal static unsafe int* CastToIntPointer(NativeInterop.NodeValue2* _Val)
	{
		return (int*)_Val;
	}

	internal static unsafe NativeInterop.PairRef* InitPairRefFromPointer(NativeInterop.PairRef* pair, int* _This_arg)
	{
		*(long*)pair = (long)_This_arg;
		return pair;
	}

	internal static unsafe NativeInterop.PairRef* IdentityPairRef(NativeInterop.PairRef* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Hands piecewise construction of the pair at _Ptr to cgpb with retyped pointers; the
	/// allocator is not used.
	/// </summary>
	internal static unsafe void ConstructPairInEntry(NativeInterop.NodeAllocatorBase* allocator, NativeInterop.NodeValue2* _Ptr, NativeInterop.piecewise_construct_t* piecewise, NativeInterop.PairRef* first, NativeInterop.ConstructArgs* second)
	{
		cgpb((NativeInterop.jbi*)_Ptr, piecewise, (NativeInterop.jbl*)first, (NativeInterop.jbq*)second);
	}

	internal static unsafe void AssignPairNode(NativeInterop.NodeLink2** _Obj, NativeInterop.NodeLink2** source)
	{
		*(long*)_Obj = *(long*)source;
	}

	internal static unsafe NativeInterop.NodeLink2** IdentityPairNodePtr(NativeInterop.NodeLink2** _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Forwards to ctez to assign source into the element at _Ptr; the allocator is not read.
	/// </summary>
	internal static unsafe void AssignVectorElement(NativeInterop.eby* allocator, NativeInterop.Element2* _Ptr, NativeInterop.Element2* source)
	{
		ctez((NativeInterop.jeq*)_Ptr, (NativeInterop.jeq*)source);
	}

	/// <summary>
	/// Same exchange as ExchangeNodeLink, with the new value read through a void** and left in
	/// place.
	/// </summary>
	internal static unsafe NativeInterop.NodeLink2* ExchangeEntryPointer(NativeInterop.NodeLink2** _Val, void** _New_val)
	{
		long rhs = *(long*)_Val;
		*(long*)_Val = *(long*)_New_val;
		return (NativeInterop.NodeLink2*)rhs;
	}

	/// <summary>
	/// Swaps through a temporary, so afterwards each slot holds the other's original Content
	/// pointer.
	/// </summary>
	internal static unsafe void SwapContentPointers(nt.db_repair.Material.Content** _Left, nt.db_repair.Material.Content** _Right)
	{
		nt.db_repair.Material.Content* rhs = (nt.db_repair.Material.Content*)(*(long*)_Left);
		*(long*)_Left = *(long*)_Right;
		*(long*)_Right = (long)rhs;
	}

	internal static unsafe NativeInterop.ArrayView* CastToArrayViewFromAllocator(NativeInterop.NodeAllocator2* allocator)
	{
		return (NativeInterop.ArrayView*)allocator;
	}

	/// <summary>
	/// Returns the same fixed limit that AllocateNodes enforces, without reading the allocator.
	/// </summary>
	internal static unsafe ulong GetArrayMaxCount(NativeInterop.NodeAllocator2* allocator)
	{
		return 461168601842738790UL;
	}

	internal static unsafe NativeInterop.Holder* InitHolderFromValue(NativeInterop.Holder* holder, NativeInterop.Element2* _Arg)
	{
		*(long*)holder = (long)_Arg;
		return holder;
	}

	internal static unsafe NativeInterop.PairRef* InitIntRefWithArgs(NativeInterop.PairRef* pair, NativeInterop._Exact_args_t tag, int* _This_arg)
	{
		*(long*)pair = (long)_This_arg;
		return pair;
	}

	internal static unsafe NativeInterop.NodeLink2** IdentityEntryPointer(NativeInterop.NodeLink2** _Arg)
	{
		return _Arg;
	}

	internal static unsafe NativeInterop.NodeLink2** AssignEntryPointer(NativeInterop.NodeLink2** _Location, NativeInterop.NodeLink2** source)
	{
		*(long*)_Location = *(long*)source;
		return _Location;
	}

	internal static unsafe nt.db_repair.Material.Content** IdentityContentPointer(nt.db_repair.Material.Content** _Arg)
	{
		return _Arg;
	}

	internal static unsafe NativeInterop.ArrayView* CastToArrayViewFromEntry(NativeInterop.NativeBlock16Bytes114* entry)
	{
		return (NativeInterop.ArrayView*)entry;
	}

	/// <summary>
	/// Returns the same limit as GetArrayMaxCount; the allocator is not read.
	/// </summary>
	internal static unsafe ulong GetEntryMaxCount(NativeInterop.NodeAllocatorBase* allocator)
	{
		return 461168601842738790UL;
	}

	internal static unsafe NativeInterop.NodeAllocatorBase* CastToEntryAllocator(NativeInterop.NodeAllocator2* allocator)
	{
		return (NativeInterop.NodeAllocatorBase*)allocator;
	}

	internal static unsafe NativeInterop.IntRef* InitIntRefFromPointer(NativeInterop.IntRef* reference, int* _Arg)
	{
		*(long*)reference = (long)_Arg;
		return reference;
	}

	internal static unsafe NativeInterop.NodeAllocatorBase* CastToEntryAllocatorFromHolder(NativeInterop.NativeBlock16Bytes18* holder)
	{
		return (NativeInterop.NodeAllocatorBase*)holder;
	}

	/// <summary>
	/// Reads back the int pointer that InitPairRefFromInt or InitPairRefFromPointer stored in the
	/// first 8 bytes.
	/// </summary>
	internal static unsafe int* ReadIntFromPair(NativeInterop.PairRef* _Tuple)
	{
		return (int*)*(long*)_Tuple;
	}

	internal static unsafe NativeInterop.PairRef* IdentityPairRef2(NativeInterop.PairRef* _Arg)
	{
		return _Arg;
	}

	internal static unsafe void* PlacementNew(ulong size, void* _Where, es.__clr_placement_new_t tag)
	{
		return _Where;
	}

	/// <summary>
	/// Runs cekx on the mechanic viewed as a Repairman; no memory is released here.
	/// </summary>
	internal static unsafe void DestroyMechanic(nt.db_repair.Mechanic* mechanic)
	{
		cekx((nt.db_repair.Repairman*)mechanic);
	}

	/// <summary>
	/// Runs cgna on the proxy viewed as a NodeProxy, then returns the same proxy for chaining.
	/// </summary>
	internal static unsafe NativeInterop.ign* ResetProxy(NativeInterop.ign* proxy)
	{
		cgna((NativeInterop.NodeProxy*)proxy);
		return proxy;
	}

	/// <summary>
	/// Same offset as GetNodeValueSlot: the stored node pointer plus 28 bytes.
	/// </summary>
	internal static unsafe NativeInterop.NodeValue2* GetProxyValueSlot(NativeInterop.ign* proxy)
	{
		return (NativeInterop.NodeValue2*)(*(long*)proxy + 28L);
	}

	/// <summary>
	/// Like InitNodeProxy, this records only _Pnode and ignores _Plist.
	/// </summary>
	internal static unsafe NativeInterop.ign* InitProxyNode(NativeInterop.ign* proxy, NativeInterop.NodeLink2* _Pnode, NativeInterop.NodeIterator2* _Plist)
	{
		*(long*)proxy = (long)_Pnode;
		return proxy;
	}

	internal static unsafe void* PlacementNew(ulong size, void* _Where, bw.__clr_placement_new_t tag)
	{
		return _Where;
	}

	/// <summary>
	/// Accepts only non-negative values other than 10 and 11. For example, -1, 10 and 11 give 0,
	/// while 0 and 12 give 1.
	/// </summary>
	internal static int IsValidSerialType(int serialType)
	{
		int result;
		if (serialType >= 0 && serialType != 10 && serialType != 11)
		{
			result = 1;
		}
		else
		{
			result = 0;
		}
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsNullSentinel(NativeInterop.Sentinel* _Left, void* _Right)
	{
		return *(long*)_Left == 0L;
	}

	/// <summary>
	/// Returns the pointer to the smaller value; on a tie it returns _Left, so two fives give _Left
	/// and 4 against 9 also gives _Left.
	/// </summary>
	internal static unsafe int* MinIntPointer(int* _Left, int* _Right)
	{
		int* result;
		if (*_Right >= *_Left)
		{
			result = _Left;
		}
		else
		{
			result = _Right;
		}
		return result;
	}

	/// <summary>
	/// Reads the element base pointer from the first 8 bytes of vector and adds _Pos * 8, so _Pos 3
	/// yields base + 24. _Pos is not compared with any size, so the caller must keep it in range.
	/// </summary>
	internal static unsafe NativeInterop.Element* OffsetElementPointer(NativeInterop.VectorBase2* vector, ulong _Pos)
	{
		return (NativeInterop.Element*)((long)(_Pos * 8UL) + *(long*)vector);
	}

	internal static unsafe NativeInterop.Element* IdentityElement(NativeInterop.Element* _Arg)
	{
		return _Arg;
	}

	internal static unsafe NativeInterop.hej* CastToNodeCursor(NativeInterop.igt* cursor)
	{
		return (NativeInterop.hej*)cursor;
	}

	internal static unsafe NativeInterop.VectorRef* CastToVectorRef(NativeInterop.igs* source)
	{
		return (NativeInterop.VectorRef*)source;
	}

	internal static unsafe NativeInterop.VectorAllocator2* CastToVectorAllocator(NativeInterop.VectorBase2* vector)
	{
		return (NativeInterop.VectorAllocator2*)vector;
	}

	/// <summary>
	/// Empty body: elements in the range need no per-element destruction.
	/// </summary>
	internal static unsafe void NoOpVectorRange(NativeInterop.Element* _First, NativeInterop.Element* _Last, NativeInterop.VectorAllocator2* _Al)
	{
	}

	internal static unsafe NativeInterop.VectorAllocator2* CastToVectorAllocatorFromHolder(NativeInterop.NativeBlock24Bytes68* holder)
	{
		return (NativeInterop.VectorAllocator2*)holder;
	}

	/// <summary>
	/// Releases _Count 8-byte elements; _Count must match the AllocateElements call, since bctc
	/// gets _Count * 8 bytes.
	/// </summary>
	internal static unsafe void FreeVectorElements(NativeInterop.VectorAllocator2* allocator, NativeInterop.Element* _Ptr, ulong _Count)
	{
		bctc(_Ptr, _Count * 8UL);
	}

	internal static unsafe NativeInterop.VectorAllocator2* ForwardVectorAllocator(NativeInterop.VectorAllocator2* allocator)
	{
		return allocator;
	}

	internal static unsafe NativeInterop.VectorRef* InitVectorRefWithArgs(NativeInterop.VectorRef* reference, NativeInterop._Exact_args_t tag, int* _This_arg)
	{
		*(long*)reference = (long)_This_arg;
		return reference;
	}

	internal static unsafe NativeInterop.IndexRef* InitIndexRefFromPointer(NativeInterop.IndexRef* reference, int* _Arg)
	{
		*(long*)reference = (long)_Arg;
		return reference;
	}

	/// <summary>
	/// Reads the count through the pointer and forwards it to AllocateElements, which applies the
	/// overflow bound.
	/// </summary>
	internal static unsafe NativeInterop.Element* AllocateVectorFromCount(NativeInterop.VectorAllocator2* _Al, ulong* _Count)
	{
		return AllocateElements(_Al, (ulong)(*(long*)_Count));
	}

	internal static unsafe NativeInterop.Element* IdentityElementPtr(NativeInterop.Element* _Ptr)
	{
		return _Ptr;
	}

	/// <summary>
	/// Dereferences the iterator slot to get the Element pointer it holds.
	/// </summary>
	internal static unsafe NativeInterop.Element* ReadElementAtIterator(NativeInterop.Element** _It)
	{
		return (NativeInterop.Element*)*(long*)_It;
	}

	internal static unsafe void NoOpVectorMove(NativeInterop.VectorBase2* vector, NativeInterop.Element* first, NativeInterop.Element* last)
	{
	}

	/// <summary>
	/// Returns the same limit that AllocateElements enforces, without reading the vector.
	/// </summary>
	internal static unsafe ulong GetVectorMaxCount(NativeInterop.VectorBase2* vector)
	{
		return 2305843009213693951UL;
	}

	internal static unsafe NativeInterop.VectorAllocator2* CastToVectorAllocatorFromBase(NativeInterop.VectorBase2* vector)
	{
		return (NativeInterop.VectorAllocator2*)vector;
	}

	internal static unsafe NativeInterop.VectorAllocator2* CastToVectorAllocatorFromHolder2(NativeInterop.NativeBlock24Bytes68* holder)
	{
		return (NativeInterop.VectorAllocator2*)holder;
	}

	internal static unsafe ulong GetVectorAllocatorMaxCount(NativeInterop.VectorAllocator2* allocator)
	{
		return 2305843009213693951UL;
	}

	internal static unsafe NativeInterop.Element* IdentityElementValue(NativeInterop.Element* _Val)
	{
		return _Val;
	}

	internal static unsafe NativeInterop.Element* IdentityElementArg(NativeInterop.Element* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Delegates copying of the elements from _First to _Last into _Dest to cgtg and returns its
	/// result.
	/// </summary>
	internal static unsafe NativeInterop.Element* CopyElementRange(NativeInterop.Element* _First, NativeInterop.Element* _Last, NativeInterop.Element* _Dest)
	{
		return cgtg(_First, _Last, _Dest);
	}

	internal static unsafe void NoOpFrameRelease(NativeInterop.ihc* frame)
	{
	}

	internal static unsafe NativeInterop.Element* AllocateElements(NativeInterop.VectorAllocator2* allocator, ulong _Count)
	{
		if (_Count > 2305843009213693951UL)
		{
			bcec();
		}
		ulong count = _Count * 8UL;
		void* result;
		if (count == 0UL)
		{
			result = null;
		}
		else if (count >= 4096UL)
		{
			result = bcwt(count);
		}
		else
		{
			result = @new(count);
		}
		return (NativeInterop.Element*)result;
	}

	internal static unsafe NativeInterop.Element* ReadElementPointer(NativeInterop.Element** _Val)
	{
		return (NativeInterop.Element*)*(long*)_Val;
	}

	internal static unsafe NativeInterop.Element* IdentityElementRef(NativeInterop.Element* _Val)
	{
		return _Val;
	}

	internal static unsafe void NoOpElementOffset(NativeInterop.Element** _Val, long* _Off)
	{
	}

	internal static unsafe NativeInterop.Element** IdentityElementPtrArg(NativeInterop.Element** _Arg)
	{
		return _Arg;
	}

	internal static unsafe void* PlacementNew(ulong size, void* _Where, ca.__clr_placement_new_t tag)
	{
		return _Where;
	}

	/// <summary>
	/// Reads the frame's first 4 bytes as a signed int and reinterprets the bits, so a stored -1
	/// returns 4294967295.
	/// </summary>
	internal static unsafe uint ReadFrameUint(nt.db_repair.Frame* frame)
	{
		return (uint)(*(int*)frame);
	}

	internal static unsafe void* PlacementNew(ulong size, void* _Where, bi.__clr_placement_new_t tag)
	{
		return _Where;
	}

	/// <summary>
	/// Delegates the choice to cguq and returns its result unchanged.
	/// </summary>
	internal static unsafe NativeInterop.Slot* SelectSlotAllocator(NativeInterop.SlotAllocator* allocator, NativeInterop.Slot* slot)
	{
		return cguq(allocator, slot);
	}

	/// <summary>
	/// Reads the int base pointer from vector's first 8 bytes and adds _Pos * 4, so _Pos 5 yields
	/// base + 20; no range check is made.
	/// </summary>
	internal static unsafe int* OffsetIntPointer(NativeInterop.cux* vector, ulong _Pos)
	{
		return (int*)((long)(_Pos * 4UL) + *(long*)vector);
	}

	/// <summary>
	/// Returns the stored base pointer, the same as OffsetIntPointer with _Pos 0.
	/// </summary>
	internal static unsafe int* ReadIntPointer(NativeInterop.cux* vector)
	{
		return (int*)*(long*)vector;
	}

	internal static unsafe NativeInterop.FuncRef* IdentityFuncRef(NativeInterop.FuncRef* _Arg)
	{
		return _Arg;
	}

	internal static unsafe NativeInterop.Sentinel* IdentitySentinel(NativeInterop.Sentinel* _Arg)
	{
		return _Arg;
	}

	internal static unsafe nt.db_repair.Cell* IdentityCellPointer(nt.db_repair.Cell* _Val)
	{
		return _Val;
	}

	internal static unsafe NativeInterop.Slot* IdentitySlot(NativeInterop.Slot* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Runs cgqi on the cell without freeing its memory.
	/// </summary>
	internal static unsafe void ReleaseCell(nt.db_repair.Cell* _Obj)
	{
		cgqi(_Obj);
	}

	internal static unsafe NativeInterop.Slot* IdentitySlotArg(NativeInterop.Slot* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Always runs cgqi, then frees the cell's 120 bytes only when bit 0 of _Is_heap is set.
	/// _Is_heap 1 or 3 frees the memory; 0 or 2 only cleans up. The pointer is returned either way,
	/// and after a free it must not be dereferenced.
	/// </summary>
	internal static unsafe void* DestroyCell(nt.db_repair.Cell* cell, uint _Is_heap)
	{
		cgqi(cell);
		if ((_Is_heap & 1U) != 0U)
		{
			delete(cell, 120UL);
		}
		return cell;
	}

	/// <summary>
	/// Reads the count through the pointer and forwards it to AllocateSlotsFromCount.
	/// </summary>
	internal static unsafe NativeInterop.Slot* AllocateSlots(NativeInterop.SlotBase* _Al, ulong* _Count)
	{
		return AllocateSlotsFromCount(_Al, (ulong)(*(long*)_Count));
	}

	internal static unsafe NativeInterop.Slot* ReadSlotPointer(NativeInterop.Slot** _It)
	{
		return (NativeInterop.Slot*)*(long*)_It;
	}

	internal static unsafe void NoOpSlotRange(NativeInterop.SlotAllocator* allocator, NativeInterop.Slot* first, NativeInterop.Slot* last)
	{
	}

	/// <summary>
	/// Returns the same limit that AllocateSlotsFromCount enforces; the allocator is not read.
	/// </summary>
	internal static unsafe ulong GetSlotMaxCount(NativeInterop.SlotAllocator* allocator)
	{
		return 1152921504606846975UL;
	}

	internal static unsafe NativeInterop.SlotBase* CastToSlotBase(NativeInterop.SlotAllocator* allocator)
	{
		return (NativeInterop.SlotBase*)allocator;
	}

	internal static unsafe NativeInterop.SlotBase* CastToSlotBaseFromHolder(NativeInterop.NativeBlock24Bytes75* holder)
	{
		return (NativeInterop.SlotBase*)holder;
	}

	internal static unsafe ulong GetSlotBaseMaxCount(NativeInterop.SlotBase* slotBase)
	{
		return 1152921504606846975UL;
	}

	internal static unsafe NativeInterop.Slot* IdentitySlotValue(NativeInterop.Slot* _Val)
	{
		return _Val;
	}

	internal static unsafe NativeInterop.Slot* AllocateSlotsFromCount(NativeInterop.SlotBase* slotBase, ulong _Count)
	{
		if (_Count > 1152921504606846975UL)
		{
			bcec();
		}
		ulong count = _Count * 16UL;
		void* result;
		if (count == 0UL)
		{
			result = null;
		}
		else if (count >= 4096UL)
		{
			result = bcwt(count);
		}
		else
		{
			result = @new(count);
		}
		return (NativeInterop.Slot*)result;
	}

	internal static unsafe NativeInterop.Slot* IdentitySlotArg2(NativeInterop.Slot* _Arg)
	{
		return _Arg;
	}

	internal static unsafe void* PlacementNew(ulong size, void* _Where, bd.__clr_placement_new_t tag)
	{
		return _Where;
	}

	/// <summary>
	/// Returns the pointer to the larger value, preferring _Left on a tie: 7 and 7 give _Left, and
	/// 2 against 9 gives _Right.
	/// </summary>
	internal static unsafe int* MaxIntPointer(int* _Left, int* _Right)
	{
		int* result;
		if (*_Left >= *_Right)
		{
			result = _Left;
		}
		else
		{
			result = _Right;
		}
		return result;
	}

	/// <summary>
	/// Forwards destruction of the tree to cgyp through a retyped pointer.
	/// </summary>
	internal static unsafe void DestroyEntryTree(NativeInterop.ihw* tree)
	{
		cgyp((NativeInterop.iin*)tree);
	}

	/// <summary>
	/// Forwards destruction to cgyc with the tree viewed as a PairTree.
	/// </summary>
	internal static unsafe void DestroyPairTree(NativeInterop.ihx* tree)
	{
		cgyc((NativeInterop.PairTree*)tree);
	}

	/// <summary>
	/// Puts the owner in its empty state: a zero pointer means no Wal is held.
	/// </summary>
	internal static unsafe NativeInterop.WalOwner* cgxw(NativeInterop.WalOwner* owner)
	{
		*(long*)owner = 0L;
		return owner;
	}

	/// <summary>
	/// Takes the pointer from _Right and zeroes _Right before reading the old value. This order
	/// makes a self-move keep its Wal: zeroing _Right also zeroes owner, the old value reads as
	/// null, and the pointer is written back. Any displaced Wal is run through chas and its 152
	/// bytes are freed.
	/// </summary>
	internal static unsafe NativeInterop.WalOwner* MoveAssignWal(NativeInterop.WalOwner* owner, NativeInterop.WalOwner* _Right)
	{
		nt.db_repair.Wal* ptr = (nt.db_repair.Wal*)(*(long*)_Right);
		*(long*)_Right = 0L;
		nt.db_repair.Wal* ptr2 = (nt.db_repair.Wal*)(*(long*)owner);
		*(long*)owner = (long)ptr;
		if (ptr2 != null)
		{
			chas(ptr2);
			delete((void*)ptr2, 152UL);
		}
		return owner;
	}

	/// <summary>
	/// Returns the held Wal without changing ownership; null when the owner is empty.
	/// </summary>
	internal static unsafe nt.db_repair.Wal* ReadWal(NativeInterop.WalOwner* owner)
	{
		return (nt.db_repair.Wal*)(*(long*)owner);
	}

	/// <summary>
	/// Destroys a held Wal with chas and frees its 152 bytes. The slot itself is not written, so
	/// the owner must not be used again afterwards.
	/// </summary>
	internal static unsafe void ReleaseWalOwner(NativeInterop.WalOwner* owner)
	{
		if (*(long*)owner != 0L)
		{
			nt.db_repair.Wal* ptr = (nt.db_repair.Wal*)(*(long*)owner);
			if (ptr != null)
			{
				chas(ptr);
				delete((void*)ptr, 152UL);
			}
		}
	}

	/// <summary>
	/// Forwards clearing of the entry to cgzz with the pointer retyped.
	/// </summary>
	internal static unsafe void ClearEntryBase(NativeInterop.EntryBase* entry)
	{
		cgzz((NativeInterop.iic*)entry);
	}

	internal static unsafe void NoOpFgxInsert(nt.db_repair.fgx* _Tree, uint* key, nt.db_repair.UnsafeData* value)
	{
	}

	/// <summary>
	/// Runs chak on the allocator viewed as a Visitor.
	/// </summary>
	internal static unsafe void ReleaseAllocatorView(NativeInterop.ShareableAllocator* allocator)
	{
		chak((NativeInterop.Visitor*)allocator);
	}

	internal static unsafe nt.db_repair.ShareableHighWater* IdentityShareableHighWater(nt.db_repair.ShareableHighWater* _Val)
	{
		return _Val;
	}

	/// <summary>
	/// Zeroes the holder's pointer; the tag only selects this overload.
	/// </summary>
	internal static unsafe NativeInterop.NativeBlock8Bytes98* ResetWalHolder(NativeInterop.NativeBlock8Bytes98* holder, NativeInterop._Zero_then_variadic_args_t tag)
	{
		*(long*)holder = 0L;
		return holder;
	}

	internal static unsafe NativeInterop.Sentinel* IdentitySentinelArg(NativeInterop.Sentinel* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Stores _Val without looking at the previous contents, which are overwritten and not
	/// destroyed, so use this only on an owner that holds nothing.
	/// </summary>
	internal static unsafe NativeInterop.WalOwner* cgxw(NativeInterop.WalOwner* owner, nt.db_repair.Wal* _Val)
	{
		*(long*)owner = (long)_Val;
		return owner;
	}

	internal static unsafe NativeInterop.WalRef* IdentityWalRef(NativeInterop.WalRef* _Arg)
	{
		return _Arg;
	}

	internal static unsafe void NoOpWalRelease(NativeInterop.iiq* owner)
	{
	}

	internal static unsafe NativeInterop.WalRef* CastToWalRef(NativeInterop.NativeBlock8Bytes98* holder)
	{
		return (NativeInterop.WalRef*)holder;
	}

	/// <summary>
	/// Installs _Val before destroying the previous Wal, then runs chas on the old one and frees
	/// its 152 bytes if it was non-null.
	/// </summary>
	internal static unsafe void ReplaceWal(NativeInterop.WalOwner* owner, nt.db_repair.Wal* _Val)
	{
		nt.db_repair.Wal* ptr = (nt.db_repair.Wal*)(*(long*)owner);
		*(long*)owner = (long)_Val;
		if (ptr != null)
		{
			chas(ptr);
			delete((void*)ptr, 152UL);
		}
	}

	/// <summary>
	/// Hands the raw pointer back and leaves the owner empty; the caller then becomes responsible
	/// for destroying the Wal.
	/// </summary>
	internal static unsafe nt.db_repair.Wal* ReleaseWalPointer(NativeInterop.WalOwner* owner)
	{
		long rhs = *(long*)owner;
		*(long*)owner = 0L;
		return (nt.db_repair.Wal*)rhs;
	}

	/// <summary>
	/// The reference argument is unused; a non-null _Ptr gets chas and then a 152-byte free, and
	/// null does nothing.
	/// </summary>
	internal static unsafe void DestroyWalRef(NativeInterop.WalRef* reference, nt.db_repair.Wal* _Ptr)
	{
		if (_Ptr != null)
		{
			chas(_Ptr);
			delete(_Ptr, 152UL);
		}
	}

	/// <summary>
	/// Dereferences the pair reference and returns the node pointer plus 32 bytes.
	/// </summary>
	internal static unsafe NativeInterop.OpaqueBlock10* GetPairValueSlot(NativeInterop.PairRef2* pair)
	{
		return (NativeInterop.OpaqueBlock10*)(*(long*)pair + 32L);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool ArePairLinksEqual(NativeInterop.NativeBlock8_28* left, NativeInterop.NativeBlock8_28* _Right)
	{
		return *(long*)left == *(long*)_Right;
	}

	internal static unsafe NativeInterop.NodeLinkSet* CastToPairTreeView(NativeInterop.PairTree* tree)
	{
		return (NativeInterop.NodeLinkSet*)tree;
	}

	internal static unsafe NativeInterop.PairAllocator* CastToPairTreeViewRaw(NativeInterop.PairTree* tree)
	{
		return (NativeInterop.PairAllocator*)tree;
	}

	/// <summary>
	/// Looks up _Keyval through chbf on the tree viewed as an iic and stores the returned pointer
	/// in result, which is returned.
	/// </summary>
	internal static unsafe NativeInterop.NativeBlock8_28* cgzp(NativeInterop.PairTree* tree, NativeInterop.NativeBlock8_28* result, uint* _Keyval)
	{
		*(long*)result = (long)chbf((NativeInterop.iic*)tree, (uint*)_Keyval);
		return result;
	}

	/// <summary>
	/// Same lookup as the other overload, writing into a PairRef2.
	/// </summary>
	internal static unsafe NativeInterop.PairRef2* cgzp(NativeInterop.PairTree* tree, NativeInterop.PairRef2* result, uint* _Keyval)
	{
		*(long*)result = (long)chbf((NativeInterop.iic*)tree, (uint*)_Keyval);
		return result;
	}

	/// <summary>
	/// Copies the tree's first 8 bytes, its head pointer, into result.
	/// </summary>
	internal static unsafe NativeInterop.NativeBlock8_28* cgzt(NativeInterop.PairTree* tree, NativeInterop.NativeBlock8_28* result)
	{
		*(long*)result = *(long*)tree;
		return result;
	}

	internal static unsafe NativeInterop.PairRef2* cgzt(NativeInterop.PairTree* tree, NativeInterop.PairRef2* result)
	{
		*(long*)result = *(long*)tree;
		return result;
	}

	/// <summary>
	/// Returns the stored entry pointer plus 16 bytes.
	/// </summary>
	internal static unsafe NativeInterop.OpaqueBlock13* GetEntryRefValue(NativeInterop.EntryRef* entry)
	{
		return (NativeInterop.OpaqueBlock13*)(*(long*)entry + 16L);
	}

	/// <summary>
	/// Copies the entry's stored pointer into result, so both refer to the same node.
	/// </summary>
	internal static unsafe NativeInterop.EntryRef* CopyEntryBase(NativeInterop.EntryBase* entry, NativeInterop.EntryRef* result)
	{
		*(long*)result = *(long*)entry;
		return result;
	}

	internal static unsafe NativeInterop.NodeFacade* CastToNodeFacade(NativeInterop.iin* tree)
	{
		return (NativeInterop.NodeFacade*)tree;
	}

	internal static unsafe NativeInterop.NodeAllocator22* CastToNodeFacadeRaw(NativeInterop.iin* tree)
	{
		return (NativeInterop.NodeAllocator22*)tree;
	}

	internal static unsafe NativeInterop.PairRef2* InitPairNode(NativeInterop.PairRef2* pair, NativeInterop.PairNode* _Pnode, NativeInterop.NodeLinkSet* _Plist)
	{
		*(long*)pair = (long)_Pnode;
		return pair;
	}

	internal static unsafe NativeInterop.EntryRef* InitEntryRef(NativeInterop.EntryRef* entry, NativeInterop.EntryPointer* _Pnode, NativeInterop.EntryLink* _Plist)
	{
		*(long*)entry = (long)_Pnode;
		return entry;
	}

	/// <summary>
	/// Always runs chas, then frees the Wal's 152 bytes only when bit 0 of _Is_heap is set; the
	/// pointer is returned in both cases.
	/// </summary>
	internal static unsafe void* DestroyWalBuffer(nt.db_repair.Wal* wal, uint _Is_heap)
	{
		chas(wal);
		if ((_Is_heap & 1U) != 0U)
		{
			delete(wal, 152UL);
		}
		return wal;
	}

	internal static unsafe NativeInterop.NativeBlock8_28* InitPairLink(NativeInterop.NativeBlock8_28* link, NativeInterop.PairNode* _Pnode, NativeInterop.NodeLinkSet* _Plist)
	{
		*(long*)link = (long)_Pnode;
		return link;
	}

	internal static unsafe NativeInterop.iho* InitEntryLinkBase(NativeInterop.iho* link, NativeInterop.EntryPointer* _Pnode, NativeInterop.EntryLink* _Plist)
	{
		*(long*)link = (long)_Pnode;
		return link;
	}

	internal static unsafe void DestroyVisitor(NativeInterop.ijh* visitor)
	{
		chcp((NativeInterop.Visitor*)visitor);
	}

	/// <summary>
	/// Calls cduy with 0 and discards the result; ReleaseShareableLocation makes the same call but
	/// returns the result.
	/// </summary>
	internal static unsafe void ReleaseShareableHighWater(nt.db_repair.ShareableHighWater* _Object)
	{
		cduy(_Object, 0UL);
	}

	/// <summary>
	/// Copies the Wal pointer held at _Val into the holder; *_Val is not cleared, so both places
	/// refer to the same Wal afterwards.
	/// </summary>
	internal static unsafe NativeInterop.NativeBlock8Bytes98* InitWalHolderFromPointer(NativeInterop.NativeBlock8Bytes98* holder, NativeInterop._Zero_then_variadic_args_t tag, nt.db_repair.Wal** _Val)
	{
		*(long*)holder = *(long*)_Val;
		return holder;
	}

	/// <summary>
	/// Frees one 48-byte pair node.
	/// </summary>
	internal static unsafe void DeallocatePairBlock(NativeInterop.PairAllocator* _Al, NativeInterop.PairNode* _Ptr)
	{
		bctc(_Ptr, 48UL);
	}

	/// <summary>
	/// Frees one 56-byte node cell.
	/// </summary>
	internal static unsafe void DeallocateNodeCells(NativeInterop.NodeAllocator22* _Al, NativeInterop.NodeCell* _Ptr)
	{
		bctc(_Ptr, 56UL);
	}

	internal static unsafe void NoOpShareableRelease(nt.db_repair.ShareableHighWater* _Object)
	{
	}

	/// <summary>
	/// Stores *_New_val into *_Val and returns the previous Wal pointer; *_New_val keeps its value.
	/// </summary>
	internal static unsafe nt.db_repair.Wal* ExchangeWal(nt.db_repair.Wal** _Val, nt.db_repair.Wal** _New_val)
	{
		long rhs = *(long*)_Val;
		*(long*)_Val = *(long*)_New_val;
		return (nt.db_repair.Wal*)rhs;
	}

	internal static unsafe nt.db_repair.Wal* ExchangeWalFromVoid(nt.db_repair.Wal** _Val, void** _New_val)
	{
		long rhs = *(long*)_Val;
		*(long*)_Val = *(long*)_New_val;
		return (nt.db_repair.Wal*)rhs;
	}

	internal static unsafe NativeInterop.NodeLinkSet* IdentityNodeLinkSet(NativeInterop.NodeLinkSet* _Val)
	{
		return _Val;
	}

	internal static unsafe void AssignEntryPointerRef(NativeInterop.EntryPointer** _Obj, NativeInterop.EntryPointer** source)
	{
		*(long*)_Obj = *(long*)source;
	}

	/// <summary>
	/// Frees one 64-byte entry, the per-entry size AllocateEntries uses.
	/// </summary>
	internal static unsafe void DeallocateEntryBlock(NativeInterop.EntryAllocator* _Al, NativeInterop.EntryPointer* _Ptr)
	{
		bctc(_Ptr, 64UL);
	}

	internal static unsafe NativeInterop.EntryLink* IdentityEntryLink(NativeInterop.EntryLink* _Val)
	{
		return _Val;
	}

	internal static unsafe NativeInterop.OpaqueBlock13* IdentityPointerRef(NativeInterop.OpaqueBlock13* _Arg)
	{
		return _Arg;
	}

	internal static unsafe NativeInterop.NodeFacade* IdentityNodeFacade(NativeInterop.NodeFacade* _Val)
	{
		return _Val;
	}

	/// <summary>
	/// Frees one 72-byte tag block.
	/// </summary>
	internal static unsafe void DeallocateTagBlock(NativeInterop.ijn* _Al, NativeInterop.ijm* _Ptr)
	{
		bctc(_Ptr, 72UL);
	}

	internal static unsafe NativeInterop.FuncHolder* IdentityFuncHolder(NativeInterop.FuncHolder* _Arg)
	{
		return _Arg;
	}

	internal static unsafe NativeInterop.OpaqueBlock13* IdentityPointerRef2(NativeInterop.OpaqueBlock13* _Val)
	{
		return _Val;
	}

	internal static unsafe NativeInterop.OpaqueBlock10* IdentityEntryRefValue(NativeInterop.OpaqueBlock10* _Val)
	{
		return _Val;
	}

	internal static unsafe NativeInterop.PairAllocator* CastToPairTreeViewFromFacade(NativeInterop.NativeBlock16Bytes54* facade)
	{
		return (NativeInterop.PairAllocator*)facade;
	}

	/// <summary>
	/// Records only _Pnode; _Plist is not stored.
	/// </summary>
	internal static unsafe NativeInterop.IteratorRange* InitTreeCore(NativeInterop.IteratorRange* range, NativeInterop.PairNode* _Pnode, NativeInterop.NodeLinkSet* _Plist)
	{
		*(long*)range = (long)_Pnode;
		return range;
	}

	internal static unsafe NativeInterop.ijr* CopyPairRef(NativeInterop.PairRef2* pair, NativeInterop.ijr* result)
	{
		*(long*)result = *(long*)pair;
		return result;
	}

	internal static unsafe NativeInterop.OpaqueBlock10* GetPairRefSlot(NativeInterop.PairRef2* pair)
	{
		return (NativeInterop.OpaqueBlock10*)(*(long*)pair + 32L);
	}

	internal static unsafe NativeInterop.NodeLinkSet* CastToNodeLinkSet(NativeInterop.PairTree* tree)
	{
		return (NativeInterop.NodeLinkSet*)tree;
	}

	/// <summary>
	/// Writes the pointer chdx returns into the tree's first 8 bytes, where cgzt later reads it.
	/// </summary>
	internal static unsafe void SetPairTreeHead(NativeInterop.PairTree* tree)
	{
		*(long*)tree = (long)chdx((NativeInterop.PairAllocator*)tree);
	}

	internal static unsafe NativeInterop.ChildRef* InitChildRef(NativeInterop.ChildRef* child, NativeInterop.EntryPointer* _Pnode, NativeInterop.EntryLink* _Plist)
	{
		*(long*)child = (long)_Pnode;
		return child;
	}

	internal static unsafe NativeInterop.OpaqueBlock13* GetEntryRefPointer(NativeInterop.EntryRef* entry)
	{
		return (NativeInterop.OpaqueBlock13*)(*(long*)entry + 16L);
	}

	internal static unsafe NativeInterop.EntryPointer* AllocateEntries(NativeInterop.EntryAllocator* allocator, ulong _Count)
	{
		if (_Count > 288230376151711743UL)
		{
			bcec();
		}
		ulong count = _Count * 64UL;
		void* result;
		if (count == 0UL)
		{
			result = null;
		}
		else if (count >= 4096UL)
		{
			result = bcwt(count);
		}
		else
		{
			result = @new(count);
		}
		return (NativeInterop.EntryPointer*)result;
	}

	internal static unsafe NativeInterop.EntryAllocator* IdentityEntryAllocator(NativeInterop.EntryAllocator* allocator)
	{
		return allocator;
	}

	internal static unsafe NativeInterop.EntryAllocator* CastToEntryAllocatorFromBase(NativeInterop.EntryBase* entry)
	{
		return (NativeInterop.EntryAllocator*)entry;
	}

	/// <summary>
	/// The entry is not read; result simply receives _Where.
	/// </summary>
	internal static unsafe NativeInterop.EntryRef* InitEntryRefWhere(NativeInterop.EntryBase* entry, NativeInterop.EntryRef* result, NativeInterop.EntryPointer* _Where)
	{
		*(long*)result = (long)_Where;
		return result;
	}

	internal static unsafe NativeInterop.NodeAllocator22* CastToNodeAllocator2(NativeInterop.NativeBlock16Bytes19* block)
	{
		return (NativeInterop.NodeAllocator22*)block;
	}

	internal static unsafe NativeInterop.ijn* CastToTagAllocator(NativeInterop.ShareableAllocator* allocator)
	{
		return (NativeInterop.ijn*)allocator;
	}

	internal static unsafe NativeInterop.ijr* InitEntryRefFromLink(NativeInterop.ijr* reference, NativeInterop.PairNode* _Pnode, NativeInterop.NodeLinkSet* _Plist)
	{
		*(long*)reference = (long)_Pnode;
		return reference;
	}

	internal static unsafe uint* CastToUintPointer(NativeInterop.OpaqueBlock10* _Val)
	{
		return (uint*)_Val;
	}

	/// <summary>
	/// Forwards to cduy with 0 and returns its result.
	/// </summary>
	internal static unsafe nt.db_repair.ShareableHighWater* ReleaseShareableLocation(nt.db_repair.ShareableHighWater* _Location)
	{
		return cduy(_Location, 0UL);
	}

	internal static unsafe nt.db_repair.Wal** IdentityWalPointerArg(nt.db_repair.Wal** _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Exchanges pair-node pointers: returns the old *_Val after copying *_New_val into it, and
	/// *_New_val is unchanged.
	/// </summary>
	internal static unsafe NativeInterop.PairNode* ExchangeEntryPointerRef(NativeInterop.PairNode** _Val, NativeInterop.PairNode** _New_val)
	{
		long rhs = *(long*)_Val;
		*(long*)_Val = *(long*)_New_val;
		return (NativeInterop.PairNode*)rhs;
	}

	internal static unsafe void DeallocatePairBlock2(NativeInterop.PairAllocator* _Al, NativeInterop.PairNode* _Ptr)
	{
		bctc(_Ptr, 48UL);
	}

	internal static unsafe void NoOpEntryPointer(NativeInterop.PairNode** _Obj)
	{
	}

	internal static unsafe NativeInterop.NodeCell* ExchangeNodeCellPointer(NativeInterop.NodeCell** _Val, NativeInterop.NodeCell** _New_val)
	{
		long rhs = *(long*)_Val;
		*(long*)_Val = *(long*)_New_val;
		return (NativeInterop.NodeCell*)rhs;
	}

	internal static unsafe void DeallocateNodeCells2(NativeInterop.NodeAllocator22* _Al, NativeInterop.NodeCell* _Ptr)
	{
		bctc(_Ptr, 56UL);
	}

	internal static unsafe void NoOpNodeCellPointer(NativeInterop.NodeCell** _Obj)
	{
	}

	internal static unsafe NativeInterop.UintRef* InitUintRefFromPointer(NativeInterop.UintRef* reference, uint* _This_arg)
	{
		*(long*)reference = (long)_This_arg;
		return reference;
	}

	internal static unsafe NativeInterop.EntryPointer** IdentityEntryPtrVal(NativeInterop.EntryPointer** _Val)
	{
		return _Val;
	}

	internal static unsafe NativeInterop.EntryPointer** IdentityEntryPtrArg(NativeInterop.EntryPointer** _Arg)
	{
		return _Arg;
	}

	internal static unsafe NativeInterop.EntryPointer** AssignEntryPointerLocation(NativeInterop.EntryPointer** _Location, NativeInterop.EntryPointer** source)
	{
		*(long*)_Location = *(long*)source;
		return _Location;
	}

	internal static unsafe void NoOpEntryPointerRef(NativeInterop.EntryPointer** _Obj)
	{
	}

	internal static unsafe NativeInterop.OpaqueBlock13* IdentityPointerRefVal(NativeInterop.OpaqueBlock13* _Val)
	{
		return _Val;
	}

	internal static unsafe NativeInterop.OpaqueBlock13* IdentityPointerRefArg(NativeInterop.OpaqueBlock13* _Arg)
	{
		return _Arg;
	}

	internal static unsafe void NoOpTagPointer(NativeInterop.ijm** _Obj)
	{
	}

	internal static unsafe NativeInterop.OpaqueBlock10* IdentityEntryRefSlot(NativeInterop.OpaqueBlock10* _Val)
	{
		return _Val;
	}

	internal static unsafe NativeInterop.NodeLinkSet* IdentityNodeLinkSetVal(NativeInterop.NodeLinkSet* _Val)
	{
		return _Val;
	}

	internal static unsafe NativeInterop.IteratorRange* IdentityRangeIterator(NativeInterop.IteratorRange* _It)
	{
		return _It;
	}

	internal static unsafe NativeInterop.EntryBase* IdentityEntryBase(NativeInterop.EntryBase* _Val)
	{
		return _Val;
	}

	internal static unsafe NativeInterop.EntryLink* IdentityEntryLinkVal(NativeInterop.EntryLink* _Val)
	{
		return _Val;
	}

	internal static unsafe NativeInterop.OpaqueBlock10* GetPairRefSlot2(NativeInterop.NativeBlock8_28* link)
	{
		return (NativeInterop.OpaqueBlock10*)(*(long*)link + 32L);
	}

	internal static unsafe void NoOpNodeLinkSet(NativeInterop.NodeLinkSet* list, NativeInterop.PairNode* _Ptr)
	{
	}

	/// <summary>
	/// Releases _Count 48-byte pair nodes; the count must match the allocation, since bctc gets
	/// _Count * 48 bytes.
	/// </summary>
	internal static unsafe void DeallocateEntriesRange(NativeInterop.PairAllocator* _Al, NativeInterop.PairNode* _Ptr, ulong _Count)
	{
		bctc(_Ptr, _Count * 48UL);
	}

	internal static unsafe NativeInterop.TreeCore* CastToTreeCore(NativeInterop.PairTree* tree)
	{
		return (NativeInterop.TreeCore*)tree;
	}

	internal static unsafe NativeInterop.EntryAllocator* CastToEntryAllocatorRaw(NativeInterop.EntryFacade* facade)
	{
		return (NativeInterop.EntryAllocator*)facade;
	}

	internal static unsafe NativeInterop.OpaqueBlock13* GetEntryRefPointer2(NativeInterop.iho* link)
	{
		return (NativeInterop.OpaqueBlock13*)(*(long*)link + 16L);
	}

	internal static unsafe void NoOpEntryLinkRelease(NativeInterop.EntryLink* list, NativeInterop.EntryPointer* _Ptr)
	{
	}

	/// <summary>
	/// Releases _Count 64-byte entries; _Count must match AllocateEntries, since bctc gets _Count *
	/// 64 bytes.
	/// </summary>
	internal static unsafe void DeallocateEntryRange(NativeInterop.EntryAllocator* _Al, NativeInterop.EntryPointer* _Ptr, ulong _Count)
	{
		bctc(_Ptr, _Count * 64UL);
	}

	/// <summary>
	/// Returns the same limit that AllocateEntries enforces, without reading the entry.
	/// </summary>
	internal static unsafe ulong GetEntryBaseMaxCount(NativeInterop.EntryBase* entry)
	{
		return 288230376151711743UL;
	}

	internal static unsafe NativeInterop.VisitorA* CastToVisitorA(NativeInterop.Visitor* visitor)
	{
		return (NativeInterop.VisitorA*)visitor;
	}

	internal static unsafe NativeInterop.VisitorB* CastToVisitorB(NativeInterop.Visitor* visitor)
	{
		return (NativeInterop.VisitorB*)visitor;
	}

	/// <summary>
	/// Releases _Count 56-byte cells; bctc receives _Count * 56 bytes.
	/// </summary>
	internal static unsafe void DeallocateNodeCellRange(NativeInterop.NodeAllocator22* _Al, NativeInterop.NodeCell* _Ptr, ulong _Count)
	{
		bctc(_Ptr, _Count * 56UL);
	}

	internal static unsafe NativeInterop.ijn* CastToTagAllocatorRaw(NativeInterop.ViewAdapter* adapter)
	{
		return (NativeInterop.ijn*)adapter;
	}

	/// <summary>
	/// Releases _Count 72-byte tag blocks; bctc receives _Count * 72 bytes.
	/// </summary>
	internal static unsafe void DeallocateTagRange(NativeInterop.ijn* _Al, NativeInterop.ijm* _Ptr, ulong _Count)
	{
		bctc(_Ptr, _Count * 72UL);
	}

	internal static unsafe NativeInterop.PairNode** IdentityEntryPtrArgs(NativeInterop.PairNode** _Arg)
	{
		return _Arg;
	}

	internal static unsafe void NoOpPairAllocator(NativeInterop.PairAllocator* allocator, NativeInterop.OpaqueBlock10* _Ptr)
	{
	}

	internal static unsafe NativeInterop.ValueRef2* IdentityValueRef(NativeInterop.ValueRef2* _Val)
	{
		return _Val;
	}

	internal static unsafe void NoOpNodeAllocator2(NativeInterop.NodeAllocator22* allocator, NativeInterop.ValueRef2* _Ptr)
	{
	}

	internal static unsafe NativeInterop.UintRef* InitUintRefFromUint(NativeInterop.UintRef* reference, uint* _This_arg)
	{
		*(long*)reference = (long)_This_arg;
		return reference;
	}

	internal static unsafe NativeInterop.UintRef* IdentityUintRef(NativeInterop.UintRef* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Passes piecewise construction of the pair at _Ptr to chgy with retyped pointers; the
	/// allocator is unused.
	/// </summary>
	internal static unsafe void ConstructPairInSlot(NativeInterop.PairAllocator* allocator, NativeInterop.OpaqueBlock10* _Ptr, NativeInterop.piecewise_construct_t* piecewise, NativeInterop.UintRef* first, NativeInterop.ConstructArgs* second)
	{
		chgy((NativeInterop.iko*)_Ptr, piecewise, (NativeInterop.ikr*)first, (NativeInterop.ikw*)second);
	}

	internal static unsafe void AssignEntryPointerPair(NativeInterop.PairNode** _Obj, NativeInterop.PairNode** source)
	{
		*(long*)_Obj = *(long*)source;
	}

	internal static unsafe NativeInterop.PairNode** IdentityEntryPtrArgA(NativeInterop.PairNode** _Val)
	{
		return _Val;
	}

	internal static unsafe NativeInterop.PairNode** IdentityEntryPtrArgB(NativeInterop.PairNode** _Val)
	{
		return _Val;
	}

	internal static unsafe NativeInterop.TagRef* IdentityTagRef(NativeInterop.TagRef* _Val)
	{
		return _Val;
	}

	internal static unsafe void AssignEntryPointerPair2(NativeInterop.PairNode** _Obj, NativeInterop.PairNode** source)
	{
		*(long*)_Obj = *(long*)source;
	}

	/// <summary>
	/// Empty body: the iterator range needs no destruction.
	/// </summary>
	internal static unsafe void NoOpIteratorRange(NativeInterop.IteratorRange* _First, NativeInterop.IteratorRange* _Last)
	{
	}

	#endregion
}
