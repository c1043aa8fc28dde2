/*
 * Moves a variable's OPC UA access rights between a DataRow's options column and a separate editor
 * column. AddColumnToTable and AddToConfiguration prepare the table and its editor entry.
 * GetOPCUAAccessRights unpacks bits 5..7 into that column, and SetOPCUAAccessRights packs the
 * column back while keeping the other option bits. The row needs both columns before either call,
 * and edits to one column do not reach the other until the matching method runs.
 */
using System;
using System.Data;
using System.Globalization;
using MelveLor.PDB;
using MelveLor.PDB.Collections;
using MelveLor.PDB.Helper;

namespace MelveLor.Development.Helper
{
    /// <summary>
    /// The OPC UA access rights of a variable, kept in bits 5..7 of its Options value and shown in
    /// the editor column OPCUAAccessRights (an AccessRights value).
    /// </summary>
    public static partial class OPCUAAccessRightsHelper
    {
        public const string ColumnName = "OPCUAAccessRights";
        private const int FirstBit = 5;
        /// <summary>
        /// Mask is 0xE0 (bits 5, 6 and 7), so a rights value wider than three bits loses its upper
        /// bits on write.
        /// </summary>
        private const int Mask = 0x7 << FirstBit;

        public static void AddColumnToTable(DataTable table)
        {
            if (!table.Columns.Contains(ColumnName))
            {
                table.Columns.Add(ColumnName, typeof(int)).DefaultValue = (int)AccessRights.ReadWrite;
            }
        }

        public static void AddToConfiguration(ConfigurationDictionary configuration, NodeTypes nodeType, ResourceHelper resTexts)
        {
            ConfigurationEntry entry = configuration.AddVisibleConfigurationEntry(ColumnName, FieldType.Enumeration, "Item.Column." + ColumnName);
            foreach (AccessRights right in new[] { AccessRights.Read, AccessRights.Write, AccessRights.ReadWrite })
            {
                entry.EnumerationValues.Add((int)right, resTexts.GetText("AccessRights.Enum." + (int)right));
            }
        }

        /// <summary>Reads the rights from the options column into OPCUAAccessRights.</summary>
        public static void GetOPCUAAccessRights(DataRow row, string optionsColumn)
        {
            int options = row[optionsColumn] is DBNull ? 0 : Convert.ToInt32(row[optionsColumn], CultureInfo.InvariantCulture);
            int rights = (options & Mask) >> FirstBit;
            // Stored rights of zero read back as ReadWrite: options 0x10 gives rights 0, and the
            // column shows ReadWrite.
            row[ColumnName] = rights == 0 ? (int)AccessRights.ReadWrite : rights;
        }

        /// <summary>Writes OPCUAAccessRights back into the options column.</summary>
        public static void SetOPCUAAccessRights(DataRow row, string optionsColumn)
        {
            int options = row[optionsColumn] is DBNull ? 0 : Convert.ToInt32(row[optionsColumn], CultureInfo.InvariantCulture);
            int rights = row[ColumnName] is DBNull ? (int)AccessRights.ReadWrite : Convert.ToInt32(row[ColumnName], CultureInfo.InvariantCulture);
            // Example: options 0x1F with rights 2 gives 0x1F | 0x40 = 0x5F, and bits outside the
            // mask stay unchanged.
            row[optionsColumn] = (options & ~Mask) | ((rights << FirstBit) & Mask);
        }
    }
}
