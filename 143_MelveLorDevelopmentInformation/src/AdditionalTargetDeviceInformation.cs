using System;
using MelveLor.Development.Services;

namespace MelveLor.Development.Information
{
    /// <summary>
    /// Collects what device communicators learn about a target device (errors, states) and hands
    /// it to the studio, which subscribes to InformationArrived.
    /// </summary>
    public class AdditionalTargetDeviceInformation
    {
        public static AdditionalTargetDeviceInformation Instance { get; } = new AdditionalTargetDeviceInformation();

        /// <summary>
        /// The arguments are an InformationArrivedEventArgs of the information's type.
        /// </summary>
        public event EventHandler<EventArgs> InformationArrived;

        public void RaiseInformationArrived<T>(InformationArrivedEventArgs<T> e)
        {
            InformationArrived?.Invoke(this, e);
        }
    }

    /// <summary>
    /// One piece of information about the device at HostName.
    /// </summary>
    public class InformationArrivedEventArgs<T> : EventArgs
    {
        public InformationArrivedEventArgs(string hostName, ErrorType errorType, T information)
        {
            HostName = hostName;
            ErrorType = errorType;
            Information = information;
        }

        public string HostName { get; }

        public ErrorType ErrorType { get; }

        public T Information { get; }
    }
}
