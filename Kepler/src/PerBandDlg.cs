/*
 * Runs a modal dialog in which the user picks which source bands of an encode go to the output, in
 * what order, and with what compression ratio per output band, plus an optional RGB color
 * transform on the first three. The constructor builds a job list from the caller's jobs and
 * derives pixel parameters, settings and selection state from it. InitializePerBandDlg then fills
 * the output list from the stored band map and per-band ratio string, and puts every remaining
 * band into the input list. Move, reorder and apply handlers edit PerBandObject items in the two
 * list views and set dirty flags. On OK, a validated and changed output list is written back as a
 * band map and ratio string, and the caller reads the result through Jobs.
 */
#region

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GeoEngineCLR;

#endregion

namespace Kepler
{
	/// <summary>
	/// Summary description for PerBandDlg.
	/// </summary>
	public partial class PerBandDlg : Form
	{
		private Button BtnCancel;
		private Button BtnOK;
		private CheckBox checkBoxColorTransform;
		private Button buttonMoveRight;
		private Button buttonMoveLeft;
		private Button buttonMoveAllRight;
		private Button buttonMoveAllLeft;
		private Button buttonMoveUp;
		private Button buttonMoveDown;
		private Label labelEncodingRatio;
		private TextBox textBoxEncodingRatio;
		private Label labelToOne;
		private CheckBox checkBoxLossless;
		private Button buttonApplyToSelected;
		private Button buttonApplyToAll;
		private ListView listViewInput;
		private ColumnHeader columnHeaderOutputBand;
		private ListView listViewOutput;
		private ColumnHeader columnHeaderOutputSrc;
		private ColumnHeader columnHeaderOutputRatio;
		private GroupBox groupBoxOutputs;
		private GroupBox groupBoxInputs;
		private Label labelOutputListView;
		private ColumnHeader columnHeaderOutputOrder;
		private ColumnHeader columnHeaderEncodeRatio;
		private ColumnHeader columnHeaderSourceBand;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components;
		/// <summary>
		/// List produced by StaticMethods.DeepCopy from the caller's jobs; every later edit and the
		/// Jobs property use this list.
		/// </summary>
		private List<MEncodeJob> m_jobs;
		private MultiPixelParams m_pixelParams;
		private EncodeSettings m_settings;
		private SelectionProperties m_selection;
		/// <summary>
		/// True only while InitializePerBandDlg sets controls, so
		/// checkBoxColorTransform_CheckedChanged does not mark the color transform as changed when
		/// the stored value is loaded.
		/// </summary>
		private bool m_bIgnoreChange = false;
		/// <summary>
		/// Set while items are moved so the two ItemSelectionChanged handlers skip RefreshButtons
		/// for each intermediate selection change; each move method calls RefreshButtons once at
		/// the end.
		/// </summary>
		private bool m_bMovingItems;
		/// <summary>
		/// Initial output entries, either from Deserialize or built from the band map; read only by
		/// PopulateOutputBandList.
		/// </summary>
		private PerBandObject[] m_outputBandList;


		private PerBandDlg()
		{
		}

		public PerBandDlg(IList<MEncodeJob> jobs)
		{
			// Stays false if any step below throws, so the finally block disposes the half-built
			// form before the exception leaves the constructor.
			bool success = false;

			try
			{
				//
				// Required for Windows Form Designer support
				//
				InitializeComponent();
				Icon = Globals.GetIcon();
				// The designer size becomes the smallest size the dialog can take.
				MinimumSize = Size;
				m_jobs = StaticMethods.DeepCopy(jobs);
				m_pixelParams = new MultiPixelParams(m_jobs);
				m_settings = new EncodeSettings();
				m_selection = new SelectionProperties();
				// Fills m_settings and m_selection from the jobs; InitializePerBandDlg reads both,
				// so this has to run before it.
				JobListWrapper.SetupSelectionState(m_jobs, m_settings, m_selection);

				var selection = m_selection;
				// Floating-point inputs with only MG4 jobs get no ratio controls; the same
				// condition sets bQuantized for every band in InitializePerBandDlg.
				if (selection.bAllInputsAreFloatingPoint && selection.HasOnlyMG4Jobs())
				{
					labelEncodingRatio.Visible = false;
					labelToOne.Visible = false;
					textBoxEncodingRatio.Visible = false;
					checkBoxLossless.Visible = false;
				}

				m_bMovingItems = false;

				// Replaces the default text sort with the comparer on column 2, the "Band" column
				// shown first through DisplayIndex 0. It is set before the list is filled, so
				// bands returned from the output are placed by that comparer.
				listViewInput.ListViewItemSorter = new ListViewNumericItemComparer(2, SortOrder.Ascending);
				InitializePerBandDlg();
				success = true;
			}
			finally
			{
				if (!success)
				{
					base.Dispose(true);
				}
			}
		}

