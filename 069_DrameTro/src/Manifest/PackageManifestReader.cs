/*
 * Rebuilds a PackageManifest from the XML that PackageManifestWriter produces. Elements are looked
 * up by name, so their order does not matter. Only Identification must be present; Description,
 * History and InstallationInfo are optional. Missing text becomes null, a bad date becomes
 * DateTime.MinValue, and an unparsable release code or size leaves the default value. A malformed
 * Id or Version throws.
 */
using System;
using System.Globalization;
using System.IO;
using System.Xml;

namespace DrameTro.Manifest
{
  /// <summary>
  /// Reads a package manifest written by <see cref="PackageManifestWriter"/>.
  /// </summary>
  public static class PackageManifestReader
  {
    public static PackageManifest Read(Stream stream)
    {
      var doc = new XmlDocument();
      doc.Load(stream);
      var root = doc.DocumentElement;
      // A root without an Identification child, or a document with no root element, ends here with
      // a PackageReadException.
      var identification = root == null ? null : root["Identification"];
      if (identification == null)
      {
        throw new PackageReadException("Manifest does not contain an identification.");
      }

      var manifest = new PackageManifest();
      // The Guid constructor throws a FormatException when the text is not a GUID.
      manifest.Id = new Guid(identification["Id"].InnerText);
      manifest.Version = ReadVersion(identification["Version"]);

      var description = root["Description"];
      if (description != null)
      {
        manifest.PackageName.ReadFromXml(description, "Name");
        manifest.Content = Text(description["Content"]);
        manifest.ContentForView = Text(description["ContentForView"]);
        manifest.InstallStrategyName = Text(description["InstallStrategyName"]);
        manifest.DisplayNodesText.ReadFromXml(description, "DisplayNodes");
        int releaseCode;
        // When ReleaseCode is missing or is not an integer, the manifest keeps its default release
        // code.
        if (int.TryParse(Text(description["ReleaseCode"]), NumberStyles.Integer, CultureInfo.InvariantCulture, out releaseCode))
        {
          manifest.ReleaseCode = releaseCode;
        }

        manifest.ContentText.ReadFromXml(description, "ContentText");
      }

      // SelectNodes("Property") matches only direct children of the root, so properties nested
      // inside Module elements are not mixed in here.
      ReadProperties(root, manifest.Properties);

      var history = root["History"];
      if (history != null)
      {
        manifest.PackageHistory.CreatedAt = ReadDate(history.GetAttribute("CreatedAt"));
        manifest.PackageHistory.UpdatedAt = ReadDate(history.GetAttribute("UpdatedAt"));
        foreach (XmlElement item in history.SelectNodes("HistoryItem"))
        {
          // InnerText also returns the text of the CDATA section the writer puts each history item
          // in.
          manifest.PackageHistory.AddHistoryItem(ReadDate(item.GetAttribute("DateTime")), item.InnerText);
        }
      }

      var info = root["InstallationInfo"];
      if (info != null)
      {
        long size;
        // NumberStyles.None accepts digits only, with no sign or whitespace; a failed parse leaves
        // size at 0.
        long.TryParse(Text(info["Size"]), NumberStyles.None, CultureInfo.InvariantCulture, out size);
        manifest.SetInstallationInfo(ReadDate(Text(info["Time"])), Text(info["Source"]) ?? string.Empty, size);
      }

      foreach (XmlElement moduleElement in root.SelectNodes("Module"))
      {
        // GetAttribute gives an empty string, not null, when Path is missing.
        var module = new PackageModule(moduleElement.GetAttribute("Path"), Text(moduleElement["Name"]), ReadVersion(moduleElement["Version"]));
        ReadProperties(moduleElement, module.Properties);
        manifest.AddModule(module);
      }

      return manifest;
    }

    private static void ReadProperties(XmlElement parent, PropertyCollection properties)
    {
      foreach (XmlElement property in parent.SelectNodes("Property"))
      {
        // The indexer overwrites existing values, so a repeated property name keeps the last
        // value.
        properties[property.GetAttribute("Name")] = property.GetAttribute("Value");
      }
    }

    private static string Text(XmlElement element)
    {
      return element == null ? null : element.InnerText;
    }

    private static Version ReadVersion(XmlElement element)
    {
      // An empty or missing Version gives null, which matches the writer leaving out a null
      // version. Malformed text such as "1.x" makes the Version constructor throw.
      return element == null || string.IsNullOrEmpty(element.InnerText) ? null : new Version(element.InnerText);
    }

    private static DateTime ReadDate(string text)
    {
      DateTime value;
      // Parses the invariant-culture text the writer produces, for example "03/15/2021 14:05:09".
      // Text that cannot be parsed gives DateTime.MinValue.
      return DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out value) ? value : DateTime.MinValue;
    }
  }
}
