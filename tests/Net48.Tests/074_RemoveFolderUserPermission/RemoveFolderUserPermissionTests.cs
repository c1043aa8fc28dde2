/*
 * Points the ProgramFiles environment variable at a temporary tree and invokes the tool's private
 * static RemoveMicrosoftBuildV14Files by reflection. The check is that only the Microsoft.Build
 * files directly in the designer folder are deleted, while other files and those in subfolders
 * stay. The variable is restored in finally, so later code in the process sees its real value.
 */
using System;
using System.IO;
using System.Reflection;
using Xunit;

namespace Net48.Tests.RemoveFolderUserPermission
{
    public class RemoveFolderUserPermissionTests
    {
        [Fact]
        public void DeletesOnlyTopLevelMicrosoftBuildFilesOfDesignerFolder()
        {
            string programFiles = Path.Combine(Path.GetTempPath(), "RemoveFolderUserPermissionTests");
            string designer = Path.Combine(programFiles, "Lanrovel", "EASYUIDesigner");
            // A tree left by an earlier run is removed, so the listing below starts from exactly
            // the four files written here.
            if (Directory.Exists(programFiles)) Directory.Delete(programFiles, true);
            Directory.CreateDirectory(Path.Combine(designer, "sub"));
            foreach (string name in new[] { "Microsoft.Build.dll", "Microsoft.Build.Tasks.Core.dll", "EASYUIDesigner.exe", Path.Combine("sub", "Microsoft.Build.dll") })
                File.WriteAllText(Path.Combine(designer, name), "x");

            string saved = Environment.GetEnvironmentVariable("ProgramFiles");
            Environment.SetEnvironmentVariable("ProgramFiles", programFiles);
            try
            {
                // Main's first step (the folder ACL) is not supported by Mono, so the cleaning step is run on its own.
                string exe = Path.Combine(Path.GetDirectoryName(typeof(RemoveFolderUserPermissionTests).Assembly.Location), "RemoveFolderUserPermission.exe");
                Type program = Assembly.LoadFrom(exe).GetType("RemoveFolderUserPermission.Program");
                // Both arguments are null: the method is static and takes no parameters.
                program.GetMethod("RemoveMicrosoftBuildV14Files", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            }
            finally
            {
                Environment.SetEnvironmentVariable("ProgramFiles", saved);
            }

            // Of the three top-level files only the executable remains, and the copy in sub is
            // untouched.
            Assert.Equal(new[] { "EASYUIDesigner.exe" }, Array.ConvertAll(Directory.GetFiles(designer), Path.GetFileName));
            Assert.True(File.Exists(Path.Combine(designer, "sub", "Microsoft.Build.dll")));
        }
    }
}
