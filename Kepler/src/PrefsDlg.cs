/*
 * A modal preferences dialog that copies the shared Preferences object in Globals.PREFS into its
 * controls on Load and writes them back only when OK passes validation. The constructor builds the
 * controls, puts the tab pages in display order, fills the output-format and dynamic-range lists,
 * and hands the stored lidar settings to a hosted WPF control. The browse and colour buttons open
 * standard dialogs, and the chosen value is kept in a text box or in a button's background colour,
 * which is what OK reads back. Advanced JPEG 2000 settings are edited in a second dialog that is
 * created on first use and merged on OK only if it reports changes. Cancel closes the dialog
 * without writing anything.
 */
using System.ComponentModel;
using System.Management;
using System.Windows.Forms;
using System.Windows.Controls;

using gxcommon_wpf;

using TelveLix.LidarViewerLib;
using TelveLix.LidarAppSupport;



namespace Kepler {
public partial class PrefsDlg : System.Windows.Forms.Form {
  #region Private_Members
  /// <summary>
  /// These fields are set in InitializeComponent, and the designer code refers to them by name. A
  /// rename must be made in both places, or the form no longer builds.
  /// </summary>
  private System.Windows.Forms.Label LabelMG3Grayscale;
  private System.Windows.Forms.Label LabelMG3ToOne2;
  private System.Windows.Forms.Label LabelMG4Grayscale;
  private System.Windows.Forms.Label LabelMG4GrayscaleTo1;
  private System.Windows.Forms.TextBox EditMG3GrayscaleRatio;
  private System.Windows.Forms.TextBox EditMG4GrayscaleRatio;
  private System.Windows.Forms.Label LabelMG3Color;
  private System.Windows.Forms.Label LabelMG4Color;
  private System.Windows.Forms.CheckBox ChkMG2BlockSize;
  private System.Windows.Forms.RadioButton RadioMG3ZoomLevels;
  private System.Windows.Forms.TextBox EditMG3ZoomLevels;
  private System.Windows.Forms.RadioButton RadioMG3Thumbnail;
  private System.Windows.Forms.Label LabelMG3Pixels;
  private System.Windows.Forms.RadioButton RadioMG3MaxZoomLevels;
  private System.Windows.Forms.RadioButton RadioMG4ZoomLevels;
  private System.Windows.Forms.TextBox EditMG4ZoomLevels;
  private System.Windows.Forms.RadioButton RadioMG4Thumbnail;
  private System.Windows.Forms.Label LabelMG4Pixels;
  private System.Windows.Forms.RadioButton RadioMG4MaxZoomLevels;
  private System.Windows.Forms.TextBox EditMG3Thumbnail;
  private System.Windows.Forms.TextBox EditMG4Thumbnail;
  private System.Windows.Forms.TabPage TabPageMG2;
  private System.Windows.Forms.GroupBox GroupMG2Advanced;
  private System.Windows.Forms.CheckBox ChkMG2Statistics;
  private System.Windows.Forms.TextBox EditMG2BlockSize;
  private System.Windows.Forms.CheckBox ChkMG2ImageEnhancement;
  private System.Windows.Forms.Label LabelMG2GWeight;
  private System.Windows.Forms.Label LabelMG2Weight;
  private System.Windows.Forms.TextBox EditMG2GWeight;
  private System.Windows.Forms.TextBox EditMG2Weight;
  private System.Windows.Forms.GroupBox GroupMG2EncodeRatio;
  private System.Windows.Forms.Label LabelMG2Grayscale;
  private System.Windows.Forms.Label label5;
  private System.Windows.Forms.TextBox EditMG2GrayscaleRatio;
  private System.Windows.Forms.Label LabelMG2Color;
  private System.Windows.Forms.Label label8;
  private System.Windows.Forms.TextBox EditMG2ColorRatio;
  private System.Windows.Forms.GroupBox GroupMG2ZoomLevels;
  private System.Windows.Forms.RadioButton RadioMG2ZoomLevels;
  private System.Windows.Forms.TextBox EditMG2ZoomLevels;
  private System.Windows.Forms.RadioButton RadioMG2Thumbnail;
  private System.Windows.Forms.Label LabelMG2Pixels;
  private System.Windows.Forms.RadioButton RadioMG2MaxZoomLevels;
  private System.Windows.Forms.TextBox EditMG2Thumbnail;
  private System.Windows.Forms.Button BtnMG2RestoreDefaults;
  private System.Windows.Forms.Label LabelMG3KB;
  private System.Windows.Forms.Label LabelMG4KB;
  private System.Windows.Forms.Label LabelMG3ToOne;
  private System.Windows.Forms.TextBox EditMG3FileSize;
  private System.Windows.Forms.Label LabelMG4ColorTo1;
  private System.Windows.Forms.TextBox EditMG4FileSize;
  private System.Windows.Forms.TextBox EditMG3ColorRatio;
  private System.Windows.Forms.RadioButton RadioMG3Lossless;
  private System.Windows.Forms.TextBox EditMG4MultiRatio;
  private System.Windows.Forms.TextBox EditMG4ColorRatio;
  private System.Windows.Forms.RadioButton RadioMG3FileSize;
  private System.Windows.Forms.RadioButton RadioMG4FileSize;
  private System.Windows.Forms.RadioButton RadioMG3EncodeRatio;
  private System.Windows.Forms.TextBox EditMG3Weight;
  private System.Windows.Forms.RadioButton RadioMG32Pass;
  private System.Windows.Forms.RadioButton RadioMG4EncodeRatio;
  private System.Windows.Forms.TextBox EditMG4Weight;
  private System.Windows.Forms.RadioButton RadioMG4AlphaSourceAuto;
  private System.Windows.Forms.RadioButton RadioMG31Pass;
  private System.Windows.Forms.RadioButton RadioMG4AlphaSourceOpaque;
  private System.Windows.Forms.Label LabelCropLineWidth;
  private System.Windows.Forms.CheckBox ChkMG3Optimizable;
  private System.Windows.Forms.CheckBox ChkMG4Optimizable;
  private System.Windows.Forms.TextBox EditCropLineWidth;
  private System.Windows.Forms.Label LabelMG3KWeight;
  private System.Windows.Forms.Label LabelMG4KWeight;
  private System.Windows.Forms.Button BtnMG3RestoreDefaults;
  private System.Windows.Forms.GroupBox GroupMG3Advanced;
  private System.Windows.Forms.Label LabelMG3StripHeight;
  private System.Windows.Forms.Button BtnMG4RestoreDefaults;
  private System.Windows.Forms.GroupBox GroupMG4Advanced;
  private System.Windows.Forms.Label LabelMG4StripHeight;
  private System.Windows.Forms.Label LabelMG3BlockSize;
  private System.Windows.Forms.Label LabelMG4BlockSize;
  private System.Windows.Forms.Label LabelMG3Sharpness;
  private System.Windows.Forms.TextBox EditMG3BlockSize;
  private System.Windows.Forms.Label LabelMG3FreqBalance;
  private System.Windows.Forms.TextBox EditMG3StripHeight;
  private System.Windows.Forms.Label LabelMG4Sharpness;
  private System.Windows.Forms.TextBox EditMG4BlockSize;
  private System.Windows.Forms.Label LabelMG4FreqBalance;
  private System.Windows.Forms.TextBox EditMG4StripHeight;
  private System.Windows.Forms.TextBox EditMG3FreqBalance;
  private System.Windows.Forms.TextBox EditMG4FreqBalance;
  private System.Windows.Forms.Label LabelMG3Weight;
  private System.Windows.Forms.TextBox EditMG3Sharpness;
  private System.Windows.Forms.TextBox EditMG3KWeight;
  private System.Windows.Forms.Label LabelMG4Weight;
  private System.Windows.Forms.TextBox EditMG4Sharpness;
  private System.Windows.Forms.TextBox EditMG4KWeight;
  private System.Windows.Forms.Label LabelCropHighlightColor;
  /// <summary>
  /// The chosen highlight colour is held only in this button's BackColor. Load sets it from the
  /// stored red, green and blue values, and OK reads them back from it.
  /// </summary>
  private System.Windows.Forms.Button BtnCropHighlightColor;
  private System.Windows.Forms.Label LabelCropLineColor;

