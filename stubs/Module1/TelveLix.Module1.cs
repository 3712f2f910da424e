// Stand-in for the native engine and the C++ runtime behind TelveLix.dll: the Module1 functions and statics
// that TelveLix.dll calls and that were native code. Engine objects are the NativeEngine stand-in's types.
using System;
using System.Runtime.InteropServices;
using CrtImplementationDetails;
using NativeEngine;

namespace CrtImplementationDetails
{
    /// <summary>Marks this module: ResolveMethodPointer resolves tokens against the module holding this type.</summary>
    internal class ThisModule { }
}

internal unsafe partial class Module1
{
    // ---- C++/CLI start-up state ----
    internal static int InitState;
    internal static int InitDepth;
    internal static Progress InitProgress;
    internal static Progress ExitProgress;
    internal static Progress ThreadProgress;
    internal static Progress ShutdownProgress;
    internal static bool HandlersRegistered;
    internal static int UnloadOnceFlag;
    /// <summary>GCHandle (as a pointer) of the start-up lock object.</summary>
    internal static void* StoredValue;
    internal static delegate*<void>* __onexitbegin_app_domain;
    internal static delegate*<void>* __onexitend_app_domain;
    internal static ulong __exit_list_size_app_domain;
    /// <summary>The default domain's exit list (begin, end, size) and its flags.</summary>
    internal static delegate*<void>* azb;
    internal static delegate*<void>* azf;
    internal static ulong azc;
    internal static bool awp;
    internal static bool awr;
    internal static int aws;
    internal static bool awu;
    internal static bool awx;
    internal static __scrt_native_startup_state __scrt_current_native_startup_state;
    internal static uint __scrt_native_dllmain_reason;
    private static readonly ulong PointerCookie = (ulong)(Environment.TickCount | 1) * 0x9E3779B97F4A7C15ul;

    // ---- memory ----
    internal static void @delete(void* block, ulong size) { NativeHeap.Free(block); }

    internal static void delete(void* block, int size) { NativeHeap.Free(block); }

    internal static void* baz(ulong count, ulong size, bool zero) { return NativeHeap.Allocate(count * size); }

    internal static void bba(void* block, ulong count, ulong size) { Marshal.FreeHGlobal((IntPtr)block); }

    internal static void* buc(ulong size) { return NativeHeap.Allocate(size); }

    /// <summary>Frees a buffer; null is ignored.</summary>
    internal static void bvp(void* block)
    {
        if (block != null)
            Marshal.FreeHGlobal((IntPtr)block);
    }

    internal static void bro(TelveLix.pk* buffer)
    {
        bvp((void*)buffer->handle);
        buffer->handle = IntPtr.Zero;
    }

    internal static void* memmove(void* destination, void* source, ulong count)
    {
        Buffer.MemoryCopy(source, destination, count, count);
        return destination;
    }

    /// <summary>Destroys count elements of size bytes, last first.</summary>
    internal static void __ehvec_dtor(void* ptr, ulong size, ulong count, delegate*<void*, void> destructor)
    {
        // If a destructor throws, the loop stops and the lower elements are never destroyed,
        // whereas the C runtime's __ehvec_dtor goes on to destroy the remaining elements before
        // the exception leaves.
        for (ulong i = count; i > 0; i--)
            destructor((byte*)ptr + (i - 1) * size);
    }

    internal static void __ExceptionPtrCopy(void* target, void* source)
    {
        object exception = NativeHeap.State(source);
        if (exception == null)
            NativeHeap.Detach(target);
        else
            NativeHeap.Attach(target, exception);
    }

    internal static void __ExceptionPtrDestroy(void* target) { NativeHeap.Detach(target); }

    /// <summary>std::string assign: count chars of right from pos (count past the end takes the rest).</summary>
    internal static void beq(std.ci* target, std.ci* right, ulong pos, ulong count)
    {
        string s = NativeHeap.State<string>(right) ?? "";
        // A pos past the end of right is clamped here and gives an empty string, whereas
        // std::string assign throws std::out_of_range when pos is greater than the source's size.
        int start = (int)Math.Min(pos, (ulong)s.Length);
        NativeHeap.Attach(target, s.Substring(start, (int)Math.Min(count, (ulong)(s.Length - start))));
    }

