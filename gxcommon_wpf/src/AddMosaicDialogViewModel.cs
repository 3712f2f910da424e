/*
 * Backs the WPF dialog that creates or edits a raster or lidar mosaic job. A MosaicBuilder holds
 * the tile list and its derived statistics, and the view model turns these into display text, the
 * allowed output formats, the projection choices and one validation message exposed through
 * IDataErrorInfo under the "CanMosaic" key. Files are added, removed or reprojected on background
 * threads inside IsBusy or IsRefreshing, and the builder's collection is synchronized so bindings
 * can see those changes. Some getters have side effects: OutputFormats, CanComposite and
 * CanProject can reset the format, the composite flag or the output projection. Apply then copies
 * the tiles into a native mosaic source and either registers a new job or updates the edited one.
 */
using GeoEngineCLR;
using TelveLix.WpfUtils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using MCRS = GeoEngineCLR.CoordinateReferenceSystem;
using Microsoft.Win32;
using Kepler;

namespace gxcommon_wpf
{
    /// <summary>
    /// The indexer supplies the IDataErrorInfo messages for bindings that validate, and Notify
    /// raises INotifyPropertyChanged; property names passed as strings must match the public
    /// property names exactly.
    /// </summary>
    public class AddMosaicDialogViewModel : IDataErrorInfo, INotifyPropertyChanged
    {
        /// <summary>
        /// One token source serves every background add for the life of this view model; Cancel
        /// signals it and it is never replaced.
        /// </summary>
        readonly CancellationTokenSource _cancelToken;
        private readonly MainViewModel _mainViewModel;
        /// <summary>
        /// Cached result of the last CanComposite read; DoComposite reads this cache instead of
        /// recomputing, so it is only as current as the last CanComposite evaluation.
        /// </summary>
        bool _canComposite;
        bool _canProject;
        private MosaicBuilder _builder;
        bool _doComposite;
        /// <summary>
        /// Starts true so every computed display property stays blank until files have been read or
        /// the edit constructor clears it.
        /// </summary>
        bool _isBusy = true;
        bool _isRefreshing;
        bool _isOkButtonFocused;
        string _outFile;
        OutputFormatENUM _outFormat;
        MCRS _outputProjection = MCRS.Empty;
        int _progressCount;
        int _progressTotal;
        /// <summary>
        /// Holds the list most recently built by NonEmptyProjections; each read of that property
        /// replaces it.
        /// </summary>
        ObservableCollection<MCRS> _projections;
        string _refreshingText;

        /// <summary>
        /// Base constructor shared by the other two: MG4R output, no compositing, a fresh token
        /// source and an empty projection list.
        /// </summary>
        public AddMosaicDialogViewModel()
        {
            _outFormat = OutputFormatENUM.OutputFormat_MG4R;
            _doComposite = false;
            _cancelToken = new CancellationTokenSource();
            _projections = new ObservableCollection<MCRS>();
            RefreshingText = "Reading files...";
        }

        /// <summary>
        /// Initializes a new instance of the AddMosaicDialogViewModel object.
        /// </summary>
        /// <param name="mainViewModel"></param>
        /// <param name="builder"></param>
        public AddMosaicDialogViewModel(MainViewModel mainViewModel, MosaicBuilder builder) : this()
        {
            // The main view model must be set before the output folder lookup below, which goes
            // through its MainForm.
            _mainViewModel = mainViewModel;
            // Goes through the Builder setter so collection synchronization and tile validation
            // are wired up before any file is added.
            Builder = builder;
        
            // An empty preference falls back to the user's Personal folder, so the default output
            // becomes Mosaic.sid in that folder.
            var defaultOutputFolder = _mainViewModel.MainForm.GetStaticMethods().Globals_PREFS_GetStOutputDir();
            if (string.IsNullOrEmpty(defaultOutputFolder))
            {
                defaultOutputFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }
            OutputFile = Strings.AssembleFileName(defaultOutputFolder, "Mosaic", "sid");
        }

        /// <summary>
        /// Initializes a new instance of the AddMosaicDialogViewModel object.
        /// </summary>
        /// <param name="mainViewModel"></param>
        /// <param name="builder"></param>
        public AddMosaicDialogViewModel(MainViewModel mainViewModel, MosaicBuilder builder, MEncodeJob job) : this(mainViewModel, builder)
        {
            // Works on a copy of the job, so the dialog's changes stay on this copy until Apply
            // hands it to UpdateMosaicFromJob.
            Job = job.copy();
            builder.Add(Job);

            // The field is written directly, skipping the SelectedOutputFormat setter, which would
            // rewrite the file extension before OutputFile is set on the next line.
            _outFormat = Job.DataSink.Format;
            OutputFile = Job.OutputFileName;
            
            if (Job.IsRasterJob)
            {
                var raster = (MMosaicRasterSource) Job.DataSource;
                // Shows the target CRS if the existing raster mosaic reprojects, and otherwise its
                // source CRS.
                OutputProjection = raster.TargetCRS ?? raster.SourceCRS;
                // Compositing is restored only for raster jobs whose sink was set to the composite
                // operation.
                _doComposite = ((MEncodeProps) Job.DataSink).EncodeOperation == EncodeOperationENUM.ENCODE_OP_COMPOSITE;
            }
            else if (Job.IsLidarJob)
            {
                var lidar = (MMosaicLidarSource) Job.DataSource;
                OutputProjection = lidar.TargetCRS;
            }

            // Clearing IsBusy raises a change for every property, filling in the display fields
            // from the loaded job.
            IsBusy = false;
        }

