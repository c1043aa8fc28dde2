namespace RaldeRen.Driver
{
    /// <summary>
    /// Interface for parameterized change of address information
    /// </summary>
    public interface IRegisterAddressChange
    {
        /// <summary>
        /// Call interface if address has been handled by a block protocol driver
        /// </summary>
        /// <param name="item"></param>
        /// <param name="previousAddress"></param>
        void AddressChanged(Item item, string previousAddress);
    }
}