		public List<MEncodeJob> Jobs
		{
			get
			{
				return m_jobs;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PerBandDlg));
			this.BtnCancel = new System.Windows.Forms.Button();
			this.BtnOK = new System.Windows.Forms.Button();
			this.checkBoxColorTransform = new System.Windows.Forms.CheckBox();
			this.buttonMoveRight = new System.Windows.Forms.Button();
			this.buttonMoveLeft = new System.Windows.Forms.Button();
			this.buttonMoveAllRight = new System.Windows.Forms.Button();
			this.buttonMoveAllLeft = new System.Windows.Forms.Button();
			this.buttonMoveUp = new System.Windows.Forms.Button();
			this.buttonMoveDown = new System.Windows.Forms.Button();
			this.labelEncodingRatio = new System.Windows.Forms.Label();
			this.textBoxEncodingRatio = new System.Windows.Forms.TextBox();
			this.labelToOne = new System.Windows.Forms.Label();
			this.checkBoxLossless = new System.Windows.Forms.CheckBox();
			this.buttonApplyToSelected = new System.Windows.Forms.Button();
			this.buttonApplyToAll = new System.Windows.Forms.Button();
			this.listViewInput = new System.Windows.Forms.ListView();
			this.columnHeaderOutputBand = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderEncodeRatio = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderSourceBand = new System.Windows.Forms.ColumnHeader();
			this.listViewOutput = new System.Windows.Forms.ListView();
			this.columnHeaderOutputOrder = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderOutputRatio = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderOutputSrc = new System.Windows.Forms.ColumnHeader();
			this.groupBoxOutputs = new System.Windows.Forms.GroupBox();
			this.labelOutputListView = new System.Windows.Forms.Label();
			this.groupBoxInputs = new System.Windows.Forms.GroupBox();
			this.groupBoxOutputs.SuspendLayout();
			this.groupBoxInputs.SuspendLayout();
			this.SuspendLayout();
			// 
			// BtnCancel
			// 
			this.BtnCancel.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.BtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.BtnCancel.Location = new System.Drawing.Point(379, 392);
			this.BtnCancel.Name = "BtnCancel";
			this.BtnCancel.Size = new System.Drawing.Size(75, 23);
			this.BtnCancel.TabIndex = 7;
			this.BtnCancel.Text = "Cancel";
			this.BtnCancel.UseVisualStyleBackColor = true;
			this.BtnCancel.Click += new System.EventHandler(this.BtnCancel_Click);
			// 
			// BtnOK
			// 
			this.BtnOK.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.BtnOK.Location = new System.Drawing.Point(296, 392);
			this.BtnOK.Name = "BtnOK";
			this.BtnOK.Size = new System.Drawing.Size(75, 23);
			this.BtnOK.TabIndex = 6;
			this.BtnOK.Text = "OK";
			this.BtnOK.UseVisualStyleBackColor = true;
			this.BtnOK.Click += new System.EventHandler(this.BtnOK_Click);
			// 
			// checkBoxColorTransform
			// 
			this.checkBoxColorTransform.AutoSize = true;
			this.checkBoxColorTransform.Location = new System.Drawing.Point(13, 289);
			this.checkBoxColorTransform.Name = "checkBoxColorTransform";
			this.checkBoxColorTransform.Size = new System.Drawing.Size(253, 17);
			this.checkBoxColorTransform.TabIndex = 4;
			this.checkBoxColorTransform.Text = "Apply RGB Color Transform to First Three Bands";
			this.checkBoxColorTransform.UseVisualStyleBackColor = true;
			this.checkBoxColorTransform.CheckedChanged += new System.EventHandler(this.checkBoxColorTransform_CheckedChanged);
			// 
			// buttonMoveRight
			// 
			this.buttonMoveRight.Image = ((System.Drawing.Image) (resources.GetObject("buttonMoveRight.Image")));
			this.buttonMoveRight.Location = new System.Drawing.Point(126, 139);
			this.buttonMoveRight.Name = "buttonMoveRight";
			this.buttonMoveRight.Size = new System.Drawing.Size(25, 25);
			this.buttonMoveRight.TabIndex = 2;
			this.buttonMoveRight.UseVisualStyleBackColor = true;
			this.buttonMoveRight.Click += new System.EventHandler(this.buttonMoveRight_Click);
			// 
			// buttonMoveLeft
			// 
			this.buttonMoveLeft.Image = ((System.Drawing.Image) (resources.GetObject("buttonMoveLeft.Image")));
			this.buttonMoveLeft.Location = new System.Drawing.Point(126, 178);
			this.buttonMoveLeft.Name = "buttonMoveLeft";
			this.buttonMoveLeft.Size = new System.Drawing.Size(25, 25);
			this.buttonMoveLeft.TabIndex = 3;
			this.buttonMoveLeft.UseVisualStyleBackColor = true;
			this.buttonMoveLeft.Click += new System.EventHandler(this.buttonMoveLeft_Click);
			// 
			// buttonMoveAllRight
			// 
			this.buttonMoveAllRight.Image = ((System.Drawing.Image) (resources.GetObject("buttonMoveAllRight.Image")));
			this.buttonMoveAllRight.Location = new System.Drawing.Point(126, 99);
			this.buttonMoveAllRight.Name = "buttonMoveAllRight";
			this.buttonMoveAllRight.Size = new System.Drawing.Size(25, 25);
			this.buttonMoveAllRight.TabIndex = 1;
			this.buttonMoveAllRight.UseVisualStyleBackColor = true;
			this.buttonMoveAllRight.Click += new System.EventHandler(this.buttonMoveAllRight_Click);
			// 
			// buttonMoveAllLeft
			// 
			this.buttonMoveAllLeft.Image = ((System.Drawing.Image) (resources.GetObject("buttonMoveAllLeft.Image")));
			this.buttonMoveAllLeft.Location = new System.Drawing.Point(126, 216);
			this.buttonMoveAllLeft.Name = "buttonMoveAllLeft";
			this.buttonMoveAllLeft.Size = new System.Drawing.Size(25, 25);
			this.buttonMoveAllLeft.TabIndex = 4;
			this.buttonMoveAllLeft.UseVisualStyleBackColor = true;
			this.buttonMoveAllLeft.Click += new System.EventHandler(this.buttonMoveAllLeft_Click);
			// 
			// buttonMoveUp
			// 
			this.buttonMoveUp.Image = ((System.Drawing.Image) (resources.GetObject("buttonMoveUp.Image")));
			this.buttonMoveUp.Location = new System.Drawing.Point(255, 137);
			this.buttonMoveUp.Name = "buttonMoveUp";
			this.buttonMoveUp.Size = new System.Drawing.Size(25, 25);
			this.buttonMoveUp.TabIndex = 2;
			this.buttonMoveUp.UseVisualStyleBackColor = true;
			this.buttonMoveUp.Click += new System.EventHandler(this.buttonMoveUp_Click);
			// 
			// buttonMoveDown
			// 
			this.buttonMoveDown.Image = ((System.Drawing.Image) (resources.GetObject("buttonMoveDown.Image")));
			this.buttonMoveDown.Location = new System.Drawing.Point(255, 177);
			this.buttonMoveDown.Name = "buttonMoveDown";
			this.buttonMoveDown.Size = new System.Drawing.Size(25, 25);
			this.buttonMoveDown.TabIndex = 3;
			this.buttonMoveDown.UseVisualStyleBackColor = true;
			this.buttonMoveDown.Click += new System.EventHandler(this.buttonMoveDown_Click);
			// 
			// labelEncodingRatio
			// 
			this.labelEncodingRatio.AutoSize = true;
			this.labelEncodingRatio.Location = new System.Drawing.Point(10, 318);
			this.labelEncodingRatio.Name = "labelEncodingRatio";
			this.labelEncodingRatio.Size = new System.Drawing.Size(101, 13);
			this.labelEncodingRatio.TabIndex = 5;
			this.labelEncodingRatio.Text = "Compression Ratio: ";
			// 
			// textBoxEncodingRatio
			// 
			this.textBoxEncodingRatio.Location = new System.Drawing.Point(117, 314);
			this.textBoxEncodingRatio.Name = "textBoxEncodingRatio";
			this.textBoxEncodingRatio.Size = new System.Drawing.Size(46, 20);
			this.textBoxEncodingRatio.TabIndex = 6;
			this.textBoxEncodingRatio.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.textBoxEncodingRatio.Leave += new System.EventHandler(this.textBoxEncodingRatio_Leave);
			// 
			// labelToOne
			// 
			this.labelToOne.AutoSize = true;
			this.labelToOne.Location = new System.Drawing.Point(167, 318);
			this.labelToOne.Name = "labelToOne";
			this.labelToOne.Size = new System.Drawing.Size(16, 13);
			this.labelToOne.TabIndex = 7;
			this.labelToOne.Text = ":1";
			// 
			// checkBoxLossless
			// 
			this.checkBoxLossless.AutoSize = true;
			this.checkBoxLossless.Location = new System.Drawing.Point(193, 316);
			this.checkBoxLossless.Name = "checkBoxLossless";
			this.checkBoxLossless.Size = new System.Drawing.Size(66, 17);
			this.checkBoxLossless.TabIndex = 8;
			this.checkBoxLossless.Text = "Lossless";
			this.checkBoxLossless.UseVisualStyleBackColor = true;
			this.checkBoxLossless.CheckedChanged += new System.EventHandler(this.checkBoxLossless_CheckedChanged);
			// 
			// buttonApplyToSelected
			// 
			this.buttonApplyToSelected.Location = new System.Drawing.Point(13, 349);
			this.buttonApplyToSelected.Name = "buttonApplyToSelected";
			this.buttonApplyToSelected.Size = new System.Drawing.Size(113, 23);
			this.buttonApplyToSelected.TabIndex = 9;
			this.buttonApplyToSelected.Text = "Apply to selected";
			this.buttonApplyToSelected.UseVisualStyleBackColor = true;
			this.buttonApplyToSelected.Click += new System.EventHandler(this.buttonApplyToSelected_Click);
			// 
			// buttonApplyToAll
			// 
			this.buttonApplyToAll.Location = new System.Drawing.Point(137, 349);
			this.buttonApplyToAll.Name = "buttonApplyToAll";
			this.buttonApplyToAll.Size = new System.Drawing.Size(113, 23);
			this.buttonApplyToAll.TabIndex = 10;
			this.buttonApplyToAll.Text = "Apply to all";
			this.buttonApplyToAll.UseVisualStyleBackColor = true;
			this.buttonApplyToAll.Click += new System.EventHandler(this.buttonApplyToAll_Click);
			// 
			// listViewInput
			// 
			this.listViewInput.Anchor = ((System.Windows.Forms.AnchorStyles.None));
			this.listViewInput.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {this.columnHeaderOutputBand, this.columnHeaderEncodeRatio, this.columnHeaderSourceBand});
			this.listViewInput.FullRowSelect = true;
			this.listViewInput.GridLines = true;
			this.listViewInput.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.listViewInput.HideSelection = false;
			this.listViewInput.Location = new System.Drawing.Point(10, 36);
			this.listViewInput.Name = "listViewInput";
			this.listViewInput.Size = new System.Drawing.Size(86, 238);
			this.listViewInput.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.listViewInput.TabIndex = 0;
			this.listViewInput.UseCompatibleStateImageBehavior = false;
			this.listViewInput.View = System.Windows.Forms.View.Details;
			this.listViewInput.ItemSelectionChanged+=new ListViewItemSelectionChangedEventHandler(listViewInput_ItemSelectionChanged);
			// 
			// columnHeaderOutputBand
			// 
			this.columnHeaderOutputBand.DisplayIndex = 2;
			this.columnHeaderOutputBand.Text = "";
			this.columnHeaderOutputBand.Width = 0;
			// 
			// columnHeaderEncodeRatio
			// 
			this.columnHeaderEncodeRatio.Text = "";
			this.columnHeaderEncodeRatio.Width = 0;
			// 
			// columnHeaderSourceBand
			// 
			this.columnHeaderSourceBand.DisplayIndex = 0;
			this.columnHeaderSourceBand.Text = "Band";
			this.columnHeaderSourceBand.Width = 66;
			// 
			// listViewOutput
			// 
			this.listViewOutput.Anchor = ((System.Windows.Forms.AnchorStyles.None));
			this.listViewOutput.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {this.columnHeaderOutputOrder, this.columnHeaderOutputRatio, this.columnHeaderOutputSrc});
			this.listViewOutput.FullRowSelect = true;
			this.listViewOutput.GridLines = true;
			this.listViewOutput.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.listViewOutput.HideSelection = false;
			this.listViewOutput.Location = new System.Drawing.Point(10, 36);
			this.listViewOutput.Name = "listViewOutput";
			this.listViewOutput.Size = new System.Drawing.Size(232, 238);
			this.listViewOutput.TabIndex = 1;
			this.listViewOutput.UseCompatibleStateImageBehavior = false;
			this.listViewOutput.View = System.Windows.Forms.View.Details;
			this.listViewOutput.ItemSelectionChanged+=new ListViewItemSelectionChangedEventHandler(listViewOutput_ItemSelectionChanged);
			this.listViewOutput.SelectedIndexChanged += new System.EventHandler(this.listViewOutput_SelectedIndexChanged);
			// 
			// columnHeaderOutputOrder
			// 
			this.columnHeaderOutputOrder.Text = "";
			this.columnHeaderOutputOrder.Width = 30;
			// 
			// columnHeaderOutputRatio
			// 
			this.columnHeaderOutputRatio.Text = "Compression Ratio";
			this.columnHeaderOutputRatio.Width = 106;
			// 
			// columnHeaderOutputSrc
			// 
			this.columnHeaderOutputSrc.Text = "Source Band";
			this.columnHeaderOutputSrc.Width = 76;
			// 
			// groupBoxOutputs
			// 
			this.groupBoxOutputs.Controls.Add(this.labelOutputListView);
			this.groupBoxOutputs.Controls.Add(this.listViewOutput);
			this.groupBoxOutputs.Controls.Add(this.checkBoxColorTransform);
			this.groupBoxOutputs.Controls.Add(this.buttonMoveUp);
			this.groupBoxOutputs.Controls.Add(this.buttonApplyToAll);
			this.groupBoxOutputs.Controls.Add(this.buttonMoveDown);
			this.groupBoxOutputs.Controls.Add(this.buttonApplyToSelected);
			this.groupBoxOutputs.Controls.Add(this.labelEncodingRatio);
			this.groupBoxOutputs.Controls.Add(this.checkBoxLossless);
			this.groupBoxOutputs.Controls.Add(this.textBoxEncodingRatio);
			this.groupBoxOutputs.Controls.Add(this.labelToOne);
			this.groupBoxOutputs.Location = new System.Drawing.Point(162, 2);
			this.groupBoxOutputs.Name = "groupBoxOutputs";
			this.groupBoxOutputs.Size = new System.Drawing.Size(291, 382);
			this.groupBoxOutputs.TabIndex = 5;
			this.groupBoxOutputs.TabStop = false;
			this.groupBoxOutputs.Text = "Outputs";
			// 
			// labelOutputListView
			// 
			this.labelOutputListView.AutoSize = true;
			this.labelOutputListView.Location = new System.Drawing.Point(13, 18);
			this.labelOutputListView.Name = "labelOutputListView";
			this.labelOutputListView.Size = new System.Drawing.Size(145, 13);
			this.labelOutputListView.TabIndex = 0;
			this.labelOutputListView.Text = "Order and Compression Ratio";
			// 
			// groupBoxInputs
			// 
			this.groupBoxInputs.Controls.Add(this.listViewInput);
			this.groupBoxInputs.Location = new System.Drawing.Point(8, 2);
			this.groupBoxInputs.Name = "groupBoxInputs";
			this.groupBoxInputs.Size = new System.Drawing.Size(107, 382);
			this.groupBoxInputs.TabIndex = 0;
			this.groupBoxInputs.TabStop = false;
			this.groupBoxInputs.Text = "Inputs";
			// 
			// PerBandDlg
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.BtnCancel;
			this.ClientSize = new System.Drawing.Size(461, 422);
			this.Controls.Add(this.groupBoxInputs);
			this.Controls.Add(this.groupBoxOutputs);
			this.Controls.Add(this.buttonMoveAllLeft);
			this.Controls.Add(this.buttonMoveAllRight);
			this.Controls.Add(this.buttonMoveLeft);
			this.Controls.Add(this.buttonMoveRight);
			this.Controls.Add(this.BtnCancel);
			this.Controls.Add(this.BtnOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PerBandDlg";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Select Bands";
			this.groupBoxOutputs.ResumeLayout(false);
			this.groupBoxOutputs.PerformLayout();
			this.groupBoxInputs.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Enables each button from the current counts and selections of both lists; called after
		/// every move and on selection changes outside a move.
		/// </summary>
		private void RefreshButtons()
		{
			if (listViewInput.Items.Count > 0)
			{
				buttonMoveRight.Enabled = (listViewInput.SelectedItems.Count > 0) ? true : false;
				buttonMoveAllRight.Enabled = true;
			}
			else
			{
				buttonMoveRight.Enabled = false;
				buttonMoveAllRight.Enabled = false;
			}

			if (listViewOutput.Items.Count > 0)
			{
				buttonMoveLeft.Enabled = (listViewOutput.SelectedItems.Count > 0) ? true : false;
				buttonMoveAllLeft.Enabled = true;
			}
			else
			{
				buttonMoveLeft.Enabled = false;
				buttonMoveAllLeft.Enabled = false;
			}

			//
			// Move up button is enabled if all items aren't at top of list and
			// all items are next to one another.
			//
			if ((listViewOutput.SelectedItems.Count > 0)
				&& (((PerBandObject) listViewOutput.SelectedItems[0]).Index > 0)
				&& (((PerBandObject) listViewOutput.SelectedItems[listViewOutput.SelectedItems.Count - 1]).Index + 1
					- ((PerBandObject) listViewOutput.SelectedItems[0]).Index == listViewOutput.SelectedItems.Count))
			{
				// Example: selected indexes 2, 3 and 4 give 4 + 1 - 2 = 3, which equals the count,
				// so up is allowed; selecting only 2 and 4 gives 3 against a count of 2, so it is
				// not.
				buttonMoveUp.Enabled = true;
			}
			else
			{
				buttonMoveUp.Enabled = false;
			}

			//
			// Move down button is enabled if all items aren't at the bottom of the list
			// and all items are next to one another.
			//
			if ((listViewOutput.SelectedItems.Count > 0)
				&& (((PerBandObject) listViewOutput.SelectedItems[listViewOutput.SelectedItems.Count - 1]).Index <
					(listViewOutput.Items.Count - 1))
				&& (((PerBandObject) listViewOutput.SelectedItems[listViewOutput.SelectedItems.Count - 1]).Index + 1 -
					((PerBandObject) listViewOutput.SelectedItems[0]).Index == listViewOutput.SelectedItems.Count))
			{
				buttonMoveDown.Enabled = true;
			}
			else
			{
				buttonMoveDown.Enabled = false;
			}

			if (listViewOutput.Items.Count > 0)
			{
				buttonApplyToAll.Enabled = true;
			}
			else
			{
				buttonApplyToAll.Enabled = false;
			}

			if (listViewOutput.SelectedItems.Count > 0)
			{
				buttonApplyToSelected.Enabled = true;
			}
			else
			{
				buttonApplyToSelected.Enabled = false;
			}
		}

		/// <summary>
		/// BtnOK_Click stops when this returns false; the user has then already seen the message
		/// box.
		/// </summary>
		private bool ValidateData()
		{
			//
			// If user hasn't checked color transform checkbox, then the user must not want
			// to use a color transform for this encode.  In this case, we don't have to
			// validate any of the 
			//
			if (checkBoxColorTransform.Checked == true)
			{
				//
				// Since a color transform is requested, the user must have at least 3 bands in 
				// the output band list.
				//
				if (listViewOutput.Items.Count < 3)
				{
					Module1.ShowMessageBoxWithLabel(Strings.GetString("VAL_TOOFEWBANDS_MSG"),
						Strings.GetString("VAL_INVALIDCOLORTRANSFORM_LABEL"));
					return false;
				}

				//
				// Make sure the first three output bands all use the same encode ratio.
				//
				float ratio = ((PerBandObject) listViewOutput.Items[0]).fEncodeRatio;
				int ii;
				// This is an exact float comparison, so bands given their ratio by the same Apply
				// click hold equal values and pass.
				for (ii = 1; ii < 3; ii++)
				{
					if (((PerBandObject) listViewOutput.Items[ii]).fEncodeRatio != ratio)
					{
						Module1.ShowMessageBoxWithLabel(Strings.GetString("VAL_DIFFERENTENCODERATIOS_MSG"),
							Strings.GetString("VAL_INVALIDCOLORTRANSFORM_LABEL"));
						return false;
					}
				}
			}

			return true;
		}

		private void AddBandToInputList(int iSrcBandIndex, float fEncodeRatio, bool bUseColorTransform, bool isQuantized)
		{
			var item = new PerBandObject(iSrcBandIndex, fEncodeRatio, bUseColorTransform, isQuantized);
			listViewInput.Items.Add(item);
		}

		private void PopulateOutputBandList()
		{
			foreach (var item in m_outputBandList)
			{
				listViewOutput.Items.Add(item);
			}
		}

		/// <summary>
		/// Marks per-band data dirty so OK rewrites the band map, clears dst's selection, then
		/// selects each moved item and scrolls to the first one.
		/// </summary>
		private void MoveAllListViewItems(ListView src, ListView dst)
		{
			if (src == null || dst == null || src.Items.Count <= 0)
				return;

			m_selection.bEncodeRatioPerBandDirty = true;
			m_bMovingItems = true;
			dst.SelectedItems.Clear();
			bool bEnsureVisible = true;
			foreach (PerBandObject item in src.Items)
			{
				src.Items.Remove(item);
				dst.Items.Add(item);
				dst.SelectedIndices.Add(dst.Items.Count - 1);
				if (bEnsureVisible)
				{
					item.EnsureVisible();
					bEnsureVisible = false;
				}
			}
			dst.Focus();
			m_bMovingItems = false;
			RefreshButtons();
		}

		/// <summary>
		/// Same flow as MoveAllListViewItems, but only the selected items of src move, and they are
		/// not added to dst's selection.
		/// </summary>
		private void MoveSelectedListViewItems(ListView src, ListView dst)
		{
			if (src == null || dst == null || src.SelectedItems.Count <= 0)
				return;

			m_selection.bEncodeRatioPerBandDirty = true;
			m_bMovingItems = true;
			dst.SelectedItems.Clear();
			bool bEnsureVisible = true;
			foreach (PerBandObject item in src.SelectedItems)
			{
				src.Items.Remove(item);
				dst.Items.Add(item);
				if (bEnsureVisible)
				{
					item.EnsureVisible();
					bEnsureVisible = false;
				}
			}
			dst.Focus();
			m_bMovingItems = false;
			RefreshButtons();
		}

		/// <summary>
		/// Renumbers the list in display order and must run after every change to it. Output items
		/// get a zero-based iOutBandIndex and a one-based tooltip, so the third row gets text "3",
		/// index 2 and "Output Band Index: 3". Input items get -1 and no tooltip. An empty list is
		/// left untouched.
		/// </summary>
		private void UpdateOutBandIndexes(ListView list, bool bInputBandList)
		{
			if (list != null)
			{
				for (int ii = 0; ii < list.Items.Count; ii++)
				{
				    var item = (PerBandObject) list.Items[ii];
					item.Text = $"{(ii + 1)}";

					if (bInputBandList)
					{
						item.iOutBandIndex = -1;
						item.ToolTipText = "";
						list.ShowItemToolTips = false;
					}
					else
					{
						item.iOutBandIndex = ii;
						item.ToolTipText = $"Output Band Index: {(ii + 1)}";
						list.ShowItemToolTips = true;
					}
				}
			}
		}

		private void UpdateUseColorTransform(ListView list, bool bUseColorTransform)
		{
			for (int ii = 0; ii < list.Items.Count; ii++)
			{
				((PerBandObject) list.Items[ii]).bUseColorTransform = bUseColorTransform;
			}
		}

		private void BtnCancel_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		private void buttonMoveRight_Click(object sender, EventArgs e)
		{
			// Only the output list is renumbered; the items left in the input list keep their
			// texts.
			MoveSelectedListViewItems(listViewInput, listViewOutput);
			UpdateOutBandIndexes(listViewOutput, false);
		}

		private void buttonMoveLeft_Click(object sender, EventArgs e)
		{
			MoveSelectedListViewItems(listViewOutput, listViewInput);
			// Removing items from the output leaves gaps in its numbering, so both lists are
			// renumbered.
			UpdateOutBandIndexes(listViewInput, true);
			UpdateOutBandIndexes(listViewOutput, false);
		}

		private void buttonMoveAllRight_Click(object sender, EventArgs e)
		{
			MoveAllListViewItems(listViewInput, listViewOutput);
			UpdateOutBandIndexes(listViewOutput, false);
		}

		private void buttonMoveAllLeft_Click(object sender, EventArgs e)
		{
			MoveAllListViewItems(listViewOutput, listViewInput);
			// The output list is now empty, so only the input list needs numbering.
			UpdateOutBandIndexes(listViewInput, true);
		}

		private void listViewInput_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
		{
			if (m_bMovingItems)
				return;

			RefreshButtons();
		}

		private void listViewOutput_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
		{
			if (m_bMovingItems)
				return;

			RefreshButtons();
		}

		/// <summary>
		/// Depends on RefreshButtons enabling this only for a contiguous selection that does not
		/// start at row 0. Example: rows 3 and 4 are selected, so iNumSel is 2 and iFirst is 3. Row
		/// 2 is removed, which moves the selection to rows 2 and 3. The removed item is inserted at
		/// 3 + 2 - 1 = 4, right after them, and rows 2 and 3 are reselected.
		/// </summary>
		private void buttonMoveUp_Click(object sender, EventArgs e)
		{
			//
			// Make sure encode ratios are updated based on new band values.
			//
			m_selection.bEncodeRatioPerBandDirty = true;

			m_bMovingItems = true;

			//
			// Get number of selected items from list.
			//
			int iNumSel = listViewOutput.SelectedItems.Count;

			//
			// Remove first item to move up from list.
			//
			int iFirst = listViewOutput.SelectedItems[0].Index;
			var itemMove = (PerBandObject) listViewOutput.Items[iFirst - 1];
			listViewOutput.Items.RemoveAt(iFirst - 1);

			//
			// Insert after last selected item.
			//
			listViewOutput.Items.Insert(iFirst + iNumSel - 1, itemMove);

			//
			// Rebuild selection.
			//
			listViewOutput.SelectedIndices.Clear();
			for (int ii = 0; ii < iNumSel; ii++)
			{
				listViewOutput.SelectedIndices.Add(iFirst - 1 + ii);
			}

			UpdateOutBandIndexes(listViewOutput, false);

			RefreshButtons();
			listViewOutput.Focus();
			m_bMovingItems = false;
		}

		/// <summary>
		/// Depends on RefreshButtons enabling this only for a contiguous selection that does not
		/// end at the last row. Example: rows 3 and 4 are selected, so iAfter is 5. Row 5 is
		/// removed and inserted at 3, which pushes the selection to rows 4 and 5, and those are
		/// reselected.
		/// </summary>
		private void buttonMoveDown_Click(object sender, EventArgs e)
		{
			//
			// Make sure encode ratios are updated based on new band values.
			//
			m_selection.bEncodeRatioPerBandDirty = true;

			m_bMovingItems = true;

			//
			// Remove item following the selection from list.
			//
			int iNumSel = listViewOutput.SelectedItems.Count;
			int iFirst = listViewOutput.SelectedItems[0].Index;
// ReSharper disable once UnusedVariable
            int iLast = listViewOutput.SelectedItems[iNumSel - 1].Index;
			int iAfter = iFirst + iNumSel;
			var itemMove = (PerBandObject) listViewOutput.Items[iAfter];
			listViewOutput.Items.RemoveAt(iAfter);

			//
			// Insert before first selected item.
			//
			listViewOutput.Items.Insert(iFirst, itemMove);

			//
			// Rebuild selection.
			//
			listViewOutput.SelectedIndices.Clear();
			for (int ii = 0; ii < iNumSel; ii++)
			{
                var ik = (iFirst + 1 + ii);
				listViewOutput.SelectedIndices.Add(ik);
			}

			UpdateOutBandIndexes(listViewOutput, false);

			RefreshButtons();
			listViewOutput.Focus();
			m_bMovingItems = false;
		}

		/// <summary>
		/// With Lossless checked, ApplyEncodeRatio uses a ratio of 0 and ignores the text box.
		/// </summary>
		private void checkBoxLossless_CheckedChanged(object sender, EventArgs e)
		{
			labelEncodingRatio.Enabled = !checkBoxLossless.Checked;
			textBoxEncodingRatio.Enabled = !checkBoxLossless.Checked;
		}

		private void textBoxEncodingRatio_Leave(object sender, EventArgs e)
		{
			// On bad input, the error is shown and focus goes back to the text box.
			ValidateTextBoxEncodeRatio();
		}

		private void listViewOutput_SelectedIndexChanged(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Fills the output list with the jobs' per-band ratios (or one entry per mapped band at
		/// the job's ratio) and the input list with the bands not in the output.
		/// </summary>
		private void InitializePerBandDlg()
		{
			m_bIgnoreChange = true;

			// Only the single job held by m_settings is read, both for the raster's band count and
			// for the stored settings.
			MEncodeJob job = m_settings.EncodeJob;
			MRasterSource raster = job.RasterSource;
			// With no raster or image properties the count is 0, so the default band map and the
			// input list both stay empty.
			int iNumBands = (raster != null && raster.InputImageProps != null) ? raster.InputImageProps.NumBandsWithoutAlpha : 0;
			bool bQuantized = m_selection.bAllInputsAreFloatingPoint && m_selection.HasOnlyMG4Jobs();

			// A lossless job gives its bands the lossless ratio, 0.
			float fRatio = 0.0f;
			MEncodeProps props = job.DataSink as MEncodeProps;
			if (props != null && props.CompressionRatio.Method != MCompressionRatioParams.MethodType.MLossless)
				fRatio = props.CompressionRatio.CompressionRatio;

			bool bUseColorTransform = JobListWrapper.GetEncodeValue(job, "ApplyColorTransform", false);
			// Set while m_bIgnoreChange is true, so the handler updates the still-empty lists
			// without marking anything dirty.
			checkBoxColorTransform.Checked = bUseColorTransform;

			int[] bandMap = m_pixelParams.BandMap;
			if (bandMap == null || bandMap.Length == 0)
			{
				// With no stored map, every band maps to itself; 3 bands give {0, 1, 2}.
				bandMap = new int[iNumBands];
				for (int ii = 0; ii < iNumBands; ii++)
					bandMap[ii] = ii;
			}

			m_outputBandList = null;
			PerBandObject.Deserialize(bandMap, JobListWrapper.GetEncodeValue(job, "EncodeRatioPerBand", ""), bQuantized, ref m_outputBandList);
			// When Deserialize leaves the list null, each mapped band gets the job's ratio and
			// color transform flag.
			if (m_outputBandList == null)
			{
				m_outputBandList = new PerBandObject[bandMap.Length];
				for (int ii = 0; ii < bandMap.Length; ii++)
					m_outputBandList[ii] = new PerBandObject(bandMap[ii], fRatio, bUseColorTransform, bQuantized);
			}
			PopulateOutputBandList();
			// Deserialized entries are given the job's current color transform flag as well.
			UpdateUseColorTransform(listViewOutput, bUseColorTransform);
			UpdateOutBandIndexes(listViewOutput, false);

			for (int ii = 0; ii < iNumBands; ii++)
			{
				// The input list gets each band index missing from the map; 4 bands with map {2,
				// 0} give inputs 1 and 3.
				if (Array.IndexOf(bandMap, ii) < 0)
					AddBandToInputList(ii, fRatio, bUseColorTransform, bQuantized);
			}
			UpdateOutBandIndexes(listViewInput, true);

			textBoxEncodingRatio.Text = (fRatio > 0.0f) ? Convert.ToString(fRatio) : "";
			// A ratio of 0 leaves the box empty and checks Lossless, which disables the ratio
			// entry through checkBoxLossless_CheckedChanged.
			checkBoxLossless.Checked = (fRatio <= 0.0f);
			RefreshButtons();

			m_bIgnoreChange = false;
		}

		/// <summary>
		/// A ratio is a number of at least 1 (for 1:1); lossless needs none.
		/// </summary>
		private bool ValidateTextBoxEncodeRatio()
		{
			float fRatio;
			if (checkBoxLossless.Checked)
				return true;
			// Parsing uses the current culture; "abc" fails to parse, "0.5" is below 1 and fails,
			// and "20" passes.
			if (!float.TryParse(textBoxEncodingRatio.Text.Trim(), out fRatio) || fRatio < 1.0f)
			{
				Module1.ShowErrorAndFocus(Strings.GetString("VAL_INVALIDENCODERATIO_MSG"), Strings.GetString("VAL_INVALIDVALUE_LABEL"), textBoxEncodingRatio);
				return false;
			}
			return true;
		}

		private void ApplyEncodeRatio(System.Collections.IList items)
		{
			if (!ValidateTextBoxEncodeRatio())
				return;
			// Validation ran first on the same trimmed text, so this Parse gets input that
			// TryParse already accepted.
			float fRatio = checkBoxLossless.Checked ? 0.0f : float.Parse(textBoxEncodingRatio.Text.Trim());
			foreach (PerBandObject item in items)
				item.fEncodeRatio = fRatio;
			// Without this flag OK would skip writing the new ratios.
			m_selection.bEncodeRatioPerBandDirty = true;
		}

		private void buttonApplyToSelected_Click(object sender, EventArgs e)
		{
			ApplyEncodeRatio(listViewOutput.SelectedItems);
		}

		private void buttonApplyToAll_Click(object sender, EventArgs e)
		{
			ApplyEncodeRatio(listViewOutput.Items);
		}

		private void checkBoxColorTransform_CheckedChanged(object sender, EventArgs e)
		{
			// Both lists are updated so that bands moved later carry the same flag as the
			// checkbox.
			UpdateUseColorTransform(listViewInput, checkBoxColorTransform.Checked);
			UpdateUseColorTransform(listViewOutput, checkBoxColorTransform.Checked);
			if (!m_bIgnoreChange)
			{
				m_selection.eiMSApplyColorTransform = MultiStateENUM.MULTI_VARY;
				m_selection.bMG4ApplyColorTransformDirty = true;
			}
		}

		/// <summary>
		/// The output list becomes the jobs' band map (source band per output band) and their
		/// per-band ratios.
		/// </summary>
		private void BtnOK_Click(object sender, EventArgs e)
		{
			if (!ValidateData())
				return;

			// When nothing was moved, reordered, reapplied or toggled, the jobs are left as
			// SetupSelectionState built them.
			if (m_selection.bEncodeRatioPerBandDirty || m_selection.bMG4ApplyColorTransformDirty)
			{
				PerBandObject[] outArray = new PerBandObject[listViewOutput.Items.Count];
				int[] bandMap = new int[outArray.Length];
				for (int ii = 0; ii < outArray.Length; ii++)
				{
					outArray[ii] = (PerBandObject) listViewOutput.Items[ii];
					// The band map holds each output row's source band in display order; rows with
					// sources 2 and 0 give {2, 0}.
					bandMap[ii] = outArray[ii].iSrcBandIndex;
				}
				string pbCR = "";
				PerBandObject.Serialize(outArray, ref pbCR);
				JobListWrapper.SetEncodeValue(m_settings.EncodeJob, "EncodeRatioPerBand", pbCR);
				JobListWrapper.SetEncodeValue(m_settings.EncodeJob, "ApplyColorTransform", checkBoxColorTransform.Checked);
				// Toggling only the color transform writes the ratio string and the flag but keeps
				// the existing band map.
				if (m_selection.bEncodeRatioPerBandDirty)
					m_pixelParams.BandMap = bandMap;
				// Runs after every value above is set, handing m_jobs, m_settings and m_selection
				// to SaveSelectionState.
				JobListWrapper.SaveSelectionState(m_jobs, m_settings, m_selection);
			}

			DialogResult = DialogResult.OK;
			Close();
		}
	}
}
