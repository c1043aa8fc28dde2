namespace RaldeRen.Driver
{
    /// <summary>
    /// Global definitions
    /// </summary>
    public static class DriverConstants
    {
        /// <summary>
        /// ItemserverId for Items without ItemServerID
        /// </summary>
        public const int NO_ITEMSERVERID = -1;

        /// <summary>
        /// Configures the number of watchdog check cycles that have to pass before a notification for update timing violations is sent
        /// </summary>
        public const int UPDATETIME_OVERRUN_COUNTER = 10;

        /// <summary>
        /// The minimum value for the thread sleeping time
        /// </summary>
        public const int MIN_THREAD_SLEEPTIME = 2;
    }
}
