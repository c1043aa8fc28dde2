namespace RaldeRen.ProjectCompare.Services
{
    /// <summary>
    /// A service registered in and handed out by <see cref="ServiceProvider"/>.
    /// </summary>
    public interface IService
    {
    }

    /// <summary>
    /// The parameters a view is shown with.
    /// </summary>
    public interface IParameters
    {
    }
}
