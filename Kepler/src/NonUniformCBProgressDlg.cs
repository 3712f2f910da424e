/*
 * A small fixed dialog with a status label, a 0–100 progress bar and a Cancel button. SetProgress
 * updates the bar and label, then lets pending clicks run; a Cancel click sets the static bCANCEL
 * flag and disables the button.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Kepler
{
    /// <summary>
    /// Progress of the non-uniform colour-balance corrections, with a Cancel button. bCANCEL is
    /// read by the engine's interrupt callback (Module1.GetCancelFlag) while corrections are made.
    /// </summary>
    public class NonUniformCBProgressDlg : Form
    {
        public static bool bCANCEL = false;

        private ProgressBar ProgressCorrection;
        private Label LabelStatus;
        private Button BtnCancel;

        public NonUniformCBProgressDlg()
        {
            // The flag is static, so a value left true by an earlier cancelled run would carry
            // over unless each new dialog clears it.
            bCANCEL = false;

            ProgressCorrection = new ProgressBar();
            ProgressCorrection.Location = new Point(12, 36);
            ProgressCorrection.Size = new Size(300, 20);
            ProgressCorrection.Minimum = 0;
            ProgressCorrection.Maximum = 100;

            LabelStatus = new Label();
            LabelStatus.Location = new Point(12, 10);
            LabelStatus.Size = new Size(300, 20);

            BtnCancel = new Button();
            BtnCancel.Location = new Point(237, 66);
            BtnCancel.Size = new Size(75, 23);
            BtnCancel.Text = "Cancel";
            BtnCancel.Click += new EventHandler(BtnCancel_Click);

            Controls.Add(LabelStatus);
            Controls.Add(ProgressCorrection);
            Controls.Add(BtnCancel);
            ClientSize = new Size(324, 100);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Color Balance";
            Icon = Globals.GetIcon();
        }

        /// <summary>
        /// Shows the fraction done (0 to 1) and the message, letting the Cancel button be pressed.
        /// </summary>
        public void SetProgress(float fPercent, string stMsg)
        {
            // The fraction is scaled, truncated and clamped, e.g. 0.456 gives 45, 1.2 gives 100
            // and -0.1 gives 0.
            ProgressCorrection.Value = Math.Min(Math.Max((int)(fPercent * 100.0), 0), 100);
            LabelStatus.Text = stMsg;
            // Pumping messages here is what lets BtnCancel_Click run while the caller is still
            // working on this thread.
            Application.DoEvents();
        }

        private void BtnCancel_Click(object sender, EventArgs e)
        {
            bCANCEL = true;
            // The flag stays true until the next dialog is constructed.
            BtnCancel.Enabled = false;
        }
    }
}
