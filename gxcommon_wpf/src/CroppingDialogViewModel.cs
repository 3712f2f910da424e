/*
 * View model behind a cropping dialog: it copies an encode job or raster source, lets the user
 * pick no cropping, a corner- or center-defined rectangle, or polygons from a vector file, and
 * writes the choice back as the copy's Cropping on save. Initialize must run after the constructor
 * sets the data source and lidar flag, because it reads the image extent or lidar bounds, restores
 * any existing cropping and builds the previewer. Rectangle edits are checked through the
 * ValidateEx callback against the image extent. Vector files are read on a worker thread through
 * OGR, and SelectedFeatures and each ShapeFeature.Selected flag are kept in step by a
 * collection-changed handler.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using gxcommon_wpf.Annotations;
using GeoEngineCLR;
using TelveLix.RasterViewer;
using TelveLix.Types;
using TelveLix.WpfUtils;
using OSGeo.OGR;
using OSGeo.OSR;

namespace gxcommon_wpf
{
    /// <summary>
    /// Raises PropertyChanged through Notify after every user-facing change, and raises CanApply
    /// alongside any change that can alter whether the current settings may be saved.
    /// </summary>
    public class CroppingDialogViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// The Description texts become the labels in CroppingModes, so changing one changes what
        /// the dialog shows.
        /// </summary>
        public enum CroppingMode
        {
            [Description("None")]
            None,
            [Description("Rectangle - Corner Points")]
            RectangleCornerPoint,
            [Description("Rectangle - Center Point")]
            RectangleCenterPoint,
            [Description("Vector file (shp or kml)")]
            ShapeFile
        }

        /// <summary>
        /// Thread count passed to the previewer's init call at the end of Initialize.
        /// </summary>
        private const int ViewerNumThreads = 4;

        /// <summary>
        /// Image extent in georeferenced units (or lidar x/y bounds), filled in Initialize. These
        /// are fields, not properties, because the raster path passes them as out arguments to
        /// GetGeoExtent.
        /// </summary>
        public double ImageTop;
        public double ImageRight;
        public double ImageBottom;
        public double ImageLeft;
        /// <summary>
        /// Half a pixel in x and y for rasters, used as the tolerance when checking rectangle edges
        /// against the extent; for a resolution of 0.5 it is 0.25.
        /// </summary>
        private double _xHaPixel;
        private double _yHaPixel;

        /// <summary>
        /// Built per instance, so the lidar constructor can remove the vector-file entry without
        /// touching other dialogs.
        /// </summary>
        public IDictionary<CroppingMode, string> CroppingModes { get;} =
            new Dictionary<CroppingMode, string>
            {
                {CroppingMode.None, EnumDescriptions.GetAttributeDescription(CroppingMode.None)},
                {CroppingMode.RectangleCornerPoint, EnumDescriptions.GetAttributeDescription(CroppingMode.RectangleCornerPoint)},
                {CroppingMode.RectangleCenterPoint, EnumDescriptions.GetAttributeDescription(CroppingMode.RectangleCenterPoint)},
                {CroppingMode.ShapeFile, EnumDescriptions.GetAttributeDescription(CroppingMode.ShapeFile)}
            };

        private CroppingMode _selectedCroppingMode;

        /// <summary>
        /// OGR data source and first layer of the opened vector file, set on the worker thread in
        /// SetupShapeDataAsync; the layer stays in use when the label column changes later.
        /// </summary>
        private DataSource _shapeFile;
        private bool _shapefileIsLoading;
        private Layer _shapeLayer;
        private ObservableCollection<string> _shapeFields = new ObservableCollection<string>();
        private bool _showCropRectInPixels;

        /// <summary>
        /// Polygons read from the vector file; only features whose geometry is a valid polygon or
        /// multipolygon are added.
        /// </summary>
        public RangeObservableCollection<ShapeFeature> ShapeFeatures { get; } = new RangeObservableCollection<ShapeFeature>();
        private bool _viewerIsCancelled;
        private bool _viewerIsLoading;
        private double _viewerProgressValue;
        private Point _mouseLocation;
        private Brush _lineBrush;
        private Brush _fillBrush;
        /// <summary>
        /// Mirrors the features whose Selected flag is true; see
        /// SelectedFeaturesOnCollectionChanged for how the two are kept in step.
        /// </summary>
        private ObservableCollection<ShapeFeature> _selectedFeatures;

        public CroppingDialogViewModel(MEncodeJob job)
        {
            // The dialog edits a copy of the job, so its settings are written into Job rather than
            // into the caller's object.
            Job = job.copy();
            FileName = Job.OutputFileName;
            // The check reads the caller's job, while the sources are taken from the copy.
            if (job.IsLidarJob)
            {
                RasterSource = MLidarRasterSource.create(Job.LidarSource);
                DataSource = Job.LidarSource;
                // Vector-file cropping is not offered for lidar, and IsLidar is set here because
                // Initialize reads it to choose between lidar bounds and a raster extent.
                CroppingModes.Remove(CroppingMode.ShapeFile);
                IsLidar = true;
            }
            else
            {
                RasterSource = Job.RasterSource;
                DataSource = Job.RasterSource;
            }
            Initialize();
        }

        public CroppingDialogViewModel(MRasterSource rasterSource)
        {
            // The source is copied and the same copy serves as both DataSource and RasterSource,
            // so Save changes only the copy; Job stays null on this path.
            DataSource = (MRasterSource)rasterSource.copy();
            FileName = DataSource.Name;
            RasterSource = (MRasterSource)DataSource;
            Initialize();
        }

        public MEncodeJob Job { get; }
        public MDataSource DataSource { get; }
        public MRasterSource RasterSource { get; }
        public string FileName { get; set; }
        public TelveLix.LidarSDK.Bounds LidarBounds { get; private set; }
        public LTIMultiImageStageViewerX Previewer { get; private set; }
        public CroppingOverlay CropOverlay { get; private set; }
        public GeoToPixelConverter GeoHorizontalToPixelConverter { get; private set; }
        public GeoToPixelConverter GeoVerticalToPixelConverter { get; private set; }
        public GeoToPixelConverter GeoWidthToPixelConverter { get; private set; }
        public GeoToPixelConverter GeoHeightToPixelConverter { get; private set; }
        public Brush LineBrush
        {
            get { return _lineBrush; }
            set
            {
                _lineBrush = value;                
                Notify();
            }
        }

        /// <summary>
        /// The opacity is set on the brush that is passed in, so a frozen WPF brush would throw
        /// here; pass a modifiable one.
        /// </summary>
        public Brush FillBrush
        {
            get { return _fillBrush; }
            set
            {
                _fillBrush = value;
                _fillBrush.Opacity = 0.5;
                Notify();
            }
        }

        /// <summary>
        /// Switching between pixels and geographic units changes the rectangle's Visualization and
        /// then calls AllPropertiesChanged on the rectangle parameters.
        /// </summary>
        public bool ShowCropRectInPixels
        {
            get { return _showCropRectInPixels; }
            set
            {
                if (value == _showCropRectInPixels) return;
                _showCropRectInPixels = value;
                UpdatePreferredVisualization();
                Notify();
                RectangleCroppingParams.AllPropertiesChanged();
            }
        }

        /// <summary>
        /// No equality check here, so every assignment recomputes the visualization and raises both
        /// notices. This setter reads RectangleCroppingParams, so that object must exist before the
        /// first assignment.
        /// </summary>
        public CroppingMode SelectedCroppingMode
        {
            get { return _selectedCroppingMode; }
            set
            {
                _selectedCroppingMode = value;
                UpdatePreferredVisualization();
                Notify();
                Notify("CanApply");
            }
        }

        /// <summary>
        /// Maps the mode and unit choice to one of four rectangle visualizations; for None or
        /// ShapeFile the current Visualization is left as it was.
        /// </summary>
        private void UpdatePreferredVisualization()
        {
            if (SelectedCroppingMode == CroppingMode.RectangleCenterPoint)
            {
                if (ShowCropRectInPixels)
                {
                    RectangleCroppingParams.Visualization = MRectangleCroppingParams.PreferredVisualization.centerPointPixels;
                }
                else
                {
                    RectangleCroppingParams.Visualization = MRectangleCroppingParams.PreferredVisualization.centerPoint;
                }
            }
            else if (_selectedCroppingMode == CroppingMode.RectangleCornerPoint)
            {
                if (ShowCropRectInPixels)
                {
                    RectangleCroppingParams.Visualization = MRectangleCroppingParams.PreferredVisualization.cornerPointPixels;
                }
                else
                {
                    RectangleCroppingParams.Visualization = MRectangleCroppingParams.PreferredVisualization.cornerPoint;
                }
            }
        }

        public MShapefileCroppingParams ShapefileCroppingParams { get; set; }
        public MRectangleCroppingParams RectangleCroppingParams { get; set; }
        /// <summary>
        /// Each read of a command property builds a new RelayCommand; the commands only switch the
        /// previewer's current mouse action or view.
        /// </summary>
        public ICommand CropCommand
        {
            get
            {
                return new RelayCommand(args => Previewer.Action = LTIViewerAction.CenterAndZoomRect);
            }
        }
        public ICommand PanCommand
        {
            get
            {
                return new RelayCommand(args => Previewer.Action = LTIViewerAction.Pan);
            }
        }
        public ICommand HomeCommand
        {
            get
            {
                return new RelayCommand(args => Previewer.goToHomeView());
            }
        }
        public ICommand ZoomInCommand
        {
            get
            {
                return new RelayCommand(args => Previewer.Action = LTIViewerAction.ZoomIn2);
            }
        }
        public ICommand ZoomOutCommand
        {
            get
            {
                return new RelayCommand(args => Previewer.Action = LTIViewerAction.ZoomOut2);
            }
        }

        /// <summary>
        /// Applies the dialog's choice to the copied data source: None clears the cropping, both
        /// rectangle modes store the shared rectangle parameters, and vector mode first records
        /// which features are selected.
        /// </summary>
        public ICommand SaveCommand
        {
            get
            {                
                return new RelayCommand(args =>
                {
                    switch (SelectedCroppingMode)
                    {
                        case CroppingMode.None:
                            DataSource.Cropping = null;
                            break;
                        case CroppingMode.RectangleCornerPoint:
                        case CroppingMode.RectangleCenterPoint:
                            DataSource.Cropping = RectangleCroppingParams;
                            break;
                        case CroppingMode.ShapeFile:
                            // Row ids are the OGR feature ids of the selected features, narrowed
                            // from long to int.
                            ShapefileCroppingParams.RowIds = ShapeFeatures.Where(x => x.Selected).Select(x => (int) x.Fid).ToArray();
                            DataSource.Cropping = ShapefileCroppingParams;
                            break;
                    }
                });
            }
        }

        /// <summary>
        /// Decides whether Save may be offered; an unknown mode falls through to false.
        /// </summary>
        public bool CanApply
        {
            get
            {
                switch (SelectedCroppingMode)
                {
                    case CroppingMode.None:
                        return true;
                    case CroppingMode.RectangleCornerPoint:
                    case CroppingMode.RectangleCenterPoint:
                        return !RectangleCroppingParams.HasErrors;
                    case CroppingMode.ShapeFile:                        
                        // ShapeFields is cleared while a file loads and stays empty if it can't be
                        // opened, so apply stays off until a file with fields has been read.
                        return !ShapefileCroppingParams.HasErrors && ShapeFields.Count > 0;
                }
                return false;
            }
        }

        public bool ViewerIsLoading
        {
            get { return _viewerIsLoading; }
            set
            {
                _viewerIsLoading = value;
                Notify();
            }
        }

        /// <summary>
        /// Setting this to true detaches the previewer's stage manager, and IsInterrupted reports 1
        /// from then on so a running render can stop.
        /// </summary>
        public bool ViewerIsCancelled
        {
            get { return _viewerIsCancelled; }
            set
            {
                _viewerIsCancelled = value;
                Notify();
                if (_viewerIsCancelled)
                {
                    Previewer.ImageStageManager = null;
                }
            }
        }

        public ICommand CancelPreviewCommand
        {
            get
            {
                return new RelayCommand(args =>
                {
                    // With no prompt view attached the preview is cancelled at once; otherwise the
                    // view decides.
                    ViewerIsCancelled = PromptToCancelView == null || PromptToCancelView.ShouldCancelLoading();
                });
            }
        }

        /// <summary>
        /// Percentage 0 to 100, written by the Progress callback.
        /// </summary>
        public double ViewerProgressValue
        {
            get { return _viewerProgressValue; }
            set
            {
                _viewerProgressValue = value;
                Notify();
            }
        }

        public IPreviewLoadingInterface PromptToCancelView { get; set; }

        public bool ShapeFileIsLoading
        {
            get { return _shapefileIsLoading; }
            private set
            {
                if (value != _shapefileIsLoading)
                {
                    _shapefileIsLoading = value;
                    Notify("ShapeFileIsLoading");
                }
            }
        }

        /// <summary>
        /// Choosing a new path drops earlier row selections and reloads fields and features with
        /// the default label column picked again.
        /// </summary>
        public string ShapeFilePath
        {
            get { return ShapefileCroppingParams.Path; }
            set
            {
                if (value != ShapefileCroppingParams.Path)
                {
                    ShapefileCroppingParams.Path = value;
                    ShapefileCroppingParams.RowIds = null;

                    SetupShapeFileInfo(true, null);

                    Notify();
                }
            }
        }

        /// <summary>
        /// A value of -1 is ignored and the stored column kept. On a real change every loaded
        /// feature's Value is re-read from that column of its kept OGR feature.
        /// </summary>
        public int ShapeFileFieldIndex
        {
            get { return ShapefileCroppingParams.ColumnId; }
            set
            {
                if (value != -1 && ShapefileCroppingParams.ColumnId != value)
                {
                    ShapefileCroppingParams.ColumnId = value;
                    if (_shapeLayer != null && ShapeFeatures != null)
                        foreach (var shapeFeature in ShapeFeatures)
                            shapeFeature.Value = shapeFeature.Feature.GetFieldAsString(value);
                    Notify();
                }
            }
        }

        /// <summary>
        /// Replaced as a whole after each load, so the setter raises a notice for the new
        /// collection.
        /// </summary>
        public ObservableCollection<string> ShapeFields
        {
            get { return _shapeFields; }
            private set
            {
                _shapeFields = value;
                Notify();
            }
        }

        /// <summary>
        /// This and ShapeFileMultipleOutputFile are two views of one Mode value; each setter
        /// returns early if nothing changes and raises notices for both names.
        /// </summary>
        public bool ShapeFileOneOutputFile
        {
            get { return ShapefileCroppingParams.Mode == MShapefileCroppingParams.CropMode.one_file; }
            set
            {
                if (value == (ShapefileCroppingParams.Mode == MShapefileCroppingParams.CropMode.one_file))
                {
                    return;
                }
                ShapefileCroppingParams.Mode = value
                    ? MShapefileCroppingParams.CropMode.one_file
                    : MShapefileCroppingParams.CropMode.separate_file;
                Notify();
                Notify("ShapeFileMultipleOutputFile");
            }
        }

        public bool ShapeFileMultipleOutputFile
        {
            get { return ShapefileCroppingParams.Mode == MShapefileCroppingParams.CropMode.separate_file; }
            set
            {
                if (value == (ShapefileCroppingParams.Mode == MShapefileCroppingParams.CropMode.separate_file))
                {
                    return;
                }
                ShapefileCroppingParams.Mode = value
                    ? MShapefileCroppingParams.CropMode.separate_file
                    : MShapefileCroppingParams.CropMode.one_file;
                Notify();
                Notify("ShapeFileOneOutputFile");
            }
        }

        /// <summary>
        /// Mask-to-shape and mask-to-envelope are opposite views of the single Masked flag.
        /// </summary>
        public bool ShapeFileMaskToShape
        {
            get { return ShapefileCroppingParams.Masked; }
            set
            {
                if (value == ShapefileCroppingParams.Masked)
                {
                    return;
                }
                ShapefileCroppingParams.Masked = value;
                Notify();
                Notify("ShapeFileMaskToEnvelope");
            }
        }

        public bool ShapeFileMaskToEnvelope
        {
            get { return !ShapefileCroppingParams.Masked; }
            set
            {
                // Returns when the envelope option already matches, that is when value differs
                // from Masked; otherwise Masked becomes the opposite of value.
                if (value != ShapefileCroppingParams.Masked)
                {
                    return;
                }
                ShapefileCroppingParams.Masked = !value;
                Notify();
                Notify("ShapeFileMaskToShape");
            }
        }

        public Point MouseLocation
        {
            get { return _mouseLocation; }
            set
            {
                _mouseLocation = value;
                Notify();
            }
        }

        public bool IsLidar { get; }

        /// <summary>
        /// Handles clicks on features. With toggle, clicked features already selected are removed
        /// and the rest added: selected {A,B}, clicked {B,C} gives {A,C}. Without toggle the
        /// selection becomes exactly the clicked set.
        /// </summary>
        public void FeaturesClicked(IEnumerable<ShapeFeature> clickedFeatures, bool toggle)
        {
            // The input is copied to a list once so it is enumerated only a single time.
            var features = clickedFeatures.ToList();
            if (toggle)
            {
                var deselectedFeatures = SelectedFeatures.Intersect(features).ToList();
                deselectedFeatures.ForEach(x => SelectedFeatures.Remove(x));

                var newSelectedFeatures = features.Except(deselectedFeatures).ToList();
                newSelectedFeatures.ForEach(x => SelectedFeatures.Add(x));
            }
            else
            {
                SelectedFeatures.Clear();
                features.ForEach(x => SelectedFeatures.Add(x));
            }
        }

        /// <summary>
        /// Moves the change handler from the old collection to the new one so selection flags
        /// follow only the current collection; the new value must not be null.
        /// </summary>
        public ObservableCollection<ShapeFeature> SelectedFeatures
        {
            get { return _selectedFeatures; }
            set
            {
                if (_selectedFeatures != null)
                {
                    _selectedFeatures.CollectionChanged -= SelectedFeaturesOnCollectionChanged;
                }
                _selectedFeatures = value;
                _selectedFeatures.CollectionChanged += SelectedFeaturesOnCollectionChanged;
                Notify();
            }
        }

        /// <summary>
        /// Keeps ShapeFeature.Selected in step with SelectedFeatures. A Reset carries no old items,
        /// so on Clear every loaded feature is deselected instead; added items are then marked
        /// selected and removed items deselected.
        /// </summary>
        private void SelectedFeaturesOnCollectionChanged(object o, System.Collections.Specialized.NotifyCollectionChangedEventArgs args)
        {
            if (args.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Reset)
            {
                ShapeFeatures.ToList().ForEach(x => x.Selected = false);
            }
            args.NewItems?.OfType<ShapeFeature>().ToList().ForEach(x => x.Selected = true);
            args.OldItems?.OfType<ShapeFeature>().ToList().ForEach(x => x.Selected = false);
        }

        /// <summary>
        /// Raised when something changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Annotate the parameter of your method that refers to the
        /// property name with the <see cref="InvokerParameterNameAttribute"/> attribute.
        ///
        /// Leaving <paramref name="propertyName"/> blank lets the
        /// compiler fill it in using a new language feature called
        /// 'Caller*'.
        ///
        /// If you're using .NET 4.0 and Visual Studio 2010 or higher, read
        /// http://msdn.microsoft.com/en-us/library/system.runtime.compilerservices.callermembernameattribute.aspx
        /// for information on when compiler fills in the caller member name.
        ///
        /// If you're using .NET 4.5 and Visual Studio 2012, also, also read
        /// http://msdn.microsoft.com/en-us/library/system.runtime.compilerservices.callersomethingattribute.aspx
        /// </summary>
        /// <param name="propertyName">(optional) The name of the property (aka field, aka member) that has changed.</param>
        [NotifyPropertyChangedInvocator]
        protected virtual void Notify([CallerMemberName] string propertyName = null)
        {
            // PropertyChanged is null when nobody listens, so the event is raised only if a
            // handler is attached.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Order matters here: SelectedFeatures must exist before any shape loading clears it, and
        /// both parameter objects must exist before SelectedCroppingMode is set, because its setter
        /// updates RectangleCroppingParams.
        /// </summary>
        private void Initialize()
        {
            SelectedFeatures = new ObservableCollection<ShapeFeature>();

            ShapefileCroppingParams = MShapefileCroppingParams.create();
            RectangleCroppingParams = MRectangleCroppingParams.create();
            if (IsLidar)
            {
                // For lidar the x/y bounds become the image extent and the z range seeds the
                // rectangle's ZMin/ZMax, while no pixel converters are built.
                LidarBounds = ((MLidarSource) DataSource).getPointSource().getBounds();
                ImageBottom = LidarBounds.y.min;
                ImageTop = LidarBounds.y.max;
                ImageLeft = LidarBounds.x.min;
                ImageRight = LidarBounds.x.max;
                RectangleCroppingParams.ZMin = LidarBounds.z.min;
                RectangleCroppingParams.ZMax = LidarBounds.z.max;
                _xHaPixel = 0.000001;
                _yHaPixel = 0.000001;
            }
            else
            {
                // Use withoutCropping in case the rasterSource already has been
                // cropped before
                RasterSource.OutputImagePropsWithoutCropping.GetGeoExtent(false, out ImageLeft,
                    out ImageTop, out ImageRight, out ImageBottom);
                // Resolution is taken from the props that include any cropping, while the extent
                // above ignores it.
                double xResolution = 0;
                double yResolution = 0;
                RasterSource.OutputImageProps.GetResolution(ref xResolution, ref yResolution);
                _xHaPixel = Math.Abs(xResolution/2);
                _yHaPixel = Math.Abs(yResolution/2);

            
                // The horizontal and vertical converters get the resolution as scale and the left
                // or top edge as offset; the width and height converters get only the absolute
                // resolution, with no offset.
                GeoHorizontalToPixelConverter = new GeoToPixelConverter(this)
                {
                    ScaleFactor = xResolution,
                    Offset = ImageLeft
                };
                GeoVerticalToPixelConverter = new GeoToPixelConverter(this)
                {
                    ScaleFactor = yResolution,
                    Offset = ImageTop
                };
                GeoWidthToPixelConverter = new GeoToPixelConverter(this)
                {
                    ScaleFactor = Math.Abs(xResolution)
                };
                GeoHeightToPixelConverter = new GeoToPixelConverter(this)
                {
                    ScaleFactor = Math.Abs(yResolution)
                };
            }

            // Default rectangle covers the whole image, and is kept when no rectangle cropping is
            // restored below.
            RectangleCroppingParams.Top = ImageTop;
            RectangleCroppingParams.Left = ImageLeft;
            RectangleCroppingParams.Bottom = ImageBottom;
            RectangleCroppingParams.Right = ImageRight;

            // Restores the earlier choice from the source's existing cropping: none, a rectangle
            // whose visualization tells corner or center and pixels or units, or vector-file
            // parameters whose saved row ids are reselected once the file loads.
            if (DataSource.Cropping == null)
            {
                SelectedCroppingMode = CroppingMode.None;
            }
            else if (DataSource.Cropping is MRectangleCroppingParams)
            {
                var cropping = (MRectangleCroppingParams) DataSource.Cropping;

                if (cropping.Visualization == MRectangleCroppingParams.PreferredVisualization.cornerPoint ||
                    cropping.Visualization == MRectangleCroppingParams.PreferredVisualization.cornerPointPixels)
                {
                    SelectedCroppingMode = CroppingMode.RectangleCornerPoint;
                }
                else
                {
                    SelectedCroppingMode = CroppingMode.RectangleCenterPoint;
                }
                ShowCropRectInPixels = cropping.Visualization ==
                                       MRectangleCroppingParams.PreferredVisualization.cornerPointPixels ||
                                       cropping.Visualization ==
                                       MRectangleCroppingParams.PreferredVisualization.centerPointPixels;
                // The stored cropping replaces the default parameters only after the mode and unit
                // setters ran, so the restored object keeps its own Visualization and bounds.
                RectangleCroppingParams = cropping;
            }
            else if (DataSource.Cropping is MShapefileCroppingParams)
            {
                SelectedCroppingMode = CroppingMode.ShapeFile;
                ShapefileCroppingParams = (MShapefileCroppingParams) DataSource.Cropping;
                // HashSet construction requires RowIds to be non-null for stored vector cropping.
                SetupShapeFileInfo(false, new HashSet<int>(ShapefileCroppingParams.RowIds));
            }

            // Hooked after any restore so validation is attached to whichever rectangle object is
            // final.
            RectangleCroppingParams.ValidateEx += RectangleCroppingParamsOnValidate;
            Previewer = new LTIMultiImageStageViewerX();
            // The previewer calls back into IsInterrupted and Progress while it renders.
            Previewer.setInterruptDelegate(IsInterrupted);
            Previewer.setProgressDelegate(Progress);
            Previewer.init(ViewerNumThreads, null, LTIResampleMethod.LTI_RESAMPLE_BICUBIC, true);
        }

        /// <summary>
        /// Turns a 0 to 1 fraction into a rounded percentage: 0.456 becomes 46. It always returns
        /// 0.
        /// </summary>
        private uint Progress(float value)
        {
            ViewerProgressValue = Math.Round((value)*100d);
            return 0;
        }

        private uint IsInterrupted()
        {
            if (ViewerIsCancelled)
            {
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// Does nothing without a raster source. The preview model is built on a thread pool
        /// thread, while the overlay, loading flag and completion call run after the await on the
        /// caller's context.
        /// </summary>
        public async Task LoadPreview()
        {
            if (RasterSource == null) return;
            ViewerIsLoading = true;
            await Task.Run(() =>
            {
                Previewer.ImageStageManager =
                    RasterSource.createPreviewerModel(
                        MDataSource.FlagsType.FLAGS_MASK);
                Previewer.Action = LTIViewerAction.Pan;
                Previewer.BackgroundColor = Colors.White;
                Previewer.goToHomeView();
            });
            CropOverlay = new CroppingOverlay
            {
                Viewer = Previewer,
                Model = this
            };
            ViewerIsLoading = false;
            PromptToCancelView?.PreviewComplete();
        }

        /// <summary>
        /// Flags a value that lies outside [min, max] by at least epsilon. With min 100, max 200
        /// and epsilon 0.5, 99.6 passes because 100.1 is above 100, while 99.5 fails because 100.0
        /// is not, and the message then names the range 99.5 to 200.5.
        /// </summary>
        private void SetErrorIfOutOfBounds(string name, double actualValue, double minValue, double maxValue, double epsilon)
        {
            if (actualValue + epsilon <= minValue || actualValue - epsilon >= maxValue)
            {
                RectangleCroppingParams.SetError(name, string.Format("'{0}' must be a numeric value between {1} and {2}",
                    name, minValue - epsilon, maxValue + epsilon));
            }
        }

        /// <summary>
        /// Runs when the rectangle parameters request validation; all errors are cleared first, so
        /// only problems found in this pass remain.
        /// </summary>
        private void RectangleCroppingParamsOnValidate(object sender, string name)
        {
            RectangleCroppingParams.AllPropertiesChanged();
            RectangleCroppingParams.ClearAllErrors();
            // Lidar rectangles are checked only for ordering (left before right, bottom before
            // top, ZMin before ZMax) and not against the bounds; raster rectangles are checked
            // against the extent with the half-pixel tolerance.
            if (IsLidar)
            {
                if (SelectedCroppingMode != CroppingMode.None)
                {
                    if (RectangleCroppingParams.Left >= RectangleCroppingParams.Right)
                    {
                        RectangleCroppingParams.SetError("Left", "Left must be less than right");
                        RectangleCroppingParams.SetError("Right", "Left must be less than right");
                        RectangleCroppingParams.SetError("Width", "Width must be greater than 0");
                    }
                    if (RectangleCroppingParams.Bottom >= RectangleCroppingParams.Top)
                    {
                        RectangleCroppingParams.SetError("Top", "Bottom must be less than top");
                        RectangleCroppingParams.SetError("Bottom", "Bottom must be less than top");
                        RectangleCroppingParams.SetError("Height", "Height must be greater than 0");

                    }
                    if (RectangleCroppingParams.ZMin >= RectangleCroppingParams.ZMax)
                    {
                        RectangleCroppingParams.SetError("ZMin", "Z min must be less than Z max");
                        RectangleCroppingParams.SetError("ZMax", "Z min must be less than Z max");

                    }
                }
            }
            else
            {
                if (SelectedCroppingMode == CroppingMode.RectangleCornerPoint)
                {
                    SetErrorIfOutOfBounds("Top", RectangleCroppingParams.Top, ImageBottom, ImageTop, _yHaPixel);
                    SetErrorIfOutOfBounds("Bottom", RectangleCroppingParams.Bottom, ImageBottom, ImageTop, _yHaPixel);
                    SetErrorIfOutOfBounds("Left", RectangleCroppingParams.Left, ImageLeft, ImageRight, _xHaPixel);
                    SetErrorIfOutOfBounds("Right", RectangleCroppingParams.Right, ImageLeft, ImageRight, _xHaPixel);
                }
                else if (SelectedCroppingMode == CroppingMode.RectangleCenterPoint)
                {
                    // In center mode the edges derived from width and height are reported under
                    // the Width and Height names, since those are the fields the user edits.
                    SetErrorIfOutOfBounds("CenterY", RectangleCroppingParams.CenterY, ImageBottom, ImageTop, _yHaPixel);
                    SetErrorIfOutOfBounds("Height", RectangleCroppingParams.Top, ImageBottom, ImageTop, _yHaPixel);
                    SetErrorIfOutOfBounds("Height", RectangleCroppingParams.Bottom, ImageBottom, ImageTop, _yHaPixel);
                    SetErrorIfOutOfBounds("CenterX", RectangleCroppingParams.CenterX, ImageLeft, ImageRight, _xHaPixel);
                    SetErrorIfOutOfBounds("Width", RectangleCroppingParams.Left, ImageLeft, ImageRight, _xHaPixel);
                    SetErrorIfOutOfBounds("Width", RectangleCroppingParams.Right, ImageLeft, ImageRight, _xHaPixel);
                }
            }
            // Errors may have changed, so CanApply is re-evaluated.
            Notify("CanApply");
        }

        /// <summary>
        /// Async void: callers don't wait for it. It clears the old data at once, reads the file on
        /// a worker thread, then fills the lists after the await and lowers the loading flag.
        /// </summary>
        private async void SetupShapeFileInfo(bool useDefaultField, HashSet<int> selectedRows)
        {
            ShapeFields.Clear();
            ShapeFeatures.Clear();
            SelectedFeatures.Clear();
            ShapeFileIsLoading = true;
            // Row ids in selectedRows mark which features arrive already selected; null means
            // none.
            var shapeData = await SetupShapeDataAsync(ShapefileCroppingParams.Path, useDefaultField, selectedRows);
            ShapeFields = shapeData.Fields != null ? new ObservableCollection<string>(shapeData.Fields) : new ObservableCollection<string>();
            // The worker may have picked a default column, so the index binding is refreshed after
            // the new fields are in place.
            Notify("ShapeFileFieldIndex");
            if (shapeData.Features != null)
            {
                ShapeFeatures.AddRange(shapeData.Features);
                // Adding these to SelectedFeatures makes the handler set Selected to true, which
                // they already are.
                foreach (var feature in ShapeFeatures.Where(x => x.Selected))
                {
                    SelectedFeatures.Add(feature);
                }
            }
            Notify("CanApply");           
            ShapeFileIsLoading = false;
        }

        /// <summary>
        /// Result of one file read; either list is null when the file, its first layer or the
        /// reading failed.
        /// </summary>
        public class ShapeData
        {
            public IList<string> Fields { get; set; }
            public IList<ShapeFeature> Features { get; set; }
        }

      

        /// <summary>
        /// Reads the vector file on a thread pool thread, and also writes _shapeFile, _shapeLayer
        /// and possibly ColumnId from there. Any exception ends the read quietly and returns
        /// whatever was gathered.
        /// </summary>
        public Task<ShapeData> SetupShapeDataAsync(string path, bool useDefaultField, HashSet<int> selectedRows)
        {
            return Task.Run(() =>
                {
                    List<string> shapeFields = null;
                    List<ShapeFeature> shapeFeatures = null;
                    try
                    {
                        Ogr.RegisterAll();
                        // The second argument 0 opens the file read-only; only the first layer is
                        // used.
                        _shapeFile = Ogr.Open(path, 0);
                        if (_shapeFile != null && _shapeFile.GetLayerCount() > 0)
                        {
                            _shapeLayer = _shapeFile.GetLayerByIndex(0);
                            if (_shapeLayer != null)
                            {
                                var fieldDef = _shapeLayer.GetLayerDefn();
                                var fieldCount = fieldDef.GetFieldCount();
                                shapeFields = new List<string>(fieldCount);
                                for (var i = 0; i < fieldCount; i++)
                                {
                                    shapeFields.Add(fieldDef.GetFieldDefn(i).GetName());
                                }
                                // Picks a label column: exact "Name", then exact "Title", then a
                                // suffix, then a prefix of either, all case-insensitive, else
                                // column 0. For fields ID, FULLNAME and Title the exact match
                                // gives index 2 before the suffix rule would pick FULLNAME.
                                if (useDefaultField || ShapefileCroppingParams.ColumnId < 0)
                                {
                                    var index = shapeFields.FindIndex(x => x.Equals("Name", StringComparison.InvariantCultureIgnoreCase));
                                    if (index < 0)
                                    {
                                        index = shapeFields.FindIndex(x => x.Equals("Title", StringComparison.InvariantCultureIgnoreCase));
                                    }
                                    if (index < 0)
                                    {
                                        index = shapeFields.FindIndex(x => x.EndsWith("Name", StringComparison.InvariantCultureIgnoreCase));
                                    }
                                    if (index < 0)
                                    {
                                        index = shapeFields.FindIndex(x => x.EndsWith("Title", StringComparison.InvariantCultureIgnoreCase));
                                    }
                                    if (index < 0)
                                    {
                                        index = shapeFields.FindIndex(x => x.StartsWith("Name", StringComparison.InvariantCultureIgnoreCase));
                                    }
                                    if (index < 0)
                                    {
                                        index = shapeFields.FindIndex(x => x.StartsWith("Title", StringComparison.InvariantCultureIgnoreCase));
                                    }
                                    if (index < 0)
                                    {
                                        index = 0;
                                    }
                                    ShapefileCroppingParams.ColumnId = index;
                                }
                                shapeFeatures = new List<ShapeFeature>();
                                _shapeLayer.ResetReading();
                                CoordinateTransformation transformation = null;
                                SpatialReference sourceCrs;
                                // Geometries are reprojected only when the layer has a CRS and a
                                // target WKT is found, taken from the data source's target CRS or
                                // else its source CRS; otherwise they keep the layer's
                                // coordinates.
                                if ((sourceCrs = _shapeLayer.GetSpatialRef()) != null)
                                {
                                    var targetCrsWkt = DataSource?.TargetCRS?.WKT;
                                    if (string.IsNullOrWhiteSpace(targetCrsWkt))
                                    {
                                        targetCrsWkt = DataSource?.GetSourceCRS().WKT;
                                    }
                                    if (!string.IsNullOrWhiteSpace(targetCrsWkt))
                                    {
                                        var targetCrs = new SpatialReference(targetCrsWkt);
                                        transformation = new CoordinateTransformation(sourceCrs, targetCrs);
                                    }
                                }
                                // Walks every feature from the start; a feature that throws is
                                // skipped and the walk goes on.
                                for (var shape = _shapeLayer.GetNextFeature();
                                    shape != null;
                                    shape = _shapeLayer.GetNextFeature())
                                {
                                    try
                                    {
                                        // Only polygon and multipolygon types, 2D or 25D, are
                                        // kept, and only when their geometry is valid.
                                        switch (shape.GetGeometryRef().GetGeometryType())
                                        {
                                            case wkbGeometryType.wkbPolygon:
                                            case wkbGeometryType.wkbPolygon25D:
                                            case wkbGeometryType.wkbMultiPolygon:
                                            case wkbGeometryType.wkbMultiPolygon25D:
                                                if (shape.GetGeometryRef().IsValid())
                                                {
                                                    // Transforms the geometry in place, so the kept
                                                    // Feature already holds coordinates in the target
                                                    // CRS.
                                                    if(transformation != null) shape.GetGeometryRef().Transform(transformation);
                                                    var fid = shape.GetFID();
                                                    var selected = selectedRows?.Contains((int) fid) ?? false;
                                                    // Label is read from the chosen column, which may
                                                    // have been set just above.
                                                    var value = shape.GetFieldAsString(ShapefileCroppingParams.ColumnId);
                                                    shapeFeatures.Add(new ShapeFeature
                                                    {
                                                        Fid = fid,
                                                        Selected = selected,
                                                        Value = value,
                                                        Feature = shape
                                                    });
                                                }
                                                break;
                                        }
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                    return new ShapeData
                    {
                        Fields = shapeFields,
                        Features = shapeFeatures
                    };
                });
        }

        /// <summary>
        /// One selectable polygon of the loaded file, with change notices for its selection, id and
        /// label.
        /// </summary>
        public class ShapeFeature : INotifyPropertyChanged
        {
            private bool _selected;
            private string _value;
            /// <summary>
            /// -1 until the reader assigns the OGR feature id.
            /// </summary>
            private long _fid = -1;
            /// <summary>
            /// The OGR feature is kept so its label can be re-read when the column changes.
            /// </summary>
            public Feature Feature;

            /// <summary>
            /// Raises a notice only on a real change.
            /// </summary>
            public bool Selected
            {
                get { return _selected; }
                set
                {
                    if (_selected != value)
                    {
                        _selected = value;
                        Notify();
                    }
                }
            }

            public long Fid
            {
                get { return _fid; }
                set
                {
                    if (_fid != value)
                    {
                        _fid = value;
                        Notify();
                    }
                }
            }

            public string Value
            {
                get { return _value; }
                set
                {
                    if (_value != value)
                    {
                        _value = value;
                        Notify();
                    }
                }
            }

            /// <summary>
            /// Raised when something changes.
            /// </summary>
            public event PropertyChangedEventHandler PropertyChanged;

            /// <summary>
            /// Annotate the parameter of your method that refers to the
            /// property name with the <see cref="InvokerParameterNameAttribute"/> attribute.
            ///
            /// Leaving <paramref name="propertyName"/> blank lets the
            /// compiler fill it in using a new language feature called
            /// 'Caller*'.
            ///
            /// If you're using .NET 4.0 and Visual Studio 2010 or higher, read
            /// http://msdn.microsoft.com/en-us/library/system.runtime.compilerservices.callermembernameattribute.aspx
            /// for information on when compiler fills in the caller member name.
            ///
            /// If you're using .NET 4.5 and Visual Studio 2012, also, also read
            /// http://msdn.microsoft.com/en-us/library/system.runtime.compilerservices.callersomethingattribute.aspx
            /// </summary>
            /// <param name="propertyName">(optional) The name of the property (aka field, aka member) that has changed.</param>
            [NotifyPropertyChangedInvocator]
            protected virtual void Notify([CallerMemberName] string propertyName = null)
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
