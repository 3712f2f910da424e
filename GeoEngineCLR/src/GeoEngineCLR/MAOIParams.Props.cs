/*
 * Reads and writes area-of-interest settings as named native fields through Module1, by way of the
 * getImp pointer. Enums are stored as ints and cast back and forth. The scalar setters raise
 * PropertyChanged only when SetNativeValue returns true, and raise no validation event. The
 * object-valued properties wrap native pointers on each read, and their setters raise no notice at
 * all.
 */
using System.ComponentModel;

namespace GeoEngineCLR
{
    /// <summary>
    /// Area-of-interest encoding: how the region is weighted or masked, at what ratio, and the
    /// cropping that outlines it.
    /// </summary>
    public partial class MAOIParams
    {
        /// <summary>
        /// The stored int is cast as it is, so a number that no MethodType member names still comes
        /// back as a MethodType value.
        /// </summary>
        public unsafe MethodType Method
        {
            get { return (MethodType)Module1.GetNativeValue<int>(getImp(), "Method"); }
            set
            {
                // When SetNativeValue returns false, no PropertyChanged is raised.
                if (Module1.SetNativeValue(getImp(), "Method", (int)value))
                    raise_PropertyChanged(this, new PropertyChangedEventArgs("Method"));
            }
        }

        public unsafe int Shift
        {
            get { return Module1.GetNativeValue<int>(getImp(), "Shift"); }
            set
            {
                if (Module1.SetNativeValue(getImp(), "Shift", value))
                    raise_PropertyChanged(this, new PropertyChangedEventArgs("Shift"));
            }
        }

        public unsafe float Weight
        {
            get { return Module1.GetNativeValue<float>(getImp(), "Weight"); }
            set
            {
                if (Module1.SetNativeValue(getImp(), "Weight", value))
                    raise_PropertyChanged(this, new PropertyChangedEventArgs("Weight"));
            }
        }

        public unsafe int NumLevels
        {
            get { return Module1.GetNativeValue<int>(getImp(), "NumLevels"); }
            set
            {
                if (Module1.SetNativeValue(getImp(), "NumLevels", value))
                    raise_PropertyChanged(this, new PropertyChangedEventArgs("NumLevels"));
            }
        }

        public unsafe bool Lossless
        {
            get { return Module1.GetNativeValue<bool>(getImp(), "Lossless"); }
            set
            {
                if (Module1.SetNativeValue(getImp(), "Lossless", value))
                    raise_PropertyChanged(this, new PropertyChangedEventArgs("Lossless"));
            }
        }

        public unsafe float CompressionRatio
        {
            get { return Module1.GetNativeValue<float>(getImp(), "CompressionRatio"); }
            set
            {
                if (Module1.SetNativeValue(getImp(), "CompressionRatio", value))
                    raise_PropertyChanged(this, new PropertyChangedEventArgs("CompressionRatio"));
            }
        }

        /// <summary>
        /// Uses the same int round trip as Method; a custom colour is set through MaskPixel.
        /// </summary>
        public unsafe MaskColorType MaskColor
        {
            get { return (MaskColorType)Module1.GetNativeValue<int>(getImp(), "MaskColor"); }
            set
            {
                if (Module1.SetNativeValue(getImp(), "MaskColor", (int)value))
                    raise_PropertyChanged(this, new PropertyChangedEventArgs("MaskColor"));
            }
        }

        /// <summary>
        /// The custom mask colour, or null when none is set.
        /// </summary>
        public unsafe MPixel MaskPixel
        {
            get
            {
                // Each read wraps the native pixel again, and a null native pointer gives null.
                TelveLix.LTIPixel* pixel = (TelveLix.LTIPixel*)Module1.GetNativeObject(getImp(), "MaskPixel");
                return pixel == null ? null : MPixel.wrap(pixel, false);
            }
            // Null stores a null pointer; otherwise the wrapper's native pointer is passed. Unlike
            // the scalar setters, this raises no PropertyChanged.
            set { Module1.SetNativeObject(getImp(), "MaskPixel", value == null ? null : value.getImp()); }
        }

        /// <summary>
        /// The outline of the area: a rectangle or shapefile cropping, or null.
        /// </summary>
        public unsafe MCroppingParams Cropping
        {
            // wrap picks the shapefile or rectangle wrapper by native kind and gives null for a
            // null pointer. With false for ownership, disposing the result leaves the native
            // cropping in place.
            get { return MCroppingParams.wrap((TelveLix.CroppingParams*)Module1.GetNativeObject(getImp(), "Cropping"), false); }
            set { Module1.SetNativeObject(getImp(), "Cropping", value == null ? null : value.getImp()); }
        }
    }
}
