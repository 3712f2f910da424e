/*
 * Wraps native compression settings and reads and writes them by field name through Module1. Each
 * setter raises ValidateEx and then PropertyChanged, and only when SetNativeValue returns true.
 * The setup helpers set the method first and then the ratio, so listeners see two separate changes
 * in that order. Dispose deletes the native object only when the wrapper owns it.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.InteropServices;

namespace GeoEngineCLR
{
    /// <summary>
    /// How hard an encode compresses: by ratio, to a target file size, per band, by quantization or by a bits-per-pixel metric.
    /// </summary>
    [DefaultMember("Item")]
    public class MCompressionRatioParams : MNotifyPropertyChanged, IDisposable
    {
        private bool m_ownimp;
        private unsafe TelveLix.CompressionRatioParams* m_imp;

        public unsafe MCompressionRatioParams(TelveLix.CompressionRatioParams* imp, [MarshalAs(UnmanagedType.U1)] bool ownimp)
        {
            m_ownimp = ownimp;
            m_imp = imp;
        }

        public unsafe TelveLix.CompressionRatioParams* getImp()
        {
            return m_imp;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool Equals(object obj)
        {
            return Module1.CompressionRatioParamsEquals(this, obj as MCompressionRatioParams);
        }

        public unsafe MethodType Method
        {
            get { return (MethodType)Module1.GetNativeValue<int>(m_imp, "Method"); }
            set
            {
                // The enum is stored as its int value; when the value is unchanged, neither event
                // is raised.
                if (Module1.SetNativeValue(m_imp, "Method", (int)value))
                {
                    raise_ValidateEx(this, "Method");
                    raise_PropertyChanged(this, new PropertyChangedEventArgs("Method"));
                }
            }
        }

        public unsafe float CompressionRatio
        {
            get { return Module1.GetNativeValue<float>(m_imp, "CompressionRatio"); }
            set
            {
                if (Module1.SetNativeValue(m_imp, "CompressionRatio", value))
                {
                    raise_ValidateEx(this, "CompressionRatio");
                    raise_PropertyChanged(this, new PropertyChangedEventArgs("CompressionRatio"));
                }
            }
        }

        public unsafe long TargetFilesize
        {
            get { return Module1.GetNativeValue<long>(m_imp, "TargetFilesize"); }
            set
            {
                if (Module1.SetNativeValue(m_imp, "TargetFilesize", value))
                {
                    raise_ValidateEx(this, "TargetFilesize");
                    raise_PropertyChanged(this, new PropertyChangedEventArgs("TargetFilesize"));
                }
            }
        }

        /// <summary>
        /// The members take the implicit values 0 to 4, and these are the ints stored natively;
        /// reordering the members would change what stored values mean.
        /// </summary>
        public enum MethodType
        {
            CompressionRatio,
            MTargetFilesize,
            MLossy,
            MLossless,
            METHOD_METRIC
        }

        /// <summary>
        /// The method new settings start with.
        /// </summary>
        public MethodType DefaultMethod
        {
            // A fixed value that does not depend on the current Method.
            get { return MethodType.CompressionRatio; }
        }

        /// <summary>
        /// Compress by the given ratio (1 is no compression).
        /// </summary>
        public void setupCompressionRatio(double ratio)
        {
            // Method is set before the ratio, and each assignment raises its own events. The
            // double is narrowed to float, so 12.5 becomes 12.5f, while values with more digits
            // than a float holds are rounded.
            Method = MethodType.CompressionRatio;
            CompressionRatio = (float)ratio;
        }

        /// <summary>
        /// Compress without loss: ratio 1 by quantization.
        /// </summary>
        public void setupLossless()
        {
            // Sets the lossless method together with a ratio of 1; each assignment is validated
            // and announced on its own.
            Method = MethodType.MLossless;
            CompressionRatio = 1f;
        }

        protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Only an owned object is deleted; the pointer is cleared either way, so a repeated
            // Dispose does nothing.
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
