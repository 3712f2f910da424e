/*
 * Wraps native colour-balancing parameters and reads and writes them by field name through
 * Module1. The flag settings raise ValidateEx and then PropertyChanged, and only when
 * SetNativeValue returns true. The per-band adjustments are native arrays, converted on each read
 * into new wrappers and on each write into native pointers. HasTransform reports whether either
 * array has entries. RecordJob uses it to mark colour-transformed jobs.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.InteropServices;

namespace GeoEngineCLR
{
    /// <summary>
    /// Colour balancing of a raster source: per-band uniform and non-uniform adjustments and the corrections applied with them.
    /// </summary>
    [DefaultMember("Item")]
    public class MColorBalancingParams : MNotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Set only by the constructor; it decides whether Dispose deletes the native object.
        /// </summary>
        private bool m_ownimp;
        private unsafe TelveLix.ColorBalancingParams* m_imp;

        public unsafe MColorBalancingParams(TelveLix.ColorBalancingParams* imp, [MarshalAs(UnmanagedType.U1)] bool ownimp)
        {
            m_ownimp = ownimp;
            m_imp = imp;
        }

        public unsafe TelveLix.ColorBalancingParams* getImp()
        {
            return m_imp;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool Equals(object obj)
        {
            return Module1.ColorBalancingParamsEquals(this, obj as MColorBalancingParams);
        }

        /// <summary>
        /// Allocates and constructs owned native parameters (88 bytes).
        /// </summary>
        public static unsafe MColorBalancingParams create()
        {
            // The 88 bytes requested here must match the size passed to delete in the finally
            // block.
            TelveLix.ColorBalancingParams* memory = (TelveLix.ColorBalancingParams*)Module1.AllocateMemory(88UL);
            bool constructed = false;
            try
            {
                // A null allocation skips construction and gives a wrapper over a null pointer.
                TelveLix.ColorBalancingParams* imp = memory == null ? null : (TelveLix.ColorBalancingParams*)Module1.ConstructNativeObject(memory, "ColorBalancingParams");
                // Set only after ConstructNativeObject returns. If it throws, the flag stays false
                // and the finally block frees the raw memory. After a successful construction, the
                // owned wrapper frees the object through DeleteNativeObject on Dispose.
                constructed = true;
                return new MColorBalancingParams(imp, true);
            }
            finally
            {
                if (!constructed)
                    Module1.delete((void*)memory, 88UL);
            }
        }

        public unsafe string HistogramDir
        {
            get { return Module1.GetNativeValue<string>(m_imp, "HistogramDir"); }
            set
            {
                // ValidateEx is raised before PropertyChanged. When SetNativeValue returns false,
                // neither event is raised.
                if (Module1.SetNativeValue(m_imp, "HistogramDir", value))
                {
                    raise_ValidateEx(this, "HistogramDir");
                    raise_PropertyChanged(this, new PropertyChangedEventArgs("HistogramDir"));
                }
            }
        }

        public unsafe bool SeamLineMasking
        {
            get { return Module1.GetNativeValue<bool>(m_imp, "SeamLineMasking"); }
            set
            {
                if (Module1.SetNativeValue(m_imp, "SeamLineMasking", value))
                {
                    raise_ValidateEx(this, "SeamLineMasking");
                    raise_PropertyChanged(this, new PropertyChangedEventArgs("SeamLineMasking"));
                }
            }
        }

        public unsafe bool TiltCorrection
        {
            get { return Module1.GetNativeValue<bool>(m_imp, "TiltCorrection"); }
            set
            {
                if (Module1.SetNativeValue(m_imp, "TiltCorrection", value))
                {
                    raise_ValidateEx(this, "TiltCorrection");
                    raise_PropertyChanged(this, new PropertyChangedEventArgs("TiltCorrection"));
                }
            }
        }

        public unsafe bool VignetteCorrection
        {
            get { return Module1.GetNativeValue<bool>(m_imp, "VignetteCorrection"); }
            set
            {
                if (Module1.SetNativeValue(m_imp, "VignetteCorrection", value))
                {
                    raise_ValidateEx(this, "VignetteCorrection");
                    raise_PropertyChanged(this, new PropertyChangedEventArgs("VignetteCorrection"));
                }
            }
        }

        public unsafe MUniformColorBalancingParams[] Uniform
        {
            // Each read calls the lambda for each native element, so every read returns new
            // wrapper objects rather than ones shared with an earlier read.
            get { return Module1.GetNativeArray(m_imp, "Uniform", p => new MUniformColorBalancingParams((TelveLix.UniformColorBalancingParams*)p, false)); }
            // Each element's native pointer is passed to SetNativeArray, so the native side
            // receives pointers, not the managed wrappers.
            set { Module1.SetNativeArray(m_imp, "Uniform", value, v => (IntPtr)v.getImp()); }
        }

        public unsafe MNonUniformColorBalancingParams[] NonUniform
        {
            get { return Module1.GetNativeArray(m_imp, "NonUniform", p => new MNonUniformColorBalancingParams((TelveLix.NonUniformColorBalancingParams*)p, false)); }
            set { Module1.SetNativeArray(m_imp, "NonUniform", value, v => (IntPtr)v.getImp()); }
        }

        /// <summary>
        /// Whether any band is adjusted.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool HasTransform()
        {
            // Each array is read once into a local because each property read rebuilds the
            // wrappers. Null and empty arrays both count as no adjustment; for example, an empty
            // Uniform and a one-element NonUniform give true.
            MUniformColorBalancingParams[] uniform = Uniform;
            MNonUniformColorBalancingParams[] nonUniform = NonUniform;
            return (uniform != null && uniform.Length > 0) || (nonUniform != null && nonUniform.Length > 0);
        }

        protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Only an owned object is deleted. The pointer is cleared either way, so a second
            // Dispose does nothing and later property calls pass a null pointer.
            if (m_ownimp && m_imp != null)
                Module1.DeleteNativeObject(m_imp);
            m_imp = null;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
