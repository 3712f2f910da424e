/*
 * Maps the histogram's three edit boxes (min, mid, max) to and from slider positions, and applies
 * a typed value when its box loses the focus. Every conversion goes through the data type range
 * given by m_eiDataType. The Leave handlers apply the value, push it to the linked controls,
 * re-place the mid slider when min or max moved, and then raise the change event. m_bIgnoreChange
 * tells writes made by the code apart from typing, so only typing sets m_bDirty.
 */
using System;

namespace Kepler
{
	public partial class HistogramControl
	{
		// Slider positions 0..255 span the data type's range of sample values.
		private int ConvertSliderValueToEditValue(int iSliderValue)
		{
			int iMin = GetDataTypeMin(m_eiDataType);
			int iMax = GetDataTypeMax(m_eiDataType);
			// For a range of 0..1000, slider 128 gives 0 + round(128 * 1000 / 255) = round(501.96)
			// = 502.
			return iMin + (int)Math.Round((double)iSliderValue * (iMax - iMin) / 255.0);
		}

		private int ConvertEditValueToSliderValue(int iEditValue)
		{
			int iMin = GetDataTypeMin(m_eiDataType);
			int iMax = GetDataTypeMax(m_eiDataType);
			// An empty range would divide by zero, so it maps to slider 0; other values are not
			// clamped to 0..255 here.
			if (iMax == iMin)
				return 0;
			return (int)Math.Round((double)(iEditValue - iMin) * 255.0 / (iMax - iMin));
		}

		// The boxes hold the values; a box that holds no number reads as its slider.
		public int GetMinValue()
		{
			int iValue;
			if (int.TryParse(EditMinValue.Text, out iValue))
				return iValue;
			return ConvertSliderValueToEditValue(m_slider.GetMinSliderValue());
		}

		public double GetMidValue()
		{
			double dValue;
			if (double.TryParse(EditMidValue.Text, out dValue))
				return dValue;
			// In gamma mode an empty or unreadable mid box reads as 1.0 rather than as the
			// slider's position.
			if (m_bDisplayGamma == true)
				return 1.0;
			return ConvertSliderValueToEditValue(m_slider.GetMidSliderValue());
		}

		public int GetMaxValue()
		{
			int iValue;
			if (int.TryParse(EditMaxValue.Text, out iValue))
				return iValue;
			return ConvertSliderValueToEditValue(m_slider.GetMaxSliderValue());
		}

		// Keeps the mid slider's share of the min-max span after min or max moved.
		private void UpdateMidPercent()
		{
			m_slider.UpdateMidSliderPercent();
			if (m_bDisplayGamma == false)
			{
				// The flag is raised only around this write, so the TextChanged handler does not
				// mark the control dirty.
				m_bIgnoreChange = true;
				EditMidValue.Text = Convert.ToString(ConvertSliderValueToEditValue(m_slider.GetMidSliderValue()));
				m_bIgnoreChange = false;
			}
			ResetSaveValues();
		}

		private void EditMinValue_TextChanged(object sender, EventArgs e)
		{
			if (m_bIgnoreChange == false)
				m_bDirty = true;
		}

		private void EditMidValue_TextChanged(object sender, EventArgs e)
		{
			if (m_bIgnoreChange == false)
				m_bDirty = true;
		}

		private void EditMaxValue_TextChanged(object sender, EventArgs e)
		{
			if (m_bIgnoreChange == false)
				m_bDirty = true;
		}

		// A typed value is applied (clamped) when the box loses the focus; linked controls move
		// by the same amount.
		private void EditMinValue_Leave(object sender, EventArgs e)
		{
			int iValue;
			// Nothing is applied before a histogram is set, or while the box holds no whole
			// number.
			if (m_bHistogramSet == false || !int.TryParse(EditMinValue.Text, out iValue))
				return;
			ResetSaveValues();
			ModifyMinValue(iValue);
			// The box is read again after ModifyMinValue, rather than passing the typed number on.
			UpdateLinkedMinValue(GetMinValue());
			UpdateMidPercent();
			RaiseHistogramChangedEvent(SliderSelectionENUM.Min);
		}

		private void EditMidValue_Leave(object sender, EventArgs e)
		{
			double dValue;
			if (m_bHistogramSet == false || !double.TryParse(EditMidValue.Text, out dValue))
				return;
			ResetSaveValues();
			// Moving the mid value leaves min and max alone, so UpdateMidPercent is not needed
			// here.
			ModifyMidValue(dValue);
			UpdateLinkedMidValue(GetMidValue());
			RaiseHistogramChangedEvent(SliderSelectionENUM.Mid);
		}

		private void EditMaxValue_Leave(object sender, EventArgs e)
		{
			int iValue;
			if (m_bHistogramSet == false || !int.TryParse(EditMaxValue.Text, out iValue))
				return;
			ResetSaveValues();
			ModifyMaxValue(iValue);
			UpdateLinkedMaxValue(GetMaxValue());
			UpdateMidPercent();
			RaiseHistogramChangedEvent(SliderSelectionENUM.Max);
		}
	}
}
