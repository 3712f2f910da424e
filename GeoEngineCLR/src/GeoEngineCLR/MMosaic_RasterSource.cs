/*
 * Wraps a native mosaic that combines several raster sources. Unlike the single-source wrappers,
 * it derives from MRasterSource and passes the pointer up as a RasterSource*. FileSize and
 * FirstPath are computed on the managed side from Sources. push adds a managed source to the
 * native mosaic, and the CRS checks query the native object. create builds an empty mosaic that
 * the wrapper owns. clone builds a new mosaic, copies another one into it, and runs the native
 * update step.
 */
using System;
using TelveLix;

namespace GeoEngineCLR
{
	public abstract class MosaicRasterSourceBase : MRasterSource
	{
		private unsafe NativeMosaicRasterSource* m_imp;

		protected unsafe MosaicRasterSourceBase(NativeMosaicRasterSource* imp, bool ownimp)
			: base((RasterSource*)imp, ownimp)
		{
			m_imp = imp;
		}

		public unsafe NativeMosaicRasterSource* getImp()
		{
			return m_imp;
		}
	}

	public partial class MMosaicRasterSource : MosaicRasterSourceBase
	{
		/// <summary>
		/// Sums each source's FileSize in turn; an empty Sources gives 0.
		/// </summary>
		public override long FileSize
		{
			get
			{
				long num = 0L;
				foreach (MDataSource current in Sources)
				{
					num += current.FileSize;
				}
				return num;
			}
		}

		/// <summary>
		/// Returns the first non-null path in Sources order, so sources reporting null, "a.tif" and
		/// "b.tif" yield "a.tif". Returns null when every source reports null, or when there are no
		/// sources.
		/// </summary>
		public override string FirstPath
		{
			get
			{
				foreach (MDataSource current in Sources)
				{
					string firstPath = current.FirstPath;
					if (firstPath != null)
					{
						return firstPath;
					}
				}
				return null;
			}
		}

		public unsafe MMosaicRasterSource(NativeMosaicRasterSource* imp, bool ownimp)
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
			MMosaicRasterSource other = obj as MMosaicRasterSource;
			bool result = Module1.MosaicRasterSourceEquals(this, other);
			return result;
		}

		public unsafe void push(MRasterSource source)
		{
			// Hands the managed source object itself to the native push routine, together with
			// this mosaic's pointer.
			Module1.PushMosaicSource(getImp(), source);
		}

		public unsafe bool TilesHaveSourceCRS()
		{
			// The stored NativeMosaicRasterSource pointer is cast to MosaicRasterSource* for the
			// native query; TilesHaveOneCRS does the same.
			bool result = Module1.MosaicTilesHaveSourceCRS((MosaicRasterSource*)getImp());
			return result;
		}

		public unsafe bool TilesHaveOneCRS()
		{
			bool result = Module1.MosaicTilesHaveOneCRS((MosaicRasterSource*)getImp());
			return result;
		}

		public unsafe static MMosaicRasterSource create()
		{
			NativeMosaicRasterSource* result2;
			bool flag = false;
			NativeMosaicRasterSource* ptr;
			NativeMosaicRasterSource* ptr2 = (NativeMosaicRasterSource*)Module1.AllocateMemory(216uL);
			try
			{
				if (ptr2 != null)
				{
					result2 = Module1.ConstructMosaicRasterSource(ptr2);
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
					Module1.delete(ptr2, 216uL);
				}
			}
			return new MMosaicRasterSource(ptr, true);
		}

		public unsafe static MMosaicRasterSource wrap(NativeMosaicRasterSource* imp, bool ownimp)
		{
			MMosaicRasterSource result = new MMosaicRasterSource(imp, ownimp);
			return result;
		}

		public unsafe static MMosaicRasterSource clone(IntPtr mosaicRasterSource)
		{
			MosaicRasterSource* ptr = (MosaicRasterSource*)mosaicRasterSource.ToPointer();
			NativeMosaicRasterSource* ptr3;
			// ptr2 starts out as the raw block, so if ConstructMosaicRasterSource throws, the
			// finally block frees exactly that block.
			NativeMosaicRasterSource* ptr2 = ptr3 = (NativeMosaicRasterSource*)Module1.AllocateMemory(216uL);
			bool flag = false;
			try
			{
				NativeMosaicRasterSource* ptr4;
				if (ptr3 != null)
				{
					ptr4 = Module1.ConstructMosaicRasterSource(ptr3);
				}
				else
				{
					ptr4 = null;
				}
				flag = true;
				ptr2 = ptr4;
			}
			finally
			{
				if (!flag)
				{
					Module1.delete(ptr2, 216uL);
				}
			}
			// The target must be constructed before the assign copies the given mosaic into it.
			// The update step then runs on the copy before the wrapper takes ownership, and the
			// caller's mosaic is not owned by the result.
			Module1.AssignMosaicRasterSource((MosaicRasterSource*)ptr2, ptr);
			Module1.UpdateMosaicRasterSource(ptr2);
			return new MMosaicRasterSource(ptr2, true);
		}
	}
}
