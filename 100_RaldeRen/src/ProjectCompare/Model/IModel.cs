namespace RaldeRen.ProjectCompare.Model
{
    /// <summary>
    /// The model behind a view model, made by the navigation service.
    /// </summary>
    public interface IModel
    {
    }
}
