/*
 * Writes a project's texts to export files and reads how many language columns an Excel template
 * holds. Export picks one ExportFileWriter subclass from the file type. For each output it calls
 * CreateFile, WriteHeader and WriteData in that order, then disposes the writer, and collects one
 * FileInfo per file. In multi-file mode GetMatchingFileName builds a file name for each target
 * language; otherwise a single file lists all target languages. GetTemplateLanguagesCount opens
 * Template.xls in the startup folder through OLE DB and counts the columns that are not
 * compulsory.
 */
namespace RaldeRen.TextImExport
{
    using System.Data;
    using System.Data.OleDb;
    using System.IO;
    using System.Windows.Forms;
    using RaldeRen.Tools;

    /// <summary>
    /// Exporter class.
    /// </summary>
    internal static class Exporter
    {
        /// <summary>
        /// Returns one FileInfo per written file. The collection is empty when the project has no
        /// texts or the file type has no matching writer. Clipboard output uses the same
        /// TextFileWriter as Text and differs only in the third constructor argument.
        /// </summary>
        public static FileInfoCollection Export(ExportParameters exportParameters, ProjectFile projectFile, string originalFileName)
        {
            var result = new FileInfoCollection();

            if (projectFile.Texts.Count == 0)
            {
                return result;
            }

            ExportFileWriter exportFileWriter;
            switch (exportParameters.FileType)
            {
                case FileTypeImExport.Excel: exportFileWriter = new ExcelWriter(exportParameters, projectFile); break;
                case FileTypeImExport.ExcelX: exportFileWriter = new ExcelXWriter(exportParameters, projectFile); break;
                case FileTypeImExport.Text: exportFileWriter = new TextFileWriter(exportParameters, projectFile, true); break;
                case FileTypeImExport.Xliff: exportFileWriter = new XliffWriter(exportParameters, projectFile, originalFileName); break;
                case FileTypeImExport.Clipboard: exportFileWriter = new TextFileWriter(exportParameters, projectFile, false); break;
                default: return result;
            }

            // Multifiles: Die Sprache in den Dateinamen einbauen:
            if (exportParameters.MultiFiles)
            {
                // Each target language gets its own file: the writer receives that language's
                // header and data and is disposed before the next language starts.
                foreach (Language targetLanguage in exportParameters.TargetLanguages)
                {
                    string fileName = GetMatchingFileName(exportParameters.LanguagePlaceholderType, exportParameters.FileName, targetLanguage);
                    exportFileWriter.CreateFile(fileName);
                    exportFileWriter.WriteHeader(targetLanguage);
                    FileInfo fileInfo = exportFileWriter.WriteData(targetLanguage);
                    // The FileInfo returned by WriteData is completed here with the expanded name,
                    // the single language and the number of selected text groups.
                    fileInfo.FileName = fileName;
                    fileInfo.TargetLanguages.Add(targetLanguage);
                    fileInfo.TextGroupsCount = exportParameters.SelectedTextGroupNames.Count;

                    result.Add(fileInfo);
                    exportFileWriter.Dispose();
                }
            }
            else
            {
                exportFileWriter.CreateFile(exportParameters.FileName);
                // Single-file mode passes Language.Empty to the header and data steps, and the
                // FileInfo lists the whole TargetLanguages collection.
                exportFileWriter.WriteHeader(Language.Empty);
                FileInfo fileInfo = exportFileWriter.WriteData(Language.Empty);
                fileInfo.FileName = exportParameters.FileName;
                // The collection reference is assigned as it is, so the FileInfo and
                // exportParameters share one object.
                fileInfo.TargetLanguages = exportParameters.TargetLanguages;
                fileInfo.TextGroupsCount = exportParameters.SelectedTextGroupNames.Count;

                result.Add(fileInfo);
                exportFileWriter.Dispose();
            }
            return result;
        }

        /// <summary>
        /// Replaces every "{language}" in the pattern with the chosen form of the language. For
        /// example, "Texts_{language}.txt" with the Lcid type and an Lcid of 1031 gives
        /// "Texts_1031.txt". An unlisted placeholder type leaves the string empty, which removes
        /// the placeholder; a pattern without the placeholder gives the same name for every
        /// language.
        /// </summary>
        private static string GetMatchingFileName(LanguagePlaceholderType languagePlaceholderType, string fileNameWithPattern, RaldeRen.Tools.Language language)
        {
            var languageString = string.Empty;
            switch (languagePlaceholderType)
            {
                case LanguagePlaceholderType.Lcid: languageString = language.Lcid.ToString(); break;
                case LanguagePlaceholderType.Name: languageString = language.Name; break;
                case LanguagePlaceholderType.ThreeLetterWindowsLanguageName: languageString = language.CultureInfo.ThreeLetterWindowsLanguageName; break;
            }
            return fileNameWithPattern.Replace("{language}", languageString);
        }

        /// <summary>
        /// Counts every template column other than FullName, Name and Description as one language,
        /// and returns 3 when Template.xls is absent. A failed sheet or column check is reported as
        /// a warning through Program.Notification instead of being thrown, and the result is then
        /// 0.
        /// </summary>
        public static int GetTemplateLanguagesCount()
        {
            // Öffnen einer ADO-Verbindung zur Tabelle TidxTexts in der Datei Template.xls
            int languagesCount = 0;

            if (File.Exists(Application.StartupPath + @"\Template.xls"))
            {
                try
                {
                    // Jet reads the workbook as Excel 5.0 with HDR=YES, so the first row supplies
                    // the column names.
                    using (var cn = new OleDbConnection(@"Provider=Microsoft.Jet.OLEDB.4.0;Data Source=""" + 
                        Application.StartupPath + @"\Template.xls"";Extended Properties=""Excel 5.0;HDR=YES;"""))
                    {
                        cn.Open();
                        DataTable dt = cn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new object[] { null, null, null, "TABLE" });
                        // The workbook must hold exactly one sheet, which Jet lists as TidxTexts$.
                        if (dt.Rows.Count != 1 || (string)dt.Rows[0]["TABLE_NAME"] != "TidxTexts$")
                        {
                            throw new InvalidExcelTemplateException();
                        }
                        dt.Dispose();

                        dt = cn.GetOleDbSchemaTable(OleDbSchemaGuid.Columns, new object[] { null, null, "TidxTexts$", null });
                        var compulsoryColumnsFound = false;
                        var compulsoryColumnsFound2 = false;
                        var compulsoryColumnsFound3 = false;
                        // For example, the columns FullName, Name, Description, de and en give a
                        // count of 2.
                        foreach (DataRow dr in dt.Rows)
                        {
                            var columnName = (string)dr["COLUMN_NAME"];
                            if (columnName == "FullName") compulsoryColumnsFound = true;
                            else if (columnName == "Name") compulsoryColumnsFound2 = true;
                            else if (columnName == "Description") compulsoryColumnsFound3 = true;
                            else ++languagesCount;
                        }
                        if (!compulsoryColumnsFound || !compulsoryColumnsFound2 || !compulsoryColumnsFound3)
                        {
                            // Reset so that the catch path returns 0 rather than the count
                            // gathered so far.
                            languagesCount = 0;
                            throw new InvalidExcelTemplateException();
                        }
                        dt.Dispose();

                        cn.Close();
                    }
                }
                catch
                {
                    Program.Notification.Notify(NotifyType.Warning, TextRes.GetText("exInvalidTemplateFile"));
                }
            }
            else
            {
                languagesCount = 3;
            }

            return languagesCount;
        }
    }
}
