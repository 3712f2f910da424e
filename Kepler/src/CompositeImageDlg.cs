/*
 * Builds a color composite raster source by letting the user assign one image file to each band
 * row, plus an image segment for NITF files. The color space combo sets the row count through
 * UpdateBandList: three fixed RGB rows, or a user-set count for multispectral. The edit buttons
 * and the segment button change the selected row's File Name and Segment columns and set m_bDirty.
 * On OK, ValidateAndSave opens every file, activates its chosen segment and pushes the sources in
 * row order into m_source, which callers read through GetRasterSource. m_bIgnoreChange keeps the
 * combo handler idle while InitializeControls applies the defaults.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using GeoEngineCLR;

namespace Kepler
{
  /// <summary>
  /// Summary description for CompositeImageDlg.
  /// </summary>
  public partial class CompositeImageDlg : Form
  {
    private Button BtnImageSegment;
    private Button BtnEditNumBands;
    private Button BtnEditFileName;
    private ComboBox ComboColorSpace;
    private ColumnHeader columnHeader2;
    private ColumnHeader columnHeader1;
    private ListView ListViewBands;
    private ColumnHeader columnHeader3;
    private Button BtnCancel;
    private Button BtnOK;
    private Label LabelColorSpace;
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.Container components = null;

    public CompositeImageDlg()
    {
      //
      // Required for Windows Form Designer support
      //
      this.InitializeComponent();

      this.Icon = Globals.GetIcon();

      m_bIgnoreChange = false;
      // The composite starts with no bands from this dialog; sources are pushed into it only by a
      // successful ValidateAndSave.
      m_source = MColorCompositeRasterSource.create();
      m_iNumBands = 3;
      // The File Name column's designer width (170) becomes the floor that ResetListViewWidth
      // returns to before widening for long names, so this must be read after InitializeComponent
      // and before any file name is shown.
      m_iMinimumListViewWidth = ListViewBands.Columns[1].Width;
      m_bDirty = false;

      // Runs last because UpdateBandList relies on m_iNumBands and m_iMinimumListViewWidth being
      // set.
      InitializeControls();
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      if( disposing )
      {
        if( components != null )
          components.Dispose();
      }
      base.Dispose( disposing );
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.BtnImageSegment = new System.Windows.Forms.Button();
      this.BtnEditNumBands = new System.Windows.Forms.Button();
      this.BtnEditFileName = new System.Windows.Forms.Button();
      this.ComboColorSpace = new System.Windows.Forms.ComboBox();
      this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
      this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
      this.ListViewBands = new System.Windows.Forms.ListView();
      this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
      this.BtnCancel = new System.Windows.Forms.Button();
      this.BtnOK = new System.Windows.Forms.Button();
      this.LabelColorSpace = new System.Windows.Forms.Label();
      this.SuspendLayout();
      // 
      // BtnImageSegment
      // 
      this.BtnImageSegment.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
      this.BtnImageSegment.Location = new System.Drawing.Point(344, 76);
      this.BtnImageSegment.Name = "BtnImageSegment";
      this.BtnImageSegment.Size = new System.Drawing.Size(140, 23);
      this.BtnImageSegment.TabIndex = 14;
      this.BtnImageSegment.Text = "Select Image Segment...";
      this.BtnImageSegment.UseVisualStyleBackColor = true;
      this.BtnImageSegment.Click += new System.EventHandler( this.BtnImageSegment_Click );
      // 
      // BtnEditNumBands
      // 
      this.BtnEditNumBands.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
      this.BtnEditNumBands.Location = new System.Drawing.Point(344, 108);
      this.BtnEditNumBands.Name = "BtnEditNumBands";
      this.BtnEditNumBands.Size = new System.Drawing.Size(140, 23);
      this.BtnEditNumBands.TabIndex = 15;
      this.BtnEditNumBands.Text = "Edit Number Of Bands...";
      this.BtnEditNumBands.UseVisualStyleBackColor = true;
      this.BtnEditNumBands.Click += new System.EventHandler( this.BtnEditNumBands_Click );
      // 
      // BtnEditFileName
      // 
      this.BtnEditFileName.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
      this.BtnEditFileName.Location = new System.Drawing.Point(344, 44);
      this.BtnEditFileName.Name = "BtnEditFileName";
      this.BtnEditFileName.Size = new System.Drawing.Size(140, 23);
      this.BtnEditFileName.TabIndex = 13;
      this.BtnEditFileName.Text = "Edit File Name...";
      this.BtnEditFileName.UseVisualStyleBackColor = true;
      this.BtnEditFileName.Click += new System.EventHandler( this.BtnEditFileName_Click );
      // 
      // ComboColorSpace
      // 
      this.ComboColorSpace.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
      this.ComboColorSpace.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.ComboColorSpace.Location = new System.Drawing.Point(384, 10);
      this.ComboColorSpace.Name = "ComboColorSpace";
      this.ComboColorSpace.Size = new System.Drawing.Size(100, 21);
      this.ComboColorSpace.TabIndex = 12;
      this.ComboColorSpace.SelectionChangeCommitted += new System.EventHandler(this.ComboColorSpace_SelectionChangeCommitted);
      // 
      // columnHeader2
      // 
      this.columnHeader2.Text = "File Name";
      this.columnHeader2.Width = 170;
      // 
      // columnHeader1
      // 
      this.columnHeader1.Text = "Band";
      this.columnHeader1.Width = 55;
      // 
      // ListViewBands
      // 
      this.ListViewBands.Anchor = ((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                                     | System.Windows.Forms.AnchorStyles.Left)
                                    | System.Windows.Forms.AnchorStyles.Right));
      this.ListViewBands.AutoArrange = false;
      this.ListViewBands.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
                                                                                    this.columnHeader1,
                                                                                    this.columnHeader2,
                                                                                    this.columnHeader3});
      this.ListViewBands.FullRowSelect = true;
      this.ListViewBands.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
      this.ListViewBands.HideSelection = false;
      this.ListViewBands.Location = new System.Drawing.Point(9, 14);
      this.ListViewBands.MultiSelect = false;
      this.ListViewBands.Name = "ListViewBands";
      this.ListViewBands.Size = new System.Drawing.Size(289, 167);
      this.ListViewBands.TabIndex = 10;
      this.ListViewBands.UseCompatibleStateImageBehavior = false;
      this.ListViewBands.View = System.Windows.Forms.View.Details;
      this.ListViewBands.DoubleClick += new System.EventHandler(this.ListViewBands_DoubleClick);
      this.ListViewBands.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ListViewBands_KeyUp);
      this.ListViewBands.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ListViewBands_MouseUp);
      // 
      // columnHeader3
      // 
      this.columnHeader3.Text = "Segment";
      this.columnHeader3.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      // 
      // BtnCancel
      // 
      this.BtnCancel.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
      this.BtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.BtnCancel.Location = new System.Drawing.Point(408, 159);
      this.BtnCancel.Name = "BtnCancel";
      this.BtnCancel.Size = new System.Drawing.Size(76, 23);
      this.BtnCancel.TabIndex = 9;
      this.BtnCancel.Text = "Cancel";
      this.BtnCancel.UseVisualStyleBackColor = true;
      this.BtnCancel.Click += new System.EventHandler( this.BtnCancel_Click );
      // 
      // BtnOK
      // 
      this.BtnOK.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
      this.BtnOK.Location = new System.Drawing.Point(325, 159);
      this.BtnOK.Name = "BtnOK";
      this.BtnOK.Size = new System.Drawing.Size(76, 23);
      this.BtnOK.TabIndex = 8;
      this.BtnOK.Text = "OK";
      this.BtnOK.UseVisualStyleBackColor = true;
      this.BtnOK.Click += new System.EventHandler( this.BtnOK_Click );
      // 
      // LabelColorSpace
      // 
      this.LabelColorSpace.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
      this.LabelColorSpace.Location = new System.Drawing.Point(312, 10);
      this.LabelColorSpace.Name = "LabelColorSpace";
      this.LabelColorSpace.Size = new System.Drawing.Size(70, 20);
      this.LabelColorSpace.TabIndex = 11;
      this.LabelColorSpace.Text = "Color Space:";
      this.LabelColorSpace.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // CompositeImageDlg
      // 
      this.CancelButton = this.BtnCancel;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6, 13);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(492, 191);
      this.Controls.Add(this.BtnImageSegment);
      this.Controls.Add(this.BtnEditNumBands);
      this.Controls.Add(this.BtnEditFileName);
      this.Controls.Add(this.ComboColorSpace);
      this.Controls.Add(this.ListViewBands);
      this.Controls.Add(this.BtnCancel);
      this.Controls.Add(this.BtnOK);
      this.Controls.Add(this.LabelColorSpace);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.MinimumSize = new System.Drawing.Size(500, 218);
      this.Name = "CompositeImageDlg";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Add Color Composite Image";
      this.ResumeLayout(false);
    }
    #endregion

    //***************************************************************************************
    private void BtnCancel_Click(object sender, System.EventArgs e)
    {
      // OK also ends up here when nothing was edited, so the caller then gets Cancel and no pushed
      // sources.
      this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.Close();
    }

    //**************************************************************************************
    private void BtnEditFileName_Click(object sender, System.EventArgs e)
    {
      // Nothing happens unless exactly one row is selected; double-clicking a row reaches this
      // path too.
      if (ListViewBands.SelectedItems.Count == 1)
      {
        string stFileName = GetSelectedFileName();
        // Column 0 holds the band label (for example the red label in RGB), which is passed along
        // with the current file name.
        string stLabel = ListViewBands.SelectedItems[0].SubItems[0].Text;
                
        using (EditColorCompFileNameDlg dlg = new EditColorCompFileNameDlg(stFileName, stLabel)) {
          if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
          {
            stFileName = String.Copy(dlg.GetFileName());
            int iImageSegment = dlg.GetImageSegment();

            ListViewBands.SelectedItems[0].SubItems[1].Text = stFileName;
            // A segment of 0 or less leaves the row's previous Segment text as it was.
            if (iImageSegment > 0)
            {
              ListViewBands.SelectedItems[0].SubItems[2].Text =
                Convert.ToString(iImageSegment);
            }

            // A non-empty name can only widen the column; an empty one shrinks it back to the
            // floor and rewidens for the other rows' names.
            if (stFileName.Length > 0)
            {
              AdjustListViewWidth(stFileName);
            }
            else
            {
              ResetListViewWidth();
            }
            m_bDirty = true;
          }
        }
      }
    }

    //**************************************************************************************
    private void BtnEditNumBands_Click(object sender, System.EventArgs e)
    {
      // Enabled only for multispectral; the new count adds or removes rows at the end, so rows
      // that stay keep their files and segments.
      using (EditNumBandsDlg dlg = new EditNumBandsDlg(m_iNumBands)) {
        if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
        {
          m_iNumBands = dlg.GetNumBands();
          UpdateBandList();
          m_bDirty = true;
        }
      }
    }

    //**************************************************************************************
    private void BtnOK_Click(object sender, System.EventArgs e)
    {
      // Only an edited dialog is validated; a failed validation keeps the dialog open with the
      // offending row selected.
      if (m_bDirty == false)
      {
        BtnCancel_Click(sender, e);
      }
      else
      {
        if (ValidateAndSave() == true)
        {
          this.DialogResult = System.Windows.Forms.DialogResult.OK;
          this.Close();
        }
      }
    }

    private void ComboColorSpace_SelectionChangeCommitted(object sender, System.EventArgs e)
    {
      // Skipped while InitializeControls fills and selects the combo, so setup neither rebuilds
      // the list twice nor marks the dialog dirty.
      if (m_bIgnoreChange == false)
      {
        UpdateEditNumBandsButton();
        // Switching to RGB forces three rows; switching to multispectral keeps the current rows
        // and count.
        UpdateBandList();
        m_bDirty = true;
      }
    }

    /// <summary>
    /// Selection may have changed on any click or key, so the two row-dependent buttons are
    /// re-evaluated each time.
    /// </summary>
    private void ListViewBands_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
    {
      UpdateEditFileNameButton();
      UpdateSelectImageSegmentButton();
    }

    private void ListViewBands_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
    {
      UpdateEditFileNameButton();
      UpdateSelectImageSegmentButton();
    }

    private void ListViewBands_DoubleClick(object sender, System.EventArgs e)
    {
      BtnEditFileName_Click(sender, e);
    }

    //**************************************************************************************
    public MColorCompositeRasterSource GetRasterSource()
    {
      return m_source;
    }

    //**************************************************************************************
    private void InitializeControls()
    {
      m_bIgnoreChange = true;

      // default color space
      global::Module1.PopulateColorSpaces(ComboColorSpace, 10);
      // RGB is the starting choice, so the rows start as red, green and blue and the band count
      // button starts disabled.
      global::Module1.SelectColorSpace(ComboColorSpace, TargetColorSpaceENUM.RGB);

      UpdateBandList(TargetColorSpaceENUM.RGB);

      UpdateEditNumBandsButton();
      UpdateEditFileNameButton();
      UpdateSelectImageSegmentButton();

      m_bIgnoreChange = false;
    }

    //***************************************************************************************
    private bool FileExists(string stFile, ref TextBox textBox)
    {
      if (stFile != null)
      {
        if (textBox != null)
        {
          if (System.IO.File.Exists(stFile) == true)
          {
            return true;
          }
          Globals.ShowErrorMessage(Strings.GetString("ERROR_FILE_DOESNT_EXIST") + ":\n" + stFile);
          textBox.Focus();
          textBox.Clear();
          return false;
        }
        return false;
      }
      return false;
    }

    //***************************************************************************************
    private void AddBandLabel(string stLabel)
    {
      if (stLabel != null)
      {
        System.Windows.Forms.ListViewItem listViewItem = new System.Windows.Forms.ListViewItem(stLabel);
        listViewItem.SubItems.Add("");
        listViewItem.SubItems.Add("");
        ListViewBands.Items.Add(listViewItem);
      }
    }

    //***************************************************************************************
    private void UpdateBandList(TargetColorSpaceENUM eiColorSpace)
    {
      // RGB always means three rows, discarding any count set earlier under multispectral; going
      // back to multispectral therefore starts from three.
      if (eiColorSpace == TargetColorSpaceENUM.RGB)
      {
        m_iNumBands = 3;
      }

      int iListViewCount = ListViewBands.Items.Count;
      int iListLabelCount = m_iNumBands;

      if (iListViewCount < iListLabelCount)
      {
        // New rows get empty File Name and Segment columns; for example going from 3 rows to 5
        // appends two blank rows at indexes 3 and 4.
        for (int i = iListViewCount; i < m_iNumBands; i++)
        {
          AddBandLabel("");
        }
      }
      else if (iListViewCount > iListLabelCount)
      {
        // Rows are removed from the end: with 5 rows and 3 bands, i = 5 removes index 4 and i = 4
        // removes index 3, leaving indexes 0 to 2.
        for (int i = iListViewCount; i > m_iNumBands; i--)
        {
          int j = i-1;
          ListViewBands.Items.RemoveAt(j);
        }
      }

      // label the list
      if (eiColorSpace == TargetColorSpaceENUM.RGB)
      {
        // Indexes 0 to 2 exist here because the RGB case set the count to 3 above.
        ListViewBands.Items[0].Text = Strings.GetString("LIST_TRANSPARENCY_RED");
        ListViewBands.Items[1].Text = Strings.GetString("LIST_TRANSPARENCY_GREEN");
        ListViewBands.Items[2].Text = Strings.GetString("LIST_TRANSPARENCY_BLUE");
      }
      else if (eiColorSpace == TargetColorSpaceENUM.MULTISPECTRAL)
      {
        for (int i = 0; i < m_iNumBands; i++)
        {
          // Labels are 1-based, so row index 0 reads as the band text followed by 1.
          int iBand = i+1;
          string stLabel = string.Format("{0} {1}", Strings.GetString("LIST_TRANSPARENCY_BAND"), 
            iBand);
          ListViewBands.Items[i].Text = stLabel;
        }
      }
      // Removed rows may have held the widest file name, so the column width is recomputed after
      // every rebuild.
      ResetListViewWidth();
    }

    //***************************************************************************************
    private void UpdateBandList()
    {
      UpdateBandList(global::Module1.GetSelectedColorSpace(ComboColorSpace));
    }

    //***************************************************************************************
    private void AdjustListViewWidth(string stText)
    {
      // Index 1 is the File Name column.
      JobListWrapper.AdjustListViewWidth(ListViewBands, stText, 1);
    }

    //***************************************************************************************
    private void ResetListViewWidth()
    {
      // Shrinking to the floor first and then passing each non-empty name lets the column end up
      // fitted to the names still listed.
      ListViewBands.Columns[1].Width = m_iMinimumListViewWidth;

      int iCount = ListViewBands.Items.Count;
      for (int i = 0; i < iCount; i++)
      {
        string stText = ListViewBands.Items[i].SubItems[1].Text;
        if (stText != null)
        {
          if (stText.Length > 0)
          {
            JobListWrapper.AdjustListViewWidth(ListViewBands, stText, 1);
          }
        }
      }
    }

    //***************************************************************************************
    private void UpdateEditNumBandsButton()
    {
      if (global::Module1.GetSelectedColorSpace(ComboColorSpace) == TargetColorSpaceENUM.MULTISPECTRAL)
      {
        BtnEditNumBands.Enabled = true;
      }
      else
      {
        BtnEditNumBands.Enabled = false;
      }
    }

    //***************************************************************************************
    private void UpdateEditFileNameButton()
    {
      if (ListViewBands.SelectedItems.Count == 1)
      {
        BtnEditFileName.Enabled = true;
      }
      else
      {
        BtnEditFileName.Enabled = false;
      }
    }

    //***************************************************************************************
    private void UpdateSelectImageSegmentButton()
    {
      // Needs a Segment column that parses to a positive number, so rows without a segment (empty
      // or the no-segment text) leave this button disabled.
      if (ListViewBands.SelectedItems.Count == 1
        && GetSelectedImageSegment() > 0)
      {
        BtnImageSegment.Enabled = true;
      }
      else
      {
        BtnImageSegment.Enabled = false;
      }
    }

    //***************************************************************************************
    private string GetSelectedFileName()
    {
      if (ListViewBands.SelectedItems.Count == 1)
      {
        // Column 1 is the File Name; null means no single row is selected, which callers treat
        // like an empty name.
        return ListViewBands.SelectedItems[0].SubItems[1].Text;
      }
      return null;
    }

    //***************************************************************************************
    private void BtnImageSegment_Click(object sender, System.EventArgs e)
    {
      string stFileName = GetSelectedFileName();
      if (stFileName == null || stFileName.Length == 0)
        return;

      // The file is opened as NITF; any result that is not an NITF raster source is reported with
      // the file-does-not-exist message.
      MNITFRasterSource nitfSource = MDataSource.create(stFileName, MDataSource.FileFormat.NITF) as MNITFRasterSource;
      if (nitfSource == null)
      {
        Globals.ShowErrorMessage(Strings.GetString("ERROR_FILE_DOESNT_EXIST") + ":\n" + stFileName);
        return;
      }

      // The band's current segment is the only active one when the chooser opens.
      int iImageSegment = GetSelectedImageSegment();
      var segments = nitfSource.Segments;
      // The stored segment is 1-based and i is 0-based: with Segment text 2 only segments[1] is
      // active, and with 0 none is.
      for (int i = 0; i < segments.Length; i++)
        segments[i].Active = (i == iImageSegment - 1);

      var dlg = new gxcommon_wpf.GxMultiSegmentSelect(nitfSource);
      // Setting the WPF window's owner to this form's handle keeps the chooser tied to this dialog
      // while it is shown.
      var windowInteropHelper = new System.Windows.Interop.WindowInteropHelper(dlg);
      windowInteropHelper.Owner = this.Handle;
      if ((bool)dlg.ShowDialog())
      {
        // One band takes one segment: the first one chosen.
        for (int i = 0; i < segments.Length; i++)
        {
          if (segments[i].Active)
          {
            // Stored back 1-based; if the user leaves no segment active, the row and m_bDirty stay
            // unchanged.
            ListViewBands.SelectedItems[0].SubItems[2].Text = Convert.ToString(i + 1);
            m_bDirty = true;
            break;
          }
        }
      }
    }

    //***************************************************************************************
    private int GetSelectedImageSegment()
    {
      // 0 when no single row is selected or the row has no segment (empty or stNOSEGMENT).
      int iImageSegment = 0;
      if (ListViewBands.SelectedItems.Count == 1)
      {
        string stSegment = ListViewBands.SelectedItems[0].SubItems[2].Text;
        if (stSegment != stNOSEGMENT && !int.TryParse(stSegment, out iImageSegment))
          iImageSegment = 0;
      }
      return iImageSegment;
    }

    //***************************************************************************************
    private bool ValidateAndSave()
    {
      int iCount = ListViewBands.Items.Count;
      // Every source is created and checked before any push, so a failure on any row leaves
      // m_source untouched.
      MRasterSource[] sources = new MRasterSource[iCount];

      // Every band needs an existing, readable file; the first one that fails is selected and
      // nothing is stored.
      for (int i = 0; i < iCount; i++)
      {
        string stFile = ListViewBands.Items[i].SubItems[1].Text;
        if (stFile == null || stFile.Length == 0 || !System.IO.File.Exists(stFile))
        {
          ListViewBands.Items[i].Selected = true;
          Globals.ShowErrorMessage(string.Format("{0}:\n{1} {2}", Strings.GetString("ERROR_FILE_DOESNT_EXIST"), ListViewBands.Items[i].Text, stFile));
          return false;
        }

        // Unknown lets the data source layer pick the format from the file; a result that is not a
        // raster source rejects the row.
        sources[i] = MDataSource.create(stFile, MDataSource.FileFormat.Unknown) as MRasterSource;
        if (sources[i] == null)
        {
          ListViewBands.Items[i].Selected = true;
          Globals.ShowErrorMessage(string.Format("Could not complete your request because the file is not a recognized image format:\n{0}", stFile));
          return false;
        }

        int iImageSegment;
        MNITFRasterSource nitfSource = sources[i] as MNITFRasterSource;
        // Only NITF sources with a positive Segment column get their active segment set; other
        // sources keep whatever segment state they were created with.
        if (nitfSource != null && int.TryParse(ListViewBands.Items[i].SubItems[2].Text, out iImageSegment) && iImageSegment > 0)
        {
          var segments = nitfSource.Segments;
          for (int j = 0; j < segments.Length; j++)
            segments[j].Active = (j == iImageSegment - 1);
        }
      }

      // RGB maps to RGB; otherwise one row gives GRAYSCALE and more give Multiband, so
      // multispectral with one band becomes grayscale.
      if (global::Module1.GetSelectedColorSpace(ComboColorSpace) == TargetColorSpaceENUM.RGB)
        m_source.ColorSpace = ColorSpaceENUM.RGB;
      else
        m_source.ColorSpace = (iCount == 1) ? ColorSpaceENUM.GRAYSCALE : ColorSpaceENUM.Multiband;
      // Pushed in row order, so row 0 (red under RGB) is the first band of the composite.
      foreach (MRasterSource source in sources)
      {
        m_source.push(source);
      }
      return true;
    }

    public static int iLASTIMAGEFILTER = 0;
    /// <summary>
    /// Segment text that GetSelectedImageSegment treats as no segment, giving 0 without parsing.
    /// </summary>
    private static string stNOSEGMENT = "NA";
    /// <summary>
    /// True only inside InitializeControls.
    /// </summary>
    private bool m_bIgnoreChange;
    private MColorCompositeRasterSource m_source;
    /// <summary>
    /// Row count target for UpdateBandList; reset to 3 whenever RGB is applied.
    /// </summary>
    private int m_iNumBands;
    private int m_iMinimumListViewWidth;
    /// <summary>
    /// Set by every edit to files, segments, band count or color space; only BtnOK_Click reads it.
    /// </summary>
    private bool m_bDirty;
  }
}
