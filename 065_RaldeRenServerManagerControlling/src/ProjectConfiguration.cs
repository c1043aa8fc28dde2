/*
 * Describes enumeration and bit-field entries of project server configuration. Each type extends
 * ProjectServerEntryDescription with its own member array, and the enum type adds a flags switch
 * and one uint default.
 */
using RaldeRen.Localization;

namespace RaldeRen.ServerManager.Controlling
{
    public class EnumProjectServerEntryDescription : ProjectServerEntryDescription
    {
        public bool FlagsEnum { get; set; }

        public EnumMember[] Members { get; set; }

        public uint Default { get; set; }
    }

    public class BitFieldMember
    {
        public string Name { get; set; }

        public LocalizedDescription[] Descriptions { get; set; }

        public int BitNo { get; set; }

        /// <summary>
        /// Each bit member carries its own boolean default, while an enum entry has a single uint
        /// Default for the whole entry.
        /// </summary>
        public bool Default { get; set; }
    }

    public class BitFieldProjectServerEntryDescription : ProjectServerEntryDescription
    {
        public BitFieldMember[] Members { get; set; }
    }
}
