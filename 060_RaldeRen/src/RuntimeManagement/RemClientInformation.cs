/*
 * Value type describing a connecting client, passed to calls such as AttachSingleProject,
 * LoadProject and UnloadProject. Each field carries an Order number, from 86 to 100 in steps of
 * two.
 */
using System.Reflection;
using RaldeRen.NetCommands;

namespace RaldeRen.RuntimeManagement;

[Obfuscation(ApplyToMembers = false, Feature = "renaming")]
public struct RemClientInformation
{
    [Order(86)]
    public string ProjectName;

    [Order(88)]
    public string CurrentUser;

    [Order(90)]
    public string MachineName;

    [Order(92)]
    public Guid ClientId;

    [Order(94)]
    public string Version;

    [Order(96)]
    public int CurrentLcid;

    [Order(98)]
    public RemClientAccessMode AccessMode;

    [Order(100)]
    public TimeSpan ConnectionTimeOut;
}
