namespace gxcommon_wpf
{
    /// <summary>
    /// The view of a preview that loads in the background.
    /// </summary>
    public interface IPreviewLoadingInterface
    {
        /// <summary>Asks the user whether loading should stop.</summary>
        bool ShouldCancelLoading();

        /// <summary>Called once the preview has loaded.</summary>
        void PreviewComplete();
    }
}
