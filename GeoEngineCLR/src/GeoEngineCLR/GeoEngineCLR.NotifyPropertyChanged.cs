/*
 * Gives managed code a disposable, change-notifying view of a native TelveLix.DblPoint. PointBase
 * holds the pointer and an ownership flag and deletes the 16-byte point on Dispose or finalization
 * when it owns it; MPoint exposes the point's first double as X and raises PropertyChanged only on
 * real changes.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using GeoEngineCLR;
#pragma warning disable 1591

namespace GeoEngineCLR {
[DefaultMember("Item")]
public unsafe class PointBase : MNotifyPropertyChanged, IDisposable
{
    private bool m_ownimp;
    private TelveLix.DblPoint* m_imp;

    /// <summary>
    /// Deletes only an owned point, then nulls the pointer either way, so getImp returns null after
    /// disposal.
    /// </summary>
    private void DestroyImp()
    {
        if (m_ownimp) {
            Module1.delete(m_imp, 16);
        }
        m_imp = null;
    }

    private void FinalizeImp()
    {
        if (m_ownimp) {
            Module1.delete(m_imp, 16);
        }
        m_imp = null;
    }

    protected PointBase (TelveLix.DblPoint* imp, [MarshalAs(UnmanagedType.U1)] bool ownimp)
    {
    m_ownimp = ownimp;
    m_imp = imp;
    }

    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
            if (disposing) {
                this.DestroyImp();
            } else {
                this.FinalizeImp();
            }
        }

    ~PointBase() {
            this.Dispose(false);
        }

    /// <summary>
    /// SuppressFinalize after an explicit Dispose keeps the finalizer from running the release a
    /// second time.
    /// </summary>
    public void Dispose() {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

    public TelveLix.DblPoint* getImp() { return m_imp; }

    /// <summary>
    /// Decides what both disposal paths do: with false neither deletes the point, with true both
    /// do.
    /// </summary>
    public void setOwnImp([MarshalAs(UnmanagedType.U1)] bool value) { m_ownimp = value; }
}

[DefaultMember("Item")]
public unsafe class MPoint : PointBase
{

    public static unsafe MPoint wrap(TelveLix.DblPoint* imp, [MarshalAs(UnmanagedType.U1)] bool ownimp) {
    return new GeoEngineCLR.MPoint (imp, ownimp);
    }
    public MPoint (TelveLix.DblPoint* imp, [MarshalAs(UnmanagedType.U1)] bool ownimp) : base(imp, ownimp)
    {
    }

    public double X {
        get { return *(double*)getImp(); }
        set {
            double* x = (double*)getImp();
            // Only a differing value is written and announced: with X at 1.0, setting 1.0 raises
            // nothing, setting 2.0 writes and raises "X". Since NaN never equals itself, assigning
            // NaN always raises.
            if (*x != value) {
                *x = value;
                raise_PropertyChanged(this, new PropertyChangedEventArgs("X"));
            }
        }
    }
}

}
#pragma warning restore 1591
