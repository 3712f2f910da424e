/*
 * Managed wrapper for a native TelveLix.LAZLidarSink, built like the LAS sink: LazSinkBase keeps
 * the native pointer, create allocates and initializes a fresh native sink that the wrapper owns,
 * and wrap adopts a pointer the caller already has, with the ownership the caller states.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using GeoEngineCLR;
#pragma warning disable 1591

namespace GeoEngineCLR {
[DefaultMember("Item")]
public abstract unsafe partial class LazSinkBase : MLidarSink
{
    private TelveLix.LAZLidarSink* m_imp;
    public TelveLix.LAZLidarSink* getImp() { return m_imp; }
}

[DefaultMember("Item")]
public unsafe class MLAZLidarSink : LazSinkBase
{
    public MLAZLidarSink (TelveLix.LAZLidarSink* imp, [MarshalAs(UnmanagedType.U1)] bool ownimp) : base(imp, ownimp)
    {
    }

    public IntPtr getIntPtrImp()
    {
        IntPtr res = new IntPtr(getImp());

        return res;
    }

    /// <summary>
    /// Any object that is not an MLAZLidarSink reaches LazLidarSinkEquals as null, since the as
    /// cast yields null instead of throwing.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public override bool Equals(object obj) => Module1.LazLidarSinkEquals(this, obj as MLAZLidarSink);
    public static MLAZLidarSink  wrap(TelveLix.LAZLidarSink* imp, [MarshalAs(UnmanagedType.U1)] bool ownimp) {
    return new GeoEngineCLR.MLAZLidarSink (imp, ownimp);
    }

    public static MLAZLidarSink  create() {
    // Allocation and release both use 16 bytes; the buffer is freed only if the native create
    // throws before disposeSuccess2 is set.
    TelveLix.LAZLidarSink* tmp1 = (TelveLix.LAZLidarSink*)global::Module1.AllocateMemory(16);
    bool disposeSuccess2 = false;
    try {
    TelveLix.LAZLidarSink* retVal = tmp1 == ((TelveLix.LAZLidarSink*)0)
        ? ((TelveLix.LAZLidarSink*)0)
        : Module1.GeoEngineCLR_MLAZLidarSink_create(tmp1);
    disposeSuccess2 = true;
    return new GeoEngineCLR.MLAZLidarSink (retVal, true);
    }
    finally  {
    if (!disposeSuccess2) global::Module1.delete(tmp1, 16);
    }

    }

    public enum VersionType
    {
        /// <summary>
        /// Members take the values 0 to 5 in declaration order, so LAZ_ANY is 0 and is the enum's
        /// default value.
        /// </summary>
        LAZ_ANY,
        LAZ_1_0,
        LAZ_1_1,
        LAZ_1_2,
        LAZ_1_3,
        LAZ_1_4
    };
}

}

#pragma warning restore 1591
