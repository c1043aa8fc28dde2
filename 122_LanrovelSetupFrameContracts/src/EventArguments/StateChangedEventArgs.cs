namespace Lanrovel.Setup.Frame.Contracts.EventArguments
{
    using System;

    /// <summary>
    /// The setup controller changed its state.
    /// </summary>
    public class StateChangedEventArgs : EventArgs
    {
        public StateChangedEventArgs(ControllerState state)
        {
            this.State = state;
        }

        public ControllerState State { get; }
    }
}
