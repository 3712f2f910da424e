using System.Windows.Forms;

namespace gxcommon_wpf
{
    /// <summary>
    /// The system tool strip look without the border line the system renderer draws under a
    /// tool strip.
    /// </summary>
    public class LTToolStripSystemRenderer : ToolStripSystemRenderer
    {
        protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
        {
            // The border is left out on purpose.
        }
    }
}
