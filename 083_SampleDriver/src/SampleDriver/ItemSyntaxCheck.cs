namespace SampleDriver
{
    using RaldeRen.Driver;

    /// <summary>
    /// Address check of the sample driver: an address is valid when it names a sample object and
    /// one of its parameters (see <see cref="DynamicObjects"/>).
    /// </summary>
    internal class ItemSyntaxCheck : IItemSyntaxCheck
    {
        private readonly DynamicObjects dynamicObjects;

        internal ItemSyntaxCheck(DynamicObjects dynamicObjects)
        {
            this.dynamicObjects = dynamicObjects;
        }

        public bool CheckItemAddress(IInitItem initItem, Item newItem)
        {
            // All items of the sample run on line 1.
            newItem.ItemInfo.Line = 1;
            newItem.ItemInfo.VarName = newItem.Address;
            return this.dynamicObjects.AddItem(newItem.Address, Item.GetInitialValue(newItem));
        }

        public string BuildFullStructMemberAddress(string baseAddress, string addressPart)
        {
            return baseAddress + "." + addressPart;
        }

        public bool CheckChangedAddress(Item item, string newAddress)
        {
            return this.dynamicObjects.AddItem(newAddress, Item.GetInitialValue(item));
        }
    }
}
