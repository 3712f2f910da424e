/*
 * Shows a read-only, resizable text viewer. The constructor fills a rich text box docked across
 * the whole window with the given string, and Escape closes the window.
 */
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.ExceptionServices;


namespace Kepler
{
  /// <summary>
  /// Summary description for DebugTextWindow
  /// </summary>
  public class DebugTextWindow : System.Windows.Forms.Form
  {
    private System.Windows.Forms.RichTextBox TextDebug;

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.Container components;

    public DebugTextWindow(string stText)
    {
      try
      {
        //
        // Required for Windows Form Designer support
        //
        InitializeComponent();

        // A null string leaves the box empty.
        if (stText == null)
          return;

        TextDebug.Text = stText;
        // Puts the caret at the start with an empty selection.
        TextDebug.Select(0, 0);
      }
      catch
      {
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
      this.TextDebug = new System.Windows.Forms.RichTextBox();
      this.SuspendLayout();
      // 
      // TextDebug
      // 
      this.TextDebug.Dock = System.Windows.Forms.DockStyle.Fill;
      this.TextDebug.Location = new System.Drawing.Point(0, 0);
      this.TextDebug.Name = "TextDebug";
      this.TextDebug.ReadOnly = true;
      this.TextDebug.Size = new System.Drawing.Size(614, 265);
      this.TextDebug.TabIndex = 0;
      this.TextDebug.Text = "";
      // 
      // DebugTextWindow
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(614, 265);
      this.Controls.Add(this.TextDebug);
      this.Name = "DebugTextWindow";
      this.ShowIcon = false;
      this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Debug Text Window";
      this.ResumeLayout(false);

    }
    #endregion

    /// <summary>
    /// The form has no CancelButton, so Escape is caught here, and returning true marks it handled;
    /// other keys go to the base handling.
    /// </summary>
    protected override bool ProcessDialogKey(Keys keyData)
    {
      if (keyData == Keys.Escape)
      {
        Close();
        return true;
      }
        
      return base.ProcessDialogKey(keyData);
    }
  }
}
