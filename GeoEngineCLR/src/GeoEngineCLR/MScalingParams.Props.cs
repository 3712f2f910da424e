/*
 * Releases owned native scaling parameters and maps each scaling setting onto a named native
 * value. Every setter goes through Set, so PropertyChanged is raised only when the native write
 * returns true.
 */
using System.ComponentModel;

namespace GeoEngineCLR
{
    public unsafe partial class ScalingParamsBase
    {
        /// <summary>
        /// Dispose path: frees the owned native parameters (40 bytes, as allocated in create).
        /// </summary>
        private void DestroyImp()
        {
            // Borrowed parameters are left alone; owned ones are freed with the byte size they
            // were allocated with.
            if (m_ownimp)
                Module1.delete(m_imp, 40);
            m_imp = null;
        }

        private void FinalizeImp()
        {
            // The finalizer path shares the same release as Dispose.
            DestroyImp();
        }
    }

    public unsafe partial class MScalingParams
    {
        public MethodType Method
        {
            // Stored natively as an int, so the cast relies on MethodType's numeric values
            // matching.
            get { return (MethodType)Module1.GetNativeValue<int>(getImp(), "Method"); }
            set { Set("Method", (int)value); }
        }

        /// <summary>
        /// Output size over input size.
        /// </summary>
        public double Mag
        {
            get { return Module1.GetNativeValue<double>(getImp(), "Mag", 1.0); }
            set { Set("Mag", value); }
        }

        /// <summary>
        /// Ground size of an output pixel.
        /// </summary>
        public double Res
        {
            get { return Module1.GetNativeValue<double>(getImp(), "Res"); }
            set { Set("Res", value); }
        }

        public uint PixelWidth
        {
            get { return Module1.GetNativeValue<uint>(getImp(), "PixelWidth"); }
            set { Set("PixelWidth", value); }
        }

        public uint PixelHeight
        {
            get { return Module1.GetNativeValue<uint>(getImp(), "PixelHeight"); }
            set { Set("PixelHeight", value); }
        }

        private void Set(string name, object value)
        {
            // The property name doubles as the native field name and as the PropertyChanged name.
            if (Module1.SetNativeValue(getImp(), name, value))
                raise_PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
    }
}
