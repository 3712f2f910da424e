/*
 * Gathers the input sources for a mosaic and keeps per-value counts of their formats, CRSs,
 * resolutions, pixel data types, colour spaces and band counts, which the properties read to
 * decide whether the inputs share one CRS, can be composited as MG3 or MG4, or will be resampled.
 * Changes to the data-source collection are routed through OnCollectionChanged and updateTile to
 * countTile with an add or remove flag. Add fills the collection from an existing encode job and
 * reports progress through OnInspectingFiles. ChangeSourceCRS moves one count between CRS keys
 * when a source's CRS is edited.
 */
namespace GeoEngineCLR
{
    using TelveLix.LidarAppSupport;
    using TelveLix.RasterViewer;
    using TelveLix.WpfUtils;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.Linq;

    public partial class MosaicBuilder : IDisposable
    {
        protected bool m_useAuxXml;
        protected bool m_useWorldFile;
        /// <summary>
        /// Subscribed to OnCollectionChanged in both constructors, so inserting or removing sources
        /// here updates the counts below.
        /// </summary>
        protected readonly RangeObservableCollection<MDataSource> m_dataSources;
        protected readonly List<string> m_skippedFiles;
        protected readonly List<string> m_badFiles;
        protected int m_numRaster;
        protected int m_numLidar;
        /// <summary>
        /// Each of these dictionaries maps a value seen among the inputs to how many sources have
        /// it; the public properties hand out these same instances, so a caller's edits change the
        /// builder's counts.
        /// </summary>
        protected readonly Dictionary<FileFormat, int> m_inputFormats;
        protected readonly Dictionary<CoordinateReferenceSystem, int> m_inputCRS;
        protected readonly Dictionary<double, int> m_inputXres;
        protected readonly Dictionary<double, int> m_inputYres;
        protected readonly Dictionary<PixelDataTypeENUM, int> m_inputDataTypes;
        protected readonly Dictionary<ColorSpaceType, int> m_inputColorSpaces;
        protected readonly Dictionary<int, int> m_inputNumBands;
        /// <summary>
        /// A set, so scanning the same first path twice is recorded once.
        /// </summary>
        protected readonly HashSet<string> m_scannedFiles;
        protected TextFieldInfoDelegate m_textFieldInfoCallback;

        public event InspectingFilesCB OnInspectingFiles;

        /// <summary>
        /// Only items[0] is examined. It is either a single source or a whole List of sources
        /// packed as one entry; anything else is ignored. Each source found goes to countTile with
        /// the remove flag.
        /// </summary>
        private void updateTile(IList items, bool remove)
        {
            MDataSource item = items[0] as MDataSource;
            if (item != null)
            {
                this.countTile(item, remove);
            }
            else
            {
                List<MDataSource> list = items[0] as List<MDataSource>;
                if (list != null)
                {
                    foreach (MDataSource source in list)
                    {
                        this.countTile(source, remove);
                    }
                }
            }
        }

        /// <summary>
        /// Copies the counts as they are, then copies each source with copy(). The handler is
        /// attached only after the copies are added, so they are not counted a second time on top
        /// of the copied tallies.
        /// </summary>
        public MosaicBuilder(MosaicBuilder other)
        {
            m_useAuxXml = other.m_useAuxXml;
            m_useWorldFile = other.m_useWorldFile;
            m_dataSources = new();
            m_skippedFiles = new(other.m_skippedFiles);
            m_badFiles = new(other.m_badFiles);
            m_numRaster = other.m_numRaster;
            m_numLidar = other.m_numLidar;
            m_inputFormats = new(other.m_inputFormats);
            m_inputCRS = new(other.m_inputCRS);
            m_inputXres = new(other.m_inputXres);
            m_inputYres = new(other.m_inputYres);
            m_inputDataTypes = new(other.m_inputDataTypes);
            m_inputColorSpaces = new(other.m_inputColorSpaces);
            m_inputNumBands = new(other.m_inputNumBands);
            m_scannedFiles = new(other.m_scannedFiles);
            m_textFieldInfoCallback = other.m_textFieldInfoCallback;
            foreach (MDataSource item in other.m_dataSources)
            {
                m_dataSources.Add(item.copy());
            }
            m_dataSources.CollectionChanged += this.OnCollectionChanged;
        }

        public MosaicBuilder(bool useAuxXml, bool useWorldFile)
        {
            m_useAuxXml = useAuxXml;
            m_useWorldFile = useWorldFile;
            m_dataSources = new();
            m_skippedFiles = new();
            m_badFiles = new();
            m_numRaster = 0;
            m_numLidar = 0;
            m_inputFormats = new();
            m_inputCRS = new();
            m_inputXres = new();
            m_inputYres = new();
            m_inputDataTypes = new();
            m_inputColorSpaces = new();
            m_inputNumBands = new();
            m_scannedFiles = new();
            m_textFieldInfoCallback = null;
            m_dataSources.CollectionChanged += this.OnCollectionChanged;
        }

