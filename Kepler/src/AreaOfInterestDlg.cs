/*
 * Runs the area-of-interest dialog. The area is either user-defined rectangles, kept as items in
 * ComboAOI, or a layer of a vector overlay file, shown over the source image in a preview viewer
 * together with the encoding-method settings. The constructor reads the image dimensions, creates
 * the image stage manager and calls Initialize; Load then restores the window position. Edits,
 * radio buttons and menus feed into SetDirty, which tracks changes per context (rectangle or shape
 * file) and overall. The shared m_bIgnoreChange flag stops handlers from marking the dialog dirty
 * while code is changing controls itself. OK validates and copies the changed data before closing;
 * every close clears the viewer image and saves the window position.
 */
using System;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using gxcommon_wpf;

namespace Kepler
{
    //******************************************************************************
    public unsafe partial class AreaOfInterestDlg : Form
    {
        /// <summary>
        /// Default outline colour. It is static, so a colour picked in one dialog becomes the
        /// fallback for later instances. It is used when the display props carry no line colour of
        /// their own; these starting values give Color.FromArgb(255, 0, 0), which is red.
        /// </summary>
        public static int  iLineColorRed   = 255;
        public static int  iLineColorGreen = 0;
        public static int  iLineColorBlue  = 0;
        /// <summary>
        /// Default highlight colour, shared the same way as the outline defaults; (0, 192, 0) is a
        /// green.
        /// </summary>
        public static int  iLineHLColorRed    = 0;
        public static int  iLineHLColorGreen  = 192;
        public static int  iLineHLColorBlue   = 0;
        /// <summary>
        /// Window geometry shared by all instances of the dialog. It starts at position -1, size 0
        /// and not maximized.
        /// </summary>
        private static short iWINDOWX       = -1;
        private static short iWINDOWY       = -1;
        private static short iWINDOWW       = 0;
        private static short iWINDOWH       = 0;
        private static bool  bWINDOWMAX     = false;

        /// <summary>
        /// Set to true while code changes controls on its own, so the TextChanged and
        /// CheckedChanged handlers skip SetDirty. Callers save the old value and restore it
        /// afterwards, so nested guarded sections keep the outer state.
        /// </summary>
        private bool m_bIgnoreChange = false;
        /// <summary>
        /// Overall change flag. SetDirty only ever turns it on; the Cancel path is the only place
        /// that clears it. BtnOK_Click treats a false value as "nothing to save".
        /// </summary>
        private bool m_bDirty = false;
        /// <summary>
        /// Change flag for the selected user rectangle. SetDirty writes it in the RECTANGLE
        /// context, and removing a rectangle clears it.
        /// </summary>
        private bool m_bCurrentDirty = false;
        /// <summary>
        /// Change flag for the shape-file context, written by SetDirty in the SHAPEFILE context.
        /// </summary>
        private bool m_bShapeFileDirty = false;
        private bool m_bShowImage = false;
        private bool m_bColorsDirty = false;
        /// <summary>
        /// Set only by the weight and shift value edits, so those two values can be told apart from
        /// other changes.
        /// </summary>
        private bool m_bWeightDirty = false;
        private bool m_bShiftDirty = false;

        EncodeSettings m_pEncodeSettings;
        TelveLix.LTIShapeDB* m_pShapeDB = null;
        /// <summary>
        /// Selects which AOI format is active. It decides which per-context dirty flag SetDirty
        /// writes and whether Escape clears the rectangle edits.
        /// </summary>
        TelveLix.CroppingParams.Type m_croppingContext = TelveLix.CroppingParams.Type.RECTANGLE;
        AOIShapeFileObject m_pShapeFile = null;
        /// <summary>
        /// Dialog-owned outline and highlight colours. SetDisplayProps creates it; the colour
        /// button handlers dereference it without a null check, so SetDisplayProps must run before
        /// they can be used.
        /// </summary>
        CropDisplayProps m_pLineColors = null;
        /// <summary>
        /// Native image manager created in the constructor. OnViewerMouseUp and
        /// CreateShapeFileImage read the current image from it.
        /// </summary>
        TelveLix.SimpleImageStageManager *m_imageManager = null;
        /// <summary>
        /// Preview viewer. Several handlers check it for null before use, because events can fire
        /// before it exists.
        /// </summary>
        TelveLix.MultiImagePreviewPanel m_croppingViewer = null;

        /// <summary>
        /// Default window and viewer sizes. AreaOfInterestDlg_SizeChanged grows the viewer by
        /// however much the window exceeds its default size.
        /// </summary>
        int m_iDefaultWindowWidth;
        int m_iDefaultWindowHeight;
        int m_iDefaultViewerWidth;
        int m_iDefaultViewerHeight;
        int m_iMinimumWindowWidth;
        int m_iMinimumWindowHeight;

        /// <summary>
        /// Source image dimensions from Module1.GetImageProps. They are passed to the cropping
        /// validation so that rectangle values can be checked against the image.
        /// </summary>
        ImageDims *m_pSourceImageDims;

