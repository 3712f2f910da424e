using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using GeoEngineCLR;

namespace Kepler
{
    public unsafe partial class AreaOfInterestDlg
    {
        private TelveLix.RasterViewer.Pipeline m_previewPipeline = null;

        // Builds the controls, the viewer and the list of areas from the job's area of interest.
        private void Initialize()
        {
            // Set first so that handlers fired while the controls are filled do not mark the
            // dialog dirty. It is cleared at the end.
            m_bIgnoreChange = true;

            InitializeComponent();
            Icon = Globals.GetIcon();

            m_pRectangleControls = new CroppingControlsStruct();
            m_pRectangleControls.groupCrop = GroupRectangle;
            m_pRectangleControls.editTop = EditTop;
            m_pRectangleControls.editLeft = EditLeft;
            m_pRectangleControls.editRight = EditRight;
            m_pRectangleControls.editBottom = EditBottom;

            SetDisplayProps(m_pEncodeSettings.pAOIColors);

            // The designer's sizes serve both as the default and as the minimum window size.
            m_iDefaultWindowWidth = Width;
            m_iDefaultWindowHeight = Height;
            m_iDefaultViewerWidth = PanelViewer.Width;
            m_iDefaultViewerHeight = PanelViewer.Height;
            m_iMinimumWindowWidth = Width;
            m_iMinimumWindowHeight = Height;
            MinimumSize = new Size(m_iMinimumWindowWidth, m_iMinimumWindowHeight);

            // One entry per resolution level the area can reach.
            int iLevels = Math.Max(m_pEncodeSettings.iMaxLevels, 1);
            ComboNumLevels.Items.Clear();
            // Entry i is shown at index i-1, so NumLevels is SelectedIndex + 1. For example,
            // iMaxLevels 5 gives entries 1 to 5, and 0 or less still gives the single entry 1.
            for (int i = 1; i <= iLevels; i++)
                ComboNumLevels.Items.Add(Convert.ToString(i));

            // The viewer takes the place of the designer's panel.
            m_croppingViewer = new TelveLix.MultiImagePreviewPanel();
            PanelViewer.Controls.Add(m_croppingViewer);
            m_croppingViewer.Location = new Point(0, 0);
            m_croppingViewer.Name = "croppingViewer";
            m_croppingViewer.BorderStyle = BorderStyle.FixedSingle;
            m_croppingViewer.Initialize(0);
            m_croppingViewer.Size = PanelViewer.Size;
            m_croppingViewer.SetNullImage(false);
            // The viewer starts in pan mode, matching SparklePanButton, which is checked below.
            m_croppingViewer.onPanMsg();

            CropDisplayProps colors = m_pLineColors;
            // Each colour falls back to the built-in line colour unless the display properties
            // carry their own.
            m_croppingViewer.SetCropColor(colors.bHasLineColor ? colors.iRed : iLineColorRed,
                colors.bHasLineColor ? colors.iGreen : iLineColorGreen, colors.bHasLineColor ? colors.iBlue : iLineColorBlue);
            m_croppingViewer.SetCropHighlightColor(colors.bHasHighlightColor ? colors.iHLRed : iLineHLColorRed,
                colors.bHasHighlightColor ? colors.iHLGreen : iLineHLColorGreen, colors.bHasHighlightColor ? colors.iHLBlue : iLineHLColorBlue);
            m_croppingViewer.SetCropLineWidth(Globals.PREFS.iAOILineWidth);

            // Kept in fields for as long as the viewer may call them.
            m_pMouseUp = new TelveLix.ViewerOverlayMouseUpDelegate(OnViewerMouseUp);
            m_pMouseMove = new TelveLix.ViewerOverlayMouseMoveDelegate(UpdatePreviewCoords);
            m_pMouseDrag = new TelveLix.ViewerOverlayMouseDragDelegate(UpdatePreviewCoords);
            m_pMouseEnter = new TelveLix.ViewerOverlayMouseEnterDelegate(OnViewerMouseEnter);
            m_pMouseLeave = new TelveLix.ViewerOverlayMouseLeaveDelegate(ClearPreviewCoords);
            m_pDecode = new TelveLix.ViewerOverlayDecodeDelegate(OnViewerDecode);
            m_pSetScene = new TelveLix.ViewerOverlaySetSceneDelegate(OnViewerSetScene);
            m_croppingViewer.SetOverlayMouseUpDelegate(m_pMouseUp);
            m_croppingViewer.SetOverlayMouseMoveDelegate(m_pMouseMove);
            m_croppingViewer.SetOverlayMouseDragDelegate(m_pMouseDrag);
            m_croppingViewer.SetOverlayMouseEnterDelegate(m_pMouseEnter);
            m_croppingViewer.SetOverlayMouseLeaveDelegate(m_pMouseLeave);
            m_croppingViewer.SetOverlayDecodeDelegate(m_pDecode);
            m_croppingViewer.SetOverlaySetSceneDelegate(m_pSetScene);
            ClearPreviewCoords();
            StaticPreviewScale.Text = "";

            // The job holds at most one area: a rectangle or a vector overlay file.
            MEncodeProps props = m_pEncodeSettings.EncodeJob.DataSink as MEncodeProps;
            MAOIParams jobAOI = (props != null) ? props.AOI : null;
            // A shape file area goes into the shape file object, and the rectangle list stays
            // empty. Any other area becomes the single rectangle entry.
            if (jobAOI != null && jobAOI.Cropping is MShapefileCroppingParams)
            {
                m_pShapeFile = new AOIShapeFileObject(jobAOI.getImp());
                m_croppingContext = TelveLix.CroppingParams.Type.SHAPEFILE;
            }
            else
            {
                m_pShapeFile = new AOIShapeFileObject(null);
                m_croppingContext = TelveLix.CroppingParams.Type.RECTANGLE;
                if (jobAOI != null)
                {
                    ComboAOI.Items.Add(new AOIRectangleObject(jobAOI.getImp()));
                    ComboAOI.SelectedIndex = 0;
                }
            }

            // A path already set on the job shows as the only layer entry.
            MShapefileCroppingParams shape = MAOIParams.wrap(m_pShapeFile.aoi, false).Cropping as MShapefileCroppingParams;
            EditShapeFile.Text = (shape != null && shape.Path != null) ? shape.Path : "";
            ComboActiveLayer.Items.Clear();
            if (EditShapeFile.Text.Length > 0)
            {
                ComboActiveLayer.Items.Add(Strings.JustFileName(EditShapeFile.Text));
                SetSelectedShapeLayer(0);
            }
            BtnRemoveShapeFile.Enabled = (EditShapeFile.Text.Length > 0);

            // Exactly one radio is checked, matching the context chosen above.
            RadioUserRect.Checked = (m_croppingContext == TelveLix.CroppingParams.Type.RECTANGLE);
            RadioShapeFile.Checked = (m_croppingContext == TelveLix.CroppingParams.Type.SHAPEFILE);
            SparklePanButton.Checked = true;

            UpdateAOIContext();

            // Filling the controls may have set dirty flags; every flag starts clean once the
            // dialog is built.
            m_bDirty = false;
            m_bCurrentDirty = false;
            m_bShapeFileDirty = false;
            m_bColorsDirty = false;
            m_bWeightDirty = false;
            m_bShiftDirty = false;
            m_bIgnoreChange = false;
        }

