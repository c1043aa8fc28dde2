/*
 * Exports texts into an Excel workbook through an OLE DB Jet connection. CreateFile puts a
 * workbook at the target path, either copied from a template or written from an embedded resource,
 * and opens the connection kept in cnnDest. WriteHeader and WriteData then run UPDATE and INSERT
 * statements against the TidxTexts$ sheet over that connection, so CreateFile must run first, and
 * Dispose closes it. Columns are addressed by position as F1, F2 and so on. F1 to F3 hold path,
 * name and description, and language columns start at F4.
 */
using System;
using System.Data;
using System.Data.OleDb;
using SystemIo = System.IO;
using System.Reflection;
using System.Text;
using RaldeRen.Tools;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Forms;

namespace RaldeRen.TextImExport
{
  class ExcelWriter : ExportFileWriter
  {
    /// <summary>
    /// Connection to the created workbook. It is assigned and opened only in CreateFile, and the
    /// write methods and Dispose rely on it.
    /// </summary>
    System.Data.OleDb.OleDbConnection cnnDest;

    public ExcelWriter(ExportParameters exportParameters, ProjectFile projectFile)
      : base (exportParameters, projectFile)
    { }

    public override void CreateFile(string fileName)
    {
      // The directory is created first so that the copy or stream write below does not fail on a
      // missing folder.
      SystemIo.Directory.CreateDirectory(SystemIo.Path.GetDirectoryName(fileName));
      // The startup-folder template is used only when more than three export languages are allowed
      // and the file is present; otherwise the embedded workbook is written out.
      if (FTextImExport.MaxCountExportLanguages > 3 && System.IO.File.Exists(Application.StartupPath + @"\Template.xls"))
      {
        System.IO.File.Copy(Application.StartupPath + @"\Template.xls", fileName, true);
      }
      else
      {
        using (System.IO.Stream st = Assembly.GetExecutingAssembly().GetManifestResourceStream("RaldeRen.TextImExport.Export.Export.xls"))
        {
          byte[] st_bytes = new byte[st.Length];
          st.Read(st_bytes, 0, (int)st.Length);
          // FileMode.Create overwrites any existing file at fileName.
          using (System.IO.FileStream fs = new System.IO.FileStream(fileName, System.IO.FileMode.Create))
          {
            fs.Write(st_bytes, 0, st_bytes.Length);
          }
        }
      }
      // HDR=NO makes Jet treat the first row as data and name the columns F1, F2 and so on, which
      // is why every query addresses columns that way.
      cnnDest = new System.Data.OleDb.OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Extended Properties=\"Excel 5.0;HDR=NO;\";Data Source=\"" + fileName + "\"");
      cnnDest.Open();
    }

    public override void WriteHeader(RaldeRen.Tools.Language targetLanguage)
    {
      // Language columns start at F4 because F1 to F3 hold full name, name and description.
      int column = 4;
      List<string> headers = new List<string>();
      // Writes the header captions into the row whose F1 is 'FullName'. The order is: source, then
      // the one target (multi-file) or every target language, then the additional languages. For
      // example, a source, two targets and one additional language fill F4 to F7.
      StringBuilder sb = new StringBuilder("UPDATE `TidxTexts$` SET ");
      sb.Append(String.Format("`F{0}` = ?, ", column++));
      headers.Add(ColumnHeader(ExportParameters.SourceLanguage, ExportParameters.ColumnNameType, LanguageTask.Source));
      if (ExportParameters.MultiFiles)
      {
        sb.Append(String.Format("`F{0}` = ?, ", column++));
        headers.Add(ColumnHeader(targetLanguage, ExportParameters.ColumnNameType, LanguageTask.Target));
      }
      else
      {
        foreach (Language language in ExportParameters.TargetLanguages)
        {
          sb.Append(String.Format("`F{0}` = ?, ", column++));
          headers.Add(ColumnHeader(language, ExportParameters.ColumnNameType, LanguageTask.Target));
        }
      }
      foreach (Language language in ExportParameters.AdditionalLanguages)
      {
        sb.Append(String.Format("`F{0}` = ?, ", column++));
        headers.Add(ColumnHeader(language, ExportParameters.ColumnNameType, LanguageTask.Additional));
      }
      // Drops the trailing ", " left by the last assignment.
      sb.Remove(sb.Length - 2, 2);
      sb.Append(" WHERE `F1` = 'FullName'");
      using (OleDbCommand command = new OleDbCommand(sb.ToString(), cnnDest))
      {
        for (int i = 0; i < headers.Count; i++)
        {
          // OLE DB binds ? placeholders by position, so parameters are added in SET-clause order.
          // A null header is written as an empty string.
          command.Parameters.Add(new OleDbParameter(String.Format("H{0}", i), headers[i] ?? String.Empty));
        }
        // Exactly one row must match. A template with no FullName row, or with several, is
        // rejected.
        if (command.ExecuteNonQuery() != 1)
        {
          throw new InvalidExcelTemplateException();
        }
      }
      column = 4;
      using (OleDbCommand command = new OleDbCommand())
      {
        command.Connection = cnnDest;
        // Writes each language's ToString value into the first row with an empty F1, in the same
        // column order as the captions.
        sb = new StringBuilder("UPDATE (SELECT TOP 1 * FROM `TidxTexts$` WHERE `F1` = '') SET ");
        sb.Append(String.Format("`F{0}` = ?, ", column++));
        // The name is "L" plus the already-incremented column, so the F4 value is named "L5".
        // Binding is positional, so the name serves only as a label.
        command.Parameters.Add(new OleDbParameter(column.ToString("L#"), ExportParameters.SourceLanguage.ToString()));
        if (ExportParameters.MultiFiles)
        {
          sb.Append(String.Format("`F{0}` = ?, ", column++));
          command.Parameters.Add(new OleDbParameter(column.ToString("L#"), targetLanguage.ToString()));
        }
        else
        {
          foreach (Language language in ExportParameters.TargetLanguages)
          {
            sb.Append(String.Format("`F{0}` = ?, ", column++));
            command.Parameters.Add(new OleDbParameter(column.ToString("L#"), language.ToString()));
          }
        }
        foreach (Language language in ExportParameters.AdditionalLanguages)
        {
          sb.Append(String.Format("`F{0}` = ?, ", column++));
          command.Parameters.Add(new OleDbParameter(column.ToString("L#"), language.ToString()));
        }
        sb.Remove(sb.Length - 2, 2);
        command.CommandText = sb.ToString();
        // As above, anything other than one updated row means the template does not fit.
        if (command.ExecuteNonQuery() != 1)
        {
          throw new InvalidExcelTemplateException();
        }
      }
    }

