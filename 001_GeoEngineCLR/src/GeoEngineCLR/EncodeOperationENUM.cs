namespace GeoEngineCLR
{
    /// <summary>
    /// What an encode job does with its input; the values equal those of the native
    /// TelveLix.EncodeProps.EncodeOperationENUM.
    /// </summary>
    public enum EncodeOperationENUM
    {
        ENCODE_OP_ENCODE = 0,
        Encode_ImageMosaic,
        ENCODE_OP_COMPOSITE,
        Encode_FlattenMosaic,
        Encode_UpdateBaseTile,
        ENCODE_OPERATION_APPEND
    }
}
