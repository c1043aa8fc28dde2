/*
 * Holds an OPC UA node identifier as a namespace index, an identifier kind and a boxed value, and
 * gives it value semantics. CompareTo holds all the comparison logic. Equals and both operators
 * only test its result against zero, so any change to the ordering changes equality too. Ordering
 * goes by namespace index first, then identifier kind, then the value itself. A null value counts
 * as equal to an empty string, an empty byte array or numeric zero. GetHashCode hashes opaque byte
 * arrays by their content and uses the value's own hash for other kinds.
 */
using System;

using RaldeRen.NetCommands;

namespace RaldeRen.Runtime.OpcUa
{
    /// <summary>
    /// A complex internal type which represents an ID of an OPC UA node.
    /// </summary>
    public class RemNodeId : IComparable
    {
        /// <summary>
        /// Stored format of the value.
        /// </summary>
        [Order(31)]
        public RemIdType IdType { get; set; }

        /// <summary>
        /// A stored value.
        /// </summary>
        /// <remarks>
        /// The type of this value depends on <see cref="IdType"/>.
        /// </remarks>
        [Order(33)]
        public object Identifier { get; set; }

        /// <summary>
        /// A namespace of this node.
        /// </summary>
        [Order(35)]
        public ushort NamespaceIndex { get; set; }

        /// <inheritdoc />
        public override string ToString()
        {
            // Produces, for example, "Numeric:ns2,id:5"; a byte array value prints as its type
            // name rather than its bytes.
            return string.Format(
                "{0}:ns{1},id:{2}",
                this.IdType,
                this.NamespaceIndex,
                this.Identifier);
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            // Whatever CompareTo accepts can be equal, including a boxed uint, which matches a
            // namespace-0 numeric id with the same value.
            return this.CompareTo(obj) == 0;
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            if (this.Identifier == null)
            {
                // A null value hashes to 0 whatever its namespace or kind; the namespace index
                // never enters the hash.
                return 0;
            }

            if (this.IdType == RemIdType.Opaque)
            {
                // An opaque value must be a byte[], or the cast throws; hashing by content keeps
                // arrays with equal bytes in the same bucket.
                var array = (byte[])this.Identifier;

                var constant = array.Length;

                // At most the first 16 bytes are visited, each mixed with its mirror from the end
                // shifted up 16 bits. For {1, 2} the value runs 2, then 131077, then 327692.
                for (var ii = 0; ii < 16 && ii < array.Length; ii++)
                {
                    constant <<= 1;
                    constant += array[ii];

                    if (array.Length - ii >= 1)
                    {
                        constant += (array[array.Length - ii - 1] << 16);
                    }
                }

                return constant;
            }

            // Other kinds use the boxed value's own hash, such as that of the uint, string or
            // Guid.
            return this.Identifier.GetHashCode();
        }

        /// <summary>
        /// Equality comparer operator.
        /// </summary>
        /// <param name="value1">
        /// The first value.
        /// </param>
        /// <param name="value2">
        /// The second value.
        /// </param>
        /// <returns>
        /// True in case the values are idengtical.
        /// </returns>
        public static bool operator ==(RemNodeId value1, object value2)
        {
            // The object cast stops this operator from calling itself. A null left side equals
            // only null; a non-null left side uses CompareTo, which returns -1 for null.
            if (((object)value1) == null)
            {
                return value2 == null;
            }

            return value1.CompareTo(value2) == 0;
        }

        /// <summary>
        /// Inequality comparer operator.
        /// </summary>
        /// <param name="value1">
        /// The first value.
        /// </param>
        /// <param name="value2">
        /// The second value.
        /// </param>
        /// <returns>
        /// True in case the values are different.
        /// </returns>
        public static bool operator !=(RemNodeId value1, object value2)
        {
            // Mirrors ==, so the two operators always give opposite answers.
            if (((object)value1) == null)
            {
                return value2 != null;
            }

            return value1.CompareTo(value2) != 0;
        }

