namespace Lanrovel.Engineering
{
    /// <summary>
    /// Specifies where an event which should be traced has been initiated.
    /// </summary>
    public enum EventSource
    {
        /// <summary>
        /// Nothing specified yet.
        /// </summary>
        None,

        /// <summary>
        /// EASY Engineer.
        /// </summary>
        Engineer,

        /// <summary>
        /// EASY Starter.
        /// </summary>
        EASYStarter,

        /// <summary>
        /// PLC Designer.
        /// </summary>
        PLCDesigner,

        /// <summary>
        /// EASY Package Manager.
        /// </summary>
        PackageManager,

        /// <summary>
        /// EASY Navigator.
        /// </summary>
        Navigator,
    }
}