        /// <summary>
        /// Callback delegates for viewer overlay events, kept as fields of the dialog.
        /// </summary>
        TelveLix.ViewerOverlayMouseUpDelegate m_pMouseUp;
        TelveLix.ViewerOverlayMouseMoveDelegate m_pMouseMove;
        TelveLix.ViewerOverlayMouseDragDelegate m_pMouseDrag;
        TelveLix.ViewerOverlayMouseEnterDelegate m_pMouseEnter;
        TelveLix.ViewerOverlayMouseLeaveDelegate m_pMouseLeave;
        TelveLix.ViewerOverlayDecodeDelegate m_pDecode;
        TelveLix.ViewerOverlaySetSceneDelegate m_pSetScene;
        /// <summary>
        /// Rectangle edit-control bundle handed to the CroppingDlgCommon helpers for reading and
        /// validating cropping text.
        /// </summary>
        CroppingControlsStruct m_pRectangleControls;

        /// <summary>
        /// Image dimensions, settings and the image manager are all assigned before Initialize
        /// runs.
        /// </summary>
        public AreaOfInterestDlg(EncodeSettings settings)
        {
            m_pSourceImageDims = Module1.GetImageProps(settings.EncodeJob);
            m_pEncodeSettings = settings;
            TelveLix.SimpleImageStageManager* imageManagerruntimeVariableName = TelveLix.SimpleImageStageManager.create();
            
            m_imageManager = imageManagerruntimeVariableName;

            Initialize();
        }

        private void AreaOfInterestDlg_Load(object sender, EventArgs e)
        {
            // Window placement is restored only once the form is loading, not in the constructor.
            SetWindowPosition();
        }

        // Resize the big stuff (dialog size, preview size).
        private void AreaOfInterestDlg_SizeChanged(object sender, EventArgs e)
        {
            // The resize is applied only when m_bIgnoreChange is false. For example, with a
            // default window width of 620 and a default viewer width of 300, a 700-wide window
            // gives a 380-wide viewer. A 600-wide window would give 280, which is clamped back up
            // to 300. Height is handled the same way.
            bool bOK = true;
            if (m_bIgnoreChange != bOK) {
                var sz = Size;
                int iWidth = sz.Width;
                int iHeight = sz.Height;
                int iViewerWidth = m_iDefaultViewerWidth;
                int iViewerHeight = m_iDefaultViewerHeight;

                int iViewerWidthNew =
                    (iViewerWidth + (iWidth - m_iDefaultWindowWidth));
                if (iViewerWidthNew < iViewerWidth) {
                    iViewerWidthNew = iViewerWidth;
                }
                int iViewerHeightNew =
                    (iViewerHeight + (iHeight - m_iDefaultWindowHeight));
                if (iViewerHeightNew < iViewerHeight) {
                    iViewerHeightNew = iViewerHeight;
                }

                PanelViewer.Width = iViewerWidthNew;
                PanelViewer.Height = iViewerHeightNew;

                // The toolbar panel takes the viewer's new width so that the scale label area
                // lines up with the preview.
                PanelToolbar.Width = iViewerWidthNew;
            }
        }

        // Add user-defined rectangle
        private void BtnAddAOIRectangle_Click(object sender, EventArgs e)
        {
            AddAOIRectangle();
        }

