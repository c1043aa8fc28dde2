/*
 * Creates a component's server module and its optional file manager from type names held by the
 * component. When a type cannot be resolved yet, it loads the assembly named in the
 * assembly-qualified name and tries again. TypeName gives the short class name used in the load
 * error and by DummyErrorServer.
 */
using System;
using System.Reflection;
using RaldeRen.Runtime.StorageServer;

namespace RaldeRen.Runtime.Internals.Extensions;

public static class RuntimeComponentExtension
{
    public static IServerModule CreateRuntimeServiceInstance(this IRuntimeComponent component)
    {
        var type = Type.GetType(component.TypeFullName);
        if (type == null)
        {
            // When the lookup fails, the second comma-separated part names the assembly, so
            // Ns.MyServer, MyAsm loads MyAsm.dll. The lookup is then retried once.
            var assemblyFileName = GetAssemblyFileName(component.TypeFullName);
            if (assemblyFileName != null)
            {
                Assembly.LoadFrom(assemblyFileName);
                type = Type.GetType(component.TypeFullName);
            }

            if (type == null)
            {
                throw new TypeLoadException($"component {component.TypeName()}, type: {component.TypeFullName}");
            }
        }

        // The cast throws if the type does not implement IServerModule, and creating the instance
        // needs a parameterless constructor.
        return (IServerModule)Activator.CreateInstance(type);
    }

    public static string TypeName(this IRuntimeComponent component)
    {
        // For example, A.B.MyServer, MyAsm is cut at the first comma and then at the last dot,
        // which gives MyServer.
        var fullTypeName = component.TypeFullName;
        if(component.TypeFullName.Contains(","))
        {
            fullTypeName = component.TypeFullName.Split(',')[0];
        }
        var typeNames = fullTypeName.Split('.');
        return typeNames[typeNames.Length - 1];
    }

    /// <summary>
    /// Unlike the server loader, an empty name or an unresolved type gives null instead of an
    /// exception.
    /// </summary>
    public static IStorageHandler? CreateFileManagerInstance(this IRuntimeComponent component)
    {
        if (string.IsNullOrEmpty(component.FileManagerTypeFullName))
        {
            return null;
        }

        var type = Type.GetType(component.FileManagerTypeFullName);
        if (type == null)
        {
            var assemblyFileName = GetAssemblyFileName(component.FileManagerTypeFullName);
            if (assemblyFileName != null)
            {
                Assembly.LoadFrom(assemblyFileName);
                type = Type.GetType(component.FileManagerTypeFullName);
            }
        }

        if (type != null)
        {
            return (IStorageHandler)Activator.CreateInstance(type);
        }

        return null;
    }

    public static string? GetAssemblyFileName(this string typeFullQualifiedName)
    {
        var splitTypeInfos = typeFullQualifiedName.Split(',');
        // A name without a comma gives null, and only the part after the first comma is used.
        return (splitTypeInfos.Length >= 2) ? (splitTypeInfos[1].Trim() + ".dll") : null;
    }
}
