using System.Collections.Generic;
using RaldeRen.Provider;

namespace RaldeRen.ProjectCompare.Model
{
    /// <summary>
    /// Multiplexer item whose States property is not compared and whose names are recorded per side
    /// for copy decisions.
    /// </summary>
    public class CompareMultiplexerItem : CompareContainer
    {
        private static readonly string[] ignoringPropSet = new string[] { "States"};
        /// <summary>
        /// These sets are static, so names from every instance ever created stay in them for the
        /// life of the process; duplicates are stored once.
        /// </summary>
        private static readonly ISet<string> multiplexerItemNamesLeft = new SortedSet<string>();
        private static readonly ISet<string> multiplexerItemNamesRight = new SortedSet<string>();

        /// <summary>
        /// Initializes a new instance of the <see cref="CompareMultiplexerItem"/> class
        /// </summary>
        /// <param name="objectLeft">the object of the left system with which this instance is compared to</param>
        /// <param name="objectRight">the object of the right system with which this instance is compared to</param>
        /// <param name="name">the name of this instance. If it is not specified, the name of the first instance that is not null of the objectLeft and objectRight instances is taken</param>
        /// <param name="parent">parent of this instance; null if this instance is the root object</param>
        public CompareMultiplexerItem(ISystem systemLeft, ISystem systemRight, object objectLeft, object objectRight, string name, CompareBase parent)
            : base(systemLeft, systemRight, objectLeft, objectRight, name, parent, CompareObjectType.MultiplexerItem, new SortedSet<string>(ignoringPropSet))
        {
            if (ObjectLeft != null)
            {
                // A name is recorded only for the side where the item exists.
                multiplexerItemNamesLeft.Add(name);
            }

            if (ObjectRight != null)
            {
                multiplexerItemNamesRight.Add(name);
            }
         }

        protected override IEnumerable<CompareBase> ExecuteCopyToSide(Side target)
        {
            // True when this item exists only on the side opposite to the copy target.
            bool isEqualState = State == (target == Side.Left ? CompareState.LeftOnly : CompareState.RightOnly);
            var currentSideSet = target == Side.Left ? multiplexerItemNamesLeft : multiplexerItemNamesRight;
            // When the target side already has an item with this name and the item is not merely
            // missing there or different, nothing is copied and the item itself is returned.
            if (State != CompareState.Different && !isEqualState && currentSideSet.Contains(Name))
            {
                return new[] { this };
            }

            return base.ExecuteCopyToSide(target);
        }
    }
}
