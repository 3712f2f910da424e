/*
 * Bridges managed GeoEngineCLR wrapper objects and native TelveLix lidar sources, sinks and raster
 * parameters through static helpers. Equality helpers treat two nulls as equal and otherwise
 * compare the native objects behind getImp. Property helpers pair a getter that copies a native
 * field into a managed value with a setter that writes only on a difference and reports whether it
 * wrote. Point sources and coordinate systems are retained and released by reference count, and
 * parameter holders are deep-copied into fresh native blocks. The rest supply allocator,
 * element-size and destruction steps for native vectors of ints, source references and
 * color-balancing parameters.
 */
using System;
using System.Runtime.InteropServices;
using std;
using TelveLix;
using TelveLix.LidarSDK;
using GeoEngineCLR;

internal partial class Module1
{
	/// <summary>
	/// Converts a managed path string into a native file spec by delegating to AssignFileSpec. The
	/// source object pointer is not used, and the result is whatever AssignFileSpec reports.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool ConvertPathToFileSpec(SingleLidarSource* obj, string src, LTFileSpec* dst)
	{
		return AssignFileSpec(src, dst);
	}

	/// <summary>
	/// Two null wrappers compare equal, and a null and a non-null compare unequal. Two non-null
	/// wrappers are equal exactly when the native LAS sources behind getImp compare equal. For
	/// example, (null, null) gives true, while (a, null) and (null, b) both give false.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool LasLidarSourceEquals(GeoEngineCLR.MLASLidarSource left, GeoEngineCLR.MLASLidarSource right)
	{
		// Right must be checked before getImp is called on it, otherwise a null right would be
		// dereferenced.
		if (left != null)
		{
			if (right == null)
			{
				return false;
			}

			return NativeLasSourceEquals(left.getImp(), right.getImp());
		}

		// Reached only when left is null, so the result is true just when right is null as well.
		return right == null;
	}

	/// <summary>
	/// Same null rules as the LAS comparison, applied to LAZ wrappers and their native sources.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool LazLidarSourceEquals(GeoEngineCLR.MLAZLidarSource left, GeoEngineCLR.MLAZLidarSource right)
	{
		if (left != null)
		{
			if (right == null)
			{
				return false;
			}

			return NativeLazSourceEquals(left.getImp(), right.getImp());
		}

		return right == null;
	}

	/// <summary>
	/// Same null rules, applied to PDAL source wrappers.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool PdalLidarSourceEquals(GeoEngineCLR.MPDALLidarSource left, GeoEngineCLR.MPDALLidarSource right)
	{
		if (left != null)
		{
			if (right == null)
			{
				return false;
			}

			return NativePdalSourceEquals(left.getImp(), right.getImp());
		}

		return right == null;
	}

	/// <summary>
	/// Same null rules, applied to MG4 source wrappers.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool Mg4LidarSourceEquals(GeoEngineCLR.MMG4LidarSource left, GeoEngineCLR.MMG4LidarSource right)
	{
		if (left != null)
		{
			if (right == null)
			{
				return false;
			}

			return NativeMg4SourceEquals(left.getImp(), right.getImp());
		}

		return right == null;
	}

	/// <summary>
	/// Same null rules, applied to TXT source wrappers.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool TxtLidarSourceEquals(GeoEngineCLR.MTXTLidarSource left, GeoEngineCLR.MTXTLidarSource right)
	{
		if (left != null)
		{
			if (right == null)
			{
				return false;
			}

			return NativeTxtSourceEquals(left.getImp(), right.getImp());
		}

		return right == null;
	}

	/// <summary>
	/// Getter half of a native-to-managed pair. The native point-info address is turned into an
	/// IntPtr and handed to the PointInfo constructor, so no copy of the native data is made here.
	/// The owning source pointer is ignored.
	/// </summary>
	internal static unsafe void ConvertNcToPointInfo(TXTLidarSource* obj, TelveLix.PointInfoData* src, ref TelveLix.LidarSDK.PointInfo dst)
	{
		IntPtr value = (IntPtr)(void*)src;
		dst = new TelveLix.LidarSDK.PointInfo(value, false);
	}

	/// <summary>
	/// Setter half of that pair. AssignPointInfoPointer decides what is written to dst, and its
	/// result is returned unchanged.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool ConvertPointInfoToNc(TXTLidarSource* obj, TelveLix.LidarSDK.PointInfo src, TelveLix.PointInfoData* dst)
	{
		return AssignPointInfoPointer(src, dst);
	}

	/// <summary>
	/// Getter for an int field; copies the native value into the managed slot and ignores the
	/// owning source.
	/// </summary>
	internal static unsafe void AssignIntValue(TXTLidarSource* obj, int src, ref int dst)
	{
		dst = src;
	}

	/// <summary>
	/// Writes src into the native int only when it differs and returns whether a write happened.
	/// With *dst equal to 4, src 4 returns false and leaves memory untouched, while src 7 stores 7
	/// and returns true.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SetIntIfChanged(TXTLidarSource* obj, int src, int* dst)
	{
		if (*dst != src)
		{
			*dst = src;
			return true;
		}

		return false;
	}

	/// <summary>
	/// Same null rules as the other equality helpers. The getImp results are cast to mosaic source
	/// pointers for the native comparison.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool MosaicLidarSourceEquals(GeoEngineCLR.MMosaicLidarSource left, GeoEngineCLR.MMosaicLidarSource right)
	{
		if (left != null)
		{
			if (right == null)
			{
				return false;
			}

			return NativeMosaicSourceEquals((TelveLix.MosaicLidarSource*)left.getImp(), (TelveLix.MosaicLidarSource*)right.getImp());
		}

		return right == null;
	}

	/// <summary>
	/// Same null rules, applied to MG4 sink wrappers.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool Mg4LidarSinkEquals(GeoEngineCLR.MMG4LidarSink left, GeoEngineCLR.MMG4LidarSink right)
	{
		if (left != null)
		{
			if (right == null)
			{
				return false;
			}

			return NativeMg4SinkEquals(left.getImp(), right.getImp());
		}

		return right == null;
	}

