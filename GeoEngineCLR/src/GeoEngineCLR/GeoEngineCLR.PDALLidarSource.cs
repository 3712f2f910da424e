/*
 * Wraps a native TelveLix.PDALLidarSource as a single lidar source, deriving from
 * MSingleLidarSource through PdalSourceBase. New sources come from create, which allocates 120
 * bytes and gives the wrapper ownership; existing ones are adopted through wrap with the caller's
 * ownership flag.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using GeoEngineCLR;
#pragma warning disable 1591

namespace GeoEngineCLR {
[DefaultMember("Item")]
public abstract unsafe partial class PdalSourceBase : MSingleLidarSource
{
    private TelveLix.PDALLidarSource* m_imp;
    public TelveLix.PDALLidarSource* getImp() { return m_imp; }
}

[DefaultMember("Item")]
public unsafe class MPDALLidarSource : PdalSourceBase
{
    public MPDALLidarSource (TelveLix.PDALLidarSource* imp, [MarshalAs(UnmanagedType.U1)] bool ownimp) : base(imp, ownimp)
    {
    }

    public IntPtr getIntPtrImp()
    {
        IntPtr res = new IntPtr(getImp());

        return res;
    }

    /// <summary>
    /// A null or differently typed argument reaches PdalLidarSourceEquals as null through the as
    /// cast.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public override bool Equals(object obj) => Module1.PdalLidarSourceEquals(this, obj as MPDALLidarSource);
    public static MPDALLidarSource  create() {
    // The 120 bytes are released by the finally block only when the native create throws, using
    // the same size.
    TelveLix.PDALLidarSource* tmp1 = (TelveLix.PDALLidarSource*)global::Module1.AllocateMemory(120);
    bool disposeSuccess2 = false;
    try {
    TelveLix.PDALLidarSource* retVal = tmp1 == ((TelveLix.PDALLidarSource*)0)
        ? ((TelveLix.PDALLidarSource*)0)
        : Module1.GeoEngineCLR_MPDALLidarSource_create(tmp1);
    disposeSuccess2 = true;
    return new GeoEngineCLR.MPDALLidarSource (retVal, true);
    }
    finally  {
    if (!disposeSuccess2) global::Module1.delete(tmp1, 120);
    }

    }

    public static MPDALLidarSource  wrap(TelveLix.PDALLidarSource* imp, [MarshalAs(UnmanagedType.U1)] bool ownimp) {
    return new GeoEngineCLR.MPDALLidarSource (imp, ownimp);
    }
}

}

#pragma warning restore 1591
