using System;
using RaldeRen.NetCommands;

namespace RaldeRen.RemoteService
{
    /// <summary>
    /// Represents a text structure.
    /// </summary>
    public class RemLocalizedTextObject
    {
        /// <summary>
        /// Gets or sets the LCID.
        /// </summary>
        [Order(11)]
        public int Lcid { get; set; }

        /// <summary>
        /// Gets or sets the text format.
        /// </summary>
        [Order(14)]
        public string TextFormat { get; set; }

        /// <summary>
        /// Gets or sets the text parameters.
        /// </summary>
        [Order(17)]
        public RemParameter[] Parameters { get; set; }

        /// <summary>
        /// Gets or sets the key of the full path.
        /// </summary>
        [Order(20)]
        public string FullTextKey { get; set; }

        /// <summary>
        /// Gets or sets the flag if the key is valid.
        /// </summary>
        [Order(23)]
        public bool IsValidKey { get; set; }
    }

    /// <summary>
    /// Represents a language definition.
    /// </summary>
    public class RemLanguageDefinition
    {
        /// <summary>
        /// Gets or sets the name of the language.
        /// </summary>
        [Order(29)]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the LCID of the language.
        /// </summary>
        [Order(31)]
        public int Lcid { get; set; }

        /// <summary>
        /// Gets or sets the localizable name of the language.
        /// </summary>
        [Order(33)]
        public string LocalizableName { get; set; }

        /// <summary>
        /// Gets or sets the locale name of the language.
        /// </summary>
        [Order(35)]
        public string Locale { get; set; }
    }

    /// <summary>
    /// Contains common Information for all Languages.
    /// </summary>
    public class RemLanguageInformation
    {
        /// <summary>
        /// Time zone offset shared by all languages, carried as a TimeSpan and not in whole hours.
        /// It can therefore also represent offsets that are not whole hours, such as 5:30.
        /// </summary>
        [Order(41)]
        public TimeSpan TimeZoneOffset { get; set; }

        /// <summary>
        /// Gets or sets the actual language of the Client.
        /// </summary>
        [Order(44)]
        public int SystemLanguage { get; set; }

        /// <summary>
        /// Gets or sets all supported LCIDs of the server.
        /// </summary>
        [Order(47)]
        public int[] Languages { get; set; }
    }

    /// <summary>
    /// Represents a localized format string.
    /// </summary>
    public class RemLocalizedFormat
    {
        /// <summary>
        /// Gets or sets the LCID.
        /// </summary>
        [Order(53)]
        public int Lcid { get; set; }

        /// <summary>
        /// Gets or sets the format.
        /// </summary>
        [Order(55)]
        public string Format { get; set; }
    }

    /// <summary>
    /// Represents the information about all formats belonging to one of the monitored styles.
    /// </summary>
    public class RemChangedTextFormats
    {
        /// <summary>
        /// Gets or sets the text key.
        /// </summary>
        [Order(61)]
        public string TextKey { get; set; }

        /// <summary>
        /// Gets or sets the localized formats.
        /// </summary>
        [Order(63)]
        public RemLocalizedFormat[] LocalizedFormats { get; set; }
    }    
}
