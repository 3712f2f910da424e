using GeoEngineCLR;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Xml.Serialization;
using MCRS = GeoEngineCLR.CoordinateReferenceSystem;

/// <summary>
/// Follow steps 1a or 1b and then 2 to use this custom control in a XAML file.
///
/// Step 1a) Using this custom control in a XAML file that exists in the current project.
/// Add this XmlNamespace attribute to the root element of the markup file where it is 
/// to be used:
///
///     xmlns:MyNamespace="clr-namespace:gxcommon_wpf"
///
///
/// Step 1b) Using this custom control in a XAML file that exists in a different project.
/// Add this XmlNamespace attribute to the root element of the markup file where it is 
/// to be used:
///
///     xmlns:MyNamespace="clr-namespace:gxcommon_wpf;assembly=gxcommon_wpf"
///
/// You will also need to add a project reference from the project where the XAML file lives
/// to this project and Rebuild to avoid compilation errors:
///
///     Right click on the target project in the Solution Explorer and
///     "Add Reference"->"Projects"->[Browse to and select this project]
///
///
/// Step 2)
/// Go ahead and use your control in the XAML file.
///
///     <MyNamespace:SearchCRSComboBox/>
///
/// </summary>
namespace gxcommon_wpf
{
    /// <summary>
    /// Drop-down of coordinate systems backed by a ProjectionViewModel. Whatever the user picks is
    /// moved to the top of DefaultProjections and recorded as recent in AppSavedProjections.
    /// </summary>
    public class SearchCRSComboBox : ComboBox
    {
        #region Properties
        public static readonly DependencyProperty AppSavedProjectionsProperty =
            DependencyProperty.Register("AppSavedProjections", typeof(SavedProjections), typeof(SearchCRSComboBox), new PropertyMetadata(null, null));

        public SavedProjections AppSavedProjections
        {
            get { return (SavedProjections)GetValue(AppSavedProjectionsProperty); }
            set { SetValue(AppSavedProjectionsProperty, value); }
        }

        public static readonly DependencyProperty DefaultProjectionsProperty =
            DependencyProperty.Register("DefaultProjections", typeof(IEnumerable<MCRS>), typeof(SearchCRSComboBox), new PropertyMetadata(null, null));

        public IEnumerable<MCRS> DefaultProjections
        {
            get { return (IEnumerable<MCRS>)GetValue(DefaultProjectionsProperty); }
            set { SetValue(DefaultProjectionsProperty, value); }
        }

        private object _lastProjection;
        private ProjectionViewModel _projectionViewModel;
        private SearchTextBoxControl.SearchTextBox _searchBox;
        #endregion Properties

