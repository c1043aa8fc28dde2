/*
 * Trace source for project deployment work under the name 'ProjectDeployment', with one method per
 * message so that callers pass only the variable parts. Each method fixes the level and group:
 * Verbose for progress, Information for expected failures and Warning for unexpected exceptions.
 * The two delete-exception methods classify the exception themselves and accept null.
 */
using System;
using RaldeRen.Diagnostics;

namespace RaldeRen.RuntimeManagement.Diagnostics
{
    public class ProjectDeploymentTraceSource : DebugTraceSource<ProjectDeploymentTraceGroups>
    {
        internal ProjectDeploymentTraceSource()
            : base("ProjectDeployment", DebugTraceLevel.Trace)
        {
        }

        /// <summary>
        /// The only method that takes the group from the caller; the group name also starts the
        /// text, e.g. 'General: Creating directory ...'.
        /// </summary>
        public void LogCreateDirectory(ProjectDeploymentTraceGroups group, string directoryPath)
        {
            WriteLine(DebugTraceLevel.Verbose, group, $"{group}: Creating directory '{directoryPath}'");
        }

        public void LogEnumeratingFiles(string fullPath)
        {
            WriteLine(DebugTraceLevel.Verbose, ProjectDeploymentTraceGroups.General, $"Enumerating files in path '{fullPath}'");
        }

        public void LogEnumeratingDirectories(string fullPath)
        {
            WriteLine(DebugTraceLevel.Verbose, ProjectDeploymentTraceGroups.General, $"Enumerating directories in path '{fullPath}'");
        }

        /// <summary>
        /// The move-failure messages carry no exception and are all written at Information under
        /// the Move group.
        /// </summary>
        public void LogMoveFailedTargetEqualsSource()
        {
            WriteLine(DebugTraceLevel.Information, ProjectDeploymentTraceGroups.Move, "Moving file/directory failed: Target path equals source path.");
        }

        public void LogMoveFailedInvalidPath()
        {
            WriteLine(DebugTraceLevel.Information, ProjectDeploymentTraceGroups.Move, "Moving file/directory failed: Invalid source and/or target path (null or whitespace).");
        }

        public void LogMoveFailedSourceDoesNotExist(string fullSourcePath)
        {
            WriteLine(DebugTraceLevel.Information, ProjectDeploymentTraceGroups.Move, $"Moving file/directory failed: Source does not exist: {fullSourcePath}");
        }

        public void LogMoveFailedExpectedDirectorySourceAndNonFileTarget()
        {
            WriteLine(DebugTraceLevel.Information, ProjectDeploymentTraceGroups.Move, $"Moving directory failed: Expected source to be a directory and target to not be a file.");
        }

        public void LogMoveFailedExpectedFileSource()
        {
            WriteLine(DebugTraceLevel.Information, ProjectDeploymentTraceGroups.Move, $"Moving file failed: Source is a directory - expected a file.");
        }

        public void LogDeleting(int fileDirCount)
        {
            WriteLine(DebugTraceLevel.Verbose, ProjectDeploymentTraceGroups.Delete, $"Deleting {fileDirCount} files/directories..");
        }

        public void LogDeleteDoesNotExist(String fullPath)
        {
            WriteLine(DebugTraceLevel.Information, ProjectDeploymentTraceGroups.Delete, $"File/directory to delete does not exist: {fullPath}");
        }

        /// <summary>
        /// An IOException, including subclasses such as DirectoryNotFoundException, is reported at
        /// Information as a non-empty directory. Null writes nothing, and any other exception goes
        /// out at Warning with its full ToString text.
        /// </summary>
        public void LogDirDeleteException(Exception exception, string fullPath)
        {
            switch (exception)
            {
                // Type patterns never match null, so a null exception reaches the null case below
                // whatever the order.
                case System.IO.IOException _:
                    WriteLine(DebugTraceLevel.Information, ProjectDeploymentTraceGroups.Delete, $"Directory '{fullPath}' is not empty.");
                    break;
                case null:
                    // no exception
                    break;
                default:
                    WriteLine(DebugTraceLevel.Warning, ProjectDeploymentTraceGroups.Delete, $"Exception thrown while deleting file: {exception}");
                    break;
            }
        }

        /// <summary>
        /// Same classification as LogDirDeleteException, except that an IOException is reported as
        /// the file being in use.
        /// </summary>
        public void LogFileDeleteException(Exception exception, string fullPath)
        {
            switch (exception)
            {
                case System.IO.IOException _:
                    WriteLine(DebugTraceLevel.Information, ProjectDeploymentTraceGroups.Delete, $"File is '{fullPath}' is in use.");
                    break;
                case null:
                    // no exception
                    break;
                default:
                    WriteLine(DebugTraceLevel.Warning, ProjectDeploymentTraceGroups.Delete, $"Exception thrown while deleting file: {exception}");
                    break;
            }
        }

        /// <summary>
        /// Written when a search directory name cannot be mapped to an absolute path.
        /// </summary>
        public void LogUnknownProjectsSearchDirectory(String projectsSearchDirectoryName)
        {
            WriteLine(DebugTraceLevel.Information, ProjectDeploymentTraceGroups.General, $"Cannot resolve absolute path: ProjectsSearchDirectory with name '{projectsSearchDirectoryName}' not found.");
        }

        /// <summary>
        /// Written when the target path names an existing directory instead of a file.
        /// </summary>
        public void LogWriteFailedTargetIsDirectory(string fullTargetPath)
        {
            WriteLine(DebugTraceLevel.Information, ProjectDeploymentTraceGroups.WriteFile, $"Writing file failed: target is a directory: {fullTargetPath}");
        }

        /// <summary>
        /// Always at Warning, since here an exception was actually thrown.
        /// </summary>
        public void LogWriteCopyStreamException(Exception exception)
        {
            WriteLine(DebugTraceLevel.Warning, ProjectDeploymentTraceGroups.WriteFile, $"Writing file failed: Exception thrown while copying stream to target file: {exception}");
        }
    }
}
