namespace gxcommon_wpf
{
    /// <summary>
    /// The page the encode options dialog opens on.
    /// </summary>
    public enum StartTab
    {
        ADVANCED_OPTIONS_TAB,
        QUANTIZATION_OPTIONS_TAB
    }
}