  private System.Windows.Forms.GroupBox GroupMG3ZoomLevels;
  private System.Windows.Forms.GroupBox GroupMG3EncodeRatio;
  private System.Windows.Forms.GroupBox GroupMG4ZoomLevels;
  private System.Windows.Forms.GroupBox GroupMG4EncodeRatio;
  private System.Windows.Forms.Label LabelCBHighlightColor;
  private System.Windows.Forms.Button BtnCBHighlightColor;
  private System.Windows.Forms.Label LabelCBLineColor;
  private System.Windows.Forms.Button BtnAppearanceRestoreDefaults;
  #endregion
  #region Private_Members
  private System.Windows.Forms.Button BtnCBLineColor;
  private System.Windows.Forms.TabPage TabPageAppearance;
  private System.Windows.Forms.GroupBox GroupColorBalanceSettings;
  private System.Windows.Forms.TextBox EditCBLineWidth;
  private System.Windows.Forms.Label LabelCBLineWidth;
  private System.Windows.Forms.GroupBox GroupAOISettings;
  /// <summary>
  /// Holds the area-of-interest line width as text. ValidateData must accept it as an integer in
  /// range before OK parses it.
  /// </summary>
  private System.Windows.Forms.TextBox EditAOILineWidth;
  private System.Windows.Forms.Label LabelAOILineWidth;
  private System.Windows.Forms.Label LabelAOIHighlightColor;
  private System.Windows.Forms.Button BtnAOIHighlightColor;
  private System.Windows.Forms.Label LabelAOILineColor;
  private System.Windows.Forms.Button BtnAOILineColor;
  private System.Windows.Forms.GroupBox GroupCropSettings;
  /// <summary>
  /// As with the highlight button, the outline colour lives only in this button's BackColor between
  /// Load and OK.
  /// </summary>
  private System.Windows.Forms.Button BtnCropLineColor;
  /// <summary>
  /// ValidateData switches SelectedTab to the page that holds a bad value, so the control it then
  /// focuses is visible.
  /// </summary>
  private System.Windows.Forms.TabControl TabControlPreferences;
  private System.Windows.Forms.TabPage TabPageGeneral;
  private System.Windows.Forms.GroupBox GroupWorldFiles;
  private System.Windows.Forms.Label LabelWorldFiles;
  private System.Windows.Forms.Label LabelAuxFiles;
  private System.Windows.Forms.CheckBox ChkWorldFiles;
  private System.Windows.Forms.CheckBox ChkUseWorldFiles;
  private System.Windows.Forms.CheckBox ChkUseAuxXML;
  private System.Windows.Forms.GroupBox groupBox5;
  private System.Windows.Forms.GroupBox GroupNITFFormat;
  private System.Windows.Forms.RadioButton RadioNITFJ2K;
  private System.Windows.Forms.RadioButton RadioNITFRaw;
  /// <summary>
  /// A drop-down list the constructor fills through GxUtils.InitializeOutputFormatList before any
  /// item can be selected.
  /// </summary>
  private System.Windows.Forms.ComboBox ComboOutputFormat;
  private System.Windows.Forms.CheckBox ChkOutputFormatOverride;
  private System.Windows.Forms.Button BtnGeneralRestoreDefaults;
  private System.Windows.Forms.GroupBox groupBoxConcurrency;
  /// <summary>
  /// InitializeComponent sets the range to 1 through 256. Load clamps the stored value into that
  /// range, because NumericUpDown.Value throws ArgumentOutOfRangeException for a value outside
  /// Minimum..Maximum.
  /// </summary>
  private System.Windows.Forms.NumericUpDown SpinnerNumConcurrentJobs;
  /// <summary>
  /// Uses the same 1 through 256 range and the same clamping on Load as the jobs spinner.
  /// </summary>
  private System.Windows.Forms.NumericUpDown SpinnerThreadsTotal;
  private System.Windows.Forms.Label LabelNumConcurrentJobs;
  private System.Windows.Forms.Label LabelThreadsTotal;
  private System.Windows.Forms.GroupBox groupBox3;
  private System.Windows.Forms.GroupBox groupBox4;
  private System.Windows.Forms.GroupBox groupBox2;
  private System.Windows.Forms.CheckBox ChkSuppressErrors;
  private System.Windows.Forms.GroupBox groupBoxOutputFileGeneration;
  private System.Windows.Forms.RadioButton RadioFileGenOverwrite;
  private System.Windows.Forms.RadioButton RadioFileGenPrompt;
  private System.Windows.Forms.RadioButton RadioFileGenUnique;
  private System.Windows.Forms.GroupBox groupBox1;
  private System.Windows.Forms.Button BtnBrowseHistogramDir;
  private System.Windows.Forms.TextBox EditHistogramDir;
  private System.Windows.Forms.Label LabelHistogramFiles;
  private System.Windows.Forms.Button BtnBrowseLogDir;
  private System.Windows.Forms.TextBox EditLogDir;
  private System.Windows.Forms.Label LabelLogFiles;
  private System.Windows.Forms.Button BtnBrowseOutputDir;
  /// <summary>
  /// Trimmed on OK, but unlike the temporary folder it is not checked for existence.
  /// </summary>
  private System.Windows.Forms.TextBox EditOutputDir;
  private System.Windows.Forms.Label label2;
  private System.Windows.Forms.Button BtnBrowseTempDir;
  /// <summary>
  /// If this is not empty after trimming, ValidateData requires the folder to exist before anything
  /// is saved.
  /// </summary>
  private System.Windows.Forms.TextBox EditTempDir;
  private System.Windows.Forms.Label label1;
  private System.Windows.Forms.TabPage TabPageJ2K;
  private System.Windows.Forms.GroupBox GroupJ2KZoomLevels;
  private System.Windows.Forms.RadioButton RadioJ2KZoomLevels;
  private System.Windows.Forms.TextBox EditJ2KZoomLevels;
  private System.Windows.Forms.RadioButton RadioJ2KThumbnail;
  private System.Windows.Forms.Label LabelJ2KPixels;
  private System.Windows.Forms.RadioButton RadioJ2KMaxZoomLevels;
  private System.Windows.Forms.TextBox EditJ2KThumbnail;
  private System.Windows.Forms.GroupBox GroupJ2KEncodeRatio;
  private System.Windows.Forms.Label LabelJ2KGrayscale;
  private System.Windows.Forms.Label label6;
  private System.Windows.Forms.TextBox EditJ2KGrayscaleRatio;
  private System.Windows.Forms.Label LabelJ2KColor;
  private System.Windows.Forms.Label label10;
  private System.Windows.Forms.TextBox EditJ2KColorRatio;
  private System.Windows.Forms.RadioButton RadioJ2KLossless;
  private System.Windows.Forms.RadioButton RadioJ2KEncodeRatio;
  private System.Windows.Forms.Button BtnJ2KRestoreDefaults;
  private System.Windows.Forms.TabPage TabPageMG3;
  private System.Windows.Forms.TabPage TabPageMG4;
  /// <summary>
  /// The button's DialogResult is Cancel, and it is also the form's CancelButton. Clicking it or
  /// pressing Esc therefore closes the dialog with no handler and leaves the preferences untouched.
  /// </summary>
  private System.Windows.Forms.Button BtnCancel;
  /// <summary>
  /// This button has no DialogResult of its own, so the dialog closes only when BtnOK_Click sets
  /// one after validation. As the AcceptButton it also runs that handler when Enter is pressed.
  /// </summary>
  private System.Windows.Forms.Button BtnOK;
  #endregion
  private System.Windows.Forms.CheckBox ChkWriteESRIAuxFiles;
  /// <summary>
  /// Opens the advanced JPEG 2000 dialog that BtnJ2KAdvanced_Click creates and keeps.
  /// </summary>
  private System.Windows.Forms.Button BtnJ2KAdvanced;
  private System.Windows.Forms.GroupBox GroupMG3Despeckling;
  private System.Windows.Forms.GroupBox GroupMG4Despeckling;
  private System.Windows.Forms.GroupBox GroupJ2KDespeckling;
  private System.Windows.Forms.CheckBox ChkJ2KDespeckling;
  private System.Windows.Forms.CheckBox ChkMG3Despeckling;
  private System.Windows.Forms.CheckBox ChkMG4Despeckling;
  private System.Windows.Forms.CheckBox ChkMG4UseColorTransform;
  private System.Windows.Forms.Label labelMG4AlphaSource;
  private System.Windows.Forms.Label LabelMG4Multispectral;
  private System.Windows.Forms.Label LabelMG4MultispectralTo1;
  private System.Windows.Forms.CheckBox ChkMG4GrayscaleLossless;
  private System.Windows.Forms.CheckBox ChkMG4ColorLossless;
  private System.Windows.Forms.CheckBox ChkMG4MultispectralLossless;
  private System.Windows.Forms.CheckBox ChkBurnInRotation;
  private System.Windows.Forms.CheckBox ChkBurnInRPC;
  private System.Windows.Forms.CheckBox ChkGenerateBoundsShapefile;

#region " Private Members "
  /// <summary>
  /// Required designer variable.
  /// </summary>
  private System.ComponentModel.Container components = null;

