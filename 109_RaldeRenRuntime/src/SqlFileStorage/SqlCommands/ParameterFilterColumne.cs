/*
 * Pairs a column name with a flag telling whether the column is numeric.
 */
namespace RaldeRen.Runtime.SqlFileStorage.SqlCommands
{
    public class ParameterFilterColumne
    {
        public bool Numeric { get; set; }
        public string Name { get; set; }
    }
}
