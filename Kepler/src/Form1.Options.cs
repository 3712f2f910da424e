using System;
using GeoEngineCLR;

namespace Kepler
{
    public partial class Form1
    {
        /// <summary>
        /// Opens the encode options of the selected jobs on their advanced page; nothing happens
        /// without a selection. Accepted options replace the selected jobs.
        /// </summary>
        public virtual void MenuAdvancedOptions_Click(object sender, EventArgs e)
        {
            JobCollection options = jobs.GetSelectedJobCollection(false);
            if (options != null && ShowEncodeOptionsDialog(options, gxcommon_wpf.StartTab.ADVANCED_OPTIONS_TAB))
            {
                UpdateSelectedJobs(options);
                RefreshProperties();
                SetDirty(true);
            }
        }
    }
}
