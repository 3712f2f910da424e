/*
 * Holds the state of the encode options dialog: its tab, group and input controls, a working list
 * of encode jobs, shared settings and selection objects, and an enable state for each tab. The
 * constructor builds the controls and stores the list returned by StaticMethods.DeepCopy for the
 * caller's jobs. It then sets up parameters, settings, selection state and tab order, fills each
 * tab in a fixed sequence and applies the requested start tab. All of this runs with
 * m_bIgnoreChange raised, which is cleared only as the last step. Callers read the jobs back
 * through Jobs, and DisposeOwnedResources releases the component container, the settings object
 * and, if it is disposable, the selection object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using GeoEngineCLR;
using gxcommon_wpf;

namespace Kepler
{
    public partial class EncodeOptionsDlg : Form
    {
        private Button BtnCancel;
        private Button BtnOK;
        private TabControl TabControlEncode;
        private TabPage TabPageInput;
        private TabPage TabPageOutput;
        private TabPage TabPageEncode;
        private RadioButton Radio2Pass;
        private RadioButton Radio1Pass;
        private CheckBox ChkOptimizable;
        private TextBox EditKWeight;
        private TextBox EditWeight;
        private Label LabelStripHeight;
        private Label LabelBlockSize;
        private Label LabelSharpness;
        private Label LabelFreqBalance;
        private Label LabelKWeight;
        private Label LabelWeight;
        private TextBox EditSharpness;
        private TextBox EditBlockSize;
        private TextBox EditFreqBalance;
        private TextBox EditStripHeight;
        private TabPage TabPageSecurity;
        private TextBox EditPassword;
        private CheckBox ChkPassword;
        private TextBox EditJobName;
        private Label StaticJobName;
        private GroupBox GroupInputImage;
        private Label StaticInputType;
        private GroupBox GroupOutputOptions;
        private CheckBox ChkTestEncode;
        private CheckBox ChkFlattenMosaic;
        private GroupBox GroupAdvancedMG3MG4;
        private GroupBox GroupAdvancedMG2;
        private TextBox EditMG2Weight;
        private Label LabelMG2Gamma;
        private Label LabelMG2Weight;
        private TextBox EditMG2Gamma;
        private CheckBox ChkDither;
        private GroupBox GroupAdvancedJ2K;
        private CheckBox ChkHideTyping;
        private Label LabelConfirmPassword;
        private TextBox EditConfirmPassword;
        private GroupBox GroupDOQCrop;
        private RadioButton RadioDOQDisabled;
        private RadioButton RadioDOQPrimary;
        private GroupBox GroupResample;
        private Label LabelRemoveLevels;
        private ComboBox ComboRemoveLevels;
        private TextBox EditMG2BlockSize;
        private GroupBox GroupPassword;
        private Label LabelPassword;
        private CheckBox ChkResample;
        private GroupBox GroupMultiRes;
        private CheckBox ChkMultiRes;
        private CheckBox ChkStatistics;
        private Label LabelJ2KStripHeight;
        private TextBox EditJ2KStripHeight;
        private Label LabelJ2KBitsOfPrecision;
        private ComboBox ComboJ2KBitsOfPrecision;
        private Label LabelDataRange;
        private GroupBox GroupMultiTransparency;
        private GroupBox GroupMG4AlphaSource;
        /// <summary>
        /// These two members are public, unlike the other controls, so code outside the class can
        /// reach the despeckling check box and its options button.
        /// </summary>
        public CheckBox ChkAlphaOptionDespeckling;
        public Button BtnAlphaOptionDespecklingOptions;
        private Button BtnApplyTransparency;
        private TextBox EditTransparency;
        private Label LabelEditTransparency;
        private ListView ListViewTransparency;
        private CheckBox ChkMultiTransparency;
        private ColumnHeader Band;
        private ColumnHeader Value;
        private TabPage TabPageMultiTransparency;
        private TabPage TabPageMG4AlphaSource;
        private GroupBox GroupTargetSpace;
        private ComboBox ComboTargetSpace;
        private Label LabelTargetSpace;
        private ComboBox ComboTargetBand1;
        private Label LabelTargetBand1;
        private ComboBox ComboTargetBand2;
        private Label LabelTargetBand2;
        private ComboBox ComboTargetBand3;
        private Label LabelTargetBand3;
        private ComboBox ComboTargetBand4;
        private Label LabelTargetBand4;
        private Button BtnApplyTransToAll;
        private Button BtnMultiTransPicker;
        private GroupBox GroupJ2KCodeblockSize;
        private TextBox EditJ2KCodeblockHeight;
        private Label LabelJ2KCodeblockHeight;
        private TextBox EditJ2KCodeblockWidth;
        private Label LabelJ2KCodeblockWidth;
        private GroupBox GroupJ2KTileSize;
        private TextBox EditJ2KTileSizeHeight;
        private Label LabelJ2KTileSizeWidth;
        private TextBox EditJ2KTileSizeWidth;
        private Label LabelJ2KTileSizeHeight;
        private CheckBox ChkJ2KUseTileSize;
        private Label LabelJ2KTileParts;
        private Button BtnJ2KMetadata;
        private CheckBox ChkJ2KUse97Wavelet;
        private CheckBox ChkJ2KUsePLTMarkers;
        private Label LabelJ2KProgressionOrder;
        private ComboBox ComboJ2KProgressionOrder;
        private Button BtnJ2KPrecincts;
        private TextBox EditJ2KFlushPeriod;
        private CheckBox ChkJ2KFlushPeriod;
        private TextBox EditJ2KQualityLayers;
        private Label LabelJ2KQualityLayers;
        private CheckBox ChkJ2KTilePartsR;
        private CheckBox ChkJ2KTilePartsL;
        private CheckBox ChkJ2KTilePartsC;
        private GroupBox GroupTileParts;
        private ListBox ListBoxInputImages;
        private Label LabelInputFiles;
        private GroupBox GroupProfiles;
        private Label LabelSelectedProfile;
        private Button BtnProfileManager;
        private Button BtnSaveProfile;
        private Label LabelProfileName;
        private CheckBox ChkMG2BlockSize;
        private CheckBox ChkMultiSRSMosaic;
        private CheckBox ChkMultiresResolution;
        private TextBox EditMultiresXRes;
        private Label LabelMultiresXRes;
        private TextBox EditMultiresYRes;
        private Label LabelMultiresYRes;
        private TextBox EditMultiresBlockSize;
        private Label LabelMultiresBlockSize;
        private Label LabelMultiresResample;
        private ComboBox ComboMultiresResample;
        private CheckBox ChkMultiresTempFiles;
        private CheckBox ChkNITFMulti;
        private GroupBox GroupWorldFiles;
        private CheckBox ChkUseWorldFiles;
        private CheckBox ChckUseAuxXML;
        private CheckBox ChkConvertTo8Bit;
        private GroupBox GroupFlatten;
        private Label LabelFlattenSize;
        private TextBox EditFlattenSize;
        private TextBox EditJ2KTileLengthMarkers;
        private CheckBox ChkJ2KTileLengthMarkers;
        private Label LabelMG2EstimatedMemory;
        private Label StaticMG2EstimatedMemory;
        private Label StaticMG3EstimatedMemory;
        private Label LabelMG3EstimatedMemory;
        private TabPage TabPageMG2Advanced;
        private TabPage TabPageMG3MG4Advanced;
        private TabPage TabPageJP2Advanced;
        private Label LabelMG2Help;
        private Label LabelMG3Help;
        private Label LabelJP2Help;
        private GroupBox GroupMosaicOptions;
        private Button BtnMG4ASTransPicker;
        private Button BtnApplyMG4ASTransToAll;
        private Label LabelEditMG4ASTransparency;
        private ListView ListViewMG4ASTransparency;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private TextBox EditMG4ASTransparency;
        private Button BtnApplyMG4ASTransparency;
        private RadioButton RadioMG4AlphaSourceUseTransparency;
        private RadioButton RadioMG4AlphaSourceAuto;
        private RadioButton RadioMG4AlphaSourceOpaque;
        private CheckBox CheckDiscardAlpha;
        private GroupBox GroupMG4DiscardAlpha;
        private Button BtnMultispectralDlg;
        private CheckBox ChkUseColorTransform;
        private Label StaticNumNonAlphaBands;
        private Label LabelNumNonAlphaBands;
        private TabPage TabPageZoom;
        private Label LabelActualThumbSize;
        private RadioButton RadioThumbnail;
        private RadioButton RadioZoomLevels;
        private Label LabelZoomLevelPixels;
        private TextBox EditThumbnail;
        private TextBox EditZoomLevels;
        private RadioButton RadioMaxZoomLevels;
        private TransparentTrackBar SliderZoomLevels;
        private GroupBox GroupZoomLevels;
        private Button BtnBrowseWatermark;
        private TextBox EditWatermarkFile;
        private CheckBox ChkWatermark;
        private CheckBox ChkGenerateBoundsShapefile;
        private GroupBox groupBox1;
        private CheckBox ChkBurnInRotation;
        private CheckBox ChkBurnInRPC;
        private TabPage TabPageMG4Quantization;
        private GroupBox GroupMG4Quantization;
        private ListView ListViewMG4Quantization;
        private ColumnHeader columnHeaderQBand;
        private ColumnHeader columnHeaderQScale;
        private ColumnHeader columnHeaderQNoData;
        private ColumnHeader columnHeaderQMin;
        private ColumnHeader columnHeaderQMax;
        private Button BtnApplyQuantizationToAll;
        private Button BtnApplyQuantizationToSelected;
        private Label labelQNoData;
        private Label labelQScale;
        private Label labelQMin;
        private Label labelQMax;
        private TextBox textBoxQScale;
        private TextBox textBoxQNoData;
        private TextBox textBoxQMin;
        private TextBox textBoxQMax;
        private GroupBox GroupDynamicRange;
        private ComboBox ComboDynamicRange;
        private Button BtnResetAllBands;
        /// <summary>
        /// Component container that DisposeOwnedResources disposes; it is checked for null first,
        /// so a form without designer components still disposes cleanly.
        /// </summary>
        private Container components;
        /// <summary>
        /// The dialog's working job list, assigned once in the constructor from
        /// StaticMethods.DeepCopy. Jobs returns this list, not the list the caller passed in.
        /// </summary>
        private List<MEncodeJob> m_jobs;
        /// <summary>
        /// Parameter holders across the jobs. InitializeMultiParams is called right after m_jobs is
        /// assigned, so any setup it does can already read the working list.
        /// </summary>
        private MultiDataSource m_dataSource;
        private MultiRasterSource m_rasterSource;
        private MultiMosaicRasterSource m_mosaicRasterSource;
        private MultiPixelParams m_pixelParams;
        private MultiRowCacheParams m_rowCacheParams;
        private MultiWarpParams m_multiWarpParams;
        private MultiStateSet<MDataSource.FileFormat> m_multiFormat;
        /// <summary>
        /// Created in the constructor before SetupSelectionState, which receives it as an argument.
        /// DisposeOwnedResources disposes it when it is not null.
        /// </summary>
        private EncodeSettings m_settings;
        /// <summary>
        /// Selection summary filled by JobListWrapper.SetupSelectionState. Its iSelectedJobs count
        /// decides m_bSingleJob, and it is disposed only if its runtime type implements
        /// IDisposable.
        /// </summary>
        private SelectionProperties m_selection;
        /// <summary>
        /// True only when exactly one job is selected. Zero or several selected jobs both give
        /// false.
        /// </summary>
        private bool m_bSingleJob;
        /// <summary>
        /// Raised for the whole constructor sequence and cleared as its final statement. Any code
        /// that reads it while the tabs are being filled and enabled sees true.
        /// </summary>
        private bool m_bIgnoreChange;
        private bool m_transparencyIsReal;
        private bool bHideTypingDirty;
        /// <summary>
        /// Per-tab enable states. The constructor sets most of them to EnableTabsENUM.Enable before
        /// any tab is initialized, and EnableTabs runs after all the initializers.
        /// </summary>
        private EnableTabsENUM m_eiInputTabEnabled;
        private EnableTabsENUM m_eiOutputTabEnabled;
        private EnableTabsENUM m_eiEncodeTabEnabled;
        private EnableTabsENUM m_eiMG2AdvancedTabEnabled;
        private EnableTabsENUM m_eiMG3MG4AdvancedTabEnabled;
        private EnableTabsENUM m_eiJP2AdvancedTabEnabled;
        private EnableTabsENUM m_eiTransparencyTabEnabled;
        private EnableTabsENUM m_eiMultiTransparencyTabEnabled;
        private EnableTabsENUM m_eiMG4AlphaSourceTabEnabled;
        private EnableTabsENUM m_eiMG4QuantizationTabEnabled;
        private EnableTabsENUM m_eiSecurityTabEnabled;
        private EnableTabsENUM m_eiCroppingTabEnabled;
        private EnableTabsENUM m_eiMosaicTabEnabled;
        private static bool bHIDETYPING;
        private static int iRESAMPLE_NEAREST_INDEX;
        private static int iRESAMPLE_BILINEAR_INDEX;
        private static int iRESAMPLE_BICUBIC_INDEX;

        /// <summary>
        /// Builds the controls, takes the working job list, computes the selection state and fills
        /// every tab, then applies the enable state for the requested start tab.
        /// </summary>
        public EncodeOptionsDlg(IList<MEncodeJob> jobs,
            StartTab tab)
        {
            InitializeComponent();
            // MinimumSize is copied from the size the form has just after InitializeComponent, so
            // the user can enlarge the dialog but not shrink it below that starting size.
            this.Icon = Globals.GetIcon();
            this.MinimumSize = this.Size;
            // From here on the dialog works on the returned list; the jobs argument is not
            // referenced again.
            m_jobs = StaticMethods.DeepCopy(jobs);
            InitializeMultiParams();
            // The settings object must exist before SetupSelectionState, which takes it together
            // with the job list and the new selection object.
            m_settings = new EncodeSettings();

            SelectionProperties selection = new SelectionProperties();
            m_selection = selection;
            // Fills the selection object from the working jobs and the settings. ReorderTabs
            // follows, so tab order can depend on this selection state.
            JobListWrapper.SetupSelectionState(m_jobs, m_settings, selection);
            ReorderTabs();

            // Example: with three jobs selected, iSelectedJobs is 3, so m_bSingleJob is false and
            // the dialog treats the edit as multi-job.
            m_bSingleJob = (m_selection.iSelectedJobs == 1);
            // Raised before any control is filled, so any handler that checks it can skip values
            // written during setup.
            m_bIgnoreChange = true;
            // The hide-typing state starts out unmodified for this dialog instance.
            bHideTypingDirty = false;

            // Every tab state is reset to Enable before the initializers run, so these assignments
            // come before the Initialize calls.
            m_eiInputTabEnabled = EnableTabsENUM.Enable;
            m_eiOutputTabEnabled = EnableTabsENUM.Enable;
            m_eiEncodeTabEnabled = EnableTabsENUM.Enable;
            m_eiMG2AdvancedTabEnabled = EnableTabsENUM.Enable;
            m_eiMG3MG4AdvancedTabEnabled = EnableTabsENUM.Enable;
            m_eiJP2AdvancedTabEnabled = EnableTabsENUM.Enable;
            m_eiMultiTransparencyTabEnabled = EnableTabsENUM.Enable;
            m_eiMG4AlphaSourceTabEnabled = EnableTabsENUM.Enable;
            m_eiMG4QuantizationTabEnabled = EnableTabsENUM.Enable;
            m_eiSecurityTabEnabled = EnableTabsENUM.Enable;
            m_eiCroppingTabEnabled = EnableTabsENUM.Enable;
            m_eiMosaicTabEnabled = EnableTabsENUM.Enable;

            // Tabs are filled in a fixed order. The resample group is set up right after the
            // output tab and before the encode tab.
            InitializeInputTab();
            InitializeOutputTab();
            InitializeResampleGroup();
            InitializeEncodeTab();
            InitializeMG2AdvancedTab();
            InitializeMG3MG4AdvancedTab();
            InitializeJP2AdvancedTab();
            InitializeMultiTransparencyTab();
            InitializeMG4AlphaSourceTab();
            InitializeMG4QuantizationTab();
            InitializeSecurityTab();

            // Applied after every tab has been initialized, so the enable pass sees all controls
            // already filled.
            EnableTabs(tab);

            // Cleared only now, after filling and enabling are done; from this point on, control
            // changes are treated as user edits.
            m_bIgnoreChange = false;
        }

        /// <summary>
        /// Exposes the dialog's working list, the one produced in the constructor, so callers read
        /// back the jobs the dialog holds rather than their original list.
        /// </summary>
        public List<MEncodeJob> Jobs
        {
            get { return m_jobs; }
        }

        /// <summary>
        /// Releases objects owned by the dialog. Each step tolerates a missing object, so a partly
        /// built instance can still be cleaned up.
        /// </summary>
        private void DisposeOwnedResources()
        {
            if (components != null)
            {
                // Disposes the container and whatever components were registered in it.
                components.Dispose();
            }
            if (m_settings != null)
            {
                // EncodeSettings is disposed directly because it is created by this class.
                m_settings.Dispose();
            }

            (m_selection as IDisposable)?.Dispose();
        }
    }
}
