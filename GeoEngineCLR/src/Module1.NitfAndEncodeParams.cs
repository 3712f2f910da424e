/*
 * Bridges managed wrapper objects and native structures by reading and writing native memory one
 * word at a time. Enum readers cast numbers straight across. The paired setters compare the stored
 * int, write only when it differs, and return whether the native field changed, so a caller can
 * skip needless updates. Wrap methods build a new managed wrapper around an existing native
 * pointer; some map null to null and some do not check. Vector and iterator helpers treat the
 * first 8 bytes of a block as a base address, compute element addresses from fixed strides, and
 * construct or copy ranges through allocators retyped from owner blocks. A handle slot must be
 * filled by StoreHandle before AssignHandleTarget can retarget it.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.ObjectModel;
using GeoEngineCLR;

partial class Module1
{
    /// <summary>
    /// Copies [_First, _Last) into uninitialized storage at _Dest. The owner block is reinterpreted
    /// as the segment allocator, so its layout must begin with that allocator.
    /// </summary>
    internal static unsafe TelveLix.NITFSegment *CopySegments(
        std.ControlBlock *owner,
        TelveLix.NITFSegment *_First,
        TelveLix.NITFSegment *_Last,
        TelveLix.NITFSegment *_Dest)
    {
        // The result is whatever UninitializedCopyNitfSegments returns for the range. The owner
        // pointer is only retyped here and is never read.
        return UninitializedCopyNitfSegments(_First,_Last,_Dest,(std.NitfSegmentAllocator *)owner);
    }
    /// <summary>
    /// Returns the vector address it was given, with no copy and no check.
    /// </summary>
    internal static unsafe std.NativeEntryVector *PassThroughMq(
        std.NativeEntryVector *_Val)
    {
        return _Val;
    }
    /// <summary>
    /// Native entries follow the same pattern as CopySegments. The entry vector is retyped as its
    /// allocator, so its layout must begin with that allocator for the copy into _Dest to use the
    /// right one.
    /// </summary>
    internal static unsafe TelveLix.NativeEntry *CopyNlRange(
        std.NativeEntryVector *owner,
        TelveLix.NativeEntry *_First,
        TelveLix.NativeEntry *_Last,
        TelveLix.NativeEntry *_Dest)
    {
        return UninitializedCopyNativeEntries(_First,_Last,_Dest,(std.NativeEntryAllocator *)owner);
    }
    /// <summary>
    /// Takes the address of a CRS slot rather than the CRS itself, so the slot can be cleared after
    /// the release. guw receives the object through its Object base type.
    /// </summary>
    internal static unsafe void ReleaseCrs2(
        TelveLix.CRS **obj)
    {
        // Reads the CRS pointer as a raw 64-bit value, which assumes 8-byte pointers.
        void *crs = ((void *)*(ulong *)obj);
        // Only a non-null pointer is passed to guw. The slot is then zeroed, so a second call on
        // the same slot does nothing.
        if (crs != ((void *)0))
        {
            guw((TelveLix.Object *)crs);
            *(ulong *)obj = ((ulong )0);
        }
    }
    /// <summary>
    /// Returns the same pointer it was given after the guv call, so the result can be stored
    /// straight into a field. No new object is created.
    /// </summary>
    internal static unsafe TelveLix.CRS *RetainCrs3(
        TelveLix.CRS *obj)
    {
        // A null CRS is returned unchanged without calling guv, so callers can chain this on an
        // optional value.
        if (obj != ((void *)0))
        {
            guv((TelveLix.Object *)obj);
        }
        return obj;
    }
    /// <summary>
    /// Both PassThroughDdA and PassThroughDdB return their FrameBlock argument unchanged; they
    /// differ only in the parameter name.
    /// </summary>
    internal static unsafe std.FrameBlock *PassThroughDdA(
        std.FrameBlock *_Val)
    {
        return _Val;
    }
    internal static unsafe std.FrameBlock *PassThroughDdB(
        std.FrameBlock *_Arg)
    {
        return _Arg;
    }
    /// <summary>
    /// Returns self without reading _Right, so assigning from a source allocator carries no state
    /// across.
    /// </summary>
    internal static unsafe std.NitfSegmentAllocator *AssignNi(
        std.NitfSegmentAllocator *self,
        std.NitfSegmentAllocatorSource *_Right)
    {
        return self;
    }
    /// <summary>
    /// Returns self without reading _Right, as AssignNi does for the segment allocator.
    /// </summary>
    internal static unsafe std.NativeEntryAllocator *AssignNm(
        std.NativeEntryAllocator *self,
        std.NativeEntryAllocatorSource *_Right)
    {
        return self;
    }
    /// <summary>
    /// The body is empty, so a swap leaves both entry allocators exactly as they were.
    /// </summary>
    internal static unsafe void SwapNm(
        std.NativeEntryAllocator *_Left,
        std.NativeEntryAllocator *_Right)
    {
    }
    /// <summary>
    /// _Al is passed unchanged to UninitializedFillNativeStrings as the allocator for the fill, and
    /// that call's result is returned.
    /// </summary>
    internal static unsafe std.NativeString *FillCnCount(
        std.NativeString *_First,
        ulong _Count,
        std.NativeStringVectorAllocator *_Al)
    {
        std.ValueTag tag = default(std.ValueTag);
        // A default tag selects the overload that fills _Count strings starting at _First.
        return UninitializedFillNativeStrings(_First,_Count,_Al,tag);
    }
    /// <summary>
    /// Returns self and ignores _Right, so int allocators carry no copied state.
    /// </summary>
    internal static unsafe std.IntAllocator *AssignFa(
        std.IntAllocator *self,
        std.IntAllocatorSource *_Right)
    {
        return self;
    }
    /// <summary>
    /// The body is empty, so neither int allocator changes during a swap.
    /// </summary>
    internal static unsafe void SwapFa(
        std.IntAllocator *_Left,
        std.IntAllocator *_Right)
    {
    }
    /// <summary>
    /// Ints need no destruction step, so the body is empty and the memory in [_First, _Last) is
    /// left as it is.
    /// </summary>
    internal static unsafe void DestroyIntRange(
        int *_First,
        int *_Last,
        std.IntAllocator *_Al)
    {
    }
    /// <summary>
    /// The mosaic source is only retyped before the hbb call, so a null source reaches hbb as null.
    /// </summary>
    internal static unsafe void ReleaseMosaicSource(
        TelveLix.MosaicRasterSource *source)
    {
        // Both raster source kinds are passed to hbb through their MultipleRasterSource base.
        hbb(((TelveLix.MultipleRasterSource *)source));
    }
    /// <summary>
    /// Same route as ReleaseMosaicSource: the colour composite source goes to hbb as its
    /// MultipleRasterSource base.
    /// </summary>
    internal static unsafe void ReleaseColorCompositeSource(
        TelveLix.ColorCompositeRasterSource *source)
    {
        hbb(((TelveLix.MultipleRasterSource *)source));
    }
    /// <summary>
    /// DebuggerStepThrough tells the debugger to step over this method instead of into it.
    /// </summary>
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe CollectionHandle *AssignHandleTarget(
        CollectionHandle *handle,
        ObservableCollection<MRasterSource> t)
    {
        // The first 8 bytes of the handle slot must already hold an IntPtr from GCHandle.Alloc, as
        // written by StoreHandle. Converting a zero or stale value to GCHandle throws or reaches a
        // freed handle. Only the target changes; the GCHandle itself is reused.
        System.IntPtr pointer = new System.IntPtr(*(long *)handle);
        // The explicit IntPtr-to-GCHandle conversion rebuilds the handle from the number stored in
        // the slot.
        GCHandle gcHandle = (GCHandle)pointer;
        // Only the referenced object changes. Any other code holding the same handle now sees t
        // instead of the previous collection.
        gcHandle.Target = (object)t;
        // Returns the same slot, so calls can be chained.
        return handle;
    }
    /// <summary>
    /// Writes a newly allocated handle into the slot. AssignHandleTarget can then swap the
    /// collection later without allocating another handle.
    /// </summary>
    internal static unsafe CollectionHandle *StoreHandle(
        CollectionHandle *handle,
        ObservableCollection<MRasterSource> t)
    {
        // A normal (not pinned) GCHandle keeps the collection reachable from native memory until
        // the handle is freed. Calling this again on a filled slot overwrites the old value
        // without freeing it.
        System.IntPtr pointer = (System.IntPtr)GCHandle.Alloc((object)t);
        *(long *)handle = (long)pointer.ToPointer();
        return handle;
    }
    /// <summary>
    /// For example, stored addresses 4096 and 4104 give true, and two iterators both holding 4096
    /// give false.
    /// </summary>
    internal static unsafe bool PointersDiffer(
        std.NativeEntryConstIterator *self,
        std.NativeEntryConstIterator *_Right)
    {
        // This is the negation of PointersEqual. Two iterators differ exactly when their stored
        // 64-bit addresses differ.
        return (byte )((byte )((*(ulong *)self == *(ulong *)_Right)?1:0) == 0?1:0) != 0;
    }
    /// <summary>
    /// Moves the stored address forward by one 8-byte element with no end check. For example, 4096
    /// becomes 4104.
    /// </summary>
    internal static unsafe std.NativeEntryIterator *IncrementUu(
        std.NativeEntryIterator *iterator)
    {
        *(ulong *)iterator+=((ulong )8);
        // The same iterator comes back after the increment, as with a prefix increment.
        return iterator;
    }
    /// <summary>
    /// No end check is made, so reading an iterator that has passed the last element gives an
    /// address outside the vector.
    /// </summary>
    internal static unsafe TelveLix.NativeEntry *ReadUu(
        std.NativeEntryIterator *iterator)
    {
        // Returns the stored address itself as the entry pointer; it is not dereferenced.
        return (TelveLix.NativeEntry *)*(ulong *)iterator;
    }
    /// <summary>
    /// Sets the iterator to the first element by copying the vector's first 8 bytes, its base
    /// address. The vector is not modified.
    /// </summary>
    internal static unsafe std.NativeEntryIterator *CopyPointerToUu(
        std.NativeEntryVector *vector,
        std.NativeEntryIterator *iterator)
    {
        *(ulong *)iterator = *(ulong *)vector;
        return iterator;
    }
    /// <summary>
    /// The body is empty, so [first, last) is left untouched and owner is never consulted.
    /// </summary>
    internal static unsafe void ReleaseCnRange(
        std.QueueBlock *owner,
        std.NativeString *first,
        std.NativeString *last)
    {
    }
    /// <summary>
    /// Returns nothing, so the caller does not learn where the copied range ends in _Dest.
    /// </summary>
    internal static unsafe void CopyCnRange(
        std.QueueBlock *owner,
        std.NativeString *_First,
        std.NativeString *_Last,
        std.NativeString *_Dest)
    {
        // The queue block is reinterpreted as the string allocator for the copy into _Dest.
        UninitializedCopyNativeStrings(_First,_Last,_Dest,(std.NativeStringVectorAllocator *)owner);
    }
    /// <summary>
    /// Equality depends only on the stored address, so iterators over different vectors that happen
    /// to hold the same address compare equal.
    /// </summary>
    internal static unsafe bool PointersEqual(
        std.NativeEntryConstIterator *self,
        std.NativeEntryConstIterator *_Right)
    {
        return *(ulong *)self == *(ulong *)_Right;
    }
    /// <summary>
    /// Const-iterator form of IncrementUu, with the same 8-byte step and no bounds check.
    /// </summary>
    internal static unsafe std.NativeEntryConstIterator *IncrementUt(
        std.NativeEntryConstIterator *iterator)
    {
        *(ulong *)iterator+=((ulong )8);
        return iterator;
    }
    /// <summary>
    /// Returns the stored address as the entry pointer without dereferencing it, just as ReadUu
    /// does.
    /// </summary>
    internal static unsafe TelveLix.NativeEntry *ReadUt(
        std.NativeEntryConstIterator *iterator)
    {
        return (TelveLix.NativeEntry *)*(ulong *)iterator;
    }
    /// <summary>
    /// Stores _Parg as the iterator's address. _Pvector is ignored, so the iterator keeps no link
    /// to its container.
    /// </summary>
    internal static unsafe std.NativeEntryIterator *AssignNlToUu(
        std.NativeEntryIterator *iterator,
        TelveLix.NativeEntry *_Parg,
        std._Container_base0 *_Pvector)
    {
        *(ulong *)iterator = (ulong)_Parg;
        return iterator;
    }
    /// <summary>
    /// Same precondition as CopyCnRange: owner must begin with the string allocator.
    /// </summary>
    internal static unsafe void CopyCnRangeAlloc(
        std.QueueBlock *owner,
        std.NativeString *_First,
        std.NativeString *_Last,
        std.NativeString *_Dest,
        std.AllocatorTag tag)
    {
        // The tag argument is ignored; the call is the same as CopyCnRange.
        UninitializedCopyNativeStrings(_First,_Last,_Dest,(std.NativeStringVectorAllocator *)owner);
    }
    /// <summary>
    /// The body is empty, so both const iterators keep their addresses after a call.
    /// </summary>
    internal static unsafe void SwapUt(
        std.NativeEntryConstIterator *left,
        std.NativeEntryConstIterator *right)
    {
    }
    /// <summary>
    /// Const-iterator counterpart of AssignNlToUu; _Pvector is ignored here as well.
    /// </summary>
    internal static unsafe std.NativeEntryConstIterator *AssignNlToUt(
        std.NativeEntryConstIterator *iterator,
        TelveLix.NativeEntry *_Parg,
        std._Container_base0 *_Pvector)
    {
        *(ulong *)iterator = (ulong)_Parg;
        return iterator;
    }
    /// <summary>
    /// Read half of the double pair: the native value is copied into the managed ref with no check.
    /// </summary>
    internal static void SetDouble(
        double src,
        ref double dst)
    {
        dst = src;
    }
    /// <summary>
    /// For example, with 1.5 stored, passing 2.0 writes 2.0 and returns true, while passing 1.5
    /// returns false. -0.0 and 0.0 compare equal, so switching between them is not written.
    /// </summary>
    internal static unsafe bool SetDoubleIfChanged(
        double src,
        double *dst)
    {
        // A NaN on either side never compares equal. In that case the value is always written and
        // true is returned.
        if (*dst != src)
        {
            *dst = src;
            return true;
        }
        else
        {
            return false;
        }
    }
    internal static void ToManagedCroppingVisualization(
        TelveLix.RectangleCroppingParams.PreferredVisualization src,
        ref MRectangleCroppingParams.PreferredVisualization dst)
    {
        // This is a plain numeric cast. The managed and native enums must share the same
        // underlying values, and out-of-range values pass through unchecked.
        dst = (MRectangleCroppingParams.PreferredVisualization)src;
    }
    internal static unsafe bool SetCroppingVisualizationIfChanged(
        MRectangleCroppingParams.PreferredVisualization src,
        TelveLix.RectangleCroppingParams.PreferredVisualization *dst)
    {
        // Compares the underlying ints, writes only on difference, and returns whether the native
        // field changed.
        if (*(int *)dst != ((int)src))
        {
            *(int *)dst = ((int)src);
            return true;
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// Numeric cast from the native crop mode. It has the same shared-value requirement as the
    /// cropping visualization conversion.
    /// </summary>
    internal static void ToManagedShapefileCropMode(
        TelveLix.ShapefileCroppingParams.CropMode src,
        ref MShapefileCroppingParams.CropMode dst)
    {
        dst = (MShapefileCroppingParams.CropMode)src;
    }
    /// <summary>
    /// Reads and writes the crop mode through its int form, so the native field must be int-sized.
    /// The result is true only when the number changed.
    /// </summary>
    internal static unsafe bool SetShapefileCropModeIfChanged(
        MShapefileCroppingParams.CropMode src,
        TelveLix.ShapefileCroppingParams.CropMode *dst)
    {
        if (*(int *)dst != ((int)src))
        {
            *(int *)dst = ((int)src);
            return true;
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// No range check is done, so a native method value with no managed member arrives as a bare
    /// number.
    /// </summary>
    internal static void ToManagedScalingMethod(
        TelveLix.ScalingParams.MethodType src,
        ref MScalingParams.MethodType dst)
    {
        dst = (MScalingParams.MethodType)src;
    }
    /// <summary>
    /// Same int compare-and-write as the other enum setters. Storing the value already present
    /// returns false and leaves memory untouched.
    /// </summary>
    internal static unsafe bool SetScalingMethodIfChanged(
        MScalingParams.MethodType src,
        TelveLix.ScalingParams.MethodType *dst)
    {
        if (*(int *)dst != ((int)src))
        {
            *(int *)dst = ((int)src);
            return true;
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// Copies the native uint into the managed ref unchanged.
    /// </summary>
    internal static void SetUInt(
        uint src,
        ref uint dst)
    {
        dst = src;
    }
    /// <summary>
    /// For example, with 7 stored, passing 7 returns false, and passing 8 stores 8 and returns
    /// true.
    /// </summary>
    internal static unsafe bool SetUIntIfChanged(
        uint src,
        uint *dst)
    {
        if (*dst != src)
        {
            *dst = src;
            return true;
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// Tiling method values cross by number, so the managed and native enums must list the same
    /// values.
    /// </summary>
    internal static void ToManagedTilingMethod(
        TelveLix.TilingParams.MethodType src,
        ref MTilingParams.MethodType dst)
    {
        dst = (MTilingParams.MethodType)src;
    }
    /// <summary>
    /// The stored tiling method is overwritten only when its int value differs from src.
    /// </summary>
    internal static unsafe bool SetTilingMethodIfChanged(
        MTilingParams.MethodType src,
        TelveLix.TilingParams.MethodType *dst)
    {
        if (*(int *)dst != ((int)src))
        {
            *(int *)dst = ((int)src);
            return true;
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// Numeric cast for the area-of-interest method. A value missing from the managed enum still
    /// passes through.
    /// </summary>
    internal static void ToManagedAoiMethod(
        TelveLix.AOIParams.MethodType src,
        ref MAOIParams.MethodType dst)
    {
        dst = (MAOIParams.MethodType)src;
    }
    /// <summary>
    /// Returns true only when the native AOI method number actually changed.
    /// </summary>
    internal static unsafe bool SetAoiMethodIfChanged(
        MAOIParams.MethodType src,
        TelveLix.AOIParams.MethodType *dst)
    {
        if (*(int *)dst != ((int)src))
        {
            *(int *)dst = ((int)src);
            return true;
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// The mask colour maps across by its underlying number alone.
    /// </summary>
    internal static void ToManagedAoiMaskColor(
        TelveLix.AOIParams.MaskColorType src,
        ref MAOIParams.MaskColorType dst)
    {
        dst = (MAOIParams.MaskColorType)src;
    }
    /// <summary>
    /// Int comparison and write for the mask colour; the result is false when the value is already
    /// present.
    /// </summary>
    internal static unsafe bool SetAoiMaskColorIfChanged(
        MAOIParams.MaskColorType src,
        TelveLix.AOIParams.MaskColorType *dst)
    {
        if (*(int *)dst != ((int)src))
        {
            *(int *)dst = ((int)src);
            return true;
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// The null check runs before construction, so the MPixel constructor never gets a null pointer
    /// from this path.
    /// </summary>
    internal static unsafe void WrapPixel(
        TelveLix.LTIPixel *src,
        ref MPixel dst)
    {
        if (src != ((void *)0))
        {
            // A null native pixel maps to a null managed reference instead of a wrapper.
            dst = new MPixel(src,false);
        }
        else
        {
            dst = null;
        }
    }
    /// <summary>
    /// The native enum is named Format and the managed one DespecklingFormat, but the conversion is
    /// still a plain numeric cast.
    /// </summary>
    internal static void ToManagedDespecklingFormat(
        TelveLix.DespecklingParams.Format src,
        ref MDespecklingParams.DespecklingFormat dst)
    {
        dst = (MDespecklingParams.DespecklingFormat)src;
    }
    /// <summary>
    /// Writes the despeckling format only when it differs, comparing the two as ints.
    /// </summary>
    internal static unsafe bool SetDespecklingFormatIfChanged(
        MDespecklingParams.DespecklingFormat src,
        TelveLix.DespecklingParams.Format *dst)
    {
        if (*(int *)dst != ((int)src))
        {
            *(int *)dst = ((int)src);
            return true;
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// Converts to the Kepler output format enum by raw number, so the two enums must agree on
    /// every value.
    /// </summary>
    internal static void ToKeplerOutputFormat(
        TelveLix.EncodeProps.OutputFormatENUM src,
        ref Kepler.OutputFormatENUM dst)
    {
        dst = (Kepler.OutputFormatENUM)src;
    }
    /// <summary>
    /// Takes a Kepler enum and writes it into the native encode properties only when the number
    /// differs.
    /// </summary>
    internal static unsafe bool SetOutputFormatIfChanged(
        Kepler.OutputFormatENUM src,
        TelveLix.EncodeProps.OutputFormatENUM *dst)
    {
        if (*(int *)dst != ((int)src))
        {
            *(int *)dst = ((int)src);
            return true;
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// Plain numeric cast for the encode operation, with no range check.
    /// </summary>
    internal static void ToManagedEncodeOperation(
        TelveLix.EncodeProps.EncodeOperationENUM src,
        ref EncodeOperationENUM dst)
    {
        dst = (EncodeOperationENUM)src;
    }
    /// <summary>
    /// Returns true only when the native encode operation number changed.
    /// </summary>
    internal static unsafe bool SetEncodeOperationIfChanged(
        EncodeOperationENUM src,
        TelveLix.EncodeProps.EncodeOperationENUM *dst)
    {
        if (*(int *)dst != ((int)src))
        {
            *(int *)dst = ((int)src);
            return true;
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// Zoom levels map across by number, so both enums must keep identical values.
    /// </summary>
    internal static void ToManagedZoomLevel(
        TelveLix.EncodeProps.ZoomLevelENUM src,
        ref ZoomLevelENUM dst)
    {
        dst = (ZoomLevelENUM)src;
    }
    /// <summary>
    /// The native zoom level is rewritten only when src differs from it.
    /// </summary>
    internal static unsafe bool SetZoomLevelIfChanged(
        ZoomLevelENUM src,
        TelveLix.EncodeProps.ZoomLevelENUM *dst)
    {
        if (*(int *)dst != ((int)src))
        {
            *(int *)dst = ((int)src);
            return true;
        }
        else
        {
            return false;
        }
    }
    internal static unsafe void WrapScalingParams(
        TelveLix.ScalingParams *src,
        ref MScalingParams dst)
    {
        // Unlike the nullable wrappers, this does not check src, so a null pointer still produces
        // a wrapper.
        dst = new MScalingParams(src,false);
    }
    internal static unsafe void WrapTilingParams(
        TelveLix.TilingParams *src,
        ref MTilingParams dst)
    {
        // This does not check src for null.
        dst = new MTilingParams(src,false);
    }
    internal static unsafe bool ApplyTilingParams(
        MTilingParams src,
        TelveLix.TilingParams *dst)
    {
        // Copies the whole native parameter set from the managed object's implementation. It
        // always reports true, even when nothing differed.
        AssignTilingParams(dst,src.getImp());
        return true;
    }
    internal static unsafe void WrapAoiParams(
        TelveLix.AOIParams *src,
        ref MAOIParams dst)
    {
        // A null native pointer yields a null managed reference.
        if (src != ((void *)0))
        {
            dst = new MAOIParams(src,false);
        }
        else
        {
            dst = null;
        }
    }
    internal static unsafe void WrapDespecklingParams(
        TelveLix.DespecklingParams *src,
        ref MDespecklingParams dst)
    {
        // This does not check src for null.
        dst = new MDespecklingParams(src,false);
    }
    /// <summary>
    /// Resample methods cross by number, with no check that the value names a managed member.
    /// </summary>
    internal static void ToManagedResampleMethod(
        LTIResampleMethod src,
        ref ResampleMethodType dst)
    {
        dst = (ResampleMethodType)src;
    }
    /// <summary>
    /// The result is true only when the stored resample method number changed.
    /// </summary>
    internal static unsafe bool SetResampleMethodIfChanged(
        ResampleMethodType src,
        LTIResampleMethod *dst)
    {
        if (*(int *)dst != ((int)src))
        {
            *(int *)dst = ((int)src);
            return true;
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// Numeric cast from the native colour space; unmatched values stay as bare numbers.
    /// </summary>
    internal static void ToManagedColorSpace(
        LTIColorSpace src,
        ref ColorSpaceType dst)
    {
        dst = (ColorSpaceType)src;
    }
    /// <summary>
    /// Writes the colour space through its int form only when it differs from the stored value.
    /// </summary>
    internal static unsafe bool SetColorSpaceIfChanged(
        ColorSpaceType src,
        LTIColorSpace *dst)
    {
        if (*(int *)dst != ((int)src))
        {
            *(int *)dst = ((int)src);
            return true;
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// Pixel data types map across by number alone.
    /// </summary>
    internal static void ToManagedPixelDataType(
        LTIDataType src,
        ref PixelDataTypeENUM dst)
    {
        dst = (PixelDataTypeENUM)src;
    }
    /// <summary>
    /// Returns true only when the native data type number changed.
    /// </summary>
    internal static unsafe bool SetPixelDataTypeIfChanged(
        PixelDataTypeENUM src,
        LTIDataType *dst)
    {
        if (*(int *)dst != ((int)src))
        {
            *(int *)dst = ((int)src);
            return true;
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// Alpha sources map by number, so adding a member on only one side makes the two enums
    /// disagree.
    /// </summary>
    internal static void ToManagedAlphaSource(
        TelveLix.PixelParams.AlphaSource src,
        ref MPixelParams.AlphaSource dst)
    {
        dst = (MPixelParams.AlphaSource)src;
    }
    /// <summary>
    /// Writes the alpha source only when its int value differs from the stored one.
    /// </summary>
    internal static unsafe bool SetAlphaSourceIfChanged(
        MPixelParams.AlphaSource src,
        TelveLix.PixelParams.AlphaSource *dst)
    {
        if (*(int *)dst != ((int)src))
        {
            *(int *)dst = ((int)src);
            return true;
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// Null maps to null. Otherwise a new MWarpParams wraps the same native object on each call.
    /// </summary>
    internal static unsafe void WrapWarpParams(
        TelveLix.WarpParams *src,
        ref MWarpParams dst)
    {
        if (src != ((void *)0))
        {
            dst = new MWarpParams(src,false);
        }
        else
        {
            dst = null;
        }
    }
    /// <summary>
    /// Null maps to null. Otherwise each call returns a distinct MPixelParams over one native
    /// object.
    /// </summary>
    internal static unsafe void WrapPixelParams(
        TelveLix.PixelParams *src,
        ref MPixelParams dst)
    {
        if (src != ((void *)0))
        {
            dst = new MPixelParams(src,false);
        }
        else
        {
            dst = null;
        }
    }
    /// <summary>
    /// Null check first, then a new MColorBalancingParams around the existing native parameters.
    /// </summary>
    internal static unsafe void WrapColorBalancingParams(
        TelveLix.ColorBalancingParams *src,
        ref MColorBalancingParams dst)
    {
        if (src != ((void *)0))
        {
            dst = new MColorBalancingParams(src,false);
        }
        else
        {
            dst = null;
        }
    }
    /// <summary>
    /// Null gives null; otherwise a new row cache wrapper is built on every call.
    /// </summary>
    internal static unsafe void WrapRowCacheParams(
        TelveLix.RowCacheParams *src,
        ref MRowCacheParams dst)
    {
        if (src != ((void *)0))
        {
            dst = new MRowCacheParams(src,false);
        }
        else
        {
            dst = null;
        }
    }
    /// <summary>
    /// Null gives null; otherwise a new image metadata wrapper is built on every call.
    /// </summary>
    internal static unsafe void WrapNitfImageMetadataParams(
        TelveLix.NITFImageMetadataParams *src,
        ref MNITFImageMetadataParams dst)
    {
        if (src != ((void *)0))
        {
            dst = new MNITFImageMetadataParams(src,false);
        }
        else
        {
            dst = null;
        }
    }
    /// <summary>
    /// The NativePoint pointer is retyped to DblPoint for the MPoint constructor, so both native
    /// types must share one layout.
    /// </summary>
    internal static unsafe void WrapPoint(
        TelveLix.NativePoint *src,
        ref MPoint dst)
    {
        if (src != ((void *)0))
        {
            dst = new MPoint((TelveLix.DblPoint*)src,false);
        }
        else
        {
            dst = null;
        }
    }
    /// <summary>
    /// Null gives null; otherwise a new file metadata wrapper is built on every call.
    /// </summary>
    internal static unsafe void WrapNitfFileMetadataParams(
        TelveLix.NITFFileMetadataParams *src,
        ref MNITFFileMetadataParams dst)
    {
        if (src != ((void *)0))
        {
            dst = new MNITFFileMetadataParams(src,false);
        }
        else
        {
            dst = null;
        }
    }
    /// <summary>
    /// Returns the segment pointer unchanged, as do the other PassThrough helpers for their own
    /// types.
    /// </summary>
    internal static unsafe TelveLix.NITFSegment *PassThroughNitfSegment(
        TelveLix.NITFSegment *_Src)
    {
        return _Src;
    }
    internal static unsafe std.NitfSegmentAllocator *PassThroughNi(
        std.NitfSegmentAllocator *_Arg)
    {
        return _Arg;
    }
    internal static unsafe TelveLix.NativeEntry *PassThroughNl(
        TelveLix.NativeEntry *_Src)
    {
        return _Src;
    }
    internal static unsafe std.NativeEntryAllocator *PassThroughNm(
        std.NativeEntryAllocator *_Arg)
    {
        return _Arg;
    }
    internal static unsafe int *PassThroughIntPointer(
        int *_Src)
    {
        return _Src;
    }
    internal static unsafe std.IntAllocator *PassThroughFa(
        std.IntAllocator *_Arg)
    {
        return _Arg;
    }
    internal static unsafe std.NitfSegmentAllocatorSource *PassThroughOy(
        std.NitfSegmentAllocatorSource *_Arg)
    {
        return _Arg;
    }
    internal static unsafe std.NativeEntryAllocatorSource *PassThroughOz(
        std.NativeEntryAllocatorSource *_Arg)
    {
        return _Arg;
    }
    /// <summary>
    /// The body is empty and the tag is ignored, so both entry allocators stay as they were.
    /// </summary>
    internal static unsafe void SwapNmAlloc(
        std.NativeEntryAllocator *left,
        std.NativeEntryAllocator *right,
        std.ValueTag tag)
    {
    }
    internal static unsafe std.IntAllocatorSource *PassThroughFs(
        std.IntAllocatorSource *_Arg)
    {
        return _Arg;
    }
    /// <summary>
    /// Tag-selected swap with an empty body; neither int allocator changes.
    /// </summary>
    internal static unsafe void SwapFaAlloc(
        std.IntAllocator *_Left,
        std.IntAllocator *_Right,
        std.AllocatorTag tag)
    {
    }
    /// <summary>
    /// Ints need no destruction, so this tagged form is also empty and leaves [first, last)
    /// untouched.
    /// </summary>
    internal static unsafe void DestroyIntRangeAlloc(
        int *first,
        int *last,
        std.IntAllocator *allocator,
        std.AllocatorTag tag)
    {
    }
    internal static unsafe std.ProxyBlock *PassThroughOk(
        std.ProxyBlock *_Val)
    {
        return _Val;
    }
    /// <summary>
    /// Returns self without reading _Right, so copying one segment allocator into another changes
    /// nothing.
    /// </summary>
    internal static unsafe std.NitfSegmentAllocator *AssignNiFromNi(
        std.NitfSegmentAllocator *self,
        std.NitfSegmentAllocator *_Right)
    {
        return self;
    }
    internal static unsafe TelveLix.NITFSegment *CopyNitfSegmentsFromIter(
        std.n.__l2.NodeValue *iterator,
        TelveLix.NITFSegment *_Dest,
        ulong _Count)
    {
        // The iterator's first 8 bytes hold the owning block. It is then reinterpreted as the
        // allocator for value-constructing _Count segments at _Dest.
        std.ControlBlock *owner = (std.ControlBlock *)*(ulong *)iterator;
        std.ValueTag tag = default(std.ValueTag);
        // Returns whatever ValueConstructNitfSegments reports for the constructed run.
        return ValueConstructNitfSegments(_Dest,_Count,(std.NitfSegmentAllocator *)owner,tag);
    }
    /// <summary>
    /// Stores the owning block in the iterator's first 8 bytes. CopyNitfSegmentsFromIter later
    /// reads that slot back as the allocator.
    /// </summary>
    internal static unsafe std.n.__l2.NodeValue *SetNitfSegmentIter(
        std.n.__l2.NodeValue *iterator,
        std.ControlBlock *_This)
    {
        *(ulong *)iterator = (ulong)_This;
        return iterator;
    }
    /// <summary>
    /// Returns self and leaves both entry allocators unchanged.
    /// </summary>
    internal static unsafe std.NativeEntryAllocator *AssignNmFromNm(
        std.NativeEntryAllocator *self,
        std.NativeEntryAllocator *_Right)
    {
        return self;
    }
    internal static unsafe int *IntAt(
        std.BufferBlock *vector,
        ulong _Pos)
    {
        // Element address is base + _Pos * 4, where base is the first 8 bytes of the vector. For
        // example, _Pos 3 gives base + 12. There is no bounds check, so _Pos must be below the
        // element count.
        return (int *)(((_Pos*((ulong )4)) + *(ulong *)vector));
    }
    /// <summary>
    /// Records the int buffer block in the iterator's first 8 bytes; nothing else in the iterator
    /// is set.
    /// </summary>
    internal static unsafe std.k.__l2.SlotValue *SetIntIter(
        std.k.__l2.SlotValue *iterator,
        std.BufferBlock *_This)
    {
        *(ulong *)iterator = (ulong)_This;
        return iterator;
    }
    internal static unsafe TelveLix.NonUniformColorBalancingParams *NonUniformParamsAt(
        std.PayloadBlock *vector,
        ulong _Pos)
    {
        // Each element is 104 bytes, so _Pos 2 gives base + 208. There is no bounds check.
        return (TelveLix.NonUniformColorBalancingParams *)(((_Pos*((ulong )104)) + *(ulong *)vector));
    }
    internal static unsafe TelveLix.NonUniformColorBalancingParams *CopyNonUniformParamsFromIter(
        std.o.__l2.MarkerValue *iterator,
        TelveLix.NonUniformColorBalancingParams *_Dest,
        ulong _Count)
    {
        // The iterator holds the owning payload block, which is used as the allocator for _Count
        // default-built elements.
        std.PayloadBlock *owner = (std.PayloadBlock *)*(ulong *)iterator;
        std.ValueTag tag = default(std.ValueTag);
        return ValueConstructNonUniformParams(_Dest,_Count,(std.NonUniformParamsAllocator *)owner,tag);
    }
    /// <summary>
    /// Stores the payload block where CopyNonUniformParamsFromIter expects to read it back.
    /// </summary>
    internal static unsafe std.o.__l2.MarkerValue *SetNonUniformIter(
        std.o.__l2.MarkerValue *iterator,
        std.PayloadBlock *_This)
    {
        *(ulong *)iterator = (ulong)_This;
        return iterator;
    }
    internal static unsafe TelveLix.UniformColorBalancingParams *UniformParamsAt(
        std.CursorBlock *vector,
        ulong _Pos)
    {
        // Each element is 32 bytes, so _Pos 5 gives base + 160. There is no bounds check.
        return (TelveLix.UniformColorBalancingParams *)(((_Pos*((ulong )32)) + *(ulong *)vector));
    }
    internal static unsafe TelveLix.UniformColorBalancingParams *CopyUniformParamsFromIter(
        std.p.__l2.RefValue *iterator,
        TelveLix.UniformColorBalancingParams *_Dest,
        ulong _Count)
    {
        // The iterator holds the owning cursor block, which is used as the allocator for _Count
        // default-built elements.
        std.CursorBlock *owner = (std.CursorBlock *)*(ulong *)iterator;
        std.ValueTag tag = default(std.ValueTag);
        return ValueConstructUniformParams(_Dest,_Count,(std.UniformParamsAllocator *)owner,tag);
    }
    /// <summary>
    /// Stores the cursor block where CopyUniformParamsFromIter expects to read it back.
    /// </summary>
    internal static unsafe std.p.__l2.RefValue *SetUniformIter(
        std.p.__l2.RefValue *iterator,
        std.CursorBlock *_This)
    {
        *(ulong *)iterator = (ulong)_This;
        return iterator;
    }
    /// <summary>
    /// Copy assignment returns self and reads nothing from _Right.
    /// </summary>
    internal static unsafe std.IntAllocator *CopyAssignFa(
        std.IntAllocator *self,
        std.IntAllocator *_Right)
    {
        return self;
    }
    /// <summary>
    /// Move assignment also returns self, and _Right is left unmodified.
    /// </summary>
    internal static unsafe std.IntAllocator *MoveAssignFa(
        std.IntAllocator *self,
        std.IntAllocator *_Right)
    {
        return self;
    }
    internal static unsafe int *IntAtDd(
        std.FrameBlock *vector,
        ulong _Pos)
    {
        // Same 4-byte stride as IntAt, so _Pos 3 gives base + 12. There is no bounds check.
        return (int *)(((_Pos*((ulong )4)) + *(ulong *)vector));
    }
    /// <summary>
    /// Records the frame block in the iterator's first 8 bytes, following the same pattern as
    /// SetIntIter.
    /// </summary>
    internal static unsafe std.l.__l2.CellValue *SetDdIter(
        std.l.__l2.CellValue *iterator,
        std.FrameBlock *_This)
    {
        *(ulong *)iterator = (ulong)_This;
        return iterator;
    }
    /// <summary>
    /// Unlike CopyNitfSegmentsFromIter, the owner block is passed in directly instead of being read
    /// out of an iterator.
    /// </summary>
    internal static unsafe TelveLix.NITFSegment *CopyNitfSegmentsAlloc(
        std.ControlBlock *owner,
        TelveLix.NITFSegment *_Dest,
        ulong _Count)
    {
        std.ValueTag tag = default(std.ValueTag);
        // Builds _Count segments at _Dest with the owner block used as the allocator.
        return ValueConstructNitfSegments(_Dest,_Count,(std.NitfSegmentAllocator *)owner,tag);
    }
    /// <summary>
    /// Direct-owner form of CopyNonUniformParamsFromIter, with the payload block retyped as the
    /// allocator.
    /// </summary>
    internal static unsafe TelveLix.NonUniformColorBalancingParams *CopyNonUniformParamsAlloc(
        std.PayloadBlock *owner,
        TelveLix.NonUniformColorBalancingParams *_Dest,
        ulong _Count)
    {
        std.ValueTag tag = default(std.ValueTag);
        return ValueConstructNonUniformParams(_Dest,_Count,(std.NonUniformParamsAllocator *)owner,tag);
    }
    /// <summary>
    /// Direct-owner form of CopyUniformParamsFromIter, with the cursor block retyped as the
    /// allocator.
    /// </summary>
    internal static unsafe TelveLix.UniformColorBalancingParams *CopyUniformParamsAlloc(
        std.CursorBlock *owner,
        TelveLix.UniformColorBalancingParams *_Dest,
        ulong _Count)
    {
        std.ValueTag tag = default(std.ValueTag);
        return ValueConstructUniformParams(_Dest,_Count,(std.UniformParamsAllocator *)owner,tag);
    }
    internal static unsafe bool SetBoolIfChanged2(
        bool *dst,
        bool value)
    {
        // Compares the raw byte with 0 or 1. A stored byte such as 2 counts as different from
        // true, so it gets rewritten to a canonical true and the method reports a change.
        if (*(byte *)dst != ((value == true ? (byte)1 : (byte)0)) ? true : false)
        {
            *dst = value;
            return true;
        }
        return false;
    }
    /// <summary>
    /// Native-to-native form: both sides use the native enum and are compared and written as int.
    /// </summary>
    internal static unsafe bool SetNativeCroppingVisualizationIfChanged(
        TelveLix.RectangleCroppingParams.PreferredVisualization *dst,
        TelveLix.RectangleCroppingParams.PreferredVisualization value)
    {
        if (*(int *)dst != ((int)value))
        {
            *(int *)dst = ((int)value);
            return true;
        }
        return false;
    }
    /// <summary>
    /// Takes the destination first and the value second, the reverse of SetIntFromSourceIfChanged;
    /// both give the same result.
    /// </summary>
    internal static unsafe bool SetIntValueIfChanged(
        int *dst,
        int value)
    {
        if (*dst != value)
        {
            *dst = value;
            return true;
        }
        return false;
    }
    /// <summary>
    /// Copies the int into the managed ref without a check.
    /// </summary>
    internal static void SetInt(
        int src,
        ref int dst)
    {
        dst = src;
    }
    /// <summary>
    /// For example, with 5 stored, passing 5 returns false and passing 6 stores 6 and returns true.
    /// </summary>
    internal static unsafe bool SetIntFromSourceIfChanged(
        int src,
        int *dst)
    {
        if (*dst != src)
        {
            *dst = src;
            return true;
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// Native-to-native crop mode setter; it returns true only on a change of number.
    /// </summary>
    internal static unsafe bool SetNativeShapefileCropModeIfChanged(
        TelveLix.ShapefileCroppingParams.CropMode *dst,
        TelveLix.ShapefileCroppingParams.CropMode value)
    {
        if (*(int *)dst != ((int)value))
        {
            *(int *)dst = ((int)value);
            return true;
        }
        return false;
    }
    /// <summary>
    /// Native-to-native scaling method setter, comparing and writing as int.
    /// </summary>
    internal static unsafe bool SetNativeScalingMethodIfChanged(
        TelveLix.ScalingParams.MethodType *dst,
        TelveLix.ScalingParams.MethodType value)
    {
        if (*(int *)dst != ((int)value))
        {
            *(int *)dst = ((int)value);
            return true;
        }
        return false;
    }
    internal static unsafe bool SetUIntValueIfChanged(
        uint *dst,
        uint value)
    {
        // The comparison is done on the int bit pattern. For uint this gives the same equality, so
        // 4294967295 matches -1 bits and is treated as unchanged.
        if (*(int *)dst != ((int)value))
        {
            *(int *)dst = ((int)value);
            return true;
        }
        return false;
    }
    /// <summary>
    /// Native-to-native tiling method setter; an equal value leaves memory untouched.
    /// </summary>
    internal static unsafe bool SetNativeTilingMethodIfChanged(
        TelveLix.TilingParams.MethodType *dst,
        TelveLix.TilingParams.MethodType value)
    {
        if (*(int *)dst != ((int)value))
        {
            *(int *)dst = ((int)value);
            return true;
        }
        return false;
    }
    /// <summary>
    /// Native-to-native AOI method setter, comparing and writing as int.
    /// </summary>
    internal static unsafe bool SetNativeAoiMethodIfChanged(
        TelveLix.AOIParams.MethodType *dst,
        TelveLix.AOIParams.MethodType value)
    {
        if (*(int *)dst != ((int)value))
        {
            *(int *)dst = ((int)value);
            return true;
        }
        return false;
    }
    /// <summary>
    /// Native-to-native mask colour setter; it returns false when the number is already stored.
    /// </summary>
    internal static unsafe bool SetNativeAoiMaskColorIfChanged(
        TelveLix.AOIParams.MaskColorType *dst,
        TelveLix.AOIParams.MaskColorType value)
    {
        if (*(int *)dst != ((int)value))
        {
            *(int *)dst = ((int)value);
            return true;
        }
        return false;
    }
    internal static unsafe bool SetFloatIfChanged2(
        float *dst,
        float value)
    {
        // As with doubles, a NaN makes every call write and return true.
        if (*dst != value)
        {
            *dst = value;
            return true;
        }
        return false;
    }
    /// <summary>
    /// Native-to-native despeckling format setter with the int compare-and-write.
    /// </summary>
    internal static unsafe bool SetNativeDespecklingFormatIfChanged(
        TelveLix.DespecklingParams.Format *dst,
        TelveLix.DespecklingParams.Format value)
    {
        if (*(int *)dst != ((int)value))
        {
            *(int *)dst = ((int)value);
            return true;
        }
        return false;
    }
    /// <summary>
    /// Native output format setter; unlike SetOutputFormatIfChanged, it takes no Kepler enum.
    /// </summary>
    internal static unsafe bool SetNativeOutputFormatIfChanged(
        TelveLix.EncodeProps.OutputFormatENUM *dst,
        TelveLix.EncodeProps.OutputFormatENUM value)
    {
        if (*(int *)dst != ((int)value))
        {
            *(int *)dst = ((int)value);
            return true;
        }
        return false;
    }
    /// <summary>
    /// Native encode operation setter; it returns true only when the number changed.
    /// </summary>
    internal static unsafe bool SetNativeEncodeOperationIfChanged(
        TelveLix.EncodeProps.EncodeOperationENUM *dst,
        TelveLix.EncodeProps.EncodeOperationENUM value)
    {
        if (*(int *)dst != ((int)value))
        {
            *(int *)dst = ((int)value);
            return true;
        }
        return false;
    }
    /// <summary>
    /// Native zoom level setter, comparing and writing as int.
    /// </summary>
    internal static unsafe bool SetNativeZoomLevelIfChanged(
        TelveLix.EncodeProps.ZoomLevelENUM *dst,
        TelveLix.EncodeProps.ZoomLevelENUM value)
    {
        if (*(int *)dst != ((int)value))
        {
            *(int *)dst = ((int)value);
            return true;
        }
        return false;
    }
    /// <summary>
    /// Native resample method setter with the same int compare-and-write.
    /// </summary>
    internal static unsafe bool SetNativeResampleMethodIfChanged(
        LTIResampleMethod *dst,
        LTIResampleMethod value)
    {
        if (*(int *)dst != ((int)value))
        {
            *(int *)dst = ((int)value);
            return true;
        }
        return false;
    }
    /// <summary>
    /// Native colour space setter; an equal number leaves the field as is.
    /// </summary>
    internal static unsafe bool SetNativeColorSpaceIfChanged(
        LTIColorSpace *dst,
        LTIColorSpace value)
    {
        if (*(int *)dst != ((int)value))
        {
            *(int *)dst = ((int)value);
            return true;
        }
        return false;
    }
    /// <summary>
    /// Native data type setter, comparing and writing as int.
    /// </summary>
    internal static unsafe bool SetNativePixelDataTypeIfChanged(
        LTIDataType *dst,
        LTIDataType value)
    {
        if (*(int *)dst != ((int)value))
        {
            *(int *)dst = ((int)value);
            return true;
        }
        return false;
    }
    /// <summary>
    /// Native alpha source setter; it returns true only on an actual change.
    /// </summary>
    internal static unsafe bool SetNativeAlphaSourceIfChanged(
        TelveLix.PixelParams.AlphaSource *dst,
        TelveLix.PixelParams.AlphaSource value)
    {
        if (*(int *)dst != ((int)value))
        {
            *(int *)dst = ((int)value);
            return true;
        }
        return false;
    }
    internal static unsafe void WrapUniformColorBalancingParams(
        TelveLix.UniformColorBalancingParams *src,
        ref MUniformColorBalancingParams dst)
    {
        // This does not check src for null.
        dst = new MUniformColorBalancingParams(src,false);
    }
    /// <summary>
    /// Builds the wrapper without a null check, just as WrapUniformColorBalancingParams does.
    /// </summary>
    internal static unsafe void WrapNonUniformColorBalancingParams(
        TelveLix.NonUniformColorBalancingParams *src,
        ref MNonUniformColorBalancingParams dst)
    {
        // This does not check src for null.
        dst = new MNonUniformColorBalancingParams(src,false);
    }
    internal static unsafe void WrapNitfSegment(
        TelveLix.NITFSegment *src,
        ref MNITFSegment dst)
    {
        // This does not check src for null.
        dst = new MNITFSegment(src,false);
    }
    internal static unsafe bool ApplyNitfSegment(
        MNITFSegment src,
        TelveLix.NITFSegment *dst)
    {
        // Always reports a change, with no comparison against the current segment.
        AssignNitfSegment(dst,src.getImp());
        return true;
    }
    internal static unsafe TelveLix.NITFSegment *PassThroughNitfSegmentPtr(
        TelveLix.NITFSegment *_Ptr)
    {
        return _Ptr;
    }
    /// <summary>
    /// Writes _Src into *_Dest as a raw 64-bit word and returns _Dest, so the slot must be 8 bytes
    /// wide.
    /// </summary>
    internal static unsafe TelveLix.NITFSegment **SetNitfSegmentPointer(
        TelveLix.NITFSegment **_Dest,
        TelveLix.NITFSegment *_Src)
    {
        *(ulong *)_Dest = (ulong)_Src;
        return _Dest;
    }
    internal static unsafe TelveLix.NativeEntry *PassThroughNlPtr(
        TelveLix.NativeEntry *_Ptr)
    {
        return _Ptr;
    }
    /// <summary>
    /// Same raw 64-bit store as SetNitfSegmentPointer, for native entry pointers.
    /// </summary>
    internal static unsafe TelveLix.NativeEntry **SetNlPointer(
        TelveLix.NativeEntry **_Dest,
        TelveLix.NativeEntry *_Src)
    {
        *(ulong *)_Dest = (ulong)_Src;
        return _Dest;
    }
    internal static unsafe std._Really_trivial_ptr_iterator_tag *PassThroughIteratorTag(
        std._Really_trivial_ptr_iterator_tag *tag,
        int **first,
        int **last)
    {
        // first and last are ignored; the tag is returned unchanged.
        return tag;
    }
    /// <summary>
    /// Stores the int pointer into *_Dest as a 64-bit word and returns the same slot.
    /// </summary>
    internal static unsafe int **SetIntPointer(
        int **_Dest,
        int *_Src)
    {
        *(ulong *)_Dest = (ulong)_Src;
        return _Dest;
    }
}
