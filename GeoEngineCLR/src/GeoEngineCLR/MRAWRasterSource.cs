/*
 * Wraps a native RAW raster source. Here the typed pointer and getImp come from
 * RawRasterSourceHandle rather than a base declared next to the class. create allocates,
 * constructs and owns a new native object, and wrap adopts an existing pointer.
 */
using System;
using TelveLix;

namespace GeoEngineCLR
{
	public class MRAWRasterSource : RawRasterSourceHandle
	{
		public unsafe MRAWRasterSource(RAWRasterSource* imp, bool ownimp)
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
			MRAWRasterSource other = obj as MRAWRasterSource;
			bool result = Module1.RawRasterSourceEquals(this, other);
			return result;
		}

		public unsafe static MRAWRasterSource create()
		{
			RAWRasterSource* result2;
			bool flag = false;
			RAWRasterSource* ptr;
			RAWRasterSource* ptr2 = (RAWRasterSource*)Module1.AllocateMemory(232uL);
			try
			{
				if (ptr2 != null)
				{
					result2 = Module1.ConstructRawRasterSource(ptr2);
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
					// Runs only if ConstructRawRasterSource threw, and frees the block with its
					// allocated size.
					Module1.delete(ptr2, 232uL);
				}
			}
			return new MRAWRasterSource(ptr, true);
		}

		public unsafe static MRAWRasterSource wrap(RAWRasterSource* imp, bool ownimp)
		{
			MRAWRasterSource result = new MRAWRasterSource(imp, ownimp);
			return result;
		}
	}
}