        private void BtnCancel_Click(object sender, EventArgs e)
        {
            // Clearing the flag makes IsDirty report no changes to the caller after a cancel, even
            // if edits were made.
            m_bDirty = false;
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void BtnHighlightColor_Click(object sender,EventArgs e)
        {
            // The colour dialog is seeded with the button's current colour. Cancelling returns
            // early and changes nothing.
            using (ColorDialog cColorDialog = new ColorDialog())
            {
                cColorDialog.AnyColor = true;
                cColorDialog.FullOpen = true;
                var cl = BtnHighlightColor.BackColor;
                cColorDialog.Color = cl;

                if (cColorDialog.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                // The chosen colour is stored both in the dialog's display props and in the static
                // defaults, so later dialogs start with it. The same highlight is applied to both
                // the crop rectangle and the shape-file overlay.
                m_pLineColors.bHasHighlightColor = true;

                m_pLineColors.iHLRed = cColorDialog.Color.R;
                m_pLineColors.iHLGreen = cColorDialog.Color.G;
                m_pLineColors.iHLBlue = cColorDialog.Color.B;

                iLineHLColorRed = cColorDialog.Color.R;
                iLineHLColorGreen = cColorDialog.Color.G;
                iLineHLColorBlue = cColorDialog.Color.B;

                m_bDirty = true;
                m_bColorsDirty = true;

                BtnHighlightColor.BackColor = cColorDialog.Color;
                CropDisplayProps cropDisp = m_pLineColors;
                m_croppingViewer.SetCropHighlightColor(cropDisp.iHLRed, cropDisp.iHLGreen, cropDisp.iHLBlue);
                CropDisplayProps fileDisp = m_pLineColors;
                m_croppingViewer.SetShapeFileHighlightColor(fileDisp.iHLRed, fileDisp.iHLGreen, fileDisp.iHLBlue);

                m_croppingViewer.UpdateViewer();
            }
        }

        private void BtnOK_Click(object sender, EventArgs e)
        {
            // With no changes, OK follows the Cancel path, so the result is Cancel and no data is
            // copied. With changes, a failed validation leaves the dialog open.
            if (!m_bDirty) {
                BtnCancel_Click(sender, e);
            }
            else if (ValidateData()) {
                CopyDirtyData();
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        private void BtnOutlineColor_Click(object sender, EventArgs e)
        {
            using (ColorDialog cColorDialog = new ColorDialog())
            {
                cColorDialog.AnyColor = true;
                cColorDialog.FullOpen = true;
                var cl = BtnOutlineColor.BackColor;
                cColorDialog.Color = cl;

                if (cColorDialog.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                // Same flow as the highlight colour, applied to the outline of both the crop
                // rectangle and the shape file.
                m_pLineColors.bHasLineColor = true;

                m_pLineColors.iRed = cColorDialog.Color.R;
                m_pLineColors.iGreen = cColorDialog.Color.G;
                m_pLineColors.iBlue = cColorDialog.Color.B; 

                iLineColorRed = cColorDialog.Color.R;
                iLineColorGreen = cColorDialog.Color.G;
                iLineColorBlue = cColorDialog.Color.B;

                m_bDirty = true;
                m_bColorsDirty = true;

                BtnOutlineColor.BackColor = cColorDialog.Color;
                CropDisplayProps cropDisp = m_pLineColors;
                m_croppingViewer.SetCropColor(cropDisp.iRed, cropDisp.iGreen, cropDisp.iBlue);
                CropDisplayProps fileDisp = m_pLineColors;
                m_croppingViewer.SetShapeFileColor(fileDisp.iRed, fileDisp.iGreen, fileDisp.iBlue);

                m_croppingViewer.UpdateViewer();
            }
        }

        // Remove currently selected user-defined rectangle.
        private void BtnRemoveAOIRectangle_Click(object sender, EventArgs e)
        {
            // With nothing selected there is nothing to remove; only the button states are brought
            // back in line.
            if (ComboAOI.SelectedIndex < 0) {
                RefreshAddRemove();
                return;
            }

            bool bWasIgnoring = m_bIgnoreChange;
            // Guarded so that changes made by removing the combo item do not count as user edits
            // before the explicit dirty handling below.
            m_bIgnoreChange = true;

            ComboAOI.Items.RemoveAt(ComboAOI.SelectedIndex);
            ComboAOI.SelectedIndex = -1;

            m_bDirty = true;
            // After removal no rectangle is selected, so there is no current rectangle left to be
            // dirty, while the overall flag records the removal.
            m_bCurrentDirty = false;

            // GetCurrentAOIRectangle now returns null, so the rectangle controls are refreshed for
            // the empty state.
            RefreshAOIRectangleControls();
            RefreshAddRemove();
            UpdateViewer();

            m_bIgnoreChange = bWasIgnoring;
        }

        // Remove shape file from dialog, update controls and update image
        private void BtnRemoveShapeFile_Click(object sender, EventArgs e)
        {
            // Clearing the text and then running the Leave handler applies the empty path as if
            // the user had tabbed away. The Clear also fires EditShapeFile_TextChanged, which
            // disables the encoding group unless changes are being ignored.
            EditShapeFile.Clear();
            EditShapeFile_Leave(sender, e);
            BtnRemoveShapeFile.Enabled = false;
            EditShapeFile.Focus();
        }

        private void BtnShiftInner_CheckedChanged(object sender, EventArgs e)
        {
            // Each encoding-method radio forwards only when it becomes checked. The button being
            // unchecked in the same switch therefore does not trigger a second call to
            // RadioMethod_CheckedChanged.
            bool bOK = true;

            if (BtnShiftInner.Checked == bOK) {
                RadioMethod_CheckedChanged(sender, e);
            }
        }

        private void BtnShiftOuter_CheckedChanged(object sender, EventArgs e)
        {
            bool bOK = true;

            if (BtnShiftOuter.Checked == bOK) {
                RadioMethod_CheckedChanged(sender, e);
            }
        }

        private void ChkFillShapes_CheckedChanged(object sender, EventArgs e)
        {
            // The viewer may not exist yet when the initial checked state is set.
            if (m_croppingViewer != null) {
                m_croppingViewer.SetShapeFileFill(ChkFillShapes.Checked);
                m_croppingViewer.UpdateViewer();
            }
        }

        // Emulate "dropdown" menu for the Fill Shapes checkbox.
        private void ChkFillShapes_MouseDown(object sender, MouseEventArgs e)
        {
            // Only a right click opens the fill menu. All four items are cleared, then the one
            // matching the viewer's current fill mode is ticked. An unknown mode, or a missing
            // viewer, leaves none ticked. The menu opens at the click point relative to the
            // checkbox.
            if (e.Button == MouseButtons.Right) {
                FillMenuSolid.Checked = false;
                FillMenuMerge.Checked = false;
                FillMenuMask.Checked = false;
                FillMenuInverse.Checked = false;

                var vwr = m_croppingViewer;
                if (vwr != null) {
                    switch (vwr.GetShapeFileFillMode()) {
                        case TelveLix.ShapeFileDrawDelegate.DrawFillENUM.SOLID:
                            FillMenuSolid.Checked = true;
                            break;
                        case TelveLix.ShapeFileDrawDelegate.DrawFillENUM.MERGE:
                            FillMenuMerge.Checked = true;
                            break;
                        case TelveLix.ShapeFileDrawDelegate.DrawFillENUM.MASK:
                            FillMenuMask.Checked = true;
                            break;
                        case TelveLix.ShapeFileDrawDelegate.DrawFillENUM.INVERSE:
                            FillMenuInverse.Checked = true;
                            break;
                        default:
                            break;
                    }
                }


                Point pointmenushow = new Point(e.X, e.Y);
                FillMenu.Show(ChkFillShapes, pointmenushow);
            }
        }

        private void ChkLossless_CheckStateChanged(object sender, EventArgs e)
        {
            // bOn is true when Lossless is unchecked. Checking Lossless disables the ratio
            // controls and writes Module1.fLOSSLESS_ENCODE_RATIO into the ratio edit. That write
            // also fires EditEncodeRatio_TextChanged.
            bool bOn =
                (ChkLossless.CheckState == CheckState.Checked) ? false : true;
            LabelEncodeRatio.Enabled = bOn;
            EditEncodeRatio.Enabled = bOn;
            LabelToOne.Enabled = bOn;

            if (!bOn)
            {
                EditEncodeRatio.Text = Convert.ToString(Module1.fLOSSLESS_ENCODE_RATIO);
            }

            if (!m_bIgnoreChange) {
                SetDirty(true);
            }
        }

        private void ComboAOI_SelectionChangeCommitted(object sender, EventArgs e)
        {
        }

        private void EditCrop_KeyDown(object sender, KeyEventArgs e)
        {
            // Pressing Enter in a crop edge edit redraws the viewer right away instead of waiting
            // for focus to leave.
            if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Return) {
                UpdateViewer();
            }
        }
        
        private void EditCrop_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Crop edges are filtered with BlockLetterKeys, while the weight and shift values use
            // AllowOnlyDigitKeys.
            Module1.BlockLetterKeys(sender, e);
        }

        private void EditCrop_Leave(object sender, EventArgs e)
        {
            UpdateViewer();
        }

        private void EditCrop_TextChanged(object sender, EventArgs e)
        {
            if (!m_bIgnoreChange) {
                SetDirty(true);
            }
        }

        private void EditEncodeRatio_TextChanged(object sender, EventArgs e)
        {
            if (!m_bIgnoreChange) {
                SetDirty(true);
            }
        }

        private void EditShapeFile_TextChanged(object sender, EventArgs e)
        {
            if (!m_bIgnoreChange) {
                // A non-empty path enables the encoding-method group and the remove button; an
                // empty path disables both.
                if (EditShapeFile.Text.Length > 0) {
                    GroupProps.Enabled = true;
                    BtnRemoveShapeFile.Enabled = true;
                }
                else {
                    GroupProps.Enabled = false;
                    BtnRemoveShapeFile.Enabled = false;
                }

                SetDirty(true);
            }
        }

        private void EditShapeFile_Enter(object sender, EventArgs e)
        {
        }

        private void EditShapeFile_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Return) {
                // Enter applies the typed path the same way leaving the field does, passing null
                // for the event args.
                EditShapeFile_Leave(sender, null);
            }
        }

        private void EditKeyPress_DigitOnly(object sender, KeyPressEventArgs e)
        {
            Module1.AllowOnlyDigitKeys(sender, e);
        }
        private void EditKeyPress_NumberOnly(object sender, KeyPressEventArgs e)
        {
            Module1.BlockLetterKeys(sender, e);
        }

        private void EditShiftValue_TextChanged(object sender, EventArgs e)
        {
            if (!m_bIgnoreChange) {
                // Marks the shift value changed in addition to the context and overall dirty
                // flags; the weight edit below does the same for its own flag.
                m_bShiftDirty = true;
                SetDirty(true);
            }
        }

        private void EditWeightValue_TextChanged(object sender, EventArgs e)
        {
            if (!m_bIgnoreChange) {
                m_bWeightDirty = true;
                SetDirty(true);
            }
        }

        private void FillMenu_Popup(object sender, EventArgs e)
        {
        }

        private void FillMenuInverse_Click(object sender, EventArgs e)
        {
            // Each fill-menu item maps to one DrawFillENUM value and goes through SetFillMode,
            // which also redraws.
            SetFillMode(TelveLix.ShapeFileDrawDelegate.DrawFillENUM.INVERSE);
        }

        private void FillMenuMask_Click(object sender, EventArgs e)
        {
            SetFillMode(TelveLix.ShapeFileDrawDelegate.DrawFillENUM.MASK);
        }

        private void FillMenuMerge_Click(object sender, EventArgs e)
        {
            SetFillMode(TelveLix.ShapeFileDrawDelegate.DrawFillENUM.MERGE);
        }

        private void FillMenuSolid_Click(object sender, EventArgs e)
        {
            SetFillMode(TelveLix.ShapeFileDrawDelegate.DrawFillENUM.SOLID);
        }

        private void PanelViewer_SizeChanged(object sender, EventArgs e)
        {
            // Keeps the viewer control the same size as its hosting panel, which
            // AreaOfInterestDlg_SizeChanged resizes.
            if (m_croppingViewer != null) {
                var sz = PanelViewer.Size;
                m_croppingViewer.Size = sz;
            }
        }

        private void RadioMaskInner_CheckedChanged(object sender, EventArgs e)
        {
            bool bOK = true;

            if (RadioMaskInner.Checked == bOK) {
                RadioMethod_CheckedChanged(sender, e);
            }
        }

        private void RadioMaskOuter_CheckedChanged(object sender, EventArgs e)
        {
            bool bOK = true;

            if (RadioMaskOuter.Checked == bOK) {
                RadioMethod_CheckedChanged(sender, e);
            }
        }

        // Chose shape-file radio button and save all controls of current user
        // rectangle (context) and then restore state. User-rectangle controls
        // are restored.
        private void RadioShapeFile_CheckedChanged(object sender, EventArgs e)
        {
            bool bOK = true;

            // Runs only on becoming checked, and not during code-driven changes. The current AOI
            // props are saved before the context switches. SetDirty runs after the switch, so it
            // marks the shape-file flag rather than the rectangle flag.
            if (!m_bIgnoreChange && RadioShapeFile.Checked == bOK) {
                SaveCurrentAOIProps();
                m_croppingContext = TelveLix.CroppingParams.Type.SHAPEFILE;
                UpdateAOIContext();
                SetDirty(true);
            }
        }

        // Chose user-rectangle radio button and save all controls of current
        // user rectangle (context) and then restore state. Shape-file
        // controls are restored.
        private void RadioUserRect_CheckedChanged(object sender, EventArgs e)
        {
            bool bOK = true;

            // Mirror of the shape-file switch. Because SetDirty runs after m_croppingContext is
            // set, the rectangle flag is the one marked.
            if (!m_bIgnoreChange && RadioUserRect.Checked == bOK) {
                SaveCurrentAOIProps();
                m_croppingContext = TelveLix.CroppingParams.Type.RECTANGLE;
                UpdateAOIContext();
                SetDirty(true);
            }
        }

        private void RadioWeight_CheckedChanged(object sender, EventArgs e)
        {
            bool bOK = true;

            if (RadioWeight.Checked == bOK) {
                RadioMethod_CheckedChanged(sender, e);
            }
        }

        private void RadioWeightInner_CheckedChanged(object sender, EventArgs e)
        {
            bool bOK = true;

            if (RadioWeightInner.Checked == bOK) {
                RadioMethod_CheckedChanged(sender, e);
            }
        }

        private void RadioWeightOuter_CheckedChanged(object sender, EventArgs e)
        {
            bool bOK = true;

            if (RadioWeightOuter.Checked == bOK) {
                RadioMethod_CheckedChanged(sender, e);
            }
        }

        // Handle crop-mode button push
        private void SparkleToolbar_ButtonClick(object sender, EventArgs e)
        {
            // The four mode buttons are made mutually exclusive by hand, and each one sends the
            // matching mode message to the viewer before redrawing. Home is not a mode: it only
            // resets the view under a wait cursor and refreshes the scale label. Clicks on hidden
            // or disabled buttons are ignored.
            if(m_croppingViewer != null)
            {
                var btn = sender as ToolStripButton;
                if (btn != null && btn.Visible && btn.Enabled)
                {
                    if(btn == SparkleZoomInButton)
                    {
                        SparkleZoomInButton.Checked = true;
                        SparkleZoomOutButton.Checked = false;
                        SparklePanButton.Checked = false;
                        SparkleCropButton.Checked = false;
                        this.m_croppingViewer.onZoomInMsg();
                        this.m_croppingViewer.UpdateViewer();
                    }
                    else if(btn == SparkleZoomOutButton)
                    {
                        SparkleZoomInButton.Checked = false;
                        SparkleZoomOutButton.Checked = true;
                        SparklePanButton.Checked = false;
                        SparkleCropButton.Checked = false;
                        this.m_croppingViewer.onZoomOutMsg();
                        this.m_croppingViewer.UpdateViewer();
                    }
                    else if(btn == SparklePanButton)
                    {
                        SparkleZoomInButton.Checked = false;
                        SparkleZoomOutButton.Checked = false;
                        SparklePanButton.Checked = true;
                        SparkleCropButton.Checked = false;
                        this.m_croppingViewer.onPanMsg();
                        this.m_croppingViewer.UpdateViewer();
                    }
                    else if (btn == SparkleCropButton)
                    {
                        SparkleZoomInButton.Checked = false;
                        SparkleZoomOutButton.Checked = false;
                        SparklePanButton.Checked = false;
                        SparkleCropButton.Checked = true;
                        this.m_croppingViewer.onCropMsg();
                        this.m_croppingViewer.UpdateViewer();
                    }
                    else if (btn == SparkleHomeButton)
                    {
                        using (KeplerWaitCursor wc = new KeplerWaitCursor())
                        {
                            this.m_croppingViewer.onHomeMsg();
                            this.m_croppingViewer.UpdateViewer();
                            DisplayScale();
                        }
                    }
                }
            }
        }
        private void AreaOfInterestDlg_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Runs on every close, whether from OK, Cancel or the window frame. It drops the
            // viewer's image and saves the window geometry.
            var vwr = m_croppingViewer;
            if (vwr != null) {
                vwr.SetNullImage(false);
            }

            SaveWindowPosition();
        }
        public bool IsDirty()
        {
            // Read by the caller after the dialog closes. Cancel forces it to false.
            return m_bDirty;
        }

