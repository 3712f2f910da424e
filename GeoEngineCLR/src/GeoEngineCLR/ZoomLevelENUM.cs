namespace GeoEngineCLR
{
    /// <summary>
    /// Zoom level of an encode; converted to and from the native EncodeProps.ZoomLevelENUM by
    /// number. No code names a member.
    /// </summary>
    public enum ZoomLevelENUM
    {
    }
}
