/*
 * A stored log entry for remoting: name, local and UTC timestamps, category, localizable keys,
 * user, machine, a historical id, a notes flag, stored parameter values, localized texts and
 * storage. StoredTexts and ParentFullName are read-only views over StoredLogTexts and
 * CategoryFullName, so each of those values has a single backing property.
 */
using System;

using RaldeRen.NetCommands;

namespace RaldeRen.RemoteService
{
    /// <summary>
    /// Represents the remoting class historical message
    /// </summary>
    public class RemHistoricalLoggingEntry : IStoredEntry
    {
        [Order(461)]
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// Timestamp and UtcTimestamp are set separately, and nothing here keeps them consistent.
        /// </summary>
        [Order(464)]
        public DateTime Timestamp
        {
            get;
            set;
        }

        [Order(467)]
        public DateTime UtcTimestamp
        {
            get;
            set;
        }

        [Order(470)]
        public string CategoryFullName
        {
            get;
            set;
        }

        [Order(473)]
        public string LocalizableName
        {
            get;
            set;
        }

        [Order(476)]
        public string LocalizableText
        {
            get;
            set;
        }

        // UserName
        [Order(479)]
        public string User
        {
            get;
            set;
        }

        // MachineName
        [Order(482)]
        public string Machine
        {
            get;
            set;
        }

        [Order(485)]
        public int HistoricalID
        {
            get;
            set;
        }

        [Order(488)]
        public bool HasNotes
        {
            get;
            set;
        }

        //ArgumentParameters
        [Order(497)]
        public RemParameterValue[] StoredParameterValues
        {
            get;
            set;
        }

        //Texts
        [Order(494)]
        public RemLocalizedLoggingTexts StoredLogTexts
        {
            get;
            set;
        }


        /// <summary>
        /// Returns the same RemLocalizedLoggingTexts instance as StoredLogTexts, typed as the
        /// interface; it has no setter and no Order attribute, so it never holds a value of its
        /// own.
        /// </summary>
        public ILocalizedEntryTexts StoredTexts
        {
            get { return this.StoredLogTexts; }
        }

        public string ParentFullName
        {
            get { return this.CategoryFullName; }
        }

        [Order(500)]
        public RemStorage Storage
        {
            get;
            set;
        }

        [Order(503)]
        public string LocalizableParentName
        {
            get;
            set;
        }

    }

    /// <summary>
    /// Represents the remoting class LocalizedLoggingTexts
    /// </summary>
    public class RemLocalizedLoggingTexts : ILocalizedEntryTexts
    {
        /// <summary>
        /// A locale identifier stored next to the localized strings; nothing here checks that the
        /// strings match it.
        /// </summary>
        [Order(516)]
        public int Lcid
        {
            get;
            set;
        }

        [Order(520)]
        public string LocalizedText
        {
            get;
            set;
        }

        [Order(523)]
        public string LocalizedName
        {
            get;
            set;
        }

        [Order(526)]
        public string LocalizedParentName
        {
            get;
            set;
        }


    }

}