    /// <summary>
    /// One parameterized INSERT is built and then reused for every text that passes
    /// ExportConditionsApply. With two requested languages it reads INSERT INTO (F1, F2, F3, F4,
    /// F5) VALUES(?, ?, ?, ?, ?).
    /// </summary>
    public override FileInfo WriteData(Language targetLanguage)
    {
      FileInfo fileInfo = new FileInfo();
      List<Language> requestedLanguages = GetLanguages(ExportParameters, targetLanguage);
      using (OleDbCommand command = new OleDbCommand())
      {
        command.Connection = cnnDest;
        StringBuilder sb = new StringBuilder("INSERT INTO `TidxTexts$` (`F1`, `F2`, `F3`");
        for (int i = 0; i < requestedLanguages.Count; i++)
        { 
          sb.Append(String.Format(", `F{0}`", i + 4));
        }
        sb.Append(" ) VALUES(?, ?, ?");
        for (int i = 0; i < requestedLanguages.Count; i++)
        {
          sb.Append(", ?");
        }
        sb.Append(")");
        // Parameters are added in placeholder order. Below, they are looked up by name and their
        // values reset for each row.
        command.Parameters.Add("FullName", OleDbType.VarWChar);
        command.Parameters.Add("Name", OleDbType.VarWChar);
        command.Parameters.Add("Description", OleDbType.VarWChar);
        for (int i = 0; i < requestedLanguages.Count; i++)
        { 
          command.Parameters.Add(String.Format("Language{0}", i), OleDbType.VarWChar);
        }
        command.CommandText = sb.ToString();
        foreach (LocalizableText text in ProjectTexts.Where(text => ExportConditionsApply(ExportParameters, fileInfo, targetLanguage, text, TmxTexts.GetItem(text.Key))))
        {
          bool ok = true;
          // An over-long path or text is recorded as an error. All such errors for a text are
          // collected before the row is skipped.
          if (text.Path.Length > 255)
          {
            fileInfo.Errors.Add(new TextError(text.FullName, TextState.TextPathTooLong, Language.Empty, text.Path));
            ok = false;
          }
          command.Parameters["FullName"].Value = text.Path;
          command.Parameters["Name"].Value = text.Name;
          command.Parameters["Description"].Value = text.Description;
          for (int i = 0; i < requestedLanguages.Count; i++)
          { 
            Language language = requestedLanguages[i];
            string t = text.LocalizedTexts.GetText(language.Lcid);
            if (t.Length > 255)
            {
              fileInfo.Errors.Add(new TextError(text.FullName, TextState.TextTooLong, language, t));
              ok = false;
            }            
            command.Parameters[String.Format("Language{0}", i)].Value = t;
          }
          if (ok)
          {
            try
            {
              // A row count other than one becomes a plain exception, which the handler below
              // records as UnexpectedError.
              if (command.ExecuteNonQuery() != 1)
              {
                throw new Exception();
              }
              // Counts rise only after a successful insert, by one per requested language.
              foreach (Language language in requestedLanguages)
              {
                fileInfo.TextCounts[language]++;
              }
            }
            catch (OleDbException ex)
            {
              // Code 0x80040E57 is reported as DataSetTooLong and other OLE DB failures as
              // UnexpectedError. Either way the loop moves on to the next text.
              if (ex.ErrorCode == -2147217833) // (80040E57)
              {
                fileInfo.Errors.Add(new TextError(text.FullName, TextState.DataSetTooLong, Language.Empty, ex.Message));
              }
              else
              {
                fileInfo.Errors.Add(new TextError(text.FullName, TextState.UnexpectedError, Language.Empty, ex.Message));
              }
            }
            catch (Exception ex)
            {
              fileInfo.Errors.Add(new TextError(text.FullName, TextState.UnexpectedError, Language.Empty, ex.Message));
            }
          }
        }
      }
      return fileInfo;
    }

    public override void Dispose()
    {
      // Closes the connection that CreateFile opened, releasing the workbook.
      cnnDest.Close();
    }
  }
}
