namespace Kepler
{
    /// <summary>
    /// Result of the program's operations. Success is the zero value.
    /// </summary>
    public enum StatusENUM
    {
        GX_OK = 0,
        GX_ERROR,
        GX_CANCELED,
        InvalidParams,
        CUSTOM,
        UNSUPPORTED_OPERATION,
        LOAD_WARN,
        NOMSG,
        BAIL
    }
}
