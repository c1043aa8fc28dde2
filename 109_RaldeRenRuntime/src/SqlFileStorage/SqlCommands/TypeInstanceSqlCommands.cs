/*
 * Builds a command that adds an alarm instance type row only when no equal row exists and then
 * selects the matching Id. The class definition must already be stored, since its Id is part of
 * both the row and the match.
 */
using RaldeRen.Runtime.SqlFileStorage.Entries;
using System.Data.Common;

namespace RaldeRen.Runtime.SqlFileStorage.SqlCommands
{
    public static class TypeInstanceSqlCommands
    {
        /// <summary>
        /// Rows match on name, on type name (where both nulls count as equal), and on either an
        /// equal non-null Value or an equal non-null BitNumber. LowActive, Priority and class
        /// definition Id must match exactly.
        /// </summary>
        private const string TypeInstanceEqualityWhereClause = " WHERE Name = (@name) " +
            "AND (TypeName IS NULL AND @typeName IS NULL  OR  TypeName = (@typeName)) " +
            "AND (Value IS NOT NULL AND (@value) IS NOT NULL  AND  Value = (@value) " +
            "      OR BitNumber IS NOT NULL AND (@bitNumber) IS NOT NULL  AND  BitNumber = (@bitNumber)) " +
            "AND LowActive = (@lowActive)  AND Priority = (@priority)  AND ClassDefinition_Id = (@classDefinition_Id) ";

        private const string InsertTypeInstanceCommandText =
            "INSERT INTO AlarmInstanceTypeEntries (Name, TypeName, Value, BitNumber, LowActive, Priority, ClassDefinition_Id) " +
            "SELECT (@name), (@typeName), (@value), (@bitNumber), (@lowActive), (@priority), (@classDefinition_Id) " +
            "WHERE NOT EXISTS " +
            "    (SELECT 1 FROM AlarmInstanceTypeEntries" + TypeInstanceEqualityWhereClause + "); " +
            "SELECT Id FROM AlarmInstanceTypeEntries" + TypeInstanceEqualityWhereClause + "; ";

        public static DbCommand GetInsertAlarmTypeInstanceCommand(this DbConnection connection, AlarmInstanceTypeEntry instanceType)
        {
            DbCommand cmd = connection.CreateCommand(InsertTypeInstanceCommandText);
            cmd.Parameters.AddWithValue("@name", instanceType.Name);
            cmd.Parameters.AddWithValue("@typeName", instanceType.TypeName);
            cmd.Parameters.AddWithValue("@value", instanceType.Value);
            cmd.Parameters.AddWithValue("@bitNumber", instanceType.BitNumber);
            cmd.Parameters.AddWithValue("@lowActive", instanceType.LowActive);
            cmd.Parameters.AddWithValue("@priority", instanceType.Priority);
            // ClassDefinition must be set and already carry its database Id.
            cmd.Parameters.AddWithValue("@classDefinition_Id", instanceType.ClassDefinition.Id);
            return cmd;
        }
    }
}
