using System;

namespace MelveLor.Browser.Shared
{
    /// <summary>
    /// This class contains structured data
    /// </summary>
    [Serializable]
    public class StructureInfo : ICloneable
    {
        /// <summary>
        /// The structure name
        /// </summary>
        public string Name;
        /// <summary>
        /// return the members (fields) of this struct
        /// </summary>
        public MemberInfo[] Members;
        /// <summary>
        /// Reserved for future extension.
        /// </summary>
        public Object Reserved;
        /// <summary>
        /// Reordering of Members
        /// 
        /// True: If member offsets are given, the order of Members is modified so all Members are ordered by the offset of the member
        /// False: If no offsets are given, this has to be done by the user if necessary.
        /// </summary>
        public bool? OrderByOffset;
        /// <summary>
        /// Additional information on the structure.
        /// </summary>
        public string Comment;

        #region ICloneable Members

        /// <summary>
        /// Deep-copies Members through CloneMembersInfo, while Reserved remains a shared reference.
        /// </summary>
        public object Clone()
        {
            return new StructureInfo()
            {
                Name = this.Name,
                OrderByOffset = this.OrderByOffset,
                Comment=this.Comment,
                Reserved=this.Reserved,
                Members=CloneMembersInfo()
            };
        }

        /// <summary>
        /// Returns null both for a null array and for an empty one, so a structure with zero
        /// members comes back from cloning with Members == null.
        /// </summary>
        private MemberInfo[] CloneMembersInfo()
        {
            if(Members!=null && Members.Length>0)
            {
                MemberInfo[] members = new MemberInfo[Members.Length];
                for(int i=0; i<Members.Length; i++)
                {
                    // A null entry in Members throws NullReferenceException here.
                    members[i] = Members[i].Clone() as MemberInfo;
                }
                return members;
            }

            return null;
        }

        #endregion
    }
}
