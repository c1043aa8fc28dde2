/*
 * Compares the objects of two systems as a tree of nodes: each node holds a left and a right
 * object and derives a CompareState from which of them are null, recomputing it whenever either
 * side changes through its own PropertyChanged handler. Root, CompareLanguages, DbInfo and a
 * dependency map keyed by name and object type are set up at the root and shared down the tree.
 * For each object type, GetDependencyInfo extracts the names of other items the left and right
 * objects refer to, and FindAllDependencies looks those names up in the root's map to find the
 * matching nodes. Referenced nodes that exist on only one side become blocking dependencies.
 * Copying a node to a side overwrites that side's object, then copies its blocking dependencies
 * and its children, marks CopyState and refreshes state and blockers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using RaldeRen.Localization;
using RaldeRen.MWin.BaseType;
using RaldeRen.Provider;
using RaldeRen.Settings;

namespace RaldeRen.ProjectCompare.Model
{
    /// <summary>
    /// Base node of the comparison tree; subclasses provide children by overriding
    /// GetAllFirstLevelChilds, and the base version makes a node a leaf with no children.
    /// </summary>
    public abstract class CompareBase : NotifyPropertyChanged
    {
        /// <summary>
        /// Null until assigned; on a non-root node the getter fills it lazily from the root.
        /// </summary>
        private List<int> compareLanguages;

        /// <summary>
        /// Root is resolved once and cached; rootObtained is the cache flag because Parent cannot
        /// change after construction, so the cached value never goes stale.
        /// </summary>
        private CompareBase root; // needed for caching
        private bool rootObtained;
        private object objectLeft;
        private object objectRight;
        private CompareState state;
        /// <summary>
        /// True only while ExecuteCopyToSide runs on this node, so a dependency chain that leads
        /// back here gets an empty result from CopyToSide instead of recursing again.
        /// </summary>
        private bool isCoping;

        /// <summary>
        /// Prefix of FullName; with FullPath "Plant.Area" and Name "Temp", FullName is
        /// "Plant.Area.Temp", and with an empty FullPath it is just "Temp".
        /// </summary>
        public string FullPath { get; set; } = string.Empty;

        /// <summary>
        /// Holds only this node's own blockers; the public getter adds the blockers of all
        /// descendants on every read.
        /// </summary>
        private IEnumerable<CompareBase> _LeftBlockingDependeniesProperty = Enumerable.Empty<CompareBase>();

        private IEnumerable<CompareBase> _RightBlockingDependeniesProperty = Enumerable.Empty<CompareBase>();

        protected CompareBase(ISystem systemLeft, ISystem systemRight, object objectLeft, object objectRight, string name, CompareBase parent, CompareObjectType objectType)
        {
            // Subscribed before the object assignments below, so those setters already call
            // RefreshState; a null argument equals the default field value, raises no event, and
            // leaves State as computed by the other assignment or at its default.
            PropertyChanged += OnObjectLeftOrRightChanged;

            this.SystemLeft = systemLeft;
            this.SystemRight = systemRight;
            this.ObjectLeft = objectLeft;
            this.ObjectRight = objectRight;
            // A null or empty name falls back to the localized text of the object type.
            this.Name = string.IsNullOrEmpty(name) ? objectType.Localize() : name;
            this.Parent = parent;
            this.ObjectType = objectType;
            if (this.Parent != null)
            {
                // Child nodes inherit DbInfo from their parent when they are built; a root must
                // set it through the protected setter.
                this.DbInfo = this.Parent.DbInfo;
            }
        }

        public DbInfo DbInfo { get; protected set; }

        /// <summary>
        /// On a non-root node the first read copies the root's list reference, so every node shares
        /// one list object; if the root has none yet, the field stays null and the next read tries
        /// again.
        /// </summary>
        public List<int> CompareLanguages
        {
            get
            {
                if (this.compareLanguages == null && this.Parent != null)
                {
                    this.compareLanguages = this.Root.CompareLanguages;
                }

                return this.compareLanguages;
            }

            set
            {
                // List<int> does not override Equals, so this is a reference check: assigning a
                // different list with the same contents still raises the notification.
                if (!Equals(value, this.compareLanguages))
                {
                    this.compareLanguages = value;
                    this.OnPropertyChanged(nameof(this.CompareLanguages));
                }
            }
        }

        public CopyState CopyState { get; protected set; }

        /// <summary>
        /// Joins FullPath and Name with a dot; this text is also the name part of the
        /// dependency-map key built in GetDependencyMap.
        /// </summary>
        public string FullName => string.IsNullOrEmpty(this.FullPath) ? this.Name : string.Concat(this.FullPath, ".", this.Name);

        public string Name { get; }

        public object ObjectLeft
        {
            get => this.objectLeft;

            set
            {
                // Only a changed value raises the event, and that event is what makes
                // OnObjectLeftOrRightChanged recompute State.
                if (!Equals(value, this.objectLeft))
                {
                    this.objectLeft = value;
                    this.OnPropertyChanged(nameof(this.ObjectLeft));
                }
            }
        }

        public object ObjectRight
        {
            get => this.objectRight;

            set
            {
                if (!Equals(value, this.objectRight))
                {
                    this.objectRight = value;
                    this.OnPropertyChanged(nameof(this.ObjectRight));
                }
            }
        }

        public CompareObjectType ObjectType { get; }

        public CompareBase Parent { get; }

        /// <summary>
        /// The first read walks up through each parent's Root, which caches at every level, so
        /// later reads return the stored node without walking.
        /// </summary>
        public CompareBase Root
        {
            get
            {
                if (!this.rootObtained)
                {
                    if (this.Parent == null)
                    {
                        this.root = this;
                    }
                    else
                    {
                        this.root = this.Parent.Root;
                    }

                    this.rootObtained = true;
                }

                return this.root;
            }
        }

        /// <summary>
        /// Raises PropertyChanged only on an actual change; OnObjectLeftOrRightChanged ignores the
        /// "State" name, so this does not loop.
        /// </summary>
        public CompareState State
        {
            get
            {
                return this.state;
            }

            set
            {
                if (this.state != value)
                {
                    this.state = value;
                    this.OnPropertyChanged(nameof(this.State));
                }
            }
        }

        public ISystem SystemLeft { get; }

        public ISystem SystemRight { get; }

        /// <summary>
        /// On the root this is built from all descendants; on other nodes it holds the same
        /// dictionary reference taken from the root. No code in this class resets it.
        /// </summary>
        private Dictionary<DependencyInfo, List<CompareBase>> DependencyMap { get; set; }

        /// <summary>
        /// Copies the object from a store to a target. It's not possible to copy back to a previous target.
        /// </summary>
        /// <param name="target">The copy target.</param>
        /// <returns>The additional objects, which needs to be copied.</returns>
        public IEnumerable<CompareBase> CopyToSide(Side target)
        {
            // Returns empty when this node is already in a copy, was already copied to either
            // side, or fails the state check; the CopyState test is what keeps a node from being
            // copied a second time.
            var result = Enumerable.Empty<CompareBase>();

            if (!this.isCoping && this.CopyState == CopyState.NotCopied
                && this.State.IsNotIdenticalOrNone())
            {
                result = this.ExecuteCopyToSide(target);
            }

            return result;
        }

        /// <summary>
        /// Determines whether a entry could be copied. This check ignores the CopyState and is not same as <see cref="CompareBase.CopyState"/>.<br/>
        /// Identical will not be copied. None could be copied, but it is handled as deleted.
        /// </summary>
        /// <returns>True if could be copied, otherwise false.</returns>
        public bool CouldCopyToSide()
        {
            // Parent is dereferenced here, so this needs a non-root node. A one-sided node whose
            // parent has the same state and has at least one side other than Dummy.Default reports
            // true even when CopyState is already set.
            var isOneSideOnly = this.State.IsOnlyOneSide();
            var parentHasSameState = this.Parent.State == this.State;
            var parentExist = this.Parent.ObjectLeft != Dummy.Default
                || this.Parent.ObjectRight != Dummy.Default;
            if (isOneSideOnly && parentExist && parentHasSameState)
            {
                return true;
            }

            return this.state.IsNotIdenticalOrNone() && CopyState == CopyState.NotCopied;
        }

        /// <summary>
        /// Finds all dependencies of this element.
        /// </summary>
        /// <returns>All dependencies.</returns>
        public IEnumerable<CompareBase> FindAllDependencies()
        {
            // An iterator, so nothing is looked up until the result is enumerated; each dependency
            // key is matched against the root map using DependencyInfo equality, keys with no
            // matching node are skipped, and every node sharing a key is yielded.
            var dependencies = this.GetDependencyInfo();
            var tree = this.GetDependencyMap();

            foreach (var info in dependencies)
            {
                if (tree.TryGetValue(info, out var context))
                {
                    foreach (var item in context)
                    {
                        yield return item;
                    }
                }
            }
        }

        /// <summary>
        /// Finds all of the specified type of first level childs.
        /// </summary>
        /// <param name="objectType">The object type of the child.</param>
        /// <returns>All childs of the specified type.</returns>
        public IEnumerable<CompareBase> FindAllOfFirstLevelChilds(CompareObjectType objectType)
        {
            // Filters this node's direct children only; deeper descendants are not searched.
            return this.GetAllFirstLevelChilds().Where(cb => cb.ObjectType == objectType);
        }

        /// <summary>
        /// Finds the first of the specified type of first level childs.
        /// </summary>
        /// <param name="objectType">The object type of the child.</param>
        /// <returns>The first child of the specified type.</returns>
        public CompareBase FindFirstOf(CompareObjectType objectType)
        {
            // Returns null when no direct child has the requested type.
            return this.FindAllOfFirstLevelChilds(objectType).FirstOrDefault();
        }

        /// <summary>
        /// Gets all childs.
        /// </summary>
        /// <returns>All child.</returns>
        public IEnumerable<CompareBase> GetAllChilds()
        {
            // Lists the direct children first, then each child's full subtree in turn: with
            // children A and B, where A has A1, the order is A, B, A1. The node itself is not
            // included.
            return this.GetAllFirstLevelChilds().Concat(this.GetAllFirstLevelChilds().SelectMany(c => c.GetAllChilds()));
        }

        /// <summary>
        /// Gets all first level childs.
        /// </summary>
        public virtual IEnumerable<CompareBase> GetAllFirstLevelChilds()
        {
            // Default for leaf nodes; overrides supply the real children.
            return Enumerable.Empty<CompareBase>();
        }

        /// <summary>
        /// Gets the blocking elements. The element itself will not be there.
        /// </summary>
        /// <param name="target">The copy target.</param>
        /// <returns>The blocking elements.</returns>
        public ISet<CompareBase> GetBlockingElements(Side target)
        {
            // Collects the transitive blocking closure, then drops this node's own descendants,
            // because ExecuteCopyToSide copies those as children anyway.
            var blockers = new HashSet<CompareBase>();
            this.GetBlockingElements(target, blockers);

            foreach (var child in this.GetAllChilds())
            {
                blockers.Remove(child);
            }

            return blockers;
        }

        /// <summary>
        /// Gets the dependency tree.
        /// </summary>
        /// <returns>The dependency tree.</returns>
        public Dictionary<DependencyInfo, List<CompareBase>> GetDependencyMap()
        {
            // The first call on any node triggers the single build at the root, so the tree must
            // be complete by then; node states are still read live later because the map holds
            // node references.
            if (this.DependencyMap == null)
            {
                if (this.Parent == null)
                {
                    // Groups every descendant by full name and type, so two nodes both named
                    // "Plant.Temp" with type Variable share one list; the root itself is not a
                    // key.
                    this.DependencyMap = this.GetAllChilds()
                        .GroupBy(c => new DependencyInfo(c.FullName, c.ObjectType))
                        .ToDictionary(g => g.Key, g => g.ToList());
                }
                else
                {
                    this.DependencyMap = this.Root.GetDependencyMap();
                }
            }

            return this.DependencyMap;
        }

        /// <summary>
        /// Gets this element and all of its parents, starting with the highest parent.
        /// </summary>
        /// <returns>The parents followed by this element.</returns>
        public IEnumerable<CompareBase> GetThisAndParents()
        {
            // Recurses up to the root, then appends each node on the way back, so the root comes
            // first and this node last.
            if (this.Parent == null)
            {
                return Lambda.Single(this);
            }
            else
            {
                return Lambda.Append(this.Parent.GetThisAndParents(), this);
            }
        }

        /// <summary>
        /// Refreshes the blocking dependencies. This will also refresh it for the children.
        /// </summary>
        public void RefreshBlockingDependencies()
        {
            // Only dependencies that exist on one side block: LeftOnly ones must go right with a
            // copy to the right, and RightOnly ones must go left with a copy to the left. For
            // example, an alarm copied right whose referenced variable is LeftOnly gets that
            // variable in its left set.
            var alldepend = this.FindAllDependencies();

            var leftBlocker = new HashSet<CompareBase>();
            var rightBlocker = new HashSet<CompareBase>();
            foreach (var item in alldepend)
            {
                if (item.State == CompareState.LeftOnly)
                {
                    leftBlocker.Add(item);
                }
                else if (item.State == CompareState.RightOnly)
                {
                    rightBlocker.Add(item);
                }
            }

            // there could be no blocking references
            this.LeftBlockingDependenies = leftBlocker;
            this.RightBlockingDependenies = rightBlocker;

            // Each child refreshes its own set recursively, because the blocking getters combine
            // this node's set with those of all descendants.
            foreach (var child in this.GetAllFirstLevelChilds())
            {
                child.RefreshBlockingDependencies();
            }
        }

        /// <summary>
        /// Refreshes the state.
        /// </summary>
        public void RefreshState()
        {
            // Assigning through the State setter raises PropertyChanged only if the computed state
            // differs.
            this.State = this.CalculateState();
        }

        public override string ToString()
        {
            return $"{this.FullName}, Type={this.ObjectType}, State={this.State}";
        }

        /// <summary>
        /// Both sides null gives None, or Deleted once copied; a missing left side gives RightOnly,
        /// a missing right side gives LeftOnly, and otherwise Identical. For example, copying a
        /// RightOnly node to the right writes null over its right object, and after CopyState is
        /// set this returns Deleted.
        /// </summary>
        protected virtual CompareState CalculateState()
        {
            var result = CompareState.Identical;
            if ((this.objectLeft ?? this.objectRight) == null)
            {
                if (CopyState == CopyState.NotCopied)
                {
                    result = CompareState.None;
                }
                else
                {
                    result = CompareState.Deleted;
                }
            }
            else if (this.objectLeft == null)
            {
                result = CompareState.RightOnly;
            }
            else if (this.objectRight == null)
            {
                result = CompareState.LeftOnly;
            }

            return result;
        }

        /// <summary>
        /// Copies the object to the target side, together with its blocking dependencies and its childs.
        /// </summary>
        /// <param name="target">The copy target.</param>
        /// <returns>The additional objects, which needs to be copied.</returns>
        protected virtual IEnumerable<CompareBase> ExecuteCopyToSide(Side target)
        {
            // The order is: set the guard, overwrite the target side, copy blockers, copy
            // children, mark CopyState, then refresh state and blockers.
            try
            {
                this.isCoping = true;

                var additionalItems = Enumerable.Empty<CompareBase>();
                // Copying to the left needs the items that exist only on the right, and the
                // reverse for a copy to the right; this set is enumerated below before the refresh
                // at the end replaces it.
                var blockingDependencies = target == Side.Left ? this.RightBlockingDependenies : this.LeftBlockingDependenies;

                if (target == Side.Left)
                {
                    // This setter already triggers RefreshState through the PropertyChanged
                    // handler, before CopyState is updated.
                    this.ObjectLeft = this.ObjectRight;
                }
                else
                {
                    this.ObjectRight = this.ObjectLeft;
                }

                foreach (var depend in blockingDependencies)
                {
                    // CopyToSide runs right away for each blocker, so the copies happen here; only
                    // the returned sequences are chained lazily with Concat.
                    additionalItems = additionalItems.Concat(depend.CopyToSide(target));
                }

                // Children are copied after the blockers and go through the same guards in
                // CopyToSide.
                foreach (var child in this.GetAllFirstLevelChilds())
                {
                    additionalItems = additionalItems.Concat(child.CopyToSide(target));
                }

                // The bitwise OR keeps any flag that is already set and adds the flag for this
                // target.
                this.CopyState |= target == Side.Right ? CopyState.CopiedToRight : CopyState.CopiedToLeft;

                // Runs again after CopyState is set, so a copy that leaves both sides null ends as
                // Deleted instead of the None computed by the earlier setter.
                this.RefreshState();
                // The copied dependencies are no longer one-sided, so the blocking sets are
                // rebuilt for this node and its subtree.
                this.RefreshBlockingDependencies();

                return additionalItems;
            }
            finally
            {
                // Clears the guard even when a copy throws, so the node can be copied again later.
                this.isCoping = false;
            }
        }

        /// <summary>
        /// Attached to this node's own PropertyChanged in the constructor; only changes to the two
        /// object properties trigger a state recomputation.
        /// </summary>
        protected virtual void OnObjectLeftOrRightChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(this.ObjectLeft) || e.PropertyName == nameof(this.ObjectRight))
            {
                this.RefreshState();
            }
        }

        /// <summary>
        /// Each read walks the whole subtree, joining this node's set with every descendant's set,
        /// and the result is lazy. The setter compares and replaces only this node's own set.
        /// </summary>
        public IEnumerable<CompareBase> LeftBlockingDependenies
        {
            get
            {
                return _LeftBlockingDependeniesProperty.Concat(
                    GetAllFirstLevelChilds().SelectMany(c => c.LeftBlockingDependenies));
            }
            set
            {
                if (!Equals(value, _LeftBlockingDependeniesProperty))
                {
                    _LeftBlockingDependeniesProperty = value;
                    OnPropertyChanged(nameof(LeftBlockingDependenies));
                }
            }
        }

        /// <summary>
        /// Mirrors LeftBlockingDependenies for items that exist only on the right side.
        /// </summary>
        public IEnumerable<CompareBase> RightBlockingDependenies
        {
            get
            {
                return _RightBlockingDependeniesProperty.Concat(
                    GetAllFirstLevelChilds().SelectMany(c => c.RightBlockingDependenies));
            }
            set
            {
                if (!Equals(value, _RightBlockingDependeniesProperty))
                {
                    _RightBlockingDependeniesProperty = value;
                    OnPropertyChanged(nameof(RightBlockingDependenies));
                }
            }
        }

        /// <summary>
        /// A depth-first walk: each newly found blocker is added before it is visited, so a cycle
        /// of blockers stops at the Contains check, and each visited node refreshes its blocking
        /// sets first.
        /// </summary>
        private void GetBlockingElements(Side target, ISet<CompareBase> blockers)
        {
            this.RefreshBlockingDependencies();
            var elements = target == Side.Left ? this.RightBlockingDependenies : this.LeftBlockingDependenies;
            foreach (var item in elements)
            {
                if (!blockers.Contains(item))
                {
                    blockers.Add(item);
                    item.GetBlockingElements(target, blockers);
                }
            }
        }

        /// <summary>
        /// Gets the dependency tree elements.
        /// </summary>
        /// <returns>The element and/or it's childs dependencies.</returns>
        public IEnumerable<DependencyInfo> GetDependencyInfo()
        {
            // Object types with no case here produce an empty result and so have no dependencies.
            var result = Enumerable.Empty<DependencyInfo>();
            switch (this.ObjectType)
            {
                case CompareObjectType.Alarm:
                    result = this.GetDependencyInfoHelper(this.GetDependencyInfoForAlarm);
                    break;

                case CompareObjectType.AlarmGroup:
                    result = this.GetDependencyInfoHelper(this.GetDependencyInfoForAlarmGroup);
                    break;

                case CompareObjectType.NumericalAlarm:
                    result = this.GetDependencyInfoHelper(this.GetDependencyInfoForNumericalAlarm);
                    break;

                case CompareObjectType.BitBlockAlarm:
                    result = this.GetDependencyInfoHelper(this.GetDependencyInfoForBitBlockAlarm);
                    break;

                case CompareObjectType.AlarmFreeParameterValue:
                    result = this.GetDependencyInfoHelper(this.GetDependencyInfoForAlarmFreeParameterValue);
                    break;

                case CompareObjectType.LocalizedFreeAlarmParameterValue:
                    result = this.GetDependencyInfoHelper(this.GetDependencyInfoForLocalizedFreeAlarmParameterValue);
                    break;

                case CompareObjectType.LoggingConfiguration:
                    result = this.GetDependencyInfoHelper(this.GetDependencyInfoForLoggingConfig);
                    break;

                case CompareObjectType.Recipe:
                    result = this.GetDependencyInfoHelper(this.GetDependencyInfoForRecipe);
                    break;

                case CompareObjectType.RecipeVariable:
                    result = this.GetDependencyInfoHelper(this.GetDependencyInfoForRecipeVariable);
                    break;

                case CompareObjectType.SubRecipe:
                    result = this.GetDependencyInfoHelper(this.GetDependencyInfoForSubRecipe);
                    break;

                case CompareObjectType.Archive:
                    result = this.GetDependencyInfoHelper(this.GetDependencyInfoForArchive);
                    break;

                case CompareObjectType.Trend:
                    result = this.GetDependencyInfoHelper(this.GetDependencyInfoForTrend);
                    break;

                case CompareObjectType.UserGroupRight:
                    result = this.GetDependencyInfoHelper(this.GetDependencyInfoForUserGroupRight);
                    break;

                case CompareObjectType.VariableUnitClass:
                    result = this.GetDependencyInfoHelper(this.GetDependencyInfoForVariableUnitClass);
                    break;

                case CompareObjectType.Multiplexer:
                    result = this.GetDependencyInfoHelper(this.GetDependencyInfoForMultiplexer);
                    break;

                case CompareObjectType.MultiplexerItemState:
                    result = this.GetDependencyInfoHelper(this.GetDependencyInfoForMultiplexerItemState);
                    break;

                case CompareObjectType.MultiplexerActiveState:
                    result = this.GetDependencyInfoHelper(this.GetDependencyInfoForMutliplexerActiveState);
                    break;

                case CompareObjectType.VariableAdaptorStateDeactivatedChannel:
                    result = this.GetDependencyInfoHelper(this.GetDependencyInfoForVarAdaptorStateDeactivatedChannel);
                    break;

                case CompareObjectType.VariableAdaptorItem:
                    result = this.GetDependencyInfoHelper(this.GetDependencyInfoForVarAdaptorItem);
                    break;

                case CompareObjectType.VariableAdapterItemState:
                    result = this.GetDependencyInfoHelper(this.GetDependencyInfoForVarAdaptorItemState);
                    break;

                case CompareObjectType.DefaultDeactivatedChannel:
                    result = this.GetDependencyInfoHelper(this.GetDependencyInfoForDefaultDeactivatedChannel);
                    break;

                case CompareObjectType.VariableAdaptorActiveState:
                    result = this.GetDependencyInfoHelper(this.GetDependencyInfoForVariableAdaptorActiveState);
                    break;

                case CompareObjectType.VariableGroup:
                    result = this.GetDependencyInfoHelper(this.GetDependencyInfoForVariableGroup);
                    break;

                case CompareObjectType.StructureMember:
                    result = this.GetDependencyInfoHelper(this.GetDependencyInfoForStructureMember);
                    break;

                case CompareObjectType.Variable:
                    result = this.GetDependencyInfoHelper(this.GetDependencyInfoForVariable);
                    break;

                case CompareObjectType.Text:
                    result = this.GetDependencyInfoHelper(this.GetDependencyInfoForText);
                    break;

                case CompareObjectType.TextGroup:
                    result = this.GetDependencyInfoHelper(this.GetDependencyInfoForTextGroup);
                    break;

                case CompareObjectType.Event:
                    result = this.GetDependencyInfoHelper(this.GetDependencyInfoForEvent);
                    break;
            }

            return result;
        }

        /// <summary>
        /// Both overloads do the same thing with the argument order swapped: null or whitespace
        /// names are skipped, and duplicates collapse in the set.
        /// </summary>
        private static void CheckAndAddHelper(ISet<DependencyInfo> set, CompareObjectType type, string name)
        {
            if (!string.IsNullOrWhiteSpace(name))
            {
                set.Add(new DependencyInfo(name, type));
            }
        }

        /// <summary>
        /// Same behaviour as the overload above, with the name passed before the type.
        /// </summary>
        private static void CheckAndAddHelper(ISet<DependencyInfo> set, string name, CompareObjectType type)
        {
            if (!string.IsNullOrWhiteSpace(name))
            {
                set.Add(new DependencyInfo(name, type));
            }
        }

        /// <summary>
        /// No message dependency when AlarmType is Off, an OperMessage dependency for Operating,
        /// and a DiagnosticsMessage dependency for any other type; AlarmTypeName is added without
        /// the whitespace check.
        /// </summary>
        private void GetDependencyInfoForAlarm(ISet<DependencyInfo> set, object obj)
        {
            if (obj is Alarm alarm)
            {
                if (alarm.AlarmType != AlarmType.Off)
                {
                    var type = alarm.AlarmType == AlarmType.Operating ? CompareObjectType.OperMessage : CompareObjectType.DiagnosticsMessage;
                    set.Add(new DependencyInfo(alarm.AlarmTypeName, type));
                }

                CheckAndAddHelper(set, alarm.VariableEventFullName, CompareObjectType.Variable);
                CheckAndAddHelper(set, alarm.ClassName, CompareObjectType.AlarmClass);
                CheckAndAddHelper(set, alarm.VariableStateFullName, CompareObjectType.Variable);
                CheckAndAddHelper(set, alarm.VariableAcknowledgeFullName, CompareObjectType.Variable);

                // One sided parents needs to be copied
                if (this.IsParentOneSideOnly())
                {
                    // When the parent group exists on only one side it is added as an AlarmGroup
                    // key under its FullName, so a copy of the alarm brings the group along.
                    CheckAndAddHelper(set, this.Parent.FullName, CompareObjectType.AlarmGroup);
                }
            }
        }

        /// <summary>
        /// The parameter value's Name is the key of the AlarmFreeParameter it belongs to.
        /// </summary>
        private void GetDependencyInfoForAlarmFreeParameterValue(ISet<DependencyInfo> set, object obj)
        {
            if (obj is AlarmFreeParameterValue afpValue)
            {
                CheckAndAddHelper(set, afpValue.Name, CompareObjectType.AlarmFreeParameter);
            }
        }

        /// <summary>
        /// Each of the four referenced variable names becomes a Variable key when it is not blank.
        /// </summary>
        private void GetDependencyInfoForAlarmGroup(ISet<DependencyInfo> set, object obj)
        {
            if (obj is AlarmGroup group)
            {
                CheckAndAddHelper(set, group.VariableAcknowledgeFullName, CompareObjectType.Variable);
                CheckAndAddHelper(set, group.VariableDeactivationFullName, CompareObjectType.Variable);
                CheckAndAddHelper(set, group.VariablePriorityFullName, CompareObjectType.Variable);
                CheckAndAddHelper(set, group.VariableStateFullName, CompareObjectType.Variable);

                // One sided parents needs to be copied
                if (this.IsParentOneSideOnly())
                {
                    CheckAndAddHelper(set, this.Parent.FullName, CompareObjectType.AlarmGroup);
                }
            }
        }

        /// <summary>
        /// The file-trigger variable counts only in ExternalTrigger mode; the other four variables
        /// count in every mode.
        /// </summary>
        private void GetDependencyInfoForArchive(ISet<DependencyInfo> set, object obj)
        {
            if (obj is Archive archive)
            {
                if (archive.NewFileMode == FileChangeEvent.ExternalTrigger)
                {
                    CheckAndAddHelper(set, CompareObjectType.Variable, archive.VariableFileTrigger);
                }

                CheckAndAddHelper(set, CompareObjectType.Variable, archive.VariableReset);
                CheckAndAddHelper(set, CompareObjectType.Variable, archive.VariableStartStop);
                CheckAndAddHelper(set, CompareObjectType.Variable, archive.VariableTrigger);
                CheckAndAddHelper(set, CompareObjectType.Variable, archive.VariableXAxis);
            }
        }

        /// <summary>
        /// Adds the acknowledge and state variables as Variable keys.
        /// </summary>
        private void GetDependencyInfoForBitBlockAlarm(ISet<DependencyInfo> set, object obj)
        {
            if (obj is BitBlockAlarm block)
            {
                CheckAndAddHelper(set, block.VariableAcknowledgeFullName, CompareObjectType.Variable);
                CheckAndAddHelper(set, block.VariableStateFullName, CompareObjectType.Variable);
            }
        }

        /// <summary>
        /// The object is a plain channel name string, which becomes a Channel key.
        /// </summary>
        private void GetDependencyInfoForDefaultDeactivatedChannel(ISet<DependencyInfo> set, object obj)
        {
            if (obj is string channel)
            {
                CheckAndAddHelper(set, CompareObjectType.Channel, channel);
            }
        }

        /// <summary>
        /// The LCID is turned into decimal text, which is the name used for the Language key.
        /// </summary>
        private void GetDependencyInfoForLocalizedFreeAlarmParameterValue(ISet<DependencyInfo> set, object obj)
        {
            if (obj is LocalizableValue localized)
            {
                CheckAndAddHelper(set, localized.LCID.ToString(), CompareObjectType.Language);
            }
        }

        /// <summary>
        /// The trigger variable is a dependency only in VariableTriggered mode.
        /// </summary>
        private void GetDependencyInfoForLoggingConfig(ISet<DependencyInfo> set, object obj)
        {
            if (obj is LoggingConfiguration logging)
            {
                if (logging.FileChangeEvent == FileChangeEventConfiguration.VariableTriggered)
                {
                    CheckAndAddHelper(set, logging.TriggerVariable, CompareObjectType.Variable);
                }
            }
        }

        /// <summary>
        /// The multiplexer depends only on its switch variable.
        /// </summary>
        private void GetDependencyInfoForMultiplexer(ISet<DependencyInfo> set, object obj)
        {
            if (obj is Multiplexer mux)
            {
                CheckAndAddHelper(set, CompareObjectType.Variable, mux.SwitchVariable);
            }
        }

        /// <summary>
        /// Adds the item's variable and its multiplexer state name as separate keys.
        /// </summary>
        private void GetDependencyInfoForMultiplexerItemState(ISet<DependencyInfo> set, object obj)
        {
            if (obj is MultiplexerItemState itemState)
            {
                CheckAndAddHelper(set, CompareObjectType.Variable, itemState.VariableName);
                CheckAndAddHelper(set, CompareObjectType.MultiplexerState, itemState.StateName);
            }
        }

        /// <summary>
        /// The key joins the multiplexer name and state name with a dot, for example "Mux1" and
        /// "On" give "Mux1.On"; the joined text is never blank, so the blank check never skips it.
        /// </summary>
        private void GetDependencyInfoForMutliplexerActiveState(ISet<DependencyInfo> set, object obj)
        {
            if (obj is MultiplexerActiveState activeState)
            {
                CheckAndAddHelper(set, CompareObjectType.MultiplexerState, activeState.MultiplexerName + "." + activeState.ActiveStateName);
            }
        }

        /// <summary>
        /// Adds the acknowledge and state variables as Variable keys.
        /// </summary>
        private void GetDependencyInfoForNumericalAlarm(ISet<DependencyInfo> set, object obj)
        {
            if (obj is NumericalAlarm alarm)
            {
                CheckAndAddHelper(set, alarm.VariableAcknowledgeFullName, CompareObjectType.Variable);
                CheckAndAddHelper(set, alarm.VariableStateFullName, CompareObjectType.Variable);
            }
        }

        /// <summary>
        /// Collects the six recipe variables; blank names are skipped by the helper.
        /// </summary>
        private void GetDependencyInfoForRecipe(ISet<DependencyInfo> set, object obj)
        {
            if (obj is Recipe visiRecipe)
            {
                CheckAndAddHelper(set, CompareObjectType.Variable, visiRecipe.VariableFileName);
                CheckAndAddHelper(set, CompareObjectType.Variable, visiRecipe.VariableLoadTrigger);
                CheckAndAddHelper(set, CompareObjectType.Variable, visiRecipe.VariableReadTrigger);
                CheckAndAddHelper(set, CompareObjectType.Variable, visiRecipe.VariableRecipeDescription);
                CheckAndAddHelper(set, CompareObjectType.Variable, visiRecipe.VariableSaveTrigger);
                CheckAndAddHelper(set, CompareObjectType.Variable, visiRecipe.VariableWriteTrigger);

                _ = this.GetAllFirstLevelChilds();
            }
        }

        /// <summary>
        /// The recipe variable's own Name is used as a Variable key.
        /// </summary>
        private void GetDependencyInfoForRecipeVariable(ISet<DependencyInfo> set, object obj)
        {
            if (obj is RecipeVariable var)
            {
                CheckAndAddHelper(set, CompareObjectType.Variable, var.Name);

                // One sided parents needs to be copied
                if (this.IsParentOneSideOnly())
                {
                    // Parent is always the subrecipe, so the recipe itself is the higher parent
                    CheckAndAddHelper(set, this.Parent.Parent.FullName, CompareObjectType.Recipe);
                }
            }
        }

        /// <summary>
        /// A structure-typed member also depends on its structure definition.
        /// </summary>
        private void GetDependencyInfoForStructureMember(ISet<DependencyInfo> set, object obj)
        {
            if (obj is StructureMember member)
            {
                if (member.DataType == VariableDataType.Structure)
                {
                    CheckAndAddHelper(set, CompareObjectType.Structure, member.VariableStructureName);
                }

                CheckAndAddHelper(set, CompareObjectType.Variable, member.MaxVariable);
                CheckAndAddHelper(set, CompareObjectType.Variable, member.MinVariable);

                // The display unit class is added under two key types unless it equals one of the
                // two literal placeholder strings; the process unit class below is added as
                // VariableUnitClass only.
                if (member.UnitClassDisplayName != "(keine Einheitenklasse)" &&
                    member.UnitClassDisplayName != "(no Unit class)")
                {
                    CheckAndAddHelper(set, CompareObjectType.VariableUnitClass, member.UnitClassDisplayName);
                    CheckAndAddHelper(set, CompareObjectType.LanguageUnitClass, member.UnitClassDisplayName);
                }

                if (member.UnitClassProcessName != "(keine Einheitenklasse)" &&
                    member.UnitClassProcessName != "(no Unit class)")
                {
                    CheckAndAddHelper(set, CompareObjectType.VariableUnitClass, member.UnitClassProcessName);
                }

                // One sided parents needs to be copied
                if (this.IsParentOneSideOnly())
                {
                    // A one-sided parent is added as a Structure key.
                    CheckAndAddHelper(set, this.Parent.FullName, CompareObjectType.Structure);
                }
            }
        }

        /// <summary>
        /// Only the file-name variable is a dependency.
        /// </summary>
        private void GetDependencyInfoForSubRecipe(ISet<DependencyInfo> set, object obj)
        {
            if (obj is SubRecipe subRecipe)
            {
                CheckAndAddHelper(set, CompareObjectType.Variable, subRecipe.VariableFileName);
            }
        }

        /// <summary>
        /// The hysteresis variable counts only when a hysteresis mode is active; the other six
        /// names are always checked.
        /// </summary>
        private void GetDependencyInfoForTrend(ISet<DependencyInfo> set, object obj)
        {
            if (obj is Trend trend)
            {
                if (trend.HysteresisMode != HysteresisMode.WithoutHysteresis)
                {
                    CheckAndAddHelper(set, CompareObjectType.Variable, trend.VariableHysteresis);
                }

                CheckAndAddHelper(set, CompareObjectType.Variable, trend.VariableErrorValue);
                CheckAndAddHelper(set, CompareObjectType.Variable, trend.VariableMaximum);
                CheckAndAddHelper(set, CompareObjectType.Variable, trend.VariableMinimum);
                CheckAndAddHelper(set, CompareObjectType.Variable, trend.VariableSurrogateMaximum);
                CheckAndAddHelper(set, CompareObjectType.Variable, trend.VariableSurrogateMinimum);
                CheckAndAddHelper(set, CompareObjectType.Variable, trend.ItemTrend);

                // One sided parents needs to be copied
                if (this.IsParentOneSideOnly())
                {
                    // A one-sided parent is added as an Archive key.
                    CheckAndAddHelper(set, this.Parent.FullName, CompareObjectType.Archive);
                }
            }
        }

        /// <summary>
        /// The object is a right name string, which becomes a Right key.
        /// </summary>
        private void GetDependencyInfoForUserGroupRight(ISet<DependencyInfo> set, object obj)
        {
            if (obj is string readAndWrite)
            {
                CheckAndAddHelper(set, CompareObjectType.Right, readAndWrite);
            }
        }

        /// <summary>
        /// Only the default variable name is a dependency.
        /// </summary>
        private void GetDependencyInfoForVarAdaptorItem(ISet<DependencyInfo> set, object obj)
        {
            if (obj is VariableAdaptorItem defaultItem)
            {
                CheckAndAddHelper(set, CompareObjectType.Variable, defaultItem.DefaultVariableName);
            }
        }

        /// <summary>
        /// The state key uses this node's FullName, not a field of the item state.
        /// </summary>
        private void GetDependencyInfoForVarAdaptorItemState(ISet<DependencyInfo> set, object obj)
        {
            if (obj is VariableAdaptorItemState itemState)
            {
                CheckAndAddHelper(set, CompareObjectType.VariableAdaptorState, this.FullName);
                CheckAndAddHelper(set, CompareObjectType.Variable, itemState.VariableName);
            }
        }

        /// <summary>
        /// The object is a plain channel name string, which becomes a Channel key.
        /// </summary>
        private void GetDependencyInfoForVarAdaptorStateDeactivatedChannel(ISet<DependencyInfo> set, object obj)
        {
            if (obj is string channel)
            {
                CheckAndAddHelper(set, CompareObjectType.Channel, channel);
            }
        }

        /// <summary>
        /// Handles structure, unit class, min/max, group and parent keys in turn, with the same
        /// placeholder unit-class checks as StructureMember.
        /// </summary>
        private void GetDependencyInfoForVariable(ISet<DependencyInfo> set, object obj)
        {
            if (obj is Variable var)
            {
                if (var.DataType == VariableDataType.Structure)
                {
                    CheckAndAddHelper(set, CompareObjectType.Structure, var.VariableStructureName);
                }

                if (var.UnitClassDisplayName != "(keine Einheitenklasse)" &&
                    var.UnitClassDisplayName != "(no Unit class)")
                {
                    CheckAndAddHelper(set, CompareObjectType.VariableUnitClass, var.UnitClassDisplayName);
                    CheckAndAddHelper(set, CompareObjectType.LanguageUnitClass, var.UnitClassDisplayName);
                }

                if (var.UnitClassProcessName != "(keine Einheitenklasse)" &&
                    var.UnitClassProcessName != "(no Unit class)")
                {
                    CheckAndAddHelper(set, CompareObjectType.VariableUnitClass, var.UnitClassProcessName);
                }

                CheckAndAddHelper(set, CompareObjectType.Variable, var.MaxVariable);
                CheckAndAddHelper(set, CompareObjectType.Variable, var.MinVariable);

                // The group literally named "Standard" is not recorded as a dependency.
                if (var.GroupName != "Standard")
                {
                    CheckAndAddHelper(set, CompareObjectType.VariableGroup, var.GroupName);
                }

                // One sided parents needs to be copied
                if (this.IsParentOneSideOnly())
                {
                    // A one-sided parent is added as a Channel key.
                    CheckAndAddHelper(set, this.Parent.FullName, CompareObjectType.Channel);
                }
            }
        }

        /// <summary>
        /// The state literally named "Default" adds nothing; otherwise the key joins adaptor name
        /// and state name with a dot.
        /// </summary>
        private void GetDependencyInfoForVariableAdaptorActiveState(ISet<DependencyInfo> set, object obj)
        {
            if (obj is VariableAdaptorActiveState activeState && activeState.ActiveStateName != "Default")
            {
                CheckAndAddHelper(set, CompareObjectType.VariableAdaptorState, activeState.VariableAdaptorName + "." + activeState.ActiveStateName);
            }
        }

        /// <summary>
        /// The activation variable counts only with ExternalActivate mode.
        /// </summary>
        private void GetDependencyInfoForVariableGroup(ISet<DependencyInfo> set, object obj)
        {
            if (obj is VariableGroup group)
            {
                if (group.ActivationMode == ActivationMode.ExternalActivate)
                {
                    CheckAndAddHelper(set, CompareObjectType.Variable, group.Activation);
                }
            }
        }

        /// <summary>
        /// The unit class depends only on its switch variable.
        /// </summary>
        private void GetDependencyInfoForVariableUnitClass(ISet<DependencyInfo> set, object obj)
        {
            if (obj is UnitClassVariable unitClass)
            {
                CheckAndAddHelper(set, CompareObjectType.Variable, unitClass.SwitchVariable);
            }
        }

        /// <summary>
        /// An event's only possible dependency is a one-sided parent, added as a Category key.
        /// </summary>
        private void GetDependencyInfoForEvent(ISet<DependencyInfo> set, object obj)
        {
            if (obj is Event)
            {
                if (this.IsParentOneSideOnly())
                {
                    CheckAndAddHelper(set, this.Parent.FullName, CompareObjectType.Category);
                }
            }
        }

        /// <summary>
        /// A text's only possible dependency is a one-sided parent, added as a TextGroup key.
        /// </summary>
        private void GetDependencyInfoForText(ISet<DependencyInfo> set, object obj)
        {
            if (obj is Text)
            {
                // One sided parents needs to be copied
                if (this.IsParentOneSideOnly())
                {
                    CheckAndAddHelper(set, this.Parent.FullName, CompareObjectType.TextGroup);
                }
            }
        }

        /// <summary>
        /// A nested text group's only possible dependency is a one-sided parent group.
        /// </summary>
        private void GetDependencyInfoForTextGroup(ISet<DependencyInfo> set, object obj)
        {
            if (obj is TextGroup)
            {
                // One sided parents needs to be copied
                if (this.IsParentOneSideOnly())
                {
                    CheckAndAddHelper(set, this.Parent.FullName, CompareObjectType.TextGroup);
                }
            }
        }

        /// <summary>
        /// False for a root node; true only when the parent is LeftOnly or RightOnly.
        /// </summary>
        private bool IsParentOneSideOnly()
        {
            return this.Parent != null && (this.Parent.State == CompareState.RightOnly || this.Parent.State == CompareState.LeftOnly);
        }

        /// <summary>
        /// Runs the type-specific collector on each item of the sequence Lambda builds from
        /// ObjectLeft and ObjectRight into one HashSet, so a name both sides refer to yields a
        /// single key; collectors ignore an object that does not match their type, such as a null
        /// side.
        /// </summary>
        private IEnumerable<DependencyInfo> GetDependencyInfoHelper(Action<ISet<DependencyInfo>, object> action)
        {
            var set = new HashSet<DependencyInfo>();
            foreach (var side in Lambda.Append(Lambda.Single(this.ObjectLeft), this.ObjectRight))
            {
                action(set, side);
            }

            return set;
        }
    }
}
