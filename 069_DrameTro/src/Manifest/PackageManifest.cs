using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Collections.ObjectModel;

namespace DrameTro.Manifest
{
  /// <summary>
  /// Represents the manifest of a package
  /// </summary>
  public class PackageManifest
  {
    #region fields

    private string contentForView;
    /// <summary>
    /// Modules are keyed by name in ordinal sorted order, so Modules always lists them sorted by
    /// name and manifest output does not depend on insertion order.
    /// </summary>
    private readonly SortedDictionary<string, PackageModule> modules = new SortedDictionary<string, PackageModule>();
    private readonly LocalizedText packageName = new LocalizedText();
    private readonly LocalizedText displayNodes = new LocalizedText();
    private readonly LocalizedText contentText = new LocalizedText();
    private readonly PropertyCollection properties = new PropertyCollection();
    
    /// <summary>
    /// Stores information about this package used to show history in the GUI
    /// </summary>
    private PackageHistory packageHistory = new PackageHistory();
    #endregion

    #region ctors

    /// <summary>
    /// Initializes a new instance of the PackageManifest class with new GUID
    /// </summary>
    internal PackageManifest()
    {
      // Each new manifest gets a new id, so two created packages never share one.
      this.Id = Guid.NewGuid();
    }


    /// <summary>
    /// Initializes a new instance of the PackageManifest class as a copy of another package info
    /// </summary>
    /// <param name="original"></param>
    public PackageManifest(PackageManifest original)
    {
      if (original == null)
      {
        throw new ArgumentNullException("original");
      }

      this.Id = original.Id;
      this.Version = original.Version;
      this.packageName = new LocalizedText(original.packageName);
      this.Content = original.Content;
      this.contentText = new LocalizedText(original.contentText);
      this.ContentForView = original.ContentForView;
      this.InstallStrategyName = original.InstallStrategyName;
      this.displayNodes = new LocalizedText(original.displayNodes);
      foreach (string key in original.Properties.Keys)
      {
        this.Properties.Add(key, original.Properties[key]);
      }
      this.ReleaseCode = original.ReleaseCode;
      this.packageHistory.CreatedAt = original.PackageHistory.CreatedAt;
      this.packageHistory.UpdatedAt = original.PackageHistory.UpdatedAt;
      foreach (var item in original.PackageHistory.HistoryItems)
      {
        this.packageHistory.AddHistoryItem(item.DateTime, item.Text);
      }
      foreach (var mod in original.Modules)
      {
        AddModule(new PackageModule(mod.Path, mod.Name, mod.Version));
      }
    }

    #endregion

    #region properties


    /// <summary>
    /// Gets the id of the package.
    /// </summary>
    public Guid Id { get; internal set; }

    /// <summary>
    /// Returns a string representing the id in b notation (with dashes)
    /// </summary>
    public string IdString
    {
      get
      {
        // The "B" format gives braces and dashes, upper-cased, e.g. {0A1B...}.
        return this.Id.ToString("B").ToUpperInvariant();
      }
    }

    /// <summary>
    /// Gets or sets the version of the package.
    /// </summary>
    public Version Version { get; set; }

    /// <summary>
    /// Gets or sets the name of the package.
    /// </summary>
    public LocalizedText PackageName
    {
      get
      {
        return packageName;
      }
    }

    /// <summary>
    /// Gets or sets the content.
    /// </summary>
    public string Content {
      get; set;
    }

    /// <summary>
    /// Gets or sets the content for each localized texts in XML
    /// </summary>
    public string ContentForView {
      get
      {
        // An unset or empty view text falls back to Content.
        if (string.IsNullOrEmpty(this.contentForView))
        {
          return this.Content;
        }
        else
        {
          return this.contentForView;
        }
      }
      set
      {
        this.contentForView = value;
      }
    }

    /// <summary>
    /// Gets or sets the name of the install strategy.
    /// </summary>
    public string InstallStrategyName { get; set;}

    public PropertyCollection Properties {
      get
      {
        return properties;
      }
    }

    /// <summary>
    /// Stores information about this package used to show history in the GUI
    /// </summary>
    public PackageHistory PackageHistory
    {
      get
      {
        return packageHistory;
      }
      internal set
      {
        packageHistory = value;
      }
    }

    /// <summary>
    /// Gets the installation info.
    /// </summary>
    /// <value>
    /// The installation info.
    /// </value>
    public PackageInstallationInfo InstallationInfo { get; internal set;}

    /// <summary>
    /// Sets the installation info.
    /// </summary>
    /// <param name="time">The installation time.</param>
    /// <param name="source">The installation source.</param>
    /// <param name="sizeOfModules">The size of installed files.</param>
    public void SetInstallationInfo(DateTime time, string source, long sizeOfModules)
    {
      InstallationInfo = new PackageInstallationInfo(time, source, sizeOfModules);
    }

    /// <summary>
    /// Gets or sets a release code.
    /// </summary>
    public int ReleaseCode { get; set; }
    
    /// <summary>
    /// Gets the property value for the specified property. Returns null if not found.
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    [Obsolete("Use the property collection.")]
    public string GetPropertyValue(string name)
    {
      if (this.Properties.Contains(name))
      {
        return this.Properties[name];
      }
      else
      {
        return null;
      }
    }

