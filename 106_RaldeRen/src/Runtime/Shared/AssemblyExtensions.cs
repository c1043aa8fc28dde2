/*
 * Builds assembly and type names that borrow version, culture and signing key from a loaded
 * assembly. It also resolves assemblies the runtime cannot find through an
 * AppDomain.AssemblyResolve handler. That handler reads the static ReferenceAssemblies and
 * AssemblySearchDirectories set by InstallRaldeRenAssemblyResolver. It tries already loaded
 * assemblies first, then names built from each reference assembly, then a .dll file in the search
 * directories.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace RaldeRen.Runtime.Shared
{
    public static class AssemblyExtensions
    {
        public static string ExpandToFullQualifiedTypeName(this Assembly assembly, string typeFullName, string assemblyName)
        {
            // Yields "TypeName, AssemblyFullName", the assembly-qualified form that Type.GetType
            // accepts for a type in another assembly.
            return $"{typeFullName}, {assembly.ExpandToAssemblyFullName(assemblyName)}";
        }

        public static string ExpandToAssemblyFullName(this Assembly assembly, string assemblyName)
        {
            // Only Name comes from the argument; version, culture, flags and public key are copied
            // from the given assembly. A sibling assembly sharing that version and key can
            // therefore be named from one loaded assembly.
            AssemblyName assemblyAnme = assembly.GetName();
            AssemblyName name = new AssemblyName
            {
                Name = assemblyName,
                Version = assemblyAnme.Version,
                CultureInfo = assemblyAnme.CultureInfo,
                Flags = assemblyAnme.Flags
            };
            name.SetPublicKey(assemblyAnme.GetPublicKey());
            return name.FullName;
        }

        internal static string[] AssemblySearchDirectories { get; private set; }

        internal static IEnumerable<Assembly> ReferenceAssemblies { get; private set; }

        /// <summary>
        /// Uninstalls the RaldeRen assembly resolver (clears all reference assemblies and search directories too)!!!
        /// </summary>
        public static void UninstallRaldeRenAssemblyResolver(this AppDomain domain)
        {
            AssemblySearchDirectories = null;
            ReferenceAssemblies = null;
            domain.AssemblyResolve -= domain_AssemblyResolve;
        }

        public static void InstallRaldeRenAssemblyResolver(this AppDomain domain, IEnumerable<Assembly> referenceAssemblies)
        {
            InstallRaldeRenAssemblyResolver(domain, referenceAssemblies, null);
        }

        public static void InstallRaldeRenAssemblyResolver(this AppDomain domain, IEnumerable<Assembly> referenceAssemblies, string[] assemblySearchDirectories)
        {
            // With both arguments null the handler is removed, otherwise it is subscribed; either
            // way the statics are replaced, and the handler reads them on every resolve.
            if (assemblySearchDirectories == null && referenceAssemblies == null)
            {
                domain.AssemblyResolve -= domain_AssemblyResolve;
            }
            else
            {
                domain.AssemblyResolve += domain_AssemblyResolve;
            }
            AssemblySearchDirectories = assemblySearchDirectories;
            ReferenceAssemblies = referenceAssemblies;
        }

        private static Assembly domain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            // When a requesting assembly is known it is returned itself, but only when it is the
            // one asked for.
            if (args.RequestingAssembly != null && args.RequestingAssembly.FullName == args.Name)
            {
                return args.RequestingAssembly;
            }
            return TryLoadAssembly(ReferenceAssemblies, args.Name);
        }

        /// <summary>
        /// Tries to load the assembly and returns null if the assembly is not found.
        /// </summary>
        public static Assembly TryLoadAssembly(this IEnumerable<Assembly> referenceAssemblies, string assemblyName)
        {
            Assembly assembly = null;
            // A comma marks a full display name, which is matched against the full names of loaded
            // assemblies and then cut down to its simple name for the directory search. Reference
            // assemblies are not tried on this path.
            if (assemblyName != null && assemblyName.Contains(','))
            {
                // SingleOrDefault throws InvalidOperationException if two loaded assemblies match.
                assembly = AppDomain.CurrentDomain.GetAssemblies().SingleOrDefault((Assembly asm) => asm.GetName().FullName == assemblyName);
                AssemblyName parsedAssemblyName = new AssemblyName(assemblyName);
                assemblyName = parsedAssemblyName.Name;
            }
            else
            {
                assembly = AppDomain.CurrentDomain.GetAssemblies().SingleOrDefault((Assembly asm) => asm.GetName().Name == assemblyName);
                if (assembly == null && referenceAssemblies != null)
                {
                    foreach (Assembly asm in referenceAssemblies)
                    {
                        try
                        {
                            // Each reference assembly lends its version and key to the requested
                            // name; the first Assembly.Load that succeeds wins, and failures are
                            // skipped.
                            assembly = Assembly.Load(asm.ExpandToAssemblyFullName(assemblyName));
                            break;
                        }
                        catch
                        {
                        }
                    }
                }
            }
            // The directory search runs even when an assembly was already found, and the first
            // directory holding name.dll replaces that result; null is returned when nothing
            // matched.
            if (AssemblySearchDirectories != null)
            {
                string[] assemblySearchDirectories = AssemblySearchDirectories;
                foreach (string searchDir in assemblySearchDirectories)
                {
                    string fileName = Path.Combine(searchDir, assemblyName + ".dll");
                    if (File.Exists(fileName))
                    {
                        assembly = Assembly.LoadFrom(fileName);
                        break;
                    }
                }
            }
            return assembly;
        }
    }
}
