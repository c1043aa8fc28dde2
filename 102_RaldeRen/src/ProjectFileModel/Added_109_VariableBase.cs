namespace RaldeRen.ProjectFileModel
{
    /// <summary>
    /// What a process variable and a structure member have in common: the runtime's variable server
    /// builds its variable objects from either through this. <typeparamref name="TP"/> is the parent
    /// (the channel of a variable, the structure of a member).
    /// </summary>
    public interface VariableBase<TP>
    {
        string Name { get; }
        TP Parent { get; }
        string VariableStructureName { get; }
        VariableDataType DataType { get; }
        int StringLength { get; }
        string UnitClassDisplayName { get; }
        string UnitClassProcessName { get; }
        string MaximumValue { get; }
        string MinimumValue { get; }
        ArrayDimensionCollection ArrayDimensions { get; }
        bool IsArray { get; }
        ParameterCollection AttachedParameters { get; }
        string LocalizableName { get; }
    }

    public partial class Variable : VariableBase<Channel>
    {
        public bool IsArray => this.ArrayDimensions.Count > 0;
    }

    public partial class StructureMember : VariableBase<Structure>
    {
        public bool IsArray => this.ArrayDimensions.Count > 0;
    }
}
