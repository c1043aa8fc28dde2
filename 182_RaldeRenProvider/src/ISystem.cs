namespace RaldeRen.Provider
{
    /// <summary>
    /// One subsystem of an open project (variables, alarms, languages, ...), handed out by
    /// <see cref="IProject.GetSystem{T}"/>.
    /// </summary>
    public interface ISystem
    {
        IProject Project { get; }
    }
}
