/*
 * Colour-balancing view over several encode jobs. Each job's raster source supplies an
 * MColorBalancingParams, created on demand, and six per-field MultiStateSets record that object's
 * histogram directory, three correction flags, and uniform and non-uniform settings in job order.
 * The public properties expose each set's FirstValue alongside the set itself, and HasTransform
 * asks whether any job's parameters report a transform.
 */
using System.Collections.Generic;
using System.Collections;
using System.Reflection;
using System.Runtime.InteropServices;

namespace GeoEngineCLR
{
    [DefaultMember("Item")]
    public class MultiColorBalancingParams : MultiColorBalancingBase
    {
        /// <summary>
        /// Field initializers run before the base constructor, so these sets exist by the time
        /// Setup, called in the constructor, reaches AddSubParams.
        /// </summary>
        protected MultiStateSet<string> m_multiHistogramDir = new MultiStateSet<string>();

        protected MultiStateSet<bool> m_multiSeamLineMasking = new MultiStateSet<bool>();

        protected MultiStateSet<bool> m_multiVignetteCorrection = new MultiStateSet<bool>();

        protected MultiStateSet<bool> m_multiTiltCorrection = new MultiStateSet<bool>();

        protected MultiStateSet<MUniformColorBalancingParams[]> m_multiUniform = new MultiStateSet<MUniformColorBalancingParams[]>();

        protected MultiStateSet<MNonUniformColorBalancingParams[]> m_multiNonUniform = new MultiStateSet<MNonUniformColorBalancingParams[]>();

        /// <summary>
        /// Each plain property reads only FirstValue; whether the jobs disagree is found through
        /// the matching Multi property.
        /// </summary>
        public string HistogramDir => m_multiHistogramDir.FirstValue;

        public MultiStateSet<string> MultiHistogramDir => m_multiHistogramDir;

        public bool SeamLineMasking
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return m_multiSeamLineMasking.FirstValue;
            }
        }

        public MultiStateSet<bool> MultiSeamLineMasking => m_multiSeamLineMasking;

        public bool VignetteCorrection
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return m_multiVignetteCorrection.FirstValue;
            }
        }

        public MultiStateSet<bool> MultiVignetteCorrection => m_multiVignetteCorrection;

        public bool TiltCorrection
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return m_multiTiltCorrection.FirstValue;
            }
        }

        public MultiStateSet<bool> MultiTiltCorrection => m_multiTiltCorrection;

        public MUniformColorBalancingParams[] Uniform => m_multiUniform.FirstValue;

        public MultiStateSet<MUniformColorBalancingParams[]> MultiUniform => m_multiUniform;

        public MNonUniformColorBalancingParams[] NonUniform => m_multiNonUniform.FirstValue;

        public MultiStateSet<MNonUniformColorBalancingParams[]> MultiNonUniform => m_multiNonUniform;

        /// <summary>
        /// Setup runs here, so construction already attaches parameters to every job whose raster
        /// source lacks them.
        /// </summary>
        public MultiColorBalancingParams(IEnumerable<MEncodeJob> jobs)
        {
            Setup(jobs);
        }

        /// <summary>
        /// Stops at the first job whose parameters report a transform, and skips jobs with no
        /// raster source or no parameters; unlike GetParams, it creates nothing. m_jobs is already
        /// set, because the constructor ran Setup.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool HasTransform()
        {
            using IEnumerator<MEncodeJob> enumerator = m_jobs.GetEnumerator();
            while (enumerator.MoveNext())
            {
                MEncodeJob current = enumerator.Current;
                MRasterSource rasterSource = current.RasterSource;
                // The null checks run in this order, so a missing raster source or parameter
                // object never reaches HasTransform.
                if (rasterSource != null && rasterSource.ColorBalancing != null && rasterSource.ColorBalancing.HasTransform())
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Has a side effect: a raster source without parameters gets a fresh
        /// MColorBalancingParams.create() assigned, so Setup and every Apply helper can change job
        /// state; only a job with no raster source yields null.
        /// </summary>
        protected override MColorBalancingParams GetParams(MEncodeJob mjob)
        {
            MRasterSource rasterSource = mjob.RasterSource;
            if (rasterSource != null)
            {
                if (rasterSource.ColorBalancing == null)
                {
                    rasterSource.ColorBalancing = MColorBalancingParams.create();
                }
                return rasterSource.ColorBalancing;
            }
            return null;
        }

        /// <summary>
        /// Each of the six sets receives exactly one entry per call, either a value or a missing
        /// marker, which keeps their positions matched to job order and to m_multiThis.
        /// </summary>
        protected override void AddSubParams(MEncodeJob job, MColorBalancingParams @params)
        {
            if (@params != null)
            {
                m_multiHistogramDir.PushValue(@params.HistogramDir);
            }
            else
            {
                m_multiHistogramDir.PushMissingValue();
            }
            if (@params != null)
            {
                m_multiSeamLineMasking.PushValue(@params.SeamLineMasking);
            }
            else
            {
                m_multiSeamLineMasking.PushMissingValue();
            }
            if (@params != null)
            {
                m_multiVignetteCorrection.PushValue(@params.VignetteCorrection);
            }
            else
            {
                m_multiVignetteCorrection.PushMissingValue();
            }
            if (@params != null)
            {
                m_multiTiltCorrection.PushValue(@params.TiltCorrection);
            }
            else
            {
                m_multiTiltCorrection.PushMissingValue();
            }
            if (@params != null)
            {
                m_multiUniform.PushValue(@params.Uniform);
            }
            else
            {
                m_multiUniform.PushMissingValue();
            }
            if (@params != null)
            {
                m_multiNonUniform.PushValue(@params.NonUniform);
            }
            else
            {
                m_multiNonUniform.PushMissingValue();
            }
        }
    }
}
