/*
 * Wraps a native uniform colour-balancing record whose tile, band, stretch and brightness/contrast
 * values are read and written by name through Module1. Each setter raises PropertyChanged only
 * when SetNativeValue returns true, so a write the native side does not report as done raises
 * nothing. create allocates and constructs an owned record; Dispose deletes the record only when
 * the wrapper owns it, and clears the pointer either way.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.InteropServices;

namespace GeoEngineCLR
{
    /// <summary>
    /// One band's uniform colour adjustment on one tile: the stretch (min, mid, max) and the brightness and contrast.
    /// </summary>
    [DefaultMember("Item")]
    public class MUniformColorBalancingParams : MNotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Decides whether Dispose deletes m_imp; wrappers made around borrowed pointers pass
        /// false.
        /// </summary>
        private bool m_ownimp;
        /// <summary>
        /// The native record every property reads and writes; null after Dispose.
        /// </summary>
        private unsafe TelveLix.UniformColorBalancingParams* m_imp;

        public unsafe MUniformColorBalancingParams(TelveLix.UniformColorBalancingParams* imp, [MarshalAs(UnmanagedType.U1)] bool ownimp)
        {
            m_ownimp = ownimp;
            m_imp = imp;
        }

        public unsafe TelveLix.UniformColorBalancingParams* getImp()
        {
            return m_imp;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool Equals(object obj)
        {
            // The comparison is left to Module1; an object of any other type reaches it as null
            // through the as-cast.
            return Module1.UniformColorBalancingParamsEquals(this, obj as MUniformColorBalancingParams);
        }

        /// <summary>
        /// Allocates and constructs owned native parameters (32 bytes).
        /// </summary>
        public static unsafe MUniformColorBalancingParams create()
        {
            // 32 bytes is the size requested for the native record and must match the size passed
            // to delete below.
            TelveLix.UniformColorBalancingParams* memory = (TelveLix.UniformColorBalancingParams*)Module1.AllocateMemory(32UL);
            // Becomes true only after ConstructNativeObject returns, so if construction throws,
            // the finally block frees the raw block.
            bool constructed = false;
            try
            {
                // A failed allocation gives a null imp, which is still wrapped and returned.
                TelveLix.UniformColorBalancingParams* imp = memory == null ? null : (TelveLix.UniformColorBalancingParams*)Module1.ConstructNativeObject(memory, "UniformColorBalancingParams");
                constructed = true;
                // Ownership passes to the wrapper here, so the finally block no longer frees the
                // memory.
                return new MUniformColorBalancingParams(imp, true);
            }
            finally
            {
                if (!constructed)
                    Module1.delete((void*)memory, 32UL);
            }
        }

        public unsafe int TileId
        {
            get { return Module1.GetNativeValue<int>(m_imp, "TileId"); }
            set
            {
                // The same pattern repeats in each setter below: write the named native value,
                // then notify only on success.
                if (Module1.SetNativeValue(m_imp, "TileId", value))
                    raise_PropertyChanged(this, new PropertyChangedEventArgs("TileId"));
            }
        }

        public unsafe int Band
        {
            get { return Module1.GetNativeValue<int>(m_imp, "Band"); }
            set
            {
                if (Module1.SetNativeValue(m_imp, "Band", value))
                    raise_PropertyChanged(this, new PropertyChangedEventArgs("Band"));
            }
        }

        public unsafe double Min
        {
            get { return Module1.GetNativeValue<double>(m_imp, "Min"); }
            set
            {
                if (Module1.SetNativeValue(m_imp, "Min", value))
                    raise_PropertyChanged(this, new PropertyChangedEventArgs("Min"));
            }
        }

        public unsafe double Mid
        {
            get { return Module1.GetNativeValue<double>(m_imp, "Mid"); }
            set
            {
                if (Module1.SetNativeValue(m_imp, "Mid", value))
                    raise_PropertyChanged(this, new PropertyChangedEventArgs("Mid"));
            }
        }

        public unsafe double Max
        {
            get { return Module1.GetNativeValue<double>(m_imp, "Max"); }
            set
            {
                if (Module1.SetNativeValue(m_imp, "Max", value))
                    raise_PropertyChanged(this, new PropertyChangedEventArgs("Max"));
            }
        }

        public unsafe double Contrast
        {
            get { return Module1.GetNativeValue<double>(m_imp, "Contrast"); }
            set
            {
                if (Module1.SetNativeValue(m_imp, "Contrast", value))
                    raise_PropertyChanged(this, new PropertyChangedEventArgs("Contrast"));
            }
        }

        public unsafe double Brightness
        {
            get { return Module1.GetNativeValue<double>(m_imp, "Brightness"); }
            set
            {
                if (Module1.SetNativeValue(m_imp, "Brightness", value))
                    raise_PropertyChanged(this, new PropertyChangedEventArgs("Brightness"));
            }
        }

        protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Borrowed records are never deleted here; owned ones are deleted once, since m_imp is
            // cleared afterwards and a second call finds null.
            if (m_ownimp && m_imp != null)
                Module1.DeleteNativeObject(m_imp);
            m_imp = null;
        }

        public void Dispose()
        {
            // Runs the release with disposing true before telling the GC to skip finalization for
            // this object.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
