/*
 * Wraps a native TelveLix.PDALLidarSink: PdalSinkBase stores the pointer, and MPDALLidarSink
 * creates a new native sink or adopts one through wrap, handing pointer and ownership flag on to
 * MLidarSink. Equality is decided by PdalLidarSinkEquals.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using GeoEngineCLR;
#pragma warning disable 1591

namespace GeoEngineCLR {
[DefaultMember("Item")]
public abstract unsafe partial class PdalSinkBase : MLidarSink
{
    private TelveLix.PDALLidarSink* m_imp;
    public TelveLix.PDALLidarSink* getImp() { return m_imp; }
}

[DefaultMember("Item")]
public unsafe class MPDALLidarSink : PdalSinkBase
{
    public MPDALLidarSink (TelveLix.PDALLidarSink* imp, [MarshalAs(UnmanagedType.U1)] bool ownimp) : base(imp, ownimp)
    {
    }

    public IntPtr getIntPtrImp()
    {
        IntPtr res = new IntPtr(getImp());

        return res;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public override bool Equals(object obj) => Module1.PdalLidarSinkEquals(this, obj as MPDALLidarSink);
    public static MPDALLidarSink  create() {
    // This sink takes only 8 bytes, allocated here and freed with the same size only if the native
    // create throws; after that the wrapper owns the buffer.
    TelveLix.PDALLidarSink* tmp1 = (TelveLix.PDALLidarSink*)global::Module1.AllocateMemory(8);
    bool disposeSuccess2 = false;
    try {
    TelveLix.PDALLidarSink* retVal = tmp1 == ((TelveLix.PDALLidarSink*)0)
        ? ((TelveLix.PDALLidarSink*)0)
        : Module1.GeoEngineCLR_MPDALLidarSink_create(tmp1);
    disposeSuccess2 = true;
    return new GeoEngineCLR.MPDALLidarSink (retVal, true);
    }
    finally  {
    if (!disposeSuccess2) global::Module1.delete(tmp1, 8);
    }

    }

    public static MPDALLidarSink  wrap(TelveLix.PDALLidarSink* imp, [MarshalAs(UnmanagedType.U1)] bool ownimp) {
    return new GeoEngineCLR.MPDALLidarSink (imp, ownimp);
    }
}

}

#pragma warning restore 1591
