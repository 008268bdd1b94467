internal partial class Module1
{
    /// <summary>
    /// Declared extern with MethodImplOptions.Unmanaged, so the body is native code;
    /// SuppressUnmanagedCodeSecurity skips the runtime's security stack walk on each call. This
    /// overload takes a pointer and a byte size, and the callers in this document pass fixed sizes
    /// of 48, 16 and 352.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    extern internal static unsafe void delete(void* p0, ulong p1);

    /// <summary>
    /// Single-argument native overload with no size; it is not called anywhere in this document.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    extern internal static unsafe void delete(void* p0);

    /// <summary>
    /// Native routine reached through cggo, which discards its result, and through cghd, which
    /// returns it to the caller.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    extern internal static unsafe nt.db_repair.AssembleHandle* cken(nt.db_repair.AssembleHandle* p0);

    /// <summary>
    /// Returns _Arg unchanged; no conversion or copy takes place.
    /// </summary>
    internal static unsafe nt.db_repair.mq.__l2.hva* cfkq(nt.db_repair.mq.__l2.hva* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Copies the pointer value held in *source into *_Obj, so both slots refer to the same hvv
    /// object; *source is left as it was.
    /// </summary>
    internal static unsafe void cfkr(NativeInterop.hvv** _Obj, NativeInterop.hvv** source)
    {
        (*_Obj = *source);
    }

    /// <summary>
    /// Reinterpret cast only: the returned BwpHandle pointer has the same address as self, so both
    /// views share the same bytes.
    /// </summary>
    internal static unsafe NativeInterop.BwpHandle* cfku(NativeInterop.NativeBlock16Bytes119* self)
    {
        return ((NativeInterop.BwpHandle*)self);
    }

    /// <summary>
    /// Returns the same bound that cfkx checks before it multiplies by 104; the allocator argument
    /// is not read.
    /// </summary>
    internal static unsafe ulong cfkw(NativeInterop.hwa* allocator)
    {
        return 177372539170284150UL;
    }

    /// <summary>
    /// Allocates room for _Count elements of 104 bytes each; the allocator argument is never read.
    /// </summary>
    internal static unsafe NativeInterop.hvv* cfkx(NativeInterop.hwa* allocator, ulong _Count)
    {
        // 177372539170284150 × 104 = 18446744073709551600, which still fits in a ulong, while one
        // more element would wrap past 2^64 − 1; bcec is called for any count above that bound
        // before the multiplication runs.
        if (_Count > 177372539170284150UL)
        {
            Module1.bcec();
        }

        // Example: _Count = 3 gives 312 bytes, which takes the @new branch; _Count = 40 gives 4160
        // bytes, which takes the bcwt branch.
        ulong byteCount = _Count * 104UL;
        void* ptr;
        // A zero count allocates nothing and yields null, so callers must accept a null result for
        // an empty request.
        if (byteCount == 0UL)
        {
            ptr = null;
        }
        else if (byteCount >= 4096UL)
        {
            ptr = Module1.bcwt(byteCount);
        }
        else
        {
            ptr = Module1.@new(byteCount);
        }

        return ((NativeInterop.hvv*)ptr);
    }

    /// <summary>
    /// Frees a block from cfkx by passing _Count × 104 bytes to bctc; the size is recomputed from
    /// _Count, so it only matches the allocation when the same _Count is passed.
    /// </summary>
    internal static unsafe void cfky(NativeInterop.hwa* allocator, NativeInterop.hvv* _Ptr, ulong _Count)
    {
        Module1.bctc(((void*)_Ptr), _Count * 104UL);
    }

    internal static unsafe NativeInterop.hwa* cfkz(NativeInterop.hwa* self)
    {
        return self;
    }

    /// <summary>
    /// Views the same address as an hwa pointer; no bytes move.
    /// </summary>
    internal static unsafe NativeInterop.hwa* ctyw(NativeInterop.hvo* self)
    {
        return ((NativeInterop.hwa*)self);
    }

    internal static unsafe NativeInterop.hvv** cflc(NativeInterop.hvv** _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Stores *source into *_Location and returns _Location, so the caller gets back the slot it
    /// just wrote.
    /// </summary>
    internal static unsafe NativeInterop.hvv** cfld(NativeInterop.hvv** _Location, NativeInterop.hvv** source)
    {
        (*_Location = *source);
        return _Location;
    }

    internal static unsafe NativeInterop.hwa* ctyx(NativeInterop.NativeBlock16Bytes22* self)
    {
        return ((NativeInterop.hwa*)self);
    }

    /// <summary>
    /// Placement form: no memory is allocated. size and tag are ignored, and _Where is returned as
    /// is so the object is built in storage the caller already owns.
    /// </summary>
    internal static unsafe void* PlacementNew(ulong size, void* _Where, bs.__clr_placement_new_t tag)
    {
        return (void*)_Where;
    }

    /// <summary>
    /// Matching placement delete for the bs tag; it does nothing, since the placement new above
    /// allocated nothing.
    /// </summary>
    internal static unsafe void delete(void* pointer, void* where, bs.__clr_placement_new_t tag)
    {
    }

    /// <summary>
    /// Passes one address to cfmy twice, once typed as hxp and once as hxt, so cfmy sees both views
    /// starting at offset 0 of self.
    /// </summary>
    internal static unsafe void cfll(NativeInterop.hww* self)
    {
        Module1.cfmy(((NativeInterop.hxp*)self), ((NativeInterop.hxt*)self));
    }

    /// <summary>
    /// Runs cfna on self viewed as hxm and then returns self, so the caller can keep using the
    /// updated object in the same expression.
    /// </summary>
    internal static unsafe NativeInterop.hxk* cfmh(NativeInterop.hxk* self)
    {
        Module1.cfna((((NativeInterop.hxm*)self)));
        return self;
    }

    internal static unsafe NativeInterop.hxl* cfmi(NativeInterop.hxk* self)
    {
        // Reads the 8-byte pointer stored at offset 0 of self and adds 32 to it. Example: a stored
        // value of 1000 yields an hxl pointer to 1032. A null stored pointer yields address 32.
        return ((NativeInterop.hxl*)(*(long*)self + 32L));
    }

    internal static unsafe void cfmm(NativeInterop.hxn* self)
    {
        Module1.cfmy(((NativeInterop.hxp*)self), ((NativeInterop.hxt*)self));
    }

    /// <summary>
    /// Overwrites the first 8 bytes of self with node; list is not read.
    /// </summary>
    internal static unsafe NativeInterop.hxk* cfmq(NativeInterop.hxk* self, NativeInterop.hxo* node, NativeInterop.hxp* list)
    {
        (*((long*)self) = ((long)node));
        return self;
    }

    internal static unsafe nt.db_repair.mr.__l2.hwv* cfms(nt.db_repair.mr.__l2.hwv* _Arg)
    {
        return _Arg;
    }

    internal static unsafe nt.db_repair.na.__l2.hwx* cfmw(nt.db_repair.na.__l2.hwx* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Same computation as cfmi, but for an hxm: the stored pointer plus 32 bytes.
    /// </summary>
    internal static unsafe NativeInterop.hxl* cfnb(NativeInterop.hxm* self)
    {
        return ((NativeInterop.hxl*)(*(long*)self + 32L));
    }

    /// <summary>
    /// Stores _Pnode into the first 8 bytes of self; _Plist is ignored.
    /// </summary>
    internal static unsafe NativeInterop.hxm* cfnc(NativeInterop.hxm* self, NativeInterop.hxo* _Pnode, NativeInterop.hxp* _Plist)
    {
        (*((long*)self) = ((long)_Pnode));
        return self;
    }

    internal static unsafe NativeInterop.hxp* cfnd(NativeInterop.hxn* self)
    {
        return ((NativeInterop.hxp*)self);
    }

    internal static unsafe NativeInterop.hxt* cfne(NativeInterop.hxn* self)
    {
        return ((NativeInterop.hxt*)self);
    }

    /// <summary>
    /// Dereferences key and passes the awm to cfot by value, together with the value pointer;
    /// cfot's result is discarded here, whereas cfow returns it.
    /// </summary>
    internal static unsafe void cfng(NativeInterop.NativeLayoutBlock* _Obj, NativeInterop.awm* key, double* value)
    {
        Module1.cfot(_Obj, *key, value);
    }

    /// <summary>
    /// Returns true whatever _Arg holds; MarshalAs U1 makes the bool cross the native boundary as a
    /// single byte.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool cfnh(nt.db_repair.mr.__l2.hwv* _Arg)
    {
        return true;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool cfnl(nt.db_repair.na.__l2.hwx* _Arg)
    {
        return true;
    }

    /// <summary>
    /// Releases the 48-byte block whose pointer sits in the first 8 bytes of self, but only when
    /// that pointer is non-zero, so a guard holding null does nothing.
    /// </summary>
    internal static unsafe void cfnn(NativeInterop.qh.__l2._Guard_type* self)
    {
        if (*(long*)self != 0L)
        {
            Module1.delete(*((void**)self), 48UL);
        }
    }

    /// <summary>
    /// Frees one 72-byte element, the same per-element size that cfqu allocates.
    /// </summary>
    internal static unsafe void cfnp(NativeInterop.hxt* _Al, NativeInterop.hxo* _Ptr)
    {
        Module1.bctc(((void*)_Ptr), 72UL);
    }

    internal static unsafe NativeInterop.hxp* cfnv(NativeInterop.hxp* _Val)
    {
        return _Val;
    }

    /// <summary>
    /// Returns null; neither self nor _Where is read.
    /// </summary>
    internal static unsafe NativeInterop.hen* cfod(NativeInterop.hxy* self, void* _Where)
    {
        return null;
    }

    /// <summary>
    /// Frees the 16 bytes at self only when _Dealloc is true; with false the call has no effect.
    /// </summary>
    internal static unsafe void cfof(NativeInterop.hxx* self, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool _Dealloc)
    {
        if (_Dealloc)
        {
            Module1.delete(((void*)self), 16UL);
        }
    }

    internal static unsafe NativeInterop.hxt* cfol(NativeInterop.NativeBlock16Bytes47* self)
    {
        return ((NativeInterop.hxt*)self);
    }

    /// <summary>
    /// cfpt is evaluated on self viewed as hxt before its result overwrites the first 8 bytes of
    /// self, so cfpt still sees the old contents.
    /// </summary>
    internal static unsafe void cfoo(NativeInterop.hxn* self)
    {
        (*((long*)self) = ((long)Module1.cfpt(((NativeInterop.hxt*)self))));
    }

    internal static unsafe NativeInterop.awm* cfov(NativeInterop.awm* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Same forwarding as cfng, except that cfot's returned pointer is handed back to the caller.
    /// </summary>
    internal static unsafe NativeInterop.NativeLayoutBlock* cfow(NativeInterop.NativeLayoutBlock* _Location, NativeInterop.awm* key, double* value)
    {
        return Module1.cfot(_Location, *key, value);
    }

    /// <summary>
    /// Exchange: writes *_New_val into *_Val and returns the previous value. Example: *_Val = A and
    /// *_New_val = B leave *_Val = B and return A; *_New_val stays B.
    /// </summary>
    internal static unsafe NativeInterop.hxo* cfoz(NativeInterop.hxo** _Val, NativeInterop.hxo** _New_val)
    {
        long oldValue = (long)*_Val;
        (*_Val = *_New_val);
        return ((NativeInterop.hxo*)oldValue);
    }

    /// <summary>
    /// Does nothing with _Obj; the pointer it refers to is left untouched.
    /// </summary>
    internal static unsafe void cfpb(NativeInterop.hxo** _Obj)
    {
    }

    /// <summary>
    /// Reinterpret cast from hxl to Element2 at the same address.
    /// </summary>
    internal static unsafe NativeInterop.Element2* cfpc(NativeInterop.hxl* _Val)
    {
        return ((NativeInterop.Element2*)_Val);
    }

    internal static unsafe NativeInterop.hxl* cfpd(NativeInterop.hxl* _Val)
    {
        return _Val;
    }

    /// <summary>
    /// The allocator is not used; the construction is forwarded entirely to cfqe with the target
    /// pointer, the tag and both argument packs.
    /// </summary>
    internal static unsafe void cfpe(NativeInterop.hxt* allocator, NativeInterop.hxl* _Ptr, NativeInterop.piecewise_construct_t* tag, NativeInterop.BpcHandle* keyArgs, NativeInterop.ConstructArgs* valueArgs)
    {
        Module1.cfqe(_Ptr, tag, keyArgs, valueArgs);
    }

    internal static unsafe void cfpf(NativeInterop.hxo** _Obj, NativeInterop.hxo** source)
    {
        (*_Obj = *source);
    }

    internal static unsafe NativeInterop.hxo** cfpg(NativeInterop.hxo** _Arg)
    {
        return _Arg;
    }

    internal static unsafe NativeInterop.hxo** cfph(NativeInterop.hxo** _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Same exchange as cfoz, but the new value is read through a void** and cast to hxo* before it
    /// is stored; the old pointer is returned.
    /// </summary>
    internal static unsafe NativeInterop.hxo* cfpi(NativeInterop.hxo** _Val, void** _New_val)
    {
        long oldValue = (long)*_Val;
        (*_Val = (NativeInterop.hxo*)*_New_val);
        return ((NativeInterop.hxo*)oldValue);
    }

    internal static unsafe nt.db_repair.na.__l2.hwx* cfpk(nt.db_repair.na.__l2.hwx* _Val)
    {
        return _Val;
    }

    /// <summary>
    /// Same guard release as cfnn: frees 48 bytes at the stored pointer unless that pointer is
    /// zero.
    /// </summary>
    internal static unsafe void cfpn(NativeInterop.qg.__l2._Guard_type* self)
    {
        if (*(long*)self != 0L)
        {
            Module1.delete(*((void**)self), 48UL);
        }
    }

    internal static unsafe nt.db_repair.mr.__l2.hwv* cfpo(nt.db_repair.mr.__l2.hwv* _Val)
    {
        return _Val;
    }

    /// <summary>
    /// Forwards _Obj and the Error pointer to cflj unchanged.
    /// </summary>
    internal static unsafe void cfpp(nt.db_repair.mr.__l2.hwv* _Obj, nt.db_repair.Error* _Arg1)
    {
        Module1.cflj(_Obj, _Arg1);
    }

    internal static unsafe nt.db_repair.mr.__l2.hwv* cfpq(nt.db_repair.mr.__l2.hwv* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Frees _Count × 72 bytes at _Ptr; like cfqv, this must receive the count used when cfqu
    /// allocated the block.
    /// </summary>
    internal static unsafe void cfpy(NativeInterop.hxt* _Al, NativeInterop.hxo* _Ptr, ulong _Count)
    {
        Module1.bctc(((void*)_Ptr), _Count * 72UL);
    }

    internal static unsafe NativeInterop.hxp* ctyy(NativeInterop.hxn* self)
    {
        return ((NativeInterop.hxp*)self);
    }

    internal static unsafe NativeInterop.BwpHandle* cfpz(NativeInterop.hxn* self)
    {
        return ((NativeInterop.BwpHandle*)self);
    }

    /// <summary>
    /// Returns the same element-count bound that cfqt reports and cfqu enforces; self is not read.
    /// </summary>
    internal static unsafe ulong cfqa(NativeInterop.hxn* self)
    {
        return 256204778801521550UL;
    }

    internal static unsafe NativeInterop.hen* cfqb(NativeInterop.hen* self)
    {
        return self;
    }

    /// <summary>
    /// other is never read; self is returned unchanged, so nothing is copied into it.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName()]
    internal static unsafe nt.db_repair.mr.__l2.hwv* cfqc(nt.db_repair.mr.__l2.hwv* self, nt.db_repair.mr.__l2.hwv* other)
    {
        return self;
    }

    internal static unsafe NativeInterop.hxo** cfqf(NativeInterop.hxo** _Val)
    {
        return _Val;
    }

    internal static unsafe NativeInterop.hxo** cfqg(NativeInterop.hxo** _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Writes *source into *_Location and returns _Location.
    /// </summary>
    internal static unsafe NativeInterop.hxo** cfqh(NativeInterop.hxo** _Location, NativeInterop.hxo** source)
    {
        (*_Location = *source);
        return _Location;
    }

    internal static unsafe nt.db_repair.na.__l2.hwx* cfqk(nt.db_repair.na.__l2.hwx* _Arg)
    {
        return _Arg;
    }

    internal static unsafe nt.db_repair.mr.__l2.hwv* cfqm(nt.db_repair.mr.__l2.hwv* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void cfqn(NativeInterop.hxo** _Obj, NativeInterop.hxo** source)
    {
        (*_Obj = *source);
    }

    internal static unsafe NativeInterop.hxp* cfqo(NativeInterop.hxp* _Val)
    {
        return _Val;
    }

    internal static unsafe NativeInterop.BwpHandle* cfqr(NativeInterop.hyc* self)
    {
        return ((NativeInterop.BwpHandle*)self);
    }

    /// <summary>
    /// 256204778801521550 × 72 = 18446744073709551600, the largest multiple of 72 that still fits
    /// in a ulong; cfqu checks _Count against this value.
    /// </summary>
    internal static unsafe ulong cfqt(NativeInterop.hxt* allocator)
    {
        return 256204778801521550UL;
    }

    internal static unsafe NativeInterop.hxo* cfqu(NativeInterop.hxt* allocator, ulong _Count)
    {
        // The bound check runs before the multiplication, so any count that would overflow reaches
        // bcec first.
        if (_Count > 256204778801521550UL)
        {
            Module1.bcec();
        }

        ulong byteCount = _Count * 72UL;
        void* ptr;
        if (byteCount == 0UL)
        {
            ptr = null;
        }
        else if (byteCount >= 4096UL)
        {
            ptr = Module1.bcwt(byteCount);
        }
        else
        {
            ptr = Module1.@new(byteCount);
        }

        return ((NativeInterop.hxo*)ptr);
    }

    /// <summary>
    /// Frees _Count × 72 bytes; the size matches cfqu's request only for the same _Count.
    /// </summary>
    internal static unsafe void cfqv(NativeInterop.hxt* allocator, NativeInterop.hxo* _Ptr, ulong _Count)
    {
        Module1.bctc(((void*)_Ptr), _Count * 72UL);
    }

    internal static unsafe NativeInterop.hxt* cfqw(NativeInterop.hxt* self)
    {
        return self;
    }

    internal static unsafe NativeInterop.hxt* ctyz(NativeInterop.hxn* self)
    {
        return ((NativeInterop.hxt*)self);
    }

    internal static unsafe NativeInterop.hxo** cfra(NativeInterop.hxo** _Location, NativeInterop.hxo** source)
    {
        (*_Location = *source);
        return _Location;
    }

    internal static unsafe NativeInterop.hxt* ctza(NativeInterop.NativeBlock16Bytes47* self)
    {
        return ((NativeInterop.hxt*)self);
    }

    /// <summary>
    /// Writes the double at value into the first 8 bytes of self and returns self; tag is passed by
    /// value but never read. The next four methods do the same for other target types.
    /// </summary>
    internal static unsafe NativeInterop.RecordContainer* cfrf(NativeInterop.RecordContainer* self, NativeInterop.awg tag, double* value)
    {
        (*((double*)self) = *value);
        return self;
    }

    internal static unsafe NativeInterop.NativeSlotBlock* cfrg(NativeInterop.NativeSlotBlock* self, NativeInterop.awf tag, double* value)
    {
        (*((double*)self) = *value);
        return self;
    }

    internal static unsafe NativeInterop.AnchorBlock* cfrh(NativeInterop.AnchorBlock* self, NativeInterop.IntegerTag tag, double* value)
    {
        (*((double*)self) = *value);
        return self;
    }

    internal static unsafe NativeInterop.NativeBlock4* cfri(NativeInterop.NativeBlock4* self, NativeInterop.ByteSource tag, double* value)
    {
        (*((double*)self) = *value);
        return self;
    }

    internal static unsafe NativeInterop.NativeBlock5* cfrj(NativeInterop.NativeBlock5* self, NativeInterop.IntegerTagThird tag, double* value)
    {
        (*((double*)self) = *value);
        return self;
    }

    /// <summary>
    /// Placement form for the fk tag: returns _Where without allocating anything.
    /// </summary>
    internal static unsafe void* PlacementNew(ulong size, void* _Where, fk.__clr_placement_new_t tag)
    {
        return (void*)_Where;
    }

    /// <summary>
    /// Distance in bytes between two byte pointers read through _First and _Last. Example: *_First
    /// = 100 and *_Last = 130 give 30; if *_Last is before *_First the result is negative.
    /// </summary>
    internal static unsafe long cftc(byte** _First, byte** _Last)
    {
        return (long)((long)*_Last - (long)*_First);
    }

    /// <summary>
    /// Equal only when both objects store the same 8-byte value at offset 0, meaning they hold the
    /// same pointer; the byte and ternary wrapping reduce this to a plain bool.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool cftg(NativeInterop.hza* self, NativeInterop.hza* _Right)
    {
        return ((byte)(*((long*)self) == *((long*)_Right) ? 1 : 0) != 0);
    }

    /// <summary>
    /// Adds 16 to the pointer stored at offset 0 of self and returns the result as a
    /// HandleStatement address. Example: a stored value of 2000 gives 2016.
    /// </summary>
    internal static unsafe nt.db_repair.HandleStatement* cfti(NativeInterop.hzb* self)
    {
        return ((nt.db_repair.HandleStatement*)(*(long*)self + 16L));
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool cftj(NativeInterop.hyn* self, NativeInterop.hyn* _Right)
    {
        return ((byte)(*((long*)self) == *((long*)_Right) ? 1 : 0) != 0);
    }

    internal static unsafe nt.db_repair.HandleStatement* cftl(NativeInterop.hzc* self)
    {
        return ((nt.db_repair.HandleStatement*)(*(long*)self + 16L));
    }

    /// <summary>
    /// Copies the first 8 bytes of self into result and returns result; self is not changed.
    /// </summary>
    internal static unsafe NativeInterop.hzb* cfto(NativeInterop.hzd* self, NativeInterop.hzb* result)
    {
        (*((long*)result) = *((long*)self));
        return result;
    }

    internal static unsafe NativeInterop.hzc* cftq(NativeInterop.hzd* self, NativeInterop.hzc* result)
    {
        (*((long*)result) = *((long*)self));
        return result;
    }

    /// <summary>
    /// Forwards straight to cfuq, which processes and then frees the block that self points to.
    /// </summary>
    internal static unsafe void cfts(NativeInterop.hzd* self)
    {
        Module1.cfuq(self);
    }

    /// <summary>
    /// Reads the pointer stored at offset 0 of self and passes it as an hze* to cfug, together with
    /// self and _Val.
    /// </summary>
    internal static unsafe void cftt(NativeInterop.hzd* self, nt.db_repair.HandleStatement* _Val)
    {
        Module1.cfug(self, (NativeInterop.hze*)*((long*)self), _Val);
    }

    /// <summary>
    /// Stores node into the first 8 bytes of self; list is ignored. cftx and cfty do the same for
    /// their own types.
    /// </summary>
    internal static unsafe NativeInterop.hzb* cftw(NativeInterop.hzb* self, NativeInterop.hze* node, NativeInterop.hzf* list)
    {
        (*((long*)self) = ((long)node));
        return self;
    }

    internal static unsafe NativeInterop.hzc* cftx(NativeInterop.hzc* self, NativeInterop.hze* node, NativeInterop.hzf* list)
    {
        (*((long*)self) = ((long)node));
        return self;
    }

    internal static unsafe NativeInterop.hyn* cfty(NativeInterop.hyn* self, NativeInterop.hze* node, NativeInterop.hzf* list)
    {
        (*((long*)self) = ((long)node));
        return self;
    }

    /// <summary>
    /// Does nothing; neither the allocator nor _Ptr is read.
    /// </summary>
    internal static unsafe void cfuc(NativeInterop.dfs* allocator, int* _Ptr)
    {
    }

    internal static unsafe NativeInterop.hzf* cfue(NativeInterop.hzf* _Val)
    {
        return _Val;
    }

    internal static unsafe nt.db_repair.HandleStatement* cfuf(nt.db_repair.HandleStatement* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Returns the address 16 bytes past the pointer stored in self; cfum does the same for hyn.
    /// </summary>
    internal static unsafe nt.db_repair.HandleStatement* cfuj(NativeInterop.hza* self)
    {
        return ((nt.db_repair.HandleStatement*)(*(long*)self + 16L));
    }

    internal static unsafe NativeInterop.hza* cfuk(NativeInterop.hza* self, NativeInterop.hze* _Pnode, NativeInterop.hzf* _Plist)
    {
        (*((long*)self) = ((long)_Pnode));
        return self;
    }

    internal static unsafe nt.db_repair.HandleStatement* cfum(NativeInterop.hyn* self)
    {
        return ((nt.db_repair.HandleStatement*)(*(long*)self + 16L));
    }

    internal static unsafe NativeInterop.hzg* cfuo(NativeInterop.hzd* self)
    {
        return ((NativeInterop.hzg*)self);
    }

    /// <summary>
    /// cfva must run before bctc: it receives the block pointer stored at offset 0 of self, and
    /// only afterwards is that 48-byte block freed. Reversing the two steps would hand cfva freed
    /// memory.
    /// </summary>
    internal static unsafe void cfuq(NativeInterop.hzd* self)
    {
        Module1.cfva(((NativeInterop.hzg*)self), (NativeInterop.hze*)*((long*)self));
        Module1.bctc(((void*)*((long*)self)), 48UL);
    }

    /// <summary>
    /// self is not read; result receives _Where and is returned.
    /// </summary>
    internal static unsafe NativeInterop.hzc* cfur(NativeInterop.hzd* self, NativeInterop.hzc* result, NativeInterop.hze* _Where)
    {
        (*((long*)result) = ((long)_Where));
        return result;
    }

    internal static unsafe void cfus(int* _Obj, int* source)
    {
        (*_Obj = *source);
    }

    internal static unsafe nt.db_repair.HandleStatement* cfut(nt.db_repair.HandleStatement* _Val)
    {
        return _Val;
    }

    /// <summary>
    /// Frees exactly one 48-byte element, matching the per-element size that cfvh uses.
    /// </summary>
    internal static unsafe void cfuv(NativeInterop.hzg* _Al, NativeInterop.hze* _Ptr)
    {
        Module1.bctc(((void*)_Ptr), 48UL);
    }

    internal static unsafe nt.db_repair.HandleStatement* cfuw(nt.db_repair.HandleStatement* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void cfuz(NativeInterop.hze** _Obj, NativeInterop.hze** source)
    {
        (*_Obj = *source);
    }

    internal static unsafe NativeInterop.hzf* cfvb(NativeInterop.hzf* _Val)
    {
        return _Val;
    }

    internal static unsafe NativeInterop.hzg* cfve(NativeInterop.hzh* self)
    {
        return ((NativeInterop.hzg*)self);
    }

    /// <summary>
    /// Does nothing with self or _Ptr.
    /// </summary>
    internal static unsafe void cfvf(NativeInterop.hzf* self, NativeInterop.hze* _Ptr)
    {
    }

    internal static unsafe NativeInterop.hze* cfvh(NativeInterop.hzg* allocator, ulong _Count)
    {
        // 384307168202282325 × 48 = 18446744073709551600, so this bound keeps _Count × 48 within a
        // ulong; larger counts reach bcec before the multiply.
        if (_Count > 384307168202282325UL)
        {
            Module1.bcec();
        }

        ulong byteCount = _Count * 48UL;
        void* ptr;
        if (byteCount == 0UL)
        {
            ptr = null;
        }
        else if (byteCount >= 4096UL)
        {
            ptr = Module1.bcwt(byteCount);
        }
        else
        {
            ptr = Module1.@new(byteCount);
        }

        return ((NativeInterop.hze*)ptr);
    }

    internal static unsafe NativeInterop.hzg* cfvi(NativeInterop.hzg* self)
    {
        return self;
    }

    /// <summary>
    /// Reports the same 48-byte element bound that cfvu returns and cfvh enforces.
    /// </summary>
    internal static unsafe ulong cfvj(NativeInterop.hzd* self)
    {
        return 384307168202282325UL;
    }

    internal static unsafe void cfvl(NativeInterop.hze** _Obj)
    {
    }

    /// <summary>
    /// The allocator is ignored; the element at _Ptr is built from source by cgak.
    /// </summary>
    internal static unsafe void cfvm(NativeInterop.hzg* allocator, nt.db_repair.HandleStatement* _Ptr, nt.db_repair.HandleStatement* source)
    {
        Module1.cgak(_Ptr, source);
    }

    internal static unsafe NativeInterop.hze** cfvn(NativeInterop.hze** _Val)
    {
        return _Val;
    }

    internal static unsafe NativeInterop.hze** cfvo(NativeInterop.hze** _Arg)
    {
        return _Arg;
    }

    internal static unsafe NativeInterop.hze** cfvp(NativeInterop.hze** _Location, NativeInterop.hze** source)
    {
        (*_Location = *source);
        return _Location;
    }

    internal static unsafe void cfvq(NativeInterop.hze** _Obj, NativeInterop.hze** source)
    {
        (*_Obj = *source);
    }

    internal static unsafe ulong cfvu(NativeInterop.hzg* allocator)
    {
        return 384307168202282325UL;
    }

    /// <summary>
    /// Frees _Count × 48 bytes. cfvz below computes the same size, and both require the _Count
    /// passed to cfvh.
    /// </summary>
    internal static unsafe void cfvv(NativeInterop.hzg* _Al, NativeInterop.hze* _Ptr, ulong _Count)
    {
        Module1.bctc(((void*)_Ptr), _Count * 48UL);
    }

    internal static unsafe NativeInterop.hzg* ctzc(NativeInterop.hzd* self)
    {
        return ((NativeInterop.hzg*)self);
    }

    /// <summary>
    /// Unlike cfvm, this returns the pointer that cgak produces.
    /// </summary>
    internal static unsafe nt.db_repair.HandleStatement* cfvw(nt.db_repair.HandleStatement* _Location, nt.db_repair.HandleStatement* source)
    {
        return Module1.cgak(_Location, source);
    }

    internal static unsafe NativeInterop.hze** cfvx(NativeInterop.hze** _Arg)
    {
        return _Arg;
    }

    internal static unsafe NativeInterop.hze** cfvy(NativeInterop.hze** _Location, NativeInterop.hze** source)
    {
        (*_Location = *source);
        return _Location;
    }

    internal static unsafe NativeInterop.hzg* ctzd(NativeInterop.hzh* self)
    {
        return ((NativeInterop.hzg*)self);
    }

    internal static unsafe void cfvz(NativeInterop.hzg* allocator, NativeInterop.hze* _Ptr, ulong _Count)
    {
        Module1.bctc(((void*)_Ptr), _Count * 48UL);
    }

    internal static unsafe void* PlacementNew(ulong size, void* _Where, df.__clr_placement_new_t tag)
    {
        return (void*)_Where;
    }

    /// <summary>
    /// Does nothing with self; the four methods that follow are likewise empty and only differ in
    /// the pointer type they accept.
    /// </summary>
    internal static unsafe void cfwf(nt.db_repair.BackupSharedDelegate* self)
    {
    }

    internal static unsafe void cfwg(nt.db_repair.BackupBaseDelegate* self)
    {
    }

    internal static unsafe void cfwh(nt.db_repair.CipherDelegate* self)
    {
    }

    internal static unsafe void cfwi(nt.db_repair.BackupExclusiveDelegate* self)
    {
    }

    internal static unsafe void cfwj(nt.db_repair.AssembleDelegate* self)
    {
    }

    /// <summary>
    /// Moves the int pointer stored in self back by _Off elements of 4 bytes. Example: a stored
    /// value of 1000 with _Off = 3 becomes 988; a negative _Off moves it forward.
    /// </summary>
    internal static unsafe NativeInterop.ctd* cfym(NativeInterop.ctd* self, long _Off)
    {
        (*((long*)self) += _Off * -4L);
        return self;
    }

    /// <summary>
    /// Moves the stored int pointer forward by _Off × 4 bytes. Example: 1000 with _Off = 3 becomes
    /// 1012.
    /// </summary>
    internal static unsafe NativeInterop.ctd* cfyn(NativeInterop.ctd* self, long _Off)
    {
        (*((long*)self) += _Off * 4L);
        return self;
    }

    /// <summary>
    /// Loads the int pointer held in *_Val and returns it.
    /// </summary>
    internal static unsafe int* cfyp(int** _Val)
    {
        return ((int*)*_Val);
    }

    /// <summary>
    /// Accepts an offset but leaves self unchanged.
    /// </summary>
    internal static unsafe void cfys(NativeInterop.ctd* self, long _Off)
    {
    }

    internal static unsafe int* cfyt(int* _Val)
    {
        return _Val;
    }

    /// <summary>
    /// Forwards the int source range and the uint destination to cfyw and returns its result.
    /// </summary>
    internal static unsafe uint* cfyu(int* _First, int* _Last, uint* _Dest)
    {
        return Module1.cfyw(_First, _Last, _Dest);
    }

    /// <summary>
    /// The int is stored through an int view of the uint slot, so its bit pattern is kept. Example:
    /// -1 reads back as 4294967295 through _Ptr. The allocator is not read.
    /// </summary>
    internal static unsafe void cfyx(NativeInterop.Allocator* allocator, uint* _Ptr, int* source)
    {
        (*((int*)_Ptr) = *source);
    }

    /// <summary>
    /// Same bit-preserving store as cfyx, returning _Location afterwards.
    /// </summary>
    internal static unsafe uint* cfyy(uint* _Location, int* source)
    {
        (*((int*)_Location) = *source);
        return _Location;
    }

    internal static unsafe void* PlacementNew(ulong size, void* _Where, ax.__clr_placement_new_t tag)
    {
        return (void*)_Where;
    }

    internal static unsafe void cgae(nt.db_repair.HandleRelated* self)
    {
    }

    internal static unsafe void* PlacementNew(ulong size, void* _Where, al.__clr_placement_new_t tag)
    {
        return (void*)_Where;
    }

    internal static unsafe void* PlacementNew(ulong size, void* _Where, ek.__clr_placement_new_t tag)
    {
        return (void*)_Where;
    }

    /// <summary>
    /// Answers by calling cfsh on the same address viewed as an AbstractHandle.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool cgbo(nt.db_repair.InnerHandle* self)
    {
        return Module1.cfsh(((nt.db_repair.AbstractHandle*)self));
    }

    /// <summary>
    /// Returns true without reading self.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool cgbp(nt.db_repair.InnerHandle* self)
    {
        return true;
    }

    internal static unsafe void* PlacementNew(ulong size, void* _Where, cq.__clr_placement_new_t tag)
    {
        return (void*)_Where;
    }

    /// <summary>
    /// Loads the DbFixWorker pointer stored in the first 8 bytes of self; cgdb does the same for
    /// eyo.
    /// </summary>
    internal static unsafe nt.db_repair.DbFixWorker* cgcd(NativeInterop.eyn* self)
    {
        return *((nt.db_repair.DbFixWorker**)self);
    }

    /// <summary>
    /// Compares the 8-byte values at offset 0 of the two objects, so the result is true only when
    /// both hold the same pointer.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool cgce(NativeInterop.NativeBlock8_06* self, NativeInterop.NativeBlock8_06* _Right)
    {
        return ((byte)(*((long*)self) == *((long*)_Right) ? 1 : 0) != 0);
    }

    /// <summary>
    /// Copies the stored 8-byte value of self into result and returns result.
    /// </summary>
    internal static unsafe NativeInterop.ibr* cgch(NativeInterop.ExlHandle* self, NativeInterop.ibr* result)
    {
        (*((long*)result) = *((long*)self));
        return result;
    }

    internal static unsafe NativeInterop.ibr* cgcn(NativeInterop.ibr* self, NativeInterop.exx* node, NativeInterop.ExsHandle* list)
    {
        (*((long*)self) = ((long)node));
        return self;
    }

    internal static unsafe NativeInterop.NativeBlock8_06* cgco(NativeInterop.NativeBlock8_06* self, NativeInterop.exx* node, NativeInterop.ExsHandle* list)
    {
        (*((long*)self) = ((long)node));
        return self;
    }

    internal static unsafe NativeInterop.BlvHandle* cgcq(NativeInterop.BlvHandle* _Arg)
    {
        return _Arg;
    }

    internal static unsafe nt.db_repair.DbFixWorker* cgcs(nt.db_repair.DbFixWorker* _Val)
    {
        return _Val;
    }

    internal static unsafe NativeInterop.EurHandle* cgcw(NativeInterop.EurHandle* _Arg)
    {
        return _Arg;
    }

    internal static unsafe nt.db_repair.DbFixWorker* cgdb(NativeInterop.eyo* self)
    {
        return *((nt.db_repair.DbFixWorker**)self);
    }

    internal static unsafe NativeInterop.ibd* cgdc(NativeInterop.ibd* self, NativeInterop.exx* _Pnode, NativeInterop.ExsHandle* _Plist)
    {
        (*((long*)self) = ((long)_Pnode));
        return self;
    }

    internal static unsafe NativeInterop.Element2* cgdg(NativeInterop.eyk* _Val)
    {
        return ((NativeInterop.Element2*)_Val);
    }

    internal static unsafe NativeInterop.ibd* cgdr(NativeInterop.ibd* _It)
    {
        return _It;
    }

    internal static unsafe NativeInterop.eyn* cgds(NativeInterop.eyn* _Arg)
    {
        return _Arg;
    }

    internal static unsafe NativeInterop.ExsHandle* ctsq(NativeInterop.ExlHandle* self)
    {
        return ((NativeInterop.ExsHandle*)self);
    }

    internal static unsafe NativeInterop.BwpHandle* cgdz(NativeInterop.ExlHandle* self)
    {
        return ((NativeInterop.BwpHandle*)self);
    }

    internal static unsafe NativeInterop.exx** cgee(NativeInterop.exx** _Arg)
    {
        return _Arg;
    }

    internal static unsafe void cgeh(NativeInterop.exx** _Obj, NativeInterop.exx** source)
    {
        (*_Obj = *source);
    }

    internal static unsafe NativeInterop.exx** cgei(NativeInterop.exx** _Arg)
    {
        return _Arg;
    }

    internal static unsafe void cgej(NativeInterop.ibd* _First, NativeInterop.ibd* _Last)
    {
    }

    /// <summary>
    /// Exchange through a void** source: *_Val takes the new pointer and the previous exx pointer
    /// is returned.
    /// </summary>
    internal static unsafe NativeInterop.exx* cgek(NativeInterop.exx** _Val, void** _New_val)
    {
        long oldValue = (long)*_Val;
        (*_Val = (NativeInterop.exx*)*_New_val);
        return ((NativeInterop.exx*)oldValue);
    }

    /// <summary>
    /// Swaps the two DbFixWorker pointers through a temporary. Example: with *_Left = A and *_Right
    /// = B, *_Left becomes B and *_Right becomes A.
    /// </summary>
    internal static unsafe void cgel(nt.db_repair.DbFixWorker** _Left, nt.db_repair.DbFixWorker** _Right)
    {
        nt.db_repair.DbFixWorker* temp = *_Left;
        (*_Left = *_Right);
        (*_Right = temp);
    }

    internal static unsafe NativeInterop.ExsHandle* cgem(NativeInterop.ExsHandle* _Val)
    {
        return _Val;
    }

    internal static unsafe NativeInterop.BwpHandle* cgeq(NativeInterop.NativeBlock16Bytes127* self)
    {
        return ((NativeInterop.BwpHandle*)self);
    }

    /// <summary>
    /// True only when both objects store the same 8-byte value at offset 0.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool cger(NativeInterop.ibd* self, NativeInterop.ibd* _Right)
    {
        return ((byte)(*((long*)self) == *((long*)_Right) ? 1 : 0) != 0);
    }

    /// <summary>
    /// Returns the same fixed count that cgfh returns; self is not read.
    /// </summary>
    internal static unsafe ulong cgew(NativeInterop.ExlHandle* self)
    {
        return 230584300921369395UL;
    }

    internal static unsafe NativeInterop.ice* cgey(NativeInterop.ice* self, NativeInterop.exx* node, NativeInterop.ExsHandle* list)
    {
        (*((long*)self) = ((long)node));
        return self;
    }

    internal static unsafe NativeInterop.exx** cgfa(NativeInterop.exx** _Location, NativeInterop.exx** source)
    {
        (*_Location = *source);
        return _Location;
    }

    internal static unsafe nt.db_repair.DbFixWorker** cgfb(nt.db_repair.DbFixWorker** _Arg)
    {
        return _Arg;
    }

    internal static unsafe void cgfe(NativeInterop.ExsHandle* self, NativeInterop.exx* _Ptr)
    {
    }

    internal static unsafe ulong cgfh(NativeInterop.ExtHandle* allocator)
    {
        return 230584300921369395UL;
    }

    internal static unsafe NativeInterop.ExtHandle* ctsr(NativeInterop.ExlHandle* self)
    {
        return ((NativeInterop.ExtHandle*)self);
    }

    internal static unsafe NativeInterop.ExtHandle* ctss(NativeInterop.NativeBlock16Bytes31* self)
    {
        return ((NativeInterop.ExtHandle*)self);
    }

    /// <summary>
    /// Placement form for the cn tag; the matching delete below is empty because nothing was
    /// allocated.
    /// </summary>
    internal static unsafe void* PlacementNew(ulong size, void* _Where, cn.__clr_placement_new_t tag)
    {
        return (void*)_Where;
    }

    internal static unsafe void delete(void* pointer, void* where, cn.__clr_placement_new_t tag)
    {
    }

    /// <summary>
    /// Records the _This pointer in the first 8 bytes of self and returns self.
    /// </summary>
    internal static unsafe nt.db_repair.nb.__l2.ici* cgfr(nt.db_repair.nb.__l2.ici* self, nt.db_repair.DbFixWorker* _This)
    {
        (*((long*)self) = ((long)_This));
        return self;
    }

    /// <summary>
    /// Loads the AssembleHandle pointer held at offset 0; cgfx does the same for icw.
    /// </summary>
    internal static unsafe nt.db_repair.AssembleHandle* cgfu(NativeInterop.icv* self)
    {
        return *((nt.db_repair.AssembleHandle**)self);
    }

    internal static unsafe nt.db_repair.AssembleHandle* cgfx(NativeInterop.icw* self)
    {
        return *((nt.db_repair.AssembleHandle**)self);
    }

    /// <summary>
    /// Passes the same address, viewed as icw, to cggl.
    /// </summary>
    internal static unsafe void cgfy(NativeInterop.icv* self)
    {
        Module1.cggl(((NativeInterop.icw*)self));
    }

    internal static unsafe nt.db_repair.AssembleHandle* cggd(nt.db_repair.AssembleHandle* _Val)
    {
        return _Val;
    }

    internal static unsafe nt.db_repair.nb.__l2.ici* cggf(nt.db_repair.nb.__l2.ici* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Calls cken on _Obj and discards the pointer it returns; cghd is the variant that returns it.
    /// </summary>
    internal static unsafe void cggo(nt.db_repair.AssembleHandle* _Obj)
    {
        Module1.cken(_Obj);
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool cggp(nt.db_repair.nb.__l2.ici* _Arg)
    {
        return true;
    }

    internal static unsafe void cggs(nt.db_repair.AssembleHandle* _Obj)
    {
        Module1.cfwe(_Obj);
    }

    internal static unsafe NativeInterop.icv* cggt(NativeInterop.icv* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Frees 16 bytes at self only when _Dealloc is true.
    /// </summary>
    internal static unsafe void cggv(NativeInterop.idd* self, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool _Dealloc)
    {
        if (_Dealloc)
        {
            Module1.delete(((void*)self), 16UL);
        }
    }

    /// <summary>
    /// cfwe runs on self first; only then, and only if bit 0 of flags is set, are the 352 bytes
    /// freed. Example: flags = 1 frees the block, while flags = 2 runs only cfwe. The returned
    /// pointer is invalid memory once the block has been freed.
    /// </summary>
    internal static unsafe void* cghc(nt.db_repair.AssembleHandle* self, uint flags)
    {
        Module1.cfwe(self);
        if ((flags & 1U) != 0U)
        {
            Module1.delete(((void*)self), 352UL);
        }

        return ((void*)self);
    }

    internal static unsafe nt.db_repair.AssembleHandle* cghd(nt.db_repair.AssembleHandle* _Location)
    {
        return Module1.cken(_Location);
    }

    internal static unsafe nt.db_repair.nb.__l2.ici* cghe(nt.db_repair.nb.__l2.ici* _Val)
    {
        return _Val;
    }

    internal static unsafe nt.db_repair.nb.__l2.ici* cghg(nt.db_repair.nb.__l2.ici* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Swaps two IDbFixEvents pointers through a temporary, leaving each slot with the other's
    /// former value.
    /// </summary>
    internal static unsafe void cghi(nt.IDbFixEvents** _Left, nt.IDbFixEvents** _Right)
    {
        nt.IDbFixEvents* temp = *_Left;
        (*_Left = *_Right);
        (*_Right = temp);
    }

    /// <summary>
    /// Copying overload of cgfr: takes the 8-byte value stored in other into self and returns self.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName()]
    internal static unsafe nt.db_repair.nb.__l2.ici* cgfr(nt.db_repair.nb.__l2.ici* self, nt.db_repair.nb.__l2.ici* other)
    {
        (*((long*)self) = *((long*)other));
        return self;
    }

    internal static unsafe nt.db_repair.nb.__l2.ici* cghj(nt.db_repair.nb.__l2.ici* _Arg)
    {
        return _Arg;
    }

    internal static unsafe nt.IDbFixEvents** cghk(nt.IDbFixEvents** _Arg)
    {
        return _Arg;
    }

    internal static unsafe void* PlacementNew(ulong size, void* _Where, gk.__clr_placement_new_t tag)
    {
        return (void*)_Where;
    }

    /// <summary>
    /// Does nothing; neither the Backup nor the cell pointer is read.
    /// </summary>
    internal static unsafe void cght(nt.db_repair.Backup* self, NativeInterop.Slot* cell)
    {
    }

    /// <summary>
    /// Returns true for every page and height; no argument is read.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool cghu(nt.db_repair.Backup* self, NativeInterop.FuncRef* page, int height)
    {
        return true;
    }

    /// <summary>
    /// Returns a pointer to the larger of the two values, not the value itself; on a tie _Left
    /// wins. Example: 5 and 5 give _Left, while 3 and 7 give _Right.
    /// </summary>
    internal static unsafe long* cgia(long* _Left, long* _Right)
    {
        long* retVal;
        if (*_Left >= *_Right)
        {
            retVal = _Left;
        }
        else
        {
            retVal = _Right;
        }

        return retVal;
    }

    /// <summary>
    /// Returns the address 32 bytes past the pointer stored in self; cgiz and cgjs use the same
    /// offset.
    /// </summary>
    internal static unsafe NativeInterop.hot* cgie(NativeInterop.idn* self)
    {
        return ((NativeInterop.hot*)(*(long*)self + 32L));
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool cgif(NativeInterop.NativeBlock8_07* self, NativeInterop.NativeBlock8_07* _Right)
    {
        return ((byte)(*((long*)self) == *((long*)_Right) ? 1 : 0) != 0);
    }

    /// <summary>
    /// Copies the 8-byte value at offset 0 of self into result and returns result.
    /// </summary>
    internal static unsafe NativeInterop.idn* cgih(NativeInterop.NodeSource* self, NativeInterop.idn* result)
    {
        (*((long*)result) = *((long*)self));
        return result;
    }

    /// <summary>
    /// Stores node at offset 0 of self; list is ignored. cgil does the same for NativeBlock8_07.
    /// </summary>
    internal static unsafe NativeInterop.idn* cgik(NativeInterop.idn* self, NativeInterop.NodePointer3* node, NativeInterop.hoz* list)
    {
        (*((long*)self) = ((long)node));
        return self;
    }

    internal static unsafe NativeInterop.NativeBlock8_07* cgil(NativeInterop.NativeBlock8_07* self, NativeInterop.NodePointer3* node, NativeInterop.hoz* list)
    {
        (*((long*)self) = ((long)node));
        return self;
    }

    internal static unsafe nt.db_repair.Material.Content* cgio(nt.db_repair.Material.Content* _Val)
    {
        return _Val;
    }

    internal static unsafe NativeInterop.hol* cgiq(NativeInterop.hol* _Arg)
    {
        return _Arg;
    }

    internal static unsafe NativeInterop.hot* cgiv(NativeInterop.hot* _Val)
    {
        return _Val;
    }

    internal static unsafe NativeInterop.hot* cgiz(NativeInterop.idn* self)
    {
        return ((NativeInterop.hot*)(*(long*)self + 32L));
    }

    internal static unsafe NativeInterop.idn* cgji(NativeInterop.idn* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Forwards to cgkm with self viewed as NodeAllocator2.
    /// </summary>
    internal static unsafe void cgjl(NativeInterop.idz* self)
    {
        Module1.cgkm(((NativeInterop.NodeAllocator2*)self));
    }

    internal static unsafe NativeInterop.hol* cgjm(NativeInterop.hol* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Returns _Val unchanged; tag is not read.
    /// </summary>
    internal static unsafe NativeInterop.Element2* cgjq(NativeInterop.Element2* _Val, NativeInterop.hol* tag)
    {
        return _Val;
    }

    internal static unsafe NativeInterop.hot* cgjs(NativeInterop.NativeBlock8_07* self)
    {
        return ((NativeInterop.hot*)(*(long*)self + 32L));
    }

    internal static unsafe NativeInterop.Element2* cgka(NativeInterop.hot* _Val)
    {
        return ((NativeInterop.Element2*)_Val);
    }

    /// <summary>
    /// The allocator is not used; construction at _Ptr from value is delegated to cgko with the
    /// tag.
    /// </summary>
    internal static unsafe void cgkb(NativeInterop.NodeList* allocator, NativeInterop.hot* _Ptr, NativeInterop.Element2* value, NativeInterop.hol* tag)
    {
        Module1.cgko(_Ptr, value, tag);
    }

    internal static unsafe void cgkc(NativeInterop.NodePointer3** _Obj, NativeInterop.NodePointer3** source)
    {
        (*_Obj = *source);
    }

    internal static unsafe NativeInterop.NodePointer3** cgkd(NativeInterop.NodePointer3** _Arg)
    {
        return _Arg;
    }

    internal static unsafe NativeInterop.NodePointer3** cgke(NativeInterop.NodePointer3** _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Exchange: *_Val receives the pointer read through _New_val, and the old NodePointer3 pointer
    /// is returned.
    /// </summary>
    internal static unsafe NativeInterop.NodePointer3* cgkf(NativeInterop.NodePointer3** _Val, void** _New_val)
    {
        long oldValue = (long)*_Val;
        (*_Val = (NativeInterop.NodePointer3*)*_New_val);
        return ((NativeInterop.NodePointer3*)oldValue);
    }
}
