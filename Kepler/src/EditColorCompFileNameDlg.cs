/*
 * Lets the user type or browse for one image file name, with an optional caption added to the
 * titles, and hands the result back through GetFileName and GetImageSegment after the dialog
 * closes. Any edit to the text box marks the dialog dirty. OK with no edit acts as Cancel. OK with
 * an empty name or an existing file stores the name and returns OK. Any other name shows an error
 * and keeps the dialog open. The browse button keeps its last chosen filter in a static field of
 * CompositeImageDlg, so the choice carries over between dialogs. Callers read the getters once
 * ShowDialog has returned.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.ExceptionServices;


namespace Kepler
{
  /// <summary>
  /// Summary description for EditColorCompFileNameDlg
  /// </summary>
  public partial class EditColorCompFileNameDlg : System.Windows.Forms.Form
  {
    private System.Windows.Forms.Button BtnBrowse;
    private System.Windows.Forms.Label LabelFileName;
    private System.Windows.Forms.TextBox EditFileName;
    private System.Windows.Forms.Button BtnCancel;
    private System.Windows.Forms.Button BtnOK;

    /// <summary>
    /// Starts as the name passed in and is replaced only by a dirty OK that passes the existence
    /// check.
    /// </summary>
    private string m_stFileName;
    /// <summary>
    /// When non-empty, this is appended in parentheses to the window title and to the browse dialog
    /// title.
    /// </summary>
    private string m_stLabel;
    /// <summary>
    /// Set by any TextChanged; typing and then restoring the original text still counts as a
    /// change.
    /// </summary>
    private bool m_bDirty;
    private int m_iImageSegment;

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.Container components;

    public EditColorCompFileNameDlg(string stFileName, string stLabel)
    {
      try
      {
        //
        // Required for Windows Form Designer support
        //
        InitializeComponent();

        m_stFileName = stFileName;
        m_stLabel = stLabel;

        // -1 means no segment; BtnOK_Click sets 1 for a NITF file.
        m_iImageSegment = -1;

        EditFileName.Text = stFileName;

        // For example, with the label "Red" the title "Edit File Name" becomes "Edit File Name
        // (Red)".
        if (m_stLabel != null  &&  m_stLabel.Length > 0)
          Text = string.Format("{0} ({1})", Text, m_stLabel);

        // Assigning EditFileName.Text above fires TextChanged and sets the flag, so it must be
        // cleared after that; otherwise OK would always treat the name as edited.
        m_bDirty = false;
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
      this.BtnBrowse = new System.Windows.Forms.Button();
      this.LabelFileName = new System.Windows.Forms.Label();
      this.EditFileName = new System.Windows.Forms.TextBox();
      this.BtnCancel = new System.Windows.Forms.Button();
      this.BtnOK = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // BtnBrowse
      // 
      this.BtnBrowse.Location = new System.Drawing.Point(311, 11);
      this.BtnBrowse.Name = "BtnBrowse";
      this.BtnBrowse.Size = new System.Drawing.Size(75, 23);
      this.BtnBrowse.TabIndex = 9;
      this.BtnBrowse.Text = "Browse...";
      this.BtnBrowse.UseVisualStyleBackColor = true;
      this.BtnBrowse.Click += new System.EventHandler(this.BtnBrowse_Click);
      // 
      // LabelFileName
      // 
      this.LabelFileName.Location = new System.Drawing.Point(6, 12);
      this.LabelFileName.Name = "LabelFileName";
      this.LabelFileName.Size = new System.Drawing.Size(64, 20);
      this.LabelFileName.TabIndex = 8;
      this.LabelFileName.Text = "File Name:";
      this.LabelFileName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // EditFileName
      // 
      this.EditFileName.Location = new System.Drawing.Point(74, 12);
      this.EditFileName.Name = "EditFileName";
      this.EditFileName.Size = new System.Drawing.Size(229, 20);
      this.EditFileName.TabIndex = 7;
      this.EditFileName.TextChanged += new System.EventHandler(this.EditFileName_TextChanged);
      // 
      // BtnCancel
      // 
      this.BtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.BtnCancel.Location = new System.Drawing.Point(311, 49);
      this.BtnCancel.Name = "BtnCancel";
      this.BtnCancel.Size = new System.Drawing.Size(75, 23);
      this.BtnCancel.TabIndex = 6;
      this.BtnCancel.Text = "Cancel";
      this.BtnCancel.UseVisualStyleBackColor = true;
      this.BtnCancel.Click += new System.EventHandler(this.BtnCancel_Click);
      // 
      // BtnOK
      // 
      this.BtnOK.Location = new System.Drawing.Point(228, 49);
      this.BtnOK.Name = "BtnOK";
      this.BtnOK.Size = new System.Drawing.Size(75, 23);
      this.BtnOK.TabIndex = 5;
      this.BtnOK.Text = "OK";
      this.BtnOK.UseVisualStyleBackColor = true;
      this.BtnOK.Click += new System.EventHandler(this.BtnOK_Click);
      // 
      // EditColorCompFileNameDlg
      // 
      this.AcceptButton = this.BtnOK;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.BtnCancel;
      this.ClientSize = new System.Drawing.Size(394, 79);
      this.Controls.Add(this.BtnBrowse);
      this.Controls.Add(this.LabelFileName);
      this.Controls.Add(this.EditFileName);
      this.Controls.Add(this.BtnCancel);
      this.Controls.Add(this.BtnOK);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "EditColorCompFileNameDlg";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Edit File Name";
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion

    private void BtnBrowse_Click(object sender, System.EventArgs e)
    {
      // Seventeen filter strings alternate with separators and are concatenated into one Filter
      // string; FilterIndex counts these entries from 1, so inserting or reordering entries
      // changes which filter a stored index selects.
      string[]  stFilters ={
                            Strings.GetString("TIFF_FILTER"),
                            Strings.GetString("FILTER_SEPARATOR"),

                            Strings.GetString("BBB_FILTER"),
                            Strings.GetString("FILTER_SEPARATOR"),

                            Strings.GetString("BMP_FILTER"),
                            Strings.GetString("FILTER_SEPARATOR"),

                            Strings.GetString("CADRG_FILTER"),
                            Strings.GetString("FILTER_SEPARATOR"),

                            Strings.GetString("DTED_FILTER"),
                            Strings.GetString("FILTER_SEPARATOR"),

                            Strings.GetString("ECW_FILTER"),
                            Strings.GetString("FILTER_SEPARATOR"),

                            Strings.GetString("IMG_FILTER"),
                            Strings.GetString("FILTER_SEPARATOR"),
 
                            Strings.GetString("JPEG_FILTER"),
                            Strings.GetString("FILTER_SEPARATOR"),

                            Strings.GetString("PNG_FILTER"),
                            Strings.GetString("FILTER_SEPARATOR"),

                            Strings.GetString("J2K_FILTER"),
                            Strings.GetString("FILTER_SEPARATOR"),

                            Strings.GetString("LAN_FILTER"),
                            Strings.GetString("FILTER_SEPARATOR"),

                            Strings.GetString("MRSID_FILTER"),
                            Strings.GetString("FILTER_SEPARATOR"),

                            Strings.GetString("NITF_FILTER"),
                            Strings.GetString("FILTER_SEPARATOR"),

                            Strings.GetString("PCIDSK_FILTER"),
                            Strings.GetString("FILTER_SEPARATOR"),

                            Strings.GetString("RAST_FILTER"),
                            Strings.GetString("FILTER_SEPARATOR"),

                            Strings.GetString("DOQ_FILTER"),
                            Strings.GetString("FILTER_SEPARATOR"),

                            Strings.GetString("ALL_FILTER")
                          };
      string           stFilter = string.Concat(stFilters);
      string           stTitle = Strings.GetString("SELECT_INPUT_IMAGE");
      OpenFileDialog   oOpenFileDlg = null;

      if (m_stLabel != null  &&  m_stLabel.Length > 0)
        stTitle = string.Format("{0} ({1})", stTitle, m_stLabel);

      using (oOpenFileDlg = new OpenFileDialog())
      {
        oOpenFileDlg.Multiselect = false;
        oOpenFileDlg.CheckFileExists = true;
        oOpenFileDlg.CheckPathExists = true;
        oOpenFileDlg.ValidateNames = true;
        oOpenFileDlg.Title = stTitle;
        // The index is read from the static field here and, on OK, written back, so
        // CompositeImageDlg and this dialog share the last filter used.
        oOpenFileDlg.FilterIndex = CompositeImageDlg.iLASTIMAGEFILTER;
        oOpenFileDlg.Filter = stFilter;

        if (oOpenFileDlg.ShowDialog() == DialogResult.OK)
        {
          CompositeImageDlg.iLASTIMAGEFILTER = oOpenFileDlg.FilterIndex;

          // A changed name raises TextChanged, which marks the dialog dirty so OK will store it.
          EditFileName.Text = oOpenFileDlg.FileName.Trim();
        }
      }
    }

    /// <summary>
    /// BtnCancel is also the form's CancelButton, so Escape ends here as well.
    /// </summary>
    private void BtnCancel_Click(object sender, System.EventArgs e)
    {
      DialogResult = DialogResult.Cancel;
      Close();
    }

    private void BtnOK_Click(object sender, System.EventArgs e)
    {
      // Unchanged text closes the dialog like Cancel.
      if (m_bDirty == false)
      {
        BtnCancel_Click(sender, e);
        return;
      }

      // For example, "  a.tif " becomes "a.tif" before the existence check and before it is
      // stored.
      string stFileName = EditFileName.Text.Trim();
      // An empty name clears the band; any other name must be an existing file.
      if (stFileName.Length > 0 && !System.IO.File.Exists(stFileName))
      {
        // The dialog stays open with focus on the text box, and m_stFileName keeps its previous
        // value.
        Globals.ShowErrorMessage(Strings.GetString("ERROR_FILE_DOESNT_EXIST") + ":\n" + stFileName);
        EditFileName.Focus();
        return;
      }

      m_stFileName = stFileName;
      // A NITF file starts on its first image segment; the composite dialog lets the user pick
      // another one.
      if (stFileName.Length > 0 && GeoEngineCLR.MDataSource.GuessFormat(stFileName) == GeoEngineCLR.MDataSource.FileFormat.NITF)
        m_iImageSegment = 1;

      // Only this path returns OK, so an empty name reaches the caller as OK with an empty
      // GetFileName.
      DialogResult = DialogResult.OK;
      Close();
    }

    private void EditFileName_TextChanged(object sender, System.EventArgs e)
    {
      m_bDirty = true;
    }

    public string GetFileName()
    {
      // Returns the value given to the constructor until OK stores the edited name.
      return m_stFileName;
    }

    /// <summary>
    /// Returns 1 after a dirty OK on a NITF file; otherwise, including after Cancel or an unchanged
    /// OK, it returns -1.
    /// </summary>
    public int GetImageSegment()
    {
      return m_iImageSegment;
    }
  }
}
