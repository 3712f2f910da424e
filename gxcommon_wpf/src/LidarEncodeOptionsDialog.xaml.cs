/*
 * Dialog for editing lidar encode options and text import settings across jobs. It binds to itself
 * for progress state, while its two tabs bind to the contexts given to Init. Construct it, call
 * Init, then show it. On OK it validates the text parsing settings. If every job agrees on forcing
 * full initialization, it initializes each text source on a worker task and then closes with a
 * true result. While that runs, IsInitializingTextFiles is true and closing is refused.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GeoEngineCLR;
using Kepler;
using TelveLix.LidarAppSupport;
using TelveLix.LidarSDK;

namespace gxcommon_wpf
{
  /// <summary>
  /// Interaction logic for LidarEncodeOptionsDialog.xaml
  /// </summary>
  public partial class LidarEncodeOptionsDialog : Window, INotifyPropertyChanged
  {
    private bool _isInitializingTextFiles;
    private string _progressText;
    private PointInfo originalPointInfo;

    /// <summary>
    /// Count of validation errors currently reported by bindings. Save can execute only while it is
    /// zero.
    /// </summary>
    private int _errors;

    public event PropertyChangedEventHandler PropertyChanged;

    private void Notify([CallerMemberName]string propertyName = null)
    {
      var handler = PropertyChanged;
      if (handler != null)
      {
        handler(this, new PropertyChangedEventArgs(propertyName));
      }
    }

    public bool IsInitializingTextFiles
    {
      get { return _isInitializingTextFiles; }
      set
      {
        _isInitializingTextFiles = value;
        Notify();
      }
    }

    public string ProgressText
    {
      get { return _progressText; }
      set
      {
        _progressText = value;
        Notify();
      }
    }

    public LidarEncodeOptionsDialog(ShowMessageDelegate showMessage)
    {
      InitializeComponent();
      advancedTextParsing.ShowMessage = showMessage;

      this.DataContext = this;
      // Refuses every close attempt, including Cancel and the title bar, while onOK is
      // initializing text files.
      Closing += (s, e) => { e.Cancel = IsInitializingTextFiles; };
    }

    public void Init(SettingsModel preferencesModel, ILidarEncodeMultiState encodeContext, ILidarTextMultiState txtContext)
    {
      advancedTextParsing.Init(preferencesModel);

      this.tabEncoding.DataContext = encodeContext;
      this.tabTextImport.DataContext = txtContext;
      // Snapshot of the field mapping when the dialog opens. onOK compares against it to decide
      // whether cached properties must be cleared.
      originalPointInfo = new PointInfo();
      if (txtContext != null)
        originalPointInfo.init(txtContext.FieldMapping);
      if (txtContext != null)
      {
        try
        {
          advancedTextParsing.ReloadPreviewFile();
          advancedTextParsing.PopulateListView();
        }
        catch (Exception ex)
        {
          advancedTextParsing.ShowMessage(ex.Message, "Unable to setup column mapping");
        }
      }

      if (txtContext != null)
        tabTextImport.IsSelected = true;
      else
        tabEncoding.IsSelected = true;
    }

    private async void onOK(object sender, RoutedEventArgs e)
    {
      // When the text tab is disabled, validation is skipped. Otherwise a failed update keeps the
      // dialog open and switches to tab index 1.
      if (!this.tabTextImport.IsEnabled || advancedTextParsing.OnOkUpdateTXTProperties())
      {
        ILidarTextMultiState TextParsingOptions = tabTextImport.DataContext as ILidarTextMultiState;
        if (this.tabTextImport.IsEnabled && TextParsingOptions != null && TextParsingOptions.MultiForceFullInitialization == MultiState.Identical && TextParsingOptions.ForceFullInitialization)
        {
          var jobCollection = TextParsingOptions as JobCollection;
          if (jobCollection != null)
          {
            IsInitializingTextFiles = true;
            try
            {
              // The initialization runs on a worker task so the window stays responsive.
              // ProgressText is set from that thread through InitPointSource.
              await Task.Run(() =>
              {
                if (!originalPointInfo.Equals(TextParsingOptions.FieldMapping))
                  TextParsingOptions.ClearCachedProps();
                foreach (MEncodeJob encodeJob in jobCollection)
                {
                  var mosaicSource = encodeJob.DataSource as MMosaicLidarSource;
                  if (mosaicSource != null)
                  {
                    foreach (MLidarSource src in mosaicSource.Sources)
                      InitPointSource(src);
                  }
                  else
                    InitPointSource(encodeJob.DataSource);
                  MLidarSource src1 = encodeJob.DataSource as MLidarSource;
                  // The Z bounds of the initialized point source become the gradient range unless
                  // the job uses a custom range.
                  if (src1.getPointSource() != null && !encodeJob.EncodeSettings.UseCustomGradientRange)
                  {
                    encodeJob.EncodeSettings.CustomGradientMin = (float)src1.getPointSource().getBounds().z.min;
                    encodeJob.EncodeSettings.CustomGradientMax = (float)src1.getPointSource().getBounds().z.max;
                  }
                }
              });
            }
            catch (Exception ex)
            {
              advancedTextParsing.ShowMessage(ex.Message, "Unable to initialize text files");
              // On failure the dialog stays open without a DialogResult, and the finally block
              // still clears the busy flag.
              return;
            }
            finally
            {
              IsInitializingTextFiles = false;
            }
          }
        }
        DialogResult = true;
        Close();
      }
      else
      {
        this.tabControlAdvancedOptions.SelectedIndex = 1;
      }
    }

    private void InitPointSource(MDataSource src)
    {
      var src1 = src as MTXTLidarSource;
      if (src1 != null)
      {
        ProgressText = "Initializing: " + Path.GetFileName(src1.Path);
        src1.ForceFullInit = true;
        // The returned source is discarded; the call is made only so the source gets built with
        // ForceFullInit set.
        src1.getPointSource();
      }
    }

    private void onCancel(object sender, RoutedEventArgs e)
    {
      Close();
    }

    private void Save_Executed(object sender, ExecutedRoutedEventArgs e)
    {
    }

    private void Save_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
      e.CanExecute = _errors == 0;
      e.Handled = true;
    }

    private void Validation_Error(object sender, ValidationErrorEventArgs e)
    {
      // Each Added raises the count and each removal lowers it, so it returns to zero once all
      // reported errors are cleared.
      if (e.Action == ValidationErrorEventAction.Added)
        _errors++;
      else
        _errors--;
    }

    public static bool ShowLidarEncodeOptionsDialog(JobCollection jobCollection, IGxMainForm mainForm)
    {
      // A context is passed as null when the jobs disagree. With a null text context, Init selects
      // the encoding tab instead of text import.
      var isLidarEncode = jobCollection.OutputFormat == OutputFormatENUM.OutputFormat_LAS
        && jobCollection.MultiOutputFormat == MultiState.Identical;
      var textLidarEncode = (jobCollection.MultiLidarText == MultiState.Identical && jobCollection.MultiFieldCount == MultiState.Identical);
      return mainForm.ShowLidarEncodeOptionsDialog(isLidarEncode ? jobCollection : null, textLidarEncode ? jobCollection : null) == StatusENUM.GX_OK;
    }
  }
}