    internal static void bum(TelveLix.LTUtilMutex* mutex) { mutex->@lock(); }

    internal static void bun(ulong mutex) { ((TelveLix.LTUtilMutex*)mutex)->unlock(); }

    // ---- engine objects ----
    internal static void bug(TelveLix.LTIScene* scene, double x, double y, double width, double height, double mag)
    {
        scene->construct(x, y, width, height, mag);
    }

    internal static double buh(TelveLix.LTIScene* scene) { return scene->getMag(); }
    internal static double bui(TelveLix.LTIScene* scene) { return scene->getUpperLeftCol(); }
    internal static double buj(TelveLix.LTIScene* scene) { return scene->getUpperLeftRow(); }
    internal static double buk(TelveLix.LTIScene* scene) { return scene->getWidth(); }
    internal static double bul(TelveLix.LTIScene* scene) { return scene->getHeight(); }

    internal static double bvf(TelveLix.LTIGeoCoord* geo) { return geo->getX_UL(); }
    internal static double bvg(TelveLix.LTIGeoCoord* geo) { return geo->getY_UL(); }
    internal static double bvh(TelveLix.LTIGeoCoord* geo) { return geo->getX_Res(); }
    internal static double bvi(TelveLix.LTIGeoCoord* geo) { return geo->getY_Res(); }
    internal static double bvj(TelveLix.LTIGeoCoord* geo) { return geo->getX_Rot(); }
    internal static double bvk(TelveLix.LTIGeoCoord* geo) { return geo->getY_Rot(); }
    internal static sbyte* bvl(TelveLix.LTIGeoCoord* geo) { return geo->getWKT(); }

    internal static ulong bwd(TelveLix.LTIPixel* pixel) { return pixel->getNumBands(); }
    internal static TelveLix.LTISample* bvc(TelveLix.LTIPixel* pixel, ushort band) { return pixel->getSample(band); }
    internal static int bwa(TelveLix.LTISample* sample) { return sample->getDataType(); }
    internal static TelveLix.Types.LTIColor bwb(TelveLix.LTISample* sample) { return (TelveLix.Types.LTIColor)sample->getColor(); }
    internal static double bwc(TelveLix.LTISample* sample) { return sample->getValue(); }

    internal static int bwe(TelveLix.LTISceneBuffer* buffer) { return buffer->getNumCols(); }
    internal static int bwf(TelveLix.LTISceneBuffer* buffer) { return buffer->getNumRows(); }
    internal static void bxt(TelveLix.LTISceneBuffer* buffer) { buffer->Destructor(); }

    internal static void bvu(TelveLix.LTIReprojectPointToMGRS* reprojector) { reprojector->Destructor(); }
    internal static void DestroyReprojector(TelveLix.LTIReprojectPointToMGRS* reprojector) { reprojector->Destructor(); }

    internal static double distance(TelveLix.LTIReprojectPointToMGRS* reprojector, double x1, double y1, double x2, double y2)
    {
        return reprojector->distance(x1, y1, x2, y2);
    }

    internal static void bxv(TelveLix.TIFFImageWriter* writer) { NativeHeap.Detach(writer); }

    // filter and reader factories: new stages that get their source when the pipeline is built
    internal static void* ccl() { return TelveLix.LTIDrawingFilter.create(); }
    internal static void* cbt() { return TelveLix.LTIImageStage.create(); }
    internal static void* bza() { return TelveLix.LTIImageStage.create(); }
    internal static void* cak() { return TelveLix.LTIImageStage.create(); }
    internal static void* byx() { return TelveLix.LTIImageStage.create(); }
    internal static void* bze() { return TelveLix.LTIImageStage.create(); }
    internal static void* bzc() { return TelveLix.LTIImageStage.create(); }
    internal static void* cbr() { return TelveLix.LTIImageStage.create(); }
    internal static void* cbj() { return TelveLix.LTIImageStage.create(); }
    internal static void* cbg() { return TelveLix.LTIImageStage.create(); }
    internal static void* cbz() { return TelveLix.LTIImageStage.create(); }
    internal static void* bzs() { return TelveLix.LTIImageStage.create(); }
    internal static void* byg() { return TelveLix.LTIImageStage.create(); }
    internal static void* cae() { return TelveLix.LTIImageStage.create(); }
    internal static void* bzg() { return TelveLix.LTIImageStage.create(); }
    internal static void* bpj() { return TelveLix.LTIImageStage.create(); }

