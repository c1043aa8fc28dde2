/*
 * Checks, when a solution opens, whether its project configuration, its device configuration file
 * and the license files found beside it agree, and repairs what it can. CompatibilityCheckOpening
 * drives the flow. It resets state, reads the device type from the project configuration, locates
 * and loads or creates the device configuration, and loads the licenses. It then lets
 * DeviceLicenseValidator record problems as flags in the shared Reason field. Each recorded flag
 * triggers a repair step, such as rewriting the device name, writing a default device config,
 * copying licenses from the device description directory or asking the user to pick one of several
 * licenses. Compatibility is then validated again so IsCompatible and LicenseCompatibilityMessage
 * describe the final state, which CompatibilityCheckOpended reports.
 */
namespace EASY.UI.PreCompatibilityCheck.Compatibility
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.IO;
	using System.Linq;
  using SybeRen.PlugInManager.Shared;
  using System.Collections.ObjectModel;
  using EASY.UI.PreCompatibilityCheck.Licensing;
  using EASY.UI.PreCompatibilityCheck.Configuration;
  using EASY.UI.PreCompatibilityCheck.ViewModels;
  using EASY.UI.PreCompatibilityCheck.Validation;
  using GarbeMex;
	using MelveLor.PDB;
	using MelveLor;
	using MelveLor.Development.Services;
	using EASY.UI.PreCompatibilityCheck.ProjectConfiguration;
  using IDE.Extensibility;
  using Enumerations;
  using EASY.UI.WpfTools.Services;
  using System.Windows;
  using ProjectTypes = MelveLor.ProjectTypes;


  /// <summary>
  /// ViewModel for the RaldeRen Extension that handles license and device configuration validation
  /// </summary>
  public class CompatibilityCheckViewModel
	{
    #region Fields and Properties

    /// <summary>
    /// Flag set of problems found during a check. It is cleared at the start of
    /// CompatibilityCheckOpening, extended by the load methods and by the validator (passed by
    /// ref), and read flag by flag to choose repair steps.
    /// </summary>
    public Reason Reason;

    /// <summary>
    /// License file name chosen by the user
    /// </summary>
    public static string SelectionOption = string.Empty;

    /// <summary>
    /// Directory containing license and configuration files
    /// </summary>
    public string LicenseDirectory { get; set; }

    /// <summary>
    /// Path to the device configuration file
    /// </summary>
    public string DeviceConfigPath { get; private set; } = ".Device.config";

    /// <summary>
    /// Device configuration loaded from the device config file
    /// </summary>
    public DeviceConfigModel DeviceConfig { get; set; }

    /// <summary>
    /// Path to the project configuration file
    /// </summary>
    public string ProjectConfigurationPath { get; private set; } = ".Project.Configuration.xml";

    /// <summary>
    /// Type of the device in the project configuration
    /// </summary>
    public string ProjectConfigurationTypeOfDevice { get; private set; }

    /// <summary>
    /// Project configuration object
    /// </summary>
    public ProjectConfigurationModel ProjectConfiguration { get; set; }

    /// <summary>
    /// Device description directories
    /// </summary>
    public string DeviceDescriptionDirectory { get; private set; } = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)
        + "\\Lanrovel\\EASYUIDesigner\\DeviceDescription";

    /// <summary>
    /// License manager for handling multiple license operations
    /// </summary>
    private readonly LicenseManager licenseManager;

    /// <summary>
    /// Currently selected license
    /// </summary>
    public LicenseModel License => licenseManager.SelectedLicense?.License;

    /// <summary>
    /// List of available licenses
    /// </summary>
    public ObservableCollection<LicenseInfo> AvailableLicenses { get; } =  [] ;

    /// <summary>
    /// Indicates license compatibility with device configuration
    /// </summary>
    public bool IsCompatible { get; private set; }

    /// <summary>
    /// Message indicating license compatibility status
    /// </summary>
    public string LicenseCompatibilityMessage { get; private set; } = string.Empty;

    /// <summary>
    /// Message service for user interactions
    /// </summary>
    private MessageService messageService;

    #endregion

    /// <summary>
    /// Initializes a new instance of CompatibilityCheckViewModel
    /// </summary>
    /// <param name="licenseDirectory">Directory containing license files (optional)</param>
    public CompatibilityCheckViewModel(string licenseDirectory = null)
    {
      // A null argument falls back to the application base directory. CompatibilityCheckOpening
      // later replaces this with the folder of the device config file.
      LicenseDirectory = licenseDirectory ?? AppDomain.CurrentDomain.BaseDirectory;
      // The manager owns the loaded licenses and the current selection. License, AvailableLicenses
      // and every SelectLicense overload go through it.
      licenseManager = new LicenseManager(LicenseDirectory);

      // Used only for the license choice dialogs shown when several license files are found.
      messageService = new MessageService();
    }

    /// <summary>
    /// Updates the device configuration with new data
    /// </summary>
    /// <param name="deviceConfig">Device configuration to update</param>
    private bool UpdateDeviceConfiguration(DeviceConfigModel deviceConfig)
    {
      // Any failure while parsing or writing is swallowed and reported only as false. Callers in
      // this class ignore the result, so a failed write leaves the in-memory DeviceConfig changed
      // but the file untouched.
      try
      {
        var deviceConfigParser = new DeviceConfigParser();
        // Platform type, vendor and start URL are overwritten with fixed values on every update.
        // Whatever the loaded file held for them is replaced, while the device name set by the
        // caller is kept.
        deviceConfig.Device.Platform.Type = "Controller (linux)";
        deviceConfig.Device.Vendor = "Lanrovel SE";
        // The start URL keeps its %TargetDeviceAddress% and %ProjectName% tokens literally;
        // nothing in this class substitutes them.
        deviceConfig.Device.StartURL = "http://%TargetDeviceAddress%:80/easyui/%ProjectName%";

        // Writes to DeviceConfigPath, so CompatibilityCheckOpening must have resolved that path
        // first; otherwise the relative default name is used.
        deviceConfigParser.WriteConfig(deviceConfig, DeviceConfigPath);
        return true;
      }
      catch
      {
        return false;
      }
    }

    /// <summary>
    /// Creating default device configuration
    /// </summary>
    private bool CreateDeviceConfiguration(string typeOfDevice)
    {
      // On failure DeviceConfig may already hold the new default while the file was not written,
      // because the default is assigned before WriteConfig runs.
      try
      {
        var deviceConfigParser = new DeviceConfigParser();
        // The previous DeviceConfig is discarded, so any name or field set on it before this call
        // is lost unless the default carries it.
        DeviceConfig = DeviceConfigExtensions.CreateDefaultConfig(typeOfDevice);
        deviceConfigParser.WriteConfig(DeviceConfig, DeviceConfigPath);
        
        return true;
      }
      catch (Exception exErr)
      {
        return false;
      }
    }

    /// <summary>
    /// Loads the device configuration file
    /// </summary>
    private bool LoadDeviceConfiguration(string deviceType)
    {
      // Used when the project configuration supplies a device type. A missing file is created from
      // that type, an existing file is read, flagged, validated and then renamed to the project's
      // type.
      try
      {
        var deviceConfigParser = new DeviceConfigParser();

        // Only an existing file is read; the else branch creates a new one instead of flagging
        // NoDeviceConfig.
        if (File.Exists(DeviceConfigPath))
        {
          DeviceConfig = deviceConfigParser.ReadConfig(DeviceConfigPath);

          if (DeviceConfig != null)
          {
            
            // The match is case-sensitive, so "custom" in lower case does not set the flag here,
            // unlike the later check in CompatibilityCheckOpening.
            if (DeviceConfig.Device?.Name?.Contains("Custom") == true)
            {
              Reason = Reason.AddReason(Reason.CustomDeviceNameInConfig);
            }
          }


          // An invalid config returns false before the project type is applied, so the file is
          // left unchanged and the validation text only goes to the console.
          if (DeviceConfig != null && !DeviceConfig.IsDeviceConfigValid(out string validationError))
          {
            Console.WriteLine($"Configuration Error: Invalid device configuration: {validationError}");
            return false;
          }
          // When the project configuration named a device type, it wins over the name in the file.
          // UpdateDeviceConfiguration then rewrites the file with that name plus the fixed
          // platform, vendor and URL values.
          if(!string.IsNullOrEmpty(ProjectConfigurationTypeOfDevice))
          {
            DeviceConfig.Device.Name = ProjectConfigurationTypeOfDevice;
            UpdateDeviceConfiguration(DeviceConfig);
          }
        }
        else
        {
          // The result of creating the default config becomes the result of the load.
          return CreateDeviceConfiguration(deviceType);
        }
      }
      catch (Exception ex)
      {
        // Any exception, including one from reading, validating or writing, is logged to the
        // console and reported as false; Reason is not changed here.
        Console.WriteLine($"Configuration Error: Error loading device configuration: {ex.Message}");
        return false;
      }
      // Reached when an existing file was read and passed validation.
      return true;
    }

    /// <summary>
    /// Loads the device configuration file
    /// </summary>
    private bool LoadDeviceConfiguration()
    {
      // Used when no device type is known from the project configuration. Unlike the overload with
      // a type, a missing file is only flagged, never created, leaving the repair to the
      // NoDeviceConfig case in CompatibilityCheckOpening.
      try
      {
        var deviceConfigParser = new DeviceConfigParser();

        if (File.Exists(DeviceConfigPath))
        {
          DeviceConfig = deviceConfigParser.ReadConfig(DeviceConfigPath);

          if (DeviceConfig != null)
          {
            // Same case-sensitive "Custom" test as the other overload; the flag later makes the
            // name be replaced by the project's device type if one is known.
            if (DeviceConfig.Device?.Name?.Contains("Custom") == true)
            {
              Reason = Reason.AddReason(Reason.CustomDeviceNameInConfig);
            }
          }

          if (DeviceConfig != null && !DeviceConfig.IsDeviceConfigValid(out string validationError))
          {
            Console.WriteLine($"Configuration Error: Invalid device configuration: {validationError}");
            return false;
          }
        }
        else
        {
          // NoDeviceConfig is what later makes CompatibilityCheckOpening create a device config
          // from the project type or from the selected license.
          Reason = Reason.AddReason(Reason.NoDeviceConfig);
          return false;
        }
      }
      catch (Exception ex)
      {
        Console.WriteLine($"Configuration Error: Error loading device configuration: {ex.Message}");
        return false;
      }
      // True means an existing file was read and either passed validation or came back null.
      return true;
    }

    /// <summary>
    /// Gets information about the device configuration
    /// </summary>
    private string GetDeviceConfigInfoString()
    {
      // Every nested member (Device, Platform, Display, Restrictions, Communication) is
      // dereferenced without checks, so a loaded config must have all of them set.
      if (DeviceConfig == null)
        return "No device configuration loaded.";

      return $"Device Name: {DeviceConfig.Device.Name}\n" +
             $"Vendor: {DeviceConfig.Device.Vendor}\n" +
             $"Deployment Directory: {DeviceConfig.Device.DeploymentDirectory}\n" +
             $"Start URL: {DeviceConfig.Device.StartURL}\n\n" +
             $"Platform: {DeviceConfig.Device.Platform.Type}\n" +
             $"Display: {DeviceConfig.Device.Display.Width}x{DeviceConfig.Device.Display.Height} {DeviceConfig.Device.Display.Type}\n" +
             $"Restrictions Enabled: {DeviceConfig.Device.Restrictions.Enabled}\n" +
             $"Communication: {DeviceConfig.Device.Communication.SelectedDeviceCommunicator}";
    }

    /// <summary>
    /// Loads the project configuration file
    /// </summary>
    private bool LoadProjectConfiguration(string projectConfigurationPath, string projectConfigurationName)
    {
      // Builds the project configuration path from folder and name. It stores the path and the
      // quick device type for later steps, then loads the full configuration.
      var deviceConfigParser = new DeviceConfigParser();
      var projectConfigurationViewModel = new ProjectConfigurationViewModel();

      Console.WriteLine("Quick TypeOfDevice check:");
      string typeOfDevice = "";
      // Example: folder "C:\Sln" and name "Plant" give "C:\Sln\Plant.Project.Configuration.xml".
      var projectConfigurationPathName = projectConfigurationPath + "\\" + projectConfigurationName + ".Project.Configuration.xml";
      // Stored before the existence check, so CreateProjectConfiguration writes to this path even
      // when the file was missing.
      ProjectConfigurationPath = projectConfigurationPathName;

      if (File.Exists(projectConfigurationPathName))
      {
        // The device type is read by a quick pass before the full load. It is the value that
        // LoadDeviceConfiguration, GetCompatibleLicenses and the repair cases compare against.
        ProjectConfigurationTypeOfDevice = projectConfigurationViewModel.GetTypeOfDeviceQuickly(projectConfigurationPathName);
        Console.WriteLine($"TypeOfDevice (quick): {typeOfDevice}");
        Console.WriteLine();

        Console.WriteLine("Loading full configuration...");
        // A failed full load does not change the return value; ProjectConfiguration simply stays
        // as it was (null after CompatibilityCheckOpening resets it).
        projectConfigurationViewModel.LoadConfiguration(projectConfigurationPathName);

        if (projectConfigurationViewModel.IsConfigurationLoaded)
        {
          ProjectConfiguration = projectConfigurationViewModel.ProjectConfiguration;
        }
        // True only says the file exists, not that it parsed.
        return true;
      }
      else
      {
        // A missing file records NoProjectConfig, and ProjectConfigurationTypeOfDevice stays null,
        // which steers later steps toward license-based device types.
        Reason = Reason.AddReason(Reason.NoProjectConfig);
        return false;
      }
    }


    /// <summary>
    /// Creating default project configuration
    /// </summary>
    private bool CreateProjectConfiguration(string typeOfDevice, string projectConfigurationName, string projectConfigurationPath)
    {
      // Any failure is reported only as false.
      try
      {
        var projectConfigurationParser = new ProjectConfigurationParser();

        // The default configuration takes its device type from the
        // ProjectConfigurationTypeOfDevice property, not from the typeOfDevice parameter, and uses
        // the given name for both name arguments.
        this.ProjectConfiguration = ProjectConfigurationExtensions.CreateDefaultProjectConfiguration(ProjectConfigurationTypeOfDevice, projectConfigurationPath, projectConfigurationPath, "7.3", "en-US", "English (United States)", projectConfigurationName, projectConfigurationName);

        // Writes to the ProjectConfigurationPath set by LoadProjectConfiguration, so that method
        // must have run first.
        projectConfigurationParser.WriteConfig(ProjectConfiguration, ProjectConfigurationPath);
        

        return true;
      }
      catch (Exception exErr)
      {
        return false;
      }
    }

    /// <summary>
    /// Loads all license files from the specified directory
    /// </summary>
    /// <param name="licensePath">Directory path containing license files</param>
    private bool LoadLicenses(string licensePath)
    {
      // Exceptions after the clear are logged and still return true, so true does not guarantee
      // that any license was added.
      try
      {
        // Cleared first so a reload after copying new license files does not list the old entries
        // twice.
        AvailableLicenses.Clear();

        // A manager failure is the only path that returns false. It also ORs NoLicense into
        // Reason, which later triggers the copy from the device description directory.
        if (!licenseManager.LoadLicenses(licensePath))
        {
          Console.WriteLine($"License Missing: No license files found in directory: {licensePath}\\{LicenseDirectory}");

          Reason |= Reason.NoLicense;
          return false;
        }

        // Add all licenses from the manager to our collection
        foreach (var licenseInfo in licenseManager.AvailableLicenses)
        {
          // The public collection mirrors the manager's list in the same order.
          AvailableLicenses.Add(licenseInfo);
        }

        // Show info about selected license
        if (licenseManager.SelectedLicense != null)
        {
          // License is the manager's selection, so this summary describes whichever license the
          // manager selected while loading.
          var licenseInfoString = $"{AvailableLicenses.Count} license(s) loaded successfully!\n\n" +
                 $"Selected License: {licenseManager.SelectedLicense.FileName}\n" +
                 $"Licensee: {License?.GetLicenseeInfo()}\n" +
                 $"Product: {License?.GetProductDescription()}\n" +
                 $"Device Type: {License?.Oem.DeviceType}\n";
          Console.WriteLine($"License Information: {licenseInfoString}");
        }
      }
      catch (Exception ex)
      {
        Console.WriteLine($"License Error: Error loading licenses: {ex.Message}");
      }
      // Reached after success or after a logged exception.
      return true;
    }


    /// <summary>
    /// Selects a license by index
    /// </summary>
    /// <param name="index">Index of the license to select</param>
    private void SelectLicense(int index)
    {
      // Compatibility is recomputed only when the manager accepted the index; otherwise the
      // previous selection and IsCompatible stay in place.
      if (licenseManager.SelectLicenseByIndex(index))
      {
        ValidateCompatibility();
      }
    }

    /// <summary>
    /// Selects a license by file name
    /// </summary>
    /// <param name="fileName">File name of the license to select</param>
    private void SelectLicense(string fileName)
    {
      // The name is passed straight to the manager. CompatibilityCheckOpening calls this with the
      // option chosen in the dialog and with trimmed copied file names, and an unmatched name
      // leaves the selection unchanged.
      if (licenseManager.SelectLicenseByFileName(fileName))
      {
        ValidateCompatibility();
      }
    }

    /// <summary>
    /// Selects a license by LicenseInfo
    /// </summary>
    /// <param name="licenseInfo">LicenseInfo to select</param>
    private void SelectLicense(LicenseInfo licenseInfo)
    {
      // Selection is by full path, so two files with the same name in different folders stay
      // distinct; a null argument does nothing.
      if (licenseInfo != null && licenseManager.SelectLicenseByFilePath(licenseInfo.FilePath))
      {
        ValidateCompatibility();
      }
    }

    /// <summary>
    /// Validates compatibility between license and device configuration
    /// </summary>
    private void ValidateCompatibility()
    {
      // The validator compares device name, license device type and project device type, and can
      // add flags to Reason through the ref parameter. Both DeviceConfig and License may be null
      // at this point.
      IsCompatible = DeviceLicenseValidator.IsDeviceNameMatchingLicenseTypeMatchingTypeOfDevice(DeviceConfig,
                         License, ProjectConfigurationTypeOfDevice, out string details, ref Reason);
      // On success the message is fixed text; otherwise it is the validator's explanation.
      LicenseCompatibilityMessage = IsCompatible ?
          "License is compatible with device configuration and the project configuration." :
          details;
      Reason |= Reason;
    }

    /// <summary>
    /// Finds compatible license in the directory and copies it
    /// </summary>
    private bool TryFindAndCopyCompatibleLicense(string licensePath)
    {
      // Both a loaded device config and a selected license are needed, since the validator matches
      // one against the other.
      if (DeviceConfig == null || License == null)
      {
        return false;
      }

      try
      {
        Console.WriteLine("License Incompatibility Detected: The current license is not compatible with the device configuration.\r\n Would you like to search for and copy a compatible license from the EASY UI Designer DeviceDescription directory?");

        

        // Copies into LicenseDirectory, which may differ from the licensePath used for the reload
        // below.
        var copiedFiles = DeviceLicenseValidator.FindAndCopyCompatibleLicenseIfNeeded(
                DeviceConfig, License, LicenseDirectory);

        if (copiedFiles.Count > 0)
        {
          // Reload licenses to include newly copied ones
          LoadLicenses(licensePath);

          // Try to select the most compatible license
          var compatibleLicenses = GetCompatibleLicenses();
          if (compatibleLicenses.Count > 0)
          {
            // The first license returned for the project device type is taken; selecting it also
            // revalidates compatibility.
            SelectLicense(compatibleLicenses[0]);
            return true;
          }
        }

        // Files were copied but none matched the project device type, so true still reports that
        // the copy took place.
        return copiedFiles.Count > 0;
      }
      catch (Exception ex)
      {
        Console.WriteLine($"License Error: Error finding compatible license: {ex.Message}");
        return false;
      }
    }

    /// <summary>
    /// Gets detailed information about the currently selected license
    /// </summary>
    private string GetLicenseInfoString()
    {
      if (License == null)
        return "No license selected.";

      var selected = licenseManager.SelectedLicense;
      return $"File: {selected?.FileName}\n" +
             $"Path: {selected?.FilePath}\n\n" +
             $"Vendor: {License.Vendor.Name}\n" +
             $"Address: {License.Vendor.Address1}, {License.Vendor.Address2}\n" +
             $"Contact: {License.Vendor.Phone}, {License.Vendor.Mail}\n\n" +
             $"Licensee: {License.GetLicenseeInfo()}\n" +
             $"Product: {License.GetProductDescription()}\n\n" +
             $"RaldeRen Web Clients: {License.RaldeRen.WebClients}\n" +
             $"RaldeRen Power Tags: {License.RaldeRen.Powertags}\n\n" +
             $"Device Type: {License.Oem.DeviceType}\n\n" +
             $"License Compatibility: {(IsCompatible ? "Compatible" : "Not Compatible")}\n" +
             LicenseCompatibilityMessage;
    }

    /// <summary>
    /// Gets all compatible licenses
    /// </summary>
    private List<LicenseInfo> GetCompatibleLicenses()
    {
      // Both a device config and a project device type are required; without either the list is
      // empty, and CompatibilityCheckOpening then selects nothing automatically.
      if (DeviceConfig == null)
        return [];

      if (string.IsNullOrEmpty(ProjectConfigurationTypeOfDevice))
      {
        return [];
      }

      // Filtering is by the project configuration's device type only, not by the device config's
      // name.
      return licenseManager.GetLicensesForProjectConfiguration(ProjectConfigurationTypeOfDevice);
    }

    /// <summary>
    /// Finds compatible licenses in the DeviceDescription directory
    /// </summary>
    /// <returns>List of compatible license file paths</returns>
    private List<string> FindCompatibleLicensesInDeviceDescription()
    {
      // Searches by the device config's name, so a missing or wrong name yields no match.
      if (DeviceConfig == null)
        return [];

      return DeviceLicenseValidator.FindCompatibleLicensesInDeviceDescription(DeviceConfig.Device.Name, DeviceDescriptionDirectory);
    }

    /// <summary>
    /// Copies compatible licenses from DeviceDescription to application license directory
    /// </summary>
    /// <returns>List of copied file names</returns>
    private List<string> CopyCompatibleLicensesToApplicationDirectory(string licensePath)
    {
      if (DeviceConfig == null)
        return [];

      // Copies into LicenseDirectory, which CompatibilityCheckOpening sets to the folder of the
      // device config file before any repair runs.
      var copiedFiles = DeviceLicenseValidator.CopyCompatibleLicensesToDirectory(DeviceConfig.Device.Name, LicenseDirectory, DeviceDescriptionDirectory);

      if (copiedFiles.Count > 0)
      {
        // Reload licenses to include newly copied ones
        LoadLicenses(licensePath);
      }

      return copiedFiles;
    }

    /// <summary>
    /// Returns the folder of the first file with the extension found anywhere under folderPath, or
    /// an empty string when there is none or access fails.
    /// </summary>
    private string CheckLicPathExists(string folderPath, string extension)
    {
      string licFolderPath = string.Empty;
      try
      {
        DirectoryInfo di = new DirectoryInfo(folderPath);
        // A search of all subdirectories can throw UnauthorizedAccessException on a protected
        // folder, which ends the whole search rather than skipping that folder.
        FileInfo[] allFiles = di.GetFiles($"*{extension}", SearchOption.AllDirectories);
        foreach (FileInfo foundFile in allFiles)
        {
          // Counts how many of the two names "libs" and ".vwdesigner" occur as subfolders next to
          // the file.
          var ignorePath = foundFile.Directory.GetDirectories().Where(x => x.Name == "libs" | x.Name == ".vwdesigner").ToList();
          // A folder is skipped only when both subfolders are present, which is Count == 2. A
          // folder with just one of them is still accepted.
          if (ignorePath.Count != 2) // ignore libs and .vwdesigner since this is for RaldeRen behavior and not designeruser project
          {
            return foundFile.DirectoryName;
          }
        }
      }
      catch (UnauthorizedAccessException uaEx)
      {
        Console.WriteLine("Access denied to some folders: " + uaEx.Message);
      }
      return licFolderPath;
    }


    /// <summary>
    /// Finds the device config of the project under folderPath. It prefers a file named after its
    /// own folder and otherwise falls back to a path built from the last folder seen, or from
    /// folderPath itself.
    /// </summary>
    private string CheckFileExtensionExists(string folderPath, string extension)
    {
      // Fallback when nothing is found. For example, "C:\Sln\Plant" with ".Device.config" gives
      // "C:\Sln\Plant\Plant.Device.config", a path that need not exist.
      string licFolderPath = folderPath + "\\" + Path.GetFileName(folderPath) + extension;
      try
      {
        DirectoryInfo di = new DirectoryInfo(folderPath);
        FileInfo[] allFiles = di.GetFiles($"*{extension}", SearchOption.AllDirectories);
        foreach (FileInfo foundFile in allFiles)
        {
          var ignorePath = foundFile.Directory.GetDirectories().Where(x => x.Name == "libs" | x.Name == ".vwdesigner").ToList();
          if (ignorePath.Count != 2) // ignore libs and .vwdesigner since this is for RaldeRen behavior and not designeruser project
          {
            // Each accepted file moves the fallback to its own folder. If no file matches by name,
            // the fallback ends up pointing into the last accepted folder.
            licFolderPath = foundFile.DirectoryName + "\\" + foundFile.Directory.Name + ".Device.config";
            // The extension is stripped twice to remove both parts of ".Device.config". For
            // example, "Panel.Device.config" becomes "Panel.Device" and then "Panel", which
            // matches when its folder is named "Panel".
            if (foundFile.Directory.Name == Path.GetFileNameWithoutExtension(Path.GetFileNameWithoutExtension(foundFile.Name)))
            {
              return foundFile.FullName;
            }
          }
        }
      }
      catch (UnauthorizedAccessException uaEx)
      {
        Console.WriteLine("Access denied to some folders: " + uaEx.Message);
      }
      // The result is either a found file or the fallback path, never empty, so callers always get
      // a path for DeviceConfigPath.
      return licFolderPath;
    }

    /// <summary>
    /// Runs the whole check for a solution file. Steps depend on state set by earlier ones: the
    /// project device type chooses how the device config is loaded, the device config path sets the
    /// license folder, and the flags gathered in Reason decide the repairs.
    /// </summary>
    public void CompatibilityCheckOpening(string solutionPath,string solutionName)
    {
      // State from a previous check is cleared so flags and configs of another solution cannot
      // leak in. SelectionOption is static and therefore shared by all instances.
      Reason = Reason.None;
      SelectionOption = string.Empty;
      ProjectConfigurationTypeOfDevice = null;
      ProjectConfiguration = null;
      DeviceConfig = null;
      // solutionPath is expected to be a file, such as the solution file; its folder and
      // solutionName without extension name the project configuration.
      if (File.Exists(solutionPath))
      {
        LoadProjectConfiguration(Path.GetDirectoryName(solutionPath), Path.GetFileNameWithoutExtension(solutionName));
      }

      var folderpath = Path.GetDirectoryName(solutionPath);
      // The device config path is resolved before loading, because both load overloads and every
      // later write use DeviceConfigPath.
      DeviceConfigPath = CheckFileExtensionExists(Path.GetDirectoryName(solutionPath), ".Device.config");

      // With a known device type a missing device config is created at once. Without one it is
      // only flagged NoDeviceConfig for the repair loop.
      if (!string.IsNullOrEmpty(this.ProjectConfigurationTypeOfDevice))
      {
        LoadDeviceConfiguration(this.ProjectConfigurationTypeOfDevice);
      }
      else
        LoadDeviceConfiguration();
      // Licenses are loaded from the first folder under the solution that holds a .lic file. When
      // none is found the path is empty and the manager decides the outcome.
      LoadLicenses(CheckLicPathExists(Path.GetDirectoryName(solutionPath), ".lic"));
      List<string> selectionOptions = new List<string>();
      // Empty unless both a device config and a project device type are present.
      var compatibleLicenses = GetCompatibleLicenses();
      foreach (var item in compatibleLicenses)
      {
        selectionOptions.Add(item.DisplayName);
        // Each compatible license is selected in turn and each selection revalidates. With three
        // matches, the third stays selected.
        SelectLicense(item);
      }
      // The option list puts compatible licenses first, then every other loaded license, each
      // display name once.
      foreach (var item in AvailableLicenses)
      {
        if (!selectionOptions.Contains(item.DisplayName))
        {
          selectionOptions.Add(item.DisplayName);
        }
      }
      // From here on, licenses are copied into the folder of the device config file, since
      // CopyCompatibleLicensesToApplicationDirectory writes into LicenseDirectory.
      var searchingFilepath = Path.GetDirectoryName(DeviceConfigPath);
      licenseManager.LicenseDirectory = searchingFilepath;
      LicenseDirectory = licenseManager.LicenseDirectory;

      // More than one loaded license sets MultipleLicFiles, which later allows the user to be
      // asked which license to use.
      if (AvailableLicenses.Count > 1)
      {
        Reason = Reason.AddReason(Reason.MultipleLicFiles);
      }

      // This first validation adds mismatch flags to Reason, so the repair loop below sees them.
      ValidateCompatibility();

            // The equality test holds only when MultipleLicFiles is the sole flag; any mix that
            // includes it enters through !IsCompatible instead.
            if (!IsCompatible || Reason == Reason.MultipleLicFiles)
            {
                // Every enum member is tested against the flag set, in the enum's numeric order,
                // so earlier repairs such as creating a device config can change the state seen by
                // later cases in the same pass.
                foreach (Reason reason in Enum.GetValues(typeof(Reason)))
                {
                    if (reason != Reason.NotSet && (Reason.HasFlag(reason)))
                    {
                        var licensePathStringList = FindCompatibleLicensesInDeviceDescription();
            Console.WriteLine($"User has {reason} permission.");
            // Any member without a case here reaches default and throws
            // ArgumentOutOfRangeException, so a new Reason member needs a case.
            switch (reason)
                        {
                            case Reason.None:
                                break;
                            case Reason.NotSet:
                                break;
                            case Reason.NoProjectConfig:
                                if (Debugger.IsAttached)
                                {
                                    OutputLoggerService.Instance.LogEntryToOutput(Reason.NoProjectConfig.ToFriendlyString());
                                }
                                break;
                            case Reason.NoDeviceConfig:
                                if (Debugger.IsAttached)
                                {
                                    OutputLoggerService.Instance.LogEntryToOutput(Reason.NoDeviceConfig.ToFriendlyString());
                                }
                                // A known project device type is used to write a default device
                                // config named after that type.
                                if (!string.IsNullOrEmpty(this.ProjectConfigurationTypeOfDevice))
                                {
                                    if (DeviceConfig == null)
                                    {
                                        CreateDeviceConfiguration(ProjectConfigurationTypeOfDevice);
                                    }

                                    DeviceConfig.Device.Name = this.ProjectConfigurationTypeOfDevice;

                                    if (Debugger.IsAttached)
                                    {
                                        OutputLoggerService.Instance.LogEntryToOutput(Reason.NoDeviceConfig.ToFriendlyString() + $"Create device configuration based on[{ProjectConfigurationTypeOfDevice}].");
                                    }

                                    CreateDeviceConfiguration(ProjectConfigurationTypeOfDevice);
                                }
                                else if (!Reason.HasFlag(Reason.NoLicense))
                                {
                                    if (DeviceConfig == null)
                                    {
                                        if (Reason.HasFlag(Reason.MultipleLicFiles))
                                        {
                                            // The dialog lists the option names built above, and
                                            // the chosen one is written to the static
                                            // SelectionOption.
                                            messageService.ShowCustomMessageBox(
                                          "Multiple license files were found in the server project.\rTo pass the compatibility check during project deployment, " +
                                          "please select the correct license!",
                                          "Compatibility Check",
                                          "Multiple license files found!",
                                          selectionOptions.ToArray(),
                                          out SelectionOption);
                                            SelectLicense(SelectionOption);
                                            // Relies on a selected license; the selection made by
                                            // the dialog or by the compatible-license loop
                                            // supplies it.
                                            CreateDeviceConfiguration(licenseManager.SelectedLicense.License.Oem.DeviceType);
                                        }                                     
                                        else 
                                            CreateDeviceConfiguration(licenseManager.SelectedLicense.License.Oem.DeviceType);
                                    }
                                    
                                    else if (Reason.HasFlag(Reason.NoDeviceInConfig))
                                    {
                                        // An existing config without a device gets the license's
                                        // device type as its name and is rewritten.
                                        DeviceConfig.Device.Name = licenseManager.SelectedLicense.License.Oem.DeviceType;
                                        UpdateDeviceConfiguration(DeviceConfig);
                                    }

                                    if (Debugger.IsAttached)
                                    {
                                        OutputLoggerService.Instance.LogEntryToOutput(Reason.NoDeviceConfig.ToFriendlyString() + "Update device configuration based on license [" + licenseManager.SelectedLicense.License.Oem.DeviceType + "].");
                                    }
                                }
                                break;
                            case Reason.NoTypeOfDeviceInProjectConfig:
                                if (Debugger.IsAttached)
                                {
                                    OutputLoggerService.Instance.LogEntryToOutput(Reason.NoTypeOfDeviceInProjectConfig.ToFriendlyString());
                                }
                                break;
                            case Reason.NoDeviceInConfig:
                                if (Debugger.IsAttached)
                                {
                                    OutputLoggerService.Instance.LogEntryToOutput(Reason.NoDeviceInConfig.ToFriendlyString());
                                }
                                // Unlike NoDeviceConfig, both branches take the name from the
                                // selected license's device type, even when the project
                                // configuration names a type.
                                if (!string.IsNullOrEmpty(this.ProjectConfigurationTypeOfDevice))
                                {
                                    if (DeviceConfig == null)
                                    {
                                        CreateDeviceConfiguration(licenseManager.SelectedLicense.License.Oem.DeviceType);
                                    }
                                    else if (Reason.HasFlag(Reason.NoDeviceInConfig))
                                    {
                                        DeviceConfig.Device.Name = licenseManager.SelectedLicense.License.Oem.DeviceType;
                                        UpdateDeviceConfiguration(DeviceConfig);
                                    }

                                    if (Debugger.IsAttached)
                                    {
                                        OutputLoggerService.Instance.LogEntryToOutput(Reason.NoDeviceInConfig.ToFriendlyString() + "Update device configuration based on project configuration [" + licenseManager.SelectedLicense.License.Oem.DeviceType + "].");
                                    }
                                }
                                else if (!Reason.HasFlag(Reason.NoLicense))
                                {
                                    if (DeviceConfig == null)
                                    {
                                        // With no project type at this point, the default config
                                        // is created from a null or empty type before the
                                        // license's device type is set as the name.
                                        CreateDeviceConfiguration(ProjectConfigurationTypeOfDevice);
                                    }

                                    DeviceConfig.Device.Name = licenseManager.SelectedLicense.License.Oem.DeviceType;

                                    if (Debugger.IsAttached)
                                    {
                                        OutputLoggerService.Instance.LogEntryToOutput(
                                          Reason.NoDeviceInConfig.ToFriendlyString() +
                                          "Update device configuration based on license [" +
                                          licenseManager.SelectedLicense.License.Oem.DeviceType + "].");
                                    }


                                    UpdateDeviceConfiguration(DeviceConfig);
                                }
                                break;
                            case Reason.NoDeviceNameInConfig:
                                // Only write a new device configuration if a valid device type is present
                                if (!string.IsNullOrEmpty(ProjectConfigurationTypeOfDevice))
                                {
                                    // The project device type replaces a missing name, and the
                                    // file is rewritten with it.
                                    DeviceConfig.Device.Name = ProjectConfigurationTypeOfDevice;

                                    if (Debugger.IsAttached)
                                    {
                                        OutputLoggerService.Instance.LogEntryToOutput(Reason.NoDeviceNameInConfig.ToFriendlyString() + "Update device configuration based on [" + ProjectConfigurationTypeOfDevice + "].");
                                    }
                                    UpdateDeviceConfiguration(DeviceConfig);
                                }
                                break;
                            case Reason.CustomDeviceNameInConfig:
                                // Only write a new device configuration if a valid device type is present
                                if (!string.IsNullOrEmpty(ProjectConfigurationTypeOfDevice))
                                {
                                    // A name containing "Custom" is replaced by the project device
                                    // type when one is known; otherwise it stays for the fallback
                                    // after the loop.
                                    DeviceConfig.Device.Name = ProjectConfigurationTypeOfDevice;

                                    if (Debugger.IsAttached)
                                    {
                                        OutputLoggerService.Instance.LogEntryToOutput(Reason.CustomDeviceNameInConfig.ToFriendlyString() + $" Device Config has been updated.");
                                    }
                                    
                                    UpdateDeviceConfiguration(DeviceConfig);
                                }
                                break;
                            case Reason.NoLicense:
                                // Looks for licenses matching the device name in the device
                                // description directory; the first path is passed to the copy as
                                // the folder to reload from.
                                licensePathStringList = FindCompatibleLicensesInDeviceDescription();
                                if (licensePathStringList.Count > 0)
                                {
                                    // The list now holds the copied file names instead of the
                                    // found paths, and it may be empty if nothing was copied.
                                    licensePathStringList = CopyCompatibleLicensesToApplicationDirectory(licensePathStringList[0]);

                                    if (Debugger.IsAttached)
                                    {
                                        OutputLoggerService.Instance.LogEntryToOutput(Reason.NoLicense.ToFriendlyString() + $" Copying compatible license file [{licensePathStringList[0]}] to project");
                                    }
                                    
                                }
                                else
                                {
                                    if (Debugger.IsAttached)
                                    {
                                        OutputLoggerService.Instance.LogEntryToOutput(Reason.NoLicense.ToFriendlyString(), LoggingSeverity.Warning,true);
                                    }
                                }

                                break;
                            case Reason.NoOemInLicense:
                                if (Debugger.IsAttached)
                                {
                                    OutputLoggerService.Instance.LogEntryToOutput(Reason.NoOemInLicense.ToFriendlyString());
                                }
                                break;
                            case Reason.NoDeviceTypeInLicense:
                                if (Debugger.IsAttached)
                                {
                                    OutputLoggerService.Instance.LogEntryToOutput(Reason.NoDeviceTypeInLicense.ToFriendlyString());
                                }
                                break;
                            case Reason.MultipleLicFiles:
                                if (Debugger.IsAttached)
                                {
                                    OutputLoggerService.Instance.LogEntryToOutput(Reason.MultipleLicFiles.ToFriendlyString());
                                }
                                break;
                            case Reason.NoMatchOfProjectConfigAndLicenseAndConfig:
                            // Both mismatch flags share this repair: copy a matching license,
                            // reload from the solution's .lic folder, select it and clear the
                            // mismatch flag.
                            case Reason.NoMatchOfConfigAndLicense:
                                licensePathStringList = FindCompatibleLicensesInDeviceDescription();
                                if (Debugger.IsAttached)
                                {
                                    OutputLoggerService.Instance.LogEntryToOutput(Reason.NoMatchOfConfigAndLicense.ToFriendlyString() + "Finding compatible license file ...");
                                }
                                if (licensePathStringList.Count > 0)
                                {
                                    licensePathStringList = CopyCompatibleLicensesToApplicationDirectory(licensePathStringList[0]);
                                    var reloadLicenseDone = LoadLicenses(CheckLicPathExists(Path.GetDirectoryName(solutionPath), ".lic"));
                                    if (reloadLicenseDone)
                                    {
                                        if (Debugger.IsAttached)
                                        {
                                            OutputLoggerService.Instance.LogEntryToOutput(Reason.NoMatchOfConfigAndLicense.ToFriendlyString() + $"Copying compatible license file [{licensePathStringList[0]}] to the project ...");
                                        }
                                        // Cuts the copied name after ".lic", matched
                                        // case-insensitively. For example, "Plant.LIC.copy" gives
                                        // index 5 and keeps "Plant.LIC", which is passed to
                                        // SelectLicense as a file name.
                                        var indexOfLic = licensePathStringList[0].ToLower().IndexOf(".lic");
                                        var license = string.Empty;
                                        if (indexOfLic >= 0)
                                        {
                                            license = licensePathStringList?[0].Substring(0, indexOfLic + 4); //Keep lic string 
                                        }

                                        SelectLicense(license);
                                        // Only NoMatchOfConfigAndLicense is removed;
                                        // NoMatchOfProjectConfigAndLicenseAndConfig stays set for
                                        // the revalidation below.
                                        Reason = Reason.RemoveReason(Reason.NoMatchOfConfigAndLicense);
                                    }
                                }
                                break;
                            case Reason.InvalidDeviceConfig:
                                // An invalid config is replaced by a default built for
                                // "CustomDevice", which a later pass can flag as a custom name.
                                CreateDeviceConfiguration("CustomDevice");
                                if (Debugger.IsAttached)
                                {
                                    OutputLoggerService.Instance.LogEntryToOutput(Reason.InvalidDeviceConfig.ToFriendlyString() + "Creating new device configuration");
                                }
                                break;
                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                    }
                }

                // Revalidates after the repairs, so the flags tested below reflect the rewritten
                // device config and any new license selection.
                ValidateCompatibility();
                // Fallback for a project configuration without a device type, where the device
                // name is missing or custom. The license decides the name, as long as a license
                // exists.
                if (Reason.HasFlag(Reason.NoTypeOfDeviceInProjectConfig))
                {
                    if (Reason.HasFlag(Reason.NoDeviceNameInConfig) || Reason.HasFlag(Reason.CustomDeviceNameInConfig))
                    {

                        if (!Reason.HasFlag(Reason.NoLicense))
                        {
                            // Unlike the load methods, this test is case-insensitive, so "custom"
                            // in any case counts.
                            if (string.IsNullOrEmpty(DeviceConfig?.Device?.Name) || DeviceConfig.Device.Name.ToLower().Contains("custom"))
                            {

                                // Several options mean the user must choose; exactly one is taken
                                // without asking; none leaves the current selection.
                                if (selectionOptions.ToArray().Length > 1)
                                {
                                    messageService.ShowCustomMessageBox(
                                    "Multiple license files were found in the server project.\rTo pass the compatibility check during project deployment, " +
                                    "please select the correct license!",
                                    "Compatibility Check",
                                    "Multiple license files found!",
                                    selectionOptions.ToArray(),
                                    out SelectionOption);
                                    SelectLicense(SelectionOption);
                                }
                                else if (selectionOptions.ToArray().Length == 1)
                                {
                                    SelectionOption = selectionOptions[0];
                                    SelectLicense(SelectionOption);
                                }

                                if (DeviceConfig == null || DeviceConfig?.Device == null || string.IsNullOrEmpty(DeviceConfig?.Device?.Name))
                                {
                                    // The device type is lowercased and may be null when no
                                    // license, OEM or type is present; a failed create only skips
                                    // the log entry.
                                    if (CreateDeviceConfiguration(licenseManager.SelectedLicense?.License?.Oem?.DeviceType?.ToLower()))
                                    {
                                        if (Debugger.IsAttached)
                                        {
                                            OutputLoggerService.Instance.LogEntryToOutput(Reason.NoDeviceConfig.ToFriendlyString() + "Device Config [device type = "
                                              + licenseManager.SelectedLicense?.License?.Oem?.DeviceType?.ToLower() + "]"
                                              + "has been created.");
                                        }
                                    }
                                }
                                else
                                {
                                    // An existing device gets the lowercased license device type
                                    // as its name, in memory until the write below.
                                    DeviceConfig.Device.Name = licenseManager.SelectedLicense?.License?.Oem?.DeviceType?.ToLower();
                                }
                            }

                            // Writes only a non-empty name, so an empty license device type does
                            // not overwrite the file.
                            if (!string.IsNullOrEmpty(DeviceConfig.Device.Name))
                            {
                                UpdateDeviceConfiguration(DeviceConfig);
                            }
                        }                     
                    }
                }

            }

        // Final validation, run on every path, so IsCompatible and LicenseCompatibilityMessage
        // describe the state after any repairs.
        ValidateCompatibility();
    }

    /// <summary>
    /// This function (block) is for the extension point earlier to use to avoid further expensive work.
    /// This event occurs when a solution is opening.
    /// </summary>
    public CompatibilityCheckViewModel CompatibilityCheckOpended(Solution Solution)
    {
      // Reads project details for projects of the checked project type and the type of all other
      // projects; none of them changes this instance's state.
      foreach (Project project in Solution.Projects)
      {
        if (project.ProviderProject.ProjectInfo.ProjectType == ProjectTypes.HMIDesignerNode)
        {
          string solutionPath = project.Solution.SolutionDirectory;
          string solutionName = project.Solution.SolutionName;
          string projectPath = project.ProjectDirectory;
          string projectName = project.ProjectName;
          string version = project.ProviderProject.ProjectInfo.DbVersion.ToString();
        }
        else
        {
          var projecttype = project.ProviderProject.ProjectInfo.ProjectType;
        }
      }
      // if not compatible we need to alarm the user or write to log file
      if (!this.IsCompatible)
      {
        Console.WriteLine($"Compatibility Error: {LicenseCompatibilityMessage}");
      }
      else
      {
        // A compatible result replaces the whole flag set with Compatible, dropping any flags left
        // from the check.
        Reason = Reason.Compatible;
      }

      // Returns the same instance, so the caller can read the result properties directly.
      return this;
    }

  }
}
