using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using RaldeRen.Runtime.MultipleTableDocument.Internals;
using static RaldeRen.Runtime.MultipleTableDocument.Internals.DocumentProperties;
using RaldeRen.Runtime.PowerFail;
using Version = RaldeRen.Runtime.MultipleTableDocument.Internals.DocumentProperties.Version;

namespace RaldeRen.Runtime.MultipleTableDocument
{
  /// <summary>
  /// Multiple Table Document can be used to read, create
  /// and manipulate a multiple table document files.
  /// </summary>
  public class MultipleTableDocument
  {
    /// <summary>
    /// Gets or sets document author.
    /// </summary>
    public string Author
    {
      get
      {
        // Returns null when the document has no Author property. These properties need a loaded or
        // created document, because Workbook is dereferenced.
        var prop = Workbook.GetProperty<Author>();
        return prop?.Value;
      }
      set
      {
        var prop = Workbook.GetProperty<Author>();
        // A missing property is not created, so the assignment is silently dropped.
        if (prop != null)
        {
          prop.Value = value;
        }
      }
    }

    /// <summary>
    /// Gets or sets last author
    /// </summary>
    public string LastAuthor
    {
      get
      {
        var prop = Workbook.GetProperty<LastAuthor>();
        return prop?.Value;
      }
      set
      {
        var prop = Workbook.GetProperty<LastAuthor>();
        if (prop != null)
        {
          prop.Value = value;
        }
      }
    }

    /// <summary>
    /// Gets or sets created. Date is saved in UTC format so all
    /// multiple table document file are compatible together.
    /// </summary>
    public System.DateTimeOffset? Created
    {
      get
      {
        return Workbook.GetProperty<Created>()?.Value;
      }
      set
      {
        var prop = Workbook.GetProperty<Created>();
        if (prop != null)
        {
          // A null assignment is stored as DateTimeOffset.MinValue, so reading it back yields
          // MinValue, not null.
          prop.Value = value ?? System.DateTimeOffset.MinValue;
        }
      }
    }

    /// <summary>
    /// Gets or sets major revision of multiple table document file.
    /// </summary>
    public int MajorVersion
    {
      get
      {
        var prop = Workbook.GetProperty<Version>();
        if (prop != null)
        {
          return prop.Major;
        }
        // Without a Version property both version numbers read as 0, and setting them has no
        // effect.
        return 0;
      }
      set
      {
        var prop = Workbook.GetProperty<Version>();
        if (prop != null)
        {
          prop.Major = value;
        }
      }
    }

    /// <summary>
    /// Gets or sets minor revision of multiple table document file.
    /// </summary>
    public int MinorVersion
    {
      get
      {
        var prop = Workbook.GetProperty<Version>();
        if (prop != null)
        {
          return prop.Minor;
        }
        return 0;
      }
      set
      {
        var prop = Workbook.GetProperty<Version>();
        if (prop != null)
        {
          prop.Minor = value;
        }
      }
    }

    /// <summary>
    /// Document object representation.
    /// </summary>
    internal Workbook Workbook { get; set; }

    /// <summary>
    /// Gets a value indicating whether this instance is loaded.
    /// </summary>
    /// <value><c>true</c> if this instance is loaded; otherwise, <c>false</c>.</value>
    public bool IsLoaded
    {
      // True after any Load or Create. The table members dereference Workbook and need this to be
      // true.
      get { return this.Workbook != null; }
    }

    /// <summary>
    /// Loads document from file asynchrounously. Only loads the selected table string and minimal informartion for the others.
    /// </summary>
    /// <param name="filePath">File path of xml multiple table document.</param>
    /// <param name="tableName">The specific table to load in detail.</param>
    /// <returns>A task.</returns>
    public async Task LoadTableAsync(string filePath, string tableName)
    {
      var reader = new XmlElementParser();
      using (var r = XmlReader.Create(filePath, new XmlReaderSettings { NameTable = reader.NameTable, Async = true }))
      {
        var workbook = await reader.ParseAsync(r, element =>
                                     {
                                       // The predicate returns false only for the worksheet whose
                                       // name equals tableName, using an ordinal, case-sensitive
                                       // comparison. Every other element, including other
                                       // worksheets, returns true.
                                       if (element is Worksheet) //Only load the worksheet object which we are interested in
                                       {
                                         return tableName != ((Worksheet)element).Name.Value;
                                       }
                                       return true;
                                     }).ConfigureAwait(false);
        // Workbook is replaced only after parsing succeeded. A parse error leaves the previous
        // document in place.
        Workbook = workbook;
      }
    }

