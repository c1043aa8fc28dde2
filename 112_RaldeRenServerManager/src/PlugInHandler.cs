/*
 * Finds and invokes public static methods in a plug-in assembly by reflection. A method is matched
 * by an optional namespace, an optional type name, the method name and the runtime types of the
 * supplied arguments. It is searched in the configured assembly path or, when no path is given, in
 * each *.PlugIn.dll of the current directory in turn. The first class that yields a match is
 * cached in currentType, and every later lookup searches only that class.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace RaldeRen.ServerManager
{
    public class PlugInHandler
    {
        public PlugInHandler(string plugInAssemblyName)
        {
            this.plugInAssemblyName = plugInAssemblyName;
        }

        /// <summary>
        /// Becomes true only after some lookup has succeeded, so it is false before the first
        /// invocation.
        /// </summary>
        public virtual bool IsAvailable => currentType != null;

        /// <summary>
        /// Falls back to the location of the cached type's assembly when no path was configured,
        /// and to an empty string when nothing has been found.
        /// </summary>
        public string PowerFailAssemblyName => plugInAssemblyName ?? currentType?.Assembly.Location ?? string.Empty;

        private static MethodInfo GetMethod(Type type, string methodName, object[]? parameters)
        {
            // The overload is selected by the runtime types of the arguments. An empty argument
            // array selects the parameterless overload.
            MethodInfo method = type.GetMethod(methodName, parameters.Select((a) => a.GetType()).ToArray());

            // Matches that are non-public or instance methods count as not found, so the search
            // goes on to the next type.
            if (method == null || !method.IsPublic || !method.IsStatic) return null!;

            return method;
        }

        private MethodInfo FindMethodIn(Assembly assembly, string namespaceName, string typeName, string methodName, object[]? parameters)
        {
            foreach (Type type in assembly.ExportedTypes)
            {
                // An empty namespace or type name accepts any value, so passing null for both
                // searches every exported class.
                if (!string.IsNullOrEmpty(namespaceName) && type.Namespace != namespaceName) continue;
                if (!type.IsClass) continue;
                if (!string.IsNullOrEmpty(typeName) && type.Name != typeName) continue;

                MethodInfo? method = GetMethod(type, methodName, parameters);
                if (method != null)
                {
                    // Caching the type is a side effect of a successful search, and it ties all
                    // later calls to this class.
                    currentType = type;
                    return method;
                }
            }

            return null!;
        }

        private MethodInfo FindMethodInPluginAssembly(string namespaceName, string typeName, string methodName, object[]? parameters)
        {
            // Once a type is cached, the namespace and type name arguments are ignored.
            if (currentType != null)
            {
                return GetMethod(currentType, methodName, parameters);
            }

            if (!string.IsNullOrEmpty(plugInAssemblyName))
            {
                return FindMethodIn(Assembly.LoadFrom(plugInAssemblyName), namespaceName, typeName, methodName, parameters);
            }

            // Select is lazy, so plug-in files after the first match are never loaded. The file
            // order is whatever the directory enumeration returns.
            foreach (Assembly assembly in Directory.EnumerateFiles(".", "*.PlugIn.dll").Select(path => Assembly.LoadFrom(path)))
            {
                var method = FindMethodIn(assembly, namespaceName, typeName, methodName, parameters);
                if (method != null)
                {
                    return method;
                }
            }

            return null!;
        }

        protected void InvokeNamespaceClassStaticMethod(string namespaceName, string typeName, string methodName, bool throwExceptions, params object[]? parameters)
        {
            InvokeNamespaceClassStaticMethod<object>(namespaceName, typeName, methodName, throwExceptions, parameters);
        }

        protected T InvokeNamespaceClassStaticMethod<T>(string namespaceName, string typeName, string methodName, bool throwExceptions, params object[]? parameters)
        {
            var method = FindMethodInPluginAssembly(namespaceName, typeName, methodName, parameters);

            // Both checks are needed: the cached-type path can return null for an unknown method
            // while currentType is already set.
            if (method == null || currentType == null)
            {
                if (throwExceptions) throw new TypeLoadException($"Did not detect any '{plugInAssemblyName}' plugin!");
                return default!;
            }

            try
            {
                // For a void method the invocation falls through and returns default(T).
                if (method.ReturnType != typeof(void))
                {
                    return (T)method.Invoke(null, parameters)!;
                }

                method.Invoke(null, parameters);
            }
            catch (Exception)
            {
                // With throwExceptions false, failures from the plug-in method are swallowed and
                // default(T) is returned. Reflection wraps them in TargetInvocationException.
                if (throwExceptions) throw;
            }

            return default!;
        }

        Type? currentType;
        private readonly string? plugInAssemblyName;
    }
}