        /// <summary>
        /// Replacing the builder (also done when the tile manager is cancelled) re-registers all
        /// hooks on the new instance; assigning the same instance does nothing.
        /// </summary>
        public MosaicBuilder Builder
        {
            private set
            {
                if (ReferenceEquals(_builder, value)) return;
                _builder = value;
                // Uses the builder itself as the lock, which lets WPF bindings observe DataSources
                // while AddFiles, RemoveTiles and EditProjection change it on worker threads.
                BindingOperations.EnableCollectionSynchronization(_builder.DataSources, _builder);
                // Tiles added or removed later are hooked or unhooked through this handler; the
                // loop below covers the tiles already present.
                _builder.DataSources.CollectionChanged += SubscribeTileValidation;
                // new Builder, let's start validating
                foreach (var item in _builder.DataSources)
                {
                    item.Validate += Tile_Validate;
                }

                // The builder reports progress while it inspects files; these values drive the
                // progress display and the refreshing state.
                _builder.OnInspectingFiles += (count, total, isRefreshing) =>
                {
                    ProgressTotal = total;
                    ProgressCount = count;
                    IsRefreshing = isRefreshing;
                    return;
                };
            }
            get => _builder;
        }

        public MEncodeJob Job { get; }

        public string DialogTitle
        {
            // A job exists only when the edit constructor was used, so its presence alone picks
            // the title.
            get => Job == null ? "Create Mosaic" : "Edit Mosaic";
        }

        public bool IsOKButtonFocused { get => _isOkButtonFocused; set { _isOkButtonFocused = value; Notify(); } }
        public bool IsBusy
        {
            get
            {
                return _isBusy;
            }
            set
            {
                if(_isBusy != value)
                {
                    _isBusy = value;
                    // When work starts only IsBusy is announced; when it ends, an empty property
                    // name tells WPF to re-read every binding, since most computed properties
                    // return blank values while busy.
                    if (_isBusy)
                        Notify();
                    else
                        Notify(string.Empty);
                }
            }
        }
        public bool IsRefreshing
        {
            get
            {
                return _isRefreshing;
            }
            set
            {
                if (_isRefreshing != value)
                {
                    _isRefreshing = value;
                    if (_isRefreshing)
                        Notify();
                    else
                    {
                        // Clears the progress text without its own notification; the
                        // all-properties change right after also refreshes RefreshingText.
                        _refreshingText = "";
                        Notify(string.Empty);
                    }
                }
            }
        }
        public int ProgressCount
        {
            get
            {
                return _progressCount;
            }
            set
            {
                if (value != _progressCount)
                {
                    _progressCount = value;
                    Notify();
                }
            }
        }
        public int ProgressTotal
        {
            get
            {
                return _progressTotal;
            }
            set
            {
                if (value != _progressTotal)
                {
                    _progressTotal = value;
                    Notify();
                }
            }
        }
        public string RefreshingText
        {
            get { return _refreshingText; }
            set { _refreshingText = value; Notify(); }
        }
        /// <summary>
        /// Counts input files as the builder reports them, which is not necessarily the number of
        /// entries in DataSources.
        /// </summary>
        public int TotalFiles => _builder.NumberOfInputFiles;

        public RangeObservableCollection<MDataSource> DataSources => _builder.DataSources;

        /// <summary>
        /// Builds a summary such as "1,234 raster files"; it is empty while busy or when there are
        /// no files, and the kind word is left empty if none of the builder's lidar, raster or
        /// mixed flags is set.
        /// </summary>
        public string MosaicFormat
        {
            get
            {
                var returnString = "";
                if (!_isBusy && TotalFiles > 0)
                {
                    if (_builder.IsLidar)
                        returnString = "lidar";
                    else if (_builder.IsRaster)
                        returnString = "raster";
                    else if (_builder.IsMixed)
                        returnString = "mixed";

                    returnString = string.Format("{0:N0} {1} file", TotalFiles, returnString);
                    if (_builder.DataSources.Count > 1) returnString += "s";
                }
                return returnString;
            }
        }

        public bool HasSkippedFiles => _builder.SkippedFiles.Count > 0;

        public int SkippedFileCount => _builder.SkippedFiles.Count;

        public string SkippedFiles => string.Join(",\n", _builder.SkippedFiles);
        
        public bool HasBadFiles => _builder.BadFiles.Count > 0;

        public int BadFileCount => _builder.BadFiles.Count;

        public string BadFiles => string.Join(",\n", _builder.BadFiles);
        
        /// <summary>
        /// Lidar inputs are treated as always compatible; raster inputs must all share a single
        /// pixel data type.
        /// </summary>
        public bool HasCompatibleDataTypes => _builder.IsLidar || _builder.InputDataTypeCounts.Count == 1;
        
