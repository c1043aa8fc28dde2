/*
 * In-memory package manifest: identification (Id, Version), a description with per-culture names,
 * content texts and display-node paths, a property collection, a history, optional installation
 * info, and modules keyed by name. Read parses an XML document and passes its root to ReadFromXml,
 * which fills each part through its own reader. Write builds a PackageManifest root and fills it
 * in the same order through the matching writers; WriteToXml writes the same parts into an
 * existing node instead. The description writer emits both per-culture DisplayNodes and older
 * ProductLine/TypeName elements. The readers fall back to those older elements, and to ModuleInfo
 * nodes, when the newer ones are absent.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using Lanrovel.Engineering;
using Lanrovel.Model.Packages;

namespace Lanrovel.Implementations.Packages.Model
{
    internal class PackageManifest : IPackageManifest
    {
        /// <summary>
        /// Write puts this on the root element; the read path shown here does not consult it.
        /// </summary>
        private const string SchemaVersion = "1.2";

        private const string PackageManifestNode = "PackageManifest";
        private const string SchemaVersionAttribute = "SchemaVersion";

        private const string ModuleNode = "Module";
        private const string ModuleInfoNode = "ModuleInfo";

        private const string IdentificationNode = "Identification";
        private const string IdNode = "Id";
        private const string VersionNode = "Version";

        private const string DescriptionNode = "Description";
        private const string NameNode = "Name";
        private const string ContentNode = "Content";
        private const string ContentForViewNode = "ContentForView";
        private const string InstallStrategyNameNode = "InstallStrategyName";
        private const string InstallNode = "Install";
        private const string InstallTypeAtttribute = "Type";
        /// <summary>
        /// These Install attribute values are fixed on every write and are not read back.
        /// </summary>
        private const string InstallTypeValue = "Global";
        private const string InstallVersionsAttribute = "Versions";
        private const string InstallVersionsValue = "Single";
        private const string ProductLineNode = "ProductLine";
        private const string TypeNameNode = "TypeName";
        private const string DisplayNodesNode = "DisplayNodes";
        private const string ReleaseCodeNode = "ReleaseCode";
        private const string ContentTextNode = "ContentText";

        public PackageManifest()
        {
        }

        public PackageManifest(Guid id, Version version)
        {
            Id = id;
            Version = version;
        }

        #region IPackageManifest members

        public Guid Id { get; set; }

        /// <summary>
        /// The "B" format wraps the hyphenated GUID in braces, and ToUpperInvariant makes the hex
        /// digits uppercase, giving {XXXXXXXX-XXXX-XXXX-XXXX-XXXXXXXXXXXX}. This is the text
        /// written to Identification/Id and shown by ToString.
        /// </summary>
        public string IdString => Id.ToString("B").ToUpperInvariant();

        public Version Version { get; set; }

        /// <summary>
        /// The InvariantCulture entry of culturedNames doubles as Name, so setting Name and calling
        /// SetCulturedName with the invariant culture change the same value. The getter returns
        /// null when no invariant name was stored.
        /// </summary>
        public string Name
        {
            get
            {
                if (culturedNames.ContainsKey(CultureInfo.InvariantCulture))
                {
                    return culturedNames[CultureInfo.InvariantCulture];
                }

                return null;
            }
            set => culturedNames[CultureInfo.InvariantCulture] = value;
        }

        public string Content { get; set; }

        public IEnumerable<IPackageModule> PackageModules
        {
            get
            {
                return Modules;
            }
        }

        public string ContentForView
        {
            // A null or empty stored value falls back to Content, so this getter cannot tell
            // whether a separate value was set. CopyTo and the writer work around this by using
            // the raw field or comparing against Content.
            get { return string.IsNullOrEmpty(contentForView) ? Content : contentForView; }
            set { contentForView = value; }
        }

        public string InstallStrategyName { get; set; }   

        public IPropertyCollection Properties => properties;

        public IPackageHistory PackageHistory => packageHistory;

        /// <summary>
        /// Assigned only by SetInstallationInfo and ReadFromXml. While it is null, no
        /// InstallationInfo element is written.
        /// </summary>
        public IPackageInstallationInfo InstallationInfo { get; private set; }

        /// <summary>
        /// Replaces any existing record with a new immutable one; this method cannot set it back to
        /// null.
        /// </summary>
        public void SetInstallationInfo(DateTime time, string source, long sizeOfModules)
        {
            InstallationInfo = new PackageInstallationInfo(time, source, sizeOfModules);
        }

        public int ReleaseCode { get; set; }

        /// <summary>
        /// Falls back to the invariant Name, which may be null, when the culture has no entry.
        /// Lookup uses CultureInfo equality with no parent-culture step, so a de-DE request does
        /// not find a de entry.
        /// </summary>
        public string GetCulturedName(CultureInfo culture)
        {
            if (culturedNames.ContainsKey(culture))
            {
                return culturedNames[culture];
            }

            return Name;
        }

        public void SetCulturedName(CultureInfo culture, string value)
        {
            culturedNames[culture] = value;
        }

        [Obsolete("Use the property collection.")]
        public string GetPropertyValue(string name)
        {
            if (Properties.Contains(name))
            {
                return Properties[name];
            }

            return null;
        }

        [Obsolete("Use the property collection.")]
        public void SetProperty(string name, string value)
        {
            Properties[name] = value;
        }

        /// <summary>
        /// Returns null rather than an empty collection when no invariant paths exist, and the
        /// description writer checks for that null before indexing.
        /// </summary>
        public Lanrovel.Engineering.IReadOnlyCollection<string> InvariantDisplayNodes
        {
            get
            {
                if (culturedDisplayNodes.ContainsKey(CultureInfo.InvariantCulture))
                {
                    return new ReadOnlyCollection<string>(culturedDisplayNodes[CultureInfo.InvariantCulture]);
                }

                return null;
            }
        }

        /// <summary>
        /// A culture without its own paths falls back to the invariant paths, which may themselves
        /// be null.
        /// </summary>
        public Lanrovel.Engineering.IReadOnlyCollection<string> GetDisplayNodes(CultureInfo culture)
        {
            if (culturedDisplayNodes.ContainsKey(culture))
            {
                return new ReadOnlyCollection<string>(culturedDisplayNodes[culture]);
            }

            return InvariantDisplayNodes;
        }

        /// <summary>
        /// Uses a three-step fallback: the requested culture (invariant when null), then the
        /// invariant entry, then Content. For example, with only an invariant text "X" stored, a
        /// fr-FR request returns "X"; with no texts stored at all, it returns Content.
        /// </summary>
        public string GetContentText(CultureInfo culture)
        {
            if (culture == null)
            {
                culture = CultureInfo.InvariantCulture;
            }

            if (contentTexts.ContainsKey(culture))
            {
                return contentTexts[culture];
            }

            if (contentTexts.ContainsKey(CultureInfo.InvariantCulture))
            {
                return contentTexts[CultureInfo.InvariantCulture];
            }

            return Content;
        }

        /// <summary>
        /// Adds or replaces the culture's path array. The array reference itself is stored, so
        /// later changes the caller makes to that array show up here. A null culture makes the
        /// dictionary throw.
        /// </summary>
        public void SetDisplayNodes(string[] values, CultureInfo culture)
        {
            if (culturedDisplayNodes.ContainsKey(culture))
            {
                culturedDisplayNodes[culture] = values;
            }
            else
            {
                culturedDisplayNodes.Add(culture, values);
            }
        }

        /// <summary>
        /// Unlike SetDisplayNodes, this rejects a null culture or value up front, so contentTexts
        /// never holds a null key or value.
        /// </summary>
        public void SetContentText(string value, CultureInfo culture)
        {
            if (culture == null)
            {
                throw new ArgumentNullException("culture");
            }

            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            contentTexts[culture] = value;
        }

        public Lanrovel.Engineering.IReadOnlyCollection<KeyValuePair<CultureInfo, string>> ContentTexts
        {
            get
            {
                return new ReadOnlyCollection<KeyValuePair<CultureInfo, string>>(contentTexts);
            }
        }

        public Lanrovel.Engineering.IReadOnlyCollection<IPackageModule> Modules
        {
            // Wraps the dictionary's values. Dictionary enumeration order is unspecified, so
            // modules come out in no guaranteed order.
            get { return new ReadOnlyCollection<IPackageModule>(modules.Values); }
        }

        /// <summary>
        /// Only creates the module; it becomes part of the manifest after AddModule.
        /// </summary>
        public IPackageModule CreateModule()
        {
            return new PackageModule();
        }

        /// <summary>
        /// Modules are keyed by Name. Adding a module whose name is already present replaces the
        /// earlier one, and a null Name makes the dictionary throw.
        /// </summary>
        public void AddModule(IPackageModule module)
        {
            if (module == null)
            {
                throw new ArgumentNullException("module");
            }

            modules[module.Name] = module;
        }

        /// <summary>
        /// Removal goes by name, so whatever module is stored under that Name is removed, not
        /// necessarily this instance. Unknown names are ignored.
        /// </summary>
        public void RemoveModule(IPackageModule packageModule)
        {
            if (packageModule == null)
            {
                throw new ArgumentNullException("packageModule");
            }

            if (modules.ContainsKey(packageModule.Name))
            {
                modules.Remove(packageModule.Name);
            }
        }

        public void Read(Stream manifestStream)
        {
            if (manifestStream == null)
            {
                throw new ArgumentNullException("manifestStream");
            }

            // Modules are cleared before the XML is loaded. A document that fails to load
            // therefore leaves the manifest with no modules, while every other field keeps its old
            // value.
            modules.Clear();

            var doc = new XmlDocument();
            doc.Load(manifestStream);
            var root = doc.DocumentElement;
            if (root == null)
            {
                throw new PackageReadException("Manifest file does not contain root node.");
            }

            ReadFromXml(root);
        }

        /// <summary>
        /// A missing file raises ArgumentException after the existence check, before any stream is
        /// opened.
        /// </summary>
        public void Read(FileInfo manifestFile)
        {
            if (manifestFile == null)
            {
                throw new ArgumentNullException("manifestFile");
            }

            // Refresh reloads the cached file state, so Exists reflects the disk now rather than
            // when the FileInfo was created.
            manifestFile.Refresh();
            if (!manifestFile.Exists)
            {
                throw new ArgumentException("Manifest file does not exists.");
            }

            using (Stream stream = manifestFile.OpenRead())
            {
                Read(stream);
                stream.Close();
            }
        }

        /// <summary>
        /// Elements appear under the root in this order: Identification, Description, properties,
        /// History, the optional InstallationInfo, then one Module per module without ModuleInfo
        /// siblings.
        /// </summary>
        public void Write(Stream manifestStream)
        {
            if (manifestStream == null)
            {
                throw new ArgumentNullException("manifestStream");
            }

            var doc = new XmlDocument();
            var root = doc.CreateElement(PackageManifestNode);
            doc.AppendChild(root);
            PackageHelper.SetAttributeValue(root, SchemaVersionAttribute, SchemaVersion);

            WriteIdentificationToXml(root);
            WriteDescriptionToXml(root);
            properties.WriteToXml(root);

            XmlNode packagHistoryNode = packageHistory.ToXml(doc);
            root.AppendChild(packagHistoryNode);

            if (InstallationInfo != null)
            {
                // InstallationInfo is only ever assigned a PackageInstallationInfo, by
                // SetInstallationInfo or PackageInstallationInfo.FromXml, and this cast relies on
                // that.
                var installationInfoNode = (InstallationInfo as PackageInstallationInfo).ToXml(doc);
                root.AppendChild(installationInfoNode);
            }

            // write module nodes
            foreach (var packageModule in modules.Values)
            {
                (packageModule as PackageModule).WriteToXml(root, false);
            }

            doc.Save(manifestStream);
        }

        public void Write(FileInfo manifestFile)
        {
            if (manifestFile == null)
            {
                throw new ArgumentNullException("manifestFile");
            }

            manifestFile.Refresh();
            // The existing file is deleted before Create, so the new manifest is written into a
            // fresh file.
            if (manifestFile.Exists)
            {
                manifestFile.Delete();
            }

            using (Stream stream = manifestFile.Create())
            {
                Write(stream);
                stream.Close();
            }
        }

        /// <summary>
        /// Copies only the descriptive content: names, Content and content texts, ContentForView,
        /// install strategy, display nodes, properties and release code. Id, Version, modules,
        /// installation info and IsPrivate are not copied. A null target is ignored without error.
        /// </summary>
        public void CopyTo(IPackageManifest packageManifest)
        {
            if (packageManifest == null)
            {
                return;
            }

            packageManifest.Name = Name;
            foreach (var value in culturedNames)
            {
                packageManifest.SetCulturedName(value.Key, value.Value);
            }

            packageManifest.Content = Content;
            foreach (var item in ContentTexts)
            {
                packageManifest.SetContentText(item.Value, item.Key);
            }

            // This copies the raw field rather than the property, so an unset value stays unset
            // and the target falls back to its own Content.
            packageManifest.ContentForView = contentForView;
            packageManifest.InstallStrategyName = InstallStrategyName;
            foreach (var displayNode in culturedDisplayNodes)
            {
                packageManifest.SetDisplayNodes(displayNode.Value , displayNode.Key);
            }

            foreach (var property in properties)
            {
                packageManifest.Properties[property.Key] = property.Value;
            }

            packageManifest.ReleaseCode = ReleaseCode;

            // PackageHistory is specific for Manifest
            if (packageManifest is PackageManifest concreteInstaller)
            {
                // The history object is shared, not copied, so entries added later through either
                // manifest appear in both. Other IPackageManifest implementations receive no
                // history.
                concreteInstaller.packageHistory = packageHistory;
            }
        }
        
        /// <summary>
        /// Lists each non-invariant culture that has a name or display nodes, once each, in
        /// first-seen order. Cultures found only in content texts are not included.
        /// </summary>
        public IEnumerable<CultureInfo> Cultures
        {
            get
            {
                var cultureInfoList = new List<CultureInfo>();
                foreach (var culture in culturedNames.Keys)
                {
                    if (!cultureInfoList.Contains(culture))
                    {
                        if (!culture.Equals(CultureInfo.InvariantCulture))
                        {
                            cultureInfoList.Add(culture);
                        }
                    }
                }

                foreach (var culture in culturedDisplayNodes.Keys)
                {
                    if (!cultureInfoList.Contains(culture))
                    {
                        if (!culture.Equals(CultureInfo.InvariantCulture))
                        {
                            cultureInfoList.Add(culture);
                        }
                    }
                }

                return cultureInfoList;
            }
        }

        public bool IsPrivate { get; set; }

        #endregion // IPackageManifest

        public override string ToString()
        {
            // For example, Name "Tools" with version 2.1 gives "Tools ({…} V2.1)", with the braced
            // uppercase IdString inside the parentheses.
            return string.Format(CultureInfo.InvariantCulture, "{0} ({1} V{2})", Name, IdString, Version);
        }

        /// <summary>
        /// Two manifests are equal when Id and Version match, regardless of names, modules or other
        /// content. GetHashCode combines the same two fields, so equal manifests hash alike.
        /// </summary>
        public override bool Equals(object obj)
        {
            PackageManifest manifest = obj as PackageManifest;
            if (manifest != null)
            {
                return manifest.Id.Equals(Id) && manifest.Version.Equals(Version);
            }

            return false;
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode() + Version.GetHashCode();
        }

        /// <summary>
        /// Order matters. Identification and description throw PackageReadException when their
        /// elements are missing, so such a document fails before properties, history and modules
        /// are touched. History and installation info are replaced outright, while names, display
        /// nodes and content texts are added on top of what the instance already holds.
        /// </summary>
        public void ReadFromXml(XmlNode node)
        {
            if (node == null)
            {
                throw new ArgumentNullException("node");
            }

            ReadIdentificationFromXml(node);
            ReadDescriptionFromXml(node);
            properties.ReadFromXml(node);

            // FromXml never returns null and always builds a PackageHistory, so this cast yields
            // the new object.
            packageHistory = Lanrovel.Implementations.Packages.Model.PackageHistory.FromXml(node) as PackageHistory;
            InstallationInfo = PackageInstallationInfo.FromXml(node);

            ClearModules();
            // Module elements take priority, and ModuleInfo elements are read only when no Module
            // child exists. This matters because WriteToXml emits both for each module.
            if (!ReadModuleNodes(node, ModuleNode))
            {
                ReadModuleNodes(node, ModuleInfoNode);
            }
        }
       
        /// <summary>
        /// Returns whether any node of that name was found, not how many modules were added. Each
        /// node becomes a new PackageModule stored by name, so nodes with the same name collapse
        /// into the last one read.
        /// </summary>
        private bool ReadModuleNodes(XmlNode node, string moduleNodeName)
        {
            var moduleNodes = node.SelectNodes(moduleNodeName);

            if (moduleNodes != null && moduleNodes.Count > 0)
            {
                foreach (XmlNode moduleNode in moduleNodes)
                {
                    var module = new PackageModule();
                    module.ReadFromXml(moduleNode);
                    AddModule(module);
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Writes the same parts as Write, but appends them into a node of an existing document,
        /// and each module gets a ModuleInfo sibling.
        /// </summary>
        public void WriteToXml(XmlNode parent)
        {
            var doc = parent.OwnerDocument;
            if (doc == null)
            {
                throw new PackageReadException("Parent node is not part of an XML document.");
            }

            WriteIdentificationToXml(parent);
            WriteDescriptionToXml(parent);
            properties.WriteToXml(parent);

            var packageHistoryNode = packageHistory.ToXml(doc);
            parent.AppendChild(packageHistoryNode);

            if (InstallationInfo != null)
            {
                var installationInfoNode = (InstallationInfo as PackageInstallationInfo).ToXml(doc);
                parent.AppendChild(installationInfoNode);
            }

            foreach (var module in Modules)
            {
                (module as PackageModule).WriteToXml(parent, true);
            }
        }

        /// <summary>
        /// Internal so that code elsewhere in the assembly can empty the module set; ReadFromXml
        /// calls it before reading modules.
        /// </summary>
        internal void ClearModules()
        {
            modules.Clear();
        }

        /// <summary>
        /// The Id and Version texts must parse as a Guid and a Version; otherwise those
        /// constructors throw and the read stops.
        /// </summary>
        private void ReadIdentificationFromXml(XmlNode parent)
        {
            var identificationNode = parent.SelectSingleNode(IdentificationNode);
            if (identificationNode == null)
            {
                throw new PackageReadException("Document does not contain identification node.");
            }

            Id = new Guid(PackageHelper.Read(identificationNode, IdNode));
            Version = new Version(PackageHelper.Read(identificationNode, VersionNode));
        }

        private void WriteIdentificationToXml(XmlNode parent)
        {
            var doc = parent.OwnerDocument;
            if (doc == null)
            {
                throw new PackageReadException("Manifest node is not part of an XML document.");
            }

            // An existing Identification child is reused, so writing into a node that already has
            // one updates it instead of adding a second.
            var identificationNode = parent[IdentificationNode];
            if (identificationNode == null)
            {
                identificationNode = doc.CreateElement(IdentificationNode);
                parent.AppendChild(identificationNode);
            }

            PackageHelper.Write(identificationNode, IdNode, IdString, CultureInfo.InvariantCulture);
            PackageHelper.Write(identificationNode, VersionNode, Version.ToString(), CultureInfo.InvariantCulture);
        }

        private void ReadDescriptionFromXml(XmlNode parent)
        {
            var descriptionNode = parent.SelectSingleNode(DescriptionNode);
            if (descriptionNode == null)
            {
                throw new PackageReadException("Document does not contain description node.");
            }

            if (descriptionNode.OwnerDocument == null)
            {
                throw new PackageReadException("Description node is not part of a XML document.");
            }

            ReadNameNodes(descriptionNode);
            Content = PackageHelper.Read(descriptionNode, ContentNode);
            contentForView = PackageHelper.Read(descriptionNode, ContentForViewNode);
            InstallStrategyName = PackageHelper.Read(descriptionNode, InstallStrategyNameNode);
            ReadDisplayNodes(descriptionNode);
            ReadContentTextNodes(descriptionNode);

            // A missing or unparsable release code leaves ReleaseCode unchanged rather than
            // resetting it to 0.
            string releaseCodeAsText = PackageHelper.Read(descriptionNode, ReleaseCodeNode);
            if (!string.IsNullOrEmpty(releaseCodeAsText))
            {
                if (int.TryParse(releaseCodeAsText, NumberStyles.Number, CultureInfo.InvariantCulture, out var releaseCode))
                {
                    ReleaseCode = releaseCode;
                }
            }
        }

        private void ReadNameNodes(XmlNode descriptionNode)
        {
            foreach (var culturedText in PackageHelper.ReadCulturedTexts(descriptionNode, NameNode))
            {
                // Here == compares references, but both branches store into culturedNames under
                // keys the dictionary treats as equal, so the result is the same either way.
                if (culturedText.Key == CultureInfo.InvariantCulture)
                {
                    Name = culturedText.Value;
                }
                else
                {
                    SetCulturedName(culturedText.Key, culturedText.Value);
                }
            }
        }

        /// <summary>
        /// In the newer format, each DisplayNodes element holds one culture's path segments joined
        /// by '@', so "Tools@Editors" becomes ["Tools", "Editors"]. The older format is used only
        /// when no DisplayNodes element exists: ProductLine and TypeName become the invariant path,
        /// with a TypeName of "---" treated as absent.
        /// </summary>
        private void ReadDisplayNodes(XmlNode descriptionNode)
        {
            // read the new text nodes
            var displayNodesReadSuccess = false;
            var displayNodes = descriptionNode.SelectNodes(DisplayNodesNode);
            if (displayNodes != null && displayNodes.Count > 0)
            {
                foreach (var culturedText in PackageHelper.ReadCulturedTexts(descriptionNode, DisplayNodesNode))
                {
                    var values = culturedText.Value.Split('@');
                    SetDisplayNodes(values, culturedText.Key);
                }

                displayNodesReadSuccess = true;
            }

            if (!displayNodesReadSuccess)
            {
                // try to read from old node
                var list = new List<string>();
                var productLine = PackageHelper.Read(descriptionNode, ProductLineNode);
                if (!string.IsNullOrEmpty(productLine))
                {
                    list.Add(productLine);
                    var typeName = PackageHelper.Read(descriptionNode, TypeNameNode);
                    if (!string.IsNullOrEmpty(typeName) && typeName != "---")
                    {
                        list.Add(typeName);
                    }

                    SetDisplayNodes(list.ToArray(), CultureInfo.InvariantCulture);
                }
            }
        }
        
        /// <summary>
        /// When ContentText elements exist, each one becomes the content text for its culture.
        /// Otherwise this branch sets no content text; it fills the invariant display nodes from
        /// ProductLine and TypeName, and only if ReadDisplayNodes left them null or empty.
        /// </summary>
        private void ReadContentTextNodes(XmlNode descriptionNode)
        {
            // read the new text nodes
            var contentTextNodes = descriptionNode.SelectNodes(ContentTextNode);
            if (contentTextNodes != null && contentTextNodes.Count > 0)
            {
                foreach (var culturedText in PackageHelper.ReadCulturedTexts(descriptionNode, ContentTextNode))
                {
                    SetContentText(culturedText.Value, culturedText.Key);
                }
            }
            else
            {
                // try to read from old node
                var list = new List<string>();
                var productLine = PackageHelper.Read(descriptionNode, ProductLineNode);
                if (!string.IsNullOrEmpty(productLine))
                {
                    // read the invariant display texts from the old existing node
                    var invariantDisplayNodes = GetDisplayNodes(CultureInfo.InvariantCulture);
                    if (invariantDisplayNodes == null || invariantDisplayNodes.Count == 0)
                    {
                        list.Add(productLine);
                        var typeName = PackageHelper.Read(descriptionNode, TypeNameNode);
                        if (!string.IsNullOrEmpty(typeName) && typeName != "---")
                        {
                            list.Add(typeName);
                        }

                        SetDisplayNodes(list.ToArray(), CultureInfo.InvariantCulture);
                    }
                }
            }
        }
        /// <summary>
        /// Writes in a fixed order: the invariant Name, then cultured names that differ from it,
        /// Content, ContentForView only when it is distinct, install strategy, the constant Install
        /// element, DisplayNodes per culture, the older ProductLine/TypeName pair, ReleaseCode, and
        /// finally ContentText per culture.
        /// </summary>
        private void WriteDescriptionToXml(XmlNode parent)
        {
            var doc = parent.OwnerDocument;
            if (doc == null)
            {
                throw new PackageReadException("Manifest node is not part of an XML document.");
            }

            var descriptionNode = parent[DescriptionNode];
            if (descriptionNode == null)
            {
                descriptionNode = doc.CreateElement(DescriptionNode);
                parent.AppendChild(descriptionNode);
            }

            PackageHelper.Write(descriptionNode, NameNode, Name, CultureInfo.InvariantCulture);

            // write the cultured names
            foreach (var item in culturedNames)
            {
                // Cultured names equal to the invariant Name are skipped. After reading back,
                // GetCulturedName falls back to Name, so such a culture still resolves to the same
                // text.
                if (item.Key != CultureInfo.InvariantCulture && item.Value != Name)
                {
                    PackageHelper.Write(descriptionNode, NameNode, item.Value, item.Key);
                }
            }

            PackageHelper.Write(descriptionNode, ContentNode, Content, CultureInfo.InvariantCulture);
            // The ContentForView getter returns Content when the field is empty, so the element is
            // written only for a distinct value. ReadDescriptionFromXml later sets the field from
            // that element.
            if (ContentForView != null && !ContentForView.Equals(Content))
            {
                PackageHelper.Write(descriptionNode, ContentForViewNode, ContentForView, CultureInfo.InvariantCulture);
            }

            PackageHelper.Write(descriptionNode, InstallStrategyNameNode, InstallStrategyName, CultureInfo.InvariantCulture);

            // The Install element is created once and then reused; both of its attributes are
            // constants.
            var installNode = descriptionNode[InstallNode];
            if (installNode == null)
            {
                installNode = doc.CreateElement(InstallNode);
                descriptionNode.AppendChild(installNode);
            }

            PackageHelper.SetAttributeValue(installNode, InstallTypeAtttribute, InstallTypeValue);
            PackageHelper.SetAttributeValue(installNode, InstallVersionsAttribute, InstallVersionsValue);

            foreach (var displayNode in culturedDisplayNodes)
            {
                // Segments are joined with '@', e.g. ["Tools","Editors"] becomes "Tools@Editors".
                // The reader splits on that character, so segments must not contain '@'.
                var texts = string.Join("@", displayNode.Value);
                PackageHelper.Write(descriptionNode, DisplayNodesNode, texts, displayNode.Key);
            }

            // The first two invariant segments are also written as ProductLine and TypeName, with
            // "---" for any missing segment. For example, ["Tools"] gives ProductLine "Tools" and
            // TypeName "---", and the old-format reader skips that TypeName.
            if (InvariantDisplayNodes != null && InvariantDisplayNodes.Count > 0)
            {
                PackageHelper.Write(descriptionNode, ProductLineNode, InvariantDisplayNodes[0], CultureInfo.InvariantCulture);
            }
            else
            {
                PackageHelper.Write(descriptionNode, ProductLineNode, "---", CultureInfo.InvariantCulture);
            }

            if (InvariantDisplayNodes != null && InvariantDisplayNodes.Count > 1)
            {
                PackageHelper.Write(descriptionNode, TypeNameNode, InvariantDisplayNodes[1], CultureInfo.InvariantCulture);
            }
            else
            {
                PackageHelper.Write(descriptionNode, TypeNameNode, "---", CultureInfo.InvariantCulture);
            }

            // Release code
            PackageHelper.Write(descriptionNode, ReleaseCodeNode, ReleaseCode.ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);

            // write content text nodes
            foreach (var item in contentTexts)
            {
                PackageHelper.Write(descriptionNode, ContentTextNode, item.Value, item.Key);
            }
        }

        /// <summary>
        /// Raw value behind ContentForView. When it is null or empty, the getter shows Content
        /// instead.
        /// </summary>
        private string contentForView;

        /// <summary>
        /// Keyed by module Name; see AddModule for the replace-on-same-name rule.
        /// </summary>
        private readonly Dictionary<string, IPackageModule> modules = new Dictionary<string, IPackageModule>();
        /// <summary>
        /// The InvariantCulture key holds the default paths that other cultures fall back to.
        /// </summary>
        private readonly Dictionary<CultureInfo, string[]> culturedDisplayNodes = new Dictionary<CultureInfo, string[]>();
        /// <summary>
        /// The InvariantCulture entry is the value exposed as Name.
        /// </summary>
        private readonly Dictionary<CultureInfo, string> culturedNames = new Dictionary<CultureInfo, string>();
        /// <summary>
        /// The InvariantCulture entry is the second fallback in GetContentText, ahead of Content.
        /// </summary>
        private readonly Dictionary<CultureInfo, string> contentTexts = new Dictionary<CultureInfo, string>();
        private readonly PropertyCollection properties = new PropertyCollection();
        /// <summary>
        /// Not readonly: ReadFromXml replaces this object, and CopyTo shares it with the target
        /// manifest.
        /// </summary>
        private PackageHistory packageHistory = new PackageHistory();
    }
}
