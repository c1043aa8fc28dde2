using System;
using System.Data.Common;

namespace RaldeRen.Runtime.SqlFileStorage;

/// <summary>
/// The entry class for an item in index table of the database.
/// </summary>
public class IndexFileFileEntry
{
	/// <summary>
	/// Primary id key in the database.
	/// </summary>
	public int? Id { get; internal set; }

	/// <summary>
	/// File path of the file.
	/// </summary>
	public string? FilePath { get; set; }

	/// <summary>
	/// Validity start as a point in time.
	/// </summary>
	public DateTimeOffset? Start { get; set; }

	/// <summary>
	/// Validity end of the entry as a point in time.
	/// </summary>
	public DateTimeOffset? End { get; set; }

	/// <summary>
	/// Hash value of the file.
	/// </summary>
	public string? Hash { get; set; }

	/// <summary>
	/// Name of the file.
	/// </summary>
	public string? Name { get; set; }

	/// <summary>
	/// Flag if this is the current entry.<br/>
	/// Its use depends on the provider.<br/>
	/// f.e. for SQLite "True" is stored in the DB<br/>
	/// and for H2 the true (upper level) Flag DBX$CURRENT is used.
	/// </summary>
	public bool Current { get; set; }

	/// <summary>
	/// Constructor that doesn't fill the data.
	/// </summary>
	public IndexFileFileEntry() { }

	/// <summary>
	/// Constructor that fills the date from the provided <paramref name="reader"/>
	/// </summary>
	/// <param name="reader"></param>
	internal IndexFileFileEntry(DbDataReader reader)
	{
		// Column order is fixed: id, path, start, end, hash, name, current; the query must select
		// them in this order.
		Id = reader.GetInt32(0);
		FilePath = reader.GetString(1);
		// Start is required and is stored as text; RoundtripKind keeps the stored offset or UTC
		// marker.
		Start = DateTimeOffset.Parse(reader.GetString(2), null, System.Globalization.DateTimeStyles.RoundtripKind);
		End = reader.IsDBNull(3) ? null : DateTimeOffset.Parse(reader.GetString(3), null, System.Globalization.DateTimeStyles.RoundtripKind);
		Hash = (!reader.IsDBNull(4)) ? reader.GetString(4) : null;
		Name = (!reader.IsDBNull(5)) ? reader.GetString(5) : null;
		// A null current flag reads as false.
		Current = (!reader.IsDBNull(6)) && reader.GetBoolean(6);
	}

	/// <summary>
	/// Returns true if its flag <see cref="Current"/> and <see cref="Name"/> are the same as in the <paramref name="currentFileStorage"/>
	/// Has to be used if IndexFileFileEntries are returned from a source provider query,
	/// because the DBX$CURRENT flag can be set in a file but not in a table.
	/// </summary>
	/// <param name="currentFileStorage"></param>
	/// <returns></returns>
	public bool IsValid(IHistoricalFileStorage currentFileStorage)
	{
		// False for a null storage; the Current flag and the name must both match.
		return (currentFileStorage != null) && (Current == currentFileStorage.Current) && Name == currentFileStorage.Name;
	}
}
