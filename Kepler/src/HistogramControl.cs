/*
 * A WinForms control that shows a histogram graph above a three-thumb slider (min, mid, max) whose
 * positions run from 0 to 255, with a text box for each thumb kept in step with it. Values come in
 * three ways: from code through the Set* and Modify* methods, from slider drags routed to
 * OnSliderChanged, and from the text boxes. Each path raises m_bIgnoreChange while it writes the
 * text boxes. Linked peer controls take a snapshot on mouse-down, and each drag then moves every
 * peer by the same delta. The changed callback fires on every move when live update is on, or once
 * on mouse-up when it is off.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing;

namespace Kepler
{
	public partial class HistogramControl : System.Windows.Forms.UserControl
	{
		#region Private Data Members
	
		private System.Windows.Forms.Label LabelMinValue;
		private System.Windows.Forms.TextBox EditMinValue;
		private System.Windows.Forms.Label LabelMidValue;
		private System.Windows.Forms.TextBox EditMidValue;
		private System.Windows.Forms.Label LabelMaxValue;
		private System.Windows.Forms.TextBox EditMaxValue;
		
		private HistogramGraphPanel m_graph;
		private HistogramSliderControl m_slider;
		
		/// <summary>
		/// Raised while this control writes the text boxes itself; every writer lowers it again
		/// before returning.
		/// </summary>
		private bool m_bIgnoreChange;
		/// <summary>
		/// Only the Modify* methods set this; Set* calls and slider drags leave it unchanged.
		/// </summary>
		private bool m_bDirty;
		private bool m_bShowBorder;
		/// <summary>
		/// Tracks whether the last SetGraphingHistogram call received a non-null histogram.
		/// </summary>
		private bool m_bHistogramSet;
		private bool m_bIsLinked;
		private bool m_bUseMidSlider;
		private bool m_bDisplayGamma;
		/// <summary>
		/// Gamma values are shown with two decimals, so 1.0 appears as "1.00".
		/// </summary>
		private static string stGAMMAFORMAT = "{0:F2}";
		
		/// <summary>
		/// Snapshot of min, mid and max in edit units, taken on slider mouse-down or by
		/// ResetSaveValues. It is the base for linked deltas and for GetSaveMidPercent.
		/// </summary>
		private int m_iSaveMin;
		private double m_fSaveMid;
		private int m_iSaveMax;
		/// <summary>
		/// Init sets this to true; when true OnSliderChanged raises the callback on each move,
		/// otherwise the mouse-up handler raises it once.
		/// </summary>
		private bool m_bLiveUpdate;
		
		/// <summary>
		/// Init replaces any value at or below INVALID, or above SINT16, with UINT8.
		/// </summary>
		private LTIDataType m_eiDataType;

		/// <summary>
		/// Peers that follow this control's drags while m_bIsLinked is true. Cleanup only clears
		/// the list and does not dispose the peers.
		/// </summary>
		private System.Collections.ArrayList m_arrLinkedControls;
		/// <summary>
		/// Keeps a reference to the delegate handed to the slider for as long as the control lives.
		/// </summary>
		private HistogramSliderChangedHandler m_sliderChanged;
		private HistogramChangedHandler m_changeHandler = null;

		#endregion

        /// <summary>
        /// The flags must be assigned before Init, because InitializeComponent reads
        /// m_bDisplayGamma and m_bUseMidSlider to lay out the mid label and text box.
        /// </summary>
        public HistogramControl(LTIDataType dataType, bool bUseMidSlider, bool bDisplayGamma)
        {
			m_bUseMidSlider = bUseMidSlider;
			m_bDisplayGamma = bDisplayGamma;
            m_eiDataType = dataType;
			Init();
		}

        /// <summary>
        /// Same as the three-argument constructor with the mid slider hidden and gamma display off.
        /// </summary>
        public HistogramControl(LTIDataType dataType)
        {
			m_bUseMidSlider = false;
			m_bDisplayGamma = false;
            m_eiDataType = dataType;
			Init();
		}

		#region Disposal

        /// <summary>
        /// Cleanup runs only on explicit disposal. The finally block still disposes the base if
        /// cleanup throws, and the return keeps base.Dispose from running a second time.
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    thisCleanup();
                }
                finally
                {
                    base.Dispose(true);
                } // End Try

                return;
            } // End If

            base.Dispose(false);
        } // End Sub
		
		/// <summary>
		/// Disposes the graph and slider and drops both delegates. Nulling the fields turns later
		/// calls that check m_graph or m_slider into no-ops or InvalidParams returns.
		/// </summary>
		private void thisCleanup()
		{
			if (m_arrLinkedControls != null)
			{
				m_arrLinkedControls.Clear();
				if (m_arrLinkedControls is IDisposable)
					((IDisposable)m_arrLinkedControls).Dispose();
				m_arrLinkedControls = null;
			}

			if (m_graph != null)
			{
				m_graph.Dispose();
				m_graph = null;
			}

			if (m_slider != null)
			{
				m_slider.Dispose();
				m_slider = null;
			}

			m_sliderChanged = null;
			m_changeHandler = null;
		}

		#endregion

		//	Overrides
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			// The border is inset by one pixel so it stays inside the client area; at the default
			// 268x107 it spans x 0..267 and y 0..106.
			if (m_bShowBorder == true)
			{
				e.Graphics.DrawRectangle(SystemPens.ControlDark, 0, 0, 
											(int)(Size.Width-1), 
											(int)(Size.Height-1));
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
		}

		// Item 243
		public bool IsDirty()
		{
			return m_bDirty;
		}

		// Item 244
		public void ShowControlBorder(bool bShow, bool bRefresh)
		{
			m_bShowBorder = bShow;
			if (bRefresh == true)
				Refresh();
		}

		// Item 245
		public void SetHistogramChangedHandler(HistogramChangedHandler func)
		{
			m_changeHandler = func;		
		}

		// Item 246
		public void SetGraphBackgroundColor(Color color)
		{
			// Does nothing once the graph has been disposed; the same holds for the other graph
			// color setters.
			if (m_graph != null) m_graph.SetBackgroundColor(color, false);
		}

		// Item 247
		public void SetGraphBorderColor(Color color)
		{
			if (m_graph != null) m_graph.SetBorderColor(color, false);
		}

		// Item 248
		public void SetGraphColor(Color color)
		{
			if (m_graph != null) m_graph.SetGraphColor(color, false);
		}

		// Item 249
		public void RefreshGraphColors()
		{
			if (m_graph != null) m_graph.RefreshColors();
		}

		// Item 250
		public unsafe void SetGraphingHistogram(GraphingHistogram* pHist)
		{	
			// Keeps the resets below from counting as user input.
			m_bIgnoreChange = true;

			if (m_graph != null)
			{
				m_graph.SetGraphingHistogram(pHist);

				// Every new histogram, or null, puts the thumbs back to 0, 127 and 255, dropping
				// earlier positions.
				m_slider.SetMinSliderValue(0, false);
				m_slider.SetMidSliderValue(127, false);
				m_slider.SetMaxSliderValue(255, false);

				bool bEnabled = true;
				// A null histogram blanks and disables every input. A real one shows the edit
				// values for slider 0, 127 and 255, or gamma 1.00 in gamma mode.
				if (pHist == null)
				{
					m_bHistogramSet = false;
					bEnabled = false;

					EditMinValue.Clear();
					EditMidValue.Clear();
					EditMaxValue.Clear();
				}
				else
				{
					m_bHistogramSet = true;
					EditMinValue.Text = Convert.ToString(ConvertSliderValueToEditValue(0));
					if (m_bDisplayGamma == true)
						EditMidValue.Text = string.Format(stGAMMAFORMAT, 1.0);
					else
						EditMidValue.Text = Convert.ToString(ConvertSliderValueToEditValue(127));
					EditMaxValue.Text = Convert.ToString(ConvertSliderValueToEditValue(255));
				}
				
				LabelMinValue.Enabled = bEnabled;
				EditMinValue.Enabled = bEnabled;

				LabelMidValue.Enabled = bEnabled;
				EditMidValue.Enabled = bEnabled;

				LabelMaxValue.Enabled = bEnabled;
				EditMaxValue.Enabled = bEnabled;
				
				m_slider.Enabled = bEnabled;

				Refresh();
			}

			// When m_graph is null the whole block is skipped and m_bHistogramSet keeps its old
			// value.
			m_bIgnoreChange = false;
		}

		// Item 251
		public bool IsHistogramSet()
		{
			return m_bHistogramSet;
		}

		// Item 252
		public bool GetUseMidSlider()
		{
			if (m_slider != null)
				return m_slider.GetUseMidSlider();
			return false;
		}

		// Item 253
		public void SetUseMidSlider(bool bUseMidSlider)
		{
			if (m_slider != null)
				m_slider.SetUseMidSlider(bUseMidSlider);
		}

		// Item 254
		public StatusENUM SetMinValue(int iValue)
		{
			if (m_slider == null)
				return StatusENUM.InvalidParams;

			// Below slider 0 the value clamps to 0 and the text shows the matching edit value.
			// Above, the slider clamps to 255 minus the minimum gap, so with a gap of 10 the
			// highest min thumb is 245. The current max is not checked and the control is not
			// marked dirty.
			int iSliderValue = ConvertEditValueToSliderValue(iValue);
			if (iSliderValue < 0)
			{
				iSliderValue = 0;
				iValue = ConvertSliderValueToEditValue(0);
			}
			else
			{
				int iMinRange = HistogramSliderControl.GetSliderMinRange();
				int iMaxLimit = 255 - iMinRange;
				if (iSliderValue > iMaxLimit)
					iSliderValue = iMaxLimit;
			}

			m_bIgnoreChange = true;

			m_slider.SetMinSliderValue(iSliderValue, true);
			EditMinValue.Text = Convert.ToString(iValue);
			EditMinValue.Refresh();

			m_bIgnoreChange = false;
			return StatusENUM.GX_OK;
		}

		// Item 255
		public StatusENUM ModifyMinValue(int iValue)
		{	
			if (m_slider == null)
				return StatusENUM.InvalidParams;

			// Unlike SetMinValue, the upper clamp uses the current max. With max at slider 200 and
			// a gap of 10, min stops at 190, and iValue is rewritten so the text matches the
			// thumb.
			int iSliderValue = ConvertEditValueToSliderValue(iValue);
			int iMinRange = HistogramSliderControl.GetSliderMinRange();
			int iMaxSliderValue = ConvertEditValueToSliderValue(GetMaxValue());
			if (iSliderValue < 0)
			{
				iSliderValue = 0;
				iValue = ConvertSliderValueToEditValue(0);
			}
			else
			{
				int iMaxLimit = iMaxSliderValue - iMinRange;
				if (iSliderValue > iMaxLimit)
				{
					iSliderValue = iMaxLimit;
					iValue = ConvertSliderValueToEditValue(iSliderValue);
				}
			}

			m_bIgnoreChange = true;

			m_slider.SetMinSliderValue(iSliderValue, true);
			EditMinValue.Text = Convert.ToString(iValue);
			EditMinValue.Refresh();

			// Puts the mid back at the proportion saved in the snapshot between the new min and
			// max.
			ResetMidPercent();
			m_bDirty = true;

			m_bIgnoreChange = false;
			return StatusENUM.GX_OK;
		}

		// Item 256
		public StatusENUM SetMidValue(double fValue)
		{
			if (m_slider == null)
				return StatusENUM.InvalidParams;
			
			//	Are we using Gamma?
			if (m_bDisplayGamma == true)
			{
				//	Make sure it's between the limits.
				if ((fValue < 0.102) || (fValue > 9.99))
					return StatusENUM.InvalidParams;
			}
			else
			{
				// Values are rejected, not clamped: the mid slider value must lie in 1..254 and
				// the gamma in 0.102..9.99. InvalidParams leaves everything unchanged, and the
				// current min and max are not checked.
				int iSliderValue = ConvertEditValueToSliderValue((int)fValue);
				if ((iSliderValue < 1) || (iSliderValue > 254))
					return StatusENUM.InvalidParams;
			}
			
			m_bIgnoreChange = true;
			if (m_bDisplayGamma == true)
			{
				double dFraction = ConvertGammaToFraction(fValue);
				m_slider.SetMidSliderPercent(dFraction, true);
				EditMidValue.Text = string.Format(stGAMMAFORMAT, fValue);
			}
			else
			{
				int iValue = (int)fValue;
				int iSliderValue = ConvertEditValueToSliderValue(iValue);
				m_slider.SetMidSliderValue(iSliderValue, true);
				EditMidValue.Text = Convert.ToString(iValue);
			}
			EditMidValue.Refresh();
			m_bIgnoreChange = false;
			return StatusENUM.GX_OK;
		}

		// Item 257
		public StatusENUM ModifyMidValue(double fValue)
		{
			// Unlike SetMidValue, this clamps out-of-range input and marks the control dirty.
			if (m_slider == null)
				return StatusENUM.InvalidParams;

			//	Are we using Gamma?
			if (m_bDisplayGamma == true)
			{
				//	Are we outside the limits?
				if (fValue < 0.102)
					fValue = 0.102;
				else if (fValue > 9.99)
					fValue = 9.99;

				m_bIgnoreChange = true;
				
				//	Convert to a fraction.
				double dFraction = ConvertGammaToFraction(fValue);
				m_slider.SetMidSliderPercent(dFraction, true);
				EditMidValue.Text = string.Format(stGAMMAFORMAT, fValue);
				
				m_bDirty = true;
				
				m_bIgnoreChange = false;
			}
			else
			{
				int iValue = (int)fValue;
				int iSliderValue = ConvertEditValueToSliderValue(iValue);
				int iMinSliderValue = ConvertEditValueToSliderValue(GetMinValue());
				int iMaxSliderValue = ConvertEditValueToSliderValue(GetMaxValue());

				// Keeps the mid one slider step inside min and max. With min 10 and max 200, a
				// request for slider 5 becomes 11 and a request for 250 becomes 199.
				int iLimit = iMinSliderValue + 1;
				if (iSliderValue < iLimit)
				{
					iSliderValue = iLimit;
					iValue = ConvertSliderValueToEditValue(iSliderValue);
				}
				else
				{
					iLimit = iMaxSliderValue - 1;
					if (iSliderValue > iLimit)
					{
						iSliderValue = iLimit;
						iValue = ConvertSliderValueToEditValue(iSliderValue);
					}
				}

				m_bIgnoreChange = true;

				m_slider.SetMidSliderValue(iSliderValue, true);
				EditMidValue.Text = Convert.ToString(iValue);
				
				m_bDirty = true;

				m_bIgnoreChange = false;
			}

			// Runs for both the gamma and the plain branch.
			EditMidValue.Refresh();
			return StatusENUM.GX_OK;
		}

		// Item 258
		public StatusENUM SetMaxValue(int iValue)
		{
			if (m_slider == null)
				return StatusENUM.InvalidParams;

			int iSliderValue = ConvertEditValueToSliderValue(iValue);
			int iMinRange = HistogramSliderControl.GetSliderMinRange();
			// The lower clamp is the minimum gap above slider 0, not above the current min, and in
			// that case iValue is not rewritten.
			if (iSliderValue < iMinRange)
			{
				iSliderValue = iMinRange;
			}
			else
			{
				if (iSliderValue > 255)
				{
					iSliderValue = 255;
					iValue = ConvertSliderValueToEditValue(255);
				}
			}

			m_bIgnoreChange = true;

			m_slider.SetMaxSliderValue(iSliderValue, true);
			EditMaxValue.Text = Convert.ToString(iValue);
			EditMaxValue.Refresh();

			m_bIgnoreChange = false;
			return StatusENUM.GX_OK;
		}

		// Item 259
		public StatusENUM ModifyMaxValue(int iValue)
		{	
			if (m_slider == null)
				return StatusENUM.InvalidParams;

			int iSliderValue = ConvertEditValueToSliderValue(iValue);
			int iMinRange = HistogramSliderControl.GetSliderMinRange();
			int iMinSliderValue = ConvertEditValueToSliderValue(GetMinValue());
			if (iSliderValue > 255)
			{
				iSliderValue = 255;
				iValue = ConvertSliderValueToEditValue(255);
			}
			else
			{
				// Keeps max at least the minimum gap above the current min; with min 50 and a gap
				// of 10, a request for 40 becomes 60.
				int iMinLimit = iMinSliderValue + iMinRange;
				if (iSliderValue < iMinLimit)
				{
					iSliderValue = iMinLimit;
					iValue = ConvertSliderValueToEditValue(iSliderValue);
				}
			}

			m_bIgnoreChange = true;

			m_slider.SetMaxSliderValue(iSliderValue, true);
			EditMaxValue.Text = Convert.ToString(iValue);
			EditMaxValue.Refresh();

			ResetMidPercent();
			m_bDirty = true;

			m_bIgnoreChange = false;
			return StatusENUM.GX_OK;
		}

		// Item 260
		public double GetMidPercent()
		{
			// Returns 0 once the slider has been disposed.
			double dPercent = 0.0;
			if (m_slider != null)
				dPercent = m_slider.GetMidSliderPercent();
			return dPercent;
		}

		// Item 261
		public StatusENUM SetMidPercent(double fValue)
		{	
			if (m_slider == null)
				return StatusENUM.InvalidParams;

			// Only fractions strictly between 0 and 1 are accepted. In plain mode the text is read
			// back from the slider, so it shows the thumb's rounded position.
			if ((fValue > 0.0) && (fValue < 1.0))
			{
				m_bIgnoreChange = true;

				m_slider.SetMidSliderPercent(fValue, true);

				if (m_bDisplayGamma == true)
				{
					//	Convert fraction to gamma value.
					double dGamma = ConvertFractionToGamma(fValue);	
					EditMidValue.Text = string.Format(stGAMMAFORMAT, dGamma);
				}
				else
				{
					int iValue = ConvertSliderValueToEditValue(m_slider.GetMidSliderValue());
					EditMidValue.Text = Convert.ToString(iValue);
				}

				EditMidValue.Refresh();
				m_bIgnoreChange = false;
				return StatusENUM.GX_OK;
			}
			return StatusENUM.InvalidParams;
		}

		// Item 262
		public bool GetIsLinked()
		{
			return m_bIsLinked;
		}

		// Item 263
		public void SetIsLinked(bool bIsLinked)
		{
			m_bIsLinked = bIsLinked;
		}

		// Item 264
		public void AddLinkedControl(HistogramControl hist)
		{
			// Links run one way: adding B here makes this control's drags move B but not the
			// reverse. The list does not check for duplicates.
			m_arrLinkedControls.Add(hist);
		}

		// Item 265
		public void RemoveLinkedControl(HistogramControl hist)
		{
			m_arrLinkedControls.Remove(hist);
		}

		// Item 266
		public void ClearLinkedControls()
		{
			m_arrLinkedControls.Clear();
		}

		// Item 267
		public void ResetSaveValues()
		{
			// Lets a peer record its own starting values when a linked drag begins.
			m_iSaveMin = GetMinValue();
			m_fSaveMid = GetMidValue();
			m_iSaveMax = GetMaxValue();
		}

		// Item 268
		public int GetSaveMin()
		{
			return m_iSaveMin;
		}

		// Item 269
		public double GetSaveMid()
		{
			return m_fSaveMid;
		}

		// Item 270
		public int GetSaveMax()
		{
			return m_iSaveMax;
		}

		// Item 271
		public double GetSaveMidPercent()
		{
			double dPercent;
			int iMax = m_iSaveMax;
			int iMin = m_iSaveMin;
			// Example: saved min 0, mid 64 and max 256 give (64 - 0) / 256 = 0.25. Equal min and
			// max would divide by zero, so 0.5 is used instead.
			if (iMax == iMin)
				dPercent = 0.5;
			else
				dPercent = (m_fSaveMid - iMin) / (iMax - iMin);
			return dPercent;
		}

		// Item 272
		public int GetLowerLimit()
		{
			// These two give the edit values at the slider's ends, 0 and 255.
			return ConvertSliderValueToEditValue(0);
		}

		// Item 273
		public int GetUpperLimit()
		{
			return ConvertSliderValueToEditValue(255);
		}

		// Item 274
		public void SetLiveUpdate(bool bEnable)
		{
			m_bLiveUpdate = bEnable;
		}

		// Item 275
		public bool GetLiveUpdate()
		{
			return m_bLiveUpdate;
		}

		// Item 276
		private void HistogramSlider_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{	
			// These capture the drag's start point in edit units. OnSliderChanged computes
			// offsets for linked panels from these values.
			m_iSaveMin = ConvertSliderValueToEditValue(m_slider.GetMinSliderValue());
			m_fSaveMid = ConvertSliderValueToEditValue(m_slider.GetMidSliderValue());
			m_iSaveMax = ConvertSliderValueToEditValue(m_slider.GetMaxSliderValue());

			// Peers snapshot at the same moment, so their delta base matches this control's.
			if (m_bIsLinked == true)
			{
				int i;
			
				if ((m_arrLinkedControls != null) && (m_arrLinkedControls.Count > 0))
				{
					int iCount = m_arrLinkedControls.Count;
					for (i = 0; i < iCount; i++)
					{
						HistogramControl histWorking = (HistogramControl)m_arrLinkedControls[i];
						if (histWorking != null)
							histWorking.ResetSaveValues();
					}
				}
			}
		}
		
		// Item 277
		private void HistogramSlider_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Focus moves to the text box of the released thumb with its text selected, ready for
			// typing. Only min and max releases call UpdateMidPercent.
			SliderSelectionENUM eiSlider = m_slider.GetSelectedSlider();
			switch (eiSlider)
			{
				case SliderSelectionENUM.Min:
					EditMinValue.Focus();
					EditMinValue.SelectAll();
					UpdateMidPercent();
					break;
				case SliderSelectionENUM.Mid:
					EditMidValue.Focus();
					EditMidValue.SelectAll();
					break;
				case SliderSelectionENUM.Max:
					EditMaxValue.Focus();
					EditMaxValue.SelectAll();
					UpdateMidPercent();
					break;
			}

			// With live update off, this is the only place a drag raises the callback, once per
			// release.
			if (m_bLiveUpdate != true)
				RaiseHistogramChangedEvent(eiSlider);
		}
		
		// Item 278
		private void TextBoxKeyPress(object sender, KeyPressEventArgs e)
		{
			// All three text boxes share this key filter.
			global::Module1.BlockLetterKeys(sender, e);
		}

		// Item 279
		private void Init()
		{
			// Builds the child controls before the state below is set; both constructors call this
			// once.
			InitializeComponent();

			m_bShowBorder = false;
			m_bIgnoreChange = false;
			m_bDirty = false;
			m_bHistogramSet = false;
			m_bIsLinked = false;
			m_bLiveUpdate = true;
			m_iSaveMin = 0;
			m_fSaveMid = 0.0;
			m_iSaveMax = 0;
			// Add, Remove and ClearLinkedControls depend on this list, which exists only after
			// Init and until disposal.
			m_arrLinkedControls = new System.Collections.ArrayList();
			m_changeHandler = null;

			if ((m_eiDataType <= LTIDataType.LTI_DATATYPE_INVALID) ||
				(m_eiDataType > LTIDataType.LTI_DATATYPE_SINT16))
			{
                m_eiDataType = LTIDataType.LTI_DATATYPE_UINT8;
			}
		}

		/// <summary>
		/// Creates the three label and text box pairs, then lets ResetEditControls move and resize
		/// them for the mid slider setting. Adds a 256x50 graph at (5,30) and places the slider 3
		/// px left of and 4 px below the graph. Everything starts disabled until
		/// SetGraphingHistogram receives a histogram.
		/// </summary>
		private void InitializeComponent()
		{
			SuspendLayout();

			//	Control Properties.
			Size = new Size(268, 107);

			//	Min edit control.
			LabelMinValue = new Label();
			LabelMinValue.Location = new Point(3, 4);
			LabelMinValue.Size = new Size(28,20);
			LabelMinValue.TabIndex = 2;
			LabelMinValue.Text = Strings.GetString("LABEL_HISTOGRAM_MINVALUE_MID");
			LabelMinValue.TextAlign = ContentAlignment.MiddleLeft;
			Controls.Add(LabelMinValue);

			EditMinValue = new TextBox();
			EditMinValue.Location = new Point(32, 4);
			EditMinValue.Size = new Size(40,20);
			EditMinValue.TabIndex = 3;
			EditMinValue.Text = "";
			EditMinValue.TextChanged += new System.EventHandler(this.EditMinValue_TextChanged);
			EditMinValue.Leave += new System.EventHandler(this.EditMinValue_Leave);
			EditMinValue.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxKeyPress);
			Controls.Add(EditMinValue);

			//	Mid edit control.
			LabelMidValue = new Label();
			LabelMidValue.TabIndex = 4;
			if (m_bDisplayGamma == true)
			{
				LabelMidValue.Location = new Point(86, 4);
				LabelMidValue.Size = new Size(48,20);
				LabelMidValue.Text = Strings.GetString("LABEL_HISTOGRAM_MIDVALUE_GAMMA");
			}
			else
			{
				LabelMidValue.Location = new Point(97, 4);
				LabelMidValue.Size = new Size(30,20);
				LabelMidValue.Text = Strings.GetString("LABEL_HISTOGRAM_MIDVALUE_MID");
			}
			LabelMidValue.TextAlign = ContentAlignment.MiddleLeft;
			Controls.Add(LabelMidValue);

			EditMidValue = new TextBox();
			if (m_bDisplayGamma == true)
				EditMidValue.Location = new Point(135, 4);
			else
				EditMidValue.Location = new Point(129, 4);
			EditMidValue.Size = new Size(35,20);
			EditMidValue.TabIndex = 5;
			EditMidValue.Text = "";
			EditMidValue.TextChanged += new System.EventHandler(this.EditMidValue_TextChanged);
			EditMidValue.Leave += new System.EventHandler(this.EditMidValue_Leave);
			EditMidValue.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxKeyPress);
			Controls.Add(EditMidValue);

			//	Max edit control.
			LabelMaxValue = new Label();
			LabelMaxValue.Location = new Point(191, 4);
			LabelMaxValue.Size = new Size(30,20);
			LabelMaxValue.TabIndex = 6;
			LabelMaxValue.Text = Strings.GetString("LABEL_HISTOGRAM_MAXVALUE_MID");
			LabelMaxValue.TextAlign = ContentAlignment.MiddleLeft;
			Controls.Add(LabelMaxValue);

			EditMaxValue = new TextBox();
			EditMaxValue.Location = new Point(223, 4);
			EditMaxValue.Size = new Size(40,20);
			EditMaxValue.TabIndex = 7;
			EditMaxValue.Text = "";
			EditMaxValue.TextChanged += new System.EventHandler(this.EditMaxValue_TextChanged);
			EditMaxValue.Leave += new System.EventHandler(this.EditMaxValue_Leave);
			EditMaxValue.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxKeyPress);
			Controls.Add(EditMaxValue);

			ResetEditControls(m_bUseMidSlider);
			
			//	Histogram control.
			m_graph = new HistogramGraphPanel(256, 50);
			m_graph.Location = new Point(5, 30);
			Controls.Add(m_graph);

			//	Slider control.
			m_slider = new HistogramSliderControl();
			int iXBase = m_graph.Left - 3;
			int iYBase = m_graph.Bottom + 4;
			m_slider.Location = new Point(iXBase, iYBase);
			m_slider.MouseDown += new System.Windows.Forms.MouseEventHandler(this.HistogramSlider_MouseDown);
			m_slider.MouseUp += new System.Windows.Forms.MouseEventHandler(this.HistogramSlider_MouseUp);
			HistogramSliderChangedHandler sliderChanged = new HistogramSliderChangedHandler(OnSliderChanged);
			m_sliderChanged = sliderChanged;
			m_slider.SetSliderChangedHander(sliderChanged);
			Controls.Add(m_slider);

			m_slider.SetUseMidSlider(m_bUseMidSlider);
			LabelMinValue.Enabled = false;
			EditMinValue.Clear();
			EditMinValue.Enabled = false;
			LabelMidValue.Enabled = false;
			EditMidValue.Clear();
			EditMidValue.Enabled = false;
			LabelMaxValue.Enabled = false;
			EditMaxValue.Clear();
			EditMaxValue.Enabled = false;
			m_slider.Enabled = false;
			ResumeLayout(false);
		}

		// Item 280
		private void ResetMidPercent()
		{	
			// The proportion comes from the saved snapshot, not from the current thumbs. In gamma
			// mode the text is not rewritten.
			double dPercent = GetSaveMidPercent();
			m_slider.SetMidSliderPercent(dPercent, true);
			int iSliderValue = m_slider.GetMidSliderValue();
			if (m_bDisplayGamma == false)
			{
				EditMidValue.Text = Convert.ToString(ConvertSliderValueToEditValue(iSliderValue));
				EditMidValue.Refresh();
			}
		}

		// Item 281
		private void UpdateLinkedMinValue(int iValue)
		{
			// Pushes the same absolute value to every peer, unlike OnSliderChanged, which shifts
			// each peer by a delta.
			if (m_bIsLinked == true)
			{
				int i;

				if ((m_arrLinkedControls != null) && (m_arrLinkedControls.Count > 0))
				{
					int iCount = m_arrLinkedControls.Count;
					for (i = 0; i < iCount; i++)
					{
						HistogramControl histWorking = (HistogramControl)m_arrLinkedControls[i];
						if (histWorking != null)
							histWorking.ModifyMinValue(iValue);
					}
				}
			}
		}

		// Item 282
		private void UpdateLinkedMidValue(double fValue)
		{
			if (m_bIsLinked == true)
			{
				int i;
		
				if ((m_arrLinkedControls != null) && (m_arrLinkedControls.Count > 0))
				{
					int iCount = m_arrLinkedControls.Count;
					for (i = 0; i < iCount; i++)
					{
						HistogramControl histWorking = (HistogramControl)m_arrLinkedControls[i];
						if (histWorking != null)
							histWorking.ModifyMidValue(fValue);
					}
				}
			}
		}

		// Item 283
		private void UpdateLinkedMaxValue(int iValue)
		{
			if (m_bIsLinked == true)
			{
				int i;

				if ((m_arrLinkedControls != null) && (m_arrLinkedControls.Count > 0))
				{
					int iCount = m_arrLinkedControls.Count;
					for (i = 0; i < iCount; i++)
					{
						HistogramControl histWorking = (HistogramControl)m_arrLinkedControls[i];
						if (histWorking != null)
							histWorking.ModifyMaxValue(iValue);
					}
				}
			}
		}

		// Item 284
		private void OnSliderChanged(SliderSelectionENUM eiSlider)
		{
			int i;
			int iValue, iDelta;
			double fDelta;

			// Raised for the whole update, including the callback at the end.
			m_bIgnoreChange = true;
			switch (eiSlider)
			{
				case SliderSelectionENUM.Min:
					iValue = ConvertSliderValueToEditValue(m_slider.GetMinSliderValue());
					EditMinValue.Text = Convert.ToString(iValue);
					// The mid text is read back after this call in plain mode, because moving min
					// or max can shift the mid thumb.
					m_slider.UpdateMidSliderPercent();
					if (m_bDisplayGamma == false)
					{
						iValue = ConvertSliderValueToEditValue(m_slider.GetMidSliderValue());
						EditMidValue.Text = Convert.ToString(iValue);
					}
					break;
				case SliderSelectionENUM.Mid:
					if (m_bDisplayGamma == true)
					{
						double dFraction = m_slider.GetMidSliderPercent();
						//	Convert the fraction to a gamma.
						double dGamma = ConvertFractionToGamma(dFraction);
						EditMidValue.Text = string.Format(stGAMMAFORMAT, dGamma);
					}
					else
					{
						iValue = ConvertSliderValueToEditValue(m_slider.GetMidSliderValue());
						EditMidValue.Text = Convert.ToString(iValue);
					}
					break;
				case SliderSelectionENUM.Max:
					iValue = ConvertSliderValueToEditValue(m_slider.GetMaxSliderValue());
					EditMaxValue.Text = Convert.ToString(iValue);
					m_slider.UpdateMidSliderPercent();
					if (m_bDisplayGamma == false)
					{
						iValue = ConvertSliderValueToEditValue(m_slider.GetMidSliderValue());
						EditMidValue.Text = Convert.ToString(iValue);
					}
					break;
			}

			if (m_bIsLinked == true)
			{
				if ((m_arrLinkedControls != null) && (m_arrLinkedControls.Count > 0))
				{
					int iCount = m_arrLinkedControls.Count;
					for (i = 0; i < iCount; i++)
					{
						HistogramControl histWorking = (HistogramControl)m_arrLinkedControls[i];
						if (histWorking != null)
						{
							switch (eiSlider)
							{
								case SliderSelectionENUM.Min:
									iValue = ConvertSliderValueToEditValue(m_slider.GetMinSliderValue());
									// Example: this drag started with min at 10 and is now at 30,
									// a delta of 20. A peer saved at 50 receives
									// ModifyMinValue(70), which then clamps against that peer's
									// own max.
									iDelta = iValue - m_iSaveMin;
									iValue = histWorking.GetSaveMin() + iDelta;
									histWorking.ModifyMinValue(iValue);
									break;
								case SliderSelectionENUM.Mid:
									fDelta = ConvertSliderValueToEditValue(m_slider.GetMidSliderValue());
									// The mid delta is cut to a whole number before it is added to
									// the peer's saved mid.
									iDelta = (int)(fDelta - m_fSaveMid);
									iValue = (int)(histWorking.GetSaveMid() + iDelta);
									histWorking.ModifyMidValue(iValue);
									break;
								case SliderSelectionENUM.Max:
									iValue = ConvertSliderValueToEditValue(m_slider.GetMaxSliderValue());
									iDelta = iValue - m_iSaveMax;
									iValue = histWorking.GetSaveMax() + iDelta;
									histWorking.ModifyMaxValue(iValue);
									break;
							}
						}
					}
				}
			}

			EditMinValue.Refresh();
			EditMidValue.Refresh();
			EditMaxValue.Refresh();

			//	Item 286
			if ((eiSlider != SliderSelectionENUM.None) && (m_bLiveUpdate == true))
				RaiseHistogramChangedEvent(eiSlider);

			m_bIgnoreChange = false;
		}

		// Item 285
		private void RaiseHistogramChangedEvent(SliderSelectionENUM eiSlider)
		{
			// Nothing happens when no handler has been set.
			if (m_changeHandler != null)
				m_changeHandler(eiSlider);
		}

		// Item 287
		private void ResetEditControls(bool bUseMidSlider)
		{
			// These defaults fit three boxes. Without the mid slider, the min and max labels and
			// boxes widen and the mid pair is hidden. iMinEditWidth sizes the min label, not its
			// text box.
			int iMinEditWidth = 28, iMinEditX = 32;
			int iMinValueWidth = 40;
			int iMaxLabelX = 191;
			int iMaxLabelWidth = 30;
			int iMaxEditX = 223;
			int iMaxEditWidth = 40;

			if (bUseMidSlider == false)
			{
				iMinEditWidth = 65;
				iMinEditX = 67;
				iMinValueWidth = 55;
				iMaxLabelX = 143;
				iMaxLabelWidth = 65;
				iMaxEditX = 207;
				iMaxEditWidth = 55;
			}

			LabelMinValue.Location = new Point(3, 4);
			EditMinValue.Location = new Point(iMinEditX, 4);
			LabelMaxValue.Location = new Point(iMaxLabelX, 4);
			EditMaxValue.Location = new Point(iMaxEditX, 4);
			LabelMinValue.Size = new Size(iMinEditWidth, 20);
			EditMinValue.Size = new Size(iMinValueWidth, 20);
			LabelMaxValue.Size = new Size(iMaxLabelWidth, 20);
			EditMaxValue.Size = new Size(iMaxEditWidth, 20);
			if (bUseMidSlider == true)
			{
				LabelMinValue.Text = Strings.GetString("LABEL_HISTOGRAM_MINVALUE_MID");
				LabelMaxValue.Text = Strings.GetString("LABEL_HISTOGRAM_MAXVALUE_MID");
				LabelMidValue.Visible = true;
				EditMidValue.Visible = true;
			}
			else
			{
				LabelMinValue.Text = Strings.GetString("LABEL_HISTOGRAM_MINVALUE");
				LabelMaxValue.Text = Strings.GetString("LABEL_HISTOGRAM_MAXVALUE");
				LabelMidValue.Visible = false;
				EditMidValue.Visible = false;
			}
		}

		// Item 288
		// Converts a fractional [0..1] into a gamma value [0.1..10]
		private static double ConvertFractionToGamma(double dFraction)
		{	
			// 10^((1 - f) * 2 - 1): f = 0 gives 10, f = 0.5 gives 1 and f = 1 gives 0.1, so a
			// larger fraction means a smaller gamma. Out-of-range input returns -1.
			if ((dFraction >= 0.0) && (dFraction <= 1.0))
				return Math.Pow(10.0, ((1.0 - dFraction) * 2.0 - 1.0));
			return -1.0;
		}

		// Item 289
		// Converts a gamma value [0.1..10] into a fractional [0..1]
		private static double ConvertGammaToFraction(double dGamma)
		{
			// Returns -1 outside 0.1..10. The callers in this class clamp or reject first, to
			// 0.102..9.99, so -1 never reaches the slider from them.
			if ((dGamma >= 0.1) && (dGamma <= 10.0))
				return 1 - (Math.Log10(dGamma) / global::Module1.tf + 0.5);
			return -1.0;
		}

		// Item 290
		private static int GetDataTypeMin(LTIDataType dataType)
		{
			// Lowest sample value of each of the four listed types; any other type gives 0.
			switch (dataType)
			{
				case LTIDataType.LTI_DATATYPE_UINT8:
					return 0;
				case LTIDataType.LTI_DATATYPE_SINT8:
					return -128;
				case LTIDataType.LTI_DATATYPE_UINT16:
					return 0;
				case LTIDataType.LTI_DATATYPE_SINT16:
					return -32768;
			}

			return 0;
		}

		// Item 291
		private static int GetDataTypeMax(LTIDataType dataType)
		{
			// Highest sample value of each listed type; any other type gives 0, which makes its
			// range 0..0.
			switch (dataType)
			{
				case LTIDataType.LTI_DATATYPE_UINT8:
					return 255;
				case LTIDataType.LTI_DATATYPE_SINT8:
					return 127;
				case LTIDataType.LTI_DATATYPE_UINT16:
					return 65535;
				case LTIDataType.LTI_DATATYPE_SINT16:
					return 32767;
			}

			return 0;
		}
	}
}
