/*
 * Implements INotification for console runs: messages go to standard output or error, and
 * questions are answered without input. Journal calls raise Environment.ExitCode to 1 for a
 * warning, 2 for an error and 3 for an exception. Notify and Journalize take the same lock, so
 * output from several threads does not interleave.
 */
using System;

namespace RaldeRen.Tools
{
    internal class NotificationToConsole : INotification
    {
        private readonly object thisLock = new object();

        /// <summary>
        /// Returns a fixed label rather than a file path.
        /// </summary>
        public string LogFileName
        {
            get { return "Console"; }
        }

        public bool Verbose { get; set; }

        public void ClearLog()
        {
            Console.Clear();
        }

        /// <summary>
        /// Warnings and errors are prefixed with their type and a tab. Every message then blocks
        /// until a line is read from standard input, with the lock still held.
        /// </summary>
        public void Notify(NotifyType type, string message)
        {
            lock (thisLock)
            {
                switch (type)
                {
                    case NotifyType.Warning:
                    case NotifyType.Error:
                        Console.Out.Write(type.ToString());
                        Console.Out.Write("\t");
                        break;
                    default:
                        break;
                }
                Console.Out.WriteLine(message);
                Console.Out.WriteLine("Press any key to continue");
                Console.In.ReadLine();
            }
        }

        public void Notify(NotifyType type, string message, bool showLogFileHint)
        {
            Notify(type, message);
        }

        /// <summary>
        /// Answers without showing anything: the first answer marked IsDefault is returned, or
        /// Empty when none is. Its Action is not run here.
        /// </summary>
        public NotificationAnswer Ask(NotificationMessage message, params NotificationAnswer[] answers)
        {
            // Antwort ermitteln, gib die als Voreinstellung definierte Antwort zurück.
            foreach (var answer in answers)
            {
                if (answer.IsDefault)
                {
                    return answer;
                }
            }
            return NotificationAnswer.Empty;
        }

        /// <summary>
        /// Makes the same choice as the overload above; type does not affect it.
        /// </summary>
        public NotificationAnswer Ask(NotifyType type, NotificationMessage message, params NotificationAnswer[] answers)
        {
            // Antwort ermitteln, gib die als Voreinstellung definierte Antwort zurück.
            foreach (var answer in answers)
            {
                if (answer.IsDefault)
                {
                    return answer;
                }
            }
            return NotificationAnswer.Empty;
        }

        /// <summary>
        /// Sets the exit code to 3 even after a warning or error. It then writes the message,
        /// followed by each exception in the inner chain, to standard error.
        /// </summary>
        public void Journalize(string message, Exception exception)
        {
            lock (thisLock)
            {
                Environment.ExitCode = 3;
                Console.Error.Write(RaldeRen.Localization.TextRes.GetText("MsgException"));
                Console.Error.Write(": ");
                Console.Error.WriteLine(message);
                LogException("\t", exception);
            }
        }

        public void Journalize(JournalizeType type, string message)
        {
            lock (thisLock)
            {
                switch (type)
                {
                    // Information is written only in Verbose mode and leaves the exit code
                    // unchanged.
                    case JournalizeType.Information:
                        if (Verbose)
                        {
                            Console.Out.WriteLine(message);
                        }
                        break;
                    case JournalizeType.Warning:
                        // A warning lifts only a clean exit code from 0 to 1, so a 2 or 3 stays.
                        if (Environment.ExitCode == 0)
                        {
                            Environment.ExitCode = 1;
                        }
                        Console.Out.Write(type.ToString());
                        Console.Out.Write("\t");
                        Console.Out.WriteLine(message);
                        break;
                    case JournalizeType.Error:
                        // An error does not lower an exception's 3, but it replaces 0 or an
                        // earlier warning's 1.
                        if (Environment.ExitCode == 0 || Environment.ExitCode == 1)
                        {
                            Environment.ExitCode = 2;
                        }
                        Console.Error.Write(type.ToString());
                        Console.Error.Write("\t");
                        Console.Error.WriteLine(message);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Recurses through InnerException, writing each message and, in Verbose mode, its stack
        /// trace.
        /// </summary>
        private void LogException(string indent, Exception exception)
        {
            Console.Error.WriteLine(exception.Message);
            if (Verbose)
            {
                // Stapelüberwachung der Ausnahme ausgeben.
                Console.Error.WriteLine(exception.StackTrace);
            }

            if (exception.InnerException != null)
            {
                // Stapeldetails an alle inneren Ausnahmen weiter zurückverfolgen.
                LogException(indent + "\t", exception.InnerException);
            }
        }
    }
}
