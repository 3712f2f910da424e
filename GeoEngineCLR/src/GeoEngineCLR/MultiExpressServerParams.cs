/*
 * Tracks the image-server publish flag across several jobs, reading and writing it through each
 * job's native ExpressServerParams object.
 */
using System.Reflection;

namespace GeoEngineCLR
{
    /// <summary>
    /// Whether several jobs publish their output to an image server.
    /// </summary>
    [DefaultMember("Item")]
    public class MultiExpressServerParams : MultiParamsBase<MExpressServerParams>
    {
        protected MultiStateSet<bool> m_multiPublish;

        /// <summary>
        /// Takes no jobs and calls no Setup, so until the caller calls Setup the set is empty,
        /// Publish reads false and writes reach no job.
        /// </summary>
        public MultiExpressServerParams()
        {
            m_multiPublish = Track(p => p.Publish);
        }

        /// <summary>
        /// Always returns a new wrapper and never null, so no job is ever pushed as missing.
        /// </summary>
        protected override unsafe MExpressServerParams GetParams(MEncodeJob job)
        {
            return new MExpressServerParams((TelveLix.ExpressServerParams*)Module1.GetOwnedNativeObject(job.getImp(), "ExpressServerParams", "ExpressServerParams"), false);
        }

        public bool Publish
        {
            get { return m_multiPublish.FirstValue; }
            set { Apply(m_multiPublish, "Publish", value, (p, v) => p.Publish = v); }
        }

        public MultiStateSet<bool> MultiPublish
        {
            get { return m_multiPublish; }
        }
    }
}
