using System;

namespace RaldeRen.Runtime.Internals
{
    /// <summary>
    /// Additional access flags for variable information
    /// </summary>
    [Flags]
    public enum VariableAccessType : int
    {
        /// <summary>
        /// No additional access flags to be set
        /// </summary>
        Default = 0,

        /// <summary>
        /// Impies: VariableType.ENATIVE VariableAccess.ArithmeticIndexing
        /// </summary>
        ArrayElement = 1,

        /// <summary>
        /// Impies: VariableType.ENATIVE VariableAccess.ArithmeticIndexing
        /// </summary>
        ArraySection = 2,

        /// <summary>
        /// Impies: VariableType.ENATIVE VariableAccess.ArithmeticIndexing
        /// </summary>
        SingleBit = 4,

        /// <summary>
        /// Impies: VariableType.ENATIVE VariableAccess.ArithmeticIndexing
        /// </summary>
        BitSection = 8,

        /// <summary>
        /// Impies: VariableType.ESTRUCT VariableAccess.ComponentAccess
        /// </summary>
        StructureElement = 16,

        /// <summary>
        /// Impies: VariableType.ENATIVE|ESTRUCT VariableAccess.ComponentAccess
        /// </summary>
        SubStructure = 32
    }
}
