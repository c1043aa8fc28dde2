namespace Lanrovel.Setup.Frame.Gui.Common.Events
{
    using Lanrovel.Setup.Frame.Contracts.EventArguments;
    using Prism.Events;

    /// <summary>
    /// Published when the setup controller changes its state.
    /// </summary>
    public class SetupControllerStateEvent : PubSubEvent<StateChangedEventArgs>
    {
    }
}
