using System;

namespace Kepler
{
    unsafe public partial class BrightnessControl
    {
        /// <summary>
        /// Gets the current slider value.
        /// </summary>
        /// <returns>The slider value, or 0 when the slider is gone.</returns>
        public int GetValue()
        {
            BrightnessSliderControl slider = m_slider;
            return (slider != null) ? slider.GetSliderValue() : 0;
        }

        private void EditValue_TextChanged(object sender, EventArgs e)
        {
            if (m_bIgnoreChange == false)
            {
                m_bDirty = true;
            }
        }

        /// <summary>
        /// A typed value moves the slider (clamped to its limits) and is reported as a change from
        /// the value before it; text that is not a number is replaced by the slider's value.
        /// </summary>
        private void EditValue_Leave(object sender, EventArgs e)
        {
            BrightnessSliderControl slider = m_slider;
            if (slider == null)
            {
                return;
            }

            int iValue;
            bool bNumber = int.TryParse(EditValue.Text, out iValue);
            if (bNumber)
            {
                iValue = Math.Min(Math.Max(iValue, slider.GetMinimumValue()), slider.GetMaximumValue());
            }
            else
            {
                iValue = slider.GetSliderValue();
            }

            m_bIgnoreChange = true;
            slider.SetSliderValue(iValue, true);
            EditValue.Text = Convert.ToString(iValue);
            m_bIgnoreChange = false;

            if (bNumber && iValue != m_iPreviousValue)
            {
                m_bDirty = true;
                RaiseBrightnessChangedEvent();
            }
        }
    }
}
