/*
 * Holds one stored state record with its activation, acknowledge and deactivation times, counts,
 * user and machine, links to localized text rows, to its definition and alarm instance type, and
 * the notes and parameter values attached to it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using RaldeRen.Runtime.StorageServer;

namespace RaldeRen.Runtime.SqlFileStorage.Entries
{
    public class StateEntry
    {
        public const string TableName = "StateEntries";

        public StateEntry() :
            base()
        {
            // Both collections start empty, so a new entry's notes and parameters can be
            // enumerated without a null check, and notes can be added.
            this.Notes = new Collection<NoteEntry>();
            this.ParameterValues = new Collection<ParameterValueEntry>();
        }

        public int Id { get; set; }

        [DefaultValue(null)]
        public DbTimestamp ActivationTime { get; set; }

        [DefaultValue(null)]
        public string UserName { get; set; }

        [DefaultValue(null)]
        public string MachineName { get; set; }

        public int State { get; set; }

        public Int32 ActivationCount { get; set; }

        [DefaultValue(null)]
        public Int32? ActivationOrder { get; set; }

        [DefaultValue(null)]
        public Int32? Lcid { get; set; }

        public Int32 UTCOffset { get; set; }

        [DefaultValue(null)]
        public DbTimestamp AcknowledgeTime { get; set; }

        [DefaultValue(null)]
        public DbTimestamp DeactivationTime { get; set; }

        /// <summary>
        /// Timestamp is a plain Int64, while the activation, acknowledge and deactivation times use
        /// DbTimestamp.
        /// </summary>
        public Int64 Timestamp { get; set; }

        /// <summary>
        /// Gets 'GroupName'
        /// </summary>
        public virtual TextTableEntry LocalizedGroupName { get; set; }

        /// <summary>
        /// Gets 'ClassName'
        /// </summary>
        public virtual TextTableEntry LocalizedClassName { get; set; }

        /// <summary>
        /// Gets 'ObjectName'
        /// </summary>
        public virtual TextTableEntry LocalizedName { get; set; }

        /// <summary>
        /// Gets 'ObjectText'
        /// </summary>
        public virtual TextTableEntry LocalizedText { get; set; }

        /// <summary>
        /// Gets 'ObjectAck'
        /// </summary>
        public AlarmInstanceTypeEntry TypeInstance { get; set; }

        /// <summary>
        /// Gets a collection of 'Note'.
        /// </summary>
        public virtual ICollection<NoteEntry> Notes { get; set; }

        /// <summary>
        /// Gets the DefinitionEntry.
        /// </summary>
        public virtual DefinitionEntry Definition { get; set; }

        /// <summary>
        /// Gets a collection of 'ParameterEntry'.
        /// </summary>
        public virtual IEnumerable<ParameterValueEntry> ParameterValues { get; set; }

        /// <summary>
        /// Declared as IEnumerable although the constructor assigns a Collection, so callers cannot
        /// add through this property without a cast.
        /// </summary>
        public virtual TextTableEntry LocalizedStateText { get; set; }
    }
}
