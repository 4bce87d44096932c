/*
 * Small pointer helpers used by container, tree, allocator and session code through raw addresses.
 * Most methods reinterpret a pointer as another type, store or copy one 8-byte word, or return
 * their argument unchanged. Allocation and release forward a count and a fixed element size of 8,
 * 40 or 56 bytes to aeqm and aeqn, and each release uses the same size as its matching allocate. A
 * few methods pair up and must be called in order: a Reinit/Destroy pair on the same object, or
 * StartCycleDog before StopCycleDog. No state is shared between methods except the memory the
 * caller passes in.
 */
using System.Runtime.InteropServices;
using beast.http;
using beast.http.detail;
using boost;
using boost.asio;
using boost.asio.detail;
using boost.intrusive;
using boost.move_detail;
using boost.system;
using Wellavio;
using std;
using static beast.http.detail.field_table;

internal unsafe partial class Module1
{
    /// <summary>
    /// Writes the node's address into the first 8 bytes of the iterator and returns the same
    /// iterator so the call can be chained. The list argument is not read. SetTreeNodeHead and
    /// SetSentinelNode below do the same store.
    /// </summary>
    internal static mc* SetNodeHead(mc* iterator, ox* node, ow* list)
    {
        *(long*)iterator = (long)node;
        return iterator;
    }

    /// <summary>
    /// The Cast* helpers only reinterpret the pointer. The address is unchanged and no memory is
    /// read, so the result is valid only as long as the storage it points into.
    /// </summary>
    internal static ox** CastToNodePtrPtr(uc* storage)
    {
        return (ox**)storage;
    }

    internal static ow* CastToListPtr(uc* storage)
    {
        return (ow*)storage;
    }

    /// <summary>
    /// The tree argument is ignored; only the value pointer is reinterpreted.
    /// </summary>
    internal static int* CastToIntPtr(ud* tree, md* value)
    {
        return (int*)value;
    }

    /// <summary>
    /// Returns a fixed bound no matter which allocator is passed. Both arguments are ignored, so
    /// every allocator of this kind reports the same limit.
    /// </summary>
    internal static ulong MaxElementCount(awz* allocator, _Nil nil)
    {
        return 2305843009213693951L;
    }

    internal static awz* CastToVectorBase(SizedBlock24_48* vector)
    {
        return (awz*)vector;
    }

    /// <summary>
    /// Reads the base address stored in the vector's first 8 bytes and adds position scaled by 8.
    /// Example: base 0x1000 and position 3 give 0x1000 + 24 = 0x1018. There is no bounds check
    /// against the vector's size.
    /// </summary>
    internal static aot* OffsetPointer(auz* vector, ulong position)
    {
        return (aot*)((long)(position * 8UL) + *(long*)vector);
    }

    /// <summary>
    /// Copies one 8-byte word, the pointer value itself, from source into destination. The object
    /// the pointer refers to is not copied.
    /// </summary>
    internal static aot* CopyPointer(apg* source, aot* destination)
    {
        *(long*)destination = *(long*)source;
        return destination;
    }

    /// <summary>
    /// Hands the node to aeqn with a count of 1 and an element size of 40. This matches the size
    /// AllocateAtrBlock passes to aeqm. The allocator argument is not used.
    /// </summary>
    internal static void DeallocateNodeBlock(axb* allocator, atr* node)
    {
        aeqn((void*)node, 1UL, 40UL);
    }

    internal static aot* CopyPointerTo(asx* source, aot* destination)
    {
        *(long*)destination = *(long*)source;
        return destination;
    }

    internal static float* CastToFloatPtr(arh* value)
    {
        return (float*)value;
    }

    internal static uz* CastToUzPtr(ut* value)
    {
        return (uz*)value;
    }

    internal static ow* CastUzToListPtr(uz* value)
    {
        return (ow*)value;
    }

    internal static fk* SetTreeNodeHead(fk* iterator, ox* node, ow* list)
    {
        *(long*)iterator = (long)node;
        return iterator;
    }

    internal static tx* SetSentinelNode(tx* iterator, ox* node, ow* list)
    {
        *(long*)iterator = (long)node;
        return iterator;
    }

    internal static awz* CastToVectorBase2(avj* vector)
    {
        return (awz*)vector;
    }

    internal static ulong MaxSizeForList(axe* allocator)
    {
        return 2305843009213693951L;
    }

    internal static aot** CastToPointerPtr(SizedBlock24_48* vector)
    {
        return (aot**)vector;
    }

    /// <summary>
    /// Forwards every argument to ahzm. It then returns the same result pointer it was given, so
    /// the caller reads the outcome from result.
    /// </summary>
    internal static SizedBlock8_111* InsertNCopies(auz* vector, SizedBlock8_111* result, SizedBlock8_83 where, ulong count, aot* value)
    {
        ahzm(vector, result, where, count, value);
        return result;
    }

    /// <summary>
    /// Copies the vector's first word, the same base address that OffsetPointer reads, into the
    /// iterator. The result therefore points at element 0.
    /// </summary>
    internal static SizedBlock8_111* CopyIteratorFrom(auz* vector, SizedBlock8_111* result)
    {
        *(long*)result = *(long*)vector;
        return result;
    }