        private void SetWindowPosition()
        {
            // A negative stored position means none is stored, and the form keeps its default
            // start position.
            if (iWINDOWX >= 0 && iWINDOWY >= 0)
            {
                StartPosition = FormStartPosition.Manual;
                Location = new Point(iWINDOWX, iWINDOWY);
            }
            if (iWINDOWW > 0 && iWINDOWH > 0)
                Size = new Size(Math.Max((int)iWINDOWW, MinimumSize.Width), Math.Max((int)iWINDOWH, MinimumSize.Height));
            if (bWINDOWMAX)
                WindowState = FormWindowState.Maximized;
        }

        // The normal (not maximised) bounds are kept, so the next dialog opens where this one was.
        private void SaveWindowPosition()
        {
            bWINDOWMAX = (WindowState == FormWindowState.Maximized);
            // When the window is maximised or minimised, RestoreBounds gives the normal bounds.
            Rectangle rc = (WindowState == FormWindowState.Normal) ? Bounds : RestoreBounds;
            // Each value is cast to short, so a value outside its range does not survive the cast.
            iWINDOWX = (short)rc.X;
            iWINDOWY = (short)rc.Y;
            iWINDOWW = (short)rc.Width;
            iWINDOWH = (short)rc.Height;
        }

        private void ReleaseResources()
        {
            if (m_croppingViewer != null)
            {
                // The viewer is given no image before it is disposed.
                m_croppingViewer.SetNullImage(false);
                m_croppingViewer.Dispose();
                m_croppingViewer = null;
            }

            // Each rectangle entry is disposed before the list drops it.
            foreach (object item in ComboAOI.Items)
                ((AreaOfInterestObject)item).Dispose();
            ComboAOI.Items.Clear();

            if (m_pShapeFile != null)
            {
                m_pShapeFile.Dispose();
                m_pShapeFile = null;
            }

            if (m_imageManager != null)
            {
                global::Module1.delete(m_imageManager, 8uL);
                m_imageManager = null;
            }

            if (m_previewPipeline != null)
            {
                m_previewPipeline.Dispose();
                m_previewPipeline = null;
            }

            if (components != null)
                components.Dispose();
        }

