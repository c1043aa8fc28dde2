/*
 * Holds the fixed names used to read or write the XML Spreadsheet format: the Data element,
 * attribute names, processing-instruction targets, namespace prefixes with their URIs, and an enum
 * of the cell types the format tells apart. All of them are const, so their values are compiled
 * into each caller.
 */
namespace RaldeRen.Runtime.MultipleTableDocument.Internals
{
    internal static class XmlExcelConstants
    {
        // Constants for xml elements
        public const string DataElementName = "Data";

        // Constants for xml attribute names
        public const string NameAttributName = "Name";
        public const string TypeAttributName = "Type";

        // Constants for processing instructions
        public const string ProcessingInstructionVersionName = "xml";
        public const string ProcessingInstructionMsoName = "mso-application";
        public const string ProcessingInstructionChecksum = "Checksum";

        // Constants for xml namespaces
        public const string XmlnsAttributName = "xmlns";
        /// <summary>
        /// In the XML Spreadsheet format these prefixes are by convention bound to the URIs below:
        /// ss to the spreadsheet one, o to office, x to excel and html to the HTML one.
        /// </summary>
        public const string XmlnsSpreadSheetLocalName = "ss";
        public const string XmlnsOfficeLocalName = "o";
        public const string XmlnsExcelLocalName = "x";
        public const string XmlnsHtmlLocalName = "html";
        public const string MSSpreadsheetNamespace = "urn:schemas-microsoft-com:office:spreadsheet";
        public const string MSOfficeNamespace = "urn:schemas-microsoft-com:office:office";
        public const string MSExelNamespace = "urn:schemas-microsoft-com:office:excel";
        public const string HtmlNamespace = "http://www.w3.org/TR/REC-html40";
    }

    /// <summary>
    /// The member names spell the values of a Data cell's Type attribute in that format, so
    /// ToString() gives the attribute text.
    /// </summary>
    public enum XmlExcelType
    {
        String,
        Boolean,
        DateTime,
        Number
    };
}
