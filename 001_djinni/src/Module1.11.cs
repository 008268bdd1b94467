/*
 * Provides low-level helpers over native memory for several container and allocator layouts. These
 * include sized allocate and deallocate pairs for 72-, 96- and 40-byte elements, copy, store and
 * exchange routines for ints and pointers, iterator steppers that read or bump the first 8 bytes
 * of an iterator, and casts that reinterpret one struct pointer as another at the same address.
 * The allocators pick a route by byte size: null for zero, AllocateLargeBlock at 4096 bytes or
 * more, and @new below that. The deallocators hand DeallocateBlock the count times the element
 * size, or one element's size, so callers must free with the count they allocated with. Outside
 * that pattern sit an FTS5 tokenizer create and delete pair, byte-wise wrappers over fgetc, fputc
 * and ungetc, a localtime wrapper, and ConfigurePageLimits, which fills four static limits from
 * one page count. Many of the remaining methods return their argument unchanged or do nothing.
 */
#nullable disable
using System;
using NativeInterop;
using raw_view = absl.strings_internal.ConvertScope.raw_view;
using size_t = System.UInt64;
using unsigned = System.UInt32;

internal partial class Module1
{
    /// <summary>
    /// These four limits are set together by ConfigurePageLimits and stay zero until it runs. This
    /// one holds the page count exactly as passed in.
    /// </summary>
    internal static int pagesLimit;
    /// <summary>
    /// Twice the page count, so a count of 50 gives 100.
    /// </summary>
    internal static int doublePagesLimit;
    /// <summary>
    /// Ten times the page count, so a count of 50 gives 500.
    /// </summary>
    internal static int tenfoldPagesLimit;
    /// <summary>
    /// The page count times 204800, so a count of 50 gives 10240000.
    /// </summary>
    internal static int pagesByteLimit;

    internal static unsafe Element72* AllocateElements72(Element72Allocator* self, ulong _Count)
    {
        if (_Count > 256204778801521550ul)
        {
            ThrowLengthError();
        }
        // The byte size is the count times 72. For example, 10 elements give 720 bytes and 100
        // elements give 7200.
        ulong size = _Count * 72ul;
        void* memory;
        // A zero count gives a null pointer and makes no allocation call, so callers must accept
        // null for an empty request.
        if (size == 0ul)
        {
            memory = null;
        }
        else if (size >= 4096ul)
        {
            // Sizes of 4096 bytes or more take this route. A request for 100 elements (7200 bytes)
            // lands here, and 57 elements (4104 bytes) is the smallest count that does.
            memory = AllocateLargeBlock(size);
        }
        else
        {
            // Anything under 4096 bytes, such as 720 bytes for 10 elements or 4032 bytes for 56,
            // is requested through @new.
            memory = @new(size);
        }
        return (Element72*)memory;
    }

    /// <summary>
    /// Passes DeallocateBlock the same count-times-72 size that AllocateElements72 computed. The
    /// count therefore has to match the one the block was allocated with.
    /// </summary>
    internal static unsafe void DeallocateElements72(Element72Allocator* self, Element72* _Ptr, ulong _Count)
    {
        DeallocateBlock((void*)_Ptr, _Count * 72ul);
    }

    internal static unsafe Element72Allocator* PassThroughAllocator(Element72Allocator* self)
    {
        return self;
    }

    /// <summary>
    /// Reinterprets the holder's own address as the allocator without an offset, so the allocator
    /// is taken to sit at the start of the holder.
    /// </summary>
    internal static unsafe Element72Allocator* CastToAllocatorPointer(Element72AllocatorHolder* self)
    {
        return (Element72Allocator*)self;
    }

    /// <summary>
    /// Copies the int value and returns the destination, so the call can be chained like an
    /// assignment.
    /// </summary>
    internal static unsafe int* AssignInt(int* _Location, int* source)
    {
        *_Location = *source;
        return _Location;
    }

    /// <summary>
    /// Has the same effect as AssignInt: it copies the value and returns the destination address.
    /// </summary>
    internal static unsafe int* CopyInt(int* _Location, int* source)
    {
        *_Location = *source;
        return _Location;
    }

    /// <summary>
    /// Writes the pointer itself, not the int it points at, into the first 8 bytes of the box.
    /// </summary>
    internal static unsafe IntPointerBox* StoreIntAsLong(IntPointerBox* self, int* _Arg)
    {
        *(int**)self = _Arg;
        return self;
    }

    /// <summary>
    /// Copies one element pointer into another slot and returns the slot that was written.
    /// </summary>
    internal static unsafe Element72** AssignPointer(Element72** _Location, Element72** source)
    {
        *_Location = *source;
        return _Location;
    }

    internal static unsafe void AssignUInt(uint* _Obj, uint* source)
    {
        *_Obj = *source;
    }

    /// <summary>
    /// Treats the 16-byte block's address as the allocator's address; nothing is read or copied.
    /// </summary>
    internal static unsafe Element72Allocator* CastToAllocatorValue(NativeBlock16Bytes17* self)
    {
        return (Element72Allocator*)self;
    }

    /// <summary>
    /// Reads the first 8 bytes of the tuple as an int pointer and returns that pointer.
    /// </summary>
    internal static unsafe int* ReadTupleFirst(IntPointerTuple* _Tuple)
    {
        return *(int**)_Tuple;
    }

