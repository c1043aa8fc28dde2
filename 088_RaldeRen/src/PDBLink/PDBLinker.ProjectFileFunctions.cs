using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using RaldeRen.ProjectFileModel;
using RaldeRen.ProjectFileModel.Internals;
using RaldeRen.RemoteService;
using RaldeRen.Runtime;
using RaldeRen.Runtime.Internals;
using RaldeRen.Runtime.RuntimeFile;
using RaldeRen.Xaml;

namespace RaldeRen.PDBLink
{
  using RaldeRen.Diagnostics;

  /// <summary>
  /// Class to enable a link to PDB
  /// </summary>
  public partial class PDBLinker : IPDBLinkRun, IPDBLinkBase, IPDBLinkEvents, IPDBLinkEventForwarder
  {
    #region Fields

    #endregion Fields

    #region Methods

#if false
    // Another copy of ChangeRightAsync/AddRightAsync/RemoveRightAsync: the ones built are in
    // PDBLinker.UserFunctions.cs (add, change) and PDBLinker.RemoveFunctionsAndDialogs.cs (remove).
    /// <summary>
    /// Changes an existing user right on the server
    /// </summary>
    /// <param name="changedRight">The structure that contains the data of the changed right</param>
    /// <returns>The result of the operation</returns>
    public async Task<RemChangeRightSuccess> ChangeRightAsync(RemRight changedRight)
    {
      // Only one right is sent, so the first result entry is the answer; no entry means
      // NotAllowed.
      return (await CallUserManagerFunctionAsync(
          (remIf, ci) => remIf.ChangeRightsAsync(ci, new[] { changedRight })).ConfigureAwait(false)).FirstOrDefault()?.Result ?? RemChangeRightSuccess.NotAllowed;
    }

    /// <summary>
    /// Adds a new user right on the server
    /// </summary>
    /// <param name="newRight">The structure that contains the data of the new right</param>
    /// <returns>The result of the operation</returns>
    public async Task<RemAddRightSuccess> AddRightAsync(RemRight newRight)
    {
      return (await CallUserManagerFunctionAsync(
          (remIf, ci) => remIf.AddRightsAsync(ci, new[] { newRight })).ConfigureAwait(false)).FirstOrDefault()?.Result ?? RemAddRightSuccess.NotAllowed;
    }

    /// <summary>
    /// Removes an existing user right on the server
    /// </summary>
    /// <param name="strName">Name of the right to remove</param>
    /// <returns>The result of the operation</returns>
    public async Task<RemRemoveRightSuccess> RemoveRightAsync(string strName)
    {
      // Unlike the add and change calls, a null result array is tolerated here; all three map an
      // empty result to NotAllowed.
      return (await CallUserManagerFunctionAsync(
          (remIf, ci) => remIf.RemoveRightsAsync(ci, new[] { strName })).ConfigureAwait(false))?.FirstOrDefault()?.Result ?? RemRemoveRightSuccess.NotAllowed;
    }

#endif

