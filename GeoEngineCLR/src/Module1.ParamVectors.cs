/*
 * Lets the module handle native raster, NITF, string and color-balancing data through raw
 * pointers, and keeps managed histogram counts. Many pointer helpers reinterpret a pointer, return
 * an argument unchanged, or read or write the 64-bit address held in the first eight bytes of a
 * small struct. Element access adds index times a fixed stride (8, 32 or 72 bytes) to that stored
 * base. The allocate and deallocate pairs use matching element sizes: 72 for NITF segments, 8 for
 * nl and 4 for ints. The GCHandle helpers keep a managed source collection reachable from native
 * memory until it is freed, and the histogram helpers add signed counts and drop totals that fall
 * to zero or below.
 */
using TelveLix;
using TelveLix.LidarAppSupport;

internal partial class Module1
{
    /// <summary>
    /// Returns dub's result, cast to the params pointer, for _Count elements of 32 bytes each; self
    /// is not read. For _Count 3 the element bytes come to 3 × 32 = 96.
    /// </summary>
    internal static unsafe UniformColorBalancingParams* AllocateUniformColorBalancingParams(std.pd* self, ulong _Count)
    {
        return (UniformColorBalancingParams*) dub(_Count, 32UL, true);
    }

    /// <summary>
    /// Returns self and never reads other, so assigning through this helper copies no state.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe std.pd* AssignPointer(std.pd* self, std.pd* other)
    {
        return self;
    }

    /// <summary>
    /// Returns a fixed ceiling whatever allocator is passed. GetMaxSizePb, GetDdMaxCount,
    /// GetFaMaxCount and the Fs getters return the same constant, so they must be changed together.
    /// </summary>
    internal static unsafe ulong MaxSizeOfPb(std.pb* _Al)
    {
        return 4611686018427387903UL;
    }

    /// <summary>
    /// Returns the same fixed ceiling as GetMaxSizePc; the argument is not read.
    /// </summary>
    internal static unsafe ulong MaxSizeOfPc(std.pc* _Al)
    {
        return 177372539170284150UL;
    }

    /// <summary>
    /// Returns the same fixed ceiling as GetMaxSizePd; the argument is not read.
    /// </summary>
    internal static unsafe ulong MaxSizeOfPd(std.pd* _Al)
    {
        return 576460752303423487UL;
    }

    internal static unsafe ulong GetMaxSizePb(std.pb* self)
    {
        return 4611686018427387903UL;
    }

    internal static unsafe ulong GetMaxSizePc(std.pc* self)
    {
        return 177372539170284150UL;
    }

    internal static unsafe ulong GetMaxSizePd(std.pd* self)
    {
        return 576460752303423487UL;
    }

    /// <summary>
    /// Returns true when exactly one argument is null, false when both are null, and otherwise the
    /// negation of haf applied to the two native implementation pointers. The U1 attribute hands
    /// the bool to native callers as a single byte.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool AreLidarSourcesDifferent(GeoEngineCLR.MLidarRasterSource first, GeoEngineCLR.MLidarRasterSource second)
    {
        // getImp is only called once both wrappers are known to be non-null.
        if ((first != null) && ((second != null)))
        {
            return !haf((RasterSource*) first.getImp(), (RasterSource*) second.getImp());
        }
        // Reached when at least one side is null: null/null gives false, and null/non-null in
        // either order gives true.
        return ((first == null) != ((second == null)));
    }

    /// <summary>
    /// Calls guv only for a non-null pointer and returns the same pointer, so the call can be used
    /// inline where the pointer is passed on.
    /// </summary>
    internal static unsafe PointSource* ReleasePointSourceRef(PointSource* obj)
    {
	    if (null != obj)
		    guv((TelveLix.Object*) obj);

        return obj;
    }

    /// <summary>
    /// Takes the address of the slot rather than the pointer so it can null the caller's field
    /// after guw runs. A second call on the same slot then sees zero and does nothing.
    /// </summary>
    internal static unsafe void ClearPointSourceRef(PointSource** obj)
    {
	    // The pointer is read as an integer so the zero test and the guw call both use the raw
	    // address.
	    ulong iptr = (ulong) *obj;

	    if (0UL != iptr) {
		    guw(iptr);
		    *obj = null;
	    }
    }

    internal static unsafe std.BufferBlock* ReturnMy(std.BufferBlock* _Val)
    {
        return _Val;
    }

    internal static unsafe std.PayloadBlock* ReturnMz(std.PayloadBlock* _Val)
    {
        return _Val;
    }

    internal static unsafe std.CursorBlock* ReturnNa(std.CursorBlock* _Val)
    {
        return _Val;
    }

    /// <summary>
    /// Same guard-and-return pattern as ReleasePointSourceRef, applied to a CRS pointer.
    /// </summary>
    internal static unsafe CRS* ReleaseCrsRef(CRS* obj)
    {
	    if (null != obj)
		    guv((TelveLix.Object*) obj);

        return obj;
    }

    /// <summary>
    /// Same pattern as ClearPointSourceRef: guw runs once per non-null CRS slot, and the slot is
    /// nulled afterwards.
    /// </summary>
    internal static unsafe void ClearCrsRef(CRS** obj)
    {
	    ulong iptr = (ulong) *obj;

	    if (0UL != iptr) {
		    guw(iptr);
		    *obj = null;
	    }
    }

    internal static unsafe void SwapNs(std.ns* _Left, std.ns* _Right)
    {
    }

    internal static unsafe void SwapNv(std.nv* _Left, std.nv* _Right)
    {
    }

    /// <summary>
    /// Hands the range [_First, _Last) and _Dest to fcq and returns its result, with self
    /// reinterpreted as the nv-tagged type that fcq expects.
    /// </summary>
    internal static unsafe NonUniformColorBalancingParams* CopyNonUniformParams(std.PayloadBlock* self, NonUniformColorBalancingParams* _First, NonUniformColorBalancingParams* _Last, NonUniformColorBalancingParams* _Dest)
    {
        return fcq(_First, _Last, _Dest, (std.nv*)self);
    }

