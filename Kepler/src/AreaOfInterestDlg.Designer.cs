namespace Kepler
{
    partial class AreaOfInterestDlg
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Component designer generated code
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AreaOfInterestDlg));
            this.LabelBottom = new System.Windows.Forms.Label();
            this.LabelRight = new System.Windows.Forms.Label();
            this.LabelLeft = new System.Windows.Forms.Label();
            this.LabelTop = new System.Windows.Forms.Label();
            this.EditBottom = new System.Windows.Forms.TextBox();
            this.GroupRectangle = new System.Windows.Forms.GroupBox();
            this.EditRight = new System.Windows.Forms.TextBox();
            this.EditLeft = new System.Windows.Forms.TextBox();
            this.EditTop = new System.Windows.Forms.TextBox();
            this.LabelHighlightColor = new System.Windows.Forms.Label();
            this.BtnHighlightColor = new System.Windows.Forms.Button();
            this.LabelOutlineColor = new System.Windows.Forms.Label();
            this.BtnOutlineColor = new System.Windows.Forms.Button();
            this.PanelInfo = new System.Windows.Forms.Panel();
            this.GroupAOIContext = new System.Windows.Forms.GroupBox();
            this.RadioShapeFile = new System.Windows.Forms.RadioButton();
            this.RadioUserRect = new System.Windows.Forms.RadioButton();
            this.GroupAddRemove = new System.Windows.Forms.GroupBox();
            this.ComboAOI = new System.Windows.Forms.ComboBox();
            this.BtnRemoveAOI = new System.Windows.Forms.Button();
            this.BtnAddAOI = new System.Windows.Forms.Button();
            this.GroupProps = new System.Windows.Forms.GroupBox();
            this.ComboNumLevels = new System.Windows.Forms.ComboBox();
            this.LabelNumLevels = new System.Windows.Forms.Label();
            this.EditWeightValue = new System.Windows.Forms.TextBox();
            this.LabelWeightValue = new System.Windows.Forms.Label();
            this.EditShiftValue = new System.Windows.Forms.TextBox();
            this.LabelShiftValue = new System.Windows.Forms.Label();
            this.RadioWeightOuter = new System.Windows.Forms.RadioButton();
            this.RadioWeightInner = new System.Windows.Forms.RadioButton();
            this.BtnMaskColor = new System.Windows.Forms.Button();
            this.RadioMaskOuter = new System.Windows.Forms.RadioButton();
            this.RadioMaskInner = new System.Windows.Forms.RadioButton();
            this.RadioWeight = new System.Windows.Forms.RadioButton();
            this.ChkLossless = new System.Windows.Forms.CheckBox();
            this.EditEncodeRatio = new System.Windows.Forms.TextBox();
            this.BtnShiftOuter = new System.Windows.Forms.RadioButton();
            this.LabelEncodeRatio = new System.Windows.Forms.Label();
            this.LabelToOne = new System.Windows.Forms.Label();
            this.BtnShiftInner = new System.Windows.Forms.RadioButton();
            this.GroupShapeFile = new System.Windows.Forms.GroupBox();
            this.BtnRemoveShapeFile = new System.Windows.Forms.Button();
            this.ComboActiveLayer = new System.Windows.Forms.ComboBox();
            this.LabelActiveLayer = new System.Windows.Forms.Label();
            this.BtnBrowse = new System.Windows.Forms.Button();
            this.EditShapeFile = new System.Windows.Forms.TextBox();
            this.PanelViewer = new System.Windows.Forms.Panel();
            this.LabelDebug = new System.Windows.Forms.Label();
            this.FillMenuMerge = new System.Windows.Forms.MenuItem();
            this.FillMenuMask = new System.Windows.Forms.MenuItem();
            this.FillMenuInverse = new System.Windows.Forms.MenuItem();
            this.ChkFillShapes = new System.Windows.Forms.CheckBox();
            this.FillMenu = new System.Windows.Forms.ContextMenu();
            this.FillMenuSolid = new System.Windows.Forms.MenuItem();
            this.StaticPreviewScale = new System.Windows.Forms.Label();
            this.SparkleToolbar = new System.Windows.Forms.ToolStrip();
            this.SparkleHomeButton = new System.Windows.Forms.ToolStripButton();
            this.SparklePanButton = new System.Windows.Forms.ToolStripButton();
            this.SparkleZoomInButton = new System.Windows.Forms.ToolStripButton();
            this.SparkleZoomOutButton = new System.Windows.Forms.ToolStripButton();
            this.sparkleSep = new System.Windows.Forms.ToolStripSeparator();
            this.SparkleCropButton = new System.Windows.Forms.ToolStripButton();
            this.StaticPreviewYCoord = new System.Windows.Forms.Label();
            this.LabelPreviewXCoord = new System.Windows.Forms.Label();
            this.LabelPreviewYCoord = new System.Windows.Forms.Label();
            this.PanelToolbar = new System.Windows.Forms.Panel();
            this.StaticPreviewXCoord = new System.Windows.Forms.Label();
            this.BtnShowImage = new System.Windows.Forms.Button();
            this.BtnOK = new System.Windows.Forms.Button();
            this.BtnCancel = new System.Windows.Forms.Button();
            this.GroupRectangle.SuspendLayout();
            this.PanelInfo.SuspendLayout();
            this.GroupAOIContext.SuspendLayout();
            this.GroupAddRemove.SuspendLayout();
            this.GroupProps.SuspendLayout();
            this.GroupShapeFile.SuspendLayout();
            this.PanelViewer.SuspendLayout();
            this.SparkleToolbar.SuspendLayout();
            this.PanelToolbar.SuspendLayout();
            this.SuspendLayout();
            // 
            // LabelBottom
            // 
            this.LabelBottom.Location = new System.Drawing.Point(88, 123);
            this.LabelBottom.Name = "LabelBottom";
            this.LabelBottom.Size = new System.Drawing.Size(120, 20);
            this.LabelBottom.TabIndex = 8;
            this.LabelBottom.Text = "Bottom";
            this.LabelBottom.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // LabelRight
            // 
            this.LabelRight.Location = new System.Drawing.Point(159, 63);
            this.LabelRight.Name = "LabelRight";
            this.LabelRight.Size = new System.Drawing.Size(120, 20);
            this.LabelRight.TabIndex = 6;
            this.LabelRight.Text = "Right";
            this.LabelRight.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // LabelLeft
            // 
            this.LabelLeft.Location = new System.Drawing.Point(6, 63);
            this.LabelLeft.Name = "LabelLeft";
            this.LabelLeft.Size = new System.Drawing.Size(120, 20);
            this.LabelLeft.TabIndex = 4;
            this.LabelLeft.Text = "Left";
            this.LabelLeft.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LabelTop
            // 
            this.LabelTop.Location = new System.Drawing.Point(88, 17);
            this.LabelTop.Name = "LabelTop";
            this.LabelTop.Size = new System.Drawing.Size(120, 20);
            this.LabelTop.TabIndex = 2;
            this.LabelTop.Text = "Top";
            this.LabelTop.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // EditBottom
            // 
            this.EditBottom.Location = new System.Drawing.Point(88, 143);
            this.EditBottom.Name = "EditBottom";
            this.EditBottom.Size = new System.Drawing.Size(125, 20);
            this.EditBottom.TabIndex = 9;
            this.EditBottom.TextChanged += new System.EventHandler(this.EditCrop_TextChanged);
            this.EditBottom.KeyDown += new System.Windows.Forms.KeyEventHandler(this.EditCrop_KeyDown);
            this.EditBottom.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.EditCrop_KeyPress);
            this.EditBottom.Leave += new System.EventHandler(this.EditCrop_Leave);
            // 
            // GroupRectangle
            // 
            this.GroupRectangle.Controls.Add(this.LabelBottom);
            this.GroupRectangle.Controls.Add(this.LabelRight);
            this.GroupRectangle.Controls.Add(this.LabelLeft);
            this.GroupRectangle.Controls.Add(this.LabelTop);
            this.GroupRectangle.Controls.Add(this.EditBottom);
            this.GroupRectangle.Controls.Add(this.EditRight);
            this.GroupRectangle.Controls.Add(this.EditLeft);
            this.GroupRectangle.Controls.Add(this.EditTop);
            this.GroupRectangle.Location = new System.Drawing.Point(2, 48);
            this.GroupRectangle.Name = "GroupRectangle";
            this.GroupRectangle.Size = new System.Drawing.Size(290, 189);
            this.GroupRectangle.TabIndex = 1;
            this.GroupRectangle.TabStop = false;
            this.GroupRectangle.Text = "Area of Interest";
            // 
            // EditRight
            // 
            this.EditRight.Location = new System.Drawing.Point(159, 83);
            this.EditRight.Name = "EditRight";
            this.EditRight.Size = new System.Drawing.Size(125, 20);
            this.EditRight.TabIndex = 7;
            this.EditRight.TextChanged += new System.EventHandler(this.EditCrop_TextChanged);
            this.EditRight.KeyDown += new System.Windows.Forms.KeyEventHandler(this.EditCrop_KeyDown);
            this.EditRight.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.EditCrop_KeyPress);
            this.EditRight.Leave += new System.EventHandler(this.EditCrop_Leave);
            // 
            // EditLeft
            // 
            this.EditLeft.Location = new System.Drawing.Point(6, 83);
            this.EditLeft.Name = "EditLeft";
            this.EditLeft.Size = new System.Drawing.Size(125, 20);
            this.EditLeft.TabIndex = 5;
            this.EditLeft.TextChanged += new System.EventHandler(this.EditCrop_TextChanged);
            this.EditLeft.KeyDown += new System.Windows.Forms.KeyEventHandler(this.EditCrop_KeyDown);
            this.EditLeft.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.EditCrop_KeyPress);
            this.EditLeft.Leave += new System.EventHandler(this.EditCrop_Leave);
            // 
            // EditTop
            // 
            this.EditTop.Location = new System.Drawing.Point(88, 40);
            this.EditTop.Name = "EditTop";
            this.EditTop.Size = new System.Drawing.Size(125, 20);
            this.EditTop.TabIndex = 3;
            this.EditTop.TextChanged += new System.EventHandler(this.EditCrop_TextChanged);
            this.EditTop.KeyDown += new System.Windows.Forms.KeyEventHandler(this.EditCrop_KeyDown);
            this.EditTop.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.EditCrop_KeyPress);
            this.EditTop.Leave += new System.EventHandler(this.EditCrop_Leave);
            // 
            // LabelHighlightColor
            // 
            this.LabelHighlightColor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.LabelHighlightColor.Location = new System.Drawing.Point(316, 531);
            this.LabelHighlightColor.Name = "LabelHighlightColor";
            this.LabelHighlightColor.Size = new System.Drawing.Size(84, 20);
            this.LabelHighlightColor.TabIndex = 40;
            this.LabelHighlightColor.Text = "Highlight Color:";
            this.LabelHighlightColor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // BtnHighlightColor
            // 
            this.BtnHighlightColor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.BtnHighlightColor.Cursor = System.Windows.Forms.Cursors.Hand;
            this.BtnHighlightColor.Location = new System.Drawing.Point(400, 533);
            this.BtnHighlightColor.Name = "BtnHighlightColor";
            this.BtnHighlightColor.Size = new System.Drawing.Size(35, 16);
            this.BtnHighlightColor.TabIndex = 39;
            this.BtnHighlightColor.Click += new System.EventHandler(this.BtnHighlightColor_Click);
            // 
            // LabelOutlineColor
            // 
            this.LabelOutlineColor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.LabelOutlineColor.Location = new System.Drawing.Point(306, 520);
            this.LabelOutlineColor.Name = "LabelOutlineColor";
            this.LabelOutlineColor.Size = new System.Drawing.Size(74, 20);
            this.LabelOutlineColor.TabIndex = 38;
            this.LabelOutlineColor.Text = "Outline Color:";
            this.LabelOutlineColor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // BtnOutlineColor
            // 
            this.BtnOutlineColor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.BtnOutlineColor.Cursor = System.Windows.Forms.Cursors.Hand;
            this.BtnOutlineColor.Location = new System.Drawing.Point(380, 522);
            this.BtnOutlineColor.Name = "BtnOutlineColor";
            this.BtnOutlineColor.Size = new System.Drawing.Size(35, 16);
            this.BtnOutlineColor.TabIndex = 37;
            this.BtnOutlineColor.Click += new System.EventHandler(this.BtnOutlineColor_Click);
            // 
            // PanelInfo
            // 
            this.PanelInfo.Controls.Add(this.GroupAOIContext);
            this.PanelInfo.Controls.Add(this.GroupAddRemove);
            this.PanelInfo.Controls.Add(this.GroupProps);
            this.PanelInfo.Controls.Add(this.GroupRectangle);
            this.PanelInfo.Controls.Add(this.GroupShapeFile);
            this.PanelInfo.Location = new System.Drawing.Point(2, 4);
            this.PanelInfo.Name = "PanelInfo";
            this.PanelInfo.Size = new System.Drawing.Size(300, 538);
            this.PanelInfo.TabIndex = 36;
            // 
            // GroupAOIContext
            // 
            this.GroupAOIContext.Controls.Add(this.RadioShapeFile);
            this.GroupAOIContext.Controls.Add(this.RadioUserRect);
            this.GroupAOIContext.Location = new System.Drawing.Point(2, 2);
            this.GroupAOIContext.Name = "GroupAOIContext";
            this.GroupAOIContext.Size = new System.Drawing.Size(290, 43);
            this.GroupAOIContext.TabIndex = 4;
            this.GroupAOIContext.TabStop = false;
            this.GroupAOIContext.Text = "Area of Interest Format";
            // 
            // RadioShapeFile
            // 
            this.RadioShapeFile.Location = new System.Drawing.Point(160, 14);
            this.RadioShapeFile.Name = "RadioShapeFile";
            this.RadioShapeFile.Size = new System.Drawing.Size(120, 24);
            this.RadioShapeFile.TabIndex = 1;
            this.RadioShapeFile.Text = "Vector Overlay File";
            this.RadioShapeFile.CheckedChanged += new System.EventHandler(this.RadioShapeFile_CheckedChanged);
            // 
            // RadioUserRect
            // 
            this.RadioUserRect.Location = new System.Drawing.Point(8, 14);
            this.RadioUserRect.Name = "RadioUserRect";
            this.RadioUserRect.Size = new System.Drawing.Size(150, 24);
            this.RadioUserRect.TabIndex = 0;
            this.RadioUserRect.Text = "User-defined Rectangle";
            this.RadioUserRect.CheckedChanged += new System.EventHandler(this.RadioUserRect_CheckedChanged);
            // 
            // GroupAddRemove
            // 
            this.GroupAddRemove.Controls.Add(this.ComboAOI);
            this.GroupAddRemove.Controls.Add(this.BtnRemoveAOI);
            this.GroupAddRemove.Controls.Add(this.BtnAddAOI);
            this.GroupAddRemove.Location = new System.Drawing.Point(2, 356);
            this.GroupAddRemove.Name = "GroupAddRemove";
            this.GroupAddRemove.Size = new System.Drawing.Size(290, 45);
            this.GroupAddRemove.TabIndex = 3;
            this.GroupAddRemove.TabStop = false;
            this.GroupAddRemove.Text = "Add/Remove";
            // 
            // ComboAOI
            // 
            this.ComboAOI.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ComboAOI.Location = new System.Drawing.Point(116, 16);
            this.ComboAOI.Name = "ComboAOI";
            this.ComboAOI.Size = new System.Drawing.Size(38, 21);
            this.ComboAOI.TabIndex = 2;
            this.ComboAOI.Visible = false;
            this.ComboAOI.SelectionChangeCommitted += new System.EventHandler(this.ComboAOI_SelectionChangeCommitted);
            // 
            // BtnRemoveAOI
            // 
            this.BtnRemoveAOI.Location = new System.Drawing.Point(160, 16);
            this.BtnRemoveAOI.Name = "BtnRemoveAOI";
            this.BtnRemoveAOI.Size = new System.Drawing.Size(125, 21);
            this.BtnRemoveAOI.TabIndex = 1;
            this.BtnRemoveAOI.Text = "Remove Current AOI";
            this.BtnRemoveAOI.UseVisualStyleBackColor = true;
            this.BtnRemoveAOI.Click += new System.EventHandler(this.BtnRemoveAOIRectangle_Click);
            // 
            // BtnAddAOI
            // 
            this.BtnAddAOI.Location = new System.Drawing.Point(10, 16);
            this.BtnAddAOI.Name = "BtnAddAOI";
            this.BtnAddAOI.Size = new System.Drawing.Size(100, 21);
            this.BtnAddAOI.TabIndex = 0;
            this.BtnAddAOI.Text = "Add New AOI";
            this.BtnAddAOI.UseVisualStyleBackColor = true;
            this.BtnAddAOI.Click += new System.EventHandler(this.BtnAddAOIRectangle_Click);
            // 
            // GroupProps
            // 
            this.GroupProps.Controls.Add(this.ComboNumLevels);
            this.GroupProps.Controls.Add(this.LabelNumLevels);
            this.GroupProps.Controls.Add(this.EditWeightValue);
            this.GroupProps.Controls.Add(this.LabelWeightValue);
            this.GroupProps.Controls.Add(this.EditShiftValue);
            this.GroupProps.Controls.Add(this.LabelShiftValue);
            this.GroupProps.Controls.Add(this.RadioWeightOuter);
            this.GroupProps.Controls.Add(this.RadioWeightInner);
            this.GroupProps.Controls.Add(this.BtnMaskColor);
            this.GroupProps.Controls.Add(this.RadioMaskOuter);
            this.GroupProps.Controls.Add(this.RadioMaskInner);
            this.GroupProps.Controls.Add(this.RadioWeight);
            this.GroupProps.Controls.Add(this.ChkLossless);
            this.GroupProps.Controls.Add(this.EditEncodeRatio);
            this.GroupProps.Controls.Add(this.BtnShiftOuter);
            this.GroupProps.Controls.Add(this.LabelEncodeRatio);
            this.GroupProps.Controls.Add(this.LabelToOne);
            this.GroupProps.Controls.Add(this.BtnShiftInner);
            this.GroupProps.Location = new System.Drawing.Point(2, 240);
            this.GroupProps.Name = "GroupProps";
            this.GroupProps.Size = new System.Drawing.Size(290, 114);
            this.GroupProps.TabIndex = 2;
            this.GroupProps.TabStop = false;
            this.GroupProps.Text = "Encoding Method";
            // 
            // ComboNumLevels
            // 
            this.ComboNumLevels.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ComboNumLevels.Location = new System.Drawing.Point(132, 86);
            this.ComboNumLevels.Name = "ComboNumLevels";
            this.ComboNumLevels.Size = new System.Drawing.Size(55, 21);
            this.ComboNumLevels.TabIndex = 18;
            this.ComboNumLevels.SelectionChangeCommitted += new System.EventHandler(this.ComboNumLevels_SelectionChangeCommitted);
            // 
            // LabelNumLevels
            // 
            this.LabelNumLevels.Location = new System.Drawing.Point(8, 86);
            this.LabelNumLevels.Name = "LabelNumLevels";
            this.LabelNumLevels.Size = new System.Drawing.Size(123, 20);
            this.LabelNumLevels.TabIndex = 17;
            this.LabelNumLevels.Text = "Number of AOI Levels:";
            this.LabelNumLevels.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // EditWeightValue
            // 
            this.EditWeightValue.Location = new System.Drawing.Point(238, 14);
            this.EditWeightValue.Name = "EditWeightValue";
            this.EditWeightValue.Size = new System.Drawing.Size(40, 20);
            this.EditWeightValue.TabIndex = 8;
            this.EditWeightValue.TextChanged += new System.EventHandler(this.EditWeightValue_TextChanged);
            this.EditWeightValue.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.EditKeyPress_DigitOnly);
            // 
            // LabelWeightValue
            // 
            this.LabelWeightValue.Location = new System.Drawing.Point(188, 14);
            this.LabelWeightValue.Name = "LabelWeightValue";
            this.LabelWeightValue.Size = new System.Drawing.Size(40, 20);
            this.LabelWeightValue.TabIndex = 7;
            this.LabelWeightValue.Text = "Value:";
            this.LabelWeightValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // EditShiftValue
            // 
            this.EditShiftValue.Location = new System.Drawing.Point(238, 38);
            this.EditShiftValue.Name = "EditShiftValue";
            this.EditShiftValue.Size = new System.Drawing.Size(40, 20);
            this.EditShiftValue.TabIndex = 12;
            this.EditShiftValue.TextChanged += new System.EventHandler(this.EditShiftValue_TextChanged);
            this.EditShiftValue.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.EditKeyPress_DigitOnly);
            // 
            // LabelShiftValue
            // 
            this.LabelShiftValue.Location = new System.Drawing.Point(188, 38);
            this.LabelShiftValue.Name = "LabelShiftValue";
            this.LabelShiftValue.Size = new System.Drawing.Size(40, 20);
            this.LabelShiftValue.TabIndex = 11;
            this.LabelShiftValue.Text = "Value:";
            this.LabelShiftValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // RadioWeightOuter
            // 
            this.RadioWeightOuter.Location = new System.Drawing.Point(96, 14);
            this.RadioWeightOuter.Name = "RadioWeightOuter";
            this.RadioWeightOuter.Size = new System.Drawing.Size(90, 20);
            this.RadioWeightOuter.TabIndex = 6;
            this.RadioWeightOuter.Text = "Weight Outer";
            this.RadioWeightOuter.CheckedChanged += new System.EventHandler(this.RadioWeightOuter_CheckedChanged);
            // 
            // RadioWeightInner
            // 
            this.RadioWeightInner.Location = new System.Drawing.Point(8, 14);
            this.RadioWeightInner.Name = "RadioWeightInner";
            this.RadioWeightInner.Size = new System.Drawing.Size(90, 20);
            this.RadioWeightInner.TabIndex = 5;
            this.RadioWeightInner.Text = "Weight Inner";
            this.RadioWeightInner.CheckedChanged += new System.EventHandler(this.RadioWeightInner_CheckedChanged);
            // 
            // BtnMaskColor
            // 
            this.BtnMaskColor.Location = new System.Drawing.Point(188, 62);
            this.BtnMaskColor.Name = "BtnMaskColor";
            this.BtnMaskColor.Size = new System.Drawing.Size(90, 20);
            this.BtnMaskColor.TabIndex = 16;
            this.BtnMaskColor.Text = "Mask Color...";
            this.BtnMaskColor.UseVisualStyleBackColor = true;
            this.BtnMaskColor.Click += new System.EventHandler(this.BtnMaskColor_Click);
            // 
            // RadioMaskOuter
            // 
            this.RadioMaskOuter.Location = new System.Drawing.Point(96, 62);
            this.RadioMaskOuter.Name = "RadioMaskOuter";
            this.RadioMaskOuter.Size = new System.Drawing.Size(85, 20);
            this.RadioMaskOuter.TabIndex = 15;
            this.RadioMaskOuter.Text = "Mask Outer";
            this.RadioMaskOuter.CheckedChanged += new System.EventHandler(this.RadioMaskOuter_CheckedChanged);
            // 
            // RadioMaskInner
            // 
            this.RadioMaskInner.Location = new System.Drawing.Point(8, 62);
            this.RadioMaskInner.Name = "RadioMaskInner";
            this.RadioMaskInner.Size = new System.Drawing.Size(80, 20);
            this.RadioMaskInner.TabIndex = 14;
            this.RadioMaskInner.Text = "Mask Inner";
            this.RadioMaskInner.CheckedChanged += new System.EventHandler(this.RadioMaskInner_CheckedChanged);
            // 
            // RadioWeight
            // 
            this.RadioWeight.Checked = true;
            this.RadioWeight.Location = new System.Drawing.Point(8, 14);
            this.RadioWeight.Name = "RadioWeight";
            this.RadioWeight.Size = new System.Drawing.Size(65, 20);
            this.RadioWeight.TabIndex = 0;
            this.RadioWeight.TabStop = true;
            this.RadioWeight.Text = "Weight";
            this.RadioWeight.CheckedChanged += new System.EventHandler(this.RadioWeight_CheckedChanged);
            // 
            // ChkLossless
            // 
            this.ChkLossless.Location = new System.Drawing.Point(188, 38);
            this.ChkLossless.Name = "ChkLossless";
            this.ChkLossless.Size = new System.Drawing.Size(76, 20);
            this.ChkLossless.TabIndex = 4;
            this.ChkLossless.Text = "Lossless";
            this.ChkLossless.CheckStateChanged += new System.EventHandler(this.ChkLossless_CheckStateChanged);
            // 
            // EditEncodeRatio
            // 
            this.EditEncodeRatio.Location = new System.Drawing.Point(127, 38);
            this.EditEncodeRatio.Name = "EditEncodeRatio";
            this.EditEncodeRatio.Size = new System.Drawing.Size(36, 20);
            this.EditEncodeRatio.TabIndex = 2;
            this.EditEncodeRatio.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.EditEncodeRatio.TextChanged += new System.EventHandler(this.EditEncodeRatio_TextChanged);
            this.EditEncodeRatio.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.EditKeyPress_NumberOnly);
            // 
            // BtnShiftOuter
            // 
            this.BtnShiftOuter.Location = new System.Drawing.Point(96, 38);
            this.BtnShiftOuter.Name = "BtnShiftOuter";
            this.BtnShiftOuter.Size = new System.Drawing.Size(76, 20);
            this.BtnShiftOuter.TabIndex = 10;
            this.BtnShiftOuter.Text = "Shift Outer";
            this.BtnShiftOuter.CheckedChanged += new System.EventHandler(this.BtnShiftOuter_CheckedChanged);
            // 
            // LabelEncodeRatio
            // 
            this.LabelEncodeRatio.Location = new System.Drawing.Point(24, 38);
            this.LabelEncodeRatio.Name = "LabelEncodeRatio";
            this.LabelEncodeRatio.Size = new System.Drawing.Size(119, 20);
            this.LabelEncodeRatio.TabIndex = 1;
            this.LabelEncodeRatio.Text = "Compression Ratio:";
            this.LabelEncodeRatio.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LabelToOne
            // 
            this.LabelToOne.Location = new System.Drawing.Point(164, 38);
            this.LabelToOne.Name = "LabelToOne";
            this.LabelToOne.Size = new System.Drawing.Size(20, 20);
            this.LabelToOne.TabIndex = 3;
            this.LabelToOne.Text = ":1";
            this.LabelToOne.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // BtnShiftInner
            // 
            this.BtnShiftInner.Location = new System.Drawing.Point(8, 38);
            this.BtnShiftInner.Name = "BtnShiftInner";
            this.BtnShiftInner.Size = new System.Drawing.Size(90, 20);
            this.BtnShiftInner.TabIndex = 9;
            this.BtnShiftInner.Text = "Shift Inner";
            this.BtnShiftInner.CheckedChanged += new System.EventHandler(this.BtnShiftInner_CheckedChanged);
            // 
            // GroupShapeFile
            // 
            this.GroupShapeFile.Controls.Add(this.BtnRemoveShapeFile);
            this.GroupShapeFile.Controls.Add(this.ComboActiveLayer);
            this.GroupShapeFile.Controls.Add(this.LabelActiveLayer);
            this.GroupShapeFile.Controls.Add(this.BtnBrowse);
            this.GroupShapeFile.Controls.Add(this.EditShapeFile);
            this.GroupShapeFile.Location = new System.Drawing.Point(2, 48);
            this.GroupShapeFile.Name = "GroupShapeFile";
            this.GroupShapeFile.Size = new System.Drawing.Size(290, 189);
            this.GroupShapeFile.TabIndex = 5;
            this.GroupShapeFile.TabStop = false;
            this.GroupShapeFile.Text = "Vector Overlay File";
            // 
            // BtnRemoveShapeFile
            // 
            this.BtnRemoveShapeFile.Location = new System.Drawing.Point(10, 156);
            this.BtnRemoveShapeFile.Name = "BtnRemoveShapeFile";
            this.BtnRemoveShapeFile.Size = new System.Drawing.Size(160, 23);
            this.BtnRemoveShapeFile.TabIndex = 4;
            this.BtnRemoveShapeFile.Text = "Remove Vector Overlay File";
            this.BtnRemoveShapeFile.Click += new System.EventHandler(this.BtnRemoveShapeFile_Click);
            this.BtnRemoveShapeFile.UseVisualStyleBackColor = true;
            // 
            // ComboActiveLayer
            // 
            this.ComboActiveLayer.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ComboActiveLayer.Location = new System.Drawing.Point(84, 56);
            this.ComboActiveLayer.MaxDropDownItems = 10;
            this.ComboActiveLayer.Name = "ComboActiveLayer";
            this.ComboActiveLayer.Size = new System.Drawing.Size(201, 21);
            this.ComboActiveLayer.TabIndex = 3;
            this.ComboActiveLayer.SelectionChangeCommitted += new System.EventHandler(this.ComboActiveLayer_SelectionChangeCommitted);
            // 
            // LabelActiveLayer
            // 
            this.LabelActiveLayer.Location = new System.Drawing.Point(10, 56);
            this.LabelActiveLayer.Name = "LabelActiveLayer";
            this.LabelActiveLayer.Size = new System.Drawing.Size(80, 21);
            this.LabelActiveLayer.TabIndex = 2;
            this.LabelActiveLayer.Text = "Active Layer:";
            this.LabelActiveLayer.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // BtnBrowse
            // 
            this.BtnBrowse.Location = new System.Drawing.Point(214, 22);
            this.BtnBrowse.Name = "BtnBrowse";
            this.BtnBrowse.Size = new System.Drawing.Size(70, 22);
            this.BtnBrowse.TabIndex = 1;
            this.BtnBrowse.Text = "Browse...";
            this.BtnBrowse.UseVisualStyleBackColor = true;
            this.BtnBrowse.Click += new System.EventHandler(this.BtnBrowse_Click);
            // 
            // EditShapeFile
            // 
            this.EditShapeFile.Location = new System.Drawing.Point(10, 22);
            this.EditShapeFile.Name = "EditShapeFile";
            this.EditShapeFile.Size = new System.Drawing.Size(194, 20);
            this.EditShapeFile.TabIndex = 0;
            this.EditShapeFile.TextChanged += new System.EventHandler(this.EditShapeFile_TextChanged);
            this.EditShapeFile.Enter += new System.EventHandler(this.EditShapeFile_Enter);
            this.EditShapeFile.KeyDown += new System.Windows.Forms.KeyEventHandler(this.EditShapeFile_KeyDown);
            this.EditShapeFile.Leave += new System.EventHandler(this.EditShapeFile_Leave);
            // 
            // PanelViewer
            // 
            this.PanelViewer.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.PanelViewer.Controls.Add(this.LabelDebug);
            this.PanelViewer.Location = new System.Drawing.Point(306, 45);
            this.PanelViewer.Name = "PanelViewer";
            this.PanelViewer.Size = new System.Drawing.Size(300, 466);
            this.PanelViewer.TabIndex = 35;
            this.PanelViewer.SizeChanged += new System.EventHandler(this.PanelViewer_SizeChanged);
            // 
            // LabelDebug
            // 
            this.LabelDebug.Location = new System.Drawing.Point(8, 377);
            this.LabelDebug.Name = "LabelDebug";
            this.LabelDebug.Size = new System.Drawing.Size(116, 20);
            this.LabelDebug.TabIndex = 4;
            this.LabelDebug.Text = "Debug";
            this.LabelDebug.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // FillMenuMerge
            // 
            this.FillMenuMerge.Index = 1;
            this.FillMenuMerge.Text = "Merge";
            this.FillMenuMerge.Click += new System.EventHandler(this.FillMenuMerge_Click);
            // 
            // FillMenuMask
            // 
            this.FillMenuMask.Index = 2;
            this.FillMenuMask.Text = "Mask";
            this.FillMenuMask.Click += new System.EventHandler(this.FillMenuMask_Click);
            // 
            // FillMenuInverse
            // 
            this.FillMenuInverse.Index = 3;
            this.FillMenuInverse.Text = "Inverse";
            this.FillMenuInverse.Click += new System.EventHandler(this.FillMenuInverse_Click);
            // 
            // ChkFillShapes
            // 
            this.ChkFillShapes.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.ChkFillShapes.Location = new System.Drawing.Point(462, 518);
            this.ChkFillShapes.Name = "ChkFillShapes";
            this.ChkFillShapes.Size = new System.Drawing.Size(104, 24);
            this.ChkFillShapes.TabIndex = 41;
            this.ChkFillShapes.Text = "Fill Shapes";
            this.ChkFillShapes.CheckedChanged += new System.EventHandler(this.ChkFillShapes_CheckedChanged);
            this.ChkFillShapes.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ChkFillShapes_MouseDown);
            // 
            // FillMenu
            // 
            this.FillMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.FillMenuSolid,
            this.FillMenuMerge,
            this.FillMenuMask,
            this.FillMenuInverse});
            this.FillMenu.Popup += new System.EventHandler(this.FillMenu_Popup);
            // 
            // FillMenuSolid
            // 
            this.FillMenuSolid.Index = 0;
            this.FillMenuSolid.Text = "Solid";
            this.FillMenuSolid.Click += new System.EventHandler(this.FillMenuSolid_Click);
            // 
            // StaticPreviewScale
            // 
            this.StaticPreviewScale.Location = new System.Drawing.Point(199, 7);
            this.StaticPreviewScale.Name = "StaticPreviewScale";
            this.StaticPreviewScale.Size = new System.Drawing.Size(100, 20);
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
            this.SparkleToolbar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.SparkleToolbar.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.SparkleToolbar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.SparkleHomeButton,
            this.SparklePanButton,
            this.SparkleZoomInButton,
            this.SparkleZoomOutButton,
            this.sparkleSep,
            this.SparkleCropButton});
            this.SparkleToolbar.Location = new System.Drawing.Point(306, 4);
            this.SparkleToolbar.Name = "SparkleToolbar";
            this.SparkleToolbar.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.SparkleToolbar.Renderer = new gxcommon_wpf.LTToolStripSystemRenderer();
            this.SparkleToolbar.Size = new System.Drawing.Size(189, 39);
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
            // SparkleCropButton
            // 
            this.SparkleCropButton.Image = ((System.Drawing.Image)(resources.GetObject("SparkleCropButton.Image")));
            this.SparkleCropButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.SparkleCropButton.Name = "SparkleCropButton";
            this.SparkleCropButton.Size = new System.Drawing.Size(36, 36);
            this.SparkleCropButton.ToolTipText = "Draw Area";
            this.SparkleCropButton.Click += new System.EventHandler(this.SparkleToolbar_ButtonClick);
            // 
            // StaticPreviewYCoord
            // 
            this.StaticPreviewYCoord.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.StaticPreviewYCoord.Location = new System.Drawing.Point(483, 548);
            this.StaticPreviewYCoord.Name = "StaticPreviewYCoord";
            this.StaticPreviewYCoord.Size = new System.Drawing.Size(120, 20);
            this.StaticPreviewYCoord.TabIndex = 34;
            this.StaticPreviewYCoord.Text = "y coordinate";
            this.StaticPreviewYCoord.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LabelPreviewXCoord
            // 
            this.LabelPreviewXCoord.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.LabelPreviewXCoord.Location = new System.Drawing.Point(306, 548);
            this.LabelPreviewXCoord.Name = "LabelPreviewXCoord";
            this.LabelPreviewXCoord.Size = new System.Drawing.Size(18, 20);
            this.LabelPreviewXCoord.TabIndex = 31;
            this.LabelPreviewXCoord.Text = "X:";
            this.LabelPreviewXCoord.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LabelPreviewYCoord
            // 
            this.LabelPreviewYCoord.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.LabelPreviewYCoord.Location = new System.Drawing.Point(463, 548);
            this.LabelPreviewYCoord.Name = "LabelPreviewYCoord";
            this.LabelPreviewYCoord.Size = new System.Drawing.Size(18, 20);
            this.LabelPreviewYCoord.TabIndex = 32;
            this.LabelPreviewYCoord.Text = "Y:";
            this.LabelPreviewYCoord.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // PanelToolbar
            // 
            this.PanelToolbar.Controls.Add(this.StaticPreviewScale);
            this.PanelToolbar.Location = new System.Drawing.Point(306, 4);
            this.PanelToolbar.Name = "PanelToolbar";
            this.PanelToolbar.Size = new System.Drawing.Size(299, 32);
            this.PanelToolbar.TabIndex = 28;
            // 
            // StaticPreviewXCoord
            // 
            this.StaticPreviewXCoord.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.StaticPreviewXCoord.Location = new System.Drawing.Point(327, 548);
            this.StaticPreviewXCoord.Name = "StaticPreviewXCoord";
            this.StaticPreviewXCoord.Size = new System.Drawing.Size(120, 20);
            this.StaticPreviewXCoord.TabIndex = 33;
            this.StaticPreviewXCoord.Text = "x coordinate";
            this.StaticPreviewXCoord.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // BtnShowImage
            // 
            this.BtnShowImage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.BtnShowImage.Location = new System.Drawing.Point(196, 546);
            this.BtnShowImage.Name = "BtnShowImage";
            this.BtnShowImage.Size = new System.Drawing.Size(97, 23);
            this.BtnShowImage.TabIndex = 30;
            this.BtnShowImage.Text = "Show Image";
            this.BtnShowImage.UseVisualStyleBackColor = true;
            this.BtnShowImage.Click += new System.EventHandler(this.BtnShowImage_Click);
            // 
            // BtnOK
            // 
            this.BtnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.BtnOK.Location = new System.Drawing.Point(4, 546);
            this.BtnOK.Name = "BtnOK";
            this.BtnOK.Size = new System.Drawing.Size(75, 23);
            this.BtnOK.TabIndex = 27;
            this.BtnOK.Text = "OK";
            this.BtnOK.UseVisualStyleBackColor = true;
            this.BtnOK.Click += new System.EventHandler(this.BtnOK_Click);
            // 
            // BtnCancel
            // 
            this.BtnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.BtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.BtnCancel.Location = new System.Drawing.Point(87, 546);
            this.BtnCancel.Name = "BtnCancel";
            this.BtnCancel.Size = new System.Drawing.Size(75, 23);
            this.BtnCancel.TabIndex = 29;
            this.BtnCancel.Text = "Cancel";
            this.BtnCancel.UseVisualStyleBackColor = true;
            this.BtnCancel.Click += new System.EventHandler(this.BtnCancel_Click);
            // 
            // AreaOfInterestDlg
            // 
            this.ClientSize = new System.Drawing.Size(612, 575);
            this.Controls.Add(this.LabelHighlightColor);
            this.Controls.Add(this.SparkleToolbar);
            this.Controls.Add(this.BtnHighlightColor);
            this.Controls.Add(this.LabelOutlineColor);
            this.Controls.Add(this.BtnOutlineColor);
            this.Controls.Add(this.PanelInfo);
            this.Controls.Add(this.PanelViewer);
            this.Controls.Add(this.ChkFillShapes);
            this.Controls.Add(this.StaticPreviewYCoord);
            this.Controls.Add(this.LabelPreviewXCoord);
            this.Controls.Add(this.LabelPreviewYCoord);
            this.Controls.Add(this.PanelToolbar);
            this.Controls.Add(this.StaticPreviewXCoord);
            this.Controls.Add(this.BtnShowImage);
            this.Controls.Add(this.BtnOK);
            this.Controls.Add(this.BtnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(312, 613);
            this.Name = "AreaOfInterestDlg";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Area of Interest";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AreaOfInterestDlg_FormClosing);
            this.Load += new System.EventHandler(this.AreaOfInterestDlg_Load);
            this.SizeChanged += new System.EventHandler(this.AreaOfInterestDlg_SizeChanged);
            this.GroupRectangle.ResumeLayout(false);
            this.GroupRectangle.PerformLayout();
            this.PanelInfo.ResumeLayout(false);
            this.GroupAOIContext.ResumeLayout(false);
            this.GroupAddRemove.ResumeLayout(false);
            this.GroupProps.ResumeLayout(false);
            this.GroupProps.PerformLayout();
            this.GroupShapeFile.ResumeLayout(false);
            this.GroupShapeFile.PerformLayout();
            this.PanelViewer.ResumeLayout(false);
            this.SparkleToolbar.ResumeLayout(false);
            this.SparkleToolbar.PerformLayout();
            this.PanelToolbar.ResumeLayout(false);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label LabelBottom;
        private System.Windows.Forms.Label LabelRight;
        private System.Windows.Forms.Label LabelLeft;
        private System.Windows.Forms.Label LabelTop;
        private System.Windows.Forms.TextBox EditBottom;
        private System.Windows.Forms.GroupBox GroupRectangle;
        private System.Windows.Forms.TextBox EditRight;
        private System.Windows.Forms.TextBox EditLeft;
        private System.Windows.Forms.TextBox EditTop;
        private System.Windows.Forms.Label LabelHighlightColor;
        private System.Windows.Forms.Button BtnHighlightColor;
        private System.Windows.Forms.Label LabelOutlineColor;
        private System.Windows.Forms.Button BtnOutlineColor;
        private System.Windows.Forms.Panel PanelInfo;
        private System.Windows.Forms.GroupBox GroupShapeFile;
        private System.Windows.Forms.Button BtnRemoveShapeFile;
        private System.Windows.Forms.ComboBox ComboActiveLayer;
        private System.Windows.Forms.Label LabelActiveLayer;
        private System.Windows.Forms.Button BtnBrowse;
        private System.Windows.Forms.TextBox EditShapeFile;
        private System.Windows.Forms.GroupBox GroupAOIContext;
        private System.Windows.Forms.RadioButton RadioShapeFile;
        private System.Windows.Forms.RadioButton RadioUserRect;
        private System.Windows.Forms.GroupBox GroupAddRemove;
        private System.Windows.Forms.ComboBox ComboAOI;
        private System.Windows.Forms.Button BtnRemoveAOI;
        private System.Windows.Forms.Button BtnAddAOI;
        private System.Windows.Forms.GroupBox GroupProps;
        private System.Windows.Forms.ComboBox ComboNumLevels;
        private System.Windows.Forms.Label LabelNumLevels;
        private System.Windows.Forms.TextBox EditWeightValue;
        private System.Windows.Forms.Label LabelWeightValue;
        private System.Windows.Forms.TextBox EditShiftValue;
        private System.Windows.Forms.Label LabelShiftValue;
        private System.Windows.Forms.RadioButton RadioWeightOuter;
        private System.Windows.Forms.RadioButton RadioWeightInner;
        private System.Windows.Forms.Button BtnMaskColor;
        private System.Windows.Forms.RadioButton RadioMaskOuter;
        private System.Windows.Forms.RadioButton RadioMaskInner;
        private System.Windows.Forms.RadioButton BtnShiftOuter;
        private System.Windows.Forms.RadioButton RadioWeight;
        private System.Windows.Forms.RadioButton BtnShiftInner;
        private System.Windows.Forms.Label LabelToOne;
        private System.Windows.Forms.CheckBox ChkLossless;
        private System.Windows.Forms.TextBox EditEncodeRatio;
        private System.Windows.Forms.Label LabelEncodeRatio;
        private System.Windows.Forms.Panel PanelViewer;
        private System.Windows.Forms.Label LabelDebug;
        private System.Windows.Forms.MenuItem FillMenuMerge;
        private System.Windows.Forms.MenuItem FillMenuMask;
        private System.Windows.Forms.MenuItem FillMenuInverse;
        private System.Windows.Forms.CheckBox ChkFillShapes;
        private System.Windows.Forms.ContextMenu FillMenu;
        private System.Windows.Forms.MenuItem FillMenuSolid;
        private System.Windows.Forms.Label StaticPreviewScale;
        private System.Windows.Forms.ToolStrip SparkleToolbar;
        private System.Windows.Forms.ToolStripButton SparkleZoomInButton;
        private System.Windows.Forms.ToolStripButton SparkleZoomOutButton;
        private System.Windows.Forms.ToolStripButton SparklePanButton;
        private System.Windows.Forms.ToolStripButton SparkleCropButton;
        private System.Windows.Forms.ToolStripSeparator sparkleSep;
        private System.Windows.Forms.ToolStripButton SparkleHomeButton;
        private System.Windows.Forms.Label StaticPreviewYCoord;
        private System.Windows.Forms.Label LabelPreviewXCoord;
        private System.Windows.Forms.Label LabelPreviewYCoord;
        private System.Windows.Forms.Panel PanelToolbar;
        private System.Windows.Forms.Label StaticPreviewXCoord;
        private System.Windows.Forms.Button BtnShowImage;
        private System.Windows.Forms.Button BtnOK;
        private System.Windows.Forms.Button BtnCancel;

    }
}
