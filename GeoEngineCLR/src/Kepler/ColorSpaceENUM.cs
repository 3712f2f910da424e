namespace Kepler
{
    /// <summary>
    /// None is 0 and the rest count up in declared order, so inserting a member shifts the values
    /// after it.
    /// </summary>
    public enum ColorSpaceENUM
    {
        None = 0,
        GRAYSCALE,
        RGB,
        CMYK,
        Multiband,
        Indexed,
        YCbCr
    }
}