	/// <summary>
	/// Getter for an int field of an MG4 sink; the sink pointer is not read.
	/// </summary>
	internal static unsafe void AssignSinkIntValue(TelveLix.MG4LidarSink* obj, int src, ref int dst)
	{
		dst = src;
	}

	/// <summary>
	/// Change-detecting int setter for an MG4 sink. It returns true only when the stored value was
	/// different and has been overwritten.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SetSinkIntIfChanged(TelveLix.MG4LidarSink* obj, int src, int* dst)
	{
		if (*dst != src)
		{
			*dst = src;
			return true;
		}

		return false;
	}

	/// <summary>
	/// Wraps the native compression ratio parameters at src in a new managed object. Only the
	/// address is passed on; nothing is copied in this method.
	/// </summary>
	internal static unsafe void ConvertSinkRatioParams(TelveLix.MG4LidarSink* obj, TelveLix.CompressionRatioParams* src, ref GeoEngineCLR.MCompressionRatioParams dst)
	{
		dst = new GeoEngineCLR.MCompressionRatioParams(src, false);
	}

	/// <summary>
	/// Copies the native parameters held by the managed object into dst through
	/// AssignCompressionRatioParams. Unlike the int and bool setters it does no comparison and
	/// always reports a change.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool WriteSinkRatioParams(TelveLix.MG4LidarSink* obj, GeoEngineCLR.MCompressionRatioParams src, TelveLix.CompressionRatioParams* dst)
	{
		AssignCompressionRatioParams(dst, src.getImp());
		return true;
	}

	/// <summary>
	/// Getter for a bool field of an MG4 sink.
	/// </summary>
	internal static unsafe void AssignSinkBoolValue(TelveLix.MG4LidarSink* obj, [MarshalAs(UnmanagedType.U1)] bool src, ref bool dst)
	{
		dst = src;
	}

	/// <summary>
	/// Change-detecting bool setter. The U1 marshalling on the parameter and return keeps the bool
	/// one byte wide across the native boundary.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SetSinkBoolIfChanged(TelveLix.MG4LidarSink* obj, [MarshalAs(UnmanagedType.U1)] bool src, bool* dst)
	{
		if (*dst != src)
		{
			*dst = src;
			return true;
		}

		return false;
	}

	/// <summary>
	/// Same null rules, applied to LAS sink wrappers.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool LasLidarSinkEquals(GeoEngineCLR.MLASLidarSink left, GeoEngineCLR.MLASLidarSink right)
	{
		if (left != null)
		{
			if (right == null)
			{
				return false;
			}

			return NativeLasSinkEquals(left.getImp(), right.getImp());
		}

		return right == null;
	}

	/// <summary>
	/// Converts the native LAS version enum into the managed enum by numeric cast, so both enums
	/// must keep matching underlying values.
	/// </summary>
	internal static unsafe void AssignLasSinkVersion(TelveLix.LASLidarSink* obj, TelveLix.LASLidarSink.VersionType src, ref GeoEngineCLR.MLASLidarSink.VersionType dst)
	{
		dst = (GeoEngineCLR.MLASLidarSink.VersionType)src;
	}

	/// <summary>
	/// The two version enums are distinct types, so they are compared by their int values. The
	/// method writes and returns true only on a difference; native 2 against managed 2 gives false
	/// and no write.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SetLasSinkVersionIfChanged(TelveLix.LASLidarSink* obj, GeoEngineCLR.MLASLidarSink.VersionType src, TelveLix.LASLidarSink.VersionType* dst)
	{
		if ((int)*dst != (int)src)
		{
			*dst = (TelveLix.LASLidarSink.VersionType)src;
			return true;
		}

		return false;
	}

	/// <summary>
	/// Same null rules, applied to LAZ sink wrappers.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool LazLidarSinkEquals(GeoEngineCLR.MLAZLidarSink left, GeoEngineCLR.MLAZLidarSink right)
	{
		if (left != null)
		{
			if (right == null)
			{
				return false;
			}

			return NativeLazSinkEquals(left.getImp(), right.getImp());
		}

		return right == null;
	}

	/// <summary>
	/// LAZ counterpart of the LAS version getter; the numeric cast relies on matching values in
	/// both enums.
	/// </summary>
	internal static unsafe void AssignLazSinkVersion(TelveLix.LAZLidarSink* obj, TelveLix.LAZLidarSink.VersionType src, ref GeoEngineCLR.MLAZLidarSink.VersionType dst)
	{
		dst = (GeoEngineCLR.MLAZLidarSink.VersionType)src;
	}

	/// <summary>
	/// LAZ counterpart of the LAS version setter, comparing by int value before it writes.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SetLazSinkVersionIfChanged(TelveLix.LAZLidarSink* obj, GeoEngineCLR.MLAZLidarSink.VersionType src, TelveLix.LAZLidarSink.VersionType* dst)
	{
		if ((int)*dst != (int)src)
		{
			*dst = (TelveLix.LAZLidarSink.VersionType)src;
			return true;
		}

		return false;
	}

	/// <summary>
	/// Same null rules, applied to PDAL sink wrappers.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool PdalLidarSinkEquals(GeoEngineCLR.MPDALLidarSink left, GeoEngineCLR.MPDALLidarSink right)
	{
		if (left != null)
		{
			if (right == null)
			{
				return false;
			}

			return NativePdalSinkEquals(left.getImp(), right.getImp());
		}

		return right == null;
	}

	/// <summary>
	/// Reads the point source pointer stored at the start of holder and adds a reference when it is
	/// non-null, then returns the pointer. The retain is balanced by a later release such as
	/// ReleasePointSource. A null value is returned without retaining.
	/// </summary>
	internal static unsafe TelveLix.PointSource* ReadPointSourceHandle(TelveLix.PointSourceRef* holder)
	{
		TelveLix.PointSource* source = *(TelveLix.PointSource**)holder;
		if (source != null)
		{
			RetainObject((TelveLix.Object*)source);
		}

		return *(TelveLix.PointSource**)holder;
	}

	/// <summary>
	/// Returns its argument unchanged, like the other Identity helpers below.
	/// </summary>
	internal static unsafe std.OwnedValue* IdentityOw(std.OwnedValue* value)
	{
		return value;
	}

