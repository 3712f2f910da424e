/*
 * Wraps one tile's non-uniform colour-balancing settings, an integer tile id and three correction
 * flags, each read and written by name on the native object. Setters raise PropertyChanged only
 * when the native write reports true, and they never call the ValidateEx listeners. create gives
 * an owning instance; wrappers built with ownimp false leave deletion to whoever owns the native
 * object.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.InteropServices;

namespace GeoEngineCLR
{
    /// <summary>
    /// The non-uniform (position-dependent) colour corrections of one tile.
    /// </summary>
    [DefaultMember("Item")]
    public class MNonUniformColorBalancingParams : MNotifyPropertyChanged, IDisposable
    {
        private bool m_ownimp;
        private unsafe TelveLix.NonUniformColorBalancingParams* m_imp;

        public unsafe MNonUniformColorBalancingParams(TelveLix.NonUniformColorBalancingParams* imp, [MarshalAs(UnmanagedType.U1)] bool ownimp)
        {
            m_ownimp = ownimp;
            m_imp = imp;
        }

        public unsafe TelveLix.NonUniformColorBalancingParams* getImp()
        {
            return m_imp;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool Equals(object obj)
        {
            return Module1.NonUniformColorBalancingParamsEquals(this, obj as MNonUniformColorBalancingParams);
        }

        /// <summary>
        /// Allocates and constructs owned native parameters (32 bytes).
        /// </summary>
        public static unsafe MNonUniformColorBalancingParams create()
        {
            // The size here is the same 32 that is passed to delete below, so allocation and
            // release agree.
            TelveLix.NonUniformColorBalancingParams* memory = (TelveLix.NonUniformColorBalancingParams*)Module1.AllocateMemory(32UL);
            // This stays false if construction throws, which lets the finally block free the raw
            // memory.
            bool constructed = false;
            try
            {
                TelveLix.NonUniformColorBalancingParams* imp = memory == null ? null : (TelveLix.NonUniformColorBalancingParams*)Module1.ConstructNativeObject(memory, "NonUniformColorBalancingParams");
                // It is set before the wrapper is made, so the finally block no longer frees
                // memory that now holds a constructed object owned by the wrapper.
                constructed = true;
                return new MNonUniformColorBalancingParams(imp, true);
            }
            finally
            {
                // This runs on the exception path only, and the exception still propagates to the
                // caller.
                if (!constructed)
                    Module1.delete((void*)memory, 32UL);
            }
        }

        public unsafe int TileId
        {
            get { return Module1.GetNativeValue<int>(m_imp, "TileId"); }
            set
            {
                // A false result from SetNativeValue sends no notice.
                if (Module1.SetNativeValue(m_imp, "TileId", value))
                    raise_PropertyChanged(this, new PropertyChangedEventArgs("TileId"));
            }
        }

        public unsafe bool SeamLineMasking
        {
            get { return Module1.GetNativeValue<bool>(m_imp, "SeamLineMasking"); }
            set
            {
                if (Module1.SetNativeValue(m_imp, "SeamLineMasking", value))
                    raise_PropertyChanged(this, new PropertyChangedEventArgs("SeamLineMasking"));
            }
        }

        public unsafe bool TiltCorrection
        {
            get { return Module1.GetNativeValue<bool>(m_imp, "TiltCorrection"); }
            set
            {
                if (Module1.SetNativeValue(m_imp, "TiltCorrection", value))
                    raise_PropertyChanged(this, new PropertyChangedEventArgs("TiltCorrection"));
            }
        }

        public unsafe bool VignetteCorrection
        {
            get { return Module1.GetNativeValue<bool>(m_imp, "VignetteCorrection"); }
            set
            {
                if (Module1.SetNativeValue(m_imp, "VignetteCorrection", value))
                    raise_PropertyChanged(this, new PropertyChangedEventArgs("VignetteCorrection"));
            }
        }

        protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Only owned instances delete the native object. Nulling m_imp makes a repeated
            // Dispose skip the delete.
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