        public bool IsColorsDirty()
        {
            // Set only by the colour buttons; nothing in this class clears it.
            return m_bColorsDirty;
        }

        public void SetDisplayProps(CropDisplayProps pDisplayProps)
        {
            bool bOK = true;

            // The props object is created once. A null argument resets it to its cleared content;
            // otherwise Assign fills the dialog's own instance from the argument.
            if (m_pLineColors == null) {
                m_pLineColors = new CropDisplayProps();
            }

            if (pDisplayProps == null) {
                m_pLineColors.ResetContent();
            }
            else {
                CropDisplayProps.Assign(m_pLineColors, pDisplayProps);
            }

            CropDisplayProps display = m_pLineColors;

            // The button shows the props' colour when it has one, otherwise the static default.
            // Out-of-range components would make Color.FromArgb throw.
            if (display.bHasLineColor == bOK) {
                Color cl = Color.FromArgb(display.iRed,
                                                display.iGreen,
                                                display.iBlue);
                BtnOutlineColor.BackColor = cl;
            }
            else {
                Color color = Color.FromArgb(iLineColorRed,
                                                   iLineColorGreen,
                                                   iLineColorBlue);
                BtnOutlineColor.BackColor = color;
            }

            display = m_pLineColors;
            if (display.bHasHighlightColor == bOK) {
                Color color = Color.FromArgb(display.iHLRed,
                                                   display.iHLGreen,
                                                   display.iHLBlue);
                BtnHighlightColor.BackColor = color;
            }
            else {
                Color color = Color.FromArgb(iLineHLColorRed,
                                                   iLineHLColorGreen,
                                                   iLineHLColorBlue);
                BtnHighlightColor.BackColor = color;
            }
        }

