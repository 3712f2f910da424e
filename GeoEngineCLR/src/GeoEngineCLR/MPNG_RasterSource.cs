/*
 * Wraps a native PNG raster source in a managed class. The base class holds the typed pointer and
 * passes it to MSingleRasterSource as a SingleRasterSource*. create builds and owns a new native
 * object, and wrap adopts an existing pointer under the caller's flag.
 */
using System;
using TelveLix;

namespace GeoEngineCLR
{
	public abstract class PngRasterSourceBase : MSingleRasterSource
	{
		private unsafe PNGRasterSource* m_imp;

		protected unsafe PngRasterSourceBase(PNGRasterSource* imp, bool ownimp)
			: base((SingleRasterSource*)imp, ownimp)
		{
			m_imp = imp;
		}

		/// <summary>
		/// Returns the pointer typed as PNGRasterSource, sparing callers a cast from the base's
		/// SingleRasterSource view.
		/// </summary>
		public unsafe PNGRasterSource* getImp()
		{
			return m_imp;
		}
	}

	public class MPNGRasterSource : PngRasterSourceBase
	{
		public unsafe MPNGRasterSource(PNGRasterSource* imp, bool ownimp)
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
			MPNGRasterSource other = obj as MPNGRasterSource;
			bool result = Module1.PngRasterSourceEquals(this, other);
			return result;
		}

		public unsafe static MPNGRasterSource create()
		{
			PNGRasterSource* result2;
			bool flag = false;
			PNGRasterSource* ptr;
			PNGRasterSource* ptr2 = (PNGRasterSource*)Module1.AllocateMemory(232uL);
			try
			{
				if (ptr2 != null)
				{
					result2 = Module1.ConstructPngRasterSource(ptr2);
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
			// Passing true hands ownership of the newly built native object to the wrapper.
			return new MPNGRasterSource(ptr, true);
		}

		public unsafe static MPNGRasterSource wrap(PNGRasterSource* imp, bool ownimp)
		{
			MPNGRasterSource result = new MPNGRasterSource(imp, ownimp);
			return result;
		}
	}
}
