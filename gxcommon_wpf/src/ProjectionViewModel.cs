using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using GeoEngineCLR;
using gxcommon_wpf.Annotations;
using MCRS = GeoEngineCLR.CoordinateReferenceSystem;

namespace gxcommon_wpf
{
    /// <summary>
    /// Choosing a coordinate system: from the caller's list (Default), the recent and listed
    /// systems (Favorites), a text search over those, or the system of an image (FromImage).
    /// </summary>
    public class ProjectionViewModel : INotifyPropertyChanged
    {
        public enum ProjectionSourceEnum
        {
            Default,
            Favorites,
            TextSearch,
            FromImage
        }

        private readonly SavedProjections _savedProjections;
        private readonly IEnumerable<MCRS> _defaultProjections;
        private ProjectionSourceEnum _projectionSource;
        private string _textSearch = string.Empty;
        private object _selectedProjection;
        private string _imagePath;
        private MCRS _imageProjection;

        /// <summary>
        /// A default list that reports its changes (an observable collection) is followed while
        /// the Default source is shown.
        /// </summary>
        public ProjectionViewModel(SavedProjections savedProjections, IEnumerable<MCRS> defaultProjections)
        {
            _savedProjections = savedProjections;
            _defaultProjections = defaultProjections;
            if (defaultProjections is INotifyCollectionChanged observable)
            {
                observable.CollectionChanged += (s, e) => RefreshFilteredProjections();
            }
            RefreshFilteredProjections();
        }

        /// <summary>The systems offered for the current source and search text.</summary>
        public ObservableCollection<MCRS> FilteredProjections { get; } = new ObservableCollection<MCRS>();

        public ProjectionSourceEnum ProjectionSource
        {
            get => _projectionSource;
            set
            {
                _projectionSource = value;
                Notify();
                RefreshFilteredProjections();
            }
        }

        public string TextSearch
        {
            get => _textSearch;
            set
            {
                _textSearch = value ?? string.Empty;
                Notify();
                RefreshFilteredProjections();
            }
        }

        /// <summary>
        /// The chosen entry; a system not yet offered is put at the top of the list.
        /// </summary>
        public object SelectedProjection
        {
            get => _selectedProjection;
            set
            {
                _selectedProjection = value;
                if (value is MCRS crs && !FilteredProjections.Contains(crs))
                {
                    FilteredProjections.Insert(0, crs);
                }
                Notify();
                Notify(nameof(ValidatedCrs));
            }
        }

        /// <summary>The chosen system, or null when nothing defined is chosen.</summary>
        public MCRS ValidatedCrs
        {
            get
            {
                var crs = ConvertToCrs(SelectedProjection);
                return MCRS.IsNullOrEmpty(crs) ? null : crs;
            }
        }

        /// <summary>
        /// The image whose coordinate system is offered (and chosen) while the source is
        /// FromImage.
        /// </summary>
        public string ImagePath
        {
            get => _imagePath;
            set
            {
                _imagePath = value;
                _imageProjection = MDataSource.create(value, MDataSource.GuessFormat(value)).GetSourceCRS();
                Notify();
                RefreshFilteredProjections();
                SelectedProjection = _imageProjection;
            }
        }

        /// <summary>
        /// A list entry as a coordinate system: a system itself, or text holding an EPSG code or a
        /// WKT definition; anything else gives null.
        /// </summary>
        public static MCRS ConvertToCrs(object value)
        {
            if (value is MCRS crs)
            {
                return crs;
            }
            return value is string text ? ParseCrs(text) : null;
        }

        private static MCRS ParseCrs(string text)
        {
            text = text.Trim();
            if (long.TryParse(text, out long epsg) && epsg > 0)
            {
                return new MCRS(epsg);
            }
            return text.Contains("[") ? MCRS.create(text, null) : null;
        }

        private void RefreshFilteredProjections()
        {
            IEnumerable<MCRS> recent = _savedProjections.RecentProjections;
            IEnumerable<MCRS> defaults = _defaultProjections ?? Enumerable.Empty<MCRS>();
            IEnumerable<MCRS> projections;
            switch (ProjectionSource)
            {
                case ProjectionSourceEnum.Favorites:
                    projections = recent.Concat(defaults);
                    break;
                case ProjectionSourceEnum.TextSearch:
                    projections = Search(recent.Concat(defaults).Concat(new[] { MCRS.WGS84 }));
                    break;
                case ProjectionSourceEnum.FromImage:
                    projections = (_imageProjection == null ? Enumerable.Empty<MCRS>() : new[] { _imageProjection }).Concat(recent);
                    break;
                default:
                    projections = _defaultProjections ?? recent.Concat(new[] { MCRS.WGS84 });
                    break;
            }

            // The list is brought to the new content in place, so entries that stay keep their
            // selection.
            var target = projections.Where(x => x != null).Distinct().ToList();
            for (int i = FilteredProjections.Count - 1; i >= 0; i--)
            {
                if (!target.Contains(FilteredProjections[i]))
                {
                    FilteredProjections.RemoveAt(i);
                }
            }
            for (int i = 0; i < target.Count; i++)
            {
                int index = FilteredProjections.IndexOf(target[i]);
                if (index < 0)
                {
                    FilteredProjections.Insert(i, target[i]);
                }
                else if (index != i)
                {
                    FilteredProjections.Move(index, i);
                }
            }
        }

        /// <summary>
        /// Systems whose name, EPSG code or definition contains every word of the search text;
        /// text that is itself an EPSG code or a WKT definition adds that system first.
        /// </summary>
        private IEnumerable<MCRS> Search(IEnumerable<MCRS> candidates)
        {
            var words = TextSearch.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            var parsed = ParseCrs(TextSearch);
            var found = candidates.Where(crs => words.All(word =>
                (crs.ToString() ?? string.Empty).IndexOf(word, StringComparison.OrdinalIgnoreCase) >= 0 ||
                crs.EPSG.ToString() == word ||
                (crs.WKT ?? string.Empty).IndexOf(word, StringComparison.OrdinalIgnoreCase) >= 0));
            return MCRS.IsNullOrEmpty(parsed) ? found : new[] { parsed }.Concat(found);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void Notify([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
