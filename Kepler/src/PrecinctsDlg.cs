/*
 * Edits JPEG 2000 precinct sizes for an encode job, one list row per resolution level, each
 * showing "W x H" or blank. The constructor counts levels from the image's larger side, fills the
 * rows from the job's "J2KPrecincts" value or the preferences, and sets the Use Precincts box,
 * with m_bIgnoreChange set so none of this counts as an edit. Edit and Clear act on the single
 * selected row and mark the dialog dirty; their enabled state follows the selection through
 * UpdateListViewSelection after each key or mouse release. OK reads every row back into
 * width,height pairs and writes both settings to the job.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;


namespace Kepler
{
	/// <summary>
	/// Summary description for PrecinctsDlg.
	/// </summary>
	public partial class PrecinctsDlg : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button BtnCancel;
		private System.Windows.Forms.Button BtnOK;
		private System.Windows.Forms.Button BtnClearPrecinct;
		private System.Windows.Forms.Button BtnEditPrecinct;
		private System.Windows.Forms.ListView	ListViewPrecincts;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.CheckBox ChkUsePrecincts;

		private System.ComponentModel.Container components = null;

		private bool			m_bIgnoreChange;
		private bool			m_bDirty;
		private EncodeSettings	m_encodeSettings;
		private SelectionProperties m_selection;
		private unsafe TelveLix.PrecinctParams* m_pPrecincts;
		private int			m_iNumLevels;

		/// <summary>
		/// Edits the precincts of the settings' jobs: one size per resolution level of the first
		/// job's image. Levels without a size of their own use the preferred size.
		/// </summary>
		public unsafe PrecinctsDlg(ref EncodeSettings settings, ref SelectionProperties selection)
		{
			InitializeComponent();
			this.Icon = Globals.GetIcon();
			m_encodeSettings = settings;
			m_selection = selection;
			m_pPrecincts = null;
			m_bIgnoreChange = true;

			// Each level halves the image, down to 64 pixels.
			m_iNumLevels = 6;
			ImageDims* dims = global::Module1.GetImageProps(m_encodeSettings.EncodeJob);
			if (dims != null)
			{
				m_iNumLevels = 1;
				// Example: for a 1000 x 600 image the loop starts at 1000 and adds levels for 500,
				// 250 and 125, then stops because 62 is below 64, giving 4 levels; the count never
				// exceeds 32.
				for (int iSize = Math.Max(dims->width, dims->height); iSize / 2 >= 64 && m_iNumLevels < 32; iSize /= 2)
					m_iNumLevels++;
			}

			// Stored sizes are used only when all selected jobs agree; otherwise every row starts
			// blank.
			bool bSame = (m_selection.eiMSJ2KPrecincts == MultiStateENUM.MST_SAME);
			// Kept as "width,height" per level, in level order.
			string[] sizes = JobListWrapper.GetEncodeValue(m_encodeSettings.EncodeJob, "J2KPrecincts", "").Split(',');
			// Example: "256,256,128,128" gives level 0 256 x 256, level 1 128 x 128, and the
			// preferred size for later levels; an empty value splits into one empty entry, so
			// every level gets the preferred size.
			for (int i = 0; i < m_iNumLevels; i++)
			{
				ListViewPrecincts.Items.Add(Convert.ToString(i));
				if (!bSame)
					SetPrecinctText(i, 0, 0);
				else if (2 * i + 1 < sizes.Length)
					SetPrecinctText(i, int.Parse(sizes[2 * i]), int.Parse(sizes[2 * i + 1]));
				else
					SetPrecinctText(i, Globals.PREFS.iJ2KPrecinctsWidth, Globals.PREFS.iJ2KPrecinctsHeight);
			}
			// This runs while m_bIgnoreChange is still true, so ChkUsePrecincts_CheckStateChanged
			// neither marks the dialog dirty nor touches the list; the list is enabled by hand
			// below.
			Module1.ApplyCheckBoxState(ChkUsePrecincts, m_selection.eiMSJ2KUsePrecincts,
				JobListWrapper.GetEncodeValue(m_encodeSettings.EncodeJob, "J2KUsePrecincts", Globals.PREFS.bJ2KUsePrecincts));
			ListViewPrecincts.Enabled = (ChkUsePrecincts.CheckState == CheckState.Checked);
			BtnEditPrecinct.Enabled = false;
			BtnClearPrecinct.Enabled = false;

			m_bIgnoreChange = false;
			m_bDirty = false;
		}

		/// <summary>
		/// Width and height of a row ("W x H"); 0 for a row without a size.
		/// </summary>
		private void GetPrecinctSize(int index, out int iWidth, out int iHeight)
		{
			iWidth = iHeight = 0;
			ListViewItem item = this.ListViewPrecincts.Items[index];
			// A blank row, or text that is not two integers around 'x', yields 0, 0.
			if (item.SubItems.Count > 1)
			{
				string[] parts = item.SubItems[1].Text.Split('x');
				if (parts.Length != 2 || !int.TryParse(parts[0].Trim(), out iWidth) || !int.TryParse(parts[1].Trim(), out iHeight))
					iWidth = iHeight = 0;
			}
		}

		/// <summary>
		/// Precinct sides are powers of two up to 32768.
		/// </summary>
		private static bool IsValidPrecinctSide(int iValue)
		{
			// x & (x - 1) clears the lowest set bit, so it is 0 only for a power of two: 256 & 255
			// is 0, but 96 & 95 is 64.
			return iValue > 0 && iValue <= 32768 && (iValue & (iValue - 1)) == 0;
		}

		private void BtnEditPrecinct_Click(object sender, System.EventArgs e)
		{
			if (ListViewPrecincts.SelectedItems.Count != 1)
				return;
			int index = ListViewPrecincts.SelectedIndices[0];
			int iWidth, iHeight;
			GetPrecinctSize(index, out iWidth, out iHeight);
			string stDefault = (iWidth > 0) ? string.Format("{0} x {1}", iWidth, iHeight) : "";
			string stValue = Microsoft.VisualBasic.Interaction.InputBox(Strings.GetString("PRECINCT_SIZE_PROMPT"), this.Text, stDefault);
			// Cancel gives an empty answer and changes nothing.
			if (stValue.Trim().Length == 0)
				return;
			// Either 'x' or 'X' separates the sides, and spaces around them are trimmed, so
			// "128X64" is accepted.
			string[] parts = stValue.Split('x', 'X');
			if (parts.Length != 2 || !int.TryParse(parts[0].Trim(), out iWidth) || !int.TryParse(parts[1].Trim(), out iHeight) ||
				!IsValidPrecinctSide(iWidth) || !IsValidPrecinctSide(iHeight))
			{
				Module1.ShowMessageBoxWithLabel(Strings.GetString("VAL_INVALIDPRECINCT_MSG"), Strings.GetString("VAL_INVALIDVALUE_LABEL"));
				return;
			}
			SetPrecinctText(index, iWidth, iHeight);
			m_bDirty = true;
			// Refreshes the buttons, since the row may have gone from blank to a size.
			UpdateListViewSelection();
		}

		private void BtnClearPrecinct_Click(object sender, System.EventArgs e)
		{
			if (ListViewPrecincts.SelectedItems.Count != 1)
				return;
			SetPrecinctText(ListViewPrecincts.SelectedIndices[0], 0, 0);
			m_bDirty = true;
			UpdateListViewSelection();
		}

		/// <summary>
		/// The sizes go to the settings as width and height per level; OK without a change is a
		/// cancel.
		/// </summary>
		private void BtnOK_Click(object sender, System.EventArgs e)
		{
			if (!m_bDirty)
			{
				BtnCancel_Click(sender, e);
				return;
			}
			// There are two entries per row in level order, and a blank row is written as 0,0:
			// rows 64 x 64, blank and 32 x 32 give "64,64,0,0,32,32".
			int[] sizes = new int[2 * ListViewPrecincts.Items.Count];
			for (int i = 0; i < ListViewPrecincts.Items.Count; i++)
				GetPrecinctSize(i, out sizes[2 * i], out sizes[2 * i + 1]);
			// The sizes are written as well as the flag, even when the box is unchecked.
			JobListWrapper.SetEncodeValue(m_encodeSettings.EncodeJob, "J2KUsePrecincts", ChkUsePrecincts.Checked);
			JobListWrapper.SetEncodeValue(m_encodeSettings.EncodeJob, "J2KPrecincts", string.Join(",", sizes));
			m_selection.eiMSJ2KUsePrecincts = MultiStateENUM.MST_SAME;
			m_selection.eiMSJ2KPrecincts = MultiStateENUM.MST_SAME;
			m_selection.bJ2KUsePrecinctsDirty = true;
			m_selection.bJ2KPrecinctsDirty = true;
			DialogResult = DialogResult.OK;
			Close();
		}

		private void InitializeComponent()
		{
			this.BtnCancel = new System.Windows.Forms.Button();
			this.BtnOK = new System.Windows.Forms.Button();
			this.BtnClearPrecinct = new System.Windows.Forms.Button();
			this.BtnEditPrecinct = new System.Windows.Forms.Button();
			this.ListViewPrecincts = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.ChkUsePrecincts = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// BtnCancel
			// 
			this.BtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.BtnCancel.Location = new System.Drawing.Point(188, 205);
			this.BtnCancel.Name = "BtnCancel";
			this.BtnCancel.Size = new System.Drawing.Size(100, 23);
			this.BtnCancel.TabIndex = 11;
			this.BtnCancel.Text = "Cancel";
			this.BtnCancel.UseVisualStyleBackColor = true;
			this.BtnCancel.Click += new System.EventHandler(this.BtnCancel_Click);
			// 
			// BtnOK
			// 
			this.BtnOK.Location = new System.Drawing.Point(188, 176);
			this.BtnOK.Name = "BtnOK";
			this.BtnOK.Size = new System.Drawing.Size(100, 23);
			this.BtnOK.TabIndex = 10;
			this.BtnOK.Text = "OK";
			this.BtnOK.UseVisualStyleBackColor = true;
			this.BtnOK.Click += new System.EventHandler(this.BtnOK_Click);
			// 
			// BtnClearPrecinct
			// 
			this.BtnClearPrecinct.Location = new System.Drawing.Point(188, 65);
			this.BtnClearPrecinct.Name = "BtnClearPrecinct";
			this.BtnClearPrecinct.Size = new System.Drawing.Size(100, 23);
			this.BtnClearPrecinct.TabIndex = 9;
			this.BtnClearPrecinct.Text = "&Clear Precinct";
			this.BtnClearPrecinct.UseVisualStyleBackColor = true;
			this.BtnClearPrecinct.Click += new System.EventHandler(this.BtnClearPrecinct_Click);
			// 
			// BtnEditPrecinct
			// 
			this.BtnEditPrecinct.Location = new System.Drawing.Point(188, 36);
			this.BtnEditPrecinct.Name = "BtnEditPrecinct";
			this.BtnEditPrecinct.Size = new System.Drawing.Size(100, 23);
			this.BtnEditPrecinct.TabIndex = 8;
			this.BtnEditPrecinct.Text = "&Edit Precinct...";
			this.BtnEditPrecinct.UseVisualStyleBackColor = true;
			this.BtnEditPrecinct.Click += new System.EventHandler(this.BtnEditPrecinct_Click);
			// 
			// ListViewPrecincts
			// 
			this.ListViewPrecincts.AutoArrange = false;
			this.ListViewPrecincts.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
			this.ListViewPrecincts.FullRowSelect = true;
			this.ListViewPrecincts.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.ListViewPrecincts.HideSelection = false;
			this.ListViewPrecincts.Location = new System.Drawing.Point(10, 36);
			this.ListViewPrecincts.MultiSelect = false;
			this.ListViewPrecincts.Name = "ListViewPrecincts";
			this.ListViewPrecincts.Size = new System.Drawing.Size(164, 191);
			this.ListViewPrecincts.TabIndex = 7;
			this.ListViewPrecincts.UseCompatibleStateImageBehavior = false;
			this.ListViewPrecincts.View = System.Windows.Forms.View.Details;
			this.ListViewPrecincts.DoubleClick += new System.EventHandler(this.ListViewPrecincts_DoubleClick);
			this.ListViewPrecincts.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ListViewPrecincts_KeyUp);
			this.ListViewPrecincts.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ListViewPrecincts_MouseUp);
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "Precinct";
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "Size";
			this.columnHeader2.Width = 100;
			// 
			// ChkUsePrecincts
			// 
			this.ChkUsePrecincts.Location = new System.Drawing.Point(10, 8);
			this.ChkUsePrecincts.Name = "ChkUsePrecincts";
			this.ChkUsePrecincts.Size = new System.Drawing.Size(95, 20);
			this.ChkUsePrecincts.TabIndex = 6;
			this.ChkUsePrecincts.Text = "Use Precincts";
			this.ChkUsePrecincts.CheckStateChanged += new System.EventHandler(this.ChkUsePrecincts_CheckStateChanged);
			// 
			// PrecinctsDlg
			// 
			this.AcceptButton = this.BtnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.BtnCancel;
			this.ClientSize = new System.Drawing.Size(298, 240);
			this.Controls.Add(this.BtnCancel);
			this.Controls.Add(this.BtnOK);
			this.Controls.Add(this.BtnClearPrecinct);
			this.Controls.Add(this.BtnEditPrecinct);
			this.Controls.Add(this.ListViewPrecincts);
			this.Controls.Add(this.ChkUsePrecincts);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PrecinctsDlg";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Precincts Editor";
			this.ResumeLayout(false);

		}

		private void BtnCancel_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		private void ChkUsePrecincts_CheckStateChanged(object sender, System.EventArgs e)
		{
			if (!m_bIgnoreChange)
			{
				// Checking re-enables only the list; Edit and Clear wait for the next selection
				// update.
				if (ChkUsePrecincts.CheckState == CheckState.Checked)
				{
					this.ListViewPrecincts.Enabled = true;
				}
				else
				{
					this.ListViewPrecincts.Enabled = false;
					this.BtnClearPrecinct.Enabled = false;
					this.BtnEditPrecinct.Enabled = false;
				}

				// Any user toggle counts as a change, even one back to the starting state.
				m_bDirty = true;
			}
		}

		private void ListViewPrecincts_DoubleClick(object sender, System.EventArgs e)
		{
			this.BtnEditPrecinct_Click(sender, e);
		}

		private void ListViewPrecincts_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			UpdateListViewSelection();
		}

		private void ListViewPrecincts_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			UpdateListViewSelection();
		}

		private void SetPrecinctText(int index, int iWidth, int iHeight)
		{
			string strText = "";
			if (iWidth > 0 && iHeight > 0)
			{
				strText = string.Format("{0} x {1}", iWidth, iHeight);
			}

			// Rows made by the constructor have no size sub-item until the first call adds one;
			// later calls overwrite it.
			if (this.ListViewPrecincts.Items[index].SubItems.Count <= 1)
				this.ListViewPrecincts.Items[index].SubItems.Add(strText);
			else
				this.ListViewPrecincts.Items[index].SubItems[1].Text = strText;
		}

		private void UpdateListViewSelection()
		{
			// During construction nothing is changed, so the buttons keep the states the
			// constructor set.
			if (!m_bIgnoreChange)
			{
				bool bEnableEdit = true;
				bool bEnableClear = true;

				if (ListViewPrecincts.SelectedItems.Count != 1)
				{
					bEnableEdit = false;
					bEnableClear = false;
				}
				else
				{
					// Clear stays disabled for a row whose size text is blank.
					if (ListViewPrecincts.SelectedItems[0].SubItems.Count == 2)
					{
						bEnableClear = ((ListViewPrecincts.SelectedItems[0].SubItems[1].Text.Length == 0) ? false : true);
					}
				}

				this.BtnEditPrecinct.Enabled = bEnableEdit;
				this.BtnClearPrecinct.Enabled = bEnableClear;
			}
		}

		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose(
			[MarshalAs( UnmanagedType.U1 )] 
			bool disposing)
		{
			if (disposing)
			{
				try
				{
					if (this.components != null)
					{
						this.components.Dispose();
					}
				}
				finally
				{
					base.Dispose(true);
				}
			}
			else
			{
				base.Dispose(false);
			}
		}
	}
}
