using System.Collections.Generic;
using GeoEngineCLR;
using MCRS = GeoEngineCLR.CoordinateReferenceSystem;

namespace gxcommon_wpf
{
    /// <summary>
    /// The coordinate systems the user chose lately, most recent first.
    /// </summary>
    public class SavedProjections
    {
        private const int MaxRecentProjections = 10;
        private readonly List<MCRS> _recentProjections = new List<MCRS>();

        public IEnumerable<MCRS> RecentProjections => _recentProjections.ToArray();

        /// <summary>
        /// Puts the system at the top of the list; an equal entry already listed moves up instead
        /// of being repeated, and the oldest entries drop off past the limit.
        /// </summary>
        public void AddRecent(MCRS crs)
        {
            if (MCRS.IsNullOrEmpty(crs))
            {
                return;
            }
            _recentProjections.RemoveAll(x => x.Equals(crs));
            _recentProjections.Insert(0, crs);
            if (_recentProjections.Count > MaxRecentProjections)
            {
                _recentProjections.RemoveRange(MaxRecentProjections, _recentProjections.Count - MaxRecentProjections);
            }
        }

        /// <summary>Forgets every recent system.</summary>
        public void Clear()
        {
            _recentProjections.Clear();
        }
    }
}
