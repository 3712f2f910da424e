/*
 * Draws a horizontal axis with two or three draggable slider images and maps each slider's pixel X
 * to a value from 0 to 255. Mouse down picks the slider under the cursor. When the mid slider is
 * on, mouse down also records where it sits as a fraction between min and max. Mouse move clamps
 * the dragged slider, re-places the mid slider at that fraction when min or max moves, repaints
 * and calls the single registered handler, and mouse up clears the selection. The public setters
 * place sliders directly; they neither call the handler nor keep the sliders in order.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Kepler
{
///
/// Custom control combining histogram image, and up to three cursors.
///
public class HistogramSliderControl : UserControl
{
    //
    // Code to disable compiler warnings that WinForms-Designer introduced
    //
#pragma warning disable 108

    //
    // Local enum values
    //
    private SliderSelectionENUM m_eiSelection;

    //
    // Local variables
    //
    private bool m_bUseMidSlider;
    /// <summary>
    /// Set to 4 by InitializeComponent as the left end of the axis; a slider's value is its X plus
    /// 4 minus this, so with 4 the value equals X.
    /// </summary>
    private int m_iSliderMinPos;                    // one half of min slider width
    /// <summary>
    /// Set to 259 (256 + 3) by InitializeComponent as the right end of the axis; minus 4 it gives
    /// 255, the rightmost X a dragged slider may take.
    /// </summary>
    private int m_iSliderMaxPos;                    // one half of max slider width

    //
    // Mouse values for moving sliders
    //
    private int m_iMouseX;
    private int m_iMouseY;
    /// <summary>
    /// Updated after every move event, but only the min-slider branch compares against it, so an
    /// event with no horizontal change leaves that slider alone.
    /// </summary>
    private int m_iPrevMouseX;
    private int m_iPrevMouseY;
    /// <summary>
    /// Axis width in pixels; with the offsets of 4 it yields the value range 0 to 255, and it sets
    /// the control width.
    /// </summary>
    private int m_iSliderSize = 256;    // range of user sliders

    //
    // Used when mid-point slider uses a percentage (when min or max sliders are moved)
    //
    private double m_fMidPercent = 0.0;

    //
    // Images for sliders (Min == Low, Max == High)
    //
    private Bitmap m_picMinSlider = null;
    private Bitmap m_picMidSlider = null;
    private Bitmap m_picMaxSlider = null;

    /// <summary>
    /// Y is 2 and the size comes from each bitmap; X is the slider's left edge, which hit testing,
    /// painting and value mapping all read.
    /// </summary>
    private Rectangle m_rcMinSlider;
    private Rectangle m_rcMidSlider;
    private Rectangle m_rcMaxSlider;

    //
    // Event handler variable
    //
    private HistogramSliderChangedHandler m_sliderChanged = null;

    public HistogramSliderControl()
    {
        // Becomes true only after InitializeComponent returns, so a throw there, such as a missing
        // or non-bitmap resource, disposes the base control before the exception leaves the
        // constructor.
        bool success = false;

        try
        {
            InitializeComponent();

            //
            // Default values
            //
            m_eiSelection = SliderSelectionENUM.None;
            m_bUseMidSlider = false;
            m_sliderChanged = null;

            success = true;
        }
        finally
        {
            //
            // on failure, release the base control resources
            //
            if (!success)
                base.Dispose( true );
        }
    }

    //
    // Destructor
    //
    private void DestroyObject()
    {
        // Drops the bitmap and handler references so no callback is made after Dispose.
        m_picMinSlider = null;
        m_picMidSlider = null;
        m_picMaxSlider = null;

        m_sliderChanged = null;
    }

    //
    // Window message handler
    //
    protected override void OnPaint(
            PaintEventArgs e)
    {
        const bool bTRUE = true;

        base.OnPaint(e);

        // A disabled control returns after the base paint, so no axis or sliders are drawn.
        if (true != this.Enabled)
            return;

        //
        // need to draw horizontal axis, sliders between and draw images
        //            
        Pen penAxis;
        Point n0;
        Point n1;

        penAxis = new Pen(Color.FromArgb((int)255, (int)0, (int)0, (int)0), 1);
        // With the values from InitializeComponent this draws row 0 from x 4 to 259, above the
        // sliders on row 2.
        n0 = new Point((int)m_iSliderMaxPos, (int)0);        // edge of max-slider
        n1 = new Point((int)m_iSliderMinPos, (int)0);        // edge of min-slider

        e.Graphics.DrawLine(
                penAxis,
                n1,
                n0);

        e.Graphics.DrawImage(
                m_picMinSlider,
                m_rcMinSlider);

        if (bTRUE == m_bUseMidSlider)
        {
            e.Graphics.DrawImage(
                m_picMidSlider,
                m_rcMidSlider);
        }

        // Drawn last, so the max slider appears on top wherever images overlap.
        e.Graphics.DrawImage(
                m_picMaxSlider,
                m_rcMaxSlider);

        if (null != penAxis)
        {
            // The pen is created on every paint, so it is released on every paint.
            penAxis.Dispose();
            penAxis = null;
        }
    }

    //
    // Window message handler
    //
    protected override void OnMouseDown(
            MouseEventArgs e)
    {
        const bool bTRUE = true;

        if (bTRUE == m_bUseMidSlider)
        {
            // Captured once per press, so every move in this drag scales mid from the same
            // fraction; min 0, mid 128, max 255 gives about 0.502.
            m_fMidPercent = GetMidSliderPercent();
        }

        int iXPos = e.X;
        int iYPos = e.Y;

        m_iPrevMouseX = iXPos;
        m_iPrevMouseY = iYPos;

        // Tested in the order max, mid, min, so the max slider wins where images overlap, and a
        // disabled mid slider is never picked.
        if (true == m_rcMaxSlider.Contains(iXPos, iYPos))
        {
            m_eiSelection = SliderSelectionENUM.Max;

            // Offset from the grab point to the left edge; OnMouseMove subtracts it so the slider
            // keeps its place under the cursor instead of jumping its edge there.
            m_iMouseX = iXPos - m_rcMaxSlider.X;
            m_iMouseY = iYPos - m_rcMaxSlider.Y;
        }
        else if (
            bTRUE == m_bUseMidSlider &&
            true == m_rcMidSlider.Contains(iXPos, iYPos))
        {
            m_eiSelection = SliderSelectionENUM.Mid;

            m_iMouseX = iXPos - m_rcMidSlider.X;
            m_iMouseY = iYPos - m_rcMidSlider.Y;
        }
        else if (true == m_rcMinSlider.Contains(iXPos, iYPos))
        {
            m_eiSelection = SliderSelectionENUM.Min;

            m_iMouseX = iXPos - m_rcMinSlider.X;
            m_iMouseY = iYPos - m_rcMinSlider.Y;
        }
        else
        {
            m_eiSelection = SliderSelectionENUM.None;

            m_iMouseX = 0;
            m_iMouseY = 0;
        }

        base.OnMouseDown(e);
        return;
    }

    //
    // Window message handler
    //
    protected override void OnMouseUp(
            MouseEventArgs e)
    {
        base.OnMouseUp(e);

        // Ends the drag; later moves change nothing until the next press on a slider.
        m_eiSelection = SliderSelectionENUM.None;

        return;
    }

    //
    // Window message handler
    //
    protected override void OnMouseMove(
            MouseEventArgs e)
    {
        const bool bTRUE = true;

        base.OnMouseMove(e);

        //
        // Calculate new slider positions
        //
        if ((m_eiSelection == SliderSelectionENUM.Min) &&
            (e.X != m_iPrevMouseX))
        {
            //
            // Min slider
            //
            int iX = e.X - m_iMouseX;
            int iOldX = m_rcMinSlider.X;

            //
            // Set new position
            //
            int iMinLimit = m_iSliderMinPos - 4;
            int iMaxLimit = m_iSliderMaxPos - 4;
            int iMidLimit = m_rcMaxSlider.X - 2;

            // With limits 0 and 255 this keeps min at or above 0 and at least 2 px left of max,
            // the same 2 that GetSliderMinRange returns; max at 100 and iX 150 gives 98.
            if (iX <= iMinLimit)
                m_rcMinSlider.X = iMinLimit;
            else if (iX < iMaxLimit && iX < iMidLimit)
                m_rcMinSlider.X = iX;
            else if (iMidLimit < iMaxLimit)
                m_rcMinSlider.X = iMidLimit;
            else
                m_rcMinSlider.X = iMaxLimit;

            //
            // Update mid slider percentage and refresh
            //
            if (m_rcMinSlider.X != iOldX)
            {
                // Re-places mid at the fraction saved on mouse down without repainting; the
                // Refresh below paints both sliders.
                UpdateMidSliderPercent();

                //
                // Redraw and raise notification event
                //
                Refresh();
                // Called after Refresh with the selection still set, so the handler can read the
                // new values through the getters and GetSelectedSlider.
                RaiseChangedEvent(m_eiSelection);
            }
        }
        else if (bTRUE == m_bUseMidSlider &&
                m_eiSelection == SliderSelectionENUM.Mid)
        {
            //
            // Mid slider
            //
            int iX = e.X - m_iMouseX;
            int iOldX = m_rcMidSlider.X;

            //
            // Set new position (must be within start & end or move respective slider
            //
            int iMinLimit = m_iSliderMinPos - 4;
            int iMaxLimit = m_iSliderMaxPos - 4;
            int iMinX = m_rcMinSlider.X + 1;
            int iMaxX = m_rcMaxSlider.X - 1;

            // Keeps mid strictly between min and max and inside 0 to 255: with min 10 and max 200,
            // iX 250 gives 199 and iX 5 gives 11. Mid moves leave m_fMidPercent unchanged.
            if (iX > iMinLimit && iX > iMinX)
            {
                if (iX < iMaxLimit && iX < iMaxX)
                    m_rcMidSlider.X = iX;
                else if (iMaxX < iMaxLimit)
                    m_rcMidSlider.X = iMaxX;
                else
                    m_rcMidSlider.X = iMaxLimit;
            }
            else if (iMinX > iMinLimit)
            {
                m_rcMidSlider.X = iMinX;
            }
            else
            {
                m_rcMidSlider.X = iMinLimit;
            }

            //
            // Redraw and raise notification event
            //
            if (m_rcMidSlider.X != iOldX)
            {
                Refresh();
                RaiseChangedEvent(m_eiSelection);
            }
        }
        else if (m_eiSelection == SliderSelectionENUM.Max)
        {
            //
            // Max slider
            //
            int iX = e.X - m_iMouseX;
            int iOldX = m_rcMaxSlider.X;

            //
            // Set new position
            //
            int iMinLimit = m_iSliderMinPos - 4;
            int iMaxLimit = m_iSliderMaxPos - 4;
            int iX2 = m_rcMinSlider.X + 2;

            // Clamps max to 255 and to at least 2 px right of min; min 50 and iX 30 gives 52.
            if (iX >= iMaxLimit)
                m_rcMaxSlider.X = iMaxLimit;
            else if (iX > iMinLimit && iX > iX2)
                m_rcMaxSlider.X = iX;
            else if (iX2 > iMinLimit)
                m_rcMaxSlider.X = iX2;
            else
                m_rcMaxSlider.X = iMinLimit;

            //
            // Update mid slider percentage and refresh
            //
            if (m_rcMaxSlider.X != iOldX)
            {
                UpdateMidSliderPercent();

                //
                // Redraw and raise notification event
                //
                Refresh();
                RaiseChangedEvent(m_eiSelection);
            }
        }

        //
        // Store for next move...
        //
        m_iPrevMouseX = e.X;
        m_iPrevMouseY = e.Y;

        return;
    }

    //
    //  PUBLIC FUNCTION
    //	BOOL GetUseMidSlider();
    //
    [return: MarshalAs(UnmanagedType.U1)]
    public bool GetUseMidSlider()
    {
        return m_bUseMidSlider;
    }

    //
    //  PUBLIC FUNCTION
    //	void SetUseMidSlider(BOOL bUseMidSlider);
    //
    public void SetUseMidSlider(
            [MarshalAs(UnmanagedType.U1)] bool bUseMidSlider)
    {
        // Neither repaints nor repositions mid, which keeps its last X (128 at start).
        m_bUseMidSlider = bUseMidSlider;

        return;
    }

    //
    //  PUBLIC FUNCTION
    //	int GetMinSliderValue();
    //
    public int GetMinSliderValue()
    {
        // With m_iSliderMinPos at 4 the value is X itself: X 0 gives 0, X 255 gives 255.
        return (m_rcMinSlider.X + (4 - m_iSliderMinPos));
    }

    //
    //  PUBLIC FUNCTION
    //	void SetMinSliderValue(
    //			int iValue,
    //			BOOL bUpdate);
    //
    public void SetMinSliderValue(
            int iValue,
            [MarshalAs(UnmanagedType.U1)] bool bUpdate)
    {
        int n256 = 256;
        int iX = iValue;

        // Clamps to 0..255, so 300 gives 255 and -5 gives 0. Order against the other sliders is
        // not checked, the mid fraction is not reapplied, and no handler is called.
        if (iValue < 0)
        {
            iX = 0;
        }
        else
        {
            iX = (iValue < n256) ?
                iValue :
                (n256 - 1);
        }
        // Inverse of GetMinSliderValue, so a set followed by a get returns the clamped value.
        m_rcMinSlider.X = (m_iSliderMinPos + (iX - 4));

        if (true == bUpdate)
            Refresh();

        return;
    }

    //
    //  PUBLIC FUNCTION
    //	int GetMidSliderValue();
    //
    public int GetMidSliderValue()
    {
        // -1 reports that the mid slider is off.
        int iMidValue = (-1);

        if (false == m_bUseMidSlider)
        {
            return iMidValue;
        }

        iMidValue = (m_rcMidSlider.X + (4 - m_iSliderMinPos));

        return iMidValue;
    }

    //
    //  PUBLIC FUNCTION
    //	void SetMidSliderValue(
    //			int iValue,
    //			BOOL bUpdate);
    //
    public void SetMidSliderValue(
            int iValue,
            [MarshalAs(UnmanagedType.U1)] bool bUpdate)
    {
        int n256 = 256;
        int iX = iValue;

        if (iValue < 0)
        {
            iX = 0;
        }
        else
        {
            iX = (iValue < n256) ?
                iValue :
                (n256 - 1);
        }
        m_rcMidSlider.X = (m_iSliderMinPos + (iX - 4));

        if (true == bUpdate)
            Refresh();

        return;
    }

    public int GetMaxSliderValue()
    {
        return (m_rcMaxSlider.X + (4 - m_iSliderMinPos));
    }

    //
    //  PUBLIC FUNCTION
    //	void SetMaxSliderValue(
    //			int iValue,
    //			BOOL bUpdate);
    //
    public void SetMaxSliderValue(
            int iValue,
            [MarshalAs(UnmanagedType.U1)] bool bUpdate)
    {
        int n256 = 256;
        int iX = iValue;

        if (iValue < 0)
        {
            iX = 0;
        }
        else
        {
            iX = (iValue < n256) ?
                iValue :
                (n256 - 1);
        }

        m_rcMaxSlider.X = (m_iSliderMinPos + (iX - 4));

        if (true == bUpdate)
            Refresh();
        return;
    }

    //
    //  PUBLIC FUNCTION
    //	double GetMidSliderPercent();
    //
    public double GetMidSliderPercent()
    {
        double fPercent = -1.0;

        if (false == m_bUseMidSlider)
        {
            return fPercent;
        }

        int iMinValue;
        int iMidValue;
        int iMaxValue;

        iMinValue = GetMinSliderValue();
        iMidValue = GetMidSliderValue();
        iMaxValue = GetMaxSliderValue();

        // Returns -1 when mid lies outside min..max; otherwise 0 at min and 1 at max, e.g. min 20,
        // mid 70, max 220 gives 0.25.
        if (iMinValue <= iMidValue && iMidValue <= iMaxValue)
        {
            fPercent = (double)(iMidValue - iMinValue) /
                (double)(iMaxValue - iMinValue);
        }

        return fPercent;
    }

    //
    //  PUBLIC FUNCTION
    //	void SetMidSliderPercent(
    //			double dValue,
    //			BOOL bUpdate);
    //
    public void SetMidSliderPercent(
            double dValue,
            [MarshalAs(UnmanagedType.U1)] bool bUpdate)
    {
        if (false == m_bUseMidSlider)
        {
            return;
        }

        // Fractions outside 0..1, including the -1 that GetMidSliderPercent can return, leave mid
        // where it is.
        if (dValue < 0.0 || dValue > 1.0)
        {
            return;
        }

        int iMinValue;
        int iMaxValue;

        iMinValue = GetMinSliderValue();
        iMaxValue = GetMaxSliderValue();

        if (iMinValue <= iMaxValue)
        {
            int iMidValue;

            // The cast truncates: min 0, max 155 and 0.502 give (int)77.8 + 0 = 77.
            iMidValue = (int)((double)(iMaxValue - iMinValue) * dValue) +
                iMinValue;

            SetMidSliderValue(iMidValue, bUpdate);
        }
    }

    //
    //  PUBLIC FUNCTION
    //	void UpdateMidSliderPercent();
    //
    public void UpdateMidSliderPercent()
    {
        const bool bTRUE = true;

        if (true == m_bUseMidSlider)
        {
            // Passes false, so nothing repaints here; callers refresh afterwards.
            SetMidSliderPercent(m_fMidPercent, !bTRUE);
        }

        return;
    }

    //
    //  PUBLIC FUNCTION
    //	SliderSelectionENUM GetSelectedSlider();
    //
    public SliderSelectionENUM GetSelectedSlider()
    {
        return m_eiSelection;
    }

    //
    //  PUBLIC FUNCTION
    //	int GetSliderMinRange();
    //
    public static int GetSliderMinRange()
    {
        // Matches the 2 px gap OnMouseMove keeps between the min and max sliders.
        return 2;
    }

    //
    //  PUBLIC FUNCTION
    //	void SetSliderChangedHander(
    //	        HistogramSliderChangedHandler	handler);
    //
    public void SetSliderChangedHander(
            HistogramSliderChangedHandler handler)
    {
        // Replaces any earlier handler; null turns notification off.
        m_sliderChanged = handler;
    }

    /// <summary>
    /// Loads the three bitmaps from the resources tied to the HistogramDlg type and makes their
    /// magenta pixels transparent. It sizes the control to the max slider width + 256 by the
    /// tallest image + 2, sets the axis ends to 4 and 259, and places the sliders at X 0, 128 and
    /// 255. Painting and mouse handling read these bitmaps and rectangles.
    /// </summary>
    private void InitializeComponent()
    {
        System.Resources.ResourceManager resources =
            new System.Resources.ResourceManager(
                    typeof(HistogramDlg));

        m_picMinSlider = (System.Drawing.Bitmap)resources.GetObject(
                "PicMinSlider.Image");

        m_picMidSlider = (System.Drawing.Bitmap)resources.GetObject(
                "PicMidSlider.Image");

        m_picMaxSlider = (System.Drawing.Bitmap)resources.GetObject(
                "PicMaxSlider.Image");

        m_picMinSlider.MakeTransparent(
                Color.Magenta);

        m_picMidSlider.MakeTransparent(
                Color.Magenta);

        m_picMaxSlider.MakeTransparent(
                Color.Magenta);

        m_rcMinSlider.X = 0;
        m_rcMinSlider.Y = 2;        // row 2
        m_rcMinSlider.Width = m_picMinSlider.Width;
        m_rcMinSlider.Height = m_picMinSlider.Height;

        m_rcMidSlider.X = 0;
        m_rcMidSlider.Y = 2;
        m_rcMidSlider.Width = m_picMidSlider.Width;
        m_rcMidSlider.Height = m_picMidSlider.Height;

        m_rcMaxSlider.X = 0;
        m_rcMaxSlider.Y = 2;
        m_rcMaxSlider.Width = m_picMaxSlider.Width;
        m_rcMaxSlider.Height = m_picMaxSlider.Height;

        //
        // Sets the size of the control
        //
        int iSliderHeight = m_rcMinSlider.Height;

        if (m_rcMidSlider.Height > iSliderHeight)
            iSliderHeight = m_rcMidSlider.Height;

        if (m_rcMaxSlider.Height > iSliderHeight)
            iSliderHeight = m_rcMaxSlider.Height;

        this.SuspendLayout();

        this.Size = new System.Drawing.Size(
                (m_rcMaxSlider.Width + m_iSliderSize),
                (iSliderHeight + 2));

        //
        // Set min/max limits, -3 pad
        //
        m_iSliderMinPos = 4;
        m_iSliderMaxPos = (m_iSliderSize + 3);

        SetStyle(ControlStyles.ResizeRedraw, true);
        SetStyle(ControlStyles.UserPaint, true);
        SetStyle(ControlStyles.AllPaintingInWmPaint, true);
        SetStyle(ControlStyles.DoubleBuffer, true);

        //
        // Sets images rect positions
        //
        m_rcMinSlider.X = m_iSliderMinPos - 4;
        m_rcMidSlider.X = (m_iSliderSize / 2) - 4 + m_iSliderMinPos;
        m_rcMaxSlider.X = m_iSliderMaxPos - 4;

        this.ResumeLayout(false);
    }

    //
    // SliderChanged event notification
    //
    private void RaiseChangedEvent(
            SliderSelectionENUM eiSlider)
    {
        // With no handler registered the change goes unreported.
        if (m_sliderChanged != null)
        {
            m_sliderChanged(eiSlider);
            return;
        }

        return;
    }

    //
    // Windows Forms designer-supporting destructor
    //
    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    protected override void Dispose(
            [MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        // References are dropped only on explicit disposal; the finally runs base.Dispose even if
        // DestroyObject throws.
        if (true == disposing)
        {
            try
            {
                DestroyObject();
            }
            finally
            {
                base.Dispose(true);
            }
        }
        else
        {
            base.Dispose(false);
        }

        return;
    }
}
}
