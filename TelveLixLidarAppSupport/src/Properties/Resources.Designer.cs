namespace TelveLix.LidarAppSupport.Properties
{
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// Strongly typed access to the strings of Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new ResourceManager("TelveLix.LidarAppSupport.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static CultureInfo Culture { get; set; }

        internal static string HelpTextBlockSize
        {
            get { return ResourceManager.GetString("HelpTextBlockSize", Culture); }
        }

        internal static string HelpTextOmitLASVLR
        {
            get { return ResourceManager.GetString("HelpTextOmitLASVLR", Culture); }
        }

        internal static string HelpTextSplitGPSTime
        {
            get { return ResourceManager.GetString("HelpTextSplitGPSTime", Culture); }
        }
    }
}
