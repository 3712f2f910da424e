using System.ComponentModel;
using System.Windows.Forms;

namespace Kepler {
  partial class ColorBalanceDlg : Form {
    private static System.Int16 iWINDOWX = -1;
    private static System.Int16 iWINDOWY = -1;
    private static System.Int16 iWINDOWW = 0;
    private static System.Int16 iWINDOWH = 0;
    private static bool bWINDOWMAX = false;

    private void InitializeComponent() {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ColorBalanceDlg));
      this.BtnRemoveCorrections = new System.Windows.Forms.Button();
      this.GroupTileSelectOptions = new System.Windows.Forms.GroupBox();
      this.ChkShowTileOutlines = new System.Windows.Forms.CheckBox();
      this.BtnSelectNoTiles = new System.Windows.Forms.Button();
      this.BtnSelectAllTiles = new System.Windows.Forms.Button();
      this.LabelHighlightColor = new System.Windows.Forms.Label();
      this.BtnHighlightColor = new System.Windows.Forms.Button();
      this.LabelOutlineColor = new System.Windows.Forms.Label();
      this.BtnOutlineColor = new System.Windows.Forms.Button();
      this.ListViewTiles = new System.Windows.Forms.ListView();
      this.TileListHeader = new System.Windows.Forms.ColumnHeader();
      this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
      this.LabelHistogramSelect = new System.Windows.Forms.Label();
      this.ChkEntireImage = new System.Windows.Forms.CheckBox();
      this.GroupMatchToTile = new System.Windows.Forms.GroupBox();
      this.LabelSourceTileName = new System.Windows.Forms.Label();
      this.LabelSourceTile = new System.Windows.Forms.Label();
      this.BtnSetSelectedTile = new System.Windows.Forms.Button();
      this.ComboHistogramSelect = new System.Windows.Forms.ComboBox();
      this.ChkLiveUpdate = new System.Windows.Forms.CheckBox();
      this.LabelContrast = new System.Windows.Forms.Label();
      this.LabelBrightness = new System.Windows.Forms.Label();
      this.GroupMatchToFile = new System.Windows.Forms.GroupBox();
      this.LabelSourceFile = new System.Windows.Forms.Label();
      this.BtnBrowseSourceFile = new System.Windows.Forms.Button();
      this.EditSourceFile = new System.Windows.Forms.TextBox();
      this.GroupMatchToJob = new System.Windows.Forms.GroupBox();
      this.ListSourceJobs = new System.Windows.Forms.ListBox();
      this.LabelMatchingMethod = new System.Windows.Forms.Label();
      this.GroupAutoCorrect = new System.Windows.Forms.GroupBox();
      this.ComboMatchingMethod = new System.Windows.Forms.ComboBox();
      this.LabelMatchingBands = new System.Windows.Forms.Label();
      this.ComboMatchingBands = new System.Windows.Forms.ComboBox();
      this.BtnAutoCorrect = new System.Windows.Forms.Button();
      this.StatusBar = new System.Windows.Forms.StatusBar();
      this.StatusBarPanel1 = new System.Windows.Forms.StatusBarPanel();
      this.PanelPreviewer = new System.Windows.Forms.Panel();
      this.StaticPreviewYCoord = new System.Windows.Forms.Label();
      this.PanelToolbar = new System.Windows.Forms.Panel();
      this.StaticPreviewScale = new System.Windows.Forms.Label();
      this.SparkleToolbar = new System.Windows.Forms.ToolStrip();
      this.SparkleHomeButton = new System.Windows.Forms.ToolStripButton();
      this.SparklePanButton = new System.Windows.Forms.ToolStripButton();
      this.SparkleZoomInButton = new System.Windows.Forms.ToolStripButton();
      this.SparkleZoomOutButton = new System.Windows.Forms.ToolStripButton();
      this.sparkleSep = new System.Windows.Forms.ToolStripSeparator();
      this.SparkleTileSelectButton = new System.Windows.Forms.ToolStripButton();
      this.SparkleBandSelectButton = new System.Windows.Forms.ToolStripButton();
      this.LabelPreviewXCoord = new System.Windows.Forms.Label();
      this.LabelPreviewYCoord = new System.Windows.Forms.Label();
      this.PanelViewer = new System.Windows.Forms.Panel();
      this.StaticPreviewXCoord = new System.Windows.Forms.Label();
      this.BtnDebug = new System.Windows.Forms.Button();
      this.BtnCancel = new System.Windows.Forms.Button();
      this.BtnOK = new System.Windows.Forms.Button();
      this.TabControl = new System.Windows.Forms.TabControl();
      this.TabPageUniform = new System.Windows.Forms.TabPage();
      this.TabPageNonUniform = new System.Windows.Forms.TabPage();
      this.ChkNUApplySeamLines = new System.Windows.Forms.CheckBox();
      this.ChkNUApplyTilt = new System.Windows.Forms.CheckBox();
      this.ChkNUApplyVignette = new System.Windows.Forms.CheckBox();
      this.GroupTileSelectOptions.SuspendLayout();
      this.GroupMatchToTile.SuspendLayout();
      this.GroupMatchToFile.SuspendLayout();
      this.GroupMatchToJob.SuspendLayout();
      this.GroupAutoCorrect.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.StatusBarPanel1)).BeginInit();
      this.PanelPreviewer.SuspendLayout();
      this.PanelToolbar.SuspendLayout();
      this.SparkleToolbar.SuspendLayout();
      this.TabControl.SuspendLayout();
      this.TabPageUniform.SuspendLayout();
      this.TabPageNonUniform.SuspendLayout();
      this.SuspendLayout();
      // 
      // BtnRemoveCorrections
      // 
      this.BtnRemoveCorrections.Location = new System.Drawing.Point(85, 320);
      this.BtnRemoveCorrections.Name = "BtnRemoveCorrections";
      this.BtnRemoveCorrections.Size = new System.Drawing.Size(130, 23);
      this.BtnRemoveCorrections.TabIndex = 39;
      this.BtnRemoveCorrections.Text = "Reset All Corrections";
      this.BtnRemoveCorrections.UseVisualStyleBackColor = true;
      this.BtnRemoveCorrections.Click += new System.EventHandler(this.BtnRemoveCorrections_Click);
      // 
      // GroupTileSelectOptions
      // 
      this.GroupTileSelectOptions.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.GroupTileSelectOptions.Controls.Add(this.ChkShowTileOutlines);
      this.GroupTileSelectOptions.Controls.Add(this.BtnSelectNoTiles);
      this.GroupTileSelectOptions.Controls.Add(this.BtnSelectAllTiles);
      this.GroupTileSelectOptions.Controls.Add(this.LabelHighlightColor);
      this.GroupTileSelectOptions.Controls.Add(this.BtnHighlightColor);
      this.GroupTileSelectOptions.Controls.Add(this.LabelOutlineColor);
      this.GroupTileSelectOptions.Controls.Add(this.BtnOutlineColor);
      this.GroupTileSelectOptions.Location = new System.Drawing.Point(607, 385);
      this.GroupTileSelectOptions.Name = "GroupTileSelectOptions";
      this.GroupTileSelectOptions.Size = new System.Drawing.Size(182, 148);
      this.GroupTileSelectOptions.TabIndex = 37;
      this.GroupTileSelectOptions.TabStop = false;
      this.GroupTileSelectOptions.Text = "Tile Selector Options";
      this.GroupTileSelectOptions.EnabledChanged += new System.EventHandler(this.GroupTileSelectOptions_EnabledChanged);
      // 
      // ChkShowTileOutlines
      // 
      this.ChkShowTileOutlines.Location = new System.Drawing.Point(12, 60);
      this.ChkShowTileOutlines.Name = "ChkShowTileOutlines";
      this.ChkShowTileOutlines.Size = new System.Drawing.Size(157, 24);
      this.ChkShowTileOutlines.TabIndex = 34;
      this.ChkShowTileOutlines.Text = "Show Tile Outlines";
      this.ChkShowTileOutlines.CheckedChanged += new System.EventHandler(this.ChkShowTileOutlines_CheckedChanged);
      // 
      // BtnSelectNoTiles
      // 
      this.BtnSelectNoTiles.Location = new System.Drawing.Point(12, 116);
      this.BtnSelectNoTiles.Name = "BtnSelectNoTiles";
      this.BtnSelectNoTiles.Size = new System.Drawing.Size(157, 23);
      this.BtnSelectNoTiles.TabIndex = 33;
      this.BtnSelectNoTiles.Text = "Deselect All Tiles";
      this.BtnSelectNoTiles.UseVisualStyleBackColor = true;
      this.BtnSelectNoTiles.Click += new System.EventHandler(this.BtnSelectNoTiles_Click);
      // 
      // BtnSelectAllTiles
      // 
      this.BtnSelectAllTiles.Location = new System.Drawing.Point(12, 86);
      this.BtnSelectAllTiles.Name = "BtnSelectAllTiles";
      this.BtnSelectAllTiles.Size = new System.Drawing.Size(157, 23);
      this.BtnSelectAllTiles.TabIndex = 32;
      this.BtnSelectAllTiles.Text = "Select All Tiles";
      this.BtnSelectAllTiles.UseVisualStyleBackColor = true;
      this.BtnSelectAllTiles.Click += new System.EventHandler(this.BtnSelectAllTiles_Click);
      // 
      // LabelHighlightColor
      // 
      this.LabelHighlightColor.Location = new System.Drawing.Point(8, 39);
      this.LabelHighlightColor.Name = "LabelHighlightColor";
      this.LabelHighlightColor.Size = new System.Drawing.Size(82, 20);
      this.LabelHighlightColor.TabIndex = 31;
      this.LabelHighlightColor.Text = "Highlight Color:";
      this.LabelHighlightColor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // BtnHighlightColor
      // 
      this.BtnHighlightColor.Cursor = System.Windows.Forms.Cursors.Hand;
      this.BtnHighlightColor.Location = new System.Drawing.Point(90, 41);
      this.BtnHighlightColor.Name = "BtnHighlightColor";
      this.BtnHighlightColor.Size = new System.Drawing.Size(35, 16);
      this.BtnHighlightColor.TabIndex = 30;
      this.BtnHighlightColor.Click += new System.EventHandler(this.BtnHighlightColor_Click);
      // 
      // LabelOutlineColor
      // 
      this.LabelOutlineColor.Location = new System.Drawing.Point(8, 16);
      this.LabelOutlineColor.Name = "LabelOutlineColor";
      this.LabelOutlineColor.Size = new System.Drawing.Size(74, 20);
      this.LabelOutlineColor.TabIndex = 29;
      this.LabelOutlineColor.Text = "Outline Color:";
      this.LabelOutlineColor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // BtnOutlineColor
      // 
      this.BtnOutlineColor.Cursor = System.Windows.Forms.Cursors.Hand;
      this.BtnOutlineColor.Location = new System.Drawing.Point(90, 18);
      this.BtnOutlineColor.Name = "BtnOutlineColor";
      this.BtnOutlineColor.Size = new System.Drawing.Size(35, 16);
      this.BtnOutlineColor.TabIndex = 28;
      this.BtnOutlineColor.Click += new System.EventHandler(this.BtnOutlineColor_Click);
      // 
      // ListViewTiles
      // 
      this.ListViewTiles.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.ListViewTiles.AutoArrange = false;
      this.ListViewTiles.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.TileListHeader,
            this.columnHeader1});
      this.ListViewTiles.FullRowSelect = true;
      this.ListViewTiles.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
      this.ListViewTiles.HideSelection = false;
      this.ListViewTiles.LabelWrap = false;
      this.ListViewTiles.Location = new System.Drawing.Point(293, 390);
      this.ListViewTiles.Name = "ListViewTiles";
      this.ListViewTiles.Size = new System.Drawing.Size(305, 169);
      this.ListViewTiles.TabIndex = 36;
      this.ListViewTiles.UseCompatibleStateImageBehavior = false;
      this.ListViewTiles.View = System.Windows.Forms.View.Details;
      this.ListViewTiles.SizeChanged += new System.EventHandler(this.ListViewTiles_SizeChanged);
      this.ListViewTiles.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ListViewTiles_KeyUp);
      this.ListViewTiles.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ListViewTiles_MouseUp);
      // 
      // TileListHeader
      // 
      this.TileListHeader.Text = "Tile";
      this.TileListHeader.Width = 40;
      // 
      // columnHeader1
      // 
      this.columnHeader1.Text = "Name";
      this.columnHeader1.Width = 261;
      // 
      // LabelHistogramSelect
      // 
      this.LabelHistogramSelect.Location = new System.Drawing.Point(6, 3);
      this.LabelHistogramSelect.Name = "LabelHistogramSelect";
      this.LabelHistogramSelect.Size = new System.Drawing.Size(50, 21);
      this.LabelHistogramSelect.TabIndex = 0;
      this.LabelHistogramSelect.Text = "Band:";
      this.LabelHistogramSelect.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // ChkEntireImage
      // 
      this.ChkEntireImage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.ChkEntireImage.Location = new System.Drawing.Point(293, 557);
      this.ChkEntireImage.Name = "ChkEntireImage";
      this.ChkEntireImage.Size = new System.Drawing.Size(161, 24);
      this.ChkEntireImage.TabIndex = 35;
      this.ChkEntireImage.Text = "Select Entire Mosaic";
      this.ChkEntireImage.CheckedChanged += new System.EventHandler(this.ChkEntireImage_CheckedChanged);
      // 
      // GroupMatchToTile
      // 
      this.GroupMatchToTile.Controls.Add(this.LabelSourceTileName);
      this.GroupMatchToTile.Controls.Add(this.LabelSourceTile);
      this.GroupMatchToTile.Controls.Add(this.BtnSetSelectedTile);
      this.GroupMatchToTile.Location = new System.Drawing.Point(12, 70);
      this.GroupMatchToTile.Name = "GroupMatchToTile";
      this.GroupMatchToTile.Size = new System.Drawing.Size(260, 78);
      this.GroupMatchToTile.TabIndex = 33;
      this.GroupMatchToTile.TabStop = false;
      // 
      // LabelSourceTileName
      // 
      this.LabelSourceTileName.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.LabelSourceTileName.Location = new System.Drawing.Point(76, 48);
      this.LabelSourceTileName.Name = "LabelSourceTileName";
      this.LabelSourceTileName.Size = new System.Drawing.Size(173, 20);
      this.LabelSourceTileName.TabIndex = 32;
      this.LabelSourceTileName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // LabelSourceTile
      // 
      this.LabelSourceTile.Location = new System.Drawing.Point(6, 48);
      this.LabelSourceTile.Name = "LabelSourceTile";
      this.LabelSourceTile.Size = new System.Drawing.Size(70, 20);
      this.LabelSourceTile.TabIndex = 31;
      this.LabelSourceTile.Text = "SourceTile:";
      this.LabelSourceTile.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // BtnSetSelectedTile
      // 
      this.BtnSetSelectedTile.Location = new System.Drawing.Point(31, 14);
      this.BtnSetSelectedTile.Name = "BtnSetSelectedTile";
      this.BtnSetSelectedTile.Size = new System.Drawing.Size(199, 23);
      this.BtnSetSelectedTile.TabIndex = 30;
      this.BtnSetSelectedTile.Text = "Set Selected Tile As Source Tile";
      this.BtnSetSelectedTile.UseVisualStyleBackColor = true;
      this.BtnSetSelectedTile.Click += new System.EventHandler(this.BtnSetSelectedTile_Click);
      // 
      // ComboHistogramSelect
      // 
      this.ComboHistogramSelect.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.ComboHistogramSelect.Location = new System.Drawing.Point(68, 3);
      this.ComboHistogramSelect.MaxDropDownItems = 10;
      this.ComboHistogramSelect.Name = "ComboHistogramSelect";
      this.ComboHistogramSelect.Size = new System.Drawing.Size(100, 21);
      this.ComboHistogramSelect.TabIndex = 1;
      this.ComboHistogramSelect.SelectionChangeCommitted += new System.EventHandler(this.ComboHistogramSelect_SelectionChangeCommitted);
      // 
      // ChkLiveUpdate
      // 
      this.ChkLiveUpdate.Location = new System.Drawing.Point(10, 249);
      this.ChkLiveUpdate.Name = "ChkLiveUpdate";
      this.ChkLiveUpdate.Size = new System.Drawing.Size(140, 24);
      this.ChkLiveUpdate.TabIndex = 4;
      this.ChkLiveUpdate.Text = "Enable Live Updating";
      this.ChkLiveUpdate.CheckedChanged += new System.EventHandler(this.ChkLiveUpdate_CheckedChanged);
      // 
      // LabelContrast
      // 
      this.LabelContrast.AutoSize = true;
      this.LabelContrast.Location = new System.Drawing.Point(6, 198);
      this.LabelContrast.Name = "LabelContrast";
      this.LabelContrast.Size = new System.Drawing.Size(49, 13);
      this.LabelContrast.TabIndex = 3;
      this.LabelContrast.Text = "Contrast:";
      this.LabelContrast.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // LabelBrightness
      // 
      this.LabelBrightness.AutoSize = true;
      this.LabelBrightness.Location = new System.Drawing.Point(6, 148);
      this.LabelBrightness.Name = "LabelBrightness";
      this.LabelBrightness.Size = new System.Drawing.Size(59, 13);
      this.LabelBrightness.TabIndex = 2;
      this.LabelBrightness.Text = "Brightness:";
      this.LabelBrightness.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // GroupMatchToFile
      // 
      this.GroupMatchToFile.Controls.Add(this.LabelSourceFile);
      this.GroupMatchToFile.Controls.Add(this.BtnBrowseSourceFile);
      this.GroupMatchToFile.Controls.Add(this.EditSourceFile);
      this.GroupMatchToFile.Location = new System.Drawing.Point(12, 70);
      this.GroupMatchToFile.Name = "GroupMatchToFile";
      this.GroupMatchToFile.Size = new System.Drawing.Size(260, 67);
      this.GroupMatchToFile.TabIndex = 34;
      this.GroupMatchToFile.TabStop = false;
      // 
      // LabelSourceFile
      // 
      this.LabelSourceFile.Location = new System.Drawing.Point(8, 12);
      this.LabelSourceFile.Name = "LabelSourceFile";
      this.LabelSourceFile.Size = new System.Drawing.Size(70, 20);
      this.LabelSourceFile.TabIndex = 2;
      this.LabelSourceFile.Text = "Source File:";
      this.LabelSourceFile.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // BtnBrowseSourceFile
      // 
      this.BtnBrowseSourceFile.Location = new System.Drawing.Point(186, 34);
      this.BtnBrowseSourceFile.Name = "BtnBrowseSourceFile";
      this.BtnBrowseSourceFile.Size = new System.Drawing.Size(65, 20);
      this.BtnBrowseSourceFile.TabIndex = 1;
      this.BtnBrowseSourceFile.Text = "Browse...";
      this.BtnBrowseSourceFile.UseVisualStyleBackColor = true;
      this.BtnBrowseSourceFile.Click += new System.EventHandler(this.BtnBrowseSourceFile_Click);
      // 
      // EditSourceFile
      // 
      this.EditSourceFile.Location = new System.Drawing.Point(8, 34);
      this.EditSourceFile.Name = "EditSourceFile";
      this.EditSourceFile.Size = new System.Drawing.Size(170, 20);
      this.EditSourceFile.TabIndex = 0;
      this.EditSourceFile.Leave += new System.EventHandler(this.EditSourceFile_Leave);
      // 
      // GroupMatchToJob
      // 
      this.GroupMatchToJob.Controls.Add(this.ListSourceJobs);
      this.GroupMatchToJob.Location = new System.Drawing.Point(12, 70);
      this.GroupMatchToJob.Name = "GroupMatchToJob";
      this.GroupMatchToJob.Size = new System.Drawing.Size(260, 88);
      this.GroupMatchToJob.TabIndex = 35;
      this.GroupMatchToJob.TabStop = false;
      // 
      // ListSourceJobs
      // 
      this.ListSourceJobs.FormattingEnabled = true;
      this.ListSourceJobs.Location = new System.Drawing.Point(6, 13);
      this.ListSourceJobs.Name = "ListSourceJobs";
      this.ListSourceJobs.Size = new System.Drawing.Size(248, 69);
      this.ListSourceJobs.TabIndex = 36;
      this.ListSourceJobs.SelectedIndexChanged += new System.EventHandler(this.ListSourceJobs_SelectedIndexChanged);
      // 
      // LabelMatchingMethod
      // 
      this.LabelMatchingMethod.Location = new System.Drawing.Point(8, 19);
      this.LabelMatchingMethod.Name = "LabelMatchingMethod";
      this.LabelMatchingMethod.Size = new System.Drawing.Size(103, 21);
      this.LabelMatchingMethod.TabIndex = 29;
      this.LabelMatchingMethod.Text = "Correction Method:";
      this.LabelMatchingMethod.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // GroupAutoCorrect
      // 
      this.GroupAutoCorrect.Controls.Add(this.LabelMatchingMethod);
      this.GroupAutoCorrect.Controls.Add(this.ComboMatchingMethod);
      this.GroupAutoCorrect.Controls.Add(this.LabelMatchingBands);
      this.GroupAutoCorrect.Controls.Add(this.ComboMatchingBands);
      this.GroupAutoCorrect.Controls.Add(this.BtnAutoCorrect);
      this.GroupAutoCorrect.Controls.Add(this.GroupMatchToTile);
      this.GroupAutoCorrect.Controls.Add(this.GroupMatchToFile);
      this.GroupAutoCorrect.Controls.Add(this.GroupMatchToJob);
      this.GroupAutoCorrect.Location = new System.Drawing.Point(3, 354);
      this.GroupAutoCorrect.Name = "GroupAutoCorrect";
      this.GroupAutoCorrect.Size = new System.Drawing.Size(282, 205);
      this.GroupAutoCorrect.TabIndex = 41;
      this.GroupAutoCorrect.TabStop = false;
      this.GroupAutoCorrect.Text = "Automatic Corrections";
      // 
      // ComboMatchingMethod
      // 
      this.ComboMatchingMethod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.ComboMatchingMethod.Location = new System.Drawing.Point(117, 18);
      this.ComboMatchingMethod.Name = "ComboMatchingMethod";
      this.ComboMatchingMethod.Size = new System.Drawing.Size(155, 21);
      this.ComboMatchingMethod.TabIndex = 28;
      this.ComboMatchingMethod.SelectionChangeCommitted += new System.EventHandler(this.ComboMatchingMethod_SelectionChangeCommitted);
      // 
      // LabelMatchingBands
      // 
      this.LabelMatchingBands.Location = new System.Drawing.Point(8, 44);
      this.LabelMatchingBands.Name = "LabelMatchingBands";
      this.LabelMatchingBands.Size = new System.Drawing.Size(103, 21);
      this.LabelMatchingBands.TabIndex = 29;
      this.LabelMatchingBands.Text = "Apply correction:";
      this.LabelMatchingBands.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // ComboMatchingBands
      // 
      this.ComboMatchingBands.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.ComboMatchingBands.Location = new System.Drawing.Point(117, 43);
      this.ComboMatchingBands.Name = "ComboMatchingBands";
      this.ComboMatchingBands.Size = new System.Drawing.Size(155, 21);
      this.ComboMatchingBands.TabIndex = 28;
      this.ComboMatchingBands.SelectionChangeCommitted += new System.EventHandler(this.ComboMatchingBands_SelectionChangeCommitted);
      // 
      // BtnAutoCorrect
      // 
      this.BtnAutoCorrect.Location = new System.Drawing.Point(72, 170);
      this.BtnAutoCorrect.Name = "BtnAutoCorrect";
      this.BtnAutoCorrect.Size = new System.Drawing.Size(131, 23);
      this.BtnAutoCorrect.TabIndex = 27;
      this.BtnAutoCorrect.Text = "Apply Corrections";
      this.BtnAutoCorrect.UseVisualStyleBackColor = true;
      this.BtnAutoCorrect.Click += new System.EventHandler(this.BtnAutoCorrect_Click);
      // 
      // StatusBar
      // 
      this.StatusBar.Location = new System.Drawing.Point(0, 572);
      this.StatusBar.Name = "StatusBar";
      this.StatusBar.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
            this.StatusBarPanel1});
      this.StatusBar.ShowPanels = true;
      this.StatusBar.Size = new System.Drawing.Size(792, 22);
      this.StatusBar.TabIndex = 40;
      // 
      // StatusBarPanel1
      // 
      this.StatusBarPanel1.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
      this.StatusBarPanel1.Name = "StatusBarPanel1";
      this.StatusBarPanel1.Width = 775;
      // 
      // PanelPreviewer
      // 
      this.PanelPreviewer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.PanelPreviewer.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.PanelPreviewer.Controls.Add(this.StaticPreviewYCoord);
      this.PanelPreviewer.Controls.Add(this.PanelToolbar);
      this.PanelPreviewer.Controls.Add(this.LabelPreviewXCoord);
      this.PanelPreviewer.Controls.Add(this.LabelPreviewYCoord);
      this.PanelPreviewer.Controls.Add(this.PanelViewer);
      this.PanelPreviewer.Controls.Add(this.StaticPreviewXCoord);
      this.PanelPreviewer.Controls.Add(this.BtnDebug);
      this.PanelPreviewer.Location = new System.Drawing.Point(293, 10);
      this.PanelPreviewer.Name = "PanelPreviewer";
      this.PanelPreviewer.Size = new System.Drawing.Size(495, 365);
      this.PanelPreviewer.TabIndex = 33;
      // 
      // StaticPreviewYCoord
      // 
      this.StaticPreviewYCoord.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Left)));
      this.StaticPreviewYCoord.Location = new System.Drawing.Point(179, 343);
      this.StaticPreviewYCoord.Name = "StaticPreviewYCoord";
      this.StaticPreviewYCoord.Size = new System.Drawing.Size(120, 20);
      this.StaticPreviewYCoord.TabIndex = 45;
      this.StaticPreviewYCoord.Text = "y coordinate";
      this.StaticPreviewYCoord.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // PanelToolbar
      // 
      this.PanelToolbar.Controls.Add(this.StaticPreviewScale);
      this.PanelToolbar.Controls.Add(this.SparkleToolbar);
      this.PanelToolbar.Location = new System.Drawing.Point(0, 0);
      this.PanelToolbar.Name = "PanelToolbar";
      this.PanelToolbar.Size = new System.Drawing.Size(374, 42);
      this.PanelToolbar.TabIndex = 14;
      // 
      // StaticPreviewScale
      // 
      this.StaticPreviewScale.Dock = System.Windows.Forms.DockStyle.Right;
      this.StaticPreviewScale.Location = new System.Drawing.Point(274, 0);
      this.StaticPreviewScale.Size = new System.Drawing.Size(100, 42);
      this.StaticPreviewScale.TabIndex = 14;
      this.StaticPreviewScale.Text = "scale label";
      this.StaticPreviewScale.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // SparkleToolbar
      // 
      this.SparkleToolbar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.SparkleToolbar.BackColor = System.Drawing.Color.Transparent;
      this.SparkleToolbar.Dock = System.Windows.Forms.DockStyle.None;
      this.SparkleToolbar.GripStyle = ToolStripGripStyle.Hidden;
      this.SparkleToolbar.ImageScalingSize = new System.Drawing.Size(32, 32);
      this.SparkleToolbar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.SparkleHomeButton,
            this.SparklePanButton,
            this.SparkleZoomInButton,
            this.SparkleZoomOutButton,
            this.sparkleSep,
            this.SparkleTileSelectButton,
            this.SparkleBandSelectButton});
      this.SparkleToolbar.Location = new System.Drawing.Point(4, 4);
      this.SparkleToolbar.Name = "SparkleToolbar";
      this.SparkleToolbar.RenderMode = ToolStripRenderMode.System;
      this.SparkleToolbar.Size = new System.Drawing.Size(225, 39);
      this.SparkleToolbar.TabIndex = 0;
      // 
      // SparkleHomeButton
      // 
      this.SparkleHomeButton.Image = ((System.Drawing.Image)(resources.GetObject("SparkleHomeButton.Image")));
      this.SparkleHomeButton.Name = "SparkleHomeButton";
      this.SparkleHomeButton.Size = new System.Drawing.Size(36, 36);
      this.SparkleHomeButton.ToolTipText = "Home";
      this.SparkleHomeButton.Click += new System.EventHandler(this.SparkleToolbar_ButtonClick);
      // 
      // SparklePanButton
      // 
      this.SparklePanButton.Image = ((System.Drawing.Image)(resources.GetObject("SparklePanButton.Image")));
      this.SparklePanButton.Name = "SparklePanButton";
      this.SparklePanButton.Size = new System.Drawing.Size(36, 36);
      this.SparklePanButton.ToolTipText = "Pan";
      this.SparklePanButton.Click += new System.EventHandler(this.SparkleToolbar_ButtonClick);
      // 
      // SparkleZoomInButton
      // 
      this.SparkleZoomInButton.Image = ((System.Drawing.Image)(resources.GetObject("SparkleZoomInButton.Image")));
      this.SparkleZoomInButton.Name = "SparkleZoomInButton";
      this.SparkleZoomInButton.Size = new System.Drawing.Size(36, 36);
      this.SparkleZoomInButton.ToolTipText = "Zoom In";
      this.SparkleZoomInButton.Click += new System.EventHandler(this.SparkleToolbar_ButtonClick);
      // 
      // SparkleZoomOutButton
      // 
      this.SparkleZoomOutButton.Image = ((System.Drawing.Image)(resources.GetObject("SparkleZoomOutButton.Image")));
      this.SparkleZoomOutButton.Name = "SparkleZoomOutButton";
      this.SparkleZoomOutButton.Size = new System.Drawing.Size(36, 36);
      this.SparkleZoomOutButton.ToolTipText = "Zoom Out";
      this.SparkleZoomOutButton.Click += new System.EventHandler(this.SparkleToolbar_ButtonClick);
      // 
      // sparkleSep
      // 
      this.sparkleSep.Name = "sparkleSep";
      this.sparkleSep.Size = new System.Drawing.Size(6, 39);
      // 
      // SparkleTileSelectButton
      // 
      this.SparkleTileSelectButton.Image = ((System.Drawing.Image)(resources.GetObject("SparkleTileSelectButton.Image")));
      this.SparkleTileSelectButton.Name = "SparkleTileSelectButton";
      this.SparkleTileSelectButton.Size = new System.Drawing.Size(36, 36);
      this.SparkleTileSelectButton.ToolTipText = "Tile Select";
      this.SparkleTileSelectButton.Click += new System.EventHandler(this.SparkleToolbar_ButtonClick);
      // 
      // SparkleBandSelectButton
      // 
      this.SparkleBandSelectButton.Image = ((System.Drawing.Image)(resources.GetObject("SparkleBandSelectButton.Image")));
      this.SparkleBandSelectButton.Name = "SparkleBandSelectButton";
      this.SparkleBandSelectButton.Size = new System.Drawing.Size(36, 36);
      this.SparkleBandSelectButton.ToolTipText = "Band Select";
      this.SparkleBandSelectButton.Click += new System.EventHandler(this.BtnBandSelector_Click);
      // 
      // LabelPreviewXCoord
      // 
      this.LabelPreviewXCoord.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Left)));
      this.LabelPreviewXCoord.Location = new System.Drawing.Point(2, 343);
      this.LabelPreviewXCoord.Name = "LabelPreviewXCoord";
      this.LabelPreviewXCoord.Size = new System.Drawing.Size(18, 20);
      this.LabelPreviewXCoord.TabIndex = 42;
      this.LabelPreviewXCoord.Text = "X:";
      this.LabelPreviewXCoord.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // LabelPreviewYCoord
      // 
      this.LabelPreviewYCoord.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Left)));
      this.LabelPreviewYCoord.Location = new System.Drawing.Point(159, 343);
      this.LabelPreviewYCoord.Name = "LabelPreviewYCoord";
      this.LabelPreviewYCoord.Size = new System.Drawing.Size(18, 20);
      this.LabelPreviewYCoord.TabIndex = 43;
      this.LabelPreviewYCoord.Text = "Y:";
      this.LabelPreviewYCoord.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // PanelViewer
      // 
      this.PanelViewer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.PanelViewer.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.PanelViewer.Location = new System.Drawing.Point(-1, 42);
      this.PanelViewer.Name = "PanelViewer";
      this.PanelViewer.Size = new System.Drawing.Size(495, 301);
      this.PanelViewer.TabIndex = 15;
      this.PanelViewer.SizeChanged += new System.EventHandler(this.PanelViewer_SizeChanged);
      // 
      // StaticPreviewXCoord
      // 
      this.StaticPreviewXCoord.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Left)));
      this.StaticPreviewXCoord.Location = new System.Drawing.Point(23, 343);
      this.StaticPreviewXCoord.Name = "StaticPreviewXCoord";
      this.StaticPreviewXCoord.Size = new System.Drawing.Size(120, 20);
      this.StaticPreviewXCoord.TabIndex = 44;
      this.StaticPreviewXCoord.Text = "x coordinate";
      this.StaticPreviewXCoord.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // BtnDebug
      // 
      this.BtnDebug.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.BtnDebug.Location = new System.Drawing.Point(412, 4);
      this.BtnDebug.Name = "BtnDebug";
      this.BtnDebug.Size = new System.Drawing.Size(75, 23);
      this.BtnDebug.TabIndex = 17;
      this.BtnDebug.Text = "Debug";
      this.BtnDebug.Click += new System.EventHandler(this.BtnDebug_Click);
      // 
      // BtnCancel
      // 
      this.BtnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.BtnCancel.DialogResult = DialogResult.Cancel;
      this.BtnCancel.Location = new System.Drawing.Point(713, 541);
      this.BtnCancel.Name = "BtnCancel";
      this.BtnCancel.Size = new System.Drawing.Size(75, 23);
      this.BtnCancel.TabIndex = 32;
      this.BtnCancel.Text = "Cancel";
      this.BtnCancel.UseVisualStyleBackColor = true;
      this.BtnCancel.Click += new System.EventHandler(this.BtnCancel_Click);
      // 
      // BtnOK
      // 
      this.BtnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.BtnOK.Location = new System.Drawing.Point(630, 541);
      this.BtnOK.Name = "BtnOK";
      this.BtnOK.Size = new System.Drawing.Size(75, 23);
      this.BtnOK.TabIndex = 31;
      this.BtnOK.Text = "OK";
      this.BtnOK.UseVisualStyleBackColor = true;
      this.BtnOK.Click += new System.EventHandler(this.BtnOK_Click);
      // 
      // TabControl
      // 
      this.TabControl.Controls.Add(this.TabPageUniform);
      this.TabControl.Controls.Add(this.TabPageNonUniform);
      this.TabControl.Location = new System.Drawing.Point(3, 5);
      this.TabControl.Name = "TabControl";
      this.TabControl.SelectedIndex = 0;
      this.TabControl.Size = new System.Drawing.Size(282, 300);
      this.TabControl.TabIndex = 42;
      // 
      // TabPageUniform
      // 
      this.TabPageUniform.Controls.Add(this.ChkLiveUpdate);
      this.TabPageUniform.Controls.Add(this.LabelHistogramSelect);
      this.TabPageUniform.Controls.Add(this.LabelContrast);
      this.TabPageUniform.Controls.Add(this.ComboHistogramSelect);
      this.TabPageUniform.Controls.Add(this.LabelBrightness);
      this.TabPageUniform.Location = new System.Drawing.Point(4, 22);
      this.TabPageUniform.Name = "TabPageUniform";
      this.TabPageUniform.Padding = new System.Windows.Forms.Padding(3);
      this.TabPageUniform.Size = new System.Drawing.Size(274, 274);
      this.TabPageUniform.TabIndex = 0;
      this.TabPageUniform.Text = "Uniform Corrections";
      this.TabPageUniform.UseVisualStyleBackColor = true;
      // 
      // TabPageNonUniform
      // 
      this.TabPageNonUniform.Controls.Add(this.ChkNUApplySeamLines);
      this.TabPageNonUniform.Controls.Add(this.ChkNUApplyTilt);
      this.TabPageNonUniform.Controls.Add(this.ChkNUApplyVignette);
      this.TabPageNonUniform.Location = new System.Drawing.Point(4, 22);
      this.TabPageNonUniform.Name = "TabPageNonUniform";
      this.TabPageNonUniform.Padding = new System.Windows.Forms.Padding(3);
      this.TabPageNonUniform.Size = new System.Drawing.Size(274, 274);
      this.TabPageNonUniform.TabIndex = 1;
      this.TabPageNonUniform.Text = "Non-uniform Corrections";
      this.TabPageNonUniform.UseVisualStyleBackColor = true;
      // 
      // ChkNUApplySeamLines
      // 
      this.ChkNUApplySeamLines.Location = new System.Drawing.Point(10, 60);
      this.ChkNUApplySeamLines.Name = "ChkNUApplySeamLines";
      this.ChkNUApplySeamLines.Size = new System.Drawing.Size(165, 24);
      this.ChkNUApplySeamLines.TabIndex = 8;
      this.ChkNUApplySeamLines.Text = "Apply Seam Lines";
      this.ChkNUApplySeamLines.UseVisualStyleBackColor = true;
      this.ChkNUApplySeamLines.CheckedChanged += new System.EventHandler(this.ChkNUApplySeamLines_CheckedChanged);
      // 
      // ChkNUApplyTilt
      // 
      this.ChkNUApplyTilt.Location = new System.Drawing.Point(10, 35);
      this.ChkNUApplyTilt.Name = "ChkNUApplyTilt";
      this.ChkNUApplyTilt.Size = new System.Drawing.Size(165, 24);
      this.ChkNUApplyTilt.TabIndex = 7;
      this.ChkNUApplyTilt.Text = "Apply Tilt Correction";
      this.ChkNUApplyTilt.UseVisualStyleBackColor = true;
      this.ChkNUApplyTilt.CheckedChanged += new System.EventHandler(this.ChkNUApplyTilt_CheckedChanged);
      // 
      // ChkNUApplyVignette
      // 
      this.ChkNUApplyVignette.Location = new System.Drawing.Point(10, 10);
      this.ChkNUApplyVignette.Name = "ChkNUApplyVignette";
      this.ChkNUApplyVignette.Size = new System.Drawing.Size(165, 24);
      this.ChkNUApplyVignette.TabIndex = 6;
      this.ChkNUApplyVignette.Text = "Apply Vignette Correction";
      this.ChkNUApplyVignette.UseVisualStyleBackColor = true;
      this.ChkNUApplyVignette.CheckedChanged += new System.EventHandler(this.ChkNUApplyVignette_CheckedChanged);
      // 
      // ColorBalanceDlg
      // 
      this.CancelButton = this.BtnCancel;
      this.ClientSize = new System.Drawing.Size(792, 594);
      this.Controls.Add(this.TabControl);
      this.Controls.Add(this.BtnRemoveCorrections);
      this.Controls.Add(this.GroupTileSelectOptions);
      this.Controls.Add(this.ListViewTiles);
      this.Controls.Add(this.ChkEntireImage);
      this.Controls.Add(this.GroupAutoCorrect);
      this.Controls.Add(this.StatusBar);
      this.Controls.Add(this.PanelPreviewer);
      this.Controls.Add(this.BtnCancel);
      this.Controls.Add(this.BtnOK);
      this.Name = "ColorBalanceDlg";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Color Balance Manager";
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ColorBalanceDlg_FormClosing);
      this.Load += new System.EventHandler(this.ColorBalanceDlg_Load);
      this.Shown += new System.EventHandler(this.ColorBalanceDlg_Shown);
      this.GroupTileSelectOptions.ResumeLayout(false);
      this.GroupMatchToTile.ResumeLayout(false);
      this.GroupMatchToFile.ResumeLayout(false);
      this.GroupMatchToFile.PerformLayout();
      this.GroupMatchToJob.ResumeLayout(false);
      this.GroupAutoCorrect.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.StatusBarPanel1)).EndInit();
      this.PanelPreviewer.ResumeLayout(false);
      this.PanelToolbar.ResumeLayout(false);
      this.PanelToolbar.PerformLayout();
      this.SparkleToolbar.ResumeLayout(false);
      this.SparkleToolbar.PerformLayout();
      this.TabControl.ResumeLayout(false);
      this.TabPageUniform.ResumeLayout(false);
      this.TabPageUniform.PerformLayout();
      this.TabPageNonUniform.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    private Button BtnRemoveCorrections;
    private GroupBox GroupTileSelectOptions;
    private CheckBox ChkShowTileOutlines;
    private Button BtnSelectNoTiles;
    private Button BtnSelectAllTiles;
    private Label LabelHighlightColor;
    private Button BtnHighlightColor;
    private Label LabelOutlineColor;
    private Button BtnOutlineColor;
    private System.Windows.Forms.ListView ListViewTiles;
    private ColumnHeader TileListHeader;
    private ColumnHeader columnHeader1;
    private Label LabelHistogramSelect;
    private CheckBox ChkEntireImage;
    private GroupBox GroupMatchToTile;
    private Label LabelSourceTileName;
    private Label LabelSourceTile;
    private Button BtnSetSelectedTile;
    private System.Windows.Forms.ComboBox ComboHistogramSelect;
    private CheckBox ChkLiveUpdate;
    private Label LabelContrast;
    private Label LabelBrightness;
    private GroupBox GroupMatchToFile;
    private Label LabelSourceFile;
    private Button BtnBrowseSourceFile;
    private TextBox EditSourceFile;
    private GroupBox GroupMatchToJob;
    private System.Windows.Forms.ListBox ListSourceJobs;
    private Label LabelMatchingMethod;
    private GroupBox GroupAutoCorrect;
    private System.Windows.Forms.ComboBox ComboMatchingMethod;
    private Button BtnAutoCorrect;
    private Label LabelMatchingBands;
    private System.Windows.Forms.ComboBox ComboMatchingBands;
    private StatusBar StatusBar;
    private StatusBarPanel StatusBarPanel1;
    private Panel PanelPreviewer;
    private Panel PanelToolbar;
    private Label StaticPreviewScale;
    private ToolStrip SparkleToolbar;
    private ToolStripButton SparkleZoomInButton;
    private ToolStripButton SparkleZoomOutButton;
    private ToolStripButton SparklePanButton;
    private ToolStripButton SparkleTileSelectButton;
    private ToolStripButton SparkleBandSelectButton;
    private ToolStripSeparator sparkleSep;
    private ToolStripButton SparkleHomeButton;
    private Panel PanelViewer;
    private Button BtnDebug;
    private Button BtnCancel;
    private Button BtnOK;
    private Label StaticPreviewYCoord;
    private Label LabelPreviewXCoord;
    private Label LabelPreviewYCoord;
    private Label StaticPreviewXCoord;
    private TabControl TabControl;
    private TabPage TabPageUniform;
    private TabPage TabPageNonUniform;
    private CheckBox ChkNUApplyVignette;
    private CheckBox ChkNUApplyTilt;
    private CheckBox ChkNUApplySeamLines;

    private IContainer components = null;
  }
}
