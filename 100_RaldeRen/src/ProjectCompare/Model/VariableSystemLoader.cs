/*
 * Builds the variable-system part of a tree that compares two projects, with every node holding a
 * left and a right side. CompareProject gets the IVariableSystem of each project and hands both to
 * a private instance; LoadProject then creates a root container under the caller's parent and
 * hangs one subtree per area below it, reporting progress before each area. Every Compare method
 * reads its data from the same two readonly systems. Each first checks that both databases, via
 * the parent's DbInfo, support the compared type or property, and returns null (or nothing)
 * otherwise. Lists read from either side go through ThisOrEmpty before being paired.
 */
using System.Collections.Generic;
using System.Linq;
using RaldeRen.ProjectCompare.Extensions;
using RaldeRen.Provider;

namespace RaldeRen.ProjectCompare.Model
{
    /// <summary>
    /// Loader class to add all VariableSystem based child Containers to a Parent Container
    /// </summary>
    internal class VariableSystemLoader
    {
        /// <summary>
        /// Progress messages passed to NestableProgress.Report, one per area that LoadProject
        /// compares.
        /// </summary>
        private const string ComparingChannels = "ComparingChannels";
        private const string ComparingStructures = "ComparingStructures";
        private const string ComparingVariableGroups = "ComparingVariableGroups";
        private const string ComparingAdaptors = "ComparingAdaptors";
        private const string ComparingUnitClasses = "ComparingUnitClasses";
        private const string ComparingMultiplexer = "ComparingMultiplexer";
        /// <summary>
        /// The Source VariableSystem
        /// </summary>
        private readonly IVariableSystem systemLeft;
        /// <summary>
        /// The destination VariableSyste
        /// </summary>
        private readonly IVariableSystem systemRight;

        /// <summary>
        /// Creates a new Parent Container with all VariableSystem based Child Containers for given Project
        /// </summary>
        public static CompareContainer CompareProject(IProject projectLeft, IProject projectRight, CompareContainer parent, NestableProgress nestableProgress)
        {
            // Both projects must expose an IVariableSystem, because the loader dereferences these
            // systems (their Project, ProjectInfo and getters) without null checks.
            var systemLeft = projectLeft.GetSystem<IVariableSystem>();
            var systemRight = projectRight.GetSystem<IVariableSystem>();
            var loader = new VariableSystemLoader(systemLeft, systemRight);
            return loader.LoadProject(parent, nestableProgress);
        }

        /// <summary>
        /// Private Ctor
        /// the caller should use the static CompareProject method
        /// </summary>
        private VariableSystemLoader(IVariableSystem systemLeft, IVariableSystem systemRight)
        {
            this.systemLeft = systemLeft;
            this.systemRight = systemRight;
        }

        /// <summary>
        /// Creates a Contaier to Summ up all other VariableSystem Containers
        /// Adds all other VariableSystem Containers to the same and gives back the parent with all Childs
        /// </summary>
        private CompareContainer LoadProject(CompareContainer parent, NestableProgress nestableProgress)
        {
            // progressCount starts at 1 for the multiplexer step, which always runs, and grows by
            // 5 when the other areas are compared; progress counts the steps already reported.
            var progressCount = 1.0;
            var progress = 0.0;
            // Grouping nodes in this loader pass Dummy.Default for both sides; only nodes built
            // from real data, or the multiplexer system node, pass other values.
            var vsParent = new CompareContainer(systemLeft, systemRight, Dummy.Default, Dummy.Default, null, parent, CompareObjectType.VariableSystem);
            // The five areas run only when neither project is of type wwsRuntimeSystem; if either
            // one is, only the multiplexer subtree is built.
            if (systemLeft.Project.ProjectInfo.ProjectType != MelveLor.ProjectTypes.wwsRuntimeSystem
             && systemRight.Project.ProjectInfo.ProjectType != MelveLor.ProjectTypes.wwsRuntimeSystem)
            {
                // Example: two non-runtime projects give progressCount 6, so the reports are 0/6,
                // 1/6, 2/6, 3/6, 4/6 and then 5/6 for the multiplexers. With a runtime project on
                // either side, the single report is 0/1.
                progressCount += 5.0;
                // The post-increment reports the fraction completed before the step runs, so the
                // last report is below 1.
                nestableProgress.Report(progress++ / progressCount, ComparingChannels);
                vsParent.AddContainer(CompareChannels(vsParent));
                nestableProgress.Report(progress++ / progressCount, ComparingStructures);
                vsParent.AddContainer(CompareStructurDefs(vsParent));
                nestableProgress.Report(progress++ / progressCount, ComparingVariableGroups);
                vsParent.AddContainer(CompareVariableGroups(vsParent));
                nestableProgress.Report(progress++ / progressCount, ComparingAdaptors);
                vsParent.AddContainer(CompareVariableAdapterSystem(vsParent));
                nestableProgress.Report(progress++ / progressCount, ComparingUnitClasses);
                vsParent.AddContainer(CompareUnitClasses(vsParent));
            }
            // Always reached, so the multiplexer step is reported and built for every pair of
            // projects, runtime or not.
            nestableProgress.Report(progress++ / progressCount, ComparingMultiplexer);
            vsParent.AddContainer(CompareMultiplexerSystem(vsParent));

            return vsParent;
        }

