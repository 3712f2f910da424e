/*
 * Bridges managed objects and native structures by reading and writing a single 64-bit slot at the
 * start of each native structure. The GCHandle helpers come in Construct, Get and Free sets:
 * Construct allocates a handle and stores its value in the slot, Get turns the slot back into a
 * GCHandle and casts its Target, and Free releases the handle and zeroes the slot. So each
 * Construct must come before any Get, and must be matched by exactly one Free. The holder helpers
 * follow the same idea: Create stores a factory result in the slot, Get reads it, and the Address
 * method returns the slot itself. Many remaining members are fixed-answer or empty bodies that
 * ignore their inputs, and the mutex monitor calls bum on construction and bun on destruction.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

internal partial class Module1
{
    /// <summary>
    /// Hands the raw address to __ExceptionPtrDestroy; nothing in the target is read or cleared
    /// here.
    /// </summary>
    internal static unsafe void DestroyExceptionPtr(std.exception_ptr* target) {
        __ExceptionPtrDestroy((void*)target);
    }

    /// <summary>
    /// Copies _Rhs into target through __ExceptionPtrCopy and returns target, so the result can be
    /// used as the value of an assignment expression.
    /// </summary>
    [SpecialName]
    internal static unsafe std.exception_ptr* AssignExceptionPtr(std.exception_ptr* target, std.exception_ptr* _Rhs) {
        __ExceptionPtrCopy((void*)target, (void*)_Rhs);
        return target;
    }

    /// <summary>
    /// Placement form: _Size is ignored and _Where comes back unchanged, so no memory is obtained
    /// here and the caller's buffer must already be large enough.
    /// </summary>
    internal static unsafe void* @new(ulong _Size, void* _Where) {
        return _Where;
    }

    /// <summary>
    /// Uses memmove, so overlapping ranges are copied correctly; since each element is one sbyte,
    /// _Count is a byte count, and the return value is memmove's destination pointer.
    /// </summary>
    internal static unsafe sbyte* MoveChars(sbyte* _First1, sbyte* _First2, ulong _Count) {
        return (sbyte*)memmove((void*)_First1, (void*)_First2, _Count);
    }

    /// <summary>
    /// Copies exactly one byte from _Right to _Left.
    /// </summary>
    internal static unsafe void AssignChar(sbyte* _Left, sbyte* _Right) {
        *_Left = *_Right;
    }

    /// <summary>
    /// Empty body; calling it changes nothing.
    /// </summary>
    internal static unsafe void OrphanContainerBase0(std._Container_base0* container) {

    }

    /// <summary>
    /// Ignores source entirely and writes zero into the first 8 bytes of container, so the assigned
    /// container does not share the source's first slot.
    /// </summary>
    [SpecialName]
    internal static unsafe std._Container_base12* AssignContainerBase12(std._Container_base12* container, std._Container_base12* source) {
        *(long*)container = 0L;
        return container;
    }

    /// <summary>
    /// Copies the first 8 bytes of _Parent into the iterator's first slot; with a null _Parent the
    /// iterator keeps whatever it held.
    /// </summary>
    internal static unsafe void AdoptContainer(std._Iterator_base12* iterator, std._Container_base12* _Parent) {
        if (_Parent != null) {
            *(long*)iterator = *(long*)_Parent;
        }
    }

    /// <summary>
    /// Returns target without copying anything from source.
    /// </summary>
    [SpecialName]
    internal static unsafe std.ch* AssignCh(std.ch* target, std.ch* source) {
        return target;
    }

    /// <summary>
    /// The mutex pointer is stored before the null check, so a null mutex is recorded as zero;
    /// DestroyMutexMonitor relies on that zero to skip bun. With a non-null mutex, bum runs once
    /// here and bun runs once at destruction, on the same pointer.
    /// </summary>
    internal static unsafe TelveLix.LTUtilMutexMonitor* ConstructMutexMonitor(TelveLix.LTUtilMutexMonitor* monitor, TelveLix.LTUtilMutex* mutex) {
        *(long*)monitor = (long)mutex;
        if (mutex != null) {
            Module1.bum(mutex);
        }

        return monitor;
    }

    /// <summary>
    /// Reads back the pointer stored by ConstructMutexMonitor; zero means construction received
    /// null, and bun is then not called.
    /// </summary>
    internal static unsafe void DestroyMutexMonitor(TelveLix.LTUtilMutexMonitor* monitor) {
        ulong mutex = (ulong)(*(long*)monitor);
        if (mutex != 0ul) {
            Module1.bun(mutex);
        }
    }

    /// <summary>
    /// This and every following Observer method down to ObserverImageStageRemoved has an empty
    /// body, so each notification is dropped and arguments such as mag and sts are never read.
    /// </summary>
    internal static unsafe void ObserverContentChanged(TelveLix.LTIViewer.Observer* observer, void* content) {

    }

    internal static unsafe void ObserverControlChanged(TelveLix.LTIViewer.Observer* observer, TelveLix.LTIControl* control) {

    }

    internal static unsafe void ObserverActionChanged(TelveLix.LTIViewer.Observer* observer, TelveLix.LTIViewerAction action) {

    }

    internal static unsafe void ObserverViewChanged(TelveLix.LTIViewer.Observer* observer, TelveLix.ab* center, double mag) {

    }

    internal static unsafe void ObserverViewportChanged(TelveLix.LTIViewer.Observer* observer, TelveLix.u* pos, TelveLix.z* size) {

    }

    internal static unsafe void ObserverSceneStarted(TelveLix.LTIViewer.Observer* observer, TelveLix.LTIImageStage* imageStage, TelveLix.LTIScene* scene) {

    }

    internal static unsafe void ObserverSceneFinished(TelveLix.LTIViewer.Observer* observer, TelveLix.LTIImageStage* imageStage, TelveLix.LTIScene* scene, uint sts) {

    }

    internal static unsafe void ObserverBufferReady(TelveLix.LTIViewer.Observer* observer, TelveLix.LTIScene* scene, TelveLix.LTISceneBuffer* buffer, uint sts) {

    }

    internal static unsafe void ObserverImageStageRemoved(TelveLix.LTIViewer.Observer* observer, TelveLix.LTIImageStage* imageStage) {

    }

    /// <summary>
    /// Returns target unchanged; source is not read.
    /// </summary>
    [SpecialName]
    internal static unsafe std.cj* AssignCj(std.cj* target, std.cj* source) {
        return target;
    }

    /// <summary>
    /// Always writes the same answers whatever control is: 1 into datatype, 769 into colorspace and
    /// 3 into numBands. The casts write 4 bytes into each enum slot and 2 bytes into numBands.
    /// </summary>
    internal static unsafe void GetControlPixelProps(TelveLix.RasterViewer.LTIControlImp* control, LTIDataType* datatype, ushort* numBands, LTIColorSpace* colorspace) {
        *(int*)datatype = 1;
        *(int*)colorspace = 769;
        *(short*)numBands = 3;
    }

    /// <summary>
    /// Reads the slot written by ConstructControlHandle and casts the handle's Target. The
    /// IntPtr-to-GCHandle conversion throws InvalidOperationException when the slot is zero, for
    /// example after FreeControlHandle. The cast throws InvalidCastException if the target is not
    /// an LTIControl.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe TelveLix.RasterViewer.LTIControl GetControl(ct* handle) {
        var pointer = new IntPtr(*(long*)handle);
        GCHandle gcHandle = (GCHandle)pointer;
        return (TelveLix.RasterViewer.LTIControl)gcHandle.Target;
    }

    /// <summary>
    /// Frees the handle so the control can be collected, then zeroes the slot; a later Get or Free
    /// on the same slot therefore throws on conversion instead of touching a freed handle.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeControlHandle(ct* handle) {
        var pointer = new IntPtr(*(long*)handle);
        GCHandle gcHandle = (GCHandle)pointer;
        gcHandle.Free();
        *(long*)handle = 0L;
    }

    /// <summary>
    /// GCHandle.Alloc with the default Normal type keeps control reachable until FreeControlHandle
    /// runs. Any value already in the slot is overwritten without being freed.
    /// </summary>
    internal static unsafe ct* ConstructControlHandle(ct* handle, TelveLix.RasterViewer.LTIControl control) {
        var pointer = (IntPtr)GCHandle.Alloc((object)control);
        *(long*)handle = (long)pointer.ToPointer();
        return handle;
    }

    /// <summary>
    /// Skips the call when target and _Right are the same address. Otherwise it calls beq with 0
    /// and ulong.MaxValue, the same arguments CopyCi passes.
    /// </summary>
    internal static unsafe std.ci* AssignCi(std.ci* target, std.ci* _Right) {
        if ((IntPtr)target != (IntPtr)_Right) {
            Module1.beq(target, _Right, 0ul, ulong.MaxValue);
        }

        return target;
    }

    /// <summary>
    /// Returns the stored buffer and clears the slot, so a later DestroyStringHandle passes zero to
    /// bvp and the returned buffer is left for the caller to dispose of.
    /// </summary>
    internal static unsafe sbyte* ReleaseStringHandle(msclr.interop.details.dh* handle) {
        long buffer = *(long*)handle;
        *(long*)handle = 0L;
        return (sbyte*)buffer;
    }

    /// <summary>
    /// Reads the stored buffer without clearing it, unlike ReleaseStringHandle.
    /// </summary>
    internal static unsafe sbyte* GetStringHandle(msclr.interop.details.dh* handle) {
        return (sbyte*)(*(long*)handle);
    }

    /// <summary>
    /// Passes the stored pointer to bvp but leaves the slot as it was.
    /// </summary>
    internal static unsafe void DestroyStringHandle(msclr.interop.details.dh* handle) {
        Module1.bvp((void*)(*(long*)handle));
    }

    /// <summary>
    /// Fills the slot with buc's result for _size; the previous slot value is not released.
    /// </summary>
    internal static unsafe msclr.interop.details.dh* ConstructStringHandle(msclr.interop.details.dh* handle, ulong _size) {
        *(long*)handle = (long)Module1.buc(_size);
        return handle;
    }

    /// <summary>
    /// This and the next three Destroy methods have empty bodies.
    /// </summary>
    internal static unsafe void DestroyEc(std.ec* value) {

    }

    internal static unsafe void DestroyEg(std.eg* value) {

    }

    internal static unsafe void DestroyEk(std.ek* value) {

    }

    internal static unsafe void DestroyBxty(std.ek._Bxty* value) {

    }

    /// <summary>
    /// Ignores target and tag and returns other.
    /// </summary>
    internal static unsafe std.ep* SelectEp(std.ep* target, std.ep* other, std._Nil tag) {
        return other;
    }

    /// <summary>
    /// GetEcAllocator and GetEcFirst both return the pair's own address reinterpreted, so the first
    /// member is taken to start at offset zero.
    /// </summary>
    internal static unsafe std.ep* GetEcAllocator(std.ec* pair) {
        return (std.ep*)pair;
    }

    internal static unsafe std.ep* GetEcFirst(std.ec* pair) {
        return (std.ep*)pair;
    }

    /// <summary>
    /// Empty body; _Al is not copied into the pair.
    /// </summary>
    internal static unsafe void ConstructEcFromAllocator(std.ec* pair, std.ep* _Al) {

    }

    /// <summary>
    /// Same beq call as AssignCi, but without the self-assignment check.
    /// </summary>
    internal static unsafe void CopyCi(std.ci* target, std.ci* _Right) {
        Module1.beq(target, _Right, 0ul, ulong.MaxValue);
    }

    /// <summary>
    /// Like the Ec accessors, GetEgAllocator and GetEgFirst return the pair's own address.
    /// </summary>
    internal static unsafe std.ep* GetEgAllocator(std.eg* pair) {
        return (std.ep*)pair;
    }

    internal static unsafe std.ep* GetEgFirst(std.eg* pair) {
        return (std.ep*)pair;
    }

    /// <summary>
    /// Returns target; _Al is not read.
    /// </summary>
    internal static unsafe std.fa* CopyFa(std.fa* target, std.fa* _Al) {
        return target;
    }

    /// <summary>
    /// The allocator is unused; _Ptr and _Count go to bba with a constant third argument of 1.
    /// DeallocateFa makes the identical call.
    /// </summary>
    internal static unsafe void DeallocateEp(std.ep* allocator, sbyte* _Ptr, ulong _Count) {
        Module1.bba((void*)_Ptr, _Count, 1ul);
    }

    /// <summary>
    /// GetEcValue and GetEcSecond also return the pair's own address, now typed as ek*, so the
    /// value and the first member share offset zero.
    /// </summary>
    internal static unsafe std.ek* GetEcValue(std.ec* pair) {
        return (std.ek*)pair;
    }

    internal static unsafe std.ek* GetEcSecond(std.ec* pair) {
        return (std.ek*)pair;
    }

    /// <summary>
    /// Empty body.
    /// </summary>
    internal static unsafe void ReleaseEc(std.ec* pair) {

    }

    /// <summary>
    /// Same zero-offset reinterpretation as the Ec value accessors, applied to eg.
    /// </summary>
    internal static unsafe std.ek* GetEgValue(std.eg* pair) {
        return (std.ek*)pair;
    }

    internal static unsafe std.ek* GetEgSecond(std.eg* pair) {
        return (std.ek*)pair;
    }

    internal static unsafe void DeallocateFa(std.fa* allocator, sbyte* _Ptr, ulong _Count) {
        Module1.bba((void*)_Ptr, _Count, 1ul);
    }

    [SpecialName]
    internal static unsafe std.fa* AssignFa(std.fa* target, std.fa* source) {
        return target;
    }

    /// <summary>
    /// Calls baz with _Count, 1 and true; AllocateFa makes the same call, so memory from either
    /// allocator can be returned through either Deallocate method.
    /// </summary>
    internal static unsafe sbyte* AllocateEp(std.ep* allocator, ulong _Count) {
        return (sbyte*)Module1.baz(_Count, 1ul, true);
    }

    /// <summary>
    /// Returns one less than ulong.MaxValue (18446744073709551614), whatever value points to.
    /// </summary>
    internal static unsafe ulong CiMaxSize(std.ci* value) {
        return 18446744073709551614ul;
    }

    /// <summary>
    /// This and the other MaxSize methods for ep and fa return ulong.MaxValue and ignore their
    /// arguments.
    /// </summary>
    internal static unsafe ulong EpMaxSize(std.ep* allocator, std._Nil tag) {
        return ulong.MaxValue;
    }

    internal static unsafe sbyte* AllocateFa(std.fa* allocator, ulong _Count) {
        return (sbyte*)Module1.baz(_Count, 1ul, true);
    }

    internal static unsafe ulong FaMaxSize(std.fa* _Al) {
        return ulong.MaxValue;
    }

    internal static unsafe ulong FaRebindMaxSize(std.fa* allocator) {
        return ulong.MaxValue;
    }

    /// <summary>
    /// Widens to double and uses Math.Log10, so 100 gives 2, 0 gives negative infinity and a
    /// negative input gives NaN.
    /// </summary>
    internal static double Log10Int(int _Left) {
        return Math.Log10((double)_Left);
    }

    /// <summary>
    /// Widens _Left to double before Math.Pow; for example PowInt(2, 0.5) gives about 1.4142 and
    /// PowInt(-8, 1.0 / 3) gives NaN.
    /// </summary>
    internal static double PowInt(int _Left, double _Right) {
        return Math.Pow((double)_Left, _Right);
    }

    /// <summary>
    /// This and the other Forward and Move helpers return their argument unchanged; no data is
    /// copied or moved.
    /// </summary>
    internal static unsafe std.ci* ForwardCi(std.ci* _Val) {
        return _Val;
    }

    internal static unsafe std.ep* ForwardEp(std.ep* _Arg) {
        return _Arg;
    }

    /// <summary>
    /// Returns target; _Right is not read.
    /// </summary>
    internal static unsafe std.ep* ConvertFaToEp(std.ep* target, std.fa* _Right) {
        return target;
    }

    /// <summary>
    /// Empty body; neither argument changes.
    /// </summary>
    internal static unsafe void SwapEp(std.ep* _Left, std.ep* _Right) {

    }

    internal static unsafe sbyte** ForwardCharPtr(sbyte** _Val) {
        return _Val;
    }

    internal static unsafe void DestroyEpPtr(std.ep* allocator, sbyte** _Ptr) {

    }

    internal static unsafe sbyte* ForwardChars(sbyte* _Ptr) {
        return _Ptr;
    }

    /// <summary>
    /// Returns a pointer, not a value. Ties go to _Left, because the test is *_Right &gt;= *_Left:
    /// values 5 and 5 return _Left, while 7 and 3 return _Right.
    /// </summary>
    internal static unsafe ulong* MinPtr(ulong* _Left, ulong* _Right) {
        ulong* result;
        if (*_Right >= *_Left) {
            result = _Left;
        } else {
            result = _Right;
        }

        return result;
    }

    /// <summary>
    /// Copies the 8-byte pointer from source into _Ptr only when _Ptr is non-null; source is
    /// dereferenced only in that case.
    /// </summary>
    internal static unsafe void ConstructEpPtr(std.ep* allocator, sbyte** _Ptr, sbyte** source) {
        if (_Ptr != null) {
            *(long*)_Ptr = *(long*)source;
        }
    }

    internal static unsafe std.ep* SelectOnCopyEp(std.ep* allocator) {
        return allocator;
    }

    internal static unsafe std.fa* ForwardFa(std.fa* allocator) {
        return allocator;
    }

    internal static unsafe std.ek._Bxty* ForwardBxty(std.ek._Bxty* value) {
        return value;
    }

    internal static unsafe std.ep* MoveEp(std.ep* _Arg) {
        return _Arg;
    }

    internal static unsafe std.fa* MoveFa(std.fa* _Arg) {
        return _Arg;
    }

    /// <summary>
    /// Tagged overload, also empty.
    /// </summary>
    internal static unsafe void SwapEp(std.ep* _Left, std.ep* _Right, std.bi tag) {

    }

    /// <summary>
    /// Empty body; the pointed-to element is left as is.
    /// </summary>
    internal static unsafe void DestroyFaPtr(std.fa* _Al, sbyte** _Ptr) {

    }

    internal static unsafe sbyte** MoveCharPtr(sbyte** _Arg) {
        return _Arg;
    }

    /// <summary>
    /// Same guarded 8-byte copy as ConstructEpPtr.
    /// </summary>
    internal static unsafe void ConstructFaPtr(std.fa* _Al, sbyte** _Ptr, sbyte** source) {
        if (_Ptr != null) {
            *(long*)_Ptr = *(long*)source;
        }
    }

    /// <summary>
    /// Returns target; _Right is not read.
    /// </summary>
    internal static unsafe std.ep* AssignEp(std.ep* target, std.ep* _Right) {
        return target;
    }

    /// <summary>
    /// Returns target; source is not read.
    /// </summary>
    [SpecialName]
    internal static unsafe std.fg* AssignFg(std.fg* target, std.fg* source) {
        return target;
    }

    /// <summary>
    /// Empty body, like DestroyFaPtr.
    /// </summary>
    internal static unsafe void DestroyFaElement(std.fa* allocator, sbyte** _Ptr) {

    }

    /// <summary>
    /// Same guarded copy as ConstructFaPtr: nothing is written when _Ptr is null.
    /// </summary>
    internal static unsafe void ConstructFaElement(std.fa* allocator, sbyte** _Ptr, sbyte** source) {
        if (_Ptr != null) {
            *(long*)_Ptr = *(long*)source;
        }
    }

    /// <summary>
    /// Always calls bvu. Only bit 0 of flags decides whether the 72-byte block is then passed to
    /// delete: flags 1 or 3 delete it, while 0 or 2 do not. The same address is returned either
    /// way.
    /// </summary>
    internal static unsafe void* DeleteReprojectPointToMGRS(TelveLix.LTIReprojectPointToMGRS* reprojector, uint flags) {
        Module1.bvu(reprojector);
        if ((flags & 1u) != 0u) {
            Module1.@delete((void*)reprojector, 72ul);
        }

        return (void*)reprojector;
    }

    /// <summary>
    /// Stores a GCHandle to callback in imp's first slot. InvokeSearchBBoxCallback and
    /// DestroySearchBBoxCallback later read it by viewing imp as a jv*, so both layouts must begin
    /// with that one 8-byte slot.
    /// </summary>
    internal static unsafe TelveLix.RasterViewer.SearchBBoxCallbackImp* ConstructSearchBBoxCallback(TelveLix.RasterViewer.SearchBBoxCallbackImp* imp, TelveLix.RasterViewer.LTIMultiImageStageViewerX.SearchBounds callback) {
        var pointer = (IntPtr)GCHandle.Alloc((object)callback);
        *(long*)imp = (long)pointer.ToPointer();
        return imp;
    }

    /// <summary>
    /// Builds managed copies of both native boxes, rect before bbox, and calls the delegate with
    /// dataId, bbox and rect in that order. The delegate's uint is returned as is, and any
    /// exception it throws propagates.
    /// </summary>
    internal static unsafe uint InvokeSearchBBoxCallback(TelveLix.RasterViewer.SearchBBoxCallbackImp* imp, uint dataId, TelveLix.ae* bbox, TelveLix.ae* rect) {
        TelveLix.RasterViewer.LTIMultiImageStageViewerX.SearchBounds callback = Module1.GetSearchBounds((jv*)imp);
        TelveLix.Types.LTIGeomDblBBox managedBBox;
        TelveLix.Types.LTIGeomDblBBox managedRect = new TelveLix.Types.LTIGeomDblBBox(rect);
        managedBBox = new TelveLix.Types.LTIGeomDblBBox(bbox);
        return callback(dataId, managedBBox, managedRect);
    }

    /// <summary>
    /// Frees the handle via FreeSearchBoundsHandle, which also zeroes imp's slot.
    /// </summary>
    internal static unsafe void DestroySearchBBoxCallback(TelveLix.RasterViewer.SearchBBoxCallbackImp* imp) {
        Module1.FreeSearchBoundsHandle((jv*)imp);
    }

    /// <summary>
    /// Same layout rule as ConstructSearchBBoxCallback, except that the slot is read back as a ju*
    /// by the SearchPoint helpers.
    /// </summary>
    internal static unsafe TelveLix.RasterViewer.SearchPointCallbackImp* ConstructSearchPointCallback(TelveLix.RasterViewer.SearchPointCallbackImp* imp, TelveLix.RasterViewer.LTIMultiImageStageViewerX.SearchPoint callback) {
        var pointer = (IntPtr)GCHandle.Alloc((object)callback);
        *(long*)imp = (long)pointer.ToPointer();
        return imp;
    }

    /// <summary>
    /// Frees through FreeSearchPointHandle, which zeroes the slot; a second call then throws on the
    /// zero handle.
    /// </summary>
    internal static unsafe void DestroySearchPointCallback(TelveLix.RasterViewer.SearchPointCallbackImp* imp) {
        Module1.FreeSearchPointHandle((ju*)imp);
    }

    /// <summary>
    /// Throws InvalidOperationException if the slot is zero, that is, after FreeSearchPointHandle.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe TelveLix.RasterViewer.LTIMultiImageStageViewerX.SearchPoint GetSearchPoint(ju* handle) {
        var pointer = new IntPtr(*(long*)handle);
        GCHandle gcHandle = (GCHandle)pointer;
        return (TelveLix.RasterViewer.LTIMultiImageStageViewerX.SearchPoint)gcHandle.Target;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreeSearchPointHandle(ju* handle) {
        var pointer = new IntPtr(*(long*)handle);
        GCHandle gcHandle = (GCHandle)pointer;
        gcHandle.Free();
        *(long*)handle = 0L;
    }

    /// <summary>
    /// Overwrites the slot without freeing any handle already stored there.
    /// </summary>
    internal static unsafe ju* ConstructSearchPointHandle(ju* handle, TelveLix.RasterViewer.LTIMultiImageStageViewerX.SearchPoint callback) {
        var pointer = (IntPtr)GCHandle.Alloc((object)callback);
        *(long*)handle = (long)pointer.ToPointer();
        return handle;
    }

    /// <summary>
    /// Returns the delegate pinned by ConstructSearchBoundsHandle or ConstructSearchBBoxCallback; a
    /// zeroed slot makes the conversion throw.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe TelveLix.RasterViewer.LTIMultiImageStageViewerX.SearchBounds GetSearchBounds(jv* handle) {
        var pointer = new IntPtr(*(long*)handle);
        GCHandle gcHandle = (GCHandle)pointer;
        return (TelveLix.RasterViewer.LTIMultiImageStageViewerX.SearchBounds)gcHandle.Target;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeSearchBoundsHandle(jv* handle) {
        var pointer = new IntPtr(*(long*)handle);
        GCHandle gcHandle = (GCHandle)pointer;
        gcHandle.Free();
        *(long*)handle = 0L;
    }

    /// <summary>
    /// Pairs with FreeSearchBoundsHandle; each allocation here needs exactly one Free, or the
    /// delegate stays reachable.
    /// </summary>
    internal static unsafe jv* ConstructSearchBoundsHandle(jv* handle, TelveLix.RasterViewer.LTIMultiImageStageViewerX.SearchBounds callback) {
        var pointer = (IntPtr)GCHandle.Alloc((object)callback);
        *(long*)handle = (long)pointer.ToPointer();
        return handle;
    }

    /// <summary>
    /// Same pattern as DeleteReprojectPointToMGRS: bxt always runs, and the 64-byte delete happens
    /// only when bit 0 of flags is set.
    /// </summary>
    internal static unsafe void* DeleteSceneBuffer(TelveLix.LTISceneBuffer* buffer, uint flags) {
        Module1.bxt(buffer);
        if ((flags & 1u) != 0u) {
            Module1.@delete((void*)buffer, 64ul);
        }

        return (void*)buffer;
    }

    /// <summary>
    /// Defers to ReleaseUShortBuffer, so the slot is zeroed after the pointer is passed to bvp.
    /// </summary>
    internal static unsafe void DestroyUShortBuffer(TelveLix.ko* buffer) {
        Module1.ReleaseUShortBuffer(buffer);
    }

    /// <summary>
    /// Stores ptr unchanged; that pointer is what ReleaseUShortBuffer later passes to bvp.
    /// </summary>
    internal static unsafe TelveLix.ko* ConstructUShortBuffer(TelveLix.ko* buffer, ushort* ptr) {
        *(long*)buffer = (long)ptr;
        return buffer;
    }

    /// <summary>
    /// Reads the slot filled by ConstructViewerHandle; it throws once FreeViewerHandle has zeroed
    /// it.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe TelveLix.RasterViewer.LTIViewer GetViewer(kp* handle) {
        var pointer = new IntPtr(*(long*)handle);
        GCHandle gcHandle = (GCHandle)pointer;
        return (TelveLix.RasterViewer.LTIViewer)gcHandle.Target;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreeViewerHandle(kp* handle) {
        var pointer = new IntPtr(*(long*)handle);
        GCHandle gcHandle = (GCHandle)pointer;
        gcHandle.Free();
        *(long*)handle = 0L;
    }

    /// <summary>
    /// Zeroing after bvp means a repeated release passes zero to bvp rather than the old pointer.
    /// </summary>
    internal static unsafe void ReleaseUShortBuffer(TelveLix.ko* buffer) {
        Module1.bvp((void*)(*(long*)buffer));
        *(long*)buffer = 0L;
    }

    /// <summary>
    /// Starts from 2, replaces it with 10 when bUseAuxXML is set, then ORs in 4 when bUseWorldFile
    /// is set. The results are (false, false) giving 2, (false, true) giving 10, (true, false)
    /// giving 6 and (true, true) giving 14.
    /// </summary>
    internal static TelveLix.GeoreferencingOverride GetGeoreferencingOverride([MarshalAs(UnmanagedType.U1)] bool bUseWorldFile, [MarshalAs(UnmanagedType.U1)] bool bUseAuxXML) {
        int georefOverride = 2;
        int auxOverride;
        if (!bUseAuxXML)
        {
            auxOverride = georefOverride;
        }
        else
        {
            auxOverride = 10;
        }

        georefOverride = auxOverride;
        if (bUseWorldFile)
        {
            georefOverride |= 4;
        }

        return (TelveLix.GeoreferencingOverride)georefOverride;
    }

    /// <summary>
    /// Views writer as a TIFFImageWriter at the same address and hands it to bxv.
    /// </summary>
    internal static unsafe void DestroyGeoTIFFImageWriter(TelveLix.GeoTIFFImageWriter* writer) {
        Module1.bxv((TelveLix.TIFFImageWriter*)writer);
    }

    /// <summary>
    /// Returns the holder's own address as a pointer-to-pointer, so callers can read or replace the
    /// stored filter pointer in place; the other Address methods below work the same way.
    /// </summary>
    internal static unsafe TelveLix.LTIDrawingFilter** DrawingFilterAddress(TelveLix.lf* holder) {
        return (TelveLix.LTIDrawingFilter**)holder;
    }

    /// <summary>
    /// Reads the 8-byte slot as a pointer; the other Get methods in this series do the same for
    /// their own types.
    /// </summary>
    internal static unsafe TelveLix.LTIDrawingFilter* GetDrawingFilter(TelveLix.lf* holder) {
        return (TelveLix.LTIDrawingFilter*)(*(long*)holder);
    }

    /// <summary>
    /// Fills the slot with ccl's result, overwriting any earlier pointer without releasing it; each
    /// Create method below follows this pattern with its own factory.
    /// </summary>
    internal static unsafe TelveLix.lf* CreateDrawingFilter(TelveLix.lf* holder) {
        *(long*)holder = (long)Module1.ccl();
        return holder;
    }

    internal static unsafe TelveLix.LTISwitchFilter** SwitchFilterAddress(TelveLix.lg* holder) {
        return (TelveLix.LTISwitchFilter**)holder;
    }

    internal static unsafe TelveLix.LTISwitchFilter* GetSwitchFilter(TelveLix.lg* holder) {
        return (TelveLix.LTISwitchFilter*)(*(long*)holder);
    }

    /// <summary>
    /// Slot filled from cbt.
    /// </summary>
    internal static unsafe TelveLix.lg* CreateSwitchFilter(TelveLix.lg* holder) {
        *(long*)holder = (long)Module1.cbt();
        return holder;
    }

    internal static unsafe TelveLix.LTIHistogramFilter** HistogramFilterAddress(TelveLix.lh* holder) {
        return (TelveLix.LTIHistogramFilter**)holder;
    }

    internal static unsafe TelveLix.LTIHistogramFilter* GetHistogramFilter(TelveLix.lh* holder) {
        return (TelveLix.LTIHistogramFilter*)(*(long*)holder);
    }

    /// <summary>
    /// Slot filled from bza.
    /// </summary>
    internal static unsafe TelveLix.lh* CreateHistogramFilter(TelveLix.lh* holder) {
        *(long*)holder = (long)Module1.bza();
        return holder;
    }

    internal static unsafe TelveLix.LTIGDALWarpFilter** GDALWarpFilterAddress(TelveLix.li* holder) {
        return (TelveLix.LTIGDALWarpFilter**)holder;
    }

    internal static unsafe TelveLix.LTIGDALWarpFilter* GetGDALWarpFilter(TelveLix.li* holder) {
        return (TelveLix.LTIGDALWarpFilter*)(*(long*)holder);
    }

    /// <summary>
    /// Slot filled from cak.
    /// </summary>
    internal static unsafe TelveLix.li* CreateGDALWarpFilter(TelveLix.li* holder) {
        *(long*)holder = (long)Module1.cak();
        return holder;
    }

    internal static unsafe TelveLix.LTIMultiResFilter** MultiResFilterAddress(TelveLix.lj* holder) {
        return (TelveLix.LTIMultiResFilter**)holder;
    }

    internal static unsafe TelveLix.LTIMultiResFilter* GetMultiResFilter(TelveLix.lj* holder) {
        return (TelveLix.LTIMultiResFilter*)(*(long*)holder);
    }

    /// <summary>
    /// Slot filled from byx.
    /// </summary>
    internal static unsafe TelveLix.lj* CreateMultiResFilter(TelveLix.lj* holder) {
        *(long*)holder = (long)Module1.byx();
        return holder;
    }

    internal static unsafe TelveLix.LTIEmbeddedImage** EmbeddedImageAddress(TelveLix.lk* holder) {
        return (TelveLix.LTIEmbeddedImage**)holder;
    }

    internal static unsafe TelveLix.LTIEmbeddedImage* GetEmbeddedImage(TelveLix.lk* holder) {
        return (TelveLix.LTIEmbeddedImage*)(*(long*)holder);
    }

    /// <summary>
    /// Slot filled from bze.
    /// </summary>
    internal static unsafe TelveLix.lk* CreateEmbeddedImage(TelveLix.lk* holder) {
        *(long*)holder = (long)Module1.bze();
        return holder;
    }

    /// <summary>
    /// Address and Get for the image stage slot follow the same reinterpretation as the filter
    /// holders.
    /// </summary>
    internal static unsafe TelveLix.LTIImageStage** ImageStageAddress(TelveLix.ll* holder) {
        return (TelveLix.LTIImageStage**)holder;
    }

    internal static unsafe TelveLix.LTIImageStage* GetImageStage(TelveLix.ll* holder) {
        return (TelveLix.LTIImageStage*)(*(long*)holder);
    }

    internal static unsafe TelveLix.LTITiledDelegate** TiledDelegateAddress(TelveLix.lm* holder) {
        return (TelveLix.LTITiledDelegate**)holder;
    }

    internal static unsafe TelveLix.LTITiledDelegate* GetTiledDelegate(TelveLix.lm* holder) {
        return (TelveLix.LTITiledDelegate*)(*(long*)holder);
    }

    /// <summary>
    /// Slot filled from bzc.
    /// </summary>
    internal static unsafe TelveLix.lm* CreateTiledDelegate(TelveLix.lm* holder) {
        *(long*)holder = (long)Module1.bzc();
        return holder;
    }

    internal static unsafe TelveLix.LTIWmsDelegate** WmsDelegateAddress(TelveLix.ln* holder) {
        return (TelveLix.LTIWmsDelegate**)holder;
    }

    internal static unsafe TelveLix.LTIWmsDelegate* GetWmsDelegate(TelveLix.ln* holder) {
        return (TelveLix.LTIWmsDelegate*)(*(long*)holder);
    }

    /// <summary>
    /// Slot filled from cbr.
    /// </summary>
    internal static unsafe TelveLix.ln* CreateWmsDelegate(TelveLix.ln* holder) {
        *(long*)holder = (long)Module1.cbr();
        return holder;
    }

    internal static unsafe TelveLix.Jpeg2000ReaderManager** Jpeg2000ReaderManagerAddress(TelveLix.lo* holder) {
        return (TelveLix.Jpeg2000ReaderManager**)holder;
    }

    internal static unsafe TelveLix.Jpeg2000ReaderManager* GetJpeg2000ReaderManager(TelveLix.lo* holder) {
        return (TelveLix.Jpeg2000ReaderManager*)(*(long*)holder);
    }

    /// <summary>
    /// Slot filled from cbj.
    /// </summary>
    internal static unsafe TelveLix.lo* CreateJpeg2000ReaderManager(TelveLix.lo* holder) {
        *(long*)holder = (long)Module1.cbj();
        return holder;
    }

    internal static unsafe TelveLix.LTIImageletReader** ImageletReaderAddress(TelveLix.lp* holder) {
        return (TelveLix.LTIImageletReader**)holder;
    }

    internal static unsafe TelveLix.LTIImageletReader* GetImageletReader(TelveLix.lp* holder) {
        return (TelveLix.LTIImageletReader*)(*(long*)holder);
    }

    /// <summary>
    /// Slot filled from cbg.
    /// </summary>
    internal static unsafe TelveLix.lp* CreateImageletReader(TelveLix.lp* holder) {
        *(long*)holder = (long)Module1.cbg();
        return holder;
    }

    internal static unsafe TelveLix.LTIImageServerDelegate** ImageServerDelegateAddress(TelveLix.lq* holder) {
        return (TelveLix.LTIImageServerDelegate**)holder;
    }

    internal static unsafe TelveLix.LTIImageServerDelegate* GetImageServerDelegate(TelveLix.lq* holder) {
        return (TelveLix.LTIImageServerDelegate*)(*(long*)holder);
    }

    /// <summary>
    /// Slot filled from cbz.
    /// </summary>
    internal static unsafe TelveLix.lq* CreateImageServerDelegate(TelveLix.lq* holder) {
        *(long*)holder = (long)Module1.cbz();
        return holder;
    }

    internal static unsafe TelveLix.LTIApplyPixelLookupTableFilter** ApplyPixelLookupTableFilterAddress(TelveLix.lr* holder) {
        return (TelveLix.LTIApplyPixelLookupTableFilter**)holder;
    }

    internal static unsafe TelveLix.LTIApplyPixelLookupTableFilter* GetApplyPixelLookupTableFilter(TelveLix.lr* holder) {
        return (TelveLix.LTIApplyPixelLookupTableFilter*)(*(long*)holder);
    }

    /// <summary>
    /// Slot filled from bzs.
    /// </summary>
    internal static unsafe TelveLix.lr* CreateApplyPixelLookupTableFilter(TelveLix.lr* holder) {
        *(long*)holder = (long)Module1.bzs();
        return holder;
    }

    internal static unsafe TelveLix.LTIDynamicRangeFilter** DynamicRangeFilterAddress(TelveLix.ls* holder) {
        return (TelveLix.LTIDynamicRangeFilter**)holder;
    }

    internal static unsafe TelveLix.LTIDynamicRangeFilter* GetDynamicRangeFilter(TelveLix.ls* holder) {
        return (TelveLix.LTIDynamicRangeFilter*)(*(long*)holder);
    }

    /// <summary>
    /// Slot filled from byg.
    /// </summary>
    internal static unsafe TelveLix.ls* CreateDynamicRangeFilter(TelveLix.ls* holder) {
        *(long*)holder = (long)Module1.byg();
        return holder;
    }

    internal static unsafe TelveLix.LidarImageReader** LidarImageReaderAddress(TelveLix.lt* holder) {
        return (TelveLix.LidarImageReader**)holder;
    }

    internal static unsafe TelveLix.LidarImageReader* GetLidarImageReader(TelveLix.lt* holder) {
        return (TelveLix.LidarImageReader*)(*(long*)holder);
    }

    /// <summary>
    /// Slot filled from cae.
    /// </summary>
    internal static unsafe TelveLix.lt* CreateLidarImageReader(TelveLix.lt* holder) {
        *(long*)holder = (long)Module1.cae();
        return holder;
    }

    internal static unsafe TelveLix.LTIRPCWarpFilter** RPCWarpFilterAddress(TelveLix.lu* holder) {
        return (TelveLix.LTIRPCWarpFilter**)holder;
    }

    internal static unsafe TelveLix.LTIRPCWarpFilter* GetRPCWarpFilter(TelveLix.lu* holder) {
        return (TelveLix.LTIRPCWarpFilter*)(*(long*)holder);
    }

    /// <summary>
    /// Slot filled from bzg.
    /// </summary>
    internal static unsafe TelveLix.lu* CreateRPCWarpFilter(TelveLix.lu* holder) {
        *(long*)holder = (long)Module1.bzg();
        return holder;
    }

    internal static unsafe TelveLix.ViewerImagerReader** ViewerImagerReaderAddress(TelveLix.lv* holder) {
        return (TelveLix.ViewerImagerReader**)holder;
    }

    internal static unsafe TelveLix.ViewerImagerReader* GetViewerImagerReader(TelveLix.lv* holder) {
        return (TelveLix.ViewerImagerReader*)(*(long*)holder);
    }

    /// <summary>
    /// Slot filled from bpj.
    /// </summary>
    internal static unsafe TelveLix.lv* CreateViewerImagerReader(TelveLix.lv* holder) {
        *(long*)holder = (long)Module1.bpj();
        return holder;
    }

    /// <summary>
    /// Same GCHandle read as the other Get methods; it fails on a slot zeroed by
    /// FreeHistogramHandler.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe TelveLix.RasterViewer.Pipeline.HistogramHandler GetHistogramHandler(lw* handle) {
        var pointer = new IntPtr(*(long*)handle);
        GCHandle gcHandle = (GCHandle)pointer;
        return (TelveLix.RasterViewer.Pipeline.HistogramHandler)gcHandle.Target;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreeHistogramHandler(lw* handle) {
        var pointer = new IntPtr(*(long*)handle);
        GCHandle gcHandle = (GCHandle)pointer;
        gcHandle.Free();
        *(long*)handle = 0L;
    }

    /// <summary>
    /// Allocates a Normal handle so handler stays reachable until FreeHistogramHandler runs.
    /// </summary>
    internal static unsafe lw* ConstructHistogramHandler(lw* handle, TelveLix.RasterViewer.Pipeline.HistogramHandler handler) {
        var pointer = (IntPtr)GCHandle.Alloc((object)handler);
        *(long*)handle = (long)pointer.ToPointer();
        return handle;
    }

    /// <summary>
    /// Passes every argument straight to FormatMessageW and returns its result, which is the number
    /// of characters written, or 0 on failure; nSize is counted in characters because lpBuffer is
    /// char*.
    /// </summary>
    internal static unsafe uint FormatMessage(uint dwFlags, void* lpSource, uint dwMessageId, uint dwLanguageId, char* lpBuffer, uint nSize, sbyte** Arguments) {
        return FormatMessageW(dwFlags, lpSource, dwMessageId, dwLanguageId, lpBuffer, nSize, Arguments);
    }

    /// <summary>
    /// Every Overlay input handler from here through OverlayKeyUp returns false, so no mouse or key
    /// event is reported as handled.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool OverlayLeftButtonDown(TelveLix.LTIViewer.Overlay* overlay, TelveLix.u* viewerPos, uint flags) {
        return false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool OverlayLeftButtonUp(TelveLix.LTIViewer.Overlay* overlay, TelveLix.u* viewerPos, uint flags) {
        return false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool OverlayLeftButtonDoubleClick(TelveLix.LTIViewer.Overlay* overlay, TelveLix.u* viewerPos, uint flags) {
        return false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool OverlayRightButtonDown(TelveLix.LTIViewer.Overlay* overlay, TelveLix.u* viewerPos, uint flags) {
        return false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool OverlayRightButtonUp(TelveLix.LTIViewer.Overlay* overlay, TelveLix.u* viewerPos, uint flags) {
        return false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool OverlayRightButtonDoubleClick(TelveLix.LTIViewer.Overlay* overlay, TelveLix.u* viewerPos, uint flags) {
        return false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool OverlayMouseMove(TelveLix.LTIViewer.Overlay* overlay, TelveLix.u* viewerPos, uint flags) {
        return false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool OverlayKeyDown(TelveLix.LTIViewer.Overlay* overlay, TelveLix.u* viewerPos, uint flags, int key) {
        return false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool OverlayKeyUp(TelveLix.LTIViewer.Overlay* overlay, TelveLix.u* viewerPos, uint flags, int key) {
        return false;
    }

    /// <summary>
    /// Empty body; nothing is drawn.
    /// </summary>
    internal static unsafe void OverlayDraw(TelveLix.LTIViewer.Overlay* overlay, TelveLix.aa* viewerRect) {

    }

    /// <summary>
    /// Reads the slot filled by ConstructObserverHandle; it throws once FreeObserverHandle has
    /// zeroed it.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe TelveLix.RasterViewer.LTIViewer.Observer GetObserver(nw* handle) {
        var pointer = new IntPtr(*(long*)handle);
        GCHandle gcHandle = (GCHandle)pointer;
        return (TelveLix.RasterViewer.LTIViewer.Observer)gcHandle.Target;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeObserverHandle(nw* handle) {
        var pointer = new IntPtr(*(long*)handle);
        GCHandle gcHandle = (GCHandle)pointer;
        gcHandle.Free();
        *(long*)handle = 0L;
    }

    /// <summary>
    /// Keeps observer reachable until FreeObserverHandle runs; the earlier slot value is
    /// overwritten without being freed.
    /// </summary>
    internal static unsafe nw* ConstructObserverHandle(nw* handle, TelveLix.RasterViewer.LTIViewer.Observer observer) {
        var pointer = (IntPtr)GCHandle.Alloc((object)observer);
        *(long*)handle = (long)pointer.ToPointer();
        return handle;
    }

    /// <summary>
    /// Pairs with GetViewer and FreeViewerHandle through the same kp slot.
    /// </summary>
    internal static unsafe kp* ConstructViewerHandle(kp* handle, TelveLix.RasterViewer.LTIViewer viewer) {
        var pointer = (IntPtr)GCHandle.Alloc((object)viewer);
        *(long*)handle = (long)pointer.ToPointer();
        return handle;
    }

    /// <summary>
    /// Reads the slot filled by ConstructOverlayHandle; it throws after FreeOverlayHandle.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe TelveLix.RasterViewer.LTIViewer.Overlay GetOverlay(nx* handle) {
        var pointer = new IntPtr(*(long*)handle);
        GCHandle gcHandle = (GCHandle)pointer;
        return (TelveLix.RasterViewer.LTIViewer.Overlay)gcHandle.Target;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeOverlayHandle(nx* handle) {
        var pointer = new IntPtr(*(long*)handle);
        GCHandle gcHandle = (GCHandle)pointer;
        gcHandle.Free();
        *(long*)handle = 0L;
    }

    /// <summary>
    /// Keeps overlay reachable until FreeOverlayHandle releases it.
    /// </summary>
    internal static unsafe nx* ConstructOverlayHandle(nx* handle, TelveLix.RasterViewer.LTIViewer.Overlay overlay) {
        var pointer = (IntPtr)GCHandle.Alloc((object)overlay);
        *(long*)handle = (long)pointer.ToPointer();
        return handle;
    }

    /// <summary>
    /// Always returns 0 without reading reader.
    /// </summary>
    internal static unsafe uint GetReaderStatus(TelveLix.ViewerImagerReader* reader) {
        return 0u;
    }

    /// <summary>
    /// Always returns null, so callers must handle a null table.
    /// </summary>
    internal static unsafe TelveLix.LTIPixelLookupTable* GetPixelLookupTable(TelveLix.LTIViewerImageStageManager* manager, uint index) {
        return null;
    }

    /// <summary>
    /// Passes the buffer holder to bro; the slot is not touched here.
    /// </summary>
    internal static unsafe void DestroyUIntBuffer(TelveLix.pk* buffer) {
        Module1.bro(buffer);
    }

    /// <summary>
    /// Stores ptr unchanged in the holder's slot.
    /// </summary>
    internal static unsafe TelveLix.pk* ConstructUIntBuffer(TelveLix.pk* buffer, uint* ptr) {
        *(long*)buffer = (long)ptr;
        return buffer;
    }

    /// <summary>
    /// Same GCHandle read as the other Get methods; a zero slot makes the conversion throw before
    /// the cast.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe TelveLix.RasterViewer.LTIViewerImageStageManager GetImageStageManager(pl* handle) {
        var pointer = new IntPtr(*(long*)handle);
        GCHandle gcHandle = (GCHandle)pointer;
        return (TelveLix.RasterViewer.LTIViewerImageStageManager)gcHandle.Target;
    }
}
