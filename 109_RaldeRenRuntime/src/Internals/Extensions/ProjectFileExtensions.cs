/*
 * Ensures that a file's directory exists, and loads a project's runtime change file from the
 * server data directory into a RuntimeObjectFile bound to the project file. The synchronous and
 * asynchronous loaders follow the same steps but use different attribute dictionaries and
 * deserialization callbacks.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using RaldeRen.ProjectFileModel;
using RaldeRen.Runtime.RuntimeFile;
using RaldeRen.Runtime.Shared;
using RaldeRen.Xaml;

namespace RaldeRen.Runtime.Internals.Extensions;

public static class ProjectFileExtensions
{
    /// <summary>
    /// Creates the parent directory, along with any missing intermediate directories, only when it
    /// is absent.
    /// </summary>
    public static void EnsureDirectoryExists(this string filePath)
    {
        var directory = Path.GetDirectoryName(filePath);
        if (!Directory.Exists(directory))
        {
            _ = Directory.CreateDirectory(directory!);
        }
    }

    public static RuntimeObjectFile LoadRuntimeChanges(this ProjectFile projectFile, string projectName, string serverDataDirectory)
    {
        Guard.ThrowIfArgumentNull(nameof(projectName), projectName);
        Guard.ThrowIfArgumentNull(nameof(serverDataDirectory), serverDataDirectory);

        // The file name is the project name plus the .rtvw7 extension. For example, directory data
        // and project Plant give data/Plant.rtvw7, using the platform's separator.
        var filePath = Path.Combine(serverDataDirectory, projectName + ".rtvw7");
        var customAttributeDictionary = new CustomAttributeDictionary();
        // The dictionary is created first because its method is the callback handed to the
        // factory. The same instance is then passed to Initialize together with the runtime file
        // and the project file.
        var runtimeFile = ProjectFileFactory.CreateRuntimeFile(filePath, customAttributeDictionary.DeserializeCustomAttributes);
        var runtimeObjectFile = new RuntimeObjectFile(filePath);
        runtimeObjectFile.Initialize(customAttributeDictionary, runtimeFile, projectFile);
        return runtimeObjectFile;
    }

    public static async Task<RuntimeObjectFile> LoadRuntimeChangesAsync(this ProjectFile projectFile, string projectName, string serverDataDirectory, CancellationToken cancellationToken)
    {
        Guard.ThrowIfArgumentNull(nameof(projectName), projectName);
        Guard.ThrowIfArgumentNull(nameof(serverDataDirectory), serverDataDirectory);

        var filePath = Path.Combine(serverDataDirectory, projectName + ".rtvw7");

        var customXmlWriterAttributeDictionary = new CustomXmlWriterAttributeDictionary();
        // The cancellation token applies only to creating the runtime file, not to Initialize.
        var runtimeFile = await ProjectFileFactory.CreateRuntimeFileAsync(filePath, customXmlWriterAttributeDictionary.OnPropertiesDeserialized, cancellationToken).ConfigureAwait(false);
        var runtimeObjectFile = new RuntimeObjectFile(filePath);
        runtimeObjectFile.Initialize(customXmlWriterAttributeDictionary, runtimeFile, projectFile);
        return runtimeObjectFile;
    }
}
