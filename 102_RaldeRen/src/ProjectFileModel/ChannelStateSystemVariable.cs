using RaldeRen.Runtime;

namespace RaldeRen.ProjectFileModel
{
    /// <summary>
    /// Template of the internal variable that holds the state of a channel (ChannelStates flags,
    /// 0 while the channel works). AddChannelVariable names it "@ChannelState." and the channel
    /// name in upper case, and gives it the channel name as parameter.
    /// </summary>
    [VariableNameSuffix("@ChannelState.")]
    [AccessRight(AccessRight.Read)]
    [Comment("State of the channel (ChannelStates flags).")]
    [TextParameter(ParameterType.IFixedValueParameter, "channelName")]
    [LocalizableName(1031, "Kanalstatus @channelName@")]
    [LocalizableName(1033, "Channel state @channelName@")]
    public sealed class ChannelStateSystemVariable
    {
        private ChannelStateSystemVariable()
        {
        }
    }
}
