/*
 * Draws a bar graph of histogram bins inside a one-pixel border. SetGraphingHistogram copies the
 * bins out of a native histogram through Module1 and invalidates the panel. OnPaint then maps each
 * interior pixel column to a bin and scales column heights to the largest bin. The color setters
 * only store a color, and it shows once RefreshColors runs, either directly or when a setter is
 * asked to refresh.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Kepler
{
	/// <summary>
	/// Draws a band histogram: one column per bin, scaled to the largest bin.
	/// </summary>
	public class HistogramGraphPanel : Panel
	{
		private long[] m_bins;
		private Color m_backgroundColor = SystemColors.Window;
		private Color m_borderColor = SystemColors.ControlDark;
		private Color m_graphColor = SystemColors.ControlText;

		public HistogramGraphPanel(int iWidth, int iHeight)
		{
			// One pixel per bin plus the border.
			Size = new Size(iWidth + 2, iHeight + 2);
			DoubleBuffered = true;
			BackColor = m_backgroundColor;
		}

		/// <summary>
		/// Copies the bins of the histogram (null empties the graph).
		/// </summary>
		public unsafe void SetGraphingHistogram(GraphingHistogram* pHist)
		{
			m_bins = null;
			if (pHist != null)
			{
				int iCount = global::Module1.GetHistogramBinCount();
				m_bins = new long[iCount];
				for (int i = 0; i < iCount; i++)
					m_bins[i] = global::Module1.GetHistogramBin(pHist, i);
			}
			Invalidate();
		}

		public void SetBackgroundColor(Color color, bool bRefresh)
		{
			// The new color reaches BackColor only through RefreshColors, so a call with bRefresh
			// false shows no change until then.
			m_backgroundColor = color;
			if (bRefresh)
				RefreshColors();
		}

		public void SetBorderColor(Color color, bool bRefresh)
		{
			m_borderColor = color;
			if (bRefresh)
				RefreshColors();
		}

		public void SetGraphColor(Color color, bool bRefresh)
		{
			m_graphColor = color;
			if (bRefresh)
				RefreshColors();
		}

		public void RefreshColors()
		{
			BackColor = m_backgroundColor;
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			int iWidth = ClientSize.Width - 2;
			int iHeight = ClientSize.Height - 2;
			if (m_bins != null && m_bins.Length > 0 && iWidth > 0 && iHeight > 0)
			{
				long lMax = 0;
				foreach (long n in m_bins)
					lMax = Math.Max(lMax, n);

				// An all-zero histogram would make the scaling divide by zero, so only the border
				// is drawn.
				if (lMax > 0)
				{
					using (Pen pen = new Pen(m_graphColor))
					{
						for (int x = 0; x < iWidth; x++)
						{
							// Column x maps to bin x*Length/iWidth. For example, with 256 bins
							// over 128 columns every second bin is shown (x=1 gives bin 2). The
							// long cast keeps the product from overflowing int.
							long n = m_bins[(int)((long)x * m_bins.Length / iWidth)];
							// The largest bin fills the full height. With iHeight 100, lMax 400
							// and n 100, h is 25.
							int h = (int)Math.Round((double)n * iHeight / lMax);
							if (h > 0)
								e.Graphics.DrawLine(pen, x + 1, iHeight, x + 1, iHeight - h + 1);
						}
					}
				}
			}

			using (Pen border = new Pen(m_borderColor))
				e.Graphics.DrawRectangle(border, 0, 0, ClientSize.Width - 1, ClientSize.Height - 1);
		}
	}
}
