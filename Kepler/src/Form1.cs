/*
 * The application's main window: a WinForms form that hosts a WPF main panel and a WinForms raster
 * preview page, and implements IGxMainForm so shared code can call back into it. Menu and toolbar
 * handlers open a dialog, write its result into the job list wrapper, mark the project dirty and
 * call RefreshProperties. RefreshProperties re-queries the selected images, refills
 * currentSettings and currentSelection, and then updates the toolbar and the preview tab.
 * Form1_Load must run before nearly every other member, because it creates the view model, job
 * list, project, clipboard and job queue, and its InitializeControls builds the previewer and
 * wires the overlay callbacks. Callbacks from other threads are marshalled with Invoke or
 * BeginInvoke, and bIgnoreHandlers stops re-entrant refreshes while code changes controls itself.
 */
using gxcommon_wpf;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Windows.Interop;
using TelveLix;
using TelveLix.LidarAppSupport;
using GeoEngineCLR;

namespace Kepler
{
    public partial class Form1 : Form, IGxMainForm
    {
        #region Designer controls
        /// <summary>
        /// Classic menu bar, attached as this.Menu. Each of its five top-level menus has a Popup
        /// handler that sets item Enabled and Visible state just before the menu opens, instead of
        /// keeping that state current all the time.
        /// </summary>
        private MainMenu MainMenu;
        private MenuItem FileMenuSeparator2;
        private MenuItem FileMenuSeparator3;
        private MenuItem ProjectMenuSeparator1;
        private MenuItem OptionsMenuSeparator1;
        private MenuItem MenuAboutSeparator;
        private MenuItem FileMenu;
        private MenuItem ProjectMenu;
        private MenuItem OptionsMenu;
        private MenuItem ToolsMenu;
        private MenuItem HelpMenu;
        private MenuItem MenuNewProject;
        private MenuItem MenuOpenProject;
        private MenuItem MenuSaveProject;
        private MenuItem MenuSaveProjectAs;
        /// <summary>
        /// Filled by Globals.MRUMENU, which receives both recent menus by ref in Form1_Load.
        /// MenuFile_Popup disables either menu while it has no child items.
        /// </summary>
        private MenuItem MenuRecentProjects;
        private MenuItem MenuRecentFiles;
        private MenuItem MenuExit;
        private MenuItem MenuAddSingleImage;
        private MenuItem MenuAddMosaic;
        private MenuItem MenuEncodeSelectedJobs;
        private MenuItem MenuEncodeAllJobs;
        private MenuItem MenuJobOptions;
        private MenuItem MenuAdvancedOptions;
        private MenuItem MenuPreferences;
        private MenuItem MenuContents;
        private MenuItem MenuAbout;
        private MenuItem MenuOptOut;
        private MenuItem MenuOnlineSupport;
        /// <summary>
        /// Buttons are identified by their Tag string, which is parsed with Convert.ToInt32 and
        /// compared with ButtonE values in Toolbar_ButtonClick, EnableToolbarButton and
        /// GetToolbarButtonEnabled. Changing a Tag changes the result of all three lookups.
        /// </summary>
        private ToolStrip Toolbar;
        /// <summary>
        /// Only Panels[0] is ever read or written, through SetStatusMessage and GetStatusMessage.
        /// </summary>
        private StatusBar StatusBar;
        /// <summary>
        /// A plain Panel despite its name. InitializeControls gives it to the WPF panel's
        /// PreviewFormsHost, so the raster preview, its toolbar, the scale slider and the
        /// coordinate labels appear inside the WPF layout.
        /// </summary>
        private Panel TabPagePreview;
        private ToolStripButton ToolbarAddImage;
        private ToolStripButton ToolbarAddMosaic;
        private ToolStripButton ToolbarCrop;
        private MenuItem MenuAddColorCompositeImage;
        private MenuItem MenuTileOptions;
        private MenuItem MenuMetadata;
        private MenuItem ImageListMenuMetadata;
        private MenuItem MosaicListMenuMetadata;
        private MenuItem MenuCropping;
        private MenuItem MenuCancelEncoding;
        private System.Windows.Controls.ProgressBar ProgressTotalJobs;
        private System.Windows.Controls.TextBlock StaticTotalJobs;
        private System.Windows.Forms.Label StaticMosaicType;
        private System.Windows.Forms.Label LabelMosaicType;
        private System.Windows.Forms.Label StaticMosaicColorSpace;
        private System.Windows.Forms.Label LabelMosaicColorSpace;
        /// <summary>
        /// Enabled only while the usage meter preference is the cartridge meter; Form1_Load and the
        /// licensing handler set this. No Interval is assigned, so it uses the WinForms default of
        /// 100 ms, and each tick asks the view model to refresh the cartridge.
        /// </summary>
        private System.Windows.Forms.Timer TimerNetworkECM;
        private MenuItem MenuDebug;
        private ToolStrip SparkleToolbar;
        /// <summary>
        /// Layout placeholder only: InitializeControls copies its location, anchor and size to the
        /// MultiImagePreviewPanel it creates, and then hides it.
        /// </summary>
        private Panel PanelSparklePreview;
        private StatusBarPanel StatusBarPanel1;
        private ToolStripButton SparkleZoomInButton;
        private ToolStripButton SparkleZoomOutButton;
        private ToolStripButton SparklePanButton;
        private ToolStripButton SparkleHomeButton;

        /// <summary>
        /// The encode preview counts as on only when this box is both enabled and checked
        /// (IsEncodePreviewActive). Code unchecks it under bIgnoreHandlers whenever the previewed
        /// job or mosaic tile changes, and UpdatePreviewControls unchecks it whenever it becomes
        /// disabled.
        /// </summary>
        private CheckBox ChkEncodePreview;
        /// <summary>
        /// Its value is a resolution level. A negative n means a magnification of 2^|n| to 1 and a
        /// positive n means 1 to 2^n, both in the scale label and in the magnification that the
        /// mouse-up handler passes to the previewer.
        /// </summary>
        private TransparentTrackBar SliderPreviewScale;
        private System.Windows.Forms.Label StaticPreviewScale;
        private System.Windows.Forms.Label LabelPreviewXCoord;
        private System.Windows.Forms.Label LabelPreviewYCoord;
        private System.Windows.Forms.Label StaticPreviewXCoord;
        private System.Windows.Forms.Label StaticPreviewYCoord;
        private MenuItem UpdateListMenuMetadata;
        private MenuItem OptimizeListMenuMetadata;
        private ToolStripButton SparkleImagePropsButton;
        private ToolStripButton SparkleBandSelectorButton;
        private ToolStripButton ToolbarAOI;
        private MenuItem MenuAreaOfInterest;
        /// <summary>
        /// A 250 ms debounce for decode notifications. OnViewerOverlayDecode stops and restarts it
        /// on every call, and the tick stops it again, so one burst of notifications leads to a
        /// single status-bar update.
        /// </summary>
        private System.Windows.Forms.Timer PreviewerTimer;
        private MenuItem MenuPrintLog;
        private MenuItem FileMenuSeparator1;
        private Panel PanelEncodePreview;
        private MenuItem MenuDebugButton;
        private ToolStripButton ToolbarColorBalance;
        private MenuItem MenuColorBalance;
        private MenuItem MenuLicenseManager;
        private IContainer components;
        private MenuItem menuItem1;
        private MenuItem ImageListMenuExportSettings;
        private MenuItem menuItem3;
        private MenuItem MosaicListMenuExportSettings;
        private MenuItem menuItem4;
        private MenuItem UpdateListMenuExportSettings;
        private MenuItem menuItem5;
        private MenuItem OptimizeListMenuExportSettings;
        private MenuItem MenuPublishSeparator;
        private MenuItem MenuPublish;
        /// <summary>
        /// Hidden item that carries the Ctrl+Q shortcut. It is wired to MenuExit_Click, the same
        /// handler as Exit, so it also closes through the Closing checks.
        /// </summary>
        private MenuItem MenuQuit;
        private ToolStripButton ToolbarReproject;
        private MenuItem MenuReproject;
        private ToolStripButton SparkleSmoothZoomButton;
        private ToolStripButton ToolbarEditMetadata;
        private ToolStripButton ToolbarDespeckle;
        private ColumnHeader EditMetadataHeader;
        private ColumnHeader DespeckleHeader;
        private MenuItem MenuAddEditMetadata;
        private MenuItem MenuAddDespeckle;
        private MenuItem MenuDespecklingOptions;
        private MenuItem MenuOpenLogFilesFolder;
        private MenuItem MenuNITFSegments;
        private ToolStripSeparator ToolbarSeparator2;
        private ToolStripSeparator sparkleSep1;
        /// <summary>
        /// Hosts the WPF MainPanel created in Form1_Load. Its top-right corner, converted to screen
        /// coordinates, is where the band selector window first appears.
        /// </summary>
        private ElementHost MainPanelElementHost;
        private Panel AutoScrollPanel;

        #endregion    // Designer controls

        #region
        /// <summary>
        /// Created in Form1_Load with references to the job list and the project. It is cleared
        /// after every new, open, load and save of a project.
        /// </summary>
        public KeplerClipboard clipboard;
        /// <summary>
        /// Holds the project file name and the dirty flag. SetDirty and SetWindowTitle read it; it
        /// is null until Form1_Load runs, which SetWindowTitle checks for.
        /// </summary>
        private KeplerProject project;
        /// <summary>
        /// Wraps the WPF job tree view. Almost every handler reads the selection from it and writes
        /// edited jobs back through it.
        /// </summary>
        private JobListWrapper jobs;
        /// <summary>
        /// Merged view of the selected jobs' settings. GetSelectionState refills it in
        /// RefreshProperties and SaveCurrentSettingsToSelection writes it back; the Enable* checks
        /// read it, so they are only as current as the last refresh.
        /// </summary>
        private EncodeSettings currentSettings;
        /// <summary>
        /// Flags that describe the selection: job count, queued jobs, kinds of output, and which
        /// parts are dirty. Most Enable* checks test bHasQueuedJobs first, so a queued or running
        /// job blocks editing of the whole selection.
        /// </summary>
        private SelectionProperties currentSelection;
        /// <summary>
        /// Created and initialized in InitializeControls; the print-log handler checks it for null
        /// before use.
        /// </summary>
        private EncodeResults encodeResults;
        /// <summary>
        /// Created in Form1_Load with this form as its owner. It supplies the job queue that
        /// Globals.JOBQUEUE is set to, and setting its SelectedTab switches tabs and, through the
        /// PropertyChanged hook, shows or hides the floating windows.
        /// </summary>
        private gxcommon_wpf.MainViewModel mainViewModel;
        private gxcommon_wpf.MainPanel m_mainPanel;
        /// <summary>
        /// False until the last step of Form1_Load.
        /// </summary>
        private bool bAppInit;
        /// <summary>
        /// Unmanaged object built with ConstructCriticalSection in memory from Module1.@new.
        /// DisposeResources must destroy it and free the block with the same byte count that was
        /// allocated.
        /// </summary>
        private unsafe LTUtilCriticalSection* m_pCriticalSection;
        /// <summary>
        /// Raster preview control created in InitializeControls. Many members dereference it
        /// directly, so they assume Form1_Load has already run.
        /// </summary>
        private MultiImagePreviewPanel m_pPreviewer;
        private MPreviewerImageStageManager m_previewImage;
        private unsafe SimpleImageStageManager* m_pEncodePreviewImage;
        /// <summary>
        /// Set together with the next flag through SetPreviewStateDirty. The two flags track the
        /// source preview and the encode preview separately.
        /// </summary>
        private bool m_bPreviewImageDirty;
        private bool m_bEncodePreviewImageDirty;
        /// <summary>
        /// Last decode state the previewer reported; PreviewerTimer_Tick reads it to choose between
        /// showing and clearing the status message.
        /// </summary>
        private bool m_bPreviewerDecoding;
        /// <summary>
        /// Set to None in InitializeControls.
        /// </summary>
        private PreviewStateENUM eiPreviewState;
        /// <summary>
        /// The job whose image the preview tab shows. SetCurrentPreviewSettings compares it by
        /// reference, so an equal copy still counts as a change.
        /// </summary>
        private EncodeSettings pCurrentPreview;
        /// <summary>
        /// The twelve overlay callbacks are kept in fields as well as passed to the previewer. The
        /// fields keep each delegate reachable for the form's lifetime, however the previewer holds
        /// it.
        /// </summary>
        private ViewerOverlayMouseWheelDelegate m_previewMouseWheel;
        private ViewerOverlayMouseUpDelegate m_previewMouseUp;
        private ViewerOverlayMouseDownDelegate m_previewMouseDown;
        private ViewerOverlayMouseMoveDelegate m_previewMouseMove;
        private ViewerOverlayMouseDragDelegate m_previewMouseDrag;
        private ViewerOverlayMouseEnterDelegate m_previewMouseEnter;
        private ViewerOverlayMouseLeaveDelegate m_previewMouseLeave;
        private ViewerOverlayDecodeDelegate m_previewDecode;
        private ViewerOverlayDownloadDelegate m_previewDownload;
        private ViewerOverlaySetSceneDelegate m_previewSetScene;
        private ViewerOverlayDecodeErrorDelegate m_previewDecodeError;
        private ViewerOverlayDownloadErrorDelegate m_previewDownloadError;
        /// <summary>
        /// Re-entrancy guard. It is set while RefreshProperties runs and while code changes
        /// controls itself, so the slider mouse-up, the selection-change handlers and nested
        /// RefreshProperties calls return without acting. Most setters save the previous value and
        /// restore it afterwards, so a nested guard does not clear the outer one.
        /// </summary>
        private bool bIgnoreHandlers;
        /// <summary>
        /// Set at the end of InitializeControls; the size-changed handler does nothing until then.
        /// </summary>
        private bool m_bResizeInitialized;
        private int m_iDefaultWindowWidth;
        private int m_iDefaultWindowHeight;
        private int m_iDefaultJobListHeight;
        private int m_iDefaultLogWidth;
        private int m_iDefaultLogHeight;
        private System.Collections.ArrayList m_currentListSelection;
        /// <summary>
        /// Checked by SaveOutputFileName and cleared by SaveTextToCurrentSelection once the name
        /// has been written to the selected jobs.
        /// </summary>
        private bool m_bOutputFileDirty;
        private bool m_bEncodeRatioDirty;
        private bool m_bTargetFileSizeDirty;
        /// <summary>
        /// Floating band selector window. It is created on the first ShowBandSelector(true) and set
        /// back to null by BandSelectorClosed; each use in this form checks it for null first.
        /// </summary>
        private BandSelectorDlg m_bandSelectorDlg;
        /// <summary>
        /// Created once in Form1_Load and passed to every new BandSelectorDlg, so a re-created
        /// dialog gets the same callbacks. DisposeResources releases them.
        /// </summary>
        private ApplyDisplayPropsHandler m_applyDisplayPropsHandler;
        private BandSelectorClosedHandler m_bandSelectorClosedHandler;
        private FloatingWindowDeactivateHandler m_deactivateHandler;
        #endregion    // internal variables

        #region
        private static SKU m_sku = SKU.Trial;
        #endregion

        #region Form creation and destruction

        /// <summary>
        /// The constructor only prepares native state and the designer layout. The object graph the
        /// handlers depend on is built later, in Form1_Load, so nearly nothing may be used between
        /// construction and load.
        /// </summary>
        public unsafe Form1()
        {
            // Runs first, before any control or unmanaged object exists.
            Module1.EarlyForcedModuleLoad();

            m_bResizeInitialized = false;
            bAppInit = false;

            // The byte count allocated here must match the count passed to Module1.delete in
            // DisposeResources.
            LTUtilCriticalSection* pMemory = (LTUtilCriticalSection*)Module1.@new(48);
            // ConstructCriticalSection is called only on a non-null block; otherwise the field
            // stays null.
            m_pCriticalSection = (pMemory != null) ? Module1.ConstructCriticalSection(pMemory) : null;
            Module1.InitializeCriticalSection(m_pCriticalSection);

            //
            // Required for Windows Form Designer support.
            //
            InitializeComponent();

            //
            // Required for GX initialization
            //
            InitializeGXComponents();
        }

        /// <summary>
        /// Called only from Dispose(true). It releases the container components and the previewer,
        /// then destroys and frees the unmanaged critical section, then the objects created in
        /// Form1_Load, each checked for null because Dispose can run on a form that never loaded.
        /// </summary>
        unsafe void DisposeResources()
        {
            if (components != null)
            {
                components.Dispose();
            }

            CleanUpPreviewer(false);

            if (m_pCriticalSection != null)
            {
                Module1.DestroyCriticalSection(m_pCriticalSection);
                Module1.delete(m_pCriticalSection, 48);     // heap allocated
            }
            // Setting the field to null makes a second call skip the destroy and delete pair.
            m_pCriticalSection = null;

            if (project != null) project.Dispose();
            if (clipboard != null) clipboard.Dispose();

            // The job list and the selection are disposed only when their runtime type implements
            // IDisposable; otherwise the as-cast yields null and they are skipped.
            if (jobs as IDisposable != null) ((IDisposable)jobs).Dispose();
            if (currentSettings != null) currentSettings.Dispose();

            if (currentSelection as IDisposable != null) ((IDisposable)currentSelection).Dispose();

            if (encodeResults != null) encodeResults.Dispose();

            if (m_pPreviewer != null) m_pPreviewer.Dispose();

            // Read into a local before Close, so the call uses the reference read here even if
            // closing changes the field.
            BandSelectorDlg temp = m_bandSelectorDlg;

            if (temp != null)
            {
                temp.Close();
            }

            // Dropping the handlers releases the delegates that point back into this form.
            m_applyDisplayPropsHandler = null;
            m_bandSelectorClosedHandler = null;
            m_deactivateHandler = null;
        }
        #endregion    // Form creation and destruction

