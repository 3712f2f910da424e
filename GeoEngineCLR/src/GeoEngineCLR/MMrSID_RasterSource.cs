/*
 * Wraps a native MrSID raster source and exposes its format flags. MrSidRasterSourceBase keeps the
 * typed pointer and hands it to MSingleRasterSource as a SingleRasterSource*. SubFormat,
 * IsComposite, IsOptimizable and IsLocked each forward to a native query on every read, with
 * nothing cached on the managed side. create allocates a 248-byte block, constructs it, and gives
 * the wrapper ownership; wrap adopts an existing pointer.
 */
using System;
using TelveLix;

namespace GeoEngineCLR
{
	public abstract class MrSidRasterSourceBase : MSingleRasterSource
	{
		private unsafe MrSIDRasterSource* m_imp;

		protected unsafe MrSidRasterSourceBase(MrSIDRasterSource* imp, bool ownimp)
			: base((SingleRasterSource*)imp, ownimp)
		{
			m_imp = imp;
		}

		public unsafe MrSIDRasterSource* getImp()
		{
			return m_imp;
		}
	}

	public class MMrSIDRasterSource : MrSidRasterSourceBase
	{
		/// <summary>
		/// Values are cast straight from the native integer. There is no member for 1, so a native
		/// 1 becomes an unnamed value.
		/// </summary>
		public enum SubFormatType
		{
			UNKNOWN = 0,
			MG2 = 2,
			MG3 = 3,
			MG4 = 4
		}

		public unsafe MMrSIDRasterSource.SubFormatType SubFormat
		{
			get
			{
				// Read again from the native object on each access, so the value follows any
				// change made natively.
				int num = Module1.GetMrSidSubFormat(getImp());
				return (MMrSIDRasterSource.SubFormatType)num;
			}
		}

		public unsafe bool IsComposite
		{
			get
			{
				bool result = Module1.IsMrSidComposite(getImp());
				return result;
			}
		}

		public unsafe bool IsOptimizable
		{
			get
			{
				bool result = Module1.IsMrSidOptimizable(getImp());
				return result;
			}
		}

		public unsafe bool IsLocked
		{
			get
			{
				bool result = Module1.IsMrSidLocked(getImp());
				return result;
			}
		}

		public unsafe MMrSIDRasterSource(MrSIDRasterSource* imp, bool ownimp)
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
			MMrSIDRasterSource other = obj as MMrSIDRasterSource;
			bool result = Module1.MrSidRasterSourceEquals(this, other);
			return result;
		}

		public unsafe static MMrSIDRasterSource create()
		{
			MrSIDRasterSource* result2;
			bool flag = false;
			MrSIDRasterSource* ptr;
			MrSIDRasterSource* ptr2 = (MrSIDRasterSource*)Module1.AllocateMemory(248uL);
			try
			{
				if (ptr2 != null)
				{
					result2 = Module1.ConstructMrSidRasterSource(ptr2);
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
					// Frees with the same 248 bytes used for the allocation, and only when
					// ConstructMrSidRasterSource threw.
					Module1.delete(ptr2, 248uL);
				}
			}
			return new MMrSIDRasterSource(ptr, true);
		}

		public unsafe static MMrSIDRasterSource wrap(MrSIDRasterSource* imp, bool ownimp)
		{
			MMrSIDRasterSource result = new MMrSIDRasterSource(imp, ownimp);
			return result;
		}
	}
}
