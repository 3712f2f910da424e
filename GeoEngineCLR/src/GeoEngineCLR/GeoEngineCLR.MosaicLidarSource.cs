/*
 * Combines several lidar sources into one managed MMosaicLidarSource backed by a native
 * MosaicLidarSourceEx. Sources are added with push, while FileSize and FirstPath are computed on
 * the managed side from the Sources collection. The CRS checks ask native code about the tiles.
 * clone builds a fresh mosaic, copies the given native mosaic into it with assign, and only then
 * calls finishClone.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using GeoEngineCLR;
#pragma warning disable 1591

namespace GeoEngineCLR {
[DefaultMember("Item")]
public abstract unsafe partial class MosaicSourceBase : MLidarSource
{
    private MosaicLidarSourceEx* m_imp;
    public MosaicLidarSourceEx* getImp() { return m_imp; }
}

[DefaultMember("Item")]
public unsafe partial class MMosaicLidarSource : MosaicSourceBase
{
    public MMosaicLidarSource (MosaicLidarSourceEx* imp, [MarshalAs(UnmanagedType.U1)] bool ownimp) : base(imp, ownimp)
    {
    }

    public IntPtr getIntPtrImp()
    {
        IntPtr res = new IntPtr(getImp());

        return res;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public override bool Equals(object obj) => Module1.MosaicLidarSourceEquals(this, obj as MMosaicLidarSource);
    /// <summary>
    /// The managed source object itself is handed to the native push, not its native pointer.
    /// </summary>
    public void push(MLidarSource source) { Module1.GeoEngineCLR_MMosaicLidarSource_push(getImp(), source); }

    public override long FileSize {
        get {
                // Adds each source's FileSize in Sources order; an empty mosaic gives 0, and two
                // sources of sizes 100 and 250 give 350.
                long sum = 0;
                foreach (var i in this.Sources) {
                    sum += i.FileSize;
                }
                return sum;
            }
    }

    public override string FirstPath { get
    {
        // Returns the FirstPath of the first source that has one, skipping sources whose FirstPath
        // is null; an empty list or all-null paths give null.
        foreach (var i in this.Sources)
        {
            if (i.FirstPath != null)
            {
                return i.FirstPath;
            }
        }

        return null;
    }
    }

    /// <summary>
    /// Both CRS queries reinterpret the MosaicLidarSourceEx pointer as a
    /// TelveLix.MosaicLidarSource, which is the type the native checks take.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public bool TilesHaveSourceCRS() { return Module1.GeoEngineCLR_MMosaicLidarSource_TilesHaveSourceCrs((TelveLix.MosaicLidarSource*)getImp()); }
    [return: MarshalAs(UnmanagedType.U1)]
    public bool TilesHaveOneCRS() { return Module1.GeoEngineCLR_MMosaicLidarSource_TilesHaveOneCrs((TelveLix.MosaicLidarSource*)getImp()); }
    public static unsafe MMosaicLidarSource  create() {
    var tmp1 = (MosaicLidarSourceEx*)global::Module1.AllocateMemory(120);
    bool disposeSuccess2 = false;
    try {
    MosaicLidarSourceEx* retVal = tmp1 == ((MosaicLidarSourceEx*)0)
        ? ((MosaicLidarSourceEx*)0)
        : Module1.GeoEngineCLR_MMosaicLidarSource_create_1(tmp1);
    disposeSuccess2 = true;
    return new GeoEngineCLR.MMosaicLidarSource (retVal, true);
    }
    finally  {
    if (!disposeSuccess2) global::Module1.delete(tmp1, 120);
    }

    }

    public static unsafe MMosaicLidarSource  wrap(MosaicLidarSourceEx* imp, [MarshalAs(UnmanagedType.U1)] bool ownimp) {
    return new GeoEngineCLR.MMosaicLidarSource (imp, ownimp);
    }

    /// <summary>
    /// mosaicLidarSource must point to a native TelveLix.MosaicLidarSource; it is read but not
    /// owned or freed here.
    /// </summary>
    public static unsafe MMosaicLidarSource  clone(System.IntPtr mosaicLidarSource) {
    var tmp1 = (TelveLix.MosaicLidarSource*)mosaicLidarSource.ToPointer();
    var tmp2 = (MosaicLidarSourceEx*)global::Module1.AllocateMemory(120);
    bool disposeSuccess3 = false;
    MosaicLidarSourceEx* retVal;
    try {
    // A new native mosaic is first made in a fresh 120-byte buffer; it is the target that assign
    // then copies tmp1 into.
    retVal = tmp2 == ((MosaicLidarSourceEx*)0)
        ? ((MosaicLidarSourceEx*)0)
        : Module1.GeoEngineCLR_MMosaicLidarSource_create_1(tmp2);
    disposeSuccess3 = true;
    }
    finally  {
    if (!disposeSuccess3) global::Module1.delete(tmp2, 120);
    }
    Module1.GeoEngineCLR_MMosaicLidarSource_assign((TelveLix.MosaicLidarSource*)retVal, tmp1);
    // finishClone runs last, on the mosaic that already holds the copy, and the returned wrapper
    // owns the result with ownimp true.
    Module1.GeoEngineCLR_MMosaicLidarSource_finishClone(retVal);
    return new GeoEngineCLR.MMosaicLidarSource (retVal, true);

    }
}

}
#pragma warning restore 1591
