using System.Collections.Generic;

namespace RaldeRen.ProjectFileModel
{
    /// <summary>
    /// One dimension of an array variable or structure member: its length and the index of its
    /// first element.
    /// </summary>
    public partial class ArrayDimension
    {
        public int Length { get; set; }

        public int Offset { get; set; }
    }

    /// <summary>
    /// The dimensions of an array, first dimension first; empty for a scalar.
    /// </summary>
    public partial class ArrayDimensionCollection : List<ArrayDimension>
    {
    }
}
