namespace Kepler
{
    /// <summary>
    /// How one setting stands across the selected jobs.
    /// </summary>
    public enum MultiStateENUM
    {
        MULTI_NOVALUE = 0,
        MST_SAME,
        MULTI_VARY,
        MS_DIRTY,
        TRUE,
        FALSE
    }
}
