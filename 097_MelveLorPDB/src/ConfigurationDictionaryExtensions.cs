using MelveLor.PDB.Collections;

namespace MelveLor.PDB
{
    public static class ConfigurationDictionaryExtensions
    {
        /// <summary>
        /// The entry whose clipboard name is the given one, null when none is.
        /// </summary>
        public static ConfigurationEntry GetFromClipboard(this ConfigurationDictionary configuration, string clipboardName)
        {
            if (configuration == null)
            {
                return null;
            }
            foreach (ConfigurationEntry entry in configuration.Values)
            {
                if (entry.ClipboardName == clipboardName)
                {
                    return entry;
                }
            }
            return null;
        }
    }
}
