/*
 * Read-only view of a stored entry: local and UTC timestamps, originating user and machine,
 * localizable and stored texts, parameter values, storage and whether notes exist. HistoricalID is
 * the only member that can also be set.
 */
using System;
using System.Xml.Serialization;
using RaldeRen.Runtime;

namespace RaldeRen.RemoteService
{
  public interface IStoredEntry
  {
    /// <summary>
    /// LocalizedName
    /// </summary>
    string Name { get; }
    /// <summary>
    /// ParentName
    /// </summary>
    string ParentFullName { get; }
    DateTime Timestamp { get; }
    DateTime UtcTimestamp { get; }
    string User { get; }
    string Machine { get; }
    string LocalizableText { get; }
    string LocalizableName { get; }
    string LocalizableParentName { get; }
    ILocalizedEntryTexts StoredTexts { get; }
    RemParameterValue[] StoredParameterValues { get; }
    RemStorage Storage { get; }

    int HistoricalID { get; set; }
    bool HasNotes {get;}
  }
}
