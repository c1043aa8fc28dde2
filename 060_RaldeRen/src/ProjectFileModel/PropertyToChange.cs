namespace RaldeRen.ProjectFileModel;

/// <summary>
/// One property value a project file migration sets: the item is found by its hierarchical key
/// (e.g. "Systems[ProjectSystem].ClientConfig[ClientConfig]"), the property by its name.
/// </summary>
public class PropertyToChange
{
    public string HierarchicalItemKey { get; set; }

    public string PropertyName { get; set; }

    public object Value { get; set; }
}
