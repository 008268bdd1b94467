internal partial class Module1
{
    /// <summary>
    /// Reinterprets the vector as its allocator, passes it to bise, and stores the returned pointer
    /// in the vector's first 8 bytes. Only those 8 bytes are written here; the rest of the vector
    /// is left as it was.
    /// </summary>
    internal static unsafe void InitEntry80Vector(NativeInterop.Entry80Vector* vector)
    {
        *(long*)vector = (long)bise((NativeInterop.Entry80Allocator*)vector);
    }

    /// <summary>
    /// Returns a fixed ceiling and never reads the vector. 230584300921369395 is ulong.MaxValue /
    /// 80 rounded down, the same bound AllocateEntries80 checks before it multiplies a count by 80.
    /// </summary>
    internal static unsafe ulong GetMaxSizeLong(NativeInterop.Entry80Vector* vector) => 230584300921369395ul;

    /// <summary>
    /// Reinterprets the pointer in place. No bytes are copied, so the result aliases the source and
    /// has the same address.
    /// </summary>
    internal static unsafe NativeInterop.BwpHandle* CastToBwp(NativeInterop.HandleSourceA* source) => (NativeInterop.BwpHandle*)source;

    /// <summary>
    /// Same address, viewed as a Node80Allocator; GetNode80AllocatorFromBlock performs the
    /// identical cast.
    /// </summary>
    internal static unsafe NativeInterop.Node80Allocator* CastToBzj(NativeInterop.NativeBlock16Bytes42* block) => (NativeInterop.Node80Allocator*)block;

    /// <summary>
    /// Compares only the first 8 bytes of each operand, as signed 64-bit values. Two operands that
    /// differ only beyond those bytes compare equal.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool AreLongValuesEqual(NativeInterop.LongValue* left, NativeInterop.LongValue* _Right) => *(long*)left == *(long*)_Right;

    /// <summary>
    /// Node80 twin of InitEntry80Vector: the vector is viewed as its allocator, passed to bish, and
    /// the result is written into the first 8 bytes.
    /// </summary>
    internal static unsafe void InitNode80Vector(NativeInterop.Node80Vector* vector)
    {
        *(long*)vector = (long)bish((NativeInterop.Node80Allocator*)vector);
    }

    /// <summary>
    /// Same 80-byte ceiling as GetMaxSizeLong; the vector argument is ignored.
    /// </summary>
    internal static unsafe ulong GetNode80VectorMaxSize(NativeInterop.Node80Vector* vector) => 230584300921369395ul;

    /// <summary>
    /// Plain pointer reinterpretation; GetRecord80AllocatorFromBlock returns the same thing.
    /// </summary>
    internal static unsafe NativeInterop.Record80Allocator* CastToRecord80Allocator(NativeInterop.NativeBlock16Bytes44* block) => (NativeInterop.Record80Allocator*)block;

    internal static unsafe NativeInterop.BwpHandle* CastRecord80VectorToBwp(NativeInterop.Record80Vector* vector) => (NativeInterop.BwpHandle*)vector;

    /// <summary>
    /// Record80 twin of InitEntry80Vector: the vector viewed as its allocator goes to bisk, and the
    /// returned pointer fills the first 8 bytes.
    /// </summary>
    internal static unsafe void InitRecord80Vector(NativeInterop.Record80Vector* vector)
    {
        *(long*)vector = (long)bisk((NativeInterop.Record80Allocator*)vector);
    }

    /// <summary>
    /// Same 80-byte ceiling as the Entry80 and Node80 variants; no field is read.
    /// </summary>
    internal static unsafe ulong GetRecord80VectorMaxSize(NativeInterop.Record80Vector* vector) => 230584300921369395ul;

    /// <summary>
    /// Tears down a 64-byte type-erased block in two steps that must stay in this order: bfdg works
    /// on the storage while the memory is still allocated, then bctc hands the whole 64 bytes back.
    /// </summary>
    internal static unsafe void ReleaseErasedBlock(fu2.abi_400.detail.type_erasure.ErasedBlock64* me)
    {
        bfdg((NativeInterop.RawStorage*)me);
        // The size passed here must match the 64 bytes the block was allocated with. The pointer
        // must not be touched after this call.
        bctc(me, 64ul);
    }

    /// <summary>
    /// 576460752303423487 is ulong.MaxValue / 32 rounded down. It matches the guard in
    /// AllocateHandlerContexts, which sizes each context at 32 bytes. The allocator is not read.
    /// </summary>
    internal static unsafe ulong GetMaxHandlerCount(NativeInterop.HandlerContextAllocator* allocator) => 576460752303423487ul;

    internal static unsafe NativeInterop.BwpHandle* CastBlock130ToBwp(NativeInterop.NativeBlock16Bytes130* block) => (NativeInterop.BwpHandle*)block;

    internal static unsafe NativeInterop.Block88Allocator* GetBlock88Allocator(NativeInterop.NativeBlock16Bytes34* block) => (NativeInterop.Block88Allocator*)block;

    internal static unsafe NativeInterop.Element8Allocator* GetElement8Allocator(NativeInterop.NativeBlock24Bytes05* block) => (NativeInterop.Element8Allocator*)block;

    /// <summary>
    /// 2305843009213693951 is ulong.MaxValue / 8 rounded down. The allocator argument is not read.
    /// </summary>
    internal static unsafe ulong GetMaxElementCount(NativeInterop.Element8Allocator* allocator) => 2305843009213693951ul;

    internal static unsafe NativeInterop.ArrayAllocator* GetArrayAllocator(NativeInterop.ArrayOwner* owner) => (NativeInterop.ArrayAllocator*)owner;

    internal static unsafe float* GetFloatData(NativeInterop.FloatBuffer* buffer) => (float*)buffer;

    internal static unsafe NativeInterop.BwpHandle* CastNodeListToBwp(NativeInterop.NodeList* list) => (NativeInterop.BwpHandle*)list;

    /// <summary>
    /// Identity forwarder: returns the same pointer, with nothing copied or moved.
    /// </summary>
    internal static unsafe NativeInterop.Element2* ForwardPointer(NativeInterop.Element2* _Val) => _Val;

    /// <summary>
    /// Builds a handle by writing the entry's address into its first 8 bytes, then returns the
    /// handle so calls can chain. The releaser argument is not stored and not read.
    /// </summary>
    internal static unsafe NativeInterop.Entry80Handle* InitializeFromPointer(NativeInterop.Entry80Handle* handle, NativeInterop.Entry80* entry, NativeInterop.Entry80Releaser* releaser)
    {
        *(long*)handle = (long)entry;
        return handle;
    }

    /// <summary>
    /// Same pattern as InitializeFromPointer for Node80: only the node address is stored, and the
    /// releaser is ignored.
    /// </summary>
    internal static unsafe NativeInterop.Node80Handle* InitNode80Handle(NativeInterop.Node80Handle* handle, NativeInterop.Node80* node, NativeInterop.Node80Releaser* releaser)
    {
        *(long*)handle = (long)node;
        return handle;
    }

    /// <summary>
    /// Copies exactly 4 bytes from value into the start of blocks. The remaining bytes of blocks
    /// are untouched, and the tag only selects this overload.
    /// </summary>
    internal static unsafe NativeInterop.PaddedBlocks* InitPaddedBlocksFromInt(NativeInterop.PaddedBlocks* blocks, NativeInterop.ByteSource tag, uint* value)
    {
        *(int*)blocks = *(int*)value;
        return blocks;
    }

    /// <summary>
    /// 8-byte counterpart of InitPaddedBlocksFromInt: the whole ulong is copied into the first 8
    /// bytes, and the tag is not read.
    /// </summary>
    internal static unsafe NativeInterop.PaddedBlocks* InitPaddedBlocksFromLong(NativeInterop.PaddedBlocks* blocks, NativeInterop.LongIntegerTag tag, ulong* value)
    {
        *(long*)blocks = *(long*)value;
        return blocks;
    }

    internal static unsafe ulong* GetTupleUlongPointer(NativeInterop.UlongPointerTuple* _Tuple)
    {
        // Treats the tuple's first 8 bytes as the stored ulong pointer and returns it. No null
        // check is made, so an empty tuple yields whatever those bytes hold.
        return (ulong*)*(long*)_Tuple;
    }

    internal static unsafe fu2.abi_400.detail.type_erasure.ErasedBlock16* ForwardErasedBlock(fu2.abi_400.detail.type_erasure.ErasedBlock16* _Val) => _Val;

    internal static unsafe fu2.abi_400.detail.type_erasure.ErasedBlock16* ForwardErasedBlockArg(fu2.abi_400.detail.type_erasure.ErasedBlock16* _Arg) => _Arg;

    /// <summary>
    /// Delegates entirely to bitp with both pointers and returns its result unchanged.
    /// </summary>
    internal static unsafe Hcp.HandlerHost.HandlerContext* ChooseHandlerContext(Hcp.HandlerHost.HandlerContext* _Location, Hcp.HandlerHost.HandlerContext* context) => bitp(_Location, context);

    /// <summary>
    /// Stores the address of _This_arg in the handle's first 8 bytes. GetElementFromHandle reads it
    /// back. The tag argument is not read.
    /// </summary>
    internal static unsafe NativeInterop.BpcHandle* InitializeExactArgs(NativeInterop.BpcHandle* handle, NativeInterop._Exact_args_t tag, NativeInterop.Element2* _This_arg)
    {
        *(long*)handle = (long)_This_arg;
        return handle;
    }

    internal static unsafe NativeInterop.Record80** ForwardRecord80Ref(NativeInterop.Record80** _Val) => _Val;

    internal static unsafe NativeInterop.Record80** ForwardRecord80RefArg(NativeInterop.Record80** _Arg) => _Arg;

    /// <summary>
    /// Copies the pointer value held at source into _Location and returns _Location. Source keeps
    /// its value, so both slots end up naming the same Record80.
    /// </summary>
    internal static unsafe NativeInterop.Record80** StoreRecord80Ref(NativeInterop.Record80** _Location, NativeInterop.Record80** source)
    {
        *(long*)_Location = *(long*)source;
        return _Location;
    }

    internal static unsafe NativeInterop.Node80** ForwardNodeRef(NativeInterop.Node80** _Val) => _Val;

    /// <summary>
    /// Node80 version of StoreRecord80Ref: it copies the stored pointer and returns the destination
    /// slot.
    /// </summary>
    internal static unsafe NativeInterop.Node80** StoreNode80Ref(NativeInterop.Node80** _Location, NativeInterop.Node80** source)
    {
        *(long*)_Location = *(long*)source;
        return _Location;
    }

    internal static unsafe NativeInterop.Entry80** ForwardEntry80Ref(NativeInterop.Entry80** _Val) => _Val;

    /// <summary>
    /// Entry80 version of StoreRecord80Ref, with the same copy-and-return behaviour.
    /// </summary>
    internal static unsafe NativeInterop.Entry80** StoreEntry80Ref(NativeInterop.Entry80** _Location, NativeInterop.Entry80** source)
    {
        *(long*)_Location = *(long*)source;
        return _Location;
    }

    /// <summary>
    /// Exchanges a pointer slot: saves the old value, overwrites the slot with the new one, and
    /// returns the saved value. The read must come first, or the caller would get the new pointer
    /// back.
    /// </summary>
    internal static unsafe NativeInterop.Block88* ExchangePointer(NativeInterop.Block88** _Val, NativeInterop.Block88** _New_val)
    {
        // For example, if *_Val is A and *_New_val is B, the slot afterwards holds B and the call
        // returns A. If both arguments are the same slot, the value is unchanged and returned.
        long previous = *(long*)_Val;
        *(long*)_Val = *(long*)_New_val;
        return (NativeInterop.Block88*)previous;
    }

    /// <summary>
    /// The body is empty, so destroying a raw Block88 pointer slot releases nothing. Memory it
    /// points at must be freed separately, for example through FreeBlocks88.
    /// </summary>
    internal static unsafe void DestroyBlockRef(NativeInterop.Block88** _Obj)
    {
    }

    internal static unsafe void ResetStateA(NativeInterop.StateA* _Location)
    {
        // Resets by handing the location and the value 0 to bitr; StateB and StateC below follow
        // the same pattern with bits and bitt.
        bitr(_Location, 0u);
    }

    internal static unsafe void ResetStateB(NativeInterop.StateB* _Location)
    {
        bits(_Location, 0u);
    }

    internal static unsafe void ResetStateC(NativeInterop.StateC* _Location)
    {
        bitt(_Location, 0u);
    }

    internal static unsafe void DeallocateEntries80(NativeInterop.Entry80Allocator* _Al, NativeInterop.Entry80* _Ptr)
    {
        // Returns one 80-byte element to bctc. The allocator is not consulted, so the 80 here is
        // the only record of the element size.
        bctc(_Ptr, 80ul);
    }

    internal static unsafe void DeallocateEntries80B(NativeInterop.Node80Allocator* _Al, NativeInterop.Node80* _Ptr)
    {
        // Same single-element release as DeallocateEntries80, for Node80.
        bctc(_Ptr, 80ul);
    }

    internal static unsafe void DeallocateEntries80C(NativeInterop.Record80Allocator* _Al, NativeInterop.Record80* _Ptr)
    {
        // Same single-element release, for Record80.
        bctc(_Ptr, 80ul);
    }

    /// <summary>
    /// Copies the pointer value only; the Block88 it points at is neither duplicated nor released.
    /// </summary>
    internal static unsafe void CopyBlockRef(NativeInterop.Block88** _Obj, NativeInterop.Block88** source)
    {
        *(long*)_Obj = *(long*)source;
    }

    internal static unsafe nt.caller.INetworkMultiThreadAPI** ForwardMultiThreadApi(nt.caller.INetworkMultiThreadAPI** _Arg) => _Arg;

    internal static unsafe nt.caller.INetworkAPI** ForwardNetworkApi(nt.caller.INetworkAPI** _Arg) => _Arg;

    /// <summary>
    /// Runs the task by passing it to bhle; nothing is returned.
    /// </summary>
    internal static unsafe void InvokeCallable(nt.wrapper.nh.__l2.CallableTask* callable)
    {
        bhle(callable);
    }

    internal static unsafe void DeallocateSmallBlocks(NativeInterop.ErasedBlock16Allocator* _Al, fu2.abi_400.detail.type_erasure.ErasedBlock16* _Ptr, ulong _Count)
    {
        // The byte count is _Count * 16, so _Count must be the same count used when the blocks
        // were obtained. FreeSmallBlocks does the identical computation.
        bctc(_Ptr, _Count * 16ul);
    }

    internal static unsafe void DeallocateLargeBlocks(NativeInterop.ErasedBlock64Allocator* _Al, fu2.abi_400.detail.type_erasure.ErasedBlock64* _Ptr, ulong _Count)
    {
        // Frees _Count * 64 bytes. For example, 3 blocks give 192 bytes. FreeLargeBlocks is an
        // exact duplicate.
        bctc(_Ptr, _Count * 64ul);
    }

    /// <summary>
    /// The body is empty: the entry is not freed here, and ownership stays with whoever allocated
    /// it.
    /// </summary>
    internal static unsafe void ReleaseEntry80(NativeInterop.Entry80Releaser* releaser, NativeInterop.Entry80* _Ptr)
    {
    }

    internal static unsafe ulong GetEntry80AllocatorMaxSize(NativeInterop.Entry80Allocator* allocator) => 230584300921369395ul;

    internal static unsafe void DeallocateEntriesArray(NativeInterop.Entry80Allocator* allocator, NativeInterop.Entry80* _Ptr, ulong _Count)
    {
        // Array form of DeallocateEntries80: _Count elements of 80 bytes each, so 4 entries
        // release 320 bytes.
        bctc(_Ptr, _Count * 80ul);
    }

    internal static unsafe NativeInterop.Entry80Allocator* GetEntry80Allocator(NativeInterop.Entry80Vector* vector) => (NativeInterop.Entry80Allocator*)vector;

    /// <summary>
    /// Empty, like ReleaseEntry80; the node memory is left alone.
    /// </summary>
    internal static unsafe void ReleaseNode80(NativeInterop.Node80Releaser* releaser, NativeInterop.Node80* _Ptr)
    {
    }

    internal static unsafe ulong GetNode80AllocatorMaxSize(NativeInterop.Node80Allocator* allocator) => 230584300921369395ul;

    internal static unsafe void DeallocateNodesArray(NativeInterop.Node80Allocator* allocator, NativeInterop.Node80* _Ptr, ulong _Count)
    {
        // Frees _Count * 80 bytes of Node80 storage through bctc.
        bctc(_Ptr, _Count * 80ul);
    }

    internal static unsafe NativeInterop.Node80Allocator* GetNode80Allocator(NativeInterop.Node80Vector* vector) => (NativeInterop.Node80Allocator*)vector;

    internal static unsafe NativeInterop.BwpHandle* CastSourceBToBwp(NativeInterop.HandleSourceB* source) => (NativeInterop.BwpHandle*)source;

    internal static unsafe ulong GetRecord80AllocatorMaxSize(NativeInterop.Record80Allocator* allocator) => 230584300921369395ul;

    /// <summary>
    /// Frees _Count * 80 bytes of Record80 storage through bctc.
    /// </summary>
    internal static unsafe void DeallocateRecordsArray(NativeInterop.Record80Allocator* allocator, NativeInterop.Record80* _Ptr, ulong _Count)
    {
        bctc(_Ptr, _Count * 80ul);
    }

    internal static unsafe NativeInterop.Record80Allocator* GetRecord80Allocator(NativeInterop.Record80Vector* vector) => (NativeInterop.Record80Allocator*)vector;

    internal static unsafe void DeallocateBlocks88(NativeInterop.Block88Allocator* _Al, NativeInterop.Block88* _Ptr, ulong _Count)
    {
        // Frees _Count * 88 bytes. For example, 2 blocks give 176 bytes.
        bctc(_Ptr, _Count * 88ul);
    }

    /// <summary>
    /// Allocates room for _Count 88-byte blocks. The size is checked against the overflow bound, a
    /// zero size yields null without any call, and the remaining sizes are split between two
    /// allocators at 4096 bytes.
    /// </summary>
    internal static unsafe NativeInterop.Block88* AllocateBlocks88(NativeInterop.Block88Allocator* allocator, ulong _Count)
    {
        // 209622091746699450 is ulong.MaxValue / 88 rounded down. Any larger count would make
        // _Count * 88 wrap past 64 bits, so such counts go to bcec before the multiply.
        if (_Count > 209622091746699450ul)
        {
            bcec();
        }

        ulong block_size = _Count * 88ul;
        void* _Result;
        // A zero count gives a zero size, and null is returned without calling either allocator.
        // Free routines given this null and a count of 0 pass a size of 0 to bctc.
        if (block_size == 0)
        {
            _Result = null;
        }
        else if (block_size >= 4096)
        {
            // Sizes of 4096 bytes and up go to bcwt. For example, 47 blocks make 4136 bytes and
            // land here, while 46 blocks make 4048 bytes and go to @new.
            _Result = bcwt(block_size);
        }
        else
        {
            _Result = @new(block_size);
        }

        return (NativeInterop.Block88*)_Result;
    }

    internal static unsafe NativeInterop.Block88Allocator* ForwardBlock88Allocator(NativeInterop.Block88Allocator* allocator) => allocator;

    internal static unsafe Hcp.HandlerHost.HandlerContext* AllocateHandlerContexts(NativeInterop.HandlerContextAllocator* allocator, ulong _Count)
    {
        // The bound equals GetMaxHandlerCount; above it, _Count * 32 would overflow.
        if (_Count > 576460752303423487ul)
        {
            bcec();
        }

        ulong block_size = _Count * 32ul;
        void* _Result;
        if (block_size == 0)
        {
            _Result = null;
        }
        else if (block_size >= 4096)
        {
            _Result = bcwt(block_size);
        }
        else
        {
            _Result = @new(block_size);
        }

        return (Hcp.HandlerHost.HandlerContext*)_Result;
    }

    internal static unsafe NativeInterop.BwpHandle* CastBlock116ToBwp(NativeInterop.NativeBlock16Bytes116* block) => (NativeInterop.BwpHandle*)block;

    /// <summary>
    /// Copies 4 bytes from value into the record's start; the tag is not read and the other bytes
    /// are not touched.
    /// </summary>
    internal static unsafe NativeInterop.StorageRecord* InitStorageRecordFromInt(NativeInterop.StorageRecord* record, NativeInterop.IntegerTagThird tag, uint* value)
    {
        *(int*)record = *(int*)value;
        return record;
    }

    /// <summary>
    /// Copies the full 8-byte value into the record's first 8 bytes.
    /// </summary>
    internal static unsafe NativeInterop.StorageRecord* InitStorageRecordFromLong(NativeInterop.StorageRecord* record, NativeInterop.WideIntegerTag tag, ulong* value)
    {
        *(long*)record = *(long*)value;
        return record;
    }

    internal static unsafe nt.wrapper.nh.__l2.CallableTask* ForwardCallable(nt.wrapper.nh.__l2.CallableTask* _Arg) => _Arg;

    internal static unsafe NativeInterop.UlongPointerTuple* ForwardTuple(NativeInterop.UlongPointerTuple* _Arg) => _Arg;

    /// <summary>
    /// Stores the element's address in the holder's first 8 bytes and returns the holder.
    /// </summary>
    internal static unsafe NativeInterop.ElementHolder* InitElementHolder(NativeInterop.ElementHolder* holder, NativeInterop.Element2* _Arg)
    {
        *(long*)holder = (long)_Arg;
        return holder;
    }

    internal static unsafe NativeInterop.Entry80* ExchangeEntry80Pointer(NativeInterop.Entry80** _Val, NativeInterop.Entry80** _New_val)
    {
        // Same read-then-write exchange as ExchangePointer: the old Entry80 pointer is captured
        // before the slot is overwritten.
        long previous = *(long*)_Val;

        *(long*)_Val = *(long*)_New_val;

        return (NativeInterop.Entry80*)previous;
    }

    internal static unsafe NativeInterop.Node80* ExchangeNode80Pointer(NativeInterop.Node80** _Val, NativeInterop.Node80** _New_val)
    {
        // Node80 exchange; it returns the pointer the slot held before the call.
        long previous = *(long*)_Val;

        *(long*)_Val = *(long*)_New_val;

        return (NativeInterop.Node80*)previous;
    }

    internal static unsafe NativeInterop.Record80* ExchangeRecord80Pointer(NativeInterop.Record80** _Val, NativeInterop.Record80** _New_val)
    {
        // Record80 exchange with the same ordering requirement.
        long previous = *(long*)_Val;

        *(long*)_Val = *(long*)_New_val;

        return (NativeInterop.Record80*)previous;
    }

    internal static unsafe NativeInterop.Block88** ForwardBlockRef(NativeInterop.Block88** _Val) => _Val;

    internal static unsafe NativeInterop.Block88** ForwardBlockRefArg(NativeInterop.Block88** _Arg) => _Arg;

    /// <summary>
    /// Copies the Block88 pointer value into _Location and returns _Location.
    /// </summary>
    internal static unsafe NativeInterop.Block88** StoreBlockRef(NativeInterop.Block88** _Location, NativeInterop.Block88** source)
    {
        *(long*)_Location = *(long*)source;
        return _Location;
    }

    internal static unsafe void CopyEntry80Ref(NativeInterop.Entry80** _Obj, NativeInterop.Entry80** source)
    {
        *(long*)_Obj = *(long*)source;
    }

    internal static unsafe void CopyNode80Ref(NativeInterop.Node80** _Obj, NativeInterop.Node80** source)
    {
        *(long*)_Obj = *(long*)source;
    }

    internal static unsafe void CopyRecord80Ref(NativeInterop.Record80** _Obj, NativeInterop.Record80** source)
    {
        *(long*)_Obj = *(long*)source;
    }

    /// <summary>
    /// Size-only counterpart of AllocateBlocks88. It applies the same overflow bound, then returns
    /// _Count * 88 without allocating. For example, 3 gives 264.
    /// </summary>
    internal static ulong GetBlockBytes88(ulong _Count)
    {
        if (_Count > 209622091746699450ul)
        {
            bcec();
        }

        return _Count * 88ul;
    }

    internal static unsafe void FreeLargeBlocks(NativeInterop.ErasedBlock64Allocator* allocator, fu2.abi_400.detail.type_erasure.ErasedBlock64* _Ptr, ulong _Count)
    {
        // Identical to DeallocateLargeBlocks: it frees _Count * 64 bytes.
        bctc(_Ptr, _Count * 64ul);
    }

    internal static unsafe void FreeSmallBlocks(NativeInterop.ErasedBlock16Allocator* allocator, fu2.abi_400.detail.type_erasure.ErasedBlock16* _Ptr, ulong _Count)
    {
        // Identical to DeallocateSmallBlocks: it frees _Count * 16 bytes.
        bctc(_Ptr, _Count * 16ul);
    }

    internal static unsafe NativeInterop.Entry80Allocator* GetEntry80AllocatorFromBlock(NativeInterop.NativeBlock16Bytes41* block) => (NativeInterop.Entry80Allocator*)block;

    internal static unsafe void FreeEntries80(NativeInterop.Entry80Allocator* _Al, NativeInterop.Entry80* _Ptr, ulong _Count)
    {
        // Frees _Count * 80 bytes; the allocator argument is not read.
        bctc(_Ptr, _Count * 80ul);
    }

    internal static unsafe NativeInterop.Entry80* AllocateEntries80(NativeInterop.Entry80Allocator* allocator, ulong _Count)
    {
        // The bound matches GetEntry80AllocatorMaxSize; larger counts would overflow _Count * 80.
        if (_Count > 230584300921369395ul)
        {
            bcec();
        }

        ulong block_size = _Count * 80ul;
        void* _Result;
        if (block_size == 0)
        {
            _Result = null;
        }
        else if (block_size >= 4096)
        {
            _Result = bcwt(block_size);
        }
        else
        {
            _Result = @new(block_size);
        }

        return (NativeInterop.Entry80*)_Result;
    }

    internal static unsafe NativeInterop.Entry80Allocator* ForwardEntry80Allocator(NativeInterop.Entry80Allocator* allocator) => allocator;

    internal static unsafe NativeInterop.Node80Allocator* GetNode80AllocatorFromBlock(NativeInterop.NativeBlock16Bytes42* block) => (NativeInterop.Node80Allocator*)block;

    internal static unsafe void FreeNodes80(NativeInterop.Node80Allocator* _Al, NativeInterop.Node80* _Ptr, ulong _Count)
    {
        bctc(_Ptr, _Count * 80ul);
    }

    /// <summary>
    /// Node80 twin of AllocateEntries80, with the same bound, the same 80-byte stride and the same
    /// 4096-byte split.
    /// </summary>
    internal static unsafe NativeInterop.Node80* AllocateNodes80(NativeInterop.Node80Allocator* allocator, ulong _Count)
    {
        if (_Count > 230584300921369395ul)
        {
            bcec();
        }

        ulong block_size = _Count * 80ul;
        void* _Result;
        if (block_size == 0)
        {
            _Result = null;
        }
        else if (block_size >= 4096)
        {
            _Result = bcwt(block_size);
        }
        else
        {
            _Result = @new(block_size);
        }

        return (NativeInterop.Node80*)_Result;
    }

    internal static unsafe NativeInterop.Node80Allocator* ForwardNode80Allocator(NativeInterop.Node80Allocator* allocator) => allocator;

    internal static unsafe NativeInterop.Record80Allocator* GetRecord80AllocatorFromBlock(NativeInterop.NativeBlock16Bytes44* block) => (NativeInterop.Record80Allocator*)block;

    internal static unsafe void FreeRecords80(NativeInterop.Record80Allocator* _Al, NativeInterop.Record80* _Ptr, ulong _Count)
    {
        bctc(_Ptr, _Count * 80ul);
    }

    /// <summary>
    /// Record80 twin of AllocateEntries80. Memory from here must be returned with an 80-byte
    /// stride, through FreeRecords80 or DeallocateRecordsArray.
    /// </summary>
    internal static unsafe NativeInterop.Record80* AllocateRecords80(NativeInterop.Record80Allocator* allocator, ulong _Count)
    {
        if (_Count > 230584300921369395ul)
        {
            bcec();
        }

        ulong block_size = _Count * 80ul;
        void* _Result;
        if (block_size == 0)
        {
            _Result = null;
        }
        else if (block_size >= 4096)
        {
            _Result = bcwt(block_size);
        }
        else
        {
            _Result = @new(block_size);
        }

        return (NativeInterop.Record80*)_Result;
    }

    internal static unsafe NativeInterop.Record80Allocator* ForwardRecord80Allocator(NativeInterop.Record80Allocator* allocator) => allocator;

    internal static unsafe void FreeBlocks88(NativeInterop.Block88Allocator* allocator, NativeInterop.Block88* _Ptr, ulong _Count)
    {
        // Duplicate of DeallocateBlocks88: it frees _Count * 88 bytes.
        bctc(_Ptr, _Count * 88ul);
    }

    /// <summary>
    /// Empty body: destroying this object runs no cleanup.
    /// </summary>
    internal static unsafe void DestroyTrivial(NativeInterop.TrivialObject* value)
    {
    }

    /// <summary>
    /// Copies the 8-byte value into the container's first 8 bytes; the tag is not read.
    /// </summary>
    internal static unsafe NativeInterop.RecordContainer* InitRecordContainer(NativeInterop.RecordContainer* container, NativeInterop.IntegerTag tag, ulong* value)
    {
        *(long*)container = *(long*)value;
        return container;
    }

    internal static unsafe NativeInterop.Element2* GetElementFromHandle(NativeInterop.BpcHandle* _Tuple)
    {
        // Reads back the Element2 address that InitializeExactArgs stored in the handle's first 8
        // bytes.
        return (NativeInterop.Element2*)*(long*)_Tuple;
    }

    /// <summary>
    /// Assigns the pointer held at source into _Location and returns _Location. The effect is
    /// identical to StoreEntry80Ref.
    /// </summary>
    internal static unsafe NativeInterop.Entry80** AssignEntry80Ref(NativeInterop.Entry80** _Location, NativeInterop.Entry80** source)
    {
        *(long*)_Location = *(long*)source;
        return _Location;
    }

    internal static unsafe NativeInterop.Node80** AssignNode80Ref(NativeInterop.Node80** _Location, NativeInterop.Node80** source)
    {
        *(long*)_Location = *(long*)source;
        return _Location;
    }

    internal static unsafe NativeInterop.Record80** AssignRecord80Ref(NativeInterop.Record80** _Location, NativeInterop.Record80** source)
    {
        *(long*)_Location = *(long*)source;
        return _Location;
    }

    /// <summary>
    /// Returns its first argument untouched; _Al is not read, so no allocator state is copied.
    /// </summary>
    internal static unsafe NativeInterop.ListAllocator* CopyListAllocator(NativeInterop.ListAllocator* allocator, NativeInterop.ListAllocator* _Al) => allocator;

    internal static unsafe NativeInterop.ListAllocator* GetListAllocator(NativeInterop.NodeList* list) => (NativeInterop.ListAllocator*)list;

    /// <summary>
    /// Assignment that copies nothing: it returns the left operand unchanged and ignores other.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe NativeInterop.ListAllocator* AsBwgAllocator(NativeInterop.ListAllocator* allocator, NativeInterop.ListAllocator* other) => allocator;

    /// <summary>
    /// Copies the 8-byte value into the block's start; the tag is not read.
    /// </summary>
    internal static unsafe NativeInterop.NativeSlotBlock* InitSlotBlock(NativeInterop.NativeSlotBlock* block, NativeInterop.ByteSource tag, ulong* value)
    {
        *(long*)block = *(long*)value;
        return block;
    }

    internal static unsafe NativeInterop.BpcHandle* ForwardBpcHandle(NativeInterop.BpcHandle* _Arg) => _Arg;

    internal static unsafe NativeInterop.ListAllocator* ForwardListAllocator(NativeInterop.ListAllocator* _Arg) => _Arg;

    internal static unsafe NativeInterop.ListAllocator* GetListAllocatorFromBlock(NativeInterop.NativeBlock16Bytes10* block) => (NativeInterop.ListAllocator*)block;

    /// <summary>
    /// Returns handle as given; list is ignored.
    /// </summary>
    internal static unsafe NativeInterop.BwpHandle* PassHandle(NativeInterop.NodeList* list, NativeInterop.BwpHandle* handle) => handle;

    /// <summary>
    /// Copies the 8-byte value into the anchor block's first 8 bytes.
    /// </summary>
    internal static unsafe NativeInterop.AnchorBlock* InitAnchorBlock(NativeInterop.AnchorBlock* block, NativeInterop.IntegerTagThird tag, ulong* value)
    {
        *(long*)block = *(long*)value;
        return block;
    }

    internal static unsafe NativeInterop.BwpHandle* ForwardBwpHandle(NativeInterop.BwpHandle* _Arg) => _Arg;

    /// <summary>
    /// Reads the list's first 8 bytes as the head value, then passes the list (viewed as its
    /// allocator), that head and the element to biwo. Biwo's node is returned.
    /// </summary>
    internal static unsafe NativeInterop.ListNode* InsertElement(NativeInterop.NodeList* list, NativeInterop.Element2* _Val)
    {
        long head = *(long*)list;

        return biwo((NativeInterop.ListAllocator*)list, head, _Val);
    }

    /// <summary>
    /// Same as InsertElement, with only the parameter name changed.
    /// </summary>
    internal static unsafe NativeInterop.ListNode* InsertElementAlt(NativeInterop.NodeList* list, NativeInterop.Element2* value)
    {
        long head = *(long*)list;

        return biwo((NativeInterop.ListAllocator*)list, head, value);
    }

    /// <summary>
    /// Empty: the list node is not freed by this call.
    /// </summary>
    internal static unsafe void ReleaseListNode(NativeInterop.ListNodeReleaser* releaser, NativeInterop.ListNode* _Ptr)
    {
    }

    internal static unsafe void ConstructElement(NativeInterop.ListAllocator* allocator, NativeInterop.Element2* _Ptr, NativeInterop.Element2* source)
    {
        // Builds the element at _Ptr from source through bcgw; the allocator is not used.
        bcgw(_Ptr, source);
    }

    /// <summary>
    /// Copies the ListNode pointer value, so both slots then name the same node.
    /// </summary>
    internal static unsafe void CopyListNodeRef(NativeInterop.ListNode** _Obj, NativeInterop.ListNode** source)
    {
        *(long*)_Obj = *(long*)source;
    }

    internal static unsafe NativeInterop.ListNode** ForwardListNodeRef(NativeInterop.ListNode** _Arg) => _Arg;

    internal static unsafe NativeInterop.ListNode** StoreListNodeRef(NativeInterop.ListNode** _Location, NativeInterop.ListNode** source)
    {
        *(long*)_Location = *(long*)source;
        return _Location;
    }

    /// <summary>
    /// Same read-then-write exchange as ExchangePointer. The new value arrives as void** but is
    /// copied as a raw 8-byte pointer.
    /// </summary>
    internal static unsafe NativeInterop.ListNode* ExchangeListNode(NativeInterop.ListNode** _Val, void** _New_val)
    {
        long previous = *(long*)_Val;

        *(long*)_Val = *(long*)_New_val;

        return (NativeInterop.ListNode*)previous;
    }

    /// <summary>
    /// Placement form: it allocates nothing and returns _Where. Size and tag are ignored, so the
    /// caller must supply enough memory at _Where.
    /// </summary>
    internal static unsafe void* PlacementNew(ulong size, void* _Where, ClrPlacementA.__clr_placement_new_t tag) => _Where;

    /// <summary>
    /// Checks cjvk(2) first and calls cjwx(2, log_str) only when that returns true, so the message
    /// is skipped otherwise. The service pointer is not read.
    /// </summary>
    internal static unsafe void LogInfoIfEnabled(nt.wrapper.LogService* service, NativeInterop.Element2* log_str)
    {
        if (cjvk(2))
        {
            cjwx(2, log_str);
        }
    }

    internal static unsafe void LogMessage(nt.wrapper.LogService* service, NativeInterop.Element2* log_str)
    {
        // Passes the string straight to btsh with no level check; service is unused.
        btsh(log_str);
    }

    internal static unsafe void FlushLog(nt.wrapper.LogService* service)
    {
        // Delegates to btsi; the service argument is ignored.
        btsi();
    }

    internal static unsafe void CloseLog(nt.wrapper.LogService* service)
    {
        // Delegates to btsj; the service argument is ignored.
        btsj();
    }

    internal static unsafe void InitializeLogPaths(nt.wrapper.LogService* service, NativeInterop.Element2* log_path, NativeInterop.Element2* log_cache_path)
    {
        // Passes both paths to btse in the given order; service is not read.
        btse(log_path, log_cache_path);
    }

    /// <summary>
    /// Shaped as a Sentry before-send callback: it releases the event's reference with
    /// sentry_value_decref and returns a Sentry null value, so the event is dropped. Without the
    /// decref, each dropped event would keep its reference.
    /// </summary>
    internal static unsafe sentry_value_u DropEventAndReturnNull(sentry_ucontext_s* uctx, sentry_value_u @event, void* closure)
    {
        sentry_value_decref(@event);
        return sentry_value_new_null();
    }

    internal static unsafe NativeInterop.CharArrayVs* ForwardString(NativeInterop.CharArrayVs* _Arg) => _Arg;

    internal static unsafe nt.wrapper.nn.__l2.Entry* GetEntryFromIterator(NativeInterop.EntryIterator* _It)
    {
        // Dereferences the iterator by reading its first 8 bytes as the Entry address.
        return (nt.wrapper.nn.__l2.Entry*)*(long*)_It;
    }

    /// <summary>
    /// Returns the first callback unchanged; _Func is not read.
    /// </summary>
    internal static unsafe nt.wrapper.nn.__l2.EntryCallback* ForwardEntryCallback(nt.wrapper.nn.__l2.EntryCallback* callback, nt.wrapper.nn.__l2.EntryCallback* _Func) => callback;

    /// <summary>
    /// Reads the first 8 bytes of the holder as the IEngineApi pointer.
    /// </summary>
    internal static unsafe nt.wrapper.IEngineApi* GetEngineApi(NativeInterop.EngineApiHolder* holder) => (nt.wrapper.IEngineApi*)*(long*)holder;

    internal static unsafe NativeInterop.CharArrayVs* GetStringFromIterator(NativeInterop.StringIterator* _It)
    {
        return (NativeInterop.CharArrayVs*)*(long*)_It;
    }

    internal static unsafe nt.wrapper.nn.__l2.Entry* GetFirstEntry(NativeInterop.EntryVector* vector) => (nt.wrapper.nn.__l2.Entry*)*(long*)vector;

    /// <summary>
    /// Stores the entry address in the iterator; the container argument is ignored.
    /// </summary>
    internal static unsafe NativeInterop.EntryIterator* InitEntryIterator(NativeInterop.EntryIterator* iterator, nt.wrapper.nn.__l2.Entry* entry, NativeInterop._Container_base0* container)
    {
        *(long*)iterator = (long)entry;
        return iterator;
    }

    /// <summary>
    /// Writes the vector's first pointer into result, so begin is the first element's address. The
    /// result is returned for chaining.
    /// </summary>
    internal static unsafe NativeInterop.EntryIterator* GetEntriesBegin(NativeInterop.EntryVector* vector, NativeInterop.EntryIterator* result)
    {
        *(long*)result = *(long*)vector;
        return result;
    }

    /// <summary>
    /// Appends by passing the vector and value to bizf.
    /// </summary>
    internal static unsafe void AddEntry(NativeInterop.EntryVector* vector, nt.wrapper.nn.__l2.Entry* _Val)
    {
        bizf(vector, _Val);
    }

    /// <summary>
    /// Delegates to bizv with the vector.
    /// </summary>
    internal static unsafe void ResetEntries(NativeInterop.EntryVector* vector)
    {
        bizv(vector);
    }

    internal static unsafe NativeInterop.CharArrayVs* GetFirstString(NativeInterop.StringVector* vector) => (NativeInterop.CharArrayVs*)*(long*)vector;

    internal static unsafe NativeInterop.StringIterator* InitStringIterator(NativeInterop.StringIterator* iterator, NativeInterop.CharArrayVs* text, NativeInterop._Container_base0* container)
    {
        *(long*)iterator = (long)text;
        return iterator;
    }

    /// <summary>
    /// String counterpart of GetEntriesBegin: the first 8 bytes of the vector become the iterator.
    /// </summary>
    internal static unsafe NativeInterop.StringIterator* GetStringsBegin(NativeInterop.StringVector* vector, NativeInterop.StringIterator* result)
    {
        *(long*)result = *(long*)vector;
        return result;
    }

    internal static unsafe void AddString(NativeInterop.StringVector* vector, NativeInterop.CharArrayVs* _Val)
    {
        // Appends by passing the vector and string to bizl.
        bizl(vector, _Val);
    }

    internal static unsafe void ResetStrings(NativeInterop.StringVector* vector)
    {
        // Delegates to bjab with the vector.
        bjab(vector);
    }

    /// <summary>
    /// Appends one character through bjae, then returns the same string pointer so appends can
    /// chain.
    /// </summary>
    internal static unsafe NativeInterop.CharArrayVs* AppendToString(NativeInterop.CharArrayVs* text, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U2)] char _Ch)
    {
        bjae(text, _Ch);
        return text;
    }

    /// <summary>
    /// Appends a char buffer via bjag and returns whatever bjag returns.
    /// </summary>
    internal static unsafe NativeInterop.CharArrayVs* AppendToString(NativeInterop.CharArrayVs* text, char* _Ptr) => bjag(text, _Ptr);

    /// <summary>
    /// Copies no state: it returns the left callback unchanged and ignores other.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe nt.wrapper.nn.__l2.EntryCallback* AssignEntryCallback(nt.wrapper.nn.__l2.EntryCallback* callback, nt.wrapper.nn.__l2.EntryCallback* other) => callback;

    /// <summary>
    /// Empty, so no check is made that _First and _Last form a valid range.
    /// </summary>
    internal static unsafe void VerifyEntryRange(NativeInterop.EntryIterator* _First, NativeInterop.EntryIterator* _Last)
    {
    }

    /// <summary>
    /// Empty, like VerifyEntryRange; string ranges go unchecked.
    /// </summary>
    internal static unsafe void VerifyStringRange(NativeInterop.StringIterator* _First, NativeInterop.StringIterator* _Last)
    {
    }

    internal static unsafe nt.wrapper.nn.__l2.Entry* ToEntryPointer(nt.wrapper.nn.__l2.Entry* _Ptr) => _Ptr;

    internal static unsafe NativeInterop.EntryMoveRef* ForwardEntryMoveRef(NativeInterop.EntryMoveRef* _Val) => _Val;

    internal static unsafe nt.wrapper.nn.__l2.Entry* ForwardEntry(nt.wrapper.nn.__l2.Entry* _Arg) => _Arg;

    internal static unsafe NativeInterop.CharArrayVs* ToStringPointer(NativeInterop.CharArrayVs* _Ptr) => _Ptr;

    internal static unsafe NativeInterop.StringMoveRef* ForwardStringMoveRef(NativeInterop.StringMoveRef* _Val) => _Val;

    internal static unsafe NativeInterop.StringAllocator* ForwardStringAllocator(NativeInterop.StringAllocator* _Arg) => _Arg;

    internal static unsafe NativeInterop.CharArrayVs* ExchangeStringPointer(NativeInterop.CharArrayVs** _Val, void** _New_val)
    {
        long previous = *(long*)_Val;

        *(long*)_Val = *(long*)_New_val;

        return (NativeInterop.CharArrayVs*)previous;
    }

    internal static unsafe nt.wrapper.IEngineApi* GetEngineApiFromRef(NativeInterop.EngineApiRef* reference) => (nt.wrapper.IEngineApi*)*(long*)reference;

    /// <summary>
    /// Stores _Parg in the iterator's first 8 bytes; _Pvector is not read.
    /// </summary>
    internal static unsafe NativeInterop.EntryConstIterator* InitEntryConstIterator(NativeInterop.EntryConstIterator* iterator, nt.wrapper.nn.__l2.Entry* _Parg, NativeInterop._Container_base0* _Pvector)
    {
        *(long*)iterator = (long)_Parg;
        return iterator;
    }

    /// <summary>
    /// Reads the Entry address held in the iterator's first 8 bytes.
    /// </summary>
    internal static unsafe nt.wrapper.nn.__l2.Entry* EntryIteratorValue(NativeInterop.EntryIterator* iterator) => (nt.wrapper.nn.__l2.Entry*)*(long*)iterator;

    internal static unsafe NativeInterop.EntryAllocator* GetEntryAllocator(NativeInterop.EntryVector* vector) => (NativeInterop.EntryAllocator*)vector;

    /// <summary>
    /// Stores the string address; the vector argument is not read.
    /// </summary>
    internal static unsafe NativeInterop.StringConstIterator* InitStringConstIterator(NativeInterop.StringConstIterator* iterator, NativeInterop.CharArrayVs* _Parg, NativeInterop._Container_base0* _Pvector)
    {
        *(long*)iterator = (long)_Parg;
        return iterator;
    }

    internal static unsafe NativeInterop.CharArrayVs* StringIteratorValue(NativeInterop.StringIterator* iterator) => (NativeInterop.CharArrayVs*)*(long*)iterator;

    /// <summary>
    /// Computes the element address as the vector's first pointer plus _Offset * 32, matching the
    /// 32-byte stride of AllocateStrings. For example, an offset of 3 gives base + 96. No bounds
    /// check is made.
    /// </summary>
    internal static unsafe NativeInterop.StringIterator* GetStringAt(NativeInterop.StringVector* vector, NativeInterop.StringIterator* result, ulong _Offset)
    {
        *(long*)result = (long)_Offset * 32 + *(long*)vector;
        return result;
    }

    internal static unsafe NativeInterop.StringAllocator* GetStringAllocator(NativeInterop.StringVector* vector) => (NativeInterop.StringAllocator*)vector;

    /// <summary>
    /// 576460752303423487 is ulong.MaxValue / 32 rounded down, the same bound AllocateStrings
    /// enforces.
    /// </summary>
    internal static unsafe ulong GetStringVectorMaxSize(NativeInterop.StringVector* vector) => 576460752303423487ul;

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe NativeInterop.StringAllocator* AssignStringAllocator(NativeInterop.StringAllocator* allocator, NativeInterop.StringAllocator* other) => allocator;

    internal static unsafe NativeInterop.CharArrayVs* AllocateStringsFor(NativeInterop.StringAllocator* _Al, ulong* _Count)
    {
        // Reads the count through the pointer, then calls AllocateStrings with it, so the same
        // bound and size routing apply.
        return AllocateStrings(_Al, (ulong)*(long*)_Count);
    }

    internal static unsafe NativeInterop.CharArrayVs** ForwardStringRef(NativeInterop.CharArrayVs** _Arg) => _Arg;

    internal static unsafe NativeInterop.CharArrayVs* DereferenceStringRef(NativeInterop.CharArrayVs** _It)
    {
        // Reads the string address stored in the slot; DereferenceStringRefAlt is identical.
        return (NativeInterop.CharArrayVs*)*(long*)_It;
    }

    internal static unsafe NativeInterop.CharArrayVs* DereferenceStringRefAlt(NativeInterop.CharArrayVs** _It)
    {
        return (NativeInterop.CharArrayVs*)*(long*)_It;
    }

    internal static unsafe nt.wrapper.nn.__l2.Entry* ForwardEntryArg(nt.wrapper.nn.__l2.Entry* _Arg) => _Arg;

    internal static unsafe NativeInterop.CharArrayVs* ForwardStringArg(NativeInterop.CharArrayVs* _Arg) => _Arg;

    internal static unsafe NativeInterop.StringAllocator* ForwardStringAllocatorArg(NativeInterop.StringAllocator* _Arg) => _Arg;

    internal static unsafe NativeInterop.CharArrayVs** ForwardStringRefArg(NativeInterop.CharArrayVs** _Arg) => _Arg;

    internal static unsafe NativeInterop.EntryAllocator* GetEntryAllocatorFromPair(NativeInterop.EntryAllocatorPair* pair) => (NativeInterop.EntryAllocator*)pair;

    /// <summary>
    /// Empty: orphaning iterators in this range has no effect here.
    /// </summary>
    internal static unsafe void OrphanEntryRange(NativeInterop.EntryVector* vector, nt.wrapper.nn.__l2.Entry* first, nt.wrapper.nn.__l2.Entry* last)
    {
    }

    internal static unsafe void FreeEntries(NativeInterop.EntryAllocator* allocator, nt.wrapper.nn.__l2.Entry* _Ptr, ulong _Count)
    {
        // Frees _Count * 40 bytes, the 40-byte entry stride used by AllocateEntries.
        bctc(_Ptr, _Count * 40ul);
    }

    internal static unsafe NativeInterop.EntryAllocator* ForwardEntryAllocator(NativeInterop.EntryAllocator* allocator) => allocator;

    internal static unsafe NativeInterop.StringAllocator* GetStringAllocatorFromBlock(NativeInterop.NativeBlock24Bytes59* block) => (NativeInterop.StringAllocator*)block;

    internal static unsafe ulong GetStringAllocatorMaxSize(NativeInterop.StringAllocator* allocator) => 576460752303423487ul;

    internal static unsafe NativeInterop.StringAllocator* StringAllocatorOf(NativeInterop.StringVector* vector) => (NativeInterop.StringAllocator*)vector;

    /// <summary>
    /// Empty, like OrphanEntryRange.
    /// </summary>
    internal static unsafe void OrphanStringRange(NativeInterop.StringVector* vector, NativeInterop.CharArrayVs* first, NativeInterop.CharArrayVs* last)
    {
    }

    internal static unsafe NativeInterop.StringAllocator* StringAllocatorOfBlock(NativeInterop.NativeBlock24Bytes59* block) => (NativeInterop.StringAllocator*)block;

    internal static unsafe void FreeStrings(NativeInterop.StringAllocator* allocator, NativeInterop.CharArrayVs* _Ptr, ulong _Count)
    {
        // Frees _Count * 32 bytes, matching AllocateStrings.
        bctc(_Ptr, _Count * 32ul);
    }

    internal static unsafe NativeInterop.StringAllocator* SelectStringAllocator(NativeInterop.StringAllocator* allocator) => allocator;

    /// <summary>
    /// Assigns _Right into text: it returns early on self-assignment, otherwise calls bczr on text
    /// and then bczs from _Right.
    /// </summary>
    internal static unsafe NativeInterop.CharArrayVs* AssignString(NativeInterop.CharArrayVs* text, NativeInterop.CharArrayVs* _Right)
    {
        // Comparing addresses first means bczr never runs on the same object that bczs then reads
        // from.
        if ((nint)text == (nint)_Right)
        {
            return text;
        }

        bczr(text);

        bczs(text, _Right);

        return text;
    }

    internal static unsafe NativeInterop.CharArrayVs* ForwardStringValue(NativeInterop.CharArrayVs* _Val) => _Val;

    internal static unsafe NativeInterop.CharArrayVs* ToStringAddress(NativeInterop.CharArrayVs* _Ptr) => _Ptr;

    internal static unsafe nt.wrapper.nn.__l2.Entry* ToEntryAddress(nt.wrapper.nn.__l2.Entry* _Ptr) => _Ptr;

    internal static unsafe nt.wrapper.nn.__l2.Entry* AllocateEntriesFor(NativeInterop.EntryAllocator* _Al, ulong* _Count)
    {
        // Dereferences the count, then defers to AllocateEntries, which applies the 40-byte bound.
        return AllocateEntries(_Al, (ulong)*(long*)_Count);
    }

    internal static unsafe nt.wrapper.nn.__l2.Entry* DereferenceEntryRef(nt.wrapper.nn.__l2.Entry** _It)
    {
        return (nt.wrapper.nn.__l2.Entry*)*(long*)_It;
    }

    internal static unsafe void ConstructStringCopy(NativeInterop.CharArrayVs* _Obj, NativeInterop.CharArrayVs* source)
    {
        // Copy-constructs the string at _Obj from source through ctfr; ConstructStringInPlace and
        // CopyConstructString use the same routine.
        ctfr(_Obj, source);
    }

    internal static unsafe void ConstructStringInPlace(NativeInterop.StringAllocator* allocator, NativeInterop.CharArrayVs* _Ptr, NativeInterop.CharArrayVs* source)
    {
        ctfr(_Ptr, source);
    }

    internal static unsafe void CopyChars(char* _First1, char* _First2, ulong _Count)
    {
        // Routed through MoveChars, so it has memmove semantics and overlapping ranges copy
        // correctly.
        MoveChars(_First1, _First2, _Count);
    }

    /// <summary>
    /// Empty: no allocator state is exchanged.
    /// </summary>
    internal static unsafe void SwapCharAllocators(NativeInterop.CharAllocator* _Left, NativeInterop.CharAllocator* _Right)
    {
    }

    /// <summary>
    /// 461168601842738790 is ulong.MaxValue / 40 rounded down, the bound AllocateEntries checks.
    /// </summary>
    internal static unsafe ulong GetEntryVectorMaxSize(NativeInterop.EntryVector* vector) => 461168601842738790ul;

    internal static unsafe NativeInterop.EntryAllocator* EntryAllocatorOf(NativeInterop.EntryVector* vector) => (NativeInterop.EntryAllocator*)vector;

    internal static unsafe NativeInterop.EntryAllocator* EntryAllocatorOfPair(NativeInterop.EntryAllocatorPair* pair) => (NativeInterop.EntryAllocator*)pair;

    internal static unsafe ulong GetEntryAllocatorMaxSize(NativeInterop.EntryAllocator* allocator) => 461168601842738790ul;

    internal static unsafe NativeInterop.CharArrayVs* AllocateStrings(NativeInterop.StringAllocator* allocator, ulong _Count)
    {
        // Guards _Count * 32 against wrapping past 64 bits.
        if (_Count > 576460752303423487ul)
        {
            bcec();
        }

        ulong block_size = _Count * 32ul;
        void* _Result;
        if (block_size == 0)
        {
            _Result = null;
        }
        else if (block_size >= 4096)
        {
            _Result = bcwt(block_size);
        }
        else
        {
            _Result = @new(block_size);
        }

        return (NativeInterop.CharArrayVs*)_Result;
    }

    /// <summary>
    /// Counts are in chars, and a C# char is 2 bytes, so memmove gets _Count * 2. For example, 5
    /// chars move 10 bytes. Returns the destination.
    /// </summary>
    internal static unsafe char* MoveChars(char* _First1, char* _First2, ulong _Count)
    {
        memmove(_First1, _First2, _Count * 2);
        return _First1;
    }

    internal static unsafe NativeInterop.CharArrayVs* ForwardStringMove(NativeInterop.CharArrayVs* _Arg) => _Arg;

    internal static unsafe void ConstructStringMove(NativeInterop.StringAllocator* allocator, NativeInterop.CharArrayVs* _Ptr, NativeInterop.CharArrayVs* source)
    {
        // Move-constructs the string at _Ptr from source through bcyu; the allocator is unused.
        bcyu(_Ptr, source);
    }

    internal static unsafe void DestroyEntry(NativeInterop.EntryAllocator* allocator, nt.wrapper.nn.__l2.Entry* _Ptr)
    {
        // Destroys one entry in place through bjek. This does not free its memory; FreeEntries
        // does that.
        bjek(_Ptr);
    }

    internal static unsafe nt.wrapper.nn.__l2.Entry* ForwardEntryValue(nt.wrapper.nn.__l2.Entry* _Val) => _Val;

    internal static unsafe NativeInterop.CharArrayVs* CopyConstructString(NativeInterop.CharArrayVs* _Location, NativeInterop.CharArrayVs* source)
    {
        // Same ctfr copy as ConstructStringCopy, but it returns ctfr's result.
        return ctfr(_Location, source);
    }

    internal static unsafe nt.wrapper.nn.__l2.Entry* AllocateEntries(NativeInterop.EntryAllocator* allocator, ulong _Count)
    {
        // Matches GetEntryAllocatorMaxSize; above it, _Count * 40 would overflow.
        if (_Count > 461168601842738790ul)
        {
            bcec();
        }

        ulong block_size = _Count * 40ul;
        void* _Result;
        if (block_size == 0)
        {
            _Result = null;
        }
        else if (block_size >= 4096)
        {
            _Result = bcwt(block_size);
        }
        else
        {
            _Result = @new(block_size);
        }

        return (nt.wrapper.nn.__l2.Entry*)_Result;
    }

    internal static unsafe nt.wrapper.nn.__l2.Entry** ForwardEntryRef(nt.wrapper.nn.__l2.Entry** _Arg) => _Arg;

    internal static unsafe NativeInterop.CharArrayVs* MoveConstructString(NativeInterop.CharArrayVs* _Location, NativeInterop.CharArrayVs* source)
    {
        // Move-constructs through bcyu and returns its result.
        return bcyu(_Location, source);
    }

    /// <summary>
    /// Placement overload for the second tag type: it returns _Where and allocates nothing.
    /// </summary>
    internal static unsafe void* PlacementNew(ulong size, void* _Where, ClrPlacementB.__clr_placement_new_t tag) => _Where;

    /// <summary>
    /// Matching placement delete: the body is empty, so no memory is released.
    /// </summary>
    internal static unsafe void delete(void* memory, void* place, ClrPlacementB.__clr_placement_new_t tag)
    {
    }

    /// <summary>
    /// Returns true when _dsign reports a nonzero value for _X; the result is marshalled as a
    /// single byte.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool signbit(double _X)
    {
        int bitMask = _dsign(_X) != 0 ? 1 : 0;

        return bitMask != 0;
    }

    internal static long GetMinLong()
    {
        // Returns -9223372036854775808, the smallest 64-bit signed value.
        return long.MinValue;
    }

    /// <summary>
    /// Always returns null whatever iterator is passed.
    /// </summary>
    internal static unsafe NativeInterop._Container_base0* GetOwningContainer(NativeInterop._Iterator_base0* iterator) => null;

    internal static unsafe NativeInterop.AllocatorBase2* ForwardAllocatorBase(NativeInterop.AllocatorBase2* _Arg) => _Arg;

    internal static unsafe void ReleaseResourceA(NativeInterop.ResourceHolderA* holder)
    {
        // Views the holder as its core type at the same address and hands it to bjjt. The B and C
        // variants below follow the same pattern with bjnc and bjna.
        bjjt((NativeInterop.ResourceCoreA*)holder);
    }

    internal static unsafe void ReleaseResourceB(NativeInterop.ResourceHolderB* holder)
    {
        bjnc((NativeInterop.ResourceCoreB*)holder);
    }

    internal static unsafe void ReleaseResourceC(NativeInterop.ResourceHolderC* holder)
    {
        bjna((NativeInterop.ResourceCoreC*)holder);
    }

    internal static unsafe NativeInterop.filesystem.path* CopyPath(NativeInterop.filesystem.path* path, NativeInterop.filesystem.path* source)
    {
        // Treats both paths as CharArrayVs at the same addresses and copies through ctfr, the same
        // routine ConstructStringCopy uses. The destination is returned.
        ctfr((NativeInterop.CharArrayVs*)path, (NativeInterop.CharArrayVs*)source);
        return path;
    }

    /// <summary>
    /// Uses bcyu, the routine behind ConstructStringMove and MoveConstructString, on both paths
    /// viewed as CharArrayVs, and returns path.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe NativeInterop.filesystem.path* AssignPath(NativeInterop.filesystem.path* path, NativeInterop.filesystem.path* source)
    {
        bcyu((NativeInterop.CharArrayVs*)path, (NativeInterop.CharArrayVs*)source);
        return path;
    }

    internal static unsafe ulong GetPositionValue(nlohmann.detail.position_t* position)
    {
        // Reads the first 8 bytes as a signed long and reinterprets them as ulong, so a stored -1
        // comes back as 18446744073709551615.
        return (ulong)(*(long*)position);
    }

    /// <summary>
    /// True only when the stored value is 0, the value SetToBegin writes.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsAtBegin(nlohmann.detail.primitive_iterator_t* iterator) => *(long*)iterator == 0;

    /// <summary>
    /// Writing 0 makes IsAtBegin return true.
    /// </summary>
    internal static unsafe void SetToBegin(nlohmann.detail.primitive_iterator_t* iterator)
    {
        *(long*)iterator = 0;
    }

    /// <summary>
    /// Writing 1 makes IsAtBegin return false.
    /// </summary>
    internal static unsafe void SetToEnd(nlohmann.detail.primitive_iterator_t* iterator)
    {
        *(long*)iterator = 1;
    }
}
