/*
 * Provides static helpers that let managed wrapper classes work with native objects through raw
 * pointers: byte and character moves, string and allocator plumbing, pointer reinterpretation,
 * job-state handles and property accessors. Most string, vector and allocator helpers do one of
 * three things. They reinterpret one pointer type as another at the same address, return their
 * argument, or forward to shared routines such as AllocateBytes, DeallocateBytes, memmove and
 * AssignNativeStringRange. Property getters turn a native field into a managed value or wrapper,
 * mapping null native pointers to null, or to an empty string for file specs. Pointer setters
 * write only when the value changes and report whether they wrote. Running job state reaches
 * native code as a GCHandle kept in an 8-byte slot, which must be allocated, then read, then
 * freed.
 */
using System;
using System.Runtime.InteropServices;

internal partial class Module1
{
	internal static double abs(double _Xx)
	{
		return Math.Abs(_Xx);
	}

	internal static unsafe void DestroyExceptionPtr(std.exception_ptr* pointer)
	{
		// Forwards to the shared exception-pointer destroy routine; the pointer argument itself is
		// not cleared here.
		__ExceptionPtrDestroy(pointer);
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal static unsafe std.exception_ptr* AssignExceptionPtr(std.exception_ptr* target, std.exception_ptr* _Rhs)
	{
		// Copies _Rhs into target through the shared copy routine, then returns target so
		// assignments can be chained.
		__ExceptionPtrCopy(target, _Rhs);
		return target;
	}

	internal static unsafe void* PlacementNew(ulong _Size, void* _Where)
	{
		// No storage is allocated and _Size is ignored; the caller must pass an address that
		// already has room for whatever is built there.
		return _Where;
	}

	internal static unsafe sbyte* MoveBytes(sbyte* _First1, sbyte* _First2, ulong _Count)
	{
		// memmove copes with overlapping source and destination ranges, and _Count is passed
		// straight through as its byte count.
		return (sbyte*)memmove(_First1, _First2, _Count);
	}

	internal static unsafe void CopyByte(sbyte* _Left, sbyte* _Right)
	{
		*_Left = *_Right;
	}

	internal static unsafe void DestroyContainerBase(std._Container_base0* container)
	{
	}

	/// <summary>
	/// Zeroes the first 8 bytes of container and never reads other, so the result is an empty base
	/// whatever other held; container is returned for chaining.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	internal static unsafe std._Container_base12* ResetContainerBase(std._Container_base12* container, std._Container_base12* other)
	{
		*(long*)container = 0L;
		return container;
	}

	internal static unsafe void CopyIteratorBase(std._Iterator_base12* iterator, std._Container_base12* _Parent)
	{
		// A null parent leaves the iterator untouched; otherwise the parent's first 8 bytes are
		// copied into the iterator's first 8 bytes.
		if (_Parent != null)
		{
			*(long*)iterator = *(long*)_Parent;
		}
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal static unsafe std.ContainerProxy* AssignCm(std.ContainerProxy* target, std.ContainerProxy* other)
	{
		// Returns target without reading other, so no state moves between the two proxies.
		return target;
	}

	internal static unsafe void ConvertFileSpecToString(TelveLix.LTFileSpec* src, ref String dst)
	{
		// A null file spec becomes String.Empty rather than null, unlike the CRS and wrapper
		// getters further down, which yield null.
		if (IsFileSpecNull(src))
		{
			dst = String.Empty;
		}
		else
		{
			dst = new String(GetFileSpecName(src));
		}
	}

	internal static unsafe void ConvertCrsToWrapper(TelveLix.CRS* src, ref GeoEngineCLR.CoordinateReferenceSystem dst)
	{
		// A null native CRS maps to a null wrapper; otherwise a new wrapper is built on every
		// call, so two calls on the same pointer give two distinct managed objects.
		if (src != null)
		{
			dst = new GeoEngineCLR.CoordinateReferenceSystem(src);
		}
		else
		{
			dst = null;
		}
	}

	internal static unsafe void ClearNativeString(std.NativeString* text)
	{
		// Emptying is done by truncating to length 0 through the same routine that shortens
		// strings.
		TruncateNativeString(text, 0UL);
	}

	internal static unsafe std.NativeString* AssignNativeString(std.NativeString* text, std.NativeString* _Right)
	{
		// Self-assignment is skipped, so assigning a string to itself neither copies nor touches
		// it.
		if (text != _Right)
		{
			// Requests all of _Right from offset 0, using ulong.MaxValue as the count.
			AssignNativeStringRange(text, _Right, 0UL, 18446744073709551615UL);
		}
		return text;
	}

	internal static unsafe void DestroyEp(std.NativeStringBase* text)
	{
	}

	internal static unsafe void DestroyEt(std.NativeStringIterator* iterator)
	{
	}

	internal static unsafe void DestroyEx(std.NativeStringView* view)
	{
	}

	internal static unsafe void DestroyExBxty(std.NativeStringView._Bxty* buffer)
	{
	}

	internal static unsafe std.NativeStringAllocator* AssignFeNil(std.NativeStringAllocator* target, std.NativeStringAllocator* source, std._Nil nil)
	{
		// Returns source, not target; target is neither read nor written.
		return source;
	}

	internal static unsafe std.NativeStringAllocator* EpToFe(std.NativeStringBase* text)
	{
		// Reinterprets the address with no offset, so the allocator view and the string base share
		// one starting address; the View variants forward to these casts.
		return (std.NativeStringAllocator*)text;
	}

	internal static unsafe std.NativeStringAllocator* EpToFeView(std.NativeStringBase* text) => EpToFe(text);

	internal static unsafe void AllocateEp(std.NativeStringBase* text, std.NativeStringAllocator* _Al)
	{
	}

	internal static unsafe void CopyAssignNativeString(std.NativeString* text, std.NativeString* _Right)
	{
		// Unlike AssignNativeString, no self-assignment check is made before the copy.
		AssignNativeStringRange(text, _Right, 0UL, 18446744073709551615UL);
	}

	internal static unsafe sbyte* AllocateFgBytes(std.NativeWideStringBase* allocator, ulong _Count)
	{
		// Passes 1 as the element size, so _Count counts one-byte elements; the allocator argument
		// is not used.
		return (sbyte*)AllocateBytes(_Count, 1UL, true);
	}

	internal static unsafe void DeallocateFgBytes(std.NativeWideStringBase* allocator, sbyte* _Ptr, ulong _Count)
	{
		// Uses element size 1, the same size AllocateFgBytes and AllocateFeBytes pass when
		// allocating.
		DeallocateBytes(_Ptr, _Count, 1UL);
	}

	internal static unsafe std.NativeStringAllocator* EtToFe(std.NativeStringIterator* iterator)
	{
		return (std.NativeStringAllocator*)iterator;
	}

	internal static unsafe std.NativeStringAllocator* EtToFeView(std.NativeStringIterator* iterator) => EtToFe(iterator);

	internal static unsafe std.NativeWideStringBase* AssignFg(std.NativeWideStringBase* target, std.NativeWideStringBase* _Al)
	{
		return target;
	}

	internal static unsafe void DeallocateFeBytes(std.NativeStringAllocator* allocator, sbyte* _Ptr, ulong _Count)
	{
		DeallocateBytes(_Ptr, _Count, 1UL);
	}

	internal static unsafe std.NativeStringView* EpToEx(std.NativeStringBase* text)
	{
		return (std.NativeStringView*)text;
	}

	internal static unsafe std.NativeStringView* EpToExView(std.NativeStringBase* text) => EpToEx(text);

	internal static unsafe void ReleaseEp(std.NativeStringBase* text)
	{
	}

	internal static unsafe std.NativeStringView* EtToEx(std.NativeStringIterator* iterator)
	{
		return (std.NativeStringView*)iterator;
	}

	internal static unsafe std.NativeStringView* EtToExView(std.NativeStringIterator* iterator) => EtToEx(iterator);

	[System.Runtime.CompilerServices.SpecialName]
	internal static unsafe std.NativeWideStringBase* AssignFgPointer(std.NativeWideStringBase* target, std.NativeWideStringBase* other)
	{
		return target;
	}

	internal static unsafe sbyte* AllocateFeBytes(std.NativeStringAllocator* allocator, ulong _Count)
	{
		return (sbyte*)AllocateBytes(_Count, 1UL, true);
	}

	internal static unsafe ulong NativeStringMaxSize(std.NativeString* text)
	{
		// Reports ulong.MaxValue minus 1 for strings, one below the ulong.MaxValue that FeMaxSize
		// and the Fg variants report for allocators.
		return 18446744073709551614UL;
	}

	internal static unsafe ulong FeMaxSize(std.NativeStringAllocator* allocator, std._Nil nil)
	{
		return 18446744073709551615UL;
	}

	internal static unsafe ulong FgMaxSize(std.NativeWideStringBase* _Al)
	{
		return 18446744073709551615UL;
	}

	internal static unsafe ulong FgMaxSizeView(std.NativeWideStringBase* allocator)
	{
		return 18446744073709551615UL;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool NativeStringNotEqual(std.NativeString* _Left, std.NativeString* _Right)
	{
		// Negates NativeStringsMatch, so it is true exactly when NativeStringEqual is false for
		// the same pair.
		return (!NativeStringsMatch(_Left, _Right) != false);
	}

	internal static unsafe std.NativeString* NativeStringIdentity(std.NativeString* _Val)
	{
		return _Val;
	}

	internal static unsafe std.NativeStringAllocator* FeIdentity(std.NativeStringAllocator* _Arg)
	{
		return _Arg;
	}

	internal static unsafe sbyte* BytePointerIdentity(sbyte* _Ptr)
	{
		return _Ptr;
	}

	internal static unsafe std.NativeStringAllocator* FeAssignFg(std.NativeStringAllocator* target, std.NativeWideStringBase* _Right)
	{
		return target;
	}

	internal static unsafe void SwapFe(std.NativeStringAllocator* _Left, std.NativeStringAllocator* _Right)
	{
	}

	internal static unsafe sbyte** BytePointerPointerIdentity(sbyte** _Val)
	{
		return _Val;
	}

	internal static unsafe void ReleaseFeBytePointer(std.NativeStringAllocator* allocator, sbyte** _Ptr)
	{
	}

	internal static unsafe ulong* MaxULongPointer(ulong* _Left, ulong* _Right)
	{
		ulong* result;
		// Compares the 8 bytes behind each pointer as unsigned values and returns the pointer to
		// the smaller one, or _Left on a tie: for *_Left = 5 and *_Right = 3 the result is _Right,
		// and for 4 and 4 it is _Left.
		if ((ulong)(*(long*)_Right) >= (ulong)(*(long*)_Left))
		{
			result = _Left;
		}
		else
		{
			result = _Right;
		}
		return result;
	}

	internal static unsafe void AssignFeBytePointer(std.NativeStringAllocator* allocator, sbyte** _Ptr, sbyte** source)
	{
		// A null destination slot is skipped; otherwise the pointer stored at source is copied
		// into _Ptr, so source must be readable whenever _Ptr is non-null.
		if (_Ptr != null)
		{
			*(long*)_Ptr = *(long*)source;
		}
	}

	internal static unsafe std.NativeStringAllocator* FeSelf(std.NativeStringAllocator* allocator)
	{
		return allocator;
	}

	internal static unsafe std.NativeWideStringBase* FgSelf(std.NativeWideStringBase* allocator)
	{
		return allocator;
	}

	internal static unsafe std.NativeStringView._Bxty* ExBxtySelf(std.NativeStringView._Bxty* buffer)
	{
		return buffer;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool NativeStringEqual(std.NativeString* _Left, std.NativeString* _Right)
	{
		return NativeStringsMatch(_Left, _Right);
	}

	internal static unsafe std.NativeStringAllocator* FeArgIdentity(std.NativeStringAllocator* _Arg)
	{
		return _Arg;
	}

	internal static unsafe std.NativeWideStringBase* FgArgIdentity(std.NativeWideStringBase* _Arg)
	{
		return _Arg;
	}

	internal static unsafe void SwapFeWithTag(std.NativeStringAllocator* left, std.NativeStringAllocator* right, std.PropagateTag tag)
	{
	}

	internal static unsafe void ReleaseFgBytePointer(std.NativeWideStringBase* _Al, sbyte** _Ptr)
	{
	}

	internal static unsafe sbyte** BytePointerPointerArg(sbyte** _Arg)
	{
		return _Arg;
	}

	internal static unsafe void AssignFgBytePointer(std.NativeWideStringBase* _Al, sbyte** _Ptr, sbyte** source)
	{
		if (_Ptr != null)
		{
			*(long*)_Ptr = *(long*)source;
		}
	}

	internal static unsafe std.NativeStringAllocator* FeAssignFeSelf(std.NativeStringAllocator* target, std.NativeStringAllocator* _Right)
	{
		return target;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal static unsafe std.NativeWideStringAllocator* AssignFv(std.NativeWideStringAllocator* target, std.NativeWideStringAllocator* other)
	{
		return target;
	}

	internal static unsafe void ReleaseFgPointer(std.NativeWideStringBase* allocator, sbyte** _Ptr)
	{
	}

	internal static unsafe void AssignFgPointerPair(std.NativeWideStringBase* allocator, sbyte** _Ptr, sbyte** source)
	{
		if (_Ptr != null)
		{
			*(long*)_Ptr = *(long*)source;
		}
	}

	internal static unsafe char* wmemmove(char* _S1, char* _S2, ulong _N)
	{
		// memmove counts bytes, so the character count is doubled for 2-byte chars: 5 characters
		// move 10 bytes, with overlap handled.
		return (char*)memmove(_S1, _S2, _N * 2UL);
	}

	internal static unsafe void delete(void* pointer, void* place)
	{
	}

	internal static unsafe char* MoveChars(char* _First1, char* _First2, ulong _Count)
	{
		// Same byte doubling as wmemmove; 3 characters move 6 bytes.
		return (char*)memmove(_First1, _First2, _Count * 2UL);
	}

	/// <summary>
	/// Copies one 16-bit unit through ushort pointers.
	/// </summary>
	internal static unsafe void CopyChar(char* _Left, char* _Right)
	{
		*(ushort*)_Left = *(ushort*)_Right;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool ByteEquals(sbyte* _Left, sbyte* _Right)
	{
		return (*_Left == *_Right != false);
	}

	internal static unsafe sbyte MetaToSByte(int* _Meta)
	{
		// Keeps only the low 8 bits of the int: 321 (0x141) becomes 65 (0x41), and 255 becomes -1
		// as an sbyte.
		return (sbyte)(*_Meta);
	}

	internal static unsafe int ByteToInt(sbyte* _Ch)
	{
		// Goes through byte so negative sbytes map into 128..255 instead of sign-extending: -1
		// gives 255, which keeps results apart from the -1 that EndOfFileValue returns.
		return (byte)(*_Ch);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IntEquals(int* _Left, int* _Right)
	{
		return (*_Left == *_Right != false);
	}

	internal static unsafe int MetaToIntOrZero(int* _Meta)
	{
		int meta = *_Meta;
		int result;
		// Maps -1, the value EndOfFileValue returns, to 0 and passes every other value through
		// unchanged; 65 stays 65.
		if (meta == -1)
		{
			result = 0;
		}
		else
		{
			result = meta;
		}
		return result;
	}

	internal static unsafe int EndOfFileValue()
	{
		return -1;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal static unsafe std.SharedStateBase* AssignMd(std.SharedStateBase* target, std.SharedStateBase* other)
	{
		return target;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal static unsafe TelveLix.PasswordStringAllocator* AssignPasswordStringAllocator(TelveLix.PasswordStringAllocator* target, TelveLix.PasswordStringAllocator* other)
	{
		return target;
	}

	internal static unsafe string PointerToString(sbyte* src)
	{
		// Three outcomes: a null pointer gives null, a first byte of 0 gives String.Empty, and
		// anything else is read as a nul-terminated byte string by the string(sbyte*) constructor.
		if (src == null)
		{
			return null;
		}
		if (*src == 0)
		{
			return String.Empty;
		}
		return new string(src);
	}

	internal static unsafe void ReleaseJobStatusDelegate(GeoEngineCLR.InProcessJobStatusDelegate* statusDelegate, g.TransactionId* transID)
	{
	}

	internal static unsafe void ReleaseJobStatusHandler(TelveLix.JobStatus.Delegate* handler)
	{
	}

	internal static unsafe void InitializeMutex()
	{
		// CreateMutexW is called with null security attributes, not initially owned and with no
		// name, so each call makes a new unnamed mutex; calling again overwrites JobMutex with the
		// new handle.
		JobMutex = CreateMutexW(0L, 0, 0L);
	}

	[System.Security.SecuritySafeCritical]
	internal static unsafe GeoEngineCLR.RunningJobState GetRunningJobState(RunningJobHandle* handle)
	{
		// Reads the slot written by AllocateRunningJobHandle back into a GCHandle; a slot zeroed
		// by FreeRunningJobHandle makes this conversion throw, and a target of another type makes
		// the cast throw.
		System.IntPtr intPtr = new System.IntPtr(*(long*)handle);
		System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)intPtr;
		return (GeoEngineCLR.RunningJobState)gCHandle.Target;
	}

	[System.Diagnostics.DebuggerStepThrough]
	[System.Security.SecurityCritical]
	internal static unsafe void FreeRunningJobHandle(RunningJobHandle* handle)
	{
		System.IntPtr intPtr = new System.IntPtr(*(long*)handle);
		System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)intPtr;
		// Freeing lets the state object be collected; the slot is then zeroed so a later read or
		// free cannot reuse the freed handle value.
		gCHandle.Free();
		*(long*)handle = 0L;
	}

	internal static unsafe RunningJobHandle* AllocateRunningJobHandle(RunningJobHandle* handle, GeoEngineCLR.RunningJobState t)
	{
		// A normal GCHandle keeps t reachable until FreeRunningJobHandle frees it; each call makes
		// a new handle, and whatever value was in the slot is overwritten without being freed.
		IntPtr intPtr = (IntPtr)GCHandle.Alloc(t);
		*(long*)handle = (long)intPtr.ToPointer();
		return handle;
	}

	internal static unsafe sbyte* DetachPointer(msclr.interop.details.CharBuffer* buffer)
	{
		// Hands ownership to the caller: the stored pointer is returned and the slot zeroed, so a
		// ReleasePointer on this buffer afterwards passes 0 to FreeCharBuffer.
		long result = *(long*)buffer;
		*(long*)buffer = 0L;
		return (sbyte*)result;
	}

	internal static unsafe sbyte* GetPointer(msclr.interop.details.CharBuffer* buffer)
	{
		// Reads the pointer without detaching it, so the buffer still holds it.
		return (sbyte*)(*(long*)buffer);
	}

	internal static unsafe void ReleasePointer(msclr.interop.details.CharBuffer* buffer)
	{
		// Frees the stored pointer but leaves the slot value as it was.
		FreeCharBuffer(*(long*)buffer);
	}

	/// <summary>
	/// Stores a new allocation of _size bytes in the slot; whatever pointer was there before is
	/// overwritten.
	/// </summary>
	internal static unsafe msclr.interop.details.CharBuffer* AllocatePointer(msclr.interop.details.CharBuffer* buffer, ulong _size)
	{
		*(long*)buffer = (long)AllocateCharBuffer(_size);
		return buffer;
	}

	internal static unsafe TelveLix.LTIImage** GetLTIImageHandles(TelveLix.ImageReference* reference)
	{
		// Returns the reference's own address as a pointer-to-pointer, so writing through the
		// result replaces the image pointer it holds; GetLTIImage instead reads that pointer out.
		return (TelveLix.LTIImage**)reference;
	}

	internal static unsafe TelveLix.LTIImage* GetLTIImage(TelveLix.ImageReference* reference)
	{
		// Reads the first 8 bytes of the reference as the image pointer; the data sink, data
		// source, server params and cropping getters below follow the same pattern.
		return (TelveLix.LTIImage*)(*(long*)reference);
	}

	internal static unsafe TelveLix.DataSink* GetDataSink(TelveLix.DataSinkReference* reference)
	{
		return (TelveLix.DataSink*)(*(long*)reference);
	}

	internal static unsafe TelveLix.DataSource* GetDataSource(TelveLix.DataSourceReference* reference)
	{
		return (TelveLix.DataSource*)(*(long*)reference);
	}

	internal static unsafe TelveLix.ExpressServerParams* GetExpressServerParams(TelveLix.ExpressServerParamsReference* reference)
	{
		return (TelveLix.ExpressServerParams*)(*(long*)reference);
	}

	internal static unsafe TelveLix.CroppingParams* GetCroppingParams(TelveLix.CroppingParamsReference* reference)
	{
		return (TelveLix.CroppingParams*)(*(long*)reference);
	}

	internal static unsafe TelveLix.CRS** GetCrsHandles(TelveLix.CrsReference* reference)
	{
		// Like GetLTIImageHandles, returns the slot's own address so the stored CRS pointer can be
		// replaced through it.
		return (TelveLix.CRS**)reference;
	}

	internal static unsafe void DestroyEo(std.WideStringBase* text)
	{
	}

	internal static unsafe void DestroyEs(std.WideStringIterator* iterator)
	{
	}

	internal static unsafe void DestroyEw(std.WideStringView* view)
	{
	}

	internal static unsafe sbyte* ByteIdentity(sbyte* _Val)
	{
		return _Val;
	}

	internal static unsafe TelveLix.NITFSegment** GetNitfSegmentHandles(std.NitfSegmentVector* vector)
	{
		return (TelveLix.NITFSegment**)vector;
	}

	internal static unsafe std.NativeString** GetNoCnHandles(std.NativeStringVector* vector)
	{
		return (std.NativeString**)vector;
	}

	internal static unsafe std.NativeStringVectorAllocator* NoToNp(std.NativeStringVector* vector)
	{
		// Reinterprets the vector's address as its allocator without any offset; the View variants
		// forward to these casts.
		return (std.NativeStringVectorAllocator*)vector;
	}

	internal static unsafe void AssignNoNp(std.NativeStringVector* vector, std.NativeStringVectorAllocator* _Al)
	{
	}

	internal static unsafe void DestroyEwBxty(std.WideStringView._Bxty* buffer)
	{
	}

	internal static unsafe std.NativeWideString* EoToFn(std.WideStringBase* text)
	{
		return (std.NativeWideString*)text;
	}

	internal static unsafe std.NativeStringIteratorView* NhToOi(std.NitfSegmentVector* vector)
	{
		return (std.NativeStringIteratorView*)vector;
	}

	internal static unsafe std.NativeStringVectorAllocator* OlToNp(std.NativeStringVectorView* view)
	{
		return (std.NativeStringVectorAllocator*)view;
	}

	internal static unsafe void DeallocateNpStrings(std.NativeStringVectorAllocator* allocator, std.NativeString* _Ptr, ulong _Count)
	{
		// Passes 32 as the element size for NativeString elements; DeallocatePaStrings uses the
		// same value for its array allocator.
		DeallocateBytes(_Ptr, _Count, 32UL);
	}

	internal static unsafe std.NativeString** NoToCnHandles(std.NativeStringVector* vector) => GetNoCnHandles(vector);

	internal static unsafe std.NativeStringVectorIterator* NoToOm(std.NativeStringVector* vector)
	{
		return (std.NativeStringVectorIterator*)vector;
	}

	internal static unsafe std.NativeStringVectorAllocator* NoToNpView(std.NativeStringVector* vector) => NoToNp(vector);

	internal static unsafe void ReleaseNo(std.NativeStringVector* vector)
	{
	}

	internal static unsafe std.NativeWideString* EsToFn(std.WideStringIterator* iterator)
	{
		return (std.NativeWideString*)iterator;
	}

	internal static unsafe void DeallocateFnChars(std.NativeWideString* text, char* _Ptr, ulong _Count)
	{
		// Element size 2 matches AllocateFnChars and AllocateFvChars, so buffers from those calls
		// are released with the same count.
		DeallocateBytes(_Ptr, _Count, 2UL);
	}

	internal static unsafe std.WideStringView* EoToEw(std.WideStringBase* text)
	{
		return (std.WideStringView*)text;
	}

	internal static unsafe std.WideStringView* EoToEwView(std.WideStringBase* text) => EoToEw(text);

	internal static unsafe void ReleaseEo(std.WideStringBase* text)
	{
	}

	internal static unsafe int ComputeOpenMode(std.NativeFileBuffer* buffer, int _Mode)
	{
		// Builds a new bit set from _Mode: bit 1 clear adds 4, bit 2 clear adds 2, bit 8 set adds
		// 8 and bit 4 set adds 16; buffer is not used.
		int num = 0;
		int num2;
		// For _Mode = 1 the result is 2, for _Mode = 3 it is 0, and for _Mode = 12 it is 4 | 2 | 8
		// | 16 = 30.
		if ((_Mode & 1) != 0)
		{
			num2 = num;
		}
		else
		{
			num2 = 4;
		}
		num = num2;
		if ((_Mode & 2) == 0)
		{
			num |= 2;
		}
		if ((_Mode & 8) != 0)
		{
			num |= 8;
		}
		if ((_Mode & 4) != 0)
		{
			num |= 16;
		}
		return num;
	}

	internal static unsafe std.NativeStringIteratorView* OhToOi(std.NitfSegmentVectorView* view)
	{
		return (std.NativeStringIteratorView*)view;
	}

	internal static unsafe std.NativeStringVectorIterator* OlToOm(std.NativeStringVectorView* view)
	{
		return (std.NativeStringVectorIterator*)view;
	}

	internal static unsafe std.NativeStringVectorAllocator* OlToNpView(std.NativeStringVectorView* view) => OlToNp(view);

	internal static unsafe std.NativeStringVectorIterator* NoToOmView(std.NativeStringVector* vector) => NoToOm(vector);

	internal static unsafe void DeallocatePaStrings(std.NativeStringArrayAllocator* allocator, std.NativeString* _Ptr, ulong _Count)
	{
		DeallocateBytes(_Ptr, _Count, 32UL);
	}

	internal static unsafe std.WideStringView* EsToEw(std.WideStringIterator* iterator)
	{
		return (std.WideStringView*)iterator;
	}

	internal static unsafe std.WideStringView* EsToEwView(std.WideStringIterator* iterator) => EsToEw(iterator);

	internal static unsafe void DeallocateFvChars(std.NativeWideStringAllocator* allocator, char* _Ptr, ulong _Count)
	{
		DeallocateBytes(_Ptr, _Count, 2UL);
	}

	internal static unsafe std.NativeStringVectorIterator* OlToOmView(std.NativeStringVectorView* view) => OlToOm(view);

	internal static unsafe char* AllocateFnChars(std.NativeWideString* text, ulong _Count)
	{
		return (char*)AllocateBytes(_Count, 2UL, true);
	}

	internal static unsafe ulong DlMaxSize(std.NativeSizeType* size)
	{
		// Returns long.MaxValue minus 1, one below the long.MaxValue that FnMaxSize and the Fv
		// variants report.
		return 9223372036854775806UL;
	}

	internal static unsafe ulong FnMaxSize(std.NativeWideString* text, std._Nil nil)
	{
		return 9223372036854775807UL;
	}

	internal static unsafe std.NativeWideString* EoToFnView(std.WideStringBase* text) => EoToFn(text);

	internal static unsafe char* AllocateFvChars(std.NativeWideStringAllocator* allocator, ulong _Count)
	{
		return (char*)AllocateBytes(_Count, 2UL, true);
	}

	internal static unsafe std.NativeWideString* EsToFnView(std.WideStringIterator* iterator) => EsToFn(iterator);

	internal static unsafe ulong FvMaxSize(std.NativeWideStringAllocator* _Al)
	{
		return 9223372036854775807UL;
	}

	internal static unsafe ulong FvMaxSizeView(std.NativeWideStringAllocator* allocator)
	{
		return 9223372036854775807UL;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool PixelEquals(GeoEngineCLR.MPixel left, GeoEngineCLR.MPixel right)
	{
		// Two nulls count as equal and exactly one null as unequal; only two non-null wrappers
		// reach the native comparison of their implementations. The other Equals helpers below
		// keep this same order.
		if (left == null)
		{
			return (right == null);
		}
		if (right == null)
		{
			return false;
		}
		return NativePixelEquals(left.getImp(), right.getImp());
	}

	internal static unsafe TelveLix.CRS* RetainCrs(TelveLix.CRS* obj)
	{
		if (obj != null)
		{
			// Null is tolerated and returned as is; a non-null CRS is retained through its base
			// object type before the same pointer is returned, so the call can be used inline.
			RetainObject((TelveLix.Object*)obj);
		}
		return obj;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool CrsEquals(GeoEngineCLR.CoordinateReferenceSystem left, GeoEngineCLR.CoordinateReferenceSystem right)
	{
		if (left == null)
		{
			return (right == null);
		}
		if (right == null)
		{
			return false;
		}
		return NativeCrsEquals(left.getImp(), right.getImp());
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool CompressionRatioParamsEquals(GeoEngineCLR.MCompressionRatioParams left, GeoEngineCLR.MCompressionRatioParams right)
	{
		if (left == null)
		{
			return (right == null);
		}
		if (right == null)
		{
			return false;
		}
		return NativeCompressionRatioParamsEquals(left.getImp(), right.getImp());
	}

	internal static unsafe void ConvertMethodTypeToWrapper(TelveLix.CompressionRatioParams* obj, TelveLix.CompressionRatioParams.MethodType src, ref GeoEngineCLR.MCompressionRatioParams.MethodType dst)
	{
		// Casts by underlying number, so the managed and native enums must keep the same numeric
		// value for each method type; obj is not used.
		dst = (GeoEngineCLR.MCompressionRatioParams.MethodType)src;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SetMethodType(TelveLix.CompressionRatioParams* obj, GeoEngineCLR.MCompressionRatioParams.MethodType src, TelveLix.CompressionRatioParams.MethodType* dst)
	{
		byte result;
		// Compares the stored value as an int and writes only when it differs, returning true only
		// when a write happened.
		if (*(int*)dst != (int)src)
		{
			*(int*)dst = (int)src;
			result = 1;
		}
		else
		{
			result = 0;
		}
		return result != 0;
	}

	internal static unsafe void SetSingleValue(TelveLix.CompressionRatioParams* obj, float src, ref float dst)
	{
		// Unconditional write with no change flag; SetSingleValuePointer is the form that reports
		// change.
		dst = src;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SetSingleValuePointer(TelveLix.CompressionRatioParams* obj, float src, float* dst)
	{
		byte result;
		// Float inequality makes a stored NaN and a passed NaN compare unequal, so setting NaN
		// always writes and returns true; 0.0 and -0.0 compare equal, so switching between them
		// writes nothing and returns false.
		if (*dst != src)
		{
			*dst = src;
			result = 1;
		}
		else
		{
			result = 0;
		}
		return result != 0;
	}

	internal static unsafe void SetUnsignedLongValue(TelveLix.CompressionRatioParams* obj, ulong src, ref ulong dst)
	{
		dst = src;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SetUnsignedLongPointer(TelveLix.CompressionRatioParams* obj, ulong src, ulong* dst)
	{
		byte result;
		if (*dst != src)
		{
			*dst = src;
			result = 1;
		}
		else
		{
			result = 0;
		}
		return result != 0;
	}

	internal static unsafe void GetNativeStringValue(TelveLix.CompressionRatioParams* obj, std.NativeString* src, ref String dst)
	{
		// obj is not used; the result depends only on src, through ConvertNativeStringToString.
		ConvertNativeStringToString(src, ref dst);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SetNativeStringValue(TelveLix.CompressionRatioParams* obj, String src, std.NativeString* dst)
	{
		// The changed flag is whatever AssignStringToNativeString returns.
		return AssignStringToNativeString(src, dst);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool ExpressServerParamsEquals(GeoEngineCLR.MExpressServerParams left, GeoEngineCLR.MExpressServerParams right)
	{
		if (left == null)
		{
			return (right == null);
		}
		if (right == null)
		{
			return false;
		}
		return NativeExpressServerParamsEquals(left.getImp(), right.getImp());
	}

	internal static unsafe void SetFlagValue(TelveLix.ExpressServerParams* obj, [MarshalAs(UnmanagedType.U1)] bool src, ref bool dst)
	{
		dst = src;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SetFlagPointer(TelveLix.ExpressServerParams* obj, [MarshalAs(UnmanagedType.U1)] bool src, bool* dst)
	{
		byte result;
		// Compares the raw stored byte with 1 or 0, so a stored byte such as 2 counts as different
		// from true and is rewritten, returning true.
		if (*(byte*)dst != (src ? 1 : 0))
		{
			*dst = src;
			result = 1;
		}
		else
		{
			result = 0;
		}
		return result != 0;
	}

	internal static unsafe void GetServerStringValue(TelveLix.ExpressServerParams* obj, std.NativeString* src, ref String dst)
	{
		ConvertNativeStringToString(src, ref dst);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SetServerStringValue(TelveLix.ExpressServerParams* obj, String src, std.NativeString* dst)
	{
		return AssignStringToNativeString(src, dst);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool DataSourceEquals(GeoEngineCLR.MDataSource left, GeoEngineCLR.MDataSource right)
	{
		if (left == null)
		{
			return (right == null);
		}
		if (right == null)
		{
			return false;
		}
		return NativeDataSourceEquals(left.getImp(), right.getImp());
	}

	internal static unsafe void GetSourceStringValue(TelveLix.DataSource* obj, std.NativeString* src, ref String dst)
	{
		ConvertNativeStringToString(src, ref dst);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SetSourceStringValue(TelveLix.DataSource* obj, String src, std.NativeString* dst)
	{
		return AssignStringToNativeString(src, dst);
	}

	internal static unsafe void GetSourceCrsWrapper(TelveLix.DataSource* obj, TelveLix.CRS* src, ref GeoEngineCLR.CoordinateReferenceSystem dst)
	{
		// Delegates to ConvertCrsToWrapper, so a null native CRS gives a null wrapper and a
		// non-null one a fresh wrapper.
		ConvertCrsToWrapper(src, ref dst);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SetSourceCrs(TelveLix.DataSource* obj, GeoEngineCLR.CoordinateReferenceSystem src, TelveLix.CRS** dst)
	{
		// The caller gets AssignCrsToPointer's result; the data source obj is not read here.
		return AssignCrsToPointer(src, dst);
	}

	internal static unsafe void GetSourceCroppingWrapper(TelveLix.DataSource* obj, TelveLix.CroppingParams* src, ref GeoEngineCLR.MCroppingParams dst)
	{
		if (src != null)
		{
			// A non-null native cropping object is wrapped through MCroppingParams.wrap with false
			// as its second argument; null gives null.
			dst = GeoEngineCLR.MCroppingParams.wrap(src, false);
		}
		else
		{
			dst = null;
		}
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool DataSinkEquals(GeoEngineCLR.MDataSink left, GeoEngineCLR.MDataSink right)
	{
		if (left == null)
		{
			return (right == null);
		}
		if (right == null)
		{
			return false;
		}
		return NativeDataSinkEquals(left.getImp(), right.getImp());
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool EncodeJobEquals(GeoEngineCLR.MEncodeJob left, GeoEngineCLR.MEncodeJob right)
	{
		if (left == null)
		{
			return (right == null);
		}
		if (right == null)
		{
			return false;
		}
		return NativeEncodeJobEquals(left.getImp(), right.getImp());
	}

	internal static unsafe void GetJobStringValue(TelveLix.EncodeJob* obj, std.NativeString* src, ref string dst)
	{
		ConvertNativeStringToString(src, ref dst);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SetJobStringValue(TelveLix.EncodeJob* obj, string src, std.NativeString* dst)
	{
		return AssignStringToNativeString(src, dst);
	}

	internal static unsafe void GetJobFileSpecString(TelveLix.EncodeJob* obj, TelveLix.LTFileSpec* src, ref string dst)
	{
		// Empty file specs come back as String.Empty through ConvertFileSpecToString, never null.
		ConvertFileSpecToString(src, ref dst);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SetJobFileSpec(TelveLix.EncodeJob* obj, string src, TelveLix.LTFileSpec* dst)
	{
		// The changed flag comes from AssignStringToFileSpec.
		return AssignStringToFileSpec(src, dst);
	}

	internal static unsafe void GetJobServerParamsWrapper(TelveLix.EncodeJob* obj, TelveLix.ExpressServerParams* src, ref GeoEngineCLR.MExpressServerParams dst)
	{
		if (src != null)
		{
			// Unlike the data source and sink getters, which call wrap, this one constructs a new
			// MExpressServerParams on each read, so repeated reads give distinct objects.
			dst = new GeoEngineCLR.MExpressServerParams(src, false);
		}
		else
		{
			dst = null;
		}
	}

	internal static unsafe void GetJobDataSourceWrapper(TelveLix.EncodeJob* obj, TelveLix.DataSource* src, ref GeoEngineCLR.MDataSource dst)
	{
		if (src != null)
		{
			// wrap receives false as its second argument, as in the sink and cropping getters.
			dst = GeoEngineCLR.MDataSource.wrap(src, false);
		}
		else
		{
			dst = null;
		}
	}

	internal static unsafe void GetJobDataSinkWrapper(TelveLix.EncodeJob* obj, TelveLix.DataSink* src, ref GeoEngineCLR.MDataSink dst)
	{
		if (src != null)
		{
			dst = GeoEngineCLR.MDataSink.wrap(src, false);
		}
		else
		{
			dst = null;
		}
	}

	internal static unsafe void SetJobIntValue(TelveLix.EncodeJob* obj, int src, ref int dst)
	{
		dst = src;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SetJobIntPointer(TelveLix.EncodeJob* obj, int src, int* dst)
	{
		byte result;
		// Writes only on change and returns whether it wrote; an equal value leaves dst untouched.
		if (*dst != src)
		{
			*dst = src;
			result = 1;
		}
		else
		{
			result = 0;
		}
		return result != 0;
	}

	internal static unsafe std.QueueBlock* MfIdentity(std.QueueBlock* _Val)
	{
		return _Val;
	}

	internal static unsafe std.NativeWideString* FnArgIdentity(std.NativeWideString* _Arg)
	{
		return _Arg;
	}

	internal static unsafe std.NativeSizeType* DlArgIdentity(std.NativeSizeType* _Arg)
	{
		return _Arg;
	}

	internal static unsafe std.NativeString* NativeStringArgIdentity(std.NativeString* _Arg)
	{
		return _Arg;
	}

	internal static unsafe sbyte* ByteArgIdentity(sbyte* _Val)
	{
		return _Val;
	}

	internal static unsafe void SwapNp(std.NativeStringVectorAllocator* _Left, std.NativeStringVectorAllocator* _Right)
	{
	}

	internal static unsafe char** CharPointerPointerIdentity(char** _Val)
	{
		return _Val;
	}

	internal static unsafe void ReleaseFnCharPointer(std.NativeWideString* text, char** _Ptr)
	{
	}

	internal static unsafe std.WideStringView* EwIdentity(std.WideStringView* _Val)
	{
		return _Val;
	}

	internal static unsafe std.NativeStringView* ExIdentity(std.NativeStringView* _Val)
	{
		return _Val;
	}

	internal static unsafe char* CharPointerIdentity(char* _Ptr)
	{
		return _Ptr;
	}

	internal static unsafe std.NativeSizeType* DlIdentity(std.NativeSizeType* _Val)
	{
		return _Val;
	}

	internal static unsafe void AssignFnCharPointer(std.NativeWideString* text, char** _Ptr, char** source)
	{
		// Same null-slot rule as AssignFeBytePointer: nothing is written when _Ptr is null.
		if (_Ptr != null)
		{
			*(long*)_Ptr = *(long*)source;
		}
	}

	internal static unsafe void ResetScalingParams(TelveLix.ScalingParams* scalingParams)
	{
		// Resets through the base Params view at the same address.
		ResetParams((TelveLix.Params*)scalingParams);
	}

	internal static unsafe std.NativeWideString* FnSelf(std.NativeWideString* text)
	{
		return text;
	}

	internal static unsafe std.NativeWideStringAllocator* FvSelf(std.NativeWideStringAllocator* allocator)
	{
		return allocator;
	}

	internal static unsafe std.WideStringView._Bxty* EwBxtySelf(std.WideStringView._Bxty* buffer)
	{
		return buffer;
	}

	internal static void ConvertMethodType(TelveLix.CompressionRatioParams.MethodType src, ref GeoEngineCLR.MCompressionRatioParams.MethodType dst)
	{
		// Same numeric cast as ConvertMethodTypeToWrapper, without the native object argument.
		dst = (GeoEngineCLR.MCompressionRatioParams.MethodType)src;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SetMethodTypePointer(GeoEngineCLR.MCompressionRatioParams.MethodType src, TelveLix.CompressionRatioParams.MethodType* dst)
	{
		byte result;
		// Same write-on-change rule as SetMethodType, comparing as int.
		if (*(int*)dst != (int)src)
		{
			*(int*)dst = (int)src;
			result = 1;
		}
		else
		{
			result = 0;
		}
		return result != 0;
	}

	internal static void SetFloatValue(float src, ref float dst)
	{
		dst = src;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SetFloatPointer(float src, float* dst)
	{
		byte result;
		// Same NaN and signed-zero behaviour as SetSingleValuePointer.
		if (*dst != src)
		{
			*dst = src;
			result = 1;
		}
		else
		{
			result = 0;
		}
		return result != 0;
	}

	internal static void SetULongValue(ulong src, ref ulong dst)
	{
		dst = src;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SetULongPointer(ulong src, ulong* dst)
	{
		byte result;
		// Writes only when the 64-bit values differ; equal values return false and leave dst as it
		// was.
		if (*dst != src)
		{
			*dst = src;
			result = 1;
		}
		else
		{
			result = 0;
		}
		return result != 0;
	}

	internal static void SetBoolValue([MarshalAs(UnmanagedType.U1)] bool src, ref bool dst)
	{
		dst = src;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SetBoolPointer([MarshalAs(UnmanagedType.U1)] bool src, bool* dst)
	{
		byte result;
		// Same raw-byte comparison as SetFlagPointer, so only a stored 0 or 1 can match.
		if (*(byte*)dst != (src ? 1 : 0))
		{
			*dst = src;
			result = 1;
		}
		else
		{
			result = 0;
		}
		return result != 0;
	}

	internal static unsafe void ConvertCroppingParamsWrapper(TelveLix.CroppingParams* src, ref GeoEngineCLR.MCroppingParams dst)
	{
		// Same mapping as GetSourceCroppingWrapper, without the data source argument.
		if (src != null)
		{
			dst = GeoEngineCLR.MCroppingParams.wrap(src, false);
		}
		else
		{
			dst = null;
		}
	}
}