    /// <summary>
    /// Loads document from file asynchrounously.
    /// </summary>
    /// <param name="filePath">File path of xml multiple table document.</param>
    /// <returns>A task.</returns>
    public async Task LoadAsync(string filePath)
    {
      var reader = new XmlElementParser();
      // prefere the backup then the original multiple table
      SafeStreamWriter.RestoreBackup(filePath);
      using (var fs = new StreamReader(filePath))
      {
        using (XmlReader r = XmlReader.Create(fs, new XmlReaderSettings { NameTable = reader.NameTable, Async = true }))
        {
          var workbook = await reader.ParseAsync(r).ConfigureAwait(false);
          Workbook = workbook;
        }
      }
    }

    /// <summary>
    /// Creates new document with provided document properties.
    /// </summary>
    /// <param name="userName">Values for author and last author.</param>
    /// <param name="created">Value for creation time.</param>
    public void Create(string userName, System.DateTimeOffset created)
    {
      // Replaces any loaded document. The version starts at 1.0.
      Workbook = new Workbook();
      Workbook.Properties = new Internals.DocumentProperties();
      Workbook.Properties.Add(new Author { Value = userName });
      Workbook.Properties.Add(new LastAuthor { Value = userName });
      Workbook.Properties.Add(new Created { Value = created });
      Workbook.Properties.Add(new Version { Major = 1, Minor = 0 });
    }

    /// <summary>
    /// Saves multiple table document to file asynchronously.
    /// </summary>
    /// <param name="filePath">Path to destination folder where to save document.</param>
    /// <param name="addChecksum">Set to <c>true</c> if checksum should be added.</param>
    /// <param name="cancellation">Cancellation token. </param>
    /// <returns>A task.</returns>
    public async Task SaveAsync(string filePath, bool addChecksum, CancellationToken cancellation)
    {
      // Entitize writes line breaks in text as character references, so carriage returns are not
      // normalized away when the file is parsed again.
      var settings = new XmlWriterSettings()
      {
        Async = true,
        Indent = true,
        IndentChars = "\t",
        NewLineHandling = NewLineHandling.Entitize,
        Encoding = Encoding.UTF8,
        OmitXmlDeclaration = false,
        NamespaceHandling = NamespaceHandling.OmitDuplicates
      };
      // use a safe stream writer when saving multiple table files
      using (var stream = SafeStreamWriter.Create(filePath))
      {
        using (XmlWriter writer = XmlWriter.Create(stream, settings))
        {
          // The checksum is computed from the in-memory document before anything is written.
          // Passing null leaves it out of the header.
          await XmlElementWriter.CreateHeaderAsync(writer, addChecksum ? (int?)Workbook.GetChecksum() : null).ConfigureAwait(false);
          await XmlElementWriter.WriteXmlElementAsync(writer, Workbook, cancellation).ConfigureAwait(false);
          // Flush before End so every byte reaches the stream before it is marked complete. If
          // writing throws or is cancelled, End is skipped and the stream is only disposed.
          await writer.FlushAsync().ConfigureAwait(false);
          // since it was saved successfully, we should make sure that the backup is deleted,
          // so that the backup file wont be used when powerfail occurrs
          stream.End();
        }
      }
    }

    /// <summary>
    /// Gets table names.
    /// </summary>
    /// <returns>List of table names.</returns>
    public string[] GetTableNames()
    {
      return Workbook.Worksheets.GetNames();
    }

