/*
 * Wraps a native RAST raster source on top of MSingleRasterSource. RastRasterSourceHandle stores
 * the RASTRasterSource pointer and hides the base getImp, so getIntPtrImp returns the typed
 * address. create allocates, constructs and hands the native object to an owning wrapper. wrap
 * builds a wrapper for whatever pointer it is given, including null, with ownership as the caller
 * chooses.
 */
namespace GeoEngineCLR
{
    [System.Reflection.DefaultMember("Item")]
    public abstract class RastRasterSourceHandle : MSingleRasterSource
    {
        private unsafe TelveLix.RASTRasterSource* m_imp;

        protected unsafe RastRasterSourceHandle(TelveLix.RASTRasterSource* imp, bool ownimp)
          : base((TelveLix.SingleRasterSource*) imp, ownimp)
        {
            this.m_imp = imp;
        }

        public new unsafe TelveLix.RASTRasterSource* getImp()
        {
            return this.m_imp;
        }
    }

    [System.Reflection.DefaultMember("Item")]
    public class MRASTRasterSource : RastRasterSourceHandle
    {
        public unsafe MRASTRasterSource(
          TelveLix.RASTRasterSource* imp,
          [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool ownimp)
          : base(imp, ownimp)
        {
        }

        public unsafe System.IntPtr getIntPtrImp()
        {
            return new System.IntPtr((void*) this.getImp());
        }

        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public override bool Equals(object obj)
        {
            // Arguments of any other type are compared as null because of the as cast.
            return Module1.RastRasterSourceEquals(this, obj as MRASTRasterSource);
        }

        public static unsafe MRASTRasterSource create()
        {
            // The delete call in the finally block repeats this byte count, so both must stay
            // equal.
            TelveLix.RASTRasterSource* memory = (TelveLix.RASTRasterSource*) Module1.AllocateMemory(232UL);
            bool constructed = false;
            try
            {
                // A null allocation skips construction, and the wrapper returned owns a null
                // pointer.
                if (memory != null)
                {
                    TelveLix.RASTRasterSource* imp = Module1.RastRasterSourceConstruct(memory);
                    constructed = true;
                    return new MRASTRasterSource(imp, true);
                }
                TelveLix.RASTRasterSource* emptyImp = null;
                constructed = true;
                return new MRASTRasterSource(emptyImp, true);
            }
            finally
            {
                // The flag stays false only if RastRasterSourceConstruct throws; then the block is
                // freed here because no wrapper owns it yet.
                if (!constructed)
                    Module1.delete((void*) memory, 232UL);
            }
        }

        public static unsafe MRASTRasterSource wrap(
          TelveLix.RASTRasterSource* imp,
          [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool ownimp)
        {
            return new MRASTRasterSource(imp, ownimp);
        }
    }
}
