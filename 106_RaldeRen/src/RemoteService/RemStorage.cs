using System;
using RaldeRen.NetCommands;

namespace RaldeRen.RemoteService
{
    /// <summary>
    /// Represents the configuration of a storage.
    /// </summary>
    public class RemStorageHandlerConfiguration
    {
        /// <summary>
        /// Gets or sets the directory.
        /// </summary>
        [Order(137)]
        public string Directory { get; set; }

        /// <summary>
        /// Gets or sets the Name.
        /// </summary>
        [Order(143)]
        public string StorageName { get; set; }

        /// <summary>
        /// Gets or sets the attached parameters of the storage.
        /// </summary>
        [Order(149)]
        public RemParameter[] AttachedParameters { get; set; }
    }

    /// <summary>
    /// Represents the event arguments <see cref="RemNotifications.OnStorageChanged"/> event.
    /// </summary>
    public class RemStorageChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the action which changed the storage.
        /// </summary>
        [Order(185)]
        public RemChangeStorageAction Action { get; set; }

        /// <summary>
        /// Gets or sets the name of the server.
        /// </summary>
        [Order(188)]
        public string ServerName { get; set; }

        /// <summary>
        /// Gets or sets the storage handler name.
        /// </summary>
        [Order(191)]
        public string StorageHandlerName { get; set; }

        /// <summary>
        /// Gets or sets the information about the current context.
        /// </summary>
        [Order(194)]
        public RemContextInfo Current { get; set; }

        /// <summary>
        /// Gets or sets the information about the previous context.
        /// </summary>
        [Order(197)]
        public RemContextInfo Previous { get; set; }

        /// <summary>
        /// Gets or sets the user who executed the action.
        /// </summary>
        [Order(200)]
        public string UserName { get; set; }

        /// <summary>
        /// Gets or sets the machine who executed the action.
        /// </summary>
        [Order(203)]
        public string MachineName { get; set; }
    }

    /// <summary>
    /// Metadata class of storage.
    /// </summary>
    public class RemStorage
    {
        /// <summary>
        /// Gets or sets the name of the server.
        /// </summary>
        [Order(211)]
        public string ServerName { get; set; }

        /// <summary>
        /// Gets or sets the name of the storage handler.
        /// </summary>
        [Order(214)]
        public string StorageHandlerName { get; set; }

        /// <summary>
        /// Gets or sets the name of the storage.
        /// </summary>
        [Order(217)]
        public string Name { get; set; }
    }
}
