/*
 * Kinds of byte messages: send, send response, post and silent post.
 */
namespace RaldeRen.Communication;

public enum SendOrPostBytesDataType
{
    Send,

    SendResponse,

    Post,

    PostSilent
}
