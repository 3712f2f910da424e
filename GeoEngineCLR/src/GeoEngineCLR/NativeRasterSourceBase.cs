/*
 * Stores a NativeRasterSource pointer and passes the same address, as TelveLix.RasterSource*, to
 * MRasterSource.
 */
namespace GeoEngineCLR
{
	public abstract class NativeRasterSourceBase : MRasterSource
	{
		private unsafe NativeRasterSource* m_imp;

		protected unsafe NativeRasterSourceBase(NativeRasterSource* imp, bool ownimp)
			: base((TelveLix.RasterSource*)imp, ownimp)
		{
			m_imp = imp;
		}

		public unsafe NativeRasterSource* getImp()
		{
			return m_imp;
		}
	}
}
