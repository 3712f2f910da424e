/*
 * Wraps a native PCIDSK raster source for managed callers. PcidskRasterSourceBase keeps the typed
 * pointer while MSingleRasterSource receives it as a SingleRasterSource*. create allocates and
 * constructs a native object the wrapper owns, and wrap adopts an existing pointer with whatever
 * ownership the caller passes.
 */
using System;
using TelveLix;

namespace GeoEngineCLR
{
	public abstract class PcidskRasterSourceBase : MSingleRasterSource
	{
		private unsafe PCIDSKRasterSource* m_imp;

		protected unsafe PcidskRasterSourceBase(PCIDSKRasterSource* imp, bool ownimp)
			: base((SingleRasterSource*)imp, ownimp)
		{
			m_imp = imp;
		}

		public unsafe PCIDSKRasterSource* getImp()
		{
			return m_imp;
		}
	}

	public class MPCIDSKRasterSource : PcidskRasterSourceBase
	{
		public unsafe MPCIDSKRasterSource(PCIDSKRasterSource* imp, bool ownimp)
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
			MPCIDSKRasterSource other = obj as MPCIDSKRasterSource;
			// A non-matching object or null reaches PcidskRasterSourceEquals as a null other,
			// since the as cast yields null.
			bool result = Module1.PcidskRasterSourceEquals(this, other);
			return result;
		}

		public unsafe static MPCIDSKRasterSource create()
		{
			PCIDSKRasterSource* result2;
			bool flag = false;
			PCIDSKRasterSource* ptr;
			PCIDSKRasterSource* ptr2 = (PCIDSKRasterSource*)Module1.AllocateMemory(232uL);
			try
			{
				if (ptr2 != null)
				{
					result2 = Module1.ConstructPcidskRasterSource(ptr2);
				}
				else
				{
					result2 = null;
				}
				// Marks construction as finished, so the finally block leaves the block alone and
				// the wrapper takes it.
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
			return new MPCIDSKRasterSource(ptr, true);
		}

		public unsafe static MPCIDSKRasterSource wrap(PCIDSKRasterSource* imp, bool ownimp)
		{
			MPCIDSKRasterSource result = new MPCIDSKRasterSource(imp, ownimp);
			return result;
		}
	}
}