    /// <summary>
    /// Releases count blocks of 40 bytes each through aeqn. The count must be the one used when the
    /// blocks were allocated.
    /// </summary>
    internal static void DeallocateBlock(axh* allocator, atr* block, ulong count)
    {
        aeqn((void*)block, count, 40UL);
    }

    internal static axh* CastToNodeBase(att* vector)
    {
        return (axh*)vector;
    }

    internal static float* CastToFloatPtr2(SizedBlock4_8* value)
    {
        return (float*)value;
    }

    /// <summary>
    /// Stores the raw element pointer as the iterator's only word. The container argument is
    /// ignored, so no ownership link is recorded.
    /// </summary>
    internal static SizedBlock8_111* InitIteratorFromPointer(SizedBlock8_111* iterator, aot* pointer, _Container_base0* container)
    {
        *(long*)iterator = (long)pointer;
        return iterator;
    }

    /// <summary>
    /// Pairs with AllocateElements: both use an element size of 8. A block taken from one must be
    /// returned through a helper with the same size.
    /// </summary>
    internal static void DeallocateElements(awz* allocator, aot* elements, ulong count)
    {
        aeqn((void*)elements, count, 8UL);
    }

    /// <summary>
    /// Requests count elements of 8 bytes from aeqm and reinterprets the result as aot*. The
    /// constant true is passed through unchanged.
    /// </summary>
    internal static aot* AllocateElements(awz* allocator, ulong count)
    {
        return (aot*)aeqm(count, 8UL, true);
    }

    internal static avi* CastToListNode(SizedBlock24_48* vector)
    {
        return (avi*)vector;
    }

    internal static awz* CastToVectorAlloc(SizedBlock24_48* vector)
    {
        return (awz*)vector;
    }

    /// <summary>
    /// Has an empty body, so calling it leaves the vector untouched. EmptyRangeEraseHook and the
    /// other NoOp* hooks below behave the same way.
    /// </summary>
    internal static void NoOpResetVector(SizedBlock24_48* vector)
    {
    }

    internal static void EmptyRangeEraseHook(auz* vector, aot* first, aot* last)
    {
    }

    internal static axh* CastToNodeBlock(auo* block)
    {
        return (axh*)block;
    }

    internal static void DeallocateNodes(axj* allocator, atr* nodes, ulong count)
    {
        aeqn((void*)nodes, count, 40UL);
    }

    internal static float* CastToFloatPtr3(auq* value)
    {
        return (float*)value;
    }

    internal static avi* CastToListNode2(avj* vector)
    {
        return (avi*)vector;
    }

    internal static awz* CastToVectorAlloc2(avj* vector)
    {
        return (awz*)vector;
    }

    internal static SizedBlock8_83* InitIteratorFromPointer2(SizedBlock8_83* iterator, aot* pointer, _Container_base0* container)
    {
        *(long*)iterator = (long)pointer;
        return iterator;
    }

    internal static void EmptyRangeHook(auz* vector, aot* first, aot* last)
    {
    }

    /// <summary>
    /// Same size and call as DeallocateElements. Only the allocator type differs, and the allocator
    /// is not read.
    /// </summary>
    internal static void DeallocateValues(axe* allocator, aot* values, ulong count)
    {
        aeqn((void*)values, count, 8UL);
    }

    internal static aot* AllocateValues(axe* allocator, ulong count)
    {
        return (aot*)aeqm(count, 8UL, true);
    }

    /// <summary>
    /// Moves the stored address by offset elements of 8 bytes each. Example: offset -2 moves back
    /// 16 bytes. The multiply is unchecked, so a huge offset wraps silently instead of throwing.
    /// </summary>
    internal static SizedBlock8_111* AdvanceIterator(SizedBlock8_111* iterator, long offset)
    {
        *(long*)iterator += unchecked(offset * 8L);
        return iterator;
    }

    internal static aot* AllocateNodes(axk* allocator, ulong count)
    {
        return (aot*)aeqm(count, 8UL, true);
    }

    internal static void DeallocateNodeValues(axk* allocator, aot* values, ulong count)
    {
        aeqn((void*)values, count, 8UL);
    }

    internal static SizedBlock8_83* AdvanceIterator2(SizedBlock8_83* iterator, long offset)
    {
        *(long*)iterator += unchecked(offset * 8L);
        return iterator;
    }

    /// <summary>
    /// Identity helpers like this one return their argument unchanged and read no memory. The
    /// Return*Self helpers likewise return self and ignore the second argument.
    /// </summary>
    internal static arl* IdentityArlPointer(arl* pointer)
    {
        return pointer;
    }

    internal static KyAllocator* ReturnKySelf(KyAllocator* self, aqu* other)
    {
        return self;
    }

    /// <summary>
    /// Calls aigu only for a non-null session. The session pointer is passed twice, once
    /// reinterpreted as ly*, and the third parameter is never read.
    /// </summary>
    internal static void ReleaseSessionIfNotNull(Session* session, _Ref_count_base* refCount, Session* unused)
    {
        if (session != null)
        {
            aigu((ly*)session, session, refCount);
        }
    }

    internal static arf* IdentityArf(arf* value)
    {
        return value;
    }

