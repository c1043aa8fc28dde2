namespace RaldeRen.RuntimeManagement;

/// <summary>
/// Flags can be combined; all four together give 15.
/// </summary>
[Flags]
public enum RegistryKeyNotificationTypes
{
    /// <summary>
    /// Switch on notification for adding or removing sub keys
    /// </summary>
    AddOrRemoveSubkey = 1,

    /// <summary>
    /// Switch on notification for changing the attributes of keys
    /// </summary>
    ChangeKeyAttributes = 2,

    /// <summary>
    /// Switch on notification for changing values of keys
    /// </summary>
    ChangeValue = 4,

    /// <summary>
    /// Switch on notification for changing the security descriptor of keys
    /// </summary>
    ChangeSecurityDescriptor = 8
}
