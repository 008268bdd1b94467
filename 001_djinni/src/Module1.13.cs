/*
 * Thin unsafe helpers that reinterpret, load, store, swap and exchange raw pointers to native
 * structures, plus sized allocation and release of arrays of those structures. Typed casts and
 * identity returns give callers a different view of the same address without touching memory. Load
 * and store helpers read or write the first pointer-sized field of a block, which holds a node or
 * item pointer. Array allocators check a per-type count cap, multiply by a fixed element size and
 * pick one of two allocation routines by byte size; the matching deallocators pass count times the
 * same size to bctc, so a release must use the count that was allocated. Destroy-with-flags
 * helpers run a cleanup call first and free the object only when bit 0 of the flags is set.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using NativeInterop;
using nt.db_repair;
using nt.db_repair.mq.__l2;
using nt.db_repair.mp.__l2;
using nt.db_repair.mo.__l2;
using nt.db_repair.mn.__l2;

partial class Module1
{
    /// <summary>
    /// Has no managed body and is marked unmanaged, so the call goes straight to native code; the
    /// second argument is a byte size, which this file passes as fixed values such as 368, 152 and
    /// 16.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void delete(void* p0, ulong p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void delete(void* p0);

    /// <summary>
    /// Has no managed body; AssignFilePath returns its result, and AssignFilePathRange calls it and
    /// drops the result.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern Hcp.FilePath* cuba(Hcp.FilePath* p0, Hcp.FilePath* p1);

    /// <summary>
    /// Reads the first pointer-sized field of the block at a and returns it typed as a MasterItem
    /// pointer. a must point at readable memory holding that pointer. The Material, SequenceCrawler
    /// and MasterCrawler loaders below follow the same pattern.
    /// </summary>
    internal unsafe static MasterItem* LoadMasterItemPointer(hnn* a)
    {
        return *((MasterItem**)a);
    }

    /// <summary>
    /// Reinterprets the pointer without reading memory; the returned address equals the input.
    /// </summary>
    internal unsafe static hpk* CastToHpkPointer(hom* a)
    {
        return (hpk*)a;
    }

    internal unsafe static Material* LoadMaterialPointer(hnx* a)
    {
        return *((Material**)a);
    }

    internal unsafe static SequenceCrawler* LoadSequenceCrawlerPointer(hnv* a)
    {
        return *((SequenceCrawler**)a);
    }

    internal unsafe static MasterCrawler* LoadMasterCrawlerPointer(hnt* a)
    {
        return *((MasterCrawler**)a);
    }

    /// <summary>
    /// Dereferences a to get the node pointer it stores, then steps 32 bytes into that node. For a
    /// node at byte 1000 the result is 1032. GetNodeHeadPointer and the hv* head helpers use the
    /// same 32-byte offset.
    /// </summary>
    internal unsafe static hop* GetNodeValuePointer(hoq* a)
    {
        return (hop*)((byte*)*((hop**)a) + 32);
    }

    /// <summary>
    /// Writes only the node pointer into the first field of a. _Plist is accepted but not stored,
    /// so the result holds no link to a list. Returns a so calls can be chained.
    /// </summary>
    internal unsafe static hoq* SetNodeAndList(hoq* a, how* _Pnode, hox* _Plist)
    {
        *((how**)a) = _Pnode;
        return a;
    }

    internal unsafe static hox* CastToHoxPointer(hor* a)
    {
        return (hox*)a;
    }

    internal unsafe static hpl* CastToHplPointer(hor* a)
    {
        return (hpl*)a;
    }

    internal unsafe static hot* GetNodeHeadPointer(hou* a)
    {
        return (hot*)((byte*)*((hot**)a) + 32);
    }

    /// <summary>
    /// Same rule as SetNodeAndList: only _Pnode is written, and _Plist is ignored.
    /// </summary>
    internal unsafe static hou* SetHeadNodeAndList(hou* a, NodePointer3* _Pnode, hoz* _Plist)
    {
        *((NodePointer3**)a) = _Pnode;
        return a;
    }

    internal unsafe static hoz* CastToHozPointer(NodeSource* a)
    {
        return (hoz*)a;
    }

    /// <summary>
    /// Copies the pointer held in a into b's first field, not the data it points to, so afterwards
    /// both refer to the same ebe block.
    /// </summary>
    internal unsafe static ecj* CopyPointerValue(ebe* a, ecj* b)
    {
        *((ebe**)b) = *((ebe**)a);
        return b;
    }

    internal unsafe static void InitPagerFromRef(Pager* _Obj, WbHandle* a)
    {
        // cgwi receives a copy of the WbHandle value and sets up _Obj in place. Its result is
        // dropped here; InitPagerFromWb returns it instead.
        cgwi(_Obj, *a);
    }

    internal unsafe static MasterItem** ReturnSameMasterItemRef(MasterItem** _Arg)
    {
        return _Arg;
    }

    internal unsafe static void CopyRangeUnchecked(eby* pointer, Element2* _Ptr, Element2* a)
    {
        // The eby argument is unused, and the copy is left to bcgw with the destination first.
        bcgw(_Ptr, a);
    }

    /// <summary>
    /// Returns the old value of *_Val after overwriting it with *_New_val. *_New_val is left as it
    /// was, so both slots hold the same pointer afterwards. ExchangeEatSlot does exactly the same.
    /// </summary>
    internal unsafe static eat* ExchangeEatPointer(eat** _Val, eat** _New_val)
    {
        eat* res = *((eat**)_Val);
        *((eat**)_Val) = *((eat**)_New_val);
        return res;
    }

    internal unsafe static void DeallocateHowBlock(hpl* _Al, how* _Ptr)
    {
        // Releases one how block of a fixed 80 bytes, which is the per-element size
        // AllocateHowArray uses. The allocator argument is ignored.
        bctc((void*)_Ptr, (ulong)80u);
    }

    internal unsafe static void AssignEatPointer2(eat** _Obj, eat** a)
    {
        *((eat**)_Obj) = *((eat**)a);
    }

    internal unsafe static eat* ExchangeEatSlot(eat** _Val, eat** _New_val)
    {
        eat* res = *((eat**)_Val);
        *((eat**)_Val) = *((eat**)_New_val);
        return res;
    }

    internal unsafe static void ClosePager(Pager* _Obj)
    {
        cgws(_Obj);
    }

    internal unsafe static MasterItem* IdentityMasterItem(MasterItem* _Ptr)
    {
        return _Ptr;
    }

    internal unsafe static hox* IdentityHox(hox* _Val)
    {
        return _Val;
    }

    internal unsafe static hoz* IdentityHoz(hoz* _Val)
    {
        return _Val;
    }

    internal unsafe static hpk* CastToHpkFromHpj(hpj* a)
    {
        return (hpk*)a;
    }

    internal unsafe static void StoreMasterItemPointer(hon* a, MasterItem* _It)
    {
        *((MasterItem**)a) = _It;
    }

    internal unsafe static void DeallocateMasterItemBlock(hpk* a, MasterItem* _Ptr, ulong _Count)
    {
        // The byte count is _Count times 136, matching AllocateMasterItemArray, so freeing 3 items
        // passes 408. If the count differs from the one allocated, bctc gets a different size.
        bctc((void*)_Ptr, _Count * 136u);
    }

    internal unsafe static hpk* IdentityHpk(hpk* a)
    {
        return a;
    }

    internal unsafe static hpl* CastToHplFromHpu(NativeBlock16Bytes27* a)
    {
        return (hpl*)a;
    }

    /// <summary>
    /// Views a as an hpl allocator, passes it to ceud, and stores the returned pointer in a's first
    /// field.
    /// </summary>
    internal unsafe static void InitHorFromHpl(hor* a)
    {
        *((void**)a) = ceud((hpl*)a);
    }

    internal unsafe static Element2* GetEcjDataPointer(ecj* a)
    {
        // Reads the ebe pointer stored at a and returns the address 16 bytes past it. For a block
        // at 2000 this gives 2016.
        return (Element2*)((byte*)*((ebe**)a) + 16);
    }

    internal unsafe static void* DestroyPagerWithFlags(Pager* a, uint flags)
    {
        // Cleanup runs before any release, so the object is still in place while cgws works on it.
        cgws(a);
        // Bit 0 of flags decides whether the 368-byte block is also freed: flags 1 or 3 free it,
        // and 0 or 2 leave it. The same address is returned in both cases, so after a freeing call
        // it must not be read.
        if ((flags & 1u) != 0U)
        {
            delete((void*)a, (ulong)368u);
        }

        return a;
    }

    internal unsafe static Pager* InitPagerFromWb(Pager* _Location, WbHandle* a)
    {
        // Unlike InitPagerFromRef, this returns whatever cgwi returns.
        return cgwi(_Location, *a);
    }

    internal unsafe static MasterItem* ReturnMasterItem(MasterItem* _Ptr)
    {
        return _Ptr;
    }

    internal unsafe static void CopyMasterItemRange(hpk* pointer, MasterItem* _Ptr, MasterItem* a)
    {
        cewa(_Ptr, a);
    }

    internal unsafe static MasterItem* AllocateMasterItems(hpk* _Al, ulong* _Count)
    {
        // Reads the count through the pointer and forwards it, so the cap and size rules of
        // AllocateMasterItemArray apply unchanged.
        return AllocateMasterItemArray(_Al, (ulong)(*((ulong*)_Count)));
    }

    internal unsafe static MasterItem* LoadMasterItemValue(MasterItem** _It)
    {
        return *((MasterItem**)_It);
    }

    internal unsafe static how* ExchangeHowPointer(how** _Val, how** _New_val)
    {
        how* res = *((how**)_Val);
        *((how**)_Val) = *((how**)_New_val);
        return res;
    }

    /// <summary>
    /// The body is empty: the how block the slot points to is not freed here.
    /// </summary>
    internal unsafe static void ReleaseHowPointer(how** _Obj)
    {
    }

    internal unsafe static Element2* CastToUiFromHop(hop* _Val)
    {
        return (Element2*)_Val;
    }

    internal unsafe static hop* IdentityHop(hop* _Val)
    {
        return _Val;
    }

    internal unsafe static void AssignHowPointer(how** _Obj, how** a)
    {
        *((how**)_Obj) = *((how**)a);
    }

    internal unsafe static how** ReturnHowRef(how** _Arg)
    {
        return _Arg;
    }

    internal unsafe static how** ReturnHowRefCopy(how** _Arg)
    {
        return _Arg;
    }

    internal unsafe static eat** ReturnEatRef(eat** _Arg)
    {
        return _Arg;
    }

    internal unsafe static eat** AssignEatRefReturn(eat** _Location, eat** a)
    {
        *((eat**)_Location) = *((eat**)a);
        return _Location;
    }

    /// <summary>
    /// Only ceve is called on the item and no bctc call is made; the block is released separately
    /// through DeallocateMasterItemBlock.
    /// </summary>
    internal unsafe static void DestroyMasterItem(hpk* pointer, MasterItem* _Ptr)
    {
        ceve(_Ptr);
    }

    /// <summary>
    /// Same as ExchangeHowPointer except the new-value slot is typed void**, and it is read as a
    /// how pointer.
    /// </summary>
    internal unsafe static how* ExchangeHowWithVoid(how** _Val, void** _New_val)
    {
        how* res = *((how**)_Val);
        *((how**)_Val) = *((how**)_New_val);
        return res;
    }

    internal unsafe static MasterItem* IdentityMasterItemPtr(MasterItem* _Ptr)
    {
        return _Ptr;
    }

    /// <summary>
    /// Swaps through a temporary. If _Left and _Right are the same slot, the value stays unchanged.
    /// </summary>
    internal unsafe static void SwapMaterialPointers(Material** _Left, Material** _Right)
    {
        Material* temp = *((Material**)_Left);
        *((Material**)_Left) = *((Material**)_Right);
        *((Material**)_Right) = temp;
    }

    internal unsafe static void SwapSequenceCrawlerPointers(SequenceCrawler** _Left, SequenceCrawler** _Right)
    {
        SequenceCrawler* temp = *((SequenceCrawler**)_Left);
        *((SequenceCrawler**)_Left) = *((SequenceCrawler**)_Right);
        *((SequenceCrawler**)_Right) = temp;
    }

    internal unsafe static void SwapMasterCrawlerPointers(MasterCrawler** _Left, MasterCrawler** _Right)
    {
        MasterCrawler* temp = *((MasterCrawler**)_Left);
        *((MasterCrawler**)_Left) = *((MasterCrawler**)_Right);
        *((MasterCrawler**)_Right) = temp;
    }

    /// <summary>
    /// The body is empty: the allocator and both item pointers are ignored.
    /// </summary>
    internal unsafe static void NoOpMasterItemPair(hom* a, MasterItem* first, MasterItem* second)
    {
    }

    /// <summary>
    /// Returns the same fixed cap for any allocator. AllocateMasterItemArray and
    /// ComputeMasterItemBytes compare counts against this value.
    /// </summary>
    internal unsafe static ulong GetHomMaxCount(hom* allocator)
    {
        return (ulong)135637824071393761u;
    }

    internal unsafe static hpk* CastToHpkFromHom(hom* a)
    {
        return (hpk*)a;
    }

    internal unsafe static hpk* CastToHpkFromHpjPtr(hpj* a)
    {
        return (hpk*)a;
    }

    internal unsafe static ulong GetHpkMaxCount(hpk* allocator)
    {
        return (ulong)135637824071393761u;
    }

    internal unsafe static void DeallocateHowArray(hpl* _Al, how* _Ptr, ulong _Count)
    {
        bctc((void*)_Ptr, _Count * 80u);
    }

    internal unsafe static hox* CastToHoxFromHor(hor* a)
    {
        return (hox*)a;
    }

    internal unsafe static BwpHandle* CastToBwpFromHor(hor* a)
    {
        return (BwpHandle*)a;
    }

    /// <summary>
    /// Gives the same fixed cap as GetHplMaxCount and the checks in AllocateHowArray and
    /// AllocateHoyArray, whatever allocator is passed.
    /// </summary>
    internal unsafe static ulong GetHorMaxCount(hor* allocator)
    {
        return (ulong)230584300921369395u;
    }

    internal unsafe static MasterItem* AssignMasterItemPointer(MasterItem* _Location, MasterItem* a)
    {
        // The two MasterItem assign helpers differ only in the native routine: this one goes
        // through cewa, and AssignMasterItemValue goes through ctyr.
        return cewa(_Location, a);
    }

    internal unsafe static MasterItem* ReturnMasterItemArg(MasterItem* _Arg)
    {
        return _Arg;
    }

    internal unsafe static how** ReturnHowPointerValue(how** _Val)
    {
        return _Val;
    }

    internal unsafe static how** ReturnHowPointerArg(how** _Arg)
    {
        return _Arg;
    }

    internal unsafe static how** AssignHowPointerReturn(how** _Location, how** a)
    {
        *((how**)_Location) = *((how**)a);
        return _Location;
    }

    internal unsafe static Material** ReturnMaterialRef(Material** _Arg)
    {
        return _Arg;
    }

    internal unsafe static SequenceCrawler** ReturnSequenceCrawlerRef(SequenceCrawler** _Arg)
    {
        return _Arg;
    }

    internal unsafe static MasterCrawler** ReturnMasterCrawlerRef(MasterCrawler** _Arg)
    {
        return _Arg;
    }

    internal unsafe static void AssignHowPointerVoid(how** _Obj, how** a)
    {
        *((how**)_Obj) = *((how**)a);
    }

    internal unsafe static hox* IdentityHoxPointer(hox* _Val)
    {
        return _Val;
    }

    internal unsafe static MasterItem* AllocateMasterItemArray(hpk* pointer, ulong _Count)
    {
        // Counts above the fixed cap, the value GetHpkMaxCount also returns, go to bcec before the
        // byte size is computed.
        if (_Count > (ulong)135637824071393761u) {
            bcec();
        }

		// Each MasterItem element takes 136 bytes, the same size DeallocateMasterItemBlock frees
		// per item.
		ulong _Bytes = _Count * 136u;
		void* _Ptr;

		// A zero count gives zero bytes and a null result with no allocator called, so callers
		// must accept null for an empty array.
		if (_Bytes == 0UL) {
			_Ptr = null;
		}
		else if (_Bytes >= 4096UL) {
			// 4096 bytes is the split point between the two routines. 30 items make 4080 bytes and
			// go to @new, and 31 items make 4216 and come here to bcwt. In both cases the release
			// path in this file is bctc with the same byte count.
			_Ptr = bcwt(_Bytes);
		}
		else {
			_Ptr = @new(_Bytes);
		}

		return (MasterItem*)_Ptr;
    }

    internal unsafe static BwpHandle* CastToBwpFromHps(NativeBlock16Bytes123* a)
    {
        return (BwpHandle*)a;
    }

    internal unsafe static ulong GetHplMaxCount(hpl* allocator)
    {
        return (ulong)230584300921369395u;
    }

    internal unsafe static how* AllocateHowArray(hpl* a, ulong _Count)
    {
        // Same scheme as AllocateMasterItemArray, with 80-byte elements and the higher cap that
        // GetHplMaxCount returns.
        if (_Count > (ulong)230584300921369395u) {
            bcec();
        }

		ulong _Bytes = _Count * 80u;
		void* _Ptr;

		if (_Bytes == 0UL) {
			_Ptr = null;
		}
		else if (_Bytes >= 4096UL) {
			// 51 elements make 4080 bytes and use @new, while 52 make 4160 and reach bcwt.
			_Ptr = bcwt(_Bytes);
		}
		else {
			_Ptr = @new(_Bytes);
		}

		return (how*)_Ptr;
    }

    internal unsafe static void DeallocateHowRange(hpl* _Al, how* _Ptr, ulong _Count)
    {
        bctc((void*)_Ptr, _Count * 80u);
    }

    internal unsafe static hpl* IdentityHpl(hpl* a)
    {
        return a;
    }

    internal unsafe static hpl* CastToHplFromHor(hor* a)
    {
        return (hpl*)a;
    }

    internal unsafe static MasterItem* ReturnMasterItemArgAlt(MasterItem* _Arg)
    {
        return _Arg;
    }

    internal unsafe static void CopyMasterItemPointer(hpk* pointer, MasterItem* _Ptr, MasterItem* a)
    {
        // The pointer argument is unused, and the copy is done by ctyr, the routine
        // AssignMasterItemValue also uses.
        ctyr(_Ptr, a);
    }

    internal unsafe static how** AssignHowPointerRef(how** _Location, how** a)
    {
        *((how**)_Location) = *((how**)a);
        return _Location;
    }

    internal static ulong ComputeMasterItemBytes(ulong _Count)
    {
        // Applies the same cap check as AllocateMasterItemArray but only returns the byte size, so
        // a count of 2 gives 272.
        if (_Count > (ulong)135637824071393761u) {
            bcec();
        }

		return _Count * 136u;
    }

    internal unsafe static void SwapPagerPointers(Pager** _Left, Pager** _Right)
    {
        Pager* temp = *((Pager**)_Left);
        *((Pager**)_Left) = *((Pager**)_Right);
        *((Pager**)_Right) = temp;
    }

    internal unsafe static hpl* CastToHplFromHpuPtr(NativeBlock16Bytes27* a)
    {
        return (hpl*)a;
    }

    internal unsafe static MasterItem* AssignMasterItemValue(MasterItem* _Location, MasterItem* a)
    {
        return ctyr(_Location, a);
    }

    internal unsafe static Pager** ReturnPagerRef(Pager** _Arg)
    {
        return _Arg;
    }

    internal unsafe static eby* IdentityEby(eby* a)
    {
        return a;
    }

    /// <summary>
    /// Placement form: no memory is allocated. The given address comes back unchanged, and size and
    /// tag are ignored. Every PlacementNew overload here behaves this way.
    /// </summary>
    internal unsafe static void* PlacementNew(ulong size, void* _Where, dq.__clr_placement_new_t tag)
    {
        return _Where;
    }

    internal unsafe static void* PlacementNew(ulong size, void* _Where, gj.__clr_placement_new_t tag)
    {
        return _Where;
    }

    internal unsafe static void DisposeRepairman(Repairman* a)
    {
        ceya(a);
    }

    internal unsafe static void* PlacementNew(ulong size, void* _Where, fm.__clr_placement_new_t tag)
    {
        return _Where;
    }

    /// <summary>
    /// The body is empty and the page argument is unused.
    /// </summary>
    internal unsafe static void NotifySequenceCrawlerPage(SequenceCrawlerDelegate* a, FuncRef* page)
    {
    }

    internal unsafe static void* PlacementNew(ulong size, void* _Where, gb.__clr_placement_new_t tag)
    {
        return _Where;
    }

    /// <summary>
    /// Placement counterpart of delete. The body is empty, so nothing is freed.
    /// </summary>
    internal unsafe static void delete(void* pointer, void* where, gb.__clr_placement_new_t tag)
    {
    }

    internal unsafe static Hcp.FilePath* LoadFilePathPointer(hhw* a)
    {
        return *((Hcp.FilePath**)a);
    }

    internal unsafe static void StoreFilePathPointer(hhw* a, Hcp.FilePath* _Val)
    {
        // Unlike LoadFilePathPointer, which reads directly, the store is not a plain write; it
        // goes through cfac.
        cfac(a, _Val);
    }

    internal unsafe static hhz* IdentityHhz(hhz* _Arg)
    {
        return _Arg;
    }

    internal unsafe static Hcp.FilePath* ExchangeFilePathWithVoid(Hcp.FilePath** _Val, void** _New_val)
    {
        Hcp.FilePath* res = *((Hcp.FilePath**)_Val);
        *((Hcp.FilePath**)_Val) = *((Hcp.FilePath**)_New_val);
        return res;
    }

    internal unsafe static eby* IdentityEbyArg(eby* _Arg)
    {
        return _Arg;
    }

    internal unsafe static void ForwardFcyAssign(fcy* a, fcy* _Right)
    {
        cfax((fdp*)a, (fdp*)_Right);
    }

    [SpecialName]
    internal unsafe static hhz* AssignHhzReference(hhz* a, hhz* other)
    {
        return a;
    }

    internal unsafe static Hcp.FilePath* IdentityFilePath(Hcp.FilePath* _Arg)
    {
        return _Arg;
    }

    internal unsafe static hhz* IdentityHhzAlt(hhz* _Arg)
    {
        return _Arg;
    }

    internal unsafe static Hcp.FilePath** ReturnFilePathRef(Hcp.FilePath** _Arg)
    {
        return _Arg;
    }

    internal unsafe static eby* ReturnEbyRef(eby* _Arg)
    {
        return _Arg;
    }

    internal unsafe static void SwapEatPointers(eat** _Left, eat** _Right)
    {
        eat* temp = *((eat**)_Left);
        *((eat**)_Left) = *((eat**)_Right);
        *((eat**)_Right) = temp;
    }

    internal unsafe static void AssignFilePathRange(hhz* pointer, Hcp.FilePath* _Ptr, Hcp.FilePath* a)
    {
        // The hhz argument is unused, and cuba's result is dropped.
        cuba(_Ptr, a);
    }

    internal unsafe static eat** ReturnEatRefAlt(eat** _Arg)
    {
        return _Arg;
    }

    internal unsafe static fdp* IdentityFdp(fdp* _Arg)
    {
        return _Arg;
    }

    internal unsafe static Hcp.FilePath* AssignFilePath(Hcp.FilePath* _Location, Hcp.FilePath* a)
    {
        return cuba(_Location, a);
    }

    internal unsafe static void* PlacementNew(ulong size, void* _Where, dv.__clr_placement_new_t tag)
    {
        return _Where;
    }

    internal unsafe static void delete(void* pointer, void* where, dv.__clr_placement_new_t tag)
    {
    }

    internal unsafe static void ReleaseBackupDelegate(BackupDelegateHolder* holder)
    {
    }

    internal unsafe static hrn* IdentityHrn(hrn* _Arg)
    {
        return _Arg;
    }

    internal unsafe static Material* IdentityMaterial(Material* _Val)
    {
        return _Val;
    }

    internal unsafe static hoz* CastToHozFromHov(NodeSource* a)
    {
        return (hoz*)a;
    }

    internal unsafe static NodeIterator2* CastToHshFromHsa(NodeAllocator2* a)
    {
        return (NodeIterator2*)a;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsHrnValid(hrn* _Arg)
    {
        return true;
    }

    internal unsafe static void DisposeMaterial(Material* _Obj)
    {
        cfck(_Obj);
    }

    internal unsafe static void InitHqdHoz(hqd* a)
    {
        // Passes one address as both hoz and NodeList, so cfdl sees the same block through two
        // types. InitHovHoz, InitHvbHvw and InitHvoHvw follow this pattern.
        cfdl((hoz*)a, (NodeList*)a);
    }

    internal unsafe static hnw* IdentityHnw(hnw* _Arg)
    {
        return _Arg;
    }

    internal unsafe static hoz* IdentityHozPtr(hoz* _Val)
    {
        return _Val;
    }

    internal unsafe static NodeIterator2* IdentityHsh(NodeIterator2* _Val)
    {
        return _Val;
    }

    internal unsafe static void DeleteHsiIfRequested(hsi* a, [MarshalAs(UnmanagedType.U1)] bool _Dealloc)
    {
        // A 16-byte block at a is freed only when _Dealloc is true; otherwise nothing happens. The
        // Htm, Huk and Hwe variants use the same size.
        if (_Dealloc) {
            delete((void*)a, (ulong)16u);
        }
    }

    internal unsafe static hjx* IdentityHjx(hjx* a)
    {
        return a;
    }

    internal unsafe static void* DestroyMaterialWithFlags(Material* a, uint flags)
    {
        // Same order as DestroyPagerWithFlags: cfck cleanup first, then a 152-byte free only when
        // bit 0 of flags is set. The input address is returned either way.
        cfck(a);
        if ((flags & 1u) != 0U)
        {
            delete((void*)a, (ulong)152u);
        }

        return a;
    }

    internal unsafe static hrn* IdentityHrnVal(hrn* _Val)
    {
        return _Val;
    }

    internal unsafe static void SetHrnError(hrn* _Obj, Error* _Arg1)
    {
        // Forwards the object and error pointers to cfbf and keeps no state of its own.
        cfbf(_Obj, _Arg1);
    }

    internal unsafe static hrn* IdentityHrnArg(hrn* _Arg)
    {
        return _Arg;
    }

    internal unsafe static void InitHovHoz(NodeSource* a)
    {
        cfdl((hoz*)a, (NodeList*)a);
    }

    [SpecialName]
    internal unsafe static hrn* AssignHrn(hrn* a, hrn* other)
    {
        return a;
    }

    internal unsafe static hrn* IdentityHrnRef(hrn* _Arg)
    {
        return _Arg;
    }

    internal unsafe static NodeList* CastToHsnFromHov(NodeSource* a)
    {
        return (NodeList*)a;
    }

    internal unsafe static void DeallocateHoyBlock(NodeList* _Al, NodePointer3* _Ptr)
    {
        bctc((void*)_Ptr, (ulong)80u);
    }

    internal unsafe static NodeList* CastToHsnFromHsp(NativeBlock16Bytes32* a)
    {
        return (NodeList*)a;
    }

    internal unsafe static void InitHovFromHsn(NodeSource* a)
    {
        *((void**)a) = cfdy((NodeList*)a);
    }

    internal unsafe static NodePointer3* ExchangeHoyPointer(NodePointer3** _Val, NodePointer3** _New_val)
    {
        NodePointer3* res = *((NodePointer3**)_Val);
        *((NodePointer3**)_Val) = *((NodePointer3**)_New_val);
        return res;
    }

    internal unsafe static void ReleaseHoyPointer(NodePointer3** _Obj)
    {
    }

    internal unsafe static void DeallocateHoyArray(NodeList* _Al, NodePointer3* _Ptr, ulong _Count)
    {
        // NodePointer3 nodes are freed at 80 bytes each, the same size AllocateHoyArray uses, so 4
        // nodes pass 320.
        bctc((void*)_Ptr, _Count * 80u);
    }

    internal unsafe static hot* IdentityHot(hot* _Val)
    {
        return _Val;
    }

    internal unsafe static void AssignHoyPointer(NodePointer3** _Obj, NodePointer3** a)
    {
        *((NodePointer3**)_Obj) = *((NodePointer3**)a);
    }

    internal unsafe static NodePointer3* AllocateHoyArray(NodeList* a, ulong _Count)
    {
        // Identical to AllocateHowArray but typed for NodePointer3 and NodeList: same cap, 80-byte
        // element size and 4096-byte split.
        if (_Count > (ulong)230584300921369395u) {
            bcec();
        }

		ulong _Bytes = _Count * 80u;
		void* _Ptr;

		if (_Bytes == 0UL) {
			_Ptr = null;
		}
		else if (_Bytes >= 4096UL) {
			_Ptr = bcwt(_Bytes);
		}
		else {
			_Ptr = @new(_Bytes);
		}

		return (NodePointer3*)_Ptr;
    }

    internal unsafe static void DeallocateHoyRange(NodeList* _Al, NodePointer3* _Ptr, ulong _Count)
    {
        bctc((void*)_Ptr, _Count * 80u);
    }

    internal unsafe static NodeList* IdentityHsn(NodeList* a)
    {
        return a;
    }

    internal unsafe static NodePointer3** ReturnHoyPointerValue(NodePointer3** _Val)
    {
        return _Val;
    }

    internal unsafe static NodePointer3** ReturnHoyPointerArg(NodePointer3** _Arg)
    {
        return _Arg;
    }

    internal unsafe static NodePointer3** AssignHoyPointerReturn(NodePointer3** _Location, NodePointer3** a)
    {
        *((NodePointer3**)_Location) = *((NodePointer3**)a);
        return _Location;
    }

    internal unsafe static void DestroyHol(hol* a)
    {
        cfeo((hpn*)a);
    }

    internal unsafe static void* PlacementNew(ulong size, void* _Where, ff.__clr_placement_new_t tag)
    {
        return _Where;
    }

    internal unsafe static void delete(void* pointer, void* where, ff.__clr_placement_new_t tag)
    {
    }

    internal unsafe static hsu* IdentityHsu(hsu* _Arg)
    {
        return _Arg;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsHsuValid(hsu* _Arg)
    {
        return true;
    }

    internal unsafe static void DeleteHtmIfRequested(htm* a, [MarshalAs(UnmanagedType.U1)] bool _Dealloc)
    {
        if (_Dealloc) {
            delete((void*)a, (ulong)16u);
        }
    }

    internal unsafe static hsu* IdentityHsuVal(hsu* _Val)
    {
        return _Val;
    }

    internal unsafe static void SetHsuError(hsu* _Obj, Error* _Arg1)
    {
        cfet(_Obj, _Arg1);
    }

    internal unsafe static hsu* IdentityHsuArg(hsu* _Arg)
    {
        return _Arg;
    }

    [SpecialName]
    internal unsafe static hsu* AssignHsu(hsu* a, hsu* other)
    {
        return a;
    }

    internal unsafe static hsu* IdentityHsuRef(hsu* _Arg)
    {
        return _Arg;
    }

    internal unsafe static void* PlacementNew(ulong size, void* _Where, cf.__clr_placement_new_t tag)
    {
        return _Where;
    }

    internal unsafe static void delete(void* pointer, void* where, cf.__clr_placement_new_t tag)
    {
    }

    internal unsafe static void ReleaseFactoryRelated(FactoryRelated* related)
    {
    }

    internal unsafe static htt* IdentityHtt(htt* _Arg)
    {
        return _Arg;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsHttValid(htt* _Arg)
    {
        return true;
    }

    internal unsafe static void DeleteHukIfRequested(huk* a, [MarshalAs(UnmanagedType.U1)] bool _Dealloc)
    {
        if (_Dealloc) {
            delete((void*)a, (ulong)16u);
        }
    }

    internal unsafe static htt* IdentityHttVal(htt* _Val)
    {
        return _Val;
    }

    internal unsafe static void SetHttError(htt* _Obj, Error* _Arg1)
    {
        cffu(_Obj, _Arg1);
    }

    internal unsafe static htt* IdentityHttArg(htt* _Arg)
    {
        return _Arg;
    }

    [SpecialName]
    internal unsafe static htt* AssignHtt(htt* a, htt* other)
    {
        return a;
    }

    internal unsafe static htt* IdentityHttRef(htt* _Arg)
    {
        return _Arg;
    }

    internal unsafe static void* PlacementNew(ulong size, void* _Where, gf.__clr_placement_new_t tag)
    {
        return _Where;
    }

    internal unsafe static void delete(void* pointer, void* where, gf.__clr_placement_new_t tag)
    {
    }

    internal unsafe static void* PlacementNew(ulong size, void* _Where, dg.__clr_placement_new_t tag)
    {
        return _Where;
    }

    internal unsafe static void delete(void* pointer, void* where, dg.__clr_placement_new_t tag)
    {
    }

    internal unsafe static void InitHvbHvw(hvb* a)
    {
        cfhz((hvw*)a, (hwa*)a);
    }

    internal unsafe static hvq* ResetHvqIterator(hvq* a)
    {
        // Runs cfib on the same address viewed as hvs, then returns a so the call can be chained.
        cfib((hvs*)a);
        return a;
    }

    internal unsafe static hvr* GetHvqHeadPointer(hvq* a)
    {
        // Reads the hvv node pointer from a's first field and returns the address 32 bytes into
        // that node. The other hv* head and node getters use the same offset.
        return (hvr*)((byte*)*((hvv**)a) + 32);
    }

    internal unsafe static hvr* GetHvtHeadPointer(hvt* a)
    {
        return (hvr*)((byte*)*((hvv**)a) + 32);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsHvuEqual(NativeBlock8_01* a, NativeBlock8_01* _Right)
    {
        // Only the stored node pointers are compared, not node contents. Two values are equal when
        // they refer to the same hvv node, and also when both hold null.
        var right = *((hvv**)_Right);

        return (*((hvv**)a)) == right;
    }

    internal unsafe static hvt* CopyHvoToHvt(hvo* a, hvt* b)
    {
        *((hvv**)b) = *((hvv**)a);
        return b;
    }

    internal unsafe static void InitHvoHvw(hvo* a)
    {
        cfhz((hvw*)a, (hwa*)a);
    }

    internal unsafe static hvt* InitHvtNode(hvt* a, hvv* node, hvw* list)
    {
        *((hvv**)a) = node;
        return a;
    }

    internal unsafe static hvq* InitHvqNode(hvq* a, hvv* node, hvw* list)
    {
        *((hvv**)a) = node;
        return a;
    }

    internal unsafe static NativeBlock8_01* InitHvuNode(NativeBlock8_01* a, hvv* node, hvw* list)
    {
        *((hvv**)a) = node;
        return a;
    }

    internal unsafe static hva* IdentityHva(hva* _Arg)
    {
        return _Arg;
    }

    internal unsafe static FactoryRenewer.Info* IdentityFactoryRenewerInfo(FactoryRenewer.Info* _Arg)
    {
        return _Arg;
    }

    internal unsafe static hvr* IdentityHvr(hvr* _Val)
    {
        return _Val;
    }

    internal unsafe static hvr* GetHvsHeadPointer(hvs* a)
    {
        return (hvr*)((byte*)*((hvv**)a) + 32);
    }

    internal unsafe static hvs* InitHvsNode(hvs* a, hvv* _Pnode, hvw* _Plist)
    {
        *((hvv**)a) = _Pnode;
        return a;
    }

    internal unsafe static hvr* GetHvtNodePointer(hvt* a)
    {
        return (hvr*)((byte*)*((hvv**)a) + 32);
    }

    internal unsafe static hvw* CastToHvwFromHvo(hvo* a)
    {
        return (hvw*)a;
    }

    internal unsafe static hwa* CastToHwaFromHvo(hvo* a)
    {
        return (hwa*)a;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsHvaValid(hva* _Arg)
    {
        return true;
    }

    internal unsafe static hvt* IdentityHvt(hvt* _Arg)
    {
        return _Arg;
    }

    internal unsafe static void DeallocateHvvBlock(hwa* _Al, hvv* _Ptr)
    {
        // An hvv block is 104 bytes, the same size DeallocateHvvArray uses per element.
        bctc((void*)_Ptr, (ulong)104u);
    }

    internal unsafe static hvr* IdentityHvrAlt(hvr* _Val)
    {
        return _Val;
    }

    internal unsafe static hvw* IdentityHvw(hvw* _Val)
    {
        return _Val;
    }

    internal unsafe static Element2* IdentityUiWithInfo(Element2* _Val, FactoryRenewer.Info* info)
    {
        return _Val;
    }

    internal unsafe static void DeleteHweIfRequested(hwe* a, [MarshalAs(UnmanagedType.U1)] bool _Dealloc)
    {
        if (_Dealloc) {
            delete((void*)a, (ulong)16u);
        }
    }

    internal unsafe static hwa* CastToHwaFromHwl(NativeBlock16Bytes22* a)
    {
        return (hwa*)a;
    }

    internal unsafe static hvr* GetHvuHeadPointer(NativeBlock8_01* a)
    {
        return (hvr*)((byte*)*((hvv**)a) + 32);
    }

    internal unsafe static hvw* CastToHvwFromHvoPtr(hvo* a)
    {
        return (hvw*)a;
    }

    internal unsafe static void InitHvoFromHwa(hvo* a)
    {
        *((hvv**)a) = cfkc((hwa*)a);
    }

    internal unsafe static Element2* CastToUiFromHvr(hvr* _Val)
    {
        return (Element2*)_Val;
    }

    internal unsafe static void AssignHvvPointer(hvv** _Obj, hvv** a)
    {
        *((hvv**)_Obj) = *((hvv**)a);
    }

    internal unsafe static hvv** ReturnHvvPointerRef(hvv** _Arg)
    {
        return _Arg;
    }

    internal unsafe static hvv** ReturnHvvPointerArg(hvv** _Arg)
    {
        return _Arg;
    }

    internal unsafe static hvv* ExchangeHvvPointer(hvv** _Val, hvv** _New_val)
    {
        // Returns the previous node pointer and overwrites the slot with the new one. The source
        // slot is not cleared.
        hvv* res = *((hvv**)_Val);
        *((hvv**)_Val) = *((hvv**)_New_val);
        return res;
    }

    /// <summary>
    /// The body is empty, so the node the slot points to is not released.
    /// </summary>
    internal unsafe static void ReleaseHvvPointer(hvv** _Obj)
    {
    }

    internal unsafe static hvv* ExchangeHvvWithVoid(hvv** _Val, void** _New_val)
    {
        hvv* res = *((hvv**)_Val);
        *((hvv**)_Val) = *((hvv**)_New_val);
        return res;
    }

    internal unsafe static hva* IdentityHvaVal(hva* _Val)
    {
        return _Val;
    }

    internal unsafe static void SetHvaError(hva* _Obj, Error* _Arg1)
    {
        cfgv(_Obj, _Arg1);
    }

    internal unsafe static hva* IdentityHvaArg(hva* _Arg)
    {
        return _Arg;
    }

    internal unsafe static hvw* IdentityHvwVal(hvw* _Val)
    {
        return _Val;
    }

    internal unsafe static void DeallocateHvvArray(hwa* _Al, hvv* _Ptr, ulong _Count)
    {
        // Frees _Count hvv nodes at 104 bytes each, so 2 nodes pass 208. The allocator argument is
        // ignored.
        bctc((void*)_Ptr, _Count * 104u);
    }

    internal unsafe static BwpHandle* CastToBwpFromHvo(hvo* a)
    {
        return (BwpHandle*)a;
    }

    internal unsafe static ulong GetHvoMaxCount(hvo* allocator)
    {
        // Returns this fixed cap for hvo whatever allocator pointer is passed.
        return (ulong)177372539170284150u;
    }

    [SpecialName]
    internal unsafe static hva* AssignHva(hva* a, hva* other)
    {
        return a;
    }

    internal unsafe static hvv** ReturnHvvPointerVal(hvv** _Val)
    {
        return _Val;
    }

    internal unsafe static hvv** AssignHvvPointerReturn(hvv** _Location, hvv** a)
    {
        *((hvv**)_Location) = *((hvv**)a);
        return _Location;
    }
}
