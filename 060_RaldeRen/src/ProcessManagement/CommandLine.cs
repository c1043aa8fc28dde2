/*
 * Provides a process's command line as raw text and as an argument list, each computed on first
 * access and then cached. The text is either given to the string constructor or fetched on demand
 * by calling the supplied function with the stored process ID, and Arguments is split from
 * FullText.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace RaldeRen.ProcessManagement
{
    public class CommandLine
    {
        /// <summary>
        /// Matches either a double-quoted run of at least one non-quote character, quotes kept, or
        /// a run of non-space, non-quote characters. For app.exe "C:\My Dir\a.txt" -v this yields
        /// app.exe, "C:\My Dir\a.txt" and -v, while an empty pair "" yields nothing.
        /// </summary>
        private static readonly Regex argumentParser = new Regex("(\"[^\\\"]+\"|[^\\s\"]+)", RegexOptions.IgnoreCase | RegexOptions.Compiled);

        private readonly uint processId;
        private readonly Func<uint, string> getCommandLine;
        private string fullCommandLine;
        private string[] arguments;

        internal CommandLine(uint processId, Func<uint, string> getCommandLineFunc)
        {
            this.processId = processId;
            this.getCommandLine = getCommandLineFunc;
        }

        internal CommandLine(string commandLine)
        {
            this.fullCommandLine = commandLine;
        }

        public string FullText
        {
            get { return this.fullCommandLine ?? (this.fullCommandLine = this.getCommandLine(this.processId)); }
        }

        public string[] Arguments
        {
            get { return this.arguments ?? (this.arguments = this.GetArguments().ToArray()); }
        }

        private IEnumerable<string> GetArguments()
        {
            var matches = argumentParser.Matches(this.FullText);
            foreach (Match match in matches)
            {
                if (match.Success && !string.IsNullOrEmpty(match.Value))
                {
                    yield return match.Value;
                }
            }
        }
    }
}
