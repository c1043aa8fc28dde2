/*
 * Represents an array of structures as a multidimensional array of element objects, one per index,
 * each created with a reference to this array and its own indexes. Almost every operation fans out
 * over those elements: initialization, building init, read and write member lists, collecting
 * handles, assembling the current or default value, writing to the cache, change notification and
 * member visits. The array keeps its own timestamp and quality and raises its own data change. The
 * element array is filled in the constructor, so every other member can assume each slot holds an
 * element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using RaldeRen.Driver;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.Internals;
using RaldeRen.Runtime.Language;
using RaldeRen.Runtime.MultidimensionalArrays;
using RaldeRen.Runtime.VariableServer.VariableObjects;
using RaldeRen.ProjectFileModel;
using RaldeRen.Runtime.Internals.Extensions;

namespace RaldeRen.Runtime.VariableServer.VariableObjects
{
    /// <summary>
    /// is a Variable object that represents an array of structures
    /// </summary>
    internal abstract class ArrayStructureObjectBase<TDef, TDefP> : VariableObject<TDef, TDefP>, IStructureObject where TDef : VariableBase<TDefP> where TDefP : class
    {
        #region Constructors

        /// <summary>
        /// is a contructor for arrays of structures
        /// </summary>
        /// <param name="def"></param>
        /// <param name="structureDefinition"></param>
        protected ArrayStructureObjectBase(TDef def, Structure structureDefinition): base(def)
        {
            StructureDefinition = structureDefinition;
            // Lengths and offsets come from the definition's array dimensions, so element indexes
            // follow the declared bounds rather than starting at zero.
            var dims = Definition.ArrayDimensions.GetLengthAndOffsets();
            this.Elements = new MultidimensionalArray<VariableArrayElementStructureObject<TDef,TDefP>>(dims.Lengths, dims.Offsets);
            // Every slot gets its own element built from its index tuple, which the element later
            // uses to find its place in whole-array values.
            this.Elements.InitializeNewObjects(idxs => new VariableArrayElementStructureObject<TDef, TDefP>(this, idxs));
        }

        #endregion Constructors

        #region Properties

        public abstract StringBuilder BuildStructuredName(StringBuilder builder);

        public MultidimensionalArray<VariableArrayElementStructureObject<TDef, TDefP>> Elements { get; }

        /// <summary>
        /// The item count is the total of all elements' counts, not the number of slots.
        /// </summary>
        protected override int GetItemCount()
            => Elements.Sum(item => item.ItemCount);

        public bool OrderByOffset => StructureDefinition.OrderByOffset;

        #endregion Properties

        #region Methods

        /// <summary>
        /// is the asynchronous method for the initialization of the array object.
        /// </summary>
        /// <param name="initialDataQuality"></param>
        /// <param name="localizationValuesService"></param>
        /// <param name="localizableText"></param>
        /// <returns></returns>
        public override async Task InitializeAsync(Quality initialDataQuality, ILocalizationValuesService localizationValuesService, LocalizableText localizableText = null)
        {
            // The base is initialized without parent text, while each element receives the
            // localizable text; the elements are initialized concurrently and the call completes
            // once all of them have.
            await base.InitializeAsync(initialDataQuality, localizationValuesService, localizableParentText: null).ConfigureAwait(false);

            await Task.WhenAll(Elements.Select(vaeso => vaeso.InitializeAsync(initialDataQuality, localizationValuesService, localizableText))).ConfigureAwait(false);
        }
        #region Array

        #region Create IReadArrayMember and IWriteArrayMember

        protected override IInitItem OnCreateInitItem(IEnumerable<IInitItem> initItems)
        {
            // Any init items passed in are ignored and replaced by the member items of all
            // elements.
            return base.OnCreateInitItem(CreateInitItemMembers());
        }

        /// <summary>
        /// Each element appends its own members into one shared list, so the result follows the
        /// enumeration order of Elements.
        /// </summary>
        protected IEnumerable<IInitItem> CreateInitItemMembers()
        {
            var members = new List<IInitItem>();
            foreach (var vaeso in this.Elements)
                vaeso.CreateInitItemMembers(members);
            return members;
        }

        public IReadMember[] CreateReadMembers()
        {
            List<IReadMember> members = new List<IReadMember>();
            foreach (var vaeso in this.Elements)
                members.AddRange(vaeso.CreateReadMembers());
            return members.ToArray();
        }

        /// <summary>
        /// Index i addresses both this array and valueToWrite, so the value must use the same
        /// bounds; a null value, or a slot holding something other than an Array, passes null to
        /// that element.
        /// </summary>
        public IWriteMember[] CreateWriteMembers(Array valueToWrite)
        {
            List<IWriteMember> flatList = new List<IWriteMember>();

            this.Elements.ForLoop(i =>
            {
                var vaeso = this.Elements.GetValue(i);
                var value = (valueToWrite?.GetValue(i));
                flatList.AddRange(((VariableArrayElementStructureObject<TDef, TDefP>)vaeso).CreateWriteMembers(value as Array));
            });

            return flatList.ToArray();
        }
        /// <summary>
        /// Handles are concatenated element by element in enumeration order.
        /// </summary>
        public int[] GetFlatMembersHandles()
        {
            var handles = new List<int>();
            foreach (var vaeso in this.Elements)
            {
                handles.AddRange(vaeso.GetFlatMembersHandles());
            }
            return handles.ToArray();
        }

        #endregion Create IReadArrayMember and IWriteArrayMember

        #region Methods

        public void UpdateObjectStruct(ushort quality, DateTime timestamp)
        {
            this.Timestamp = timestamp;
            // The raw quality number is cast straight to DataQuality without a range check.
            this.Quality = (DataQuality)quality;
        }

        /// <summary>
        /// Builds a fresh object array with the same lengths and offsets and places each element's
        /// current value at that element's indexes.
        /// </summary>
        protected override object GetValue()
        {
            var def = this.Definition;
            var dims = def.ArrayDimensions.GetLengthAndOffsets();
            var elements = new MultidimensionalArray<object>(dims.Lengths, dims.Offsets);
            foreach (var vo in this.Elements)
            {
                elements.SetValue(vo.Value, vo.Indexes);
            }
            return elements.Array;
        }

        #endregion Methods

        #endregion Array

        #region IStructureObject

        public string StructureDefinitionName
        {
            get
            {
                return this.StructureDefinition.Name;
            }
        }

        public Structure StructureDefinition { get; }

        public virtual IVariableValueObject SelectSingleMember(VariableAddressInfo addressInfo)
        {
            // Only an array-element address with an in-range index selects anything; the whole
            // element structure is returned, otherwise null.
            if (!addressInfo.IsArrayElementType || !Elements.IsValidIndex(addressInfo.ArrayIndex))
                return null;
            return this.Elements.GetValue(addressInfo.ArrayIndex);
        }
        #endregion IStructureObject

        public override Boolean SetValueToCache(Object objValue, VariableAddressInfo variableAddressInfo, RemChangeSources changeSource)
        {
            // The incoming value must be an Array laid out with the same indexes; the
            // non-short-circuit OR makes sure every element is written, each with no address info.
            Array objValueArray = (Array)objValue;
            var r = Elements.Aggregate(true, (current, di) => current | di.SetValueToCache(objValueArray.GetValue(di.Indexes), null, changeSource));
            // After all elements are written, the array itself is stamped with the current time
            // and Good quality before its change is raised.
            this.UpdateValueInfos(FastDateTime.Now, DataQuality.Good);
            this.DataChanged(variableAddressInfo, objValue, DebugTrackInfo.FromWrite(changeSource));
            return r;
        }

        /// <summary>
        /// is the method that fires the data change event for the element
        /// </summary>
        /// <param name="writtenBy"></param>
        /// <param name="source"></param>
        /// <param name="writerHandles"></param>
        /// <param name="invocationSource"></param>
        /// <returns></returns>
        protected override async Task OnFireValueChangedEventAsync(Guid writtenBy, RemChangeSources source, uint[] writerHandles, DataItemType invocationSource)
        {
            await base.OnFireValueChangedEventAsync(writtenBy, source, writerHandles, invocationSource);

            // When the change arrived through a struct member, elements are not notified again;
            // otherwise each is notified with Structure as the source, concurrently.
            if (invocationSource.HasFlag(DataItemType.StructMember))
                return;

            await Task.WhenAll(Elements.Select(vo => vo.FireChangeEventsAsync(writtenBy, source, writerHandles, DataItemType.Structure)));
        }

        protected override bool OnGetMustBeActive()
        {
            // The array must be active as soon as any element must; only when none must does the
            // base decide.
            if (Elements.Any(variableObject => variableObject.MustBeActive))
            {
                return true;
            }
            return base.OnGetMustBeActive();
        }


        /// <summary>
        /// Rebuilt on every access through the derived class's builder.
        /// </summary>
        public string StructuredName => this.BuildStructuredName(new StringBuilder()).ToString();

        /// <summary>
        /// Returns the member name unchanged unless a derived class overrides it.
        /// </summary>
        public virtual string BuildPlcAddress(string memberName)
        {
            return memberName;
        }

        /// <summary>
        /// Mirrors GetValue but fills each slot with the element's default value instead of its
        /// current one.
        /// </summary>
        protected override object GetDefaultValue()
        {
            var dims = ArrayDimensions.GetLengthAndOffsets();
            int[] arrayLength = dims.Lengths;
            int[] arrayOffset = dims.Offsets;
            var structureArrayValue = new MultidimensionalArray<object>(arrayLength, arrayOffset);
            Elements.ForEach((idxs, element) => structureArrayValue.SetValue(element.DefaultValue, idxs));

            return structureArrayValue.Array;
        }

        #endregion Methods

        #region Members

        public void AddMembers(IVariableValueObject[] toArray)
        {
        }

        /// <summary>
        /// Visits the members of each element in turn, in element enumeration order.
        /// </summary>
        public void ForEachMember(Action<VariableMemberObject> action)
        {
            foreach (var elem in Elements)
            {
                elem.ForEachMember(action);
            }
        }

        #endregion Members
    }
}
