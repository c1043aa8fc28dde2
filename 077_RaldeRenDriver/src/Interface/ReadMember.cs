using System.Collections.Generic;
using RaldeRen.Driver.Internal;

namespace RaldeRen.Driver.Interface
{
    /// <summary class="engine" id="ReadMember_ReadMember_Class">
    /// Class which implements the interface IReadMember. It contains the changed member data of a device structure with state and timestamp as defined in the interface.
    /// </summary>
    /// <seealso cref="IReadMember">IReadMember</seealso>
    public class ReadMember: IReadMember 
    {
        #region public Interface properties

        /// <summary class="engine" id="ReadMember_get_ClientMemberHandle_IReadMember">
        ///   Get/Set the client member handle.
        /// </summary>
        public int ClientMemberHandle { get; set; }

        /// <summary class="engine" id="ReadMember_get_ServerMemberHandle_IReadMember">
        ///   Get/Set the server member handle.
        /// </summary>
        public int ServerMemberHandle { get; set; }

        /// <summary class="engine" id="ReadMember_get_TimeStamp_IReadMember">
        ///   Timestamp of the item value.
        /// </summary>
        public System.DateTime TimeStamp { get; set; }

        /// <summary class="engine" id="ReadMember_get_Quality_IReadMember">
        ///   Quality of the item value.
        /// </summary>
        public OPCQuality Quality { get; set; }

        /// <summary class="engine" id="ReadMember_get_Value_IReadMember">
        ///   Value of the item.
        /// </summary>
        public object Value { get; set; }
        #endregion public Interface properties

        #region public Methods

        /// <summary>
        /// Flattens a possibly nested structure depth-first into one member list. The index is the
        /// position in structResult.ItemValues and advances only for leaf members. For example,
        /// members A, {B, C}, D map to values 0, 1, 2, 3.
        /// </summary>
        public static IReadMember[] CreateReadMembers(Structure item, StructureResult structResult, OPCQuality quality, ref int index)
        {
            List<IReadMember> members = new List<IReadMember>();
            foreach (Item m in item.Members)
            {
                Structure child = m as Structure;
                if (child != null)
                {
                    IReadMember[] readMembers = CreateReadMembers(child, structResult, quality, ref index);
                    members.AddRange(readMembers);
                }
                else
                {
                    ReadMember readMember = new ReadMember();
                    readMember.ClientMemberHandle = m.ClientHandle;
                    readMember.TimeStamp = structResult.Timestamp;
                    // Every member gets the same quality and timestamp as the whole structure.
                    readMember.Quality = quality;
                    readMember.ServerMemberHandle = m.ServerHandle;
                    // With null ItemValues all values become null, but the index still advances. A
                    // non-null array shorter than the leaf count throws IndexOutOfRangeException.
                    if (structResult.ItemValues != null)
                        readMember.Value = structResult.ItemValues[index];
                    else
                        readMember.Value = null;
                    members.Add(readMember);
                    index++;
                }
            }
            return members.ToArray();
        }
        #endregion public Methods
    }
}
