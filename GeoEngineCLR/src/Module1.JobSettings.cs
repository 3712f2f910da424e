/*
 * Connects managed job wrappers to the native engine structures they sit on. Native pointers
 * become managed wrappers, and a null pointer always becomes null. The change-detecting setters
 * write a value and report whether it differed. Job settings are pushed either into the TXT lidar
 * sources found under a job's data source or into an MG4 lidar sink. The native helpers allocate,
 * copy-construct and free raw blocks with rollback on failure, and they keep reference counts
 * balanced. Managed lidar-source collections are rooted through GCHandles, which must be allocated
 * before they are read or retargeted and freed exactly once.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Forms;
using System.Collections.ObjectModel;
using System.Security;
using TelveLix;

partial class Module1 {

	/// <summary>
	/// Wraps the native parameters in a new managed object when src is non-null and otherwise
	/// clears dst, so the caller never keeps a stale wrapper from an earlier call.
	/// </summary>
	internal static unsafe void CopyExpressServerParams(ExpressServerParams* src, ref GeoEngineCLR.MExpressServerParams dst) {
		if (src != null) {
			dst = new GeoEngineCLR.MExpressServerParams(src, false);
		} else {
			dst = null;
		}
	}

	/// <summary>
	/// Like CopyExpressServerParams, but the wrapper comes from MDataSource.wrap, so the managed
	/// type picked for dst is whatever wrap returns for this native source.
	/// </summary>
	internal static unsafe void CopyDataSource(DataSource* src, ref GeoEngineCLR.MDataSource dst) {
		if (src != null) {
			dst = GeoEngineCLR.MDataSource.wrap(src, false);
		} else {
			dst = null;
		}
	}

	internal static unsafe void CopyDataSink(DataSink* src, ref GeoEngineCLR.MDataSink dst) {
		if (src != null) {
			dst = GeoEngineCLR.MDataSink.wrap(src, false);
		} else {
			dst = null;
		}
	}

	internal static void CopyInt(int src, ref int dst) {
		dst = src;
	}

	/// <summary>
	/// Returns true only when the stored value differed and was overwritten. For example, *dst = 5
	/// and src = 5 leaves memory untouched and returns false, while src = 6 writes 6 and returns
	/// true.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool WriteIntIfChanged(int src, int* dst) {
		bool result;
		if (*dst != src) {
			*dst = src;
			result = true;
		} else {
			result = false;
		}
		return result;
	}

	internal static unsafe std.NativeString* ReturnCnPointer(std.NativeString* _Src) {
		return _Src;
	}

	internal static unsafe std.NativeWideString* ReturnFnPointer(std.NativeWideString* _Arg) {
		return _Arg;
	}

	internal static unsafe void NoOpNpPair(std.NativeStringVectorAllocator* first, std.NativeStringVectorAllocator* second, std.AllocatorCategory tag) {
	}

	internal static unsafe void NoOpCharPointer(std.NativeWideStringAllocator* _Al, char** _Ptr) {
	}

	internal static unsafe char** ReturnCharPointerPointer(char** _Arg) {
		return _Arg;
	}

	internal static unsafe void CopyCharPointerIfNotNull(std.NativeWideStringAllocator* _Al, char** _Ptr, char** _Ptr_even) {
		if (_Ptr != null) {
			*_Ptr = *_Ptr_even;
		}
	}

	/// <summary>
	/// Reports a fixed upper bound on element count no matter which allocator is passed.
	/// </summary>
	internal static unsafe ulong MaxSizeForMf(std.QueueBlock* _Al) {
		return unchecked((ulong)576460752303423487L);
	}

	internal static unsafe std.NativeWideString* ReturnFirstFn(std.NativeWideString* _Ans, std.NativeWideString* _Right) {
		return _Ans;
	}

	internal static unsafe ulong MaxSizeForNp(std.NativeStringVectorAllocator* _Al, std._Nil nil) {
		return unchecked((ulong)576460752303423487L);
	}

	/// <summary>
	/// Asks AllocateBlocks for _Count elements of 32 bytes each, which is the per-element size used
	/// for NativeString arrays throughout this class. Any memory obtained here must be released
	/// with the same element size.
	/// </summary>
	internal static unsafe std.NativeString* AllocateCnForNp(std.NativeStringVectorAllocator* _Al, ulong _Count) {
		return (std.NativeString*)AllocateBlocks(_Count, (ulong)32, true);
	}

	internal static unsafe ulong MaxSizeForPa(std.NativeStringAllocator* _Al) {
		return unchecked((ulong)576460752303423487L);
	}

	internal static unsafe std.NativeString* AllocateCnForPa(std.NativeStringAllocator* _Al, ulong _Count) {
		return (std.NativeString*)AllocateBlocks(_Count, (ulong)32, true);
	}

	internal static unsafe ulong MaxSizeForPaAlias(std.NativeStringAllocator* _Al) {
		return unchecked((ulong)576460752303423487L);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SetMethodTypeIfChanged(CompressionRatioParams.MethodType* dst, CompressionRatioParams.MethodType v) {
		if (*dst != v) {
			*dst = v;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Compares with !=, so a NaN on either side always counts as changed. Writing NaN over NaN
	/// therefore still stores the value and returns true.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SetFloatIfChanged(float* dst, float v) {
		if (*dst != v) {
			*dst = v;
			return true;
		}
		return false;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SetULongIfChanged(ulong* dst, ulong v) {
		if (*dst != v) {
			*dst = v;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Declares both the return value and v as single-byte booleans, so native callers exchange one
	/// byte rather than a four-byte BOOL.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SetBoolIfChanged(bool* dst, [MarshalAs(UnmanagedType.U1)] bool v) {
		if (*dst != v) {
			*dst = v;
			return true;
		}
		return false;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SetIntIfChanged(int* dst, int v) {
		if (*dst != v) {
			*dst = v;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Treats the QueueBlock pointer as the vector allocator that UninitializedCopyNativeStrings
	/// expects. It copies [_First, _Last) into raw memory at _Dest and returns the position just
	/// past the last element it built.
	/// </summary>
	internal static unsafe std.NativeString* CopyRangeForward(std.QueueBlock* _Al, std.NativeString* _First, std.NativeString* _Last, std.NativeString* _Dest) {
		return UninitializedCopyNativeStrings(_First, _Last, _Dest, (std.NativeStringVectorAllocator*)_Al);
	}

	internal static unsafe void NoOpCharPointerAlias(std.NativeWideStringAllocator* _Al, char** _Ptr) {
	}

	internal static unsafe std.NativeString* ReturnCnPointerAlias(std.NativeString* _Ptr) {
		return _Ptr;
	}

	internal static unsafe void CopyCharPointerIfNotNullAlias(std.NativeWideStringAllocator* _Al, char** _Ptr, char** _Val) {
		if (_Ptr != null) {
			*_Ptr = *_Val;
		}
	}

	/// <summary>
	/// Pointer arithmetic counts elements, not bytes. An _Off of 2 moves *_Where forward by two
	/// whole NativeString elements, and a negative offset moves it back.
	/// </summary>
	internal static unsafe void AdvanceCnPointer(std.NativeString** _Where, long _Off) {
		*_Where += _Off;
	}

	internal static unsafe void ReleaseMf(std.QueueBlock* _Al) {
		DestroyQueueBlock(_Al);
	}

	internal static unsafe std.NativeStringVectorAllocator* ReturnSecondNp(std.NativeStringVectorAllocator* _Ans, std.NativeStringVectorAllocator* _Right, std._Nil nil) {
		return _Right;
	}

	internal static unsafe std.NativeStringAllocator* ReturnFirstPa(std.NativeStringAllocator* _Ans, std.NativeStringAllocator* _Al) {
		return _Ans;
	}

	internal static unsafe std.NativeStringAllocator* ReturnFirstPaAlias(std.NativeStringAllocator* _Ans, std.NativeStringAllocator* _Right) {
		return _Ans;
	}

	internal static unsafe std._Any_tag* ReturnAnyTag(std._Any_tag* _Ans, std.IteratorCategory* category) {
		return _Ans;
	}

	internal static unsafe std.NativeString** StoreCnPointer(std.NativeString** _Dest, std.NativeString* _Src) {
		*_Dest = _Src;
		return _Dest;
	}

	internal static unsafe void AdvanceCnPointerByIterator(std.NativeString** _Where, long _Off, std.random_access_iterator_tag tag) {
		*_Where += _Off;
	}

	internal static unsafe std.NativeStringVectorAllocator* ReturnNpFromPa(std.NativeStringVectorAllocator* _Ans, std.NativeStringAllocator* _Right) {
		return _Ans;
	}

	/// <summary>
	/// Copy-constructs *_Val into the raw slot at _Ptr. The constructed flag is set only after the
	/// copy returns, so if CopyConstructNativeString throws, the finally block hands the slot to
	/// delete before the exception continues. A null _Ptr skips construction and counts as success.
	/// </summary>
	internal static unsafe void ConstructCnWithRollback(std.NativeStringVectorAllocator* _Al, std.NativeString* _Ptr, std.NativeString* _Val) {
		std.NativeString* memory = _Ptr;
		bool constructed = false;
		try {
			if (_Ptr != null) {
				CopyConstructNativeString(_Ptr, _Val);
			}
			constructed = true;
		} finally {
			if (!constructed) {
				delete((void*)memory, (void*)_Ptr);
			}
		}
	}

	internal static unsafe std.NativeStringVectorAllocator* ReturnNp(std.NativeStringVectorAllocator* _Arg) {
		return _Arg;
	}

	internal static unsafe std.NativeStringAllocator* ReturnPa(std.NativeStringAllocator* _Arg) {
		return _Arg;
	}

	internal static unsafe std.NativeStringVectorAllocator* ReturnFirstNp(std.NativeStringVectorAllocator* _Ans, std.NativeStringVectorAllocator* _Right) {
		return _Ans;
	}

	internal static unsafe std.NativeString* ReturnCn(std.NativeString* _Arg) {
		return _Arg;
	}

	/// <summary>
	/// Same rollback pattern as ConstructCnWithRollback; only the allocator parameter type differs.
	/// </summary>
	internal static unsafe void ConstructPaWithRollback(std.NativeStringAllocator* _Al, std.NativeString* _Ptr, std.NativeString* _Val) {
		std.NativeString* memory = _Ptr;
		bool constructed = false;
		try {
			if (_Ptr != null) {
				CopyConstructNativeString(_Ptr, _Val);
			}
			constructed = true;
		} finally {
			if (!constructed) {
				delete((void*)memory, (void*)_Ptr);
			}
		}
	}

	internal static unsafe std.NativeStringVectorAllocator* ReturnNpAlias(std.NativeStringVectorAllocator* _Arg) {
		return _Arg;
	}

	internal static unsafe void ConstructCnForPaWithRollback(std.NativeStringAllocator* _Al, std.NativeString* _Ptr, std.NativeString* _Val) {
		std.NativeString* memory = _Ptr;
		bool constructed = false;
		try {
			if (_Ptr != null) {
				CopyConstructNativeString(_Ptr, _Val);
			}
			constructed = true;
		} finally {
			if (!constructed) {
				delete((void*)memory, (void*)_Ptr);
			}
		}
	}

	/// <summary>
	/// Both colour-balancing destroy helpers treat their argument as the common Params base and run
	/// the same teardown.
	/// </summary>
	internal static unsafe void ReleaseNonUniformColorParams(NonUniformColorBalancingParams* parameters) {
		DestroyParams((Params*)parameters);
	}

	internal static unsafe void ReleaseUniformColorParams(UniformColorBalancingParams* parameters) {
		DestroyParams((Params*)parameters);
	}

	/// <summary>
	/// Deep-copies the NITF metadata that other points to into fresh memory owned by target. Target
	/// is cleared to null first, so it stays null when other is empty, when allocation returns
	/// null, or when the copy throws.
	/// </summary>
	internal static unsafe NitfMetadataParamsRef* AssignNitfMetadataParams(NitfMetadataParamsRef* target, NitfMetadataParamsRef* other) {
		NITFImageMetadataParams** targetValue = (NITFImageMetadataParams**)target;
		NITFImageMetadataParams* otherValue = *(NITFImageMetadataParams**)other;
		*targetValue = null;
		if (otherValue != null) {
			// The same byte count passed to AllocateMemory is given to delete on rollback, so the
			// two must change together.
			NITFImageMetadataParams* memory = (NITFImageMetadataParams*)AllocateMemory(704ul);
			NITFImageMetadataParams* copy = null;
			bool constructed = false;
			try {
				if (memory != null) {
					copy = CopyConstructNitfMetadataParams(memory, otherValue);
				}
				constructed = true;
			} finally {
				if (!constructed) {
					delete((void*)memory, 704ul);
				}
			}
			*targetValue = copy;
		}
		return target;
	}

	/// <summary>
	/// Always runs the destructor, but frees the memory only when bit 0 of flags is set. For
	/// example, flags = 1 destroys and frees; flags = 0 only destroys, leaving the block for its
	/// owner. The pointer is returned either way, and after a free it must not be dereferenced.
	/// </summary>
	internal static unsafe void* DisposeCartridge(SIDEngDataCartridge* cartridge, uint flags) {
		DestroyCartridge(cartridge);
		if ((flags & 1u) != 0u) {
			delete((void*)cartridge, 56ul);
		}
		return (void*)cartridge;
	}

	/// <summary>
	/// Collects the TXT lidar sources a job reads from. For a mosaic, only its direct children that
	/// are MTXTLidarSource are kept, and mosaics nested inside it are not searched. Any other
	/// source type yields an empty list, which the setters below turn into a false result.
	/// </summary>
	internal static List<GeoEngineCLR.MTXTLidarSource> GetTxtLidarSources(GeoEngineCLR.MEncodeJob job) {
		List<GeoEngineCLR.MTXTLidarSource> txtSources = new List<GeoEngineCLR.MTXTLidarSource>();
		GeoEngineCLR.MDataSource dataSource = job.DataSource;
		GeoEngineCLR.MMosaicLidarSource mosaic = dataSource as GeoEngineCLR.MMosaicLidarSource;
		if (mosaic != null) {
			foreach (GeoEngineCLR.MLidarSource source in mosaic.Sources) {
				GeoEngineCLR.MTXTLidarSource txtSource = source as GeoEngineCLR.MTXTLidarSource;
				if (txtSource != null) {
					txtSources.Add(txtSource);
				}
			}
		} else {
			GeoEngineCLR.MTXTLidarSource txtSource = dataSource as GeoEngineCLR.MTXTLidarSource;
			if (txtSource != null) {
				txtSources.Add(txtSource);
			}
		}
		return txtSources;
	}

	/// <summary>
	/// Applies v to every TXT source and returns whether any were found. The uint-to-int cast runs
	/// unchecked by default, so 4294967295 becomes -1.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool SetNumHeaderLines(GeoEngineCLR.MEncodeJob j, uint v) {
		List<GeoEngineCLR.MTXTLidarSource> sources = GetTxtLidarSources(j);
		foreach (GeoEngineCLR.MTXTLidarSource source in sources) {
			source.HeaderOffset = (int)v;
		}
		return sources.Count > 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool SetScaleX(GeoEngineCLR.MEncodeJob j, double v) {
		List<GeoEngineCLR.MTXTLidarSource> sources = GetTxtLidarSources(j);
		foreach (GeoEngineCLR.MTXTLidarSource source in sources) {
			// Reinitializes the X channel while keeping its name, data type and bit count, and
			// passes v as the fourth argument. The Y and Z setters follow the same pattern for
			// their channels.
			TelveLix.LidarSDK.ChannelInfo channel = source.FieldInfo.getChannel("X");
			channel.init(channel.getName(), channel.getDataType(), (int)channel.getBits(), v);
		}
		return sources.Count > 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool SetScaleY(GeoEngineCLR.MEncodeJob j, double v) {
		List<GeoEngineCLR.MTXTLidarSource> sources = GetTxtLidarSources(j);
		foreach (GeoEngineCLR.MTXTLidarSource source in sources) {
			TelveLix.LidarSDK.ChannelInfo channel = source.FieldInfo.getChannel("Y");
			channel.init(channel.getName(), channel.getDataType(), (int)channel.getBits(), v);
		}
		return sources.Count > 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool SetScaleZ(GeoEngineCLR.MEncodeJob j, double v) {
		List<GeoEngineCLR.MTXTLidarSource> sources = GetTxtLidarSources(j);
		foreach (GeoEngineCLR.MTXTLidarSource source in sources) {
			TelveLix.LidarSDK.ChannelInfo channel = source.FieldInfo.getChannel("Z");
			channel.init(channel.getName(), channel.getDataType(), (int)channel.getBits(), v);
		}
		return sources.Count > 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool SetForceFullInit(GeoEngineCLR.MEncodeJob j, [MarshalAs(UnmanagedType.U1)] bool v) {
		List<GeoEngineCLR.MTXTLidarSource> sources = GetTxtLidarSources(j);
		foreach (GeoEngineCLR.MTXTLidarSource source in sources) {
			source.ForceFullInit = v;
		}
		return sources.Count > 0;
	}

	/// <summary>
	/// Returns false only when the job's sink is not an MMG4LidarSink, or is null. In that case
	/// nothing is written.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool SetBlockSize(GeoEngineCLR.MEncodeJob j, uint v) {
		GeoEngineCLR.MMG4LidarSink sink = j.DataSink as GeoEngineCLR.MMG4LidarSink;
		if (sink == null) {
			return false;
		}
		sink.BlockSize = (int)v;
		return true;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool SetRemoveCustomVLRs(GeoEngineCLR.MEncodeJob j, [MarshalAs(UnmanagedType.U1)] bool v) {
		GeoEngineCLR.MMG4LidarSink sink = j.DataSink as GeoEngineCLR.MMG4LidarSink;
		if (sink == null) {
			return false;
		}
		sink.RemoveCustomVLRs = v;
		return true;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool SetSplitGPSTime(GeoEngineCLR.MEncodeJob j, [MarshalAs(UnmanagedType.U1)] bool v) {
		GeoEngineCLR.MMG4LidarSink sink = j.DataSink as GeoEngineCLR.MMG4LidarSink;
		if (sink == null) {
			return false;
		}
		sink.SplitGPSTime = v;
		return true;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool SetOutputFileName(GeoEngineCLR.MEncodeJob j, string v) {
		j.OutputFileName = v;
		return true;
	}

	/// <summary>
	/// Rebuilds the output path only when the current directory string differs from v. The
	/// comparison is ordinal and exact, so "C:\out" and "C:\out\" count as different. For example,
	/// OutputFileName "C:\out\a.laz" with v = "D:\new" becomes "D:\new\a.laz".
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool SetOutputFileDir(GeoEngineCLR.MEncodeJob j, string v) {
		if (!Path.GetDirectoryName(j.OutputFileName).Equals(v)) {
			// Any exception from combining or assigning the new path is swallowed. The old name
			// then stays in place, and the method still returns true.
			try {
				SetOutputFileName(j, Path.Combine(v, Path.GetFileName(j.OutputFileName)));
			} catch (Exception) {
			}
		}
		return true;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool SetGeoUnits(GeoEngineCLR.MEncodeJob j, string v) {
		return true;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool HasDuplicateChannelNames(TelveLix.LidarSDK.PointInfo info) {
		List<string> names = new List<string>((int)info.getNumChannels());
		for (uint i = 0u; i < info.getNumChannels(); i++) {
			string name = info.getChannel(i).getName();
			if (!name.Equals("@Skip")) {
				names.Add(name);
			}
		}
		return names.Count != names.Distinct().Count();
	}

	internal static unsafe void NoOpIteratorBase(std._Iterator_base0* iterator, void* container) {
	}

	/// <summary>
	/// Returns false for any source, including null, without reading it; the four flag checks that
	/// follow behave the same way.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsDataSourceFlagOneFalse(DataSource* source) {
		return false;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsDataSourceFlagTwoFalse(DataSource* source) {
		return false;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsDataSourceFlagThreeFalse(DataSource* source) {
		return false;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsDataSourceFlagFourFalse(DataSource* source) {
		return false;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsDataSourceFlagFiveFalse(DataSource* source) {
		return false;
	}

	/// <summary>
	/// Accepts every source and sink pair without inspecting either pointer.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool CanPairDataSourceWithSink(DataSource* source, DataSink* sink) {
		return true;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsLidarSourceSupported(LidarSource* source) {
		return true;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsMosaicLidarSourceSupported(MosaicLidarSource* source) {
		return true;
	}

	internal static unsafe Params* ReturnFirstParams(Params* target, Params* other) {
		return target;
	}

	/// <summary>
	/// Builds a managed PointInfo around the native address; the native storage must outlive dst.
	/// </summary>
	internal static unsafe void WrapPointInfo(PointInfoStorage* src, ref TelveLix.LidarSDK.PointInfo dst) {
		IntPtr handle = (IntPtr)(void*)src;
		dst = new TelveLix.LidarSDK.PointInfo(handle, false);
	}

	/// <summary>
	/// Reads the native pointer behind the managed wrapper and assigns it into dst. A wrapper with
	/// no native object passes null instead. The result is always true.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool AssignPointInfoPointer(TelveLix.LidarSDK.PointInfo src, PointInfoStorage* dst) {
		PointInfo* native = (PointInfo*)(void*)TelveLix.LidarSDK.PointInfo.getCPtr(src).Handle;
		if (native != null) {
			AssignNativePointInfo((PointInfo*)dst, native);
		} else {
			AssignNativePointInfo((PointInfo*)dst, null);
		}
		return true;
	}

	internal static unsafe void ReleasePointInfo(PointInfoStorage* info) {
		DestroyPointInfo((PointInfo*)info);
	}

	/// <summary>
	/// Allocates a block, copy-constructs source into it with the same rollback on a throw, and
	/// then retains the clone before returning it. A null allocation leaves clone null, and that
	/// null is what gets retained and returned.
	/// </summary>
	internal static unsafe GeoEngineCLR.MosaicLidarSourceEx* CloneMosaicLidarSourceEx(GeoEngineCLR.MosaicLidarSourceEx* source) {
		GeoEngineCLR.MosaicLidarSourceEx* memory = (GeoEngineCLR.MosaicLidarSourceEx*)AllocateMemory(120ul);
		GeoEngineCLR.MosaicLidarSourceEx* clone = null;
		bool constructed = false;
		try {
			if (memory != null) {
				clone = CopyConstructMosaicLidarSourceEx(memory, source);
			}
			constructed = true;
		} finally {
			if (!constructed) {
				delete((void*)memory, 120ul);
			}
		}
		RetainMosaicLidarSourceEx(clone);
		return clone;
	}

	internal static unsafe LidarSource* CopyLidarSourceBase(LidarSource* target, LidarSource* other) {
		CopyDataSourceFields((DataSource*)target, (DataSource*)other);
		return target;
	}

	/// <summary>
	/// The root's first pointer-sized field holds an IntPtr produced by GCHandle.ToIntPtr. If that
	/// value is zero, for example after FreeCollectionHandle, FromIntPtr throws
	/// InvalidOperationException.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe ObservableCollection<GeoEngineCLR.MLidarSource> GetObservableCollectionFromHandle(LidarSourceCollectionRoot* root) {
		GCHandle handle = GCHandle.FromIntPtr(*(IntPtr*)root);
		return (ObservableCollection<GeoEngineCLR.MLidarSource>)handle.Target;
	}

	[SecuritySafeCritical]
	internal static unsafe ObservableCollection<GeoEngineCLR.MLidarSource> GetObservableCollectionFromHandleAlias(LidarSourceCollectionRoot* root) {
		GCHandle handle = GCHandle.FromIntPtr(*(IntPtr*)root);
		return (ObservableCollection<GeoEngineCLR.MLidarSource>)handle.Target;
	}

	/// <summary>
	/// Retargets the existing handle in place, so no new handle is allocated and the root's stored
	/// IntPtr does not change.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe LidarSourceCollectionRoot* SetObservableCollectionHandle(LidarSourceCollectionRoot* root, ObservableCollection<GeoEngineCLR.MLidarSource> collection) {
		GCHandle handle = GCHandle.FromIntPtr(*(IntPtr*)root);
		handle.Target = collection;
		return root;
	}

	/// <summary>
	/// Frees the handle and zeroes the slot, so a later Get or Set on this root throws instead of
	/// reaching a freed handle. Each root must be freed only once.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void FreeCollectionHandle(LidarSourceCollectionRoot* root) {
		GCHandle handle = GCHandle.FromIntPtr(*(IntPtr*)root);
		handle.Free();
		*(IntPtr*)root = IntPtr.Zero;
	}

	/// <summary>
	/// Allocates a second, independent handle to the same collection rather than sharing the
	/// source's handle. Each root therefore owns its own handle and must free it separately.
	/// </summary>
	internal static unsafe LidarSourceCollectionRoot* CopyCollectionHandle(LidarSourceCollectionRoot* target, LidarSourceCollectionRoot* source) {
		GCHandle sourceHandle = GCHandle.FromIntPtr(*(IntPtr*)source);
		*(IntPtr*)target = GCHandle.ToIntPtr(GCHandle.Alloc(sourceHandle.Target));
		return target;
	}

	/// <summary>
	/// Overwrites the slot without freeing what was there, so root should be uninitialized or
	/// already freed.
	/// </summary>
	internal static unsafe LidarSourceCollectionRoot* AllocateCollectionHandle(LidarSourceCollectionRoot* root, ObservableCollection<GeoEngineCLR.MLidarSource> collection) {
		*(IntPtr*)root = GCHandle.ToIntPtr(GCHandle.Alloc(collection));
		return root;
	}

	/// <summary>
	/// An iterator's first field is the current element pointer, so two iterators are equal exactly
	/// when those addresses match.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsIteratorNotEqual(std.LidarSourceConstIterator* iterator, std.LidarSourceConstIterator* _Right) {
		return *(LidarSourceHandle**)iterator != *(LidarSourceHandle**)_Right;
	}

	/// <summary>
	/// Increments by one whole LidarSourceHandle element, not by one byte.
	/// </summary>
	internal static unsafe std.LidarSourceIterator* AdvanceIteratorRr(std.LidarSourceIterator* iterator) {
		(*(LidarSourceHandle**)iterator)++;
		return iterator;
	}

	internal static unsafe LidarSourceHandle* DereferenceIteratorRr(std.LidarSourceIterator* iterator) {
		return *(LidarSourceHandle**)iterator;
	}

	/// <summary>
	/// Returns the address of element _Pos from the vector's first field, which is its start
	/// pointer. No bounds check is made, so _Pos must be below the element count.
	/// </summary>
	internal static unsafe LidarSourceHandle* OffsetNbPointer(std.LidarSourceVector* vector, ulong _Pos) {
		return *(LidarSourceHandle**)vector + _Pos;
	}

	internal static unsafe std.LidarSourceIterator* CopyNbToRr(std.LidarSourceVector* vector, std.LidarSourceIterator* result) {
		*(LidarSourceHandle**)result = *(LidarSourceHandle**)vector;
		return result;
	}

	internal static unsafe void ReleaseNb(std.LidarSourceVector* vector) {
		TidyLidarSourceVector(vector);
	}

	internal static unsafe LidarSource* DereferenceObPointer(LidarSourceHandle* handle) {
		return *(LidarSource**)handle;
	}

	internal static unsafe PointInfoStorage* ReleasePointInfoAlias(PointInfoStorage* info) {
		DestructPointInfo((PointInfo*)info);
		return info;
	}

	internal static unsafe PointSource** ReinterpretRsAsPointSource(PointSourceRef* reference) {
		return (PointSource**)reference;
	}

	/// <summary>
	/// Retains the source object before storing it, so both references hold their own count. The
	/// target's old pointer is overwritten without a release, so target is expected to be empty.
	/// </summary>
	internal static unsafe PointSourceRef* AssignPointSourceHandle(PointSourceRef* target, PointSourceRef* source) {
		PointSource* pointSource = *(PointSource**)source;
		if (pointSource != null) {
			RetainObject((TelveLix.Object*)pointSource);
		}
		*(PointSource**)target = pointSource;
		return target;
	}

	/// <summary>
	/// Releases and nulls the pointer; a second call finds null and does nothing.
	/// </summary>
	internal static unsafe void ReleasePointSourceHandle(PointSourceRef* reference) {
		PointSource* pointSource = *(PointSource**)reference;
		if (pointSource != null) {
			ReleaseObject((TelveLix.Object*)pointSource);
			*(PointSource**)reference = null;
		}
	}

	/// <summary>
	/// Skips all work when both already point at the same object; releasing first could otherwise
	/// drop its last count. Otherwise the old object is released and the new one retained. For
	/// example, target A and source B leaves A released once, B retained once and target pointing
	/// at B.
	/// </summary>
	internal static unsafe CrsRef* AssignCrsHandle(CrsRef* target, CrsRef* source) {
		CRS* current = *(CRS**)target;
		if (current != *(CRS**)source) {
			if (current != null) {
				ReleaseObject((TelveLix.Object*)current);
				*(CRS**)target = null;
			}
			CRS* crs = *(CRS**)source;
			if (crs != null) {
				RetainObject((TelveLix.Object*)crs);
			}
			*(CRS**)target = crs;
		}
		return target;
	}

	/// <summary>
	/// Intended for a target that holds no object yet: it retains and stores without releasing
	/// anything first.
	/// </summary>
	internal static unsafe CrsRef* CopyCrsHandle(CrsRef* target, CrsRef* source) {
		CRS* crs = *(CRS**)source;
		if (crs != null) {
			RetainObject((TelveLix.Object*)crs);
		}
		*(CRS**)target = crs;
		return target;
	}

	internal static unsafe void ReleaseCrsHandle(CrsRef* reference) {
		CRS* crs = *(CRS**)reference;
		if (crs != null) {
			ReleaseObject((TelveLix.Object*)crs);
			*(CRS**)reference = null;
		}
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsIteratorEqual(std.LidarSourceConstIterator* iterator, std.LidarSourceConstIterator* _Right) {
		return *(LidarSourceHandle**)iterator == *(LidarSourceHandle**)_Right;
	}

	internal static unsafe std.LidarSourceConstIterator* AdvanceIteratorRq(std.LidarSourceConstIterator* iterator) {
		(*(LidarSourceHandle**)iterator)++;
		return iterator;
	}

	internal static unsafe LidarSourceHandle* DereferenceIteratorRq(std.LidarSourceConstIterator* iterator) {
		return *(LidarSourceHandle**)iterator;
	}

	internal static unsafe std.LidarSourceIterator* InitializeIteratorRr(std.LidarSourceIterator* iterator, LidarSourceHandle* _Parg, std._Container_base0* _Pvector) {
		*(LidarSourceHandle**)iterator = _Parg;
		return iterator;
	}

	internal static unsafe std.LidarSourceAllocator* ReturnSecondOc(std.LidarSourceAllocator* _Ans, std.LidarSourceAllocator* _Right, std._Nil nil) {
		return _Right;
	}

	internal static unsafe LidarSourceHandle** ReinterpretOaAsObPointer(std.LidarSourceVectorData* data) {
		return (LidarSourceHandle**)data;
	}

	internal static unsafe LidarSourceHandle** ReinterpretOaAsObPointerAlias(std.LidarSourceVectorData* data) {
		return (LidarSourceHandle**)data;
	}

	internal static unsafe std.LidarSourceVectorValue* ReinterpretOaAsOw(std.LidarSourceVectorData* data) {
		return (std.LidarSourceVectorValue*)data;
	}

	internal static unsafe std.LidarSourceAllocator* ReinterpretOaAsOc(std.LidarSourceVectorData* data) {
		return (std.LidarSourceAllocator*)data;
	}

	internal static unsafe void NoOpOaOc(std.LidarSourceVectorData* data, std.LidarSourceAllocator* _Al) {
	}

	internal static unsafe std.LidarSourceVectorValue* ReinterpretOvAsOw(std.LidarSourceVectorPair* pair) {
		return (std.LidarSourceVectorValue*)pair;
	}

	internal static unsafe std.LidarSourceAllocator* ReinterpretOvAsOc(std.LidarSourceVectorPair* pair) {
		return (std.LidarSourceAllocator*)pair;
	}

	internal static unsafe void NoOpRqPair(std.LidarSourceConstIterator* iterator, std.LidarSourceConstIterator* other) {
	}

	internal static unsafe std.LidarSourceConstIterator* InitializeIteratorRq(std.LidarSourceConstIterator* iterator, LidarSourceHandle* _Parg, std._Container_base0* _Pvector) {
		*(LidarSourceHandle**)iterator = _Parg;
		return iterator;
	}

	internal static unsafe std.LidarSourceHandleAllocator* ReturnFirstPe(std.LidarSourceHandleAllocator* _Ans, std.LidarSourceHandleAllocator* _Al) {
		return _Ans;
	}

	/// <summary>
	/// Frees with the same 8-byte element size that AllocateObArray and AllocateObPointerArray use,
	/// so both sides of each allocate and free pair must agree on it.
	/// </summary>
	internal static unsafe void FreeObArray(std.LidarSourceAllocator* _Al, LidarSourceHandle* _Ptr, ulong _Count) {
		FreeBlocks((void*)_Ptr, _Count, 8ul);
	}

	internal static unsafe LidarSourceHandle* AllocateObArray(std.LidarSourceAllocator* _Al, ulong _Count) {
		return (LidarSourceHandle*)AllocateBlocks(_Count, 8ul, true);
	}

	internal static unsafe std.LidarSourceVectorValue* ReinterpretOaAsOwAlias(std.LidarSourceVectorData* data) {
		return (std.LidarSourceVectorValue*)data;
	}

	internal static unsafe std.LidarSourceAllocator* ReinterpretOaAsOcAlias(std.LidarSourceVectorData* data) {
		return (std.LidarSourceAllocator*)data;
	}

	internal static unsafe void NoOpOa(std.LidarSourceVectorData* data) {
	}

	/// <summary>
	/// Reports a fixed element limit for the handle vector, separate from the limit used for string
	/// elements above.
	/// </summary>
	internal static unsafe ulong MaxSizeForNb(std.LidarSourceVector* vector) {
		return 2305843009213693951ul;
	}

	internal static unsafe std.LidarSourceVectorValue* ReinterpretOvAsOwAlias(std.LidarSourceVectorPair* pair) {
		return (std.LidarSourceVectorValue*)pair;
	}

	internal static unsafe std.LidarSourceAllocator* ReinterpretOvAsOcAlias(std.LidarSourceVectorPair* pair) {
		return (std.LidarSourceAllocator*)pair;
	}

	internal static unsafe ulong MaxSizeForOc(std.LidarSourceAllocator* _Al, std._Nil nil) {
		return 2305843009213693951ul;
	}

	internal static unsafe LidarSourceHandle* AllocateObPointerArray(std.LidarSourceHandleAllocator* _Al, ulong _Count) {
		return (LidarSourceHandle*)AllocateBlocks(_Count, 8ul, true);
	}

	internal static unsafe void FreeObPointerArray(std.LidarSourceHandleAllocator* _Al, LidarSourceHandle* _Ptr, ulong _Count) {
		FreeBlocks((void*)_Ptr, _Count, 8ul);
	}

	internal static unsafe std.LidarSourceHandleAllocator* ReturnFirstPeAlias(std.LidarSourceHandleAllocator* _Ans, std.LidarSourceHandleAllocator* _Right) {
		return _Ans;
	}

	internal static unsafe ulong MaxSizeForPeAlias(std.LidarSourceHandleAllocator* _Al) {
		return 2305843009213693951ul;
	}

	internal static unsafe ulong MaxSizePe(std.LidarSourceHandleAllocator* _Al) {
		return 2305843009213693951ul;
	}

	/// <summary>
	/// Two non-null sources are compared by their native implementations through
	/// NativeLidarSourcesEqual. Otherwise they are equal only when both are null, so exactly one
	/// null gives false.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool AreLidarSourcesEqual(GeoEngineCLR.MLidarSource first, GeoEngineCLR.MLidarSource second) {
		if (!ReferenceEquals(first, null) && !ReferenceEquals(second, null)) {
			return NativeLidarSourcesEqual(first.getImp(), second.getImp());
		}
		return ReferenceEquals(first, null) && ReferenceEquals(second, null);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool AreLidarSinksEqual(GeoEngineCLR.MLidarSink first, GeoEngineCLR.MLidarSink second) {
		if (!ReferenceEquals(first, null) && !ReferenceEquals(second, null)) {
			return NativeLidarSinksEqual(first.getImp(), second.getImp());
		}
		return ReferenceEquals(first, null) && ReferenceEquals(second, null);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool AreSingleLidarSourcesEqual(GeoEngineCLR.MSingleLidarSource first, GeoEngineCLR.MSingleLidarSource second) {
		if (!ReferenceEquals(first, null) && !ReferenceEquals(second, null)) {
			return NativeSingleLidarSourcesEqual(first.getImp(), second.getImp());
		}
		return ReferenceEquals(first, null) && ReferenceEquals(second, null);
	}

	/// <summary>
	/// Ignores obj and converts only the file spec into dst.
	/// </summary>
	internal static unsafe void ReadFileSpecToString(SingleLidarSource* obj, LTFileSpec* src, ref string dst) {
		ConvertFileSpecToString(src, ref dst);
	}

}
