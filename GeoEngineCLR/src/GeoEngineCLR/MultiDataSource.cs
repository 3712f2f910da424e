using System.Collections.Generic;
using System.Reflection;

namespace GeoEngineCLR
{
    /// <summary>
    /// The input settings all kinds of source share, across several jobs.
    /// </summary>
    [DefaultMember("Item")]
    public class MultiDataSource : MultiParamsBase<MDataSource>
    {
        protected MultiStateSet<CoordinateReferenceSystem> m_multiTargetCRS;

        public MultiDataSource(IEnumerable<MEncodeJob> jobs)
        {
            m_multiTargetCRS = Track(p => p.TargetCRS);
            Setup(jobs);
        }

        protected override MDataSource GetParams(MEncodeJob job)
        {
            return job.DataSource;
        }

        /// <summary>
        /// The CRS the outputs are reprojected to; null when none is set.
        /// </summary>
        public CoordinateReferenceSystem TargetCRS
        {
            get { return m_multiTargetCRS.FirstValue; }
            set { Apply(m_multiTargetCRS, "TargetCRS", value, (p, v) => p.TargetCRS = v); }
        }
    }
}
