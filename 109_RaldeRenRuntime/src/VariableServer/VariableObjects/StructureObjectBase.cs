/*
 * Base for variable objects whose value is a structure made of member value objects, held in one
 * array that AddMembers fills and grows. Values, default values, dirty and must-be-active flags,
 * initialization and init items are all built from the members in order. Member position i
 * therefore matches element i of the object[] values that are read and written. Aggregate walks
 * the members and recurses into nested structures; the handle, read and write builders use it to
 * produce flat, depth-first lists. A write either goes to one member chosen by an address path or
 * is spread element-wise from an array.
 */
namespace RaldeRen.Runtime.VariableServer.VariableObjects
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Threading.Tasks;

    using RaldeRen.Driver;
    using RaldeRen.ProjectFileModel;
    using RaldeRen.RemoteService;
    using RaldeRen.Runtime.Internals;
    using RaldeRen.Runtime.Language;
    using RaldeRen.Runtime.VariableServer.DriverClient;

    /// <summary>
    /// Basis für alle Strukture ohne Unterscheidung ob Index muliple Values oder Struktur-Couplings
    /// </summary>
    internal abstract class StructureObjectBase<TDef, TP>
        : VariableObject<TDef, TP>, IStructureObject
        where TDef : VariableBase<TP>
        where TP : class
    {
        // Reference to array or null
        private IVariableValueObject[] members;

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="structureDefinition">Struktur-Matadaten</param>
        protected StructureObjectBase(Structure structureDefinition, TDef def)
            : base(def)
        {
            this.StructureDefinition = structureDefinition;
        }

        /// <summary>
        /// Derived classes append their own part of the structured name to the builder and return
        /// it; StructuredName starts this with an empty builder.
        /// </summary>
        public abstract StringBuilder BuildStructuredName(StringBuilder builder);

        #region properties

        public override DataItemType ObjectType => DataItemType.Structure;

        /// <summary>
        /// Callers always get an array: before AddMembers runs this returns an empty one, while the
        /// private methods below test the field itself for null.
        /// </summary>
        public IVariableValueObject[] Members => members ?? Array.Empty<IVariableValueObject>();

        public string StructuredName => BuildStructuredName(new StringBuilder()).ToString();

        /// <summary>
        /// By default a member's PLC address is its bare name; array elements override this to put
        /// their index in front.
        /// </summary>
        public virtual string BuildPlcAddress(string memberName)
        {
            return memberName;
        }

        /// <summary>
        /// to get the number of childs we sum up the item counts of the struct members
        /// </summary>
        /// <returns>the summed item count of the structmembers</returns>
        protected override int GetItemCount()
        {
            // A single power tag counts as one item whatever its members are. Otherwise the
            // members' counts are added up: members with item counts 1 and 3 give 4, and no
            // members give 0.
            if (this.SinglePowerTag)
            {
                return 1;
            }

            return this.members?.Sum(item => item.ItemCount) ?? 0;
        }

        public string StructureDefinitionName
        {
            get { return this.StructureDefinition.Name; }
        }

        public Structure StructureDefinition { get; }

        public override bool HasByteOffset => this.StructureDefinition.OrderByOffset;

        public bool OrderByOffset => this.StructureDefinition.OrderByOffset;

        #endregion

        #region methods

        /// <summary>
        /// Select a struct member either using path as member names or using a generic path
        /// like [2,3,4].StructMemberName[3,4].SubStruct
        /// </summary>
        /// <param name="addressInfo">The path</param>
        /// <returns></returns>
        public virtual IVariableValueObject SelectSingleMember(VariableAddressInfo addressInfo)
        {
            // A null address or an unknown member name gives null.
            if (addressInfo is null)
            {
                return null;
            }
            var member = new MemberAddressInfo(addressInfo);
            // Only the first member whose Name equals the parsed member name is matched, so if two
            // members share a name the earlier one wins.
            var memberValue = this.Members.FirstOrDefault(mb => mb.Name == member.Name);
            if (memberValue is null)
            {
                return null;
            }

            // When the named member is itself an array of structures and the address points into
            // one of its elements, the lookup is handed to that member with the full address,
            // which it parses again at its own level.
            if (memberValue.IsArray
                && memberValue is IStructureObject structureObject
                && member.IsArrayElementType)
            {
                return structureObject.SelectSingleMember(addressInfo);
            }

            return memberValue;
        }

        // Convert the struct to RaldeRen.ProcessValue format
        protected override (object processValue, bool converted) OnConvertValueToWrite(VariableAddressInfo addressInfo, object value)
        {
            // A null value means the current structure value is written unchanged, and this counts
            // as converted.
            if (value is null)
            {
                return (this.Value, true);
            }

            var ok = true;
            if (!(value is Array arrayValue))
            {
                // A single non-array value is accepted only when the address targets one structure
                // member, and that member converts it. In every other case the value is passed
                // back with converted set to false.
                if (addressInfo?.IsStructureElementType != true)
                {
                    return (value, false);
                }

                var selectedMember = this.SelectSingleMember(addressInfo);
                if (selectedMember is null)
                {
                    return (value, false);
                }

                ok = selectedMember.TryConvertValueToProcessValue(addressInfo, value, out var outValue);

                return (value: outValue, converted: ok);
            }

            // An array value is converted element-wise by position: element i goes to member i,
            // using that member's own address. ok stays true only if every member converts. For
            // example, a failure in the second of three members still gives the full array, but
            // with converted false. The array needs at least as many elements as there are
            // members.
            var newProcessValue = new object[this.Members.Length];
            for (var i = 0; i < this.Members.Length; i++)
            {
                var member = this.Members[i];
                var newValue = arrayValue.GetValue(i);
                ok &= member.TryConvertValueToProcessValue(member.AddressInfo, newValue, out var outValue);
                newProcessValue.SetValue(outValue, i);
            }

            return (value: newProcessValue, converted: ok);
        }

        public override bool SetValueToCache(object objValue, VariableAddressInfo variableAddressInfo, RemChangeSources changeSource)
        {
            // An address into a structure element is resolved by walking its member-access path
            // through nested structures. The write then goes to the member found, with the
            // remaining address info; it fails when the path leads to nothing.
            if (variableAddressInfo?.IsStructureElementType == true)
            {
                var (vo, newAddressInfo) = this.SelectSingleMember(variableAddressInfo.MemberAccess);
                if (vo is null)
                {
                    return false;
                }
                return vo.SetValueToCache(objValue, newAddressInfo, changeSource);
            }

            Array valueList;
            // A write of the whole structure needs an array value and no address.
            if ((valueList = objValue as Array) != null && variableAddressInfo is null)
            {
                var idxMember = 0;
                // The counter captured by the lambda hands element i to member i. The
                // non-short-circuit | makes every member write, even after one has reported true.
                // The result is true if any member reported true.
                var ret = this.Members.Aggregate(false,
                                                 (current, di) => di.SetValueToCache(valueList.GetValue(idxMember++), null, changeSource) | current);

                // Now update structValue.StructValues
                this.UpdateValueInfos(FastDateTime.Now, DataQuality.Good);
                // Once the members are updated, the structure's own timestamp and quality are
                // refreshed. A single change for the whole value is then reported as a write from
                // the given source.
                this.DataChanged(null, objValue, DebugTrackInfo.FromWrite(changeSource));
                return ret;
            }

            // Any other combination, such as an array together with an address, is not written.
            return false;
        }

        protected override object GetValue()
        {
            // The structure value is a new object[] holding each member's current value in member
            // order, or null when there are no members.
            if (this.members.IsNullOrEmpty())
            {
                return null;
            }
            else
            {
                var result = new object[this.members.Length];
                for (var i = 0; i < this.members.Length; i++)
                {
                    result[i] = this.members[i].Value;
                }
                return result;
            }
        }

        // Report if any member if dirty
        protected override bool GetIsDirty()
        {
            // The structure is dirty if its own state is dirty or any member is.
            return base.GetIsDirty() || this.Members.Any(variableValueObject => variableValueObject.IsDirty);
        }

        protected override async Task OnFireValueChangedEventAsync(Guid writtenBy, RemChangeSources source, uint[] writerHandles, DataItemType invocationSource)
        {
            await base.OnFireValueChangedEventAsync(writtenBy, source, writerHandles, invocationSource);
            // Members are notified only when the event did not come from a struct member, so a
            // change passed up from a member is not sent back down. Members receive Structure as
            // the source and are notified concurrently.
            if (!invocationSource.HasFlag(DataItemType.StructMember))
            {
                await Task.WhenAll(
                    this.Members.Select(vo => vo.FireChangeEventsAsync(writtenBy, source, writerHandles, invocationSource: DataItemType.Structure)));
            }
        }

        protected override bool OnGetMustBeActive()
        {
            // The structure must stay active as long as any member must.
            return this.Members.Any(variableObject => variableObject.MustBeActive)
                   || base.OnGetMustBeActive();
        }

        /// <summary>
        /// Sammle alle Mitglieder auf die eine Aktion angewandt wird
        /// </summary>
        /// <param name="action">Die Action die noch die Member Variable anwendet</param>
        public virtual void ForEachMember(Action<VariableMemberObject> action)
        {
            // The seed is not used. The action reaches every VariableMemberObject at any nesting
            // depth.
            this.Aggregate(
                true,
                memberAction: (_, i, memberObject) => action.Invoke(memberObject),
                structureAction: (_, i, structureObject) => structureObject.ForEachMember(action));
        }

        /// <summary>
        /// The seed is a shared accumulator, such as a list. It is passed unchanged to each
        /// callback and returned as it is. Members that are neither a VariableMemberObject nor an
        /// IStructureObject are skipped. The index passed is the member's position at this level
        /// only, not its position in a flat list.
        /// </summary>
        public T Aggregate<T>(T seed,
                            Action<T, int, VariableMemberObject> memberAction,
                            Action<T, int, IStructureObject> structureAction)
        {
            if (this.members.IsNullOrEmpty())
            {
                return seed;
            }
            for (var i = 0; i < this.members.Length; i++)
            {
                var memberObject = this.members[i];
                switch (memberObject)
                {
                    case VariableMemberObject memberVariable:
                        memberAction.Invoke(seed, i, memberVariable);
                        break;
                    case IStructureObject structureObject:
                        structureAction.Invoke(seed, i, structureObject);
                        break;
                }
            }

            return seed;
        }

        /// <summary>
        /// Add to the member objects
        /// </summary>
        /// <param name="membersToAdd">Add to the memberlist</param>
        public void AddMembers(IVariableValueObject[] membersToAdd)
        {
            // The first call stores the given array itself as the member array. Later calls copy
            // into a larger new array and append: 3 existing members plus 2 added give 5, with the
            // new ones at positions 3 and 4.
            if (this.members is null)
            {
                this.members = membersToAdd;
            }
            else
            {
                var oldLength = this.members.Length;
                Array.Resize(ref this.members, oldLength + membersToAdd.Length);
                Array.Copy(membersToAdd, 0, this.members, oldLength, membersToAdd.Length);
            }
        }

        protected override object GetDefaultValue()
        {
            // Mirrors GetValue: the member defaults in order, or null when there are no members.
            if (!this.members.IsNullOrEmpty())
            {
                var value = new object[this.members.Length];
                for (var i = 0; i < this.members.Length; i++)
                {
                    var member = this.members[i];
                    value[i] = member.DefaultValue;
                }
                return value;
            }
            return null;
        }

        public override async Task InitializeAsync(Quality initialDataQuality, ILocalizationValuesService localizationValuesService,
                                          LocalizableText localizableParentText = null)
        {
            // Base initialization runs first. The members are then initialized with this
            // structure's quality and with localizable text built from its own text id and
            // attached parameters, which serves as their parent text.
            await base.InitializeAsync(initialDataQuality, localizationValuesService, localizableParentText).ConfigureAwait(false);

            await InitializeMembersAsync(localizationValuesService,
                LocalizableText.Create(localizationValuesService,
                                             this.NameTextId,
                                             this.AttachedParameterValues)).ConfigureAwait(false);
        }

        protected virtual Task InitializeMembersAsync(ILocalizationValuesService localizationValuesService, LocalizableText localizableParentText)
        {
            if (this.members is null || this.members.Length == 0)
            {
                return Task.CompletedTask;
            }

            // All members initialize concurrently, and the task completes when the last one does.
            return Task.WhenAll(this.members.Select(vo => vo.InitializeAsync((Quality)this.Quality, localizationValuesService, localizableParentText)));
        }

        protected override IInitItem OnCreateInitItem(IEnumerable<IInitItem> a)
        {
            // A structure without members logs an error and gives no init item. Otherwise the base
            // item is built from each member's init item.
            if (this.members.IsNullOrEmpty())
            {
                RuntimeServerAsync<VariableSystem, VariableServerTraceGroups>.TraceSource.TraceError(VariableServerTraceGroups.Initialization | VariableServerTraceGroups.InitDriver,
                                         "Variable " + this.FullName + " has no members!");
                return null;
            }
            return base.OnCreateInitItem(this.members.Select(vo => vo.CreateInitItem()));
        }

        public int[] GetFlatMembersHandles()
        {
            // Handles are collected depth-first, so a nested structure's member handles appear at
            // that structure's position in the flat list.
            return this.Aggregate<List<int>>(
                new List<int>(),
                memberAction: (list, _, memberObject) => list.Add(memberObject.MemberHandle),
                structureAction: (list, _, structureObject)
                                     => list.AddRange(structureObject.GetFlatMembersHandles())).ToArray();
        }

        public IReadMember[] CreateReadMembers()
        {
            return this.Aggregate<List<IReadMember>>(new List<IReadMember>(),
                                                     memberAction: (list, _, memberObject) =>
                                                     {
                                                         // Each read request pairs the member's handle with
                                                         // its variable handle, which serves as the client
                                                         // handle.
                                                         list.Add(
                                                             new ReadMember(memberObject.MemberHandle)
                                                             {
                                                                 ClientMemberHandle = (int)memberObject.VariableHandle
                                                             });
                                                     },
                                                     structureAction: (list, _, structureObject)
                                                                          => list.AddRange(structureObject.CreateReadMembers())).ToArray();
        }

        public IWriteMember[] CreateWriteMembers(Array valueToWrite)
        {
            return this.Aggregate<List<IWriteMember>>(
                new List<IWriteMember>(),
                memberAction: (list, i, memberObject) =>
                {
                    // Values to write are taken from valueToWrite by position at this level, and a
                    // nested structure gets its element as a sub-array. Where valueToWrite or its
                    // element is null, the member's current Value is written instead.
                    list.Add(
                        new WriteMember
                        {
                            ServerMemberHandle = memberObject.ServerHandle,
                            ClientMemberHandle = (int)memberObject.VariableHandle,
                            Value = valueToWrite?.GetValue(i) ?? memberObject.Value
                        });
                },
                structureAction: (list, i, structureObject)
                                     => list.AddRange(structureObject.CreateWriteMembers(valueToWrite?.GetValue(i) as Array))).ToArray();
        }

        /// <summary>
        /// Quality arrives as a raw number and is cast to DataQuality; the members are left
        /// unchanged.
        /// </summary>
        public void UpdateObjectStruct(ushort quality, DateTime timestamp)
        {
            this.Timestamp = timestamp;
            this.Quality = (DataQuality)quality;
        }
        #endregion
    }
}
