/*
 * Tracks the alpha source, band map, sample type and alpha-removal flag across several jobs,
 * through the native PixelParams object owned by each job's raster source. The four sets are
 * registered before Setup so that its single Collect fills them all. A job without a raster source
 * counts as missing in each set.
 */
using System.Collections.Generic;
using System.Reflection;

namespace GeoEngineCLR
{
    /// <summary>
    /// The pixel settings (alpha band, band order, sample type) of several raster jobs.
    /// </summary>
    [DefaultMember("Item")]
    public class MultiPixelParams : MultiParamsBase<MPixelParams>
    {
        protected MultiStateSet<MPixelParams.AlphaSource> m_multiAlphaBandSource;
        protected MultiStateSet<int[]> m_multiBandMap;
        protected MultiStateSet<PixelDataTypeENUM> m_multiDataType;
        protected MultiStateSet<bool> m_multiRemoveAlphaBand;

        public MultiPixelParams(IEnumerable<MEncodeJob> jobs)
        {
            m_multiAlphaBandSource = Track(p => p.AlphaBandSource);
            m_multiBandMap = Track(p => p.BandMap);
            m_multiDataType = Track(p => p.DataType);
            m_multiRemoveAlphaBand = Track(p => p.RemoveAlphaBand);
            Setup(jobs);
        }

        protected override unsafe MPixelParams GetParams(MEncodeJob job)
        {
            MRasterSource source = job.RasterSource;
            return source == null ? null : new MPixelParams((TelveLix.PixelParams*)Module1.GetOwnedNativeObject(source.getImp(), "PixelParams", "PixelParams"), false);
        }

        public MPixelParams.AlphaSource AlphaBandSource
        {
            get { return m_multiAlphaBandSource.FirstValue; }
            set { Apply(m_multiAlphaBandSource, "AlphaBandSource", value, (p, v) => p.AlphaBandSource = v); }
        }

        /// <summary>
        /// The input band written as each output band.
        /// </summary>
        public int[] BandMap
        {
            get { return m_multiBandMap.FirstValue; }
            // Apply decides whether the value changed with Equals, which compares arrays by
            // reference, while MultiValues compares them element by element. Assigning a new
            // {0,1,2} over an equal {0,1,2} therefore still raises ValidateEx and PropertyChanged
            // and marks the set dirty.
            set { Apply(m_multiBandMap, "BandMap", value, (p, v) => p.BandMap = v); }
        }

        public PixelDataTypeENUM DataType
        {
            get { return m_multiDataType.FirstValue; }
            set { Apply(m_multiDataType, "DataType", value, (p, v) => p.DataType = v); }
        }

        public bool RemoveAlphaBand
        {
            get { return m_multiRemoveAlphaBand.FirstValue; }
            set { Apply(m_multiRemoveAlphaBand, "RemoveAlphaBand", value, (p, v) => p.RemoveAlphaBand = v); }
        }
    }
}
