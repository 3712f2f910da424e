/*
 * Refreshes the encode options dialog's controls from the selected jobs: m_selection describes
 * what the selected jobs have in common, while m_settings, m_rasterSource and m_mosaicRasterSource
 * supply the values to show. Each Refresh method reads that state and sets the text, checked and
 * enabled state of one tab or group, and some of them call narrower refreshes or helpers further
 * down. Most refreshes save m_bIgnoreChange, set it to true while they write to controls, and then
 * restore the saved value instead of clearing it, so a refresh nested inside another leaves the
 * outer caller's value in place. The list view helpers address rows by a 1-based number that maps
 * to Items[row - 1]. The transparency helpers keep a band's value in SubItems[1], and the
 * quantization helpers address columns 1-based as well.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using GeoEngineCLR;
using TelveLix;
using EncodeOpENUM = TelveLix.EncodeProps.EncodeOperationENUM;
using TelveLix.LidarAppSupport;


namespace Kepler
{
    public partial class EncodeOptionsDlg : Form
	{
        //---------- REFRESH FUNCTIONS ----------//

        private void RefreshInputTab()
        {
            // The input tab is filled only when the tab is enabled and exactly one job is
            // selected. With no job or several jobs selected, nothing here is written and the
            // controls keep what they held.
            if (TabPageInput.Enabled && m_selection.iSelectedJobs == 1)
            {
                // The saved value is restored at the end of this block rather than set to false,
                // so an outer refresh that already set the flag keeps it set.
                bool bSave = m_bIgnoreChange;
                m_bIgnoreChange = true;

                EditJobName.Text = m_settings.stDisplayName;

                // If the job has no raster source, only the job name is written, and the type
                // label and image list are left as they were.
                MRasterSource rasterSource = m_settings.EncodeJob.RasterSource;
                if (rasterSource != null)
                {
                    // Each 'as' cast gives null unless the source has that runtime type. The image
                    // list below tests the color composite first, so that branch wins whenever
                    // that cast succeeds.
                    MMosaicRasterSource mosaicRasterSource = rasterSource as MMosaicRasterSource;
                    MColorCompositeRasterSource colorCompositeRasterSource = rasterSource as MColorCompositeRasterSource;
                    // Stays empty for the append operation and for any operation the switch does
                    // not list, so the label then shows only the LABEL_INPUT_TYPE prefix followed
                    // by a space.
                    string stInputType = "";

                    switch (m_settings.getEncodeOp())
                    {
                        case EncodeOpENUM.ENCODE_OP_ENCODE:
                            // A plain encode uses the source's runtime type to choose between the
                            // color composite text and the single image text.
                            if (colorCompositeRasterSource != null)
                                stInputType = Strings.GetString("LABEL_INPUT_TYPE_COLORCOMPOSITE");
                            else
                                stInputType = Strings.GetString("LABEL_INPUT_TYPE_SINGLE");
                            break;
                        case EncodeOpENUM.Encode_ImageMosaic:
                            stInputType = Strings.GetString("LABEL_INPUT_TYPE_MOSAIC");
                            break;
                        case EncodeOpENUM.ENCODE_OP_COMPOSITE:
                            stInputType = Strings.GetString("LABEL_INPUT_TYPE_COMPOSITE");
                            break;
                        case EncodeOpENUM.Encode_UpdateBaseTile:
                            stInputType = Strings.GetString("LABEL_INPUT_TYPE_UPDATE");
                            break;
                        case EncodeOpENUM.ENCODE_OPERATION_APPEND:
                            break;
                        case EncodeOpENUM.OPTIMIZE:
                            stInputType = Strings.GetString("LABEL_INPUT_TYPE_OPTIMIZE");
                            break;
                        case EncodeOpENUM.METADATA:
                            stInputType = Strings.GetString("LABEL_INPUT_TYPE_EDITMETADATA");
                            break;
                        case EncodeOpENUM.DESPECKLE:
                            stInputType = Strings.GetString("LABEL_INPUT_TYPE_DESPECKLE");
                            break;
                    }

                    StaticInputType.Text = $"{Strings.GetString("LABEL_INPUT_TYPE")} {stInputType}"; 

                    // add images to the list
                    if (colorCompositeRasterSource != null)
                    {
                        // strLabels stays null for any color space other than RGB and CMYK, so
                        // every band in that case falls back to a numbered label.
                        string[] strLabels = null;

                        if (colorCompositeRasterSource.ColorSpace == ColorSpaceENUM.RGB)
                        {
                            strLabels = new string[] {
                                Strings.GetString("LIST_TRANSPARENCY_RED"),
                                Strings.GetString("LIST_TRANSPARENCY_GREEN"),
                                Strings.GetString("LIST_TRANSPARENCY_BLUE"), };
                        }
                        else if (colorCompositeRasterSource.ColorSpace == ColorSpaceENUM.CMYK)
                        {
                            strLabels = new string[] {
                                Strings.GetString("LIST_TRANSPARENCY_CYAN"),
                                Strings.GetString("LIST_TRANSPARENCY_MAGENTA"),
                                Strings.GetString("LIST_TRANSPARENCY_YELLOW"),
                                Strings.GetString("LIST_TRANSPARENCY_BLACK"), };
                        }

                        // Bands past the end of the name table get a numbered label built from i +
                        // 1. For example, a CMYK composite with 5 sources is listed as cyan,
                        // magenta, yellow, black and then the LIST_TRANSPARENCY_BAND text followed
                        // by 5. An RGB composite with 4 sources gives the band text with 4 as its
                        // fourth row.
                        for (int i = 0; i < colorCompositeRasterSource.Sources.Count; ++i)
                        {
                            string stBandLabel;
                            if (strLabels != null && i < strLabels.Length)
                            {
                                stBandLabel = strLabels[i];
                            }
                            else
                            {
                                stBandLabel = Strings.GetString("LIST_TRANSPARENCY_BAND") + " " + (i + 1);
                            }

                            // A band source with no first path is listed under the localized NONE
                            // text instead. Items are appended to whatever ListBoxInputImages
                            // already holds.
                            string stFilename = colorCompositeRasterSource.Sources[i].FirstPath;
                            if (stFilename == null)
                                stFilename = Strings.GetString("NONE");

                            ListBoxInputImages.Items.Add(stBandLabel + ": " + stFilename);
                        }
                    }
                    else if (mosaicRasterSource != null)
                    {
                        // A mosaic lists one unlabeled row per member source, in the order of its
                        // Sources collection.
                        foreach (MRasterSource aSource in mosaicRasterSource.Sources)
                            ListBoxInputImages.Items.Add(aSource.FirstPath);
                    }
                    else
                    {
                        // Any other source is a single image and adds just its first path.
                        ListBoxInputImages.Items.Add(rasterSource.FirstPath);
                    }
                }
                m_bIgnoreChange = bSave;
            }
        }


        private void RefreshMultiResGroup()
        {
            // bEnableForMosaics is always true, so each comparison against it below simply tests
            // whether a selection flag is set.
            bool bEnableForMosaics = true;
            bool bEnableForCheckboxes, bEnableForGroup;

            bool bSave = m_bIgnoreChange;
            m_bIgnoreChange = true;

            //------------------------------------//

            if (m_selection.iSelectedJobs > 0 && m_mosaicRasterSource.MultiMultiRes.State != MultiState.Consistent)
            {
                // The group and checkboxes start enabled only when at least one job is selected,
                // the mosaic's MultiMultiRes state is not Consistent, and the selection contains
                // image mosaics.
                if (m_selection.bHasImageMosaics == bEnableForMosaics)
                {
                    bEnableForGroup = true;
                    bEnableForCheckboxes = true;
                }
                else
                {
                    bEnableForGroup = false;
                    bEnableForCheckboxes = false;
                }
            }
            else
            {
                bEnableForCheckboxes = false;
                bEnableForGroup = false;
            }

            // MrSID, images, update base tiles will not get multires
            if (m_selection.bHasMrSIDMosaics == bEnableForMosaics ||
                m_selection.bHasUpdateBaseTiles == bEnableForMosaics ||
                m_selection.bHasImages == bEnableForMosaics)
            {
                // Any MrSID mosaic, update base tile or plain image in the selection hides and
                // disables the whole group, overriding the result above. Visible is only ever set
                // to false in this method, and checkbox enabling still follows the earlier result.
                GroupMultiRes.Visible = false;
                bEnableForGroup = false;
            }

            GroupMultiRes.Enabled = bEnableForGroup;
            ChkMultiRes.Enabled = bEnableForCheckboxes;
            ChkMultiSRSMosaic.Enabled = bEnableForCheckboxes;

            // When enabled, each checkbox takes its multi-job state and value from the mosaic
            // source through SetCheckBoxState. Otherwise both are forced unchecked.
            if (bEnableForCheckboxes)
            {
                SetCheckBoxState(ChkMultiRes, m_mosaicRasterSource.MultiMultiRes.State, m_mosaicRasterSource.MultiRes);
                SetCheckBoxState(ChkMultiSRSMosaic, m_mosaicRasterSource.MultiMultiCRS.State, m_mosaicRasterSource.MultiCRS);
            }
            else
            {
                ChkMultiRes.Checked = false;
                ChkMultiSRSMosaic.Checked = false;
            }

            // The multires options are refreshed while m_bIgnoreChange is still set, so their
            // writes fall under the same flag.
            RefreshMultiresOptions();

            m_bIgnoreChange = bSave;
        }


        /// <summary>
        /// The encode tab refresh is the resample group followed by the zoom level group.
        /// </summary>
        private void RefreshEncodeTab()
        {
            RefreshResampleGroup();
            RefreshZoomLevelGroup();
        }


        private void RefreshMG2EstimatedMemoryZoom()
        {
            // Estimated memory is computed only for a single job writing OutputFormat_MG2 output.
            if (m_selection.iSelectedJobs == 1 &&
                m_settings.getOutputFormat() == TelveLix.EncodeProps.OutputFormatENUM.OutputFormat_MG2)
            {
                // In all other cases nothing is written, and the estimate shown earlier stays on
                // screen.
                RefreshMG2EstimatedMemory();
            }
        }


        private void RefreshAdvancedTabs()
        {
            // The three advanced groups are refreshed in turn: MG2, then MG3/MG4, then JPEG 2000.
            RefreshMG2AdvancedTab();
            RefreshMG3MG4AdvancedTab();
            RefreshJP2AdvancedTab();
        }


        private void RefreshValidTileParts([MarshalAs(UnmanagedType.U1)] bool bForceValues)
        {
            // The progression order combo and the three tile-part checkboxes (R, L and C) are
            // passed together, with bForceValues passed through unchanged. The U1 marshaling
            // attribute marks the bool as one byte for interop.
            Module1.UpdateTilePartCheckBoxes(ComboJ2KProgressionOrder, ChkJ2KTilePartsR, ChkJ2KTilePartsL, ChkJ2KTilePartsC, bForceValues);
        }



        /// <summary>
        /// Declared unsafe because the no-data pixel is read through a raw pointer to native pixel
        /// data.
        /// </summary>
        private unsafe void RefreshMultiTransparencyTab()
        {
            SelectionProperties properties = m_selection;
            // The tab is configured only when the selected jobs agree on color space, band count,
            // data type and alpha, none is an MrSID mosaic, update base tile or decode job, at
            // least one job is selected, and the output format is not LAS. Otherwise nothing here
            // runs and the controls keep their earlier state.
            if (!properties.bHasMrSIDMosaics &&
                !properties.bHasUpdateBaseTiles &&
                properties.eiMSColorSpace == MultiStateENUM.MST_SAME && 
                properties.eiMSNumberOfBands== MultiStateENUM.MST_SAME && 
                properties.eiMSDataType== MultiStateENUM.MST_SAME && 
                properties.eiMSHasAlpha== MultiStateENUM.MST_SAME && 
                properties.iSelectedJobs != 0 && 
                !properties.HasDecodeJobs() && 
                m_settings.getOutputFormat() != TelveLix.EncodeProps.OutputFormatENUM.OutputFormat_LAS)
            {
                bool bSave = m_bIgnoreChange;
                m_bIgnoreChange = true;

                LabelDataRange.Enabled = true;
                GroupMultiTransparency.Enabled = true;

                bool bNoDataPixelExists;

                // The no-data option counts as on only when the source uses a no-data pixel, has
                // pixel parameters, and its alpha band source is not ALPHA_DEFINED.
                if (m_rasterSource.UseNoDataPixel &&
                    m_rasterSource.PixelParams != null &&
                    m_rasterSource.PixelParams.AlphaBandSource != MPixelParams.AlphaSource.ALPHA_DEFINED)
                {
                    bNoDataPixelExists = true;
                }
                else
                {
                    bNoDataPixelExists = false;
                }

                SetCheckBoxState(ChkMultiTransparency, m_rasterSource.MultiUseNoDataPixel.State, bNoDataPixelExists);

                // The checkbox is read back after SetCheckBoxState, so an indeterminate (mixed)
                // state disables pixel-based editing just as unchecked does.
                bool bEnablePixelBased = (ChkMultiTransparency.CheckState == CheckState.Checked);
                EnableMultiTransparency(bEnablePixelBased);

                // The band count comes from the first job alone. The condition above requires
                // every selected job to have the same band count.
                int numBands = m_jobs[0].RasterSource.InputImageProps.NumBandsWithoutAlpha;

                // Values are written only when a no-data pixel exists and is identical across the
                // selection. Otherwise every band row is blanked so no single value is implied.
                if (m_rasterSource.NoDataPixel != null &&
                    m_rasterSource.MultiNoDataPixel.State == MultiState.Identical)
                {
                    // The pointer refers to native memory owned by the wrapper object and is used
                    // only inside this block.
                    LTIPixel* nodata = (LTIPixel*)m_rasterSource.NoDataPixel.getIntPtrImp().ToPointer();

                    for (int i = 0; i < numBands; ++i)
                    {
                        // Rows are 1-based: band 0 goes to row 1, which SetBandValue maps to
                        // Items[0].
                        SetBandValue(
                            ref ListViewTransparency,
                            i + 1,
                            Module1.GetSampleValue(Module1.GetPixelSample(nodata, (ushort)i)));
                    }
                }
                else
                {
                    for (int i = 0; i < numBands; ++i)
                    {
                        ClearBandValue(ref ListViewTransparency, i + 1);
                    }
                }

                // The edit box and apply buttons are then brought in line with the current list
                // selection.
                UpdateBandValueSelection(ref ListViewTransparency, ref EditTransparency, ref BtnApplyTransparency,
                    ref BtnApplyTransToAll);
                m_bIgnoreChange = bSave;
            }
        }


        private void RefreshDOQCropGroup()
        {
            // bEnabled is always true, so the test below only checks whether GroupDOQCrop is
            // enabled.
            bool bEnabled = true;

            bool bSave = m_bIgnoreChange;
            m_bIgnoreChange = true;

            // The radio buttons are set only when the group is enabled and ClipDOQs agrees across
            // the selection. If ClipDOQs is true, Primary is checked and Disabled cleared, and if
            // false the reverse.
            if (GroupDOQCrop.Enabled == bEnabled)
            {
                if (m_rasterSource.MultiClipDOQs.State == MultiState.Identical)
                {
                    RadioDOQPrimary.Checked = m_rasterSource.ClipDOQs;

                    // Mutually exclusive
                    var bVal = m_rasterSource.ClipDOQs;
                    RadioDOQDisabled.Checked = !bVal;
                }
                else
                {
                    // When jobs disagree, both radios are cleared so neither choice appears
                    // selected.
                    RadioDOQPrimary.Checked = false;
                    RadioDOQDisabled.Checked = false;
                }
            }
            else
            {
                // A disabled group also shows both radios cleared.
                RadioDOQPrimary.Checked = false;
                RadioDOQDisabled.Checked = false;
            }

            m_bIgnoreChange = bSave;
        }


        private void RefreshProfilesGroup(OutputFormatENUM eiOutputFormat)
        {
            // bEnabled is always true and is used only in the comparison with the stored purity
            // flag.
            bool bEnabled = true;

            // Profiles apply only when every selected job shares one output format. The
            // eiOutputFormat argument, not m_settings, then chooses the branch.
            if (m_selection.eiMSOutputFormat == MultiStateENUM.MST_SAME)
            {
                switch (eiOutputFormat)
                {
                    case OutputFormatENUM.JPEG2000:
                    case OutputFormatENUM.OutputFormat_GMLJP2:
                    case OutputFormatENUM.OutputFormat_NITFJP2:
                        GroupProfiles.Enabled = true;

                        SelectionProperties properties = m_selection;
                        // A single name is shown only for one job or when all jobs share the
                        // profile name. Otherwise the label shows the INDETERMINATE text.
                        if (properties.iSelectedJobs == 1 || properties.eiMSJ2KProfileName == MultiStateENUM.MST_SAME)
                        {
                            string stName = m_settings.stJ2KProfileName;
                            bool bPureOldVal = m_settings.bJ2KPureProfile;
                            MultiStateENUM multiPureVal = properties.eiMSJ2KPureProfile;

                            // An empty name shows NONE. A name is shown bare only when purity is
                            // known for the whole selection and the profile is pure. For example,
                            // with name P on two jobs whose purity differs, the label reads P
                            // followed by the PROFILEMODIFIED text in parentheses.
                            if (stName.Length > 0)
                            {
                                if ((m_selection.iSelectedJobs == 1 || multiPureVal == MultiStateENUM.MST_SAME) && bPureOldVal == bEnabled)
                                {
                                    LabelProfileName.Text = m_settings.stJ2KProfileName;
                                }
                                else
                                {
                                    LabelProfileName.Text = stName + $" ({Strings.GetString("PROFILEMODIFIED")})";
                                }
                            }
                            else
                            {
                                LabelProfileName.Text = Strings.GetString("NONE");
                            }
                        }
                        else
                        {
                            LabelProfileName.Text = Strings.GetString("INDETERMINATE");
                        }

                        // The profile manager and save buttons are touched only in the JPEG 2000
                        // branch, so for other formats they keep their earlier state inside a
                        // disabled group.
                        BtnProfileManager.Enabled = true;
                        UpdateSaveProfile(eiOutputFormat);
                        break;

                    default:
                        GroupProfiles.Enabled = false;
                        break;
                }
            }
            else
            {
                GroupProfiles.Enabled = false;
            }
        }



        //----- Advanced tab -----//

        private void RefreshMG2AdvancedTab()
        {
           RefreshAdvancedMG2Group();
        }

        private void SetMG2AdvancedHelpText(String stHelp)
        {
            // A null help string empties the label instead of being assigned. The MG3/MG4 and JPEG
            // 2000 help setters follow the same rule.
            if (stHelp == null)
                ClearMG2AdvancedHelpText();
            else
                LabelMG2Help.Text = stHelp;
        }

        private void ClearMG2AdvancedHelpText()
        {
            LabelMG2Help.Text = "";
        }


        private void RefreshMG3MG4AdvancedTab()
        {
            RefreshAdvancedMG3MG4Group();
        }

        private void SetMG3MG4AdvancedHelpText(String stHelp)
        {
            if (stHelp == null)
                ClearMG3MG4AdvancedHelpText();
            else
                LabelMG3Help.Text = stHelp;
        }

        private void ClearMG3MG4AdvancedHelpText()
        {
            LabelMG3Help.Text = "";
        }


        private void RefreshJP2AdvancedTab()
        {
            RefreshAdvancedJ2KGroup();
        }




        //----- Compression tab -----//

        private int GetNumJ2KTiles(int iImageWidth, int iImageHeight, float fTileWidth, float fTileHeight)
        {
            // The estimate is (W / tileW + 1) * (H / tileH + 1) + 1, truncated to an int. The + 1
            // on each axis counts a partial tile even when the size divides evenly. For example,
            // 1000 x 500 with 100-pixel tiles gives 11 * 6 + 1 = 67. A non-positive tile dimension
            // gives 0.
            if (fTileWidth > 0 && fTileHeight > 0)
            {
                // Make sure value is an integer
                return (int)(float)(((double)iImageWidth / fTileWidth + 1.0) * ((double)iImageHeight / fTileHeight + 1.0)) + 1;
            }
            else
            {
                return 0;
            }
        }

        private int GetMinJ2KTileSize(int iImageWidth, int iImageHeight)
        {
            // A zero or negative image dimension returns 0.
            if (iImageWidth > 0 && iImageHeight > 0)
            {
                // Calculate new maximum tile size, given lidar viewer's fixed maximum number of tiles
                float fWidth = (float)iImageWidth, fHeight = (float)iImageHeight;
                // The first guess is the side of a square tile that would cover W * H in exactly
                // k_iJ2KMaxTiles tiles.
                float fNewTileSize = (float)Math.Sqrt((float)((double)fWidth / Module1.k_iJ2KMaxTiles * fHeight));
                int iLimiter = 0;

                // iterate if the number of tiles exceeds k_iJ2KMaxTiles
                if (GetNumJ2KTiles(iImageWidth, iImageHeight, fNewTileSize, fNewTileSize) > Module1.k_iJ2KMaxTiles)
                {
                    while (iLimiter < 1000)
                    {
                        ++fNewTileSize;
                        ++iLimiter;

                        if (GetNumJ2KTiles(iImageWidth, iImageHeight, fNewTileSize, fNewTileSize) <= Module1.k_iJ2KMaxTiles)
                            break;
                    }
                }

                // If numTiles <= maxTiles, we can't guarantee that the maximum tile size will be unique. Specify a
                // a tile that's a little larger.
                return ((int)fNewTileSize) + 1;
            }
            else
            {
                return 0;
            }
        }


        private void SetBitsOfPrecision(ref ComboBox combo, int iValue)
        {
            if (combo != null)
            {
                int iMax = combo.Items.Count;
                // A value from 1 to the item count selects index value - 1. A negative value
                // clears the selection, and 0 or a value above the count selects the last item.
                // With 16 items: 8 gives index 7, while 0 or 20 gives index 15. An empty combo
                // gets index -1.
                if (iValue <= iMax && iValue != 0)
                {
                    if (iValue < 0)
                        combo.SelectedIndex = -1;
                    else
                        combo.SelectedIndex = iValue - 1;
                }
                else
                {
                    combo.SelectedIndex = iMax - 1;  // select largest
                }
            }
        }

        private int GetBitsOfPrecision(ComboBox combo)
        {
            if (combo != null)
            {
                // This inverts SetBitsOfPrecision for valid values. No selection (-1) reads back
                // as 0, the same as a null combo.
                return combo.SelectedIndex + 1;
            }
            else
            {
                return 0;
            }
        }


        //----- J2K Advanced tab -----//

        private void SetJP2AdvancedHelpText(String stHelp)
        {
            if (stHelp == null)
                ClearJP2AdvancedHelpText();
            else
            {
                LabelJP2Help.Text = stHelp;
            }
        }

        private void ClearJP2AdvancedHelpText()
        {
            LabelJP2Help.Text = "";
        }




        //----- Transparency tab -----//

        private void AddBandLabel(ref ListView listview, String stLabel, int numSubitems)
        {
            // Each row gets numSubitems empty cells after its label. SetBandValue and GetBandValue
            // use SubItems[1], so at least one cell is needed for a value to be stored.
            if (listview != null && stLabel != null)
            {
                ListViewItem li = new ListViewItem(stLabel);
                for (int i = numSubitems; i > 0; --i)
                    li.SubItems.Add("");
                listview.Items.Add(li);
            }
        }

        private void SetBandValue(ref ListView listview, int index, double dValue)
        {
            // The 1-based index is not checked against Items.Count, so callers must pass a row
            // that exists. The value is formatted with the current culture.
            if (listview != null && index > 0)
            {
                ListViewItem li = listview.Items[index - 1];
                if (li.SubItems.Count > 1)
                    li.SubItems[1].Text = Convert.ToString(dValue);
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        private unsafe bool GetBandValue(ref ListView listview, int index, double* dValue)
        {
            // A null list, an index below 1 or a row without a value cell returns false and leaves
            // *dValue unwritten. An empty cell writes 0 and returns false. Otherwise the text is
            // parsed with the current culture, which throws on non-numeric text. The caller must
            // pass a writable pointer.
            if (listview != null && index > 0)
            {
                ListViewItem li = listview.Items[index - 1];
                if (li.SubItems.Count > 1)
                {
                    ListViewItem.ListViewSubItem subitem = li.SubItems[1];
                    if (subitem.Text.Length == 0)
                    {
                        *dValue = 0;
                        return false;
                    }
                    else
                    {
                        *dValue = Convert.ToDouble(subitem.Text);
                        return true;
                    }
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }


        private void ClearBandValue(ref ListView listview, int index)
        {
            if (listview != null)
            {
                // Unlike SetBandValue, this checks the row number against the item count, so an
                // out-of-range index does nothing.
                if (index > 0 && listview.Items.Count >= index)
                {
                    ListViewItem li = listview.Items[index - 1];
                    if (li.SubItems.Count > 1)
                        li.SubItems[1].Text = "";
                }
            }
        }



        //----- Quantization tab -----//

        private void SetBandString(ref ListView listview, int row, int column, String stValue)
        {
            // Column c writes SubItems[c - 1], so column 1 is the row's label. The check only
            // ensures a second cell exists, and not that column c does. Text that IsAuto accepts
            // is replaced by the localized LIST_QUANTIZATION_AUTO text.
            if (listview != null && row > 0)
            {
                if (column > 0)
                {
                    ListViewItem li = listview.Items[row - 1];
                    if (li.SubItems.Count > 1)
                        li.SubItems[column - 1].Text = (IsAuto(stValue)) ? (Strings.GetString("LIST_QUANTIZATION_AUTO")) : (stValue);
                }
            }
        }

        private String GetBandString(ref ListView listview, int row, int column)
        {
            // An invalid list, row or column, or a row with only its label, reads back as an empty
            // string.
            if (listview != null && row > 0 && column > 0)
            {
                ListViewItem li = listview.Items[row - 1];
                if (li.SubItems.Count > 1)
                    return li.SubItems[column - 1].Text;
            }

            return "";
        }

        private void UpdateQuantizationNoData(String nodata, ref ListView listviewForSelection, [MarshalAs(UnmanagedType.U1)] bool bApplyToAll)
        {
            // Nothing changes while the quantization group is disabled. Column 3 holds each band's
            // no-data text.
            if (GroupMG4Quantization.Enabled)
            {
                if (bApplyToAll)
                {
                    int numItems = ListViewMG4Quantization.Items.Count;
                    for (int i = 0; i < numItems; ++i)
                        SetBandString(ref ListViewMG4Quantization, i + 1, 3, nodata);
                }
                else
                {
                    // Selected indices are taken from listviewForSelection but written to the same
                    // row numbers in ListViewMG4Quantization, so the two lists must have matching
                    // rows.
                    int count = listviewForSelection.SelectedIndices.Count;
                    for (int i = 0; i < count; ++i)
                        SetBandString(ref ListViewMG4Quantization, listviewForSelection.SelectedIndices[i] + 1, 3, nodata);
                }

                // Clear selection
                ListViewMG4Quantization.SelectedIndices.Clear();

                // Update controls
                UpdateQuantizationValueSelection();
            }
        }


        private void EnableApplyButtons()
        {
            // Both apply buttons stay disabled until at least one of the four edit boxes has text.
            // After that, apply-to-all is always enabled, and apply-to-selected needs at least one
            // selected row.
            if (textBoxQScale.Text.Length == 0 &&
                textBoxQNoData.Text.Length == 0 &&
                textBoxQMin.Text.Length == 0 &&
                textBoxQMax.Text.Length == 0)
            {
                BtnApplyQuantizationToSelected.Enabled = false;
                BtnApplyQuantizationToAll.Enabled = false;
            }
            else
            {
                bool bEnable = (ListViewMG4Quantization.SelectedIndices.Count > 0);

                BtnApplyQuantizationToSelected.Enabled = bEnable;
                BtnApplyQuantizationToAll.Enabled = true;
            }

            // Enter is routed to the most specific enabled button, and to no button when neither
            // apply button is enabled.
            if (BtnApplyQuantizationToSelected.Enabled)
                AcceptButton = BtnApplyQuantizationToSelected;
            else if (BtnApplyQuantizationToAll.Enabled)
                AcceptButton = BtnApplyQuantizationToAll;
            else
                AcceptButton = null;
        }


        private void UpdateQuantizationValueSelection()
        {
            bool bSave = m_bIgnoreChange;
            m_bIgnoreChange = true;

            // With no selection all four boxes are emptied. Otherwise a box shows a value only
            // when every selected row has the same text in its column (2 scale, 3 no-data, 4
            // minimum, 5 maximum). For example, rows with scale 1 and 2 leave the scale box empty,
            // while a shared minimum still shows.
            int numSelections = ListViewMG4Quantization.SelectedIndices.Count;
            if (numSelections == 0)
            {
                textBoxQScale.Text = "";
                textBoxQNoData.Text = "";
                textBoxQMin.Text = "";
                textBoxQMax.Text = "";
            }
            else
            {
                String stScale = GetBandString(ref ListViewMG4Quantization, ListViewMG4Quantization.SelectedIndices[0] + 1, 2);
                String stNoData = GetBandString(ref ListViewMG4Quantization, ListViewMG4Quantization.SelectedIndices[0] + 1, 3);
                String stMin = GetBandString(ref ListViewMG4Quantization, ListViewMG4Quantization.SelectedIndices[0] + 1, 4);
                String stMax = GetBandString(ref ListViewMG4Quantization, ListViewMG4Quantization.SelectedIndices[0] + 1, 5);

                bool bSameScale = true;
                bool bSameNoData = true;
                bool bSameMin = true;
                bool bSameMax = true;

                // The first selected row sets the reference values, so the loop compares only the
                // remaining rows against it.
                for (int i = 1; i < numSelections; ++i)
                {
                    if (GetBandString(ref ListViewMG4Quantization, ListViewMG4Quantization.SelectedIndices[i] + 1, 2).CompareTo(stScale) != 0) { bSameScale = false; }
                    if (GetBandString(ref ListViewMG4Quantization, ListViewMG4Quantization.SelectedIndices[i] + 1, 3).CompareTo(stNoData) != 0) { bSameNoData = false; }
                    if (GetBandString(ref ListViewMG4Quantization, ListViewMG4Quantization.SelectedIndices[i] + 1, 4).CompareTo(stMin) != 0) { bSameMin = false; }
                    if (GetBandString(ref ListViewMG4Quantization, ListViewMG4Quantization.SelectedIndices[i] + 1, 5).CompareTo(stMax) != 0) { bSameMax = false; }
                }

                if (bSameScale) textBoxQScale.Text = stScale;
                else textBoxQScale.Text = "";

                if (bSameNoData) textBoxQNoData.Text = stNoData;
                else textBoxQNoData.Text = "";

                if (bSameMin) textBoxQMin.Text = stMin;
                else textBoxQMin.Text = "";

                if (bSameMax) textBoxQMax.Text = stMax;
                else textBoxQMax.Text = "";
            }

            // The apply buttons are re-evaluated after the boxes change, because their state
            // depends on box text and selection.
            EnableApplyButtons();

            m_bIgnoreChange = bSave;
        }




        private void SetDefaultTransparencyButton(ref ListView listview, ref TextBox edit)
        {
            if (listview != null && edit != null)
            {
                // Enter gets a default only while this edit box has focus and holds text. Without
                // a list selection it applies to every band, and with one it applies to the
                // selected bands.
                if (edit.Text.Length > 0 && edit.Focused)
                {
                    if (listview.SelectedItems.Count == 0)
                        AcceptButton = BtnApplyTransToAll;
                    else
                        AcceptButton = BtnApplyTransparency;
                }
                else
                {
                    AcceptButton = null;
                }
            }
        }


        private void SetDefaultMG4ASTransparencyButton(ref ListView listview, ref TextBox edit)
        {
            if (listview != null && edit != null)
            {
                // Same rule as SetDefaultTransparencyButton, using the MG4AS transparency buttons.
                if (edit.Text.Length > 0 && edit.Focused)
                {
                    if (listview.SelectedItems.Count == 0)
                        AcceptButton = BtnApplyMG4ASTransToAll;
                    else
                        AcceptButton = BtnApplyMG4ASTransparency;
                }
                else
                {
                    AcceptButton = null;
                }
            }
        }


        private void EnableMultiTransparency([MarshalAs(UnmanagedType.U1)] bool bEnable)
        {
            // Applies the shared enabling routine to the main transparency tab's list, label, edit
            // box and buttons.
            EnableMultiTransBG(bEnable, ref ListViewTransparency, ref LabelEditTransparency, ref EditTransparency, ref BtnApplyTransparency, ref BtnApplyTransToAll, ref BtnMultiTransPicker);
        }


        private void EnableMultiTransBG([MarshalAs(UnmanagedType.U1)] bool bEnable, ref ListView listview, ref Label label, ref TextBox edit, ref Button btnApply, ref Button btnApplyToAll, ref Button btnColorPicker)
        {
            // The list, label and edit box follow bEnable directly. The color picker follows
            // EnableColorPicker, and the apply buttons are decided by the selection update at the
            // end.
            listview.Enabled = bEnable;
            label.Enabled = bEnable;
            edit.Enabled = bEnable;
            btnColorPicker.Enabled = (EnableColorPicker(bEnable))? (true): (false);
            UpdateBandValueSelection(ref listview, ref edit, ref btnApply, ref btnApplyToAll);
        }


        [return: MarshalAs(UnmanagedType.U1)]
        private bool ValidateTargetBand(ComboBox combo, string stMsg)
        {
            // Only an enabled combo with nothing selected fails. The user is shown the message,
            // taken to the Encode tab and given focus on the combo. A disabled combo always
            // passes.
            if (combo.Enabled && combo.SelectedIndex == -1)
            {
                Module1.ShowMessageBoxWithLabel(stMsg, Strings.GetString("VAL_INVALIDTARGETSPACE_LABEL"));
                TabControlEncode.SelectedTab = TabPageEncode;
                combo.Focus();
                return false;
            }

            return true;
        }


        private void ResetColorBalancing()
        {
            // The warning appears only when existing balancing carries a transform, but balancing
            // is cleared in every case.
            if (m_rasterSource.ColorBalancing != null && m_rasterSource.ColorBalancing.HasTransform())
            {
                Globals.ShowMessageBox(
                    "Changing the colorspace will remove any color balancing that has been previously applied.",
                    Strings.GetString("MSGBOX_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }

            m_rasterSource.ColorBalancing = null;
        }


        private void UpdateSaveProfile(OutputFormatENUM eiOutputFormat)
        {
            // Only the three JPEG 2000 formats update the save-profile button. Other formats leave
            // it as it was.
            switch (eiOutputFormat)
            {
                case OutputFormatENUM.JPEG2000:
                case OutputFormatENUM.OutputFormat_GMLJP2:
                case OutputFormatENUM.OutputFormat_NITFJP2:
                    BtnSaveProfile.Enabled = EnableSaveProfile(eiOutputFormat);
                    break;
            }
        }


        private void SetJ2kProfilePurity([MarshalAs(UnmanagedType.U1)] bool bPure, OutputFormatENUM eiOutputFormat)
        {
            // For the JPEG 2000 formats, the purity is stored, marked as shared by the whole
            // selection and dirty, and the group is refreshed so the label drops or gains the
            // modified suffix. Any other format changes nothing.
            switch (eiOutputFormat)
            {
                case OutputFormatENUM.JPEG2000:
                case OutputFormatENUM.OutputFormat_GMLJP2:
                case OutputFormatENUM.OutputFormat_NITFJP2:
                    m_settings.bJ2KPureProfile = bPure;
                    m_selection.eiMSJ2KPureProfile = MultiStateENUM.MST_SAME;
                    m_selection.bJ2KPureProfileDirty = true;
                    RefreshProfilesGroup(eiOutputFormat);
                    break;
            }
        }


        private void SetJ2kProfilePurity([MarshalAs(UnmanagedType.U1)] bool bPure)
        {
            // Any of the three JPEG 2000 formats takes the same branch. JPEG2000 is passed, so the
            // group refreshes and checks save-profile as for JP2.
            SetJ2kProfilePurity(bPure, OutputFormatENUM.JPEG2000);
        }


        private ResampleMethodType GetResampleMethod(ComboBox combo)
        {
            // Combo items are assumed to be ordered nearest, bilinear, bicubic. No selection or
            // any other index gives RESAMPLE_NONE.
            switch (combo.SelectedIndex)
            {
                case 0: return ResampleMethodType.RESAMPLE_NEAREST;
                case 1: return ResampleMethodType.RESAMPLE_BILINEAR;
                case 2: return ResampleMethodType.RESAMPLE_BICUBIC;
                default: return ResampleMethodType.RESAMPLE_NONE;
            }
        }

        private void SetResampleMethod(ResampleMethodType eiValue, ComboBox combo)
        {
            // This is the inverse of GetResampleMethod. RESAMPLE_NONE or any unlisted value clears
            // the selection.
            switch (eiValue)
            {
                case ResampleMethodType.RESAMPLE_NEAREST:
                    combo.SelectedIndex = 0;
                    break;
                case ResampleMethodType.RESAMPLE_BILINEAR:
                    combo.SelectedIndex = 1;
                    break;
                case ResampleMethodType.RESAMPLE_BICUBIC:
                    combo.SelectedIndex = 2;
                    break;
                default:
                    combo.SelectedIndex = -1;
                    break;
            }
        }

        private void EnableMultiresControls()
        {
            bool bEnable = true;

            // Multires options require the multires checkbox to be both enabled and fully checked.
            // An indeterminate state counts as off, and the initial true is always overwritten.
            if (!ChkMultiRes.Enabled)
                bEnable = false;
            else
                bEnable = (ChkMultiRes.CheckState == CheckState.Checked);

            ChkMultiresResolution.Enabled = bEnable;

            // This reads ChkMultiresResolution.Enabled after it is set above, so disabling
            // multires also disables the X and Y resolution fields. The block size, resample and
            // temporary-file controls follow multires alone.
            bool bEnableResample = (ChkMultiresResolution.Enabled && ChkMultiresResolution.CheckState == CheckState.Checked);
            
            LabelMultiresXRes.Enabled = bEnableResample;
            EditMultiresXRes.Enabled = bEnableResample;
            LabelMultiresYRes.Enabled = bEnableResample;
            EditMultiresYRes.Enabled = bEnableResample;
            LabelMultiresBlockSize.Enabled = bEnable;
            EditMultiresBlockSize.Enabled = bEnable;
            LabelMultiresResample.Enabled = bEnable;
            ComboMultiresResample.Enabled = bEnable;
            ChkMultiresTempFiles.Enabled = bEnable;
        }

    }
}
