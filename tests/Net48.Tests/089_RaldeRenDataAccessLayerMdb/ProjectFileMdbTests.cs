/*
 * Exercises the MDB project file class against a fresh SQLite-backed project for each test: save
 * and reopen, XML export and import, and deleting a language row. The constructor creates Demo.vw7
 * through MdbProjectFile.Create with its default version and language, then adds one TidxTexts row
 * named Greeting; Dispose deletes the whole directory. Each project instance is disposed by its
 * using block before the next one opens the same file.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.Data.Sqlite;
using RaldeRen.DataAccessLayerMdb;
using RaldeRen.DataAccessLayerMdb.Data;
using Xunit;

namespace Net48.Tests.DataAccessLayerMdb
{
    public class ProjectFileMdbTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "mdbtest-" + Guid.NewGuid().ToString("N"));
        private readonly string _file;

        public ProjectFileMdbTests()
        {
            Directory.CreateDirectory(_dir);
            _file = Path.Combine(_dir, "Demo.vw7");
            MdbProjectFile.Create(_file, "Demo");
            // Pooling is off so that this connection releases the file on dispose, before the
            // tests open it.
            using (var connection = new SqliteConnection("Data Source=" + _file + ";Pooling=False"))
            {
                connection.Open();
                // The L1031 column exists because Create's default lcid is 1031, and @a and @b
                // bind the name and the text in that order.
                MdbProjectFile.Run(connection, "INSERT INTO TidxTexts (ParentID, Name, L1031) VALUES (0, @a, @b)", "Greeting", "Hallo");
            }
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        private static Row<TidxTextsColumns> Greeting(RaldeRen.DataAccessLayerMdb.ProjectFileMdb.ProjectFileMdb project)
        {
            // Single fails unless exactly one row is named Greeting.
            return project.TableContainer.Tables.GetTable<TidxTexts>().Rows.Single(r => (string)r[TidxTextsColumns.Name] == "Greeting");
        }

        [Fact]
        public void LoadSaveReopen_KeepsAChangedValue_AndXmlExportLoadsBack()
        {
            using (var project = new RaldeRen.DataAccessLayerMdb.ProjectFileMdb.ProjectFileMdb(_file))
            {
                project.Load();
                Assert.Equal("7.3.0.4", project.TableContainer.CurrentVersion);
                Row<TidxTextsColumns> row = Greeting(project);
                Assert.Equal("Hallo", row["L1031"]);
                row["L1031"] = "Guten Tag";
                // SaveAsync is waited on synchronously so the write finishes before the project is
                // disposed and reopened.
                project.SaveAsync().GetAwaiter().GetResult();
            }

            string xml = Path.Combine(_dir, "Demo.xml");
            using (var project = new RaldeRen.DataAccessLayerMdb.ProjectFileMdb.ProjectFileMdb(_file))
            {
                project.Load();
                Assert.Equal("Guten Tag", Greeting(project)["L1031"]);
                project.SaveAsXML(xml);
            }

            using (var project = new RaldeRen.DataAccessLayerMdb.ProjectFileMdb.ProjectFileMdb(_file))
            {
                // LoadFromXML is used in place of Load here, so the changed text and the version
                // must come through the export.
                project.LoadFromXML(xml);
                Assert.Equal("Guten Tag", Greeting(project)["L1031"]);
                Assert.Equal("7.3.0.4", project.TableContainer.CurrentVersion);
            }
        }

        [Fact]
        public void DeletingALanguage_WithTheFontTableLoaded_Succeeds()
        {
            using (var project = new RaldeRen.DataAccessLayerMdb.ProjectFileMdb.ProjectFileMdb(_file))
            {
                project.Load();
                Assert.Empty(project.TableContainer.Tables.GetTable<TidxFonts>().Rows);
                var languages = project.TableContainer.Tables.GetTable<TcfgLanguages>();
                // Create inserted exactly one language row, so Single selects it, and its deletion
                // must complete without throwing while the font table is loaded.
                languages.DeleteRowAsync(languages.Rows.Single()).GetAwaiter().GetResult();
                // Deleted rows can remain in Rows with state Deleted, so the check only requires
                // that no row in any other state is left.
                Assert.Empty(languages.Rows.Where(r => r.State != RowState.Deleted));
            }
        }
    }
}