    /// <summary>
    /// Initializes the connection with project file
    /// </summary>
    public async Task<ClientConfig> OpenProjectFilesAsync()
    {
      string path;

      if (this.Settings.ApplicationType == ClientApplicationTypes.WebClient)
      {
        // Web clients get the project file from an embedded resource, not by searching the
        // directory tree.
        path = this.ExtractProjectFileFromResource(Path.Combine(this.Settings.ProjectDirectory, this.Settings.ProjectName + ".VW7"), this.Settings.ProjectName);
      }
      else
      {
        path = this.FindProjectFileInDirectoryTree(this.Settings.ProjectDirectory);
        if (path == null)
        {
          SystemLog(PDBEventSource.Application, NLog.LogLevel.Warn, "Cannot find project file in registered directory '" + this.Settings.ProjectDirectory + "'.");
          // Second search in the application directory, only when the project directory yields
          // nothing and an application directory is set.
          if (!string.IsNullOrEmpty(this.Settings.ApplicationDirectory))
          {
            SystemLog(PDBEventSource.Application, NLog.LogLevel.Info, "Try to find project file in directory tree '" + this.Settings.ApplicationDirectory + "'.");
            path = this.FindProjectFileInDirectoryTree(this.Settings.ApplicationDirectory);
          }
        }
      }

      // With no project file found, nothing is opened and the method returns null unless a project
      // file was already open.
      if (path != null)
      {
        await this.OpenProjectFileAsync(path).ConfigureAwait(false);
        // Must run after the project file is opened, because it reads the project directory and
        // name and binds the runtime changes to the opened project.
        await this.LoadRuntimeChangesAsync().ConfigureAwait(false);

        var project = this.projectFile?.GetSystemOrDefault<ProjectSystem>();
        var languageSystem = this.projectFile?.GetSystemOrDefault<LanguageSystem>();

        if (project?.ClientConfig != null)
        {
          if (languageSystem?.Languages != null)
          {
            var hierarchicalItemKey = project.ClientConfig.GetHierarchicalItemKey() + ".CurrentLcid";
            int? relativeStorablePathCurrentLcid;

            // A saved client LCID only counts when the runtime changes file loaded and the key was
            // not marked deleted there; otherwise the value from the project file is skipped so
            // the configured startup order applies.
            if (this.runtimeObjectFile == null || this.runtimeObjectFile.GetState(hierarchicalItemKey) == RuntimeStorableObjectState.Removed)
            {
              relativeStorablePathCurrentLcid = null;
            }
            else
            {
              relativeStorablePathCurrentLcid = project.ClientConfig.CurrentLcid;
            }

            // Picks the first candidate that names a loaded language: saved client choice, then
            // startup, default, global, then the first language; 1031 is used only when none of
            // them match. Example: with no saved choice, StartupLcid 1033 and languages {1031,
            // 1033}, the result is 1033.
            project.ClientConfig.CurrentLcid = new int?[]
            {
                            relativeStorablePathCurrentLcid,
                            project.GlobalConfig.StartupLcid,
                            project.GlobalConfig.DefaultLcid,
                            project.GlobalConfig.Lcid,
                            languageSystem.Languages.FirstOrDefault()?.Lcid
                        }.FirstOrDefault(l => l != null && languageSystem.Languages.Contains((int)l)) ?? 1031;

            foreach (Language language in languageSystem.Languages)
            {
              var container = language.CreateTextCollection<RtLocalizedTextCollectionContainer>();

              container.DataDirectory = this.projectFile.Directory;

              this.runtimeLanguages.Add(language.Lcid, container);
            }
          }
        }
      }

      ClientConfig result = null;

      var prjSys = this.projectFile?.GetSystemOrDefault<ProjectSystem>();
      if (prjSys != null)
      {
        result = prjSys.ClientConfig;
        // Sets a default log file in the project directory when the config leaves it empty, e.g.
        // "Plant" gives "Plant_Client.log".
        if (string.IsNullOrEmpty(result.EventLogPath))
        {
          result.EventLogPath = Path.Combine(this.Settings.ProjectDirectory, this.Settings.ProjectName + "_Client.log");
        }

        if (this.OnCreateCustomServerModulesAction != null)
        {
          // Only active custom server components are passed on, and the callback is skipped when
          // there are none.
          var components = prjSys.ServerConfig?.ServerComponents.OfType<CustomServerComponent>().Where(comp => comp.Active).ToArray();
          if (components?.Length > 0)
          {
            this.OnCreateCustomServerModulesAction.Invoke(components);
          }
        }
      }

      return result;
    }




