/*
 * Round-trips data through runtime storage files backed by SQLite, in a temp folder that belongs
 * to each test. It covers recipe files with their values, notes and changes, a timestamp encoding
 * with a non-whole-hour offset, and an archive index that separates finished files from the
 * current one. It also covers an alarm archive file and a trend archive file that is reopened
 * after closing. Each write test writes through the file type's own API, then reads back from the
 * same open file or from a fresh instance opened on the path.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using RaldeRen.RemoteService;
using RaldeRen.Runtime;
using RaldeRen.Runtime.AlarmServer;
using RaldeRen.Runtime.Database;
using RaldeRen.Runtime.RecipeServer;
using RaldeRen.Runtime.SqlFileStorage;
using RaldeRen.Runtime.SqlFileStorage.Entries;
using RaldeRen.Runtime.StorageHandler;
using RaldeRen.Runtime.StorageServer;
using Xunit;

namespace Net.Tests.RaldeRenRuntime
{
    /// <summary>
    /// xUnit makes a new instance for each test, so every test gets its own root folder from the
    /// field initializer and the constructor, and Dispose removes that folder afterwards.
    /// </summary>
    public class SqlFileStorageTests : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "rt109-sqlfile-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// One fixed UTC instant is used for every timestamp, so stored and read values compare
        /// exactly and do not depend on the clock.
        /// </summary>
        private readonly DateTimeOffset saved = new DateTimeOffset(2026, 3, 1, 10, 0, 0, TimeSpan.Zero);

        public SqlFileStorageTests()
        {
            // The storage server owns these files in the runtime; making it sets up the storage trace source they write to.
            _ = new StorageServer();
            // SQLite is chosen as the database client before any file below is created.
            DataBaseClientFactory.SetSqlClientFactory<SQLiteClientFactory>();
            Directory.CreateDirectory(root);
        }

        public void Dispose()
        {
            // Only these two failures are swallowed, so a folder that cannot be removed does not
            // fail an otherwise passing test, and any other exception still surfaces.
            try { Directory.Delete(root, true); } catch (IOException) { } catch (UnauthorizedAccessException) { }
        }

        // A recipe with two values, two notes and two value changes is written with one AddAsync, the file is closed,
        // opened again and read back.
        private async Task<IStoredRecipeData> SaveAndReadBackAsync()
        {
            // One int and one double are stored, so the read-back asserts also check that each
            // value keeps its type.
            var values = new IRecipeValue[]
            {
                new DbRecipeValueEntry { VariableName = "Speed", Value = 5 },
                new DbRecipeValueEntry { VariableName = "Temp", Value = 2.5 },
            };
            var notes = new IRecipeNote[]
            {
                new RecipeData.Note { Timestamp = saved, Text = "first", User = "op", Machine = "hmi" },
                new RecipeData.Note { Timestamp = saved.AddMinutes(1), Text = "second", User = "op", Machine = "hmi" },
            };
            var changes = new IRecipeChange[]
            {
                new RecipeData.Change { Timestamp = saved, VariableName = "Speed", User = "op", Machine = "hmi", PreviousValue = 1, NewValue = 5 },
                new RecipeData.Change { Timestamp = saved, VariableName = "Temp", User = "op", Machine = "hmi", PreviousValue = 1.5, NewValue = 2.5 },
            };

            var path = Path.Combine(root, "Recipe1.db");
            var file = new SqlRecipeFile();
            await file.CreateAsync(null, path, "Recipe1", null, saved);
            // The finally closes and disposes the file even if AddAsync throws, so the reopen
            // below does not meet a file still open in this instance.
            try
            {
                var info = new DbRecipeInfoEntry { ClassName = "Mixer", Name = "Recipe1", Description = "Batch", LastSavedByUser = "op", LastSavedFromMachine = "hmi", LastSaved = saved };
                await file.AddAsync(info, values, notes, changes);
            }
            finally
            {
                await file.CloseAsync();
                ((IDisposable)file).Dispose();
            }

            var reopened = new SqlRecipeFile();
            Assert.True(await reopened.OpenAsync(null, path, true));
            try
            {
                var (data, result) = await reopened.GetStoredDataAsync("Mixer");
                Assert.Equal(RemRecipeActionSuccess.Succeeded, result);
                // The data is returned and checked only after the finally has closed the file. The
                // tests therefore pass only if GetStoredDataAsync hands back values already read,
                // not reads still tied to the open file.
                return data;
            }
            finally
            {
                await reopened.CloseAsync();
                ((IDisposable)reopened).Dispose();
            }
        }

        [Fact]
        public async Task Every_value_of_a_recipe_with_several_values_is_stored()
        {
            var data = await SaveAndReadBackAsync();

            // Sorting by name makes the check independent of the order in which the file returns
            // rows.
            var values = data.Values.OrderBy(v => v.VariableName).ToArray();
            Assert.Equal(new[] { "Speed", "Temp" }, values.Select(v => v.VariableName));
            // Assert.Equal compares as object here, so a value read back as a long or a double
            // instead of an int fails.
            Assert.Equal(5, values[0].Value);
            Assert.Equal(2.5, values[1].Value);
        }

        [Fact]
        public async Task Every_note_of_a_recipe_with_several_notes_is_stored()
        {
            var data = await SaveAndReadBackAsync();

            Assert.Equal(new[] { "first", "second" }, data.Notes.Select(n => n.Text).OrderBy(t => t));
        }

        [Fact]
        public async Task Every_change_of_a_recipe_is_stored_with_its_previous_and_new_value()
        {
            var data = await SaveAndReadBackAsync();

            var stored = data.Changes.OrderBy(c => c.VariableName).ToArray();
            Assert.Equal(new[] { "Speed", "Temp" }, stored.Select(c => c.VariableName));
            Assert.Equal(1, stored[0].PreviousValue);
            Assert.Equal(5, stored[0].NewValue);
            Assert.Equal(1.5, stored[1].PreviousValue);
            Assert.Equal(2.5, stored[1].NewValue);
        }

        // An alarm or log entry stamped in a zone with a half-hour offset (India, +5:30) keeps that offset when read back.
        [Fact]
        public void A_timestamp_with_a_half_hour_offset_reads_back_unchanged()
        {
            // 15:30 at +5:30 is the instant 10:00 UTC. The read must give back 15:30 with +5:30,
            // not 10:00 with a zero offset.
            var written = new DateTimeOffset(2026, 3, 1, 15, 30, 0, new TimeSpan(5, 30, 0));
            var stored = new DbTimestamp(written);

            var read = DbTimestamp.ToDateTimeOffset(stored.UtcTicks, stored.UtcOffset10, 2);

            // DateTimeOffset equality looks only at the instant, so the offset and the clock time
            // are checked separately to catch a lost offset.
            Assert.Equal(written.Offset, read.Offset);
            Assert.Equal(written.DateTime, read.DateTime);
        }

        // The index of an archive directory lists two finalized files and the current one; the historical lookup gives both finalized files.
        [Fact]
        public async Task The_index_lists_every_finalized_file_as_historical()
        {
            var directory = Path.Combine(root, "Archive1");
            // The index database is created inside the archive directory; the three entries below
            // are inserted directly, and none of their files exists.
            var index = await IndexFile.CreateAsync<StoredTrendSamplesFile>("Index.db", directory, ".tst", null);
            try
            {
                await index.InsertFileDbEntryAsync(new IndexFileFileEntry { FilePath = Path.Combine(directory, "A.tst"), Name = "A", Start = saved, End = saved.AddHours(1) });
                await index.InsertFileDbEntryAsync(new IndexFileFileEntry { FilePath = Path.Combine(directory, "B.tst"), Name = "B", Start = saved.AddHours(1), End = saved.AddHours(2) });
                // C has no End and is flagged Current, while A and B each have an End, so only A
                // and B are expected as historical.
                await index.InsertFileDbEntryAsync(new IndexFileFileEntry { FilePath = Path.Combine(directory, "C.tst"), Name = "C", Start = saved.AddHours(2), Current = true });

                var historical = await index.GetHistoricalFileDbEntriesAsync();

                Assert.Equal(new[] { "A", "B" }, historical.Select(e => e.Name).OrderBy(n => n));
                Assert.Equal("C", (await index.GetCurrentFileDbEntryAsync()).Name);
            }
            finally
            {
                // The index is closed in finally, so a failed assert still releases it before
                // Dispose deletes the folder.
                index.Close();
            }
        }

        // An active alarm "Tank 1 is full" is stored in an alarm archive file and read back: its text and its state text
        // stay apart.
        [Fact]
        public async Task A_stored_alarm_keeps_its_text_apart_from_its_state_text()
        {
            // Constructed only for its side effects, like the storage server in the constructor;
            // the instance itself is dropped.
            _ = new AlarmServer();
            var path = Path.Combine(root, "Alarms.db");
            var file = new StoredAlarmEntriesFile();
            // 1033 is the Windows LCID for English (United States), the same Lcid the alarm texts
            // carry.
            await file.CreateAsync(null, new IndexFileFileEntry { FilePath = path, Name = "Alarms", Start = saved, Current = true }, 1033);
            try
            {
                var alarm = new StorableBitAlarmState
                {
                    AlarmDefinition = new StorableBitAlarmDefinition
                    {
                        Name = "TankFull",
                        LocalizedName = "Tank full",
                        LocalizedText = "Tank 1 is full",
                        Priority = 1,
                        GroupDefinition = new StorableAlarmGroupDefinition { FullName = "Tanks", LocalizedName = "Tanks" },
                        ClassDefinition = new StorableClassDefinition { Name = "Error", LocalizedName = "Error" },
                    },
                    State = RemAlarmStates.Active,
                    ActivationCounter = 1,
                    ActivationTime = saved,
                    User = "op",
                    Machine = "hmi",
                    AlarmTexts = new RemLocalizedAlarmTexts
                    {
                        Lcid = 1033,
                        LocalizedName = "Tank full",
                        LocalizedText = "Tank 1 is full",
                        LocalizedStateText = "Active",
                        LocalizedParentName = "Tanks",
                        LocalizedClassName = "Error",
                    },
                };
                // The save must report true; the read below goes to the same still-open file,
                // without a reopen.
                Assert.True(await file.SaveEntriesAsync(new[] { new AlarmEntryToStore { AlarmToStore = alarm } }));

                var stored = await file.GetStoredEntriesAsync(10, Array.Empty<IClause>(), null);

                // One saved active alarm gives exactly one stored state, and its text and state
                // text must come back in their own fields.
                var state = Assert.Single(stored.States);
                Assert.Equal("Tank 1 is full", state.AlarmTexts.LocalizedText);
                Assert.Equal("Active", state.AlarmTexts.LocalizedStateText);
            }
            finally
            {
                await file.CloseAsync();
                ((IDisposable)file).Dispose();
            }
        }

        // A trend archive file is created as the runtime creates a new current file (no hash, metadata saved), closed,
        // and opened again, as after a runtime restart.
        [Fact]
        public async Task An_archive_file_created_by_the_runtime_opens_again_after_closing()
        {
            var path = Path.Combine(root, "Trend1.tst");
            var file = new StoredTrendSamplesFile();
            await file.CreateAsync(null, new IndexFileFileEntry { FilePath = path, Name = "Trend1", Start = saved, Current = true }, 1033);
            // The metadata is saved before closing; the reopened file's SystemLcid is then
            // expected to equal the 1033 given at creation.
            await file.SaveMetadataAsync();
            await file.CloseAsync();
            ((IDisposable)file).Dispose();

            var reopened = new StoredTrendSamplesFile();
            try
            {
                Assert.True(await reopened.OpenAsync(null, path, true));
                Assert.Equal(1033, reopened.SystemLcid);
            }
            finally
            {
                await reopened.CloseAsync();
                ((IDisposable)reopened).Dispose();
            }
        }
    }
}
