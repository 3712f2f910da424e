/*
 * Moves encode settings between the selected jobs and the dialog's pages. Each page has a refresh
 * or initialize step that fills its controls from m_settings, the dialog's copy of the first job,
 * and from the per-setting states in m_selection, with m_bIgnoreChange raised so those fills do
 * not count as edits. Event handlers mark the matching m_selection state as varied and its dirty
 * flag as set. Validate methods check typed values and show the page at fault. Copy methods then
 * write only dirty values into an EncodeSettings. Some choices (target colour space, band map,
 * alpha source, despeckling, no-data pixel, multi-resolution values) go straight to m_jobs,
 * m_pixelParams, m_rasterSource, m_rowCacheParams or m_multiWarpParams as they are made.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using GeoEngineCLR;

namespace Kepler
{
    public partial class EncodeOptionsDlg : Form
    {
        //---------- SETTINGS OF THE JOBS ----------//

        /// <summary>
        /// The encode setting the dialog's copy of the first job holds; dflt when it has none.
        /// </summary>
        private T GetEncodeValue<T>(string name, T dflt)
        {
            // Reads from m_settings.EncodeJob only. Whether the other jobs hold the same value is
            // told by the matching m_selection state, which callers check before showing what this
            // returns.
            return JobListWrapper.GetEncodeValue(m_settings.EncodeJob, name, dflt);
        }

        private static void SetEncodeValue(EncodeSettings settings, string name, object value)
        {
            // Writes into the EncodeJob of whichever settings is passed: the settings a Copy
            // method was handed, or m_settings when a choice is applied at once.
            JobListWrapper.SetEncodeValue(settings.EncodeJob, name, value);
        }

        /// <summary>
        /// True when every job of the dialog holds the same value of the setting.
        /// </summary>
        private bool EncodeValuesAgree(string name)
        {
            // Each job pushes its value, null when it has none, and SingleValue reports whether
            // the pushed values came to one.
            MultiStateSet<object> set = new MultiStateSet<object>();
            foreach (MEncodeJob job in m_jobs)
                set.PushValue(JobListWrapper.GetEncodeValue<object>(job, name, null));
            return set.SingleValue;
        }

        /// <summary>
        /// Shows a value the selected jobs share; the box stays empty when they differ or when
        /// the jobs leave the value to the encoder.
        /// </summary>
        private static void SetEditText(TextBox edit, MultiStateENUM eiState, object value)
        {
            // The value is shown with Convert.ToString, so it follows the current culture (2.5
            // shows as "2,5" under a comma-decimal culture). GetEditNumber parses with
            // double.TryParse in the same culture, so a shown value reads back unchanged.
            edit.Text = (eiState == MultiStateENUM.MST_SAME && value != null) ? Convert.ToString(value) : "";
        }

        /// <summary>
        /// Reads the number in the box. A box without a number from dMin to dMax (a whole one when
        /// bInteger) is shown to the user with the range and false is returned.
        /// </summary>
        private bool GetEditNumber(TextBox edit, TabPage tab, double dMin, double dMax, bool bInteger, out double dValue)
        {
            // Both ends of the range are inclusive. The whole-number test compares with
            // Math.Floor, so "3" and "3.0" pass and "3.5" fails when bInteger. "NaN" parses but
            // fails both comparisons, and "Infinity" is above double.MaxValue, so both are
            // refused.
            bool bValid = double.TryParse(edit.Text.Trim(), out dValue) && dValue >= dMin && dValue <= dMax &&
                (!bInteger || dValue == Math.Floor(dValue));
            if (!bValid)
            {
                // The range goes into the message as numbers, e.g. 1 and 2147483647 for a block
                // size. The tab and box are passed so the message can be tied to the page and
                // control at fault.
                ShowValidationMessage(string.Format(Strings.GetString("VAL_OUTOFRANGE_MSG"), dMin, dMax),
                    Strings.GetString("VAL_INVALIDVALUE_LABEL"), tab, edit);
            }
            return bValid;
        }

        private static int GetEditInt(TextBox edit)
        {
            // double.Parse throws on empty or non-numeric text, so callers use this only after the
            // box has passed validation or been checked non-empty. The cast truncates, e.g. "7.9"
            // gives 7.
            return (int)double.Parse(edit.Text.Trim());
        }

        private static float GetEditFloat(TextBox edit)
        {
            // The text is parsed as a double and narrowed to float, so digits beyond float
            // precision are lost.
            return (float)double.Parse(edit.Text.Trim());
        }

        /// <summary>
        /// Width, height and bytes per row (colour bands only) of the first job's input; false
        /// when the input cannot be read.
        /// </summary>
        private unsafe bool GetImageDims(out int iWidth, out int iHeight, out long lRowBytes)
        {
            // The properties come from native code as a pointer into the first job's input. All
            // outputs are zeroed first so a false return leaves defined values.
            ImageDims* dims = global::Module1.GetImageProps(m_settings.EncodeJob);
            iWidth = iHeight = 0;
            lRowBytes = 0;
            // A missing pointer or a height of 0 or less gives false, which also keeps the
            // row-byte division below from dividing by zero.
            if (dims == null || dims->height <= 0)
                return false;
            iWidth = dims->width;
            iHeight = dims->height;
            // Integer division of the colour-space adjusted image size by the height: e.g.
            // 30,000,000 bytes over 10,000 rows gives 3,000 bytes per row.
            lRowBytes = global::Module1.GetColorSpaceAdjustedImageSize(dims) / dims->height;
            return true;
        }

        private void ShowEstimatedMemory(Label label, long lBytes)
        {
            // Shown only when the dialog edits one job, in units of 1,048,576 bytes with one
            // decimal: e.g. 31,457,280 bytes shows "30.0 MB". A size of 0 (unknown) clears the
            // label.
            label.Text = (m_bSingleJob && lBytes > 0) ? string.Format("{0:0.0} MB", lBytes / 1048576.0) : "";
        }

        /// <summary>
        /// Resolution levels of the first job's image: each level halves it, down to 32 pixels.
        /// </summary>
        private int GetNumImageLevels()
        {
            int iWidth, iHeight;
            long lRowBytes;
            if (!GetImageDims(out iWidth, out iHeight, out lRowBytes))
                return 0;
            // Counts halvings of the longer side while the half is still at least 32, capped at 20
            // levels. For 1000×600: 500, 250, 125 and 62 each add a level and 31 stops the loop,
            // giving 5. A 50-pixel image gives 1. Unreadable input gives 0, which callers treat as
            // no levels.
            int iLevels = 1;
            for (int iSize = Math.Max(iWidth, iHeight); iSize / 2 >= 32 && iLevels < 20; iSize /= 2)
                iLevels++;
            return iLevels;
        }

        private string GetBandLabel(int iBand)
        {
            // The band names follow the first job's input colour space. Without a raster source or
            // its properties the space stays non-specific and every band gets a numbered label.
            ColorSpaceType eiColorSpace = ColorSpaceType.COLORSPACE_NONSPECIFIC;
            MRasterSource raster = m_settings.EncodeJob.RasterSource;
            if (raster != null && raster.InputImageProps != null)
                eiColorSpace = raster.InputImageProps.ColorSpace;
            string[] names = null;
            if (eiColorSpace == ColorSpaceType.RGB)
                names = new string[] { "LIST_TRANSPARENCY_RED", "LIST_TRANSPARENCY_GREEN", "LIST_TRANSPARENCY_BLUE" };
            else if (eiColorSpace == ColorSpaceType.COLORSPACE_CMYK)
                names = new string[] { "LIST_TRANSPARENCY_CYAN", "LIST_TRANSPARENCY_MAGENTA", "LIST_TRANSPARENCY_YELLOW", "LIST_TRANSPARENCY_BLACK" };
            // Bands past the named ones fall through to a 1-based number: for an RGB input, band
            // index 3 gets the band label followed by " 4".
            if (names != null && iBand < names.Length)
                return Strings.GetString(names[iBand]);
            return Strings.GetString("LIST_TRANSPARENCY_BAND") + " " + (iBand + 1);
        }

        /// <summary>
        /// Colour bands of the first job's input when all jobs have the same number; 0 otherwise.
        /// </summary>
        private int GetNumInputBands()
        {
            MRasterSource raster = m_settings.EncodeJob.RasterSource;
            // 0 is returned when the jobs differ in band count or the first job has no input
            // properties. Callers read 0 as "no band controls", e.g. RefreshTargetBands shows no
            // boxes and the transparency lists get no rows.
            if (m_selection.eiMSNumberOfBands != MultiStateENUM.MST_SAME || raster == null || raster.InputImageProps == null)
                return 0;
            return raster.InputImageProps.NumBandsWithoutAlpha;
        }

        //---------- OUTPUT TAB ----------//

        private void RefreshOutputOptionsGroup()
        {
            // Saves the flag and restores it at the end rather than clearing it, so a refresh
            // called from inside another refresh does not end the outer one's suppression early.
            // Every refresh and initialize method here follows this pattern.
            bool bSave = m_bIgnoreChange;
            m_bIgnoreChange = true;

            // MULTI_NOVALUE is passed when an option does not apply to the selection, e.g. test
            // encode unless MG3 jobs are present. Otherwise the jobs' shared or differing state is
            // passed with the first job's value.
            SetCheckBoxState(ChkTestEncode, m_selection.bHasMG3Jobs ? m_selection.eiMSTestEncode : MultiStateENUM.MULTI_NOVALUE,
                GetEncodeValue("TestEncode", false));
            // The 8-bit box is in the same-state only when jobs are selected and not all inputs
            // are floating point. It is checked when m_pixelParams already asks for unsigned 8-bit
            // data.
            SetCheckBoxState(ChkConvertTo8Bit, (m_selection.iSelectedJobs > 0 && !m_selection.bAllInputsAreFloatingPoint) ? MultiStateENUM.MST_SAME : MultiStateENUM.MULTI_NOVALUE,
                m_pixelParams.DataType == PixelDataTypeENUM.GE_DT_UINT8);
            // Bounds are written beside the MrSID and JPEG 2000 outputs.
            bool bBounds = m_selection.bHasMG2Jobs || m_selection.bHasMG3Jobs || m_selection.bHasMG4Jobs ||
                m_selection.bHasJP2Jobs || m_selection.bHasGMLJP2Jobs;
            SetCheckBoxState(ChkGenerateBoundsShapefile, bBounds ? m_selection.eiMSGenerateBoundsShapefile : MultiStateENUM.MULTI_NOVALUE,
                GetEncodeValue("GenerateBoundsShapefile", false));
            SetCheckBoxState(ChkWatermark, m_selection.HasEncodeJobs() ? m_selection.eiMSWatermarkFile : MultiStateENUM.MULTI_NOVALUE,
                GetEncodeValue("Watermark", false));
            // The watermark file shares the watermark state, so a path is shown only when the jobs
            // agree on it.
            SetEditText(EditWatermarkFile, m_selection.eiMSWatermarkFile, GetEncodeValue<string>("WatermarkFile", null));
            // Called directly because the check box's CheckStateChanged handler, which also calls
            // it, runs only when the state actually changes.
            EnableWatermark();

            // Only a MrSID composite input can be flattened.
            GroupFlatten.Enabled = m_selection.bHasCompositeInput;
            // Without a composite input the flatten box gets MULTI_NOVALUE, and its group is
            // disabled as well.
            SetCheckBoxState(ChkFlattenMosaic, m_selection.bHasCompositeInput ? m_selection.eiMSFlattenMosaic : MultiStateENUM.MULTI_NOVALUE,
                GetEncodeValue("FlattenMosaic", false));
            // Must follow the flatten box being set, since the size box's state follows that box.
            SetFlattenSizeState();

            m_bIgnoreChange = bSave;
        }

        private void EnableWatermark()
        {
            // The file controls are on only when the box is enabled and fully checked. An
            // indeterminate box, where jobs differ, leaves them off.
            bool bEnable = ChkWatermark.Enabled && ChkWatermark.CheckState == CheckState.Checked;
            EditWatermarkFile.Enabled = bEnable;
            BtnBrowseWatermark.Enabled = bEnable;
        }

        /// <summary>
        /// The multi-segment box shows the opposite of the jobs' flat NITF setting; flat is the
        /// default.
        /// </summary>
        private void SetNITFMultiCheckBoxState()
        {
            SetCheckBoxState(ChkNITFMulti, m_selection.eiMSFlatNITF, !GetEncodeValue("FlatNITF", true));
        }

        private bool ValidateOutputTab()
        {
            double dValue;
            // The file is checked only when the user touched the watermark box or path and the
            // watermark is on. An empty path fails File.Exists and is refused.
            if (ChkWatermark.Enabled && ChkWatermark.CheckState == CheckState.Checked &&
                (m_selection.bWatermarkDirty || m_selection.bWatermarkFileDirty) &&
                !File.Exists(EditWatermarkFile.Text.Trim()))
            {
                ShowValidationMessage(Strings.GetString("VAL_INVALIDWATERMARK_MSG"), Strings.GetString("VAL_INVALIDVALUE_LABEL"),
                    TabPageOutput, EditWatermarkFile);
                return false;
            }
            // The flatten size is checked only after a flatten change and only while its box is
            // enabled. It must be a whole number of at least 1.
            if (m_selection.bFlattenMosaicDirty && EditFlattenSize.Enabled &&
                !GetEditNumber(EditFlattenSize, TabPageOutput, 1, int.MaxValue, true, out dValue))
                return false;
            // An empty multi-resolution box is skipped. The TextChanged handlers below write only
            // positive numbers to the shared parameters, so an empty box leaves the stored value
            // as it is.
            if (EditMultiresBlockSize.Enabled && EditMultiresBlockSize.Text.Length > 0 &&
                !GetEditNumber(EditMultiresBlockSize, TabPageOutput, 1, int.MaxValue, true, out dValue))
                return false;
            if (EditMultiresXRes.Enabled && EditMultiresXRes.Text.Length > 0 &&
                !GetEditNumber(EditMultiresXRes, TabPageOutput, 0, double.MaxValue, false, out dValue))
                return false;
            if (EditMultiresYRes.Enabled && EditMultiresYRes.Text.Length > 0 &&
                !GetEditNumber(EditMultiresYRes, TabPageOutput, 0, double.MaxValue, false, out dValue))
                return false;
            return true;
        }

        private void CopyOutputTabData(ref EncodeSettings settings)
        {
            // Only values whose dirty flag a handler set are written; every other setting in
            // settings is left as it is.
            if (m_selection.bTestEncodeDirty)
                SetEncodeValue(settings, "TestEncode", ChkTestEncode.Checked);
            if (m_selection.bGenerateBoundsShapefileDirty)
                SetEncodeValue(settings, "GenerateBoundsShapefile", ChkGenerateBoundsShapefile.Checked);
            if (m_selection.bWatermarkDirty)
                SetEncodeValue(settings, "Watermark", ChkWatermark.Checked);
            if (m_selection.bWatermarkFileDirty)
                SetEncodeValue(settings, "WatermarkFile", EditWatermarkFile.Text.Trim());
            // The box is the inverse of FlatNITF: checked (multi-segment) writes false.
            if (m_selection.bFlatNITFDirty)
                SetEncodeValue(settings, "FlatNITF", ChkNITFMulti.CheckState != CheckState.Checked);
            if (m_selection.bFlattenMosaicDirty)
            {
                // The flatten size goes to m_rowCacheParams rather than into settings.
                // EditMultiresBlockSize_TextChanged writes the same Blocksize field, so the later
                // of the two writes is the one kept.
                SetEncodeValue(settings, "FlattenMosaic", ChkFlattenMosaic.Checked);
                // The flattened image is written in blocks of this many rows.
                if (EditFlattenSize.Enabled)
                    m_rowCacheParams.Blocksize = GetEditInt(EditFlattenSize);
            }
        }

        private void ChkTestEncode_CheckStateChanged(object sender, EventArgs e)
        {
            // User changes set the state to MULTI_VARY and the dirty flag, so the Copy step writes
            // the box's value. Changes made during a refresh, with m_bIgnoreChange raised, mark
            // nothing.
            if (!m_bIgnoreChange)
            {
                m_selection.eiMSTestEncode = MultiStateENUM.MULTI_VARY;
                m_selection.bTestEncodeDirty = true;
            }
        }

        private void ChkGenerateBoundsShapefile_CheckStateChanged(object sender, EventArgs e)
        {
            if (!m_bIgnoreChange)
            {
                m_selection.eiMSGenerateBoundsShapefile = MultiStateENUM.MULTI_VARY;
                m_selection.bGenerateBoundsShapefileDirty = true;
            }
        }

        private void ChkWatermark_CheckStateChanged(object sender, EventArgs e)
        {
            // The file controls follow the box even during a refresh. Only the watermark's dirty
            // flag is set here; the file keeps its own flag.
            EnableWatermark();
            if (!m_bIgnoreChange)
            {
                m_selection.bWatermarkDirty = true;
            }
        }

        private void BtnBrowseWatermark_Click(object sender, EventArgs e)
        {
            // The dialog is disposed on leaving the block. It starts at the path already typed and
            // accepts only existing files. Cancelling leaves the box unchanged.
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.CheckFileExists = true;
                dlg.Filter = Strings.GetString("ALL_FILTER");
                dlg.FileName = EditWatermarkFile.Text;
                if (dlg.ShowDialog(this) == DialogResult.OK)
                    EditWatermarkFile.Text = dlg.FileName;
            }
        }

        private void ChkNITFMulti_CheckStateChanged(object sender, EventArgs e)
        {
            if (!m_bIgnoreChange)
            {
                m_selection.eiMSFlatNITF = MultiStateENUM.MULTI_VARY;
                m_selection.bFlatNITFDirty = true;
            }
        }

        private void ChkFlattenMosaic_CheckStateChanged(object sender, EventArgs e)
        {
            // The size box follows the flatten box before the ignore test, so it stays in step
            // during refreshes too.
            SetFlattenSizeState();
            if (!m_bIgnoreChange)
            {
                m_selection.eiMSFlattenMosaic = MultiStateENUM.MULTI_VARY;
                m_selection.bFlattenMosaicDirty = true;
            }
        }

        private void EditFlattenSize_TextChanged(object sender, EventArgs e)
        {
            // Typing a size counts as a flatten change, so CopyOutputTabData writes FlattenMosaic
            // along with the size.
            if (!m_bIgnoreChange)
            {
                m_selection.bFlattenMosaicDirty = true;
            }
        }

        /// <summary>
        /// The multi-resolution values go to the jobs as they are typed; text that is no positive
        /// number is left for ValidateOutputTab to refuse.
        /// </summary>
        private void EditMultiresBlockSize_TextChanged(object sender, EventArgs e)
        {
            int iValue;
            // Takes effect as typed rather than on Copy: "256" sets 256 at once, while "0" or
            // "abc" is ignored and the last good value stays.
            if (!m_bIgnoreChange && int.TryParse(EditMultiresBlockSize.Text.Trim(), out iValue) && iValue > 0)
            {
                m_rowCacheParams.Blocksize = iValue;
            }
        }

        private void EditMultiresXRes_TextChanged(object sender, EventArgs e)
        {
            double dValue;
            // Text that parses to a positive number replaces the magnitude. With a stored −0.5,
            // typing 2 stores −2; with a stored 0.5 it stores 2.
            if (!m_bIgnoreChange && double.TryParse(EditMultiresXRes.Text.Trim(), out dValue) && dValue > 0)
            {
                // The box shows the magnitude; the stored sign is kept.
                m_multiWarpParams.XResolution = (m_multiWarpParams.XResolution < 0) ? -dValue : dValue;
            }
        }

        private void EditMultiresYRes_TextChanged(object sender, EventArgs e)
        {
            double dValue;
            // The same sign-keeping rule as for X: a negative stored resolution stays negative
            // whatever magnitude is typed.
            if (!m_bIgnoreChange && double.TryParse(EditMultiresYRes.Text.Trim(), out dValue) && dValue > 0)
            {
                m_multiWarpParams.YResolution = (m_multiWarpParams.YResolution < 0) ? -dValue : dValue;
            }
        }

        //---------- ENCODE TAB ----------//

        private void InitializeEncodeTab()
        {
            bool bSave = m_bIgnoreChange;
            m_bIgnoreChange = true;

            // With no jobs selected the tab is disabled and none of its controls are filled.
            if (m_selection.iSelectedJobs == 0)
            {
                m_eiEncodeTabEnabled = EnableTabsENUM.Disable;
            }
            else
            {
                // The colour-space choices are rebuilt from the selection before one is selected.
                Module1.UpdateColorSpaceOptions(ComboTargetSpace, m_selection);
                // The target space is kept as an int, SAMEASSOURCE when unset. Jobs that disagree
                // leave no item selected.
                if (EncodeValuesAgree("TargetColorSpace"))
                    Module1.SelectColorSpace(ComboTargetSpace, (TargetColorSpaceENUM)GetEncodeValue("TargetColorSpace", (int)TargetColorSpaceENUM.SAMEASSOURCE));
                else
                    ComboTargetSpace.SelectedIndex = -1;
                // An empty label means the jobs differ in band count or have no input properties.
                LabelNumNonAlphaBands.Text = (GetNumInputBands() > 0) ? Convert.ToString(GetNumInputBands()) : "";
                // Must follow the colour-space selection, since the number and names of band boxes
                // come from it.
                RefreshTargetBands();
                // Multispectral options need an all-MG4 selection that includes multiband images.
                BtnMultispectralDlg.Enabled = m_selection.HasOnlyMG4Jobs() && m_selection.bHasMultibandImages;
                SetCheckBoxState(ChkUseColorTransform, m_selection.HasOnlyMG4Jobs() ? m_selection.eiMSApplyColorTransform : MultiStateENUM.MULTI_NOVALUE,
                    GetEncodeValue("ApplyColorTransform", false));
                // Called last so the tab's remaining controls see the selections just made.
                RefreshEncodeTab();
            }

            m_bIgnoreChange = bSave;
        }

        /// <summary>
        /// Target band boxes: one per band of the chosen colour space (one per input band for the
        /// input's own space), each offering the input bands and showing the jobs' band map.
        /// </summary>
        private void RefreshTargetBands()
        {
            // Parallel arrays, so at most four target bands can be shown whatever the colour
            // space.
            ComboBox[] combos = { ComboTargetBand1, ComboTargetBand2, ComboTargetBand3, ComboTargetBand4 };
            Label[] labels = { LabelTargetBand1, LabelTargetBand2, LabelTargetBand3, LabelTargetBand4 };
            int iInputBands = GetNumInputBands();
            int iTargetBands;
            string[] names;
            // Grayscale, RGB and CMYK fix the box count and names. Any other choice keeps the
            // input's own band count and labels each box with the input band's name.
            switch (Module1.GetSelectedColorSpace(ComboTargetSpace))
            {
                case TargetColorSpaceENUM.GRAYSCALE:
                    iTargetBands = 1;
                    names = new string[] { "LIST_TRANSPARENCY_BAND" };
                    break;
                case TargetColorSpaceENUM.RGB:
                    iTargetBands = 3;
                    names = new string[] { "LIST_TRANSPARENCY_RED", "LIST_TRANSPARENCY_GREEN", "LIST_TRANSPARENCY_BLUE" };
                    break;
                case TargetColorSpaceENUM.CMYK:
                    iTargetBands = 4;
                    names = new string[] { "LIST_TRANSPARENCY_CYAN", "LIST_TRANSPARENCY_MAGENTA", "LIST_TRANSPARENCY_YELLOW", "LIST_TRANSPARENCY_BLACK" };
                    break;
                default:
                    iTargetBands = iInputBands;
                    names = null;
                    break;
            }
            // When the jobs disagree on band count, no boxes are shown even for a fixed colour
            // space.
            if (iInputBands == 0)
                iTargetBands = 0;

            // The band map must cover every box shown before a box can write its entry.
            int[] bandMap = m_pixelParams.BandMap;
            int iShown = Math.Min(iTargetBands, combos.Length);
            // A short or missing map is widened to the shown box count, keeping existing entries
            // and defaulting the rest to the same input band, capped at the last one. For a 4-band
            // input and RGB target, no map gives [0,1,2] and [2] gives [2,1,2]. A 1-band input to
            // RGB gives [0,0,0]. A longer map is kept as it is.
            if (iShown > 0 && (bandMap == null || bandMap.Length < iShown))
            {
                int[] newMap = new int[iShown];
                for (int i = 0; i < iShown; i++)
                    newMap[i] = (bandMap != null && i < bandMap.Length) ? bandMap[i] : Math.Min(i, iInputBands - 1);
                m_pixelParams.BandMap = newMap;
                bandMap = newMap;
            }

            for (int i = 0; i < combos.Length; i++)
            {
                // Every box is cleared, and boxes past the shown count are disabled along with
                // their labels.
                combos[i].Items.Clear();
                bool bShow = i < iShown;
                combos[i].Enabled = bShow;
                labels[i].Enabled = bShow;
                if (!bShow)
                    continue;
                // Each shown box offers every input band, so any input band can feed any target
                // band.
                for (int b = 0; b < iInputBands; b++)
                    combos[i].Items.Add(GetBandLabel(b));
                // Named colour-space bands use their names. Otherwise the input band's own label
                // is used, e.g. for the source's own space.
                labels[i].Text = ((names != null && i < names.Length) ? Strings.GetString(names[i]) : GetBandLabel(i)) + ":";
                // A map entry outside the input's bands leaves the box with no selection.
                combos[i].SelectedIndex = (bandMap[i] >= 0 && bandMap[i] < iInputBands) ? bandMap[i] : -1;
            }
        }

        private void ComboTargetSpace_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // Only committed user choices reach here; refreshes set the box programmatically,
            // which does not raise SelectionChangeCommitted.
            if (!m_bIgnoreChange)
            {
                // The colour space is kept by each job, as the band map is.
                int iSpace = (int)Module1.GetSelectedColorSpace(ComboTargetSpace);
                // The space is written to every job and to m_settings at once rather than through
                // a dirty flag, so no Copy step carries it.
                foreach (MEncodeJob job in m_jobs)
                    JobListWrapper.SetEncodeValue(job, "TargetColorSpace", iSpace);
                SetEncodeValue(m_settings, "TargetColorSpace", iSpace);
                ResetColorBalancing();

                // The band boxes are rebuilt with changes suppressed, so filling them does not
                // count as the user picking bands.
                bool bSave = m_bIgnoreChange;
                m_bIgnoreChange = true;
                RefreshTargetBands();
                m_bIgnoreChange = bSave;
            }
        }

        private void ChkUseColorTransform_CheckStateChanged(object sender, EventArgs e)
        {
            if (!m_bIgnoreChange)
            {
                m_selection.eiMSApplyColorTransform = MultiStateENUM.MULTI_VARY;
                m_selection.bMG4ApplyColorTransformDirty = true;
            }
        }

        private bool ValidateEncodeTab()
        {
            double dValue;
            // The band boxes are checked only when the encode tab is shown and enabled;
            // ValidateTargetBand is stopped at the first box it refuses.
            if (IsTabInControl(TabPageEncode) && TabPageEncode.Enabled)
            {
                string stMsg = Strings.GetString("VAL_INVALIDTARGETBAND_MSG");
                if (!ValidateTargetBand(ComboTargetBand1, stMsg) || !ValidateTargetBand(ComboTargetBand2, stMsg) ||
                    !ValidateTargetBand(ComboTargetBand3, stMsg) || !ValidateTargetBand(ComboTargetBand4, stMsg))
                    return false;
            }
            // The number of levels is checked against the slider's range, 1 to the image's level
            // count set in RefreshZoomLevelGroup, and only while the levels option is chosen.
            if (m_selection.bNumLevelsDirty && RadioZoomLevels.Checked &&
                !GetEditNumber(EditZoomLevels, TabPageZoom, SliderZoomLevels.Minimum, SliderZoomLevels.Maximum, true, out dValue))
                return false;
            // The thumbnail size must be a whole number of at least 1 when that option is chosen
            // and was changed.
            if (m_selection.bThumbnailSizeDirty && RadioThumbnail.Checked &&
                !GetEditNumber(EditThumbnail, TabPageZoom, 1, int.MaxValue, true, out dValue))
                return false;
            return true;
        }

        private void CopyEncodeTabData(ref EncodeSettings settings)
        {
            if (m_selection.bZoomLevelFormatDirty)
                SetEncodeValue(settings, "ZoomLevelFormat", RadioThumbnail.Checked ? 2 : (RadioZoomLevels.Checked ? 1 : 0));
            if (m_selection.bNumLevelsDirty)
                SetEncodeValue(settings, "NumLevels", SliderZoomLevels.Value);
            int iThumbnail;
            // A thumbnail size is written only when the text is a positive whole number; anything
            // else leaves the stored size alone.
            if (m_selection.bThumbnailSizeDirty && int.TryParse(EditThumbnail.Text.Trim(), out iThumbnail) && iThumbnail > 0)
                SetEncodeValue(settings, "ThumbnailSize", iThumbnail);
            if (m_selection.bMG4ApplyColorTransformDirty)
                SetEncodeValue(settings, "ApplyColorTransform", ChkUseColorTransform.Checked);
        }

        //---------- ZOOM LEVELS AND RESAMPLING ----------//

        /// <summary>
        /// Zoom levels: the most the image has (0), a number of levels (1) or the levels that
        /// bring it to a thumbnail size (2).
        /// </summary>
        private void RefreshZoomLevelGroup()
        {
            bool bSave = m_bIgnoreChange;
            m_bIgnoreChange = true;

            // Zero levels (unreadable input) disables the whole group.
            int iMaxLevels = GetNumImageLevels();
            bool bEnable = m_selection.HasEncodeJobs() && iMaxLevels > 0;
            GroupZoomLevels.Enabled = bEnable;
            if (bEnable)
            {
                SliderZoomLevels.SetRange(1, iMaxLevels);
                int iFormat = GetEncodeValue("ZoomLevelFormat", 0);
                // When the jobs disagree on the format, no radio button is checked.
                bool bSame = (m_selection.eiMSZoomLevelFormat == MultiStateENUM.MST_SAME);
                RadioMaxZoomLevels.Checked = bSame && iFormat == 0;
                RadioZoomLevels.Checked = bSame && iFormat == 1;
                RadioThumbnail.Checked = bSame && iFormat == 2;
                // Jobs that disagree on the number of levels, or leave it unset, start at the
                // image's maximum.
                SetZoomLevelSliderValue(m_selection.eiMSNumLevels == MultiStateENUM.MST_SAME ? GetEncodeValue("NumLevels", iMaxLevels) : iMaxLevels);
                // Called explicitly because the slider's ValueChanged handler does nothing while
                // changes are ignored.
                ZoomLevelSliderToEdit();
                int iThumbnail = GetEncodeValue("ThumbnailSize", 0);
                // A size of 0 or sizes that differ between jobs leave the box empty.
                EditThumbnail.Text = (m_selection.eiMSThumbnailSize == MultiStateENUM.MST_SAME && iThumbnail > 0) ? Convert.ToString(iThumbnail) : "";
            }
            // Runs whether or not the group is enabled, so a disabled group also leaves its boxes
            // and slider disabled.
            EnableZoomLevelControls();
            UpdateActualThumbSize();

            m_bIgnoreChange = bSave;
        }

        private void EnableZoomLevelControls()
        {
            bool bEnable = GroupZoomLevels.Enabled;
            // The slider and its box work only with the levels option, the thumbnail box only with
            // the thumbnail option.
            EditZoomLevels.Enabled = bEnable && RadioZoomLevels.Checked;
            SliderZoomLevels.Enabled = bEnable && RadioZoomLevels.Checked;
            EditThumbnail.Enabled = bEnable && RadioThumbnail.Checked;
        }

        /// <summary>
        /// The size of the smallest level the chosen zoom levels give, for one job.
        /// </summary>
        private unsafe void UpdateActualThumbSize()
        {
            int iWidth, iHeight, iThumbWidth = 0, iThumbHeight = 0, iThumbnail;
            long lRowBytes;
            // The size is shown only for a single job with readable input and an enabled group;
            // otherwise the label is cleared.
            if (!m_bSingleJob || !GroupZoomLevels.Enabled || !GetImageDims(out iWidth, out iHeight, out lRowBytes))
            {
                LabelActualThumbSize.Text = "";
                return;
            }
            if (RadioThumbnail.Checked && int.TryParse(EditThumbnail.Text.Trim(), out iThumbnail) && iThumbnail > 0)
            {
                // The width comes from Module1 for the first job's output format. The height keeps
                // the input's aspect: a 4000×3000 input with width 200 gives height 150.
                iThumbWidth = Module1.GetThumbnailWidth(iWidth, iHeight, iThumbnail, m_settings.getOutputFormat());
                iThumbHeight = (int)Math.Round((double)iThumbWidth * iHeight / iWidth);
            }
            else
            {
                // The maximum-levels option uses the slider's maximum. The number of reductions
                // passed on is levels minus one, e.g. 5 levels gives 4.
                int iLevels = RadioZoomLevels.Checked ? SliderZoomLevels.Value : SliderZoomLevels.Maximum;
                Module1.CalculateThumbnailDimensions(iWidth, iHeight, iLevels - 1, &iThumbWidth, &iThumbHeight);
            }
            LabelActualThumbSize.Text = string.Format(Strings.GetString("LABEL_ACTUAL_SIZE"), iThumbWidth, iThumbHeight);
        }

        private void ZoomLevelFormatChanged(RadioButton radio)
        {
            EnableZoomLevelControls();
            // Both the radio being unchecked and the one being checked raise CheckedChanged. Only
            // the checked one marks the change, so one click counts once. The enable step runs for
            // both so the controls always follow the current choice.
            if (!m_bIgnoreChange && radio.Checked)
            {
                m_selection.eiMSZoomLevelFormat = MultiStateENUM.MULTI_VARY;
                m_selection.bZoomLevelFormatDirty = true;
                UpdateActualThumbSize();
                RefreshMG2EstimatedMemoryZoom();
            }
        }

        private void RadioMaxZoomLevels_CheckedChanged(object sender, EventArgs e)
        {
            ZoomLevelFormatChanged(RadioMaxZoomLevels);
        }

        private void RadioZoomLevels_CheckedChanged(object sender, EventArgs e)
        {
            ZoomLevelFormatChanged(RadioZoomLevels);
        }

        private void RadioThumbnail_CheckedChanged(object sender, EventArgs e)
        {
            ZoomLevelFormatChanged(RadioThumbnail);
        }

        private void SliderZoomLevels_ValueChanged(object sender, EventArgs e)
        {
            // During a refresh the box is synced by the refresh itself, so only user moves copy
            // the value to the box and mark it changed.
            if (!m_bIgnoreChange)
            {
                ZoomLevelSliderToEdit();
                m_selection.eiMSNumLevels = MultiStateENUM.MULTI_VARY;
                m_selection.bNumLevelsDirty = true;
                UpdateActualThumbSize();
                RefreshMG2EstimatedMemoryZoom();
            }
        }

        /// <summary>
        /// Commits the typed number of levels to the slider, which keeps it in range; the box then
        /// shows the slider's value. Called with null event args on Enter.
        /// </summary>
        private void EditZoomLevels_Leave(object sender, EventArgs e)
        {
            int iValue;
            // A disabled box or text that is not a whole number leaves the slider alone. Either
            // way the box is then rewritten from the slider, so text like "abc" or a number past
            // the slider's range is replaced by the slider's value.
            if (EditZoomLevels.Enabled && int.TryParse(EditZoomLevels.Text.Trim(), out iValue))
            {
                SetZoomLevelSliderValue(iValue);
                m_selection.eiMSNumLevels = MultiStateENUM.MULTI_VARY;
                m_selection.bNumLevelsDirty = true;
            }
            ZoomLevelSliderToEdit();
            UpdateActualThumbSize();
        }

        private void EditThumbnail_Leave(object sender, EventArgs e)
        {
            // Any non-empty text marks the size as changed; validation and CopyEncodeTabData
            // decide whether it is a usable number.
            if (EditThumbnail.Enabled && EditThumbnail.Text.Trim().Length > 0)
            {
                m_selection.eiMSThumbnailSize = MultiStateENUM.MULTI_VARY;
                m_selection.bThumbnailSizeDirty = true;
            }
            UpdateActualThumbSize();
        }

        /// <summary>
        /// Resampling reduces the output by a power of two, one factor per level the input has.
        /// </summary>
        private void InitializeResampleGroup()
        {
            bool bSave = m_bIgnoreChange;
            m_bIgnoreChange = true;
            // The removal choices are built from the image's level count before the group reads
            // them.
            InitializeRemoveLevelsCombo(GetNumImageLevels());
            RefreshResampleGroup();
            m_bIgnoreChange = bSave;
        }

        private void RefreshResampleGroup()
        {
            bool bSave = m_bIgnoreChange;
            m_bIgnoreChange = true;

            // The group needs encode jobs and at least one removal choice.
            bool bEnable = m_selection.HasEncodeJobs() && ComboRemoveLevels.Items.Count > 0;
            GroupResample.Enabled = bEnable;
            int iLevels = GetEncodeValue("RemoveNumLevels", 0);
            // A stored count above 0 means resampling is on.
            SetCheckBoxState(ChkResample, bEnable ? m_selection.eiMSRemoveNumLevels : MultiStateENUM.MULTI_NOVALUE, iLevels > 0);
            bool bResample = ChkResample.Enabled && ChkResample.CheckState == CheckState.Checked;
            ComboRemoveLevels.Enabled = bResample;
            LabelRemoveLevels.Enabled = bResample;
            if (bResample)
                SetRemoveLevelsComboValue(Math.Min(iLevels, ComboRemoveLevels.Items.Count));

            m_bIgnoreChange = bSave;
        }

        private void ChkResample_CheckStateChanged(object sender, EventArgs e)
        {
            bool bResample = ChkResample.Enabled && ChkResample.CheckState == CheckState.Checked;
            ComboRemoveLevels.Enabled = bResample;
            LabelRemoveLevels.Enabled = bResample;
            if (!m_bIgnoreChange)
            {
                // Turning resampling on with nothing selected picks the first choice, so the Copy
                // step has a value to write.
                if (bResample && ComboRemoveLevels.SelectedIndex < 0 && ComboRemoveLevels.Items.Count > 0)
                    ComboRemoveLevels.SelectedIndex = 0;
                m_selection.eiMSRemoveNumLevels = MultiStateENUM.MULTI_VARY;
                m_selection.bRemoveNumLevelsDirty = true;
            }
        }

        private void ComboRemoveLevels_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (!m_bIgnoreChange)
            {
                m_selection.eiMSRemoveNumLevels = MultiStateENUM.MULTI_VARY;
                m_selection.bRemoveNumLevelsDirty = true;
            }
        }

        private void CopyOptimizeTabData(ref EncodeSettings settings)
        {
            if (m_selection.bRemoveNumLevelsDirty)
                SetEncodeValue(settings, "RemoveNumLevels", ChkResample.Checked ? GetRemoveLevelsComboValue() : 0);
        }

        //---------- MG2 ADVANCED ----------//

        private void RefreshAdvancedMG2Group()
        {
            bool bSave = m_bIgnoreChange;
            m_bIgnoreChange = true;

            // The weight and gamma states are shared with the MG3/MG4 page, which shows the same
            // settings in its own boxes.
            SetEditText(EditMG2Weight, m_selection.eiMSWeight, GetEncodeValue<object>("Weight", null));
            SetEditText(EditMG2Gamma, m_selection.eiMSGamma, GetEncodeValue<object>("Gamma", null));
            // Checked: the jobs use the block size in the box rather than the default one.
            SetCheckBoxState(ChkMG2BlockSize, m_selection.eiMSMG2DefBlockSize, !GetEncodeValue("MG2DefBlockSize", true));
            // The size box is usable only when the box is fully checked; an indeterminate state,
            // where jobs differ, leaves it off.
            EditMG2BlockSize.Enabled = (ChkMG2BlockSize.CheckState == CheckState.Checked);
            SetEditText(EditMG2BlockSize, m_selection.eiMSMG2BlockSize, GetEncodeValue<object>("MG2BlockSize", null));
            SetCheckBoxState(ChkDither, m_selection.eiMSDither, GetEncodeValue("Dither", false));
            SetCheckBoxState(ChkStatistics, m_selection.eiMSStatistics, GetEncodeValue("Statistics", false));
            RefreshMG2EstimatedMemory();

            m_bIgnoreChange = bSave;
        }

        /// <summary>
        /// MG2 keeps the whole image while encoding, or one block of rows when a block size is set.
        /// </summary>
        private void RefreshMG2EstimatedMemory()
        {
            int iWidth, iHeight, iRows;
            long lRowBytes;
            long lBytes = 0;
            if (GetImageDims(out iWidth, out iHeight, out lRowBytes))
            {
                // The typed block size counts only when the box is checked and the text is a
                // positive whole number; otherwise the whole height is used. At 3,000 bytes per
                // row and 10,000 rows, a block of 512 shows "1.5 MB" and no block shows "28.6 MB".
                if (!(ChkMG2BlockSize.CheckState == CheckState.Checked && int.TryParse(EditMG2BlockSize.Text.Trim(), out iRows) && iRows > 0))
                    iRows = iHeight;
                lBytes = lRowBytes * Math.Min(iRows, iHeight);
            }
            ShowEstimatedMemory(StaticMG2EstimatedMemory, lBytes);
        }

        private bool ValidateAdvancedMG2()
        {
            double dValue;
            // A hidden page has nothing to check, and its Copy step writes nothing either.
            if (m_eiMG2AdvancedTabEnabled == EnableTabsENUM.Hide)
                return true;
            // bWeightDirty and bGammaDirty are the flags the MG3/MG4 page also uses, so each page
            // checks its own box under the same flags.
            if (m_selection.bWeightDirty && !GetEditNumber(EditMG2Weight, TabPageMG2Advanced, 0, double.MaxValue, false, out dValue))
                return false;
            if (m_selection.bGammaDirty && !GetEditNumber(EditMG2Gamma, TabPageMG2Advanced, 0, double.MaxValue, false, out dValue))
                return false;
            // The block size is checked only while its box is enabled, i.e. while the check box
            // asks for a size of its own.
            if (m_selection.bMG2BlockSizeDirty && EditMG2BlockSize.Enabled &&
                !GetEditNumber(EditMG2BlockSize, TabPageMG2Advanced, 1, int.MaxValue, true, out dValue))
                return false;
            return true;
        }

        private void CopyAdvancedMG2Data(ref EncodeSettings settings)
        {
            if (m_eiMG2AdvancedTabEnabled == EnableTabsENUM.Hide)
                return;
            if (m_selection.bWeightDirty)
                SetEncodeValue(settings, "Weight", GetEditFloat(EditMG2Weight));
            if (m_selection.bGammaDirty)
                SetEncodeValue(settings, "Gamma", GetEditFloat(EditMG2Gamma));
            // The check box is the inverse of MG2DefBlockSize: checked writes false, meaning the
            // typed size is used.
            if (m_selection.bMG2DefBlockSizeDirty)
                SetEncodeValue(settings, "MG2DefBlockSize", ChkMG2BlockSize.CheckState != CheckState.Checked);
            // The size is written only while its box is enabled; otherwise the jobs keep their
            // stored size.
            if (m_selection.bMG2BlockSizeDirty && EditMG2BlockSize.Enabled)
                SetEncodeValue(settings, "MG2BlockSize", GetEditInt(EditMG2BlockSize));
            if (m_selection.bDitherDirty)
                SetEncodeValue(settings, "Dither", ChkDither.Checked);
            if (m_selection.bStatisticsDirty)
                SetEncodeValue(settings, "Statistics", ChkStatistics.Checked);
        }

        //---------- MG3 / MG4 ADVANCED ----------//

        private void RefreshAdvancedMG3MG4Group()
        {
            bool bSave = m_bIgnoreChange;
            m_bIgnoreChange = true;

            SetEditText(EditWeight, m_selection.eiMSWeight, GetEncodeValue<object>("Weight", null));
            SetEditText(EditKWeight, m_selection.eiMSKWeight, GetEncodeValue<object>("KWeight", null));
            // The frequency balance box holds the Gamma setting, the same setting the MG2 page
            // shows as gamma.
            SetEditText(EditFreqBalance, m_selection.eiMSGamma, GetEncodeValue<object>("Gamma", null));
            SetEditText(EditSharpness, m_selection.eiMSSharpness, GetEncodeValue<object>("Sharpness", null));
            SetEditText(EditBlockSize, m_selection.eiMSMG3BlockSize, GetEncodeValue<object>("MG3BlockSize", null));
            SetEditText(EditStripHeight, m_selection.eiMSStripHeight, GetEncodeValue<object>("StripHeight", null));
            // The default PF_NOT_REQ matches neither radio, so neither is checked when the jobs
            // leave the filter unset or disagree.
            int iPipeFilter = GetEncodeValue("PipeFilter", (int)PipeFilterENUM.PF_NOT_REQ);
            bool bSame = (m_selection.eiMSPipeFilter == MultiStateENUM.MST_SAME);
            Radio1Pass.Checked = bSame && iPipeFilter == (int)PipeFilterENUM.PF_ONEPASS;
            Radio2Pass.Checked = bSame && iPipeFilter == (int)PipeFilterENUM.PF_TWOPASS;
            SetCheckBoxState(ChkOptimizable, m_selection.eiMSOptimizable, GetEncodeValue("Optimizable", false));
            // A dynamic range is selected only when all jobs share one; otherwise the combo shows
            // nothing.
            if (m_selection.eiMSDynamicRange == MultiStateENUM.MST_SAME)
                Module1.SelectDynamicRangeItem(ComboDynamicRange, GetEncodeValue("DynamicRange", 0));
            else
                ComboDynamicRange.SelectedIndex = -1;
            RefreshMG3MG4EstimatedMemory();

            m_bIgnoreChange = bSave;
        }

        /// <summary>
        /// MG3 and MG4 keep one strip of rows while encoding; the two-pass optimizer keeps two.
        /// </summary>
        private void RefreshMG3MG4EstimatedMemory()
        {
            int iWidth, iHeight, iRows;
            long lRowBytes;
            long lBytes = 0;
            if (GetImageDims(out iWidth, out iHeight, out lRowBytes))
            {
                // Without a positive typed strip height the default JPEG 2000 strip height is
                // used, and two-pass doubles the estimate. At 3,000 bytes per row, a strip of
                // 1,024 rows shows "2.9 MB" one-pass and "5.9 MB" two-pass.
                if (!(int.TryParse(EditStripHeight.Text.Trim(), out iRows) && iRows > 0))
                    iRows = Module1.DefaultJ2KStripHeight;
                lBytes = lRowBytes * Math.Min(iRows, iHeight) * (Radio2Pass.Checked ? 2 : 1);
            }
            ShowEstimatedMemory(StaticMG3EstimatedMemory, lBytes);
        }

        private bool ValidateAdvancedMG3MG4()
        {
            double dValue;
            if (m_eiMG3MG4AdvancedTabEnabled == EnableTabsENUM.Hide)
                return true;
            // The same 0-or-more rule applies to the four real-valued boxes. Each is checked only
            // when its setting was changed.
            if (m_selection.bWeightDirty && !GetEditNumber(EditWeight, TabPageMG3MG4Advanced, 0, double.MaxValue, false, out dValue))
                return false;
            if (m_selection.bKWeightDirty && !GetEditNumber(EditKWeight, TabPageMG3MG4Advanced, 0, double.MaxValue, false, out dValue))
                return false;
            if (m_selection.bGammaDirty && !GetEditNumber(EditFreqBalance, TabPageMG3MG4Advanced, 0, double.MaxValue, false, out dValue))
                return false;
            if (m_selection.bSharpnessDirty && !GetEditNumber(EditSharpness, TabPageMG3MG4Advanced, 0, double.MaxValue, false, out dValue))
                return false;
            // Block size and strip height are whole numbers of at least 1, checked only while
            // their boxes are enabled.
            if (m_selection.bMG3BlockSizeDirty && EditBlockSize.Enabled &&
                !GetEditNumber(EditBlockSize, TabPageMG3MG4Advanced, 1, int.MaxValue, true, out dValue))
                return false;
            if (m_selection.bStripHeightDirty && EditStripHeight.Enabled &&
                !GetEditNumber(EditStripHeight, TabPageMG3MG4Advanced, 1, int.MaxValue, true, out dValue))
                return false;
            return true;
        }

        private void CopyAdvancedMG3MG4Data(ref EncodeSettings settings)
        {
            if (m_eiMG3MG4AdvancedTabEnabled == EnableTabsENUM.Hide)
                return;
            if (m_selection.bWeightDirty)
                SetEncodeValue(settings, "Weight", GetEditFloat(EditWeight));
            if (m_selection.bKWeightDirty)
                SetEncodeValue(settings, "KWeight", GetEditFloat(EditKWeight));
            if (m_selection.bGammaDirty)
                SetEncodeValue(settings, "Gamma", GetEditFloat(EditFreqBalance));
            if (m_selection.bSharpnessDirty)
                SetEncodeValue(settings, "Sharpness", GetEditFloat(EditSharpness));
            if (m_selection.bMG3BlockSizeDirty && EditBlockSize.Enabled)
                SetEncodeValue(settings, "MG3BlockSize", GetEditInt(EditBlockSize));
            if (m_selection.bStripHeightDirty && EditStripHeight.Enabled)
                SetEncodeValue(settings, "StripHeight", GetEditInt(EditStripHeight));
            // Any change writes one of the two passes: two-pass when that radio is checked,
            // one-pass otherwise.
            if (m_selection.bPipeFilterDirty)
                SetEncodeValue(settings, "PipeFilter", (int)(Radio2Pass.Checked ? PipeFilterENUM.PF_TWOPASS : PipeFilterENUM.PF_ONEPASS));
            if (m_selection.bOptimizableDirty)
                SetEncodeValue(settings, "Optimizable", ChkOptimizable.Checked);
            // The combo's selection is converted back to the stored dynamic-range value by
            // Module1.
            if (m_selection.bDynamicRangeDirty)
                SetEncodeValue(settings, "DynamicRange", Module1.GetSelectedDynamicRange(ComboDynamicRange));
        }

        private void ComboDynamicRange_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (!m_bIgnoreChange)
            {
                m_selection.eiMSDynamicRange = MultiStateENUM.MULTI_VARY;
                m_selection.bDynamicRangeDirty = true;
            }
        }

        //---------- JPEG 2000 ADVANCED ----------//

        /// <summary>
        /// Values the jobs leave unset show the JPEG 2000 preferences, which are what an encode
        /// uses for them.
        /// </summary>
        private void RefreshAdvancedJ2KGroup()
        {
            bool bSave = m_bIgnoreChange;
            m_bIgnoreChange = true;
            Preferences prefs = Globals.PREFS;

            // Unset values fall back to the preference, so SetEditText gets a non-null value and
            // shows it whenever the jobs agree.
            SetEditText(EditJ2KStripHeight, m_selection.eiMSJ2KStripHeight, GetEncodeValue("J2KStripHeight", prefs.iJ2KStripHeight));
            if (m_selection.eiMSBitsOfPrecision == MultiStateENUM.MST_SAME)
                SetBitsOfPrecision(ref ComboJ2KBitsOfPrecision, GetEncodeValue("BitsOfPrecision", 0));
            else
                ComboJ2KBitsOfPrecision.SelectedIndex = -1;
            SetEditText(EditJ2KQualityLayers, m_selection.eiMSJ2KQualityLayers, GetEncodeValue("J2KQualityLayers", prefs.iJ2KQualityLayers));

            SetCheckBoxState(ChkJ2KUseTileSize, m_selection.eiMSJ2KUseTileSize, GetEncodeValue("J2KUseTileSize", prefs.bJ2KUseTileSize));
            SetEditText(EditJ2KTileSizeWidth, m_selection.eiMSJ2KTileSize, GetEncodeValue("J2KTileWidth", prefs.iJ2KTileWidth));
            SetEditText(EditJ2KTileSizeHeight, m_selection.eiMSJ2KTileSize, GetEncodeValue("J2KTileHeight", prefs.iJ2KTileHeight));
            // Tile size boxes work only while the tile-size box is fully checked; height follows
            // width.
            EditJ2KTileSizeWidth.Enabled = (ChkJ2KUseTileSize.CheckState == CheckState.Checked);
            EditJ2KTileSizeHeight.Enabled = EditJ2KTileSizeWidth.Enabled;

            SetCheckBoxState(ChkJ2KFlushPeriod, m_selection.eiMSJ2KUseFlushPeriod, GetEncodeValue("J2KUseFlushPeriod", prefs.bJ2KUseFlushPeriod));
            SetEditText(EditJ2KFlushPeriod, m_selection.eiMSJ2KFlushPeriod, GetEncodeValue("J2KFlushPeriod", prefs.iJ2KFlushPeriod));
            EditJ2KFlushPeriod.Enabled = (ChkJ2KFlushPeriod.CheckState == CheckState.Checked);

            if (m_selection.eiMSJ2KProgressionOrder == MultiStateENUM.MST_SAME)
                Module1.SelectProgressionOrder(ref ComboJ2KProgressionOrder,
                    (TelveLix.J2KProgressionOrder)GetEncodeValue("J2KProgressionOrder", (int)prefs.eiJ2KProgressionOrder));
            else
                ComboJ2KProgressionOrder.SelectedIndex = -1;

            SetEditText(EditJ2KCodeblockWidth, m_selection.eiMSJ2KCodeblockSize, GetEncodeValue("J2KCodeblockWidth", prefs.iJ2KCodeblockWidth));
            SetEditText(EditJ2KCodeblockHeight, m_selection.eiMSJ2KCodeblockSize, GetEncodeValue("J2KCodeblockHeight", prefs.iJ2KCodeblockHeight));

            int iTileParts = (int)prefs.eiJ2KTileParts;
            // The preferred tile parts are read as bits (1 for R, 2 for L, 4 for C), so a
            // preference of 5 defaults R and C to checked.
            SetCheckBoxState(ChkJ2KTilePartsR, m_selection.eiMSJ2KTilePartsR, GetEncodeValue("J2KTilePartsR", (iTileParts & 1) != 0));
            SetCheckBoxState(ChkJ2KTilePartsL, m_selection.eiMSJ2KTilePartsL, GetEncodeValue("J2KTilePartsL", (iTileParts & 2) != 0));
            SetCheckBoxState(ChkJ2KTilePartsC, m_selection.eiMSJ2KTilePartsC, GetEncodeValue("J2KTilePartsC", (iTileParts & 4) != 0));
            // Called after all three tile-part boxes are set.
            RefreshValidTileParts(false);

            SetCheckBoxState(ChkJ2KUsePLTMarkers, m_selection.eiMSJ2KPacketLengthMarkers, GetEncodeValue("J2KPacketLengthMarkers", prefs.bJ2KUsePacketLengthMarkers));
            SetCheckBoxState(ChkJ2KUse97Wavelet, m_selection.eiMSJ2K97Wavelet, GetEncodeValue("J2K97Wavelet", prefs.bJ2KUse97Wavelet));
            SetCheckBoxState(ChkJ2KTileLengthMarkers, m_selection.eiMSJ2KUseTileLengthMarkers, GetEncodeValue("J2KUseTileLengthMarkers", prefs.bJ2KUseTileLengthMarkers));
            SetEditText(EditJ2KTileLengthMarkers, m_selection.eiMSJ2KTileLengthMarkers, GetEncodeValue("J2KTileLengthMarkers", prefs.iJ2KTileLengthMarkers));
            EditJ2KTileLengthMarkers.Enabled = (ChkJ2KTileLengthMarkers.CheckState == CheckState.Checked);

            // Refreshed last, for the first job's output format.
            RefreshProfilesGroup((OutputFormatENUM)m_settings.getOutputFormat());

            m_bIgnoreChange = bSave;
        }

        /// <summary>
        /// Codeblock sides are powers of two from 4 to 1024 whose area is at most 4096 samples.
        /// </summary>
        private bool ValidateCodeblockSide(TextBox edit, int iOther)
        {
            double dValue;
            // The range check comes first, so the power-of-two test below sees only whole numbers
            // from 4 to 1024.
            if (!GetEditNumber(edit, TabPageJP2Advanced, 4, 1024, true, out dValue))
                return false;
            int iValue = (int)dValue;
            // A power of two has one bit set, so value & (value−1) is 0: 64 passes (64 & 63 = 0),
            // 48 fails (48 & 47 = 32). An iOther of 0 skips the area test. Otherwise 64×64 = 4096
            // passes and 128×64 = 8192 is refused.
            if ((iValue & (iValue - 1)) != 0 || (iOther > 0 && iValue * iOther > 4096))
            {
                ShowValidationMessage(Strings.GetString("VAL_INVALIDCODEBLOCK_MSG"), Strings.GetString("VAL_INVALIDVALUE_LABEL"), TabPageJP2Advanced, edit);
                return false;
            }
            return true;
        }

        private bool ValidateAdvancedJ2K()
        {
            double dValue;
            if (m_eiJP2AdvancedTabEnabled == EnableTabsENUM.Hide)
                return true;
            if (m_selection.bJ2KStripHeightDirty && EditJ2KStripHeight.Enabled &&
                !GetEditNumber(EditJ2KStripHeight, TabPageJP2Advanced, 1, int.MaxValue, true, out dValue))
                return false;
            // Quality layers range from 1 to 65535.
            if (m_selection.bJ2KQualityLayersDirty &&
                !GetEditNumber(EditJ2KQualityLayers, TabPageJP2Advanced, 1, 65535, true, out dValue))
                return false;
            if (m_selection.bJ2KTileSizeDirty && EditJ2KTileSizeWidth.Enabled)
            {
                // The tiles may not outnumber what a JPEG 2000 codestream can hold.
                int iWidth, iHeight;
                long lRowBytes;
                // The minimum side comes from GetMinJ2KTileSize for the first job's dimensions,
                // raised to at least 1. Unreadable input falls back to 1. Width and height are
                // held to the same minimum.
                int iMinTile = GetImageDims(out iWidth, out iHeight, out lRowBytes) ? Math.Max(1, GetMinJ2KTileSize(iWidth, iHeight)) : 1;
                if (!GetEditNumber(EditJ2KTileSizeWidth, TabPageJP2Advanced, iMinTile, int.MaxValue, true, out dValue) ||
                    !GetEditNumber(EditJ2KTileSizeHeight, TabPageJP2Advanced, iMinTile, int.MaxValue, true, out dValue))
                    return false;
            }
            if (m_selection.bJ2KFlushPeriodDirty && EditJ2KFlushPeriod.Enabled &&
                !GetEditNumber(EditJ2KFlushPeriod, TabPageJP2Advanced, 1, int.MaxValue, true, out dValue))
                return false;
            if (m_selection.bJ2KCodeblockSizeDirty)
            {
                int iHeight;
                // The width is checked together with the typed height for the area rule.
                // Unparsable height text leaves 0, which skips that rule for the width, and then
                // the height's own check refuses it.
                int.TryParse(EditJ2KCodeblockHeight.Text.Trim(), out iHeight);
                if (!ValidateCodeblockSide(EditJ2KCodeblockWidth, iHeight) || !ValidateCodeblockSide(EditJ2KCodeblockHeight, 0))
                    return false;
            }
            // Tile length markers range from 1 to 255.
            if (m_selection.bJ2KTileLengthMarkersDirty && EditJ2KTileLengthMarkers.Enabled &&
                !GetEditNumber(EditJ2KTileLengthMarkers, TabPageJP2Advanced, 1, 255, true, out dValue))
                return false;
            return true;
        }

        private void CopyAdvancedJ2KData(ref EncodeSettings settings)
        {
            if (m_eiJP2AdvancedTabEnabled == EnableTabsENUM.Hide)
                return;
            // Boxes guarded by Enabled are written only when the user could edit them; their
            // stored values stay otherwise.
            if (m_selection.bJ2KStripHeightDirty && EditJ2KStripHeight.Enabled)
                SetEncodeValue(settings, "J2KStripHeight", GetEditInt(EditJ2KStripHeight));
            if (m_selection.bBitsOfPrecisionDirty)
                SetEncodeValue(settings, "BitsOfPrecision", GetBitsOfPrecision(ComboJ2KBitsOfPrecision));
            if (m_selection.bJ2KQualityLayersDirty)
                SetEncodeValue(settings, "J2KQualityLayers", GetEditInt(EditJ2KQualityLayers));
            if (m_selection.bJ2KUseTileSizeDirty)
                SetEncodeValue(settings, "J2KUseTileSize", ChkJ2KUseTileSize.Checked);
            // Width and height share one dirty flag and are always written together.
            if (m_selection.bJ2KTileSizeDirty && EditJ2KTileSizeWidth.Enabled)
            {
                SetEncodeValue(settings, "J2KTileWidth", GetEditInt(EditJ2KTileSizeWidth));
                SetEncodeValue(settings, "J2KTileHeight", GetEditInt(EditJ2KTileSizeHeight));
            }
            if (m_selection.bJ2KUseFlushPeriodDirty)
                SetEncodeValue(settings, "J2KUseFlushPeriod", ChkJ2KFlushPeriod.Checked);
            if (m_selection.bJ2KFlushPeriodDirty && EditJ2KFlushPeriod.Enabled)
                SetEncodeValue(settings, "J2KFlushPeriod", GetEditInt(EditJ2KFlushPeriod));
            if (m_selection.bJ2KProgressionOrderDirty)
                SetEncodeValue(settings, "J2KProgressionOrder", (int)Module1.GetProgressionOrder(ComboJ2KProgressionOrder));
            // The codeblock width and height are written as a pair, as ValidateAdvancedJ2K checked
            // them together.
            if (m_selection.bJ2KCodeblockSizeDirty)
            {
                SetEncodeValue(settings, "J2KCodeblockWidth", GetEditInt(EditJ2KCodeblockWidth));
                SetEncodeValue(settings, "J2KCodeblockHeight", GetEditInt(EditJ2KCodeblockHeight));
            }
            if (m_selection.bJ2KTilePartsRDirty)
                SetEncodeValue(settings, "J2KTilePartsR", ChkJ2KTilePartsR.Checked);
            if (m_selection.bJ2KTilePartsLDirty)
                SetEncodeValue(settings, "J2KTilePartsL", ChkJ2KTilePartsL.Checked);
            if (m_selection.bJ2KTilePartsCDirty)
                SetEncodeValue(settings, "J2KTilePartsC", ChkJ2KTilePartsC.Checked);
            if (m_selection.bJ2KPacketLengthMarkersDirty)
                SetEncodeValue(settings, "J2KPacketLengthMarkers", ChkJ2KUsePLTMarkers.Checked);
            if (m_selection.bJ2K97WaveletDirty)
                SetEncodeValue(settings, "J2K97Wavelet", ChkJ2KUse97Wavelet.Checked);
            if (m_selection.bJ2KUseTileLengthMarkersDirty)
                SetEncodeValue(settings, "J2KUseTileLengthMarkers", ChkJ2KTileLengthMarkers.Checked);
            if (m_selection.bJ2KTileLengthMarkersDirty && EditJ2KTileLengthMarkers.Enabled)
                SetEncodeValue(settings, "J2KTileLengthMarkers", GetEditInt(EditJ2KTileLengthMarkers));
        }

        //---------- PROFILES ----------//

        /// <summary>
        /// A profile can be saved from the JPEG 2000 page only.
        /// </summary>
        private bool EnableSaveProfile(OutputFormatENUM eiOutputFormat)
        {
            // Saving needs the JPEG 2000 page shown and all jobs sharing one output format, since
            // the profile records a single format.
            return m_eiJP2AdvancedTabEnabled != EnableTabsENUM.Hide && m_selection.eiMSOutputFormat == MultiStateENUM.MST_SAME;
        }

        /// <summary>
        /// The JPEG 2000 values the page shows, by setting name, as a profile keeps them; values
        /// the jobs do not share are left out.
        /// </summary>
        private Dictionary<string, string> GetJ2KProfileValues()
        {
            Dictionary<string, string> values = new Dictionary<string, string>();
            TextBox[] edits = { EditJ2KStripHeight, EditJ2KQualityLayers, EditJ2KTileSizeWidth, EditJ2KTileSizeHeight,
                EditJ2KFlushPeriod, EditJ2KCodeblockWidth, EditJ2KCodeblockHeight, EditJ2KTileLengthMarkers };
            string[] editNames = { "J2KStripHeight", "J2KQualityLayers", "J2KTileWidth", "J2KTileHeight",
                "J2KFlushPeriod", "J2KCodeblockWidth", "J2KCodeblockHeight", "J2KTileLengthMarkers" };
            // Edits and editNames are parallel. An empty box, meaning jobs differ or no value, is
            // left out. Values are whole numbers in invariant culture, e.g. "1024", so
            // ParseProfileValue reads them back under any culture.
            for (int i = 0; i < edits.Length; i++)
            {
                if (edits[i].Text.Trim().Length > 0)
                    values[editNames[i]] = Convert.ToString(GetEditInt(edits[i]), System.Globalization.CultureInfo.InvariantCulture);
            }
            CheckBox[] checks = { ChkJ2KUseTileSize, ChkJ2KFlushPeriod, ChkJ2KTilePartsR, ChkJ2KTilePartsL, ChkJ2KTilePartsC,
                ChkJ2KUsePLTMarkers, ChkJ2KUse97Wavelet, ChkJ2KTileLengthMarkers };
            string[] checkNames = { "J2KUseTileSize", "J2KUseFlushPeriod", "J2KTilePartsR", "J2KTilePartsL", "J2KTilePartsC",
                "J2KPacketLengthMarkers", "J2K97Wavelet", "J2KUseTileLengthMarkers" };
            // An indeterminate box is left out. XmlConvert writes "true" or "false", which
            // ParseProfileValue reads back through ParseBool.
            for (int i = 0; i < checks.Length; i++)
            {
                if (checks[i].CheckState != CheckState.Indeterminate)
                    values[checkNames[i]] = System.Xml.XmlConvert.ToString(checks[i].Checked);
            }
            // The progression order is stored by its enum name, matching the case-insensitive
            // Enum.TryParse in ParseProfileValue.
            if (ComboJ2KProgressionOrder.SelectedIndex >= 0)
                values["J2KProgressionOrder"] = Module1.GetProgressionOrder(ComboJ2KProgressionOrder).ToString();
            if (ComboJ2KBitsOfPrecision.SelectedIndex >= 0)
                values["BitsOfPrecision"] = Convert.ToString(GetBitsOfPrecision(ComboJ2KBitsOfPrecision), System.Globalization.CultureInfo.InvariantCulture);
            return values;
        }

        private unsafe void BtnSaveProfile_Click(object sender, EventArgs e)
        {
            // Typed values are checked before they become a profile.
            if (!ValidateAdvancedJ2K())
                return;

            // Both profiles are disposed when the block ends, whether the save is cancelled or
            // completed.
            using (ProfileObject profile = new ProfileObject())
            using (ProfileObject baseProfile = new ProfileObject())
            {
                NativeEngine.ProfileState state = profile.pProfile->getProfile();
                // The new profile records the first job's output format and the page's values.
                state.OutputFormat = m_settings.getOutputFormat();
                state.Values = GetJ2KProfileValues();

                ProfileObject current = baseProfile;
                // The jobs' current profile name is looked up in the global list; when found, the
                // save dialog is also given baseProfile.
                bool bHasBase = Globals.PROFILES.IsProfileInList(m_settings.stJ2KProfileName, ref current);
                using (SaveProfileDlg dlg = new SaveProfileDlg(profile, bHasBase ? baseProfile : null))
                {
                    // Cancelling leaves the jobs and the dialog's profile state untouched.
                    if (dlg.ShowDialog(this) != DialogResult.OK)
                        return;
                }

                // The jobs now hold exactly the saved profile.
                m_settings.stJ2KProfileName = profile.stDisplayName;
                // The saved profile's display name and state name become the jobs' profile name
                // and file. Both are marked shared and changed so they are written with the other
                // settings.
                m_settings.stJ2KProfileFile = state.Name;
                m_selection.eiMSJ2KProfileName = MultiStateENUM.MST_SAME;
                m_selection.eiMSJ2KProfileFile = MultiStateENUM.MST_SAME;
                m_selection.bJ2KProfileNameDirty = true;
                m_selection.bJ2KProfileFileDirty = true;
                SetJ2kProfilePurity(true);
            }
        }

        /// <summary>
        /// Puts the profile's values into the settings as changes; with no profile the jobs keep
        /// their values and lose their profile name.
        /// </summary>
        private unsafe void CopyProfileToSettings(ProfileObject poProfile, ref EncodeSettings settings, ref SelectionProperties selection)
        {
            string stName = "";
            string stFile = "";
            // A missing profile or native profile skips the values, and the name and file are
            // cleared below.
            if (poProfile != null && poProfile.pProfile != null)
            {
                NativeEngine.ProfileState state = poProfile.pProfile->getProfile();
                foreach (KeyValuePair<string, string> kv in state.Values)
                {
                    object value = ParseProfileValue(kv.Key, kv.Value);
                    // A value ParseProfileValue cannot read is skipped, so it neither reaches the
                    // settings nor marks its state changed.
                    if (value != null)
                    {
                        SetEncodeValue(settings, kv.Key, value);
                        MarkProfileValueChanged(kv.Key, selection);
                    }
                }
                stName = poProfile.stDisplayName;
                stFile = state.Name;
            }
            // Name, file and purity are set and marked changed in every case: a null profile
            // clears name and file, while the values already in settings stay.
            settings.stJ2KProfileName = stName;
            settings.stJ2KProfileFile = stFile;
            settings.bJ2KPureProfile = true;
            selection.eiMSJ2KProfileName = MultiStateENUM.MST_SAME;
            selection.eiMSJ2KProfileFile = MultiStateENUM.MST_SAME;
            selection.eiMSJ2KPureProfile = MultiStateENUM.MST_SAME;
            selection.bJ2KProfileNameDirty = true;
            selection.bJ2KProfileFileDirty = true;
            selection.bJ2KPureProfileDirty = true;
        }

        /// <summary>
        /// A profile value as the jobs keep it: switches as bools, the progression order and
        /// numbers as ints; null for text that is neither.
        /// </summary>
        private static object ParseProfileValue(string stName, string stValue)
        {
            int iValue;
            // Switch names parse as bools and the progression order by its enum name. Every other
            // name must be an invariant-culture whole number: "7" gives 7, "-3" gives −3 and "7.5"
            // gives null.
            switch (stName)
            {
                case "J2KUseTileSize":
                case "J2KUseFlushPeriod":
                case "J2KTilePartsR":
                case "J2KTilePartsL":
                case "J2KTilePartsC":
                case "J2KPacketLengthMarkers":
                case "J2K97Wavelet":
                case "J2KUseTileLengthMarkers":
                case "J2KUsePrecincts":
                case "J2KMetadataGML":
                    return Module1.ParseBool(stValue);
                case "J2KProgressionOrder":
                    TelveLix.J2KProgressionOrder eiOrder;
                    // Enum.TryParse also accepts a number in the text; either way the order is
                    // stored as its int value.
                    return Enum.TryParse(stValue, true, out eiOrder) ? (object)(int)eiOrder : null;
                default:
                    return int.TryParse(stValue, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out iValue) ? (object)iValue : null;
            }
        }

        private static void MarkProfileValueChanged(string stName, SelectionProperties selection)
        {
            // Each known name is set to shared and changed. Tile width and height share one state,
            // as do the codeblock sides. An unknown name changes nothing.
            switch (stName)
            {
                case "J2KStripHeight": selection.eiMSJ2KStripHeight = MultiStateENUM.MST_SAME; selection.bJ2KStripHeightDirty = true; break;
                case "BitsOfPrecision": selection.eiMSBitsOfPrecision = MultiStateENUM.MST_SAME; selection.bBitsOfPrecisionDirty = true; break;
                case "J2KQualityLayers": selection.eiMSJ2KQualityLayers = MultiStateENUM.MST_SAME; selection.bJ2KQualityLayersDirty = true; break;
                case "J2KUseTileSize": selection.eiMSJ2KUseTileSize = MultiStateENUM.MST_SAME; selection.bJ2KUseTileSizeDirty = true; break;
                case "J2KTileWidth":
                case "J2KTileHeight": selection.eiMSJ2KTileSize = MultiStateENUM.MST_SAME; selection.bJ2KTileSizeDirty = true; break;
                case "J2KUseFlushPeriod": selection.eiMSJ2KUseFlushPeriod = MultiStateENUM.MST_SAME; selection.bJ2KUseFlushPeriodDirty = true; break;
                case "J2KFlushPeriod": selection.eiMSJ2KFlushPeriod = MultiStateENUM.MST_SAME; selection.bJ2KFlushPeriodDirty = true; break;
                case "J2KProgressionOrder": selection.eiMSJ2KProgressionOrder = MultiStateENUM.MST_SAME; selection.bJ2KProgressionOrderDirty = true; break;
                case "J2KCodeblockWidth":
                case "J2KCodeblockHeight": selection.eiMSJ2KCodeblockSize = MultiStateENUM.MST_SAME; selection.bJ2KCodeblockSizeDirty = true; break;
                case "J2KTilePartsR": selection.eiMSJ2KTilePartsR = MultiStateENUM.MST_SAME; selection.bJ2KTilePartsRDirty = true; break;
                case "J2KTilePartsL": selection.eiMSJ2KTilePartsL = MultiStateENUM.MST_SAME; selection.bJ2KTilePartsLDirty = true; break;
                case "J2KTilePartsC": selection.eiMSJ2KTilePartsC = MultiStateENUM.MST_SAME; selection.bJ2KTilePartsCDirty = true; break;
                case "J2KPacketLengthMarkers": selection.eiMSJ2KPacketLengthMarkers = MultiStateENUM.MST_SAME; selection.bJ2KPacketLengthMarkersDirty = true; break;
                case "J2K97Wavelet": selection.eiMSJ2K97Wavelet = MultiStateENUM.MST_SAME; selection.bJ2K97WaveletDirty = true; break;
                case "J2KUseTileLengthMarkers": selection.eiMSJ2KUseTileLengthMarkers = MultiStateENUM.MST_SAME; selection.bJ2KUseTileLengthMarkersDirty = true; break;
                case "J2KTileLengthMarkers": selection.eiMSJ2KTileLengthMarkers = MultiStateENUM.MST_SAME; selection.bJ2KTileLengthMarkersDirty = true; break;
                case "J2KUsePrecincts": selection.eiMSJ2KUsePrecincts = MultiStateENUM.MST_SAME; selection.bJ2KUsePrecinctsDirty = true; break;
                case "J2KMetadataGML": selection.eiMSJ2KMetadataGML = MultiStateENUM.MST_SAME; selection.bJ2KMetadataGMLDirty = true; break;
            }
        }

        //---------- TRANSPARENCY ----------//

        /// <summary>
        /// MG4 outputs take their transparency on the alpha source page; the others here.
        /// </summary>
        private void InitializeMultiTransparencyTab()
        {
            // An all-MG4 selection hides this page; its transparency is set on the alpha source
            // page.
            if (m_selection.HasOnlyMG4Jobs())
            {
                m_eiMultiTransparencyTabEnabled = EnableTabsENUM.Hide;
                return;
            }
            bool bSave = m_bIgnoreChange;
            m_bIgnoreChange = true;

            // One row per input band. When the jobs differ in band count there are no rows.
            ListViewTransparency.Items.Clear();
            int iBands = GetNumInputBands();
            for (int i = 0; i < iBands; i++)
                AddBandLabel(ref ListViewTransparency, GetBandLabel(i), 1);
            // The group starts disabled, and RefreshMultiTransparencyTab may enable it. A group
            // still disabled afterwards disables the whole tab.
            LabelDataRange.Enabled = false;
            GroupMultiTransparency.Enabled = false;
            RefreshMultiTransparencyTab();
            if (!GroupMultiTransparency.Enabled)
                m_eiMultiTransparencyTabEnabled = EnableTabsENUM.Disable;

            m_bIgnoreChange = bSave;
        }

        private void ChkMultiTransparency_CheckStateChanged(object sender, EventArgs e)
        {
            bool bChecked = (ChkMultiTransparency.CheckState == CheckState.Checked);
            EnableMultiTransparency(bChecked);
            // An indeterminate box, where jobs differ, changes nothing in the jobs.
            if (!m_bIgnoreChange && ChkMultiTransparency.CheckState != CheckState.Indeterminate)
            {
                // As the alpha source choices do: transparency comes from the no-data pixel or,
                // without it, from the image.
                m_pixelParams.AlphaBandSource = bChecked ? MPixelParams.AlphaSource.AS_USE_NO_DATA_PIXEL : MPixelParams.AlphaSource.AS_FROM_IMAGE;
                // Both the alpha source and the raster source's no-data switch follow the box, and
                // the change is marked so validation checks the band values.
                m_rasterSource.UseNoDataPixel = bChecked;
                m_selection.bNoDataSourceDirty = true;
            }
        }

        /// <summary>
        /// The picker sets red, green and blue, so it needs an RGB input in every job.
        /// </summary>
        private bool EnableColorPicker(bool bEnable)
        {
            return bEnable && m_selection.eiMSColorSpace == MultiStateENUM.MST_SAME && m_selection.bHasRGBImages;
        }

        /// <summary>
        /// The value box shows the value of the selected bands when they share one; the apply
        /// buttons follow the box, the selection and the list's state.
        /// </summary>
        private void UpdateBandValueSelection(ref ListView listview, ref TextBox edit, ref Button btnApply, ref Button btnApplyToAll)
        {
            bool bSave = m_bIgnoreChange;
            m_bIgnoreChange = true;

            string stValue = "";
            // The first selected row's value is shown only if every selected row has the same one.
            // Rows 10 and 10 show "10"; rows 10, 10 and 12 leave the box empty.
            if (listview.SelectedItems.Count > 0 && listview.SelectedItems[0].SubItems.Count > 1)
            {
                stValue = listview.SelectedItems[0].SubItems[1].Text;
                foreach (ListViewItem item in listview.SelectedItems)
                {
                    if (item.SubItems.Count < 2 || item.SubItems[1].Text != stValue)
                    {
                        stValue = "";
                        break;
                    }
                }
            }
            edit.Text = stValue;

            // Apply-to-all needs only text; apply-to-selected also needs a selection. A disabled
            // list turns both off.
            bool bText = listview.Enabled && edit.Text.Length > 0;
            btnApply.Enabled = bText && listview.SelectedItems.Count > 0;
            btnApplyToAll.Enabled = bText;

            m_bIgnoreChange = bSave;
        }

        /// <summary>
        /// Sets the typed value on all bands or the selected ones and makes the list the jobs'
        /// no-data pixel. A value outside the input's data range is refused. For the alpha source
        /// list the quantization no-data value follows.
        /// </summary>
        private unsafe void ApplyBandValue(ref ListView listview, ref TextBox edit, bool bApplyToAll, bool bQuantizationNoData)
        {
            // Without input properties any double is accepted. Otherwise the range of the input's
            // data type applies, so with a range of 0 to 255, typing 300 is refused and nothing is
            // changed.
            double dValue, dMin = double.MinValue, dMax = double.MaxValue;
            MRasterSource raster = m_settings.EncodeJob.RasterSource;
            if (raster != null && raster.InputImageProps != null)
                Module1.GetDataTypeRange((LTIDataType)(int)raster.InputImageProps.DataType, &dMin, &dMax);
            if (!double.TryParse(edit.Text.Trim(), out dValue) || dValue < dMin || dValue > dMax)
            {
                Module1.ShowErrorAndFocus(string.Format(Strings.GetString("VAL_OUTOFRANGE_MSG"), dMin, dMax),
                    Strings.GetString("VAL_INVALIDVALUE_LABEL"), edit);
                return;
            }

            if (bApplyToAll)
            {
                // Rows are 1-based for SetBandValue, hence i + 1.
                for (int i = 0; i < listview.Items.Count; i++)
                    SetBandValue(ref listview, i + 1, dValue);
            }
            else
            {
                foreach (int index in listview.SelectedIndices)
                    SetBandValue(ref listview, index + 1, dValue);
            }
            // The quantization no-data value follows the same text, for the same rows.
            if (bQuantizationNoData)
                UpdateQuantizationNoData(edit.Text.Trim(), ref listview, bApplyToAll);
            // The jobs' no-data pixel is rebuilt from the whole list after each apply, not just
            // from the changed rows.
            SetNoDataPixel(ref listview);
        }

        /// <summary>
        /// The jobs' no-data pixel becomes the list's values (bands without one are 0).
        /// </summary>
        private unsafe void SetNoDataPixel(ref ListView listview)
        {
            MRasterSource raster = m_settings.EncodeJob.RasterSource;
            int iBands = listview.Items.Count;
            // Nothing is built without input properties or without band rows.
            if (raster == null || raster.InputImageProps == null || iBands == 0)
                return;

            // The pixel is built in native memory with the input's colour space and data type and
            // one sample per list row.
            TelveLix.LTIPixel* pixel = (TelveLix.LTIPixel*)global::Module1.@new(24uL);
            *pixel = new TelveLix.LTIPixel((LTIColorSpace)(int)raster.InputImageProps.ColorSpace, iBands,
                (LTIDataType)(int)raster.InputImageProps.DataType, null);
            for (int i = 0; i < iBands; i++)
            {
                double dValue;
                // Only rows holding a value set their sample; the others keep the value the pixel
                // was built with.
                if (GetBandValue(ref listview, i + 1, &dValue))
                    pixel->GetSampleRef(i).SetV(dValue);
            }
            // The pixel replaces the raster source's no-data pixel and the change is marked.
            m_rasterSource.NoDataPixel = MPixel.wrap(pixel, true);
            m_selection.bNoDataSourceDirty = true;
        }

        private unsafe bool ValidateMultiTransparencyTab()
        {
            // Checked only after a no-data change, with the tab present, its group enabled and
            // transparency fully on. Then every row must hold a value.
            if (!m_selection.bNoDataSourceDirty || !IsTabInControl(TabPageMultiTransparency) || !GroupMultiTransparency.Enabled ||
                ChkMultiTransparency.CheckState != CheckState.Checked)
                return true;
            for (int i = 0; i < ListViewTransparency.Items.Count; i++)
            {
                double dValue;
                if (!GetBandValue(ref ListViewTransparency, i + 1, &dValue))
                {
                    ShowValidationMessage(Strings.GetString("VAL_INVALIDTRANSPARENCY_MSG"), Strings.GetString("VAL_INVALIDVALUE_LABEL"),
                        TabPageMultiTransparency, EditTransparency);
                    return false;
                }
            }
            return true;
        }

        //---------- MG4 ALPHA SOURCE ----------//

        private void InitializeMG4AlphaSourceTab()
        {
            // The page applies only to all-MG4 selections whose jobs share a band count.
            if (!m_selection.HasOnlyMG4Jobs() || GetNumInputBands() == 0)
            {
                m_eiMG4AlphaSourceTabEnabled = EnableTabsENUM.Hide;
                return;
            }
            bool bSave = m_bIgnoreChange;
            m_bIgnoreChange = true;

            ListViewMG4ASTransparency.Items.Clear();
            for (int i = 0; i < GetNumInputBands(); i++)
                AddBandLabel(ref ListViewMG4ASTransparency, GetBandLabel(i), 1);
            RefreshMG4AlphaSourceTab();

            m_bIgnoreChange = bSave;
        }

        private static MDespecklingParams GetDespecklingParams(MEncodeJob job)
        {
            // Jobs whose data sink is not MEncodeProps have no despeckling settings and give null.
            MEncodeProps props = job.DataSink as MEncodeProps;
            return (props != null) ? props.Despeckling : null;
        }

        /// <summary>
        /// An alpha band that is discarded needs no source, so the source choices are off then.
        /// </summary>
        private unsafe void RefreshMG4AlphaSourceTab()
        {
            bool bSave = m_bIgnoreChange;
            m_bIgnoreChange = true;

            // Discarding the alpha band is offered only when some input has one. A discarded band
            // needs no source, so the source group is then disabled.
            GroupMG4DiscardAlpha.Enabled = m_selection.bHasAlphaBandImages;
            CheckDiscardAlpha.Checked = m_selection.bHasAlphaBandImages && m_pixelParams.RemoveAlphaBand;
            bool bSource = !CheckDiscardAlpha.Checked;
            GroupMG4AlphaSource.Enabled = bSource;

            MPixelParams.AlphaSource eiSource = m_pixelParams.AlphaBandSource;
            // The radios mirror m_pixelParams; a source other than these three leaves none
            // checked.
            RadioMG4AlphaSourceOpaque.Checked = (eiSource == MPixelParams.AlphaSource.AS_OPAQUE);
            RadioMG4AlphaSourceAuto.Checked = (eiSource == MPixelParams.AlphaSource.AS_FROM_IMAGE);
            RadioMG4AlphaSourceUseTransparency.Checked = (eiSource == MPixelParams.AlphaSource.AS_USE_NO_DATA_PIXEL);

            // Jobs without despeckling settings count as missing values, so the box state reflects
            // only what the jobs hold.
            MultiStateSet<bool> despeckling = new MultiStateSet<bool>();
            foreach (MEncodeJob job in m_jobs)
            {
                MDespecklingParams despeckle = GetDespecklingParams(job);
                if (despeckle != null)
                    despeckling.PushValue(despeckle.Format != MDespecklingParams.DespecklingFormat.NONE);
                else
                    despeckling.PushMissingValue();
            }
            SetCheckBoxState(ChkAlphaOptionDespeckling, despeckling.State, despeckling.FirstValue);
            // The options button needs an active source group and despeckling fully on.
            BtnAlphaOptionDespecklingOptions.Enabled = bSource && ChkAlphaOptionDespeckling.CheckState == CheckState.Checked;

            int iBands = ListViewMG4ASTransparency.Items.Count;
            // The no-data values are shown only when the jobs share one pixel. Rows are filled up
            // to the lesser of the list's rows and the pixel's samples; otherwise every row is
            // cleared.
            if (m_rasterSource.NoDataPixel != null && m_rasterSource.MultiNoDataPixel.State == TelveLix.LidarAppSupport.MultiState.Identical)
            {
                TelveLix.LTIPixel* nodata = (TelveLix.LTIPixel*)m_rasterSource.NoDataPixel.getIntPtrImp().ToPointer();
                for (int i = 0; i < iBands && i < global::Module1.bkf(nodata); ++i)
                    SetBandValue(ref ListViewMG4ASTransparency, i + 1, global::Module1.GetSampleValue(global::Module1.GetPixelSample(nodata, (ushort)i)));
            }
            else
            {
                for (int i = 0; i < iBands; ++i)
                    ClearBandValue(ref ListViewMG4ASTransparency, i + 1);
            }
            // The value controls work only with the transparency source chosen and the source
            // group active.
            EnableMG4ASTransparency(bSource && RadioMG4AlphaSourceUseTransparency.Checked);

            m_bIgnoreChange = bSave;
        }

        private void ChkAlphaOptionDespeckling_CheckStateChanged(object sender, EventArgs e)
        {
            BtnAlphaOptionDespecklingOptions.Enabled = ChkAlphaOptionDespeckling.Enabled && ChkAlphaOptionDespeckling.CheckState == CheckState.Checked;
            if (!m_bIgnoreChange && ChkAlphaOptionDespeckling.CheckState != CheckState.Indeterminate)
            {
                // Despeckling is set on each job directly: DOQ when checked, NONE when unchecked.
                // Jobs without encode properties are skipped.
                foreach (MEncodeJob job in m_jobs)
                {
                    MDespecklingParams despeckle = GetDespecklingParams(job);
                    if (despeckle != null)
                        despeckle.Format = ChkAlphaOptionDespeckling.Checked ? MDespecklingParams.DespecklingFormat.DOQ : MDespecklingParams.DespecklingFormat.NONE;
                }
                m_selection.bNoDataSourceDirty = true;
            }
        }

        private unsafe bool ValidateMG4AlphaSourceTab()
        {
            // Checked only after a no-data change with the transparency source active; then every
            // row must hold a value.
            if (m_eiMG4AlphaSourceTabEnabled == EnableTabsENUM.Hide || !m_selection.bNoDataSourceDirty ||
                !GroupMG4AlphaSource.Enabled || !RadioMG4AlphaSourceUseTransparency.Checked)
                return true;
            for (int i = 0; i < ListViewMG4ASTransparency.Items.Count; i++)
            {
                double dValue;
                if (!GetBandValue(ref ListViewMG4ASTransparency, i + 1, &dValue))
                {
                    ShowValidationMessage(Strings.GetString("VAL_INVALIDTRANSPARENCY_MSG"), Strings.GetString("VAL_INVALIDVALUE_LABEL"),
                        TabPageMG4AlphaSource, EditMG4ASTransparency);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The alpha source choices and the no-data pixel are written to the jobs as they are
        /// made; what is left is the pixel typed for the transparency source.
        /// </summary>
        private void CopyMG4AlphaSourceTabData(ref EncodeSettings settings)
        {
            // The pixel is written through SetNoDataPixel to m_rasterSource rather than into
            // settings.
            if (m_eiMG4AlphaSourceTabEnabled != EnableTabsENUM.Hide && m_selection.bNoDataSourceDirty &&
                GroupMG4AlphaSource.Enabled && RadioMG4AlphaSourceUseTransparency.Checked)
                SetNoDataPixel(ref ListViewMG4ASTransparency);
        }

        //---------- MG4 QUANTIZATION ----------//

        private static readonly string[] s_quantizationNames = { "QuantizationScale", "QuantizationNoData", "QuantizationMin", "QuantizationMax" };

        /// <summary>
        /// Floating-point inputs are quantized for MG4: per band a scale, a no-data value and a
        /// range, each automatic unless given.
        /// </summary>
        private void InitializeMG4QuantizationTab()
        {
            int iBands = GetNumInputBands();
            // The page applies only to all-MG4 selections whose inputs are all floating point and
            // share a band count.
            if (!m_selection.HasOnlyMG4Jobs() || !m_selection.bAllInputsAreFloatingPoint || iBands == 0)
            {
                m_eiMG4QuantizationTabEnabled = EnableTabsENUM.Hide;
                return;
            }
            bool bSave = m_bIgnoreChange;
            m_bIgnoreChange = true;

            ListViewMG4Quantization.Items.Clear();
            for (int i = 0; i < iBands; i++)
                AddBandLabel(ref ListViewMG4Quantization, GetBandLabel(i), 4);
            for (int c = 0; c < s_quantizationNames.Length; c++)
            {
                // Jobs that disagree on a value leave its column empty for every band.
                bool bSame = EncodeValuesAgree(s_quantizationNames[c]);
                // Kept as one text per band, separated by ';'; an empty one is automatic.
                string[] values = GetEncodeValue(s_quantizationNames[c], "").Split(';');
                for (int i = 0; i < iBands; i++)
                {
                    // A stored "2.0;;0.5" for three bands shows 2.0, Auto and 0.5. Bands past the
                    // stored entries show Auto.
                    string stValue = (i < values.Length) ? values[i] : "";
                    SetBandString(ref ListViewMG4Quantization, i + 1, c + 2,
                        !bSame ? "" : (stValue.Length == 0 ? Strings.GetString("LIST_QUANTIZATION_AUTO") : stValue));
                }
            }
            UpdateQuantizationValueSelection();

            m_bIgnoreChange = bSave;
        }

        private void ApplyQuantization(bool bApplyToAll)
        {
            TextBox[] boxes = { textBoxQScale, textBoxQNoData, textBoxQMin, textBoxQMax };
            // Only selected rows are changed unless applying to all.
            for (int i = 0; i < ListViewMG4Quantization.Items.Count; i++)
            {
                if (!bApplyToAll && !ListViewMG4Quantization.Items[i].Selected)
                    continue;
                for (int c = 0; c < boxes.Length; c++)
                {
                    // An empty box leaves the band's value as it is.
                    if (boxes[c].Text.Trim().Length > 0)
                        SetBandString(ref ListViewMG4Quantization, i + 1, c + 2, boxes[c].Text.Trim());
                }
            }
            // The change is marked even if every box was empty and no cell changed.
            m_selection.bQuantizationDirty = true;
            UpdateQuantizationValueSelection();
        }

        private void BtnApplyQuantizationToSelected_Click(object sender, EventArgs e)
        {
            ApplyQuantization(false);
        }

        private void BtnApplyQuantizationToAll_Click(object sender, EventArgs e)
        {
            ApplyQuantization(true);
        }

        private void BtnResetAllBands_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < ListViewMG4Quantization.Items.Count; i++)
            {
                // Columns 2 to 5 are the four quantization values, so every band is set back to
                // Auto.
                for (int c = 2; c <= 5; c++)
                    SetBandString(ref ListViewMG4Quantization, i + 1, c, Strings.GetString("LIST_QUANTIZATION_AUTO"));
            }
            m_selection.bQuantizationDirty = true;
            UpdateQuantizationValueSelection();
        }

        /// <summary>
        /// Each value is automatic or a number, and a given minimum is below a given maximum.
        /// </summary>
        private bool ValidateMG4QuantizationTab()
        {
            if (m_eiMG4QuantizationTabEnabled == EnableTabsENUM.Hide || !m_selection.bQuantizationDirty)
                return true;
            for (int i = 0; i < ListViewMG4Quantization.Items.Count; i++)
            {
                double[] values = new double[4];
                bool[] given = new bool[4];
                // Index 2 is the minimum and 3 the maximum, per s_quantizationNames. A given value
                // must parse as a number.
                for (int c = 0; c < 4; c++)
                {
                    string stValue = GetBandString(ref ListViewMG4Quantization, i + 1, c + 2);
                    given[c] = !IsAuto(stValue);
                    if (given[c] && !double.TryParse(stValue, out values[c]))
                        return RefuseQuantizationRow(i);
                }
                // The minimum must be below the maximum only when both are given: 10 and 5 is
                // refused, 5 and 10 passes, and 5 with an automatic maximum passes.
                if (given[2] && given[3] && values[2] >= values[3])
                    return RefuseQuantizationRow(i);
            }
            return true;
        }

        private bool RefuseQuantizationRow(int iRow)
        {
            // Shows the page, selects only the refused row, loads its values into the boxes and
            // focuses the scale box.
            TabControlEncode.SelectedTab = TabPageMG4Quantization;
            ListViewMG4Quantization.SelectedIndices.Clear();
            ListViewMG4Quantization.SelectedIndices.Add(iRow);
            UpdateQuantizationValueSelection();
            Module1.ShowErrorAndFocus(Strings.GetString("VAL_INVALIDQUANTIZATION_MSG"), Strings.GetString("VAL_INVALIDVALUE_LABEL"), textBoxQScale);
            return false;
        }

        private void CopyMG4QuantizationTabData(ref EncodeSettings settings)
        {
            if (m_eiMG4QuantizationTabEnabled == EnableTabsENUM.Hide || !m_selection.bQuantizationDirty)
                return;
            for (int c = 0; c < s_quantizationNames.Length; c++)
            {
                string[] values = new string[ListViewMG4Quantization.Items.Count];
                for (int i = 0; i < values.Length; i++)
                {
                    string stValue = GetBandString(ref ListViewMG4Quantization, i + 1, c + 2);
                    // Auto cells are stored as empty entries, so bands 2.0, Auto and 0.5 write
                    // "2.0;;0.5", which InitializeMG4QuantizationTab reads back the same way.
                    values[i] = IsAuto(stValue) ? "" : stValue;
                }
                SetEncodeValue(settings, s_quantizationNames[c], string.Join(";", values));
            }
        }

        //---------- SECURITY ----------//

        private void RefreshSecurityTab()
        {
            bool bSave = m_bIgnoreChange;
            m_bIgnoreChange = true;

            SetCheckBoxState(ChkPassword, m_selection.eiMSHasPassword, GetEncodeValue("HasPassword", false));
            bool bEnable = (ChkPassword.CheckState == CheckState.Checked);
            LabelPassword.Enabled = bEnable;
            EditPassword.Enabled = bEnable;
            // The password is shown only while protection is fully on and all jobs share one
            // password.
            EditPassword.Text = bEnable && m_selection.eiMSPassword == MultiStateENUM.MST_SAME ? GetEncodeValue("Password", "") : "";

            m_bIgnoreChange = bSave;
        }

        private void CopySecurityTabData(ref EncodeSettings settings)
        {
            if (m_eiSecurityTabEnabled == EnableTabsENUM.Hide)
                return;
            if (m_selection.bHasPasswordDirty)
                SetEncodeValue(settings, "HasPassword", ChkPassword.Checked);
            // The password is written only while its box is enabled, and as typed: unlike the
            // other boxes it is not trimmed.
            if (m_selection.bPasswordDirty && EditPassword.Enabled)
                SetEncodeValue(settings, "Password", EditPassword.Text);
        }
    }
}
