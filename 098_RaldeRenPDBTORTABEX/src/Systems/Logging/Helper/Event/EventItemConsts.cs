using System.Collections.Generic;
using RaldeRen.ProjectFileModel;
using MelveLor.PDB;
using MelveLor.PDB.Helper;

namespace RaldeRen.PDB.TORTABEX.Systems.Logging.Helper.Event
{
  /// <summary>
  /// Key and column names for the event item table of a category.
  /// </summary>
  internal class EventItemConsts
  {
    internal class Nodes
    {
      /// <summary>
      /// Key that identifies the node belonging to the logging events collection.
      /// </summary>
      internal const string KeyRoot = "EventItems";
    }

    internal class Columns
    {
      /// <summary>
      /// Internal name of the event item.
      /// </summary>
      internal const string Name = "Name";

      /// <summary>
      /// Internationalized text for the event item.
      /// </summary>
      internal const string LanguageText = "LanguageText";

      /// <summary>
      /// List of callback parameter data types for the event item.
      /// </summary>
      internal const string ParamNames = "ParamNames";

      /// <summary>
      /// Miscellaneous comments for the event item.
      /// </summary>
      internal const string Comment = "Comment";

      /// <summary>
      /// Determine whether logging event is active or not.
      /// </summary>
      internal const string Enabled = "Enabled";
    }
  }
}
