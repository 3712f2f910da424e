/*
 * Wraps a native NITF raster source and reports its compression sub-format. The base class stores
 * the typed pointer and passes it to MSingleRasterSource as a SingleRasterSource*. SubFormat casts
 * a native integer to SubFormatType. create allocates a 272-byte block, larger than the other
 * wrappers here, constructs it, and makes the wrapper its owner; wrap adopts an existing pointer.
 */
using System;
using TelveLix;

namespace GeoEngineCLR
{
	public abstract class NitfRasterSourceBase : MSingleRasterSource
	{
		private unsafe NITFRasterSource* m_imp;

		protected unsafe NitfRasterSourceBase(NITFRasterSource* imp, bool ownimp)
			: base((SingleRasterSource*)imp, ownimp)
		{
			m_imp = imp;
		}

		public unsafe NITFRasterSource* getImp()
		{
			return m_imp;
		}
	}

	public partial class MNITFRasterSource : NitfRasterSourceBase
	{
		/// <summary>
		/// The getter casts the native integer unchecked, so these numbers must match the native
		/// numbering exactly.
		/// </summary>
		public enum SubFormatType
		{
			UNKNOWN = 0,
			RAW = 1,
			BILEVEL = 2,
			JPEG = 3,
			VQ = 4,
			JPEGLS = 5,
			JPEGDS = 6,
			JPEG2000 = 7
		}

		public unsafe MNITFRasterSource.SubFormatType SubFormat
		{
			get
			{
				int num = Module1.GetNitfSubFormat(getImp());
				// A native value outside 0 to 7 becomes a SubFormatType with no name instead of
				// raising an error.
				return (MNITFRasterSource.SubFormatType)num;
			}
		}

		public unsafe MNITFRasterSource(NITFRasterSource* imp, bool ownimp)
			: base(imp, ownimp)
		{
		}

		public unsafe IntPtr getIntPtrImp()
		{
			IntPtr result = new IntPtr(getImp());
			return result;
		}

		public override bool Equals(object obj)
		{
			MNITFRasterSource other = obj as MNITFRasterSource;
			bool result = Module1.NitfRasterSourceEquals(this, other);
			return result;
		}

		public unsafe static MNITFRasterSource create()
		{
			NITFRasterSource* result2;
			bool flag = false;
			NITFRasterSource* ptr;
			NITFRasterSource* ptr2 = (NITFRasterSource*)Module1.AllocateMemory(272uL);
			try
			{
				if (ptr2 != null)
				{
					result2 = Module1.ConstructNitfRasterSource(ptr2);
				}
				else
				{
					result2 = null;
				}
				flag = true;
				ptr = result2;
			}
			finally
			{
				if (!flag)
				{
					// Runs only if ConstructNitfRasterSource threw, and frees the same 272 bytes
					// that were allocated.
					Module1.delete(ptr2, 272uL);
				}
			}
			return new MNITFRasterSource(ptr, true);
		}

		public unsafe static MNITFRasterSource wrap(NITFRasterSource* imp, bool ownimp)
		{
			MNITFRasterSource result = new MNITFRasterSource(imp, ownimp);
			return result;
		}
	}
}
