/*
 * Low-level Module1 helpers that work on raw pointers into unmanaged memory. The allocation
 * routines first bound the element count so the byte size cannot wrap, then multiply by a fixed
 * element size of 88, 32, 24 or 80 bytes. They return null for zero, send requests of 4096 bytes
 * or more to bcwt and send smaller ones to @new. The matching free routines pass bctc the same
 * count times the same size, so a free must use the count given at allocation. Many handles are
 * one pointer-sized word: accessors read that word, null tests compare it with zero, iterator
 * equality compares it, and node payloads sit 32 bytes past the node it points to. LockMutexScope
 * stores the mutex in its block before locking, and UnlockMutexScope reads it back from there, so
 * both must be called on the same block in that order.
 */
using absl;
using fu2.abi_400.detail;
using fu2.abi_400.detail.type_erasure;
using fu2.abi_400.detail.type_erasure.invocation_table;
using fu2.abi_400.detail.type_erasure.tables;
using Hcp;
using Hcp.eqz;
using NativeInterop;
using nt;
using nt.db_repair;
using nt.kg.__l8;
using nt.thread_hang;
using System.Runtime.InteropServices;

internal partial class Module1
{
	/// <summary>
	/// Reinterprets the 16-byte block as a BlockPointer without copying, so the result aliases a.
	/// </summary>
	internal static unsafe BlockPointer* ToBlockPointer(NativeBlock16Bytes35* a)
	{
		return (BlockPointer*)a;
	}

	internal unsafe static HandlerContext* ChainHandlerContext(HandlerContext* _Location, HandlerContext* a)
	{
		return buhb(_Location, a);
	}

	/// <summary>
	/// This is an exchange, not a swap: *_Val takes the value in *_New_val and its old value is
	/// returned, while *_New_val keeps its value, so both slots hold the same pointer afterward.
	/// </summary>
	internal unsafe static ErmKey* SwapErmPointer(ErmKey** _Val, ErmKey** _New_val)
	{
		ErmKey* result = *_Val;
		*_Val = *_New_val;
		return result;
	}

	/// <summary>
	/// Empty body: the slot holds only a raw pointer, so nothing is released and the ErmKey it
	/// points to is left untouched.
	/// </summary>
	internal unsafe static void ReleaseErmSlot(ErmKey** _Obj)
	{
	}

	internal unsafe static void CopyErmSlot(ErmKey** _Obj, ErmKey** a)
	{
		*_Obj = *a;
	}

	/// <summary>
	/// Frees _Count elements of 88 bytes each; the count must match the one given to
	/// AllocateErmBlock, e.g. 3 keys free 264 bytes. The BlockPointer argument is not used.
	/// </summary>
	internal unsafe static void FreeErmBlock(BlockPointer* _Al, ErmKey* _Ptr, ulong _Count)
	{
		bctc(_Ptr, _Count * 88uL);
	}

	internal unsafe static ErmKey* AllocateErmBlock(BlockPointer* a, ulong _Count)
	{
		// 209622091746699450 is ulong max divided by 88, rounded down, so it is the largest count
		// whose byte size still fits in 64 bits; any larger count triggers the call to bcec before
		// the multiplication.
		if (_Count > 209622091746699450uL)
		{
			bcec();
		}
		ulong MemoryRegionSize = _Count * 88uL;
		void* obj;
		// A zero count yields null without calling either allocator; a later FreeErmBlock with
		// count 0 then passes bctc a size of 0.
		if (MemoryRegionSize == 0)
		{
			obj = null;
		}
		else if (MemoryRegionSize >= 4096)
		{
			// Requests of 4096 bytes or more go to bcwt and smaller ones to @new, e.g. 46 keys
			// (4048 bytes) use @new while 47 keys (4136 bytes) use bcwt.
			obj = bcwt(MemoryRegionSize);
		}
		else
		{
			obj = @new(MemoryRegionSize);
		}
		return (ErmKey*)obj;
	}

	internal unsafe static BlockPointer* PassThroughBlock(BlockPointer* a)
	{
		return a;
	}

	/// <summary>
	/// Same pattern as AllocateErmBlock with 32-byte elements: the bound 576460752303423487 is 2^59
	/// − 1, so _Count * 32 never exceeds 2^64 − 32, and 128 contexts (4096 bytes) is the first
	/// count routed to bcwt.
	/// </summary>
	internal unsafe static HandlerContext* AllocateHandlerContexts(ErqAllocator* a, ulong _Count)
	{
		if (_Count > 576460752303423487uL)
		{
			bcec();
		}
		ulong MemoryRegionSize = _Count * 32uL;
		void* obj;
		if (MemoryRegionSize == 0)
		{
			obj = null;
		}
		else if (MemoryRegionSize >= 4096)
		{
			obj = bcwt(MemoryRegionSize);
		}
		else
		{
			obj = @new(MemoryRegionSize);
		}
		return (HandlerContext*)obj;
	}

	internal unsafe static ErmKey** PassThroughErmSlot(ErmKey** _Val)
	{
		return _Val;
	}

