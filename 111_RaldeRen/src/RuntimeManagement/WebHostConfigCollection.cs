/*
 * A collection of web host configurations. It can remove entries that match a predicate and can
 * write its persistent entries to the web host configuration file path given by the settings.
 */
using System.Collections.ObjectModel;
using System.Diagnostics;
using RaldeRen.Extensions;
using RaldeRen.WebHosting;
using RaldeRen.Xaml;

namespace RaldeRen.RuntimeManagement;

public class WebHostConfigCollection : Collection<WebHostConfig>
{
    public void RemoveAll(Func<WebHostConfig, bool> func)
    {
        // Matches are collected into an array first, because removing items while enumerating this
        // collection would break the enumeration.
        var webHostsToRemove = this.Where(func).ToArray();
        foreach (var item in webHostsToRemove)
            Remove(item);
    }

    /// <summary>
    /// Only persistent entries are written; if none are persistent, an existing file is rewritten
    /// with no entries and no new file is created.
    /// </summary>
    public void Save(ServerManagerSettings settings)
    {
        var webHostsToSave = new WebHostConfigCollection();
        foreach (var item in this)
        {
            if (item.IsPersistent) webHostsToSave.Add(item);
        }

        if (webHostsToSave.IsNullOrEmpty() == false
            || File.Exists(settings.GetWebHostConfigurationsFilePath()))
        {
            ServerProjectManager.TraceSource.TraceSaving(
                "´web server", settings.GetWebHostConfigurationsFilePath(), fileName =>
                {
                    FileInfo file = new FileInfo(fileName);
                    // Creates the parent folder if it is missing. A null Directory gives null
                    // rather than false, so in that case creation is skipped.
                    if (file.Directory?.Exists == false)
                    {
                        file.Directory.Create();
                    }
                    XamlObjectService.Save(fileName, webHostsToSave);
                });
        }
    }
}
