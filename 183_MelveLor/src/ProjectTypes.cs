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
        HMIDesignerNode,
        // The kinds the studio's project management and its templates name: a solution of several
        // projects, a single project, and the server and client projects (the development
        // projects the provider opens).
        Group,
        Single,
        Server = ServerDevelopment,
        Client = ClientDevelopment
    }
}
