/*
 * Tracks the row-cache block size and temp-file flag across several jobs, through the native
 * RowCacheParams owned by each job's data source. Any job with a data source counts, whether or
 * not it has a raster source.
 */
using System.Collections.Generic;
using System.Reflection;

namespace GeoEngineCLR
{
    /// <summary>
    /// The row cache of the reprojection of several jobs.
    /// </summary>
    [DefaultMember("Item")]
    public class MultiRowCacheParams : MultiParamsBase<MRowCacheParams>
    {
        protected MultiStateSet<int> m_multiBlocksize;
        protected MultiStateSet<bool> m_multiUseTempFile;

        public MultiRowCacheParams(IEnumerable<MEncodeJob> jobs)
        {
            m_multiBlocksize = Track(p => p.Blocksize);
            m_multiUseTempFile = Track(p => p.UseTempFile);
            Setup(jobs);
        }

        protected override unsafe MRowCacheParams GetParams(MEncodeJob job)
        {
            MDataSource source = job.DataSource;
            return source == null ? null : new MRowCacheParams((TelveLix.RowCacheParams*)Module1.GetOwnedNativeObject(source.getImp(), "RowCacheParams", "RowCacheParams"), false);
        }

        public int Blocksize
        {
            get { return m_multiBlocksize.FirstValue; }
            // Suppose the first job holds 4096 and another holds 1024. Setting 4096 raises no
            // Blocksize change, but it does raise MultiBlocksize because the jobs now agree, and
            // it marks the set dirty.
            set { Apply(m_multiBlocksize, "Blocksize", value, (p, v) => p.Blocksize = v); }
        }

        public MultiStateSet<int> MultiBlocksize
        {
            get { return m_multiBlocksize; }
        }

        public bool UseTempFile
        {
            get { return m_multiUseTempFile.FirstValue; }
            set { Apply(m_multiUseTempFile, "UseTempFile", value, (p, v) => p.UseTempFile = v); }
        }

        public MultiStateSet<bool> MultiUseTempFile
        {
            get { return m_multiUseTempFile; }
        }

        /// <summary>
        /// Gives every job the default row cache again.
        /// </summary>
        public unsafe void Reset()
        {
            // Resets the native RowCacheParams of each job that has a data source and skips jobs
            // without one.
            foreach (MEncodeJob job in m_jobs ?? new MEncodeJob[0])
            {
                if (job.DataSource != null)
                    Module1.ResetOwnedNativeObject(job.DataSource.getImp(), "RowCacheParams");
            }
            // Collect must run before the notification so that listeners reading Blocksize or
            // UseTempFile see the reset values. It runs with set notifications off and leaves
            // every IsDirty flag as it was.
            Collect();
            AllPropertiesChanged();
        }
    }
}
