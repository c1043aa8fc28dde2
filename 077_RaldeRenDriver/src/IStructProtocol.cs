using System;
using RaldeRen.Driver;
namespace RaldeRen.Driver
{
    /// <summary>
    /// Methods for reading and writing structs, using the IProtocol object functions
    /// </summary>
    public interface IStructProtocol
    {
        /// <summary>
        /// Synchronous read values into struct (for synchron read job)
        /// </summary>
        /// <param name="item"></param>
        /// <param name="structResult"></param>
        OPCQuality ReadStruct(Structure item, StructureResult structResult);

        /// <summary>
        /// Read Request for async read jobs
        /// </summary>
        /// <param name="item"></param>
        /// <param name="transactionId"></param>
        void ReadStructRequest(Structure item, int transactionId);

        /// <summary>
        /// Synchronous write complete struct (for synchron write job)
        /// </summary>
        /// <param name="item"></param>
        /// <param name="memberValues"></param>
        /// <returns></returns>
        OPCQuality WriteStruct(Structure item, object[] memberValues);

        /// <summary>
        /// Write Request for async write jobs
        /// </summary>
        /// <param name="item"></param>
        /// <param name="memberValues"></param>
        /// <param name="transactionId"></param>
        void WriteStructRequest(Structure item, object[] memberValues, int transactionId);

        /// <summary>
        /// An asynchron result in case of asynchron read job is comletted
        /// </summary>
        event EventHandler<AsyncReadStructResultEventArgs> AsyncReadStructResult;

        /// <summary>
        /// An asynchron result in case of asynchron write job is comletted
        /// </summary>
        event EventHandler<AsyncWriteStructResultEventArgs> AsyncWriteStructResult;

        /// <summary>
        /// An asynchron result in case of cyclic read job is comletted and there are changed values
        /// </summary>
        event EventHandler<ChangeDataStructEventArgs> CyclicReadStructResult;
    }
}
