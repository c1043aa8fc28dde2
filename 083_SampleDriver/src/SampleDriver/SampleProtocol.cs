/*
 * Reads and writes go through DynamicObjects by the item's address string, so they reach only
 * addresses the address check has already bound. A read or write of an unbound address leaves the
 * event args at their initial Bad quality. The arrayIndex and bit arguments are ignored because
 * the sample has only plain items.
 */
namespace SampleDriver
{
    using System.Xml;
    using RaldeRen.Driver;
    using RaldeRen.Driver.Protocol;

    /// <summary>
    /// Protocol line of the sample driver: reads and writes go to the sample objects instead of a
    /// device, and every cycle lets the dynamic objects compute their next values.
    /// </summary>
    internal class SampleProtocol : SimpleProtocolV2
    {
        private readonly DynamicObjects dynamicObjects;

        internal SampleProtocol(DynamicObjects dynamicObjects, Logger logger)
            : base(logger)
        {
            this.dynamicObjects = dynamicObjects;
        }

        protected override void OnCyclicUpdate(int cycleStartTime)
        {
            // The dynamic objects take their step for this cycle before the base class runs its
            // own cyclic update.
            this.dynamicObjects.Run(this.BaseUpdateRate);
            base.OnCyclicUpdate(cycleStartTime);
        }

        /// <summary>
        /// There is no device, so configuration, initialisation and start have nothing to do and
        /// always succeed.
        /// </summary>
        protected override bool OnInitializeConfiguration(XmlReader driverConfiguration)
        {
            return true;
        }

        protected override bool OnInitializeCommunication()
        {
            return true;
        }

        protected override bool OnStartCommunication()
        {
            return true;
        }

        protected override void OnStopCommunication()
        {
        }

        protected override void OnExitCommunication()
        {
            // Ends every dynamic object when the protocol line shuts down.
            this.dynamicObjects.Stop();
        }

        protected override OPCQuality OnReadItemSync(Item item, int arrayIndex, ItemResult itemResult)
        {
            ItemResultEventArgs args = this.Read(item, itemResult);
            return args.Quality;
        }

        protected override bool OnReadItemAsync(Item item, int arrayIndex, ItemResultQ itemResult)
        {
            ItemResultEventArgs args = this.Read(item, itemResult);
            // The async read always returns true, so a failed read shows up only as the Bad
            // quality in itemResult.
            itemResult.Quality = args.Quality;
            return true;
        }

        protected override OPCQuality OnWriteItemSync(Item item, object itemValue, int arrayIndex, int bit)
        {
            return this.Write(item, itemValue);
        }

        protected override OPCQuality OnWriteItemAsync(Item item, object itemValue, int arrayIndex, int bit)
        {
            return this.Write(item, itemValue);
        }

        /// <summary>
        /// Nothing to do here, because CheckChangedAddress already called AddItem for the new
        /// address.
        /// </summary>
        protected override void OnAddressChanged(Item item, string previousAddress)
        {
            // The new address was bound to its sample object by the address check.
        }

        private ItemResultEventArgs Read(Item item, ItemResult itemResult)
        {
            ItemResultEventArgs args = new ItemResultEventArgs(item.Address);
            this.dynamicObjects.ProcessRequest(this, args);
            // These are copied even when no handler ran, so an unbound item gets a null value and
            // a default DateTime timestamp.
            itemResult.ItemValue = args.ItemValue;
            itemResult.Timestamp = args.TimeStamp;
            return args;
        }

        private OPCQuality Write(Item item, object itemValue)
        {
            ItemValueEventArgs args = new ItemValueEventArgs(item.Address, itemValue);
            // A parameter that has a read handler but no write handler can still be read, but
            // every write to it returns Bad.
            this.dynamicObjects.ProcessValue(this, args);
            return args.Quality;
        }
    }
}