        /// <summary>
        /// Groups variable unit classes and language unit classes under one node; it has no support
        /// check of its own, so the node exists even when both children are null.
        /// </summary>
        private CompareContainer CompareUnitClasses(CompareContainer parent)
        {
            var vsParent = new CompareContainer(systemLeft, systemRight, Dummy.Default, Dummy.Default, null, parent, CompareObjectType.UnitClasses);
            vsParent.AddContainer(CompareVariableUnitClasses(vsParent));
            vsParent.AddContainer(CompareLanguageUnitclasses(vsParent));

            return vsParent;
        }

        private CompareContainer CompareLanguageUnitclasses(CompareContainer parent)
        {
            // Skips the whole language unit class subtree when either database lacks
            // UnitClassLanguage.
            if (!typeof(UnitClassLanguage).IsSupportedByBoth(parent.DbInfo))
            {
                return null;
            }

            var leftList = systemLeft.GetUnitClassLanguages().ThisOrEmpty();
            var rightList = systemRight.GetUnitClassLanguages().ThisOrEmpty();
            var container = new CompareContainer(systemLeft, systemRight, Dummy.Default, Dummy.Default, null, parent, CompareObjectType.LanguageUnitClasses);

            // Unit classes from both sides are paired with Name as the key. Each resulting
            // container then gets its language units as plain compared objects.
            foreach (var comperContainer in leftList.CreateChildContainer(rightList, o => o.Name, container, CompareObjectType.LanguageUnitClass))
            {
                comperContainer.AddObjects(CompareLangUnitClasseStates(comperContainer));
                container.AddContainer(comperContainer);
            }

            return container;
        }

        private IEnumerable<CompareObject> CompareLangUnitClasseStates(CompareContainer parent)
        {
            if (!typeof(UnitLanguage).IsSupportedByBoth(parent.DbInfo))
            {
                return null;
            }

            // parent.Name is the unit class name, so only the units of that class are fetched from
            // each system.
            var leftState = systemLeft.GetUnitLanguages(parent.Name).ThisOrEmpty();
            var rightState = systemRight.GetUnitLanguages(parent.Name).ThisOrEmpty();
            // LangaugeLCID serves as the pairing key below, so it is left out of the compared
            // properties.
            var excludeProps = new HashSet<string>() { nameof(UnitLanguage.LangaugeLCID) };

            // Example: a unit with LCID 1031 on both sides yields one object keyed "1031". An LCID
            // present on only one side still gets an object, with the other side empty.
            return leftState.CreateChildObjects(rightState, o => o.LangaugeLCID.ToString(), parent, CompareObjectType.LanguageUnit, excludeProps);
        }

        private CompareContainer CompareVariableUnitClasses(CompareContainer parent)
        {
            // Returns null instead of an empty container when either database lacks
            // UnitClassVariable.
            if (!typeof(UnitClassVariable).IsSupportedByBoth(parent.DbInfo))
            {
                return null;
            }

            var leftList = systemLeft.GetUnitClassVariables().ThisOrEmpty();
            var rightList = systemRight.GetUnitClassVariables().ThisOrEmpty();
            var container = new CompareContainer(systemLeft, systemRight, Dummy.Default, Dummy.Default, null, parent, CompareObjectType.VariableUnitClasses);

            // Same pattern as the language unit classes: pair the classes by Name, then attach
            // each class's unit variables as objects.
            foreach (var comperContainer in leftList.CreateChildContainer(rightList, o => o.Name, container, CompareObjectType.VariableUnitClass))
            {
                comperContainer.AddObjects(CompareVarUnitClassStates(comperContainer));
                container.AddContainer(comperContainer);
            }

            return container;
        }