        private void BtnBrowse_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Filter = Strings.GetString("SHAPEFILE_FILTER");
                dlg.CheckFileExists = true;
                if (EditShapeFile.Text.Length > 0)
                    dlg.InitialDirectory = Strings.JustPath(EditShapeFile.Text);

                if (dlg.ShowDialog(this) != DialogResult.OK)
                    return;

                EditShapeFile.Text = dlg.FileName;
                // The Leave handler is called so that a chosen file goes through the same checks
                // and replacement as a typed path.
                EditShapeFile_Leave(sender, e);
            }
        }

        private void BtnMaskColor_Click(object sender, EventArgs e)
        {
            AreaOfInterestObject aoi = GetCurrentAOI();
            if (aoi == null)
                return;

            // The mask colour dialog is told whether the job's colour space is RGB.
            bool bIsRGB = (m_pEncodeSettings.eiColorSpace == ColorSpaceENUM.RGB);
            using (AOIMaskColorDlg dlg = new AOIMaskColorDlg(aoi, false, false, bIsRGB))
            {
                if (dlg.ShowDialog(this) == DialogResult.OK)
                    SetDirty(true);
            }
        }

        // Shows the job's image under the areas; the shape file is drawn over it once it is there.
        private void BtnShowImage_Click(object sender, EventArgs e)
        {
            using (new KeplerWaitCursor())
            {
                MRasterSource source = m_pEncodeSettings.EncodeJob.RasterSource;
                // Without a raster source there is no preview, and the error message is shown.
                MPreviewerImageStageManager preview = (source != null) ? source.createPreviewerModel(MDataSource.FlagsType.FLAGS_MASK) : null;
                if (preview == null)
                {
                    Module1.ShowMessage(Strings.GetString("ERROR_CREATING_PREVIEW"), true);
                    return;
                }

                m_croppingViewer.SetNullImage(false);
                // The first tile is opened into m_previewPipeline, which ReleaseResources
                // disposes.
                m_imageManager->setImage(CroppingDlgCommon.OpenFirstTile(preview, ref m_previewPipeline));
                m_croppingViewer.SetImage(preview);
                m_bShowImage = true;
                // The image is shown only once; the button stays disabled afterwards.
                BtnShowImage.Enabled = false;

                if (EditShapeFile.Text.Length > 0)
                {
                    TelveLix.LTFileSpec* fsShape = TelveLix.LTFileSpec.create(EditShapeFile.Text);
                    // A negative selected layer, meaning none is chosen, falls back to layer 0.
                    CreateShapeFileImage(fsShape, Math.Max(GetSelectedShapeLayer(), 0));
                    global::Module1.delete(fsShape, 24uL);
                }

                ResetViewerState();
                UpdateViewer();
                DisplayScale();
            }
        }

        private void ComboActiveLayer_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // A negative layer index means none is chosen, and the viewer is left as it was.
            if (m_croppingViewer != null && GetSelectedShapeLayer() >= 0)
            {
                m_croppingViewer.SetActiveShapeFileLayer(GetSelectedShapeLayer());
                m_croppingViewer.UpdateViewer();
            }
            // The viewer follows the selection even while changes are ignored; only the dirty flag
            // waits for a user action.
            if (!m_bIgnoreChange)
                SetDirty(true);
        }

        private void ComboNumLevels_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (!m_bIgnoreChange)
                SetDirty(true);
        }

        // Hands the area of the chosen kind (the job keeps a copy) and the colours to the job.
        private void CopyDirtyData()
        {
            MEncodeProps props = m_pEncodeSettings.EncodeJob.DataSink as MEncodeProps;
            // Only an MEncodeProps sink carries an area, and only a dirty area is written.
            if (props != null && (m_bCurrentDirty || m_bShapeFileDirty || m_bDirty))
            {
                AreaOfInterestObject src = GetCurrentAOI();
                // An area without cropping is written as no area at all.
                if (src != null && src.aoi != null && MAOIParams.wrap(src.aoi, false).Cropping != null)
                {
                    props.AOI = MAOIParams.wrap(src.aoi, false);
                }
                else
                {
                    props.AOI = null;
                }
            }

            // The colours are copied on their own flag, even when the sink is not an MEncodeProps.
            if (m_bColorsDirty)
                CropDisplayProps.Assign(m_pEncodeSettings.pAOIColors, m_pLineColors);
        }

        // A new vector file replaces the old one; an empty name removes it.
        private void EditShapeFile_Leave(object sender, EventArgs e)
        {
            string stPath = EditShapeFile.Text.Trim();
            MAOIParams aoi = MAOIParams.wrap(m_pShapeFile.aoi, false);
            MShapefileCroppingParams current = aoi.Cropping as MShapefileCroppingParams;
            string stOld = (current != null && current.Path != null) ? current.Path : "";

            // The comparison ignores case, so changing only the case of the path counts as no
            // change.
            if (string.Compare(stPath, stOld, StringComparison.OrdinalIgnoreCase) == 0)
                return;

            // An empty path passes, because it means removal. A path to a missing file keeps the
            // old file and puts the focus back on the box.
            if (stPath.Length > 0 && !File.Exists(stPath))
            {
                Globals.ShowErrorMessage(Strings.GetString("ERROR_FILE_DOESNT_EXIST") + ":\n" + stPath);
                EditShapeFile.Focus();
                return;
            }

            // The earlier state is restored below, so a call from within another refresh stays
            // silent.
            bool bWasIgnoring = m_bIgnoreChange;
            m_bIgnoreChange = true;

            ComboActiveLayer.Items.Clear();
            if (m_croppingViewer != null)
                m_croppingViewer.RemoveShapeFile();

            if (stPath.Length == 0)
            {
                aoi.Cropping = null;
            }
            else
            {
                MShapefileCroppingParams shape = MShapefileCroppingParams.create();
                shape.Path = stPath;
                shape.Mode = MShapefileCroppingParams.CropMode.one_file;
                aoi.Cropping = shape;
                // Disposed right after the assignment; from then on only aoi.Cropping is used.
                shape.Dispose();

                // A shape file holds one layer of features.
                ComboActiveLayer.Items.Add(Strings.JustFileName(stPath));
                SetSelectedShapeLayer(0);

                // Drawn now only when the image is already shown; otherwise BtnShowImage_Click
                // draws it.
                if (m_bShowImage)
                {
                    TelveLix.LTFileSpec* fsShape = TelveLix.LTFileSpec.create(stPath);
                    CreateShapeFileImage(fsShape, 0);
                    global::Module1.delete(fsShape, 24uL);
                }
            }

            EditShapeFile.Text = stPath;
            GroupProps.Enabled = (stPath.Length > 0);
            BtnRemoveShapeFile.Enabled = (stPath.Length > 0);
            m_bIgnoreChange = bWasIgnoring;

            // Marked dirty whatever m_bIgnoreChange held, because the file really changed.
            m_bShapeFileDirty = true;
            SetDirty(true);
            UpdateViewer();
        }

        // Shared by the method radio buttons: only the value the chosen method uses can be edited.
        private void RadioMethod_CheckedChanged(object sender, EventArgs e)
        {
            MAOIParams.MethodType eiMethod = GetSelectedMethod();
            bool bShift = (eiMethod == MAOIParams.MethodType.ShiftInner || eiMethod == MAOIParams.MethodType.ShiftOuter);
            bool bMask = (eiMethod == MAOIParams.MethodType.MaskInner || eiMethod == MAOIParams.MethodType.MaskOuter);
            // Weight, WeightInner and WeightOuter are every method that is neither shift nor mask.
            bool bWeight = !bShift && !bMask;

            LabelShiftValue.Enabled = bShift;
            EditShiftValue.Enabled = bShift;
            LabelWeightValue.Enabled = bWeight;
            EditWeightValue.Enabled = bWeight;
            BtnMaskColor.Enabled = bMask;

            if (!m_bIgnoreChange)
                SetDirty(true);
        }

        // Writes the method controls into the area of the current kind.
        private void SaveCurrentAOIProps()
        {
            AreaOfInterestObject obj = GetCurrentAOI();
            if (obj == null || obj.aoi == null)
                return;

            MAOIParams aoi = MAOIParams.wrap(obj.aoi, false);
            int iValue;
            float fValue;

            aoi.Method = GetSelectedMethod();
            // A value that does not parse leaves the area's stored value as it was.
            if (int.TryParse(EditShiftValue.Text, out iValue))
                aoi.Shift = iValue;
            if (float.TryParse(EditWeightValue.Text, out fValue))
                aoi.Weight = fValue;
            // Index 0 stands for one level.
            if (ComboNumLevels.SelectedIndex >= 0)
                aoi.NumLevels = ComboNumLevels.SelectedIndex + 1;
            aoi.Lossless = ChkLossless.Checked;
            if (float.TryParse(EditEncodeRatio.Text, out fValue))
                aoi.CompressionRatio = fValue;

            // Only a rectangle area takes the four edge boxes.
            if (m_croppingContext == TelveLix.CroppingParams.Type.RECTANGLE)
                GetTextCropping((TelveLix.RectangleCroppingParams*)(aoi.Cropping != null ? aoi.Cropping.getImp() : null));
        }

        // Switches the controls to the chosen kind of area and shows that area's settings.
        private void UpdateAOIContext()
        {
            bool bWasIgnoring = m_bIgnoreChange;
            m_bIgnoreChange = true;

            bool bRect = (m_croppingContext == TelveLix.CroppingParams.Type.RECTANGLE);
            GroupRectangle.Enabled = bRect;
            GroupAddRemove.Enabled = bRect;
            GroupShapeFile.Enabled = !bRect;
            ChkFillShapes.Visible = !bRect;

            if (bRect)
            {
                RefreshAOIRectangleControls();
            }
            else
            {
                RefreshAOIProps(m_pShapeFile != null ? m_pShapeFile.aoi : null);
                GroupProps.Enabled = (EditShapeFile.Text.Length > 0);
            }

            RefreshAddRemove();
            // Crop mode only applies to rectangles, so in the shape file context the viewer falls
            // back to pan.
            if (!bRect && SparkleCropButton.Checked)
            {
                SparkleCropButton.Checked = false;
                SparklePanButton.Checked = true;
                m_croppingViewer.onPanMsg();
            }
            SparkleCropButton.Enabled = bRect && GetCurrentAOIRectangle() != null;

            m_bIgnoreChange = bWasIgnoring;
            UpdateViewer();
        }

        // Takes the rectangle drawn in the viewer into the edit boxes, kept inside the image.
        private void UpdateRectangle()
        {
            GeoRect rc;
            if (m_croppingViewer == null || !m_croppingViewer.GetCropRect(&rc))
                return;

            // The corners may come in any order. Min and max give top-left and bottom-right,
            // rounded to whole numbers; for example, y values 10.6 and 3.2 give top 3 and bottom
            // 11.
            double dTop = Math.Round(Math.Min(rc.yMin, rc.yMax));
            double dBottom = Math.Round(Math.Max(rc.yMin, rc.yMax));
            double dLeft = Math.Round(Math.Min(rc.xMin, rc.xMax));
            double dRight = Math.Round(Math.Max(rc.xMin, rc.xMax));

            bool bWasIgnoring = m_bIgnoreChange;
            m_bIgnoreChange = true;
            EditTop.Text = Convert.ToString(dTop);
            EditLeft.Text = Convert.ToString(dLeft);
            EditRight.Text = Convert.ToString(dRight);
            EditBottom.Text = Convert.ToString(dBottom);
            // The boxes are filled before the check, so the check runs on the values the user now
            // sees.
            CroppingDlgCommon.ValidateCroppingValues(&dTop, &dLeft, &dRight, &dBottom, m_pSourceImageDims, m_pRectangleControls, false, true);
            m_bIgnoreChange = bWasIgnoring;
        }

        // Shows the area of the current kind in the viewer: the rectangle, or the vector overlay.
        private void UpdateViewer()
        {
            if (m_croppingViewer == null)
                return;

            if (m_croppingContext == TelveLix.CroppingParams.Type.RECTANGLE)
            {
                double dTop = 0, dLeft = 0, dRight = 0, dBottom = 0;
                // A rectangle is drawn only when one is selected and all four boxes parse.
                bool bHasRect = GetCurrentAOIRectangle() != null &&
                    CroppingDlgCommon.GetDoubleCroppingValueFromEdit(EditTop, &dTop, true) &&
                    CroppingDlgCommon.GetDoubleCroppingValueFromEdit(EditLeft, &dLeft, true) &&
                    CroppingDlgCommon.GetDoubleCroppingValueFromEdit(EditRight, &dRight, true) &&
                    CroppingDlgCommon.GetDoubleCroppingValueFromEdit(EditBottom, &dBottom, true);

                // The shape overlay is always off in the rectangle context.
                EnableShapeViewer(false);
                if (bHasRect)
                {
                    GeoRect rc;
                    rc.xMin = dLeft;
                    rc.yMin = dTop;
                    rc.xMax = dRight;
                    rc.yMax = dBottom;
                    m_croppingViewer.SetCropRect(&rc);
                }
                m_croppingViewer.ShowCroppingOverlay(bHasRect);
            }
            else
            {
                m_croppingViewer.ShowCroppingOverlay(false);
                EnableShapeViewer(EditShapeFile.Text.Length > 0);
            }

            m_croppingViewer.UpdateViewer();
        }

        // Checks the controls of the current kind of area and saves them into it.
        private bool ValidateAndSaveCurrent()
        {
            AreaOfInterestObject obj = GetCurrentAOI();
            if (obj == null)
                return true;

            if (m_croppingContext == TelveLix.CroppingParams.Type.RECTANGLE)
            {
                double dTop, dLeft, dRight, dBottom;
                if (!GetDoubleCroppingValueFromEdit(EditTop, &dTop) || !GetDoubleCroppingValueFromEdit(EditLeft, &dLeft) ||
                    !GetDoubleCroppingValueFromEdit(EditRight, &dRight) || !GetDoubleCroppingValueFromEdit(EditBottom, &dBottom))
                {
                    return false;
                }
                if (!ValidateCroppingValues(&dTop, &dLeft, &dRight, &dBottom))
                    return false;
            }

            MAOIParams.MethodType eiMethod = GetSelectedMethod();
            int iShift;
            float fWeight, fRatio;
            // Shift must be a whole number of 0 or more, and weight must be above 0. The ratio
            // must be at least 1 unless lossless is checked; for example, 0.5 is refused and 1 is
            // accepted.
            if ((eiMethod == MAOIParams.MethodType.ShiftInner || eiMethod == MAOIParams.MethodType.ShiftOuter) &&
                !(int.TryParse(EditShiftValue.Text, out iShift) && iShift >= 0))
            {
                return RefuseValue(EditShiftValue);
            }
            if ((eiMethod == MAOIParams.MethodType.Weight || eiMethod == MAOIParams.MethodType.WeightInner || eiMethod == MAOIParams.MethodType.WeightOuter) &&
                !(float.TryParse(EditWeightValue.Text, out fWeight) && fWeight > 0))
            {
                return RefuseValue(EditWeightValue);
            }
            if (!ChkLossless.Checked && !(float.TryParse(EditEncodeRatio.Text, out fRatio) && fRatio >= 1))
                return RefuseValue(EditEncodeRatio);

            // Saved only after every check passes, so a refused value leaves the area unchanged.
            SaveCurrentAOIProps();
            return true;
        }

        // Fills the rectangle boxes and the method controls from the area; null clears the boxes.
        private void RefreshAOIRectangleControls(TelveLix.AOIParams* aoi)
        {
            bool bWasIgnoring = m_bIgnoreChange;
            m_bIgnoreChange = true;

            MRectangleCroppingParams rect = (aoi != null) ? MAOIParams.wrap(aoi, false).Cropping as MRectangleCroppingParams : null;
            if (rect != null)
            {
                EditTop.Text = Convert.ToString(rect.Top);
                EditLeft.Text = Convert.ToString(rect.Left);
                EditRight.Text = Convert.ToString(rect.Right);
                EditBottom.Text = Convert.ToString(rect.Bottom);
            }
            else
            {
                EditTop.Clear();
                EditLeft.Clear();
                EditRight.Clear();
                EditBottom.Clear();
            }
            // The edit boxes are disabled when there is no area, or in the shape file context.
            GroupRectangle.Enabled = (aoi != null) && (m_croppingContext == TelveLix.CroppingParams.Type.RECTANGLE);
            RefreshAOIProps(aoi);

            m_bIgnoreChange = bWasIgnoring;
        }

        private void RefreshAOIProps(TelveLix.AOIParams* aoi)
        {
            bool bWasIgnoring = m_bIgnoreChange;
            m_bIgnoreChange = true;

            GroupProps.Enabled = (aoi != null);
            if (aoi != null)
            {
                MAOIParams props = MAOIParams.wrap(aoi, false);
                SelectMethod(props.Method);
                EditShiftValue.Text = Convert.ToString(props.Shift);
                EditWeightValue.Text = Convert.ToString(props.Weight);
                int iLevel = props.NumLevels - 1;
                // A NumLevels outside 1 to the item count selects the last entry; for example, 0
                // or 12 with 5 entries selects entry 5.
                ComboNumLevels.SelectedIndex = (iLevel >= 0 && iLevel < ComboNumLevels.Items.Count) ? iLevel : ComboNumLevels.Items.Count - 1;
                ChkLossless.Checked = props.Lossless;
                EditEncodeRatio.Text = Convert.ToString(props.CompressionRatio);
                // Called directly, because setting Checked to its current value raises no event.
                ChkLossless_CheckStateChanged(ChkLossless, EventArgs.Empty);
            }
            // The enabled state of the method controls is refreshed even when aoi is null.
            RadioMethod_CheckedChanged(this, EventArgs.Empty);

            m_bIgnoreChange = bWasIgnoring;
        }

        private AreaOfInterestObject GetCurrentAOI()
        {
            if (m_croppingContext == TelveLix.CroppingParams.Type.SHAPEFILE)
                return m_pShapeFile;
            return GetCurrentAOIRectangle();
        }

        private MAOIParams.MethodType GetSelectedMethod()
        {
            if (BtnShiftInner.Checked) return MAOIParams.MethodType.ShiftInner;
            if (BtnShiftOuter.Checked) return MAOIParams.MethodType.ShiftOuter;
            if (RadioWeightInner.Checked) return MAOIParams.MethodType.WeightInner;
            if (RadioWeightOuter.Checked) return MAOIParams.MethodType.WeightOuter;
            if (RadioMaskInner.Checked) return MAOIParams.MethodType.MaskInner;
            if (RadioMaskOuter.Checked) return MAOIParams.MethodType.MaskOuter;
            // Weight is the fallback when no other method button is checked.
            return MAOIParams.MethodType.Weight;
        }

        private void SelectMethod(MAOIParams.MethodType eiMethod)
        {
            BtnShiftInner.Checked = (eiMethod == MAOIParams.MethodType.ShiftInner);
            BtnShiftOuter.Checked = (eiMethod == MAOIParams.MethodType.ShiftOuter);
            RadioWeight.Checked = (eiMethod == MAOIParams.MethodType.Weight);
            RadioWeightInner.Checked = (eiMethod == MAOIParams.MethodType.WeightInner);
            RadioWeightOuter.Checked = (eiMethod == MAOIParams.MethodType.WeightOuter);
            RadioMaskInner.Checked = (eiMethod == MAOIParams.MethodType.MaskInner);
            RadioMaskOuter.Checked = (eiMethod == MAOIParams.MethodType.MaskOuter);
        }

        private bool RefuseValue(TextBox edit)
        {
            Module1.ShowMessage(Strings.GetString("VAL_INVALIDAOIVALUE_MSG"), true);
            edit.Focus();
            edit.SelectAll();
            // Always false, so callers can return its result directly.
            return false;
        }
    }
}
