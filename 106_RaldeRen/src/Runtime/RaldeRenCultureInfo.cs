using System.Globalization;

namespace RaldeRen.Runtime
{
    /// <summary>
    /// Defines cultures in the RaldeRen-way.
    /// </summary>
    public static class RaldeRenCultureInfo
    {
        /// <summary>
        /// Constant value for sub language neutral.
        /// Indicates that cultures with different sub ids are equal to this culture.
        /// </summary>
        public const byte SublangNeutral = 0;

        /// <summary>
        /// Constant value for sub language default.
        /// Indicates the culture's parent culture.
        /// </summary>
        public const byte SublangDefault = 1;

        /// <summary>
        /// Contains the mask to get the language id from a lcid.
        /// </summary>
        public const int LanguageIdMask = 0x1FF; //9 bit

        /// <summary>
        /// Contains the mask to get the extended language id from a lcid.
        /// </summary>
        public const int ParentLanguageIdMask = 0x3FF; //10 bit

        /// <summary>
        /// Tries to get the given culture info by lcid.
        /// It tries to use the default sort order if the culture with given sort order doesn't exist.
        /// If that again fails, it uses the language identifier and lcid's parent culture is tried.
        /// As a last step, <see cref="CultureInfo.InvariantCulture"/> is returned.
        /// </summary>
        /// <param name="lcid">The lcid to get the culture with.</param>
        /// <returns>The culture info.</returns>
        public static CultureInfo GetCultureInfo(int lcid)
        {
            CultureInfo culture;
            // The fallbacks run in this order: the exact lcid, then its low 10 bits, then its low
            // 9 bits combined with sort id 1. Example: 0x20409 tries 0x20409, then 0x009, then
            // 0x10009.
            var getters = new[]
            {
                new System.Func<CultureInfo>(() => CultureInfo.GetCultureInfo(lcid)),
                new System.Func<CultureInfo>(() => CultureInfo.GetCultureInfo(GetParentLcid(lcid))),
                new System.Func<CultureInfo>(() => CultureInfo.GetCultureInfo(GetDefaultLcid(lcid))),
            };

            foreach (var getter in getters)
            {
                try
                {
                    culture = getter();
                }
                catch
                {//Just to be safe ;)
                    // CultureInfo.GetCultureInfo throws for ids it doesn't know. Any exception
                    // just moves on to the next candidate.
                    continue;
                }
                return culture;
            }

            // This is reached only when all three lookups failed, so callers never get null.
            return CultureInfo.InvariantCulture;
        }

        /// <summary>
        /// Makes an LCID out of given values.
        /// </summary>
        /// <param name="languageId">The language id.</param>
        /// <param name="sortId">The sort id.</param>
        /// <returns></returns>
        public static int MakeLcid(int languageId, byte sortId)
        {
            // The sort id lands in bits 16 to 23. languageId is not masked, so it must fit in the
            // low 16 bits or it mixes into the sort id.
            return (sortId << 16) | languageId;
        }

        /// <summary>
        /// Gets the parent lcid.
        /// </summary>
        /// <param name="lcid">The lcid to get the parent lcid from.</param>
        /// <returns></returns>
        public static int GetParentLcid(int lcid)
        {
            return lcid & ParentLanguageIdMask;
        }

        /// <summary>
        /// Gets the default lcid of the given lcid.
        /// </summary>
        /// <param name="lcid">The lcid to get the default lcid from.</param>
        /// <returns></returns>
        public static int GetDefaultLcid(int lcid)
        {
            // SublangDefault (1) goes through MakeLcid, so it ends up in bits 16 to 23 and not in
            // the low bits.
            return MakeLcid(lcid & LanguageIdMask, SublangDefault);
        }
    }
}