        private IEnumerable<CompareObject> CompareVarUnitClassStates(CompareContainer parent)
        {
            if (!typeof(UnitVariable).IsSupportedByBoth(parent.DbInfo))
            {
                return null;
            }

            var leftState = systemLeft.GetUnitVariables(parent.Name).ThisOrEmpty();
            var rightState = systemRight.GetUnitVariables(parent.Name).ThisOrEmpty();
            // VariableValue is the pairing key (as a string), so it is excluded from the property
            // comparison.
            var excludeProps = new HashSet<string>() { nameof(UnitVariable.VariableValue) };

            return leftState.CreateChildObjects(rightState, o => o.VariableValue.ToString(), parent, CompareObjectType.VariableUnitClassVariable, excludeProps);
        }

        private CompareContainer CompareMultiplexerSystem(CompareContainer parent)
        {
            var projectTypeLeft = systemLeft.Project.ProjectInfo.ProjectType;
            var projectTypeRight = systemRight.Project.ProjectInfo.ProjectType;
            // A side gets Dummy.Default only when its project type HasMultiplexers; otherwise that
            // side is null. The container is created either way, so a one-sided difference still
            // appears in the tree.
            var compareTypeLeft = projectTypeLeft.HasMultiplexers() ? Dummy.Default : (object)null;
            var compareTypeRight = projectTypeRight.HasMultiplexers() ? Dummy.Default : (object)null;
            var container = new CompareContainer(systemLeft, systemRight, compareTypeLeft, compareTypeRight, null, parent, CompareObjectType.MultiplexerSystem);
            // Configuration and multiplexers are compared only when both project types have
            // multiplexers. Example: left has them and right does not, which gives a
            // MultiplexerSystem node with a null right side and no children.
            if(compareTypeLeft != null && compareTypeRight != null)
            {
                container.AddContainer(CompareMultiplexerConfig(container));
                container.AddContainer(CompareMultiplexers(container));
            }

            return container;
        }

        private CompareContainer CompareMultiplexers(CompareContainer parent)
        {
            // Returns null when either database lacks Multiplexer.
            if (!typeof(Multiplexer).IsSupportedByBoth(parent.DbInfo))
            {
                return null;
            }

            var leftList = systemLeft.GetMultiplexers().ThisOrEmpty();
            var rightList = systemRight.GetMultiplexers().ThisOrEmpty();
            var container = new CompareContainer(systemLeft, systemRight, Dummy.Default, Dummy.Default, null, parent, CompareObjectType.Multiplexers);

            // Multiplexers are paired by Name. Each paired container receives its items first and
            // its states second, and this order is the order of the children.
            foreach (var comperContainer in leftList.CreateChildContainer(rightList, o => o.Name, container, CompareObjectType.Multiplexer))
            {
                comperContainer.AddContainer(CompareMulitplexerItems(comperContainer));
                comperContainer.AddContainer(CompareMultiplexerStates(comperContainer));
                container.AddContainer(comperContainer);
            }

            return container;
        }

        private CompareContainer CompareMultiplexerStates(CompareContainer parent)
        {
            if (!typeof(MultiplexerState).IsSupportedByBoth(parent.DbInfo))
            {
                return null;
            }

            // parent.Name is the multiplexer name and selects that multiplexer's states on each
            // side.
            var leftState = systemLeft.GetMultiplexerStates(parent.Name).ThisOrEmpty();
            var rightState = systemRight.GetMultiplexerStates(parent.Name).ThisOrEmpty();
            var container = new CompareContainer(systemLeft, systemRight, Dummy.Default, Dummy.Default, null, parent, CompareObjectType.MultiplexerStates);
            
            // States are paired by Name. Each one becomes an object whose FullPath is the owning
            // multiplexer's name.
            foreach (var comperObject in leftState.CreateChildObjects(rightState, o => o.Name, container, CompareObjectType.MultiplexerState))
            {
                comperObject.FullPath = parent.Name;
                // Adds an explicit "Value" property whose getter reads the state's Name. Its
                // setter writes the fourth lambda argument, cast to string, into Name of the
                // second argument when that argument is a MultiplexerState. For anything else the
                // setter does nothing.
                comperObject.Properties.Add(new CompareProperty(systemLeft, systemRight, comperObject.ObjectLeft, comperObject.ObjectRight, o => (o as MultiplexerState)?.Name, (o, o1, o2, o3) => { if(o1 != null && o1 is MultiplexerState ms) { ms.Name = (string)o3; } }, "Value" ,comperObject, CompareObjectType.Property));
                container.AddObject(comperObject);
            }

            return container;
        }

