/*
 * Gives the encode settings access to native values and sub-objects, each reached by name through
 * this.getImp(). The sub-object wrappers are all built with ownimp false. CompressionRatio,
 * Despeckling, ScalingParams and TilingParams come from GetOwnedNativeObject, which is also passed
 * a type name. None of these setters raises PropertyChanged.
 */
using System.Runtime.InteropServices;
using Kepler;

namespace GeoEngineCLR
{
    public partial class MEncodeProps
    {
        /// <summary>
        /// Area-of-interest settings, or null when the encode has none.
        /// </summary>
        public unsafe MAOIParams AOI
        {
            get
            {
                // Only AOI checks for a null native pointer, and it returns null instead of a
                // wrapper.
                TelveLix.AOIParams* p = (TelveLix.AOIParams*)Module1.GetNativeObject(this.getImp(), "AOI");
                return p == null ? null : MAOIParams.wrap(p, false);
            }
            set { Module1.SetNativeObject(this.getImp(), "AOI", value == null ? null : value.getImp()); }
        }

        public unsafe MCompressionRatioParams CompressionRatio
        {
            get { return new MCompressionRatioParams((TelveLix.CompressionRatioParams*)Module1.GetOwnedNativeObject(this.getImp(), "CompressionRatio", "CompressionRatioParams"), false); }
        }

        public unsafe EncodeOperationENUM EncodeOperation
        {
            // ENCODE_OP_ENCODE is passed along with the name. The value travels as an int and is
            // cast to the enum.
            get { return (EncodeOperationENUM)Module1.GetNativeValue<int>(this.getImp(), "EncodeOperation", (int)EncodeOperationENUM.ENCODE_OP_ENCODE); }
            set { Module1.SetNativeValue(this.getImp(), "EncodeOperation", (int)value); }
        }

        public unsafe OutputFormatENUM OutputFormat
        {
            // Reads go through Format, but writes set the native "Format" value directly as an
            // int.
            get { return Format; }
            set { Module1.SetNativeValue(this.getImp(), "Format", (int)value); }
        }

        public unsafe MDespecklingParams Despeckling
        {
            get { return MDespecklingParams.wrap((TelveLix.DespecklingParams*)Module1.GetOwnedNativeObject(this.getImp(), "Despeckling", "DespecklingParams"), false); }
        }

        public unsafe MScalingParams ScalingParams
        {
            get { return MScalingParams.wrap((TelveLix.ScalingParams*)Module1.GetOwnedNativeObject(this.getImp(), "ScalingParams", "ScalingParams"), false); }
        }

        public unsafe MTilingParams TilingParams
        {
            get { return MTilingParams.wrap((TelveLix.TilingParams*)Module1.GetOwnedNativeObject(this.getImp(), "TilingParams", "TilingParams"), false); }
        }
    }
}
