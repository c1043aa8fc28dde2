/*
 * Describes a stored event by name and category, with its parameter definitions, and supplies a
 * nested Key for looking events up by the same two values. Both EventEntry and Key compare name
 * and category, while Key hashes on the name alone.
 */
using System;

namespace RaldeRen.Runtime.SqlFileStorage.Entries
{
    public class EventEntry
    {
        public const string TableName = "EventEntries";
        public const string PkColumnName = nameof(Id);
        public const string FkCategoryColumnName = "CategoryEntry_Id";
        
        private ParameterDefinitionEntry[] parameterDefinitions;

        public int? Id { get; set; }
        public string Name { get; set; }
        public string SystemLocalizedName { get; set; }
        public string SystemLocalizedText { get; set; }
        public CategoryEntry Category { get; set; }

        public ParameterDefinitionEntry[] ParameterDefinitions
        {
            // An unset list reads as a fresh empty array on each call.
            get => parameterDefinitions ?? new ParameterDefinitionEntry[0];
            set => parameterDefinitions = value;
        }

        #region Overrides of Object

        public override Boolean Equals(Object obj)
        {
            var entry = obj as EventEntry;
            if (entry == null)
            {
                return false;
            }

            // Category must be non-null on this entry, since its Equals is called directly; the
            // other entry's Category is passed as the argument.
            if (Name == entry.Name && Category.Equals(entry.Category))
            {
                return true;
            }

            return false;
        }

        #endregion

        public class Key
        {
            public string Name { get; private set; }
            public CategoryEntry Category { get; private set; }

            protected Key() { }

            public static Key Create(String name, CategoryEntry categoryEntry)
            {

                return new Key
                {
                    Name = name,
                    Category = categoryEntry
                };
            }

            #region Overrides of Object

            public override bool Equals(object obj)
            {
                var key = obj as Key;
                if (key == null)
                {
                    return false;
                }

                // GetHashCode uses the name only, so it stays consistent with this comparison.
                return Name == key.Name && Category.Equals(key.Category);
            }

            public override int GetHashCode()
            {
                // A null name hashes to 0, so all keys without a name share one hash.
                return Name?.GetHashCode() ?? 0;
            }

            #endregion
        }

    }
}