  /// <summary>
  /// Change tracking for the dialog. Besides the general flag, some settings have their own flag.
  /// That lets a single change, such as the log folder or use of world or aux files, be spotted
  /// apart from all other edits.
  /// </summary>
  private bool bDirty;
  private bool bLogDirDirty;
  private bool bUseWorldFilesDirty;
  private bool bUseAuxXMLDirty;
  private bool bBurnInRPCDirty;
  private bool bBurnInRotationDirty;
  private bool bResCorrectDirty;
  /// <summary>
  /// Marks that defaults have been restored. It has no value set in the constructor, so it starts
  /// false, as a bool field does by default.
  /// </summary>
  private bool bRestoreDefaults;
  /// <summary>
  /// The advanced J2K dialog is null until something assigns it. Any code that uses it must first
  /// check for null.
  /// </summary>
  private PrefsJ2KAdvancedDlg m_pJ2KAdvancedDlg = null;
#endregion

  private System.Windows.Forms.GroupBox GroupMG4DynamicRange;
  /// <summary>
  /// A drop-down list that the constructor fills once through Globals.FillDynamicRangeComboBox.
  /// </summary>
  private System.Windows.Forms.ComboBox ComboDynamicRange;

  /// <summary>
  /// The order of steps matters here. The controls must exist before tabs are reordered or lists
  /// are filled. Lists must be filled before any stored value can select an item in them.
  /// </summary>
  public PrefsDlg()
  {
    //
    // Required for Windows Form Designer support
    //
    InitializeComponent();
    // This must follow InitializeComponent, since the tab pages it works on are only created
    // there.
    ReorderTabs();
    // FillToRight sizes tabs so that each row fills the width of the tab control. It only has an
    // effect when tabs wrap onto more than one row.
    TabControlPreferences.SizeMode = TabSizeMode.FillToRight;

    // The output format list must be filled before a saved format is selected in it. Setting a
    // selection on an empty ComboBox fails.
    GxUtils.InitializeOutputFormatList(ComboOutputFormat, 0);

    // The dynamic range choices are loaded here, once, before any value is selected. Filling the
    // list again would add the entries twice unless it is cleared first.
    Globals.FillDynamicRangeComboBox( ComboDynamicRange );

    // Only the general flag starts set, so the dialog counts as changed even before the user edits
    // anything. The specific flags start clear, so each one is set only by a real edit to its
    // setting.
    bDirty = true;
    bLogDirDirty = false;
    bUseWorldFilesDirty = false;
    bUseAuxXMLDirty = false;
    bBurnInRPCDirty = false;
    bBurnInRotationDirty = false;
    bResCorrectDirty = false;
    // lidar prefs control
    SettingsModel prefs = Globals.PREFS.ReadLidarPreferences();
    // lidarPreferencesControl is created in InitializeComponent, so this call must come after it.
    // Calling it earlier would throw a NullReferenceException.
    lidarPreferencesControl.Init(prefs);
  }

