/*
 * Data carriers for asynchronous driver reads and writes. There are single-item and structure
 * forms for both reading and writing, plus a multi container that gathers any of them into one
 * batch. Each class returns a fixed CommandType that matches its shape, which lets the driver
 * dispatch on Type instead of on the concrete class.
 */
namespace RaldeRen.Runtime.VariableServer.DriverClient
{
    using System.Collections.Generic;
    using RaldeRen.Driver;

    internal class AsncWriteDataStruct : IAsyncWriteDataStruct
    {
        public CommandType Type
        {
            get { return (CommandType.Struct); }
        }

        public int ServerHandle { get; set; }

        public IWriteMemberValue[] ServerMemberValues { get; set; }
    }

    public class AsyncMultiData : IAsyncMultiData
    {
        public AsyncMultiData()
        {
            // Starts with an empty list, so Values on a fresh instance yields an empty array
            // rather than null.
            this.ValueList = new List<IAsyncDriverData>();
        }

        public AsyncMultiData(IEnumerable<IAsyncDriverData> asyncDriverDatas)
        {
            // Copies the given sequence into a new list, so later changes to the caller's
            // collection do not alter the batch. The List constructor throws if the sequence is
            // null.
            this.ValueList = new List<IAsyncDriverData>(asyncDriverDatas);
        }

        public CommandType Type
        {
            get { return (CommandType.Multi); }
        }

        public List<IAsyncDriverData> ValueList { get; private set; }

        public IAsyncDriverData[] Values
        {
            // Each read copies ValueList into a new array. Callers that modify the returned array
            // do not change the batch, and every access allocates a new array.
            get { return (this.ValueList == null ? null : this.ValueList.ToArray()); }
        }
    }

    internal class AsyncReadDataSingle : IAsyncReadDataSingle
    {
        public int Item { get; set; }

        public int Member { get; set; }

        public int[] ArrayIndexes { get; set; }

        public CommandType Type
        {
            get { return (CommandType.Single); }
        }
    }

    internal class AsyncReadDataStruct : IAsyncReadDataStruct
    {
        public int ServerHandle { get; set; }

        /// <summary>
        /// The server handle picks the structure, and the member handles pick which of its members
        /// the read covers.
        /// </summary>
        public int[] ServerMemberHandles { get; set; }

        public CommandType Type
        {
            get { return (CommandType.Struct); }
        }
    }

    internal class AsyncWriteDataSingle : IAsyncWriteDataSingle
    {
        public IItemHandle ClientHandle { get; set; }

        public IItemHandle ServerHandle { get; set; }

        public object Value { get; set; }

        public int BitNumber { get; set; }

        public CommandType Type
        {
            get { return (CommandType.Single); }
        }
    }
}
