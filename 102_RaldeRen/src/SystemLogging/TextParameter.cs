namespace RaldeRen.SystemLogging
{
    /// <summary>
    /// Carries a localized text with its parameters; an event method parameter of this type becomes
    /// a localizable text parameter.
    /// </summary>
    public class TextParameter
    {
        /// <summary>
        /// Gets or sets the unmodified localizable text as specified in the definition.
        /// </summary>
        public string LocalizableText { get; set; }

        /// <summary>
        /// Gets or sets the LCID of the <see cref="LocalizedText"/>.
        /// </summary>
        public int Lcid { get; set; }

        /// <summary>
        /// Gets or sets the localized text based on the installed Windows locales with parameters applied.
        /// This is the text that should be presented to a user.
        /// </summary>
        public string LocalizedText { get; set; }

        /// <summary>
        /// Gets or sets the parameter values for the text parameter.
        /// </summary>
        public RemoteService.RemParameterValue[] ParameterValues { get; set; }
    }
}
