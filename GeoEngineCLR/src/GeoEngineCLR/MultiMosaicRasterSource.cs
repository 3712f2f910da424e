/*
 * Tracks the multi-CRS and multi-resolution flags of the jobs whose data source is a mosaic raster
 * source. The constructor registers both sets and then fills them through Setup.
 */
using System.Collections.Generic;
using System.Reflection;

namespace GeoEngineCLR
{
    /// <summary>
    /// The mosaic settings of several raster mosaic jobs.
    /// </summary>
    [DefaultMember("Item")]
    public class MultiMosaicRasterSource : MultiParamsBase<MMosaicRasterSource>
    {
        protected MultiStateSet<bool> m_multiMultiCRS;
        protected MultiStateSet<bool> m_multiMultiRes;

        public MultiMosaicRasterSource(IEnumerable<MEncodeJob> jobs)
        {
            m_multiMultiCRS = Track(p => p.MultiCRS);
            m_multiMultiRes = Track(p => p.MultiRes);
            Setup(jobs);
        }

        /// <summary>
        /// Jobs whose data source is not a mosaic source give null here and are pushed as missing.
        /// With two mosaic jobs set to MultiCRS true and one plain job, MultiMultiCRS holds two
        /// equal values and one gap, so MultiValues is false but State is Mixed.
        /// </summary>
        protected override MMosaicRasterSource GetParams(MEncodeJob job)
        {
            return job.DataSource as MMosaicRasterSource;
        }

        public bool MultiCRS
        {
            get { return m_multiMultiCRS.FirstValue; }
            set { Apply(m_multiMultiCRS, "MultiCRS", value, (p, v) => p.MultiCRS = v); }
        }

        public MultiStateSet<bool> MultiMultiCRS
        {
            get { return m_multiMultiCRS; }
        }

        public bool MultiRes
        {
            get { return m_multiMultiRes.FirstValue; }
            set { Apply(m_multiMultiRes, "MultiRes", value, (p, v) => p.MultiRes = v); }
        }

        public MultiStateSet<bool> MultiMultiRes
        {
            get { return m_multiMultiRes; }
        }
    }
}
