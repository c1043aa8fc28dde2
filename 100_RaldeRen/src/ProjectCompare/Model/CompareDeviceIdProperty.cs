/*
 * Compares the DeviceId string of two Channel objects as one property under a CompareChannel.
 * Static delegates read and write it through a cast to Channel.
 */
using RaldeRen.Provider;

namespace RaldeRen.ProjectCompare.Model
{
    public class CompareDeviceIdProperty : CompareProperty
    {
        public CompareDeviceIdProperty(ISystem systemLeft, ISystem systemRight, Channel channelLeft, Channel channelRight, CompareChannel parent)
            : base(systemLeft, systemRight, channelLeft, channelRight, DeviceIdGetter, DeviceIdSetter, "DeviceId", parent, CompareObjectType.Property)
        {
        }

        private static object DeviceIdGetter(object channel)
        {
            return ((Channel)channel).DeviceId;
        }

        /// <summary>
        /// The compare instance and side are ignored. The value is cast to string, so a non-string
        /// value throws.
        /// </summary>
        private static void DeviceIdSetter(CompareBase c, object o, Side s, object v)
        {
            ((Channel)o).DeviceId = (string)v;
        }
    }
}
