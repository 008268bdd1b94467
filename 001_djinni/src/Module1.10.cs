partial class Module1
{
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void delete(void* p0, ulong p1);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void delete(void* p0);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe absl.ByString* bxzi(absl.ByString* p0, NativeInterop.WbHandle p1);
    /// <summary>
    /// Native routine behind MismatchCount: it takes two raw pointers and a ulong count and returns
    /// a ulong, which MismatchCount passes back unchanged.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ulong __std_mismatch_4(void* p0, void* p1, ulong p2);
    /// <summary>
    /// Native routine behind every Find* helper in this class: it takes a begin pointer, an end
    /// pointer and a 32-bit value, and each helper casts the returned void* back to int*.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* __std_find_trivial_4(void* p0, void* p1, uint p2);

    /// <summary>
    /// Reinterprets both ByString pointers as Element2 and hands them to bcgw, destination first
    /// and source second, then returns the destination so the call can be chained like an
    /// assignment.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName()]
    internal static unsafe absl.ByString* CopyByString(absl.ByString* a, absl.ByString* A_0)
    {
        bcgw((NativeInterop.Element2*)a, (NativeInterop.Element2*)A_0);
        return a;
    }

    /// <summary>
    /// The allocator tag is never read; only the target slot and the source handle reach byeh, so
    /// any tag pointer, including null, gives the same result.
    /// </summary>
    internal static unsafe void ConstructElement(NativeInterop.AllocatorTag* __unnamed000, NativeInterop.Element2* _Ptr, NativeInterop.WbHandle* a)
    {
        byeh(_Ptr, a);
    }

    internal static unsafe NativeInterop.WbHandle* AllocateFromCountPointer(NativeInterop.FxzAllocator* _Al, ulong* _Count)
    {
        return AllocateBlock(_Al, *_Count);
    }

    /// <summary>
    /// Returns the iterator cell itself; no copy is made and the raw_view it refers to is not read.
    /// </summary>
    internal static unsafe absl.strings_internal.hc.__l2.raw_view** ViewIteratorIdentity(absl.strings_internal.hc.__l2.raw_view** _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Reads the raw_view pointer held in the iterator cell, so _It must point at a readable cell.
    /// </summary>
    internal static unsafe absl.strings_internal.hc.__l2.raw_view* ViewIteratorValue(absl.strings_internal.hc.__l2.raw_view** _It)
    {
        return *_It;
    }

    /// <summary>
    /// Same dereference as ViewIteratorValue, but for cells holding WbHandle element pointers.
    /// </summary>
    internal static unsafe NativeInterop.WbHandle* ElementIteratorValue(NativeInterop.WbHandle** _It)
    {
        return *_It;
    }

    /// <summary>
    /// Forwards to byfa with the arguments in the same order; CopyRangeForward makes the identical
    /// call, so the two give the same result for the same range.
    /// </summary>
    internal static unsafe NativeInterop.WbHandle* CopyRangeToBuffer(NativeInterop.WbHandle* _First, NativeInterop.WbHandle* _Last, NativeInterop.WbHandle* _Dest)
    {
        return byfa(_First, _Last, _Dest);
    }

    /// <summary>
    /// hd counterpart of ViewIteratorIdentity; the hd and hc raw_view types are distinct, so each
    /// gets its own overload.
    /// </summary>
    internal static unsafe absl.strings_internal.hd.__l2.raw_view** HdViewIteratorIdentity(absl.strings_internal.hd.__l2.raw_view** _Arg)
    {
        return _Arg;
    }

    internal static unsafe absl.strings_internal.hd.__l2.raw_view* HdViewIteratorValue(absl.strings_internal.hd.__l2.raw_view** _It)
    {
        return *_It;
    }

    internal static unsafe NativeInterop.FxzAllocator* AllocatorIdentity(NativeInterop.FxzAllocator* _Arg)
    {
        return _Arg;
    }

    internal static unsafe NativeInterop.WbHandle** ElementPointerIdentity(NativeInterop.WbHandle** _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Treats the first pointer-sized field of the fyd iterator as the current raw_view pointer and
    /// returns it without dereferencing it further.
    /// </summary>
    internal static unsafe absl.strings_internal.hd.__l2.raw_view* ReadNodeValue(NativeInterop.fyd* a)
    {
        return *(absl.strings_internal.hd.__l2.raw_view**)a;
    }

    /// <summary>
    /// Moves the pointer stored in the iterator by _Off steps of 16 bytes: _Off = 3 advances it 48
    /// bytes and _Off = -1 moves it back 16. The iterator is updated in place and the same address
    /// is returned.
    /// </summary>
    internal static unsafe NativeInterop.fyd* AdvanceNodeIterator(NativeInterop.fyd* a, long _Off)
    {
        *(byte**)a = *(byte**)a + _Off * 16L;
        return a;
    }

    /// <summary>
    /// hc counterpart of ReadNodeValue, reading the first field of an fye iterator.
    /// </summary>
    internal static unsafe absl.strings_internal.hc.__l2.raw_view* ReadHcNodeValue(NativeInterop.fye* a)
    {
        return *(absl.strings_internal.hc.__l2.raw_view**)a;
    }

    /// <summary>
    /// Same 16-byte stride as AdvanceNodeIterator, applied to an fye iterator; e.g. _Off = 2 moves
    /// the stored pointer 32 bytes forward.
    /// </summary>
    internal static unsafe NativeInterop.fye* AdvanceHcNodeIterator(NativeInterop.fye* a, long _Off)
    {
        *(byte**)a = *(byte**)a + _Off * 16L;
        return a;
    }

    /// <summary>
    /// Has no statements: calling it reads and frees nothing, and the handles between A_0 and A_1
    /// stay as they are.
    /// </summary>
    internal static unsafe void ReleaseRange(NativeInterop.FxsSource* a, NativeInterop.WbHandle* A_0, NativeInterop.WbHandle* A_1)
    {
    }

    /// <summary>
    /// 1152921504606846975 is ulong.MaxValue divided by 16, rounded down; 16 times it is
    /// 18446744073709551600, so any count up to this bound keeps the 16-byte total in AllocateBlock
    /// within a ulong.
    /// </summary>
    internal static unsafe ulong MaxAllocatorSize(NativeInterop.FxsSource* a)
    {
        return 1152921504606846975uL;
    }

    /// <summary>
    /// Pointer cast only: the same address is viewed as an FxzAllocator, with no conversion of the
    /// data behind it.
    /// </summary>
    internal static unsafe NativeInterop.FxzAllocator* AsAllocator(NativeInterop.FxsSource* a)
    {
        return (NativeInterop.FxzAllocator*)a;
    }

    /// <summary>
    /// Same reinterpreting cast as AsAllocator, starting from a 24-byte native block.
    /// </summary>
    internal static unsafe NativeInterop.FxzAllocator* AsAllocatorFromFyc(NativeInterop.NativeBlock24Bytes60* a)
    {
        return (NativeInterop.FxzAllocator*)a;
    }

    /// <summary>
    /// Returns the same bound that MaxAllocatorSize reports and that AllocateBlock checks before it
    /// multiplies by 16.
    /// </summary>
    internal static unsafe ulong MaxAllocationCount(NativeInterop.FxzAllocator* A_0)
    {
        return 1152921504606846975uL;
    }

    internal static unsafe NativeInterop.FxzAllocator* GetAllocator(NativeInterop.FxzAllocator* a)
    {
        return a;
    }

    internal static unsafe NativeInterop.WbHandle* ElementIdentity(NativeInterop.WbHandle* _Ptr)
    {
        return _Ptr;
    }

    internal static unsafe NativeInterop.WbHandle* MoveRange(NativeInterop.WbHandle* _First, NativeInterop.WbHandle* _Last, NativeInterop.WbHandle* _Dest)
    {
        return byew(_First, _Last, _Dest);
    }

    internal static unsafe NativeInterop.WbHandle* ReadElementPointer(NativeInterop.WbHandle** _Val)
    {
        return *_Val;
    }

    internal static unsafe NativeInterop.WbHandle* CopyRangeForward(NativeInterop.WbHandle* _First, NativeInterop.WbHandle* _Last, NativeInterop.WbHandle* _Dest)
    {
        return byfa(_First, _Last, _Dest);
    }

    internal static unsafe void ReleaseGroup(NativeInterop.fyg* a)
    {
    }

    /// <summary>
    /// Allocates storage for _Count elements of 16 bytes each and picks the routine by total size,
    /// returning null when no bytes are needed.
    /// </summary>
    internal static unsafe NativeInterop.WbHandle* AllocateBlock(NativeInterop.FxzAllocator* a, ulong _Count)
    {
        // A count above the bound is sent to bcec before the byte size is computed.
        if (_Count > 1152921504606846975uL)
        {
            bcec();
        }

        // 16 bytes per element: a count of 10 gives 160 bytes.
        ulong _Bytes = _Count * 16ul;
        // Zero bytes returns null without calling either routine; otherwise the 4096-byte
        // threshold decides: 255 elements (4080 bytes) go to @new, 256 elements (4096 bytes) go to
        // bcwt.
        return (NativeInterop.WbHandle*)((_Bytes == 0ul) ? null : ((_Bytes >= 4096uL) ? bcwt(_Bytes) : @new(_Bytes)));
    }

    internal static unsafe absl.strings_internal.hc.__l2.raw_view* RawViewIdentity(absl.strings_internal.hc.__l2.raw_view* _Arg)
    {
        return _Arg;
    }

    internal static unsafe NativeInterop.WbHandle* ElementValue(NativeInterop.WbHandle* _Val)
    {
        return _Val;
    }

    /// <summary>
    /// Has no statements: the pointer in _Val is not moved, whatever *_Off holds.
    /// </summary>
    internal static unsafe void AdvanceElementPointer(NativeInterop.WbHandle** _Val, long* _Off)
    {
    }

    internal static unsafe absl.strings_internal.hd.__l2.raw_view* HdRawViewIdentity(absl.strings_internal.hd.__l2.raw_view* _Arg)
    {
        return _Arg;
    }

    internal static unsafe NativeInterop.WbHandle** ElementPointerCopy(NativeInterop.WbHandle** _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Placement form: no memory is obtained, the size and the tag are not read, and _Where is
    /// returned so the caller builds the object at that address.
    /// </summary>
    internal static unsafe void* PlacementNew(ulong __unnamed000, void* _Where, bp.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool CanDeduceUpdate(nt.UpdateDeduceCommand* a)
    {
        return true;
    }

    internal static unsafe NativeInterop.OpaqueBlock107* ForwardIterator(NativeInterop.OpaqueBlock107* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Same placement behavior as the other PlacementNew overloads; only the tag type differs,
    /// which is what selects this overload.
    /// </summary>
    internal static unsafe void* PlacementNew(ulong __unnamed000, void* _Where, an.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }

    /// <summary>
    /// Reinterprets the node base as fzs and hands it to bygz; nothing else is done here.
    /// </summary>
    internal static unsafe void ReleaseNodeBase(NativeInterop.fza* a)
    {
        bygz((NativeInterop.fzs*)a);
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool CanDeduceUpsert(nt.CUpsertDeduceCommand* a)
    {
        return true;
    }

    internal static unsafe NativeInterop.OpaqueBlock108* ForwardDzi(NativeInterop.OpaqueBlock108* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Calls byho on the same address viewed as fzp, then returns a so the reset node can be used
    /// at once.
    /// </summary>
    internal static unsafe NativeInterop.fzn* ResetNode(NativeInterop.fzn* a)
    {
        byho((NativeInterop.fzp*)a);
        return a;
    }

    /// <summary>
    /// Follows the node pointer stored in the first field of a and returns the address 32 bytes
    /// into that node, so the stored pointer must refer to a live node.
    /// </summary>
    internal static unsafe NativeInterop.OpaqueBlock01* NodeValueSlot(NativeInterop.fzn* a)
    {
        return (NativeInterop.OpaqueBlock01*)(*(byte**)a + 32);
    }

    /// <summary>
    /// Same 32-byte offset into the referenced node as NodeValueSlot, reached through an fzq
    /// iterator.
    /// </summary>
    internal static unsafe NativeInterop.OpaqueBlock01* NodeValueSlotFromFzq(NativeInterop.fzq* a)
    {
        return (NativeInterop.OpaqueBlock01*)(*(byte**)a + 32);
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsSameNodeRef(NativeInterop.NativeBlock8_24* a, NativeInterop.NativeBlock8_24* _Right)
    {
        return *(void**)a == *(void**)_Right;
    }

    /// <summary>
    /// Copies the first pointer field of the fzs into b and returns b; the fzs itself is left
    /// unchanged.
    /// </summary>
    internal static unsafe NativeInterop.fzq* CopyListHead(NativeInterop.fzs* a, NativeInterop.fzq* b)
    {
        *(void**)b = *(void**)a;
        return b;
    }

    /// <summary>
    /// Stores only the node pointer; the fzu argument is accepted but never read or stored.
    /// </summary>
    internal static unsafe NativeInterop.fzq* LinkNodeFzq(NativeInterop.fzq* a, NativeInterop.fzt* A_0, NativeInterop.fzu* A_1)
    {
        *(NativeInterop.fzt**)a = A_0;
        return a;
    }

    /// <summary>
    /// Same as LinkNodeFzq for an fzn iterator: only A_0 is stored.
    /// </summary>
    internal static unsafe NativeInterop.fzn* LinkNodeFzn(NativeInterop.fzn* a, NativeInterop.fzt* A_0, NativeInterop.fzu* A_1)
    {
        *(NativeInterop.fzt**)a = A_0;
        return a;
    }

    /// <summary>
    /// Same as LinkNodeFzq for a NativeBlock8_24 iterator: only A_0 is stored.
    /// </summary>
    internal static unsafe NativeInterop.NativeBlock8_24* LinkNodeFzr(NativeInterop.NativeBlock8_24* a, NativeInterop.fzt* A_0, NativeInterop.fzu* A_1)
    {
        *(NativeInterop.fzt**)a = A_0;
        return a;
    }

    internal static unsafe NativeInterop.OpaqueBlock01* NodeSlotIdentity(NativeInterop.OpaqueBlock01* _Val)
    {
        return _Val;
    }

    /// <summary>
    /// Same 32-byte offset into the referenced node, reached through an fzp iterator.
    /// </summary>
    internal static unsafe NativeInterop.OpaqueBlock01* NodeSlotFromFzp(NativeInterop.fzp* a)
    {
        return (NativeInterop.OpaqueBlock01*)(*(byte**)a + 32);
    }

    /// <summary>
    /// Stores _Pnode in the first field; _Plist is never read.
    /// </summary>
    internal static unsafe NativeInterop.fzp* InitListNode(NativeInterop.fzp* a, NativeInterop.fzt* _Pnode, NativeInterop.fzu* _Plist)
    {
        *(NativeInterop.fzt**)a = _Pnode;
        return a;
    }

    internal static unsafe NativeInterop.OpaqueBlock01* NodeSlotFromFzqAlt(NativeInterop.fzq* a)
    {
        return (NativeInterop.OpaqueBlock01*)(*(byte**)a + 32);
    }

    /// <summary>
    /// Has no statements: the node at _Ptr is not freed here, and the list is not touched.
    /// </summary>
    internal static unsafe void ReleaseListNode(NativeInterop.fzu* a, NativeInterop.fzt* _Ptr)
    {
    }

    /// <summary>
    /// The next three helpers cast the same fzs address to another type; no data is read or moved.
    /// </summary>
    internal static unsafe NativeInterop.fzu* AsListAllocator(NativeInterop.fzs* a)
    {
        return (NativeInterop.fzu*)a;
    }

    internal static unsafe NativeInterop.fzu* AsListAllocatorAlt(NativeInterop.fzs* a)
    {
        return (NativeInterop.fzu*)a;
    }

    internal static unsafe NativeInterop.fzv* AsNodeAllocator(NativeInterop.fzs* a)
    {
        return (NativeInterop.fzv*)a;
    }

    /// <summary>
    /// Reads the uint pointer held in the cell _It points to.
    /// </summary>
    internal static unsafe uint* ReadUintPointer(uint** _It)
    {
        return *_It;
    }

    /// <summary>
    /// Returns the previous node pointer and writes the new one using plain reads and writes: with
    /// *_Val = P and *_New_val = Q it returns P and leaves Q in *_Val.
    /// </summary>
    internal static unsafe NativeInterop.fzt* ExchangeNodePointer(NativeInterop.fzt** _Val, NativeInterop.fzt** _New_val)
    {
        NativeInterop.fzt* _Old_val = *_Val;
        *_Val = *_New_val;
        return _Old_val;
    }

    /// <summary>
    /// Frees one node by passing 64 bytes to bctc, the same per-node size that AllocateNodes
    /// multiplies by; the allocator argument is not read.
    /// </summary>
    internal static unsafe void DeallocateNode(NativeInterop.fzv* _Al, NativeInterop.fzt* _Ptr)
    {
        bctc(_Ptr, 64ul);
    }

    internal static unsafe NativeInterop.BdcRef* ContainerIdentity(NativeInterop.BdcRef* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Stores the container's own address in the first field of a; the container is not copied.
    /// </summary>
    internal static unsafe NativeInterop.gac* AssignContainerRef(NativeInterop.gac* a, NativeInterop.BdcRef* b)
    {
        *(NativeInterop.BdcRef**)a = b;
        return a;
    }

    internal static unsafe NativeInterop.OpaqueBlock01* NodeSlotCopy(NativeInterop.OpaqueBlock01* _Val)
    {
        return _Val;
    }

    internal static unsafe NativeInterop.fzu* ListNodeIdentity(NativeInterop.fzu* _Val)
    {
        return _Val;
    }

    internal static unsafe NativeInterop.fzu* ListNodeIdentityAlt(NativeInterop.fzu* _Val)
    {
        return _Val;
    }

    /// <summary>
    /// Same reinterpreting cast as AsNodeAllocator, starting from a 16-byte native block.
    /// </summary>
    internal static unsafe NativeInterop.fzv* AsNodeAllocatorGag(NativeInterop.NativeBlock16Bytes50* a)
    {
        return (NativeInterop.fzv*)a;
    }

    /// <summary>
    /// Same 32-byte node offset as NodeValueSlot, reached through a NativeBlock8_24 iterator.
    /// </summary>
    internal static unsafe NativeInterop.OpaqueBlock01* NodeSlotFromFzrAlt(NativeInterop.NativeBlock8_24* a)
    {
        return (NativeInterop.OpaqueBlock01*)(*(byte**)a + 32);
    }

    /// <summary>
    /// Overwrites the first pointer field of a with the value byjl returns for the same address
    /// viewed as fzv; the old value is not released here.
    /// </summary>
    internal static unsafe void ResetListAllocator(NativeInterop.fzs* a)
    {
        *(void**)a = byjl((NativeInterop.fzv*)a);
    }

    /// <summary>
    /// Has no statements: the range between the two cells is left as it is.
    /// </summary>
    internal static unsafe void NoOpUintRange(uint** _First, uint** _Last)
    {
    }

    /// <summary>
    /// Reinterprets the node slot as a container reference; the slot's bytes are not read.
    /// </summary>
    internal static unsafe NativeInterop.BdcRef* AsContainer(NativeInterop.OpaqueBlock01* _Val)
    {
        return (NativeInterop.BdcRef*)_Val;
    }

    /// <summary>
    /// Passes the slot and 0u to bykl; the allocator argument is not read. ResetNodeLocation makes
    /// the same call.
    /// </summary>
    internal static unsafe void DestroyNodeSlot(NativeInterop.fzv* __unnamed000, NativeInterop.OpaqueBlock01* _Ptr)
    {
        bykl(_Ptr, 0u);
    }

    internal static unsafe void NoOpNodePointer(NativeInterop.fzt** _Obj)
    {
    }

    /// <summary>
    /// Stores _This_arg in the first field of a, the same effect as AssignContainerRef.
    /// </summary>
    internal static unsafe NativeInterop.gac* AssignThisArg(NativeInterop.gac* a, NativeInterop.BdcRef* _This_arg)
    {
        *(NativeInterop.BdcRef**)a = _This_arg;
        return a;
    }

    internal static unsafe NativeInterop.gac* ContainerRefIdentity(NativeInterop.gac* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Copies one node pointer from *a into *_Obj; the node itself is not copied.
    /// </summary>
    internal static unsafe void CopyNodePointer(NativeInterop.fzt** _Obj, NativeInterop.fzt** a)
    {
        *_Obj = *a;
    }

    internal static unsafe NativeInterop.fzt** NodePointerIdentity(NativeInterop.fzt** _Arg)
    {
        return _Arg;
    }

    internal static unsafe NativeInterop.fzt** NodePointerIdentityAlt(NativeInterop.fzt** _Arg)
    {
        return _Arg;
    }

    internal static unsafe NativeInterop.gaa* IteratorIdentity(NativeInterop.gaa* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Same exchange as ExchangeNodePointer, but the new value arrives through void** and is cast
    /// to fzt* before it is stored.
    /// </summary>
    internal static unsafe NativeInterop.fzt* ExchangeNodeVoid(NativeInterop.fzt** _Val, void** _New_val)
    {
        NativeInterop.fzt* _Old_val = *_Val;
        *_Val = (NativeInterop.fzt*)*_New_val;
        return _Old_val;
    }

    /// <summary>
    /// Frees _Count nodes as one block of _Count × 64 bytes; e.g. 3 nodes pass 192 bytes to bctc.
    /// Because the size is computed from _Count, it matches AllocateNodes only when the same count
    /// is given.
    /// </summary>
    internal static unsafe void DeallocateNodes(NativeInterop.fzv* _Al, NativeInterop.fzt* _Ptr, ulong _Count)
    {
        bctc(_Ptr, _Count * 64ul);
    }

    internal static unsafe NativeInterop.gaa* AsIteratorAllocator(NativeInterop.fzs* a)
    {
        return (NativeInterop.gaa*)a;
    }

    /// <summary>
    /// 288230376151711743 is ulong.MaxValue divided by 64, rounded down; 64 times it is
    /// 18446744073709551552, so counts up to this bound keep the byte total of AllocateNodes within
    /// a ulong.
    /// </summary>
    internal static unsafe ulong MaxNodeCount(NativeInterop.fzs* a)
    {
        return 288230376151711743uL;
    }

    /// <summary>
    /// Same bykl call with 0u as DestroyNodeSlot, but without an allocator argument.
    /// </summary>
    internal static unsafe void ResetNodeLocation(NativeInterop.OpaqueBlock01* _Location)
    {
        bykl(_Location, 0u);
    }

    /// <summary>
    /// The _Exact_args_t tag only selects this overload; as in AssignThisArg, the container address
    /// is stored in the first field.
    /// </summary>
    internal static unsafe NativeInterop.gac* AssignExactArgs(NativeInterop.gac* a, NativeInterop._Exact_args_t __unnamed000, NativeInterop.BdcRef* _This_arg)
    {
        *(NativeInterop.BdcRef**)a = _This_arg;
        return a;
    }

    internal static unsafe NativeInterop.fzt** NodePointerValue(NativeInterop.fzt** _Val)
    {
        return _Val;
    }

    internal static unsafe NativeInterop.fzt** NodePointerCopyAlt(NativeInterop.fzt** _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Copies *a into *_Location and returns _Location so the destination can be used further.
    /// </summary>
    internal static unsafe NativeInterop.fzt** AssignNodePointer(NativeInterop.fzt** _Location, NativeInterop.fzt** a)
    {
        *_Location = *a;
        return _Location;
    }

    internal static unsafe void CopyNodePointerAlt(NativeInterop.fzt** _Obj, NativeInterop.fzt** a)
    {
        *_Obj = *a;
    }

    internal static unsafe NativeInterop.gaa* AsIteratorGae(NativeInterop.gae* a)
    {
        return (NativeInterop.gaa*)a;
    }

    /// <summary>
    /// Same bound as MaxNodeCount, reported for the fzv node allocator.
    /// </summary>
    internal static unsafe ulong MaxNodeAllocCount(NativeInterop.fzv* A_0)
    {
        return 288230376151711743uL;
    }

    /// <summary>
    /// Mirrors AllocateBlock with 64-byte nodes instead of 16-byte elements.
    /// </summary>
    internal static unsafe NativeInterop.fzt* AllocateNodes(NativeInterop.fzv* a, ulong _Count)
    {
        // A count above the bound is sent to bcec before the byte size is computed.
        if (_Count > 288230376151711743uL)
        {
            bcec();
        }

        ulong _Bytes = _Count * 64ul;
        // Zero bytes returns null; otherwise the 4096-byte threshold decides: 63 nodes (4032
        // bytes) go to @new, 64 nodes (4096 bytes) go to bcwt.
        return (NativeInterop.fzt*)((_Bytes == 0ul) ? null : ((_Bytes >= 4096uL) ? bcwt(_Bytes) : @new(_Bytes)));
    }

    /// <summary>
    /// Same computation and call as DeallocateNodes: _Count × 64 bytes passed to bctc.
    /// </summary>
    internal static unsafe void DeallocateNodeRange(NativeInterop.fzv* a, NativeInterop.fzt* _Ptr, ulong _Count)
    {
        bctc(_Ptr, _Count * 64ul);
    }

    internal static unsafe NativeInterop.fzv* AllocatorIdentityFzv(NativeInterop.fzv* a)
    {
        return a;
    }

    internal static unsafe NativeInterop.fzv* AsNodeAllocatorAlt(NativeInterop.fzs* a)
    {
        return (NativeInterop.fzv*)a;
    }

    /// <summary>
    /// Subtracting uint* values counts elements, not bytes: ends 12 bytes apart give 3, and the
    /// result is negative if *_Last precedes *_First.
    /// </summary>
    internal static unsafe long CountUintRange(uint** _First, uint** _Last)
    {
        return *_Last - *_First;
    }

    internal static unsafe uint* ReadUintValue(uint** _Val)
    {
        return *_Val;
    }

    /// <summary>
    /// Stores the container address in the first field of the gam, the same pattern as
    /// AssignContainerRef.
    /// </summary>
    internal static unsafe NativeInterop.gam* AssignGamContainer(NativeInterop.gam* a, NativeInterop.BdcRef* _Arg)
    {
        *(NativeInterop.BdcRef**)a = _Arg;
        return a;
    }

    internal static unsafe NativeInterop.fzt** AssignNodePointerAlt(NativeInterop.fzt** _Location, NativeInterop.fzt** a)
    {
        *_Location = *a;
        return _Location;
    }

    internal static unsafe NativeInterop.fzv* AsNodeAllocatorGagAlt(NativeInterop.NativeBlock16Bytes50* a)
    {
        return (NativeInterop.fzv*)a;
    }

    /// <summary>
    /// Reads the first field of the container as its uint data pointer; InitBpnFromContainer copies
    /// the same field into an iterator.
    /// </summary>
    internal static unsafe uint* ContainerDataPointer(NativeInterop.BdcRef* a)
    {
        return *(uint**)a;
    }

    /// <summary>
    /// Reads back the container address that AssignContainerRef, AssignThisArg or AssignExactArgs
    /// stored in the tuple.
    /// </summary>
    internal static unsafe NativeInterop.BdcRef* ContainerFromTuple(NativeInterop.gac* _Tuple)
    {
        return *(NativeInterop.BdcRef**)_Tuple;
    }

    internal static unsafe uint* UintPointerIdentity(uint* _Val)
    {
        return _Val;
    }

    /// <summary>
    /// Passes both pointers and the count to __std_mismatch_4 unchanged and returns its result as
    /// is.
    /// </summary>
    internal static unsafe ulong MismatchCount(void* _First1, void* _First2, ulong _Count)
    {
        return __std_mismatch_4(_First1, _First2, _Count);
    }

    internal static unsafe NativeInterop.gac* TupleIdentity(NativeInterop.gac* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void* PlacementNew(ulong __unnamed000, void* _Where, dy.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }

    internal static unsafe NativeInterop.OpaqueBlock101* FmoIdentity(NativeInterop.OpaqueBlock101* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void* PlacementNew(ulong __unnamed000, void* _Where, gd.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }

    internal static unsafe void* PlacementNew(ulong __unnamed000, void* _Where, dr.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }

    internal static unsafe void* PlacementNew(ulong __unnamed000, void* _Where, cx.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }

    /// <summary>
    /// Returns the sqlite3 handle slot itself; the handle is not opened, closed or copied here.
    /// </summary>
    internal static unsafe sqlite3** SqliteHandleIdentity(sqlite3** _Arg)
    {
        return _Arg;
    }

    internal static unsafe void* PlacementNew(ulong __unnamed000, void* _Where, fh.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }

    /// <summary>
    /// Placement delete paired with the fh PlacementNew: it has no statements, so the memory at A_0
    /// is not freed.
    /// </summary>
    internal static unsafe void delete(void* A_0, void* A_1, fh.__clr_placement_new_t A_2)
    {
    }

    /// <summary>
    /// Reinterprets the gcn node as an ElementPointer and hands it to bfho; nothing else is done
    /// here.
    /// </summary>
    internal static unsafe void ReleaseGcnNode(nt.ke.__l2.gcn* a)
    {
        bfho((NativeInterop.ElementPointer*)a);
    }

    /// <summary>
    /// Reads the first field of the block as an IDbCommand pointer; IsSameDbCommand compares this
    /// same field.
    /// </summary>
    internal static unsafe nt.IDbCommand* ReadDbCommand(NativeInterop.MemoryBlock* a)
    {
        return *(nt.IDbCommand**)a;
    }

    /// <summary>
    /// Copies the node pointer stored in a gck iterator into a gda iterator, so both refer to the
    /// same node.
    /// </summary>
    internal static unsafe NativeInterop.gda* AssignGdaFromGck(NativeInterop.gda* a, NativeInterop.gck* _It)
    {
        *(void**)a = *(void**)_It;
        return a;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsSameGdbRef(NativeInterop.gdb* a, NativeInterop.gdb* _Right)
    {
        return *(void**)a == *(void**)_Right;
    }

    /// <summary>
    /// Node data begins 16 bytes past the node address stored in the iterator; GdaNodeSlot uses the
    /// same offset.
    /// </summary>
    internal static unsafe NativeInterop.MemoryBlock* GdbNodeSlot(NativeInterop.gdb* a)
    {
        return (NativeInterop.MemoryBlock*)(*(byte**)a + 16);
    }

    internal static unsafe NativeInterop.MemoryBlock* GdaNodeSlot(NativeInterop.gda* a)
    {
        return (NativeInterop.MemoryBlock*)(*(byte**)a + 16);
    }

    /// <summary>
    /// Stores ___Val in the first field of the gcm; the block is not copied.
    /// </summary>
    internal static unsafe NativeInterop.si.__l2.gcm* InitGcmFromVal(NativeInterop.si.__l2.gcm* a, NativeInterop.MemoryBlock* ___Val)
    {
        *(NativeInterop.MemoryBlock**)a = ___Val;
        return a;
    }

    /// <summary>
    /// Hands bynq the container, the node pointer held in the container's first field, and _Val, so
    /// the result depends on whatever that first field holds at the time of the call.
    /// </summary>
    internal static unsafe void InsertAtHead(NativeInterop.AllocatorBase* a, NativeInterop.MemoryBlock* _Val)
    {
        bynq(a, *(NativeInterop.NodePointer2**)a, _Val);
    }

    /// <summary>
    /// CopyHeadGdb, CopyHeadGda and CopyHeadGck each copy the container's first pointer field into
    /// an iterator of a different type and return that iterator.
    /// </summary>
    internal static unsafe NativeInterop.gdb* CopyHeadGdb(NativeInterop.AllocatorBase* a, NativeInterop.gdb* b)
    {
        *(void**)b = *(void**)a;
        return b;
    }

    internal static unsafe NativeInterop.gda* CopyHeadGda(NativeInterop.AllocatorBase* a, NativeInterop.gda* b)
    {
        *(void**)b = *(void**)a;
        return b;
    }

    internal static unsafe NativeInterop.gck* CopyHeadGck(NativeInterop.AllocatorBase* a, NativeInterop.gck* b)
    {
        *(void**)b = *(void**)a;
        return b;
    }

    /// <summary>
    /// InitGdaFromNode, InitGckFromNode and InitGdcFromNode store only the node pointer; the fmf
    /// argument is never read.
    /// </summary>
    internal static unsafe NativeInterop.gda* InitGdaFromNode(NativeInterop.gda* a, NativeInterop.NodePointer2* A_0, NativeInterop.fmf* A_1)
    {
        *(NativeInterop.NodePointer2**)a = A_0;
        return a;
    }

    internal static unsafe NativeInterop.gck* InitGckFromNode(NativeInterop.gck* a, NativeInterop.NodePointer2* A_0, NativeInterop.fmf* A_1)
    {
        *(NativeInterop.NodePointer2**)a = A_0;
        return a;
    }

    internal static unsafe NativeInterop.gdc* InitGdcFromNode(NativeInterop.gdc* a, NativeInterop.NodePointer2* A_0, NativeInterop.fmf* A_1)
    {
        *(NativeInterop.NodePointer2**)a = A_0;
        return a;
    }

    /// <summary>
    /// Has no statements: the iterators are not read or changed.
    /// </summary>
    internal static unsafe void NoOpGckRange(NativeInterop.gck* _First, NativeInterop.gck* _Last)
    {
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsSameDbCommand(NativeInterop.MemoryBlock* _Left, NativeInterop.MemoryBlock* _Right)
    {
        return *(void**)_Left == *(void**)_Right;
    }

    internal static unsafe NativeInterop.fmf* FmfIdentity(NativeInterop.fmf* _Val)
    {
        return _Val;
    }

    /// <summary>
    /// Same read as ReadDbCommand, taken from the first field of a MemoryHeader.
    /// </summary>
    internal static unsafe nt.IDbCommand* ReadEvrCommand(NativeInterop.MemoryHeader* a)
    {
        return *(nt.IDbCommand**)a;
    }

    /// <summary>
    /// Same pattern as InitGdaFromNode: only _Pnode is stored, and _Plist is never read.
    /// </summary>
    internal static unsafe NativeInterop.gdb* InitGdbFromNode(NativeInterop.gdb* a, NativeInterop.NodePointer2* _Pnode, NativeInterop.fmf* _Plist)
    {
        *(NativeInterop.NodePointer2**)a = _Pnode;
        return a;
    }

    /// <summary>
    /// Copies the node pointer from a gck iterator into a gda iterator and returns the gda.
    /// </summary>
    internal static unsafe NativeInterop.gda* CopyGckToGda(NativeInterop.gck* a, NativeInterop.gda* b)
    {
        *(void**)b = *(void**)a;
        return b;
    }

    internal static unsafe NativeInterop.MemoryBlock* DbCommandIdentity(NativeInterop.MemoryBlock* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Has no statements: neither the allocator nor the pointer cell is touched.
    /// </summary>
    internal static unsafe void NoOpFlzPointer(NativeInterop.AllocatorRef* __unnamed000, NativeInterop.NodePointer2** _Ptr)
    {
    }

    /// <summary>
    /// Returns the old NodePointer2 value and stores the new one, which arrives through void** and
    /// is cast; plain reads and writes, as in ExchangeNodePointer.
    /// </summary>
    internal static unsafe NativeInterop.NodePointer2* ExchangeFlyPointer(NativeInterop.NodePointer2** _Val, void** _New_val)
    {
        NativeInterop.NodePointer2* _Old_val = *_Val;
        *_Val = (NativeInterop.NodePointer2*)*_New_val;
        return _Old_val;
    }

    /// <summary>
    /// Has no statements: the node at _Ptr is neither destroyed nor freed here.
    /// </summary>
    internal static unsafe void NoOpFmfDestroy(NativeInterop.fmf* a, NativeInterop.NodePointer2* _Ptr)
    {
    }

    internal static unsafe void NoOpFlyPointer(NativeInterop.NodePointer2** _Location)
    {
    }

    internal static unsafe void* PlacementNew(ulong __unnamed000, void* _Where, z.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }

    internal static unsafe void* PlacementNew(ulong __unnamed000, void* _Where, ej.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }

    internal static unsafe void* PlacementNew(ulong __unnamed000, void* _Where, ed.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }

    /// <summary>
    /// Has no statements: the parser is not read or changed.
    /// </summary>
    internal static unsafe void NoOpFieldsParser(nt.IFieldsParser* a)
    {
    }

    /// <summary>
    /// Passes the same address twice, once viewed as flu and once as flv, to byta; ReleaseFlpBase
    /// makes the same call for an flp.
    /// </summary>
    internal static unsafe void ReleaseFieldsBase(NativeInterop.fkx* a)
    {
        byta((NativeInterop.flu*)a, (NativeInterop.flv*)a);
    }

    /// <summary>
    /// Stores the parser's address in the first field of the geg; the parser is not copied.
    /// InitGdzFromParser does the same for a gdz.
    /// </summary>
    internal static unsafe nt.kl.__l2.geg* InitGegFromParser(nt.kl.__l2.geg* a, nt.CFieldsParser* _This)
    {
        *(nt.CFieldsParser**)a = _This;
        return a;
    }

    internal static unsafe nt.kn.__l2.gdz* InitGdzFromParser(nt.kn.__l2.gdz* a, nt.CFieldsParser* _This)
    {
        *(nt.CFieldsParser**)a = _This;
        return a;
    }

    /// <summary>
    /// Views the start of the MarshalState as a bool, so reads and writes through the result touch
    /// its first byte.
    /// </summary>
    internal static unsafe bool* AsBoolPointer(NativeInterop.MarshalState* _Tuple)
    {
        return (bool*)_Tuple;
    }

    /// <summary>
    /// Reads the int pointer held in the first field of the gdy iterator; IntIteratorValueAlt,
    /// ReadGdyPointer and the AssignGdyIterator write side all use this same field.
    /// </summary>
    internal static unsafe int* IntIteratorValue(NativeInterop.gdy* _It)
    {
        return *(int**)_It;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsNullFmj(NativeInterop.fmj* _Left, void* __unnamed001)
    {
        return *(void**)_Left == null;
    }

    /// <summary>
    /// Reads the first field as an IPbMsgRead pointer, which is null exactly when IsNullFmj returns
    /// true.
    /// </summary>
    internal static unsafe nt.IPbMsgRead* ReadPbMsgRead(NativeInterop.fmj* a)
    {
        return *(nt.IPbMsgRead**)a;
    }

    internal static unsafe int* IntIteratorValueAlt(NativeInterop.gdy* _It)
    {
        return *(int**)_It;
    }

    /// <summary>
    /// Copies the container's first field, its data pointer, into the iterator, unlike
    /// InitGeaFromContainer, which stores the container's own address.
    /// </summary>
    internal static unsafe NativeInterop.UintIterator* InitBpnFromContainer(NativeInterop.UintIterator* a, NativeInterop.BdcRef* _Cont)
    {
        *(void**)a = *(void**)_Cont;
        return a;
    }

    /// <summary>
    /// Stores the container's own address rather than its data pointer; InitGeaFromContainerAlt
    /// does the same.
    /// </summary>
    internal static unsafe NativeInterop.gea* InitGeaFromContainer(NativeInterop.gea* a, NativeInterop.BdcRef* _Cont)
    {
        *(NativeInterop.BdcRef**)a = _Cont;
        return a;
    }

    internal static unsafe uint* ReadBpnValue(NativeInterop.UintIterator* _It)
    {
        return *(uint**)_It;
    }

    internal static unsafe NativeInterop.gea* GeaIdentity(NativeInterop.gea* _It)
    {
        return _It;
    }

    /// <summary>
    /// Copies the pointer stored in the NativeBlock8_31 iterator into the gec iterator.
    /// </summary>
    internal static unsafe NativeInterop.gec* InitGecFromGeb(NativeInterop.gec* a, NativeInterop.NativeBlock8_31* _It)
    {
        *(void**)a = *(void**)_It;
        return a;
    }

    internal static unsafe void ReleaseFlpBase(NativeInterop.flp* a)
    {
        byta((NativeInterop.flu*)a, (NativeInterop.flv*)a);
    }

    /// <summary>
    /// Copies the first pointer field of the exh into b and returns b.
    /// </summary>
    internal static unsafe NativeInterop.NativeBlock8_31* CopyExhToGeb(NativeInterop.exh* a, NativeInterop.NativeBlock8_31* b)
    {
        *(void**)b = *(void**)a;
        return b;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsSameCtd(NativeInterop.ctd* a, NativeInterop.ctd* _Right)
    {
        return *(void**)a == *(void**)_Right;
    }

    internal static unsafe NativeInterop.BdcRef* ReadBbcContainer(NativeInterop.bbc* a)
    {
        return *(NativeInterop.BdcRef**)a;
    }

    internal static unsafe NativeInterop.MarshalState* ReadBchFirst(NativeInterop.bch* a)
    {
        return *(NativeInterop.MarshalState**)a;
    }

    internal static unsafe int* ReadCuxPointer(NativeInterop.cux* a)
    {
        return *(int**)a;
    }

    /// <summary>
    /// Stores the int pointer; the _Container_base0 argument is never read.
    /// </summary>
    internal static unsafe NativeInterop.gdy* InitGdyFromPointer(NativeInterop.gdy* a, int* A_0, NativeInterop._Container_base0* A_1)
    {
        *(int**)a = A_0;
        return a;
    }

    internal static unsafe NativeInterop.gdy* CopyCuxToGdy(NativeInterop.cux* a, NativeInterop.gdy* b)
    {
        *(void**)b = *(void**)a;
        return b;
    }

    internal static unsafe NativeInterop.cux* CuxIdentity(NativeInterop.cux* _Val)
    {
        return _Val;
    }

    /// <summary>
    /// InitGebFromExu, InitGeyFromExu and InitGecFromExu store only A_0; the exm argument is never
    /// read.
    /// </summary>
    internal static unsafe NativeInterop.NativeBlock8_31* InitGebFromExu(NativeInterop.NativeBlock8_31* a, NativeInterop.exu* A_0, NativeInterop.exm* A_1)
    {
        *(NativeInterop.exu**)a = A_0;
        return a;
    }

    internal static unsafe NativeInterop.gey* InitGeyFromExu(NativeInterop.gey* a, NativeInterop.exu* A_0, NativeInterop.exm* A_1)
    {
        *(NativeInterop.exu**)a = A_0;
        return a;
    }

    internal static unsafe int* IntPointerIdentity(int* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void NoOpGdyRange(NativeInterop.gdy* _First, NativeInterop.gdy* _Last)
    {
    }

    /// <summary>
    /// Keeps the int's 32 bits as a uint, so in the default unchecked context -1 is searched as
    /// 4294967295; the search range and that value go to the native routine, and its result is cast
    /// back to int*.
    /// </summary>
    internal static unsafe int* FindIntValue(int* _First, int* _Last, int* _Val)
    {
        uint _Find_val = (uint)(*_Val);
        return (int*)__std_find_trivial_4(_First, _Last, _Find_val);
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsValidIntPointer(int* _Val)
    {
        return true;
    }

    /// <summary>
    /// Overwrites the pointer stored in the iterator with *_UIt.
    /// </summary>
    internal static unsafe void AssignGdyIterator(NativeInterop.gdy* _It, int** _UIt)
    {
        *(int**)_It = *_UIt;
    }

    internal static unsafe void NoOpBpnRange(NativeInterop.UintIterator* _First, NativeInterop.UintIterator* _Last)
    {
    }

    internal static unsafe int* FindUnsignedValue(int* _First, int* _Last, uint* _Val)
    {
        if ((uint)(*_Val) > 2147483647u && 2147483648u > (uint)(*_Val))
        {
            return _Last;
        }

        // The value is already a uint, so its bits are passed to the native search unchanged.
        uint _Find_val = (uint)(*_Val);
        return (int*)__std_find_trivial_4(_First, _Last, _Find_val);
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsSmallUnsigned(uint* _Val)
    {
        return (uint)(*_Val) <= 2147483647u || 2147483648u <= (uint)(*_Val);
    }

    internal static unsafe void NoOpGebRange(NativeInterop.NativeBlock8_31* _First, NativeInterop.NativeBlock8_31* _Last)
    {
    }

    internal static unsafe NativeInterop.BdcRef* ContainerIdentityAlt(NativeInterop.BdcRef* _Ptr)
    {
        return _Ptr;
    }

    internal static unsafe NativeInterop.MarshalState* BfsIdentity(NativeInterop.MarshalState* _Ptr)
    {
        return _Ptr;
    }

    internal static unsafe NativeInterop.ddi* DdiIdentity(NativeInterop.ddi* _Val)
    {
        return _Val;
    }

    internal static unsafe void NoOpDfsRange(NativeInterop.dfs* _Left, NativeInterop.dfs* _Right)
    {
    }

    internal static unsafe NativeInterop.gea* GeaIdentityAlt(NativeInterop.gea* a)
    {
        return a;
    }

    internal static unsafe NativeInterop.gea* GeaIdentityAltTwo(NativeInterop.gea* a)
    {
        return a;
    }

    internal static unsafe NativeInterop.gea* InitGeaFromContainerAlt(NativeInterop.gea* a, NativeInterop.BdcRef* _Cont)
    {
        *(NativeInterop.BdcRef**)a = _Cont;
        return a;
    }

    internal static unsafe nt.IPbMsgRead* ReadFudPbMsgRead(NativeInterop.fud* a)
    {
        return *(nt.IPbMsgRead**)a;
    }

    internal static unsafe uint* ReadBpnPointer(NativeInterop.UintIterator* a)
    {
        return *(uint**)a;
    }

    internal static unsafe NativeInterop.flu* AsFluFromFlp(NativeInterop.flp* a)
    {
        return (NativeInterop.flu*)a;
    }

    internal static unsafe NativeInterop.flv* AsFlvFromFlp(NativeInterop.flp* a)
    {
        return (NativeInterop.flv*)a;
    }

    internal static unsafe NativeInterop.gec* CopyGebToGec(NativeInterop.NativeBlock8_31* a, NativeInterop.gec* b)
    {
        *(void**)b = *(void**)a;
        return b;
    }

    internal static unsafe void NoOpCtdRange(NativeInterop.ctd* a, NativeInterop.ctd* _Right)
    {
    }

    internal static unsafe int* ReadGdyPointer(NativeInterop.gdy* a)
    {
        return *(int**)a;
    }

    /// <summary>
    /// int* arithmetic scales by 4 bytes: _Offset 5 puts the stored pointer 20 bytes further. The
    /// result is written into b, and a is left unchanged.
    /// </summary>
    internal static unsafe NativeInterop.gdy* OffsetCuxToGdy(NativeInterop.cux* a, NativeInterop.gdy* b, ulong _Offset)
    {
        *(int**)b = *(int**)a + _Offset;
        return b;
    }

    internal static unsafe NativeInterop.gec* InitGecFromExu(NativeInterop.gec* a, NativeInterop.exu* A_0, NativeInterop.exm* A_1)
    {
        *(NativeInterop.exu**)a = A_0;
        return a;
    }

    internal static unsafe int** IntPointerPointerIdentity(int** _Arg)
    {
        return _Arg;
    }

    internal static unsafe int* ReadIntPointer(int** _It)
    {
        return *_It;
    }

    internal static unsafe int* ReadIntPointerAlt(int** _It)
    {
        return *_It;
    }

    /// <summary>
    /// Forwards to byxy; CopyIntRangeForward makes the identical call, while CopyIntRangeAlt uses
    /// byxw.
    /// </summary>
    internal static unsafe int* CopyIntRange(int* _First, int* _Last, int* _Dest)
    {
        return byxy(_First, _Last, _Dest);
    }

    /// <summary>
    /// Takes the value directly rather than through a pointer; the int-to-uint step keeps the same
    /// bits as in FindIntValue.
    /// </summary>
    internal static unsafe int* FindIntByValue(int* _First, int* _Last, int _Val)
    {
        uint _Find_val = (uint)_Val;
        return (int*)__std_find_trivial_4(_First, _Last, _Find_val);
    }

    internal static unsafe int** IntPointerPointerCopy(int** _Arg)
    {
        return _Arg;
    }

    internal static unsafe NativeInterop.gea* GeaValueIdentity(NativeInterop.gea* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Passes the uint unchanged to the native search and casts the result to int*.
    /// </summary>
    internal static unsafe int* FindUintByValue(int* _First, int* _Last, uint _Val)
    {
        return (int*)__std_find_trivial_4(_First, _Last, _Val);
    }

    /// <summary>
    /// Frees one flx by passing 72 bytes to bctc, the same per-element size DeallocateFlxRange
    /// multiplies by; the allocator argument is not read.
    /// </summary>
    internal static unsafe void DeallocateFlx(NativeInterop.flv* _Al, NativeInterop.flx* _Ptr)
    {
        bctc(_Ptr, 72ul);
    }

    /// <summary>
    /// Stores the int pointer in the first field of the gfe.
    /// </summary>
    internal static unsafe NativeInterop.gfe* InitGfeFromInt(NativeInterop.gfe* a, int* b)
    {
        *(int**)a = b;
        return a;
    }

    internal static unsafe NativeInterop.BdcRef* ContainerValueIdentity(NativeInterop.BdcRef* _Val)
    {
        return _Val;
    }

    internal static unsafe NativeInterop.flu* FluIdentity(NativeInterop.flu* _Val)
    {
        return _Val;
    }

    internal static unsafe NativeInterop.flv* AsFlvFromFma(NativeInterop.NativeBlock16Bytes17* a)
    {
        return (NativeInterop.flv*)a;
    }

    /// <summary>
    /// Overwrites the first field of a with the pointer byxg returns for the same address viewed as
    /// flv; the previous value is not released here.
    /// </summary>
    internal static unsafe void InitFlpFromFlv(NativeInterop.flp* a)
    {
        *(void**)a = byxg((NativeInterop.flv*)a);
    }

    /// <summary>
    /// Calls bwvi on the same address viewed as flw, then returns a.
    /// </summary>
    internal static unsafe NativeInterop.gec* ResetGecList(NativeInterop.gec* a)
    {
        bwvi((NativeInterop.flw*)a);
        return a;
    }

    /// <summary>
    /// Element data starts 28 bytes past the node address stored in the iterator; FlwNodeSlot uses
    /// the same offset.
    /// </summary>
    internal static unsafe NativeInterop.eyh* GecNodeSlot(NativeInterop.gec* a)
    {
        return (NativeInterop.eyh*)(*(byte**)a + 28);
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsSameFlw(NativeInterop.flw* a, NativeInterop.flw* _Right)
    {
        return *(void**)a == *(void**)_Right;
    }

    /// <summary>
    /// Stores _It in the first field of the ctd so that AdvanceCtd and ReadCtdPointer work from it.
    /// </summary>
    internal static unsafe void InitCtdFromInt(NativeInterop.ctd* a, int* _It)
    {
        *(int**)a = _It;
    }

    /// <summary>
    /// Has no statements: the range from A_0 to A_1 is not read.
    /// </summary>
    internal static unsafe void NoOpCuxRange(NativeInterop.cux* a, int* A_0, int* A_1)
    {
    }

    /// <summary>
    /// Same argument order as CopyIntRange but forwards to byxw instead of byxy.
    /// </summary>
    internal static unsafe int* CopyIntRangeAlt(int* _First, int* _Last, int* _Dest)
    {
        return byxw(_First, _Last, _Dest);
    }

    internal static unsafe int* CopyIntRangeForward(int* _First, int* _Last, int* _Dest)
    {
        return byxy(_First, _Last, _Dest);
    }

    /// <summary>
    /// In the default unchecked context the bits are kept: -1 becomes 4294967295 and 5 stays 5.
    /// </summary>
    internal static uint IntToUint(int _Val)
    {
        return (uint)_Val;
    }

    internal static uint UintIdentity(uint _Val)
    {
        return _Val;
    }

    /// <summary>
    /// Returns the old flx pointer and writes the new one with plain reads and writes, as
    /// ExchangeNodePointer does for fzt.
    /// </summary>
    internal static unsafe NativeInterop.flx* ExchangeFlxPointer(NativeInterop.flx** _Val, NativeInterop.flx** _New_val)
    {
        NativeInterop.flx* _Old_val = *_Val;
        *_Val = *_New_val;
        return _Old_val;
    }

    /// <summary>
    /// Has no statements: the pointer cell is left unchanged.
    /// </summary>
    internal static unsafe void NoOpFlxPointer(NativeInterop.flx** _Obj)
    {
    }

    /// <summary>
    /// Reinterprets the fme as an int pointer; nothing is read.
    /// </summary>
    internal static unsafe int* FmeToIntPointer(NativeInterop.fme* _Val)
    {
        return (int*)_Val;
    }

    /// <summary>
    /// Stores _This_arg in the gfe's first field, the same effect as InitGfeFromInt.
    /// </summary>
    internal static unsafe NativeInterop.gfe* InitGfeFromThisArg(NativeInterop.gfe* a, int* _This_arg)
    {
        *(int**)a = _This_arg;
        return a;
    }

    internal static unsafe NativeInterop.fme* FmeIdentity(NativeInterop.fme* _Val)
    {
        return _Val;
    }

    internal static unsafe NativeInterop.gfe* GfeIdentity(NativeInterop.gfe* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Copies one flx pointer from *a into *_Obj.
    /// </summary>
    internal static unsafe void CopyFlxPointer(NativeInterop.flx** _Obj, NativeInterop.flx** a)
    {
        *_Obj = *a;
    }

    internal static unsafe NativeInterop.flx** FlxPointerIdentity(NativeInterop.flx** _Arg)
    {
        return _Arg;
    }

    internal static unsafe NativeInterop.flx** FlxPointerIdentityAlt(NativeInterop.flx** _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// The exn argument is not read; the slot, the piecewise tag and both argument packs go to byye
    /// in the order received.
    /// </summary>
    internal static unsafe void ConstructPiecewise(NativeInterop.exn* __unnamed000, NativeInterop.eyh* _Ptr, NativeInterop.piecewise_construct_t* a, NativeInterop.gfe* b, NativeInterop.ConstructArgs* c)
    {
        byye(_Ptr, a, b, c);
    }

    internal static unsafe NativeInterop.exu** ExuPointerIdentity(NativeInterop.exu** _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Copies a single int from *a to *_Obj.
    /// </summary>
    internal static unsafe void AssignIntValue(int* _Obj, int* a)
    {
        *_Obj = *a;
    }

    /// <summary>
    /// Same exchange as ExchangeFlxPointer, but the new value arrives through void** and is cast to
    /// flx* first.
    /// </summary>
    internal static unsafe NativeInterop.flx* ExchangeFlxVoid(NativeInterop.flx** _Val, void** _New_val)
    {
        NativeInterop.flx* _Old_val = *_Val;
        *_Val = (NativeInterop.flx*)*_New_val;
        return _Old_val;
    }

    internal static unsafe int* IntPointerCopy(int* _Ptr)
    {
        return _Ptr;
    }

    /// <summary>
    /// Reinterprets the eyh slot returned by GecNodeSlot or FlwNodeSlot as an int pointer.
    /// </summary>
    internal static unsafe int* EyhToIntPointer(NativeInterop.eyh* _Val)
    {
        return (int*)_Val;
    }

    /// <summary>
    /// Frees _Count elements of 72 bytes as one block; e.g. 3 elements pass 216 bytes to bctc.
    /// </summary>
    internal static unsafe void DeallocateFlxRange(NativeInterop.flv* _Al, NativeInterop.flx* _Ptr, ulong _Count)
    {
        bctc(_Ptr, _Count * 72ul);
    }

    internal static unsafe NativeInterop.flu* AsFluAlt(NativeInterop.flp* a)
    {
        return (NativeInterop.flu*)a;
    }

    /// <summary>
    /// Casts the flp to an ArrayView; the same address is returned.
    /// </summary>
    internal static unsafe NativeInterop.ArrayView* AsFkpFromFlp(NativeInterop.flp* a)
    {
        return (NativeInterop.ArrayView*)a;
    }

    /// <summary>
    /// 256204778801521550 is ulong.MaxValue divided by 72, rounded down; 72 times it is
    /// 18446744073709551600, so counts up to this bound keep the 72-byte total used by
    /// DeallocateFlxRange within a ulong.
    /// </summary>
    internal static unsafe ulong MaxFlpCount(NativeInterop.flp* a)
    {
        return 256204778801521550uL;
    }

    internal static unsafe NativeInterop.eyh* FlwNodeSlot(NativeInterop.flw* a)
    {
        // Same 28-byte offset into the referenced node as GecNodeSlot, reached through an flw.
        return (NativeInterop.eyh*)(*(byte**)a + 28);
    }

    /// <summary>
    /// Moves the stored int pointer one element, 4 bytes, forward in place and returns a.
    /// </summary>
    internal static unsafe NativeInterop.ctd* AdvanceCtd(NativeInterop.ctd* a)
    {
        *(int**)a = *(int**)a + 1;
        return a;
    }

    internal static unsafe int* ReadCtdPointer(NativeInterop.ctd* a)
    {
        return *(int**)a;
    }

    /// <summary>
    /// Copies one int from *a to *_Ptr; the dfs argument is not read. AssignDfsIntAlt behaves the
    /// same.
    /// </summary>
    internal static unsafe void AssignDfsInt(NativeInterop.dfs* __unnamed000, int* _Ptr, int* a)
    {
        *_Ptr = *a;
    }

    internal static unsafe void AssignDfsIntAlt(NativeInterop.dfs* __unnamed000, int* _Ptr, int* a)
    {
        *_Ptr = *a;
    }

    /// <summary>
    /// The _Exact_args_t tag only selects this overload; the pointer is stored as in
    /// InitGfeFromInt.
    /// </summary>
    internal static unsafe NativeInterop.gfe* InitGfeExactFromInt(NativeInterop.gfe* a, NativeInterop._Exact_args_t __unnamed000, int* _This_arg)
    {
        *(int**)a = _This_arg;
        return a;
    }

    internal static unsafe NativeInterop.flx** FlxPointerValue(NativeInterop.flx** _Val)
    {
        return _Val;
    }

    internal static unsafe NativeInterop.flx** FlxPointerCopyAlt(NativeInterop.flx** _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Copies *a into *_Location and returns _Location so the destination can be used further.
    /// </summary>
    internal static unsafe NativeInterop.flx** AssignFlxPointer(NativeInterop.flx** _Location, NativeInterop.flx** a)
    {
        *_Location = *a;
        return _Location;
    }

    internal static unsafe int* IntPointerValue(int* _Val)
    {
        return _Val;
    }

    internal static unsafe void CopyFlxPointerAlt(NativeInterop.flx** _Obj, NativeInterop.flx** a)
    {
        *_Obj = *a;
    }

    internal static unsafe NativeInterop.flu* FluValueIdentity(NativeInterop.flu* _Val)
    {
        return _Val;
    }

    /// <summary>
    /// Casts a 16-byte native block to an ArrayView; the same address is returned.
    /// </summary>
    internal static unsafe NativeInterop.ArrayView* AsFkpFromGfg(NativeInterop.NativeBlock16Bytes113* a)
    {
        return (NativeInterop.ArrayView*)a;
    }

    /// <summary>
    /// Same bound as MaxFlpCount, reported for the flv allocator.
    /// </summary>
    internal static unsafe ulong MaxFlvCount(NativeInterop.flv* A_0)
    {
        return 256204778801521550uL;
    }
}
