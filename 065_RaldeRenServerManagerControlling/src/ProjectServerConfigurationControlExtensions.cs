/*
 * Gives typed views of configuration entries and entry descriptions through extension methods.
 * Each method is a single as-cast, so a caller holding a base reference can reach the concrete
 * type in a chained call.
 */
namespace RaldeRen.ServerManager.Controlling
{
    /// <summary>
    /// A class to extend the possibilities of the programmer to be able to build up a communication with
    /// the project server.
    /// </summary>
    public static class ProjectServerConfigurationControlExtensions
    {
        #region item extensions

        /// <summary>
        /// Returns null rather than throwing when the entry is another type or is itself null, so
        /// callers must check the result before use.
        /// </summary>
        public static StringConfigEntry AsStringConfigEntry(this ConfigEntry e)
        {
            return e as StringConfigEntry;
        }

        public static DwordConfigEntry AsDwordConfigEntry(this ConfigEntry e)
        {
            return e as DwordConfigEntry;
        }

        #endregion

        #region description extensions

        /// <summary>
        /// A caller can try each As... method in turn and take the one that returns non-null to
        /// learn the concrete kind of description.
        /// </summary>
        public static StringProjectServerEntryDescription AsStringDescription(this ProjectServerEntryDescription e)
        {
            return e as StringProjectServerEntryDescription;
        }

        public static DwordProjectServerEntryDescription AsDwordDescription(this ProjectServerEntryDescription e)
        {
            return e as DwordProjectServerEntryDescription;
        }

        public static BooleanProjectServerEntryDescription AsBooleanDescription(this ProjectServerEntryDescription e)
        {
            return e as BooleanProjectServerEntryDescription;
        }

        public static EnumProjectServerEntryDescription AsEnumDescription(this ProjectServerEntryDescription e)
        {
            return e as EnumProjectServerEntryDescription;
        }

        /// <summary>
        /// An enum description with FlagsEnum set is still an EnumProjectServerEntryDescription, so
        /// it yields null here.
        /// </summary>
        public static BitFieldProjectServerEntryDescription AsBitFieldDescription(this ProjectServerEntryDescription e)
        {
            return e as BitFieldProjectServerEntryDescription;
        }

        #endregion
    }
}
