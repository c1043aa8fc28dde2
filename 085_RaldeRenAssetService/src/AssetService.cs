/*
 * Loads the asset library for the current project from XAML configuration files and answers
 * lookups against it. Results are cached in assetContainerDictionary under a key built from the
 * project version, UI type and assets path, so each project setup gets its own AssetContainer.
 * GetDesignTabConfig is the call that fills the cache: on a miss it runs LoadAssetInfos, which
 * reads the main AssetConfiguration.xaml and any *_AssetConfigurationExtension.xaml files, merges
 * extension groups into main groups of the same name, and records each asset by type.
 * GetAssetByType and GetUserControlImage only read the cache and return null until it is filled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Windows.Markup;
using System.Windows.Media;
using System.Xaml;
using RaldeRen.IDE.Base;
using MelveLor.Development;
using MelveLor.Development.MEF;
using MelveLor.Development.Services;
using MelveLor.IDE.Services.AssetService;

namespace RaldeRen.AssetService
{
    /// <summary>
    /// MEF shares one instance per container under the Shared policy, so every importer of
    /// IAssetService works against the same cache.
    /// </summary>
    [ExportService(typeof(IAssetService), InitializationMode.IdeStartup)]
    [Export(typeof(IAssetService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class AssetService : IAssetService
    {
        /// <summary>
        /// Name of the design tab group that contains the custom controls (in ueserControl.xaml in project assets)
        /// </summary>
        internal const string DesignTabGroupCustomControlsName = "DesignTabGroupCustomControls";

        /// <summary>
        /// Name of the design tab group that contains the user controls (in har-file)
        /// </summary>
        internal const string DesignTabGroupUserControlsName = "DesignTabGroupControls";
        /// <summary>
        /// Files ending in this suffix are loaded as extensions, and the part of the file name
        /// before the suffix becomes their ExtensionPrefix; for example
        /// Charts_AssetConfigurationExtension.xaml gives the prefix Charts.
        /// </summary>
        private const string AssetConfigurationExtensionSuffix = "_AssetConfigurationExtension.xaml";
        /// <summary>
        /// Name of the main configuration file looked for in the user templates directory and then
        /// the install directory when the project has no assets file of its own.
        /// </summary>
        private const string AssetConfigurationFileName = "AssetConfiguration.xaml";

        /// <summary>
        /// Maps each key from GetDesignTabConfigId to the tab config and assets loaded for it;
        /// entries are only added or replaced, never removed.
        /// </summary>
        private readonly Dictionary<string, AssetContainer> assetContainerDictionary;

        public AssetService()
        {
            assetContainerDictionary = new Dictionary<string, AssetContainer>();
        }

        public IAssetInfo SelectedAsset { get; set; }

        /// <summary>
        /// Looks up an asset in the cache for the current project, first by exact key, which is
        /// either the type or "type, assembly", then by the first key that starts with the given
        /// text, ignoring case. For example "Ns.Button" finds the key "Ns.Button, Lib" when no
        /// exact entry exists. With several prefix matches the pick follows dictionary enumeration
        /// order.
        /// </summary>
        public IAssetInfo GetAssetByType(string type)
        {
            if (string.IsNullOrEmpty(type))
                return null;

            var dtConfigId = GetDesignTabConfigId();
            AssetContainer assetContainer;

            // Returns null instead of loading when nothing is cached for the key; only
            // GetDesignTabConfig starts a load.
            if (!assetContainerDictionary.TryGetValue(dtConfigId, out assetContainer))
                return null;

            var assetDictionary = assetContainer.LoadedAssets;
            IAssetInfo assetInfo;

            // The exact lookup uses the dictionary's default comparer, so it is case-sensitive,
            // unlike the prefix pass below.
            if (assetDictionary.TryGetValue(type, out assetInfo))
                return assetInfo;

            //find "nearest" asset
            foreach (var item in assetDictionary)
            {
                var assetType = item.Key;

                if (!string.IsNullOrEmpty(assetType) && assetType.StartsWith(type, StringComparison.OrdinalIgnoreCase))
                    return item.Value;
            }

            return null;
        }

        /// <summary>
        /// Hands out a new, empty ControlAssetInfo typed as object.
        /// </summary>
        public object GetControlAssetInfoInstance()
        {
            return new ControlAssetInfo();
        }

        public ImageSource GetDefaultImageLarge()
        {
            return ImageHelper.DefaultLogo(ImageSize.Large);
        }

        public ImageSource GetDefaultImageSmall()
        {
            return ImageHelper.DefaultLogo(ImageSize.Small);
        }

        /// <summary>
        /// Returns the cached tab config, loading it on the first call for the current key.
        /// LoadAssetInfos creates the container before reading any file, so a missing or unreadable
        /// configuration still yields an empty config and later calls do not retry; null comes back
        /// when no container is created, as for a Flash project.
        /// </summary>
        public IDesignTabConfig GetDesignTabConfig()
        {
            var dtConfigId = GetDesignTabConfigId();

            if (assetContainerDictionary.ContainsKey(dtConfigId))
            {
                return assetContainerDictionary[dtConfigId].DesignTabConfig;
            }

            LoadAssetInfos();

            if (assetContainerDictionary.ContainsKey(dtConfigId))
            {
                return assetContainerDictionary[dtConfigId].DesignTabConfig;
            }

            return null;
        }

        /// <summary>
        /// Resolves the image against the directory of the loaded main configuration file; returns
        /// null until GetDesignTabConfig has loaded the current key.
        /// </summary>
        public ImageSource GetUserControlImage(string imageName)
        {
            var dtConfigId = GetDesignTabConfigId();

            if (assetContainerDictionary.ContainsKey(dtConfigId))
                return ImageHelper.GetUserControlImage(imageName, assetContainerDictionary[dtConfigId].AssetDirectory);

            return null;
        }

        /// <summary>
        /// Merges every extension group whose Name equals this group's Name into it. Single buttons
        /// are added only when their type is absent from the main file; because the group belongs
        /// to the main file, a button added here makes later extension entries with the same type
        /// count as present. Pop-up entries already in the main file are removed from the extension
        /// pop-up, an emptied pop-up is skipped, and what remains joins a same-named pop-up or is
        /// added whole.
        /// </summary>
        private void AddExtensionGroupsToGroup(DesignTabGroup group, List<DesignTabGroup> extensionGroups, IAssets systemAssetFile)
        {
            List<DesignTabGroup> extensionGroupsSameName = extensionGroups.Where(eg => eg.Name == group.Name).ToList();

            foreach (DesignTabGroup egSameName in extensionGroupsSameName)
            {
                foreach (IAssetInfo assetInfoSingle in egSameName.SingleButtonConfigurations)
                {
                    if (!AssetTypeExistsInAssetFile(systemAssetFile, assetInfoSingle.Type))
                        group.SingleButtonConfigurations.Add(assetInfoSingle);
                }

                foreach (IPopUpButtonConfiguration popUpButtonConfigurationGroup in egSameName.PopUpButtonConfigurations)
                {
                    foreach (IAssetInfo assetInfoPopup in popUpButtonConfigurationGroup.PopUpContent.ToList())
                    {
                        if (AssetTypeExistsInAssetFile(systemAssetFile, assetInfoPopup.Type))
                            popUpButtonConfigurationGroup.PopUpContent.Remove(assetInfoPopup);
                    }

                    if (popUpButtonConfigurationGroup.PopUpContent.Count <= 0)
                        continue;

                    foreach (IAssetInfo assetInfo in popUpButtonConfigurationGroup.PopUpContent.ToList())
                    {
                        IPopUpButtonConfiguration samePopUpButtonConfiguration = group.PopUpButtonConfigurations.FirstOrDefault(gp => gp.Name == popUpButtonConfigurationGroup.Name);

                        // If configuration exists only add assetInfo
                        if (samePopUpButtonConfiguration != null)
                        {
                            // Contains avoids duplicate entries when the same asset object appears
                            // in more than one merged pop-up.
                            if (samePopUpButtonConfiguration.PopUpContent.Contains(assetInfo) == false)
                                samePopUpButtonConfiguration.PopUpContent.Add(assetInfo);
                        }
                        else // add complete configuration
                        {
                            // On the next entry of this loop the added configuration is found by
                            // name and already holds that entry, so nothing is added twice.
                            group.PopUpButtonConfigurations.Add(popUpButtonConfigurationGroup);
                        }
                    }
                }
            }

            // Drops the merged groups from the list so the later pass over leftover extension
            // groups sees only groups with no main group of the same name.
            extensionGroups.RemoveAll(eg => extensionGroupsSameName.Contains(eg));
        }

        /// <summary>
        /// Keys an asset as "Type, Assembly", or just Type when Assembly is empty; Type "Ns.Button"
        /// with Assembly "Lib" gives "Ns.Button, Lib". The first entry for a key wins and later
        /// duplicates are ignored, so main-file assets registered first take precedence.
        /// </summary>
        private void AddToLoadedAssets(IAssetInfo assetInfo)
        {
            string assemblyTypeKey = string.IsNullOrEmpty(assetInfo.Assembly)
                ? assetInfo.Type
                : assetInfo.Type + ", " + assetInfo.Assembly;

            if (assetContainerDictionary[GetDesignTabConfigId()].LoadedAssets.ContainsKey(assemblyTypeKey) == false)
            {
                assetContainerDictionary[GetDesignTabConfigId()].LoadedAssets[assemblyTypeKey] = assetInfo;
            }
        }

        /// <summary>
        /// Reports whether any single button or pop-up entry in the file has exactly this type,
        /// compared case-sensitively. Every category is cast to DesignTabConfig, so every category
        /// in the file must be of that class.
        /// </summary>
        private bool AssetTypeExistsInAssetFile(IAssets assetFile, string assetType)
        {
            foreach (IAssetCategory assetCategory in assetFile.AssetsList)
            {
                foreach (DesignTabGroup designTabGroup in ((DesignTabConfig)assetCategory).DesignTabGroups.Cast<DesignTabGroup>().ToList())
                {
                    if (designTabGroup.SingleButtonConfigurations.Any(sbc => sbc.Type == assetType))
                        return true;

                    if (designTabGroup.PopUpButtonConfigurations.Any(pbc => pbc.PopUpContent.Any(pc => pc.Type == assetType)))
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Builds the cache key as "version_uiType_path", taking the assets folder for UWP projects
        /// and the assets file otherwise; version "2", UWP and folder "Assets" give "2_UWP_Assets".
        /// An empty version yields the empty string, so all such projects share one key.
        /// </summary>
        private string GetDesignTabConfigId()
        {
            var uiType = ProjectContext.Instance.CurrentProject.MSBuildProjectPart.UIType;
            var version = ProjectContext.Instance.CurrentProject.RaldeRenProjectPart.Version;
            var projectAssetsFilePath = (uiType == UITypes.UWP)
                ? ProjectContext.Instance.CurrentProject.RaldeRenProjectPart.ProjectAssetsPath
                : ProjectContext.Instance.CurrentProject.RaldeRenProjectPart.ProjectAssetsFile;

            if (string.IsNullOrEmpty(version))
                return string.Empty;

            return string.Format("{0}_{1}_{2}", version, uiType, projectAssetsFilePath);
        }

        /// <summary>
        /// Chooses the main configuration file and the extension files, parses them, merges
        /// extensions into the main tab groups and fills the container for the current key. The
        /// main file is tried in order: the project's own assets file, then AssetConfiguration.xaml
        /// under the user templates path, then under the install path, each by project version and
        /// UI type; extension files come from the directory where that file was looked for.
        /// </summary>
        private void LoadAssetInfos()
        {
            var uiType = ProjectContext.Instance.CurrentProject.UiType;
            var projectVersion = ProjectContext.Instance.CurrentProject.Version;

            // Flash projects and projects without a version get no container, which makes
            // GetDesignTabConfig return null for them.
            if (string.IsNullOrEmpty(projectVersion) || (uiType == UITypes.Flash))
                return;

            //always on start a new AssetContainer is created and added to dictionary
            assetContainerDictionary[GetDesignTabConfigId()] = new AssetContainer();

            string[] assetFilesExtension = new string[] { }; // path to extension configuration files

            // only load extension AssetInfos if project is saved
            var projectAssetConfigurationFileName = ProjectContext.Instance.CurrentProject.RaldeRenProjectPart?.ProjectAssetsFile;

            // A saved project's own assets file comes first, with its extension files searched in
            // the same directory.
            if (File.Exists(projectAssetConfigurationFileName))
                assetFilesExtension = Directory.GetFiles(Path.GetDirectoryName(projectAssetConfigurationFileName), "*" + AssetConfigurationExtensionSuffix);

            if (File.Exists(projectAssetConfigurationFileName) == false)
            {
                // For example UserTemplatesPath "U", version "6" and UI type UWP give
                // "U\6\Development\Assets\UWP\AssetConfiguration.xaml".
                var userAssetFileDirectory = string.Format("{0}\\{1}\\Development\\Assets\\{2}\\", ProjectContext.Instance.RaldeRenSettings.UserTemplatesPath, projectVersion, uiType);
                projectAssetConfigurationFileName = userAssetFileDirectory + AssetConfigurationFileName;

                if (File.Exists(projectAssetConfigurationFileName))
                    assetFilesExtension = Directory.GetFiles(userAssetFileDirectory, "*" + AssetConfigurationExtensionSuffix);
            }

            if (File.Exists(projectAssetConfigurationFileName) == false)
            {
                // No separator is inserted after the install Path, so that path has to end with
                // one; extension files are taken from this directory whenever it exists, even when
                // the main file does not.
                var assetFileDirectory = string.Format("{0}{1}\\Development\\Assets\\{2}\\", ProjectContext.Instance.RaldeRenSettings.Path, projectVersion, uiType);
                projectAssetConfigurationFileName = assetFileDirectory + AssetConfigurationFileName;

                if (Directory.Exists(assetFileDirectory))
                    assetFilesExtension = Directory.GetFiles(assetFileDirectory, "*" + AssetConfigurationExtensionSuffix);
            }

            // UWP
            if ((ProjectContext.Instance.CurrentProject?.RaldeRenProjectPart != null)
                && ProjectContext.Instance.CurrentProject.UiType == UITypes.UWP
                && Directory.Exists(ProjectContext.Instance.CurrentProject.RaldeRenProjectPart.ProjectAssetsPath))
            {
                // For UWP projects with an existing assets folder, extension files come from the
                // project directory instead, replacing any found above.
                assetFilesExtension = Directory.GetFiles(ProjectContext.Instance.CurrentProject.Directory, "*" + AssetConfigurationExtensionSuffix);
            }

            // Without a main file nothing is parsed and the empty container created above stays
            // cached.
            if (File.Exists(projectAssetConfigurationFileName) == false)
            {
                OutputLoggerService.Instance.LogEntryToOutput("LoadAssetInfos: " + string.Format(GTH.GetText("AssetConfigurationFile.NotFound"), projectAssetConfigurationFileName));
                return;
            }

            // Collects the groups that survive filtering; they are added to the container only
            // after parsing, ordered by Position.
            var loadedGroups = new List<DesignTabGroup>();

            try
            {
                // retrieve all asset and store them in the assetContainerDictionary
                IAssets systemAssetFile = TransformAssets(projectAssetConfigurationFileName);

                // TransformAssets has already logged the parse error; returning here also skips
                // setting AssetDirectory and adding groups below.
                if (systemAssetFile == null)
                    return;

                // Parsed before the main groups are walked so each main group can take in
                // extension groups of the same name.
                List<DesignTabGroup> extensionGroups = LoadExtensionAssetInfos(assetFilesExtension);

                // Inner function to avoid parameter redundancy
                //      addingRemainingExtensionGroups = false: add loaded extension assets into appropriate asset groups
                //      addingRemainingExtensionGroups = true: add remaining extension tabGroups to system asset group list
                void GroupsToLoadedAssets(List<DesignTabGroup> groups, bool addingRemainingExtensionGroups)
                {
                    // In the first pass each main group takes in matching extension groups and
                    // then every entry is registered; in the second pass each leftover extension
                    // group drops entries whose type is in the main file and registers the rest.
                    foreach (var assetGroup in groups)
                    {
                        if (addingRemainingExtensionGroups == false)
                            AddExtensionGroupsToGroup(assetGroup, extensionGroups, systemAssetFile);

                        foreach (IAssetInfo assetInfoSingle in assetGroup.SingleButtonConfigurations.ToList())
                        {
                            // Check if extension asset already exists in system assetfile
                            if (addingRemainingExtensionGroups && AssetTypeExistsInAssetFile(systemAssetFile, assetInfoSingle.Type))
                            {
                                // Removing here is allowed because the loop runs over a ToList
                                // copy of the collection.
                                assetGroup.SingleButtonConfigurations.Remove(assetInfoSingle);
                            }
                            else
                            {
                                AddToLoadedAssets(assetInfoSingle);
                            }
                        }

                        foreach (IPopUpButtonConfiguration popUpButtonConfiguration in assetGroup.PopUpButtonConfigurations.ToList())
                        {
                            foreach (IAssetInfo assetInfoPopup in popUpButtonConfiguration.PopUpContent.ToList())
                            {
                                // Check if extension asset already exists in system assetfile
                                if (addingRemainingExtensionGroups && AssetTypeExistsInAssetFile(systemAssetFile, assetInfoPopup.Type))
                                {
                                    popUpButtonConfiguration.PopUpContent.Remove(assetInfoPopup);
                                }
                                else
                                {
                                    AddToLoadedAssets(assetInfoPopup);
                                }
                            }

                            // A pop-up emptied by the filtering is removed from its group.
                            if (popUpButtonConfiguration.PopUpContent.Count == 0)
                                assetGroup.PopUpButtonConfigurations.Remove(popUpButtonConfiguration);
                        }

                        // A group with no buttons left is kept only when its Key is one of the two
                        // control group names declared at the top of the class.
                        if ((assetGroup.SingleButtonConfigurations.Count > 0) 
                            || (assetGroup.PopUpButtonConfigurations.Count > 0)
                            || (assetGroup.Key == DesignTabGroupUserControlsName) 
                            || (assetGroup.Key == DesignTabGroupCustomControlsName))
                        {
                            loadedGroups.Add(assetGroup);
                        }
                    }
                }

                foreach (IAssetCategory assetCategory in systemAssetFile.AssetsList)
                {
                    if (assetCategory.CategoryType == AssetCategoryType.Design)
                    {
                        var tabGroupList = ((DesignTabConfig)assetCategory).DesignTabGroups.Cast<DesignTabGroup>().ToList();

                        // Main groups are processed first so merging and registration see them
                        // before the leftover extension groups are filtered against the main file.
                        GroupsToLoadedAssets(tabGroupList, false);

                        //- after loading system tabs and asssets, load tabs and assets from extensions
                        //- also add standard assets from extensions to standard tabs, if tabs with same name exists
                        GroupsToLoadedAssets(extensionGroups, true);
                    }
                }

                OutputLoggerService.Instance.LogEntryToOutput(GTH.GetText("AssetConfigurationFile.Loaded") + projectAssetConfigurationFileName);
            }
            catch (Exception ex)
            {
                // Any exception is logged and swallowed; the code below still runs and adds
                // whatever groups were collected before the failure.
                OutputLoggerService.Instance.LogEntryToOutput(string.Format(GTH.GetText("AssetConfigurationFile.ReadError"), projectAssetConfigurationFileName) + ": " + ex.Message);
            }

            // GetUserControlImage looks for images in this directory, the one holding the chosen
            // main file.
            assetContainerDictionary[GetDesignTabConfigId()].AssetDirectory = Path.GetDirectoryName(projectAssetConfigurationFileName);

            // OrderBy is stable, so groups with equal Position keep the order they were collected
            // in, main groups before leftover extension groups.
            foreach (var tabGroup in loadedGroups.OrderBy(gr => gr.Position))
            {
                assetContainerDictionary[GetDesignTabConfigId()].DesignTabConfig.DesignTabGroups.Add(tabGroup);
            }
        }

        /// <summary>
        /// Parses each extension file and returns the groups of all its design categories in one
        /// flat list, tagging each group, pop-up and asset entry with the file's prefix. A file
        /// that fails to parse is skipped; no merging happens here.
        /// </summary>
        private List<DesignTabGroup> LoadExtensionAssetInfos(string[] assetExtensionFiles)
        {
            void SetExtensionPrefix(IAssetInfo assetInfo, string prefix)
            {
                // The cast requires each entry to derive from AssetInfo; a null entry is passed
                // over by the check below.
                var assetInfoObject = (AssetInfo)assetInfo;

                if (assetInfoObject != null)
                    assetInfoObject.ExtensionPrefix = prefix;
            }

            var assetGroups = new List<DesignTabGroup>();

            foreach (var assetExtensionFile in assetExtensionFiles)
            {
                // Replace removes the suffix wherever it occurs in the file name, leaving the
                // prefix.
                var extensionPrefix = Path.GetFileName(assetExtensionFile).Replace(AssetConfigurationExtensionSuffix, string.Empty);
                IAssets assets = TransformAssets(assetExtensionFile);

                if (assets == null)
                    continue;

                foreach (DesignTabConfig assetCategory in assets.AssetsList.Where(ac => ac.CategoryType == AssetCategoryType.Design))
                {
                    foreach (DesignTabGroup assetGroup in assetCategory.DesignTabGroups)
                    {
                        assetGroup.ExtensionPrefix = extensionPrefix;

                        foreach (IAssetInfo assetInfoSingle in assetGroup.SingleButtonConfigurations)
                        {
                            SetExtensionPrefix(assetInfoSingle, extensionPrefix);
                        }

                        foreach (IPopUpButtonConfiguration popUpButtonConfiguration in assetGroup.PopUpButtonConfigurations)
                        {
                            ((PopUpButtonConfiguration)popUpButtonConfiguration).ExtensionPrefix = extensionPrefix;

                            foreach (IAssetInfo assetInfoPopup in popUpButtonConfiguration.PopUpContent)
                            {
                                SetExtensionPrefix(assetInfoPopup, extensionPrefix);
                            }
                        }

                        assetGroups.Add(assetGroup);
                    }
                }

                OutputLoggerService.Instance.LogEntryToOutput(GTH.GetText("AssetConfigurationFile.Loaded") + assetExtensionFile);
            }

            return assetGroups;
        }

        /// <summary>
        /// Transforms the file into the structure asset phase 1 (ralderen 6)
        /// </summary>
        /// <param name="infoFile">
        /// The info file.
        /// </param>
        /// <returns>
        /// The <see cref="IAssets"/>.
        /// </returns>
        private IAssets TransformAssets(string infoFile)
        {
            // The directory, not the file path, is what gets stored in
            // ConfigurationInfoFileFullPath below.
            string assemblyDirectory = Path.GetDirectoryName(infoFile);

            // Both reader and writer use the WPF schema context so WPF types and markup attributes
            // resolve; the writer builds the object graph from the nodes the reader yields.
            using (var reader = new XamlXmlReader(infoFile, System.Windows.Markup.XamlReader.GetWpfSchemaContext()))
            using (var writer = new XamlObjectWriter(System.Windows.Markup.XamlReader.GetWpfSchemaContext()))
            {
                try
                {
                    while (reader.Read())
                    {
                        writer.WriteNode(reader);

                        // At each end of an object, the writer's Result is checked and, when it
                        // takes images, receives the file's directory.
                        if (reader.NodeType == XamlNodeType.EndObject)
                        {
                            if (writer.Result is IAssetUsesImage assetUsedImage)
                            {
                                assetUsedImage.ConfigurationInfoFileFullPath = assemblyDirectory;
                            }
                        }
                    }

                    // Yields null when the root object is not an IAssets.
                    return writer.Result as IAssets;
                }
                catch (Exception ex)
                {
                    // Errors are logged and turned into a null result, which the main load treats
                    // as a stop and the extension load as a skip.
                    OutputLoggerService.Instance.LogEntryToOutput("TransformAssets: " + ex.Message);
                }
            }

            return null;
        }
    }

    /// <summary>
    /// Cache entry per key: the tab config shown in the designer, the type-keyed asset lookup and
    /// the directory used for user control images.
    /// </summary>
    internal class AssetContainer
    {
        public AssetContainer()
        {
            LoadedAssets = new Dictionary<string, IAssetInfo>();
            DesignTabConfig = new DesignTabConfig();
        }

        public string AssetDirectory { get; set; }

        internal IDesignTabConfig DesignTabConfig { get; set; }

        internal Dictionary<string, IAssetInfo> LoadedAssets { get; set; }
    }
}
