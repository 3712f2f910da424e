/*
 * Shows a modal utilities form whose controls read and write fields of Globals.PREFS. The
 * constructor copies the encode mode, multithread decode and tile outline settings into the
 * controls. The radio buttons and the multithread box write back to PREFS as soon as they change,
 * but the tile outline box is stored only when OK is clicked. Two buttons act at once: one builds
 * a cursor resource file from .cur files, and the other toggles toolbar buttons on the main form.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Resources;
using System.Runtime.ExceptionServices;


namespace Kepler
{
  /// <summary>
  /// Summary description for DebugDialog
  /// </summary>
  public class DebugDialog : System.Windows.Forms.Form
  {
    private System.Windows.Forms.RadioButton RadioOutOfProcess;
    private System.Windows.Forms.RadioButton RadioInProcess;
    private System.Windows.Forms.Button BtnEnableToolbar;
    private System.Windows.Forms.CheckBox ChkShowTileOutlines;
    private System.Windows.Forms.Button BtnCustomCursors;
    private System.Windows.Forms.CheckBox ChkMultithreadDecode;
    private System.Windows.Forms.GroupBox GroupProcessMode;
    private System.Windows.Forms.Button BtnOK;

    /// <summary>
    /// Value passed to DebugEnableToolbarButtons on the next click; it starts false, so the first
    /// click passes false.
    /// </summary>
    private bool m_ToolbarEnabled;
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.Container components;

    public DebugDialog()
    {
      try
      {
        m_ToolbarEnabled = false;

        //
        // Required for Windows Form Designer support
        //
        InitializeComponent();

        // Setting Checked here fires the CheckedChanged handlers wired in InitializeComponent,
        // which write the same value back to PREFS.
        RadioInProcess.Checked = Globals.PREFS.bInProcess;
        RadioOutOfProcess.Checked = !Globals.PREFS.bInProcess;
        ChkMultithreadDecode.Checked = Globals.PREFS.bMultithreadDecode;
        ChkShowTileOutlines.Checked = Globals.PREFS.bShowTileOutlines;
      }
      catch
      {
        // The caller never receives a reference to a form whose constructor threw, so whatever
        // InitializeComponent created is released here before rethrowing.
        Dispose(true);
        throw;
      }
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    [HandleProcessCorruptedStateExceptions]
    protected override void Dispose(bool disposing)
    {
      try
      {
        if (disposing)
        {
          if (components != null)
          {
            components.Dispose();
          }
        }
      }
      finally
      {
        // Running in finally lets the base form release its handle even if disposing the
        // components throws.
        base.Dispose(disposing);
      }
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.RadioOutOfProcess = new System.Windows.Forms.RadioButton();
      this.RadioInProcess = new System.Windows.Forms.RadioButton();
      this.BtnEnableToolbar = new System.Windows.Forms.Button();
      this.ChkShowTileOutlines = new System.Windows.Forms.CheckBox();
      this.BtnCustomCursors = new System.Windows.Forms.Button();
      this.ChkMultithreadDecode = new System.Windows.Forms.CheckBox();
      this.GroupProcessMode = new System.Windows.Forms.GroupBox();
      this.BtnOK = new System.Windows.Forms.Button();
      this.GroupProcessMode.SuspendLayout();
      this.SuspendLayout();
      // 
      // RadioOutOfProcess
      // 
      this.RadioOutOfProcess.Location = new System.Drawing.Point(10, 38);
      this.RadioOutOfProcess.Name = "RadioOutOfProcess";
      this.RadioOutOfProcess.Size = new System.Drawing.Size(141, 20);
      this.RadioOutOfProcess.TabIndex = 1;
      this.RadioOutOfProcess.Text = "Encode out-of-process";
      this.RadioOutOfProcess.CheckedChanged += new System.EventHandler(this.RadioOutOfProcess_CheckedChanged);
      // 
      // RadioInProcess
      // 
      this.RadioInProcess.Location = new System.Drawing.Point(10, 16);
      this.RadioInProcess.Name = "RadioInProcess";
      this.RadioInProcess.Size = new System.Drawing.Size(126, 20);
      this.RadioInProcess.TabIndex = 0;
      this.RadioInProcess.Text = "Encode in-process";
      this.RadioInProcess.CheckedChanged += new System.EventHandler(this.RadioInProcess_CheckedChanged);
      // 
      // BtnEnableToolbar
      // 
      this.BtnEnableToolbar.Location = new System.Drawing.Point(204, 89);
      this.BtnEnableToolbar.Name = "BtnEnableToolbar";
      this.BtnEnableToolbar.Size = new System.Drawing.Size(91, 23);
      this.BtnEnableToolbar.TabIndex = 15;
      this.BtnEnableToolbar.Text = "Toggle Toolbar";
      this.BtnEnableToolbar.UseVisualStyleBackColor = true;
      this.BtnEnableToolbar.Click += new System.EventHandler(this.BtnEnableToolbar_Click);
      // 
      // ChkShowTileOutlines
      // 
      this.ChkShowTileOutlines.Location = new System.Drawing.Point(204, 32);
      this.ChkShowTileOutlines.Name = "ChkShowTileOutlines";
      this.ChkShowTileOutlines.Size = new System.Drawing.Size(180, 24);
      this.ChkShowTileOutlines.TabIndex = 14;
      this.ChkShowTileOutlines.Text = "Show tile outlines in previewer";
      // 
      // BtnCustomCursors
      // 
      this.BtnCustomCursors.Location = new System.Drawing.Point(204, 58);
      this.BtnCustomCursors.Name = "BtnCustomCursors";
      this.BtnCustomCursors.Size = new System.Drawing.Size(227, 23);
      this.BtnCustomCursors.TabIndex = 13;
      this.BtnCustomCursors.Text = "Generate Custom Cursor Resources";
      this.BtnCustomCursors.UseVisualStyleBackColor = true;
      this.BtnCustomCursors.Click += new System.EventHandler(this.BtnCustomCursors_Click);
      // 
      // ChkMultithreadDecode
      // 
      this.ChkMultithreadDecode.Location = new System.Drawing.Point(204, 8);
      this.ChkMultithreadDecode.Name = "ChkMultithreadDecode";
      this.ChkMultithreadDecode.Size = new System.Drawing.Size(123, 24);
      this.ChkMultithreadDecode.TabIndex = 12;
      this.ChkMultithreadDecode.Text = "Multithread Decode";
      this.ChkMultithreadDecode.CheckedChanged += new System.EventHandler(this.ChkMultithreadDecode_CheckedChanged);
      // 
      // GroupProcessMode
      // 
      this.GroupProcessMode.Controls.Add(this.RadioOutOfProcess);
      this.GroupProcessMode.Controls.Add(this.RadioInProcess);
      this.GroupProcessMode.Location = new System.Drawing.Point(12, 37);
      this.GroupProcessMode.Name = "GroupProcessMode";
      this.GroupProcessMode.Size = new System.Drawing.Size(170, 109);
      this.GroupProcessMode.TabIndex = 11;
      this.GroupProcessMode.TabStop = false;
      this.GroupProcessMode.Text = "Encode Mode";
      // 
      // BtnOK
      // 
      this.BtnOK.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.BtnOK.Location = new System.Drawing.Point(356, 150);
      this.BtnOK.Name = "BtnOK";
      this.BtnOK.Size = new System.Drawing.Size(75, 23);
      this.BtnOK.TabIndex = 10;
      this.BtnOK.Text = "OK";
      this.BtnOK.UseVisualStyleBackColor = true;
      this.BtnOK.Click += new System.EventHandler(this.BtnOK_Click);
      // 
      // DebugDialog
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.BtnOK;
      this.ClientSize = new System.Drawing.Size(444, 185);
      this.Controls.Add(this.BtnEnableToolbar);
      this.Controls.Add(this.ChkShowTileOutlines);
      this.Controls.Add(this.BtnCustomCursors);
      this.Controls.Add(this.ChkMultithreadDecode);
      this.Controls.Add(this.GroupProcessMode);
      this.Controls.Add(this.BtnOK);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "DebugDialog";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Debug Utilities";
      this.GroupProcessMode.ResumeLayout(false);
      this.ResumeLayout(false);

    }
    #endregion

    private void BtnCustomCursors_Click(object sender, System.EventArgs e)
    {
      string stFileName;
      string stPath;
      string stPathResources;

      stPath = GxUtils.GetGeoAppDir();
      // Both paths climb three levels above the directory GetGeoAppDir returns and then enter src,
      // so the files are found only where such a folder exists.
      stFileName = stPath + "\\..\\..\\..\\src\\cursors.resx";
      stPathResources = stPath + "\\..\\..\\..\\src\\Resources\\";

      ResXResourceWriter writer = new ResXResourceWriter(stFileName);

      Cursor zoomInCur = new Cursor(stPathResources + "zoomin.cur");
      Cursor zoomOutCur = new Cursor(stPathResources + "zoomout.cur");
      Cursor handCur = new Cursor(stPathResources + "hand.cur");

      writer.AddResource("ZoomInCursor", zoomInCur);
      writer.AddResource("ZoomOutCursor", zoomOutCur);
      writer.AddResource("HandCursor", handCur);

      // Generate writes the three cursors into the .resx file before Close releases it.
      writer.Generate();
      writer.Close();

      MessageBox.Show(string.Format("Created cursor file:\n{0}", stFileName));
    }

    private void BtnEnableToolbar_Click(object sender, System.EventArgs e)
    {
      // The flag is passed before it flips, so successive clicks pass false, true, false and so
      // on.
      Globals.GetForm1().DebugEnableToolbarButtons(m_ToolbarEnabled);
      m_ToolbarEnabled = !m_ToolbarEnabled;
    }
 
    private void BtnOK_Click(object sender, System.EventArgs e)
    {
      // BtnOK is also the CancelButton, so Escape reaches this line too; closing the window frame
      // skips it and leaves the old tile outline setting.
      Globals.PREFS.bShowTileOutlines = (ChkShowTileOutlines.CheckState == CheckState.Checked);

      // The designer gives BtnOK a DialogResult of Cancel; this click overrides it with OK.
      DialogResult = DialogResult.OK;
      Close();
    }

    private void ChkMultithreadDecode_CheckedChanged(object sender, System.EventArgs e)
    {
      Globals.PREFS.bMultithreadDecode = ChkMultithreadDecode.Checked;
    }

    private void RadioInProcess_CheckedChanged(object sender, System.EventArgs e)
    {
      // Unchecking also raises CheckedChanged, so each radio handler acts only for the button that
      // became checked and PREFS is written once per switch.
      if (RadioInProcess.Checked)
        Globals.PREFS.bInProcess = true;
    }

    private void RadioOutOfProcess_CheckedChanged(object sender, System.EventArgs e)
    {
      if (RadioOutOfProcess.Checked)
        Globals.PREFS.bInProcess = false;
    }
  }
}
