namespace LanrovelXmlDocument
{
    using System.Collections.Generic;
    using System.Globalization;

    /// <summary>
    /// The files of one description on disk: the main document, its string tables per culture and
    /// its data files.
    /// </summary>
    public class LXDFileStructure
    {
        public LXDFileStructure(string mainDocumentPath)
        {
            this.MainDocumentPath = mainDocumentPath;
        }

        public string MainDocumentPath { get; }

        public IDictionary<CultureInfo, string> StringTablePathList { get; } = new Dictionary<CultureInfo, string>();

        public IDictionary<CultureInfo, string> SimpleTxtStringTablePathList { get; } = new Dictionary<CultureInfo, string>();

        public IList<string> DataFilePathList { get; } = new List<string>();
    }
}
