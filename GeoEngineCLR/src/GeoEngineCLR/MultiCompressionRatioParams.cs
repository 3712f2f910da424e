/*
 * Presents one set of compression settings over several encode jobs. GetParams finds a job's
 * compression parameters, Track builds a MultiStateSet per property, getters report the set's
 * first value and setters go through Apply.
 */
using System.Reflection;

namespace GeoEngineCLR
{
    /// <summary>
    /// The compression settings of several jobs.
    /// </summary>
    [DefaultMember("Item")]
    public class MultiCompressionRatioParams : MultiParamsBase<MCompressionRatioParams>
    {
        protected MultiStateSet<MCompressionRatioParams.MethodType> m_multiMethod;
        protected MultiStateSet<float> m_multiCompressionRatio;
        protected MultiStateSet<long> m_multiTargetFilesize;

        public MultiCompressionRatioParams()
        {
            // Set up in the constructor so each tracked set exists before any property is read.
            m_multiMethod = Track(p => p.Method);
            m_multiCompressionRatio = Track(p => p.CompressionRatio);
            m_multiTargetFilesize = Track(p => p.TargetFilesize);
        }

        protected override MCompressionRatioParams GetParams(MEncodeJob job)
        {
            // An encode sink's parameters are tried first, then an MG4 LiDAR sink's; any other
            // sink gives null.
            MEncodeProps props = job.DataSink as MEncodeProps;
            if (props != null)
                return props.CompressionRatio;
            MMG4LidarSink mg4 = job.DataSink as MMG4LidarSink;
            return mg4 == null ? null : mg4.CompressionRatio;
        }

        public MCompressionRatioParams.MethodType Method
        {
            // Only the first value is shown here; MultiMethod exposes the whole set.
            get { return m_multiMethod.FirstValue; }
            // Apply receives the tracked set, the property name, the value and a lambda that
            // writes the value into one job's parameters.
            set { Apply(m_multiMethod, "Method", value, (p, v) => p.Method = v); }
        }

        public MultiStateSet<MCompressionRatioParams.MethodType> MultiMethod
        {
            get { return m_multiMethod; }
        }

        public float CompressionRatio
        {
            get { return m_multiCompressionRatio.FirstValue; }
            set { Apply(m_multiCompressionRatio, "CompressionRatio", value, (p, v) => p.CompressionRatio = v); }
        }

        public long TargetFilesize
        {
            get { return m_multiTargetFilesize.FirstValue; }
            set { Apply(m_multiTargetFilesize, "TargetFilesize", value, (p, v) => p.TargetFilesize = v); }
        }

        public MultiStateSet<long> MultiTargetFilesize
        {
            get { return m_multiTargetFilesize; }
        }
    }
}
