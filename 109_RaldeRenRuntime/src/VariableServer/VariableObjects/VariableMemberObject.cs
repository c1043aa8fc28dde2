/*
 * Represents one member of a structure variable and takes its address, offset rules and owning
 * variable from the parent structure object. A value change on the member passes the member's
 * quality and timestamp to the parent's variable instance. Change events then travel up to the
 * parent, unless the event was started by the structure itself.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;
using RaldeRen.ProjectFileModel;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.Internals;

namespace RaldeRen.Runtime.VariableServer.VariableObjects
{
    internal class VariableMemberObject : VariableObject<StructureMember, Structure>
    {
        private readonly IStructureObject parentStructure;

        public VariableMemberObject(StructureMember memberDefinition, IStructureObject parent) : base(memberDefinition)
        {
            this.parentStructure = parent;
        }

        public override DataItemType ObjectType =>  DataItemType.StructMember;

        /// <summary>
        /// Combines the owning variable's name with the structured path in braces; for a member "A"
        /// directly under a variable "V", the parent adds nothing, so this gives "V{.A}".
        /// </summary>
        protected override string GetFullName() => VariableInstance.Name + "{" + StructuredName + "}";

        /// <summary>
        /// Without a parent, the bare member name serves as the address.
        /// </summary>
        public override string PlcAddress => parentStructure?.BuildPlcAddress(Name) ?? this.Name;

        /// <summary>
        /// The parent's VariableInstance is used, so a member has no variable instance of its own.
        /// </summary>
        protected override IVariableObjectInstance GetVariableObjectInstance() => parentStructure.VariableInstance;

        internal int MemberHandle { get; set; }

        public override string Name => Definition.Name;

        /// <summary>
        /// Returns -1 when the parent does not order members by offset; otherwise OrderNumber
        /// serves as the offset.
        /// </summary>
        public override int Offset => parentStructure.OrderByOffset ? Definition.OrderNumber : -1;

        public override int BitNumber => Definition.BitNumber;

        public override bool HasByteOffset => parentStructure.OrderByOffset;

        internal string StructuredName => BuildStructuredName(new StringBuilder()).ToString();

        /// <summary>
        /// The parent writes its own path first, then ".Name" is appended, so each nesting level
        /// adds one dot-separated segment.
        /// </summary>
        private StringBuilder BuildStructuredName(StringBuilder builder)
        {
            parentStructure?.BuildStructuredName(builder);
            builder.Append(".");
            builder.Append(Name);
            return builder;
        }
        /// <summary>
        /// After the base stores the value, the parent's variable instance receives this member's
        /// quality and timestamp.
        /// </summary>
        protected override void SetChangedData(VariableAddressInfo assignement, object newValue, DebugTrackInfo trackInfo)
        {
            base.SetChangedData(assignement, newValue, trackInfo);
            ((IStructureObject)parentStructure.VariableInstance)?.UpdateObjectStruct((ushort)Quality, Timestamp);
        }
        protected override async Task OnFireValueChangedEventAsync(Guid writtenBy, RemChangeSources source, uint[] writerHandles, DataItemType invocationSource)
        {
            await base.OnFireValueChangedEventAsync(writtenBy, source, writerHandles, invocationSource);
            // Events that came from the structure are not passed back to it, which keeps them from
            // bouncing between parent and member.
            if (!invocationSource.HasFlag(DataItemType.Structure))
            {
                // StructMember is passed as the source, so the parent can tell that the event came
                // from a member.
                await ((IVariableValueObject)parentStructure).FireChangeEventsAsync(writtenBy, source, writerHandles, DataItemType.StructMember);
            }
        }
    }
}
