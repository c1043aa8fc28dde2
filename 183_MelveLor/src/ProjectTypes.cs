namespace MelveLor
{
    /// <summary>
    /// The kind of application a project's files are made for: the runtimes, the development
    /// environments, the preview and the plug-ins of client and server.
    /// </summary>
    public enum ProjectTypes
    {
        ClientRuntime,
        ClientDevelopment,
        ClientPreview,
        ClientPlugin,
        ServerRuntime,
        ServerApplicationServer,
        ServerDevelopment,
        ServerPlugin,
        wwsRuntimeSystem,
        HMIDesignerNode
    }
}