        public CropDisplayProps GetDisplayProps()
        {
            // Returns the dialog's own instance, so later changes in the dialog show through any
            // reference the caller keeps.
            return m_pLineColors;
        }
        private void RefreshAOIRectangleControls()
        {
            // Null when no rectangle is selected; the overload receives it unchanged.
            TelveLix.AOIParams* aoi = null;
            AOIRectangleObject aos = GetCurrentAOIRectangle();

            if (aos != null) {
                aoi = aos.aoi;
            }

            RefreshAOIRectangleControls(aoi);
        }

        private void RefreshAddRemove()
        {
            bool bOK = true;

            AOIRectangleObject aoi;
            bool bOldIgnore = m_bIgnoreChange;
            m_bIgnoreChange = true;

            aoi = GetCurrentAOIRectangle();

            // Add is enabled only while the combo is empty, so this dialog lets the user create at
            // most one rectangle. Remove needs a selection.
            if (ComboAOI.Items.Count == 0) {
                BtnAddAOI.Enabled = true;
            }
            else {
                BtnAddAOI.Enabled = false;
            }

            if (aoi == null) {
                BtnRemoveAOI.Enabled = false;
            }
            else {
                BtnRemoveAOI.Enabled = true;
            }

            // Without a rectangle, the draw tool is disabled. If it was the active mode, the
            // viewer falls back to pan and the drawn rectangle is removed; this path uses the
            // viewer without a null check.
            if (aoi == null) {
                SparkleCropButton.Enabled = false;
                if (SparkleCropButton.Checked == bOK) {
                    SparkleCropButton.Checked = false;
                    SparklePanButton.Checked = true;
                    this.m_croppingViewer.onPanMsg();
                    RemoveCroppingRect();
                }
            }
            else {
                SparkleCropButton.Enabled = true;
            }

            m_bIgnoreChange = bOldIgnore;
        }