    /// <summary>
    /// Advances the stored pointer by offset bytes with no scaling, because the elements are sbyte.
    /// Example: offset 5 moves it 5 bytes. The iterator tag only selects this overload.
    /// </summary>
    internal static void AdvancePointerRef(sbyte** where, long offset, random_access_iterator_tag tag)
    {
        *(long*)where += offset;
    }

    internal static gt* IdentityGt(gt* value)
    {
        return value;
    }

    internal static int* IdentityIntPtr(int* value)
    {
        return value;
    }

    /// <summary>
    /// Stores the int pointer's address as the pair's first word. GetPairFirstPointer reads it
    /// back.
    /// </summary>
    internal static va* SetPairPointer(va* pair, int* value)
    {
        *(long*)pair = (long)value;
        return pair;
    }

    internal static ael* ReturnAelSelf(ael* self, aey* other)
    {
        return self;
    }

    /// <summary>
    /// Reinterprets the allocator as ael* and returns aiej's result. Per the parameter names, that
    /// result is the destination position after the copied range.
    /// </summary>
    internal static KeyValuePair* CopyRangeToUninitialized(im* allocator, KeyValuePair* first, KeyValuePair* last, KeyValuePair* destination)
    {
        return aiej(first, last, destination, (ael*)allocator);
    }

    internal static void NoOpAuuHook(auu* allocator, asl** pointer)
    {
    }

    internal static arl* IdentityArl(arl* value)
    {
        return value;
    }

    /// <summary>
    /// Overwrites the 8-byte slot at destination with the address of source and returns the slot.
    /// </summary>
    internal static arl** AssignArlPointer(arl** destination, arl* source)
    {
        *(long*)destination = (long)source;
        return destination;
    }

    /// <summary>
    /// The allocator is ignored; the node is reinterpreted as arh* and passed to aihx. The node's
    /// memory is not released here.
    /// </summary>
    internal static void DestroyArlNode(ata* allocator, arl* node)
    {
        aihx((arh*)node);
    }

    internal static void NoOpOuHook(ou* allocator, na** pointer)
    {
    }

    /// <summary>
    /// Passes the block to aich with the constant 0u.
    /// </summary>
    internal static void ClearOvBlock(ou* allocator, ov* block)
    {
        aich(block, 0u);
    }

    /// <summary>
    /// Only destination is checked for null. When destination is non-null, source is read
    /// unconditionally, so it must be valid.
    /// </summary>
    internal static void CopyNaPointerIfNotNull(ou* allocator, na** destination, na** source)
    {
        if (destination != null)
        {
            *(long*)destination = *(long*)source;
        }
    }

    internal static int* CastToIntPtr2(md* value)
    {
        return (int*)value;
    }

    internal static asc* IdentityIntrusiveAsc(asc* value)
    {
        return value;
    }

    internal static atr** IdentityAtrPtrPtr(atr** value)
    {
        return value;
    }

    internal static void NoOpAxhAtrHook(axh* allocator, atr** pointer)
    {
    }

    internal static arf* IdentityArf2(arf* value)
    {
        return value;
    }

    internal static void NoOpAxhArfHook(axh* allocator, arf* pointer)
    {
    }

    internal static ulong MaxSizeForValues(int unused, axe* allocator)
    {
        return 2305843009213693951L;
    }

    /// <summary>
    /// Reinterprets the vector as awz* and returns aiiz's result. The two tag locals are passed
    /// along without being set here.
    /// </summary>
    internal static aot* CopyRangeToAllocated(auz* vector, aot* first, aot* last, aot* destination)
    {
        _Any_tag anyTag;
        _General_ptr_iterator_tag iteratorTag;
        return aiiz(first, last, destination, (awz*)vector, iteratorTag, anyTag);
    }

    internal static aot* IdentityAot(aot* value)
    {
        return value;
    }

    internal static aot* IdentityAot2(aot* value)
    {
        return value;
    }

    internal static void NoOpRangeDestroy(aot* first, aot* last, awz* allocator)
    {
    }

    /// <summary>
    /// Forwards to aiex with an extra tag local that is never set here. The allocator is passed
    /// through unchanged.
    /// </summary>
    internal static void FillRangeUninitialized(aot* first, ulong count, aot* value, awz* allocator)
    {
        UnusedTag tag;
        aiex(first, count, value, allocator, tag);
    }

    /// <summary>
    /// Calls atyh on the object viewed as awo* and returns the same pointer. DestroyAsioAwp is the
    /// matching call with atyg. The other Reinit/Destroy pairs below follow the same pattern.
    /// </summary>
    internal static awp* ReinitAsioAwp(awp* value)
    {
        atyh((awo*)value);
        return value;
    }

    internal static void DestroyAsioAwp(awp* value)
    {
        atyg((awo*)value);
    }

    internal static awi* ReinitIntrusiveAwi(awi* value)
    {
        atyl((axw*)value);
        return value;
    }

    internal static void DestroyIntrusiveAwi(awi* value)
    {
        atyk((axw*)value);
    }

    internal static axl* ReinitIntrusiveAxl(axl* value)
    {
        atyj((axv*)value);
        return value;
    }

    internal static void DestroyIntrusiveAxl(axl* value)
    {
        atyi((axv*)value);
    }

