/*
 * A modal dialog that asks for the data-source format of a file whose extension is not recognised.
 * The constructor lists the FileFormat values and preselects the last answer. OK stores the choice
 * in the instance and in static fields. Those fields outlast the dialog, so a caller adding
 * several files can read GetApplyToAll and GetLastFileType and skip asking again until Reset.
 */
using System;
using System.Windows.Forms;
using GeoEngineCLR;

namespace Kepler
{
  /// <summary>
  /// Asks which kind of file a file is when its name does not tell. With several files being
  /// added, the answer can be applied to all of them; Reset forgets that answer.
  /// </summary>
  public partial class IdentifyFileTypeDlg : Form
  {
    private Label LabelFileType;
    private ComboBox ComboFileType;
    private CheckBox ChkApplyToAll;
    private Button BtnOK;
    private Button BtnCancel;

    /// <summary>
    /// These are static so the answer carries over to later dialog instances during the same batch
    /// of files.
    /// </summary>
    private static bool s_bApplyToAll = false;
    private static MDataSource.FileFormat s_eiLastFileType = MDataSource.FileFormat.Unknown;

    /// <summary>
    /// Stays Unknown when the dialog is cancelled, since only BtnOK_Click sets it.
    /// </summary>
    private MDataSource.FileFormat m_eiFileType;

    public IdentifyFileTypeDlg(string stExtension, bool bMultiple)
    {
      InitializeComponent();
      this.Icon = Globals.GetIcon();

      LabelFileType.Text = string.Format(LabelFileType.Text, stExtension);
      ChkApplyToAll.Visible = bMultiple;
      m_eiFileType = MDataSource.FileFormat.Unknown;

      // Every input kind except the unknown one and the mosaic (.pod) file; the last answer is
      // offered first.
      foreach (MDataSource.FileFormat eiFormat in Enum.GetValues(typeof(MDataSource.FileFormat)))
      {
        if (eiFormat != MDataSource.FileFormat.Unknown && eiFormat != MDataSource.FileFormat.MOS)
          ComboFileType.Items.Add(eiFormat);
      }
      // After Reset, or on first use, the last type is Unknown, which is not in the list.
      // SelectedIndex then stays -1, so the first entry is chosen instead.
      ComboFileType.SelectedItem = s_eiLastFileType;
      if (ComboFileType.SelectedIndex < 0)
        ComboFileType.SelectedIndex = 0;
    }

    private void InitializeComponent()
    {
      this.LabelFileType = new System.Windows.Forms.Label();
      this.ComboFileType = new System.Windows.Forms.ComboBox();
      this.ChkApplyToAll = new System.Windows.Forms.CheckBox();
      this.BtnOK = new System.Windows.Forms.Button();
      this.BtnCancel = new System.Windows.Forms.Button();
      this.SuspendLayout();
      this.LabelFileType.Location = new System.Drawing.Point(12, 9);
      this.LabelFileType.Size = new System.Drawing.Size(280, 20);
      this.LabelFileType.Text = "Select the type of the \"{0}\" file:";
      this.ComboFileType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.ComboFileType.Location = new System.Drawing.Point(12, 32);
      this.ComboFileType.Size = new System.Drawing.Size(280, 21);
      this.ChkApplyToAll.Location = new System.Drawing.Point(12, 60);
      this.ChkApplyToAll.Size = new System.Drawing.Size(280, 20);
      this.ChkApplyToAll.Text = "Apply to all files of unknown type";
      this.BtnOK.Location = new System.Drawing.Point(136, 88);
      this.BtnOK.Size = new System.Drawing.Size(75, 23);
      this.BtnOK.Text = "OK";
      this.BtnOK.Click += new System.EventHandler(this.BtnOK_Click);
      this.BtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.BtnCancel.Location = new System.Drawing.Point(217, 88);
      this.BtnCancel.Size = new System.Drawing.Size(75, 23);
      this.BtnCancel.Text = "Cancel";
      this.AcceptButton = this.BtnOK;
      this.CancelButton = this.BtnCancel;
      this.ClientSize = new System.Drawing.Size(304, 121);
      this.Controls.Add(this.LabelFileType);
      this.Controls.Add(this.ComboFileType);
      this.Controls.Add(this.ChkApplyToAll);
      this.Controls.Add(this.BtnOK);
      this.Controls.Add(this.BtnCancel);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Identify File Type";
      this.ResumeLayout(false);
    }

    private void BtnOK_Click(object sender, EventArgs e)
    {
      m_eiFileType = (MDataSource.FileFormat)ComboFileType.SelectedItem;
      s_eiLastFileType = m_eiFileType;
      // With a single file the checkbox is hidden, so apply-to-all is never set, even if the box
      // was left checked.
      s_bApplyToAll = ChkApplyToAll.Visible && ChkApplyToAll.Checked;
      this.DialogResult = DialogResult.OK;
      this.Close();
    }

    public MDataSource.FileFormat GetFileType()
    {
      return m_eiFileType;
    }

    public static bool GetApplyToAll()
    {
      return s_bApplyToAll;
    }

    public static MDataSource.FileFormat GetLastFileType()
    {
      return s_eiLastFileType;
    }

    public static void Reset()
    {
      s_bApplyToAll = false;
      s_eiLastFileType = MDataSource.FileFormat.Unknown;
    }
  }
}