	internal unsafe static ErmKey** PassThroughErmArg(ErmKey** _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Copies the pointer held in *a into *_Location and returns _Location so calls can be chained;
	/// *a keeps its value.
	/// </summary>
	internal unsafe static ErmKey** AssignErmSlot(ErmKey** _Location, ErmKey** a)
	{
		*_Location = *a;
		return _Location;
	}

	/// <summary>
	/// Same size rule as FreeErmBlock, 88 bytes per element, so it must receive the count used at
	/// allocation.
	/// </summary>
	internal unsafe static void FreeErmRange(BlockPointer* a, ErmKey* _Ptr, ulong _Count)
	{
		bctc(_Ptr, _Count * 88uL);
	}

	/// <summary>
	/// Placement form: no memory is obtained. _Where is returned as is, and the size and tag
	/// arguments only select this overload.
	/// </summary>
	internal unsafe static void* PlacementNew(ulong __unnamed000, void* _Where, bo.__clr_placement_new_t __unnamed002)
	{
		return _Where;
	}

	internal unsafe static void NotifyFixStarted(IDbFixEvents* a)
	{
	}

	internal unsafe static void NotifyFixFinished(IDbFixEvents* a)
	{
	}

	/// <summary>
	/// Calls buhr and then buhs with the same proxy, always in this order.
	/// </summary>
	internal unsafe static void RaiseFixEvents(ProxyDbFixEvent* a)
	{
		buhr(a);
		buhs(a);
	}

	internal unsafe static void ResetFixEvent(ProxyDbFixEvent* a)
	{
	}

	/// <summary>
	/// Forwards the same progress value to buhy and then buhz without any range check.
	/// </summary>
	internal unsafe static void ReportFixProgress(ProxyDbFixEvent* a, uint progress)
	{
		buhy(a, progress);
		buhz(a, progress);
	}

	/// <summary>
	/// Forwards is_success to buib and then buic; the attribute marshals the bool as a single byte.
	/// </summary>
	internal unsafe static void ReportFixResult(ProxyDbFixEvent* a, [MarshalAs(UnmanagedType.U1)] bool is_success)
	{
		buib(a, is_success);
		buic(a, is_success);
	}

	internal unsafe static void* PlacementNew(ulong __unnamed000, void* _Where, az.__clr_placement_new_t __unnamed002)
	{
		return _Where;
	}

	/// <summary>
	/// Empty delete that pairs with the az placement overload; PlacementNew allocated nothing, so
	/// nothing is freed here.
	/// </summary>
	internal unsafe static void delete(void* A_0, void* A_1, az.__clr_placement_new_t A_2)
	{
	}

	/// <summary>
	/// The first pointer-sized word of the block holds a DbConfigMgr pointer. It is read without a
	/// null check, so call IsEtoNull first when the block may be empty.
	/// </summary>
	internal unsafe static DbConfigMgr* GetDbConfigMgrFromEto(OpaqueBlock82* a)
	{
		return *(DbConfigMgr**)(void*)a;
	}

	/// <summary>
	/// True when the first 8 bytes of the block are zero; the second argument is ignored and only
	/// lets the call take the shape of a comparison against null.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsEtoNull(OpaqueBlock82* _Left, void* __unnamed001)
	{
		return *(long*)(void*)_Left == 0 ? ((byte)1 != 0) : ((byte)0 != 0);
	}

	/// <summary>
	/// Views the block as an EtpHandle at the same address and passes it to bukb.
	/// </summary>
	internal unsafe static void DestroyEtnAsEtp(OpaqueBlock83* a)
	{
		bukb((EtpHandle*)a);
	}

	internal unsafe static void DestroyEto(OpaqueBlock82* a)
	{
		bukd((EtqHandle*)a);
	}

	internal unsafe static DbDebugConfig* PassThroughDebugConfig(DbDebugConfig* _Val)
	{
		return _Val;
	}

	internal unsafe static OpaqueBlock83* PassThroughEtn(OpaqueBlock83* _Arg)
	{
		return _Arg;
	}

	internal unsafe static OpaqueBlock100* PassThroughEow2(OpaqueBlock100* _Arg)
	{
		return _Arg;
	}

	internal unsafe static DbDebugConfigAdapter* PassThroughDebugAdapter(DbDebugConfigAdapter* _Val)
	{
		return _Val;
	}

	internal unsafe static CallableHandle* PassThroughCallable(CallableHandle* _Arg)
	{
		return _Arg;
	}

	internal unsafe static EswHandle* PassThroughEsw(EswHandle* a)
	{
		return a;
	}

	internal unsafe static void ReleaseEtr(EtrHandle* a)
	{
	}

	/// <summary>
	/// Reads the DbConfigMgr pointer from the handle's first word, the same layout
	/// GetDbConfigMgrFromEto reads.
	/// </summary>
	internal unsafe static DbConfigMgr* GetDbConfigMgrFromEtq(EtqHandle* a)
	{
		return *(DbConfigMgr**)(void*)a;
	}

	internal unsafe static EswHandle* AssignEsw(EswHandle* a, EswHandle* A_0)
	{
		return a;
	}

	internal unsafe static EswHandle* PassThroughEswArg(EswHandle* _Arg)
	{
		return _Arg;
	}

	internal unsafe static void ShutdownDebugAdapter(DbDebugConfigAdapter* _Obj)
	{
		buks(_Obj);
	}

	/// <summary>
	/// Empty body: nothing is released for the config object.
	/// </summary>
	internal unsafe static void ReleaseDebugConfig(DbDebugConfig* _Obj)
	{
	}

	internal unsafe static OpaqueBlock82* PassThroughEto(OpaqueBlock82* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Runs buks on the adapter, then frees its 80 bytes only when bit 0 of A_0 is set. With A_0 =
	/// 0 the memory is not freed here, and the pointer is returned either way.
	/// </summary>
	internal unsafe static void* DeleteDebugAdapter(DbDebugConfigAdapter* a, uint A_0)
	{
		buks(a);
		if ((A_0 & 1) != 0)
		{
			delete(a, 80uL);
		}
		return a;
	}

	internal unsafe static ErasureEntry* PassThroughErasureEntryArg(ErasureEntry* _Arg)
	{
		return _Arg;
	}

	internal unsafe static EswHandle* PassThroughEswHandle(EswHandle* _Arg)
	{
		return _Arg;
	}

	internal unsafe static CallableHandle* PassThroughCallableSlot(CallableHandle* _Arg)
	{
		return _Arg;
	}

	internal unsafe static EszHandle* PassThroughEsz(EszHandle* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Full swap through a temporary: afterward each slot holds the other's former pointer, and
	/// passing the same slot twice leaves it unchanged.
	/// </summary>
	internal unsafe static void SwapDebugConfigPointers(IDbDebugConfig** _Left, IDbDebugConfig** _Right)
	{
		IDbDebugConfig* result = *_Left;
		*_Left = *_Right;
		*_Right = result;
	}

	internal unsafe static void SwapDebugAdapterPointers(DbDebugConfigAdapter** _Left, DbDebugConfigAdapter** _Right)
	{
		DbDebugConfigAdapter* result = *_Left;
		*_Left = *_Right;
		*_Right = result;
	}

	internal unsafe static ErasureEntry* PassThroughErasureEntryValue(ErasureEntry* _Val)
	{
		return _Val;
	}

	internal unsafe static IDbDebugConfig** PassThroughDebugConfigSlot(IDbDebugConfig** _Arg)
	{
		return _Arg;
	}

	internal unsafe static DbDebugConfigAdapter** PassThroughDebugAdapterSlot(DbDebugConfigAdapter** _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Returns the pointer stored at the start of the accessor; the tag and size arguments are not
	/// read.
	/// </summary>
	internal unsafe static void* ReadAccessorPointer(AllocationTag __unnamed000, data_accessor* from, ulong __unnamed002)
	{
		return *(void**)(void*)from;
	}

	internal unsafe static ErasureAllocator* PassThroughEueWithEsw(ErasureAllocator* a, EswHandle* A_0)
	{
		return a;
	}

	internal unsafe static ErasureEntry* AllocateErasureTable(ErasureAllocator* _Al, ulong _Count)
	{
		if (_Count > 768614336404564650uL)
		{
			bcec();
		}
		ulong MemoryRegionSize = _Count * 24uL;
		void* obj;
		if (MemoryRegionSize == 0)
		{
			obj = null;
		}
		else if (MemoryRegionSize >= 4096)
		{
			obj = bcwt(MemoryRegionSize);
		}
		else
		{
			obj = @new(MemoryRegionSize);
		}
		return (ErasureEntry*)obj;
	}

	internal unsafe static ErasureEntry* PassThroughErasureEntry(ErasureEntry* _Arg)
	{
		return _Arg;
	}

	internal unsafe static void InvokeErasureTable(AllocationTag A_0, ErasureEntry* A_1, ErasedVTable* A_2, data_accessor* A_3, ulong A_4)
	{
	}

	/// <summary>
	/// Frees the pointer held in the accessor's first word, not the accessor itself; capacity is
	/// not used.
	/// </summary>
	internal unsafe static void ReleaseAccessorData(data_accessor* data, ulong capacity)
	{
		buih(*(void**)(void*)data);
	}

	/// <summary>
	/// Has the same bound and element size as AllocateErasureTable, so FreeErasureEntries and
	/// FreeErasureRange, which both free _Count * 24 bytes, match either allocation.
	/// </summary>
	internal unsafe static ErasureEntry* AllocateErasureEntries(ErasureAllocator* a, ulong _Count)
	{
		if (_Count > 768614336404564650uL)
		{
			bcec();
		}
		ulong MemoryRegionSize = _Count * 24uL;
		void* obj;
		if (MemoryRegionSize == 0)
		{
			obj = null;
		}
		else if (MemoryRegionSize >= 4096)
		{
			obj = bcwt(MemoryRegionSize);
		}
		else
		{
			obj = @new(MemoryRegionSize);
		}
		return (ErasureEntry*)obj;
	}

	/// <summary>
	/// Unlike ReleaseAccessorData, this passes the callable pointer itself to buih, with no
	/// dereference.
	/// </summary>
	internal unsafe static void ReleaseCallable(CallableHandle* callable)
	{
		buih(callable);
	}

	internal unsafe static void FreeErasureEntries(ErasureAllocator* _Al, ErasureEntry* _Ptr, ulong _Count)
	{
		bctc(_Ptr, _Count * 24uL);
	}

	internal unsafe static void FreeErasureRange(ErasureAllocator* a, ErasureEntry* _Ptr, ulong _Count)
	{
		bctc(_Ptr, _Count * 24uL);
	}

	internal unsafe static void* PlacementNew(ulong __unnamed000, void* _Where, gh.__clr_placement_new_t __unnamed002)
	{
		return _Where;
	}

	internal unsafe static void* PlacementNew(ulong __unnamed000, void* _Where, ai.__clr_placement_new_t __unnamed002)
	{
		return _Where;
	}

	internal unsafe static void delete(void* A_0, void* A_1, ai.__clr_placement_new_t A_2)
	{
	}

	/// <summary>
	/// Reinterprets the caller's stat buffer as _stat64i32, so both must share one layout. The CRT
	/// result comes back unchanged: 0 on success, -1 on failure.
	/// </summary>
	internal unsafe static int GetFileStatus(sbyte* _FileName, stat* _Stat)
	{
		return _stat64i32(_FileName, (_stat64i32*)_Stat);
	}

	/// <summary>
	/// Stores the mutex pointer in the lock's first word before calling cjwm, so UnlockMutexScope
	/// finds the same mutex later. Each call should be matched by one UnlockMutexScope on the same
	/// block.
	/// </summary>
	internal unsafe static MutexLock* LockMutexScope(MutexLock* a, Mutex* mu)
	{
		*(nint*)a = (nint)mu;
		cjwm(mu);
		return a;
	}

	internal unsafe static void UnlockMutexScope(MutexLock* a)
	{
		// Reads back the mutex stored by LockMutexScope; on a block that LockMutexScope never
		// filled, this passes whatever the first word holds.
		cjwn(*(Mutex**)(void*)a);
	}

	internal unsafe static void ReleaseBjc(BjcHandle* a)
	{
		buqw((BlsNode*)a);
	}

	/// <summary>
	/// Copies through ctsh with both handles viewed as BmgHandle, then returns the destination for
	/// chaining.
	/// </summary>
	internal unsafe static BjbHandle* CopyBjbAssign(BjbHandle* a, BjbHandle* A_0)
	{
		ctsh((BmgHandle*)a, (BmgHandle*)A_0);
		return a;
	}

	/// <summary>
	/// Splits milliseconds into whole seconds and a remainder scaled by 4000000000 / 1000 before
	/// calling bhkr. For n = 2500 that gives 2 and 2000000000; for n = -1500, C# division truncates
	/// toward zero, giving -1 and -2000000000.
	/// </summary>
	internal unsafe static Duration* SetDurationFromMilliseconds(Duration* a, int n)
	{
		// Widening to long first keeps the remainder product in range, since 999 * 4000000000
		// needs more than 32 bits.
		long num = n;
		bhkr(a, num / 1000, (num - num / 1000 * 1000) * 4000000000L / 1000);
		return a;
	}

	/// <summary>
	/// Same zero-word test as IsEtoNull, for the block that GetRunLoopThread reads.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsEuoNull(OpaqueBlock47* _Left, void* __unnamed001)
	{
		return *(long*)(void*)_Left == 0 ? ((byte)1 != 0) : ((byte)0 != 0);
	}

	internal unsafe static BjbHandle* PassThroughBjb(BjbHandle* _Arg)
	{
		return _Arg;
	}

	internal unsafe static AzzHandle* PassThroughAzz(AzzHandle* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Reads the RunLoopThread pointer from the first word without a null check; IsEuoNull is the
	/// guard.
	/// </summary>
	internal unsafe static RunLoopThread* GetRunLoopThread(OpaqueBlock47* a)
	{
		return *(RunLoopThread**)(void*)a;
	}

	internal unsafe static ThreadHangTarget* GetThreadHangTarget(EvhHandle* a)
	{
		return *(ThreadHangTarget**)(void*)a;
	}

	internal unsafe static IDbConfigMgr* GetDbConfigMgrFromBlu(OpaqueBlock99* a)
	{
		return *(IDbConfigMgr**)(void*)a;
	}

	internal unsafe static AztHandle* PassThroughAzt(AztHandle* _Arg)
	{
		return _Arg;
	}

	internal unsafe static DbFixMgr* GetDbFixMgrFromBlt(BltHandle* a)
	{
		return *(DbFixMgr**)(void*)a;
	}

	internal unsafe static IDatabaseKeyMgr* GetDatabaseKeyMgrFromBlv(BlvHandle* a)
	{
		return *(IDatabaseKeyMgr**)(void*)a;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsEuqNull(EuqHandle* _Left, void* __unnamed001)
	{
		return *(long*)(void*)_Left == 0 ? ((byte)1 != 0) : ((byte)0 != 0);
	}

	internal unsafe static IDbConnection* GetDbConnectionFromEuq(EuqHandle* a)
	{
		return *(IDbConnection**)(void*)a;
	}

	internal unsafe static IDbFixEvents* GetDbFixEventsFromEur(EurHandle* a)
	{
		return *(IDbFixEvents**)(void*)a;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsBluNull(OpaqueBlock99* _Left, void* __unnamed001)
	{
		return *(long*)(void*)_Left == 0 ? ((byte)1 != 0) : ((byte)0 != 0);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsEowNull(OpaqueBlock100* _Left, void* __unnamed001)
	{
		return *(long*)(void*)_Left == 0 ? ((byte)1 != 0) : ((byte)0 != 0);
	}

	internal unsafe static CDbConnection* GetCDbConnectionFromEvk(OpaqueBlock62* a)
	{
		return *(CDbConnection**)(void*)a;
	}

	internal unsafe static void DestroyEvj(OpaqueBlock59* a)
	{
		buvf((EvtHandle*)a);
	}

	internal unsafe static void DestroyEvi(OpaqueBlock89* a)
	{
		buvg((EvsHandle*)a);
	}

	internal unsafe static EvhHandle* CastEvlToEvh(EvlHandle* a)
	{
		return (EvhHandle*)a;
	}

	internal unsafe static OpaqueBlock47* CastEvfToEuo(EvfHandle* a)
	{
		return (OpaqueBlock47*)a;
	}

	internal unsafe static void DestroyEvg(EvgHandle* a)
	{
		buvl((EvmHandle*)a);
	}

	/// <summary>
	/// The inverse of the null tests: true when the first 8 bytes are nonzero. This one takes no
	/// dummy second argument.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsEvhNonNull(EvhHandle* a)
	{
		return *(long*)(void*)a != 0;
	}

	internal unsafe static void DestroyEvh(EvhHandle* a)
	{
		buvm((EwmHandle*)a);
	}

	internal unsafe static void DestroyEvk(OpaqueBlock62* a)
	{
		buvp((EvvHandle*)a);
	}

	/// <summary>
	/// Calls buvt on the handle viewed as an EulIterator and returns the same pointer.
	/// </summary>
	internal unsafe static EvoHandle* ResetEvo(EvoHandle* a)
	{
		buvt((EulIterator*)a);
		return a;
	}

	/// <summary>
	/// The handle's first word points to a node whose stored value starts 32 bytes in, so a node at
	/// address N yields a payload at N + 32. That word must not be null.
	/// </summary>
	internal unsafe static BprNode* GetEvoPayload(EvoHandle* a)
	{
		return (BprNode*)(*(byte**)(void*)a + 32);
	}

	internal unsafe static BprNode* GetEvpPayload(EvpHandle* a)
	{
		return (BprNode*)(*(byte**)(void*)a + 32);
	}

	/// <summary>
	/// Two handles are equal when their first words, the node pointers, match. The list pointer
	/// given at construction is never stored, so it plays no part.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool AreEvqEqual(NativeBlock8_12* a, NativeBlock8_12* _Right)
	{
		return *(long*)(void*)a == *(long*)(void*)_Right;
	}

	/// <summary>
	/// Copies only the first 8 bytes of the list node into the handle, so the handle ends up
	/// holding the node's first stored pointer.
	/// </summary>
	internal unsafe static EvpHandle* CopyBlsToEvp(BlsNode* a, EvpHandle* b)
	{
		*(long*)b = *(long*)a;
		return b;
	}

	internal unsafe static void DestroyBlt(BltHandle* a)
	{
		buwe((BngHandle*)a);
	}

	internal unsafe static void DestroyBlu(OpaqueBlock99* a)
	{
		buwh((BniHandle*)a);
	}

	internal unsafe static void DestroyEuo(OpaqueBlock47* a)
	{
		buvj((EupHandle*)a);
	}

	/// <summary>
	/// Initializes the block through ckbh, viewed as an EupHandle; A_0 is not read.
	/// </summary>
	internal unsafe static OpaqueBlock47* ConstructEuo(OpaqueBlock47* a, void* A_0)
	{
		ckbh((EupHandle*)a);
		return a;
	}

	internal unsafe static void DestroyEuq(EuqHandle* a)
	{
		buvr((BqqHandle*)a);
	}

	internal unsafe static void DestroyBlv(BlvHandle* a)
	{
		buwo((BnlHandle*)a);
	}

	internal unsafe static void DestroyEur(EurHandle* a)
	{
		buwm((EvuHandle*)a);
	}

	internal unsafe static void DestroyBma(BmaHandle* a)
	{
		buwl((BnkHandle*)a);
	}

	/// <summary>
	/// Assigns through bcgw with both files viewed as Element2, then returns the destination;
	/// CopyMonitorFile does the same through ctez.
	/// </summary>
	internal unsafe static MonitorTaskMode.File* AssignMonitorFile(MonitorTaskMode.File* a, MonitorTaskMode.File* A_0)
	{
		bcgw((Element2*)a, (Element2*)A_0);
		return a;
	}

	/// <summary>
	/// Keeps only the node pointer in the handle's one word and drops the list pointer A_1, so
	/// payload reads later need just that word.
	/// </summary>
	internal unsafe static EvoHandle* InitEvoFromNode(EvoHandle* a, BoaNode* A_0, BmtNode* A_1)
	{
		*(nint*)a = (nint)A_0;
		return a;
	}

	internal unsafe static EvpHandle* InitEvpFromNode(EvpHandle* a, BoaNode* A_0, BmtNode* A_1)
	{
		*(nint*)a = (nint)A_0;
		return a;
	}

	internal unsafe static InvocationEntry* AssignInvocationEntry(InvocationEntry* a, InvocationEntry* A_0)
	{
		return a;
	}

	internal unsafe static MonitorTaskMode.File* CopyMonitorFile(MonitorTaskMode.File* a, MonitorTaskMode.File* A_0)
	{
		ctez((Element2*)a, (Element2*)A_0);
		return a;
	}

	internal unsafe static NativeBlock8_12* InitEvqFromNode(NativeBlock8_12* a, BoaNode* A_0, BmtNode* A_1)
	{
		*(nint*)a = (nint)A_0;
		return a;
	}

	internal unsafe static DbFixMgr* PassThroughDbFixMgr(DbFixMgr* _Val)
	{
		return _Val;
	}

	internal unsafe static MonitorTaskMode* PassThroughMonitorTaskMode(MonitorTaskMode* _Arg)
	{
		return _Arg;
	}

	internal unsafe static OpaqueBlock47* PassThroughEuo(OpaqueBlock47* _Arg)
	{
		return _Arg;
	}

	internal unsafe static DbConfigMgr* PassThroughDbConfigMgr(DbConfigMgr* _Val)
	{
		return _Val;
	}

	internal unsafe static EventBusDbEventsProcessor* PassThroughEventProcessor(EventBusDbEventsProcessor* _Val)
	{
		return _Val;
	}

	internal unsafe static OpaqueBlock89* PassThroughEvi(OpaqueBlock89* _Arg)
	{
		return _Arg;
	}

	internal unsafe static EuqHandle* PassThroughEuq(EuqHandle* _Arg)
	{
		return _Arg;
	}

	internal unsafe static CDatabaseHandle* PassThroughDatabaseHandle(CDatabaseHandle* _Val)
	{
		return _Val;
	}

	internal unsafe static OpaqueBlock59* PassThroughEvj(OpaqueBlock59* _Arg)
	{
		return _Arg;
	}

	internal unsafe static AypHandle* PassThroughAyp(AypHandle* _Arg)
	{
		return _Arg;
	}

	internal unsafe static AyqHandle* PassThroughAyq(AyqHandle* _Arg)
	{
		return _Arg;
	}

	internal unsafe static CDbConnection* PassThroughCDbConnection(CDbConnection* _Val)
	{
		return _Val;
	}

	internal unsafe static OpaqueBlock62* PassThroughEvk(OpaqueBlock62* _Arg)
	{
		return _Arg;
	}

	internal unsafe static EvhHandle* PassThroughEvh(EvhHandle* _Arg)
	{
		return _Arg;
	}

	internal unsafe static BltHandle* PassThroughBlt(BltHandle* _Arg)
	{
		return _Arg;
	}

	internal unsafe static EuqHandle* PassThroughEuqRef(EuqHandle* _Arg)
	{
		return _Arg;
	}

	internal unsafe static BlvHandle* PassThroughBlv(BlvHandle* _Arg)
	{
		return _Arg;
	}

	internal unsafe static BmaHandle* PassThroughBma(BmaHandle* _Arg)
	{
		return _Arg;
	}

	internal unsafe static BprNode* PassThroughBprRef(BprNode* _Val)
	{
		return _Val;
	}

	internal unsafe static EvhHandle* ReinterpretEvlAsEvh(EvlHandle* a)
	{
		return (EvhHandle*)a;
	}

	internal unsafe static OpaqueBlock47* ReinterpretEvfAsEuo(EvfHandle* a)
	{
		return (OpaqueBlock47*)a;
	}

	internal unsafe static RunLoopThread* GetRunLoopFromEup(EupHandle* a)
	{
		return *(RunLoopThread**)(void*)a;
	}

	internal unsafe static ThreadHangTarget* GetThreadHangFromEwm(EwmHandle* a)
	{
		return *(ThreadHangTarget**)(void*)a;
	}

	internal unsafe static CDbConnection* GetCDbConnectionFromEvv(EvvHandle* a)
	{
		return *(CDbConnection**)(void*)a;
	}

	internal unsafe static IDbConnection* GetDbConnectionFromBqq(BqqHandle* a)
	{
		return *(IDbConnection**)(void*)a;
	}

	/// <summary>
	/// The payload sits 32 bytes past the node start, the same offset GetEvoPayload and
	/// GetEvpPayload use.
	/// </summary>
	internal unsafe static BprNode* GetEulPayload(EulIterator* a)
	{
		return (BprNode*)(*(byte**)(void*)a + 32);
	}

	/// <summary>
	/// Same layout as InitEvoFromNode: the iterator is one word holding _Pnode, and _Plist is not
	/// stored.
	/// </summary>
	internal unsafe static EulIterator* InitEulFromNode(EulIterator* a, BoaNode* _Pnode, BmtNode* _Plist)
	{
		*(nint*)a = (nint)_Pnode;
		return a;
	}

	internal unsafe static BprNode* GetEvpNodeAddress(EvpHandle* a)
	{
		return (BprNode*)(*(byte**)(void*)a + 32);
	}

	/// <summary>
	/// Empty body: nothing is linked or changed.
	/// </summary>
	internal unsafe static void NoOpAttachNode(BmtNode* a, BoaNode* _Ptr)
	{
	}

	internal unsafe static BmtNode* CastBlsToBmt(BlsNode* a)
	{
		return (BmtNode*)a;
	}

	internal unsafe static BmuAllocator* CastBlsToBmu(BlsNode* a)
	{
		return (BmuAllocator*)a;
	}

	internal unsafe static DbFixMgr* GetDbFixMgrFromBng(BngHandle* a)
	{
		return *(DbFixMgr**)(void*)a;
	}

	internal unsafe static IDbConfigMgr* GetDbConfigMgrFromBni(BniHandle* a)
	{
		return *(IDbConfigMgr**)(void*)a;
	}

	internal unsafe static IDbFixEvents* GetDbFixEventsFromEvu(EvuHandle* a)
	{
		return *(IDbFixEvents**)(void*)a;
	}

	internal unsafe static IDatabaseKeyMgr* GetDatabaseKeyMgrFromBnl(BnlHandle* a)
	{
		return *(IDatabaseKeyMgr**)(void*)a;
	}

	/// <summary>
	/// Fixed at 16 bytes; the 32-byte payload offset used above is a multiple of it.
	/// </summary>
	internal static ulong GetPayloadAlignment()
	{
		return 16uL;
	}

	internal unsafe static Element2* CastBprToUi(BprNode* _Val)
	{
		return (Element2*)_Val;
	}

	internal unsafe static WbHandle* PassThroughWb2(WbHandle* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Exchange: returns the old *_Val and copies *_New_val in, leaving *_New_val unchanged.
	/// </summary>
	internal unsafe static BoaNode* SwapBoaPointers(BoaNode** _Val, BoaNode** _New_val)
	{
		BoaNode* result = *_Val;
		*_Val = *_New_val;
		return result;
	}

	/// <summary>
	/// Frees one 80-byte node, the per-node size AllocateBoaNodes uses, so it pairs with a one-node
	/// allocation there.
	/// </summary>
	internal unsafe static void FreeBoaBlock(BmuAllocator* _Al, BoaNode* _Ptr)
	{
		bctc(_Ptr, 80uL);
	}

	internal unsafe static BprNode* PassThroughBprValue(BprNode* _Val)
	{
		return _Val;
	}

	internal unsafe static void ShutdownDbConfigMgr(DbConfigMgr* _Obj)
	{
		buys(_Obj);
	}

	internal unsafe static void ShutdownDbFixMgr(DbFixMgr* _Obj)
	{
		bvay(_Obj, 0u);
	}

	/// <summary>
	/// Passes the same address twice, once as ExsHandle and once as ExtHandle, so bvdt receives
	/// both views of one object.
	/// </summary>
	internal unsafe static void ShutdownEww(EwwHandle* a)
	{
		bvdt((ExsHandle*)a, (ExtHandle*)a);
	}

	internal unsafe static BmtNode* PassThroughBmt(BmtNode* _Val)
	{
		return _Val;
	}

	internal unsafe static EulIterator* PassThroughEulIterator(EulIterator* _It)
	{
		return _It;
	}

	internal unsafe static RunLoopThread* GetRunLoopFromAzz(AzzHandle* a)
	{
		return *(RunLoopThread**)(void*)a;
	}

	internal unsafe static BehHandle* CastAzzToBeh(AzzHandle* a)
	{
		return (BehHandle*)a;
	}

	internal unsafe static BmuAllocator* CastBojToBmu(NativeBlock16Bytes37* a)
	{
		return (BmuAllocator*)a;
	}

	internal unsafe static BprNode* GetEvqPayload(NativeBlock8_12* a)
	{
		return (BprNode*)(*(byte**)(void*)a + 32);
	}

	internal unsafe static BmtNode* CastBlsToBmtHandle(BlsNode* a)
	{
		return (BmtNode*)a;
	}

	internal unsafe static BwpHandle* CastBlsToBwp(BlsNode* a)
	{
		return (BwpHandle*)a;
	}

	/// <summary>
	/// Overwrites the node's first word with the pointer bvcg returns for the node viewed as its
	/// allocator. Any pointer held there before is not freed here.
	/// </summary>
	internal unsafe static void ResetBlsNode(BlsNode* a)
	{
		*(nint*)a = (nint)bvcg((BmuAllocator*)a);
	}

	internal unsafe static IDatabaseKeyMgr* GetDatabaseKeyMgrFromAzt(AztHandle* a)
	{
		return *(IDatabaseKeyMgr**)(void*)a;
	}

	internal unsafe static data_accessor* ToDataAccessor(bhc* a)
	{
		return (data_accessor*)a;
	}

	/// <summary>
	/// Runs buys, then frees 104 bytes only when bit 0 of A_0 is set. The pointer is returned in
	/// both cases, and with A_0 = 0 the memory is left in place.
	/// </summary>
	internal unsafe static void* DeleteDbConfigMgr(DbConfigMgr* a, uint A_0)
	{
		buys(a);
		if ((A_0 & 1) != 0)
		{
			delete(a, 104uL);
		}
		return a;
	}

	/// <summary>
	/// No action is taken for this handle type or for ExbHandle below.
	/// </summary>
	internal unsafe static void DestroyExa(ExaHandle* a)
	{
	}

	internal unsafe static void DestroyExb(ExbHandle* a)
	{
	}

	internal unsafe static BoaNode** PassThroughBoaSlot(BoaNode** _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Passes the node to bvel with 0 as the second argument; the allocator argument is ignored.
	/// </summary>
	internal unsafe static void DeallocateBpr(BmuAllocator* __unnamed000, BprNode* _Ptr)
	{
		bvel(_Ptr, 0u);
	}

	internal unsafe static void ReleaseBoaSlot(BoaNode** _Obj)
	{
	}

	/// <summary>
	/// Forwards the piecewise tag and both argument packs to bvdg with the target address; the
	/// allocator argument is not used.
	/// </summary>
	internal unsafe static void ConstructBprFromPiecewise(BmuAllocator* __unnamed000, BprNode* _Ptr, piecewise_construct_t* a, BpcHandle* b, ConstructArgs* c)
	{
		bvdg(_Ptr, a, b, c);
	}

	internal unsafe static void CopyBoaSlot(BoaNode** _Obj, BoaNode** a)
	{
		*_Obj = *a;
	}

	internal unsafe static BoaNode** PassThroughBoaSlotA(BoaNode** _Arg)
	{
		return _Arg;
	}

	internal unsafe static BoaNode** PassThroughBoaSlotB(BoaNode** _Arg)
	{
		return _Arg;
	}

	internal unsafe static void NoOpEulRange(EulIterator* _First, EulIterator* _Last)
	{
	}

	/// <summary>
	/// Exchange with a type change: the old *_Val is returned, and the void pointer read from
	/// *_New_val is stored as a BoaNode pointer.
	/// </summary>
	internal unsafe static BoaNode* SwapBoaWithVoid(BoaNode** _Val, void** _New_val)
	{
		BoaNode* result = *_Val;
		*_Val = (BoaNode*)(*_New_val);
		return result;
	}

	internal unsafe static BemHandle* PassThroughBem(BemHandle* _Val)
	{
		return _Val;
	}

	internal unsafe static BemHandle* PassThroughBemArg(BemHandle* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// The block's only word becomes the key manager pointer read from *b; the tag and _Val1 are
	/// not read.
	/// </summary>
	internal unsafe static NativeBlock8Bytes97* ConstructBelFromKeyMgr(NativeBlock8Bytes97* a, _One_then_variadic_args_t __unnamed000, BemHandle* _Val1, IDatabaseKeyMgr** b)
	{
		*(nint*)a = (nint)(*b);
		return a;
	}

	internal unsafe static BehHandle* PassThroughBeh(BehHandle* _Val)
	{
		return _Val;
	}

	internal unsafe static BehHandle* PassThroughBehArg(BehHandle* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Same construction as ConstructBelFromKeyMgr, storing the RunLoopThread pointer read from *b.
	/// </summary>
	internal unsafe static NativeBlock8Bytes91* ConstructBeeFromRunLoop(NativeBlock8Bytes91* a, _One_then_variadic_args_t __unnamed000, BehHandle* _Val1, RunLoopThread** b)
	{
		*(nint*)a = (nint)(*b);
		return a;
	}

	internal unsafe static void SwapRunLoopPointers(RunLoopThread** _Left, RunLoopThread** _Right)
	{
		RunLoopThread* result = *_Left;
		*_Left = *_Right;
		*_Right = result;
	}

	internal unsafe static void SwapDbConnectionPointers(IDbConnection** _Left, IDbConnection** _Right)
	{
		IDbConnection* result = *_Left;
		*_Left = *_Right;
		*_Right = result;
	}

	internal unsafe static BmtNode* PassThroughBmtValue(BmtNode* _Val)
	{
		return _Val;
	}

	internal unsafe static void SwapDbFixMgrPointers(DbFixMgr** _Left, DbFixMgr** _Right)
	{
		DbFixMgr* result = *_Left;
		*_Left = *_Right;
		*_Right = result;
	}

	internal unsafe static void SwapDbDependsAdapterPointers(IDbDependsAdapter** _Left, IDbDependsAdapter** _Right)
	{
		IDbDependsAdapter* result = *_Left;
		*_Left = *_Right;
		*_Right = result;
	}

	internal unsafe static void SwapDbConfigMgrPointers(IDbConfigMgr** _Left, IDbConfigMgr** _Right)
	{
		IDbConfigMgr* result = *_Left;
		*_Left = *_Right;
		*_Right = result;
	}

	internal unsafe static void SwapDbEventsPointers(IDbEvents** _Left, IDbEvents** _Right)
	{
		IDbEvents* result = *_Left;
		*_Left = *_Right;
		*_Right = result;
	}

	internal unsafe static void SwapDataReporterPointers(IDbDataReporter** _Left, IDbDataReporter** _Right)
	{
		IDbDataReporter* result = *_Left;
		*_Left = *_Right;
		*_Right = result;
	}

	internal unsafe static void SwapDatabaseKeyMgrPointers(IDatabaseKeyMgr** _Left, IDatabaseKeyMgr** _Right)
	{
		IDatabaseKeyMgr* result = *_Left;
		*_Left = *_Right;
		*_Right = result;
	}

	internal unsafe static BemHandle* CastBelToBem(NativeBlock8Bytes97* a)
	{
		return (BemHandle*)a;
	}

	internal unsafe static BehHandle* CastBeeToBeh(NativeBlock8Bytes91* a)
	{
		return (BehHandle*)a;
	}

	internal unsafe static BwpHandle* CastEwxToBwp(NativeBlock16Bytes133* a)
	{
		return (BwpHandle*)a;
	}

	/// <summary>
	/// Compares only the node pointer in the first word, matching the one-word layout that
	/// InitEulFromNode writes.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool AreEulEqual(EulIterator* a, EulIterator* _Right)
	{
		return *(long*)(void*)a == *(long*)(void*)_Right;
	}

	/// <summary>
	/// Uses 80 bytes per node, the size AllocateBoaNodes uses for the same count.
	/// </summary>
	internal unsafe static void FreeBoaRange(BmuAllocator* _Al, BoaNode* _Ptr, ulong _Count)
	{
		bctc(_Ptr, _Count * 80uL);
	}

	/// <summary>
	/// Returns the bound AllocateBoaNodes enforces: ulong max divided by 80, rounded down, which is
	/// the largest node count whose byte size fits in 64 bits.
	/// </summary>
	internal unsafe static ulong GetBlsMaxSize(BlsNode* a)
	{
		return 230584300921369395uL;
	}

	internal unsafe static void ShutdownExl(ExlHandle* a)
	{
		bvdt((ExsHandle*)a, (ExtHandle*)a);
	}

	internal unsafe static void DeallocateBprLocation(BprNode* _Location)
	{
		bvel(_Location, 0u);
	}

	internal unsafe static BoaNode** PassThroughBoaSlotC(BoaNode** _Val)
	{
		return _Val;
	}

	internal unsafe static BoaNode** AssignBoaSlot(BoaNode** _Location, BoaNode** a)
	{
		*_Location = *a;
		return _Location;
	}

	internal unsafe static IDatabaseKeyMgr** PassThroughKeyMgrSlot(IDatabaseKeyMgr** _Arg)
	{
		return _Arg;
	}

	internal unsafe static RunLoopThread** PassThroughRunLoopSlot(RunLoopThread** _Arg)
	{
		return _Arg;
	}

	internal unsafe static IDbConnection** PassThroughDbConnectionSlot(IDbConnection** _Arg)
	{
		return _Arg;
	}

	internal unsafe static void AssignBoaSlotFromValue(BoaNode** _Obj, BoaNode** a)
	{
		*_Obj = *a;
	}

	internal unsafe static DbFixMgr** PassThroughDbFixMgrSlot(DbFixMgr** _Arg)
	{
		return _Arg;
	}

	internal unsafe static IDbDependsAdapter** PassThroughDependsAdapterSlot(IDbDependsAdapter** _Arg)
	{
		return _Arg;
	}

	internal unsafe static IDbConfigMgr** PassThroughConfigMgrSlot(IDbConfigMgr** _Arg)
	{
		return _Arg;
	}

	internal unsafe static IDbEvents** PassThroughEventsSlot(IDbEvents** _Arg)
	{
		return _Arg;
	}

	internal unsafe static IDbDataReporter** PassThroughReporterSlot(IDbDataReporter** _Arg)
	{
		return _Arg;
	}

	internal unsafe static IDatabaseKeyMgr** PassThroughKeyMgrRef(IDatabaseKeyMgr** _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Same limit as GetBlsMaxSize, so the list and its allocator report one bound.
	/// </summary>
	internal unsafe static ulong GetBmuMaxSize(BmuAllocator* A_0)
	{
		return 230584300921369395uL;
	}

	internal unsafe static BoaNode* AllocateBoaNodes(BmuAllocator* a, ulong _Count)
	{
		if (_Count > 230584300921369395uL)
		{
			bcec();
		}
		ulong MemoryRegionSize = _Count * 80uL;
		void* obj;
		if (MemoryRegionSize == 0)
		{
			obj = null;
		}
		else if (MemoryRegionSize >= 4096)
		{
			obj = bcwt(MemoryRegionSize);
		}
		else
		{
			obj = @new(MemoryRegionSize);
		}
		return (BoaNode*)obj;
	}

	internal unsafe static void FreeBoaNodes(BmuAllocator* a, BoaNode* _Ptr, ulong _Count)
	{
		bctc(_Ptr, _Count * 80uL);
	}

	internal unsafe static BmuAllocator* PassThroughBmu(BmuAllocator* a)
	{
		return a;
	}

	internal unsafe static BmuAllocator* CastBlsToBmuHandle(BlsNode* a)
	{
		return (BmuAllocator*)a;
	}

	/// <summary>
	/// Both casts view the ExlHandle at the same address; ShutdownExl passes the two views to bvdt.
	/// </summary>
	internal unsafe static ExsHandle* CastExlToExs(ExlHandle* a)
	{
		return (ExsHandle*)a;
	}

	internal unsafe static ExtHandle* CastExlToExt(ExlHandle* a)
	{
		return (ExtHandle*)a;
	}

	internal unsafe static BoaNode** AssignBoaSlotRef(BoaNode** _Location, BoaNode** a)
	{
		*_Location = *a;
		return _Location;
	}
}
