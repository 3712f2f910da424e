namespace GeoEngineCLR
{
    public partial class MultiScalingParams
    {
        /// <summary>
        /// The scaling of the job's output; null when the job has no raster encode settings.
        /// </summary>
        protected override MScalingParams GetParams(MEncodeJob mjob)
        {
            MEncodeProps props = mjob.DataSink as MEncodeProps;
            return props == null ? null : props.ScalingParams;
        }
    }
}
