/*
 * Represents a stored definition row that belongs to a group definition and carries parameter
 * definitions, plus a nested Key that identifies a definition by its name, system-localized name
 * and text, and its group. Unlike the other keys in these entries, Key.Checksum is not stored but
 * recomputed from GetHashCode on each read.
 */
using System;

namespace RaldeRen.Runtime.SqlFileStorage.Entries
{
    public class DefinitionEntry
    {
        public const string TableName = "DefinitionEntries";
        public const string PKColumnName = nameof(Id);
        public const string FkColumnName = "GroupDefinition_Id";

        private ParameterDefinitionEntry[] parameterDefinitions;

        public int? Id { get; set; }
        public int Type { get; set; }
        public string Name { get; set; }
        public int Checksum { get; set; }
        public string LocalizableName { get; set; }
        public string LocalizableText { get; set; }
        public string SystemLocalizedName { get; set; }
        public string SystemLocalizedText { get; set; }
        public virtual GroupDefinitionEntry GroupDefinition { get; set; }

        public ParameterDefinitionEntry[] ParameterDefinitions
        {
            // Returns a new empty array when none was assigned, so callers can enumerate without a
            // null check; that empty array is not stored.
            get => parameterDefinitions ?? new ParameterDefinitionEntry[0];
            set => parameterDefinitions = value;
        }

        public class Key
        {
            public string Name { get; private set; }
            public string SystemLocalizedName { get; private set; }
            public string SystemLocalizedText { get; private set; }
            public GroupDefinitionEntry GroupDefinition { get; private set; }

            public int Checksum => GetHashCode();

            protected Key() { }

            public static Key Create(string name,
                                     string systemLocalizedName,
                                     string systemLocalizedText,
                                     GroupDefinitionEntry groupDefinition)
            {
                return new Key
                {
                    Name = name,
                    SystemLocalizedName = systemLocalizedName,
                    SystemLocalizedText = systemLocalizedText,
                    GroupDefinition = groupDefinition
                };
            }

            #region Overrides of Object

            public override Boolean Equals(Object obj)
            {
                var key = obj as Key;

                // GroupDefinitionEntry does not override Equals, so the groups match only when
                // both keys reference the same group instance. GroupDefinition must be non-null,
                // since both Equals and Checksum dereference it.
                return key != null
                       && Checksum == key.Checksum
                       && Name == key.Name
                       && GroupDefinition.Equals(key.GroupDefinition)
                       && SystemLocalizedName == key.SystemLocalizedName
                       && SystemLocalizedText == key.SystemLocalizedText;
            }

            public override Int32 GetHashCode()
            {
                // Mixes in the group's FullName and SystemLocalizedName, so keys with equal
                // strings but different group objects can share a hash and still differ under
                // Equals.
                return (Name + SystemLocalizedName + GroupDefinition.FullName + GroupDefinition.SystemLocalizedName + SystemLocalizedText).GetHashCode();
            }

            #endregion
        }
    }
}
