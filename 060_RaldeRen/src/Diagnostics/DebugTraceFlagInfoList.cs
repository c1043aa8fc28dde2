/*
 * Describes each module's trace groups: a uint-based enum whose single-bit values become named
 * flags with bit offsets, plus per-module on/off state for each name and the bitmask combined from
 * it. DebugTraceFlagInfoList<TEnum> reads the 32 possible bits of the enum.
 * DebugTraceGroupsConfigList starts every group off, applies name/value updates and recomputes
 * TraceGroups. DebugTraceModulesConfigList keys these configs by module and passes a message when
 * either its level or its group allows it.
 */
namespace RaldeRen.Diagnostics
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;

    public class DebugTraceFlagInfo
    {
        public DebugTraceFlagInfo()
        {
        }

        /// <summary>
        /// The offset is the position of the single bit in the parsed value, so a value of 8 gives
        /// 3; a value that is not exactly one bit, such as 0 or 3, leaves the offset at its default
        /// of 0.
        /// </summary>
        internal DebugTraceFlagInfo(Type enumType, string name, int index)
        {
            var value = Convert.ToUInt32(Enum.Parse(enumType, name));
            this.Name = name;
            if (value == 1u << index)
            {
                this.BitOffset = index;
            }

            for (int i = 0; i < 32; i++)
            {
                if (value == 1u << i)
                {
                    this.BitOffset = i;
                    break;
                }
            }
        }

        public string Name { get; set; }

        public int BitOffset { get; set; }
    }

    /// <summary>
    /// A list of named group bits for one enum, keyed by group name.
    /// </summary>
    public class DebugTraceFlagInfoList<TEnum> : KeyedCollection<string, DebugTraceFlagInfo>, IDebugTraceFlagInfoList
        where TEnum : IConvertible
    {
        public string ModuleName { get; set; }

        public DebugTraceFlagInfoList()
        {
        }

        public DebugTraceFlagInfoList(string moduleName)
        {
            var debugGroupsType = typeof(TEnum);
            // Throws ArrayTypeMismatchException unless TEnum is an enum whose underlying type is
            // uint.
            if (!debugGroupsType.IsEnum)
            {
                throw new ArrayTypeMismatchException($"Generic typeargumen '{debugGroupsType.Name}'  of DebugTraceGroups is not Enum Type");
            }

            if (debugGroupsType.GetEnumUnderlyingType() != typeof(uint))
            {
                throw new ArrayTypeMismatchException($"Enum '{debugGroupsType.Name}' of DebugTraceGroups has incorrekt baseType (not uint)");
            }

            this.ModuleName = moduleName;
            // Tries every bit; Enum ToString gives a name for a defined value and the digits
            // otherwise, so undefined bits are skipped. With Net = 4 defined, bit 2 is added as
            // "Net" with offset 2, while bit 0 prints "1" and is left out.
            for (int i = 0; i < 32; i++)
            {
                uint bitMask = (uint)(1 << i);
                var bit = (TEnum)Enum.ToObject(debugGroupsType, bitMask);
                var bitName = bit.ToString();

                if (!string.IsNullOrEmpty(bitName))
                {
                    if (bitName != bitMask.ToString())
                    {
                        var debugTraceBit = new DebugTraceFlagInfo()
                        {
                            Name = bitName,
                            BitOffset = i,
                        };

                        this.Add(debugTraceBit);
                    }
                }
            }
        }

        /// <summary>
        /// Keyed by name, so lookups in TraceFlagInfos go by group name.
        /// </summary>
        protected override string GetKeyForItem(DebugTraceFlagInfo item)
        {
            return item.Name;
        }

        bool IDebugTraceFlagInfoList.Contains(string key)
        {
            return this.Contains(key);
        }

        DebugTraceFlagInfo IDebugTraceFlagInfoList.this[string key]
        {
            get
            {
                return this[key];
            }
        }
    }

    public class DebugTraceModulesConfigList : KeyedCollection<string, DebugTraceGroupsConfigList>
    {
        protected override string GetKeyForItem(DebugTraceGroupsConfigList item)
        {
            return item.ModuleName;
        }

        /// <summary>
        /// Updates the level and flags of a registered module; names of unregistered modules are
        /// ignored.
        /// </summary>
        public void ChangeConfig(Communication.TraceModuleGroup moduleTraceGroup)
        {
            if (this.Contains(moduleTraceGroup.ModuleName))
            {
                var debugTraceModuleConfig = this[moduleTraceGroup.ModuleName];
                debugTraceModuleConfig.Level = moduleTraceGroup.Level;
                debugTraceModuleConfig.ChangeTraceGroupConfig(moduleTraceGroup.TraceFlags);
            }
        }

        public bool CheckToTrace(DebugTraceLevel level, string moduleName, Enum group)
        {
            // True when the module is registered and its level passes or the group bit is enabled;
            // a Verbose message in an enabled group passes even when Level is Error.
            return this.Contains(moduleName) && (this[moduleName].CheckToTrace(level) || this[moduleName].CheckTraceFlags(group));
        }
    }

    /// <summary>
    /// Maps each group name of one module to whether it is enabled; TraceGroups holds the same
    /// state as a bitmask.
    /// </summary>
    public class DebugTraceGroupsConfigList : Dictionary<string, bool>
    {
        /// <summary>
        /// Gets the name of the module.
        /// </summary>
        /// <value>
        /// The name of the module.
        /// </value>
        public string ModuleName
        {
            get;

            private set;
        }

        /// <summary>
        /// Gets or sets the debug level.
        /// </summary>
        /// <value>
        /// The debug level.
        /// </value>
        public DebugTraceLevel Level { get; set; }

        /// <summary>
        /// Gets the debug group infos.
        /// </summary>
        /// <value>
        /// The debug group infos.
        /// </value>
        public IDebugTraceFlagInfoList TraceFlagInfos { get; private set; }

        /// <summary>
        /// Gets the current debug groups.
        /// </summary>
        /// <value>
        /// The debug groups.
        /// </value>
        public uint TraceGroups { get; private set; }

        public static DebugTraceGroupsConfigList Create<T>(string moduleName)
            where T : IConvertible
        {
            return new DebugTraceGroupsConfigList(new DebugTraceFlagInfoList<T>(moduleName));
        }

        /// <summary>
        /// Every group starts disabled at Informational level, and TraceGroups stays 0 until
        /// UpdateTraceGroups runs.
        /// </summary>
        public DebugTraceGroupsConfigList(IDebugTraceFlagInfoList traceFlagInfo)
        {
            this.TraceFlagInfos = traceFlagInfo;
            this.ModuleName = traceFlagInfo.ModuleName;
            this.Level = DebugTraceLevel.Informational;
            foreach (var debugInfo in traceFlagInfo)
            {
                this.Add(debugInfo.Name, false);
            }
        }

        /// <summary>
        /// A null array is ignored; unknown names are skipped, and the bitmask is rebuilt after the
        /// matching flags are applied.
        /// </summary>
        public void ChangeTraceGroupConfig(Communication.TraceFlag[] value)
        {
            if (value is null)
            {
                return;
            }

            var copyOfValues = value
                .Where(traceFlag => this.ContainsKey(traceFlag.Name));

            foreach (var test in copyOfValues)
            {
                this[test.Name] = test.Value;
            }

            this.UpdateTraceGroups();
        }

        internal IEnumerable<Communication.TraceFlag> GetTraceFlags()
        {
            // Evaluated lazily, so it reflects the state at enumeration time; GetTraceFlagsCopy
            // takes a snapshot.
            return this.Keys
                .Select(traceBitName => new Communication.TraceFlag { Name = traceBitName, Value = this[traceBitName] });
        }

        public Communication.TraceFlag[] GetTraceFlagsCopy()
        {
            return this.GetTraceFlags().ToArray();
        }

        /// <summary>
        /// Updates the debug groups.
        /// </summary>
        public void UpdateTraceGroups()
        {
            if (this.TraceFlagInfos != null)
            {
                // ORs the bits of all enabled groups; enabled groups at offsets 0 and 3 give 1 | 8
                // = 9.
                var valz = this
                    .Where(keyValue => keyValue.Value && this.TraceFlagInfos.Contains(keyValue.Key))
                    .Select(keyValue => this.TraceFlagInfos[keyValue.Key].BitOffset);

                var result = valz.Aggregate(0U, (current, bitNumber) => current | (uint)(1U << bitNumber));

                this.OnChangeTraceGroups(result);
            }
            else
            {
                this.OnChangeTraceGroups(0);
            }
        }

        /// <summary>
        /// The default only stores the value under a lock on this object; subclasses can override
        /// it to react to changes.
        /// </summary>
        protected virtual void OnChangeTraceGroups(uint traceGroups)
        {
            lock (this)
            {
                this.TraceGroups = traceGroups;
            }
        }

        /// <summary>
        /// Converts the TraceGroupValue to string names.
        /// </summary>
        /// <param name="groups"></param>
        /// <returns></returns>
        public IEnumerable<string> GetTraceGroupNames(Enum groups)
        {
            if (this.TraceFlagInfos is null)
            {
                return Enumerable.Empty<string>();
            }

            // Returns the names whose bit is set in the given value; 9 selects the groups at
            // offsets 0 and 3.
            var groupValue = Convert.ToUInt32(groups);
            return this.Keys
                .Where(tbn => this.TraceFlagInfos.Contains(tbn))
                .Select(tbn => new { tbn, bitMask = (uint)1 << this.TraceFlagInfos[tbn].BitOffset })
                .Where(a => (groupValue & a.bitMask) != 0)
                .Select(a => a.tbn);
        }

        /// <summary>
        ///  Checks  if module should trace, using TraceLevel
        /// </summary>
        /// <param name="level"></param>
        /// <returns>true, if level is low enough</returns>
        public bool CheckToTrace(DebugTraceLevel level)
        {
            // Passes when the level compares at or above the configured Level.
            return level >= this.Level;
        }

        /// <summary>
        /// Checks to trace flags.
        /// </summary>
        /// <param name="group">The debug group.</param>
        /// <returns></returns>
        public bool CheckTraceFlags(Enum group)
        {
            uint enumValue = Convert.ToUInt32(group);
            // Passes on any overlap with the enabled bits; a group value of 0 never passes.
            return (this.TraceGroups & enumValue) != 0;
        }
    }
}
