/*
 * Low-level helpers over raw native memory, mostly for allocation, pointer-sized copies and
 * fixed-layout access. They allocate typed arrays with overflow-checked byte sizes and release
 * blocks by handing an explicit byte size to bctc. Most other methods return their argument
 * unchanged, copy the first 4 or 8 bytes from one location to another, reinterpret a pointer as
 * another type, or forward to a native helper. Reader and writer lock wrappers store the mutex in
 * the lock object so the matching release can find it. Two fields, qcp and qcn, record the first
 * thread to claim each of two roles.
 */
using System.Runtime.CompilerServices;
using System.Threading;

internal partial class Module1
{
    /// <summary>
    /// Returns self and never reads _Al, so constructing from another allocator carries no state
    /// across.
    /// </summary>
    internal static unsafe NativeInterop.Allocator* ReturnFirstAllocator(NativeInterop.Allocator* self, NativeInterop.Allocator* _Al)
    {
        return self;
    }

    internal static unsafe NativeInterop.MapNode* AllocateArray40(NativeInterop.ArrayAllocator* self, ulong _Count)
    {
        if (_Count > 461168601842738790uL)
        {
            bcec();
        }

        ulong _Size = _Count * 40uL;
        void* _Ptr = ((_Size == 0uL)
                    ? (null)
                    : (((_Size >= 4096uL)
                        ? (bcwt(_Size))
                        : (@new(_Size)))));
        return (NativeInterop.MapNode*)_Ptr;
    }

    /// <summary>
    /// The byte size given to bctc is recomputed as _Count * 40, so it equals the allocated size
    /// only when the count used with AllocateArray40 for this pointer is passed again.
    /// </summary>
    internal static unsafe void DeallocateArray40(NativeInterop.ArrayAllocator* self, NativeInterop.MapNode* _Ptr, ulong _Count)
    {
        bctc((void*)_Ptr, _Count * 40uL);
    }

    internal static unsafe void NoOpDestroyA(NativeInterop.PaddedBlocks* self)
    {
    }

    /// <summary>
    /// Copies all 8 bytes of *value into the first 8 bytes of the record. The tag only selects this
    /// overload and is never read.
    /// </summary>
    internal static unsafe NativeInterop.StorageRecord* AssignInt64(NativeInterop.StorageRecord* self, NativeInterop.ByteSource tag, long* value)
    {
        *(long*)self = *value;
        return self;
    }

    /// <summary>
    /// Moves 4 bytes through an int view, so the bit pattern is unchanged: 0xFFFFFFFF is stored as
    /// the same bits and is not range-checked.
    /// </summary>
    internal static unsafe NativeInterop.StorageRecord* AssignInt32(NativeInterop.StorageRecord* self, NativeInterop.IntegerTag tag, uint* value)
    {
        *(int*)self = *(int*)value;
        return self;
    }

    /// <summary>
    /// Zeroes only the first byte, and leaves any later bytes of the block as they were.
    /// </summary>
    internal static unsafe NativeInterop.NativeLayoutBlock* ClearByte(NativeInterop.NativeLayoutBlock* self, NativeInterop.IntegerTagThird tag)
    {
        *(sbyte*)self = 0;
        return self;
    }

    internal static unsafe NativeInterop.BufferHandle** ReturnBufferHandle(NativeInterop.BufferHandle** _Val)
    {
        return _Val;
    }

