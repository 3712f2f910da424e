/*
 * Wraps a native ECW raster source in a managed class. The base class holds the typed pointer next
 * to the SingleRasterSource view passed to MSingleRasterSource. create builds a native object
 * owned by the wrapper, and wrap adopts a pointer whose ownership the caller chooses.
 */
using System;
using TelveLix;

namespace GeoEngineCLR
{
	public abstract class EcwRasterSourceBase : MSingleRasterSource
	{
		private unsafe ECWRasterSource* m_imp;

		protected unsafe EcwRasterSourceBase(ECWRasterSource* imp, bool ownimp)
			: base((SingleRasterSource*)imp, ownimp)
		{
			m_imp = imp;
		}

		public unsafe ECWRasterSource* getImp()
		{
			return m_imp;
		}
	}

	public class MECWRasterSource : EcwRasterSourceBase
	{
		public unsafe MECWRasterSource(ECWRasterSource* imp, bool ownimp)
			: base(imp, ownimp)
		{
		}

		public unsafe IntPtr getIntPtrImp()
		{
			// Exposes the same address as getImp as an IntPtr, for callers that cannot hold an
			// unsafe pointer.
			IntPtr result = new IntPtr(getImp());
			return result;
		}

		public override bool Equals(object obj)
		{
			MECWRasterSource other = obj as MECWRasterSource;
			bool result = Module1.EcwRasterSourceEquals(this, other);
			return result;
		}

		public unsafe static MECWRasterSource create()
		{
			ECWRasterSource* result2;
			bool flag = false;
			ECWRasterSource* ptr;
			ECWRasterSource* ptr2 = (ECWRasterSource*)Module1.AllocateMemory(232uL);
			try
			{
				if (ptr2 != null)
				{
					result2 = Module1.ConstructEcwRasterSource(ptr2);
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
			// The wrapper always owns what create builds; ownimp is true here.
			return new MECWRasterSource(ptr, true);
		}

		public unsafe static MECWRasterSource wrap(ECWRasterSource* imp, bool ownimp)
		{
			MECWRasterSource result = new MECWRasterSource(imp, ownimp);
			return result;
		}
	}
}
