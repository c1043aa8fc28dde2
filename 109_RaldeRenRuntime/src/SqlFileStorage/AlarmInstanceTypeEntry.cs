/*
 * Holds one alarm instance type row and defines its value equality. Two entries are equal when
 * name, type name, low-active flag, priority and class definition key all match and one more
 * condition holds: their Values match, or their BitNumbers match, or both lack both Value and
 * BitNumber.
 */
using System;

namespace RaldeRen.Runtime.SqlFileStorage
{
    public class AlarmInstanceTypeEntry
    {
        public const string TableName = "AlarmInstanceTypeEntries";
        public int? Id { get; set; }
        public string Name { get; set; }
        public string TypeName { get; set; }
        public Nullable<long> Value { get; set; }
        public Nullable<short> BitNumber { get; set; }
        public bool LowActive { get; set; }
        public int Priority { get; set; }
        public RaldeRen.Runtime.SqlFileStorage.Entries.ClassDefinitionEntry ClassDefinition { get; set; }

        public override bool Equals(object obj)
        {
            var other = obj as AlarmInstanceTypeEntry;
            if (other == null)
                return false;

            // Value and BitNumber are alternatives: a shared non-null Value counts as a match even
            // when the BitNumbers differ, and the reverse holds too.
            if (Name == other.Name && TypeName == other.TypeName && 
                ((Value != null && Value == other.Value) || (BitNumber != null && BitNumber == other.BitNumber) || (Value == null && other.Value == null && BitNumber == null && other.BitNumber == null)) &&
                LowActive == other.LowActive && Priority == other.Priority &&
                RaldeRen.Runtime.SqlFileStorage.Entries.ClassDefinitionEntry.Key.Create(ClassDefinition).Equals(RaldeRen.Runtime.SqlFileStorage.Entries.ClassDefinitionEntry.Key.Create(other.ClassDefinition)))
            {
                return true;
            }
            return false;
        }


        public override int GetHashCode()
        {
            // Only fields that Equals also compares go into the hash, so equal entries always get
            // equal hashes.
            return (TypeName + Name).GetHashCode() ^
                LowActive.GetHashCode() ^ Priority;
        }
    }
}
