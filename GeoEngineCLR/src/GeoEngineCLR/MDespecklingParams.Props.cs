/*
 * Exposes three despeckling settings of a native object, each read and written by its native name
 * through getImp() and Module1. Every setter raises PropertyChanged only when SetNativeValue
 * returns true, so a rejected write sends no notice.
 */
using System.ComponentModel;

namespace GeoEngineCLR
{
    /// <summary>
    /// Despeckling of an encode: which method, the brightness threshold and the speckle density.
    /// </summary>
    public partial class MDespecklingParams
    {
        public unsafe DespecklingFormat Format
        {
            // The method is kept natively as an int and cast both ways, so an unnamed stored
            // number comes back as an unnamed DespecklingFormat value.
            get { return (DespecklingFormat)Module1.GetNativeValue<int>(getImp(), "Format"); }
            set
            {
                if (Module1.SetNativeValue(getImp(), "Format", (int)value))
                    raise_PropertyChanged(this, new PropertyChangedEventArgs("Format"));
            }
        }

        public unsafe double Threshold
        {
            get { return Module1.GetNativeValue<double>(getImp(), "Threshold"); }
            set
            {
                if (Module1.SetNativeValue(getImp(), "Threshold", value))
                    raise_PropertyChanged(this, new PropertyChangedEventArgs("Threshold"));
            }
        }

        public unsafe int PointDensity
        {
            get { return Module1.GetNativeValue<int>(getImp(), "PointDensity"); }
            set
            {
                if (Module1.SetNativeValue(getImp(), "PointDensity", value))
                    raise_PropertyChanged(this, new PropertyChangedEventArgs("PointDensity"));
            }
        }
    }
}
