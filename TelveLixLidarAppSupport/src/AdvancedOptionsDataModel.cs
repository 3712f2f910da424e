/*
 * Holds the advanced text-import and encoding settings as one bindable object, raising
 * PropertyChanged from each setter and validating BlockSize through IDataErrorInfo. The field
 * mapping is kept as a SerializablePointInfo so that XML serialization stores it, while
 * FieldMapping converts to and from the PointInfo form. The scale properties change one channel's
 * quantization by reading that mapping, editing the channel and writing the whole mapping back.
 * Every Multi property returns MultiState.Identical on every call.
 */
using TelveLix.LidarSDK;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;

namespace TelveLix.LidarAppSupport
{
    [Serializable]
    public class AdvancedOptionsDataModel
        : INotifyPropertyChanged, ILidarTextMultiState, ILidarTextSettings, ILidarEncodeMultiState, ILidarEncodeSettings, IDataErrorInfo
    {
        bool _promptOnTextImport;
        bool _makeTextParsingSettingsDefault;

        /// <summary>
        /// Defaults: no header lines, block size 4096 (inside the 2048 to 16384 range), custom VLRs
        /// removed, GPS time split, and a point layout of X, Y and Z channels parsed from
        /// DefaultPointInfo.
        /// </summary>
        public AdvancedOptionsDataModel()
        {
            NumHeaderLines = 0;
            ForceFullInitialization = false;
            BlockSize = 4096;
            RemoveCustomVLRs = true;
            SplitGPSTime = true;
            
            MakeTextParsingSettingsDefault = false;
            PromptOnTextImport = true;
            var pi = Utils.XmlDeSerialize<PointInfo>(DefaultPointInfo);
            SerializedPointInfo = new SerializablePointInfo(pi);
        }

        public bool PromptOnTextImport
        {
            get { return _promptOnTextImport; }
            set
            {
                _promptOnTextImport = value;
                Notify();
            }
        }

        /// <summary>
        /// Skipped by XML serialization, so after a load it keeps the false set by the constructor.
        /// </summary>
        [XmlIgnore]
        public bool MakeTextParsingSettingsDefault
        {
            get { return _makeTextParsingSettingsDefault; }
            set
            {
                _makeTextParsingSettingsDefault = value;
                Notify();
            }
        }

        /// <summary>
        /// Skipped by XML; SerializedPointInfo below is the stored form. Each get converts from it
        /// and each set replaces it, which is why the scale setters assign their edited PointInfo
        /// back here.
        /// </summary>
        [XmlIgnore]
        public PointInfo FieldMapping
        {
            get { return SerializedPointInfo.getPointInfo(); }
            set { SerializedPointInfo = new SerializablePointInfo(value); }
        }
        public SerializablePointInfo SerializedPointInfo { get; set; }
        public bool HasPointFields { get { return FieldMapping.hasValidXYZ(); } }
        public bool HasDuplicateFields
        {
            get
            {
                // Counts channels by name and ignores every channel named @Skip: names X, Y,
                // @Skip, @Skip, X give keys X, Y, X, which is 3 against 2 distinct, so true;
                // repeated @Skip entries never count as duplicates.
                var n = FieldMapping.getNumChannels();
                var keys = new List<string>((int)n);
                string key = null;
                for (uint i = 0; i < n; ++i)
                {
                    if (!(key = FieldMapping.getChannel(i).getName()).Equals("@Skip"))
                    {
                        keys.Add(key);
                    }
                }
                return keys.Count != keys.Distinct().Count();
            }
        }

        public uint NumHeaderLines
        {
            get { return _NumHeaderLines; }
            set
            {
                _NumHeaderLines = value;
                Notify();
            }
        }
        [XmlIgnore]
        public double ScaleX
        {
            get
            {
                return FieldMapping.getChannel("X").getQuantization();
            }
            set
            {
                PointInfo pi = FieldMapping;
                ChannelInfo ci = pi.getChannel("X");
                // Re-initializes the channel with its current name, data type and bit count, so
                // only the quantization changes.
                ci.init(ci.getName(), ci.getDataType(), (int)ci.getBits(), value);
                // Assigning back rebuilds SerializedPointInfo from the edited mapping; Notify then
                // reports ScaleX only, not FieldMapping.
                FieldMapping = pi;
                Notify();
            }
        }

        [XmlIgnore]
        public double ScaleY
        {
            get
            {
                return FieldMapping.getChannel("Y").getQuantization();
            }
            set
            {
                PointInfo pi = FieldMapping;
                ChannelInfo ci = pi.getChannel("Y");
                // Same steps as ScaleX, applied to the Y channel.
                ci.init(ci.getName(), ci.getDataType(), (int)ci.getBits(), value);
                FieldMapping = pi;
                Notify();
            }
        }
        [XmlIgnore]
        public double ScaleZ
        {
            get
            {
                return FieldMapping.getChannel("Z").getQuantization();
            }
            set
            {
                PointInfo pi = FieldMapping;
                ChannelInfo ci = pi.getChannel("Z");
                // Same steps as ScaleX, applied to the Z channel.
                ci.init(ci.getName(), ci.getDataType(), (int)ci.getBits(), value);
                FieldMapping = pi;
                Notify();
            }
        }
        [XmlIgnore]
        public string PreviewFile { get; set; }
        /// <summary>
        /// Inclusive bounds used by ValidateBlockSize; they are public and writable, so changing
        /// them changes what the validator accepts.
        /// </summary>
        public static int MIN_BLOCKSIZE = 2048;
        public static int MAX_BLOCKSIZE = 16384;
        public bool ForceFullInitialization { 
            get { return _ForceFullInitialization; }
            set { 
                _ForceFullInitialization = value;
                Notify();
            }
        }
        public void ClearCachedProps()
        {
            // do nothing
        }
        public MultiState MultiLidarText { get { return MultiState.Identical; } }
        public MultiState MultiFieldMapping { get { return MultiState.Identical; } }
        public MultiState MultiFieldCount { get { return MultiState.Identical; } }
        public MultiState MultiHasPointFields { get { return MultiState.Identical; } }
        public MultiState MultiHasDuplicateFields { get { return MultiState.Identical; } }
        public MultiState MultiNumHeaderLines { get { return MultiState.Identical; } }
        public MultiState MultiScaleX { get { return MultiState.Identical; } }
        public MultiState MultiScaleY { get { return MultiState.Identical; } }
        public MultiState MultiScaleZ { get { return MultiState.Identical; } }
        public MultiState MultiPreviewFile { get { return MultiState.Identical; } }
        public MultiState MultiForceFullInitialization { get { return MultiState.Identical; } }
        public uint BlockSize
        {
            get { return _BlockSize; }
            set
            {
                _BlockSize = value;
                Notify();
            }
        }

        public bool RemoveCustomVLRs
        {
            get { return _RemoveCustomVLRs; }
            set
            {
                _RemoveCustomVLRs = value;
                Notify();
            }
        }

        public bool SplitGPSTime
        {
            get { return _SplitGPSTime; }
            set
            {
                _SplitGPSTime = value;
                Notify();
            }
        }

        public MultiState MultiBlockSize { get { return MultiState.Identical; } }
        public MultiState MultiRemoveCustomVLRs { get { return MultiState.Identical; } }
        public MultiState MultiSplitGPSTime { get { return MultiState.Identical; } }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills in the calling property's name, so the BlockSize setter raises
        /// PropertyChanged for BlockSize; with no subscribers nothing is raised.
        /// </summary>
        private void Notify([CallerMemberName]string propertyName = "")
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        uint _NumHeaderLines;
        uint _BlockSize;
        bool _ForceFullInitialization;
        bool _RemoveCustomVLRs;
        bool _SplitGPSTime;
        /// <summary>
        /// XML for three channels X, Y and Z, each FLOAT64 with quantization 0.001; the constructor
        /// deserializes it into the initial field mapping.
        /// </summary>
        public static string DefaultPointInfo = @"<?xml version=""1.0""?><PointInfo><NumChannels>3</NumChannels><Name>X</Name><Datatype>DATATYPE_FLOAT64</Datatype><Bits>32</Bits><Quantization>0.001</Quantization><Name>Y</Name><Datatype>DATATYPE_FLOAT64</Datatype><Bits>32</Bits><Quantization>0.001</Quantization><Name>Z</Name><Datatype>DATATYPE_FLOAT64</Datatype><Bits>32</Bits><Quantization>0.001</Quantization></PointInfo>";

        public string Error
        {
            // An empty string means there is no object-level error, so only per-property errors
            // are reported.
            get { return ""; }
        }

        public string this[string columnName]
        {
            get
            {
                // Only BlockSize is validated; null for any other property name tells the binding
                // there is no error.
                string result = null;
                if (columnName == "BlockSize")
                {
                    result = ValidateBlockSize(BlockSize);
                }
                return result;
            }
        }
        public static string ValidateBlockSize(uint blockSize)
        {
            // Both limits are inclusive: 2048 and 16384 pass, while 2047, 16385 and 0 get the
            // message.
            if (blockSize < MIN_BLOCKSIZE || blockSize > MAX_BLOCKSIZE)
            {
                return String.Format("Block size must be between {0} and {1}", MIN_BLOCKSIZE, MAX_BLOCKSIZE);
            }
            return null;
        }
    }
}
