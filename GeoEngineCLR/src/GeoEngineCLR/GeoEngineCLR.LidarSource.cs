/*
 * Managed wrapper for a native TelveLix.LAZLidarSource, a source rather than a sink, deriving from
 * LazSourceBase. create builds a new native source in a 120-byte buffer that the wrapper then
 * owns; wrap adopts an existing pointer with the ownership the caller states.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using GeoEngineCLR;
#pragma warning disable 1591

namespace GeoEngineCLR {
[DefaultMember("Item")]
public unsafe class MLAZLidarSource : LazSourceBase
{
    public MLAZLidarSource (TelveLix.LAZLidarSource* imp, [MarshalAs(UnmanagedType.U1)] bool ownimp) : base(imp, ownimp)
    {
    }

    public IntPtr getIntPtrImp()
    {
        IntPtr res = new IntPtr(getImp());

        return res;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public override bool Equals(object obj) => Module1.LazLidarSourceEquals(this, obj as MLAZLidarSource);
    public static MLAZLidarSource  create() {
    // This 120 must equal the size passed to delete below; if the native create throws, the buffer
    // is released and no wrapper is made.
    TelveLix.LAZLidarSource* tmp1 = (TelveLix.LAZLidarSource*)global::Module1.AllocateMemory(120);
    bool disposeSuccess2 = false;
    try {
    TelveLix.LAZLidarSource* retVal = tmp1 == ((TelveLix.LAZLidarSource*)0)
        ? ((TelveLix.LAZLidarSource*)0)
        : Module1.GeoEngineCLR_MLAZLidarSource_create(tmp1);
    disposeSuccess2 = true;
    return new GeoEngineCLR.MLAZLidarSource (retVal, true);
    }
    finally  {
    if (!disposeSuccess2) global::Module1.delete(tmp1, 120);
    }

    }

    public static MLAZLidarSource  wrap(TelveLix.LAZLidarSource* imp, [MarshalAs(UnmanagedType.U1)] bool ownimp) {
    return new GeoEngineCLR.MLAZLidarSource (imp, ownimp);
    }
}

}
#pragma warning restore 1591
