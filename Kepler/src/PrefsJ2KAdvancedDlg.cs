/*
 * Edits a private copy of the JPEG 2000 encoder preferences in a modal dialog. The constructor
 * copies the caller's preferences, and the Load handler fills the controls from that copy. Each
 * user edit raises m_bDirty through the control event handlers. OK runs ValidateData, then
 * SaveDirtyData writes the controls back into the copy and m_bDlgDirty is raised, which the caller
 * reads through IsDirty before taking the copy from GetSettings. SetLossless must be called before
 * the dialog is shown, and disposing the form disposes the copy.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Kepler
{
	public partial class PrefsJ2KAdvancedDlg : Form
	{
		private TextBox EditJ2KTileLengthMarkers;

		private CheckBox ChkJ2KTileLengthMarkers;

		private CheckBox ChkJ2KMetadataGML;

		private TextBox EditJ2KFlushPeriod;

		private CheckBox ChkJ2KFlushPeriod;

		private CheckBox ChkJ2KUse97Wavelet;

		private CheckBox ChkJ2KUsePLTMarkers;

		private Label LabelJ2KProgressionOrder;

		private ComboBox ComboJ2KProgressionOrder;

		private Label LabelJ2KQualityLayers;

		private TextBox EditJ2KQualityLayers;

		private GroupBox GroupJ2KTileSize;

		private TextBox EditJ2KTileSizeHeight;

		private Label LabelJ2KTileSizeWidth;

		private TextBox EditJ2KTileSizeWidth;

		private Label LabelJ2KTileSizeHeight;

		private CheckBox ChkJ2KUseTileSize;

		private GroupBox GroupJ2KCodeblockSize;

		private TextBox EditJ2KCodeblockHeight;

		private Label LabelJ2KCodeblockHeight;

		private TextBox EditJ2KCodeblockWidth;

		private Label LabelJ2KCodeblockWidth;

		private Label LabelJ2KStripHeight;

		private TextBox EditJ2KStripHeight;

		private GroupBox GroupJ2KTileParts;

		private CheckBox ChkJ2KTilePartsL;

		private CheckBox ChkJ2KTilePartsC;

		private CheckBox ChkJ2KTilePartsR;

		private Button BtnOK;

		private Button BtnCancel;

		private GroupBox GroupJ2KPrecincts;

		private TextBox EditJ2KPrecinctsHeight;

		private Label LabelJ2KPrecinctsWidth;

		private TextBox EditJ2KPrecinctsWidth;

		private Label LabelJ2KPrecinctsHeight;

		private CheckBox ChkJ2KUsePrecincts;

		private System.ComponentModel.Container components;

		/// <summary>
		/// Raised by every control change handler and cleared at the end of Load, so it records
		/// only edits made while the dialog is open.
		/// </summary>
		private bool m_bDirty;

		/// <summary>
		/// The flag IsDirty returns; OK with edits or RestoreDefaults sets it, and nothing in this
		/// class clears it.
		/// </summary>
		private bool m_bDlgDirty;

		/// <summary>
		/// Set through SetLossless and read only in Load, where true disables the 9-7 wavelet
		/// checkbox.
		/// </summary>
		private bool m_bLossless;

		/// <summary>
		/// The dialog's own preferences object: null when the constructor got null, otherwise a
		/// fresh instance filled by CopyTo, and disposed by ReleaseResources.
		/// </summary>
		private Preferences m_pPrefs;

		/// <summary>
		/// Works on a private copy of prefs, so the caller's object is untouched until it reads
		/// GetSettings after OK. With null prefs the copy stays null and Load leaves every control
		/// empty.
		/// </summary>
		public PrefsJ2KAdvancedDlg(Preferences prefs)
		{
			// Set only after every step succeeds; if InitializeComponent or the copy throws, the
			// finally block disposes the half-built form before the exception leaves.
			bool constructed = false;
			try
			{
				this.InitializeComponent();
				this.m_pPrefs = null;
				if (prefs != null)
				{
					this.m_pPrefs = new Preferences();
					prefs.CopyTo(ref this.m_pPrefs);
				}
				this.m_bDirty = false;
				this.m_bDlgDirty = false;
				this.m_bLossless = false;
				constructed = true;
			}
			finally
			{
				if (!constructed)
				{
					// Calls the base overload directly, so this class's Dispose override and its
					// ReleaseResources step do not run for a half-built form.
					base.Dispose(true);
				}
			}
		}

		private void ReleaseResources()
		{
			if (this.components != null)
			{
				this.components.Dispose();
			}
			if (this.m_pPrefs != null)
			{
				this.m_pPrefs.Dispose();
			}
			// Cleared so a second Dispose call does not dispose the copy again.
			this.m_pPrefs = null;
		}

		/// <summary>
		/// Creates and places the controls and wires their events: every numeric text box gets
		/// SetDirty on TextChanged and the digit filter on KeyPress, and each checkbox that gates a
		/// text box gets its own handler. Layout is suspended on the groups and the form while
		/// controls are added and resumed at the end. The Cancel button doubles as the form's
		/// CancelButton, so Escape also cancels.
		/// </summary>
		private void InitializeComponent()
		{
			this.EditJ2KTileLengthMarkers = new TextBox();
			this.ChkJ2KTileLengthMarkers = new CheckBox();
			this.ChkJ2KMetadataGML = new CheckBox();
			this.EditJ2KFlushPeriod = new TextBox();
			this.ChkJ2KFlushPeriod = new CheckBox();
			this.ChkJ2KUse97Wavelet = new CheckBox();
			this.ChkJ2KUsePLTMarkers = new CheckBox();
			this.LabelJ2KProgressionOrder = new Label();
			this.ComboJ2KProgressionOrder = new ComboBox();
			this.LabelJ2KQualityLayers = new Label();
			this.EditJ2KQualityLayers = new TextBox();
			this.GroupJ2KTileSize = new GroupBox();
			this.EditJ2KTileSizeHeight = new TextBox();
			this.LabelJ2KTileSizeWidth = new Label();
			this.EditJ2KTileSizeWidth = new TextBox();
			this.LabelJ2KTileSizeHeight = new Label();
			this.ChkJ2KUseTileSize = new CheckBox();
			this.GroupJ2KCodeblockSize = new GroupBox();
			this.EditJ2KCodeblockHeight = new TextBox();
			this.LabelJ2KCodeblockHeight = new Label();
			this.EditJ2KCodeblockWidth = new TextBox();
			this.LabelJ2KCodeblockWidth = new Label();
			this.LabelJ2KStripHeight = new Label();
			this.EditJ2KStripHeight = new TextBox();
			this.GroupJ2KTileParts = new GroupBox();
			this.ChkJ2KTilePartsL = new CheckBox();
			this.ChkJ2KTilePartsC = new CheckBox();
			this.ChkJ2KTilePartsR = new CheckBox();
			this.BtnOK = new Button();
			this.BtnCancel = new Button();
			this.GroupJ2KPrecincts = new GroupBox();
			this.EditJ2KPrecinctsHeight = new TextBox();
			this.LabelJ2KPrecinctsWidth = new Label();
			this.EditJ2KPrecinctsWidth = new TextBox();
			this.LabelJ2KPrecinctsHeight = new Label();
			this.ChkJ2KUsePrecincts = new CheckBox();
			this.GroupJ2KTileSize.SuspendLayout();
			this.GroupJ2KCodeblockSize.SuspendLayout();
			this.GroupJ2KTileParts.SuspendLayout();
			this.GroupJ2KPrecincts.SuspendLayout();
			base.SuspendLayout();
			this.EditJ2KTileLengthMarkers.Location =new Point(288, 39);
			this.EditJ2KTileLengthMarkers.Name = "EditJ2KTileLengthMarkers";
			this.EditJ2KTileLengthMarkers.Size = new Size(41, 20);
			this.EditJ2KTileLengthMarkers.TabIndex = 11;
			this.EditJ2KTileLengthMarkers.TextChanged += new EventHandler(this.SetDirty);
			this.EditJ2KTileLengthMarkers.KeyPress += new KeyPressEventHandler(this.TextBoxDigitKeyPress);
			this.ChkJ2KTileLengthMarkers.Location = new Point(158, 39);
			this.ChkJ2KTileLengthMarkers.Name = "ChkJ2KTileLengthMarkers";
			this.ChkJ2KTileLengthMarkers.Size = new Size(126, 20);
			this.ChkJ2KTileLengthMarkers.TabIndex = 10;
			this.ChkJ2KTileLengthMarkers.Text = "Tile Length Markers:";
			this.ChkJ2KTileLengthMarkers.CheckStateChanged += new EventHandler(this.ChkJ2KTileLengthMarkers_CheckStateChanged);
			this.ChkJ2KMetadataGML.Location = new Point(158, 159);
			this.ChkJ2KMetadataGML.Name = "ChkJ2KMetadataGML";
			this.ChkJ2KMetadataGML.Size = new Size(178, 20);
			this.ChkJ2KMetadataGML.TabIndex = 0;
			this.ChkJ2KMetadataGML.Text = "Use GMLJP2 Metadata";
			this.ChkJ2KMetadataGML.CheckStateChanged += new EventHandler(this.SetDirty);
			this.EditJ2KFlushPeriod.Location = new Point(250, 9);
			this.EditJ2KFlushPeriod.Name = "EditJ2KFlushPeriod";
			this.EditJ2KFlushPeriod.Size = new Size(41, 20);
			this.EditJ2KFlushPeriod.TabIndex = 9;
			this.EditJ2KFlushPeriod.TextChanged += new EventHandler(this.SetDirty);
			this.EditJ2KFlushPeriod.KeyPress += new KeyPressEventHandler(this.TextBoxDigitKeyPress);
			this.ChkJ2KFlushPeriod.Location = new Point(158, 9);
			this.ChkJ2KFlushPeriod.Name = "ChkJ2KFlushPeriod";
			this.ChkJ2KFlushPeriod.Size = new Size(92, 20);
			this.ChkJ2KFlushPeriod.TabIndex = 8;
			this.ChkJ2KFlushPeriod.Text = "Flush Period:";
			this.ChkJ2KFlushPeriod.CheckStateChanged += new EventHandler(this.ChkJ2KFlushPeriod_CheckStateChanged);
			this.ChkJ2KUse97Wavelet.Location = new Point(158, 99);
			this.ChkJ2KUse97Wavelet.Name = "ChkJ2KUse97Wavelet";
			this.ChkJ2KUse97Wavelet.Size = new Size(145, 20);
			this.ChkJ2KUse97Wavelet.TabIndex = 13;
			this.ChkJ2KUse97Wavelet.Text = "Use 9-7 Wavelet (lossy)";
			this.ChkJ2KUse97Wavelet.CheckStateChanged += new EventHandler(this.SetDirty);
			this.ChkJ2KUsePLTMarkers.Location = new Point(158, 69);
			this.ChkJ2KUsePLTMarkers.Name = "ChkJ2KUsePLTMarkers";
			this.ChkJ2KUsePLTMarkers.Size = new Size(169, 20);
			this.ChkJ2KUsePLTMarkers.TabIndex = 12;
			this.ChkJ2KUsePLTMarkers.Text = "Use Packet Length Markers";
			this.ChkJ2KUsePLTMarkers.CheckStateChanged += new EventHandler(this.SetDirty);
			this.LabelJ2KProgressionOrder.Location = new Point(156, 129);
			this.LabelJ2KProgressionOrder.Name = "LabelJ2KProgressionOrder";
			this.LabelJ2KProgressionOrder.Size = new Size(100, 20);
			this.LabelJ2KProgressionOrder.TabIndex = 14;
			this.LabelJ2KProgressionOrder.Text = "Progression Order:";
			this.LabelJ2KProgressionOrder.TextAlign = ContentAlignment.MiddleLeft;
			this.ComboJ2KProgressionOrder.DropDownStyle = ComboBoxStyle.DropDownList;
			this.ComboJ2KProgressionOrder.Items.AddRange(new object[] { "LRCP", "RLCP", "RPCL", "PCRL", "CPRL" });
			this.ComboJ2KProgressionOrder.Location = new Point(268, 129);
			this.ComboJ2KProgressionOrder.Name = "ComboJ2KProgressionOrder";
			this.ComboJ2KProgressionOrder.Size = new Size(71, 21);
			this.ComboJ2KProgressionOrder.TabIndex = 15;
			this.ComboJ2KProgressionOrder.SelectionChangeCommitted += new EventHandler(this.ComboJ2KProgressionOrder_SelectionChangeCommitted);
			this.LabelJ2KQualityLayers.Location = new Point(7, 339);
			this.LabelJ2KQualityLayers.Name = "LabelJ2KQualityLayers";
			this.LabelJ2KQualityLayers.Size = new Size(81, 20);
			this.LabelJ2KQualityLayers.TabIndex = 6;
			this.LabelJ2KQualityLayers.Text = "Quality Layers:";
			this.LabelJ2KQualityLayers.TextAlign = ContentAlignment.MiddleLeft;
			this.EditJ2KQualityLayers.Location = new Point(95, 339);
			this.EditJ2KQualityLayers.Name = "EditJ2KQualityLayers";
			this.EditJ2KQualityLayers.Size = new Size(40, 20);
			this.EditJ2KQualityLayers.TabIndex = 7;
			this.EditJ2KQualityLayers.TextChanged += new EventHandler(this.SetDirty);
			this.EditJ2KQualityLayers.KeyPress += new KeyPressEventHandler(this.TextBoxDigitKeyPress);
			this.GroupJ2KTileSize.Controls.Add(this.EditJ2KTileSizeHeight);
			this.GroupJ2KTileSize.Controls.Add(this.LabelJ2KTileSizeWidth);
			this.GroupJ2KTileSize.Controls.Add(this.EditJ2KTileSizeWidth);
			this.GroupJ2KTileSize.Controls.Add(this.LabelJ2KTileSizeHeight);
			this.GroupJ2KTileSize.Controls.Add(this.ChkJ2KUseTileSize);
			this.GroupJ2KTileSize.Location = new Point(8, 6);
			this.GroupJ2KTileSize.Name = "GroupJ2KTileSize";
			this.GroupJ2KTileSize.Size = new Size(128, 87);
			this.GroupJ2KTileSize.TabIndex = 0;
			this.GroupJ2KTileSize.TabStop = false;
			this.GroupJ2KTileSize.Text = "Tile Size";
			this.EditJ2KTileSizeHeight.Location = new Point(62, 60);
			this.EditJ2KTileSizeHeight.Name = "EditJ2KTileSizeHeight";
			this.EditJ2KTileSizeHeight.Size = new Size(41, 20);
			this.EditJ2KTileSizeHeight.TabIndex = 4;
			this.EditJ2KTileSizeHeight.TextChanged += new EventHandler(this.SetDirty);
			this.EditJ2KTileSizeHeight.KeyPress += new KeyPressEventHandler(this.TextBoxDigitKeyPress);
			this.LabelJ2KTileSizeWidth.Location = new Point(8, 34);
			this.LabelJ2KTileSizeWidth.Name = "LabelJ2KTileSizeWidth";
			this.LabelJ2KTileSizeWidth.Size = new Size(42, 20);
			this.LabelJ2KTileSizeWidth.TabIndex = 1;
			this.LabelJ2KTileSizeWidth.Text = "Width:";
			this.LabelJ2KTileSizeWidth.TextAlign = ContentAlignment.MiddleLeft;
			this.EditJ2KTileSizeWidth.Location = new Point(62, 36);
			this.EditJ2KTileSizeWidth.Name = "EditJ2KTileSizeWidth";
			this.EditJ2KTileSizeWidth.Size = new Size(41, 20);
			this.EditJ2KTileSizeWidth.TabIndex = 2;
			this.EditJ2KTileSizeWidth.TextChanged += new EventHandler(this.SetDirty);
			this.EditJ2KTileSizeWidth.KeyPress += new KeyPressEventHandler(this.TextBoxDigitKeyPress);
			this.LabelJ2KTileSizeHeight.Location = new Point(8, 58);
			this.LabelJ2KTileSizeHeight.Name = "LabelJ2KTileSizeHeight";
			this.LabelJ2KTileSizeHeight.Size = new Size(42, 20);
			this.LabelJ2KTileSizeHeight.TabIndex = 3;
			this.LabelJ2KTileSizeHeight.Text = "Height:";
			this.LabelJ2KTileSizeHeight.TextAlign = ContentAlignment.MiddleLeft;
			this.ChkJ2KUseTileSize.Location = new Point(10, 15);
			this.ChkJ2KUseTileSize.Name = "ChkJ2KUseTileSize";
			this.ChkJ2KUseTileSize.Size = new Size(93, 20);
			this.ChkJ2KUseTileSize.TabIndex = 0;
			this.ChkJ2KUseTileSize.Text = "Use Tile Size";
			this.ChkJ2KUseTileSize.CheckStateChanged += new EventHandler(this.ChkJ2KUseTileSize_CheckStateChanged);
			this.GroupJ2KCodeblockSize.Controls.Add(this.EditJ2KCodeblockHeight);
			this.GroupJ2KCodeblockSize.Controls.Add(this.LabelJ2KCodeblockHeight);
			this.GroupJ2KCodeblockSize.Controls.Add(this.EditJ2KCodeblockWidth);
			this.GroupJ2KCodeblockSize.Controls.Add(this.LabelJ2KCodeblockWidth);
			this.GroupJ2KCodeblockSize.Location = new Point(8, 142);
			this.GroupJ2KCodeblockSize.Name = "GroupJ2KCodeblockSize";
			this.GroupJ2KCodeblockSize.Size = new Size(128, 68);
			this.GroupJ2KCodeblockSize.TabIndex = 2;
			this.GroupJ2KCodeblockSize.TabStop = false;
			this.GroupJ2KCodeblockSize.Text = "Codeblock Size";
			this.EditJ2KCodeblockHeight.Location = new Point(62, 42);
			this.EditJ2KCodeblockHeight.Name = "EditJ2KCodeblockHeight";
			this.EditJ2KCodeblockHeight.Size = new Size(41, 20);
			this.EditJ2KCodeblockHeight.TabIndex = 3;
			this.EditJ2KCodeblockHeight.TextChanged += new EventHandler(this.SetDirty);
			this.EditJ2KCodeblockHeight.KeyPress += new KeyPressEventHandler(this.TextBoxDigitKeyPress);
			this.LabelJ2KCodeblockHeight.Location = new Point(8, 40);
			this.LabelJ2KCodeblockHeight.Name = "LabelJ2KCodeblockHeight";
			this.LabelJ2KCodeblockHeight.Size = new Size(42, 20);
			this.LabelJ2KCodeblockHeight.TabIndex = 2;
			this.LabelJ2KCodeblockHeight.Text = "Height:";
			this.LabelJ2KCodeblockHeight.TextAlign = ContentAlignment.MiddleLeft;
			this.EditJ2KCodeblockWidth.Location = new Point(62, 18);
			this.EditJ2KCodeblockWidth.Name = "EditJ2KCodeblockWidth";
			this.EditJ2KCodeblockWidth.Size = new Size(41, 20);
			this.EditJ2KCodeblockWidth.TabIndex = 1;
			this.EditJ2KCodeblockWidth.TextChanged += new EventHandler(this.SetDirty);
			this.EditJ2KCodeblockWidth.KeyPress += new KeyPressEventHandler(this.TextBoxDigitKeyPress);
			this.LabelJ2KCodeblockWidth.Location = new Point(8, 16);
			this.LabelJ2KCodeblockWidth.Name = "LabelJ2KCodeblockWidth";
			this.LabelJ2KCodeblockWidth.Size = new Size(42, 20);
			this.LabelJ2KCodeblockWidth.TabIndex = 0;
			this.LabelJ2KCodeblockWidth.Text = "Width:";
			this.LabelJ2KCodeblockWidth.TextAlign = ContentAlignment.MiddleLeft;
			this.LabelJ2KStripHeight.Location = new Point(7, 313);
			this.LabelJ2KStripHeight.Name = "LabelJ2KStripHeight";
			this.LabelJ2KStripHeight.Size = new Size(80, 20);
			this.LabelJ2KStripHeight.TabIndex = 4;
			this.LabelJ2KStripHeight.Text = "Strip Height:";
			this.LabelJ2KStripHeight.TextAlign = ContentAlignment.MiddleLeft;
			this.EditJ2KStripHeight.Location = new Point(95, 313);
			this.EditJ2KStripHeight.Name = "EditJ2KStripHeight";
			this.EditJ2KStripHeight.Size = new Size(40, 20);
			this.EditJ2KStripHeight.TabIndex = 5;
			this.EditJ2KStripHeight.TextChanged += new EventHandler(this.SetDirty);
			this.EditJ2KStripHeight.KeyPress += new KeyPressEventHandler(this.TextBoxDigitKeyPress);
			this.GroupJ2KTileParts.Controls.Add(this.ChkJ2KTilePartsL);
			this.GroupJ2KTileParts.Controls.Add(this.ChkJ2KTilePartsC);
			this.GroupJ2KTileParts.Controls.Add(this.ChkJ2KTilePartsR);
			this.GroupJ2KTileParts.Location = new Point(8, 98);
			this.GroupJ2KTileParts.Name = "GroupJ2KTileParts";
			this.GroupJ2KTileParts.Size = new Size(128, 38);
			this.GroupJ2KTileParts.TabIndex = 1;
			this.GroupJ2KTileParts.TabStop = false;
			this.GroupJ2KTileParts.Text = "Tile Parts";
			this.ChkJ2KTilePartsL.Location = new Point(52, 14);
			this.ChkJ2KTilePartsL.Name = "ChkJ2KTilePartsL";
			this.ChkJ2KTilePartsL.Size = new Size(35, 20);
			this.ChkJ2KTilePartsL.TabIndex = 1;
			this.ChkJ2KTilePartsL.Text = "L";
			this.ChkJ2KTilePartsL.CheckStateChanged += new EventHandler(this.SetDirty);
			this.ChkJ2KTilePartsC.Location = new Point(90, 14);
			this.ChkJ2KTilePartsC.Name = "ChkJ2KTilePartsC";
			this.ChkJ2KTilePartsC.Size = new Size(35, 20);
			this.ChkJ2KTilePartsC.TabIndex = 2;
			this.ChkJ2KTilePartsC.Text = "C";
			this.ChkJ2KTilePartsC.CheckStateChanged += new EventHandler(this.SetDirty);
			this.ChkJ2KTilePartsR.Location = new Point(10, 14);
			this.ChkJ2KTilePartsR.Name = "ChkJ2KTilePartsR";
			this.ChkJ2KTilePartsR.Size = new Size(35, 20);
			this.ChkJ2KTilePartsR.TabIndex = 0;
			this.ChkJ2KTilePartsR.Text = "R";
			this.ChkJ2KTilePartsR.CheckStateChanged += new EventHandler(this.SetDirty);
			this.BtnOK.Location = new Point(198, 337);
			this.BtnOK.Name = "BtnOK";
			this.BtnOK.Size = new Size(75, 23);
			this.BtnOK.TabIndex = 17;
			this.BtnOK.Text = "OK";
			this.BtnOK.UseVisualStyleBackColor = true;
			this.BtnOK.Click += new EventHandler(this.BtnOK_Click);
			this.BtnCancel.DialogResult = DialogResult.Cancel;
			this.BtnCancel.Location = new Point(281, 337);
			this.BtnCancel.Name = "BtnCancel";
			this.BtnCancel.Size = new Size(75, 23);
			this.BtnCancel.TabIndex = 18;
			this.BtnCancel.Text = "Cancel";
			this.BtnCancel.UseVisualStyleBackColor = true;
			this.BtnCancel.Click += new EventHandler(this.BtnCancel_Click);
			this.GroupJ2KPrecincts.Controls.Add(this.EditJ2KPrecinctsHeight);
			this.GroupJ2KPrecincts.Controls.Add(this.LabelJ2KPrecinctsWidth);
			this.GroupJ2KPrecincts.Controls.Add(this.EditJ2KPrecinctsWidth);
			this.GroupJ2KPrecincts.Controls.Add(this.LabelJ2KPrecinctsHeight);
			this.GroupJ2KPrecincts.Controls.Add(this.ChkJ2KUsePrecincts);
			this.GroupJ2KPrecincts.Location = new Point(8, 216);
			this.GroupJ2KPrecincts.Name = "GroupJ2KPrecincts";
			this.GroupJ2KPrecincts.Size = new Size(128, 87);
			this.GroupJ2KPrecincts.TabIndex = 3;
			this.GroupJ2KPrecincts.TabStop = false;
			this.GroupJ2KPrecincts.Text = "Precincts";
			this.EditJ2KPrecinctsHeight.Location = new Point(62, 60);
			this.EditJ2KPrecinctsHeight.Name = "EditJ2KPrecinctsHeight";
			this.EditJ2KPrecinctsHeight.Size = new Size(41, 20);
			this.EditJ2KPrecinctsHeight.TabIndex = 4;
			this.EditJ2KPrecinctsHeight.TextChanged += new EventHandler(this.SetDirty);
			this.EditJ2KPrecinctsHeight.KeyPress += new KeyPressEventHandler(this.TextBoxDigitKeyPress);
			this.LabelJ2KPrecinctsWidth.Location = new Point(8, 34);
			this.LabelJ2KPrecinctsWidth.Name = "LabelJ2KPrecinctsWidth";
			this.LabelJ2KPrecinctsWidth.Size = new Size(42, 20);
			this.LabelJ2KPrecinctsWidth.TabIndex = 1;
			this.LabelJ2KPrecinctsWidth.Text = "Width:";
			this.LabelJ2KPrecinctsWidth.TextAlign = ContentAlignment.MiddleLeft;
			this.EditJ2KPrecinctsWidth.Location = new Point(62, 36);
			this.EditJ2KPrecinctsWidth.Name = "EditJ2KPrecinctsWidth";
			this.EditJ2KPrecinctsWidth.Size = new Size(41, 20);
			this.EditJ2KPrecinctsWidth.TabIndex = 2;
			this.EditJ2KPrecinctsWidth.TextChanged += new EventHandler(this.SetDirty);
			this.EditJ2KPrecinctsWidth.KeyPress += new KeyPressEventHandler(this.TextBoxDigitKeyPress);
			this.LabelJ2KPrecinctsHeight.Location = new Point(8, 58);
			this.LabelJ2KPrecinctsHeight.Name = "LabelJ2KPrecinctsHeight";
			this.LabelJ2KPrecinctsHeight.Size = new Size(42, 20);
			this.LabelJ2KPrecinctsHeight.TabIndex = 3;
			this.LabelJ2KPrecinctsHeight.Text = "Height:";
			this.LabelJ2KPrecinctsHeight.TextAlign = ContentAlignment.MiddleLeft;
			this.ChkJ2KUsePrecincts.Location = new Point(10, 15);
			this.ChkJ2KUsePrecincts.Name = "ChkJ2KUsePrecincts";
			this.ChkJ2KUsePrecincts.Size = new Size(93, 20);
			this.ChkJ2KUsePrecincts.TabIndex = 0;
			this.ChkJ2KUsePrecincts.Text = "Use Precincts";
			this.ChkJ2KUsePrecincts.CheckStateChanged += new EventHandler(this.ChkJ2KUsePrecincts_CheckStateChanged);
			base.AutoScaleDimensions = new SizeF(6f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this.BtnCancel;
			base.ClientSize = new Size(366, 368);
			base.Controls.Add(this.GroupJ2KPrecincts);
			base.Controls.Add(this.BtnCancel);
			base.Controls.Add(this.BtnOK);
			base.Controls.Add(this.EditJ2KTileLengthMarkers);
			base.Controls.Add(this.ChkJ2KTileLengthMarkers);
			base.Controls.Add(this.GroupJ2KTileSize);
			base.Controls.Add(this.ChkJ2KMetadataGML);
			base.Controls.Add(this.GroupJ2KTileParts);
			base.Controls.Add(this.EditJ2KFlushPeriod);
			base.Controls.Add(this.EditJ2KStripHeight);
			base.Controls.Add(this.ChkJ2KFlushPeriod);
			base.Controls.Add(this.LabelJ2KStripHeight);
			base.Controls.Add(this.ChkJ2KUse97Wavelet);
			base.Controls.Add(this.GroupJ2KCodeblockSize);
			base.Controls.Add(this.ChkJ2KUsePLTMarkers);
			base.Controls.Add(this.EditJ2KQualityLayers);
			base.Controls.Add(this.LabelJ2KProgressionOrder);
			base.Controls.Add(this.LabelJ2KQualityLayers);
			base.Controls.Add(this.ComboJ2KProgressionOrder);
			base.FormBorderStyle = FormBorderStyle.FixedDialog;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "PrefsJ2KAdvancedDlg";
			base.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Advanced JPEG 2000 Preferences";
			base.Load += new EventHandler(this.PrefsJ2KAdvancedDlg_Load);
			this.GroupJ2KTileSize.ResumeLayout(false);
			this.GroupJ2KTileSize.PerformLayout();
			this.GroupJ2KCodeblockSize.ResumeLayout(false);
			this.GroupJ2KCodeblockSize.PerformLayout();
			this.GroupJ2KTileParts.ResumeLayout(false);
			this.GroupJ2KPrecincts.ResumeLayout(false);
			this.GroupJ2KPrecincts.PerformLayout();
			base.ResumeLayout(false);
			base.PerformLayout();
		}
		private void BtnOK_Click(object sender, EventArgs e)
		{
			// Validation and saving run only when a control changed since Load; an untouched
			// dialog closes with OK and leaves m_bDlgDirty as it was.
			if (this.m_bDirty)
			{
				// ValidateData stops at the first failing field, so only one message is shown per
				// click.
				if (!this.ValidateData())
				{
					// Returning keeps the dialog open so the user can correct the field.
					return;
				}
				// Must follow a passing validation, because SaveDirtyData calls int.Parse, which
				// throws on empty or non-numeric text.
				this.SaveDirtyData();
				// m_bDlgDirty is what IsDirty reports; m_bDirty only tracks edits within this
				// showing.
				this.m_bDlgDirty = true;
			}
			// Setting DialogResult is what makes ShowDialog return OK to the caller.
			base.DialogResult = DialogResult.OK;
			base.Close();
		}

		/// <summary>
		/// The number in an enabled box, from iMin to iMax; the box is shown with the range and
		/// false returned when it holds none.
		/// </summary>
		private bool ValidateEdit(TextBox edit, int iMin, int iMax)
		{
			int iValue;
			// A disabled box always passes. TryParse fails on blank text and on numbers beyond the
			// int range. For example, " 12 " passes for range 1 to 255 once it is trimmed, while
			// "0" or "256" fails.
			if (edit.Enabled && (!int.TryParse(edit.Text.Trim(), out iValue) || iValue < iMin || iValue > iMax))
			{
				// The limits are passed as the two format arguments of the range message, and the
				// offending box is focused.
				this.ShowValidationMessage(string.Format(Strings.GetString("VAL_OUTOFRANGE_MSG"), iMin, iMax), Strings.GetString("VAL_INVALIDVALUE_LABEL"), null, edit);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Codeblock sides and precinct sides are powers of two; a codeblock holds at most 4096
		/// samples.
		/// </summary>
		private bool ValidatePowerOfTwo(TextBox edit, int iMin, int iMax, int iOther)
		{
			// The range check runs first, so the bit test below only ever sees values of at least
			// iMin, which is 1 or more at every call.
			if (!this.ValidateEdit(edit, iMin, iMax))
			{
				return false;
			}
			int iValue;
			// For a positive value, v & (v - 1) is zero only for a power of two: 64 & 63 = 0
			// passes, while 48 & 47 = 32 fails. An iOther of 0 skips the area test; otherwise a
			// width of 64 with a height of 128 gives 8192, which is over 4096 and fails, while 64
			// by 64 gives exactly 4096 and passes.
			if (edit.Enabled && int.TryParse(edit.Text.Trim(), out iValue) && (((iValue & (iValue - 1)) != 0) || (iOther > 0 && iValue * iOther > 4096)))
			{
				this.ShowValidationMessage(Strings.GetString("VAL_INVALIDCODEBLOCK_MSG"), Strings.GetString("VAL_INVALIDVALUE_LABEL"), null, edit);
				return false;
			}
			return true;
		}

		private bool ValidateData()
		{
			int iCodeblockHeight;
			// Parsed before any field is validated; if the text does not parse, the height is 0,
			// which turns off the area check for the width. The height box is still checked on its
			// own right after the width.
			int.TryParse(this.EditJ2KCodeblockHeight.Text.Trim(), out iCodeblockHeight);
			// The order of this chain decides which invalid box is reported and focused first. The
			// ranges are: quality layers 1 to 65535, tile length markers 1 to 255, codeblock sides
			// 4 to 1024, and precinct sides 1 to 32768.
			return this.ValidateEdit(this.EditJ2KStripHeight, 1, int.MaxValue) &&
				this.ValidateEdit(this.EditJ2KQualityLayers, 1, 65535) &&
				this.ValidateEdit(this.EditJ2KTileSizeWidth, 1, int.MaxValue) &&
				this.ValidateEdit(this.EditJ2KTileSizeHeight, 1, int.MaxValue) &&
				this.ValidateEdit(this.EditJ2KFlushPeriod, 1, int.MaxValue) &&
				this.ValidatePowerOfTwo(this.EditJ2KCodeblockWidth, 4, 1024, iCodeblockHeight) &&
				this.ValidatePowerOfTwo(this.EditJ2KCodeblockHeight, 4, 1024, 0) &&
				this.ValidateEdit(this.EditJ2KTileLengthMarkers, 1, 255) &&
				this.ValidatePowerOfTwo(this.EditJ2KPrecinctsWidth, 1, 32768, 0) &&
				this.ValidatePowerOfTwo(this.EditJ2KPrecinctsHeight, 1, 32768, 0);
		}

		/// <summary>
		/// Writes the controls into the copy; a disabled size keeps the copy's value.
		/// </summary>
		private void SaveDirtyData()
		{
			// Strip height, quality layers and codeblock sizes are parsed unconditionally; no
			// shown handler disables these boxes, so validation always covered them.
			this.m_pPrefs.iJ2KStripHeight = int.Parse(this.EditJ2KStripHeight.Text.Trim());
			this.m_pPrefs.iJ2KQualityLayers = int.Parse(this.EditJ2KQualityLayers.Text.Trim());
			// The use flag is stored even when unchecked, while the disabled size boxes leave the
			// stored width and height as they were.
			this.m_pPrefs.bJ2KUseTileSize = this.ChkJ2KUseTileSize.Checked;
			if (this.EditJ2KTileSizeWidth.Enabled)
			{
				this.m_pPrefs.iJ2KTileWidth = int.Parse(this.EditJ2KTileSizeWidth.Text.Trim());
				this.m_pPrefs.iJ2KTileHeight = int.Parse(this.EditJ2KTileSizeHeight.Text.Trim());
			}
			this.m_pPrefs.bJ2KUseFlushPeriod = this.ChkJ2KFlushPeriod.Checked;
			if (this.EditJ2KFlushPeriod.Enabled)
			{
				this.m_pPrefs.iJ2KFlushPeriod = int.Parse(this.EditJ2KFlushPeriod.Text.Trim());
			}
			this.m_pPrefs.bJ2KMetadataGML = this.ChkJ2KMetadataGML.Checked;
			this.m_pPrefs.eiJ2KProgressionOrder = Module1.GetProgressionOrder(this.ComboJ2KProgressionOrder);
			this.m_pPrefs.iJ2KCodeblockWidth = int.Parse(this.EditJ2KCodeblockWidth.Text.Trim());
			this.m_pPrefs.iJ2KCodeblockHeight = int.Parse(this.EditJ2KCodeblockHeight.Text.Trim());
			// Packed as Load reads them: bit 0 R, bit 1 L, bit 2 C.
			int tileParts = (this.ChkJ2KTilePartsR.Checked ? 1 : 0) | (this.ChkJ2KTilePartsL.Checked ? 2 : 0) | (this.ChkJ2KTilePartsC.Checked ? 4 : 0);
			// For example, R and C checked with L clear gives 1 | 4 = 5.
			this.m_pPrefs.eiJ2KTileParts = (TelveLix.J2KTilePartFlags)tileParts;
			this.m_pPrefs.bJ2KUsePacketLengthMarkers = this.ChkJ2KUsePLTMarkers.Checked;
			// In lossless mode the checkbox is disabled and the stored 9-7 choice is kept
			// unchanged.
			if (this.ChkJ2KUse97Wavelet.Enabled)
			{
				this.m_pPrefs.bJ2KUse97Wavelet = this.ChkJ2KUse97Wavelet.Checked;
			}
			this.m_pPrefs.bJ2KUseTileLengthMarkers = this.ChkJ2KTileLengthMarkers.Checked;
			if (this.EditJ2KTileLengthMarkers.Enabled)
			{
				this.m_pPrefs.iJ2KTileLengthMarkers = int.Parse(this.EditJ2KTileLengthMarkers.Text.Trim());
			}
			this.m_pPrefs.bJ2KUsePrecincts = this.ChkJ2KUsePrecincts.Checked;
			if (this.EditJ2KPrecinctsWidth.Enabled)
			{
				this.m_pPrefs.iJ2KPrecinctsWidth = int.Parse(this.EditJ2KPrecinctsWidth.Text.Trim());
				this.m_pPrefs.iJ2KPrecinctsHeight = int.Parse(this.EditJ2KPrecinctsHeight.Text.Trim());
			}
		}

		private void BtnCancel_Click(object sender, EventArgs e)
		{
			// Only OK writes to the copy, so cancelling leaves both the copy and m_bDlgDirty as
			// they were.
			base.DialogResult = DialogResult.Cancel;
			base.Close();
		}

		/// <summary>
		/// Runs once when the form is first shown; with a null copy every control keeps its empty
		/// default.
		/// </summary>
		private void PrefsJ2KAdvancedDlg_Load(object sender, EventArgs e)
		{
			if (this.m_pPrefs != null)
			{
				this.EditJ2KStripHeight.Text = Convert.ToString(this.m_pPrefs.iJ2KStripHeight);
				this.EditJ2KQualityLayers.Text = Convert.ToString(this.m_pPrefs.iJ2KQualityLayers);
				this.ChkJ2KUseTileSize.Checked = this.m_pPrefs.bJ2KUseTileSize;
				// Enabled is set explicitly because CheckStateChanged fires only when the state
				// actually changes, so a stored false would never run the checkbox handler.
				this.EditJ2KTileSizeWidth.Enabled = this.ChkJ2KUseTileSize.Checked;
				this.EditJ2KTileSizeHeight.Enabled = this.ChkJ2KUseTileSize.Checked;
				// A disabled tile field is shown blank, and so is a stored width of zero or less,
				// so nothing is shown for an unused size.
				if (this.EditJ2KTileSizeWidth.Enabled)
				{
					int tileWidth = this.m_pPrefs.iJ2KTileWidth;
					if (tileWidth > 0)
					{
						this.EditJ2KTileSizeWidth.Text = Convert.ToString(tileWidth);
					}
					else
					{
						this.EditJ2KTileSizeWidth.Text = "";
					}
				}
				else
				{
					this.EditJ2KTileSizeWidth.Text = "";
				}
				if (this.EditJ2KTileSizeHeight.Enabled)
				{
					int tileHeight = this.m_pPrefs.iJ2KTileHeight;
					if (tileHeight > 0)
					{
						this.EditJ2KTileSizeHeight.Text = Convert.ToString(tileHeight);
					}
					else
					{
						this.EditJ2KTileSizeHeight.Text = "";
					}
				}
				else
				{
					this.EditJ2KTileSizeHeight.Text = "";
				}
				this.ChkJ2KFlushPeriod.Checked = this.m_pPrefs.bJ2KUseFlushPeriod;
				// Set directly for the same reason as the tile size boxes; unlike them, the period
				// text is filled in even when the box is disabled.
				this.EditJ2KFlushPeriod.Enabled = this.ChkJ2KFlushPeriod.Checked;
				this.EditJ2KFlushPeriod.Text = Convert.ToString(this.m_pPrefs.iJ2KFlushPeriod);
				this.ChkJ2KMetadataGML.Checked = this.m_pPrefs.bJ2KMetadataGML;
				// The progression order must be selected before the tile-part boxes are adjusted
				// at the UpdateTilePartCheckBoxes call, which reads the combo.
				Module1.SelectProgressionOrder(ref this.ComboJ2KProgressionOrder, this.m_pPrefs.eiJ2KProgressionOrder);
				this.EditJ2KCodeblockWidth.Text = Convert.ToString(this.m_pPrefs.iJ2KCodeblockWidth);
				this.EditJ2KCodeblockHeight.Text = Convert.ToString(this.m_pPrefs.iJ2KCodeblockHeight);
				// Tile parts are packed as bits: bit 0 is R, bit 1 is L, bit 2 is C. For example,
				// 5 (binary 101) checks R and C and clears L.
				int tileParts = (int)this.m_pPrefs.eiJ2KTileParts;
				// Each box is set from one bit of the flags value, shifted down and masked with 1.
				this.ChkJ2KTilePartsR.Checked = ((byte)tileParts & 1) != 0;
				this.ChkJ2KTilePartsL.Checked = ((byte)(tileParts >> 1 & 1) != 0);
				this.ChkJ2KTilePartsC.Checked = ((byte)(tileParts >> 2 & 1) != 0);
				// Called here because SelectionChangeCommitted fires only on a user's choice, not
				// when Load selects the order in code.
				Module1.UpdateTilePartCheckBoxes(this.ComboJ2KProgressionOrder, this.ChkJ2KTilePartsR, this.ChkJ2KTilePartsL, this.ChkJ2KTilePartsC, true);
				this.ChkJ2KUsePLTMarkers.Checked = this.m_pPrefs.bJ2KUsePacketLengthMarkers;
				// m_bLossless is read here, so SetLossless has to be called before the dialog is
				// shown. When it is true, the stored 9-7 choice is not loaded into the checkbox.
				this.ChkJ2KUse97Wavelet.Enabled = (this.m_bLossless ? false : true);
				if (this.ChkJ2KUse97Wavelet.Enabled)
				{
					this.ChkJ2KUse97Wavelet.Checked = this.m_pPrefs.bJ2KUse97Wavelet;
				}
				this.ChkJ2KTileLengthMarkers.Checked = this.m_pPrefs.bJ2KUseTileLengthMarkers;
				this.EditJ2KTileLengthMarkers.Enabled = this.ChkJ2KTileLengthMarkers.Checked;
				// Filled in even when disabled, so the stored count shows again if the box is
				// re-enabled.
				this.EditJ2KTileLengthMarkers.Text = Convert.ToString(this.m_pPrefs.iJ2KTileLengthMarkers);
				this.ChkJ2KUsePrecincts.Checked = this.m_pPrefs.bJ2KUsePrecincts;
				this.EditJ2KPrecinctsWidth.Enabled = this.ChkJ2KUsePrecincts.Checked;
				this.EditJ2KPrecinctsHeight.Enabled = this.ChkJ2KUsePrecincts.Checked;
				if (this.EditJ2KPrecinctsWidth.Enabled)
				{
					int precinctsWidth = this.m_pPrefs.iJ2KPrecinctsWidth;
					if (precinctsWidth > 0)
					{
						this.EditJ2KPrecinctsWidth.Text = Convert.ToString(precinctsWidth);
					}
					else
					{
						this.EditJ2KPrecinctsWidth.Text = "";
					}
				}
				else
				{
					this.EditJ2KPrecinctsWidth.Text = "";
				}
				if (this.EditJ2KPrecinctsHeight.Enabled)
				{
					int precinctsHeight = this.m_pPrefs.iJ2KPrecinctsHeight;
					if (precinctsHeight > 0)
					{
						this.EditJ2KPrecinctsHeight.Text = Convert.ToString(precinctsHeight);
					}
					else
					{
						this.EditJ2KPrecinctsHeight.Text = "";
					}
				}
				else
				{
					this.EditJ2KPrecinctsHeight.Text = "";
				}
				// Filling the controls above fires TextChanged and CheckStateChanged, which set
				// m_bDirty; resetting it here means only user edits count.
				this.m_bDirty = false;
			}
		}

		private void ChkJ2KFlushPeriod_CheckStateChanged(object sender, EventArgs e)
		{
			// Gates the flush period box; its label is the checkbox itself, so only the text box
			// changes state.
			bool enabled = this.ChkJ2KFlushPeriod.Checked ? true : false;
			this.EditJ2KFlushPeriod.Enabled = enabled;
			this.m_bDirty = true;
		}

		/// <summary>
		/// Shared handler for text and check changes on controls that gate nothing.
		/// </summary>
		private void SetDirty(object sender, EventArgs e)
		{
			this.m_bDirty = true;
		}

		private void ChkJ2KTileLengthMarkers_CheckStateChanged(object sender, EventArgs e)
		{
			// Keeps the marker count box enabled in step with its checkbox.
			this.EditJ2KTileLengthMarkers.Enabled = this.ChkJ2KTileLengthMarkers.Checked;
			this.m_bDirty = true;
		}

		private void ChkJ2KUseTileSize_CheckStateChanged(object sender, EventArgs e)
		{
			// Labels are enabled along with the boxes, so the whole width and height row follows
			// the checkbox.
			bool enabled = this.ChkJ2KUseTileSize.Checked ? true : false;
			this.LabelJ2KTileSizeWidth.Enabled = enabled;
			this.LabelJ2KTileSizeHeight.Enabled = enabled;
			this.EditJ2KTileSizeWidth.Enabled = enabled;
			this.EditJ2KTileSizeHeight.Enabled = enabled;
			this.m_bDirty = true;
		}

		private void TextBoxDigitKeyPress(object sender, KeyPressEventArgs e)
		{
			// Attached to every numeric text box; the filtering itself is done in Module1.
			Module1.AllowOnlyDigitKeys(sender, e);
		}

		private void ComboJ2KProgressionOrder_SelectionChangeCommitted(object sender, EventArgs e)
		{
			// Marks the dialog dirty first, then lets Module1 adjust the tile-part checkboxes for
			// the newly chosen order.
			this.SetDirty(sender, e);
			Module1.UpdateTilePartCheckBoxes(this.ComboJ2KProgressionOrder, this.ChkJ2KTilePartsR, this.ChkJ2KTilePartsL, this.ChkJ2KTilePartsC, true);
		}

		private void ChkJ2KUsePrecincts_CheckStateChanged(object sender, EventArgs e)
		{
			// Same pattern as the tile size group: both labels and both boxes follow the checkbox.
			bool enabled = this.ChkJ2KUsePrecincts.Checked;
			this.LabelJ2KPrecinctsWidth.Enabled = enabled;
			this.LabelJ2KPrecinctsHeight.Enabled = enabled;
			this.EditJ2KPrecinctsWidth.Enabled = enabled;
			this.EditJ2KPrecinctsHeight.Enabled = enabled;
			this.m_bDirty = true;
		}

		/// <summary>
		/// True after OK saved changes or after RestoreDefaults, and never reset by this class.
		/// </summary>
		public bool IsDirty()
		{
			return this.m_bDlgDirty;
		}

		/// <summary>
		/// Returns the dialog's own copy, which ReleaseResources disposes, so the caller must
		/// finish with it, or copy it, before this form is disposed.
		/// </summary>
		public Preferences GetSettings()
		{
			return this.m_pPrefs;
		}

		public void SetLossless(bool bLossless)
		{
			// Has an effect only if called before Load runs.
			this.m_bLossless = bLossless;
		}

		/// <summary>
		/// Writes the defaults into the copy only; the controls are not refreshed, and m_pPrefs
		/// must be non-null here. Precinct width and height both take the same default size.
		/// </summary>
		public void RestoreDefaults()
		{
			this.m_pPrefs.iJ2KStripHeight = Module1.DefaultJ2KStripHeight;
			this.m_pPrefs.iJ2KQualityLayers = Module1.DefaultJ2KQualityLayers;
			this.m_pPrefs.bJ2KUseTileSize = Module1.DefaultJ2KUseTileSize;
			this.m_pPrefs.iJ2KTileWidth = Module1.DefaultJ2KTileWidth;
			this.m_pPrefs.iJ2KTileHeight = Module1.DefaultJ2KTileHeight;
			this.m_pPrefs.bJ2KUseFlushPeriod = Module1.DefaultJ2KUseFlushPeriod;
			this.m_pPrefs.iJ2KFlushPeriod = Module1.DefaultJ2KFlushPeriod;
			this.m_pPrefs.bJ2KMetadataGML = Module1.DefaultJ2KMetadataGML;
			this.m_pPrefs.eiJ2KProgressionOrder = Module1.DefaultJ2KProgressionOrder;
			this.m_pPrefs.iJ2KCodeblockWidth = Module1.DefaultJ2KCodeblockWidth;
			this.m_pPrefs.iJ2KCodeblockHeight = Module1.DefaultJ2KCodeblockHeight;
			this.m_pPrefs.eiJ2KTileParts = Module1.DefaultJ2KTileParts;
			this.m_pPrefs.bJ2KUsePacketLengthMarkers = Module1.DefaultJ2KUsePacketLengthMarkers;
			this.m_pPrefs.bJ2KUse97Wavelet = Module1.DefaultJ2KUse97Wavelet;
			this.m_pPrefs.bJ2KUseTileLengthMarkers = Module1.DefaultJ2KUseTileLengthMarkers;
			this.m_pPrefs.iJ2KTileLengthMarkers = Module1.DefaultJ2KTileLengthMarkers;
			this.m_pPrefs.bJ2KUsePrecincts = Module1.DefaultJ2KUsePrecincts;
			// There is one default value shared by both sides.
			this.m_pPrefs.iJ2KPrecinctsWidth = Module1.DefaultJ2KPrecinctSize;
			this.m_pPrefs.iJ2KPrecinctsHeight = Module1.DefaultJ2KPrecinctSize;
			// Marks the dialog dirty so the caller takes the defaults even without OK.
			this.m_bDlgDirty = true;
		}

		/// <summary>
		/// Shows nothing unless the message, the label and the edit box are all non-null; the radio
		/// button is optional and gets checked before the edit box is focused and its text
		/// selected.
		/// </summary>
		private void ShowValidationMessage(string stMessage, string stLabel, RadioButton radio, TextBox edit)
		{
			if (stMessage != null && stLabel != null && edit != null)
			{
				Globals.ShowMessageBox(stMessage, stLabel, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				if (radio != null)
				{
					radio.Checked = true;
				}
				edit.Focus();
				// Selecting the text lets the user type a replacement value straight away.
				edit.SelectAll();
			}
		}

		protected override void Dispose(bool disposing)
		{
			try
			{
				if (disposing)
				{
					// Managed resources, including the preferences copy, are released only on an
					// explicit dispose; the base call runs even if the release throws.
					this.ReleaseResources();
				}
			}
			finally
			{
				// Runs the base Form cleanup for both explicit disposal and finalization.
				base.Dispose(disposing);
			}
		}
	}
}
