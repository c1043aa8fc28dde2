/*
 * Describes a stored trend by name, system-localized text and value type, with a nested Key that
 * identifies a trend by those same three strings.
 */
using System;
using System.ComponentModel;

namespace RaldeRen.Runtime.SqlFileStorage.Entries
{
    internal class TrendEntry
    {
        public const string TableName = "TrendEntries";

        public Int32? Id { get; set; }

        public string Name { get; set; }

        public string SystemLocalizedText { get; set; }

        public string ValueTypeName { get; set; }

        public class Key
        {
            [DefaultValue(null)]
            public string Name { get; private set; }

            [DefaultValue(null)]
            public string SystemLocalizedText { get; private set; }

            [DefaultValue(null)]
            public string ValueTypeName { get; private set; }

            protected Key() { }

            public static Key Create(string name, string systemLocalizedText, string valueTypeName)
            {
                return new Key
                {
                    Name = name,
                    SystemLocalizedText = systemLocalizedText,
                    ValueTypeName = valueTypeName
                };
            }

            #region Overrides of Object
            public override Boolean Equals(Object obj)
            {
                var key = obj as Key;
                if (key == null)
                {
                    return false;
                }

                // All three strings must match exactly; null equals only null.
                if (Name == key.Name && SystemLocalizedText == key.SystemLocalizedText && ValueTypeName == key.ValueTypeName)
                {
                    return true;
                }

                return false;
            }

            public override Int32 GetHashCode()
            {
                // Joining before hashing gives ("ab", "c", "x") and ("a", "bc", "x") the same
                // hash; Equals still separates them, and a null part adds nothing to the joined
                // string.
                return (Name + SystemLocalizedText + ValueTypeName).GetHashCode();
            }
            #endregion
        }
    }
}
