using System;
using System.Windows.Forms;

namespace Kepler
{
    /// <summary>
    /// Gives the focus back to a text box once the message about its value has been shown: the
    /// one-shot timer that calls ShowErrorAndSetFocus ticks after the message box has closed.
    /// </summary>
    public class TimerHandler
    {
        private TextBox m_textBox;

        /// <summary>
        /// The message and its caption have already been shown by the caller; only the text box is
        /// kept.
        /// </summary>
        public TimerHandler(string stMessage, string stLabel, TextBox textBox)
        {
            m_textBox = textBox;
        }

        /// <summary>
        /// Stops and releases the timer, so it fires once, then focuses the text box and selects
        /// its text for correction.
        /// </summary>
        public void ShowErrorAndSetFocus(object sender, EventArgs e)
        {
            Timer timer = sender as Timer;
            if (timer != null)
            {
                timer.Stop();
                timer.Dispose();
            }

            if (m_textBox != null && !m_textBox.IsDisposed)
            {
                m_textBox.Focus();
                m_textBox.SelectAll();
            }
        }
    }
}