    internal static unsafe IntPointerTuple* PassThroughTuple(IntPointerTuple* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// This placement overload ignores both the size and the tag and returns _Where unchanged.
    /// Construction then happens in memory the caller already owns.
    /// </summary>
    internal static unsafe void* PlacementNew(ulong size, void* _Where, PlacementScopeA.__clr_placement_new_t tag)
    {
        return _Where;
    }

    /// <summary>
    /// Does nothing with the parser, so calling it leaves the parser's state as it was.
    /// </summary>
    internal static unsafe void ResetFieldsParser(nt.IFtsFieldsParser* parser)
    {
    }

    /// <summary>
    /// Stores the bool pointer in the closure's first slot. Later reads through the closure see the
    /// caller's flag, not a copy of it.
    /// </summary>
    internal static unsafe NativeDatabase.LayoutC2.Closure* StoreBoolPointer(NativeDatabase.LayoutC2.Closure* self, bool* __with_un_indexed)
    {
        *(bool**)self = __with_un_indexed;
        return self;
    }

    /// <summary>
    /// Stores the parser pointer in the first slot of the closure and returns the closure.
    /// </summary>
    internal static unsafe NativeDatabase.LayoutD2.Closure* StoreFieldsParserPointer(NativeDatabase.LayoutD2.Closure* self, nt.FtsFieldsParser* _This)
    {
        *(nt.FtsFieldsParser**)self = _This;
        return self;
    }

    internal static unsafe PairView* CastToCuxPointer(PairTuple* _Tuple)
    {
        return (PairView*)_Tuple;
    }

    internal static unsafe NativeGlobal.GlobalBlock* PassThroughTb(NativeGlobal.GlobalBlock* _Arg)
    {
        return _Arg;
    }

    internal static unsafe AllocatorTag* PassThroughBde(AllocatorTag* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// The container's first 8 bytes hold an element pointer, and this method returns that pointer.
    /// </summary>
    internal static unsafe Element2* ReadUiFromContainer(ElementContainer* _Cont)
    {
        return *(Element2**)_Cont;
    }

    /// <summary>
    /// Works like the other placement overloads: it returns _Where and ignores the size and the
    /// tag.
    /// </summary>
    internal static unsafe void* PlacementNew(ulong size, void* _Where, PlacementScopeB.__clr_placement_new_t tag)
    {
        return _Where;
    }

    /// <summary>
    /// Reports any two argument blocks as equal, whatever they contain.
    /// </summary>
    internal static unsafe bool AlwaysEqualUf(ConstructArgs* self, ConstructArgs* other)
    {
        return true;
    }

    /// <summary>
    /// Hands the owner's single address to ReleaseListNodes as both the list and its node
    /// allocator. This relies on both views starting at offset zero of the owner.
    /// </summary>
    internal static unsafe void ResetGgtNode(NodeListOwner* self)
    {
        ReleaseListNodes((NodeList*)self, (ListNode96Allocator*)self);
    }

    internal static unsafe int Fts5Create(void* context, sbyte** azArg, int nArg, Fts5Tokenizer** ppOut)
    {
        // A null allocation skips argument parsing, so *ppOut becomes null while the method still
        // returns 0.
        nt.CFts5Tokenizer* tokenizer = (nt.CFts5Tokenizer*)@new(1ul);
        bool constructed = false;
        nt.CFts5Tokenizer* result;
        try
        {
            if (tokenizer != null)
            {
                result = ParseTokenizerArgs(tokenizer, azArg, nArg);
            }
            else
            {
                result = null;
            }
            // The flag is set only after ParseTokenizerArgs returns. If that call throws, the
            // finally block sees false, frees the allocation and lets the exception escape without
            // writing *ppOut.
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                // Frees with the same size that was passed to @new above, keeping the allocate and
                // free sizes paired.
                delete((void*)tokenizer, 1ul);
            }
        }
        *ppOut = (Fts5Tokenizer*)result;
        return 0;
    }

    internal static unsafe void Fts5Delete(Fts5Tokenizer* tokenizer_ptr)
    {
        // Releases a tokenizer made by Fts5Create, passing the size used for its allocation.
        delete((void*)tokenizer_ptr, 1ul);
    }

    internal static unsafe int* CastToIntPointer(IntRecord* _Tuple)
    {
        return (int*)_Tuple;
    }

    internal static unsafe ListIterator* ResetGhkNode(ListIterator* self)
    {
        // Resets the iterator through its const-iterator view, which shares the same address, and
        // then returns the mutable iterator.
        ResetListIterator((ListConstIterator*)self);
        return self;
    }

    internal static unsafe ListNodeValue* GetGhkHeaderLink(ListIterator* self)
    {
        // The iterator's first 8 bytes hold a node pointer. The result is that node's address plus
        // 32 bytes, so a node at address N yields N+32.
        return (ListNodeValue*)(*(byte**)self + 32);
    }

    internal static unsafe void ResetGhnNode(NodeListStorage* self)
    {
        ReleaseListNodes((NodeList*)self, (ListNode96Allocator*)self);
    }

    /// <summary>
    /// Only the node is stored; the list argument is accepted but ignored.
    /// </summary>
    internal static unsafe ListIterator* StoreGhkNode(ListIterator* self, ListNode96* node, NodeList* list)
    {
        *(ListNode96**)self = node;
        return self;
    }

    internal static unsafe uint* ReadUIntIterator(uint** _It, ulong _Off)
    {
        // Returns the stored pointer as it is; _Off does not take part in the result.
        return *_It;
    }

    internal static unsafe void NoopGho(NodeListScope* self)
    {
    }

    internal static unsafe ListNodeValue* GetGhmHeaderLink(ListConstIterator* self)
    {
        // Uses the same 32-byte step as GetGhkHeaderLink, here applied to the const iterator.
        return (ListNodeValue*)(*(byte**)self + 32);
    }

    internal static unsafe ListConstIterator* StoreGhmNode(ListConstIterator* self, ListNode96* _Pnode, NodeList* _Plist)
    {
        *(ListNode96**)self = _Pnode;
        return self;
    }

    internal static unsafe NodeList* CastGhnToGhr(NodeListStorage* self)
    {
        return (NodeList*)self;
    }

    internal static unsafe ListNode96Allocator* CastGhnToGht(NodeListStorage* self)
    {
        return (ListNode96Allocator*)self;
    }

    internal static unsafe UintIterator* ComputeIntOffset(BdcRef* self, UintIterator* result, ulong _Offset)
    {
        *(long*)result = (long)_Offset * 4L + *(long*)self;
        return result;
    }

    internal static unsafe void DeallocateNodes96(ListNode96Allocator* _Al, ListNode96* _Ptr)
    {
        // Frees exactly one 96-byte node; array frees go through DeallocateNodes96Count instead.
        DeallocateBlock((void*)_Ptr, 96ul);
    }

    internal static unsafe void NoopRange(uint** _First, uint** _Last)
    {
    }

    internal static unsafe void AssignUIntIterator(uint** _It, uint** _UIt)
    {
        *_It = *_UIt;
    }

    internal static unsafe void CopyUIntIterator(uint** _It, uint** _UIt)
    {
        *_It = *_UIt;
    }

    internal static unsafe void NoopUInt(Allocator* allocator, uint* _Ptr)
    {
    }

    internal static unsafe NodeList* PassThroughGhr(NodeList* _Val)
    {
        return _Val;
    }

    internal static unsafe void DeallocateNodes40(HashNode40Allocator* _Al, HashNode40* _Ptr)
    {
        // Frees one 40-byte hash node.
        DeallocateBlock((void*)_Ptr, 40ul);
    }

    internal static unsafe ListNode96Allocator* CastGidToGht(NativeBlock16Bytes15* self)
    {
        return (ListNode96Allocator*)self;
    }

    internal static unsafe void ResetGhnFromGht(NodeListStorage* self)
    {
        *(ListNode96**)self = CreateListHead((ListNode96Allocator*)self);
    }

    internal static unsafe void NoopGieGhs(HashNodeScope* self, HashNode40* _Ptr)
    {
    }

    internal static unsafe HashNode40Allocator* CastGhjToGhy(HashTable* self)
    {
        return (HashNode40Allocator*)self;
    }

    internal static unsafe ulong GetMaxGhjCount(HashTable* self)
    {
        // Returns a fixed maximum element count that does not depend on self. The same bound
        // guards AllocateGhsNodes40.
        return 461168601842738790ul;
    }

    internal static unsafe IntRecordBase* CastGgoToGgp(IntRecord* self)
    {
        return (IntRecordBase*)self;
    }

    internal static unsafe IntRecord* PassThroughGgo(IntRecord* _Val)
    {
        return _Val;
    }

    /// <summary>
    /// The allocator is not used. The five values go in order to ConstructIntRecordUInt, whose
    /// third and fifth inputs are uint.
    /// </summary>
    internal static unsafe void InvokeGgoInsertUint(HashNode40Allocator* allocator, IntRecord* _Ptr, int* first, int* second, uint* third, int* fourth, uint* fifth)
    {
        ConstructIntRecordUInt(_Ptr, first, second, third, fourth, fifth);
    }

    /// <summary>
    /// The same as InvokeGgoInsertUint, except that all five values are int and go to
    /// ConstructIntRecordInt.
    /// </summary>
    internal static unsafe void InvokeGgoInsertInt(HashNode40Allocator* allocator, IntRecord* _Ptr, int* first, int* second, int* third, int* fourth, int* fifth)
    {
        ConstructIntRecordInt(_Ptr, first, second, third, fourth, fifth);
    }

    internal static unsafe ListNode96* ExchangeGhqPointer(ListNode96** _Val, ListNode96** _New_val)
    {
        // Swaps in the new pointer and returns the old one. If the slot held P and the new value
        // is Q, the slot ends as Q and P is returned.
        ListNode96* old = *_Val;
        *_Val = *_New_val;
        return old;
    }

    internal static unsafe void NoopGhqPointer(ListNode96** _Obj)
    {
    }

    internal static unsafe int* CastGhlToIntPointer(ListNodeValue* _Val)
    {
        return (int*)_Val;
    }

    internal static unsafe ListNodeValue* PassThroughGhl(ListNodeValue* _Val)
    {
        return _Val;
    }

    internal static unsafe void AssignGhqPointer(ListNode96** _Obj, ListNode96** source)
    {
        *_Obj = *source;
    }

    internal static unsafe ListNode96** PassThroughGhqPointer(ListNode96** _Arg)
    {
        return _Arg;
    }

    internal static unsafe ListNode96** PassThroughGhqPointerArg(ListNode96** _Arg)
    {
        return _Arg;
    }

    internal static unsafe uint** PassThroughUIntPointer(uint** _Arg)
    {
        return _Arg;
    }

    internal static unsafe uint** PassThroughUIntPointerArg(uint** _Arg)
    {
        return _Arg;
    }

    internal static unsafe void NoopUIntLocation(uint* _Location)
    {
    }

    internal static unsafe void NoopGgoPointer(HashNode40Allocator* allocator, IntRecord* _Ptr)
    {
    }

    internal static unsafe void DeallocateGhsArray(HashNode40Allocator* _Al, HashNode40* _Ptr)
    {
        DeallocateBlock((void*)_Ptr, 40ul);
    }

    internal static unsafe ListNode96* ExchangeGhqFromVoid(ListNode96** _Val, void** _New_val)
    {
        // Works like ExchangeGhqPointer, but the new value is read through a void pointer and cast
        // to a node pointer.
        ListNode96* old = *_Val;
        *_Val = (ListNode96*)*_New_val;
        return old;
    }

    internal static unsafe void AssignGhsPointer(HashNode40** _Obj, HashNode40** source)
    {
        *_Obj = *source;
    }

    internal static unsafe void DeallocateNodes96Count(ListNode96Allocator* _Al, ListNode96* _Ptr, ulong _Count)
    {
        // Frees _Count 96-byte nodes as one block, so 3 nodes pass 288 bytes.
        DeallocateBlock((void*)_Ptr, _Count * 96ul);
    }

    internal static unsafe NodeList* CastGhnToGhrValue(NodeListStorage* self)
    {
        return (NodeList*)self;
    }

    internal static unsafe ArrayView* CastGhnToFkp(NodeListStorage* self)
    {
        return (ArrayView*)self;
    }

    internal static unsafe ulong GetMaxFkpCount(NodeListStorage* self)
    {
        // Returns a fixed maximum count that does not depend on self. The same bound appears in
        // GetMaxGhtCount and AllocateNodes96.
        return 192153584101141162ul;
    }

    internal static unsafe IntRecordHolder* CastGgpToGgq(IntRecordBase* self)
    {
        return (IntRecordHolder*)self;
    }

    internal static unsafe HashNode40Allocator* CastGikToGhy(HashTableBase* self)
    {
        return (HashNode40Allocator*)self;
    }

    internal static unsafe ulong GetMaxGhyCount(HashNode40Allocator* allocator)
    {
        return 461168601842738790ul;
    }

    internal static unsafe HashNode40Allocator* CastGhjToGhyValue(HashTable* self)
    {
        return (HashNode40Allocator*)self;
    }

    internal static unsafe IntRecord* InvokeGgoInsertUintLocation(IntRecord* _Location, int* first, int* second, uint* third, int* fourth, uint* fifth)
    {
        // Returns whatever ConstructIntRecordUInt returns for the record built at _Location.
        return ConstructIntRecordUInt(_Location, first, second, third, fourth, fifth);
    }

    internal static unsafe IntRecord* InvokeGgoInsertIntLocation(IntRecord* _Location, int* first, int* second, int* third, int* fourth, int* fifth)
    {
        return ConstructIntRecordInt(_Location, first, second, third, fourth, fifth);
    }

    internal static unsafe ListNode96** PassThroughGhqPointerValue(ListNode96** _Val)
    {
        return _Val;
    }

    internal static unsafe ListNode96** PassThroughGhqPointerRef(ListNode96** _Arg)
    {
        return _Arg;
    }

    internal static unsafe ListNode96** StoreGhqPointer(ListNode96** _Location, ListNode96** source)
    {
        *_Location = *source;
        return _Location;
    }

    internal static unsafe void NoopGgoLocation(IntRecord* _Location)
    {
    }

    internal static unsafe void NoopGhsPointer(HashNode40** _Obj)
    {
    }

    internal static unsafe HashNode40** PassThroughGhsPointerValue(HashNode40** _Val)
    {
        return _Val;
    }

    internal static unsafe HashNode40** PassThroughGhsPointerArg(HashNode40** _Arg)
    {
        return _Arg;
    }

    internal static unsafe HashNode40** StoreGhsPointer(HashNode40** _Location, HashNode40** source)
    {
        *_Location = *source;
        return _Location;
    }

    internal static unsafe void AssignGhqPointerCopy(ListNode96** _Obj, ListNode96** source)
    {
        *_Obj = *source;
    }

    internal static unsafe raw_view* ReadRawViewIterator(RawViewIterator* _It)
    {
        return *(raw_view**)_It;
    }

    internal static unsafe NodeList* PassThroughGhrValue(NodeList* _Val)
    {
        return _Val;
    }

    internal static unsafe ulong GetGimSize16(RawViewArray* self)
    {
        // Returns 16 whatever array is passed; this matches the 16-byte step used by the raw_view
        // iterators below.
        return 16ul;
    }

    internal static unsafe RawViewIterator* StoreGimIterator(RawViewArray* self, RawViewIterator* result)
    {
        *(RawViewArray**)result = self;
        return result;
    }

    internal static unsafe ArrayView* CastGibToFkp(NativeBlock16Bytes111* self)
    {
        return (ArrayView*)self;
    }

    internal static unsafe ulong GetMaxGhtCount(ListNode96Allocator* allocator)
    {
        return 192153584101141162ul;
    }

    internal static unsafe ListNode96* AllocateNodes96(ListNode96Allocator* self, ulong _Count)
    {
        // Counts above the bound reach ThrowLengthError before a size is computed. The zero, large
        // and small routes then follow the same pattern as AllocateElements72.
        if (_Count > 192153584101141162ul)
        {
            ThrowLengthError();
        }
        // Each node is 96 bytes. Forty nodes give 3840 bytes and go to @new, while 43 nodes give
        // 4128 bytes and go to AllocateLargeBlock.
        ulong size = _Count * 96ul;
        void* memory;
        if (size == 0ul)
        {
            memory = null;
        }
        else if (size >= 4096ul)
        {
            memory = AllocateLargeBlock(size);
        }
        else
        {
            memory = @new(size);
        }
        return (ListNode96*)memory;
    }

    internal static unsafe void DeallocateNodes96Array(ListNode96Allocator* self, ListNode96* _Ptr, ulong _Count)
    {
        // Passes DeallocateBlock the count times 96, matching the size used by AllocateNodes96 for
        // that count.
        DeallocateBlock((void*)_Ptr, _Count * 96ul);
    }

    internal static unsafe ListNode96Allocator* PassThroughGht(ListNode96Allocator* self)
    {
        return self;
    }

    internal static unsafe ListNode96Allocator* CastGhnToGhtValue(NodeListStorage* self)
    {
        return (ListNode96Allocator*)self;
    }

    internal static unsafe absl.strings_internal.SplitIterator* InitGinFromGhg(absl.strings_internal.Splitter* splitter, absl.strings_internal.SplitIterator* result)
    {
        // Starts the split iterator in its initial state, tied to the given splitter. The result
        // buffer is filled in place and returned.
        InitSplitIterator(result, absl.strings_internal.SplitIterator.State.kInitState, splitter);
        return result;
    }

    internal static unsafe IntKeyBase* CastGgqToGgr(IntRecordHolder* self)
    {
        return (IntKeyBase*)self;
    }

    internal static unsafe HashNode40Allocator* CastGikToGhyValue(HashTableBase* self)
    {
        return (HashNode40Allocator*)self;
    }

    internal static unsafe void DeallocateGhsNodesCount(HashNode40Allocator* _Al, HashNode40* _Ptr, ulong _Count)
    {
        DeallocateBlock((void*)_Ptr, _Count * 40ul);
    }

    internal static unsafe HashNode40* AllocateGhsNodes40(HashNode40Allocator* self, ulong _Count)
    {
        // Uses the same bound as GetMaxGhjCount and GetMaxGhyCount, so those functions report what
        // this allocator accepts.
        if (_Count > 461168601842738790ul)
        {
            ThrowLengthError();
        }
        // Each node is 40 bytes. Up to 102 nodes (4080 bytes) go to @new, and 103 nodes (4120
        // bytes) cross into AllocateLargeBlock.
        ulong size = _Count * 40ul;
        void* memory;
        if (size == 0ul)
        {
            memory = null;
        }
        else if (size >= 4096ul)
        {
            memory = AllocateLargeBlock(size);
        }
        else
        {
            memory = @new(size);
        }
        return (HashNode40*)memory;
    }

    internal static unsafe void DeallocateGhsNodesArray(HashNode40Allocator* self, HashNode40* _Ptr, ulong _Count)
    {
        // Frees with the count times 40, so 5 nodes pass 200 bytes.
        DeallocateBlock((void*)_Ptr, _Count * 40ul);
    }

    internal static unsafe bool EqualGgs(IntKey* self, IntKey* _Right)
    {
        // Two keys compare equal when their first 4-byte ints match; any later bytes are ignored.
        return *(int*)self == *(int*)_Right;
    }

    internal static unsafe ListNode96** AssignGhqPointerLocation(ListNode96** _Location, ListNode96** source)
    {
        *_Location = *source;
        return _Location;
    }

    internal static unsafe void NoopGgnRange(RawViewIterator* _First, RawViewIterator* _Last)
    {
    }

    internal static unsafe raw_view* ReadRawViewFromIterator(RawViewIterator* self)
    {
        return *(raw_view**)self;
    }

    internal static unsafe RawViewIterator* AdvanceGgnIterator(RawViewIterator* self, long _Off)
    {
        *(long*)self = *(long*)self + _Off * 16L;
        return self;
    }

    internal static unsafe ListNode96Allocator* CastGidToGhtValue(NativeBlock16Bytes15* self)
    {
        return (ListNode96Allocator*)self;
    }

    internal static unsafe IntKey* CastGgrToGgs(IntKeyBase* self)
    {
        return (IntKey*)self;
    }

    internal static unsafe void ResetGhjState(HashTable* self)
    {
        // Hands the whole table to ResetHashTable, which does the actual work.
        ResetHashTable(self);
    }

    internal static unsafe raw_view** PassThroughRawViewPointer(raw_view** _Arg)
    {
        return _Arg;
    }

    internal static unsafe raw_view* ReadRawViewFromPointer(raw_view** _It)
    {
        return *_It;
    }

    internal static unsafe raw_view* ReadRawViewFromGio(RawViewConstIterator* self)
    {
        return *(raw_view**)self;
    }

    internal static unsafe RawViewConstIterator* AdvanceGioIterator(RawViewConstIterator* self, long _Off)
    {
        *(long*)self = *(long*)self + _Off * 16L;
        return self;
    }

    internal static unsafe ConstructArgs* CastGgsToUf(IntKey* self)
    {
        return (ConstructArgs*)self;
    }

    internal static unsafe IntCell* AssignGipFromInt(IntCell* self, int* _Arg)
    {
        *(int*)self = *_Arg;
        return self;
    }

    internal static unsafe raw_view* PassThroughRawView(raw_view* _Arg)
    {
        return _Arg;
    }

    internal static unsafe IntCell* AssignGipFromUInt(IntCell* self, uint* _Arg)
    {
        *(int*)self = *(int*)_Arg;
        return self;
    }

    internal static unsafe IntCell* AssignGipFromIntPointer(IntCell* self, int* _Arg)
    {
        *(int*)self = *_Arg;
        return self;
    }

    internal static unsafe void AssignGhsPointerCopy(HashNode40** _Obj, HashNode40** source)
    {
        *_Obj = *source;
    }

    internal static unsafe HashNode40Allocator* PassThroughGhy(HashNode40Allocator* self)
    {
        return self;
    }

    internal static unsafe IntKey* AssignGgsFromUInt(IntKey* self, _Exact_args_t tag, uint* _This_arg)
    {
        *(int*)self = *(int*)_This_arg;
        return self;
    }

    internal static unsafe IntKey* AssignGgsFromInt(IntKey* self, _Exact_args_t tag, int* _This_arg)
    {
        *(int*)self = *_This_arg;
        return self;
    }

    internal static unsafe HashNode40** PassThroughGhsPointerRef(HashNode40** _Arg)
    {
        return _Arg;
    }

    internal static unsafe HashNode40** StoreGhsPointerLocation(HashNode40** _Location, HashNode40** source)
    {
        *_Location = *source;
        return _Location;
    }

    internal static unsafe void* PlacementNew(ulong size, void* _Where, PlacementScopeC.__clr_placement_new_t tag)
    {
        return _Where;
    }

    /// <summary>
    /// This placement delete does nothing, matching the placement new overloads that never
    /// allocate.
    /// </summary>
    internal static unsafe void delete(void* pointer, void* place, PlacementScopeC.__clr_placement_new_t tag)
    {
    }

    internal static unsafe tm* localtime(long* _Time)
    {
        // Forwards the 64-bit time value to _localtime64 and returns its result untouched.
        return _localtime64(_Time);
    }

    internal static unsafe bool ReadByteFromFile(sbyte* _Byte, _iobuf* _File)
    {
        // fgetc gives a value from 0 to 255, or -1 at end of file or on error. On -1 the method
        // returns false and leaves *_Byte as it was.
        int ch = fgetc(_File);
        if (ch == -1)
        {
            return false;
        }
        *_Byte = (sbyte)ch;
        return true;
    }

    internal static unsafe bool WriteByteToFile(sbyte _Byte, _iobuf* _File)
    {
        // Succeeds unless fputc returns -1.
        return fputc(_Byte, _File) != -1;
    }

    internal static unsafe bool UngetByteFromFile(sbyte* _Byte, _iobuf* _File)
    {
        // Casting through byte turns a negative sbyte such as -1 into 255 before ungetc sees it.
        // Without the cast, a -1 byte would reach ungetc as -1, the end-of-file value, and could
        // not be pushed back.
        return ungetc((byte)(*_Byte), _File) != -1;
    }

    internal static unsafe void CopyValueToBaa(ByteIterator* v, Hcp.fmt.Value* value)
    {
        // Note the reversed order: the value slot goes first and the iterator second.
        CopyFormatArg((ValueSlot*)value, v);
    }

    internal static unsafe void ReleaseTaskQueue(nt.DbTaskQueue* queue)
    {
        // Releases the queue through its AllocatorBase view at the same address.
        ReleaseAllocatorBase((AllocatorBase*)queue);
    }

    internal static unsafe void ResetGjrNode(BlockSlotOwner* self)
    {
        // Like ResetGgtNode, passes one address both as the releaser and as the allocator.
        ReleaseBlockSlots((BlockSlotReleaser*)self, (BlockAllocator2*)self);
    }

    internal static unsafe void ResetGjsNode(Slot56Owner* self)
    {
        ReleaseSlot56Nodes((SlotReleaser*)self, (Slot56Allocator*)self);
    }

    internal static unsafe void ResetGjtNode(Slot72Owner* self)
    {
        ReleaseSlot72Nodes((Slot72Releaser*)self, (Slot72Allocator*)self);
    }

    internal static void ConfigurePageLimits(int pages_num)
    {
        // Stores the raw count, then its derived limits. A count of 3 gives 3, 6, 30 and 614400.
        pagesLimit = pages_num;
        doublePagesLimit = pages_num * 2;
        tenfoldPagesLimit = pages_num * 10;
        pagesByteLimit = pages_num * 204800;
    }

    internal static unsafe void ResetDbConnection(nt.CDbConnection* connection)
    {
        // Closes the connection with 0 as the second argument; the meaning of that value is
        // decided inside CloseDbConnection.
        CloseDbConnection(connection, 0);
    }

    internal static unsafe bool IsNullEvk(OpaqueBlock62* _Left, void* unused)
    {
        // The block counts as null when its first 8 bytes are zero. The second parameter is
        // ignored.
        return *(long*)_Left == 0L;
    }

    internal static unsafe nt.IDbEvents* ReadDbEvents(BlzHolder* self)
    {
        return *(nt.IDbEvents**)self;
    }

    internal static unsafe SlotHandleIterator* AssignGiuFromGiq(SlotHandleIterator* self, BlockSlotIterator* _It)
    {
        *(long*)self = *(long*)_It;
        return self;
    }

    internal static unsafe Slot40* ReadGlvFromIterator(Slot40Iterator* _It)
    {
        return *(Slot40**)_It;
    }

    internal static unsafe NativeDatabase.LayoutE2.Closure* PassThroughGir(NativeDatabase.LayoutE2.Closure* self, NativeDatabase.LayoutE2.Closure* _Func)
    {
        // Returns self unchanged; _Func is neither read nor copied.
        return self;
    }

    internal static unsafe bool IsNullEzq(MemoryBlock* _Left, void* unused)
    {
        // Uses the same test as IsNullEvk: it checks whether the first 8 bytes are zero.
        return *(long*)_Left == 0L;
    }

    internal static unsafe bool IsNullGkp(OpaqueBlock88* _Left, void* unused)
    {
        return *(long*)_Left == 0L;
    }

    internal static unsafe nt.CTransCommand* ReadTransCommand(OpaqueBlock75* self)
    {
        // Returns the command pointer stored in the block's first 8 bytes.
        return *(nt.CTransCommand**)self;
    }

    internal static unsafe nt.DbSqliteHandle* ReadDbSqliteHandle(OpaqueBlock88* self)
    {
        return *(nt.DbSqliteHandle**)self;
    }

    internal static unsafe Element2* ForwardUiFromBba(ElementPointer* self, Element2* result)
    {
        // Delegates to ForwardElement, which fills result and returns a pointer.
        return ForwardElement(self, result);
    }

    internal static unsafe OpaqueBlock88* ForwardGkpFromGkv(OpaqueBlock88Holder* self, OpaqueBlock88* result)
    {
        return ForwardOpaqueBlock(self, result);
    }

    internal static unsafe OpaqueBlock88* ForwardGkpFromGkvTwo(OpaqueBlock88Holder* self, OpaqueBlock88* result)
    {
        // Differs from ForwardGkpFromGkv only in that it calls ForwardOpaqueBlockAlt.
        return ForwardOpaqueBlockAlt(self, result);
    }

    internal static unsafe void DisposeGms(OpaqueBlock78* self)
    {
        DisposeOpaqueBlock78Base((OpaqueBlock78Base*)self);
    }

    internal static unsafe void DisposeGmm(OpaqueBlock55* self)
    {
        DisposeOpaqueBlock55Base((OpaqueBlock55Base*)self);
    }

    internal static unsafe Slot40* ReadGlvFromGlt(Slot40List* self)
    {
        return *(Slot40**)self;
    }

    internal static unsafe Slot40Iterator* AssignGisFromGlv(Slot40Iterator* self, Slot40* node, _Container_base0* container)
    {
        *(Slot40**)self = node;
        return self;
    }

    internal static unsafe Slot40Iterator* CopyGisFromGlt(Slot40List* self, Slot40Iterator* result)
    {
        *(long*)result = *(long*)self;
        return result;
    }

    internal static unsafe void DisposeGlt(Slot40List* self)
    {
        ReleaseSlot40List(self);
    }

    internal static unsafe Slot40Allocator* PassThroughGlu(Slot40Allocator* self)
    {
        return self;
    }

    internal static unsafe Slot72Value* GetGmcHeaderLink(Slot72Iterator* self)
    {
        // Follows the same layout as GetGhkHeaderLink: the value lies 32 bytes past the node the
        // iterator points to.
        return (Slot72Value*)(*(byte**)self + 32);
    }

    internal static unsafe bool EqualGmd(NativeBlock8_02* self, NativeBlock8_02* _Right)
    {
        // Compares the two 8-byte node pointers, so iterators are equal only when they point at
        // the same node.
        return *(long*)self == *(long*)_Right;
    }

    internal static unsafe Slot72Iterator* CopyGitFromGlx(Slot72List* self, Slot72Iterator* result)
    {
        *(long*)result = *(long*)self;
        return result;
    }

    internal static unsafe void ResetGlxNode(Slot72List* self)
    {
        ReleaseSlot72Nodes((Slot72Releaser*)self, (Slot72Allocator*)self);
    }

    internal static unsafe Slot56List* DisposeGme(Slot56List* self)
    {
        // Releases the list's contents through its base view and returns the same list address.
        ReleaseSlot56List((Slot56ListBase*)self);
        return self;
    }

    internal static unsafe OpaqueBlock11* GetGmfHeaderLink(Slot56List* self)
    {
        return (OpaqueBlock11*)(*(byte**)self + 32);
    }

    internal static unsafe void ResetGlyNode(Slot56Storage* self)
    {
        ReleaseSlot56Nodes((SlotReleaser*)self, (Slot56Allocator*)self);
    }

    internal static unsafe OpaqueBlock88* ReadGkpFromGkv(OpaqueBlock88Holder* self)
    {
        return *(OpaqueBlock88**)self;
    }

    internal static unsafe void AssignGkvIfDifferent(OpaqueBlock88Holder* self, OpaqueBlock88Holder* _Right)
    {
        // Copying a holder onto itself does nothing; CopyOpaqueBlock88 runs only when the
        // addresses differ.
        if (self != _Right)
        {
            CopyOpaqueBlock88((OpaqueBlock88Base*)self, (OpaqueBlock88Base*)_Right);
        }
    }

    internal static unsafe OpaqueBlock88Holder* PassThroughGkv(OpaqueBlock88Holder* _Val)
    {
        return _Val;
    }

    internal static unsafe void DisposeGkv(OpaqueBlock88Holder* self)
    {
        ReleaseOpaqueBlock88Holder(self);
    }

    internal static unsafe SlotHandle* GetGmgHeaderLink(BlockSlotIterator* self)
    {
        // Points 32 bytes into the node held by the iterator.
        return (SlotHandle*)(*(byte**)self + 32);
    }

    internal static unsafe bool EqualGmh(NativeBlock8_22* self, NativeBlock8_22* _Right)
    {
        return *(long*)self == *(long*)_Right;
    }

    internal static unsafe BlockSlotIterator* CopyGiqFromGmi(RawAllocator2* self, BlockSlotIterator* result)
    {
        *(long*)result = *(long*)self;
        return result;
    }

    internal static unsafe void ResetGmiNode(RawAllocator2* self)
    {
        ReleaseBlockSlots((BlockSlotReleaser*)self, (BlockAllocator2*)self);
    }

    internal static unsafe MemoryBlock* GetEzqLink16(MemoryBlockOwner* self)
    {
        // Unlike the 32-byte header links, this one lies 16 bytes past the pointer stored in the
        // owner.
        return (MemoryBlock*)(*(byte**)self + 16);
    }

    internal static unsafe void DisposeGkp(OpaqueBlock88* self)
    {
        DestroyOpaqueBlock88((OpaqueBlock88Core*)self);
    }

    internal static unsafe uint* CastBdcToUIntPointer(BdcRef* self)
    {
        // Reads the base pointer held in self; ComputeIntOffset adds its offsets to this same
        // base.
        return *(uint**)self;
    }

    internal static unsafe NativeDatabase.LayoutE2.Closure* AssignGirOperator(NativeDatabase.LayoutE2.Closure* self, NativeDatabase.LayoutE2.Closure* other)
    {
        // Returns self and copies nothing from other.
        return self;
    }

    internal static unsafe Slot72Iterator* InitGitFromPair(Slot72Iterator* self, BlockSlot72Ref* node, Slot72Releaser* owner)
    {
        *(BlockSlot72Ref**)self = node;
        return self;
    }

    internal static unsafe Slot56Ref* InitGmpFromPair(Slot56Ref* self, Slot56* node, SlotReleaser* owner)
    {
        *(Slot56**)self = node;
        return self;
    }

    internal static unsafe Slot56List* InitGmeFromPair(Slot56List* self, Slot56* node, SlotReleaser* owner)
    {
        *(Slot56**)self = node;
        return self;
    }

    internal static unsafe BlockSlotIterator* InitGiqFromPair(BlockSlotIterator* self, BlockSlot72* node, BlockSlotReleaser* owner)
    {
        *(BlockSlot72**)self = node;
        return self;
    }

    internal static unsafe NativeBlock8_02* InitGmdFromPair(NativeBlock8_02* self, BlockSlot72Ref* node, Slot72Releaser* owner)
    {
        *(BlockSlot72Ref**)self = node;
        // Stores only the node pointer, which EqualGmd later compares.
        return self;
    }

    internal static unsafe NativeBlock8_29* InitGmvFromPair(NativeBlock8_29* self, Slot56* node, SlotReleaser* owner)
    {
        *(Slot56**)self = node;
        return self;
    }

    internal static unsafe NativeBlock8_22* InitGmhFromPair(NativeBlock8_22* self, BlockSlot72* node, BlockSlotReleaser* owner)
    {
        *(BlockSlot72**)self = node;
        return self;
    }

    internal static unsafe ByteIterator* PassThroughAfq(ByteIterator* _Arg)
    {
        // From here on, the pass-through methods return their argument without reading or changing
        // what it points to.
        return _Arg;
    }

    internal static unsafe NativeDatabase.LayoutF2.Closure* PassThroughGju(NativeDatabase.LayoutF2.Closure* _Arg)
    {
        return _Arg;
    }

    internal static unsafe NativeDatabase.LayoutG2.Closure* PassThroughGkj(NativeDatabase.LayoutG2.Closure* _Arg)
    {
        return _Arg;
    }

    internal static unsafe NativeDatabase.LayoutH2.Closure* PassThroughGkk(NativeDatabase.LayoutH2.Closure* _Arg)
    {
        return _Arg;
    }

    internal static unsafe NativeDatabase.LayoutI2.Closure* PassThroughGkl(NativeDatabase.LayoutI2.Closure* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void NoopGiqRange(BlockSlotIterator* _First, BlockSlotIterator* _Last)
    {
    }

    internal static unsafe SlotHandleIterator* PassThroughGiuIterator(SlotHandleIterator* _It)
    {
        return _It;
    }

    internal static unsafe SlotHandleIterator* PassThroughGiuArg(SlotHandleIterator* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void NoopGisRange(Slot40Iterator* _First, Slot40Iterator* _Last)
    {
    }

    internal static unsafe OpaqueBlock62* PassThroughEvk2(OpaqueBlock62* _Arg)
    {
        return _Arg;
    }

    internal static unsafe BltHandle* PassThroughBlt2(BltHandle* _Arg)
    {
        return _Arg;
    }

    internal static unsafe NativeDatabase.LayoutJ17.Closure* PassThroughGkn(NativeDatabase.LayoutJ17.Closure* _Arg)
    {
        return _Arg;
    }

    internal static unsafe nt.BackupMasterInfoCommand* PassThroughBackupCommand(nt.BackupMasterInfoCommand* _Val)
    {
        return _Val;
    }

    internal static unsafe NativeDatabase.LayoutK2.Closure* PassThroughGko(NativeDatabase.LayoutK2.Closure* _Arg)
    {
        return _Arg;
    }

    internal static unsafe AllocatorBase* PassThroughFlq(AllocatorBase* _Arg)
    {
        return _Arg;
    }

    internal static unsafe OpaqueBlock14* PassThroughGks(OpaqueBlock14* _Arg)
    {
        return _Arg;
    }

    internal static unsafe NativeDatabase.LayoutL2.Closure* PassThroughGkr(NativeDatabase.LayoutL2.Closure* _Arg)
    {
        return _Arg;
    }

    internal static unsafe NativeDatabase.LayoutM2.Closure* PassThroughGkq(NativeDatabase.LayoutM2.Closure* _Arg)
    {
        return _Arg;
    }

    internal static unsafe NativeDatabase.LayoutN2.Closure* PassThroughGkt(NativeDatabase.LayoutN2.Closure* _Arg)
    {
        return _Arg;
    }

    internal static unsafe OpaqueBlock88* PassThroughGkpArg(OpaqueBlock88* _Arg)
    {
        return _Arg;
    }

    internal static unsafe OpaqueBlock88* PassThroughGkpArgTwo(OpaqueBlock88* _Arg)
    {
        return _Arg;
    }

    internal static unsafe NativeDatabase.LayoutO2.Closure* PassThroughGku(NativeDatabase.LayoutO2.Closure* _Arg)
    {
        return _Arg;
    }

    internal static unsafe ByteIterator* PassThroughAfqArg(ByteIterator* _Arg)
    {
        return _Arg;
    }

    internal static unsafe nt.DbSqliteHandle* PassThroughDbSqliteHandle(nt.DbSqliteHandle* _Val)
    {
        return _Val;
    }

    internal static unsafe NativeDatabase.LayoutP2.Closure* PassThroughGkw(NativeDatabase.LayoutP2.Closure* _Arg)
    {
        return _Arg;
    }

    internal static unsafe NativeDatabase.LayoutQ2.Closure* PassThroughGkx(NativeDatabase.LayoutQ2.Closure* _Arg)
    {
        return _Arg;
    }

    internal static unsafe NativeDatabase.LayoutR25.Closure* PassThroughGky(NativeDatabase.LayoutR25.Closure* _Arg)
    {
        return _Arg;
    }

    internal static unsafe NativeDatabase.LayoutA2.OpaqueBlock56* PassThroughGkz(NativeDatabase.LayoutA2.OpaqueBlock56* _Arg)
    {
        return _Arg;
    }

    internal static unsafe NativeDatabase.LayoutS2.Closure* PassThroughGla(NativeDatabase.LayoutS2.Closure* _Arg)
    {
        return _Arg;
    }

    internal static unsafe NativeDatabase.LayoutB2.OpaqueBlock80C* PassThroughGlb(NativeDatabase.LayoutB2.OpaqueBlock80C* _Arg)
    {
        return _Arg;
    }

    internal static unsafe NativeDatabase.LayoutT2.Closure* PassThroughGlc(NativeDatabase.LayoutT2.Closure* _Arg)
    {
        return _Arg;
    }

    internal static unsafe NativeDatabase.LayoutU2.Closure* PassThroughGld(NativeDatabase.LayoutU2.Closure* _Arg)
    {
        return _Arg;
    }

    internal static unsafe NativeDatabase.LayoutV2.Closure* PassThroughGle(NativeDatabase.LayoutV2.Closure* _Arg)
    {
        return _Arg;
    }

    internal static unsafe nt.CWalCheckPointCommand* PassThroughWalCheckPointCommand(nt.CWalCheckPointCommand* _Val)
    {
        return _Val;
    }

    internal static unsafe Slot40* PassThroughGlvPointer(Slot40* _Ptr)
    {
        // Returns the slot pointer unchanged.
        return _Ptr;
    }

    internal static unsafe NativeValueBlock* PassThroughGnv(NativeValueBlock* _Val)
    {
        return _Val;
    }

    /// <summary>
    /// Does nothing for the pair of allocators.
    /// </summary>
    internal static unsafe void NoopGnzRange(Slot16Allocator* _Left, Slot16Allocator* _Right)
    {
    }

    internal static unsafe OpaqueBlock88* PassThroughGkpPointer(OpaqueBlock88* _Ptr)
    {
        return _Ptr;
    }

    internal static unsafe void DisposeGnzGkp(Slot16Allocator* allocator, OpaqueBlock88* _Ptr)
    {
        // Only the block goes to DestroyOpaqueBlock88; the allocator argument is not used here.
        DestroyOpaqueBlock88((OpaqueBlock88Core*)_Ptr);
    }

    internal static unsafe NativeFunctionBlock* PassThroughFmf(NativeFunctionBlock* _Val)
    {
        return _Val;
    }

    internal static unsafe OpaqueBlock88* PassThroughGkpValue(OpaqueBlock88* _Arg)
    {
        return _Arg;
    }

    internal static unsafe SlotHandle* PassThroughGmg(SlotHandle* _Val)
    {
        return _Val;
    }

    internal static unsafe Slot72Value* PassThroughGmc(Slot72Value* _Val)
    {
        return _Val;
    }

    internal static unsafe NativeRecord1* PassThroughGjm(NativeRecord1* self)
    {
        // These record pass-throughs return self unchanged, one for each record type.
        return self;
    }

    internal static unsafe NativeRecord2* PassThroughGjl(NativeRecord2* self)
    {
        return self;
    }

    internal static unsafe NativeRecord3* PassThroughGjk(NativeRecord3* self)
    {
        return self;
    }

    internal static unsafe NativeRecord4* PassThroughGjj(NativeRecord4* self)
    {
        return self;
    }

    internal static unsafe NativeRecord5* PassThroughGji(NativeRecord5* self)
    {
        return self;
    }

    internal static unsafe NativeRecord6* PassThroughGjh(NativeRecord6* self)
    {
        return self;
    }

    internal static unsafe NativeRecord7* PassThroughGjg(NativeRecord7* self)
    {
        return self;
    }
}