        /// <summary>
        /// Counters are zeroed before the collection is cleared. A Reset notification carries no
        /// OldItems, so OnCollectionChanged leaves the zeroed counts alone.
        /// </summary>
        public void Clear()
        {
            m_numLidar = 0;
            m_numRaster = 0;
            m_inputFormats.Clear();
            m_inputCRS.Clear();
            m_inputXres.Clear();
            m_inputYres.Clear();
            m_inputDataTypes.Clear();
            m_inputColorSpaces.Clear();
            m_inputNumBands.Clear();
            m_scannedFiles.Clear();
            m_dataSources.Clear();
            m_skippedFiles.Clear();
            m_badFiles.Clear();
        }

        /// <summary>
        /// Only raster or lidar mosaic sources are handled; any other job source adds nothing and
        /// raises no progress. Each source is inserted at index 0, so the added sources end up in
        /// front of existing ones and in reverse order. With three sources the callback sees (0,3),
        /// (1,3), (2,3) before each insert and then (3,3).
        /// </summary>
        public void Add(MEncodeJob job)
        {
            if ((object)job.DataSource is MMosaicRasterSource)
            {
                int raster = 0;
                MMosaicRasterSource t = (job.DataSource as MMosaicRasterSource);
                int count = t.Sources.Count;
                foreach (MRasterSource item in t.Sources)
                {
                    this.raise_OnInspectingFiles(raster++, count, false);
                    this.m_dataSources.Insert(0, item.copy());
                    this.m_scannedFiles.Add(item.FirstPath);
                }
                this.OnInspectingFiles?.Invoke(count, count, false);
            }
            else if ((object)job.DataSource is MMosaicLidarSource)
            {
                int num = 0;
                MMosaicLidarSource t = (job.DataSource as MMosaicLidarSource);
                int count = t.Sources.Count;
                foreach (MLidarSource item in t.Sources)
                {
                    this.raise_OnInspectingFiles(num++, count, false);
                    this.m_dataSources.Insert(0, item.copy());
                    this.m_scannedFiles.Add(item.FirstPath);
                }
                this.OnInspectingFiles?.Invoke(count, count, false);
            }
        }

        /// <summary>
        /// Equal values change nothing. A null CRS is counted under the key built from 0, the same
        /// key HasMissingCRSs looks up, so editing from unknown to a real CRS moves one count from
        /// that key to the new one.
        /// </summary>
        public void ChangeSourceCRS(CoordinateReferenceSystem oldValue, CoordinateReferenceSystem newValue)
        {
            if (!object.Equals(oldValue, newValue))
            {
                Module1.UpdateCrsHistogram(this.m_inputCRS, oldValue ?? new CoordinateReferenceSystem(0), -1);
                Module1.UpdateCrsHistogram(this.m_inputCRS, newValue ?? new CoordinateReferenceSystem(0), 1);
            }
        }

        /// <summary>
        /// Move is skipped because membership does not change. For a Replace both lists are set:
        /// the new items are counted first, then the old ones are removed.
        /// </summary>
        public void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (sender is ObservableCollection<MDataSource> && e.Action != NotifyCollectionChangedAction.Move)
            {
                if (e.NewItems != null)
                {
                    this.updateTile(e.NewItems, false);
                }
                if (e.OldItems != null)
                {
                    this.updateTile(e.OldItems, true);
                }
            }
        }

        protected void raise_OnInspectingFiles(int count, int total, bool isRefreshing)
        {
            this.OnInspectingFiles?.Invoke(count, total, isRefreshing);
        }

        public int NumberOfInputFiles => m_dataSources.Count;
        public int NumberOfRaster => m_numRaster;
        public int NumberOfLidar => m_numLidar;
        public Dictionary<FileFormat, int> InputFormatCounts => m_inputFormats;
        public Dictionary<CoordinateReferenceSystem, int> InputCRSCounts => m_inputCRS;
        public Dictionary<PixelDataTypeENUM, int> InputDataTypeCounts => m_inputDataTypes;
        public Dictionary<ColorSpaceType, int> InputColorSpaceCounts => m_inputColorSpaces;
        public Dictionary<int, int> InputNumBandsCounts => m_inputNumBands;

        /// <summary>
        /// The unknown key counts toward m_inputCRS.Count, hence the separate branch. Unknown alone
        /// yields an empty CRS, unknown plus one real CRS yields the real one, and three or more
        /// keys yield null. With no unknowns, zero or one key yields that key or null.
        /// </summary>
        public CoordinateReferenceSystem SingleInputCRS
        {
            get
            {
                if (this.HasMissingCRSs)
                {
                    if (m_inputCRS.Count == 1)
                    {
                        return CoordinateReferenceSystem.create(null, null);
                    }
                    if (m_inputCRS.Count == 2)
                    {
                        return m_inputCRS.Keys.FirstOrDefault(Module1.IsCrsNotNullOrEmpty);
                    }
                }
                else if (!this.IsMultiCRS)
                {
                    return m_inputCRS.Keys.FirstOrDefault(Module1.IsCrsNotNullOrEmpty);
                }
                return null;
            }
        }

