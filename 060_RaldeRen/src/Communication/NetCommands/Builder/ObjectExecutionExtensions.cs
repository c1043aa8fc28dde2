/*
 * Works on a stub by reflection at call time: runs its public Initialize with a ChannelClient and
 * sets its private name field.
 */
namespace RaldeRen.Communication.NetCommands.Builder;

using System.Reflection;

public static class ObjectExecutionExtensions
{
    enum MethodName { Initialize }
    public static void InvokeInitialize(this object stub, ChannelClient channelClient)
    {
        var initMethod = stub.GetType().GetMethod(MethodName.Initialize.ToString());
        initMethod.Invoke(stub, new object[] { channelClient });
    }

    public static void SetNameField(this object stub, string name)
    {
        var nameField = stub.GetType().GetField(FieldName.name.ToString(), BindingFlags.Instance | BindingFlags.NonPublic);
        // Stubs without that field are skipped, leaving no name set.
        nameField?.SetValue(stub, name);
    }
}
