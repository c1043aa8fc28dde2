namespace RaldeRen.Communication;

/// <summary>
/// Defines a completed handler.
/// </summary>
/// <param name="asyncInfo">The async info.</param>
/// <param name="asyncStatus">The async status.</param>
public delegate void AsyncActionCompletedHandler(IAsyncAction asyncInfo, AsyncStatus asyncStatus);
