/*
 * Works directly on raw native memory for several families of node-based containers, plus a few
 * character and tokenizer helpers and pointer swaps for database parameter objects. Handles such
 * as gyc, gyf, gyi and gey hold one pointer in their first 8 bytes. They are filled by init, copy
 * or lookup helpers, compared by that pointer alone, and turned into element addresses by adding a
 * fixed byte offset. Nodes of the gyk, gym and gyo families are 104-byte blocks from the
 * Allocate*Array methods, and the Deallocate methods recompute the byte size from a count, so each
 * release must pass the count used at allocation. Many methods are identity returns or
 * same-address casts, and several ignore an argument that only selects an overload.
 */
#pragma warning disable 109

internal unsafe partial class Module1
{
    /// <summary>
    /// Looks up _Keyval in map through cbtc, with map viewed as a gyn, and stores the returned
    /// 8-byte value as the handle in result. Nothing is read from result beforehand, so it may be
    /// uninitialized storage. The same result pointer is returned so the call can be used inline.
    /// </summary>
    internal static NativeInterop.gyf* AssignFromKeyValue(NativeInterop.gyg* map, NativeInterop.gyf* result, nt.FieldType* _Keyval) {
        *(long*) ((byte*) result + (nint) 0 * 8) = (long) cbtc(((NativeInterop.gyn*) map), _Keyval);
        
        return result;
    }
    
    /// <summary>
    /// Copies the first 8 bytes of source into result, so both then refer to the same node. Only
    /// that one slot is copied, and source is left unchanged.
    /// </summary>
    internal static NativeInterop.gyf* CopyLongValue(NativeInterop.gyg* source, NativeInterop.gyf* result) {
        *(long*) ((byte*) result + (nint) 0 * 8) = *(long*) ((byte*) source + (nint) 0 * 8);
        
        return result;
    }
    
    /// <summary>
    /// Passes the same address twice to cbtd, once viewed as gyn and once as gyr. The gyr view is
    /// the type that AllocateGymArray and DeallocateGyrArray take as their allocator. Both views
    /// start at offset 0 of self.
    /// </summary>
    internal static void ReleaseNodeRange(NativeInterop.gyg* self) {
        cbtd(((NativeInterop.gyn*) self), ((NativeInterop.gyr*) self));
    }
    
