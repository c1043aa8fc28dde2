using System.Collections.Generic;
using RaldeRen.Driver.Internal;

namespace RaldeRen.Driver.Interface
{
    /// <summary class="engine" id="WriteMember_WriteMember_Class">
    /// Class which implements the interface IWriteMember. It contains the member data as defined in the interface.
    /// </summary>
    /// <seealso cref="IWriteMember">IWriteMember</seealso>
    public class WriteMember : IWriteMember  
    {
        #region public Interface properties

        /// <summary class="engine" id="WriteMember_get_Quality_IWriteMember">
        /// Read method instance in the driver must set the state of the item after Write. (Code in correspondence to OPC state)
        /// </summary>
        /// <inheritdoc />
        public OPCQuality Quality { get; set; }

        /// <summary class="engine" id="WriteMember_get_ClientMemberHandle_IWriteMember">
        /// Get the client member handle.
        /// </summary>
        public int ClientMemberHandle { get; set; }

        /// <summary class="engine" id="WriteMember_get_ServerMemberHandle_IWriteMember">
        /// Get the server member handle.
        /// </summary>
        public int ServerMemberHandle { get {return -1; } }

        /// <summary class="engine" id="WriteMember_get_Value_IWriteMemberValue">
        /// Get/Set the value of the member. The type of which corresponds to the type of the device variable or if list the type of the list items.
        /// </summary>
        /// <inheritdoc />
        public object Value { get; set; }

        #endregion public Interface properties

        #region public Methods

        /// <summary>
        /// Walks the members in the same depth-first order as CreateReadMembers and advances the
        /// index once per leaf. No values are filled in.
        /// </summary>
        public static IWriteMember[] CreateWriteMembers(Structure item, OPCQuality quality, ref int index)
        {
            List<IWriteMember> members = new List<IWriteMember>();
            foreach (Item m in item.Members)
            {
                Structure child = m as Structure;
                if (child != null)
                {
                    IWriteMember[] readMembers = CreateWriteMembers(child, quality, ref index);
                    members.AddRange(readMembers);
                }
                else
                {
                    WriteMember writeMember = new WriteMember();
                    // The handle is taken from the member m, so each leaf carries its own client handle.
                    writeMember.ClientMemberHandle = m.ClientHandle;
                    writeMember.Quality = quality;
                    members.Add(writeMember);
                    index++;
                }
            }
            return members.ToArray();
        }
        #endregion public Methods
    }
}