        #region
        // UI initialization
        private void InitializeComponent()
        {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Kepler.Form1));
			this.MainMenu = new System.Windows.Forms.MainMenu(this.components);
			this.FileMenu = new System.Windows.Forms.MenuItem();
			this.MenuAddSingleImage = new System.Windows.Forms.MenuItem();
			this.MenuAddMosaic = new System.Windows.Forms.MenuItem();
			this.MenuAddColorCompositeImage = new System.Windows.Forms.MenuItem();
			this.ProjectMenuSeparator1 = new System.Windows.Forms.MenuItem();
			this.MenuNewProject = new System.Windows.Forms.MenuItem();
			this.MenuOpenProject = new System.Windows.Forms.MenuItem();
			this.MenuSaveProject = new System.Windows.Forms.MenuItem();
			this.MenuSaveProjectAs = new System.Windows.Forms.MenuItem();
			this.FileMenuSeparator1 = new System.Windows.Forms.MenuItem();
			this.MenuPrintLog = new System.Windows.Forms.MenuItem();
			this.FileMenuSeparator2 = new System.Windows.Forms.MenuItem();
			this.MenuRecentProjects = new System.Windows.Forms.MenuItem();
			this.MenuRecentFiles = new System.Windows.Forms.MenuItem();
			this.FileMenuSeparator3 = new System.Windows.Forms.MenuItem();
			this.MenuExit = new System.Windows.Forms.MenuItem();
			this.MenuQuit = new System.Windows.Forms.MenuItem();
			this.ProjectMenu = new System.Windows.Forms.MenuItem();
			this.MenuEncodeSelectedJobs = new System.Windows.Forms.MenuItem();
			this.MenuEncodeAllJobs = new System.Windows.Forms.MenuItem();
			this.MenuCancelEncoding = new System.Windows.Forms.MenuItem();
			this.OptionsMenu = new System.Windows.Forms.MenuItem();
			this.MenuJobOptions = new System.Windows.Forms.MenuItem();
			this.MenuAdvancedOptions = new System.Windows.Forms.MenuItem();
			this.MenuTileOptions = new System.Windows.Forms.MenuItem();
			this.MenuNITFSegments = new System.Windows.Forms.MenuItem();
			this.OptionsMenuSeparator1 = new System.Windows.Forms.MenuItem();
			this.MenuPreferences = new System.Windows.Forms.MenuItem();
			this.MenuLicenseManager = new System.Windows.Forms.MenuItem();
			this.ToolsMenu = new System.Windows.Forms.MenuItem();
			this.MenuMetadata = new System.Windows.Forms.MenuItem();
			this.MenuDespecklingOptions = new System.Windows.Forms.MenuItem();
			this.MenuCropping = new System.Windows.Forms.MenuItem();
			this.MenuAreaOfInterest = new System.Windows.Forms.MenuItem();
			this.MenuColorBalance = new System.Windows.Forms.MenuItem();
			this.MenuReproject = new System.Windows.Forms.MenuItem();
			this.MenuPublishSeparator = new System.Windows.Forms.MenuItem();
			this.MenuPublish = new System.Windows.Forms.MenuItem();
			this.HelpMenu = new System.Windows.Forms.MenuItem();
			this.MenuContents = new System.Windows.Forms.MenuItem();
			this.MenuAboutSeparator = new System.Windows.Forms.MenuItem();
			this.MenuAbout = new System.Windows.Forms.MenuItem();
			this.MenuOptOut = new System.Windows.Forms.MenuItem();
			this.MenuOnlineSupport = new System.Windows.Forms.MenuItem();
			this.MenuDebug = new System.Windows.Forms.MenuItem();
			this.MenuDebugButton = new System.Windows.Forms.MenuItem();
			this.MenuOpenLogFilesFolder = new System.Windows.Forms.MenuItem();
			this.ImageListMenuMetadata = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.ImageListMenuExportSettings = new System.Windows.Forms.MenuItem();
			this.Toolbar = new System.Windows.Forms.ToolStrip();
			this.ToolbarAddImage = new System.Windows.Forms.ToolStripButton();
			this.ToolbarAddMosaic = new System.Windows.Forms.ToolStripButton();
			this.ToolbarSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.ToolbarEditMetadata = new System.Windows.Forms.ToolStripButton();
			this.ToolbarDespeckle = new System.Windows.Forms.ToolStripButton();
			this.ToolbarCrop = new System.Windows.Forms.ToolStripButton();
			this.ToolbarAOI = new System.Windows.Forms.ToolStripButton();
			this.ToolbarColorBalance = new System.Windows.Forms.ToolStripButton();
			this.ToolbarReproject = new System.Windows.Forms.ToolStripButton();
			this.StatusBar = new System.Windows.Forms.StatusBar();
			this.StatusBarPanel1 = new System.Windows.Forms.StatusBarPanel();
			this.PanelEncodePreview = new System.Windows.Forms.Panel();
			this.TabPagePreview = new System.Windows.Forms.Panel();
			this.ChkEncodePreview = new System.Windows.Forms.CheckBox();
			this.PanelSparklePreview = new System.Windows.Forms.Panel();
			this.StaticPreviewYCoord = new System.Windows.Forms.Label();
			this.LabelPreviewXCoord = new System.Windows.Forms.Label();
			this.StaticPreviewScale = new System.Windows.Forms.Label();
			this.SliderPreviewScale = new TransparentTrackBar();
			this.SparkleToolbar = new System.Windows.Forms.ToolStrip();
			this.SparkleHomeButton = new System.Windows.Forms.ToolStripButton();
			this.SparklePanButton = new System.Windows.Forms.ToolStripButton();
			this.SparkleZoomInButton = new System.Windows.Forms.ToolStripButton();
			this.SparkleZoomOutButton = new System.Windows.Forms.ToolStripButton();
			this.SparkleSmoothZoomButton = new System.Windows.Forms.ToolStripButton();
			this.sparkleSep1 = new System.Windows.Forms.ToolStripSeparator();
			this.SparkleBandSelectorButton = new System.Windows.Forms.ToolStripButton();
			this.SparkleImagePropsButton = new System.Windows.Forms.ToolStripButton();
			this.LabelPreviewYCoord = new System.Windows.Forms.Label();
			this.StaticPreviewXCoord = new System.Windows.Forms.Label();
			this.EditMetadataHeader = new System.Windows.Forms.ColumnHeader();
			this.DespeckleHeader = new System.Windows.Forms.ColumnHeader();
			this.MosaicListMenuMetadata = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.MosaicListMenuExportSettings = new System.Windows.Forms.MenuItem();
			this.UpdateListMenuMetadata = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.UpdateListMenuExportSettings = new System.Windows.Forms.MenuItem();
			this.OptimizeListMenuMetadata = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.OptimizeListMenuExportSettings = new System.Windows.Forms.MenuItem();
			this.TimerNetworkECM = new System.Windows.Forms.Timer(this.components);
			this.PreviewerTimer = new System.Windows.Forms.Timer(this.components);
			this.MainPanelElementHost = new System.Windows.Forms.Integration.ElementHost();
			this.AutoScrollPanel = new System.Windows.Forms.Panel();
			this.Toolbar.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.StatusBarPanel1)).BeginInit();
			this.TabPagePreview.SuspendLayout();
			this.PanelEncodePreview.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.SliderPreviewScale)).BeginInit();
			this.SparkleToolbar.SuspendLayout();
			this.SuspendLayout();
			// 
			// MainMenu
			// 
			this.MainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.FileMenu,
            this.ProjectMenu,
            this.OptionsMenu,
            this.ToolsMenu,
            this.HelpMenu});
			// 
			// FileMenu
			// 
			this.FileMenu.Index = 0;
			this.FileMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.MenuAddSingleImage,
            this.MenuAddMosaic,
            this.MenuAddColorCompositeImage,
            this.ProjectMenuSeparator1,
            this.MenuNewProject,
            this.MenuOpenProject,
            this.MenuSaveProject,
            this.MenuSaveProjectAs,
            this.FileMenuSeparator1,
            this.MenuPrintLog,
            this.FileMenuSeparator2,
            this.MenuRecentProjects,
            this.MenuRecentFiles,
            this.FileMenuSeparator3,
            this.MenuExit,
            this.MenuQuit});
			this.FileMenu.Text = "&File";
			this.FileMenu.Popup += new System.EventHandler(this.MenuFile_Popup);
			// 
			// MenuAddSingleImage
			// 
			this.MenuAddSingleImage.Index = 0;
			this.MenuAddSingleImage.Text = "Add &image(s)...";
			this.MenuAddSingleImage.Click += new System.EventHandler(this.MenuAddImage_Click);
			// 
			// MenuAddMosaic
			// 
			this.MenuAddMosaic.Index = 1;
			this.MenuAddMosaic.Text = "Create new &mosaic of images...";
			this.MenuAddMosaic.Click += new System.EventHandler(this.MenuAddMosaic_Click);
			// 
			// MenuAddColorCompositeImage
			// 
			this.MenuAddColorCompositeImage.Index = 2;
			this.MenuAddColorCompositeImage.Text = "Add color com&posite image to encode...";
			this.MenuAddColorCompositeImage.Click += new System.EventHandler(this.MenuAddColorCompositeImage_Click);
			// 
			// ProjectMenuSeparator1
			// 
			this.ProjectMenuSeparator1.Index = 3;
			this.ProjectMenuSeparator1.Text = "-";
			// 
			// MenuNewProject
			// 
			this.MenuNewProject.Index = 4;
			this.MenuNewProject.Shortcut = System.Windows.Forms.Shortcut.CtrlN;
			this.MenuNewProject.Text = "&New project";
			this.MenuNewProject.Click += new System.EventHandler(this.MenuNewProject_Click);
			// 
			// MenuOpenProject
			// 
			this.MenuOpenProject.Index = 5;
			this.MenuOpenProject.Shortcut = System.Windows.Forms.Shortcut.CtrlO;
			this.MenuOpenProject.Text = "&Open project...";
			this.MenuOpenProject.Click += new System.EventHandler(this.MenuOpenProject_Click);
			// 
			// MenuSaveProject
			// 
			this.MenuSaveProject.Index = 6;
			this.MenuSaveProject.Shortcut = System.Windows.Forms.Shortcut.CtrlS;
			this.MenuSaveProject.Text = "&Save project";
			this.MenuSaveProject.Click += new System.EventHandler(this.MenuSaveProject_Click);
			// 
			// MenuSaveProjectAs
			// 
			this.MenuSaveProjectAs.Index = 7;
			this.MenuSaveProjectAs.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftS;
			this.MenuSaveProjectAs.Text = "Save project &as...";
			this.MenuSaveProjectAs.Click += new System.EventHandler(this.MenuSaveProjectAs_Click);
			// 
			// FileMenuSeparator1
			// 
			this.FileMenuSeparator1.Index = 8;
			this.FileMenuSeparator1.Text = "-";
			// 
			// MenuPrintLog
			// 
			this.MenuPrintLog.Index = 9;
			this.MenuPrintLog.Shortcut = System.Windows.Forms.Shortcut.CtrlP;
			this.MenuPrintLog.Text = "&Print session log";
			this.MenuPrintLog.Click += new System.EventHandler(this.MenuPrintLog_Click);
			// 
			// FileMenuSeparator2
			// 
			this.FileMenuSeparator2.Index = 10;
			this.FileMenuSeparator2.Text = "-";
			// 
			// MenuRecentProjects
			// 
			this.MenuRecentProjects.Index = 11;
			this.MenuRecentProjects.Text = "Recent pro&jects";
			// 
			// MenuRecentFiles
			// 
			this.MenuRecentFiles.Index = 12;
			this.MenuRecentFiles.Text = "Recent &files";
			// 
			// FileMenuSeparator3
			// 
			this.FileMenuSeparator3.Index = 13;
			this.FileMenuSeparator3.Text = "-";
			// 
			// MenuExit
			// 
			this.MenuExit.Index = 14;
			this.MenuExit.Shortcut = System.Windows.Forms.Shortcut.AltF4;
			this.MenuExit.Text = "E&xit";
			this.MenuExit.Click += new System.EventHandler(this.MenuExit_Click);
			// 
			// MenuQuit
			// 
			this.MenuQuit.Index = 15;
			this.MenuQuit.Shortcut = System.Windows.Forms.Shortcut.CtrlQ;
			this.MenuQuit.Text = "Quit";
			this.MenuQuit.Visible = false;
			this.MenuQuit.Click += new System.EventHandler(this.MenuExit_Click);
			// 
			// ProjectMenu
			// 
			this.ProjectMenu.Index = 1;
			this.ProjectMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.MenuEncodeSelectedJobs,
            this.MenuEncodeAllJobs,
            this.MenuCancelEncoding});
			this.ProjectMenu.Text = "&Jobs";
			this.ProjectMenu.Popup += new System.EventHandler(this.MenuProject_Popup);
			// 
			// MenuEncodeSelectedJobs
			// 
			this.MenuEncodeSelectedJobs.Index = 0;
			this.MenuEncodeSelectedJobs.Text = "&Run selected jobs";
			this.MenuEncodeSelectedJobs.Click += new System.EventHandler(this.MenuEncodeSelectedJobs_Click);
			// 
			// MenuEncodeAllJobs
			// 
			this.MenuEncodeAllJobs.Index = 1;
			this.MenuEncodeAllJobs.Text = "Run &all jobs";
			this.MenuEncodeAllJobs.Click += new System.EventHandler(this.MenuEncodeAllJobs_Click);
			// 
			// MenuCancelEncoding
			// 
			this.MenuCancelEncoding.Index = 2;
			this.MenuCancelEncoding.Text = "&Cancel encoding";
			this.MenuCancelEncoding.Click += new System.EventHandler(this.MenuCancelEncoding_Click);
			// 
			// OptionsMenu
			// 
			this.OptionsMenu.Index = 2;
			this.OptionsMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.MenuJobOptions,
            this.MenuAdvancedOptions,
            this.MenuTileOptions,
            this.MenuNITFSegments,
            this.OptionsMenuSeparator1,
            this.MenuPreferences,
            this.MenuLicenseManager});
			this.OptionsMenu.Text = "&Options";
			this.OptionsMenu.Popup += new System.EventHandler(this.MenuOptions_Popup);
			// 
			// MenuJobOptions
			// 
			this.MenuJobOptions.Index = 0;
			this.MenuJobOptions.Text = "&Job options...";
			this.MenuJobOptions.Click += new System.EventHandler(this.MenuJobOptions_Click);
			// 
			// MenuAdvancedOptions
			// 
			this.MenuAdvancedOptions.Index = 1;
			this.MenuAdvancedOptions.Text = "&Advanced options...";
			this.MenuAdvancedOptions.Click += new System.EventHandler(this.MenuAdvancedOptions_Click);
			// 
			// MenuTileOptions
			// 
			this.MenuTileOptions.Index = 2;
			this.MenuTileOptions.Text = "&Edit mosaic...";
			this.MenuTileOptions.Click += new System.EventHandler(this.MenuTileOptions_Click);
			// 
			// MenuNITFSegments
			// 
			this.MenuNITFSegments.Index = 3;
			this.MenuNITFSegments.Text = "NITF image segments...";
			this.MenuNITFSegments.Click += new System.EventHandler(this.MenuNITFSegments_Click);
			// 
			// OptionsMenuSeparator1
			// 
			this.OptionsMenuSeparator1.Index = 4;
			this.OptionsMenuSeparator1.Text = "-";
			// 
			// MenuPreferences
			// 
			this.MenuPreferences.Index = 5;
			this.MenuPreferences.Text = "&Preferences...";
			this.MenuPreferences.Click += new System.EventHandler(this.MenuPreferences_Click);
			// 
			// MenuLicenseManager
			// 
			this.MenuLicenseManager.Index = 6;
			this.MenuLicenseManager.Text = "&Licensing...";
			this.MenuLicenseManager.Click += new System.EventHandler(this.MenuLicenseManager_Click);
			// 
			// ToolsMenu
			// 
			this.ToolsMenu.Index = 3;
			this.ToolsMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.MenuMetadata,
            this.MenuDespecklingOptions,
            this.MenuCropping,
            this.MenuAreaOfInterest,
            this.MenuColorBalance,
            this.MenuReproject,
            this.MenuPublishSeparator,
            this.MenuPublish});
			this.ToolsMenu.Text = "&Tools";
			this.ToolsMenu.Popup += new System.EventHandler(this.MenuTools_Popup);
			// 
			// MenuMetadata
			// 
			this.MenuMetadata.Index = 0;
			this.MenuMetadata.Text = "&Metadata...";
			this.MenuMetadata.Click += new System.EventHandler(this.MenuMetadata_Click);
			// 
			// MenuDespecklingOptions
			// 
			this.MenuDespecklingOptions.Index = 1;
			this.MenuDespecklingOptions.Text = "Despeckling...";
			this.MenuDespecklingOptions.Click += new System.EventHandler(this.MenuDespecklingOptions_Click);
			// 
			// MenuCropping
			// 
			this.MenuCropping.Index = 2;
			this.MenuCropping.Text = "Image &crop...";
			this.MenuCropping.Click += new System.EventHandler(this.MenuCropping_Click);
			// 
			// MenuAreaOfInterest
			// 
			this.MenuAreaOfInterest.Index = 3;
			this.MenuAreaOfInterest.Text = "&Area of interest...";
			this.MenuAreaOfInterest.Click += new System.EventHandler(this.MenuAreaOfInterest_Click);
			// 
			// MenuColorBalance
			// 
			this.MenuColorBalance.Index = 4;
			this.MenuColorBalance.Text = "Color &Balance...";
			this.MenuColorBalance.Click += new System.EventHandler(this.MenuColorBalance_Click);
			// 
			// MenuReproject
			// 
			this.MenuReproject.Index = 5;
			this.MenuReproject.Text = "Reproject...";
			this.MenuReproject.Click += new System.EventHandler(this.MenuReproject_Click);
			// 
			// MenuPublishSeparator
			// 
			this.MenuPublishSeparator.Index = 6;
			this.MenuPublishSeparator.Text = "-";
			// 
			// MenuPublish
			// 
			this.MenuPublish.Index = 7;
			this.MenuPublish.Text = "&Publish images...";
			this.MenuPublish.Click += new System.EventHandler(this.MenuPublish_Click);
			// 
			// HelpMenu
			// 
			this.HelpMenu.Index = 4;
			this.HelpMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.MenuContents,
            this.MenuAboutSeparator,
            this.MenuAbout,
            this.MenuOptOut,
            this.MenuOnlineSupport,
            this.MenuDebug,
            this.MenuDebugButton,
            this.MenuOpenLogFilesFolder});
			this.HelpMenu.Text = "&Help";
			this.HelpMenu.Popup += new System.EventHandler(this.MenuHelp_Popup);
			// 
			// MenuContents
			// 
			this.MenuContents.Index = 0;
			this.MenuContents.Shortcut = System.Windows.Forms.Shortcut.CtrlH;
			this.MenuContents.Text = "&Contents...";
			this.MenuContents.Click += new System.EventHandler(this.MenuHelpContents_Click);
			// 
			// MenuAboutSeparator
			// 
			this.MenuAboutSeparator.Index = 1;
			this.MenuAboutSeparator.Text = "-";
			// 
			// MenuAbout
			// 
			this.MenuAbout.Index = 2;
			this.MenuAbout.Text = "&About {0}...";
			this.MenuAbout.Click += new System.EventHandler(this.MenuAbout_Click);
			// 
			// MenuOptOut
			// 
			this.MenuOptOut.Index = 2;
			this.MenuOptOut.Text = "Anonymous Application &Usage...";
			this.MenuOptOut.Click += new System.EventHandler(this.MenuOptOut_Click);
			// 
			// MenuOnlineSupport
			// 
			this.MenuOnlineSupport.Index = 3;
			this.MenuOnlineSupport.Text = "&Northwind online tech support...";
			this.MenuOnlineSupport.Click += new System.EventHandler(this.MenuOnlineSupport_Click);
			// 
			// MenuDebug
			// 
			this.MenuDebug.Index = 4;
			this.MenuDebug.Shortcut = System.Windows.Forms.Shortcut.CtrlD;
			this.MenuDebug.Text = "&Debug screen";
			this.MenuDebug.Visible = false;
			this.MenuDebug.Click += new System.EventHandler(this.MenuDebug_Click);
			// 
			// MenuDebugButton
			// 
			this.MenuDebugButton.Index = 5;
			this.MenuDebugButton.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftD;
			this.MenuDebugButton.Text = "Debug button";
			this.MenuDebugButton.Visible = false;
			this.MenuDebugButton.Click += new System.EventHandler(this.MenuDebugButton_Click);
			// 
			// MenuOpenLogFilesFolder
			// 
			this.MenuOpenLogFilesFolder.Index = 6;
			this.MenuOpenLogFilesFolder.Text = "Open log files folder";
			this.MenuOpenLogFilesFolder.Click += new System.EventHandler(this.MenuOpenLogFilesFolder_Click);
			// 
			// ImageListMenuMetadata
			// 
			this.ImageListMenuMetadata.Index = -1;
			this.ImageListMenuMetadata.Text = "Metadata...";
			this.ImageListMenuMetadata.Click += new System.EventHandler(this.MenuMetadata_Click);
			// 
			// menuItem1
			// 
			this.menuItem1.Index = -1;
			this.menuItem1.Text = "-";
			// 
			// ImageListMenuExportSettings
			// 
			this.ImageListMenuExportSettings.Index = -1;
			this.ImageListMenuExportSettings.Text = "Export job settings...";
			this.ImageListMenuExportSettings.Click += new System.EventHandler(this.MenuExportSettings_Click);
			// 
			// Toolbar
			// 
			this.Toolbar.BackColor = System.Drawing.Color.Transparent;
			this.Toolbar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.Toolbar.ImageScalingSize = new System.Drawing.Size(32, 32);
			this.Toolbar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolbarAddImage,
            this.ToolbarAddMosaic,
            this.ToolbarSeparator2,
            this.ToolbarEditMetadata,
            this.ToolbarDespeckle,
            this.ToolbarCrop,
            this.ToolbarAOI,
            this.ToolbarColorBalance,
            this.ToolbarReproject});
			this.Toolbar.Location = new System.Drawing.Point(0, 0);
			this.Toolbar.Name = "Toolbar";
			this.Toolbar.Size = new System.Drawing.Size(725, 39);
			this.Toolbar.TabIndex = 0;
			// 
			// ToolbarAddImage
			// 
			this.ToolbarAddImage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.ToolbarAddImage.Image = ((System.Drawing.Image)(resources.GetObject("ToolbarAddImage.Image")));
			this.ToolbarAddImage.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.ToolbarAddImage.Name = "ToolbarAddImage";
			this.ToolbarAddImage.Size = new System.Drawing.Size(36, 36);
			this.ToolbarAddImage.Tag = "3";
			this.ToolbarAddImage.ToolTipText = "Add Image";
			this.ToolbarAddImage.Click += new System.EventHandler(this.Toolbar_ButtonClick);
			// 
			// ToolbarAddMosaic
			// 
			this.ToolbarAddMosaic.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.ToolbarAddMosaic.Image = ((System.Drawing.Image)(resources.GetObject("ToolbarAddMosaic.Image")));
			this.ToolbarAddMosaic.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.ToolbarAddMosaic.Name = "ToolbarAddMosaic";
			this.ToolbarAddMosaic.Size = new System.Drawing.Size(36, 36);
			this.ToolbarAddMosaic.Tag = "4";
			this.ToolbarAddMosaic.ToolTipText = "Create New Mosaic";
			this.ToolbarAddMosaic.Click += new System.EventHandler(this.Toolbar_ButtonClick);
			// 
			// ToolbarSeparator2
			// 
			this.ToolbarSeparator2.Name = "ToolbarSeparator2";
			this.ToolbarSeparator2.Size = new System.Drawing.Size(6, 39);
			// 
			// ToolbarEditMetadata
			// 
			this.ToolbarEditMetadata.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.ToolbarEditMetadata.Image = ((System.Drawing.Image)(resources.GetObject("ToolbarEditMetadata.Image")));
			this.ToolbarEditMetadata.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.ToolbarEditMetadata.Name = "ToolbarEditMetadata";
			this.ToolbarEditMetadata.Size = new System.Drawing.Size(36, 36);
			this.ToolbarEditMetadata.Tag = "11";
			this.ToolbarEditMetadata.ToolTipText = "Edit Metadata";
			this.ToolbarEditMetadata.Click += new System.EventHandler(this.Toolbar_ButtonClick);
			// 
			// ToolbarDespeckle
			// 
			this.ToolbarDespeckle.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.ToolbarDespeckle.Image = ((System.Drawing.Image)(resources.GetObject("ToolbarDespeckle.Image")));
			this.ToolbarDespeckle.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.ToolbarDespeckle.Name = "ToolbarDespeckle";
			this.ToolbarDespeckle.Size = new System.Drawing.Size(36, 36);
			this.ToolbarDespeckle.Tag = "12";
			this.ToolbarDespeckle.ToolTipText = "Despeckle";
			this.ToolbarDespeckle.Click += new System.EventHandler(this.Toolbar_ButtonClick);
			// 
			// ToolbarCrop
			// 
			this.ToolbarCrop.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.ToolbarCrop.Image = ((System.Drawing.Image)(resources.GetObject("ToolbarCrop.Image")));
			this.ToolbarCrop.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.ToolbarCrop.Name = "ToolbarCrop";
			this.ToolbarCrop.Size = new System.Drawing.Size(36, 36);
			this.ToolbarCrop.Tag = "7";
			this.ToolbarCrop.ToolTipText = "Image Crop";
			this.ToolbarCrop.Click += new System.EventHandler(this.Toolbar_ButtonClick);
			// 
			// ToolbarAOI
			// 
			this.ToolbarAOI.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.ToolbarAOI.Image = ((System.Drawing.Image)(resources.GetObject("ToolbarAOI.Image")));
			this.ToolbarAOI.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.ToolbarAOI.Name = "ToolbarAOI";
			this.ToolbarAOI.Size = new System.Drawing.Size(36, 36);
			this.ToolbarAOI.Tag = "8";
			this.ToolbarAOI.ToolTipText = "Area of Interest";
			this.ToolbarAOI.Click += new System.EventHandler(this.Toolbar_ButtonClick);
			// 
			// ToolbarColorBalance
			// 
			this.ToolbarColorBalance.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.ToolbarColorBalance.Image = ((System.Drawing.Image)(resources.GetObject("ToolbarColorBalance.Image")));
			this.ToolbarColorBalance.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.ToolbarColorBalance.Name = "ToolbarColorBalance";
			this.ToolbarColorBalance.Size = new System.Drawing.Size(36, 36);
			this.ToolbarColorBalance.Tag = "9";
			this.ToolbarColorBalance.ToolTipText = "Color Balance";
			this.ToolbarColorBalance.Click += new System.EventHandler(this.Toolbar_ButtonClick);
			// 
			// ToolbarReproject
			// 
			this.ToolbarReproject.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.ToolbarReproject.Image = ((System.Drawing.Image)(resources.GetObject("ToolbarReproject.Image")));
			this.ToolbarReproject.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.ToolbarReproject.Name = "ToolbarReproject";
			this.ToolbarReproject.Size = new System.Drawing.Size(36, 36);
			this.ToolbarReproject.Tag = "10";
			this.ToolbarReproject.ToolTipText = "Reproject";
			this.ToolbarReproject.Click += new System.EventHandler(this.Toolbar_ButtonClick);
			// 
			// StatusBar
			// 
			this.StatusBar.Location = new System.Drawing.Point(0, 518);
			this.StatusBar.Name = "StatusBar";
			this.StatusBar.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
            this.StatusBarPanel1});
			this.StatusBar.ShowPanels = true;
			this.StatusBar.Size = new System.Drawing.Size(725, 22);
			this.StatusBar.TabIndex = 1;
			// 
			// StatusBarPanel1
			// 
			this.StatusBarPanel1.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
			this.StatusBarPanel1.Name = "StatusBarPanel1";
			this.StatusBarPanel1.Width = 708;
			// 
			// PanelEncodePreview
			// 
			this.PanelEncodePreview.Controls.Add(this.ChkEncodePreview);
			this.PanelEncodePreview.Location = new System.Drawing.Point(7, 42);
			this.PanelEncodePreview.Name = "PanelEncodePreview";
			this.PanelEncodePreview.AutoSize = true;
			this.PanelEncodePreview.TabIndex = 11;
			this.PanelEncodePreview.BackColor = Color.Transparent;
			// 
			// TabPagePreview
			// 
			this.TabPagePreview.AccessibleName = "TabPagePreview";
			this.TabPagePreview.Controls.Add(this.PanelEncodePreview);
			this.TabPagePreview.Controls.Add(this.PanelSparklePreview);
			this.TabPagePreview.Controls.Add(this.StaticPreviewYCoord);
			this.TabPagePreview.Controls.Add(this.LabelPreviewXCoord);
			this.TabPagePreview.Controls.Add(this.StaticPreviewScale);
			this.TabPagePreview.Controls.Add(this.SliderPreviewScale);
			this.TabPagePreview.Controls.Add(this.SparkleToolbar);
			this.TabPagePreview.Controls.Add(this.LabelPreviewYCoord);
			this.TabPagePreview.Controls.Add(this.StaticPreviewXCoord);
			this.TabPagePreview.Location = new System.Drawing.Point(4, 22);
			this.TabPagePreview.Name = "TabPagePreview";
			this.TabPagePreview.Size = new System.Drawing.Size(519, 449);
			this.TabPagePreview.Text = "Output Preview";
			this.TabPagePreview.BackColor = Color.Transparent;
			// 
			// ChkEncodePreview
			// 
			this.ChkEncodePreview.Location = new System.Drawing.Point(0, 0);
			this.ChkEncodePreview.Name = "ChkEncodePreview";
			this.ChkEncodePreview.AutoSize = true;
			this.ChkEncodePreview.TabIndex = 2;
			this.ChkEncodePreview.Text = "Preview output image with target encoding options at 1:1 resolution";
			this.ChkEncodePreview.CheckedChanged += new System.EventHandler(this.ChkEncodePreview_CheckedChanged);
			// 
			// PanelSparklePreview
			// 
			this.PanelSparklePreview.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right));
			this.PanelSparklePreview.Location = new System.Drawing.Point(7, 85);
			this.PanelSparklePreview.Name = "PanelSparklePreview";
			this.PanelSparklePreview.Size = new System.Drawing.Size(505, 345);
			this.PanelSparklePreview.TabIndex = 1;
			// 
			// StaticPreviewYCoord
			// 
			this.StaticPreviewYCoord.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
			this.StaticPreviewYCoord.Location = new System.Drawing.Point(276, 425);
			this.StaticPreviewYCoord.Name = "StaticPreviewYCoord";
			this.StaticPreviewYCoord.Size = new System.Drawing.Size(130, 20);
			this.StaticPreviewYCoord.TabIndex = 8;
			this.StaticPreviewYCoord.Text = "y coordinate";
			this.StaticPreviewYCoord.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// LabelPreviewXCoord
			// 
			this.LabelPreviewXCoord.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
			this.LabelPreviewXCoord.Location = new System.Drawing.Point(10, 425);
			this.LabelPreviewXCoord.Name = "LabelPreviewXCoord";
			this.LabelPreviewXCoord.Size = new System.Drawing.Size(50, 20);
			this.LabelPreviewXCoord.TabIndex = 5;
			this.LabelPreviewXCoord.Text = "X Coord:";
			this.LabelPreviewXCoord.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// StaticPreviewScale
			// 
			this.StaticPreviewScale.Location = new System.Drawing.Point(432, 3);
			this.StaticPreviewScale.Name = "StaticPreviewScale";
			this.StaticPreviewScale.Size = new System.Drawing.Size(88, 20);
			this.StaticPreviewScale.TabIndex = 4;
			this.StaticPreviewScale.Text = " scale label";
			this.StaticPreviewScale.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// SliderPreviewScale
			// 
			this.SliderPreviewScale.BackColor = System.Drawing.Color.Transparent;
			this.SliderPreviewScale.LargeChange = 1;
			this.SliderPreviewScale.Location = new System.Drawing.Point(234, 3);
			this.SliderPreviewScale.Name = "SliderPreviewScale";
			this.SliderPreviewScale.Size = new System.Drawing.Size(200, 45);
			this.SliderPreviewScale.TabIndex = 3;
			this.SliderPreviewScale.TabStop = false;
			this.SliderPreviewScale.Scroll += new System.EventHandler(this.SliderPreviewScale_Scroll);
			this.SliderPreviewScale.MouseUp += new System.Windows.Forms.MouseEventHandler(this.SliderPreviewScale_MouseUp);
			// 
			// SparkleToolbar
			// 
			this.SparkleToolbar.BackColor = System.Drawing.Color.Transparent;
			this.SparkleToolbar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.SparkleToolbar.ImageScalingSize = new System.Drawing.Size(32, 32);
			this.SparkleToolbar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.SparkleHomeButton,
            this.SparklePanButton,
            this.SparkleZoomInButton,
            this.SparkleZoomOutButton,
            this.SparkleSmoothZoomButton,
            this.sparkleSep1,
            this.SparkleBandSelectorButton,
            this.SparkleImagePropsButton});
			this.SparkleToolbar.Location = new System.Drawing.Point(0, 0);
			this.SparkleToolbar.Name = "SparkleToolbar";
			this.SparkleToolbar.Size = new System.Drawing.Size(519, 39);
			this.SparkleToolbar.TabIndex = 0;
			// 
			// SparkleHomeButton
			// 
			this.SparkleHomeButton.Image = ((System.Drawing.Image)(resources.GetObject("SparkleHomeButton.Image")));
			this.SparkleHomeButton.Name = "SparkleHomeButton";
			this.SparkleHomeButton.Size = new System.Drawing.Size(36, 36);
			this.SparkleHomeButton.Tag = "3";
			this.SparkleHomeButton.ToolTipText = "Home";
			this.SparkleHomeButton.Click += new System.EventHandler(this.SparkleToolbar_ButtonClick);
			// 
			// SparklePanButton
			// 
			this.SparklePanButton.Checked = true;
			this.SparklePanButton.CheckState = System.Windows.Forms.CheckState.Checked;
			this.SparklePanButton.Image = ((System.Drawing.Image)(resources.GetObject("SparklePanButton.Image")));
			this.SparklePanButton.Name = "SparklePanButton";
			this.SparklePanButton.Size = new System.Drawing.Size(36, 36);
			this.SparklePanButton.Tag = "2";
			this.SparklePanButton.ToolTipText = "Pan";
			this.SparklePanButton.Click += new System.EventHandler(this.SparkleToolbar_ButtonClick);
			// 
			// SparkleZoomInButton
			// 
			this.SparkleZoomInButton.Image = ((System.Drawing.Image)(resources.GetObject("SparkleZoomInButton.Image")));
			this.SparkleZoomInButton.Name = "SparkleZoomInButton";
			this.SparkleZoomInButton.Size = new System.Drawing.Size(36, 36);
			this.SparkleZoomInButton.Tag = "0";
			this.SparkleZoomInButton.ToolTipText = "Zoom In";
			this.SparkleZoomInButton.Click += new System.EventHandler(this.SparkleToolbar_ButtonClick);
			// 
			// SparkleZoomOutButton
			// 
			this.SparkleZoomOutButton.Image = ((System.Drawing.Image)(resources.GetObject("SparkleZoomOutButton.Image")));
			this.SparkleZoomOutButton.Name = "SparkleZoomOutButton";
			this.SparkleZoomOutButton.Size = new System.Drawing.Size(36, 36);
			this.SparkleZoomOutButton.Tag = "1";
			this.SparkleZoomOutButton.ToolTipText = "Zoom Out";
			this.SparkleZoomOutButton.Click += new System.EventHandler(this.SparkleToolbar_ButtonClick);
			// 
			// SparkleSmoothZoomButton
			// 
			this.SparkleSmoothZoomButton.Image = ((System.Drawing.Image)(resources.GetObject("SparkleSmoothZoomButton.Image")));
			this.SparkleSmoothZoomButton.Name = "SparkleSmoothZoomButton";
			this.SparkleSmoothZoomButton.Size = new System.Drawing.Size(36, 36);
			this.SparkleSmoothZoomButton.Tag = "4";
			this.SparkleSmoothZoomButton.ToolTipText = "Smooth Zoom";
			this.SparkleSmoothZoomButton.Click += new System.EventHandler(this.SparkleToolbar_ButtonClick);
			// 
			// sparkleSep1
			// 
			this.sparkleSep1.Name = "sparkleSep1";
			this.sparkleSep1.Size = new System.Drawing.Size(6, 39);
			// 
			// SparkleBandSelectorButton
			// 
			this.SparkleBandSelectorButton.Image = ((System.Drawing.Image)(resources.GetObject("SparkleBandSelectorButton.Image")));
			this.SparkleBandSelectorButton.Name = "SparkleBandSelectorButton";
			this.SparkleBandSelectorButton.Size = new System.Drawing.Size(36, 36);
			this.SparkleBandSelectorButton.ToolTipText = "Band Selector";
			this.SparkleBandSelectorButton.Click += new System.EventHandler(this.SparkleToolbar_ButtonClick);
			// 
			// SparkleImagePropsButton
			// 
			this.SparkleImagePropsButton.Name = "SparkleImagePropsButton";
			this.SparkleImagePropsButton.Size = new System.Drawing.Size(23, 36);
			this.SparkleImagePropsButton.ToolTipText = "Image Properties";
			this.SparkleImagePropsButton.Visible = false;
			this.SparkleImagePropsButton.Click += new System.EventHandler(this.SparkleToolbar_ButtonClick);
			// 
			// LabelPreviewYCoord
			// 
			this.LabelPreviewYCoord.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
			this.LabelPreviewYCoord.Location = new System.Drawing.Point(220, 425);
			this.LabelPreviewYCoord.Name = "LabelPreviewYCoord";
			this.LabelPreviewYCoord.Size = new System.Drawing.Size(50, 20);
			this.LabelPreviewYCoord.TabIndex = 6;
			this.LabelPreviewYCoord.Text = "Y Coord:";
			this.LabelPreviewYCoord.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// StaticPreviewXCoord
			// 
			this.StaticPreviewXCoord.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
			this.StaticPreviewXCoord.Location = new System.Drawing.Point(66, 425);
			this.StaticPreviewXCoord.Name = "StaticPreviewXCoord";
			this.StaticPreviewXCoord.Size = new System.Drawing.Size(130, 20);
			this.StaticPreviewXCoord.TabIndex = 7;
			this.StaticPreviewXCoord.Text = "x coordinate";
			this.StaticPreviewXCoord.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// MosaicListMenuMetadata
			// 
			this.MosaicListMenuMetadata.Index = -1;
			this.MosaicListMenuMetadata.Text = "Metadata...";
			this.MosaicListMenuMetadata.Click += new System.EventHandler(this.MenuMetadata_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Index = -1;
			this.menuItem3.Text = "-";
			// 
			// MosaicListMenuExportSettings
			// 
			this.MosaicListMenuExportSettings.Index = -1;
			this.MosaicListMenuExportSettings.Text = "Export Job Settings...";
			this.MosaicListMenuExportSettings.Click += new System.EventHandler(this.MenuExportSettings_Click);
			// 
			// UpdateListMenuMetadata
			// 
			this.UpdateListMenuMetadata.Index = -1;
			this.UpdateListMenuMetadata.Text = "Metadata...";
			this.UpdateListMenuMetadata.Click += new System.EventHandler(this.MenuMetadata_Click);
			// 
			// menuItem4
			// 
			this.menuItem4.Index = -1;
			this.menuItem4.Text = "-";
			// 
			// UpdateListMenuExportSettings
			// 
			this.UpdateListMenuExportSettings.Index = -1;
			this.UpdateListMenuExportSettings.Text = "Export Job Settings...";
			this.UpdateListMenuExportSettings.Click += new System.EventHandler(this.MenuExportSettings_Click);
			// 
			// OptimizeListMenuMetadata
			// 
			this.OptimizeListMenuMetadata.Index = -1;
			this.OptimizeListMenuMetadata.Text = "Metadata...";
			this.OptimizeListMenuMetadata.Click += new System.EventHandler(this.MenuMetadata_Click);
			// 
			// menuItem5
			// 
			this.menuItem5.Index = -1;
			this.menuItem5.Text = "-";
			// 
			// OptimizeListMenuExportSettings
			// 
			this.OptimizeListMenuExportSettings.Index = -1;
			this.OptimizeListMenuExportSettings.Text = "Export Job Settings...";
			this.OptimizeListMenuExportSettings.Click += new System.EventHandler(this.MenuExportSettings_Click);
			// 
			// TimerNetworkECM
			// 
			this.TimerNetworkECM.Tick += new System.EventHandler(this.TimerNetworkECM_Tick);
			// 
			// PreviewerTimer
			// 
			this.PreviewerTimer.Interval = 250;
			this.PreviewerTimer.Tick += new System.EventHandler(this.PreviewerTimer_Tick);
			// 
			// Form1
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.MainPanelElementHost);
			this.Controls.Add(this.StatusBar);
			this.Controls.Add(this.Toolbar);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Menu = this.MainMenu;
			this.Name = "Form1";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Kepler";
			this.Activated += new System.EventHandler(this.Form1_Activated);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.MainWindow_Closing);
			this.Deactivate += new System.EventHandler(this.Form1_Deactivate);
			this.Load += new System.EventHandler(this.Form1_Load);
			this.Shown += new System.EventHandler(this.Form1_Shown);
			this.SizeChanged += new System.EventHandler(this.MainWindow_SizeChanged);
			this.Size = new System.Drawing.Size(900, 720);
			this.MinimumSize = new System.Drawing.Size(500, 400);
			this.Toolbar.ResumeLayout(false);
			this.Toolbar.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.StatusBarPanel1)).EndInit();
			this.TabPagePreview.ResumeLayout(false);
			this.TabPagePreview.PerformLayout();
			this.PanelEncodePreview.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.SliderPreviewScale)).EndInit();
			this.SparkleToolbar.ResumeLayout(false);
			this.SparkleToolbar.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
        }
        #endregion    // UI initialization

        #region File Menu

        /// <summary>
        /// Public accessors for code outside the form. Each returns null before Form1_Load has run.
        /// </summary>
        public JobListWrapper GetJobList() { return jobs; }
        public EncodeResults GetEncodeResults() { return encodeResults; }
        public gxcommon_wpf.MainViewModel GetMainViewModel() { return mainViewModel; }

        /// <summary>
        /// Nothing happens unless the user agrees that running jobs may be cancelled. After
        /// NewProject, the clipboard, previewer and properties are reset whether or not it
        /// succeeded; only the title depends on success.
        /// </summary>
        private void MenuNewProject_Click(object sender, System.EventArgs e)
        {
            if (mainViewModel.PromptCancelRunningJobs("Creating a new project will cancel currently running jobs."))
            {
                if (project.NewProject() == StatusENUM.GX_ERROR)
                    ShowErrorMessage(Strings.GetString("ERROR_SAVING_PROJECT"));
                else
                    SetWindowTitle();

                // Clearing the clipboard after a project switch means jobs copied from the old
                // project cannot be pasted into the new one.
                ClearClipboard();
                ResetPreviewer();
                RefreshProperties();
            }
        }

        /// <summary>
        /// Close raises Closing, so Exit goes through the running-job and unsaved-project prompts
        /// in MainWindow_Closing.
        /// </summary>
        private void MenuExit_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Same pattern as a new project, but the title is refreshed even when loading fails,
        /// because the project state may have changed in any case.
        /// </summary>
        private void MenuOpenProject_Click(object sender, System.EventArgs e)
        {
            if (mainViewModel.PromptCancelRunningJobs(Strings.GetString("OPEN_PROJECT_WHILE_ENCODING")))
            {
                if (project.OpenProject() == StatusENUM.GX_ERROR)
                    ShowErrorMessage(Strings.GetString("ERROR_LOADING_PROJECT"));

                SetWindowTitle();
                ClearClipboard();
                ResetPreviewer();
                RefreshProperties();
            }
        }

        /// <summary>
        /// The clipboard is cleared whether or not the save succeeded.
        /// </summary>
        private void MenuSaveProject_Click(object sender, System.EventArgs e)
        {
            if (project.SaveProject() == StatusENUM.GX_ERROR)
                ShowErrorMessage(Strings.GetString("ERROR_SAVING_PROJECT"));
            else
                SetWindowTitle();

            ClearClipboard();
        }

        private void MenuSaveProjectAs_Click(object sender, System.EventArgs e)
        {
            if (project.SaveProjectAs() == StatusENUM.GX_ERROR)
                ShowErrorMessage(Strings.GetString("ERROR_SAVING_PROJECT"));
            else
                SetWindowTitle();

            ClearClipboard();
        }

        /// <summary>
        /// New project is disabled only when there is no project file and nothing is unsaved, that
        /// is, while the window already shows a fresh empty project. Save needs a non-empty dirty
        /// project (EnableSaveProject), and Save As needs a non-empty one.
        /// </summary>
        private void MenuFile_Popup(object sender, System.EventArgs e)
        {
            if (!project.HaveCurrentProjectFile() && !project.GetIsDirty())
                MenuNewProject.Enabled = false;
            else
                MenuNewProject.Enabled = true;

            MenuSaveProject.Enabled = EnableSaveProject();

            if (!project.IsProjectEmpty())
                MenuSaveProjectAs.Enabled = true;
            else
                MenuSaveProjectAs.Enabled = false;

            if (MenuRecentProjects.MenuItems.Count == 0)
                MenuRecentProjects.Enabled = false;
            else
                MenuRecentProjects.Enabled = true;

            if (MenuRecentFiles.MenuItems.Count == 0)
                MenuRecentFiles.Enabled = false;
            else
                MenuRecentFiles.Enabled = true;

            MenuPrintLog.Enabled = true;

            MenuExit.Enabled = true;
        }
        #endregion    // File Menu

        #region Project (Jobs) Menu

        /// <summary>
        /// Cut is copy followed by remove. The jobs are removed only when copying returned GX_OK,
        /// and removal goes through MenuRemove_Click, so the preview and the dirty flag update
        /// exactly as for a plain remove.
        /// </summary>
        public virtual void MenuCut_Click(object sender, System.EventArgs e)
        {
            if (clipboard.CutJobsToClipboard() == StatusENUM.GX_OK)
                MenuRemove_Click(sender, e);
        }

        public virtual void MenuCopy_Click(object sender, System.EventArgs e)
        {
            clipboard.CopyJobsToClipboard();
        }

        /// <summary>
        /// A paste that returns anything other than GX_OK leaves the properties and the dirty flag
        /// alone.
        /// </summary>
        public virtual void MenuPaste_Click(object sender, System.EventArgs e)
        {
            //
            // If GX_OK, assume the user pasted something, so RefreshProperties!
            //
            if (clipboard.PasteJobsFromClipboard() == StatusENUM.GX_OK)
            {
                RefreshProperties();
                SetDirty(true);
            }
        }

        /// <summary>
        /// RemoveSelectedJobs returns how many jobs it removed. With zero removed, nothing is
        /// refreshed or marked dirty, so removing an empty selection does not dirty the project.
        /// </summary>
        public virtual void MenuRemove_Click(object sender, System.EventArgs e)
        {
            if (jobs.RemoveSelectedJobs() > 0)
            {
                SetPreviewStateDirty(true, true);
                RefreshProperties();
                SetDirty(true);
            }
        }

        public virtual void MenuSelectAll_Click(object sender, System.EventArgs e)
        {
            // Selection alone does not dirty the project, so only the properties are refreshed.
            jobs.SelectAllJobs();
            RefreshProperties();
        }

        /// <summary>
        /// The 'run selected' text follows the active job list type and falls back to a generic
        /// text for any other type. Run selected needs at least one selected job, run all needs a
        /// non-empty list, and cancel is visible and enabled only while the global job queue holds
        /// jobs.
        /// </summary>
        private void MenuProject_Popup(object sender, System.EventArgs e)
        {
            Byte bTemp;

            // The byte round trip reduces to this: the item is visible exactly when the queue is
            // not empty.
            bTemp = (Byte)(Globals.JOBQUEUE.IsEmpty() ? 0 : 1);
            MenuCancelEncoding.Visible = (bTemp != 0);

            switch (jobs.GetActiveList())
            {
                case MEncodeJob.Type.RASTER:
                    MenuEncodeSelectedJobs.Text = Strings.GetString("MENU_ENCODESELECTED_IMAGE");
                    break;
                case MEncodeJob.Type.JOB_MOSAICLIST:
                    MenuEncodeSelectedJobs.Text = Strings.GetString("MENU_ENCODESELECTED_MOSAIC");
                    break;
                case MEncodeJob.Type.JOB_UPDATELIST:
                    MenuEncodeSelectedJobs.Text = Strings.GetString("MENU_ENCODESELECTED_UPDATE");
                    break;
                case MEncodeJob.Type.JOB_OPTIMIZELIST:
                    MenuEncodeSelectedJobs.Text = Strings.GetString("MENU_ENCODESELECTED_OPTIMIZE");
                    break;
                case MEncodeJob.Type.JOB_EDITLIST:
                    MenuEncodeSelectedJobs.Text = Strings.GetString("MENU_ENCODESELECTED_EDITMETADATA");
                    break;
                case MEncodeJob.Type.JOB_DERIVEDLIST:
                    MenuEncodeSelectedJobs.Text = Strings.GetString("MENU_ENCODESELECTED_DESPECKLE");
                    break;
                default:
                    MenuEncodeSelectedJobs.Text = Strings.GetString("MENU_ENCODESELECTED");
                    break;
            }

            if (jobs.GetNumSelected() > 0)
            {
                MenuEncodeSelectedJobs.Enabled = true;
            }
            else
            {
                MenuEncodeSelectedJobs.Enabled = false;
            }

            if (jobs.IsJobListEmpty() == false)
            {
                MenuEncodeAllJobs.Enabled = true;
            }
            else
            {
                MenuEncodeAllJobs.Enabled = false;
            }

            bTemp = (Byte)(Globals.JOBQUEUE.IsEmpty() ? 0 : 1);
            MenuCancelEncoding.Enabled = (bTemp != 0);
        }

        /// <summary>
        /// Shows a multi-select open dialog that starts from the remembered image folder and
        /// filter, removes auxiliary files, and passes the rest to AddFileJobs.
        /// ResetIdentifyFileTypeDialog runs both before and after, so its state does not carry over
        /// into or out of this add.
        /// </summary>
        public virtual void MenuAddImage_Click(object sender, System.EventArgs e)
        {
            Module1.ResetIdentifyFileTypeDialog();

            using (var browser = new OpenFileDialog())
            {
                OpenFileDialog dlgAdd = browser;

                dlgAdd.Multiselect = true;
                dlgAdd.CheckFileExists = true;
                dlgAdd.CheckPathExists = true;
                dlgAdd.ValidateNames = true;
                dlgAdd.Title = Strings.GetString("ADD_IMAGE_TITLE");
                dlgAdd.InitialDirectory = Globals.PREFS.stLastImageFolder;
                dlgAdd.Filter = Strings.GetFilePickerFilterString();
                dlgAdd.FilterIndex = Globals.PREFS.iLastAddImageFilterIndex;

                try
                {
                    if (dlgAdd.ShowDialog() == DialogResult.OK)
                    {
                        // Repaints the area the dialog covered before the possibly long add
                        // begins.
                        this.Refresh();
                        Globals.PREFS.iLastAddImageFilterIndex = dlgAdd.FilterIndex;

                        // Example: if three files are picked and Module1.IsNotAuxiliaryFile
                        // rejects one of them, the other two go to AddFileJobs; if it rejects all
                        // three, the error below is shown and nothing is added.
                        var files = dlgAdd.FileNames.OfType<string>().Where(Module1.IsNotAuxiliaryFile).ToList();
                        if (files.Count == 0)
                        {
                            Form1.ShowErrorMessage("Could not complete your request because the file is not a recognized image or point cloud format.");
                        }
                        else
                        {
                            AddFileJobs(new List<string>(files));
                        }

                        // With multiple selection, FileName is the first selected file, so its
                        // folder is remembered. This happens even when every file was rejected.
                        Globals.PREFS.stLastImageFolder = Strings.JustPath(dlgAdd.FileName);
                        ClearStatusMessage();
                    }
                }
                catch (InvalidOperationException)
                {
                    // An InvalidOperationException from the dialog or the add is reported as too
                    // many job files.
                    ShowErrorMessage(Strings.GetString("ERROR_TOOMANYJOBFILES"));
                }

                Module1.ResetIdentifyFileTypeDialog();
            }
        }

        #endregion    // Project (Jobs) Menu

        #region Options Menu

        private void MenuOptions_Popup(object sender, System.EventArgs e)
        {
            // The enabled state is computed from the selection at the moment the menu opens; the
            // later EnableForLicensing call can also switch these items off.
            int iNumSelected = jobs.GetNumSelected();
            MEncodeJob.Type eiActive = jobs.GetActiveList();

            // if nothing is selected, or the job is currently queued to run or running.
            if (iNumSelected > 0 && currentSelection.bHasQueuedJobs == false)
            {
                MenuJobOptions.Enabled = true;
                MenuAdvancedOptions.Enabled = true;
            }
            else
            {
                MenuJobOptions.Enabled = false;
                MenuAdvancedOptions.Enabled = false;
            }

            // Applied after the general rule, so a lidar selection always ends with advanced
            // options disabled.
            if (jobs.AreLidarJobsSelected())
            {
                MenuAdvancedOptions.Enabled = false;
            }

            // if mosaics or updates and only 1 is selected
            if ((eiActive == MEncodeJob.Type.JOB_MOSAICLIST || eiActive == MEncodeJob.Type.JOB_UPDATELIST) &&
                jobs.GetNumSelected() == 1 && !jobs.AreLidarJobsSelected())
            {
                // Editing a mosaic needs exactly one selected, non-lidar job in the mosaic or
                // update list.
                MenuTileOptions.Enabled = true;
            }
            else
            {
                MenuTileOptions.Enabled = false;
            }

            MenuPreferences.Enabled = true;
            // Enabled only when the single job returned by GetSelectedJob has a first NITF source
            // with more than one segment.
            MenuNITFSegments.Enabled = IsSingleMultiSegmentImageSelected();
        }
        #endregion    // Options Menu

        #region Tools menu

        /// <summary>
        /// The area of interest, color balance and reproject items copy the visibility of their
        /// toolbar buttons, so hiding a button also hides its menu entry. Enabled state comes from
        /// the same Enable* checks that UpdateToolbar uses, and metadata here also requires that no
        /// selected job is queued.
        /// </summary>
        private void MenuTools_Popup(System.Object sender, System.EventArgs e)
        {
            MenuMetadata.Enabled = (EnableMetadata() && !currentSelection.bHasQueuedJobs) ? true : false;
            MenuDespecklingOptions.Enabled = EnableDespeckle();
            MenuCropping.Enabled = EnableCropping();

            MenuAreaOfInterest.Visible = ToolbarAOI.Visible;
            MenuAreaOfInterest.Enabled = EnableAreaOfInterest();

            MenuColorBalance.Visible = ToolbarColorBalance.Visible;
            MenuColorBalance.Enabled = EnableColorBalance();

            MenuReproject.Visible = ToolbarReproject.Visible;
            MenuReproject.Enabled = EnableReproject();

            MenuPublish.Enabled = true;
        }
        #endregion    // Tools menu

        #region Help menu
        private void MenuHelp_Popup(object sender, System.EventArgs e)
        {
            MenuContents.Enabled = true;
            MenuAbout.Enabled = true;
            MenuOnlineSupport.Enabled = true;
            MenuOpenLogFilesFolder.Enabled = true;
        }

        /// <summary>
        /// Opens the user guide with the program the system has for it.
        /// </summary>
        private void MenuHelpContents_Click(object sender, System.EventArgs e)
        {
            // The path is built by Module1; a missing file is reported together with the full path
            // instead of being opened.
            string stHelpFile = Module1.BuildDocumentationPath();

            if (File.Exists(stHelpFile))
                OpenWithShell(stHelpFile);
            else
                ShowErrorMessage(string.Format("{0}:\n{1}", Strings.GetString("ERROR_FILE_DOESNT_EXIST"), stHelpFile));
        }

        private void MenuAbout_Click(object sender, System.EventArgs e)
        {
            using (AboutBox about = new AboutBox())
            {
                about.ShowDialog(this);
            }
        }

        /// <summary>
        /// Asks whether anonymous usage data may be shared; the answer is kept in the preferences.
        /// </summary>
        private void MenuOptOut_Click(object sender, System.EventArgs e)
        {
            // The WPF dialog is owned by this window's handle through WindowInteropHelper. It
            // starts from the stored preference, and only a true dialog result writes the new
            // value back.
            var optOutDialog = new gxcommon_wpf.OptOutDialog();
            optOutDialog.DoShareAnonymousAppUsage = Globals.PREFS.bShareAnonymousAppUsage;
            var windowInteropHelper = new WindowInteropHelper(optOutDialog);
            windowInteropHelper.Owner = this.Handle;

            if (optOutDialog.ShowDialog() == true)
            {
                // Compared with true, so only an explicit true enables sharing.
                Globals.PREFS.bShareAnonymousAppUsage = (optOutDialog.DoShareAnonymousAppUsage == true);
            }
        }

        private void MenuOnlineSupport_Click(object sender, System.EventArgs e)
        {
            OpenWithShell("http://www.vendor.example");
        }

        private void MenuOpenLogFilesFolder_Click(object sender, System.EventArgs e)
        {
            // The folder path comes from the preferences and is opened through the shell like any
            // other target.
            OpenWithShell(Globals.PREFS.GetLogFolder());
        }

        /// <summary>
        /// Hands a file, folder or web address to the system to open; when nothing can open it,
        /// the reason is shown.
        /// </summary>
        private void OpenWithShell(string stTarget)
        {
            try
            {
                System.Diagnostics.Process.Start(stTarget);
            }
            catch (Exception ex)
            {
                // The exception text goes into Globals.ERROR_MESSAGE, which ShowErrorMessage
                // appends to its message and then clears.
                Globals.ERROR_MESSAGE = ex.Message;
                ShowErrorMessage(string.Format("Could not open {0}", stTarget));
            }
        }
        #endregion    // Help menu

        #region Misc Menu handlers
        /// <summary>
        /// Edits a collection fetched with bReference false. Changes reach the jobs only through
        /// UpdateSelectedJobs, which runs when the dialog returns OK, and a null collection skips
        /// everything. Lidar selections get the lidar options dialog, all others the WPF job
        /// options dialog.
        /// </summary>
        public virtual void MenuJobOptions_Click(object sender, System.EventArgs e)
        {
            bool bUpdate;

            var jobOptions = new gxcommon_wpf.JobOptionsViewModel(mainViewModel);

            jobOptions.Options = jobs.GetSelectedJobCollection(false);
            if (jobOptions.Options != null)
            {
                // For lidar the multi-state argument is the job collection itself and no text
                // settings are passed.
                if (jobOptions.IsLidar)
                {
                    bUpdate = (ShowLidarEncodeOptionsDialog(jobOptions.Options, null) == StatusENUM.GX_OK);
                }
                else
                {
                    var window = new gxcommon_wpf.JobOptionsDialog(jobOptions);
                    var windowInteropHelper = new WindowInteropHelper(window);
                    windowInteropHelper.Owner = this.GetHandle();
                    bUpdate = window.ShowDialog() == true;
                }

                // On OK, the output image properties are also recomputed (inside
                // UpdateSelectedJobs), the view is refreshed and the project is marked dirty.
                if (bUpdate)
                {
                    UpdateSelectedJobs(jobOptions.Options);
                    RefreshProperties();
                    SetDirty(true);
                }
            }
        }

        /// <summary>
        /// The local named jobs hides the field, so the wrapper is reached as this.jobs.
        /// </summary>
        public virtual void MenuEncodeOptionsLidar_Click(object sender, System.EventArgs e)
        {
            // Collection fetched with bReference false; it is written back only if the dialog
            // reports success.
            JobCollection jobs =
                this.jobs.GetSelectedJobCollection(false);

            if (gxcommon_wpf.LidarEncodeOptionsDialog.ShowLidarEncodeOptionsDialog(jobs, this))
            {
                this.jobs.UpdateSelectedJobCollection(jobs);
            }
        }

        /// <summary>
        /// After OK, restores defaults if requested, saves the preferences, and then pushes the new
        /// values into the running lidar viewer and job queue, so they take effect in the current
        /// session.
        /// </summary>
        private void MenuPreferences_Click(object sender, System.EventArgs e)
        {
            using (PrefsDlg dlgPrefs = new PrefsDlg())
            {
                if (dlgPrefs.ShowDialog() == DialogResult.OK)
                {
                    if (dlgPrefs.GetRestoreDefaults())
                    {
                        mainViewModel.RestoreDefaultPreferences();
                    }

                    // A failed save is reported, but the new values are still applied to the
                    // viewer and the queue below.
                    if (Globals.PREFS.SavePrefs() != StatusENUM.GX_OK)
                    {
                        Form1.ShowErrorMessage(Strings.GetString("ERROR_COULDNT_SAVE_PREFS"));
                    }

                    var lidarPreferences = Globals.PREFS.getlidarPreferences();
                    // The viewer buffer size preference becomes the viewer's maximum number of
                    // points to read, cast to uint.
                    m_mainPanel.Gx3DViewingCanvas.LidarViewer.DisplayProperties.MaxNumPointsToRead = (uint)(lidarPreferences.ViewerBufferSize);
                    // The same limits are set in Form1_Load; setting them again here keeps the
                    // queue in step with the edited preferences.
                    Globals.JOBQUEUE.MaxRunningJobs = Globals.PREFS.getNumConcurrentJobs();
                    Globals.JOBQUEUE.MaxThreads = Globals.PREFS.getNumThreadsTotal();
                }
            }
        }

        #region IGxMainForm new methods
        /// <summary>
        /// Passed to the lidar options dialog as its message callback; it always uses an OK button
        /// and the Hand icon.
        /// </summary>
        private void ShowMessageDialog(string message, string title)
        {
            Globals.ShowMessageBox(message, title, MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }

        /// <summary>
        /// Either argument may be null: the lidar job options path passes only the encode state,
        /// and AddFileToJobList passes only text settings. Returns GX_OK only when the dialog
        /// returns true, otherwise GX_CANCELED.
        /// </summary>
        public virtual StatusENUM ShowLidarEncodeOptionsDialog
            (ILidarEncodeMultiState lidarMultiState,
             ILidarTextMultiState textMultiState)
        {
            const bool TRUE = true;

            // Off the UI thread the method calls itself synchronously through Invoke and returns
            // that call's result, so the dialog is always created on the form's thread.
            if (InvokeRequired)
            {
                var d = new ShowLidarEncodeOptionsDialogDelegate(ShowLidarEncodeOptionsDialog);
                return (StatusENUM)Invoke(d, new object[] { lidarMultiState, textMultiState });
            }

            var lidarEncodeOptionsDialog =
                new gxcommon_wpf.LidarEncodeOptionsDialog
                    (new ShowMessageDelegate(ShowMessageDialog));
            var windowInteropHelper =
                new WindowInteropHelper(lidarEncodeOptionsDialog);
            lidarEncodeOptionsDialog.Init
                (Globals.PREFS.getlidarPreferences(),
                 lidarMultiState,
                 textMultiState);
            windowInteropHelper.Owner = this.Handle;

            // ShowDialog returns a nullable bool, so false and null both end as GX_CANCELED.
            if (lidarEncodeOptionsDialog.ShowDialog() == TRUE)
            {
                return StatusENUM.GX_OK;
            }

            return StatusENUM.GX_CANCELED;
        }
        #endregion    // IGxMainForm new methods

        /// <summary>
        /// A null file list makes AddMosaicJob prompt for the files itself.
        /// </summary>
        private void MenuAddMosaic_Click(object sender, System.EventArgs e)
        {
            AddMosaicJob(null);
        }

        /// <summary>
        /// Opens the mosaic dialog on the selected job, with no extra files.
        /// </summary>
        public virtual void MenuTileOptions_Click(object sender, System.EventArgs e)
        {
            EditMosaicJob(null);
        }

        /// <summary>
        /// The image query is reset before the edited job is stored, so that job's image properties
        /// are read again. Both preview images are marked stale before the refresh.
        /// </summary>
        public virtual void UpdateMosaicFromJob(MEncodeJob job)
        {
            jobs.ResetImageQuery();
            jobs.UpdateSelectedJob(job, true);
            SetDirty(true);
            SetPreviewStateDirty(true, true);
            RefreshProperties();
        }

        /// <summary>
        /// Lidar selections are sent to the projection dialog instead. For raster jobs,
        /// MetadataManager2 edits the selected jobs, and on OK its Jobs collection replaces the
        /// selection.
        /// </summary>
        public virtual void MenuMetadata_Click(object sender, System.EventArgs e)
        {
            if (jobs.AreLidarJobsSelected())
            {
                MenuMetadataLidar_Click(this, e);
                return;
            }

            using (var manager = new MetadataManager2(jobs.GetSelectedEncodeJobs()))
            {
                if (manager.ShowDialog() != DialogResult.OK)
                    return;

                jobs.UpdateSelectedJobCollection(manager.Jobs);
                SetDirty(true);
                RefreshProperties();
            }
        }

        /// <summary>
        /// Sets a coordinate reference system on every selected job. The dialog starts on the
        /// current CRS only when all selected jobs share one (MultiState.Identical); otherwise no
        /// CRS is preselected.
        /// </summary>
        public virtual void MenuMetadataLidar_Click
            (object sender,
             System.EventArgs e)
        {
            var projectionViewModel =
                new gxcommon_wpf.ProjectionViewModel
                    (mainViewModel.SavedProjections, null);
            var projectionDialog =
                new gxcommon_wpf.ProjectionDialog(projectionViewModel);
            var windowInteropHelper = new WindowInteropHelper(projectionDialog);
            windowInteropHelper.Owner = this.Handle;

            if (mainViewModel.JobCollection.MultiSourceCRS == MultiState.Identical)
            {
                projectionViewModel.SelectedProjection =
                    mainViewModel.JobCollection.SourceCRS;
            }

            // Both a true dialog result and a validated CRS are needed; otherwise no job changes.
            if ((bool)projectionDialog.ShowDialog() &&
                projectionViewModel.ValidatedCrs != null)
            {
                // Each job's LidarSource is cast to MDataSource to reach SourceCRS. The same CRS
                // object is assigned to every selected job and then added to the recent list.
                foreach (MEncodeJob job in jobs.GetSelectedEncodeJobs())
                {
                    ((MDataSource)job.LidarSource).SourceCRS =
                        projectionViewModel.ValidatedCrs;
                }

                mainViewModel.SavedProjections.AddRecent(projectionViewModel.ValidatedCrs);

                RefreshProperties();
            }
        }

        /// <summary>
        /// Edits the single job from GetSelectedJob. The outline and highlight colors come from
        /// integer RGB preferences, each cast to byte; in the default unchecked context a value
        /// above 255 wraps, for example 300 becomes 44.
        /// </summary>
        public virtual void MenuCropping_Click(object sender, System.EventArgs e)
        {
            var croppingDialogViewModel = new gxcommon_wpf.CroppingDialogViewModel(jobs.GetSelectedJob().EncodeJob);

            var lineColor = System.Windows.Media.Color.FromRgb((byte)Globals.PREFS.iCropOutlineRed, (byte)Globals.PREFS.iCropOutlineGreen, (byte)Globals.PREFS.iCropOutlineBlue);
            croppingDialogViewModel.LineBrush = new System.Windows.Media.SolidColorBrush(lineColor);

            var highlightColor = System.Windows.Media.Color.FromRgb((byte)Globals.PREFS.iCropHighlightRed, (byte)Globals.PREFS.iCropHighlightGreen, (byte)Globals.PREFS.iCropHighlightBlue);
            croppingDialogViewModel.FillBrush = new System.Windows.Media.SolidColorBrush(highlightColor);

            var croppingDialog = new gxcommon_wpf.CroppingDialog(croppingDialogViewModel);
            var windowInteropHelper = new WindowInteropHelper(croppingDialog);
            windowInteropHelper.Owner = this.GetHandle();

            // ShowDialog's nullable result is cast to bool; only true applies the crop.
            if ((bool)croppingDialog.ShowDialog())
            {
                // Under a wait cursor the job is stored, the previews are marked stale, and
                // UpdateSelectedJobsOutputImageProps runs after the store, so the output
                // properties reflect the new crop before the refresh.
                using (var waitCursor = new KeplerWaitCursor())
                {
                    jobs.UpdateSelectedJob(croppingDialogViewModel.Job, true);
                    SetDirty(true);
                    SetPreviewStateDirty(true, true);
                    jobs.UpdateSelectedJobsOutputImageProps();
                    RefreshProperties();
                }
            }
        }

        /// <summary>
        /// Passes null arguments; the target handler ignores them and cancels every job in the
        /// global queue.
        /// </summary>
        private void MenuCancelEncoding_Click(object sender, System.EventArgs e)
        {
            BtnCancelAllJobs_Click(null, null);
        }

        /// <summary>
        /// False means only the selected jobs are encoded; the handler below passes true for all
        /// jobs.
        /// </summary>
        private void MenuEncodeSelectedJobs_Click(object sender, System.EventArgs e)
        {
            Encode(false);
        }

        private void MenuEncodeAllJobs_Click(object sender, System.EventArgs e)
        {
            Encode(true);
        }

        /// <summary>
        /// The same error is shown whether no results object exists or printing returns false.
        /// </summary>
        private void MenuPrintLog_Click(object sender, System.EventArgs e)
        {
            if (encodeResults == null || !encodeResults.PrintSessionLog())
                ShowErrorMessage(Strings.GetString("ERROR_PRINTINGLOG"));
        }

        /// <summary>
        /// The cartridge server is passed to the license model only when the usage meter is the
        /// cartridge meter. After OK with changed license data, the license is applied under a wait
        /// cursor. If the product is still unlicensed, the handler calls itself again, so the
        /// dialog keeps coming back until a license applies or the user cancels.
        /// </summary>
        private void MenuLicenseManager_Click(object sender, System.EventArgs e)
        {
            LicenseModel licenseModel = new LicenseModel();

            if (mainViewModel.UserPreferences.UsageMeter == UsageMeterENUM.ECW_Cartridge)
                licenseModel.CartridgeServer = mainViewModel.CartridgeServer;

            var licenseDialog = new LicenseDialog();
            licenseDialog.Init(licenseModel, this);
            var windowInteropHelper = new WindowInteropHelper(licenseDialog);
            windowInteropHelper.Owner = this.Handle;

            if (licenseDialog.ShowDialog() == true)
            {
                if (licenseModel.IsLicenseInfoUpdated)
                {
                    using (new KeplerWaitCursor())
                    {
                        SetStatusMessage(Strings.GetString("SB_ACQUIRING_LICENSE"));

                        var statusCode = mainViewModel.ApplyLicense(licenseModel);
                        // A positive status code is shown as a Win32 error message box; zero or a
                        // negative code shows nothing.
                        if (statusCode > 0)
                            LidarStatusMessage.ShowWin32ErrorMessageBox(statusCode);

                        ClearStatusMessage();
                        // Enables or disables the menus, toolbar and job tree to match the new
                        // license state, and updates the title.
                        EnableForLicensing();

                        if (!SecurityCheck.IsLicensed())
                        {
                            // Show the Licensing Dialog again if not licensed
                            MenuLicenseManager_Click(null, null);
                        }

                        mainViewModel.RefreshCartridge();

                        // The cartridge refresh timer runs only while the usage meter is the
                        // cartridge meter, which the new license may have changed.
                        TimerNetworkECM.Enabled = (Globals.PREFS.UserPreferences.UsageMeter == UsageMeterENUM.ECW_Cartridge);
                    }
                }
            }
        }
        /// <summary>
        /// Exports the job from GetSelectedJob; a false result shows a message box.
        /// </summary>
        public virtual void MenuExportSettings_Click(object sender, System.EventArgs e)
        {
            if (!Globals.ExportJobSettings(jobs.GetSelectedJob()))
            {
                MessageBox.Show(Strings.GetString("ERROR_COULDNT_EXPORT_JOB_SETTINGS"), Strings.GetString("MSGBOX_TITLE"), MessageBoxButtons.OK,
                    MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// The dialog is modal without an explicit owner, and its result is ignored.
        /// </summary>
        private void MenuPublish_Click(object sender, System.EventArgs e)
        {
            using (var publishingDialog = new PublishImagesDlg())
            {
                publishingDialog.ShowDialog();
            }
        }

        /// <summary>
        /// The dialog view model's Jobs is keyed by job, and its Keys replace the selection on OK.
        /// The image query is then reset; with exactly one selected job the previewer is blanked
        /// and both previews are marked stale.
        /// </summary>
        public virtual void MenuReproject_Click(object sender, System.EventArgs e)
        {
            List<MEncodeJob> encodeJobs = jobs.GetSelectedEncodeJobs();
            var reprojectionDialogViewModel = new gxcommon_wpf.ReprojectionDialogViewModel(mainViewModel, encodeJobs);

            var reprojectionDialog = new gxcommon_wpf.ReprojectionDialog(reprojectionDialogViewModel);
            var windowInteropHelper = new WindowInteropHelper(reprojectionDialog);
            windowInteropHelper.Owner = this.GetHandle();

            if ((bool)reprojectionDialog.ShowDialog())
            {
                this.Refresh();

                using (new KeplerWaitCursor())
                {
                    // Runs under the wait cursor because storing the jobs and resetting image
                    // queries can take a while.
                    jobs.UpdateSelectedJobCollection(reprojectionDialogViewModel.Jobs.Keys);

                    SetStatusMessage(Strings.GetString("SB_RESETTING_IMAGEPROPS"));
                    // Resetting the image query makes the next RefreshProperties query these
                    // images again through QuerySelectedImages.
                    jobs.ResetImageQuery();

                    if (currentSelection.iSelectedJobs == 1)
                    {
                        m_pPreviewer.SetNullImage(true);
                        SetPreviewStateDirty(true, true);
                    }

                    ClearStatusMessage();

                    SetDirty(true);
                    RefreshProperties();
                }
            }
        }
        #endregion    // MISC Menus

        #region Debugging stuff
        private void MenuDebug_Click(object sender, System.EventArgs e)
        {
        }

        private void MenuDebugButton_Click(object sender, System.EventArgs e)
        {
        }
        #endregion    // Debugging stuff

        #region Toolbar Button Handler
        /// <summary>
        /// Moves focus to the toolbar and back to the active control first, so focus-dependent
        /// controls are refreshed before the action runs. A button that is hidden or disabled, or
        /// whose Tag matches no case, does nothing.
        /// </summary>
        private void Toolbar_ButtonClick(object sender, System.EventArgs e)
        {
            ForceFocusChange(Toolbar, ActiveControl);
            // A direct cast, because this handler is attached only to ToolStripButtons; the null
            // test below can only catch a null sender.
            ToolStripButton ctrl = (ToolStripButton)sender;

            if (ctrl != null && ctrl.Visible && ctrl.Enabled)
            {
                // The Tag strings set in InitializeComponent are parsed here; which ButtonE member
                // a tag selects depends on that enum's values.
                switch (Convert.ToInt32(ctrl.Tag))
                {
                    case (int)ButtonE.BUTTON_OPEN_PROJECT:
                        MenuOpenProject_Click(sender, e);
                        break;
                    case (int)ButtonE.BUTTON_SAVE_PROJECT:
                        MenuSaveProject_Click(sender, e);
                        break;
                    case (int)ButtonE.BUTTON_ADDIMAGE:
                        MenuAddImage_Click(sender, e);
                        break;
                    case (int)ButtonE.BUTTON_ADDMOSAIC:
                        MenuAddMosaic_Click(sender, e);
                        break;
                    case (int)ButtonE.BUTTON_CROP:
                        MenuCropping_Click(sender, e);
                        break;
                    case (int)ButtonE.BUTTON_AOI:
                        MenuAreaOfInterest_Click(sender, e);
                        break;
                    case (int)ButtonE.BUTTON_COLORBALANCE:
                        MenuColorBalance_Click(sender, e);
                        break;
                    case (int)ButtonE.BUTTON_REPROJECT:
                        MenuReproject_Click(sender, e);
                        break;
                    case (int)ButtonE.BUTTON_EDIT:
                        MenuMetadata_Click(sender, e);
                        break;
                    case (int)ButtonE.BUTTON_DESPECKLE:
                        MenuDespecklingOptions_Click(sender, e);
                        break;
                }
            }
        }
        #endregion    // Toolbar Button Handler

        #region GUI/MISC Methods
        #region BrowseOutput()
        /// <summary>
        /// For one selected job, or a mosaic being created, shows a save-file dialog whose
        /// extension and filter follow the output format in currentSettings. For several jobs it
        /// shows a folder dialog. Returns the trimmed path, or an empty string on cancel, and also
        /// when no job is selected and no mosaic is being created.
        /// </summary>
        public virtual string BrowseOutput([MarshalAs(UnmanagedType.U1)] bool creatingMosaic)
        {
            string stFile = "";

            if (currentSelection.iSelectedJobs == 1 || creatingMosaic)
            {
                string stDefExt = "";
                string stFilter = "";

                // Output formats not listed leave the extension and filter empty, so the dialog
                // has no file-type filter.
                switch (currentSettings.getOutputFormat())
                {
                    case TelveLix.EncodeProps.OutputFormatENUM.OutputFormat_MG2:
                    case TelveLix.EncodeProps.OutputFormatENUM.OutputFormat_MG3:
                    case TelveLix.EncodeProps.OutputFormatENUM.OutputFormat_MG4R:
                        stDefExt = Strings.GetString("MRSID_EXTENSION");
                        stFilter = Strings.GetString("MRSID_FILTER");
                        break;
                    case TelveLix.EncodeProps.OutputFormatENUM.JPEG2000:
                    case TelveLix.EncodeProps.OutputFormatENUM.OutputFormat_GMLJP2:
                        stDefExt = Strings.GetString("JPEG2000_EXTENSION");
                        stFilter = Strings.GetString("J2K_FILTER");
                        break;
                    case TelveLix.EncodeProps.OutputFormatENUM.OutputFormat_NITF:
                    case TelveLix.EncodeProps.OutputFormatENUM.OutputFormat_NITFJP2:
                        stDefExt = Strings.GetString("NITF_EXTENSION");
                        stFilter = Strings.GetString("NITF_FILTER");
                        break;
                    case TelveLix.EncodeProps.OutputFormatENUM.OutputFormat_GeoTIFF:
                        stDefExt = Strings.GetString("GEOTIFF_EXTENSION");
                        stFilter = Strings.GetString("TIFF_FILTER");
                        break;
                }

                // The all-files entry is appended only after a format filter, giving the format
                // filter, the separator string, then the all-files filter.
                if (stFilter.Length > 0)
                    stFilter += Strings.GetString("FILTER_SEPARATOR") + Strings.GetString("ALL_FILTER");

                using (var browser = new SaveFileDialog())
                {
                    SaveFileDialog dlgBrowse = browser;

                    dlgBrowse.CheckPathExists = true;
                    dlgBrowse.ValidateNames = true;
                    dlgBrowse.Title = Strings.GetString("SAVE_OUTPUT_FILE");
                    dlgBrowse.AddExtension = true;
                    dlgBrowse.DefaultExt = stDefExt;
                    dlgBrowse.Filter = stFilter;
                    dlgBrowse.InitialDirectory = Globals.PREFS.stOutputDir;
                    // With OverwritePrompt false, an existing file is accepted without
                    // confirmation.
                    dlgBrowse.OverwritePrompt = false;

                    if (dlgBrowse.ShowDialog() == DialogResult.OK)
                        stFile = dlgBrowse.FileName.Trim();
                }
            }
            else if (currentSelection.iSelectedJobs > 1)
            {
                // In this branch the result is a folder, not a file name, and the caller must
                // treat it that way.
                using (var browser = new FolderBrowserDialog())
                {
                    FolderBrowserDialog dlgBrowse = browser;

                    dlgBrowse.ShowNewFolderButton = true;
                    dlgBrowse.Description = Strings.GetString("BROWSE_OUTPUT_DIR");

                    if (dlgBrowse.ShowDialog() == DialogResult.OK)
                        stFile = dlgBrowse.SelectedPath.Trim();
                }
            }

            return stFile;
        }
        #endregion    // BrowseOutput()

        #region MainWindow_SizeChanged()
        /// <summary>
        /// Does nothing until InitializeControls has set m_bResizeInitialized.
        /// </summary>
        private void MainWindow_SizeChanged(System.Object sender, System.EventArgs e)
        {
            if (m_bResizeInitialized)
            {
                int iNewWindowWidth = Width;
                int iNewWindowHeight = Height;
            }
        }
        #endregion    // MainWindow_SizeChanged()

        public virtual void BtnCancelAllJobs_Click(object sender, System.EventArgs e)
        {
            Globals.JOBQUEUE.CancelAllJobs();
        }

        /// <summary>
        /// Runs from the view model's SelectedTab change, not from a WinForms event. The two
        /// preview tabs show the floating windows and refresh the preview, the job progress tab
        /// hides them, and any other tab leaves them as they are.
        /// </summary>
        private void MainTabControl_SelectedIndexChanged(System.Object sender, System.EventArgs e)
        {
            if (mainViewModel.SelectedTab == m_mainPanel.RasterPreviewTab ||
                mainViewModel.SelectedTab == m_mainPanel.LidarPreviewTab)
            {
                ShowFloatingWindows(true);
                RefreshPreviewTab();
            }
            else if (mainViewModel.SelectedTab == m_mainPanel.JobProgressTab)
            {
                ShowFloatingWindows(false);
            }
        }

        /// <summary>
        /// PREFS and UserPreferences are both checked for null, and the meter is checked again on
        /// every tick, so a tick after a preference change does nothing unless the cartridge meter
        /// is still chosen.
        /// </summary>
        private void TimerNetworkECM_Tick(System.Object sender, System.EventArgs e)
        {
            if (Globals.PREFS != null)
            {
                UserPreferences userPrefs = Globals.PREFS.UserPreferences;

                if (userPrefs != null &&
                   userPrefs.UsageMeter == UsageMeterENUM.ECW_Cartridge)
                {
                    mainViewModel.RefreshCartridge();
                }
            }
        }

        #region Preview-related methods
        /// <summary>
        /// While the slider is dragged only the label changes; the previewer is updated on MouseUp.
        /// Example: value -2 gives the strings "4" and "1", value 3 gives "1" and "8", and
        /// LABEL_PREVIEW_SCALE decides how they are shown.
        /// </summary>
        private void SliderPreviewScale_Scroll(System.Object sender, System.EventArgs e)
        {
            int iNLev = SliderPreviewScale.Value;
            string stNWays, stNWaysOf;

            if (iNLev < 0)
            {
                stNWays = ((int)Math.Pow(2, Math.Abs(iNLev))).ToString();
                stNWaysOf = (1).ToString();
            }
            else
            {
                stNWays = (1).ToString();
                stNWaysOf = ((int)Math.Pow(2, iNLev)).ToString();
            }

            StaticPreviewScale.Text = string.Format(Strings.GetString("LABEL_PREVIEW_SCALE"), stNWays, stNWaysOf);
        }

        /// <summary>
        /// Ignored while bIgnoreHandlers is set, for example while UpdatePreviewControls moves the
        /// slider. Example magnifications: value -2 gives 4.0, 0 gives 1.0, and 3 gives 1/8 =
        /// 0.125.
        /// </summary>
        private void SliderPreviewScale_MouseUp(System.Object sender, System.Windows.Forms.MouseEventArgs e)
        {
            int iNLev;
            double dMag;

            if (!bIgnoreHandlers)
            {
                m_bEncodePreviewImageDirty = true;
                iNLev = SliderPreviewScale.Value;

                if (iNLev < 0)
                    dMag = Math.Pow(2, Math.Abs(iNLev));
                else
                    dMag = 1.0 / Math.Pow(2, iNLev);

                using (new KeplerWaitCursor())
                {
                    m_pPreviewer.SetMag(dMag);
                    m_pPreviewer.UpdateViewer();
                    // Re-syncs the slider and label with the level the previewer actually uses,
                    // and turns off the encode preview box if the new level is not 1:1.
                    UpdatePreviewControls();
                }
            }
        }

        /// <summary>
        /// Fires 250 ms after the last decode notification. It shows the generating message only if
        /// decoding is still reported, stops itself so a burst ends in one tick, and refreshes the
        /// preview tab only in the still-decoding case.
        /// </summary>
        private void PreviewerTimer_Tick(System.Object sender, System.EventArgs e)
        {
            if (m_bPreviewerDecoding)
                SetStatusMessage(Strings.GetString("SB_GENERATE_PREVIEW"));
            else
                ClearStatusMessage();

            PreviewerTimer.Stop();

            if (m_bPreviewerDecoding)
                RefreshPreviewTab();
        }
        #endregion    // Preview-related methods

        #region Event handlers for number-only text fields.
        private void TextBoxNumberKeyPress(System.Object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            Module1.BlockLetterKeys(sender, e);
        }
        #endregion    // Event handlers for number-only text fields.

        #region Event handlers for digit-only text fields.
        private void TextBoxDigitKeyPress(System.Object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            Module1.AllowOnlyDigitKeys(sender, e);
        }
        #endregion    // Event handlers for digit-only text fields.

        #region Event handlers for Advanced dialog checkboxes
        private void ChkDisableLogging_CheckedChanged(System.Object sender, System.EventArgs e)
        {
        }
        #endregion    // Event handlers for Advanced dialog checkboxes

        #region Startup/shutdown-related methods
        /// <summary>
        /// Creates the window's parts: the WPF main panel (whose view model creates the job
        /// queue), the job list, project, clipboard and selection state, then the controls. The
        /// preferences, profiles and recent-files menu already exist (Program).
        /// </summary>
        private void Form1_Load(System.Object sender, System.EventArgs e)
        {
            // Order matters: the view model must exist before the panel, the job queue and the job
            // list, which takes the panel's tree view, and InitializeControls needs the panel and
            // the band selector handlers built here.
            mainViewModel = new gxcommon_wpf.MainViewModel(this, Globals.PREFS.UserPreferences);
            m_mainPanel = new gxcommon_wpf.MainPanel(mainViewModel);
            MainPanelElementHost.Child = m_mainPanel;
            // The panel's tabs are bound to SelectedTab, so a tab change arrives as its change.
            mainViewModel.PropertyChanged += (s, args) =>
            {
                if (args.PropertyName == "SelectedTab")
                    MainTabControl_SelectedIndexChanged(s, args);
            };

            // The global queue becomes the view model's queue, and its concurrency limits are
            // taken from the preferences, as MenuPreferences_Click does again after a change.
            Globals.JOBQUEUE = mainViewModel.JobQueue;
            Globals.JOBQUEUE.MaxRunningJobs = Globals.PREFS.getNumConcurrentJobs();
            Globals.JOBQUEUE.MaxThreads = Globals.PREFS.getNumThreadsTotal();

            // The job list is created first because the project and the clipboard take it by ref,
            // and the clipboard also takes the project.
            jobs = new JobListWrapper(m_mainPanel.JobTreeView, this);
            project = new KeplerProject(ref jobs, this);
            clipboard = new KeplerClipboard(ref jobs, ref project);
            currentSettings = new EncodeSettings();
            currentSelection = new SelectionProperties();

            // The MRU helper receives both recent menus by ref and fills their child items.
            Globals.MRUMENU.Initialize(ref MenuRecentProjects, ref MenuRecentFiles);
            // A static event subscription, so the file-type dialog handler is attached once each
            // time the form loads.
            GxUtils.OnUnknownFileType += Module1.ShowIdentifyFileTypeDialog;

            // The three band selector callbacks are built before InitializeControls, which may
            // reset the band selector.
            m_applyDisplayPropsHandler = new ApplyDisplayPropsHandler(ApplyDisplayProps);
            m_bandSelectorClosedHandler = new BandSelectorClosedHandler(BandSelectorClosed);
            m_deactivateHandler = new FloatingWindowDeactivateHandler(Form1_Deactivate);

            InitializeControls();

            // The cartridge timer starts only for the cartridge usage meter; the licensing handler
            // updates it again later.
            TimerNetworkECM.Enabled = (Globals.PREFS.UserPreferences.UsageMeter == UsageMeterENUM.ECW_Cartridge);
            bAppInit = true;
        }

        /// <summary>
        /// Closing needs the user's consent to cancel queued jobs and a saved (or discarded) dirty
        /// project; otherwise the window stays open. The preferences are saved on the way out.
        /// </summary>
        private void MainWindow_Closing(System.Object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The || short-circuits: if the user refuses to cancel running jobs, SaveBeforeClose
            // is never called. Either refusal, or a save that is cancelled or fails, keeps the
            // window open.
            if (!mainViewModel.PromptCancelRunningJobs("Closing the program will cancel currently running jobs.") ||
                SaveBeforeClose() != StatusENUM.GX_OK)
            {
                e.Cancel = true;
                return;
            }

            // A failed preference save is reported, but closing continues.
            if (Globals.PREFS.SavePrefs() != StatusENUM.GX_OK)
                ShowErrorMessage(Strings.GetString("ERROR_COULDNT_SAVE_PREFS"));
        }

        private void Form1_Shown(System.Object sender, System.EventArgs e)
        {
            // Check license, if not licensed, show LicenseDialog.
            LicenseModel licenseModel = new LicenseModel();

            // Decision table: a valid running license that is not running under terminal services
            // with a warning serial number goes to the trial check and returns. Every other case,
            // including an invalid license, opens the license manager.
            if (licenseModel.IsRunningLicenseValid)
            {
                if (!licenseModel.IsTerminalServices ||
                    (licenseModel.SNValid != LicenseModel.SNValidation.Warning))
                {

                    // Only a trial license shows the days-remaining dialog; a false result from it
                    // opens the license manager, a true result continues.
                    if (SecurityCheck.IsTrial())
                    {
                        var splashForm = new gxcommon_wpf.TrialModeDialog(SecurityCheck.TrialDaysRemaining());

                        var windowInteropHelper = new WindowInteropHelper(splashForm);
                        windowInteropHelper.Owner = this.Handle;

                        // ShowDialog's nullable result is cast to bool.
                        if (!(bool)splashForm.ShowDialog())
                        {
                            MenuLicenseManager_Click(null, null);
                        }
                    }
                    return;
                }
            }

            MenuLicenseManager_Click(null, null);
        }

        /// <summary>
        /// The band selector is visible only when bShow is true and its toolbar button is checked;
        /// the byte round trip reduces to that conjunction.
        /// </summary>
        private void ShowFloatingWindows([MarshalAs(UnmanagedType.U1)] bool bShow)
        {
            const bool TRUE = true;

            if (m_bandSelectorDlg != null)
            {
                // Hiding with the button still checked lets a later ShowFloatingWindows(true)
                // restore the window.
                m_bandSelectorDlg.Visible = (byte)(bShow && SparkleBandSelectorButton.Checked == TRUE ? 1 : 0) != 0;
            }
        }

        private void Form1_Activated(System.Object sender, System.EventArgs e)
        {
            ShowFloatingWindows(true);
        }

        /// <summary>
        /// Also handed to BandSelectorDlg as its deactivate callback. ActiveForm is null only when
        /// focus has left all of this application's forms, so moving between the main window and
        /// the band selector keeps it visible.
        /// </summary>
        private void Form1_Deactivate(System.Object sender, System.EventArgs e)
        {
            if (ActiveForm == null)
                ShowFloatingWindows(false);
        }
        #endregion    // Startup/shutdown-related methods
        #endregion    // GUI/MISC Methods

        #region IGxMainForm: Virtual UI methods (main thread)
        // Virtual UI methods necessary to support decoupling of model and
        // view in GxCommon main form interface (main thread).

        public virtual void MenuDespecklingOptions_Click(object sender, System.EventArgs e)
        {
            // Same pattern as metadata: the dialog edits the selected jobs, and on OK its Jobs
            // replace the selection. The despeckle controls are refreshed before the general
            // refresh.
            using (var despeckleDlg = new DespeckleOptionsDlg(jobs.GetSelectedEncodeJobs()))
            {
                if (despeckleDlg.ShowDialog() != DialogResult.OK)
                    return;

                jobs.UpdateSelectedJobCollection(despeckleDlg.Jobs);
                RefreshDespecklingControls();
                SetDirty(true);
                RefreshProperties();
            }
        }

        /// <summary>
        /// Works only when a job is selected and it has a NITF source. On OK, the job's image
        /// properties are marked uninitialized so that the next QuerySelectedImages queries it
        /// again, with its failure message allowed once more, and the previewer rebuilds the
        /// segments of that tile.
        /// </summary>
        public virtual void MenuNITFSegments_Click(object sender, System.EventArgs e)
        {
            var job = jobs.GetSelectedJob();
            if (job != null)
            {
                var nitfSource = job.GetFirstNITFRasterSource();
                if (nitfSource != null)
                {
                    var windowViewModel = new GxMultiSegmentSelect(nitfSource);
                    var windowInteropHelper = new WindowInteropHelper(windowViewModel);
                    windowInteropHelper.Owner = this.GetHandle();

                    if ((bool)windowViewModel.ShowDialog())
                    {
                        job.bImagePropsInitialized = false;
                        job.bShowQueryImageFailure = true;
                        if (m_pPreviewer != null)
                        {
                            m_pPreviewer.RebuildImageSegments(nitfSource.TileId);
                        }
                        SetDirty(true);
                        RefreshProperties();
                    }
                }
            }
        }

        /// <summary>
        /// Read by EncodeInBackground to map jobs to tree nodes and by EnableForLicensing to enable
        /// the tree; valid only after Form1_Load.
        /// </summary>
        public virtual GxJobTreeView GxJobTreeView
        {
            get { return m_mainPanel.JobTreeView; }
        }

        #endregion    // GxMainForm: Virtual UI methods (main thread)

        #region Virtual method overrides from GxMainFormBase (main thread)

        /// <summary>
        /// Called from the constructor after InitializeComponent; controls that do not set their
        /// own font inherit this one.
        /// </summary>
        public void InitializeGXComponents()
        {
            this.Font = new Font("Segoe UI", 9);
        }

        #region ShowErrorMessage()
        /// <summary>
        /// Static. Any detail stored in Globals.ERROR_MESSAGE by an earlier failure is appended
        /// after a blank line and then cleared, so it is shown once, with the next error.
        /// ERROR_MESSAGE must not be null; it is reset to an empty string, not to null.
        /// </summary>
        public static void ShowErrorMessage(string stMsg)
        {
            string stFullMsg = stMsg;

            if (Globals.ERROR_MESSAGE.Length > 0)
                stFullMsg = stMsg + "\n\n" + Globals.ERROR_MESSAGE;

            Globals.ShowMessageBox(stFullMsg, Strings.GetString("MSGBOX_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            Globals.ERROR_MESSAGE = "";
        }
        #endregion    // ShowErrorMessage()

        #region ShowGenericMessage()
        /// <summary>
        /// A null or empty message shows nothing, so callers can pass an optional message.
        /// </summary>
        public static void ShowGenericMessage(string stMsg, MessageBoxIcon icon)
        {
            if (stMsg != null && stMsg.Length > 0)
                Globals.ShowMessageBox(stMsg, Strings.GetString("MSGBOX_TITLE"), MessageBoxButtons.OK, icon);
        }
        #endregion    // ShowGenericMessage()

        #region AddFileToCurrentJobList()
        /// <summary>
        /// Auxiliary files are rejected with GX_ERROR and no message; other files are added one at
        /// a time with a refresh.
        /// </summary>
        public StatusENUM AddFileToCurrentJobList(string stFile)
        {
            if (MDataSource.IsKnownAuxiliaryFile(stFile))
                return StatusENUM.GX_ERROR;

            return AddFileToJobList(stFile, false, true);
        }
        #endregion    // AddFileToCurrentJobList()

        #region AddFileJobs()
        /// <summary>
        /// The asynchronous add is started before the modal progress window opens, and ShowDialog
        /// returns when that window closes. Its true or false result becomes GX_OK or GX_ERROR.
        /// This form is passed to the view model along with the file list.
        /// </summary>
        public virtual StatusENUM AddFileJobs(IList<string> files)
        {
            var addFilesViewModel = new gxcommon_wpf.AddFilesViewModel();
            var addFilesProgress = new gxcommon_wpf.AddFilesProgress(addFilesViewModel);
            var windowInteropHelper = new WindowInteropHelper(addFilesProgress);
            windowInteropHelper.Owner = this.Handle;
            addFilesViewModel.AddFilesAsync(files, this);
            return ((bool)addFilesProgress.ShowDialog() ? StatusENUM.GX_OK : StatusENUM.GX_ERROR);
        }
        #endregion    // AddFileJobs()

        #region AddMosaicJob()
        public virtual StatusENUM AddMosaicJob(IList<string> files)
        {
            // The builder follows the aux XML and world file preferences, and its text-field
            // callback comes from a fresh lidar import context, so text sources can be described
            // during the build.
            var mosaicBuilder = new MosaicBuilder(Globals.PREFS.bUseAuxXML, Globals.PREFS.bUseWorldFiles);
            var lidarImportContext = new LidarImportContext();
            mosaicBuilder.TextFieldInfoCallback = lidarImportContext.QueryTextFieldInfo;
            var addMosaicViewModel = new gxcommon_wpf.AddMosaicDialogViewModel(mainViewModel, mosaicBuilder);

            // A non-empty list is used directly; null or an empty list makes the view model
            // prompt. Cancelling the prompt returns GX_CANCELED before any dialog appears.
            if (files != null && files.Count >= 1)
            {
                addMosaicViewModel.AddFiles(files);
            }
            else
            {
                var selectedFiles = new List<string>();
                if (!addMosaicViewModel.PromptForFiles(selectedFiles))
                    return StatusENUM.GX_CANCELED;

                addMosaicViewModel.AddFiles(selectedFiles);
            }

            var dialog = new gxcommon_wpf.AddMosaicDialog(addMosaicViewModel);
            var windowInteropHelper = new WindowInteropHelper(dialog);
            windowInteropHelper.Owner = this.GetHandle();

            return ((bool)dialog.ShowDialog() ? StatusENUM.GX_OK : StatusENUM.GX_CANCELED);
        }
        #endregion    // AddMosaicJob()

        #region EditMosaicJob()
        /// <summary>
        /// Same as AddMosaicJob, but seeded with the selected encode job. A null list adds no
        /// files, and a non-null empty list is passed on as is.
        /// </summary>
        public virtual StatusENUM EditMosaicJob(IList<string> files)
        {
            var mosaicBuilder = new MosaicBuilder(Globals.PREFS.bUseAuxXML, Globals.PREFS.bUseWorldFiles);
            var lidarImportContext = new LidarImportContext();
            mosaicBuilder.TextFieldInfoCallback = lidarImportContext.QueryTextFieldInfo;

            MEncodeJob job = jobs.GetSelectedEncodeJob();
            var addMosaicViewModel = new gxcommon_wpf.AddMosaicDialogViewModel(mainViewModel, mosaicBuilder, job);

            if (files != null)
                addMosaicViewModel.AddFiles(files);

            var dialog = new gxcommon_wpf.AddMosaicDialog(addMosaicViewModel);
            var windowInteropHelper = new WindowInteropHelper(dialog);
            windowInteropHelper.Owner = this.GetHandle();

            return ((bool)dialog.ShowDialog() ? StatusENUM.GX_OK : StatusENUM.GX_CANCELED);
        }
        #endregion    // EditMosaicJob()

        #region AddFilesToMosaic()
        /// <summary>
        /// Only works when the mosaic list is active with exactly one selected job; otherwise
        /// GX_ERROR. A successful edit also resets the recent-files menu.
        /// </summary>
        public virtual StatusENUM AddFilesToMosaic(IList<string> files)
        {
            if (jobs.GetActiveList() == MEncodeJob.Type.JOB_MOSAICLIST
                && jobs.GetNumSelected() == 1
                && jobs.GetSelectedJob() != null)
            {
                StatusENUM result = EditMosaicJob(files);

                if (result == StatusENUM.GX_OK)
                    Globals.MRUMENU.ResetFilesMenu();

                return result;
            }

            return StatusENUM.GX_ERROR;
        }
        #endregion    // AddFilesToMosaic()

        #region AddFileToJobList()
        /// <summary>
        /// Flow: check that the file exists, detect its format, optionally prompt for text-import
        /// settings, then either expand a mosaic file into its members or create one data source.
        /// bMultiple is passed both to format detection and to AddSourceToJobList.
        /// </summary>
        public virtual StatusENUM AddFileToJobList(string stFile, [MarshalAs(UnmanagedType.U1)] bool bMultiple, [MarshalAs(UnmanagedType.U1)] bool bRefresh)
        {
            if (!File.Exists(stFile))
            {
                ShowErrorMessage(string.Format("{0}:\n{1}", Strings.GetString("ERROR_FILE_DOESNT_EXIST"), stFile));
                return StatusENUM.GX_ERROR;
            }

            ILidarTextMultiState pTextMultiState = null;
            var format = MDataSource.FileFormat.Unknown;

            // The detection status is kept in eiResult; for text files it may be replaced by the
            // prompt's result, and any result other than GX_OK returns before a source is made.
            StatusENUM eiResult = GxUtils.GetFileTypeFromName
                (stFile, true, bMultiple, ref format);

            if (format == MDataSource.FileFormat.Text)
            {
                var settingsModel =
                    Globals.PREFS.ReadLidarPreferences();
                // The prompt edits a copy; the prompt puts its settings into the preferences, which
                // are then saved, only when its "make these settings the default" box is ticked.
                var textOptions = TelveLix.LidarSDK.Utils.XmlDeSerialize<AdvancedOptionsDataModel>(
                    TelveLix.LidarSDK.Utils.XmlSerialize(settingsModel.AdvancedOptions));
                // Here the copied text options become the multi-state passed to the prompt and,
                // later, the settings used to build the source.
                pTextMultiState = textOptions;
                ((ILidarTextSettings)pTextMultiState).PreviewFile = stFile;

                // Without PromptOnTextImport, the copied defaults are used unchanged and eiResult
                // keeps the detection status.
                if (settingsModel.AdvancedOptions.PromptOnTextImport)
                {
                    eiResult = ShowLidarEncodeOptionsDialog(null, pTextMultiState);
                    // The preferences are saved only when the prompt was accepted and the
                    // make-default box is ticked; a failed save shows an error, but the file is
                    // still added.
                    if (eiResult == StatusENUM.GX_OK && textOptions.MakeTextParsingSettingsDefault &&
                        Globals.PREFS.SavePrefs() != StatusENUM.GX_OK)
                        ShowErrorMessage(Strings.GetString("ERROR_COULDNT_SAVE_PREFS"));
                }
            }

            if (eiResult != StatusENUM.GX_OK)
                return eiResult;

            // Raster mosaic files return here: their members are added one by one by AddAuxMosaic,
            // with the world file and aux XML preferences applied to the mosaic first.
            if (format == MDataSource.FileFormat.MOS)
            {
                MMosaicRasterSource mosaic =
                    MMosaicRasterSource.create();
                mosaic.UseWorldFile = Globals.PREFS.bUseWorldFiles;
                mosaic.UseAuxXml = Globals.PREFS.bUseAuxXML;
                return AddAuxMosaic(mosaic, stFile);
            }
            else if (format == MDataSource.FileFormat.MrSID_Lidar_Mosaic)
            {
                // A lidar mosaic is expanded the same way by AddAuxLidarMosaic.
                MMosaicLidarSource mosaic =
                    MMosaicLidarSource.create();
                return AddAuxLidarMosaic(mosaic, stFile);
            }

            MDataSource src;

            // The field mapping, header-line count and full-initialization flag come from the text
            // settings; any other format goes through the generic factory.
            if (format == MDataSource.FileFormat.Text
                && pTextMultiState != null)
            {
                var textSettings = (ILidarTextSettings)pTextMultiState;
                src = MSingleLidarSource.create
                    (stFile,
                     textSettings.FieldMapping,
                     (int)textSettings.NumHeaderLines,
                     textSettings.ForceFullInitialization);
            }
            else
            {
                src = MDataSource.create(stFile, format);
            }

            // A null source from either factory ends with GX_ERROR and no message.
            if (src == null)
                return StatusENUM.GX_ERROR;

            return AddSourceToJobList(src, bMultiple, bRefresh);
        }
        #endregion    // AddFileToJobList()

        /// <summary>
        /// Loads the given POD file and adds its contents to the job list.
        /// </summary>
        /// <param name="mosaic">An empty image mosaic pod source.</param>
        /// <param name="stFile">The POD path.</param>
        private StatusENUM AddAuxMosaic
            (MMosaicRasterSource mosaic,
             string stFile)
        {
            // Each member is added as src.copy(), not as the source held by the mosaic, and the
            // mosaic is cleared afterwards. A non-GX_OK result stops the loop: members already added
            // stay, and clear() is skipped.
            StatusENUM result;

            try
            {
                // load throws GeoEngineCLR.Error on failure; the catch shows the file name, the
                // message and the described status code.
                mosaic.load(stFile);

                // Add each source in the collection:
                foreach (MRasterSource src in mosaic.Sources)
                {
                    // Each member is added with bMultiple true and no refresh, so a batch does not
                    // refresh after every file.
                    result = AddSourceToJobList(src.copy(), true, false);
                    if (result != StatusENUM.GX_OK)
                        return result;  // CANCEL
                }

                mosaic.clear();
            }
            catch (GeoEngineCLR.Error e)
            {
                ShowErrorMessage(string.Format("{0}\n\n{1}, {2}: {3}",
                    Strings.GetString("ERROR_READING_AUXFILE"),
                    stFile,
                    e.Message,
                    Module1.DescribeErrorCode(e.StatusCode)
                    ));
            }

            return StatusENUM.GX_OK;
        }

        /// <summary>
        /// Loads the given POD file and adds its contents to the job list.
        /// </summary>
        /// <param name="mosaic">An empty lidar pod source.</param>
        /// <param name="stFile">The POD path.</param>
        private StatusENUM AddAuxLidarMosaic
            (MMosaicLidarSource mosaic,
             string stFile)
        {
            // The lidar counterpart of AddAuxMosaic: each member is added as a copy with bMultiple
            // true and no refresh, a result other than GX_OK ends the loop, and clear() is then
            // not reached.
            StatusENUM result;

            try
            {
                mosaic.load(stFile);

                // Add each source in the collection:
                foreach (MLidarSource src in mosaic.Sources)
                {
                    result = AddSourceToJobList(src.copy(), true, false);
                    if (result != StatusENUM.GX_OK)
                        return result;  // CANCEL
                }

                mosaic.clear();
            }
            catch (GeoEngineCLR.Error e)
            {
                ShowErrorMessage(string.Format("{0}\n\n{1}, {2}: {3}",
                    Strings.GetString("ERROR_READING_AUXFILE"),
                    stFile,
                    e.Message,
                    Module1.DescribeErrorCode(e.StatusCode)
                    ));
            }

            return StatusENUM.GX_OK;
        }

        /// <summary>
        /// Wraps the job in new EncodeSettings named "Mosaic". Raster jobs need their tiles built
        /// with UpdateTiles before they are added, lidar jobs get a default sink for the given
        /// format, and any other job returns GX_CANCELED without being added. After a successful
        /// add the mosaic node's tiles are updated and the job becomes the previewed one.
        /// </summary>
        public virtual StatusENUM AddMosaicToJobList(MEncodeJob job, ref string error, OutputFormatENUM format)
        {
            StatusENUM stiResult = StatusENUM.GX_CANCELED;
            EncodeSettings settings = null;
            string stError = null;

            stiResult = StatusENUM.GX_CANCELED;

            settings = new EncodeSettings();
            settings.EncodeJob = job;
            settings.EncodeJob.JobName = "Mosaic";
            // The output file name is copied only when the job already has one.
            if (!string.IsNullOrEmpty(job.OutputFileName))
                settings.setOutputFile(job.OutputFileName);

            if (job.IsRasterJob)
            {
                stError = null;
                stiResult = JobListWrapper.UpdateTiles(ref settings, ref stError);
                if (stiResult != StatusENUM.GX_OK)
                {
                    error = string.Format(Strings.GetString("ERROR_CREATING_MOSAIC"), stError);
                    return stiResult;
                }
            }
            else if (job.IsLidarJob)
            {
                settings.EncodeJob.DataSink = settings.CreateDefaultSink(format);
            }
            else
            {
                // Neither raster nor lidar: nothing is added and the result stays GX_CANCELED.
                return stiResult;
            }

            // If adding fails, RefreshProperties still runs below and the failure status is
            // returned; the error text is set only on the two failure paths that return early.
            stiResult = jobs.AddJobToList(ref settings, -1, true);
            if (stiResult == StatusENUM.GX_OK)
            {
                stiResult = jobs.UpdateMosaicNodeTiles(ref settings, true);
                if (stiResult != StatusENUM.GX_OK)
                {
                    error = "Couldn't Initialize Mosaic";
                    return (stiResult);
                }

                // Makes the new mosaic the preview target and marks both previews stale.
                SetCurrentPreviewSettings(settings);
                SetDirty(true);
            }

            RefreshProperties();

            return stiResult;
        }

        /// <summary>
        /// The queue hands jobs back through this method to Globals.EncodeJob.
        /// </summary>
        public virtual void EncodeJob(QueuedJob job)
        {
            Globals.EncodeJob(job);
        }

        /// <summary>
        /// Unlike MenuOpenProject_Click, it does not prompt about running jobs or refresh the
        /// properties; it only loads, updates the title, clears the clipboard and resets the
        /// previewer.
        /// </summary>
        public void LoadProject(string stProject)
        {
            //
            // Make sure pre-load items are updated
            //
            this.Refresh();

            //
            // The "dirty check" should be done before calling LoadProject.
            //
            if (project.LoadProject(stProject) == StatusENUM.GX_ERROR)
                ShowErrorMessage(Strings.GetString("ERROR_LOADING_PROJECT"));
            else
                SetWindowTitle();

            ClearClipboard();
            ResetPreviewer();
        }

        /// <summary>
        /// Only an actual change updates the title, so repeated SetDirty(true) calls do not redo
        /// the title and the toolbar refresh that SetWindowTitle triggers.
        /// </summary>
        public virtual void SetDirty([MarshalAs(UnmanagedType.U1)] bool bDirty)
        {
            if (project.GetIsDirty() != bDirty)
            {
                project.SetIsDirty(bDirty);
                SetWindowTitle();
            }
        }

        /// <summary>
        /// Used as the owner handle for the WPF dialogs through WindowInteropHelper.
        /// </summary>
        public virtual IntPtr GetHandle()
        {
            return Handle;
        }

        public virtual IGxStaticMethods GetStaticMethods()
        {
            return StaticMethods.GetSingleton();
        }

        /// <summary>
        /// bReference is passed through unchanged: RefreshProperties passes true for the view
        /// model, and the dialog handlers pass false.
        /// </summary>
        public virtual JobCollection GetSelectedJobs([MarshalAs(UnmanagedType.U1)] bool bReference)
        {
            return jobs.GetSelectedJobCollection(bReference);
        }

        /// <summary>
        /// Returns the status of the collection update; the output image properties are recomputed
        /// whatever that status is.
        /// </summary>
        public virtual StatusENUM UpdateSelectedJobs(JobCollection geJobs)
        {
            StatusENUM status = jobs.UpdateSelectedJobCollection(geJobs);
            jobs.UpdateSelectedJobsOutputImageProps();

            return status;
        }

        /// <summary>
        /// Both flags are set outright, so passing false clears a pending refresh.
        /// </summary>
        public virtual void SetPreviewStateDirty(
            [MarshalAs(UnmanagedType.U1)] bool bPreview,
            [MarshalAs(UnmanagedType.U1)] bool bEncodePreview)
        {
            m_bPreviewImageDirty = bPreview;
            m_bEncodePreviewImageDirty = bEncodePreview;
        }

        /// <summary>
        /// Add image and add mosaic are always enabled; the other buttons follow the Enable* checks
        /// on currentSelection, so this must run after RefreshProperties has refilled it.
        /// EnableForLicensing can still disable the whole toolbar.
        /// </summary>
        public void UpdateToolbar()
        {
            bool bMetadata = EnableMetadata();
            bool bDespeckle = EnableDespeckle();
            bool bCropping = EnableCropping();
            bool bAOI = EnableAreaOfInterest();
            bool bColorBalance = EnableColorBalance();
            bool bReproject = EnableReproject();

            EnableToolbarButton((int)ButtonE.BUTTON_ADDIMAGE, true);
            EnableToolbarButton((int)ButtonE.BUTTON_ADDMOSAIC, true);
            EnableToolbarButton((int)ButtonE.BUTTON_EDIT, bMetadata);
            EnableToolbarButton((int)ButtonE.BUTTON_DESPECKLE, bDespeckle);
            EnableToolbarButton((int)ButtonE.BUTTON_CROP, bCropping);
            EnableToolbarButton((int)ButtonE.BUTTON_AOI, bAOI);
            EnableToolbarButton((int)ButtonE.BUTTON_COLORBALANCE, bColorBalance);
            EnableToolbarButton((int)ButtonE.BUTTON_REPROJECT, bReproject);
        }

        /// <summary>
        /// Called after every project switch and save so the clipboard never carries jobs across
        /// projects.
        /// </summary>
        public void ClearClipboard()
        {
            clipboard.ClearClipboard();
        }

        /// <summary>
        /// Compares with the current text first; object.Equals handles null, and unchanged text
        /// causes no work. Off the UI thread it posts itself with BeginInvoke and returns at once.
        /// A null message is shown as empty text.
        /// </summary>
        public void SetStatusMessage(string stMsg)
        {
            const bool TRUE = true;

            if (!object.Equals(stMsg, GetStatusMessage()))
            {
                if (InvokeRequired == TRUE)
                {
                    // (main thread)
                    // Invoke it on the thread that owns the widget.
                    var callback = new SetStatusMessageCallback(SetStatusMessage);
                    IAsyncResult result = BeginInvoke(callback, new object[] { stMsg });
                }
                else
                {
                    // (main thread)
                    // Either I'm on the main thread of the app, or the thread that
                    // owns the  widget. Just do it.
                    if (stMsg == null)
                        StatusBar.Panels[0].Text = "";
                    else
                        StatusBar.Panels[0].Text = stMsg;

                    // Update repaints the status bar right away, so the message is visible even
                    // when a long operation follows on the UI thread.
                    StatusBar.Update();
                }
            }
        }

        public string GetStatusMessage()
        {
            return StatusBar.Panels[0].Text;
        }

        public void ClearStatusMessage()
        {
            SetStatusMessage("");
        }

        /// <summary>
        /// Returns null before InitializeControls has run.
        /// </summary>
        public MultiImagePreviewPanel GetPreviewPanel()
        {
            return m_pPreviewer;
        }

        /// <summary>
        /// Coordinates are shown only while the previewer has content, each formatted with
        /// FORMAT_EXTENT.
        /// </summary>
        public void UpdatePreviewCoords(double dx, double dy)
        {
            if (m_pPreviewer.HasContent())
            {
                StaticPreviewXCoord.Text = string.Format(Strings.GetString("FORMAT_EXTENT"), dx);
                StaticPreviewYCoord.Text = string.Format(Strings.GetString("FORMAT_EXTENT"), dy);
            }
        }

        public void ClearPreviewCoords()
        {
            StaticPreviewXCoord.Text = "";
            StaticPreviewYCoord.Text = "";
        }

        /// <summary>
        /// Runs under bIgnoreHandlers, so setting Checked and Value here does not trigger the
        /// change handlers, and the previous guard value is restored at the end. The slider is
        /// clamped to its range, but the label uses the real level: level -5 with minimum -3 puts
        /// the slider at -3 and builds the strings "32" and "1".
        /// </summary>
        public void UpdatePreviewControls()
        {
            bool bIgnoreEntry = bIgnoreHandlers;

            bIgnoreHandlers = true;

            // Update Encode Preview Checkbox.
            ChkEncodePreview.Enabled = EnableEncodePreview();
            // The encode preview is only valid at 1:1 (EnableEncodePreview), so zooming away
            // unchecks it here.
            if (!ChkEncodePreview.Enabled)
                ChkEncodePreview.Checked = false;
            ChkEncodePreview.Visible = ShowEncodePreview();

            if (m_pPreviewer.HasContent() == true)
            {
                int iNLev = m_pPreviewer.GetCurNLev();
                string stNWays, stNWaysOf;

                //
                // Indicate scale.
                //
                if (iNLev < SliderPreviewScale.Minimum)
                {
                    SliderPreviewScale.Value = SliderPreviewScale.Minimum;
                }
                else if (iNLev > SliderPreviewScale.Maximum)
                {
                    SliderPreviewScale.Value = SliderPreviewScale.Maximum;
                }
                else
                {
                    SliderPreviewScale.Value = iNLev;
                }

                if (iNLev < 0)
                {
                    stNWays = ((int)Math.Pow(2, Math.Abs(iNLev))).ToString();
                    stNWaysOf = (1).ToString();
                }
                else
                {
                    stNWays = (1).ToString();
                    stNWaysOf = ((int)Math.Pow(2, iNLev)).ToString();
                }

                StaticPreviewScale.Text = string.Format(Strings.GetString("LABEL_PREVIEW_SCALE"), stNWays, stNWaysOf);
            }
            else
            {
                // With no content the slider goes to its minimum and the scale label is cleared.
                SliderPreviewScale.Value = SliderPreviewScale.Minimum;
                StaticPreviewScale.Text = "";
            }

            bIgnoreHandlers = bIgnoreEntry;
        }

        /// <summary>
        /// Returns the preview page to its empty state: all preview tool buttons off, the band
        /// selector hidden and reset with null, the slider collapsed to the range 0 to 1 at value
        /// 0, and the encode preview unchecked. The guard is held throughout so that none of these
        /// changes runs its handler.
        /// </summary>
        public void DisablePreviewControls()
        {

            bool bIgnoreEntry = bIgnoreHandlers;
            bIgnoreHandlers = true;

            ClearPreviewCoords();

            SparkleZoomInButton.Enabled = false;
            SparkleZoomOutButton.Enabled = false;
            SparkleSmoothZoomButton.Enabled = false;
            SparklePanButton.Enabled = false;
            SparkleHomeButton.Enabled = false;
            SparkleBandSelectorButton.Enabled = false;
            SparkleImagePropsButton.Enabled = false;

            // Read into a local and checked for null before hiding.
            BandSelectorDlg pDlg = m_bandSelectorDlg;
            if (pDlg != null) pDlg.Hide();

            m_pPreviewer.onPanMsg();

            SliderPreviewScale.Enabled = false;
            SliderPreviewScale.Value = 0;
            SliderPreviewScale.Minimum = 0;
            SliderPreviewScale.Maximum = 1;
            SliderPreviewScale.TickFrequency = 1;
            StaticPreviewScale.Text = "";

            ShowBandSelector(false);

            // A null settings object clears the band selector's controls.
            ResetBandSelector(null);

            ChkEncodePreview.Enabled = false;
            ChkEncodePreview.Checked = false;

            bIgnoreHandlers = bIgnoreEntry;
        }

        /// <summary>
        /// Does nothing when there is no previewer; the viewer is redrawn only when asked, so
        /// callers can batch changes.
        /// </summary>
        public void SetPreviewDisplayBandMap(DisplayProps props, [MarshalAs(UnmanagedType.U1)] bool bUpdateViewer)
        {
            MultiImagePreviewPanel preview = m_pPreviewer;
            if (preview != null)
            {
                preview.SetBandMap(props);
                if (bUpdateViewer)
                    preview.UpdateViewer();
            }
        }

        #region Preview Overlay methods
        /// <summary>
        /// The only overlay callback that returns a value, so off the UI thread it uses blocking
        /// Invoke instead of BeginInvoke. The result is the state of the encode preview checkbox.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool OnViewerOverlayMouseWheel(int mouseX, int mouseY, double geoX, double geoY, uint flags)
        {
            const bool TRUE = true;

            if (InvokeRequired == TRUE)
            {
                var callback = new OnViewerOverlayMouseWheelCallback(OnViewerOverlayMouseWheel);
                return (bool)Invoke(callback, new object[] { mouseX, mouseY, geoX, geoY, flags });
            }

            return ChkEncodePreview.Checked;
        }

        /// <summary>
        /// On the UI thread, when the encode preview is active and the pan tool is enabled and
        /// checked, releasing the mouse regenerates the encode preview image. A nonzero status is
        /// shown together with its raw status text.
        /// </summary>
        public unsafe void OnViewerOverlayMouseUp(int mouseX, int mouseY, double geoX, double geoY, uint flags)
        {
            const bool TRUE = true;

            if (InvokeRequired == TRUE)
            {
                var callback = new OnViewerOverlayMouseUpCallback(OnViewerOverlayMouseUp);
                BeginInvoke(callback, new object[] { mouseX, mouseY, geoX, geoY, flags });
            }
            else if (IsEncodePreviewActive() && SparklePanButton.Enabled && SparklePanButton.Checked)
            {
                uint status;

                m_bEncodePreviewImageDirty = true;
                status = RefreshEncodePreviewImage();
                if (status != 0)
                    ShowErrorMessage(string.Format("{0}\n\n{1}", Strings.GetString("ERROR_CREATING_PREVIEW"), new string(Module1.getRawStatusString(status))));
            }
        }

        /// <summary>
        /// Off the UI thread this re-posts itself. On the UI thread this callback, and likewise the
        /// drag, enter, download and download-error callbacks, has nothing to do.
        /// </summary>
        public void OnViewerOverlayMouseDown(int mouseX, int mouseY, double geoX, double geoY)
        {
            const bool TRUE = true;

            if (InvokeRequired == TRUE)
            {
                var callback = new OnViewerOverlayMouseDownCallback(OnViewerOverlayMouseDown);
                BeginInvoke(callback, new object[] { mouseX, mouseY, geoX, geoY });
            }
        }

        /// <summary>
        /// On the UI thread the geographic position under the cursor goes to the coordinate labels.
        /// </summary>
        public void OnViewerOverlayMouseMove(int mouseX, int mouseY, double geoX, double geoY)
        {
            const bool TRUE = true;

            if (InvokeRequired == TRUE)
            {
                var callback = new OnViewerOverlayMouseMoveCallback(OnViewerOverlayMouseMove);
                BeginInvoke(callback, new object[] { mouseX, mouseY, geoX, geoY });
            }
            else
            {
                UpdatePreviewCoords(geoX, geoY);
            }
        }

        public void OnViewerOverlayMouseDrag(int viewerX, int viewerY, double geoX, double geoY)
        {
            const bool TRUE = true;

            if (InvokeRequired == TRUE)
            {
                var callback = new OnViewerOverlayMouseDragCallback(OnViewerOverlayMouseDrag);
                BeginInvoke(callback, new object[] { viewerX, viewerY, geoX, geoY });
            }
        }

        public void OnViewerOverlayMouseEnter()
        {
            const bool TRUE = true;

            if (InvokeRequired == TRUE)
            {
                var callback = new OnViewerOverlayMouseEnterCallback(OnViewerOverlayMouseEnter);
                BeginInvoke(callback);
            }
        }

        /// <summary>
        /// Leaving the viewer clears the coordinate labels, so stale coordinates are not left on
        /// screen.
        /// </summary>
        public void OnViewerOverlayMouseLeave()
        {
            const bool TRUE = true;

            if (InvokeRequired == TRUE)
            {
                var callback = new OnViewerOverlayMouseLeaveCallback(OnViewerOverlayMouseLeave);
                BeginInvoke(callback);
            }
            else
            {
                ClearPreviewCoords();
            }
        }

        /// <summary>
        /// Example: a decode starts at 0 ms and ends at 100 ms. The second call restarts the timer,
        /// so at 350 ms the tick sees false and clears the status, and the generating message never
        /// appears. A decode still running at the tick shows the message.
        /// </summary>
        public void OnViewerOverlayDecode([MarshalAs(UnmanagedType.U1)] bool bDecoding)
        {
            bool TRUE = true;

            if (InvokeRequired == TRUE)
            {
                var callback = new OnViewerOverlayDecodeCallback(OnViewerOverlayDecode);
                BeginInvoke(callback, new object[] { bDecoding });
            }
            else
            {
                // Don't make the status bar too 'active' (constantly
                // updating, constantly erasing).
                //   if bDecoding is true - we'll wait a while before updating
                //              this is accomplished by simply re-queuing the
                //              delayed operation at the end of the queue
                //   if bDecoding is false - we'll slap the label right away

                // Stop any ongoing timer -- this could be the first event that we
                // receive in a burst...
                PreviewerTimer.Stop();

                // Save the state of the 'decoding' flag so that Tick 'knows'
                // what to do... If we don't get another call for a while - tick
                // will do the right job...

                m_bPreviewerDecoding = bDecoding;

                // Schedule the timer update to STOP update.....
                PreviewerTimer.Start();
            }
        }

        public void OnViewerOverlayDownload([MarshalAs(UnmanagedType.U1)] bool bDownloading)
        {
            const bool TRUE = true;

            if (InvokeRequired == TRUE)
            {
                var callback = new OnViewerOverlayDownloadCallback(OnViewerOverlayDownload);
                BeginInvoke(callback, new object[] { bDownloading });
            }
        }

        /// <summary>
        /// The previewer's magnification changed: the slider and label are synced from the
        /// previewer's own level, and the encode preview is marked stale. dMag is only forwarded
        /// when re-posting.
        /// </summary>
        public void OnViewerOverlaySetScene(double dMag)
        {
            const bool TRUE = true;

            if (InvokeRequired == TRUE)
            {
                var callback = new OnViewerOverlaySetSceneCallback(OnViewerOverlaySetScene);
                BeginInvoke(callback, new object[] { dMag });
            }
            else
            {
                UpdatePreviewControls();
                m_bEncodePreviewImageDirty = true;
            }
        }

        /// <summary>
        /// Status 0 clears the status bar; any other status shows SB_DECODE_ERROR filled with the
        /// last status string for that code.
        /// </summary>
        public unsafe void OnViewerOverlayDecodeError(uint status)
        {
            bool TRUE = true;

            if (InvokeRequired == TRUE)
            {
                var callback = new OnViewerOverlayDecodeErrorCallback(OnViewerOverlayDecodeError);
                BeginInvoke(callback, new object[] { status });
            }
            else
            {
                if (status == 0)
                {
                    ClearStatusMessage();
                }
                else
                {
                    SetStatusMessage(string.Format(Strings.GetString("SB_DECODE_ERROR"), new string(Module1.getLastStatusString(status))));
                }
            }
        }

        public void OnViewerOverlayDownloadError(uint status)
        {
            const bool TRUE = true;

            if (InvokeRequired == TRUE)
            {
                var callback = new OnViewerOverlayDownloadErrorCallback(OnViewerOverlayDownloadError);
                BeginInvoke(callback, new object[] { status });
            }
        }
        #endregion

        #region Debug methods
        /// <summary>
        /// Sets every ButtonE-tagged toolbar button to the same state; EnableToolbarButton skips
        /// any id for which no button has a matching Tag.
        /// </summary>
        public void DebugEnableToolbarButtons([MarshalAs(UnmanagedType.U1)] bool bEnable)
        {
            EnableToolbarButton((int)ButtonE.BUTTON_OPEN_PROJECT, bEnable);
            EnableToolbarButton((int)ButtonE.BUTTON_SAVE_PROJECT, bEnable);
            EnableToolbarButton((int)ButtonE.BUTTON_ADDIMAGE, bEnable);
            EnableToolbarButton((int)ButtonE.BUTTON_ADDMOSAIC, bEnable);
            EnableToolbarButton((int)ButtonE.BUTTON_ADDUPDATE, bEnable);
            EnableToolbarButton((int)ButtonE.BUTTON_ADDOPTIMIZE, bEnable);
            EnableToolbarButton((int)ButtonE.BUTTON_EDIT, bEnable);
            EnableToolbarButton((int)ButtonE.BUTTON_DESPECKLE, bEnable);
            EnableToolbarButton((int)ButtonE.BUTTON_CROP, bEnable);
            EnableToolbarButton((int)ButtonE.BUTTON_AOI, bEnable);
            EnableToolbarButton((int)ButtonE.BUTTON_COLORBALANCE, bEnable);
            EnableToolbarButton((int)ButtonE.BUTTON_REPROJECT, bEnable);
        }
        #endregion    // Debug methods

        #region Job List-related methods
        /// <summary>
        /// Ignored during a refresh. The selected job is read before SetActiveList changes the
        /// active list, and that job becomes the preview target. Switching to the mosaic list also
        /// rebuilds the tiles.
        /// </summary>
        public virtual void JobListSelectionChanged(MEncodeJob.Type eiJobType)
        {
            if (!bIgnoreHandlers)
            {
                EncodeSettings pSelectedJob = jobs.GetSelectedJob();
                jobs.SetActiveList(eiJobType);

                if (eiJobType == MEncodeJob.Type.JOB_MOSAICLIST)
                {
                    jobs.UpdateTiles();
                }

                SetCurrentPreviewSettings(pSelectedJob);
                RefreshProperties();
            }
        }

        /// <summary>
        /// The encode preview is unchecked under the guard, so that change is not handled as a user
        /// action; then the preview, the properties and the toolbar are refreshed in that order.
        /// </summary>
        public virtual void MosaicTileSelectionChanged()
        {
            bool bTemp = bIgnoreHandlers;

            bIgnoreHandlers = true;
            ChkEncodePreview.CheckState = CheckState.Unchecked;
            bIgnoreHandlers = bTemp;

            RefreshPreviewTab();
            RefreshProperties();
            UpdateToolbar();
        }

        /// <summary>
        /// Encoding always goes through the background queue; bEncodeAll chooses all jobs or only
        /// the selected ones.
        /// </summary>
        public virtual void Encode([MarshalAs(UnmanagedType.U1)] bool bEncodeAll)
        {
            EncodeInBackground(bEncodeAll);
        }
        #endregion    // Job List-related methods

        #region SaveReprojectionPropsToJobs()
        /// <summary>
        /// Does nothing unless the selection is dirty. It follows the same reset sequence as
        /// MenuReproject_Click, then writes currentSettings to the selected jobs before marking the
        /// project dirty and refreshing.
        /// </summary>
        public void SaveReprojectionPropsToJobs()
        {
            if (currentSelection.IsDirty())
            {
                this.Refresh();

                using (new KeplerWaitCursor())
                {
                    SetStatusMessage(Strings.GetString("SB_RESETTING_IMAGEPROPS"));
                    jobs.ResetImageQuery();

                    if (currentSelection.iSelectedJobs == 1)
                    {
                        m_pPreviewer.SetNullImage(true);
                        SetPreviewStateDirty(true, true);
                    }

                    ClearStatusMessage();
                    jobs.SaveCurrentSettingsToSelection(ref currentSettings, ref currentSelection);

                    SetDirty(true);
                    RefreshProperties();
                }
            }
        }
        #endregion    // SaveReprojectionPropsToJobs()

        #region IsSingleMultiSegmentImageSelected
        /// <summary>
        /// True only when the job from GetSelectedJob has a first NITF source with more than one
        /// segment; a single-segment file or no NITF source gives false. The byte round trip
        /// changes nothing.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool IsSingleMultiSegmentImageSelected()
        {
            int bTemp;
            MNITFRasterSource pNitfSource;
            EncodeSettings job = jobs.GetSelectedJob();
            if (job != null)
            {
                pNitfSource = job.GetFirstNITFRasterSource();
                if (pNitfSource != null && pNitfSource.NumSegments > 1)
                {
                    bTemp = 1;
                }
                else
                {
                    bTemp = 0;
                }
                return ((byte)bTemp != 0);
            }
            else
            {
                return false;
            }
        }
        #endregion    // IsSingleMultiSegmentImageSelected()

        #region QuerySelectedImages()
        /// <summary>
        /// Jobs whose image properties are already initialized are skipped, so repeated refreshes
        /// only query new or reset jobs. Each failure message is shown at most once per job,
        /// because bShowQueryImageFailure is cleared after it is shown; the NITF segment handler
        /// sets it again.
        /// </summary>
        public void QuerySelectedImages()
        {
            const bool TRUE = true;

            EncodeSettings job = null;
            string error;

            error = null;
            if (jobs != null)
            {
                using (new KeplerWaitCursor())
                {
                    foreach (var jobInterface in jobs.GetSelectedJobs())
                    {
                        job = (EncodeSettings)jobInterface;
                        if (job == null || job.bImagePropsInitialized == true)
                            continue;

                        SetStatusMessage(string.Format(Strings.GetString("SB_INITIALIZING_JOB"), job.stDisplayName));
                        // Repaints before each query so the status message for this job is visible
                        // while it runs.
                        this.Refresh();

                        // Passed as an empty string rather than null, so error.Length below is
                        // safe after the call.
                        error = "";
                        // If something goes wrong, bail out!
                        if (JobListWrapper.QueryImage(ref job, ref error) == StatusENUM.GX_ERROR)
                        {
                            if (job.bShowQueryImageFailure == TRUE)
                            {
                                string stText;
                                stText = string.Format(Strings.GetString("COULDNT_QUERY_IMAGE"), job.stDisplayName);
                                if (error.Length > 0)
                                    stText = string.Format("{0}\n\n{1}", stText, error);
                                Form1.ShowGenericMessage(stText, MessageBoxIcon.Exclamation);
                                job.bShowQueryImageFailure = false;
                            }
                        }
                    }
                    ClearStatusMessage();
                }
            }
        }
        #endregion    // QuerySelectedImages()

        #region RefreshProperties()
        /// <summary>
        /// Central refresh. Off the UI thread it posts itself. On the UI thread it is skipped while
        /// a refresh is already running, so calls triggered by its own steps are dropped, not
        /// queued. Images are queried first so that the selection state is built from initialized
        /// properties, then the toolbar, the despeckle controls and the preview tab are updated,
        /// and finally always clears the guard even when a step throws.
        /// </summary>
        public virtual void RefreshProperties()
        {
            const bool TRUE = true;

            // This method gets called from the progress/decoder thread
            if (InvokeRequired)
            {
                var callback = new RefreshPropertiesCallback(RefreshProperties);
                BeginInvoke(callback);
            }
            else if (!bIgnoreHandlers)
            {
                bIgnoreHandlers = TRUE;

                try
                {
                    QuerySelectedImages();

                    // Get state for selected jobs.
                    JobListWrapper jobWrapper = jobs;
                    if (jobWrapper != null)
                    {
                        if (jobWrapper.GetSelectionState(ref currentSettings, ref currentSelection) != StatusENUM.GX_OK)
                            ShowGenericMessage("jobs->GetSelectionState failed in RefreshProperties", MessageBoxIcon.Hand);

                        // The view model gets the collection fetched with bReference true, unlike
                        // the copies the dialog handlers fetch with false.
                        mainViewModel.JobCollection =
                            jobs.GetSelectedJobCollection(true);
                    }

                    UpdateToolbar();
                    ClearStatusMessage();

                    RefreshDespecklingControls();

                    RefreshPreviewTab();
                }
                finally
                {
                    bIgnoreHandlers = false;
                }
            }
        }
        #endregion    // RefreshProperties()

        #endregion	// Virtual method overrides from GxMainFormBase

        #region GxMainForm virtual UI properties (main thread)

        /// <summary>
        /// Exposes the refresh guard, so outside callers can tell a code-driven change from a user
        /// action.
        /// </summary>
        public virtual bool IsRefreshing
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return bIgnoreHandlers; }
        }

        #region LastImageFolder

        /// <summary>
        /// The setter expects a file path and stores its folder: "images\a.tif" becomes "images".
        /// </summary>
        public virtual string LastImageFolder
        {
            get
            {
                return Globals.PREFS.stLastImageFolder;
            }
            set
            {
                Globals.PREFS.stLastImageFolder = System.IO.Path.GetDirectoryName(value);
            }
        }
        #endregion    // LastImageFolder

        #region LastAddImageFilterIndex

        public virtual int LastAddImageFilterIndex
        {
            get
            {
                return Globals.PREFS.iLastAddImageFilterIndex;
            }
            set
            {
                Globals.PREFS.iLastAddImageFilterIndex = value;
            }
        }
        #endregion    // LastAddImageFilterIndex

        /// <summary>
        /// A null collection means the view model's current one. SetupSelectionState fills scratch
        /// settings from the collection; on OK the dialog's jobs replace the collection's contents
        /// in place, so the caller's object changes, and then the selection state is saved and
        /// compression ratios are synced. Returns false on setup failure, on cancel, or on save
        /// failure, and in the last case the collection has already been replaced.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool ShowEncodeOptionsDialog
            (JobCollection jobs,
             gxcommon_wpf.StartTab tab)
        {
            bool retVal = false;
            if (jobs == null)
            {
                jobs = mainViewModel.JobCollection;
            }
            EncodeSettings stateSettings = new EncodeSettings();
            SelectionProperties stateSelection = new SelectionProperties();

            if (JobListWrapper.SetupSelectionState
                (jobs, stateSettings, stateSelection) == StatusENUM.GX_OK)
            {
                using (var dialog = new EncodeOptionsDlg(jobs, tab))
                {
                    if (dialog.ShowDialog() != DialogResult.OK)
                    {
                        return false;
                    }

                    jobs.Clear();
                    jobs.AddRange(dialog.Jobs);

                    if (JobListWrapper.SaveSelectionState(jobs, stateSettings,
                        stateSelection) != StatusENUM.GX_OK)
                    {
                        return false;
                    }

                    jobs.SyncCompressionRatioParams();
                }

                retVal = true;
            }

            return retVal;
        }

        /// <summary>
        /// Same pattern as ShowEncodeOptionsDialog for the per-band dialog, except that a null
        /// collection is not replaced by the view model's.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool ShowPerBandCompressionDialog
            (JobCollection jobs)
        {
            bool retVal = false;
            EncodeSettings stateSettings = new EncodeSettings();
            SelectionProperties stateSelection = new SelectionProperties();

            if (JobListWrapper.SetupSelectionState
                (jobs, stateSettings, stateSelection) == StatusENUM.GX_OK)
            {
                using
                    (var dialog =
                         new PerBandDlg(jobs))
                {
                    if (dialog.ShowDialog() != DialogResult.OK)
                    {
                        return false;
                    }

                    jobs.Clear();
                    jobs.AddRange(dialog.Jobs);

                    if (JobListWrapper.SaveSelectionState
                            (jobs, stateSettings, stateSelection)
                        != StatusENUM.GX_OK)
                    {
                        return false;
                    }

                    jobs.SyncCompressionRatioParams();
                }

                retVal = true;
            }

            return retVal;
        }

        #endregion    // GxMainForm virtual UI properties (main thread)

        #region Utility Methods

        /// <summary>
        /// Off the UI thread it re-posts itself. The title is a fixed prefix, then the license
        /// state (unlicensed, trial with days left, or unlimited or standard with an optional
        /// remote suffix), then the project file name, marked with * when dirty. Example: a
        /// standard license and dirty project a.proj give the prefix followed by "Standard
        /// [a.proj*]".
        /// </summary>
        private void SetWindowTitle()
        {
            const bool TRUE = true;

            if (InvokeRequired == TRUE)
            {
                var callback = new SetWindowTitleCallback(SetWindowTitle);
                BeginInvoke(callback);
            }
            else
            {
                string stTitle = "GeoExpress ";

                if (!SecurityCheck.IsLicensed())
                {
                    stTitle += "Product is unlicensed. Please see Options / Licensing";
                }
                else if (SecurityCheck.IsTrial())
                {
                    stTitle += string.Format("Trial Mode {0} days remaining", SecurityCheck.TrialDaysRemaining());
                }
                else
                {
                    if (SecurityCheck.IsUnlimited())
                        stTitle += "Unlimited";
                    else
                        stTitle += "Standard";

                    if (SecurityCheck.IsExpressClient())
                        stTitle += "/Remote";
                }

                KeplerProject currentProject = project;
                if (currentProject != null && !string.IsNullOrEmpty(currentProject.GetCurrentProjectFile()))
                {
                    string stFile = Strings.JustFileNamePlusExt(project.GetCurrentProjectFile());
                    if (project.GetIsDirty())
                        stFile += "*";

                    stTitle += " [" + stFile + "]";
                }

                Text = stTitle;
                // Every title refresh also refreshes the toolbar's enabled state.
                UpdateToolbar();
            }
        }

        /// <summary>
        /// The project decides whether to ask about saving; any result other than GX_OK keeps the
        /// window open.
        /// </summary>
        private StatusENUM SaveBeforeClose()
        {
            return project.SaveDirtyProject();
        }

        /// <summary>
        /// Called once, from Form1_Load. The previewer is created and placed on TabPagePreview over
        /// the hidden placeholder before TabPagePreview moves into the WPF host; then the overlay
        /// delegates are created and registered, and EnableForLicensing runs last, which also sets
        /// the title.
        /// </summary>
        private void InitializeControls()
        {
            ToolbarAOI.Visible = true;

            Toolbar.RenderMode = ToolStripRenderMode.System;
            Toolbar.Renderer = new LTToolStripSystemRenderer();
            SparkleToolbar.RenderMode = ToolStripRenderMode.System;
            SparkleToolbar.Renderer = new LTToolStripSystemRenderer();

            // MenuAbout.Text holds a {0} placeholder from InitializeComponent and is filled here
            // once with the edition name, so a second run would find no placeholder left.
            if (SecurityCheck.IsTrial())
                MenuAbout.Text = string.Format(MenuAbout.Text, Strings.GetString("APP_NAME_TRIAL"));
            else if (SecurityCheck.IsUnlimited())
                MenuAbout.Text = string.Format(MenuAbout.Text, Strings.GetString("APP_NAME_UNLIMITED"));
            else
                MenuAbout.Text = string.Format(MenuAbout.Text, Strings.GetString("APP_NAME"));

            encodeResults = new EncodeResults();
            encodeResults.Initialize();

            // The previewer takes the placeholder's location, anchor and size and is brought to
            // the front; Size is set after Initialize.
            m_pPreviewer = new MultiImagePreviewPanel();
            TabPagePreview.Controls.Add(m_pPreviewer);
            m_pPreviewer.Location = PanelSparklePreview.Location;
            m_pPreviewer.Name = "PreviewPanel";
            m_pPreviewer.TabIndex = 1;
            m_pPreviewer.Anchor = PanelSparklePreview.Anchor;
            m_pPreviewer.BorderStyle = BorderStyle.FixedSingle;
            m_pPreviewer.BringToFront();
            m_pPreviewer.Initialize(0);
            m_pPreviewer.Size = PanelSparklePreview.Size;
            PanelSparklePreview.Visible = false;

            // From here on, the preview page is shown inside the WPF panel rather than directly on
            // the form.
            m_mainPanel.PreviewFormsHost.Child = TabPagePreview;

            ClearPreviewCoords();
            eiPreviewState = PreviewStateENUM.None;

            SparkleZoomInButton.Checked = false;
            SparkleZoomOutButton.Checked = false;
            SparkleSmoothZoomButton.Checked = false;
            SparklePanButton.Checked = true;
            SparkleBandSelectorButton.Enabled = false;
            // CheckOnClick makes the button toggle itself, and ShowFloatingWindows reads its
            // Checked state.
            SparkleBandSelectorButton.CheckOnClick = true;

            m_pPreviewer.SetNullImage(true);
            m_pPreviewer.onPanMsg();

            // Each delegate is stored in its field before being registered, so it stays reachable
            // for the form's lifetime.
            m_previewMouseWheel = new ViewerOverlayMouseWheelDelegate(OnViewerOverlayMouseWheel);
            m_previewMouseUp = new ViewerOverlayMouseUpDelegate(OnViewerOverlayMouseUp);
            m_previewMouseDown = new ViewerOverlayMouseDownDelegate(OnViewerOverlayMouseDown);
            m_previewMouseMove = new ViewerOverlayMouseMoveDelegate(OnViewerOverlayMouseMove);
            m_previewMouseDrag = new ViewerOverlayMouseDragDelegate(OnViewerOverlayMouseDrag);
            m_previewMouseEnter = new ViewerOverlayMouseEnterDelegate(OnViewerOverlayMouseEnter);
            m_previewMouseLeave = new ViewerOverlayMouseLeaveDelegate(OnViewerOverlayMouseLeave);
            m_previewDecode = new ViewerOverlayDecodeDelegate(OnViewerOverlayDecode);
            m_previewDownload = new ViewerOverlayDownloadDelegate(OnViewerOverlayDownload);
            m_previewSetScene = new ViewerOverlaySetSceneDelegate(OnViewerOverlaySetScene);
            m_previewDecodeError = new ViewerOverlayDecodeErrorDelegate(OnViewerOverlayDecodeError);
            m_previewDownloadError = new ViewerOverlayDownloadErrorDelegate(OnViewerOverlayDownloadError);

            m_pPreviewer.SetOverlayMouseWheelDelegate(m_previewMouseWheel);
            m_pPreviewer.SetOverlayMouseUpDelegate(m_previewMouseUp);
            m_pPreviewer.SetOverlayMouseDownDelegate(m_previewMouseDown);
            m_pPreviewer.SetOverlayMouseMoveDelegate(m_previewMouseMove);
            m_pPreviewer.SetOverlayMouseDragDelegate(m_previewMouseDrag);
            m_pPreviewer.SetOverlayMouseEnterDelegate(m_previewMouseEnter);
            m_pPreviewer.SetOverlayMouseLeaveDelegate(m_previewMouseLeave);
            m_pPreviewer.SetOverlayDecodeDelegate(m_previewDecode);
            m_pPreviewer.SetOverlayDownloadDelegate(m_previewDownload);
            m_pPreviewer.SetOverlaySetSceneDelegate(m_previewSetScene);
            m_pPreviewer.SetOverlayDecodeErrorDelegate(m_previewDecodeError);
            m_pPreviewer.SetOverlayDownloadErrorDelegate(m_previewDownloadError);

            // The window size at this point is recorded as the default size.
            m_iDefaultWindowWidth = Width;
            m_iDefaultWindowHeight = Height;
            m_bResizeInitialized = true;

            StaticPreviewScale.Text = "";

            EnableForLicensing();
        }

        [return: MarshalAs(UnmanagedType.U1)]
        private bool EnableSaveProject()
        {
            // Saving needs a non-empty project with unsaved changes.
            if (!project.IsProjectEmpty() && project.GetIsDirty())
                return true;

            return false;
        }

        /// <summary>
        /// Metadata is edited on any selection except GeoTIFF output, which carries no user
        /// metadata; the Tools menu also refuses it while a selected job is queued.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        private bool EnableMetadata()
        {
            SelectionProperties selection = currentSelection;

            // Any selection without GeoTIFF output qualifies; the Tools menu adds the queued-job
            // test, but the toolbar button does not.
            return selection.iSelectedJobs != 0 && !selection.bHasGeoTIFFJobs;
        }

        /// <summary>
        /// The queued-job test comes first, so the wrapper is asked only when nothing selected is
        /// queued.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        private bool EnableCropping()
        {
            if (currentSelection.bHasQueuedJobs)
                return false;

            return jobs.EnableCropping();
        }

        [return: MarshalAs(UnmanagedType.U1)]
        private bool EnableAreaOfInterest()
        {
            if (currentSelection.bHasQueuedJobs)
                return false;

            return jobs.EnableAreaOfInterest();
        }

        [return: MarshalAs(UnmanagedType.U1)]
        private bool EnableColorBalance()
        {
            SelectionProperties selection = currentSelection;
            if (selection.bHasQueuedJobs)
                return false;

            // Decided by JobListWrapper from currentSettings and the selection, so the result is
            // only as current as the last refresh.
            return JobListWrapper.EnableColorBalance(currentSettings, selection);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        private bool EnableReproject()
        {
            SelectionProperties selection = currentSelection;
            if (selection.bHasQueuedJobs)
                return false;

            // All selected jobs must share one output format (MST_SAME), and none may set
            // bHasMrSIDMosaics, bHasUpdateBaseTiles, bHasMG2Jobs or bHasGeoTIFFJobs. For example,
            // two jobs with different output formats give false.
            if (selection.iSelectedJobs != 0 &&
                !selection.bHasMrSIDMosaics &&
                !selection.bHasUpdateBaseTiles &&
                !selection.bHasMG2Jobs &&
                !selection.bHasGeoTIFFJobs &&
                selection.eiMSOutputFormat == MultiStateENUM.MST_SAME)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Needs a selected job with non-GeoTIFF output, an encode operation other than metadata,
        /// despeckle, update base tile or optimize, and previewer content at level 0, which is 1:1.
        /// For example, at level -1 this returns false and UpdatePreviewControls unchecks the box.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        private bool EnableEncodePreview()
        {
            EncodeSettings job = jobs.GetSelectedJob();
            if (job == null)
                return false;

            if (job.getOutputFormat() == TelveLix.EncodeProps.OutputFormatENUM.OutputFormat_GeoTIFF)
                return false;

            TelveLix.EncodeProps.EncodeOperationENUM eiOperation = job.getEncodeOp();
            if (eiOperation == TelveLix.EncodeProps.EncodeOperationENUM.METADATA ||
                eiOperation == TelveLix.EncodeProps.EncodeOperationENUM.DESPECKLE ||
                eiOperation == TelveLix.EncodeProps.EncodeOperationENUM.Encode_UpdateBaseTile ||
                eiOperation == TelveLix.EncodeProps.EncodeOperationENUM.OPTIMIZE)
            {
                return false;
            }

            if (m_pPreviewer.HasContent() && m_pPreviewer.GetCurNLev() == 0)
                return true;

            return false;
        }

        /// <summary>
        /// Always true, so UpdatePreviewControls always shows the checkbox.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        private bool ShowEncodePreview()
        {
            return true;
        }

        /// <summary>
        /// Writes the output file name and dirties the project only when the name was edited.
        /// </summary>
        private void SaveOutputFileName()
        {
            if (m_bOutputFileDirty)
            {
                SaveTextToCurrentSelection();
                SetDirty(true);
            }
        }

        /// <summary>
        /// Writes the output file name held in currentSettings to the selected jobs.
        /// </summary>
        private void SaveTextToCurrentSelection()
        {
            // Marks the output file name as changed before currentSettings is written to the
            // selected jobs.
            currentSelection.bOutputFileDirty = true;
            jobs.SaveCurrentSettingsToSelection(ref currentSettings, ref currentSelection);
            m_bOutputFileDirty = false;
        }

        /// <summary>
        /// Linear search by Tag that stops at the first match. Items without a Tag convert to 0
        /// (Convert.ToInt32 of null), so a separator counts as tag 0; an id with no match leaves
        /// the toolbar unchanged.
        /// </summary>
        private void EnableToolbarButton(int iButton, [MarshalAs(UnmanagedType.U1)] bool bEnable)
        {
            int iCount = Toolbar.Items.Count;

            for (int i = 0; i < iCount; i++)
            {
                ToolStripItem item = Toolbar.Items[i];
                if (item != null && Convert.ToInt32(item.Tag) == iButton)
                {
                    item.Enabled = bEnable;
                    return;
                }
            }
        }

        /// <summary>
        /// Returns false when no item has a matching Tag.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        private bool GetToolbarButtonEnabled(int iButton)
        {
            int iCount = Toolbar.Items.Count;

            for (int i = 0; i < iCount; i++)
            {
                ToolStripItem item = Toolbar.Items[i];
                if (item != null && Convert.ToInt32(item.Tag) == iButton)
                    return item.Enabled;
            }

            return false;
        }

        /// <summary>
        /// Encode selected jobs or all jobs in a background thread.
        /// </summary>
        /// <param name="bEncodeAll">True = all, False = selected.</param>
        private void EncodeInBackground([MarshalAs(UnmanagedType.U1)] bool bEncodeAll)
        {
            const bool TRUE = true;

            List<IGxEncodeSettings> encodeJobs;
            EncodeSettings job = null;
            EncodeSettingsNode node;
            string stError = null;

            // Get jobs to queue
            if (bEncodeAll == TRUE)
                encodeJobs = jobs.GetAllJobs();
            else
                encodeJobs = jobs.GetSelectedJobs();

            // Each check can stop the whole batch, so either every job is queued or none is. The
            // empty-list test comes after the checks, which receive the same list.
            if (encodeJobs != null)
            {
                // Set up favorable runtime environment for encoding, return
                // false if an essential requirement failed...
                if (!EncodePreProcess(encodeJobs))
                    return;

                // If a NITF encode job has a single segment only and the segment length >= 1 GB,
                // automatically encode to OutputFormat_NITFJP2 (NITF C8) and show a friendly warning.
                if (!Globals.CheckNITFSegmentSize(encodeJobs))
                    return;

                // If an MG2 encode job has raster output size in a single overview level
                // that exceeds the maximum MG2 output size, cancel encode and display
                // error message.
                if (!Globals.CheckMG2OutputSize(encodeJobs))
                    return;

                if (!Globals.CheckExpressServerCredentials(encodeJobs))
                    return;

                if (!Globals.CheckPublishingRules(encodeJobs))
                    return;

                // If output file has alpha band, notify user that the only preview
                // mode support is full image view mode.
                if (!Globals.CheckAlphaBandOutput(encodeJobs))
                    return;

                if (!Globals.CheckForAvailableUnits(encodeJobs, jobs, mainViewModel.DataCartridge))
                    return;

                // Ensure there are jobs to encode
                if (encodeJobs.Count == 0)
                    return;

                // push jobs to thread
                mainViewModel.SelectedTab = m_mainPanel.JobProgressTab;

                // Each job gets an ID and the global properties, and then its tree node, not the
                // settings object, is added to the queue. Setting SelectedTab just before this
                // goes through the PropertyChanged hook from Form1_Load and hides the floating
                // windows.
                foreach (var iJob in encodeJobs)
                {
                    job = (EncodeSettings)iJob;

                    job.AssignJobID();

                    // CopyGlobalProps must receive an empty string, not null.
                    stError = "";    // Important - pass as empty, not null.
                    Globals.CopyGlobalProps(ref job, ref stError);

                    node = GxJobTreeView.GetNode(job);

                    Globals.JOBQUEUE.AddEncodeJob(node);
                }
            }
        }

        /// <summary>
        /// The temp folder is validated only when one is set. Each job is written into the XML
        /// project before encoding, and the first failure stops the batch. A null list returns
        /// false.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        private bool EncodePreProcess(List<IGxEncodeSettings> encodeJobs)
        {
            EncodeSettings job = null;

            if (Globals.PREFS.IsTempDirSet())
            {
                // ensure the temp directory exists

                if (!Globals.PREFS.IsTempDirValid())
                {
                    string errMsg = string.Format(
                        Strings.GetString("INVALID_TEMP_DIR"),
                        Globals.PREFS.stTempDir);

                    MessageBox.Show(this, errMsg, Strings.GetString("MSGBOX_TITLE"),
                            MessageBoxButtons.OK, MessageBoxIcon.Hand);

                    return false;
                }
            }

            if (encodeJobs == null)
                return false;

            foreach (var iJob in encodeJobs)
            {
                job = (EncodeSettings)iJob;

                if (job != null)
                {
                    // Repaints before each job so the window stays drawn during the write.
                    this.Refresh();
                    if (!JobListWrapper.AddToXMLProject(ref job, true))
                        return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Used after every project switch: the previewer is cleaned up and the preview controls
        /// disabled, then the toolbar is repainted.
        /// </summary>
        private void ResetPreviewer()
        {
            CleanUpPreviewer(true);
            DisablePreviewControls();

            SparkleToolbar.Refresh();
            m_pPreviewer.onPanMsg();
        }

        /// <summary>
        /// Accepts null, which DisablePreviewControls passes to clear the dialog; the dialog is
        /// also told whether the encode preview is active.
        /// </summary>
        private void ResetBandSelector(EncodeSettings props)
        {
            if (m_bandSelectorDlg != null)
            {
                m_bandSelectorDlg.SetControls(props, IsEncodePreviewActive());
            }
        }

        /// <summary>
        /// The band selector's apply callback. It acts only with one selected job, previewer
        /// content, the raster preview tab showing and the dialog open. It edits the preview or the
        /// source display properties according to the encode preview, sets the matching dirty flags
        /// plus the color space flag, writes the settings to the selected jobs, and applies the
        /// band map to the viewer.
        /// </summary>
        private void ApplyDisplayProps()
        {
            DisplayProps props;

            if (currentSelection.iSelectedJobs == 1 && m_pPreviewer.HasContent() == true &&
                mainViewModel.SelectedTab == m_mainPanel.RasterPreviewTab &&
                m_bandSelectorDlg != null)
            {
                if (IsEncodePreviewActive() == true)
                {
                    props = currentSettings.GetPreviewDisplayProps();
                }
                else
                {
                    props = currentSettings.GetSourceDisplayProps();
                }

                m_bandSelectorDlg.UpdateDisplayProps(currentSettings, props);
                // The dirty flags select what SaveCurrentSettingsToSelection writes: color space
                // always, plus either the preview or the source display properties.
                currentSelection.bPreviewColorSpaceDirty = true;

                if (IsEncodePreviewActive() == true)
                {
                    currentSelection.bPreviewDisplayPropsDirty = true;
                }
                else
                {
                    currentSelection.bSourceDisplayPropsDirty = true;
                }

                jobs.SaveCurrentSettingsToSelection(ref currentSettings, ref currentSelection);

                using (new KeplerWaitCursor())
                {
                    SetStatusMessage(Strings.GetString("SB_COLOR_TRANSFORM"));
                    SetPreviewDisplayBandMap(props, true);
                    ClearStatusMessage();
                }
            }
        }

        /// <summary>
        /// The window is created lazily at the main panel host's top-right corner, converted to
        /// screen coordinates. The selected job's settings are loaded only when it is created;
        /// later calls show the existing window with its current state.
        /// </summary>
        private void ShowBandSelector([MarshalAs(UnmanagedType.U1)] bool bShow)
        {
            if (bShow)
            {
                if (m_bandSelectorDlg != null)
                {
                    m_bandSelectorDlg.Show();
                }
                else
                {
                    m_bandSelectorDlg = new BandSelectorDlg(m_bandSelectorClosedHandler, m_deactivateHandler, m_applyDisplayPropsHandler);
                    System.Drawing.Point loc = new System.Drawing.Point(MainPanelElementHost.Right - m_bandSelectorDlg.Width, MainPanelElementHost.Top);
                    Point l = this.PointToScreen(loc);
                    m_bandSelectorDlg.Location = l;
                    m_bandSelectorDlg.Show();

                    EncodeSettings props = jobs.GetSelectedJob();
                    if (props != null)
                    {
                        ResetBandSelector(props);
                    }
                }
            }
            else
            {
                if (m_bandSelectorDlg != null)
                {
                    m_bandSelectorDlg.Hide();
                }
            }
        }

        /// <summary>
        /// Reacts only to a different object, compared by reference. It unchecks the encode preview
        /// under the guard and marks both previews stale; passing the current settings again does
        /// nothing.
        /// </summary>
        private void SetCurrentPreviewSettings(EncodeSettings settings)
        {
            if (pCurrentPreview != settings)
            {
                bool bIgnoreEntry = bIgnoreHandlers;
                bIgnoreHandlers = true;
                ChkEncodePreview.CheckState = CheckState.Unchecked;
                bIgnoreHandlers = bIgnoreEntry;
                pCurrentPreview = settings;
                SetPreviewStateDirty(true, true);
            }
        }

        /// <summary>
        /// Dropping the reference makes the next ShowBandSelector(true) build a new window.
        /// Unchecking the toolbar button keeps ShowFloatingWindows from showing it again.
        /// </summary>
        private void BandSelectorClosed()
        {
            if (m_bandSelectorDlg != null)
            {
                m_bandSelectorDlg = null;
            }

            SparkleBandSelectorButton.Checked = false;
        }

        /// <summary>
        /// True only when the checkbox is enabled and in the Checked state; an indeterminate box
        /// does not count.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        private bool IsEncodePreviewActive()
        {
            // A preview image is being displayed.
            int bTemp;
            if (ChkEncodePreview.Enabled == true &&
                ChkEncodePreview.CheckState == CheckState.Checked)
            {
                bTemp = 1;
            }
            else
            {
                bTemp = 0;
            }
            return ((byte)bTemp != 0);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        private bool IsEncodePreview()
        {
            // For sure, a preview image is being displayed, and an encode preview
            // is on.
            if (ChkEncodePreview.Enabled == true &&
                ChkEncodePreview.Checked == true)
                return true;

            return false;
        }

        /// <summary>
        /// Gives keyboard focus to newFocus and then back to oldFocus, so that
        /// controls which show context only while focused are refreshed.
        /// </summary>
        private void ForceFocusChange(Control newFocus, Control oldFocus)
        {
            // Nothing happens when either control is null, for example when no control has focus
            // and ActiveControl is null.
            if (newFocus != null && oldFocus != null)
            {
                newFocus.Focus();
                oldFocus.Focus();
            }
        }

        /// <summary>
        /// When unlicensed, this disables the whole File, Jobs and Tools menus, the job, advanced,
        /// mosaic and NITF option items, the toolbar and the job tree. Help and the other Options
        /// items, including Licensing, are not touched here, so a license can still be entered.
        /// </summary>
        private void EnableForLicensing()
        {
            //
            // Disable UI that should not be enabled unless we have a license
            // of some kind.
            //
            bool bLicensed = SecurityCheck.IsLicensed();
            FileMenu.Enabled = bLicensed;
            ProjectMenu.Enabled = bLicensed;
            MenuJobOptions.Enabled = bLicensed;
            MenuAdvancedOptions.Enabled = bLicensed;
            MenuTileOptions.Enabled = bLicensed;
            MenuNITFSegments.Enabled = bLicensed;
            ToolsMenu.Enabled = bLicensed;
            Toolbar.Enabled = bLicensed;
            GxJobTreeView.IsEnabled = bLicensed;
            SetWindowTitle();
        }
        #endregion    // Utility Methods

        /// <summary>
        /// DisposeResources runs only for disposing true. The finally block makes base.Dispose run
        /// even when releasing the resources throws.
        /// </summary>
        [HandleProcessCorruptedStateExceptions()]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            try
            {
                if (disposing)
                    DisposeResources();
            }
            finally
            {
                base.Dispose(disposing);
            }
        }
    }
}
