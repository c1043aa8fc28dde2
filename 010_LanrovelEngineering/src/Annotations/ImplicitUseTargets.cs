using System;

namespace Lanrovel.Engineering.Annotations
{
    /// <summary>
    /// Should be used on attributes and causes ReSharper to not mark symbols marked with such attributes as unused (as well as by other usage inspections)
    /// </summary>
    [Flags]
    public enum ImplicitUseTargets
    {
        /// <summary>
        /// Default behaviour for attribute is interpreted as <see cref="ImplicitUseTargets.Itself"/>.
        /// </summary>
        Default = Itself,

        /// <summary>
        /// Indicates implicit assignement is applyed to the entity marked with attribute
        /// </summary>
        Itself = 1,

        /// <summary>
        /// Indicates implicit assigenment to members of entity marked with attribute
        /// </summary>
        Members = 2,

        /// <summary>
        /// Indicates implicit assignement is used in entity and its members
        /// </summary>
        WithMembers = Itself | Members,
    }
}