    /// <summary>
    /// Sets a package propertyt value
    /// </summary>
    /// <param name="name"></param>
    /// <param name="value"></param>
    [Obsolete("Use the property collection.")]
    public void SetProperty(string name, string value)
    {
      this.Properties[name] = value;
    }

    public LocalizedText DisplayNodesText
    {
      get
      {
        return displayNodes;
      }
    }

    public static ReadOnlyCollection<string> SplitDisplayNodes(string displayNodesText)
    {
      if (string.IsNullOrEmpty(displayNodesText))
      {
        return new ReadOnlyCollection<string>(new string[0]);
      }
      else
      {
        // Nodes are separated by '@', so a node containing '@' is split in two; "a@b" gives two
        // nodes.
        return new ReadOnlyCollection<string>(displayNodesText.Split(new char[] { '@' }));
      }
    }

    public static  string JoinDisplayNodes(string[] displayNodes)
    {
      return string.Join("@", displayNodes);
    }

    public void SetDisplayNodes(string[] values, CultureInfo culture)
    {
      // A null or invariant culture sets the neutral text; other cultures set a localized text.
      if (culture == null || culture.Equals(CultureInfo.InvariantCulture))
      {
        this.displayNodes.Text = string.Join("@", values);
      }
      else
      {
        this.displayNodes.SetLocalizedText(culture, string.Join("@", values));
      }
    }

    public LocalizedText ContentText
    {
      get
      {
        return this.contentText;
      }
    }


    /// <summary>
    /// Gets the modules included in the package.
    /// </summary>
    internal ReadOnlyCollection<PackageModule> Modules
    {
      get
      {
        return new ReadOnlyCollection<PackageModule>(this.modules.Values.ToList());
      }
    }

    /// <summary>
    /// Adds a package module.
    /// </summary>
    /// <param name="module">The module.</param>
    internal void AddModule(PackageModule module)
    {
      // A module with the same name replaces the earlier one.
      this.modules[module.Name] = module;
    }

    /// <summary>
    /// Removes a package module specified by its name.
    /// </summary>
    /// <param name="packageModule"></param>
    internal void RemoveModule(PackageModule packageModule)
    {
      if (this.modules.ContainsKey(packageModule.Name))
      {
        this.modules.Remove(packageModule.Name);
      }
    }

    public IEnumerable<CultureInfo> Cultures
    {
      get
      {
        var result = new List<CultureInfo>();
        // Lists each non-invariant culture once, first those of the name, then those only in the
        // display nodes.
        foreach (CultureInfo culture in packageName.Cultures)
        {
          if (!result.Contains(culture)
            && !culture.Equals(CultureInfo.InvariantCulture))
          {
            result.Add(culture);
          }
        }
        foreach (CultureInfo culture in displayNodes.Cultures)
        {
          if (!result.Contains(culture)
            && !culture.Equals(CultureInfo.InvariantCulture))
          {
            result.Add(culture);
          }
        }
        return result;
      }
    }

    #endregion


    #region overridings

    public override string ToString()
    {
      return string.Format(CultureInfo.InvariantCulture, "{0} ({1} V{2})", this.PackageName.Text, this.IdString, this.Version);
    }

    public override bool Equals(object obj)
    {
      var package = obj as PackageManifest;

      if (package != null)
      {
        // Equality needs both id and version to match; GetHashCode uses the same two values.
        return package.Id.Equals(this.Id) && object.Equals(package.Version, this.Version);
      }
      else return false;
    }

    public override int GetHashCode()
    {
      return this.Id.GetHashCode() + (this.Version == null ? 0 : this.Version.GetHashCode());
    }

    #endregion

    /// <summary>
    /// Creates a copy of this manifest for the content hash calculation.
    /// Id, version, creation and update time change without content changes,
    /// so they are set to invariant values for all content hash calculations.
    /// </summary>
    /// <returns></returns>
    internal PackageManifest GetCloneForContentHashCalculation()
    {

      // Id, version and history times are fixed values, so saving, which changes them, does not
      // change the content hash.
      PackageManifest packageManifestForCalculation = new PackageManifest(this)
      {
        // Set id to invariant value
        Id = new Guid("00000000-0000-0000-0000-000000000000"),

        // Set version to invariant value
        Version = new Version(0, 0, 0, 0),

        // Create a new empty PackageHistory with invariant creation and update times
        packageHistory = new PackageHistory()
        {
          CreatedAt = new DateTime(1, 1, 1, 0, 0, 0, DateTimeKind.Unspecified),
          UpdatedAt = new DateTime(1, 1, 1, 0, 0, 0, DateTimeKind.Unspecified)
        }         
      };

      foreach (var packageModule in packageManifestForCalculation.Modules)
      {
        // Module versions are also fixed, so a version-only change does not change the hash.
        packageModule.Version = new Version(0, 0, 0, 0);
      }

      // remove old ContentHash of modules, because they are new recalculated
      if (packageManifestForCalculation.Properties.ContainsKey("ContentHash"))
      {
        packageManifestForCalculation.Properties.Remove("ContentHash");
      }

      return packageManifestForCalculation;
    }
  }
}
