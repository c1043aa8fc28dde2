/*
 * Moves a file or a whole directory tree to a target path. Move handles the file case itself and
 * hands any other source to MoveDirectory, which rebuilds the tree under the target and then
 * removes the source.
 */
using System;
using System.IO;
using System.Linq;
using RaldeRen.Diagnostics;

namespace RaldeRen.RuntimeManagement.RuntimeManagement.ProjectDeployment
{
    internal static class FileHelper
    {
        public static void Move(string source, string target, bool overwriteExisting)
        {
            // When the target file exists and overwriteExisting is false, the call returns without
            // moving anything and without an error.
            if (File.Exists(source))
            {
                if (File.Exists(target))
                {
                    if (overwriteExisting)
                    {
                        File.Delete(target);
                    }
                    else {
                        return;
                    }
                }

                if (Directory.Exists(target))
                {
                    target = Path.Combine(target, Path.GetFileName(source));
                }

                // A file of the source's name inside a target directory is checked only here: it is
                // replaced when overwrite is asked for, else the move throws.
                File.Move(source, target, overwriteExisting);
            }
            else
            {
                MoveDirectory(source, target, overwriteExisting);
            }
        }

        /// <summary>
        /// Only directories that contain files are recreated under the target, because the tree is
        /// rebuilt from the grouped file list; empty subdirectories are not carried over.
        /// </summary>
        public static void MoveDirectory(string source, string target, bool overwriteExisting)
        {
            // Trailing backslashes and spaces are trimmed so that the prefix replacement below
            // matches, e.g. source 'C:\src\' with target 'D:\dst' maps folder 'C:\src\sub' to
            // 'D:\dst\sub'.
            var sourcePath = source.TrimEnd('\\', ' ');
            var targetPath = target.TrimEnd('\\', ' ');
            var files = Directory.EnumerateFiles(sourcePath, "*", SearchOption.AllDirectories)
                                 .GroupBy(Path.GetDirectoryName);
            foreach (var folder in files)
            {
                var targetFolder = folder.Key.Replace(sourcePath, targetPath);
                Directory.CreateDirectory(targetFolder);
                foreach (var file in folder)
                {
                    var newFile = Path.Combine(targetFolder, Path.GetFileName(file));
                    if (File.Exists(newFile))
                    {
                        if (overwriteExisting)
                        {
                            File.Delete(newFile);
                        }
                        else
                        {
                            continue;
                        }
                    }
                    File.Move(file, newFile);
                }
            }
            // The whole source tree is deleted recursively at the end, including any files the
            // loop skipped.
            Directory.Delete(source, true);
        }
    }
}
