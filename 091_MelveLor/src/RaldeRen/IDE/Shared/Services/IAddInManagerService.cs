/*
 * Contract for managing add-ins per project. Add-ins are keyed by project path and file extension,
 * and files open into WPF elements for a UI type. The service maps an AppDomain back to an add-in
 * name, unloads a project's add-ins and forwards file-watcher and reference changes to them. It
 * also reports loaded modules and supported extensions, and raises events when an add-in loads or
 * references are dispatched.
 */
using System.Collections.Generic;
using System.Windows;
using MelveLor;
using MelveLor.PDB;
using System;

namespace RaldeRen.IDE.Shared.Services
{
    /// <summary>
    /// This interface provides the methods for managing add-ins in project environment.
    /// </summary>
    public interface IAddInManagerService
    {

        FrameworkElement OpenFile(string projectFilePath, string filePath, UITypes uIType);

        IAddIn LoadAddIn(string projectFilePath, string fileExtension, UITypes uIType);

        IAddIn GetLoadedAddIn(string projectFilePath, string fileExtension);

        string GetAddInNameByAppDomain(AppDomain appDomain);

        void UnloadAddInsOfProject(string projectFilePath);

        void DispatchFileWatcherChange(string projectFilePath, string filePath, ChangedFileType changedFileType,FileChangedCause fileChangedCause, FileChangedDocumentState fileChangedDocumentState);

        void DispatchReferenceChanges(List<AddInFileChangedInfo> fileChangeInfos);

        List<LoadedFileInfo> GetLoadedModules();

        List<string> GetSupportedFileExtensions();

        event EventHandler AddInLoaded;

        event EventHandler ReferencesDispatched;
    }
}
