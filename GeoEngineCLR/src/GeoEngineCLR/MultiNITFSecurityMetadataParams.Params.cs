namespace GeoEngineCLR
{
    public partial class MultiNITFSecurityMetadataParams
    {
        /// <summary>
        /// The security metadata the job writes for the file header (image index below 0) or for
        /// one image segment; null when the job writes no NITF.
        /// </summary>
        protected override unsafe MNITFSecurityMetadataParams GetParams(MEncodeJob mjob)
        {
            MEncodeProps props = mjob.DataSink as MEncodeProps;
            if (props == null)
                return null;
            string name = m_imageIndex < 0 ? "NITFFileSecurity" : "NITFSecurity_" + m_imageIndex + "_" + m_segmentIndex;
            return new MNITFSecurityMetadataParams((TelveLix.NITFSecurityMetadataParams*)Module1.GetOwnedNativeObject(props.getImp(), name, "NITFSecurityMetadataParams"), false);
        }
    }
}
