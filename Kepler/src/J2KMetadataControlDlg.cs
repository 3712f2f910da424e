/*
 * Edits the GMLJP2 settings of an encode job: whether to write a GML metadata box and which GML
 * data file to use. Load copies the job's values into the controls while m_bIgnoreChange is set,
 * so the change handlers only flag edits the user makes. Checking the box enables the file
 * controls. OK checks a changed, non-empty file path, writes back only the values the user
 * changed, and marks them in the SelectionProperties as the same for all jobs and dirty.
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
	/// Summary description for J2KMetadataControl.
	/// </summary>
	public partial class J2KMetadataControlDlg : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button BtnCancel;
		private System.Windows.Forms.Button BtnOK;
		private System.Windows.Forms.CheckBox ChkMetadataGML;
		private System.Windows.Forms.Label LabelGMLData;
		private System.Windows.Forms.TextBox EditGMLData;
		private System.Windows.Forms.Button BtnBrowseGMLData;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// While true, change handlers skip the dirty flags; Load sets it around filling the
		/// controls.
		/// </summary>
		private bool			m_bIgnoreChange;
		private bool m_bLTIDirty;
		private bool m_bWorldFileDirty;
		private bool m_bGeoTIFFDirty;
		private bool m_bGMLDirty;
		/// <summary>
		/// Set by any text change after Load, typed or from Browse; it only counts while the edit
		/// box is enabled.
		/// </summary>
		private bool m_bGMLDataDirty;
		private EncodeSettings	m_encodeSettings;
		private SelectionProperties m_selection;


		public J2KMetadataControlDlg(ref EncodeSettings settings, ref SelectionProperties selection)
		{
			// If building the controls fails, the half-built form is disposed and the exception is
			// rethrown unchanged.
			try
			{
				InitializeComponent();

				// Variables
				m_encodeSettings = settings;
				m_selection = selection;
			}
			catch( Exception )
			{
				Dispose();
				throw;
			}
		}

		private void InitializeComponent()
		{
			this.BtnCancel = new System.Windows.Forms.Button();
			this.BtnOK = new System.Windows.Forms.Button();
			this.ChkMetadataGML = new System.Windows.Forms.CheckBox();
			this.LabelGMLData = new System.Windows.Forms.Label();
			this.EditGMLData = new System.Windows.Forms.TextBox();
			this.BtnBrowseGMLData = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// BtnCancel
			// 
			this.BtnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.BtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.BtnCancel.Location = new System.Drawing.Point(208, 107);
			this.BtnCancel.Name = "BtnCancel";
			this.BtnCancel.Size = new System.Drawing.Size(75, 23);
			this.BtnCancel.TabIndex = 1;
			this.BtnCancel.Text = "Cancel";
			this.BtnCancel.UseVisualStyleBackColor = true;
			this.BtnCancel.Click += new System.EventHandler(this.BtnCancel_Click);
			// 
			// BtnOK
			// 
			this.BtnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.BtnOK.Location = new System.Drawing.Point(125, 107);
			this.BtnOK.Name = "BtnOK";
			this.BtnOK.Size = new System.Drawing.Size(75, 23);
			this.BtnOK.TabIndex = 0;
			this.BtnOK.Text = "OK";
			this.BtnOK.UseVisualStyleBackColor = true;
			this.BtnOK.Click += new System.EventHandler(this.BtnOK_Click);
			// 
			// ChkMetadataGML
			// 
			this.ChkMetadataGML.Location = new System.Drawing.Point(12, 12);
			this.ChkMetadataGML.Name = "ChkMetadataGML";
			this.ChkMetadataGML.Size = new System.Drawing.Size(200, 24);
			this.ChkMetadataGML.TabIndex = 3;
			this.ChkMetadataGML.Text = "Write GMLJP2 metadata box";
			this.ChkMetadataGML.CheckStateChanged += new System.EventHandler(this.ChkMetadataGML_CheckStateChanged);
			// 
			// LabelGMLData
			// 
			this.LabelGMLData.Location = new System.Drawing.Point(8, 37);
			this.LabelGMLData.Name = "LabelGMLData";
			this.LabelGMLData.Size = new System.Drawing.Size(167, 23);
			this.LabelGMLData.TabIndex = 11;
			this.LabelGMLData.Text = "GML Data File:";
			this.LabelGMLData.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// EditGMLData
			// 
			this.EditGMLData.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.EditGMLData.Location = new System.Drawing.Point(11, 60);
			this.EditGMLData.Name = "EditGMLData";
			this.EditGMLData.Size = new System.Drawing.Size(191, 20);
			this.EditGMLData.TabIndex = 12;
			this.EditGMLData.TextChanged += new System.EventHandler(this.EditGMLData_TextChanged);
			// 
			// BtnBrowseGMLData
			// 
			this.BtnBrowseGMLData.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.BtnBrowseGMLData.Location = new System.Drawing.Point(208, 59);
			this.BtnBrowseGMLData.Name = "BtnBrowseGMLData";
			this.BtnBrowseGMLData.Size = new System.Drawing.Size(75, 20);
			this.BtnBrowseGMLData.TabIndex = 13;
			this.BtnBrowseGMLData.Text = "Browse...";
			this.BtnBrowseGMLData.UseVisualStyleBackColor = true;
			this.BtnBrowseGMLData.Click += new System.EventHandler(this.BtnBrowseGMLData_Click);
			// 
			// J2KMetadataControlDlg
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.BtnCancel;
			this.ClientSize = new System.Drawing.Size(295, 137);
			this.Controls.Add(this.BtnBrowseGMLData);
			this.Controls.Add(this.EditGMLData);
			this.Controls.Add(this.BtnCancel);
			this.Controls.Add(this.LabelGMLData);
			this.Controls.Add(this.BtnOK);
			this.Controls.Add(this.ChkMetadataGML);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "J2KMetadataControlDlg";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "GMLJP2 Metadata";
			this.Load += new System.EventHandler(this.J2KMetadataControlDlg_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		/// <summary>
		/// Shows the jobs' GML setting (the preference when they have none) and data file.
		/// </summary>
		private void J2KMetadataControlDlg_Load(object sender, System.EventArgs e)
		{
			m_bIgnoreChange = true;
			Module1.ApplyCheckBoxState(ChkMetadataGML, m_selection.eiMSJ2KMetadataGML,
				JobListWrapper.GetEncodeValue(m_encodeSettings.EncodeJob, "J2KMetadataGML", Globals.PREFS.bJ2KMetadataGML));
			// The file is shown only when all selected jobs share one data file (MST_SAME); a
			// mixed selection starts blank.
			EditGMLData.Text = (m_selection.eiMSJ2KGMLDataFile == MultiStateENUM.MST_SAME) ?
				JobListWrapper.GetEncodeValue(m_encodeSettings.EncodeJob, "J2KGMLDataFile", "") : "";
			RefreshGMLJP2Controls();
			// Cleared after filling, because the flags track only edits made after Load.
			m_bGMLDirty = false;
			m_bGMLDataDirty = false;
			m_bIgnoreChange = false;
		}

		private void BtnBrowseGMLData_Click(object sender, System.EventArgs e)
		{
			using (OpenFileDialog dlg = new OpenFileDialog())
			{
				dlg.CheckFileExists = true;
				dlg.Filter = Strings.GetString("ALL_FILTER");
				dlg.FileName = EditGMLData.Text;
				// Accepting a file writes it into the edit box, which fires TextChanged and marks
				// the data file dirty.
				if (dlg.ShowDialog(this) == DialogResult.OK)
					EditGMLData.Text = dlg.FileName;
			}
		}

		/// <summary>
		/// A GML data file that is given must exist. OK without a change is a cancel.
		/// </summary>
		private void BtnOK_Click(object sender, System.EventArgs e)
		{
			// With nothing changed since Load, the dialog closes with Cancel and the job is left
			// as is.
			if (!IsDirty())
			{
				BtnCancel_Click(sender, e);
				return;
			}
			string stFile = EditGMLData.Text.Trim();
			// An empty path passes and is stored as ""; a non-empty one must name an existing
			// file, or the dialog stays open with focus on the edit box.
			if (EditGMLData.Enabled && m_bGMLDataDirty && stFile.Length > 0 && !System.IO.File.Exists(stFile))
			{
				Module1.ShowErrorAndFocus(Strings.GetString("VAL_INVALIDGMLFILE_MSG"), Strings.GetString("VAL_INVALIDVALUE_LABEL"), EditGMLData);
				return;
			}
			// An Indeterminate box, left mixed across jobs, is not written.
			if (m_bGMLDirty && ChkMetadataGML.CheckState != CheckState.Indeterminate)
			{
				JobListWrapper.SetEncodeValue(m_encodeSettings.EncodeJob, "J2KMetadataGML", ChkMetadataGML.Checked);
				m_selection.eiMSJ2KMetadataGML = MultiStateENUM.MST_SAME;
				m_selection.bJ2KMetadataGMLDirty = true;
			}
			if (EditGMLData.Enabled && m_bGMLDataDirty)
			{
				JobListWrapper.SetEncodeValue(m_encodeSettings.EncodeJob, "J2KGMLDataFile", stFile);
				m_selection.eiMSJ2KGMLDataFile = MultiStateENUM.MST_SAME;
				m_selection.bJ2KGMLDataFileDirty = true;
			}
			DialogResult = DialogResult.OK;
			Close();
		}

		private void BtnCancel_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}


		private void ChkMetadataGeoTIFF_CheckStateChanged(object sender, System.EventArgs e)
		{
			if (!m_bIgnoreChange)
			{
				m_bGeoTIFFDirty = true;
			}
		}

		private void ChkMetadataGML_CheckStateChanged(object sender, System.EventArgs e)
		{
			if (!m_bIgnoreChange)
			{
				m_bGMLDirty = true;
			}

			RefreshGMLJP2Controls();
		}

		private void ChkMetadataLTI_CheckStateChanged(object sender, System.EventArgs e)
		{
			if (!m_bIgnoreChange)
			{
				m_bLTIDirty = true;
			}
		}

		private void ChkMetadataWorldFile_CheckStateChanged(object sender, System.EventArgs e)
		{
			if (!m_bIgnoreChange)
			{
				m_bWorldFileDirty = true;
			}
		}

		private void EditGMLData_TextChanged(object sender, System.EventArgs e)
		{
			if (!m_bIgnoreChange)
			{
				m_bGMLDataDirty = true;
			}
		}

		[return: MarshalAs( UnmanagedType.U1 )]
		private bool IsDirty()
		{
			// A changed data file counts only while its controls are enabled, so a path typed
			// before unchecking the box does not make OK save.
			return m_bLTIDirty || m_bWorldFileDirty || m_bGeoTIFFDirty || m_bGMLDirty || (EditGMLData.Enabled && m_bGMLDataDirty);
		}

		private void RefreshGMLJP2Controls()
		{
			// The file controls are enabled only for a fully checked box; Indeterminate disables
			// them just as Unchecked does.
			bool bEnable = ChkMetadataGML.Enabled && (ChkMetadataGML.CheckState == CheckState.Checked);
			LabelGMLData.Enabled = bEnable;
			EditGMLData.Enabled = bEnable;
			BtnBrowseGMLData.Enabled = bEnable;
		}

		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose(
			[MarshalAs( UnmanagedType.U1 )] 
			bool disposing)
		{
			// components is disposed first, and finally makes the base disposal run even if that
			// throws.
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
