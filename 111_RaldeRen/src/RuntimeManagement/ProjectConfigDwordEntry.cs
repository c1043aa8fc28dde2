namespace RaldeRen.RuntimeManagement;

/// <summary>
/// Represents an instance of an server environment entry.
/// </summary>
public class ProjectConfigDwordEntry : ProjectConfigEntry
{
    /// <summary>
    /// Gets or sets the value.
    /// </summary>
    /// <value>
    /// The value.
    /// </value>
    public uint? Value { get; set; }

    /// <summary>
    /// Returns null when no value is set.
    /// </summary>
    public override object? GetValue()
    {
        return Value;
    }

    /// <summary>
    /// Carries the server version along so the receiver can tell which server the entry belongs to.
    /// </summary>
    public override RemConfigEntry ToRemConfigEntry(ProjectServerVersion version)
    {
        return new RemDwordConfigEntry
        {
            Key = Key,
            Value = Value,
            Version = version
        };
    }
}
