/*
 * Represents a structure-typed element nested inside a parent structure. It builds its structured
 * name, PLC address and full name from its parent chain, and takes the owning variable instance
 * from the parent.
 */
namespace RaldeRen.Runtime.VariableServer.VariableObjects
{
    using System.Text;
    using ProjectFileModel;

    internal class VariableSubArrayStructureObject :
        ArrayStructureObjectBase<StructureMember, Structure>
    {
        private readonly IStructureObject parentStructure;

        internal VariableSubArrayStructureObject(StructureMember memberDefinition, Structure structureDefinition, IStructureObject parent)
            : base(memberDefinition, structureDefinition)
        {
            this.parentStructure = parent;
        }

        public override string PlcAddress
        {
            // The parent builds the address from this member's name. Without a parent, the member
            // name alone is the address.
            get { return this.parentStructure?.BuildPlcAddress(this.Name) ?? this.Name; }
        }

        public override DataItemType ObjectType => DataItemType.Structure | DataItemType.StructMember;

        public override string Name
        {
            get { return this.Definition.Key; }
        }

        protected override IVariableObjectInstance GetVariableObjectInstance()
        {
            return this.parentStructure.VariableInstance;
        }

        public override StringBuilder BuildStructuredName(StringBuilder name)
        {
            // The parent writes its part first. For a root parent that adds nothing, member A
            // gives ".A", and a member B below it gives ".A.B".
            this.parentStructure?.BuildStructuredName(name);
            name.Append(".");
            name.Append(this.Name);
            return name;
        }

        protected override string GetFullName()
        {
            // The tripled braces produce one literal pair. For example, variable V with path
            // ".A.B" gives "V{.A.B}".
            return $"{this.VariableInstance.Name}{{{this.StructuredName}}}";
        }

        public override int Offset
        {
            get
            {
                var orderByOffset = this.parentStructure.OrderByOffset;
                if (!orderByOffset)
                {
                    return -1;
                }
                // When the parent orders by offset, the member's OrderNumber is used. Otherwise -1
                // signals that there is no offset ordering.
                return this.Definition.OrderNumber;
            }
        }
    }
}
