/*
 * A stored database object whose value can sit in a bitfield, a string or a byte array, tagged
 * with a value type name; GetId returns its id.
 */
using RaldeRen.Runtime.PowerFail;
using RaldeRen.Runtime.StorageServer;

namespace RaldeRen.Runtime.SqlFileStorage
{
    public interface IDBObject
    {
        long? BitfieldValue { get; set; }
        string ValueTypeName { get; set; }
        string StringValue { get; set; }
        byte[] Data { get; set; }

        int GetId();
    }
}
