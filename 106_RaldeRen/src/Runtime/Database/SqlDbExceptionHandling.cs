/*
 * Outcomes that HandleSqlException returns for a database exception; Ignore is the zero value.
 */
namespace RaldeRen.Runtime.Database
{
    public enum SqlDbExceptionHandling
    {
        Ignore,
        ReCreateDb,
        DataLost,
        Unknown
    }
}
