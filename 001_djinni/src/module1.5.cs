/*
 * Static helpers that work on native structures through raw pointers. Most of them read or write
 * the first 8 bytes of a structure as an address, counter or int, or return their argument
 * unchanged or under another pointer type. The allocation helpers check an element count against a
 * limit before multiplying it by the element size. They then take memory from bcwt when the size
 * is 4096 bytes or more, from @new when it is smaller but nonzero, and return null when it is
 * zero. The matching Deallocate helpers for 8-, 64- and 80-byte elements pass the same
 * size-times-count to bctc. JSON helpers classify a value by the tag byte at its start, and the
 * Create and Set helpers forward to per-type routines. No state is kept here, and every effect
 * lands in memory the caller passes in.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

internal partial class Module1
{
    /// <summary>
    /// Sized overload that takes the pointer and a byte count; DestroyErasedObject calls it with
    /// 64.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void delete(void* p0, ulong p1);

    /// <summary>
    /// Overload that takes only the pointer, with no size.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void delete(void* p0);

    /// <summary>
    /// Binds to the C runtime's strtod in msvcrt.dll using the cdecl convention. p0 must be a
    /// null-terminated byte string, and by the C standard p1, when not null, receives the position
    /// where parsing stopped. SetLastError makes the marshaller capture the OS error code after the
    /// call, and SuppressUnmanagedCodeSecurity skips the runtime's permission stack walk for it.
    /// </summary>
    [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "strtod", SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe double strtod(sbyte* p0, sbyte** p1);

    /// <summary>
    /// Writes the node address into the iterator's first 8 bytes and returns self. _Plist is not
    /// stored, so the iterator holds no link to its list, and IsSameListIterator compares only this
    /// node address.
    /// </summary>
    internal static unsafe NativeInterop.ListIterator* InitListIterator(NativeInterop.ListIterator* self, NativeInterop.ListNode* _Pnode, NativeInterop.ListContainer* _Plist)
    {
        *(long*)self = (long)_Pnode;
        return self;
    }

    /// <summary>
    /// Same-address reinterpretation: no offset is applied, so both views share one address.
    /// </summary>
    internal static unsafe NativeInterop.ListContainer* CastToListContainer(NativeInterop.ContainerBase* self)
    {
        return (NativeInterop.ListContainer*)self;
    }

    /// <summary>
    /// Same-address reinterpretation of the iterator, with no offset.
    /// </summary>
    internal static unsafe nlohmann.jf.__l2.JsonIteratorNodeA* CastToJsonIteratorA(NativeInterop.JsonIteratorA* self)
    {
        return (nlohmann.jf.__l2.JsonIteratorNodeA*)self;
    }

    internal static unsafe nlohmann.iw.__l2.JsonIteratorNodeB* CastToJsonObjectIterator(NativeInterop.JsonObjectIteratorBase* self)
    {
        return (nlohmann.iw.__l2.JsonIteratorNodeB*)self;
    }

    internal static unsafe nlohmann.JsonValueNode* CastToJsonValueNode(NativeInterop.JsonValueNodeBase* self)
    {
        return (nlohmann.JsonValueNode*)self;
    }

    internal static unsafe nlohmann.JsonArrayNode* CastToJsonArrayNode(NativeInterop.JsonArrayNodeBase* self)
    {
        return (nlohmann.JsonArrayNode*)self;
    }

    internal static unsafe NativeInterop.VectorBase* CastToVectorBase(NativeInterop.VectorAllocatorBase* self)
    {
        return (NativeInterop.VectorBase*)self;
    }

    /// <summary>
    /// Passes _Count * 8 bytes to bctc, which is the same byte count AllocateBbdPointerArray
    /// computes for 8-byte pointers; for example 10 pointers gives 80 bytes. self is ignored.
    /// </summary>
    internal static unsafe void DeallocateJsonPointers(NativeInterop.VectorBase* self, nlohmann.JsonValue** _Ptr, ulong _Count)
    {
        bctc(_Ptr, _Count * 8);
    }

    /// <summary>
    /// This and the sink callbacks down to IsCitNull ignore every argument and return true; nothing
    /// is recorded in self.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsCitEmpty(nlohmann.detail.JsonEventSink* self)
    {
        return true;
    }

    /// <summary>
    /// count is discarded, whether it is 0, huge or repeated.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SetCitCount(nlohmann.detail.JsonEventSink* self, ulong count)
    {
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsCitValid(nlohmann.detail.JsonEventSink* self)
    {
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SetCitKey(nlohmann.detail.JsonEventSink* self, NativeInterop.Element2* key)
    {
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SetCitIndex(nlohmann.detail.JsonEventSink* self, ulong index)
    {
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SetCitName(nlohmann.detail.JsonEventSink* self, NativeInterop.Element2* name)
    {
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SetCitNumberAndName(nlohmann.detail.JsonEventSink* self, double number, NativeInterop.Element2* name)
    {
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SetCitUnsigned(nlohmann.detail.JsonEventSink* self, ulong value)
    {
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SetCitSigned(nlohmann.detail.JsonEventSink* self, long value)
    {
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SetCitBool(nlohmann.detail.JsonEventSink* self, [MarshalAs(UnmanagedType.U1)] bool value)
    {
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsCitNull(nlohmann.detail.JsonEventSink* self)
    {
        return true;
    }

    /// <summary>
    /// Tests for the three-byte UTF-8 byte order mark (239, 187, 191), calling bkjt afresh for each
    /// comparison. If the first value is 239, the result is true only when the next two are 187 and
    /// 191. Because &amp;&amp; short-circuits, a second value other than 187 leaves the third call
    /// unmade. Trace: 239,187,191 gives true; 239,65 gives false after two calls. If the first
    /// value is not 239, bkjs is called on self and true is returned.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SkipUtf8Bom(nlohmann.detail.OpaqueBlock152B* self)
    {
        if (bkjt(self) == 239)
        {
            int isBom;
            if (bkjt(self) == 187 && bkjt(self) == 191)
            {
                isBom = 1;
            }
            else
            {
                isBom = 0;
            }
            return (byte)isBom != 0;
        }
        bkjs(self);
        return true;
    }

    /// <summary>
    /// Empty body: _Off is ignored and self is left as it was.
    /// </summary>
    internal static unsafe void AdvanceAxm(NativeInterop.StreamOffset* self, long _Off)
    {
    }

    /// <summary>
    /// Fixed limit. Multiplied by the 80-byte node size it still fits in a ulong
    /// (230584300921369395 × 80 = 18446744073709551600). It is the same bound AllocateCklArray
    /// checks.
    /// </summary>
    internal static unsafe ulong MaxSizeBjz(NativeInterop.MaxSizeProvider* self)
    {
        return 230584300921369395;
    }

    /// <summary>
    /// Moves the address stored in the cursor's first 8 bytes by _Off bytes, where a negative value
    /// moves back, and returns self for chaining.
    /// </summary>
    internal static unsafe NativeInterop.OffsetCursor* AddToCktOffset(NativeInterop.OffsetCursor* self, long _Off)
    {
        *(long*)self = *(long*)self + _Off;
        return self;
    }

    /// <summary>
    /// Steps the stored address back by one byte. There is no lower-bound check.
    /// </summary>
    internal static unsafe NativeInterop.OffsetCursor* DecrementCkt(NativeInterop.OffsetCursor* self)
    {
        *(long*)self = *(long*)self + -1;
        return self;
    }

    /// <summary>
    /// Reads back the address kept by AddToCktOffset and DecrementCkt as a byte pointer.
    /// </summary>
    internal static unsafe sbyte* GetCktPointer(NativeInterop.OffsetCursor* self)
    {
        return (sbyte*)*(long*)self;
    }

    internal static unsafe ulong GetCkjBitWidth(NativeInterop.BitWidthProvider* self)
    {
        return 64;
    }

    internal static unsafe NativeInterop.AllocatorBase2* CastToWrapperBne(NativeInterop.WrapperBase* self)
    {
        return (NativeInterop.AllocatorBase2*)self;
    }

    /// <summary>
    /// The type tag is the first byte of the value. The Is* helpers below test this same byte.
    /// </summary>
    internal static unsafe nlohmann.detail.value_t GetJsonValueType2(nlohmann.JsonValue* self)
    {
        return (nlohmann.detail.value_t)(*(byte*)self);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsJsonNumberType(nlohmann.JsonValue* self)
    {
        return (byte)((*(byte*)self == 4) ? 1 : 0) != 0;
    }

    /// <summary>
    /// True when the tag byte is 2 or 1; for example tag 1 gives true and tag 3 gives false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsJsonStringOrBool(nlohmann.JsonValue* self)
    {
        int isStringOrBool;
        if ((byte)((*(byte*)self == 2) ? 1 : 0) == 0 && (byte)((*(byte*)self == 1) ? 1 : 0) == 0)
        {
            isStringOrBool = 0;
        }
        else
        {
            isStringOrBool = 1;
        }
        return (byte)isStringOrBool != 0;
    }

    /// <summary>
    /// Returns the address stored in the holder's first 8 bytes as a uint pointer.
    /// </summary>
    internal static unsafe uint* GetBlqUintPointer(NativeInterop.UintHolderAlt* self)
    {
        return (uint*)*(long*)self;
    }

    /// <summary>
    /// Forwards to bkkl with a fixed 1 between the position and the value. bkkl fills result, which
    /// is then returned.
    /// </summary>
    internal static unsafe NativeInterop.IteratorAxw* InsertAtIterator(NativeInterop.IteratorLimit* self, NativeInterop.IteratorAxw* result, NativeInterop.IteratorOffset _Where, bool* _Val)
    {
        bkkl(self, result, _Where, 1, _Val);
        return result;
    }

    internal static unsafe NativeInterop.IdentityWrapper* IdentityBnf(NativeInterop.IdentityWrapper* self)
    {
        return self;
    }

    /// <summary>
    /// Frees 168 bytes per block; for example 2 blocks gives 336 bytes. self is ignored.
    /// </summary>
    internal static unsafe void DeallocateBilBlock(NativeInterop.BlockAllocator* self, NativeInterop.BlockNode* _Ptr, ulong _Count)
    {
        bctc(_Ptr, _Count * 168);
    }

    /// <summary>
    /// Adds _Off bytes to the stored address and returns self.
    /// </summary>
    internal static unsafe NativeInterop.AdvanceableCursor* AdvanceBbe(NativeInterop.AdvanceableCursor* self, long _Off)
    {
        *(long*)self = *(long*)self + _Off;
        return self;
    }

    /// <summary>
    /// Copies *value into the first 4 bytes. tag only selects this overload.
    /// </summary>
    internal static unsafe NativeInterop.BlockContainer* AssignIntToBag(NativeInterop.BlockContainer* self, NativeInterop.IntegerTag tag, int* value)
    {
        *(int*)self = *value;
        return self;
    }

    internal static unsafe nlohmann.detail.value_t* IdentityValueType(nlohmann.detail.value_t* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void** IdentityVoidPointer(void** _Arg)
    {
        return _Arg;
    }

    internal static unsafe NativeInterop.Element2* CastToUiPointer(NativeInterop.StringHolder* _Val)
    {
        return (NativeInterop.Element2*)_Val;
    }

    /// <summary>
    /// Always passes a fixed 32 bytes per object, whatever it holds.
    /// </summary>
    internal static unsafe void DeallocateCkxObject(nlohmann.jb.__l2.JsonStringHolder* self, NativeInterop.Element2* @object)
    {
        bctc(@object, 32);
    }

    /// <summary>
    /// Stores the allocator address in the first 8 bytes and returns self.
    /// </summary>
    internal static unsafe nlohmann.jb.__l2.JsonStringHolder* InitCkxWithAllocator(nlohmann.jb.__l2.JsonStringHolder* self, NativeInterop.AllocatorTag* __alloc)
    {
        *(long*)self = (long)__alloc;
        return self;
    }

    /// <summary>
    /// Returns the address kept at the start of from. tag and capacity are ignored.
    /// </summary>
    internal static unsafe void* ReadErasedDataPointer(NativeInterop.AllocationTag tag, fu2.abi_400.detail.type_erasure.data_accessor* from, ulong capacity)
    {
        return (void*)*(long*)from;
    }

    internal static unsafe nlohmann.JsonArrayNode* IdentityBmp(nlohmann.JsonArrayNode* _Arg)
    {
        return _Arg;
    }

    internal static unsafe nlohmann.JsonValueNode* IdentityBmq(nlohmann.JsonValueNode* _Arg)
    {
        return _Arg;
    }

    internal static unsafe nlohmann.iw.__l2.JsonIteratorNodeB* IdentityBmr(nlohmann.iw.__l2.JsonIteratorNodeB* _Arg)
    {
        return _Arg;
    }

    internal static unsafe nlohmann.jf.__l2.JsonIteratorNodeA* IdentityBms(nlohmann.jf.__l2.JsonIteratorNodeA* _Arg)
    {
        return _Arg;
    }

    internal static unsafe uint* IdentityUintPointer(uint* _Ptr)
    {
        return _Ptr;
    }

    /// <summary>
    /// Each Create helper passes self and value to a per-type routine and returns that routine's
    /// result unchanged.
    /// </summary>
    internal static unsafe nlohmann.JsonValue* CreateStringValue(NativeInterop.JsonValueFactory* self, NativeInterop.Element2* value)
    {
        return bkln(self, value);
    }

    internal static unsafe nlohmann.JsonValue* CreateDoubleValue(NativeInterop.JsonValueFactory* self, double* value)
    {
        return bklo(self, value);
    }

    internal static unsafe nlohmann.JsonValue* CreateUnsignedValue(NativeInterop.JsonValueFactory* self, ulong* value)
    {
        return bklp(self, value);
    }

    internal static unsafe nlohmann.JsonValue* CreateSignedValue(NativeInterop.JsonValueFactory* self, long* value)
    {
        return bklq(self, value);
    }

    internal static unsafe nlohmann.JsonValue* CreateBoolValue(NativeInterop.JsonValueFactory* self, bool* value)
    {
        return bklr(self, value);
    }

    /// <summary>
    /// The null-value variant still takes a void** value and forwards it as given.
    /// </summary>
    internal static unsafe nlohmann.JsonValue* CreateNullValue(NativeInterop.JsonValueFactory* self, void** value)
    {
        return bkls(self, value);
    }

    internal static unsafe NativeInterop.ListContainer* IdentityCkm(NativeInterop.ListContainer* _Val)
    {
        return _Val;
    }

    internal static unsafe NativeInterop.ListIterator* IdentityCen(NativeInterop.ListIterator* _It)
    {
        return _It;
    }

    internal static unsafe NativeInterop.OpaqueBlock120* IdentityCjn(NativeInterop.OpaqueBlock120* _Arg)
    {
        return _Arg;
    }

    internal static unsafe nlohmann.JsonValue** IdentityBbdPointer(nlohmann.JsonValue** _Ptr)
    {
        return _Ptr;
    }

    /// <summary>
    /// Empty body: the pointer is neither freed nor touched.
    /// </summary>
    internal static unsafe void NoOpDeallocateBbd(NativeInterop.VectorBase* allocator, nlohmann.JsonValue** _Ptr)
    {
    }

    /// <summary>
    /// flag is ignored and self returned.
    /// </summary>
    internal static unsafe NativeInterop.ErasedAllocator* IdentityClc(NativeInterop.ErasedAllocator* self, NativeInterop.ParseFlag* flag)
    {
        return self;
    }

    internal static unsafe nlohmann.detail.parse_event_t* IdentityParseEvent(nlohmann.detail.parse_event_t* _Arg)
    {
        return _Arg;
    }

    internal static unsafe NativeInterop.Allocator* IdentityBfx(NativeInterop.Allocator* self, NativeInterop.IdentityWrapper* wrapper)
    {
        return self;
    }

    internal static unsafe NativeInterop.IteratorAxw* IdentityAxw(NativeInterop.IteratorAxw* _It)
    {
        return _It;
    }

    /// <summary>
    /// Returns _It without applying _Off, unlike OffsetAxwForward.
    /// </summary>
    internal static unsafe NativeInterop.IteratorAxw* OffsetAxw(NativeInterop.IteratorAxw* _It, long _Off)
    {
        return _It;
    }

    internal static unsafe fu2.abi_400.detail.type_erasure.ErasedStorage* AllocateTypeErasureArray(NativeInterop.ErasedAllocator* _Al, ulong _Count)
    {
        if (_Count > 288230376151711743)
        {
            bcec();
        }

        ulong byteCount = _Count * 64;
        void* memory;
        if (byteCount == 0)
        {
            memory = null;
        }
        else if (byteCount >= 4096)
        {
            memory = bcwt(byteCount);
        }
        else
        {
            memory = @new(byteCount);
        }
        return (fu2.abi_400.detail.type_erasure.ErasedStorage*)memory;
    }

    /// <summary>
    /// Same-address reinterpretation.
    /// </summary>
    internal static unsafe NativeInterop.ListContainer* CastToListContainerAlt(NativeInterop.ContainerBase* self)
    {
        return (NativeInterop.ListContainer*)self;
    }

    internal static unsafe NativeInterop.NodeAllocator* CastToClbNode(NativeInterop.ContainerBase* self)
    {
        return (NativeInterop.NodeAllocator*)self;
    }

    internal static unsafe NativeInterop.BwpHandle* CastToBwpNode(NativeInterop.ContainerBase* self)
    {
        return (NativeInterop.BwpHandle*)self;
    }

    internal static unsafe NativeInterop.VectorBase* CastToVectorFromBmn(NativeInterop.VectorHolder* self)
    {
        return (NativeInterop.VectorBase*)self;
    }

    /// <summary>
    /// Empty body: the range is left as it is.
    /// </summary>
    internal static unsafe void NoOpVectorRange(NativeInterop.VectorAllocatorBase* self, nlohmann.JsonValue** first, nlohmann.JsonValue** last)
    {
    }

    internal static unsafe NativeInterop.VectorBase* IdentityBmm(NativeInterop.VectorBase* self)
    {
        return self;
    }

    /// <summary>
    /// Stores strtod's result through f. When endptr is not null, strtod itself writes where
    /// parsing stopped, so the caller can tell how many characters were used.
    /// </summary>
    internal static unsafe void ParseDoubleInto(double* f, sbyte* str, sbyte** endptr)
    {
        *f = strtod(str, endptr);
    }

    /// <summary>
    /// Same fixed limit as MaxSizeBjz.
    /// </summary>
    internal static unsafe ulong MaxSizeBlf(NativeInterop.SizeProvider* provider)
    {
        return 230584300921369395;
    }

    /// <summary>
    /// Puts the address returned by bkmm into the first 8 bytes of the value storage and returns
    /// self.
    /// </summary>
    internal static unsafe nlohmann.JsonValue.json_value* InitJsonValueFromString(nlohmann.JsonValue.json_value* self, NativeInterop.Element2* value)
    {
        *(long*)self = (long)bkmm(value);
        return self;
    }

    /// <summary>
    /// Moves backward by passing the negated offset to bkrs on the same address viewed as an
    /// IteratorOffset; for example _Off 3 becomes bkrs(..., -3). self is returned, not bkrs's
    /// result.
    /// </summary>
    internal static unsafe NativeInterop.IteratorAxw* OffsetAxwNegated(NativeInterop.IteratorAxw* self, long _Off)
    {
        bkrs((NativeInterop.IteratorOffset*)self, -_Off);
        return self;
    }

    internal static unsafe NativeInterop.Allocator* CastToBfx(NativeInterop.BfxHolder* self)
    {
        return (NativeInterop.Allocator*)self;
    }

    /// <summary>
    /// long.MaxValue.
    /// </summary>
    internal static unsafe ulong MaxSizeBkc(NativeInterop.IteratorLimit* self)
    {
        return 9223372036854775807;
    }

    internal static unsafe void NoOpAdvanceBbe(NativeInterop.AdvanceableCursor* self, long _Off)
    {
    }

    /// <summary>
    /// Runs bfdg on the storage first, then frees its 64 bytes through delete only when bit 0 of
    /// flags is set. Flags 0 leaves the memory with the caller; flags 1 frees it. The returned
    /// pointer equals self either way and must not be used after a freeing call.
    /// </summary>
    internal static unsafe void* DestroyErasedObject(fu2.abi_400.detail.type_erasure.ErasedStorage* self, uint flags)
    {
        bfdg((NativeInterop.RawStorage*)self);
        if ((flags & 1) != 0)
        {
            delete(self, 64);
        }
        return self;
    }

    /// <summary>
    /// Copies *value into the first 4 bytes. tag only selects this overload.
    /// </summary>
    internal static unsafe NativeInterop.IntegerHolderAlt* AssignIntToBai(NativeInterop.IntegerHolderAlt* self, NativeInterop.ByteSource tag, int* value)
    {
        *(int*)self = *value;
        return self;
    }

    internal static unsafe NativeInterop.ListNode** IdentityCklPointer(NativeInterop.ListNode** _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Passes text's address as a byte pointer to bcgw together with _Ptr. allocator is ignored,
    /// and bcgw's result is dropped, unlike in ConvertToUiString.
    /// </summary>
    internal static unsafe void ConvertToCString(NativeInterop.AllocatorTag* allocator, NativeInterop.Element2* _Ptr, g.CharPointerHolder* text)
    {
        bcgw(_Ptr, (sbyte*)text);
    }

    internal static unsafe fu2.abi_400.detail.type_erasure.ErasedStorage* IdentityErasedObject(fu2.abi_400.detail.type_erasure.ErasedStorage* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Empty body: every argument is ignored.
    /// </summary>
    internal static unsafe void InvokeErasedCallable(NativeInterop.AllocationTag tag, fu2.abi_400.detail.type_erasure.ErasedStorage* storage, fu2.abi_400.detail.type_erasure.tables.ErasedVTable* vtable, fu2.abi_400.detail.type_erasure.data_accessor* data, ulong capacity)
    {
    }

    internal static unsafe nlohmann.JsonValue** IdentityBbdPointerAlt(nlohmann.JsonValue** _Arg)
    {
        return _Arg;
    }

    internal static unsafe nlohmann.JsonValue** IdentityBbdPointerSecond(nlohmann.JsonValue** _Arg)
    {
        return _Arg;
    }

    internal static unsafe NativeInterop.StringHolder* IdentityCkw(NativeInterop.StringHolder* _Val)
    {
        return _Val;
    }

    /// <summary>
    /// Forwards the piecewise tag and both argument packs to bkoz for _Ptr. allocator is ignored.
    /// </summary>
    internal static unsafe void ConstructPiecewiseCkw(NativeInterop.NodeAllocator* allocator, NativeInterop.StringHolder* _Ptr, NativeInterop.piecewise_construct_t* piecewise, NativeInterop.BpcHandle* first, NativeInterop.ConstructArgs* second)
    {
        bkoz(_Ptr, piecewise, first, second);
    }

    /// <summary>
    /// Copies one 8-byte pointer from value into _Obj.
    /// </summary>
    internal static unsafe void AssignCklPointer(NativeInterop.ListNode** _Obj, NativeInterop.ListNode** value)
    {
        *(long*)_Obj = *(long*)value;
    }

    internal static unsafe NativeInterop.ListNode** IdentityCklPointerAlt(NativeInterop.ListNode** _Arg)
    {
        return _Arg;
    }

    internal static unsafe NativeInterop.ListNode** IdentityCklPointerThird(NativeInterop.ListNode** _Arg)
    {
        return _Arg;
    }

    internal static unsafe void NoOpClearRange(NativeInterop.ListIterator* _First, NativeInterop.ListIterator* _Last)
    {
    }

    internal static unsafe void NoOpDestroyBbd(nlohmann.JsonValue** _Location)
    {
    }

    internal static unsafe void NoOpAxwRange(NativeInterop.IteratorAxw* _First, NativeInterop.IteratorAxw* _Last)
    {
    }

    internal static unsafe NativeInterop.IteratorAxw* IdentityAxwAlt(NativeInterop.IteratorAxw* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// The three iterators are passed by value to bkpz, which fills result; result is then
    /// returned.
    /// </summary>
    internal static unsafe NativeInterop.IteratorAxw* CopyAxwRange(NativeInterop.IteratorAxw* result, NativeInterop.IteratorAxw _First, NativeInterop.IteratorAxw _Last, NativeInterop.IteratorAxw _Dest)
    {
        bkpz(result, _First, _Last, _Dest);
        return result;
    }

    /// <summary>
    /// Reads the old pointer before writing the new one, so it is not lost. If _Val holds A and
    /// _New_val holds B, _Val becomes B and A is returned.
    /// </summary>
    internal static unsafe NativeInterop.ListNode* ExchangeCklPointer(NativeInterop.ListNode** _Val, void** _New_val)
    {
        long previous = *(long*)_Val;
        *(long*)_Val = *(long*)_New_val;
        return (NativeInterop.ListNode*)previous;
    }

    internal static unsafe void NoOpDestroyCkl(NativeInterop.ListNode** _Obj)
    {
    }

    /// <summary>
    /// Calls bkrx on _Ptr with 0. allocator is ignored.
    /// </summary>
    internal static unsafe void ResetCkw(NativeInterop.NodeAllocator* allocator, NativeInterop.StringHolder* _Ptr)
    {
        bkrx(_Ptr, 0);
    }

    internal static unsafe NativeInterop.ListContainer* IdentityCkmAlt(NativeInterop.ListContainer* _Val)
    {
        return _Val;
    }

    /// <summary>
    /// Swaps the two stored pointers through a temporary. When both arguments are the same slot,
    /// the value ends up unchanged.
    /// </summary>
    internal static unsafe void SwapReportApiPointers(nt.caller.IDataReportAPI** _Left, nt.caller.IDataReportAPI** _Right)
    {
        nt.caller.IDataReportAPI* previous = (nt.caller.IDataReportAPI*)*(long*)_Left;
        *(long*)_Left = *(long*)_Right;
        *(long*)_Right = (long)previous;
    }

    internal static unsafe void DeallocateCljObject(nlohmann.je.__l2.JsonObjectHolder* self, NativeInterop.Element2* @object)
    {
        bctc(@object, 32);
    }

    internal static unsafe nlohmann.je.__l2.JsonObjectHolder* InitCljWithAllocator(nlohmann.je.__l2.JsonObjectHolder* self, NativeInterop.AllocatorTag* __alloc)
    {
        *(long*)self = (long)__alloc;
        return self;
    }

    /// <summary>
    /// Passes the 8-byte value stored at data to bkqk. capacity is ignored.
    /// </summary>
    internal static unsafe void ReleaseErasedData2(fu2.abi_400.detail.type_erasure.data_accessor* data, ulong capacity)
    {
        bkqk(*(long*)data);
    }

    /// <summary>
    /// Same limit, 64-byte element size and 4096-byte split as AllocateTypeErasureArray.
    /// </summary>
    internal static unsafe fu2.abi_400.detail.type_erasure.ErasedStorage* AllocateErasedArrayAlt(NativeInterop.ErasedAllocator* self, ulong _Count)
    {
        if (_Count > 288230376151711743)
        {
            bcec();
        }

        ulong byteCount = _Count * 64;
        void* memory;
        if (byteCount == 0)
        {
            memory = null;
        }
        else if (byteCount >= 4096)
        {
            memory = bcwt(byteCount);
        }
        else
        {
            memory = @new(byteCount);
        }
        return (fu2.abi_400.detail.type_erasure.ErasedStorage*)memory;
    }

    internal static unsafe NativeInterop.BwpHandle* CastToBwpNodeAlt(NativeInterop.BwpNodeAllocator* self)
    {
        return (NativeInterop.BwpHandle*)self;
    }

    internal static unsafe NativeInterop.NodeAllocator* CastToClbNodeAlt(NativeInterop.NativeBlock16Bytes38* self)
    {
        return (NativeInterop.NodeAllocator*)self;
    }

    /// <summary>
    /// Equal exactly when both iterators store the same node address.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsSameListIterator(NativeInterop.ListIterator* self, NativeInterop.ListIterator* _Right)
    {
        return (byte)((*(long*)self == *(long*)_Right) ? 1 : 0) != 0;
    }

    /// <summary>
    /// Overwrites the head field (first 8 bytes) with what bkqm returns for the same object viewed
    /// as a NodeAllocator.
    /// </summary>
    internal static unsafe void ResetContainerHead(NativeInterop.ContainerBase* self)
    {
        *(long*)self = (long)bkqm((NativeInterop.NodeAllocator*)self);
    }

    internal static unsafe ulong MaxSizeContainer(NativeInterop.ContainerBase* self)
    {
        return 230584300921369395;
    }

    /// <summary>
    /// Runs bfdg and then always passes 64 bytes to bctc, unlike DestroyErasedObject, which frees
    /// only when bit 0 of its flags is set.
    /// </summary>
    internal static unsafe void DestroyErasedStorage(fu2.abi_400.detail.type_erasure.ErasedStorage* me)
    {
        bfdg((NativeInterop.RawStorage*)me);
        bctc(me, 64);
    }

    /// <summary>
    /// Returns the stored address as an int pointer.
    /// </summary>
    internal static unsafe int* GetAxvIntPointer(NativeInterop.IntegerPointerHolder* self)
    {
        return (int*)*(long*)self;
    }

    /// <summary>
    /// True only for tag byte 7.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsJsonNullType(nlohmann.JsonValue* self)
    {
        return (byte)((*(byte*)self == 7) ? 1 : 0) != 0;
    }

    /// <summary>
    /// True only for tag byte 6.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsJsonArrayType(nlohmann.JsonValue* self)
    {
        return (byte)((*(byte*)self == 6) ? 1 : 0) != 0;
    }

    /// <summary>
    /// True for tag byte 5 or 6; for example 6 gives true and 4 gives false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsJsonArrayOrObjectType(nlohmann.JsonValue* self)
    {
        int isContainer;
        if (*(byte*)self != 5 && *(byte*)self != 6)
        {
            isContainer = 0;
        }
        else
        {
            isContainer = 1;
        }
        return (byte)isContainer != 0;
    }

    /// <summary>
    /// Empty body: self is not changed.
    /// </summary>
    internal static unsafe void NoOpAwuAssign(NativeInterop.IteratorOffset* self, NativeInterop.IteratorOffset* _Right)
    {
    }

    /// <summary>
    /// Negates _Off and returns bkrs's own result.
    /// </summary>
    internal static unsafe NativeInterop.IteratorOffset* OffsetAwuNegated(NativeInterop.IteratorOffset* self, long _Off)
    {
        return bkrs(self, -_Off);
    }

    /// <summary>
    /// Forwards _Off unchanged to bkrs and returns self.
    /// </summary>
    internal static unsafe NativeInterop.IteratorAxw* OffsetAxwForward(NativeInterop.IteratorAxw* self, long _Off)
    {
        bkrs((NativeInterop.IteratorOffset*)self, _Off);
        return self;
    }

    internal static unsafe uint* GetBpmUintPointer(NativeInterop.UintHolder* self)
    {
        return (uint*)*(long*)self;
    }

    /// <summary>
    /// Number of 32-bit words needed for _Count bits, rounded up: adding 31 and then shifting right
    /// by 5 (dividing by 32) gives the ceiling. 0 gives 0, 32 gives 1, 33 gives 2.
    /// </summary>
    internal static ulong BitWordCount(ulong _Count)
    {
        return (_Count + 31) >> 5;
    }

    /// <summary>
    /// Stores the pointer in the first 8 bytes. container is not kept.
    /// </summary>
    internal static unsafe NativeInterop.UintIterator* InitBpnFromContainer(NativeInterop.UintIterator* self, uint* pointer, NativeInterop._Container_base0* container)
    {
        *(long*)self = (long)pointer;
        return self;
    }

    /// <summary>
    /// Copies the 8-byte address from self into result and returns result.
    /// </summary>
    internal static unsafe NativeInterop.UintIterator* CopyBdcToBpn(NativeInterop.BdcRef* self, NativeInterop.UintIterator* result)
    {
        *(long*)result = *(long*)self;
        return result;
    }

    /// <summary>
    /// Stores the node address only. list is not kept.
    /// </summary>
    internal static unsafe NativeInterop.ListNodeWrapper* InitCllNode(NativeInterop.ListNodeWrapper* self, NativeInterop.ListNode* node, NativeInterop.ListContainer* list)
    {
        *(long*)self = (long)node;
        return self;
    }

    internal static unsafe NativeInterop.PaddedBlocks* AssignIntToBak(NativeInterop.PaddedBlocks* self, NativeInterop.IntegerTagThird tag, int* value)
    {
        *(int*)self = *value;
        return self;
    }

    /// <summary>
    /// Same call as ConvertToCString but returns bcgw's result.
    /// </summary>
    internal static unsafe NativeInterop.Element2* ConvertToUiString(NativeInterop.Element2* _Location, g.CharPointerHolder* text)
    {
        return bcgw(_Location, (sbyte*)text);
    }

    internal static unsafe NativeInterop.ListNode** IdentityCklPointerFourth(NativeInterop.ListNode** _Val)
    {
        return _Val;
    }

    /// <summary>
    /// Writes the pointer and returns the written location.
    /// </summary>
    internal static unsafe NativeInterop.ListNode** AssignCklLocation(NativeInterop.ListNode** _Location, NativeInterop.ListNode** value)
    {
        *(long*)_Location = *(long*)value;
        return _Location;
    }

    internal static unsafe void AssignBbdPointer(nlohmann.JsonValue** _Obj, nlohmann.JsonValue** value)
    {
        *(long*)_Obj = *(long*)value;
    }

    /// <summary>
    /// Reads the count through the pointer and forwards it to AllocateBbdPointerArray, so the same
    /// limit and size split apply.
    /// </summary>
    internal static unsafe nlohmann.JsonValue** AllocateBbdPointers(NativeInterop.VectorBase* _Al, ulong* _Count)
    {
        return AllocateBbdPointerArray(_Al, (ulong)*(long*)_Count);
    }

    internal static unsafe void AssignBbdPointerInBmm(NativeInterop.VectorBase* allocator, nlohmann.JsonValue** _Ptr, nlohmann.JsonValue** value)
    {
        *(long*)_Ptr = *(long*)value;
    }

    /// <summary>
    /// Dereferences the iterator slot, returning the JSON pointer slot it holds.
    /// </summary>
    internal static unsafe nlohmann.JsonValue** DereferenceBbdIterator(nlohmann.JsonValue*** _It)
    {
        return (nlohmann.JsonValue**)*(long*)_It;
    }

    internal static unsafe void AssignBbdTarget(nlohmann.JsonValue** _Obj, nlohmann.JsonValue** value)
    {
        *(long*)_Obj = *(long*)value;
    }

    internal static unsafe void AssignBbdPointerFromBmm(NativeInterop.VectorBase* allocator, nlohmann.JsonValue** _Ptr, nlohmann.JsonValue** value)
    {
        *(long*)_Ptr = *(long*)value;
    }

    internal static unsafe NativeInterop.IteratorAxw* IdentityAxwThird(NativeInterop.IteratorAxw* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void ResetCkwLocation(NativeInterop.StringHolder* _Location)
    {
        bkrx(_Location, 0);
    }

    /// <summary>
    /// Frees a single 80-byte node, the same per-node size AllocateCklArray uses.
    /// </summary>
    internal static unsafe void DeallocateCklBlock(NativeInterop.NodeAllocator* _Al, NativeInterop.ListNode* _Ptr)
    {
        bctc(_Ptr, 80);
    }

    internal static unsafe nt.caller.IDataReportAPI** IdentityReportApiPointer(nt.caller.IDataReportAPI** _Arg)
    {
        return _Arg;
    }

    internal static unsafe NativeInterop.Allocator* IdentityBfxAlt(NativeInterop.Allocator* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// _Off is widened from int to long and added as bytes; a negative value moves back.
    /// </summary>
    internal static unsafe void AdvanceAcu(NativeInterop.AdvanceableWhere* _Where, int _Off)
    {
        *(long*)_Where = *(long*)_Where + _Off;
    }

    internal static unsafe void NoOpDeallocateWo(NativeInterop.AllocatorBase2* allocator, sbyte* _Ptr)
    {
    }

    internal static unsafe NativeInterop.IteratorAxw* OffsetAxwReadOnly(NativeInterop.IteratorAxw* _It, long _Off)
    {
        return _It;
    }

    internal static unsafe NativeInterop.BgnValue* IdentityBgn(NativeInterop.BgnValue* _Val)
    {
        return _Val;
    }

    /// <summary>
    /// Returns bkur's result, the value passed back for the destination after the copy.
    /// </summary>
    internal static unsafe uint* CopyUintRange2(uint* _First, uint* _Last, uint* _Dest)
    {
        return bkur(_First, _Last, _Dest);
    }
    internal static unsafe nlohmann.jb.__l2.JsonStringHolder* CastToCkx(NativeInterop.CkxAllocator* self)
    {
        return (nlohmann.jb.__l2.JsonStringHolder*)self;
    }

    /// <summary>
    /// 64 bytes per element, matching AllocateTypeErasureArray; for example 3 elements gives 192
    /// bytes.
    /// </summary>
    internal static unsafe void DeallocateErasedArray(NativeInterop.ErasedAllocator* _Al, fu2.abi_400.detail.type_erasure.ErasedStorage* _Ptr, ulong _Count)
    {
        bctc(_Ptr, _Count * 64);
    }

    internal static unsafe void NoOpDestroyCkmNode(NativeInterop.ListContainer* self, NativeInterop.ListNode* _Ptr)
    {
    }

    internal static unsafe ulong MaxSizeClb(NativeInterop.NodeAllocator* allocator)
    {
        return 230584300921369395;
    }

    /// <summary>
    /// 80 bytes per node, matching AllocateCklArray.
    /// </summary>
    internal static unsafe void DeallocateCklArray(NativeInterop.NodeAllocator* self, NativeInterop.ListNode* _Ptr, ulong _Count)
    {
        bctc(_Ptr, _Count * 80);
    }

    internal static unsafe NativeInterop.NodeAllocator* CastToClbNodeThird(NativeInterop.ContainerBase* self)
    {
        return (NativeInterop.NodeAllocator*)self;
    }

    /// <summary>
    /// Same limit AllocateBbdPointerArray checks: × 8 gives 18446744073709551608, which fits in a
    /// ulong.
    /// </summary>
    internal static unsafe ulong MaxSizeBjp(NativeInterop.VectorAllocatorBase* self)
    {
        return 2305843009213693951;
    }

    internal static unsafe NativeInterop.VectorBase* CastToBmmFromBjp(NativeInterop.VectorAllocatorBase* self)
    {
        return (NativeInterop.VectorBase*)self;
    }

    internal static unsafe NativeInterop.VectorBase* CastToBmmFromBmn(NativeInterop.VectorHolder* self)
    {
        return (NativeInterop.VectorBase*)self;
    }

    internal static unsafe ulong MaxSizeBmm(NativeInterop.VectorBase* allocator)
    {
        return 2305843009213693951;
    }

    /// <summary>
    /// Overwrites the first 8 bytes with bhia's result, computed from the same object viewed as a
    /// SizeProvider.
    /// </summary>
    internal static unsafe void InitBjzFromBlf(NativeInterop.MaxSizeProvider* self)
    {
        *(long*)self = (long)bhia((NativeInterop.SizeProvider*)self);
    }

    internal static unsafe void NoOpBgmRange(NativeInterop.ByteCursor* self, sbyte* first, sbyte* last)
    {
    }

    /// <summary>
    /// Stores the pointer in the first 8 bytes. _Pvector is not kept.
    /// </summary>
    internal static unsafe NativeInterop.UintCursor* InitAybFromPointer(NativeInterop.UintCursor* self, uint* _Parg, NativeInterop._Container_base0* _Pvector)
    {
        *(long*)self = (long)_Parg;
        return self;
    }

    /// <summary>
    /// _Off counts 4-byte uint elements: 3 moves the address 12 bytes forward, and -1 moves it 4
    /// bytes back.
    /// </summary>
    internal static unsafe NativeInterop.UintIterator* OffsetBpnUint(NativeInterop.UintIterator* self, long _Off)
    {
        *(long*)self = *(long*)self + _Off * 4;
        return self;
    }

    /// <summary>
    /// Forwards the new size and the fill value to bkti.
    /// </summary>
    internal static unsafe void ResizeBdcWithValue(NativeInterop.BdcRef* self, ulong _Newsize, uint* _Val)
    {
        bkti(self, _Newsize, _Val);
    }

    /// <summary>
    /// Copies only the first 8 bytes of other into self and returns self.
    /// </summary>
    [SpecialName]
    internal static unsafe nlohmann.jb.__l2.JsonStringHolder* AssignCkxObject(nlohmann.jb.__l2.JsonStringHolder* self, nlohmann.jb.__l2.JsonStringHolder* other)
    {
        *(long*)self = *(long*)other;
        return self;
    }

    internal static unsafe sbyte* IdentitySbytePointer(sbyte* _Arg)
    {
        return _Arg;
    }

    internal static unsafe nlohmann.jb.__l2.JsonStringHolder* IdentityCkxAlt(nlohmann.jb.__l2.JsonStringHolder* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Each Set helper passes _Ptr and value to a per-type routine. setter is ignored.
    /// </summary>
    internal static unsafe void SetJsonStringValue(NativeInterop.JsonSetter* setter, nlohmann.JsonValue* _Ptr, NativeInterop.Element2* value)
    {
        bkud(_Ptr, value);
    }

    internal static unsafe void SetJsonDoubleValue(NativeInterop.JsonSetter* setter, nlohmann.JsonValue* _Ptr, double* value)
    {
        bkue(_Ptr, value);
    }

    internal static unsafe void SetJsonUnsignedValue(NativeInterop.JsonSetter* setter, nlohmann.JsonValue* _Ptr, ulong* value)
    {
        bkuf(_Ptr, value);
    }

    internal static unsafe void SetJsonSignedValue(NativeInterop.JsonSetter* setter, nlohmann.JsonValue* _Ptr, long* value)
    {
        bkug(_Ptr, value);
    }

    internal static unsafe void SetJsonBoolValue(NativeInterop.JsonSetter* setter, nlohmann.JsonValue* _Ptr, bool* value)
    {
        bkuh(_Ptr, value);
    }

    internal static unsafe nlohmann.JsonValue** IdentityBbdPointerFifth(nlohmann.JsonValue** _Val)
    {
        return _Val;
    }

    internal static unsafe nlohmann.JsonValue** AssignBbdLocation(nlohmann.JsonValue** _Location, nlohmann.JsonValue** value)
    {
        *(long*)_Location = *(long*)value;
        return _Location;
    }

    /// <summary>
    /// Returns bkuj's result for the copied pointer range.
    /// </summary>
    internal static unsafe nlohmann.JsonValue** CopyBbdRange(nlohmann.JsonValue** _First, nlohmann.JsonValue** _Last, nlohmann.JsonValue** _Dest)
    {
        return bkuj(_First, _Last, _Dest);
    }

    internal static unsafe nlohmann.JsonValue** AssignBbdLocationAlt(nlohmann.JsonValue** _Location, nlohmann.JsonValue** value)
    {
        *(long*)_Location = *(long*)value;
        return _Location;
    }

    /// <summary>
    /// Returns bkvi's result for the copied byte range.
    /// </summary>
    internal static unsafe byte* CopyByteRange(byte* _First, byte* _Last, byte* _Dest)
    {
        return bkvi(_First, _Last, _Dest);
    }

    /// <summary>
    /// Same read-before-write exchange as ExchangeCklPointer, with a typed new-value slot.
    /// </summary>
    internal static unsafe NativeInterop.ListNode* ExchangeCklLocation(NativeInterop.ListNode** _Val, NativeInterop.ListNode** _New_val)
    {
        long previous = *(long*)_Val;
        *(long*)_Val = *(long*)_New_val;
        return (NativeInterop.ListNode*)previous;
    }

    internal static unsafe void AssignCklTarget(NativeInterop.ListNode** _Obj, NativeInterop.ListNode** value)
    {
        *(long*)_Obj = *(long*)value;
    }

    internal static unsafe NativeInterop.IdentityHolder* IdentityAbu(NativeInterop.IdentityHolder* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void NoOpDestroySbyte(sbyte* _Location)
    {
    }

    internal static unsafe uint* CopyUintRangeAlt(uint* _First, uint* _Last, uint* _Dest)
    {
        return bkur(_First, _Last, _Dest);
    }

    internal static unsafe void NoOpDestroyBqb(NativeInterop.DestroyTag* self)
    {
    }
    internal static unsafe nlohmann.je.__l2.JsonObjectHolder* CastToCljFromClo(NativeInterop.CljAllocator* self)
    {
        return (nlohmann.je.__l2.JsonObjectHolder*)self;
    }

    /// <summary>
    /// 64 bytes per element, as in DeallocateErasedArray.
    /// </summary>
    internal static unsafe void DeallocateErasedArrayAlt(NativeInterop.ErasedAllocator* self, fu2.abi_400.detail.type_erasure.ErasedStorage* _Ptr, ulong _Count)
    {
        bctc(_Ptr, _Count * 64);
    }

    internal static unsafe NativeInterop.NodeAllocator* CastToClbFromClk(NativeInterop.NativeBlock16Bytes38* self)
    {
        return (NativeInterop.NodeAllocator*)self;
    }

    internal static unsafe void DeallocateCklArrayAlt(NativeInterop.NodeAllocator* _Al, NativeInterop.ListNode* _Ptr, ulong _Count)
    {
        bctc(_Ptr, _Count * 80);
    }

    internal static unsafe NativeInterop.ListNode* AllocateCklArray(NativeInterop.NodeAllocator* self, ulong _Count)
    {
        if (_Count > 230584300921369395)
        {
            bcec();
        }

        ulong byteCount = _Count * 80;
        void* memory;
        if (byteCount == 0)
        {
            memory = null;
        }
        else if (byteCount >= 4096)
        {
            memory = bcwt(byteCount);
        }
        else
        {
            memory = @new(byteCount);
        }
        return (NativeInterop.ListNode*)memory;
    }

    internal static unsafe NativeInterop.NodeAllocator* IdentityClb(NativeInterop.NodeAllocator* self)
    {
        return self;
    }

    internal static unsafe nlohmann.JsonValue** AllocateBbdPointerArray(NativeInterop.VectorBase* self, ulong _Count)
    {
        if (_Count > 2305843009213693951)
        {
            bcec();
        }

        ulong byteCount = _Count * 8;
        void* memory;
        if (byteCount == 0)
        {
            memory = null;
        }
        else if (byteCount >= 4096)
        {
            memory = bcwt(byteCount);
        }
        else
        {
            memory = @new(byteCount);
        }
        return (nlohmann.JsonValue**)memory;
    }

    /// <summary>
    /// Same 4-byte element stepping as OffsetBpnUint.
    /// </summary>
    internal static unsafe NativeInterop.UintCursor* OffsetAybUint(NativeInterop.UintCursor* self, long _Off)
    {
        *(long*)self = *(long*)self + _Off * 4;
        return self;
    }

    /// <summary>
    /// Copies only the first 8 bytes of other and returns self.
    /// </summary>
    [SpecialName]
    internal static unsafe nlohmann.je.__l2.JsonObjectHolder* AssignCljObject(nlohmann.je.__l2.JsonObjectHolder* self, nlohmann.je.__l2.JsonObjectHolder* other)
    {
        *(long*)self = *(long*)other;
        return self;
    }

    internal static unsafe nlohmann.JsonValue** DereferenceBbdIteratorAlt(nlohmann.JsonValue*** _Val)
    {
        return (nlohmann.JsonValue**)*(long*)_Val;
    }

    internal static unsafe byte* CopyByteRangeAlt(byte* _First, byte* _Last, byte* _Dest)
    {
        return bkvi(_First, _Last, _Dest);
    }

    internal static unsafe nlohmann.je.__l2.JsonObjectHolder* IdentityCljAlt(nlohmann.je.__l2.JsonObjectHolder* _Arg)
    {
        return _Arg;
    }

    internal static unsafe NativeInterop.ListNode** AssignCklLocationAlt(NativeInterop.ListNode** _Location, NativeInterop.ListNode** value)
    {
        *(long*)_Location = *(long*)value;
        return _Location;
    }

    /// <summary>
    /// Copies one byte.
    /// </summary>
    internal static unsafe void AssignSbyte(sbyte* _Obj, sbyte* value)
    {
        *_Obj = *value;
    }

    internal static unsafe void AssignSbyteInWo(NativeInterop.AllocatorBase2* allocator, sbyte* _Ptr, sbyte* value)
    {
        *_Ptr = *value;
    }

    /// <summary>
    /// Calls bkvu but returns the end of the destination range computed here: 5 bytes copied gives
    /// _Dest + 5. _Al is ignored.
    /// </summary>
    internal static unsafe sbyte* CopySbyteRange(sbyte* _First, sbyte* _Last, sbyte* _Dest, NativeInterop.AllocatorBase2* _Al)
    {
        bkvu(_First, _Last, _Dest);
        return (_Last - _First) + _Dest;
    }

    internal static unsafe NativeInterop.SizeProvider* IdentityBlf(NativeInterop.SizeProvider* self)
    {
        return self;
    }

    /// <summary>
    /// long.MaxValue.
    /// </summary>
    internal static unsafe ulong MaxSizeBgm(NativeInterop.ByteCursor* self)
    {
        return 9223372036854775807;
    }

    internal static unsafe NativeInterop.AllocatorBase2* CastToWoFromBgm(NativeInterop.ByteCursor* self)
    {
        return (NativeInterop.AllocatorBase2*)self;
    }

    internal static unsafe NativeInterop.AllocatorBase2* CastToWoFromBne(NativeInterop.WrapperBase* self)
    {
        return (NativeInterop.AllocatorBase2*)self;
    }

    /// <summary>
    /// Empty body: _Off is ignored.
    /// </summary>
    internal static unsafe void NoOpOffsetAyb(NativeInterop.UintCursor* self, long _Off)
    {
    }

    internal static unsafe nlohmann.JsonValue** IdentityBbdPointerSixth(nlohmann.JsonValue** _Val)
    {
        return _Val;
    }

    /// <summary>
    /// Empty body: neither argument is read or written.
    /// </summary>
    internal static unsafe void NoOpBbdIteratorOffset(nlohmann.JsonValue*** _Val, long* _Off)
    {
    }

    internal static unsafe nlohmann.JsonValue*** IdentityBbdIterator(nlohmann.JsonValue*** _Arg)
    {
        return _Arg;
    }
    /// <summary>
    /// Copies one byte and returns the location.
    /// </summary>
    internal static unsafe sbyte* AssignSbyteLocation(sbyte* _Location, sbyte* value)
    {
        *_Location = *value;
        return _Location;
    }

    /// <summary>
    /// Returns bkvu's result directly, unlike CopySbyteRange.
    /// </summary>
    internal static unsafe sbyte* CopySbyteRangeAlt(sbyte* _First, sbyte* _Last, sbyte* _Dest)
    {
        return bkvu(_First, _Last, _Dest);
    }

    /// <summary>
    /// Reads the 4 bytes as an int; the zero test gives the same answer as for the uint.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsUintZero(uint* _Val)
    {
        return (byte)((*(int*)_Val == 0) ? 1 : 0) != 0;
    }

    internal static unsafe void NoOpDestroyBqp(NativeInterop.DestroyTagAlt* self)
    {
    }

    internal static unsafe uint* IdentityUintPointerAlt(uint* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Copies 4 bytes. allocator is ignored.
    /// </summary>
    internal static unsafe void AssignUintInBfx(NativeInterop.Allocator* allocator, uint* _Ptr, uint* value)
    {
        *(int*)_Ptr = *(int*)value;
    }

    internal static unsafe uint* AssignUintLocation(uint* _Location, uint* value)
    {
        *(int*)_Location = *(int*)value;
        return _Location;
    }

    /// <summary>
    /// Returns _Where unchanged. size and tag are ignored and nothing is allocated.
    /// </summary>
    internal static unsafe void* PlacementNew(ulong size, void* _Where, fl.__clr_placement_new_t tag)
    {
        return _Where;
    }

    /// <summary>
    /// Passes url and a fixed 1 to cilw. self is ignored.
    /// </summary>
    internal static unsafe void OpenMiscUrl(nt.wrapper.MiscService* self, NativeInterop.Element2* url)
    {
        cilw(url, 1);
    }

    /// <summary>
    /// Returns the callback address stored in the holder's first 8 bytes.
    /// </summary>
    internal static unsafe nt.wrapper.IGetMiscCallback* GetMiscCallbackPointer(NativeInterop.MiscCallbackHolder* self)
    {
        return (nt.wrapper.IGetMiscCallback*)*(long*)self;
    }
}