  /// <summary>
  /// components stays null when the designer added no components that need disposal, so the check
  /// is needed before calling Dispose.
  /// </summary>
  private void DisposeComponents()
  {
    // components is also created by BtnJ2KAdvanced_Click when the designer made none. The advanced
    // dialog placed in it there is disposed here along with everything else in the container.
    if(components != null) {
      components.Dispose();
    }
  }

  /// <summary>
  /// Owned components are released only when disposing is true, meaning Dispose was called
  /// directly. During finalization, managed objects may already have been finalized and must not be
  /// touched. base.Dispose always runs last, so the form's own handle is released in both cases.
  /// </summary>
  protected override void Dispose( bool disposing )
  {
    if( disposing ) {
      DisposeComponents();
    }
    base.Dispose( disposing );
  }
  #region Windows Form Designer generated code
  /// <summary>
  /// Creates the pages and the controls the dialog reads and sets: folders, georeferencing side
  /// files and concurrency (General), crop and area-of-interest drawing (Appearance), the MG4
  /// dynamic range, the advanced JPEG 2000 preferences and the hosted lidar preferences.
  /// </summary>
  private void InitializeComponent()
  {
    this.TabControlPreferences = new System.Windows.Forms.TabControl();
    this.TabPageGeneral = new System.Windows.Forms.TabPage();
    this.label1 = new System.Windows.Forms.Label();
    this.EditTempDir = new System.Windows.Forms.TextBox();
    this.BtnBrowseTempDir = new System.Windows.Forms.Button();
    this.label2 = new System.Windows.Forms.Label();
    this.EditOutputDir = new System.Windows.Forms.TextBox();
    this.BtnBrowseOutputDir = new System.Windows.Forms.Button();
    this.GroupWorldFiles = new System.Windows.Forms.GroupBox();
    this.ChkUseWorldFiles = new System.Windows.Forms.CheckBox();
    this.ChkUseAuxXML = new System.Windows.Forms.CheckBox();
    this.groupBoxConcurrency = new System.Windows.Forms.GroupBox();
    this.LabelNumConcurrentJobs = new System.Windows.Forms.Label();
    this.SpinnerNumConcurrentJobs = new System.Windows.Forms.NumericUpDown();
    this.LabelThreadsTotal = new System.Windows.Forms.Label();
    this.SpinnerThreadsTotal = new System.Windows.Forms.NumericUpDown();
    this.groupBox5 = new System.Windows.Forms.GroupBox();
    this.ComboOutputFormat = new System.Windows.Forms.ComboBox();
    this.BtnGeneralRestoreDefaults = new System.Windows.Forms.Button();
    this.TabPageAppearance = new System.Windows.Forms.TabPage();
    this.GroupCropSettings = new System.Windows.Forms.GroupBox();
    this.LabelCropLineColor = new System.Windows.Forms.Label();
    this.BtnCropLineColor = new System.Windows.Forms.Button();
    this.LabelCropHighlightColor = new System.Windows.Forms.Label();
    this.BtnCropHighlightColor = new System.Windows.Forms.Button();
    this.GroupAOISettings = new System.Windows.Forms.GroupBox();
    this.LabelAOILineWidth = new System.Windows.Forms.Label();
    this.EditAOILineWidth = new System.Windows.Forms.TextBox();
    this.TabPageMG4 = new System.Windows.Forms.TabPage();
    this.GroupMG4DynamicRange = new System.Windows.Forms.GroupBox();
    this.ComboDynamicRange = new System.Windows.Forms.ComboBox();
    this.TabPageJ2K = new System.Windows.Forms.TabPage();
    this.BtnJ2KAdvanced = new System.Windows.Forms.Button();
    this.TabPageLidar = new System.Windows.Forms.TabPage();
    this.lidarElementHost = new System.Windows.Forms.Integration.ElementHost();
    this.lidarPreferencesControl = new gxcommon_wpf.LidarPreferencesControl();
    this.BtnOK = new System.Windows.Forms.Button();
    this.BtnCancel = new System.Windows.Forms.Button();
    ((System.ComponentModel.ISupportInitialize)(this.SpinnerNumConcurrentJobs)).BeginInit();
    ((System.ComponentModel.ISupportInitialize)(this.SpinnerThreadsTotal)).BeginInit();
    this.SuspendLayout();
    //
    // General
    //
    this.label1.Location = new System.Drawing.Point(10, 12);
    this.label1.Size = new System.Drawing.Size(110, 20);
    this.label1.Text = "Temporary folder:";
    this.EditTempDir.Location = new System.Drawing.Point(120, 12);
    this.EditTempDir.Size = new System.Drawing.Size(250, 20);
    this.BtnBrowseTempDir.Location = new System.Drawing.Point(376, 11);
    this.BtnBrowseTempDir.Size = new System.Drawing.Size(75, 22);
    this.BtnBrowseTempDir.Text = "Browse...";
    this.BtnBrowseTempDir.Click += new System.EventHandler(this.BtnBrowseTempDir_Click);
    this.label2.Location = new System.Drawing.Point(10, 40);
    this.label2.Size = new System.Drawing.Size(110, 20);
    this.label2.Text = "Output folder:";
    this.EditOutputDir.Location = new System.Drawing.Point(120, 40);
    this.EditOutputDir.Size = new System.Drawing.Size(250, 20);
    this.BtnBrowseOutputDir.Location = new System.Drawing.Point(376, 39);
    this.BtnBrowseOutputDir.Size = new System.Drawing.Size(75, 22);
    this.BtnBrowseOutputDir.Text = "Browse...";
    this.BtnBrowseOutputDir.Click += new System.EventHandler(this.BtnBrowseOutputDir_Click);
    this.GroupWorldFiles.Controls.Add(this.ChkUseWorldFiles);
    this.GroupWorldFiles.Controls.Add(this.ChkUseAuxXML);
    this.GroupWorldFiles.Location = new System.Drawing.Point(10, 70);
    this.GroupWorldFiles.Size = new System.Drawing.Size(441, 70);
    this.GroupWorldFiles.Text = "Georeferencing";
    this.ChkUseWorldFiles.Location = new System.Drawing.Point(10, 18);
    this.ChkUseWorldFiles.Size = new System.Drawing.Size(400, 20);
    this.ChkUseWorldFiles.Text = "Use world files of the inputs";
    this.ChkUseAuxXML.Location = new System.Drawing.Point(10, 42);
    this.ChkUseAuxXML.Size = new System.Drawing.Size(400, 20);
    this.ChkUseAuxXML.Text = "Use .aux.xml files of the inputs";
    this.groupBoxConcurrency.Controls.Add(this.LabelNumConcurrentJobs);
    this.groupBoxConcurrency.Controls.Add(this.SpinnerNumConcurrentJobs);
    this.groupBoxConcurrency.Controls.Add(this.LabelThreadsTotal);
    this.groupBoxConcurrency.Controls.Add(this.SpinnerThreadsTotal);
    this.groupBoxConcurrency.Location = new System.Drawing.Point(10, 146);
    this.groupBoxConcurrency.Size = new System.Drawing.Size(441, 72);
    this.groupBoxConcurrency.Text = "Concurrency";
    this.LabelNumConcurrentJobs.Location = new System.Drawing.Point(10, 20);
    this.LabelNumConcurrentJobs.Size = new System.Drawing.Size(200, 20);
    this.LabelNumConcurrentJobs.Text = "Jobs running at once:";
    this.SpinnerNumConcurrentJobs.Location = new System.Drawing.Point(220, 18);
    this.SpinnerNumConcurrentJobs.Size = new System.Drawing.Size(60, 20);
    this.SpinnerNumConcurrentJobs.Minimum = 1;
    this.SpinnerNumConcurrentJobs.Maximum = 256;
    this.LabelThreadsTotal.Location = new System.Drawing.Point(10, 44);
    this.LabelThreadsTotal.Size = new System.Drawing.Size(200, 20);
    this.LabelThreadsTotal.Text = "Threads for all jobs:";
    this.SpinnerThreadsTotal.Location = new System.Drawing.Point(220, 42);
    this.SpinnerThreadsTotal.Size = new System.Drawing.Size(60, 20);
    this.SpinnerThreadsTotal.Minimum = 1;
    this.SpinnerThreadsTotal.Maximum = 256;
    this.groupBox5.Controls.Add(this.ComboOutputFormat);
    this.groupBox5.Location = new System.Drawing.Point(10, 224);
    this.groupBox5.Size = new System.Drawing.Size(441, 50);
    this.groupBox5.Text = "Output format";
    this.ComboOutputFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
    this.ComboOutputFormat.Location = new System.Drawing.Point(10, 18);
    this.ComboOutputFormat.Size = new System.Drawing.Size(250, 21);
    this.BtnGeneralRestoreDefaults.Location = new System.Drawing.Point(331, 284);
    this.BtnGeneralRestoreDefaults.Size = new System.Drawing.Size(120, 23);
    this.BtnGeneralRestoreDefaults.Text = "Restore Defaults";
    this.BtnGeneralRestoreDefaults.Click += new System.EventHandler(this.BtnGeneralRestoreDefaults_Click);
    this.TabPageGeneral.Controls.Add(this.label1);
    this.TabPageGeneral.Controls.Add(this.EditTempDir);
    this.TabPageGeneral.Controls.Add(this.BtnBrowseTempDir);
    this.TabPageGeneral.Controls.Add(this.label2);
    this.TabPageGeneral.Controls.Add(this.EditOutputDir);
    this.TabPageGeneral.Controls.Add(this.BtnBrowseOutputDir);
    this.TabPageGeneral.Controls.Add(this.GroupWorldFiles);
    this.TabPageGeneral.Controls.Add(this.groupBoxConcurrency);
    this.TabPageGeneral.Controls.Add(this.groupBox5);
    this.TabPageGeneral.Controls.Add(this.BtnGeneralRestoreDefaults);
    this.TabPageGeneral.Text = "General";
    //
    // Appearance
    //
    this.GroupCropSettings.Controls.Add(this.LabelCropLineColor);
    this.GroupCropSettings.Controls.Add(this.BtnCropLineColor);
    this.GroupCropSettings.Controls.Add(this.LabelCropHighlightColor);
    this.GroupCropSettings.Controls.Add(this.BtnCropHighlightColor);
    this.GroupCropSettings.Location = new System.Drawing.Point(10, 10);
    this.GroupCropSettings.Size = new System.Drawing.Size(441, 76);
    this.GroupCropSettings.Text = "Cropping";
    this.LabelCropLineColor.Location = new System.Drawing.Point(10, 20);
    this.LabelCropLineColor.Size = new System.Drawing.Size(150, 20);
    this.LabelCropLineColor.Text = "Outline color:";
    this.BtnCropLineColor.Location = new System.Drawing.Point(170, 18);
    this.BtnCropLineColor.Size = new System.Drawing.Size(40, 22);
    this.BtnCropLineColor.Click += new System.EventHandler(this.BtnCropLineColor_Click);
    this.LabelCropHighlightColor.Location = new System.Drawing.Point(10, 46);
    this.LabelCropHighlightColor.Size = new System.Drawing.Size(150, 20);
    this.LabelCropHighlightColor.Text = "Highlight color:";
    this.BtnCropHighlightColor.Location = new System.Drawing.Point(170, 44);
    this.BtnCropHighlightColor.Size = new System.Drawing.Size(40, 22);
    this.BtnCropHighlightColor.Click += new System.EventHandler(this.BtnCropHighlightColor_Click);
    this.GroupAOISettings.Controls.Add(this.LabelAOILineWidth);
    this.GroupAOISettings.Controls.Add(this.EditAOILineWidth);
    this.GroupAOISettings.Location = new System.Drawing.Point(10, 92);
    this.GroupAOISettings.Size = new System.Drawing.Size(441, 50);
    this.GroupAOISettings.Text = "Area of Interest";
    this.LabelAOILineWidth.Location = new System.Drawing.Point(10, 20);
    this.LabelAOILineWidth.Size = new System.Drawing.Size(150, 20);
    this.LabelAOILineWidth.Text = "Line width:";
    this.EditAOILineWidth.Location = new System.Drawing.Point(170, 18);
    this.EditAOILineWidth.Size = new System.Drawing.Size(40, 20);
    this.TabPageAppearance.Controls.Add(this.GroupCropSettings);
    this.TabPageAppearance.Controls.Add(this.GroupAOISettings);
    this.TabPageAppearance.Text = "Appearance";
    //
    // MrSID Generation 4
    //
    this.GroupMG4DynamicRange.Controls.Add(this.ComboDynamicRange);
    this.GroupMG4DynamicRange.Location = new System.Drawing.Point(10, 10);
    this.GroupMG4DynamicRange.Size = new System.Drawing.Size(441, 50);
    this.GroupMG4DynamicRange.Text = "Dynamic Range";
    this.ComboDynamicRange.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
    this.ComboDynamicRange.Location = new System.Drawing.Point(10, 18);
    this.ComboDynamicRange.Size = new System.Drawing.Size(250, 21);
    this.TabPageMG4.Controls.Add(this.GroupMG4DynamicRange);
    this.TabPageMG4.Text = "MrSID Generation 4";
    //
    // JPEG 2000
    //
    this.BtnJ2KAdvanced.Location = new System.Drawing.Point(10, 10);
    this.BtnJ2KAdvanced.Size = new System.Drawing.Size(150, 23);
    this.BtnJ2KAdvanced.Text = "Advanced...";
    this.BtnJ2KAdvanced.Click += new System.EventHandler(this.BtnJ2KAdvanced_Click);
    this.TabPageJ2K.Controls.Add(this.BtnJ2KAdvanced);
    this.TabPageJ2K.Text = "JPEG 2000";
    //
    // Lidar
    //
    this.lidarElementHost.Dock = System.Windows.Forms.DockStyle.Fill;
    this.lidarElementHost.Child = this.lidarPreferencesControl;
    this.TabPageLidar.Controls.Add(this.lidarElementHost);
    this.TabPageLidar.Text = "LiDAR";
    //
    // Dialog
    //
    this.TabControlPreferences.Controls.Add(this.TabPageGeneral);
    this.TabControlPreferences.Location = new System.Drawing.Point(8, 8);
    this.TabControlPreferences.Size = new System.Drawing.Size(470, 345);
    this.BtnOK.Location = new System.Drawing.Point(322, 362);
    this.BtnOK.Size = new System.Drawing.Size(75, 23);
    this.BtnOK.Text = "OK";
    this.BtnOK.Click += new System.EventHandler(this.BtnOK_Click);
    this.BtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
    this.BtnCancel.Location = new System.Drawing.Point(403, 362);
    this.BtnCancel.Size = new System.Drawing.Size(75, 23);
    this.BtnCancel.Text = "Cancel";
    this.AcceptButton = this.BtnOK;
    this.CancelButton = this.BtnCancel;
    this.ClientSize = new System.Drawing.Size(486, 394);
    this.Controls.Add(this.TabControlPreferences);
    this.Controls.Add(this.BtnOK);
    this.Controls.Add(this.BtnCancel);
    this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
    this.MaximizeBox = false;
    this.MinimizeBox = false;
    this.Name = "PrefsDlg";
    this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
    this.Text = "Preferences";
    this.Load += new System.EventHandler(this.PrefsDlg_Load);
    ((System.ComponentModel.ISupportInitialize)(this.SpinnerNumConcurrentJobs)).EndInit();
    ((System.ComponentModel.ISupportInitialize)(this.SpinnerThreadsTotal)).EndInit();
    this.ResumeLayout(false);
  }
  #endregion

