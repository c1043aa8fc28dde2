using System;
using System.IO;

namespace RaldeRen.Runtime.SqlFileStorage;

/// <summary>
/// Offers extensions to the interface IHistoricalFileStorage
/// </summary>
public static class IHistoricalFileEntryExtensions
{
	/// <summary>
	/// Returns the file name either the Name of the FileEntry or without any extensions <see cref="Path.GetFileNameWithoutExtension"/> of the FilePath
	/// </summary>
	/// <param name="fileEntry"></param>
	/// <returns></returns>
	public static string GetFileName(this IHistoricalFileStorage fileEntry)
	{
		if (fileEntry != null)
		{
			// Name wins when set; otherwise the path is used, so "C:\a\b.dat" gives "b".
			return string.IsNullOrEmpty(fileEntry.Name) ? Path.GetFileNameWithoutExtension(fileEntry.FilePath) : fileEntry.Name;
		}
		else
		{
			return string.Empty;
		}
	}

	/// <summary>
	/// Disposes the fileEntry if it implements IDisposable
	/// </summary>
	/// <param name="fileEntry"></param>
	public static void Dispose(this IHistoricalFileStorage fileEntry)
	{
		// Fills the gap for entries that are IDisposable but are held through this interface,
		// which does not expose Dispose.
		if (fileEntry is IDisposable disposable)
			disposable.Dispose();
	}
}
