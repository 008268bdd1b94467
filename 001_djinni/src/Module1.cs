/*
 * Thin unsafe helpers over memory owned and laid out elsewhere in the program. Most methods do one
 * of three things: return their pointer argument unchanged, reinterpret it as another pointer
 * type, or read or write one 64-bit word at its address. Handle types are treated as a single
 * pointer-sized slot, so moves, swaps, null tests and getters all go through *(long*) accesses.
 * The two allocators share one pattern: guard the count against overflow, return null for zero
 * bytes, send requests of 4096 bytes or more to bcwt and send smaller ones to @new. No method
 * keeps state of its own; all state lives in the memory the caller passes in.
 */
using System.Runtime.InteropServices;

internal unsafe partial class Module1
{
    /// <summary>
    /// Identity pass-through: the caller gets back the same allocator address it supplied, and
    /// nothing is dereferenced, so null passes through as null.
    /// </summary>
    internal static unsafe NativeInterop.AssignableAox* ReturnListNodeAllocator(NativeInterop.AssignableAox* _Arg)
    {
        return _Arg;
    }

    internal static unsafe NativeInterop.AssignableAoy* ReturnPointerAllocator(NativeInterop.AssignableAoy* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Reads the 64-bit word at _Val, overwrites it with the word at _New_val and returns the old
    /// word as a node pointer. These are ordinary loads and stores, not an interlocked exchange, so
    /// concurrent callers need outside locking. Example: the slot holds node A and _New_val points
    /// at a slot holding B; afterwards the slot holds B and A is returned.
    /// </summary>
    internal static unsafe NativeInterop.TreeNode* ExchangeTreeNode(NativeInterop.TreeNode** _Val, void** _New_val)
    {
        var _Result = *(long*)_Val;
        *(long*)_Val = *(long*)_New_val;
        return (NativeInterop.TreeNode*)_Result;
    }

    /// <summary>
    /// Swaps two node-pointer slots through a temporary, treating each slot as a raw 64-bit word.
    /// If both arguments address the same slot, its value is unchanged.
    /// </summary>
    internal static unsafe void SwapNodePointers(NativeInterop.NodePointer** _Left, NativeInterop.NodePointer** _Right)
    {
        var _Tmp = *(long*)_Left;
        *(long*)_Left = *(long*)_Right;
        *(long*)_Right = _Tmp;
    }

    /// <summary>
    /// Loads the pointer stored in the slot _It. _It itself must be valid; the loaded value may be
    /// null and is returned as is.
    /// </summary>
    internal static unsafe NativeInterop.NodePointer* DereferenceNodePointer(NativeInterop.NodePointer** _It)
    {
        return (NativeInterop.NodePointer*)*(long*)_It;
    }

    internal static unsafe NativeInterop.ListHead* ReturnListHead(NativeInterop.ListHead* _Val)
    {
        return _Val;
    }

    /// <summary>
    /// Uses the same three-step swap as SwapNodePointers, here for tree-node slots.
    /// </summary>
    internal static unsafe void SwapTreeNodes(NativeInterop.TreeNode** _Left, NativeInterop.TreeNode** _Right)
    {
        var _Tmp = *(long*)_Left;
        *(long*)_Left = *(long*)_Right;
        *(long*)_Right = _Tmp;
    }

    /// <summary>
    /// Swaps two ulongs through long-typed accesses. The casts keep the bit pattern, so
    /// ulong.MaxValue is read as -1, stored, and reads back as ulong.MaxValue.
    /// </summary>
    internal static unsafe void SwapULongs(ulong* _Left, ulong* _Right)
    {
        var _Tmp = (ulong)(*(long*)_Left);
        *(long*)_Left = *(long*)_Right;
        *(long*)_Right = (long)_Tmp;
    }

    /// <summary>
    /// Copies the pointer in _Val into _Obj. Whatever _Obj held before is overwritten without being
    /// released.
    /// </summary>
    internal static unsafe void AssignTreeNode(NativeInterop.TreeNode** _Obj, NativeInterop.TreeNode** _Val)
    {
        *(long*)_Obj = *(long*)_Val;
    }

    /// <summary>
    /// Writes the float at _Args1 into the first four bytes of _This and returns _This. The two tag
    /// arguments only select this overload and are not read.
    /// </summary>
    internal static unsafe NativeInterop.NativeBlock4Bytes104* ConstructZeroFloat(NativeInterop.NativeBlock4Bytes104* _This, NativeInterop._Zero_then_variadic_args_t __unnamed000, NativeInterop._Zero_then_variadic_args_t* _Args0, float* _Args1)
    {
        *(float*)_This = *_Args1;
        return _This;
    }

    /// <summary>
    /// Returns raw, uninitialized storage for _Count 8-byte node pointers. The limit
    /// 2305843009213693951 is ulong.MaxValue / 8 rounded down, so _Count * 8 cannot wrap:
    /// 2305843009213693951 * 8 = 18446744073709551608, just under 18446744073709551615.
    /// </summary>
    internal static unsafe NativeInterop.NodePointer* AllocatePointerArray(NativeInterop.AssignableAoy* _This, ulong _Count)
    {
        if (((ulong)_Count) > 2305843009213693951)
        {
            // Counts over the limit reach bcec before the byte size is computed.
            bcec();
        }

        // Byte size of the request; for example, a _Count of 3 gives 24.
        ulong _appProp_size_outOfLimits_0 = ((ulong)_Count) * 8;
        void* _Ptr;
        // A zero count yields null rather than an allocation, so callers must accept null as empty
        // storage.
        if (_appProp_size_outOfLimits_0 == 0)
        {
            _Ptr = null;
        }
        else if (_appProp_size_outOfLimits_0 >= 4096)
        {
            // Requests of 4096 bytes or more, that is 512 pointers or more, go to bcwt. 511
            // pointers (4088 bytes) still take the @new path below.
            _Ptr = bcwt((ulong)_appProp_size_outOfLimits_0);
        }
        else
        {
            // Requests of 1 to 4095 bytes are served by @new.
            _Ptr = @new(_appProp_size_outOfLimits_0);
        }

        return (NativeInterop.NodePointer*)_Ptr;
    }

    /// <summary>
    /// Writes only the node pointer into the handle's first word. _Plist is accepted but never
    /// stored.
    /// </summary>
    internal static unsafe NativeInterop.NodeHandle* InitNodeHandle(NativeInterop.NodeHandle* _This, NativeInterop.TreeNode* _Pnode, NativeInterop.ListHead* _Plist)
    {
        *(long*)_This = (long)_Pnode;
        return _This;
    }

    /// <summary>
    /// Returns the same element ceiling that AllocateTreeNodes enforces for 80-byte elements:
    /// 230584300921369395 is ulong.MaxValue / 80 rounded down. _This is not read.
    /// </summary>
    internal static unsafe ulong MaxNodeCount(NativeInterop.NodeBase* _This)
    {
        return 230584300921369395;
    }

    /// <summary>
    /// Copies the first 64-bit word of _This into *_Ptr and returns _Ptr, so the result aliases the
    /// caller's output slot.
    /// </summary>
    internal static unsafe NativeInterop.NodePointer* CopyNodeBase(NativeInterop.NodeBase* _This, NativeInterop.NodePointer* _Ptr)
    {
        *(long*)_Ptr = *(long*)_This;
        return _Ptr;
    }

    /// <summary>
    /// Reinterpretation only: the same address is returned under another type and nothing is
    /// copied.
    /// </summary>
    internal static unsafe NativeInterop.aup* CastToFloatStorage(NativeInterop.NativeBlock4Bytes104* _This)
    {
        return (NativeInterop.aup*)_This;
    }

    /// <summary>
    /// Hashing of a key/value element is delegated entirely to bedy; this wrapper adds no mixing of
    /// its own.
    /// </summary>
    internal static unsafe ulong GetKeyValueHash(NativeInterop.Element2* _Keyval)
    {
        return bedy(_Keyval);
    }

    /// <summary>
    /// Treats the FloatRef as holding its float inline at offset 0 and returns that address, not a
    /// pointer loaded from it.
    /// </summary>
    internal static unsafe float* FloatRefPointer(NativeInterop.FloatRef* _This)
    {
        return (float*)_This;
    }

    /// <summary>
    /// Reads the float stored inline at offset 0 of the FloatRef.
    /// </summary>
    internal static unsafe float ReadFloatRef(NativeInterop.FloatRef* _This)
    {
        return *(float*)_This;
    }

    /// <summary>
    /// Same layout as InitNodeHandle: only _Val1 is written and _Val2 is ignored.
    /// </summary>
    internal static unsafe NativeInterop.NodePointer* InitNodePointer(NativeInterop.NodePointer* _This, NativeInterop.TreeNode* _Val1, NativeInterop.ListHead* _Val2)
    {
        *(long*)_This = (long)_Val1;
        return _This;
    }

    /// <summary>
    /// Copies one float from _Args0 into the block's first four bytes. The tag argument only
    /// selects this overload.
    /// </summary>
    internal static unsafe NativeInterop.NativeBlock4Bytes102* ConstructFloatFromPointer(NativeInterop.NativeBlock4Bytes102* _This, NativeInterop._Zero_then_variadic_args_t __unnamed000, float* _Args0)
    {
        *(float*)_This = *_Args0;
        return _This;
    }

    /// <summary>
    /// Same identity behaviour as ReturnListNodeAllocator.
    /// </summary>
    internal static unsafe NativeInterop.AssignableAox* ReturnListNodeAllocatorCopy(NativeInterop.AssignableAox* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// This and the following Return* helpers give back the reference they receive unchanged. None
    /// of them dereferences it, so null passes through.
    /// </summary>
    internal static unsafe NativeInterop.NodePointer** ReturnNodePointerRef(NativeInterop.NodePointer** _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Reads neither pointer, so any pair, including nulls or a reversed range, is accepted and
    /// nothing happens.
    /// </summary>
    internal static unsafe void NoOpNodeRange(NativeInterop.NodePointer** _First, NativeInterop.NodePointer** _Last)
    {
    }

    internal static unsafe NativeInterop.TreeNode** ReturnTreeNodeRef(NativeInterop.TreeNode** _Arg)
    {
        return _Arg;
    }

    internal static unsafe ulong* ReturnULongPointer(ulong* _Arg)
    {
        return _Arg;
    }

    internal static unsafe NativeInterop.TreeNode** ReturnTreeNodeValue(NativeInterop.TreeNode** _Val)
    {
        return _Val;
    }

    internal static unsafe NativeInterop.TreeNode** ReturnTreeNodeArg(NativeInterop.TreeNode** _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Stores the pointer found at _V into _Location and returns _Location, so calls can chain on
    /// the updated slot.
    /// </summary>
    internal static unsafe NativeInterop.TreeNode** AssignTreeNodeRef(NativeInterop.TreeNode** _Location, NativeInterop.TreeNode** _V)
    {
        *(long*)_Location = *(long*)_V;
        return _Location;
    }

    internal static unsafe NativeInterop.aul* ReturnAulPointer(NativeInterop.aul* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// No comparison is made: the word at _Expected is copied into _Obj unconditionally, and
    /// nothing is returned.
    /// </summary>
    internal static unsafe void AssignTreeNodeValue(NativeInterop.TreeNode** _Obj, NativeInterop.TreeNode** _Expected)
    {
        *(long*)_Obj = *(long*)_Expected;
    }

    /// <summary>
    /// Calls beej with the stored word only when that word is nonzero, so an empty handle is a
    /// no-op. The slot is not cleared afterwards; calling this again on the same handle passes the
    /// same value to beej a second time.
    /// </summary>
    internal static unsafe void ReleaseUniqueHandle(NativeInterop.UniqueHandle* _Node)
    {
        if (*(long*)_Node != 0)
        {
            beej(*(long*)_Node);
        }
    }

    /// <summary>
    /// Touches no field of _This.
    /// </summary>
    internal static unsafe void NoOpApg(NativeInterop.apg* _This)
    {
    }

    /// <summary>
    /// Returns ulong.MaxValue / 8 rounded down, the same bound AllocatePointerArray checks. _This
    /// is not read.
    /// </summary>
    internal static unsafe ulong MaxAomCount(NativeInterop.aom* _This)
    {
        return 2305843009213693951;
    }

    /// <summary>
    /// Follows the node pointer held in _This and returns the address 16 bytes past the start of
    /// that node. A null node pointer yields address 16, not null, so callers must test for null
    /// first.
    /// </summary>
    internal static unsafe NativeInterop.apf* NodeValueAddress(NativeInterop.NodePointer* _This)
    {
        return (NativeInterop.apf*)(*(long*)_This + 16);
    }

    /// <summary>
    /// Returns the same 80-byte-element ceiling as MaxNodeCount, independent of _This.
    /// </summary>
    internal static unsafe ulong MaxListNodeCount(NativeInterop.AssignableAox* _This)
    {
        return 230584300921369395;
    }

    /// <summary>
    /// Allocates uninitialized storage for _Count elements of 80 bytes each, following
    /// AllocatePointerArray's pattern. 230584300921369395 * 80 = 18446744073709551600, the largest
    /// multiple of 80 that fits in a ulong, so once the guard passes the multiplication cannot
    /// wrap.
    /// </summary>
    internal static unsafe NativeInterop.TreeNode* AllocateTreeNodes(NativeInterop.AssignableAox* _This, ulong _Count)
    {
        if (((ulong)_Count) > 230584300921369395)
        {
            bcec();
        }

        // For example, a _Count of 2 gives 160 bytes.
        ulong _appProp_size_outOfLimits_0 = ((ulong)_Count) * 80;
        void* _Ptr;
        // Zero elements return null without allocating.
        if (_appProp_size_outOfLimits_0 == 0)
        {
            _Ptr = null;
        }
        else if (_appProp_size_outOfLimits_0 >= 4096)
        {
            // The 4096-byte threshold falls between 51 and 52 elements: 51 * 80 = 4080 bytes goes
            // to @new, and 52 * 80 = 4160 bytes goes to bcwt.
            _Ptr = bcwt((ulong)_appProp_size_outOfLimits_0);
        }
        else
        {
            _Ptr = @new(_appProp_size_outOfLimits_0);
        }

        return (NativeInterop.TreeNode*)_Ptr;
    }

    /// <summary>
    /// Reinterpretation only: the node base is viewed as the list-node allocator at the same
    /// address.
    /// </summary>
    internal static unsafe NativeInterop.AssignableAox* CastToListNodeAllocator(NativeInterop.NodeBase* _This)
    {
        return (NativeInterop.AssignableAox*)_This;
    }

    internal static unsafe NativeInterop.aut* CastToAut(NativeInterop.NativeBlock4Bytes102* _This)
    {
        return (NativeInterop.aut*)_This;
    }

    internal static unsafe float* CastToFloatPointer(NativeInterop.FloatRef* _This)
    {
        return (float*)_This;
    }

    internal static unsafe float* CastToFloatFromAue(NativeInterop.aue* _This)
    {
        return (float*)_This;
    }

    /// <summary>
    /// Equality of two key/value elements is delegated to beeo; the comparer object _This is never
    /// consulted.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool KeyValueEquals(NativeInterop.aut* _This, NativeInterop.Element2* _Left, NativeInterop.Element2* _Right)
    {
        return beeo(_Left, _Right);
    }

    /// <summary>
    /// Performs the same comparison as KeyValueEquals, without a comparer argument.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool KeyValueEqualsPair(NativeInterop.Element2* _Left, NativeInterop.Element2* _Right)
    {
        return beeo(_Left, _Right);
    }

    /// <summary>
    /// Returns _This. The second argument is an unnamed tag that is never read.
    /// </summary>
    internal static unsafe NativeInterop.AssignableAoy* ReturnPointerAllocatorWithTag(NativeInterop.AssignableAoy* _This, NativeInterop.aul* __unnamed001)
    {
        return _This;
    }

    /// <summary>
    /// Same behaviour as ReturnPointerAllocatorWithTag, for the list-node allocator type.
    /// </summary>
    internal static unsafe NativeInterop.AssignableAox* ReturnListNodeAllocatorWithTag(NativeInterop.AssignableAox* _This, NativeInterop.aul* __unnamed001)
    {
        return _This;
    }

    internal static unsafe NativeInterop.NodePointer* ReturnNodePointer(NativeInterop.NodePointer* _Arg)
    {
        return _Arg;
    }

    internal static unsafe NativeInterop.TreeNode** ReturnTreeNodePointerRef(NativeInterop.TreeNode** _Arg)
    {
        return _Arg;
    }

    internal static unsafe NativeInterop.TreeNode** AssignTreeNodePointer(NativeInterop.TreeNode** _Location, NativeInterop.TreeNode** _V)
    {
        *(long*)_Location = *(long*)_V;
        return _Location;
    }

    /// <summary>
    /// Computes the byte size for _Count 80-byte elements, with the same overflow guard as
    /// AllocateTreeNodes; for example, 3 gives 240. bcec is reached only when _Count exceeds
    /// 230584300921369395.
    /// </summary>
    internal static ulong ScaleByTreeNodeSize(ulong _Count)
    {
        if (_Count > 230584300921369395)
        {
            bcec();
        }

        return _Count * 80;
    }

    /// <summary>
    /// Reinterprets the address with no copy and no check.
    /// </summary>
    internal static unsafe NativeInterop.AssignableAoy* CastToPointerAllocator(NativeInterop.aoz* _This)
    {
        return (NativeInterop.AssignableAoy*)_This;
    }

    /// <summary>
    /// Upper bound for 8-byte elements, matching AllocatePointerArray's guard. The argument is not
    /// read.
    /// </summary>
    internal static unsafe ulong MaxPointerAllocatorCount(NativeInterop.AssignableAoy* __unnamed000)
    {
        return 2305843009213693951;
    }

    internal static unsafe NativeInterop.AssignableAox* CastToListNodeAllocatorPtr(NativeInterop.apc* _This)
    {
        return (NativeInterop.AssignableAox*)_This;
    }

    internal static unsafe float* CastToFloatFromAueRef(NativeInterop.aue* _This)
    {
        return (float*)_This;
    }

    internal static unsafe NativeInterop.NodePointer* ReturnNodePointerValue(NativeInterop.NodePointer* _Val)
    {
        return _Val;
    }

    internal static unsafe void NoOpListHead(NativeInterop.ListHead* _This)
    {
    }

    /// <summary>
    /// Each PlacementNew overload returns _Where unchanged and ignores the size. The tag type only
    /// selects the overload, and no construction happens here, so the caller must initialize the
    /// memory itself.
    /// </summary>
    internal static unsafe void* PlacementNew(ulong _unnamed000, void* _Where, ag.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }

    internal static unsafe void* PlacementNew(ulong _unnamed000, void* _Where, gg.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }

    internal static unsafe void* PlacementNew(ulong _unnamed000, void* _Where, aj.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }

    internal static unsafe void* PlacementNew(ulong _unnamed000, void* _Where, ay.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }

    internal static unsafe void* PlacementNew(ulong _unnamed000, void* _Where, cp.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }

    /// <summary>
    /// Compares an element with a char string through the beeo overload that takes an sbyte
    /// pointer.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool KeyValueEqualsString(NativeInterop.Element2* _Left, sbyte* _Right)
    {
        return beeo(_Left, _Right);
    }

    internal static ulong ReturnLength(ulong _Len)
    {
        return _Len;
    }

    /// <summary>
    /// Constant -1, whatever the caller's context.
    /// </summary>
    internal static int ReturnMinusOne()
    {
        return -1;
    }

    /// <summary>
    /// True exactly when the two ints are equal; the 1/0 ternary followed by != 0 turns the result
    /// back into a bool.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IntEquals(int _Left, int _Right)
    {
        return (_Left == _Right ? 1 : 0) != 0;
    }

    internal static unsafe NativeInterop.OStringStream* ReturnAhpPointer(NativeInterop.OStringStream* _Val)
    {
        return _Val;
    }

    /// <summary>
    /// Same as the earlier PlacementNew overloads, differing only in the tag type.
    /// </summary>
    internal static unsafe void* PlacementNew(ulong _unnamed000, void* _Where, bu.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }

    internal static unsafe void* PlacementNew(ulong _unnamed000, void* _Where, bt.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }

    internal static unsafe void* PlacementNew(ulong _unnamed000, void* _Where, ez.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }

    /// <summary>
    /// Constant false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ReturnFalse()
    {
        return false;
    }

    /// <summary>
    /// Reads and releases nothing from the service pointer.
    /// </summary>
    internal static unsafe void NoOpServiceHandle(nt.wrapper.IService* this_)
    {
    }

    /// <summary>
    /// Forwards destruction to bfhc after reinterpreting the sequence as callback storage.
    /// DestroyBdb calls the same routine.
    /// </summary>
    internal static unsafe void DestroyAye(NativeInterop.NativeSequence* _This)
    {
        bfhc((NativeInterop.CallbackStorage*)_This);
    }

    /// <summary>
    /// Copies only the first 64-bit word from _That into _This; any bytes beyond it are left as
    /// they were.
    /// </summary>
    internal static unsafe absl.time_internal.cctz.time_zone* AssignTimeZone(absl.time_internal.cctz.time_zone* _This, absl.time_internal.cctz.time_zone* _That)
    {
        *(long*)_This = *(long*)_That;
        return _This;
    }

    /// <summary>
    /// This hook and the one below are empty, so calling them leaves the mutex bytes untouched.
    /// </summary>
    internal static unsafe void NoOpMutex(absl.Mutex* _This)
    {
    }

    internal static unsafe void NoOpMutexDestroy(absl.Mutex* _This)
    {
    }

    /// <summary>
    /// Writes 0 into the first byte only; no other byte of the traits is set.
    /// </summary>
    internal static unsafe Hcp.TaskTraits* InitDefaultTaskTraits(Hcp.TaskTraits* _This)
    {
        *(sbyte*)_This = 0;
        return _This;
    }

    /// <summary>
    /// Writes the priority at offset 0 using the width of the TaskPriority type.
    /// </summary>
    internal static unsafe Hcp.TaskTraits* InitTaskTraitsWithPriority(Hcp.TaskTraits* _This, Hcp.TaskPriority priority)
    {
        *(Hcp.TaskPriority*)_This = priority;
        return _This;
    }

    /// <summary>
    /// Copies a single byte from other, so only the first byte of the traits carries over.
    /// </summary>
    internal static unsafe Hcp.TaskTraits* CopyTaskTraits(Hcp.TaskTraits* _This, Hcp.TaskTraits* other)
    {
        *(byte*)_This = *((byte*)other);
        return _This;
    }

    /// <summary>
    /// Forwards to bfdz, the same routine DestroyBbx uses.
    /// </summary>
    internal static unsafe void DestroyAyz(NativeInterop.ayz* _This)
    {
        bfdz((NativeInterop.bbx*)_This);
    }

    /// <summary>
    /// Reads one wide character with fgetwc. 65535 is WEOF, which the C runtime returns on end of
    /// file or error; in that case the method returns false and leaves *_Wchar untouched.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReadWideChar(char* _Wchar, _iobuf* _File)
    {
        var _Ch = fgetwc(_File);
        if ((_Ch == 65535))
        {
            return false;
        }

        *(ushort*)_Wchar = _Ch;
        return true;
    }

    /// <summary>
    /// Writes one wide character with fputwc. A WEOF (65535) result means failure and maps to
    /// false; any other result maps to true.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool WriteWideChar([MarshalAs(UnmanagedType.U2)] char _Wchar, _iobuf* _File)
    {
        return ((fputwc(_Wchar, _File) == 65535) ? 0 : 1) != 0;
    }

    /// <summary>
    /// Pushes the character at _Wchar back onto the stream with ungetwc. A WEOF result maps to
    /// false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool UngetWideChar(char* _Wchar, _iobuf* _File)
    {
        return ((ungetwc(*(ushort*)_Wchar, _File) == 65535) ? 0 : 1) != 0;
    }

    internal static unsafe void NoOpEngineApi(nt.wrapper.IEngineApi* this_)
    {
    }

    /// <summary>
    /// Passes the object's first 64-bit word to cjvc. The object itself is neither cleared nor
    /// freed here.
    /// </summary>
    internal static unsafe void ReleaseAzg(nt.wrapper.oa.__l2.azg* this_)
    {
        cjvc(*(long*)this_);
    }

    /// <summary>
    /// Assignment delegates to bevg with both blocks viewed as aoj and returns _This. AssignAof and
    /// AssignAog follow the same sequence.
    /// </summary>
    internal static unsafe NativeInterop.NativeBlock2* AssignAoe(NativeInterop.NativeBlock2* _This, NativeInterop.NativeBlock2* _That)
    {
        bevg((NativeInterop.aoj*)_This, (NativeInterop.aoj*)_That);
        return _This;
    }

    internal static unsafe NativeInterop.aof* AssignAof(NativeInterop.aof* _This, NativeInterop.aof* _That)
    {
        bevg((NativeInterop.aoj*)_This, (NativeInterop.aoj*)_That);
        return _This;
    }

    internal static unsafe void DestroyAzr(NativeInterop.OpaqueBlock29* _This)
    {
        // Forwards to bepk after a pointer cast.
        bepk((NativeInterop.bbw*)_This);
    }

    /// <summary>
    /// Passes the same address twice, once typed as bfl and once as bfm.
    /// </summary>
    internal static unsafe void DestroyAzs(NativeInterop.azs* _This)
    {
        bfae((NativeInterop.bfl*)_This, (NativeInterop.bfm*)_This);
    }

    internal static unsafe void DestroyAzgBase(nt.wrapper.oa.__l2.azg* _This)
    {
        // Forwards to bfdn; DestroyAzh uses the same routine.
        bfdn((NativeInterop.bdq*)_This);
    }

    /// <summary>
    /// This method, DestroyAzl, DestroyAzm, DestroyAzo, DestroyAzq and DestroyAzk all end in the
    /// same bfdk call after a pointer cast.
    /// </summary>
    internal static unsafe void DestroyAzj(nt.wrapper.nl.__l2.azj* _This)
    {
        bfdk((NativeInterop.bdr*)_This);
    }

    internal static unsafe void DestroyAzl(nt.wrapper.nl.__l2.azl* _This)
    {
        bfdk((NativeInterop.bdr*)_This);
    }

    internal static unsafe void DestroyAzm(nt.wrapper.nl.__l2.azm* _This)
    {
        bfdk((NativeInterop.bdr*)_This);
    }

    internal static unsafe void DestroyAzo(nt.wrapper.nm.__l2.azo* _This)
    {
        bfdk((NativeInterop.bdr*)_This);
    }

    internal static unsafe void DestroyAzq(nt.wrapper.nl.__l2.azq* _This)
    {
        bfdk((NativeInterop.bdr*)_This);
    }

    internal static unsafe void DestroyAzu(NativeInterop.azu* _This)
    {
        // bfdg is shared with DestroyBbv.
        bfdg((NativeInterop.RawStorage*)_This);
    }

    /// <summary>
    /// Sets the slot to zero without destroying any thread it held, and does not read _That.
    /// ClearRunLoopThread is the variant that destroys the previous thread.
    /// </summary>
    internal static unsafe NativeInterop.AzzHandle* ResetRunLoopThreadHandle(NativeInterop.AzzHandle* _This, void* _That)
    {
        *(long*)_This = 0;
        return _This;
    }

    /// <summary>
    /// This and the following Cast* methods only reinterpret the address. None checks size,
    /// alignment or null.
    /// </summary>
    internal static unsafe sbyte* CastToSbytePointer(NativeInterop.NativeLayoutBlock* _Obj)
    {
        return (sbyte*)_Obj;
    }

    internal static unsafe NativeInterop.NativeLayoutBlock* CastToBabPointer(NativeInterop.LargeRecord* _This)
    {
        return (NativeInterop.NativeLayoutBlock*)_This;
    }

    internal static unsafe sbyte* CastToSbytePointerAlt(NativeInterop.NativeLayoutBlock* _This)
    {
        return (sbyte*)_This;
    }

    internal static unsafe byte* CastToBytePointer(NativeInterop.NativeLayoutBlock* _Obj)
    {
        return (byte*)_Obj;
    }

    internal static unsafe byte* CastToBytePointerFromBae(NativeInterop.NativeBlock3* _This)
    {
        return (byte*)_This;
    }

    internal static unsafe short* CastToShortPointer(NativeInterop.NativeLayoutBlock* _Obj)
    {
        return (short*)_Obj;
    }

    internal static unsafe short* CastToShortPointerFromBag(NativeInterop.BlockContainer* _This)
    {
        return (short*)_This;
    }

    internal static unsafe ushort* CastToUShortPointer(NativeInterop.NativeLayoutBlock* _Obj)
    {
        return (ushort*)_Obj;
    }

    internal static unsafe ushort* CastToUShortPointerFromBai(NativeInterop.IntegerHolderAlt* _This)
    {
        return (ushort*)_This;
    }

    internal static unsafe int* CastToIntPointer(NativeInterop.NativeLayoutBlock* _Obj)
    {
        return (int*)_Obj;
    }

    internal static unsafe int* CastToIntPointerFromBak(NativeInterop.PaddedBlocks* _This)
    {
        return (int*)_This;
    }

    internal static unsafe uint* CastToUIntPointer(NativeInterop.NativeLayoutBlock* _Obj)
    {
        return (uint*)_Obj;
    }

    internal static unsafe uint* CastToUIntPointerFromBam(NativeInterop.StorageRecord* _This)
    {
        return (uint*)_This;
    }

    internal static unsafe long* CastToLongPointer(NativeInterop.NativeLayoutBlock* _Obj)
    {
        return (long*)_Obj;
    }

    internal static unsafe long* CastToLongPointerFromBao(NativeInterop.RecordContainer* _This)
    {
        return (long*)_This;
    }

    internal static unsafe uint* CastToUIntPointerAlt(NativeInterop.NativeLayoutBlock* _Obj)
    {
        return (uint*)_Obj;
    }

    internal static unsafe uint* CastToUIntPointerFromBaq(NativeInterop.NativeSlotBlock* _This)
    {
        return (uint*)_This;
    }

    internal static unsafe ulong* CastToULongPointer(NativeInterop.NativeLayoutBlock* _Obj)
    {
        return (ulong*)_Obj;
    }

    internal static unsafe ulong* CastToULongPointerFromBas(NativeInterop.AnchorBlock* _Obj)
    {
        return (ulong*)_Obj;
    }

    internal static unsafe ulong* CastToULongPointerAlt(NativeInterop.AnchorBlock* _This)
    {
        return (ulong*)_This;
    }

    internal static unsafe float* CastToFloatPointerFromBab(NativeInterop.NativeLayoutBlock* _Obj)
    {
        return (float*)_Obj;
    }

    internal static unsafe float* CastToFloatPointerFromBas(NativeInterop.AnchorBlock* _Obj)
    {
        return (float*)_Obj;
    }

    internal static unsafe float* CastToFloatPointerFromBau(NativeInterop.NativeBlock4* _This)
    {
        return (float*)_This;
    }

    internal static unsafe double* CastToDoublePointer(NativeInterop.NativeLayoutBlock* _Obj)
    {
        return (double*)_Obj;
    }

    internal static unsafe double* CastToDoublePointerFromBas(NativeInterop.AnchorBlock* _Obj)
    {
        return (double*)_Obj;
    }

    internal static unsafe double* CastToDoublePointerFromBaw(NativeInterop.NativeBlock5* _This)
    {
        return (double*)_This;
    }

    internal static unsafe sbyte** CastToSbytePointerPointer(NativeInterop.NativeLayoutBlock* _Obj)
    {
        return (sbyte**)_Obj;
    }

    internal static unsafe sbyte** CastToSbytePointerPointerAlt(NativeInterop.AnchorBlock* _Obj)
    {
        return (sbyte**)_Obj;
    }

    internal static unsafe sbyte** CastToSbytePointerPointerFromBay(NativeInterop.BlockGroup* _This)
    {
        return (sbyte**)_This;
    }

    internal static unsafe NativeInterop.ByteIterator* CastToAfqPointer(NativeInterop.NativeLayoutBlock* _Obj)
    {
        return (NativeInterop.ByteIterator*)_Obj;
    }

    internal static unsafe NativeInterop.ByteIterator* CastToAfqPointerAlt(NativeInterop.AnchorBlock* _Obj)
    {
        return (NativeInterop.ByteIterator*)_Obj;
    }

    internal static unsafe NativeInterop.ElementPointer* CastToBbaPointer(NativeInterop.NativeLayoutBlock* _Obj)
    {
        return (NativeInterop.ElementPointer*)_Obj;
    }

    internal static unsafe NativeInterop.ElementPointer* CastToBbaPointerAlt(NativeInterop.AnchorBlock* _Obj)
    {
        return (NativeInterop.ElementPointer*)_Obj;
    }

    /// <summary>
    /// True when the handle's first word is zero. The second parameter is not read, so any value
    /// gives the same result.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsNullAnt(NativeInterop.EngineHandle* _Left, void* __unnamed001)
    {
        return (*(long*)_Left == 0 ? 1 : 0) != 0;
    }

    /// <summary>
    /// Returns the engine pointer stored in the handle's first word, which may be null.
    /// </summary>
    internal static unsafe nt.wrapper.Engine* GetEngine(NativeInterop.bbg* _This)
    {
        return (nt.wrapper.Engine*)*(long*)_This;
    }

    /// <summary>
    /// Moves ownership from _Right to _This. The source is zeroed first, the old target is saved,
    /// the target takes the new value, and only then is the old thread destroyed with cjvn and
    /// delete(…, 264). Moving a handle holding p onto itself: _Tmp = p, the slot becomes 0, _Other
    /// reads 0, the slot gets p back, and nothing is deleted.
    /// </summary>
    internal static unsafe NativeInterop.AzzHandle* MoveRunLoopThreadHandle(NativeInterop.AzzHandle* _This, NativeInterop.AzzHandle* _Right)
    {
        var _Tmp = *(long*)_Right;
        *(long*)_Right = 0;
        var _Other = (Hcp.RunLoopThread*)*(long*)_This;
        *(long*)_This = _Tmp;
        // A null old value skips destruction, so moving into an empty handle only transfers the
        // pointer.
        if ((_Other != null))
        {
            cjvn(_Other);
            delete((void*)_Other, 264);
        }

        return _This;
    }

    /// <summary>
    /// Narrows both priorities to byte before passing them to cjwb.
    /// </summary>
    internal static unsafe Hcp.ThreadTaskManager.PrioritySettings* InitPrioritySettings(Hcp.ThreadTaskManager.PrioritySettings* _This, Hcp.TaskPriority priority_count, Hcp.TaskPriority default_priority)
    {
        cjwb(_This, (byte)priority_count, (byte)default_priority);
        return _This;
    }

    internal static unsafe Hcp.ThreadTaskManager.Settings* ReturnThreadTaskSettings(Hcp.ThreadTaskManager.Settings* _Arg)
    {
        return _Arg;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsNullAnh(NativeInterop.AdapterHandleAnh* _Left, void* __unnamed001)
    {
        return (*(long*)_Left == 0 ? 1 : 0) != 0;
    }

    internal static unsafe sbyte* DereferenceAcu(NativeInterop.AdvanceableWhere* _It)
    {
        return (sbyte*)*(long*)_It;
    }

    /// <summary>
    /// Returns the pointer held in the first word, with no null check.
    /// </summary>
    internal static unsafe nt.IDatabaseService* GetDatabaseService(NativeInterop.OpaqueBlock98* _This)
    {
        return (nt.IDatabaseService*)*(long*)_This;
    }

    internal static unsafe NativeInterop.DatabaseKeyMgrPtr* ReturnDatabaseKeyMgrPtr(NativeInterop.DatabaseKeyMgrPtr* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Takes the pointer out of _Right and leaves _Right zero. Any value _This held before is
    /// overwritten without being released.
    /// </summary>
    internal static unsafe NativeInterop.AztHandle* MoveCDatabaseKeyMgr(NativeInterop.AztHandle* _This, NativeInterop.DatabaseKeyMgrPtr* _Right)
    {
        var _Tmp = *(long*)_Right;
        *(long*)_Right = 0;
        *(long*)_This = _Tmp;
        return _This;
    }

    /// <summary>
    /// Performs the same steps as MoveCDatabaseKeyMgr, with both sides typed as handles.
    /// </summary>
    internal static unsafe NativeInterop.AztHandle* MoveIDatabaseKeyMgr(NativeInterop.AztHandle* _This, NativeInterop.AztHandle* _Right)
    {
        var _Tmp = *(long*)_Right;
        *(long*)_Right = 0;
        *(long*)_This = _Tmp;
        return _This;
    }

    /// <summary>
    /// Returns the pointer held in the first word, which may be null.
    /// </summary>
    internal static unsafe absl.Notification* GetNotification(NativeInterop.OpaqueBlock34* _This)
    {
        return (absl.Notification*)*(long*)_This;
    }

    internal static unsafe nt.OpaqueBlock80A* GetBbj(NativeInterop.OpaqueBlock115* _This)
    {
        return (nt.OpaqueBlock80A*)*(long*)_This;
    }

    /// <summary>
    /// Same zero test as IsNullAnt.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsNullBbg(NativeInterop.bbg* _Left, void* __unnamed001)
    {
        return (*(long*)_Left == 0 ? 1 : 0) != 0;
    }

    /// <summary>
    /// Returns the stored pointer; callers check emptiness through the matching IsNull or Has
    /// helpers.
    /// </summary>
    internal static unsafe nt.core.IGenericStorageService* GetGenericStorageService(NativeInterop.OpaqueBlock125* _This)
    {
        return (nt.core.IGenericStorageService*)*(long*)_This;
    }

    internal static unsafe nt.core.IMiscStorageService* GetMiscStorageService(NativeInterop.OpaqueBlock126* _This)
    {
        return (nt.core.IMiscStorageService*)*(long*)_This;
    }

    internal static unsafe nt.wrapper.IService* GetServiceHandle(NativeInterop.bbo* _This)
    {
        return (nt.wrapper.IService*)*(long*)_This;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsNullBbp(NativeInterop.bbp* _Left, void* __unnamed001)
    {
        return (*(long*)_Left == 0 ? 1 : 0) != 0;
    }

    internal static unsafe nt.wrapper.LogService* GetLogService(NativeInterop.bbp* _This)
    {
        return (nt.wrapper.LogService*)*(long*)_This;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsNullBbq(NativeInterop.bbq* _Left, void* __unnamed001)
    {
        return (*(long*)_Left == 0 ? 1 : 0) != 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsNullBbr(NativeInterop.bbr* _Left, void* __unnamed001)
    {
        return (*(long*)_Left == 0 ? 1 : 0) != 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsNullBbs(NativeInterop.bbs* _Left, void* __unnamed001)
    {
        return (*(long*)_Left == 0 ? 1 : 0) != 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsNullBbt(NativeInterop.bbt* _Left, void* __unnamed001)
    {
        return (*(long*)_Left == 0 ? 1 : 0) != 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsNullBbu(NativeInterop.bbu* _Left, void* __unnamed001)
    {
        return (*(long*)_Left == 0 ? 1 : 0) != 0;
    }

    /// <summary>
    /// Forwards to bfcw after viewing the handle as bdy.
    /// </summary>
    internal static unsafe void DestroyBbp(NativeInterop.bbp* _This)
    {
        bfcw((NativeInterop.bdy*)_This);
    }

    /// <summary>
    /// Forwards to bfdg, as DestroyAzu does.
    /// </summary>
    internal static unsafe void DestroyBbv(NativeInterop.RawStorage* _This)
    {
        bfdg((NativeInterop.RawStorage*)_This);
    }

    internal static unsafe void DestroyAzk(NativeInterop.OpaqueBlock115* _This)
    {
        bfdk((NativeInterop.bdr*)_This);
    }

    internal static unsafe void DestroyAzh(NativeInterop.OpaqueBlock34* _This)
    {
        bfdn((NativeInterop.bdq*)_This);
    }

    internal static unsafe void DestroyBbi(NativeInterop.OpaqueBlock60* _This)
    {
        bfdq((NativeInterop.bdp*)_This);
    }

    /// <summary>
    /// Returns the pointer held in the first word, which may be null.
    /// </summary>
    internal static unsafe nt.CDatabaseKeyMgr* GetCDatabaseKeyMgr(NativeInterop.DatabaseKeyMgrPtr* _This)
    {
        return (nt.CDatabaseKeyMgr*)*(long*)_This;
    }

    internal static unsafe NativeInterop.EngineHandle* CastToAnt(Hcp.bbf* _This)
    {
        return (NativeInterop.EngineHandle*)_This;
    }

    internal static unsafe void DestroyBbx(NativeInterop.bbx* _This)
    {
        bfdz((NativeInterop.bbx*)_This);
    }

    /// <summary>
    /// Like DestroyAzs, passes the same address as both bfl and bfm.
    /// </summary>
    internal static unsafe void DestroyBcb(NativeInterop.bcb* _This)
    {
        bfae((NativeInterop.bfl*)_This, (NativeInterop.bfm*)_This);
    }

    internal static unsafe void DestroyBbm(NativeInterop.bbm* _This)
    {
        bfek((NativeInterop.bdx*)_This);
    }

    internal static unsafe void DestroyBbk(NativeInterop.OpaqueBlock124* _This)
    {
        bfel((NativeInterop.ServiceRef*)_This);
    }

    internal static unsafe void DestroyBbu(NativeInterop.bbu* _This)
    {
        bfex((NativeInterop.bed*)_This);
    }

    internal static unsafe void DestroyBbt(NativeInterop.bbt* _This)
    {
        bffa((NativeInterop.bec*)_This);
    }

    internal static unsafe void DestroyBbs(NativeInterop.bbs* _This)
    {
        bffd((NativeInterop.beb*)_This);
    }

    internal static unsafe void DestroyBbr(NativeInterop.bbr* _This)
    {
        bffg((NativeInterop.bea*)_This);
    }

    internal static unsafe void DestroyBbq(NativeInterop.bbq* _This)
    {
        bffj((NativeInterop.bdz*)_This);
    }

    /// <summary>
    /// bffv takes the bcq pointer without a cast.
    /// </summary>
    internal static unsafe void DestroyBcq(NativeInterop.bcq* _This)
    {
        bffv((NativeInterop.bcq*)_This);
    }

    /// <summary>
    /// Two handles are equal when their first 64-bit words match, so two empty handles compare
    /// equal.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsEqualBcr(NativeInterop.bcr* _Left, NativeInterop.bcr* _Right)
    {
        return ((*(long*)_Left == *(long*)_Right) ? 1 : 0) != 0;
    }

    /// <summary>
    /// Same offset rule as NodeValueAddress: reads the stored pointer and adds 16 bytes, so a null
    /// pointer yields 16.
    /// </summary>
    internal static unsafe NativeInterop.bcs* GetAwbValue(NativeInterop.awb* _This)
    {
        return (NativeInterop.bcs*)(*(long*)_This + 16);
    }

    internal static unsafe void DestroyBct(NativeInterop.bct* _This)
    {
        bffy(_This);
    }

    internal static unsafe void DestroyBbn(NativeInterop.OpaqueBlock126* _This)
    {
        bfgi((NativeInterop.bcu*)_This);
    }

    internal static unsafe void DestroyBbl(NativeInterop.OpaqueBlock125* _This)
    {
        bfgl((NativeInterop.bcv*)_This);
    }

    /// <summary>
    /// Installs _Ptr, then destroys the previously held thread, if any, with cjvn followed by
    /// delete(…, 264). The new pointer is stored before destruction, so while cjvn runs the handle
    /// already refers to _Ptr.
    /// </summary>
    internal static unsafe void ResetRunLoopThread(NativeInterop.AzzHandle* _This, Hcp.RunLoopThread* _Ptr)
    {
        var _Tmp = (Hcp.RunLoopThread*)*(long*)_This;
        *(long*)_This = (long)_Ptr;
        if ((_Tmp != null))
        {
            cjvn(_Tmp);
            delete((void*)_Tmp, 264);
        }
    }

    /// <summary>
    /// True when a thread pointer is held.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HasRunLoopThread(NativeInterop.AzzHandle* _This)
    {
        return (((*(long*)_This == 0) ? 0 : 1) != 0);
    }

    internal static unsafe Hcp.RunLoopThread* GetRunLoopThread(NativeInterop.AzzHandle* _This)
    {
        return (Hcp.RunLoopThread*)*(long*)_This;
    }

    /// <summary>
    /// Destroys the held thread when present but does not zero the slot. The handle still holds the
    /// old address afterwards, so it must not be read or released again.
    /// </summary>
    internal static unsafe void ReleaseRunLoopThread(NativeInterop.AzzHandle* _This)
    {
        // The outer nonzero test and the inner null test check the same value.
        if ((*(long*)_This != 0))
        {
            var _Thread = (Hcp.RunLoopThread*)*(long*)_This;
            if ((_Thread != null))
            {
                cjvn(_Thread);
                delete((void*)_Thread, 264);
            }
        }
    }

    /// <summary>
    /// Zeroes the slot first and then destroys the previous thread, so during cjvn the handle
    /// already reads as empty. _That is not read.
    /// </summary>
    internal static unsafe NativeInterop.AzzHandle* ClearRunLoopThread(NativeInterop.AzzHandle* _This, void* _That)
    {
        var _Thread = (Hcp.RunLoopThread*)*(long*)_This;
        *(long*)_This = 0;
        if ((_Thread != null))
        {
            cjvn(_Thread);
            delete((void*)_Thread, 264);
        }

        return _This;
    }

    internal static unsafe void DestroyBbg(NativeInterop.bbg* _This)
    {
        bfgw((NativeInterop.bdn*)_This);
    }

    /// <summary>
    /// The nested ternaries reduce to a nonzero check on the stored service pointer.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HasDatabaseService(NativeInterop.OpaqueBlock98* _This)
    {
        return ((((*(long*)_This == 0) ? 0 : 1) != 0) ? 1 : 0) != 0;
    }

    internal static unsafe void DestroyAyr(NativeInterop.OpaqueBlock98* _This)
    {
        bfgo((NativeInterop.bcw*)_This);
    }

    internal static unsafe void DestroyAzb(NativeInterop.azb* _This)
    {
        bfem((NativeInterop.bdo*)_This);
    }

    internal static unsafe void DestroyAyp(NativeInterop.AypHandle* _This)
    {
        bfgz((NativeInterop.bhb*)_This);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HasAyq(NativeInterop.AyqHandle* _This)
    {
        // The nested ternaries reduce to a plain nonzero check.
        return ((((*(long*)_This == 0) ? 0 : 1) != 0) ? 1 : 0) != 0;
    }

    internal static unsafe void DestroyAyq(NativeInterop.AyqHandle* _This)
    {
        bfgq((NativeInterop.bda*)_This);
    }

    internal static unsafe void DestroyBdb(NativeInterop.CallbackStorage* _This)
    {
        bfhc((NativeInterop.CallbackStorage*)_This);
    }

    internal static unsafe NativeInterop.ByteIterator* ReturnAfqPointer(NativeInterop.ByteIterator* _Val)
    {
        return _Val;
    }

    internal static unsafe NativeInterop.AssignableAie* ReturnAiePointer(NativeInterop.AssignableAie* _This)
    {
        return _This;
    }

    internal static unsafe void DestroyAyw(NativeInterop.AywRef* _This)
    {
        bfew((NativeInterop.bdj*)_This);
    }

    internal static unsafe void DestroyBba(NativeInterop.ElementPointer* _This)
    {
        // bfho receives the element pointer without a cast.
        bfho(_This);
    }

    internal static unsafe NativeInterop.AllocatorTag* ReturnBdePointer(NativeInterop.AllocatorTag* _This)
    {
        return _This;
    }

    internal static unsafe NativeInterop.aog* AssignAog(NativeInterop.aog* _This, NativeInterop.aog* _That)
    {
        bevg((NativeInterop.aoj*)_This, (NativeInterop.aoj*)_That);
        return _This;
    }

    internal static unsafe NativeInterop.Element2* ReturnKeyValuePointer(NativeInterop.Element2* _Val)
    {
        return _Val;
    }

    /// <summary>
    /// Returns the pointer held in the first word as a char pointer.
    /// </summary>
    internal static unsafe sbyte* GetWbValue(NativeInterop.WbHandle* _This)
    {
        return (sbyte*)*(long*)_This;
    }

    /// <summary>
    /// Forwards the write of _Count characters to cjuf, with _This viewed as ahk, and returns its
    /// result. WriteCharsBdiAlt does the same through cjug.
    /// </summary>
    internal static unsafe long WriteCharsBdi(NativeInterop.bdi* _This, char* _Ptr, long _Count)
    {
        return cjuf((NativeInterop.ahk*)_This, _Ptr, _Count);
    }

    internal static unsafe long WriteCharsBdiAlt(NativeInterop.bdi* _This, char* _Ptr, long _Count)
    {
        return cjug((NativeInterop.ahk*)_This, _Ptr, _Count);
    }

    /// <summary>
    /// Overwrites the slot with _Ptr and does not destroy any thread it held before;
    /// ResetRunLoopThread is the variant that does.
    /// </summary>
    internal static unsafe NativeInterop.AzzHandle* AssignRunLoopThread(NativeInterop.AzzHandle* _This, Hcp.RunLoopThread* _Ptr)
    {
        *(long*)_This = (long)_Ptr;
        return _This;
    }

    /// <summary>
    /// Stores the facet pointer into the first word, overwriting the previous value without
    /// releasing it.
    /// </summary>
    internal static unsafe NativeInterop.ahx* AssignFacetBase(NativeInterop.ahx* _This, NativeInterop._Facet_base* _Ptr)
    {
        *(long*)_This = (long)_Ptr;
        return _This;
    }

    internal static unsafe sbyte** ReturnSbytePointerPointer(sbyte** _Arg)
    {
        return _Arg;
    }

    internal static unsafe bool* ReturnBoolPointer(bool* _Arg)
    {
        return _Arg;
    }

    internal static unsafe int* ReturnIntPointer(int* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Zeroes the first 64-bit word. The tag only selects this overload.
    /// </summary>
    internal static unsafe NativeInterop.NativeBlock8Bytes91* ZeroInitBee(NativeInterop.NativeBlock8Bytes91* _This, NativeInterop._Zero_then_variadic_args_t __unnamed000)
    {
        *(long*)_This = 0;
        return _This;
    }

    internal static unsafe uint* ReturnUIntPointer(uint* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Reads neither pointer and does nothing.
    /// </summary>
    internal static unsafe void NoOpBytePointerRange(byte** _First, byte** _Last)
    {
    }

    internal static unsafe byte** ReturnBytePointerPointer(byte** _Arg)
    {
        return _Arg;
    }

    internal static unsafe sbyte** ReturnSbytePointerPointerAlt(sbyte** _Arg)
    {
        return _Arg;
    }

    internal static unsafe nt.wrapper.Engine* ReturnEnginePointer(nt.wrapper.Engine* _Val)
    {
        return _Val;
    }

    internal static unsafe NativeInterop.bbg* ReturnBbgPointer(NativeInterop.bbg* _Arg)
    {
        return _Arg;
    }

    internal static unsafe NativeInterop.EngineHandle* ReturnAntPointer(NativeInterop.EngineHandle* _Arg)
    {
        return _Arg;
    }

    internal static unsafe Hcp.EventPumpType* ReturnEventPumpTypePointer(Hcp.EventPumpType* _Arg)
    {
        return _Arg;
    }

    internal static unsafe NativeInterop.BehHandle* ReturnBehPointer(NativeInterop.BehHandle* _Arg)
    {
        return _Arg;
    }

    internal static unsafe g.su* ReturnSuPointer(g.su* _Arg)
    {
        return _Arg;
    }

    internal static unsafe NativeInterop.Element2* ReturnKeyValueRef(NativeInterop.Element2* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Stores the manager pointer. The previous value is overwritten, not released.
    /// </summary>
    internal static unsafe NativeInterop.DatabaseKeyMgrPtr* AssignCDatabaseKeyMgr(NativeInterop.DatabaseKeyMgrPtr* _This, nt.CDatabaseKeyMgr* _Ptr)
    {
        *(long*)_This = (long)_Ptr;
        return _This;
    }

    internal static unsafe void NoOpAcuRange(NativeInterop.AdvanceableWhere* _First, NativeInterop.AdvanceableWhere* _Last)
    {
    }

    internal static unsafe nt.CDatabaseService* ReturnCDatabaseServicePointer(nt.CDatabaseService* _Val)
    {
        return _Val;
    }

    internal static unsafe NativeInterop.OpaqueBlock60* ReturnBbiPointer(NativeInterop.OpaqueBlock60* _Arg)
    {
        return _Arg;
    }

    internal static unsafe NativeInterop.bek* ReturnBekPointer(NativeInterop.bek* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Copies the pointer found at _Val2 into the block's first word. _Val1 and the tag are not
    /// read. ConstructBelFromIDatabaseKeyMgr does the same with an IDatabaseKeyMgr pointer.
    /// </summary>
    internal static unsafe NativeInterop.NativeBlock8Bytes97* ConstructBelFromCDatabaseKeyMgr(NativeInterop.NativeBlock8Bytes97* _This, NativeInterop._One_then_variadic_args_t __unnamed000, NativeInterop.bek* _Val1, nt.CDatabaseKeyMgr** _Val2)
    {
        *(long*)_This = *(long*)_Val2;
        return _This;
    }

    internal static unsafe NativeInterop.BemHandle* ReturnBemPointer(NativeInterop.BemHandle* _Arg)
    {
        return _Arg;
    }

    internal static unsafe NativeInterop.NativeBlock8Bytes97* ConstructBelFromIDatabaseKeyMgr(NativeInterop.NativeBlock8Bytes97* _This, NativeInterop._One_then_variadic_args_t __unnamed000, NativeInterop.BemHandle* _Val1, nt.IDatabaseKeyMgr** _Val2)
    {
        *(long*)_This = *(long*)_Val2;
        return _This;
    }

    internal static unsafe absl.Notification* ReturnNotificationPointer(absl.Notification* _Val)
    {
        return _Val;
    }

    internal static unsafe nt.wrapper.oa.__l2.azg* ReturnAzgPointer(nt.wrapper.oa.__l2.azg* _Arg)
    {
        return _Arg;
    }

    internal static unsafe nt.OpaqueBlock80A* ReturnBbjPointer(nt.OpaqueBlock80A* _Val)
    {
        return _Val;
    }

    internal static unsafe NativeInterop.Element2* ReturnKeyValueArg(NativeInterop.Element2* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Forwards to bfll with a fixed 0 as the second argument; the avv tag is not passed on.
    /// </summary>
    internal static unsafe void SetFmtValueFromKeyValue(Hcp.fmt.Value* result_vaules, NativeInterop.avv __unnamed001, NativeInterop.Element2* _Keyval)
    {
        bfll(result_vaules, 0, _Keyval);
    }

    internal static unsafe nt.core.GenericStorageService* ReturnGenericStorageServicePointer(nt.core.GenericStorageService* _Val)
    {
        return _Val;
    }

    internal static unsafe NativeInterop.OpaqueBlock124* ReturnBbkPointer(NativeInterop.OpaqueBlock124* _Arg)
    {
        return _Arg;
    }

    internal static unsafe nt.core.MiscStorageService* ReturnMiscStorageServicePointer(nt.core.MiscStorageService* _Val)
    {
        return _Val;
    }

    internal static unsafe NativeInterop.bbm* ReturnBbmPointer(NativeInterop.bbm* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Identity pass-through, like the other Return* helpers that close out this class.
    /// </summary>
    internal static unsafe nt.wrapper.nl.__l2.azj* ReturnAzjPointer(nt.wrapper.nl.__l2.azj* _Arg)
    {
        return _Arg;
    }

    internal static unsafe nt.wrapper.nl.__l2.azl* ReturnAzlPointer(nt.wrapper.nl.__l2.azl* _Arg)
    {
        return _Arg;
    }

    internal static unsafe nt.wrapper.nl.__l2.azm* ReturnAzmPointer(nt.wrapper.nl.__l2.azm* _Arg)
    {
        return _Arg;
    }
}
