/*
 * Represents one element of an array of structures, addressed by its index vector and built from
 * its parent's structure and variable definitions. Its name, PLC address, full name, localized
 * name and variable instance are derived from the parent plus the indexes. Value changes go both
 * to the parent and down to the members, and invocation-source flags stop the two directions from
 * bouncing back. It creates no init item of its own; instead it adds its members' init items to a
 * list the caller supplies.
 */
namespace RaldeRen.Runtime.VariableServer.VariableObjects
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Threading.Tasks;

    using RaldeRen.ProjectFileModel;
    using RaldeRen.RemoteService;
    using RaldeRen.Runtime.MultidimensionalArrays;
    using RaldeRen.Driver;

    internal class VariableArrayElementStructureObject<TDef, TP> : StructureObjectBase<TDef, TP>
        where TDef : VariableBase<TP>
        where TP : class
    {
        private readonly IStructureObject parentStructure;
        internal int[] Indexes { get; }

        public VariableArrayElementStructureObject(ArrayStructureObjectBase<TDef, TP> parent, int[] idxs)
                : base(parent.StructureDefinition, parent.Definition)
        {
            // The indexes are cloned, so later changes to the caller's array do not move this
            // element.
            this.Indexes = (int[])idxs.Clone();
            this.parentStructure = parent;
        }

        public override StringBuilder BuildStructuredName(StringBuilder builder)
        {
            // The name is the parent's structured name followed by the indexes in brackets.
            this.parentStructure.BuildStructuredName(builder);
            builder.Append("[");
            ArrayIndexExtensions.AppendIndexes(builder, this.Indexes);
            builder.Append("]");
            return builder;
        }

        public override string BuildPlcAddress(string memberName)
        {
            // Members of an element are addressed as the bracketed indexes, then a dot, then the
            // member name.
            return "[" + this.Indexes.IndexesToString() + "]." + memberName;
        }

        protected override IInitItem OnCreateInitItem(IEnumerable<IInitItem> a)
        {
            // This always throws; init items for elements come from CreateInitItemMembers instead.
            throw new InvalidOperationException("OnCreateInitItem on VariableArrayElementStructureObject" + this.FullName);
        }

        public void CreateInitItemMembers(IList<IInitItem> initItems)
        {
            if (this.Members.IsNullOrEmpty())
            {
                return;
            }
            // Each member adds one init item, in member order.
            foreach (var member in this.Members)
            {
                initItems.Add(member.CreateInitItem());
            }
        }

        protected override IVariableObjectInstance GetVariableObjectInstance() => this.parentStructure.VariableInstance;

        public override IList<ArrayDimension> ArrayDimensions => null;

        public override bool IsArray => false;

        public override DataItemType ObjectType => DataItemType.Structure | DataItemType.StructMember;

        /// <summary>
        /// The doubled braces produce literal braces, so the result is the instance name followed
        /// by the structured name in curly braces.
        /// </summary>
        protected override string GetFullName() => $"{this.VariableInstance.Name}{{{this.StructuredName}}}";

        protected override async Task OnFireValueChangedEventAsync(
            Guid writtenBy,
            RemChangeSources source,
            uint[] writerHandles,
            DataItemType invocationSource)
        {
            await base.OnFireValueChangedEventAsync(writtenBy, source, writerHandles, invocationSource);
            // The base call notifies the members. The parent is notified only when this call did
            // not come from a structure, so a parent that fans out to its elements is not called
            // back. The parent receives StructMember, the flag that StructureObjectBase checks
            // before notifying members.
            if (!invocationSource.HasFlag(DataItemType.Structure))
            {
                await this.parentStructure.FireChangeEventsAsync(writtenBy, source, writerHandles, invocationSource: DataItemType.StructMember);
            }
        }

        public override string PlcAddress => this.parentStructure?.BuildPlcAddress(this.Name) ?? this.Name;

        /// <summary>
        /// An element's name is its bracketed indexes, or empty when there are none.
        /// </summary>
        public override string Name => !this.Indexes.IsNullOrEmpty() ? $"[{this.Indexes.IndexesToString()}]" : string.Empty;

        public override string LocalizableName => this.parentStructure.LocalizableName;

        public override string NameTextId => this.parentStructure.NameTextId;
    }

}
