/*
 * Provides two IRuntimeComponent implementations. The generic one is bound in code to a server
 * module type and a storage handler type, where object means no handler. The ConfigurationElement
 * one is read from app config, holds type names as strings, and creates instances through the
 * extension helpers.
 */
using System.Configuration;

using RaldeRen.Runtime.Internals.Extensions;

namespace RaldeRen.Runtime
{
    public class RuntimeComponent<T, TFM> : IRuntimeComponent
        where T : IServerModule, new()
        where TFM : new()
    {
        /// <summary>
        /// An explicit storage handler type name. When it is null, the name is taken from TFM.
        /// </summary>
        private string fileManagerTypeFullName;

        /// <inheritdoc />
        public int StartOrder { get; set; }

        /// <inheritdoc />
        public string TypeFullName => typeof(T).AssemblyQualifiedName;

        public string FileManagerTypeFullName
        {
            // With no override, RuntimeComponent<X, object> reports null. RuntimeComponent<X,
            // AlarmsFileStorageHandler> reports that handler's assembly-qualified name.
            get => fileManagerTypeFullName ?? (typeof(TFM) == typeof(object) ? null : typeof(TFM).AssemblyQualifiedName);
            set => this.fileManagerTypeFullName = value;
        }

        public bool Mandatory { get; set; }

        public IServerModule CreateModule()
        {
            return new T();
        }

        public StorageServer.IStorageHandler CreateFileManager()
        {
            // Once a name has been set, the handler is created from that name and TFM is ignored.
            if (fileManagerTypeFullName != null)
            {
                return this.CreateFileManagerInstance();
            }

            // TFM is constrained only by new(), so a type that does not implement IStorageHandler
            // yields null through the as cast.
            return typeof(TFM) == typeof(object) ? null : new TFM() as StorageServer.IStorageHandler;
        }
    }

    public class RuntimeComponent : ConfigurationElement, IRuntimeComponent
    {
        public RuntimeComponent(string typeFullName, string typeFileMgrFullName, int startOrder)
        {
            FileManagerTypeFullName = typeFileMgrFullName;
            TypeFullName = typeFullName;
            StartOrder = startOrder;
        }

        public RuntimeComponent(string typeFullName, int startOrder)
            : this(typeFullName, null, startOrder)
        {
        }

        public RuntimeComponent()
        {
        }

        /// <summary>
        /// Entries read from config are never mandatory.
        /// </summary>
        public bool Mandatory => false;

        /// <summary>
        /// Required, and limited to 0 through 10000 inclusive because ExcludeRange is false.
        /// </summary>
        [ConfigurationProperty("order", DefaultValue = 0, IsRequired = true)]
        [IntegerValidator(MinValue = 0, MaxValue = 10000, ExcludeRange = false)]
        public int StartOrder
        {
            get => (int)this["order"];
            set => this["order"] = value;
        }

        /// <summary>
        /// The type name is this element's key within its config collection.
        /// </summary>
        [ConfigurationProperty("type", IsRequired = true, IsKey = true)]
        public string TypeFullName
        {
            get => (string)this["type"];
            set => this["type"] = value;
        }

        [ConfigurationProperty("filemanager", IsRequired = false)]
        public string FileManagerTypeFullName
        {
            get => (string)this["filemanager"];
            set => this["filemanager"] = value;
        }

        public IServerModule CreateModule()
        {
            return this.CreateRuntimeServiceInstance();
        }

        public StorageServer.IStorageHandler CreateFileManager()
        {
            return this.CreateFileManagerInstance();
        }
    }
}
