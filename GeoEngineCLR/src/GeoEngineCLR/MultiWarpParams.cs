/*
 * Tracks the resampling method, resolution flag, X and Y resolution and error fraction across
 * several jobs, through the native WarpParams owned by each job's data source. The five sets are
 * registered and then filled by Setup, and a job without a data source counts as missing in each.
 * Reset returns every job to its default settings and reads them again.
 */
using System.Collections.Generic;
using System.Reflection;

namespace GeoEngineCLR
{
    /// <summary>
    /// The reprojection settings (resampling, output resolution, error) of several jobs.
    /// </summary>
    [DefaultMember("Item")]
    public class MultiWarpParams : MultiParamsBase<MWarpParams>
    {
        protected MultiStateSet<ResampleMethodType> m_multiResampleMethod;
        protected MultiStateSet<bool> m_multiUseResolution;
        protected MultiStateSet<double> m_multiXResolution;
        protected MultiStateSet<double> m_multiYResolution;
        protected MultiStateSet<double> m_multiErrorFraction;

        public MultiWarpParams(IEnumerable<MEncodeJob> jobs)
        {
            m_multiResampleMethod = Track(p => p.ResampleMethod);
            m_multiUseResolution = Track(p => p.UseResolution);
            m_multiXResolution = Track(p => p.XResolution);
            m_multiYResolution = Track(p => p.YResolution);
            m_multiErrorFraction = Track(p => p.ErrorFraction);
            Setup(jobs);
        }

        protected override unsafe MWarpParams GetParams(MEncodeJob job)
        {
            MDataSource source = job.DataSource;
            return source == null ? null : new MWarpParams((TelveLix.WarpParams*)Module1.GetOwnedNativeObject(source.getImp(), "WarpParams", "WarpParams"), false);
        }

        public ResampleMethodType ResampleMethod
        {
            get { return m_multiResampleMethod.FirstValue; }
            // Every job with a data source gets the method, and jobs without one are pushed as
            // missing. After a write, the set is Identical only when no job lacks a data source;
            // otherwise it is Mixed.
            set { Apply(m_multiResampleMethod, "ResampleMethod", value, (p, v) => p.ResampleMethod = v); }
        }

        public MultiStateSet<ResampleMethodType> MultiResampleMethod
        {
            get { return m_multiResampleMethod; }
        }

        public bool UseResolution
        {
            get { return m_multiUseResolution.FirstValue; }
            set { Apply(m_multiUseResolution, "UseResolution", value, (p, v) => p.UseResolution = v); }
        }

        public MultiStateSet<bool> MultiUseResolution
        {
            get { return m_multiUseResolution; }
        }

        public double XResolution
        {
            get { return m_multiXResolution.FirstValue; }
            // Doubles compare exactly. If the first job holds 0.5 and another holds 1.0, setting
            // 0.5 writes it to every job and raises no XResolution change, because the first value
            // is unchanged. It does raise MultiXResolution, since the jobs now agree, and it marks
            // the set dirty.
            set { Apply(m_multiXResolution, "XResolution", value, (p, v) => p.XResolution = v); }
        }

        public MultiStateSet<double> MultiXResolution
        {
            get { return m_multiXResolution; }
        }

        public double YResolution
        {
            get { return m_multiYResolution.FirstValue; }
            set { Apply(m_multiYResolution, "YResolution", value, (p, v) => p.YResolution = v); }
        }

        public MultiStateSet<double> MultiYResolution
        {
            get { return m_multiYResolution; }
        }

        /// <summary>
        /// The largest error, as a fraction of a pixel, the reprojection may make.
        /// </summary>
        public double ErrorFraction
        {
            get { return m_multiErrorFraction.FirstValue; }
            set { Apply(m_multiErrorFraction, "ErrorFraction", value, (p, v) => p.ErrorFraction = v); }
        }

        /// <summary>
        /// Gives every job the default reprojection settings again.
        /// </summary>
        public unsafe void Reset()
        {
            // Resets only the jobs that have a data source. Collect then rereads all five sets
            // before AllPropertiesChanged, so listeners see the defaults, and the IsDirty flags
            // are left as they were.
            foreach (MEncodeJob job in m_jobs ?? new MEncodeJob[0])
            {
                if (job.DataSource != null)
                    Module1.ResetOwnedNativeObject(job.DataSource.getImp(), "WarpParams");
            }
            Collect();
            AllPropertiesChanged();
        }
    }
}
