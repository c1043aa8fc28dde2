/*
 * Event argument types for asynchronous write and read results and for data changes; each pairs an
 * item or structure with its quality, and the read and change variants add values and a timestamp.
 */
using System;

namespace RaldeRen.Driver
{
	public class AsyncWriteResultEventArgs : EventArgs
	{	
		public Item Item { get; set; }
		public OPCQuality Quality { get; set; }
		public int TransactionId { get; set; }
	}

	public class AsyncWriteStructResultEventArgs : AsyncWriteResultEventArgs
	{
		/// <summary>
		/// Casts the inherited Item, so an Item that is not a Structure throws InvalidCastException
		/// and a null Item gives null.
		/// </summary>
		public Structure Structure { get { return (Structure)Item; } }
	}

	public class AsyncReadResultEventArgs : AsyncWriteResultEventArgs
	{
		public object Value { get; set; }
		public DateTime Timestamp { get; set; }
	}

	public class AsyncReadStructResultEventArgs : AsyncWriteStructResultEventArgs
	{
		public object[] Values { get; set; }
		public DateTime Timestamp { get; set; }
	}

	/// <summary>
	/// Unlike the async types, this carries no TransactionId.
	/// </summary>
	public class ChangeDataResultEventArgs : EventArgs
	{
		public Item Item { get; set; }
		public OPCQuality Quality { get; set; }
		public object Value { get; set; }
		public DateTime Timestamp { get; set; }
	}

	public class ChangeDataStructEventArgs : EventArgs
	{
		public Structure Structure { get; set; }
		public OPCQuality Quality { get; set; }
		public object[] Values { get; set; }
		public DateTime Timestamp { get; set; }
	}
}
