/*
 * Turns alarm filters into SQL in two ways. AlarmFilterClauseBuilder and the generic ClauseBuilder
 * produce clause lists with literal values, which AlarmFilterCreator reads back into server-side
 * alarm filters, one per OR-separated group. SelectQuery with BuildQuery instead writes a
 * parameterized command that is run against an in-memory SQLite table. The expected strings pin
 * the clause order, quoting, date format and parameter names, and the last test switches the
 * current culture to check that values are written the same way under it.
 */
using System.Data.SQLite;
using System.Globalization;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.ClauseBuilder;
using RaldeRen.Runtime.Database.QueryBuilder;
using RaldeRen.Runtime.Filter;
using RaldeRen.Runtime.Filter.Extensions;
using RaldeRen.Runtime.QueryBuilder;
using Xunit;

namespace Net.Tests.RaldeRenRuntimeShared
{
    public class AlarmFilterTests
    {
        [Fact]
        public void AlarmFilterBecomesSqlClauseAndServerFilter()
        {
            // Each property set becomes one clause, joined by AND in the fixed order seen in the
            // expected string: classes, states, priority, time, user. The apostrophe in O'Warn is
            // doubled as SQL quoting requires.
            var clauses = new AlarmFilterClauseBuilder
            {
                DesiredClasses = new[] { "Alarm", "O'Warn" },
                DesiredStates = RemAlarmStates.Active | RemAlarmStates.Cleared,
                MinPriority = 2,
                MaxPriority = 5,
                MinTime = new DateTime(2024, 5, 1, 8, 0, 0),
                MaxTime = new DateTime(2024, 5, 2, 8, 0, 0),
                User = "admin",
            }.BuildClauses();

            // Active | Cleared is split into single flags written as numbers, giving IN (1,16);
            // the upper priority bound comes before the lower one, and times use the yyyy/MM/dd
            // HH:mm:ss form.
            Assert.Equal(
                "ClassName IN ('Alarm','O''Warn') AND State IN (1,16) AND Priority <= 5 AND Priority >= 2"
                + " AND Timestamp >= '2024/05/01 08:00:00' AND Timestamp <= '2024/05/02 08:00:00' AND User = 'admin'",
                clauses.ToSqlString());

            // The alarm server reads the same clauses back into its filter.
            var filter = Assert.Single(new AlarmFilterCreator().CreateObject(clauses));
            Assert.Equal(new[] { "Alarm", "O'Warn" }, filter.DesiredClasses);
            Assert.Equal(new[] { RemAlarmStates.Active, RemAlarmStates.Cleared }, filter.DesiredStates);
            Assert.Equal((2, 5), (filter.MinPriority, filter.MaxPriority));
            Assert.Equal(new DateTime(2024, 5, 2, 8, 0, 0), filter.MaxTime);
            Assert.Equal("admin", filter.User);
        }

        [Fact]
        public void ClausesJoinedByOrSplitIntoOneServerFilterEach()
        {
            // An And on the empty builder followed by an Or yields two clause groups, which the
            // creator splits into separate filters.
            var clauses = ClauseBuilder<HistoricalAlarmColumns>.Create()
                .And(HistoricalAlarmColumns.User).Equals("a")
                .Or(HistoricalAlarmColumns.User).Equals("b")
                .ToRemClauses();

            var filters = new AlarmFilterCreator().CreateObject(clauses);

            // One filter per group, in clause order, so the users read a then b.
            Assert.Equal(new[] { "a", "b" }, filters.Select(f => f.User));
        }