    /// <summary>
    /// Retrieves localized texts from server according LCID
    /// </summary>
    /// <param name="lcid">LCID, that is used to select localized text</param>
    /// <param name="localizableTextKeys">List of keys of RtLocalizedTextObject</param>
    /// <returns>List of localized texts</returns>
    public async Task<RemLocalizedTextObject[]> GetServerTextObjectsAsync(int lcid, IEnumerable<string> localizableTextKeys)
    {
      LanguageSystem languageSystem = this.projectFile?.GetSystemOrDefault<LanguageSystem>();
      if (languageSystem?.Languages.GetValueOrDefault(lcid) != null)
      {
        async Task<RemLocalizedTextObject> LookupString(string localizableTextKey)
        {
          (string, IParameter[])? result = await languageSystem.GetLocalizedFormatWithParametersAsync(lcid, localizableTextKey).ConfigureAwait(false);

          if (!result.HasValue)
          {
            return new RemLocalizedTextObject
            {
              Lcid = lcid,
              FullTextKey = localizableTextKey,
              IsValidKey = false,
              TextFormat = string.Empty,
              Parameters = System.Array.Empty<RemParameter>(),
            };
          }

          var localizedText = new RemLocalizedTextObject
          {
            Lcid = lcid,
            FullTextKey = localizableTextKey,
            Parameters = result.Value.Item2.Select(ap => ap.ToRemParameter()).ToArray(),
            TextFormat = result.Value.Item1,
            IsValidKey = true,
          };
          return localizedText;
        }

        // Lookups run in parallel, but Task.WhenAll keeps results in the same order as the keys,
        // so each index matches its key.
        var localizedResults = await Task.WhenAll(localizableTextKeys.Select(LookupString)).ConfigureAwait(false);

        // The server fallback only runs when the application sets this AppContext switch to true;
        // otherwise unknown keys come back with IsValidKey false and an empty format.
        if (AppContext.TryGetSwitch("SybeRen.Client.EnableServerTextFallback", out var enabled) && enabled)
        {
          // Request unknown texts/keys from server

          var unknownResults = localizedResults
              .Select((cr, i) => (cr, i))
              .Where(cr => !cr.cr.IsValidKey)
              .ToArray();

          if (unknownResults.Any())
          {
            var remotedResults = await this.GetServerTextObjectsAsync(this.Configuration.DefaultServerName, lcid, unknownResults.Select(r => r.cr.FullTextKey)).ConfigureAwait(false);
            if (remotedResults != null)
            {
              // Assumes the server returns texts in the order of the requested keys; the answer at
              // position i replaces the local entry at unknownResults[i].i.
              for (var i = 0; i < remotedResults.Length; i++)
              {
                localizedResults[unknownResults[i].i] = remotedResults[i];
              }
            }
          }
        }

        return localizedResults;
      }

      // With no local language for this LCID, a single-project client asks the default server for
      // all keys.
      if (this.IsSingleProject)
      {
        return await this.GetServerTextObjectsAsync(this.Configuration.DefaultServerName, lcid, localizableTextKeys).ConfigureAwait(false);
      }

      // Otherwise the result has one entry per key, all null; this enumerates localizableTextKeys
      // once more.
      return new RemLocalizedTextObject[localizableTextKeys.Count()];
    }

    /// <summary>
    /// Opens or creates a file with runtime changes
    /// </summary>
    private async Task LoadRuntimeChangesAsync()
    {
      // Any failure while loading runtime changes is swallowed, leaving runtimeObjectFile unset so
      // the project still opens without saved changes.
      try
      {
        string rtFileName = System.IO.Path.Combine(this.projectFile.Directory, this.projectFile.Name + ".rtvw7");
        CustomXmlWriterAttributeDictionary rtw = new CustomXmlWriterAttributeDictionary();
        var runtimeProjectFile = await ProjectFileFactory.CreateRuntimeFileAsync(rtFileName, rtw.OnPropertiesDeserialized, CancellationToken.None).ConfigureAwait(false);
        this.runtimeObjectFile = new RuntimeObjectFile(rtFileName);
        this.runtimeObjectFile.Initialize(rtw, runtimeProjectFile, this.projectFile);
      }
      catch
      {
      }
    }

    #endregion Methods

  }
}
