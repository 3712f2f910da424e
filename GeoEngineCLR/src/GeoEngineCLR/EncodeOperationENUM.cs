namespace GeoEngineCLR
{
    /// <summary>
    /// What an encode job does with its input; the values equal those of the native
    /// TelveLix.EncodeProps.EncodeOperationENUM.
    /// </summary>
    public enum EncodeOperationENUM
    {
        ENCODE_OP_ENCODE = 1,
        Encode_ImageMosaic = 2,
        ENCODE_OP_COMPOSITE = 3,
        Encode_UpdateBaseTile = 4,
        Encode_FlattenMosaic = 5,
        ENCODE_OPERATION_APPEND = 10
    }
}
