namespace RaldeRen.RuntimeManagement;

/// <summary>
/// Represents an instance of an server environment entry.
/// </summary>
public abstract class ProjectConfigEntry
{
    /// <summary>
    /// Gets or sets the Registry key.
    /// </summary>
    /// <value>
    /// The Registry key.
    /// </value>
    public string Key { get; set; } = null!;

    /// <summary>
    /// Returns the stored value boxed, or null when none is set.
    /// </summary>
    public abstract object? GetValue();

    /// <summary>
    /// Stamps the entry with the server version it was read for.
    /// </summary>
    public abstract RemConfigEntry ToRemConfigEntry(ProjectServerVersion version);
}