    /// <summary>
    /// Checks if specific table exists.
    /// </summary>
    /// <param name="tableName">Name of the table.</param>
    /// <returns>True if table exists.</returns>
    public bool ContainsTable(string tableName)
    {
      return Workbook.Worksheets.Contains(tableName);
    }

    /// <summary>
    /// Gets row count for specified worksheet.
    /// </summary>
    /// <param name="tableName">Name of the table to get row count.</param>
    /// <returns>Row count. Table name is undefined or does not exists returns -1</returns>
    public int GetRowCount(string tableName)
    {
      Table table = Workbook.GetTable(tableName);
      // -1 means there is no such table or no row list. An existing empty table gives 0.
      if (table == null || table.Rows == null)
      {
        return -1;
      }
      return table.Rows.Count;
    }

    /// <summary>
    /// Gets row cell values specified by index.
    /// </summary>
    /// <param name="tableName">Name of the table to get row from.</param>
    /// <param name="idx">Row index.</param>
    /// <returns>Collection of row cell values, if table does not exists or index is outside range then return value is <c>null</c>.</returns>
    public IEnumerable<object> GetRow(string tableName, int idx)
    {
      Table table = Workbook.GetTable(tableName);
      // A negative or out-of-range index gives null rather than throwing.
      if (table == null || table.Rows == null || idx < 0 || idx >= table.Rows.Count)
      {
        return null;
      }
      List<object> objectArray = new List<object>();
      foreach (var cell in table.Rows[idx].Cells)
      {
        // A cell without data contributes a null entry, so the list length always equals that
        // row's cell count, which can differ between rows.
        objectArray.Add(cell.Data?.Value);
      }
      return objectArray;
    }

    /// <summary>
    /// Add new row to table. Table is created if it does not exists.
    /// </summary>
    /// <param name="tableName">Name of the table to add row to.</param>
    /// <param name="cells">Cell values to add.</param>
    public void AddRow(string tableName, IEnumerable<object> cells)
    {
      // The table is created when missing, so an unknown table name never makes AddRow fail.
      Table table = CreateTable(tableName);
      Row row = new Row();
      // If cells is null, this foreach throws after CreateTable has already added the table.
      foreach (var cell in cells)
      {
        Cell c = new Cell();
        c.Data = Data.Create(cell);
        row.Cells.Add(c);
      }
      table.Rows.Add(row);
    }

    /// <summary>
    /// Removes row from a multiple table document specified by index.
    /// </summary>
    /// <param name="tableName">Name of the table to remove row from.</param>
    /// <param name="index">Index of row to remove.</param>
    /// <returns><c>true</c> if row is removed.</returns>
    public bool RemoveRow(string tableName, int index)
    {
      Table table = Workbook.GetTable(tableName);
      if (table == null)
      {
        return false;
      }
      // An invalid index returns false instead of throwing.
      if (index < 0 || table.Rows.Count <= index)
      {
        return false;
      }
      table.Rows.RemoveAt(index);
      return true;
    }

    /// <summary>
    /// Adds new table to multiple table document.
    /// </summary>
    /// <param name="tableName">Name of the table to add.</param>
    public void AddNewTable(string tableName)
    {
      CreateTable(tableName);
    }

    /// <summary>
    /// Creates a new table, if it does not exists
    /// </summary>
    /// <param name="tableName">Name of the table to add.</param>
    /// <returns>Created table or existing table if name already was in use.</returns>
    private Table CreateTable(string tableName)
    {
      // An existing table is returned unchanged, so AddNewTable on a name already in use does
      // nothing.
      Table table = Workbook.GetTable(tableName);
      if (table == null)
      {
        Worksheet worksheet = new Worksheet();
        worksheet.Name.Value = tableName;
        worksheet.Table = new Table();
        Workbook.Worksheets.Add(worksheet);
        return worksheet.Table;
      }
      return table;
    }

    /// <summary>
    /// Removes specified table.
    /// </summary>
    /// <param name="tableName">Name of the table to remove.</param>
    public void RemoveTable(string tableName)
    {
      Workbook.Worksheets.Remove(tableName);
    }
  }
}
