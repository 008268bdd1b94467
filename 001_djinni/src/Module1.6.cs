/*
 * Provides pointer-level helpers for native objects, and most of them read or write the first 8
 * bytes of an opaque struct as a stored pointer or value. Identity forwarders and validity checks
 * that return true pass handles through unchanged. Guard release helpers free an owned block of a
 * fixed byte size, but only when the stored pointer is nonzero. Two node families share one memory
 * scheme: a count is checked against a limit and multiplied by 80 to get bytes, allocated by size
 * tier, and later freed with the same count times 80. Two thread checks keep state in static
 * fields between calls, and the remaining helpers cover flag arithmetic, digit parsing, error and
 * chrono value access, and fixed-level logging.
 */
using System.Runtime.InteropServices;

internal partial class Module1
{
    /// <summary>
    /// Reinterprets the holder's first 8 bytes as the callback pointer without a null check, so a
    /// zero word yields a null pointer.
    /// </summary>
    internal static unsafe nt.wrapper.ISetMiscCallback* ReadStoredCallbackPointer(NativeInterop.ank* holder)
    {
        return (nt.wrapper.ISetMiscCallback*)(*(long*)holder);
    }

    /// <summary>
    /// Returns the pointer as given without dereferencing it, so null passes through; the other
    /// Forward helpers in this class follow the same pattern.
    /// </summary>
    internal static unsafe nt.wrapper.nz.__l2.cnf* ForwardNzHandle(nt.wrapper.nz.__l2.cnf* _Arg)
    {
        return _Arg;
    }

    internal static unsafe nt.wrapper.og.__l2.cnh* ForwardOgHandle(nt.wrapper.og.__l2.cnh* _Arg)
    {
        return _Arg;
    }

    internal static unsafe NativeInterop.bib* ForwardBibPointer(NativeInterop.bib* _Arg)
    {
        return _Arg;
    }

