namespace Kepler
{
    /// <summary>
    /// The user's licence preferences: how encoding units are metered.
    /// </summary>
    public class UserPreferences
    {
        public UsageMeterENUM UsageMeter { get; set; }
    }
}
