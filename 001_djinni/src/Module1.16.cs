/*
 * Helpers for native interop code that mostly read or write the first 64-bit word of a block,
 * treating it as an owning pointer slot, a raw handle or an iterator. The HangWatchScope,
 * CurrentThread and ThreadPoolParam slot helpers form a single-owner scheme. Set and Init store a
 * pointer, and Take hands it out and zeroes the slot. Replace and MoveAssign store the new pointer
 * before destroying the old one, and Release or Reset destroy what the slot holds. Allocators pair
 * with free helpers by element size (72, 16 or 8 bytes), so a block must be freed with the count
 * it was allocated with. The rest wrap COM errors and variants, printf-style formatting, wide
 * string appends, display scale and multi-byte length queries.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

internal partial class Module1
{
/// <summary>
/// Copies the 64-bit pointer word from source into _Location and returns _Location so calls can
/// chain. The object pointed to is neither copied nor released.
/// </summary>
internal static unsafe NativeInterop.iox** AssignPointerFromSource(NativeInterop.iox** _Location, NativeInterop.iox** source)
{
    *((long*)_Location) = *((long*)source);
    return _Location;
}

/// <summary>
/// Swaps in a new pointer and returns the previous one. The old word is read first so it survives
/// the overwrite. This is a plain read followed by a write, with no interlocked operation.
/// </summary>
internal static unsafe NativeInterop.iox* ExchangePointerValue(NativeInterop.iox** _Val, NativeInterop.iox** _New_val)
{
    long oldValue = *((long*)_Val);
    *((long*)_Val) = *((long*)_New_val);
    return (NativeInterop.iox*)oldValue;
}

/// <summary>
/// Release hook for the ioy allocator; it leaves _Ptr untouched.
/// </summary>
internal static unsafe void NoOpDeallocate(NativeInterop.ioy* allocator, NativeInterop.iox* _Ptr)
{
}

/// <summary>
/// Reports the same count limit that AllocateElementBlock checks. 256204778801521550 is the largest
/// count whose product with 72 fits in 64 bits, so counts up to it cannot wrap the byte-size
/// multiplication.
/// </summary>
internal static unsafe ulong GetMaxAllocationCount(NativeInterop.ipg* allocator)
{
    return (256204778801521550UL);
}

/// <summary>
/// Frees _Count elements of 72 bytes each. The byte count must equal the one AllocateElementBlock
/// computed for the same _Count; for example, 3 elements give 216 bytes.
/// </summary>
internal static unsafe void FreeElementBlock(NativeInterop.ipg* _Al, NativeInterop.iox* _Ptr, ulong _Count)
{
    bctc((void*)_Ptr, _Count * ((ulong)72UL));
}

/// <summary>
/// Same byte computation and bctc call as FreeElementBlock.
/// </summary>
internal static unsafe void ReleaseElementBlock(NativeInterop.ipg* allocator, NativeInterop.iox* _Ptr, ulong _Count)
{
    bctc((void*)_Ptr, _Count * ((ulong)72UL));
}

/// <summary>
/// Reinterprets the ioo block as the ipg allocator type at the same address.
/// </summary>
internal static unsafe NativeInterop.ipg* CastToAllocatorPointer(NativeInterop.ioo* source)
{
    return ((NativeInterop.ipg*)source);
}

/// <summary>
/// Forwards both erased-storage objects to ciac as the ior type, then returns self so the call can
/// be used as an assignment expression.
/// </summary>
internal static unsafe fu2.abi_400.detail.inz* TransferErasedStorage(fu2.abi_400.detail.inz* self, fu2.abi_400.detail.inz* other)
{
    ciac(((fu2.abi_400.detail.type_erasure.ior*)self), ((fu2.abi_400.detail.type_erasure.ior*)other));
    return self;
}

internal static unsafe void CopyPointerValue(NativeInterop.iox** _Obj, NativeInterop.iox** source)
{
    *((long*)_Obj) = *((long*)source);
}

/// <summary>
/// Reinterprets the 16-byte block as the ipg allocator type without moving the address.
/// </summary>
internal static unsafe NativeInterop.ipg* CastToAllocatorBasePointer(NativeInterop.NativeBlock16Bytes51* source)
{
    return ((NativeInterop.ipg*)source);
}

/// <summary>
/// Allocates room for _Count 72-byte elements. The count is checked against the limit from
/// GetMaxAllocationCount before multiplying, so the product cannot wrap.
/// </summary>
internal static unsafe NativeInterop.iox* AllocateElementBlock(NativeInterop.ipg* allocator, ulong _Count)
{
    // Counts above the limit are handed to bcec before any size is computed.
    if (_Count > 256204778801521550UL)
    {
        bcec();
    }

    ulong sz = _Count * ((ulong)72UL);

    // A zero count yields null without allocating. Requests of 4096 bytes or more go through bcwt
    // and smaller ones through @new. For example, 56 elements need 4032 bytes and use @new, while
    // 57 need 4104 and use bcwt.
    return (NativeInterop.iox*)(sz == 0 ? null : (sz >= 4096 ? bcwt(sz) : @new(sz)));
}

internal static unsafe NativeInterop.ipg* GetAllocatorPointer(NativeInterop.ipg* allocator)
{
    return allocator;
}

internal static unsafe NativeInterop.iox** IdentityPointerRef(NativeInterop.iox** _Arg)
{
    return _Arg;
}

internal static unsafe NativeInterop.iox** AssignPointerReference(NativeInterop.iox** _Location, NativeInterop.iox** source)
{
    *((long*)_Location) = *((long*)source);
    return _Location;
}

/// <summary>
/// Placement form: returns _Where as is, so construction happens in memory the caller supplies. The
/// size is ignored, and the tag type only selects this overload.
/// </summary>
internal static unsafe void* PlacementNew(ulong size, void* _Where, bz.__clr_placement_new_t tag)
{
    return _Where;
}

/// <summary>
/// Zeroes the report's first word, leaving it with no handle.
/// </summary>
internal static unsafe nt.thread_hang.@internal.ThreadHangReport* ClearReportHandle(nt.thread_hang.@internal.ThreadHangReport* report)
{
    *((long*)report) = 0;
    return report;
}

/// <summary>
/// Reinterprets iqf as ThreadHangReport at the same address; CastToReportPointerAlt below does
/// exactly the same.
/// </summary>
internal static unsafe nt.thread_hang.@internal.ThreadHangReport* CastToReportPointer(Hcp.iqf* source)
{
    return ((nt.thread_hang.@internal.ThreadHangReport*)source);
}

internal static unsafe nt.thread_hang.@internal.ThreadHangReport* CastToReportPointerAlt(Hcp.iqf* source)
{
    return ((nt.thread_hang.@internal.ThreadHangReport*)source);
}

/// <summary>
/// Same placement behavior as the bz overload, selected by the fr tag type.
/// </summary>
internal static unsafe void* PlacementNew(ulong size, void* _Where, fr.__clr_placement_new_t tag)
{
    return _Where;
}

/// <summary>
/// Placement delete counterpart for the fr tag. It frees nothing, because the matching placement
/// new allocated nothing.
/// </summary>
internal static unsafe void delete(void* pointer, void* where, fr.__clr_placement_new_t tag)
{
}

/// <summary>
/// Stores the address of __thread_id itself, not the id value, so the holder refers to the caller's
/// variable rather than a snapshot of it.
/// </summary>
internal static unsafe nt.thread_hang.fr.ne.__l2.iqj* InitThreadIdHolder(nt.thread_hang.fr.ne.__l2.iqj* holder, uint* __thread_id)
{
    *((long*)holder) = ((long)(__thread_id));
    return holder;
}

/// <summary>
/// Unlike InitThreadIdHolder, this copies the ThreadHangTarget pointer stored at __ptr. The holder
/// therefore keeps that target even if the caller's variable changes afterwards.
/// </summary>
internal static unsafe nt.thread_hang.nd.__l2.iqm* InitTargetHolder(nt.thread_hang.nd.__l2.iqm* holder, nt.thread_hang.ThreadHangTarget** __ptr)
{
    *((long*)holder) = *((long*)__ptr);
    return holder;
}

/// <summary>
/// Tears the deleter down by passing it to buvl reinterpreted as an EvmHandle.
/// </summary>
internal static unsafe void DestroyTargetDeleter(nt.thread_hang.ThreadHangTargetDeleter* deleter)
{
    buvl(((NativeInterop.EvmHandle*)deleter));
}

internal static unsafe void NoOpObserverRelease(Hcp.TaskObserver* observer)
{
}

/// <summary>
/// Forwards to cida as TypeErasureHandle, as TransferErasedStorage does with ciac, and returns
/// self.
/// </summary>
internal static unsafe fu2.abi_400.detail.InnerTaskHandle* TransferAnyErased(fu2.abi_400.detail.InnerTaskHandle* self, fu2.abi_400.detail.InnerTaskHandle* other)
{
    cida(((fu2.abi_400.detail.type_erasure.TypeErasureHandle*)self), ((fu2.abi_400.detail.type_erasure.TypeErasureHandle*)other));
    return self;
}

/// <summary>
/// Zeroes the CurrentThread slot without destroying any object it held; the unused argument is not
/// read.
/// </summary>
internal static unsafe NativeInterop.far* ResetCurrentThreadSlot(NativeInterop.far* slot, void* unused)
{
    *((long*)slot) = 0;
    return slot;
}

/// <summary>
/// Same as ResetCurrentThreadSlot for a HangWatchScope slot. Any previous scope is left alive,
/// unlike ResetHangWatchScope.
/// </summary>
internal static unsafe NativeInterop.fav* ResetHangWatchSlot(NativeInterop.fav* slot, void* unused)
{
    *((long*)slot) = 0;
    return slot;
}

/// <summary>
/// Reads the iterator's stored WatchStateCopy pointer from its first word.
/// </summary>
internal static unsafe Hcp.WatchStateCopy* GetWatchStateCopyPointer(NativeInterop.iqk* _It)
{
    return (Hcp.WatchStateCopy*)(*((long*)_It));
}

internal static unsafe NativeInterop.EvgHandle* IdentityTaskRunnerRef(NativeInterop.EvgHandle* _Arg)
{
    return _Arg;
}

/// <summary>
/// Reads the TaskRunner pointer held in the handle's first word; HasTaskRunner reports whether that
/// word is zero.
/// </summary>
internal static unsafe Hcp.TaskRunner* GetTaskRunnerPointer(NativeInterop.EvgHandle* handle)
{
    return (Hcp.TaskRunner*)(*((long*)handle));
}

/// <summary>
/// Move-assigns one HangWatchScope slot into another. The source is read and zeroed first, then the
/// new pointer is stored, and only then is the previous object finalized with ckew and freed as 12
/// bytes. This order makes self-assignment harmless: with self equal to _Right, zeroing _Right
/// clears self, _Tmp reads 0, self gets _Old back, and nothing is deleted.
/// </summary>
internal static unsafe NativeInterop.fav* MoveAssignHangWatchScope(NativeInterop.fav* self, NativeInterop.fav* _Right)
{
    Hcp.HangWatchScope* _Old = (Hcp.HangWatchScope*)(*((long*)_Right));
    *((long*)_Right) = 0;
    Hcp.HangWatchScope* _Tmp;
    _Tmp = (Hcp.HangWatchScope*)(*((long*)self));
    *((long*)self) = ((long)(_Old));
    // An empty destination has nothing to destroy.
    if (_Tmp != null)
    {
        // ckew runs on the object before its 12 bytes are released.
        ckew(_Tmp);
        delete((void*)_Tmp, ((ulong)12UL));
    }

    return self;
}

/// <summary>
/// Same move-assignment order as MoveAssignHangWatchScope, including the self-assignment case.
/// CurrentThread objects are freed as 8 bytes with no ckew call first.
/// </summary>
internal static unsafe NativeInterop.far* MoveAssignCurrentThread(NativeInterop.far* self, NativeInterop.far* _Right)
{
    Hcp.CurrentThread* _Old = (Hcp.CurrentThread*)(*((long*)_Right));
    *((long*)_Right) = 0;
    Hcp.CurrentThread* _Tmp;
    _Tmp = (Hcp.CurrentThread*)(*((long*)self));
    *((long*)self) = ((long)(_Old));
    if (_Tmp != null)
    {
        delete((void*)_Tmp, ((ulong)8UL));
    }

    return self;
}

/// <summary>
/// Installs _Ptr, then destroys the previous scope. Because the store comes first, the slot already
/// holds the new pointer while ckew runs on the old one. Passing null simply empties the slot.
/// </summary>
internal static unsafe void ReplaceHangWatchScope(NativeInterop.fav* self, Hcp.HangWatchScope* _Ptr)
{
    Hcp.HangWatchScope* _Tmp;
    _Tmp = (Hcp.HangWatchScope*)(*((long*)self));
    *((long*)self) = ((long)(_Ptr));
    if (_Tmp != null)
    {
        ckew(_Tmp);
        delete((void*)_Tmp, ((ulong)12UL));
    }
}

/// <summary>
/// Returns true when the slot's word is nonzero. U1 marshaling hands native callers a one-byte
/// bool.
/// </summary>
[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
internal static unsafe bool HasHangWatchScope(NativeInterop.fav* self)
{
    var _text1 = (char)(*((long*)self) != 0 ? 1 : 0);
    return _text1 != 0;
}

/// <summary>
/// Destroys the held scope without clearing the slot; ResetHangWatchScope is the variant that also
/// zeroes it.
/// </summary>
internal static unsafe void ReleaseHangWatchScope(NativeInterop.fav* self)
{
    if (*((long*)self) != 0)
    {
        Hcp.HangWatchScope* _Old = (Hcp.HangWatchScope*)(*((long*)self));
        if (_Old != null)
        {
            ckew(_Old);
            delete((void*)_Old, ((ulong)12UL));
        }
    }
}

/// <summary>
/// Reads the old pointer and zeroes the slot, then destroys the old scope, so the slot is already
/// empty while ckew runs. The second argument is ignored.
/// </summary>
internal static unsafe NativeInterop.fav* ResetHangWatchScope(NativeInterop.fav* self, void* unused)
{
    Hcp.HangWatchScope* _Old = (Hcp.HangWatchScope*)(*((long*)self));
    *((long*)self) = 0;
    if (_Old != null)
    {
        ckew(_Old);
        delete((void*)_Old, ((ulong)12UL));
    }

    return self;
}

/// <summary>
/// Installs _Ptr, then frees the previous CurrentThread as 8 bytes. No finalizer call is made for
/// this type.
/// </summary>
internal static unsafe void ReplaceCurrentThread(NativeInterop.far* self, Hcp.CurrentThread* _Ptr)
{
    Hcp.CurrentThread* _Tmp;
    _Tmp = (Hcp.CurrentThread*)(*((long*)self));
    *((long*)self) = ((long)(_Ptr));
    if (_Tmp != null)
    {
        delete((void*)_Tmp, ((ulong)8UL));
    }
}

/// <summary>
/// Nonzero test for a CurrentThread slot, marshaled as a one-byte bool.
/// </summary>
[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
internal static unsafe bool HasCurrentThread(NativeInterop.far* self)
{
    var _text1 = (char)(*((long*)self) != 0 ? 1 : 0);
    return _text1 != 0;
}

internal static unsafe Hcp.CurrentThread* GetCurrentThreadPointer(NativeInterop.far* self)
{
    return (Hcp.CurrentThread*)(*((long*)self));
}

/// <summary>
/// Frees the held CurrentThread as 8 bytes when the word is nonzero. Like ReleaseHangWatchScope, it
/// leaves the slot's word unchanged.
/// </summary>
internal static unsafe void ReleaseCurrentThread(NativeInterop.far* self)
{
    if (*((long*)self) != 0)
    {
        delete(((void*)(*((long*)self))), ((ulong)8UL));
    }
}

/// <summary>
/// True when the handle's first word is nonzero.
/// </summary>
[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
internal static unsafe bool HasTaskRunner(NativeInterop.EvgHandle* handle)
{
    return (char)(*((long*)handle) == 0 ? 0 : 1) != 0;
}

/// <summary>
/// Copies the inx word into the iqk iterator. Only the pointer is copied, not the WatchStateCopy it
/// refers to.
/// </summary>
internal static unsafe NativeInterop.iqk* CopyWatchStateCopy(NativeInterop.inx* source, NativeInterop.iqk* destination)
{
    *((long*)destination) = *((long*)source);
    return destination;
}

/// <summary>
/// Stores _Ptr without reading or freeing what the slot held before.
/// </summary>
internal static unsafe NativeInterop.far* SetCurrentThreadSlot(NativeInterop.far* slot, Hcp.CurrentThread* _Ptr)
{
    *((long*)slot) = ((long)(_Ptr));
    return slot;
}

internal static unsafe NativeInterop.fav* SetHangWatchScopeSlot(NativeInterop.fav* slot, Hcp.HangWatchScope* _Ptr)
{
    *((long*)slot) = ((long)(_Ptr));
    return slot;
}

/// <summary>
/// Zero-initializes the 8-byte block; the tag only selects this overload.
/// </summary>
internal static unsafe NativeInterop.NativeBlock8Bytes89* ZeroInitEvx(NativeInterop.NativeBlock8Bytes89* block, NativeInterop._Zero_then_variadic_args_t tag)
{
    *((long*)block) = 0;
    return block;
}

internal static unsafe NativeInterop.NativeBlock8Bytes90* ZeroInitEvy(NativeInterop.NativeBlock8Bytes90* block, NativeInterop._Zero_then_variadic_args_t tag)
{
    *((long*)block) = 0;
    return block;
}

/// <summary>
/// Receives a WatchStateCopy iterator range and does nothing with it.
/// </summary>
internal static unsafe void NoOpRangeRelease(NativeInterop.iqk* _First, NativeInterop.iqk* _Last)
{
}

/// <summary>
/// Returns its argument unchanged; the identity helpers that follow behave the same way for other
/// pointer types.
/// </summary>
internal static unsafe nt.thread_hang.nd.__l2.iqm* IdentityTargetHolderRef(nt.thread_hang.nd.__l2.iqm* _Arg)
{
    return _Arg;
}

internal static unsafe nt.thread_hang.ThreadHangTargetDeleter* IdentityTargetDeleterRef(nt.thread_hang.ThreadHangTargetDeleter* _Arg)
{
    return _Arg;
}

internal static unsafe nt.thread_hang.nf.__l2.iqu* IdentityCallableRef(nt.thread_hang.nf.__l2.iqu* _Arg)
{
    return _Arg;
}

internal static unsafe NativeInterop.iro* IdentityIroRef(NativeInterop.iro* _Arg)
{
    return _Arg;
}

internal static unsafe absl.Duration* IdentityDurationRef(absl.Duration* _Arg)
{
    return _Arg;
}

internal static unsafe Hcp.CurrentThread* IdentityCurrentThreadRef(Hcp.CurrentThread* _Arg)
{
    return _Arg;
}

internal static unsafe NativeInterop.irp* IdentityIrpRef(NativeInterop.irp* _Arg)
{
    return _Arg;
}

internal static unsafe nt.thread_hang.ng.__l2.iqw* IdentityCallableWRef(nt.thread_hang.ng.__l2.iqw* _Arg)
{
    return _Arg;
}

/// <summary>
/// Like ExchangePointerValue, typed for HangWatchScope slots. Nothing is destroyed here, so the
/// caller receives the old pointer along with the duty to dispose of it.
/// </summary>
internal static unsafe Hcp.HangWatchScope* ExchangeHangWatchScope(Hcp.HangWatchScope** _Val, Hcp.HangWatchScope** _New_val)
{
    long _Old_value = *((long*)_Val);  // read old value
    *((long*)_Val) = *((long*)_New_val);  // write new value
    return (Hcp.HangWatchScope*)_Old_value;
}

internal static unsafe Hcp.CurrentThread* ExchangeCurrentThread(Hcp.CurrentThread** _Val, Hcp.CurrentThread** _New_val)
{
    long _Old_value = *((long*)_Val);  // read old value
    *((long*)_Val) = *((long*)_New_val);  // write new value
    return (Hcp.CurrentThread*)_Old_value;
}

internal static unsafe NativeInterop.iqv* IdentityIqvRef(NativeInterop.iqv* _Arg)
{
    return _Arg;
}

internal static unsafe NativeInterop.ipr* IdentityIprRef(NativeInterop.ipr* _Val)
{
    return _Val;
}

internal static unsafe NativeInterop.iqo* IdentityIqoRef(NativeInterop.iqo* value)
{
    return value;
}

internal static unsafe NativeInterop.iqn* IdentityIqnRef(NativeInterop.iqn* value)
{
    return value;
}

internal static unsafe NativeInterop.iql* IdentityIqlRef(NativeInterop.iql* value)
{
    return value;
}

/// <summary>
/// Reinterprets the 8-byte block as iro at the same address.
/// </summary>
internal static unsafe NativeInterop.iro* CastToIroPointer(NativeInterop.NativeBlock8Bytes90* block)
{
    return ((NativeInterop.iro*)block);
}

/// <summary>
/// Gives up ownership: returns the held pointer and zeroes the slot, so a later Reset or Release on
/// this slot finds nothing to destroy.
/// </summary>
internal static unsafe Hcp.HangWatchScope* TakeHangWatchScope(NativeInterop.fav* self)
{
    long _Res = *((long*)self);
    *((long*)self) = 0;
    return (Hcp.HangWatchScope*)_Res;
}

/// <summary>
/// Deleter for HangWatchScope. Null is skipped; otherwise ckew runs and then 12 bytes are freed.
/// The deleter argument itself is not read.
/// </summary>
internal static unsafe void DestroyHangWatchScope(NativeInterop.iro* deleter, Hcp.HangWatchScope* _Ptr)
{
    if (_Ptr != null)
    {
        ckew(_Ptr);
        delete((void*)_Ptr, ((ulong)12UL));
    }
}

/// <summary>
/// Reinterprets the 8-byte block as irp at the same address.
/// </summary>
internal static unsafe NativeInterop.irp* CastToIrpPointer(NativeInterop.NativeBlock8Bytes89* block)
{
    return ((NativeInterop.irp*)block);
}

/// <summary>
/// Same take-and-zero as TakeHangWatchScope, for a CurrentThread slot.
/// </summary>
internal static unsafe Hcp.CurrentThread* TakeCurrentThread(NativeInterop.far* self)
{
    long _Res = *((long*)self);
    *((long*)self) = 0;
    return (Hcp.CurrentThread*)_Res;
}

/// <summary>
/// Deleter for CurrentThread: frees _Ptr as 8 bytes without reading the deleter argument.
/// </summary>
internal static unsafe void DeleteCurrentThread(NativeInterop.irp* deleter, Hcp.CurrentThread* _Ptr)
{
    delete((void*)_Ptr, ((ulong)8UL));
}

/// <summary>
/// Reads the TaskRunner pointer from the EvmHandle's first word, like GetTaskRunnerPointer does for
/// EvgHandle.
/// </summary>
internal static unsafe Hcp.TaskRunner* GetTaskRunnerFromBase(NativeInterop.EvmHandle* handle)
{
    return (Hcp.TaskRunner*)(*((long*)handle));
}

internal static unsafe Hcp.WatchStateCopy* GetWatchStateCopyFromRef(NativeInterop.iqk* iterator)
{
    return (Hcp.WatchStateCopy*)(*((long*)iterator));
}

/// <summary>
/// Points the iterator at _Parg; the container argument is not recorded.
/// </summary>
internal static unsafe NativeInterop.iqk* InitWatchStateCopy(NativeInterop.iqk* iterator, Hcp.WatchStateCopy* _Parg, NativeInterop._Container_base0* _Pvector)
{
    *((long*)iterator) = ((long)_Parg);
    return iterator;
}

/// <summary>
/// Takes nothing from other and returns self; the iqn and iqo versions below do the same.
/// </summary>
[SpecialNameAttribute()]
internal static unsafe NativeInterop.iql* AssignIqlSpecial(NativeInterop.iql* self, NativeInterop.iql* other)
{
    return self;
}

[SpecialNameAttribute()]
internal static unsafe NativeInterop.iqn* AssignIqnSpecial(NativeInterop.iqn* self, NativeInterop.iqn* other)
{
    return self;
}

[SpecialNameAttribute()]
internal static unsafe NativeInterop.iqo* AssignIqoSpecial(NativeInterop.iqo* self, NativeInterop.iqo* other)
{
    return self;
}

/// <summary>
/// ckew always runs on scope, but its 12 bytes are freed only when bit 0 of flags is set. With
/// flags 1 the object is finalized and freed; with 0 it is only finalized. The pointer is returned
/// either way, so it must not be used after a freeing call.
/// </summary>
internal static unsafe void* DestroyHangWatchScopeFlagged(Hcp.HangWatchScope* scope, uint flags)
{
    ckew(scope);
    if ((flags & 1) != 0)
    {
        delete(((void*)scope), ((ulong)12UL));
    }

    return ((void*)scope);
}

/// <summary>
/// Builds the 8-byte block by copying the CurrentThread pointer from source; source is not cleared.
/// </summary>
internal static unsafe NativeInterop.NativeBlock8Bytes89* InitEvxFromCurrentThread(NativeInterop.NativeBlock8Bytes89* block, NativeInterop._Zero_then_variadic_args_t tag, Hcp.CurrentThread** source)
{
    *((long*)block) = *((long*)source);
    return block;
}

/// <summary>
/// Same copy as InitEvxFromCurrentThread, for a HangWatchScope pointer into the other 8-byte block
/// type.
/// </summary>
internal static unsafe NativeInterop.NativeBlock8Bytes90* InitEvyFromHangWatchScope(NativeInterop.NativeBlock8Bytes90* block, NativeInterop._Zero_then_variadic_args_t tag, Hcp.HangWatchScope** source)
{
    *((long*)block) = *((long*)source);
    return block;
}

internal static unsafe NativeInterop.iql* IdentityIqlArg(NativeInterop.iql* _Arg)
{
    return _Arg;
}

internal static unsafe NativeInterop.iqn* IdentityIqnArg(NativeInterop.iqn* _Arg)
{
    return _Arg;
}

internal static unsafe NativeInterop.iqo* IdentityIqoArg(NativeInterop.iqo* _Arg)
{
    return _Arg;
}

/// <summary>
/// Same as ExchangeHangWatchScope, but the new value arrives through an untyped slot and its word
/// is copied as is.
/// </summary>
internal static unsafe Hcp.HangWatchScope* ExchangeHangWatchScopeRaw(Hcp.HangWatchScope** _Val, void** _New_val)
{
    long _Old_value = *((long*)_Val);  // read old value
    *((long*)_Val) = *((long*)_New_val);  // write new value
    return (Hcp.HangWatchScope*)_Old_value;
}

internal static unsafe Hcp.CurrentThread* ExchangeCurrentThreadRaw(Hcp.CurrentThread** _Val, void** _New_val)
{
    long _Old_value = *((long*)_Val);  // read old value
    *((long*)_Val) = *((long*)_New_val);  // write new value
    return (Hcp.CurrentThread*)_Old_value;
}

internal static unsafe Hcp.WatchStateCopy* IdentityWatchStateCopyRef(Hcp.WatchStateCopy* _Ptr)
{
    return _Ptr;
}

/// <summary>
/// Passes the irw deleter to buvl as an EvmHandle, as DestroyTargetDeleter does.
/// </summary>
internal static unsafe void DestroyIrwBase(NativeInterop.irw* deleter)
{
    buvl(((NativeInterop.EvmHandle*)deleter));
}

internal static unsafe Hcp.CurrentThread** IdentityCurrentThreadSlot(Hcp.CurrentThread** _Arg)
{
    return _Arg;
}

internal static unsafe Hcp.HangWatchScope** IdentityHangWatchScopeSlot(Hcp.HangWatchScope** _Arg)
{
    return _Arg;
}

internal static unsafe fu2.abi_400.detail.type_erasure.irm* IdentityIrmRef(fu2.abi_400.detail.type_erasure.irm* _Arg)
{
    return _Arg;
}

internal static unsafe fu2.abi_400.detail.type_erasure.irn* IdentityIrnRef(fu2.abi_400.detail.type_erasure.irn* _Arg)
{
    return _Arg;
}

internal static unsafe fu2.abi_400.detail.type_erasure.irq* IdentityIrqRef(fu2.abi_400.detail.type_erasure.irq* _Arg)
{
    return _Arg;
}

internal static unsafe NativeInterop.iqo* IdentityIqoArgAlt(NativeInterop.iqo* _Arg)
{
    return _Arg;
}

internal static unsafe nt.thread_hang.ng.__l2.iqw* IdentityCallableWArg(nt.thread_hang.ng.__l2.iqw* _Arg)
{
    return _Arg;
}

internal static unsafe NativeInterop.iqn* IdentityIqnArgAlt(NativeInterop.iqn* _Arg)
{
    return _Arg;
}

internal static unsafe nt.thread_hang.nf.__l2.iqu* IdentityCallableUArg(nt.thread_hang.nf.__l2.iqu* _Arg)
{
    return _Arg;
}

internal static unsafe nt.thread_hang.ThreadHangTargetDeleter* IdentityTargetDeleterVal(nt.thread_hang.ThreadHangTargetDeleter* _Val)
{
    return _Val;
}

internal static unsafe NativeInterop.iql* IdentityIqlArgAlt(NativeInterop.iql* _Arg)
{
    return _Arg;
}

internal static unsafe nt.thread_hang.nd.__l2.iqm* IdentityTargetHolderArg(nt.thread_hang.nd.__l2.iqm* _Arg)
{
    return _Arg;
}

/// <summary>
/// Reinterprets irw as ThreadHangTargetDeleter at the same address; the Alt version below is
/// identical.
/// </summary>
internal static unsafe nt.thread_hang.ThreadHangTargetDeleter* CastToTargetDeleter(NativeInterop.irw* deleter)
{
    return ((nt.thread_hang.ThreadHangTargetDeleter*)deleter);
}

internal static unsafe nt.thread_hang.ThreadHangTargetDeleter* CastToTargetDeleterAlt(NativeInterop.irw* deleter)
{
    return ((nt.thread_hang.ThreadHangTargetDeleter*)deleter);
}

internal static unsafe fu2.abi_400.detail.type_erasure.irm* IdentityIrmVal(fu2.abi_400.detail.type_erasure.irm* _Val)
{
    return _Val;
}

internal static unsafe fu2.abi_400.detail.type_erasure.irn* IdentityIrnVal(fu2.abi_400.detail.type_erasure.irn* _Val)
{
    return _Val;
}

internal static unsafe fu2.abi_400.detail.type_erasure.irq* IdentityIrqVal(fu2.abi_400.detail.type_erasure.irq* _Val)
{
    return _Val;
}

internal static unsafe nt.thread_hang.ThreadHangTargetDeleter* IdentityTargetDeleterArg(nt.thread_hang.ThreadHangTargetDeleter* _Arg)
{
    return _Arg;
}

internal static unsafe nt.thread_hang.ThreadHangTarget** IdentityTargetSlot(nt.thread_hang.ThreadHangTarget** _Arg)
{
    return _Arg;
}

/// <summary>
/// Returns the pointer stored in the accessor's first word; tag and capacity are ignored. The B and
/// C versions below are identical.
/// </summary>
internal static unsafe void* ReadErasedStorageA(
NativeInterop.AllocationTag tag,
fu2.abi_400.detail.type_erasure.data_accessor* from,
ulong capacity)
{
    return ((void*)(*((long*)from)));
}

internal static unsafe void* ReadErasedStorageB(
NativeInterop.AllocationTag tag,
fu2.abi_400.detail.type_erasure.data_accessor* from,
ulong capacity)
{
    return ((void*)(*((long*)from)));
}

internal static unsafe void* ReadErasedStorageC(
NativeInterop.AllocationTag tag,
fu2.abi_400.detail.type_erasure.data_accessor* from,
ulong capacity)
{
    return ((void*)(*((long*)from)));
}

/// <summary>
/// Returns self without taking anything from other; the isj and isk versions below do the same.
/// </summary>
internal static unsafe NativeInterop.isi* BindIsiToIqo(NativeInterop.isi* self, NativeInterop.iqo* other)
{
    return self;
}

internal static unsafe NativeInterop.isj* BindIsjToIqn(NativeInterop.isj* self, NativeInterop.iqn* other)
{
    return self;
}

internal static unsafe NativeInterop.isk* BindIskToIql(NativeInterop.isk* self, NativeInterop.iql* other)
{
    return self;
}

internal static unsafe fu2.abi_400.detail.type_erasure.irm* AllocateIrmArray(NativeInterop.isk* _Al, ulong _Count)
{
    if (_Count > 2305843009213693951UL)
    {
        bcec();
    }

    ulong sz = _Count * ((ulong)8UL);

    return (fu2.abi_400.detail.type_erasure.irm*)(sz == 0 ? null : (sz >= 4096 ? bcwt(sz) : @new(sz)));
}

internal static unsafe fu2.abi_400.detail.type_erasure.irn* AllocateIrnArray(NativeInterop.isj* _Al, ulong _Count)
{
    if (_Count > 1152921504606846975UL)
    {
        bcec();
    }

    ulong sz = _Count * ((ulong)16UL);

    return (fu2.abi_400.detail.type_erasure.irn*)(sz == 0 ? null : (sz >= 4096 ? bcwt(sz) : @new(sz)));
}

/// <summary>
/// Same limit, zero case and size split as AllocateIrnArray, for irq elements.
/// </summary>
internal static unsafe fu2.abi_400.detail.type_erasure.irq* AllocateIrqArray(NativeInterop.isi* _Al, ulong _Count)
{
    if (_Count > 1152921504606846975UL)
    {
        bcec();
    }

    ulong sz = _Count * ((ulong)16UL);

    return (fu2.abi_400.detail.type_erasure.irq*)(sz == 0 ? null : (sz >= 4096 ? bcwt(sz) : @new(sz)));
}


internal static unsafe fu2.abi_400.detail.type_erasure.irm* IdentityIrmPtr(fu2.abi_400.detail.type_erasure.irm* _Arg)
{
    return _Arg;
}

/// <summary>
/// Receives the erased box, table and storage and changes none of them; NoOpIrnInvoke below does
/// the same.
/// </summary>
internal static unsafe void NoOpIrmInvoke(
NativeInterop.AllocationTag tag,
fu2.abi_400.detail.type_erasure.irm* box,
fu2.abi_400.detail.type_erasure.tables.ErasedVTable* table,
fu2.abi_400.detail.type_erasure.data_accessor* data,
ulong capacity)
{
}

internal static unsafe fu2.abi_400.detail.type_erasure.irn* IdentityIrnPtr(fu2.abi_400.detail.type_erasure.irn* _Arg)
{
    return _Arg;
}

internal static unsafe void NoOpIrnInvoke(
NativeInterop.AllocationTag tag,
fu2.abi_400.detail.type_erasure.irn* box,
fu2.abi_400.detail.type_erasure.tables.ErasedVTable* table,
fu2.abi_400.detail.type_erasure.data_accessor* data,
ulong capacity)
{
}

internal static unsafe fu2.abi_400.detail.type_erasure.irq* IdentityIrqPtr(fu2.abi_400.detail.type_erasure.irq* _Arg)
{
    return _Arg;
}

/// <summary>
/// Swaps two target pointers through a temporary. Only the pointer words move; the targets
/// themselves are untouched.
/// </summary>
internal static unsafe void SwapTargetPointers(nt.thread_hang.ThreadHangTarget** _Left,
nt.thread_hang.ThreadHangTarget** _Right)
{
    nt.thread_hang.ThreadHangTarget* _Temp = (nt.thread_hang.ThreadHangTarget*)(*((long*)_Left));
    *((long*)_Left) = ((long)(((nt.thread_hang.ThreadHangTarget*)(*((long*)_Right)))));
    *((long*)_Right) = ((long)(_Temp));
}

/// <summary>
/// Reads the ThreadHangTargetDeleter pointer from the storage's first word and passes it with args
/// to cibn; capacity is unused.
/// </summary>
internal static unsafe void InvokeErasedStorage(fu2.abi_400.detail.type_erasure.data_accessor* data, ulong capacity,
NativeInterop.inx* args)
{
    cibn((nt.thread_hang.ThreadHangTargetDeleter*)(*((long*)data)), args);
}

/// <summary>
/// Reads the same stored pointer as InvokeErasedStorage and hands it to cibh instead.
/// </summary>
internal static unsafe void DestroyErasedStorage(fu2.abi_400.detail.type_erasure.data_accessor* data, ulong capacity)
{
    cibh((nt.thread_hang.ThreadHangTargetDeleter*)(*((long*)data)));
}

/// <summary>
/// Same checks and size rule as AllocateIrqArray under another name; the Irn and Irm block versions
/// below mirror their array counterparts.
/// </summary>
internal static unsafe fu2.abi_400.detail.type_erasure.irq* AllocateIrqBlock(NativeInterop.isi* allocator, ulong _Count)
{
    if (_Count > 1152921504606846975UL)
    {
        bcec();
    }

    ulong sz = _Count * ((ulong)16UL);

    return (fu2.abi_400.detail.type_erasure.irq*)(sz == 0 ? null : (sz >= 4096 ? bcwt(sz) : @new(sz)));
}

internal static unsafe fu2.abi_400.detail.type_erasure.irn* AllocateIrnBlock(NativeInterop.isj* allocator, ulong _Count)
{
    if (_Count > 1152921504606846975UL)
    {
        bcec();
    }

    ulong sz = _Count * ((ulong)16UL);

    return (fu2.abi_400.detail.type_erasure.irn*)(sz == 0 ? null : (sz >= 4096 ? bcwt(sz) : @new(sz)));
}

internal static unsafe fu2.abi_400.detail.type_erasure.irm* AllocateIrmBlock(NativeInterop.isk* allocator, ulong _Count)
{
    if (_Count > 2305843009213693951UL)
    {
        bcec();
    }

    ulong sz = _Count * ((ulong)8UL);

    return (fu2.abi_400.detail.type_erasure.irm*)(sz == 0 ? null : (sz >= 4096 ? bcwt(sz) : @new(sz)));
}

/// <summary>
/// Frees a single 8-byte irm element.
/// </summary>
internal static unsafe void FreeIrmBlock(fu2.abi_400.detail.type_erasure.irm* me)
{
    bctc(((void*)me), ((ulong)8UL));
}

internal static unsafe fu2.abi_400.detail.type_erasure.irq* IdentityIrqValAlt(fu2.abi_400.detail.type_erasure.irq* _Val)
{
    return _Val;
}

internal static unsafe fu2.abi_400.detail.type_erasure.irq* IdentityIrqArgAlt(fu2.abi_400.detail.type_erasure.irq* _Arg)
{
    return _Arg;
}

internal static unsafe nt.thread_hang.ThreadHangTarget** IdentityTargetSlotAlt(nt.thread_hang.ThreadHangTarget** _Arg)
{
    return _Arg;
}

/// <summary>
/// Passes the callable itself to cibn with args, rather than a pointer read out of storage as
/// InvokeErasedStorage does.
/// </summary>
internal static unsafe void InvokeCallableW(nt.thread_hang.ng.__l2.iqw* callable,
NativeInterop.inx* args)
{
    cibn(callable, args);
}

/// <summary>
/// Passes the callable directly to cibh.
/// </summary>
internal static unsafe void DestroyCallableU(nt.thread_hang.nf.__l2.iqu* callable)
{
    cibh(callable);
}

/// <summary>
/// Frees _Count 8-byte elements. The count must match the one used with AllocateIrmArray or
/// AllocateIrmBlock; for example, 4 elements free 32 bytes.
/// </summary>
internal static unsafe void FreeIrmArray(NativeInterop.isk* _Al, fu2.abi_400.detail.type_erasure.irm* _Ptr, ulong _Count)
{
    bctc(((void*)_Ptr), _Count * ((ulong)8UL));
}

/// <summary>
/// 16-byte counterpart: 4 elements free 64 bytes. The irq and Alt versions below compute sizes the
/// same way.
/// </summary>
internal static unsafe void FreeIrnArray(NativeInterop.isj* _Al, fu2.abi_400.detail.type_erasure.irn* _Ptr, ulong _Count)
{
    bctc(((void*)_Ptr), _Count * ((ulong)16UL));
}

internal static unsafe void FreeIrqArray(NativeInterop.isi* _Al, fu2.abi_400.detail.type_erasure.irq* _Ptr, ulong _Count)
{
    bctc(((void*)_Ptr), _Count * ((ulong)16UL));
}

internal static unsafe nt.thread_hang.ng.__l2.iqw* IdentityCallableWPtr(nt.thread_hang.ng.__l2.iqw* _Arg)
{
    return _Arg;
}

internal static unsafe void FreeIrqArrayAlt(NativeInterop.isi* allocator, fu2.abi_400.detail.type_erasure.irq* _Ptr, ulong _Count)
{
    bctc(((void*)_Ptr), _Count * ((ulong)16UL));
}

internal static unsafe void FreeIrnArrayAlt(NativeInterop.isj* allocator, fu2.abi_400.detail.type_erasure.irn* _Ptr, ulong _Count)
{
    bctc(((void*)_Ptr), _Count * ((ulong)16UL));
}

internal static unsafe void FreeIrmArrayAlt(NativeInterop.isk* allocator, fu2.abi_400.detail.type_erasure.irm* _Ptr, ulong _Count)
{
    bctc(((void*)_Ptr), _Count * ((ulong)8UL));
}

/// <summary>
/// Placement form for the bb tag; returns _Where unchanged.
/// </summary>
internal static unsafe void* PlacementNew(ulong size, void* _Where, bb.__clr_placement_new_t tag)
{
    return _Where;
}

internal static void NoOpInit()
{
}

internal static unsafe NativeInterop.itb* IdentityItbRef(NativeInterop.itb* _Arg)
{
    return _Arg;
}

/// <summary>
/// Moves the ThreadPoolParam pointer from _Right into self and zeroes _Right, so afterwards only
/// self refers to the object.
/// </summary>
internal static unsafe NativeInterop.itb* MoveAssignThreadPoolParam(NativeInterop.itb* self, NativeInterop.itb* _Right)
{
    Hcp.ThreadPoolParam* _Old = (Hcp.ThreadPoolParam*)(*((long*)_Right));
    *((long*)_Right) = 0;
    *((long*)self) = ((long)(_Old));
    return self;
}

internal static unsafe Hcp.ThreadPoolParam* GetThreadPoolParamPointer(NativeInterop.itb* self)
{
    return (Hcp.ThreadPoolParam*)(*((long*)self));
}

/// <summary>
/// Frees the held ThreadPoolParam as 12 bytes when the slot is nonzero, leaving the word itself
/// unchanged.
/// </summary>
internal static unsafe void ReleaseThreadPoolParam(NativeInterop.itb* self)
{
    if (*((long*)self) != 0)
    {
        delete(((Hcp.ThreadPoolParam*)(*((long*)self))), ((ulong)12UL));
    }
}

/// <summary>
/// Stores _Ptr into the slot without reading the previous value.
/// </summary>
internal static unsafe NativeInterop.itb* SetThreadPoolParam(NativeInterop.itb* self, Hcp.ThreadPoolParam* _Ptr)
{
    *((long*)self) = ((long)(_Ptr));
    return self;
}

internal static unsafe NativeInterop.ito* IdentityItoRef(NativeInterop.ito* _Arg)
{
    return _Arg;
}

/// <summary>
/// Copies the ThreadPoolParam pointer from source into the block; _Val1 and the tag are not read.
/// </summary>
internal static unsafe NativeInterop.NativeBlock8Bytes92* InitItpFromParam(NativeInterop.NativeBlock8Bytes92* block, NativeInterop._One_then_variadic_args_t tag, NativeInterop.ito* _Val1, Hcp.ThreadPoolParam** source)
{
    *((long*)block) = *((long*)source);
    return block;
}

internal static unsafe NativeInterop.ito* CastToItoPointer(NativeInterop.NativeBlock8Bytes92* block)
{
    return (NativeInterop.ito*)block;
}

/// <summary>
/// Returns the held ThreadPoolParam pointer and zeroes the slot, so a later ReleaseThreadPoolParam
/// frees nothing.
/// </summary>
internal static unsafe Hcp.ThreadPoolParam* TakeThreadPoolParam(NativeInterop.itb* self)
{
    long _Res = *((long*)self);
    *((long*)self) = 0;
    return (Hcp.ThreadPoolParam*)_Res;
}

internal static unsafe NativeInterop.ito* CastToItoPointerAlt(NativeInterop.itb* self)
{
    return (NativeInterop.ito*)self;
}

/// <summary>
/// Deleter for ThreadPoolParam: frees _Ptr as 12 bytes, matching ReleaseThreadPoolParam.
/// </summary>
internal static unsafe void DeleteThreadPoolParam(NativeInterop.ito* deleter, Hcp.ThreadPoolParam* _Ptr)
{
    delete(((void*)_Ptr), ((ulong)12UL));
}

/// <summary>
/// Same copy as InitItpFromParam, selected by the zero-then-args tag.
/// </summary>
internal static unsafe NativeInterop.NativeBlock8Bytes92* InitItpZero(NativeInterop.NativeBlock8Bytes92* block, NativeInterop._Zero_then_variadic_args_t tag, Hcp.ThreadPoolParam** source)
{
    *((long*)block) = *((long*)source);
    return block;
}

internal static unsafe Hcp.ThreadPoolParam** IdentityThreadPoolParamSlot(Hcp.ThreadPoolParam** _Arg)
{
    return _Arg;
}

/// <summary>
/// Returns the old ThreadPoolParam pointer and writes the new word; nothing is freed here.
/// </summary>
internal static unsafe Hcp.ThreadPoolParam* ExchangeThreadPoolParam(Hcp.ThreadPoolParam** _Val, void** _New_val)
{
    long _Old_value = *((long*)_Val);  // read old value
    *((long*)_Val) = *((long*)_New_val);  // write new value
    return (Hcp.ThreadPoolParam*)_Old_value;
}

internal static unsafe Hcp.ThreadPoolParam** IdentityThreadPoolParamSlotAlt(Hcp.ThreadPoolParam** _Arg)
{
    return _Arg;
}

/// <summary>
/// Placement form for the fv tag; returns _Where unchanged.
/// </summary>
internal static unsafe void* PlacementNew(ulong size, void* _Where, fv.__clr_placement_new_t tag)
{
    return _Where;
}

/// <summary>
/// A negative HRESULT marks failure, so any value below zero goes to _com_issue_error. Zero and
/// positive codes such as 1 return silently.
/// </summary>
internal static void ThrowIfFailedHResult(int hr)
{
    if (hr < 0)
    {
        _com_issue_error(hr);
    }
}

/// <summary>
/// Hands the held string to ciki, then zeroes the slot, so a second call finds 0 and does nothing.
/// </summary>
internal static unsafe void ReleaseBstr(_bstr_t* bstr)
{
    if (*((long*)bstr) != 0)
    {
        ciki(*((long*)bstr));
        *((long*)bstr) = 0;
    }
}

/// <summary>
/// Same as ReleaseBstr, but passes the word to ciki as a pointer rather than as an integer.
/// </summary>
internal static unsafe void ReleaseBstrAlt(_bstr_t* bstr)
{
    if (*((long*)bstr) != 0)
    {
        ciki(((void*)(*((long*)bstr))));
        *((long*)bstr) = 0;
    }
}

/// <summary>
/// Treats the start of Data_t as a slot holding a wide character pointer.
/// </summary>
internal static unsafe char** CastToBstrCharSlot(_bstr_t.Data_t* data)
{
    return ((char**)data);
}

internal static unsafe void* AllocateRawBytes(ulong sz)
{
    return @new(sz);
}

/// <summary>
/// Copy-constructs a variant. VariantInit first marks the destination empty, so VariantCopy, which
/// clears its destination before copying, does not free leftover contents. A failed copy goes to
/// _com_issue_error.
/// </summary>
[SpecialNameAttribute()]
internal static unsafe _variant_t* CopyVariant(_variant_t* self, _variant_t* varSrc)
{
    VariantInit(((tagVARIANT*)(self)));
    int hrdst = VariantCopy(((tagVARIANT*)(self)), ((tagVARIANT*)(varSrc)));
    if (hrdst < 0)
    {
        _com_issue_error(hrdst);
    }

    return self;
}

/// <summary>
/// Wraps vsnprintf, which writes at most count characters including the terminator. It returns the
/// length the full output needs, so a result of count or more means truncation and a negative one
/// means an error.
/// </summary>
internal static unsafe int FormatNarrowToBuffer(sbyte* dst, ulong count,
sbyte* format,
sbyte* ap)
{
    return vsnprintf(dst, count, format, ap);
}

/// <summary>
/// Wide counterpart through vswprintf; its result is returned unchanged.
/// </summary>
internal static unsafe int FormatWideToBuffer(char* dst, ulong count,
char* format,
sbyte* ap)
{
    return vswprintf(dst, count, format, ap);
}

/// <summary>
/// Passes format and argument list first and the output last to ckfd, the reverse of this method's
/// parameter order; WriteWideFormatted does the same with ckfe.
/// </summary>
internal static unsafe void WriteNarrowFormatted(NativeInterop.Element2* output,
sbyte* format,
sbyte* ap)
{
    ckfd(format, ap, output);
}

internal static unsafe void WriteWideFormatted(NativeInterop.CharArrayVs* output,
char* format,
sbyte* ap)
{
    ckfe(format, ap, output);
}

/// <summary>
/// Derives the display scale from the screen's vertical logical DPI (GetDeviceCaps index 90),
/// taking 96 as 100 percent. 120 gives 125 and 144 gives 150, and the int cast truncates, so 100
/// gives 104. The screen DC is released before returning.
/// </summary>
internal static unsafe int GetDisplayScalePercent()
{
    HDC__* hdc = GetDC(null);
    int ldip = GetDeviceCaps(hdc, 90);
    _ = ReleaseDC(null, hdc);

    return (int)(ldip / 96.0 * 100);
}

/// <summary>
/// Runs cimy and then cimz on the same string, in that order, and returns it for chaining.
/// </summary>
internal static unsafe NativeInterop.CharArrayVs* FinalizeWideString(NativeInterop.CharArrayVs* input)
{
    cimy(input);
    cimz(input);

    return input;
}

/// <summary>
/// Squares by plain multiplication when the exponent is 2, so 3.0 gives 9.0. Other exponents go
/// through Math.Pow, so (2.0, 3) gives 8.0.
/// </summary>
internal static double RaiseToPower(double _Left, int _Right)
{
    if (_Right == 2)
    {
        return _Left * _Left;
    }
    else
    {
        return Math.Pow(_Left, _Right);
    }
}

/// <summary>
/// Appends the null-terminated wide string through cino and returns its result.
/// </summary>
internal static unsafe NativeInterop.CharArrayVs* AppendWideCString(NativeInterop.CharArrayVs* self,
char* _Ptr)
{
    return cino(self, _Ptr);
}

internal static unsafe NativeInterop.CharArrayVs* IdentityVsRef(NativeInterop.CharArrayVs* _Val)
{
    return _Val;
}

internal static unsafe void NoOpXpCompare(NativeInterop.CharAllocator* _Left, NativeInterop.CharAllocator* _Right)
{
}

/// <summary>
/// Appends _Count characters from _Ptr through cinu; AppendWideRangeAlt makes the same call shape
/// through bjbj.
/// </summary>
internal static unsafe NativeInterop.CharArrayVs* AppendWideRange(NativeInterop.CharArrayVs* self,
char* _Ptr,
ulong _Count)
{
    return cinu(self, _Ptr, _Count);
}

internal static unsafe NativeInterop.CharArrayVs* AppendWideRangeAlt(NativeInterop.CharArrayVs* self,
char* _Ptr,
ulong _Count)
{
    return bjbj(self, _Ptr, _Count);
}

/// <summary>
/// Compares two UTF-16 code units by value. U2 keeps the inputs as 2-byte characters and U1 returns
/// a one-byte bool.
/// </summary>
[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
internal static bool CharsEqual([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U2)] char _Left, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U2)] char _Right)
{
    return (char)(_Left == _Right ? 1 : 0) != 0;
}

/// <summary>
/// Passes both ranges to __std_find_end_2, which works on 2-byte elements, and casts the result
/// back to a char pointer.
/// </summary>
internal static unsafe char* FindWideSequenceEnd(char* _First1, char* _Last1, char* _First2, ulong _Count2)
{
    return ((char*)__std_find_end_2(((void*)_First1), ((void*)_Last1), ((void*)_First2), _Count2));
}

internal static unsafe NativeInterop.CharAllocator* IdentityXpRef(NativeInterop.CharAllocator* _Arg)
{
    return _Arg;
}

/// <summary>
/// Returns __std_mismatch_2's result for _Count 2-byte elements starting at both pointers.
/// </summary>
internal static unsafe ulong FindFirstMismatch(void* _First1, void* _First2, ulong _Count)
{
    return __std_mismatch_2(_First1, _First2, _Count);
}

internal static unsafe void* PlacementNew(ulong size, void* _Where, ea.__clr_placement_new_t tag)
{
    return _Where;
}

/// <summary>
/// Asks MultiByteToWideChar how many UTF-16 units _count bytes of _str need. A null output buffer
/// with size 0 makes it return the required length instead of converting.
/// </summary>
internal static unsafe ulong GetWideLengthFromNarrow(sbyte* _str, ulong _count)
{
    // The API takes an int length, so counts above int.MaxValue are rejected before the cast.
    if (_count > 2147483647)
    {
        throw new System.ArgumentOutOfRangeException("Size of string exceeds INT_MAX.");
    }
    else
    {
        ulong _length = ((ulong)MultiByteToWideChar(((uint)3), 0, ((sbyte*)_str), ((int)_count), ((char*)null), 0));

        // A zero result counts as failure only when there was input. Empty input needs 0 units,
        // passes this check and returns 1.
        if (_length == 0 && _count != 0)
        {
            throw new System.ArgumentException("Conversion from MultiByte to WideChar failed.  Please check the content of the string and/or locale settings.");
        }

        // One extra unit leaves room for a terminator; for example, 5 single-byte characters need
        // 5 units, so 6 is returned.
        return _length + 1;
    }
}

/// <summary>
/// Reads the handle's first word as a wide character pointer.
/// </summary>
internal static unsafe char* GetBstrCharPointer(msclr.interop.details.BufferHandle* handle)
{
    return (char*)(*((long*)handle));
}
}
