/*
 * Gathers raster input options across several jobs. Six boolean flags and the no-data pixel are
 * read and written as named values on each job's native raster source, while colour balancing and
 * pixel settings pass straight through to the jobs without a set. Jobs with no raster source count
 * as missing in every set. The constructor registers all seven sets and then calls Setup, whose
 * one Collect fills them.
 */
using System.Collections.Generic;
using System.Reflection;

namespace GeoEngineCLR
{
    /// <summary>
    /// The raster input settings of several jobs: georeferencing side files, burn-in of rotation
    /// and RPC, DOQ clipping, the no-data pixel, colour balancing and pixel settings.
    /// </summary>
    [DefaultMember("Item")]
    public class MultiRasterSource : MultiParamsBase<MRasterSource>
    {
        protected MultiStateSet<bool> m_multiBurnInRotation;
        protected MultiStateSet<bool> m_multiBurnInRPC;
        protected MultiStateSet<bool> m_multiClipDOQs;
        protected MultiStateSet<bool> m_multiUseAuxXml;
        protected MultiStateSet<bool> m_multiUseWorldFile;
        protected MultiStateSet<bool> m_multiUseNoDataPixel;
        protected MultiStateSet<MPixel> m_multiNoDataPixel;

        public MultiRasterSource(IEnumerable<MEncodeJob> jobs)
        {
            // Each flag is read by its native value name, and the matching setter must give
            // SetFlag the same string, or reads and writes would reach different values.
            m_multiBurnInRotation = Track(p => Flag(p, "BurnInRotation"));
            m_multiBurnInRPC = Track(p => Flag(p, "BurnInRPC"));
            m_multiClipDOQs = Track(p => Flag(p, "ClipDOQs"));
            m_multiUseAuxXml = Track(p => Flag(p, "UseAuxXml"));
            m_multiUseWorldFile = Track(p => Flag(p, "UseWorldFile"));
            m_multiUseNoDataPixel = Track(p => Flag(p, "UseNoDataPixel"));
            m_multiNoDataPixel = Track(p => NoData(p));
            Setup(jobs);
        }

        protected override MRasterSource GetParams(MEncodeJob job)
        {
            return job.RasterSource;
        }

        /// <summary>
        /// Reads a boolean by name from the job's native raster source. The names passed in are the
        /// same as this class's property names.
        /// </summary>
        private static unsafe bool Flag(MRasterSource source, string name)
        {
            return Module1.GetNativeValue<bool>(source.getImp(), name);
        }

        private static unsafe void SetFlag(MRasterSource source, string name, bool value)
        {
            Module1.SetNativeValue(source.getImp(), name, value);
        }

        /// <summary>
        /// A null pixel is passed on as a null native pointer instead of going through getImp.
        /// </summary>
        private static unsafe void SetNoData(MRasterSource source, MPixel pixel)
        {
            Module1.SetNativeObject(source.getImp(), "NoDataPixel", pixel == null ? null : pixel.getImp());
        }

        /// <summary>
        /// A null native pointer means the job has no no-data pixel, and it becomes null here.
        /// Otherwise the pointer is wrapped as an MPixel.
        /// </summary>
        private static unsafe MPixel NoData(MRasterSource source)
        {
            TelveLix.LTIPixel* pixel = (TelveLix.LTIPixel*)Module1.GetNativeObject(source.getImp(), "NoDataPixel");
            return pixel == null ? null : MPixel.wrap(pixel, false);
        }

        public bool BurnInRotation
        {
            get { return m_multiBurnInRotation.FirstValue; }
            // When the jobs move between agreeing and differing, Apply also raises a change for
            // "Multi" + "BurnInRotation", which is the MultiBurnInRotation property below. Every
            // flag follows the same pattern.
            set { Apply(m_multiBurnInRotation, "BurnInRotation", value, (p, v) => SetFlag(p, "BurnInRotation", v)); }
        }

        public MultiStateSet<bool> MultiBurnInRotation
        {
            get { return m_multiBurnInRotation; }
        }

