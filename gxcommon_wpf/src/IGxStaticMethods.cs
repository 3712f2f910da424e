using System.Windows.Forms;
using GeoEngineCLR;

namespace gxcommon_wpf
{
    /// <summary>
    /// The program's global services that the WPF parts reach through the main form.
    /// </summary>
    public interface IGxStaticMethods
    {
        DialogResult Globals_ShowMessageBox(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon);
        IGxClipboard Globals_GetClipboard();
        IGxJobQueue Globals_GetJobQueue();
        bool Globals_IsJobInQueue(int iJobID);
        string Globals_PREFS_GetStOutputDir();
        void Globals_PREFS_RestoreDefaults();
        void KU_AddTileToMosaic(IGxEncodeSettings settings, TileNode tile);
        void KU_ReplaceTilesInMosaic(IGxEncodeSettings settings, TileNode[] tiles);
    }

    /// <summary>
    /// The program's job clipboard.
    /// </summary>
    public interface IGxClipboard
    {
        bool EnablePaste();
    }

    /// <summary>
    /// The encode queue, reached by job id.
    /// </summary>
    public interface IGxJobQueue
    {
        QueuedJob CancelEncodeJob(int id);
        void PauseEncodeJob(bool bPause, int id);
    }
}
