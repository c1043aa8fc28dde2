/*
 * Represents a structure-typed member nested inside a parent structure. It builds its name, PLC
 * address and full name from its parent chain, and takes the owning variable instance from the
 * parent. Value changes on the member are passed up to the parent as well, so the parent's change
 * events include changes that start in a member.
 */
namespace RaldeRen.Runtime.VariableServer.VariableObjects
{
    using System;
    using System.Text;
    using System.Threading.Tasks;
    using ProjectFileModel;
    using RemoteService;

    /// <summary>
    /// Represents a structured variable configured in the RaldeRen Project File.
    /// </summary>
    /// <remarks>This class is not thread safe.</remarks>
    internal class VariableSubStructureObject : StructureObjectBase<StructureMember, Structure>
    {
        private readonly IStructureObject parentStructure;

        public VariableSubStructureObject(StructureMember memberDefinition, Structure structureDefinition, IStructureObject parent)
            : base(structureDefinition, memberDefinition)
        {
            this.parentStructure = parent;
        }

        public override StringBuilder BuildStructuredName(StringBuilder name)
        {
            // The parent's path comes first, then ".Key". Under a root parent, member A below
            // member S gives ".S.A".
            this.parentStructure?.BuildStructuredName(name);
            name.Append(".");
            name.Append(this.Name);
            return name;
        }

        public override string PlcAddress
        {
            // Without a parent, the member name is used as the address.
            get { return this.parentStructure?.BuildPlcAddress(this.Name) ?? this.Name; }
        }

        protected override IVariableObjectInstance GetVariableObjectInstance()
        {
            // The owning variable instance always comes from the parent, so every level of nesting
            // resolves to the same top-level variable.
            return this.parentStructure.VariableInstance;
        }

        public override DataItemType ObjectType
        {
            get { return DataItemType.Structure | DataItemType.StructMember; }
        }

        internal Int32 BitNumber
        {
            get { return this.Definition.BitNumber; }
        }

        protected override string GetFullName()
        {
            // Combines the owning variable's name with the braced path. For example, V and ".S.A"
            // give "V{.S.A}".
            return $"{this.VariableInstance.Name}{{{this.StructuredName}}}";
        }

        public override string Name
        {
            get { return this.Definition.Key; }
        }

        protected override async Task OnFireValueChangedEventAsync(Guid writtenBy, RemChangeSources source, UInt32[] writerHandles, DataItemType invocationSource)
        {
            // The member's own listeners are notified first, and the parent after that.
            await base.OnFireValueChangedEventAsync(writtenBy, source, writerHandles, invocationSource);

            // Only a change that did not come from a Structure invocation goes up to the parent,
            // tagged StructMember. A notification that the structure itself starts therefore does
            // not bounce back to the parent through this member.
            if (!invocationSource.HasFlag(DataItemType.Structure))
            {
                await ((IVariableValueObject)this.parentStructure).FireChangeEventsAsync(writtenBy, source, writerHandles, DataItemType.StructMember);
            }
        }

        public override Int32 Offset
        {
            get
            {
                // The member's OrderNumber is used only when the parent orders by offset.
                // Otherwise -1 is returned.
                var orderByOffset = this.parentStructure.OrderByOffset;
                if (!orderByOffset)
                {
                    return -1;
                }
                return this.Definition.OrderNumber;
            }
        }
    }
}
