namespace SampleDriver
{
    using RaldeRen.Driver;
    using RaldeRen.Driver.Protocol;

    /// <summary>
    /// Protocol factory of the sample driver: one protocol line whose items are served by the
    /// sample objects of the driver.
    /// </summary>
    internal class ProtocolFactory : ProtocolFactoryBase
    {
        private readonly DynamicObjects dynamicObjects;
        private readonly SeeWaterDD.DistillationDevice distDevice;

        internal ProtocolFactory(SampleObjectList sampleObjects, SeeWaterDD.DistillationDevice distDevice, Logger logger)
            : base(logger)
        {
            this.dynamicObjects = new DynamicObjects(sampleObjects);
            this.distDevice = distDevice;
        }

        public override string ProtocolVersion
        {
            get { return "Sample 1.0"; }
        }

        protected override IProtocol OnCreateNewProtocol()
        {
            return new SampleProtocol(this.dynamicObjects, this.logger);
        }

        protected override IItemSyntax OnCreateNewSyntaxCheck()
        {
            return new ItemSyntaxCheck(this.dynamicObjects);
        }

        protected override IItemInfo OnCreateNewItemInfoBlock()
        {
            return new ItemInfoBase();
        }

        protected override void OnInitializeProtocolProperties()
        {
            // Plain items on one line; no structures, array elements or bits.
            this.SupportMultilineProtocol = false;
            this.MaxProtocolLines = 1;
        }

        protected override void OnInitialize1031ErrorTexts()
        {
            // The sample uses the texts of the driver core only.
        }

        protected override void OnInitialize1033ErrorTexts()
        {
            // The sample uses the texts of the driver core only.
        }
    }
}
