/*
 * Stores a group definition (full name, checksum, system-localized name) and a nested Key that
 * identifies a group by its full name and system-localized name. The Key's Checksum is the hash of
 * both names joined, computed once in Create after the fields are set.
 */
using System;

namespace RaldeRen.Runtime.SqlFileStorage.Entries
{
    public class GroupDefinitionEntry
    {
        public const String TableName = "GroupDefinitionEntries";

        public int? Id { get; set; }
        public string FullName { get; set; }
        public int Checksum { get; set; }
        public string SystemLocalizedName { get; set; }

        public class Key
        {
            public string FullName { get; private set; }
            public int Checksum { get; private set; }
            public string SystemLocalizedName { get; private set; }

            protected Key() { }

            public static Key Create(string fullName, string systemLocalizedName)
            {
                var @this = new Key
                {
                    FullName = fullName,
                    SystemLocalizedName = systemLocalizedName
                };

                // Must run after the initializer, because GetHashCode reads FullName and
                // SystemLocalizedName.
                @this.Checksum = @this.GetHashCode();

                return @this;
            }

            #region Overrides of Object

            public override Boolean Equals(Object obj)
            {
                var key = obj as Key;

                if (key == null)
                {
                    return false;
                }

                // Checksum is compared first as a quick mismatch test; equal checksums alone are
                // not enough, so both names are still compared.
                if (Checksum == key.Checksum && FullName == key.FullName && SystemLocalizedName == key.SystemLocalizedName)
                {
                    return true;
                }

                return false;
            }


            public override Int32 GetHashCode()
            {
                return (FullName + SystemLocalizedName).GetHashCode();
            }

            #endregion
        }
    }
}
