/*
 * Describes the configuration entries a project server offers, with a key, localized descriptions,
 * versions and flags, in string, dword, boolean, enum and bit field kinds. Each kind converts,
 * through an explicit operator, to its matching Rem type: the operator fills the kind's own
 * fields, then CopyPropertiesTo adds the shared ones. Enum and bit field members convert one by
 * one through their own operators.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Serialization;

namespace RaldeRen.RuntimeManagement
{
    /// <summary>
    /// Holds the fields shared by all entry kinds; the setters and collections suit
    /// deserialization.
    /// </summary>
    public abstract class ProjectServerEntryDescription
    {
        public bool ProjectRegistration { get; set; }

        public Collection<LocalizedDescription> Descriptions { get; set; } = new Collection<LocalizedDescription>();

        public string Key { get; set; }

        public Collection<ProjectServerVersion> Versions { get; set; } = new Collection<ProjectServerVersion>();

        public bool ReadOnly { get; set; }

        /// <summary>
        /// ToArray makes new arrays, so later changes to these collections do not reach rem, though
        /// the elements are the same objects.
        /// </summary>
        protected void CopyPropertiesTo(RemProjectServerEntryDescription rem)
        {
            rem.ProjectRegistration = this.ProjectRegistration;
            // A null Descriptions collection gives a null array instead of an exception.
            rem.Descriptions = this.Descriptions?.ToArray();
            rem.Key = this.Key;
            rem.ReadOnly = this.ReadOnly;
            rem.Versions = this.Versions.ToArray();
        }
    }

    public class StringProjectServerEntryDescription : ProjectServerEntryDescription
    {

        public string Default { get; set; }

        public StringSourceType SourceType { get; set; }

        /// <summary>
        /// Fills the string-specific fields and then the shared ones; the result is typed as the
        /// base Rem description.
        /// </summary>
        public static explicit operator RemProjectServerEntryDescription(StringProjectServerEntryDescription stringProjectServerEntryDescription)
        {
            var newRem = new RemStringProjectServerEntryDescription
            {
                Default = stringProjectServerEntryDescription.Default,
                SourceType = stringProjectServerEntryDescription.SourceType
            };
            stringProjectServerEntryDescription.CopyPropertiesTo(newRem);
            return newRem;
        }
    }

    public class DwordProjectServerEntryDescription : ProjectServerEntryDescription
    {
        public uint Minimum { get; set; }

        public uint Maximum { get; set; }

        public uint Default { get; set; }

        public string Unit { get; set; }

        /// <summary>
        /// Minimum, Maximum and Default are copied as they are, with no range check between them.
        /// </summary>
        public static explicit operator RemProjectServerEntryDescription(DwordProjectServerEntryDescription projectServerEntryDescription)
        {
            var newRem = new RemDwordProjectServerEntryDescription
            {
                Default = projectServerEntryDescription.Default,
                Minimum = projectServerEntryDescription.Minimum,
                Maximum = projectServerEntryDescription.Maximum,
                Unit = projectServerEntryDescription.Unit
            };
            projectServerEntryDescription.CopyPropertiesTo(newRem);
            return newRem;
        }
    }

    public class BooleanProjectServerEntryDescription : ProjectServerEntryDescription
    {
        public bool Default { get; set; }

        public static explicit operator RemProjectServerEntryDescription(BooleanProjectServerEntryDescription stringProjectServerEntryDescription)
        {
            var newRem = new RemBooleanProjectServerEntryDescription
            {
                Default = stringProjectServerEntryDescription.Default
            };
            stringProjectServerEntryDescription.CopyPropertiesTo(newRem);
            return newRem;
        }
    }

    /// <summary>
    /// One named value of an enum entry, with its own localized descriptions.
    /// </summary>
    public class EnumMember
    {
        public string Name { get; set; }

        public Collection<LocalizedDescription> Descriptions { get; set; } = new Collection<LocalizedDescription>();

        public uint Value { get; set; }

        public static explicit operator RemEnumMember(EnumMember enumMember)
        {
            return new RemEnumMember
            {
                Descriptions = enumMember.Descriptions.ToArray(),
                Name = enumMember.Name,
                Value = enumMember.Value
            };
        }
    }

    public class EnumProjectServerEntryDescription : ProjectServerEntryDescription
    {
        public Collection<EnumMember> Members { get; set; } = new Collection<EnumMember>();

        public bool FlagsEnum { get; set; }

        public uint Default { get; set; }

        /// <summary>
        /// Members keep their order, each converted through the EnumMember operator.
        /// </summary>
        public static explicit operator RemProjectServerEntryDescription(EnumProjectServerEntryDescription stringProjectServerEntryDescription)
        {
            var newRem = new RemEnumProjectServerEntryDescription
            {
                Default = stringProjectServerEntryDescription.Default,
                FlagsEnum = stringProjectServerEntryDescription.FlagsEnum,
                Members = stringProjectServerEntryDescription.Members.Select(em => (RemEnumMember)em).ToArray()
            };
            stringProjectServerEntryDescription.CopyPropertiesTo(newRem);
            return newRem;
        }
    }

    public class BitFieldMember
    {
        public string Name { get; set; }

        public Collection<LocalizedDescription> Descriptions { get; set; } = new Collection<LocalizedDescription>();

        public bool Default { get; set; }

        /// <summary>
        /// Copied unchanged to the Rem member; nothing here checks its range.
        /// </summary>
        public int BitNo { get; set; }

        public static explicit operator RemBitFieldMember(BitFieldMember member)
        {
            return new RemBitFieldMember
            {
                Descriptions = member.Descriptions.ToArray(),
                Name = member.Name,
                Default = member.Default,
                BitNo = member.BitNo
            };
        }
    }


    public class BitFieldProjectServerEntryDescription : ProjectServerEntryDescription
    {
        public Collection<BitFieldMember> Members { get; set; } = new Collection<BitFieldMember>();

        /// <summary>
        /// Unlike the other kinds, this operator returns the bit field Rem type itself rather than
        /// the base Rem description.
        /// </summary>
        public static explicit operator RemBitFieldProjectServerEntryDescription(BitFieldProjectServerEntryDescription stringProjectServerEntryDescription)
        {
            var newRem = new RemBitFieldProjectServerEntryDescription
            {
                Members = stringProjectServerEntryDescription.Members.Select(em => (RemBitFieldMember)em).ToArray()
            };
            stringProjectServerEntryDescription.CopyPropertiesTo(newRem);
            return newRem;
        }
    }
}