    internal static unsafe NativeInterop.BufferHandle** ReturnBufferArg(NativeInterop.BufferHandle** _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Copies the 8-byte pointer held in other into _Location, so both slots then name the same
    /// BufferHandle. Nothing is freed or duplicated behind that pointer.
    /// </summary>
    internal static unsafe NativeInterop.BufferHandle** AssignBufferHandle(NativeInterop.BufferHandle** _Location, NativeInterop.BufferHandle** other)
    {
        *(long*)_Location = *(long*)other;
        return _Location;
    }

    /// <summary>
    /// Returns whatever bhgu returns for the two JSON locations. No copying happens here.
    /// </summary>
    internal static unsafe nlohmann.bgk* ForwardAssignJson(nlohmann.bgk* _Location, nlohmann.bgk* other)
    {
        return bhgu(_Location, other);
    }

    internal static unsafe NativeInterop.NodeHandle2* ReturnNodeHandle(NativeInterop.NodeHandle2* _Arg)
    {
        return _Arg;
    }

    internal static unsafe NativeInterop.MapNode** ReturnMapNodeSlot(NativeInterop.MapNode** _Val)
    {
        return _Val;
    }

    internal static unsafe NativeInterop.MapNode** ReturnMapNodeArg(NativeInterop.MapNode** _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Same pointer-slot copy as AssignBufferHandle, applied to MapNode slots. Afterwards both
    /// slots alias one node.
    /// </summary>
    internal static unsafe NativeInterop.MapNode** AssignMapNodeSlot(NativeInterop.MapNode** _Location, NativeInterop.MapNode** other)
    {
        *(long*)_Location = *(long*)other;
        return _Location;
    }

    internal static unsafe NativeInterop.Allocator* ReturnAllocatorArg(NativeInterop.Allocator* _Arg)
    {
        return _Arg;
    }

    internal static unsafe uint** ReturnUintIterator(uint** _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Dereferences the iterator slot and yields the element pointer it currently holds.
    /// </summary>
    internal static unsafe uint* DereferenceUintIterator(uint** _It)
    {
        return *_It;
    }

    internal static unsafe uint* ReadUintIteratorTarget(uint** _Se)
    {
        return *_Se;
    }

    internal static unsafe uint* ReadUintValuePointer(uint** _Val)
    {
        return *_Val;
    }

    /// <summary>
    /// Uses the same overflow guard as AllocateArray40 but only computes the size, so the two
    /// agree. For example, a count of 3 gives 120 bytes.
    /// </summary>
    internal static ulong ComputeByteSize40(ulong _Count)
    {
        if (_Count > 461168601842738790uL)
        {
            bcec();
        }

        return _Count * 40uL;
    }

    /// <summary>
    /// A pure reinterpretation: it returns the same address viewed as the other node type, with no
    /// conversion.
    /// </summary>
    internal static unsafe nlohmann.jd.__l2.bph* CastToNodeJd(NativeInterop.NodeRefJd* self)
    {
        return (nlohmann.jd.__l2.bph*)self;
    }

    internal static unsafe nlohmann.bpg* CastToNodeBpg(NativeInterop.NodeRefBpg* self)
    {
        return (nlohmann.bpg*)self;
    }

    internal static unsafe nlohmann.bpf* CastToNodeBpf(NativeInterop.NodeRefBpf* self)
    {
        return (nlohmann.bpf*)self;
    }

    internal static unsafe nlohmann.jg.__l2.bpe* CastToNodeBpe(NativeInterop.NodeRefBpe* self)
    {
        return (nlohmann.jg.__l2.bpe*)self;
    }

    internal static unsafe NativeInterop.IdentityHolder* CastToStringNode(NativeInterop.ConstNodeRef* self)
    {
        return (NativeInterop.IdentityHolder*)self;
    }

    internal static unsafe void NoOpDestroyIntValue(NativeInterop.StorageRecord* self)
    {
    }

    /// <summary>
    /// Copies only the first 8 bytes of other. Any bytes of self beyond that keep their previous
    /// contents.
    /// </summary>
    internal static unsafe nlohmann.jg.__l2.bpe* CopyAssignJgNode(nlohmann.jg.__l2.bpe* self, nlohmann.jg.__l2.bpe* other)
    {
        *(long*)self = *(long*)other;
        return self;
    }

    internal static unsafe nlohmann.bpf* CopyAssignBpfNode(nlohmann.bpf* self, nlohmann.bpf* other)
    {
        *(long*)self = *(long*)other;
        return self;
    }

    internal static unsafe nlohmann.bpg* CopyAssignBpgNode(nlohmann.bpg* self, nlohmann.bpg* other)
    {
        *(long*)self = *(long*)other;
        return self;
    }

    internal static unsafe nlohmann.jd.__l2.bph* CopyAssignJdNode(nlohmann.jd.__l2.bph* self, nlohmann.jd.__l2.bph* other)
    {
        *(long*)self = *(long*)other;
        return self;
    }

    /// <summary>
    /// Copies 8 bytes into the container's first field. The tag is ignored and only distinguishes
    /// this overload from the 32-bit one below.
    /// </summary>
    internal static unsafe NativeInterop.RecordContainer* AssignStreamInt64(NativeInterop.RecordContainer* self, NativeInterop.IntegerTagThird tag, long* value)
    {
        *(long*)self = *value;
        return self;
    }

    internal static unsafe NativeInterop.RecordContainer* AssignStreamInt32(NativeInterop.RecordContainer* self, NativeInterop.ByteSource tag, uint* value)
    {
        *(int*)self = *(int*)value;
        return self;
    }

    internal static unsafe nlohmann.jg.__l2.bpe* ReturnJgNode(nlohmann.jg.__l2.bpe* _Arg)
    {
        return _Arg;
    }

    internal static unsafe nlohmann.bpf* ReturnBpfNode(nlohmann.bpf* _Arg)
    {
        return _Arg;
    }

    internal static unsafe nlohmann.bpg* ReturnBpgNode(nlohmann.bpg* _Arg)
    {
        return _Arg;
    }

    internal static unsafe nlohmann.jd.__l2.bph* ReturnJdNode(nlohmann.jd.__l2.bph* _Arg)
    {
        return _Arg;
    }

    internal static unsafe NativeInterop.NodeHandle2* ReturnNodeHandleValue(NativeInterop.NodeHandle2* _Val)
    {
        return _Val;
    }

    internal static unsafe uint** ReturnUintSlot(uint** _Arg)
    {
        return _Arg;
    }

    internal static unsafe uint* ReturnUintPointer(uint* _Val)
    {
        return _Val;
    }

    internal static unsafe uint* ReturnUintPointerCopy(uint* _Ptr)
    {
        return _Ptr;
    }

    /// <summary>
    /// Hands the range from _First up to _Last, together with _Dest, to bhhw and returns its result
    /// unchanged.
    /// </summary>
    internal static unsafe uint* CopyUintRange(uint* _First, uint* _Last, uint* _Dest)
    {
        return bhhw(_First, _Last, _Dest);
    }

    /// <summary>
    /// Empty destructor: the type holds nothing that this code releases.
    /// </summary>
    internal static unsafe void NoOpDestroyQn(NativeInterop.bqn* self)
    {
    }

    internal static unsafe NativeInterop.BufferHandle* AllocateArray80(NativeInterop.SizeProvider* self, ulong _Count)
    {
        if (_Count > 230584300921369395uL)
        {
            bcec();
        }

        ulong _Size = _Count * 80uL;
        void* _Ptr = ((_Size == 0uL)
                    ? (null)
                    : (((_Size >= 4096uL)
                        ? (bcwt(_Size))
                        : (@new(_Size)))));
        return (NativeInterop.BufferHandle*)_Ptr;
    }

    internal static unsafe void NoOpDestroyStream(NativeInterop.RecordContainer* self)
    {
    }

    internal static unsafe NativeInterop.NativeSlotBlock* AssignStringInt32(NativeInterop.NativeSlotBlock* self, NativeInterop.IntegerTagThird tag, uint* value)
    {
        *(int*)self = *(int*)value;
        return self;
    }

    /// <summary>
    /// Stores the pointer value itself, so the block refers to the caller's sbyte data rather than
    /// holding its own copy of it.
    /// </summary>
    internal static unsafe NativeInterop.NativeSlotBlock* AssignStringPointer(NativeInterop.NativeSlotBlock* self, NativeInterop.awg tag, sbyte** value)
    {
        *(long*)self = *(long*)value;
        return self;
    }

    internal static unsafe NativeInterop.NativeSlotBlock* AssignStringPointerCopy(NativeInterop.NativeSlotBlock* self, NativeInterop.awg tag, sbyte** value)
    {
        *(long*)self = *(long*)value;
        return self;
    }

    /// <summary>
    /// Does nothing with either argument: _Val is not moved by *_Off.
    /// </summary>
    internal static unsafe void NoOpAdvanceUint(uint** _Val, long* _Off)
    {
    }

    /// <summary>
    /// The allocator is not used; the 4-byte value is written straight into *_Ptr.
    /// </summary>
    internal static unsafe void ConstructUintAllocator(NativeInterop.Allocator* allocator, uint* _Ptr, uint* value)
    {
        *(int*)_Ptr = *(int*)value;
    }

    /// <summary>
    /// Reads the count through the pointer and defers to AllocateUintArray, so the same overflow
    /// guard and zero-count null result apply.
    /// </summary>
    internal static unsafe uint* AllocateUintFromCount(NativeInterop.Allocator* _Al, ulong* _Count)
    {
        return AllocateUintArray(_Al, *_Count);
    }

    internal static unsafe NativeInterop.SizeProvider* ReturnBufAllocator(NativeInterop.SizeProvider* self, NativeInterop.SizeProvider* _Al)
    {
        return self;
    }

    internal static unsafe NativeInterop.JsonSetter* ReturnBlhAllocator(NativeInterop.JsonSetter* self, NativeInterop.JsonSetter* _Al)
    {
        return self;
    }

    internal static unsafe void NoOpDestroyStringValue(NativeInterop.NativeSlotBlock* self)
    {
    }

    /// <summary>
    /// Returns self without reading other. These allocator types have no state that this assignment
    /// copies.
    /// </summary>
    internal static unsafe NativeInterop.JsonSetter* CopyAssignBlh(NativeInterop.JsonSetter* self, NativeInterop.JsonSetter* other)
    {
        return self;
    }

    internal static unsafe NativeInterop.SizeProvider* CopyAssignBlf(NativeInterop.SizeProvider* self, NativeInterop.SizeProvider* other)
    {
        return self;
    }

    internal static unsafe NativeInterop.AnchorBlock* AssignAsciiPointer(NativeInterop.AnchorBlock* self, NativeInterop.awf tag, sbyte** value)
    {
        *(long*)self = *(long*)value;
        return self;
    }

    internal static unsafe NativeInterop.AnchorBlock* AssignAsciiPointerCopy(NativeInterop.AnchorBlock* self, NativeInterop.awf tag, sbyte** value)
    {
        *(long*)self = *(long*)value;
        return self;
    }

    internal static unsafe uint* AssignUint(uint* _Location, uint* value)
    {
        *(int*)_Location = *(int*)value;
        return _Location;
    }

    /// <summary>
    /// The same 8-byte pointer copy as AssignBufferHandle, but nothing is returned.
    /// </summary>
    internal static unsafe void AssignBufferHandleValue(NativeInterop.BufferHandle** _Obj, NativeInterop.BufferHandle** value)
    {
        *(long*)_Obj = *(long*)value;
    }

    internal static unsafe NativeInterop.JsonSetter* ReturnBlhArg(NativeInterop.JsonSetter* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Dereferences the iterator slot and returns the JsonValue pointer it holds.
    /// </summary>
    internal static unsafe nlohmann.JsonValue* ReturnBbdIterator(nlohmann.JsonValue** _It)
    {
        return *_It;
    }

    internal static unsafe nlohmann.JsonValue* ReadBbdIteratorTarget(nlohmann.JsonValue** _Se)
    {
        return *_Se;
    }

    internal static unsafe NativeInterop.SizeProvider* ReturnBlfArg(NativeInterop.SizeProvider* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Treats the first 8 bytes as a handle and passes it to bgle only when it is nonzero, so a
    /// zeroed value releases nothing. The field is left as it was after the call.
    /// </summary>
    internal static unsafe void ReleaseIfNonZero(NativeInterop.bqs* self)
    {
        if (*(long*)self != 0L)
        {
            bgle(*(long*)self);
        }
    }

    /// <summary>
    /// Ignores self and returns value unchanged.
    /// </summary>
    internal static unsafe NativeInterop.IdentityHolder* ReturnAbuArg(NativeInterop.MaxSizeProvider* self, NativeInterop.IdentityHolder* value)
    {
        return value;
    }

    internal static unsafe void NoOpDestroyAscii(NativeInterop.AnchorBlock* self)
    {
    }

    internal static unsafe uint* AllocateUintArray(NativeInterop.Allocator* self, ulong _Count)
    {
        if (_Count > 4611686018427387903uL)
        {
            bcec();
        }

        ulong _Size = _Count * 4uL;
        void* _Ptr = ((_Size == 0uL)
                    ? (null)
                    : (((_Size >= 4096uL)
                        ? (bcwt(_Size))
                        : (@new(_Size)))));
        return (uint*)_Ptr;
    }

    internal static unsafe NativeInterop.NativeBlock4* AssignStringRef(NativeInterop.NativeBlock4* self, NativeInterop.IntegerTag tag, sbyte** value)
    {
        *(long*)self = *(long*)value;
        return self;
    }

    internal static unsafe NativeInterop.NativeBlock4* AssignStringRefCopy(NativeInterop.NativeBlock4* self, NativeInterop.IntegerTag tag, sbyte** value)
    {
        *(long*)self = *(long*)value;
        return self;
    }

    internal static unsafe NativeInterop.BufferHandle** AssignBufferHandleSlot(NativeInterop.BufferHandle** _Location, NativeInterop.BufferHandle** value)
    {
        *(long*)_Location = *(long*)value;
        return _Location;
    }

    internal static unsafe NativeInterop.IdentityHolder* ReturnAbuPointer(NativeInterop.IdentityHolder* _Arg)
    {
        return _Arg;
    }

    internal static unsafe NativeInterop._One_then_variadic_args_t* ReturnVariadicArg(NativeInterop._One_then_variadic_args_t* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void NoOpDestroyStringRef(NativeInterop.NativeBlock4* self)
    {
    }

    internal static unsafe NativeInterop.NativeBlock5* AssignStringSecond(NativeInterop.NativeBlock5* self, NativeInterop.ByteSource tag, sbyte** value)
    {
        *(long*)self = *(long*)value;
        return self;
    }

    internal static unsafe NativeInterop.NativeBlock5* AssignStringSecondCopy(NativeInterop.NativeBlock5* self, NativeInterop.ByteSource tag, sbyte** value)
    {
        *(long*)self = *(long*)value;
        return self;
    }

    /// <summary>
    /// The allocator argument is unused; the slot at _Ptr is filled by bfed from value.
    /// </summary>
    internal static unsafe void ConstructBbdRange(NativeInterop.JsonSetter* allocator, nlohmann.JsonValue* _Ptr, nlohmann.JsonValue* value)
    {
        bfed(_Ptr, value);
    }

    /// <summary>
    /// Reads the first 8 bytes of self as head and passes self, viewed as a SizeProvider, with head
    /// and _Val to bhka. CreateBucketFromRef below does exactly the same.
    /// </summary>
    internal static unsafe NativeInterop.BufferHandle* CreateBucketFromValue(NativeInterop.MaxSizeProvider* self, NativeInterop.bjy* _Val)
    {
        long head = *(long*)self;
        return bhka((NativeInterop.SizeProvider*)self, head, _Val);
    }

    internal static unsafe void NoOpDestroyStringSecond(NativeInterop.NativeBlock5* self)
    {
    }

    internal static unsafe NativeInterop.BlockGroup* AssignPathPointer(NativeInterop.BlockGroup* self, NativeInterop.IntegerTagThird tag, sbyte** value)
    {
        *(long*)self = *(long*)value;
        return self;
    }

    internal static unsafe NativeInterop.BlockGroup* AssignPathPointerCopy(NativeInterop.BlockGroup* self, NativeInterop.IntegerTagThird tag, sbyte** value)
    {
        *(long*)self = *(long*)value;
        return self;
    }

    internal static unsafe nlohmann.JsonValue* AssignBbdNode(nlohmann.JsonValue* _Location, nlohmann.JsonValue* value)
    {
        return bfed(_Location, value);
    }

    internal static unsafe NativeInterop.BufferHandle* CreateBucketFromRef(NativeInterop.MaxSizeProvider* self, NativeInterop.bjy* value)
    {
        long head = *(long*)self;
        return bhka((NativeInterop.SizeProvider*)self, head, value);
    }

    internal static unsafe void NoOpDestroyPath(NativeInterop.BlockGroup* self)
    {
    }

    internal static unsafe NativeInterop.bjy* ReturnBjyArg(NativeInterop.bjy* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Placement form: no memory is obtained, size and tag are ignored, and the caller's address
    /// comes back as is. The matching delete below is empty.
    /// </summary>
    internal static unsafe void* PlacementNew(ulong size, void* _Where, cv.__clr_placement_new_t tag)
    {
        return _Where;
    }

    internal static unsafe void delete(void* memory, void* where, cv.__clr_placement_new_t tag)
    {
    }

    internal static void NoOpMemoryOrder(NativeInterop.memory_order _Order)
    {
    }

    /// <summary>
    /// _Bound is used as a mask, so it must be a power of two for the result to be aligned. Trace:
    /// with _Bound 16 and an address ending 0x1004, the masked offset is 4, raised to 16 - 4 = 12.
    /// With *_Space 100 and _Size 32, the checks 100 &gt;= 12 and 88 &gt;= 32 pass, so the pointer
    /// advances 12 bytes and *_Space becomes 88. If either check fails, null is returned and both
    /// *_Ptr and *_Space stay untouched.
    /// </summary>
    internal static unsafe void* AlignBufferSpace(ulong _Bound, ulong _Size, void** _Ptr, ulong* _Space)
    {
        ulong offset = (_Bound - 1uL) & (ulong)(*(long*)_Ptr);

        if (offset != 0uL)
        {
            offset = _Bound - offset;
        }

        // Testing *_Space >= offset before subtracting keeps the unsigned difference from wrapping
        // into a huge value.
        if ((*_Space >= offset) && ((*_Space - offset) >= _Size))
        {
            *_Ptr = (byte*)*_Ptr + offset;
            *_Space = *_Space - offset;
            return *_Ptr;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// LockMutex and UnlockMutex call the same natives, cjwm and cjwn, that the writer lock uses,
    /// so they pair with each other.
    /// </summary>
    internal static unsafe void LockMutex(absl.Mutex* mu)
    {
        cjwm(mu);
    }

    internal static unsafe void UnlockMutex(absl.Mutex* mu)
    {
        cjwn(mu);
    }

    /// <summary>
    /// The mutex is stored in the lock's first field before cjwo runs, so that ReleaseReaderLock
    /// can later pass the same mutex to cjwp.
    /// </summary>
    internal static unsafe absl.ReaderMutexLock* ConstructReaderLock(absl.ReaderMutexLock* self, absl.Mutex* mu)
    {
        *(absl.Mutex**)self = mu;
        cjwo(mu);
        return self;
    }

    internal static unsafe void ReleaseReaderLock(absl.ReaderMutexLock* self)
    {
        cjwp(*(absl.Mutex**)self);
    }

    /// <summary>
    /// Stores the mutex and then acquires it with cjwm. ReleaseWriterLock reads it back and calls
    /// cjwn.
    /// </summary>
    internal static unsafe absl.WriterMutexLock* ConstructWriterLock(absl.WriterMutexLock* self, absl.Mutex* mu)
    {
        *(absl.Mutex**)self = mu;
        cjwm(mu);
        return self;
    }

    internal static unsafe void ReleaseWriterLock(absl.WriterMutexLock* self)
    {
        cjwn(*(absl.Mutex**)self);
    }

    /// <summary>
    /// Encodes the flag as a full 8-byte word: 1 for true, 0 for false. The previous contents of
    /// the word are overwritten.
    /// </summary>
    internal static unsafe void SetAccessorEmpty(fu2.abi_400.detail.type_erasure.data_accessor* accessor, bool empty)
    {
        *(ulong*)accessor = empty ? 1uL : 0uL;
    }

    /// <summary>
    /// Reinterprets both handles as TypeErasureHandle, lets bhog do the assignment, and then
    /// returns self.
    /// </summary>
    internal static unsafe fu2.abi_400.detail.InnerTaskHandle* CopyAssignErasure(fu2.abi_400.detail.InnerTaskHandle* self, fu2.abi_400.detail.InnerTaskHandle* other)
    {
        bhog((fu2.abi_400.detail.type_erasure.TypeErasureHandle*)self,
            (fu2.abi_400.detail.type_erasure.TypeErasureHandle*)other);
        return self;
    }

    internal static unsafe fu2.abi_400.detail.btv* CopyAssignErasureVc(fu2.abi_400.detail.btv* self, fu2.abi_400.detail.btv* other)
    {
        bhoe((fu2.abi_400.detail.type_erasure.bvc*)self,
            (fu2.abi_400.detail.type_erasure.bvc*)other);
        return self;
    }

    internal static unsafe void ReleaseNetworkNode(nt.wrapper.nv.__l5.bue* self)
    {
        bfdg((NativeInterop.RawStorage*)self);
    }

    internal static unsafe Hcp.SingleThreadTaskRunner* ReadSingleThreadRunner(NativeInterop.AypHandle* self)
    {
        return *(Hcp.SingleThreadTaskRunner**)self;
    }

    /// <summary>
    /// Splits n with truncating division before calling bhkr. For n = 2500, the first part is 2 and
    /// the second is 500 * 4000000000 / 1000 = 2000000000. The multiplication happens before the
    /// final division, so the remainder is scaled without losing precision.
    /// </summary>
    internal static unsafe absl.Duration* SetDurationFromNanos(absl.Duration* self, ulong n)
    {
        bhkr(self,
            (long)n / 1000L,
            ((long)n - (long)n / 1000L * 1000L) * 4000000000L / 1000L);
        return self;
    }

    internal static unsafe nt.wrapper.NetworkService* ReadNetworkService(NativeInterop.bbq* self)
    {
        return *(nt.wrapper.NetworkService**)self;
    }

    internal static unsafe Hcp.RepeatingTimer* ReadRepeatingTimer(NativeInterop.OpaqueBlock46* self)
    {
        return *(Hcp.RepeatingTimer**)self;
    }

    internal static unsafe nt.wrapper.INetworkListener* ReadNetworkListener(NativeInterop.anm* self)
    {
        return *(nt.wrapper.INetworkListener**)self;
    }

    /// <summary>
    /// Two iterators are equal exactly when their first 8 bytes, the node pointer, match.
    /// </summary>
    internal static unsafe bool IsIteratorEqual(NativeInterop.bux* self, NativeInterop.bux* _Right)
    {
        return *(long*)self == *(long*)_Right;
    }

    /// <summary>
    /// The first field points at a node whose value lies 16 bytes past the node's start, and that
    /// address is returned.
    /// </summary>
    internal static unsafe NativeInterop.anm* GetNodeValueAddress(NativeInterop.buy* self)
    {
        return (NativeInterop.anm*)(*(byte**)self + 16);
    }

    /// <summary>
    /// True when the first field holds any nonzero pointer.
    /// </summary>
    internal static unsafe bool HasTimer(NativeInterop.OpaqueBlock46* self)
    {
        return *(long*)self != 0L;
    }

    /// <summary>
    /// Reads the status through cjwk with sequentially consistent ordering.
    /// </summary>
    internal static unsafe nt.wrapper.NetStatusType ReadNetStatusType(NativeInterop.bcn* self)
    {
        return cjwk((NativeInterop.bgr*)self, NativeInterop.memory_order.memory_order_seq_cst);
    }

    /// <summary>
    /// The copy runs from self into target, the reverse of the usual assignment direction, and
    /// target is returned.
    /// </summary>
    internal static unsafe NativeInterop.buy* CopyNodeLink(NativeInterop.buz* self, NativeInterop.buy* target)
    {
        *(long*)target = *(long*)self;
        return target;
    }

    internal static unsafe void ReleaseNodeLink(NativeInterop.buz* self)
    {
        bhrf(self);
    }

    internal static unsafe ulong* ReturnUlongPointer(NativeInterop.OpaqueBlock02* _Pr)
    {
        return (ulong*)_Pr;
    }

    internal static unsafe bool HasRunner(NativeInterop.AypHandle* self)
    {
        return *(long*)self != 0L;
    }

    /// <summary>
    /// Pointer arithmetic is in uint units: _Pos 3 yields the base plus 12 bytes. No bounds check
    /// is made.
    /// </summary>
    internal static unsafe uint* OffsetUintPointer(NativeInterop.BdcRef* self, ulong _Pos)
    {
        return *(uint**)self + _Pos;
    }

    /// <summary>
    /// Passes the same address as both arguments to bhto, viewed as two different types.
    /// </summary>
    internal static unsafe void ResetListNode(NativeInterop.OpaqueBlock28* self)
    {
        bhto((NativeInterop.bwe*)self, (NativeInterop.bwg*)self);
    }

    /// <summary>
    /// Records only the node pointer; the list argument is not stored.
    /// </summary>
    internal static unsafe NativeInterop.buy* SetNodeValue(NativeInterop.buy* self, NativeInterop.bvi* node, NativeInterop.bvj* list)
    {
        *(NativeInterop.bvi**)self = node;
        return self;
    }

    /// <summary>
    /// Same split as SetDurationFromNanos, but on a signed input, and C# division truncates toward
    /// zero. For v = -1500, the first part is -1 and the remainder is -500, giving -500 *
    /// 4000000000 / 1000 = -2000000000. Both parts therefore keep the sign of v.
    /// </summary>
    internal static unsafe absl.Duration* SetDurationFromSeconds(absl.Duration* self, long v, NativeInterop.avr tag)
    {
        bhkr(self, v / 1000L, (v - v / 1000L * 1000L) * 4000000000L / 1000L);
        return self;
    }

    internal static unsafe Hcp.RepeatingTimer* ReturnTimerArg(Hcp.RepeatingTimer* _Val)
    {
        return _Val;
    }

    internal static unsafe nt.wrapper.nh.__l2.btu* ReturnBtuArg(nt.wrapper.nh.__l2.btu* _Arg)
    {
        return _Arg;
    }

    internal static unsafe nt.wrapper.nq.__l2.btt* ReturnBttArg(nt.wrapper.nq.__l2.btt* _Arg)
    {
        return _Arg;
    }

    internal static unsafe NativeInterop.bhz* ReturnBhzArg(NativeInterop.bhz* _Arg)
    {
        return _Arg;
    }

    internal static unsafe nt.wrapper.no.__l2.bua* ReturnBuaArg(nt.wrapper.no.__l2.bua* _Arg)
    {
        return _Arg;
    }

    internal static unsafe nt.wrapper.nx.__l2.bub* ReturnBubArg(nt.wrapper.nx.__l2.bub* _Arg)
    {
        return _Arg;
    }

    internal static unsafe nt.wrapper.nw.__l2.buc* ReturnBucArg(nt.wrapper.nw.__l2.buc* _Arg)
    {
        return _Arg;
    }

    internal static unsafe nt.wrapper.oc.__l2.bud* ReturnBudArg(nt.wrapper.oc.__l2.bud* _Arg)
    {
        return _Arg;
    }

    internal static unsafe nt.wrapper.nv.__l5.bue* ReturnBueArg(nt.wrapper.nv.__l5.bue* _Arg)
    {
        return _Arg;
    }

    internal static unsafe NativeInterop.btz* ReturnBtzArg(NativeInterop.btz* _Arg)
    {
        return _Arg;
    }

    internal static unsafe NativeInterop.bty* ReturnBtyArg(NativeInterop.bty* _Arg)
    {
        return _Arg;
    }

    internal static unsafe NativeInterop.OpaqueBlock46* ReturnBclArg(NativeInterop.OpaqueBlock46* _Arg)
    {
        return _Arg;
    }

    internal static unsafe int* ReinterpretIntPointer(NativeInterop.bvo* _Source)
    {
        return (int*)_Source;
    }

    internal static unsafe int* ReinterpretIntPointerCopy(NativeInterop.bvo* _Source)
    {
        return (int*)_Source;
    }

    /// <summary>
    /// The nullValue argument is ignored; only the stored pointer is compared with zero.
    /// </summary>
    internal static unsafe bool IsNullNetworkListener(NativeInterop.anm* _Left, void* nullValue)
    {
        return *(long*)_Left == 0L;
    }

    internal static unsafe NativeInterop.btc* ReturnBtcArg(NativeInterop.btc* self)
    {
        return self;
    }

    internal static unsafe NativeInterop.bsy* ReturnBsyArg(NativeInterop.bsy* self)
    {
        return self;
    }

    /// <summary>
    /// Like GetNodeValueAddress: the value sits 16 bytes into the node that the iterator points at.
    /// </summary>
    internal static unsafe NativeInterop.anm* GetIteratorNodeValue(NativeInterop.bux* self)
    {
        return (NativeInterop.anm*)(*(byte**)self + 16);
    }

    /// <summary>
    /// Stores only the node pointer; _Plist is not recorded.
    /// </summary>
    internal static unsafe NativeInterop.bux* SetIteratorNode(NativeInterop.bux* self, NativeInterop.bvi* _Pnode, NativeInterop.bvj* _Plist)
    {
        *(NativeInterop.bvi**)self = _Pnode;
        return self;
    }

    internal static unsafe Hcp.RepeatingTimer* ReadCmTimer(NativeInterop.bcm* self)
    {
        return *(Hcp.RepeatingTimer**)self;
    }

    internal static unsafe bool IsBpoEqual(NativeInterop.bpo* self, NativeInterop.bpo* _Right)
    {
        return *(long*)self == *(long*)_Right;
    }

    internal static unsafe NativeInterop.OpaqueBlock02* GetNodeValueAddressAxx(NativeInterop.NodeHandle2* self)
    {
        return (NativeInterop.OpaqueBlock02*)(*(byte**)self + 16);
    }

    /// <summary>
    /// Returns whatever bhsa yields for the key that _Keyval points at.
    /// </summary>
    internal static unsafe ulong FindByKey(NativeInterop.biy* self, ulong* _Keyval)
    {
        return bhsa(self, _Keyval);
    }

    internal static unsafe ulong* ReturnUlongPointerCopy(NativeInterop.OpaqueBlock02* _Pr)
    {
        return (ulong*)_Pr;
    }

    /// <summary>
    /// Constant 16, the same figure returned by GetBlockSize16Copy and GetBlockSize16Alt.
    /// </summary>
    internal static ulong GetBlockSize16()
    {
        return 16uL;
    }

    internal static ulong GetBlockSize16Copy()
    {
        return 16uL;
    }

    internal static unsafe fu2.abi_400.detail.type_erasure.data_accessor* CastToDataAccessor(fu2.abi_400.detail.type_erasure.bhc* self)
    {
        return (fu2.abi_400.detail.type_erasure.data_accessor*)self;
    }

    internal static unsafe void ResetListHead(NativeInterop.bvs* self)
    {
        bhto((NativeInterop.bwe*)self, (NativeInterop.bwg*)self);
    }

    internal static unsafe Hcp.SingleThreadTaskRunner* ReadBhbRunner(NativeInterop.bhb* self)
    {
        return *(Hcp.SingleThreadTaskRunner**)self;
    }

    internal static unsafe NativeInterop.bsy* CopyAssignBsy(NativeInterop.bsy* self, NativeInterop.bsy* other)
    {
        return self;
    }

    internal static unsafe NativeInterop.btc* CopyAssignBtc(NativeInterop.btc* self, NativeInterop.btc* other)
    {
        return self;
    }

    internal static unsafe void ReleaseErasureNode(fu2.abi_400.detail.type_erasure.bvn* self)
    {
        bfdg((NativeInterop.RawStorage*)self);
    }

    /// <summary>
    /// Hands the timer to cjwv. ResetTimer makes the same call but also returns its result.
    /// </summary>
    internal static unsafe void DisposeTimer(Hcp.RepeatingTimer* _Obj)
    {
        cjwv(_Obj);
    }

    internal static unsafe NativeInterop.bsy* ReturnBsyArgCopy(NativeInterop.bsy* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Ignores its argument and reports true for every input, including null. The other Is...Valid
    /// checks below do the same.
    /// </summary>
    internal static unsafe bool IsBttValid(nt.wrapper.nq.__l2.btt* _Arg)
    {
        return true;
    }

    internal static unsafe bool IsBuaValid(nt.wrapper.no.__l2.bua* _Arg)
    {
        return true;
    }

    internal static unsafe bool IsBubValid(nt.wrapper.nx.__l2.bub* _Arg)
    {
        return true;
    }

    internal static unsafe bool IsBucValid(nt.wrapper.nw.__l2.buc* _Arg)
    {
        return true;
    }

    internal static unsafe ulong* ReturnUlongArg(ulong* _Arg)
    {
        return _Arg;
    }

    internal static unsafe bool IsNullBvz(NativeInterop.bvz* _Left, void* nullValue)
    {
        return *(long*)_Left == 0L;
    }

    internal static unsafe bool IsBudValid(nt.wrapper.oc.__l2.bud* _Arg)
    {
        return true;
    }

    internal static unsafe NativeInterop.btc* ReturnBtcArgCopy(NativeInterop.btc* _Arg)
    {
        return _Arg;
    }

    internal static unsafe NativeInterop.anm* ReturnAnmArg(NativeInterop.anm* _Arg)
    {
        return _Arg;
    }

    internal static unsafe uint* ReturnUintArg(uint* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Frees exactly 32 bytes whatever _Ptr points to; the allocator argument is unused.
    /// </summary>
    internal static unsafe void ReleaseNodeBuffer32(NativeInterop.bwc* _Al, NativeInterop.bvi* _Ptr)
    {
        bctc((void*)_Ptr, 32uL);
    }

    internal static unsafe NativeInterop.bwc* ReturnBwcArg(NativeInterop.bwc* _Arg)
    {
        return _Arg;
    }

    internal static unsafe bool IsListenerEqual(NativeInterop.anm* _Left, NativeInterop.anm* _Right)
    {
        return *(long*)_Left == *(long*)_Right;
    }

    internal static unsafe long* ReinterpretLongPointer(NativeInterop.ya* _Source)
    {
        return (long*)_Source;
    }

    /// <summary>
    /// Releases the 16-byte block only when _Dealloc is true. Otherwise self is left allocated for
    /// the caller.
    /// </summary>
    internal static unsafe void DeallocateIfNeeded(NativeInterop.bwa* self, bool _Dealloc)
    {
        if (_Dealloc)
        {
            delete((void*)self, 16uL);
        }
    }

    internal static unsafe void ReleaseNetworkHandle(NativeInterop.bvz* self)
    {
        biay((NativeInterop.bwh*)self);
    }

    internal static unsafe nt.notify.INetworkNotify* ReadNotifyListener(NativeInterop.bwh* self)
    {
        return *(nt.notify.INetworkNotify**)self;
    }

    /// <summary>
    /// The list element lies 32 bytes past the start of the node held in the first field.
    /// </summary>
    internal static unsafe NativeInterop.bwj* GetListNodeAddress(NativeInterop.bwi* self)
    {
        return (NativeInterop.bwj*)(*(byte**)self + 32);
    }

    internal static unsafe bool IsBwkEqual(NativeInterop.NativeBlock8_09* self, NativeInterop.NativeBlock8_09* _Right)
    {
        return *(long*)self == *(long*)_Right;
    }

    internal static unsafe NativeInterop.bwi* CopyBwlToBwi(NativeInterop.bwl* self, NativeInterop.bwi* target)
    {
        *(long*)target = *(long*)self;
        return target;
    }

    internal static unsafe Hcp.buw.HandlerContext* ReadHandlerContext(NativeInterop.bwm* self)
    {
        return *(Hcp.buw.HandlerContext**)self;
    }

    internal static unsafe void DestroyHandlerNode(NativeInterop.bwm* self)
    {
        bibj(self);
    }

    /// <summary>
    /// A zero qcp means no thread has claimed this role yet. The first caller stores its id from
    /// cjwq and gets true. Later calls return true only for that same thread: if thread 7 claims
    /// first, thread 9 then gets false and thread 7 keeps getting true.
    /// </summary>
    internal static bool TryClaimFirstThread()
    {
        uint threadId = cjwq();
        if (qcp == 0u)
        {
            qcp = threadId;
            return true;
        }

        return qcp == threadId;
    }

    internal static unsafe NativeInterop.OpaqueBlock02* GetBpoNodeAddress(NativeInterop.bpo* self)
    {
        return (NativeInterop.OpaqueBlock02*)(*(byte**)self + 16);
    }

    internal static unsafe NativeInterop.bwc* CastToBwc(NativeInterop.buz* self)
    {
        return (NativeInterop.bwc*)self;
    }

    internal static ulong GetBlockSize16Alt()
    {
        return 16uL;
    }

    /// <summary>
    /// Same claim logic as TryClaimFirstThread, but tracked in qcn, so the two roles can be claimed
    /// by different threads.
    /// </summary>
    internal static bool TryClaimSecondThread()
    {
        uint threadId = cjwq();
        if (qcn == 0u)
        {
            qcn = threadId;
            return true;
        }

        return qcn == threadId;
    }

    /// <summary>
    /// The element sits 32 bytes past the start of the node held in the first field.
    /// </summary>
    internal static unsafe NativeInterop.Element2* GetBwoValueAddress(NativeInterop.bwo* self)
    {
        return (NativeInterop.Element2*)(*(byte**)self + 32);
    }

    internal static unsafe NativeInterop.bwe* CastToBwe(NativeInterop.bvs* self)
    {
        return (NativeInterop.bwe*)self;
    }

    internal static unsafe NativeInterop.bwg* CastToBwg(NativeInterop.bvs* self)
    {
        return (NativeInterop.bwg*)self;
    }

    internal static unsafe NativeInterop.Allocator* ReturnAllocatorCopy(NativeInterop.Allocator* self)
    {
        return self;
    }

    internal static unsafe NativeInterop.Element2* ReturnUiArg(NativeInterop.Element2* _Val)
    {
        return _Val;
    }

    internal static unsafe NativeInterop.bwc* CopyAssignBwc(NativeInterop.bwc* self, NativeInterop.bwc* other)
    {
        return self;
    }

    internal static unsafe NativeInterop.bwi* SetListNodeLink(NativeInterop.bwi* self, NativeInterop.bwq* node, NativeInterop.bwr* list)
    {
        *(NativeInterop.bwq**)self = node;
        return self;
    }

    internal static unsafe NativeInterop.NativeBlock8_09* SetBwkNodeLink(NativeInterop.NativeBlock8_09* self, NativeInterop.bwq* node, NativeInterop.bwr* list)
    {
        *(NativeInterop.bwq**)self = node;
        return self;
    }

    internal static unsafe NativeInterop.awh* ReturnAwhArg(NativeInterop.awh* _Arg)
    {
        return _Arg;
    }

    internal static unsafe NativeInterop.awk* ReturnAwkArg(NativeInterop.awk* _Arg)
    {
        return _Arg;
    }

    internal static unsafe Hcp.RepeatingTimer* ResetTimer(Hcp.RepeatingTimer* _Location)
    {
        return cjwv(_Location);
    }

    internal static unsafe fu2.abi_400.detail.type_erasure.bvm* ReturnErasureBvmArg(fu2.abi_400.detail.type_erasure.bvm* _Arg)
    {
        return _Arg;
    }

    internal static unsafe bool IsNullBwu(NativeInterop.OpaqueBlock122* _Left, void* nullValue)
    {
        return *(long*)_Left == 0L;
    }

    internal static unsafe fu2.abi_400.detail.type_erasure.bvn* ReturnErasureBvnArg(fu2.abi_400.detail.type_erasure.bvn* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void AssignUintTarget(uint* _Obj, uint* value)
    {
        *(int*)_Obj = *(int*)value;
    }

    internal static unsafe void ConstructUintAllocatorCopy(NativeInterop.Allocator* allocator, uint* _Ptr, uint* value)
    {
        *(int*)_Ptr = *(int*)value;
    }

    internal static unsafe uint* ReadUintIteratorValue(uint** _It)
    {
        return *_It;
    }

    /// <summary>
    /// Exchanges the two bytes through a temporary. If both pointers are the same, the byte is left
    /// as it was.
    /// </summary>
    internal static unsafe void SwapBytes(sbyte* _Left, sbyte* _Right)
    {
        sbyte temp = *_Left;
        *_Left = *_Right;
        *_Right = temp;
    }

    /// <summary>
    /// Stores the pointer itself, not the ulong it points to.
    /// </summary>
    internal static unsafe NativeInterop.bww* SetBwwValue(NativeInterop.bww* self, ulong* value)
    {
        *(ulong**)self = value;
        return self;
    }

    internal static unsafe ulong* ReturnUlongPointerValue(NativeInterop.OpaqueBlock02* _Val)
    {
        return (ulong*)_Val;
    }

    internal static unsafe void NoOpDestroyBviSlot(NativeInterop.bvi** _Obj)
    {
    }

    internal static unsafe NativeInterop.bwc* ReturnBwcArgCopy(NativeInterop.bwc* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Frees exactly 64 bytes at _Ptr; _Al is not read.
    /// </summary>
    internal static unsafe void ReleaseBwgBuffer64(NativeInterop.bwg* _Al, NativeInterop.bwy* _Ptr)
    {
        bctc((void*)_Ptr, 64uL);
    }

    internal static unsafe NativeInterop.btc* ReturnBtcArgAlt(NativeInterop.btc* _Arg)
    {
        return _Arg;
    }

    internal static unsafe nt.wrapper.nv.__l5.bue* ReturnBueArgCopy(nt.wrapper.nv.__l5.bue* _Arg)
    {
        return _Arg;
    }

    internal static unsafe nt.wrapper.oc.__l2.bud* ReturnBudValue(nt.wrapper.oc.__l2.bud* _Val)
    {
        return _Val;
    }

    internal static unsafe nt.wrapper.oc.__l2.bud* ReturnBudArgCopy(nt.wrapper.oc.__l2.bud* _Arg)
    {
        return _Arg;
    }

    internal static unsafe nt.wrapper.nw.__l2.buc* ReturnBucValue(nt.wrapper.nw.__l2.buc* _Val)
    {
        return _Val;
    }

    /// <summary>
    /// The reset is done entirely by bhlu on the object in place.
    /// </summary>
    internal static unsafe void ResetBucState(nt.wrapper.nw.__l2.buc* _Obj)
    {
        bhlu(_Obj);
    }

    internal static unsafe nt.wrapper.nw.__l2.buc* ReturnBucArgCopy(nt.wrapper.nw.__l2.buc* _Arg)
    {
        return _Arg;
    }

    internal static unsafe nt.wrapper.nx.__l2.bub* ReturnBubValue(nt.wrapper.nx.__l2.bub* _Val)
    {
        return _Val;
    }

    /// <summary>
    /// The reset is done entirely by bhlq on the object in place.
    /// </summary>
    internal static unsafe void ResetBubState(nt.wrapper.nx.__l2.bub* _Obj)
    {
        bhlq(_Obj);
    }

    internal static unsafe nt.wrapper.nx.__l2.bub* ReturnBubArgCopy(nt.wrapper.nx.__l2.bub* _Arg)
    {
        return _Arg;
    }

    internal static unsafe nt.wrapper.no.__l2.bua* ReturnBuaValue(nt.wrapper.no.__l2.bua* _Val)
    {
        return _Val;
    }
}
