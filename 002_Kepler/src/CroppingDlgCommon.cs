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
    }
}
