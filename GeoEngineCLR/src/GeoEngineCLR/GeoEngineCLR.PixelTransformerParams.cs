/*
 * Wraps a native TelveLix.LTIPixel in a disposable, change-notifying object. PixelBase stores the
 * pointer and an ownership flag and routes Dispose and the finalizer to separate release paths;
 * MPixel builds new pixels from a color space, band count, data type and sample buffer, or adopts
 * an existing pointer.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using GeoEngineCLR;
#pragma warning disable 1591

namespace GeoEngineCLR {
[DefaultMember("Item")]
public unsafe partial class PixelBase : MNotifyPropertyChanged, IDisposable
{
    private bool m_ownimp;
    private TelveLix.LTIPixel* m_imp;

    protected PixelBase (TelveLix.LTIPixel* imp, [MarshalAs(UnmanagedType.U1)] bool ownimp)
    {
    m_ownimp = ownimp;
    m_imp = imp;
    }

    public TelveLix.LTIPixel* getImp() { return m_imp; }

    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
            // Dispose() passes true and the finalizer passes false, so the choice between
            // DestroyImp and FinalizeImp separates explicit disposal from finalization.
            if (disposing) {
                this.DestroyImp();
            } else {
                this.FinalizeImp();
            }
        }

    ~PixelBase() {
            this.Dispose(false);
        }

    public void Dispose() {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

    public void setOwnImp([MarshalAs(UnmanagedType.U1)] bool value) { m_ownimp = value; }
}

[DefaultMember("Item")]
public unsafe class MPixel : PixelBase
{
    public static MPixel  wrap(TelveLix.LTIPixel* imp, [MarshalAs(UnmanagedType.U1)] bool ownimp) {
    return new GeoEngineCLR.MPixel (imp, ownimp);
    }

    /// <summary>
    /// The managed color space and data type are cast by numeric value to LTIColorSpace and
    /// LTIDataType, so their members must line up. samples is passed on as a raw TelveLix.LTISample
    /// pointer, and IntPtr.Zero becomes a null pointer. The pixel takes 24 bytes, freed only if the
    /// native create throws.
    /// </summary>
    public static MPixel  create(ColorSpaceType colorSpace, System.UInt16 numBands, PixelDataTypeENUM dataType, System.IntPtr samples) {
    var tmp1 = (TelveLix.LTIPixel*)global::Module1.AllocateMemory(24);
    bool disposeSuccess2 = false;
    try {
    TelveLix.LTIPixel* retVal = tmp1 == ((TelveLix.LTIPixel*)0)
        ? ((TelveLix.LTIPixel*)0)
        : Module1.GeoEngineCLR_MPixel_create(tmp1, ((LTIColorSpace)colorSpace), numBands, ((LTIDataType)dataType), ((TelveLix.LTISample*)samples.ToPointer()));
    disposeSuccess2 = true;
    return new GeoEngineCLR.MPixel (retVal, true);
    }
    finally  {
    if (!disposeSuccess2) global::Module1.delete(tmp1, 24);
    }

    }

    public IntPtr getIntPtrImp()
    {
        IntPtr res = new IntPtr(getImp());

        return res;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public override bool Equals(object obj) => Module1.PixelEquals(this, obj as MPixel);
    public MPixel (TelveLix.LTIPixel* imp, [MarshalAs(UnmanagedType.U1)] bool ownimp) : base(imp, ownimp)
    {
    }
}

}

#pragma warning restore 1591
