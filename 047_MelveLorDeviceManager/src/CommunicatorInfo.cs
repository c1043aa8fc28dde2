/*
 * Describes one installed device communicator by name, assembly and class, and tries to create its
 * instance once, at construction, by loading the assembly and instantiating the class by name.
 * DeviceHandler builds these from settings and takes DeviceCommunicator from the entry selected by
 * name.
 */
namespace MelveLor.DeviceManager
{
    using MelveLor.Development;
    using System.Reflection;

    public class CommunicatorInfo
    {
        private string _name;
        private string _className;
        private string _assembly;
        private readonly IDeviceCommunicator deviceCommunicator;

        internal CommunicatorInfo(DeviceSettingsSection deviceSettingsSection, string name, string assemblyName, string className)
        {
            _name = name;
            _assembly = assemblyName;
            _className = className;

            // Any failure while loading or creating is swallowed and leaves deviceCommunicator
            // null. This includes a class that does not implement IDeviceCommunicator. A class
            // name not found in the assembly also yields null.
            try
            {
                var asm = System.Reflection.Assembly.Load(assemblyName);
                if (asm != null)
                {
                    deviceCommunicator = (IDeviceCommunicator)asm.CreateInstance(className);
                }
            }
            catch
            {
            }
        }

        public string Name
        {
            get { return _name; }
        }

        public string ClassName
        {
            get { return _className; }
        }

        public string Assembly
        {
            get { return _assembly; }
        }

        public IDeviceCommunicator DeviceCommunicator
        {
            get { return deviceCommunicator; }
        }
    }
}
