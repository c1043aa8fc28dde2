/*
 * Common data of queued jobs: target item, transaction id, array index.
 */
namespace RaldeRen.Driver.Internal
{
	internal class ReadWriteBaseJob
	{
		public Item Item { get; set; }

        public int TransactionID { get; protected internal set; }

        public int ArrayIndex { get; set; }
    }
}
