namespace RaldeRen.ProjectFileModel;

/// <summary>
/// Unknown is 0 and is the value of an unset field.
/// </summary>
public enum ProjectFileType
{
    Unknown,
    Default,
    Tortabex,
    Mdb,
    RaldeRenXml,
    Development
}
