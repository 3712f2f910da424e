/*
 * Edits a set of display properties: the constructor fills a new DisplayProps from the caller's
 * object with DisplayProps.Assign, and ImageControlDlg_Load then fills the band combo boxes and
 * checks the radio button matching its color space. The radio handlers enable either the
 * red/green/blue selectors or the gray selector, and every user change sets m_bDirty. On OK, only
 * a dirty dialog writes its controls back into m_pProps, which callers read through
 * GetDisplayProps. The static helpers turn combo indexes into one-based band numbers; a combo's
 * Tag holds the "None" string when a "None" entry was added at index 0.
 */
using System;
using System.Windows.Forms;

namespace Kepler
{
    /// <summary>
    /// Dialog for choosing which image bands are displayed as RGB or as grayscale.
    /// </summary>
    public partial class ImageControlDlg : System.Windows.Forms.Form
    {
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// The dialog reads from and writes to this object, not the one passed to the constructor;
        /// callers get the result from GetDisplayProps after OK.
        /// </summary>
        private Kepler.DisplayProps m_pProps = null;
        private int m_iNumBands = 0;
        /// <summary>
        /// Becomes true on any committed combo change or radio change made outside Load;
        /// BtnOkay_Click copies the controls into m_pProps only when it is set.
        /// </summary>
        private bool m_bDirty;
        /// <summary>
        /// True only while Load fills the controls, so the CheckedChanged events raised by setting
        /// the radio buttons in code do not count as user edits.
        /// </summary>
        private bool m_bIgnoreChange;


        public ImageControlDlg(Kepler.DisplayProps pProps, int iNumBands)
        {
            m_pProps = new DisplayProps();
            DisplayProps.Assign(m_pProps, pProps);
            m_iNumBands = iNumBands;
            m_bDirty = false;
            m_bIgnoreChange = false;

            InitializeComponent();

        }


        private void ImageControlDlg_Load(object sender, System.EventArgs e)
        {
            // InitializeBandSelection sets RadioRGB or RadioGray, which raises CheckedChanged;
            // without this flag the dialog would open already dirty.
            m_bIgnoreChange = true;

            InitializeBandSelection();

            m_bIgnoreChange = false;

        }


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

                if (m_pProps != null)
                {
                    m_pProps.Dispose();
                }
            }

