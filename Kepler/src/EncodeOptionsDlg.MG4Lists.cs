/*
 * Event handlers and refresh helpers for the MG4 parts of the encode options dialog:
 * multiresolution fields, flatten size, alpha source and transparency band values, quantization
 * list focus, and context help. Refresh code sets m_bIgnoreChange while it writes controls, so
 * handlers guarded by that flag don't treat those writes as user edits. Alpha-source handlers
 * record the choice in m_pixelParams and m_rasterSource and mark m_selection.bNoDataSourceDirty.
 * Handlers that open child dialogs replace m_jobs only when the child returns OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using GeoEngineCLR;

namespace Kepler
{
	/// <summary>
	/// Summary description for EncodeOptionsDlg.
	/// </summary>
	public partial class EncodeOptionsDlg : System.Windows.Forms.Form 
	{
        /// <summary>
        /// Copies the shared multi-selection parameters into the multires controls. A field whose
        /// Multi* entry is not SingleValue, meaning the selected jobs disagree, is left blank; the
        /// resample combo falls back to nearest instead.
        /// </summary>
        private void RefreshMultiresOptions()
        {
            // AppState is a constant true, so comparisons against it are plain true checks.
            bool AppState = true;
            // The previous flag value is restored at the end rather than cleared, so a caller that
            // already suppressed change handlers stays suppressed.
            bool ignore = m_bIgnoreChange;
            m_bIgnoreChange = true;
            if (ChkMultiRes.Enabled == AppState && ChkMultiRes.CheckState == CheckState.Checked)
            {
                if (m_rowCacheParams.MultiBlocksize.SingleValue)
                {
                    EditMultiresBlockSize.Text = Convert.ToString(m_rowCacheParams.Blocksize);
                }
                else
                {
                    EditMultiresBlockSize.Text = "";
                }
                if (m_multiWarpParams.MultiResampleMethod.SingleValue)
                {
                    SetResampleMethod((ResampleMethodType)(m_multiWarpParams.ResampleMethod), ComboMultiresResample);
                }
                else
                {
                    SetResampleMethod(ResampleMethodType.RESAMPLE_NEAREST, ComboMultiresResample);
                }
                Module1.ApplyCheckBoxState(ChkMultiresResolution, m_multiWarpParams.MultiUseResolution.State, m_multiWarpParams.UseResolution);

                if (m_multiWarpParams.MultiXResolution.SingleValue)
                {
                    // Only the magnitude is shown, so a YResolution of -0.5 appears as "0.5".
                    EditMultiresXRes.Text = Convert.ToString(Math.Abs(m_multiWarpParams.XResolution));
                }
                else
                {
                    EditMultiresXRes.Text = "";
                }
                if (m_multiWarpParams.MultiYResolution.SingleValue)
                {
                    EditMultiresYRes.Text = Convert.ToString(Math.Abs(m_multiWarpParams.YResolution));
                }
                else
                {
                    EditMultiresYRes.Text = "";
                }

                Module1.ApplyCheckBoxState(ChkMultiresTempFiles, m_rowCacheParams.MultiUseTempFile.State, m_rowCacheParams.UseTempFile);
            }
            else
            {
                // When multires is disabled or unchecked, the controls are reset to defaults
                // whatever the stored parameters say.
                ChkMultiresResolution.Checked = false;
                ChkMultiresTempFiles.Checked = false;
                SetResampleMethod(ResampleMethodType.RESAMPLE_NEAREST, ComboMultiresResample);
                EditMultiresXRes.Text = "";
                EditMultiresYRes.Text = "";
                EditMultiresBlockSize.Text = "";
            }
            // Runs while change handlers are still suppressed, so enabling controls can't feed
            // back into the parameters.
            EnableMultiresControls();
            m_bIgnoreChange = ignore;
        }

        /// <summary>
        /// Enables the flatten size label and edit only when the flatten checkbox is checked and
        /// not ruled out by the first test. For example, a disabled checkbox with bHasImages and
        /// bHasOnlyCompositeInput both true still falls through to the checked test.
        /// </summary>
        private void SetFlattenSizeState()
		{
			bool				bEnable = true;
			bool				bFlagEnable = false;

			if (ChkFlattenMosaic.Enabled != bEnable &&
				(m_selection.bHasImages != bEnable ||
				m_selection.bHasOnlyCompositeInput != bEnable)) 
			{
			} 
			else if (ChkFlattenMosaic.CheckState == CheckState.Checked) 
			{
				bFlagEnable = true;
				if (m_rowCacheParams.MultiBlocksize.SingleValue &&
					m_selection.bHasCompositeInput == bEnable &&
					EditFlattenSize.Text.Length <= 0
					) 
				{
					// Prefills the shared block size only into an empty box, so a typed value is
					// never overwritten.
					EditFlattenSize.Text = Convert.ToString(m_rowCacheParams.Blocksize);
				}
			}
			LabelFlattenSize.Enabled = bFlagEnable;
			EditFlattenSize.Enabled = bFlagEnable;
		}

		/// <summary>
		/// Hands the MG4 transparency controls to the shared EnableMultiTransBG helper.
		/// </summary>
		void EnableMG4ASTransparency(bool bEnable)
		{
			EnableMultiTransBG(		bEnable,
									ref ListViewMG4ASTransparency,
									ref LabelEditMG4ASTransparency,
									ref EditMG4ASTransparency,
									ref BtnApplyMG4ASTransparency,
									ref BtnApplyMG4ASTransToAll,
                                    ref BtnMG4ASTransPicker);
		}

		/// <summary>
		/// Of the three alpha-source handlers, only the use-transparency one turns on
		/// UseNoDataPixel and enables the transparency controls.
		/// </summary>
		private void RadioMG4AlphaSourceOpaque_CheckedChanged(object sender, System.EventArgs e)
		{
			// Skipped during programmatic refreshes, which check radios without a user choice.
			if (m_bIgnoreChange == false) 
			{
				m_selection.bNoDataSourceDirty = true;
				m_pixelParams.AlphaBandSource = MPixelParams.AlphaSource.AS_OPAQUE;
				m_rasterSource.UseNoDataPixel = false;
				EnableMG4ASTransparency(false);
			}
		}
		private void RadioMG4AlphaSourceAuto_CheckedChanged(object sender, System.EventArgs e)
		{
			if (m_bIgnoreChange == false) 
			{
				m_selection.bNoDataSourceDirty = true;
				m_pixelParams.AlphaBandSource = MPixelParams.AlphaSource.AS_FROM_IMAGE;
				m_rasterSource.UseNoDataPixel = false;
				EnableMG4ASTransparency(false);
			}
		}
		private void RadioMG4AlphaSourceUseTransparency_CheckedChanged(object sender, System.EventArgs e)
		{
			if (m_bIgnoreChange == false) 
			{
				m_selection.bNoDataSourceDirty = true;
				m_pixelParams.AlphaBandSource = MPixelParams.AlphaSource.AS_USE_NO_DATA_PIXEL;
				m_rasterSource.UseNoDataPixel = true;
				EnableMG4ASTransparency(true);
			}
		}

		private void BtnApplyMG4ASTransparency_Click(object sender, System.EventArgs e)
		{
			// The third argument false applies the edit value to the selected band rows; the
			// handler below passes true for all bands.
			ApplyBandValue(ref ListViewMG4ASTransparency, ref EditMG4ASTransparency, false, true);
			m_selection.bNoDataSourceDirty = true;
		}
		private void BtnApplyMG4ASTransToAll_Click(object sender, System.EventArgs e)
		{
			ApplyBandValue(ref ListViewMG4ASTransparency, ref EditMG4ASTransparency, true, true);
			m_selection.bNoDataSourceDirty = true;
		}
		/// <summary>
		/// Apply needs both text and a selected band row, while Apply to All needs only text; empty
		/// text disables both.
		/// </summary>
		private void EditMG4ASTransparency_TextChanged(object sender, System.EventArgs e)
		{
			if (EditMG4ASTransparency.Text.Length <= 0) 
			{
				if (BtnApplyMG4ASTransparency.Enabled == true) 
				{
					BtnApplyMG4ASTransparency.Enabled = false;
				}
				if (BtnApplyMG4ASTransToAll.Enabled == true) 
				{
					BtnApplyMG4ASTransToAll.Enabled = false;
				}
			} 
			else 
			{
				if (ListViewMG4ASTransparency.SelectedItems.Count > 0)
				{
					if (BtnApplyMG4ASTransparency.Enabled == false) 
					{
						BtnApplyMG4ASTransparency.Enabled = true;
					}
				} 
				else 
				{
					if (BtnApplyMG4ASTransparency.Enabled == true) 
					{
						BtnApplyMG4ASTransparency.Enabled = false;
					}
				}
				if (BtnApplyMG4ASTransToAll.Enabled == false) 
				{
					BtnApplyMG4ASTransToAll.Enabled = true;
				}
			}
			// The default button is recomputed after the button states change.
			SetDefaultMG4ASTransparencyButton(ref ListViewMG4ASTransparency, ref EditMG4ASTransparency);

		}
		private void ListViewMG4ASTransparency_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			UpdateBandValueSelection(ref ListViewMG4ASTransparency, ref EditMG4ASTransparency, ref BtnApplyMG4ASTransparency, ref BtnApplyMG4ASTransToAll);
		}
		private void ListViewMG4ASTransparency_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Return moves focus to the value edit instead of updating the selection.
			if (e.KeyCode == Keys.Return) 
			{
				EditMG4ASTransparency.Focus();
			} 
			else 
			{
				UpdateBandValueSelection(ref ListViewMG4ASTransparency, ref EditMG4ASTransparency, ref BtnApplyMG4ASTransparency, ref BtnApplyMG4ASTransToAll);
			}
		}
		private void ListViewMG4Quantization_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			UpdateQuantizationValueSelection();
		}
		private void ListViewMG4Quantization_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return) 
			{
				textBoxQScale.Focus();
			} 
			else 
			{
				UpdateQuantizationValueSelection();
			}
		}
		private void EditMG4ASTransparency_Enter(object sender, System.EventArgs e)
		{
			SetDefaultMG4ASTransparencyButton(ref ListViewMG4ASTransparency, ref EditMG4ASTransparency);
		}
		private void EditMG4ASTransparency_Leave(object sender, System.EventArgs e)
		{
			SetDefaultMG4ASTransparencyButton(ref ListViewMG4ASTransparency, ref EditMG4ASTransparency);
		}
		private void ListViewMG4ASTransparency_DoubleClick(object sender, System.EventArgs e)
		{
			EditMG4ASTransparency.Focus();
		}
		private void ListViewMG4Quantization_DoubleClick(object sender, System.EventArgs e)
		{
			textBoxQScale.Focus();
		}

		/// <summary>
		/// Writes the picked color's red, green and blue into bands 1, 2 and 3, then updates the
		/// no-data pixel; cancelling leaves every band unchanged.
		/// </summary>
		private void BtnMG4ASTransPicker_Click(object sender, System.EventArgs e)
		{
			using (ColorDialog colorDlg = new ColorDialog())
			{
				colorDlg.AnyColor = true;
				colorDlg.FullOpen = true;
				if (colorDlg.ShowDialog() != DialogResult.OK)
					return;

				SetBandValue(ref ListViewMG4ASTransparency, 1, (uint)colorDlg.Color.R);
				SetBandValue(ref ListViewMG4ASTransparency, 2, (uint)colorDlg.Color.G);
				SetBandValue(ref ListViewMG4ASTransparency, 3, (uint)colorDlg.Color.B);
				SetNoDataPixel(ref ListViewMG4ASTransparency);
			}
		}

		/// <summary>
		/// After recording the choice, the alpha source tab is refreshed so its controls match.
		/// </summary>
		private void CheckDiscardAlpha_CheckStateChanged(object sender, System.EventArgs e)
		{
			if (m_bIgnoreChange == false) 
			{
				m_selection.bNoDataSourceDirty = true;
				if (CheckDiscardAlpha.Checked == true) 
				{
					m_pixelParams.RemoveAlphaBand = true;
				} 
				else 
				{
					m_pixelParams.RemoveAlphaBand = false;
				}
				RefreshMG4AlphaSourceTab();
			}
		}		

		private void BtnAlphaOptionDespecklingOptions_Click(object sender, System.EventArgs e)
		{
			// The despeckle dialog works from m_jobs; its result replaces m_jobs only on OK.
			using (DespeckleOptionsDlg despeckleOptionsDialog = new DespeckleOptionsDlg(m_jobs))
			{
				if (despeckleOptionsDialog.ShowDialog() != DialogResult.OK)
					return;
				m_jobs = despeckleOptionsDialog.Jobs;
			}
		}

		private void BtnMultispectralDlg_Click(object sender, System.EventArgs e)
		{
				using (PerBandDlg PerBandDialog = new PerBandDlg(m_jobs))
				{
					// Ensure PerBandDlg appears in front of EncodeOptionsDlg
					PerBandDialog.StartPosition = FormStartPosition.CenterParent;

					if (PerBandDialog.ShowDialog() != DialogResult.OK)
						return;
					m_jobs = PerBandDialog.Jobs;
					// The multi parameters are rebuilt from the returned jobs so the tabs reflect
					// the per-band edits.
					InitializeMultiParams();
				}
		}

		/// <summary>
		/// Each quantization text box recomputes the apply buttons on every change.
		/// </summary>
		private void textBoxQScale_TextChanged(object sender, System.EventArgs e)
		{
			EnableApplyButtons();
		}

		private void textBoxQNoData_TextChanged(object sender, System.EventArgs e)
		{
			EnableApplyButtons();
		}

		private void textBoxQMin_TextChanged(object sender, System.EventArgs e)
		{
			EnableApplyButtons();
		}

		private void textBoxQMax_TextChanged(object sender, System.EventArgs e)
		{
			EnableApplyButtons();
		}

		private void ComboDynamicRange_Enter(object sender, System.EventArgs e)
		{
			// Help text is shown while the combo has focus and cleared when it loses it.
			SetMG3MG4AdvancedHelpText(Strings.GetString("HELP_DYNAMIC_RANGE"));
		}
		
		private void ComboDynamicRange_Leave(object sender, System.EventArgs e)
		{
			ClearMG3MG4AdvancedHelpText();
		}

		/// <summary>
		/// Owned resources are released first; the finally block makes sure base.Dispose still runs
		/// if that throws.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				try
				{
					DisposeOwnedResources();
				}
				finally
				{
					base.Dispose( disposing );
				}
			}
			else
				base.Dispose( disposing );
		}

        /// <summary>
        /// True only for NITF or NITF JP2 jobs combined with image or MrSID mosaics and no plain
        /// images. For example, a NITF job with a MrSID mosaic gives true; adding a plain image
        /// makes it false.
        /// </summary>
        private bool EnableNITFMulti()
        {
            SelectionProperties  selection = m_selection;
            if ((selection.bHasNITFJobs == true || selection.bHasNITFJP2Jobs == true) &&
                       (selection.bHasImageMosaics ||selection.bHasMrSIDMosaics ) &&
                       (selection.bHasImages == false)) 
            {
                return true;
            }
            return false;
        }
	};
}
