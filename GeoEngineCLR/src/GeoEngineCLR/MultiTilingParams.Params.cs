namespace GeoEngineCLR
{
    public partial class MultiTilingParams
    {
        /// <summary>
        /// The tiling of the job's output; null when the job has no raster encode settings.
        /// </summary>
        protected override MTilingParams GetParams(MEncodeJob mjob)
        {
            MEncodeProps props = mjob.DataSink as MEncodeProps;
            return props == null ? null : props.TilingParams;
        }
    }
}
