namespace Kepler
{
	public partial class EncodeOptionsDlg : System.Windows.Forms.Form
	{
		#region Windows Form Designer generated code
			private void InitializeComponent()
		{
			this.BtnCancel = new System.Windows.Forms.Button();
			this.BtnOK = new System.Windows.Forms.Button();
			this.TabControlEncode = new System.Windows.Forms.TabControl();
			this.TabPageInput = new System.Windows.Forms.TabPage();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.ChkBurnInRotation = new System.Windows.Forms.CheckBox();
			this.ChkBurnInRPC = new System.Windows.Forms.CheckBox();
			this.GroupWorldFiles = new System.Windows.Forms.GroupBox();
			this.ChckUseAuxXML = new System.Windows.Forms.CheckBox();
			this.ChkUseWorldFiles = new System.Windows.Forms.CheckBox();
			this.StaticJobName = new System.Windows.Forms.Label();
			this.EditJobName = new System.Windows.Forms.TextBox();
			this.GroupInputImage = new System.Windows.Forms.GroupBox();
			this.LabelInputFiles = new System.Windows.Forms.Label();
			this.ListBoxInputImages = new System.Windows.Forms.ListBox();
			this.StaticInputType = new System.Windows.Forms.Label();
			this.TabPageOutput = new System.Windows.Forms.TabPage();
			this.GroupMosaicOptions = new System.Windows.Forms.GroupBox();
			this.ChkNITFMulti = new System.Windows.Forms.CheckBox();
			this.GroupFlatten = new System.Windows.Forms.GroupBox();
			this.EditFlattenSize = new System.Windows.Forms.TextBox();
			this.LabelFlattenSize = new System.Windows.Forms.Label();
			this.ChkFlattenMosaic = new System.Windows.Forms.CheckBox();
			this.GroupMultiRes = new System.Windows.Forms.GroupBox();
			this.ChkMultiresTempFiles = new System.Windows.Forms.CheckBox();
			this.EditMultiresBlockSize = new System.Windows.Forms.TextBox();
			this.LabelMultiresBlockSize = new System.Windows.Forms.Label();
			this.ComboMultiresResample = new System.Windows.Forms.ComboBox();
			this.LabelMultiresResample = new System.Windows.Forms.Label();
			this.ChkMultiSRSMosaic = new System.Windows.Forms.CheckBox();
			this.ChkMultiRes = new System.Windows.Forms.CheckBox();
			this.ChkMultiresResolution = new System.Windows.Forms.CheckBox();
			this.EditMultiresYRes = new System.Windows.Forms.TextBox();
			this.LabelMultiresYRes = new System.Windows.Forms.Label();
			this.EditMultiresXRes = new System.Windows.Forms.TextBox();
			this.LabelMultiresXRes = new System.Windows.Forms.Label();
			this.GroupDOQCrop = new System.Windows.Forms.GroupBox();
			this.RadioDOQDisabled = new System.Windows.Forms.RadioButton();
			this.RadioDOQPrimary = new System.Windows.Forms.RadioButton();
			this.GroupOutputOptions = new System.Windows.Forms.GroupBox();
			this.BtnBrowseWatermark = new System.Windows.Forms.Button();
			this.EditWatermarkFile = new System.Windows.Forms.TextBox();
			this.ChkWatermark = new System.Windows.Forms.CheckBox();
			this.ChkGenerateBoundsShapefile = new System.Windows.Forms.CheckBox();
			this.ChkConvertTo8Bit = new System.Windows.Forms.CheckBox();
			this.ChkTestEncode = new System.Windows.Forms.CheckBox();
			this.TabPageMultiTransparency = new System.Windows.Forms.TabPage();
			this.GroupMultiTransparency = new System.Windows.Forms.GroupBox();
			this.BtnMultiTransPicker = new System.Windows.Forms.Button();
			this.BtnApplyTransToAll = new System.Windows.Forms.Button();
			this.ChkMultiTransparency = new System.Windows.Forms.CheckBox();
			this.LabelEditTransparency = new System.Windows.Forms.Label();
			this.ListViewTransparency = new System.Windows.Forms.ListView();
			this.Band = new System.Windows.Forms.ColumnHeader();
			this.Value = new System.Windows.Forms.ColumnHeader();
			this.EditTransparency = new System.Windows.Forms.TextBox();
			this.BtnApplyTransparency = new System.Windows.Forms.Button();
			this.LabelDataRange = new System.Windows.Forms.Label();
			this.TabPageMG4AlphaSource = new System.Windows.Forms.TabPage();
			this.GroupMG4DiscardAlpha = new System.Windows.Forms.GroupBox();
			this.CheckDiscardAlpha = new System.Windows.Forms.CheckBox();
			this.GroupMG4AlphaSource = new System.Windows.Forms.GroupBox();
			this.RadioMG4AlphaSourceUseTransparency = new System.Windows.Forms.RadioButton();
			this.RadioMG4AlphaSourceAuto = new System.Windows.Forms.RadioButton();
			this.RadioMG4AlphaSourceOpaque = new System.Windows.Forms.RadioButton();
			this.ChkAlphaOptionDespeckling = new System.Windows.Forms.CheckBox();
			this.BtnAlphaOptionDespecklingOptions = new System.Windows.Forms.Button();
			this.BtnMG4ASTransPicker = new System.Windows.Forms.Button();
			this.BtnApplyMG4ASTransToAll = new System.Windows.Forms.Button();
			this.LabelEditMG4ASTransparency = new System.Windows.Forms.Label();
			this.ListViewMG4ASTransparency = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.EditMG4ASTransparency = new System.Windows.Forms.TextBox();
			this.BtnApplyMG4ASTransparency = new System.Windows.Forms.Button();
			this.TabPageEncode = new System.Windows.Forms.TabPage();
			this.LabelNumNonAlphaBands = new System.Windows.Forms.Label();
			this.StaticNumNonAlphaBands = new System.Windows.Forms.Label();
			this.GroupTargetSpace = new System.Windows.Forms.GroupBox();
			this.ChkUseColorTransform = new System.Windows.Forms.CheckBox();
			this.BtnMultispectralDlg = new System.Windows.Forms.Button();
			this.ComboTargetBand4 = new System.Windows.Forms.ComboBox();
			this.LabelTargetBand4 = new System.Windows.Forms.Label();
			this.ComboTargetBand3 = new System.Windows.Forms.ComboBox();
			this.LabelTargetBand3 = new System.Windows.Forms.Label();
			this.ComboTargetBand2 = new System.Windows.Forms.ComboBox();
			this.LabelTargetBand2 = new System.Windows.Forms.Label();
			this.ComboTargetBand1 = new System.Windows.Forms.ComboBox();
			this.LabelTargetBand1 = new System.Windows.Forms.Label();
			this.ComboTargetSpace = new System.Windows.Forms.ComboBox();
			this.LabelTargetSpace = new System.Windows.Forms.Label();
			this.TabPageZoom = new System.Windows.Forms.TabPage();
			this.GroupZoomLevels = new System.Windows.Forms.GroupBox();
			this.LabelActualThumbSize = new System.Windows.Forms.Label();
			this.RadioThumbnail = new System.Windows.Forms.RadioButton();
			this.RadioZoomLevels = new System.Windows.Forms.RadioButton();
			this.LabelZoomLevelPixels = new System.Windows.Forms.Label();
			this.EditThumbnail = new System.Windows.Forms.TextBox();
			this.EditZoomLevels = new System.Windows.Forms.TextBox();
			this.RadioMaxZoomLevels = new System.Windows.Forms.RadioButton();
			this.SliderZoomLevels = new TransparentTrackBar();
			this.GroupResample = new System.Windows.Forms.GroupBox();
			this.ChkResample = new System.Windows.Forms.CheckBox();
			this.ComboRemoveLevels = new System.Windows.Forms.ComboBox();
			this.LabelRemoveLevels = new System.Windows.Forms.Label();
			this.TabPageSecurity = new System.Windows.Forms.TabPage();
			this.GroupPassword = new System.Windows.Forms.GroupBox();
			this.LabelConfirmPassword = new System.Windows.Forms.Label();
			this.EditConfirmPassword = new System.Windows.Forms.TextBox();
			this.ChkHideTyping = new System.Windows.Forms.CheckBox();
			this.LabelPassword = new System.Windows.Forms.Label();
			this.EditPassword = new System.Windows.Forms.TextBox();
			this.ChkPassword = new System.Windows.Forms.CheckBox();
			this.TabPageMG2Advanced = new System.Windows.Forms.TabPage();
			this.GroupAdvancedMG2 = new System.Windows.Forms.GroupBox();
			this.StaticMG2EstimatedMemory = new System.Windows.Forms.Label();
			this.LabelMG2EstimatedMemory = new System.Windows.Forms.Label();
			this.ChkMG2BlockSize = new System.Windows.Forms.CheckBox();
			this.ChkStatistics = new System.Windows.Forms.CheckBox();
			this.EditMG2BlockSize = new System.Windows.Forms.TextBox();
			this.EditMG2Weight = new System.Windows.Forms.TextBox();
			this.LabelMG2Gamma = new System.Windows.Forms.Label();
			this.LabelMG2Weight = new System.Windows.Forms.Label();
			this.EditMG2Gamma = new System.Windows.Forms.TextBox();
			this.ChkDither = new System.Windows.Forms.CheckBox();
			this.LabelMG2Help = new System.Windows.Forms.Label();
			this.TabPageMG3MG4Advanced = new System.Windows.Forms.TabPage();
			this.GroupDynamicRange = new System.Windows.Forms.GroupBox();
			this.ComboDynamicRange = new System.Windows.Forms.ComboBox();
			this.GroupAdvancedMG3MG4 = new System.Windows.Forms.GroupBox();
			this.StaticMG3EstimatedMemory = new System.Windows.Forms.Label();
			this.LabelMG3EstimatedMemory = new System.Windows.Forms.Label();
			this.EditWeight = new System.Windows.Forms.TextBox();
			this.LabelStripHeight = new System.Windows.Forms.Label();
			this.LabelBlockSize = new System.Windows.Forms.Label();
			this.LabelSharpness = new System.Windows.Forms.Label();
			this.LabelFreqBalance = new System.Windows.Forms.Label();
			this.LabelKWeight = new System.Windows.Forms.Label();
			this.LabelWeight = new System.Windows.Forms.Label();
			this.EditSharpness = new System.Windows.Forms.TextBox();
			this.EditBlockSize = new System.Windows.Forms.TextBox();
			this.EditFreqBalance = new System.Windows.Forms.TextBox();
			this.EditStripHeight = new System.Windows.Forms.TextBox();
			this.EditKWeight = new System.Windows.Forms.TextBox();
			this.ChkOptimizable = new System.Windows.Forms.CheckBox();
			this.Radio2Pass = new System.Windows.Forms.RadioButton();
			this.Radio1Pass = new System.Windows.Forms.RadioButton();
			this.LabelMG3Help = new System.Windows.Forms.Label();
			this.TabPageJP2Advanced = new System.Windows.Forms.TabPage();
			this.GroupAdvancedJ2K = new System.Windows.Forms.GroupBox();
			this.EditJ2KTileLengthMarkers = new System.Windows.Forms.TextBox();
			this.ChkJ2KTileLengthMarkers = new System.Windows.Forms.CheckBox();
			this.GroupJ2KCodeblockSize = new System.Windows.Forms.GroupBox();
			this.EditJ2KCodeblockHeight = new System.Windows.Forms.TextBox();
			this.LabelJ2KCodeblockHeight = new System.Windows.Forms.Label();
			this.EditJ2KCodeblockWidth = new System.Windows.Forms.TextBox();
			this.LabelJ2KCodeblockWidth = new System.Windows.Forms.Label();
			this.GroupJ2KTileSize = new System.Windows.Forms.GroupBox();
			this.EditJ2KTileSizeHeight = new System.Windows.Forms.TextBox();
			this.LabelJ2KTileSizeWidth = new System.Windows.Forms.Label();
			this.EditJ2KTileSizeWidth = new System.Windows.Forms.TextBox();
			this.LabelJ2KTileSizeHeight = new System.Windows.Forms.Label();
			this.ChkJ2KUseTileSize = new System.Windows.Forms.CheckBox();
			this.BtnJ2KMetadata = new System.Windows.Forms.Button();
			this.ChkJ2KUse97Wavelet = new System.Windows.Forms.CheckBox();
			this.ChkJ2KUsePLTMarkers = new System.Windows.Forms.CheckBox();
			this.LabelJ2KProgressionOrder = new System.Windows.Forms.Label();
			this.ComboJ2KProgressionOrder = new System.Windows.Forms.ComboBox();
			this.BtnJ2KPrecincts = new System.Windows.Forms.Button();
			this.EditJ2KFlushPeriod = new System.Windows.Forms.TextBox();
			this.ChkJ2KFlushPeriod = new System.Windows.Forms.CheckBox();
			this.EditJ2KQualityLayers = new System.Windows.Forms.TextBox();
			this.LabelJ2KQualityLayers = new System.Windows.Forms.Label();
			this.ComboJ2KBitsOfPrecision = new System.Windows.Forms.ComboBox();
			this.LabelJ2KBitsOfPrecision = new System.Windows.Forms.Label();
			this.LabelJ2KStripHeight = new System.Windows.Forms.Label();
			this.EditJ2KStripHeight = new System.Windows.Forms.TextBox();
			this.GroupTileParts = new System.Windows.Forms.GroupBox();
			this.ChkJ2KTilePartsL = new System.Windows.Forms.CheckBox();
			this.ChkJ2KTilePartsC = new System.Windows.Forms.CheckBox();
			this.LabelJ2KTileParts = new System.Windows.Forms.Label();
			this.ChkJ2KTilePartsR = new System.Windows.Forms.CheckBox();
			this.GroupProfiles = new System.Windows.Forms.GroupBox();
			this.LabelProfileName = new System.Windows.Forms.Label();
			this.BtnSaveProfile = new System.Windows.Forms.Button();
			this.BtnProfileManager = new System.Windows.Forms.Button();
			this.LabelSelectedProfile = new System.Windows.Forms.Label();
			this.LabelJP2Help = new System.Windows.Forms.Label();
			this.TabPageMG4Quantization = new System.Windows.Forms.TabPage();
			this.GroupMG4Quantization = new System.Windows.Forms.GroupBox();
			this.BtnResetAllBands = new System.Windows.Forms.Button();
			this.textBoxQMax = new System.Windows.Forms.TextBox();
			this.textBoxQMin = new System.Windows.Forms.TextBox();
			this.textBoxQNoData = new System.Windows.Forms.TextBox();
			this.textBoxQScale = new System.Windows.Forms.TextBox();
			this.labelQMax = new System.Windows.Forms.Label();
			this.labelQMin = new System.Windows.Forms.Label();
			this.labelQNoData = new System.Windows.Forms.Label();
			this.labelQScale = new System.Windows.Forms.Label();
			this.BtnApplyQuantizationToAll = new System.Windows.Forms.Button();
			this.BtnApplyQuantizationToSelected = new System.Windows.Forms.Button();
			this.ListViewMG4Quantization = new System.Windows.Forms.ListView();
			this.columnHeaderQBand = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderQScale = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderQNoData = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderQMin = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderQMax = new System.Windows.Forms.ColumnHeader();
			this.TabControlEncode.SuspendLayout();
			this.TabPageInput.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.GroupWorldFiles.SuspendLayout();
			this.GroupInputImage.SuspendLayout();
			this.TabPageOutput.SuspendLayout();
			this.GroupMosaicOptions.SuspendLayout();
			this.GroupFlatten.SuspendLayout();
			this.GroupDOQCrop.SuspendLayout();
			this.GroupOutputOptions.SuspendLayout();
			this.TabPageMultiTransparency.SuspendLayout();
			this.GroupMultiTransparency.SuspendLayout();
			this.TabPageMG4AlphaSource.SuspendLayout();
			this.GroupMG4DiscardAlpha.SuspendLayout();
			this.GroupMG4AlphaSource.SuspendLayout();
			this.TabPageEncode.SuspendLayout();
			this.GroupTargetSpace.SuspendLayout();
			this.TabPageZoom.SuspendLayout();
			this.GroupZoomLevels.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.SliderZoomLevels)).BeginInit();
			this.GroupResample.SuspendLayout();
			this.TabPageSecurity.SuspendLayout();
			this.GroupPassword.SuspendLayout();
			this.TabPageMG2Advanced.SuspendLayout();
			this.GroupAdvancedMG2.SuspendLayout();
			this.TabPageMG3MG4Advanced.SuspendLayout();
			this.GroupDynamicRange.SuspendLayout();
			this.GroupAdvancedMG3MG4.SuspendLayout();
			this.TabPageJP2Advanced.SuspendLayout();
			this.GroupAdvancedJ2K.SuspendLayout();
			this.GroupJ2KCodeblockSize.SuspendLayout();
			this.GroupJ2KTileSize.SuspendLayout();
			this.GroupTileParts.SuspendLayout();
			this.GroupProfiles.SuspendLayout();
			this.TabPageMG4Quantization.SuspendLayout();
			this.GroupMG4Quantization.SuspendLayout();
			this.SuspendLayout();
			//
			// BtnCancel
			//
			this.BtnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
			this.BtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.BtnCancel.Location = new System.Drawing.Point(443, 424);
			this.BtnCancel.Name = "BtnCancel";
			this.BtnCancel.Size = new System.Drawing.Size(75, 23);
			this.BtnCancel.TabIndex = 1;
			this.BtnCancel.Text = "Cancel";
			this.BtnCancel.UseVisualStyleBackColor = true;
			this.BtnCancel.Click += new System.EventHandler(this.BtnCancel_Click);
			//
			// BtnOK
			//
			this.BtnOK.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
			this.BtnOK.Location = new System.Drawing.Point(360, 424);
			this.BtnOK.Name = "BtnOK";
			this.BtnOK.Size = new System.Drawing.Size(75, 23);
			this.BtnOK.TabIndex = 0;
			this.BtnOK.Text = "OK";
			this.BtnOK.UseVisualStyleBackColor = true;
			this.BtnOK.Click += new System.EventHandler(this.BtnOK_Click);
			//
			// TabControlEncode
			//
			this.TabControlEncode.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.TabControlEncode.Controls.Add(this.TabPageInput);
			this.TabControlEncode.Controls.Add(this.TabPageOutput);
			this.TabControlEncode.Controls.Add(this.TabPageMultiTransparency);
			this.TabControlEncode.Controls.Add(this.TabPageMG4AlphaSource);
			this.TabControlEncode.Controls.Add(this.TabPageEncode);
			this.TabControlEncode.Controls.Add(this.TabPageZoom);
			this.TabControlEncode.Controls.Add(this.TabPageSecurity);
			this.TabControlEncode.Controls.Add(this.TabPageMG2Advanced);
			this.TabControlEncode.Controls.Add(this.TabPageMG3MG4Advanced);
			this.TabControlEncode.Controls.Add(this.TabPageJP2Advanced);
			this.TabControlEncode.Controls.Add(this.TabPageMG4Quantization);
			this.TabControlEncode.Location = new System.Drawing.Point(1, 0);
			this.TabControlEncode.Multiline = true;
			this.TabControlEncode.Name = "TabControlEncode";
			this.TabControlEncode.SelectedIndex = 0;
			this.TabControlEncode.Size = new System.Drawing.Size(522, 416);
			this.TabControlEncode.SizeMode = System.Windows.Forms.TabSizeMode.FillToRight;
			this.TabControlEncode.TabIndex = 5;
			this.TabControlEncode.SelectedIndexChanged += new System.EventHandler(this.TabControlEncode_SelectedIndexChanged);
			//
			// TabPageInput
			//
			this.TabPageInput.Controls.Add(this.groupBox1);
			this.TabPageInput.Controls.Add(this.GroupWorldFiles);
			this.TabPageInput.Controls.Add(this.StaticJobName);
			this.TabPageInput.Controls.Add(this.EditJobName);
			this.TabPageInput.Controls.Add(this.GroupInputImage);
			this.TabPageInput.Location = new System.Drawing.Point(4, 40);
			this.TabPageInput.Name = "TabPageInput";
			this.TabPageInput.Size = new System.Drawing.Size(514, 372);
			this.TabPageInput.TabIndex = 0;
			this.TabPageInput.Text = "Input";
			this.TabPageInput.UseVisualStyleBackColor = true;
			//
			// groupBox1
			//
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox1.Controls.Add(this.ChkBurnInRotation);
			this.groupBox1.Controls.Add(this.ChkBurnInRPC);
			this.groupBox1.Location = new System.Drawing.Point(257, 48);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(247, 67);
			this.groupBox1.TabIndex = 7;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Apply Metadata to Image";
			//
			// ChkBurnInRotation
			//
			this.ChkBurnInRotation.Location = new System.Drawing.Point(17, 36);
			this.ChkBurnInRotation.Name = "ChkBurnInRotation";
			this.ChkBurnInRotation.Size = new System.Drawing.Size(170, 25);
			this.ChkBurnInRotation.TabIndex = 3;
			this.ChkBurnInRotation.Text = "Image Rotation";
			this.ChkBurnInRotation.CheckStateChanged += new System.EventHandler(this.CheckStateChanged_Shared);
			//
			// ChkBurnInRPC
			//
			this.ChkBurnInRPC.Location = new System.Drawing.Point(17, 14);
			this.ChkBurnInRPC.Name = "ChkBurnInRPC";
			this.ChkBurnInRPC.Size = new System.Drawing.Size(126, 31);
			this.ChkBurnInRPC.TabIndex = 2;
			this.ChkBurnInRPC.Text = "NITF RPC";
			this.ChkBurnInRPC.CheckStateChanged += new System.EventHandler(this.CheckStateChanged_Shared);
			//
			// GroupWorldFiles
			//
			this.GroupWorldFiles.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.GroupWorldFiles.Controls.Add(this.ChckUseAuxXML);
			this.GroupWorldFiles.Controls.Add(this.ChkUseWorldFiles);
			this.GroupWorldFiles.Location = new System.Drawing.Point(10, 48);
			this.GroupWorldFiles.Name = "GroupWorldFiles";
			this.GroupWorldFiles.Size = new System.Drawing.Size(237, 67);
			this.GroupWorldFiles.TabIndex = 6;
			this.GroupWorldFiles.TabStop = false;
			this.GroupWorldFiles.Text = "Override Georeferencing";
			//
			// ChckUseAuxXML
			//
			this.ChckUseAuxXML.Location = new System.Drawing.Point(17, 36);
			this.ChckUseAuxXML.Name = "ChckUseAuxXML";
			this.ChckUseAuxXML.Size = new System.Drawing.Size(200, 25);
			this.ChckUseAuxXML.TabIndex = 2;
			this.ChckUseAuxXML.Text = "Use Aux.xml";
			this.ChckUseAuxXML.CheckStateChanged += new System.EventHandler(this.CheckStateChanged_Shared);
			//
			// ChkUseWorldFiles
			//
			this.ChkUseWorldFiles.Location = new System.Drawing.Point(17, 14);
			this.ChkUseWorldFiles.Name = "ChkUseWorldFiles";
			this.ChkUseWorldFiles.Size = new System.Drawing.Size(200, 31);
			this.ChkUseWorldFiles.TabIndex = 1;
			this.ChkUseWorldFiles.Text = "Use World Files";
			this.ChkUseWorldFiles.CheckStateChanged += new System.EventHandler(this.CheckStateChanged_Shared);
			//
			// StaticJobName
			//
			this.StaticJobName.Location = new System.Drawing.Point(10, 18);
			this.StaticJobName.Name = "StaticJobName";
			this.StaticJobName.Size = new System.Drawing.Size(70, 20);
			this.StaticJobName.TabIndex = 0;
			this.StaticJobName.Text = "Job Name:";
			this.StaticJobName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// EditJobName
			//
			this.EditJobName.Location = new System.Drawing.Point(82, 18);
			this.EditJobName.Name = "EditJobName";
			this.EditJobName.Size = new System.Drawing.Size(219, 20);
			this.EditJobName.TabIndex = 1;
			this.EditJobName.TextChanged += new System.EventHandler(this.EditJobName_TextChanged);
			//
			// GroupInputImage
			//
			this.GroupInputImage.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.GroupInputImage.Controls.Add(this.LabelInputFiles);
			this.GroupInputImage.Controls.Add(this.ListBoxInputImages);
			this.GroupInputImage.Controls.Add(this.StaticInputType);
			this.GroupInputImage.Location = new System.Drawing.Point(10, 121);
			this.GroupInputImage.Name = "GroupInputImage";
			this.GroupInputImage.Size = new System.Drawing.Size(494, 236);
			this.GroupInputImage.TabIndex = 4;
			this.GroupInputImage.TabStop = false;
			this.GroupInputImage.Text = "Input Image";
			//
			// LabelInputFiles
			//
			this.LabelInputFiles.Location = new System.Drawing.Point(10, 38);
			this.LabelInputFiles.Name = "LabelInputFiles";
			this.LabelInputFiles.Size = new System.Drawing.Size(64, 20);
			this.LabelInputFiles.TabIndex = 12;
			this.LabelInputFiles.Text = "Input files:";
			this.LabelInputFiles.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// ListBoxInputImages
			//
			this.ListBoxInputImages.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.ListBoxInputImages.HorizontalScrollbar = true;
			this.ListBoxInputImages.Location = new System.Drawing.Point(10, 60);
			this.ListBoxInputImages.Name = "ListBoxInputImages";
			this.ListBoxInputImages.SelectionMode = System.Windows.Forms.SelectionMode.None;
			this.ListBoxInputImages.Size = new System.Drawing.Size(472, 160);
			this.ListBoxInputImages.TabIndex = 11;
			//
			// StaticInputType
			//
			this.StaticInputType.Location = new System.Drawing.Point(10, 18);
			this.StaticInputType.Name = "StaticInputType";
			this.StaticInputType.Size = new System.Drawing.Size(200, 20);
			this.StaticInputType.TabIndex = 10;
			this.StaticInputType.Text = "Input type:";
			this.StaticInputType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// TabPageOutput
			//
			this.TabPageOutput.Controls.Add(this.GroupMosaicOptions);
			this.TabPageOutput.Controls.Add(this.GroupFlatten);
			this.TabPageOutput.Controls.Add(this.GroupMultiRes);
			this.TabPageOutput.Controls.Add(this.GroupDOQCrop);
			this.TabPageOutput.Controls.Add(this.GroupOutputOptions);
			this.TabPageOutput.Location = new System.Drawing.Point(4, 40);
			this.TabPageOutput.Name = "TabPageOutput";
			this.TabPageOutput.Size = new System.Drawing.Size(514, 372);
			this.TabPageOutput.TabIndex = 9;
			this.TabPageOutput.Text = "Output";
			this.TabPageOutput.UseVisualStyleBackColor = true;
			this.TabPageOutput.Visible = false;
			//
			// GroupMosaicOptions
			//
			this.GroupMosaicOptions.Controls.Add(this.ChkNITFMulti);
			this.GroupMosaicOptions.Location = new System.Drawing.Point(10, 180);
			this.GroupMosaicOptions.Name = "GroupMosaicOptions";
			this.GroupMosaicOptions.Size = new System.Drawing.Size(255, 35);
			this.GroupMosaicOptions.TabIndex = 8;
			this.GroupMosaicOptions.TabStop = false;
			this.GroupMosaicOptions.Text = "Mosaic Options";
			//
			// ChkNITFMulti
			//
			this.ChkNITFMulti.Location = new System.Drawing.Point(11, 13);
			this.ChkNITFMulti.Name = "ChkNITFMulti";
			this.ChkNITFMulti.Size = new System.Drawing.Size(220, 20);
			this.ChkNITFMulti.TabIndex = 2;
			this.ChkNITFMulti.Text = "Encode as multiple image segments";
			this.ChkNITFMulti.CheckStateChanged += new System.EventHandler(this.ChkNITFMulti_CheckStateChanged);
			//
			// GroupFlatten
			//
			this.GroupFlatten.Controls.Add(this.EditFlattenSize);
			this.GroupFlatten.Controls.Add(this.LabelFlattenSize);
			this.GroupFlatten.Controls.Add(this.ChkFlattenMosaic);
			this.GroupFlatten.Location = new System.Drawing.Point(10, 139);
			this.GroupFlatten.Name = "GroupFlatten";
			this.GroupFlatten.Size = new System.Drawing.Size(344, 40);
			this.GroupFlatten.TabIndex = 7;
			this.GroupFlatten.TabStop = false;
			this.GroupFlatten.Text = "Flatten Options";
			//
			// EditFlattenSize
			//
			this.EditFlattenSize.Location = new System.Drawing.Point(257, 14);
			this.EditFlattenSize.Name = "EditFlattenSize";
			this.EditFlattenSize.Size = new System.Drawing.Size(50, 20);
			this.EditFlattenSize.TabIndex = 4;
			this.EditFlattenSize.TextChanged += new System.EventHandler(this.EditFlattenSize_TextChanged);
			this.EditFlattenSize.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxDigitKeyPress);
			//
			// LabelFlattenSize
			//
			this.LabelFlattenSize.Location = new System.Drawing.Point(162, 14);
			this.LabelFlattenSize.Name = "LabelFlattenSize";
			this.LabelFlattenSize.Size = new System.Drawing.Size(89, 20);
			this.LabelFlattenSize.TabIndex = 3;
			this.LabelFlattenSize.Text = "Flatten Tile Size:";
			this.LabelFlattenSize.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// ChkFlattenMosaic
			//
			this.ChkFlattenMosaic.Location = new System.Drawing.Point(11, 14);
			this.ChkFlattenMosaic.Name = "ChkFlattenMosaic";
			this.ChkFlattenMosaic.Size = new System.Drawing.Size(150, 20);
			this.ChkFlattenMosaic.TabIndex = 2;
			this.ChkFlattenMosaic.Text = "Create Flattened Mosaic";
			this.ChkFlattenMosaic.CheckStateChanged += new System.EventHandler(this.ChkFlattenMosaic_CheckStateChanged);
			this.ChkFlattenMosaic.EnabledChanged += new System.EventHandler(this.ChkFlattenMosaic_EnabledChanged);
			//
			// GroupMultiRes
			//
			this.GroupMultiRes.Controls.Add(this.ChkMultiresTempFiles);
			this.GroupMultiRes.Controls.Add(this.EditMultiresBlockSize);
			this.GroupMultiRes.Controls.Add(this.LabelMultiresBlockSize);
			this.GroupMultiRes.Controls.Add(this.ComboMultiresResample);
			this.GroupMultiRes.Controls.Add(this.LabelMultiresResample);
			this.GroupMultiRes.Controls.Add(this.ChkMultiSRSMosaic);
			this.GroupMultiRes.Controls.Add(this.ChkMultiRes);
			this.GroupMultiRes.Controls.Add(this.ChkMultiresResolution);
			this.GroupMultiRes.Controls.Add(this.EditMultiresYRes);
			this.GroupMultiRes.Controls.Add(this.LabelMultiresYRes);
			this.GroupMultiRes.Controls.Add(this.EditMultiresXRes);
			this.GroupMultiRes.Controls.Add(this.LabelMultiresXRes);
			this.GroupMultiRes.Location = new System.Drawing.Point(10, 218);
			this.GroupMultiRes.Name = "GroupMultiRes";
			this.GroupMultiRes.Size = new System.Drawing.Size(497, 111);
			this.GroupMultiRes.TabIndex = 3;
			this.GroupMultiRes.TabStop = false;
			this.GroupMultiRes.Text = "Multiresolution Mosaic Support";
			//
			// ChkMultiresTempFiles
			//
			this.ChkMultiresTempFiles.Location = new System.Drawing.Point(236, 36);
			this.ChkMultiresTempFiles.Name = "ChkMultiresTempFiles";
			this.ChkMultiresTempFiles.Size = new System.Drawing.Size(122, 20);
			this.ChkMultiresTempFiles.TabIndex = 7;
			this.ChkMultiresTempFiles.Text = "Use temp files";
			this.ChkMultiresTempFiles.CheckStateChanged += new System.EventHandler(this.ChkMultiresTempFiles_CheckStateChanged);
			//
			// EditMultiresBlockSize
			//
			this.EditMultiresBlockSize.Location = new System.Drawing.Point(346, 58);
			this.EditMultiresBlockSize.MaxLength = 10;
			this.EditMultiresBlockSize.Name = "EditMultiresBlockSize";
			this.EditMultiresBlockSize.Size = new System.Drawing.Size(50, 20);
			this.EditMultiresBlockSize.TabIndex = 9;
			this.EditMultiresBlockSize.TextChanged += new System.EventHandler(this.EditMultiresBlockSize_TextChanged);
			//
			// LabelMultiresBlockSize
			//
			this.LabelMultiresBlockSize.Location = new System.Drawing.Point(234, 58);
			this.LabelMultiresBlockSize.Name = "LabelMultiresBlockSize";
			this.LabelMultiresBlockSize.Size = new System.Drawing.Size(80, 20);
			this.LabelMultiresBlockSize.TabIndex = 8;
			this.LabelMultiresBlockSize.Text = "Block Value:";
			this.LabelMultiresBlockSize.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// ComboMultiresResample
			//
			this.ComboMultiresResample.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ComboMultiresResample.Items.AddRange(new object[] {
				"Nearest Neighbor",
				"Bilinear",
				"Bicubic"});
			this.ComboMultiresResample.Location = new System.Drawing.Point(346, 84);
			this.ComboMultiresResample.Name = "ComboMultiresResample";
			this.ComboMultiresResample.Size = new System.Drawing.Size(130, 21);
			this.ComboMultiresResample.TabIndex = 11;
			this.ComboMultiresResample.SelectionChangeCommitted += new System.EventHandler(this.ComboMultiresResample_SelectionChangeCommitted);
			//
			// LabelMultiresResample
			//
			this.LabelMultiresResample.Location = new System.Drawing.Point(234, 84);
			this.LabelMultiresResample.Name = "LabelMultiresResample";
			this.LabelMultiresResample.Size = new System.Drawing.Size(110, 20);
			this.LabelMultiresResample.TabIndex = 10;
			this.LabelMultiresResample.Text = "Resample Method:";
			this.LabelMultiresResample.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// ChkMultiSRSMosaic
			//
			this.ChkMultiSRSMosaic.Location = new System.Drawing.Point(236, 14);
			this.ChkMultiSRSMosaic.Name = "ChkMultiSRSMosaic";
			this.ChkMultiSRSMosaic.Size = new System.Drawing.Size(205, 24);
			this.ChkMultiSRSMosaic.TabIndex = 6;
			this.ChkMultiSRSMosaic.Text = "Allow multiple projection systems";
			this.ChkMultiSRSMosaic.CheckStateChanged += new System.EventHandler(this.ChkMultiSRSMosaic_CheckStateChanged);
			//
			// ChkMultiRes
			//
			this.ChkMultiRes.Location = new System.Drawing.Point(10, 14);
			this.ChkMultiRes.Name = "ChkMultiRes";
			this.ChkMultiRes.Size = new System.Drawing.Size(200, 24);
			this.ChkMultiRes.TabIndex = 0;
			this.ChkMultiRes.Text = "Enable multiresolution mosaicking";
			this.ChkMultiRes.CheckStateChanged += new System.EventHandler(this.ChkMultiRes_CheckStateChanged);
			//
			// ChkMultiresResolution
			//
			this.ChkMultiresResolution.Location = new System.Drawing.Point(10, 36);
			this.ChkMultiresResolution.Name = "ChkMultiresResolution";
			this.ChkMultiresResolution.Size = new System.Drawing.Size(141, 20);
			this.ChkMultiresResolution.TabIndex = 1;
			this.ChkMultiresResolution.Text = "Set output resolution";
			this.ChkMultiresResolution.CheckStateChanged += new System.EventHandler(this.ChkMultiresResolution_CheckStateChanged);
			//
			// EditMultiresYRes
			//
			this.EditMultiresYRes.Location = new System.Drawing.Point(94, 84);
			this.EditMultiresYRes.MaxLength = 32;
			this.EditMultiresYRes.Name = "EditMultiresYRes";
			this.EditMultiresYRes.Size = new System.Drawing.Size(80, 20);
			this.EditMultiresYRes.TabIndex = 5;
			this.EditMultiresYRes.TextChanged += new System.EventHandler(this.EditMultiresYRes_TextChanged);
			this.EditMultiresYRes.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxNumberKeyPress);
			//
			// LabelMultiresYRes
			//
			this.LabelMultiresYRes.Location = new System.Drawing.Point(10, 84);
			this.LabelMultiresYRes.Name = "LabelMultiresYRes";
			this.LabelMultiresYRes.Size = new System.Drawing.Size(80, 20);
			this.LabelMultiresYRes.TabIndex = 4;
			this.LabelMultiresYRes.Text = "Y Resolution:";
			this.LabelMultiresYRes.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// EditMultiresXRes
			//
			this.EditMultiresXRes.Location = new System.Drawing.Point(94, 58);
			this.EditMultiresXRes.MaxLength = 32;
			this.EditMultiresXRes.Name = "EditMultiresXRes";
			this.EditMultiresXRes.Size = new System.Drawing.Size(80, 20);
			this.EditMultiresXRes.TabIndex = 3;
			this.EditMultiresXRes.TextChanged += new System.EventHandler(this.EditMultiresXRes_TextChanged);
			this.EditMultiresXRes.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxNumberKeyPress);
			//
			// LabelMultiresXRes
			//
			this.LabelMultiresXRes.Location = new System.Drawing.Point(10, 58);
			this.LabelMultiresXRes.Name = "LabelMultiresXRes";
			this.LabelMultiresXRes.Size = new System.Drawing.Size(80, 20);
			this.LabelMultiresXRes.TabIndex = 2;
			this.LabelMultiresXRes.Text = "X Resolution:";
			this.LabelMultiresXRes.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// GroupDOQCrop
			//
			this.GroupDOQCrop.Controls.Add(this.RadioDOQDisabled);
			this.GroupDOQCrop.Controls.Add(this.RadioDOQPrimary);
			this.GroupDOQCrop.Location = new System.Drawing.Point(10, 97);
			this.GroupDOQCrop.Name = "GroupDOQCrop";
			this.GroupDOQCrop.Size = new System.Drawing.Size(290, 40);
			this.GroupDOQCrop.TabIndex = 2;
			this.GroupDOQCrop.TabStop = false;
			this.GroupDOQCrop.Text = "USGS DOQ Cropping";
			//
			// RadioDOQDisabled
			//
			this.RadioDOQDisabled.Location = new System.Drawing.Point(180, 14);
			this.RadioDOQDisabled.Name = "RadioDOQDisabled";
			this.RadioDOQDisabled.Size = new System.Drawing.Size(96, 24);
			this.RadioDOQDisabled.TabIndex = 1;
			this.RadioDOQDisabled.Text = "Disabled";
			this.RadioDOQDisabled.CheckedChanged += new System.EventHandler(this.RadioDOQDisabled_CheckedChanged);
			//
			// RadioDOQPrimary
			//
			this.RadioDOQPrimary.Location = new System.Drawing.Point(10, 14);
			this.RadioDOQPrimary.Name = "RadioDOQPrimary";
			this.RadioDOQPrimary.Size = new System.Drawing.Size(133, 24);
			this.RadioDOQPrimary.TabIndex = 0;
			this.RadioDOQPrimary.Text = "Primary Corner Cross";
			this.RadioDOQPrimary.CheckedChanged += new System.EventHandler(this.RadioDOQPrimary_CheckedChanged);
			//
			// GroupOutputOptions
			//
			this.GroupOutputOptions.Controls.Add(this.BtnBrowseWatermark);
			this.GroupOutputOptions.Controls.Add(this.EditWatermarkFile);
			this.GroupOutputOptions.Controls.Add(this.ChkWatermark);
			this.GroupOutputOptions.Controls.Add(this.ChkGenerateBoundsShapefile);
			this.GroupOutputOptions.Controls.Add(this.ChkConvertTo8Bit);
			this.GroupOutputOptions.Controls.Add(this.ChkTestEncode);
			this.GroupOutputOptions.Location = new System.Drawing.Point(10, 6);
			this.GroupOutputOptions.Name = "GroupOutputOptions";
			this.GroupOutputOptions.Size = new System.Drawing.Size(497, 89);
			this.GroupOutputOptions.TabIndex = 1;
			this.GroupOutputOptions.TabStop = false;
			this.GroupOutputOptions.Text = "Output Options";
			//
			// BtnBrowseWatermark
			//
			this.BtnBrowseWatermark.Location = new System.Drawing.Point(401, 32);
			this.BtnBrowseWatermark.Name = "BtnBrowseWatermark";
			this.BtnBrowseWatermark.Size = new System.Drawing.Size(75, 20);
			this.BtnBrowseWatermark.TabIndex = 3;
			this.BtnBrowseWatermark.Text = "Browse...";
			this.BtnBrowseWatermark.Click += new System.EventHandler(this.BtnBrowseWatermark_Click);
			//
			// EditWatermarkFile
			//
			this.EditWatermarkFile.Location = new System.Drawing.Point(94, 32);
			this.EditWatermarkFile.Name = "EditWatermarkFile";
			this.EditWatermarkFile.Size = new System.Drawing.Size(301, 20);
			this.EditWatermarkFile.TabIndex = 3;
			this.EditWatermarkFile.TextChanged += new System.EventHandler(this.EditWatermarkFile_TextChanged);
			//
			// ChkWatermark
			//
			this.ChkWatermark.Location = new System.Drawing.Point(10, 32);
			this.ChkWatermark.Name = "ChkWatermark";
			this.ChkWatermark.Size = new System.Drawing.Size(90, 20);
			this.ChkWatermark.TabIndex = 4;
			this.ChkWatermark.Text = "Watermark:";
			this.ChkWatermark.CheckStateChanged += new System.EventHandler(this.ChkWatermark_CheckStateChanged);
			//
			// ChkGenerateBoundsShapefile
			//
			this.ChkGenerateBoundsShapefile.Location = new System.Drawing.Point(10, 57);
			this.ChkGenerateBoundsShapefile.Name = "ChkGenerateBoundsShapefile";
			this.ChkGenerateBoundsShapefile.Size = new System.Drawing.Size(250, 20);
			this.ChkGenerateBoundsShapefile.TabIndex = 3;
			this.ChkGenerateBoundsShapefile.Text = "Generate shapefile representing seamlines";
			this.ChkGenerateBoundsShapefile.CheckStateChanged += new System.EventHandler(this.ChkGenerateBoundsShapefile_CheckStateChanged);
			//
			// ChkConvertTo8Bit
			//
			this.ChkConvertTo8Bit.Location = new System.Drawing.Point(331, 12);
			this.ChkConvertTo8Bit.Name = "ChkConvertTo8Bit";
			this.ChkConvertTo8Bit.Size = new System.Drawing.Size(145, 20);
			this.ChkConvertTo8Bit.TabIndex = 3;
			this.ChkConvertTo8Bit.Text = "Convert To 8-bit Data";
			this.ChkConvertTo8Bit.CheckStateChanged += new System.EventHandler(this.ChkConvertTo8Bit_CheckStateChanged);
			//
			// ChkTestEncode
			//
			this.ChkTestEncode.Location = new System.Drawing.Point(10, 12);
			this.ChkTestEncode.Name = "ChkTestEncode";
			this.ChkTestEncode.Size = new System.Drawing.Size(145, 20);
			this.ChkTestEncode.TabIndex = 0;
			this.ChkTestEncode.Text = "Encode As Test Image";
			this.ChkTestEncode.CheckStateChanged += new System.EventHandler(this.ChkTestEncode_CheckStateChanged);
			//
			// TabPageMultiTransparency
			//
			this.TabPageMultiTransparency.Controls.Add(this.GroupMultiTransparency);
			this.TabPageMultiTransparency.Controls.Add(this.LabelDataRange);
			this.TabPageMultiTransparency.Location = new System.Drawing.Point(4, 40);
			this.TabPageMultiTransparency.Name = "TabPageMultiTransparency";
			this.TabPageMultiTransparency.Size = new System.Drawing.Size(514, 372);
			this.TabPageMultiTransparency.TabIndex = 11;
			this.TabPageMultiTransparency.Text = "Transparency";
			this.TabPageMultiTransparency.UseVisualStyleBackColor = true;
			//
			// GroupMultiTransparency
			//
			this.GroupMultiTransparency.Controls.Add(this.BtnMultiTransPicker);
			this.GroupMultiTransparency.Controls.Add(this.BtnApplyTransToAll);
			this.GroupMultiTransparency.Controls.Add(this.ChkMultiTransparency);
			this.GroupMultiTransparency.Controls.Add(this.LabelEditTransparency);
			this.GroupMultiTransparency.Controls.Add(this.ListViewTransparency);
			this.GroupMultiTransparency.Controls.Add(this.EditTransparency);
			this.GroupMultiTransparency.Controls.Add(this.BtnApplyTransparency);
			this.GroupMultiTransparency.Location = new System.Drawing.Point(12, 5);
			this.GroupMultiTransparency.Name = "GroupMultiTransparency";
			this.GroupMultiTransparency.Size = new System.Drawing.Size(485, 233);
			this.GroupMultiTransparency.TabIndex = 7;
			this.GroupMultiTransparency.TabStop = false;
			this.GroupMultiTransparency.Text = "Transparency and Background";
			//
			// BtnMultiTransPicker
			//
			this.BtnMultiTransPicker.Location = new System.Drawing.Point(12, 204);
			this.BtnMultiTransPicker.Name = "BtnMultiTransPicker";
			this.BtnMultiTransPicker.Size = new System.Drawing.Size(196, 23);
			this.BtnMultiTransPicker.TabIndex = 6;
			this.BtnMultiTransPicker.Text = "Color Picker...";
			this.BtnMultiTransPicker.Click += new System.EventHandler(this.BtnMultiTransPicker_Click);
			//
			// BtnApplyTransToAll
			//
			this.BtnApplyTransToAll.Location = new System.Drawing.Point(128, 175);
			this.BtnApplyTransToAll.Name = "BtnApplyTransToAll";
			this.BtnApplyTransToAll.Size = new System.Drawing.Size(80, 23);
			this.BtnApplyTransToAll.TabIndex = 5;
			this.BtnApplyTransToAll.Text = "Apply to all";
			this.BtnApplyTransToAll.Click += new System.EventHandler(this.BtnApplyTransToAll_Click);
			//
			// ChkMultiTransparency
			//
			this.ChkMultiTransparency.Location = new System.Drawing.Point(12, 17);
			this.ChkMultiTransparency.Name = "ChkMultiTransparency";
			this.ChkMultiTransparency.Size = new System.Drawing.Size(321, 24);
			this.ChkMultiTransparency.TabIndex = 0;
			this.ChkMultiTransparency.Text = "Set transparency (no-data) and background values";
			this.ChkMultiTransparency.CheckStateChanged += new System.EventHandler(this.ChkMultiTransparency_CheckStateChanged);
			//
			// LabelEditTransparency
			//
			this.LabelEditTransparency.Location = new System.Drawing.Point(26, 145);
			this.LabelEditTransparency.Name = "LabelEditTransparency";
			this.LabelEditTransparency.Size = new System.Drawing.Size(60, 23);
			this.LabelEditTransparency.TabIndex = 2;
			this.LabelEditTransparency.Text = "Edit Value:";
			this.LabelEditTransparency.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// ListViewTransparency
			//
			this.ListViewTransparency.AutoArrange = false;
			this.ListViewTransparency.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
						this.Band,
						this.Value});
			this.ListViewTransparency.FullRowSelect = true;
			this.ListViewTransparency.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.ListViewTransparency.HideSelection = false;
			this.ListViewTransparency.Location = new System.Drawing.Point(12, 45);
			this.ListViewTransparency.Name = "ListViewTransparency";
			this.ListViewTransparency.Size = new System.Drawing.Size(195, 94);
			this.ListViewTransparency.TabIndex = 1;
			this.ListViewTransparency.UseCompatibleStateImageBehavior = false;
			this.ListViewTransparency.View = System.Windows.Forms.View.Details;
			this.ListViewTransparency.DoubleClick += new System.EventHandler(this.ListViewTransparency_DoubleClick);
			this.ListViewTransparency.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ListViewTransparency_KeyUp);
			this.ListViewTransparency.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ListViewTransparency_MouseUp);
			//
			// Band
			//
			this.Band.Text = "Band";
			this.Band.Width = 88;
			//
			// Value
			//
			this.Value.Text = "Value";
			this.Value.Width = 87;
			//
			// EditTransparency
			//
			this.EditTransparency.Location = new System.Drawing.Point(93, 147);
			this.EditTransparency.MaxLength = 32;
			this.EditTransparency.Name = "EditTransparency";
			this.EditTransparency.Size = new System.Drawing.Size(95, 20);
			this.EditTransparency.TabIndex = 3;
			this.EditTransparency.TextChanged += new System.EventHandler(this.EditTransparency_TextChanged);
			this.EditTransparency.Enter += new System.EventHandler(this.EditTransparency_Enter);
			this.EditTransparency.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxDigitKeyPress);
			this.EditTransparency.Leave += new System.EventHandler(this.EditTransparency_Leave);
			//
			// BtnApplyTransparency
			//
			this.BtnApplyTransparency.Location = new System.Drawing.Point(12, 175);
			this.BtnApplyTransparency.Name = "BtnApplyTransparency";
			this.BtnApplyTransparency.Size = new System.Drawing.Size(100, 23);
			this.BtnApplyTransparency.TabIndex = 4;
			this.BtnApplyTransparency.Text = "Apply to selected";
			this.BtnApplyTransparency.Click += new System.EventHandler(this.BtnApplyTransparency_Click);
			//
			// LabelDataRange
			//
			this.LabelDataRange.Location = new System.Drawing.Point(7, 3);
			this.LabelDataRange.Name = "LabelDataRange";
			this.LabelDataRange.Size = new System.Drawing.Size(413, 20);
			this.LabelDataRange.TabIndex = 9;
			this.LabelDataRange.Text = "Data Range:";
			this.LabelDataRange.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.LabelDataRange.Visible = false;
			//
			// TabPageMG4AlphaSource
			//
			this.TabPageMG4AlphaSource.Controls.Add(this.GroupMG4DiscardAlpha);
			this.TabPageMG4AlphaSource.Controls.Add(this.GroupMG4AlphaSource);
			this.TabPageMG4AlphaSource.Location = new System.Drawing.Point(4, 40);
			this.TabPageMG4AlphaSource.Name = "TabPageMG4AlphaSource";
			this.TabPageMG4AlphaSource.Size = new System.Drawing.Size(514, 372);
			this.TabPageMG4AlphaSource.TabIndex = 16;
			this.TabPageMG4AlphaSource.Text = "Alpha";
			this.TabPageMG4AlphaSource.UseVisualStyleBackColor = true;
			//
			// GroupMG4DiscardAlpha
			//
			this.GroupMG4DiscardAlpha.Controls.Add(this.CheckDiscardAlpha);
			this.GroupMG4DiscardAlpha.Location = new System.Drawing.Point(12, 302);
			this.GroupMG4DiscardAlpha.Name = "GroupMG4DiscardAlpha";
			this.GroupMG4DiscardAlpha.Size = new System.Drawing.Size(485, 55);
			this.GroupMG4DiscardAlpha.TabIndex = 3;
			this.GroupMG4DiscardAlpha.TabStop = false;
			this.GroupMG4DiscardAlpha.Text = "Input Alpha Band";
			//
			// CheckDiscardAlpha
			//
			this.CheckDiscardAlpha.Location = new System.Drawing.Point(18, 19);
			this.CheckDiscardAlpha.Name = "CheckDiscardAlpha";
			this.CheckDiscardAlpha.Size = new System.Drawing.Size(407, 24);
			this.CheckDiscardAlpha.TabIndex = 2;
			this.CheckDiscardAlpha.Text = "Discard Alpha Band";
			this.CheckDiscardAlpha.UseVisualStyleBackColor = true;
			this.CheckDiscardAlpha.CheckStateChanged += new System.EventHandler(this.CheckDiscardAlpha_CheckStateChanged);
			//
			// GroupMG4AlphaSource
			//
			this.GroupMG4AlphaSource.Controls.Add(this.RadioMG4AlphaSourceUseTransparency);
			this.GroupMG4AlphaSource.Controls.Add(this.RadioMG4AlphaSourceAuto);
			this.GroupMG4AlphaSource.Controls.Add(this.RadioMG4AlphaSourceOpaque);
			this.GroupMG4AlphaSource.Controls.Add(this.ChkAlphaOptionDespeckling);
			this.GroupMG4AlphaSource.Controls.Add(this.BtnAlphaOptionDespecklingOptions);
			this.GroupMG4AlphaSource.Controls.Add(this.BtnMG4ASTransPicker);
			this.GroupMG4AlphaSource.Controls.Add(this.BtnApplyMG4ASTransToAll);
			this.GroupMG4AlphaSource.Controls.Add(this.LabelEditMG4ASTransparency);
			this.GroupMG4AlphaSource.Controls.Add(this.ListViewMG4ASTransparency);
			this.GroupMG4AlphaSource.Controls.Add(this.EditMG4ASTransparency);
			this.GroupMG4AlphaSource.Controls.Add(this.BtnApplyMG4ASTransparency);
			this.GroupMG4AlphaSource.Location = new System.Drawing.Point(12, 5);
			this.GroupMG4AlphaSource.Name = "GroupMG4AlphaSource";
			this.GroupMG4AlphaSource.Size = new System.Drawing.Size(485, 290);
			this.GroupMG4AlphaSource.TabIndex = 0;
			this.GroupMG4AlphaSource.TabStop = false;
			this.GroupMG4AlphaSource.Text = "Alpha Source when input image has no Alpha";
			//
			// RadioMG4AlphaSourceUseTransparency
			//
			this.RadioMG4AlphaSourceUseTransparency.Location = new System.Drawing.Point(18, 63);
			this.RadioMG4AlphaSourceUseTransparency.Name = "RadioMG4AlphaSourceUseTransparency";
			this.RadioMG4AlphaSourceUseTransparency.Size = new System.Drawing.Size(142, 24);
			this.RadioMG4AlphaSourceUseTransparency.TabIndex = 17;
			this.RadioMG4AlphaSourceUseTransparency.Text = "Specify Value";
			this.RadioMG4AlphaSourceUseTransparency.CheckedChanged += new System.EventHandler(this.RadioMG4AlphaSourceUseTransparency_CheckedChanged);
			//
			// RadioMG4AlphaSourceAuto
			//
			this.RadioMG4AlphaSourceAuto.Location = new System.Drawing.Point(18, 41);
			this.RadioMG4AlphaSourceAuto.Name = "RadioMG4AlphaSourceAuto";
			this.RadioMG4AlphaSourceAuto.Size = new System.Drawing.Size(181, 24);
			this.RadioMG4AlphaSourceAuto.TabIndex = 17;
			this.RadioMG4AlphaSourceAuto.Text = "Transparency Value (metadata)";
			this.RadioMG4AlphaSourceAuto.CheckedChanged += new System.EventHandler(this.RadioMG4AlphaSourceAuto_CheckedChanged);
			//
			// RadioMG4AlphaSourceOpaque
			//
			this.RadioMG4AlphaSourceOpaque.Location = new System.Drawing.Point(18, 19);
			this.RadioMG4AlphaSourceOpaque.Name = "RadioMG4AlphaSourceOpaque";
			this.RadioMG4AlphaSourceOpaque.Size = new System.Drawing.Size(120, 24);
			this.RadioMG4AlphaSourceOpaque.TabIndex = 16;
			this.RadioMG4AlphaSourceOpaque.Text = "Opaque";
			this.RadioMG4AlphaSourceOpaque.CheckedChanged += new System.EventHandler(this.RadioMG4AlphaSourceOpaque_CheckedChanged);
			//
			// ChkAlphaOptionDespeckling
			//
			this.ChkAlphaOptionDespeckling.Location = new System.Drawing.Point(288, 19);
			this.ChkAlphaOptionDespeckling.Name = "ChkAlphaOptionDespeckling";
			this.ChkAlphaOptionDespeckling.Size = new System.Drawing.Size(120, 20);
			this.ChkAlphaOptionDespeckling.TabIndex = 24;
			this.ChkAlphaOptionDespeckling.Text = "Despeckle Output";
			this.ChkAlphaOptionDespeckling.CheckStateChanged += new System.EventHandler(this.ChkAlphaOptionDespeckling_CheckStateChanged);
			//
			// BtnAlphaOptionDespecklingOptions
			//
			this.BtnAlphaOptionDespecklingOptions.Location = new System.Drawing.Point(308, 41);
			this.BtnAlphaOptionDespecklingOptions.Name = "BtnAlphaOptionDespecklingOptions";
			this.BtnAlphaOptionDespecklingOptions.Size = new System.Drawing.Size(140, 22);
			this.BtnAlphaOptionDespecklingOptions.TabIndex = 27;
			this.BtnAlphaOptionDespecklingOptions.Text = "Despeckling Options...";
			this.BtnAlphaOptionDespecklingOptions.Click += new System.EventHandler(this.BtnAlphaOptionDespecklingOptions_Click);
			//
			// BtnMG4ASTransPicker
			//
			this.BtnMG4ASTransPicker.Location = new System.Drawing.Point(37, 252);
			this.BtnMG4ASTransPicker.Name = "BtnMG4ASTransPicker";
			this.BtnMG4ASTransPicker.Size = new System.Drawing.Size(196, 23);
			this.BtnMG4ASTransPicker.TabIndex = 12;
			this.BtnMG4ASTransPicker.Text = "Color Picker...";
			this.BtnMG4ASTransPicker.Click += new System.EventHandler(this.BtnMG4ASTransPicker_Click);
			//
			// BtnApplyMG4ASTransToAll
			//
			this.BtnApplyMG4ASTransToAll.Location = new System.Drawing.Point(153, 223);
			this.BtnApplyMG4ASTransToAll.Name = "BtnApplyMG4ASTransToAll";
			this.BtnApplyMG4ASTransToAll.Size = new System.Drawing.Size(80, 23);
			this.BtnApplyMG4ASTransToAll.TabIndex = 11;
			this.BtnApplyMG4ASTransToAll.Text = "Apply to all";
			this.BtnApplyMG4ASTransToAll.Click += new System.EventHandler(this.BtnApplyMG4ASTransToAll_Click);
			//
			// LabelEditMG4ASTransparency
			//
			this.LabelEditMG4ASTransparency.Location = new System.Drawing.Point(51, 193);
			this.LabelEditMG4ASTransparency.Name = "LabelEditMG4ASTransparency";
			this.LabelEditMG4ASTransparency.Size = new System.Drawing.Size(60, 23);
			this.LabelEditMG4ASTransparency.TabIndex = 8;
			this.LabelEditMG4ASTransparency.Text = "Edit Value:";
			this.LabelEditMG4ASTransparency.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// ListViewMG4ASTransparency
			//
			this.ListViewMG4ASTransparency.AutoArrange = false;
			this.ListViewMG4ASTransparency.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
						this.columnHeader1,
						this.columnHeader2});
			this.ListViewMG4ASTransparency.FullRowSelect = true;
			this.ListViewMG4ASTransparency.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.ListViewMG4ASTransparency.HideSelection = false;
			this.ListViewMG4ASTransparency.Location = new System.Drawing.Point(37, 93);
			this.ListViewMG4ASTransparency.Name = "ListViewMG4ASTransparency";
			this.ListViewMG4ASTransparency.Size = new System.Drawing.Size(195, 94);
			this.ListViewMG4ASTransparency.TabIndex = 7;
			this.ListViewMG4ASTransparency.UseCompatibleStateImageBehavior = false;
			this.ListViewMG4ASTransparency.View = System.Windows.Forms.View.Details;
			this.ListViewMG4ASTransparency.DoubleClick += new System.EventHandler(this.ListViewMG4ASTransparency_DoubleClick);
			this.ListViewMG4ASTransparency.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ListViewMG4ASTransparency_KeyUp);
			this.ListViewMG4ASTransparency.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ListViewMG4ASTransparency_MouseUp);
			//
			// columnHeader1
			//
			this.columnHeader1.Text = "Band";
			this.columnHeader1.Width = 88;
			//
			// columnHeader2
			//
			this.columnHeader2.Text = "Value";
			this.columnHeader2.Width = 87;
			//
			// EditMG4ASTransparency
			//
			this.EditMG4ASTransparency.Location = new System.Drawing.Point(118, 195);
			this.EditMG4ASTransparency.MaxLength = 32;
			this.EditMG4ASTransparency.Name = "EditMG4ASTransparency";
			this.EditMG4ASTransparency.Size = new System.Drawing.Size(95, 20);
			this.EditMG4ASTransparency.TabIndex = 9;
			this.EditMG4ASTransparency.TextChanged += new System.EventHandler(this.EditMG4ASTransparency_TextChanged);
			this.EditMG4ASTransparency.Enter += new System.EventHandler(this.EditMG4ASTransparency_Enter);
			this.EditMG4ASTransparency.Leave += new System.EventHandler(this.EditMG4ASTransparency_Leave);
			//
			// BtnApplyMG4ASTransparency
			//
			this.BtnApplyMG4ASTransparency.Location = new System.Drawing.Point(37, 223);
			this.BtnApplyMG4ASTransparency.Name = "BtnApplyMG4ASTransparency";
			this.BtnApplyMG4ASTransparency.Size = new System.Drawing.Size(100, 23);
			this.BtnApplyMG4ASTransparency.TabIndex = 10;
			this.BtnApplyMG4ASTransparency.Text = "Apply to selected";
			this.BtnApplyMG4ASTransparency.Click += new System.EventHandler(this.BtnApplyMG4ASTransparency_Click);
			//
			// TabPageEncode
			//
			this.TabPageEncode.Controls.Add(this.LabelNumNonAlphaBands);
			this.TabPageEncode.Controls.Add(this.StaticNumNonAlphaBands);
			this.TabPageEncode.Controls.Add(this.GroupTargetSpace);
			this.TabPageEncode.Location = new System.Drawing.Point(4, 40);
			this.TabPageEncode.Name = "TabPageEncode";
			this.TabPageEncode.Size = new System.Drawing.Size(514, 372);
			this.TabPageEncode.TabIndex = 1;
			this.TabPageEncode.Text = "Bands";
			this.TabPageEncode.UseVisualStyleBackColor = true;
			this.TabPageEncode.Visible = false;
			//
			// LabelNumNonAlphaBands
			//
			this.LabelNumNonAlphaBands.Location = new System.Drawing.Point(191, 11);
			this.LabelNumNonAlphaBands.Name = "LabelNumNonAlphaBands";
			this.LabelNumNonAlphaBands.Size = new System.Drawing.Size(76, 13);
			this.LabelNumNonAlphaBands.TabIndex = 3;
			this.LabelNumNonAlphaBands.Text = "label1";
			//
			// StaticNumNonAlphaBands
			//
			this.StaticNumNonAlphaBands.AutoSize = true;
			this.StaticNumNonAlphaBands.Location = new System.Drawing.Point(18, 11);
			this.StaticNumNonAlphaBands.Name = "StaticNumNonAlphaBands";
			this.StaticNumNonAlphaBands.Size = new System.Drawing.Size(172, 13);
			this.StaticNumNonAlphaBands.TabIndex = 2;
			this.StaticNumNonAlphaBands.Text = "Number of Non-Alpha Input Bands:";
			//
			// GroupTargetSpace
			//
			this.GroupTargetSpace.Controls.Add(this.ChkUseColorTransform);
			this.GroupTargetSpace.Controls.Add(this.BtnMultispectralDlg);
			this.GroupTargetSpace.Controls.Add(this.ComboTargetBand4);
			this.GroupTargetSpace.Controls.Add(this.LabelTargetBand4);
			this.GroupTargetSpace.Controls.Add(this.ComboTargetBand3);
			this.GroupTargetSpace.Controls.Add(this.LabelTargetBand3);
			this.GroupTargetSpace.Controls.Add(this.ComboTargetBand2);
			this.GroupTargetSpace.Controls.Add(this.LabelTargetBand2);
			this.GroupTargetSpace.Controls.Add(this.ComboTargetBand1);
			this.GroupTargetSpace.Controls.Add(this.LabelTargetBand1);
			this.GroupTargetSpace.Controls.Add(this.ComboTargetSpace);
			this.GroupTargetSpace.Controls.Add(this.LabelTargetSpace);
			this.GroupTargetSpace.Location = new System.Drawing.Point(10, 30);
			this.GroupTargetSpace.Name = "GroupTargetSpace";
			this.GroupTargetSpace.Size = new System.Drawing.Size(284, 178);
			this.GroupTargetSpace.TabIndex = 0;
			this.GroupTargetSpace.TabStop = false;
			this.GroupTargetSpace.Text = "Output Color Space";
			//
			// ChkUseColorTransform
			//
			this.ChkUseColorTransform.AutoSize = true;
			this.ChkUseColorTransform.Location = new System.Drawing.Point(10, 90);
			this.ChkUseColorTransform.Name = "ChkUseColorTransform";
			this.ChkUseColorTransform.Size = new System.Drawing.Size(253, 17);
			this.ChkUseColorTransform.TabIndex = 11;
			this.ChkUseColorTransform.Text = "Apply RGB Color Transform to First Three Bands";
			this.ChkUseColorTransform.UseVisualStyleBackColor = true;
			this.ChkUseColorTransform.CheckedChanged += new System.EventHandler(this.ChkUseColorTransform_CheckStateChanged);
			//
			// BtnMultispectralDlg
			//
			this.BtnMultispectralDlg.Location = new System.Drawing.Point(68, 60);
			this.BtnMultispectralDlg.Name = "BtnMultispectralDlg";
			this.BtnMultispectralDlg.Size = new System.Drawing.Size(149, 20);
			this.BtnMultispectralDlg.TabIndex = 10;
			this.BtnMultispectralDlg.Text = "Select Bands...";
			this.BtnMultispectralDlg.UseVisualStyleBackColor = true;
			this.BtnMultispectralDlg.Click += new System.EventHandler(this.BtnMultispectralDlg_Click);
			//
			// ComboTargetBand4
			//
			this.ComboTargetBand4.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ComboTargetBand4.Location = new System.Drawing.Point(110, 144);
			this.ComboTargetBand4.Name = "ComboTargetBand4";
			this.ComboTargetBand4.Size = new System.Drawing.Size(100, 21);
			this.ComboTargetBand4.TabIndex = 9;
			this.ComboTargetBand4.SelectionChangeCommitted += new System.EventHandler(this.ComboTargetBand4_SelectionChangeCommitted);
			//
			// LabelTargetBand4
			//
			this.LabelTargetBand4.Location = new System.Drawing.Point(10, 144);
			this.LabelTargetBand4.Name = "LabelTargetBand4";
			this.LabelTargetBand4.Size = new System.Drawing.Size(90, 20);
			this.LabelTargetBand4.TabIndex = 8;
			this.LabelTargetBand4.Text = "Black Band:";
			this.LabelTargetBand4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// ComboTargetBand3
			//
			this.ComboTargetBand3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ComboTargetBand3.Location = new System.Drawing.Point(110, 116);
			this.ComboTargetBand3.Name = "ComboTargetBand3";
			this.ComboTargetBand3.Size = new System.Drawing.Size(100, 21);
			this.ComboTargetBand3.TabIndex = 7;
			this.ComboTargetBand3.SelectionChangeCommitted += new System.EventHandler(this.ComboTargetBand3_SelectionChangeCommitted);
			//
			// LabelTargetBand3
			//
			this.LabelTargetBand3.Location = new System.Drawing.Point(10, 116);
			this.LabelTargetBand3.Name = "LabelTargetBand3";
			this.LabelTargetBand3.Size = new System.Drawing.Size(90, 20);
			this.LabelTargetBand3.TabIndex = 6;
			this.LabelTargetBand3.Text = "Yellow Band:";
			this.LabelTargetBand3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// ComboTargetBand2
			//
			this.ComboTargetBand2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ComboTargetBand2.Location = new System.Drawing.Point(110, 88);
			this.ComboTargetBand2.Name = "ComboTargetBand2";
			this.ComboTargetBand2.Size = new System.Drawing.Size(100, 21);
			this.ComboTargetBand2.TabIndex = 5;
			this.ComboTargetBand2.SelectionChangeCommitted += new System.EventHandler(this.ComboTargetBand2_SelectionChangeCommitted);
			//
			// LabelTargetBand2
			//
			this.LabelTargetBand2.Location = new System.Drawing.Point(10, 88);
			this.LabelTargetBand2.Name = "LabelTargetBand2";
			this.LabelTargetBand2.Size = new System.Drawing.Size(90, 20);
			this.LabelTargetBand2.TabIndex = 4;
			this.LabelTargetBand2.Text = "Magenta Band:";
			this.LabelTargetBand2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// ComboTargetBand1
			//
			this.ComboTargetBand1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ComboTargetBand1.Location = new System.Drawing.Point(110, 60);
			this.ComboTargetBand1.Name = "ComboTargetBand1";
			this.ComboTargetBand1.Size = new System.Drawing.Size(100, 21);
			this.ComboTargetBand1.TabIndex = 3;
			this.ComboTargetBand1.SelectionChangeCommitted += new System.EventHandler(this.ComboTargetBand1_SelectionChangeCommitted);
			//
			// LabelTargetBand1
			//
			this.LabelTargetBand1.Location = new System.Drawing.Point(10, 60);
			this.LabelTargetBand1.Name = "LabelTargetBand1";
			this.LabelTargetBand1.Size = new System.Drawing.Size(90, 20);
			this.LabelTargetBand1.TabIndex = 2;
			this.LabelTargetBand1.Text = "Cyan Band:";
			this.LabelTargetBand1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// ComboTargetSpace
			//
			this.ComboTargetSpace.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ComboTargetSpace.Location = new System.Drawing.Point(110, 22);
			this.ComboTargetSpace.Name = "ComboTargetSpace";
			this.ComboTargetSpace.Size = new System.Drawing.Size(100, 21);
			this.ComboTargetSpace.TabIndex = 1;
			this.ComboTargetSpace.SelectionChangeCommitted += new System.EventHandler(this.ComboTargetSpace_SelectionChangeCommitted);
			//
			// LabelTargetSpace
			//
			this.LabelTargetSpace.Location = new System.Drawing.Point(10, 22);
			this.LabelTargetSpace.Name = "LabelTargetSpace";
			this.LabelTargetSpace.Size = new System.Drawing.Size(90, 20);
			this.LabelTargetSpace.TabIndex = 0;
			this.LabelTargetSpace.Text = "Color Space:";
			this.LabelTargetSpace.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// TabPageZoom
			//
			this.TabPageZoom.Controls.Add(this.GroupZoomLevels);
			this.TabPageZoom.Controls.Add(this.GroupResample);
			this.TabPageZoom.Location = new System.Drawing.Point(4, 40);
			this.TabPageZoom.Name = "TabPageZoom";
			this.TabPageZoom.Size = new System.Drawing.Size(514, 372);
			this.TabPageZoom.TabIndex = 17;
			this.TabPageZoom.Text = "Zoom";
			this.TabPageZoom.UseVisualStyleBackColor = true;
			//
			// GroupZoomLevels
			//
			this.GroupZoomLevels.Controls.Add(this.LabelActualThumbSize);
			this.GroupZoomLevels.Controls.Add(this.RadioThumbnail);
			this.GroupZoomLevels.Controls.Add(this.RadioZoomLevels);
			this.GroupZoomLevels.Controls.Add(this.LabelZoomLevelPixels);
			this.GroupZoomLevels.Controls.Add(this.EditThumbnail);
			this.GroupZoomLevels.Controls.Add(this.EditZoomLevels);
			this.GroupZoomLevels.Controls.Add(this.RadioMaxZoomLevels);
			this.GroupZoomLevels.Controls.Add(this.SliderZoomLevels);
			this.GroupZoomLevels.Location = new System.Drawing.Point(10, 5);
			this.GroupZoomLevels.Name = "GroupZoomLevels";
			this.GroupZoomLevels.Size = new System.Drawing.Size(494, 114);
			this.GroupZoomLevels.TabIndex = 2;
			this.GroupZoomLevels.TabStop = false;
			this.GroupZoomLevels.Text = "Zoom Levels";
			//
			// LabelActualThumbSize
			//
			this.LabelActualThumbSize.Location = new System.Drawing.Point(282, 48);
			this.LabelActualThumbSize.Name = "LabelActualThumbSize";
			this.LabelActualThumbSize.Size = new System.Drawing.Size(170, 20);
			this.LabelActualThumbSize.TabIndex = 0;
			this.LabelActualThumbSize.Text = "Actual Size: X x Y pixels";
			this.LabelActualThumbSize.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// RadioThumbnail
			//
			this.RadioThumbnail.Location = new System.Drawing.Point(11, 46);
			this.RadioThumbnail.Name = "RadioThumbnail";
			this.RadioThumbnail.Size = new System.Drawing.Size(155, 24);
			this.RadioThumbnail.TabIndex = 1;
			this.RadioThumbnail.Text = "Target Thumbnail Size";
			this.RadioThumbnail.CheckedChanged += new System.EventHandler(this.RadioThumbnail_CheckedChanged);
			//
			// RadioZoomLevels
			//
			this.RadioZoomLevels.Location = new System.Drawing.Point(11, 17);
			this.RadioZoomLevels.Name = "RadioZoomLevels";
			this.RadioZoomLevels.Size = new System.Drawing.Size(155, 24);
			this.RadioZoomLevels.TabIndex = 0;
			this.RadioZoomLevels.Text = "Number Of Zoom Levels";
			this.RadioZoomLevels.UseVisualStyleBackColor = true;
			this.RadioZoomLevels.CheckedChanged += new System.EventHandler(this.RadioZoomLevels_CheckedChanged);
			//
			// LabelZoomLevelPixels
			//
			this.LabelZoomLevelPixels.Location = new System.Drawing.Point(230, 48);
			this.LabelZoomLevelPixels.Name = "LabelZoomLevelPixels";
			this.LabelZoomLevelPixels.Size = new System.Drawing.Size(43, 20);
			this.LabelZoomLevelPixels.TabIndex = 6;
			this.LabelZoomLevelPixels.Text = "pixels";
			this.LabelZoomLevelPixels.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// EditThumbnail
			//
			this.EditThumbnail.Location = new System.Drawing.Point(176, 48);
			this.EditThumbnail.MaxLength = 10;
			this.EditThumbnail.Name = "EditThumbnail";
			this.EditThumbnail.Size = new System.Drawing.Size(50, 20);
			this.EditThumbnail.TabIndex = 5;
			this.EditThumbnail.KeyDown += new System.Windows.Forms.KeyEventHandler(this.EditThumbnail_KeyDown);
			this.EditThumbnail.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxDigitKeyPress);
			this.EditThumbnail.Leave += new System.EventHandler(this.EditThumbnail_Leave);
			//
			// EditZoomLevels
			//
			this.EditZoomLevels.Location = new System.Drawing.Point(348, 18);
			this.EditZoomLevels.MaxLength = 5;
			this.EditZoomLevels.Name = "EditZoomLevels";
			this.EditZoomLevels.Size = new System.Drawing.Size(50, 20);
			this.EditZoomLevels.TabIndex = 4;
			this.EditZoomLevels.KeyDown += new System.Windows.Forms.KeyEventHandler(this.EditZoomLevels_KeyDown);
			this.EditZoomLevels.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxDigitKeyPress);
			this.EditZoomLevels.Leave += new System.EventHandler(this.EditZoomLevels_Leave);
			//
			// RadioMaxZoomLevels
			//
			this.RadioMaxZoomLevels.Location = new System.Drawing.Point(11, 76);
			this.RadioMaxZoomLevels.Name = "RadioMaxZoomLevels";
			this.RadioMaxZoomLevels.Size = new System.Drawing.Size(238, 24);
			this.RadioMaxZoomLevels.TabIndex = 2;
			this.RadioMaxZoomLevels.Text = "Use Maximum Zoom Levels For Image";
			this.RadioMaxZoomLevels.CheckedChanged += new System.EventHandler(this.RadioMaxZoomLevels_CheckedChanged);
			//
			// SliderZoomLevels
			//
			this.SliderZoomLevels.LargeChange = 1;
			this.SliderZoomLevels.Location = new System.Drawing.Point(166, 10);
			this.SliderZoomLevels.Name = "SliderZoomLevels";
			this.SliderZoomLevels.Size = new System.Drawing.Size(175, 45);
			this.SliderZoomLevels.TabIndex = 3;
			this.SliderZoomLevels.ValueChanged += new System.EventHandler(this.SliderZoomLevels_ValueChanged);
			//
			// GroupResample
			//
			this.GroupResample.Controls.Add(this.ChkResample);
			this.GroupResample.Controls.Add(this.ComboRemoveLevels);
			this.GroupResample.Controls.Add(this.LabelRemoveLevels);
			this.GroupResample.Location = new System.Drawing.Point(10, 125);
			this.GroupResample.Name = "GroupResample";
			this.GroupResample.Size = new System.Drawing.Size(494, 77);
			this.GroupResample.TabIndex = 1;
			this.GroupResample.TabStop = false;
			this.GroupResample.Text = "Resample";
			//
			// ChkResample
			//
			this.ChkResample.Location = new System.Drawing.Point(12, 18);
			this.ChkResample.Name = "ChkResample";
			this.ChkResample.Size = new System.Drawing.Size(120, 24);
			this.ChkResample.TabIndex = 0;
			this.ChkResample.Text = "Resample image";
			this.ChkResample.CheckStateChanged += new System.EventHandler(this.ChkResample_CheckStateChanged);
			//
			// ComboRemoveLevels
			//
			this.ComboRemoveLevels.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ComboRemoveLevels.Location = new System.Drawing.Point(198, 42);
			this.ComboRemoveLevels.MaxDropDownItems = 10;
			this.ComboRemoveLevels.Name = "ComboRemoveLevels";
			this.ComboRemoveLevels.Size = new System.Drawing.Size(72, 21);
			this.ComboRemoveLevels.TabIndex = 2;
			this.ComboRemoveLevels.SelectionChangeCommitted += new System.EventHandler(this.ComboRemoveLevels_SelectionChangeCommitted);
			//
			// LabelRemoveLevels
			//
			this.LabelRemoveLevels.Location = new System.Drawing.Point(10, 42);
			this.LabelRemoveLevels.Name = "LabelRemoveLevels";
			this.LabelRemoveLevels.Size = new System.Drawing.Size(194, 20);
			this.LabelRemoveLevels.TabIndex = 1;
			this.LabelRemoveLevels.Text = "Reduce level of detail by a factor of:";
			this.LabelRemoveLevels.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// TabPageSecurity
			//
			this.TabPageSecurity.Controls.Add(this.GroupPassword);
			this.TabPageSecurity.Location = new System.Drawing.Point(4, 40);
			this.TabPageSecurity.Name = "TabPageSecurity";
			this.TabPageSecurity.Size = new System.Drawing.Size(514, 372);
			this.TabPageSecurity.TabIndex = 5;
			this.TabPageSecurity.Text = "Security";
			this.TabPageSecurity.UseVisualStyleBackColor = true;
			this.TabPageSecurity.Visible = false;
			//
			// GroupPassword
			//
			this.GroupPassword.Controls.Add(this.LabelConfirmPassword);
			this.GroupPassword.Controls.Add(this.EditConfirmPassword);
			this.GroupPassword.Controls.Add(this.ChkHideTyping);
			this.GroupPassword.Controls.Add(this.LabelPassword);
			this.GroupPassword.Controls.Add(this.EditPassword);
			this.GroupPassword.Controls.Add(this.ChkPassword);
			this.GroupPassword.Location = new System.Drawing.Point(10, 10);
			this.GroupPassword.Name = "GroupPassword";
			this.GroupPassword.Size = new System.Drawing.Size(494, 117);
			this.GroupPassword.TabIndex = 0;
			this.GroupPassword.TabStop = false;
			this.GroupPassword.Text = "Password Protection";
			//
			// LabelConfirmPassword
			//
			this.LabelConfirmPassword.Location = new System.Drawing.Point(10, 84);
			this.LabelConfirmPassword.Name = "LabelConfirmPassword";
			this.LabelConfirmPassword.Size = new System.Drawing.Size(106, 20);
			this.LabelConfirmPassword.TabIndex = 4;
			this.LabelConfirmPassword.Text = "Confirm Password:";
			this.LabelConfirmPassword.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// EditConfirmPassword
			//
			this.EditConfirmPassword.Location = new System.Drawing.Point(120, 84);
			this.EditConfirmPassword.MaxLength = 100;
			this.EditConfirmPassword.Name = "EditConfirmPassword";
			this.EditConfirmPassword.PasswordChar = '*';
			this.EditConfirmPassword.Size = new System.Drawing.Size(100, 20);
			this.EditConfirmPassword.TabIndex = 5;
			//
			// ChkHideTyping
			//
			this.ChkHideTyping.Location = new System.Drawing.Point(254, 20);
			this.ChkHideTyping.Name = "ChkHideTyping";
			this.ChkHideTyping.Size = new System.Drawing.Size(91, 24);
			this.ChkHideTyping.TabIndex = 1;
			this.ChkHideTyping.Text = "Hide typing";
			this.ChkHideTyping.CheckedChanged += new System.EventHandler(this.ChkHideTyping_CheckedChanged);
			//
			// LabelPassword
			//
			this.LabelPassword.Location = new System.Drawing.Point(10, 56);
			this.LabelPassword.Name = "LabelPassword";
			this.LabelPassword.Size = new System.Drawing.Size(106, 20);
			this.LabelPassword.TabIndex = 2;
			this.LabelPassword.Text = "Password:";
			this.LabelPassword.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// EditPassword
			//
			this.EditPassword.Location = new System.Drawing.Point(120, 56);
			this.EditPassword.MaxLength = 100;
			this.EditPassword.Name = "EditPassword";
			this.EditPassword.PasswordChar = '*';
			this.EditPassword.Size = new System.Drawing.Size(100, 20);
			this.EditPassword.TabIndex = 3;
			this.EditPassword.TextChanged += new System.EventHandler(this.EditPassword_TextChanged);
			//
			// ChkPassword
			//
			this.ChkPassword.Location = new System.Drawing.Point(10, 20);
			this.ChkPassword.Name = "ChkPassword";
			this.ChkPassword.Size = new System.Drawing.Size(244, 24);
			this.ChkPassword.TabIndex = 0;
			this.ChkPassword.Text = "Protect encoded image with password";
			this.ChkPassword.CheckStateChanged += new System.EventHandler(this.ChkPassword_CheckStateChanged);
			//
			// TabPageMG2Advanced
			//
			this.TabPageMG2Advanced.Controls.Add(this.GroupAdvancedMG2);
			this.TabPageMG2Advanced.Controls.Add(this.LabelMG2Help);
			this.TabPageMG2Advanced.Location = new System.Drawing.Point(4, 40);
			this.TabPageMG2Advanced.Name = "TabPageMG2Advanced";
			this.TabPageMG2Advanced.Size = new System.Drawing.Size(514, 372);
			this.TabPageMG2Advanced.TabIndex = 13;
			this.TabPageMG2Advanced.Text = "MG2 Advanced";
			this.TabPageMG2Advanced.UseVisualStyleBackColor = true;
			//
			// GroupAdvancedMG2
			//
			this.GroupAdvancedMG2.Controls.Add(this.StaticMG2EstimatedMemory);
			this.GroupAdvancedMG2.Controls.Add(this.LabelMG2EstimatedMemory);
			this.GroupAdvancedMG2.Controls.Add(this.ChkMG2BlockSize);
			this.GroupAdvancedMG2.Controls.Add(this.ChkStatistics);
			this.GroupAdvancedMG2.Controls.Add(this.EditMG2BlockSize);
			this.GroupAdvancedMG2.Controls.Add(this.EditMG2Weight);
			this.GroupAdvancedMG2.Controls.Add(this.LabelMG2Gamma);
			this.GroupAdvancedMG2.Controls.Add(this.LabelMG2Weight);
			this.GroupAdvancedMG2.Controls.Add(this.EditMG2Gamma);
			this.GroupAdvancedMG2.Controls.Add(this.ChkDither);
			this.GroupAdvancedMG2.Location = new System.Drawing.Point(10, 6);
			this.GroupAdvancedMG2.Name = "GroupAdvancedMG2";
			this.GroupAdvancedMG2.Size = new System.Drawing.Size(494, 154);
			this.GroupAdvancedMG2.TabIndex = 3;
			this.GroupAdvancedMG2.TabStop = false;
			this.GroupAdvancedMG2.Text = "MrSID Generation 2";
			//
			// StaticMG2EstimatedMemory
			//
			this.StaticMG2EstimatedMemory.Location = new System.Drawing.Point(152, 126);
			this.StaticMG2EstimatedMemory.Name = "StaticMG2EstimatedMemory";
			this.StaticMG2EstimatedMemory.Size = new System.Drawing.Size(100, 23);
			this.StaticMG2EstimatedMemory.TabIndex = 11;
			this.StaticMG2EstimatedMemory.Text = "memory";
			this.StaticMG2EstimatedMemory.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// LabelMG2EstimatedMemory
			//
			this.LabelMG2EstimatedMemory.Location = new System.Drawing.Point(8, 126);
			this.LabelMG2EstimatedMemory.Name = "LabelMG2EstimatedMemory";
			this.LabelMG2EstimatedMemory.Size = new System.Drawing.Size(145, 23);
			this.LabelMG2EstimatedMemory.TabIndex = 10;
			this.LabelMG2EstimatedMemory.Text = "Estimated Memory Usage:";
			this.LabelMG2EstimatedMemory.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// ChkMG2BlockSize
			//
			this.ChkMG2BlockSize.Location = new System.Drawing.Point(10, 70);
			this.ChkMG2BlockSize.Name = "ChkMG2BlockSize";
			this.ChkMG2BlockSize.Size = new System.Drawing.Size(104, 20);
			this.ChkMG2BlockSize.TabIndex = 4;
			this.ChkMG2BlockSize.Text = "Block Size:";
			this.ChkMG2BlockSize.CheckStateChanged += new System.EventHandler(this.ChkMG2BlockSize_CheckStateChanged);
			this.ChkMG2BlockSize.Enter += new System.EventHandler(this.ChkMG2BlockSize_Enter);
			this.ChkMG2BlockSize.Leave += new System.EventHandler(this.ChkMG2BlockSize_Leave);
			//
			// ChkStatistics
			//
			this.ChkStatistics.Location = new System.Drawing.Point(234, 44);
			this.ChkStatistics.Name = "ChkStatistics";
			this.ChkStatistics.Size = new System.Drawing.Size(143, 24);
			this.ChkStatistics.TabIndex = 9;
			this.ChkStatistics.Text = "Image Statistics";
			this.ChkStatistics.CheckStateChanged += new System.EventHandler(this.ChkStatistics_CheckStateChanged);
			this.ChkStatistics.Enter += new System.EventHandler(this.ChkStatistics_Enter);
			this.ChkStatistics.Leave += new System.EventHandler(this.ChkStatistics_Leave);
			//
			// EditMG2BlockSize
			//
			this.EditMG2BlockSize.Location = new System.Drawing.Point(130, 70);
			this.EditMG2BlockSize.MaxLength = 32;
			this.EditMG2BlockSize.Name = "EditMG2BlockSize";
			this.EditMG2BlockSize.Size = new System.Drawing.Size(50, 20);
			this.EditMG2BlockSize.TabIndex = 1;
			this.EditMG2BlockSize.TextChanged += new System.EventHandler(this.EditMG2BlockSize_TextChanged);
			this.EditMG2BlockSize.Enter += new System.EventHandler(this.EditMG2BlockSize_Enter);
			this.EditMG2BlockSize.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxDigitKeyPress);
			this.EditMG2BlockSize.Leave += new System.EventHandler(this.EditMG2BlockSize_Leave);
			//
			// EditMG2Weight
			//
			this.EditMG2Weight.Location = new System.Drawing.Point(130, 18);
			this.EditMG2Weight.MaxLength = 32;
			this.EditMG2Weight.Name = "EditMG2Weight";
			this.EditMG2Weight.Size = new System.Drawing.Size(50, 20);
			this.EditMG2Weight.TabIndex = 1;
			this.EditMG2Weight.TextChanged += new System.EventHandler(this.EditMG2Weight_TextChanged);
			this.EditMG2Weight.Enter += new System.EventHandler(this.EditMG2Weight_Enter);
			this.EditMG2Weight.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxNumberKeyPress);
			this.EditMG2Weight.Leave += new System.EventHandler(this.EditMG2Weight_Leave);
			//
			// LabelMG2Gamma
			//
			this.LabelMG2Gamma.Location = new System.Drawing.Point(10, 44);
			this.LabelMG2Gamma.Name = "LabelMG2Gamma";
			this.LabelMG2Gamma.Size = new System.Drawing.Size(70, 20);
			this.LabelMG2Gamma.TabIndex = 2;
			this.LabelMG2Gamma.Text = "G-Weight:";
			this.LabelMG2Gamma.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// LabelMG2Weight
			//
			this.LabelMG2Weight.Location = new System.Drawing.Point(10, 18);
			this.LabelMG2Weight.Name = "LabelMG2Weight";
			this.LabelMG2Weight.Size = new System.Drawing.Size(70, 20);
			this.LabelMG2Weight.TabIndex = 0;
			this.LabelMG2Weight.Text = "Weight:";
			this.LabelMG2Weight.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// EditMG2Gamma
			//
			this.EditMG2Gamma.Location = new System.Drawing.Point(130, 44);
			this.EditMG2Gamma.MaxLength = 32;
			this.EditMG2Gamma.Name = "EditMG2Gamma";
			this.EditMG2Gamma.Size = new System.Drawing.Size(50, 20);
			this.EditMG2Gamma.TabIndex = 3;
			this.EditMG2Gamma.TextChanged += new System.EventHandler(this.EditMG2Gamma_TextChanged);
			this.EditMG2Gamma.Enter += new System.EventHandler(this.EditMG2Gamma_Enter);
			this.EditMG2Gamma.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxNumberKeyPress);
			this.EditMG2Gamma.Leave += new System.EventHandler(this.EditMG2Gamma_Leave);
			//
			// ChkDither
			//
			this.ChkDither.Location = new System.Drawing.Point(234, 18);
			this.ChkDither.Name = "ChkDither";
			this.ChkDither.Size = new System.Drawing.Size(143, 24);
			this.ChkDither.TabIndex = 8;
			this.ChkDither.Text = "Image Enhancement";
			this.ChkDither.CheckStateChanged += new System.EventHandler(this.ChkDither_CheckStateChanged);
			this.ChkDither.Enter += new System.EventHandler(this.ChkDither_Enter);
			this.ChkDither.Leave += new System.EventHandler(this.ChkDither_Leave);
			//
			// LabelMG2Help
			//
			this.LabelMG2Help.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.LabelMG2Help.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.LabelMG2Help.Location = new System.Drawing.Point(10, 278);
			this.LabelMG2Help.Name = "LabelMG2Help";
			this.LabelMG2Help.Size = new System.Drawing.Size(494, 83);
			this.LabelMG2Help.TabIndex = 16;
			this.LabelMG2Help.Text = "Help text for options";
			//
			// TabPageMG3MG4Advanced
			//
			this.TabPageMG3MG4Advanced.Controls.Add(this.GroupDynamicRange);
			this.TabPageMG3MG4Advanced.Controls.Add(this.GroupAdvancedMG3MG4);
			this.TabPageMG3MG4Advanced.Controls.Add(this.LabelMG3Help);
			this.TabPageMG3MG4Advanced.Location = new System.Drawing.Point(4, 40);
			this.TabPageMG3MG4Advanced.Name = "TabPageMG3MG4Advanced";
			this.TabPageMG3MG4Advanced.Size = new System.Drawing.Size(514, 372);
			this.TabPageMG3MG4Advanced.TabIndex = 14;
			this.TabPageMG3MG4Advanced.Text = "MG3 MG4 Advanced";
			this.TabPageMG3MG4Advanced.UseVisualStyleBackColor = true;
			//
			// GroupDynamicRange
			//
			this.GroupDynamicRange.Controls.Add(this.ComboDynamicRange);
			this.GroupDynamicRange.Location = new System.Drawing.Point(10, 194);
			this.GroupDynamicRange.Name = "GroupDynamicRange";
			this.GroupDynamicRange.Size = new System.Drawing.Size(218, 51);
			this.GroupDynamicRange.TabIndex = 18;
			this.GroupDynamicRange.TabStop = false;
			this.GroupDynamicRange.Text = "Dynamic Range Metadata Generation";
			//
			// ComboDynamicRange
			//
			this.ComboDynamicRange.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ComboDynamicRange.FormattingEnabled = true;
			this.ComboDynamicRange.Location = new System.Drawing.Point(19, 21);
			this.ComboDynamicRange.Name = "ComboDynamicRange";
			this.ComboDynamicRange.Size = new System.Drawing.Size(181, 21);
			this.ComboDynamicRange.TabIndex = 0;
			this.ComboDynamicRange.SelectionChangeCommitted += new System.EventHandler(this.ComboDynamicRange_SelectionChangeCommitted);
			this.ComboDynamicRange.Enter += new System.EventHandler(this.ComboDynamicRange_Enter);
			this.ComboDynamicRange.Leave += new System.EventHandler(this.ComboDynamicRange_Leave);
			//
			// GroupAdvancedMG3MG4
			//
			this.GroupAdvancedMG3MG4.Controls.Add(this.StaticMG3EstimatedMemory);
			this.GroupAdvancedMG3MG4.Controls.Add(this.LabelMG3EstimatedMemory);
			this.GroupAdvancedMG3MG4.Controls.Add(this.EditWeight);
			this.GroupAdvancedMG3MG4.Controls.Add(this.LabelStripHeight);
			this.GroupAdvancedMG3MG4.Controls.Add(this.LabelBlockSize);
			this.GroupAdvancedMG3MG4.Controls.Add(this.LabelSharpness);
			this.GroupAdvancedMG3MG4.Controls.Add(this.LabelFreqBalance);
			this.GroupAdvancedMG3MG4.Controls.Add(this.LabelKWeight);
			this.GroupAdvancedMG3MG4.Controls.Add(this.LabelWeight);
			this.GroupAdvancedMG3MG4.Controls.Add(this.EditSharpness);
			this.GroupAdvancedMG3MG4.Controls.Add(this.EditBlockSize);
			this.GroupAdvancedMG3MG4.Controls.Add(this.EditFreqBalance);
			this.GroupAdvancedMG3MG4.Controls.Add(this.EditStripHeight);
			this.GroupAdvancedMG3MG4.Controls.Add(this.EditKWeight);
			this.GroupAdvancedMG3MG4.Controls.Add(this.ChkOptimizable);
			this.GroupAdvancedMG3MG4.Controls.Add(this.Radio2Pass);
			this.GroupAdvancedMG3MG4.Controls.Add(this.Radio1Pass);
			this.GroupAdvancedMG3MG4.Location = new System.Drawing.Point(10, 6);
			this.GroupAdvancedMG3MG4.Name = "GroupAdvancedMG3MG4";
			this.GroupAdvancedMG3MG4.Size = new System.Drawing.Size(494, 182);
			this.GroupAdvancedMG3MG4.TabIndex = 2;
			this.GroupAdvancedMG3MG4.TabStop = false;
			this.GroupAdvancedMG3MG4.Text = "MrSID";
			//
			// StaticMG3EstimatedMemory
			//
			this.StaticMG3EstimatedMemory.Location = new System.Drawing.Point(152, 154);
			this.StaticMG3EstimatedMemory.Name = "StaticMG3EstimatedMemory";
			this.StaticMG3EstimatedMemory.Size = new System.Drawing.Size(100, 23);
			this.StaticMG3EstimatedMemory.TabIndex = 17;
			this.StaticMG3EstimatedMemory.Text = "memory";
			this.StaticMG3EstimatedMemory.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// LabelMG3EstimatedMemory
			//
			this.LabelMG3EstimatedMemory.Location = new System.Drawing.Point(8, 154);
			this.LabelMG3EstimatedMemory.Name = "LabelMG3EstimatedMemory";
			this.LabelMG3EstimatedMemory.Size = new System.Drawing.Size(145, 23);
			this.LabelMG3EstimatedMemory.TabIndex = 16;
			this.LabelMG3EstimatedMemory.Text = "Estimated Memory Usage:";
			this.LabelMG3EstimatedMemory.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// EditWeight
			//
			this.EditWeight.Location = new System.Drawing.Point(130, 18);
			this.EditWeight.MaxLength = 32;
			this.EditWeight.Name = "EditWeight";
			this.EditWeight.Size = new System.Drawing.Size(50, 20);
			this.EditWeight.TabIndex = 1;
			this.EditWeight.TextChanged += new System.EventHandler(this.EditWeight_TextChanged);
			this.EditWeight.Enter += new System.EventHandler(this.EditWeight_Enter);
			this.EditWeight.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxNumberKeyPress);
			this.EditWeight.Leave += new System.EventHandler(this.EditWeight_Leave);
			//
			// LabelStripHeight
			//
			this.LabelStripHeight.Location = new System.Drawing.Point(232, 70);
			this.LabelStripHeight.Name = "LabelStripHeight";
			this.LabelStripHeight.Size = new System.Drawing.Size(70, 20);
			this.LabelStripHeight.TabIndex = 10;
			this.LabelStripHeight.Text = "Strip Height:";
			this.LabelStripHeight.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// LabelBlockSize
			//
			this.LabelBlockSize.Location = new System.Drawing.Point(232, 44);
			this.LabelBlockSize.Name = "LabelBlockSize";
			this.LabelBlockSize.Size = new System.Drawing.Size(70, 20);
			this.LabelBlockSize.TabIndex = 8;
			this.LabelBlockSize.Text = "Block Size:";
			this.LabelBlockSize.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// LabelSharpness
			//
			this.LabelSharpness.Location = new System.Drawing.Point(232, 18);
			this.LabelSharpness.Name = "LabelSharpness";
			this.LabelSharpness.Size = new System.Drawing.Size(70, 20);
			this.LabelSharpness.TabIndex = 6;
			this.LabelSharpness.Text = "Sharpness:";
			this.LabelSharpness.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// LabelFreqBalance
			//
			this.LabelFreqBalance.Location = new System.Drawing.Point(10, 70);
			this.LabelFreqBalance.Name = "LabelFreqBalance";
			this.LabelFreqBalance.Size = new System.Drawing.Size(109, 20);
			this.LabelFreqBalance.TabIndex = 4;
			this.LabelFreqBalance.Text = "Frequency Balance:";
			this.LabelFreqBalance.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// LabelKWeight
			//
			this.LabelKWeight.Location = new System.Drawing.Point(10, 44);
			this.LabelKWeight.Name = "LabelKWeight";
			this.LabelKWeight.Size = new System.Drawing.Size(70, 20);
			this.LabelKWeight.TabIndex = 2;
			this.LabelKWeight.Text = "K-Weight:";
			this.LabelKWeight.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// LabelWeight
			//
			this.LabelWeight.Location = new System.Drawing.Point(10, 18);
			this.LabelWeight.Name = "LabelWeight";
			this.LabelWeight.Size = new System.Drawing.Size(70, 20);
			this.LabelWeight.TabIndex = 0;
			this.LabelWeight.Text = "Weight:";
			this.LabelWeight.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// EditSharpness
			//
			this.EditSharpness.Location = new System.Drawing.Point(352, 18);
			this.EditSharpness.MaxLength = 32;
			this.EditSharpness.Name = "EditSharpness";
			this.EditSharpness.Size = new System.Drawing.Size(50, 20);
			this.EditSharpness.TabIndex = 7;
			this.EditSharpness.TextChanged += new System.EventHandler(this.EditSharpness_TextChanged);
			this.EditSharpness.Enter += new System.EventHandler(this.EditSharpness_Enter);
			this.EditSharpness.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxNumberKeyPress);
			this.EditSharpness.Leave += new System.EventHandler(this.EditSharpness_Leave);
			//
			// EditBlockSize
			//
			this.EditBlockSize.Location = new System.Drawing.Point(352, 44);
			this.EditBlockSize.MaxLength = 32;
			this.EditBlockSize.Name = "EditBlockSize";
			this.EditBlockSize.Size = new System.Drawing.Size(50, 20);
			this.EditBlockSize.TabIndex = 9;
			this.EditBlockSize.TextChanged += new System.EventHandler(this.EditBlockSize_TextChanged);
			this.EditBlockSize.Enter += new System.EventHandler(this.EditBlockSize_Enter);
			this.EditBlockSize.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxDigitKeyPress);
			this.EditBlockSize.Leave += new System.EventHandler(this.EditBlockSize_Leave);
			//
			// EditFreqBalance
			//
			this.EditFreqBalance.Location = new System.Drawing.Point(130, 70);
			this.EditFreqBalance.MaxLength = 32;
			this.EditFreqBalance.Name = "EditFreqBalance";
			this.EditFreqBalance.Size = new System.Drawing.Size(50, 20);
			this.EditFreqBalance.TabIndex = 5;
			this.EditFreqBalance.TextChanged += new System.EventHandler(this.EditFreqBalance_TextChanged);
			this.EditFreqBalance.Enter += new System.EventHandler(this.EditFreqBalance_Enter);
			this.EditFreqBalance.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxNumberKeyPress);
			this.EditFreqBalance.Leave += new System.EventHandler(this.EditFreqBalance_Leave);
			//
			// EditStripHeight
			//
			this.EditStripHeight.Location = new System.Drawing.Point(352, 70);
			this.EditStripHeight.MaxLength = 32;
			this.EditStripHeight.Name = "EditStripHeight";
			this.EditStripHeight.Size = new System.Drawing.Size(50, 20);
			this.EditStripHeight.TabIndex = 11;
			this.EditStripHeight.TextChanged += new System.EventHandler(this.EditStripHeight_TextChanged);
			this.EditStripHeight.Enter += new System.EventHandler(this.EditStripHeight_Enter);
			this.EditStripHeight.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxDigitKeyPress);
			this.EditStripHeight.Leave += new System.EventHandler(this.EditStripHeight_Leave);
			//
			// EditKWeight
			//
			this.EditKWeight.Location = new System.Drawing.Point(130, 44);
			this.EditKWeight.MaxLength = 32;
			this.EditKWeight.Name = "EditKWeight";
			this.EditKWeight.Size = new System.Drawing.Size(50, 20);
			this.EditKWeight.TabIndex = 3;
			this.EditKWeight.TextChanged += new System.EventHandler(this.EditKWeight_TextChanged);
			this.EditKWeight.Enter += new System.EventHandler(this.EditKWeight_Enter);
			this.EditKWeight.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxNumberKeyPress);
			this.EditKWeight.Leave += new System.EventHandler(this.EditKWeight_Leave);
			//
			// ChkOptimizable
			//
			this.ChkOptimizable.Location = new System.Drawing.Point(190, 100);
			this.ChkOptimizable.Name = "ChkOptimizable";
			this.ChkOptimizable.Size = new System.Drawing.Size(92, 24);
			this.ChkOptimizable.TabIndex = 14;
			this.ChkOptimizable.Text = "Optimizable";
			this.ChkOptimizable.CheckStateChanged += new System.EventHandler(this.ChkOptimizable_CheckStateChanged);
			this.ChkOptimizable.Enter += new System.EventHandler(this.ChkOptimizable_Enter);
			this.ChkOptimizable.Leave += new System.EventHandler(this.ChkOptimizable_Leave);
			//
			// Radio2Pass
			//
			this.Radio2Pass.Location = new System.Drawing.Point(10, 122);
			this.Radio2Pass.Name = "Radio2Pass";
			this.Radio2Pass.Size = new System.Drawing.Size(120, 24);
			this.Radio2Pass.TabIndex = 13;
			this.Radio2Pass.Text = "2-Pass Optimizer";
			this.Radio2Pass.CheckedChanged += new System.EventHandler(this.Radio2Pass_CheckedChanged);
			this.Radio2Pass.Enter += new System.EventHandler(this.Radio2Pass_Enter);
			this.Radio2Pass.Leave += new System.EventHandler(this.Radio2Pass_Leave);
			//
			// Radio1Pass
			//
			this.Radio1Pass.Location = new System.Drawing.Point(10, 100);
			this.Radio1Pass.Name = "Radio1Pass";
			this.Radio1Pass.Size = new System.Drawing.Size(120, 24);
			this.Radio1Pass.TabIndex = 12;
			this.Radio1Pass.Text = "1-Pass Optimizer";
			this.Radio1Pass.CheckedChanged += new System.EventHandler(this.Radio1Pass_CheckedChanged);
			this.Radio1Pass.Enter += new System.EventHandler(this.Radio1Pass_Enter);
			this.Radio1Pass.Leave += new System.EventHandler(this.Radio1Pass_Leave);
			//
			// LabelMG3Help
			//
			this.LabelMG3Help.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.LabelMG3Help.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.LabelMG3Help.Location = new System.Drawing.Point(10, 278);
			this.LabelMG3Help.Name = "LabelMG3Help";
			this.LabelMG3Help.Size = new System.Drawing.Size(494, 83);
			this.LabelMG3Help.TabIndex = 16;
			this.LabelMG3Help.Text = "Help text for options";
			//
			// TabPageJP2Advanced
			//
			this.TabPageJP2Advanced.Controls.Add(this.GroupAdvancedJ2K);
			this.TabPageJP2Advanced.Controls.Add(this.GroupProfiles);
			this.TabPageJP2Advanced.Controls.Add(this.LabelJP2Help);
			this.TabPageJP2Advanced.Location = new System.Drawing.Point(4, 40);
			this.TabPageJP2Advanced.Name = "TabPageJP2Advanced";
			this.TabPageJP2Advanced.Size = new System.Drawing.Size(514, 372);
			this.TabPageJP2Advanced.TabIndex = 15;
			this.TabPageJP2Advanced.Text = "JPEG 2000 Advanced";
			this.TabPageJP2Advanced.UseVisualStyleBackColor = true;
			//
			// GroupAdvancedJ2K
			//
			this.GroupAdvancedJ2K.Controls.Add(this.EditJ2KTileLengthMarkers);
			this.GroupAdvancedJ2K.Controls.Add(this.ChkJ2KTileLengthMarkers);
			this.GroupAdvancedJ2K.Controls.Add(this.GroupJ2KCodeblockSize);
			this.GroupAdvancedJ2K.Controls.Add(this.GroupJ2KTileSize);
			this.GroupAdvancedJ2K.Controls.Add(this.BtnJ2KMetadata);
			this.GroupAdvancedJ2K.Controls.Add(this.ChkJ2KUse97Wavelet);
			this.GroupAdvancedJ2K.Controls.Add(this.ChkJ2KUsePLTMarkers);
			this.GroupAdvancedJ2K.Controls.Add(this.LabelJ2KProgressionOrder);
			this.GroupAdvancedJ2K.Controls.Add(this.ComboJ2KProgressionOrder);
			this.GroupAdvancedJ2K.Controls.Add(this.BtnJ2KPrecincts);
			this.GroupAdvancedJ2K.Controls.Add(this.EditJ2KFlushPeriod);
			this.GroupAdvancedJ2K.Controls.Add(this.ChkJ2KFlushPeriod);
			this.GroupAdvancedJ2K.Controls.Add(this.EditJ2KQualityLayers);
			this.GroupAdvancedJ2K.Controls.Add(this.LabelJ2KQualityLayers);
			this.GroupAdvancedJ2K.Controls.Add(this.ComboJ2KBitsOfPrecision);
			this.GroupAdvancedJ2K.Controls.Add(this.LabelJ2KBitsOfPrecision);
			this.GroupAdvancedJ2K.Controls.Add(this.LabelJ2KStripHeight);
			this.GroupAdvancedJ2K.Controls.Add(this.EditJ2KStripHeight);
			this.GroupAdvancedJ2K.Controls.Add(this.GroupTileParts);
			this.GroupAdvancedJ2K.Location = new System.Drawing.Point(10, 58);
			this.GroupAdvancedJ2K.Name = "GroupAdvancedJ2K";
			this.GroupAdvancedJ2K.Size = new System.Drawing.Size(494, 209);
			this.GroupAdvancedJ2K.TabIndex = 0;
			this.GroupAdvancedJ2K.TabStop = false;
			this.GroupAdvancedJ2K.Text = "JPEG 2000";
			//
			// EditJ2KTileLengthMarkers
			//
			this.EditJ2KTileLengthMarkers.Location = new System.Drawing.Point(439, 67);
			this.EditJ2KTileLengthMarkers.MaxLength = 32;
			this.EditJ2KTileLengthMarkers.Name = "EditJ2KTileLengthMarkers";
			this.EditJ2KTileLengthMarkers.Size = new System.Drawing.Size(41, 20);
			this.EditJ2KTileLengthMarkers.TabIndex = 14;
			this.EditJ2KTileLengthMarkers.TextChanged += new System.EventHandler(this.EditJ2KTileLengthMarkers_TextChanged);
			this.EditJ2KTileLengthMarkers.Enter += new System.EventHandler(this.EditJ2KTileLengthMarkers_Enter);
			this.EditJ2KTileLengthMarkers.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxDigitKeyPress);
			this.EditJ2KTileLengthMarkers.Leave += new System.EventHandler(this.EditJ2KTileLengthMarkers_Leave);
			//
			// ChkJ2KTileLengthMarkers
			//
			this.ChkJ2KTileLengthMarkers.Location = new System.Drawing.Point(307, 67);
			this.ChkJ2KTileLengthMarkers.Name = "ChkJ2KTileLengthMarkers";
			this.ChkJ2KTileLengthMarkers.Size = new System.Drawing.Size(126, 20);
			this.ChkJ2KTileLengthMarkers.TabIndex = 13;
			this.ChkJ2KTileLengthMarkers.Text = "Tile Length Markers:";
			this.ChkJ2KTileLengthMarkers.CheckStateChanged += new System.EventHandler(this.ChkJ2KTileLengthMarkers_CheckStateChanged);
			this.ChkJ2KTileLengthMarkers.Enter += new System.EventHandler(this.ChkJ2KTileLengthMarkers_Enter);
			this.ChkJ2KTileLengthMarkers.Leave += new System.EventHandler(this.ChkJ2KTileLengthMarkers_Leave);
			//
			// GroupJ2KCodeblockSize
			//
			this.GroupJ2KCodeblockSize.Controls.Add(this.EditJ2KCodeblockHeight);
			this.GroupJ2KCodeblockSize.Controls.Add(this.LabelJ2KCodeblockHeight);
			this.GroupJ2KCodeblockSize.Controls.Add(this.EditJ2KCodeblockWidth);
			this.GroupJ2KCodeblockSize.Controls.Add(this.LabelJ2KCodeblockWidth);
			this.GroupJ2KCodeblockSize.Location = new System.Drawing.Point(14, 124);
			this.GroupJ2KCodeblockSize.Name = "GroupJ2KCodeblockSize";
			this.GroupJ2KCodeblockSize.Size = new System.Drawing.Size(116, 74);
			this.GroupJ2KCodeblockSize.TabIndex = 1;
			this.GroupJ2KCodeblockSize.TabStop = false;
			this.GroupJ2KCodeblockSize.Text = "Codeblock Size";
			//
			// EditJ2KCodeblockHeight
			//
			this.EditJ2KCodeblockHeight.Location = new System.Drawing.Point(62, 44);
			this.EditJ2KCodeblockHeight.MaxLength = 32;
			this.EditJ2KCodeblockHeight.Name = "EditJ2KCodeblockHeight";
			this.EditJ2KCodeblockHeight.Size = new System.Drawing.Size(41, 20);
			this.EditJ2KCodeblockHeight.TabIndex = 3;
			this.EditJ2KCodeblockHeight.TextChanged += new System.EventHandler(this.EditJ2KCodeblockHeight_TextChanged);
			this.EditJ2KCodeblockHeight.Enter += new System.EventHandler(this.EditJ2KCodeblockHeight_Enter);
			this.EditJ2KCodeblockHeight.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxDigitKeyPress);
			this.EditJ2KCodeblockHeight.Leave += new System.EventHandler(this.EditJ2KCodeblockHeight_Leave);
			//
			// LabelJ2KCodeblockHeight
			//
			this.LabelJ2KCodeblockHeight.Location = new System.Drawing.Point(8, 42);
			this.LabelJ2KCodeblockHeight.Name = "LabelJ2KCodeblockHeight";
			this.LabelJ2KCodeblockHeight.Size = new System.Drawing.Size(42, 20);
			this.LabelJ2KCodeblockHeight.TabIndex = 2;
			this.LabelJ2KCodeblockHeight.Text = "Height:";
			this.LabelJ2KCodeblockHeight.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// EditJ2KCodeblockWidth
			//
			this.EditJ2KCodeblockWidth.Location = new System.Drawing.Point(62, 20);
			this.EditJ2KCodeblockWidth.MaxLength = 32;
			this.EditJ2KCodeblockWidth.Name = "EditJ2KCodeblockWidth";
			this.EditJ2KCodeblockWidth.Size = new System.Drawing.Size(41, 20);
			this.EditJ2KCodeblockWidth.TabIndex = 1;
			this.EditJ2KCodeblockWidth.TextChanged += new System.EventHandler(this.EditJ2KCodeblockWidth_TextChanged);
			this.EditJ2KCodeblockWidth.Enter += new System.EventHandler(this.EditJ2KCodeblockWidth_Enter);
			this.EditJ2KCodeblockWidth.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxDigitKeyPress);
			this.EditJ2KCodeblockWidth.Leave += new System.EventHandler(this.EditJ2KCodeblockWidth_Leave);
			//
			// LabelJ2KCodeblockWidth
			//
			this.LabelJ2KCodeblockWidth.Location = new System.Drawing.Point(8, 18);
			this.LabelJ2KCodeblockWidth.Name = "LabelJ2KCodeblockWidth";
			this.LabelJ2KCodeblockWidth.Size = new System.Drawing.Size(42, 20);
			this.LabelJ2KCodeblockWidth.TabIndex = 0;
			this.LabelJ2KCodeblockWidth.Text = "Width:";
			this.LabelJ2KCodeblockWidth.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// GroupJ2KTileSize
			//
			this.GroupJ2KTileSize.Controls.Add(this.EditJ2KTileSizeHeight);
			this.GroupJ2KTileSize.Controls.Add(this.LabelJ2KTileSizeWidth);
			this.GroupJ2KTileSize.Controls.Add(this.EditJ2KTileSizeWidth);
			this.GroupJ2KTileSize.Controls.Add(this.LabelJ2KTileSizeHeight);
			this.GroupJ2KTileSize.Controls.Add(this.ChkJ2KUseTileSize);
			this.GroupJ2KTileSize.Location = new System.Drawing.Point(14, 18);
			this.GroupJ2KTileSize.Name = "GroupJ2KTileSize";
			this.GroupJ2KTileSize.Size = new System.Drawing.Size(115, 97);
			this.GroupJ2KTileSize.TabIndex = 0;
			this.GroupJ2KTileSize.TabStop = false;
			this.GroupJ2KTileSize.Text = "Tile Size";
			//
			// EditJ2KTileSizeHeight
			//
			this.EditJ2KTileSizeHeight.Location = new System.Drawing.Point(62, 68);
			this.EditJ2KTileSizeHeight.MaxLength = 32;
			this.EditJ2KTileSizeHeight.Name = "EditJ2KTileSizeHeight";
			this.EditJ2KTileSizeHeight.Size = new System.Drawing.Size(41, 20);
			this.EditJ2KTileSizeHeight.TabIndex = 4;
			this.EditJ2KTileSizeHeight.TextChanged += new System.EventHandler(this.EditJ2KTileSizeHeight_TextChanged);
			this.EditJ2KTileSizeHeight.Enter += new System.EventHandler(this.EditJ2KTileSizeHeight_Enter);
			this.EditJ2KTileSizeHeight.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxDigitKeyPress);
			this.EditJ2KTileSizeHeight.Leave += new System.EventHandler(this.EditJ2KTileSizeHeight_Leave);
			//
			// LabelJ2KTileSizeWidth
			//
			this.LabelJ2KTileSizeWidth.Location = new System.Drawing.Point(8, 40);
			this.LabelJ2KTileSizeWidth.Name = "LabelJ2KTileSizeWidth";
			this.LabelJ2KTileSizeWidth.Size = new System.Drawing.Size(42, 20);
			this.LabelJ2KTileSizeWidth.TabIndex = 1;
			this.LabelJ2KTileSizeWidth.Text = "Width:";
			this.LabelJ2KTileSizeWidth.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// EditJ2KTileSizeWidth
			//
			this.EditJ2KTileSizeWidth.Location = new System.Drawing.Point(62, 42);
			this.EditJ2KTileSizeWidth.MaxLength = 32;
			this.EditJ2KTileSizeWidth.Name = "EditJ2KTileSizeWidth";
			this.EditJ2KTileSizeWidth.Size = new System.Drawing.Size(41, 20);
			this.EditJ2KTileSizeWidth.TabIndex = 2;
			this.EditJ2KTileSizeWidth.TextChanged += new System.EventHandler(this.EditJ2KTileSizeWidth_TextChanged);
			this.EditJ2KTileSizeWidth.Enter += new System.EventHandler(this.EditJ2KTileSizeWidth_Enter);
			this.EditJ2KTileSizeWidth.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxDigitKeyPress);
			this.EditJ2KTileSizeWidth.Leave += new System.EventHandler(this.EditJ2KTileSizeWidth_Leave);
			//
			// LabelJ2KTileSizeHeight
			//
			this.LabelJ2KTileSizeHeight.Location = new System.Drawing.Point(8, 66);
			this.LabelJ2KTileSizeHeight.Name = "LabelJ2KTileSizeHeight";
			this.LabelJ2KTileSizeHeight.Size = new System.Drawing.Size(42, 20);
			this.LabelJ2KTileSizeHeight.TabIndex = 3;
			this.LabelJ2KTileSizeHeight.Text = "Height:";
			this.LabelJ2KTileSizeHeight.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// ChkJ2KUseTileSize
			//
			this.ChkJ2KUseTileSize.Location = new System.Drawing.Point(10, 18);
			this.ChkJ2KUseTileSize.Name = "ChkJ2KUseTileSize";
			this.ChkJ2KUseTileSize.Size = new System.Drawing.Size(93, 20);
			this.ChkJ2KUseTileSize.TabIndex = 0;
			this.ChkJ2KUseTileSize.Text = "Use Tile Size";
			this.ChkJ2KUseTileSize.CheckStateChanged += new System.EventHandler(this.ChkJ2KUseTileSize_CheckStateChanged);
			this.ChkJ2KUseTileSize.Enter += new System.EventHandler(this.ChkJ2KUseTileSize_Enter);
			this.ChkJ2KUseTileSize.Leave += new System.EventHandler(this.ChkJ2KUseTileSize_Leave);
			//
			// BtnJ2KMetadata
			//
			this.BtnJ2KMetadata.Location = new System.Drawing.Point(366, 176);
			this.BtnJ2KMetadata.Name = "BtnJ2KMetadata";
			this.BtnJ2KMetadata.Size = new System.Drawing.Size(114, 23);
			this.BtnJ2KMetadata.TabIndex = 18;
			this.BtnJ2KMetadata.Text = "GMLJP2 Metadata...";
			this.BtnJ2KMetadata.Click += new System.EventHandler(this.BtnJ2KMetadata_Click);
			//
			// ChkJ2KUse97Wavelet
			//
			this.ChkJ2KUse97Wavelet.Location = new System.Drawing.Point(307, 115);
			this.ChkJ2KUse97Wavelet.Name = "ChkJ2KUse97Wavelet";
			this.ChkJ2KUse97Wavelet.Size = new System.Drawing.Size(145, 20);
			this.ChkJ2KUse97Wavelet.TabIndex = 16;
			this.ChkJ2KUse97Wavelet.Text = "Use 9-7 Wavelet (lossy)";
			this.ChkJ2KUse97Wavelet.CheckStateChanged += new System.EventHandler(this.ChkJ2KUse97Wavelet_CheckStateChanged);
			this.ChkJ2KUse97Wavelet.Enter += new System.EventHandler(this.ChkJ2KUse97Wavelet_Enter);
			this.ChkJ2KUse97Wavelet.Leave += new System.EventHandler(this.ChkJ2KUse97Wavelet_Leave);
			//
			// ChkJ2KUsePLTMarkers
			//
			this.ChkJ2KUsePLTMarkers.Location = new System.Drawing.Point(307, 91);
			this.ChkJ2KUsePLTMarkers.Name = "ChkJ2KUsePLTMarkers";
			this.ChkJ2KUsePLTMarkers.Size = new System.Drawing.Size(169, 20);
			this.ChkJ2KUsePLTMarkers.TabIndex = 15;
			this.ChkJ2KUsePLTMarkers.Text = "Use Packet Length Markers";
			this.ChkJ2KUsePLTMarkers.CheckStateChanged += new System.EventHandler(this.ChkJ2KUsePLTMarkers_CheckStateChanged);
			this.ChkJ2KUsePLTMarkers.Enter += new System.EventHandler(this.ChkJ2KUsePLTMarkers_Enter);
			this.ChkJ2KUsePLTMarkers.Leave += new System.EventHandler(this.ChkJ2KUsePLTMarkers_Leave);
			//
			// LabelJ2KProgressionOrder
			//
			this.LabelJ2KProgressionOrder.Location = new System.Drawing.Point(304, 17);
			this.LabelJ2KProgressionOrder.Name = "LabelJ2KProgressionOrder";
			this.LabelJ2KProgressionOrder.Size = new System.Drawing.Size(100, 20);
			this.LabelJ2KProgressionOrder.TabIndex = 9;
			this.LabelJ2KProgressionOrder.Text = "Progression Order:";
			this.LabelJ2KProgressionOrder.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// ComboJ2KProgressionOrder
			//
			this.ComboJ2KProgressionOrder.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ComboJ2KProgressionOrder.Items.AddRange(new object[] {
				"LRCP",
				"RLCP",
				"RPCL",
				"PCRL",
				"CPRL"});
			this.ComboJ2KProgressionOrder.Location = new System.Drawing.Point(410, 17);
			this.ComboJ2KProgressionOrder.Name = "ComboJ2KProgressionOrder";
			this.ComboJ2KProgressionOrder.Size = new System.Drawing.Size(71, 21);
			this.ComboJ2KProgressionOrder.TabIndex = 10;
			this.ComboJ2KProgressionOrder.SelectionChangeCommitted += new System.EventHandler(this.ComboJ2KProgressionOrder_SelectionChangeCommitted);
			this.ComboJ2KProgressionOrder.Enter += new System.EventHandler(this.ComboJ2KProgressionOrder_Enter);
			this.ComboJ2KProgressionOrder.Leave += new System.EventHandler(this.ComboJ2KProgressionOrder_Leave);
			//
			// BtnJ2KPrecincts
			//
			this.BtnJ2KPrecincts.Location = new System.Drawing.Point(366, 146);
			this.BtnJ2KPrecincts.Name = "BtnJ2KPrecincts";
			this.BtnJ2KPrecincts.Size = new System.Drawing.Size(114, 23);
			this.BtnJ2KPrecincts.TabIndex = 17;
			this.BtnJ2KPrecincts.Text = "Precincts...";
			this.BtnJ2KPrecincts.Click += new System.EventHandler(this.BtnJ2KPrecincts_Click);
			//
			// EditJ2KFlushPeriod
			//
			this.EditJ2KFlushPeriod.Location = new System.Drawing.Point(439, 43);
			this.EditJ2KFlushPeriod.MaxLength = 32;
			this.EditJ2KFlushPeriod.Name = "EditJ2KFlushPeriod";
			this.EditJ2KFlushPeriod.Size = new System.Drawing.Size(41, 20);
			this.EditJ2KFlushPeriod.TabIndex = 12;
			this.EditJ2KFlushPeriod.TextChanged += new System.EventHandler(this.EditJ2KFlushPeriod_TextChanged);
			this.EditJ2KFlushPeriod.Enter += new System.EventHandler(this.EditJ2KFlushPeriod_Enter);
			this.EditJ2KFlushPeriod.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxDigitKeyPress);
			this.EditJ2KFlushPeriod.Leave += new System.EventHandler(this.EditJ2KFlushPeriod_Leave);
			//
			// ChkJ2KFlushPeriod
			//
			this.ChkJ2KFlushPeriod.Location = new System.Drawing.Point(307, 43);
			this.ChkJ2KFlushPeriod.Name = "ChkJ2KFlushPeriod";
			this.ChkJ2KFlushPeriod.Size = new System.Drawing.Size(92, 20);
			this.ChkJ2KFlushPeriod.TabIndex = 11;
			this.ChkJ2KFlushPeriod.Text = "Flush Period:";
			this.ChkJ2KFlushPeriod.CheckStateChanged += new System.EventHandler(this.ChkJ2KFlushPeriod_CheckStateChanged);
			this.ChkJ2KFlushPeriod.Enter += new System.EventHandler(this.ChkJ2KFlushPeriod_Enter);
			this.ChkJ2KFlushPeriod.Leave += new System.EventHandler(this.ChkJ2KFlushPeriod_Leave);
			//
			// EditJ2KQualityLayers
			//
			this.EditJ2KQualityLayers.Location = new System.Drawing.Point(238, 124);
			this.EditJ2KQualityLayers.MaxLength = 10;
			this.EditJ2KQualityLayers.Name = "EditJ2KQualityLayers";
			this.EditJ2KQualityLayers.Size = new System.Drawing.Size(41, 20);
			this.EditJ2KQualityLayers.TabIndex = 4;
			this.EditJ2KQualityLayers.TextChanged += new System.EventHandler(this.EditJ2KQualityLayers_TextChanged);
			this.EditJ2KQualityLayers.Enter += new System.EventHandler(this.EditJ2KQualityLayers_Enter);
			this.EditJ2KQualityLayers.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxDigitKeyPress);
			this.EditJ2KQualityLayers.Leave += new System.EventHandler(this.EditJ2KQualityLayers_Leave);
			//
			// LabelJ2KQualityLayers
			//
			this.LabelJ2KQualityLayers.Location = new System.Drawing.Point(144, 124);
			this.LabelJ2KQualityLayers.Name = "LabelJ2KQualityLayers";
			this.LabelJ2KQualityLayers.Size = new System.Drawing.Size(81, 20);
			this.LabelJ2KQualityLayers.TabIndex = 3;
			this.LabelJ2KQualityLayers.Text = "Quality Layers:";
			this.LabelJ2KQualityLayers.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// ComboJ2KBitsOfPrecision
			//
			this.ComboJ2KBitsOfPrecision.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ComboJ2KBitsOfPrecision.Location = new System.Drawing.Point(238, 178);
			this.ComboJ2KBitsOfPrecision.MaxDropDownItems = 32;
			this.ComboJ2KBitsOfPrecision.Name = "ComboJ2KBitsOfPrecision";
			this.ComboJ2KBitsOfPrecision.Size = new System.Drawing.Size(50, 21);
			this.ComboJ2KBitsOfPrecision.TabIndex = 8;
			this.ComboJ2KBitsOfPrecision.SelectionChangeCommitted += new System.EventHandler(this.ComboJ2KBitsOfPrecision_SelectionChangeCommitted);
			this.ComboJ2KBitsOfPrecision.Enter += new System.EventHandler(this.ComboJ2KBitsOfPrecision_Enter);
			this.ComboJ2KBitsOfPrecision.Leave += new System.EventHandler(this.ComboJ2KBitsOfPrecision_Leave);
			//
			// LabelJ2KBitsOfPrecision
			//
			this.LabelJ2KBitsOfPrecision.Location = new System.Drawing.Point(144, 178);
			this.LabelJ2KBitsOfPrecision.Name = "LabelJ2KBitsOfPrecision";
			this.LabelJ2KBitsOfPrecision.Size = new System.Drawing.Size(92, 20);
			this.LabelJ2KBitsOfPrecision.TabIndex = 7;
			this.LabelJ2KBitsOfPrecision.Text = "Bits Of Precision:";
			this.LabelJ2KBitsOfPrecision.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// LabelJ2KStripHeight
			//
			this.LabelJ2KStripHeight.Location = new System.Drawing.Point(144, 151);
			this.LabelJ2KStripHeight.Name = "LabelJ2KStripHeight";
			this.LabelJ2KStripHeight.Size = new System.Drawing.Size(69, 20);
			this.LabelJ2KStripHeight.TabIndex = 5;
			this.LabelJ2KStripHeight.Text = "Strip Height:";
			this.LabelJ2KStripHeight.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// EditJ2KStripHeight
			//
			this.EditJ2KStripHeight.Location = new System.Drawing.Point(238, 151);
			this.EditJ2KStripHeight.MaxLength = 32;
			this.EditJ2KStripHeight.Name = "EditJ2KStripHeight";
			this.EditJ2KStripHeight.Size = new System.Drawing.Size(41, 20);
			this.EditJ2KStripHeight.TabIndex = 6;
			this.EditJ2KStripHeight.TextChanged += new System.EventHandler(this.EditJ2KStripHeight_TextChanged);
			this.EditJ2KStripHeight.Enter += new System.EventHandler(this.EditJ2KStripHeight_Enter);
			this.EditJ2KStripHeight.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxDigitKeyPress);
			this.EditJ2KStripHeight.Leave += new System.EventHandler(this.EditJ2KStripHeight_Leave);
			//
			// GroupTileParts
			//
			this.GroupTileParts.Controls.Add(this.ChkJ2KTilePartsL);
			this.GroupTileParts.Controls.Add(this.ChkJ2KTilePartsC);
			this.GroupTileParts.Controls.Add(this.LabelJ2KTileParts);
			this.GroupTileParts.Controls.Add(this.ChkJ2KTilePartsR);
			this.GroupTileParts.Location = new System.Drawing.Point(145, 18);
			this.GroupTileParts.Name = "GroupTileParts";
			this.GroupTileParts.Size = new System.Drawing.Size(110, 97);
			this.GroupTileParts.TabIndex = 2;
			this.GroupTileParts.TabStop = false;
			this.GroupTileParts.Text = "Tile Parts";
			//
			// ChkJ2KTilePartsL
			//
			this.ChkJ2KTilePartsL.Location = new System.Drawing.Point(8, 53);
			this.ChkJ2KTilePartsL.Name = "ChkJ2KTilePartsL";
			this.ChkJ2KTilePartsL.Size = new System.Drawing.Size(85, 20);
			this.ChkJ2KTilePartsL.TabIndex = 2;
			this.ChkJ2KTilePartsL.Text = "Layer";
			this.ChkJ2KTilePartsL.CheckStateChanged += new System.EventHandler(this.ChkJ2KTilePartsL_CheckStateChanged);
			this.ChkJ2KTilePartsL.Enter += new System.EventHandler(this.ChkJ2KTilePartsL_Enter);
			this.ChkJ2KTilePartsL.Leave += new System.EventHandler(this.ChkJ2KTilePartsL_Leave);
			//
			// ChkJ2KTilePartsC
			//
			this.ChkJ2KTilePartsC.Location = new System.Drawing.Point(8, 73);
			this.ChkJ2KTilePartsC.Name = "ChkJ2KTilePartsC";
			this.ChkJ2KTilePartsC.Size = new System.Drawing.Size(85, 20);
			this.ChkJ2KTilePartsC.TabIndex = 3;
			this.ChkJ2KTilePartsC.Text = "Component";
			this.ChkJ2KTilePartsC.CheckStateChanged += new System.EventHandler(this.ChkJ2KTilePartsC_CheckStateChanged);
			this.ChkJ2KTilePartsC.Enter += new System.EventHandler(this.ChkJ2KTilePartsC_Enter);
			this.ChkJ2KTilePartsC.Leave += new System.EventHandler(this.ChkJ2KTilePartsC_Leave);
			//
			// LabelJ2KTileParts
			//
			this.LabelJ2KTileParts.Location = new System.Drawing.Point(4, 13);
			this.LabelJ2KTileParts.Name = "LabelJ2KTileParts";
			this.LabelJ2KTileParts.Size = new System.Drawing.Size(58, 20);
			this.LabelJ2KTileParts.TabIndex = 0;
			this.LabelJ2KTileParts.Text = "Group By:";
			this.LabelJ2KTileParts.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// ChkJ2KTilePartsR
			//
			this.ChkJ2KTilePartsR.Location = new System.Drawing.Point(8, 33);
			this.ChkJ2KTilePartsR.Name = "ChkJ2KTilePartsR";
			this.ChkJ2KTilePartsR.Size = new System.Drawing.Size(85, 20);
			this.ChkJ2KTilePartsR.TabIndex = 1;
			this.ChkJ2KTilePartsR.Text = "Resolution";
			this.ChkJ2KTilePartsR.CheckStateChanged += new System.EventHandler(this.ChkJ2KTilePartsR_CheckStateChanged);
			this.ChkJ2KTilePartsR.Enter += new System.EventHandler(this.ChkJ2KTilePartsR_Enter);
			this.ChkJ2KTilePartsR.Leave += new System.EventHandler(this.ChkJ2KTilePartsR_Leave);
			//
			// GroupProfiles
			//
			this.GroupProfiles.Controls.Add(this.LabelProfileName);
			this.GroupProfiles.Controls.Add(this.BtnSaveProfile);
			this.GroupProfiles.Controls.Add(this.BtnProfileManager);
			this.GroupProfiles.Controls.Add(this.LabelSelectedProfile);
			this.GroupProfiles.Location = new System.Drawing.Point(10, 6);
			this.GroupProfiles.Name = "GroupProfiles";
			this.GroupProfiles.Size = new System.Drawing.Size(494, 46);
			this.GroupProfiles.TabIndex = 0;
			this.GroupProfiles.TabStop = false;
			this.GroupProfiles.Text = "Profiles";
			//
			// LabelProfileName
			//
			this.LabelProfileName.Location = new System.Drawing.Point(94, 14);
			this.LabelProfileName.Name = "LabelProfileName";
			this.LabelProfileName.Size = new System.Drawing.Size(175, 23);
			this.LabelProfileName.TabIndex = 1;
			this.LabelProfileName.Text = "profile label";
			this.LabelProfileName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// BtnSaveProfile
			//
			this.BtnSaveProfile.Location = new System.Drawing.Point(394, 14);
			this.BtnSaveProfile.Name = "BtnSaveProfile";
			this.BtnSaveProfile.Size = new System.Drawing.Size(90, 23);
			this.BtnSaveProfile.TabIndex = 3;
			this.BtnSaveProfile.Text = "Save Profile...";
			this.BtnSaveProfile.Click += new System.EventHandler(this.BtnSaveProfile_Click);
			//
			// BtnProfileManager
			//
			this.BtnProfileManager.Location = new System.Drawing.Point(282, 14);
			this.BtnProfileManager.Name = "BtnProfileManager";
			this.BtnProfileManager.Size = new System.Drawing.Size(100, 23);
			this.BtnProfileManager.TabIndex = 2;
			this.BtnProfileManager.Text = "Select A Profile...";
			this.BtnProfileManager.Click += new System.EventHandler(this.BtnProfileManager_Click);
			//
			// LabelSelectedProfile
			//
			this.LabelSelectedProfile.Location = new System.Drawing.Point(8, 14);
			this.LabelSelectedProfile.Name = "LabelSelectedProfile";
			this.LabelSelectedProfile.Size = new System.Drawing.Size(90, 23);
			this.LabelSelectedProfile.TabIndex = 0;
			this.LabelSelectedProfile.Text = "Selected Profile:";
			this.LabelSelectedProfile.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// LabelJP2Help
			//
			this.LabelJP2Help.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.LabelJP2Help.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.LabelJP2Help.Location = new System.Drawing.Point(10, 278);
			this.LabelJP2Help.Name = "LabelJP2Help";
			this.LabelJP2Help.Size = new System.Drawing.Size(494, 83);
			this.LabelJP2Help.TabIndex = 16;
			this.LabelJP2Help.Text = "Help text for options";
			//
			// TabPageMG4Quantization
			//
			this.TabPageMG4Quantization.Controls.Add(this.GroupMG4Quantization);
			this.TabPageMG4Quantization.Location = new System.Drawing.Point(4, 40);
			this.TabPageMG4Quantization.Name = "TabPageMG4Quantization";
			this.TabPageMG4Quantization.Padding = new System.Windows.Forms.Padding(3);
			this.TabPageMG4Quantization.Size = new System.Drawing.Size(514, 372);
			this.TabPageMG4Quantization.TabIndex = 18;
			this.TabPageMG4Quantization.Text = "Quantization";
			this.TabPageMG4Quantization.UseVisualStyleBackColor = true;
			//
			// GroupMG4Quantization
			//
			this.GroupMG4Quantization.Controls.Add(this.BtnResetAllBands);
			this.GroupMG4Quantization.Controls.Add(this.textBoxQMax);
			this.GroupMG4Quantization.Controls.Add(this.textBoxQMin);
			this.GroupMG4Quantization.Controls.Add(this.textBoxQNoData);
			this.GroupMG4Quantization.Controls.Add(this.textBoxQScale);
			this.GroupMG4Quantization.Controls.Add(this.labelQMax);
			this.GroupMG4Quantization.Controls.Add(this.labelQMin);
			this.GroupMG4Quantization.Controls.Add(this.labelQNoData);
			this.GroupMG4Quantization.Controls.Add(this.labelQScale);
			this.GroupMG4Quantization.Controls.Add(this.BtnApplyQuantizationToAll);
			this.GroupMG4Quantization.Controls.Add(this.BtnApplyQuantizationToSelected);
			this.GroupMG4Quantization.Controls.Add(this.ListViewMG4Quantization);
			this.GroupMG4Quantization.Location = new System.Drawing.Point(20, 18);
			this.GroupMG4Quantization.Name = "GroupMG4Quantization";
			this.GroupMG4Quantization.Size = new System.Drawing.Size(478, 284);
			this.GroupMG4Quantization.TabIndex = 0;
			this.GroupMG4Quantization.TabStop = false;
			this.GroupMG4Quantization.Text = "Quantization when input image is floating point type";
			//
			// BtnResetAllBands
			//
			this.BtnResetAllBands.Location = new System.Drawing.Point(328, 246);
			this.BtnResetAllBands.Name = "BtnResetAllBands";
			this.BtnResetAllBands.Size = new System.Drawing.Size(130, 23);
			this.BtnResetAllBands.TabIndex = 11;
			this.BtnResetAllBands.Text = "Reset all bands";
			this.BtnResetAllBands.UseVisualStyleBackColor = true;
			this.BtnResetAllBands.Click += new System.EventHandler(this.BtnResetAllBands_Click);
			//
			// textBoxQMax
			//
			this.textBoxQMax.Location = new System.Drawing.Point(341, 205);
			this.textBoxQMax.Name = "textBoxQMax";
			this.textBoxQMax.Size = new System.Drawing.Size(100, 20);
			this.textBoxQMax.TabIndex = 10;
			this.textBoxQMax.TextChanged += new System.EventHandler(this.textBoxQMax_TextChanged);
			//
			// textBoxQMin
			//
			this.textBoxQMin.Location = new System.Drawing.Point(235, 205);
			this.textBoxQMin.Name = "textBoxQMin";
			this.textBoxQMin.Size = new System.Drawing.Size(100, 20);
			this.textBoxQMin.TabIndex = 9;
			this.textBoxQMin.TextChanged += new System.EventHandler(this.textBoxQMin_TextChanged);
			//
			// textBoxQNoData
			//
			this.textBoxQNoData.Location = new System.Drawing.Point(128, 205);
			this.textBoxQNoData.Name = "textBoxQNoData";
			this.textBoxQNoData.Size = new System.Drawing.Size(100, 20);
			this.textBoxQNoData.TabIndex = 8;
			this.textBoxQNoData.TextChanged += new System.EventHandler(this.textBoxQNoData_TextChanged);
			//
			// textBoxQScale
			//
			this.textBoxQScale.Location = new System.Drawing.Point(21, 205);
			this.textBoxQScale.Name = "textBoxQScale";
			this.textBoxQScale.Size = new System.Drawing.Size(100, 20);
			this.textBoxQScale.TabIndex = 7;
			this.textBoxQScale.TextChanged += new System.EventHandler(this.textBoxQScale_TextChanged);
			//
			// labelQMax
			//
			this.labelQMax.AutoSize = true;
			this.labelQMax.Location = new System.Drawing.Point(340, 188);
			this.labelQMax.Name = "labelQMax";
			this.labelQMax.Size = new System.Drawing.Size(27, 13);
			this.labelQMax.TabIndex = 6;
			this.labelQMax.Text = "Max";
			//
			// labelQMin
			//
			this.labelQMin.AutoSize = true;
			this.labelQMin.Location = new System.Drawing.Point(234, 187);
			this.labelQMin.Name = "labelQMin";
			this.labelQMin.Size = new System.Drawing.Size(24, 13);
			this.labelQMin.TabIndex = 5;
			this.labelQMin.Text = "Min";
			//
			// labelQNoData
			//
			this.labelQNoData.AutoSize = true;
			this.labelQNoData.Location = new System.Drawing.Point(127, 188);
			this.labelQNoData.Name = "labelQNoData";
			this.labelQNoData.Size = new System.Drawing.Size(47, 13);
			this.labelQNoData.TabIndex = 4;
			this.labelQNoData.Text = "No-Data";
			//
			// labelQScale
			//
			this.labelQScale.AutoSize = true;
			this.labelQScale.Location = new System.Drawing.Point(19, 188);
			this.labelQScale.Name = "labelQScale";
			this.labelQScale.Size = new System.Drawing.Size(50, 13);
			this.labelQScale.TabIndex = 3;
			this.labelQScale.Text = "Precision";
			//
			// BtnApplyQuantizationToAll
			//
			this.BtnApplyQuantizationToAll.Location = new System.Drawing.Point(173, 246);
			this.BtnApplyQuantizationToAll.Name = "BtnApplyQuantizationToAll";
			this.BtnApplyQuantizationToAll.Size = new System.Drawing.Size(130, 23);
			this.BtnApplyQuantizationToAll.TabIndex = 2;
			this.BtnApplyQuantizationToAll.Text = "Apply to all";
			this.BtnApplyQuantizationToAll.UseVisualStyleBackColor = true;
			this.BtnApplyQuantizationToAll.Click += new System.EventHandler(this.BtnApplyQuantizationToAll_Click);
			//
			// BtnApplyQuantizationToSelected
			//
			this.BtnApplyQuantizationToSelected.Location = new System.Drawing.Point(18, 246);
			this.BtnApplyQuantizationToSelected.Name = "BtnApplyQuantizationToSelected";
			this.BtnApplyQuantizationToSelected.Size = new System.Drawing.Size(130, 23);
			this.BtnApplyQuantizationToSelected.TabIndex = 1;
			this.BtnApplyQuantizationToSelected.Text = "Apply to selected";
			this.BtnApplyQuantizationToSelected.UseVisualStyleBackColor = true;
			this.BtnApplyQuantizationToSelected.Click += new System.EventHandler(this.BtnApplyQuantizationToSelected_Click);
			//
			// ListViewMG4Quantization
			//
			this.ListViewMG4Quantization.AutoArrange = false;
			this.ListViewMG4Quantization.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
									this.columnHeaderQBand,
									this.columnHeaderQScale,
									this.columnHeaderQNoData,
									this.columnHeaderQMin,
									this.columnHeaderQMax});
			this.ListViewMG4Quantization.FullRowSelect = true;
			this.ListViewMG4Quantization.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.ListViewMG4Quantization.HideSelection = false;
			this.ListViewMG4Quantization.Location = new System.Drawing.Point(18, 34);
			this.ListViewMG4Quantization.Name = "ListViewMG4Quantization";
			this.ListViewMG4Quantization.Size = new System.Drawing.Size(440, 147);
			this.ListViewMG4Quantization.TabIndex = 0;
			this.ListViewMG4Quantization.UseCompatibleStateImageBehavior = false;
			this.ListViewMG4Quantization.View = System.Windows.Forms.View.Details;
			this.ListViewMG4Quantization.DoubleClick += new System.EventHandler(this.ListViewMG4Quantization_DoubleClick);
			this.ListViewMG4Quantization.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ListViewMG4Quantization_KeyUp);
			this.ListViewMG4Quantization.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ListViewMG4Quantization_MouseUp);
			//
			// columnHeaderQBand
			//
			this.columnHeaderQBand.Text = "Band";

			//
			// columnHeaderQScale
			//
			this.columnHeaderQScale.Text = "Precision";
			//
			// columnHeaderQNoData
			//
			this.columnHeaderQNoData.Text = "No-Data";
			//
			// columnHeaderQMin
			//
			this.columnHeaderQMin.Text = "Min";

			//
			// columnHeaderQMax
			//
			this.columnHeaderQMax.Text = "Max";

			//
			// EncodeOptionsDlg
			//
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.BtnCancel;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(524, 453);
			this.Controls.Add(this.TabControlEncode);
			this.Controls.Add(this.BtnCancel);
			this.Controls.Add(this.BtnOK);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "EncodeOptionsDlg";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Advanced Job Options";
			this.TabControlEncode.ResumeLayout(false);
			this.TabPageInput.ResumeLayout(false);
			this.TabPageInput.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.GroupWorldFiles.ResumeLayout(false);
			this.GroupInputImage.ResumeLayout(false);
			this.TabPageOutput.ResumeLayout(false);
			this.GroupMosaicOptions.ResumeLayout(false);
			this.GroupFlatten.ResumeLayout(false);
			this.GroupFlatten.PerformLayout();
			this.GroupMultiRes.ResumeLayout(false);
			this.GroupMultiRes.PerformLayout();
			this.GroupDOQCrop.ResumeLayout(false);
			this.GroupOutputOptions.ResumeLayout(false);
			this.GroupOutputOptions.PerformLayout();
			this.TabPageMultiTransparency.ResumeLayout(false);
			this.GroupMultiTransparency.ResumeLayout(false);
			this.GroupMultiTransparency.PerformLayout();
			this.TabPageMG4AlphaSource.ResumeLayout(false);
			this.GroupMG4DiscardAlpha.ResumeLayout(false);
			this.GroupMG4AlphaSource.ResumeLayout(false);
			this.GroupMG4AlphaSource.PerformLayout();
			this.TabPageEncode.ResumeLayout(false);
			this.TabPageEncode.PerformLayout();
			this.GroupTargetSpace.ResumeLayout(false);
			this.GroupTargetSpace.PerformLayout();
			this.TabPageZoom.ResumeLayout(false);
			this.GroupZoomLevels.ResumeLayout(false);
			this.GroupZoomLevels.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.SliderZoomLevels)).EndInit();
			this.GroupResample.ResumeLayout(false);
			this.TabPageSecurity.ResumeLayout(false);
			this.GroupPassword.ResumeLayout(false);
			this.GroupPassword.PerformLayout();
			this.TabPageMG2Advanced.ResumeLayout(false);
			this.GroupAdvancedMG2.ResumeLayout(false);
			this.GroupAdvancedMG2.PerformLayout();
			this.TabPageMG3MG4Advanced.ResumeLayout(false);
			this.GroupDynamicRange.ResumeLayout(false);
			this.GroupAdvancedMG3MG4.ResumeLayout(false);
			this.GroupAdvancedMG3MG4.PerformLayout();
			this.TabPageJP2Advanced.ResumeLayout(false);
			this.GroupAdvancedJ2K.ResumeLayout(false);
			this.GroupAdvancedJ2K.PerformLayout();
			this.GroupJ2KCodeblockSize.ResumeLayout(false);
			this.GroupJ2KCodeblockSize.PerformLayout();
			this.GroupJ2KTileSize.ResumeLayout(false);
			this.GroupJ2KTileSize.PerformLayout();
			this.GroupTileParts.ResumeLayout(false);
			this.GroupProfiles.ResumeLayout(false);
			this.TabPageMG4Quantization.ResumeLayout(false);
			this.GroupMG4Quantization.ResumeLayout(false);
			this.GroupMG4Quantization.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion

	}
}
