/*
 * Storable logging types form a chain: each entry references its event definition, each event
 * definition its category, and each category an optional parent category. The event args pair a
 * read-only batch of remote historical entries with a settable Result.
 */
namespace RaldeRen.Runtime.LoggingServer
{
	using System;
	using System.Collections.ObjectModel;
	using RaldeRen.RemoteService;
	using RaldeRen.Runtime.SqlFileStorage;

	public class StorableLoggingCategoryDefinition : HistoricalLoggingCategoryDefinition
	{
		public StorableLoggingCategoryDefinition ParentCategoryDefinition
		{
			get;
			set;
		}
	}

	public class StorableLoggingEventDefinition : HistoricalLoggingEventDefinition
	{
		public StorableLoggingCategoryDefinition CategoryDefinition
		{
			get;
			set;
		}
	}

	public class StorableLoggingEntry : HistoricalLoggingEntryBase, IHistoricalFileEntry
	{
		public StorableLoggingEventDefinition EventDefinition
		{
			get;
			set;
		}

		public string NoteText
		{
			get;
			set;
		}

		public int HistoricalId
		{
			get;
			set;
		}
	}

	public class LoggingDataToStoreRequestEventArgs : EventArgs
	{
		public LoggingDataToStoreResults Result { get; set; }

		/// <summary>
		/// Despite the singular name, this holds the whole batch of entries.
		/// </summary>
		public ReadOnlyCollection<RemHistoricalLoggingEntry> HistoricalLoggingEntry { get; set; }
	}
}
