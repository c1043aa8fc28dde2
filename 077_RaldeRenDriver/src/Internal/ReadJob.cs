/*
 * Read request storing the target item, array index and transaction id.
 */
namespace RaldeRen.Driver.Internal
{

	internal class ReadJob : ReadWriteBaseJob
	{
		public ReadJob(Item item, int arrayIndex, int transactionId) : base()
		{
			Item = item;
			base.TransactionID = transactionId;
            ArrayIndex = arrayIndex;
		}
	}
}