    /// <summary>
    /// Calls atxt on both nodes first, then copies the source's first word into the target. The
    /// order matters: atxt sees the target before its first word is overwritten.
    /// </summary>
    internal static axn* AssignIntrusiveNode(axn* target, axn* source)
    {
        atxt((avd*)target, (avd*)source);
        *(long*)target = *(long*)source;
        return target;
    }

    /// <summary>
    /// Reads the pointer stored in the holder's first 8 bytes. SetMoveDetailPointer writes that
    /// same word.
    /// </summary>
    internal static asc* GetMoveDetailPointer(axq* holder)
    {
        return (asc*)*(long*)holder;
    }

    internal static axq* SetMoveDetailPointer(axq* holder, asc* value)
    {
        *(long*)holder = (long)value;
        return holder;
    }

    internal static asc* IdentityIntrusiveAsc2(asc* value, int unused)
    {
        return value;
    }

    /// <summary>
    /// Releases count values of 56 bytes each through aeqn. The same call is repeated in
    /// DeallocateHttpValues2.
    /// </summary>
    internal static void DeallocateHttpValues(aqu* allocator, aqi.value_type* values, ulong count)
    {
        aeqn((void*)values, count, 56UL);
    }

    internal static ulong MaxSizeForValues2(axe* allocator, _Nil nil)
    {
        return 2305843009213693951L;
    }

    internal static ox** CastToNodePtrPtr2(uc* storage)
    {
        return (ox**)storage;
    }

    internal static ox** CastNodeToPtrPtr(ox* node)
    {
        return (ox**)node;
    }

    /// <summary>
    /// Dereferences the tree's first word to reach another block, then returns the address 8 bytes
    /// into that block. GetHeadNodeAddress2 uses 16 instead.
    /// </summary>
    internal static ox** GetHeadNodeAddress(ud* tree)
    {
        return (ox**)(*(long*)tree + 8);
    }

    /// <summary>
    /// The comparison is strict, so equal values give false. MarshalAs U1 marshals the result as a
    /// one-byte bool.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool LessThanInts(ud* tree, int* left, int* right)
    {
        return *left < *right;
    }

    internal static void DeallocateHttpValues2(aqu* allocator, aqi.value_type* values, ulong count)
    {
        aeqn((void*)values, count, 56UL);
    }

    internal static ulong MaxSizeForNodes(axk* allocator)
    {
        return 2305843009213693951L;
    }

    /// <summary>
    /// Returns a fixed bound that differs from the one the 8-byte-element helpers report. The
    /// allocator argument is ignored.
    /// </summary>
    internal static ulong MaxSizeForAsx(asx* allocator)
    {
        return 461168601842738790L;
    }

    internal static ox** CastNodeToPtrPtr2(ox* node)
    {
        return (ox**)node;
    }

    internal static ow* CastToListPtr2(uc* storage)
    {
        return (ow*)storage;
    }

    internal static ua* CastToUaPtr(uc* storage)
    {
        return (ua*)storage;
    }

    internal static ulong MaxSizeForNodes2(axk* allocator)
    {
        return 2305843009213693951L;
    }

    internal static ulong MaxSizeForAxh(axh* allocator, _Nil nil)
    {
        return 461168601842738790L;
    }

    internal static axh* CastToAxhPtr(att* vector)
    {
        return (axh*)vector;
    }

    internal static uz* CastToUzPtr2(ut* value)
    {
        return (uz*)value;
    }

    internal static ua* CastToUaPtr2(ut* value)
    {
        return (ua*)value;
    }

    internal static ow* CastToListPtr3(uz* value)
    {
        return (ow*)value;
    }

    internal static axh* CastToAxhPtr2(auo* block)
    {
        return (axh*)block;
    }

    internal static ulong MaxSizeForAxj(axj* allocator)
    {
        return 461168601842738790L;
    }

    internal static ulong MaxSizeForAxj2(axj* allocator)
    {
        return 461168601842738790L;
    }

    /// <summary>
    /// Like ReleaseSessionIfNotNull, but with no null check. The enable-shared pointer is passed as
    /// the first argument instead of the session.
    /// </summary>
    internal static void ReleaseSessionFromEs(Session* session, ih* enableShared, _Ref_count_base* refCount)
    {
        aigu((ly*)enableShared, session, refCount);
    }

    internal static apg* IdentityApg(apg* value)
    {
        return value;
    }

    internal static bool* IdentityBool(bool* value)
    {
        return value;
    }

    internal static piecewise_construct_t* IdentityPiecewise(piecewise_construct_t* value)
    {
        return value;
    }

    internal static gt* IdentityGt2(gt* value)
    {
        return value;
    }

    internal static va* SetPairFromThisArg(va* pair, int* value)
    {
        *(long*)pair = (long)value;
        return pair;
    }

    internal static va* IdentityVa(va* value)
    {
        return value;
    }

    internal static mc* IdentityMc(mc* value)
    {
        return value;
    }

    internal static mc* IdentityMc2(mc* value)
    {
        return value;
    }

    internal static void DestroyArlNode2(aur* allocator, arl* node)
    {
        aihx((arh*)node);
    }

    internal static _Any_tag* IdentityAnyTag(_Any_tag* self, UnusedTag* other)
    {
        return self;
    }

