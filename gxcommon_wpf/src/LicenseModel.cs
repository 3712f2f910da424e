/*
 * A WPF view model for a licensing dialog that loads the current license, serial number, locking
 * code and cartridge state in its constructor and then re-validates user edits. WPF calls the
 * IDataErrorInfo indexer for each bound property, and that indexer does more than report errors:
 * it sets description texts and validity flags, may clear LicenseCode, and installs and queries
 * cartridges. Setting SerialNumber runs a chain of setters: it sets SNFeature, which sets
 * SerialNumberProd, clears LicenseCode and asks the view to re-validate CartridgeServer. Each
 * public property raises PropertyChanged through Notify, so the bound view refreshes whenever the
 * model changes itself.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using GeoEngineCLR;
using Kepler;

namespace gxcommon_wpf
{
  /// <summary>
  /// View model state lives only in the private backing fields below; the indexer reads them and
  /// writes several of them back while it validates.
  /// </summary>
  public class LicenseModel : INotifyPropertyChanged, IDataErrorInfo
  {
    #region IDataErrorInfo Members

    /// <summary>
    /// Always empty, so only per-property messages from the indexer ever reach the view; there is
    /// no object-level error.
    /// </summary>
    public string Error
    {
      get { return string.Empty;  }
    }

    /// <summary>
    /// Returns null when the named property is valid, or a message otherwise. Because the branches
    /// also set descriptions and flags, install cartridges and run network queries, each call by
    /// the binding engine can change the model.
    /// </summary>
    public string this[string columnName]
    {
      get
      {
        string err = null;

        // This branch only turns into a message the SNValid result that the SerialNumber setter
        // already stored; the Warning state is not reported here, and its text comes from the
        // setter.
        if (columnName == "SerialNumber")
        {
          if (SNValid == SNValidation.Error)
          {
            // A 29-character serial that starts with "201" and has "950" at positions 5 to 7 gets
            // the version-specific message; every other invalid serial gets the generic one. The
            // chained assignment sends the same text to both the return value and SNDescription.
            if (SerialNumber.StartsWith("201")  &&
                SerialNumber.Length == 29      &&
                SerialNumber.Substring(5).StartsWith("950"))
            {
              err = SNDescription = "Serial number is not valid for this version. Please enter a GeoExpress 10 serial number.";
            }
            else
            {
              err = SNDescription = "The serial number is not valid.";
            }
          }
        }
        else if (columnName == "LicenseServer" &&
                 !string.IsNullOrEmpty(LicenseServer))
        {
          if (!SecurityCheck.IsValidServerName(LicenseServer))
          {
            err = "Not a valid server name.";
          }
        }
        else if (columnName == "LicenseCode")
        {
          // Clearing LicenseCode raises PropertyChanged again; on that second pass the code is
          // empty, so nothing more is cleared.
          if (SNFeature == "mrsidtrial")
          {
            // Trial feature has same codeFeatureString as Unlimited,
            // must avoid below.
            if (!string.IsNullOrEmpty(LicenseCode))
            {
              LicenseCode = string.Empty;
            }

            if (WasTrialExpired())
            {
              err = "Trial license has expired.";
            }
          }
          else if (!string.IsNullOrEmpty(LicenseCode))
          {
            // Get the "codeFeature" from license string for comparison to
            // product feature in serial number.
            string codeFeatureString = string.Empty;

            // On success this fills _licCodeFeature and codeFeatureString. The check that follows
            // compares product names from FeatureToProduct, not raw feature strings, so any two
            // features that map to the same edition pass to the locking-code check.
            if (StaticMethods.decodeLicenseString(LicenseCode, out _licCodeFeature, out codeFeatureString))
            {
              string sLicCodeProduct = FeatureToProduct(_licCodeFeature);
              string sSNProduct = FeatureToProduct(SNFeature);

              if (sLicCodeProduct != sSNProduct)
              {
                err = string.Format("License Code is for {0}, but Serial Number is for {1}.",
                                    sLicCodeProduct, sSNProduct);
              }
              else
              {
                // When the code matches but IsLicenseInfoUpdated is false, neither the description
                // nor the error changes.
                bool isLicenseMatch = StaticMethods.LocalLicenseCheck(LicenseCode, SNFeature, codeFeatureString);

                if (isLicenseMatch && IsLicenseInfoUpdated)
                {
                  LicenseDescription = string.Format("License Code is valid for {0}",
                                                     sLicCodeProduct);
                }
                else if (!isLicenseMatch)
                {
                  err = "License Code is for the correct product but " +
                        "does not match the locking code of this computer.";
                }
              }
            }
            else
            {
              err = "License Code is not valid.";
            }
          }

          // Runs for every LicenseCode check, including the trial branch and an empty code; with
          // no error, an empty code counts as a valid new license.
          IsNewLicenseValid = string.IsNullOrEmpty(err);

          if (!string.IsNullOrEmpty(err))
          {
            LicenseDescription = err;
          }
        }
        else if (columnName == "Cartridge" &&
                 !string.IsNullOrEmpty(Cartridge))
        {
          string errString = string.Empty;

          // First add what came in.
          if (Kepler.DataCartridge.InstallLocalDataCartridge(Cartridge, ref errString) != StatusENUM.GX_OK)
          {
            CartridgeDescription = "Failed to add cartridge.";
            err = errString;
          }
          // Then query
          else if (UpdateDataCartridgeDescription(UsageMeterENUM.local, ref errString) !=
                      StatusENUM.GX_OK)
          {
            err = errString;
          }
          else
          {
            // Hide errs from completely successful status query.
            CartridgeDescription = "Successfully added cartridge";
          }

          // Written last, so it overrides the CartridgeValid value that
          // UpdateDataCartridgeDescription set during the query.
          CartridgeValid = string.IsNullOrEmpty(err);
        }
        else if (columnName == "CartridgeServer" &&
                 SerialNumberProd == SerialNumberProduct.Standard)
        {
          string errString = string.Empty;

          if (!string.IsNullOrEmpty(CartridgeServer))
          {
            if (UpdateDataCartridgeDescription(UsageMeterENUM.network, ref errString) !=
                StatusENUM.GX_OK)
            {
              err = errString;
            }
          }
          else
          {
            // CartridgeServer was just reset to empty; fall back to the local cartridge.
            UpdateDataCartridgeDescription(UsageMeterENUM.local, ref errString);
          }
        }

        return err;
      }
    }

    #endregion // IDataErrorInfo Members

    #region ctor
    /// <summary>
    /// Order matters. The preferences are read before any other SecurityCheck getter.
    /// IsTerminalServices is set before SerialNumber so the setter's Remote Desktop check sees it.
    /// LicenseCode is loaded after SerialNumber because the SNFeature setter triggered by
    /// SerialNumber clears LicenseCode.
    /// </summary>
    public LicenseModel()
    {
      SecurityCheck.getSecurityCheck().readRainbowPreferences();

      // This call does initializations of other bits used below, 'lockingcode', 'terminalservices', etc.
      LockingCode = SecurityCheck.GetLockingCode();

      IsTerminalServices = System.Windows.Forms.SystemInformation.TerminalServerSession;

      // This setter also copies the value into IsNewLicenseValid, so the new license starts out as
      // valid as the running one.
      IsRunningLicenseValid = SecurityCheck.IsLicensed();

      InitialLicensingDescription = SecurityCheck.getSecurityCheck().getLicenseDescription();

      LicenseServer = SecurityCheck.getSecurityCheck().getPreferredServer();

      SerialNumber = SecurityCheck.getSecurityCheck().getSerialNumber();

      Errors = SecurityCheck.getSecurityCheck().getRainbowErrors();

      CartridgeID = DataCartridge.GetSystemID();
      IsUnlimitedLicense = SecurityCheck.IsUnlimited();

      // Only a description starting with "Local" preloads the stored local license string;
      // otherwise LicenseCode keeps whatever the SerialNumber cascade left, which is an empty
      // string when a feature was set.
      if (InitialLicensingDescription.StartsWith("Local"))
      {
        // Initializes with one of three cases for the duration of
        // the session, as the user might toggle between, eg, invalid
        // local and network licenses.
        LicenseCode = SecurityCheck.getSecurityCheck().getLocalLicenseString();
      }

      // When the running license is invalid, LicenseDescription stays unset until validation or
      // IsLicenseInfoUpdated writes it.
      if (IsRunningLicenseValid)
      {
        LicenseDescription = InitialLicensingDescription;
      }
    }
    #endregion // ctor

    #region Public methods

    /// <summary>
    /// Has a routed-event handler signature so a button can call it directly. It puts SerialNumber,
    /// LockingCode and CartridgeID into the query string as they are and opens the address with the
    /// shell's default handler.
    /// </summary>
    public void RequestLicense(object sender, RoutedEventArgs e)
    {
      string webPage = @"https://www.activation-portal.example/support/product-activation/?" +
        string.Format("serial={0}&lockcode={1}&ecmid={2}&telvelix_product=GeoExpress&activate_request=License",
                      SerialNumber, LockingCode, CartridgeID);

      System.Diagnostics.Process.Start(webPage);
    }

    /// <summary>
    /// Nothing in this class calls this method. A network lookup is tried only when the local ECM
    /// query fails or reports zero or fewer bytes remaining.
    /// </summary>
    public void CheckPopulateECMServer()
    {
      // If Standard license serial number, but no ECM server listed, but Dlm or
      // floating server name is present, check for local or network ecm and if present,
      // write our cartridge server edit box with that network server name.
      if (SerialNumberProd == SerialNumberProduct.Standard &&
          string.IsNullOrEmpty(CartridgeServer) &&
          !string.IsNullOrEmpty(LicenseServer))
      {
        long bytesRemaining = 0, totalBytes = 0;
        string errString = string.Empty;

        if (DataCartridge.QueryLocalECM(ref bytesRemaining, ref totalBytes, ref errString) !=
            StatusENUM.GX_OK ||
            bytesRemaining <= 0)
        {
          // On success, CartridgeServer is filled with the license server name; on failure it
          // stays empty.
          if (DataCartridge.QueryNetworkECM(LicenseServer, ref bytesRemaining, ref totalBytes, ref errString) ==
              StatusENUM.GX_OK)
          {
            CartridgeServer = LicenseServer; // Auto fill for convenience.
          }
        }
      }
    }

    /// <summary>
    /// Returns false when Errors is null or empty; otherwise it stops at the first matching code.
    /// </summary>
    private bool WasTrialExpired()
    {
      bool isExpired = false;

      if (Errors != null)
      {
        foreach (RainbowError rErr in Errors)
        {
          // "TRIAL_COMM_EXPIRED"
          if (rErr.Code == "37")
          {
            isExpired = true;
            break;
          }
        }
      }

      return isExpired;
    }

    /// <summary>
    /// Any meter value other than local takes the network branch against CartridgeServer. Both
    /// branches set CartridgeDescription and CartridgeValid, and DataCartridge fills errString on
    /// failure. For example, 1234567 bytes remaining shows as "1,234,567 KB on local cartridge
    /// remaining" in an en-US culture.
    /// </summary>
    public StatusENUM UpdateDataCartridgeDescription(UsageMeterENUM usageMeter, ref string errString)
    {
      StatusENUM status = StatusENUM.GX_OK;
      long bytesRemaining = 0, totalBytes = 0;

      if (usageMeter == UsageMeterENUM.local)
      {
        if (DataCartridge.QueryLocalECM(ref bytesRemaining, ref totalBytes, ref errString) != StatusENUM.GX_OK)
        {
          status = StatusENUM.GX_ERROR;
          CartridgeDescription = "Failed to query local cartridge.";
        }
        else
        {
          CartridgeDescription = string.Format("{0:N0} KB on local cartridge remaining", bytesRemaining);
        }
      }
      else if (DataCartridge.QueryNetworkECM(CartridgeServer, ref bytesRemaining, ref totalBytes, ref errString) !=
               StatusENUM.GX_OK)
      {
        status = StatusENUM.GX_ERROR;
        CartridgeDescription = string.Format("Error connecting to ECM server '{0}'.", CartridgeServer);
      }
      else
      {
        CartridgeDescription = string.Format("{0:N0} KB network cartridge remaining", bytesRemaining);
      }

      CartridgeValid = status == StatusENUM.GX_OK;

      return status;
    }

    /// <summary>
    /// Split() with no arguments splits on whitespace, so only the first token is tested. "unlim"
    /// is tested before "work", so a token containing both maps to Unlimited. An empty string
    /// yields the unrecognized text.
    /// </summary>
    private string FeatureToProduct(string listoflicensefeatures)
    {
      string product;
      string feature = listoflicensefeatures.Split()[0];    // First word only.

      if (feature.Contains("unlim"))
      {
        product = "GeoExpress Unlimited Edition";
      }
      else if (feature.Contains("work"))
      {
        product = "GeoExpress Standard Edition";
      }
      else if (feature == "mrsidtrial")
      {
        product = "GeoExpress Trial Edition";
      }
      else
      {
        product = "Unrecognized serial number.";
      }

      return product;
    }
    #endregion // Public methods

    #region PropertyChanged Control
    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// CallerMemberName supplies the calling property's name; pass a name explicitly to notify a
    /// different property, as the SNFeature setter does for CartridgeServer.
    /// </summary>
    private void Notify([CallerMemberName] string propertyName = null)
    {
      if (PropertyChanged != null)
      {
        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
      }
    }
    #endregion // PropertyChanged

    #region Properties
    /// <summary>
    /// Holds the feature decoded from the last license code; the indexer overwrites it on every
    /// non-trial LicenseCode check.
    /// </summary>
    private string _licCodeFeature;  // Gen in decodeLicenseString, for comparison to serial prod.

    /// <summary>
    /// A plain field with no change notification; it must be set before SerialNumber is assigned
    /// for the terminal-session check to apply.
    /// </summary>
    public bool IsTerminalServices;


    private string _snDescription;
    public string SNDescription
    {
      get
      {
        return _snDescription;
      }

      set
      {
        _snDescription = value;
        Notify();
      }
    }

    public enum SNValidation
    {
      Valid,
      Error,
      Warning
    }

    private SNValidation    _snValid;
    public SNValidation SNValid
    {
      get
      {
        return _snValid;
      }

      set
      {
        _snValid = value;
        Notify();
      }
    }

    // Valid License Code entered; License must now be (re)validated,
    // and Cartridge Ok button enabled. Also, a 'valid' 'info/error'
    // message needs to be supplied.
    private bool _isLicenseInfoUpdated;
    public bool IsLicenseInfoUpdated
    {
      get
      {
        return _isLicenseInfoUpdated;
      }

      set
      {
        _isLicenseInfoUpdated = value;
        Notify();

        // Clear the 'Enter License' message so 'Datacart' message can be seen.
        if (value)
        {
          LicenseDescription = string.Empty;
        }
      }
    }

    // Property() Wrapper around SerialNumber.
    private string _serialNumber;
    /// <summary>
    /// The value is trimmed, and an unchanged value is ignored. Otherwise the version check returns
    /// a pass flag and a message whose first word becomes SNFeature, and that assignment may clear
    /// LicenseCode.
    /// </summary>
    public string SerialNumber
    {
      get
      {
        return _serialNumber;
      }
      set
      {
        value = value.Trim();
        if (_serialNumber != value)
        {
          _serialNumber = value;

          string msg = "";
          bool b = StaticMethods.SerialNumberVersionCheck(SerialNumber, out msg);
          SNFeature = msg.Split(' ')[0];         // First word only.

          if (b)
          {
            // IsLocalSerial treats an empty serial as local, so in a terminal session a blank
            // serial gets this Warning rather than the trial-mode message.
            if (IsTerminalServices && IsLocalSerial(SerialNumber))
            {
              SNValid = SNValidation.Warning;
              SNDescription = "Error: A floating license is required on Remote Desktop";
            }
            else
            {
              SNValid = SNValidation.Valid;

              if (string.IsNullOrEmpty(SerialNumber))
              {
                SNDescription = "Serial number is blank. GeoExpress will run in Trial mode.";
              }
              else
              {
                SNDescription = "Valid serial number for " + FeatureToProduct(SNFeature);
              }
            }
          }
          else
          {
            SNValid = SNValidation.Error;
          }

          // Last, after 'Error' disables "ok".
          Notify();
        }
      }
    }

    private string _licenseServer;
    public string LicenseServer
    {
      get
      {
        return _licenseServer;
      }

      set
      {
        _licenseServer = value;
        Notify();
      }
    }

    private string _lockingCode;
    public string LockingCode
    {
      get
      {
        return _lockingCode;
      }
      set
      {
        _lockingCode = value;
        Notify();
      }
    }

    private string _licenseCode;
    public string LicenseCode
    {
      get
      {
        return _licenseCode;
      }
      set
      {
        _licenseCode = value;
        Notify();
      }
    }

    private string _rainbowVersion;
    public string RainbowVersion
    {
      get
      {
        return _rainbowVersion;
      }
      set
      {
        _rainbowVersion = value;
        Notify();
      }
    }

    public enum SerialNumberProduct
    {
      Trial,
      Standard,
      Unlimited
    }

    /// <summary>
    /// The default value of the enum is its first member, Trial.
    /// </summary>
    private SerialNumberProduct    _serialNumberProduct = new SerialNumberProduct();
    public SerialNumberProduct SerialNumberProd
    {
      get
      {
        return _serialNumberProduct;
      }
      set
      {
        _serialNumberProduct = value;
        Notify();
      }
    }

    // Rainbow's sn2Features().
    private string _rainbowFeature;
    /// <summary>
    /// Only a changed value has any effect. The suffix decides the product, for example
    /// "mrsidtrial" ends with "trial" and gives Trial; a value with none of the three suffixes
    /// leaves SerialNumberProd as it was.
    /// </summary>
    public string SNFeature
    {
      get
      {
        return _rainbowFeature;
      }
      set
      {
        if (_rainbowFeature != value)
        {
          _rainbowFeature = value;
          Notify();

          // Sets this value internally, not for display.
          if (value.EndsWith("trial"))
          {
            SerialNumberProd = SerialNumberProduct.Trial;
          }
          else if (value.EndsWith("work"))
          {
            SerialNumberProd = SerialNumberProduct.Standard;
          }
          else if (value.EndsWith("unlim"))
          {
            SerialNumberProd = SerialNumberProduct.Unlimited;
          }

          // A change to serial number changes features used.
          LicenseCode = "";

          // Makes the binding engine query the indexer for CartridgeServer again, because that
          // check depends on SerialNumberProd, which may have just changed.
          Notify("CartridgeServer");
        }
      }
    }

    private string _initialLicensingDescription;
    public string InitialLicensingDescription
    {
      get
      {
        return _initialLicensingDescription;
      }
      set
      {
        _initialLicensingDescription = value;
        Notify();
      }
    }

    private string _licenseDescription;
    public string LicenseDescription
    {
      get
      {
        return _licenseDescription;
      }
      set
      {
        _licenseDescription = value;
        Notify();
      }
    }

    // The validity of the license actually being used (as
    // opposed to a new license that may be considered for validity).
    private bool _isRunningLicenseValid;
    public bool IsRunningLicenseValid
    {
      get
      {
        return _isRunningLicenseValid;
      }
      set
      {
        _isRunningLicenseValid = value;
        Notify();

        // Starting valid; changing triggers must now begin.
        IsNewLicenseValid = value;
      }
    }

    // When this is valid, the new license may be, but need not be, applied;
    // (to start with at least) i.e., user may choose to keep existing license
    // through this validating ritual, or may cancel (before removing datacart
    // from the system), and the original should still be valid.
    private bool _isNewLicenseValid;
    /// <summary>
    /// Set by the constructor through IsRunningLicenseValid and then by every LicenseCode
    /// validation.
    /// </summary>
    public bool IsNewLicenseValid
    {
      get
      {
        return _isNewLicenseValid;
      }
      set
      {
        _isNewLicenseValid = value;
        Notify();
      }
    }

    private string _cartridgeID;
    public string CartridgeID
    {
      get
      {
        return _cartridgeID;
      }
      set
      {
        _cartridgeID = value;
        Notify();
      }
    }

    private string _cartridge;
    public string Cartridge
    {
      get
      {
        return _cartridge;
      }
      set
      {
        _cartridge = value;
        Notify();
      }
    }

    private string _cartridgeServer;
    public string CartridgeServer
    {
      get
      {
        return _cartridgeServer;
      }
      set
      {
        _cartridgeServer = value;
        Notify();
      }
    }

    private bool _isUnlimitedLicense;
    public bool IsUnlimitedLicense
    {
      get
      {
        return _isUnlimitedLicense;
      }

      set
      {
        _isUnlimitedLicense = value;
        Notify();
      }
    }

    // Separate from generalized models and controls, this is the individual
    // binding to the enable/disable control for the datacart-add 'ok' button.
    private bool _cartridgeValid;
    /// <summary>
    /// Written both by UpdateDataCartridgeDescription and by the Cartridge branch of the indexer;
    /// the last writer wins.
    /// </summary>
    public bool CartridgeValid
    {
      get
      {
        return _cartridgeValid;
      }

      set
      {
        _cartridgeValid = value;
        Notify();
      }
    }

    private string _cartridgeDescription;
    public string CartridgeDescription
    {
      get
      {
        return _cartridgeDescription;
      }
      set
      {
        _cartridgeDescription = value;
        Notify();
      }
    }

    private string _cartridgeLog;
    public string CartridgeLog
    {
      get
      {
        return _cartridgeLog;
      }
      set
      {
        _cartridgeLog = value;
        Notify();
      }
    }


    private string _errorString;
    public string ErrorString
    {
      get
      {
        return _errorString;
      }
      set
      {
        _errorString = value;
        Notify();
      }
    }

    public UserPreferences Preferences  { get; set; }
    #endregion // Properties

    #region Errors Property, Wrapper for _Errors
    private System.Collections.ObjectModel.ObservableCollection<Kepler.RainbowError>    _errors;
    /// <summary>
    /// The setter joins each error's ToString output with no separator and shows "No licensing
    /// errors." when the result is empty, so an empty collection gives that text.
    /// </summary>
    public System.Collections.ObjectModel.ObservableCollection<Kepler.RainbowError> Errors
    {
      get
      {
        return _errors;
      }
      set
      {
        _errors = value;
        Notify();

        string tempErr = string.Empty;

        foreach (RainbowError err in _errors)
        {
          tempErr += err.ToString();
        }

        if (string.IsNullOrEmpty(tempErr))
        {
          tempErr = "No licensing errors.";
        }

        ErrorString = tempErr;
      }
    }
    #endregion // Errors Property, Wrapper for _Errors

    #region Static methods
    /// <summary>
    /// Null or empty counts as local. Otherwise the trimmed, lowercased serial is local if it is
    /// shorter than 29 characters or its fourth character is not "f"; a 29-character serial with
    /// "F" at index 3 therefore returns false.
    /// </summary>
    public static bool IsLocalSerial(string serial)
    {
      if (string.IsNullOrEmpty(serial))
      {
        // Empty is not "network".
        return true;
      }
      else
      {
        serial = serial.Trim().ToLower();
        return serial.Length < 29 || serial.Substring(3, 1) != "f";
      }
    }
    #endregion // Static methods
  }
}
