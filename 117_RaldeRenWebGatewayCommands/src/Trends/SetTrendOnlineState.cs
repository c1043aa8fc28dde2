namespace RaldeRen.WebGateway.Commands.Trends
{
    /// <summary>
    /// Changes TrendSimpleOnline State of the event object.\n\nThe property State, defines the new state.\n\nTrendSimpleOnlinestates\n0 - TREND_NOT_YET_LOADED = not yet loaded\n1 - TREND_STARTED = started\n2 - TREND_STOPPED = stopped\n3 - TREND_LOAD_RUNNING = currently reconstructing history data\n4 - TREND_DATA_LOADED = history data reconstructed
    /// </summary>
    internal class SetTrendOnlineState: ICommand
    {
        /// <summary>
        /// Not set by the constructor, so it stays null until the caller assigns it.
        /// </summary>
        public string RequestID { get; set; }

        /// <summary>
        /// The new state of the trend.
        /// </summary>
        public string State { get; set; }

        /// <summary>
        /// state - Sets the State\n- type: string
        /// </summary>
        public SetTrendOnlineState(string state)
        {
            // Stored as given, unchecked against the listed state codes.
            State = state;
        }
    }
}