    internal static void NoOpAxjAtrHook(axj* allocator, atr** pointer)
    {
    }

    internal static void NoOpAxjArfHook(axj* allocator, arf* pointer)
    {
    }

    internal static aot* CopyRangeUninitialized(aot* first, aot* last, aot* destination, awz* allocator)
    {
        _Any_tag anyTag;
        _General_ptr_iterator_tag iteratorTag;
        return aiiz(first, last, destination, allocator, iteratorTag, anyTag);
    }

    internal static aot* IdentityAot3(aot* value)
    {
        return value;
    }

    internal static _Trivially_copyable_ptr_iterator_tag* IdentityTrivialIteratorTag(_Trivially_copyable_ptr_iterator_tag* self, aot** first, aot** last)
    {
        return self;
    }

    internal static void NoOpRangeDestroy2(aot* first, aot* last, awz* allocator, UnusedTag tag)
    {
    }

    /// <summary>
    /// Calls atwn on the object viewed as an execution_context.id and returns it. DestroyAsioAya
    /// calls atwh on the same memory viewed as noncopyable.
    /// </summary>
    internal static aya* ReinitAsioAya(aya* value)
    {
        atwn((execution_context.id*)value);
        return value;
    }

    internal static void DestroyAsioAya(aya* value)
    {
        atwh((noncopyable*)value);
    }

    internal static axz* ReinitAsioAxz(axz* value)
    {
        atwn((execution_context.id*)value);
        return value;
    }

    internal static void DestroyAsioAxz(axz* value)
    {
        atwh((noncopyable*)value);
    }

    internal static ayb* ReinitAsioAyb(ayb* value)
    {
        atwn((execution_context.id*)value);
        return value;
    }

    internal static void DestroyAsioAyb(ayb* value)
    {
        atwh((noncopyable*)value);
    }

    /// <summary>
    /// Performs the same atwh call the DestroyAsio* helpers make, here for an execution_context.id.
    /// </summary>
    internal static void DestroyExecutionContextId(boost.asio.execution_context.id* value)
    {
        atwh((noncopyable*)value);
    }

    /// <summary>
    /// Calls aiga on the tree viewed as tx* and returns the original pointer. ClearTreeFk2 calls
    /// aigb instead.
    /// </summary>
    internal static fk* ClearTreeFk(fk* tree)
    {
        aiga((tx*)tree);
        return tree;
    }

    internal static fk* ClearTreeFk2(fk* tree)
    {
        aigb((tx*)tree);
        return tree;
    }

    /// <summary>
    /// Clears the first 8-byte word, so a later read of the stored pointer yields null.
    /// </summary>
    internal static fk* ZeroFkPointer(fk* value)
    {
        *(long*)value = 0L;
        return value;
    }

    internal static vr* CastToVrPtr(uc* storage)
    {
        return (vr*)storage;
    }

    /// <summary>
    /// Releases a single 56-byte node. The storage argument is not read.
    /// </summary>
    internal static void DeallocateTreeNode(uc* storage, ox* node)
    {
        aeqn((void*)node, 1UL, 56UL);
    }

    internal static ox** GetHeadNodeAddress2(ud* tree)
    {
        return (ox**)(*(long*)tree + 16);
    }

    internal static tx* ZeroTxPointer(tx* value)
    {
        *(long*)value = 0L;
        return value;
    }

    internal static atr* AllocateAtrBlock(axh* allocator, ulong count)
    {
        return (atr*)aeqm(count, 40UL, true);
    }

    internal static vr* CastToVrPtr2(uz* value)
    {
        return (vr*)value;
    }

    /// <summary>
    /// Matches AllocateOxNodes: both use 56-byte elements, so the count passed here must equal the
    /// count allocated.
    /// </summary>
    internal static void DeallocateOxNodes(vr* allocator, ox* nodes, ulong count)
    {
        aeqn((void*)nodes, count, 56UL);
    }

    internal static ox* AllocateOxNodes(vr* allocator, ulong count)
    {
        return (ox*)aeqm(count, 56UL, true);
    }

    /// <summary>
    /// Returns the tree's first word itself as a node slot pointer, with no offset. Contrast
    /// GetHeadNodeAddress, which adds 8.
    /// </summary>
    internal static ox** GetHeadNodePointer(ud* tree)
    {
        return (ox**)*(long*)tree;
    }

    internal static atr* AllocateAtrBlock2(axj* allocator, ulong count)
    {
        return (atr*)aeqm(count, 40UL, true);
    }

    internal static ox* AllocateOxNodes2(vu* allocator, ulong count)
    {
        return (ox*)aeqm(count, 56UL, true);
    }

    internal static void DeallocateOxNodes2(vu* allocator, ox* nodes, ulong count)
    {
        aeqn((void*)nodes, count, 56UL);
    }

    internal static arl* IdentityArl2(arl* value)
    {
        return value;
    }

    internal static aot* IdentityAot4(aot* value)
    {
        return value;
    }

    /// <summary>
    /// Same single-word store as SetPairPointer, for a vv pair.
    /// </summary>
    internal static vv* SetVvPointer(vv* pair, int* value)
    {
        *(long*)pair = (long)value;
        return pair;
    }

    internal static md* IdentityMd(md* value)
    {
        return value;
    }

