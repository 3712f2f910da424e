/*
 * Event handlers and set-up helpers for the encode options dialog, which edits the settings of one
 * or more selected encode jobs at once. InitializeMultiParams wraps the jobs in multi-value
 * parameter objects, and the Initialize*Tab methods read them and the selection flags to decide,
 * per tab, whether it is hidden, disabled or filled; EnableTabs then applies those decisions and
 * picks the starting tab. Change handlers do nothing to the settings while m_bIgnoreChange is set;
 * otherwise they write into the multi-value objects or mark m_selection fields as varying and
 * dirty so only edited values are saved. ValidateData checks the tabs in turn and stops at the
 * first failure, showing a message, selecting the tab and focusing the bad field.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using GeoEngineCLR;

// Explicitly import this namespace due to DataSource namespace conflict
using FileFormat = GeoEngineCLR.MDataSource.FileFormat;

using System.Windows.Forms;

namespace Kepler
{
    public partial class EncodeOptionsDlg : Form
    {
        /// <summary>
        /// The profile dialog gets the settings and selection by ref; only on OK is the chosen
        /// profile copied into them and the encode and JPEG 2000 advanced tabs refreshed.
        /// </summary>
        private void BtnProfileManager_Click(object sender, System.EventArgs e)
        {
            using (ProfileDlg cDlg = new ProfileDlg(ref m_settings, ref m_selection))
            {
                // if user hit OK, copy everything
                if (cDlg.ShowDialog() == DialogResult.OK)
                {
                    ProfileObject poProfile = cDlg.GetProfile();
                    CopyProfileToSettings(poProfile, ref m_settings, ref m_selection);
                    RefreshEncodeTab();
                    RefreshJP2AdvancedTab();
                }
            }

        }

        private void ChkMG2BlockSize_CheckStateChanged(object sender, System.EventArgs e)
        {
            // The edit box follows the checkbox even while changes are ignored, so it also matches
            // during initialization.
            if (ChkMG2BlockSize.CheckState == CheckState.Checked)
                EditMG2BlockSize.Enabled = true;
            else
                EditMG2BlockSize.Enabled = false;

            if (!m_bIgnoreChange)
            {
                // Both the block size and the default block size are marked varying and dirty, so
                // both are written back, and the memory estimate is recomputed.
                m_selection.eiMSMG2BlockSize    = MultiStateENUM.MULTI_VARY;
                m_selection.eiMSMG2DefBlockSize = MultiStateENUM.MULTI_VARY;
                m_selection.bMG2BlockSizeDirty    = true;
                m_selection.bMG2DefBlockSizeDirty = true;
                RefreshMG2EstimatedMemory();
            }
        }

        private void ChkMG2BlockSize_Enter(object sender, System.EventArgs e)
        {
            SetMG2AdvancedHelpText(Strings.GetString("HELP_MG2_BLOCKSIZE"));
        }

        private void ChkMG2BlockSize_Leave(object sender, System.EventArgs e)
        {
            ClearMG2AdvancedHelpText();
        }

        private void ChkMultiSRSMosaic_CheckStateChanged(object sender, System.EventArgs e)
        {
            if (!m_bIgnoreChange)
            {
                // Checking forces the multi-resolution checkbox on and gives the data source a
                // WGS84 target CRS when it has none; an indeterminate state changes nothing.
                if (ChkMultiSRSMosaic.CheckState == CheckState.Checked)
                {
                    m_mosaicRasterSource.MultiCRS = true;
                    ChkMultiRes.CheckState = CheckState.Checked;
                    if (m_dataSource.TargetCRS == null)
                    {
                        m_dataSource.TargetCRS = CoordinateReferenceSystem.WGS84;
                    }
                }
                else if (ChkMultiSRSMosaic.CheckState == CheckState.Unchecked)
                {
                    m_mosaicRasterSource.MultiCRS = false;
                }
            }        
        }

        private void ComboMultiresResample_SelectionChangeCommitted(object sender, System.EventArgs e)
        {
            if (!m_bIgnoreChange)
            {
                m_multiWarpParams.ResampleMethod = GetResampleMethod(ComboMultiresResample);
            }
        }

        private void ChkMultiresTempFiles_CheckStateChanged(object sender, System.EventArgs e)
        {
            if (!m_bIgnoreChange)
            {
                // Stores whether the temp-file checkbox is checked as a bool flag on the row cache
                // parameters.
                byte b = (byte)((ChkMultiresTempFiles.Checked == true) ? 1 : 0);
                m_rowCacheParams.UseTempFile = (b != 0);
            }
        }

        private void ChkMultiresResolution_CheckStateChanged(object sender, System.EventArgs e)
        {
            if (!m_bIgnoreChange)
            {
                byte b = (byte)((ChkMultiresResolution.CheckState == CheckState.Checked) ? 1 : 0);
                m_multiWarpParams.UseResolution = (b != 0);
            }

            // The resolution fields are enabled only when the checkbox is both checked and itself
            // enabled; this runs even when changes are ignored so the fields track the checkbox.
            bool enabled = false;
            if (ChkMultiresResolution.CheckState == CheckState.Checked)
                enabled = true && (ChkMultiresResolution.Enabled == true);

            LabelMultiresXRes.Enabled = enabled;
            LabelMultiresYRes.Enabled = enabled;
            EditMultiresXRes.Enabled  = enabled;
            EditMultiresYRes.Enabled  = enabled;
        }

        private void EditOutputTileWidth_TextChanged(object sender, System.EventArgs e)
        {
        }

        private void EditOutputTileHeight_TextChanged(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Handles several checkboxes by their Name, so each name must match the designer's control
        /// name exactly, including ChckUseAuxXML as spelled; an unmatched name writes nothing, and
        /// a sender that is not a CheckBox makes the cast throw.
        /// </summary>
        private void CheckStateChanged_Shared(object sender, System.EventArgs e)
        {
            CheckBox cb    = (CheckBox)sender;
            string   name  = cb.Name;

            if (!m_bIgnoreChange)
            {
                if (name.Equals("ChkUseWorldFiles"))
                {
                    m_rasterSource.UseWorldFile = cb.Checked;
                }
                else if (name.Equals("ChkBurnInRPC"))
                {
                    m_rasterSource.BurnInRPC = cb.Checked;
                }
                else if (name.Equals("ChkBurnInRotation"))
                {
                    m_rasterSource.BurnInRotation = cb.Checked;
                }
                else if (name.Equals("ChckUseAuxXML"))
                {
                    m_rasterSource.UseAuxXml = cb.Checked;
                }
            }
        }

        private void TextBoxDigitKeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            Module1.AllowOnlyDigitKeys(sender, e);
        }

        private void TextBoxNumberKeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            Module1.BlockLetterKeys(sender, e);
        }

        /// <summary>
        /// Checked sets 8-bit unsigned output, unchecked sets the data type to INVALID, and an
        /// indeterminate state leaves it as it was.
        /// </summary>
        private void ChkConvertTo8Bit_CheckStateChanged(object sender, System.EventArgs e)
        {
            if (!m_bIgnoreChange)
            {
                if (ChkConvertTo8Bit.CheckState == CheckState.Checked)
                    m_pixelParams.DataType = PixelDataTypeENUM.GE_DT_UINT8;
                else if (ChkConvertTo8Bit.CheckState == CheckState.Unchecked)
                    m_pixelParams.DataType = PixelDataTypeENUM.INVALID;
            }
        }

        private void ChkFlattenMosaic_EnabledChanged(object sender, System.EventArgs e)
        {    
            SetFlattenSizeState();
        }

        private void ChkJ2KTileLengthMarkers_CheckStateChanged(object sender, System.EventArgs e)
        {
            if (!m_bIgnoreChange)
            {
                // Marks the tile-length-marker flag as varying and dirty so the edited value is
                // written back.
                EditJ2KTileLengthMarkers.Enabled = ((ChkJ2KTileLengthMarkers.CheckState == CheckState.Checked) ? true : false);

                m_selection.eiMSJ2KUseTileLengthMarkers = MultiStateENUM.MULTI_VARY;
                m_selection.bJ2KUseTileLengthMarkersDirty = true;
                SetJ2kProfilePurity(false, OutputFormatENUM.JPEG2000);
            }
        }

        private void ChkJ2KTileLengthMarkers_Enter(object sender, System.EventArgs e)
        {
            SetJP2AdvancedHelpText(Strings.GetString("HELP_J2K_TILELENGTHMARKERS"));
        }

        private void ChkJ2KTileLengthMarkers_Leave(object sender, System.EventArgs e)
        {
            ClearJP2AdvancedHelpText();
        }

        private void EditJ2KTileLengthMarkers_TextChanged(object sender, System.EventArgs e)
        {
            if (!m_bIgnoreChange)
            {
                // Any text change marks the marker count as varying and dirty.
                m_selection.eiMSJ2KTileLengthMarkers = MultiStateENUM.MULTI_VARY;
                m_selection.bJ2KTileLengthMarkersDirty = true;
                SetJ2kProfilePurity(false, OutputFormatENUM.JPEG2000);
            }
        }

        private void EditJ2KTileLengthMarkers_Enter(object sender, System.EventArgs e)
        {
            SetJP2AdvancedHelpText(Strings.GetString("HELP_J2K_TILELENGTHMARKERS"));
        }

        private void EditJ2KTileLengthMarkers_Leave(object sender, System.EventArgs e)
        {
            ClearJP2AdvancedHelpText();
        }

        private void ListViewTransparency_DoubleClick(object sender, System.EventArgs e)
        {
            EditTransparency.Focus();
        }

        /// <summary>
        /// Compares case-insensitively against the localized auto string; null or empty is never
        /// auto.
        /// </summary>
        public static bool IsAuto(string value)
        {
            return (!String.IsNullOrEmpty(value) &&
                value.ToLower().CompareTo(Strings.GetString("LIST_QUANTIZATION_AUTO").ToLower()) == 0);
        }

        private void EnableTabs(gxcommon_wpf.StartTab tab)
        {
            // Applies each tab's decision made by the Initialize*Tab methods; the zoom tab follows
            // the encode tab's state.
            EnableTab(ref TabPageInput              , m_eiInputTabEnabled);
            EnableTab(ref TabPageOutput             , m_eiOutputTabEnabled);
            EnableTab(ref TabPageEncode             , m_eiEncodeTabEnabled);
            EnableTab(ref TabPageZoom               , m_eiEncodeTabEnabled);
            EnableTab(ref TabPageMG2Advanced        , m_eiMG2AdvancedTabEnabled);
            EnableTab(ref TabPageMG3MG4Advanced     , m_eiMG3MG4AdvancedTabEnabled);
            EnableTab(ref TabPageJP2Advanced        , m_eiJP2AdvancedTabEnabled);
            EnableTab(ref TabPageMultiTransparency  , m_eiMultiTransparencyTabEnabled);
            EnableTab(ref TabPageMG4AlphaSource     , m_eiMG4AlphaSourceTabEnabled);
            EnableTab(ref TabPageMG4Quantization    , m_eiMG4QuantizationTabEnabled);
            EnableTab(ref TabPageSecurity           , m_eiSecurityTabEnabled);

            // The quantization and advanced start tabs open the MG4 quantization and alpha source
            // pages; otherwise a single job opens on Input and several on Output.
            switch (tab)
            {
                case gxcommon_wpf.StartTab.QUANTIZATION_OPTIONS_TAB:
                    TabControlEncode.SelectedTab = TabPageMG4Quantization;
                    break;
                case gxcommon_wpf.StartTab.ADVANCED_OPTIONS_TAB:
                    TabControlEncode.SelectedTab = TabPageMG4AlphaSource;
                    break;
                default:
                    if (m_selection.iSelectedJobs == 1)
                        TabControlEncode.SelectedTab = TabPageInput;
                    else
                        TabControlEncode.SelectedTab = TabPageOutput;
                    break;
            }
        }

        /// <summary>
        /// Hide removes the page and Show appends it at the end of the tab control, which is why
        /// ReorderTabs exists to restore the fixed order.
        /// </summary>
        private void EnableTab(ref TabPage tab, EnableTabsENUM eiEnable)
        {
            if (tab != null)
            {
                switch (eiEnable)
                {
                    case EnableTabsENUM.Hide:
                        TabControlEncode.TabPages.Remove(tab);
                        break;
                    case EnableTabsENUM.Show:
                        TabControlEncode.TabPages.Add(tab);
                        break;
                    case EnableTabsENUM.Enable:
                        tab.Enabled = true;
                        break;
                    case EnableTabsENUM.Disable:
                        tab.Enabled = false;
                        break;
                    default:
                        break;
                }
            }
        }

        private void ReorderTabs()
        {
            // Clears and re-adds every page, which gives the fixed order shown here whatever was
            // hidden or shown before.
            TabControlEncode.TabPages.Clear();

            TabControlEncode.TabPages.Add(TabPageInput);
            TabControlEncode.TabPages.Add(TabPageOutput);
            TabControlEncode.TabPages.Add(TabPageEncode);
            TabControlEncode.TabPages.Add(TabPageZoom);
            TabControlEncode.TabPages.Add(TabPageMultiTransparency);
            TabControlEncode.TabPages.Add(TabPageMG4AlphaSource);
            TabControlEncode.TabPages.Add(TabPageMG4Quantization);
            TabControlEncode.TabPages.Add(TabPageSecurity);
            TabControlEncode.TabPages.Add(TabPageMG2Advanced);
            TabControlEncode.TabPages.Add(TabPageMG3MG4Advanced);
            TabControlEncode.TabPages.Add(TabPageJP2Advanced);
        }

        /// <summary>
        /// Compares references, so only the very page object counts as present; null is never
        /// present.
        /// </summary>
        private bool IsTabInControl(TabPage tab)
        {
            if (tab == null)
                return false;

            int iCount = TabControlEncode.TabPages.Count;
            for (int i = 0; i < iCount; i++)
            {
                if (tab == TabControlEncode.TabPages[i])
                    return true;
            }
            return false;
        }

        private void InitializeMultiParams()
        {
            // Each wrapper is built over the same jobs, and the Initialize*Tab methods read them,
            // so this runs before they do.
            m_dataSource       = new MultiDataSource(m_jobs);
            m_rasterSource     = new MultiRasterSource(m_jobs);
            m_mosaicRasterSource = new MultiMosaicRasterSource(m_jobs);
            m_pixelParams      = new MultiPixelParams(m_jobs);
            m_rowCacheParams   = new MultiRowCacheParams(m_jobs);
            m_multiWarpParams  = new MultiWarpParams(m_jobs);
            m_multiFormat      = new MultiStateSet<FileFormat>();
            // Collects each job's source format, so SingleValue tells whether all jobs share one
            // format.
            foreach(MEncodeJob job in m_jobs)
                m_multiFormat.PushValue(job.DataSource.Format);
        }

        // Enable tab, say not global option tab items
        private void InitializeInputTab()
        {
            // With several jobs, the input tab is hidden when world-file, RPC or rotation settings
            // differ between them; the aux XML setting does not take part in this check.
            if ((m_selection.iSelectedJobs != 1) &&
                ((m_rasterSource.MultiUseWorldFile.State == TelveLix.LidarAppSupport.MultiState.Mixed) ||
                 (m_rasterSource.MultiBurnInRPC.State == TelveLix.LidarAppSupport.MultiState.Mixed) ||
                 (m_rasterSource.MultiBurnInRotation.State == TelveLix.LidarAppSupport.MultiState.Mixed)))
            {
                m_eiInputTabEnabled = EnableTabsENUM.Hide;
            }
            else
            {
                SetCheckBoxState(ChkUseWorldFiles, m_rasterSource.MultiUseWorldFile.State, m_rasterSource.UseWorldFile);
                SetCheckBoxState(ChckUseAuxXML, m_rasterSource.MultiUseAuxXml.State, m_rasterSource.UseAuxXml);
                SetCheckBoxState(ChkBurnInRPC, m_rasterSource.MultiBurnInRPC.State, m_rasterSource.BurnInRPC);
                SetCheckBoxState(ChkBurnInRotation, m_rasterSource.MultiBurnInRotation.State, m_rasterSource.BurnInRotation);

                // With several jobs, the job name and input image group are disabled; only a
                // single job gets its name shown and the tab refreshed.
                if (m_selection.iSelectedJobs != 1)
                {
                    StaticJobName.Enabled   = false;
                    EditJobName.Enabled     = false;

                    GroupInputImage.Enabled = false;
                }
                else
                {
                    // Saves and restores the flag instead of clearing it, so a caller that already
                    // set it keeps it set after this returns.
                    bool bSaveIgnoreChange = m_bIgnoreChange;
                    m_bIgnoreChange = true;

                    m_eiInputTabEnabled = EnableTabsENUM.Enable;   
                    EditJobName.Text    = m_settings.stDisplayName;

                    RefreshInputTab();
                    m_bIgnoreChange = bSaveIgnoreChange;
                }
            }
        }

        // Enable tab, say not global option tab items
        private void InitializeOutputTab()
        {
            bool bHasMosaicItems;
            bool bSaveIgnoreChange = m_bIgnoreChange;
            m_bIgnoreChange = true;

            m_eiOutputTabEnabled = EnableTabsENUM.Enable;

            if (EnableNITFMulti() == true)
            {
                GroupMosaicOptions.Enabled = true;
                GroupMosaicOptions.Visible = true;
                ChkNITFMulti.Enabled = true;
                ChkNITFMulti.Visible = true;
                SetNITFMultiCheckBoxState();
            }
            else
            {
                GroupMosaicOptions.Enabled  = false;
                GroupMosaicOptions.Visible  = false;
            }

            //
            // Enable/Disable the DOQCropGroup based on the input datasource type
            //
            //  Does this encode_operation have ANY unique items, 
            //    which are not in the default cases??
            bHasMosaicItems = false;

            // Encoding a batch job ...
            if (m_settings.getEncodeOp() == TelveLix.EncodeProps.EncodeOperationENUM.Encode_ImageMosaic &&
                  // 1 single source format ...
                m_multiFormat.SingleValue && 
                  // ... and all source files are mosaics.
                m_multiFormat.FirstValue.Equals(FileFormat.MOS))
            {
                bHasMosaicItems = true; 
            }
            else
            {
                SelectionProperties selp = m_selection;
                if (selp.bHasImageMosaics == true &&
                    selp.bHasMrSIDMosaics == false &&
                    selp.bHasDOQs        == true)
                { 
                    bHasMosaicItems = true;
                }
            }

            GroupDOQCrop.Enabled = bHasMosaicItems;

            RefreshOutputOptionsGroup();
            RefreshDOQCropGroup();
            RefreshMultiResGroup();

            m_bIgnoreChange = bSaveIgnoreChange;
        }

        // Enable tab, say not global option tab item
        private void InitializeMG2AdvancedTab()
        {
            TabPageMG2Advanced.Text = Strings.GetString("LABEL_ADVANCED_SETTINGS");

            // The MG2 advanced tab is filled only when every job shares one output format and that
            // format is MG2; otherwise it is hidden.
            if ((m_selection.eiMSOutputFormat == MultiStateENUM.MST_SAME) &&
                (m_settings.getOutputFormat() == TelveLix.EncodeProps.OutputFormatENUM.OutputFormat_MG2))
            {
                bool bSaveIgnoreChange = m_bIgnoreChange;
                m_bIgnoreChange = true;

                ClearMG2AdvancedHelpText();
                RefreshMG2AdvancedTab();

                m_bIgnoreChange = bSaveIgnoreChange;
            }
            else
            {
                m_eiMG2AdvancedTabEnabled = EnableTabsENUM.Hide;
            }

        }

        // Enable tab, say not global option tab item
        private void InitializeMG3MG4AdvancedTab()
        {
            TabPageMG3MG4Advanced.Text = Strings.GetString("LABEL_ADVANCED_SETTINGS");

            if (m_selection.eiMSOutputFormat == MultiStateENUM.MST_SAME)
            {
                // Shown only for a shared MG3 or MG4R output with no MrSID mosaics and no update
                // base tiles; MG3 hides the dynamic range group and MG4R hides the pass radio
                // buttons.
                if ((m_settings.getOutputFormat() == TelveLix.EncodeProps.OutputFormatENUM.OutputFormat_MG3) ||
                    (m_settings.getOutputFormat() == TelveLix.EncodeProps.OutputFormatENUM.OutputFormat_MG4R))
                {
                    SelectionProperties selectionSP = m_selection;
                    if (selectionSP.bHasMrSIDMosaics == false &&
                        selectionSP.bHasUpdateBaseTiles == false)
                    {
                        if (m_settings.getOutputFormat() == TelveLix.EncodeProps.OutputFormatENUM.OutputFormat_MG3)
                            GroupDynamicRange.Hide();

                        if (m_selection.eiMSMG3BlockSize == MultiStateENUM.MULTI_NOVALUE)
                        {
                            EditBlockSize.Enabled   = false;
                            LabelBlockSize.Enabled  = false;
                        }

                        if (m_selection.eiMSStripHeight == MultiStateENUM.MULTI_NOVALUE)
                        {
                            EditStripHeight.Enabled = false;
                            LabelStripHeight.Enabled = false;
                        }

                        if (m_settings.getOutputFormat() == TelveLix.EncodeProps.OutputFormatENUM.OutputFormat_MG3)
                        {
                            GroupAdvancedMG3MG4.Text = Strings.GetString("MRSID_GENERATION_3");
                        }
                        else
                        {
                            Radio1Pass.Visible = false;
                            Radio2Pass.Visible = false;
                            GroupAdvancedMG3MG4.Text = Strings.GetString("MRSID_GENERATION_4");
                        }

                        bool bSaveIgnoreChange = m_bIgnoreChange;
                        m_bIgnoreChange = true;

                        ClearMG3MG4AdvancedHelpText();
                        Module1.FillDynamicRangeList(ComboDynamicRange, m_settings);
                        RefreshMG3MG4AdvancedTab();

                        m_bIgnoreChange = bSaveIgnoreChange; 
                        // Returning here skips the hide below, which is reached by every case that
                        // fails a condition.
                        return;
                    }
                }
            }
            m_eiMG3MG4AdvancedTabEnabled = EnableTabsENUM.Hide;

        }

        // Enable tab, say not global option tab item
        private void InitializeJP2AdvancedTab()
        {
            TabPageJP2Advanced.Text = Strings.GetString("LABEL_ADVANCED_SETTINGS");

            SelectionProperties selp = m_selection;
            // The JPEG 2000 advanced tab needs at least one JP2, GMLJP2 or NITF JP2 job, and no
            // MG2, MG3, MG4, NITF or decode job alongside it.
            if (selp.bHasJP2Jobs == false &&
                selp.bHasGMLJP2Jobs == false &&
                selp.bHasNITFJP2Jobs == false)
            {
                // There aren't any JP2Gen jobs selected, so hide the tab
                m_eiJP2AdvancedTabEnabled = EnableTabsENUM.Hide;
                return;
            }

            if (selp.bHasMG2Jobs == true ||
               selp.bHasMG3Jobs == true ||
               selp.bHasMG4Jobs == true ||
               selp.bHasNITFJobs == true ||
               selp.HasDecodeJobs())
            {
                // There IS also MG# or .ntf jobs selected, and/or there are Decode jobs
                // So also hide the tab
                m_eiJP2AdvancedTabEnabled = EnableTabsENUM.Hide;
                return;
            }

            if (m_selection.eiMSJ2KStripHeight == MultiStateENUM.MULTI_NOVALUE)
            {
                EditJ2KStripHeight.Enabled = false;
                LabelJ2KStripHeight.Enabled = false;
            }


            if (m_selection.eiMSBitsOfPrecision == MultiStateENUM.MULTI_NOVALUE)
            {
                ComboJ2KBitsOfPrecision.Enabled = false;
                LabelJ2KBitsOfPrecision.Enabled = false;
            }
            else
            {
                // Fills the precision list with 1 up to iMaxBitsOfPrecision, so a maximum of 16
                // gives 1 through 16.
                for (int i = 0; i < m_settings.iMaxBitsOfPrecision; i++)
                {
                    int iValue = i + 1;
                    ComboJ2KBitsOfPrecision.Items.Add(iValue);
                }
            }

            bool bSaveIgnoreChange = m_bIgnoreChange;
            m_bIgnoreChange = true;

            ClearJP2AdvancedHelpText();
            RefreshJP2AdvancedTab();

            m_bIgnoreChange = bSaveIgnoreChange;        
        }

        // Enable tab, say not global option tab item
        private void InitializeSecurityTab()
        {
            SelectionProperties selp = m_selection;
            // The security tab is used only when none of these selection flags is set; with zero
            // jobs it is disabled, and with any of them set it is hidden.
            if (selp.bHasMrSIDMosaics == false &&
                selp.bHasUpdateBaseTiles == false &&
                selp.bHasMG4Jobs == false &&
                selp.bHasJP2Jobs == false &&
                selp.bHasGMLJP2Jobs == false &&
                selp.bHasNITFJobs == false &&
                selp.bHasNITFJP2Jobs == false &&
                selp.bHasGeoTIFFJobs == false)
            {
                if (selp.iSelectedJobs == 0)
                {
                    m_eiSecurityTabEnabled = EnableTabsENUM.Disable;
                }
                else
                {
                    // Clear contents of the confirm password box.
                    EditConfirmPassword.Clear();

                    bool bSaveIgnoreChange = m_bIgnoreChange;
                    m_bIgnoreChange = true;

                    RefreshSecurityTab();

                    // The hide-typing checkbox starts from bHIDETYPING, and the password boxes are
                    // set to match it.
                    ChkHideTyping.Checked = bHIDETYPING;
                    EnableConfirmPassword();

                    m_bIgnoreChange = bSaveIgnoreChange;
                }
            }
            else
            {
                m_eiSecurityTabEnabled = EnableTabsENUM.Hide;
            }
        }

        /// <summary>
        /// Tabs are checked in this order and the first failure stops the rest, so only that tab's
        /// message is shown and its field focused.
        /// </summary>
        private bool ValidateData()
        {
            // Query each tab and have it validate data and store it in the settings
            if (ValidateInputTab() == false)
                return false;
            if (ValidateOutputTab() == false)
                return false;
            if (ValidateEncodeTab() == false)
                return false;
            if (ValidateAdvancedTabs() == false)
                return false;
            if (ValidateMultiTransparencyTab() == false)
                return false;
            if (ValidateMG4AlphaSourceTab() == false)
                return false;
            if (ValidateMG4QuantizationTab() == false)
                return false;
            if (ValidateSecurityTab() == false)
                return false;

            return true;
        }

        private bool ValidateInputTab()
        {
            // Query the job name and validate it
            if (m_selection.bDisplayNameDirty == true)
            {
                string stName = EditJobName.Text;
                if (stName.Length <= 0)
                {
                    Module1.ShowMessageBoxWithLabel(Strings.GetString("EMPTY_JOB_NAME_NOT_ALLOWED"), Strings.GetString("INVALID_JOB_NAME_LABEL"));

                    this.TabControlEncode.SelectedTab = TabPageInput;
                    EditJobName.Focus();
                    return false;
                }

                m_settings.EncodeJob.JobName = stName;
            }

            return true;
        }

        private bool ValidateAdvancedTabs()
        {
            if (ValidateAdvancedMG2() == false)
            {
                return false;
            }
            if (ValidateAdvancedMG3MG4() == false)
            {
                return false;
            }
            if (ValidateAdvancedJ2K() == false)
            {
                return false;
            }

            return true;
        }

        private bool ValidateSecurityTab()
        {
            // The password is checked only when its group is enabled and the password was edited.
            if (GroupPassword.Enabled == true)
            {
                SelectionProperties selp = m_selection;
                if (selp.bHasPasswordDirty || selp.bPasswordDirty)
                {
                    if (EditPassword.Enabled == true && EditPassword.Text.Length <= 0)
                    {
                        Module1.ShowMessageBoxWithLabel(Strings.GetString("VAL_INVALIDPASSWORD_MSG"), Strings.GetString("VAL_INVALIDPASSWORD_LABEL"));
                        this.TabControlEncode.SelectedTab = TabPageSecurity;

                        EditPassword.Focus();
                        EditPassword.SelectAll();
                        return false;
                    }
                    else if (EditPassword.Enabled && EditConfirmPassword.Enabled && 
                        String.Compare(EditPassword.Text, EditConfirmPassword.Text) != 0)
                    {
                        Module1.ShowMessageBoxWithLabel(Strings.GetString("VAL_INVALIDCONFIRMPASSWORD_MSG"), Strings.GetString("VAL_INVALIDPASSWORD_LABEL"));
                        this.TabControlEncode.SelectedTab = TabPageSecurity;

                        EditPassword.Focus();
                        EditPassword.SelectAll();
                        return false;
                    }
                }
            }

            return true;
        }

        private void ShowValidationMessage(string stMessage, string stLabel, TabPage tabPage, TextBox textBox)
        {
            // Does nothing unless every argument is non-null.
            if (stMessage != null && stLabel != null && tabPage != null && textBox != null)
            {
                this.TabControlEncode.SelectedTab = tabPage;
                Module1.ShowErrorAndFocus(stMessage, stLabel, textBox);
            }
        }

        private void CopyProfileData(ref EncodeSettings copySettings)
        {
            // Only the profile fields the user changed are copied; the rest keep copySettings' own
            // values.
            if (m_selection.bJ2KProfileNameDirty)
                copySettings.stJ2KProfileName  = m_settings.stJ2KProfileName;

            if (m_selection.bJ2KProfileFileDirty)
                copySettings.stJ2KProfileFile  = m_settings.stJ2KProfileFile;

            if (m_selection.bJ2KPureProfileDirty)
                copySettings.bJ2KPureProfile   = m_settings.bJ2KPureProfile;
        }

        private void SetCheckBoxState(CheckBox checkbox, MultiStateENUM eiState, bool bValue)
        {
            // Setting the checkbox would otherwise fire its change handler and write the value
            // straight back to the settings.
            bool bSaveIgnoreChange = m_bIgnoreChange;
            m_bIgnoreChange = true;

            Module1.ApplyCheckBoxState(checkbox, eiState, bValue);

            m_bIgnoreChange = bSaveIgnoreChange;
        }

        private void SetCheckBoxState(CheckBox checkbox, TelveLix.LidarAppSupport.MultiState eiState, bool bValue)
        {
            bool bSaveIgnoreChange = m_bIgnoreChange;
            m_bIgnoreChange = true;

            Module1.ApplyCheckBoxState(checkbox, eiState, bValue);

            m_bIgnoreChange = bSaveIgnoreChange;
        }

        private void SetZoomLevelSliderValue(int iValue)
        {
            bool bSaveIgnoreChange = m_bIgnoreChange;
            m_bIgnoreChange = true;

            // Clamps before assigning because TrackBar.Value throws outside its range; with a
            // range 1..10, 15 becomes 10.
            if (iValue < SliderZoomLevels.Minimum)
                iValue = SliderZoomLevels.Minimum;
            else if (iValue > SliderZoomLevels.Maximum)
                iValue = SliderZoomLevels.Maximum;

            SliderZoomLevels.Value = iValue;

            m_bIgnoreChange = bSaveIgnoreChange;
        }

        private int ZoomLevelSliderToEdit()
        {
            int iValue;
            bool bSaveIgnoreChange = m_bIgnoreChange;
            // Writing the edit box under the flag keeps its TextChanged handler from acting on the
            // copied value.
            m_bIgnoreChange = true;

            iValue = SliderZoomLevels.Value;
            EditZoomLevels.Text = Convert.ToString(iValue);

            m_bIgnoreChange = bSaveIgnoreChange;
            return iValue;
        }

        private void ResizeControl(Control control, int x, int y, int width, int height)
        {
            if (control != null)
            {
                Point pt = new Point(x, y);
                control.Location = pt;

                // A non-positive width or height moves the control but keeps its size.
                if (width > 0 && height > 0)
                {
                    Size size = new Size(width, height);
                    control.Size = size;
                }

                return;
            }
        }

        private void EnableConfirmPassword()
        {
            // Both branches enable the confirm box and label exactly as the password box and label
            // are; they differ only in whether typing is masked with '*' or shown as typed.
            if (ChkHideTyping.Checked == true)
            {
                EditPassword.PasswordChar = '*';
                EditConfirmPassword.PasswordChar = '*';

                LabelConfirmPassword.Enabled = LabelPassword.Enabled;
                EditConfirmPassword.Enabled = EditPassword.Enabled;
            }
            else
            {
                EditPassword.PasswordChar = (Char)0;
                EditConfirmPassword.PasswordChar = (Char)0;
                LabelConfirmPassword.Enabled = LabelPassword.Enabled;
                EditConfirmPassword.Enabled = EditPassword.Enabled;
            }
        }

        private void InitializeRemoveLevelsCombo(int iNumLevels)
        {
            ComboRemoveLevels.Items.Clear();

            // Adds the powers of two from 2 up, one per level after the first and at most ten; for
            // example, 4 levels give 2, 4 and 8.
            for (int i = 1; i < iNumLevels; i++)
            {
                int iNew = (int)Math.Pow(2, i);
                String pszNew = Convert.ToString(iNew);

                ComboRemoveLevels.Items.Add(pszNew);
                if (i >= 10)
                    break;
            }

            return;
        }

        private void SetRemoveLevelsComboValue(int iNumLevels)
        {
            // Clamps the level count to 0..10 and selects index count minus one, so 3 selects the
            // third item, 8, and 0 gives index -1, which clears the selection.
            int iVal = iNumLevels;
            if (iNumLevels < 0)
            {
                iVal = 0;
            }
            else if (iNumLevels > 10)
            {
                iVal = 10;
            }

            ComboRemoveLevels.SelectedIndex = iVal - 1;
        }

        private int GetRemoveLevelsComboValue()
        {
            // Inverse of SetRemoveLevelsComboValue: the selected index plus one, or 0 when the
            // combo is disabled.
            if (ComboRemoveLevels.Enabled == true)
                return ComboRemoveLevels.SelectedIndex + 1;

            return 0;
        }
    }
}
