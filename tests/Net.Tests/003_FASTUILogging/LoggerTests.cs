/*
 * Exercises the Logger end to end. It starts a file log under log/ and writes one message for each
 * log type, plus an exception with an inner exception, each tagged with a fresh id. It then reads
 * the log file back and asserts that each message appears at its expected level name.
 */
using FAST.UI.DataProcessing;
using FAST.UI.Logging;
using FAST.UI.Logging.Contracts;
using Xunit;

namespace Net.Tests.FASTUILogging
{
    public class LoggerTests
    {
        /// <summary>
        /// The logger configured from the shipped log4net.config writes each log type at its level,
        /// prefixed with the caller's file, line and member.
        /// </summary>
        [Fact]
        public void LogsEachTypeAtItsLevelWithTheCallerToTheLogFile()
        {
            ILogger logger = new Logger(new FileHandling()) { FilePath = "log/" };
            logger.InitLogFile();

            // The "N" format gives 32 hex digits with no dashes; only lines with this run's id are
            // kept, so entries from earlier runs in the same log file can't satisfy the asserts.
            string id = Guid.NewGuid().ToString("N");
            // The overload without a log type is expected at DEBUG and is the only message whose
            // caller prefix is checked.
            logger.Log("debug " + id);
            logger.Log("info " + id, LogType.Info);
            logger.Log(LogType.Warning, "warning " + id);
            logger.Log("error " + id, LogType.ERR);
            logger.Log("fatal " + id, LogType.Fatal);
            // STANDARD gets no level name of its own; it is asserted at INFO.
            logger.Log("standard " + id, LogType.STANDARD);
            // The outer and the inner exception are each expected on their own ERROR line.
            logger.LogException(new InvalidOperationException("outer " + id, new ArgumentException("inner " + id)));

            string[] lines;
            // FileShare.ReadWrite lets the read open the file even if the logger still holds it
            // open for writing.
            using (var stream = new FileStream(Path.Combine("log", "FAST.UI.Service.log"), FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (var reader = new StreamReader(stream))
                lines = reader.ReadToEnd().Split('\n').Where(l => l.Contains(id)).ToArray();

            Assert.Contains(lines, l => l.Contains("DEBUG") && l.Contains("LoggerTests.cs:") && l.Contains("(LogsEachTypeAtItsLevelWithTheCallerToTheLogFile) debug"));
            Assert.Contains(lines, l => l.Contains("INFO") && l.Contains("info " + id));
            Assert.Contains(lines, l => l.Contains("WARN") && l.Contains("warning " + id));
            Assert.Contains(lines, l => l.Contains("ERROR") && l.Contains("error " + id));
            Assert.Contains(lines, l => l.Contains("FATAL") && l.Contains("fatal " + id));
            Assert.Contains(lines, l => l.Contains("INFO") && l.Contains("standard " + id));
            Assert.Contains(lines, l => l.Contains("ERROR") && l.Contains("[EXCEPTION] - Message: outer " + id));
            Assert.Contains(lines, l => l.Contains("ERROR") && l.Contains("[INNER EXCEPTION] - Message: inner " + id));
        }
    }
}
