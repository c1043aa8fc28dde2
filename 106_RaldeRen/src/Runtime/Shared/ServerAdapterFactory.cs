/*
 * Picks the server assembly that matches a project file format, loads it and creates its
 * RaldeRen.Runtime.ServerAdapter type by reflection. The type comes either from a file in given
 * directories or from an assembly-qualified name. Every created adapter passes through
 * HandleRuntimeAdapterResult, which stores it in the static RuntimeAdapter for every format except
 * MdbDatabase. FindRemoteServerAdapter instead returns a proxy to an adapter registered with a
 * channel manager.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using RaldeRen.Communication;
using RaldeRen.Communication.NetCommand;
using RaldeRen.Communication.NetCommands.Builder;
using RaldeRen.ProjectFileModel;
using RaldeRen.Runtime;

namespace RaldeRen.Runtime.Shared
{
    public static class ServerAdapterFactory
    {
        private const string ServerAssemblyName = "SybeRen.Server.Core";

        private const string MdbServerAssemblyName = "SybeRen.Server.Core.Mdb";

        private const string ServerAdapterClassName = "RaldeRen.Runtime.ServerAdapter";

        public static readonly Version Version73 = new Version(7, 3, 0, 0);

        public static string SearchForRuntimeServerDir(string[] searchDirs, string version)
        {
            foreach (string searchDir in searchDirs)
            {
                // In each directory the core assembly is preferred and the Mdb assembly is the
                // fallback; the first file whose runtime version string equals version decides the
                // result.
                FileInfo runtimeFileName = new FileInfo(Path.Combine(searchDir, "SybeRen.Server.Core.dll"));
                if (!runtimeFileName.Exists)
                {
                    runtimeFileName = new FileInfo(Path.Combine(searchDir, "SybeRen.Server.Core.Mdb.dll"));
                }
                if (runtimeFileName.Exists)
                {
                    // LoadFrom loads every candidate checked here into the process, even one whose
                    // version does not match, and an assembly cannot be unloaded from its
                    // AppDomain.
                    string serverVersion = Assembly.LoadFrom(runtimeFileName.FullName).GetRuntimeVersion();
                    if (serverVersion == version)
                    {
                        return runtimeFileName.DirectoryName;
                    }
                }
            }
            throw new FileNotFoundException("Failed to load project server.", "SybeRen.Server.Core.dll");
        }

        public static IServerAdapter RuntimeAdapter { get; private set; }

        public static IServerAdapter LoadServer(ProjectFileType projectFileType, params string[] searchDirs)
        {
            string assemblyName = GetAssemblyName(projectFileType);
            foreach (string searchDir in searchDirs)
            {
                FileInfo runtimeFileName = new FileInfo(Path.Combine(searchDir, assemblyName + ".dll"));
                // Only the first directory holding the file is used. If the type is missing there,
                // CreateInstance returns null and null is returned without trying later
                // directories.
                if (runtimeFileName.Exists)
                {
                    Assembly runtimeAssembly = Assembly.LoadFrom(runtimeFileName.FullName);
                    if (runtimeAssembly != null)
                    {
                        return projectFileType.HandleRuntimeAdapterResult(() => runtimeAssembly.CreateInstance("RaldeRen.Runtime.ServerAdapter"));
                    }
                }
            }
            throw new TypeLoadException("Failed to load RaldeRen.Runtime.ServerAdapter from " + assemblyName + ".");
        }

        public static IServerAdapter LoadServerFromGAC(ProjectFileType projectFileType)
        {
            string runtimeAssemblyName = GetAssemblyName(projectFileType);
            // The type name borrows version, culture and key from the executing assembly, so only
            // a server assembly with that same identity matches. throwOnError false turns a failed
            // lookup into null and then the TypeLoadException below.
            string clrType = Assembly.GetExecutingAssembly().ExpandToFullQualifiedTypeName("RaldeRen.Runtime.ServerAdapter", runtimeAssemblyName);
            Type type = Type.GetType(clrType, throwOnError: false);
            if (type != null)
            {
                return projectFileType.HandleRuntimeAdapterResult(() => Activator.CreateInstance(type));
            }
            throw new TypeLoadException("Failed to load RaldeRen.Runtime.ServerAdapter from " + runtimeAssemblyName + ".");
        }

        private static string GetAssemblyName(ProjectFileType projectFileType)
        {
            // The four XML and binary formats map to the core assembly and MdbDatabase to the Mdb
            // one; any other value throws InvalidDataException.
            switch (projectFileType)
            {
                case ProjectFileType.XmlProjectFile:
                case ProjectFileType.XmlProjectFileCrypted:
                case ProjectFileType.ZippedXmlProjectFiles:
                case ProjectFileType.BinaryHexEncoded:
                    return "SybeRen.Server.Core";
                case ProjectFileType.MdbDatabase:
                    return "SybeRen.Server.Core.Mdb";
                default:
                    throw new InvalidDataException("ProjectFile does not have a valid format!");
            }
        }

        internal static IServerAdapter HandleRuntimeAdapterResult(this ProjectFileType projectFileType, Func<object> createAdapter)
        {
            // The as cast gives null when the created object is not an IServerAdapter.
            IServerAdapter serverAdapter = createAdapter() as IServerAdapter;
            // RuntimeAdapter holds only the adapter from the latest load, and a load for
            // MdbDatabase clears it.
            if (projectFileType != ProjectFileType.MdbDatabase)
            {
                RuntimeAdapter = serverAdapter;
            }
            else
            {
                RuntimeAdapter = null;
            }
            return serverAdapter;
        }

        public static IServerAdapter FindRemoteServerAdapter(this ChannelManagerClient client, Guid projectGuid)
        {
            ChannelInfo[] channelInfos = client.GetChannelInfos();
            Uri uri = ServiceUri.Create<IServerAdapter>(projectGuid, Version73);
            if (channelInfos.Any((ChannelInfo channelInfo) => channelInfo.ChannelUri == uri))
            {
                return ProxyBuilder.CreateProxy<IServerAdapter>(projectGuid.ToString());
            }
            return null;
        }
    }
}