        private CompareContainer CompareMulitplexerItems(CompareContainer parent)
        {
            // Returns null when either database lacks MultiplexerItem.
            if (!typeof(MultiplexerItem).IsSupportedByBoth(parent.DbInfo))
            {
                return null;
            }

            var leftState = systemLeft.GetMultiplexerItems(parent.Name).ThisOrEmpty();
            var rightState = systemRight.GetMultiplexerItems(parent.Name).ThisOrEmpty();
            var container = new CompareContainer(systemLeft, systemRight, Dummy.Default, Dummy.Default, null, parent, CompareObjectType.MultiplexerItems);
            // States are left out of the item's property list because
            // AddCompareMultiplexerItemState compares them separately as child objects.
            var excludeProps = new HashSet<string>() { nameof(MultiplexerItem.States) };

            // CreateChilds with this factory makes each paired item a CompareMultiplexerItem
            // container, so each item can hold its states as objects.
            foreach (var comperContainer in leftState.CreateChilds(rightState, o => o.Name, (sl, sr, ol, or, n, p) => new CompareMultiplexerItem(sl, sr, ol, or, n, p), container))
            {
                AddCompareMultiplexerItemState(comperContainer);
                container.AddContainer(comperContainer);
            }

            return container;
        }

        private void AddCompareMultiplexerItemState(CompareContainer parent)
        {
            // Here the check is on the States property, so an older database without that column
            // silently gets no state children.
            if(!typeof(MultiplexerItem).GetProperty(nameof(MultiplexerItem.States)).IsSupportedByBoth(parent.DbInfo))
            {
                return;
            }
            // An item present on one side only gives a null on the other; the ?. and ThisOrEmpty
            // turn that side into an empty state list.
            var itemLeft = parent?.ObjectLeft as MultiplexerItem;
            var itemRight = parent?.ObjectRight as MultiplexerItem;
            var leftState = (itemLeft?.States).ThisOrEmpty();
            var rightState = (itemRight?.States).ThisOrEmpty();
            // StateName is the pairing key, so it is not also compared as a property.
            var excludeProps = new HashSet<string>() { nameof(MultiplexerItemState.StateName) };

            var childs = leftState.CreateChildObjects(rightState, o => o.StateName, parent, CompareObjectType.MultiplexerItemState, excludeProps);
            parent.AddObjects(childs);
        }

        private CompareContainer CompareMultiplexerConfig(CompareContainer parent)
        {
            // Returns null when either database lacks MultiplexerConfig.
            if (!typeof(MultiplexerConfig).IsSupportedByBoth(parent.DbInfo))
            {
                return null;
            }

            // The configuration is a single object per system and is used directly as the
            // container's left and right objects.
            var mpxConfigLeft = systemLeft.GetMultiplexerConfiguration();
            var mpxConfigRight = systemRight.GetMultiplexerConfiguration();
            // The active states are excluded from the configuration's own properties and are
            // compared one by one as children by AddComparedActivStates instead.
            ISet<string> excludeProps = new HashSet<string>() { nameof(MultiplexerConfig.MultiplexerActiveStates) };
            var container = new CompareContainer(systemLeft, systemRight, mpxConfigLeft, mpxConfigRight, null, parent, CompareObjectType.MultiplexerConfiguration, excludeProps);

            // A null configuration on either side yields an empty active-state list for that side
            // rather than an exception.
            var statesLeft = (mpxConfigLeft?.MultiplexerActiveStates).ThisOrEmpty();
            var statesRight = (mpxConfigRight?.MultiplexerActiveStates).ThisOrEmpty();
            AddComparedActivStates(statesLeft, statesRight, container);
            return container;
        }

