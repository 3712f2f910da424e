/*
 * Wraps a native empty raster source. EmptyRasterSourceHandle keeps the typed pointer and hides
 * the base getImp. MEmptyRasterSource adds IntPtr access and native equality, plus create, which
 * allocates and constructs a native object owned by the new wrapper. FileSize and FirstPath are
 * fixed at 0 and null, so this source reports no file at all.
 */
namespace GeoEngineCLR
{
    [System.Reflection.DefaultMember("Item")]
    public abstract class EmptyRasterSourceHandle : MRasterSource
    {
        private unsafe TelveLix.EmptyRasterSource* m_imp;

        protected unsafe EmptyRasterSourceHandle(TelveLix.EmptyRasterSource* imp, bool ownimp)
          : base((TelveLix.RasterSource*) imp, ownimp)
        {
            this.m_imp = imp;
        }

        public new unsafe TelveLix.EmptyRasterSource* getImp()
        {
            return this.m_imp;
        }
    }

    [System.Reflection.DefaultMember("Item")]
    public class MEmptyRasterSource : EmptyRasterSourceHandle
    {
        public unsafe MEmptyRasterSource(
          TelveLix.EmptyRasterSource* imp,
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
            // Any object that is not an MEmptyRasterSource is compared as null.
            return Module1.EmptyRasterSourceEquals(this, obj as MEmptyRasterSource);
        }

        public static unsafe MEmptyRasterSource create()
        {
            // This byte count must match the one given to delete in the finally block.
            TelveLix.EmptyRasterSource* memory = (TelveLix.EmptyRasterSource*) Module1.AllocateMemory(176UL);
            bool constructed = false;
            try
            {
                // With a null block the constructor is skipped, and the result wraps a null
                // pointer while still marked as owning.
                if (memory != null)
                {
                    TelveLix.EmptyRasterSource* imp = Module1.EmptyRasterSourceConstruct(memory);
                    constructed = true;
                    return new MEmptyRasterSource(imp, true);
                }
                TelveLix.EmptyRasterSource* emptyImp = null;
                constructed = true;
                return new MEmptyRasterSource(emptyImp, true);
            }
            finally
            {
                // The flag is unset here only if EmptyRasterSourceConstruct throws, so this frees
                // a block no wrapper has taken over.
                if (!constructed)
                    Module1.delete((void*) memory, 176UL);
            }
        }

        public override long FileSize
        {
            get
            {
                return 0;
            }
        }

        public override string FirstPath
        {
            get
            {
                return null;
            }
        }
    }
}
