namespace TelveLix.LidarAppSupport
{
    /// <summary>
    /// How one setting reads across several jobs (see JobCollection.MultiStateDictionary).
    /// </summary>
    public enum MultiState
    {
        /// <summary>Every job has the setting, with one common value.</summary>
        Identical,
        /// <summary>Every job has the setting, with differing values.</summary>
        Mixed,
        /// <summary>Not every job has the setting (or none does), so no value can be shown.</summary>
        Consistent
    }
}
