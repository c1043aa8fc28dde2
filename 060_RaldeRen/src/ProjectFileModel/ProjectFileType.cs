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
    Development,

    // Names the runtime and the Server Manager use for the formats above.
    MdbDatabase = Mdb,
    MdbRuntimeFile = Mdb,
    V7 = Mdb,
    V6 = Tortabex,
    XmlProjectFile = Tortabex,
    XmlProjectFileCrypted = 6,
    ZippedXmlProjectFiles,
    BinaryHexEncoded,
    Solution,
    Both
}