        private void UpdateShapeFileFillControl()
        {
            // The fill checkbox follows whether the viewer reports the shape file as maskable.
            ChkFillShapes.Enabled = this.m_croppingViewer.GetShapeFileMaskable();
        }

        // Make sure controls have valid values.
        private bool ValidateData()
        {
            // Validation goes through ValidateAndSaveCurrent, so validating also stores the
            // current rectangle's values.
            return ValidateAndSaveCurrent();
        }

        // Make sure values are within bounds
        private bool ValidateCroppingValues(double* dTop, double* dLeft, double* dRight,double* dBottom)
        {
            // Bounds are checked against the source image dimensions, with both trailing flags
            // passed as false.
            return CroppingDlgCommon.ValidateCroppingValues(dTop, dLeft, dRight, dBottom, m_pSourceImageDims, m_pRectangleControls, false, false);
        }

        private bool GetDoubleCroppingValueFromEdit(TextBox textBox, double* dValue)
        {
            return CroppingDlgCommon.GetDoubleCroppingValueFromEdit(textBox, dValue, false);
        }

        private void UpdatePreviewCoords(int mouseX, int mouseY, double geoX, double geoY)
        {
            bool bOK = true;
            // Only the geographic coordinates are shown, formatted with the FORMAT_EXTENT resource
            // string; the pixel coordinates are unused. With no content, the labels are cleared.
            if (m_croppingViewer.HasContent() == bOK)
            {
                StaticPreviewXCoord.Text = String.Format(Strings.GetString("FORMAT_EXTENT"), geoX);
                StaticPreviewYCoord.Text = String.Format(Strings.GetString("FORMAT_EXTENT"), geoY);
            }
            else
            {
                ClearPreviewCoords();
            }
        }

