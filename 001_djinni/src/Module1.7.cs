internal partial class Module1
{
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void delete(void* pointer, ulong size);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void delete(void* pointer);

    /// <summary>
    /// Releases storage for _Count elements of 112 bytes each through bctc. The allocator argument
    /// is never read. For example, _Count 3 gives 3 * 112 = 336 bytes.
    /// </summary>
    internal static unsafe void ReleaseBuffer(NativeInterop.dxl* allocator, NativeInterop.dxk* _Ptr, ulong _Count) {
        // The byte count is derived from _Count, so callers must pass the same element count the
        // buffer was obtained for. Any other count would release a block of a different size.
        bctc((void*)_Ptr, _Count * 112ul);
    }

    /// <summary>
    /// Placement form of new. No memory is obtained: size is ignored and _Where is returned
    /// unchanged, so the object is built in storage the caller already holds.
    /// </summary>
    internal static unsafe void* PlacementNew(ulong size, void* _Where, fd.__clr_placement_new_t placement) {
        return _Where;
    }

    /// <summary>
    /// Matching placement delete. It frees nothing, because the storage belongs to whoever handed
    /// it to PlacementNew.
    /// </summary>
    internal static unsafe void delete(void* ptr, void* place, fd.__clr_placement_new_t placement) {
    }

    /// <summary>
    /// Writes zero over the first 8 bytes of the proxy slot, leaving it empty. Whatever the slot
    /// pointed to is not released.
    /// </summary>
    internal static unsafe void ResetProxy(NativeInterop._Basic_container_proxy_ptr12* proxy) {
        *(long*)proxy = 0L;
    }

    /// <summary>
    /// Does the same zeroing as ResetProxy, then returns the slot so the call can be used in an
    /// expression.
    /// </summary>
    internal static unsafe NativeInterop._Basic_container_proxy_ptr12* ZeroProxy(NativeInterop._Basic_container_proxy_ptr12* proxy) {
        *(long*)proxy = 0L;
        return proxy;
    }

    /// <summary>
    /// Reinterprets the callback node as the dzf layout and releases it through brlu.
    /// ReleaseStorage, ReleaseOwner, ReleaseEauValue and ReleaseDykLocation use the same routine.
    /// </summary>
    internal static unsafe void ReleaseCallbackNode(NativeInterop.dyk* ptr) {
        brlu((NativeInterop.dzf*)ptr);
    }

    /// <summary>
    /// The manager argument is never read; all the work happens in brid.
    /// </summary>
    internal static unsafe void ResetMiscStorage(nt.core.MiscStorageMgr* manager) {
        brid();
    }

    /// <summary>
    /// Passes value and a zero third argument to bhkr, which fills in the duration. It then returns
    /// the same pointer so the call can be chained.
    /// </summary>
    internal static unsafe absl.Duration* SetDurationTicks(absl.Duration* duration, long value) {
        bhkr(duration, value, 0L);
        return duration;
    }

    /// <summary>
    /// Reinterprets the first 8 bytes at ptr as a node pointer. There is no check, so a zero slot
    /// comes back as null.
    /// </summary>
    internal static unsafe nt.core.dyx* ReadPointer(NativeInterop.brd* ptr) {
        return (nt.core.dyx*)*(long*)ptr;
    }

    /// <summary>
    /// Null test on the first 8 bytes of the handle. The second argument only selects this overload
    /// and is never read.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsNullHandle(NativeInterop.blw* ptr1, void* ptr2) {
        return *(long*)ptr1 == 0L;
    }

    /// <summary>
    /// Pure reinterpretation: the dxv storage is treated as an Element2 in place, with nothing
    /// moved or copied.
    /// </summary>
    internal static unsafe NativeInterop.Element2* CastDxvToUi(NativeInterop.dxv* _Pr) {
        return (NativeInterop.Element2*)_Pr;
    }

    internal static unsafe NativeInterop.Element2* CastDxuToUi(NativeInterop.dxu* _Pr) {
        return (NativeInterop.Element2*)_Pr;
    }

    /// <summary>
    /// Builds the callback at target from __callback through brig, then returns target so a
    /// constructor-style call chain can continue.
    /// </summary>
    internal static unsafe nt.core.lr.__l2.dyy* InitializeCallback(nt.core.lr.__l2.dyy* target, NativeInterop.dyk* __callback) {
        brig((NativeInterop.dyk*)target, __callback);
        return target;
    }

    /// <summary>
    /// Compares only the first 8 bytes of each side, which hold the stored node pointers. Two
    /// handles are therefore equal exactly when they refer to the same node address.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsEqualDzdHandle(NativeInterop.dzd* ptr, NativeInterop.dzd* ptr2) {
        return *(long*)ptr == *(long*)ptr2;
    }

    /// <summary>
    /// Reads the node pointer stored in val and steps 16 bytes past it to reach the payload. For
    /// example, a node at 1000 yields 1016. The first 16 bytes of the node are never touched here.
    /// </summary>
    internal static unsafe NativeInterop.dxu* GetNodeDataAddress(NativeInterop.dxg* val) {
        return (NativeInterop.dxu*)(*(long*)val + 16L);
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsEqualDzeHandle(NativeInterop.dze* ptr, NativeInterop.dze* ptr2) {
        return *(long*)ptr == *(long*)ptr2;
    }

    /// <summary>
    /// Same 16-byte step as GetNodeDataAddress, applied to the value-side node pointer held in val.
    /// </summary>
    internal static unsafe NativeInterop.dxv* GetValueDataAddress(NativeInterop.dxj* val) {
        return (NativeInterop.dxv*)(*(long*)val + 16L);
    }

    internal static unsafe void ReleaseStorage(NativeInterop.dzf* ptr) {
        brlu(ptr);
    }

    /// <summary>
    /// Computes the address of entry index in an array of 16-byte entries whose base pointer is
    /// stored at bqv. A base of 4096 with index 3 gives 4096 + 48 = 4144. There is no bounds check,
    /// so index must be within the array.
    /// </summary>
    internal static unsafe NativeInterop.BbbValue* OffsetBlock(NativeInterop.BqvRef* bqv, ulong index) {
        return (NativeInterop.BbbValue*)((long)(index * 16ul) + *(long*)bqv);
    }

    internal static unsafe void ReleaseOwner(nt.core.lr.__l2.dyy* owner) {
        brlu((NativeInterop.dzf*)owner);
    }

    /// <summary>
    /// Tears the tree down by handing it to FreeHeadNode, which first runs brsb on it and then
    /// releases its 16-byte head block.
    /// </summary>
    internal static unsafe void DestroyTree(NativeInterop.OpaqueBlock17* tree) {
        FreeHeadNode((NativeInterop.ead*)tree);
    }

    /// <summary>
    /// Copy assignment delegated to brmc on the ead view of both blocks. It returns tree so
    /// assignments can be chained.
    /// </summary>
    internal static unsafe NativeInterop.OpaqueBlock17* AssignTree(NativeInterop.OpaqueBlock17* tree, NativeInterop.OpaqueBlock17* other) {
        brmc((NativeInterop.ead*)tree, (NativeInterop.ead*)other);
        return tree;
    }

    /// <summary>
    /// Move assignment delegated to brme. other is left in whatever state brme leaves it, and tree
    /// is returned for chaining.
    /// </summary>
    internal static unsafe NativeInterop.OpaqueBlock17* MoveAssignTree(NativeInterop.OpaqueBlock17* tree, NativeInterop.OpaqueBlock17* other) {
        brme((NativeInterop.ead*)tree, (NativeInterop.ead*)other);
        return tree;
    }

    /// <summary>
    /// Tests whether the stored pointer is zero. The second parameter is never read.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsEmptyDzhPointer(NativeInterop.OpaqueBlock112* _Left, void* unused) {
        return *(long*)_Left == 0L;
    }

    /// <summary>
    /// Reinterprets the first 8 bytes of the block as the interface pointer it holds. No null check
    /// is made.
    /// </summary>
    internal static unsafe nt.IDbUpsertParam* ReadDbUpsertParam(NativeInterop.OpaqueBlock108* val) {
        return (nt.IDbUpsertParam*)(*(long*)val);
    }

    /// <summary>
    /// Behaves like SetDurationTicks. The avm argument only selects the overload and is never read.
    /// </summary>
    internal static unsafe absl.Duration* SetDurationFromTicks(absl.Duration* ret, long val, NativeInterop.avm _Val) {
        bhkr(ret, val, 0L);
        return ret;
    }

    /// <summary>
    /// Identity helper: returns its argument untouched.
    /// </summary>
    internal static unsafe nt.core.dyx* PassThroughNodeCore(nt.core.dyx* _Val) {
        return _Val;
    }

    internal static unsafe NativeInterop.dws* PassThroughDws(NativeInterop.dws* _Arg) {
        return _Arg;
    }

    internal static unsafe nt.core.ls.__l2.dyj* PassThroughLsPointer(nt.core.ls.__l2.dyj* _Arg) {
        return _Arg;
    }

    internal static unsafe NativeInterop.NativeSequence* PassThroughAyeArg(NativeInterop.NativeSequence* _Arg) {
        return _Arg;
    }

    internal static unsafe NativeInterop.NativeSequence* PassThroughAyeBuffer(NativeInterop.NativeSequence* _Arg) {
        return _Arg;
    }

    /// <summary>
    /// The argument order flips here: betb receives the destination first and the source second.
    /// Swapping the two parameters would copy in the wrong direction.
    /// </summary>
    internal static unsafe void CopyValue(NativeInterop.Element2* src_value, NativeInterop.Element2* dst_value) {
        betb(dst_value, src_value);
    }

    internal static unsafe nt.ITableHandle* ReadTableHandle(NativeInterop.OpaqueBlock112* val) {
        return (nt.ITableHandle*)(*(long*)val);
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsNullBrd(NativeInterop.brd* _Left, void* unused) {
        return *(long*)_Left == 0L;
    }

    internal static unsafe NativeInterop.coj* PassThroughCoj(NativeInterop.coj* _Arg) {
        return _Arg;
    }

    /// <summary>
    /// Reads the node pointer that the iterator slot currently holds.
    /// </summary>
    internal static unsafe NativeInterop.dxg* DerefNodePointer(NativeInterop.dxg** _It) {
        return *(NativeInterop.dxg**)_It;
    }

    internal static unsafe NativeInterop.dxj* DerefValuePointer(NativeInterop.dxj** _It) {
        return *(NativeInterop.dxj**)_It;
    }

    internal static unsafe NativeInterop.brd* PassThroughBrd(NativeInterop.brd* _Arg) {
        return _Arg;
    }

    internal static unsafe NativeInterop.dyk* PassThroughCallback(NativeInterop.dyk* _Arg) {
        return _Arg;
    }

    /// <summary>
    /// Reinterprets the dzr storage as g.dzl without copying it.
    /// </summary>
    internal static unsafe g.dzl* CastToGDzl(NativeInterop.dzr* _Val) {
        return (g.dzl*)_Val;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsEqualDzs(NativeInterop.dzs* ptr, NativeInterop.dzs* ptr2) {
        return *(long*)ptr == *(long*)ptr2;
    }

    internal static unsafe NativeInterop.dzu* GetDztDataAddress(NativeInterop.dzt* val) {
        return (NativeInterop.dzu*)(*(long*)val + 16L);
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsEqualDzx(NativeInterop.dzx* ptr, NativeInterop.dzx* ptr2) {
        return *(long*)ptr == *(long*)ptr2;
    }

    /// <summary>
    /// Constructs the value at target from _Val through brol, passing owner along, and returns
    /// target.
    /// </summary>
    internal static unsafe NativeInterop.dzz* ConstructWithValue(NativeInterop.dzy* owner, NativeInterop.dzz* target, NativeInterop.Element2* _Val) {
        brol(owner, target, _Val);
        return target;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsEqualAum(NativeInterop.aum* ptr, NativeInterop.aum* ptr2) {
        return *(long*)ptr == *(long*)ptr2;
    }

    /// <summary>
    /// Reads the node pointer held in val and adds 16 bytes to reach its payload, as the other
    /// data-address helpers do.
    /// </summary>
    internal static unsafe NativeInterop.apf* GetAuiDataAddress(NativeInterop.aui* val) {
        return (NativeInterop.apf*)(*(long*)val + 16L);
    }

    /// <summary>
    /// Returns whatever index brmr computes for _Keyval within table. This wrapper adds no checks
    /// of its own.
    /// </summary>
    internal static unsafe ulong FindKeyIndex(NativeInterop.FloatRef* table, NativeInterop.Element2* _Keyval) {
        return brmr(table, _Keyval);
    }

    internal static unsafe NativeInterop.dxu* GetDzdDataAddress(NativeInterop.dzd* val) {
        return (NativeInterop.dxu*)(*(long*)val + 16L);
    }

    /// <summary>
    /// Copies the 8-byte node pointer from source into target, producing a second iterator to the
    /// same node. source is left unchanged.
    /// </summary>
    internal static unsafe NativeInterop.dxg* CopyNodePointer(NativeInterop.dxc* source, NativeInterop.dxg* target) {
        *(long*)target = *(long*)source;
        return target;
    }

    internal static unsafe NativeInterop.eab* PassThroughEab(NativeInterop.eab* value) {
        return value;
    }

    internal static unsafe NativeInterop.dxv* GetDzeDataAddress(NativeInterop.dze* val) {
        return (NativeInterop.dxv*)(*(long*)val + 16L);
    }

    internal static unsafe NativeInterop.dxj* CopyValuePointer(NativeInterop.dxe* source, NativeInterop.dxj* target) {
        *(long*)target = *(long*)source;
        return target;
    }

    internal static unsafe NativeInterop.eac* PassThroughEac(NativeInterop.eac* value) {
        return value;
    }

    internal static unsafe nt.core.dyx* ReadBccHandle(NativeInterop.bcc* val) {
        return (nt.core.dyx*)*(long*)val;
    }

    /// <summary>
    /// Clears the tree through brsc. Unlike DestroyTree, this method itself does not free the
    /// 16-byte head block.
    /// </summary>
    internal static unsafe void ClearTree(NativeInterop.OpaqueBlock17* tree) {
        brsc((NativeInterop.ead*)tree);
    }

    /// <summary>
    /// Stores _Val into the tree through bruv, working on the ead view of the block, as SetEadValue
    /// does.
    /// </summary>
    internal static unsafe void SetTreeValue(NativeInterop.OpaqueBlock17* tree, NativeInterop.dyk* _Val) {
        bruv((NativeInterop.ead*)tree, _Val);
    }

    /// <summary>
    /// Teardown whose order matters. brsb runs on the tree first, then the head pointer is
    /// detached, and only then is the 16-byte head block released.
    /// </summary>
    internal static unsafe void FreeHeadNode(NativeInterop.ead* tree) {
        // brsb runs while the head pointer in tree is still intact.
        brsb(tree);
        // The head pointer is copied into tmp and the field is zeroed before the block is
        // released. As a result, tree never refers to freed memory and reads as empty afterwards.
        long tmp = *(long*)tree;
        *(long*)tree = 0L;
        // The head is released as a 16-byte block, the same size that ReleaseEcbBuffer passes to
        // bctc.
        bctc((void*)tmp, 16ul);
    }

    internal static unsafe void ResetDbParam(NativeInterop.OpaqueBlock108* param) {
        brrr((NativeInterop.ebf*)param);
    }

    /// <summary>
    /// Reinterprets both coa blocks as cod and assigns _Right into target through brps.
    /// </summary>
    internal static unsafe void AssignCoa(NativeInterop.coa* target, NativeInterop.coa* _Right) {
        brps((NativeInterop.cod*)target, (NativeInterop.cod*)_Right);
    }

    /// <summary>
    /// Assigns one sequence to another by clearing target and then copying _Right into it. target
    /// is returned for chaining.
    /// </summary>
    internal static unsafe NativeInterop.NativeSequence* AssignAyeBuffer(NativeInterop.NativeSequence* target, NativeInterop.NativeSequence* _Right) {
        // Self-assignment guard. bfhc clears target before bfhd reads _Right, so without this
        // check assigning a sequence to itself would clear the source before it was copied.
        if ((long)target != (long)_Right) {
            bfhc((NativeInterop.CallbackStorage*)target);
            bfhd((NativeInterop.CallbackStorage*)target, (NativeInterop.CallbackStorage*)_Right);
        }
        return target;
    }

    /// <summary>
    /// Stores the node pointer as the link's only 8-byte field. The list argument is accepted but
    /// ignored, so the link keeps no record of its owner.
    /// </summary>
    internal static unsafe NativeInterop.dxg* InitNodeLink(NativeInterop.dxg* val, NativeInterop.dxh* node, NativeInterop.dxz* list) {
        *(long*)val = (long)node;
        return val;
    }

    /// <summary>
    /// Same as InitNodeLink for the value-side node type. The list argument is ignored here too.
    /// </summary>
    internal static unsafe NativeInterop.dxj* InitValueLink(NativeInterop.dxj* val, NativeInterop.dxk* node, NativeInterop.dya* list) {
        *(long*)val = (long)node;
        return val;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsNullEai(NativeInterop.OpaqueBlock97* ptr, void* unused) {
        return *(long*)ptr == 0L;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsNullAyp(NativeInterop.AypHandle* ptr, void* unused) {
        return *(long*)ptr == 0L;
    }

    internal static unsafe NativeInterop.ConstructArgs* PassThroughUf(NativeInterop.ConstructArgs* _Arg) {
        return _Arg;
    }

    internal static unsafe nt.core.dyx** CastTupleToNodePtr(NativeInterop.dzm* _Tuple) {
        return (nt.core.dyx**)_Tuple;
    }

    /// <summary>
    /// Returns _Tid. The _Ut argument is never read.
    /// </summary>
    internal static unsafe nt.core.dyx** PassThroughTid(nt.core.dyx** _Tid, NativeInterop.ConstructArgs* _Ut) {
        return _Tid;
    }

    /// <summary>
    /// Returns true for any argument, including null.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool AlwaysTrueLs(nt.core.ls.__l2.dyj* _Arg) {
        return true;
    }

    internal static unsafe nt.core.lr.__l2.dyy* PassThroughDyy(nt.core.lr.__l2.dyy* _Arg) {
        return _Arg;
    }

    internal static unsafe nt.core.mf.__l2.dza* PassThroughDza(nt.core.mf.__l2.dza* _Arg) {
        return _Arg;
    }

    internal static unsafe g.dzl* PassThroughGDzl(g.dzl* _Arg) {
        return _Arg;
    }

    internal static unsafe nt.core.dyx** PassThroughNodePtr(nt.core.dyx** _Arg) {
        return _Arg;
    }

    internal static unsafe NativeInterop.dzc* PassThroughDzc(NativeInterop.dzc* _Arg) {
        return _Arg;
    }

    /// <summary>
    /// Empty range hook: elements of this pointer type need no per-element teardown, so the range
    /// is not walked.
    /// </summary>
    internal static unsafe void NoOpNodeRange(NativeInterop.dxg** _First, NativeInterop.dxg** _Last) {
        // Intentionally empty
    }

    internal static unsafe NativeInterop.Element2* CastDxuToUiValue(NativeInterop.dxu* val) {
        return (NativeInterop.Element2*)val;
    }

    internal static unsafe void NoOpValueRange(NativeInterop.dxj** _First, NativeInterop.dxj** _Last) {
        // Intentionally empty
    }

    internal static unsafe NativeInterop.Element2* CastDxvToUiValue(NativeInterop.dxv* val) {
        return (NativeInterop.Element2*)val;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsNullAyr(NativeInterop.OpaqueBlock98* ptr, void* unused) {
        return *(long*)ptr == 0L;
    }

    internal static unsafe nt.IDatabaseHandle* ReadDatabaseHandle(NativeInterop.OpaqueBlock97* val) {
        return (nt.IDatabaseHandle*)(*(long*)val);
    }

    /// <summary>
    /// Forwards to brua, which produces the block for _Where. The result is returned unchanged.
    /// </summary>
    internal static unsafe NativeInterop.BbbValue* AllocateBlock(NativeInterop.BqvRef* _This, NativeInterop.BbbValue* _Where) {
        return brua(_This, _Where);
    }

    /// <summary>
    /// Runs broe on the object. No memory is released here; DestroyAndFreeNode runs the same call
    /// and then frees the storage.
    /// </summary>
    internal static unsafe void DestroyObject(nt.core.dyx* _Obj) {
        broe(_Obj);
    }

    internal static unsafe NativeInterop.ead* PassThroughEad(NativeInterop.ead* _Val) {
        return _Val;
    }

    internal static unsafe void NoOpEau(NativeInterop.eau* _Left, NativeInterop.eau* _Right) {
        // Intentionally empty
    }

    /// <summary>
    /// Forwards the range, passed by value, to brut for the tree at _This_arg.
    /// </summary>
    internal static unsafe void ClearRange(NativeInterop.ead* _This_arg, NativeInterop.dyd _First, NativeInterop.dyd _Last) {
        brut(_This_arg, _First, _Last);
    }

    internal static unsafe NativeInterop.dyd* PassThroughDyd(NativeInterop.dyd* _It) {
        return _It;
    }

    internal static unsafe NativeInterop.ChvHolder* PassThroughChv(NativeInterop.ChvHolder* holder, NativeInterop.eau* allocator) {
        return holder;
    }

    internal static unsafe NativeInterop.NativeSequence* PassThroughAyeValue(NativeInterop.NativeSequence* _Val) {
        return _Val;
    }

    internal static unsafe NativeInterop.apf* PassThroughApf(NativeInterop.apf* _Val) {
        return _Val;
    }

    internal static unsafe NativeInterop.dzu* PassThroughDzu(NativeInterop.dzu* _Val) {
        return _Val;
    }

    internal static unsafe NativeInterop.dye* PassThroughDye(NativeInterop.dye* _This_arg) {
        return _This_arg;
    }

    internal static unsafe NativeInterop.dzu* GetDztValueAddress(NativeInterop.dzt* val) {
        return (NativeInterop.dzu*)(*(long*)val + 16L);
    }

    /// <summary>
    /// Makes _Ret refer to the node at _Where. _This only selects the overload and is never read.
    /// </summary>
    internal static unsafe NativeInterop.dzt* InitDztAtNode(NativeInterop.ebb* _This, NativeInterop.dzt* _Ret, NativeInterop.ear* _Where) {
        *(long*)_Ret = (long)_Where;
        return _Ret;
    }

    /// <summary>
    /// Copies the first 8 bytes of _This into _Ret. _Ret then refers to whatever pointer the
    /// container stores first.
    /// </summary>
    internal static unsafe NativeInterop.dzt* CopyDztFrom(NativeInterop.ebb* _This, NativeInterop.dzt* _Ret) {
        *(long*)_Ret = *(long*)_This;
        return _Ret;
    }

    internal static unsafe void DestroyEbc(NativeInterop.ebc* value) {
        brxu(value);
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsEqualDyg(NativeInterop.dyg* ptr, NativeInterop.dyg* ptr2) {
        return *(long*)ptr == *(long*)ptr2;
    }

    internal static unsafe NativeInterop.Element2* GetDygDataAddress(NativeInterop.dyg* val) {
        return (NativeInterop.Element2*)(*(long*)val + 16L);
    }

    /// <summary>
    /// Makes _Ret refer to the node at _Where. _This is not read.
    /// </summary>
    internal static unsafe NativeInterop.ebe* InitEbeAtNode(NativeInterop.NodeTree* _This, NativeInterop.ebe* _Ret, NativeInterop.eat* _Where) {
        *(long*)_Ret = (long)_Where;
        return _Ret;
    }

    /// <summary>
    /// Copies the leading 8-byte pointer of the tree into _Ret.
    /// </summary>
    internal static unsafe NativeInterop.ebe* CopyEbe(NativeInterop.NodeTree* _This, NativeInterop.ebe* _Ret) {
        *(long*)_Ret = *(long*)_This;
        return _Ret;
    }

    internal static unsafe void DestroyEbd(NativeInterop.NodeTree* _This) {
        brxy(_This);
    }

    internal static unsafe NativeInterop.apf* GetAuiValueAddress(NativeInterop.aui* val) {
        return (NativeInterop.apf*)(*(long*)val + 16L);
    }

    /// <summary>
    /// Copies the leading 8-byte pointer of the node base into _Ret, giving a handle to that
    /// position.
    /// </summary>
    internal static unsafe NativeInterop.aui* CopyAui(NativeInterop.NodeBase* _This, NativeInterop.aui* _Ret) {
        *(long*)_Ret = *(long*)_This;
        return _Ret;
    }

    /// <summary>
    /// Stores the node pointer in val. The list argument is ignored.
    /// </summary>
    internal static unsafe NativeInterop.dzd* InitDzdNode(NativeInterop.dzd* val, NativeInterop.dxh* _Pnode, NativeInterop.dxz* _Plist) {
        *(long*)val = (long)_Pnode;
        return val;
    }

    internal static unsafe void NoOpDxzList(NativeInterop.dxz* _Parg) {
        // Intentionally empty
    }

    /// <summary>
    /// Reinterprets the dwz storage as a float, so its first 4 bytes are read as a float value.
    /// </summary>
    internal static unsafe float* CastDwzToFloat(NativeInterop.dwz* val) {
        return (float*)val;
    }

    internal static unsafe NativeInterop.dze* InitDzeNode(NativeInterop.dze* val, NativeInterop.dxk* _Pnode, NativeInterop.dya* _Plist) {
        *(long*)val = (long)_Pnode;
        return val;
    }

    internal static unsafe void NoOpDyaList(NativeInterop.dya* _Parg) {
        // Intentionally empty
    }

    internal static unsafe float* CastDwxToFloat(NativeInterop.dwx* val) {
        return (float*)val;
    }

    internal static unsafe nt.IDbUpsertParam* ReadEbfHandle(NativeInterop.ebf* handle) {
        return (nt.IDbUpsertParam*)(*(long*)handle);
    }

    /// <summary>
    /// Returns value. The _Al argument is never read.
    /// </summary>
    internal static unsafe NativeInterop.eau* PassThroughEauAlloc(NativeInterop.eau* value, NativeInterop.eau* _Al) {
        return value;
    }

    internal static unsafe NativeInterop.ebh* CastEadToEbh(NativeInterop.ead* value) {
        return (NativeInterop.ebh*)value;
    }

    internal static unsafe NativeInterop.eau* CastEadToEau(NativeInterop.ead* value) {
        return (NativeInterop.eau*)value;
    }

    internal static unsafe NativeInterop.eau* CastEadToEauRaw(NativeInterop.ead* val) {
        return (NativeInterop.eau*)val;
    }

    /// <summary>
    /// Sets the value through bruv directly on the ead, just as SetTreeValue does after its cast.
    /// </summary>
    internal static unsafe void SetEadValue(NativeInterop.ead* _This_arg, NativeInterop.dyk* _Val) {
        bruv(_This_arg, _Val);
    }

    internal static unsafe nt.ITableHandle* ReadEbiHandle(NativeInterop.ebi* val) {
        return (nt.ITableHandle*)(*(long*)val);
    }

    /// <summary>
    /// Reinterprets the block as ecn and clears it through brzy.
    /// </summary>
    internal static unsafe void ClearEai(NativeInterop.OpaqueBlock97* arg) {
        brzy((NativeInterop.ecn*)arg);
    }

    /// <summary>
    /// Reinterprets the block as CounterKey and clears it through brzo.
    /// </summary>
    internal static unsafe void ClearEbk(NativeInterop.OpaqueBlock105* arg) {
        brzo((NativeInterop.CounterKey*)arg);
    }

    /// <summary>
    /// Reinterprets the block as ebi and clears it through brzx.
    /// </summary>
    internal static unsafe void ClearDzh(NativeInterop.OpaqueBlock112* val) {
        brzx((NativeInterop.ebi*)val);
    }

    /// <summary>
    /// Reinterprets the block as EcfRef and clears it through brxc.
    /// </summary>
    internal static unsafe void ClearEbl(NativeInterop.OpaqueBlock96* arg) {
        brxc((NativeInterop.EcfRef*)arg);
    }

    /// <summary>
    /// Releases the block array referenced by arg through bsai.
    /// </summary>
    internal static unsafe void ReleaseBlocks(NativeInterop.BqvRef* arg) {
        bsai(arg);
    }

    internal static unsafe NativeInterop.eba* PassThroughEba(NativeInterop.eba* val) {
        return val;
    }

    /// <summary>
    /// Assignment here copies nothing. It returns _This_arg with its state unchanged, and other is
    /// never read.
    /// </summary>
    internal static unsafe NativeInterop.dye* AssignDye(NativeInterop.dye* _This_arg, NativeInterop.dye* other) {
        return _This_arg;
    }

    /// <summary>
    /// Runs broe on the node, then frees its 576 bytes only if bit 0 of flags is set. For example,
    /// flags 1 or 3 free the memory, while flags 0 or 2 leave it with the caller. The same pointer
    /// is returned either way, so after a freeing call it no longer points to live memory.
    /// </summary>
    internal static unsafe void* DestroyAndFreeNode(nt.core.dyx* node, uint flags) {
        broe(node);
        if ((flags & 1u) != 0u) {
            delete((void*)node, 576ul);
        }
        return (void*)node;
    }

    /// <summary>
    /// Assignment that copies nothing. It returns _This_arg, and other is never read.
    /// </summary>
    internal static unsafe NativeInterop.eau* AssignEau(NativeInterop.eau* _This_arg, NativeInterop.eau* other) {
        return _This_arg;
    }

    /// <summary>
    /// Points the node handle at target. The list argument is ignored.
    /// </summary>
    internal static unsafe NativeInterop.dzt* InitDztNode(NativeInterop.dzt* node, NativeInterop.ear* target, NativeInterop.ebm* list) {
        *(long*)node = (long)target;
        return node;
    }

    internal static unsafe NativeInterop.ebe* InitEbeNode(NativeInterop.ebe* node, NativeInterop.eat* target, NativeInterop.ebn* list) {
        *(long*)node = (long)target;
        return node;
    }

    internal static unsafe NativeInterop.dzs* InitDzsNode(NativeInterop.dzs* node, NativeInterop.ear* target, NativeInterop.ebm* list) {
        *(long*)node = (long)target;
        return node;
    }

    internal static unsafe NativeInterop.dzx* InitDzxNode(NativeInterop.dzx* node, NativeInterop.eat* target, NativeInterop.ebn* list) {
        *(long*)node = (long)target;
        return node;
    }

    internal static unsafe nt.core.dyx** PassThroughNodePtrUf(nt.core.dyx** _Tid, NativeInterop.ConstructArgs* unused) {
        return _Tid;
    }

    /// <summary>
    /// Returns true for any argument, including null.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool AlwaysTrueDyy(nt.core.lr.__l2.dyy* _Discard) {
        return true;
    }

    /// <summary>
    /// Releases the 72-byte block the guard holds, if any; a null slot is skipped. The slot itself
    /// is left as is, not reset to null.
    /// </summary>
    internal static unsafe void ReleaseGuardA(NativeInterop.pr.__l2._Guard_type* guard) {
        void* tmp = *(void**)guard;
        if (tmp != null) {
            delete(tmp, 72ul);
        }
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool AlwaysTrueDza(nt.core.mf.__l2.dza* arg) {
        return true;
    }

    /// <summary>
    /// Same pattern as ReleaseGuardA, but the block is 88 bytes, the same size ReleaseEcq uses.
    /// </summary>
    internal static unsafe void ReleaseGuardB(NativeInterop.ql.__l2._Guard_type* guard) {
        void* tmp = *(void**)guard;
        if (tmp != null) {
            delete(tmp, 88ul);
        }
    }

    internal static unsafe NativeInterop.dye* PassThroughDyeArg(NativeInterop.dye* _Arg) {
        return _Arg;
    }

    /// <summary>
    /// Constructs the node payload at _Ptr piecewise from first and second through bsbf. The first
    /// argument only selects the overload.
    /// </summary>
    internal static unsafe void ConstructPiecewiseNode(NativeInterop.dxi* _discard, NativeInterop.dxu* _Ptr, NativeInterop.piecewise_construct_t* piecewise, NativeInterop.BpcHandle* first, NativeInterop.ConstructArgs* second) {
        bsbf(_Ptr, piecewise, first, second);
    }

    internal static unsafe NativeInterop.dxh** PassThroughDxhPtr(NativeInterop.dxh** val) {
        return val;
    }

    internal static unsafe NativeInterop.dxh** PassThroughDxhPtrAlt(NativeInterop.dxh** val) {
        return val;
    }

    /// <summary>
    /// Value-side counterpart of ConstructPiecewiseNode, delegating to bsbg instead.
    /// </summary>
    internal static unsafe void ConstructPiecewiseValue(NativeInterop.dxl* _discard, NativeInterop.dxv* _Ptr, NativeInterop.piecewise_construct_t* _piecewise, NativeInterop.BpcHandle* first, NativeInterop.ConstructArgs* second) {
        bsbg(_Ptr, _piecewise, first, second);
    }

    internal static unsafe NativeInterop.dxk** PassThroughDxkPtr(NativeInterop.dxk** val) {
        return val;
    }

    internal static unsafe NativeInterop.dxk** PassThroughDxkPtrAlt(NativeInterop.dxk** val) {
        return val;
    }

    internal static unsafe nt.core.lw.__l2.dzp* PassThroughDzp(nt.core.lw.__l2.dzp* _Arg) {
        return _Arg;
    }

    internal static unsafe nt.core.mc.__l2.dzq* PassThroughDzq(nt.core.mc.__l2.dzq* _Arg) {
        return _Arg;
    }

    internal static unsafe NativeInterop.Element2* CastDzuToUi(NativeInterop.dzu* _Val) {
        return (NativeInterop.Element2*)_Val;
    }

    internal static unsafe NativeInterop.eab* PassThroughEabArg(NativeInterop.eab* _Arg) {
        return _Arg;
    }

    internal static unsafe NativeInterop.eac* PassThroughEacArg(NativeInterop.eac* _Arg) {
        return _Arg;
    }

    internal static unsafe void NoOpDydRange(NativeInterop.dyd* _First, NativeInterop.dyd* _Last) {
        // Intentionally empty
    }

    internal static unsafe NativeInterop.eau* PassThroughEauArg(NativeInterop.eau* _Arg) {
        return _Arg;
    }

    /// <summary>
    /// Same copy as CopyValue. betb again receives the destination first.
    /// </summary>
    internal static unsafe void CopyUiValue(NativeInterop.Element2* src_value, NativeInterop.Element2* dst_value) {
        betb(dst_value, src_value);
    }

    /// <summary>
    /// Creates a default _Exact_args_t tag and passes it to bsbx together with the field type and
    /// the five flag pointers. bsbx initialises _This, which is then returned.
    /// </summary>
    internal static unsafe NativeInterop.MarshalState* InitFieldTypeArgs(NativeInterop.MarshalState* _This, uint* _This_arg, nt.FieldType* pmethod, bool* mod, bool* isVolatile, bool* unaligned, bool* dynamic, bool* sentinel) {
        NativeInterop._Exact_args_t exact = default(NativeInterop._Exact_args_t);
        bsbx(_This, exact, _This_arg, pmethod, mod, isVolatile, unaligned, dynamic, sentinel);
        return _This;
    }

    internal static unsafe NativeInterop.dzu* PassThroughDzuVal(NativeInterop.dzu* _Val) {
        return _Val;
    }

    /// <summary>
    /// Exchange: stores the pointer found at _New_val into *_Val and returns the previous pointer.
    /// *_Val no longer refers to that returned value.
    /// </summary>
    internal static unsafe NativeInterop.dxk* ExchangeDxkPtr(NativeInterop.dxk** _Val, void** _New_val) {
        long p = *(long*)_Val;
        *(long*)_Val = *(long*)_New_val;
        return (NativeInterop.dxk*)p;
    }

    /// <summary>
    /// Same exchange as ExchangeDxkPtr for the dxh node type.
    /// </summary>
    internal static unsafe NativeInterop.dxh* ExchangeDxhPtr(NativeInterop.dxh** _Val, void** _New_val) {
        long p = *(long*)_Val;
        *(long*)_Val = *(long*)_New_val;
        return (NativeInterop.dxh*)p;
    }

    internal static unsafe nt.core.ls.__l2.dyj* PassThroughLsVal(nt.core.ls.__l2.dyj* _Val) {
        return _Val;
    }

    /// <summary>
    /// Reads the int through _Arg1 and passes its value, not the pointer, to brgc. _Arg1 must
    /// therefore not be null.
    /// </summary>
    internal static unsafe void ApplyLsFlag(nt.core.ls.__l2.dyj* _Obj, int* _Arg1) {
        brgc(_Obj, *_Arg1);
    }

    internal static unsafe nt.core.ls.__l2.dyj* PassThroughLsArg(nt.core.ls.__l2.dyj* _Arg) {
        return _Arg;
    }

    internal static unsafe NativeInterop.cod* PassThroughCod(NativeInterop.cod* _Arg) {
        return _Arg;
    }

    internal static unsafe NativeInterop.ebm* PassThroughEbmVal(NativeInterop.ebm* _Val) {
        return _Val;
    }

    internal static unsafe NativeInterop.ebm* PassThroughEbmAlt(NativeInterop.ebm* _Val) {
        return _Val;
    }

    internal static unsafe NativeInterop.ebn* PassThroughEbnVal(NativeInterop.ebn* _Val) {
        return _Val;
    }

    internal static unsafe NativeInterop.ebn* PassThroughEbnAlt(NativeInterop.ebn* _Val) {
        return _Val;
    }

    internal static unsafe NativeInterop.dyg* ReadDygPtr(NativeInterop.dyg** _It) {
        return *(NativeInterop.dyg**)_It;
    }

    internal static unsafe NativeInterop.ListHead* PassThroughApe(NativeInterop.ListHead* _Val) {
        return _Val;
    }

    /// <summary>
    /// Copies the node pointer held in source into _Obj. source is left unchanged.
    /// </summary>
    internal static unsafe void CopyDxhPtr(NativeInterop.dxh** _Obj, NativeInterop.dxh** source) {
        *(long*)_Obj = *(long*)source;
    }

    internal static unsafe void CopyDxkPtr(NativeInterop.dxk** _Obj, NativeInterop.dxk** source) {
        *(long*)_Obj = *(long*)source;
    }

    /// <summary>
    /// Swaps the two stored pointers through a temporary. If both arguments are the same slot, the
    /// value stays as it was.
    /// </summary>
    internal static unsafe void SwapNodePtrs(nt.core.dyx** _Left, nt.core.dyx** _Right) {
        long tmp = *(long*)_Left;
        *(long*)_Left = *(long*)_Right;
        *(long*)_Right = tmp;
    }

    /// <summary>
    /// Releases the callback through brlu. The allocator argument is never read.
    /// </summary>
    internal static unsafe void ReleaseEauValue(NativeInterop.eau* allocator, NativeInterop.dyk* _Ptr) {
        brlu((NativeInterop.dzf*)_Ptr);
    }

    internal static unsafe NativeInterop.ebh* PassThroughEbh(NativeInterop.ebh* _Val) {
        return _Val;
    }

    internal static unsafe NativeInterop.OpaqueBlock97* PassThroughEai(NativeInterop.OpaqueBlock97* _Arg) {
        return _Arg;
    }

    internal static unsafe NativeInterop.OpaqueBlock112* PassThroughDzh(NativeInterop.OpaqueBlock112* _Arg) {
        return _Arg;
    }

    internal static unsafe NativeInterop.DequeHandle* PassThroughDqm(NativeInterop.DequeHandle* _Arg) {
        return _Arg;
    }

    /// <summary>
    /// Frees the 16-byte block held at *arg through bctc, if it is non-null. The slot itself is not
    /// cleared.
    /// </summary>
    internal static unsafe void ReleaseEcbBuffer(NativeInterop.ecb* arg) {
        void* tmp = *(void**)arg;
        if (tmp != null) {
            bctc(tmp, 16ul);
        }
    }

    internal static unsafe NativeInterop.Element2* PassThroughUi(NativeInterop.Element2* _Val) {
        return _Val;
    }

    /// <summary>
    /// Returns null whatever the inputs.
    /// </summary>
    internal static unsafe NativeInterop.TreeSlot* ReturnNullEbr(NativeInterop.ebr* tree, void* _Where) {
        return null;
    }

    /// <summary>
    /// Returns null whatever the inputs.
    /// </summary>
    internal static unsafe NativeInterop.eba* ReturnNullEbq(NativeInterop.ebq* tree, void* _Where) {
        return null;
    }

    internal static unsafe void ClearEcg(NativeInterop.ecg* arg) {
        bsey(arg);
    }

    /// <summary>
    /// Points _Ret at _Pnode. The list argument is ignored.
    /// </summary>
    internal static unsafe NativeInterop.ech* InitEchNode(NativeInterop.ech* _Ret, NativeInterop.ear* _Pnode, NativeInterop.ebm* _Plist) {
        *(long*)_Ret = (long)_Pnode;
        return _Ret;
    }

    internal static unsafe NativeInterop.dzu* GetDzsDataAddress(NativeInterop.dzs* val) {
        return (NativeInterop.dzu*)(*(long*)val + 16L);
    }

    internal static unsafe NativeInterop.ebu* CastEbbToEbu(NativeInterop.ebb* value) {
        return (NativeInterop.ebu*)value;
    }

    /// <summary>
    /// Clears the container through bsfa.
    /// </summary>
    internal static unsafe void ClearEbb(NativeInterop.ebb* _This) {
        bsfa(_This);
    }

    internal static unsafe NativeInterop.dyg* InitDygNode(NativeInterop.dyg* _Ret, NativeInterop.eat* _Pnode, NativeInterop.ebn* _Plist) {
        *(long*)_Ret = (long)_Pnode;
        return _Ret;
    }

    internal static unsafe NativeInterop.eby* PassThroughEby(NativeInterop.eby* _This, NativeInterop.eby* _Al) {
        return _This;
    }

    internal static unsafe NativeInterop.eby* CastEbdToEby(NativeInterop.NodeTree* val) {
        return (NativeInterop.eby*)val;
    }

    /// <summary>
    /// Copies the leading 8-byte pointer of the tree into _Ret.
    /// </summary>
    internal static unsafe NativeInterop.ecj* CopyEbdToEcj(NativeInterop.NodeTree* _This, NativeInterop.ecj* _Ret) {
        *(long*)_Ret = *(long*)_This;
        return _Ret;
    }

    internal static unsafe NativeInterop.Element2* PassThroughUiAlt(NativeInterop.Element2* _Val) {
        return _Val;
    }

    internal static unsafe NativeInterop.apf* GetAumValueAddress(NativeInterop.aum* val) {
        return (NativeInterop.apf*)(*(long*)val + 16L);
    }

    /// <summary>
    /// Allocates room for count 8-byte node pointers; the container argument is never read.
    /// </summary>
    internal static unsafe NativeInterop.dxg* AllocateNodeArray(NativeInterop.dxn* obj, ulong count) {
        // The limit is the largest count whose byte size still fits in 64 bits: 0x1fffffffffffffff
        // * 8 = 0xfffffffffffffff8. Any larger count goes to bcec before the multiplication.
        if (count > 0x1fffffffffffffff)
        {
            bcec();
        }

        ulong bytes = count * 8;
        // A size of zero yields null without allocating. Requests of 4096 bytes or more go to
        // bcwt, smaller ones to @new. For example, count 512 is 4096 bytes and goes to bcwt, while
        // count 511 is 4088 bytes and goes to @new.
        void* _Ptr = (bytes == 0) 
            ? null 
            : (bytes >= 0x1000) 
                ? (void*)bcwt(bytes)
                : @new(bytes);

        return (NativeInterop.dxg*)_Ptr;
    }

    /// <summary>
    /// Returns a fixed constant; the argument is never read.
    /// </summary>
    internal static unsafe ulong GetDxcMaxSize(NativeInterop.dxc* val) {
        return 128102389400760775ul;
    }

    internal static unsafe float ReadDwzFloat(NativeInterop.dwz* val) {
        return *(float*)val;
    }

    /// <summary>
    /// Same allocation rules as AllocateNodeArray, for arrays of value-side node pointers.
    /// </summary>
    internal static unsafe NativeInterop.dxj* AllocateValueArray(NativeInterop.dxp* obj, ulong count) {
        if (count > 0x1fffffffffffffff)
        {
            bcec();
        }

        ulong bytes = count * 8;
        void* _Ptr = (bytes == 0)
            ? null
            : (bytes >= 0x1000) 
                ? (void*)bcwt(bytes)
                : @new(bytes);
        return (NativeInterop.dxj*)_Ptr;
    }

    /// <summary>
    /// Returns a fixed constant; the argument is never read.
    /// </summary>
    internal static unsafe ulong GetDxeMaxSize(NativeInterop.dxe* val) {
        return 164703072086692425ul;
    }

    internal static unsafe float ReadDwxFloat(NativeInterop.dwx* val) {
        return *(float*)val;
    }

    /// <summary>
    /// Resets the static fields ulb and acrl to zero.
    /// </summary>
    internal static unsafe void ResetGlobalState() {
        ulb = 0u;
        acrl = 0L;
    }

    internal static unsafe NativeInterop.eau* CastEavToEau(NativeInterop.NativeBlock40Bytes66* val) {
        return (NativeInterop.eau*)val;
    }

    internal static unsafe NativeInterop.eau* CastEavToEauAlt(NativeInterop.NativeBlock40Bytes66* val) {
        return (NativeInterop.eau*)val;
    }

    /// <summary>
    /// Calls brsb on the ead that the handle points to, but only when that pointer is non-zero. The
    /// handle itself is neither freed nor reset.
    /// </summary>
    internal static unsafe void ReleaseEclHandle(NativeInterop.ecl* val) {
        if (*(long*)val != 0L) {
            brsb((NativeInterop.ead*)*(long*)val);
        }
    }

    internal static unsafe NativeInterop.ebh* CastEadToEbhAlt(NativeInterop.ead* value) {
        return (NativeInterop.ebh*)value;
    }

    internal static unsafe void NoOpEad(NativeInterop.ead* value) {
    }

    internal static unsafe NativeInterop.eau* PassThroughEauRef(NativeInterop.eau* val) {
        return val;
    }

    internal static unsafe nt.IDatabaseHandle* ReadEcnHandle(NativeInterop.ecn* val) {
        return (nt.IDatabaseHandle*)(*(long*)val);
    }

    internal static unsafe NativeInterop.bfr* PassThroughBfr(NativeInterop.bfr* val) {
        return val;
    }

    internal static unsafe NativeInterop.eca* CastBqvToEca(NativeInterop.BqvRef* value) {
        return (NativeInterop.eca*)value; 
    }

    /// <summary>
    /// Returns a fixed upper bound; the argument is never read.
    /// </summary>
    internal static unsafe ulong GetBqvMaxSize(NativeInterop.BqvRef* value) {
        return 1152921504606846975ul;
    }

    internal static unsafe NativeInterop.eby* AssignEby(NativeInterop.eby* val, NativeInterop.eby* other) {
        return val;
    }

    internal static unsafe NativeInterop.ecj* InitEcjNode(NativeInterop.ecj* val, NativeInterop.eat* target, NativeInterop.ebn* list) {
        *(long*)val = (long)target;
        return val;
    }

    internal static unsafe NativeInterop._Container_base12* PassThroughContainerBase(NativeInterop._Container_base12* val) {
        return val;
    }

    internal static unsafe NativeInterop.dxn* PassThroughDxnArg(NativeInterop.dxn* val, NativeInterop.eab* other) {
        return val;
    }

    internal static unsafe NativeInterop.dxp* PassThroughDxpArg(NativeInterop.dxp* val, NativeInterop.eac* other) {
        return val;
    }

    /// <summary>
    /// Copies the node pointer at p into the first 8 bytes of obj and returns obj.
    /// </summary>
    internal static unsafe NativeInterop.dzm* InitDzmFromNode(NativeInterop.dzm* obj, nt.core.dyx** p) {
        *(long*)obj = *(long*)p;
        return obj;
    }

    internal static unsafe NativeInterop.dxi* PassThroughDxiArg(NativeInterop.dxi* val, NativeInterop.eab* other) {
        return val;
    }

    internal static unsafe NativeInterop.dxl* PassThroughDxlArg(NativeInterop.dxl* val, NativeInterop.eac* other) {
        return val;
    }

    internal static unsafe fu2.abi_400.detail.type_erasure.eak* PassThroughEak(fu2.abi_400.detail.type_erasure.eak* val) {
        return val;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool AlwaysTrueDzpLw(nt.core.lw.__l2.dzp* x) {
        return true;
    }

    /// <summary>
    /// Releases the 88-byte block held at *_Arg, if it is non-null. The slot is left unchanged.
    /// </summary>
    internal static unsafe void ReleaseEcq(NativeInterop.ecq* _Arg) {
        void* tmp = *(void**)_Arg;
        if (tmp != null) {
            delete(tmp, 88ul);
        }
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool AlwaysTrueDzqMc(nt.core.mc.__l2.dzq* _Arg) {
        return true;
    }

    /// <summary>
    /// Constructs the ebu payload at _Ptr piecewise through bsih. The first argument is not read.
    /// </summary>
    internal static unsafe void ConstructPiecewiseEbu(NativeInterop.ebu* _discard, NativeInterop.dzu* _Ptr, NativeInterop.piecewise_construct_t* _piecewise, NativeInterop.BpcHandle* first, NativeInterop.ConstructArgs* second) {
        bsih(_Ptr, _piecewise, first, second);
    }

    internal static unsafe NativeInterop.ear** PassThroughEarPtr(NativeInterop.ear** _Arg) {
        return _Arg;
    }

    internal static unsafe NativeInterop.ear** PassThroughEarPtrAlt(NativeInterop.ear** _Arg) {
        return _Arg;
    }

    /// <summary>
    /// Copy-constructs the Element2 at _Ptr from source through bcgw. The allocator argument is not
    /// read.
    /// </summary>
    internal static unsafe void ConstructEbyValue(NativeInterop.eby* _discard, NativeInterop.Element2* _Ptr, NativeInterop.Element2* source) {
        bcgw(_Ptr, source);
    }

    internal static unsafe NativeInterop.ebe* PassThroughEbe(NativeInterop.ebe* _Arg) {
        return _Arg;
    }

    internal static unsafe NativeInterop.dyk* PassThroughDyk(NativeInterop.dyk* _Arg) {
        return _Arg;
    }

    /// <summary>
    /// Builds the callback at _Ptr from source through brig, the same routine InitializeCallback
    /// uses.
    /// </summary>
    internal static unsafe void ConstructEauCallback(NativeInterop.eau* _discard, NativeInterop.dyk* _Ptr, NativeInterop.dyk* source) {
        brig(_Ptr, source);
    }

    internal static unsafe nt.FieldType* PassThroughFieldType(nt.FieldType* _Arg) {
        return _Arg;
    }

    internal static unsafe nt.core.ls.__l2.dyj* PassThroughLsDyj(nt.core.ls.__l2.dyj* _Arg) {
        return _Arg;
    }

    internal static unsafe void NoOpDygRange(NativeInterop.dyg** _First, NativeInterop.dyg** _Last) {
        // Intentionally empty
    }

    internal static unsafe NativeInterop.AllocatorTag* PassThroughBde(NativeInterop.AllocatorTag* tag, NativeInterop.eby* allocator) {
        return tag;
    }

    internal static unsafe NativeInterop.dxh** PassThroughDxhVal(NativeInterop.dxh** _Val) {
        return _Val;
    }

    internal static unsafe NativeInterop.dxh** PassThroughDxhArg(NativeInterop.dxh** _Arg) {
        return _Arg;
    }

    /// <summary>
    /// Copies the pointer held in source into _Location and returns _Location for chaining.
    /// </summary>
    internal static unsafe NativeInterop.dxh** AssignDxhPtr(NativeInterop.dxh** _Location, NativeInterop.dxh** source) {
        *(long*)_Location = *(long*)source;
        return _Location;
    }

    internal static unsafe NativeInterop.dxk** PassThroughDxkVal(NativeInterop.dxk** _Val) {
        return _Val;
    }

    internal static unsafe NativeInterop.dxk** PassThroughDxkArg(NativeInterop.dxk** _Arg) {
        return _Arg;
    }

    /// <summary>
    /// Same as AssignDxhPtr for the dxk node type.
    /// </summary>
    internal static unsafe NativeInterop.dxk** AssignDxkPtr(NativeInterop.dxk** _Location, NativeInterop.dxk** source) {
        *(long*)_Location = *(long*)source;
        return _Location;
    }

    internal static unsafe nt.core.dyx** PassThroughNodePtrArg(nt.core.dyx** _Arg) {
        return _Arg;
    }

    internal static unsafe void ReleaseDykLocation(NativeInterop.dyk* _Location) {
        brlu((NativeInterop.dzf*)_Location);
    }

    /// <summary>
    /// Dereferences _Count and passes the count value, with _Al, to AllocateBbbArray. _Count must
    /// point to readable memory.
    /// </summary>
    internal static unsafe NativeInterop.BbbValue* AllocateEcaBlock(NativeInterop.eca* _Al, ulong* _Count) {
        return AllocateBbbArray(_Al, *_Count);
    }

    internal static unsafe NativeInterop.BbbValue* ReadBbbPtr(NativeInterop.BbbValue** _It) {
        return *(NativeInterop.BbbValue**)_It;
    }

    /// <summary>
    /// Exchange: stores the pointer at _New_val into *_Val and hands back the pointer that was
    /// there before.
    /// </summary>
    internal static unsafe NativeInterop.eat* ExchangeEatPtr(NativeInterop.eat** _Val, void** _New_val) {
        long p = *(long*)_Val;
        *(long*)_Val = *(long*)_New_val;
        return (NativeInterop.eat*)p;
    }

    /// <summary>
    /// Same exchange as ExchangeEatPtr for the ear type.
    /// </summary>
    internal static unsafe NativeInterop.ear* ExchangeEarPtr(NativeInterop.ear** _Val, void** _New_val) {
        long p = *(long*)_Val;
        *(long*)_Val = *(long*)_New_val;
        return (NativeInterop.ear*)p;
    }
}