	internal static unsafe std.LidarSourceVectorBase* IdentityNb(std.LidarSourceVectorBase* value)
	{
		return value;
	}

	/// <summary>
	/// Copies the lidar source references in [first, last) into uninitialized storage at dest. The
	/// owner is reinterpreted as its allocator, and the result is what UninitializedCopy returns.
	/// </summary>
	internal static unsafe TelveLix.LidarSourceRef* CopyRangeToDest(std.LidarSourceVectorBase* owner, TelveLix.LidarSourceRef* first, TelveLix.LidarSourceRef* last, TelveLix.LidarSourceRef* dest)
	{
		return UninitializedCopy(first, last, dest, (std.LidarSourceAllocator*)owner);
	}

	/// <summary>
	/// Adds a reference to a non-null point source and returns the same pointer; null passes
	/// through with no call.
	/// </summary>
	internal static unsafe TelveLix.PointSource* RetainPointSource(TelveLix.PointSource* source)
	{
		if (source != null)
		{
			RetainObject((TelveLix.Object*)source);
		}

		return source;
	}

	/// <summary>
	/// Drops one reference from the point source in *source and nulls the slot, so a second call on
	/// the same slot does nothing. A slot that is already null is left as is.
	/// </summary>
	internal static unsafe void ReleasePointSource(TelveLix.PointSource** source)
	{
		TelveLix.PointSource* current = *source;
		if (current != null)
		{
			ReleaseObject((TelveLix.Object*)current);
			*source = null;
		}
	}

	/// <summary>
	/// Same release-then-null pattern for a coordinate reference system slot.
	/// </summary>
	internal static unsafe void ReleaseCrs(TelveLix.CRS** crs)
	{
		TelveLix.CRS* current = *crs;
		if (current != null)
		{
			ReleaseObject((TelveLix.Object*)current);
			*crs = null;
		}
	}

	/// <summary>
	/// Retains a non-null CRS and returns it; null is returned without any call.
	/// </summary>
	internal static unsafe TelveLix.CRS* RetainCrs2(TelveLix.CRS* crs)
	{
		if (crs != null)
		{
			RetainObject((TelveLix.Object*)crs);
		}

		return crs;
	}

	/// <summary>
	/// Returns the first allocator; the proxy argument is not read.
	/// </summary>
	internal static unsafe std.LidarSourceAllocator* SelectFirstOc(std.LidarSourceAllocator* allocator, std.LidarSourceAllocatorProxy* right)
	{
		return allocator;
	}

	/// <summary>
	/// Swapping two allocators has no effect; neither pointer is touched.
	/// </summary>
	internal static unsafe void NoOpSwap(std.LidarSourceAllocator* left, std.LidarSourceAllocator* right)
	{
	}

	/// <summary>
	/// Reads the stored point source pointer without retaining it, unlike ReadPointSourceHandle, so
	/// the caller gains no reference.
	/// </summary>
	internal static unsafe TelveLix.PointSource* ReadPointSourcePointer(TelveLix.PointSourceRef* holder)
	{
		return *(TelveLix.PointSource**)holder;
	}

	/// <summary>
	/// Standalone form of the compression ratio getter, with no sink argument.
	/// </summary>
	internal static unsafe void ConvertRatioParamsToManaged(TelveLix.CompressionRatioParams* src, ref GeoEngineCLR.MCompressionRatioParams dst)
	{
		dst = new GeoEngineCLR.MCompressionRatioParams(src, false);
	}

	/// <summary>
	/// Standalone form of the compression ratio setter; it always returns true.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool WriteRatioParamsToNative(GeoEngineCLR.MCompressionRatioParams src, TelveLix.CompressionRatioParams* dst)
	{
		AssignCompressionRatioParams(dst, src.getImp());
		return true;
	}

	/// <summary>
	/// Standalone LAS version getter, a numeric cast between the native and managed enums.
	/// </summary>
	internal static void AssignLasVersionToManaged(TelveLix.LASLidarSink.VersionType src, ref GeoEngineCLR.MLASLidarSink.VersionType dst)
	{
		dst = (GeoEngineCLR.MLASLidarSink.VersionType)src;
	}

	/// <summary>
	/// Standalone LAS version setter; it compares int values and writes only on a difference.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SetLasVersionIfChanged(GeoEngineCLR.MLASLidarSink.VersionType src, TelveLix.LASLidarSink.VersionType* dst)
	{
		if ((int)*dst != (int)src)
		{
			*dst = (TelveLix.LASLidarSink.VersionType)src;
			return true;
		}

		return false;
	}

	/// <summary>
	/// Standalone LAZ version getter, again a numeric cast.
	/// </summary>
	internal static void AssignLazVersionToManaged(TelveLix.LAZLidarSink.VersionType src, ref GeoEngineCLR.MLAZLidarSink.VersionType dst)
	{
		dst = (GeoEngineCLR.MLAZLidarSink.VersionType)src;
	}

	/// <summary>
	/// Standalone LAZ version setter, following the same compare-then-write rule.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SetLazVersionIfChanged(GeoEngineCLR.MLAZLidarSink.VersionType src, TelveLix.LAZLidarSink.VersionType* dst)
	{
		if ((int)*dst != (int)src)
		{
			*dst = (TelveLix.LAZLidarSink.VersionType)src;
			return true;
		}

		return false;
	}

	internal static unsafe TelveLix.LidarSourceRef* IdentityOb(TelveLix.LidarSourceRef* source)
	{
		return source;
	}

	internal static unsafe std.LidarSourceAllocator* IdentityOc(std.LidarSourceAllocator* value)
	{
		return value;
	}

	internal static unsafe std.LidarSourceAllocatorProxy* IdentityPe(std.LidarSourceAllocatorProxy* value)
	{
		return value;
	}

	/// <summary>
	/// Allocator propagation on transfer does nothing, whatever the tag, and leaves both allocators
	/// untouched.
	/// </summary>
	internal static unsafe void NoOpTransfer(std.LidarSourceAllocator* left, std.LidarSourceAllocator* right, std.AllocatorPropagationTag tag)
	{
	}

