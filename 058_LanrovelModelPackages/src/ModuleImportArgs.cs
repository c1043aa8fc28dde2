namespace Lanrovel.Model.Packages
{
    /// <summary>
    /// Stores the parameters needed to import a module.
    /// </summary>
    public abstract class ModuleImportArgs
    {
    }
}
