/*
 * Flattens a TableContainer into SerializeTable and SerializeRow objects whose rows map column and
 * dynamic names to values. PrepareForSerialize copies the container's version, then walks every
 * table and row; byte arrays under 512 bytes become Base64 strings, larger ones are written by
 * CreateByteArrayFile to files under ContentDirectory and only the path is kept. It needs the
 * constructor that takes a TableContainer, because with the parameterless one tableContainer is
 * null and PrepareForSerialize throws.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using RaldeRen.DataAccessLayerMdb.Extentions;

namespace RaldeRen.DataAccessLayerMdb.Data
{
    public class SerializeContainer : IDisposable
    {
        public List<SerializeTable> Tables { get; set; } = new List<SerializeTable>();
        /// <summary>
        /// A relative path, so files land below the current working directory; null puts them
        /// directly in it.
        /// </summary>
        public string ContentDirectory { get; set; } = @"VW7Bin";

        private TableContainer tableContainer;

        public string CurrentVersion { get; set; }

        public SerializeContainer()
        {

        }

        public SerializeContainer(TableContainer tableContainer)
        {
            this.tableContainer = tableContainer;
        }

        internal void PrepareForSerialize()
        {
            this.CurrentVersion = this.tableContainer.CurrentVersion;
            // Shared by every table and row, so file names stay distinct: the first large blob
            // gets suffix 0 and the next one anywhere gets 1.
            int fileCount = 0;
            this.Tables = this.tableContainer.Tables.Select(t =>
              {
                  var table = t.Value.Value;
                  var type = table.GetType();
                  // The table's runtime type name becomes TableName and the prefix of its blob
                  // files.
                  var serTab = new SerializeTable
                  {
                      TableName = type.Name
                  };
                  serTab.Rows = table.Rows.Select(r =>
                  {
                      var row = new SerializeRow(serTab);
                      foreach (var column in table.GetColumns())
                      {

                          // Keys are the enum member names. Example: 511 bytes become a
                          // 684-character Base64 string, while 512 bytes go to a file such as
                          // VW7Bin\TalaGroups_Icon_0.VW7bin, and that path is stored.
                          if (r[column.ToInt16()] is byte[] bytes)
                          {
                              if (bytes.Length < 512)
                              {
                                  row.Values.Add(column.ToString(), Convert.ToBase64String(bytes));
                              }
                              else
                              {
                                  var fileName = Path.Combine(this.ContentDirectory ?? "",
                                      serTab.TableName + "_" + column + "_" + fileCount + @".VW7bin");
                                  this.CreateByteArrayFile(fileName, bytes);
                                  row.Values.Add(column.ToString(), fileName);
                                  fileCount++;
                              }
                          }
                          else
                          {
                              row.Values.Add(column.ToString(), r[column.ToInt16()]);
                          }
                      }

                      // Dynamic values follow the same rule; a dynamic name equal to a column name
                      // makes Add throw ArgumentException.
                      foreach (var dyn in r.DynamicValues)
                      {
                          if (dyn.Value is byte[] bytes)
                          {
                              if (bytes.Length < 512)
                              {
                                  row.Values.Add(dyn.Key, Convert.ToBase64String(bytes));
                              }
                              else
                              {
                                  var fileName = Path.Combine(this.ContentDirectory ?? "",
                                      serTab.TableName + "_" + dyn.Key + "_" + fileCount + @".VW7bin");
                                  this.CreateByteArrayFile(fileName, bytes);
                                  row.Values.Add(dyn.Key, fileName);
                                  fileCount++;
                              }
                          }
                          else
                          {
                              row.Values.Add(dyn.Key, dyn.Value);
                          }
                      }
                      return row;
                  }).ToList();
                  return serTab;
              }).ToList();
        }

        void CreateByteArrayFile(string fileName, byte[] bytes)
        {
            if (this.ContentDirectory != null && !Directory.Exists(this.ContentDirectory))
            {
                Directory.CreateDirectory(this.ContentDirectory);
            }

            // FileMode.Create overwrites an existing file of the same name.
            using (var stream = new FileStream(fileName, FileMode.Create))
            {
                using (var bw = new BinaryWriter(stream))
                {
                    bw.Write(bytes);
                }
            }
        }

        public void Dispose()
        {
            // Only drops references; files already written stay on disk.
            this.tableContainer = null;
            this.CurrentVersion = null;
            this.Tables = null;
        }
    }

    public class SerializeTable
    {
        public string TableName { get; set; }

        public List<SerializeRow> Rows { get; set; } = new List<SerializeRow>();
    }

    public class SerializeRow
    {
        public Dictionary<string, object> Values = new Dictionary<string, object>();

        public SerializeRow()
        {
            
        }

        public SerializeRow(SerializeTable table)
        {
            this.Table = table;
        }

        /// <summary>
        /// Set only by the constructor that takes a table; the parameterless one leaves it null.
        /// </summary>
        public SerializeTable Table { get; }
    }
}
