/*
 * Wraps a native TelveLix.TXTLidarSource as a single lidar source through TxtSourceBase. create
 * builds a new native source in 144 bytes, always passing true as the extra argument of the native
 * create, and hands ownership to the wrapper; wrap adopts a given pointer. ForceFullInit reads and
 * writes the native setting directly.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using GeoEngineCLR;
#pragma warning disable 1591

namespace GeoEngineCLR {
[DefaultMember("Item")]
public abstract unsafe partial class TxtSourceBase : MSingleLidarSource
{
    private TelveLix.TXTLidarSource* m_imp;
    public TelveLix.TXTLidarSource* getImp() { return m_imp; }
}

[DefaultMember("Item")]
public unsafe partial class MTXTLidarSource : TxtSourceBase
{
    public MTXTLidarSource (TelveLix.TXTLidarSource* imp, [MarshalAs(UnmanagedType.U1)] bool ownimp) : base(imp, ownimp)
    {
    }

    public IntPtr getIntPtrImp()
    {
        IntPtr res = new IntPtr(getImp());

        return res;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public override bool Equals(object obj) => Module1.TxtLidarSourceEquals(this, obj as MTXTLidarSource);
    public static MTXTLidarSource  create() {
    // The 144 bytes must match the size given to delete; the buffer is freed only when the native
    // create throws before disposeSuccess2 is set.
    TelveLix.TXTLidarSource* tmp1 = (TelveLix.TXTLidarSource*)global::Module1.AllocateMemory(144);
    bool disposeSuccess2 = false;
    try {
    TelveLix.TXTLidarSource* retVal = tmp1 == ((TelveLix.TXTLidarSource*)0)
        ? ((TelveLix.TXTLidarSource*)0)
        : Module1.GeoEngineCLR_MTXTLidarSource_create(tmp1, true);
    disposeSuccess2 = true;
    return new GeoEngineCLR.MTXTLidarSource (retVal, true);
    }
    finally  {
    if (!disposeSuccess2) global::Module1.delete(tmp1, 144);
    }

    }

    public static MTXTLidarSource  wrap(TelveLix.TXTLidarSource* imp, [MarshalAs(UnmanagedType.U1)] bool ownimp) {
    return new GeoEngineCLR.MTXTLidarSource (imp, ownimp);
    }

    /// <summary>
    /// No value is cached on the managed side and the accessor itself raises no PropertyChanged;
    /// each get and set goes straight to the native source, with the bool marshaled as one byte.
    /// </summary>
    public bool ForceFullInit { get { return Module1.GeoEngineCLR_MTXTLidarSource_getForceFullInit(getImp()); } [param: MarshalAs(UnmanagedType.U1)] set { Module1.GeoEngineCLR_MTXTLidarSource_setForceFullInit(getImp(), value); } }
}

}
#pragma warning restore 1591