        private void AddComparedActivStates(IEnumerable<MultiplexerActiveState> statesLeft, IEnumerable<MultiplexerActiveState> statesRight, CompareContainer parent)
        {
            // Active states are paired by MultiplexerName, which is therefore excluded from their
            // compared properties.
            ISet<string> excludeProps = new HashSet<string>() { nameof(MultiplexerActiveState.MultiplexerName) };

            var childs = statesLeft.CreateChildObjects(statesRight, s => s.MultiplexerName, parent, CompareObjectType.MultiplexerActiveState, excludeProps);
            parent.AddObjects(childs);
        }

        /// <summary>
        /// Groups adaptor configuration and adaptors under one node; the configuration child comes
        /// first.
        /// </summary>
        private CompareContainer CompareVariableAdapterSystem(CompareContainer parent)
        {
            var container = new CompareContainer(systemLeft, systemRight, Dummy.Default, Dummy.Default, null, parent, CompareObjectType.VariableAdaptorSystem);
            container.AddContainer(CompareVariableAdapterConfig(container));
            container.AddContainer(CompareVariableAdapters(container));

            return container;
        }

        private CompareContainer CompareVariableAdapters(CompareContainer parent)
        {
            // Returns null when either database lacks VariableAdaptor.
            if (!typeof(VariableAdaptor).IsSupportedByBoth(parent.DbInfo))
            {
                return null;
            }

            var leftVarAdapters = systemLeft.GetVariableAdaptors().ThisOrEmpty();
            var rightVarAdapters = systemRight.GetVariableAdaptors().ThisOrEmpty();
            var container = new CompareContainer(systemLeft, systemRight, Dummy.Default, Dummy.Default, null, parent, CompareObjectType.VariableAdaptors);

            // DefaultDeactivatedChannels is excluded from the adaptor's properties because it is
            // compared as its own child container.
            ISet<string> excludeProps = new HashSet<string>() { nameof(VariableAdaptor.DefaultDeactivatedChannels) };

            // Adaptors are paired by Name. Each adaptor container gets children in a fixed order:
            // default deactivated channels, then items, then states.
            foreach (var comperContainer in leftVarAdapters.CreateChildContainer(rightVarAdapters, o => o.Name, container, CompareObjectType.VariableAdaptor, excludeProps))
            {
                comperContainer.AddContainer(CompareDefaultDeactivatedChannels(comperContainer));
                comperContainer.AddContainer(CompareVarAdaptorItems(comperContainer));
                comperContainer.AddContainer(CompareVarAdaptorStates(comperContainer));
                container.AddContainer(comperContainer);
            }

            return container;
        }

        private CompareContainer CompareVarAdaptorStates(CompareContainer parent)
        {
            // Returns null when either database lacks VariableAdaptorState.
            if (!typeof(VariableAdaptorState).IsSupportedByBoth(parent.DbInfo))
            {
                return null;
            }

            // parent.Name is the adaptor name and selects that adaptor's states on each side.
            var varAdaptorStatesLeft = systemLeft.GetVariableAdaptorStates(parent.Name).ThisOrEmpty();
            var varAdaptorStatesRight = systemRight.GetVariableAdaptorStates(parent.Name).ThisOrEmpty();
            var container = new CompareContainer(systemLeft, systemRight, Dummy.Default, Dummy.Default, null, parent, CompareObjectType.VariableAdaptorStates);
            // DeactivatedChannels is excluded here because each state's channels become a child
            // container.
            ISet<string> excludeProps = new HashSet<string>() { nameof(VariableAdaptorState.DeactivatedChannels) };


            foreach (var comperContainer in varAdaptorStatesLeft.CreateChildContainer(varAdaptorStatesRight, o => o.Name, container, CompareObjectType.VariableAdaptorState, excludeProps))
            {
                // FullPath is taken from the adaptor container's FullName, not from its Name as
                // the other FullPath assignments do.
                comperContainer.FullPath = parent.FullName;
                comperContainer.AddContainer(CompareVarAdaptorStateDeactivatedChannels(comperContainer));
                // Adds a Name property to each state with an empty setter, so this value is
                // compared but the setter never changes the state.
                comperContainer.Properties.Add(new CompareProperty(systemLeft, systemRight, comperContainer.ObjectLeft, comperContainer.ObjectRight, o => (o as VariableAdaptorState)?.Name, (o, o1, o2, o3) => { }, nameof(VariableAdaptorState.Name), comperContainer, CompareObjectType.Property));
                container.AddContainer(comperContainer);
            }

            return container;
        }

