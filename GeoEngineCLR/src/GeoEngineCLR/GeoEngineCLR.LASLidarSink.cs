/*
 * Wraps a native TelveLix.LASLidarSink for managed code: LasSinkBase holds the native pointer, and
 * MLASLidarSink either builds a new native sink through create or adopts an existing one through
 * wrap. Both routes end in the same constructor, which passes the pointer and its ownership flag
 * up to the MLidarSink base.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using GeoEngineCLR;
#pragma warning disable 1591

namespace GeoEngineCLR {
[DefaultMember("Item")]
public abstract unsafe partial class LasSinkBase : MLidarSink
{
    private TelveLix.LASLidarSink* m_imp;
    public TelveLix.LASLidarSink* getImp() { return m_imp; }
}

[DefaultMember("Item")]
public unsafe class MLASLidarSink : LasSinkBase
{
    public MLASLidarSink (TelveLix.LASLidarSink* imp, [MarshalAs(UnmanagedType.U1)] bool ownimp) : base(imp, ownimp)
    {
    }

    public IntPtr getIntPtrImp()
    {
        IntPtr res = new IntPtr(getImp());

        return res;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public override bool Equals(object obj) => Module1.LasLidarSinkEquals(this, obj as MLASLidarSink);
    public static MLASLidarSink  wrap(TelveLix.LASLidarSink* imp, [MarshalAs(UnmanagedType.U1)] bool ownimp) {
    return new GeoEngineCLR.MLASLidarSink (imp, ownimp);
    }

    public static MLASLidarSink  create() {
    // The 16 bytes reserved here and released in finally must stay equal. disposeSuccess2 turns
    // true only after the native create returns, so a throw frees the buffer, while success hands
    // it to the wrapper with ownimp true. A null allocation skips the native call and still yields
    // a wrapper, around a null pointer.
    TelveLix.LASLidarSink* tmp1 = (TelveLix.LASLidarSink*)global::Module1.AllocateMemory(16);
    bool disposeSuccess2 = false;
    try {
    TelveLix.LASLidarSink* retVal = tmp1 == ((TelveLix.LASLidarSink*)0)
        ? ((TelveLix.LASLidarSink*)0)
        : Module1.GeoEngineCLR_MLASLidarSink_create(tmp1);
    disposeSuccess2 = true;
    return new GeoEngineCLR.MLASLidarSink (retVal, true);
    }
    finally  {
    if (!disposeSuccess2) global::Module1.delete(tmp1, 16);
    }

    }

    public enum VersionType
    {
      LAS_ANY,
      LAS_1_0,
      LAS_1_1,
      LAS_1_2,
      LAS_1_3,
      LAS_1_4
    };
}

}

#pragma warning restore 1591
