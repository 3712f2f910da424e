namespace Kepler
{
    /// <summary>
    /// No explicit values: each member is its position from 0, so order matters.
    /// </summary>
    public enum UsageMeterENUM
    {
        local,
        network,
        ECW_Cartridge
    }
}
