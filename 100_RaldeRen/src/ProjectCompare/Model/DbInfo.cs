/*
 * Copies the database version and database type from a left and a right project into get-only
 * properties when constructed, so the four values stay fixed afterwards.
 */
using System;
using RaldeRen.Provider;

namespace RaldeRen.ProjectCompare.Model
{
    public class DbInfo
    {
        public DbInfo(ProjectInfo left, ProjectInfo right)
        {
            this.DbVersionLeft = left.DbVersion;
            this.DbTypeLeft = left.DbType;
            this.DbVersionRight = right.DbVersion;
            this.DbTypeRight = right.DbType;
        }

        public System.Version DbVersionLeft { get; }
        public ProjectFileTypes DbTypeLeft { get; }
        public System.Version DbVersionRight { get; }
        public ProjectFileTypes DbTypeRight { get; }
    }
}
