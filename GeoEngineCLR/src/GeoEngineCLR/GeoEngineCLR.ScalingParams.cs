/*
 * Wraps a native TelveLix.ScalingParams in a disposable, change-notifying object.
 * ScalingParamsBase holds the pointer and ownership flag and sends Dispose and the finalizer down
 * different release paths, while MScalingParams creates a fresh 40-byte native instance or adopts
 * an existing one, and compares instances through ScalingParamsSame.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using GeoEngineCLR;
#pragma warning disable 1591

namespace GeoEngineCLR {
[DefaultMember("Item")]
public unsafe partial class ScalingParamsBase : MNotifyPropertyChanged, IDisposable
{
    private bool m_ownimp;
    private TelveLix.ScalingParams* m_imp;

    public TelveLix.ScalingParams* getImp() { return m_imp; }

    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
            if (disposing) {
                this.DestroyImp();
            } else {
                this.FinalizeImp();
            }
        }

    ~ScalingParamsBase() {
            this.Dispose(false);
        }

    /// <summary>
    /// Explicit disposal takes the disposing path and then suppresses finalization, leaving the
    /// finalizer path for objects that were never disposed.
    /// </summary>
    public void Dispose() {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

    protected ScalingParamsBase (TelveLix.ScalingParams* imp, [MarshalAs(UnmanagedType.U1)] bool ownimp)
    {
    m_ownimp = ownimp;
    m_imp = imp;
    }
}

[DefaultMember("Item")]
public unsafe partial class MScalingParams : ScalingParamsBase
{
    public IntPtr getIntPtrImp()
    {
        IntPtr res = new IntPtr(getImp());

        return res;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public override bool Equals(object obj) => Module1.ScalingParamsSame(this, obj as MScalingParams);
    public static MScalingParams  create() {
    // 40 bytes are allocated and, if the native create throws, released with the same size; on
    // success the wrapper owns them.
    TelveLix.ScalingParams* tmp1 = (TelveLix.ScalingParams*)global::Module1.AllocateMemory(40);
    bool disposeSuccess2 = false;
    try {
    TelveLix.ScalingParams* retVal = tmp1 == ((TelveLix.ScalingParams*)0)
        ? ((TelveLix.ScalingParams*)0)
        : Module1.GeoEngineCLR_MScalingParams_create(tmp1);
    disposeSuccess2 = true;
    return new GeoEngineCLR.MScalingParams (retVal, true);
    }
    finally  {
    if (!disposeSuccess2) global::Module1.delete(tmp1, 40);
    }

    }

    public static MScalingParams  wrap(TelveLix.ScalingParams* imp, [MarshalAs(UnmanagedType.U1)] bool ownimp) {
    return new GeoEngineCLR.MScalingParams (imp, ownimp);
    }

    public MScalingParams (TelveLix.ScalingParams* imp, [MarshalAs(UnmanagedType.U1)] bool ownimp) : base(imp, ownimp)
    {
    }

    /// <summary>
    /// Members are numbered 0 to 3 in order, so None is 0 and is the default value.
    /// </summary>
    public enum MethodType
    {
        None,
        Mag,
        Geo,
        Pixel
    };
}

}

#pragma warning restore 1591
