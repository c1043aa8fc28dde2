/*
 * Deduplicates text table entries: AddOnce reuses a matching entry from an in-memory list or
 * appends a new one, and the SQL text inserts a row only when no row with the same hash and text
 * exists, then selects that row's id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RaldeRen.Runtime.SqlFileStorage.Entries;

namespace RaldeRen.Runtime.SqlFileStorage.Extensions
{
    public static class TextTableEntryExtensions
    {
        private const string InsertTextCommandText = "INSERT INTO TextTableEntries(HashCode, Text) " +
            "SELECT (@hashcode), (@text) WHERE NOT EXISTS " +
            "    (SELECT 1 FROM TextTableEntries " +
            "     WHERE HashCode = (@hashcode) AND Text = (@text)); " +
            "SELECT Id FROM TextTableEntries WHERE HashCode = (@hashcode) AND Text = (@text);";

        public static TextTableEntry AddOnce(this IList<TextTableEntry> list, string text)
        {
            if (text != null)
            {
                var textEntry = new TextTableEntry(text);

                // SingleOrDefault throws if the list holds more than one match; a list filled only
                // through AddOnce holds at most one.
                TextTableEntry existingEntry = list.SingleOrDefault(txt => txt.Equals(textEntry));

                if (existingEntry != null)
                {
                    return existingEntry;
                }

                list.Add(textEntry);
                return textEntry;
            }
            // Null text adds nothing and returns null.
            return null;
        }


    }
}
