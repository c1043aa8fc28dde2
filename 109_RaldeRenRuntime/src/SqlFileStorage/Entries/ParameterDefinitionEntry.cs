/*
 * Defines the parameters referenced by definitions and events and holds their stored values.
 * ParameterDefinitionEntry derives its Checksum from its text fields, its system-localized value
 * and an optional parent checksum, and uses that Checksum as its hash. ParameterValueEntry links a
 * value with quality and timestamp to its definition, localized texts and an optional parent
 * value.
 */
using System;
using RaldeRen.Runtime.SqlFileStorage.Extensions;

namespace RaldeRen.Runtime.SqlFileStorage.Entries
{
    public class ParameterDefinitionEntry  
    {
        public const string TableName = "ParameterDefinitionEntries";


        public int Id { get; set;}
        public int? PIndex { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Only UpdateChecksum assigns this, so it stays 0 until that method runs.
        /// </summary>
        public int Checksum { get; private set; }
        public string ParameterTypeName { get; set; }
        public string ValueSourceKey { get; set; }
        public bool AvoidCache { get; set; }
        public string TextGroupFullName { get; set; }
        public bool UTC { get; set; }

        public bool UseUnitConversion
        {
            // UseUnitConversion and UTC share one value; setting either changes both.
            get => UTC;
            set => UTC = value;
        }

        public string TypeName { get; set; }
        public string LocalizableName { get; set; }
        public string SystemLocalizedName { get; set; }
        public virtual ObjectValueEntry SystemLocalizedValue { get; set; }

        internal int Deeps { get; set; }
        internal int ParentChecksum { get; set; }

        #region Overrides of Object

        public override Boolean Equals(Object obj)
        {
            var entry = obj as ParameterDefinitionEntry;
            if (entry == null)
            {
                return false;
            }

            // Both Checksum and ParentChecksum take part, so equal fields under different parents
            // do not match.
            if (Checksum == entry.Checksum
                && ParentChecksum == entry.ParentChecksum
                && Name == entry.Name
                && TypeName == entry.TypeName
                && ParameterTypeName == entry.ParameterTypeName
                && TextGroupFullName == entry.TextGroupFullName
                && ValueSourceKey == entry.ValueSourceKey
                && LocalizableName == entry.LocalizableName
                && SystemLocalizedName == entry.SystemLocalizedName
                && SystemLocalizedValue.IsEqualTo(entry.SystemLocalizedValue))
            {
                return true;
            }

            return false;
        }

        public override Int32 GetHashCode()
        {
            return Checksum;
        }

        #endregion


        /// <summary>
        /// Call after all compared fields and ParentChecksum are set, since Equals and GetHashCode
        /// rely on the stored result.
        /// </summary>
        public void UpdateChecksum()
        {
            var name = (Name + TypeName + ParameterTypeName + TextGroupFullName + ValueSourceKey + LocalizableName + SystemLocalizedName + SystemLocalizedValue.GetString()).GetHashCode();
            // With a positive parent checksum the own hash is scaled and mixed in: own hash 10 and
            // ParentChecksum 5 give 10 * 397 = 3970, then 3970 ^ 5 = 3975. A parent checksum of 0
            // or below leaves the own hash unchanged.
            Checksum = ParentChecksum > 0 ? name * 397 ^ ParentChecksum : name;
        }
    }

    public class ParameterValueEntry
    {
        public const string TableName = "ParameterEntries";

        public int? Id { get; set; }
        public ParameterValueEntry Parent { get; set; }
        public string LocalizableTextKey { get; set; }

        // Value specific
        public long? Timestamp { get; set; }
        public short? Quality { get; set; }

        public int? Language { get; set; }

        #region Value

        public virtual ObjectValueEntry Value { get; set; }

        #endregion

        public virtual ParameterDefinitionEntry ParameterDefinition { get; set; }

        public virtual TextTableEntry LocalizedName { get; set; }

        public virtual TextTableEntry LocalizedText { get; set; }

        public string TypeName
        {
            // TypeName reads and writes LocalizableTextKey.
            get => LocalizableTextKey;
            set => LocalizableTextKey = value;
        }
    }
}
