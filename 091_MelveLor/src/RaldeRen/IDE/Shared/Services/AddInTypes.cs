namespace RaldeRen.IDE.Shared.Services
{
    /// <summary>
    /// An add-in the add-in manager has loaded for a file extension.
    /// </summary>
    public interface IAddIn
    {
    }

    /// <summary>
    /// The kind of file a file watcher change is about.
    /// </summary>
    public enum ChangedFileType
    {
    }

    /// <summary>
    /// What changed a watched file.
    /// </summary>
    public enum FileChangedCause
    {
    }

    /// <summary>
    /// The state of the open document of a changed file.
    /// </summary>
    public enum FileChangedDocumentState
    {
    }

    /// <summary>
    /// One reference change sent to the loaded add-ins.
    /// </summary>
    public class AddInFileChangedInfo
    {
    }

    /// <summary>
    /// One module the add-in manager has loaded.
    /// </summary>
    public class LoadedFileInfo
    {
    }
}