        private void ClearPreviewCoords()
        {
            StaticPreviewXCoord.Text = "";
            StaticPreviewYCoord.Text = "";
        }

        // Redraw crop rectangle and update controls.
        private void OnViewerMouseUp(int mouseX,  int mouseY, double geoX, double geoY, uint flags)
        {
            bool bOK = true;

            // Mouse-up is ignored unless the viewer has content and the image manager holds an
            // image. In draw mode the rectangle is taken from the viewer and marked dirty. After a
            // zoom the scale label is refreshed. Pan does nothing here.
            if (!(m_croppingViewer.HasContent() && m_imageManager->getImage() != null))
            {
                return;
            }
            else if (SparkleCropButton.Checked == bOK)
            {
                UpdateRectangle();
                SetDirty(true);
            }
            else if (SparkleZoomInButton.Checked == bOK || SparkleZoomOutButton.Checked == bOK)
            {
                DisplayScale();
            }
        }

        private void OnViewerMouseEnter()
        {
            return;
        }

        // Set the wait cursor while the viewer is decoding.
        private void OnViewerDecode([MarshalAs(UnmanagedType.U1)]bool bDecoding)
        {
            bool bOK = true;

            // The viewer may call back from another thread. The call is queued to the UI thread
            // with BeginInvoke, which does not wait, and re-enters this method there, where
            // InvokeRequired is false.
            if (this.InvokeRequired == bOK)
            {
                this.BeginInvoke
                         (  new OnViewerDecodeCallback(OnViewerDecode),
                             new Object[] { bDecoding }
                         );
                return;
            }

            if (bDecoding)
            {
                // AppStarting shows a busy cursor that still accepts input while decoding
                // continues.
                this.Cursor = Cursors.AppStarting;
            }
            else
            {
                this.Cursor = Cursors.Arrow;
            }
        }

        // redraw the magnification indicator
        private void OnViewerSetScene(double dMag)
        {
            bool bOK = true;

            // Same thread hand-off as OnViewerDecode; the magnification argument is not used
            // beyond triggering DisplayScale.
            if (this.InvokeRequired == bOK)
            {
                this.BeginInvoke
                         (  new OnViewerSetSceneCallback(OnViewerSetScene),
                             new Object[] { dMag }
                         );
                return;
            }

            DisplayScale();
        }

        private bool GetTextCropping(TelveLix.RectangleCroppingParams *cropping)
        {
            // Reads the four edge edits into the cropping struct and returns whether that
            // succeeded.
            return CroppingDlgCommon.GetTextCropping(m_pRectangleControls, false, cropping);
        }

        private void ClearRectangle()
        {
            // The viewer rectangle is removed only if a viewer exists. Clearing the edits fires
            // their TextChanged handlers, and the explicit SetDirty marks the change even when
            // those handlers are being ignored.
            if (m_croppingViewer != null) {
                RemoveCroppingRect();
            }
            EditTop.Clear();
            EditLeft.Clear();
            EditRight.Clear();
            EditBottom.Clear();
            SetDirty(true);
        }

        private void DisplayScale()
        {
            CroppingDlgCommon.DisplayScale(m_croppingViewer, StaticPreviewScale);
        }

        private AOIRectangleObject GetCurrentAOIRectangle()
        {
            // ComboAOI holds AOIRectangleObject items only, so the cast matches what
            // AddAOIRectangle inserts.
            if (ComboAOI.SelectedIndex < 0) {
                return null;
            }

            return ((AOIRectangleObject)ComboAOI.SelectedItem);
        }

        private void SetDirty([MarshalAs(UnmanagedType.U1)] bool bDirty)
        {
            // The flag for the active context takes the passed value and can be cleared. m_bDirty
            // is only ever raised here: SetDirty(false) after m_bDirty is already true leaves it
            // true.
            switch (m_croppingContext) {
                case TelveLix.CroppingParams.Type.RECTANGLE:
                    m_bCurrentDirty = bDirty;
                    break;
                case TelveLix.CroppingParams.Type.SHAPEFILE:
                    m_bShapeFileDirty = bDirty;
                    break;
                default:
                    break;
            }

            if (!m_bDirty) {
                m_bDirty = bDirty;
            }
        }

        // Reapply the viewer mode of the checked toolbar button.
        private void ResetViewerState()
        {
            bool bOK = true;
            
            // Re-sends the mode of whichever toolbar button is checked, so the viewer matches the
            // toolbar. With no button checked, nothing is sent.
            if (SparklePanButton.Checked == bOK)
            {
                m_croppingViewer.onPanMsg();
            }
            else if (SparkleZoomInButton.Checked == bOK)
            {
                m_croppingViewer.onZoomInMsg();
            }
            else if (SparkleZoomOutButton.Checked == bOK)
            {
                m_croppingViewer.onZoomOutMsg();
            }
            else if (SparkleCropButton.Checked == bOK)
            {
                m_croppingViewer.onCropMsg();
            }
        }

        private void RemoveCroppingRect()
        {
            // The crop rectangle is reset first, then the toolbar's mode is reapplied, then the
            // viewer redraws.
            m_croppingViewer.ResetCropRect();
            ResetViewerState();
            m_croppingViewer.UpdateViewer();
        }

