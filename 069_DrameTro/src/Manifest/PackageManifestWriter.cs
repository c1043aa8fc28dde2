/*
 * Serialises a PackageManifest into an in-memory XmlDocument and then saves it to the caller's
 * stream. The element names match the ones PackageManifestReader looks up. Identification,
 * Description and History are always written. InstallationInfo is written only when the manifest
 * has one, and each module becomes a Module element with its own Property children. Values that
 * are null produce no element. Numbers and dates are written in invariant-culture form, so they
 * read back on any machine.
 */
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

namespace DrameTro.Manifest
{
  /// <summary>
  /// Writes a package manifest as XML (root PackageManifest, schema version 1.2: Identification,
  /// Description, Property, History, InstallationInfo and Module elements). The stream stays open.
  /// </summary>
  public static class PackageManifestWriter
  {
    public static void Write(PackageManifest manifest, Stream stream)
    {
      var doc = new XmlDocument();
      var root = doc.CreateElement("PackageManifest");
      // The schema version is written as a fixed attribute.
      root.SetAttribute("SchemaVersion", "1.2");
      doc.AppendChild(root);

      var identification = Append(root, "Identification", null);
      AppendText(identification, "Id", manifest.IdString);
      // A null Version writes no element, so ReadVersion returns null for it again.
      AppendText(identification, "Version", manifest.Version == null ? null : manifest.Version.ToString());

      var description = Append(root, "Description", null);
      manifest.PackageName.WriteToXml(doc, description, "Name");
      AppendText(description, "Content", manifest.Content);
      // ContentForView is written only when it differs from Content.
      if (manifest.ContentForView != manifest.Content)
      {
        AppendText(description, "ContentForView", manifest.ContentForView);
      }

      AppendText(description, "InstallStrategyName", manifest.InstallStrategyName);
      manifest.DisplayNodesText.WriteToXml(doc, description, "DisplayNodes");
      // The release code is always written, even when it is 0.
      AppendText(description, "ReleaseCode", manifest.ReleaseCode.ToString(CultureInfo.InvariantCulture));
      manifest.ContentText.WriteToXml(doc, description, "ContentText");

      // Manifest properties go directly under the root, next to Identification and Description.
      WriteProperties(root, manifest.Properties);

      var history = Append(root, "History", null);
      // Invariant DateTime.ToString gives "MM/dd/yyyy HH:mm:ss". Fractions of a second are not
      // written, so the value read back is truncated to whole seconds.
      history.SetAttribute("CreatedAt", manifest.PackageHistory.CreatedAt.ToString(CultureInfo.InvariantCulture));
      history.SetAttribute("UpdatedAt", manifest.PackageHistory.UpdatedAt.ToString(CultureInfo.InvariantCulture));
      foreach (var item in manifest.PackageHistory.HistoryItems)
      {
        var itemElement = Append(history, "HistoryItem", null);
        itemElement.SetAttribute("DateTime", item.DateTime.ToString(CultureInfo.InvariantCulture));
        // The item text goes into a CDATA section, so markup characters in it need no escaping;
        // the reader gets the text back through InnerText.
        itemElement.AppendChild(doc.CreateCDataSection(item.Text));
      }

      // A manifest without installation info writes no InstallationInfo element.
      if (manifest.InstallationInfo != null)
      {
        var info = Append(root, "InstallationInfo", null);
        AppendText(info, "Time", manifest.InstallationInfo.InstallationTime.ToString(CultureInfo.InvariantCulture));
        AppendText(info, "Source", manifest.InstallationInfo.InstallationSource);
        AppendText(info, "Size", manifest.InstallationInfo.SizeOfInstalledFiles.ToString(CultureInfo.InvariantCulture));
      }

      foreach (var module in manifest.Modules)
      {
        var moduleElement = Append(root, "Module", null);
        // Item="File" is always written on a module element.
        moduleElement.SetAttribute("Item", "File");
        moduleElement.SetAttribute("Path", module.Path);
        AppendText(moduleElement, "Version", module.Version == null ? null : module.Version.ToString());
        AppendText(moduleElement, "Name", module.Name);
        // A module's properties become Property children of its own Module element, separate from
        // the manifest's properties.
        WriteProperties(moduleElement, module.Properties);
      }

      // UTF-8 without a byte-order mark, indented output, and CloseOutput false so the caller's
      // stream stays open after the writer is disposed.
      var settings = new XmlWriterSettings { Encoding = new UTF8Encoding(false), Indent = true, CloseOutput = false };
      using (var writer = XmlWriter.Create(stream, settings))
      {
        // Disposing the writer at the end of the using block flushes the document into the stream.
        doc.Save(writer);
      }
    }

    private static void WriteProperties(XmlElement parent, PropertyCollection properties)
    {
      foreach (var property in properties)
      {
        var element = Append(parent, "Property", null);
        element.SetAttribute("Name", property.Key);
        element.SetAttribute("Value", property.Value);
      }
    }

    private static void AppendText(XmlElement parent, string name, string text)
    {
      // A value that is not set writes no element, so it reads back as not set.
      if (text != null)
      {
        Append(parent, name, text);
      }
    }

    private static XmlElement Append(XmlElement parent, string name, string text)
    {
      // The element is created by the parent's OwnerDocument because a node can only be appended
      // inside the document that created it.
      var element = parent.OwnerDocument.CreateElement(name);
      if (text != null)
      {
        element.InnerText = text;
      }

      parent.AppendChild(element);
      return element;
    }
  }
}
