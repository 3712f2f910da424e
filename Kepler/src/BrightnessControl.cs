using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace Kepler
{
    /// <summary>
    /// Defines a Windows Forms user control that manipulates the brightness/contrast in an image.
    /// </summary>
    /// <see cref="UserControl"/>
    unsafe public partial class BrightnessControl : UserControl
    {
        private TextBox EditValue;      // Object that displays the slider value
        private BrightnessSliderControl m_slider;  // brightness control slider

        private bool m_bIgnoreChange;   // Flag that is set to true when the slider is changing
        private bool m_bDirty;          // Flag that is set to true when the slider has changed
        private bool m_bShowBorder;     // Flag to specify whether or not to draw an outlined border around control
        private bool m_bLiveUpdate;     // Flag that controls whether or not the value is updated when dragging

        private LTIDataType m_eiDataType;     // Data type used by brightness control

        private double m_dBrightnessMax;         // Maximum brightness based on data type
        private double m_dBrightnessMin;         // Minimum brightness based on data type
        private double m_dContrastExponentMax;   // Maximum contrast exponent based on data type
        private double m_dContrastExponentMin;   // Minimum contrast exponent based on data type
        private int m_iPreviousValue;         // Value used to store slider value before change

        private BrightnessSliderChangedHandler m_sliderChanged;   // Slider changed handler
        private BrightnessChangedHandler m_changeHandler;         // Callback used to notify someone that a change has been made

        /// <summary>
        /// The contrast and brightness values are used by the <see cref="Kepler.BrightnessControl"/>
        /// to map the pixel values from an image
        /// into values between 0 and 255 using the following equation where the <B>Brightness</B> is
        /// the user specified overall brightness and <B>Contrast</B> is the user-specified contrast.
        /// <code>
        /// Gray(i,j) = Contrast(Pixel(i,j) - Brightness) + Brightness
        /// </code>
        /// </summary>
        /// <param name="eiDataType">
        /// The image data type, which is used to calculate brightness limits.
        /// Choose either:
        /// <list type="bullet">
        /// <item><term><see cref="LTIDataType"/>.LTI_DATATYPE_UINT8</term></item>
        /// <item><term><see cref="LTIDataType"/>.LTI_DATATYPE_SINT8</term></item>
        /// <item><term><see cref="LTIDataType"/>.LTI_DATATYPE_UINT16</term></item>
        /// <item><term><see cref="LTIDataType"/>.LTI_DATATYPE_SINT16</term></item>
        /// <item><term><see cref="LTIDataType"/>.LTI_DATATYPE_UINT32</term></item>
        /// <item><term><see cref="LTIDataType"/>.LTI_DATATYPE_SINT32</term></item>
        /// <item><term><see cref="LTIDataType"/>.LTI_DATATYPE_FLOAT32</term></item>
        /// <item><term><see cref="LTIDataType"/>.LTI_DATATYPE_FLOAT64</term></item>
        /// </list>
        /// For more information about the data type, see <seealso cref="LTIDataType"/>.
        /// </param>
        public BrightnessControl(LTIDataType eiDataType)
        {
            // Stays false until every setup step has finished, so a throw anywhere in the try
            // block lets the finally clause dispose the partly built control.
            bool initialized = false;

            try
            {
                // This must run before InitializeLimits, because it creates m_slider and
                // EditValue, and the conversion methods read slider limits from them.
                InitializeComponent();

                m_bShowBorder = false;
                m_bIgnoreChange = false;
                m_bDirty = false;
                m_bLiveUpdate = true;

                m_eiDataType = eiDataType;

                InitializeLimits();
                m_iPreviousValue = 0;
                m_changeHandler = null;

                initialized = true;
            }
            finally
            {
                if (!initialized)
                {
                    // Runs only when construction threw. The exception still propagates after the
                    // partly created child controls have been disposed.
                    base.Dispose(true);
                }
            }
        }

        /// <summary>
        /// Cleans up resources.
        /// </summary>
        private void ReleaseResources()
        {
            // Reads the field into a local first, then clears the field after disposal so later
            // calls see null rather than a disposed slider.
            BrightnessSliderControl slider = m_slider;
            if (slider != null)
            {
                slider.Dispose();
                m_slider = null;
            }

            if (m_sliderChanged != null)
            {
                m_sliderChanged = null;
            }

            m_changeHandler = null;
        }

        /// <summary>
        /// Overrides the base class version to draw a border around the control.
        /// </summary>
        /// <param name="e"></param>
        /// <see cref="Control.OnPaint(PaintEventArgs)"/>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (m_bShowBorder == true)
            {
                // Width and height are one less than the client size because DrawRectangle draws
                // the right and bottom edges one pixel outside the given size.
                e.Graphics.DrawRectangle(System.Drawing.SystemPens.ControlDark,
                    0, 0,       // x and y of upper-left corner
                    this.Size.Width - 1, this.Size.Height - 1);  // width and height of the rectangle
            }
        }
        /// <summary>
        /// Overrides the base class version to handle mouse down messages.
        /// </summary>
        /// <param name="e"></param>
        /// <see cref="Control.OnMouseDown(MouseEventArgs)"/>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
        }

        /// <summary>
        /// Overrides the base class version to handle mouse up messages.
        /// </summary>
        /// <param name="e"></param>
        /// <see cref="Control.OnMouseUp(MouseEventArgs)"/>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
        }
        /// <summary>
        /// Overrides base class version to handle mouse messages.
        /// </summary>
        /// <param name="e"></param>
        /// <see cref="Control.OnMouseMove(MouseEventArgs)"/>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
        }

        /// <summary>
        /// Overrides base class version to handle enabled state changes.
        /// </summary>
        /// <param name="e"></param>
        /// <see cref="Control.OnEnabledChanged(EventArgs)"/>
        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
        }

        /// <summary>
        /// Checks to see if the control has been modified.
        /// </summary>
        /// <returns>
        /// <see langword="true"/> when the control has been modified; <see langword="false"/> otherwise.
        /// </returns>
        public bool IsDirty()
        {
            return m_bDirty;
        }

        /// <summary>
        /// Sets whether or not to show the outlined borders around the control.
        /// </summary>
        /// <param name="bShow">Set to <see langword="true"/> to show the border; <see langword="false"/> otherwise.</param>
        /// <param name="bRefresh">Set to <see langword="true"/> to redraw the control immediately after setting; <see langword="false"/> otherwise.</param>
        public void ShowControlBorder(bool bShow, bool bRefresh)
        {
            m_bShowBorder = bShow;
            if (bRefresh == true)
            {
                this.Refresh();
            }
            return;
        }

        /// <summary>
        /// Changes the function that is called on any brightness change, including step operations.
        /// </summary>
        /// <param name="func"><see cref="Kepler.BrightnessChangedHandler"/></param>
        /// <see cref="Kepler.BrightnessChangedHandler"/>
        public void SetBrightnessChangedHandler(BrightnessChangedHandler func)
        {
            m_changeHandler = func;
        }

        /// <summary>
        /// Sets the brightness control to the specified value.
        /// The value is clamped to the limits set by the minimum and maximum value.
        /// </summary>
        /// <param name="iValue">Value between the slider's minimum and maximum.</param>
        /// <returns><see cref="Kepler.StatusENUM"/></returns>
        public StatusENUM SetValue(int iValue)
        {
            BrightnessSliderControl slider = m_slider;
            if (slider == null)
            {
                return StatusENUM.GX_ERROR;
            }

            int max = slider.GetMaximumValue();
            int min = slider.GetMinimumValue();

            if (iValue < min)
            {
                iValue = min;
            }
            else if (iValue > max)
            {
                iValue = max;
            }
            // While this flag is true, the text box and slider are being written by the control
            // itself. This keeps the programmatic update apart from a user edit.
            m_bIgnoreChange = true;
            
            m_slider.SetSliderValue(iValue, true);
            // Recording the new value as the baseline means a programmatic set is never reported
            // as movement. The next delta counts only from here.
            m_iPreviousValue = iValue;
            EditValue.Text = Convert.ToString(iValue);
            EditValue.Refresh();

            m_bIgnoreChange = false;
            return StatusENUM.GX_OK;
        }

        public StatusENUM ConvertBrightnessToControlValue(double dBrightness, double dContrast, int* iValue)
        {
            // Zero or negative contrast cannot be inverted, because the else branch divides by it.
            // The output pointer is left untouched in that case.
            if (dContrast <= 0.0)
            {
                return StatusENUM.GX_ERROR;
            }

            // This inverts GetBrightnessFromControlValue. For 8-bit data dc is 128, so contrast 2
            // and brightness 0 give dx = (0 - 128) / 2 + 128 = 64, a relative value of 0.5, and
            // half of the slider maximum.
            double dc = m_dBrightnessMax;
            double dx;
            if (dContrast < 1.0)
            {
                // Below contrast 1 the brightness is shifted linearly. For example, contrast 0.5
                // and brightness 128 give dx = 128 - 128 + 64 = 64.
                dx = dBrightness - dc + (dc * dContrast);
            }
            else
            {
                dx = (dBrightness - dc) / dContrast + dc;
            }

            // The result is not clamped here, and the int cast truncates toward zero, so a round
            // trip through GetBrightnessFromControlValue can land one step lower.
            double dRelativeValue = dx / dc;
            *iValue = (int)(m_slider.GetMaximumValue() * dRelativeValue);

            return StatusENUM.GX_OK;
        }

        public StatusENUM ConvertContrastToControlValue(double dContrast, int* iValue)
        {
            // With the 8-bit limits the contrast range is 10^-1.806 to 10^1.806, which is 1/64 to
            // 64. Values outside it are pinned before taking the logarithm.
            double dMinContrast = Math.Pow(10.0, m_dContrastExponentMin);
            double dMaxContrast = Math.Pow(10.0, m_dContrastExponentMax);

            if (dContrast < dMinContrast)
            {
                dContrast = dMinContrast;
            }
            else if (dContrast > dMaxContrast)
            {
                dContrast = dMaxContrast;
            }

            // Log scale: contrast 64 maps to the slider maximum, contrast 1 maps to 0, and
            // contrast 8 maps to half the maximum.
            double dRelativeValue = Math.Log10(dContrast) / m_dContrastExponentMax;
            *iValue = (int)(m_slider.GetMaximumValue() * dRelativeValue);

            return StatusENUM.GX_OK;
        }

        /// <summary>
        /// Gets the brightness at the current location of the slider with the specified contrast.
        /// </summary>
        /// <param name="dContrast">The contrast.</param>
        /// <param name="iOffset">Add additional offset when calculating the brightness.</param>
        /// <returns>
        /// The brightness.</returns>
        public double GetBrightness(double dContrast, int iOffset)
        {
            int iValue = GetValue();
            // The offset is added before clamping, so an offset that runs past either end gives
            // the brightness at that end.
            iValue += iOffset;

            return GetBrightnessFromControlValue(dContrast, iValue);
        }

        /// <summary>
        /// Gets the brightness at the current location of the slider with the specified contrast.
        /// </summary>
        /// <param name="dContrast">The contrast.</param>
        /// <returns>The brightness.</returns>
        public double GetBrightness(double dContrast)
        {
            return GetBrightness(dContrast, 0);
        }

        /// <summary>
        /// Gets the brightness at the specified location with the specified contrast.
        /// </summary>
        /// <param name="dContrast"></param>
        /// <param name="iValue"></param>
        /// <returns></returns>
        public double GetBrightnessFromControlValue(double dContrast, int iValue)
        {
            double dBrightness;

            int max = m_slider.GetMaximumValue();
            int min = m_slider.GetMinimumValue();

            double dValue = iValue;
            if (dValue > max)
            {
                dValue = max;
            }
            else if (dValue < min)
            {
                dValue = min;
            }

            double dBrightnessMax = m_dBrightnessMax;
            // The slider value is scaled to a fraction of the maximum and then to brightness
            // units. For 8-bit data, half the maximum gives 64.
            double dRelativeValue = dValue / (double)max;
            double dBrightnessValue = dRelativeValue * dBrightnessMax;
            double dc = dBrightnessMax;

            if (dContrast < 1.0)
            {
                // Contrast below 1 lifts brightness by the lost range. For example, contrast 0.5
                // with a relative value of 0.5 gives 0.5 * 128 + 64 = 128.
                dBrightness = (1.0 - dContrast) * dc + dBrightnessValue;
            }
            else
            {
                // For contrast of 1 or more, dc stays fixed. For example, contrast 2 with a
                // relative value of 0.5 gives (64 - 128) * 2 + 128 = 0.
                dBrightness = (dBrightnessValue - dc) * dContrast + dc;
            }

            return dBrightness;
        }

        /// <summary>
        /// Gets the contrast at the current location of the slider.
        /// </summary>
        /// <param name="iOffset"></param>
        /// <returns></returns>
        public double GetContrast(int iOffset)
        {
            int iValue = GetValue();
            iValue += iOffset;

            // adjust the slider control value
            return GetContrastFromControlValue(iValue);
        }

        /// <summary>
        /// Gets the contrast at the current location of the slider.
        /// </summary>
        /// <returns></returns>
        public double GetContrast()
        {
            return GetContrast(0);
        }

        /// <summary>
        /// Gets the contrast from the specified slider control value.
        /// </summary>
        /// <param name="iValue"></param>
        /// <returns></returns>
        public double GetContrastFromControlValue(int iValue)
        {
            int max = m_slider.GetMaximumValue();
            int min = m_slider.GetMinimumValue();

            int value = iValue;
            if (iValue > max)
            {
                value = max;
            }
            else if (iValue < min)
            {
                value = min;
            }

            // Maps the slider linearly onto the exponent. The maximum gives 10^log10(64) = 64,
            // zero gives 1, and half the maximum gives about 8.
            return Math.Pow(10.0, (m_dContrastExponentMax * (double)value) / (double)max);
        }

        /// <summary>
        /// Flag that controls whether or not the display is updated and the image is reprocessed when
        /// dragging the mouse.
        /// </summary>
        /// <param name="bEnable"></param>
        public void SetLiveUpdate(bool bEnable)
        {
            m_bLiveUpdate = bEnable;
        }

        /// <summary>
        /// Gets the flag that controls whether or not the display is updated and the image is reprocessed when
        /// dragging the mouse.
        /// </summary>
        /// <returns></returns>
        public bool GetLiveUpdate()
        {
            return m_bLiveUpdate;
        }


        /// <summary>
        /// Restrict user input to valid integer characters only
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBoxKeyPress(object sender, KeyPressEventArgs e)
        {
            Module1.BlockLetterKeys(sender, e);
        }

        /// <summary>
        /// Called when the "mouse up" event occurs, indicating the slider passed has finished scrolling.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BrightnessSlider_MouseUp(object sender, MouseEventArgs e)
        {
            // Focus to the value box and selects the content
            // to give the user something to play with
            EditValue.Focus();
            EditValue.SelectAll();
            // With live update off, dragging reports nothing, so the whole accumulated delta is
            // sent once here on release.
            if (m_bLiveUpdate == false) // Call back when mouse button is released
            {
                RaiseBrightnessChangedEvent();
            }
        }

        /// <summary>
        /// Performs component initialization.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();

            m_slider = new BrightnessSliderControl();
            m_slider.Location = new Point(1, 1);
            m_slider.TabIndex = 2;
            m_slider.SetSliderChangedHander(
                m_sliderChanged = new BrightnessSliderChangedHandler(OnSliderChanged));

            m_slider.MouseUp +=
                    new MouseEventHandler(this.BrightnessSlider_MouseUp);

            Controls.Add(m_slider);

            EditValue = new TextBox();
            EditValue.Location = new Point(m_slider.Right + 5, 1);
            EditValue.Size = new Size(40, 20);
            EditValue.TabIndex = 1;
            EditValue.Text = "";
            EditValue.TextChanged +=
                new EventHandler(this.EditValue_TextChanged);
            EditValue.Leave +=
                new EventHandler(this.EditValue_Leave);
            EditValue.KeyPress +=
                new KeyPressEventHandler(TextBoxKeyPress);

            Controls.Add(EditValue);


            // Set the initial value
            SetValue(0);

            // adjust the size of the control to match the generated layout
            this.Size = new Size(EditValue.Right + 1, m_slider.Bottom + 1);

            this.ResumeLayout(false);
        }

        /// <summary>
        /// Initializes the brightness and contrast limits based on the data type.
        /// </summary>
        private void InitializeLimits()
        {
            double contrastExponentMax;

            switch (m_eiDataType)
            {
                case LTIDataType.LTI_DATATYPE_UINT8:
                case LTIDataType.LTI_DATATYPE_SINT8:
                    // Signed and unsigned 8-bit types share the same limits. Brightness spans -128
                    // to 128, and contrast spans 1/64 to 64.
                    m_dBrightnessMax = 128.0;
                    contrastExponentMax = Math.Log10(64.0);
                    m_dContrastExponentMax = contrastExponentMax;
                    break;

                case LTIDataType.LTI_DATATYPE_UINT16:
                case LTIDataType.LTI_DATATYPE_SINT16:
                    // 16-bit data widens only the brightness range to +/-32768. The contrast range
                    // stays 1/64 to 64.
                    m_dBrightnessMax = 32768.0;
                    contrastExponentMax = Math.Log10(64.0);
                    m_dContrastExponentMax = contrastExponentMax;
                    break;

                case LTIDataType.LTI_DATATYPE_UINT32:
                case LTIDataType.LTI_DATATYPE_SINT32:
                case LTIDataType.LTI_DATATYPE_FLOAT32:
                case LTIDataType.LTI_DATATYPE_FLOAT64:
                // Wider integer and floating types fall back to the 8-bit limits, as does any
                // unlisted value.
                default:
                    m_dBrightnessMax = 128.0;
                    contrastExponentMax = Math.Log10(64.0);
                    m_dContrastExponentMax = contrastExponentMax;
                    break;
            }

            // Brightness and the contrast exponent are symmetric about zero, so each minimum is
            // the negated maximum.
            m_dBrightnessMin = -m_dBrightnessMax;

            m_dContrastExponentMin = -contrastExponentMax;
        }

        /// <summary>
        /// Called when the slider changed.
        /// </summary>
        private void OnSliderChanged()
        {
            // Set for the duration of the update so that the text written below is treated as
            // coming from the slider.
            m_bIgnoreChange = true;

            int iValue = m_slider.GetSliderValue();
            EditValue.Text = Convert.ToString(iValue);
            EditValue.Refresh();

            // don't call a brightness changed while dragging unless live update is on
            BrightnessSliderControl slider = m_slider;
            if (slider != null)
            {
                // Outside a drag, every slider change is reported. During a drag, it is reported
                // only when live update is enabled.
                if ( (slider.AreWeDragging() == false)
                  || (m_bLiveUpdate == true) )
                {
                    RaiseBrightnessChangedEvent();
                }
            }
            m_bIgnoreChange = false;
        }


        /// <summary>
        /// Called when a brightness changed event occurs.
        /// </summary>
        private void RaiseBrightnessChangedEvent()
        {
            if (m_changeHandler != null)
            {
                // The delta must be read before the baseline is reset. The other order would
                // always report zero.
                int iDelta = GetDeltaValue();
                ResetPreviousValue();
                // The handler is called after the baseline moves, so a handler that reads or sets
                // the value starts from a consistent state.
                m_changeHandler.Invoke(iDelta);         // Notify callback a change has been made
            }
        }


        /// <summary>
        /// Gets the value of the brightness control before the last change.
        /// </summary>
        /// <returns>The previous slider value.</returns>
        private int GetPreviousValue()
        {
            return m_iPreviousValue;
        }

        /// <summary>
        /// Gets the change in the slider value since the value was last reset.
        /// </summary>
        /// <returns>The difference between the current and the previous slider value.</returns>
        private int GetDeltaValue()
        {
            return GetValue() - m_iPreviousValue;
        }

        /// <summary>
        /// Resets the recorded value to the current value. This should be
        /// called after handling any change in the slider.
        /// </summary>
        private void ResetPreviousValue()
        {
            m_iPreviousValue = GetValue();
        }

        /// <summary>
        /// Cleans up the allocated resources.
        /// </summary>
        protected override void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            // A true argument means an explicit Dispose call, so child controls are released. The
            // finally clause makes sure the base class is disposed even if that release throws.
            if (disposing)
            {
                try
                {
                    ReleaseResources();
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
        }
    }
}