    /// <summary>
    /// Two handles are equal only when their stored 8-byte pointers are equal. Node contents are
    /// never compared, so handles to two distinct nodes holding equal data compare unequal.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool AreLongValuesEqual(NativeInterop.gey* self, NativeInterop.gey* _Right) {
        return *(long*) ((byte*) self + (nint) 0 * 8) == *(long*) ((byte*) _Right + (nint) 0 * 8);
    }
    
    /// <summary>
    /// Reads the node address from the handle's first slot and returns that address plus 28 bytes,
    /// typed as eyh. This is an interior pointer into the node rather than a copy, so it stays
    /// usable only while the node lives. A node at 0x1000 gives 0x101C. A handle holding 0 gives
    /// the address 28, not null, so the handle must refer to a node.
    /// </summary>
    internal static NativeInterop.eyh* GetOffset28(NativeInterop.gey* self) {
        return (NativeInterop.eyh*) (*(long*) ((byte*) self + (nint) 0 * 8) + 28L);
    }
    
    /// <summary>
    /// Same pattern as AssignFromKeyValue, but for the exh map with an int key: the value cbte
    /// returns becomes result's handle, and result is returned.
    /// </summary>
    internal static NativeInterop.gey* AssignFromIntKey(NativeInterop.exh* map, NativeInterop.gey* result, int* _Keyval) {
        *(long*) ((byte*) result + (nint) 0 * 8) = (long) cbte(map, _Keyval);
        
        return result;
    }
    
    /// <summary>
    /// Copies only the first 8-byte slot of the exh into the handle. Any later bytes of exh are not
    /// read.
    /// </summary>
    internal static NativeInterop.gey* CopyFromExh(NativeInterop.exh* source, NativeInterop.gey* result) {
        *(long*) ((byte*) result + (nint) 0 * 8) = *(long*) ((byte*) source + (nint) 0 * 8);
        
        return result;
    }
    
    internal static void ReleaseHeader(NativeInterop.gyh* self) {
        cbuh(self);
    }
    
    /// <summary>
    /// Same pointer-identity comparison as AreLongValuesEqual, applied to gyi handles.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool AreLongHandlesEqual(NativeInterop.gyi* self, NativeInterop.gyi* _Right) {
        return *(long*) ((byte*) self + (nint) 0 * 8) == *(long*) ((byte*) _Right + (nint) 0 * 8);
    }
    
    /// <summary>
    /// Like GetOffset28, but the element sits 32 bytes past the stored node address and is typed as
    /// gxd. A node at 0x2000 gives 0x2020.
    /// </summary>
    internal static NativeInterop.gxd* GetOffset32(NativeInterop.gyi* self) {
        return (NativeInterop.gxd*) (*(long*) ((byte*) self + (nint) 0 * 8) + 32L);
    }
    
    /// <summary>
    /// Looks up a FieldType key through cbtf, with the map viewed as gyp, and stores the returned
    /// pointer as result's handle.
    /// </summary>
    internal static NativeInterop.gyi* AssignFromTypeKey(NativeInterop.gyj* map, NativeInterop.gyi* result, nt.FieldType* _Keyval) {
        *(long*) ((byte*) result + (nint) 0 * 8) = (long) cbtf(((NativeInterop.gyp*) map), _Keyval);
        
        return result;
    }
    
    /// <summary>
    /// Shares one node between source and result by copying the single pointer slot.
    /// </summary>
    internal static NativeInterop.gyi* CopyHandle(NativeInterop.gyj* source, NativeInterop.gyi* result) {
        *(long*) ((byte*) result + (nint) 0 * 8) = *(long*) ((byte*) source + (nint) 0 * 8);
        
        return result;
    }
    
    /// <summary>
    /// Same two-view call as ReleaseNodeRange, here for the gyj family. The gyp and gys views both
    /// begin at self's address.
    /// </summary>
    internal static void ReleaseRangeJ(NativeInterop.gyj* self) {
        cbtg(((NativeInterop.gyp*) self), ((NativeInterop.gys*) self));
    }
    
    /// <summary>
    /// Keeps only node as the handle. The list argument is not read, so the handle carries no link
    /// to its container, and equality checks compare node addresses alone.
    /// </summary>
    internal static NativeInterop.gyc* InitWithPairA(NativeInterop.gyc* self, NativeInterop.gyk* node, NativeInterop.gyl* list) {
        *(long*) ((byte*) self + (nint) 0 * 8) = (long) node;
        
        return self;
    }
    
    /// <summary>
    /// Same as InitWithPairA for gyf handles: node is stored, and list is ignored.
    /// </summary>
    internal static NativeInterop.gyf* InitWithPairB(NativeInterop.gyf* self, NativeInterop.gym* node, NativeInterop.gyn* list) {
        *(long*) ((byte*) self + (nint) 0 * 8) = (long) node;
        
        return self;
    }
    
    /// <summary>
    /// Same as InitWithPairA for gyi handles: node is stored, and list is ignored.
    /// </summary>
    internal static NativeInterop.gyi* InitWithPairC(NativeInterop.gyi* self, NativeInterop.gyo* node, NativeInterop.gyp* list) {
        *(long*) ((byte*) self + (nint) 0 * 8) = (long) node;
        
        return self;
    }
    
    /// <summary>
    /// The ReturnPointer methods give back the same address they receive. No data is copied or
    /// checked.
    /// </summary>
    internal static NativeInterop.FwtRef* ReturnPointerFwt(NativeInterop.FwtRef* _Arg) {
        return _Arg;
    }
    
    internal static NativeInterop.FwjValue* ReturnPointerFwj(NativeInterop.FwjValue* _Arg) {
        return _Arg;
    }
    
    internal static NativeInterop.fmj* ReturnPointerFmjA(NativeInterop.fmj* _Arg) {
        return _Arg;
    }
    
    internal static NativeInterop.fmj* ReturnPointerFmjB(NativeInterop.fmj* _Arg) {
        return _Arg;
    }
    
    internal static NativeInterop.gxd* ReturnPointerGxd(NativeInterop.gxd* _Val) {
        return _Val;
    }
    
    internal static NativeInterop.eyh* ReturnPointerEyh(NativeInterop.eyh* _Val) {
        return _Val;
    }
    
    internal static NativeInterop.gxf* ReturnPointerGxf(NativeInterop.gxf* _Val) {
        return _Val;
    }
    
    internal static NativeInterop.gxh* ReturnPointerGxh(NativeInterop.gxh* _Val) {
        return _Val;
    }
    
    /// <summary>
    /// Same as InitWithPairA for gyx: only _Pnode is kept, and _Plist is ignored.
    /// </summary>
    internal static NativeInterop.gyx* InitWithNodeListA(NativeInterop.gyx* self, NativeInterop.gyk* _Pnode, NativeInterop.gyl* _Plist) {
        *(long*) ((byte*) self + (nint) 0 * 8) = (long) _Pnode;
        
        return self;
    }
    
    /// <summary>
    /// Element address for gyc handles: 32 bytes past the stored node pointer, typed as gxh. The
    /// same gxh type is returned by ReadGxgValue and accepted by CastToFieldTypeGxh.
    /// </summary>
    internal static NativeInterop.gxh* GetOffset32Gxc(NativeInterop.gyc* self) {
        return (NativeInterop.gxh*) (*(long*) ((byte*) self + (nint) 0 * 8) + 32L);
    }
    
    /// <summary>
    /// Returns self at the same address with a new static type only. The target view must therefore
    /// begin at offset 0 of gyd.
    /// </summary>
    internal static NativeInterop.gyl* CastToListGyl(NativeInterop.gyd* self) {
        return ((NativeInterop.gyl*) self);
    }
    
    internal static NativeInterop.gyl* CastToListGylAlt(NativeInterop.gyd* self) {
        return ((NativeInterop.gyl*) self);
    }
    
    internal static NativeInterop.gyq* CastToGyq(NativeInterop.gyd* self) {
        return ((NativeInterop.gyq*) self);
    }
    
    /// <summary>
    /// Same as InitWithPairB for gza: _Pnode is stored, and _Plist is not read.
    /// </summary>
    internal static NativeInterop.gza* InitWithNodeListB(NativeInterop.gza* self, NativeInterop.gym* _Pnode, NativeInterop.gyn* _Plist) {
        *(long*) ((byte*) self + (nint) 0 * 8) = (long) _Pnode;
        
        return self;
    }
    
    /// <summary>
    /// Element address for gyf handles: the stored node pointer plus 32, typed as gxf.
    /// </summary>
    internal static NativeInterop.gxf* GetOffset32Gyf(NativeInterop.gyf* self) {
        return (NativeInterop.gxf*) (*(long*) ((byte*) self + (nint) 0 * 8) + 32L);
    }
    
    internal static NativeInterop.gyn* CastToGyn(NativeInterop.gyg* self) {
        return ((NativeInterop.gyn*) self);
    }
    
    internal static NativeInterop.gyn* CastToGynAlt(NativeInterop.gyg* self) {
        return ((NativeInterop.gyn*) self);
    }
    
    internal static NativeInterop.gyr* CastToGyr(NativeInterop.gyg* self) {
        return ((NativeInterop.gyr*) self);
    }
    
    /// <summary>
    /// Same arithmetic as GetOffset28: the node address plus 28, typed as eyh.
    /// </summary>
    internal static NativeInterop.eyh* GetOffset28Gey(NativeInterop.gey* self) {
        return (NativeInterop.eyh*) (*(long*) ((byte*) self + (nint) 0 * 8) + 28L);
    }
    
    internal static NativeInterop.gzc* InitWithListPairC(NativeInterop.gzc* self, NativeInterop.gyo* _Pnode, NativeInterop.gyp* _Plist) {
        *(long*) ((byte*) self + (nint) 0 * 8) = (long) _Pnode;
        
        return self;
    }
    
    /// <summary>
    /// Same arithmetic as GetOffset32: the node address plus 32, typed as gxd.
    /// </summary>
    internal static NativeInterop.gxd* GetOffset32Gyi(NativeInterop.gyi* self) {
        return (NativeInterop.gxd*) (*(long*) ((byte*) self + (nint) 0 * 8) + 32L);
    }
    
    internal static NativeInterop.gyp* CastToGyp(NativeInterop.gyj* self) {
        return ((NativeInterop.gyp*) self);
    }
    
    internal static NativeInterop.gyp* CastToGypAlt(NativeInterop.gyj* self) {
        return ((NativeInterop.gyp*) self);
    }
    
    internal static NativeInterop.gys* CastToGys(NativeInterop.gyj* self) {
        return ((NativeInterop.gys*) self);
    }
    
    /// <summary>
    /// Returns a fixed limit that does not depend on self. It is the largest count whose product
    /// with 72, the element size in AllocateFwjArray, still fits in an unsigned 64-bit value:
    /// 256204778801521550 × 72 = 18446744073709551600, just under 2^64. It must stay equal to the
    /// guard in AllocateFwjArray.
    /// </summary>
    internal static ulong MaxCountFwi(NativeInterop.FwiRef* self) {
        return 256204778801521550UL;
    }
    
    /// <summary>
    /// Frees one gyk node by passing 104 bytes to bctc; the allocator argument is unused. The size
    /// equals AllocateGykArray's byte size for a count of one.
    /// </summary>
    internal static void DeallocateGyq(NativeInterop.gyq* _Al, NativeInterop.gyk* _Ptr) {
        bctc(((void*) _Ptr), 104UL);
    }
    
    /// <summary>
    /// Single-node release for gym: 104 bytes go to bctc, and the gyr argument is not read.
    /// </summary>
    internal static void DeallocateGyr(NativeInterop.gyr* _Al, NativeInterop.gym* _Ptr) {
        bctc(((void*) _Ptr), 104UL);
    }
    
    /// <summary>
    /// Single-node release for gyo: 104 bytes go to bctc, and the gys argument is not read.
    /// </summary>
    internal static void DeallocateGys(NativeInterop.gys* _Al, NativeInterop.gyo* _Ptr) {
        bctc(((void*) _Ptr), 104UL);
    }
    
    /// <summary>
    /// Reads the count from the 8 bytes at _Count and forwards it to AllocateFwjArray. The 72-byte
    /// element size, the limit check and the zero case all apply unchanged.
    /// </summary>
    internal static NativeInterop.FwjValue* AllocateFwjFromCount(NativeInterop.FwlAllocator* _Al, ulong* _Count) {
        return AllocateFwjArray(_Al, *(ulong*) ((byte*) _Count + (nint) 0 * 8));
    }
    
    /// <summary>
    /// Dereferences the iterator by loading the pointer stored at _It and returning it as the
    /// element address.
    /// </summary>
    internal static NativeInterop.FwjValue* DereferenceFwj(NativeInterop.FwjValue** _It) {
        return (NativeInterop.FwjValue*) *(long*) ((byte*) _It + (nint) 0 * 8);
    }
    
    internal static NativeInterop.gxd* ReturnPointerGxdB(NativeInterop.gxd* _Val) {
        return _Val;
    }
    
    internal static NativeInterop.eyh* ReturnPointerEyhB(NativeInterop.eyh* _Val) {
        return _Val;
    }
    
    internal static NativeInterop.gxf* ReturnPointerGxfB(NativeInterop.gxf* _Val) {
        return _Val;
    }
    
    internal static NativeInterop.gxh* ReturnPointerGxhB(NativeInterop.gxh* _Val) {
        return _Val;
    }
    
    internal static NativeInterop.gyl* ReturnPointerGylA(NativeInterop.gyl* _Val) {
        return _Val;
    }
    
    internal static NativeInterop.gyl* ReturnPointerGylB(NativeInterop.gyl* _Val) {
        return _Val;
    }
    
    internal static NativeInterop.gyn* ReturnPointerGynA(NativeInterop.gyn* _Val) {
        return _Val;
    }
    
    internal static NativeInterop.gyn* ReturnPointerGynB(NativeInterop.gyn* _Val) {
        return _Val;
    }
    
    internal static NativeInterop.gyp* ReturnPointerGypA(NativeInterop.gyp* _Val) {
        return _Val;
    }
    
    internal static NativeInterop.gyp* ReturnPointerGypB(NativeInterop.gyp* _Val) {
        return _Val;
    }
    
    /// <summary>
    /// Same fixed limit as MaxCountFwi, matching the guard in AllocateFwjArray. The allocator
    /// argument is not read.
    /// </summary>
    internal static ulong MaxCountFwl(NativeInterop.FwlAllocator* allocator) {
        return 256204778801521550UL;
    }
    
    internal static NativeInterop.gyq* CastToGyqFromGzm(NativeInterop.NativeBlock16Bytes13* self) {
        return ((NativeInterop.gyq*) self);
    }
    
    /// <summary>
    /// Loads the pointer held in the first 8 bytes of the gxg and returns it typed as gxh.
    /// </summary>
    internal static NativeInterop.gxh* ReadGxgValue(NativeInterop.gxg* self) {
        return (NativeInterop.gxh*) *(long*) ((byte*) self + (nint) 0 * 8);
    }
    
    /// <summary>
    /// Overwrites self's first 8 bytes with what cbyh returns for self viewed as gyq. The store
    /// happens only after cbyh returns, so cbyh still sees self's previous contents.
    /// </summary>
    internal static void AssignGydFromGyq(NativeInterop.gyd* self) {
        *(long*) ((byte*) self + (nint) 0 * 8) = (long) cbyh(((NativeInterop.gyq*) self));
    }
    
    internal static NativeInterop.gyr* CastToGyrFromGzn(NativeInterop.NativeBlock16Bytes11* self) {
        return ((NativeInterop.gyr*) self);
    }
    
    internal static NativeInterop.gxf* ReadGxeValue(NativeInterop.gxe* self) {
        return (NativeInterop.gxf*) *(long*) ((byte*) self + (nint) 0 * 8);
    }
    
    /// <summary>
    /// Same as AssignGydFromGyq for the gyg family: cbyj receives self viewed as gyr, and its
    /// result replaces the first slot.
    /// </summary>
    internal static void AssignGygFromGyr(NativeInterop.gyg* self) {
        *(long*) ((byte*) self + (nint) 0 * 8) = (long) cbyj(((NativeInterop.gyr*) self));
    }
    
    internal static NativeInterop.gys* CastToGysFromGzo(NativeInterop.NativeBlock16Bytes12* self) {
        return ((NativeInterop.gys*) self);
    }
    
    internal static NativeInterop.gxd* ReadGxcValue(NativeInterop.gxc* self) {
        return (NativeInterop.gxd*) *(long*) ((byte*) self + (nint) 0 * 8);
    }
    
    /// <summary>
    /// Same as AssignGydFromGyq for the gyj family: cbyl receives self viewed as gys, and its
    /// result replaces the first slot.
    /// </summary>
    internal static void AssignGyjFromGys(NativeInterop.gyj* self) {
        *(long*) ((byte*) self + (nint) 0 * 8) = (long) cbyl(((NativeInterop.gys*) self));
    }
    
    /// <summary>
    /// Same-address cast. The FwlAllocator view is what AllocateFwjArray and MaxCountFwl take.
    /// </summary>
    internal static NativeInterop.FwlAllocator* CastToFwl(NativeInterop.FwiRef* self) {
        return ((NativeInterop.FwlAllocator*) self);
    }
    
    /// <summary>
    /// Reinterprets the element pointer as a FieldType at the same address. IsLessFieldType then
    /// reads its first int.
    /// </summary>
    internal static nt.FieldType* CastToFieldTypeGxh(NativeInterop.gxh* _Val) {
        return (nt.FieldType*) _Val;
    }
    
    /// <summary>
    /// Writes the pointer at _New_val into *_Val and returns the previous value. _New_val is left
    /// unchanged, so both slots then hold the new pointer. For example, with *_Val = A and
    /// *_New_val = B, *_Val becomes B and A is returned.
    /// </summary>
    internal static NativeInterop.gyk* SwapGykPointer(NativeInterop.gyk** _Val, NativeInterop.gyk** _New_val) {
        var _Old = *(long*) ((byte*) _Val + (nint) 0 * 8);
        
        *(long*) ((byte*) _Val + (nint) 0 * 8) = *(long*) ((byte*) _New_val + (nint) 0 * 8);
        
        return (NativeInterop.gyk*) _Old;
    }
    
    /// <summary>
    /// Empty body; the slot keeps whatever pointer it holds.
    /// </summary>
    internal static void NoOpGyk(NativeInterop.gyk** _Obj) {
    }
    
    internal static nt.FieldType* CastToFieldTypeGxf(NativeInterop.gxf* _Val) {
        return (nt.FieldType*) _Val;
    }
    
    /// <summary>
    /// Same replace-and-return-old step as SwapGykPointer, for gym slots.
    /// </summary>
    internal static NativeInterop.gym* SwapGymPointer(NativeInterop.gym** _Val, NativeInterop.gym** _New_val) {
        var _Old = *(long*) ((byte*) _Val + (nint) 0 * 8);
        
        *(long*) ((byte*) _Val + (nint) 0 * 8) = *(long*) ((byte*) _New_val + (nint) 0 * 8);
        
        return (NativeInterop.gym*) _Old;
    }
    
    internal static void NoOpGym(NativeInterop.gym** _Obj) {
    }
    
    internal static nt.FieldType* CastToFieldTypeGxd(NativeInterop.gxd* _Val) {
        return (nt.FieldType*) _Val;
    }
    
    /// <summary>
    /// Same replace-and-return-old step as SwapGykPointer, for gyo slots.
    /// </summary>
    internal static NativeInterop.gyo* SwapGyoPointer(NativeInterop.gyo** _Val, NativeInterop.gyo** _New_val) {
        var _Old = *(long*) ((byte*) _Val + (nint) 0 * 8);
        
        *(long*) ((byte*) _Val + (nint) 0 * 8) = *(long*) ((byte*) _New_val + (nint) 0 * 8);
        
        return (NativeInterop.gyo*) _Old;
    }
    
    internal static void NoOpGyo(NativeInterop.gyo** _Obj) {
    }
    
    internal static NativeInterop.FwjValue* ReturnPointerFwjB(NativeInterop.FwjValue* _Arg) {
        return _Arg;
    }
    
    internal static NativeInterop.gyy* ReturnPointerGyy(NativeInterop.gyy* _Arg) {
        return _Arg;
    }
    
    /// <summary>
    /// Frees self as a 16-byte block through delete only when _Dealloc is true. With false the call
    /// does nothing, and the storage stays with the caller.
    /// </summary>
    internal static void DeallocateGzrIfNeeded(NativeInterop.gzr* self, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool _Dealloc) {
        if (_Dealloc) {
            delete(((void*) self), 16UL);
        }
    }
    
    /// <summary>
    /// Same conditional 16-byte release as DeallocateGzrIfNeeded, for gzq.
    /// </summary>
    internal static void DeallocateGzqIfNeeded(NativeInterop.gzq* self, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool _Dealloc) {
        if (_Dealloc) {
            delete(((void*) self), 16UL);
        }
    }
    
    /// <summary>
    /// Same conditional 16-byte release as DeallocateGzrIfNeeded, for gzp.
    /// </summary>
    internal static void DeallocateGzpIfNeeded(NativeInterop.gzp* self, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool _Dealloc) {
        if (_Dealloc) {
            delete(((void*) self), 16UL);
        }
    }
    
    /// <summary>
    /// Same-address cast from the 24-byte block to the FwlAllocator view.
    /// </summary>
    internal static NativeInterop.FwlAllocator* CastToFwlFromFwk(NativeInterop.NativeBlock24Bytes69* self) {
        return ((NativeInterop.FwlAllocator*) self);
    }
    
    /// <summary>
    /// Releases _Count gyk nodes by recomputing the size as _Count × 104, so 3 nodes pass 312 bytes
    /// to bctc. The count must match the allocation's count, or the sizes disagree.
    /// </summary>
    internal static void DeallocateGyqRange(NativeInterop.gyq* _Al, NativeInterop.gyk* _Ptr, ulong _Count) {
        bctc(((void*) _Ptr), _Count * 104UL);
    }
    
    internal static NativeInterop.gyy* CastToGyyFromGyd(NativeInterop.gyd* self) {
        return ((NativeInterop.gyy*) self);
    }
    
    /// <summary>
    /// Same size rule as DeallocateGyqRange, for gym nodes.
    /// </summary>
    internal static void DeallocateGyrRange(NativeInterop.gyr* _Al, NativeInterop.gym* _Ptr, ulong _Count) {
        bctc(((void*) _Ptr), _Count * 104UL);
    }
    
    internal static NativeInterop.gyy* CastToGyyFromGyg(NativeInterop.gyg* self) {
        return ((NativeInterop.gyy*) self);
    }
    
    /// <summary>
    /// Same size rule as DeallocateGyqRange, for gyo nodes.
    /// </summary>
    internal static void DeallocateGysRange(NativeInterop.gys* _Al, NativeInterop.gyo* _Ptr, ulong _Count) {
        bctc(((void*) _Ptr), _Count * 104UL);
    }
    
    internal static NativeInterop.gyy* CastToGyyFromGyj(NativeInterop.gyj* self) {
        return ((NativeInterop.gyy*) self);
    }
    
    /// <summary>
    /// Orders two FieldType values by the int in their first 4 bytes; the comparer argument is not
    /// read. It is a strict less-than. Equal ints are each not less than the other, so they count
    /// as equivalent. For example, 3 vs 5 gives true, 5 vs 3 gives false, and 4 vs 4 gives false.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool IsLessFieldType(NativeInterop.gyy* comparer, nt.FieldType* _Left, nt.FieldType* _Right) {
        return *(int*) ((byte*) _Left + (nint) 0 * 4) < *(int*) ((byte*) _Right + (nint) 0 * 4);
    }
    
    /// <summary>
    /// Empty body; no element from first to last is touched.
    /// </summary>
    internal static void NoOpFwi(NativeInterop.FwiRef* self, NativeInterop.FwjValue* first, NativeInterop.FwjValue* last) {
    }
    
    /// <summary>
    /// Returns raw storage for _Count 72-byte elements without constructing them.
    /// </summary>
    internal static NativeInterop.FwjValue* AllocateFwjArray(NativeInterop.FwlAllocator* allocator, ulong _Count) {
        // Sends counts whose byte size would wrap past 64 bits to bcec. The bound equals the value
        // returned by MaxCountFwi and MaxCountFwl.
        if (_Count > 256204778801521550UL) {
            bcec();
        }
        
        // Within the bound the product stays below 2^64; at the bound it is 18446744073709551600.
        // For 10 elements the size is 720 bytes.
        var _Size = _Count * 72UL;
        void* _Vp;
        // A zero count yields a null pointer instead of an allocation, so the result must not be
        // dereferenced when _Count is 0.
        if (_Size == 0) {
            _Vp = ((void*) 0L);
        }
        else if (_Size >= 4096) {
            _Vp = bcwt(_Size);
        }
        else {
            _Vp = @new(_Size);
        }
        
        return (NativeInterop.FwjValue*) _Vp;
    }
    
    internal static NativeInterop.gzb* ReturnPointerGzb(NativeInterop.gzb* self) {
        return self;
    }
    
    internal static NativeInterop.gyz* ReturnPointerGyz(NativeInterop.gyz* self) {
        return self;
    }
    
    internal static NativeInterop.fwm* ReturnPointerFwm(NativeInterop.fwm* self) {
        return self;
    }
    
    internal static NativeInterop.FwjValue* ReturnPointerFwjC(NativeInterop.FwjValue* _Val) {
        return _Val;
    }
    
    internal static NativeInterop.gxh* ReturnPointerGxhC(NativeInterop.gxh* _Val) {
        return _Val;
    }
    
    internal static NativeInterop.gxf* ReturnPointerGxfC(NativeInterop.gxf* _Val) {
        return _Val;
    }
    
    internal static NativeInterop.gxd* ReturnPointerGxdC(NativeInterop.gxd* _Val) {
        return _Val;
    }
    
    internal static NativeInterop.gxh* ReturnPointerGxhD(NativeInterop.gxh* _Arg) {
        return _Arg;
    }
    
    internal static NativeInterop.gxf* ReturnPointerGxfD(NativeInterop.gxf* _Arg) {
        return _Arg;
    }
    
    internal static NativeInterop.gxd* ReturnPointerGxdD(NativeInterop.gxd* _Arg) {
        return _Arg;
    }
    
    internal static void AssignGykPointer(NativeInterop.gyk** _Obj, NativeInterop.gyk** source) {
        *(long*) ((byte*) _Obj + (nint) 0 * 8) = *(long*) ((byte*) source + (nint) 0 * 8);
    }
    
    internal static void AssignGymPointer(NativeInterop.gym** _Obj, NativeInterop.gym** source) {
        *(long*) ((byte*) _Obj + (nint) 0 * 8) = *(long*) ((byte*) source + (nint) 0 * 8);
    }
    
    internal static void AssignGyoPointer(NativeInterop.gyo** _Obj, NativeInterop.gyo** source) {
        *(long*) ((byte*) _Obj + (nint) 0 * 8) = *(long*) ((byte*) source + (nint) 0 * 8);
    }
    
    internal static nt.FieldType* CastToFieldTypeGxdB(NativeInterop.gxd* _Val) {
        return (nt.FieldType*) _Val;
    }
    
    internal static nt.FieldType* CastToFieldTypeGxfB(NativeInterop.gxf* _Val) {
        return (nt.FieldType*) _Val;
    }
    
    internal static nt.FieldType* CastToFieldTypeGxhB(NativeInterop.gxh* _Val) {
        return (nt.FieldType*) _Val;
    }
    
    internal static NativeInterop.gyy* CastToGyyFromGzi(NativeInterop.NativeBlock16Bytes108* self) {
        return ((NativeInterop.gyy*) self);
    }
    
    /// <summary>
    /// Same scheme as AllocateFwjArray, but for 104-byte gyk nodes.
    /// </summary>
    internal static NativeInterop.gyk* AllocateGykArray(NativeInterop.gyq* allocator, ulong _Count) {
        // This is the largest count whose product with 104 fits in 64 bits: 177372539170284150 ×
        // 104 = 18446744073709551600. It matches MaxCountGyq and the other MaxCount methods for
        // these node families.
        if (_Count > 177372539170284150UL) {
            bcec();
        }
        
        var _Size = _Count * 104UL;
        void* _Vp;
        // Zero nodes give a null pointer. DeallocateGyqArray with count 0 then passes 0 bytes to
        // bctc.
        if (_Size == 0) {
            _Vp = ((void*) 0L);
        }
        else if (_Size >= 4096) {
            _Vp = bcwt(_Size);
        }
        else {
            _Vp = @new(_Size);
        }
        
        return (NativeInterop.gyk*) _Vp;
    }
    
    /// <summary>
    /// Counterpart of AllocateGykArray that passes _Count × 104 bytes to bctc. For example, 40
    /// nodes give 4160 bytes, so the count must equal the allocated one.
    /// </summary>
    internal static void DeallocateGyqArray(NativeInterop.gyq* allocator, NativeInterop.gyk* _Ptr, ulong _Count) {
        bctc(((void*) _Ptr), _Count * 104UL);
    }
    
    internal static NativeInterop.gyq* ReturnPointerGyq(NativeInterop.gyq* self) {
        return self;
    }
    
    internal static NativeInterop.gyy* CastToGyyFromGzj(NativeInterop.NativeBlock16Bytes106* self) {
        return ((NativeInterop.gyy*) self);
    }
    
    /// <summary>
    /// Same allocation scheme and limit as AllocateGykArray, for gym nodes with the gyr allocator
    /// view.
    /// </summary>
    internal static NativeInterop.gym* AllocateGymArray(NativeInterop.gyr* allocator, ulong _Count) {
        if (_Count > 177372539170284150UL) {
            bcec();
        }
        
        var _Size = _Count * 104UL;
        void* _Vp;
        if (_Size == 0) {
            _Vp = ((void*) 0L);
        }
        else if (_Size >= 4096) {
            _Vp = bcwt(_Size);
        }
        else {
            _Vp = @new(_Size);
        }
        
        return (NativeInterop.gym*) _Vp;
    }
    
    /// <summary>
    /// Counterpart of AllocateGymArray, with the same _Count × 104 size rule.
    /// </summary>
    internal static void DeallocateGyrArray(NativeInterop.gyr* allocator, NativeInterop.gym* _Ptr, ulong _Count) {
        bctc(((void*) _Ptr), _Count * 104UL);
    }
    
    internal static NativeInterop.gyr* ReturnPointerGyr(NativeInterop.gyr* self) {
        return self;
    }
    
    internal static NativeInterop.gyy* CastToGyyFromGzk(NativeInterop.NativeBlock16Bytes107* self) {
        return ((NativeInterop.gyy*) self);
    }
    
    /// <summary>
    /// Same allocation scheme and limit as AllocateGykArray, for gyo nodes with the gys allocator
    /// view.
    /// </summary>
    internal static NativeInterop.gyo* AllocateGyoArray(NativeInterop.gys* allocator, ulong _Count) {
        if (_Count > 177372539170284150UL) {
            bcec();
        }
        
        var _Size = _Count * 104UL;
        void* _Vp;
        if (_Size == 0) {
            _Vp = ((void*) 0L);
        }
        else if (_Size >= 4096) {
            _Vp = bcwt(_Size);
        }
        else {
            _Vp = @new(_Size);
        }
        
        return (NativeInterop.gyo*) _Vp;
    }
    
    /// <summary>
    /// Counterpart of AllocateGyoArray, with the same _Count × 104 size rule.
    /// </summary>
    internal static void DeallocateGysArray(NativeInterop.gys* allocator, NativeInterop.gyo* _Ptr, ulong _Count) {
        bctc(((void*) _Ptr), _Count * 104UL);
    }
    
    internal static NativeInterop.gys* ReturnPointerGys(NativeInterop.gys* self) {
        return self;
    }
    
    /// <summary>
    /// Copies the pointer from source into *_Obj. Source keeps its value, and nothing is returned.
    /// </summary>
    internal static void AssignGykPointerB(NativeInterop.gyk** _Obj, NativeInterop.gyk** source) {
        *(long*) ((byte*) _Obj + (nint) 0 * 8) = *(long*) ((byte*) source + (nint) 0 * 8);
    }
    
    internal static void AssignGymPointerB(NativeInterop.gym** _Obj, NativeInterop.gym** source) {
        *(long*) ((byte*) _Obj + (nint) 0 * 8) = *(long*) ((byte*) source + (nint) 0 * 8);
    }
    
    internal static void AssignGyoPointerB(NativeInterop.gyo** _Obj, NativeInterop.gyo** source) {
        *(long*) ((byte*) _Obj + (nint) 0 * 8) = *(long*) ((byte*) source + (nint) 0 * 8);
    }
    
    /// <summary>
    /// Identity helpers for pointer-to-pointer slots; the address passes through unchanged.
    /// </summary>
    internal static NativeInterop.gyk** ReturnGykPointerPointer(NativeInterop.gyk** _Val) {
        return _Val;
    }
    
    internal static NativeInterop.gyk** ReturnGykPointerPointerB(NativeInterop.gyk** _Arg) {
        return _Arg;
    }
    
    /// <summary>
    /// Copies the pointer from source into the slot at _Location and returns _Location so the call
    /// can be chained. Source is not modified.
    /// </summary>
    internal static NativeInterop.gyk** AssignGykLocation(NativeInterop.gyk** _Location, NativeInterop.gyk** source) {
        *(long*) ((byte*) _Location + (nint) 0 * 8) = *(long*) ((byte*) source + (nint) 0 * 8);
        
        return _Location;
    }
    
    internal static NativeInterop.gym** ReturnGymPointerPointer(NativeInterop.gym** _Val) {
        return _Val;
    }
    
    internal static NativeInterop.gym** ReturnGymPointerPointerB(NativeInterop.gym** _Arg) {
        return _Arg;
    }
    
    /// <summary>
    /// Same copy-and-return-slot step as AssignGykLocation, for gym slots.
    /// </summary>
    internal static NativeInterop.gym** AssignGymLocation(NativeInterop.gym** _Location, NativeInterop.gym** source) {
        *(long*) ((byte*) _Location + (nint) 0 * 8) = *(long*) ((byte*) source + (nint) 0 * 8);
        
        return _Location;
    }
    
    internal static NativeInterop.gyo** ReturnGyoPointerPointer(NativeInterop.gyo** _Val) {
        return _Val;
    }
    
    internal static NativeInterop.gyo** ReturnGyoPointerPointerB(NativeInterop.gyo** _Arg) {
        return _Arg;
    }
    
    /// <summary>
    /// Same copy-and-return-slot step as AssignGykLocation, for gyo slots.
    /// </summary>
    internal static NativeInterop.gyo** AssignGyoLocation(NativeInterop.gyo** _Location, NativeInterop.gyo** source) {
        *(long*) ((byte*) _Location + (nint) 0 * 8) = *(long*) ((byte*) source + (nint) 0 * 8);
        
        return _Location;
    }
    
    /// <summary>
    /// Same replace-and-return-old step as SwapGyoPointer, but the new value comes through a void**
    /// slot. The 8 bytes are copied as they are and then treated as a gyo pointer.
    /// </summary>
    internal static NativeInterop.gyo* SwapGyoWithVoid(NativeInterop.gyo** _Val, void** _New_val) {
        var _Old = *(long*) ((byte*) _Val + (nint) 0 * 8);
        
        *(long*) ((byte*) _Val + (nint) 0 * 8) = *(long*) ((byte*) _New_val + (nint) 0 * 8);
        
        return (NativeInterop.gyo*) _Old;
    }
    
    /// <summary>
    /// void** form of SwapGymPointer: *_Val takes the new pointer, and the old one is returned.
    /// </summary>
    internal static NativeInterop.gym* SwapGymWithVoid(NativeInterop.gym** _Val, void** _New_val) {
        var _Old = *(long*) ((byte*) _Val + (nint) 0 * 8);
        
        *(long*) ((byte*) _Val + (nint) 0 * 8) = *(long*) ((byte*) _New_val + (nint) 0 * 8);
        
        return (NativeInterop.gym*) _Old;
    }
    
    /// <summary>
    /// void** form of SwapGykPointer: *_Val takes the new pointer, and the old one is returned.
    /// </summary>
    internal static NativeInterop.gyk* SwapGykWithVoid(NativeInterop.gyk** _Val, void** _New_val) {
        var _Old = *(long*) ((byte*) _Val + (nint) 0 * 8);
        
        *(long*) ((byte*) _Val + (nint) 0 * 8) = *(long*) ((byte*) _New_val + (nint) 0 * 8);
        
        return (NativeInterop.gyk*) _Old;
    }
    
    internal static NativeInterop.FwtRef* ReturnPointerFwtB(NativeInterop.FwtRef* _Arg) {
        return _Arg;
    }
    
    /// <summary>
    /// Fixed limit, independent of self. It equals the count bound in AllocateGykArray,
    /// AllocateGymArray and AllocateGyoArray.
    /// </summary>
    internal static ulong MaxCountGyd(NativeInterop.gyd* self) {
        return 177372539170284150UL;
    }
    
    internal static ulong MaxCountGyg(NativeInterop.gyg* self) {
        return 177372539170284150UL;
    }
    
    internal static ulong MaxCountGyj(NativeInterop.gyj* self) {
        return 177372539170284150UL;
    }
    
    internal static NativeInterop.gyk** ReturnGykPointerPointerC(NativeInterop.gyk** _Arg) {
        return _Arg;
    }
    
    internal static NativeInterop.gyk** AssignGykLocationB(NativeInterop.gyk** _Location, NativeInterop.gyk** source) {
        *(long*) ((byte*) _Location + (nint) 0 * 8) = *(long*) ((byte*) source + (nint) 0 * 8);
        
        return _Location;
    }
    
    internal static NativeInterop.gym** ReturnGymPointerPointerC(NativeInterop.gym** _Arg) {
        return _Arg;
    }
    
    internal static NativeInterop.gym** AssignGymLocationB(NativeInterop.gym** _Location, NativeInterop.gym** source) {
        *(long*) ((byte*) _Location + (nint) 0 * 8) = *(long*) ((byte*) source + (nint) 0 * 8);
        
        return _Location;
    }
    
    internal static NativeInterop.gyo** ReturnGyoPointerPointerC(NativeInterop.gyo** _Arg) {
        return _Arg;
    }
    
    internal static NativeInterop.gyo** AssignGyoLocationB(NativeInterop.gyo** _Location, NativeInterop.gyo** source) {
        *(long*) ((byte*) _Location + (nint) 0 * 8) = *(long*) ((byte*) source + (nint) 0 * 8);
        
        return _Location;
    }
    
    /// <summary>
    /// Allocator-side copy of the same 104-byte count limit; the allocator argument is not read.
    /// </summary>
    internal static ulong MaxCountGyq(NativeInterop.gyq* allocator) {
        return 177372539170284150UL;
    }
    
    /// <summary>
    /// Same-address cast to the allocator view that AllocateGykArray takes.
    /// </summary>
    internal static NativeInterop.gyq* CastToGyqFromGyd(NativeInterop.gyd* self) {
        return ((NativeInterop.gyq*) self);
    }
    
    internal static ulong MaxCountGyr(NativeInterop.gyr* allocator) {
        return 177372539170284150UL;
    }
    
    /// <summary>
    /// Same-address cast to the allocator view that AllocateGymArray takes.
    /// </summary>
    internal static NativeInterop.gyr* CastToGyrFromGyg(NativeInterop.gyg* self) {
        return ((NativeInterop.gyr*) self);
    }
    
    internal static ulong MaxCountGys(NativeInterop.gys* allocator) {
        return 177372539170284150UL;
    }
    
    /// <summary>
    /// Same-address cast to the allocator view that AllocateGyoArray takes.
    /// </summary>
    internal static NativeInterop.gys* CastToGysFromGyj(NativeInterop.gyj* self) {
        return ((NativeInterop.gys*) self);
    }
    
    internal static NativeInterop.gyq* CastToGyqFromGzm2(NativeInterop.NativeBlock16Bytes13* self) {
        return ((NativeInterop.gyq*) self);
    }
    
    internal static NativeInterop.gyr* CastToGyrFromGzn2(NativeInterop.NativeBlock16Bytes11* self) {
        return ((NativeInterop.gyr*) self);
    }
    
    internal static NativeInterop.gys* CastToGysFromGzo2(NativeInterop.NativeBlock16Bytes12* self) {
        return ((NativeInterop.gys*) self);
    }
    
    /// <summary>
    /// Placement form: returns _Where unchanged and allocates nothing, so the caller supplies and
    /// owns the storage. Size is ignored, and tag only selects among the same-named overloads.
    /// </summary>
    internal static void* PlacementNew(ulong size, void* _Where, ae.__clr_placement_new_t tag) {
        return _Where;
    }
    
    /// <summary>
    /// Sets the tokenizer's first byte from an optional first argument and returns the tokenizer.
    /// </summary>
    internal static nt.CFts5Tokenizer* ParseTokenizerArgs(nt.CFts5Tokenizer* tokenizer, sbyte** arg, int arg_size) {
        *(sbyte*) ((byte*) tokenizer + (nint) 0 * 1) = 0;
        // The byte is cleared before this check, so with no arguments the flag stays 0.
        if (arg_size > 0) {
            int enabled;
            // Only arg[0] is parsed, by strtol in base 10 with no end pointer, so trailing text is
            // ignored. "0" and "abc" give 0, while "1", "-2" and "12x" give nonzero. Any later
            // arguments are not read.
            if (strtol(*(sbyte**) ((byte*) arg + (nint) 0 * 8), ((sbyte**) 0L), 10) == 0) {
                enabled = 0;
            }
            else {
                enabled = 1;
            }
            
            // The stored flag is exactly 0 or 1, never the parsed number itself; "7" stores 1.
            var flag = enabled;
            *(sbyte*) ((byte*) tokenizer + (nint) 0 * 1) = ((sbyte) flag);
        }
        
        return tokenizer;
    }
    
    /// <summary>
    /// The byte is widened to int first, so values 128 to 255 reach tolower as non-negative
    /// numbers. The lambda argument is not read.
    /// </summary>
    internal static int ToLowerKp(nt.kp.__l23.hau* lambda, byte c) {
        return tolower(((int) c));
    }
    
    /// <summary>
    /// Same conversion as ToLowerKp; the lambda argument is unused.
    /// </summary>
    internal static int ToLowerKx(nt.kx.__l20.hav* lambda, byte c) {
        return tolower(((int) c));
    }
    
    /// <summary>
    /// Assigns one character to a TokenCategory using the C character tests. The tests run in a
    /// fixed order, so each character gets exactly one category.
    /// </summary>
    internal static nt.TokenCategory ClassifyToken(sbyte c) {
        nt.TokenCategory category;
        // Digits come first, so '7' is Digit.
        if (isdigit(((int) c)) != 0) {
            category = nt.TokenCategory.Digit;
        }
        else if (isspace(((int) c)) != 0) {
            category = nt.TokenCategory.Whitespace;
        }
        else if (isalpha(((int) c)) != 0) {
            category = nt.TokenCategory.Letter;
        }
        else {
            nt.TokenCategory otherCategory;
            // Whatever remains and is not a control character, such as ',' or '#', is Punctuation.
            // The rest, such as '\0' or 127, is Control.
            if (iscntrl(((int) c)) == 0) {
                otherCategory = nt.TokenCategory.Punctuation;
            }
            else {
                otherCategory = nt.TokenCategory.Control;
            }
            
            category = otherCategory;
        }
        
        return category;
    }
    
    /// <summary>
    /// Same widened-byte tolower call as ToLowerKp.
    /// </summary>
    internal static int ToLowerJl(nt.jl.__l8.haw* lambda, byte c) {
        return tolower(((int) c));
    }
    
    /// <summary>
    /// Stores the container pointer as the iterator's only state and returns self.
    /// </summary>
    internal static NativeInterop.hat* InitIteratorContainer(NativeInterop.hat* self, NativeInterop.Element2* _Cont) {
        *(long*) ((byte*) self + (nint) 0 * 8) = (long) _Cont;
        
        return self;
    }
    
    /// <summary>
    /// The iterator holds only a container pointer, with no position to move. _Off is not read,
    /// whether it is 0, positive or negative, and the same iterator comes back.
    /// </summary>
    internal static NativeInterop.hat* OffsetIterator(NativeInterop.hat* _It, long _Off) {
        return _It;
    }
    
    internal static NativeInterop.hat* ReturnIteratorArg(NativeInterop.hat* _Arg) {
        return _Arg;
    }
    
    internal static NativeInterop.hat* InitIteratorContainerB(NativeInterop.hat* self, NativeInterop.Element2* _Cont) {
        *(long*) ((byte*) self + (nint) 0 * 8) = (long) _Cont;
        
        return self;
    }
    
    internal static NativeInterop.hat* ReturnIteratorArgB(NativeInterop.hat* _Arg) {
        return _Arg;
    }
    
    internal static NativeInterop.hat* ReturnIteratorPointer(NativeInterop.hat* self) {
        return self;
    }
    
    internal static NativeInterop.hat* ReturnIteratorPointerB(NativeInterop.hat* self) {
        return self;
    }
    
    /// <summary>
    /// Writing through the iterator passes the stored container address and the byte at _Val to
    /// bfhu. Self is returned so further writes use the same iterator.
    /// </summary>
    internal static NativeInterop.hat* ApplyIteratorByte(NativeInterop.hat* self, sbyte* _Val) {
        bfhu(*(long*) ((byte*) self + (nint) 0 * 8), *(sbyte*) ((byte*) _Val + (nint) 0 * 1));
        
        return self;
    }
    
    internal static void* PlacementNew(ulong size, void* _Where, dt.__clr_placement_new_t tag) {
        return _Where;
    }
    
    /// <summary>
    /// Releases by calling cchz on self viewed as hbo, at the same address.
    /// </summary>
    internal static void ReleaseDelParamNode(NativeInterop.OpaqueBlock63* self) {
        cchz(((NativeInterop.hbo*) self));
    }
    
    internal static nt.CDbDelParam* ReturnCDbDelParam(nt.CDbDelParam* _Val) {
        return _Val;
    }
    
    internal static NativeInterop.OpaqueBlock63* ReturnHbmArg(NativeInterop.OpaqueBlock63* _Arg) {
        return _Arg;
    }
    
    /// <summary>
    /// Empty body; calling it changes nothing.
    /// </summary>
    internal static void NoOpIDbDelParam(nt.IDbDelParam* self) {
    }
    
    internal static NativeInterop.hbu* CastToHbu(NativeInterop.hbs* self) {
        return ((NativeInterop.hbu*) self);
    }
    
    /// <summary>
    /// Swaps two slots through a temporary. The left value is saved before being overwritten and
    /// then written into the right slot, so A,B becomes B,A. Only the pointers move; the objects
    /// stay where they are.
    /// </summary>
    internal static void SwapCDbDelParam(nt.CDbDelParam** _Left, nt.CDbDelParam** _Right) {
        var _Tmp = *(long*) ((byte*) _Left + (nint) 0 * 8);
        
        *(long*) ((byte*) _Left + (nint) 0 * 8) = *(long*) ((byte*) _Right + (nint) 0 * 8);
        
        *(long*) ((byte*) _Right + (nint) 0 * 8) = _Tmp;
    }
    
    internal static void NoOpRangeHbu(NativeInterop.OpaqueBlock12* _First, NativeInterop.OpaqueBlock12* _Last, NativeInterop.hbu* _Al) {
    }
    
    internal static NativeInterop.hbu* CastToHbuFromHbt(NativeInterop.NativeBlock24Bytes71* self) {
        return ((NativeInterop.hbu*) self);
    }
    
    /// <summary>
    /// Frees _Count 8-byte entries through bctc; for example, 5 entries pass 40 bytes.
    /// </summary>
    internal static void DeallocateHbuRange(NativeInterop.hbu* allocator, NativeInterop.OpaqueBlock12* _Ptr, ulong _Count) {
        bctc(((void*) _Ptr), _Count * 8UL);
    }
    
    internal static NativeInterop.hbu* ReturnHbuPointer(NativeInterop.hbu* self) {
        return self;
    }
    
    internal static NativeInterop.FvqAllocator* ReturnFvqPointer(NativeInterop.FvqAllocator* self) {
        return self;
    }
    
    internal static nt.CDbDelParam** ReturnCDbDelParamPointer(nt.CDbDelParam** _Arg) {
        return _Arg;
    }
    
    /// <summary>
    /// Same pass-through placement overload; only the tag type differs.
    /// </summary>
    internal static void* PlacementNew(ulong size, void* _Where, ga.__clr_placement_new_t tag) {
        return _Where;
    }
    
    internal static void ReleaseDbFtsDelParamNode(NativeInterop.OpaqueBlock85* self) {
        cclj(((NativeInterop.hby*) self));
    }
    
    internal static nt.DbFtsDelParam* ReturnDbFtsDelParam(nt.DbFtsDelParam* _Val) {
        return _Val;
    }
    
    internal static NativeInterop.OpaqueBlock85* ReturnHbwArg(NativeInterop.OpaqueBlock85* _Arg) {
        return _Arg;
    }
    
    internal static void NoOpIDbFtsDelParam(nt.IDbFtsDelParam* self) {
    }
    
    /// <summary>
    /// Same three-step exchange as SwapCDbDelParam, for DbFtsDelParam slots.
    /// </summary>
    internal static void SwapDbFtsDelParam(nt.DbFtsDelParam** _Left, nt.DbFtsDelParam** _Right) {
        var _Tmp = *(long*) ((byte*) _Left + (nint) 0 * 8);
        
        *(long*) ((byte*) _Left + (nint) 0 * 8) = *(long*) ((byte*) _Right + (nint) 0 * 8);
        
        *(long*) ((byte*) _Right + (nint) 0 * 8) = _Tmp;
    }
    
    internal static nt.DbFtsDelParam** ReturnDbFtsDelParamPointer(nt.DbFtsDelParam** _Arg) {
        return _Arg;
    }
    
    internal static void* PlacementNew(ulong size, void* _Where, el.__clr_placement_new_t tag) {
        return _Where;
    }
    
    /// <summary>
    /// Releases through ccng on self viewed as hce.
    /// </summary>
    internal static void ReleaseDbFtsInsertParamNode(NativeInterop.OpaqueBlock86* self) {
        ccng(((NativeInterop.hce*) self));
    }
    
    internal static nt.DbFtsInsertParam* ReturnDbFtsInsertParam(nt.DbFtsInsertParam* _Val) {
        return _Val;
    }
    
    internal static NativeInterop.OpaqueBlock86* ReturnHccArg(NativeInterop.OpaqueBlock86* _Arg) {
        return _Arg;
    }
    
    internal static void NoOpIDbFtsInsertParam(nt.IDbFtsInsertParam* self) {
    }
    
    /// <summary>
    /// Same three-step exchange as SwapCDbDelParam, for DbFtsInsertParam slots.
    /// </summary>
    internal static void SwapDbFtsInsertParam(nt.DbFtsInsertParam** _Left, nt.DbFtsInsertParam** _Right) {
        var _Tmp = *(long*) ((byte*) _Left + (nint) 0 * 8);
        
        *(long*) ((byte*) _Left + (nint) 0 * 8) = *(long*) ((byte*) _Right + (nint) 0 * 8);
        
        *(long*) ((byte*) _Right + (nint) 0 * 8) = _Tmp;
    }
    
    internal static nt.DbFtsInsertParam** ReturnDbFtsInsertParamPointer(nt.DbFtsInsertParam** _Arg) {
        return _Arg;
    }
    
    internal static void* PlacementNew(ulong size, void* _Where, bg.__clr_placement_new_t tag) {
        return _Where;
    }
    
    internal static void NoOpIDbQueryParam(nt.IDbQueryParam* self) {
    }
    
    internal static void ReleaseDbQueryParamNode(NativeInterop.OpaqueBlock64* self) {
        ccpu(((NativeInterop.hcm*) self));
    }
    
    internal static nt.CDbQueryParam* ReturnCDbQueryParam(nt.CDbQueryParam* _Val) {
        return _Val;
    }
    
    internal static NativeInterop.OpaqueBlock64* ReturnHckArg(NativeInterop.OpaqueBlock64* _Arg) {
        return _Arg;
    }
    
    /// <summary>
    /// Reads the uint at value and passes it with a constant 1 to ccol. Here ccol's return value is
    /// dropped, while SetCDbQueryParamLocation returns it.
    /// </summary>
    internal static void SetCDbQueryParamCount(nt.CDbQueryParam* _Obj, uint* value) {
        ccol(_Obj, *(uint*) ((byte*) value + (nint) 0 * 4), 1);
    }
    
    /// <summary>
    /// Same ccol call as SetCDbQueryParamCount, but the pointer ccol returns is handed back to the
    /// caller.
    /// </summary>
    internal static nt.CDbQueryParam* SetCDbQueryParamLocation(nt.CDbQueryParam* _Location, uint* value) {
        return ccol(_Location, *(uint*) ((byte*) value + (nint) 0 * 4), 1);
    }
    
    internal static void SwapCDbQueryParam(nt.CDbQueryParam** _Left, nt.CDbQueryParam** _Right) {
        var _Tmp = *(long*) ((byte*) _Left + (nint) 0 * 8);
        
        *(long*) ((byte*) _Left + (nint) 0 * 8) = *(long*) ((byte*) _Right + (nint) 0 * 8);
        
        *(long*) ((byte*) _Right + (nint) 0 * 8) = _Tmp;
    }
    
    internal static nt.CDbQueryParam** ReturnCDbQueryParamPointer(nt.CDbQueryParam** _Arg) {
        return _Arg;
    }
    
    internal static void* PlacementNew(ulong size, void* _Where, fw.__clr_placement_new_t tag) {
        return _Where;
    }
    
    internal static void NoOpIDbSearchParam(nt.IDbSearchParam* self) {
    }
    
    internal static void ReleaseDbSearchParamNode(NativeInterop.OpaqueBlock65* self) {
        ccsc(((NativeInterop.hct*) self));
    }
    
    internal static nt.CDbSearchParam* ReturnCDbSearchParam(nt.CDbSearchParam* _Val) {
        return _Val;
    }
    
    internal static NativeInterop.OpaqueBlock65* ReturnHcrArg(NativeInterop.OpaqueBlock65* _Arg) {
        return _Arg;
    }
    
    /// <summary>
    /// Reads the uint at value and passes it with a constant 1 to ccqp, discarding the result.
    /// </summary>
    internal static void SetCDbSearchParamCount(nt.CDbSearchParam* _Obj, uint* value) {
        ccqp(_Obj, *(uint*) ((byte*) value + (nint) 0 * 4), 1);
    }
    
    /// <summary>
    /// Same ccqp call as SetCDbSearchParamCount, returning ccqp's pointer.
    /// </summary>
    internal static nt.CDbSearchParam* SetCDbSearchParamLocation(nt.CDbSearchParam* _Location, uint* value) {
        return ccqp(_Location, *(uint*) ((byte*) value + (nint) 0 * 4), 1);
    }
    
    internal static void SwapCDbSearchParam(nt.CDbSearchParam** _Left, nt.CDbSearchParam** _Right) {
        var _Tmp = *(long*) ((byte*) _Left + (nint) 0 * 8);
        
        *(long*) ((byte*) _Left + (nint) 0 * 8) = *(long*) ((byte*) _Right + (nint) 0 * 8);
        
        *(long*) ((byte*) _Right + (nint) 0 * 8) = _Tmp;
    }
    
    internal static nt.CDbSearchParam** ReturnCDbSearchParamPointer(nt.CDbSearchParam** _Arg) {
        return _Arg;
    }
    
    internal static void* PlacementNew(ulong size, void* _Where, gc.__clr_placement_new_t tag) {
        return _Where;
    }
    
    /// <summary>
    /// Releases through cctq on self viewed as hcy.
    /// </summary>
    internal static void ReleaseDbUpdateParamNode(NativeInterop.OpaqueBlock66* self) {
        cctq(((NativeInterop.hcy*) self));
    }
    
    internal static nt.CDbUpdateParam* ReturnCDbUpdateParam(nt.CDbUpdateParam* _Val) {
        return _Val;
    }
    
    internal static NativeInterop.OpaqueBlock66* ReturnHcwArg(NativeInterop.OpaqueBlock66* _Arg) {
        return _Arg;
    }
    
    internal static void NoOpIDbUpdateParam(nt.IDbUpdateParam* self) {
    }
    
    internal static void SwapCDbUpdateParam(nt.CDbUpdateParam** _Left, nt.CDbUpdateParam** _Right) {
        var _Tmp = *(long*) ((byte*) _Left + (nint) 0 * 8);
        
        *(long*) ((byte*) _Left + (nint) 0 * 8) = *(long*) ((byte*) _Right + (nint) 0 * 8);
        
        *(long*) ((byte*) _Right + (nint) 0 * 8) = _Tmp;
    }
    
    internal static nt.CDbUpdateParam** ReturnCDbUpdateParamPointer(nt.CDbUpdateParam** _Arg) {
        return _Arg;
    }
    
    internal static void* PlacementNew(ulong size, void* _Where, ei.__clr_placement_new_t tag) {
        return _Where;
    }
    
    /// <summary>
    /// Releases through ccvp on self viewed as hde.
    /// </summary>
    internal static void ReleaseDbUpsertParamNode(NativeInterop.OpaqueBlock67* self) {
        ccvp(((NativeInterop.hde*) self));
    }
    
    internal static nt.CDbUpsertParam* ReturnCDbUpsertParam(nt.CDbUpsertParam* _Val) {
        return _Val;
    }
    
    internal static NativeInterop.OpaqueBlock67* ReturnHdcArg(NativeInterop.OpaqueBlock67* _Arg) {
        return _Arg;
    }
    
    internal static void NoOpIDbUpsertParam(nt.IDbUpsertParam* self) {
    }
    
    internal static void SwapCDbUpsertParam(nt.CDbUpsertParam** _Left, nt.CDbUpsertParam** _Right) {
        var _Tmp = *(long*) ((byte*) _Left + (nint) 0 * 8);
        
        *(long*) ((byte*) _Left + (nint) 0 * 8) = *(long*) ((byte*) _Right + (nint) 0 * 8);
        
        *(long*) ((byte*) _Right + (nint) 0 * 8) = _Tmp;
    }
    
    internal static nt.CDbUpsertParam** ReturnCDbUpsertParamPointer(nt.CDbUpsertParam** _Arg) {
        return _Arg;
    }
    
    internal static void* PlacementNew(ulong size, void* _Where, ds.__clr_placement_new_t tag) {
        return _Where;
    }
    
    /// <summary>
    /// Returns whatever ccys returns, not necessarily result itself.
    /// </summary>
    internal static NativeInterop.BbbValue* ConvertBbbFromBqv(NativeInterop.BqvRef* source, NativeInterop.BbbValue* result) {
        return ccys(source, result);
    }
    
    /// <summary>
    /// Loads the 8-byte pointer stored in the wrapper and returns it as the element address.
    /// </summary>
    internal static NativeInterop.BbbValue* DereferenceEii(NativeInterop.VectorWrapper* _It) {
        return (NativeInterop.BbbValue*) *(long*) ((byte*) _It + (nint) 0 * 8);
    }
    
    /// <summary>
    /// Same single-slot load, yielding a uint pointer.
    /// </summary>
    internal static uint* DereferenceAyb(NativeInterop.UintCursor* _It) {
        return (uint*) *(long*) ((byte*) _It + (nint) 0 * 8);
    }
    
    /// <summary>
    /// Forwards the key and the inserted flag pointer to cczb and returns its result unchanged, so
    /// any flag cczb writes lands in the caller's variable.
    /// </summary>
    internal static NativeInterop.OpaqueBlock12* FindHbsRange(NativeInterop.hbs* self, uint* key, bool* inserted) {
        return cczb(self, key, inserted);
    }
    
    /// <summary>
    /// Copies only the first 8 bytes of source into result and returns result.
    /// </summary>
    internal static NativeInterop.VectorWrapper* CopyBqvToEii(NativeInterop.BqvRef* source, NativeInterop.VectorWrapper* result) {
        *(long*) ((byte*) result + (nint) 0 * 8) = *(long*) ((byte*) source + (nint) 0 * 8);
        
        return result;
    }
    
    /// <summary>
    /// _Where is passed by value, so cczg receives a copy of the position. Result is then returned
    /// as given.
    /// </summary>
    internal static NativeInterop.VectorIterator* BuildEghFromBqv(NativeInterop.BqvRef* source, NativeInterop.VectorIterator* result, NativeInterop.VectorWrapper _Where, NativeInterop.BbbValue* _Val) {
        cczg(source, result, _Where, _Val);
        
        return result;
    }
    
    /// <summary>
    /// Empty body; the range is left as it is.
    /// </summary>
    internal static void NoOpEiiRange(NativeInterop.VectorWrapper* _First, NativeInterop.VectorWrapper* _Last) {
    }
}
