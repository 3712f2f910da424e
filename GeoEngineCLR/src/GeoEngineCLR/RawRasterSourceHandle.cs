/*
 * Adds the RAW-specific native pointer over MSingleRasterSource, keeping a typed copy so getImp
 * returns it without casting back from the base pointer.
 */
namespace GeoEngineCLR
{
    [System.Reflection.DefaultMember("Item")]
    public abstract class RawRasterSourceHandle : MSingleRasterSource
    {
        private unsafe TelveLix.RAWRasterSource* m_imp;

        protected unsafe RawRasterSourceHandle(TelveLix.RAWRasterSource* imp, bool ownimp)
          : base((TelveLix.SingleRasterSource*) imp, ownimp)
        {
            this.m_imp = imp;
        }

        public new unsafe TelveLix.RAWRasterSource* getImp()
        {
            return this.m_imp;
        }
    }
}
