using System;

namespace MelveLor.Development.MEF
{
    /// <summary>
    /// When the studio creates an exported service.
    /// </summary>
    public enum InitializationMode
    {
        IdeStartup
    }

    /// <summary>
    /// Marks a class as a studio service: the studio reads the service contract and the moment it
    /// creates the service from here. The MEF export itself is the class's own [Export].
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class ExportServiceAttribute : Attribute
    {
        public ExportServiceAttribute(Type serviceType, InitializationMode initializationMode)
        {
            ServiceType = serviceType;
            InitializationMode = initializationMode;
        }

        public Type ServiceType { get; }

        public InitializationMode InitializationMode { get; }
    }
}
