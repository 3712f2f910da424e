/*
 * Exposes reprojection settings held in a native WarpParams record, which is reached through
 * getImp from NativeWarpParamsBase. Every setter writes the named native value and, only when
 * SetNativeValue returns true, raises ValidateEx and then PropertyChanged for that name. Equality
 * is decided by Module1.WarpParamsSame.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.InteropServices;

namespace GeoEngineCLR
{
    /// <summary>
    /// Reprojection settings: resampling and output resolution.
    /// </summary>
    [DefaultMember("Item")]
    public class MWarpParams : NativeWarpParamsBase
    {
        /// <summary>
        /// Pointer and ownership go straight to NativeWarpParamsBase; this class keeps no state of
        /// its own.
        /// </summary>
        public unsafe MWarpParams(TelveLix.WarpParams* imp, [MarshalAs(UnmanagedType.U1)] bool ownimp)
            : base(imp, ownimp)
        {
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool Equals(object obj)
        {
            // Any object that is not an MWarpParams reaches the comparison as null.
            return Module1.WarpParamsSame(this, obj as MWarpParams);
        }

        public unsafe ResampleMethodType ResampleMethod
        {
            // Stored natively as an int and cast back, so ResampleMethodType's numeric values must
            // match the native ones.
            get { return (ResampleMethodType)Module1.GetNativeValue<int>(getImp(), "ResampleMethod"); }
            set
            {
                // Validators run before PropertyChanged listeners hear of the change, and a write
                // that returns false raises neither.
                if (Module1.SetNativeValue(getImp(), "ResampleMethod", (int)value))
                {
                    raise_ValidateEx(this, "ResampleMethod");
                    raise_PropertyChanged(this, new PropertyChangedEventArgs("ResampleMethod"));
                }
            }
        }

        public unsafe bool UseResolution
        {
            get { return Module1.GetNativeValue<bool>(getImp(), "UseResolution"); }
            set
            {
                if (Module1.SetNativeValue(getImp(), "UseResolution", value))
                {
                    raise_ValidateEx(this, "UseResolution");
                    raise_PropertyChanged(this, new PropertyChangedEventArgs("UseResolution"));
                }
            }
        }

        /// <summary>
        /// X and Y resolution are separate native values; setting one leaves the other as it is.
        /// </summary>
        public unsafe double XResolution
        {
            get { return Module1.GetNativeValue<double>(getImp(), "XResolution"); }
            set
            {
                if (Module1.SetNativeValue(getImp(), "XResolution", value))
                {
                    raise_ValidateEx(this, "XResolution");
                    raise_PropertyChanged(this, new PropertyChangedEventArgs("XResolution"));
                }
            }
        }

        public unsafe double YResolution
        {
            get { return Module1.GetNativeValue<double>(getImp(), "YResolution"); }
            set
            {
                if (Module1.SetNativeValue(getImp(), "YResolution", value))
                {
                    raise_ValidateEx(this, "YResolution");
                    raise_PropertyChanged(this, new PropertyChangedEventArgs("YResolution"));
                }
            }
        }

        public unsafe double ErrorFraction
        {
            get { return Module1.GetNativeValue<double>(getImp(), "ErrorFraction"); }
            set
            {
                if (Module1.SetNativeValue(getImp(), "ErrorFraction", value))
                {
                    raise_ValidateEx(this, "ErrorFraction");
                    raise_PropertyChanged(this, new PropertyChangedEventArgs("ErrorFraction"));
                }
            }
        }
    }
}
