using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace RaldeRen.Tools
{
	/// <summary>
	/// Object representing a language. The LCID is a constant which identifies a
	/// supported Microsoft Windows environment language.
	/// </summary>
	/// <remarks>
	/// The try functions convert the formats in: LCID, Name (ISO 639 language code),
	/// Culture, Display name, English name.
	/// </remarks>
	internal struct Language
    {
        public static readonly Language Empty = new Language(0);

        private readonly System.Globalization.CultureInfo _cultureInfo;
        private readonly int _lcid;
        private readonly string _name;
        private readonly string _nativeName;
        private readonly string _englishName;

        /// <summary>
        /// Get an instance of Language object by using a file name (also a dll name).
        /// </summary>
        /// <param name="fileName">A string representing the file name or dll name.</param>
        /// <returns>A Language object.
        /// The try functions convert the formats in: LCID, Name (ISO 639 language code),
        /// Culture, Display name, English name.</returns>
        public static Language FromFileName(string fileName)
        {
            // The directory is stripped first so that dots in folder names cannot shift the match.
            fileName = System.IO.Path.GetFileName(fileName);
            // The greedy groups take the second-to-last dot-separated part, so "My.App.de-DE.dll"
            // yields "de-DE". A name with fewer than two dots does not match and gives Empty.
            Match m = Regex.Match(fileName, @"^(.*)\.(.*)\.(.*)$");
            if (m.Success)
            {
                return TryGetLanguage(m.Groups[2].Value);
            }

            return Empty;
        }

        /// <summary>
        /// Try to extract all types of language references from an arbitrary string.
        /// </summary>
        /// <param name="text">A string containing a language formatted as: LCID, ISO code, English name, Native name or Culture. One of these or some "language format" text like "de" from RaldeRenWpfApp09.de.dll is accepted.</param>
        /// <returns>An instance of Language or Language.Empty.</returns>
        public static Language TryGetLanguage(string text)
        {
            Language lng = Empty;
            try
            {
                //Return empty if text is empty
                if (String.IsNullOrEmpty(text))
                {
                    return Empty;
                }

                Match m;

                //Try matching LCID
                int lcid = 0;
                m = Regex.Match(text, @"(\d+)");
                if (m.Success)
                {
                    // The first digit run anywhere in the text wins, so "App09" gives 9. A run
                    // beyond int range throws here, and the catch below then returns Empty.
                    lcid = int.Parse(m.Groups[1].Value);
                }
                
                //Try setting the LCID
                if (lcid > 0)
                {
                    lng = new Language(lcid);
                }

                //Try 2-letter ISO name
                if (lng == Empty)
                {
                    m = Regex.Match(text, @"\b(\w{2}(-\w+)?)\b");
                    if (m.Success)
                    {
                        // The whole text is tried as a culture name first. Only if that fails does
                        // the next block try the matched token alone, e.g. "de" out of "x de y".
                        lng = new Language(text);
                    }
                }

                //Try finding an ISO name in the string
                if (lng == Empty)
                {
                    m = Regex.Match(text, @"\b(\w{2}(-\w+)?)\b");
                    if (m.Success)
                    {
                        lng = new Language(m.Groups[1].Value);
                    }
                }

                // This runs even when an earlier step already found a language, and a match
                // replaces that result. The comparison is case-sensitive, and the loop does not
                // stop, so when several cultures share a code the last one enumerated wins.
                if (text.Length == 3)
                {
                    //Try searching for 3-ISO
                    var langs = System.Globalization.CultureInfo.GetCultures(CultureTypes.AllCultures);
                    foreach (CultureInfo l in langs)
                    {
                        if (text == l.ThreeLetterWindowsLanguageName)
                        {
                            lng = new Language(l);
                        }
                    }
                }
            }
            catch
            {
                //Return default
            }

            //unknown language is empty language
            if (lng.CultureInfo != null)
            {
                // A culture whose English name begins with "Unknown Locale" is reported as Empty,
                // even when the LCID step produced it.
                if (lng.CultureInfo.EnglishName.StartsWith("Unknown Locale"))
                {
                    return Empty;
                }
            }

            return lng;
        }

        /// <summary>
        /// Create a language from an LCID.
        /// </summary>
        /// <param name="lcid">An LCID referring to a language.</param>
        public Language(int lcid)
        {
            // On success the LCID stays exactly as given, so Empty, built from 0, always has Lcid
            // 0.
            _lcid = lcid;
            _nativeName = string.Empty;
            _englishName = string.Empty;
            try
            {
                _cultureInfo = System.Globalization.CultureInfo.GetCultureInfo(lcid);
                _name = CultureInfo.Name;
            }
            catch
            {
                // Only the parameter is masked; _lcid keeps the caller's number, so equality still
                // uses the original LCID. Example: 0x1407 & 0x3FF = 0x7, and Name becomes that
                // culture's name plus "-5127".
                lcid = lcid & 0x3FF;
                try
                {
                    _cultureInfo = System.Globalization.CultureInfo.GetCultureInfo(lcid);
                    _name = string.Format("{0}-{1}", CultureInfo.Name, Lcid);
                }
                catch
                {
                    _cultureInfo = null;
                    _lcid = 0;
                    _name = string.Empty;
                }
            }
        }

        /// <summary>
        /// Create a language from a culture/language name (ie: en-US).
        /// </summary>
        /// <param name="name">A language name (ie: en-US).</param>
        public Language(string name)
        {
            // Name keeps the caller's spelling rather than CultureInfo.Name.
            _name = name;
            _nativeName = string.Empty;
            _englishName = string.Empty;
            try
            {
                _cultureInfo = System.Globalization.CultureInfo.GetCultureInfo(name);
                _lcid = CultureInfo.LCID;
            }
            catch
            {
                _cultureInfo = null;
                _lcid = 0;
                _name = string.Empty;
            }
        }

        /// <summary>
        /// Create a language from a CultureInfo object.
        /// </summary>
        /// <param name="cultureInfo">A CultureInfo object.</param>
        public Language(System.Globalization.CultureInfo cultureInfo)
        {
            _nativeName = string.Empty;
            _englishName = string.Empty;
            try
            {
                _cultureInfo = cultureInfo;
                _lcid = CultureInfo.LCID;
                _name = cultureInfo.Name;
            }
            catch
            {
                _cultureInfo = null;
                _lcid = 0;
                _name = string.Empty;
            }
        }

        /// <summary>
        /// Create a language by specifying name, lcid, native name and English name.
        /// </summary>
        /// <param name="name">Culture name (ie: en-US).</param>
        /// <param name="lcid">An LCID referring to a language.</param>
        /// <param name="nativeName">Native (local/OS language) name of the language.</param>
        /// <param name="englishName">English name of the language.</param>
        public Language(string name, int lcid, string nativeName, string englishName)
        {
            _name = name;
            _lcid = lcid;
            // These names are returned only when no culture is found for name; otherwise the
            // culture's own names are used.
            _nativeName = nativeName;
            _englishName = englishName;
            try
            {
                _cultureInfo = System.Globalization.CultureInfo.GetCultureInfo(name);
            }
            catch
            {
                _cultureInfo = null;
            }
        }

        /// <summary>
        /// Return an CultureInfo object from this object.
        /// </summary>
        public System.Globalization.CultureInfo CultureInfo { get { return _cultureInfo; } }

        /// <summary>
        /// Get the LCID.
        /// </summary>
        public int Lcid { get { return _lcid; } }

        /// <summary>
        /// Get the culture name (ie: en-US).
        /// </summary>
        public string Name { get { return _name; } }

        /// <summary>
        /// Get the native (local/OS language) name of the language.
        /// </summary>
        public string NativeName
        {
            get
            {
                if (CultureInfo != null)
                {
                    return CultureInfo.NativeName;
                }
                else
                {
                    return _nativeName;
                }
            }
        }

        /// <summary>
        /// Get the English name of the language.
        /// </summary>
        public string EnglishName
        {
            get
            {
                if (CultureInfo != null)
                {
                    return CultureInfo.EnglishName;
                }
                else
                {
                    return _englishName;
                }
            }
        }

        /// <summary>
        /// Get the display name which is either the culture's display name, a text resource or the name.
        /// </summary>
        public string DisplayName
        {
            get
            {
                if (CultureInfo != null)
                {
                    return CultureInfo.DisplayName;
                }
                else
                {
                    // Without a culture, an LCID of 0 or less is shown through a text resource
                    // such as "Language.0", and a positive one falls back to Name.
                    if (Lcid <= 0)
                    {
                        return TextRes.GetText(string.Format("Language.{0}", Lcid));
                    }
                    else
                    {
                        return Name;
                    }
                }
            }
        }
        
        /// <summary>
        /// Compare two language objects.
        /// </summary>
        /// <param name="a">A Language object.</param>
        /// <param name="b">A Language object.</param>
        /// <returns>true if this object is the same as the obj argument; otherwise, false.</returns>
        public static bool operator ==(Language a, Language b)
        {
            // Only the LCID is compared and names are ignored. Two languages built from different
            // sources are equal when their LCIDs match, and default(Language), with a null Name,
            // equals Empty.
            return a.Lcid == b.Lcid;
        }

        /// <summary>
        /// Compare two language objects.
        /// </summary>
        /// <param name="a">A Language object.</param>
        /// <param name="b">A Language object.</param>
        /// <returns>true if this object is NOT the same as the obj argument; otherwise, false.</returns>
        public static bool operator !=(Language a, Language b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Tests for object equality.
        /// </summary>
        /// <param name="obj">An object.</param>
        /// <returns>true if this object is the same as the obj argument; otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            // This test is false for null, so null never equals a Language.
            if (!(obj is Language)) {
                return false;
            }
            
            Language lng = (Language)obj;

            return this == lng;
        }

        /// <summary>
        /// Get hashcode which is the same as the object's LCID.
        /// </summary>
        /// <returns>Hashcode (LCID) of this object.</returns>
        public override int GetHashCode()
        {
            // Returns the LCID so the hash agrees with the LCID-only equality.
            return Lcid;
        }

        /// <summary>
        /// Generate a string representing this language in the form of "display name (LCID) (Name)", 
        /// ie: Nederlands (1043) (nl-NL).
        /// If the LCID isn't known, the form is "display name".
        /// </summary>
        /// <returns>Language description.</returns>
        public override string ToString()
        {
            if (Lcid <= 0)
            {
                return DisplayName;
            }

            return string.Format("{0} ({1}) ({2})", DisplayName, Lcid, Name);
        }
    }
}
