/*
 * Wraps a native LAN raster source for managed callers. LanRasterSourceBase stores the typed
 * pointer while MSingleRasterSource gets it as a SingleRasterSource*. create allocates, constructs
 * and owns a new native object, and wrap adopts a pointer under the caller's ownership flag.
 */
using System;
using TelveLix;

namespace GeoEngineCLR
{
	public abstract class LanRasterSourceBase : MSingleRasterSource
	{
		private unsafe LANRasterSource* m_imp;

		protected unsafe LanRasterSourceBase(LANRasterSource* imp, bool ownimp)
			: base((SingleRasterSource*)imp, ownimp)
		{
			m_imp = imp;
		}

		public unsafe LANRasterSource* getImp()
		{
			return m_imp;
		}
	}

	public class MLANRasterSource : LanRasterSourceBase
	{
		public unsafe MLANRasterSource(LANRasterSource* imp, bool ownimp)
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
			MLANRasterSource other = obj as MLANRasterSource;
			// Any object that is not an MLANRasterSource, including null, is passed to
			// LanRasterSourceEquals as a null other.
			bool result = Module1.LanRasterSourceEquals(this, other);
			return result;
		}

		public unsafe static MLANRasterSource create()
		{
			LANRasterSource* result2;
			bool flag = false;
			LANRasterSource* ptr;
			LANRasterSource* ptr2 = (LANRasterSource*)Module1.AllocateMemory(232uL);
			try
			{
				if (ptr2 != null)
				{
					result2 = Module1.ConstructLanRasterSource(ptr2);
				}
				else
				{
					result2 = null;
				}
				// Set only once construction has returned, so the finally block frees memory only
				// on an exception.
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
			return new MLANRasterSource(ptr, true);
		}

		public unsafe static MLANRasterSource wrap(LANRasterSource* imp, bool ownimp)
		{
			MLANRasterSource result = new MLANRasterSource(imp, ownimp);
			return result;
		}
	}
}
