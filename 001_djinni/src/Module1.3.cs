internal partial class Module1 {
    /// <summary>
    /// Sized release entry point. It is declared extern with unmanaged calling and PreserveSig, so
    /// the native signature is used exactly as written. DestroyErasedBvn passes 64 and
    /// DestroyAnmWithFlags passes 16 as the byte count. These are the object sizes each of them
    /// frees.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void delete(void* p0, ulong p1);
    /// <summary>
    /// Unsized overload of the same release entry point, taking only the pointer and no byte count.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void delete(void* p0);
    /// <summary>
    /// Hands the handle to bhlm. The caller's pointer variable keeps its old value, so clearing it
    /// is left to the caller.
    /// </summary>
    internal static unsafe void ReleaseBuaHandle(nt.wrapper.no.__l2.bua* _Obj) {
        bhlm(_Obj);
    }
    /// <summary>
    /// Returns its argument unchanged. It lets callers pass a bua handle where a separately typed
    /// expression of the same pointer is expected.
    /// </summary>
    internal static unsafe nt.wrapper.no.__l2.bua* AsBuaHandle(nt.wrapper.no.__l2.bua* _Arg) {
        return _Arg;
    }
    internal static unsafe nt.wrapper.nq.__l2.btt* AsBttHandle(nt.wrapper.nq.__l2.btt* _Val) {
        return _Val;
    }
    /// <summary>
    /// Same shape as ReleaseBuaHandle, but for btt handles, which go to bhld instead of bhlm.
    /// </summary>
    internal static unsafe void ReleaseBttHandle(nt.wrapper.nq.__l2.btt* _Obj) {
        bhld(_Obj);
    }
    internal static unsafe nt.wrapper.nq.__l2.btt* AsBttHandleAlias(nt.wrapper.nq.__l2.btt* _Arg) {
        return _Arg;
    }
    /// <summary>
    /// Identity pass-through for a bsy pointer. There is no cast and no dereference, so a null
    /// argument comes back as null.
    /// </summary>
    internal static unsafe NativeInterop.bsy* AsBsyPointer(NativeInterop.bsy* _Arg) {
        return _Arg;
    }
    internal static unsafe nt.wrapper.nh.__l2.btu* AsBtuPointer(nt.wrapper.nh.__l2.btu* _Arg) {
        return _Arg;
    }
    /// <summary>
    /// Identity pass-through. GetHandlerContextAt and GetHandlerContextFromSe are the variants that
    /// actually dereference a slot.
    /// </summary>
    internal static unsafe Hcp.buw.HandlerContext* AsHandlerContextPointer(Hcp.buw.HandlerContext* _Ptr) {
        return _Ptr;
    }
    /// <summary>
    /// Swaps the two slots by moving their raw 8-byte contents through a long, so it relies on
    /// pointers being 8 bytes wide. The timers they point at are not touched. If _Left holds A and
    /// _Right holds B, afterwards _Left holds B and _Right holds A.
    /// </summary>
    internal static unsafe void SwapRepeatingTimers(Hcp.RepeatingTimer** _Left, Hcp.RepeatingTimer** _Right) {
        long previous = *(long*)_Left;
        *(long*)_Left = *(long*)_Right;
        *(long*)_Right = previous;
        return;
    }
    /// <summary>
    /// Copies the pointer stored in _Source into _Obj. _Source keeps its value, so both slots then
    /// refer to the same bvi and neither one owns it exclusively.
    /// </summary>
    internal static unsafe void CopyBviPointer(NativeInterop.bvi** _Obj, NativeInterop.bvi** _Source) {
        *(long*)_Obj = *(long*)_Source;
        return;
    }
    /// <summary>
    /// Same 8-byte swap as SwapRepeatingTimers, applied to two bvi slots.
    /// </summary>
    internal static unsafe void SwapBviPointers(NativeInterop.bvi** _Left, NativeInterop.bvi** _Right) {
        long previous = *(long*)_Left;
        *(long*)_Left = *(long*)_Right;
        *(long*)_Right = previous;
        return;
    }
    internal static unsafe NativeInterop.bwe* AsBwePointer(NativeInterop.bwe* _Val) {
        return _Val;
    }
    /// <summary>
    /// Compares only the first 8 bytes of each block. That is the node pointer InitBxdIterator
    /// stores, so two iterators count as equal exactly when they refer to the same node.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool AreBxdEqual(NativeInterop.NativeBlock8_16* _Left, NativeInterop.NativeBlock8_16* _Right) {
        return (byte)(*(long*)_Left == *(long*)_Right ? 1 : 0) != 0;
    }
    /// <summary>
    /// Copies the 8-byte node pointer from a bxe into a bxf and returns the destination, so the
    /// result can be used directly in the caller's expression.
    /// </summary>
    internal static unsafe NativeInterop.bxf* CopyBxeToBxf(NativeInterop.bxe* _Right, NativeInterop.bxf* _Result) {
        *(long*)_Result = *(long*)_Right;
        return _Result;
    }
    /// <summary>
    /// Same first-8-bytes comparison as AreBxdEqual, matching what InitBxgIterator writes.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool AreBxgEqual(NativeInterop.NativeBlock8_17* _Left, NativeInterop.NativeBlock8_17* _Right) {
        return (byte)(*(long*)_Left == *(long*)_Right ? 1 : 0) != 0;
    }
    internal static unsafe NativeInterop.bxi* CopyBxhToBxi(NativeInterop.bxh* _Right, NativeInterop.bxi* _Result) {
        *(long*)_Result = *(long*)_Right;
        return _Result;
    }
    internal static unsafe NativeInterop.bwj* AsBwjPointer(NativeInterop.bwj* _Val) {
        return _Val;
    }
    /// <summary>
    /// Casts the block to bxl and hands it to bigk. GetBxlApi reads the first 8 bytes of that same
    /// block as an interface pointer.
    /// </summary>
    internal static unsafe void DestroyBwuNode(NativeInterop.OpaqueBlock122* _Left) {
        bigk((NativeInterop.bxl*)_Left);
        return;
    }
    /// <summary>
    /// Reads the first 8 bytes of the bxl as an IRequestMultiThreadAPI pointer. No null check is
    /// made, so a block whose first 8 bytes are zero yields null.
    /// </summary>
    internal static unsafe nt.caller.IRequestMultiThreadAPI* GetBxlApi(NativeInterop.bxl* _Left) {
        return *(nt.caller.IRequestMultiThreadAPI**)_Left;
    }
    /// <summary>
    /// First-8-bytes comparison matching what InitBxmIterator stores.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool AreBxmEqual(NativeInterop.NativeBlock8_19* _Left, NativeInterop.NativeBlock8_19* _Right) {
        return (byte)(*(long*)_Left == *(long*)_Right ? 1 : 0) != 0;
    }
    /// <summary>
    /// Copies the stored node pointer from bxn into bxo and returns the destination.
    /// </summary>
    internal static unsafe NativeInterop.bxo* CopyBxnToBxo(NativeInterop.bxn* _Right, NativeInterop.bxo* _Result) {
        *(long*)_Result = *(long*)_Right;
        return _Result;
    }
    /// <summary>
    /// Returns _Left and never reads _Al, so nothing is copied from the source allocator into the
    /// target.
    /// </summary>
    internal static unsafe NativeInterop.bxa* ReturnBxaAllocator(NativeInterop.bxa* _Left, NativeInterop.bxa* _Al) {
        return _Left;
    }
    /// <summary>
    /// Stores only _Pnode in the first 8 bytes of the iterator. _Plist is accepted but not kept, so
    /// the iterator carries no link back to its list.
    /// </summary>
    internal static unsafe NativeInterop.bxq* InitBxqNode(NativeInterop.bxq* _This, NativeInterop.bwq* _Pnode, NativeInterop.bwr* _Plist) {
        *(long*)_This = (long)_Pnode;
        return _This;
    }
    /// <summary>
    /// Follows the node pointer stored at the start of _This and adds 32 bytes to it. The element
    /// value is addressed from there. For a node at address 0x1000, the returned value pointer is
    /// 0x1020.
    /// </summary>
    internal static unsafe NativeInterop.bwj* GetBwiNodeValue(NativeInterop.bwi* _This) {
        return (NativeInterop.bwj*)(*(long*)_This + 32L);
    }
    internal static unsafe NativeInterop.bwr* AsBwrList(NativeInterop.bwl* _This) {
        return (NativeInterop.bwr*)_This;
    }
    internal static unsafe NativeInterop.bwc* AsBwcAllocator(NativeInterop.bwd* _This) {
        return (NativeInterop.bwc*)_This;
    }
    /// <summary>
    /// Frees the array by passing bctc its byte size, count × 32. The count must equal the one
    /// given to AllocateBviArray so both sides agree on the size; for example, 10 elements become
    /// 320 bytes.
    /// </summary>
    internal static unsafe void DeallocateBviArray(NativeInterop.bwc* _Al, NativeInterop.bvi* _Ptr, ulong _Count) {
        bctc((void*)_Ptr, _Count * 32ul);
    }
    /// <summary>
    /// Allocates count bvi elements of 32 bytes each. The limit 576460752303423487 is
    /// ulong.MaxValue / 32 rounded down, the largest count whose byte size still fits in 64 bits.
    /// Larger counts lead to a bcec call before any multiplication.
    /// </summary>
    internal static unsafe NativeInterop.bvi* AllocateBviArray(NativeInterop.bwc* _Al, ulong _Count) {
        if (_Count > 576460752303423487ul) {
            bcec();
        }
        // Computed after the limit check, so the product cannot wrap around.
        ulong bytes = _Count * 32ul;
        void* memory;
        // A count of zero allocates nothing and returns null. A matching DeallocateBviArray call
        // with count 0 then passes 0 bytes to bctc.
        if (bytes == 0ul) {
            memory = null;
        } else if (bytes >= 4096ul) {
            memory = bcwt(bytes);
        } else {
            memory = @new(bytes);
        }
        return (NativeInterop.bvi*)memory;
    }
    internal static unsafe NativeInterop.bwc* AsBwcAllocatorRef(NativeInterop.bwc* _This) {
        return _This;
    }
    internal static unsafe NativeInterop.bxa* AsBxaAllocator(NativeInterop.bwm* _This) {
        return (NativeInterop.bxa*)_This;
    }
    /// <summary>
    /// Reports the same ceiling that AllocateBviArray checks, ulong.MaxValue / 32 rounded down.
    /// _This is never read.
    /// </summary>
    internal static unsafe ulong GetMaxBuzSize(NativeInterop.buz* _This) {
        return 576460752303423487ul;
    }
    /// <summary>
    /// Zeroes the shared static counters qcn (a uint) and qcs (a long) in two separate stores. A
    /// reader on another thread could observe one reset before the other.
    /// </summary>
    internal static unsafe void ResetGlobalCounters() {
        qcn = 0u;
        qcs = 0L;
        return;
    }
    internal static unsafe NativeInterop.bwg* AsBwgAllocator(NativeInterop.NativeBlock16Bytes10* _This) {
        return (NativeInterop.bwg*)_This;
    }
    /// <summary>
    /// Like InitBxqNode, this keeps only the node pointer. The list argument is dropped.
    /// </summary>
    internal static unsafe NativeInterop.bwo* InitBwoNode(NativeInterop.bwo* _This, NativeInterop.bwy* _Pnode, NativeInterop.bwe* _Plist) {
        *(long*)_This = (long)_Pnode;
        return _This;
    }
    /// <summary>
    /// Compares the stored node pointers written by InitBxyIterator or CopyBvsToBxy.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool AreBxyEqual(NativeInterop.bxy* _Left, NativeInterop.bxy* _Right) {
        return (byte)(*(long*)_Left == *(long*)_Right ? 1 : 0) != 0;
    }
    internal static unsafe NativeInterop.bwe* AsBweFromBvs(NativeInterop.bvs* _This) {
        return (NativeInterop.bwe*)_This;
    }
    /// <summary>
    /// Calls bift on the same memory viewed as a bwg, then writes the result into the block's first
    /// 8 bytes. Because the call runs before the write, bift sees the old contents.
    /// </summary>
    internal static unsafe void AssignBvsFromBwg(NativeInterop.bvs* _Left) {
        *(long*)_Left = (long)bift((NativeInterop.bwg*)_Left);
        return;
    }
    /// <summary>
    /// Copies the 8-byte pointer held by a bvs into a bxy, which AreBxyEqual can then compare.
    /// </summary>
    internal static unsafe NativeInterop.bxy* CopyBvsToBxy(NativeInterop.bvs* _Right, NativeInterop.bxy* _Result) {
        *(long*)_Result = *(long*)_Right;
        return _Result;
    }
    /// <summary>
    /// Takes a range of uint slots and does nothing with it. No element between _First and _Last is
    /// read or written.
    /// </summary>
    internal static unsafe void NoOpBdcRange(NativeInterop.BdcRef* __, uint* _First, uint* _Last) {
        return;
    }
    /// <summary>
    /// Empty body. Calling it or NoOpEnd has no effect on any state.
    /// </summary>
    internal static void NoOpStart() {
        return;
    }
    internal static void NoOpEnd() {
        return;
    }
    /// <summary>
    /// SpecialName marks this as an operator-style assignment. It returns _This without reading
    /// _Right, so the target allocator stays as it was.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe NativeInterop.bxa* AssignBxaAllocator(NativeInterop.bxa* _This, NativeInterop.bxa* _Right) {
        return _This;
    }
    /// <summary>
    /// Like every Init…Iterator helper below, this stores only _Pnode in the first 8 bytes and
    /// ignores _Plist. The matching Are…Equal checks compare just that pointer.
    /// </summary>
    internal static unsafe NativeInterop.bxf* InitBxfIterator(NativeInterop.bxf* _This, NativeInterop.bya* _Pnode, NativeInterop.byb* _Plist) {
        *(long*)_This = (long)_Pnode;
        return _This;
    }
    internal static unsafe NativeInterop.bxi* InitBxiIterator(NativeInterop.bxi* _This, NativeInterop.byc* _Pnode, NativeInterop.byd* _Plist) {
        *(long*)_This = (long)_Pnode;
        return _This;
    }
    internal static unsafe NativeInterop.bxo* InitBxoIterator(NativeInterop.bxo* _This, NativeInterop.bye* _Pnode, NativeInterop.byf* _Plist) {
        *(long*)_This = (long)_Pnode;
        return _This;
    }
    internal static unsafe NativeInterop.bxy* InitBxyIterator(NativeInterop.bxy* _This, NativeInterop.bwy* _Pnode, NativeInterop.bwe* _Plist) {
        *(long*)_This = (long)_Pnode;
        return _This;
    }
    internal static unsafe NativeInterop.NativeBlock8_16* InitBxdIterator(NativeInterop.NativeBlock8_16* _This, NativeInterop.bya* _Pnode, NativeInterop.byb* _Plist) {
        *(long*)_This = (long)_Pnode;
        return _This;
    }
    internal static unsafe NativeInterop.NativeBlock8_17* InitBxgIterator(NativeInterop.NativeBlock8_17* _This, NativeInterop.byc* _Pnode, NativeInterop.byd* _Plist) {
        *(long*)_This = (long)_Pnode;
        return _This;
    }
    internal static unsafe NativeInterop.NativeBlock8_19* InitBxmIterator(NativeInterop.NativeBlock8_19* _This, NativeInterop.bye* _Pnode, NativeInterop.byf* _Plist) {
        *(long*)_This = (long)_Pnode;
        return _This;
    }
    /// <summary>
    /// Returns true when the two 64-bit keys differ and false when they match. The inner test
    /// yields 1 on equality and the outer test turns that into 0. For example, keys 5 and 5 give
    /// false, while 5 and 6 give true. _Traitsobj is never read.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool AreKeyvalsEqual(NativeInterop.bnm* _Traitsobj, ulong* _Keyval1, ulong* _Keyval2) {
        return (byte)((byte)(*(long*)_Keyval1 == *(long*)_Keyval2 ? 1 : 0) == 0 ? 1 : 0) != 0;
    }
    /// <summary>
    /// Copies 4 bytes from _Value into the holder. The tag argument only selects this overload and
    /// is not read.
    /// </summary>
    internal static unsafe NativeInterop.NativeBlock3* AssignBaeFromUint(NativeInterop.NativeBlock3* this_, NativeInterop.awg __unnamed000, uint* _Value) {
        *(int*)this_ = *(int*)_Value;
        return this_;
    }
    internal static unsafe fu2.abi_400.detail.type_erasure.bvm* AsErasedBvmPointer(fu2.abi_400.detail.type_erasure.bvm* _Val) {
        return _Val;
    }
    /// <summary>
    /// Passes the element to bgdi with index 0, so the single value goes into the first slot of
    /// result_vaules.
    /// </summary>
    internal static unsafe void AppendValueResult(Hcp.fmt.Value* result_vaules, NativeInterop.avv __unnamed001, NativeInterop.Element2* value) {
        bgdi(result_vaules, 0, value);
        return;
    }
    internal static unsafe fu2.abi_400.detail.type_erasure.bvn* AsErasedBvnPointer(fu2.abi_400.detail.type_erasure.bvn* _Val) {
        return _Val;
    }
    internal static unsafe NativeInterop.anm* AsAnmPointer(NativeInterop.anm* _Val) {
        return _Val;
    }
    internal static unsafe uint* AsUintPointer(uint* _Val) {
        return _Val;
    }
    /// <summary>
    /// Copies the 4-byte value into _Location and returns _Location, so the caller can keep using
    /// the written slot.
    /// </summary>
    internal static unsafe uint* AssignUintPointer(uint* _Location, uint* _Value) {
        *(int*)_Location = *(int*)_Value;
        return _Location;
    }
    internal static unsafe sbyte* AsSbytePointer(sbyte* _Arg) {
        return _Arg;
    }
    /// <summary>
    /// Stores the address _This_arg itself, not the value it points to, in the first 8 bytes of the
    /// bww.
    /// </summary>
    internal static unsafe NativeInterop.bww* InitBwwFromThisArg(NativeInterop.bww* _This, ulong* _This_arg) {
        *(long*)_This = (long)_This_arg;
        return _This;
    }
    internal static unsafe NativeInterop.bww* AsBwwPointer(NativeInterop.bww* _Arg) {
        return _Arg;
    }
    internal static unsafe NativeInterop.MapNode** AsBoePointerRef(NativeInterop.MapNode** _Arg) {
        return _Arg;
    }
    /// <summary>
    /// Casts the anm pointer to aru and hands it to bdnl. The allocator parameter is not used, and
    /// no memory is released here, unlike DestroyAnmWithFlags with bit 0 set.
    /// </summary>
    internal static unsafe void DestroyAnmInBwc(NativeInterop.bwc* __, NativeInterop.anm* _Ptr) {
        bdnl((NativeInterop.aru*)_Ptr);
        return;
    }
    /// <summary>
    /// Stores the new pointer in *_Val and returns the previous one; *_New_val is left unchanged.
    /// With *_Val = A and *_New_val = B, *_Val becomes B and A is returned.
    /// </summary>
    internal static unsafe NativeInterop.bwy* ExchangeBwyPointer(NativeInterop.bwy** _Val, NativeInterop.bwy** _New_val) {
        long previous = *(long*)_Val;
        *(long*)_Val = *(long*)_New_val;
        return (NativeInterop.bwy*)previous;
    }
    /// <summary>
    /// Takes the slot and does nothing with it. No cleanup runs for the exchanged bwy pointer.
    /// </summary>
    internal static unsafe void NoOpBwyRelease(NativeInterop.bwy** __) {
        return;
    }
    internal static unsafe nt.wrapper.oc.__l2.bud* AsBudHandle(nt.wrapper.oc.__l2.bud* _Arg) {
        return _Arg;
    }
    internal static unsafe nt.wrapper.nw.__l2.buc* AsBucHandle(nt.wrapper.nw.__l2.buc* _Arg) {
        return _Arg;
    }
    internal static unsafe nt.wrapper.nx.__l2.bub* AsBubHandle(nt.wrapper.nx.__l2.bub* _Arg) {
        return _Arg;
    }
    internal static unsafe nt.wrapper.no.__l2.bua* AsBuaHandleAlias(nt.wrapper.no.__l2.bua* _Arg) {
        return _Arg;
    }
    internal static unsafe nt.wrapper.nq.__l2.btt* AsBttHandleSecond(nt.wrapper.nq.__l2.btt* _Arg) {
        return _Arg;
    }
    internal static unsafe NativeInterop.bxa* AsBxaAllocatorPointer(NativeInterop.bxa* _Arg) {
        return _Arg;
    }
    internal static unsafe Hcp.buw.HandlerContext** AsHandlerContextRef(Hcp.buw.HandlerContext** _Arg) {
        return _Arg;
    }
    /// <summary>
    /// Dereferences the slot and returns the context pointer stored there. No null or bounds check
    /// is made.
    /// </summary>
    internal static unsafe Hcp.buw.HandlerContext* GetHandlerContextAt(Hcp.buw.HandlerContext** _It) {
        return *_It;
    }
    internal static unsafe Hcp.buw.HandlerContext* GetHandlerContextFromSe(Hcp.buw.HandlerContext** _Se) {
        return *_Se;
    }
    /// <summary>
    /// Writes first through bfll at index 0, then second at index 1, always in that order.
    /// </summary>
    internal static unsafe void AppendTwoValueResults(Hcp.fmt.Value* result_vaules, NativeInterop.avx __unnamed001, NativeInterop.Element2* first, NativeInterop.Element2* second) {
        bfll(result_vaules, 0, first);
        bfll(result_vaules, 1, second);
        return;
    }
    internal static unsafe Hcp.RepeatingTimer** AsRepeatingTimerRef(Hcp.RepeatingTimer** _Arg) {
        return _Arg;
    }
    internal static unsafe NativeInterop.bvi** AsBviRef(NativeInterop.bvi** _Val) {
        return _Val;
    }
    internal static unsafe NativeInterop.bvi** AsBviRefAlias(NativeInterop.bvi** _Arg) {
        return _Arg;
    }
    /// <summary>
    /// Copies the pointer value into _Location and returns _Location.
    /// </summary>
    internal static unsafe NativeInterop.bvi** AssignBviRef(NativeInterop.bvi** _Location, NativeInterop.bvi** _Value) {
        *(long*)_Location = *(long*)_Value;
        return _Location;
    }
    internal static unsafe NativeInterop.bvi** AsBviRefSecond(NativeInterop.bvi** _Arg) {
        return _Arg;
    }
    internal static unsafe NativeInterop.BwpHandle* AsBwpPointer(NativeInterop.BwpHandle* _Arg) {
        return _Arg;
    }
    internal static unsafe NativeInterop.bwj* AsBwjPointerAlias(NativeInterop.bwj* _Val) {
        return _Val;
    }
    /// <summary>
    /// Same exchange as ExchangeBwyPointer. The incoming value is typed void** and the old value is
    /// returned as a MapNode pointer.
    /// </summary>
    internal static unsafe NativeInterop.MapNode* ExchangeBoePointer(NativeInterop.MapNode** _Val, void** _New_val) {
        long previous = *(long*)_Val;
        *(long*)_Val = *(long*)_New_val;
        return (NativeInterop.MapNode*)previous;
    }
    internal static unsafe void CopyBviRef(NativeInterop.bvi** _Obj, NativeInterop.bvi** _Source) {
        *(long*)_Obj = *(long*)_Source;
        return;
    }
    internal static unsafe NativeInterop.bvz* AsBvzPointer(NativeInterop.bvz* _Arg) {
        return _Arg;
    }
    internal static unsafe NativeInterop.bwr* AsBwrPointer(NativeInterop.bwr* _Val) {
        return _Val;
    }
    /// <summary>
    /// 8-byte slot swap for listener pointers. The listeners themselves are neither touched nor
    /// released.
    /// </summary>
    internal static unsafe void SwapNetworkListeners(nt.wrapper.INetworkListener** _Left, nt.wrapper.INetworkListener** _Right) {
        long previous = *(long*)_Left;
        *(long*)_Left = *(long*)_Right;
        *(long*)_Right = previous;
        return;
    }
    internal static unsafe void CopyBoeRef(NativeInterop.MapNode** _Obj, NativeInterop.MapNode** _Source) {
        *(long*)_Obj = *(long*)_Source;
        return;
    }
    internal static unsafe NativeInterop.bwe* AsBwePointerAlias(NativeInterop.bwe* _Val) {
        return _Val;
    }
    internal static unsafe NativeInterop.bto* InitBtoIterator(NativeInterop.bto* _This, NativeInterop.bya* _Pnode, NativeInterop.byb* _Plist) {
        *(long*)_This = (long)_Pnode;
        return _This;
    }
    internal static unsafe NativeInterop.byb* AsBybFromBxe(NativeInterop.bxe* _This) {
        return (NativeInterop.byb*)_This;
    }
    internal static unsafe NativeInterop.byb* AsBybFromBxeAlias(NativeInterop.bxe* _This) {
        return (NativeInterop.byb*)_This;
    }
    internal static unsafe NativeInterop.btp* InitBtpIterator(NativeInterop.btp* _This, NativeInterop.byc* _Pnode, NativeInterop.byd* _Plist) {
        *(long*)_This = (long)_Pnode;
        return _This;
    }
    internal static unsafe NativeInterop.byd* AsBydFromBxh(NativeInterop.bxh* _This) {
        return (NativeInterop.byd*)_This;
    }
    internal static unsafe NativeInterop.byr* InitByrIterator(NativeInterop.byr* _This, NativeInterop.bye* _Pnode, NativeInterop.byf* _Plist) {
        *(long*)_This = (long)_Pnode;
        return _This;
    }
    internal static unsafe NativeInterop.byf* AsByfFromBxn(NativeInterop.bxn* _This) {
        return (NativeInterop.byf*)_This;
    }
    internal static unsafe NativeInterop.bxa* AsBxaFromBwz(NativeInterop.bwz* _This) {
        return (NativeInterop.bxa*)_This;
    }
    /// <summary>
    /// Calls bibj with the stored value only when it is non-zero. A zero value skips the call, and
    /// the field keeps its value afterwards either way.
    /// </summary>
    internal static unsafe void ReleaseByuIfSet(NativeInterop.byu* _This) {
        if (*(long*)_This != 0L) {
            bibj(*(long*)_This);
        }
        return;
    }
    /// <summary>
    /// Same 32-byte offset from the stored node pointer as GetBwiNodeValue, applied to a
    /// NativeBlock8_09.
    /// </summary>
    internal static unsafe NativeInterop.bwj* GetBwkNodeValue(NativeInterop.NativeBlock8_09* _This) {
        return (NativeInterop.bwj*)(*(long*)_This + 32L);
    }
    internal static unsafe NativeInterop.bwr* AsBwrFromBwl(NativeInterop.bwl* _This) {
        return (NativeInterop.bwr*)_This;
    }
    /// <summary>
    /// Passes the same list memory to bijv twice, once viewed as bwr and once as bzo.
    /// </summary>
    internal static unsafe void ClearBwlList(NativeInterop.bwl* _This) {
        bijv((NativeInterop.bwr*)_This, (NativeInterop.bzo*)_This);
        return;
    }
    /// <summary>
    /// Same ceiling as GetMaxBuzSize, ulong.MaxValue / 32 rounded down.
    /// </summary>
    internal static unsafe ulong GetBwcMaxSize(NativeInterop.bwc* __) {
        return 576460752303423487ul;
    }
    internal static unsafe void DeallocateBviArrayAlias(NativeInterop.bwc* _Al, NativeInterop.bvi* _Ptr, ulong _Count) {
        bctc((void*)_Ptr, _Count * 32ul);
    }
    internal static unsafe NativeInterop.bxa* AsBxaFromBwm(NativeInterop.bwm* _This) {
        return (NativeInterop.bxa*)_This;
    }
    /// <summary>
    /// Frees count × 32 bytes through bctc. This is the same element size used for bvi arrays, so 4
    /// contexts release 128 bytes.
    /// </summary>
    internal static unsafe void DeallocateHandlerContexts(NativeInterop.bxa* _Al, Hcp.buw.HandlerContext* _Ptr, ulong _Count) {
        bctc((void*)_Ptr, _Count * 32ul);
        return;
    }
    /// <summary>
    /// Accepts the node and releases nothing.
    /// </summary>
    internal static unsafe void NoOpBouRelease(NativeInterop.bou* __, NativeInterop.MapNode* _Ptr) {
        return;
    }
    /// <summary>
    /// Returns ulong.MaxValue / 40 rounded down, and reads nothing from its argument.
    /// </summary>
    internal static unsafe ulong GetBmdMaxSize(NativeInterop.bmd* __) {
        return 461168601842738790ul;
    }
    internal static unsafe NativeInterop.bkm* AsBkmFromBog(NativeInterop.NativeBlock4Bytes105* _This) {
        return (NativeInterop.bkm*)_This;
    }
    /// <summary>
    /// Reinterprets the first 4 bytes as a float. The bits are read as they are, with no numeric
    /// conversion.
    /// </summary>
    internal static unsafe float ReadFloatValue(NativeInterop.biy* _Right) {
        return *(float*)_Right;
    }
    internal static unsafe NativeInterop.bwc* AsBwcFromBuz(NativeInterop.buz* _This) {
        return (NativeInterop.bwc*)_This;
    }
    /// <summary>
    /// Frees count × 64 bytes. The count must match the one given to AllocateBwyArray; for example,
    /// 3 elements become 192 bytes.
    /// </summary>
    internal static unsafe void DeallocateBwyArray(NativeInterop.bwg* _Al, NativeInterop.bwy* _Ptr, ulong _Count) {
        bctc((void*)_Ptr, _Count * 64ul);
    }
    internal static unsafe NativeInterop.BlockContainer* AssignBagFromUint(NativeInterop.BlockContainer* this_, NativeInterop.awf __unnamed000, uint* _Value) {
        *(int*)this_ = *(int*)_Value;
        return this_;
    }
    internal static unsafe NativeInterop.Element2* AsUiFromByy(NativeInterop.byy* _Val) {
        return (NativeInterop.Element2*)_Val;
    }
    internal static unsafe NativeInterop.Element2* AsUiFromBza(NativeInterop.bza* _Val) {
        return (NativeInterop.Element2*)_Val;
    }
    /// <summary>
    /// Returns the pointer stored at the start of the accessor. The tag and size arguments are not
    /// read, so this method and its alias below give the same result.
    /// </summary>
    internal static unsafe void* GetErasedDataPointer(NativeInterop.AllocationTag __unnamed000, fu2.abi_400.detail.type_erasure.data_accessor* from, ulong __unnamed002) {
        return *(void**)from;
    }
    internal static unsafe void* GetErasedDataPointerAlias(NativeInterop.AllocationTag __unnamed000, fu2.abi_400.detail.type_erasure.data_accessor* from, ulong __unnamed002) {
        return *(void**)from;
    }
    /// <summary>
    /// Same as InitBwwFromThisArg. The exact-args tag only picks the overload.
    /// </summary>
    internal static unsafe NativeInterop.bww* InitBwwExactArgs(NativeInterop.bww* this_, NativeInterop._Exact_args_t __unnamed000, ulong* _This_arg) {
        *(long*)this_ = (long)_This_arg;
        return this_;
    }
    /// <summary>
    /// Hands the object to bdnl only. Unlike DestroyAnmWithFlags, it never calls delete.
    /// </summary>
    internal static unsafe void DestroyAnm(NativeInterop.anm* _Location) {
        bdnl((NativeInterop.aru*)_Location);
        return;
    }
    internal static unsafe NativeInterop.Element2* AsUiFromBwj(NativeInterop.bwj* _Val) {
        return (NativeInterop.Element2*)_Val;
    }
    internal static unsafe Hcp.buw.HandlerContext** AsHandlerContextRefAlias(Hcp.buw.HandlerContext** _Arg) {
        return _Arg;
    }
    internal static unsafe NativeInterop.bvi** AsBviRefThird(NativeInterop.bvi** _Arg) {
        return _Arg;
    }
    internal static unsafe NativeInterop.bvi** AssignBviRefAlias(NativeInterop.bvi** _Location, NativeInterop.bvi** _Value) {
        *(long*)_Location = *(long*)_Value;
        return _Location;
    }
    internal static unsafe Hcp.buw.HandlerContext* AsHandlerContextPointerAlias(Hcp.buw.HandlerContext* _Ptr) {
        return _Ptr;
    }
    /// <summary>
    /// Passes the context to biql with 0 as the second argument. The allocator is not used.
    /// </summary>
    internal static unsafe void ClearHandlerContext(NativeInterop.bxa* __, Hcp.buw.HandlerContext* _Ptr) {
        biql(_Ptr, 0u);
    }
    /// <summary>
    /// Stores the address of _Value in the handle's first 8 bytes.
    /// </summary>
    internal static unsafe NativeInterop.BpcHandle* InitBpcFromUi(NativeInterop.BpcHandle* _This, NativeInterop.Element2* _Value) {
        *(long*)_This = (long)_Value;
        return _This;
    }
    internal static unsafe nt.wrapper.INetworkListener** AsNetworkListenerRef(nt.wrapper.INetworkListener** _Arg) {
        return _Arg;
    }
    internal static unsafe NativeInterop.MapNode** AsBoeRef(NativeInterop.MapNode** _Arg) {
        return _Arg;
    }
    /// <summary>
    /// Copies the MapNode pointer into _Location and returns _Location.
    /// </summary>
    internal static unsafe NativeInterop.MapNode** AssignBoeRef(NativeInterop.MapNode** _Location, NativeInterop.MapNode** _Value) {
        *(long*)_Location = *(long*)_Value;
        return _Location;
    }
    internal static unsafe void CopyBwyRef(NativeInterop.bwy** _Obj, NativeInterop.bwy** _Source) {
        *(long*)_Obj = *(long*)_Source;
        return;
    }
    internal static unsafe NativeInterop.byb* AsBybPointer(NativeInterop.byb* _Val) {
        return _Val;
    }
    internal static unsafe NativeInterop.byb* AsBybPointerAlias(NativeInterop.byb* _Val) {
        return _Val;
    }
    internal static unsafe NativeInterop.bto* AsBtoIterator(NativeInterop.bto* _It) {
        return _It;
    }
    internal static unsafe NativeInterop.byd* AsBydPointer(NativeInterop.byd* _Val) {
        return _Val;
    }
    internal static unsafe NativeInterop.btp* AsBtpIterator(NativeInterop.btp* _It) {
        return _It;
    }
    internal static unsafe NativeInterop.OpaqueBlock122* AsBwuPointer(NativeInterop.OpaqueBlock122* _Arg) {
        return _Arg;
    }
    internal static unsafe NativeInterop.byf* AsByfPointer(NativeInterop.byf* _Val) {
        return _Val;
    }
    internal static unsafe NativeInterop.bzn* AsBznAllocator(NativeInterop.bzn* this_, NativeInterop.btc* _Right) {
        return this_;
    }
    internal static unsafe NativeInterop.bwr* AsBwrPointerAlias(NativeInterop.bwr* _Val) {
        return _Val;
    }
    internal static unsafe NativeInterop.bzq* AsBzqAllocator(NativeInterop.bzq* this_, NativeInterop.bsy* _Right) {
        return this_;
    }
    /// <summary>
    /// Same guarded pattern as ReleaseByuIfSet: biqi is called only for a non-zero stored value.
    /// </summary>
    internal static unsafe void ReleaseBzrIfSet(NativeInterop.bzr* _This) {
        if (*(long*)_This != 0L) {
            biqi(*(long*)_This);
        }
        return;
    }
    internal static unsafe fu2.abi_400.detail.type_erasure.bvm* AllocateErasedBvmArray(NativeInterop.bzq* _Al, ulong _Count) {
        if (_Count > 1152921504606846975ul) {
            bcec();
        }
        ulong bytes = _Count * 16ul;
        void* memory;
        if (bytes == 0ul) {
            memory = null;
        } else if (bytes >= 4096ul) {
            memory = bcwt(bytes);
        } else {
            memory = @new(bytes);
        }
        return (fu2.abi_400.detail.type_erasure.bvm*)memory;
    }
    internal static unsafe fu2.abi_400.detail.type_erasure.bvn* AllocateErasedBvnArray(NativeInterop.bzn* _Al, ulong _Count) {
        if (_Count > 288230376151711743ul) {
            bcec();
        }
        ulong bytes = _Count * 64ul;
        void* memory;
        if (bytes == 0ul) {
            memory = null;
        } else if (bytes >= 4096ul) {
            memory = bcwt(bytes);
        } else {
            memory = @new(bytes);
        }
        return (fu2.abi_400.detail.type_erasure.bvn*)memory;
    }
    internal static unsafe NativeInterop.bzl* AsBzlFromBxe(NativeInterop.bxe* _This) {
        return (NativeInterop.bzl*)_This;
    }
    internal static unsafe NativeInterop.BwpHandle* AsBwpFromBxe(NativeInterop.bxe* _This) {
        return (NativeInterop.BwpHandle*)_This;
    }
    internal static unsafe NativeInterop.byd* AsBydFromBxhAlias(NativeInterop.bxh* _This) {
        return (NativeInterop.byd*)_This;
    }
    internal static unsafe NativeInterop.bzj* AsBzjFromBxh(NativeInterop.bxh* _This) {
        return (NativeInterop.bzj*)_This;
    }
    internal static unsafe NativeInterop.BwpHandle* AsBwpFromBxh(NativeInterop.bxh* _This) {
        return (NativeInterop.BwpHandle*)_This;
    }
    internal static unsafe NativeInterop.byf* AsByfFromBxnAlias(NativeInterop.bxn* _This) {
        return (NativeInterop.byf*)_This;
    }
    internal static unsafe NativeInterop.bzh* AsBzhFromBxn(NativeInterop.bxn* _This) {
        return (NativeInterop.bzh*)_This;
    }
    internal static unsafe NativeInterop.bxa* AsBxaFromBwzAlias(NativeInterop.bwz* _This) {
        return (NativeInterop.bxa*)_This;
    }
    internal static unsafe NativeInterop.bzo* AsBzoFromBwl(NativeInterop.bwl* _This) {
        return (NativeInterop.bzo*)_This;
    }
    internal static unsafe NativeInterop.BwpHandle* AsBwpFromBwl(NativeInterop.bwl* _This) {
        return (NativeInterop.BwpHandle*)_This;
    }
    /// <summary>
    /// Replaces the first 8 bytes of the list with what biom returns for the same memory viewed as
    /// bzo. Because biom runs first, it sees the old contents.
    /// </summary>
    internal static unsafe void ResetBwlFromBzo(NativeInterop.bwl* _This) {
        *(long*)_This = (long)biom((NativeInterop.bzo*)_This);
        return;
    }
    internal static unsafe NativeInterop.bwc* AsBwcFromBwd(NativeInterop.bwd* _This) {
        return (NativeInterop.bwc*)_This;
    }
    internal static unsafe ulong GetBwmMaxSize(NativeInterop.bwm* __) {
        return 576460752303423487ul;
    }
    /// <summary>
    /// Returns ulong.MaxValue / 8 rounded down, and ignores its argument.
    /// </summary>
    internal static unsafe ulong GetBmcMaxSize(NativeInterop.bmc* __) {
        return 2305843009213693951ul;
    }
    /// <summary>
    /// Same value as GetBmdMaxSize, ulong.MaxValue / 40 rounded down.
    /// </summary>
    internal static unsafe ulong GetBofMaxSize(NativeInterop.ArrayAllocator* __) {
        return 461168601842738790ul;
    }
    internal static unsafe NativeInterop.ArrayAllocator* AsBofFromBmd(NativeInterop.bmd* _This) {
        return (NativeInterop.ArrayAllocator*)_This;
    }
    internal static unsafe NativeInterop.bzx* AsBzxFromBov(NativeInterop.NativeBlock4Bytes103* _This) {
        return (NativeInterop.bzx*)_This;
    }
    internal static unsafe float* AsFloatPointer(NativeInterop.biy* _This) {
        return (float*)_This;
    }
    internal static unsafe NativeInterop.bwy* AllocateBwyArray(NativeInterop.bwg* _Al, ulong _Count) {
        if (_Count > 288230376151711743ul) {
            bcec();
        }
        ulong bytes = _Count * 64ul;
        void* memory;
        if (bytes == 0ul) {
            memory = null;
        } else if (bytes >= 4096ul) {
            memory = bcwt(bytes);
        } else {
            memory = @new(bytes);
        }
        return (NativeInterop.bwy*)memory;
    }
    internal static unsafe void DeallocateBwyArrayAlias(NativeInterop.bwg* _Al, NativeInterop.bwy* _Ptr, ulong _Count) {
        bctc((void*)_Ptr, _Count * 64ul);
        return;
    }
    internal static unsafe NativeInterop.bwg* AsBwgAllocator(NativeInterop.bwg* _This) {
        return _This;
    }
    /// <summary>
    /// Returns true when the two 64-bit keys are equal. This is the opposite of AreKeyvalsEqual,
    /// which returns true when they differ.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool AreUlongKeysEqual(NativeInterop.bzx* __, ulong* _Left, ulong* _Right) {
        return (byte)(*(long*)_Left == *(long*)_Right ? 1 : 0) != 0;
    }
    /// <summary>
    /// Runs bfdg on the object first, then frees its 64 bytes only when bit 0 of flags is set. With
    /// flags = 1 both steps run; with flags = 0 only bfdg runs. Either way the original pointer is
    /// returned.
    /// </summary>
    internal static unsafe void* DestroyErasedBvn(fu2.abi_400.detail.type_erasure.bvn* _This, uint flags) {
        bfdg((NativeInterop.RawStorage*)_This);
        if ((flags & 1u) != 0u) {
            delete((void*)_This, 64ul);
        }
        return (void*)_This;
    }
    /// <summary>
    /// Runs bdnl, then calls delete with 16 bytes only when bit 0 of flags is set. With flags = 0
    /// the memory stays allocated for the caller.
    /// </summary>
    internal static unsafe void* DestroyAnmWithFlags(NativeInterop.anm* _This, uint flags) {
        bdnl((NativeInterop.aru*)_This);
        if ((flags & 1u) != 0u) {
            delete((void*)_This, 16ul);
        }
        return (void*)_This;
    }
    internal static unsafe NativeInterop.IntegerHolderAlt* AssignBaiFromUint(NativeInterop.IntegerHolderAlt* this_, NativeInterop.IntegerTag __unnamed000, uint* _Value) {
        *(int*)this_ = *(int*)_Value;
        return this_;
    }
    internal static unsafe NativeInterop.byc** AsBycRef(NativeInterop.byc** _Arg) {
        return _Arg;
    }
    internal static unsafe NativeInterop.bya** AsByaRef(NativeInterop.bya** _Arg) {
        return _Arg;
    }
    internal static unsafe fu2.abi_400.detail.type_erasure.bvm* AsErasedBvmArg(fu2.abi_400.detail.type_erasure.bvm* _Arg) {
        return _Arg;
    }
    internal static unsafe fu2.abi_400.detail.type_erasure.bvn* AsErasedBvnArg(fu2.abi_400.detail.type_erasure.bvn* _Arg) {
        return _Arg;
    }
    /// <summary>
    /// Empty body. Every argument, including the vtable and capacity, is ignored.
    /// </summary>
    internal static unsafe void InitErasedInvoker(NativeInterop.AllocationTag tag, fu2.abi_400.detail.type_erasure.bvn* erased, fu2.abi_400.detail.type_erasure.tables.ErasedVTable* table, fu2.abi_400.detail.type_erasure.data_accessor* data, ulong capacity) {
        return;
    }
    internal static unsafe NativeInterop.cac* InitCacFromPointer(NativeInterop.cac* _This, ulong* _Arg) {
        *(long*)_This = (long)_Arg;
        return _This;
    }
    internal static unsafe Hcp.buw.HandlerContext* AsHandlerContextArg(Hcp.buw.HandlerContext* _Arg) {
        return _Arg;
    }
    /// <summary>
    /// Passes the destination first and the old location second to bitp. The allocator is not used.
    /// </summary>
    internal static unsafe void MoveHandlerContext(NativeInterop.bxa* __, Hcp.buw.HandlerContext* _Ptr, Hcp.buw.HandlerContext* _Oldptr) {
        bitp(_Ptr, _Oldptr);
    }
    internal static unsafe NativeInterop.Element2* AsUiFromCae(NativeInterop.cae* _Val) {
        return (NativeInterop.Element2*)_Val;
    }
    internal static unsafe void ClearHandlerContextAlias(Hcp.buw.HandlerContext* _Location) {
        biql(_Location, 0u);
    }
    internal static unsafe NativeInterop.BpcHandle* InitBpcFromThisArg(NativeInterop.BpcHandle* _This, NativeInterop.Element2* _This_arg) {
        *(long*)_This = (long)_This_arg;
        return _This;
    }
    internal static unsafe NativeInterop.cae* AsCaePointer(NativeInterop.cae* _Val) {
        return _Val;
    }
    internal static unsafe NativeInterop.BpcHandle* AsBpcPointer(NativeInterop.BpcHandle* _Arg) {
        return _Arg;
    }
    /// <summary>
    /// Forwards the target slot and the piecewise construction arguments to biqz, in the same order
    /// it received them. The allocator parameter is unused.
    /// </summary>
    internal static unsafe void ConstructCaeElement(NativeInterop.bzh* __, NativeInterop.cae* _Ptr, NativeInterop.piecewise_construct_t* piecewise, NativeInterop.BpcHandle* first, NativeInterop.ConstructArgs* second) {
        biqz(_Ptr, piecewise, first, second);
        return;
    }
    internal static unsafe void CopyByeRef(NativeInterop.bye** _Obj, NativeInterop.bye** _Source) {
        *(long*)_Obj = *(long*)_Source;
        return;
    }
    internal static unsafe NativeInterop.bye** AsByeRef(NativeInterop.bye** _Arg) {
        return _Arg;
    }
    internal static unsafe NativeInterop.bye** AsByeRefAlias(NativeInterop.bye** _Arg) {
        return _Arg;
    }
    internal static unsafe NativeInterop.byy* AsByyPointer(NativeInterop.byy* _Val) {
        return _Val;
    }
    /// <summary>
    /// Same forwarding as ConstructCaeElement, with bird as the target call.
    /// </summary>
    internal static unsafe void ConstructByyElement(NativeInterop.bzj* __, NativeInterop.byy* _Ptr, NativeInterop.piecewise_construct_t* piecewise, NativeInterop.BpcHandle* first, NativeInterop.ConstructArgs* second) {
        bird(_Ptr, piecewise, first, second);
        return;
    }
    internal static unsafe void CopyBycRef(NativeInterop.byc** _Obj, NativeInterop.byc** _Source) {
        *(long*)_Obj = *(long*)_Source;
        return;
    }
    internal static unsafe NativeInterop.byc** AsBycRefAlias(NativeInterop.byc** _Arg) {
        return _Arg;
    }
    internal static unsafe NativeInterop.byc** AsBycRefSecond(NativeInterop.byc** _Arg) {
        return _Arg;
    }
    internal static unsafe NativeInterop.bza* AsBzaPointer(NativeInterop.bza* _Val) {
        return _Val;
    }
    /// <summary>
    /// Same forwarding again, this time to birg.
    /// </summary>
    internal static unsafe void ConstructBzaElement(NativeInterop.bzl* __, NativeInterop.bza* _Ptr, NativeInterop.piecewise_construct_t* piecewise, NativeInterop.BpcHandle* first, NativeInterop.ConstructArgs* second) {
        birg(_Ptr, piecewise, first, second);
        return;
    }
    internal static unsafe void CopyByaRef(NativeInterop.bya** _Obj, NativeInterop.bya** _Source) {
        *(long*)_Obj = *(long*)_Source;
        return;
    }
    internal static unsafe NativeInterop.bya** AsByaRefAlias(NativeInterop.bya** _Arg) {
        return _Arg;
    }
    internal static unsafe NativeInterop.bya** AsByaRefSecond(NativeInterop.bya** _Arg) {
        return _Arg;
    }
    internal static unsafe NativeInterop.bwy** AsBwyRef(NativeInterop.bwy** _Val) {
        return _Val;
    }
    internal static unsafe NativeInterop.bwy** AsBwyRefAlias(NativeInterop.bwy** _Arg) {
        return _Arg;
    }
    internal static unsafe NativeInterop.bwy** AssignBwyRef(NativeInterop.bwy** _Location, NativeInterop.bwy** _Value) {
        *(long*)_Location = *(long*)_Value;
        return _Location;
    }
    internal static unsafe void NoOpBtoRange(NativeInterop.bto* _First, NativeInterop.bto* _Last) {
        return;
    }
    internal static unsafe void NoOpBtpRange(NativeInterop.btp* _First, NativeInterop.btp* _Last) {
        return;
    }
    /// <summary>
    /// Frees a single bwq node as a fixed 88-byte block, whatever its contents.
    /// </summary>
    internal static unsafe void DeallocateBwqNode(NativeInterop.bzo* _Al, NativeInterop.bwq* _Ptr) {
        bctc((void*)_Ptr, 88ul);
    }
    internal static unsafe NativeInterop.bya* ExchangeByaPointer(NativeInterop.bya** _Val, void** _New_val) {
        long previous = *(long*)_Val;
        *(long*)_Val = *(long*)_New_val;
        return (NativeInterop.bya*)previous;
    }
    internal static unsafe void NoOpByaRelease(NativeInterop.bya** __) {
        return;
    }
    /// <summary>
    /// Passes the element to bitr with 0. ClearByyElement and ClearCaeElement follow the same
    /// pattern with bits and bitt.
    /// </summary>
    internal static unsafe void ClearBzaElement(NativeInterop.bzl* __, NativeInterop.bza* _Ptr) {
        bitr(_Ptr, 0u);
    }
    internal static unsafe NativeInterop.byc* ExchangeBycPointer(NativeInterop.byc** _Val, void** _New_val) {
        long previous = *(long*)_Val;
        *(long*)_Val = *(long*)_New_val;
        return (NativeInterop.byc*)previous;
    }
    internal static unsafe void NoOpBycRelease(NativeInterop.byc** __) {
        return;
    }
    internal static unsafe void ClearByyElement(NativeInterop.bzj* __, NativeInterop.byy* _Ptr) {
        bits(_Ptr, 0u);
    }
    internal static unsafe NativeInterop.bye* ExchangeByePointer(NativeInterop.bye** _Val, void** _New_val) {
        long previous = *(long*)_Val;
        *(long*)_Val = *(long*)_New_val;
        return (NativeInterop.bye*)previous;
    }
    internal static unsafe void NoOpByeRelease(NativeInterop.bye** __) {
        return;
    }
    internal static unsafe void ClearCaeElement(NativeInterop.bzh* __, NativeInterop.cae* _Ptr) {
        bitt(_Ptr, 0u);
    }
    internal static unsafe NativeInterop.byd* AsBydPointerAlias(NativeInterop.byd* _Val) {
        return _Val;
    }
    internal static unsafe NativeInterop.byf* AsByfPointerAlias(NativeInterop.byf* _Val) {
        return _Val;
    }
    /// <summary>
    /// Reads the count through the pointer and forwards it to the overload that takes a plain
    /// ulong. The cast through long keeps all 64 bits, so large counts pass through unchanged.
    /// </summary>
    internal static unsafe Hcp.buw.HandlerContext* AllocateHandlerContexts(NativeInterop.bxa* _Al, ulong* _Count) {
        return AllocateHandlerContexts(_Al, (ulong)(*(long*)_Count));
    }
    /// <summary>
    /// 8-byte slot swap for INetworkMultiThreadAPI pointers. SwapNetworkApis does the same for
    /// INetworkAPI.
    /// </summary>
    internal static unsafe void SwapMultiThreadApis(nt.caller.INetworkMultiThreadAPI** _Left, nt.caller.INetworkMultiThreadAPI** _Right) {
        long previous = *(long*)_Left;
        *(long*)_Left = *(long*)_Right;
        *(long*)_Right = previous;
        return;
    }
    internal static unsafe void SwapNetworkApis(nt.caller.INetworkAPI** _Left, nt.caller.INetworkAPI** _Right) {
        long previous = *(long*)_Left;
        *(long*)_Left = *(long*)_Right;
        *(long*)_Right = previous;
        return;
    }
    /// <summary>
    /// Passes the pointer held at the start of the accessor to bisb as a 64-bit value. Capacity is
    /// not read.
    /// </summary>
    internal static unsafe void DestroyErasedData(fu2.abi_400.detail.type_erasure.data_accessor* data, ulong capacity) {
        bisb(*(long*)data);
    }
    /// <summary>
    /// Same as DestroyErasedData, but the stored value goes to bhle.
    /// </summary>
    internal static unsafe void ReleaseErasedData(fu2.abi_400.detail.type_erasure.data_accessor* data, ulong capacity) {
        bhle(*(long*)data);
    }
    internal static unsafe fu2.abi_400.detail.type_erasure.bvn* AllocateBvnArray(NativeInterop.bzn* _Al, ulong _Count) {
        if (_Count > 288230376151711743ul) {
            bcec();
        }
        ulong bytes = _Count * 64ul;
        void* memory;
        if (bytes == 0ul) {
            memory = null;
        } else if (bytes >= 4096ul) {
            memory = bcwt(bytes);
        } else {
            memory = @new(bytes);
        }
        return (fu2.abi_400.detail.type_erasure.bvn*)memory;
    }
    /// <summary>
    /// Same limit, size and split as AllocateErasedBvmArray.
    /// </summary>
    internal static unsafe fu2.abi_400.detail.type_erasure.bvm* AllocateBvmArray(NativeInterop.bzq* _Al, ulong _Count) {
        if (_Count > 1152921504606846975ul) {
            bcec();
        }
        ulong bytes = _Count * 16ul;
        void* memory;
        if (bytes == 0ul) {
            memory = null;
        } else if (bytes >= 4096ul) {
            memory = bcwt(bytes);
        } else {
            memory = @new(bytes);
        }
        return (fu2.abi_400.detail.type_erasure.bvm*)memory;
    }
    internal static unsafe NativeInterop.BwpHandle* AsBwpFromCai(NativeInterop.cai* _This) {
        return (NativeInterop.BwpHandle*)_This;
    }
    internal static unsafe NativeInterop.bzl* AsBzlFromCal(NativeInterop.NativeBlock16Bytes41* _This) {
        return (NativeInterop.bzl*)_This;
    }
    /// <summary>
    /// Compares the node pointers stored by InitBtoIterator. Equal pointers mean the two iterators
    /// refer to the same node.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool AreBtoEqual(NativeInterop.bto* _Left, NativeInterop.bto* _Right) {
        return (byte)(*(long*)_Left == *(long*)_Right ? 1 : 0) != 0;
    }
}