	/// <summary>
	/// Returns the first allocator; the second is not read.
	/// </summary>
	internal static unsafe std.LidarSourceAllocator* FirstOfTwoOc(std.LidarSourceAllocator* allocator, std.LidarSourceAllocator* right)
	{
		return allocator;
	}

	/// <summary>
	/// Pointer-first variant of the change-detecting int setter; it returns true only when *dst
	/// changed.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SetIntIfDifferent(int* dst, int value)
	{
		if (*dst != value)
		{
			*dst = value;
			return true;
		}

		return false;
	}

	/// <summary>
	/// Bool variant. With *dst false and value true it stores true and returns true; with both
	/// false it returns false.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SetBoolIfDifferent(bool* dst, [MarshalAs(UnmanagedType.U1)] bool value)
	{
		if (*dst != value)
		{
			*dst = value;
			return true;
		}

		return false;
	}

	/// <summary>
	/// Both sides share the native LAS enum type, so the values are compared directly without int
	/// casts.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SetLasVersionPtrIfDifferent(TelveLix.LASLidarSink.VersionType* dst, TelveLix.LASLidarSink.VersionType value)
	{
		if (*dst != value)
		{
			*dst = value;
			return true;
		}

		return false;
	}

	/// <summary>
	/// LAZ variant of the direct native version setter.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SetLazVersionPtrIfDifferent(TelveLix.LAZLidarSink.VersionType* dst, TelveLix.LAZLidarSink.VersionType value)
	{
		if (*dst != value)
		{
			*dst = value;
			return true;
		}

		return false;
	}

	internal static unsafe TelveLix.LidarSourceRef* IdentityPtrOb(TelveLix.LidarSourceRef* pointer)
	{
		return pointer;
	}

	/// <summary>
	/// Stores source into *dest and returns dest itself.
	/// </summary>
	internal static unsafe TelveLix.LidarSourceRef** StorePointer(TelveLix.LidarSourceRef** dest, TelveLix.LidarSourceRef* source)
	{
		*dest = source;
		return dest;
	}

	/// <summary>
	/// Destroys the single element at pointer through DestructLidarSourceRef; the allocator
	/// argument is ignored.
	/// </summary>
	internal static unsafe void DestroyOcRange(std.LidarSourceAllocator* allocator, TelveLix.LidarSourceRef* pointer)
	{
		DestructLidarSourceRef(pointer, 0u);
	}

	internal static unsafe std.LidarSourceAllocator* IdentityArgOc(std.LidarSourceAllocator* value)
	{
		return value;
	}

	/// <summary>
	/// Moves the pointer by offset elements, not bytes, because pointer arithmetic scales by
	/// element size. An offset of 3 steps past three LidarSourceRef entries, and a negative offset
	/// moves back.
	/// </summary>
	internal static unsafe void AdvancePointer(TelveLix.LidarSourceRef** where, long offset)
	{
		*where += offset;
	}

	/// <summary>
	/// Proxy-allocator form of the single-element destroy; the allocator is ignored.
	/// </summary>
	internal static unsafe void DestroyPeRange(std.LidarSourceAllocatorProxy* allocator, TelveLix.LidarSourceRef* pointer)
	{
		DestructLidarSourceRef(pointer, 0u);
	}

	/// <summary>
	/// Iterator form of the advance. The random-access tag only selects this overload, and the move
	/// is the same constant-time pointer step.
	/// </summary>
	internal static unsafe void AdvanceIterator(TelveLix.LidarSourceRef** where, long offset, std.random_access_iterator_tag tag)
	{
		*where += offset;
	}

	internal static unsafe TelveLix.LidarSourceRef* IdentityArgOb(TelveLix.LidarSourceRef* value)
	{
		return value;
	}

	/// <summary>
	/// Another single-element destroy through the proxy allocator, which is not read.
	/// </summary>
	internal static unsafe void DestroyPeElement(std.LidarSourceAllocatorProxy* allocator, TelveLix.LidarSourceRef* pointer)
	{
		DestructLidarSourceRef(pointer, 0u);
	}

	/// <summary>
	/// Validity check that accepts every raster source without inspecting it.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool RasterSourceAlwaysValid(TelveLix.RasterSource* source)
	{
		return true;
	}

	/// <summary>
	/// Reports that the lidar raster source never rejects a data source, whatever is passed.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool LidarRasterRejectsDataSource(TelveLix.LidarRasterSource* source, TelveLix.DataSource* dataSource)
	{
		return false;
	}

	/// <summary>
	/// Reset has nothing to clear for a lidar raster source.
	/// </summary>
	internal static unsafe void ResetLidarRasterSource(TelveLix.LidarRasterSource* source)
	{
	}

	/// <summary>
	/// A lidar raster source reports exactly one raster, and the lookups below resolve every index
	/// to the source itself.
	/// </summary>
	internal static unsafe int GetLidarRasterCount(TelveLix.LidarRasterSource* source)
	{
		return 1;
	}

	/// <summary>
	/// The index is ignored, so any value, including negative or larger ones, returns the source
	/// viewed as a raster source.
	/// </summary>
	internal static unsafe TelveLix.RasterSource* GetLidarRasterSourceAt(TelveLix.LidarRasterSource* source, int index)
	{
		return (TelveLix.RasterSource*)source;
	}

	/// <summary>
	/// Same index-ignoring lookup as GetLidarRasterSourceAt.
	/// </summary>
	internal static unsafe TelveLix.RasterSource* GetRasterSourceByIndex(TelveLix.LidarRasterSource* source, int index)
	{
		return (TelveLix.RasterSource*)source;
	}

	/// <summary>
	/// The band count is likewise one.
	/// </summary>
	internal static unsafe int GetLidarRasterBandCount(TelveLix.LidarRasterSource* source)
	{
		return 1;
	}

	/// <summary>
	/// Band lookup ignores the index and returns the source itself.
	/// </summary>
	internal static unsafe TelveLix.RasterSource* GetLidarRasterBandAt(TelveLix.LidarRasterSource* source, int index)
	{
		return (TelveLix.RasterSource*)source;
	}

	internal static unsafe TelveLix.RasterSource* GetRasterBandByIndex(TelveLix.LidarRasterSource* source, int index)
	{
		return (TelveLix.RasterSource*)source;
	}

