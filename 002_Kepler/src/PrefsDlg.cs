using System.ComponentModel;
using System.Management;
using System.Windows.Forms;
using OSGeo.GDAL;
using System.Windows.Controls;

using gxcommon_wpf;

using TelveLix.GeoExpress.Core;
using TelveLix.Logonic;
using TelveLix.LidarViewerLib;
using TelveLix.LidarDSDK;
using TelveLix.LidarAppSupport;

using LTI.Support;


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
  private System.Windows.Forms.TextBox EditAOILineWidth;
  private System.Windows.Forms.Label LabelAOILineWidth;
  private System.Windows.Forms.Label LabelAOIHighlightColor;
  private System.Windows.Forms.Button BtnAOIHighlightColor;
  private System.Windows.Forms.Label LabelAOILineColor;
  private System.Windows.Forms.Button BtnAOILineColor;
  private System.Windows.Forms.GroupBox GroupCropSettings;
  private System.Windows.Forms.Button BtnCropLineColor;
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
  private System.Windows.Forms.ComboBox ComboOutputFormat;
  private System.Windows.Forms.CheckBox ChkOutputFormatOverride;
  private System.Windows.Forms.Button BtnGeneralRestoreDefaults;
  private System.Windows.Forms.GroupBox groupBoxConcurrency;
  private System.Windows.Forms.NumericUpDown SpinnerNumConcurrentJobs;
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
  private System.Windows.Forms.TextBox EditOutputDir;
  private System.Windows.Forms.Label label2;
  private System.Windows.Forms.Button BtnBrowseTempDir;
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
  private System.Windows.Forms.Button BtnCancel;
  private System.Windows.Forms.Button BtnOK;
  #endregion
  private System.Windows.Forms.CheckBox ChkWriteESRIAuxFiles;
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
  private gxcommon_wpf.LidarPreferencesControl lidarPreferencesControl;
}

}
