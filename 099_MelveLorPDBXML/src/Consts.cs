/*
 * Gathers, as compile-time constants, the absolute XPath strings used to find the top-level
 * sections of the project file and a few deeper language-switching nodes.
 */
using System.Xml.XPath;
using MelveLor.PDB.Collections;
using MelveLor.PDB.Helper;

namespace MelveLor.PDB.XML
{
    /// <summary>
    /// Absolute XPath locations of the main sections of the project file, each starting at the
    /// MelveLorProjectFile root element.
    /// </summary>
    class Consts
    {
        public const string XPathLanguageSwitching = "/child::MelveLorProjectFile/child::LanguageSwitching";
        public const string XPathTextSystem = "/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem";
        /// <summary>
        /// Languages is nested in the Configuration child of LanguageSwitching, not directly in
        /// LanguageSwitching as TextSystem is.
        /// </summary>
        public const string XPathLanguages = "/child::MelveLorProjectFile/child::LanguageSwitching/child::Configuration/child::Languages";

        public const string XPathFontClasses = "/child::MelveLorProjectFile/child::LanguageSwitching/child::FontSystem/child::FontClasses";
        public const string XPathFonts = "/child::MelveLorProjectFile/child::LanguageSwitching/child::FontSystem/child::Fonts";

        public const string XPathLoggingSystem = "/child::MelveLorProjectFile/child::LoggingSystem";

        /// <summary>
        /// The trend section is stored under the ArchiveSystem element.
        /// </summary>
        public const string XPathTrendSystem = "/child::MelveLorProjectFile/child::ArchiveSystem";

        public const string XPathRecipeSystem = "/child::MelveLorProjectFile/child::RecipeSystem";

        public const string XPathAlarmSystem = "/child::MelveLorProjectFile/child::AlarmSystem";

        public const string XPathItemSystem = "/child::MelveLorProjectFile/child::ItemSystem";

        /// <summary>
        /// Security settings are read from the UserSystem element.
        /// </summary>
        public const string XPathSecuritySystem = "/child::MelveLorProjectFile/child::UserSystem";

        /// <summary>
        /// This is the root-level Configuration element, not the one under LanguageSwitching that
        /// XPathLanguages uses.
        /// </summary>
        public const string XPathProjectSystem = "/child::MelveLorProjectFile/child::Configuration";
    }
}
