namespace Lanrovel.Engineering
{
    /// <summary>
    /// The lifetime of the component
    /// </summary>
    public enum LifetimeType
    {
        /// <summary>
        /// The component will live as long as the container lives.
        /// </summary>
        Static,

        /// <summary>
        /// The component will only live as long as it is needed. This is the default behavior.
        /// </summary>
        Transient,
    }
}