  /// <summary>
  /// The pages in the order the dialog shows them.
  /// </summary>
  private void ReorderTabs()
  {
    // Clearing removes TabPageGeneral, which InitializeComponent already added, so it is not
    // listed twice. The Add calls below set the tab order, and a page created in
    // InitializeComponent but not added here is never shown.
    TabControlPreferences.TabPages.Clear();
    TabControlPreferences.TabPages.Add(TabPageGeneral);
    TabControlPreferences.TabPages.Add(TabPageAppearance);
    TabControlPreferences.TabPages.Add(TabPageMG4);
    TabControlPreferences.TabPages.Add(TabPageJ2K);
    TabControlPreferences.TabPages.Add(TabPageLidar);
  }

  /// <summary>
  /// True when the user asked for the default preferences; the caller restores them.
  /// </summary>
  public bool GetRestoreDefaults()
  {
    // Nothing resets this flag, so it stays true even if the dialog later ends with Cancel.
    return bRestoreDefaults;
  }

  /// <summary>
  /// Runs on the form's Load event, after the constructor and before the dialog first appears.
  /// Every setting read here is written back by BtnOK_Click, so a new setting needs a line in both
  /// methods.
  /// </summary>
  private void PrefsDlg_Load(object sender, System.EventArgs e)
  {
    Preferences prefs = Globals.PREFS;
    EditTempDir.Text = prefs.stTempDir;
    EditOutputDir.Text = prefs.stOutputDir;
    ChkUseWorldFiles.Checked = prefs.bUseWorldFiles;
    ChkUseAuxXML.Checked = prefs.bUseAuxXML;
    // The stored count is first capped at Maximum and then raised to Minimum. With the designer
    // range 1 to 256, a stored 0 shows as 1, 500 shows as 256, and 8 stays 8.
    SpinnerNumConcurrentJobs.Value = System.Math.Max(SpinnerNumConcurrentJobs.Minimum, System.Math.Min(SpinnerNumConcurrentJobs.Maximum, prefs.getNumConcurrentJobs()));
    SpinnerThreadsTotal.Value = System.Math.Max(SpinnerThreadsTotal.Minimum, System.Math.Min(SpinnerThreadsTotal.Maximum, prefs.getNumThreadsTotal()));
    // The three-argument FromArgb gives an opaque colour with alpha 255. It throws
    // ArgumentException if any stored component lies outside 0 to 255.
    BtnCropLineColor.BackColor = System.Drawing.Color.FromArgb(prefs.iCropOutlineRed, prefs.iCropOutlineGreen, prefs.iCropOutlineBlue);
    BtnCropHighlightColor.BackColor = System.Drawing.Color.FromArgb(prefs.iCropHighlightRed, prefs.iCropHighlightGreen, prefs.iCropHighlightBlue);
    // The integer is shown as decimal text. ValidateData parses it back on OK.
    EditAOILineWidth.Text = System.Convert.ToString(prefs.iAOILineWidth);
  }