        private void AddAOIRectangle()
        {
            bool bWasIgnoring = m_bIgnoreChange;
            // Guarded so that selecting and filling the new item does not run the change handlers
            // as user edits. The old value is restored whichever branch runs.
            m_bIgnoreChange = true;

            // save the last selected aoi rect
            if (ValidateAndSaveCurrent()) {
                AOIRectangleObject aoiRectObj = new AOIRectangleObject();

                // The new rectangle starts from the default cropping rectangle derived from the
                // encode settings. It is then selected as the last combo item.
                CroppingDlgCommon.SetDefaultCroppingRect(m_pEncodeSettings, aoiRectObj.aoi);

                ComboAOI.Items.Add(aoiRectObj);
                ComboAOI.SelectedIndex = ComboAOI.Items.Count - 1;

                SetDirty(true);

                RefreshAOIRectangleControls(aoiRectObj.aoi);
                RefreshAddRemove();

                var viewer = m_croppingViewer;
                if (viewer != null) {
                    viewer.UpdateViewer();
                }
            }

            m_bIgnoreChange = bWasIgnoring;
        }

        private bool CreateShapeFileImage(TelveLix.LTFileSpec* fsShapeFile,
                                          int iActiveLayer)
        {
            bool bOK = true;

            // Colour precedence is the props' line colour when set, otherwise the static default.
            // The method always returns true.
            int iRed = iLineColorRed;
            int iGreen = iLineColorGreen;
            int iBlue = iLineColorBlue;
            CropDisplayProps cropDisp = m_pLineColors;
            if (cropDisp != null && cropDisp.bHasLineColor == bOK) {
                iRed = cropDisp.iRed;
                iGreen = cropDisp.iGreen;
                iBlue = cropDisp.iBlue;
            }

            m_croppingViewer.SetShapeFile(fsShapeFile, m_imageManager->getImage(), iActiveLayer);
            m_croppingViewer.SetShapeFileColor(iRed, iGreen, iBlue);
            m_croppingViewer.SetShapeFileLineWidth(Globals.PREFS.iAOILineWidth);
            UpdateShapeFileFillControl();

            return true;
        }

        private TelveLix.LTIPixel* CreateRGBDrawPixel(int iRed, int iGreen, int iBlue)
        {
            // The uint casts also reject negative values: -1 becomes 4294967295, which is greater
            // than 255, so the method returns null.
            if ((uint)iRed > 255 || (uint)iGreen > 255 || (uint)iBlue > 255) {
                return null;
            }

            // Allocates 24 bytes through Module1.@new and constructs a three-sample 8-bit RGB
            // pixel in that memory. Nothing in this method frees it.
            TelveLix.LTIPixel* pixel = (TelveLix.LTIPixel*)global::Module1.@new(24uL); *pixel = new TelveLix.LTIPixel(LTIColorSpace.RGB, 3,
                LTIDataType.LTI_DATATYPE_UINT8, null);

            pixel->GetSampleRef(0).SetV(iRed);
            pixel->GetSampleRef(1).SetV(iGreen);
            pixel->GetSampleRef(2).SetV(iBlue);

            return pixel;
        }

        private void EnableShapeViewer([MarshalAs(UnmanagedType.U1)] bool bEnable)
        {
            m_croppingViewer.EnableShapeFileOverlay(bEnable);
        }

        private int GetSelectedShapeLayer()
        {
            // The layer index is the combo index, so -1 means no layer is selected.
            return ComboActiveLayer.SelectedIndex;
        }

        private void SetSelectedShapeLayer(int iLayer)
        {
            // Any out-of-range index, including negative ones, clears the selection instead of
            // throwing.
            if (iLayer < ComboActiveLayer.Items.Count && iLayer >= 0) {
                ComboActiveLayer.SelectedIndex = iLayer;
            }
            else {
                ComboActiveLayer.SelectedIndex = -1;
            }
        }

        // Redraw and update image.
        private void SetFillMode(TelveLix.ShapeFileDrawDelegate.DrawFillENUM eiFillMode)
        {
            var vwr = m_croppingViewer;
            if (vwr != null) {
                // Sets the fill mode and redraws only when a viewer exists.
                vwr.SetShapeFileFillMode(eiFillMode);
                m_croppingViewer.UpdateViewer();
            }
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            // In the rectangle context, Escape with any edge edit non-empty clears the rectangle
            // and consumes the key. All other keys, and Escape when the edits are empty, go to the
            // base handling.
            if (keyData == Keys.Escape &&
                m_croppingContext == TelveLix.CroppingParams.Type.RECTANGLE) {
                if (EditTop.Text.Length != 0 || EditLeft.Text.Length != 0 ||
                    EditRight.Text.Length != 0 || EditBottom.Text.Length != 0) {
                    ClearRectangle();
                    return true; // MessageProcessed
                }
            }
            return base.ProcessDialogKey(keyData);
        }

        /// <summary>
        /// When disposing, ReleaseResources runs and the finally block still runs base disposal if
        /// it throws. The attribute lets corrupted-state exceptions from native code pass through
        /// this method's handlers on .NET Framework. The finalizer path only runs base disposal.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try { ReleaseResources(); }
                finally { base.Dispose(true); }
            }
            else
            {
                base.Dispose(false);
            }

        }
    }
}
