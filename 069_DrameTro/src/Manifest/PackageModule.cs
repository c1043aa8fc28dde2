using System;

namespace DrameTro.Manifest
{
  /// <summary>
  /// A module of a package: a file in the package archive (Path, e.g. "\Drive.dll") with its name,
  /// version and properties.
  /// </summary>
  public class PackageModule
  {
    private readonly PropertyCollection properties = new PropertyCollection();

    public PackageModule(string path, string name, Version version)
    {
      this.Path = path;
      this.Name = name;
      this.Version = version;
    }

    public string Path { get; private set; }

    public string Name { get; set; }

    public Version Version { get; set; }

    public PropertyCollection Properties
    {
      get
      {
        return this.properties;
      }
    }

    /// <summary>
    /// Sets a property; an existing value of that name is replaced.
    /// </summary>
    public void AddProperty(string key, string value)
    {
      this.properties[key] = value;
    }
  }
}
