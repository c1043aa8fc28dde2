/*
 * Schema version numbers; Current is set to V2, so Current equals 2.
 */
namespace RaldeRen.Runtime.SqlFileStorage
{
    public static class SchemaVersions
    {
        public const int V1 = 1;
        public const int V2 = 2;
        public const int Current = V2;
    }
}