    internal static unsafe nt.wrapper.ni.__l2.cng* ForwardNiHandle(nt.wrapper.ni.__l2.cng* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Reports true for any argument, null included, without reading the handle.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsNzHandleValid(nt.wrapper.nz.__l2.cnf* _Arg)
    {
        return true;
    }

    /// <summary>
    /// The guard's first word is the owned pointer; a zero word means nothing is owned and delete
    /// is skipped. Otherwise 104 is passed to delete as the block size. The guard's word is left
    /// unchanged after the call.
    /// </summary>
    internal static unsafe void ReleaseQxGuard(NativeInterop.qx.__l2._Guard_type* guard)
    {
        if (*(long*)guard != 0L)
        {
            delete((void*)(*(long*)guard), 104UL);
        }
    }

    internal static unsafe nt.wrapper.nk.__l2.cni* ForwardNkHandle(nt.wrapper.nk.__l2.cni* _Arg)
    {
        return _Arg;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsOgHandleValid(nt.wrapper.og.__l2.cnh* _Arg)
    {
        return true;
    }

    /// <summary>
    /// Same pattern as ReleaseQxGuard, but this guard type's block is 136 bytes.
    /// </summary>
    internal static unsafe void ReleaseRgGuard(NativeInterop.rg.__l2._Guard_type* guard)
    {
        if (*(long*)guard != 0L)
        {
            delete((void*)(*(long*)guard), 136UL);
        }
    }

    /// <summary>
    /// Ignores both the allocator and the placement address and returns null.
    /// </summary>
    internal static unsafe NativeInterop.RawBlock* MakeNullCnzResult(NativeInterop.cnz* allocator, void* _Where)
    {
        return null;
    }

    internal static unsafe NativeInterop.RawBlock* MakeNullCnyResult(NativeInterop.cny* allocator, void* _Where)
    {
        return null;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool CheckStableThreadId()
    {
        // The result of cjwq is compared against the static ulb, which keeps its value between
        // calls.
        uint threadId = cjwq();
        // A zero ulb means nothing is recorded yet, so the first call stores the current value and
        // succeeds. Example: the first call sees 1234 and records it; a later call with 1234
        // returns true, and one with 5678 returns false. If cjwq returns 0, ulb stays 0 and the
        // next call records again.
        if (ulb == 0U)
        {
            ulb = threadId;
            return true;
        }
        return ulb == threadId;
    }

    internal static unsafe void DestroyCoaNode(NativeInterop.coa* node)
    {
        // Casts the coa node to cod and passes it to blak, the same routine DestroyCodNode uses.
        blak((NativeInterop.cod*)node);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsCocNull(NativeInterop.OpaqueBlock119* _Left, void* unused)
    {
        // True when the first 8 bytes of _Left are zero; the second parameter is never read.
        return (byte)((*(long*)_Left == 0L) ? 1 : 0) != 0;
    }

    internal static unsafe nt.wrapper.og.__l2.cnh* ForwardOgValue(nt.wrapper.og.__l2.cnh* _Val)
    {
        return _Val;
    }

    internal static unsafe void ResetOgHandle(nt.wrapper.og.__l2.cnh* _Obj)
    {
        // Delegates the whole reset to bkws; nothing else is touched here.
        bkws(_Obj);
    }

    internal static unsafe void ReleaseRfGuard(NativeInterop.rf.__l2._Guard_type* guard)
    {
        if (*(long*)guard != 0L)
        {
            delete((void*)(*(long*)guard), 136UL);
        }
    }

    internal static unsafe nt.wrapper.nz.__l2.cnf* ForwardNzValue(nt.wrapper.nz.__l2.cnf* _Val)
    {
        return _Val;
    }

    /// <summary>
    /// Delegates the reset of the nz handle to bkwl.
    /// </summary>
    internal static unsafe void ResetNzHandle(nt.wrapper.nz.__l2.cnf* _Obj)
    {
        bkwl(_Obj);
    }

    internal static unsafe void ReleaseQwGuard(NativeInterop.qw.__l2._Guard_type* guard)
    {
        if (*(long*)guard != 0L)
        {
            delete((void*)(*(long*)guard), 104UL);
        }
    }

    internal static unsafe void DestroyCodNode(NativeInterop.cod* node)
    {
        blak(node);
    }

    internal static unsafe void DestroyCocNode(NativeInterop.OpaqueBlock119* node)
    {
        // The OpaqueBlock119 node is handed to blan under its coe view; this is the same block
        // that IsCocNull tests for a zero first word.
        blan((NativeInterop.coe*)node);
    }

    /// <summary>
    /// Reads the stored API pointer out of the holder's first word, in the same way as
    /// ReadStoredCallbackPointer.
    /// </summary>
    internal static unsafe nt.caller.IMiscStorageApi* ReadMiscStorageApi(NativeInterop.coe* holder)
    {
        return (nt.caller.IMiscStorageApi*)(*(long*)holder);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AreCofEqual(NativeInterop.NativeBlock8_15* left, NativeInterop.NativeBlock8_15* _Right)
    {
        // Compares only the first 8 bytes of each block, so two blocks are equal when they hold
        // the same stored pointer, whatever follows.
        return (byte)((*(long*)left == *(long*)_Right) ? 1 : 0) != 0;
    }

    /// <summary>
    /// Copies source's first word into target and returns target so calls can be chained.
    /// </summary>
    internal static unsafe NativeInterop.coh* CopyCogToCoh(NativeInterop.cog* source, NativeInterop.coh* target)
    {
        *(long*)target = *(long*)source;
        return target;
    }

    /// <summary>
    /// Stores the node address as target's first word; the list argument is accepted but not read.
    /// </summary>
    internal static unsafe NativeInterop.coh* AssignCohFromCol(NativeInterop.coh* target, NativeInterop.col* node, NativeInterop.com* list)
    {
        *(long*)target = (long)node;
        return target;
    }

    internal static unsafe NativeInterop.NativeBlock8_15* AssignCofFromCol(NativeInterop.NativeBlock8_15* target, NativeInterop.col* node, NativeInterop.com* list)
    {
        *(long*)target = (long)node;
        return target;
    }

    internal static unsafe nt.wrapper.og.__l2.cnh* ForwardOgTwo(nt.wrapper.og.__l2.cnh* _Arg)
    {
        return _Arg;
    }

    internal static unsafe nt.wrapper.nz.__l2.cnf* ForwardNzTwo(nt.wrapper.nz.__l2.cnf* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Same as AssignCohFromCol: the node address becomes target's first word and _Plist is
    /// ignored.
    /// </summary>
    internal static unsafe NativeInterop.coo* AssignCooFromNode(NativeInterop.coo* target, NativeInterop.col* _Pnode, NativeInterop.com* _Plist)
    {
        *(long*)target = (long)_Pnode;
        return target;
    }

    /// <summary>
    /// Reinterprets the pointer only; no bytes are read or moved.
    /// </summary>
    internal static unsafe NativeInterop.com* CastCogToCom(NativeInterop.cog* source)
    {
        return (NativeInterop.com*)source;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsNiHandleValid(nt.wrapper.ni.__l2.cng* _Arg)
    {
        return true;
    }

    /// <summary>
    /// Same guard pattern, with a 72-byte block.
    /// </summary>
    internal static unsafe void ReleaseOvGuard(NativeInterop.ov.__l2._Guard_type* guard)
    {
        if (*(long*)guard != 0L)
        {
            delete((void*)(*(long*)guard), 72UL);
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsNkHandleValid(nt.wrapper.nk.__l2.cni* _Arg)
    {
        return true;
    }

    internal static unsafe void ReleaseOxGuard(NativeInterop.ox.__l2._Guard_type* guard)
    {
        if (*(long*)guard != 0L)
        {
            delete((void*)(*(long*)guard), 104UL);
        }
    }

    /// <summary>
    /// Identity forwarder for the block that IsCocNull and DestroyCocNode operate on.
    /// </summary>
    internal static unsafe NativeInterop.OpaqueBlock119* ForwardCoc(NativeInterop.OpaqueBlock119* _Arg)
    {
        return _Arg;
    }

    internal static unsafe NativeInterop.com* ForwardCom(NativeInterop.com* _Val)
    {
        return _Val;
    }

    /// <summary>
    /// Returns null whatever allocator or placement address is given.
    /// </summary>
    internal static unsafe NativeInterop.TreeSlot* MakeNullCoqResult(NativeInterop.coq* allocator, void* _Where)
    {
        return null;
    }

    internal static unsafe NativeInterop.cov* MakeNullCopResult(NativeInterop.cop* allocator, void* _Where)
    {
        return null;
    }

    internal static unsafe NativeInterop.com* ReinterpretCogAsComPointer(NativeInterop.cog* source)
    {
        return (NativeInterop.com*)source;
    }

    internal static unsafe NativeInterop.cot* ReinterpretCogAsCot(NativeInterop.cog* source)
    {
        return (NativeInterop.cot*)source;
    }

    /// <summary>
    /// Reinterprets coy as Element2 at the same address, so the Element2 view starts at coy's first
    /// byte.
    /// </summary>
    internal static unsafe NativeInterop.Element2* ReinterpretCoyAsUi(NativeInterop.coy* _Val)
    {
        return (NativeInterop.Element2*)_Val;
    }

    internal static unsafe NativeInterop.coy* ForwardCoy(NativeInterop.coy* _Val)
    {
        return _Val;
    }

    /// <summary>
    /// The allocator argument is unused; construction is delegated to bldn with the tag and both
    /// argument pointers.
    /// </summary>
    internal static unsafe void ConstructCoyInPlace(NativeInterop.cot* allocator, NativeInterop.coy* _Ptr, NativeInterop.piecewise_construct_t* tag, NativeInterop.BpcHandle* first, NativeInterop.ConstructArgs* second)
    {
        bldn(_Ptr, tag, first, second);
    }

    /// <summary>
    /// Copies the pointer stored in source's slot into _Obj's slot, so both slots then refer to the
    /// same col node.
    /// </summary>
    internal static unsafe void CopyColPointer(NativeInterop.col** _Obj, NativeInterop.col** source)
    {
        *(long*)_Obj = *(long*)source;
    }

    internal static unsafe NativeInterop.col** ForwardColPointerRef(NativeInterop.col** _Arg)
    {
        return _Arg;
    }

    internal static unsafe NativeInterop.col** ForwardColHandleSlot(NativeInterop.col** _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Swaps in the new value and returns the previous one. Example: if *_Val held node A and
    /// *_New_val held B, afterwards *_Val holds B and A is returned, while *_New_val is unchanged.
    /// </summary>
    internal static unsafe NativeInterop.col* ExchangeColPointer(NativeInterop.col** _Val, void** _New_val)
    {
        // The old value has to be captured before the write below, or it would be lost.
        long ptr = *(long*)_Val;
        *(long*)_Val = *(long*)_New_val;
        return (NativeInterop.col*)ptr;
    }

    /// <summary>
    /// Does nothing; the slot keeps its current value.
    /// </summary>
    internal static unsafe void NoOpColRelease(NativeInterop.col** _Obj)
    {
    }

    /// <summary>
    /// The allocator is unused; the element is passed to bleg with a flag of 0.
    /// </summary>
    internal static unsafe void DestroyCoyStorage(NativeInterop.cot* allocator, NativeInterop.coy* _Ptr)
    {
        bleg(_Ptr, 0U);
    }

    internal static unsafe nt.wrapper.nk.__l2.cni* ForwardNkValue(nt.wrapper.nk.__l2.cni* _Val)
    {
        return _Val;
    }

    /// <summary>
    /// Dereferences _Arg1 and passes the int value, not the pointer, to bkwt along with the text.
    /// </summary>
    internal static unsafe void InvokeNkWithInt(nt.wrapper.nk.__l2.cni* _Obj, int* _Arg1, NativeInterop.Element2* text)
    {
        bkwt(_Obj, *_Arg1, text);
    }

    internal static unsafe void ReleaseOyGuard(NativeInterop.oy.__l2._Guard_type* guard)
    {
        if (*(long*)guard != 0L)
        {
            delete((void*)(*(long*)guard), 104UL);
        }
    }

    internal static unsafe nt.wrapper.ni.__l2.cng* ForwardNiValue(nt.wrapper.ni.__l2.cng* _Val)
    {
        return _Val;
    }

    /// <summary>
    /// Like InvokeNkWithInt: the int is read out of _Arg1 before both Element2 pointers are handed
    /// to bkwm.
    /// </summary>
    internal static unsafe void InvokeNiWithTwoUi(nt.wrapper.ni.__l2.cng* _Obj, int* _Arg1, NativeInterop.Element2* first, NativeInterop.Element2* second)
    {
        bkwm(_Obj, *_Arg1, first, second);
    }

    internal static unsafe void ReleaseOwGuard(NativeInterop.ow.__l2._Guard_type* guard)
    {
        if (*(long*)guard != 0L)
        {
            delete((void*)(*(long*)guard), 72UL);
        }
    }

    internal static unsafe NativeInterop.com* ForwardComValue(NativeInterop.com* _Val)
    {
        return _Val;
    }

    internal static unsafe NativeInterop.cot* ReinterpretCpbAsCot(NativeInterop.NativeBlock16Bytes40* source)
    {
        return (NativeInterop.cot*)source;
    }

    internal static unsafe NativeInterop.BwpHandle* ReinterpretCogAsBwp(NativeInterop.cog* source)
    {
        return (NativeInterop.BwpHandle*)source;
    }

    /// <summary>
    /// Reinterprets the storage as cot and passes it to blea. The returned pointer is written into
    /// the storage's first word, replacing what was there before.
    /// </summary>
    internal static unsafe void InitializeCogStorage(NativeInterop.cog* storage)
    {
        *(long*)storage = (long)blea((NativeInterop.cot*)storage);
    }

    /// <summary>
    /// Returns the same limit that AllocateColBlock enforces; the storage argument is ignored.
    /// </summary>
    internal static unsafe ulong GetMaxCogCount(NativeInterop.cog* storage)
    {
        return 0x333333333333333UL;
    }

    internal static unsafe NativeInterop.cov* ForwardCov(NativeInterop.cov* value)
    {
        return value;
    }

    internal static unsafe NativeInterop.col** ForwardColSlot(NativeInterop.col** _Val)
    {
        return _Val;
    }

    internal static unsafe NativeInterop.col** ForwardColRef(NativeInterop.col** _Arg)
    {
        return _Arg;
    }

    internal static unsafe NativeInterop.col** AssignColLocation(NativeInterop.col** _Location, NativeInterop.col** source)
    {
        *(long*)_Location = *(long*)source;
        return _Location;
    }

    internal static unsafe void DestroyCoyLocation(NativeInterop.coy* _Location)
    {
        bleg(_Location, 0U);
    }

    internal static unsafe nt.wrapper.nk.__l2.cni* ForwardNkReference(nt.wrapper.nk.__l2.cni* _Arg)
    {
        return _Arg;
    }

    internal static unsafe nt.wrapper.ni.__l2.cng* ForwardNiReference(nt.wrapper.ni.__l2.cng* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Frees exactly one element by passing 80 bytes to bctc, which is the size AllocateColBlock
    /// computes for a count of 1.
    /// </summary>
    internal static unsafe void FreeColBlock80(NativeInterop.cot* _Al, NativeInterop.col* _Ptr)
    {
        bctc((void*)_Ptr, 80UL);
    }

    internal static unsafe NativeInterop.BwpHandle* ReinterpretCpaAsBwp(NativeInterop.cpa* source)
    {
        return (NativeInterop.BwpHandle*)source;
    }

    /// <summary>
    /// The same element-count limit, with the allocator parameter ignored.
    /// </summary>
    internal static unsafe ulong GetMaxColCount(NativeInterop.cot* _unnamed_parameter1)
    {
        return 0x333333333333333UL;
    }

    /// <summary>
    /// The size given to bctc is recomputed as _Count times 80. The count must therefore be the one
    /// used when the block was allocated, or the sizes will differ.
    /// </summary>
    internal static unsafe void FreeColBlockCounted(NativeInterop.cot* allocator, NativeInterop.col* _Ptr, ulong _Count)
    {
        bctc((void*)_Ptr, _Count * 80UL);
    }

    internal static unsafe NativeInterop.cot* ReinterpretCogAsCotHandle(NativeInterop.cog* source)
    {
        return (NativeInterop.cot*)source;
    }

    internal static unsafe NativeInterop.col* ExchangeColPointerValue(NativeInterop.col** _Val, NativeInterop.col** _New_val)
    {
        long ptr = *(long*)_Val;
        *(long*)_Val = *(long*)_New_val;
        return (NativeInterop.col*)ptr;
    }

    internal static unsafe void CopyColPointerValue(NativeInterop.col** _Obj, NativeInterop.col** source)
    {
        *(long*)_Obj = *(long*)source;
    }

    internal static unsafe NativeInterop.cot* ReinterpretCpbAsCotAlt(NativeInterop.NativeBlock16Bytes40* source)
    {
        return (NativeInterop.cot*)source;
    }

    internal static unsafe void FreeColBlockAlt(NativeInterop.cot* _Al, NativeInterop.col* _Ptr, ulong _Count)
    {
        bctc((void*)_Ptr, _Count * 80UL);
    }

    /// <summary>
    /// Converts an element count into a block of 80 bytes per element, using the shared limit and a
    /// size tier to choose the allocator.
    /// </summary>
    internal static unsafe NativeInterop.col* AllocateColBlock(NativeInterop.cot* allocator, ulong _Count)
    {
        // The limit is checked before the multiplication. 0x333333333333333 is (2^60 − 1) / 5, so
        // times 80 it gives 2^64 − 16, which still fits in a ulong; the next count up would wrap.
        // Larger counts lead to a call to bcec.
        if (_Count > 0x333333333333333UL)
        {
            bcec();
        }
        // Example: count 3 gives 240 bytes, count 51 gives 4080, and count 52 gives 4160.
        ulong num = _Count * 80UL;
        void* ptr;
        // A zero count gives 0 bytes and returns null without calling either allocator.
        if (num == 0UL)
        {
            ptr = null;
        }
        else if (num >= 4096UL)
        {
            // Requests of 4096 bytes or more go to bcwt, such as 4160 bytes for 52 elements;
            // smaller ones such as 4080 bytes for 51 elements go to @new.
            ptr = bcwt(num);
        }
        else
        {
            ptr = @new(num);
        }
        return (NativeInterop.col*)ptr;
    }

    internal static unsafe NativeInterop.cot* ForwardCot(NativeInterop.cot* allocator)
    {
        return allocator;
    }

    internal static unsafe NativeInterop.col** AssignColLocationAlt(NativeInterop.col** _Location, NativeInterop.col** source)
    {
        *(long*)_Location = *(long*)source;
        return _Location;
    }

    /// <summary>
    /// Placement form: returns _Where unchanged and ignores size and tag, so no memory is
    /// allocated.
    /// </summary>
    internal static unsafe void* PlacementNew(ulong size, void* _Where, cm.__clr_placement_new_t tag)
    {
        return _Where;
    }

    /// <summary>
    /// Casts the ob handle to atk and hands it to bdwi.
    /// </summary>
    internal static unsafe void DestroyObAtkObject(nt.wrapper.ob.__l2.cpq* handle)
    {
        bdwi((NativeInterop.atk*)handle);
    }

    internal static unsafe nt.wrapper.IStartUpdateCallback* ReadStartUpdateCallback(NativeInterop.anr* holder)
    {
        return (nt.wrapper.IStartUpdateCallback*)(*(long*)holder);
    }

    /// <summary>
    /// Reads the service pointer from the holder's first word; a zero word gives null.
    /// </summary>
    internal static unsafe nt.wrapper.UpdateService* ReadUpdateService(NativeInterop.bbu* holder)
    {
        return (nt.wrapper.UpdateService*)(*(long*)holder);
    }

    /// <summary>
    /// Assigns one Element2 to another and returns the target for chaining.
    /// </summary>
    internal static unsafe NativeInterop.Element2* AssignUiFromUi(NativeInterop.Element2* target, NativeInterop.Element2* _Right)
    {
        // Self-assignment returns at once, so bcjn never runs on an object that bcjo is about to
        // read as the source.
        if ((nint)target == (nint)_Right)
        {
            return target;
        }
        // bcjn runs on the target first, and only then is bcjo given the target and _Right.
        bcjn(target);
        bcjo(target, _Right);
        return target;
    }

    internal static unsafe nt.wrapper.oi.__l2.cpo* ForwardOiHandle(nt.wrapper.oi.__l2.cpo* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Writes first into slot 0 and second into slot 1 of result_vaules through bgdi; the avx
    /// argument is passed by value and never read.
    /// </summary>
    internal static unsafe void FillResultValues(Hcp.fmt.Value* result_vaules, NativeInterop.avx unused, NativeInterop.Element2* first, NativeInterop.Element2* second)
    {
        bgdi(result_vaules, 0, first);
        bgdi(result_vaules, 1, second);
    }

    internal static unsafe NativeInterop.bid* ForwardBid(NativeInterop.bid* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Does nothing with either argument.
    /// </summary>
    internal static unsafe void NoOpWoPair(NativeInterop.AllocatorBase2* _Left, NativeInterop.AllocatorBase2* _Right)
    {
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsOiHandleValid(nt.wrapper.oi.__l2.cpo* _Arg)
    {
        return true;
    }

    internal static unsafe nt.ReqParam* ForwardReqParam(nt.ReqParam* _Arg)
    {
        return _Arg;
    }

    internal static unsafe nt.wrapper.ob.__l2.cpq* ForwardObHandle(nt.wrapper.ob.__l2.cpq* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// blgw always runs on the node. The 48-byte delete follows only when _Dealloc is true, so a
    /// false flag leaves the node's storage allocated.
    /// </summary>
    internal static unsafe void DeleteCqhIfOwned(NativeInterop.cqh* node, [MarshalAs(UnmanagedType.U1)] bool _Dealloc)
    {
        blgw(node);
        if (_Dealloc)
        {
            delete((void*)node, 48UL);
        }
    }

    /// <summary>
    /// Same scheme as CheckStableThreadId but with its own static uwz, so the two checks record
    /// their first values independently of each other.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool CheckStableThreadIdSecond()
    {
        uint threadId = cjwq();
        if (uwz == 0U)
        {
            uwz = threadId;
            return true;
        }
        return uwz == threadId;
    }

    internal static unsafe void DestroyCqiNode(NativeInterop.ListStateHandle* node)
    {
        blia((NativeInterop.cqm*)node);
    }

    /// <summary>
    /// Like DeleteCqhIfOwned but driven by a flag word in which only bit 0 matters. Flags 1 or 3
    /// delete the 48-byte node, while flags 0 or 2 do not. The node address is returned in both
    /// cases.
    /// </summary>
    internal static unsafe void* ReleaseCqhWithFlags(NativeInterop.cqh* node, uint flags)
    {
        blgw(node);
        if ((flags & 1U) != 0U)
        {
            delete((void*)node, 48UL);
        }
        return node;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsCqkNull(NativeInterop.OpaqueBlock121* _Left, void* unused)
    {
        // True when the block's first word is zero; the second parameter is not read.
        return (byte)((*(long*)_Left == 0L) ? 1 : 0) != 0;
    }

    internal static unsafe nt.wrapper.oi.__l2.cpo* ForwardOiValue(nt.wrapper.oi.__l2.cpo* _Val)
    {
        return _Val;
    }

    internal static unsafe void ResetOiHandle(nt.wrapper.oi.__l2.cpo* _Obj)
    {
        // Delegates the reset of the oi handle to bley.
        bley(_Obj);
    }

    internal static unsafe nt.wrapper.oi.__l2.cpo* ForwardOiReference(nt.wrapper.oi.__l2.cpo* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void DestroyCqmNode(NativeInterop.cqm* node)
    {
        blia(node);
    }

    internal static unsafe void DestroyCqkNode(NativeInterop.OpaqueBlock121* node)
    {
        // The OpaqueBlock121 node is destroyed through its cqn view by blie, which mirrors how
        // DestroyCocNode treats OpaqueBlock119.
        blie((NativeInterop.cqn*)node);
    }

    internal static unsafe nt.caller.IRequestAPI* ReadRequestApi(NativeInterop.cqn* holder)
    {
        // Reads the request API pointer from the holder's first word.
        return (nt.caller.IRequestAPI*)(*(long*)holder);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AreCqoEqual(NativeInterop.NativeBlock8_18* left, NativeInterop.NativeBlock8_18* _Right)
    {
        // Equality depends on the first 8 bytes only, as in AreCofEqual.
        return (byte)((*(long*)left == *(long*)_Right) ? 1 : 0) != 0;
    }

    internal static unsafe NativeInterop.cqq* CopyCqpToCqq(NativeInterop.cqp* source, NativeInterop.cqq* target)
    {
        *(long*)target = *(long*)source;
        return target;
    }

    /// <summary>
    /// Stores the node address in target; the cqv list argument is not read.
    /// </summary>
    internal static unsafe NativeInterop.cqq* AssignCqqFromCqu(NativeInterop.cqq* target, NativeInterop.cqu* node, NativeInterop.cqv* list)
    {
        *(long*)target = (long)node;
        return target;
    }

    internal static unsafe NativeInterop.NativeBlock8_18* AssignCqoFromCqu(NativeInterop.NativeBlock8_18* target, NativeInterop.cqu* node, NativeInterop.cqv* list)
    {
        *(long*)target = (long)node;
        return target;
    }

    internal static unsafe nt.wrapper.oi.__l2.cpo* ForwardOiPointer(nt.wrapper.oi.__l2.cpo* _Arg)
    {
        return _Arg;
    }

    internal static unsafe NativeInterop.ListStateHandle* ForwardCqi(NativeInterop.ListStateHandle* _Arg)
    {
        return _Arg;
    }

    internal static unsafe NativeInterop.cqx* AssignCqxFromNode(NativeInterop.cqx* target, NativeInterop.cqu* _Pnode, NativeInterop.cqv* _Plist)
    {
        *(long*)target = (long)_Pnode;
        return target;
    }

    /// <summary>
    /// Reinterpretation only; the address is unchanged.
    /// </summary>
    internal static unsafe NativeInterop.cqv* CastCqpToCqv(NativeInterop.cqp* source)
    {
        return (NativeInterop.cqv*)source;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsObHandleValid(nt.wrapper.ob.__l2.cpq* _Arg)
    {
        return true;
    }

    internal static unsafe NativeInterop.OpaqueBlock121* ForwardCqk(NativeInterop.OpaqueBlock121* _Arg)
    {
        return _Arg;
    }

    internal static unsafe NativeInterop.cqv* ForwardCqv(NativeInterop.cqv* _Val)
    {
        return _Val;
    }

    internal static unsafe NativeInterop.cqv* ReinterpretCqpAsCqv(NativeInterop.cqp* source)
    {
        return (NativeInterop.cqv*)source;
    }

    internal static unsafe NativeInterop.crb* ReinterpretCqpAsCrb(NativeInterop.cqp* source)
    {
        return (NativeInterop.crb*)source;
    }

    internal static unsafe NativeInterop.crd* ForwardCrd(NativeInterop.crd* value)
    {
        return value;
    }

    internal static unsafe NativeInterop.Element2* ReinterpretCrgAsUi(NativeInterop.crg* _Val)
    {
        return (NativeInterop.Element2*)_Val;
    }

    internal static unsafe NativeInterop.crg* ForwardCrg(NativeInterop.crg* _Val)
    {
        return _Val;
    }

    /// <summary>
    /// The allocator is unused; bldn's counterpart for this family, blkn, builds the element.
    /// </summary>
    internal static unsafe void ConstructCrgInPlace(NativeInterop.crb* allocator, NativeInterop.crg* _Ptr, NativeInterop.piecewise_construct_t* tag, NativeInterop.BpcHandle* first, NativeInterop.ConstructArgs* second)
    {
        blkn(_Ptr, tag, first, second);
    }

    internal static unsafe void CopyCquPointer(NativeInterop.cqu** _Obj, NativeInterop.cqu** source)
    {
        *(long*)_Obj = *(long*)source;
    }

    internal static unsafe NativeInterop.cqu** ForwardCquSlot(NativeInterop.cqu** _Arg)
    {
        return _Arg;
    }

    internal static unsafe NativeInterop.cqu** ForwardCquReference(NativeInterop.cqu** _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Same exchange as ExchangeColPointer: returns the old cqu pointer and leaves *_New_val
    /// untouched.
    /// </summary>
    internal static unsafe NativeInterop.cqu* ExchangeCquPointer(NativeInterop.cqu** _Val, void** _New_val)
    {
        long ptr = *(long*)_Val;
        *(long*)_Val = *(long*)_New_val;
        return (NativeInterop.cqu*)ptr;
    }

    internal static unsafe void NoOpCquRelease(NativeInterop.cqu** _Obj)
    {
    }

    /// <summary>
    /// Passes the element to blle with a flag of 0; the allocator is ignored.
    /// </summary>
    internal static unsafe void DestroyCrgStorage(NativeInterop.crb* allocator, NativeInterop.crg* _Ptr)
    {
        blle(_Ptr, 0U);
    }

    internal static unsafe nt.wrapper.ob.__l2.cpq* ForwardObValue(nt.wrapper.ob.__l2.cpq* _Val)
    {
        return _Val;
    }

    internal static unsafe nt.wrapper.ob.__l2.cpq* ForwardObReference(nt.wrapper.ob.__l2.cpq* _Arg)
    {
        return _Arg;
    }

    internal static unsafe NativeInterop.cqv* ForwardCqvValue(NativeInterop.cqv* _Val)
    {
        return _Val;
    }

    internal static unsafe NativeInterop.crb* ReinterpretCrjAsCrb(NativeInterop.NativeBlock16Bytes43* source)
    {
        return (NativeInterop.crb*)source;
    }

    internal static unsafe NativeInterop.BwpHandle* ReinterpretCqpAsBwp(NativeInterop.cqp* source)
    {
        return (NativeInterop.BwpHandle*)source;
    }

    /// <summary>
    /// Same as InitializeCogStorage, but through the crb view and blky.
    /// </summary>
    internal static unsafe void InitializeCqpStorage(NativeInterop.cqp* storage)
    {
        *(long*)storage = (long)blky((NativeInterop.crb*)storage);
    }

    /// <summary>
    /// The same 80-byte-element limit used by AllocateCquBlock; the storage is not read.
    /// </summary>
    internal static unsafe ulong GetMaxCqpCount(NativeInterop.cqp* storage)
    {
        return 0x333333333333333UL;
    }

    internal static unsafe NativeInterop.cqu** ForwardCquHandle(NativeInterop.cqu** _Val)
    {
        return _Val;
    }

    internal static unsafe NativeInterop.cqu** ForwardCquPointerRef(NativeInterop.cqu** _Arg)
    {
        return _Arg;
    }

    internal static unsafe NativeInterop.cqu** AssignCquLocation(NativeInterop.cqu** _Location, NativeInterop.cqu** source)
    {
        *(long*)_Location = *(long*)source;
        return _Location;
    }

    internal static unsafe void DestroyCrgLocation(NativeInterop.crg* _Location)
    {
        blle(_Location, 0U);
    }

    internal static unsafe nt.wrapper.ob.__l2.cpq* ForwardObPointer(nt.wrapper.ob.__l2.cpq* _Arg)
    {
        return _Arg;
    }

    internal static unsafe nt.wrapper.ob.__l2.cpq* ForwardObSlot(nt.wrapper.ob.__l2.cpq* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Frees a single 80-byte element, matching a count-1 allocation from AllocateCquBlock.
    /// </summary>
    internal static unsafe void FreeCquBlock80(NativeInterop.crb* _Al, NativeInterop.cqu* _Ptr)
    {
        bctc((void*)_Ptr, 80UL);
    }

    internal static unsafe NativeInterop.BwpHandle* ReinterpretCriAsBwp(NativeInterop.cri* source)
    {
        return (NativeInterop.BwpHandle*)source;
    }

    internal static unsafe ulong GetMaxCquCount(NativeInterop.crb* _unnamed_parameter1)
    {
        return 0x333333333333333UL;
    }

    /// <summary>
    /// Recomputes the byte size as _Count times 80, so the count must match the one used to
    /// allocate the pointer.
    /// </summary>
    internal static unsafe void FreeCquBlockCounted(NativeInterop.crb* allocator, NativeInterop.cqu* _Ptr, ulong _Count)
    {
        bctc((void*)_Ptr, _Count * 80UL);
    }

    internal static unsafe NativeInterop.crb* ReinterpretCqpAsCrbHandle(NativeInterop.cqp* source)
    {
        return (NativeInterop.crb*)source;
    }

    internal static unsafe NativeInterop.cqu* ExchangeCquPointerValue(NativeInterop.cqu** _Val, NativeInterop.cqu** _New_val)
    {
        long ptr = *(long*)_Val;
        *(long*)_Val = *(long*)_New_val;
        return (NativeInterop.cqu*)ptr;
    }

    internal static unsafe void CopyCquPointerValue(NativeInterop.cqu** _Obj, NativeInterop.cqu** source)
    {
        *(long*)_Obj = *(long*)source;
    }

    internal static unsafe NativeInterop.crb* ReinterpretCrjAsCrbHandle(NativeInterop.NativeBlock16Bytes43* source)
    {
        return (NativeInterop.crb*)source;
    }

    internal static unsafe void FreeCquBlockAlt(NativeInterop.crb* _Al, NativeInterop.cqu* _Ptr, ulong _Count)
    {
        bctc((void*)_Ptr, _Count * 80UL);
    }

    /// <summary>
    /// Mirrors AllocateColBlock for cqu elements, with the same limit, the same 80-byte size and
    /// the same 4096-byte tier switch.
    /// </summary>
    internal static unsafe NativeInterop.cqu* AllocateCquBlock(NativeInterop.crb* allocator, ulong _Count)
    {
        // The check comes before the multiplication, so that _Count times 80 stays within 64 bits.
        if (_Count > 0x333333333333333UL)
        {
            bcec();
        }
        ulong num = _Count * 80UL;
        void* ptr;
        // Zero elements give a null result with no allocation.
        if (num == 0UL)
        {
            ptr = null;
        }
        else if (num >= 4096UL)
        {
            ptr = bcwt(num);
        }
        else
        {
            ptr = @new(num);
        }
        return (NativeInterop.cqu*)ptr;
    }

    internal static unsafe NativeInterop.crb* ForwardCrb(NativeInterop.crb* allocator)
    {
        return allocator;
    }

    internal static unsafe NativeInterop.cqu** AssignCquLocationAlt(NativeInterop.cqu** _Location, NativeInterop.cqu** source)
    {
        *(long*)_Location = *(long*)source;
        return _Location;
    }

    /// <summary>
    /// Returns the given address unchanged; size and tag are ignored.
    /// </summary>
    internal static unsafe void* PlacementNew(ulong size, void* _Where, dk.__clr_placement_new_t tag)
    {
        return _Where;
    }

    /// <summary>
    /// Placement delete counterpart to PlacementNew; it frees nothing.
    /// </summary>
    internal static unsafe void delete(void* block, void* place, dk.__clr_placement_new_t tag)
    {
    }

    /// <summary>
    /// Clears the first word so the container base holds a null pointer, then returns it for
    /// chaining.
    /// </summary>
    internal static unsafe NativeInterop._Container_base12* ResetContainerBase(NativeInterop._Container_base12* container)
    {
        *(long*)container = 0L;
        return container;
    }

    internal static unsafe void NoOpContainerRelease(NativeInterop._Container_base12* container)
    {
    }

    internal static unsafe void NoOpErrorCategory(NativeInterop.error_category* category)
    {
    }

    /// <summary>
    /// Returns the first 4 bytes of the error code as an int.
    /// </summary>
    internal static unsafe int ReadErrorCodeValue(NativeInterop.error_code* code)
    {
        return *(int*)code;
    }

    /// <summary>
    /// Reads the condition's value from its first 4 bytes, in the same way as ReadErrorCodeValue.
    /// </summary>
    internal static unsafe int ReadErrorConditionValue(NativeInterop.error_condition* condition)
    {
        return *(int*)condition;
    }

    internal static unsafe void NoOpGenericErrorCategory(NativeInterop._Generic_error_category* category)
    {
    }

    /// <summary>
    /// Copies the long value into the duration's first 8 bytes and returns the duration.
    /// </summary>
    internal static unsafe NativeInterop.chrono.uj* AssignChronoFromLong(NativeInterop.chrono.uj* duration, long* _Val)
    {
        *(long*)duration = *_Val;
        return duration;
    }

    internal static unsafe long ReadChronoValue(NativeInterop.chrono.uj* duration)
    {
        return *(long*)duration;
    }

    /// <summary>
    /// Stores the uint through an int view, which keeps the bit pattern. For example, 0xFFFFFFFF
    /// reads back as -1 as an int but unchanged as a uint.
    /// </summary>
    internal static unsafe NativeInterop.thread.id* AssignThreadIdFromUint(NativeInterop.thread.id* id, uint _Other_id)
    {
        *(int*)id = (int)_Other_id;
        return id;
    }

    /// <summary>
    /// Records the value from _Thrd_id as the id and returns the same pointer.
    /// </summary>
    internal static unsafe NativeInterop.thread.id* AssignThreadIdCurrent(NativeInterop.thread.id* id)
    {
        *(int*)id = (int)_Thrd_id();
        return id;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool TryLockMutexBase(NativeInterop._Mutex_base* mutex)
    {
        // Succeeds only when _Mtx_trylock reports _Thrd_result._Success; any other result gives
        // false.
        return (byte)((_Mtx_trylock((_Mtx_internal_imp_t*)mutex) == _Thrd_result._Success) ? 1 : 0) != 0;
    }

    /// <summary>
    /// Stores the backend enum as an int in the logger's first 4 bytes, replacing the previous
    /// backend.
    /// </summary>
    internal static unsafe void SetLoggerBackend(fcount.Logger* logger, fcount.Logger.LogBackend log_backend)
    {
        *(int*)logger = (int)log_backend;
    }

    internal static unsafe void DestroySchedulerPtr(Concurrency.scheduler_ptr* scheduler)
    {
        // Destroys the scheduler pointer through its ctk view with bmiv.
        bmiv((NativeInterop.ctk*)scheduler);
    }

    internal static unsafe void DestroyContextCallback(Concurrency.details._ContextCallback* callback)
    {
        cjzd(callback);
    }

    /// <summary>
    /// Passes the source's first word by value to cjze together with the destination, then returns
    /// the destination.
    /// </summary>
    internal static unsafe Concurrency.details._ContextCallback* AssignContextCallback(Concurrency.details._ContextCallback* callback, Concurrency.details._ContextCallback* _Src)
    {
        cjze(callback, *(long*)_Src);
        return callback;
    }

    /// <summary>
    /// The continuation context is handed to cjzd under its _ContextCallback view, the same routine
    /// DestroyContextCallback uses.
    /// </summary>
    internal static unsafe void DestroyTaskContinuationContext(Concurrency.task_continuation_context* context)
    {
        cjzd((Concurrency.details._ContextCallback*)context);
    }

    internal static unsafe void DestroyCuc(Concurrency.cuc* value)
    {
        // Destroys the value through its cxn view with bmij.
        bmij((NativeInterop.cxn*)value);
    }

    internal static unsafe void DestroyCud(Concurrency.cud* value)
    {
        bmik((NativeInterop.cwi*)value);
    }

    /// <summary>
    /// Flag arithmetic on the enum's underlying bits; the helpers below do the same for match flags
    /// and node flags.
    /// </summary>
    internal static NativeInterop.regex_constants.syntax_option_type BitwiseAndSyntaxOption(NativeInterop.regex_constants.syntax_option_type _Left, NativeInterop.regex_constants.syntax_option_type _Right)
    {
        return _Left & _Right;
    }

    internal static NativeInterop.regex_constants.syntax_option_type BitwiseOrSyntaxOption(NativeInterop.regex_constants.syntax_option_type _Left, NativeInterop.regex_constants.syntax_option_type _Right)
    {
        return _Left | _Right;
    }

    /// <summary>
    /// Updates the flags in place through an int view and returns the same pointer so the result
    /// can be chained.
    /// </summary>
    internal static unsafe NativeInterop.regex_constants.syntax_option_type* AndAssignSyntaxOption(NativeInterop.regex_constants.syntax_option_type* _Left, NativeInterop.regex_constants.syntax_option_type _Right)
    {
        *(int*)_Left = *(int*)_Left & (int)_Right;
        return _Left;
    }

    /// <summary>
    /// Flips every bit, including bits that name no defined option.
    /// </summary>
    internal static NativeInterop.regex_constants.syntax_option_type BitwiseNotSyntaxOption(NativeInterop.regex_constants.syntax_option_type _Left)
    {
        return ~_Left;
    }

    internal static NativeInterop.regex_constants.match_flag_type BitwiseAndMatchFlag(NativeInterop.regex_constants.match_flag_type _Left, NativeInterop.regex_constants.match_flag_type _Right)
    {
        return _Left & _Right;
    }

    internal static NativeInterop.regex_constants.match_flag_type BitwiseOrMatchFlag(NativeInterop.regex_constants.match_flag_type _Left, NativeInterop.regex_constants.match_flag_type _Right)
    {
        return _Left | _Right;
    }

    /// <summary>
    /// Passes all arguments unchanged to the runtime's __std_regex_transform_primary_char and
    /// returns its result.
    /// </summary>
    internal static unsafe ulong TransformPrimaryChar(sbyte* _First1, sbyte* _Last1, sbyte* _First2, sbyte* _Last2, _Collvec* _Vector)
    {
        return __std_regex_transform_primary_char(_First1, _Last1, _First2, _Last2, _Vector);
    }

    /// <summary>
    /// Converts one character to its digit value in the given base, or returns -1 when it is not a
    /// digit of that base; the traits pointer is unused.
    /// </summary>
    internal static unsafe int ParseDigitValue(NativeInterop.OpaqueBlock18* traits, sbyte _Ch, int _Base)
    {
        // For any base other than 8, the characters '0' to '9' are accepted here, which is how
        // base 16 gets its decimal digits. For example, '7' in base 10 gives 7.
        if (_Base != 8)
        {
            if (48 <= _Ch && _Ch <= 57)
            {
                return _Ch - 48;
            }
        }
        else if ((uint)(_Ch - 48) <= 7U)
        {
            // Base 8 accepts only '0' to '7'. The unsigned cast makes characters below '0' wrap to
            // large values: '/' (47) becomes 0xFFFFFFFF and fails. '8' also fails, falls through
            // to the base-16 test and returns -1.
            return _Ch - 48;
        }
        // Any character still unmatched can only be a letter digit, and letter digits are valid
        // only in base 16.
        if (_Base != 16)
        {
            return -1;
        }
        if ((uint)(_Ch - 97) <= 5U)
        {
            // Lowercase 'a' to 'f' map to 10 to 15; for example, 'b' (98) gives 98 − 87 = 11.
            return _Ch - 87;
        }
        if ((uint)(_Ch - 65) <= 5U)
        {
            // Uppercase 'A' to 'F' also map to 10 to 15; for example, 'F' (70) gives 70 − 55 = 15.
            return _Ch - 55;
        }
        return -1;
    }

    internal static NativeInterop._Node_flags BitwiseAndNodeFlags(NativeInterop._Node_flags _Left, NativeInterop._Node_flags _Right)
    {
        return _Left & _Right;
    }

    internal static NativeInterop._Node_flags BitwiseOrNodeFlags(NativeInterop._Node_flags _Left, NativeInterop._Node_flags _Right)
    {
        return _Left | _Right;
    }

    internal static NativeInterop._Node_flags BitwiseXorNodeFlags(NativeInterop._Node_flags _Left, NativeInterop._Node_flags _Right)
    {
        return _Left ^ _Right;
    }

    /// <summary>
    /// Clears in place every bit that is not in _Right and returns _Left for chaining.
    /// </summary>
    internal static unsafe NativeInterop._Node_flags* AndAssignNodeFlags(NativeInterop._Node_flags* _Left, NativeInterop._Node_flags _Right)
    {
        *(int*)_Left = *(int*)_Left & (int)_Right;
        return _Left;
    }

    /// <summary>
    /// Sets in place every bit of _Right.
    /// </summary>
    internal static unsafe NativeInterop._Node_flags* OrAssignNodeFlags(NativeInterop._Node_flags* _Left, NativeInterop._Node_flags _Right)
    {
        *(int*)_Left = *(int*)_Left | (int)_Right;
        return _Left;
    }

    /// <summary>
    /// Toggles in place every bit of _Right; applying it twice with the same value restores the
    /// original flags.
    /// </summary>
    internal static unsafe NativeInterop._Node_flags* XorAssignNodeFlags(NativeInterop._Node_flags* _Left, NativeInterop._Node_flags _Right)
    {
        *(int*)_Left = *(int*)_Left ^ (int)_Right;
        return _Left;
    }

    internal static NativeInterop._Node_flags BitwiseNotNodeFlags(NativeInterop._Node_flags _Left)
    {
        return ~_Left;
    }

    internal static unsafe NativeInterop.Element2* ReinterpretResponseAsUi(fcount.network.Response* response)
    {
        // Reinterprets the response as Element2 at the same address.
        return (NativeInterop.Element2*)response;
    }

    internal static unsafe void DestroyCul(NativeInterop.cul* value)
    {
        // Passes the same address twice, under two different type views, to bmgi.
        bmgi((NativeInterop.cxe*)value, (NativeInterop.cxf*)value);
    }

    internal static unsafe void DestroyCum(NativeInterop.cum* value)
    {
        // As in DestroyCul, one address is handed to bmgg under two views.
        bmgg((NativeInterop.cwg*)value, (NativeInterop.cxc*)value);
    }

    /// <summary>
    /// Writes the Sdk pointer into the closure's first word and returns the closure; no other bytes
    /// are written.
    /// </summary>
    internal static unsafe fcount.hz.__l16.cso* InitializeCsoWithSdk(fcount.hz.__l16.cso* closure, fcount.Sdk* _This)
    {
        *(long*)closure = (long)_This;
        return closure;
    }

    internal static unsafe fcount.hz.__l2.cuo* InitializeCuoWithSdk(fcount.hz.__l2.cuo* closure, fcount.Sdk* _This)
    {
        *(long*)closure = (long)_This;
        return closure;
    }

    /// <summary>
    /// Copies the captured pointer from source into the new closure.
    /// </summary>
    internal static unsafe fcount.hz.__l2.cuo* CopyConstructCuo(fcount.hz.__l2.cuo* closure, fcount.hz.__l2.cuo* source)
    {
        *(long*)closure = *(long*)source;
        return closure;
    }

    internal static unsafe fcount.hw.__l9.csp* InitializeCspWithSdk(fcount.hw.__l9.csp* closure, fcount.Sdk* _This)
    {
        *(long*)closure = (long)_This;
        return closure;
    }

    internal static unsafe fcount.iq.__l2.cuq* InitializeCuqWithSdk(fcount.iq.__l2.cuq* closure, fcount.Sdk* _This)
    {
        *(long*)closure = (long)_This;
        return closure;
    }

    internal static unsafe void SerializeCvfToJson(fcount.hx.__l2.cvf* closure, nlohmann.JsonValue* j)
    {
        // Passes the captured first word by value, together with j, to blze.
        blze(j, *(long*)closure);
    }

    internal static unsafe fcount.hx.__l2.cvf* InitializeCvfWithName(fcount.hx.__l2.cvf* closure, NativeInterop.Element2* __param_name)
    {
        *(long*)closure = (long)__param_name;
        return closure;
    }

    internal static unsafe NativeInterop.chrono.ChronoPoint* AssignUpFromLong(NativeInterop.chrono.ChronoPoint* point, long* _Val)
    {
        *(long*)point = *_Val;
        return point;
    }

    /// <summary>
    /// Does nothing; both range pointers are left as they are.
    /// </summary>
    internal static unsafe void NoOpSbytePointerRange(sbyte** _First, sbyte** _Last)
    {
    }

    internal static unsafe NativeInterop.cfx* InitializeCfxWithSdk(NativeInterop.cfx* owner, fcount.Sdk* _Ptr)
    {
        *(long*)owner = (long)_Ptr;
        return owner;
    }

    internal static unsafe NativeInterop.ctj* ForwardCtj(NativeInterop.ctj* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Move-assigns the owned Sdk pointer from _Right into owner and tears down the one owner held
    /// before.
    /// </summary>
    internal static unsafe NativeInterop.cfx* MoveAssignCfx(NativeInterop.cfx* owner, NativeInterop.cfx* _Right)
    {
        // The incoming pointer is read and _Right cleared first, so _Right always ends up empty.
        fcount.Sdk* incoming = (fcount.Sdk*)(*(long*)_Right);
        *(long*)_Right = 0L;
        // The old pointer is read after _Right is cleared. When owner and _Right are the same
        // object, this read sees 0, so a self-move keeps the pointer and deletes nothing.
        fcount.Sdk* ptr = (fcount.Sdk*)(*(long*)owner);
        *(long*)owner = (long)incoming;
        if (ptr != null)
        {
            // The previous Sdk is passed to bmki and then its 1064-byte block is deleted, by which
            // time owner already holds the new pointer.
            bmki(ptr);
            delete((void*)ptr, 1064UL);
        }
        return owner;
    }

    internal static unsafe void LogAio(fcount.Logger* logger, g.aio* format)
    {
        // Logs at Debug, a fixed level, by forwarding the format to bmdg.
        bmdg(logger, fcount.Logger.LogLevel.Debug, format);
    }

    internal static unsafe void LogTcWithMessage(fcount.Logger* logger, g.tc* format, NativeInterop.Element2* message)
    {
        // Logs at Debug, passing the message pointer through to bmdh after the format.
        bmdh(logger, fcount.Logger.LogLevel.Debug, format, message);
    }

    internal static unsafe void LogAbgWithArgs(fcount.Logger* logger, g.abg* format, sbyte** args)
    {
        // Logs at Error, forwarding the argument array unchanged to bmdi.
        bmdi(logger, fcount.Logger.LogLevel.Error, format, args);
    }

    internal static unsafe void LogCdp(fcount.Logger* logger, g.cdp* format)
    {
        // Logs at Error through bmdj with no extra arguments.
        bmdj(logger, fcount.Logger.LogLevel.Error, format);
    }

    internal static unsafe void LogSv(fcount.Logger* logger, g.sv* format)
    {
        // Logs at Debug through bmdr.
        bmdr(logger, fcount.Logger.LogLevel.Debug, format);
    }

    internal static unsafe void LogAbh(fcount.Logger* logger, g.abh* format)
    {
        // Logs at Debug through bmds; the level is fixed here and cannot be chosen by the caller.
        bmds(logger, fcount.Logger.LogLevel.Debug, format);
    }
}
