using System;

namespace Lanrovel.Engineering.Annotations
{
    /// <summary>
    /// Should be used on attributes and causes ReSharper to not mark symbols marked with such attributes as unused (as well as by other usage inspections)
    /// </summary>
    [Flags]
    public enum ImplicitUseKinds
    {
        /// <summary>
        /// Default behaviour for attribute is interpreted as <see cref="ImplicitUseKinds.Access"/>, <see cref="ImplicitUseKinds.Assign"/>
        /// and <see cref="ImplicitUseKinds.InstantiatedWithFixedConstructorSignature"/>.
        /// </summary>
        Default = 1 + 2 + 4,

        /// <summary>
        /// Only entity marked with attribute considered used
        /// </summary>
        Access = 1,

        /// <summary>
        /// Indicates implicit assignement to a member
        /// </summary>
        Assign = 2,

        /// <summary>
        /// Indicates implicit instantiation of a type with fixed constructor signature. That means any unused constructor
        /// with parameters will be rendered as used.
        /// </summary>
        InstantiatedWithFixedConstructorSignature = 4,

        /// <summary>
        /// Indicates implicit instantiation of a type
        /// </summary>
        InstantiatedNoFixedConstructorSignature = 8,
    }
}
