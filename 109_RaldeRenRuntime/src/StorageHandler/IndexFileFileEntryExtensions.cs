/*
 * Converts an index file entry into remote context info with its path as a URL, its name, and its
 * start time, or DateTimeOffset.MinValue when the start is null.
 */
using System;
using RaldeRen.Runtime.SqlFileStorage;
using RaldeRen.RemoteService;

namespace RaldeRen.Runtime.StorageHandler
{
	internal static class IndexFileFileEntryExtensions
	{
		public static RemContextInfo ToRemContextInfo(this IndexFileFileEntry fileEntry)
		{
			return new RemContextInfoEx()
			{
				Url = fileEntry.FilePath.ToUrl(),
				Name = fileEntry.Name,
				TimestampFrom = fileEntry?.Start ?? DateTimeOffset.MinValue
			};
		}
	}
}