	/// <summary>
	/// Serializes through the generic raster source writer after viewing the lidar source as a
	/// raster source; depth is passed on unchanged.
	/// </summary>
	internal static unsafe void WriteLidarRasterToStream(TelveLix.LidarRasterSource* source, std.ExceptionData* stream, int depth)
	{
		WriteRasterSourceToStream((TelveLix.RasterSource*)source, stream, depth);
	}

	internal static unsafe void ResetSkState(TelveLix.RasterState* state)
	{
	}

	/// <summary>
	/// XML node lookup is delegated to the raster source implementation with the same tag and kind
	/// strings.
	/// </summary>
	internal static unsafe TelveLix.XMLParser* FindLidarRasterXmlNode(TelveLix.LidarRasterSource* source, sbyte* tag, sbyte* kind)
	{
		return FindRasterSourceXmlNode((TelveLix.RasterSource*)source, tag, kind);
	}

	/// <summary>
	/// Inequality is the negation of the raster source equality used by LidarRasterEquals, so the
	/// two helpers never both return true.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool LidarRasterNotEquals(TelveLix.LidarRasterSource* source, TelveLix.LidarRasterSource* that)
	{
		return !RasterSourceEquals((TelveLix.RasterSource*)source, (TelveLix.RasterSource*)that);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool LidarRasterEquals(TelveLix.LidarRasterSource* source, TelveLix.LidarRasterSource* that)
	{
		return RasterSourceEquals((TelveLix.RasterSource*)source, (TelveLix.RasterSource*)that);
	}

	/// <summary>
	/// Allocates raw native memory and copy-constructs the source into it. If the copy constructor
	/// throws, constructed stays false and the finally block frees the block with the same size
	/// used to allocate it. On success the block belongs to the returned clone.
	/// </summary>
	internal static unsafe TelveLix.LidarRasterSource* CloneLidarRasterSource(TelveLix.LidarRasterSource* source)
	{
		TelveLix.LidarRasterSource* memory = (TelveLix.LidarRasterSource*)AllocateMemory(184ul);
		bool constructed = false;
		TelveLix.LidarRasterSource* clone;
		try
		{
			// A null allocation skips construction and yields null, and constructed is still set
			// so the finally block does not free.
			clone = memory != null ? CopyConstructLidarRasterSource(memory, source) : null;
			constructed = true;
		}
		finally
		{
			if (!constructed)
			{
				FreeMemory((void*)memory, 184ul);
			}
		}

		return clone;
	}

	/// <summary>
	/// Reads the filter pointer stored at the start of holder without changing it.
	/// </summary>
	internal static unsafe TelveLix.LTIApplyPixelLookupTableFilter* ReadLookupTablePointer(TelveLix.LookupTableFilterRef* holder)
	{
		return *(TelveLix.LTIApplyPixelLookupTableFilter**)holder;
	}

	/// <summary>
	/// Fills the holder's pointer slot with the default lookup table filter and returns the holder.
	/// </summary>
	internal static unsafe TelveLix.LookupTableFilterRef* InitLookupTableFilter(TelveLix.LookupTableFilterRef* holder)
	{
		*(TelveLix.LTIApplyPixelLookupTableFilter**)holder = DefaultLookupTableFilter();
		return holder;
	}

	/// <summary>
	/// Returns the address of the holder's pointer slot, so callers can write the filter pointer in
	/// place.
	/// </summary>
	internal static unsafe TelveLix.LTIDynamicRangeFilter** DynamicRangeFilterSlot(TelveLix.DynamicRangeFilterRef* holder)
	{
		return (TelveLix.LTIDynamicRangeFilter**)holder;
	}

	internal static unsafe TelveLix.LTIDynamicRangeFilter* ReadDynamicRangeFilter(TelveLix.DynamicRangeFilterRef* holder)
	{
		return *(TelveLix.LTIDynamicRangeFilter**)holder;
	}

	/// <summary>
	/// Fills the slot with the default dynamic range filter and returns the holder.
	/// </summary>
	internal static unsafe TelveLix.DynamicRangeFilterRef* InitDynamicRangeFilter(TelveLix.DynamicRangeFilterRef* holder)
	{
		*(TelveLix.LTIDynamicRangeFilter**)holder = DefaultDynamicRangeFilter();
		return holder;
	}

	/// <summary>
	/// Returns the address of the image reader slot for in-place writes.
	/// </summary>
	internal static unsafe TelveLix.LidarImageReader** ImageReaderSlot(TelveLix.ImageReaderRef* holder)
	{
		return (TelveLix.LidarImageReader**)holder;
	}

	internal static unsafe TelveLix.LidarImageReader* ReadImageReader(TelveLix.ImageReaderRef* holder)
	{
		return *(TelveLix.LidarImageReader**)holder;
	}

	/// <summary>
	/// Fills the slot with the default image reader and returns the holder.
	/// </summary>
	internal static unsafe TelveLix.ImageReaderRef* InitImageReader(TelveLix.ImageReaderRef* holder)
	{
		*(TelveLix.LidarImageReader**)holder = DefaultImageReader();
		return holder;
	}

	/// <summary>
	/// Reads the lidar source pointer from the holder without retaining it.
	/// </summary>
	internal static unsafe TelveLix.LidarSource* ReadLidarSourcePointer(TelveLix.LidarSourceRef* holder)
	{
		return *(TelveLix.LidarSource**)holder;
	}

	/// <summary>
	/// Only the slot is set to null; the object it pointed to is not touched.
	/// </summary>
	internal static unsafe TelveLix.LidarSourceRef* ClearObPointer(TelveLix.LidarSourceRef* holder)
	{
		*(TelveLix.LidarSource**)holder = null;
		return holder;
	}

	/// <summary>
	/// Copy assignment for a holder of one owned parameters object. Target is cleared first; then,
	/// if other holds parameters, a fresh block is allocated, copy-constructed from them and stored
	/// in target. A null source leaves target null. If the copy constructor throws, the finally
	/// block frees the fresh block and target stays null.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	internal static unsafe TelveLix.ColorBalancingParamsRef* AssignColorBalancingParams(TelveLix.ColorBalancingParamsRef* target, TelveLix.ColorBalancingParamsRef* other)
	{
		*(TelveLix.ColorBalancingParams**)target = null;
		if (*(TelveLix.ColorBalancingParams**)other != null)
		{
			TelveLix.ColorBalancingParams* memory = (TelveLix.ColorBalancingParams*)AllocateMemory(88ul);
			bool constructed = false;
			TelveLix.ColorBalancingParams* copy;
			try
			{
				copy = memory != null ? CopyColorBalancingParams(memory, *(TelveLix.ColorBalancingParams**)other) : null;
				constructed = true;
			}
			finally
			{
				if (!constructed)
				{
					FreeMemory((void*)memory, 88ul);
				}
			}

			*(TelveLix.ColorBalancingParams**)target = copy;
		}

		return target;
	}

	/// <summary>
	/// Same copy-assignment pattern for pixel parameters, using one allocation size for both the
	/// allocate and the free.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	internal static unsafe TelveLix.PixelParamsRef* AssignPixelParams(TelveLix.PixelParamsRef* target, TelveLix.PixelParamsRef* other)
	{
		*(TelveLix.PixelParams**)target = null;
		if (*(TelveLix.PixelParams**)other != null)
		{
			TelveLix.PixelParams* memory = (TelveLix.PixelParams*)AllocateMemory(56ul);
			bool constructed = false;
			TelveLix.PixelParams* copy;
			try
			{
				copy = memory != null ? CopyPixelParams(memory, *(TelveLix.PixelParams**)other) : null;
				constructed = true;
			}
			finally
			{
				if (!constructed)
				{
					FreeMemory((void*)memory, 56ul);
				}
			}

			*(TelveLix.PixelParams**)target = copy;
		}

		return target;
	}

	/// <summary>
	/// Same copy assignment for warp parameters, but the copy is made without a try/finally. A null
	/// allocation simply stores null in target.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	internal static unsafe TelveLix.WarpParamsRef* AssignWarpParams(TelveLix.WarpParamsRef* target, TelveLix.WarpParamsRef* other)
	{
		*(TelveLix.WarpParams**)target = null;
		if (*(TelveLix.WarpParams**)other != null)
		{
			TelveLix.WarpParams* copy;
			TelveLix.WarpParams* memory = (TelveLix.WarpParams*)AllocateMemory(48ul);
			if (memory != null)
			{
				copy = CopyWarpParams(memory, *(TelveLix.WarpParams**)other);
			}
			else
			{
				copy = null;
			}

			*(TelveLix.WarpParams**)target = copy;
		}

		return target;
	}

	/// <summary>
	/// Same copy-assignment pattern for a pixel value.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	internal static unsafe TelveLix.LtiPixelRef* AssignLtiPixel(TelveLix.LtiPixelRef* target, TelveLix.LtiPixelRef* other)
	{
		*(TelveLix.LTIPixel**)target = null;
		if (*(TelveLix.LTIPixel**)other != null)
		{
			TelveLix.LTIPixel* memory = (TelveLix.LTIPixel*)AllocateMemory(24ul);
			bool constructed = false;
			TelveLix.LTIPixel* copy;
			try
			{
				copy = memory != null ? CopyLtiPixel(memory, *(TelveLix.LTIPixel**)other) : null;
				constructed = true;
			}
			finally
			{
				if (!constructed)
				{
					FreeMemory((void*)memory, 24ul);
				}
			}

			*(TelveLix.LTIPixel**)target = copy;
		}

		return target;
	}

	/// <summary>
	/// Destroys warp parameters through the base parameters destructor after viewing them as their
	/// base type.
	/// </summary>
	internal static unsafe void DestroyWarpParams(TelveLix.WarpParams* warpParams)
	{
		DestroyParams((TelveLix.Params*)warpParams);
	}

	/// <summary>
	/// Reinterprets the vector data as a pointer to its first int pointer, so the layout must begin
	/// with that pointer.
	/// </summary>
	internal static unsafe int** ReinterpretIntPtrPtr(std.IntVectorData* data)
	{
		return (int**)data;
	}

	/// <summary>
	/// Views the same data address as the int allocator.
	/// </summary>
	internal static unsafe std.IntAllocator* ToNsFromNr(std.IntVectorData* data)
	{
		return (std.IntAllocator*)data;
	}

	/// <summary>
	/// Attaching an allocator needs no work; both arguments are ignored.
	/// </summary>
	internal static unsafe void IgnoreIntAllocator(std.IntVectorData* data, std.IntAllocator* allocator)
	{
	}

	/// <summary>
	/// Frees the int vector's buffer block through FreeBufferBlock.
	/// </summary>
	internal static unsafe void DeallocateMy(std.BufferBlock* block)
	{
		FreeBufferBlock(block);
	}

	/// <summary>
	/// Non-uniform parameter counterpart: the vector data is viewed as a pointer to its first
	/// element pointer.
	/// </summary>
	internal static unsafe TelveLix.NonUniformColorBalancingParams** ReinterpretNuParams(std.NonUniformVectorData* data)
	{
		return (TelveLix.NonUniformColorBalancingParams**)data;
	}

	internal static unsafe std.NonUniformAllocator* ToNvAllocator(std.NonUniformVectorData* data)
	{
		return (std.NonUniformAllocator*)data;
	}

	internal static unsafe void IgnoreNonUniformAllocator(std.NonUniformVectorData* data, std.NonUniformAllocator* allocator)
	{
	}

	/// <summary>
	/// Frees a payload block through FreePayloadBlock.
	/// </summary>
	internal static unsafe void DeallocateMz(std.PayloadBlock* block)
	{
		FreePayloadBlock(block);
	}

	/// <summary>
	/// Uniform parameter counterpart of the same reinterpretation.
	/// </summary>
	internal static unsafe TelveLix.UniformColorBalancingParams** ReinterpretNxParams(std.UniformVectorData* data)
	{
		return (TelveLix.UniformColorBalancingParams**)data;
	}

	internal static unsafe std.UniformAllocator* ToNyAllocator(std.UniformVectorData* data)
	{
		return (std.UniformAllocator*)data;
	}

	internal static unsafe void IgnoreUniformAllocator(std.UniformVectorData* data, std.UniformAllocator* allocator)
	{
	}

	/// <summary>
	/// Frees a cursor block through FreeCursorBlock.
	/// </summary>
	internal static unsafe void DeallocateNa(std.CursorBlock* block)
	{
		FreeCursorBlock(block);
	}

	internal static unsafe std.IntAllocator* ToNsFromOo(std.IntVectorValue* value)
	{
		return (std.IntAllocator*)value;
	}

	/// <summary>
	/// Frees count ints by passing the element size 4 to DeallocateBytes alongside the count. For
	/// example, 10 ints are released as ten 4-byte elements.
	/// </summary>
	internal static unsafe void DeallocateInts(std.IntAllocator* allocator, int* pointer, ulong count)
	{
		DeallocateBytes((void*)pointer, count, 4ul);
	}

	/// <summary>
	/// Returns the second allocator; the first one and the nil marker are not read.
	/// </summary>
	internal static unsafe std.IntAllocator* SelectIntAllocator(std.IntAllocator* allocator, std.IntAllocator* other, std._Nil nil)
	{
		return other;
	}

	internal static unsafe int** ReinterpretNrInts(std.IntVectorData* data)
	{
		return (int**)data;
	}

	internal static unsafe std.IntAllocatorProxy* ToOpAllocator(std.IntVectorData* data)
	{
		return (std.IntAllocatorProxy*)data;
	}

	internal static unsafe std.IntAllocator* GetIntAllocator(std.IntVectorData* data)
	{
		return (std.IntAllocator*)data;
	}

	/// <summary>
	/// Resetting int vector data does nothing.
	/// </summary>
	internal static unsafe void ResetIntVectorData(std.IntVectorData* data)
	{
	}

	/// <summary>
	/// Ints need no destruction, so destroying a range is a no-op for any first and last.
	/// </summary>
	internal static unsafe void DestroyIntRange(std.BufferBlock* block, int* first, int* last)
	{
	}

	internal static unsafe std.NonUniformAllocator* ToNvFromOq(std.NonUniformVectorValue* value)
	{
		return (std.NonUniformAllocator*)value;
	}

	/// <summary>
	/// Non-uniform parameters use element size 104 in both allocation and deallocation, and the two
	/// sizes must stay equal.
	/// </summary>
	internal static unsafe void DeallocateNonUniformParams(std.NonUniformAllocator* allocator, TelveLix.NonUniformColorBalancingParams* pointer, ulong count)
	{
		DeallocateBytes((void*)pointer, count, 104ul);
	}

	/// <summary>
	/// Returns the second allocator, as in the int version.
	/// </summary>
	internal static unsafe std.NonUniformAllocator* SelectNonUniformAllocator(std.NonUniformAllocator* allocator, std.NonUniformAllocator* other, std._Nil nil)
	{
		return other;
	}

	internal static unsafe TelveLix.NonUniformColorBalancingParams** GetNonUniformParamsPointer(std.NonUniformVectorData* data)
	{
		return (TelveLix.NonUniformColorBalancingParams**)data;
	}

	internal static unsafe std.NonUniformAllocatorProxy* ToOsFromNu(std.NonUniformVectorData* data)
	{
		return (std.NonUniformAllocatorProxy*)data;
	}

	internal static unsafe std.NonUniformAllocator* GetNonUniformAllocator(std.NonUniformVectorData* data)
	{
		return (std.NonUniformAllocator*)data;
	}

	/// <summary>
	/// Resetting non-uniform vector data does nothing.
	/// </summary>
	internal static unsafe void ResetNonUniformVectorData(std.NonUniformVectorData* data)
	{
	}

	internal static unsafe std.UniformAllocator* ToNyFromOt(std.UniformVectorValue* value)
	{
		return (std.UniformAllocator*)value;
	}

	/// <summary>
	/// Uniform parameters use element size 32 in both allocation and deallocation.
	/// </summary>
	internal static unsafe void DeallocateUniformParams(std.UniformAllocator* allocator, TelveLix.UniformColorBalancingParams* pointer, ulong count)
	{
		DeallocateBytes((void*)pointer, count, 32ul);
	}

	internal static unsafe std.UniformAllocator* SelectUniformAllocator(std.UniformAllocator* allocator, std.UniformAllocator* other, std._Nil nil)
	{
		return other;
	}

	internal static unsafe TelveLix.UniformColorBalancingParams** GetUniformParamsPointer(std.UniformVectorData* data)
	{
		return (TelveLix.UniformColorBalancingParams**)data;
	}

	internal static unsafe std.UniformAllocatorProxy* ToOuFromNx(std.UniformVectorData* data)
	{
		return (std.UniformAllocatorProxy*)data;
	}

	internal static unsafe std.UniformAllocator* GetUniformAllocator(std.UniformVectorData* data)
	{
		return (std.UniformAllocator*)data;
	}

	/// <summary>
	/// Resetting uniform vector data does nothing.
	/// </summary>
	internal static unsafe void ResetUniformVectorData(std.UniformVectorData* data)
	{
	}

	internal static unsafe std.IntAllocatorProxy* ToOpFromOo(std.IntVectorValue* value)
	{
		return (std.IntAllocatorProxy*)value;
	}

	internal static unsafe std.IntAllocator* GetIntAllocatorFromValue(std.IntVectorValue* value)
	{
		return (std.IntAllocator*)value;
	}

	/// <summary>
	/// Copying the raw allocator returns the target unchanged; nothing is read from other.
	/// </summary>
	internal static unsafe std.IntRawAllocator* CopyIntRawAllocator(std.IntRawAllocator* allocator, std.IntRawAllocator* other)
	{
		return allocator;
	}

	/// <summary>
	/// Allocates count ints through AllocateBytes with element size 4, the same size the matching
	/// deallocation passes.
	/// </summary>
	internal static unsafe int* AllocateInts(std.IntAllocator* allocator, ulong count)
	{
		return (int*)AllocateBytes(count, 4ul, true);
	}

	internal static unsafe std.IntAllocatorProxy* GetIntAllocatorProxy(std.IntVectorData* data)
	{
		return (std.IntAllocatorProxy*)data;
	}

	/// <summary>
	/// Largest element count reported for the int buffer block. MaxSizeNs returns the same constant
	/// for the int allocator, and the two must match.
	/// </summary>
	internal static unsafe ulong MaxSizeMy(std.BufferBlock* block)
	{
		return 4611686018427387903ul;
	}

	internal static unsafe void DeallocateIntsPb(std.IntRawAllocator* allocator, int* pointer, ulong count)
	{
		DeallocateBytes((void*)pointer, count, 4ul);
	}

	internal static unsafe std.NonUniformAllocatorProxy* ToOsFromOq(std.NonUniformVectorValue* value)
	{
		return (std.NonUniformAllocatorProxy*)value;
	}

	internal static unsafe std.NonUniformAllocator* GetNonUniformAllocatorFromValue(std.NonUniformVectorValue* value)
	{
		return (std.NonUniformAllocator*)value;
	}

	internal static unsafe std.NonUniformRawAllocator* CopyNonUniformRawAllocator(std.NonUniformRawAllocator* allocator, std.NonUniformRawAllocator* other)
	{
		return allocator;
	}

	/// <summary>
	/// Allocates count non-uniform parameter entries with element size 104, matching
	/// DeallocateNonUniformParams.
	/// </summary>
	internal static unsafe TelveLix.NonUniformColorBalancingParams* AllocateNonUniformParams(std.NonUniformAllocator* allocator, ulong count)
	{
		return (TelveLix.NonUniformColorBalancingParams*)AllocateBytes(count, 104ul, true);
	}

	internal static unsafe std.NonUniformAllocatorProxy* GetNonUniformAllocatorProxy(std.NonUniformVectorData* data)
	{
		return (std.NonUniformAllocatorProxy*)data;
	}

	/// <summary>
	/// Largest element count for the payload block; MaxSizeNv returns the same value.
	/// </summary>
	internal static unsafe ulong MaxSizeMz(std.PayloadBlock* block)
	{
		return 177372539170284150ul;
	}

	internal static unsafe void DeallocateNonUniformPc(std.NonUniformRawAllocator* allocator, TelveLix.NonUniformColorBalancingParams* pointer, ulong count)
	{
		DeallocateBytes((void*)pointer, count, 104ul);
	}

	internal static unsafe std.UniformAllocatorProxy* ToOuFromOt(std.UniformVectorValue* value)
	{
		return (std.UniformAllocatorProxy*)value;
	}

	internal static unsafe std.UniformAllocator* GetUniformAllocatorFromValue(std.UniformVectorValue* value)
	{
		return (std.UniformAllocator*)value;
	}

	internal static unsafe std.UniformRawAllocator* CopyUniformRawAllocator(std.UniformRawAllocator* allocator, std.UniformRawAllocator* other)
	{
		return allocator;
	}

	/// <summary>
	/// Allocates count uniform parameter entries with element size 32, matching
	/// DeallocateUniformParams.
	/// </summary>
	internal static unsafe TelveLix.UniformColorBalancingParams* AllocateUniformParams(std.UniformAllocator* allocator, ulong count)
	{
		return (TelveLix.UniformColorBalancingParams*)AllocateBytes(count, 32ul, true);
	}

	internal static unsafe std.UniformAllocatorProxy* GetUniformAllocatorProxy(std.UniformVectorData* data)
	{
		return (std.UniformAllocatorProxy*)data;
	}

	/// <summary>
	/// Largest element count for the cursor block; MaxSizeNy returns the same value.
	/// </summary>
	internal static unsafe ulong MaxSizeNa(std.CursorBlock* block)
	{
		return 576460752303423487ul;
	}

	internal static unsafe void DeallocateUniformPd(std.UniformRawAllocator* allocator, TelveLix.UniformColorBalancingParams* pointer, ulong count)
	{
		DeallocateBytes((void*)pointer, count, 32ul);
	}

	internal static unsafe std.IntAllocatorProxy* GetIntAllocatorProxyFromValue(std.IntVectorValue* value)
	{
		return (std.IntAllocatorProxy*)value;
	}

	/// <summary>
	/// Same limit as MaxSizeMy, here read through the int allocator; the nil marker is ignored.
	/// </summary>
	internal static unsafe ulong MaxSizeNs(std.IntAllocator* allocator, std._Nil nil)
	{
		return 4611686018427387903ul;
	}

	internal static unsafe int* AllocateIntsPb(std.IntRawAllocator* allocator, ulong count)
	{
		return (int*)AllocateBytes(count, 4ul, true);
	}

	/// <summary>
	/// Assigning one raw allocator to another changes nothing and returns the target.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	internal static unsafe std.IntRawAllocator* AssignIntRawAllocator(std.IntRawAllocator* allocator, std.IntRawAllocator* other)
	{
		return allocator;
	}

	internal static unsafe std.NonUniformAllocatorProxy* GetNonUniformAllocatorProxyFromValue(std.NonUniformVectorValue* value)
	{
		return (std.NonUniformAllocatorProxy*)value;
	}

	/// <summary>
	/// Same limit as MaxSizeMz, here read through the non-uniform allocator.
	/// </summary>
	internal static unsafe ulong MaxSizeNv(std.NonUniformAllocator* allocator, std._Nil nil)
	{
		return 177372539170284150ul;
	}

	internal static unsafe TelveLix.NonUniformColorBalancingParams* AllocateNonUniformPc(std.NonUniformRawAllocator* allocator, ulong count)
	{
		return (TelveLix.NonUniformColorBalancingParams*)AllocateBytes(count, 104ul, true);
	}

	/// <summary>
	/// Raw allocator assignment leaves both sides unchanged and returns the target.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	internal static unsafe std.NonUniformRawAllocator* AssignNonUniformRawAllocator(std.NonUniformRawAllocator* allocator, std.NonUniformRawAllocator* other)
	{
		return allocator;
	}

	internal static unsafe std.UniformAllocatorProxy* GetUniformAllocatorProxyFromValue(std.UniformVectorValue* value)
	{
		return (std.UniformAllocatorProxy*)value;
	}

	/// <summary>
	/// Same limit as MaxSizeNa, here read through the uniform allocator.
	/// </summary>
	internal static unsafe ulong MaxSizeNy(std.UniformAllocator* allocator, std._Nil nil)
	{
		return 576460752303423487ul;
	}
}
