/*
 * Wraps a native IMG raster source for managed use. The typed pointer lives in
 * ImgRasterSourceBase, and the same address goes to MSingleRasterSource as a SingleRasterSource*.
 * create allocates and constructs a native object the wrapper owns, and wrap adopts an existing
 * one.
 */
using System;
using TelveLix;

namespace GeoEngineCLR
{
	public abstract class ImgRasterSourceBase : MSingleRasterSource
	{
		private unsafe IMGRasterSource* m_imp;

		protected unsafe ImgRasterSourceBase(IMGRasterSource* imp, bool ownimp)
			: base((SingleRasterSource*)imp, ownimp)
		{
			m_imp = imp;
		}

		public unsafe IMGRasterSource* getImp()
		{
			return m_imp;
		}
	}

	public class MIMGRasterSource : ImgRasterSourceBase
	{
		public unsafe MIMGRasterSource(IMGRasterSource* imp, bool ownimp)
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
			MIMGRasterSource other = obj as MIMGRasterSource;
			bool result = Module1.ImgRasterSourceEquals(this, other);
			return result;
		}

		public unsafe static MIMGRasterSource create()
		{
			IMGRasterSource* result2;
			bool flag = false;
			IMGRasterSource* ptr;
			// A null from AllocateMemory skips construction, so the returned wrapper then holds a
			// null pointer.
			IMGRasterSource* ptr2 = (IMGRasterSource*)Module1.AllocateMemory(232uL);
			try
			{
				if (ptr2 != null)
				{
					result2 = Module1.ConstructImgRasterSource(ptr2);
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
			return new MIMGRasterSource(ptr, true);
		}

		public unsafe static MIMGRasterSource wrap(IMGRasterSource* imp, bool ownimp)
		{
			// ownimp is passed through unchanged, so the caller decides whether the wrapper takes
			// ownership of imp.
			MIMGRasterSource result = new MIMGRasterSource(imp, ownimp);
			return result;
		}
	}
}