        private CompareContainer CompareVarAdaptorStateDeactivatedChannels(CompareContainer parent)
        {
            // The check is on the DeactivatedChannels property of VariableAdaptorState, not on the
            // type.
            if (!typeof(VariableAdaptorState).GetProperty(nameof(VariableAdaptorState.DeactivatedChannels)).IsSupportedByBoth(parent.DbInfo))
            {
                return null;
            }

            // Either state may be missing on one side; ?. and ThisOrEmpty make that side an empty
            // channel list.
            var varState_Left = parent?.ObjectLeft as VariableAdaptorState;
            var varState_Right = parent?.ObjectRight as VariableAdaptorState;
            var leftChannels = (varState_Left?.DeactivatedChannels).ThisOrEmpty();
            var rightChannels = (varState_Right?.DeactivatedChannels).ThisOrEmpty();
            var container = new CompareContainer(systemLeft, systemRight, Dummy.Default, Dummy.Default, null, parent, CompareObjectType.VariableAdaptorStateDeactivatedChannels);
            // Channels are plain strings, so every property that GetPropertyInfos reports for
            // string is excluded. The only compared value then comes from the "Value" property
            // added below.
            ISet<string> excludeProps = new HashSet<string>(RaldeRen.ProjectCompare.Extensions.TypeExtension.GetPropertyInfos(typeof(string), true).Select(p => p.Name));

            // The key selector d => d pairs channels by the string itself. Example: "A","B" on the
            // left and "B" on the right give objects for A, with the right side empty, and for B,
            // with both sides set.
            foreach (var resultitem in leftChannels.CreateChildObjects(rightChannels, d => d, container, CompareObjectType.VariableAdaptorStateDeactivatedChannel, excludeProps))
            {
                // Each channel object gets one "Value" property, with Lambda.Idn<object> as the
                // getter and Lambda.SpecialStringPropSetter as the setter.
                resultitem.Properties.Add(new CompareProperty(systemLeft, systemRight, resultitem.ObjectLeft, resultitem.ObjectRight, Lambda.Idn<object>, Lambda.SpecialStringPropSetter, "Value", resultitem, CompareObjectType.Property));
                container.AddObject(resultitem);
            }

            return container;
        }

        private CompareContainer CompareVarAdaptorItems(CompareContainer parent)
        {
            // Returns null when either database lacks VariableAdaptorItem.
            if (!typeof(VariableAdaptorItem).IsSupportedByBoth(parent.DbInfo))
            {
                return null;
            }

            // parent.Name is the adaptor name and selects that adaptor's items on each side.
            var varAdaptorItemLeft = systemLeft.GetVariableAdaptorItems(parent.Name).ThisOrEmpty();
            var varAdaptorItemRight = systemRight.GetVariableAdaptorItems(parent.Name).ThisOrEmpty();
            var container = new CompareContainer(systemLeft, systemRight, Dummy.Default, Dummy.Default, null, parent, CompareObjectType.VariableAdaptorItems);

            // Items are paired by Name and built as CompareAdaptorItem containers. The adaptor
            // name is passed on because each item's direct parent is the VariableAdaptorItems
            // node, not the adaptor.
            foreach (var item in varAdaptorItemLeft.CreateChilds(varAdaptorItemRight, o => o.Name, (sl, sr, ol, or, n, p) => new CompareAdaptorItem(sl, sr, ol, or, n, p), container))
            {
                item.AddContainer(CompareVarAdapterItemStates(item, parent.Name));
                container.AddContainer(item);
            }

            return container;
        }

