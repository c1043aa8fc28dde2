/*
 * Compares the ChannelType of two Channel objects as a single property under a CompareChannel.
 * Static getter and setter delegates cast the compared object to Channel.
 */
using RaldeRen.Provider;

namespace RaldeRen.ProjectCompare.Model
{
    public class CompareChannelTypeProperty : CompareProperty
    {
        public CompareChannelTypeProperty(ISystem systemLeft, ISystem systemRight, Channel channelLeft, Channel channelRight, CompareChannel parent)
            : base(systemLeft, systemRight, channelLeft, channelRight, ChannelTypeGetter, ChannelTypeSetter, "ChannelType", parent, CompareObjectType.Property)
        {
        }

        private static object ChannelTypeGetter(object channel)
        {
            return ((Channel)channel).ChannelType;
        }

        /// <summary>
        /// The compare instance and side arguments are not used. The value is cast straight to
        /// ChannelType, so it must hold that type.
        /// </summary>
        private static void ChannelTypeSetter(CompareBase c, object o, Side s, object v)
        {
            ((Channel)o).ChannelType = (ChannelType)v;
        }
    }
}
