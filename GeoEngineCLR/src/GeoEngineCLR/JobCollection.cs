/*
 * Keeps a batch of encode jobs and, for each tracked job property, a tally of how many jobs hold
 * each distinct value. A caller can read one shown value for the batch and a state that says
 * whether the jobs agree: Identical, Mixed or Consistent. Most writes go through
 * PropagateToCollection, which pushes one value into every job through a setter delegate and
 * rebuilds the tally. OutputFormat and FieldMapping have their own write paths; like
 * PropagateToCollection, they raise PropertyChanged only for names whose value or state moved.
 * Init creates the tallies, and ClearItems calls it again so an emptied collection starts with
 * empty tallies. The Sync methods rebuild the grouped parameter objects from the jobs and attach
 * the validators that, like the string indexer, return an error message or null.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.IO;
using System.Diagnostics;
using System.Linq;
using Kepler;
using TelveLix.LidarSDK;
using TelveLix.LidarAppSupport;
using System.Reflection;

namespace GeoEngineCLR {
    public partial class JobCollection : ObservableCollection<MEncodeJob>, ILidarTextMultiState, ILidarEncodeMultiState, IDataErrorInfo {

        /// <summary>
        /// Handler type for PurgeDirtyAndNotify. It takes no arguments because each subscribed
        /// dictionary already holds its parent and its property name.
        /// </summary>
        public delegate void PurgeDirtyAndNotifyHandler();

        /// <summary>
        /// Each MultiStateDictionary subscribes to this event in its constructor. Raising it makes
        /// every dictionary created so far report a pending key-set change as a "Multi" notice and
        /// reset its dirty flag.
        /// </summary>
        public event PurgeDirtyAndNotifyHandler PurgeDirtyAndNotify;

        /// <summary>
        /// Tally for one job property: each key is a distinct value seen among the jobs, and its
        /// count is how many jobs hold it. The parent collection supplies the job count that the
        /// states are measured against, and an optional setter lets one value be written back into
        /// all jobs.
        /// </summary>
        [DefaultMember("Item")]
        public class MultiStateDictionary<PropType> : Dictionary<PropType, UInt32> {
            /// <summary>
            /// Consistent when nothing is recorded, or when the counts do not add up to the
            /// number of jobs (some job gave no value); Identical when every job shares one key;
            /// Mixed otherwise. With 3 jobs, {A:3} gives Identical, {A:2, B:1} gives Mixed and
            /// {A:2} gives Consistent.
            /// </summary>
            public MultiState UniqueCommonValue { get { return Count == 0 || (int)Values.Sum(i => i) != m_parent.Items.Count ? MultiState.Consistent : Count == 1 ? MultiState.Identical : MultiState.Mixed; } }
            /// <summary>
            /// Same as UniqueCommonValue, except that disagreement is reported as Consistent
            /// rather than Mixed, for settings where the jobs must share one value.
            /// </summary>
            public MultiState RequiredCommonValue { get { var value = this.UniqueCommonValue; return (value == MultiState.Mixed) ? MultiState.Consistent : value; } }
            /// <summary>
            /// Identical only when the collection holds one job and exactly one value was recorded for
            /// it.
            /// </summary>
            public MultiState UniqueSingleValue { get { return (m_parent.Items.Count == 1 && (int)Values.Sum(i => i) == 1) ? MultiState.Identical : MultiState.Consistent; } }
            /// <summary>
            /// Value shown for the whole batch. On an empty tally it is default(PropType), that is
            /// null, 0 or false. With several keys it is whichever key the dictionary enumerates
            /// first, so it is the shared value only when the state is Identical.
            /// </summary>
            public PropType FirstValue { get { return Keys.FirstOrDefault(); } }

            /// <summary>
            /// Set when PushValue or PopValue adds or removes a key; cleared by
            /// OnPurgeDirtyAndNotify.
            /// </summary>
            protected Boolean m_dirty;
            /// <summary>
            /// Collection whose Items count the states are checked against, and on whose behalf
            /// PropertyChanged is raised.
            /// </summary>
            protected JobCollection m_parent;
            /// <summary>
            /// Writes a value into one job and returns true when the job took it;
            /// PropagateToCollection counts the true results. It is null for properties that are
            /// only tallied, so no job is written for them.
            /// </summary>
            protected Func<MEncodeJob, PropType, Boolean> m_setter;
            /// <summary>
            /// Base of the notification names: a value change is raised under the name itself, and
            /// a state change under "Multi" plus the name.
            /// </summary>
            protected String m_propName;

            /// <summary>
            /// Raises the "Multi" notice only if the set of distinct keys changed since the last
            /// purge. Count changes on an existing key do not set m_dirty, because they cannot
            /// change Mixed into Identical or back on their own.
            /// </summary>
            protected void OnPurgeDirtyAndNotify() {
                // Notices are deferred, so several pushes and pops between two purges produce at
                // most one notice per dictionary.
                if (m_dirty) {
                    m_parent.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Multi" + m_propName));
                }
                m_dirty = false;
            }

            /// <summary>
            /// size is only the initial capacity of the dictionary; it does not limit how many keys
            /// may be added.
            /// </summary>
            public MultiStateDictionary(JobCollection parent, String propName, Int32 size, Func<MEncodeJob, PropType, Boolean> setter)
                : base(size) {
                m_dirty = false;
                m_parent = parent;
                m_setter = setter;
                m_propName = propName;
                // From here on the parent's event holds a reference to this dictionary through the
                // handler.
                parent.PurgeDirtyAndNotify += new PurgeDirtyAndNotifyHandler(OnPurgeDirtyAndNotify);
            }

            public void PushValue(PropType value) {
                // Example: pushing 512 twice and 1024 once gives {512:2, 1024:1}. Only the first
                // push of each value marks the key set dirty.
                if (this.ContainsKey(value)) {
                    this[value] += 1;
                }
                else {
                    this[value] = 1;
                    m_dirty = true;
                }
            }
            /// <summary>
            /// Popping a value that was never pushed does nothing. Removing the last count of a key
            /// drops the key and marks the set dirty. For example, {A:1, B:2} popped with A becomes
            /// {B:2}, which can turn Mixed into Identical.
            /// </summary>
            public void PopValue(PropType value) {
                UInt32 myEntry = 0;
                if (this.TryGetValue(value, out myEntry)) {
                    if (myEntry > 1) {
                        this[value] = myEntry - 1;
                    }
                    else {
                        m_dirty = true;
                        this.Remove(value);
                    }
                }
            }
            /// <summary>
            /// Writes value to every job through m_setter and rebuilds the dictionary as a single
            /// key. The stored count is the number of jobs whose setter returned true, so if some
            /// jobs reject the value, the sum no longer matches the job count and the state becomes
            /// Consistent. value becomes a Dictionary key, so a null value throws.
            /// </summary>
            public void PropagateToCollection(PropType value) {
                // Captured before any write so the new value can be compared with what the batch
                // showed.
                var previousValue = this.FirstValue;
                UInt32 undefinedCount = 0;
                var blCountSingleton = (Count == 1);
                // No value change is reported when the tally was empty and PropType is a reference
                // type, because previousValue is then null. For value types previousValue is the
                // default, so writing false into an empty Boolean tally counts as no change.
                var blValueChange = previousValue != null && !previousValue.Equals(value);
                // Shortcut taken when the tally held exactly one key equal to value: nothing is
                // written and no notice is raised. Example: {512:3} set to 512 returns here, while
                // set to 1024 goes on and writes into each job.
                if (blCountSingleton && !blValueChange) return;
                // Without a setter no job is written and the stored count is 0. Unless the
                // collection is empty, the sum then misses the job count and the state reads
                // Consistent.
                if (m_setter != null) {
                    foreach (MEncodeJob job in m_parent.Items) {
                        // Worked count with 4 jobs where one setter call returns false: the tally
                        // becomes {value:3}, and 3 does not equal 4.
                        if (m_setter(job, value)) ++undefinedCount;
                    }
                }
                // The old keys are dropped without going through PopValue, so m_dirty is left as
                // it was; the notices below are raised directly instead.
                this.Clear();
                this[value] = undefinedCount;
                // The state notice is skipped only when there was one key before. Starting from an
                // empty or Mixed tally, the state may now have moved to Identical.
                if (!blCountSingleton) {
                    m_parent.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Multi" + m_propName));
                }
                // The value notice follows only a change of the shown value, as judged before the
                // jobs were written.
                if (blValueChange) {
                    m_parent.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(m_propName));
                }
            }
        }

        protected Boolean m_StoreReference;
        /// <summary>
        /// Grouped parameter objects built from the jobs by the Sync methods; each is null until
        /// its Sync method has run.
        /// </summary>
        protected MultiExpressServerParams m_ExpressServerParams;
        protected MultiCompressionRatioParams m_CompressionRatioParams;
        protected MultiScalingParams m_ScalingParams;
        protected MultiTilingParams m_TilingParams;

        /// <summary>
        /// One tally per tracked job property, created by Init. Each tally backs a pair of
        /// convenience properties below: the value getter reads FirstValue and the Multi getter
        /// reads UniqueCommonValue or RequiredCommonValue.
        /// </summary>
        protected MultiStateDictionary<OutputFormatENUM> m_DictMultiOutputFormat;
        protected MultiStateDictionary<String> m_DictMultiOutputFileName;
        protected MultiStateDictionary<String> m_DictMultiOutputFileDir;
        protected MultiStateDictionary<String> m_DictMultiGeoUnits;
        protected MultiStateDictionary<Boolean> m_DictMultiEachPolygonSeparate;

        /// <summary>
        /// Tallies filled from text point sources by AddTxtLidarSource and HandleFieldInfo, and
        /// rebuilt by the FieldMapping setter.
        /// </summary>
        protected MultiStateDictionary<String> m_DictMultiFieldMapping;
        protected MultiStateDictionary<Boolean> m_DictMultiHasPointFields;
        protected MultiStateDictionary<Boolean> m_DictMultiHasDuplicateFields;
        protected MultiStateDictionary<UInt32> m_DictMultiNumHeaderLines;
        protected MultiStateDictionary<Double> m_DictMultiScaleX;
        protected MultiStateDictionary<Double> m_DictMultiScaleY;
        protected MultiStateDictionary<Double> m_DictMultiScaleZ;
        protected MultiStateDictionary<Boolean> m_DictMultiForceFullInitialization;
        protected MultiStateDictionary<String> m_DictMultiPreviewFile;
        protected MultiStateDictionary<Boolean> m_DictMultiLidarText;
        protected MultiStateDictionary<UInt32> m_DictMultiFieldCount;

        /// <summary>
        /// These tallies get setter delegates in Init, so writes through BlockSize,
        /// RemoveCustomVLRs and SplitGPSTime reach each job.
        /// </summary>
        protected MultiStateDictionary<UInt32> m_DictMultiBlockSize;
        protected MultiStateDictionary<Boolean> m_DictMultiRemoveCustomVLRs;
        protected MultiStateDictionary<Boolean> m_DictMultiSplitGPSTime;

        /// <summary>
        /// Source, extent and header tallies. Init gives them no setter, so their protected setters
        /// replace the tally without writing into any job.
        /// </summary>
        protected MultiStateDictionary<String> m_DictMultiInputFilePath;
        protected MultiStateDictionary<MDataSource.FileFormat> m_DictMultiInputFileType;
        protected MultiStateDictionary<Int64> m_DictMultiInputFileSize;
        protected MultiStateDictionary<Int64> m_DictMultiNominalFileSize;
        protected MultiStateDictionary<CoordinateReferenceSystem> m_DictMultiSourceCRS;
        protected MultiStateDictionary<CoordinateReferenceSystem> m_DictMultiTargetCRS;
        protected MultiStateDictionary<Double> m_DictMultiXmin;
        protected MultiStateDictionary<Double> m_DictMultiXmax;
        protected MultiStateDictionary<Double> m_DictMultiYmin;
        protected MultiStateDictionary<Double> m_DictMultiYmax;
        protected MultiStateDictionary<Double> m_DictMultiZmin;
        protected MultiStateDictionary<Double> m_DictMultiZmax;
        protected MultiStateDictionary<UInt64> m_DictMultiNumPoints;

        protected MultiStateDictionary<EncodeOperationENUM> m_DictMultiEncodeOperation;
        protected MultiStateDictionary<PixelDataTypeENUM> m_DictMultiPixelDataType;
        protected MultiStateDictionary<ColorSpaceENUM> m_DictMultiPixelColorSpace;
        protected MultiStateDictionary<Boolean> m_DictMultiIsCMYK16;
        protected MultiStateDictionary<Boolean> m_DictMultiIsColorComposite;
        protected MultiStateDictionary<Boolean> m_DictMultiIsOptimizeJob;
        
        // header info used in multifile encoding
        protected MultiStateDictionary<UInt32> m_DictMultiWidth;
        protected MultiStateDictionary<UInt32> m_DictMultiHeight;
        protected MultiStateDictionary<String> m_DictMultiFileFormatString;
        protected MultiStateDictionary<UInt16> m_DictMultiNumBands;
        protected MultiStateDictionary<Boolean> m_DictMultiIsColorTransform;
        protected MultiStateDictionary<Double> m_DictMultiTop;
        protected MultiStateDictionary<Double> m_DictMultiLeft;
        protected MultiStateDictionary<Double> m_DictMultiBottom;
        protected MultiStateDictionary<Double> m_DictMultiRight;
        protected MultiStateDictionary<Double> m_DictMultiXres;
        protected MultiStateDictionary<Double> m_DictMultiYres;
        
        /// <summary>
        /// The setter replaces the object and raises PropertyChanged every time, even when the same
        /// reference is assigned again; the other parameter properties behave the same way.
        /// </summary>
        public virtual MultiExpressServerParams ExpressServerParams {
            get {
                return m_ExpressServerParams;
            }
            set {
                m_ExpressServerParams = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ExpressServerParams"));
            }
        }

        public virtual MultiCompressionRatioParams CompressionRatioParams {
            get {
                return m_CompressionRatioParams;
            }
            set {
                m_CompressionRatioParams = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("CompressionRatioParams"));
            }
        }

        public virtual MultiScalingParams ScalingParams {
            get {
                return m_ScalingParams;
            }
            set {
                m_ScalingParams = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ScalingParams"));
            }
        }

        public virtual MultiTilingParams TilingParams {
            get {
                return m_TilingParams;
            }
            set {
                m_TilingParams = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("TilingParams"));
            }
        }

        /// <summary>
        /// Set true by the OutputFormat setter when the output format changes to or from
        /// OutputFormat_MG4R, and reset to false by Init. The U1 attributes marshal the bool as a
        /// single byte.
        /// </summary>
        public virtual bool IsPreviewerStale {
            [return: MarshalAs(UnmanagedType.U1)]
            get;
            [param: MarshalAs(UnmanagedType.U1)]
            set;
        }

        /// <summary>
        /// A single, optional MDataSource for the collection. This is
        /// required to support some features of the EncodeControl/EncodeCommandline classes.
        /// </summary>
        public MDataSource SingleSelectedDataSource { get; private set; }

        /// <summary>
        /// Creates an empty tally for every tracked property and resets the preview flag and the
        /// compression and express-server parameter objects. size is the job count and serves only
        /// as initial capacity; Boolean tallies use 2 because they can never hold more than two
        /// keys. Scaling and tiling parameters are left as they are.
        /// </summary>
        protected void Init(int size) {
            IsPreviewerStale = false;
            // Assigned through the properties rather than the fields, so PropertyChanged is raised
            // for each reset.
            CompressionRatioParams = null;
            ExpressServerParams = null;

            // LidarText only ever has true pushed in this file (by AddTxtLidarSource). A mixed
            // batch therefore shows as Consistent, not Mixed, because non-TXT jobs add no
            // count.
            m_DictMultiLidarText = new MultiStateDictionary<Boolean>(this, "LidarText", 2, null);

            // A null setter means the tally can only count, and PropagateToCollection then writes
            // nothing into the jobs. Tallies given a Module1 setter can push one value into every
            // job.
            m_DictMultiFieldMapping = new MultiStateDictionary<String>(this, "FieldMapping", size, null);
            // Has no value property of its own: FieldMapping reads its keys for the widest layout,
            // and MultiFieldCount reads its state for agreement.
            m_DictMultiFieldCount = new MultiStateDictionary<UInt32>(this, null, size, null);

            m_DictMultiHasPointFields = new MultiStateDictionary<Boolean>(this, "HasPointFields", 2, null);
            m_DictMultiHasDuplicateFields = new MultiStateDictionary<Boolean>(this, "HasDuplicateFields", 2, null);

            m_DictMultiNumHeaderLines = new MultiStateDictionary<UInt32>(this, "NumHeaderLines", size, Module1.SetNumHeaderLines);
           
            m_DictMultiScaleX = new MultiStateDictionary<Double>(this, "ScaleX", size, Module1.SetScaleX);
            m_DictMultiScaleY = new MultiStateDictionary<Double>(this, "ScaleY", size, Module1.SetScaleY);
            m_DictMultiScaleZ = new MultiStateDictionary<Double>(this, "ScaleZ", size, Module1.SetScaleZ);

            m_DictMultiPreviewFile = new MultiStateDictionary<String>(this, "PreviewFile", size, null);
            m_DictMultiForceFullInitialization = new MultiStateDictionary<Boolean>(this, "ForceFullInitialization", 2, Module1.SetForceFullInit);

            m_DictMultiBlockSize = new MultiStateDictionary<UInt32>(this, "BlockSize", size, Module1.SetBlockSize);
            m_DictMultiRemoveCustomVLRs = new MultiStateDictionary<Boolean>(this, "RemoveCustomVLRs", 2, Module1.SetRemoveCustomVLRs);
            m_DictMultiSplitGPSTime = new MultiStateDictionary<Boolean>(this, "SplitGPSTime", 2, Module1.SetSplitGPSTime);

            m_DictMultiInputFilePath = new MultiStateDictionary<String>(this, "InputFilePath", size, null);
            m_DictMultiInputFileType = new MultiStateDictionary<MDataSource.FileFormat>(this, "InputFileType", 25, null);
            m_DictMultiInputFileSize = new MultiStateDictionary<Int64>(this, "InputFileSize", size, null);
            m_DictMultiNominalFileSize = new MultiStateDictionary<Int64>(this, "NominalFileSize", size, null);
            m_DictMultiOutputFileName = new MultiStateDictionary<String>(this, "OutputFileName", size, Module1.SetOutputFileName);
            m_DictMultiOutputFileDir = new MultiStateDictionary<String>(this, "OutputFileDir", size, Module1.SetOutputFileDir);
            m_DictMultiOutputFormat = new MultiStateDictionary<OutputFormatENUM>(this, "OutputFormat", 13,null); // set these init divisions to the total output formats supported
            m_DictMultiEachPolygonSeparate = new MultiStateDictionary<Boolean>(this, "EachPolygonSeparate", 2, Module1.SetEachPolygonSeparate);
            m_DictMultiGeoUnits = new MultiStateDictionary<String>(this, "GeoUnits", size, Module1.SetGeoUnits);
            m_DictMultiXmin = new MultiStateDictionary<Double>(this, "Xmin", size, null);
            m_DictMultiXmax = new MultiStateDictionary<Double>(this, "Xmax", size, null);
            m_DictMultiYmin = new MultiStateDictionary<Double>(this, "Ymin", size, null);
            m_DictMultiYmax = new MultiStateDictionary<Double>(this, "Ymax", size, null);
            m_DictMultiZmin = new MultiStateDictionary<Double>(this, "Zmin", size, null);
            m_DictMultiZmax = new MultiStateDictionary<Double>(this, "Zmax", size, null);
            m_DictMultiNumPoints = new MultiStateDictionary<UInt64>(this, "NumPoints", size, null);
            m_DictMultiSourceCRS = new MultiStateDictionary<CoordinateReferenceSystem>(this, "SourceCRS", size, null);
            m_DictMultiTargetCRS = new MultiStateDictionary<CoordinateReferenceSystem>(this, "TargetCRS", size, null);

            m_DictMultiEncodeOperation = new MultiStateDictionary<EncodeOperationENUM>(this, "EncodeOperation", size, null);
            m_DictMultiPixelDataType = new MultiStateDictionary<PixelDataTypeENUM>(this, "PixelDataType", size, null);
            m_DictMultiPixelColorSpace = new MultiStateDictionary<ColorSpaceENUM>(this, "PixelColorSpace", size, null);
            m_DictMultiIsCMYK16 = new MultiStateDictionary<Boolean>(this, "IsCMYK16", size, null);
            m_DictMultiIsColorComposite = new MultiStateDictionary<Boolean>(this, "IsColorComposite", 2, null);
            m_DictMultiIsOptimizeJob = new MultiStateDictionary<Boolean>(this, "IsOptimizeJob", 2, null);
            m_DictMultiWidth = new MultiStateDictionary<UInt32>(this, "Width", size, null);
            m_DictMultiHeight = new MultiStateDictionary<UInt32>(this, "Height", size, null);
            m_DictMultiFileFormatString = new MultiStateDictionary<String>(this, "FileFormatString", size, null);
            m_DictMultiNumBands = new MultiStateDictionary<UInt16>(this, "NumBands", size, null);
            m_DictMultiIsColorTransform = new MultiStateDictionary<Boolean>(this, "IsColorTransform", 2, null);
            m_DictMultiTop = new MultiStateDictionary<Double>(this, "Top", size, null);
            m_DictMultiLeft = new MultiStateDictionary<Double>(this, "Left", size, null);
            m_DictMultiBottom = new MultiStateDictionary<Double>(this, "Bottom", size, null);
            m_DictMultiRight = new MultiStateDictionary<Double>(this, "Right", size, null);
            m_DictMultiXres = new MultiStateDictionary<Double>(this, "Xres", size, null);
            m_DictMultiYres = new MultiStateDictionary<Double>(this, "Yres", size, null);
        }

        /// <summary>
        /// jobs is enumerated twice, once by Count and once by AddRange, so it must yield the same
        /// jobs each time. The parameter fields are set directly, without notices, before Init
        /// resets two of them again through their properties.
        /// </summary>
        public JobCollection(IEnumerable<MEncodeJob> jobs, [MarshalAs(UnmanagedType.U1)] Boolean bStoreReference, MDataSource singleSource) {
            m_StoreReference = bStoreReference;
            m_ExpressServerParams = null;
            m_CompressionRatioParams = null;
            m_ScalingParams = null;
            m_TilingParams = null;

            // Init creates the tallies, sized to the job count, before the jobs are added.
            Init(jobs.Count());
            AddRange(jobs);
            SingleSelectedDataSource = singleSource;
        }

        /// <summary>
        /// Builds a fresh grouped object from the current jobs and assigns it through the property
        /// so listeners are told. Unlike the other Sync methods, it attaches no validator.
        /// </summary>
        public void SyncExpressServerParams() {
            var newParams = new MultiExpressServerParams();
            newParams.Setup(this.Items);

            ExpressServerParams = newParams;
        }

        /// <summary>
        /// The validator is attached before assignment, so the object that listeners receive can
        /// already report errors.
        /// </summary>
        public void SyncCompressionRatioParams() {
            var newParams = new MultiCompressionRatioParams();
            newParams.Setup(this.Items);
            newParams.Validate += ValidateCompressionRatioParams;

            CompressionRatioParams = newParams;
        }

        /// <summary>
        /// Each job first aligns its own scaling with fix; the grouped object is then built from
        /// the aligned jobs, so it reflects their updated values.
        /// </summary>
        public void SyncScalingParams(MEncodeJob.FixedScalingValue fix) {
            foreach (var job in this.Items) {
                job.SynchronizeScalingParams(fix);
            }

            var newParams = new MultiScalingParams(this.Items);
            newParams.Validate += ValidateScalingParams;

            ScalingParams = newParams;
        }

        /// <summary>
        /// Same order as SyncScalingParams: jobs align their tiling before the grouped object is
        /// built. ValidateTilingParams also reads ScalingParams, so the pixel and geo tile checks
        /// need SyncScalingParams to have run first.
        /// </summary>
        public void SyncTilingParams() {
            foreach (var job in this.Items) {
                job.SynchronizeTilingParams();
            }
            
            var newParams = new MultiTilingParams(this.Items);
            newParams.Validate += ValidateTilingParams;

            TilingParams = newParams;
        }

        /// <summary>
        /// Records one text point layout. The layout is stored as its XML serialization so that
        /// equal layouts from different jobs fall under one key; FieldMapping deserializes these
        /// keys again.
        /// </summary>
        protected void HandleFieldInfo(PointInfo info) {
            m_DictMultiFieldMapping.PushValue(Utils.XmlSerialize(info));
            m_DictMultiFieldCount.PushValue(info.getNumChannels());

            // Scale values are recorded only for layouts with valid X, Y and Z. Jobs without them
            // add no scale count, which makes ScaleX/Y/Z read Consistent in a mixed batch.
            m_DictMultiHasPointFields.PushValue(info.hasValidXYZ());
            if (info.hasValidXYZ()) {
                // The quantization of the X, Y and Z channels is the scale recorded for each axis.
                m_DictMultiScaleX.PushValue(info.getChannel("X").getQuantization());
                m_DictMultiScaleY.PushValue(info.getChannel("Y").getQuantization());
                m_DictMultiScaleZ.PushValue(info.getChannel("Z").getQuantization());
            }

            // Pushed once for every layout, like HasPointFields, so both tallies hold one entry
            // per recorded layout.
            m_DictMultiHasDuplicateFields.PushValue(Module1.HasDuplicateChannelNames(info));
        }

        /// <summary>
        /// Tallies one source if it is a text point source and returns true. Any other source
        /// returns false and adds nothing to any tally.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        protected bool AddTxtLidarSource(MLidarSource source) {
            var txtSource = source as MTXTLidarSource;
            if (txtSource != null) {
                // Each text source adds one entry to every text-related tally, so calling this
                // twice for the same job counts that job twice.
                m_DictMultiLidarText.PushValue(true);

                m_DictMultiPreviewFile.PushValue(txtSource.Path);
                HandleFieldInfo(txtSource.FieldInfo);
                // HeaderOffset is cast to uint, and the tally stores the unsigned value.
                m_DictMultiNumHeaderLines.PushValue((uint)txtSource.HeaderOffset);
                m_DictMultiForceFullInitialization.PushValue(txtSource.ForceFullInit);
                
                return true;
            }

            return false;
        }

        #region ObservableCollection Overrides
        /// <summary>
        /// The job count is read before clearing so Init can size the new tallies as before. Init
        /// replaces the tallies with new empty ones rather than emptying the old ones, and resets
        /// the preview flag and two parameter objects.
        /// </summary>
        protected override void ClearItems() {
            int size = this.Count;
            base.ClearItems();
            Init(size);
        }
        #endregion

        #region Convenience Properties
        /// <summary>
        /// Reads the first recorded format. In a Mixed batch this is just one of the formats
        /// present.
        /// </summary>
        public virtual OutputFormatENUM OutputFormat {
            get {
                return m_DictMultiOutputFormat.FirstValue;
            }
            set {
                // Snapshot of the state before anything is written; every notice below is decided
                // by comparing with it.
                var prevMultiState = this.MultiOutputFormat;
                // A write counts as a change when the value differs or when the jobs disagreed.
                // Example: formats {A:2, B:1} with A shown; setting A still counts as a change
                // because the state was Mixed.
                var blChange = (value != this.OutputFormat || prevMultiState == MultiState.Mixed);
                var isJ2KOutput = value == OutputFormatENUM.OutputFormat_MG4R;
                var wasJ2KOutput = this.OutputFormat == OutputFormatENUM.OutputFormat_MG4R;
                // If now writing J2K or switching from writing J2K, set previewer to stale
                if (blChange && (isJ2KOutput || wasJ2KOutput)) {
                    this.IsPreviewerStale = true;
                }
                // Handle Multi batch output format annoyance
                if (blChange || prevMultiState != MultiState.Identical) {
                    // Unlike PropagateToCollection, this path also runs when the value is
                    // unchanged but the state is Consistent, so jobs that lacked the format get it
                    // written.
                    m_DictMultiOutputFormat.Clear();
                    // Output file names are cleared but not recounted here, so OutputFileName
                    // reads null and Consistent until names are pushed again.
                    m_DictMultiOutputFileName.Clear();
                    UInt32 undefinedCount = 0;
                    // The count is the number of jobs that accepted the format. Jobs that refuse
                    // it leave the state Consistent.
                    foreach (var job in Items) if (Module1.SetOutputFormat(job, value)) ++undefinedCount;
                    // Example with 3 jobs: if all accept, the tally is {A:3} and reads Identical;
                    // if one refuses, it is {A:2}.
                    m_DictMultiOutputFormat[value] = undefinedCount;
                    // The compression parameters are rebuilt from the jobs after their formats
                    // were written, replacing the previous object together with its validator.
                    SyncCompressionRatioParams();
                    // MultiOutputFileName is raised together with MultiOutputFormat because its
                    // tally was emptied at the same time; likewise OutputFileName follows
                    // OutputFormat below.
                    if (prevMultiState != MultiOutputFormat) {
                        OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("MultiOutputFormat"));
                        OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("MultiOutputFileName"));
                    }
                    if (blChange) {
                        OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("OutputFormat"));
                        OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("OutputFileName"));
                    }
                }
            }
        }
        /// <summary>
        /// Because the count is of accepting jobs, a format that some jobs refused reads Consistent
        /// here, not Identical.
        /// </summary>
        public virtual MultiState MultiOutputFormat {
            get {
                return m_DictMultiOutputFormat.UniqueCommonValue;
            }
        }
        public virtual String OutputFileName {
            get {
                return m_DictMultiOutputFileName.FirstValue;
            }
            // Writing sends the name into every job through the tally's setter; the notices come
            // from PropagateToCollection, not from this property.
            set {
                m_DictMultiOutputFileName.PropagateToCollection(value);
            }
        }
        public virtual MultiState MultiOutputFileName {
            get {
                return m_DictMultiOutputFileName.UniqueCommonValue;
            }
        }
        public virtual String OutputFileDir {
            get {
                return m_DictMultiOutputFileDir.FirstValue;
            }
            set {
                m_DictMultiOutputFileDir.PropagateToCollection(value);
            }
        }
        public virtual MultiState MultiOutputFileDir {
            get {
                return m_DictMultiOutputFileDir.UniqueCommonValue;
            }
        }
        public virtual String GeoUnits {
            get {
                return m_DictMultiGeoUnits.FirstValue;
            }
            set {
                m_DictMultiGeoUnits.PropagateToCollection(value);
            }
        }
        public virtual MultiState MultiGeoUnits {
            get {
                return m_DictMultiGeoUnits.UniqueCommonValue;
            }
        }
        public virtual Boolean EachPolygonSeparate {
            [return: MarshalAs(UnmanagedType.U1)]
            get {
                return m_DictMultiEachPolygonSeparate.FirstValue;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set {
                m_DictMultiEachPolygonSeparate.PropagateToCollection(value);
            }
        }
        public virtual MultiState MultiEachPolygonSeparate {
            get {
                return m_DictMultiEachPolygonSeparate.UniqueCommonValue;
            }
        }
        public virtual PointInfo FieldMapping {
            get {
                // An empty collection has no mapping.
                if (Items.Count <= 0) return null;

                // target a max-sized, all-"@Indeterminate" mapping
                ChannelInfo arbChannel, refChannel;
                UInt32 channelCount;
                // Max throws on an empty key set, so without a recorded TXT layout there is no mapping.
                if (m_DictMultiFieldCount.Count == 0) return null;
                // The master mapping is sized to the widest layout so that no recorded channel
                // falls outside it.
                UInt32 maxChannels = m_DictMultiFieldCount.Keys.Max();
                PointInfo MasterPointInfo = new PointInfo();
                MasterPointInfo.init(maxChannels);
                PointInfo thisPointInfo;

                ChannelInfo indeterminateCI = new ChannelInfo();
                indeterminateCI.init("@Indeterminate", DataType.TC_Indeterminate, 0, 0);

                // calculate the uniform mapping (if possible)
                foreach (String s in m_DictMultiFieldMapping.Keys) {
                    thisPointInfo = Utils.XmlDeSerialize<PointInfo>(s);

                    for (channelCount = 0; channelCount < maxChannels; channelCount++) {
                        refChannel = MasterPointInfo.getChannel(channelCount);

                        // clone this channelInfo
                        if (channelCount >= thisPointInfo.getNumChannels()) arbChannel = null;
                        else arbChannel = thisPointInfo.getChannel(channelCount);

                        // first one, just copy the ref
                        if (refChannel.getName() == null) refChannel.init(arbChannel);
                        else if(arbChannel == null || String.IsNullOrEmpty(arbChannel.getName()) || !refChannel.getName().Equals(arbChannel.getName()) || refChannel.getDataType() != arbChannel.getDataType() || refChannel.getBits() != arbChannel.getBits() || refChannel.getQuantization() != arbChannel.getQuantization()) {
                            // A master channel whose name is still null is treated as unfilled and
                            // takes the first layout's channel. After that, a missing channel, an
                            // empty name or any difference in name, data type, bits or
                            // quantization marks it "@Indeterminate". A later layout with a real
                            // name then differs again, so the channel stays indeterminate.
                            refChannel.init(indeterminateCI);
                        }
                    }
                }

                // return master mapping
                return MasterPointInfo;
            }
            set {
                // Preconditions: a non-null mapping, at least one recorded text layout, and all
                // jobs recorded with one channel count equal to value's. If any of these fails, an
                // exception is thrown before any tally or job is touched.
                if (value == null) throw new ArgumentNullException("FieldMapping can not be set to null");
                if (FieldMapping == null) throw new InvalidOperationException("FieldMapping can not be set since there are no TXT jobs in the collection.");

                // Modify all jobs in collection to have new mapping
                if (this.MultiFieldCount == MultiState.Identical && value.getNumChannels() == this.FieldMapping.getNumChannels()) {
                    // Every state and shown value that the rebuild can alter is captured here, so
                    // that afterwards only the names that really changed are raised.
                    var prevState = MultiFieldMapping;
                    // Comparing the XML forms catches any channel difference. An unchanged mapping
                    // over an Identical batch skips the rebuild below entirely.
                    var dirty = !Utils.XmlSerialize(value).Equals(Utils.XmlSerialize(FieldMapping));
                    var prevDefPoints = this.MultiHasPointFields;
                    var def_is_point = this.HasPointFields;
                    var prevDupChan = this.MultiHasDuplicateFields;
                    var dups_exist = this.HasDuplicateFields;

                    var prevMultiScaleX = this.MultiScaleX;
                    var prevScaleX = this.ScaleX;

                    var prevMultiScaleY = this.MultiScaleY;
                    var prevScaleY = this.ScaleY;

                    var prevMultiScaleZ = this.MultiScaleZ;
                    var prevScaleZ = this.ScaleZ;

                    if (prevState != MultiState.Identical || dirty) {
                        // Only the layout, channel-count, point-field, duplicate and scale tallies
                        // are emptied and refilled from the new per-source layouts; all other
                        // tallies keep their entries.
                        m_DictMultiFieldMapping.Clear();
                        m_DictMultiFieldCount.Clear();
                        m_DictMultiHasPointFields.Clear();
                        m_DictMultiHasDuplicateFields.Clear();

                        m_DictMultiScaleX.Clear();
                        m_DictMultiScaleY.Clear();
                        m_DictMultiScaleZ.Clear();

                        foreach (var job in Items) {
                            var sources = Module1.GetTxtLidarSources(job);
                            var bl1st = false;
                            foreach (var source in sources) {
                                // Every text source in the job must have a layout as wide as
                                // value; a source without a layout throws as well.
                                if (source.FieldInfo == null || source.FieldInfo.getNumChannels() != value.getNumChannels()) {
                                    throw new Exception("Impedance mismatch setting FieldMapping.");
                                }
                                // Starts from the source's own layout, so channels left as
                                // "@Indeterminate" in value keep the source's settings. Example:
                                // value [X, Y, @Indeterminate] over source [X, Y, Intensity]
                                // yields X and Y from value and the source's Intensity.
                                PointInfo newInfo = new PointInfo();
                                newInfo.init(source.FieldInfo);

                                for (UInt32 i = 0; i < value.getNumChannels(); i++) {
                                    if (!value.getChannel(i).getName().Equals("@Indeterminate"))
                                    {
                                        newInfo.getChannel(i).init(value.getChannel(i));
                                    }
                                }

                                // Only the first source of each job is tallied. This keeps one
                                // count per job so the sums still match the job count; the job's
                                // other sources are updated but not counted.
                                if (!bl1st) {
                                    HandleFieldInfo(newInfo);
                                    bl1st = true;
                                }

                                // The merged layout replaces the source's layout.
                                source.FieldInfo = newInfo;
                            }
                        }

                        // Each notice below is raised only when its snapshot differs from the
                        // value or state after the rebuild.
                        if(prevState != MultiFieldMapping) OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("MultiFieldMapping"));
                        if(prevDefPoints != MultiHasPointFields) OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("MultiHasPointFields"));
                        if(prevDupChan != MultiHasDuplicateFields) OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("MultiHasDuplicateFields"));

                        if(prevMultiScaleX != MultiScaleX) OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("MultiScaleX"));
                        if(prevMultiScaleY != MultiScaleY) OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("MultiScaleY"));
                        if(prevMultiScaleZ != MultiScaleZ) OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("MultiScaleZ"));
                        if(dirty) OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("FieldMapping"));
                        if(def_is_point != HasPointFields) OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("HasPointFields"));
                        if(dups_exist != HasDuplicateFields) OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("HasDuplicateFields"));

                        if(prevScaleX != ScaleX) OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ScaleX"));
                        if(prevScaleY != ScaleY) OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ScaleY"));
                        if(prevScaleZ != ScaleZ) OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ScaleZ"));
                    }
                }
                else {
                    // Also reached when TXT jobs disagree on channel count, because
                    // MultiFieldCount is then Consistent.
                    throw new ArgumentException("New FieldMapping and all target jobs must have the same number of channels.");
                }

            }
        }
        public virtual MultiState MultiFieldMapping {
            get {
                return m_DictMultiFieldMapping.UniqueCommonValue;
            }
        }
        /// <summary>
        /// Read from the first recorded layout, so it is only meaningful when MultiHasPointFields
        /// is Identical.
        /// </summary>
        public virtual Boolean HasPointFields {
            [return: MarshalAs(UnmanagedType.U1)]
            get {
                return Utils.XmlDeSerialize<PointInfo>(m_DictMultiFieldMapping.FirstValue).hasValidXYZ();
            }
        }
        public virtual MultiState MultiHasPointFields {
            get {
                return m_DictMultiHasPointFields.UniqueCommonValue;
            }
        }
        /// <summary>
        /// Checked on the first recorded layout only, like HasPointFields; MultiHasDuplicateFields
        /// tells whether that layout speaks for the whole batch.
        /// </summary>
        public virtual Boolean HasDuplicateFields {
            [return: MarshalAs(UnmanagedType.U1)]
            get {
                return Module1.HasDuplicateChannelNames(Utils.XmlDeSerialize<PointInfo>(m_DictMultiFieldMapping.FirstValue));
            }
        }
        public virtual MultiState MultiHasDuplicateFields {
            get {
                return m_DictMultiHasDuplicateFields.UniqueCommonValue;
            }
        }
        public virtual UInt32 NumHeaderLines {
            get {
                return m_DictMultiNumHeaderLines.FirstValue;
            }
            set {
                m_DictMultiNumHeaderLines.PropagateToCollection(value);
            }
        }
        public virtual MultiState MultiNumHeaderLines {
            get {
                return m_DictMultiNumHeaderLines.UniqueCommonValue;
            }
        }
        public virtual Double ScaleX {
            get {
                return m_DictMultiScaleX.FirstValue;
            }
            set {
                m_DictMultiScaleX.PropagateToCollection(value);
            }
        }
        public virtual MultiState MultiScaleX {
            get {
                return m_DictMultiScaleX.UniqueCommonValue;
            }
        }
        public virtual Double ScaleY {
            get {
                return m_DictMultiScaleY.FirstValue;
            }
            set {
                m_DictMultiScaleY.PropagateToCollection(value);
            }
        }
        public virtual MultiState MultiScaleY {
            get {
                return m_DictMultiScaleY.UniqueCommonValue;
            }
        }
        public virtual Double ScaleZ {
            get {
                return m_DictMultiScaleZ.FirstValue;
            }
            set {
                m_DictMultiScaleZ.PropagateToCollection(value);
            }
        }
        public virtual MultiState MultiScaleZ {
            get {
                return m_DictMultiScaleZ.UniqueCommonValue;
            }
        }
        public virtual Boolean ForceFullInitialization {
            [return: MarshalAs(UnmanagedType.U1)]
            get {
                return m_DictMultiForceFullInitialization.FirstValue;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set {
                m_DictMultiForceFullInitialization.PropagateToCollection(value);
            }
        }
        public virtual MultiState MultiForceFullInitialization {
            get {
                return m_DictMultiForceFullInitialization.UniqueCommonValue;
            }
        }
        public virtual String PreviewFile {
            get {
                return m_DictMultiPreviewFile.FirstValue;
            }
            // Writes are accepted and dropped, so the preview file cannot be changed through the
            // collection.
            set {
                // ignore
            }
        }
        /// <summary>
        /// Reports the text-source state rather than the preview-file tally. The answer is
        /// therefore about whether the jobs are text sources, not about whether their preview files
        /// agree.
        /// </summary>
        public virtual MultiState MultiPreviewFile {
            get {
                return this.MultiLidarText;
            }
        }
        public virtual MultiState MultiLidarText {
            get {
                return m_DictMultiLidarText.UniqueCommonValue;
            }
        }
        /// <summary>
        /// Uses RequiredCommonValue: differing counts read as Consistent, which blocks
        /// FieldMapping edits.
        /// </summary>
        public virtual MultiState MultiFieldCount {
            get {
                return m_DictMultiFieldCount.RequiredCommonValue;
            }
        }
        public virtual UInt32 BlockSize {
            get {
                return m_DictMultiBlockSize.FirstValue;
            }
            set {
                m_DictMultiBlockSize.PropagateToCollection(value);
            }
        }
        public virtual MultiState MultiBlockSize {
            get {
                return m_DictMultiBlockSize.UniqueCommonValue;
            }
        }
        public virtual Boolean RemoveCustomVLRs {
            [return: MarshalAs(UnmanagedType.U1)]
            get {
                return m_DictMultiRemoveCustomVLRs.FirstValue;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set {
                m_DictMultiRemoveCustomVLRs.PropagateToCollection(value);
            }
        }
        public virtual MultiState MultiRemoveCustomVLRs {
            get {
                return m_DictMultiRemoveCustomVLRs.UniqueCommonValue;
            }
        }
        public virtual Boolean SplitGPSTime {
            [return: MarshalAs(UnmanagedType.U1)]
            get {
                return m_DictMultiSplitGPSTime.FirstValue;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set {
                m_DictMultiSplitGPSTime.PropagateToCollection(value);
            }
        }
        public virtual MultiState MultiSplitGPSTime {
            get {
                return m_DictMultiSplitGPSTime.UniqueCommonValue;
            }
        }
        /// <summary>
        /// The protected setters on source, extent and header values push one value into every job.
        /// Most of these dictionaries have no setter, so such a write leaves a count of 0 and reads
        /// as Consistent afterwards.
        /// </summary>
        public virtual String InputFilePath {
            get {
                return m_DictMultiInputFilePath.FirstValue;
            }
            protected set {
                m_DictMultiInputFilePath.PropagateToCollection(value);
            }
        }
        public virtual MultiState MultiInputFilePath {
            get {
                return m_DictMultiInputFilePath.UniqueCommonValue;
            }
        }
        public virtual MDataSource.FileFormat InputFileType {
            get {
                return m_DictMultiInputFileType.FirstValue;
            }
            protected set {
                m_DictMultiInputFileType.PropagateToCollection(value);
            }
        }
        public virtual MultiState MultiInputFileType {
            get {
                return m_DictMultiInputFileType.UniqueCommonValue;
            }
        }
        public virtual Int64 InputFileSize {
            get {
                return m_DictMultiInputFileSize.FirstValue;
            }
            protected set {
                m_DictMultiInputFileSize.PropagateToCollection(value);
            }
        }
        public virtual MultiState MultiInputFileSize {
            get {
                return m_DictMultiInputFileSize.UniqueCommonValue;
            }
        }
        public virtual Int64 NominalFileSize {
            get {
                return m_DictMultiNominalFileSize.FirstValue;
            }
            protected set {
                m_DictMultiNominalFileSize.PropagateToCollection(value);
            }
        }
        public virtual MultiState MultiNominalFileSize {
            get {
                return m_DictMultiNominalFileSize.UniqueCommonValue;
            }
        }
        public virtual CoordinateReferenceSystem SourceCRS {
            get {
                return m_DictMultiSourceCRS.FirstValue;
            }
            protected set {
                m_DictMultiSourceCRS.PropagateToCollection(value);
            }
        }
        public virtual MultiState MultiSourceCRS {
            get {
                return m_DictMultiSourceCRS.UniqueCommonValue;
            }
        }
        public virtual CoordinateReferenceSystem TargetCRS {
            get {
                return m_DictMultiTargetCRS.FirstValue;
            }
            protected set {
                m_DictMultiTargetCRS.PropagateToCollection(value);
            }
        }
        public virtual MultiState MultiTargetCRS {
            get {
                return m_DictMultiTargetCRS.UniqueCommonValue;
            }
        }
        public virtual Double Xmin {
            get {
                return m_DictMultiXmin.FirstValue;
            }
            protected set {
                m_DictMultiXmin.PropagateToCollection(value);
            }
        }
        public virtual MultiState MultiXmin {
            get {
                return m_DictMultiXmin.UniqueCommonValue;
            }
        }
        public virtual Double Xmax {
            get {
                return m_DictMultiXmax.FirstValue;
            }
            protected set {
                m_DictMultiXmax.PropagateToCollection(value);
            }
        }
        public virtual MultiState MultiXmax {
            get {
                return m_DictMultiXmax.UniqueCommonValue;
            }
        }
        public virtual Double Ymin {
            get {
                return m_DictMultiYmin.FirstValue;
            }
            protected set {
                m_DictMultiYmin.PropagateToCollection(value);
            }
        }
        public virtual MultiState MultiYmin {
            get {
                return m_DictMultiYmin.UniqueCommonValue;
            }
        }
        public virtual Double Ymax {
            get {
                return m_DictMultiYmax.FirstValue;
            }
            protected set {
                m_DictMultiYmax.PropagateToCollection(value);
            }
        }
        public virtual MultiState MultiYmax {
            get {
                return m_DictMultiYmax.UniqueCommonValue;
            }
        }
        public virtual Double Zmin {
            get {
                return m_DictMultiZmin.FirstValue;
            }
            protected set {
                m_DictMultiZmin.PropagateToCollection(value);
            }
        }
        public virtual MultiState MultiZmin {
            get {
                return m_DictMultiZmin.UniqueCommonValue;
            }
        }
        public virtual Double Zmax {
            get {
                return m_DictMultiZmax.FirstValue;
            }
            protected set {
                m_DictMultiZmax.PropagateToCollection(value);
            }
        }
        public virtual MultiState MultiZmax {
            get {
                return m_DictMultiZmax.UniqueCommonValue;
            }
        }
        public virtual UInt64 NumPoints {
            get {
                return m_DictMultiNumPoints.FirstValue;
            }
            protected set {
                m_DictMultiNumPoints.PropagateToCollection(value);
            }
        }
        public virtual MultiState MultiNumPoints {
            get {
                return m_DictMultiNumPoints.UniqueCommonValue;
            }
        }
        /// <summary>
        /// True when any recorded output format has an integer value from 1 to 6 or from 8 to 9;
        /// the values 0 and 7 and anything above 9 do not count.
        /// </summary>
        public Boolean HasEncodeJobs {
            [return: MarshalAs(UnmanagedType.U1)]
            get {
                foreach (OutputFormatENUM ofe in m_DictMultiOutputFormat.Keys) {
                    var format = (int)ofe;
                    // Example: recorded formats whose integer values are 3 and 11 give true
                    // because of the 3; formats 7 and 10 alone give false.
                    if (format > 0 && (format <= 6 || (format > 7 && format <= 9))) {
                        return true;
                    }
                }

                return false;
            }
        }
        /// <summary>
        /// True when any recorded format is OutputFormat_GeoTIFF or has an integer value from 10 to
        /// 12. A batch with Mixed formats can answer true both here and in HasEncodeJobs.
        /// </summary>
        public Boolean HasDecodeJobs {
            [return: MarshalAs(UnmanagedType.U1)]
            get {
                foreach (OutputFormatENUM ofe in m_DictMultiOutputFormat.Keys) {
                    var format = (int)ofe;
                    if (ofe == OutputFormatENUM.OutputFormat_GeoTIFF || (format > 9 && format <= 12)) {
                        return true;
                    }
                }

                return false;
            }
        }
        /// <summary>
        /// These tests check only whether a key is present, so a single matching job makes them
        /// true whatever the tally's state.
        /// </summary>
        public Boolean HasUnsigned16Jobs {
            [return: MarshalAs(UnmanagedType.U1)]
            get {
                return m_DictMultiPixelDataType.ContainsKey(PixelDataTypeENUM.PIXEL_DATA_TYPE_U16);
            }
        }
        public Boolean HasSignedJobs {
            [return: MarshalAs(UnmanagedType.U1)]
            get {
                return m_DictMultiPixelDataType.ContainsKey(PixelDataTypeENUM.PIXEL_DATA_TYPE_S16) || m_DictMultiPixelDataType.ContainsKey(PixelDataTypeENUM.PIXEL_DATA_TYPE_S32) || m_DictMultiPixelDataType.ContainsKey(PixelDataTypeENUM.PIXEL_DATA_TYPE_S8);
            }
        }
        public Boolean HasFloatingPointJobs {
            [return: MarshalAs(UnmanagedType.U1)]
            get {
                return m_DictMultiPixelDataType.ContainsKey(PixelDataTypeENUM.PIXEL_DATA_TYPE_F32) || m_DictMultiPixelDataType.ContainsKey(PixelDataTypeENUM.PIXEL_DATA_TYPE_F64);
            }
        }
        public Boolean HasCompositeMosaicJobs {
            [return: MarshalAs(UnmanagedType.U1)]
            get {
                return m_DictMultiEncodeOperation.ContainsKey(EncodeOperationENUM.ENCODE_OP_COMPOSITE) || m_DictMultiEncodeOperation.ContainsKey(EncodeOperationENUM.Encode_UpdateBaseTile);
            }
        }
        public Boolean HasFlatMosaicJobs {
            [return: MarshalAs(UnmanagedType.U1)]
            get {
                return m_DictMultiEncodeOperation.ContainsKey(EncodeOperationENUM.Encode_ImageMosaic) || m_DictMultiEncodeOperation.ContainsKey(EncodeOperationENUM.Encode_FlattenMosaic);
            }
        }
        public Boolean HasColorCompositeJobs {
            [return: MarshalAs(UnmanagedType.U1)]
            get {
                // Only true is tested; jobs recorded as false, or not recorded at all, do not
                // count.
                return m_DictMultiIsColorComposite.ContainsKey(true);
            }
        }
        public Boolean HasCMYKJobs {
            [return: MarshalAs(UnmanagedType.U1)]
            get {
                return m_DictMultiPixelColorSpace.ContainsKey(ColorSpaceENUM.CMYK);
            }
        }
        public Boolean HasCMYK16BitJobs {
            [return: MarshalAs(UnmanagedType.U1)]
            get {
                return m_DictMultiIsCMYK16.ContainsKey(true);
            }
        }
        public virtual EncodeOperationENUM EncodeOperation {
            get {
                return m_DictMultiEncodeOperation.FirstValue;
            }
            protected set {
                m_DictMultiEncodeOperation.PropagateToCollection(value);
            }
        }
        public virtual MultiState MultiEncodeOperation {
            get {
                return m_DictMultiEncodeOperation.UniqueCommonValue;
            }
        }
        public virtual PixelDataTypeENUM PixelDataType {
            get {
                return m_DictMultiPixelDataType.FirstValue;
            }
            protected set {
                m_DictMultiPixelDataType.PropagateToCollection(value);
            }
        }
        public virtual MultiState MultiPixelDataType {
            get {
                return m_DictMultiPixelDataType.UniqueCommonValue;
            }
        }
        public virtual ColorSpaceENUM PixelColorSpace {
            get {
                return m_DictMultiPixelColorSpace.FirstValue;
            }
            protected set {
                m_DictMultiPixelColorSpace.PropagateToCollection(value);
            }
        }
        public virtual MultiState MultiPixelColorSpace {
            get {
                return m_DictMultiPixelColorSpace.UniqueCommonValue;
            }
        }
        public virtual Boolean IsCMYK16 {
            [return: MarshalAs(UnmanagedType.U1)]
            get {
                return m_DictMultiIsCMYK16.FirstValue;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            protected set {
                m_DictMultiIsCMYK16.PropagateToCollection(value);
            }
        }
        public virtual MultiState MultiIsCMYK16 {
            get {
                return m_DictMultiIsCMYK16.UniqueCommonValue;
            }
        }
        public virtual Boolean IsColorComposite {
            [return: MarshalAs(UnmanagedType.U1)]
            get {
                return m_DictMultiIsColorComposite.FirstValue;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            protected set {
                m_DictMultiIsColorComposite.PropagateToCollection(value);
            }
        }
        public virtual MultiState MultiIsColorComposite {
            get {
                return m_DictMultiIsColorComposite.UniqueCommonValue;
            }
        }
        public virtual Boolean IsOptimizeJob {
            [return: MarshalAs(UnmanagedType.U1)]
            get {
                return m_DictMultiIsOptimizeJob.FirstValue;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            protected set {
                m_DictMultiIsOptimizeJob.PropagateToCollection(value);
            }
        }
        public virtual MultiState MultiIsOptimizeJob {
            get {
                return m_DictMultiIsOptimizeJob.UniqueCommonValue;
            }
        }
        public virtual UInt32 Width {
            get {
                return m_DictMultiWidth.FirstValue;
            }
            protected set {
                m_DictMultiWidth.PropagateToCollection(value);
            }
        }
        public virtual MultiState MultiWidth {
            get {
                return m_DictMultiWidth.UniqueCommonValue;
            }
        }
        public virtual UInt32 Height {
            get {
                return m_DictMultiHeight.FirstValue;
            }
            protected set {
                m_DictMultiHeight.PropagateToCollection(value);
            }
        }
        public virtual MultiState MultiHeight {
            get {
                return m_DictMultiHeight.UniqueCommonValue;
            }
        }
        public virtual String FileFormatString {
            get {
                return m_DictMultiFileFormatString.FirstValue;
            }
            protected set {
                m_DictMultiFileFormatString.PropagateToCollection(value);
            }
        }
        public virtual MultiState MultiFileFormatString {
            get {
                return m_DictMultiFileFormatString.UniqueCommonValue;
            }
        }
        public virtual UInt16 NumBands {
            get {
                return m_DictMultiNumBands.FirstValue;
            }
            protected set {
                m_DictMultiNumBands.PropagateToCollection(value);
            }
        }
        public virtual MultiState MultiNumBands {
            get {
                return m_DictMultiNumBands.UniqueCommonValue;
            }
        }
        public virtual Boolean IsColorTransform {
            [return: MarshalAs(UnmanagedType.U1)]
            get {
                return m_DictMultiIsColorTransform.FirstValue;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            protected set {
                m_DictMultiIsColorTransform.PropagateToCollection(value);
            }
        }
        public virtual MultiState MultiIsColorTransform {
            get {
                return m_DictMultiIsColorTransform.UniqueCommonValue;
            }
        }
        public virtual Double Top {
            get {
                return m_DictMultiTop.FirstValue;
            }
            protected set {
                m_DictMultiTop.PropagateToCollection(value);
            }
        }
        public virtual MultiState MultiTop {
            get {
                return m_DictMultiTop.UniqueCommonValue;
            }
        }
        public virtual Double Left {
            get {
                return m_DictMultiLeft.FirstValue;
            }
            protected set {
                m_DictMultiLeft.PropagateToCollection(value);
            }
        }
        public virtual MultiState MultiLeft {
            get {
                return m_DictMultiLeft.UniqueCommonValue;
            }
        }
        public virtual Double Bottom {
            get {
                return m_DictMultiBottom.FirstValue;
            }
            protected set {
                m_DictMultiBottom.PropagateToCollection(value);
            }
        }
        public virtual MultiState MultiBottom {
            get {
                return m_DictMultiBottom.UniqueCommonValue;
            }
        }
        public virtual Double Right {
            get {
                return m_DictMultiRight.FirstValue;
            }
            protected set {
                m_DictMultiRight.PropagateToCollection(value);
            }
        }
        public virtual MultiState MultiRight {
            get {
                return m_DictMultiRight.UniqueCommonValue;
            }
        }
        public virtual Double Xres {
            get {
                return m_DictMultiXres.FirstValue;
            }
            protected set {
                m_DictMultiXres.PropagateToCollection(value);
            }
        }
        public virtual MultiState MultiXres {
            get {
                return m_DictMultiXres.UniqueCommonValue;
            }
        }
        public virtual Double Yres {
            get {
                return m_DictMultiYres.FirstValue;
            }
            protected set {
                m_DictMultiYres.PropagateToCollection(value);
            }
        }
        public virtual MultiState MultiYres {
            get {
                return m_DictMultiYres.UniqueCommonValue;
            }
        }
        #endregion

        /// <summary>
        /// IDataErrorInfo lookup: returns an error message for the named property, or null when
        /// there is nothing to report. BlockSize is always checked. OutputFileName is checked only
        /// when there is one job, and OutputFileDir only when there are several, so a single-job
        /// batch is checked on its file and a larger batch on its directory.
        /// </summary>
        public virtual String this[String index] {
            get {
                String ret = null;
                // index is compared by value, so a null index throws on Equals.
                if (index.Equals("BlockSize")) {
                    ret = AdvancedOptionsDataModel.ValidateBlockSize(this.BlockSize);
                }
                else if (this.Count == 1 && index.Equals("OutputFileName")) {
                    ret = Utils.ValidateFileWriteable(this.OutputFileName);
                }
                else if (this.Count > 1 && index.Equals("OutputFileDir")) {
                    ret = Utils.ValidateDirectoryWriteable(this.OutputFileDir);
                }
                return ret;
            }
        }

        /// <summary>
        /// Reports no whole-object error; all checks are made per property through the indexer.
        /// </summary>
        public virtual String Error { get { return null; } }

        /// <summary>
        /// Validator that SyncScalingParams attaches to ScalingParams; it returns a message for an
        /// invalid field, or null. In pixel mode, width and height must each be at least 1; every
        /// other field and method passes.
        /// </summary>
        protected String ValidateScalingParams(object sender, String index) {
            // The checks read the current ScalingParams rather than sender, and the assertion
            // holds the two to be the same object in debug builds.
            Debug.Assert( (sender == ScalingParams));

            var method = ScalingParams.Method;
            if (method == MScalingParams.MethodType.Pixel) {
                if (index.Equals("PixelWidth")) {
                    return ScalingParams.PixelWidth >= 1 ? null : "Width must be larger than zero.";
                }
                else if (index.Equals("PixelHeight")) {
                    return ScalingParams.PixelHeight >= 1 ? null : "Height must be larger than zero.";
                }
            }
            else if (method == MScalingParams.MethodType.Geo) {
                if (index.Equals("Res")) { }
            }
            return null;
        }

        /// <summary>
        /// Validator for TilingParams. Tile sizes must be positive and, in pixel and geo modes, no
        /// larger than the scaled image described by ScalingParams.
        /// </summary>
        protected String ValidateTilingParams(object sender, String index) {
            Debug.Assert((sender == TilingParams));

            String ret = null;
            switch(TilingParams.Method) {
                // With no tiling there is nothing to check, so every field passes.
                case MTilingParams.MethodType.None:
                    break;
                case MTilingParams.MethodType.Grid:
                    if (index.Equals("NumCols")) {
                        ret = TilingParams.NumCols >= 1 ? null : "Number of columns must be larger than zero.";
                    }
                    else if (index.Equals("NumRows")) {
                        ret = TilingParams.NumRows >= 1 ? null : "Number of rows must be larger than zero.";
                    }
                    break;
                case MTilingParams.MethodType.Pixel:
                    if (index.Equals("PixelWidth")) {
                        // Example: with a scaled width of 1000, tile widths from 1 to 1000
                        // inclusive pass, and 0 or 1001 return a message.
                        if (TilingParams.PixelWidth < 1) ret = "Tile width must be larger than zero.";
                        else if (TilingParams.PixelWidth > ScalingParams.PixelWidth) ret = String.Format("Tile width must be less than {0}.", ScalingParams.PixelWidth);
                    }
                    else if (index.Equals("PixelHeight")) {
                        if (TilingParams.PixelHeight < 1) ret = "Tile height must be larger than zero.";
                        else if (TilingParams.PixelHeight > ScalingParams.PixelHeight) ret = String.Format("Tile height must be less than {0}.", ScalingParams.PixelHeight);
                    }
                    break;
                case MTilingParams.MethodType.Geo:
                    if (index.Equals("GeoWidth")) {
                        if (TilingParams.GeoWidth <= 0) ret = "Tile width must be larger than zero.";
                        else {
                            // The geo limit is the scaled pixel width plus half a pixel, times the
                            // resolution. Example: Res 2.0 and PixelWidth 1000 give 2001, so
                            // GeoWidth 2001 passes and 2001.5 does not.
                            var width = ScalingParams.PixelWidth + 0.5;
                            var limit = ScalingParams.Res * width;
                            if (TilingParams.GeoWidth > limit) ret = String.Format("Tile width must be less than {0}.", limit);
                        }

                    }
                    else if (index.Equals("GeoHeight")) {
                        if (TilingParams.GeoHeight <= 0) ret = "Tile height must be larger than zero.";
                        else {
                            // Same rule for height: Res 0.5 and PixelHeight 400 give a limit of
                            // 0.5 × 400.5 = 200.25.
                            var height = ScalingParams.PixelHeight + 0.5;
                            var limit = ScalingParams.Res * height;
                            if (TilingParams.GeoHeight > limit) ret = String.Format("Tile height must be less than {0}.", limit);
                        }
                    }
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Validator for CompressionRatioParams. A ratio below 1 is rejected, so exactly 1 passes;
        /// a target file size of 0 or less is rejected.
        /// </summary>
        protected String ValidateCompressionRatioParams(object sender, String index) {
            Debug.Assert((sender == CompressionRatioParams));

            var method = CompressionRatioParams.Method;
            if (method == MCompressionRatioParams.MethodType.CompressionRatio) {
                if (index.Equals("CompressionRatio")) {
                    return (CompressionRatioParams.CompressionRatio < 1f) ? "Compression ratio must be greater than 1" : null;
                }
            }
            else if (method == MCompressionRatioParams.MethodType.MTargetFilesize) {
                if (index.Equals("TargetFileSize")) {
                    return CompressionRatioParams.TargetFilesize <= 0 ? "Target file size must be positive" : null;
                }
            }
            return null;
        }
    }
}