        private CompareContainer CompareVarAdapterItemStates(CompareContainer parent, string adaptorName)
        {
            // Checks support for the States property of VariableAdaptorItem before reading it.
            if (!typeof(VariableAdaptorItem).GetProperty(nameof(VariableAdaptorItem.States)).IsSupportedByBoth(parent.DbInfo))
            {
                return null;
            }

            // An item that exists on only one side leaves the other null, and that side's states
            // become empty.
            var itemLeft = parent?.ObjectLeft as VariableAdaptorItem;
            var itemRight = parent?.ObjectRight as VariableAdaptorItem;
            var varAdaptorItemStatesLeft = (itemLeft?.States).ThisOrEmpty();
            var varAdaptorItemStatesRight = (itemRight?.States).ThisOrEmpty();
            // StateName is the pairing key and is therefore excluded from the compared properties.
            ISet<string> excludeProps = new HashSet<string>() { nameof(VariableAdaptorItemState.StateName) };
            var container = new CompareContainer(systemLeft, systemRight, Dummy.Default, Dummy.Default, null, parent, CompareObjectType.VariableAdapterItemStates);

            foreach (var comperObject in varAdaptorItemStatesLeft.CreateChildObjects(varAdaptorItemStatesRight, s => s.StateName, container, CompareObjectType.VariableAdapterItemState, excludeProps))
            {
                // FullPath is set to the adaptor name handed in by CompareVarAdaptorItems.
                comperObject.FullPath = adaptorName;
                container.AddObject(comperObject);
            }

            return container;
        }

        private CompareContainer CompareDefaultDeactivatedChannels(CompareContainer parent)
        {
            // Checks support for the DefaultDeactivatedChannels property, not the VariableAdaptor
            // type, which has already been checked.
            if (!typeof(VariableAdaptor).GetProperty(nameof(VariableAdaptor.DefaultDeactivatedChannels)).IsSupportedByBoth(parent.DbInfo))
            {
                return null;
            }

            // An adaptor missing on one side leaves a null there, and ThisOrEmpty turns it into an
            // empty channel list.
            var varAdaptorLeft = parent?.ObjectLeft as VariableAdaptor;
            var varAdaptorRight = parent?.ObjectRight as VariableAdaptor;
            var leftChannels = (varAdaptorLeft?.DefaultDeactivatedChannels).ThisOrEmpty();
            var rightChanels = (varAdaptorRight?.DefaultDeactivatedChannels).ThisOrEmpty();
            var container = new CompareContainer(systemLeft, systemRight, Dummy.Default, Dummy.Default, null, parent, CompareObjectType.DefaultDeactivatedChannels);
            // Uses the same string-based exclusion as the state channels, so only the added
            // "Value" property is compared for each channel.
            ISet<string> excludeProps = new HashSet<string>(RaldeRen.ProjectCompare.Extensions.TypeExtension.GetPropertyInfos(typeof(string), true).Select(p => p.Name));

            // Channels are paired by their own string value.
            foreach (var resultitem in leftChannels.CreateChildObjects(rightChanels, d => d, container, CompareObjectType.DefaultDeactivatedChannel, excludeProps))
            {
                resultitem.Properties.Add(new CompareProperty(systemLeft, systemRight, resultitem.ObjectLeft, resultitem.ObjectRight, Lambda.Idn<object>, Lambda.SpecialStringPropSetter, "Value", resultitem, CompareObjectType.Property));
                container.AddObject(resultitem);
            }

            return container;
        }

        private CompareContainer CompareVariableAdapterConfig(CompareContainer parent)
        {
            // Returns null when either database lacks VariableAdaptorConfig.
            if (!typeof(VariableAdaptorConfig).IsSupportedByBoth(parent.DbInfo))
            {
                return null;
            }

            // One configuration object per system serves as the container's two sides.
            var varAdaptorConfigLeft = systemLeft.GetVariableAdaptorConfiguration();
            var varAdaptorConfigRight = systemRight.GetVariableAdaptorConfiguration();
            // Active states are excluded from the configuration's properties and are added below
            // as separate child objects.
            ISet<string> excludeProps = new HashSet<string>() { nameof(VariableAdaptorConfig.VariableAdaptorActiveStates) };
            var container = new CompareContainer(systemLeft, systemRight, varAdaptorConfigLeft, varAdaptorConfigRight, null, parent, CompareObjectType.VariableAdaptorConfig, excludeProps);

            var statesLeft = (varAdaptorConfigLeft?.VariableAdaptorActiveStates).ThisOrEmpty();
            var statesRight = (varAdaptorConfigRight?.VariableAdaptorActiveStates).ThisOrEmpty();
            // VariableAdaptorName is the pairing key for the active states, so it is not also
            // compared as a property.
            ISet<string> excludeProps2 = new HashSet<string>() { nameof(VariableAdaptorActiveState.VariableAdaptorName) };

            var childs = statesLeft.CreateChildObjects(statesRight, s => s.VariableAdaptorName, container, CompareObjectType.VariableAdaptorActiveState, excludeProps2);
            container.AddObjects(childs);

            return container;
        }

