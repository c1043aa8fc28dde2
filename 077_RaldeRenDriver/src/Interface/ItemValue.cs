using RaldeRen.Driver.Internal;

namespace RaldeRen.Driver.Interface
{
    /// <summary class="engine" id="ItemValue_ItemValue_Class">
    /// Class which implements the interface IItemValue. It contains the variable data as defined in the interface.
    ///     The <see cref="RaldeRen.Driver.Interface.ItemValue"/> class implements <see cref="RaldeRen.Driver.Interface.IItemValue"/> .
    ///     Basically it is the data structure for read and write result operations.
    /// </summary>
    /// <seealso cref="IItemValue">IItemValue</seealso>
    public class ItemValue : IItemValue
    {
        /// <summary>
        /// The client handle is settable, but the server handle is fixed once constructed.
        /// </summary>
        private IItemHandle clientHandle;
        private IItemHandle serverHandle;
        private object value;

        #region internal Constructors

        internal ItemValue(IItemHandle clientHandle, IItemHandle serverHandle, object value)
        {
            this.clientHandle = clientHandle;
            this.serverHandle = serverHandle;
            this.value = value;
        }

        #endregion internal Constructors

        #region public Interface Properties

        /// <summary class="engine" id="ItemValue_get_ClientHandle_IItemValue">
        ///     Get/Set a object which holds the client handle. 
        /// </summary>
        /// <inheritdoc />
        public IItemHandle ClientHandle
        {
            get
            {
                return clientHandle;
            }
            set
            {
                clientHandle = value;
            }
        }

        /// <summary class="engine" id="ItemValue_get_ServerHandle_IItemValue">
        /// Get a object which holds the server handle.
        /// </summary>
        /// <inheritdoc />
        public IItemHandle ServerHandle
        {
            // No setter: the server handle identifies the variable and stays as given to the
            // constructor.
            get
            {
                return serverHandle;
            }
        }

        /// <summary class="engine" id="ItemValue_get_Value_IItemValue">
        /// Get/Set the value of the device variable. The type of which corresponds to the type of the device variable or if list the type of the list items.
        /// </summary>
        /// <inheritdoc />
        public object Value
        {
            get 
            {
                return this.value; 
            }
            set
            {
                this.value = value;
            }
        }

        #endregion public Interface Properties
    }
}
