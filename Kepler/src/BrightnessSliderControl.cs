using System;
using System.Drawing;
using System.Windows.Forms;

namespace Kepler
{
	/// <summary>
	/// An event handler delegate for when the control's value has changed
	/// </summary>
	public delegate void BrightnessSliderChangedHandler();

	/// <summary>
	/// Manages a slider that will act as an input for brightness/contrast settings
	/// </summary>
	public class BrightnessSliderControl : System.Windows.Forms.UserControl
	{
		private int m_iSliderMinPos;		// X mouse coordinate at the left of the slider control
		private int m_iSliderMidPos;		// X mouse coordinate at the center of the slider control
		private int m_iSliderMaxPos;		// X mouse coordinate at the right of the slider control
		private int	m_iMouseX;				// X mouse coordinate in the control when the mouse left button is pressed
		private int	m_iMouseY;				// Y mouse coordinate in the control when the mouse left button is pressed
		private int m_iPrevMouseX;			// X coord of last sampled position within the control
		private int m_iPrevMouseY;			// Y coord of last sampled position within the control
		private int m_iMinBound;
		private int m_iMaxBound;
		private bool m_bUseCenterTick;

		private Bitmap m_picSlider;
		private Rectangle m_rcSlider;
		private Rectangle m_rcSliderArea;

		private bool m_bDraggingSlider;		// Is the user in the process of dragging the slider?

		private BrightnessSliderChangedHandler m_sliderChanged;


		#region Constructors & Destructor

		/// <summary>
		/// Constructs a new instance of BrightnessSliderControl
		/// </summary>
		public BrightnessSliderControl()
		{
			m_iMinBound = -100;
			m_iMaxBound = 100;
			m_bUseCenterTick = true;

			Init();
		}

		/// <summary>
		/// Cleans up the instance of BrightnessSliderControl
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
				if (m_picSlider != null)
					m_picSlider.Dispose();

			base.Dispose(disposing);
		}

		#endregion Constructors & Destructor

		#region Getters & Setters

		/// <summary>
		/// Returns the current value of the slider
		/// </summary>
		public int	GetSliderValue()
		{
			// The slider image's left edge sits 4 pixels left of the value point, so value = X + 4
			// - 105; X of 101 gives 0, and X of 1 gives -100.
			return (m_rcSlider.X + (4 - m_iSliderMidPos));
		}

		/// <summary>
		/// Sets the value of the slider
		/// </summary>
		/// <param name="iValue">The value to set the slider to</param>
		/// <param name="bUpdate">Whether to redraw the control</param>
		public void	SetSliderValue (int iValue, bool bUpdate)
		{
			if (iValue < m_iMinBound)
				iValue = m_iMinBound;
			else if (iValue > m_iMaxBound)
				iValue = m_iMaxBound;

			// This inverts GetSliderValue: a value of 50 puts the image at X = 105 + 46 = 151.
			m_rcSlider.X = m_iSliderMidPos + (iValue - 4);
			if (bUpdate)
				this.Refresh();
		}

		/// <summary>
		/// Gets the minimum possible value of the slider
		/// </summary>
		public int GetMinimumValue()
		{
			return m_iMinBound;
		}

		/// <summary>
		/// Gets the maximum possible value of the slider
		/// </summary>
		public int GetMaximumValue()
		{
			return m_iMaxBound;
		}

		#endregion Getters & Setters

		/// <summary>
		/// Are we currently dragging the slider
		/// </summary>
		/// <returns>true or false</returns>
		public bool AreWeDragging()
		{
			return m_bDraggingSlider;
		}

		/// <summary>
		/// Sets the event handler that will be activated when the slider's value has changed
		/// </summary>
		/// <param name="handler">The event handler</param>
		public void SetSliderChangedHander(BrightnessSliderChangedHandler handler)
		{
			m_sliderChanged = handler;
		}

		#region UserControl Base Implementation

		/// <summary>
		/// Draws the UserControl
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			// Make a black pen for drawing the ticks
			Pen pen;
			if (this.Enabled == true)
			{
				pen = new Pen(Color.FromArgb(255, 0, 0, 0), 1.0f);

				// On a near-black control background, a black tick line would not show, so the
				// dark control color is used instead.
				if ( (System.Drawing.SystemColors.Control.R < 10) && (System.Drawing.SystemColors.Control.G < 10) && (System.Drawing.SystemColors.Control.B < 10) )
					pen.Color = System.Drawing.SystemColors.ControlDark;
			}
			else
				pen = SystemPens.GrayText;

			// Draw the four points of the slider (three including the middle tick)
			e.Graphics.DrawLine(pen, new Point(4, 3), new Point(206, 3));

			e.Graphics.DrawLine(pen, new Point(4, 0), new Point(4, 3));

			if (m_bUseCenterTick == true)
				e.Graphics.DrawLine(pen, new Point(105, 0), new Point(105, 3));