        private CompareContainer CompareVariableGroups(CompareContainer parent)
        {
            // Returns null when either database lacks VariableGroup.
            if (!typeof(VariableGroup).IsSupportedByBoth(parent.DbInfo))
            {
                return null;
            }

            var varGroupsLeft = systemLeft.GetVariableGroups().ThisOrEmpty();
            var varGroupsRight = systemRight.GetVariableGroups().ThisOrEmpty();
            var container = new CompareContainer(systemLeft, systemRight, Dummy.Default, Dummy.Default, null, parent, CompareObjectType.VariableGroups);

            // Variable groups are compared as flat objects paired by Name, with no deeper
            // children.
            var comperObjects = varGroupsLeft.CreateChildObjects(varGroupsRight, o => o.Name, container, CompareObjectType.VariableGroup);
            container.AddObjects(comperObjects);

            return container;
        }

        private CompareContainer CompareStructurDefs(CompareContainer parent)
        {
            if (!typeof(Structure).IsSupportedByBoth(parent.DbInfo))
            {
                return null;
            }

            var structuresLeft = systemLeft.GetStructures().ThisOrEmpty();
            var structuresRight = systemRight.GetStructures().ThisOrEmpty();
            var container = new CompareContainer(systemLeft, systemRight, Dummy.Default, Dummy.Default, null, parent, CompareObjectType.StructureDefs);

            foreach (var comperContainer in structuresLeft.CreateChildContainer(structuresRight, o => o.Name, container, CompareObjectType.Structure))
            {
                comperContainer.AddObjects(CompareMembers(comperContainer));
                container.AddContainer(comperContainer);
            }

            return container;
        }

        private IEnumerable<CompareObject> CompareMembers(CompareContainer parent)
        {
            // Unlike the other methods, this iterator returns an empty sequence, not null, when
            // StructureMember is unsupported. Being an iterator, its body runs only once the
            // result is enumerated.
            if (!typeof(StructureMember).IsSupportedByBoth(parent.DbInfo))
            {
                yield break;
            }

            // parent.Name is the structure name and selects that structure's members on each side.
            var memberLeft = systemLeft.GetStructureMembers(parent.Name).ThisOrEmpty();
            var memberRight = systemRight.GetStructureMembers(parent.Name).ThisOrEmpty();
            // ToList completes the whole pairing before the first object is handed out; each
            // object then gets FullPath set to the structure name.
            var list = memberLeft.CreateChildObjects(memberRight, o => o.Name, parent, CompareObjectType.StructureMember).ToList();
            foreach (var comperObject in list)
            {
                comperObject.FullPath = parent.Name;
                yield return comperObject;
            }

        }

        private CompareContainer CompareChannels(CompareContainer parent)
        {
            // Returns null when either database lacks Channel.
            if (!typeof(Channel).IsSupportedByBoth(parent.DbInfo)) 
            {
                return null;
            }

            var channelsLeft = systemLeft.GetChannels().ThisOrEmpty();
            var channelsRight = systemRight.GetChannels().ThisOrEmpty();
            var container = new CompareContainer(systemLeft, systemRight, Dummy.Default, Dummy.Default, null, parent, CompareObjectType.Channels);
            // Channels are paired by Name and built as CompareChannel containers with the flag
            // false.
            var finalResult = channelsLeft.CreateChilds(channelsRight, o => o.Name, (sl, sr, ol, or, n, p) => new CompareChannel(sl, sr, ol, or, n, false, p), container);
            // An extra CompareChannel named "Intern", with Dummy.Default on both sides and the
            // flag true, is placed ahead of all paired channels, so it is always the first child.
            var prependResult = Lambda.Prepend(finalResult, new CompareChannel(systemLeft, systemRight, Dummy.Default, Dummy.Default, "Intern", true, container));
            container.AddContainers(prependResult);

            return container;
        }
    }
}
