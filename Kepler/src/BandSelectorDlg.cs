/*
 * A floating band selector lets the user pick a display mode (default, RGB or grayscale) and which
 * image bands feed red, green, blue or gray. The host fills it with SetControls, which turns
 * notifications off while it rebuilds the lists and checks the mode stored in the job's display
 * props. After that, user radio switches and committed combo picks call the change delegate, and
 * the host reads the choice back with UpdateDisplayProps. Load clears the controls, so SetControls
 * must run after the form is first shown or its work is wiped. Closing and deactivation go to the
 * other two delegates, and Dispose drops all three.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Kepler
{
    /// <summary>
    /// Topmost floating tool window that reports band changes, closing and deactivation to the host
    /// through the delegates it is given.
    /// </summary>
    public class BandSelectorDlg : System.Windows.Forms.Form
    {
        /// <summary>
        /// Parent of every radio, label and combo, so enabling or disabling it switches the whole
        /// selector at once.
        /// </summary>
        private System.Windows.Forms.Panel PanelBandSelector;
        private System.Windows.Forms.ComboBox ComboGray;
        private System.Windows.Forms.Label LabelGray;
        private System.Windows.Forms.ComboBox ComboBlue;
        private System.Windows.Forms.ComboBox ComboGreen;
        private System.Windows.Forms.ComboBox ComboRed;
        private System.Windows.Forms.Label LabelBlue;
        private System.Windows.Forms.Label LabelGreen;
        private System.Windows.Forms.Label LabelRed;
        private System.Windows.Forms.RadioButton RadioViewGrayscale;
        private System.Windows.Forms.RadioButton RadioViewRGB;
        private System.Windows.Forms.RadioButton RadioViewDefault;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Called with no arguments when the user changes the mode or a band; may be null, and
        /// every call site checks.
        /// </summary>
        private ApplyDisplayPropsHandler m_changeHandler;
        private BandSelectorClosedHandler m_closeHandler;
        private FloatingWindowDeactivateHandler m_deactivateHandler;

        /// <summary>
        /// When true, radio toggles still update which controls are enabled but do not notify the
        /// host.
        /// </summary>
        private bool bIgnoreHandlers;

        /// <summary>
        /// Any of the three delegates may be null. None is called during construction, because Load
        /// and the control events have not fired yet.
        /// </summary>
        public BandSelectorDlg(BandSelectorClosedHandler closeFunc, FloatingWindowDeactivateHandler deactivateFunc, ApplyDisplayPropsHandler changeFunc)
        {
            InitializeComponent();
            m_changeHandler = changeFunc;
            m_closeHandler = closeFunc;
            m_deactivateHandler = deactivateFunc;

            bIgnoreHandlers = false;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Dropping the delegates stops a disposed form from calling back into the host.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                m_changeHandler = null;
                m_closeHandler = null;
                m_deactivateHandler = null;
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.PanelBandSelector = new System.Windows.Forms.Panel();
            this.ComboGray = new System.Windows.Forms.ComboBox();
            this.LabelGray = new System.Windows.Forms.Label();
            this.ComboBlue = new System.Windows.Forms.ComboBox();
            this.ComboGreen = new System.Windows.Forms.ComboBox();
            this.ComboRed = new System.Windows.Forms.ComboBox();
            this.LabelBlue = new System.Windows.Forms.Label();
            this.LabelGreen = new System.Windows.Forms.Label();
            this.LabelRed = new System.Windows.Forms.Label();
            this.RadioViewGrayscale = new System.Windows.Forms.RadioButton();
            this.RadioViewRGB = new System.Windows.Forms.RadioButton();
            this.RadioViewDefault = new System.Windows.Forms.RadioButton();
            this.PanelBandSelector.SuspendLayout();
            this.SuspendLayout();
            // 
            // PanelBandSelector
            // 
            this.PanelBandSelector.Controls.Add(this.ComboGray);
            this.PanelBandSelector.Controls.Add(this.LabelGray);
            this.PanelBandSelector.Controls.Add(this.ComboBlue);
            this.PanelBandSelector.Controls.Add(this.ComboGreen);
            this.PanelBandSelector.Controls.Add(this.ComboRed);
            this.PanelBandSelector.Controls.Add(this.LabelBlue);
            this.PanelBandSelector.Controls.Add(this.LabelGreen);
            this.PanelBandSelector.Controls.Add(this.LabelRed);
            this.PanelBandSelector.Controls.Add(this.RadioViewGrayscale);
            this.PanelBandSelector.Controls.Add(this.RadioViewRGB);
            this.PanelBandSelector.Controls.Add(this.RadioViewDefault);
            this.PanelBandSelector.Location = new System.Drawing.Point(0, 0);
            this.PanelBandSelector.Name = "PanelBandSelector";
            this.PanelBandSelector.Size = new System.Drawing.Size(106, 262);
            this.PanelBandSelector.TabIndex = 10;
            // 
            // ComboGray
            // 
            this.ComboGray.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ComboGray.Location = new System.Drawing.Point(22, 228);
            this.ComboGray.Name = "ComboGray";
            this.ComboGray.Size = new System.Drawing.Size(80, 21);
            this.ComboGray.TabIndex = 13;
            this.ComboGray.SelectionChangeCommitted += new System.EventHandler(this.ComboGray_SelectionChangeCommitted);
            // 
            // LabelGray
            // 
            this.LabelGray.Location = new System.Drawing.Point(20, 210);
            this.LabelGray.Name = "LabelGray";
            this.LabelGray.Size = new System.Drawing.Size(50, 20);
            this.LabelGray.TabIndex = 12;
            this.LabelGray.Text = "Gray:";
            this.LabelGray.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ComboBlue
            // 
            this.ComboBlue.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ComboBlue.Location = new System.Drawing.Point(22, 160);
            this.ComboBlue.Name = "ComboBlue";
            this.ComboBlue.Size = new System.Drawing.Size(80, 21);
            this.ComboBlue.TabIndex = 11;
            this.ComboBlue.SelectionChangeCommitted += new System.EventHandler(this.ComboBlue_SelectionChangeCommitted);
            // 
            // ComboGreen
            // 
            this.ComboGreen.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ComboGreen.Location = new System.Drawing.Point(22, 116);
            this.ComboGreen.Name = "ComboGreen";
            this.ComboGreen.Size = new System.Drawing.Size(80, 21);
            this.ComboGreen.TabIndex = 10;
            this.ComboGreen.SelectionChangeCommitted += new System.EventHandler(this.ComboGreen_SelectionChangeCommitted);
            // 
            // ComboRed
            // 
            this.ComboRed.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ComboRed.Location = new System.Drawing.Point(22, 70);
            this.ComboRed.Name = "ComboRed";
            this.ComboRed.Size = new System.Drawing.Size(80, 21);
            this.ComboRed.TabIndex = 9;
            this.ComboRed.SelectionChangeCommitted += new System.EventHandler(this.ComboRed_SelectionChangeCommitted);
            // 
            // LabelBlue
            // 
            this.LabelBlue.Location = new System.Drawing.Point(20, 142);
            this.LabelBlue.Name = "LabelBlue";
            this.LabelBlue.Size = new System.Drawing.Size(50, 20);
            this.LabelBlue.TabIndex = 7;
            this.LabelBlue.Text = "Blue:";
            this.LabelBlue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LabelGreen
            // 
            this.LabelGreen.Location = new System.Drawing.Point(20, 96);
            this.LabelGreen.Name = "LabelGreen";
            this.LabelGreen.Size = new System.Drawing.Size(50, 20);
            this.LabelGreen.TabIndex = 6;
            this.LabelGreen.Text = "Green:";
            this.LabelGreen.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LabelRed
            // 
            this.LabelRed.Location = new System.Drawing.Point(20, 52);
            this.LabelRed.Name = "LabelRed";
            this.LabelRed.Size = new System.Drawing.Size(50, 20);
            this.LabelRed.TabIndex = 5;
            this.LabelRed.Text = "Red:";
            this.LabelRed.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // RadioViewGrayscale
            // 
            this.RadioViewGrayscale.Location = new System.Drawing.Point(4, 188);
            this.RadioViewGrayscale.Name = "RadioViewGrayscale";
            this.RadioViewGrayscale.Size = new System.Drawing.Size(100, 24);
            this.RadioViewGrayscale.TabIndex = 2;
            this.RadioViewGrayscale.Text = "Grayscale";
            this.RadioViewGrayscale.CheckedChanged += new System.EventHandler(this.RadioBandSelector_CheckedChanged);
            this.RadioViewGrayscale.EnabledChanged += new System.EventHandler(this.RadioViewGrayscale_EnabledChanged);
            // 
            // RadioViewRGB
            // 
            this.RadioViewRGB.Location = new System.Drawing.Point(4, 30);
            this.RadioViewRGB.Name = "RadioViewRGB";
            this.RadioViewRGB.Size = new System.Drawing.Size(100, 24);
            this.RadioViewRGB.TabIndex = 1;
            this.RadioViewRGB.Text = "RGB";
            this.RadioViewRGB.CheckedChanged += new System.EventHandler(this.RadioBandSelector_CheckedChanged);
            this.RadioViewRGB.EnabledChanged += new System.EventHandler(this.RadioViewRGB_EnabledChanged);
            // 
            // RadioViewDefault
            // 
            this.RadioViewDefault.Location = new System.Drawing.Point(4, 6);
            this.RadioViewDefault.Name = "RadioViewDefault";
            this.RadioViewDefault.Size = new System.Drawing.Size(100, 24);
            this.RadioViewDefault.TabIndex = 0;
            this.RadioViewDefault.Text = "Default View";
            this.RadioViewDefault.CheckedChanged += new System.EventHandler(this.RadioBandSelector_CheckedChanged);
            // 
            // BandSelectorDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(106, 262);
            this.Controls.Add(this.PanelBandSelector);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BandSelectorDlg";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Band Selector";
            this.TopMost = true;
            this.Deactivate += new System.EventHandler(this.BandSelectorDlg_Deactivate);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.BandSelectorDlg_FormClosed);
            this.Load += new System.EventHandler(this.BandSelectorDlg_Load);
            this.PanelBandSelector.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private void BandSelectorDlg_Load(object sender, EventArgs e)
        {
            // Load runs on first show, so combos filled and modes checked by an earlier
            // SetControls call are cleared here.
            ResetControls();
        }

        private void BandSelectorDlg_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Runs after the form has closed. Once Dispose has nulled the delegate, nothing is
            // called.
            if (m_closeHandler != null)
            {
                m_closeHandler();
            }
        }

        /// <summary>
        /// Each switch fires CheckedChanged on both the old and new button, because the radios
        /// share one panel. Acting only on the newly checked one updates state and notifies the
        /// host once per switch.
        /// </summary>
        private void RadioBandSelector_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton rb = (RadioButton)sender;
            if (rb.Checked)
            {
                bool bEnableRGB = false;
                bool bEnableGrayscale = false;

                // Default view disables every band combo; RGB enables red, green and blue;
                // Grayscale enables only gray.
                if (RadioViewDefault.Checked)
                {
                    bEnableRGB = false;
                    bEnableGrayscale = false;
                }
                else if (RadioViewRGB.Checked)
                {
                    bEnableRGB = true;
                    bEnableGrayscale = false;
                }
                else if (RadioViewGrayscale.Checked)
                {
                    bEnableRGB = false;
                    bEnableGrayscale = true;
                }

                // These are set even while bIgnoreHandlers is true, so SetControls leaves
                // enablement matching the mode it checks. For example, checking Grayscale enables
                // only LabelGray and ComboGray.
                LabelRed.Enabled = bEnableRGB;
                LabelGreen.Enabled = bEnableRGB;
                LabelBlue.Enabled = bEnableRGB;
                LabelGray.Enabled = bEnableGrayscale;
                ComboRed.Enabled = bEnableRGB;
                ComboGreen.Enabled = bEnableRGB;
                ComboBlue.Enabled = bEnableRGB;
                ComboGray.Enabled = bEnableGrayscale;

                // Suppressed during SetControls so that loading a job is not reported as a user
                // edit.
                if (bIgnoreHandlers == false)
                {
                    RaiseChangeEvent();
                }
            }
        }

        /// <summary>
        /// Disabling the RGB mode unchecks it and clears its selections so no stale band choice
        /// remains. Unchecking fires CheckedChanged with Checked false, which raises no change
        /// event.
        /// </summary>
        private void RadioViewRGB_EnabledChanged(object sender, EventArgs e)
        {
            if (RadioViewRGB.Enabled == false)
            {
                // No other radio is checked here, so the dialog can be left with no mode;
                // UpdateDisplayProps then writes None.
                RadioViewRGB.Checked = false;
                LabelRed.Enabled = false;
                LabelGreen.Enabled = false;
                LabelBlue.Enabled = false;
                ComboRed.Enabled = false;
                ComboGreen.Enabled = false;
                ComboBlue.Enabled = false;
                // Programmatic index changes do not raise SelectionChangeCommitted, so clearing
                // here never notifies the host.
                ComboRed.SelectedIndex = -1;
                ComboGreen.SelectedIndex = -1;
                ComboBlue.SelectedIndex = -1;
            }
        }

        private void RadioViewGrayscale_EnabledChanged(object sender, EventArgs e)
        {
            if (RadioViewGrayscale.Enabled == false)
            {
                // Same pattern as RGB. RadioViewDefault has no EnabledChanged handler, so
                // disabling it leaves its state alone.
                RadioViewGrayscale.Checked = false;
                LabelGray.Enabled = false;
                ComboGray.Enabled = false;
                ComboGray.SelectedIndex = -1;
            }
        }

        /// <summary>
        /// SelectionChangeCommitted fires only for user picks, so filling or resetting the combos
        /// in code does not trigger a change.
        /// </summary>
        private void ComboRed_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // Each committed combo pick reports the same way; the host must read the new bands
            // back itself.
            RaiseChangeEvent();
        }

        private void ComboGreen_SelectionChangeCommitted(object sender, EventArgs e)
        {
            RaiseChangeEvent();
        }

        private void ComboBlue_SelectionChangeCommitted(object sender, EventArgs e)
        {
            RaiseChangeEvent();
        }

        private void ComboGray_SelectionChangeCommitted(object sender, EventArgs e)
        {
            RaiseChangeEvent();
        }

        /// <summary>
        /// Sender and arguments are forwarded unchanged.
        /// </summary>
        private void BandSelectorDlg_Deactivate(object sender, EventArgs e)
        {
            if (m_deactivateHandler != null)
            {
                // Called whenever the window loses activation, including when focus moves back to
                // the host window.
                m_deactivateHandler(sender, e);
            }
        }

        /// <summary>
        /// Replaces the handler given to the constructor; null silences change notifications.
        /// </summary>
        public void SetChangeHandler(ApplyDisplayPropsHandler func)
        {
            // Takes effect on the next radio switch or combo pick.
            m_changeHandler = func;
        }

        /// <summary>
        /// Leaves the panel disabled with no mode checked and empty band lists. Unchecking raises
        /// no change event because only a newly checked radio reports.
        /// </summary>
        private void ResetControls()
        {
            // Disabling the panel also disables its children, which raises the radios'
            // EnabledChanged handlers; they uncheck the radios and clear the band selections
            // before the lists are emptied below.
            this.PanelBandSelector.Enabled = false;
            this.RadioViewDefault.Checked = false;
            this.RadioViewRGB.Checked = false;
            this.RadioViewGrayscale.Checked = false;
            this.ComboRed.Items.Clear();
            this.ComboGreen.Items.Clear();
            this.ComboBlue.Items.Clear();
            this.ComboGray.Items.Clear();
        }

        /// <summary>
        /// Shows the display props of the job (those of the encode preview when bEncodePreview)
        /// with one entry per band of its image; no job leaves the controls reset.
        /// </summary>
        public void SetControls(EncodeSettings props, bool bEncodePreview)
        {
            // Set before ResetControls and the final radio check, both of which raise
            // CheckedChanged; the reset at the end turns notifications back on.
            bIgnoreHandlers = true;

            // A null props or a job without a source gives iNumBands 0, so only the reset runs and
            // the panel stays disabled.
            GeoEngineCLR.MRasterSource source = (props != null && props.EncodeJob != null) ? props.EncodeJob.RasterSource : null;
            DisplayProps display = (props == null) ? null : (bEncodePreview ? props.GetPreviewDisplayProps() : props.GetSourceDisplayProps());
            int iNumBands = (source != null) ? source.NumBands : 0;

            ResetControls();
            if (display != null && iNumBands > 0)
            {
                // The gray list is filled with a different fourth argument from the colour lists.
                ImageControlDlg.PopulateBandComboBox(ComboRed, iNumBands, false, false, false);
                ImageControlDlg.PopulateBandComboBox(ComboGreen, iNumBands, false, false, false);
                ImageControlDlg.PopulateBandComboBox(ComboBlue, iNumBands, false, false, false);
                ImageControlDlg.PopulateBandComboBox(ComboGray, iNumBands, false, true, false);

                // Bands not chosen yet start as the first three (or the first, for gray).
                ImageControlDlg.SelectBand(ComboRed, display.GetRedBand() > 0 ? display.GetRedBand() : 1, iNumBands);
                // A stored band of zero or less counts as not chosen. With a two-band image and
                // nothing chosen, red gets 1, green gets Math.Min(2,2)=2 and blue gets
                // Math.Min(3,2)=2, so the default never points past the last band.
                ImageControlDlg.SelectBand(ComboGreen, display.GetGreenBand() > 0 ? display.GetGreenBand() : Math.Min(2, iNumBands), iNumBands);
                ImageControlDlg.SelectBand(ComboBlue, display.GetBlueBand() > 0 ? display.GetBlueBand() : Math.Min(3, iNumBands), iNumBands);
                ImageControlDlg.SelectBand(ComboGray, display.GetGrayBand() > 0 ? display.GetGrayBand() : 1, iNumBands);

                // Enabled before a radio is checked, so the CheckedChanged that follows enables
                // the combos for that mode.
                PanelBandSelector.Enabled = true;
                // Any colour space other than RGB or GRAYSCALE shows as Default view, and
                // UpdateDisplayProps maps Default back to None.
                if (display.GetDisplayCS() == ColorSpaceENUM.RGB)
                    RadioViewRGB.Checked = true;
                else if (display.GetDisplayCS() == ColorSpaceENUM.GRAYSCALE)
                    RadioViewGrayscale.Checked = true;
                else
                    RadioViewDefault.Checked = true;
            }

            bIgnoreHandlers = false;
        }

        /// <summary>
        /// Writes the chosen view and bands into props.
        /// </summary>
        public void UpdateDisplayProps(EncodeSettings settings, DisplayProps props)
        {
            // A null target changes nothing. The settings argument is not read.
            if (props == null)
                return;

            if (RadioViewRGB.Checked)
                props.SetDisplayCS(ColorSpaceENUM.RGB);
            else if (RadioViewGrayscale.Checked)
                props.SetDisplayCS(ColorSpaceENUM.GRAYSCALE);
            else
                props.SetDisplayCS(ColorSpaceENUM.None);

            // All four bands are written whatever the mode, so a grayscale view still keeps the
            // RGB picks. Combos cleared by the EnabledChanged handlers have no selection here.
            props.SetRedBand(ImageControlDlg.GetSelectedBand(ComboRed));
            props.SetGreenBand(ImageControlDlg.GetSelectedBand(ComboGreen));
            props.SetBlueBand(ImageControlDlg.GetSelectedBand(ComboBlue));
            props.SetGrayBand(ImageControlDlg.GetSelectedBand(ComboGray));
        }

        private void RaiseChangeEvent()
        {
            // The delegate gets no arguments; the host learns the new state by calling
            // UpdateDisplayProps.
            if (m_changeHandler != null)
            {
                m_changeHandler();
            }
        }
    }
}