			e.Graphics.DrawLine(pen, new Point(206, 0), new Point(206, 3));


			// Draw the slider
			if (this.Enabled == true)
			{
				e.Graphics.DrawImage(m_picSlider, m_rcSlider);

				// Only the pen made here is disposed. SystemPens.GrayText is shared and must not
				// be, and this dispose runs only in the enabled case, when that pen was created.
				if (pen != null)
					pen.Dispose();
			}
		}

		/// <summary>
		/// Event handler for when the mouse button is depressed
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			int iXPos = e.X;
			int iYPos = e.Y;

			if (m_rcSlider.Contains(iXPos, iYPos) == true)
			{
				m_bDraggingSlider = true;
				// The offset of the grab point inside the image is kept so that dragging does not
				// make the image jump under the cursor.
				m_iMouseX = iXPos - m_rcSlider.X;
				m_iMouseY = iYPos - m_rcSlider.Y;
				m_iPrevMouseX = iXPos;
				m_iPrevMouseY = iYPos;
			}
			else if (m_rcSliderArea.Contains(iXPos, iYPos) == true)
			{
				// A click on the track, outside the image, centers the image on the click. This
				// path does no clamping to the bounds.
				m_rcSlider.X = iXPos - 4;
				this.Refresh();
				RaiseChangedEvent();
			}

			base.OnMouseDown(e);
		}

		/// <summary>
		/// Event handler for when the mouse is released
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			m_bDraggingSlider = false;
		}

		/// <summary>
		/// Event handler for when the mouse moves over the control
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			// If we're dragging the slider, move the slider
			base.OnMouseMove(e);

			if (m_bDraggingSlider == true)
			{
				if (e.X != m_iPrevMouseX)
				{
					int iXPos = e.X - m_iMouseX;
					int iOldXPos = m_rcSlider.X;

					int iMinPos = m_iSliderMinPos - 4;
					// The limits are the track ends less the 4-pixel offset, so a drag keeps the
					// value between -100 and 100.
					int iMaxPos = m_iSliderMaxPos - 4;

					if (iXPos <= iMinPos)
						m_rcSlider.X = iMinPos;
					else if (iXPos >= iMaxPos)
						m_rcSlider.X = iMaxPos;
					else
						m_rcSlider.X = iXPos;

					// Listeners are notified only when the position really changed, which avoids
					// repeated events while the cursor moves past the ends.
					if (m_rcSlider.X != iOldXPos)
					{
						this.Refresh();
						RaiseChangedEvent();
					}
				}
			}

			// The previous position is updated even when not dragging, so the first move after
			// pressing the button is compared against a current value.
			m_iPrevMouseX = e.X;
			m_iPrevMouseY = e.Y;
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown (e);
			if(e.KeyCode == Keys.Left) 
			{
				int iValue = GetSliderValue();
				if (iValue > m_iMinBound)
					iValue--;
				// Keyboard changes redraw the slider and call RaiseChangedEvent, so
				// listeners hear about arrow-key moves.
				SetSliderValue(iValue, true);
				RaiseChangedEvent();
			}
			else if(e.KeyCode == Keys.Right) 
			{
				int iValue = GetSliderValue();
				if (iValue < m_iMaxBound)
					iValue++;
				SetSliderValue(iValue, true);
				RaiseChangedEvent();
			}
		}
		#endregion UserControl Base Implementation

		#region Private Methods

		private void Init()
		{
			InitializeComponent();

			m_bDraggingSlider = false;
			m_sliderChanged = null;
		}

		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Kepler.HistogramDlg));
			this.m_picSlider = ((System.Drawing.Bitmap)(resources.GetObject("PicMidSlider.Image")));
			this.m_picSlider.MakeTransparent(System.Drawing.Color.Magenta);
			m_rcSlider.X = 0;
			m_rcSlider.Y = 5;
			m_rcSlider.Width = m_picSlider.Width;
			m_rcSlider.Height = m_picSlider.Height;

			this.SuspendLayout();
			// 
			// BrightnessSlider
			// 
			this.Size = new System.Drawing.Size(m_rcSlider.Width + 203, m_picSlider.Height + 5);

			m_iSliderMinPos = 5;
			m_iSliderMaxPos = 205;
			m_iSliderMidPos = 105;

			m_rcSliderArea.X = 5;
			m_rcSliderArea.Y = 5;
			m_rcSliderArea.Width = 201;
			m_rcSliderArea.Height = m_picSlider.Height;

			this.SetStyle(ControlStyles.ResizeRedraw, true);
			this.SetStyle(ControlStyles.UserPaint, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.DoubleBuffer, true);

			SetSliderValue(0, false);

			this.ResumeLayout(false);
		}

		private void RaiseChangedEvent()
		{
			if (m_sliderChanged != null)
				m_sliderChanged();
		}

		#endregion Private Methods
	}
}
