using TelveLix.LidarSDK;

namespace TelveLix.LidarAppSupport
{
    public delegate void ShowMessageDelegate(string message, string title);

    /// <summary>
    /// How the columns of a text point file are read.
    /// </summary>
    public interface ILidarTextSettings
    {
        PointInfo FieldMapping { get; set; }
        bool HasPointFields { get; }
        bool HasDuplicateFields { get; }
        uint NumHeaderLines { get; set; }
        double ScaleX { get; set; }
        double ScaleY { get; set; }
        double ScaleZ { get; set; }
        string PreviewFile { get; set; }
        bool ForceFullInitialization { get; set; }
        void ClearCachedProps();
    }

    /// <summary>
    /// The text settings of one or more jobs, with how each reads across them.
    /// </summary>
    public interface ILidarTextMultiState : ILidarTextSettings
    {
        MultiState MultiLidarText { get; }
        MultiState MultiFieldMapping { get; }
        MultiState MultiFieldCount { get; }
        MultiState MultiHasPointFields { get; }
        MultiState MultiHasDuplicateFields { get; }
        MultiState MultiNumHeaderLines { get; }
        MultiState MultiScaleX { get; }
        MultiState MultiScaleY { get; }
        MultiState MultiScaleZ { get; }
        MultiState MultiPreviewFile { get; }
        MultiState MultiForceFullInitialization { get; }
    }

    /// <summary>
    /// The MG4 LiDAR encoding settings.
    /// </summary>
    public interface ILidarEncodeSettings
    {
        uint BlockSize { get; set; }
        bool RemoveCustomVLRs { get; set; }
        bool SplitGPSTime { get; set; }
    }

    /// <summary>
    /// The encoding settings of one or more jobs, with how each reads across them.
    /// </summary>
    public interface ILidarEncodeMultiState : ILidarEncodeSettings
    {
        MultiState MultiBlockSize { get; }
        MultiState MultiRemoveCustomVLRs { get; }
        MultiState MultiSplitGPSTime { get; }
    }
}
