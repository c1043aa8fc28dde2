using System;
using System.Linq;

namespace RaldeRen.WPF.View.VisualStudio.Design
{
    /// <summary>
    /// Resolves the control types by full name from the assemblies loaded in the designer process;
    /// the designer loads the project's control library before it reads the metadata. A name that
    /// no loaded assembly holds gives null.
    /// </summary>
    public static class TypeResolver
    {
        public static Type GetType(string fullName)
        {
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                var type = assembly.GetType(fullName, false);
                if (type != null) return type;
            }
            return null;
        }

        /// <summary>True when the project uses the standard style library (assembly SybeRen.Style).</summary>
        public static bool IsSybeRenStyleAssemblyLoaded => IsAssemblyLoaded("SybeRen.Style");

        /// <summary>True when the project uses the plain style library (assembly SybeRen.PlainStyle).</summary>
        public static bool IsSybeRenPlainStyleAssemblyLoaded => IsAssemblyLoaded("SybeRen.PlainStyle");

        private static bool IsAssemblyLoaded(string name) =>
            AppDomain.CurrentDomain.GetAssemblies().Any(assembly => string.Equals(assembly.GetName().Name, name, StringComparison.OrdinalIgnoreCase));
    }
}