        public bool BurnInRPC
        {
            get { return m_multiBurnInRPC.FirstValue; }
            set { Apply(m_multiBurnInRPC, "BurnInRPC", value, (p, v) => SetFlag(p, "BurnInRPC", v)); }
        }

        public MultiStateSet<bool> MultiBurnInRPC
        {
            get { return m_multiBurnInRPC; }
        }

        public bool ClipDOQs
        {
            get { return m_multiClipDOQs.FirstValue; }
            set { Apply(m_multiClipDOQs, "ClipDOQs", value, (p, v) => SetFlag(p, "ClipDOQs", v)); }
        }

        public MultiStateSet<bool> MultiClipDOQs
        {
            get { return m_multiClipDOQs; }
        }

        public bool UseAuxXml
        {
            get { return m_multiUseAuxXml.FirstValue; }
            set { Apply(m_multiUseAuxXml, "UseAuxXml", value, (p, v) => SetFlag(p, "UseAuxXml", v)); }
        }

        public MultiStateSet<bool> MultiUseAuxXml
        {
            get { return m_multiUseAuxXml; }
        }

        public bool UseWorldFile
        {
            get { return m_multiUseWorldFile.FirstValue; }
            set { Apply(m_multiUseWorldFile, "UseWorldFile", value, (p, v) => SetFlag(p, "UseWorldFile", v)); }
        }

        public MultiStateSet<bool> MultiUseWorldFile
        {
            get { return m_multiUseWorldFile; }
        }

        public bool UseNoDataPixel
        {
            get { return m_multiUseNoDataPixel.FirstValue; }
            set { Apply(m_multiUseNoDataPixel, "UseNoDataPixel", value, (p, v) => SetFlag(p, "UseNoDataPixel", v)); }
        }

        public MultiStateSet<bool> MultiUseNoDataPixel
        {
            get { return m_multiUseNoDataPixel; }
        }

        /// <summary>
        /// The first job's no-data pixel, or null when it has none.
        /// </summary>
        public MPixel NoDataPixel
        {
            get { return m_multiNoDataPixel.FirstValue; }
            // SetNoData already has the shape of Apply's setter, so it is passed in directly. A
            // job without a raster source is pushed as missing and left untouched.
            set { Apply(m_multiNoDataPixel, "NoDataPixel", value, SetNoData); }
        }

        public MultiStateSet<MPixel> MultiNoDataPixel
        {
            get { return m_multiNoDataPixel; }
        }

        /// <summary>
        /// The first job's colour balancing; set, it is given to every job.
        /// </summary>
        public MColorBalancingParams ColorBalancing
        {
            get
            {
                // Reads from the first job that has a raster source and skips those without one.
                // With no jobs, or none that has a raster source, the result is null.
                foreach (MEncodeJob job in m_jobs ?? new MEncodeJob[0])
                {
                    if (job.RasterSource != null)
                        return job.RasterSource.ColorBalancing;
                }
                return null;
            }
            set
            {
                // No set tracks this value. It goes to every job with a raster source, and
                // PropertyChanged is raised on every write, with no equality check, no ValidateEx
                // and no dirty mark.
                foreach (MEncodeJob job in m_jobs ?? new MEncodeJob[0])
                {
                    if (job.RasterSource != null)
                        job.RasterSource.ColorBalancing = value;
                }
                raise_PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("ColorBalancing"));
            }
        }

        /// <summary>
        /// The first job's pixel settings, or null when no job has a raster source.
        /// </summary>
        public unsafe MPixelParams PixelParams
        {
            get
            {
                // Builds a wrapper on each read from the first job that has a raster source; later
                // jobs' pixel settings are not consulted.
                foreach (MEncodeJob job in m_jobs ?? new MEncodeJob[0])
                {
                    if (job.RasterSource != null)
                        return new MPixelParams((TelveLix.PixelParams*)Module1.GetOwnedNativeObject(job.RasterSource.getImp(), "PixelParams", "PixelParams"), false);
                }
                return null;
            }
        }
    }
}