    internal static unsafe void SwapNy(std.ny* _Left, std.ny* _Right)
    {
    }

    /// <summary>
    /// Same forwarding as CopyNonUniformParams, but to fct with self reinterpreted as the ny-tagged
    /// type.
    /// </summary>
    internal static unsafe UniformColorBalancingParams* CopyUniformParams(std.CursorBlock* self, UniformColorBalancingParams* _First, UniformColorBalancingParams* _Last, UniformColorBalancingParams* _Dest)
    {
        return fct(_First, _Last, _Dest, (std.ny*)self);
    }

    internal static unsafe std.ns* AdvanceNs(std.ns* self, std.pb* _Right)
    {
        return self;
    }

    internal static unsafe void FillInts(int* _First, int* _Last, std.ns* _Al)
    {
    }

    internal static unsafe std.nv* AdvanceNv(std.nv* self, std.pc* _Right)
    {
        return self;
    }

    internal static unsafe std.ny* AdvanceNy(std.ny* self, std.pd* _Right)
    {
        return self;
    }

    internal static unsafe int* IdentityIntPointer(int* _Src)
    {
        return _Src;
    }

    internal static unsafe NonUniformColorBalancingParams* IdentityNonUniformParams(NonUniformColorBalancingParams* _Src)
    {
        return _Src;
    }

    internal static unsafe UniformColorBalancingParams* IdentityUniformParams(UniformColorBalancingParams* _Src)
    {
        return _Src;
    }

    internal static unsafe void SwapNsWithAllocator(std.ns* left, std.ns* right, std.bo tag)
    {
    }