        /// <summary>
        /// Raster color spaces match when there is one kind, or exactly two where one is gray and
        /// the other nonspecific.
        /// </summary>
        public bool HasCompatibleColorSpaces => _builder.IsLidar ||
                                                _builder.InputColorSpaceCounts.Count == 1 ||
                                                (_builder.InputColorSpaceCounts.Count == 2 &&
                                                 _builder.InputColorSpaceCounts.ContainsKey(
                                                     ColorSpaceType.COLORSPACE_GRAY) &&
                                                 _builder.InputColorSpaceCounts.ContainsKey(ColorSpaceType.COLORSPACE_NONSPECIFIC));
        
        public bool HasCompatibleNumBands => _builder.IsLidar || _builder.InputNumBandsCounts.Count == 1;

        /// <summary>
        /// Shows the shared input CRS when every tile has the same one, a reprojection notice when
        /// they differ, and otherwise nothing.
        /// </summary>
        public string MosaicCRS
        {
            get
            {
                if (!_isBusy && TotalFiles > 0)
                {
                    if (_builder.SingleInputCRS != null)
                    {
                        return _builder.SingleInputCRS.ToString();
                    }
                    if (_builder.IsMultiCRS)
                    {
                        return "Multiple projections, files will be reprojected.";
                    }
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// The checks run in priority order: lidar first, then mixed inputs, several CRSs and
        /// several resolutions; only a single-resolution raster mosaic shows numbers.
        /// </summary>
        public string MosaicCellSize
        {
            get {
                if (_isBusy || TotalFiles == 0)
                    return "";

                string retVal;

                if (_builder.IsLidar)
                {
                    retVal = "Not applicable for lidar";
                }
                else if (_builder.IsMixed)
                {
                    retVal = "";
                }
                else if (_builder.IsMultiCRS)
                {
                    retVal = "Multiple detected, some tiles may be resampled during reprojection";
                }
                else if (_builder.IsMultiRes)
                {
                    retVal = "Multiple detected, some tiles will be resampled to the highest resolution";
                }
                else
                {
                    // The decimal count comes from the X resolution. For x = 0.5, log10 is about
                    // -0.3, which is at least -1, so "F2" gives "0.50"; for x = 0.001, log10 is
                    // -3, so the format becomes "F5" and gives "0.00100".
                    var formatString = "F2";
                    var x = _builder.XResCounts.Keys.FirstOrDefault();
                    var y = _builder.YResCounts.Keys.FirstOrDefault();

                    var log10 = Math.Log10(x);
                    // my rule is to save at least two post-decimal sig figs.
                    if (log10 >= -1)
                        formatString = "F2";
                    else
                        formatString = "F" + (Math.Ceiling(Math.Abs(log10)) + 2); // 2 to the ceiling (2-sig figs), 2 for the 0.00 offset
                      

                    // X and Y are shown separately only if they differ by more than 10% of their
                    // sum. For x = 1 and y = 1.3, 0.3 > 0.23, so both are shown; for y = 1.2, 0.2
                    // < 0.22, so only X is shown.
                    if (Math.Abs(x - y) > 0.1 * (x + y))
                    {
                        retVal = $"X: {x.ToString(formatString)} Y: {y.ToString(formatString)}";
                    }
                    else
                    {
                        retVal = x.ToString(formatString);
                    }
                }

                return retVal;
            }
        }

        public string OutputFile
        {
            set
            {
                _outFile = value;
                Notify();
            }
            get { return _outFile; }
        }

        /// <summary>
        /// Starts from the full format matrix and narrows it by input kind, signed data,
        /// floating-point data, CMYK and 16-bit CMYK. The result maps each remaining format to its
        /// description for the format picker.
        /// </summary>
        public IDictionary<OutputFormatENUM, string> OutputFormats
        {
            get
            {
                if (_isBusy || TotalFiles == 0)
                    return null;

                IEnumerable<OutputFormatConstraints> formatsSelection = OutputFormatConstraints.OutputFormatMatrix;
                if (_builder.IsLidar)
                {
                    formatsSelection = formatsSelection.Where(p => p.SupportsLidarInputs);
                }
                if (_builder.IsRaster)
                {
                    formatsSelection = formatsSelection.Where(p => p.SupportsRasterInputs);
                }


                // The first key of each count dictionary stands for all tiles only because the
                // builder reports compatible pixel properties here.
                if (_builder.HasCompatiblePixelProps)
                {
                    var dataType = _builder.InputDataTypeCounts.Keys.First();
                    var colorspaceType = _builder.InputColorSpaceCounts.Keys.First();
                    switch (dataType)
                    {
                        case PixelDataTypeENUM.PIXEL_DATA_TYPE_S8:
                        case PixelDataTypeENUM.PIXEL_DATA_TYPE_S16:
                        case PixelDataTypeENUM.PIXEL_DATA_TYPE_S32:
                            formatsSelection = formatsSelection.Where(p => p.SupportsSignedData);
                            break;
                    }
                    if (dataType == PixelDataTypeENUM.PIXEL_DATA_TYPE_F32 || dataType == PixelDataTypeENUM.PIXEL_DATA_TYPE_F64)
                    {
                        formatsSelection = formatsSelection.Where(p => p.SupportsFloatingPointData);
                    }
                    if (colorspaceType == ColorSpaceType.COLORSPACE_CMYK)
                    {
                        formatsSelection = formatsSelection.Where(p => p.SupportsCMYK);

                        switch (dataType)
                        {
                            case PixelDataTypeENUM.PIXEL_DATA_TYPE_U16:
                            case PixelDataTypeENUM.PIXEL_DATA_TYPE_S16:
                                formatsSelection = formatsSelection.Where(p => p.Supports16BitCMYK);
                                break;
                        }
                    }
                }

                var retval = new Dictionary<OutputFormatENUM, string>();
                foreach (var p in formatsSelection)
                {
                    retval.Add(p.OutputFormat, p.OutputFormat.GetAttributeDescription());
                }

                // A getter with a side effect: if the current format is no longer offered, the
                // first allowed format is selected, which in turn changes the output file
                // extension.
                if (!retval.ContainsKey(SelectedOutputFormat))
                {
                    SelectedOutputFormat = formatsSelection.First().OutputFormat;
                }


                return retval;
            }
        }
        
        public OutputFormatENUM SelectedOutputFormat
        {
            get { return _outFormat; }
            // Setting a format always renames the output file's extension, for example turning
            // Mosaic.sid into the new format's extension, and refreshes CanComposite, which
            // depends on the format.
            set
            {
                _outFormat = value;
                Notify();
                Notify("CanComposite");

                var extension = value.GetExtensionForOutputFormat();
                OutputFile = Path.ChangeExtension(_outFile, extension);
            }
        }

        public SavedProjections AppSavedProjections
        {
            get { return _mainViewModel.SavedProjections; }
        }

        /// <summary>
        /// Each read returns a new list: input CRSs merged with recent projections, with empty ones
        /// dropped and WGS84 appended. Items the UI adds to this list are saved as recent
        /// projections through MRUProjections_Changed.
        /// </summary>
        public ObservableCollection<MCRS> NonEmptyProjections
        {
            get
            {
                if (_isBusy)
                    return new ObservableCollection<MCRS>();

                var nonEmptyProjections =
                    _builder.InputCRSCounts.Keys
                        .Union(AppSavedProjections.RecentProjections)
                        .Where(x => !MCRS.IsNullOrEmpty(x));
                _projections = new ObservableCollection<MCRS>(nonEmptyProjections);
                _projections.Add(MCRS.WGS84);
                _projections.CollectionChanged += MRUProjections_Changed;
                return _projections;
            }
        }
        
        /// <summary>
        /// An empty entry is offered first only when some tiles lack a CRS and the inputs have at
        /// most one CRS key; otherwise the list is the same as NonEmptyProjections.
        /// </summary>
        public ObservableCollection<MCRS> Projections
        {
            get
            {
                if (!_builder.HasMissingCRSs || _builder.InputCRSCounts.Count > 1)
                    return NonEmptyProjections;

                var projections = new ObservableCollection<MCRS>(new List<MCRS> { MCRS.Empty }
                    .Concat(NonEmptyProjections));
                projections.CollectionChanged += MRUProjections_Changed;
                return projections;
            }
        }

        public MCRS OutputProjection
        {
            get => _outputProjection;
            // Output projection affects both compositing and the overall validation message, so
            // those two are re-evaluated as well.
            set
            {
                if (Equals(_outputProjection, value)) return;
                _outputProjection = value;
                Notify();
                Notify("CanComposite");
                Notify("CanMosaic");
            }
        }
        
        /// <summary>
        /// Compositing needs the output projection to equal the single input CRS, plus MG3 output
        /// with MG3-compatible sources or MG4R output with MG4-compatible sources. When it is not
        /// allowed, the getter also turns DoComposite off.
        /// </summary>
        public bool CanComposite
        {
            get
            {
                _canComposite = Equals(OutputProjection, _builder.SingleInputCRS) &&   // need to be the same projection
                                ((_outFormat == OutputFormatENUM.OutputFormat_MG3 && _builder.CanCompositeMG3) ||
                                 (_outFormat == OutputFormatENUM.OutputFormat_MG4R && _builder.CanCompositeMG4));

                if (!_canComposite)
                {
                    DoComposite = false;
                }
                return _canComposite;
            }
        }
        
        public bool DoComposite
        {
            // Reads the cached _canComposite, so a stale value can hide the flag until
            // CanComposite is read again.
            get { return _canComposite && _doComposite; }
            set
            {
                // A request to composite is dropped when compositing is not allowed; turning it on
                // also pins the output projection to the shared input CRS.
                value = value && _canComposite;
                if (value != _doComposite)
                {
                    _doComposite = value;
                    Notify();
                }
                
                if (_doComposite)
                {
                   OutputProjection =  _builder.SingleInputCRS;
                }
            }
        }

        /// <summary>
        /// True when the indexer finds no error for "CanMosaic", so it follows every rule checked
        /// there.
        /// </summary>
        public bool CanMosaic => this["CanMosaic"] == null;
        /// <summary>
        /// Also resets the output projection when projecting is not allowed or the current choice
        /// is not in Projections: to the single input CRS, or to WGS84 when every tile has a CRS
        /// but there are several different ones.
        /// </summary>
        public bool CanProject
        {
            get
            {
                if (IsBusy || IsRefreshing)
                {
                    return false;
                }

                _canProject = !DoComposite && !_builder.HasMissingCRSs;

                if (_canProject && (Projections?.Contains(OutputProjection) ?? false))
                {
                    return _canProject;
                }

                var defaultProjection = _builder.SingleInputCRS;
                if (!_builder.HasMissingCRSs && _builder.InputCRSCounts.Count > 1)
                {
                    defaultProjection = MCRS.WGS84;
                }

                OutputProjection = defaultProjection;
                return _canProject;
            }
        }
        
        public bool DoProject => !Equals(OutputProjection, _builder.SingleInputCRS);

        #region Commands

        /// <summary>
        /// Each read creates a new command; files are read only after the open-file dialog returns
        /// a selection.
        /// </summary>
        public ICommand AddMoreFilesCommand =>
            new RelayCommand(async args =>
            {
                var files = new List<string>();
                if (PromptForFiles(files))
                {
                    await AddFiles(files);
                }
            });
        
        public ICommand OpenTileManagerCommand => new RelayCommand(OpenTileManager);

        public ICommand RemoveTilesCommand => new RelayCommand(RemoveTiles);
        public ICommand EditProjectionCommand => new RelayCommand(EditProjection);

        public ICommand MoveUpCommand => new RelayCommand(args => MoveTilesBy1(args, true));
        public ICommand MoveDownCommand => new RelayCommand(args => MoveTilesBy1(args, false));
        public ICommand SendToTopCommand => new RelayCommand(args => MoveTiles(args, true));
        public ICommand SendToBottomCommand => new RelayCommand(args => MoveTiles(args, false));
        public ICommand SortCommand => new RelayCommand(args => SortByTimeAndRes());

        #endregion

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void Notify([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Moves the selected tiles to the top or the bottom. For the top, the tiles are handled in
        /// reverse so each one is inserted at index 0 ahead of the later ones; with A and B
        /// selected, B goes to 0 and then A, leaving A, B first. ToList fixes the sequence before
        /// the collection changes.
        /// </summary>
        private void MoveTiles(object args, bool top)
        {
            if (!(args is IList listItems) || listItems.Count == 0)
                return;
            var targetTiles = listItems.OfType<MDataSource>();
            if (top)
                targetTiles = targetTiles.Reverse();

            foreach (var tile in targetTiles.ToList())
            {
                DataSources.Move(DataSources.IndexOf(tile), top ? 0 : DataSources.Count - 1);
            }
        }
        /// <summary>
        /// Shifts each selected tile by one position and does nothing if any selected tile is
        /// already at the edge it would move past. Indexes are sorted so moves do not collide:
        /// moving up, 2→1 runs before 3→2; moving down, 3→4 runs before 2→3.
        /// </summary>
        private void MoveTilesBy1(object args, bool up)
        {
            if (!(args is IList listItems) || listItems.Count == 0)
                return;

            var sortedTiles = new SortedDictionary<int, int>();

            //determines new Indexes for each tile
            foreach (var tile in listItems.OfType<MDataSource>())
            {
                int tileIndex = DataSources.IndexOf(tile);
                sortedTiles.Add(tileIndex, up ? tileIndex - 1 : tileIndex + 1);

                // stops if the tile cannot be moved
                if ((up && tileIndex == 0) || (!up && tileIndex == DataSources.Count - 1))
                {
                    return;
                }
            }

            //determines if enumeration needs to be reversed
            var tileIndexes = up ? sortedTiles.Keys : sortedTiles.Keys.Reverse();
            
            //moves the tiles
            foreach (var index in tileIndexes)
            {
                DataSources.Move(index, sortedTiles[index]);
            }
        }
        
        /// <summary>
        /// Adds the chosen paths to the caller's list and returns false if the dialog was
        /// cancelled. The last filter index is saved only after a successful choice, and a
        /// remembered folder that no longer exists is ignored.
        /// </summary>
        public bool PromptForFiles(IList<string> files)
        {
            
            var fileOpenDialog = new OpenFileDialog
            {
                Multiselect = true,
                CheckFileExists = true,
                CheckPathExists = true,
                ValidateNames = true,
                Title = Strings.GetString("ADD_MOSAICTILE_TITLE"),
                InitialDirectory = Directory.Exists(_mainViewModel.MainForm.LastImageFolder) ? _mainViewModel.MainForm.LastImageFolder : null,
                FilterIndex = _mainViewModel.MainForm.LastAddImageFilterIndex,
                Filter = Strings.GetFilePickerFilterString()
            };
            var success = fileOpenDialog.ShowDialog();
            if (success != true)
            {
                return false;
            }
            _mainViewModel.MainForm.LastAddImageFilterIndex = fileOpenDialog.FilterIndex;
            foreach (string name in fileOpenDialog.FileNames)
            {
                files.Add(name);
            }
            return true;
        }

        /// <summary>
        /// Accepts only a non-empty list of strings. The builder reads the files on a worker thread
        /// while IsBusy is set. New mosaics are sorted afterwards; edited jobs keep their tile
        /// order.
        /// </summary>
        public async Task<bool> AddFiles(object args)
        {
            if (!(args is IList<string> files) || files.Count <= 0)
                return false;

            // remember last add image folder for our open file dialog commands
            _mainViewModel.MainForm.LastImageFolder = files[0];

            IsBusy = true;

            await Task.Run(() =>
            {
                // add to builder in background thread
                _builder.Add(files, _cancelToken.Token);
                if (Job == null)
                    SortByTimeAndRes();
            });

            IsBusy = false;

            return true;
        }

        /// <summary>
        /// Passes straight to the builder; unlike UpdateSourceCRS, no tile's own SourceCRS is
        /// changed here.
        /// </summary>
        public void ChangeSourceCRS(MCRS oldValue, MCRS newValue)
        {
            _builder.ChangeSourceCRS(oldValue, newValue);
        }

        /// <summary>
        /// The tile manager edits the live builder directly, so a copy is taken first. A dialog
        /// result of false swaps the copy back in through the Builder setter, which re-hooks
        /// validation. Either way every binding is refreshed and focus moves to OK.
        /// </summary>
        public void OpenTileManager(object args)
        {
            var tileManager = new TileManager(this);
            if (args is Window window)
                tileManager.Owner = window;

            // clone the builder in case we decide to cancel the changes
            var builderBackup = new MosaicBuilder(_builder);
            
            if (tileManager.ShowDialog() == false)
            {
                //restore the old builder if cancelled
                Builder = builderBackup;
            }
            Notify(string.Empty);
            IsOKButtonFocused = true;
        }

        /// <summary>
        /// Handles two kinds of change event: when the first item is a tile, only that tile is
        /// hooked or unhooked; otherwise each item that is a list of tiles, as range operations can
        /// report, is walked. Unhooking removed tiles keeps them from calling this view model
        /// again.
        /// </summary>
        void SubscribeTileValidation(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null && e.NewItems.Count > 0)
            {
                if (e.NewItems[0] is MDataSource ds)
                {
                    ds.Validate += Tile_Validate;
                }
                else
                {
                    foreach (var list in e.NewItems.OfType<IEnumerable<MDataSource>>())
                    {
                        foreach (var item in list)
                        {
                            item.Validate += Tile_Validate;
                        }
                    }
                }
            }
            if (e.OldItems != null && e.OldItems.Count > 0)
            {
                if (e.OldItems[0] is MDataSource ds)
                {
                    ds.Validate -= Tile_Validate;
                }
                else
                {
                    foreach (var list in e.OldItems.OfType<IEnumerable<MDataSource>>())
                    {
                        foreach (var item in list)
                        {
                            item.Validate -= Tile_Validate;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Per-tile validation: only the "SourceCRS" column is checked, an empty CRS gives the
        /// message, and null means the tile is valid.
        /// </summary>
        public string Tile_Validate(object sender, string name)
        {
            if ("SourceCRS".Equals(name))
            {
                if (MCRS.IsNullOrEmpty(((MDataSource) sender)?.SourceCRS))
                {
                    return "Input Projection Required.";
                }
            }

            return null;
        }

        public void Cancel()
        {
            _cancelToken.Cancel();
        }

        void MRUProjections_Changed(object sender, NotifyCollectionChangedEventArgs e)
        {
            var addedProjections = e.NewItems?.OfType<MCRS>();
            if (addedProjections != null)
            {
                foreach (var projection in addedProjections)
                {
                    AppSavedProjections.AddRecent(projection);
                }
            }
        }

        /// <summary>
        /// Checks run in a fixed order and the first failure is the message shown: empty mosaic,
        /// mixed inputs, incompatible raster tiles, composite limits, tiles missing a CRS, no
        /// output projection while inputs differ, and a change of kind when editing. Keys other
        /// than "CanMosaic" never produce an error.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                // dont fire validation errors on inline editors if in the process of opening files
                if (IsBusy)
                {
                    return null;
                }

                // this triggers instantly if there are no tiles.
                if ("CanMosaic".Equals(columnName))
                {
                    if (_builder.NumberOfInputFiles < 1)
                    {
                        return "The mosaic is empty, add some tiles.";
                    }

                    if (_builder.IsMixed)
                    {
                        return "Cannot mix raster and lidar in the same mosaic.";
                    }

                    if (_builder.IsRaster && !_builder.HasCompatiblePixelProps)
                    {
                        return "The tiles of this mosaic are not compatible.  Press 'Edit' to prune incompatible tiles.";
                    }

                    if (DoComposite)
                    {
                        if (SelectedOutputFormat == OutputFormatENUM.OutputFormat_MG3 &&
                            !_builder.CanCompositeMG3)
                        {
                            return
                                "Composite MG3 output only supports MG2 and/or MG3 sources with identical resolution and projections.";
                        }

                        if (SelectedOutputFormat == OutputFormatENUM.OutputFormat_MG4R &&
                            !_builder.CanCompositeMG4)
                        {
                            return "Composite MG4 output only supports MG4 sources with identical projections.";
                        }
                    }

                    if (_builder.HasMissingCRSs && _builder.InputCRSCounts.Count > 1)
                    {
                        return "Some tiles are missing projection information.";
                    }

                    if (MCRS.IsNullOrEmpty(OutputProjection) && _builder.IsMultiCRS)
                    {
                        return "Output projection must be specified (tiles have varied projections).";
                    }

                    if (Job != null && Job.IsRasterJob && _builder.IsLidar)
                    {
                        return "Cannot convert a raster mosaic into a lidar mosaic. Please create a new job.";
                    }

                    if (Job != null && Job.IsLidarJob && _builder.IsRaster)
                    {
                        return "Cannot convert a lidar mosaic into a raster mosaic. Please create a new job.";
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// The object-level error is the same "CanMosaic" message, so CanMosaic and Error always
        /// agree.
        /// </summary>
        public string Error => this["CanMosaic"];

        public ICommand CropTileCommand => new RelayCommand(CropTile);

        /// <summary>
        /// Works only with exactly one selected row that is a raster source. The tile's cropping is
        /// replaced only when the dialog returns true: a copy of the new cropping, or null if the
        /// dialog ends with none.
        /// </summary>
        void CropTile(object arg)
        {
            if (!(arg is DataGrid grid) || grid.SelectedItems.Count != 1) return;

            if (grid.SelectedItems.OfType<MRasterSource>().FirstOrDefault() is MRasterSource tile)
            {
                var cropViewModel = new CroppingDialogViewModel(tile);
                cropViewModel.LineBrush = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                cropViewModel.FillBrush = new SolidColorBrush(Color.FromRgb(0, 192, 0));
                var cropDialog = new CroppingDialog(cropViewModel);
                cropDialog.Owner = Window.GetWindow(grid);
                var result = cropDialog.ShowDialog();
                if (result == null || result == false) return;
                if (cropViewModel.DataSource.Cropping != null)
                {
                    tile.Cropping = cropViewModel.DataSource.Cropping.copy();
                }
                else
                {
                    tile.Cropping = null;
                }
            }
        }

        /// <summary>
        /// Asks for confirmation, using the single-tile message or the count-based one, then
        /// removes the tiles on a worker thread while IsRefreshing is set; removed tiles are
        /// unhooked from validation by SubscribeTileValidation.
        /// </summary>
        async void RemoveTiles(object args)
        {
            var selectedTiles = (args as IEnumerable)?.OfType<MDataSource>().ToList();
            if (MessageBox.Show(
                    selectedTiles?.Count == 1
                        ? Strings.GetString("REMOVE_TILE_WARNING")
                        : string.Format(Strings.GetString("REMOVE_TILES_WARNING"), selectedTiles?.Count),
                    "",
                    MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes) == MessageBoxResult.Yes)
            {
                IsRefreshing = true;

                await Task.Run(() =>
                {
                    _builder.DataSources.RemoveRange(selectedTiles);
                });

                IsRefreshing = false;
            }
        }

        /// <summary>
        /// The builder is told about the change first, using the tile's current CRS as the old
        /// value; setting the tile's CRS before this would pass the new CRS as the old one.
        /// </summary>
        void UpdateSourceCRS(MDataSource source, MCRS newCRS)
        {
            _builder.ChangeSourceCRS(source.GetSourceCRS(), newCRS);
            source.SourceCRS = newCRS;
        }

        /// <summary>
        /// Returns without doing anything if the dialog is cancelled or gives no validated CRS.
        /// Otherwise the CRS is saved as recent, the projection list is refreshed, and the CRS is
        /// applied to each selected tile on a worker thread.
        /// </summary>
        async void EditProjection(object obj)
        {
            GC.Collect(); // workaround
            if (!(obj is DataGrid grid) || grid.SelectedItems.Count == 0) return;

            var projectionVM = new ProjectionViewModel(AppSavedProjections, NonEmptyProjections);
            var projectionDialog = new ProjectionDialog(projectionVM) {Owner = Window.GetWindow(grid)};
            if (projectionDialog.ShowDialog() == true)
            {
                var selectedProjection = projectionVM.ValidatedCrs;
                if (selectedProjection == null) return;
                AppSavedProjections.AddRecent(selectedProjection);
                Notify("NonEmptyProjections");
                var selectedTiles = grid.SelectedItems.OfType<MDataSource>();
                IsRefreshing = true;
                await Task.Run(() =>
                {
                    foreach (var tile in selectedTiles)
                    {
                        UpdateSourceCRS(tile, selectedProjection);
                    }
                });
                IsRefreshing = false;
            }
        }

        /// <summary>
        /// Runs synchronously on the caller's thread. For an edit it reuses the copied job and
        /// clears its mosaic before refilling it; otherwise it creates a new job. It then adds the
        /// job to the main form, or updates the form from the edited job.
        /// </summary>
        public void Apply()
        {
            IsBusy = true;
            IsRefreshing = true;

            var isEdit = Job != null;

            RefreshingText = $"{(isEdit ? "Editing" : "Creating")} mosaic...";

            // create a new job if needed.
            var job = isEdit ? Job : MEncodeJob.create();

            // create mosaic!
            if (_builder.IsRaster)
            {
                MMosaicRasterSource mosaic;

                if (isEdit)
                {
                    mosaic = (MMosaicRasterSource) job.DataSource; //set job/data src
                    mosaic.clear();
                }
                else
                {
                    mosaic = MMosaicRasterSource.create();
                }
                
                // Several CRSs also mean several resolutions, because reprojected tiles are
                // resampled.
                mosaic.MultiRes = _builder.IsMultiRes || _builder.IsMultiCRS;
                mosaic.MultiCRS = _builder.IsMultiCRS;
                mosaic.CacheSourceCRS(_builder.SingleInputCRS);
                // A target CRS is set only when the chosen output differs, by WKT, from the cached
                // source CRS; otherwise no reprojection is requested.
                if (!MCRS.IsNullOrEmpty(OutputProjection) && !OutputProjection.WktEquals(mosaic.SourceCRS))
                {
                    mosaic.TargetCRS = OutputProjection;
                }

                // create a backwards list of the collection thats good for the native vectors (in builder)
                foreach (var ds in DataSources.Reverse())
                {
                    mosaic.push(ds.copy() as MRasterSource);
                }
                
                // job stuff
                MEncodeProps sink;
                if (isEdit)
                {
                    sink = (MEncodeProps) job.DataSink;
                }
                else
                {
                    sink = MEncodeProps.create();
                }

                // For edits the existing sink is reused, so settings not touched here carry over
                // from the original job.
                sink.OutputFormat = SelectedOutputFormat;
                if (CanComposite && DoComposite)
                {
                    sink.EncodeOperation = EncodeOperationENUM.ENCODE_OP_COMPOSITE;
                    if (isEdit) sink.CompressionRatio.Method = MCompressionRatioParams.MethodType.METHOD_METRIC; // make sure edits start with a metric bpp
                }
                else
                {
                    sink.EncodeOperation = EncodeOperationENUM.ENCODE_OP_ENCODE;
                    if (isEdit && sink.CompressionRatio.Method == MCompressionRatioParams.MethodType.METHOD_METRIC) sink.CompressionRatio.Method = sink.CompressionRatio.DefaultMethod; // dont start edits with a metric bpp
                }
                job.DataSink = sink;
                job.DataSource = mosaic;
                job.OutputFileName = OutputFile;
            }
            else
            {
                // Lidar mosaic
                MMosaicLidarSource mosaic;

                if (isEdit)
                {
                    mosaic = (MMosaicLidarSource) job.DataSource; //set job/data src
                    mosaic.clear();
                }
                else
                {
                    mosaic = MMosaicLidarSource.create();
                }
                mosaic.CacheSourceCRS(_builder.SingleInputCRS);
                if (!MCRS.IsNullOrEmpty(OutputProjection) && !OutputProjection.WktEquals(mosaic.SourceCRS))
                {
                    mosaic.TargetCRS = OutputProjection;
                }

                // Lidar tiles are added in list order, unlike raster tiles, and the job's sink is
                // left as it is.
                foreach (var ds in DataSources)
                {
                    mosaic.push(ds.copy() as MLidarSource);
                }
                job.DataSource = mosaic;
                job.OutputFileName = OutputFile;
            }

            // add job to app
            if (isEdit)
            {
                _mainViewModel.MainForm.UpdateMosaicFromJob(job);
            }
            else
            {
                var errorMessage = string.Empty;
                // If the job is not added, the main form's message is shown; the busy flags below
                // are still cleared either way.
                if (_mainViewModel.MainForm.AddMosaicToJobList(job, ref errorMessage, _outFormat) != StatusENUM.GX_OK)
                {
                    MessageBox.Show(errorMessage, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            

            IsRefreshing = false;
            IsBusy = false;
        }

        /// <summary>
        /// Sorts only single raster tiles and moves them to the front in sorted order, so tiles of
        /// other kinds end up after them. AddFiles calls it on a worker thread.
        /// </summary>
        public void SortByTimeAndRes()
        {
            IsRefreshing = true;
            RefreshingText = "Sorting...";

            var backingCollection = _builder.DataSources; //assigned once here to prevent multiple threaded access errors.
            var tiles = backingCollection.OfType<MSingleRasterSource>().ToList();
            tiles.Sort(new ResolutionComparer());
            for (var i = 0; i < tiles.Count; i++)
            {
                // Moving each sorted tile into place i in turn leaves positions 0 to i-1 already
                // settled, so earlier moves are never undone.
                backingCollection.Move(backingCollection.IndexOf(tiles[i]), i);
            }
            IsRefreshing = false;
        }

        /// <summary>
        /// Orders tiles by WGS84 pixel resolution, smallest first, when the values differ by more
        /// than 10% of their sum. Closer values count as the same resolution and are ordered newest
        /// first by modified time. Example: 1.0 against 1.3 differs by 0.3 &gt; 0.23, so resolution
        /// decides.
        /// </summary>
        class ResolutionComparer : IComparer<MSingleRasterSource>
        {
            readonly double MaxRelativeError = 0.1;

            #region IComparer<MSingleRasterSource> Members

            public int Compare(MSingleRasterSource x, MSingleRasterSource y)
            {
                if (ReferenceEquals(x, y)) return 0;

                var resComparison = ((MRasterSource) x).WGS84PixelResolution
                    .CompareTo(((MRasterSource) y).WGS84PixelResolution);

                // we are going to want to do some major error analysis to ensure its actually the same resolution.
                if (Math.Abs(x.WGS84PixelResolution - y.WGS84PixelResolution) >
                    MaxRelativeError * (x.WGS84PixelResolution + y.WGS84PixelResolution))
                {
                    return resComparison;
                }

                // Arguments are reversed on purpose, giving descending order so the most recently
                // modified tile sorts first.
                var dateComparison = y.ModifiedTime.CompareTo(x.ModifiedTime);
                return dateComparison;
            }

            #endregion
        }
    }
}