        [Fact]
        public void SelectQueryPutsFilterValuesIntoCommandParameters()
        {
            using var connection = new SQLiteConnection("Data Source=:memory:");
            connection.Open();
            using (var create = connection.CreateCommand())
            {
                // Priority is REAL so 3.5 and the 2.5 threshold compare as numbers; the two Info
                // rows differ only by user, so the OR branch can be seen to pick just one of them.
                create.CommandText = "CREATE TABLE Alarms (ClassName TEXT, Priority REAL, UserName TEXT);"
                    + "INSERT INTO Alarms VALUES ('Alarm', 3.5, 'a'), ('Warn', 1, 'b'), ('Info', 9, 'x'), ('Info', 9, 'y');";
                create.ExecuteNonQuery();
            }

            var query = new SelectQuery();
            query.SelectColumns("ClassName", "UserName");
            query.SelectFromTable("Alarms");
            // The first two conditions carry no level and end up ANDed in one parenthesized group;
            // the third names level 2 and is joined to that group by OR.
            query.Where("Priority", Comparison.GreaterOrEquals, 2.5);
            query.Where("ClassName", Comparison.In, new[] { "Alarm", "Warn" });
            query.Where("UserName", Comparison.Equals, "x", 2);
            query.OrderBy("UserName", Sorting.Ascending);

            using var command = connection.CreateCommand();
            // BuildQuery writes the SQL text and adds one parameter per value, named @p, a running
            // count from 1, an underscore and the column, so the two IN values become p2 and p3.
            command.BuildQuery(query);

            // Whitespace is collapsed before comparing, so only the tokens and their order matter.
            Assert.Equal("SELECT ClassName,UserName FROM Alarms WHERE ( (Priority >= @p1_Priority) AND (ClassName IN (@p2_ClassName,@p3_ClassName)) ) OR (UserName = @p4_UserName) ORDER BY UserName ASC",
                System.Text.RegularExpressions.Regex.Replace(command.CommandText, @"\s+", " ").Trim());
            Assert.Equal(new object[] { 2.5, "Alarm", "Warn", "x" }, command.Parameters.Cast<SQLiteParameter>().Select(p => p.Value));
            var rows = new List<string>();
            using (var reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    rows.Add(reader.GetString(0) + "/" + reader.GetString(1));
                }
            }
            // Alarm/a passes the AND group (3.5 and in the IN list) and Info/x passes the OR
            // branch; Warn fails the priority test and Info/y matches neither. The rows follow the
            // ORDER BY on UserName, a before x.
            Assert.Equal(new[] { "Alarm/a", "Info/x" }, rows);
        }

        [Fact]
        public void InWithOneValueFindsItsRow()
        {
            using var connection = new SQLiteConnection("Data Source=:memory:");
            connection.Open();
            using (var create = connection.CreateCommand())
            {
                create.CommandText = "CREATE TABLE Alarms (GroupFullName TEXT); INSERT INTO Alarms VALUES ('Kiln'), ('Dryer');";
                create.ExecuteNonQuery();
            }
            var query = new SelectQuery();
            query.SelectColumns("GroupFullName");
            query.SelectFromTable("Alarms");
            // A one-element array still gives an IN list with a single parameter.
            query.Where("GroupFullName", Comparison.In, new[] { "Kiln" });

            using var command = connection.CreateCommand();
            command.BuildQuery(query);

            Assert.Contains("GroupFullName IN (@p1_GroupFullName)", command.CommandText);
            Assert.Equal("Kiln", command.ExecuteScalar());
        }

        [Fact]
        public void NullValueWithCommandFindsTheRowWithoutValue()
        {
            using var connection = new SQLiteConnection("Data Source=:memory:");
            connection.Open();
            using (var create = connection.CreateCommand())
            {
                create.CommandText = "CREATE TABLE Alarms (ClassName TEXT, UserName TEXT); INSERT INTO Alarms VALUES ('Alarm', NULL), ('Warn', 'b');";
                create.ExecuteNonQuery();
            }
            var query = new SelectQuery();
            query.SelectColumns("ClassName");
            query.SelectFromTable("Alarms");
            query.Where("UserName", Comparison.Equals, null);

            using var command = connection.CreateCommand();
            command.BuildQuery(query);

            // In SQL a comparison with NULL by = is never true, so a null value is written as IS
            // NULL; the row found is the one whose UserName is NULL.
            Assert.Contains("UserName IS NULL", command.CommandText);
            Assert.Equal("Alarm", command.ExecuteScalar());
        }

        [Fact]
        public void SkippedWhereLevelIsRefused()
        {
            var query = new SelectQuery();

            // On a query with no conditions, level 2 skips level 1 and is refused with
            // ArgumentOutOfRangeException.
            Assert.Throws<ArgumentOutOfRangeException>(() => query.Where("UserName", Comparison.Equals, "x", 2));
        }

        [Fact]
        public void ClauseValuesAreWrittenTheSameInEveryCulture()
        {
            var culture = CultureInfo.CurrentCulture;
            // German formatting would write 1,5 and a dotted day-first date; the expected SQL
            // still has a decimal point and the slash-separated date.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                var sql = ClauseBuilder<HistoricalAlarmColumns>.Create()
                    .And(HistoricalAlarmColumns.Priority).GreaterOrEquals(1.5)
                    .And(HistoricalAlarmColumns.Timestamp).LessThan(new DateTime(2024, 5, 1, 8, 0, 0))
                    .SqlString;

                Assert.Equal("Priority >= 1.5 AND Timestamp < '2024/05/01 08:00:00'", sql);
            }
            finally
            {
                // Restoring in finally keeps the German culture from leaking into later tests on
                // this thread.
                CultureInfo.CurrentCulture = culture;
            }
        }
    }
}