  /// <summary>
  /// Shared by both browse buttons. The dialog opens at the folder already typed. Only OK replaces
  /// the text, so cancelling keeps whatever was there, and the using block disposes the dialog
  /// either way.
  /// </summary>
  private void BrowseFolder(System.Windows.Forms.TextBox edit)
  {
    using (System.Windows.Forms.FolderBrowserDialog dlg = new System.Windows.Forms.FolderBrowserDialog())
    {
      dlg.SelectedPath = edit.Text;
      if (dlg.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
        edit.Text = dlg.SelectedPath;
    }
  }

  private void BtnBrowseTempDir_Click(object sender, System.EventArgs e)
  {
    // Writes into EditTempDir, which ValidateData checks for existence.
    BrowseFolder(EditTempDir);
  }

  private void BtnBrowseOutputDir_Click(object sender, System.EventArgs e)
  {
    // Writes into EditOutputDir, which is saved without an existence check.
    BrowseFolder(EditOutputDir);
  }

  /// <summary>
  /// Shared by both colour buttons. The button's current BackColor seeds the dialog, and the button
  /// changes only when the user confirms, so cancelling leaves the colour as it was.
  /// </summary>
  private void PickColor(System.Windows.Forms.Button button)
  {
    using (System.Windows.Forms.ColorDialog dlg = new System.Windows.Forms.ColorDialog())
    {
      dlg.Color = button.BackColor;
      // Opens the dialog with its custom-colour section already expanded.
      dlg.FullOpen = true;
      if (dlg.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
        button.BackColor = dlg.Color;
    }
  }

  private void BtnCropLineColor_Click(object sender, System.EventArgs e)
  {
    // Edits the colour that OK saves as the crop outline components.
    PickColor(BtnCropLineColor);
  }

  private void BtnCropHighlightColor_Click(object sender, System.EventArgs e)
  {
    // Edits the colour that OK saves as the crop highlight components.
    PickColor(BtnCropHighlightColor);
  }

  /// <summary>
  /// The advanced JPEG 2000 preferences are edited on a copy, taken over on OK.
  /// </summary>
  private void BtnJ2KAdvanced_Click(object sender, System.EventArgs e)
  {
    // The dialog is built on the first click only and is then reused. Edits made in an earlier
    // opening stay in it until OK reads them.
    if (m_pJ2KAdvancedDlg == null)
    {
      // Its starting values come from Globals.PREFS as they stand at the first click.
      m_pJ2KAdvancedDlg = new PrefsJ2KAdvancedDlg(Globals.PREFS);
      // Adding the dialog to components ties its disposal to this form's Dispose. The container is
      // created here when the designer left it null.
      if (components == null)
        components = new System.ComponentModel.Container();
      components.Add(m_pJ2KAdvancedDlg);
    }
    // The result of ShowDialog is ignored. At OK, whether the advanced settings are taken over
    // depends only on IsDirty.
    m_pJ2KAdvancedDlg.ShowDialog(this);
  }

  private void BtnGeneralRestoreDefaults_Click(object sender, System.EventArgs e)
  {
    // Only the flags change here. The controls on the page still show the old values, and OK still
    // writes them to prefs.
    bRestoreDefaults = true;
    bDirty = true;
  }

  /// <summary>
  /// A temporary folder that is given must exist, and the area-of-interest line keeps the
  /// widths the viewer draws.
  /// </summary>
  private bool ValidateData()
  {
    // Checks run in order, temporary folder and then line width. Only the first failure is
    // reported before the method returns.
    int iWidth;
    // Trimming first means a folder made only of spaces becomes empty and skips the existence
    // check. For example, "   " passes and is saved as "".
    string stTempDir = EditTempDir.Text.Trim();
    if (stTempDir.Length > 0 && !System.IO.Directory.Exists(stTempDir))
    {
      // The page is switched before the message so the control that ShowErrorAndFocus focuses is
      // on the visible tab.
      TabControlPreferences.SelectedTab = TabPageGeneral;
      Module1.ShowErrorAndFocus(string.Format(Strings.GetString("INVALID_TEMP_DIR"), stTempDir), Strings.GetString("VAL_INVALIDVALUE_LABEL"), EditTempDir);
      return false;
    }
    // TryParse fails on empty text, non-digits or a number too large for int. The bounds are
    // inclusive, so a width equal to either limit passes.
    if (!int.TryParse(EditAOILineWidth.Text.Trim(), out iWidth) || iWidth < EncodeSettings.iLINEWIDTH_MIN || iWidth > EncodeSettings.iLINEWIDTH_MAX)
    {
      TabControlPreferences.SelectedTab = TabPageAppearance;
      // The message is formatted with the minimum and maximum, so the user sees the allowed range.
      Module1.ShowErrorAndFocus(string.Format(Strings.GetString("VAL_OUTOFRANGE_MSG"), EncodeSettings.iLINEWIDTH_MIN, EncodeSettings.iLINEWIDTH_MAX),
        Strings.GetString("VAL_INVALIDVALUE_LABEL"), EditAOILineWidth);
      return false;
    }
    return true;
  }

  /// <summary>
  /// Nothing is written to prefs until validation succeeds. An invalid entry leaves the stored
  /// preferences unchanged and keeps the dialog open.
  /// </summary>
  private void BtnOK_Click(object sender, System.EventArgs e)
  {
    if (!ValidateData())
      return;

    Preferences prefs = Globals.PREFS;
    // The advanced settings are copied into prefs before the page fields are written. If a field
    // is set in both places, the page's value wins.
    if (m_pJ2KAdvancedDlg != null && m_pJ2KAdvancedDlg.IsDirty())
      m_pJ2KAdvancedDlg.GetSettings().CopyTo(ref prefs);
    prefs.stTempDir = EditTempDir.Text.Trim();
    prefs.stOutputDir = EditOutputDir.Text.Trim();
    prefs.bUseWorldFiles = ChkUseWorldFiles.Checked;
    prefs.bUseAuxXML = ChkUseAuxXML.Checked;
    // The decimal spinner values are cast to int. They are whole numbers because the spinners use
    // the default of no decimal places.
    prefs.setNumConcurrentJobs((int)SpinnerNumConcurrentJobs.Value);
    prefs.setNumThreadsTotal((int)SpinnerThreadsTotal.Value);
    // Only the red, green and blue components are stored, so alpha is not kept. Load always
    // rebuilds the colour as opaque.
    prefs.iCropOutlineRed = BtnCropLineColor.BackColor.R;
    prefs.iCropOutlineGreen = BtnCropLineColor.BackColor.G;
    prefs.iCropOutlineBlue = BtnCropLineColor.BackColor.B;
    prefs.iCropHighlightRed = BtnCropHighlightColor.BackColor.R;
    prefs.iCropHighlightGreen = BtnCropHighlightColor.BackColor.G;
    prefs.iCropHighlightBlue = BtnCropHighlightColor.BackColor.B;
    // int.Parse cannot fail here, because ValidateData has just accepted this same trimmed text.
    prefs.iAOILineWidth = int.Parse(EditAOILineWidth.Text.Trim());

    // Setting DialogResult lets the code that called ShowDialog see OK. Close then ends the modal
    // loop.
    DialogResult = System.Windows.Forms.DialogResult.OK;
    Close();
  }

  /// <summary>
  /// These fields are declared after Dispose, but they are still designer fields set in
  /// InitializeComponent. Where a field sits in the class makes no difference to when it is set.
  /// </summary>
  private System.Windows.Forms.TabPage TabPageLidar;
  /// <summary>
  /// The ElementHost places the WPF lidar control inside this Windows Forms dialog. The control
  /// must stay a child of this host to be shown and disposed with the form.
  /// </summary>
  private System.Windows.Forms.Integration.ElementHost lidarElementHost;
  /// <summary>
  /// Created in InitializeComponent and hosted by lidarElementHost. The constructor hands it the
  /// settings from ReadLidarPreferences through Init.
  /// </summary>
  private gxcommon_wpf.LidarPreferencesControl lidarPreferencesControl;
}

}