        static SearchCRSComboBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SearchCRSComboBox), new FrameworkPropertyMetadata(typeof(SearchCRSComboBox)));
        }

        public SearchCRSComboBox()
        {
            // A virtualizing panel creates item containers only for visible rows, which keeps long
            // projection lists responsive.
            ItemsPanel = new ItemsPanelTemplate();
            var stackPanelFactory = new FrameworkElementFactory(typeof(VirtualizingStackPanel));
            ItemsPanel.VisualTree = stackPanelFactory;

            /// Added events
            Loaded += (s, e) =>
            {
                // The view model is built on Loaded so that values bound to AppSavedProjections
                // and DefaultProjections are already in place.
                SetupSearchBoxItemsSource();
            };

            DropDownClosed += (s, e) =>
            {
                // The filtered list must be read before the search text is cleared below, because
                // clearing it resets the filter. If the search narrows to exactly one entry, that
                // entry wins even if it was never selected.
                var projections = CollectionViewSource.GetDefaultView(_projectionViewModel.FilteredProjections).OfType<object>().ToList();
                var projection = projections.Count == 1 ? projections[0] : SelectedItem;
                // With nothing selected, the previously selected coordinate system is restored.
                if (projection == null && _lastProjection != null)
                {
                    projection = _lastProjection;
                }
                _searchBox.Text = "";
                _projectionViewModel.SelectedProjection = projection;
                // A null ValidatedCrs is ignored by AddAndSelectCRS.
                this.AddAndSelectCRS(_projectionViewModel.ValidatedCrs);
            };
        }
        
        /// <summary>
        /// Shows the chosen item's text as a tooltip. Remembers the previous coordinate system so
        /// the drop-down and the full search dialog can fall back to it.
        /// </summary>
        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            MCRS lastProjection;
            base.OnSelectionChanged(e);
            if (e.AddedItems != null && e.AddedItems.Count > 0)
            {
                ToolTip = e.AddedItems[0].ToString();
            }
            // Only removed MCRS items are remembered; other item types leave _lastProjection
            // unchanged.
            lastProjection = e.RemovedItems.OfType<MCRS>().FirstOrDefault();
            if (lastProjection != null)
            {
                _lastProjection = lastProjection;
            }
        }

        /// <summary>
        /// Sets up the search box to perform searches on the collections provided
        /// </summary>
        private void SetupSearchBoxItemsSource()
        {
            var saved = GetValue(AppSavedProjectionsProperty) as SavedProjections;
            var defaults = GetValue(DefaultProjectionsProperty) as IEnumerable<MCRS>;
            // A missing SavedProjections is replaced by an empty one; defaults may stay null.
            _projectionViewModel = new ProjectionViewModel((saved == null) ? new SavedProjections() : saved, defaults);
            _projectionViewModel.ProjectionSource = ProjectionViewModel.ProjectionSourceEnum.Default;
            ItemsSource = _projectionViewModel.FilteredProjections;
        }
        
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            // Until the template supplies the search box, changes are ignored and the Loaded
            // handler builds from the current values.
            if (_searchBox != null)
            {
                if (e.Property == AppSavedProjectionsProperty || e.Property == DefaultProjectionsProperty)
                {
                    SetupSearchBoxItemsSource();
                }
            }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            _searchBox = this.GetTemplateChild("SearchTextBox") as SearchTextBoxControl.SearchTextBox;
            if (_searchBox != null)
            {
                _searchBox.LabelText = "Type to search. Examples 'wgs 84' 'washington' '4326'";
                _searchBox.Text = "";
                _searchBox.TextChanged += (s, a) =>
                {
                    // Empty text shows favourites and any text switches to text search. The source
                    // is set before the search text.
                    _projectionViewModel.ProjectionSource = (String.IsNullOrEmpty(_searchBox.Text)) ? ProjectionViewModel.ProjectionSourceEnum.Favorites : ProjectionViewModel.ProjectionSourceEnum.TextSearch;
                    _projectionViewModel.TextSearch = _searchBox.Text;
                };
            }

            Button customWktButton = this.GetTemplateChild("FullSearchButton") as Button;
            if (customWktButton != null)
            {
                customWktButton.Click += (s, e) =>
                {
                    // The dialog gets its own view model, so its searching does not change this
                    // drop-down's filter.
                    var projectionViewModel = new ProjectionViewModel(AppSavedProjections, DefaultProjections);
                    bool? addProj = new ProjectionDialog(projectionViewModel) { Owner = Window.GetWindow(customWktButton) }.ShowDialog();
                    // If the dialog is cancelled, the previous selection is reselected; a null
                    // previous selection does nothing.
                    this.AddAndSelectCRS((addProj==true) ? projectionViewModel.ValidatedCrs : _lastProjection as MCRS);
                    _searchBox.Text = "";
                };
            }
        }

        internal void AddAndSelectCRS(MCRS crs)
        {
            if (crs == null)
            {
                return;
            }
            // Only a modifiable list default source gets the new entry inserted, once, at index 0.
            // Other sequences are left untouched.
            var defaultProjections = this.GetValue(DefaultProjectionsProperty) as IList<MCRS>;
            if (defaultProjections != null && !defaultProjections.IsReadOnly && !defaultProjections.Contains(crs))
            {
                defaultProjections.Insert(0, crs);
            }
            AppSavedProjections?.AddRecent(crs);
            _searchBox.Text = "";
            // Setting SelectedItem runs OnSelectionChanged, which stores the replaced coordinate
            // system in _lastProjection.
            SelectedItem = crs;
            IsDropDownOpen = false;
        }
    }
}
