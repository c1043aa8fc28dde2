namespace RaldeRen.Driver
{
    /// <summary>
    /// Methods for checking the syntax of an item
    /// </summary>
    public interface IItemSyntax
    {
        /// <summary>
        /// Create a new Item Address
        /// </summary>
        /// <param name="baseAddress"></param>
        /// <param name="addressPart"></param>
        /// <returns></returns>
        string BuildFullStructMemberAddress(string baseAddress, string addressPart);

        /// <summary>
        /// Check address after changing it
        /// </summary>
        /// <param name="item"></param>
        /// <param name="newAddress"></param>
        /// <returns></returns>
        bool CheckChangedAddress(Item item, string newAddress);
    }

    /// <summary>
    /// Interface for checking the syntax of an item
    /// </summary>
    public interface IItemSyntaxCheck : IItemSyntax
    {
        /// <summary>
        /// Check address values in protocol driver and store values in IItemInfo
        /// </summary>
        /// <param name="initItem">Information from XML</param>
        /// <param name="newItem">Complete initialized item</param>
        /// <remarks>
        /// Attention: The protocol driver need different values for communication because Item Activity.
        /// All Functions have to be threadsave
        /// </remarks>
        bool CheckItemAddress(IInitItem initItem, Item newItem);
    }

    /// <summary>
    /// Interface for checking the syntax of an item with a block protocol driver
    /// </summary>
    public interface IItemSyntaxCheckBlock : IItemSyntax
    {
        /// <summary>
        /// Check address values in protocol driver and store values in IItemInfo
        /// </summary>
        /// <param name="initItem">Information from XML</param>
        /// <param name="newItem">Complete initialized item</param>
        /// <param name="previousItem">Information from server</param>
        /// <remarks>
        /// Attention: The protocol driver need different values for communication because Item Activity.
        /// All Functions have to be threadsave
        /// </remarks>
        bool CheckItemAddress(IInitItem initItem, Item newItem, Item previousItem);

        /// <summary>
        /// Update Information for new Structure
        /// </summary>
        /// <param name="newItem"></param>
        /// <param name="previousItem"></param>
        /// <returns></returns>
        bool UpdateItemInfo(Structure newItem, Item previousItem);
    }
}
