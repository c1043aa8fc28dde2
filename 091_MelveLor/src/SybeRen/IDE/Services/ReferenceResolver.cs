/*
 * Resolves assemblies the runtime cannot find by hooking AppDomain.AssemblyResolve. For each
 * request it parses the name and returns null at once for satellite resource assemblies and
 * dao.dll. Otherwise it returns a loaded assembly with the same simple name, or else loads
 * Name.dll from the MSBuild Bin folder under the development path. A missing or unloadable file
 * gives null, which leaves the load failing as usual.
 */
using System.IO;
using System.Reflection;
using NLog;

namespace SybeRen.IDE.Services
{
    public class ReferenceResolver
    {
        private readonly string raldeRenDevelopmentPath;
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        public ReferenceResolver(string raldeRenDevelopmentPath)
        {
            // From construction on, every failed load in the current AppDomain reaches this
            // instance. Each further instance adds its own handler.
            this.raldeRenDevelopmentPath = raldeRenDevelopmentPath;
            // Bei Bedarf die Referenzen auflösen
            System.AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;
        }


        public Assembly LoadAssemblyFromDirectory(string assemblyPath)
        {
            // A missing file returns null without logging. A LoadFrom exception is logged and also
            // returns null.
            if (File.Exists(assemblyPath))
            {
                try
                {
                    return Assembly.LoadFrom(assemblyPath);
                }
                catch (System.Exception e)
                {
                    log.Error(e);
                }
            }
            return null;
        }

        private Assembly CurrentDomain_AssemblyResolve(object sender, System.ResolveEventArgs args)
        {
            var sessionAssembly = (Assembly)null;
            var assemblyName = args.Name;
            if (!string.IsNullOrEmpty(assemblyName))
            {
                sessionAssembly = ResolveAssembly(new AssemblyName(assemblyName));
            }

            return sessionAssembly;
        }


        private Assembly ResolveAssembly(AssemblyName assemblyName)
        {
            var assemblyFileName = assemblyName.Name + ".dll";

            // A request for "Foo.resources" becomes "Foo.resources.dll" and stops here, so no disk
            // probe happens for localized satellites.
            if (assemblyFileName.EndsWith(".resources.dll") ||
                assemblyFileName.Equals("dao.dll", System.StringComparison.InvariantCultureIgnoreCase))
            {
                return null;
            }

            //Wenn schon geladen, dann diese nehmen
            var currentDomainAssembly = (Assembly)null;

            //Referenz auf IDE nehmen
            foreach (var domainAssembly in System.AppDomain.CurrentDomain.GetAssemblies())
            {
                // Matches on the simple name only, ignoring version and public key token. If
                // several loaded assemblies match, the last one wins.
                if (domainAssembly.GetName().Name == assemblyName.Name)
                {
                    currentDomainAssembly = domainAssembly;
                }
            }

            if (currentDomainAssembly != null)
            {
                return currentDomainAssembly;
            }

            // Plain string concatenation, so raldeRenDevelopmentPath must end with a directory
            // separator. For example, "C:\VW\" gives
            // "C:\VW\Development\bin\tools\MSBuild\Current\Bin\Foo.dll".
            var raldeRenAssemblyPath = Path.Combine(this.raldeRenDevelopmentPath + @"Development\bin\tools\MSBuild\Current\Bin\", assemblyFileName);
            return LoadAssemblyFromDirectory(raldeRenAssemblyPath);
        }
    }
}
