/*
 * Builds the state behind a dialog that sets source and target coordinate reference systems for a
 * batch of encode jobs. The constructor copies each job, counts how many jobs and mosaic tiles use
 * each source and target CRS, and records each job's union extent per source CRS. Changing the
 * selected projections or the warp and row-cache settings runs ValidateReprojection, which writes
 * the chosen CRSs into the copied jobs and checks that every raster's reprojected extent gives a
 * usable pixel size. The result feeds IsValidReprojection, Error, Warning and CanApply for
 * binding. ValidateReprojection does nothing until the constructor has finished, so selections
 * made during construction only store values.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using GeoEngineCLR;
using TelveLix.Types;
using MCRS = GeoEngineCLR.CoordinateReferenceSystem;

namespace gxcommon_wpf
{
    public class ReprojectionDialogViewModel : INotifyPropertyChanged, IDataErrorInfo
    {
        #region Constants

        //used for multiple sources or multiple CRS stored in dictionary
        private const string MULTIPLE_PROJECTIONS = "Multiple projections";
        //used to start with input file CRS
        private const string SAME_AS_SOURCE = "Same as source";

        #endregion

        #region Private Data Members

        /// <summary>
        /// Supplies the saved and recently used projections that are merged into both projection
        /// lists.
        /// </summary>
        private readonly MainViewModel _mainViewModel;

        /// <summary>
        /// Union flags gathered over all jobs in the constructor; the cropping, tiling and AOI
        /// flags drive the warning text, and the multi-CRS mosaic flag hides source editing and
        /// changes what Reset selects.
        /// </summary>
        private bool _allHaveTargetCRS;
        private bool _allHaveSourceCRS;
        private bool _hasCropping;
        private bool _hasTiling;
        private bool _hasAOI;
        private bool _hasMultiCRSMosaic;

        /// <summary>
        /// Maps each distinct CRS to how many jobs or tiles use it; a key count above one makes the
        /// projection lists offer the "Multiple projections" entry.
        /// </summary>
        private Dictionary<MCRS, int> _sourceProjections;
        private Dictionary<MCRS, int> _targetProjections;
        /// <summary>
        /// Placeholder CRS that stands for "keep the source CRS" in the target list; it is matched
        /// with Equals and is never written into a job.
        /// </summary>
        private MCRS _sameAsSource;
        private MCRS _selectedTargetProjection;
        private MCRS _selectedSourceProjection;
        private string _error;
        private string _warning;
        /// <summary>
        /// Readonly, so it can only be set in the constructor; it stays false while the constructor
        /// assigns the selected projections, which keeps ValidateReprojection from running before
        /// MultiWarpParams and MultiRowCacheParams exist.
        /// </summary>
        private readonly bool _viewModelInitialized;
        private bool _isValidReprojection;
        private bool _hasWarnings;
        private RelayCommand _applyReprojectionCommand;
        private RelayCommand _resetCommand;

        #endregion

        #region Constructor

        public ReprojectionDialogViewModel(MainViewModel mainViewModel, IList<MEncodeJob> jobs)
        {
            _mainViewModel = mainViewModel;
            _viewModelInitialized = false;
            // Keys are the values returned by job.copy(), so later CRS, cropping, scaling and AOI
            // changes go to those objects, not to the jobs passed in.
            Jobs = new Dictionary<MEncodeJob, Dictionary<MCRS, LTIGeomDblBBox>>();
            _sourceProjections = new Dictionary<MCRS, int>();
            _targetProjections = new Dictionary<MCRS, int>();
            IsValidReprojection = true;
            HasWarnings = false;

            // Starts as the job count; each mosaic then adds its child count, so one job holding a
            // 3-tile mosaic gives 4 and makes the file texts plural.
            NumImages = jobs.Count;

            IsRaster = true;
            _sameAsSource = MCRS.create(null, null);
            _sameAsSource.Name = SAME_AS_SOURCE;
            foreach (MEncodeJob job in jobs)
            {
                Dictionary<MCRS, LTIGeomDblBBox> extentsDictionary = new Dictionary<MCRS, LTIGeomDblBBox>();
                Jobs.Add(job.copy(), extentsDictionary);
                MDataSource dataSource = job.DataSource;
                MRasterSource rasterSource = job.RasterSource;

                MCRS targetCRS = dataSource.GetTargetCRS();
                MCRS sourceCRS = dataSource.GetSourceCRS();
                _allHaveTargetCRS = _allHaveTargetCRS && targetCRS != null;
                _allHaveSourceCRS = _allHaveSourceCRS && sourceCRS != null;
                // sourceCRS can't be null
                if (sourceCRS == null)
                {
                    // A Dictionary key can't be null, so a missing source CRS is counted under
                    // MCRS.Empty.
                    sourceCRS = MCRS.Empty;
                }
                int count;
                // TryGetValue leaves count at 0 for a new key, so the first job with a CRS stores
                // 1 and a second job with the same CRS stores 2.
                _sourceProjections.TryGetValue(sourceCRS, out count);
                _sourceProjections[sourceCRS] = count + 1;

                //default target to same as source
                if (targetCRS == null)
                {
                    // Jobs without a target are counted under the placeholder, so a batch with no
                    // targets set shows "Same as source" as its one target.
                    targetCRS = _sameAsSource;
                }
                _targetProjections.TryGetValue(targetCRS, out count);
                _targetProjections[targetCRS] = count + 1;

                _hasCropping = _hasCropping || dataSource.Cropping != null;

                if (rasterSource != null)
                {
                    MEncodeProps encodeProps = job.DataSink as MEncodeProps;
                    // Scaling counts as tiling here, so a job with only a scaling method still
                    // adds "output tiling" to the warning.
                    _hasTiling = _hasTiling || encodeProps.TilingParams.Method != MTilingParams.MethodType.None || encodeProps.ScalingParams.Method != MScalingParams.MethodType.None;
                    _hasAOI = _hasAOI || encodeProps.AOI != null;

                    MMosaicRasterSource mosaic = rasterSource as MMosaicRasterSource;
                    if (mosaic != null)
                    {
                        if (!mosaic.TilesHaveOneCRS())
                        {
                            _hasMultiCRSMosaic = true;
                        }
                        // A mosaic's tiles are counted on top of the mosaic job itself, and each
                        // tile's CRS is also added to the source counts.
                        NumImages += rasterSource.NumChildren;
                        foreach (MRasterSource tile in mosaic.Sources)
                        {
                            MCRS tileCRS = tile.GetSourceCRS();
                            if (tileCRS == null)
                            {
                                tileCRS = MCRS.Empty;
                            }
                            _sourceProjections.TryGetValue(tileCRS, out count);
                            _sourceProjections[tileCRS] = count + 1;

                            // Extents are kept per tile CRS so that tiles in different systems are
                            // each transformed from their own CRS during validation.
                            UpdateExtents(extentsDictionary, tile);
                        }
                    }
                    else
                    {
                        UpdateExtents(extentsDictionary, rasterSource);
                    }
                }
                else
                {
                    // One lidar job is enough to mark the whole dialog as non-raster, which
                    // changes the IsSupportedReprojection check for every job.
                    IsRaster = false;

                    MMosaicLidarSource mosaic = job.LidarSource as MMosaicLidarSource;
                    if (mosaic != null)
                    {
                        if (!mosaic.TilesHaveOneCRS())
                        {
                            _hasMultiCRSMosaic = true;
                        }
                        NumImages += job.LidarSource.NumChildren;
                        foreach (MLidarSource tile in mosaic.Sources)
                        {                            
                            MCRS tileCRS = tile.GetSourceCRS();
                            if (tileCRS == null)
                            {
                                tileCRS = MCRS.Empty;
                            }
                            _sourceProjections.TryGetValue(tileCRS, out count);
                            _sourceProjections[tileCRS] = count + 1;
                        }
                    }
                }
            }

            // First() throws if the job list is empty; otherwise the first counted CRS becomes the
            // initial selection, and the early return in ValidateReprojection makes this only a
            // stored value.
            SelectedSourceProjection = _sourceProjections.First().Key;
            SelectedTargetProjection = _targetProjections.First().Key;

            MultiWarpParams = new MultiWarpParams(Jobs.Keys);
            // Handlers are attached after the parameter objects exist, so every later edit of warp
            // or row-cache values reruns full validation.
            MultiWarpParams.ValidateEx += MultiWarpParamsOnValidate;

            MultiRowCacheParams = new MultiRowCacheParams(Jobs.Keys);
            MultiRowCacheParams.ValidateEx += MultiRowCacheParamsOnValidate;

            ResampleMethods = new Dictionary<ResampleMethodType, string>()
            {
                { ResampleMethodType.RESAMPLE_BILINEAR, EnumDescriptions.GetAttributeDescription(ResampleMethodType.RESAMPLE_BILINEAR) },
                { ResampleMethodType.RESAMPLE_NEAREST, EnumDescriptions.GetAttributeDescription(ResampleMethodType.RESAMPLE_NEAREST) },
                { ResampleMethodType.RESAMPLE_BICUBIC, EnumDescriptions.GetAttributeDescription(ResampleMethodType.RESAMPLE_BICUBIC) }
            };


            // From here on, any selection change or parameter edit runs ValidateReprojection in
            // full.
            _viewModelInitialized = true;
        }

        #endregion

        #region Properties

#region Methods

        /// <summary>
        /// Build a dictionary of extents for each CRS in the rasterSource and add it into the extents dictionary.
        /// </summary>
        /// <param name="extentsDictionary"></param>
        /// <param name="rasterSource"></param>
        private void UpdateExtents(Dictionary<MCRS, LTIGeomDblBBox> extentsDictionary, MRasterSource rasterSource)
        {
            // Grows the bounding box stored for the source's CRS to include this source's
            // geographic extent. A new box starts at MaxValue minimums and MinValue maximums, so
            // the first extent replaces it outright. Example: tiles (0,0)-(10,10) and
            // (5,-5)-(20,8) in one CRS leave (0,-5)-(20,10).
            LTIGeomDblBBox extents;
            MCRS sourceCRS = rasterSource.SourceCRS;
            if (sourceCRS == null)
            {
                sourceCRS = MCRS.Empty;
            }
            if (!extentsDictionary.TryGetValue(sourceCRS, out extents))
            {
                extents = new LTIGeomDblBBox
                {
                    xMin = double.MaxValue,
                    yMin = double.MaxValue,
                    xMax = double.MinValue,
                    yMax = double.MinValue
                };
            }
            double xMin, yMax, xMax, yMin;
            // Output order here is xMin, yMax, xMax, yMin, not the min/max order of the box
            // fields.
            rasterSource.InputImageProps.GetGeoExtent(true, out xMin, out yMax, out xMax, out yMin);
            if (xMin < extents.xMin) extents.xMin = xMin;
            if (xMax > extents.xMax) extents.xMax = xMax;
            if (yMin < extents.yMin) extents.yMin = yMin;
            if (yMax > extents.yMax) extents.yMax = yMax;
            // Written back because LTIGeomDblBBox is assigned from the dictionary and its updated
            // fields must be stored again under the same key.
            extentsDictionary[sourceCRS] = extents;
        }

        #endregion

        #region MultiRowCacheParams 

        private void MultiRowCacheParamsOnValidate(object sender, string name)
        {
            // Clears every row-cache error before checking, so an error fixed by the latest edit
            // disappears. Blocksize 0 passes without a temp file; with a temp file it must be at
            // least 1; a negative value fails in both cases with different messages.
            MultiRowCacheParams.ClearAllErrors();

            if (MultiRowCacheParams.UseTempFile && MultiRowCacheParams.Blocksize <= 0)
            {
                MultiRowCacheParams.SetError("Blocksize", "Reprojection block value must be greater than zero if temp files are to be used");
            }
            else if (MultiRowCacheParams.Blocksize < 0)
            {
                MultiRowCacheParams.SetError("Blocksize", "Reprojection block value must be an integer value greater than or equal to 0");
            }
            // Projection checks run again because CanApply depends on both the parameter errors
            // and IsValidReprojection.
            ValidateReprojection();
            Notify("CanApply");
        }

        #endregion

        #region MultiWarpParams 

        private void MultiWarpParamsOnValidate(object sender, string name)
        {
            // All errors are cleared, then the error fraction is checked again whichever setting changed.
            MultiWarpParams.ClearAllErrors();

            // The range is inclusive, so exactly 0.0 and 1.0 are accepted.
            if (MultiWarpParams.ErrorFraction < 0.0 || MultiWarpParams.ErrorFraction > 1.0)
            {
                MultiWarpParams.SetError("ErrorFraction", "Error fraction must be a numeric value between 0.0 and 1.0");
            }
            // Runs the projection checks and refreshes CanApply, since CanApply reads this
            // object's HasErrors.
            ValidateReprojection();
            Notify("CanApply");
        }

        #endregion

        #region IDataErrorInfo

        public string this[string columnName]
        {
            get { return ""; }
        }

        public string Error
        {
            get { return _error; }
            private set
            {
                _error = value;
                Notify("Error");
            }
        }

        #endregion

        #region Form validation

        public bool IsValidReprojection
        {
            get
                {
                return _isValidReprojection;
            }
            set
            {
                _isValidReprojection = value;
                Notify("IsValidReprojection");
                // CanApply is derived from this value, so the binding must be told it changed too.
                Notify("CanApply");
            }

        }

        /// <summary>
        /// Applies the selected CRSs to the copied jobs and decides IsValidReprojection. A real
        /// source choice is written to every job; a real target choice is written to every job and
        /// then checked job by job, stopping at the first failure with its message in Error.
        /// Choosing the placeholder target clears each job's target instead. Only a run that
        /// reaches the end sets IsValidReprojection true and Error empty.
        /// </summary>
        private void ValidateReprojection()
        {
            if (!_viewModelInitialized)
            {
                return;
            }
            // MCRS.Empty and the "Multiple projections" entry are skipped so jobs keep their own,
            // possibly different, source CRSs.
            if (SelectedSourceProjection != null && !SelectedSourceProjection.Equals(MCRS.Empty) && !SelectedSourceProjection.Name.Equals(MULTIPLE_PROJECTIONS))
            {
                foreach (MEncodeJob job in Jobs.Keys)
                {
                    job.DataSource.SourceCRS = SelectedSourceProjection;
                }
            }

            if (SelectedTargetProjection != null && !SelectedTargetProjection.Equals(_sameAsSource) && !SelectedTargetProjection.Name.Equals(MULTIPLE_PROJECTIONS))
            {
                foreach (KeyValuePair<MEncodeJob, Dictionary<MCRS, LTIGeomDblBBox>> jobExtents in Jobs)
                {
                    MEncodeJob job = jobExtents.Key;
                    job.DataSource.TargetCRS = SelectedTargetProjection;
                    // Mosaics whose tiles use several CRSs skip the source checks, since their
                    // tiles are transformed from their own CRSs through the per-CRS extents below.
                    bool skipNullCheck = job.DataSource as MMosaicRasterSource != null && !((MMosaicRasterSource) job.DataSource).TilesHaveOneCRS();
                    skipNullCheck = skipNullCheck || job.DataSource as MMosaicLidarSource != null && !((MMosaicLidarSource)job.DataSource).TilesHaveOneCRS();
                    if (!skipNullCheck && job.DataSource.SourceCRS == null)
                    {
                        IsValidReprojection = false;
                        Error = Kepler.Strings.GetString("VAL_INVALIDREPROJECTFROMSRS_MSG");
                        return;
                    }
                    if (!skipNullCheck && !MCRS.IsSupportedReprojection(job.DataSource.SourceCRS, SelectedTargetProjection, IsRaster))
                    {
                        IsValidReprojection = false;
                        Error = Kepler.Strings.GetString("VAL_REPROJECT_NOT_SUPPORTED");
                        return;
                    }
                    // Reprojecting drops cropping, scaling and AOI on the copied job; the warning
                    // built below tells the user about this.
                    job.DataSource.Cropping = null;
                    MRasterSource rasterSource = job.RasterSource;
                    if (rasterSource != null)
                    {
                        MEncodeProps encodeProps = job.DataSink as MEncodeProps;
                        if (encodeProps != null)
                        {
                            encodeProps.ScalingParams.Method = MScalingParams.MethodType.None;
                            encodeProps.AOI = null;
                        }
                        LTIGeomDblBBox globalExtents = new LTIGeomDblBBox
                        {
                            xMin = double.MaxValue,
                            yMin = double.MaxValue,
                            xMax = double.MinValue,
                            yMax = double.MinValue
                        };
                        // Each per-CRS extent is transformed into the raster's target CRS and all
                        // results are joined into one box; a failed transform ends validation.
                        foreach (KeyValuePair<MCRS, LTIGeomDblBBox> extentsKeyValue in jobExtents.Value)
                        {
                            double xMin, xMax, yMin, yMax;
                            if (!rasterSource.transformBounds(extentsKeyValue.Key, extentsKeyValue.Value.xMin, extentsKeyValue.Value.xMax, extentsKeyValue.Value.yMin, extentsKeyValue.Value.yMax,
                                rasterSource.TargetCRS, out xMin, out xMax, out yMin, out yMax))
                            {
                                IsValidReprojection = false;
                                Error = "The specified reprojection results in a 0 height or width and can not be used.";
                                return;
                            }
                            if (xMin < globalExtents.xMin) globalExtents.xMin = xMin;
                            if (xMax > globalExtents.xMax) globalExtents.xMax = xMax;
                            if (yMin < globalExtents.yMin) globalExtents.yMin = yMin;
                            if (yMax > globalExtents.yMax) globalExtents.yMax = yMax;
                        }
                        
                        if (MultiWarpParams.UseResolution)
                        {
                            // Casting to ulong truncates toward zero. Example: a width of 1000
                            // units at XResolution 0.5 gives 2000 pixels, while a width of 0.4 at
                            // resolution 1 gives 0 and is rejected.
                            ulong widthInPixels = (ulong) (Math.Abs(globalExtents.xMax - globalExtents.xMin) /MultiWarpParams.XResolution);
                            ulong heightInPixels = (ulong) (Math.Abs(globalExtents.yMax - globalExtents.yMin) / MultiWarpParams.YResolution);

                            if (widthInPixels == 0 || heightInPixels == 0)
                            {
                                IsValidReprojection = false;
                                Error = "The specified reprojection results in a 0 width or height and can not be used.";
                                return;
                            }
                            // Sizes above Int32.MaxValue are rejected even though they fit in
                            // ulong.
                            if (widthInPixels > Int32.MaxValue || heightInPixels > Int32.MaxValue)
                            {
                                IsValidReprojection = false;
                                Error = "The specified reprojection results in a 2^31 width or height and can not be used.";
                                return;
                            }
                        }
                    }
                }
                // Lists the settings that reprojection removes, joined as a sentence: one item
                // stands alone, two give "image cropping and output tiling", three give "image
                // cropping, area of interest and output tiling".
                List<string> warnings = new List<string>();
                if (_hasCropping)
                {
                    warnings.Add("image cropping");
                }
                if (_hasAOI)
                {
                    warnings.Add("area of interest");
                }
                if (_hasTiling)
                {
                    warnings.Add("output tiling");
                }
                if (warnings.Count > 0)
                {
                    HasWarnings = true;
                    string warningString = "";
                    for (int i = 0; i < warnings.Count; ++i)
                    {
                        if (i == 0)
                        {
                            warningString = warnings[i];
                        }
                        else if (i < warnings.Count - 1)
                        {
                            warningString = $"{warningString}, {warnings[i]}";
                        }
                        else
                        {
                            warningString = $"{warningString} and {warnings[i]}";
                        }
                    }
                    Warning = $"Changing the reprojection settings will remove any existing {warningString}.";
                }

            }
            else if (SelectedTargetProjection != null && SelectedTargetProjection.Equals(_sameAsSource))
            {
                foreach (MEncodeJob job in Jobs.Keys)
                {
                    // A null target means each job keeps its source CRS for output.
                    job.DataSource.TargetCRS = null;
                }
            }
                
            IsValidReprojection = true;
            Error = "";

        }

        /// <summary>
        /// True only when the last projection check passed and neither the warp nor the row-cache
        /// settings have errors; it is the apply command's can-execute test.
        /// </summary>
        public bool CanApply
        {
            get
            {
                if (!IsValidReprojection)
                {
                    return false;
                }
                bool canApply = !MultiRowCacheParams.HasErrors;
                canApply = canApply && !MultiWarpParams.HasErrors;
                return canApply;
            }
        }

        #endregion

        #region MRU Projections
        public SavedProjections AppSavedProjections
        {
            get
            {
                return _mainViewModel.SavedProjections;
            }
        }

        /// <summary>
        /// Records each CRS added to one of the projection lists as a recent projection, so
        /// additions made through the bound list end up in the shared saved projections.
        /// </summary>
        private void MRUProjections_Changed(object sender, NotifyCollectionChangedEventArgs e)
        {
            IEnumerable<MCRS> newAndRecentCrss = e.NewItems?.OfType<MCRS>();
            if (newAndRecentCrss != null)
            {
                foreach (MCRS crs in newAndRecentCrss)
                {
                    AppSavedProjections.AddRecent(crs);
                }
            }
        }

        #endregion

        #region Dialog visables

        /// <summary>
        /// Mosaics whose tiles use several CRSs must keep their tiles' own CRSs, so source
        /// selection is turned off for them.
        /// </summary>
        public bool CanChangeSource
        {
            get
            {
                return !_hasMultiCRSMosaic;
            }
        }

        #endregion

        #region Reprojection settings properties

        /// <summary>
        /// The warp setting for all selected source images.
        /// </summary>
        public MultiWarpParams MultiWarpParams { get; set; }

        /// <summary>
        /// The row caching settings for all selected source images.
        /// </summary>
        public MultiRowCacheParams MultiRowCacheParams { get; set; }

        public bool IsRaster { get; set; }

        public int NumImages { get; set; }

        /// <summary>
        /// Builds a new list on each read: counted source CRSs joined with recent projections, then
        /// WGS84 appended. With more than one counted source CRS, including MCRS.Empty, it puts a
        /// "Multiple projections" entry first and selects it, which reruns validation without
        /// writing a source CRS to the jobs.
        /// </summary>
        public ObservableCollection<MCRS> AvailableSourceProjections
        {
            get
            {
                var available = new ObservableCollection<MCRS>(_sourceProjections.Keys.Union(AppSavedProjections.RecentProjections));
                available.Add(MCRS.WGS84);
                available.CollectionChanged += MRUProjections_Changed;

                if (_sourceProjections.Count > 1)
                {
                    MCRS multipleProjection = MCRS.create(null, null);
                    multipleProjection.Name = MULTIPLE_PROJECTIONS;
                    available.Insert(0, multipleProjection);
                    SelectedSourceProjection = multipleProjection;
                }

                return available;
            }
        }

        /// <summary>
        /// Setting this always reruns validation, so the jobs' source CRS follows the selection at
        /// once.
        /// </summary>
        public MCRS SelectedSourceProjection
        {
            get
            {
                return _selectedSourceProjection;
            }
            set
            {
                _selectedSourceProjection = value;
                Notify("SelectedSourceProjection");
                ValidateReprojection();
            }
        }

        /// <summary>
        /// Built like the source list, then the "Same as source" placeholder goes at index 1 unless
        /// a multi-CRS mosaic is present or the placeholder is already a counted target. Index 1 is
        /// always valid because WGS84 is appended first, so the list has at least one item.
        /// </summary>
        public ObservableCollection<MCRS> AvailableTargetProjections
        {
            get
            {
                var available = new ObservableCollection<MCRS>(_targetProjections.Keys.Union(AppSavedProjections.RecentProjections));
                available.Add(MCRS.WGS84);
                available.CollectionChanged += MRUProjections_Changed;

                if (_targetProjections.Count > 1)
                {
                    MCRS multipleProjection = MCRS.create(null, null);
                    multipleProjection.Name = MULTIPLE_PROJECTIONS;
                    available.Insert(0, multipleProjection);
                    SelectedTargetProjection = multipleProjection;
                }

                if (!_hasMultiCRSMosaic && _targetProjections.Keys.FirstOrDefault(x => x.Equals(_sameAsSource)) == null)
                {
                    available.Insert(1, _sameAsSource);
                }
                return available;
            }
        }

        /// <summary>
        /// Setting this always reruns validation, which writes the target to the jobs or clears it
        /// for the placeholder.
        /// </summary>
        public MCRS SelectedTargetProjection
        {
            get { return _selectedTargetProjection; }
            set
            {
                _selectedTargetProjection = value;
                Notify("SelectedTargetProjection");
                ValidateReprojection();
            }
        }

        public bool HasWarnings
        {
            get { return _hasWarnings; }
            set { _hasWarnings = value; Notify("HasWarnings"); }
        }

        public string Warning
        {
            get { return _warning; }
            set { _warning = value; Notify("Warning"); }
        }

        #region File Text

        public string SourceFileText
        {
            get {
                // Zero or one image uses the singular heading; any mosaic tiles count toward
                // NumImages.
                if (NumImages <= 1)
                {
                    return "SOURCE FILE";
                }

                return "SOURCE FILES";
            }
        }

        public string OutputFileText
        {
            get
            {
                if (NumImages <= 1)
                {
                    return "OUTPUT FILE";
                }

                return "OUTPUT FILES";
            }
        }

        #endregion

        #region Raster Resampling
        public IDictionary<ResampleMethodType, string> ResampleMethods { get; set; }


        #endregion

        /// <summary>
        /// Each copied job with its bounding box per source CRS, filled once in the constructor and
        /// read by validation to reproject extents.
        /// </summary>
        public IDictionary<MEncodeJob, Dictionary<MCRS, LTIGeomDblBBox>> Jobs { get; }
        #endregion

        #region Event handlers

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Callers in this class pass explicit names, including derived ones like "CanApply" that
        /// have no setter of their own.
        /// </summary>
        protected virtual void Notify([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        public ICommand ApplyReprojectionCommand
        {
            get
            {
                // Created once on first read; whether it can run follows CanApply.
                return _applyReprojectionCommand ?? (_applyReprojectionCommand = new RelayCommand(x =>
                {
                    return;
                }, x => CanApply));
            }
        }

        public ICommand ResetCommand
        {
            get
            {
                return _resetCommand ?? (_resetCommand = new RelayCommand(x =>
                       {
                           // Mosaics with several tile CRSs get WGS84 because the "Same as source"
                           // entry isn't offered to them; other batches go back to keeping their
                           // source CRS.
                           if (_hasMultiCRSMosaic)
                           {
                               SelectedTargetProjection = MCRS.WGS84;
                           }
                           else
                           {
                               SelectedTargetProjection = _sameAsSource;
                           }
                           MultiWarpParams.Reset();
                           MultiRowCacheParams.Reset();
                           // Validation runs again after both parameter resets, because the target
                           // setter above checked the old warp resolution.
                           ValidateReprojection();
                       }));
            }
        }
        #endregion
    }
}
