using RaldeRen.Driver;
namespace RaldeRen.Driver.Protocol
{
    /// <summary>
    /// Create new objects for block protocol driver
    /// </summary>
    internal interface IBlockFactory
    {
        /// <summary>
        /// Create a new object that implements BlockCommunicationElement.
        /// </summary>
        /// <returns></returns>
        BlockCommunicationElement CreateNewBlockCommunicationElement();

        /// <summary>
        /// Create a new object that implements BlockItemInfoBase.
        /// </summary>
        /// <returns></returns>
        BlockItemInfoBase CreateNewBlockItemInfo();

        /// <summary>
        /// Create a new object that implements ItemListKeyBase.
        /// </summary>
        /// <returns></returns>
        ItemListKeyBase CreateNewItemListKey();
    }
}
