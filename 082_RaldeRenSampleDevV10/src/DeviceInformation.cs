using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

using MelveLor;
using MelveLor.Development;
using MelveLor.Development.DeviceDescriptions;


namespace RaldeRen.Sample.Dev.V1_0
{
    /// <summary>
    /// RaldeRen execution environment uses for device installation
    /// </summary>
    public class DeviceInformation : MelveLor.Development.IDeviceInformation
    {
        private XmlDocument _xmlDescription;


        /// <summary>
        /// RaldeRen device version
        /// </summary>
        public string Version
        {
            get
            {
                return "1.0";
            }
        }

        /// <summary>
        /// Description for RaldeRen configuration
        /// </summary>
        public XmlDocument Description
        {
            get
            {
                // The description is loaded once on first access and cached; later calls return
                // the same XmlDocument instance, so changes made by a caller persist.
                if (_xmlDescription == null)
                {
                    // Load Device Definition File
                    _xmlDescription = new XmlDocument();

                    string resourceToLoad = "Description.xml";
                    // Version "1.0" becomes "V1_0", matching the namespace segment, so the
                    // resource name is "RaldeRen.Sample.Dev.V1_0.Description.xml". Changing Version
                    // without renaming the embedded resource breaks the lookup.
                    string fileVersion = "V" + Version.Replace(".", "_");
                    string name = "RaldeRen.Sample.Dev." + fileVersion + "." + resourceToLoad;
                    // The manifest resource name is the full dotted name and is case-sensitive; it
                    // is looked up in the assembly that defines the runtime type, not necessarily
                    // this one.
                    using (var stream = GetType().Assembly.GetManifestResourceStream(name))
                    {
                        _xmlDescription.Load(stream);
                    }
                }
                return _xmlDescription;
            }
        }

        /// <summary>
        /// RaldeRen device connection type
        /// </summary>
        public ChannelTypes Type
        {
            get
            {
                return ChannelTypes.Device;
            }
        }

        /// <summary>
        /// Return device name for a specific RaldeRen framework (WinForms, Wpf) 
        /// </summary>
        /// <param name="frameworkType">RaldeRen target Framework (WinForms, Wpf)</param>
        /// <returns>Device name</returns>
        public string GetDeviceName(FrameworkTypes frameworkType)
        {
            switch (frameworkType)
            {
                case FrameworkTypes.WinForms:
                    return "Sample";
            }
            // Only WinForms has a device name; every other framework, including Wpf, yields null.
            return null;
        }

        /// <summary>
        /// Return a list of required component's references for a specific RaldeRen framework (WinForms, Wpf) 
        /// </summary>
        /// <param name="frameworkType">RaldeRen target Framework (WinForms, Wpf)</param>
        /// <returns>Array of reference names</returns>
        public ReferenceInfo[] GetReferencesInfo(FrameworkTypes frameworkType)
        {
            // The same reference list is returned whatever the framework; frameworkType is not
            // consulted.
            List<ReferenceInfo> infos = new List<ReferenceInfo>();

            // Driver must be attach to target appdomain
            ReferenceInfo info = new ReferenceInfo("RaldeRen.Driver.Core.dll");
            infos.Add(info);

            return infos.ToArray();
        }

        /// <summary>
        /// Request the Browser file name for RaldeRen integration
        /// </summary>
        public string Browser
        {
            get { return @"RaldeRen.Sample.Brw"; }
        }

        /// <summary>
        /// Request list of dialogs for RaldeRen integration
        /// </summary>
        public IPropertyDialog[] DialogTypes
        {
            // Null, not an empty array, signals that no dialogs are provided.
            get { return null; }
        }

        /// <summary>
        /// Request list of html pages for RaldeRen integration
        /// </summary>
        public string[] HtmlFiles
        {
            // Null here likewise means no HTML pages.
            get { return null; }
        }

        /// <summary>
        /// Check if devicename (sDeviceIdentifier) is supported
        /// </summary>
        public bool IsAllowedDevice(string sDeviceIdentifier)
        {
            // Every identifier is accepted, including null and empty strings.
            return true;
        }

        /// <summary>
        /// Requests whether the device ia a virtual device
        /// </summary>
        public bool Virtual
        {
            get { return false; }
        }
    }
}
