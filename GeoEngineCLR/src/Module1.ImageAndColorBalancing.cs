/*
 * Bridges managed wrapper objects and native parameter structures through small static helpers,
 * grouped by the native type of their first pointer argument. Read helpers copy a native field
 * value into a managed ref slot, casting enums by numeric value. Write helpers compare a managed
 * value with the native field behind a pointer, store it only when it differs, and return whether
 * they stored. Equality helpers treat two nulls as equal and one null as unequal; otherwise a
 * per-type native comparer decides, given both wrappers' getImp() pointers. Wrap helpers build a
 * fresh managed wrapper around a native pointer or yield null, while string and array fields go
 * through shared conversion helpers.
 */
using System.Runtime.InteropServices;

using TelveLix;



internal partial class Module1
{
	/// <summary>
	/// Pure numeric cast: the managed enum takes the same underlying integer as the native color
	/// space, so both enums must assign matching values for the meaning to carry across.
	/// </summary>
	internal static unsafe void ReadColorSpace(PixelParams* obj, LTIColorSpace src, ref GeoEngineCLR.ColorSpaceType dst)
	{
		dst = (GeoEngineCLR.ColorSpaceType)src;
	}
	/// <summary>
	/// Stores src only when it differs, so the caller can tell whether the native field really
	/// changed; the bool comes back marshalled as one byte.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool WriteColorSpaceIfChanged(PixelParams* obj, GeoEngineCLR.ColorSpaceType src, LTIColorSpace* dst)
	{
		byte changed;
		// The native enum is read and written as a 32-bit int, which assumes its storage is
		// int-sized. For example, a field holding 2 with src 2 is left alone and false is
		// returned, while src 4 overwrites it and returns true.
		if (*((int*)dst) != (int)src)
		{
			*((int*)dst) = (int)src;
			changed = 1;
		}
		else
		{
			changed = 0;
		}
		return changed != 0;
	}
	/// <summary>
	/// Same value cast as the color space reader, here between the native and managed pixel data
	/// type enums.
	/// </summary>
	internal static unsafe void ReadPixelDataType(PixelParams* obj, LTIDataType src, ref GeoEngineCLR.PixelDataTypeENUM dst)
	{
		dst = (GeoEngineCLR.PixelDataTypeENUM)src;
	}
	/// <summary>
	/// Mirrors the color space writer: compare as int, write on difference, report whether a write
	/// happened.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool WritePixelDataTypeIfChanged(PixelParams* obj, GeoEngineCLR.PixelDataTypeENUM src, LTIDataType* dst)
	{
		byte changed;
		if (*((int*)dst) != (int)src)
		{
			*((int*)dst) = (int)src;
			changed = 1;
		}
		else
		{
			changed = 0;
		}
		return changed != 0;
	}
	/// <summary>
	/// Casts between two nested AlphaSource enums by underlying value with no range check, so a
	/// value with no managed name passes through as an unnamed enum value.
	/// </summary>
	internal static unsafe void ReadAlphaSource(PixelParams* obj, PixelParams.AlphaSource src, ref GeoEngineCLR.MPixelParams.AlphaSource dst)
	{
		dst = (GeoEngineCLR.MPixelParams.AlphaSource)src;
	}
	/// <summary>
	/// Int-wise compare-and-store like the other enum writers, applied to the alpha source field.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool WriteAlphaSourceIfChanged(PixelParams* obj, GeoEngineCLR.MPixelParams.AlphaSource src, PixelParams.AlphaSource* dst)
	{
		byte changed;
		if (*((int*)dst) != (int)src)
		{
			*((int*)dst) = (int)src;
			changed = 1;
		}
		else
		{
			changed = 0;
		}
		return changed != 0;
	}
	/// <summary>
	/// Plain copy of an int field into the managed slot.
	/// </summary>
	internal static unsafe void ReadInt(PixelParams* obj, int src, ref int dst)
	{
		dst = src;
	}
	/// <summary>
	/// Integer compare-and-store: with *dst at 10, src 10 returns false and leaves memory
	/// untouched, while src 12 writes 12 and returns true.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool WriteIntIfChanged(PixelParams* obj, int src, int* dst)
	{
		byte changed;
		if (*dst != src)
		{
			*dst = src;
			changed = 1;
		}
		else
		{
			changed = 0;
		}
		return changed != 0;
	}
	/// <summary>
	/// Copies the bool; the U1 attribute marshals it as a single byte.
	/// </summary>
	internal static unsafe void ReadBool(PixelParams* obj, [MarshalAs(UnmanagedType.U1)] bool src, ref bool dst)
	{
		dst = src;
	}
	/// <summary>
	/// Compare-and-store for a one-byte bool field; returns true only when the stored value
	/// flipped.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool WriteBoolIfChanged(PixelParams* obj, [MarshalAs(UnmanagedType.U1)] bool src, bool* dst)
	{
		byte changed;
		if (*((bool*)dst) != src)
		{
			*dst = src;
			changed = 1;
		}
		else
		{
			changed = 0;
		}
		return changed != 0;
	}
	/// <summary>
	/// Null-aware equality: both null gives true and exactly one null gives false. Two live
	/// wrappers are decided by hda on their native objects, not by managed reference identity.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool UniformColorBalancingParamsEquals(GeoEngineCLR.MUniformColorBalancingParams left, GeoEngineCLR.MUniformColorBalancingParams right)
	{
		if (left != null)
		{
			if (right == null)
			{
				return false;
			}
			// Reached only when both are non-null, so getImp() is called on two live wrappers.
			return hda(left.getImp(), right.getImp());
		}
		return right == null;
	}
	/// <summary>
	/// Plain copy of a double field into the managed slot.
	/// </summary>
	internal static unsafe void ReadDouble(UniformColorBalancingParams* obj, double src, ref double dst)
	{
		dst = src;
	}
	/// <summary>
	/// Compare-and-store using exact double equality. Writing 0.1 over 0.1 returns false, while NaN
	/// over NaN returns true and rewrites the field, since NaN never equals itself.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool WriteDoubleIfChanged(UniformColorBalancingParams* obj, double src, double* dst)
	{
		byte changed;
		if (*dst != src)
		{
			*dst = src;
			changed = 1;
		}
		else
		{
			changed = 0;
		}
		return changed != 0;
	}
	/// <summary>
	/// Same null pattern as the uniform variant; two live wrappers are decided by hcm.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool NonUniformColorBalancingParamsEquals(GeoEngineCLR.MNonUniformColorBalancingParams left, GeoEngineCLR.MNonUniformColorBalancingParams right)
	{
		if (left != null)
		{
			if (right == null)
			{
				return false;
			}
			return hcm(left.getImp(), right.getImp());
		}
		return right == null;
	}
	/// <summary>
	/// dst is passed by ref so geh can hand back a new managed array rather than fill a fixed one.
	/// </summary>
	internal static unsafe void ReadNonUniformDoubles(NonUniformColorBalancingParams* obj, std.me* src, ref double[] dst)
	{
        geh(src, ref dst);
	}
	/// <summary>
	/// Passes the managed array and native destination to gei and returns its result unchanged.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool WriteNonUniformDoubles(NonUniformColorBalancingParams* obj, double[] src, std.me* dst)
	{
		return gei(src, dst) ;
	}
	/// <summary>
	/// Same null rule; live wrappers go to hcw.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool ColorBalancingParamsEquals(GeoEngineCLR.MColorBalancingParams left, GeoEngineCLR.MColorBalancingParams right)
	{
		if (left != null)
		{
			if (right == null)
			{
				return false;
			}
			return hcw(left.getImp(), right.getImp());
		}
		return right == null;
	}
	/// <summary>
	/// File spec to string goes through ConvertFileSpecToString, which fills the ref slot.
	/// </summary>
	internal static unsafe void ReadFileSpecString(ColorBalancingParams* obj, LTFileSpec* src, ref string dst)
	{
		ConvertFileSpecToString(src, ref dst) ;
	}
	/// <summary>
	/// dve is called here with a file spec pointer and elsewhere in this class with a NativeString
	/// pointer; its result is returned as is.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool WriteFileSpecString(ColorBalancingParams* obj, string src, LTFileSpec* dst)
	{
		return dve(src, dst) ;
	}
	/// <summary>
	/// Bool copy for the color balancing flags.
	/// </summary>
	internal static unsafe void ReadColorBalancingBool(ColorBalancingParams* obj, [MarshalAs(UnmanagedType.U1)] bool src, ref bool dst)
	{
		dst = src;
	}
	/// <summary>
	/// Same one-byte compare-and-store as the pixel params bool writer, typed for the color
	/// balancing structure.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool WriteColorBalancingBoolIfChanged(ColorBalancingParams* obj, [MarshalAs(UnmanagedType.U1)] bool src, bool* dst)
	{
		byte changed;
		if (*((bool*)dst) != src)
		{
			*dst = src;
			changed = 1;
		}
		else
		{
			changed = 0;
		}
		return changed != 0;
	}
	/// <summary>
	/// Native uniform collection to managed array via gej; the ref slot lets the helper supply the
	/// array.
	/// </summary>
	internal static unsafe void ReadUniformColorBalancingArray(ColorBalancingParams* obj, std.CursorBlock* src, ref GeoEngineCLR.MUniformColorBalancingParams[] dst)
	{
		gej(src, ref dst);
	}
	/// <summary>
	/// Returns gek's result, so a caller sees whatever status that helper reports for the array
	/// write.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool WriteUniformColorBalancingArray(ColorBalancingParams* obj, GeoEngineCLR.MUniformColorBalancingParams[] src, std.CursorBlock* dst)
	{
		return gek(src, dst);
	}
	/// <summary>
	/// Nonuniform counterpart of the array reader, going through gel.
	/// </summary>
	internal static unsafe void ReadNonUniformColorBalancingArray(ColorBalancingParams* obj, std.PayloadBlock* src, ref GeoEngineCLR.MNonUniformColorBalancingParams[] dst)
	{
		gel(src, ref dst);
	}
	/// <summary>
	/// Hands the array to gem and returns its result unchanged.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool WriteNonUniformColorBalancingArray(ColorBalancingParams* obj, GeoEngineCLR.MNonUniformColorBalancingParams[] src, std.PayloadBlock* dst)
	{
		return gem(src, dst);
	}
	/// <summary>
	/// Null-aware equality for security metadata; two live wrappers are compared by hdd.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool NitfSecurityMetadataParamsEquals(GeoEngineCLR.MNITFSecurityMetadataParams left, GeoEngineCLR.MNITFSecurityMetadataParams right)
	{
		if (left != null)
		{
			if (right == null)
			{
				return false;
			}
			return hdd(left.getImp(), right.getImp());
		}
		return right == null;
	}
	/// <summary>
	/// NativeString to managed string through dvd, the same helper used by every NativeString
	/// reader in this class.
	/// </summary>
	internal static unsafe void ReadSecurityMetadataString(NITFSecurityMetadataParams* obj, std.NativeString* src, ref string dst)
	{
		dvd(src, ref dst) ;
	}
	/// <summary>
	/// String writes go through dve, whose result is returned unchanged.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool WriteSecurityMetadataString(NITFSecurityMetadataParams* obj, string src, std.NativeString* dst)
	{
		return dve(src, dst) ;
	}
	/// <summary>
	/// File metadata equality, decided by har once both sides are non-null.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool NitfFileMetadataParamsEquals(GeoEngineCLR.MNITFFileMetadataParams left, GeoEngineCLR.MNITFFileMetadataParams right)
	{
		if (left != null)
		{
			if (right == null)
			{
				return false;
			}
			return har(left.getImp(), right.getImp());
		}
		return right == null;
	}
	/// <summary>
	/// Same dvd conversion as the security metadata reader.
	/// </summary>
	internal static unsafe void ReadFileMetadataString(NITFFileMetadataParams* obj, std.NativeString* src, ref string dst)
	{
		dvd(src, ref dst) ;
	}
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool WriteFileMetadataString(NITFFileMetadataParams* obj, string src, std.NativeString* dst)
	{
		return dve(src, dst) ;
	}
	/// <summary>
	/// Image metadata equality; live wrappers go to has.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool NitfImageMetadataParamsEquals(GeoEngineCLR.MNITFImageMetadataParams left, GeoEngineCLR.MNITFImageMetadataParams right)
	{
		if (left != null)
		{
			if (right == null)
			{
				return false;
			}
			return has(left.getImp(), right.getImp());
		}
		return right == null;
	}
	internal static unsafe void ReadImageMetadataString(NITFImageMetadataParams* obj, std.NativeString* src, ref string dst)
	{
		dvd(src, ref dst) ;
	}
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool WriteImageMetadataString(NITFImageMetadataParams* obj, string src, std.NativeString* dst)
	{
		return dve(src, dst) ;
	}
	/// <summary>
	/// String-list field read through gen; the ref slot may receive a new array.
	/// </summary>
	internal static unsafe void ReadImageMetadataStringArray(NITFImageMetadataParams* obj, std.QueueBlock* src, ref string[] dst)
	{
		gen(src, ref dst);
	}
	/// <summary>
	/// Writes the string list through geo and returns its result.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool WriteImageMetadataStringArray(NITFImageMetadataParams* obj, string[] src, std.QueueBlock* dst)
	{
		return geo(src, dst);
	}
	/// <summary>
	/// Raster source equality with the shared null rule; two live wrappers are decided by hdi.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool RasterSourceEquals(GeoEngineCLR.MRasterSource left, GeoEngineCLR.MRasterSource right)
	{
		if (left != null)
		{
			if (right == null)
			{
				return false;
			}
			return hdi(left.getImp(), right.getImp());
		}
		return right == null;
	}
	/// <summary>
	/// Bool copy for raster source flags.
	/// </summary>
	internal static unsafe void ReadRasterSourceBool(RasterSource* obj, [MarshalAs(UnmanagedType.U1)] bool src, ref bool dst)
	{
		dst = src;
	}
	/// <summary>
	/// One-byte compare-and-store on a raster source bool; false means the native value already
	/// matched.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool WriteRasterSourceBoolIfChanged(RasterSource* obj, [MarshalAs(UnmanagedType.U1)] bool src, bool* dst)
	{
		byte changed;
		if (*((bool*)dst) != src)
		{
			*dst = src;
			changed = 1;
		}
		else
		{
			changed = 0;
		}
		return changed != 0;
	}
	/// <summary>
	/// A null pointer yields a null MPixel, so callers must test the result before use. Otherwise a
	/// new wrapper is built on every call, so two reads give distinct managed objects.
	/// </summary>
	internal static unsafe void WrapRasterSourcePixel(RasterSource* obj, LTIPixel* src, ref GeoEngineCLR.MPixel dst)
	{
		if (src != null)
		{
			// The false flag is passed to every wrapper constructor in this class.
			dst = new GeoEngineCLR.MPixel(src, false);
		}
		else
		{
			dst = null;
		}
	}
	/// <summary>
	/// Numeric enum cast as in ReadColorSpace, for the raster source color space.
	/// </summary>
	internal static unsafe void ReadRasterSourceColorSpace(RasterSource* obj, LTIColorSpace src, ref GeoEngineCLR.ColorSpaceType dst)
	{
		dst = (GeoEngineCLR.ColorSpaceType)src;
	}
	/// <summary>
	/// Int-wise compare-and-store on the raster source color space field.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool WriteRasterSourceColorSpaceIfChanged(RasterSource* obj, GeoEngineCLR.ColorSpaceType src, LTIColorSpace* dst)
	{
		byte changed;
		if (*((int*)dst) != (int)src)
		{
			*((int*)dst) = (int)src;
			changed = 1;
		}
		else
		{
			changed = 0;
		}
		return changed != 0;
	}
	/// <summary>
	/// Same null-to-null wrapping as the pixel wrapper, for warp parameters.
	/// </summary>
	internal static unsafe void WrapWarpParams(RasterSource* obj, WarpParams* src, ref GeoEngineCLR.MWarpParams dst)
	{
		if (src != null)
		{
			dst = new GeoEngineCLR.MWarpParams(src, false);
		}
		else
		{
			dst = null;
		}
	}
	/// <summary>
	/// A fresh MPixelParams is built for each non-null pointer.
	/// </summary>
	internal static unsafe void WrapPixelParams(RasterSource* obj, PixelParams* src, ref GeoEngineCLR.MPixelParams dst)
	{
		if (src != null)
		{
			dst = new GeoEngineCLR.MPixelParams(src, false);
		}
		else
		{
			dst = null;
		}
	}
	/// <summary>
	/// Color balancing parameters are wrapped the same way; null stays null.
	/// </summary>
	internal static unsafe void WrapColorBalancingParams(RasterSource* obj, ColorBalancingParams* src, ref GeoEngineCLR.MColorBalancingParams dst)
	{
		if (src != null)
		{
			dst = new GeoEngineCLR.MColorBalancingParams(src, false);
		}
		else
		{
			dst = null;
		}
	}
	/// <summary>
	/// Row cache parameters are wrapped the same way; null stays null.
	/// </summary>
	internal static unsafe void WrapRowCacheParams(RasterSource* obj, RowCacheParams* src, ref GeoEngineCLR.MRowCacheParams dst)
	{
		if (src != null)
		{
			dst = new GeoEngineCLR.MRowCacheParams(src, false);
		}
		else
		{
			dst = null;
		}
	}
	/// <summary>
	/// Image metadata is wrapped the same way; null stays null.
	/// </summary>
	internal static unsafe void WrapNitfImageMetadataParams(RasterSource* obj, NITFImageMetadataParams* src, ref GeoEngineCLR.MNITFImageMetadataParams dst)
	{
		if (src != null)
		{
			dst = new GeoEngineCLR.MNITFImageMetadataParams(src, false);
		}
		else
		{
			dst = null;
		}
	}
	/// <summary>
	/// Sink equality, decided by hbp once both wrappers exist.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool RasterSinkEquals(GeoEngineCLR.MRasterSink left, GeoEngineCLR.MRasterSink right)
	{
		if (left != null)
		{
			if (right == null)
			{
				return false;
			}
			return hbp(left.getImp(), right.getImp());
		}
		return right == null;
	}
	/// <summary>
	/// Empty source equality follows the same null rule, deferring to haw.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool EmptyRasterSourceEquals(GeoEngineCLR.MEmptyRasterSource left, GeoEngineCLR.MEmptyRasterSource right)
	{
		if (left != null)
		{
			if (right == null)
			{
				return false;
			}
			return haw(left.getImp(), right.getImp());
		}
		return right == null;
	}
	/// <summary>
	/// Single source equality, deferring to hcq.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SingleRasterSourceEquals(GeoEngineCLR.MSingleRasterSource left, GeoEngineCLR.MSingleRasterSource right)
	{
		if (left != null)
		{
			if (right == null)
			{
				return false;
			}
			return hcq(left.getImp(), right.getImp());
		}
		return right == null;
	}
	/// <summary>
	/// File spec field of a single source, converted as in the color balancing reader.
	/// </summary>
	internal static unsafe void ReadSingleRasterSourceString(SingleRasterSource* obj, LTFileSpec* src, ref string dst)
	{
		ConvertFileSpecToString(src, ref dst) ;
	}
	/// <summary>
	/// Writes the path string through dve and returns its result.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool WriteSingleRasterSourceString(SingleRasterSource* obj, string src, LTFileSpec* dst)
	{
		return dve(src, dst) ;
	}
	/// <summary>
	/// Wraps a native point; null stays null.
	/// </summary>
	internal static unsafe void WrapPoint(SingleRasterSource* obj, ma* src, ref GeoEngineCLR.MPoint dst)
	{
		if (src != null)
		{
			// The ma pointer is reinterpreted as a DblPoint pointer with no conversion, so the
			// memory it points at must be laid out as a DblPoint for the wrapper to read valid
			// coordinates.
			dst = new GeoEngineCLR.MPoint((TelveLix.DblPoint*)src, false);
		}
		else
		{
			dst = null;
		}
	}
	/// <summary>
	/// This and the following per-format equality helpers share one rule: both null is true, one
	/// null is false, and otherwise a format-specific native comparer decides, here hbn.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool TiffRasterSourceEquals(GeoEngineCLR.MTIFFRasterSource left, GeoEngineCLR.MTIFFRasterSource right)
	{
		if (left != null)
		{
			if (right == null)
			{
				return false;
			}
			return hbn(left.getImp(), right.getImp());
		}
		return right == null;
	}
	/// <summary>
	/// Same rule; two live JPEG sources are decided by hat.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool JpegRasterSourceEquals(GeoEngineCLR.MJPEGRasterSource left, GeoEngineCLR.MJPEGRasterSource right)
	{
		if (left != null)
		{
			if (right == null)
			{
				return false;
			}
			return hat(left.getImp(), right.getImp());
		}
		return right == null;
	}
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool RastRasterSourceEquals(GeoEngineCLR.MRASTRasterSource left, GeoEngineCLR.MRASTRasterSource right)
	{
		if (left != null)
		{
			if (right == null)
			{
				return false;
			}
			return hcv(left.getImp(), right.getImp());
		}
		return right == null;
	}
	/// <summary>
	/// Same rule; two live DOQ sources are decided by hau.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool DoqRasterSourceEquals(GeoEngineCLR.MDOQRasterSource left, GeoEngineCLR.MDOQRasterSource right)
	{
		if (left != null)
		{
			if (right == null)
			{
				return false;
			}
			return hau(left.getImp(), right.getImp());
		}
		return right == null;
	}
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool RawRasterSourceEquals(GeoEngineCLR.MRAWRasterSource left, GeoEngineCLR.MRAWRasterSource right)
	{
		if (left != null)
		{
			if (right == null)
			{
				return false;
			}
			return hdg(left.getImp(), right.getImp());
		}
		return right == null;
	}
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool LanRasterSourceEquals(GeoEngineCLR.MLANRasterSource left, GeoEngineCLR.MLANRasterSource right)
	{
		if (left != null)
		{
			if (right == null)
			{
				return false;
			}
			return hdf(left.getImp(), right.getImp());
		}
		return right == null;
	}
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool BmpRasterSourceEquals(GeoEngineCLR.MBMPRasterSource left, GeoEngineCLR.MBMPRasterSource right)
	{
		if (left != null)
		{
			if (right == null)
			{
				return false;
			}
			return hcn(left.getImp(), right.getImp());
		}
		return right == null;
	}
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool ImgRasterSourceEquals(GeoEngineCLR.MIMGRasterSource left, GeoEngineCLR.MIMGRasterSource right)
	{
		if (left != null)
		{
			if (right == null)
			{
				return false;
			}
			return hbl(left.getImp(), right.getImp());
		}
		return right == null;
	}
	/// <summary>
	/// Same rule; two live DTED sources are decided by hay.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool DtedRasterSourceEquals(GeoEngineCLR.MDTEDRasterSource left, GeoEngineCLR.MDTEDRasterSource right)
	{
		if (left != null)
		{
			if (right == null)
			{
				return false;
			}
			return hay(left.getImp(), right.getImp());
		}
		return right == null;
	}
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool EcwRasterSourceEquals(GeoEngineCLR.MECWRasterSource left, GeoEngineCLR.MECWRasterSource right)
	{
		if (left != null)
		{
			if (right == null)
			{
				return false;
			}
			return hbo(left.getImp(), right.getImp());
		}
		return right == null;
	}
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool PngRasterSourceEquals(GeoEngineCLR.MPNGRasterSource left, GeoEngineCLR.MPNGRasterSource right)
	{
		if (left != null)
		{
			if (right == null)
			{
				return false;
			}
			return hct(left.getImp(), right.getImp());
		}
		return right == null;
	}
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool CadrgRasterSourceEquals(GeoEngineCLR.MCADRGRasterSource left, GeoEngineCLR.MCADRGRasterSource right)
	{
		if (left != null)
		{
			if (right == null)
			{
				return false;
			}
			return hbs(left.getImp(), right.getImp());
		}
		return right == null;
	}
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool PcidskRasterSourceEquals(GeoEngineCLR.MPCIDSKRasterSource left, GeoEngineCLR.MPCIDSKRasterSource right)
	{
		if (left != null)
		{
			if (right == null)
			{
				return false;
			}
			return hbt(left.getImp(), right.getImp());
		}
		return right == null;
	}
	/// <summary>
	/// Same rule; two live MrSID sources are decided by hbx.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool MrSidRasterSourceEquals(GeoEngineCLR.MMrSIDRasterSource left, GeoEngineCLR.MMrSIDRasterSource right)
	{
		if (left != null)
		{
			if (right == null)
			{
				return false;
			}
			return hbx(left.getImp(), right.getImp());
		}
		return right == null;
	}
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool Jpeg2000RasterSourceEquals(GeoEngineCLR.MJPEG2000RasterSource left, GeoEngineCLR.MJPEG2000RasterSource right)
	{
		if (left != null)
		{
			if (right == null)
			{
				return false;
			}
			return hcp(left.getImp(), right.getImp());
		}
		return right == null;
	}
	/// <summary>
	/// Segment equality, decided by hci.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool NitfSegmentEquals(GeoEngineCLR.MNITFSegment left, GeoEngineCLR.MNITFSegment right)
	{
		if (left != null)
		{
			if (right == null)
			{
				return false;
			}
			return hci(left.getImp(), right.getImp());
		}
		return right == null;
	}
	/// <summary>
	/// Bool copy for segment flags.
	/// </summary>
	internal static unsafe void ReadNitfSegmentBool(NITFSegment* obj, [MarshalAs(UnmanagedType.U1)] bool src, ref bool dst)
	{
		dst = src;
	}
	/// <summary>
	/// One-byte compare-and-store on a segment bool; returns true only on a write.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool WriteNitfSegmentBoolIfChanged(NITFSegment* obj, [MarshalAs(UnmanagedType.U1)] bool src, bool* dst)
	{
		byte changed;
		if (*((bool*)dst) != src)
		{
			*dst = src;
			changed = 1;
		}
		else
		{
			changed = 0;
		}
		return changed != 0;
	}
	/// <summary>
	/// Segment string read through dvd, like the metadata readers.
	/// </summary>
	internal static unsafe void ReadNitfSegmentString(NITFSegment* obj, std.NativeString* src, ref string dst)
	{
		dvd(src, ref dst);
	}
	/// <summary>
	/// Segment string write through dve, result returned unchanged.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool WriteNitfSegmentString(NITFSegment* obj, string src, std.NativeString* dst)
	{
		return dve(src, dst);
	}
	/// <summary>
	/// Image metadata attached to a segment gets its own fresh wrapper, or null.
	/// </summary>
	internal static unsafe void WrapNitfSegmentImageMetadata(NITFSegment* obj, NITFImageMetadataParams* src, ref GeoEngineCLR.MNITFImageMetadataParams dst)
	{
		if (src != null)
		{
			dst = new GeoEngineCLR.MNITFImageMetadataParams(src, false);
		}
		else
		{
			dst = null;
		}
	}
	/// <summary>
	/// NITF source equality via hbm.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool NitfRasterSourceEquals(GeoEngineCLR.MNITFRasterSource left, GeoEngineCLR.MNITFRasterSource right)
	{
		if (left != null)
		{
			if (right == null)
			{
				return false;
			}
			return hbm(left.getImp(), right.getImp());
		}
		return right == null;
	}
	/// <summary>
	/// File metadata wrapper, null for a null pointer.
	/// </summary>
	internal static unsafe void WrapNitfRasterSourceFileMetadata(NITFRasterSource* obj, NITFFileMetadataParams* src, ref GeoEngineCLR.MNITFFileMetadataParams dst)
	{
		if (src != null)
		{
			dst = new GeoEngineCLR.MNITFFileMetadataParams(src, false);
		}
		else
		{
			dst = null;
		}
	}
	/// <summary>
	/// Segment collection to managed array through gfe.
	/// </summary>
	internal static unsafe void ReadNitfSegmentArray(NITFRasterSource* obj, std.ControlBlock* src, ref GeoEngineCLR.MNITFSegment[] dst)
	{
		gfe(src, ref dst);
	}
	/// <summary>
	/// Segment array write through gff, result returned unchanged.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool WriteNitfSegmentArray(NITFRasterSource* obj, GeoEngineCLR.MNITFSegment[] src, std.ControlBlock* dst)
	{
		return gff(src, dst);
	}
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool MosaicRasterSourceEquals(GeoEngineCLR.MMosaicRasterSource left, GeoEngineCLR.MMosaicRasterSource right)
	{
		if (left != null)
		{
			if (right == null)
			{
				return false;
			}
			// Each getImp() result is cast to a MosaicRasterSource pointer before hbe is called,
			// so both wrappers must hold that native type.
			return hbe((MosaicRasterSource*)left.getImp(), (MosaicRasterSource*)right.getImp());
		}
		return right == null;
	}
	/// <summary>
	/// Bool copy for the ls structure.
	/// </summary>
	internal static unsafe void ReadLsBool(GeoEngineCLR.ls* obj, [MarshalAs(UnmanagedType.U1)] bool src, ref bool dst)
	{
		dst = src;
	}
	/// <summary>
	/// One-byte compare-and-store on an ls bool field.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool WriteLsBoolIfChanged(GeoEngineCLR.ls* obj, [MarshalAs(UnmanagedType.U1)] bool src, bool* dst)
	{
		byte changed;
		if (*((bool*)dst) != src)
		{
			*dst = src;
			changed = 1;
		}
		else
		{
			changed = 0;
		}
		return changed != 0;
	}
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool ColorCompositeRasterSourceEquals(GeoEngineCLR.MColorCompositeRasterSource left, GeoEngineCLR.MColorCompositeRasterSource right)
	{
		if (left != null)
		{
			if (right == null)
			{
				return false;
			}
			// Same pointer casts as the mosaic helper, here to ColorCompositeRasterSource before
			// hdh.
			return hdh((ColorCompositeRasterSource*)left.getImp(), (ColorCompositeRasterSource*)right.getImp());
		}
		return right == null;
	}
	/// <summary>
	/// Numeric enum cast for a NativeRecord color space.
	/// </summary>
	internal static unsafe void ReadLuColorSpace(GeoEngineCLR.NativeRecord* obj, LTIColorSpace src, ref GeoEngineCLR.ColorSpaceType dst)
	{
		dst = (GeoEngineCLR.ColorSpaceType)src;
	}
	/// <summary>
	/// Int-wise compare-and-store for the NativeRecord color space; returns true only when it
	/// wrote.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool WriteLuColorSpaceIfChanged(GeoEngineCLR.NativeRecord* obj, GeoEngineCLR.ColorSpaceType src, LTIColorSpace* dst)
	{
		byte changed;
		if (*((int*)dst) != (int)src)
		{
			*((int*)dst) = (int)src;
			changed = 1;
		}
		else
		{
			changed = 0;
		}
		return changed != 0;
	}
}
