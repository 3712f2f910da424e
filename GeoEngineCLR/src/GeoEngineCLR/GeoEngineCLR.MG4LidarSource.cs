/*
 * Wraps a native MG4 lidar source in a managed MSingleLidarSource subclass. create allocates
 * native memory and runs the native constructor through Module1, then hands the pointer to a
 * wrapper marked as its owner. wrap adopts an existing pointer, with ownership chosen by the
 * caller. Equality is decided by Module1.Mg4LidarSourceEquals, not by reference.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using GeoEngineCLR;
#pragma warning disable 1591

namespace GeoEngineCLR {
[DefaultMember("Item")]
public abstract unsafe partial class Mg4SourceBase : MSingleLidarSource
{
    private TelveLix.MG4LidarSource* m_imp;
    public TelveLix.MG4LidarSource* getImp() { return m_imp; }
}

[DefaultMember("Item")]
public unsafe class MMG4LidarSource : Mg4SourceBase
{
    public MMG4LidarSource (TelveLix.MG4LidarSource* imp, [MarshalAs(UnmanagedType.U1)] bool ownimp) : base(imp, ownimp)
    {
    }

    /// <summary>
    /// Exposes the native pointer as an IntPtr for code without an unsafe context; it is
    /// IntPtr.Zero when create's allocation returned null.
    /// </summary>
    public IntPtr getIntPtrImp()
    {
        IntPtr res = new IntPtr(getImp());

        return res;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public override bool Equals(object obj) => Module1.Mg4LidarSourceEquals(this, obj as MMG4LidarSource);
    /// <summary>
    /// Allocates 120 bytes and constructs the MG4 source in place; the wrapper owns the result.
    /// </summary>
    public static MMG4LidarSource  create() {
    TelveLix.MG4LidarSource* tmp1 = (TelveLix.MG4LidarSource*)global::Module1.AllocateMemory(120);
    // Stays false until construction returns, so the finally block can tell a throw from success.
    bool disposeSuccess2 = false;
    try {
    // A null allocation returns a wrapper around null rather than throwing.
    TelveLix.MG4LidarSource* retVal = tmp1 == ((TelveLix.MG4LidarSource*)0)
        ? ((TelveLix.MG4LidarSource*)0)
        : Module1.GeoEngineCLR_MMG4LidarSource_create(tmp1);
    disposeSuccess2 = true;
    return new GeoEngineCLR.MMG4LidarSource (retVal, true);
    }
    finally  {
    // Frees the 120 bytes only when construction threw.
    if (!disposeSuccess2) global::Module1.delete(tmp1, 120);
    }

    }

    public static MMG4LidarSource  wrap(TelveLix.MG4LidarSource* imp, [MarshalAs(UnmanagedType.U1)] bool ownimp) {
    return new GeoEngineCLR.MMG4LidarSource (imp, ownimp);
    }
}

}

#pragma warning restore 1591
