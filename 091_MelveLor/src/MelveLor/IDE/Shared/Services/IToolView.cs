namespace MelveLor.IDE.Shared.Services
{
    /// <summary>
    /// A tool window the workspace shows and finds by type.
    /// </summary>
    public interface IToolView
    {
    }
}
