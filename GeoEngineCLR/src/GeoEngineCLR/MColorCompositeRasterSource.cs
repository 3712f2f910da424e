/*
 * Wraps a native colour-composite raster source, keeping a typed pointer beside the raster-source
 * pointer the base holds. create allocates and constructs an owned native object, and frees the
 * raw memory if construction throws. The band inputs come from Module1 as a collection of
 * MRasterSource wrappers, and both push and FirstPath go through that collection.
 */
using System.Collections.ObjectModel;
using System.Reflection;
using System.Runtime.InteropServices;
using Kepler;

namespace GeoEngineCLR
{
    /// <summary>
    /// One image made of single-band files, one per colour band.
    /// </summary>
    [DefaultMember("Item")]
    public class MColorCompositeRasterSource : MRasterSource
    {
        private unsafe TelveLix.ColorCompositeRasterSource* m_imp;

        public unsafe MColorCompositeRasterSource(TelveLix.ColorCompositeRasterSource* imp, [MarshalAs(UnmanagedType.U1)] bool ownimp)
            : base((TelveLix.RasterSource*)imp, ownimp)
        {
            m_imp = imp;
        }

        public new unsafe TelveLix.ColorCompositeRasterSource* getImp()
        {
            return m_imp;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool Equals(object obj)
        {
            return Module1.ColorCompositeRasterSourceEquals(this, obj as MColorCompositeRasterSource);
        }

        public static unsafe MColorCompositeRasterSource create()
        {
            // The 232 bytes requested here must match the size freed in the finally block.
            TelveLix.ColorCompositeRasterSource* memory = (TelveLix.ColorCompositeRasterSource*)Module1.AllocateMemory(232UL);
            bool constructed = false;
            try
            {
                TelveLix.ColorCompositeRasterSource* imp = memory == null ? null : (TelveLix.ColorCompositeRasterSource*)Module1.ConstructNativeObject(memory, "ColorCompositeRasterSource");
                // Set only once construction has returned, so an exception leaves it false and the
                // raw memory is released.
                constructed = true;
                return new MColorCompositeRasterSource(imp, true);
            }
            finally
            {
                if (!constructed)
                    Module1.delete((void*)memory, 232UL);
            }
        }

        /// <summary>
        /// The colour space the bands make up.
        /// </summary>
        public unsafe ColorSpaceENUM ColorSpace
        {
            // Stored as an int, and cast back without a check.
            get { return (ColorSpaceENUM)Module1.GetNativeValue<int>(m_imp, "ColorSpace"); }
            set { Module1.SetNativeValue(m_imp, "ColorSpace", (int)value); }
        }

        /// <summary>
        /// The band files, in band order.
        /// </summary>
        public unsafe ObservableCollection<MRasterSource> Sources
        {
            // Each read asks Module1 for the collection again.
            get { return Module1.GetMosaicTiles<MRasterSource>(m_imp); }
        }

        /// <summary>
        /// Adds the next band file.
        /// </summary>
        public void push(MRasterSource source)
        {
            Sources.Add(source);
        }

        public override string FirstPath
        {
            // The first band's path, or null when there are no bands; RecordJob checks for null
            // before pushing an input path.
            get { return Sources.Count > 0 ? Sources[0].FirstPath : null; }
        }
    }
}
