using MelveLor.Browser.Shared;
using Xunit;

namespace Net48.Tests.BrowserShared
{
    public class ItemInfoTests
    {
        /// <summary>
        /// The tag browser hands on clones of the browsed items; a clone keeps every PDB flag.
        /// </summary>
        [Fact]
        public void CloneKeepsThePdbFlags()
        {
            var item = new ItemInfo { Alias = "Line1.Speed", InsertIntoItem = true, PowerTags = false, ReadOnce = true };
            var clone = (ItemInfo)item.Clone();
            Assert.Equal((true, false, true), (clone.InsertIntoItem, clone.PowerTags, clone.ReadOnce));
        }
    }
}
