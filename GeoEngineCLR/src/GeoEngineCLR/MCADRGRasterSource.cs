/*
 * Gives managed code a handle on a native CADRG raster source. CadrgRasterSourceBase stores the
 * typed pointer and passes the same address, cast to SingleRasterSource*, to MSingleRasterSource.
 * create allocates and constructs a new native object that the wrapper owns, while wrap adopts an
 * existing pointer with the caller's ownership flag.
 */
using System;
using TelveLix;

namespace GeoEngineCLR
{
	public abstract class CadrgRasterSourceBase : MSingleRasterSource
	{
		private unsafe CADRGRasterSource* m_imp;

		protected unsafe CadrgRasterSourceBase(CADRGRasterSource* imp, bool ownimp)
			: base((SingleRasterSource*)imp, ownimp)
		{
			m_imp = imp;
		}

		public unsafe CADRGRasterSource* getImp()
		{
			return m_imp;
		}
	}

	public class MCADRGRasterSource : CadrgRasterSourceBase
	{
		public unsafe MCADRGRasterSource(CADRGRasterSource* imp, bool ownimp)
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
			// Any object that is not an MCADRGRasterSource, including null, reaches
			// CadrgRasterSourceEquals as a null other.
			MCADRGRasterSource other = obj as MCADRGRasterSource;
			bool result = Module1.CadrgRasterSourceEquals(this, other);
			return result;
		}

		public unsafe static MCADRGRasterSource create()
		{
			CADRGRasterSource* result2;
			bool flag = false;
			CADRGRasterSource* ptr;
			CADRGRasterSource* ptr2 = (CADRGRasterSource*)Module1.AllocateMemory(232uL);
			try
			{
				if (ptr2 != null)
				{
					result2 = Module1.ConstructCadrgRasterSource(ptr2);
				}
				else
				{
					result2 = null;
				}
				// Set only after construction returns, so the finally block frees the block only
				// when an exception escaped.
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
			return new MCADRGRasterSource(ptr, true);
		}

		public unsafe static MCADRGRasterSource wrap(CADRGRasterSource* imp, bool ownimp)
		{
			MCADRGRasterSource result = new MCADRGRasterSource(imp, ownimp);
			return result;
		}
	}
}