        public Dictionary<double, int> XResCounts => m_inputXres;
        public Dictionary<double, int> YResCounts => m_inputYres;

        /// <summary>
        /// True only with no lidar, a single band count and a single data type, and either one
        /// colour space or exactly RGB plus MULTISPECTRAL. An empty builder has no keys and so
        /// gives false.
        /// </summary>
        public bool HasCompatiblePixelProps
        {
            get
            {
                if (m_numLidar == 0 && m_inputNumBands.Count == 1 && m_inputDataTypes.Count == 1 &&
                    (m_inputColorSpaces.Count == 1 || (m_inputColorSpaces.Count == 2 &&
                                                       m_inputColorSpaces.ContainsKey(ColorSpaceType.RGB) &&
                                                       m_inputColorSpaces.ContainsKey(ColorSpaceType.MULTISPECTRAL))))
                {
                    return true;
                }
                return false;
            }
        }

        public TextFieldInfoDelegate TextFieldInfoCallback
        {
            get => m_textFieldInfoCallback;
            set => m_textFieldInfoCallback = value;
        }

        /// <summary>
        /// When the collection is empty both IsLidar and IsRaster are true, since 0 equals 0.
        /// </summary>
        public bool IsLidar
        {
            get
            {
                int count = m_dataSources.Count;
                return (m_numLidar == count);
            }
        }

        public bool IsRaster
        {
            get
            {
                int count = m_dataSources.Count;
                return (m_numRaster == count);
            }
        }

        public bool IsMixed => (m_numRaster > 0 && m_numLidar > 0);

        /// <summary>
        /// TryGetValue leaves 0 for an absent format. With 2 MG2 and 3 MG3 out of 5 sources and one
        /// x and one y resolution this is true; any other format among them makes the sum fall
        /// short.
        /// </summary>
        public bool CanCompositeMG3
        {
            get
            {
                if (!IsMultiCRS && HasCompatiblePixelProps)
                {
                    m_inputFormats.TryGetValue(FileFormat.MG2, out int mg2Num);
                    m_inputFormats.TryGetValue(FileFormat.MG3, out int mg3Num);
                    int count = m_dataSources.Count;
                    return (mg3Num + mg2Num == count && !WillResample);
                }
                return false;
            }
        }

        /// <summary>
        /// Every source must be MG4R. Unlike CanCompositeMG3, differing resolutions do not rule
        /// this out.
        /// </summary>
        public bool CanCompositeMG4
        {
            get
            {
                if (!IsMultiCRS && HasCompatiblePixelProps)
                {
                    m_inputFormats.TryGetValue(FileFormat.MG4R, out int mg4Num);
                    int count = m_dataSources.Count;
                    return (mg4Num == count);
                }
                return false;
            }
        }

        /// <summary>
        /// The unknown-CRS key counts as one more CRS here, so one real CRS plus unknowns reads as
        /// multi-CRS.
        /// </summary>
        public bool IsMultiCRS => (m_inputCRS.Count > 1);
        public bool IsMultiRes => (m_inputXres.Count > 1 || m_inputYres.Count > 1);

        public bool HasMissingCRSs
        {
            get
            {
                // This is the key ChangeSourceCRS substitutes for null.
                CoordinateReferenceSystem unknown = new CoordinateReferenceSystem(0);
                m_inputCRS.TryGetValue(unknown, out int unknowns);
                return (unknowns > 0);
            }
        }

        /// <summary>
        /// Same test as IsMultiRes: more than one distinct x or y resolution among the inputs.
        /// </summary>
        public bool WillResample => (m_inputXres.Count > 1 || m_inputYres.Count > 1);

        public RangeObservableCollection<MDataSource> DataSources => m_dataSources;
        public List<string> SkippedFiles => m_skippedFiles;
        public List<string> BadFiles => m_badFiles;

        /// <summary>
        /// Holds no resources of its own; the override point exists for derived classes.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// INVALID is first, so a default FileFormat value is INVALID.
        /// </summary>
        public enum FileFormat
        {
            INVALID,
            BMP,
            BPF,
            CADRG,
            DOQ,
            DTED,
            ECW,
            IMG,
            JPEG,
            JPEG2000,
            LAN,
            LAS,
            LAZ,
            LIST,
            MG2,
            MG3,
            MG4R,
            MG4L,
            MOS,
            NITF,
            PCIDSK,
            PNG,
            RAST,
            RAW,
            TIFF,
            TXT,
            OTHER
        }
        /// <summary>
        /// Receives the index being inspected, the total and whether this is a refresh; Add always
        /// passes false.
        /// </summary>
        public delegate void InspectingFilesCB(int count, int total, bool isRefreshing);
        /// <summary>
        /// Given a file path, returns the text-field settings used for that lidar text file.
        /// </summary>
        public delegate ILidarTextSettings TextFieldInfoDelegate(string path);
    }
}
