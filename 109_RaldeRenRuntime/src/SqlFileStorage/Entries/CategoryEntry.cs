/*
 * Holds one category row and a lookup key, and the equality of both rests on FullName alone.
 */
namespace RaldeRen.Runtime.SqlFileStorage.Entries
{
    /// <summary>
    /// A logging category row (table CategoryEntries) that the logging events point at by CategoryEntry_Id.
    /// </summary>
    public class CategoryEntry
    {
        public const string TableName = "CategoryEntries";
        public const string PkColumnName = nameof(Id);

        public int? Id { get; set; }
        public string FullName { get; set; }
        public string SystemLocalizedName { get; set; }

        /// <summary>
        /// Id is ignored, so a stored row and a new unsaved entry with the same FullName are equal.
        /// Two null names are equal and both hash to 0.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is CategoryEntry entry && FullName == entry.FullName;
        }

        public override int GetHashCode()
        {
            return FullName?.GetHashCode() ?? 0;
        }

        public class Key
        {
            public string FullName { get; private set; }

            /// <summary>
            /// The protected constructor leaves Create as the way to build a key outside
            /// subclasses.
            /// </summary>
            protected Key() { }

            public static Key Create(string fullName)
            {
                return new Key { FullName = fullName };
            }

            public override bool Equals(object obj)
            {
                return obj is Key key && FullName == key.FullName;
            }

            public override int GetHashCode()
            {
                return FullName?.GetHashCode() ?? 0;
            }
        }
    }
}
