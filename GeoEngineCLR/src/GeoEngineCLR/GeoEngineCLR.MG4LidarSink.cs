/*
 * Lets managed code create or adopt a native TelveLix.MG4LidarSink. Mg4SinkBase stores the
 * pointer, and create, wrap and direct construction all go through the MMG4LidarSink constructor,
 * which passes pointer and ownership flag to the MLidarSink base.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using GeoEngineCLR;
#pragma warning disable 1591

namespace GeoEngineCLR {
[DefaultMember("Item")]
public abstract unsafe partial class Mg4SinkBase : MLidarSink
{
    private TelveLix.MG4LidarSink* m_imp;
    public TelveLix.MG4LidarSink* getImp() { return m_imp; }
}

[DefaultMember("Item")]
public unsafe partial class MMG4LidarSink : Mg4SinkBase
{
    public MMG4LidarSink (TelveLix.MG4LidarSink* imp, [MarshalAs(UnmanagedType.U1)] bool ownimp) : base(imp, ownimp)
    {
    }

    /// <summary>
    /// Returns the native pointer as an IntPtr so callers without unsafe code can pass it on; the
    /// ownership flag of this wrapper is not changed.
    /// </summary>
    public IntPtr getIntPtrImp()
    {
        IntPtr res = new IntPtr(getImp());

        return res;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public override bool Equals(object obj) => Module1.Mg4LidarSinkEquals(this, obj as MMG4LidarSink);
    public static MMG4LidarSink  create() {
    // The MG4 sink needs 184 bytes, matched by the delete in finally, which releases them only
    // when the native create threw.
    TelveLix.MG4LidarSink* tmp1 = (TelveLix.MG4LidarSink*)global::Module1.AllocateMemory(184);
    bool disposeSuccess2 = false;
    try {
    TelveLix.MG4LidarSink* retVal = tmp1 == ((TelveLix.MG4LidarSink*)0)
        ? ((TelveLix.MG4LidarSink*)0)
        : Module1.GeoEngineCLR_MMG4LidarSink_create(tmp1);
    disposeSuccess2 = true;
    return new GeoEngineCLR.MMG4LidarSink (retVal, true);
    }
    finally  {
    if (!disposeSuccess2) global::Module1.delete(tmp1, 184);
    }

    }

    public static MMG4LidarSink  wrap(TelveLix.MG4LidarSink* imp, [MarshalAs(UnmanagedType.U1)] bool ownimp) {
    return new GeoEngineCLR.MMG4LidarSink (imp, ownimp);
    }
}

}

#pragma warning restore 1591
