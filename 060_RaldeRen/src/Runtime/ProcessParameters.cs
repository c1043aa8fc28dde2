/*
 * Base for command-line argument sets. Derived classes supply defaults, map each name/value pair
 * onto their properties, provide help lines and list the arguments that recreate the set. Parse
 * resets the help flag and error text, then OnParse splits each argument and records the rejected
 * ones. ToString joins GetArguments with spaces, and CompareTo orders instances by that text,
 * ignoring case.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RaldeRen.Runtime
{
    public abstract class ProcessParameters : IComparable<ProcessParameters>
    {
        #region Constructor

        /// <summary>
        /// Defaults are set from the base constructor, so a derived override runs before the
        /// derived constructor body.
        /// </summary>
        protected ProcessParameters()
        {
            OnSetDefaultValues();
        }

        protected ProcessParameters(string[] args) : this()
        {
            OnSetDefaultValues();
            Parse(args);
        }

        #endregion // Constructor

        public bool IsHelpRequested { get; private set; }

        public bool HasInvalidParameter => !string.IsNullOrEmpty(InvalidParameters);

        public string InvalidParameters { get; private set; }

        public string HelpText => OnGetHelpText();

        public void Parse(string[] args)
        {
            IsHelpRequested = false;
            InvalidParameters = string.Empty;
            OnParse(args);
        }

        /// <summary>
        /// Arguments are handled in order. A "?" or "help" in any case sets IsHelpRequested and
        /// stops, so later arguments are neither applied nor reported.
        /// </summary>
        protected virtual void OnParse(string[] args)
        {
            foreach (var arg in args)
            {
                if (arg == "?" || arg.ToLowerInvariant() == "help")
                {
                    IsHelpRequested = true;
                    return;
                }

                // Splits at the first '=' only, so "a=b:c" gives name a and value b:c. ':' is
                // tried only when no '=' is present, and a bare "flag" passes a null value.
                var splittedArg = arg.Split(new[] { '=' }, 2);
                if (splittedArg.Length != 2)
                {
                    splittedArg = arg.Split(new[] { ':' }, 2);
                }

                if (!OnSetPropertyFromArgument(splittedArg[0], splittedArg.Length == 2 ? splittedArg[1] : null))
                {
                    // Rejected arguments are appended verbatim, each followed by CRLF, for
                    // ShowParameterError to print.
                    InvalidParameters += arg + "\r\n";
                }
            }
        }

        protected abstract bool OnSetPropertyFromArgument(string argument, string value);

        public void ShowHelp()
        {
            Console.Write(OnGetHelpText());
        }

        public void ShowParameterError()
        {
            Console.Write("Invalid Parameter: \r\n");
            Console.Write(InvalidParameters);
        }

        protected virtual void OnSetDefaultValues()
        {
        }

        /// <summary>
        /// After the header, each help line is tab-indented and CRLF-terminated. An empty array
        /// yields the header alone, and null yields the fallback sentence.
        /// </summary>
        protected virtual string OnGetHelpText()
        {
            var parameters = OnGetCommandlineParameterHelp();
            if (parameters != null)
            {
                return "Commandline Parameters: \r\n" + parameters.Aggregate(string.Empty,
                           (current, parameterValue) => current + "\t" + parameterValue + "\r\n");
            }

            return "No help on commandline parameter available.";
        }

        protected virtual string[] OnGetCommandlineParameterHelp()
        {
            return null;
        }

        public int CompareTo(ProcessParameters other)
        {
            if (ReferenceEquals(this, other))
            {
                return 0;
            }

            if (other is null)
            {
                return 1;
            }

            return OnCompareTo(other);
        }

        /// <summary>
        /// Compares the space-joined argument text ordinally and ignoring case, so two sets listing
        /// the same arguments in the same order compare equal.
        /// </summary>
        protected int OnCompareTo(ProcessParameters other)
        {
            return string.Compare(ToString(), other.ToString(), StringComparison.OrdinalIgnoreCase);
        }

        public string[] GetArguments()
        {
            var args = new List<string>();
            OnAddArgumentsToList(args);

            return args.ToArray();
        }

        protected virtual void OnAddArgumentsToList(IList<string> arguments)
        {
        }

        public override string ToString()
        {
            var str = string.Empty;
            foreach (var arg in GetArguments())
            {
                if (string.IsNullOrEmpty(str))
                {
                    str = arg;
                }
                else
                {
                    str += " " + arg;
                }
            }

            return str;
        }
    }
}
