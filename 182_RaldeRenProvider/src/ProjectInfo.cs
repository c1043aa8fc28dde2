using System;
using MelveLor.PDB;

namespace RaldeRen.Provider
{
    /// <summary>
    /// Name, kind and database version of an open project, read from the communicator's project info.
    /// </summary>
    public class ProjectInfo
    {
        internal ProjectInfo(IProjectInfo info)
        {
            this.Name = info?.ProjectName;
            this.Path = info?.ProjectPath;
            Version version;
            this.DbVersion = Version.TryParse(info?.DBVersion, out version) ? version : new Version(0, 0);
            this.DbType = info == null ? ProjectFileTypes.Unknown
                : info.DatabaseType == DatabaseTypes.Xml ? ProjectFileTypes.Xml
                : info.DatabaseType == DatabaseTypes.MDB ? ProjectFileTypes.Mdb
                : ProjectFileTypes.Unknown;
            // A client project is opened by the client development tools; single and server
            // projects by the server development tools.
            this.ProjectType = info != null && info.ProjectType == global::MelveLor.PDB.ProjectTypes.Client
                ? global::MelveLor.ProjectTypes.ClientDevelopment
                : global::MelveLor.ProjectTypes.ServerDevelopment;
        }

        public string Name { get; }

        public string Path { get; }

        public global::MelveLor.ProjectTypes ProjectType { get; }

        public Version DbVersion { get; }

        public ProjectFileTypes DbType { get; }
    }
}