        /// <inheritdoc />
        public int CompareTo(object obj)
        {
            if (obj == null)
            {
                // A null argument sorts after this instance.
                return -1;
            }

            if ((object)this == obj)
            {
                return 0;
            }

            // These start as this node's own values. For an argument that is neither a RemNodeId
            // nor a uint they stay so, and id stays null. Such an argument then compares as a null
            // value in the same namespace and kind: 0 when this value is null or empty, otherwise
            // 1.
            ushort namespaceIndex = this.NamespaceIndex;

            RemIdType idType = this.IdType;

            object id = null;

            var nodeId = obj as RemNodeId;

            if (((object)nodeId) == null)
            {
                // A boxed uint unboxes through the nullable cast. It only matches a numeric id in
                // namespace 0; any other node returns -1 against it.
                uint? numericId = obj as uint?;

                if (numericId != null)
                {
                    if (namespaceIndex != 0)
                    {
                        return -1;
                    }

                    if (idType != RemIdType.Numeric)
                    {
                        return -1;
                    }

                    // A null numeric value counts as 0 here, so a namespace-0 numeric node with no
                    // value equals 0u.
                    var numericIdA = ((uint?)this.Identifier) ?? 0u;
                    var numericIdB = numericId.Value;

                    if (numericIdA == numericIdB)
                    {
                        return 0;
                    }

                    if (numericIdA < numericIdB)
                    {
                        return -1;
                    }

                    return 1;
                }
            }
            else
            {
                namespaceIndex = nodeId.NamespaceIndex;
                idType = nodeId.IdType;
                id = nodeId.Identifier;
            }

            // Namespace index decides first, so ns1 with any value sorts before ns2.
            if (this.NamespaceIndex != namespaceIndex)
            {
                if (this.NamespaceIndex < namespaceIndex)
                {
                    return -1;
                }

                return 1;
            }

            // Kinds are ordered by their enum values before any value is looked at.
            if (this.IdType != idType)
            {
                if (this.IdType < idType)
                {
                    return -1;
                }

                return 1;
            }

            if (this.Identifier == null && id == null)
            {
                return 0;
            }

            // A null value on this side equals an empty string, an empty byte array or numeric 0
            // on the other side. Anything else, including any Guid, even Guid.Empty, sorts after
            // it with -1.
            if (this.Identifier == null && id != null)
            {
                switch (idType)
                {
                    case RemIdType.String:
                        {
                            if (((string)id).Length == 0)
                            {
                                return 0;
                            }

                            break;
                        }

                    case RemIdType.Opaque:
                        {
                            if (((byte[])id).Length == 0)
                            {
                                return 0;
                            }

                            break;
                        }

                    case RemIdType.Numeric:
                        {
                            var numericId = id as uint?;

                            if (numericId != null && numericId == 0)
                            {
                                return 0;
                            }

                            break;
                        }

                }

                return -1;
            }

            // This is the mirror case: a non-null value equals null only when it is empty or 0,
            // and otherwise sorts after it.
            if (this.Identifier != null && id == null)
            {
                switch (idType)
                {
                    case RemIdType.String:
                        {
                            if (((string)this.Identifier).Length == 0)
                            {
                                return 0;
                            }

                            break;
                        }

                    case RemIdType.Opaque:
                        {

                            if (((byte[])this.Identifier).Length == 0)
                            {
                                return 0;
                            }

                            break;
                        }

                    case RemIdType.Numeric:
                        {

                            if (((uint?)this.Identifier).Value == 0)
                            {
                                return 0;
                            }

                            break;
                        }

                }

                return 1;
            }

            // Here both values are non-null and of the same kind, so each cast expects the boxed
            // type matching that kind and throws InvalidCastException otherwise.
            switch (idType)
            {
                case RemIdType.Numeric:
                    {
                        var numericIdA = ((uint)this.Identifier);
                        var numericIdB = ((uint)id);

                        if (numericIdA == numericIdB)
                        {
                            return 0;
                        }

                        if (numericIdA < numericIdB)
                        {
                            return -1;
                        }

                        return 1;
                    }

                case RemIdType.String:
                    {
                        var stringIdA = ((string)this.Identifier);
                        var stringIdB = ((string)id);

                        // The ordinal result can be any negative or positive number, not only -1
                        // or 1.
                        return string.CompareOrdinal(stringIdA, stringIdB);
                    }

                case RemIdType.Guid:
                    {
                        var guidIdA = ((Guid)this.Identifier);
                        var guidIdB = ((Guid)id);

                        return guidIdA.CompareTo(guidIdB);
                    }

                case RemIdType.Opaque:
                    {
                        var opaqueIdA = ((byte[])this.Identifier);
                        var opaqueIdB = ((byte[])id);

                        // Equal lengths compare byte by byte; different lengths decide by length
                        // alone, so {9} sorts before {0, 0}.
                        if (opaqueIdA.Length == opaqueIdB.Length)
                        {
                            for (int ii = 0; ii < opaqueIdA.Length; ii++)
                            {
                                if (opaqueIdA[ii] != opaqueIdB[ii])
                                {
                                    if (opaqueIdA[ii] < opaqueIdB[ii])
                                    {
                                        return -1;
                                    }

                                    return 1;
                                }
                            }

                            return 0;
                        }

                        if (opaqueIdA.Length < opaqueIdB.Length)
                        {
                            return -1;
                        }

                        return 1;
                    }
            }

            // Any other kind returns 1 once both values are non-null, so two distinct nodes of
            // such a kind are never equal.
            return 1;
        }
    }
}
