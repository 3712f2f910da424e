/*
 * Wraps a native JPEG2000 raster source and reports its sub-format. The base class keeps the typed
 * pointer and passes it as a SingleRasterSource* to MSingleRasterSource. SubFormat asks the native
 * object for an integer and casts it to SubFormatType. create allocates a larger block than most
 * other single sources, constructs it, and hands ownership to the wrapper; wrap adopts an existing
 * pointer.
 */
using System;
using TelveLix;

namespace GeoEngineCLR
{
	public abstract class Jpeg2000RasterSourceBase : MSingleRasterSource
	{
		private unsafe JPEG2000RasterSource* m_imp;

		protected unsafe Jpeg2000RasterSourceBase(JPEG2000RasterSource* imp, bool ownimp)
			: base((SingleRasterSource*)imp, ownimp)
		{
			m_imp = imp;
		}

		public unsafe JPEG2000RasterSource* getImp()
		{
			return m_imp;
		}
	}

	public class MJPEG2000RasterSource : Jpeg2000RasterSourceBase
	{
		/// <summary>
		/// The getter casts the native integer directly, so these values must keep the native
		/// numbering.
		/// </summary>
		public enum SubFormatType
		{
			UNKNOWN = 0,
			JP2 = 1,
			GMLJP2 = 2,
			JPC = 3,
			JPX = 4
		}

		public unsafe MJPEG2000RasterSource.SubFormatType SubFormat
		{
			get
			{
				int num = Module1.GetJpeg2000SubFormat(getImp());
				// The cast does not check its input, so a native value outside 0 to 4 becomes an
				// unnamed SubFormatType value.
				return (MJPEG2000RasterSource.SubFormatType)num;
			}
		}

		public unsafe MJPEG2000RasterSource(JPEG2000RasterSource* imp, bool ownimp)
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
			MJPEG2000RasterSource other = obj as MJPEG2000RasterSource;
			bool result = Module1.Jpeg2000RasterSourceEquals(this, other);
			return result;
		}

		public unsafe static MJPEG2000RasterSource create()
		{
			JPEG2000RasterSource* result2;
			bool flag = false;
			JPEG2000RasterSource* ptr;
			JPEG2000RasterSource* ptr2 = (JPEG2000RasterSource*)Module1.AllocateMemory(248uL);
			try
			{
				if (ptr2 != null)
				{
					result2 = Module1.ConstructJpeg2000RasterSource(ptr2);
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
					// Uses the same 248 bytes as the allocation, and runs only if
					// ConstructJpeg2000RasterSource threw.
					Module1.delete(ptr2, 248uL);
				}
			}
			return new MJPEG2000RasterSource(ptr, true);
		}

		public unsafe static MJPEG2000RasterSource wrap(JPEG2000RasterSource* imp, bool ownimp)
		{
			MJPEG2000RasterSource result = new MJPEG2000RasterSource(imp, ownimp);
			return result;
		}
	}
}
