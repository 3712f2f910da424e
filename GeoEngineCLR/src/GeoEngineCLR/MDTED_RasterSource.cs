/*
 * Wraps a native DTED raster source for managed callers. The abstract base keeps the
 * DTEDRasterSource pointer while MSingleRasterSource receives it as a SingleRasterSource*. create
 * allocates, constructs and owns a new native object, and wrap takes an existing pointer and
 * ownership flag as given.
 */
using System;
using TelveLix;

namespace GeoEngineCLR
{
	public abstract class DtedRasterSourceBase : MSingleRasterSource
	{
		private unsafe DTEDRasterSource* m_imp;

		protected unsafe DtedRasterSourceBase(DTEDRasterSource* imp, bool ownimp)
			: base((SingleRasterSource*)imp, ownimp)
		{
			m_imp = imp;
		}

		/// <summary>
		/// Returns the pointer in its DTEDRasterSource type, so callers need not cast back from the
		/// base's SingleRasterSource view.
		/// </summary>
		public unsafe DTEDRasterSource* getImp()
		{
			return m_imp;
		}
	}

	public class MDTEDRasterSource : DtedRasterSourceBase
	{
		public unsafe MDTEDRasterSource(DTEDRasterSource* imp, bool ownimp)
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
			MDTEDRasterSource other = obj as MDTEDRasterSource;
			bool result = Module1.DtedRasterSourceEquals(this, other);
			return result;
		}

		public unsafe static MDTEDRasterSource create()
		{
			DTEDRasterSource* result2;
			bool flag = false;
			DTEDRasterSource* ptr;
			DTEDRasterSource* ptr2 = (DTEDRasterSource*)Module1.AllocateMemory(232uL);
			try
			{
				if (ptr2 != null)
				{
					result2 = Module1.ConstructDtedRasterSource(ptr2);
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
					// Runs only when ConstructDtedRasterSource threw, and frees the block with the
					// same byte count that was allocated.
					Module1.delete(ptr2, 232uL);
				}
			}
			return new MDTEDRasterSource(ptr, true);
		}

		public unsafe static MDTEDRasterSource wrap(DTEDRasterSource* imp, bool ownimp)
		{
			MDTEDRasterSource result = new MDTEDRasterSource(imp, ownimp);
			return result;
		}
	}
}
