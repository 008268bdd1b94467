/*
 * Pointer-level helpers on Module1 that work on raw native memory. Most of them read or write the
 * first 8-byte word of a struct as an address, return their argument unchanged, or return a fixed
 * result. The allocation helpers turn an element count into a byte size with a fixed stride (120,
 * 128 or 104) and pick bcwt or @new by a 4096-byte threshold. The matching release helpers pass
 * count times stride to bctc. Cursor and iterator helpers move a stored address by whole elements,
 * and the statement helpers keep a sqlite3_stmt handle and hand it to nt_sqlite3_finalize only
 * when one is set. Assign-style helpers return the destination pointer so the result can feed the
 * next call.
 */
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Security;

internal partial class Module1
{
	/// <summary>
	/// Two-argument overload taking the pointer and a size in bytes; FreeBlockIfFlagged is the
	/// caller in this file and passes 16 as the size.
	/// </summary>
	[DllImport("*", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal extern static unsafe void delete(void* p0, ulong p1);

	/// <summary>
	/// One-argument overload of the same native name, taking only the pointer; overload resolution
	/// picks it when no size is supplied.
	/// </summary>
	[DllImport("*", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal extern static unsafe void delete(void* p0);

	/// <summary>
	/// Native entry given a statement handle; with PreserveSig its int result comes back unchanged,
	/// and FinalizeStatementIfSet discards it.
	/// </summary>
	[DllImport("*", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal extern static unsafe int nt_sqlite3_finalize(sqlite3_stmt* p0);

	/// <summary>
	/// Copies the 8-byte address held in source into _Location and returns _Location so it can be
	/// passed straight on. Example: if *source holds address P, afterwards *_Location holds P and
	/// source still holds P.
	/// </summary>
	internal static unsafe NativeInterop.NodePointer2** CopyFlyPointer(NativeInterop.NodePointer2** _Location, NativeInterop.NodePointer2** source)
	{
		*(long*)_Location = *(long*)source;
		return _Location;
	}

	/// <summary>
	/// Has an empty body, so the slot and the address it holds are left exactly as they were.
	/// </summary>
	internal static unsafe void ReleaseFlyPointer(NativeInterop.NodePointer2** _Obj)
	{
	}

	/// <summary>
	/// Same 8-byte copy as CopyFlyPointer, without handing the destination back.
	/// </summary>
	internal static unsafe void CopyFlyPointerTo(NativeInterop.NodePointer2** _Obj, NativeInterop.NodePointer2** source)
	{
		*(long*)_Obj = *(long*)source;
	}

	/// <summary>
	/// The allocator argument is not read; the block is reinterpreted as a MemoryHeader and given
	/// to bvis, the same call DestroyBlock makes.
	/// </summary>
	internal static unsafe void DeallocateBlock(NativeInterop.AllocatorRef* allocator, NativeInterop.MemoryBlock* _Ptr)
	{
		bvis((NativeInterop.MemoryHeader*)_Ptr);
	}

	/// <summary>
	/// Pointer cast only: the returned AllocatorRef has the same address as source and nothing is
	/// converted or copied.
	/// </summary>
	internal static unsafe NativeInterop.AllocatorRef* CastToAllocatorRef(NativeInterop.AllocatorSource* source)
	{
		return (NativeInterop.AllocatorRef*)source;
	}

	/// <summary>
	/// Returns a fixed limit whatever the allocator. 576460752303423487 is 2^59 − 1, so multiplied
	/// by the 32-byte stride that DeallocateFlyArray uses it gives 2^64 − 32, which still fits in a
	/// ulong.
	/// </summary>
	internal static unsafe ulong GetMaxAllocationCount(NativeInterop.AllocatorRef* allocator)
	{
		return 576460752303423487uL;
	}

	/// <summary>
	/// Releases _Count slots of 32 bytes each by passing the byte total to bctc; _Al is not read.
	/// Example: _Count 4 passes 128 bytes.
	/// </summary>
	internal static unsafe void DeallocateFlyArray(NativeInterop.AllocatorRef* _Al, NativeInterop.NodePointer2* _Ptr, ulong _Count)
	{
		bctc((void*)_Ptr, _Count * 32);
	}

	internal static unsafe NativeInterop.AllocatorRef* CastAllocatorBase(NativeInterop.AllocatorBase* allocator)
	{
		return (NativeInterop.AllocatorRef*)allocator;
	}

	internal static unsafe NativeInterop.NodePointer2** IdentityFlyPointer(NativeInterop.NodePointer2** _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Identical to CopyFlyPointer: writes the 8-byte address from source into _Location and
	/// returns _Location.
	/// </summary>
	internal static unsafe NativeInterop.NodePointer2** AssignFlyPointerReturn(NativeInterop.NodePointer2** _Location, NativeInterop.NodePointer2** source)
	{
		*(long*)_Location = *(long*)source;
		return _Location;
	}

	/// <summary>
	/// Runs the same single bvis step as DeallocateBlock, so both routes reach one teardown path.
	/// </summary>
	internal static unsafe void DestroyBlock(NativeInterop.MemoryBlock* _Location)
	{
		bvis((NativeInterop.MemoryHeader*)_Location);
	}

	internal static unsafe NativeInterop.AllocatorRef* IdentityAllocatorRef(NativeInterop.AllocatorRef* _Arg)
	{
		return _Arg;
	}

	internal static unsafe NativeInterop.AllocatorRef* CastSourceToAllocator(NativeInterop.AllocatorSource* source)
	{
		return (NativeInterop.AllocatorRef*)source;
	}

	/// <summary>
	/// Same computation as DeallocateFlyArray: count times 32 bytes handed to bctc, allocator
	/// ignored.
	/// </summary>
	internal static unsafe void DeallocateFlyBuffer(NativeInterop.AllocatorRef* allocator, NativeInterop.NodePointer2* _Ptr, ulong _Count)
	{
		bctc((void*)_Ptr, _Count * 32);
	}

	/// <summary>
	/// bvis runs on the block in every case, and only afterwards may the memory itself be released.
	/// The original address is returned whether or not it was released.
	/// </summary>
	internal static unsafe void* FreeBlockIfFlagged(NativeInterop.MemoryBlock* block, uint flags)
	{
		bvis((NativeInterop.MemoryHeader*)block);
		// Only the lowest bit is tested, so flags 1 or 3 lead to delete with a 16-byte size, while
		// 0 or 2 skip it and other bits have no effect.
		if ((flags & 1) != 0)
		{
			Module1.delete(block, 16uL);
		}
		return block;
	}

	/// <summary>
	/// Returns self without reading other, so this assignment leaves self as it was.
	/// </summary>
	internal static unsafe NativeInterop.AllocatorRef* OperatorAssignAllocator(NativeInterop.AllocatorRef* self, NativeInterop.AllocatorRef* other)
	{
		return self;
	}

	internal static unsafe NativeInterop.AllocatorRef* IdentityAllocator(NativeInterop.AllocatorRef* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Exchanges the two stored 8-byte addresses through a temporary, so *_Left ends with the old
	/// *_Right and the reverse. Passing the same slot twice leaves it unchanged.
	/// </summary>
	internal static unsafe void SwapFlyPointers(NativeInterop.NodePointer2** _Left, NativeInterop.NodePointer2** _Right)
	{
		NativeInterop.NodePointer2* val = (NativeInterop.NodePointer2*)*(long*)_Left;
		*(long*)_Left = *(long*)_Right;
		*(long*)_Right = (long)val;
	}

	internal static unsafe NativeInterop.NodePointer2** IdentityFlyPointerRef(NativeInterop.NodePointer2** _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Placement form: no memory is obtained, size and tag are ignored, and the caller's _Where is
	/// returned for construction in place. The other PlacementNew overloads differ only in the tag
	/// type that selects them.
	/// </summary>
	internal static unsafe void* PlacementNew(ulong size, void* _Where, eu.__clr_placement_new_t tag)
	{
		return _Where;
	}

	/// <summary>
	/// Stores the statement handle as the wrapper's first 8 bytes and returns the wrapper; a handle
	/// already stored there is overwritten, not finalized.
	/// </summary>
	internal static unsafe nt.AutoFinalizeStmt* AssignFinalizeStatement(nt.AutoFinalizeStmt* self, sqlite3_stmt* stmt)
	{
		*(long*)self = (long)stmt;
		return self;
	}

	/// <summary>
	/// A zero slot means no statement is held and nothing is called. Otherwise the stored handle
	/// goes to nt_sqlite3_finalize, its int result is dropped, and the slot keeps its value.
	/// </summary>
	internal static unsafe void FinalizeStatementIfSet(nt.AutoFinalizeStmt* self)
	{
		if (*(long*)self != 0L)
		{
			Module1.nt_sqlite3_finalize((sqlite3_stmt*)*(long*)self);
		}
	}

	/// <summary>
	/// Empty body: the command is not read or changed.
	/// </summary>
	internal static unsafe void ReleaseDbCommand(nt.IDbCommand* command)
	{
	}

	internal static unsafe void* PlacementNew(ulong size, void* _Where, aw.__clr_placement_new_t tag)
	{
		return _Where;
	}

	/// <summary>
	/// Writes c as the single byte at the start of self and returns self for further use.
	/// </summary>
	internal static unsafe absl.ByChar* StoreChar(absl.ByChar* self, sbyte c)
	{
		*(sbyte*)self = c;
		return self;
	}

	/// <summary>
	/// Accepts every value: returns true without reading self or value; the bool is marshaled as
	/// one byte.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool AllowsEmptyValue(absl.AllowEmpty* self, NativeInterop.WbHandle value)
	{
		return true;
	}

	/// <summary>
	/// Returns true for any command without inspecting it.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsCheckCommandValid(nt.CCheckCommand* self)
	{
		return true;
	}

	/// <summary>
	/// Runs two steps against db and stops at the first nonzero result. Example: if bxim returns 1
	/// the method returns 1 and bxio never runs; if bxim returns 0 and bxio returns 7 the result is
	/// 7.
	/// </summary>
	internal static unsafe int ExecuteCheckCommand(nt.CCheckCommand* self, sqlite3* db)
	{
		int result = Module1.bxim(self, db);
		// Any nonzero code from the first step short-circuits, so bxio only sees a db on which
		// bxim reported 0.
		if (result != 0)
		{
			return result;
		}
		return Module1.bxio(self, db);
	}

	/// <summary>
	/// Reads the slot's first 8 bytes as the parser address; a zeroed slot gives a null pointer.
	/// </summary>
	internal static unsafe nt.IFieldsParser* GetFieldsParserFromEym(NativeInterop.OpaqueBlock109* slot)
	{
		return (nt.IFieldsParser*)*(long*)slot;
	}

	/// <summary>
	/// Passes both arguments to bxjz unchanged and returns nothing.
	/// </summary>
	internal static unsafe void ForwardElementValue(NativeInterop.ElementPointer* self, NativeInterop.Element2* _Val)
	{
		Module1.bxjz(self, _Val);
	}

	internal static unsafe nt.IFieldsParser* GetFieldsParserFromEyp(NativeInterop.FieldsParserSlotB* slot)
	{
		return (nt.IFieldsParser*)*(long*)slot;
	}

	/// <summary>
	/// Initializes the state by passing state value 0 and the container to bxkz, then returns the
	/// same state pointer so it can be used at once. InitFpsStateTwo differs only in passing 2.
	/// </summary>
	internal static unsafe absl.strings_internal.FieldsParserState* InitFpsStateZero(absl.strings_internal.FieldsParserState* self, absl.strings_internal.FieldsParserContext* _Cont)
	{
		Module1.bxkz(self, (absl.strings_internal.FieldsParserState.State)0, _Cont);
		return self;
	}

	internal static unsafe absl.strings_internal.FieldsParserState* InitFpsStateTwo(absl.strings_internal.FieldsParserState* self, absl.strings_internal.FieldsParserContext* _Cont)
	{
		Module1.bxkz(self, (absl.strings_internal.FieldsParserState.State)2, _Cont);
		return self;
	}

	internal static unsafe NativeInterop.WbHandle* IdentityValueType(NativeInterop.WbHandle* _Arg)
	{
		return _Arg;
	}

	internal static unsafe absl.ByChar* IdentityByChar(absl.ByChar* _Arg)
	{
		return _Arg;
	}

	internal static unsafe absl.AllowEmpty* IdentityAllowEmpty(absl.AllowEmpty* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Same effect as InitFpsStateTwo with the parameters in the other order; bxkz still receives
	/// the state first and the container last.
	/// </summary>
	internal static unsafe absl.strings_internal.FieldsParserState* InitFpsStateTwoReverse(absl.strings_internal.FieldsParserContext* container, absl.strings_internal.FieldsParserState* state)
	{
		Module1.bxkz(state, (absl.strings_internal.FieldsParserState.State)2, container);
		return state;
	}

	/// <summary>
	/// Same effect as InitFpsStateZero with the parameters swapped.
	/// </summary>
	internal static unsafe absl.strings_internal.FieldsParserState* InitFpsStateZeroReverse(absl.strings_internal.FieldsParserContext* container, absl.strings_internal.FieldsParserState* state)
	{
		Module1.bxkz(state, (absl.strings_internal.FieldsParserState.State)0, container);
		return state;
	}

	internal static unsafe void* PlacementNew(ulong size, void* _Where, dp.__clr_placement_new_t tag)
	{
		return _Where;
	}

	/// <summary>
	/// Placement delete with an empty body: PlacementNew for this tag obtained no memory, so there
	/// is nothing to give back.
	/// </summary>
	internal static unsafe void delete(void* pointer, void* place, dp.__clr_placement_new_t tag)
	{
	}

	/// <summary>
	/// The location's first 8 bytes hold a char pointer, which is returned as is.
	/// </summary>
	internal static unsafe sbyte* GetSourceLocationText(Hcp.SourceLocation* location)
	{
		return (sbyte*)*(long*)location;
	}

	/// <summary>
	/// Zeroes the 8-byte count and returns the same pointer; ResetChronoPoint does the same for a
	/// time point.
	/// </summary>
	internal static unsafe NativeInterop.chrono.ChronoDuration* ResetChronoDuration(NativeInterop.chrono.ChronoDuration* duration)
	{
		*(long*)duration = 0L;
		return duration;
	}

	/// <summary>
	/// Stores the address of __serial_tags itself, not its contents, in the first 8 bytes of self.
	/// </summary>
	internal static unsafe nt.kd.__l2.KdSerialTags* AssignKdSerialTags(nt.kd.__l2.KdSerialTags* self, NativeInterop.ElementPointer* __serial_tags)
	{
		*(long*)self = (long)__serial_tags;
		return self;
	}

	/// <summary>
	/// Returns false for every command without reading it.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool CDbCommandNotReady(nt.CDbCommand* command)
	{
		return false;
	}

	/// <summary>
	/// Returns false for every command without reading it.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool CDbCommandNotBusy(nt.CDbCommand* command)
	{
		return false;
	}

	/// <summary>
	/// nullValue is not read; the answer depends only on whether the slot's first 8 bytes are zero.
	/// IsFbaNull and IsEbkNull follow the same rule.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsCommandSlotNull(NativeInterop.OpaqueBlock96* _Left, void* nullValue)
	{
		return *(long*)_Left == 0 ? true : false;
	}

	/// <summary>
	/// Reads the command handle address stored at the start of the slot.
	/// </summary>
	internal static unsafe nt.ICommandHandle* GetCommandHandleFromSlot(NativeInterop.OpaqueBlock96* slot)
	{
		return (nt.ICommandHandle*)*(long*)slot;
	}

	/// <summary>
	/// Returns the element address the iterator currently holds.
	/// </summary>
	internal static unsafe NativeInterop.Element2* DereferenceIterator(NativeInterop.ElementIterator* _It)
	{
		return (NativeInterop.Element2*)*(long*)_It;
	}

	internal static unsafe NativeInterop.FcfCursor* IdentityFcfCursor(NativeInterop.FcfCursor* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Adds _Pos bytes, a stride of 1, to the stored base. Example: base B with _Pos 5 gives B + 5.
	/// _Pos is used as given, so the caller keeps it inside the buffer.
	/// </summary>
	internal static unsafe sbyte* OffsetByteCursor(NativeInterop.ByteCursor* cursor, ulong _Pos)
	{
		return (sbyte*)(*(long*)cursor + (long)_Pos * 1L);
	}

	/// <summary>
	/// Returns the stored base address with no offset.
	/// </summary>
	internal static unsafe sbyte* GetByteCursorPointer(NativeInterop.ByteCursor* cursor)
	{
		return (sbyte*)*(long*)cursor;
	}

	/// <summary>
	/// The address comparison makes self-assignment return at once. Otherwise bxbp runs on self
	/// before bxpg copies from _Right, and without the check bxbp would act on the source before
	/// bxpg reads it.
	/// </summary>
	internal static unsafe NativeInterop.FcfCursor* AssignFcfIfDifferent(NativeInterop.FcfCursor* self, NativeInterop.FcfCursor* _Right)
	{
		if ((long)self != (long)_Right)
		{
			Module1.bxbp((NativeInterop.FciCursor*)self);
			Module1.bxpg((NativeInterop.FciCursor*)self, (NativeInterop.FciCursor*)_Right);
		}
		return self;
	}

	/// <summary>
	/// Same guarded pattern for deque handles: when the addresses differ, bqgt runs on self, then
	/// brxd copies from _Right; self is returned either way.
	/// </summary>
	internal static unsafe NativeInterop.DequeHandle* AssignDequeIfDifferent(NativeInterop.DequeHandle* self, NativeInterop.DequeHandle* _Right)
	{
		if ((long)self != (long)_Right)
		{
			Module1.bqgt((NativeInterop.DequeNode*)self);
			Module1.brxd((NativeInterop.DequeNode*)self, (NativeInterop.DequeNode*)_Right);
		}
		return self;
	}

	/// <summary>
	/// Zeroes the 8-byte time value and returns the same pointer.
	/// </summary>
	internal static unsafe NativeInterop.chrono.ChronoPoint* ResetChronoPoint(NativeInterop.chrono.ChronoPoint* point)
	{
		*(long*)point = 0L;
		return point;
	}

	/// <summary>
	/// Copies the address held in _UIt into the iterator's first 8 bytes.
	/// </summary>
	internal static unsafe void AssignIteratorFromPointer(NativeInterop.ElementIterator* _It, NativeInterop.Element2** _UIt)
	{
		*(long*)_It = *(long*)_UIt;
	}

	internal static unsafe NativeDatabase.LayoutA16.OpaqueBlock120A* IdentityCallableJmFqz(NativeDatabase.LayoutA16.OpaqueBlock120A* _Arg)
	{
		return _Arg;
	}

	internal static unsafe NativeDatabase.LayoutC16.OpaqueBlock128* IdentityCallableJoFrd(NativeDatabase.LayoutC16.OpaqueBlock128* _Arg)
	{
		return _Arg;
	}

	internal static unsafe NativeDatabase.LayoutB16.OpaqueBlock104* IdentityCallableJnFre(NativeDatabase.LayoutB16.OpaqueBlock104* _Arg)
	{
		return _Arg;
	}

	internal static unsafe NativeInterop.FcfCursor* IdentityFcfValue(NativeInterop.FcfCursor* _Val)
	{
		return _Val;
	}

	internal static unsafe NativeInterop.DequeHandle* IdentityDequeValue(NativeInterop.DequeHandle* _Val)
	{
		return _Val;
	}

	/// <summary>
	/// Constant zero, independent of any state.
	/// </summary>
	internal static long ReturnZeroLong()
	{
		return 0L;
	}

	internal static unsafe NativeInterop.FqyRef* IdentityFqyRef(NativeInterop.FqyRef* self)
	{
		return self;
	}

	internal static unsafe NativeInterop.FqxRef* IdentityFqxRef(NativeInterop.FqxRef* self)
	{
		return self;
	}

	internal static unsafe NativeInterop.FqwRef* IdentityFqwRef(NativeInterop.FqwRef* self)
	{
		return self;
	}

	internal static unsafe nt.ICommandHandle* GetCommandHandleFromEcf(NativeInterop.EcfRef* self)
	{
		return (nt.ICommandHandle*)*(long*)self;
	}

	internal static unsafe NativeInterop.ElementPointer* IdentityElementPointer(NativeInterop.ElementPointer* _Val)
	{
		return _Val;
	}

	/// <summary>
	/// Returns self without reading other; the Fqx and Fqy assignments below do the same.
	/// </summary>
	internal static unsafe NativeInterop.FqwRef* OperatorAssignFqw(NativeInterop.FqwRef* self, NativeInterop.FqwRef* other)
	{
		return self;
	}

	internal static unsafe NativeInterop.FqxRef* OperatorAssignFqx(NativeInterop.FqxRef* self, NativeInterop.FqxRef* other)
	{
		return self;
	}

	internal static unsafe NativeInterop.FqyRef* OperatorAssignFqy(NativeInterop.FqyRef* self, NativeInterop.FqyRef* other)
	{
		return self;
	}

	internal static unsafe NativeInterop.FqwRef* IdentityFqwArg(NativeInterop.FqwRef* _Arg)
	{
		return _Arg;
	}

	internal static unsafe NativeInterop.FqxRef* IdentityFqxArg(NativeInterop.FqxRef* _Arg)
	{
		return _Arg;
	}

	internal static unsafe NativeInterop.FqyRef* IdentityFqyArg(NativeInterop.FqyRef* _Arg)
	{
		return _Arg;
	}

	internal static unsafe sbyte* IdentitySbytePointer2(sbyte* _Arg)
	{
		return _Arg;
	}

	internal static unsafe void NoOpBdePair(NativeInterop.AllocatorTag* _Left, NativeInterop.AllocatorTag* _Right)
	{
	}

	internal static unsafe fu2.abi_400.detail.type_erasure.FunctionErasureA* IdentityErasureA(fu2.abi_400.detail.type_erasure.FunctionErasureA* _Arg)
	{
		return _Arg;
	}

	internal static unsafe fu2.abi_400.detail.type_erasure.FunctionErasureB* IdentityErasureB(fu2.abi_400.detail.type_erasure.FunctionErasureB* _Arg)
	{
		return _Arg;
	}

	internal static unsafe fu2.abi_400.detail.type_erasure.FunctionErasureC* IdentityErasureC(fu2.abi_400.detail.type_erasure.FunctionErasureC* _Arg)
	{
		return _Arg;
	}

	internal static unsafe NativeInterop.Element2* DereferenceElementPointer(NativeInterop.Element2** _It)
	{
		return (NativeInterop.Element2*)*(long*)_It;
	}

	internal static unsafe NativeInterop.FqyRef* IdentityFqyPointer(NativeInterop.FqyRef* _Arg)
	{
		return _Arg;
	}

	internal static unsafe NativeDatabase.LayoutB16.OpaqueBlock104* IdentityCallableJnFreRef(NativeDatabase.LayoutB16.OpaqueBlock104* _Arg)
	{
		return _Arg;
	}

	internal static unsafe NativeInterop.FqxRef* IdentityFqxPointer(NativeInterop.FqxRef* _Arg)
	{
		return _Arg;
	}

	internal static unsafe NativeDatabase.LayoutC16.OpaqueBlock128* IdentityCallableJoFrdRef(NativeDatabase.LayoutC16.OpaqueBlock128* _Arg)
	{
		return _Arg;
	}

	internal static unsafe NativeInterop.FqwRef* IdentityFqwPointer(NativeInterop.FqwRef* _Arg)
	{
		return _Arg;
	}

	internal static unsafe NativeDatabase.LayoutA16.OpaqueBlock120A* IdentityCallableJmFqzRef(NativeDatabase.LayoutA16.OpaqueBlock120A* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Same exchange as SwapFlyPointers for command handle slots: the two stored addresses trade
	/// places through a temporary.
	/// </summary>
	internal static unsafe void SwapCommandHandles(nt.ICommandHandle** _Left, nt.ICommandHandle** _Right)
	{
		nt.ICommandHandle* val = (nt.ICommandHandle*)*(long*)_Left;
		*(long*)_Left = *(long*)_Right;
		*(long*)_Right = (long)val;
	}

	/// <summary>
	/// Both erasures are reinterpreted as the 120-byte layout and passed to bxmg, and self is
	/// returned.
	/// </summary>
	internal static unsafe fu2.abi_400.detail.type_erasure.FunctionErasureA* MoveErasureAAssign(fu2.abi_400.detail.type_erasure.FunctionErasureA* self, fu2.abi_400.detail.type_erasure.FunctionErasureA* other)
	{
		Module1.bxmg((NativeDatabase.LayoutA16.OpaqueBlock120A*)self, (NativeDatabase.LayoutA16.OpaqueBlock120A*)other);
		return self;
	}

	/// <summary>
	/// Reinterprets both erasures as the 128-byte layout and calls bxmk, then returns self.
	/// </summary>
	internal static unsafe fu2.abi_400.detail.type_erasure.FunctionErasureB* MoveErasureBAssign(fu2.abi_400.detail.type_erasure.FunctionErasureB* self, fu2.abi_400.detail.type_erasure.FunctionErasureB* other)
	{
		Module1.bxmk((NativeDatabase.LayoutC16.OpaqueBlock128*)self, (NativeDatabase.LayoutC16.OpaqueBlock128*)other);
		return self;
	}

	internal static unsafe fu2.abi_400.detail.type_erasure.FunctionErasureA* IdentityErasureAValue(fu2.abi_400.detail.type_erasure.FunctionErasureA* _Val)
	{
		return _Val;
	}

	internal static unsafe fu2.abi_400.detail.type_erasure.FunctionErasureB* IdentityErasureBValue(fu2.abi_400.detail.type_erasure.FunctionErasureB* _Val)
	{
		return _Val;
	}

	internal static unsafe fu2.abi_400.detail.type_erasure.FunctionErasureC* IdentityErasureCValue(fu2.abi_400.detail.type_erasure.FunctionErasureC* _Val)
	{
		return _Val;
	}

	internal static unsafe nt.ICommandHandle** IdentityCommandHandlePointer(nt.ICommandHandle** _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Returns the address stored first in the data accessor; tag and capacity are not read. The
	/// Second and Third variants do exactly the same.
	/// </summary>
	internal static unsafe void* GetAccessorTarget(NativeInterop.AllocationTag tag, fu2.abi_400.detail.type_erasure.data_accessor* from, ulong capacity)
	{
		return (void*)*(long*)from;
	}

	internal static unsafe void* GetAccessorTargetSecond(NativeInterop.AllocationTag tag, fu2.abi_400.detail.type_erasure.data_accessor* from, ulong capacity)
	{
		return (void*)*(long*)from;
	}

	internal static unsafe void* GetAccessorTargetThird(NativeInterop.AllocationTag tag, fu2.abi_400.detail.type_erasure.data_accessor* from, ulong capacity)
	{
		return (void*)*(long*)from;
	}

	/// <summary>
	/// Returns self without reading other; the L and M variants follow the same pattern.
	/// </summary>
	internal static unsafe NativeInterop.AllocatorK* AssignAllocatorKFromFqy(NativeInterop.AllocatorK* self, NativeInterop.FqyRef* other)
	{
		return self;
	}

	internal static unsafe NativeInterop.AllocatorL* AssignAllocatorLFromFqx(NativeInterop.AllocatorL* self, NativeInterop.FqxRef* other)
	{
		return self;
	}

	internal static unsafe NativeInterop.AllocatorM* AssignAllocatorMFromFqw(NativeInterop.AllocatorM* self, NativeInterop.FqwRef* other)
	{
		return self;
	}

	/// <summary>
	/// Turns an element count into a buffer of 120-byte elements.
	/// </summary>
	internal static unsafe fu2.abi_400.detail.type_erasure.FunctionErasureA* AllocateErasureAArray(NativeInterop.AllocatorM* _Al, ulong _Count)
	{
		// Counts above this bound go to bcec. The bound is the largest count whose product with
		// 120 fits in a ulong, since 153722867280912930 × 120 is just under 2^64.
		if (_Count > 153722867280912930L)
		{
			bcec();
		}
		// Byte size of the request; the guard above keeps this product below 2^64.
		ulong num = _Count * 120;
		void* result;
		// Zero elements give a null pointer without calling either routine.
		if (num == 0)
		{
			result = null;
		}
		else if (num >= 4096)
		{
			// Requests of 4096 bytes or more go to bcwt and smaller ones to @new. Example: 34
			// elements are 4080 bytes and use @new, while 35 are 4200 bytes and use bcwt.
			result = bcwt(num);
		}
		else
		{
			result = @new(num);
		}
		return (fu2.abi_400.detail.type_erasure.FunctionErasureA*)result;
	}

	/// <summary>
	/// Same steps with 128-byte elements.
	/// </summary>
	internal static unsafe fu2.abi_400.detail.type_erasure.FunctionErasureB* AllocateErasureBArray(NativeInterop.AllocatorL* _Al, ulong _Count)
	{
		// 144115188075855871 × 128 equals 2^64 − 128, the largest product that fits in a ulong.
		if (_Count > 144115188075855871L)
		{
			bcec();
		}
		ulong num = _Count * 128;
		void* result;
		if (num == 0)
		{
			result = null;
		}
		else if (num >= 4096)
		{
			// Exactly 4096 bytes takes this branch. Example: 31 elements are 3968 bytes and use
			// @new, while 32 elements are 4096 bytes and use bcwt.
			result = bcwt(num);
		}
		else
		{
			result = @new(num);
		}
		return (fu2.abi_400.detail.type_erasure.FunctionErasureB*)result;
	}

	/// <summary>
	/// Same steps with 104-byte elements.
	/// </summary>
	internal static unsafe fu2.abi_400.detail.type_erasure.FunctionErasureC* AllocateErasureCArray(NativeInterop.AllocatorK* _Al, ulong _Count)
	{
		// 177372539170284150 × 104 leaves 16 below 2^64, so larger counts are the ones that would
		// overflow.
		if (_Count > 177372539170284150L)
		{
			bcec();
		}
		ulong num = _Count * 104;
		void* result;
		if (num == 0)
		{
			result = null;
		}
		else if (num >= 4096)
		{
			// Example: 39 elements are 4056 bytes and use @new, while 40 elements are 4160 bytes
			// and use bcwt.
			result = bcwt(num);
		}
		else
		{
			result = @new(num);
		}
		return (fu2.abi_400.detail.type_erasure.FunctionErasureC*)result;
	}

	internal static unsafe fu2.abi_400.detail.type_erasure.FunctionErasureA* IdentityErasureAArg(fu2.abi_400.detail.type_erasure.FunctionErasureA* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Empty body: no argument is read. The B and C variants below are empty too.
	/// </summary>
	internal static unsafe void NoOpErasureAInvoke(NativeInterop.AllocationTag tag, fu2.abi_400.detail.type_erasure.FunctionErasureA* erasure, fu2.abi_400.detail.type_erasure.tables.ErasedVTable* table, fu2.abi_400.detail.type_erasure.data_accessor* data, ulong capacity)
	{
	}

	internal static unsafe fu2.abi_400.detail.type_erasure.FunctionErasureB* IdentityErasureBArg(fu2.abi_400.detail.type_erasure.FunctionErasureB* _Arg)
	{
		return _Arg;
	}

	internal static unsafe void NoOpErasureBInvoke(NativeInterop.AllocationTag tag, fu2.abi_400.detail.type_erasure.FunctionErasureB* erasure, fu2.abi_400.detail.type_erasure.tables.ErasedVTable* table, fu2.abi_400.detail.type_erasure.data_accessor* data, ulong capacity)
	{
	}

	internal static unsafe fu2.abi_400.detail.type_erasure.FunctionErasureC* IdentityErasureCArg(fu2.abi_400.detail.type_erasure.FunctionErasureC* _Arg)
	{
		return _Arg;
	}

	internal static unsafe void NoOpErasureCInvoke(NativeInterop.AllocationTag tag, fu2.abi_400.detail.type_erasure.FunctionErasureC* erasure, fu2.abi_400.detail.type_erasure.tables.ErasedVTable* table, fu2.abi_400.detail.type_erasure.data_accessor* data, ulong capacity)
	{
	}

	/// <summary>
	/// Applies the same bound and stride as AllocateErasureAArray but only returns the byte count.
	/// Example: 3 gives 360.
	/// </summary>
	internal static ulong GetErasureAAllocationSize(ulong _Count)
	{
		if (_Count > 153722867280912930L)
		{
			bcec();
		}
		return _Count * 120;
	}

	/// <summary>
	/// Same as the A size helper with a 104-byte stride. Example: 3 gives 312.
	/// </summary>
	internal static ulong GetErasureCAllocationSize(ulong _Count)
	{
		if (_Count > 177372539170284150L)
		{
			bcec();
		}
		return _Count * 104;
	}

	/// <summary>
	/// Reads the target address from the accessor and passes it to bxmn as a 104-byte layout;
	/// capacity is not read. The B and C variants use bxmj with 128 bytes and bxmf with 120 bytes.
	/// </summary>
	internal static unsafe void DestroyAccessorTargetA(fu2.abi_400.detail.type_erasure.data_accessor* data, ulong capacity)
	{
		Module1.bxmn((NativeDatabase.LayoutB16.OpaqueBlock104*)*(long*)data);
	}

	internal static unsafe void DestroyAccessorTargetB(fu2.abi_400.detail.type_erasure.data_accessor* data, ulong capacity)
	{
		Module1.bxmj((NativeDatabase.LayoutC16.OpaqueBlock128*)*(long*)data);
	}

	internal static unsafe void DestroyAccessorTargetC(fu2.abi_400.detail.type_erasure.data_accessor* data, ulong capacity)
	{
		Module1.bxmf((NativeDatabase.LayoutA16.OpaqueBlock120A*)*(long*)data);
	}

	/// <summary>
	/// Same steps as AllocateErasureCArray, including the bound, the null result for zero and the
	/// 4096-byte split.
	/// </summary>
	internal static unsafe fu2.abi_400.detail.type_erasure.FunctionErasureC* AllocateErasureCBuffer(NativeInterop.AllocatorK* allocator, ulong _Count)
	{
		if (_Count > 177372539170284150L)
		{
			bcec();
		}
		ulong num = _Count * 104;
		void* result;
		if (num == 0)
		{
			result = null;
		}
		else if (num >= 4096)
		{
			result = bcwt(num);
		}
		else
		{
			result = @new(num);
		}
		return (fu2.abi_400.detail.type_erasure.FunctionErasureC*)result;
	}

	/// <summary>
	/// Same steps as AllocateErasureBArray, with the 128-byte stride.
	/// </summary>
	internal static unsafe fu2.abi_400.detail.type_erasure.FunctionErasureB* AllocateErasureBBuffer(NativeInterop.AllocatorL* allocator, ulong _Count)
	{
		if (_Count > 144115188075855871L)
		{
			bcec();
		}
		ulong num = _Count * 128;
		void* result;
		if (num == 0)
		{
			result = null;
		}
		else if (num >= 4096)
		{
			result = bcwt(num);
		}
		else
		{
			result = @new(num);
		}
		return (fu2.abi_400.detail.type_erasure.FunctionErasureB*)result;
	}

	/// <summary>
	/// Same steps as AllocateErasureAArray, with the 120-byte stride.
	/// </summary>
	internal static unsafe fu2.abi_400.detail.type_erasure.FunctionErasureA* AllocateErasureABuffer(NativeInterop.AllocatorM* allocator, ulong _Count)
	{
		if (_Count > 153722867280912930L)
		{
			bcec();
		}
		ulong num = _Count * 120;
		void* result;
		if (num == 0)
		{
			result = null;
		}
		else if (num >= 4096)
		{
			result = bcwt(num);
		}
		else
		{
			result = @new(num);
		}
		return (fu2.abi_400.detail.type_erasure.FunctionErasureA*)result;
	}

	/// <summary>
	/// Calls the same bxmn teardown as DestroyAccessorTargetA, but on the object directly instead
	/// of through an accessor.
	/// </summary>
	internal static unsafe void DestroyCallableJnFre(NativeDatabase.LayoutB16.OpaqueBlock104* callable)
	{
		Module1.bxmn(callable);
	}

	/// <summary>
	/// Direct form of DestroyAccessorTargetB, calling bxmj.
	/// </summary>
	internal static unsafe void DestroyCallableJoFrd(NativeDatabase.LayoutC16.OpaqueBlock128* callable)
	{
		Module1.bxmj(callable);
	}

	/// <summary>
	/// Direct form of DestroyAccessorTargetC, calling bxmf.
	/// </summary>
	internal static unsafe void DestroyCallableJmFqz(NativeDatabase.LayoutA16.OpaqueBlock120A* callable)
	{
		Module1.bxmf(callable);
	}

	internal static unsafe void DeallocateErasureABuffer(NativeInterop.AllocatorM* _Al, fu2.abi_400.detail.type_erasure.FunctionErasureA* _Ptr, ulong _Count)
	{
		bctc((void*)_Ptr, _Count * 120);
	}

	/// <summary>
	/// Count times 128 goes to bctc; 32 elements pass 4096 bytes.
	/// </summary>
	internal static unsafe void DeallocateErasureBBuffer(NativeInterop.AllocatorL* _Al, fu2.abi_400.detail.type_erasure.FunctionErasureB* _Ptr, ulong _Count)
	{
		bctc((void*)_Ptr, _Count * 128);
	}

	/// <summary>
	/// Count times 104 goes to bctc, as DeallocateErasureCBlock also does.
	/// </summary>
	internal static unsafe void DeallocateErasureCBuffer(NativeInterop.AllocatorK* _Al, fu2.abi_400.detail.type_erasure.FunctionErasureC* _Ptr, ulong _Count)
	{
		bctc((void*)_Ptr, _Count * 104);
	}

	internal static unsafe void DeallocateErasureCBlock(NativeInterop.AllocatorK* allocator, fu2.abi_400.detail.type_erasure.FunctionErasureC* _Ptr, ulong _Count)
	{
		bctc((void*)_Ptr, _Count * 104);
	}

	internal static unsafe void DeallocateErasureBBlock(NativeInterop.AllocatorL* allocator, fu2.abi_400.detail.type_erasure.FunctionErasureB* _Ptr, ulong _Count)
	{
		bctc((void*)_Ptr, _Count * 128);
	}

	internal static unsafe void DeallocateErasureABlock(NativeInterop.AllocatorM* allocator, fu2.abi_400.detail.type_erasure.FunctionErasureA* _Ptr, ulong _Count)
	{
		bctc((void*)_Ptr, _Count * 120);
	}

	internal static unsafe void* PlacementNew(ulong size, void* _Where, gi.__clr_placement_new_t tag)
	{
		return _Where;
	}

	/// <summary>
	/// Reads the FTS parser address from the slot's first 8 bytes; GetFtsFieldsParserFromEyq does
	/// the same for its slot type.
	/// </summary>
	internal static unsafe nt.IFtsFieldsParser* GetFtsFieldsParserFromEyl(NativeInterop.OpaqueBlock110* slot)
	{
		return (nt.IFtsFieldsParser*)*(long*)slot;
	}

	internal static unsafe nt.IFtsFieldsParser* GetFtsFieldsParserFromEyq(NativeInterop.FtsParserSlot* slot)
	{
		return (nt.IFtsFieldsParser*)*(long*)slot;
	}

	internal static unsafe void* PlacementNew(ulong size, void* _Where, fc.__clr_placement_new_t tag)
	{
		return _Where;
	}

	internal static unsafe NativeInterop.OpaqueBlock103* IdentityFazRef(NativeInterop.OpaqueBlock103* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Reinterprets the block as its DisposableBase and hands it to bxuv.
	/// </summary>
	internal static unsafe void DestroyFmj(NativeInterop.DisposableBlock* block)
	{
		Module1.bxuv((NativeInterop.DisposableBase*)block);
	}

	/// <summary>
	/// Returns the value address stored at the start of self; GetBbbFromBqvAlt is identical.
	/// </summary>
	internal static unsafe NativeInterop.BbbValue* GetBbbFromBqv(NativeInterop.BqvRef* self)
	{
		return (NativeInterop.BbbValue*)*(long*)self;
	}

	internal static unsafe void* PlacementNew(ulong size, void* _Where, ey.__clr_placement_new_t tag)
	{
		return _Where;
	}

	/// <summary>
	/// Returns true for every insert command without reading it.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsFtsInsertCommandReady(nt.FtsInsertCommand* command)
	{
		return true;
	}

	internal static unsafe NativeInterop.OpaqueBlock104* IdentityFayRef(NativeInterop.OpaqueBlock104* _Arg)
	{
		return _Arg;
	}

	internal static unsafe NativeInterop.BbbValue* GetBbbFromBqvAlt(NativeInterop.BqvRef* self)
	{
		return (NativeInterop.BbbValue*)*(long*)self;
	}

	internal static unsafe void* PlacementNew(ulong size, void* _Where, ba.__clr_placement_new_t tag)
	{
		return _Where;
	}

	internal static unsafe NativeInterop.OpaqueBlock106* IdentityFbaRef(NativeInterop.OpaqueBlock106* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Reads the search parameter address from the first 8 bytes; a zeroed slot gives null, which
	/// IsFbaNull detects.
	/// </summary>
	internal static unsafe nt.IDbSearchParam* GetDbSearchParamFromFba(NativeInterop.OpaqueBlock106* self)
	{
		return (nt.IDbSearchParam*)*(long*)self;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsFbaNull(NativeInterop.OpaqueBlock106* _Left, void* nullValue)
	{
		return *(long*)_Left == 0 ? true : false;
	}

	internal static unsafe nt.IDbSearchParam* GetDbSearchParamFromFcj(NativeInterop.FcjRef* self)
	{
		return (nt.IDbSearchParam*)*(long*)self;
	}

	/// <summary>
	/// Copies the container's first 8 bytes, the address it holds, into the cursor. AssignBdcToAyb
	/// does the same with the parameters swapped.
	/// </summary>
	internal static unsafe NativeInterop.UintCursor* AssignAybFromBdc(NativeInterop.UintCursor* self, NativeInterop.BdcRef* _Cont)
	{
		*(long*)self = *(long*)_Cont;
		return self;
	}

	internal static unsafe void NoOpFijRange(NativeInterop.FijValue* _First, NativeInterop.FijValue* _Last, NativeInterop.FvqAllocator* _Al)
	{
	}

	internal static unsafe NativeInterop.FvqAllocator* CastFhmToAllocator(NativeInterop.FhmSource* source)
	{
		return (NativeInterop.FvqAllocator*)source;
	}

	/// <summary>
	/// Releases _Count elements of 8 bytes each through bctc; the allocator is not read.
	/// </summary>
	internal static unsafe void DeallocateFijBuffer(NativeInterop.FvqAllocator* allocator, NativeInterop.FijValue* _Ptr, ulong _Count)
	{
		bctc((void*)_Ptr, _Count * 8);
	}

	internal static unsafe NativeInterop.FvqAllocator* CastFvsToAllocator(NativeInterop.NativeBlock24Bytes67* source)
	{
		return (NativeInterop.FvqAllocator*)source;
	}

	/// <summary>
	/// Two cursors are equal when they hold the same address; the uint values they point at are not
	/// compared.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool AybEquals(NativeInterop.UintCursor* self, NativeInterop.UintCursor* _Right)
	{
		return *(long*)self == *(long*)_Right ? true : false;
	}

	/// <summary>
	/// Moves the cursor by 4 bytes, one uint. Example: a cursor at B moves to B + 4, so
	/// GetAybUintPointer then yields the next uint.
	/// </summary>
	internal static unsafe NativeInterop.UintCursor* AdvanceAybByFour(NativeInterop.UintCursor* self)
	{
		*(long*)self += 4;
		return self;
	}

	internal static unsafe uint* GetAybUintPointer(NativeInterop.UintCursor* self)
	{
		return (uint*)*(long*)self;
	}

	internal static unsafe NativeInterop.UintCursor* AssignBdcToAyb(NativeInterop.BdcRef* container, NativeInterop.UintCursor* cursor)
	{
		*(long*)cursor = *(long*)container;
		return cursor;
	}

	internal static unsafe NativeInterop.BgnValue* IdentityBgnValue(NativeInterop.BgnValue* _Val)
	{
		return _Val;
	}

	internal static unsafe void NoOpAybPair(NativeInterop.UintCursor* self, NativeInterop.UintCursor* _Right)
	{
	}

	internal static unsafe void* PlacementNew(ulong size, void* _Where, ar.__clr_placement_new_t tag)
	{
		return _Where;
	}

	internal static unsafe NativeInterop.OpaqueBlock105* IdentityEbkRef(NativeInterop.OpaqueBlock105* _Arg)
	{
		return _Arg;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsEbkNull(NativeInterop.OpaqueBlock105* _Left, void* nullValue)
	{
		return *(long*)_Left == 0 ? true : false;
	}

	/// <summary>
	/// Locates element _Pos at a 72-byte stride from the stored base. Example: _Pos 3 gives base +
	/// 216. The product is computed as a ulong before being added.
	/// </summary>
	internal static unsafe NativeInterop.FwjValue* OffsetFwiPointer(NativeInterop.FwiRef* self, ulong _Pos)
	{
		return (NativeInterop.FwjValue*)((long)(_Pos * 72uL) + *(long*)self);
	}

	/// <summary>
	/// Passes self to bxxt for teardown.
	/// </summary>
	internal static unsafe void DestroyFwi(NativeInterop.FwiRef* self)
	{
		Module1.bxxt(self);
	}

	internal static unsafe NativeInterop.AywRef* IdentityAywRef(NativeInterop.AywRef* _Arg)
	{
		return _Arg;
	}

	internal static unsafe sqlite3_stmt** IdentityStatementPointer(sqlite3_stmt** _Arg)
	{
		return _Arg;
	}

	internal static unsafe NativeInterop.OpaqueBlock96* IdentityCommandSlot(NativeInterop.OpaqueBlock96* _Arg)
	{
		return _Arg;
	}

	internal static unsafe NativeInterop.FwlAllocator* CastFwiToFwl(NativeInterop.FwiRef* source)
	{
		return (NativeInterop.FwlAllocator*)source;
	}

	internal static unsafe NativeInterop.FwlAllocator* CastFwkToFwl(NativeInterop.NativeBlock24Bytes69* source)
	{
		return (NativeInterop.FwlAllocator*)source;
	}

	/// <summary>
	/// Releases _Count elements of 72 bytes, matching the stride of OffsetFwiPointer; 2 elements
	/// pass 144 bytes.
	/// </summary>
	internal static unsafe void DeallocateFwjBuffer(NativeInterop.FwlAllocator* allocator, NativeInterop.FwjValue* _Ptr, ulong _Count)
	{
		bctc((void*)_Ptr, _Count * 72);
	}

	internal static unsafe NativeInterop.FwlAllocator* IdentityFwlRef(NativeInterop.FwlAllocator* allocator)
	{
		return allocator;
	}

	internal static unsafe NativeInterop.FwjValue* IdentityFwjPointer(NativeInterop.FwjValue* _Ptr)
	{
		return _Ptr;
	}

	/// <summary>
	/// Reinterprets self as FwhRef and calls bxyi, the same teardown DestroyFwh uses.
	/// </summary>
	internal static unsafe void DestroyFwt(NativeInterop.FwtRef* self)
	{
		Module1.bxyi((NativeInterop.FwhRef*)self);
	}

	internal static unsafe void DestroyFwh(NativeInterop.FwhRef* self)
	{
		Module1.bxyi(self);
	}

	internal static unsafe void* PlacementNew(ulong size, void* _Where, du.__clr_placement_new_t tag)
	{
		return _Where;
	}

	internal static unsafe void delete(void* pointer, void* place, du.__clr_placement_new_t tag)
	{
	}

	/// <summary>
	/// Forwards both arguments to bjma and returns its result unchanged.
	/// </summary>
	internal static unsafe NativeInterop.Element2* GetElementFromBba(NativeInterop.ElementPointer* self, NativeInterop.Element2* value)
	{
		return bjma(self, value);
	}

	/// <summary>
	/// Reinterprets both strings as Element2, passes them to bcgw, and returns self.
	/// </summary>
	internal static unsafe absl.ByString* AssignByStringFrom(absl.ByString* self, absl.ByString* other)
	{
		Module1.bcgw((NativeInterop.Element2*)self, (NativeInterop.Element2*)other);
		return self;
	}

	internal static unsafe NativeInterop.WbHandle* IdentityWbArg(NativeInterop.WbHandle* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Passes new_size with a third argument of 0 to bcyv; ResizeElementBuffer makes the identical
	/// call, so the two behave the same.
	/// </summary>
	internal static unsafe void ReserveElementCapacity(NativeInterop.Element2* s, ulong new_size)
	{
		bcyv(s, new_size, 0);
	}

	internal static unsafe absl.SkipEmpty* IdentitySkipEmpty(absl.SkipEmpty* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Returns the handle address the iterator holds.
	/// </summary>
	internal static unsafe NativeInterop.WbHandle* DereferenceFwuIterator(NativeInterop.FwuIterator* _It)
	{
		return (NativeInterop.WbHandle*)*(long*)_It;
	}

	internal static unsafe absl.ByString* IdentityByString(absl.ByString* _Arg)
	{
		return _Arg;
	}

	internal static unsafe void ResizeElementBuffer(NativeInterop.Element2* s, ulong new_size)
	{
		bcyv(s, new_size, 0);
	}

	/// <summary>
	/// Copies the address source holds into the iterator, unlike AssignFwwFromFya, which stores the
	/// address of the source itself.
	/// </summary>
	internal static unsafe NativeInterop.FwuIterator* AssignFwuFromFxs(NativeInterop.FxsSource* source, NativeInterop.FwuIterator* iterator)
	{
		*(long*)iterator = *(long*)source;
		return iterator;
	}

	internal static unsafe sbyte* GetAjuPointer(NativeInterop.AjuPointer* self)
	{
		return (sbyte*)*(long*)self;
	}

	internal static unsafe void NoOpFwuRange(NativeInterop.FwuIterator* _First, NativeInterop.FwuIterator* _Last)
	{
	}

	internal static unsafe NativeInterop.WbHandle** IdentityWbPointer(NativeInterop.WbHandle** _Arg)
	{
		return _Arg;
	}

	internal static unsafe NativeInterop.FxuRef* IdentityFxuRef(NativeInterop.FxuRef* _Val)
	{
		return _Val;
	}

	internal static unsafe NativeInterop.WbHandle* GetValueFromFwu(NativeInterop.FwuIterator* self)
	{
		return (NativeInterop.WbHandle*)*(long*)self;
	}

	/// <summary>
	/// Stores _Parg as the iterator's position; _Pvector is not read.
	/// </summary>
	internal static unsafe NativeInterop.FwuIterator* AssignFwuFromParg(NativeInterop.FwuIterator* self, NativeInterop.WbHandle* _Parg, NativeInterop._Container_base0* _Pvector)
	{
		*(long*)self = (long)_Parg;
		return self;
	}

	internal static unsafe NativeInterop.WbHandle** IdentityWbPointerRef(NativeInterop.WbHandle** _Arg)
	{
		return _Arg;
	}

	internal static unsafe NativeInterop.WbHandle* DereferenceWbIterator(NativeInterop.WbHandle** _It)
	{
		return (NativeInterop.WbHandle*)*(long*)_It;
	}

	/// <summary>
	/// A sentinel is read the same way as an iterator: its first 8 bytes are the address returned.
	/// </summary>
	internal static unsafe NativeInterop.WbHandle* DereferenceWbSentinel(NativeInterop.WbHandle** _Se)
	{
		return (NativeInterop.WbHandle*)*(long*)_Se;
	}

	internal static unsafe absl.strings_internal.hc.__l2.raw_view* GetRawViewFromFwv(NativeInterop.FwvIterator* _It)
	{
		return (absl.strings_internal.hc.__l2.raw_view*)*(long*)_It;
	}

	internal static unsafe absl.strings_internal.hd.__l2.raw_view* GetRawViewFromFww(NativeInterop.FwwIterator* _It)
	{
		return (absl.strings_internal.hd.__l2.raw_view*)*(long*)_It;
	}

	internal static unsafe NativeInterop.WbHandle* IdentityWbPtr(NativeInterop.WbHandle* _Ptr)
	{
		return _Ptr;
	}

	internal static unsafe void NoOpWbRange(NativeInterop.WbHandle* _First, NativeInterop.WbHandle* _Last, NativeInterop.FxzAllocator* _Al)
	{
	}

	/// <summary>
	/// Constant 16, the same stride used by AdvanceFww, AdvanceFwv, AssignFxyOffset and
	/// DeallocateWbBuffer.
	/// </summary>
	internal static unsafe ulong GetFyaElementSize(NativeInterop.FyaSource* source)
	{
		return 16uL;
	}

	/// <summary>
	/// Stores the address of source itself in the iterator; AssignFwvFromFyb does the same for its
	/// types.
	/// </summary>
	internal static unsafe NativeInterop.FwwIterator* AssignFwwFromFya(NativeInterop.FyaSource* source, NativeInterop.FwwIterator* iterator)
	{
		*(long*)iterator = (long)source;
		return iterator;
	}

	internal static unsafe ulong GetFybElementSize(NativeInterop.FybSource* source)
	{
		return 16uL;
	}

	internal static unsafe NativeInterop.FwvIterator* AssignFwvFromFyb(NativeInterop.FybSource* source, NativeInterop.FwvIterator* iterator)
	{
		*(long*)iterator = (long)source;
		return iterator;
	}

	internal static unsafe NativeInterop.FxzAllocator* CastFxsToFxz(NativeInterop.FxsSource* source)
	{
		return (NativeInterop.FxzAllocator*)source;
	}

	/// <summary>
	/// Stores pointer as the first 8 bytes of self; container is not read.
	/// </summary>
	internal static unsafe NativeInterop.FxyRef* AssignFxyFromWb(NativeInterop.FxyRef* self, NativeInterop.WbHandle* pointer, NativeInterop._Container_base0* container)
	{
		*(long*)self = (long)pointer;
		return self;
	}

	/// <summary>
	/// Releases _Count handles of 16 bytes each; 3 handles pass 48 bytes to bctc.
	/// </summary>
	internal static unsafe void DeallocateWbBuffer(NativeInterop.FxzAllocator* allocator, NativeInterop.WbHandle* _Ptr, ulong _Count)
	{
		bctc((void*)_Ptr, _Count * 16);
	}

	/// <summary>
	/// Steps the iterator one 32-byte element forward and returns it.
	/// </summary>
	internal static unsafe NativeInterop.ElementIterator* AdvanceIteratorByThirtyTwo(NativeInterop.ElementIterator* self)
	{
		*(long*)self += 32;
		return self;
	}

	internal static unsafe NativeInterop.Element2* GetElementFromIterator(NativeInterop.ElementIterator* self)
	{
		return (NativeInterop.Element2*)*(long*)self;
	}

	internal static unsafe void NoOpFwvRange(NativeInterop.FwvIterator* _First, NativeInterop.FwvIterator* _Last)
	{
	}

	internal static unsafe void NoOpFwwRange(NativeInterop.FwwIterator* _First, NativeInterop.FwwIterator* _Last)
	{
	}

	internal static unsafe NativeInterop.FxuRef* IdentityFxuValue(NativeInterop.FxuRef* _Val)
	{
		return _Val;
	}

	internal static unsafe NativeInterop.FxzAllocator* IdentityFxzRef(NativeInterop.FxzAllocator* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Returns the previous address after overwriting the slot with *_New_val. Example: a slot
	/// holding P with a new value Q ends holding Q and returns P. It is a plain read then write,
	/// not an interlocked exchange.
	/// </summary>
	internal static unsafe NativeInterop.WbHandle* ExchangeWbPointer(NativeInterop.WbHandle** _Val, void** _New_val)
	{
		long result = *(long*)_Val;
		*(long*)_Val = *(long*)_New_val;
		return (NativeInterop.WbHandle*)result;
	}

	internal static unsafe absl.strings_internal.hd.__l2.raw_view* GetRawViewFromFwwRef(NativeInterop.FwwIterator* self)
	{
		return (absl.strings_internal.hd.__l2.raw_view*)*(long*)self;
	}

	/// <summary>
	/// Moves by _Off elements of 16 bytes, and a negative _Off moves back. Example: _Off −2 moves
	/// the stored address back 32 bytes.
	/// </summary>
	internal static unsafe NativeInterop.FwwIterator* AdvanceFww(NativeInterop.FwwIterator* self, long _Off)
	{
		*(long*)self += _Off * 16;
		return self;
	}

	internal static unsafe absl.strings_internal.hc.__l2.raw_view* GetRawViewFromFwvRef(NativeInterop.FwvIterator* self)
	{
		return (absl.strings_internal.hc.__l2.raw_view*)*(long*)self;
	}

	/// <summary>
	/// Same 16-byte stepping as AdvanceFww, for the other raw_view iterator.
	/// </summary>
	internal static unsafe NativeInterop.FwvIterator* AdvanceFwv(NativeInterop.FwvIterator* self, long _Off)
	{
		*(long*)self += _Off * 16;
		return self;
	}

	internal static unsafe NativeInterop.FxzAllocator* CastFycToFxz(NativeInterop.NativeBlock24Bytes60* source)
	{
		return (NativeInterop.FxzAllocator*)source;
	}

	/// <summary>
	/// Sets target to source's stored base plus _Offset × 16, leaving source unchanged. Example:
	/// _Offset 3 gives base + 48.
	/// </summary>
	internal static unsafe NativeInterop.FxyRef* AssignFxyOffset(NativeInterop.FxsSource* source, NativeInterop.FxyRef* target, ulong _Offset)
	{
		*(long*)target = (long)_Offset * 16L + *(long*)source;
		return target;
	}

	/// <summary>
	/// Returns self without reading other.
	/// </summary>
	internal static unsafe NativeInterop.FxzAllocator* OperatorAssignFxz(NativeInterop.FxzAllocator* self, NativeInterop.FxzAllocator* other)
	{
		return self;
	}
}