            base.Dispose(disposing);
        }


        private void BtnCancel_Click(object sender, System.EventArgs e)
        {
            // Close dialog with DR_CANCEL
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void BtnOkay_Click(object sender, System.EventArgs e)
        {
            // With no changes, m_pProps keeps what Assign put there, and the dialog still returns
            // OK.
            if (m_bDirty)
            {
                // User has made changes - update the DisplayProps...
                if (RadioRGB.Checked)
                    m_pProps.SetDisplayCS(ColorSpaceENUM.RGB);
                else if (RadioGray.Checked)
                    m_pProps.SetDisplayCS(ColorSpaceENUM.GRAYSCALE);
                else
                    m_pProps.SetDisplayCS(ColorSpaceENUM.None);

                // For the RGB combos the "None" entry sits at index 0, so index 0 gives band 0 and
                // "Band 2" at index 2 gives 2. The gray combo has no "None" entry, so its index 1
                // ("Band 2") plus the adjustment of 1 also gives 2.
                m_pProps.SetRedBand(ImageControlDlg.GetSelectedBand(ComboRed));
                m_pProps.SetGreenBand(ImageControlDlg.GetSelectedBand(ComboGreen));
                m_pProps.SetBlueBand(ImageControlDlg.GetSelectedBand(ComboBlue));
                m_pProps.SetGrayBand(ImageControlDlg.GetSelectedBand(ComboGray));
            }


            DialogResult = DialogResult.OK;
            Close();

        }


        private void ComboBlue_SelectionChangeCommitted(object sender, System.EventArgs e)
        {
            if (!m_bIgnoreChange)
                m_bDirty = true;
        }


        private void ComboGray_SelectionChangeCommitted(object sender, System.EventArgs e)
        {
            if (!m_bIgnoreChange)
                m_bDirty = true;
        }


        private void ComboGreen_SelectionChangeCommitted(object sender, System.EventArgs e)
        {
            if (!m_bIgnoreChange)
                m_bDirty = true;
        }


        private void ComboRed_SelectionChangeCommitted(object sender, System.EventArgs e)
        {
            if (!m_bIgnoreChange)
                m_bDirty = true;
        }


        private void RadioGray_CheckedChanged(object sender, System.EventArgs e)
        {
            // Only the button that became checked changes which selectors are enabled; the event
            // from the button being unchecked can only set the dirty flag.
            if (RadioGray.Checked)
                EnableBandSelectors(false, true);

            if (!m_bIgnoreChange)
                m_bDirty = true;
        }


        private void RadioRGB_CheckedChanged(object sender, System.EventArgs e)
        {
            if (RadioRGB.Checked)
                EnableBandSelectors(true, false);

            if (!m_bIgnoreChange)
                m_bDirty = true;
        }


        public void SetTitle(string stTitle)
        {
            if (stTitle != null)
                Text = stTitle;
        }


        public void SetButtonText(string stRGBLabel, string stGrayLabel)
        {
            if (stRGBLabel != null)
                RadioRGB.Text = stRGBLabel;

            if (stGrayLabel != null)
                RadioGray.Text = stGrayLabel;
        }


        // Returns the internal DisplayProps...
        public DisplayProps GetDisplayProps()
        {
            return m_pProps;
        }

        // Stuff combo-box with "Band 1", ... "Band N". One-based strings.
        // Add "None" entry at top if requested.
        public static void PopulateBandComboBox(ComboBox combo,
          int iNumBands, bool bHasAlpha, bool bIsGray, bool bIncludeNone)
        {
            if (combo != null)
            {
                // Tag is set to the "NONE" string only when that entry is added, and
                // IsNoneIncluded compares Tag with "NONE" to decide whether index 0 means no band.
                string stNone = "";
                combo.Items.Clear();

                if (bIncludeNone == true)
                {
                    stNone = Strings.GetString("NONE");
                    combo.Items.Add(Strings.GetString("NONE"));
                }

                combo.Tag = stNone;

                string stBand;
                string stBanner;

                stBanner = Strings.GetString("CAPITALBAND");

                // With an alpha channel the last band is not listed: 4 bands with alpha give "Band
                // 1" to "Band 3".
                if (bHasAlpha)
                    iNumBands--;

                for (int i = 0; i < iNumBands; )
                {
                    // Incrementing before formatting makes the labels run from 1 to N rather than
                    // 0 to N-1.
                    ++i;
                    stBand = string.Format("{0} {1}", stBanner, i);
                    combo.Items.Add(stBand);
                }
            }
        }


        // Returns a one-based index of selected combo item.
        // Note - regardless of whether "None" item exists, question is
        // always about whether "NONE" string exists in tag.
        public static int GetSelectedBand(ComboBox combo)
        {
            if (combo != null)
            {
                // Without a "None" entry, index 0 is band 1, so 1 is added to the index.
                int iAdjustment = (IsNoneIncluded(combo) == true) ? 0 : 1;

                return combo.SelectedIndex + iAdjustment;
            }

            return 0;
        }


        // Preset to a one-based index. 
        // Note - regardless of whether "None" item exists, question is
        // always about whether "NONE" string exists in tag.
        public static void SelectBand(ComboBox combo, int iBand, int iNumBands)
        {
            if (combo != null)
            {
                // A band outside 0..iNumBands selects index 0, which is "None" in the RGB combos
                // and "Band 1" in the gray combo. Band 0 on a combo without "None" gives index -1,
                // which clears the selection.
                if ((iBand >= 0) && (iBand <= iNumBands))
                {
                    int iAdjustment = (IsNoneIncluded(combo) == true) ? 0 : 1;
                    combo.SelectedIndex = iBand - iAdjustment;
                }
                else
                {
                    combo.SelectedIndex = 0;
                }
            }
        }


        private void InitializeBandSelection()
        {
            PopulateBandComboBox(ComboRed, m_iNumBands, false, false, true);
            PopulateBandComboBox(ComboGreen, m_iNumBands, false, false, true);
            PopulateBandComboBox(ComboBlue, m_iNumBands, false, false, true);
            PopulateBandComboBox(ComboGray, m_iNumBands, false, true, false);

            // Both buttons are cleared first so that checking the right one below raises
            // CheckedChanged and enables the matching selectors.
            RadioRGB.Checked = false;
            RadioGray.Checked = false;

            // For a color space other than RGB or GRAYSCALE neither button is checked and all
            // selectors stay disabled, but the band selections below are still loaded.
            if (m_pProps.GetDisplayCS() == ColorSpaceENUM.RGB)
                RadioRGB.Checked = true;
            else if (m_pProps.GetDisplayCS() == ColorSpaceENUM.GRAYSCALE)
                RadioGray.Checked = true;
            else
                EnableBandSelectors(false, false);

            SelectBand(ComboRed, m_pProps.GetRedBand(), m_iNumBands);
            SelectBand(ComboGreen, m_pProps.GetGreenBand(), m_iNumBands);
            SelectBand(ComboBlue, m_pProps.GetBlueBand(), m_iNumBands);
            SelectBand(ComboGray, m_pProps.GetGrayBand(), m_iNumBands);
        }


        private void EnableBandSelectors(bool bRGB, bool bGray)
        {
            // The red, green and blue labels and combos are enabled or disabled as one group,
            // separate from the gray label and combo.
            LabelRed.Enabled = bRGB;
            LabelGreen.Enabled = bRGB;
            LabelBlue.Enabled = bRGB;
            ComboRed.Enabled = bRGB;
            ComboGreen.Enabled = bRGB;
            ComboBlue.Enabled = bRGB;

            LabelGray.Enabled = bGray;
            ComboGray.Enabled = bGray;
        }



        // Returns true if combo is populated with lead string of "None"
        private static bool IsNoneIncluded(ComboBox combo)
        {
            if (combo == null)
                return false;

            bool bIsNone = false;

            // The cast requires Tag to hold a string, which PopulateBandComboBox sets on every
            // combo it fills.
            if (0 == string.Compare((string)combo.Tag, Strings.GetString("NONE")))
                bIsNone = true;

            return bIsNone;
        }
    }
}