    internal static KeyValuePair* IdentityDu(KeyValuePair* value)
    {
        return value;
    }

    /// <summary>
    /// The constructed flag is set only after aiif returns. If aiif throws, finally sees false and
    /// calls delete with saved and target, which are the same address here, and the exception keeps
    /// propagating. A null target skips aiif but still counts as constructed.
    /// </summary>
    internal static void ConstructArlWithRollback(ata* allocator, arl* target, arl* source)
    {
        arl* saved = target;
        bool constructed = false;
        try
        {
            if (target != null)
            {
                aiif((arh*)target, (arh*)source);
            }

            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete((void*)saved, (void*)target);
            }
        }
    }

    internal static void DestroyArlNode3(aur* allocator, arl* node)
    {
        aihx((arh*)node);
    }

    internal static avd* IdentityIntrusiveAvd(avd* value)
    {
        return value;
    }

    internal static void NoOpAxjAtrHook2(axj* allocator, atr** pointer)
    {
    }

    internal static void NoOpAxjArfHook2(axj* allocator, arf* pointer)
    {
    }

    internal static aot* CopyRangeUninitialized2(aot* first, aot* last, aot* destination, awz* allocator)
    {
        _Any_tag anyTag;
        _General_ptr_iterator_tag iteratorTag;
        return aiiz(first, last, destination, allocator, iteratorTag, anyTag);
    }

    internal static aot** AssignAotPointer(aot** destination, aot* source)
    {
        *(long*)destination = (long)source;
        return destination;
    }

    internal static void NoOpAwzHook(awz* allocator, aot* pointer)
    {
    }

    internal static void CopyAtrPointerIfNotNull(axh* allocator, atr** destination, atr** source)
    {
        if (destination != null)
        {
            *(long*)destination = *(long*)source;
        }
    }

    internal static ox** IdentityOxPtrPtr(ox** value)
    {
        return value;
    }

    internal static void NoOpVrHook(vr* allocator, ox** pointer)
    {
    }

    internal static void CopyOxPointerIfNotNull(vr* allocator, ox** destination, ox** source)
    {
        if (destination != null)
        {
            *(long*)destination = *(long*)source;
        }
    }

    /// <summary>
    /// Always runs aihx first. Only when bit 0 of flags is set is the memory passed to delete with
    /// size 64. Example: flags 3 deletes, flags 2 does not. The pointer is returned either way, so
    /// after a delete it must not be used.
    /// </summary>
    internal static void* DeleteArlIfFlagged(arl* value, uint flags)
    {
        aihx((arh*)value);
        if ((flags & 1) != 0L)
        {
            delete((void*)value, 64UL);
        }

        return (void*)value;
    }

    internal static void DestroyArl(arl* value)
    {
        aihx((arh*)value);
    }

    /// <summary>
    /// Same aiga call as ClearTreeFk, reached from an mc pointer.
    /// </summary>
    internal static mc* ClearTxFromMc(mc* value)
    {
        aiga((tx*)value);
        return value;
    }

    /// <summary>
    /// Returns a fixed bound that ignores the tree. The same value is returned by MaxSizeForNodes4,
    /// 5 and 6.
    /// </summary>
    internal static ulong MaxSizeForNodes3(ud* tree)
    {
        return 329406144173384850L;
    }

    /// <summary>
    /// Forwards the vector to aiik.
    /// </summary>
    internal static void ClearAuz(auz* vector)
    {
        aiik(vector);
    }

    /// <summary>
    /// Writes 0f into the first 4 bytes. The hasher and comparer arguments exist only in the
    /// signature.
    /// </summary>
    internal static SizedBlock4_8* ResetFloatToZero(SizedBlock4_8* value, hash hasher, iequal comparer)
    {
        *(float*)value = 0f;
        return value;
    }

    internal static aye* IdentityAye(aye* value)
    {
        return value;
    }

    internal static ulong MaxSizeForNodes4(vr* allocator, _Nil nil)
    {
        return 329406144173384850L;
    }

    internal static vr* CastToVrPtr3(uc* storage)
    {
        return (vr*)storage;
    }

    /// <summary>
    /// Reads the pointer stored in the holder and passes that, not the holder, to aeqn as one
    /// 40-byte element. DeallocateAttNode does the same.
    /// </summary>
    internal static void DeallocateAxbNode(axb* holder)
    {
        aeqn((void*)*(long*)holder, 1UL, 40UL);
    }

    internal static void DeallocateAttNode(att* holder)
    {
        aeqn((void*)*(long*)holder, 1UL, 40UL);
    }

    internal static void ClearAsx(asx* value)
    {
        aiis(value);
    }

    internal static vr* CastToVrPtr4(uz* value)
    {
        return (vr*)value;
    }

    internal static ulong MaxSizeForNodes5(vu* allocator)
    {
        return 329406144173384850L;
    }

    /// <summary>
    /// Releases one 40-byte node; the allocator argument is not read.
    /// </summary>
    internal static void DeallocateAttNodes(att* allocator, atr* node)
    {
        aeqn((void*)node, 1UL, 40UL);
    }

    internal static ulong MaxSizeForNodes6(vu* allocator)
    {
        return 329406144173384850L;
    }

    /// <summary>
    /// Returns node unchanged; the tree and tag arguments are ignored.
    /// </summary>
    internal static ox* IdentityNodeWithTag(ud* tree, ox* node, md* tag)
    {
        return node;
    }

    internal static arl* IdentityArl3(arl* value)
    {
        return value;
    }

    /// <summary>
    /// Same rollback sequence as ConstructArlWithRollback, for an aur allocator.
    /// </summary>
    internal static void ConstructArlWithRollback2(aur* allocator, arl* target, arl* source)
    {
        arl* saved = target;
        bool constructed = false;
        try
        {
            if (target != null)
            {
                aiif((arh*)target, (arh*)source);
            }

            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete((void*)saved, (void*)target);
            }
        }
    }

    internal static void NoOpAxeHook(axe* allocator, aot* pointer)
    {
    }

    internal static aot* IdentityAot5(aot* value)
    {
        return value;
    }

    internal static atr** IdentityAtrPtrPtr2(atr** value)
    {
        return value;
    }

    internal static void CopyAtrPointerIfNotNull2(axj* allocator, atr** destination, atr** source)
    {
        if (destination != null)
        {
            *(long*)destination = *(long*)source;
        }
    }

    internal static void NoOpVuHook(vu* allocator, ox** pointer)
    {
    }

    internal static ox** IdentityOxPtrPtr2(ox** value)
    {
        return value;
    }

    internal static void CopyOxPointerIfNotNull2(vu* allocator, ox** destination, ox** source)
    {
        if (destination != null)
        {
            *(long*)destination = *(long*)source;
        }
    }

    internal static axe* ReturnAxeSelf(axe* self, aye* other)
    {
        return self;
    }

    /// <summary>
    /// Copies the float into the pair's first 4 bytes. The hasher, comparer and tag arguments are
    /// not stored.
    /// </summary>
    internal static aup* InitPairFloat(aup* pair, _One_then_variadic_args_t tag, hash* hasher, _One_then_variadic_args_t* innerTag, iequal* comparer, float* value)
    {
        *(float*)pair = *value;
        return pair;
    }

    internal static aot* IdentityAot6(aot* value)
    {
        return value;
    }

    internal static void ConstructArlWithRollback3(aur* allocator, arl* target, arl* source)
    {
        arl* saved = target;
        bool constructed = false;
        try
        {
            if (target != null)
            {
                aiif((arh*)target, (arh*)source);
            }

            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete((void*)saved, (void*)target);
            }
        }
    }

    internal static void NoOpAxeAotHook(axe* allocator, aot* pointer, et tag)
    {
    }

    internal static void CopyAtrPointerIfNotNull3(axj* allocator, atr** destination, atr** source)
    {
        if (destination != null)
        {
            *(long*)destination = *(long*)source;
        }
    }

    internal static void NoOpVuHook2(vu* allocator, ox** pointer)
    {
    }

    internal static void CopyOxPointerIfNotNull3(vu* allocator, ox** destination, ox** source)
    {
        if (destination != null)
        {
            *(long*)destination = *(long*)source;
        }
    }

    internal static aye* IdentityAye2(aye* value)
    {
        return value;
    }

    internal static axk* ReturnAxkSelf(axk* self, aye* other)
    {
        return self;
    }

    internal static hash* IdentityHashPtr(hash* value)
    {
        return value;
    }

    internal static iequal* IdentityIequalPtr(iequal* value)
    {
        return value;
    }

    /// <summary>
    /// Same float copy as InitPairFloat, without a hasher.
    /// </summary>
    internal static auq* InitFloatFromPointer(auq* pair, _One_then_variadic_args_t tag, iequal* comparer, float* value)
    {
        *(float*)pair = *value;
        return pair;
    }

    internal static axe* IdentityAxe(axe* value)
    {
        return value;
    }

    /// <summary>
    /// Calls aifp on the vector with both numeric arguments set to zero and returns what it
    /// produces.
    /// </summary>
    internal static atr* AllocateAtrNodeAtZero(att* vector)
    {
        return aifp(vector, 0L, 0L);
    }

    /// <summary>
    /// Applies aiif to the target with source as the second argument, then returns the target for
    /// chaining.
    /// </summary>
    internal static arl* AssignArl(arl* target, arl* source)
    {
        aiif((arh*)target, (arh*)source);
        return target;
    }

    internal static void NoOpAvfHook(SizedBlock24_48* target, SizedBlock24_48* source)
    {
    }

    internal static void NoOpAttHook(att* target, att* source)
    {
    }

    internal static aot* IdentityAot7(aot* value)
    {
        return value;
    }

    internal static awz* ReturnAwzSelf(awz* self, axe* other)
    {
        return self;
    }

    internal static asx* IdentityAsx(asx* value)
    {
        return value;
    }

    internal static auz* IdentityAuz(auz* value)
    {
        return value;
    }

    internal static awz* IdentityAwz(awz* value)
    {
        return value;
    }

    internal static auz* IdentityAuz2(auz* value)
    {
        return value;
    }

    internal static axh* IdentityAxh(axh* value)
    {
        return value;
    }

    internal static asx* IdentityAsx2(asx* value)
    {
        return value;
    }

    /// <summary>
    /// Swaps the two stored addresses through a temporary. When left and right are the same slot,
    /// the value ends unchanged.
    /// </summary>
    internal static void SwapAtrPointers(atr** left, atr** right)
    {
        atr* saved = (atr*)*(long*)left;
        *(long*)left = *(long*)right;
        *(long*)right = (long)saved;
    }

    /// <summary>
    /// Copies nothing: the source is ignored and the target is returned as is. AssignAxk, AssignAxj
    /// and the Assign* helpers for bcg, bcm and bcl behave the same way.
    /// </summary>
    internal static axe* AssignAxe(axe* target, axe* source)
    {
        return target;
    }

    internal static axk* AssignAxk(axk* target, axk* source)
    {
        return target;
    }

    internal static void SwapAtrPointers2(atr** left, atr** right)
    {
        atr* saved = (atr*)*(long*)left;
        *(long*)left = *(long*)right;
        *(long*)right = (long)saved;
    }

    internal static axh* ReturnAxhSelf(axh* self, aye* other)
    {
        return self;
    }

    internal static awz* IdentityAwz2(awz* value)
    {
        return value;
    }

    internal static axh* IdentityAxh2(axh* value)
    {
        return value;
    }

    internal static awz* ReturnAwzSelf2(awz* self, awz* other)
    {
        return self;
    }

    internal static atr** IdentityAtrPtrPtr3(atr** value)
    {
        return value;
    }

    internal static va* IdentityVa2(va* value)
    {
        return value;
    }

    /// <summary>
    /// Reads back the word SetPairPointer or SetPairFromThisArg stored, as an int pointer.
    /// </summary>
    internal static int* GetPairFirstPointer(va* pair)
    {
        return (int*)*(long*)pair;
    }

    internal static axj* ReturnAxjSelf(axj* self, aye* other)
    {
        return self;
    }

    internal static axe* ReturnAxeSelf2(axe* self, awz* other)
    {
        return self;
    }

    internal static axh* ReturnAxhSelf2(axh* self, axh* other)
    {
        return self;
    }

    internal static axj* AssignAxj(axj* target, axj* source)
    {
        return target;
    }

    internal static ModerateTraffic* IdentityModerateTraffic(ModerateTraffic* traffic)
    {
        return traffic;
    }

    internal static void NoOpModerateTraffic(ModerateTraffic* traffic)
    {
    }

    internal static void NoOpModerateTraffic2(ModerateTraffic* traffic)
    {
    }

    /// <summary>
    /// Does nothing with the connection id or the buffer.
    /// </summary>
    internal static void NoOpModerateTrafficConnection(ModerateTraffic* traffic, int connectionId, CharBuffer* how)
    {
    }

    internal static bcg* AssignBcg(bcg* target, bcg* source)
    {
        return target;
    }

    internal static bcm* AssignBcm(bcm* target, bcm* source)
    {
        return target;
    }

    internal static bcl* AssignBcl(bcl* target, bcl* source)
    {
        return target;
    }

    /// <summary>
    /// Returns the first 4 bytes of the error_code as its integer value.
    /// </summary>
    internal static int GetErrorCodeValue(error_code* errorCode)
    {
        return *(int*)errorCode;
    }

    internal static NativeIni* IdentityNativeIni(NativeIni* ini)
    {
        return ini;
    }

    internal static void NoOpNativeIni(NativeIni* ini)
    {
    }

    /// <summary>
    /// Sets the first byte to 1 before calling aosq. StopCycleDog checks that byte to decide
    /// whether to call aosp.
    /// </summary>
    internal static cycledog* StartCycleDog(cycledog* watchdog)
    {
        *(sbyte*)watchdog = 1;
        aosq();
        return watchdog;
    }

    /// <summary>
    /// Calls aosp only when the first byte is non-zero, so a stop has an effect only on an object
    /// whose flag was set, as StartCycleDog does.
    /// </summary>
    internal static void StopCycleDog(cycledog* watchdog)
    {
        if (*(byte*)watchdog != 0)
        {
            aosp();
        }
    }

    internal static uint AtomicSubtractUint(uint* target, uint value, memory_order order)
    {
        // Negating a uint yields a long, and the cast back wraps it. Example: value 3 becomes
        // 4294967293. Adding that modulo 2^32 is the same as subtracting 3.
        uint negated = (uint)(-value);
        // Consume and acquire share atwd; acq_rel and seq_cst share atwb. Any other order value
        // returns 0 without touching the target.
        return order switch
        {
            memory_order.memory_order_relaxed => atwc(target, negated),
            memory_order.memory_order_consume => atwd(target, negated),
            memory_order.memory_order_acquire => atwd(target, negated),
            memory_order.memory_order_release => atwe(target, negated),
            memory_order.memory_order_acq_rel => atwb(target, negated),
            memory_order.memory_order_seq_cst => atwb(target, negated),
            _ => 0u,
        };
    }

    internal static int AtomicSubtractInt(_Atomic_int* atom, int value, memory_order order)
    {
        // Reuses the unsigned path by reinterpreting the bits. Example: value -1 becomes
        // 4294967295, whose negation wraps to 1. The returned uint is reinterpreted as int.
        return (int)AtomicSubtractUint((uint*)atom, (uint)value, order);
    }
}
