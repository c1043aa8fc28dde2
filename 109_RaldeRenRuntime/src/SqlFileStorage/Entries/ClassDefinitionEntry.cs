/*
 * Holds one stored class definition row (name, acknowledge mode, checksum and localized state
 * texts) and a nested Key that compares class definitions by name and system-localized name. A Key
 * is built either around an existing entry or from two plain strings. Its Checksum is the string
 * hash of both names joined, taken once when the Key is created.
 */
using System;

namespace RaldeRen.Runtime.SqlFileStorage.Entries
{
    public class ClassDefinitionEntry
    {
        public const string TableName = "ClassDefinitionEntries";

        public int? Id { get; set; }
        public string Name { get; set; }
        public int AcknowledgeMode { get; set; }
        public int Checksum { get; set; }
        public string SystemLocalizedName { get; set; }
        public string SystemLocalizedStateTextActive { get; set; }
        public string SystemLocalizedStateTextActiveAcknowledged { get; set; }
        public string SystemLocalizedStateTextInactive { get; set; }
        public string SystemLocalizedStateTextAcknowledgedInactive { get; set; }
        public string SystemLocalizedStateTextCleared { get; set; }

        public class Key
        {
            /// <summary>
            /// When set, Name and SystemLocalizedName read through this entry on every access; the
            /// name and systemLocalizedName fields serve keys built from strings.
            /// </summary>
            private ClassDefinitionEntry definitionEntry;
            private string name;
            private string systemLocalizedName;

            public string Name => definitionEntry?.Name ?? name;
            public int Checksum { get; private set; }
            public string SystemLocalizedName => definitionEntry?.SystemLocalizedName ?? systemLocalizedName;

            protected Key() { }

            public static Key Create(ClassDefinitionEntry definitionEntry)
            {
                var instance = new Key
                {
                    definitionEntry = definitionEntry
                };

                // Checksum is fixed here, so later changes to the wrapped entry's names alter Name
                // and SystemLocalizedName but not Checksum.
                instance.Checksum = instance.GetHashCode();
                return instance;
            }

            public static Key Create(string name, string systemLocalizedName)
            {
                var instance = new Key
                {
                    name = name,
                    systemLocalizedName = systemLocalizedName
                };

                instance.Checksum = instance.GetHashCode();
                return instance;
            }

            #region Overrides of Object

            public override bool Equals(object obj)
            {
                var key = obj as Key;
                if (key == null)
                {
                    return false;
                }

                if (Checksum == key.Checksum && Name == key.Name && SystemLocalizedName == key.SystemLocalizedName)
                {
                    return true;
                }

                return false;
            }

            public override Int32 GetHashCode()
            {
                // Joining before hashing gives ("ab", "c") and ("a", "bc") the same hash; Equals
                // still tells them apart by comparing each name. A null name adds nothing to the
                // joined string.
                return (Name + SystemLocalizedName).GetHashCode();
            }

            #endregion
        }
    }
}
