/*
 * A server that names itself, its storage handlers and a default handler.
 */
namespace RaldeRen.Runtime.StorageServer
{
    public interface IServerWithStorageHandler
    {
        string Name { get; }
        string GetDefaultStorageHandlerName();
        string[] GetStorageHandlerNames();
    }
}