    internal static unsafe std.ns* ForwardNs(std.ns* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void SwapNvWithAllocator(std.nv* left, std.nv* right, std.bo tag)
    {
    }

    internal static unsafe std.nv* ForwardNv(std.nv* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void SwapNyWithAllocator(std.ny* left, std.ny* right, std.bo tag)
    {
    }

    internal static unsafe std.ny* ForwardNy(std.ny* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.pb* ForwardPb(std.pb* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void FillIntsWithValue(int* first, int* last, std.ns* allocator, std.bn tag)
    {
    }

    internal static unsafe std.pc* ForwardPc(std.pc* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.pd* ForwardPd(std.pd* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.ns* AddressOfNs(std.ns* self, std.ns* _Right)
    {
        return self;
    }

    internal static unsafe std.nv* AddressOfNv(std.nv* self, std.nv* _Right)
    {
        return self;
    }

    internal static unsafe std.ny* AddressOfNy(std.ny* self, std.ny* _Right)
    {
        return self;
    }

    internal static unsafe std._Really_trivial_ptr_iterator_tag* MakeIntIterator(std._Really_trivial_ptr_iterator_tag* self, int** first, int** last)
    {
        return self;
    }

    /// <summary>
    /// Stores _Src in the slot and returns the slot itself, so the result can be passed straight to
    /// another iterator helper.
    /// </summary>
    internal static unsafe int** AssignIntIterator(int** _Dest, int* _Src)
    {
        *_Dest = _Src;
        return _Dest;
    }

    internal static unsafe NonUniformColorBalancingParams* DereferenceNonUniformParams(NonUniformColorBalancingParams* _Ptr)
    {
        return _Ptr;
    }

    internal static unsafe NonUniformColorBalancingParams** AssignNonUniformIterator(NonUniformColorBalancingParams** _Dest, NonUniformColorBalancingParams* _Src)
    {
        *_Dest = _Src;
        return _Dest;
    }

    internal static unsafe UniformColorBalancingParams* DereferenceUniformParams(UniformColorBalancingParams* _Ptr)
    {
        return _Ptr;
    }

    internal static unsafe UniformColorBalancingParams** AssignUniformIterator(UniformColorBalancingParams** _Dest, UniformColorBalancingParams* _Src)
    {
        *_Dest = _Src;
        return _Dest;
    }

    internal static unsafe std.ns* CopyNs(std.ns* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.nv* CopyNv(std.nv* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.ny* CopyNy(std.ny* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// C# pointer arithmetic scales by element size, so _Off counts elements, not bytes: a slot
    /// holding 0x1000 advanced by 3 becomes 0x100C for ints. A negative _Off moves backwards, and
    /// no bounds are checked.
    /// </summary>
    internal static unsafe void AdvanceIntIterator(int** _Where, long _Off)
    {
        *_Where += _Off;
    }

    /// <summary>
    /// Offsets scale by the size of NonUniformColorBalancingParams, as in AdvanceIntIterator.
    /// </summary>
    internal static unsafe void AdvanceNonUniformIterator(NonUniformColorBalancingParams** _Where, long _Off)
    {
        *_Where += _Off;
    }

    /// <summary>
    /// Offsets scale by the size of UniformColorBalancingParams.
    /// </summary>
    internal static unsafe void AdvanceUniformIterator(UniformColorBalancingParams** _Where, long _Off)
    {
        *_Where += _Off;
    }

    /// <summary>
    /// Same as AdvanceIntIterator; the tag argument only selects this overload and is not read.
    /// </summary>
    internal static unsafe void AdvanceIntIteratorRandom(int** _Where, long _Off, std.random_access_iterator_tag tag)
    {
        *_Where += _Off;
    }

    internal static unsafe void AdvanceNonUniformIteratorRandom(NonUniformColorBalancingParams** _Where, long _Off, std.random_access_iterator_tag tag)
    {
        *_Where += _Off;
    }

    internal static unsafe void AdvanceUniformIteratorRandom(UniformColorBalancingParams** _Where, long _Off, std.random_access_iterator_tag tag)
    {
        *_Where += _Off;
    }

    internal static unsafe NonUniformColorBalancingParams* ArrowNonUniformParams(NonUniformColorBalancingParams* _Arg)
    {
        return _Arg;
    }

    internal static unsafe UniformColorBalancingParams* ArrowUniformParams(UniformColorBalancingParams* _Arg)
    {
        return _Arg;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool IsCrsNotNullOrEmpty(GeoEngineCLR.CoordinateReferenceSystem crs)
    {
        return !GeoEngineCLR.CoordinateReferenceSystem.IsNullOrEmpty(crs);
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool IsNotKnownAuxiliaryFile(string path)
    {
        return !GeoEngineCLR.MDataSource.IsKnownAuxiliaryFile(path);
    }

    /// <summary>
    /// Adds count to the bucket for |value|, merging into an existing key whose relative distance
    /// is small enough for the given dim. A total of zero or below removes the bucket, so a
    /// negative count lowers it or clears it.
    /// </summary>
    internal static void AddHistogramCountNear(System.Collections.Generic.Dictionary<double, int> hist, double value, double dim, int count)
    {
        var prev = 0;
        // Taking the absolute value lets -2.5 and 2.5 share one bucket.
        value = System.Math.Abs(value);

        // The near-key scan runs only when there is no exact key. It stops at the first match in
        // the dictionary's enumeration order, so when several keys are close the one picked
        // depends on that order.
        if (!hist.TryGetValue(value, out prev)) {
            foreach (var key in hist.Keys) {
                // A key matches when key/value*dim lies within 0.5 of dim. With dim 100 and value
                // 10.0, key 10.04 gives 100.4 − 100 = 0.4 and matches, while 10.06 gives 0.6 and
                // does not. For value 0, a non-zero key divides to infinity and never matches.
                if (System.Math.Abs(key / value * dim - dim) < 0.5) {
                    value = key;
                    prev  = hist[key];
                    break;
                }
            }
        }

        // When nothing matched, prev stays 0 and value is still |value|, so a new bucket is
        // started.
        var sum = prev + count;

        // Example: an existing bucket of 3 plus count −3 gives 0, so the key is removed rather
        // than kept at zero. A missing key with a non-positive count leaves the dictionary
        // unchanged.
        if (sum > 0)
            hist[value] = sum;
        else
            hist.Remove(value);
    }
    
    /// <summary>
    /// A null CRS is replaced with one built from 0L before counting, because Dictionary throws
    /// ArgumentNullException for a null key. All null inputs therefore share the bucket that key
    /// equality gives that CRS.
    /// </summary>
    internal static unsafe void AddCrsHistogramCount(System.Collections.Generic.Dictionary<GeoEngineCLR.CoordinateReferenceSystem, int> hist, GeoEngineCLR.CoordinateReferenceSystem value, int count){
        if(value == null) {
            value = new GeoEngineCLR.CoordinateReferenceSystem(0L);
        }

        UpdateCrsHistogram(hist, value, count);
    }

    /// <summary>
    /// Exact-key version of the add-and-prune rule; bucket identity depends on
    /// CoordinateReferenceSystem's equality.
    /// </summary>
    internal static void UpdateCrsHistogram(System.Collections.Generic.Dictionary<GeoEngineCLR.CoordinateReferenceSystem, int> hist, GeoEngineCLR.CoordinateReferenceSystem value, int count)
    {
        var prev = 0;

        // When the key is absent TryGetValue sets prev to 0, so the first count starts a new
        // entry.
        hist.TryGetValue(value, out prev);


        // Example: prev 5 and count −2 give 3, which is stored; count −7 gives −2, so the key is
        // removed.
        var sum = prev + count;

        if (sum > 0)
            hist[value] = sum;
        else
            hist.Remove(value);
    }

    /// <summary>
    /// Same add-and-prune rule as UpdateCrsHistogram, keyed by pixel data type.
    /// </summary>
    internal static void UpdatePixelDataTypeHistogram(System.Collections.Generic.Dictionary<GeoEngineCLR.PixelDataTypeENUM, int> hist, GeoEngineCLR.PixelDataTypeENUM value, int count)
    {
        var prev = 0;

        hist.TryGetValue(value, out prev);

        var sum = prev + count;

        if (sum > 0)
            hist[value] = sum;
        else
            hist.Remove(value);
    }

    /// <summary>
    /// Same add-and-prune rule, keyed by color space type.
    /// </summary>
    internal static void UpdateColorSpaceHistogram(System.Collections.Generic.Dictionary<GeoEngineCLR.ColorSpaceType, int> hist, GeoEngineCLR.ColorSpaceType value, int count)
    {
        var prev = 0;

        hist.TryGetValue(value, out prev);

        var sum = prev + count;

        if (sum > 0)
            hist[value] = sum;
        else
            hist.Remove(value);
    }

    /// <summary>
    /// Same add-and-prune rule for integer keys: adding 4 and then −4 to key 8 leaves no entry for
    /// 8.
    /// </summary>
    internal static void UpdateIntHistogram(System.Collections.Generic.Dictionary<int, int> hist, int value, int count)
    {
        var prev = 0;

        hist.TryGetValue(value, out prev);

        var sum = prev + count;

        if (sum > 0)
            hist[value] = sum;
        else
            hist.Remove(value);
    }

    /// <summary>
    /// Same add-and-prune rule, keyed by mosaic file format.
    /// </summary>
    internal static void UpdateFileFormatHistogram(System.Collections.Generic.Dictionary<GeoEngineCLR.MosaicBuilder.FileFormat, int> hist, GeoEngineCLR.MosaicBuilder.FileFormat value, int count)
    {
        var prev = 0;

        hist.TryGetValue(value, out prev);

        var sum = prev + count;

        if (sum > 0)
            hist[value] = sum;
        else
            hist.Remove(value);
    }

    /// <summary>
    /// Returns null for every index; self is not read.
    /// </summary>
    internal static unsafe LTIPixelLookupTable* GetNullPixelLookupTable(LTIViewerImageStageManager* self, uint index)
    {
        return null;
    }

    /// <summary>
    /// Forwards numImages to hao with self viewed as the base stage-manager type.
    /// </summary>
    internal static unsafe void ReserveImageStages(LTIImageStageManager2* self, uint numImages)
    {
        hao((LTIImageStageManager*) self, numImages);
    }


    /// <summary>
    /// Reports every tile as available, whatever tileId is.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsTileAvailable(PreviewerImageStageManager* self, uint tileId)
    {
        return true;
    }

    /// <summary>
    /// Reads the 64-bit address stored at self and adds 16 bytes. The addition is done on a long,
    /// so it is a byte offset: a stored 0x2000 yields 0x2010.
    /// </summary>
    internal static unsafe tj* GetTjFromTi(std.ti* self)
    {
        return (tj*) (*(long*) self + 16);
    }

    /// <summary>
    /// Compares only the first eight bytes of each struct, that is, the stored addresses.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsNotEqualTk(std.tk* self, std.tk* _Right)
    {
        return (*(long*) self != *(long*) _Right) ? true : false;
    }

    /// <summary>
    /// Copies the stored eight-byte address from self into target and returns target.
    /// </summary>
    internal static unsafe std.ti* CopyTlToTi(std.tl* self, std.ti* target)
    {
	    *(long*) target = *(long*) self;
        return target;
    }

    /// <summary>
    /// Treats the first eight bytes of self as the DOQRasterSource address.
    /// </summary>
    internal static unsafe DOQRasterSource* GetDoqSourceFromTj(tj* self)
    {
        return (DOQRasterSource*) (*(long*) self);
    }

    /// <summary>
    /// Inequality of the stored addresses; IsEqualTnIterator is its complement.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsNotEqualTn(std.tn* self, std.tn* _Right)
    {
        return (*(long*) self != *(long*) _Right) ? true : false;
    }

    /// <summary>
    /// Steps the stored address by 8 bytes, one pointer-sized slot, so that GetRasterSourcesFromTn
    /// then points at the next RasterSource* entry. The 8-byte step matches a 64-bit process.
    /// </summary>
    internal static unsafe std.tn* IncrementTn(std.tn* self)
    {
        *(long*) self = *(long*) self + 8;
        return self;
    }

    /// <summary>
    /// Reads the current element address; it is only meaningful while the stored address lies
    /// inside the array it was initialised from.
    /// </summary>
    internal static unsafe RasterSource** GetRasterSourcesFromTn(std.tn* self)
    {
        return (RasterSource**) (*(long*) self);
    }

    /// <summary>
    /// Same 8-byte step as IncrementTn, for the to-tagged iterator.
    /// </summary>
    internal static unsafe std.to* IncrementTo(std.to* self)
    {
        *(long*) self = *(long*) self + 8;
        return self;
    }

    internal static unsafe RasterSource** GetRasterSourcesFromTo(std.to* self)
    {
        return (RasterSource**) (*(long*) self);
    }

    /// <summary>
    /// The base address is the first eight bytes of self, and _Pos is scaled by 8. For _Pos 3 and
    /// base 0x4000 the result is 0x4018. No bounds are checked.
    /// </summary>
    internal static unsafe RasterSource** GetRasterSourceAt(std.IndexBlock* self, ulong _Pos)
    {
        return (RasterSource**) ((long) (_Pos * 8) + *(long*) self);
    }

    /// <summary>
    /// Identical computation to GetRasterSourceAt.
    /// </summary>
    internal static unsafe RasterSource** GetRasterSourceAtIndex(std.IndexBlock* self, ulong _Pos)
    {
        return (RasterSource**) ((long) (_Pos * 8) + *(long*) self);
    }

    /// <summary>
    /// Starts an iterator at the base address stored in self.
    /// </summary>
    internal static unsafe std.tn* CopyTpToTn(std.IndexBlock* self, std.tn* target)
    {
	    *(long*) target = *(long*) self;
        return target;
    }

    internal static unsafe std.to* CopyTpToTo(std.IndexBlock* self, std.to* target)
    {
	    *(long*) target = *(long*) self;
        return target;
    }

    /// <summary>
    /// Reinterprets self without reading memory, whereas GetImageStageFromSl dereferences it.
    /// </summary>
    internal static unsafe TelveLix.LTIImageStage** CastSlToStagePointer(sl* self)
    {
        return (TelveLix.LTIImageStage**) self;
    }

    /// <summary>
    /// Loads the stage address held in the first eight bytes of self.
    /// </summary>
    internal static unsafe TelveLix.LTIImageStage* GetImageStageFromSl(sl* self)
    {
        return (TelveLix.LTIImageStage*) (*(long*) self);
    }

    /// <summary>
    /// Stores only the node address; _Plist is not kept.
    /// </summary>
    internal static unsafe std.ti* InitTiFromNode(std.ti* self, std.tq* _Pnode, std.tr* _Plist)
    {

	    *(long*) self = (long) _Pnode;
        return self;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsEqualTk(std.tk* self, std.tk* _Right)
    {
        return (*(long*) self != *(long*) _Right) ? false : true;
    }

    /// <summary>
    /// Same +16-byte offset as GetTjFromTi, applied to a tk-tagged iterator.
    /// </summary>
    internal static unsafe tj* GetTjFromTk(std.tk* self)
    {
        return (tj*) (*(long*) self + 16);
    }

    internal static unsafe std.tq** CastTsToNodePointer(std.ts* self)
    {
        return (std.tq**) self;
    }

    internal static unsafe std.tr* CastTsToListPointer(std.ts* self)
    {
        return (std.tr*) self;
    }

    internal static unsafe std.tq** CastNodeToNodePointer(std.tq* _Pnode)
    {
        return (std.tq**) _Pnode;
    }

    /// <summary>
    /// Equal exactly when both iterators hold the same element address.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsEqualTnIterator(std.tn* self, std.tn* _Right)
    {
        return (*(long*) self != *(long*) _Right) ? false : true;
    }

    /// <summary>
    /// Stores _Parg as the current position; _Pvector is not recorded.
    /// </summary>
    internal static unsafe std.tn* InitTnFromVector(std.tn* self, TelveLix.RasterSource** _Parg, std._Container_base0* _Pvector)
    {


	    *(long*) self = (long) _Parg;
        return self;
    }

    /// <summary>
    /// Same as InitTnFromVector for the to-tagged iterator.
    /// </summary>
    internal static unsafe std.to* InitToFromVector(std.to* self, TelveLix.RasterSource** _Parg, std._Container_base0* _Pvector)
    {
	    *(long*) self = (long) _Parg;
        return self;
    }

    internal static unsafe TelveLix.RasterSource*** CastTtToRasterSourcePointer(std.tt* self)
    {
        return (TelveLix.RasterSource***) self;
    }

    internal static unsafe TelveLix.RasterSource*** CastTtToRasterSourceIndex(std.tt* self)
    {
        return (TelveLix.RasterSource***) self;
    }

    internal static unsafe std.tu* CastTtToTu(std.tt* self)
    {
        return (std.tu*) self;
    }

    internal static unsafe std.tu* CastTtToTuIndex(std.tt* self)
    {
        return (std.tu*) self;
    }

    internal static unsafe std.tr* CastTvToTr(std.tv* self)
    {
        return (std.tr*) self;
    }

    /// <summary>
    /// Stores the node address only, like InitTiFromNode.
    /// </summary>
    internal static unsafe std.tk* InitTkFromNode(std.tk* self, std.tq* _Pnode, std.tr* _Plist)
    {

	    *(long*) self = (long) _Pnode;
        return self;
    }

    internal static unsafe std.tq** CastNodeToNodePointerAlt(std.tq* _Pnode)
    {
        return (std.tq**) _Pnode;
    }

    internal static unsafe std.tu* CastTwToTu(std.tw* self)
    {
        return (std.tu*) self;
    }

    internal static unsafe std.tu* CastTwToTuAlt(std.tw* self)
    {
        return (std.tu*) self;
    }

    internal static unsafe void NoOpTn(std.tn* self, std.tn* other)
    {
    }

    /// <summary>
    /// Stores the node address only; _Plist is not kept.
    /// </summary>
    internal static unsafe std.tx* InitTxFromNode(std.tx* self, std.tq* _Pnode, std.tr* _Plist)
    {
	    *(long*) self = (long) _Pnode;
        return self;
    }

    internal static unsafe std.tr* ForwardTr(std.tr* _Val)
    {
        return _Val;
    }

    internal static unsafe std.tu* ForwardTu(std.tu* _Val)
    {
        return _Val;
    }

    internal static unsafe std.tu* ForwardTuAlt(std.tu* _Val)
    {
        return _Val;
    }

    internal static unsafe void NoOpContainerBase(std._Container_base0* self, std._Container_base0* other)
    {
    }

    /// <summary>
    /// Reports readiness as true for any source pointer.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsMosaicSourceReady(TelveLix.MosaicRasterSource* self)
    {
        return true;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsColorCompositeReady(TelveLix.ColorCompositeRasterSource* self)
    {
        return true;
    }

    /// <summary>
    /// Passes self to hba viewed as CroppingParams.
    /// </summary>
    internal static unsafe void ResetRectangleCropping(RectangleCroppingParams* self)
    {
        hba((CroppingParams*) self);
    }

    /// <summary>
    /// Passes self to gul viewed as the Params base type; ResetDespecklingParams does the same.
    /// </summary>
    internal static unsafe void ResetTilingParams(TilingParams* self)
    {
	    gul((Params*) self);
    }

    internal static unsafe void ResetDespecklingParams(DespecklingParams* self)
    {
	    gul((Params*) self);
    }

    /// <summary>
    /// Returns gaj's answer for src and obj.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsSourceListMatched(GeoEngineCLR.ls* obj, System.Collections.ObjectModel.ObservableCollection<GeoEngineCLR.MRasterSource> src, std.mq* dst)
    {
        return gaj(src, obj);
    }

    /// <summary>
    /// Returns gak's answer for src and obj.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsSourceListMatchedAlt(GeoEngineCLR.NativeRecord* obj, System.Collections.ObjectModel.ObservableCollection<GeoEngineCLR.MRasterSource> src, std.mq* dst)
    {
        return gak(src, obj);
    }

    /// <summary>
    /// The first eight bytes of self hold a GCHandle value. Converting IntPtr.Zero to a GCHandle
    /// throws InvalidOperationException, so this must not be called after
    /// FreeSourceCollectionHandle has cleared the slot.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe System.Collections.ObjectModel.ObservableCollection<GeoEngineCLR.MRasterSource> GetSourceCollectionFromHandle(ur* self)
    {
	    System.IntPtr iptr = (System.IntPtr) (*(long*) self);
        System.Runtime.InteropServices.GCHandle gch = (System.Runtime.InteropServices.GCHandle) iptr;

        // The cast throws InvalidCastException if the handle targets some other type; a null
        // target comes back as null.
        return (System.Collections.ObjectModel.ObservableCollection<GeoEngineCLR.MRasterSource>) gch.Target;
    }

    /// <summary>
    /// Same handle lookup as GetSourceCollectionFromHandle.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe System.Collections.ObjectModel.ObservableCollection<GeoEngineCLR.MRasterSource> GetSourceCollectionFromHandleAlt(ur* self)
    {
	    System.IntPtr iptr = (System.IntPtr) (*(long*) self);
        System.Runtime.InteropServices.GCHandle gch = (System.Runtime.InteropServices.GCHandle) iptr;

        return (System.Collections.ObjectModel.ObservableCollection<GeoEngineCLR.MRasterSource>) gch.Target;
    }

    /// <summary>
    /// Frees the handle stored in self, ending the reference it kept on the collection.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static unsafe void FreeSourceCollectionHandle(ur* self)
    {

	    System.IntPtr iptr = (System.IntPtr) (*(long*) self);
        System.Runtime.InteropServices.GCHandle gch = (System.Runtime.InteropServices.GCHandle) iptr;

        // The slot is zeroed after Free, so a later read or a second free throws
        // InvalidOperationException instead of using a released handle.
        gch.Free();
        *(long*) self = 0L;
    }

    /// <summary>
    /// Gives self its own new handle to the object that source's handle targets. Afterwards the two
    /// slots hold separate handles, and each must be freed on its own.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe ur* AssignSourceCollectionHandle(ur* self, ur* source)
    {
	    System.IntPtr iptr = (System.IntPtr) (*(long*) source);

	    var obj = ((System.Runtime.InteropServices.GCHandle) iptr).Target;

	    // GCHandle.Alloc with no type argument makes a Normal handle, which keeps obj reachable
	    // until it is freed.
	    System.IntPtr retn = (System.IntPtr) System.Runtime.InteropServices.GCHandle.Alloc(obj);

	    *(long*) self = (long) retn.ToPointer();
	    return self;
    }

    /// <summary>
    /// Loads the AOIParams address held in the first eight bytes of self.
    /// </summary>
    internal static unsafe AOIParams* GetAoiParamsFromPointer(mm* self)
    {
        return (AOIParams*) (*(long*) self);
    }

    /// <summary>
    /// Stride 72 matches the element size used by AllocateNitfSegments and DeallocateNitfSegments.
    /// For _Pos 2 the result is base + 144. No bounds are checked.
    /// </summary>
    internal static unsafe NITFSegment* GetNitfSegmentAt(std.ControlBlock* self, ulong _Pos)
    {
        return (NITFSegment*) ((long) (_Pos * 72) + *(long*) self);
    }

    /// <summary>
    /// Forwards self to fqf.
    /// </summary>
    internal static unsafe void ClearNitfSegments(std.ControlBlock* self)
    {
        fqf(self);
    }

    /// <summary>
    /// Loads the NITFFileMetadataParams address held at self.
    /// </summary>
    internal static unsafe NITFFileMetadataParams* GetNitfFileMetadataParams(mo* self)
    {
        return (NITFFileMetadataParams*) (*(long*) self);
    }

    internal static unsafe ma* GetMaFromPointer(mp* self)
    {
        return (ma*) (*(long*) self);
    }

    /// <summary>
    /// Stride 8 matches AllocateNl: for _Pos 5 the result is base + 40.
    /// </summary>
    internal static unsafe nl* GetNlAt(std.mq* self, ulong _Pos)
    {
        return (nl*) ((long) (_Pos * 8) + *(long*) self);
    }

    /// <summary>
    /// Forwards self to fqm.
    /// </summary>
    internal static unsafe void ClearNlList(std.mq* self)
    {
        fqm(self);
    }

    /// <summary>
    /// The nl slot's first eight bytes are read as the RasterSource address.
    /// </summary>
    internal static unsafe RasterSource* GetRasterSourceFromNl(nl* self)
    {
        return (RasterSource*) (*(long*) self);
    }

    internal static unsafe NITFImageMetadataParams* GetNitfImageMetadataParams(ms* self)
    {
        return (NITFImageMetadataParams*) (*(long*) self);
    }

    internal static unsafe RowCacheParams* GetRowCacheParams(mt* self)
    {
        return (RowCacheParams*) (*(long*) self);
    }

    internal static unsafe ColorBalancingParams* GetColorBalancingParams(mu* self)
    {
        return (ColorBalancingParams*) (*(long*) self);
    }

    internal static unsafe PixelParams* GetPixelParams(mv* self)
    {
        return (PixelParams*) (*(long*) self);
    }

    internal static unsafe WarpParams* GetWarpParams(mw* self)
    {
        return (WarpParams*) (*(long*) self);
    }

    internal static unsafe LTIPixel* GetLtiPixel(mx* self)
    {
        return (LTIPixel*) (*(long*) self);
    }

    /// <summary>
    /// Stride 32: for _Pos 4 the result is base + 128.
    /// </summary>
    internal static unsafe std.NativeString* GetCnAt(std.QueueBlock* self, ulong _Pos)
    {
        return (std.NativeString*) ((long) (_Pos * 32) + *(long*) self);
    }

    /// <summary>
    /// Reads the QueueBlock address stored in self by InitRangeFromSource, so that call must come
    /// first. It then passes _Dest, _Count and a default bo value to gfv and returns gfv's result.
    /// </summary>
    internal static unsafe std.NativeString* FillCnFromRange(std.m.__l2.TokenValue* self, std.NativeString* _Dest, ulong _Count)
    {
	    std.QueueBlock* Parray = (std.QueueBlock*) (*(long*) self);
        std.bo _Secure_on = default(std.bo);
        return gfv(_Dest, _Count, (std.NativeStringVectorAllocator*) Parray, _Secure_on);
    }

    /// <summary>
    /// Stores the source block's address so FillCnFromRange can retrieve it.
    /// </summary>
    internal static unsafe std.m.__l2.TokenValue* InitRangeFromSource(std.m.__l2.TokenValue* self, std.QueueBlock* _This)
    {

	    *(long*) self = (long) _This;
        return self;
    }

    /// <summary>
    /// Forwards self to fqu.
    /// </summary>
    internal static unsafe void ClearDdContainer(std.FrameBlock* self)
    {
        fqu(self);
    }

    /// <summary>
    /// Returns second; self and the tag are not read.
    /// </summary>
    internal static unsafe std.ni* ReturnNiSecond(std.ni* self, std.ni* second, std._Nil tag)
    {
        return second;
    }

    internal static unsafe NITFSegment** CastNhToNitfSegmentPointer(std.nh* self)
    {
        return (TelveLix.NITFSegment**) self;
    }

    internal static unsafe std.ni* CastNhToNi(std.nh* self)
    {
        return (std.ni*) self;
    }

    internal static unsafe std.nm* ReturnNmSecond(std.nm* self, std.nm* second, std._Nil tag)
    {
        return second;
    }

    internal static unsafe nl** CastNkToNlPointer(std.nk* self)
    {
        return (TelveLix.nl**) self;
    }

    internal static unsafe nl** CastNkToNlPointerAlt(std.nk* self)
    {
        return (TelveLix.nl**) self;
    }

    internal static unsafe std.nm* CastNkToNm(std.nk* self)
    {
        return (std.nm*) self;
    }

    internal static unsafe void NoOpNk(std.nk* self, std.nm* _Al)
    {
    }

    /// <summary>
    /// Same gfv call as FillCnFromRange, but with self used directly instead of an address read
    /// from a wrapper.
    /// </summary>
    internal static unsafe std.NativeString* FillCnRange(std.QueueBlock* self, std.NativeString* _Dest, ulong _Count)
    {
	    std.bo _Secure_on = default(std.bo);
        return gfv(_Dest, _Count, (std.NativeStringVectorAllocator*) self, _Secure_on);
    }

    internal static unsafe std.fa* ReturnFaSecond(std.fa* self, std.fa* second, std._Nil tag)
    {
        return second;
    }

    internal static unsafe int** CastEzToIntPointer(std.ez* self)
    {
        return (int**) self;
    }

    internal static unsafe int** CastEzToIntPointerAlt(std.ez* self)
    {
        return (int**) self;
    }

    internal static unsafe std.fa* CastEzToFa(std.ez* self)
    {
        return (std.fa*) self;
    }

    internal static unsafe std.fa* CastEzToFaAlt(std.ez* self)
    {
        return (std.fa*) self;
    }

    internal static unsafe void NoOpEz(std.ez* self, std.fa* _Al)
    {
    }

    internal static unsafe std.ni* CastOhToNi(std.oh* self)
    {
        return (std.ni*) self;
    }

    internal static unsafe std.oy* ReturnOySelf(std.oy* self, std.oy* _Al)
    {
        return self;
    }

    /// <summary>
    /// Passes the pointer, count and the 72-byte element size to duc. The size matches
    /// AllocateNitfSegments and the GetNitfSegmentAt stride.
    /// </summary>
    internal static unsafe void DeallocateNitfSegments(std.ni* self, NITFSegment* _Ptr, ulong _Count)
    {
        duc((void*) _Ptr, _Count, 72UL);
    }

    /// <summary>
    /// Passes _Count and a 72-byte element size to dub and casts the result.
    /// </summary>
    internal static unsafe NITFSegment* AllocateNitfSegments(std.ni* self, ulong _Count)
    {
        return (TelveLix.NITFSegment*) dub(_Count, 72UL, true);
    }

    internal static unsafe std.NativeStringIteratorView* CastNhToOi(std.nh* self)
    {
        return (std.NativeStringIteratorView*) self;
    }

    internal static unsafe std.ni* CastNhToNiAlt(std.nh* self)
    {
        return (std.ni*) self;
    }

    internal static unsafe void NoOpNh(std.nh* self)
    {
    }

    /// <summary>
    /// Fixed ceiling shared with GetNiMaxCount and both Oy getters; self is not read.
    /// </summary>
    internal static unsafe ulong GetNitfSegmentMaxCount(std.ControlBlock* self)
    {
        return 256204778801521550UL;
    }

    internal static unsafe std.nm* CastOjToNm(std.oj* self)
    {
        return (std.nm*) self;
    }

    internal static unsafe std.oz* ReturnOzSelf(std.oz* self, std.oz* _Al)
    {
        return self;
    }

    /// <summary>
    /// Passes 8 as the element size, matching AllocateNl and the GetNlAt stride.
    /// </summary>
    internal static unsafe void DeallocateNl(std.nm* self, nl* _Ptr, ulong _Count)
    {
        duc((void*) _Ptr, _Count, 8UL);
    }

    /// <summary>
    /// Passes _Count and an 8-byte element size to dub.
    /// </summary>
    internal static unsafe nl* AllocateNl(std.nm* self, ulong _Count)
    {
        return (TelveLix.nl*) dub(_Count, 8UL, true);
    }

    internal static unsafe std.ok* CastNkToOk(std.nk* self)
    {
        return (std.ok*) self;
    }

    internal static unsafe std.ok* CastNkToOkAlt(std.nk* self)
    {
        return (std.ok*) self;
    }

    internal static unsafe std.nm* CastNkToNmAlt(std.nk* self)
    {
        return (std.nm*) self;
    }

    internal static unsafe void NoOpNkAlt(std.nk* self)
    {
    }

    /// <summary>
    /// Fixed ceiling shared with GetNmMaxCount and both Oz getters.
    /// </summary>
    internal static unsafe ulong GetNlMaxCount(std.mq* self)
    {
        return 2305843009213693951UL;
    }

    internal static unsafe std.fa* CastFhToFa(std.fh* self)
    {
        return (std.fa*) self;
    }

    internal static unsafe std.fa* CastFhToFaAlt(std.fh* self)
    {
        return (std.fa*) self;
    }

    internal static unsafe std.fs* ReturnFsSelf(std.fs* self, std.fs* _Al)
    {
        return self;
    }

    /// <summary>
    /// Passes 4 as the element size, matching AllocateInts.
    /// </summary>
    internal static unsafe void DeallocateInts(std.fa* self, int* _Ptr, ulong _Count)
    {
        duc((void*) _Ptr, _Count, 4UL);
    }

    /// <summary>
    /// Passes _Count and a 4-byte element size to dub; for _Count 10 that is 40 bytes of ints.
    /// </summary>
    internal static unsafe int* AllocateInts(std.fa* self, ulong _Count)
    {
	    return (int*) dub(_Count, 4UL, true);
    }

    internal static unsafe std.fi* CastEzToFi(std.ez* self)
    {
        return (std.fi*) self;
    }

    internal static unsafe std.fi* CastEzToFiAlt(std.ez* self)
    {
        return (std.fi*) self;
    }

    internal static unsafe void NoOpEzSwap(std.ez* self, std.ez* _Right)
    {
    }

    internal static unsafe void NoOpEzClear(std.ez* self)
    {
    }

    internal static unsafe void NoOpDdRange(std.FrameBlock* self, int* _First, int* _Last)
    {
    }

    /// <summary>
    /// Same constant as the other int-sized ceilings in this class.
    /// </summary>
    internal static unsafe ulong GetDdMaxCount(std.FrameBlock* self)
    {
        return 4611686018427387903UL;
    }

    internal static unsafe std.NativeStringIteratorView* CastOhToOi(std.oh* self)
    {
        return (std.NativeStringIteratorView*) self;
    }

    internal static unsafe std.ni* CastOhToNiAlt(std.oh* self)
    {
        return (std.ni*) self;
    }

    /// <summary>
    /// Same constant as GetNitfSegmentMaxCount; the tag only picks the overload.
    /// </summary>
    internal static unsafe ulong GetNiMaxCount(std.ni* self, std._Nil tag)
    {
        return 256204778801521550UL;
    }

    /// <summary>
    /// Same 72-byte call as AllocateNitfSegments, reached through the oy-tagged allocator.
    /// </summary>
    internal static unsafe NITFSegment* AllocateOyNitfSegments(std.oy* self, ulong _Count)
    {
        return (TelveLix.NITFSegment*) dub(_Count, 72UL, true);
    }

    /// <summary>
    /// Pairs with AllocateOyNitfSegments through the same 72-byte size.
    /// </summary>
    internal static unsafe void DeallocateOyNitfSegments(std.oy* self, NITFSegment* _Ptr, ulong _Count)
    {
        duc((void*) _Ptr, _Count, 72UL);
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe std.oy* AssignOy(std.oy* self, std.oy* other)
    {
        return self;
    }

    internal static unsafe std.ok* CastOjToOk(std.oj* self)
    {
        return (std.ok*) self;
    }

    internal static unsafe std.ok* CastOjToOkAlt(std.oj* self)
    {
        return (std.ok*) self;
    }

    internal static unsafe std.nm* CastOjToNmAlt(std.oj* self)
    {
        return (std.nm*) self;
    }

    /// <summary>
    /// Same constant as GetNlMaxCount.
    /// </summary>
    internal static unsafe ulong GetNmMaxCount(std.nm* self, std._Nil tag)
    {
        return 2305843009213693951UL;
    }

    /// <summary>
    /// Same 8-byte dub call as AllocateNl.
    /// </summary>
    internal static unsafe nl* AllocateOzNl(std.oz* self, ulong _Count)
    {
        return (TelveLix.nl*) dub(_Count, 8UL, true);
    }

    internal static unsafe void DeallocateOzNl(std.oz* self, nl* _Ptr, ulong _Count)
    {
        duc((void*) _Ptr, _Count, 8UL);
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe std.oz* AssignOz(std.oz* self, std.oz* other)
    {
        return self;
    }

    internal static unsafe std.fi* CastFhToFi(std.fh* self)
    {
        return (std.fi*) self;
    }

    internal static unsafe std.fi* CastFhToFiAlt(std.fh* self)
    {
        return (std.fi*) self;
    }

    /// <summary>
    /// Same constant as GetDdMaxCount.
    /// </summary>
    internal static unsafe ulong GetFaMaxCount(std.fa* self, std._Nil tag)
    {
        return 4611686018427387903UL;
    }

    /// <summary>
    /// Same 4-byte dub call as AllocateInts; DeallocateFsInts passes the same size to duc.
    /// </summary>
    internal static unsafe int* AllocateFsInts(std.fs* self, ulong _Count)
    {
        return (int*) dub(_Count, 4UL, true);
    }

    internal static unsafe void DeallocateFsInts(std.fs* self, int* _Ptr, ulong _Count)
    {
        duc((void*) _Ptr, _Count, 4UL);
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe std.fs* AssignFs(std.fs* self, std.fs* other)
    {
        return self;
    }

    /// <summary>
    /// Argument-free ceiling that matches GetNitfSegmentMaxCount.
    /// </summary>
    internal static unsafe ulong GetOyMaxCount(std.oy* _Al)
    {
        return 256204778801521550UL;
    }

    internal static unsafe ulong GetOzMaxCount(std.oz* _Al)
    {
        return 2305843009213693951UL;
    }

    internal static unsafe ulong GetFsMaxCount(std.fs* _Al)
    {
        return 4611686018427387903UL;
    }

    /// <summary>
    /// Same value as GetOyMaxCount; the variants differ only in parameter name.
    /// </summary>
    internal static unsafe ulong GetOyMaxCountAlt(std.oy* self)
    {
        return 256204778801521550UL;
    }

    internal static unsafe ulong GetOzMaxCountAlt(std.oz* self)
    {
        return 2305843009213693951UL;
    }

    internal static unsafe ulong GetFsMaxCountAlt(std.fs* self)
    {
        return 4611686018427387903UL;
    }
}
