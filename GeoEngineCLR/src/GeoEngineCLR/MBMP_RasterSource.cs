/*
 * Wraps a native BMP raster source in a managed object. The base class keeps the typed native
 * pointer and hands the same address, cast to SingleRasterSource*, up to MSingleRasterSource.
 * create builds a new native object that the wrapper owns, and wrap adopts an existing pointer
 * under the caller's ownership flag.
 */
using System;
using TelveLix;

namespace GeoEngineCLR
{
	public abstract class BmpRasterSourceBase : MSingleRasterSource
	{
		private unsafe BMPRasterSource* m_imp;

		protected unsafe BmpRasterSourceBase(BMPRasterSource* imp, bool ownimp)
			: base((SingleRasterSource*)imp, ownimp)
		{
			m_imp = imp;
		}

		public unsafe BMPRasterSource* getImp()
		{
			return m_imp;
		}
	}

	public class MBMPRasterSource : BmpRasterSourceBase
	{
		public unsafe MBMPRasterSource(BMPRasterSource* imp, bool ownimp)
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
			MBMPRasterSource other = obj as MBMPRasterSource;
			bool result = Module1.BmpRasterSourceEquals(this, other);
			return result;
		}

		public unsafe static MBMPRasterSource create()
		{
			BMPRasterSource* result2;
			bool flag = false;
			BMPRasterSource* ptr;
			// If ConstructBmpRasterSource throws, flag is still false, so the finally block frees
			// the raw 232-byte block with the same size it was allocated with.
			BMPRasterSource* ptr2 = (BMPRasterSource*)Module1.AllocateMemory(232uL);
			try
			{
				if (ptr2 != null)
				{
					result2 = Module1.ConstructBmpRasterSource(ptr2);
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
					Module1.delete(ptr2, 232uL);
				}
			}
			// Passing true makes the wrapper the owner of the native object it just built.
			return new MBMPRasterSource(ptr, true);
		}

		public unsafe static MBMPRasterSource wrap(BMPRasterSource* imp, bool ownimp)
		{
			MBMPRasterSource result = new MBMPRasterSource(imp, ownimp);
			return result;
		}
	}
}
