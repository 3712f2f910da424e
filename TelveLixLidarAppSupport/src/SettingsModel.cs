using System;

namespace TelveLix.LidarAppSupport
{
    /// <summary>
    /// The LiDAR preferences: encoding and text-import defaults, the MG4 compression ratio (1 or
    /// below means lossless) and the number of points the 3D viewer reads.
    /// </summary>
    [Serializable]
    public class SettingsModel
    {
        public SettingsModel()
        {
            AdvancedOptions = new AdvancedOptionsDataModel();
            CompressionRatio = 1;
            ViewerBufferSize = 1000000;
        }

        public AdvancedOptionsDataModel AdvancedOptions { get; set; }
        public double CompressionRatio { get; set; }
        public int ViewerBufferSize { get; set; }
    }
}
