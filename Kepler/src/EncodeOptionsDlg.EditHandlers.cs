/*
 * Event handlers for the encode options dialog. Most of them record a user edit on m_selection by
 * setting the setting's multi-state field to MULTI_VARY and its dirty flag, but only while
 * m_bIgnoreChange is clear. Enter and Leave pairs show and clear help text in the MG2, MG3/MG4 or
 * JPEG2000 panel, and every JPEG2000 edit also calls SetJ2kProfilePurity(false, JPEG2000). When
 * the selection is dirty and valid, the OK handler copies each tab's data into m_settings and
 * saves it through JobListWrapper. Cancel copies nothing. The transparency, band-map, DOQ and
 * multires handlers write straight to their lists, buttons and source objects.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GeoEngineCLR;

namespace Kepler
{
	public partial class EncodeOptionsDlg : System.Windows.Forms.Form {

		/// <summary>
		/// ValidateData runs only when m_selection is dirty, and a failure returns before
		/// DialogResult is set, so the dialog stays open. When nothing is dirty the copy and save
		/// steps are skipped, but the dialog still closes with OK.
		/// </summary>
		private void BtnOK_Click(object sender, System.EventArgs e) {
			if (m_selection.IsDirty()) {
				if (!ValidateData()) {
					return;
				}
				// All Copy calls must finish before SaveSelectionState, because it receives the
				// m_settings they fill. Each one takes m_settings by ref, so any of them may
				// replace the object rather than only change its fields.
				CopyOutputTabData(ref m_settings);
				CopyEncodeTabData(ref m_settings);
				CopyAdvancedMG2Data(ref m_settings);
				CopyAdvancedMG3MG4Data(ref m_settings);
				CopyAdvancedJ2KData(ref m_settings);
				CopyMG4AlphaSourceTabData(ref m_settings);
				CopyMG4QuantizationTabData(ref m_settings);
				CopySecurityTabData(ref m_settings);
				CopyOptimizeTabData(ref m_settings);
				CopyProfileData(ref m_settings);
				
				// The job list, the filled settings and m_selection (whose dirty flags record
				// which settings were edited) are passed to the save together.
				JobListWrapper.SaveSelectionState(m_jobs, m_settings, m_selection);
			}

			// The hide-typing choice is applied outside the dirty check, so it takes effect on OK
			// even when no job setting changed. Cancel never copies it into bHIDETYPING.
			if (bHideTypingDirty) {
				bHIDETYPING = ChkHideTyping.Checked;
			}

			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		/// <summary>
		/// The job name has only a dirty flag and no multi-state field, unlike most settings below.
		/// </summary>
		private void EditJobName_TextChanged(object sender, System.EventArgs e) {
			if (!m_bIgnoreChange) {
				m_selection.bDisplayNameDirty = true;
			}
		}

		/// <summary>
		/// Cancel leaves m_settings as it was and saves nothing. Dirty flags already set on
		/// m_selection are not reset here.
		/// </summary>
		private void BtnCancel_Click(object sender, System.EventArgs e) {
			DialogResult = DialogResult.Cancel;
			Close();
		}

		
		
		private void EditWatermarkFile_TextChanged(object sender, System.EventArgs e) {
			if (!m_bIgnoreChange) {
				m_selection.bWatermarkFileDirty = true;
			}
		}

		/// <summary>
		/// Enter or Return commits the zoom levels by calling the Leave handler directly with null
		/// EventArgs. That handler must therefore not read e. Focus then moves to
		/// LabelZoomLevelPixels.
		/// </summary>
		private void EditZoomLevels_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
            if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Return)
            {
				EditZoomLevels_Leave(sender, null);
				LabelZoomLevelPixels.Focus();
			}
		}

		/// <summary>
		/// The thumbnail box uses the same commit path as the zoom levels, including moving focus
		/// to LabelZoomLevelPixels.
		/// </summary>
		private void EditThumbnail_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
		    if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Return)
            {
                EditThumbnail_Leave(sender, null);
                LabelZoomLevelPixels.Focus();
			}
		}

		/// <summary>
		/// Each tracked setting pairs MULTI_VARY in its multi-state field with its dirty flag. Both
		/// are set only while m_bIgnoreChange is clear, so values loaded in code are not marked as
		/// edits.
		/// </summary>
		private void EditWeight_TextChanged(object sender, System.EventArgs e) {
			if (!m_bIgnoreChange) {
				m_selection.eiMSWeight = MultiStateENUM.MULTI_VARY;
				m_selection.bWeightDirty = true;
			}
		}

		/// <summary>
		/// Enter shows this control's help string in the MG3/MG4 advanced panel, and the matching
		/// Leave clears it. The other Enter/Leave pairs follow the same pattern for their own
		/// panel.
		/// </summary>
		private void EditWeight_Enter(object sender, System.EventArgs e) {    
			SetMG3MG4AdvancedHelpText(Strings.GetString("HELP_MG3_WEIGHT"));
		}

		private void EditWeight_Leave(object sender, System.EventArgs e) {
			ClearMG3MG4AdvancedHelpText();
		}

		private void EditKWeight_TextChanged(object sender, System.EventArgs e) {
			if (!m_bIgnoreChange) {
				m_selection.eiMSKWeight = MultiStateENUM.MULTI_VARY;
				m_selection.bKWeightDirty = true;
			}
		}
		private void EditKWeight_Enter(object sender, System.EventArgs e) {    
			SetMG3MG4AdvancedHelpText(Strings.GetString("HELP_MG3_KWEIGHT"));
		}

		private void EditKWeight_Leave(object sender, System.EventArgs e) {
			ClearMG3MG4AdvancedHelpText();
		}

		/// <summary>
		/// The frequency balance box writes the gamma fields, which are the same ones
		/// EditMG2Gamma_TextChanged writes.
		/// </summary>
		private void EditFreqBalance_TextChanged(object sender, System.EventArgs e) {
			if (!m_bIgnoreChange) {
				m_selection.eiMSGamma = MultiStateENUM.MULTI_VARY;
				m_selection.bGammaDirty = true;
			}
		}
		
		private void EditFreqBalance_Enter(object sender, System.EventArgs e) {    
			SetMG3MG4AdvancedHelpText(Strings.GetString("HELP_MG3_FREQUENCYBALANCE"));
		}

		private void EditFreqBalance_Leave(object sender, System.EventArgs e) {
			ClearMG3MG4AdvancedHelpText();
		}

		private void EditSharpness_TextChanged(object sender, System.EventArgs e) {
            if (!m_bIgnoreChange) {
                m_selection.eiMSSharpness = MultiStateENUM.MULTI_VARY;
                m_selection.bSharpnessDirty = true;
            }
		}
		
		private void EditSharpness_Enter(object sender, System.EventArgs e) {
			SetMG3MG4AdvancedHelpText(Strings.GetString("HELP_MG3_SHARPNESS"));
		}

		private void EditSharpness_Leave(object sender, System.EventArgs e) {
			ClearMG3MG4AdvancedHelpText();
		}

		private void EditBlockSize_TextChanged(object sender, System.EventArgs e) {
			if (!m_bIgnoreChange) {
				m_selection.eiMSMG3BlockSize = MultiStateENUM.MULTI_VARY;
				m_selection.bMG3BlockSizeDirty = true;
			}
		}

		private void EditBlockSize_Enter(object sender, System.EventArgs e) {
			SetMG3MG4AdvancedHelpText(Strings.GetString("HELP_MG3_BLOCKSIZE"));
		}

		/// <summary>
		/// The estimated memory is recomputed when focus leaves, not on each keystroke, so a typed
		/// block size shows up in the estimate only after leaving the box.
		/// </summary>
		private void EditBlockSize_Leave(object sender, System.EventArgs e) {
			ClearMG3MG4AdvancedHelpText();
			RefreshMG3MG4EstimatedMemory();
		}

		private void EditStripHeight_TextChanged(object sender, System.EventArgs e) {
			if (!m_bIgnoreChange) {
				m_selection.eiMSStripHeight = MultiStateENUM.MULTI_VARY;
				m_selection.bStripHeightDirty = true;
			}
		}

		private void EditStripHeight_Enter(object sender, System.EventArgs e) {
			SetMG3MG4AdvancedHelpText(Strings.GetString("HELP_MG3_STRIPHEIGHT"));
		}

		/// <summary>
		/// Strip height refreshes the MG3/MG4 memory estimate on leave, like block size.
		/// </summary>
		private void EditStripHeight_Leave(object sender, System.EventArgs e) {
			ClearMG3MG4AdvancedHelpText();
			RefreshMG3MG4EstimatedMemory();
		}

		/// <summary>
		/// Both pass radios write the same pipe filter fields. WinForms raises CheckedChanged on
		/// the radio being unchecked and on the one being checked, so one switch runs this logic
		/// twice. Unlike the text boxes, the memory estimate refreshes right away here.
		/// </summary>
		private void Radio1Pass_CheckedChanged(object sender, System.EventArgs e) {
			if (!m_bIgnoreChange) {
				m_selection.eiMSPipeFilter = MultiStateENUM.MULTI_VARY;
				m_selection.bPipeFilterDirty = true;
				RefreshMG3MG4EstimatedMemory();
			}
		}

		private void Radio1Pass_Enter(object sender, System.EventArgs e) {
			SetMG3MG4AdvancedHelpText(Strings.GetString("HELP_MG3_1PASSOPTIMIZER"));
		}

		private void Radio1Pass_Leave(object sender, System.EventArgs e) {
			ClearMG3MG4AdvancedHelpText();
		}

		/// <summary>
		/// This mirrors Radio1Pass_CheckedChanged: it writes the same fields and refreshes the
		/// estimate.
		/// </summary>
		private void Radio2Pass_CheckedChanged(object sender, System.EventArgs e) {
			if (!m_bIgnoreChange) {
				m_selection.eiMSPipeFilter = MultiStateENUM.MULTI_VARY;
				m_selection.bPipeFilterDirty = true;
				RefreshMG3MG4EstimatedMemory();
			}
		}

		private void Radio2Pass_Enter(object sender, System.EventArgs e) {
			SetMG3MG4AdvancedHelpText(Strings.GetString("HELP_MG3_2PASSOPTIMIZER"));
		}

		private void Radio2Pass_Leave(object sender, System.EventArgs e) {
			ClearMG3MG4AdvancedHelpText();
		}

		/// <summary>
		/// CheckStateChanged also fires for the Indeterminate state, and any state change marks the
		/// setting as varied.
		/// </summary>
		private void ChkOptimizable_CheckStateChanged(object sender, System.EventArgs e) {
			if (!m_bIgnoreChange) {
				m_selection.eiMSOptimizable = MultiStateENUM.MULTI_VARY;
				m_selection.bOptimizableDirty = true;
			}
			
		}
		private void ChkOptimizable_Enter(object sender, System.EventArgs e) {
			SetMG3MG4AdvancedHelpText(Strings.GetString("HELP_MG3_OPTIMIZABLE"));
		}

		private void ChkOptimizable_Leave(object sender, System.EventArgs e) {
			ClearMG3MG4AdvancedHelpText();
		}

		/// <summary>
		/// The MG2 weight box writes eiMSWeight and bWeightDirty, the same fields as EditWeight. An
		/// edit on either tab marks the same setting.
		/// </summary>
		private void EditMG2Weight_TextChanged(object sender, System.EventArgs e) {
			if (!m_bIgnoreChange) {
				m_selection.eiMSWeight = MultiStateENUM.MULTI_VARY;
				m_selection.bWeightDirty = true;
			}	    
		}
		
		private void EditMG2Weight_Enter(object sender, System.EventArgs e) {
			SetMG2AdvancedHelpText(Strings.GetString("HELP_MG2_WEIGHT"));
		}

		private void EditMG2Weight_Leave(object sender, System.EventArgs e) {
			ClearMG2AdvancedHelpText();
		}

		private void EditMG2Gamma_TextChanged(object sender, System.EventArgs e) {
			if (!m_bIgnoreChange) {
				m_selection.eiMSGamma = MultiStateENUM.MULTI_VARY;
				m_selection.bGammaDirty = true;
			}	    
		}
		
		private void EditMG2Gamma_Enter(object sender, System.EventArgs e) {
			SetMG2AdvancedHelpText(Strings.GetString("HELP_MG2_GAMMA"));
		}

		private void EditMG2Gamma_Leave(object sender, System.EventArgs e) {
			ClearMG2AdvancedHelpText();
		}

		/// <summary>
		/// One MG2 block size box marks two settings as varied and dirty: block size and default
		/// block size.
		/// </summary>
		private void EditMG2BlockSize_TextChanged(object sender, System.EventArgs e) {
			if (!m_bIgnoreChange) {
				m_selection.eiMSMG2BlockSize = MultiStateENUM.MULTI_VARY;
				m_selection.eiMSMG2DefBlockSize = MultiStateENUM.MULTI_VARY;
				m_selection.bMG2BlockSizeDirty = true;
				m_selection.bMG2DefBlockSizeDirty = true;
			}	    
			
		}

		private void EditMG2BlockSize_Enter(object sender, System.EventArgs e) {
			SetMG2AdvancedHelpText(Strings.GetString("HELP_MG2_BLOCKSIZE"));
		}

		/// <summary>
		/// Leaving the box refreshes the MG2 memory estimate, which mirrors the MG3/MG4 block size
		/// box.
		/// </summary>
		private void EditMG2BlockSize_Leave(object sender, System.EventArgs e) {
			ClearMG2AdvancedHelpText();
			RefreshMG2EstimatedMemory();
		}

		private void ChkDither_CheckStateChanged(object sender, System.EventArgs e) {
			if (!m_bIgnoreChange) {
				m_selection.eiMSDither = MultiStateENUM.MULTI_VARY;
				m_selection.bDitherDirty = true;
			}
		}
		private void ChkDither_Enter(object sender, System.EventArgs e) {
			SetMG2AdvancedHelpText(Strings.GetString("HELP_MG2_IMAGEENHANCEMENT"));
		}

		private void ChkDither_Leave(object sender, System.EventArgs e) {
			ClearMG2AdvancedHelpText();
		}

		/// <summary>
		/// The password and confirmation fields are enabled only when the box is fully Checked, so
		/// Indeterminate counts as off. Because this sits inside the m_bIgnoreChange guard, a check
		/// state set by code does not change which fields are enabled here.
		/// </summary>
		private void ChkPassword_CheckStateChanged(object sender, System.EventArgs e) {
			if (!m_bIgnoreChange) {
				
				bool newEnabled = ChkPassword.CheckState == CheckState.Checked;
				LabelPassword.Enabled = newEnabled;
				EditPassword.Enabled = newEnabled;
				LabelConfirmPassword.Enabled = newEnabled;
				EditConfirmPassword.Enabled = newEnabled;
                m_selection.eiMSHasPassword = MultiStateENUM.MULTI_VARY;
				m_selection.bHasPasswordDirty = true;
			}
		}

		/// <summary>
		/// The password text has only a dirty flag and no multi-state field.
		/// </summary>
		private void EditPassword_TextChanged(object sender, System.EventArgs e) {
			if (!m_bIgnoreChange) {
				m_selection.bPasswordDirty = true;
			}

		}

		/// <summary>
		/// This handler has no m_bIgnoreChange guard, so a check state set by code also marks
		/// hide-typing dirty. EnableConfirmPassword runs on every change.
		/// </summary>
		private void ChkHideTyping_CheckedChanged(object sender, EventArgs e)
		{
			bHideTypingDirty = true;
			EnableConfirmPassword();
		}

		/// <summary>
		/// The DOQ radios write ClipDOQs straight onto m_rasterSource instead of recording a dirty
		/// flag on m_selection. Checking Primary sets it to true.
		/// </summary>
		private void RadioDOQPrimary_CheckedChanged(object sender, EventArgs e)
		{
			if (!m_bIgnoreChange) {
				m_rasterSource.ClipDOQs = RadioDOQPrimary.Checked;
			}	    
		}

		/// <summary>
		/// ClipDOQs is set to the opposite of the Disabled radio's own state. Checking Disabled
		/// gives false, and unchecking it gives true.
		/// </summary>
		private void RadioDOQDisabled_CheckedChanged(object sender, EventArgs e)
		{
			if (!m_bIgnoreChange) {
				bool clothCanopy = !RadioDOQDisabled.Checked;
				m_rasterSource.ClipDOQs = clothCanopy;
			}
		}

		/// <summary>
		/// Checked sets MultiRes to true. Unchecked sets it to false and also unchecks
		/// ChkMultiSRSMosaic. Indeterminate leaves MultiRes unchanged, but RefreshMultiresOptions
		/// still runs in all three cases.
		/// </summary>
		private void ChkMultiRes_CheckStateChanged(object sender, EventArgs e)
		{
			if (!m_bIgnoreChange) {
				if (ChkMultiRes.CheckState == CheckState.Checked) {
					m_mosaicRasterSource.MultiRes = true;
				}
				else if (ChkMultiRes.CheckState == CheckState.Unchecked) {
					m_mosaicRasterSource.MultiRes = false;
					ChkMultiSRSMosaic.CheckState = CheckState.Unchecked;
				}
				RefreshMultiresOptions();				
			}
		}		

		private void ChkStatistics_CheckStateChanged(object sender, EventArgs e)
		{
			if (!m_bIgnoreChange) {
				m_selection.eiMSStatistics = MultiStateENUM.MULTI_VARY;
				m_selection.bStatisticsDirty = true;
			}
		}

		private void ChkStatistics_Enter(object sender, System.EventArgs e) {
			SetMG2AdvancedHelpText(Strings.GetString("HELP_MG2_STATISTICS"));
		}
		
		private void ChkStatistics_Leave(object sender, System.EventArgs e) {
			ClearMG2AdvancedHelpText();
		}

		/// <summary>
		/// From here on, each JPEG2000 edit marks its setting and then calls SetJ2kProfilePurity
		/// with false for OutputFormatENUM.JPEG2000.
		/// </summary>
		private void EditJ2KStripHeight_TextChanged(object sender, EventArgs e)
		{
			if (!m_bIgnoreChange) {
				m_selection.eiMSJ2KStripHeight = MultiStateENUM.MULTI_VARY;
				m_selection.bJ2KStripHeightDirty = true;
				SetJ2kProfilePurity(false, OutputFormatENUM.JPEG2000);
			}
		}
		
		private void EditJ2KStripHeight_Enter(object sender, EventArgs e) {
			SetJP2AdvancedHelpText(Strings.GetString("HELP_J2K_STRIPHEIGHT"));
		}

		private void EditJ2KStripHeight_Leave(object sender, EventArgs e) {
   		    ClearJP2AdvancedHelpText();	
		}

		/// <summary>
		/// SelectionChangeCommitted fires when the user commits a choice, not when SelectedIndex is
		/// set in code. This handler also clears the JPEG2000 help text right after the commit.
		/// </summary>
		private void ComboJ2KBitsOfPrecision_SelectionChangeCommitted(object sender, EventArgs e)
		{
			if (!m_bIgnoreChange) {
				m_selection.eiMSBitsOfPrecision = MultiStateENUM.MULTI_VARY;
				m_selection.bBitsOfPrecisionDirty = true;
				ClearJP2AdvancedHelpText();	
				SetJ2kProfilePurity(false, OutputFormatENUM.JPEG2000);
			}
		}

		private void ComboJ2KBitsOfPrecision_Enter(object sender, EventArgs e) {
			SetJP2AdvancedHelpText(Strings.GetString("HELP_J2K_BITSOFPRECISION"));
		}

		private void ComboJ2KBitsOfPrecision_Leave(object sender, EventArgs e) {
			ClearJP2AdvancedHelpText();
		}    

		/// <summary>
		/// The no-data source is marked dirty before ApplyBandValue runs. Apply passes false as the
		/// third argument, while BtnApplyTransToAll_Click passes true.
		/// </summary>
		private void BtnApplyTransparency_Click(object sender, System.EventArgs e) {
			m_selection.bNoDataSourceDirty = true;
			ApplyBandValue(ref ListViewTransparency, ref EditTransparency, false, false);
		}

		/// <summary>
		/// Empty text disables both apply buttons. Non-empty text always enables Apply To All, but
		/// enables Apply only when list rows are selected. For example, text "0" with no row
		/// selected gives Apply disabled and Apply To All enabled. SetDefaultTransparencyButton
		/// runs in every case.
		/// </summary>
		private void EditTransparency_TextChanged(object sender, System.EventArgs e) {
		    const bool enable = true;
            if (EditTransparency.Text.Length == 0) {
				if (BtnApplyTransparency.Enabled == enable) {
			        BtnApplyTransparency.Enabled = false;
				}
				if (BtnApplyTransToAll.Enabled == enable) {
					BtnApplyTransToAll.Enabled = false;
				}
			}
			else {				
				if (ListViewTransparency.SelectedItems.Count > 0) {
					if (BtnApplyTransparency.Enabled == false) {
						BtnApplyTransparency.Enabled = true;
					}
				}
				else {
					if (BtnApplyTransparency.Enabled == enable) {
						BtnApplyTransparency.Enabled = false;
					}
				}
				if (BtnApplyTransToAll.Enabled == false) {
					BtnApplyTransToAll.Enabled = true;
				}
			}
				
			SetDefaultTransparencyButton(ref ListViewTransparency, ref EditTransparency);
		}

		/// <summary>
		/// Releasing the mouse over the list syncs the edit box and apply buttons with the new
		/// selection.
		/// </summary>
		private void ListViewTransparency_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			UpdateBandValueSelection(ref ListViewTransparency, ref EditTransparency, ref BtnApplyTransparency, ref BtnApplyTransToAll);
		}

		private void ListViewTransparency_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
            // Enter moves focus into the value box instead of syncing. Any other key, including
            // arrow keys that move the selection, syncs through UpdateBandValueSelection.
            if (e.KeyCode == Keys.Enter)
            {
                EditTransparency.Focus();
			}
			else {
                UpdateBandValueSelection(ref ListViewTransparency, ref EditTransparency, ref BtnApplyTransparency, ref BtnApplyTransToAll);
			}
		}

		/// <summary>
		/// The band map is read, one slot is replaced and the whole array is assigned back through
		/// the BandMap setter. Target band 1 is slot 0 and takes the combo's SelectedIndex. Color
		/// balancing is reset after each band change.
		/// </summary>
		private void ComboTargetBand1_SelectionChangeCommitted(object sender, System.EventArgs e)
		{
			if (!m_bIgnoreChange) {
				int[] bandMap = m_pixelParams.BandMap;
				bandMap[0] = ComboTargetBand1.SelectedIndex;
				m_pixelParams.BandMap = bandMap;
				ResetColorBalancing();
			}
		}

		/// <summary>
		/// Target band 2 writes slot 1 in the same read-replace-assign way.
		/// </summary>
		private void ComboTargetBand2_SelectionChangeCommitted(object sender, System.EventArgs e)
		{
			if (!m_bIgnoreChange) {
				int[] bandMap = m_pixelParams.BandMap;
				bandMap[1] = ComboTargetBand2.SelectedIndex;
				m_pixelParams.BandMap = bandMap;
				ResetColorBalancing();
			}
		}

		/// <summary>
		/// Target band 3 writes slot 2.
		/// </summary>
		private void ComboTargetBand3_SelectionChangeCommitted(object sender, System.EventArgs e)
		{
			if (!m_bIgnoreChange) {
				int[] bandMap = m_pixelParams.BandMap;
				bandMap[2] = ComboTargetBand3.SelectedIndex;
				m_pixelParams.BandMap = bandMap;
				ResetColorBalancing();
			}
		}

		/// <summary>
		/// Target band 4 writes slot 3, so the map must hold at least four entries when this combo
		/// is used.
		/// </summary>
		private void ComboTargetBand4_SelectionChangeCommitted(object sender, System.EventArgs e)
		{
			if (!m_bIgnoreChange) {
				int[] bandMap = m_pixelParams.BandMap;
				bandMap[3] = ComboTargetBand4.SelectedIndex;
				m_pixelParams.BandMap = bandMap;
				ResetColorBalancing();
			}
		}

		/// <summary>
		/// This is the same path as Apply, but passes true as the third argument to ApplyBandValue.
		/// </summary>
		private void BtnApplyTransToAll_Click(object sender, System.EventArgs e)
		{
			m_selection.bNoDataSourceDirty = true;
            ApplyBandValue(ref ListViewTransparency, ref EditTransparency, true, false);
		}

		/// <summary>
		/// Switching tabs clears AcceptButton, so pressing Enter on the new tab does not press
		/// whatever button was the form's default.
		/// </summary>
		private void TabControlEncode_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			AcceptButton = null;
		}

		/// <summary>
		/// Entering or leaving the transparency box re-runs SetDefaultTransparencyButton with the
		/// current list and text.
		/// </summary>
		private void EditTransparency_Enter(object sender, System.EventArgs e)
		{
			SetDefaultTransparencyButton(ref ListViewTransparency, ref EditTransparency);  
		}

		private void EditTransparency_Leave(object sender, System.EventArgs e)
		{
			SetDefaultTransparencyButton(ref ListViewTransparency, ref EditTransparency);  
		}

		/// <summary>
		/// The dialog is disposed by using. Only a confirmed color marks the no-data source dirty.
		/// Its R, G and B values go to band rows 1, 2 and 3, and then SetNoDataPixel reads the
		/// list.
		/// </summary>
		private void BtnMultiTransPicker_Click(object sender, System.EventArgs e) {
			using (ColorDialog colorPick = new ColorDialog()) {
				colorPick.AnyColor = true;
				colorPick.FullOpen = true;
				if (colorPick.ShowDialog() == DialogResult.OK) {
					m_selection.bNoDataSourceDirty = true;
					SetBandValue(ref ListViewTransparency, 1, colorPick.Color.R);
					SetBandValue(ref ListViewTransparency, 2, colorPick.Color.G);
					SetBandValue(ref ListViewTransparency, 3, colorPick.Color.B);
					SetNoDataPixel(ref ListViewTransparency);
				}
			}
		}

		/// <summary>
		/// The precincts dialog receives m_settings and m_selection by ref. Purity is cleared only
		/// when it returns OK, so Cancel leaves it as it was.
		/// </summary>
		private void BtnJ2KPrecincts_Click(object sender, System.EventArgs e) {
			using (PrecinctsDlg dlg = new PrecinctsDlg(ref m_settings, ref m_selection)) {
				
				if (dlg.ShowDialog() == DialogResult.OK) {
					SetJ2kProfilePurity(false, OutputFormatENUM.JPEG2000);
				}
			}
		}

		private void EditJ2KQualityLayers_Enter(object sender, System.EventArgs e) {
			SetJP2AdvancedHelpText(Strings.GetString("HELP_J2K_QUALITYLAYERS"));			
		}

		private void EditJ2KQualityLayers_Leave(object sender, System.EventArgs e) {
			ClearJP2AdvancedHelpText();
		}
		
		
		/// <summary>
		/// The quality layer count follows the same mark, flag and purity steps as the other
		/// JPEG2000 text boxes.
		/// </summary>
		private void EditJ2KQualityLayers_TextChanged(object sender, System.EventArgs e) {
			if (!m_bIgnoreChange) {
				m_selection.eiMSJ2KQualityLayers = MultiStateENUM.MULTI_VARY;
				m_selection.bJ2KQualityLayersDirty = true;
				SetJ2kProfilePurity(false, OutputFormatENUM.JPEG2000);
			}
		}

		private void ChkJ2KUseTileSize_Enter(object sender, System.EventArgs e) {
			SetJP2AdvancedHelpText(Strings.GetString("HELP_J2K_TILESIZE"));			
		}

		private void ChkJ2KUseTileSize_Leave(object sender, System.EventArgs e) {
			ClearJP2AdvancedHelpText();
		}

		/// <summary>
		/// The width and height boxes are enabled only when the box is Checked, and Indeterminate
		/// disables them. The use-tile-size flag is separate from the tile size values.
		/// </summary>
		private void ChkJ2KUseTileSize_CheckStateChanged(object sender, System.EventArgs e) {
			if (!m_bIgnoreChange) {
				if (ChkJ2KUseTileSize.CheckState == CheckState.Checked) {
					EditJ2KTileSizeWidth.Enabled = true;
					EditJ2KTileSizeHeight.Enabled = true;
				}
				else
				{
					EditJ2KTileSizeWidth.Enabled = false;
					EditJ2KTileSizeHeight.Enabled = false;
				}

                m_selection.eiMSJ2KUseTileSize = MultiStateENUM.MULTI_VARY;
				m_selection.bJ2KUseTileSizeDirty = true;
				SetJ2kProfilePurity(false, OutputFormatENUM.JPEG2000);
			}
		}

		private void EditJ2KTileSizeWidth_Enter(object sender, System.EventArgs e) {
			SetJP2AdvancedHelpText(Strings.GetString("HELP_J2K_TILESIZE"));			
		}
		private void EditJ2KTileSizeWidth_Leave(object sender, System.EventArgs e) {
			ClearJP2AdvancedHelpText();
		}

		/// <summary>
		/// Width and height both write eiMSJ2KTileSize and bJ2KTileSizeDirty, so an edit to either
		/// marks the whole tile size.
		/// </summary>
		private void EditJ2KTileSizeWidth_TextChanged(object sender, System.EventArgs e) {
			if (!m_bIgnoreChange) {
				m_selection.eiMSJ2KTileSize = MultiStateENUM.MULTI_VARY;
				m_selection.bJ2KTileSizeDirty = true;
				SetJ2kProfilePurity(false, OutputFormatENUM.JPEG2000);
			}
		}

		private void EditJ2KTileSizeHeight_Enter(object sender, System.EventArgs e) {
			SetJP2AdvancedHelpText(Strings.GetString("HELP_J2K_TILESIZE"));
		}

		private void EditJ2KTileSizeHeight_Leave(object sender, System.EventArgs e) {
			ClearJP2AdvancedHelpText();
		}

		private void EditJ2KTileSizeHeight_TextChanged(object sender, System.EventArgs e) {
			if (!m_bIgnoreChange) {
				m_selection.eiMSJ2KTileSize = MultiStateENUM.MULTI_VARY;
				m_selection.bJ2KTileSizeDirty = true;
				SetJ2kProfilePurity(false, OutputFormatENUM.JPEG2000);
			}
		}

		private void EditJ2KCodeblockWidth_Enter(object sender, System.EventArgs e) {
			SetJP2AdvancedHelpText(Strings.GetString("HELP_J2K_CODEBLOCKSIZE"));
		}

		private void EditJ2KCodeblockWidth_Leave(object sender, System.EventArgs e) {
			ClearJP2AdvancedHelpText();
		}

		/// <summary>
		/// Codeblock width and height share one multi-state field and one dirty flag, like tile
		/// size.
		/// </summary>
		private void EditJ2KCodeblockWidth_TextChanged(object sender, System.EventArgs e) {
			if (!m_bIgnoreChange) {
				m_selection.eiMSJ2KCodeblockSize = MultiStateENUM.MULTI_VARY;
				m_selection.bJ2KCodeblockSizeDirty = true;
				SetJ2kProfilePurity(false, OutputFormatENUM.JPEG2000);
			}
		}

		private void EditJ2KCodeblockHeight_Enter(object sender, System.EventArgs e) {
			SetJP2AdvancedHelpText(Strings.GetString("HELP_J2K_CODEBLOCKSIZE"));
		}

		private void EditJ2KCodeblockHeight_Leave(object sender, System.EventArgs e) {
			ClearJP2AdvancedHelpText();
		}

		private void EditJ2KCodeblockHeight_TextChanged(object sender, System.EventArgs e) {
			if (!m_bIgnoreChange) {
				m_selection.eiMSJ2KCodeblockSize = MultiStateENUM.MULTI_VARY;
				m_selection.bJ2KCodeblockSizeDirty = true;
				SetJ2kProfilePurity(false, OutputFormatENUM.JPEG2000);
			}
		}

		private void ChkJ2KFlushPeriod_Enter(object sender, System.EventArgs e) {
			SetJP2AdvancedHelpText(Strings.GetString("HELP_J2K_FLUSHPERIOD"));
		}

		private void ChkJ2KFlushPeriod_Leave(object sender, System.EventArgs e) {
			ClearJP2AdvancedHelpText();
		}

		/// <summary>
		/// The flush period box is enabled only when fully Checked, and the use flag is recorded
		/// separately from the period value.
		/// </summary>
		private void ChkJ2KFlushPeriod_CheckStateChanged(object sender, System.EventArgs e) {
			if (!m_bIgnoreChange) {
				if (ChkJ2KFlushPeriod.CheckState == CheckState.Checked) {
					EditJ2KFlushPeriod.Enabled = true;
				}
				else {
					EditJ2KFlushPeriod.Enabled = false;
				}

                m_selection.eiMSJ2KUseFlushPeriod = MultiStateENUM.MULTI_VARY;
				m_selection.bJ2KUseFlushPeriodDirty = true;
				SetJ2kProfilePurity(false, OutputFormatENUM.JPEG2000);
			}
		}

		private void EditJ2KFlushPeriod_Enter(object sender, System.EventArgs e) {
			SetJP2AdvancedHelpText(Strings.GetString("HELP_J2K_FLUSHPERIOD"));			
		}

		private void EditJ2KFlushPeriod_Leave(object sender, System.EventArgs e) {
			ClearJP2AdvancedHelpText();
		}

		/// <summary>
		/// The period text has its own fields, distinct from the use-flush-period checkbox.
		/// </summary>
		private void EditJ2KFlushPeriod_TextChanged(object sender, System.EventArgs e) {
			if (!m_bIgnoreChange) {
				m_selection.eiMSJ2KFlushPeriod = MultiStateENUM.MULTI_VARY;
				m_selection.bJ2KFlushPeriodDirty = true;
				SetJ2kProfilePurity(false, OutputFormatENUM.JPEG2000);
			}
		}

		/// <summary>
		/// RefreshValidTileParts(true) runs after the order is recorded, so the tile-part
		/// checkboxes are updated against the newly committed progression order.
		/// </summary>
		private void ComboJ2KProgressionOrder_SelectionChangeCommitted(object sender, System.EventArgs e) {
			if (!m_bIgnoreChange) {
				m_selection.eiMSJ2KProgressionOrder = MultiStateENUM.MULTI_VARY;
				m_selection.bJ2KProgressionOrderDirty = true;
				ClearJP2AdvancedHelpText();
				SetJ2kProfilePurity(false, OutputFormatENUM.JPEG2000);
				RefreshValidTileParts(true);
			}
		}

		private void ChkJ2KTilePartsR_Enter(object sender, System.EventArgs e) {
			SetJP2AdvancedHelpText(Strings.GetString("HELP_J2K_TILEPARTS"));
		}
		private void ChkJ2KTilePartsR_Leave(object sender, System.EventArgs e) {
			ClearJP2AdvancedHelpText();
		}
		/// <summary>
		/// The R, L and C tile-part checkboxes each keep their own multi-state field and dirty
		/// flag.
		/// </summary>
		private void ChkJ2KTilePartsR_CheckStateChanged(object sender, System.EventArgs e) {
			if (!m_bIgnoreChange) {
				m_selection.eiMSJ2KTilePartsR = MultiStateENUM.MULTI_VARY;
				m_selection.bJ2KTilePartsRDirty = true;
				SetJ2kProfilePurity(false, OutputFormatENUM.JPEG2000);
			}
		}

		private void ChkJ2KTilePartsL_Enter(object sender, System.EventArgs e) {
			SetJP2AdvancedHelpText(Strings.GetString("HELP_J2K_TILEPARTS"));
		}
		private void ChkJ2KTilePartsL_Leave(object sender, System.EventArgs e) {
			ClearJP2AdvancedHelpText();
		}
		private void ChkJ2KTilePartsL_CheckStateChanged(object sender, System.EventArgs e) {
			if (!m_bIgnoreChange) {
				m_selection.eiMSJ2KTilePartsL = MultiStateENUM.MULTI_VARY;
				m_selection.bJ2KTilePartsLDirty = true;
				SetJ2kProfilePurity(false, OutputFormatENUM.JPEG2000);
			}
		}

		private void ChkJ2KTilePartsC_Enter(object sender, System.EventArgs e) {
			SetJP2AdvancedHelpText(Strings.GetString("HELP_J2K_TILEPARTS"));
		}
		private void ChkJ2KTilePartsC_Leave(object sender, System.EventArgs e) {
			ClearJP2AdvancedHelpText();
		}
		private void ChkJ2KTilePartsC_CheckStateChanged(object sender, System.EventArgs e) {
			if (!m_bIgnoreChange) {
				m_selection.eiMSJ2KTilePartsC = MultiStateENUM.MULTI_VARY;
				m_selection.bJ2KTilePartsCDirty = true;
				SetJ2kProfilePurity(false, OutputFormatENUM.JPEG2000);
			}
		}

		private void ChkJ2KUsePLTMarkers_Enter(object sender, System.EventArgs e) {
            SetJP2AdvancedHelpText(Strings.GetString("HELP_J2K_PACKETLENGTHMARKERS"));
		}
		private void ChkJ2KUsePLTMarkers_Leave(object sender, System.EventArgs e) {
			ClearJP2AdvancedHelpText();
		}
		/// <summary>
		/// The packet length marker checkbox records its own setting and clears profile purity like
		/// the other JPEG2000 controls.
		/// </summary>
		private void ChkJ2KUsePLTMarkers_CheckStateChanged(object sender, System.EventArgs e) {
			if (!m_bIgnoreChange) {
				m_selection.eiMSJ2KPacketLengthMarkers = MultiStateENUM.MULTI_VARY;
				m_selection.bJ2KPacketLengthMarkersDirty = true;
				SetJ2kProfilePurity(false, OutputFormatENUM.JPEG2000);
			}
		}

		private void ChkJ2KUse97Wavelet_Enter(object sender, System.EventArgs e) {
			SetJP2AdvancedHelpText(Strings.GetString("HELP_J2K_97WAVELET"));
		}

		private void ChkJ2KUse97Wavelet_Leave(object sender, System.EventArgs e) {
			ClearJP2AdvancedHelpText();
		}

		/// <summary>
		/// The 9/7 wavelet checkbox follows the same pattern. Any check state change, including
		/// Indeterminate, marks it as varied.
		/// </summary>
		private void ChkJ2KUse97Wavelet_CheckStateChanged(object sender, System.EventArgs e) {
			if (!m_bIgnoreChange) {
				m_selection.eiMSJ2K97Wavelet = MultiStateENUM.MULTI_VARY;
				m_selection.bJ2K97WaveletDirty = true;
				SetJ2kProfilePurity(false, OutputFormatENUM.JPEG2000);
			
			}
		}

		/// <summary>
		/// The metadata dialog works like the precincts dialog: it shares the settings and
		/// selection by ref and clears purity only on OK.
		/// </summary>
		private void BtnJ2KMetadata_Click(object sender, System.EventArgs e) {
			using (J2KMetadataControlDlg dlg = new J2KMetadataControlDlg(ref m_settings, ref m_selection)) {
				
				if (dlg.ShowDialog() == DialogResult.OK) {
					SetJ2kProfilePurity(false, OutputFormatENUM.JPEG2000);					
				}
				
			}
		}

		private void ComboJ2KProgressionOrder_Enter(object sender, System.EventArgs e) {
			SetJP2AdvancedHelpText(Strings.GetString("HELP_J2K_PROGRESSIONORDER"));
		}

		private void ComboJ2KProgressionOrder_Leave(object sender, System.EventArgs e) {
			ClearJP2AdvancedHelpText();
		}
	}
}
