using System;

namespace RaldeRen.ProjectFileModel
{
    public static class DBVersion
    {
        public const int MajorProductVersion = 7;
        public const int MinorProductVersion = 3;

        /// <summary>
        /// This points at the newest version constant, so adding a version means updating this
        /// property as well.
        /// </summary>
        public static Version Version => Version7_3_3;

        /// <summary>
        /// Revision numbers increase within product version 7.3, and only the last one is current.
        /// </summary>
        public static readonly Version Version7_3_0 = new Version(MajorProductVersion, MinorProductVersion, 0, 1);//Umbenennung Projekt- und Systemname gemäß Version 7.2, Aliass erweitert
        public static readonly Version Version7_3_1 = new Version(MajorProductVersion, MinorProductVersion, 1, 0);//change log constants into settings to be able to change them at runtim
        public static readonly Version Version7_3_2 = new Version(MajorProductVersion, MinorProductVersion, 2, 0);

        public static readonly Version Version7_3_3 = new Version(MajorProductVersion, MinorProductVersion, 3, 0);//initial split reach/content file definition into two files: ReachDefinitionFile, ContentDefinitionFile
    }
}
