// Stand-in for the native runtime's project data (the process image the "RaldeRen.Manager" COM
// server keeps for a running project): the variables it is given, with handle, value, quality
// and time stamp. One instance per project name, shared by every manager object of the process,
// as the native server is one process for all its clients.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace RaldeRen.Server.Native
{
    public sealed class NativeProject
    {
        /// <summary>OPC quality "good".</summary>
        public const ushort QualityGood = 0xC0;

        private static readonly ConcurrentDictionary<string, NativeProject> projects =
            new ConcurrentDictionary<string, NativeProject>(StringComparer.OrdinalIgnoreCase);

        private readonly object sync = new object();
        private readonly Dictionary<string, int> handles = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        private readonly List<NativeVariable> variables = new List<NativeVariable>();

        private NativeProject(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public bool IsRunning { get; internal set; }

        /// <summary>The project of that name (created on first use).</summary>
        public static NativeProject Get(string name) => projects.GetOrAdd(name ?? string.Empty, n => new NativeProject(n));

        /// <summary>
        /// Gives the project a variable with its start value; a variable given again keeps its
        /// handle and takes the new value.
        /// </summary>
        public int AddVariable(string name, object value)
        {
            lock (sync)
            {
                if (!handles.TryGetValue(name, out var handle))
                {
                    variables.Add(new NativeVariable(name));
                    handle = variables.Count;
                    handles[name] = handle;
                }

                Set(handle, value);
                return handle;
            }
        }

        /// <summary>The handle of a variable, or -1 for a name the project does not have.</summary>
        public int GetHandle(string name)
        {
            lock (sync)
            {
                return name != null && handles.TryGetValue(name, out var handle) ? handle : -1;
            }
        }

        public NativeVariable Find(int handle)
        {
            lock (sync)
            {
                return handle >= 1 && handle <= variables.Count ? variables[handle - 1] : null;
            }
        }

        public bool Set(int handle, object value)
        {
            var variable = Find(handle);
            if (variable == null)
            {
                return false;
            }

            lock (sync)
            {
                variable.Value = value;
                variable.Quality = QualityGood;
                variable.Timestamp = DateTime.UtcNow;
            }

            return true;
        }
    }

    public sealed class NativeVariable
    {
        internal NativeVariable(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public object Value { get; internal set; }

        public ushort Quality { get; internal set; }

        public DateTime Timestamp { get; internal set; }
    }
}
