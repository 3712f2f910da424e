using System;
using System.Windows.Forms;
using gxcommon_wpf;

namespace Kepler {

public partial class DespeckleOptionsDlg : System.Windows.Forms.Form
{
  /// <summary>
  /// Required designer variable.
  /// </summary>
  private System.ComponentModel.IContainer components = null;

  private static short iWINDOWX = -1;
  private static short iWINDOWY = -1;
  private static short iWINDOWW = 0;
  private static short iWINDOWH = 0;
  private static bool bWINDOWMAX = false;

  /// <summary>
  /// Clean up any resources being used.
  /// </summary>
  /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
  [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
  protected override void Dispose(bool disposing) {
    if (disposing) {
      try {
        DeleteObserver();
      } finally {
        base.Dispose(disposing);
      }
    } else {
      base.Dispose(disposing);
    }
  } // Dispose()

  #region Windows Form Designer generated code

  /// <summary>
  /// Required method for Designer support - do not modify
  /// the contents of this method with the code editor.
  /// </summary>
  private void InitializeComponent() {
    System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DespeckleOptionsDlg));
    this.BtnOK = new System.Windows.Forms.Button();
    this.BtnCancel = new System.Windows.Forms.Button();
    this.LabelPointDensity = new System.Windows.Forms.Label();
    this.LabelThreshold = new System.Windows.Forms.Label();
    this.EditPointDensity = new System.Windows.Forms.TextBox();
    this.EditThreshold = new System.Windows.Forms.TextBox();
    this.SliderThreshold = new System.Windows.Forms.TrackBar();
    this.PanelPreviewer = new System.Windows.Forms.Panel();
    this.ChkShowThreshold = new System.Windows.Forms.CheckBox();
    this.StaticPreviewYCoord = new System.Windows.Forms.Label();
    this.PanelToolbar = new System.Windows.Forms.Panel();
    this.StaticPreviewScale = new System.Windows.Forms.Label();
    this.SparkleToolbar = new System.Windows.Forms.ToolStrip();
    this.SparkleHomeButton = new System.Windows.Forms.ToolStripButton();
    this.SparklePanButton = new System.Windows.Forms.ToolStripButton();
    this.SparkleZoomInButton = new System.Windows.Forms.ToolStripButton();
    this.SparkleZoomOutButton = new System.Windows.Forms.ToolStripButton();
    this.LabelPreviewXCoord = new System.Windows.Forms.Label();
    this.LabelPreviewYCoord = new System.Windows.Forms.Label();
    this.PanelViewer = new System.Windows.Forms.Panel();
    this.StaticPreviewXCoord = new System.Windows.Forms.Label();
    this.SliderPointDensity = new System.Windows.Forms.TrackBar();
    this.PanelThreshold = new System.Windows.Forms.Panel();
    this.PanelPointDensity = new System.Windows.Forms.Panel();
    this.ChkDespeckling = new System.Windows.Forms.CheckBox();
    ((System.ComponentModel.ISupportInitialize)(this.SliderThreshold)).BeginInit();
    this.PanelPreviewer.SuspendLayout();
    this.PanelToolbar.SuspendLayout();
    this.SparkleToolbar.SuspendLayout();
    ((System.ComponentModel.ISupportInitialize)(this.SliderPointDensity)).BeginInit();
    this.PanelThreshold.SuspendLayout();
    this.PanelPointDensity.SuspendLayout();
    this.SuspendLayout();
    // 
    // BtnOK
    // 
    this.BtnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
    this.BtnOK.Location = new System.Drawing.Point(131, 334);
    this.BtnOK.Name = "BtnOK";
    this.BtnOK.Size = new System.Drawing.Size(75, 23);
    this.BtnOK.TabIndex = 0;
    this.BtnOK.Text = "OK";
    this.BtnOK.UseVisualStyleBackColor = true;
    this.BtnOK.Click += new System.EventHandler(this.BtnOK_Click);
    // 
    // BtnCancel
    // 
    this.BtnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
    this.BtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
    this.BtnCancel.Location = new System.Drawing.Point(214, 334);
    this.BtnCancel.Name = "BtnCancel";
    this.BtnCancel.Size = new System.Drawing.Size(75, 23);
    this.BtnCancel.TabIndex = 1;
    this.BtnCancel.Text = "Cancel";
    this.BtnCancel.UseVisualStyleBackColor = true;
    this.BtnCancel.Click += new System.EventHandler(this.BtnCancel_Click);
    // 
    // LabelPointDensity
    // 
    this.LabelPointDensity.Location = new System.Drawing.Point(3, 3);
    this.LabelPointDensity.Name = "LabelPointDensity";
    this.LabelPointDensity.Size = new System.Drawing.Size(80, 20);
    this.LabelPointDensity.TabIndex = 5;
    this.LabelPointDensity.Text = "Point Spacing:";
    this.LabelPointDensity.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
    // 
    // LabelThreshold
    // 
    this.LabelThreshold.Location = new System.Drawing.Point(3, 3);
    this.LabelThreshold.Name = "LabelThreshold";
    this.LabelThreshold.Size = new System.Drawing.Size(65, 20);
    this.LabelThreshold.TabIndex = 2;
    this.LabelThreshold.Text = "Threshold:";
    this.LabelThreshold.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
    // 
    // EditPointDensity
    // 
    this.EditPointDensity.Location = new System.Drawing.Point(234, 3);
    this.EditPointDensity.Name = "EditPointDensity";
    this.EditPointDensity.Size = new System.Drawing.Size(50, 20);
    this.EditPointDensity.TabIndex = 7;
    this.EditPointDensity.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
    this.EditPointDensity.KeyDown += new System.Windows.Forms.KeyEventHandler(this.EditPointDensity_KeyDown);
    this.EditPointDensity.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.EditPointDensity_KeyPress);
    this.EditPointDensity.Leave += new System.EventHandler(this.EditPointDensity_Leave);
    // 
    // EditThreshold
    // 
    this.EditThreshold.Location = new System.Drawing.Point(234, 3);
    this.EditThreshold.Name = "EditThreshold";
    this.EditThreshold.Size = new System.Drawing.Size(50, 20);
    this.EditThreshold.TabIndex = 4;
    this.EditThreshold.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
    this.EditThreshold.KeyDown += new System.Windows.Forms.KeyEventHandler(this.EditThreshold_KeyDown);
    this.EditThreshold.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.EditThreshold_KeyPress);
    this.EditThreshold.Leave += new System.EventHandler(this.EditThreshold_Leave);
    // 
    // SliderThreshold
    // 
    this.SliderThreshold.AutoSize = false;
    this.SliderThreshold.Location = new System.Drawing.Point(88, 3);
    this.SliderThreshold.Name = "SliderThreshold";
    this.SliderThreshold.Size = new System.Drawing.Size(140, 25);
    this.SliderThreshold.TabIndex = 3;
    this.SliderThreshold.TickStyle = System.Windows.Forms.TickStyle.None;
    this.SliderThreshold.ValueChanged += new System.EventHandler(this.SliderThreshold_ValueChanged);
    // 
    // PanelPreviewer
    // 
    this.PanelPreviewer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
          | System.Windows.Forms.AnchorStyles.Left)
          | System.Windows.Forms.AnchorStyles.Right)));
    this.PanelPreviewer.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
    this.PanelPreviewer.Controls.Add(this.ChkShowThreshold);
    this.PanelPreviewer.Controls.Add(this.StaticPreviewYCoord);
    this.PanelPreviewer.Controls.Add(this.PanelToolbar);
    this.PanelPreviewer.Controls.Add(this.LabelPreviewXCoord);
    this.PanelPreviewer.Controls.Add(this.LabelPreviewYCoord);
    this.PanelPreviewer.Controls.Add(this.PanelViewer);
    this.PanelPreviewer.Controls.Add(this.StaticPreviewXCoord);
    this.PanelPreviewer.Location = new System.Drawing.Point(307, 10);
    this.PanelPreviewer.Name = "PanelPreviewer";
    this.PanelPreviewer.Size = new System.Drawing.Size(333, 346);
    this.PanelPreviewer.TabIndex = 34;
    // 
    // ChkShowThreshold
    // 
    this.ChkShowThreshold.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
    this.ChkShowThreshold.Location = new System.Drawing.Point(216, 4);
    this.ChkShowThreshold.Name = "ChkShowThreshold";
    this.ChkShowThreshold.Size = new System.Drawing.Size(110, 24);
    this.ChkShowThreshold.TabIndex = 4;
    this.ChkShowThreshold.Text = "View Threshold";
    this.ChkShowThreshold.UseVisualStyleBackColor = true;
    this.ChkShowThreshold.CheckStateChanged += new System.EventHandler(this.ChkShowThreshold_CheckStateChanged);
    // 
    // StaticPreviewYCoord
    // 
    this.StaticPreviewYCoord.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
    this.StaticPreviewYCoord.Location = new System.Drawing.Point(179, 324);
    this.StaticPreviewYCoord.Name = "StaticPreviewYCoord";
    this.StaticPreviewYCoord.Size = new System.Drawing.Size(120, 20);
    this.StaticPreviewYCoord.TabIndex = 6;
    this.StaticPreviewYCoord.Text = "y coordinate";
    this.StaticPreviewYCoord.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
    // 
    // PanelToolbar
    // 
    this.PanelToolbar.Controls.Add(this.StaticPreviewScale);
    this.PanelToolbar.Controls.Add(this.SparkleToolbar);
    this.PanelToolbar.Location = new System.Drawing.Point(0, 0);
    this.PanelToolbar.Name = "PanelToolbar";
    this.PanelToolbar.Size = new System.Drawing.Size(299, 43);
    this.PanelToolbar.TabIndex = 0;
    // 
    // StaticPreviewScale
    // 
    this.StaticPreviewScale.Location = new System.Drawing.Point(216, 25);
    this.StaticPreviewScale.Name = "StaticPreviewScale";
    this.StaticPreviewScale.Size = new System.Drawing.Size(100, 20);
    this.StaticPreviewScale.TabIndex = 1;
    this.StaticPreviewScale.Text = "scale label";
    this.StaticPreviewScale.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
    // 
    // SparkleToolbar
    // 
    this.SparkleToolbar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
          | System.Windows.Forms.AnchorStyles.Right)));
    this.SparkleToolbar.BackColor = System.Drawing.Color.Transparent;
    this.SparkleToolbar.CanOverflow = false;
    this.SparkleToolbar.Dock = System.Windows.Forms.DockStyle.None;
    this.SparkleToolbar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
    this.SparkleToolbar.ImageScalingSize = new System.Drawing.Size(32, 32);
    this.SparkleToolbar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.SparkleHomeButton,
            this.SparklePanButton,
            this.SparkleZoomInButton,
            this.SparkleZoomOutButton});
    this.SparkleToolbar.Location = new System.Drawing.Point(4, 4);
    this.SparkleToolbar.Name = "SparkleToolbar";
    this.SparkleToolbar.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
    this.SparkleToolbar.Renderer = new LTToolStripSystemRenderer();
    this.SparkleToolbar.Size = new System.Drawing.Size(290, 39);
    this.SparkleToolbar.TabIndex = 0;
    // 
    // SparkleHomeButton
    // 
    this.SparkleHomeButton.Image = ((System.Drawing.Image)(resources.GetObject("SparkleHomeButton.Image")));
    this.SparkleHomeButton.Name = "SparkleHomeButton";
    this.SparkleHomeButton.Size = new System.Drawing.Size(36, 36);
    this.SparkleHomeButton.ToolTipText = "Home";
    this.SparkleHomeButton.Click += new System.EventHandler(this.SparkleToolbar_ButtonClick);
    // 
    // SparklePanButton
    // 
    this.SparklePanButton.Image = ((System.Drawing.Image)(resources.GetObject("SparklePanButton.Image")));
    this.SparklePanButton.Name = "SparklePanButton";
    this.SparklePanButton.Size = new System.Drawing.Size(36, 36);
    this.SparklePanButton.ToolTipText = "Pan";
    this.SparklePanButton.Click += new System.EventHandler(this.SparkleToolbar_ButtonClick);
    // 
    // SparkleZoomInButton
    // 
    this.SparkleZoomInButton.Image = ((System.Drawing.Image)(resources.GetObject("SparkleZoomInButton.Image")));
    this.SparkleZoomInButton.Name = "SparkleZoomInButton";
    this.SparkleZoomInButton.Size = new System.Drawing.Size(36, 36);
    this.SparkleZoomInButton.ToolTipText = "Zoom In";
    this.SparkleZoomInButton.Click += new System.EventHandler(this.SparkleToolbar_ButtonClick);
    // 
    // SparkleZoomOutButton
    // 
    this.SparkleZoomOutButton.Image = ((System.Drawing.Image)(resources.GetObject("SparkleZoomOutButton.Image")));
    this.SparkleZoomOutButton.Name = "SparkleZoomOutButton";
    this.SparkleZoomOutButton.Size = new System.Drawing.Size(36, 36);
    this.SparkleZoomOutButton.ToolTipText = "Zoom Out";
    this.SparkleZoomOutButton.Click += new System.EventHandler(this.SparkleToolbar_ButtonClick);
    // 
    // LabelPreviewXCoord
    // 
    this.LabelPreviewXCoord.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
    this.LabelPreviewXCoord.Location = new System.Drawing.Point(2, 324);
    this.LabelPreviewXCoord.Name = "LabelPreviewXCoord";
    this.LabelPreviewXCoord.Size = new System.Drawing.Size(18, 20);
    this.LabelPreviewXCoord.TabIndex = 3;
    this.LabelPreviewXCoord.Text = "X:";
    this.LabelPreviewXCoord.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
    // 
    // LabelPreviewYCoord
    // 
    this.LabelPreviewYCoord.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
    this.LabelPreviewYCoord.Location = new System.Drawing.Point(159, 324);
    this.LabelPreviewYCoord.Name = "LabelPreviewYCoord";
    this.LabelPreviewYCoord.Size = new System.Drawing.Size(18, 20);
    this.LabelPreviewYCoord.TabIndex = 5;
    this.LabelPreviewYCoord.Text = "Y:";
    this.LabelPreviewYCoord.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
    // 
    // PanelViewer
    // 
    this.PanelViewer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
          | System.Windows.Forms.AnchorStyles.Left)
          | System.Windows.Forms.AnchorStyles.Right)));
    this.PanelViewer.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
    this.PanelViewer.Location = new System.Drawing.Point(-1, 45);
    this.PanelViewer.Name = "PanelViewer";
    this.PanelViewer.Size = new System.Drawing.Size(333, 279);
    this.PanelViewer.TabIndex = 2;
    // 
    // StaticPreviewXCoord
    // 
    this.StaticPreviewXCoord.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
    this.StaticPreviewXCoord.Location = new System.Drawing.Point(23, 324);
    this.StaticPreviewXCoord.Name = "StaticPreviewXCoord";
    this.StaticPreviewXCoord.Size = new System.Drawing.Size(120, 20);
    this.StaticPreviewXCoord.TabIndex = 4;
    this.StaticPreviewXCoord.Text = "x coordinate";
    this.StaticPreviewXCoord.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
    // 
    // SliderPointDensity
    // 
    this.SliderPointDensity.AutoSize = false;
    this.SliderPointDensity.Location = new System.Drawing.Point(88, 3);
    this.SliderPointDensity.Name = "SliderPointDensity";
    this.SliderPointDensity.Size = new System.Drawing.Size(140, 25);
    this.SliderPointDensity.TabIndex = 6;
    this.SliderPointDensity.TickStyle = System.Windows.Forms.TickStyle.None;
    this.SliderPointDensity.ValueChanged += new System.EventHandler(this.SliderPointDensity_ValueChanged);
    // 
    // PanelThreshold
    // 
    this.PanelThreshold.Controls.Add(this.SliderThreshold);
    this.PanelThreshold.Controls.Add(this.EditThreshold);
    this.PanelThreshold.Controls.Add(this.LabelThreshold);
    this.PanelThreshold.Location = new System.Drawing.Point(5, 39);
    this.PanelThreshold.Name = "PanelThreshold";
    this.PanelThreshold.Size = new System.Drawing.Size(287, 31);
    this.PanelThreshold.TabIndex = 35;
    // 
    // PanelPointDensity
    // 
    this.PanelPointDensity.Controls.Add(this.SliderPointDensity);
    this.PanelPointDensity.Controls.Add(this.LabelPointDensity);
    this.PanelPointDensity.Controls.Add(this.EditPointDensity);
    this.PanelPointDensity.Location = new System.Drawing.Point(5, 81);
    this.PanelPointDensity.Name = "PanelPointDensity";
    this.PanelPointDensity.Size = new System.Drawing.Size(287, 31);
    this.PanelPointDensity.TabIndex = 36;
    // 
    // ChkDespeckling
    // 
    this.ChkDespeckling.AutoSize = true;
    this.ChkDespeckling.Location = new System.Drawing.Point(11, 11);
    this.ChkDespeckling.Name = "ChkDespeckling";
    this.ChkDespeckling.Size = new System.Drawing.Size(112, 17);
    this.ChkDespeckling.TabIndex = 37;
    this.ChkDespeckling.Text = "Despeckle Output";
    this.ChkDespeckling.UseVisualStyleBackColor = true;
    this.ChkDespeckling.CheckedChanged += new System.EventHandler(this.ChkDespeckling_CheckedChanged);
    // 
    // DespeckleOptionsDlg
    // 
    this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
    this.CancelButton = this.BtnCancel;
    this.ClientSize = new System.Drawing.Size(652, 365);
    this.Controls.Add(this.ChkDespeckling);
    this.Controls.Add(this.PanelPointDensity);
    this.Controls.Add(this.PanelThreshold);
    this.Controls.Add(this.PanelPreviewer);
    this.Controls.Add(this.BtnCancel);
    this.Controls.Add(this.BtnOK);
    this.MinimizeBox = false;
    this.Name = "DespeckleOptionsDlg";
    this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
    this.Text = "Despeckling Options";
    this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DespeckleOptionsDlg_FormClosing);
    this.Load += new System.EventHandler(this.DespeckleOptionsDlg_Load);
    ((System.ComponentModel.ISupportInitialize)(this.SliderThreshold)).EndInit();
    this.PanelPreviewer.ResumeLayout(false);
    this.PanelToolbar.ResumeLayout(false);
    this.PanelToolbar.PerformLayout();
    this.SparkleToolbar.ResumeLayout(false);
    this.SparkleToolbar.PerformLayout();
    ((System.ComponentModel.ISupportInitialize)(this.SliderPointDensity)).EndInit();
    this.PanelThreshold.ResumeLayout(false);
    this.PanelThreshold.PerformLayout();
    this.PanelPointDensity.ResumeLayout(false);
    this.PanelPointDensity.PerformLayout();
    this.ResumeLayout(false);
    this.PerformLayout();

  } // InitializeComponent()
  #endregion

  private void BtnCancel_Click(object sender, System.EventArgs e) {
    DialogResult = System.Windows.Forms.DialogResult.Cancel;
    Close();
  } // BtnCancel_Click()

  private void DespeckleOptionsDlg_Load(object sender, System.EventArgs e) {
    Icon = Globals.GetIcon();
    if(m_jobs.Count > 1) {
      MinimizeBox = false;
      MaximizeBox = false;
      Size = new System.Drawing.Size(PanelPreviewer.Location.X + 5, this.Height);
      FormBorderStyle = FormBorderStyle.FixedDialog;
    }
    MinimumSize = Size;

    SetWindowPosition();
    Initialize();
    InitializeViewer();
  } // DespeckleOptionsDlg_Load()

  private void DespeckleOptionsDlg_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e) {
    if(m_pViewer != null) {
      m_pViewer.SetNullImage(false);
    }
    SaveWindowPosition();
  } // DespeckleOptionsDlg_FormClosing()

  private void EditPointDensity_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e) {
    global::Module1.AllowOnlyDigitKeys(sender, e);
  } // EditPointDensity_KeyPress()

  private void EditThreshold_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e) {
    global::Module1.AllowOnlyDigitKeys(sender, e);
  } // EditThreshold_KeyPress()

  private void EditThreshold_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
    if(e.KeyCode == System.Windows.Forms.Keys.Return || e.KeyCode == System.Windows.Forms.Keys.Return) {
      EditThreshold_Leave(sender, null);
      LabelThreshold.Focus();
    }
  } // EditThreshold_KeyDown()

  private void SliderThreshold_ValueChanged(object sender, System.EventArgs e) {
    if(m_bIgnoreChange == false) {
      int iVal = ThresholdSliderToEdit();
      UpdateThresholdFilterThreshold(iVal);
    }
  } // SliderThreshold_ValueChanged()

  private void ChkShowThreshold_CheckStateChanged(object sender, System.EventArgs e) {
    const bool TRUE = true;
    if(m_pViewer.HasContent() == TRUE) {
      EnableThresholdFilter(ChkShowThreshold.Checked);
    }
  } // ChkShowThreshold_CheckStateChanged()

  private void SparkleToolbar_ButtonClick(object sender, System.EventArgs e) {
    ToolStripButton button;
    KeplerWaitCursor wait = null;

    if(m_pViewer != null) {
      button = (ToolStripButton) sender;
      if(button != null && button.Visible && button.Enabled) {
        if(button == SparkleZoomInButton) {
          SparkleZoomInButton.Checked = true;
          SparkleZoomOutButton.Checked = false;
          SparklePanButton.Checked = false;
          m_pViewer.onZoomInMsg();
          m_pViewer.UpdateViewer();
        } else if(button == SparkleZoomOutButton) {
          SparkleZoomInButton.Checked = false;
          SparkleZoomOutButton.Checked = true;
          SparklePanButton.Checked = false;
          m_pViewer.onZoomOutMsg();
          m_pViewer.UpdateViewer();
        } else if(button == SparklePanButton) {
          SparkleZoomInButton.Checked = false;
          SparkleZoomOutButton.Checked = false;
          SparklePanButton.Checked = true;
          m_pViewer.onPanMsg();
          m_pViewer.UpdateViewer();
        } else if(button == SparkleHomeButton) {
          using(wait = new KeplerWaitCursor()) {
            m_pViewer.onHomeMsg();
            m_pViewer.UpdateViewer();
            DisplayScale();
          } // using
        } // else if()
      } // if() 
    } // if() 
  } // SparkleToolbar_ButtonClick()

  private void SliderPointDensity_ValueChanged(object sender, System.EventArgs e) {
    if(m_bIgnoreChange == false) {
      int iVal = PointDensitySliderToEdit();
      UpdatePointDensity((uint) iVal);
    }
  } // SliderPointDensity_ValueChanged()


  private void EditPointDensity_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
    if(e.KeyCode == System.Windows.Forms.Keys.Return || e.KeyCode == System.Windows.Forms.Keys.Return) {
      EditPointDensity_Leave(sender, null);
      LabelPointDensity.Focus();
    }
  } // EditPointDensity_KeyDown()

  private void InitializeViewer() {
    m_pViewer = new TelveLix.SingleImagePreviewPanel();
    PanelPreviewer.Controls.Add(m_pViewer);

    //
    // PanelPreviewer
    //
    m_pViewer.Location = PanelViewer.Location;
    m_pViewer.Name = "previewer";
    m_pViewer.TabIndex = 1;
    m_pViewer.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
    m_pViewer.SetNullImage(true);
    PanelViewer.Visible = false;
    m_pViewer.Initialize(0);
    m_pViewer.Size = PanelViewer.Size;
    m_pViewer.Anchor = System.Windows.Forms.AnchorStyles.Top |
      System.Windows.Forms.AnchorStyles.Bottom |
      System.Windows.Forms.AnchorStyles.Left |
      System.Windows.Forms.AnchorStyles.Right;

    // The call-backs that handle events
    m_pViewer.SetOverlayMouseUpDelegate(   new TelveLix.ViewerOverlayMouseUpDelegate(   this.OnViewerMouseUp));
    m_pViewer.SetOverlayMouseMoveDelegate( new TelveLix.ViewerOverlayMouseMoveDelegate( this.UpdatePreviewCoords));
    m_pViewer.SetOverlayMouseDragDelegate( new TelveLix.ViewerOverlayMouseDragDelegate( this.UpdatePreviewCoords));
    m_pViewer.SetOverlayMouseEnterDelegate(new TelveLix.ViewerOverlayMouseEnterDelegate(this.OnViewerMouseEnter));
    m_pViewer.SetOverlayMouseLeaveDelegate(new TelveLix.ViewerOverlayMouseLeaveDelegate(this.ClearPreviewCoords));
    m_pViewer.SetOverlayDecodeDelegate(    new TelveLix.ViewerOverlayDecodeDelegate(    this.OnViewerDecode));
    m_pViewer.SetOverlaySetSceneDelegate(  new TelveLix.ViewerOverlaySetSceneDelegate(  this.OnViewerSetScene));

    // Clear the coordinate display values
    StaticPreviewXCoord.Text = "";
    StaticPreviewYCoord.Text = "";

    // Create a preview for the current job
    CreatePreviewImage();

  } // InitializeViewer()

  bool CopyDirtyData() { return(true); }

  private void SetThresholdSliderValue(int iValue) {
    bool saveIgnore = m_bIgnoreChange;
    m_bIgnoreChange = true;
    int minValue = (SliderThreshold.Minimum > iValue) ? SliderThreshold.Minimum : iValue;
    int tempValue = (minValue < SliderThreshold.Maximum) ? minValue : SliderThreshold.Maximum;
    SliderThreshold.Value = tempValue;
    m_bIgnoreChange = saveIgnore;
  } // SetThresholdSliderValue()

  private int ThresholdSliderToEdit() {
    int iValue;
    bool saveIgnore = m_bIgnoreChange;
    m_bIgnoreChange = true;
    iValue = SliderThreshold.Value;
    EditThreshold.Text = System.Convert.ToString(iValue);
    EditThreshold.Refresh();
    m_bIgnoreChange = saveIgnore;

    return(iValue);
  } // ThresholdSliderToEdit()

  private void SetPointDensitySliderValue(int iValue) {
    bool saveIgnore = m_bIgnoreChange;
    m_bIgnoreChange = true;
    int minValue = (SliderPointDensity.Minimum > iValue) ? SliderPointDensity.Minimum : iValue;
    int tempValue = (minValue < SliderPointDensity.Maximum) ? minValue : SliderPointDensity.Maximum;
    SliderPointDensity.Value = tempValue;
    m_bIgnoreChange = saveIgnore;
  } // SetPointDensitySliderValue()

  private int PointDensitySliderToEdit() {
    int iValue;
    bool saveIgnore = m_bIgnoreChange;
    m_bIgnoreChange = true;
    iValue = SliderPointDensity.Value;
    EditPointDensity.Text = System.Convert.ToString(iValue);
    EditPointDensity.Refresh();
    m_bIgnoreChange = saveIgnore;

    return(iValue);
  } // PointDensitySliderToEdit()

  private void UpdateViewer() {
    if(m_pViewer != null) {
      m_pViewer.UpdateViewer();
    }
  } // UpdateViewer()

  private void UpdatePreviewCoords(int mouseX, int mouseY, double geoX, double geoY) {
    if(m_pViewer.HasContent())	{
      StaticPreviewXCoord.Text = String.Format(Strings.GetString("FORMAT_EXTENT"), geoX);
      StaticPreviewYCoord.Text = String.Format(Strings.GetString("FORMAT_EXTENT"), geoY);
      DisplayScale();
    } else  {
      ClearPreviewCoords();
    }
  } // UpdatePreviewCoords()

  private void OnViewerMouseUp(int mouseX, int mouseY, double geoX, double geoY, uint flags) {
    if(m_pViewer.HasContent())	{
      if(SparkleZoomInButton.Checked || SparkleZoomOutButton.Checked) {
        DisplayScale();
      } // if()
    } // if()
  } // OnViewerMouseUp()

  private void OnViewerMouseEnter() {
  } // OnViewerMouseEnter()

  private void OnViewerDecode([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bDecoding) {
    // Need to invoke this handler from the GUI thread
    if(InvokeRequired) {
      BeginInvoke(new OnViewerDecodeCallback(OnViewerDecode), new object[] { bDecoding });
    } else {
      if(bDecoding) {
        Cursor = System.Windows.Forms.Cursors.AppStarting;
      } else {
        Cursor = System.Windows.Forms.Cursors.Arrow;
      }
    }
  } // OnViewerDecode()

  private void OnViewerSetScene(double dMag) {
    const bool TRUE = true;

    // Need to invoke this handler from the GUI thread
    if(InvokeRequired == TRUE) {
      BeginInvoke(new OnViewerSetSceneCallback(OnViewerSetScene), new object[] { dMag });
    } else {
      DisplayScale();
    }
  } // OnViewerSetScene()

  private void ClearPreviewCoords() {
    StaticPreviewXCoord.Text = "";
    StaticPreviewYCoord.Text = "";
  } // ClearPreviewCoords()

  private void DisplayScale() {
    CroppingDlgCommon.DisplayScale(m_pViewer, StaticPreviewScale);
  } // DisplayScale()

  private void UpdatePanels([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bChkDespeckling) {
    PanelPointDensity.Enabled = bChkDespeckling;
    PanelPreviewer.Enabled = bChkDespeckling;
    PanelThreshold.Enabled = bChkDespeckling;
  } // UpdatePanels()

  private void ChkDespeckling_CheckedChanged(object sender, System.EventArgs e) {
    if(m_bIgnoreChange == false) {
      m_multiIsDespeckling.Clear();
      m_multiIsDespeckling.PushValue(ChkDespeckling.Checked);
      m_multiIsDespeckling.IsDirty = true;
    }
    UpdatePanels(ChkDespeckling.Checked);
  } // ChkDespeckling_CheckedChanged()

  private System.Windows.Forms.Button BtnOK;
  private System.Windows.Forms.Button BtnCancel;
  private System.Windows.Forms.Label LabelPointDensity;
  private System.Windows.Forms.Label LabelThreshold;
  private System.Windows.Forms.TextBox EditPointDensity;
  private System.Windows.Forms.TextBox EditThreshold;
  private System.Windows.Forms.TrackBar SliderThreshold;
  private System.Windows.Forms.Panel PanelPreviewer;
  private System.Windows.Forms.Label StaticPreviewYCoord;
  private System.Windows.Forms.Panel PanelToolbar;
  private System.Windows.Forms.Label StaticPreviewScale;
  private System.Windows.Forms.ToolStrip SparkleToolbar;
  private System.Windows.Forms.ToolStripButton SparkleZoomInButton;
  private System.Windows.Forms.ToolStripButton SparkleZoomOutButton;
  private System.Windows.Forms.ToolStripButton SparklePanButton;
  private System.Windows.Forms.ToolStripButton SparkleHomeButton;
  private System.Windows.Forms.Label LabelPreviewXCoord;
  private System.Windows.Forms.Label LabelPreviewYCoord;
  private System.Windows.Forms.Panel PanelViewer;
  private System.Windows.Forms.Label StaticPreviewXCoord;
  private System.Windows.Forms.CheckBox ChkShowThreshold;
  private System.Windows.Forms.TrackBar SliderPointDensity;
  private System.Windows.Forms.Panel PanelThreshold;
  private System.Windows.Forms.Panel PanelPointDensity;
  private System.Windows.Forms.CheckBox ChkDespeckling;

} // DespeckleOptionsDlg class
} // namespace Kepler
