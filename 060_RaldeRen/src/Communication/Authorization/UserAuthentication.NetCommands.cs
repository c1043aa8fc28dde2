/*
 * Serializer for the user authentication proxy: besides the stream types and the remote
 * cancellation token, it registers AuthorizationRoles so that the result of GetUserRolesAsync is a
 * registered type.
 */
using RaldeRen.Communication.NetCommand;
using RaldeRen.Communication.NetCommand.Commands;

namespace RaldeRen.Communication.Authorization;

public class UserAuthenticationNetCommandSerializer : StreamNetCommandSerializer
{
    #region Overrides of StreamNetCommandSerializer

    protected override void OnAddInterfaceTypes(NetCommandSerializer.KnownTypeCache typeCache)
    {
        typeCache.AddType<RemStreamInfo>();
        typeCache.AddType<StreamChangedEventArgs>();
        typeCache.AddType<StreamOperationStatus>();
        typeCache.AddType<NetCommand.RemCancellationToken>();

        typeCache.AddType<AuthorizationRoles>();
    }
    #endregion
}
