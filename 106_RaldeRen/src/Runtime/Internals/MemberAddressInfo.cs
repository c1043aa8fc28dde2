using System;
using RaldeRen.Runtime.Internals;

namespace RaldeRen.Runtime.Internals
{
    public class MemberAddressInfo
    {
        private readonly VariableAddressInfo addressInfo;

        /// <summary>
        /// Creates the address information of the first member of a member access.
        /// </summary>
        /// <param name="memberAccess">The member access.</param>
        /// <returns>Address information of the first member, remaining string</returns>
        public static (MemberAddressInfo, string) Create (string memberAccess)
        {
            // Leading dots are dropped so that the remainder returned by an earlier call, or a
            // path starting with ".", begins directly with a member name.
            memberAccess = memberAccess.TrimStart('.');
            // An array element's closing bracket followed by a dot is searched first. If found, i
            // is moved onto that dot, so "a[1].b.c" gives i = 4, member "a[1]" and rest "b.c".
            var i = memberAccess.IndexOf("].", StringComparison.Ordinal);
            i = i < 0 ? memberAccess.IndexOf(".", StringComparison.Ordinal) : i + 1;
            // With no dot left, the whole path is the last member and the remainder is empty.
            if (i < 0)
            {
                return (new MemberAddressInfo (memberAccess), string.Empty);
            }
            else
            {
                // A digit right after the dot keeps the whole path as one member with nothing
                // remaining, so a path like "a.5" is never split at that dot.
                if (char.IsNumber(memberAccess, i + 1))
                {
                    return (new MemberAddressInfo(memberAccess), string.Empty);
                }
                return (new MemberAddressInfo(memberAccess.Substring(0, i)), memberAccess.Substring(i+1));
            }
        }

        /// <summary>
        /// The name, array index and element flag all come from the VariableAddressInfo built here.
        /// </summary>
        private MemberAddressInfo (string memberName)
            : this (VariableAddressInfo.CreateFromMemberName(memberName))
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MemberAddressInfo" /> class.
        /// </summary>
        /// <param name="addressInfo">The variable address information.</param>
        public MemberAddressInfo(VariableAddressInfo addressInfo)
        {
            this.addressInfo = addressInfo;
        }

        /// <summary>
        /// Gets a value indicating whether the member is an array element.
        /// </summary>
        /// <value><c>true</c> if the member is an array element; otherwise, <c>false</c>.</value>
        public bool IsArrayElementType
        {
            get
            {
                return addressInfo.IsArrayElementType;
            }
        }

        /// <summary>
        /// Gets the array index.
        /// </summary>
        /// <value>The array index.</value>
        public int[] ArrayIndex
        {
            get
            {
                return addressInfo.ArrayIndex;
            }
        }

        /// <summary>
        /// Gets the name of the separate member.
        /// </summary>
        /// <value>The name of the separate member.</value>
        public string Name
        {
            get
            {
                return addressInfo.StructAlias;
            }
        }

        /// <summary>
        /// Gets the variable address information.
        /// </summary>
        /// <value>The variable address information.</value>
        public VariableAddressInfo VariableAddressInfo
        {
            get
            {
                return this.addressInfo;
            }
        }

    }
}