    /// <summary>FORMAT_MESSAGE_FROM_SYSTEM text of a status code into buffer (allocated when flag 0x100 is set).</summary>
    internal static uint FormatMessageW(uint flags, void* source, uint messageId, uint languageId, char* buffer, uint size, sbyte** arguments)
    {
        // Source, languageId and arguments are ignored, and every flag but 0x100 is treated as
        // FORMAT_MESSAGE_FROM_SYSTEM, whereas Windows FormatMessageW honours them, for example by
        // taking the text from source under FORMAT_MESSAGE_FROM_STRING.
        string text = new System.ComponentModel.Win32Exception((int)messageId).Message;
        if ((flags & 0x100u) != 0u)
        {
            char* allocated = (char*)Marshal.StringToHGlobalUni(text);
            *(char**)buffer = allocated;
            return (uint)text.Length;
        }
        if (size == 0u)
            return 0u;
        // A message longer than size - 1 characters is cut to fit here, whereas Windows
        // FormatMessageW fails and returns 0 when the buffer is too small.
        int n = Math.Min(text.Length, (int)size - 1);
        for (int i = 0; i < n; i++)
            buffer[i] = text[i];
        buffer[n] = '\0';
        return (uint)n;
    }

    // ---- C++/CLI start-up ----
    internal static void* EncodePointer(void* pointer) { return (void*)((ulong)pointer ^ PointerCookie); }

    private static void* DecodePointer(void* pointer) { return (void*)((ulong)pointer ^ PointerCookie); }

    /// <summary>Runs an (encoded) exit list last entry first, then frees it.</summary>
    private static void RunExitList(ref delegate*<void>* begin, ref delegate*<void>* end)
    {
        if (begin == null)
            return;
        delegate*<void>* first = (delegate*<void>*)DecodePointer(begin);
        delegate*<void>* last = (delegate*<void>*)DecodePointer(end);
        while (last > first)
        {
            last--;
            if (*last != null)
                (*last)();
        }
        Marshal.FreeHGlobal((IntPtr)first);
        begin = null;
        end = null;
    }

    internal static void _app_exit_callback() { RunExitList(ref __onexitbegin_app_domain, ref __onexitend_app_domain); }

    internal static void _exit_callback() { RunExitList(ref azb, ref azf); }

    /// <summary>C runtime exit without ending the process: flushes the standard streams.</summary>
    internal static void _cexit()
    {
        // Only the console streams are flushed here, whereas the C runtime's _cexit also runs the
        // registered atexit and onexit functions and flushes every open stream.
        Console.Out.Flush();
        Console.Error.Flush();
    }

    /// <summary>No native DllMain or native CRT runs in this module, so native start-up never pends.</summary>
    internal static bool bsg() { return false; }

    internal static bool bsh() { return false; }

    /// <summary>Default domain start-up: its exit list.</summary>
    internal static void bsk()
    {
        _initatexit_m();
        awr = true;
        awx = true;
    }

    /// <summary>The module's start-up: default domain, this domain's exit list, unload events.</summary>
    internal static void bsy(LanguageSupport* a)
    {
        InitializeAppDomain(a);
        _initatexit_app_domain();
        RegisterUnloadEvents(a);
        HandlersRegistered = true;
        InitState = 1;
        awp = true;
    }

    /// <summary>Last unload of the module: the default domain's exit callbacks.</summary>
    internal static void btb() { RunExitCallbacks(null); }

    internal static void bto(object value) { StoredValue = GCHandle.ToIntPtr(GCHandle.Alloc(value)).ToPointer(); }

    internal static object btp()
    {
        return StoredValue == null ? null : GCHandle.FromIntPtr((IntPtr)StoredValue).Target;
    }

    internal static void btq()
    {
        if (StoredValue != null)
            GCHandle.FromIntPtr((IntPtr)StoredValue).Free();
        StoredValue = null;
    }
}
