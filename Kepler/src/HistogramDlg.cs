namespace Kepler
{
    /// <summary>
    /// Holds the histogram slider images (PicMinSlider, PicMidSlider and PicMaxSlider in
    /// HistogramDlg.resx) that the histogram and brightness sliders draw.
    /// </summary>
    public class HistogramDlg
    {
    }
}
