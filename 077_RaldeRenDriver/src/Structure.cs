using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;

namespace RaldeRen.Driver
{
    /// <summary>
    /// An Item which can contain sub items.
    /// </summary>
    public class Structure : Item
    {
        private List<Item> members;
        /// <summary>
        /// -1 means the expected count has not been set. It is independent of members.Count, which
        /// grows only through AddMember.
        /// </summary>
        private int structMembersCount = -1;

        internal Structure()
        {
            this.members = new List<Item>();
        }

        internal Structure(IInitItem item, ItemType itemType)
            : base(item, itemType)
        {
            this.members = new List<Item>();
        }

        /// <summary>
        /// Gets the struct members count.
        /// </summary>
        /// <value>The struct members count.</value>
        public int StructMembersCount
        {
            get { return structMembersCount; }
            internal set { structMembersCount = value; }
        }

        /// <summary>
        /// The readonly List of sub items (members) of the structure. 
        /// </summary>
        public ReadOnlyCollection<Item> Members
        {
            get
            {
                // Each call returns a new read-only wrapper over the live list, so later AddMember
                // calls show through it.
                return members.AsReadOnly();
            }
        }

        /// <summary>
        /// Adds a sub item to the members of the structure.
        /// </summary>
        /// <param name="subItem">The sub item.</param>
        internal void AddMember(Item subItem)
        {
            this.members.Add(subItem);
        }

        /// <summary>
        /// Changes the active state of the item.
        /// </summary>
        /// <param name="activeState">if set to <c>true</c> [active state].</param>
        public override void ChangeItemActiveState(bool activeState)
        {
            this.IsItemActive = activeState;

            //now apply the state to all members too
            foreach (Item item in this.members)
            {
                // A member that is itself a Structure passes the state on, so a nested tree
                // switches together.
                item.ChangeItemActiveState(activeState);
            }
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
        public override string ToString()
        {
            // Shows the expected count next to the actual one, e.g. "Members 3(2)" when three
            // members are expected but two were added, or "-1(0)" before either is set.
            return string.Format(CultureInfo.InvariantCulture, "{0}, Members {1}({2})", base.ToString(), structMembersCount, this.members.Count);
        }
    }
}
