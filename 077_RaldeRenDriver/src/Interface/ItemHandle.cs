using RaldeRen.Driver.Internal;

namespace RaldeRen.Driver.Interface
{
    /// <summary class="engine" id="ItemHandle_ItemHandle_Class">
    ///     The implementation of the ItemHandle class
    /// </summary>
    /// <remarks>
    ///     With an item handle we uniquely identify a member item.
    ///     Normally it is stored as an integer value (handle) in the driver part of the library.
    ///     Sometimes it is handy to store the handle object itself, which holds all the member informations.
    ///     With this feature we are able to store a <see cref="RaldeRen.Driver.Interface.IItemHandle"/> object instead of the 
    ///     uniquely identifying integer variable.
    ///     This in advance is done by implementing the <see cref="RaldeRen.Driver.Interface.IItemHandle"/> interface.
    ///     The standard implementation is the library class ItemHandle as introduced in this module.
    ///     The programmer could also implement his own handle class, which may hold additional informations, which suits his specific needs.
    /// </remarks>
    public class ItemHandle : IItemHandle
    {
        /// <summary>
        /// -1 marks a handle as not set. The single-argument constructor leaves the member and
        /// index at that value.
        /// </summary>
        private int itemHandle = -1;
        private int memberHandle = -1;
        private int arrayIndex = -1;

        #region internal Constructors

        internal ItemHandle(int itemHandle)
        {
            this.itemHandle = itemHandle;
        }



        internal ItemHandle(int itemHandle, int memberHandle, int arrayIndex)
        {
            this.itemHandle = itemHandle;
            this.memberHandle = memberHandle;
            this.arrayIndex = arrayIndex;
        }


        #endregion internal Constructors

        #region public Interface properties
        /// <summary class="engine" id="ItemHandle_get_Item_IItemHandle">
        ///   Get/Set the item handle if the item. If this handle is -1 then it is not valid.
        /// </summary>
        public int Item
        {
            get
            {
                return itemHandle;
            }
            set
            {
                itemHandle = value;
            }
        }

        /// <summary class="engine" id="ItemHandle_get_Member_IItemHandle">
        /// Get/Set the item handle of the members (if the item is a struct). If this handle is -1 then it is not valid.
        /// </summary>
        public int Member
        {
            get
            {
                return memberHandle;
            }
            set
            {
                memberHandle = value;
            }
        }

        /// <summary class="engine" id="ItemHandle_get_ArrayIndexes_IItemHandle">
        ///     Get/Set the array indexes of the item (if the item is an array).
        /// </summary>
        public int[] ArrayIndexes
        {
            // Only one array dimension is stored, so this always returns an array of length 1,
            // holding -1 when no index is set.
            get 
            {
                int[] arrayIndexes = { this.arrayIndex };
                return arrayIndexes;
            }
            // Only the first element is kept and any further dimensions are dropped. A null or
            // empty array resets the index to -1.
            set
            {
                if (value != null && value.Length > 0)
                {
                    this.arrayIndex = value[0];
                }
                else
                {
                    this.arrayIndex = -1;
                }
            }
        }

        /// <summary class="engine" id="ItemHandle_get_ArrayIndex_IItemHandle">
        ///     Get/Set the array index of the item (if the item is an array).
        /// </summary>
        public int ArrayIndex
        {
            get
            {
                return arrayIndex;
            }
            set
            {
                arrayIndex = value;
            }
        }

        #endregion public Interface properties
    }
}
