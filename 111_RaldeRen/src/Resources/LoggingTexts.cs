/*
 * Resolves log message texts from the LoggingTexts resource set embedded in this assembly. The
 * text is returned either as stored or with arguments formatted into it.
 */
#pragma warning disable S101 // Types should be named in camel case
#pragma warning disable S2325 // Methods and properties that don't access instance data should be static

namespace RaldeRen.Resources
{
    using System.Resources;

    internal static class LoggingTexts
    {
        public const string ClassName = nameof(LoggingTexts);

        /// <summary>
        /// Looks up the RaldeRen.Resources.LoggingTexts resources in this assembly.
        /// </summary>
        public static ResourceManager ResourceManager { get; } = new(EmbeddedResources.Namespace + "." + ClassName, typeof(LoggingTexts).Assembly);

        /// <summary>
        /// ResourceManager.GetString returns null for a key it does not know.
        /// </summary>
        public static string GetText(string key)
        {
            return ResourceManager.GetString(key);
        }

        /// <summary>
        /// A missing or empty format text gives null instead of an exception. Otherwise the
        /// arguments are formatted in, so "{0} started" with "X" gives "X started".
        /// </summary>
        public static string? GetText(string formatkey, params object[] args)
        {
            var key = ResourceManager.GetString(formatkey);
            return string.IsNullOrEmpty(key) ? null : string.Format(key, args);
        }
    }
}
