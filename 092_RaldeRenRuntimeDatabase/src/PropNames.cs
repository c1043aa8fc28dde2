namespace RaldeRen.Runtime.Database
{
  /// <summary>
  /// The SQLite PRAGMA settings the runtime takes from its configuration.
  /// </summary>
  public enum PropNames
  {
    CacheSize,
    JournalMode,
    SyncMode,
    TempStore
  }

  /// <summary>
  /// Values of PRAGMA journal_mode.
  /// </summary>
  public enum JournalModes
  {
    DELETE,
    TRUNCATE,
    PERSIST,
    MEMORY,
    WAL,
    OFF
  }

  /// <summary>
  /// Values of PRAGMA synchronous.
  /// </summary>
  public enum SyncModes
  {
    OFF = 0,
    NORMAL = 1,
    FULL = 2,
    EXTRA = 3
  }

  /// <summary>
  /// Values of PRAGMA temp_store.
  /// </summary>
  public enum TempStores
  {
    DEFAULT = 0,
    FILE = 1,
    MEMORY = 2
  }
}
