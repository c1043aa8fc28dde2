namespace Lanrovel.Engineering
{
    /// <summary>
    /// Defines a component that is used by other components or applications.
    /// </summary>
    public interface IComponent
    {
        /// <summary>
        /// Start the startup routine of the component.
        /// </summary>
        void StartUp();
    }
}
