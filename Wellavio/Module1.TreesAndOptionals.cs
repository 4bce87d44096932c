internal unsafe partial class Module1
{
    /// <summary>
    /// Steps the handle to the next element by adding 120 to the address it holds. This matches the
    /// 120-byte element size that FreeVectorTcpStorage releases; a handle at 0x1000 moves to
    /// 0x1078. There is no end check, so the caller must compare against an end handle before
    /// reading.
    /// </summary>
    internal static unsafe std.SizedBlock8_102* AdvanceNodeRef(std.SizedBlock8_102* A)
    {
        *(long*)A = *(long*)A + 120L;
        return A;
    }

    /// <summary>
    /// Returns the element address stored in the handle's first 8 bytes. Nothing is validated, so a
    /// handle stepped past the end yields whatever address it last held.
    /// </summary>
    internal static unsafe Wellavio.TcpInfo* ReadNodeTcpInfo(std.SizedBlock8_102* A)
    {
        return *(Wellavio.TcpInfo**)A;
    }

    /// <summary>
    /// Compares the handles by the node address each stores, so they are unequal only when they
    /// name different nodes. Node contents are never read.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool NotEqualTreeNodePtr(std.TreeNodePtr* A, std.TreeNodePtr* _Right)
    {
        return *(long*)A != *(long*)_Right;
    }

    /// <summary>
    /// Returns the payload address, which lies 32 bytes past the node address stored in the handle;
    /// a node at 0x2000 gives 0x2020. The stored pointer is dereferenced without a null check, so
    /// the handle must name a real node.
    /// </summary>
    internal static unsafe std.ValueSlot* TreeNodeValueOffset(std.TreeNodePtr* A)
    {
        return (std.ValueSlot*)(*(byte**)A + 32);
    }

    /// <summary>
    /// Copies only the 8-byte node address into B and returns B, so afterwards both name the same
    /// node.
    /// </summary>
    internal static unsafe std.TreeNodePtr* CopyConstRefToTreeNodePtr(std.ConstRef* A, std.TreeNodePtr* B)
    {
        *(long*)B = *(long*)A;
        return B;
    }

    /// <summary>
    /// Casts both iterators to const references and lets AssignConstRef do the copy, which relies
    /// on the two types sharing their leading field. A is returned so calls can chain.
    /// </summary>
    internal static unsafe std.RangeIter* AssignRangeIter(std.RangeIter* A, std.RangeIter* _Right)
    {
        AssignConstRef((std.ConstRef*)A, (std.ConstRef*)_Right);
        return A;
    }

    /// <summary>
    /// Same cast as AssignRangeIter, but it goes through MoveConstRef, so whatever that does to
    /// _Right happens here too.
    /// </summary>
    internal static unsafe std.RangeIter* MoveRangeIter(std.RangeIter* A, std.RangeIter* _Right)
    {
        MoveConstRef((std.ConstRef*)A, (std.ConstRef*)_Right);
        return A;
    }

    /// <summary>
    /// All teardown is delegated to DestroyAllocator.
    /// </summary>
    internal static unsafe void ClearAllocator(std.Allocator* A)
    {
        DestroyAllocator(A);
    }

    /// <summary>
    /// Identity test on the stored 8-byte node address. For any pair of handles, NodeHandleEquals
    /// returns the exact opposite.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool NotEqualNodeHandle(std.NodeHandle* A, std.NodeHandle* _Right)
    {
        return *(long*)A != *(long*)_Right;
    }

    /// <summary>
    /// The payload sits at the stored node address plus 32 bytes. The handle's pointer is
    /// dereferenced, so it must not be empty.
    /// </summary>
    internal static unsafe std.ElementSlot* NodeHandleValueOffset(std.NodeHandle* A)
    {
        return (std.ElementSlot*)(*(byte**)A + 32);
    }

    /// <summary>
    /// Only the node address is copied; B then refers to the same node as A.
    /// </summary>
    internal static unsafe std.NodeHandle* CopyConstNodeRefToNodeHandle(std.ConstNodeRef* A, std.NodeHandle* B)
    {
        *(long*)B = *(long*)A;
        return B;
    }

    /// <summary>
    /// Both iterators are cast to const-node references and copied with AssignConstNodeRef, relying
    /// on the shared first field. Returns A.
    /// </summary>
    internal static unsafe std.TreeIter* AssignTreeIter(std.TreeIter* A, std.TreeIter* _Right)
    {
        AssignConstNodeRef((std.ConstNodeRef*)A, (std.ConstNodeRef*)_Right);
        return A;
    }

    /// <summary>
    /// Move counterpart of AssignTreeIter, delegating to MoveConstNodeRef.
    /// </summary>
    internal static unsafe std.TreeIter* MoveTreeIter(std.TreeIter* A, std.TreeIter* _Right)
    {
        MoveConstNodeRef((std.ConstNodeRef*)A, (std.ConstNodeRef*)_Right);
        return A;
    }

    /// <summary>
    /// Writes 0 to the engaged flag in the first byte. Only the flag changes; a value still held is
    /// not destroyed here, so the caller must destroy it first if one exists.
    /// </summary>
    internal static unsafe boost.OptionalFlagChl* ResetOptionalFlagChl(boost.OptionalFlagChl* A)
    {
        *(sbyte*)A = 0;
        return A;
    }

    /// <summary>
    /// Delegates to DestroyOptionalCidValue without testing the engaged byte. DestroyOptionalChr
    /// and DestroyOptionalCht, by contrast, test it themselves.
    /// </summary>
    internal static unsafe void DestroyOptionalCid(boost.optional_detail.OptionalCid* A)
    {
        DestroyOptionalCidValue(A);
    }

    /// <summary>
    /// Copy-assignment is handed to AssignOptionalCidValue, which receives both optionals and so
    /// sees both engaged states. A is returned for chaining.
    /// </summary>
    internal static unsafe boost.optional_detail.OptionalCid* AssignOptionalCid(boost.optional_detail.OptionalCid* A, boost.optional_detail.OptionalCid* Rhs)
    {
        AssignOptionalCidValue(A, Rhs);
        return A;
    }

    /// <summary>
    /// The first byte is the engaged flag, and any nonzero value counts as holding a value, so 1
    /// and 255 both read as true.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool HasFlagChaValue(boost.FlagCha* A)
    {
        return *(byte*)A != 0;
    }

    /// <summary>
    /// Exact inverse of HasFlagChaValue: true only when the flag byte is 0.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool FlagChaIsEmpty(boost.FlagCha* A)
    {
        return *(byte*)A == 0;
    }

    /// <summary>
    /// After this, HasFlagChaValue returns false and FlagChaIsEmpty returns true. Storage behind
    /// the flag is left as it was.
    /// </summary>
    internal static unsafe boost.FlagCha* ResetFlagCha(boost.FlagCha* A)
    {
        *(sbyte*)A = 0;
        return A;
    }

    /// <summary>
    /// Destruction is handed to DestroyOptionalCieValue without checking the engaged byte first.
    /// </summary>
    internal static unsafe void DestroyOptionalCie(boost.optional_detail.OptionalCie* A)
    {
        DestroyOptionalCieValue(A);
    }

    /// <summary>
    /// A nonzero first byte means engaged; FlagCgzIsEmpty gives the opposite answer for the same
    /// object.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool HasFlagCgzValue(boost.FlagCgz* A)
    {
        return *(byte*)A != 0;
    }

    /// <summary>
    /// Clears only the engaged byte; the value bytes are not touched.
    /// </summary>
    internal static unsafe boost.FlagCgz* ResetFlagCgz(boost.FlagCgz* A)
    {
        *(sbyte*)A = 0;
        return A;
    }

    /// <summary>
    /// Delegates unconditionally to DestroyOptionalCifValue.
    /// </summary>
    internal static unsafe void DestroyOptionalCif(boost.optional_detail.OptionalCif* A)
    {
        DestroyOptionalCifValue(A);
    }

    /// <summary>
    /// Copy-assignment runs through AssignOptionalCifValue and returns the target for chaining.
    /// </summary>
    internal static unsafe boost.optional_detail.OptionalCif* AssignOptionalCif(boost.optional_detail.OptionalCif* A, boost.optional_detail.OptionalCif* Rhs)
    {
        AssignOptionalCifValue(A, Rhs);
        return A;
    }

    /// <summary>
    /// Move counterpart of AssignOptionalCif; MoveOptionalCifValue decides what becomes of Rhs.
    /// </summary>
    internal static unsafe boost.optional_detail.OptionalCif* MoveOptionalCif(boost.optional_detail.OptionalCif* A, boost.optional_detail.OptionalCif* Rhs)
    {
        MoveOptionalCifValue(A, Rhs);
        return A;
    }

    /// <summary>
    /// True for any nonzero flag byte; FlagChkIsEmpty is its inverse.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool HasFlagChkValue(boost.FlagChk* A)
    {
        return *(byte*)A != 0;
    }

    /// <summary>
    /// Zeroes the flag byte, leaving the value storage behind it untouched.
    /// </summary>
    internal static unsafe boost.FlagChk* ResetFlagChk(boost.FlagChk* A)
    {
        *(sbyte*)A = 0;
        return A;
    }

    /// <summary>
    /// Teardown is delegated to DestroyWindowRangeStorage.
    /// </summary>
    internal static unsafe void DestroyWindowRange(std.WindowRange* A)
    {
        DestroyWindowRangeStorage(A);
    }

    /// <summary>
    /// Same one-byte engaged test as the other flag types; FlagChmIsEmpty returns the opposite.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool HasFlagChmValue(boost.FlagChm* A)
    {
        return *(byte*)A != 0;
    }

    /// <summary>
    /// Resets the flag only; any held value is the caller's to destroy beforehand.
    /// </summary>
    internal static unsafe boost.FlagChm* ResetFlagChm(boost.FlagChm* A)
    {
        *(sbyte*)A = 0;
        return A;
    }

    /// <summary>
    /// Copies the 8-byte address into the node reference. The result can then be stepped with
    /// AdvanceNodeRef and read with ReadNodeTcpInfo.
    /// </summary>
    internal static unsafe std.SizedBlock8_102* CopyConstCigToNodeRef(std.ConstCig* A, std.SizedBlock8_102* B)
    {
        *(long*)B = *(long*)A;
        return B;
    }

    /// <summary>
    /// Delegates teardown to DestroyConstCigStorage.
    /// </summary>
    internal static unsafe void DestroyConstCig(std.ConstCig* A)
    {
        DestroyConstCigStorage(A);
    }

    /// <summary>
    /// Appending one character is done as appending a run of length 1 through AppendRepeatedChars.
    /// That call's returned buffer pointer is passed back.
    /// </summary>
    internal static unsafe std.CharBuffer* AppendCharBuffer(std.CharBuffer* A, sbyte CH)
    {
        return AppendRepeatedChars(A, 1UL, CH);
    }

    /// <summary>
    /// Release goes through the string-buffer routine by casting, which relies on both types
    /// beginning with the same field.
    /// </summary>
    internal static unsafe void ReleaseStringManagerRef(ATL.StringManagerRef* A)
    {
        ReleaseStringBuffer((ATL.StringBuffer*)A);
    }

    /// <summary>
    /// Returns the character pointer held in the buffer's first field. The string's data header
    /// lies 24 bytes before this address; see GetStringDataHeader.
    /// </summary>
    internal static unsafe sbyte* GetStringBufferPointer(ATL.StringBuffer* A)
    {
        return *(sbyte**)A;
    }

    /// <summary>
    /// Reads the stored character pointer without any check.
    /// </summary>
    internal static unsafe sbyte* GetStringRefPointer(ATL.StringRef* A)
    {
        return *(sbyte**)A;
    }

    /// <summary>
    /// Has no body; the stored pointer and the characters it names are left as they are.
    /// </summary>
    internal static unsafe void ReleaseStringRef(ATL.StringRef* A)
    {
    }

    /// <summary>
    /// Stores Psz as the character pointer without copying the characters, so the string must
    /// outlive this reference. Returns A.
    /// </summary>
    internal static unsafe ATL.StringRef* SetStringRefPointer(ATL.StringRef* A, sbyte* Psz)
    {
        *(sbyte**)A = Psz;
        return A;
    }

    /// <summary>
    /// Returns its argument unchanged; the slot's address serves directly as the value.
    /// </summary>
    internal static unsafe std.ElementSlot* PassThroughElementSlot(std.ElementSlot* Val)
    {
        return Val;
    }

    internal static unsafe std.ValueSlot* PassThroughValueSlot(std.ValueSlot* Val)
    {
        return Val;
    }

    /// <summary>
    /// Indexes the list's contiguous storage as base plus Pos times 24, the per-node size
    /// FreeWindowStorageNodes releases; Pos 3 gives base + 72. Pos is not checked against any
    /// length.
    /// </summary>
    internal static unsafe std.WindowNode* NodeListIndexToNode(std.NodeList* A, ulong Pos)
    {
        return (std.WindowNode*)(*(byte**)A + Pos * 24UL);
    }

    /// <summary>
    /// Destroys the held value only when the engaged byte is nonzero, so on an empty optional
    /// nothing happens. This method does not itself clear the byte; ResetOptionalChr does that.
    /// </summary>
    internal static unsafe void DestroyOptionalChr(boost.optional_detail.OptionalChr* A)
    {
        if (*(byte*)A != 0)
        {
            DestroyOptionalChrValue(A);
        }
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool HasOptionalChrValue(boost.optional_detail.OptionalChr* A)
    {
        // Engaged when the first byte is nonzero.
        return *(byte*)A != 0;
    }

    /// <summary>
    /// Clears the engaged byte only.
    /// </summary>
    internal static unsafe boost.optional_detail.OptionalChr* ResetOptionalChr(boost.optional_detail.OptionalChr* A)
    {
        *(sbyte*)A = 0;
        return A;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool HasOptionalChsValue(boost.optional_detail.OptionalChs* A)
    {
        // Same one-byte engaged test as HasOptionalChrValue.
        return *(byte*)A != 0;
    }

    internal static unsafe boost.optional_detail.OptionalChs* ResetOptionalChs(boost.optional_detail.OptionalChs* A)
    {
        *(sbyte*)A = 0;
        return A;
    }

    /// <summary>
    /// Returns the node address held in the reference's first 8 bytes.
    /// </summary>
    internal static unsafe std.SetNode* SetNodeRefTarget(std.SetNodeRef* A)
    {
        return *(std.SetNode**)A;
    }

    internal static unsafe std.MapNode* MapNodeRefTarget(std.MapNodeRef* A)
    {
        return *(std.MapNode**)A;
    }

    /// <summary>
    /// Guarded like DestroyOptionalChr: DestroyOptionalChtValue runs only for a nonzero engaged
    /// byte.
    /// </summary>
    internal static unsafe void DestroyOptionalCht(boost.optional_detail.OptionalCht* A)
    {
        if (*(byte*)A != 0)
        {
            DestroyOptionalChtValue(A);
        }
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool HasOptionalChtValue(boost.optional_detail.OptionalCht* A)
    {
        return *(byte*)A != 0;
    }

    internal static unsafe boost.optional_detail.OptionalCht* ResetOptionalCht(boost.optional_detail.OptionalCht* A)
    {
        *(sbyte*)A = 0;
        return A;
    }

    /// <summary>
    /// True only when the first byte is 0.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool FlagChiIsEmpty(boost.FlagChi* A)
    {
        return *(byte*)A == 0;
    }

    /// <summary>
    /// Payload address is the stored node address plus 32.
    /// </summary>
    internal static unsafe std.IteratorCju* IteratorCjtValueOffset(std.IteratorCjt* A)
    {
        return (std.IteratorCju*)(*(byte**)A + 32);
    }

    /// <summary>
    /// Reinterprets the container as a pointer to its first field, which holds a node pointer.
    /// </summary>
    internal static unsafe std.TreeNode** ContainerCjvAsNodePtr(std.ContainerCjv* A)
    {
        return (std.TreeNode**)A;
    }

    /// <summary>
    /// Dereferences the header pointer stored in A and returns the slot 8 bytes into that node; a
    /// header node at 0x3000 gives 0x3008. TreeHeaderFirstSlot and TreeHeaderThirdSlot give offsets
    /// 0 and 16 of the same node.
    /// </summary>
    internal static unsafe std.TreeNode** TreeHeaderSecondSlot(std.TreeHeader* A)
    {
        return (std.TreeNode**)(*(byte**)A + 8);
    }

    /// <summary>
    /// Slot at offset 16 of the header node.
    /// </summary>
    internal static unsafe std.TreeNode** TreeHeaderThirdSlot(std.TreeHeader* A)
    {
        return (std.TreeNode**)(*(byte**)A + 16);
    }

    /// <summary>
    /// Returns the header node's own address typed as its first pointer slot, i.e. offset 0.
    /// </summary>
    internal static unsafe std.TreeNode** TreeHeaderFirstSlot(std.TreeHeader* A)
    {
        return *(std.TreeNode***)A;
    }

    /// <summary>
    /// EqualRangeTreeHeader writes the range for the uint key into B, and B is returned so the call
    /// can be used inline.
    /// </summary>
    internal static unsafe std.ResultCjx* BuildResultCjxFromTreeHeader(std.TreeHeader* A, std.ResultCjx* B, uint* _Keyval)
    {
        EqualRangeTreeHeader(A, B, _Keyval);
        return B;
    }

    /// <summary>
    /// Equal exactly when both iterators hold the same element address.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool ListIterEquals(std.SizedBlock8_72* A, std.SizedBlock8_72* _Right)
    {
        return *(long*)A == *(long*)_Right;
    }

    /// <summary>
    /// Moves one 120-byte element forward; 0x5000 becomes 0x5078. Like AdvanceNodeRef, it does no
    /// end check.
    /// </summary>
    internal static unsafe std.SizedBlock8_72* AdvanceListIterBy120(std.SizedBlock8_72* A)
    {
        *(long*)A = *(long*)A + 120L;
        return A;
    }

    /// <summary>
    /// Reads the element address without dereferencing it.
    /// </summary>
    internal static unsafe Wellavio.TcpInfo* ReadListIterTcpInfo(std.SizedBlock8_72* A)
    {
        return *(Wellavio.TcpInfo**)A;
    }

    /// <summary>
    /// Stores _Parg as the element address. _Pvector is accepted but not stored, so the handle
    /// keeps no link to its container.
    /// </summary>
    internal static unsafe std.SizedBlock8_102* InitNodeRefFromTcpInfo(std.SizedBlock8_102* A, Wellavio.TcpInfo* _Parg, std._Container_base0* _Pvector)
    {
        *(Wellavio.TcpInfo**)A = _Parg;
        return A;
    }

    /// <summary>
    /// This cast and the next two give different typed views of the same 24-byte vector object at
    /// one address; no data moves.
    /// </summary>
    internal static unsafe Wellavio.TcpInfo** VectorBaseAsTcpInfoPtrPtr(std.SizedBlock24_32* A)
    {
        return (Wellavio.TcpInfo**)A;
    }

    internal static unsafe std.SizedBlock24_129* VectorBaseAsTcpVectorPtr(std.SizedBlock24_32* A)
    {
        return (std.SizedBlock24_129*)A;
    }

    internal static unsafe std.VectorTcpStorage* VectorBaseAsTcpStorage(std.SizedBlock24_32* A)
    {
        return (std.VectorTcpStorage*)A;
    }

    /// <summary>
    /// Has no body; the vector is left unchanged.
    /// </summary>
    internal static unsafe void ClearVectorBase(std.SizedBlock24_32* A)
    {
    }

    /// <summary>
    /// Has no body; neither A nor Al is read or changed.
    /// </summary>
    internal static unsafe void ReleaseVectorBaseStorage(std.SizedBlock24_32* A, std.VectorTcpStorage* Al)
    {
    }

    /// <summary>
    /// Payload at stored node address plus 32.
    /// </summary>
    internal static unsafe std.ValueSlot* IteratorCkdValueOffset(std.IteratorCkd* A)
    {
        return (std.ValueSlot*)(*(byte**)A + 32);
    }

    /// <summary>
    /// Identity test and exact inverse of NotEqualTreeNodePtr.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool TreeNodePtrEquals(std.TreeNodePtr* A, std.TreeNodePtr* _Right)
    {
        return *(long*)A == *(long*)_Right;
    }

    internal static unsafe std.ValueSlot* TreeNodePtrHeadOffset(std.TreeNodePtr* A)
    {
        return (std.ValueSlot*)(*(byte**)A + 32);
    }

    /// <summary>
    /// Records only the node pointer; _Plist is ignored.
    /// </summary>
    internal static unsafe std.TreeNodePtr* InitTreeNodePtrFromMapNode(std.TreeNodePtr* A, std.MapNode* _Pnode, std.ListNodeCke* _Plist)
    {
        *(std.MapNode**)A = _Pnode;
        return A;
    }

    /// <summary>
    /// Casts the list to a pointer to its first field, the node pointer.
    /// </summary>
    internal static unsafe std.MapNode** ListCkfAsNodePtr(std.ListCkf* A)
    {
        return (std.MapNode**)A;
    }

    internal static unsafe std.ListNodeCke* ListCkfAsListNodeCke(std.ListCkf* A)
    {
        return (std.ListNodeCke*)A;
    }

    internal static unsafe std.SizeCkg* ListCkfAsSizeCkg(std.ListCkf* A)
    {
        return (std.SizeCkg*)A;
    }

    /// <summary>
    /// Frees the single 344-byte block whose address is stored in the list's first field, the same
    /// per-node size FreeListCkfNode uses.
    /// </summary>
    internal static unsafe void FreeListCkfNodes(std.ListCkf* A)
    {
        DeallocateBlock(*(void**)A, 1UL, 344UL);
    }

    /// <summary>
    /// LowerBoundConstRef finds the node for the key, and its address becomes B's 8-byte value. B
    /// can then be compared with an end handle through TreeNodePtrEquals.
    /// </summary>
    internal static unsafe std.TreeNodePtr* BuildTreeNodePtrFromConstRef(std.ConstRef* A, std.TreeNodePtr* B, uint* _Keyval)
    {
        *(long*)B = (long)LowerBoundConstRef(A, _Keyval);
        return B;
    }

    internal static unsafe std.IteratorCki* IteratorCkhValueOffset(std.IteratorCkh* A)
    {
        // Payload at node address plus 32.
        return (std.IteratorCki*)(*(byte**)A + 32);
    }

    /// <summary>
    /// Reinterprets the tree as a pointer to its first field.
    /// </summary>
    internal static unsafe std.NodeCkk** TreeCkjAsNodePtr(std.TreeCkj* A)
    {
        return (std.NodeCkk**)A;
    }

    /// <summary>
    /// Slot 8 bytes into the header node stored in A, matching TreeHeaderSecondSlot's layout.
    /// </summary>
    internal static unsafe std.NodeCkk** TreeCkzSecondSlot(std.TreeCkz* A)
    {
        return (std.NodeCkk**)(*(byte**)A + 8);
    }

    /// <summary>
    /// Slot 16 bytes into the header node.
    /// </summary>
    internal static unsafe std.NodeCkk** TreeCkzThirdSlot(std.TreeCkz* A)
    {
        return (std.NodeCkk**)(*(byte**)A + 16);
    }

    /// <summary>
    /// Header node address typed as its offset-0 slot.
    /// </summary>
    internal static unsafe std.NodeCkk** TreeCkzFirstSlot(std.TreeCkz* A)
    {
        return *(std.NodeCkk***)A;
    }

    /// <summary>
    /// Same pattern as BuildResultCjxFromTreeHeader, but with a CharBuffer key; EqualRangeTreeCkz
    /// fills B.
    /// </summary>
    internal static unsafe std.ResultCkl* BuildResultCklFromTreeCkz(std.TreeCkz* A, std.ResultCkl* B, std.CharBuffer* _Keyval)
    {
        EqualRangeTreeCkz(A, B, _Keyval);
        return B;
    }

    /// <summary>
    /// This cast and the next are identical views of the vector's first pointer field.
    /// </summary>
    internal static unsafe Wellavio.AdapterInfo** AdapterVectorAsAdapterPtr(std.SizedBlock24_29* A)
    {
        return (Wellavio.AdapterInfo**)A;
    }

    internal static unsafe Wellavio.AdapterInfo** AdapterVectorAdapterView(std.SizedBlock24_29* A)
    {
        return (Wellavio.AdapterInfo**)A;
    }

    internal static unsafe std.AdapterStorage* AdapterVectorAsAdapterStorage(std.SizedBlock24_29* A)
    {
        return (std.AdapterStorage*)A;
    }

    /// <summary>
    /// Has no body; no storage is released here.
    /// </summary>
    internal static unsafe void ReleaseAdapterVectorStorage(std.SizedBlock24_29* A, std.AdapterStorage* Al)
    {
    }

    /// <summary>
    /// Payload at node address plus 32.
    /// </summary>
    internal static unsafe std.ElementSlot* IteratorCkpValueOffset(std.IteratorCkp* A)
    {
        return (std.ElementSlot*)(*(byte**)A + 32);
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool NodeHandleEquals(std.NodeHandle* A, std.NodeHandle* _Right)
    {
        return *(long*)A == *(long*)_Right;
    }

    internal static unsafe std.ElementSlot* NodeHandleHeadOffset(std.NodeHandle* A)
    {
        return (std.ElementSlot*)(*(byte**)A + 32);
    }

    /// <summary>
    /// Only _Pnode is recorded; _Plist is not stored.
    /// </summary>
    internal static unsafe std.NodeHandle* InitNodeHandleFromSetNode(std.NodeHandle* A, std.SetNode* _Pnode, std.ListCkq* _Plist)
    {
        *(std.SetNode**)A = _Pnode;
        return A;
    }

    internal static unsafe std.SetNode** TreeCkrAsNodePtr(std.TreeCkr* A)
    {
        return (std.SetNode**)A;
    }

    internal static unsafe std.ListCkq* TreeCkrAsListCkq(std.TreeCkr* A)
    {
        return (std.ListCkq*)A;
    }

    internal static unsafe std.SizeCkg* TreeCkrAsSizeCkg(std.TreeCkr* A)
    {
        return (std.SizeCkg*)A;
    }

    /// <summary>
    /// Frees the one 64-byte block addressed by the tree's first field, the size FreeTreeCkrNode
    /// also uses.
    /// </summary>
    internal static unsafe void FreeTreeCkrNodes(std.TreeCkr* A)
    {
        DeallocateBlock(*(void**)A, 1UL, 64UL);
    }

    /// <summary>
    /// Stores the address returned by LowerBoundConstNodeRef for the key into B.
    /// </summary>
    internal static unsafe std.NodeHandle* BuildNodeHandleFromConstNodeRef(std.ConstNodeRef* A, std.NodeHandle* B, uint* _Keyval)
    {
        *(long*)B = (long)LowerBoundConstNodeRef(A, _Keyval);
        return B;
    }

    /// <summary>
    /// Strict less-than on two uint keys; A is not read. Equal keys give false, so 5 and 5 yield
    /// false while 4 and 5 yield true.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool SizeCkgLessThan(std.SizeCkg* A, uint* _Left, uint* _Right)
    {
        return *_Left < *_Right;
    }

    /// <summary>
    /// Payload at node address plus 32.
    /// </summary>
    internal static unsafe std.ResultCkt* IteratorCksValueOffset(std.IteratorCks* A)
    {
        return (std.ResultCkt*)(*(byte**)A + 32);
    }

    internal static unsafe void FreeTreeCkuNodes(std.TreeCku* A)
    {
        // Frees one 136-byte block addressed by the tree's first field.
        DeallocateBlock(*(void**)A, 1UL, 136UL);
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool HasOptionalCidValue(boost.optional_detail.OptionalCid* A)
    {
        // Engaged when the first byte is nonzero.
        return *(byte*)A != 0;
    }

    internal static unsafe boost.optional_detail.OptionalCid* ResetOptionalCidValue(boost.optional_detail.OptionalCid* A)
    {
        *(sbyte*)A = 0;
        return A;
    }

    internal static unsafe boost.optional_detail.OptionalCie* ResetOptionalCieValue(boost.optional_detail.OptionalCie* A)
    {
        *(sbyte*)A = 0;
        return A;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool FlagCgzIsEmpty(boost.FlagCgz* A)
    {
        // True only for a zero flag byte.
        return *(byte*)A == 0;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool HasOptionalCifValue(boost.optional_detail.OptionalCif* A)
    {
        return *(byte*)A != 0;
    }

    internal static unsafe boost.optional_detail.OptionalCif* ResetOptionalCifValue(boost.optional_detail.OptionalCif* A)
    {
        *(sbyte*)A = 0;
        return A;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool FlagChkIsEmpty(boost.FlagChk* A)
    {
        return *(byte*)A == 0;
    }

    /// <summary>
    /// Frees _Count WindowInfo records of 72 bytes each, the size AllocateWindowInfos requests; A
    /// is not used. A _Count of 4 covers 288 bytes.
    /// </summary>
    internal static unsafe void FreeWindowVectorWindows(std.WindowVector* A, Wellavio.WindowInfo* _Ptr, ulong _Count)
    {
        DeallocateBlock(_Ptr, _Count, 72UL);
    }

    /// <summary>
    /// This and the following three casts expose the same object as window pointers or as a window
    /// vector.
    /// </summary>
    internal static unsafe Wellavio.WindowInfo** WindowListRefAsWindowPtr(std.SizedBlock24_33* A)
    {
        return (Wellavio.WindowInfo**)A;
    }

    internal static unsafe Wellavio.WindowInfo** WindowListRefWindowView(std.SizedBlock24_33* A)
    {
        return (Wellavio.WindowInfo**)A;
    }

    internal static unsafe std.WindowVector* WindowListRefAsWindowVector(std.SizedBlock24_33* A)
    {
        return (std.WindowVector*)A;
    }

    internal static unsafe std.WindowVector* WindowListRefVectorView(std.SizedBlock24_33* A)
    {
        return (std.WindowVector*)A;
    }

    /// <summary>
    /// Has no body.
    /// </summary>
    internal static unsafe void ClearWindowListRef(std.SizedBlock24_33* A)
    {
    }

    internal static unsafe void ReleaseWindowListRefStorage(std.SizedBlock24_33* A, std.WindowVector* Al)
    {
    }

    /// <summary>
    /// Has no body; the range and both pointers are left unchanged.
    /// </summary>
    internal static unsafe void ReleaseWindowRangeWindows(std.WindowRange* A, Wellavio.WindowInfo* _Al, Wellavio.WindowInfo* __formal)
    {
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool FlagChmIsEmpty(boost.FlagChm* A)
    {
        return *(byte*)A == 0;
    }

    /// <summary>
    /// Returns whatever GetDefaultStringManager supplies, looked up on every call.
    /// </summary>
    internal static unsafe ATL.IAtlStringMgr* GetAtlStringManager()
    {
        return GetDefaultStringManager();
    }

    /// <summary>
    /// Returns its argument unchanged.
    /// </summary>
    internal static unsafe std.ResultCkt* PassThroughResultCkt(std.ResultCkt* Val)
    {
        return Val;
    }

    internal static unsafe std.ElementSlot* PassThroughElementSlotAlt(std.ElementSlot* Val)
    {
        return Val;
    }

    internal static unsafe std.IteratorCki* PassThroughIteratorCki(std.IteratorCki* Val)
    {
        return Val;
    }

    internal static unsafe std.ValueSlot* PassThroughValueSlotAlt(std.ValueSlot* Val)
    {
        return Val;
    }

    internal static unsafe std.IteratorCju* PassThroughIteratorCju(std.IteratorCju* Val)
    {
        return Val;
    }

    /// <summary>
    /// Frees _Count window nodes of 24 bytes each, the stride NodeListIndexToNode uses.
    /// </summary>
    internal static unsafe void FreeWindowStorageNodes(std.WindowStorage* A, std.WindowNode* _Ptr, ulong _Count)
    {
        DeallocateBlock(_Ptr, _Count, 24UL);
    }

    /// <summary>
    /// Typed view of the tree's first field.
    /// </summary>
    internal static unsafe std.WindowNode** WindowTreeAsWindowNodePtr(std.SizedBlock24_61* A)
    {
        return (std.WindowNode**)A;
    }

    internal static unsafe std.WindowNode** WindowTreeWindowNodeView(std.SizedBlock24_61* A)
    {
        return (std.WindowNode**)A;
    }

    internal static unsafe std.WindowStorage* WindowTreeAsWindowStorage(std.SizedBlock24_61* A)
    {
        return (std.WindowStorage*)A;
    }

    internal static unsafe void ClearWindowTree(std.SizedBlock24_61* A)
    {
    }

    /// <summary>
    /// Has no body; nodes between _First and _Last are left as they are.
    /// </summary>
    internal static unsafe void ReleaseNodeListRange(std.NodeList* A, std.WindowNode* _First, std.WindowNode* _Last)
    {
    }

    /// <summary>
    /// Returns the optional's own address typed as the held handle, so the value is taken to start
    /// at offset 0.
    /// </summary>
    internal static unsafe std.ChpHandle* OptionalClhAsChpHandle(boost.optional_detail.OptionalClh* A)
    {
        return (std.ChpHandle*)A;
    }

    internal static unsafe std.ChpHandle* OptionalClhChpView(boost.optional_detail.OptionalClh* A)
    {
        return (std.ChpHandle*)A;
    }

    internal static unsafe void* OptionalClhAsVoidPtr(boost.optional_detail.OptionalClh* A)
    {
        return A;
    }

    /// <summary>
    /// Same offset-0 view, typed as ProxyDesc.
    /// </summary>
    internal static unsafe Wellavio.ProxyDesc* OptionalCliAsProxyDesc(boost.optional_detail.OptionalCli* A)
    {
        return (Wellavio.ProxyDesc*)A;
    }

    internal static unsafe void* OptionalCliAsVoidPtr(boost.optional_detail.OptionalCli* A)
    {
        return A;
    }

    /// <summary>
    /// Records _Pnode only; _Plist is ignored.
    /// </summary>
    internal static unsafe std.SetNodeRef* InitSetNodeRefFromNode(std.SetNodeRef* A, std.SetNode* _Pnode, std.ListCkq* _Plist)
    {
        *(std.SetNode**)A = _Pnode;
        return A;
    }

    /// <summary>
    /// Records _Pnode only; _Plist is ignored.
    /// </summary>
    internal static unsafe std.MapNodeRef* InitMapNodeRefFromNode(std.MapNodeRef* A, std.MapNode* _Pnode, std.ListNodeCke* _Plist)
    {
        *(std.MapNode**)A = _Pnode;
        return A;
    }

    /// <summary>
    /// Offset-0 view of the optional as a CharBuffer.
    /// </summary>
    internal static unsafe std.CharBuffer* OptionalCljAsCharBuffer(boost.optional_detail.OptionalClj* A)
    {
        return (std.CharBuffer*)A;
    }

    internal static unsafe void* OptionalCljAsVoidPtr(boost.optional_detail.OptionalClj* A)
    {
        return A;
    }

    internal static unsafe std.IteratorCju* IteratorCjtHeadOffset(std.IteratorCjt* A)
    {
        return (std.IteratorCju*)(*(byte**)A + 32);
    }

    /// <summary>
    /// Frees _Count tree nodes of 160 bytes each.
    /// </summary>
    internal static unsafe void FreeClkNodes(std.ClkNodes* A, std.TreeNode* _Ptr, ulong _Count)
    {
        DeallocateBlock(_Ptr, _Count, 160UL);
    }

    internal static unsafe std.TreeNode** ContainerCjvNodePtrView(std.ContainerCjv* A)
    {
        return (std.TreeNode**)A;
    }

    internal static unsafe std.CllNodes* ContainerCjvAsCllNodes(std.ContainerCjv* A)
    {
        return (std.CllNodes*)A;
    }

    internal static unsafe std.ClkNodes* ContainerCjvAsClkNodes(std.ContainerCjv* A)
    {
        return (std.ClkNodes*)A;
    }

    /// <summary>
    /// Reinterprets the node's address as its first pointer field.
    /// </summary>
    internal static unsafe std.TreeNode** TreeNodeAsNodePtr(std.TreeNode* _Pnode)
    {
        return (std.TreeNode**)_Pnode;
    }

    /// <summary>
    /// Copies the header pointer, so the iterator then names the header node.
    /// </summary>
    internal static unsafe std.IteratorCjt* CopyTreeHeaderToIteratorCjt(std.TreeHeader* A, std.IteratorCjt* B)
    {
        *(long*)B = *(long*)A;
        return B;
    }

    internal static unsafe std.SizedBlock24_129* ClmViewAsCka(std.ClmView* A)
    {
        return (std.SizedBlock24_129*)A;
    }

    internal static unsafe std.VectorTcpStorage* ClmViewAsCkb(std.ClmView* A)
    {
        return (std.VectorTcpStorage*)A;
    }

    /// <summary>
    /// Has no body.
    /// </summary>
    internal static unsafe void ReleaseListIterPair(std.SizedBlock8_72* A, std.SizedBlock8_72* __formal)
    {
    }

    /// <summary>
    /// Same as InitNodeRefFromTcpInfo: the address is stored and _Pvector is ignored.
    /// </summary>
    internal static unsafe std.SizedBlock8_72* InitListIterFromTcpInfo(std.SizedBlock8_72* A, Wellavio.TcpInfo* _Parg, std._Container_base0* _Pvector)
    {
        *(Wellavio.TcpInfo**)A = _Parg;
        return A;
    }

    /// <summary>
    /// Frees _Count elements of 120 bytes, the same stride AdvanceNodeRef and AdvanceListIterBy120
    /// step by.
    /// </summary>
    internal static unsafe void FreeVectorTcpStorage(std.VectorTcpStorage* A, Wellavio.TcpInfo* _Ptr, ulong _Count)
    {
        DeallocateBlock(_Ptr, _Count, 120UL);
    }

    internal static unsafe std.CloView* ClnViewAsCloView(std.ClnView* A)
    {
        return (std.CloView*)A;
    }

    internal static unsafe std.SizeCkg* ClnViewAsSizeCkg(std.ClnView* A)
    {
        return (std.SizeCkg*)A;
    }

    internal static unsafe std.ListNodeCke* CloViewAsListNodeCke(std.CloView* A)
    {
        return (std.ListNodeCke*)A;
    }

    internal static unsafe std.ValueSlot* IteratorCkdHeadOffset(std.IteratorCkd* A)
    {
        return (std.ValueSlot*)(*(byte**)A + 32);
    }

    internal static unsafe std.MapNode** ListCkfNodePtrView(std.ListCkf* A)
    {
        return (std.MapNode**)A;
    }

    internal static unsafe std.ClpNodes* ListCkfAsClpNodes(std.ListCkf* A)
    {
        return (std.ClpNodes*)A;
    }

    /// <summary>
    /// Frees one 344-byte node, the size FreeListCkfNodes also uses.
    /// </summary>
    internal static unsafe void FreeListCkfNode(std.ListCkf* A, std.MapNode* _Pnode)
    {
        DeallocateBlock(_Pnode, 1UL, 344UL);
    }

    internal static unsafe void ClearListCkfStorage(std.ListCkf* A, std.ClpNodes* Al)
    {
    }

    /// <summary>
    /// Reinterprets the value slot as its leading uint key; A is not read.
    /// </summary>
    internal static unsafe uint* ConstRefAsUintPtr(std.ConstRef* A, std.ValueSlot* _Val)
    {
        return (uint*)_Val;
    }

    /// <summary>
    /// Returns B unchanged; A is ignored.
    /// </summary>
    internal static unsafe std.SizeCkg* ConstRefSizeCkgView(std.ConstRef* A, std.SizeCkg* B)
    {
        return B;
    }

    /// <summary>
    /// Copies the 8-byte node address.
    /// </summary>
    internal static unsafe std.IteratorCkd* CopyConstRefToIteratorCkd(std.ConstRef* A, std.IteratorCkd* B)
    {
        *(long*)B = *(long*)A;
        return B;
    }

    internal static unsafe std.IteratorCki* IteratorCkhHeadOffset(std.IteratorCkh* A)
    {
        return (std.IteratorCki*)(*(byte**)A + 32);
    }

    /// <summary>
    /// Frees _Count nodes of 72 bytes each.
    /// </summary>
    internal static unsafe void FreeClqNodes(std.ClqNodes* A, std.NodeCkk* _Ptr, ulong _Count)
    {
        DeallocateBlock(_Ptr, _Count, 72UL);
    }

    internal static unsafe std.NodeCkk** TreeCkjNodePtrView(std.TreeCkj* A)
    {
        return (std.NodeCkk**)A;
    }

    internal static unsafe std.ClrNodes* TreeCkjAsClrNodes(std.TreeCkj* A)
    {
        return (std.ClrNodes*)A;
    }

    internal static unsafe std.ClqNodes* TreeCkjAsClqNodes(std.TreeCkj* A)
    {
        return (std.ClqNodes*)A;
    }

    /// <summary>
    /// Node address typed as its first pointer field.
    /// </summary>
    internal static unsafe std.NodeCkk** NodeCkkAsNodePtr(std.NodeCkk* _Pnode)
    {
        return (std.NodeCkk**)_Pnode;
    }

    /// <summary>
    /// Copies the header pointer into the iterator.
    /// </summary>
    internal static unsafe std.IteratorCkh* CopyTreeCkzToIteratorCkh(std.TreeCkz* A, std.IteratorCkh* B)
    {
        *(long*)B = *(long*)A;
        return B;
    }

    internal static unsafe std.AdapterStorage* ClsNodesAsCknStorage(std.ClsNodes* A)
    {
        return (std.AdapterStorage*)A;
    }

    /// <summary>
    /// Frees _Count adapters of 120 bytes each, the same object size DestroyAdapterInfo passes to
    /// delete.
    /// </summary>
    internal static unsafe void FreeCknAdapters(std.AdapterStorage* A, Wellavio.AdapterInfo* _Ptr, ulong _Count)
    {
        DeallocateBlock(_Ptr, _Count, 120UL);
    }

    internal static unsafe std.SizedBlock24_126* AdapterVectorAsCltNodes(std.SizedBlock24_29* A)
    {
        return (std.SizedBlock24_126*)A;
    }

    internal static unsafe std.SizedBlock24_126* AdapterVectorCltView(std.SizedBlock24_29* A)
    {
        return (std.SizedBlock24_126*)A;
    }

    internal static unsafe void ReleaseAdapterVectorPair(std.SizedBlock24_29* A, std.SizedBlock24_29* __formal)
    {
    }

    internal static unsafe void ClearAdapterVector(std.SizedBlock24_29* A)
    {
    }

    internal static unsafe std.ClvNodes* CluViewAsClvNodes(std.CluView* A)
    {
        return (std.ClvNodes*)A;
    }

    internal static unsafe std.SizeCkg* CluViewAsSizeCkg(std.CluView* A)
    {
        return (std.SizeCkg*)A;
    }

    internal static unsafe std.ListCkq* ClvNodesAsListCkq(std.ClvNodes* A)
    {
        return (std.ListCkq*)A;
    }

    internal static unsafe std.ElementSlot* IteratorCkpHeadOffset(std.IteratorCkp* A)
    {
        return (std.ElementSlot*)(*(byte**)A + 32);
    }

    internal static unsafe std.SetNode** TreeCkrNodePtrView(std.TreeCkr* A)
    {
        return (std.SetNode**)A;
    }

    internal static unsafe std.ClwNodes* TreeCkrAsClwNodes(std.TreeCkr* A)
    {
        return (std.ClwNodes*)A;
    }

    /// <summary>
    /// Frees one 64-byte node.
    /// </summary>
    internal static unsafe void FreeTreeCkrNode(std.TreeCkr* A, std.SetNode* _Pnode)
    {
        DeallocateBlock(_Pnode, 1UL, 64UL);
    }

    internal static unsafe void ClearTreeCkrStorage(std.TreeCkr* A, std.ClwNodes* Al)
    {
    }

    /// <summary>
    /// Reads the element slot as a uint key; A is not used.
    /// </summary>
    internal static unsafe uint* ConstNodeRefAsUintPtr(std.ConstNodeRef* A, std.ElementSlot* _Val)
    {
        return (uint*)_Val;
    }

    internal static unsafe std.SizeCkg* ConstNodeRefSizeCkgView(std.ConstNodeRef* A, std.SizeCkg* B)
    {
        return B;
    }

    internal static unsafe std.IteratorCkp* CopyConstNodeRefToIteratorCkp(std.ConstNodeRef* A, std.IteratorCkp* B)
    {
        *(long*)B = *(long*)A;
        return B;
    }

    internal static unsafe std.ResultCkt* IteratorCksHeadOffset(std.IteratorCks* A)
    {
        return (std.ResultCkt*)(*(byte**)A + 32);
    }

    internal static unsafe std.ClxNodes** TreeCkuNodePtrView(std.TreeCku* A)
    {
        return (std.ClxNodes**)A;
    }

    /// <summary>
    /// Frees one 136-byte node.
    /// </summary>
    internal static unsafe void FreeTreeCkuNode(std.TreeCku* A, std.ClxNodes* _Pnode)
    {
        DeallocateBlock(_Pnode, 1UL, 136UL);
    }

    /// <summary>
    /// Copies the 8-byte handle value into B.
    /// </summary>
    internal unsafe static std.IteratorCks* CopyCgeToIteratorCks(std.CgeHandle* A, std.IteratorCks* B)
    {
        *(long*)B = *(long*)A;
        return B;
    }

    /// <summary>
    /// Casts both handles and delegates to AssignCgeHandle, relying on matching layouts. Returns A.
    /// </summary>
    internal unsafe static std.ChbHandle* AssignChbHandle(std.ChbHandle* A, std.ChbHandle* Right)
    {
        AssignCgeHandle((std.CgeHandle*)A, (std.CgeHandle*)Right);
        return A;
    }

    /// <summary>
    /// Offset-0 view of the optional as AdapterInfo.
    /// </summary>
    internal unsafe static Wellavio.AdapterInfo* OptionalClyAsAdapterInfo(boost.optional_detail.OptionalCly* A)
    {
        return (Wellavio.AdapterInfo*)A;
    }

    internal unsafe static void* OptionalClyAsVoidPtr(boost.optional_detail.OptionalCly* A)
    {
        return A;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal unsafe static bool HasOptionalCieValue(boost.optional_detail.OptionalCie* A)
    {
        return *(byte*)A != 0;
    }

    /// <summary>
    /// This and the next two are identical offset-0 views typed as ProcInfo.
    /// </summary>
    internal unsafe static Wellavio.ProcInfo* OptionalClzAsProcInfo(boost.optional_detail.OptionalClz* A)
    {
        return (Wellavio.ProcInfo*)A;
    }

    internal unsafe static Wellavio.ProcInfo* OptionalClzProcView(boost.optional_detail.OptionalClz* A)
    {
        return (Wellavio.ProcInfo*)A;
    }

    internal unsafe static Wellavio.ProcInfo* OptionalClzProcAltView(boost.optional_detail.OptionalClz* A)
    {
        return (Wellavio.ProcInfo*)A;
    }

    internal unsafe static void* OptionalClzAsVoidPtr(boost.optional_detail.OptionalClz* A)
    {
        return A;
    }

    internal unsafe static std.WindowVector* CmaAsWindowVector(std.CmaNodes* A)
    {
        return (std.WindowVector*)A;
    }

    internal unsafe static std.WindowVector* CmaWindowVectorView(std.CmaNodes* A)
    {
        return (std.WindowVector*)A;
    }

    /// <summary>
    /// Requests _Count times 72 bytes from AllocateBlock; A is not used. The record size matches
    /// what FreeWindowVectorWindows and FreeCmcWindows release.
    /// </summary>
    internal unsafe static Wellavio.WindowInfo* AllocateWindowInfos(std.WindowVector* A, ulong _Count)
    {
        return (Wellavio.WindowInfo*)AllocateBlock(_Count, 72UL, true);
    }

    internal unsafe static std.SizedBlock24_130* WindowListRefAsCmbNodes(std.SizedBlock24_33* A)
    {
        return (std.SizedBlock24_130*)A;
    }

    internal unsafe static std.SizedBlock24_130* WindowListRefCmbView(std.SizedBlock24_33* A)
    {
        return (std.SizedBlock24_130*)A;
    }

    /// <summary>
    /// Returns a fixed limit. The range's own state is not read, so every range reports the same
    /// maximum.
    /// </summary>
    internal unsafe static ulong WindowRangeMaxSize(std.WindowRange* A)
    {
        return 256204778801521550UL;
    }

    /// <summary>
    /// Frees _Count 72-byte WindowInfo records.
    /// </summary>
    internal unsafe static void FreeCmcWindows(std.CmcNodes* A, Wellavio.WindowInfo* _Ptr, ulong _Count)
    {
        DeallocateBlock(_Ptr, _Count, 72UL);
    }

    /// <summary>
    /// Finds the module instance that holds string resource NID. If none does, it returns 0 without
    /// touching A. Otherwise it loads through the overload that takes the instance explicitly and
    /// returns that result.
    /// </summary>
    internal unsafe static int LoadAtlStringResource(ATL.StringManagerRef* A, uint NID)
    {
        var instance = FindStringResourceInstance(NID, 0);
        if (instance == null)
        {
            return 0;
        }
        return LoadAtlStringResource(A, instance, NID);
    }

    /// <summary>
    /// Converts nSrcLength wide characters into PszDest with WideCharToMultiByte, using code page
    /// 3, flags 0 and no default-character arguments, writing at most nDestLength bytes. The API's
    /// return value is discarded, so a short destination or a failed conversion is not reported.
    /// </summary>
    internal unsafe static void ConvertWideToUtf8(sbyte* PszDest, int nDestLength, char* PszSrc, int nSrcLength)
    {
        WideCharToMultiByte(3U, 0U, PszSrc, nSrcLength, PszDest, nDestLength, null, null);
    }

    /// <summary>
    /// A source length of -1 makes WideCharToMultiByte read through the terminating null, and a
    /// null destination with size 0 asks only for the needed byte count. That count includes the
    /// terminator, hence the -1: a three-character ASCII string reports 4 and this returns 3. An
    /// API failure returns 0, giving -1.
    /// </summary>
    internal unsafe static int MeasureUtf8Length(char* PszSource)
    {
        return WideCharToMultiByte(3U, 0U, PszSource, -1, null, 0, null, null) - 1;
    }

    /// <summary>
    /// The string's data header begins 24 bytes before the character pointer; a pointer of 0x6018
    /// gives a header at 0x6000.
    /// </summary>
    internal unsafe static ATL.CStringData* GetStringDataHeader(ATL.StringBuffer* A)
    {
        return (ATL.CStringData*)(*(byte**)A - 24);
    }

    /// <summary>
    /// Delegates to PrepareWriteBuffer, which receives the minimum length requested.
    /// </summary>
    internal unsafe static sbyte* PrepareStringBuffer(ATL.StringBuffer* A, int nMinBufferLength)
    {
        return PrepareWriteBuffer(A, nMinBufferLength);
    }

    /// <summary>
    /// Destroys the members first, then frees the 432-byte object only when bit 0 of __flags is
    /// set. With flags 0 only the members are destroyed and the storage stays with its owner. A is
    /// returned in both cases.
    /// </summary>
    internal unsafe static void* DestroyProxyDesc(Wellavio.ProxyDesc* A, uint __flags)
    {
        DestroyProxyDescMembers(A);
        if ((__flags & 1) != 0)
        {
            delete(A, 432UL);
        }
        return A;
    }

    /// <summary>
    /// Same teardown pattern, freeing 120 bytes when bit 0 is set.
    /// </summary>
    internal unsafe static void* DestroyAdapterInfo(Wellavio.AdapterInfo* A, uint __flags)
    {
        DestroyAdapterInfoMembers(A);
        if ((__flags & 1) != 0)
        {
            delete(A, 120UL);
        }
        return A;
    }

    /// <summary>
    /// Same pattern with a 240-byte object.
    /// </summary>
    internal unsafe static void* DestroyLocalProxyInfo(Wellavio.LocalProxyInfo* A, uint __flags)
    {
        DestroyLocalProxyInfoMembers(A);
        if ((__flags & 1) != 0)
        {
            delete(A, 240UL);
        }
        return A;
    }

    /// <summary>
    /// Same pattern with a 96-byte object.
    /// </summary>
    internal unsafe static void* DestroyProcInfo(Wellavio.ProcInfo* A, uint __flags)
    {
        DestroyProcInfoMembers(A);
        if ((__flags & 1) != 0)
        {
            delete(A, 96UL);
        }
        return A;
    }

    /// <summary>
    /// Typed view of the same address.
    /// </summary>
    internal unsafe static std.WindowStorage* CmeAsWindowStorage(std.CmeNodes* A)
    {
        return (std.WindowStorage*)A;
    }

    internal unsafe static std.CmfNodes* WindowTreeAsCmfNodes(std.SizedBlock24_61* A)
    {
        return (std.CmfNodes*)A;
    }

    internal unsafe static std.CmfNodes* WindowTreeCmfView(std.SizedBlock24_61* A)
    {
        return (std.CmfNodes*)A;
    }

    internal unsafe static std.ChpHandle* OptionalClhChpAltView(boost.optional_detail.OptionalClh* A)
    {
        return (std.ChpHandle*)A;
    }

    internal unsafe static void* OptionalClhVoidView(boost.optional_detail.OptionalClh* A)
    {
        return A;
    }

    internal unsafe static Wellavio.ProxyDesc* OptionalCliProxyDescView(boost.optional_detail.OptionalCli* A)
    {
        return (Wellavio.ProxyDesc*)A;
    }

    internal unsafe static std.CharBuffer* OptionalCljCharBufferView(boost.optional_detail.OptionalClj* A)
    {
        return (std.CharBuffer*)A;
    }

    internal unsafe static std.CmhNodes* CmgNodesAsCmhNodes(std.CmgNodes* A)
    {
        return (std.CmhNodes*)A;
    }

    internal unsafe static std.CllNodes* CmhNodesAsCllNodes(std.CmhNodes* A)
    {
        return (std.CllNodes*)A;
    }

    internal unsafe static std.ClkNodes* CmhNodesAsClkNodes(std.CmhNodes* A)
    {
        return (std.ClkNodes*)A;
    }

    /// <summary>
    /// Stores _Pnode as the iterator's node; _Plist is ignored.
    /// </summary>
    internal unsafe static std.IteratorCjt* InitIteratorCjtFromTreeNode(std.IteratorCjt* A, std.TreeNode* _Pnode, std.CllNodes* _Plist)
    {
        *(std.TreeNode**)A = _Pnode;
        return A;
    }

    /// <summary>
    /// Unequal when the stored 8-byte addresses differ.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal unsafe static bool CfyHandleNotEqual(std.CfyHandle* A, std.CfyHandle* _Right)
    {
        return *(long*)A != *(long*)_Right;
    }

    /// <summary>
    /// Inverse of CfyHandleNotEqual.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal unsafe static bool CfyHandleEquals(std.CfyHandle* A, std.CfyHandle* _Right)
    {
        return *(long*)A == *(long*)_Right;
    }

    /// <summary>
    /// Payload at node address plus 32.
    /// </summary>
    internal unsafe static std.IteratorCju* CfyHandleValueOffset(std.CfyHandle* A)
    {
        return (std.IteratorCju*)(*(byte**)A + 32);
    }

    internal unsafe static std.TreeNode** TreeNodeNodePtrView(std.TreeNode* _Pnode)
    {
        return (std.TreeNode**)_Pnode;
    }

    /// <summary>
    /// Frees _Count 160-byte nodes, the same node size FreeClkNodes uses.
    /// </summary>
    internal unsafe static void FreeCmiNodes(std.CmiNodes* A, std.TreeNode* _Ptr, ulong _Count)
    {
        DeallocateBlock(_Ptr, _Count, 160UL);
    }

    internal unsafe static std.CllNodes* ContainerCjvCllView(std.ContainerCjv* A)
    {
        return (std.CllNodes*)A;
    }

    /// <summary>
    /// Has no body.
    /// </summary>
    internal unsafe static void ReleaseVectorBasePair(std.SizedBlock24_32* A, std.SizedBlock24_32* __formal)
    {
    }

    internal unsafe static std.CloView* ClnViewCloView(std.ClnView* A)
    {
        return (std.CloView*)A;
    }

    internal unsafe static std.ClpNodes* CloViewAsClpNodes(std.CloView* A)
    {
        return (std.ClpNodes*)A;
    }

    /// <summary>
    /// Records _Pnode only; _Plist is ignored.
    /// </summary>
    internal unsafe static std.IteratorCkd* InitIteratorCkdFromMapNode(std.IteratorCkd* A, std.MapNode* _Pnode, std.ListNodeCke* _Plist)
    {
        *(std.MapNode**)A = _Pnode;
        return A;
    }
}
