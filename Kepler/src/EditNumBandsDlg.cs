/*
 * Lets the user enter a band count and hands it back to the caller through GetNumBands once the
 * dialog closes. Typing in the text box marks the dialog dirty. OK with no edits closes it like
 * Cancel. Otherwise the text must parse to a whole number of at least 1 before the count is stored
 * and the result set to OK, and a rejected entry keeps the dialog open.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Kepler
{
  /// <summary>
  /// Summary description for EditNumBandsDlg.
  /// </summary>
  public partial class EditNumBandsDlg : Form
  {
    private System.Windows.Forms.Button BtnCancel;
    private System.Windows.Forms.Button BtnOK;
    private System.Windows.Forms.TextBox EditNumBands;
    private System.Windows.Forms.Label label1;

    //**********************************************************************
    public EditNumBandsDlg(int iNumBands)
    {
      this.InitializeComponent();

      // The value stays what the caller passed until OK stores the edited count.
      m_iNumBands = iNumBands;
      EditNumBands.Text = Convert.ToString(iNumBands);
      // Setting the text above raises TextChanged, which sets m_bDirty, so the flag is cleared
      // only afterwards; otherwise OK would treat the untouched starting value as an edit.
      m_bDirty = false;
    }

    //**********************************************************************
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (!(components == null))
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code
    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.BtnCancel = new System.Windows.Forms.Button();
      this.BtnOK = new System.Windows.Forms.Button();
      this.EditNumBands = new System.Windows.Forms.TextBox();
      this.label1 = new System.Windows.Forms.Label();
      this.SuspendLayout();
      //
      //BtnCancel
      //
      this.BtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.BtnCancel.Location = new System.Drawing.Point(141, 85);
      this.BtnCancel.Name = "BtnCancel";
      this.BtnCancel.Size = new System.Drawing.Size(75, 23);
      this.BtnCancel.TabIndex = 7;
      this.BtnCancel.Text = "Cancel";
      this.BtnCancel.UseVisualStyleBackColor = true;
      this.BtnCancel.Click += new System.EventHandler(this.BtnCancel_Click);
      //
      //BtnOK
      //
      this.BtnOK.Location = new System.Drawing.Point(58, 85);
      this.BtnOK.Name = "BtnOK";
      this.BtnOK.Size = new System.Drawing.Size(75, 23);
      this.BtnOK.TabIndex = 6;
      this.BtnOK.Text = "OK";
      this.BtnOK.UseVisualStyleBackColor = true;
      this.BtnOK.Click += new System.EventHandler(this.BtnOK_Click);
      //
      //EditNumBands
      //
      this.EditNumBands.Location = new System.Drawing.Point(15, 44);
      this.EditNumBands.Name = "EditNumBands";
      this.EditNumBands.Size = new System.Drawing.Size(50, 20);
      this.EditNumBands.TabIndex = 5;
      this.EditNumBands.TextChanged += new System.EventHandler(this.EditNumBands_TextChanged);
      this.EditNumBands.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.EditNumBands_KeyPress);
      //
      //label1
      //
      this.label1.Location = new System.Drawing.Point(12, 8);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(209, 33);
      this.label1.TabIndex = 4;
      this.label1.Text = "Enter the number of bands that this color composite image should support.";
      this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      //
      //EditNumBandsDlg
      //
      this.AcceptButton = this.BtnOK;
      this.CancelButton = this.BtnCancel;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6, 13);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(224, 114);
      this.Controls.Add(this.BtnCancel);
      this.Controls.Add(this.BtnOK);
      this.Controls.Add(this.EditNumBands);
      this.Controls.Add(this.label1);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "EditNumBandsDlg";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Edit Number Of Bands";
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    /// <summary>
    /// Also fired by Escape through CancelButton.
    /// </summary>
    private void BtnCancel_Click(object sender, System.EventArgs e)
    {
      this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.Close();
    }

    //**********************************************************************
    private void EditNumBands_TextChanged(object sender, System.EventArgs e)
    {
      m_bDirty = true;
    }

    //**********************************************************************
    private void EditNumBands_KeyPress(Object sender, KeyPressEventArgs e)
    {
      // Keeps the text box limited to digits so the entry stays a plain number.
      global::Module1.AllowOnlyDigitKeys(sender, e);
    }

    //**********************************************************************
    private void BtnOK_Click(object sender, System.EventArgs e)
    {
      // Unchanged text closes the dialog like Cancel.
      if (m_bDirty == false)
      {
        BtnCancel_Click(sender, e);
        return;
      }

      int iNumBands;
      // Empty text, an overflowing entry such as 99999999999 and an entry of 0 are all rejected:
      // TryParse returns false for the first two, and 0 is below the minimum.
      if (!int.TryParse(EditNumBands.Text.Trim(), out iNumBands) || iNumBands < 1)
      {
        Globals.ShowErrorMessage("The number of bands must be a whole number of at least 1.");
        // The stored count stays unchanged and the dialog stays open, so the user can correct the
        // entry.
        EditNumBands.Focus();
        return;
      }

      m_iNumBands = iNumBands;
      this.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.Close();
    }

    //**********************************************************************
    public int GetNumBands()
    {
      // This is the constructor's value unless OK accepted a new count, so callers read it after a
      // DialogResult of OK.
      return m_iNumBands;
    }

    private int m_iNumBands;
    private bool m_bDirty;
    private System.ComponentModel.Container components = null;
  }
}
