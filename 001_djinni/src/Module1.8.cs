partial class Module1 {
/// <summary>
/// Returns _Val unchanged. The Ko, Kp and Kq variants below differ only in pointer type, so none of
/// them reads or converts the node.
/// </summary>
internal static unsafe fu2.abi_400.detail.type_erasure.ErasedKnNode* CastKnNode(fu2.abi_400.detail.type_erasure.ErasedKnNode* _Val)
{
    return (_Val);
}
internal static unsafe fu2.abi_400.detail.type_erasure.ErasedKoNode* CastKoNode(fu2.abi_400.detail.type_erasure.ErasedKoNode* _Val)
{
    return (_Val);
}
internal static unsafe fu2.abi_400.detail.type_erasure.ErasedKpNode* CastKpNode(fu2.abi_400.detail.type_erasure.ErasedKpNode* _Val)
{
    return (_Val);
}
internal static unsafe fu2.abi_400.detail.type_erasure.ErasedKqNode* CastKqNode(fu2.abi_400.detail.type_erasure.ErasedKqNode* _Val)
{
    return (_Val);
}
/// <summary>
/// Reads the first pointer-sized word at from and returns it. Neither tag nor capacity affects the
/// result. The V, Y and B variants below take the same step.
/// </summary>
internal static unsafe void* ReadStoredPointerN(NativeInterop.AllocationTag tag
  , fu2.abi_400.detail.type_erasure.data_accessor* from, ulong capacity
  )
{
    return (*(void**  )from);
}
internal static unsafe void* ReadStoredPointerV(NativeInterop.AllocationTag tag
  , fu2.abi_400.detail.type_erasure.data_accessor* from, ulong capacity
  )
{
    return (*(void**  )from);
}
internal static unsafe void* ReadStoredPointerY(NativeInterop.AllocationTag tag
  , fu2.abi_400.detail.type_erasure.data_accessor* from, ulong capacity
  )
{
    return (*(void**  )from);
}
internal static unsafe void* ReadStoredPointerB(NativeInterop.AllocationTag tag
  , fu2.abi_400.detail.type_erasure.data_accessor* from, ulong capacity
  )
{
    return (*(void**  )from);
}
/// <summary>
/// Returns allocator itself, and other is not read. The result is therefore the same whatever other
/// holds, and the Kp, Ko and Kn variants below behave the same way.
/// </summary>
internal static unsafe NativeInterop.KqAllocator* CastKqAllocator(NativeInterop.KqAllocator* allocator, NativeInterop.KqAllocatorRef* other) {
    return allocator;
}
internal static unsafe NativeInterop.KpAllocator* CastKpAllocator(NativeInterop.KpAllocator* allocator, NativeInterop.KpAllocatorRef* other) {
    return allocator;
}
internal static unsafe NativeInterop.KoAllocator* CastKoAllocator(NativeInterop.KoAllocator* allocator, NativeInterop.KoAllocatorRef* other) {
    return allocator;
}
internal static unsafe NativeInterop.KnAllocator* CastKnAllocator(NativeInterop.KnAllocator* allocator, NativeInterop.KnAllocatorRef* other) {
    return allocator;
}
internal static unsafe fu2.abi_400.detail.type_erasure.ErasedKnNode* AllocateKnNodes(NativeInterop.KnAllocator* _Al, ulong _Count)
{
    // This check runs before size is computed, so every count that gets past it gives a product of
    // at most 2^64 − 64.
    if ((ulong  )288230376151711743uL < _Count    ) {
        bcec();
    }
    var size = (ulong  )(_Count * 64uL);
    void* memory;
    // A count of zero gives size zero and returns null without calling either allocator.
    if (size == 0uL    ) {
        memory = null;
    } else if (size >= 4096uL) {
        memory = bcwt(size);
    } else {
        memory = @new(size);
    }
    return (fu2.abi_400.detail.type_erasure.ErasedKnNode*  )memory;
}
internal static unsafe fu2.abi_400.detail.type_erasure.ErasedKoNode* AllocateKoNodes(NativeInterop.KoAllocator* _Al, ulong _Count)
{
    if ((ulong  )288230376151711743uL < _Count    ) {
        bcec();
    }
    var size = (ulong  )(_Count * 64uL);
    void* memory;
    if (size == 0uL    ) {
        memory = null;
    } else if (size >= 4096uL) {
        memory = bcwt(size);
    } else {
        memory = @new(size);
    }
    return (fu2.abi_400.detail.type_erasure.ErasedKoNode*  )memory;
}
/// <summary>
/// Kp nodes are 32 bytes, so the bound is 576460752303423487, whose product with 32 is 2^64 − 32.
/// The switch to bcwt at 4096 bytes comes at 128 nodes rather than at 64.
/// </summary>
internal static unsafe fu2.abi_400.detail.type_erasure.ErasedKpNode* AllocateKpNodes(NativeInterop.KpAllocator* _Al, ulong _Count)
{
    if ((ulong  )576460752303423487uL < _Count    ) {
        bcec();
    }
    var size = (ulong  )(_Count * 32uL);
    void* memory;
    if (size == 0uL    ) {
        memory = null;
    } else if (size >= 4096uL) {
        memory = bcwt(size);
    } else {
        memory = @new(size);
    }
    return (fu2.abi_400.detail.type_erasure.ErasedKpNode*  )memory;
}
/// <summary>
/// Same steps as AllocateKnNodes for 64-byte Kq nodes. For example, 100 nodes need 6400 bytes and
/// go to bcwt.
/// </summary>
internal static unsafe fu2.abi_400.detail.type_erasure.ErasedKqNode* AllocateKqNodes(NativeInterop.KqAllocator* _Al, ulong _Count)
{
    if ((ulong  )288230376151711743uL < _Count    ) {
        bcec();
    }
    var size = (ulong  )(_Count * 64uL);
    void* memory;
    if (size == 0uL    ) {
        memory = null;
    } else if (size >= 4096uL) {
        memory = bcwt(size);
    } else {
        memory = @new(size);
    }
    return (fu2.abi_400.detail.type_erasure.ErasedKqNode*  )memory;
}
/// <summary>
/// bfdg always runs on the node first. Only when bit 0 of flags is set is the node also passed to
/// delete with its 64-byte size. Other bits are not examined, so flags 2 acts like 0 and flags 3
/// acts like 1. The same address is returned in both cases.
/// </summary>
internal static unsafe void* FreeKnNodes(fu2.abi_400.detail.type_erasure.ErasedKnNode* node, uint flags) {
    bfdg((NativeInterop.RawStorage*  )node);
    if ((flags & 1u  ) != 0u    ) {
        delete((void*  )node, 64uL      );
    }
    return ((void*  )node);
}
/// <summary>
/// Same steps as FreeKnNodes for a Ko node: bfdg first, then a 64-byte delete when bit 0 of flags
/// is set.
/// </summary>
internal static unsafe void* FreeKoNodes(fu2.abi_400.detail.type_erasure.ErasedKoNode* node, uint flags) {
    bfdg((NativeInterop.RawStorage*  )node);
    if ((flags & 1u  ) != 0u    ) {
        delete((void*  )node, 64uL      );
    }
    return ((void*  )node);
}
/// <summary>
/// Same steps as FreeKnNodes for a Kq node, with the same 64-byte size and the same bit-0 test.
/// </summary>
internal static unsafe void* FreeKqNodes(fu2.abi_400.detail.type_erasure.ErasedKqNode* node, uint flags) {
    bfdg((NativeInterop.RawStorage*  )node);
    if ((flags & 1u  ) != 0u    ) {
        delete((void*  )node, 64uL      );
    }
    return ((void*  )node);
}
/// <summary>
/// Returns _Arg unchanged. The NoOp*Invoke methods paired with these pass-throughs have empty
/// bodies, so none of their arguments is read or written.
/// </summary>
internal static unsafe fu2.abi_400.detail.type_erasure.ErasedKnNode* PassThroughKn(fu2.abi_400.detail.type_erasure.ErasedKnNode* _Arg)
{
    return (_Arg);
}
/// <summary>
/// The body is empty, so node, table, data and capacity are left exactly as passed.
/// </summary>
internal static unsafe void NoOpKnInvoke(NativeInterop.AllocationTag tag
  , fu2.abi_400.detail.type_erasure.ErasedKnNode* node, fu2.abi_400.detail.type_erasure.tables.ErasedVTable* table
  , fu2.abi_400.detail.type_erasure.data_accessor* data, ulong capacity
  )
{
}
internal static unsafe fu2.abi_400.detail.type_erasure.ErasedKoNode* PassThroughKo(fu2.abi_400.detail.type_erasure.ErasedKoNode* _Arg)
{
    return (_Arg);
}
internal static unsafe void NoOpKoInvoke(NativeInterop.AllocationTag tag
  , fu2.abi_400.detail.type_erasure.ErasedKoNode* node, fu2.abi_400.detail.type_erasure.tables.ErasedVTable* table
  , fu2.abi_400.detail.type_erasure.data_accessor* data, ulong capacity
  )
{
}
internal static unsafe fu2.abi_400.detail.type_erasure.ErasedKpNode* PassThroughKp(fu2.abi_400.detail.type_erasure.ErasedKpNode* _Arg)
{
    return (_Arg);
}
internal static unsafe void NoOpKpInvoke(NativeInterop.AllocationTag tag
  , fu2.abi_400.detail.type_erasure.ErasedKpNode* node, fu2.abi_400.detail.type_erasure.tables.ErasedVTable* table
  , fu2.abi_400.detail.type_erasure.data_accessor* data, ulong capacity
  )
{
}
internal static unsafe fu2.abi_400.detail.type_erasure.ErasedKqNode* PassThroughKq(fu2.abi_400.detail.type_erasure.ErasedKqNode* _Arg)
{
    return (_Arg);
}
internal static unsafe void NoOpKqInvoke(NativeInterop.AllocationTag tag
  , fu2.abi_400.detail.type_erasure.ErasedKqNode* node, fu2.abi_400.detail.type_erasure.tables.ErasedVTable* table
  , fu2.abi_400.detail.type_erasure.data_accessor* data, ulong capacity
  )
{
}
/// <summary>
/// Reads the pointer stored in the first word of data and passes it to btlm; capacity is not read.
/// The Ko, Kr and Kp variants below follow the same pattern with btmb, btre and btrf and their own
/// pointer types.
/// </summary>
internal static unsafe void DisposeKnHeap(fu2.abi_400.detail.type_erasure.data_accessor* data
  , ulong capacity
  )
{
    btlm(*(nt.ThreadHelp.lc.__l2.ThreadHelpSlotD**  )data);
}
internal static unsafe void DisposeKoHeap(fu2.abi_400.detail.type_erasure.data_accessor* data
  , ulong capacity
  )
{
    btmb(*(fu2.abi_400.detail.type_erasure.TypeErasureHandle**  )data);
}
internal static unsafe void DisposeKrHeap(fu2.abi_400.detail.type_erasure.data_accessor* data
  , ulong capacity
  )
{
    btre(*(beo**  )data);
}
internal static unsafe void DisposeKpHeap(fu2.abi_400.detail.type_erasure.data_accessor* data
  , ulong capacity
  )
{
    btrf(*(bep**  )data);
}
/// <summary>
/// Matches AllocateKqNodes step for step. allocator is not read, so for the same count the two
/// produce the same size and the same allocator route.
/// </summary>
internal static unsafe fu2.abi_400.detail.type_erasure.ErasedKqNode* AllocateKqNodesAlt(NativeInterop.KqAllocator* allocator, ulong _Count)
{
    if ((ulong  )288230376151711743uL < _Count    ) {
        bcec();
    }
    var size = (ulong  )(_Count * 64uL);
    void* memory;
    if (size == 0uL    ) {
        memory = null;
    } else if (size >= 4096uL) {
        memory = bcwt(size);
    } else {
        memory = @new(size);
    }
    return (fu2.abi_400.detail.type_erasure.ErasedKqNode*  )memory;
}
/// <summary>
/// Matches AllocateKpNodes, including the 32-byte element size and the 576460752303423487 bound.
/// </summary>
internal static unsafe fu2.abi_400.detail.type_erasure.ErasedKpNode* AllocateKpNodesAlt(NativeInterop.KpAllocator* allocator, ulong _Count)
{
    if ((ulong  )576460752303423487uL < _Count    ) {
        bcec();
    }
    var size = (ulong  )(_Count * 32uL);
    void* memory;
    if (size == 0uL    ) {
        memory = null;
    } else if (size >= 4096uL) {
        memory = bcwt(size);
    } else {
        memory = @new(size);
    }
    return (fu2.abi_400.detail.type_erasure.ErasedKpNode*  )memory;
}
/// <summary>
/// Matches AllocateKoNodes with 64-byte elements. A zero count still returns null without any call.
/// </summary>
internal static unsafe fu2.abi_400.detail.type_erasure.ErasedKoNode* AllocateKoNodesAlt(NativeInterop.KoAllocator* allocator, ulong _Count)
{
    if ((ulong  )288230376151711743uL < _Count    ) {
        bcec();
    }
    var size = (ulong  )(_Count * 64uL);
    void* memory;
    if (size == 0uL    ) {
        memory = null;
    } else if (size >= 4096uL) {
        memory = bcwt(size);
    } else {
        memory = @new(size);
    }
    return (fu2.abi_400.detail.type_erasure.ErasedKoNode*  )memory;
}
internal static unsafe fu2.abi_400.detail.type_erasure.ErasedKnNode* AllocateKnNodesAlt(NativeInterop.KnAllocator* allocator, ulong _Count)
{
    if ((ulong  )288230376151711743uL < _Count    ) {
        bcec();
    }
    var size = (ulong  )(_Count * 64uL);
    void* memory;
    if (size == 0uL    ) {
        memory = null;
    } else if (size >= 4096uL) {
        memory = bcwt(size);
    } else {
        memory = @new(size);
    }
    return (fu2.abi_400.detail.type_erasure.ErasedKnNode*  )memory;
}
/// <summary>
/// Unlike FreeKqNodes, this takes no flags. bfdg runs, and then the node is always passed to bctc
/// with its 64-byte size. The Ko and Kn versions below do the same.
/// </summary>
internal static unsafe void ReleaseKqNodes(fu2.abi_400.detail.type_erasure.ErasedKqNode* me) {
    bfdg((NativeInterop.RawStorage*  )me);
    bctc((void*  )me, 64uL      );
}
internal static unsafe void ReleaseKoNodes(fu2.abi_400.detail.type_erasure.ErasedKoNode* me) {
    bfdg((NativeInterop.RawStorage*  )me);
    bctc((void*  )me, 64uL      );
}
internal static unsafe void ReleaseKnNodes(fu2.abi_400.detail.type_erasure.ErasedKnNode* me) {
    bfdg((NativeInterop.RawStorage*  )me);
    bctc((void*  )me, 64uL      );
}
/// <summary>
/// Passes callable straight to btlm with no change of type.
/// </summary>
internal static unsafe void DestroyCallableLc(nt.ThreadHelp.lc.__l2.ThreadHelpSlotD* callable) {
    btlm(callable);
}
/// <summary>
/// Reinterprets the ThreadHelpSlotC pointer as a TypeErasureHandle before calling btmb. The address
/// stays the same and only the static type changes.
/// </summary>
internal static unsafe void DestroyCallableLb(nt.ThreadHelp.lb.__l2.ThreadHelpSlotC* callable) {
    btmb((fu2.abi_400.detail.type_erasure.TypeErasureHandle*  )callable);
}
/// <summary>
/// Passes _Ptr to bctc with a byte count of _Count × 64. The byte count matches what
/// AllocateKnNodes computed only when _Count is the count passed to it. For example, 3 nodes give
/// 192 bytes. No bound check is made here.
/// </summary>
internal static unsafe void DeallocateKnNodes(NativeInterop.KnAllocator* _Al, fu2.abi_400.detail.type_erasure.ErasedKnNode* _Ptr, ulong _Count) {
    bctc((void*  )_Ptr, _Count * 64uL);
}
internal static unsafe void DeallocateKoNodes(NativeInterop.KoAllocator* _Al, fu2.abi_400.detail.type_erasure.ErasedKoNode* _Ptr, ulong _Count) {
    bctc((void*  )_Ptr, _Count * 64uL);
}
/// <summary>
/// Kp nodes use 32 bytes each, so 5 nodes give 160 bytes. That matches the size AllocateKpNodes
/// would have computed for the same count.
/// </summary>
internal static unsafe void DeallocateKpNodes(NativeInterop.KpAllocator* _Al, fu2.abi_400.detail.type_erasure.ErasedKpNode* _Ptr, ulong _Count) {
    bctc((void*  )_Ptr, _Count * 32uL);
}
internal static unsafe void DeallocateKqNodes(NativeInterop.KqAllocator* _Al, fu2.abi_400.detail.type_erasure.ErasedKqNode* _Ptr, ulong _Count) {
    bctc((void*  )_Ptr, _Count * 64uL);
}
/// <summary>
/// Same computation as DeallocateKqNodes, _Count × 64 bytes, and allocator is not read.
/// </summary>
internal static unsafe void DeallocateKqNodesAlt(NativeInterop.KqAllocator* allocator, fu2.abi_400.detail.type_erasure.ErasedKqNode* _Ptr, ulong _Count)
{
    bctc((void*  )_Ptr, _Count * 64uL);
}
internal static unsafe void DeallocateKpNodesAlt(NativeInterop.KpAllocator* allocator, fu2.abi_400.detail.type_erasure.ErasedKpNode* _Ptr, ulong _Count)
{
    // Same computation as DeallocateKpNodes, _Count × 32 bytes.
    bctc((void*  )_Ptr, _Count * 32uL);
}
internal static unsafe void DeallocateKoNodesAlt(NativeInterop.KoAllocator* allocator, fu2.abi_400.detail.type_erasure.ErasedKoNode* _Ptr, ulong _Count)
{
    bctc((void*  )_Ptr, _Count * 64uL);
}
internal static unsafe void DeallocateKnNodesAlt(NativeInterop.KnAllocator* allocator, fu2.abi_400.detail.type_erasure.ErasedKnNode* _Ptr, ulong _Count)
{
    bctc((void*  )_Ptr, _Count * 64uL);
}
/// <summary>
/// Returns _Where unchanged; size and tag do not affect the result, so no storage is obtained here.
/// The overloads taking dz, ak and be tag types do the same, and the tag type alone selects which
/// overload runs.
/// </summary>
internal static unsafe void* PlacementNew(ulong size, void* _Where, er.__clr_placement_new_t tag)
{
    return (_Where);
}
/// <summary>
/// Reinterprets the FilePath pointer as Element2, keeping the same address.
/// </summary>
internal static unsafe NativeInterop.Element2* CastFilePath(Hcp.FilePath* path) {
    return ((NativeInterop.Element2*  )path);
}
internal static unsafe TypeSafeFormat* PassThroughTypeSafeFormat(TypeSafeFormat* format)
{
    return (format);
}
internal static unsafe XLoggerTag* PassThroughXLoggerTag(XLoggerTag* tag)
{
    return (tag);
}
internal static unsafe XLoggerInfoNull* PassThroughXLoggerInfoNull(XLoggerInfoNull* info)
{
    return (info);
}
/// <summary>
/// Both destroy routes end in btsq. The EmbBuffer route first reinterprets its pointer as
/// EmoBuffer, so the two buffer types share one teardown call.
/// </summary>
internal static unsafe void DestroyEmbBuffer(NativeInterop.EmbBuffer* buffer) {
    btsq((NativeInterop.EmoBuffer*  )buffer);
}
internal static unsafe void DestroyEmoBuffer(NativeInterop.EmoBuffer* buffer) {
    btsq(buffer);
}
internal static unsafe nt.log.nc.__l2.ema* PassThroughEma(nt.log.nc.__l2.ema* _Arg)
{
    return (_Arg);
}
internal static unsafe NativeInterop.EmbBuffer* PassThroughEmb(NativeInterop.EmbBuffer* _Arg)
{
    return (_Arg);
}
/// <summary>
/// Returns true for any argument, including null; the pointer is never dereferenced.
/// </summary>
internal static unsafe bool IsEmaAlwaysTrue(nt.log.nc.__l2.ema* _Arg)
{
    return (true);
}
/// <summary>
/// Passes buffer to delete with a fixed 16-byte size only when _Dealloc is true. With false,
/// nothing is called.
/// </summary>
internal static unsafe void DeallocateEne(NativeInterop.EneBuffer* buffer, bool _Dealloc) {
    if (_Dealloc) {
        delete((void*  )buffer, 16uL      );
    }
}
internal static unsafe NativeInterop.EnfBuffer* PassThroughEnf(NativeInterop.EnfBuffer* buffer)
{
    return (buffer);
}
internal static unsafe nt.log.nc.__l2.ema* PassThroughEmaValue(nt.log.nc.__l2.ema* _Val)
{
    return (_Val);
}
internal static unsafe nt.log.nc.__l2.ema* PassThroughEmaArg(nt.log.nc.__l2.ema* _Arg)
{
    return (_Arg);
}
/// <summary>
/// Returns target, and source is not read. No fields of either object are written.
/// </summary>
[System.Runtime.CompilerServices.SpecialName]
internal static unsafe nt.log.nc.__l2.ema* AssignEma(nt.log.nc.__l2.ema* target, nt.log.nc.__l2.ema* source) {
    return target;
}
internal static unsafe nt.log.nc.__l2.ema* PassThroughEmaArgB(nt.log.nc.__l2.ema* _Arg)
{
    return (_Arg);
}
internal static unsafe void* PlacementNew(ulong size, void* _Where, dz.__clr_placement_new_t tag)
{
    return (_Where);
}
/// <summary>
/// Calls ckan with the stream and the values 2048 and 3584, then returns the same stream so calls
/// can be chained. ConfigureStreamFlags below uses a two-argument ckan call, and
/// ConfigureStreamSmall uses ckao.
/// </summary>
internal static unsafe NativeInterop.ios_base* ConfigureStreamWide(NativeInterop.ios_base* _Iosbase) {
    ckan(_Iosbase, 2048, 3584);
    return (_Iosbase);
}
internal static unsafe NativeInterop.ios_base* ConfigureStreamSmall(NativeInterop.ios_base* _Iosbase) {
    ckao(_Iosbase, 4);
    return (_Iosbase);
}
internal static unsafe NativeInterop.ios_base* ConfigureStreamFlags(NativeInterop.ios_base* _Iosbase) {
    ckan(_Iosbase, 4);
    return (_Iosbase);
}
/// <summary>
/// Reinterprets the absl streambuf pointer as an OStringStreamBuf before handing it to cjyg.
/// </summary>
internal static unsafe void FlushOStringStreambuf(absl.strings_internal.OStringStream.Streambuf* streambuf) {
    cjyg((NativeInterop.OStringStreamBuf*  )streambuf);
}
/// <summary>
/// The byte is converted to sbyte before beex, which keeps the bit pattern but makes values 128–255
/// negative; for example, 200 becomes −56. Whatever beex returns is returned.
/// </summary>
internal static unsafe NativeInterop.OStringStream* WriteOstrByte(NativeInterop.OStringStream* _Ostr, byte _Ch)
{
    return (beex(_Ostr, (sbyte  )(_Ch)));
}
/// <summary>
/// Reads the pointer stored in the iterator's first word. GetIteratorBase, GetIteratorPointerC and
/// GetIteratorPointerFill read the same word, as do the Dsf getters on their holder.
/// </summary>
internal static unsafe byte* GetIteratorPointer(NativeInterop.ByteIterator* iterator) {
    return (*(byte**  )iterator);
}
internal static unsafe byte* GetDsfPointer(absl.DsfPointerHolder* holder) {
    return (*(byte**  )holder);
}
/// <summary>
/// Adds i to the stored pointer after converting it to long; for example, i = 4 gives the address 4
/// bytes past the stored start. The holder itself is not changed.
/// </summary>
internal static unsafe byte* OffsetDsfPointer(absl.DsfPointerHolder* holder, ulong i) {
    return (*(byte**  )holder + (long  )i);
}
internal static unsafe byte* GetDsfData(absl.DsfPointerHolder* holder) {
    return (*(byte**  )holder);
}
internal static unsafe byte* GetIteratorBase(NativeInterop.ByteIterator* iterator) {
    return (*(byte**  )iterator);
}
/// <summary>
/// Writes the iterator's stored pointer plus _Offset into the cursor's first word and returns the
/// cursor, leaving the iterator untouched. With an offset of 0, the cursor receives the iterator's
/// pointer as is.
/// </summary>
internal static unsafe NativeInterop.ByteCursor2* SetCursorOffset(NativeInterop.ByteIterator* iterator, NativeInterop.ByteCursor2* cursor, ulong _Offset) {
    *(byte**  )cursor = *(byte**  )iterator + (long  )_Offset;
    return (cursor);
}
internal static unsafe byte* GetDsfStart(absl.DsfPointerHolder* holder) {
    return (*(byte**  )holder);
}
/// <summary>
/// fill is not read, so the result is the same as GetIteratorPointer.
/// </summary>
internal static unsafe byte* GetIteratorPointerFill(NativeInterop.ByteIterator* iterator, sbyte fill) {
    return (*(byte**  )iterator);
}
/// <summary>
/// Copies the single byte at value into the first byte of _Obj; source is not read.
/// AssignByteFromSource, AssignByteAt and AssignByteSlotB below do the same and return the block
/// they wrote.
/// </summary>
internal static unsafe void AssignByteSlot(NativeInterop.NativeLayoutBlock* _Obj, NativeInterop.ByteSource* source, byte* value) {
    *(byte*)_Obj = *value;
}
/// <summary>
/// Returns the byte pointer held at _It without advancing or changing it.
/// </summary>
internal static unsafe byte* DereferenceByteIterator(byte** _It)
{
    return (*_It);
}
internal static unsafe byte* DereferenceByteIteratorC(byte** _It)
{
    return (*_It);
}
/// <summary>
/// Calls bgwg on the range, then computes the destination end itself as _Dest + (_Last − _First)
/// instead of using a value from bgwg. A 10-byte range returns _Dest + 10, and an empty range
/// (_First == _Last) returns _Dest.
/// </summary>
internal static unsafe byte* CopyRangeAllocated(byte* _First, byte* _Last, byte* _Dest, NativeInterop.AssignableAie* _Al) {
    bgwg(_First, _Last, _Dest);
    return (byte*  )(_Last - _First + _Dest);
}
/// <summary>
/// Returns whatever btwl returns for the same three pointers; CopyByteRangeB below makes the
/// identical call.
/// </summary>
internal static unsafe byte* CopyByteRange2(byte* _First, byte* _Last, byte* _Dest) {
    return (btwl(_First, _Last, _Dest));
}
internal static unsafe byte* DereferenceByteIteratorJ(byte** _It)
{
    return (*_It);
}
/// <summary>
/// The body is empty, so neither the iterator nor the range is touched.
/// </summary>
internal static unsafe void NoOpIteratorRange(NativeInterop.ByteIterator* iterator, byte* first, byte* last) {
}
internal static unsafe NativeInterop.NativeLayoutBlock* AssignByteFromSource(NativeInterop.NativeLayoutBlock* block, NativeInterop.ByteSource source, byte* value) {
    *(byte*)block = *value;
    return block;
}
internal static unsafe NativeInterop.ByteSource* PassThroughByteSource(NativeInterop.ByteSource* _Arg)
{
    return (_Arg);
}
internal static unsafe NativeInterop.NativeLayoutBlock* AssignByteAt(NativeInterop.NativeLayoutBlock* _Location, NativeInterop.ByteSource* source, byte* value) {
    *(byte*)_Location = *value;
    return (_Location);
}
internal static unsafe byte* PassThroughBytePtr(byte* _Arg)
{
    return (_Arg);
}
internal static unsafe byte* CopyByteRangeB(byte* _First, byte* _Last, byte* _Dest) {
    return (btwl(_First, _Last, _Dest));
}
internal static unsafe byte* GetIteratorPointerC(NativeInterop.ByteIterator* iterator)
{
    return (*(byte**  )iterator);
}
internal static unsafe NativeInterop.NativeBlock3* AssignByteSlotB(NativeInterop.NativeBlock3* block, NativeInterop.IntegerTagThird tag, byte* value) {
    *(byte*)block = *value;
    return block;
}
internal static unsafe byte* PassThroughBytePtrJ(byte* _Arg)
{
    return (_Arg);
}
/// <summary>
/// Copies the one byte at value to _Ptr; allocator is not read.
/// </summary>
internal static unsafe void AssignByteAllocated(NativeInterop.AssignableAie* allocator, byte* _Ptr, byte* value) {
    *_Ptr = *value;
}
/// <summary>
/// Copies one byte to _Location and returns _Location, so the written address can be used directly
/// by the caller.
/// </summary>
internal static unsafe byte* AssignByteLocation(byte* _Location, byte* value) {
    *_Location = *value;
    return (_Location);
}
internal static unsafe void* PlacementNew(ulong size, void* _Where, ak.__clr_placement_new_t tag)
{
    return (_Where);
}
/// <summary>
/// Reinterprets the EpaHolder as an EppHolder and goes through DestroyEppHolder, so both types
/// share one teardown sequence.
/// </summary>
internal static unsafe void DestroyEpaHolder(NativeInterop.EpaHolder* holder) {
    DestroyEppHolder((NativeInterop.EppHolder*  )holder);
}
internal static unsafe NativeInterop.OpaqueBlock102* PassThroughBly(NativeInterop.OpaqueBlock102* _Arg)
{
    return (_Arg);
}
internal static unsafe NativeInterop.OpaqueBlock100* PassThroughEow(NativeInterop.OpaqueBlock100* _Arg)
{
    return (_Arg);
}
/// <summary>
/// True when the first word of _Left is null. _Right is not read, so this tests only the stored
/// pointer whatever is passed as _Right. IsEpoNull and IsBlzNull below work the same way.
/// </summary>
internal static unsafe bool IsBlyNull(NativeInterop.OpaqueBlock102* _Left, void* _Right)
{
    return (*(void**  )_Left == null);
}
/// <summary>
/// Reads the adapter pointer stored in the holder's first word without changing the holder.
/// </summary>
internal static unsafe nt.IDbDependsAdapter* GetDbDependsAdapter(NativeInterop.OpaqueBlock102* holder)
{
    return (*(nt.IDbDependsAdapter**  )holder);
}
internal static unsafe nt.DbDebugConfigAdapter* GetDbDebugConfigAdapter(NativeInterop.OpaqueBlock84* holder)
{
    return (*(nt.DbDebugConfigAdapter**  )holder);
}
internal static unsafe bool IsEpoNull(NativeInterop.OpaqueBlock84* _Left, void* _Right)
{
    return (*(void**  )_Left == null);
}
internal static unsafe nt.IDbDebugConfig* GetDbDebugConfig(NativeInterop.OpaqueBlock100* holder)
{
    return (*(nt.IDbDebugConfig**  )holder);
}
/// <summary>
/// Reinterprets the holder as an EprHolder for btyf. DestroyBlyHolder and DestroyEpoHolder below
/// follow the same pattern with btyh and btyk.
/// </summary>
internal static unsafe void DestroyEowHolder(NativeInterop.OpaqueBlock100* holder) {
    btyf((NativeInterop.EprHolder*  )holder);
}
internal static unsafe void DestroyBlyHolder(NativeInterop.OpaqueBlock102* holder) {
    btyh((NativeInterop.BnhHolder*  )holder);
}
internal static unsafe void DestroyEpoHolder(NativeInterop.OpaqueBlock84* holder) {
    btyk((NativeInterop.EpsHolder*  )holder);
}
/// <summary>
/// Order matters here. btyo sees the holder with its stored pointer intact; only afterwards is that
/// pointer read, the slot set to null, and the old pointer passed to bctc with a 16-byte size. Once
/// bctc receives the block, the holder no longer names it. A holder whose slot is already null
/// passes null to bctc.
/// </summary>
internal static unsafe void DestroyEppHolder(NativeInterop.EppHolder* holder) {
    btyo(holder);
    var pointer = (void*  )(*(void**  )holder);
    *(byte**)holder = null;
    bctc(pointer, 16uL      );
}
/// <summary>
/// Same sequence as DestroyEppHolder, with btyr called first.
/// </summary>
internal static unsafe void DestroyEpqHolder(NativeInterop.EpqHolder* holder) {
    btyr(holder);
    var pointer = (void*  )(*(void**  )holder);
    *(byte**)holder = null;
    bctc(pointer, 16uL      );
}
internal static unsafe nt.kj.__l2.EoyHandle* PassThroughEoy(nt.kj.__l2.EoyHandle* _Arg)
{
    return (_Arg);
}
/// <summary>
/// Returns holder; view is not read. PassThroughChvEpu below behaves the same way.
/// </summary>
internal static unsafe NativeInterop.ChvHolder* PassThroughChvEpt(NativeInterop.ChvHolder* holder, NativeInterop.EptView* view) {
    return holder;
}
internal static unsafe NativeInterop.ChvHolder* PassThroughChvEpu(NativeInterop.ChvHolder* holder, NativeInterop.EpuView* view) {
    return holder;
}
internal static unsafe nt.IDbDebugConfig* GetDbDebugConfigFromEpr(NativeInterop.EprHolder* holder)
{
    return (*(nt.IDbDebugConfig**  )holder);
}
internal static unsafe nt.IDbDependsAdapter* GetDbDependsAdapterFromBnh(NativeInterop.BnhHolder* holder)
{
    return (*(nt.IDbDependsAdapter**  )holder);
}
internal static unsafe nt.DbDebugConfigAdapter* GetDbDebugConfigAdapterFromEps(NativeInterop.EpsHolder* holder)
{
    return (*(nt.DbDebugConfigAdapter**  )holder);
}
/// <summary>
/// Only the pointer type changes: the holder's address is returned as an EpxView. The other
/// Cast*View helpers work the same way.
/// </summary>
internal static unsafe NativeInterop.EpxView* CastEppToEpx(NativeInterop.EppHolder* holder) {
    return ((NativeInterop.EpxView*  )holder);
}
internal static unsafe NativeInterop.EptView* CastEppToEpt(NativeInterop.EppHolder* holder) {
    return ((NativeInterop.EptView*  )holder);
}
internal static unsafe NativeInterop.EpyView* CastEpqToEpy(NativeInterop.EpqHolder* holder) {
    return ((NativeInterop.EpyView*  )holder);
}
internal static unsafe NativeInterop.EpuView* CastEpqToEpu(NativeInterop.EpqHolder* holder) {
    return ((NativeInterop.EpuView*  )holder);
}
/// <summary>
/// Returns true for any argument, including null.
/// </summary>
internal static unsafe bool IsEoyAlwaysTrue(nt.kj.__l2.EoyHandle* _Arg)
{
    return (true);
}
internal static unsafe NativeInterop.OpaqueBlock84* PassThroughEpo(NativeInterop.OpaqueBlock84* _Arg)
{
    return (_Arg);
}
internal static unsafe NativeInterop.EpuView* CastEqaToEpu(NativeInterop.EqaView* view) {
    return ((NativeInterop.EpuView*  )view);
}
internal static unsafe NativeInterop.EptView* CastEqbToEpt(NativeInterop.EqbView* view) {
    return ((NativeInterop.EptView*  )view);
}
internal static unsafe void NoOpEppHolder(NativeInterop.EppHolder* holder) {
}
internal static unsafe void NoOpEpqHolder(NativeInterop.EpqHolder* holder) {
}
internal static unsafe nt.kj.__l2.EoyHandle* PassThroughEoyValue(nt.kj.__l2.EoyHandle* _Val)
{
    return (_Val);
}
/// <summary>
/// Dereferences _Arg1 and passes the int value, not the pointer, to btwt together with _Obj and
/// both Element2 pointers. _Arg1 must therefore point to a readable int.
/// </summary>
internal static unsafe void InvokeEoyWithTypes(nt.kj.__l2.EoyHandle* _Obj, int* _Arg1, NativeInterop.Element2* first, NativeInterop.Element2* second) {
    btwt(_Obj, *_Arg1, first, second);
}
internal static unsafe nt.kj.__l2.EoyHandle* PassThroughEoyArg(nt.kj.__l2.EoyHandle* _Arg)
{
    return (_Arg);
}
/// <summary>
/// The body is empty; the pointer is not dereferenced.
/// </summary>
internal static unsafe void NoOpJsonValuePtrPtr(Json.Value*** _Obj) {
}
internal static unsafe NativeInterop.EqcList* PassThroughEqc(NativeInterop.EqcList* list, NativeInterop.EptView* view) {
    return list;
}
internal static unsafe void NoOpJsonValuePtrs(NativeInterop.EptView* view, Json.Value** _Ptr) {
}
internal static unsafe void NoOpErrorInfoPtr(Json.Reader.ErrorInfo** _Obj) {
}
internal static unsafe NativeInterop.EqeList* PassThroughEqe(NativeInterop.EqeList* list, NativeInterop.EpuView* view) {
    return list;
}
/// <summary>
/// The byte count is _Count × 8; for example, 4 entries give 32 bytes. DeallocateValuePtrPtrs and
/// DeallocateValuePtrs use the same 8-byte element size.
/// </summary>
internal static unsafe void DeallocateErrorInfoPtrs(NativeInterop.EqeList* list, Json.Reader.ErrorInfo** _Ptr, ulong _Count) {
    bctc((void*  )_Ptr, _Count * 8uL);
}
internal static unsafe void DeallocateValuePtrPtrs(NativeInterop.EqcList* list, Json.Value*** _Ptr, ulong _Count) {
    bctc((void*  )_Ptr, _Count * 8uL);
}
internal static unsafe void DeallocateValuePtrs(NativeInterop.EptView* view, Json.Value** _Ptr, ulong _Count) {
    bctc((void*  )_Ptr, _Count * 8uL);
}
/// <summary>
/// ErrorInfo elements are counted at 64 bytes each, so 2 elements give 128 bytes.
/// </summary>
internal static unsafe void DeallocateErrorInfos(NativeInterop.EpuView* view, Json.Reader.ErrorInfo* _Ptr, ulong _Count) {
    bctc((void*  )_Ptr, _Count * 64uL);
}
internal static unsafe nt.kj.__l2.EoyHandle* PassThroughEoyArgB(nt.kj.__l2.EoyHandle* _Arg)
{
    return (_Arg);
}
internal static unsafe void NoOpValuePtrLocation(Json.Value** _Location) {
}
internal static unsafe NativeInterop.EozHolder* PassThroughEoz(NativeInterop.EozHolder* _Arg)
{
    return (_Arg);
}
internal static unsafe Json.Reader.ErrorInfo* PassThroughErrorInfo(Json.Reader.ErrorInfo* _Ptr)
{
    return (_Ptr);
}
internal static unsafe Json.Value** PassThroughValuePtrPtr(Json.Value** _Ptr)
{
    return (_Ptr);
}
internal static unsafe NativeInterop.EpxView* CastEppView(NativeInterop.EppHolder* holder) {
    return ((NativeInterop.EpxView*  )holder);
}
internal static unsafe NativeInterop.EpyView* CastEpqView(NativeInterop.EpqHolder* holder) {
    return ((NativeInterop.EpyView*  )holder);
}
internal static unsafe void* PlacementNew(ulong size, void* _Where, be.__clr_placement_new_t tag)
{
    return (_Where);
}
/// <summary>
/// The body is empty, so processed and need_backup keep whatever values the caller put there. The
/// repair, plain and result event handlers below are empty in the same way.
/// </summary>
internal static unsafe void NoOpDbBackupEvent(nt.IDbEvents* events, NativeInterop.Element2* db_path, bool* processed, bool* need_backup) {
}
internal static unsafe void NoOpDbRepairEvent(nt.IDbEvents* events, NativeInterop.Element2* db_path, uint* repair_type) {
}
internal static unsafe void NoOpDbEvent(nt.IDbEvents* events, NativeInterop.Element2* db_path) {
}
/// <summary>
/// Reinterprets callback as CallbackStorage for bfhc. processed is not written here, unlike
/// ProcessDbEvent.
/// </summary>
internal static unsafe void NotifyDbEventCallback(nt.IDbEvents* events, NativeInterop.Element2* db_path, NativeInterop.NativeSequence* callback, bool* processed) {
    bfhc((NativeInterop.CallbackStorage*  )callback);
}
internal static unsafe void NoOpDbResultEvent(nt.IDbEvents* events, NativeInterop.Element2* db_path, bool is_success) {
}
/// <summary>
/// Each output is optional: a null pointer skips that output only. Passing null for processed still
/// computes need_backup from bubk(db_path).
/// </summary>
internal static unsafe void ProcessDbEvent(nt.EventBusDbEventsProcessor* processor, NativeInterop.Element2* db_path, bool* processed, bool* need_backup) {
    if (processed != null) {
        *(sbyte*)processed = 1;
    }
    if (need_backup != null) {
        *need_backup = bubk(db_path);
    }
}
internal static unsafe void NoOpDbEventProcessor(nt.EventBusDbEventsProcessor* processor, NativeInterop.Element2* db_path) {
}
internal static unsafe nt.ProxyDbFixEvent* GetProxyDbFixEvent(NativeInterop.OpaqueBlock114* holder)
{
    // Reads the event pointer stored in the holder's first word.
    return (*(nt.ProxyDbFixEvent**  )holder);
}
/// <summary>
/// Reinterprets the holder as an ErbHolder before buck.
/// </summary>
internal static unsafe void DestroyEraHolder(NativeInterop.OpaqueBlock114* holder) {
    buck((NativeInterop.ErbHolder*  )holder);
}
internal static unsafe NativeInterop.WbHandle* PassThroughWb(NativeInterop.WbHandle* _Arg)
{
    return (_Arg);
}
internal static unsafe NativeInterop.OpaqueBlock102* PassThroughBlyB(NativeInterop.OpaqueBlock102* _Arg)
{
    return (_Arg);
}
internal static unsafe nt.ProxyDbFixEvent* PassThroughProxyDbFixEvent(nt.ProxyDbFixEvent* _Val)
{
    return (_Val);
}
internal static unsafe nt.ProxyDbFixEvent* GetProxyDbFixEventFromErb(NativeInterop.ErbHolder* holder)
{
    return (*(nt.ProxyDbFixEvent**  )holder);
}
internal static unsafe bool IsBlzNull(NativeInterop.BlzHolder* _Left, void* _Right)
{
    return (*(void**  )_Left == null);
}
internal static unsafe NativeInterop.OpaqueBlock114* PassThroughEra(NativeInterop.OpaqueBlock114* _Arg)
{
    return (_Arg);
}
internal static unsafe nt.IDbEvents* GetDbEvents(NativeInterop.BnjHolder* holder)
{
    // Reads the IDbEvents pointer stored in the holder's first word.
    return (*(nt.IDbEvents**  )holder);
}
/// <summary>
/// Reads the pointer stored in the node's first word and returns the address 32 bytes past it,
/// without changing the node; a stored pointer p gives p + 32. GetErhFromErgB and GetErhFromEri
/// compute the same offset.
/// </summary>
internal static unsafe NativeInterop.ErhHandle* GetErhFromErg(NativeInterop.ErgNode* node) {
    return ( NativeInterop.ErhHandle*  )(*(byte**  )node + 32uL);
}
/// <summary>
/// Two blocks compare equal when they hold the same stored pointer. Only the addresses are
/// compared, not the data they point to.
/// </summary>
internal static unsafe bool AreEriEqual(NativeInterop.NativeBlock8_10* _Left, NativeInterop.NativeBlock8_10* _Right)
{
    return (*(void**  )_Left == *(void**  )_Right);
}
/// <summary>
/// Note the parameter order: source comes first and target second. The source's first word is
/// copied into the target, and the target is returned.
/// </summary>
internal static unsafe NativeInterop.ErgNode* AssignErgFromErj(NativeInterop.ErjNode* source, NativeInterop.ErgNode* target) {
    *(void**  )target = *(void**  )source;
    return (target);
}
internal static unsafe Hcp.eqz.HandlerContext* GetHandlerContext(NativeInterop.ErkNode* node)
{
    return (*(Hcp.eqz.HandlerContext**  )node);
}
internal static unsafe void DeallocateErk(NativeInterop.ErkNode* node) {
    // Hands the node to buem with no check of its contents.
    buem(node);
}
internal static unsafe void DestroyBlzHolder(NativeInterop.BlzHolder* holder) {
    // Reinterprets the BlzHolder as a BnjHolder before buef.
    buef((NativeInterop.BnjHolder*  )holder);
}
internal static void NoOpStatic() {
}
/// <summary>
/// Stores key into the node's first word and returns the node. list is not stored, so the node
/// records only key. InitEri and InitErt below do the same.
/// </summary>
internal static unsafe NativeInterop.ErgNode* InitErg(NativeInterop.ErgNode* node, NativeInterop.ErmKey* key, NativeInterop.ErnList* list) {
    *(void**  )node = key;
    return (node);
}
internal static unsafe NativeInterop.NativeBlock8_10* InitEri(NativeInterop.NativeBlock8_10* block, NativeInterop.ErmKey* key, NativeInterop.ErnList* list) {
    *(void**  )block = key;
    return (block);
}
internal static unsafe Hcp.eqz.HandlerContext* PassThroughHandlerContext(Hcp.eqz.HandlerContext* _Ptr)
{
    return (_Ptr);
}
internal static unsafe NativeInterop.ErhHandle* PassThroughErh(NativeInterop.ErhHandle* _Val)
{
    return (_Val);
}
/// <summary>
/// Returns allocator; _Al is not read.
/// </summary>
internal static unsafe NativeInterop.ErqAllocator* PassThroughErq(NativeInterop.ErqAllocator* allocator, NativeInterop.ErqAllocator* _Al) {
    return allocator;
}
internal static unsafe NativeInterop.ErtNode* InitErt(NativeInterop.ErtNode* node, NativeInterop.ErmKey* _Pnode, NativeInterop.ErnList* _Plist) {
    *(void**  )node = _Pnode;
    return (node);
}
internal static unsafe NativeInterop.ErhHandle* GetErhFromErgB(NativeInterop.ErgNode* node) {
    return ( NativeInterop.ErhHandle*  )(*(byte**  )node + 32uL);
}
internal static unsafe NativeInterop.ErnList* CastErnFromErj(NativeInterop.ErjNode* node) {
    return ((NativeInterop.ErnList*  )node);
}
internal static unsafe NativeInterop.ErqAllocator* CastErqFromErk(NativeInterop.ErkNode* node) {
    return ((NativeInterop.ErqAllocator*  )node);
}
[System.Runtime.CompilerServices.SpecialName]
internal static unsafe NativeInterop.ErqAllocator* AssignErq(NativeInterop.ErqAllocator* target, NativeInterop.ErqAllocator* source) {
    return target;
}
internal static unsafe NativeInterop.ErqAllocator* PassThroughErqArg(NativeInterop.ErqAllocator* _Arg)
{
    return (_Arg);
}
internal static unsafe Hcp.eqz.HandlerContext** PassThroughHandlerContextPtrs(Hcp.eqz.HandlerContext** _Arg)
{
    return (_Arg);
}
internal static unsafe Hcp.eqz.HandlerContext* GetHandlerContextAt2(Hcp.eqz.HandlerContext** _It)
{
    return (*_It);
}
internal static unsafe Hcp.eqz.HandlerContext* GetHandlerContextFromSe2(Hcp.eqz.HandlerContext** _Se)
{
    return (*_Se);
}
internal static unsafe NativeInterop.ErhHandle* PassThroughErhB(NativeInterop.ErhHandle* _Val)
{
    return (_Val);
}
internal static unsafe NativeInterop.ErnList* PassThroughErn(NativeInterop.ErnList* _Val)
{
    return (_Val);
}
internal static unsafe NativeInterop.BlzHolder* PassThroughBlz(NativeInterop.BlzHolder* _Arg)
{
    return (_Arg);
}
internal static unsafe NativeInterop.ErqAllocator* CastErqFromErp(NativeInterop.ErpView* view) {
    return ((NativeInterop.ErqAllocator*  )view);
}
/// <summary>
/// Calls buem only when the slot holds a non-null pointer, so an empty slot does nothing. The slot
/// is not cleared afterwards.
/// </summary>
internal static unsafe void DestroyErySlot(NativeInterop.ErySlot* slot) {
    if (*(void**  )slot != null) {
        buem(*(NativeInterop.ErhHandle**  )slot);
    }
}
internal static unsafe NativeInterop.ErhHandle* GetErhFromEri(NativeInterop.NativeBlock8_10* block) {
    return ( NativeInterop.ErhHandle*  )(*(byte**  )block + 32uL);
}
internal static unsafe NativeInterop.ErnList* CastErnView(NativeInterop.ErjNode* node) {
    return ((NativeInterop.ErnList*  )node);
}
internal static unsafe void ResetErj(NativeInterop.ErjNode* node) {
    // The same node address is passed twice, once viewed as ErnList and once as BlockPointer.
    bufr((NativeInterop.ErnList*  )node, (NativeInterop.BlockPointer*  )node);
}
internal static unsafe NativeInterop.ErqAllocator* CastErqView(NativeInterop.ErkNode* node) {
    return ((NativeInterop.ErqAllocator*  )node);
}
/// <summary>
/// HandlerContext elements are counted at 32 bytes each, so 3 contexts give 96 bytes.
/// </summary>
internal static unsafe void DeallocateHandlerContexts(NativeInterop.ErqAllocator* allocator, Hcp.eqz.HandlerContext* _Ptr, ulong _Count) {
    bctc((void*  )_Ptr, _Count * 32uL);
}
internal static unsafe NativeInterop.Element2* CastUiFromErh(NativeInterop.ErhHandle* _Val) {
    return ((NativeInterop.Element2*  )_Val);
}
internal static unsafe Hcp.eqz.HandlerContext** PassThroughHandlerContextPtrsB(Hcp.eqz.HandlerContext** _Arg)
{
    return (_Arg);
}
internal static unsafe Hcp.eqz.HandlerContext* PassThroughHandlerContextB(Hcp.eqz.HandlerContext* _Ptr)
{
    return (_Ptr);
}
internal static unsafe void DestroyHandlerContext(NativeInterop.ErqAllocator* allocator, Hcp.eqz.HandlerContext* _Ptr) {
    // Passes _Ptr with flags 0 to bugq; allocator is not read. DestroyHandlerContextAt below makes
    // the same call.
    bugq(_Ptr, 0u);
}
internal static unsafe NativeInterop.ErnList* PassThroughErnB(NativeInterop.ErnList* _Val)
{
    return (_Val);
}
internal static unsafe NativeInterop.ErqAllocator* CastErqFromErpView(NativeInterop.ErpView* view) {
    return ((NativeInterop.ErqAllocator*  )view);
}
internal static unsafe NativeInterop.BlockPointer* CastEsb(NativeInterop.ErjNode* node) {
    return ((NativeInterop.BlockPointer*  )node);
}
internal static unsafe NativeInterop.BwpHandle* CastBwpFromErj(NativeInterop.ErjNode* node) {
    return ((NativeInterop.BwpHandle*  )node);
}
/// <summary>
/// Writes the result of bugl on the node into the node's own first word, replacing whatever pointer
/// was there.
/// </summary>
internal static unsafe void InitErjFromEsb(NativeInterop.ErjNode* node) {
    *(NativeInterop.ErnList**  )node = bugl((NativeInterop.BlockPointer*  )node);
}
/// <summary>
/// Returns 576460752303423487 for any node. Multiplied by the 32-byte HandlerContext size used in
/// DeallocateHandlerContexts, that gives 2^64 − 32, so it is the largest count whose byte total
/// fits in a ulong.
/// </summary>
internal static unsafe ulong GetMaxHandlerSize(NativeInterop.ErkNode* node)
{
    return (576460752303423487uL);
}
internal static unsafe Hcp.eqz.HandlerContext* PassThroughHandlerContextC(Hcp.eqz.HandlerContext* _Arg)
{
    return (_Arg);
}
internal static unsafe void ConstructHandlerContext(NativeInterop.ErqAllocator* allocator, Hcp.eqz.HandlerContext* _Ptr, Hcp.eqz.HandlerContext* source) {
    // Calls buhb with the destination first and the source second; allocator is not read.
    buhb(_Ptr, source);
}
internal static unsafe void DestroyHandlerContextAt(Hcp.eqz.HandlerContext* _Location) {
    bugq(_Location, 0u);
}
internal static unsafe void DeallocateErm(NativeInterop.BlockPointer* _Al, NativeInterop.ErmKey* _Ptr) {
    // Uses a fixed 88-byte size, so the block at _Ptr is treated as one ErmKey, not an array.
    bctc((void*  )_Ptr, 88uL);
}
internal static unsafe Hcp.eqz.HandlerContext* AllocateHandlerContexts(NativeInterop.ErqAllocator* _Al, ulong* _Count) {
    // Dereferences _Count and forwards the value to the AllocateHandlerContexts overload that
    // takes a ulong. _Count must point to readable memory.
    return AllocateHandlerContexts(_Al, (ulong  )*_Count);
}
internal static unsafe ulong GetMaxHandlerCount(NativeInterop.ErqAllocator* allocator)
{
    return (576460752303423487uL);
}
/// <summary>
/// Reinterprets the 16-byte block as a BwpHandle at the same address.
/// </summary>
internal static unsafe NativeInterop.BwpHandle* CastBwpFromEsc(NativeInterop.NativeBlock16Bytes131* block) {
    return ((NativeInterop.BwpHandle*  )block);
}
}
