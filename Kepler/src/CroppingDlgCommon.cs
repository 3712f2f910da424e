using System;
using System.Text;
using TelveLix;
using System.Windows.Forms;
using TelveLix.RasterViewer;

namespace Kepler{
    public class CroppingControlsStruct 
    {
        public GroupBox groupCrop = null;
        public TextBox editTop = null;
        public TextBox editLeft = null;
        public TextBox editRight = null;
        public TextBox editBottom = null;
    }
    public class CroppingDlgCommon
    {
        private CroppingDlgCommon()
        {
        }

        public static void DisplayScale(PreviewPanelBase viewer, Label label)
        {
            bool flag = true;
            // A null viewer or label leaves the label untouched. A viewer with no content clears
            // it.
            if (viewer != null && label != null)
            {
                if (viewer.HasContent() == flag)
                {
                    int curNLev = viewer.GetCurNLev();
                    // The scale is shown as a power of two, e.g. level -2 gives 4 and 1, level 3
                    // gives 1 and 8, and level 0 gives 1 and 1.
                    if (curNLev < 0)
                    {
                        label.Text = string.Format(Strings.GetString("LABEL_PREVIEW_SCALE"), (int)Math.Pow(2.0, (double)Math.Abs(curNLev)), 1);
                    }
                    else 
                    {
                        label.Text = string.Format(Strings.GetString("LABEL_PREVIEW_SCALE"), 1, (int)Math.Pow(2.0, (double)curNLev));
                    }
                }
                else 
                {
                    label.Text = "";
                }
            }
        }

        /// <summary>
        /// Reads a number from the edit box. An empty or non-numeric box is refused with a message
        /// (unless bSilent) and gets the focus back.
        /// </summary>
        public static unsafe bool GetDoubleCroppingValueFromEdit(TextBox textBox, double* dValue, bool bSilent)
        {
            double d;
            if (textBox == null || dValue == null)
                return false;

            if (!double.TryParse(textBox.Text.Trim(), out d))
            {
                if (!bSilent)
                {
                    Module1.ShowMessage(Strings.GetString("VAL_INVALIDCROPVALUE_MSG"), true);
                    textBox.Focus();
                    textBox.SelectAll();
                }
                return false;
            }

            *dValue = d;
            return true;
        }

        /// <summary>
        /// Pixel rectangles are kept inside the image: a value past an edge is moved onto it and
        /// written back to its box. Geographic values (bGeoCoords) are not clamped. Either way the
        /// left must lie left of the right and the top above the bottom.
        /// </summary>
        public static unsafe bool ValidateCroppingValues(double* dTop, double* dLeft, double* dRight, double* dBottom,
            ImageDims* dims, CroppingControlsStruct controls, bool bGeoCoords, bool bSilent)
        {
            if (!bGeoCoords && dims != null && dims->width > 0 && dims->height > 0)
            {
                double dMaxX = dims->width - 1;
                double dMaxY = dims->height - 1;

                *dLeft = Math.Min(Math.Max(*dLeft, 0.0), dMaxX);
                *dRight = Math.Min(Math.Max(*dRight, 0.0), dMaxX);
                *dTop = Math.Min(Math.Max(*dTop, 0.0), dMaxY);
                *dBottom = Math.Min(Math.Max(*dBottom, 0.0), dMaxY);

                if (controls != null)
                {
                    SetEditValue(controls.editLeft, *dLeft);
                    SetEditValue(controls.editRight, *dRight);
                    SetEditValue(controls.editTop, *dTop);
                    SetEditValue(controls.editBottom, *dBottom);
                }
            }

            // Pixel rows grow downwards, geographic northings upwards.
            bool bRowsOK = bGeoCoords ? (*dTop > *dBottom) : (*dTop < *dBottom);
            if (*dLeft < *dRight && bRowsOK)
                return true;

            if (!bSilent)
            {
                Module1.ShowMessage(Strings.GetString("VAL_INVALIDCROPRECT_MSG"), true);
                if (controls != null && controls.editLeft != null)
                    controls.editLeft.Focus();
            }
            return false;
        }

        /// <summary>
        /// Reads and checks the four boxes and stores them in the rectangle; nothing is stored when
        /// a box does not hold a number or the rectangle is empty.
        /// </summary>
        public static unsafe bool GetTextCropping(CroppingControlsStruct controls, bool bGeoCoords, TelveLix.RectangleCroppingParams* cropping)
        {
            double dTop, dLeft, dRight, dBottom;

            if (controls == null || cropping == null)
                return false;

            if (!GetDoubleCroppingValueFromEdit(controls.editTop, &dTop, false) ||
                !GetDoubleCroppingValueFromEdit(controls.editLeft, &dLeft, false) ||
                !GetDoubleCroppingValueFromEdit(controls.editRight, &dRight, false) ||
                !GetDoubleCroppingValueFromEdit(controls.editBottom, &dBottom, false))
            {
                return false;
            }

            if (!ValidateCroppingValues(&dTop, &dLeft, &dRight, &dBottom, null, controls, bGeoCoords, false))
                return false;

            GeoEngineCLR.MRectangleCroppingParams rect = new GeoEngineCLR.MRectangleCroppingParams(cropping, false);
            rect.Top = dTop;
            rect.Left = dLeft;
            rect.Right = dRight;
            rect.Bottom = dBottom;
            return true;
        }

        /// <summary>
        /// Gives the area of interest a rectangle over the whole source image of the job (pixels).
        /// </summary>
        public static unsafe void SetDefaultCroppingRect(EncodeSettings settings, TelveLix.AOIParams* aoi)
        {
            if (settings == null || aoi == null)
                return;

            ImageDims* dims = Module1.GetImageProps(settings.EncodeJob);
            GeoEngineCLR.MRectangleCroppingParams rect = GeoEngineCLR.MRectangleCroppingParams.create();
            rect.Left = 0;
            rect.Top = 0;
            rect.Right = (dims != null && dims->width > 0) ? dims->width - 1 : 0;
            rect.Bottom = (dims != null && dims->height > 0) ? dims->height - 1 : 0;

            // The area keeps its own copy of the rectangle.
            GeoEngineCLR.MAOIParams.wrap(aoi, false).Cropping = rect;
            rect.Dispose();
        }

        /// <summary>
        /// The image stage of the preview's first tile, read into a new pipeline that owns it; null
        /// when the preview has no tile or the tile cannot be read.
        /// </summary>
        public static unsafe LTIImageStage* OpenFirstTile(TelveLix.RasterViewer.LTIViewerImageStageManager preview, ref Pipeline pipeline)
        {
            if (preview == null || preview.getNumTiles() == 0)
                return null;

            pipeline = new Pipeline();
            if (preview.openTile(preview.getTileIds()[0], ref pipeline) != 0)
                return null;
            return pipeline.ImageStage;
        }

        private static void SetEditValue(TextBox edit, double dValue)
        {
            if (edit != null)
                edit.Text = Convert.ToString(dValue);
        }
    }
}
