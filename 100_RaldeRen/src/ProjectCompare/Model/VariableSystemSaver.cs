/*
 * Writes the outcome of a side-by-side comparison of two variable systems back into both of them
 * by walking a tree of compare containers section by section. The static SaveSystem pulls the left
 * and right systems out of the root container and builds an instance that holds them in read-only
 * fields. It then runs six sections in a fixed order while reporting progress. Outside the channel
 * section, each node combines its copy state with the result of pasting its properties onto the
 * left and right objects. It then hands that state, plus get, update and usually delete and insert
 * delegates, to Lambda.WriteObjToSystems. Parents are written before their children, and child
 * writes address the parent by its container name.
 */
using System;
using RaldeRen.ProjectCompare.Extensions;
using RaldeRen.Provider;

namespace RaldeRen.ProjectCompare.Model
{
	/// <summary>
	/// Instances are created only inside SaveSystem. The stored pair of target systems is what
	/// every private save method passes on to Lambda.WriteObjToSystems.
	/// </summary>
	class VariableSystemSaver
	{
		#region Public methods

		/// <summary>
		/// Entry point for one variable-system compare node. A null container skips all writing but
		/// still reports full progress, so the caller's progress always reaches 1. With a
		/// container, the sections report 0/6 through 5/6 and the final Report(1) closes the range.
		/// </summary>
		public static void SaveSystem(CompareContainer variableSystemCon, NestableProgress nestableProgress)
		{
			if (variableSystemCon != null)
			{
				// The "as" casts yield null when a side is not an IVariableSystem. That null is
				// stored and forwarded to every write call unchanged.
				var systemLeft = variableSystemCon.SystemLeft as IVariableSystem;
				var systemRight = variableSystemCon.SystemRight as IVariableSystem;

				// The instance is used for this one save and then dropped; its only state is the
				// two systems.
				new VariableSystemSaver(systemLeft, systemRight).SaveVariableSystem(variableSystemCon, nestableProgress);
			}

			// Runs on both the null path and after a completed save, marking this whole step as
			// done.
			nestableProgress.Report(1);
		}

		#endregion

		#region Help classes

		#region Constructors

		/// <summary>
		/// Kept private so that the systems are always taken from a compare container through
		/// SaveSystem.
		/// </summary>
		private VariableSystemSaver(IVariableSystem systemLeft, IVariableSystem systemRight)
		{
			this.systemLeft = systemLeft;
			this.systemRight = systemRight;
		}

		#endregion

		#region Fields

		/// <summary>
		/// Left target system. Every WriteObjToSystems call in this class passes it and systemRight
		/// as its first two arguments.
		/// </summary>
		private readonly IVariableSystem systemLeft;
		private readonly IVariableSystem systemRight;

		#endregion

		#region Methods


        /// <summary>
        /// Progress message keys, passed as the second argument to Report, one per section in
        /// SaveVariableSystem.
        /// </summary>
        private const string SavingUnitClasses = "SavingUnitClasses";
        private const string SavingMultiplexer = "SavingMultiplexer";
        private const string SavingAdaptores = "SavingAdaptores";
        private const string SavingVariableGroups = "SavingVariableGroups";
        private const string SavingStructures = "SavingStructures";
        private const string SavingChannels = "SavingChannels";


        /// <summary>
        /// Saves six sections in a fixed order: unit classes, multiplexers, adaptors, groups,
        /// structures, channels. Each FindFirstOf result is cast with "as", so a missing or
        /// differently typed section arrives as null and that section's method returns without
        /// writing.
        /// </summary>
        private void SaveVariableSystem(CompareContainer variableSystemCon, NestableProgress nestableProgress)
		{
            // Progress is reported before each section as the share already done, using a postfix
            // increment. Unit classes report 0/6 = 0, multiplexers 1/6 ≈ 0.17, and channels 5/6 ≈
            // 0.83. The last sixth is closed by Report(1) in SaveSystem. maxSaves has to match the
            // number of sections or the fractions no longer line up.
            double maxSaves = 6;
            double currentSave = 0;

            nestableProgress.Report(currentSave++ / maxSaves, SavingUnitClasses);
            SaveUnitClasses(variableSystemCon.FindFirstOf(CompareObjectType.UnitClasses) as CompareContainer);

            nestableProgress.Report(currentSave++ / maxSaves, SavingMultiplexer);
            SaveMultiplexerDefs(variableSystemCon.FindFirstOf(CompareObjectType.MultiplexerSystem) as CompareContainer);

            nestableProgress.Report(currentSave++ / maxSaves, SavingAdaptores);
            SaveVariablenAdaptores(variableSystemCon.FindFirstOf(CompareObjectType.VariableAdaptorSystem) as CompareContainer);

            nestableProgress.Report(currentSave++ / maxSaves, SavingVariableGroups);
            SaveVariableGroups(variableSystemCon.FindFirstOf(CompareObjectType.VariableGroups) as CompareContainer);

            nestableProgress.Report(currentSave++ / maxSaves, SavingStructures);
            SaveStructurDefs(variableSystemCon.FindFirstOf(CompareObjectType.StructureDefs) as CompareContainer);

            nestableProgress.Report(currentSave++ / maxSaves, SavingChannels);
            SaveChannels(variableSystemCon.FindFirstOf(CompareObjectType.Channels) as CompareContainer);

        }

        #region Channels

        /// <summary>
        /// Channels do not go through WriteObjToSystems; each channel node saves itself via
        /// CompareChannel.Save. The hard cast throws InvalidCastException if a Channel-typed child
        /// is some other class.
        /// </summary>
        private void SaveChannels(CompareContainer channelsCon)
        {
            if (channelsCon == null) return;

            // Only direct children of type Channel are visited; deeper nodes are left to
            // CompareChannel.Save.
            foreach (var channelObj in channelsCon.FindAllOfFirstLevelChilds(CompareObjectType.Channel))
            {
                ((CompareChannel)channelObj).Save();
            }
        }

        #endregion


        #region Structures

        /// <summary>
        /// Iterates only the direct Structure children; each structure then saves its own members.
        /// </summary>
        private void SaveStructurDefs(CompareContainer strucDefsCon)
        {
            if (strucDefsCon == null) return;

            foreach (var strucCon in strucDefsCon.FindAllOfFirstLevelChilds(CompareObjectType.Structure))
            {
                SaveStructure(strucCon as CompareContainer);
            }
        }

        private void SaveStructure(CompareContainer strucCon)
        {
            var structureLeft = strucCon.ObjectLeft as Structure;
            var structureRight = strucCon.ObjectRight as Structure;

            // CopyState and the paste result are combined with |, so flags from either source
            // reach WriteObjToSystems. Because both operands of | are evaluated,
            // PastePropertiesToObjects runs on every call whatever CopyState holds.
            var state = strucCon.CopyState | strucCon.PastePropertiesToObjects();
            // Structures are keyed by the container name for get, delete and update, while insert
            // passes only the object.
            Lambda.WriteObjToSystems(systemLeft, systemRight, structureLeft, structureRight, state,
                s => s.GetStructure(strucCon.Name),
                s => s.DeleteStructure(strucCon.Name),
                (s, o) => s.InsertStructure(o),
                (s, o) => s.UpdateStructure(strucCon.Name, o));


            // Members are saved after their structure has been written and are addressed by the
            // same container name. They are direct children of the structure container itself.
            SaveStructurMembers(strucCon, strucCon.Name);
        }

        private void SaveStructurMembers(CompareContainer compareContainer, string structureName)
        {
            foreach (CompareObject memberCon in compareContainer.FindAllOfFirstLevelChilds(CompareObjectType.StructureMember))
            {
                SaveStructureMember(memberCon, structureName);
            }

        }

        /// <summary>
        /// Member objects receive pasted properties and, when both sides support it, pasted text
        /// infos before the single write.
        /// </summary>
        private void SaveStructureMember(CompareObject memberCon, string structureName)
        {
            var memberLeft = memberCon.ObjectLeft as StructureMember;
            var memberRight = memberCon.ObjectRight as StructureMember;

            var state = memberCon.CopyState | memberCon.PastePropertiesToObjects();

            // This is a hard cast: a TextInfos child of another type throws, while a missing child
            // gives null, which is passed on to SaveTextInfos. The lookup happens before the
            // support check, so the cast runs even when text infos are then skipped.
            var textInfos = (CompareTextInfos)memberCon.FindFirstOf(CompareObjectType.TextInfos);
            // Text infos are pasted only when the StructureMember.TextInfos property is reported
            // as supported by both sides for this member's DbInfo. Otherwise this step adds
            // nothing to state.
            if (typeof(StructureMember).GetProperty("TextInfos").IsSupportedByBoth(memberCon.DbInfo))
            {
                // The setter lambda is how SaveTextInfos assigns a member's TextInfos. The flags
                // it returns are ORed into state before the write.
                state |= Lambda.SaveTextInfos(textInfos, memberLeft, memberRight, (o, v) => o.TextInfos = v);
            }

            // Members are keyed by structure name plus member name, and insert needs only the
            // structure name and the object.
            Lambda.WriteObjToSystems(systemLeft, systemRight, memberLeft, memberRight, state,
                s => s.GetStructureMember(structureName, memberCon.Name),
                s => s.DeleteStructureMember(structureName, memberCon.Name),
                (s, o) => s.InsertStructureMember(structureName, o),
                (s, o) => s.UpdateStructureMember(structureName, memberCon.Name, o));
        }

        #endregion

        #region CompareVariableGroup

        /// <summary>
        /// Variable groups are flat: each VariableGroup child is written on its own, with no nested
        /// children to follow.
        /// </summary>
        private void SaveVariableGroups(CompareContainer groupsCon)
        {
            if (groupsCon == null)
                return;


            // The foreach casts each child to CompareObject, which throws if a VariableGroup-typed
            // child has another type.
            foreach (CompareObject groupObj in groupsCon.FindAllOfFirstLevelChilds(CompareObjectType.VariableGroup))
            {
                var vgLeft = groupObj.ObjectLeft as VariableGroup;
                var vgRight = groupObj.ObjectRight as VariableGroup;



                var state = groupObj.CopyState | groupObj.PastePropertiesToObjects();
                // Get, delete and update address the group by its container name.
                Lambda.WriteObjToSystems(systemLeft, systemRight, vgLeft, vgRight, state,
                    s => s.GetVariableGroup(groupObj.Name),
                    s => s.DeleteVariableGroup(groupObj.Name),
                    (s, o) => s.InsertVariableGroup(o),
                    (s, o) => s.UpdateVariableGroup(groupObj.Name, o));
            }
        }

        #endregion

        #region Variable adaptors

        /// <summary>
        /// Adaptors are written before the adaptor configuration. Both lookups are hard casts, so a
        /// wrong child type throws while a missing one arrives as null and is skipped.
        /// </summary>
        private void SaveVariablenAdaptores(CompareContainer varAdaptoresCon)
        {
            if (varAdaptoresCon == null) return;

            SaveVarAdaptores((CompareContainer)varAdaptoresCon.FindFirstOf(CompareObjectType.VariableAdaptors));

            SaveVarAdaptorConfig((CompareContainer)varAdaptoresCon.FindFirstOf(CompareObjectType.VariableAdaptorConfig));
        }

        /// <summary>
        /// The adaptor configuration is a single object fetched without any key.
        /// </summary>
        private void SaveVarAdaptorConfig(CompareContainer compareContainer)
        {
            if (compareContainer == null) return;

            var configLeft = compareContainer.ObjectLeft as VariableAdaptorConfig;
            var configRight = compareContainer.ObjectRight as VariableAdaptorConfig;

            var state = compareContainer.CopyState | compareContainer.PastePropertiesToObjects();
            // The configuration's own Objects list, not a sub-container, supplies the
            // VariableAdaptorActiveStates, with each element typed as VariableAdaptorActiveState.
            var guardedConProperty = compareContainer.Objects;
            state |= Lambda.PasteObjectListAsProperty<VariableAdaptorConfig, VariableAdaptorActiveState>(guardedConProperty, configLeft, configRight, (o, v) => o.VariableAdaptorActiveStates = v);

            // Only get and update delegates are passed here, unlike the four-delegate calls used
            // for named objects elsewhere in this class.
            Lambda.WriteObjToSystems(systemLeft, systemRight, configLeft, configRight, state,
                   s => s.GetVariableAdaptorConfiguration(),
                   // no delete for variableAdaptorConfig
                   // no insert for variableAdaptorConfig
                   (s, o) => s.UpdateVariableAdaptorConfiguration(o));

        }


        /// <summary>
        /// A missing adaptor list means nothing is saved. Each VariableAdaptor child is saved
        /// together with its states and items.
        /// </summary>
        private void SaveVarAdaptores(CompareContainer compareContainer)
        {
            if (compareContainer != null)
                foreach (var adaptorCon in compareContainer.FindAllOfFirstLevelChilds(CompareObjectType.VariableAdaptor))
                {
                    SaveVarAdaptor(adaptorCon as CompareContainer);
                }
        }

        /// <summary>
        /// One adaptor is saved with its deactivated-channel list, then its states and items.
        /// </summary>
        private void SaveVarAdaptor(CompareContainer adaptorCon)
        {
            var adaptorLeft = adaptorCon.ObjectLeft as VariableAdaptor;
            var adaptorRight = adaptorCon.ObjectRight as VariableAdaptor;

            var state = adaptorCon.CopyState | adaptorCon.PastePropertiesToObjects();

            // The null-conditional gives a null list when the adaptor has no
            // DefaultDeactivatedChannels container, and that null goes on to
            // PasteObjectListAsProperty. List elements are strings.
            var childList = ((CompareContainer)adaptorCon.FindFirstOf(CompareObjectType.DefaultDeactivatedChannels))?.FindAllOfFirstLevelChilds(CompareObjectType.DefaultDeactivatedChannel);
            state |= Lambda.PasteObjectListAsProperty<VariableAdaptor, string>(childList, adaptorLeft, adaptorRight, (o, v) => o.DefaultDeactivatedChannels = v);

            // The adaptor is written before its states and items, which address it by
            // adaptorCon.Name.
            Lambda.WriteObjToSystems(systemLeft, systemRight, adaptorLeft, adaptorRight, state,
                   s => s.GetVariableAdaptor(adaptorCon.Name),
                   s => s.DeleteVariableAdaptor(adaptorCon.Name),
                   (s, o) => s.InsertVariableAdaptor(o),
                   (s, o) => s.UpdateVariableAdaptor(adaptorCon.Name, o));


            // States are saved before items, both under the adaptor's name. Each lookup is a hard
            // cast that lets a missing container through as null.
            SaveVarAdaptorStates((CompareContainer)adaptorCon.FindFirstOf(CompareObjectType.VariableAdaptorStates), adaptorCon.Name);

            SaveVarApatorItems((CompareContainer)adaptorCon.FindFirstOf(CompareObjectType.VariableAdaptorItems), adaptorCon.Name);

        }

        private void SaveVarAdaptorStates(CompareContainer compareContainer, string adaptorName)
        {
            if (compareContainer != null)
                foreach (var stateCon in compareContainer.FindAllOfFirstLevelChilds(CompareObjectType.VariableAdaptorState))
                {
                    SaveVarAdaptorState(stateCon as CompareContainer, adaptorName);
                }

        }

        /// <summary>
        /// Each adaptor state carries a string list of deactivated channels, which is pasted from
        /// its sub-container before the write.
        /// </summary>
        private void SaveVarAdaptorState(CompareContainer stateCon, string adaptorName)
        {
            var stateLeft = stateCon.ObjectLeft as VariableAdaptorState;
            var stateRight = stateCon.ObjectRight as VariableAdaptorState;

            var state = stateCon.CopyState | stateCon.PastePropertiesToObjects();
            // If the deactivated-channels container is absent, the list passed on is null.
            var childList = ((CompareContainer)stateCon.FindFirstOf(CompareObjectType.VariableAdaptorStateDeactivatedChannels))?.FindAllOfFirstLevelChilds(CompareObjectType.VariableAdaptorStateDeactivatedChannel);
            state |= Lambda.PasteObjectListAsProperty<VariableAdaptorState, string>(childList, stateLeft, stateRight, (o, v) => o.DeactivatedChannels = v);

            // Keyed by adaptor name plus state name; insert needs only the adaptor name.
            Lambda.WriteObjToSystems(systemLeft, systemRight, stateLeft, stateRight, state,
                s => s.GetVariableAdaptorState(adaptorName, stateCon.Name),
                s => s.DeleteVariableAdaptorState(adaptorName, stateCon.Name),
                (s, o) => s.InsertVariableAdaptorState(adaptorName, o),
                (s, o) => s.UpdateVariableAdaptorState(adaptorName, stateCon.Name, o));
        }

        private void SaveVarApatorItems(CompareContainer compareContainer, string adaptorName)
        {
            if (compareContainer != null)
                foreach (var itemCon in compareContainer.FindAllOfFirstLevelChilds(CompareObjectType.VariableAdaptorItem))
                {
                    SaveVarAdaptorItem(itemCon as CompareContainer, adaptorName);
                }

        }

        /// <summary>
        /// An item's States list is pasted from its item-state sub-container, or from null when
        /// that container is absent, before the item is written.
        /// </summary>
        private void SaveVarAdaptorItem(CompareContainer adaptorItemCom, string adaptorName)
        {
            var adapterItemLeft = adaptorItemCom.ObjectLeft as VariableAdaptorItem;
            var adapterItemRight = adaptorItemCom.ObjectRight as VariableAdaptorItem;

            var state = adaptorItemCom.CopyState | adaptorItemCom.PastePropertiesToObjects();

            var childList = ((CompareContainer)adaptorItemCom.FindFirstOf(CompareObjectType.VariableAdapterItemStates))?.FindAllOfFirstLevelChilds(CompareObjectType.VariableAdapterItemState);
            state |= Lambda.PasteObjectListAsProperty<VariableAdaptorItem, VariableAdaptorItemState>(childList, adapterItemLeft, adapterItemRight, (o, v) => o.States = v);

            // Keyed by adaptor name plus item name.
            Lambda.WriteObjToSystems(systemLeft, systemRight, adapterItemLeft, adapterItemRight, state,
                s => s.GetVariableAdaptorItem(adaptorName, adaptorItemCom.Name),
                s => s.DeleteVariableAdaptorItem(adaptorName, adaptorItemCom.Name),
                (s, o) => s.InsertVariableAdaptorItem(adaptorName, o),
                (s, o) => s.UpdateVariableAdaptorItem(adaptorName, adaptorItemCom.Name, o));

        }



        #endregion

        #region Multiplexers

        /// <summary>
        /// Multiplexers are written before the multiplexer configuration, following the same order
        /// as the adaptor section.
        /// </summary>
        private void SaveMultiplexerDefs(CompareContainer multiplexerDefsCon)
        {
            if (multiplexerDefsCon == null)
                return;

            SaveMulitplexers(multiplexerDefsCon.FindFirstOf(CompareObjectType.Multiplexers) as CompareContainer);
            SaveMutliplexerConfig(multiplexerDefsCon.FindFirstOf(CompareObjectType.MultiplexerConfiguration) as CompareContainer);
        }

        /// <summary>
        /// The multiplexer configuration is a single object fetched without any key.
        /// </summary>
        private void SaveMutliplexerConfig(CompareContainer configCon)
        {
            if (configCon == null) return;

            var configLeft = configCon.ObjectLeft as MultiplexerConfig;
            var configRight = configCon.ObjectRight as MultiplexerConfig;

            var state = configCon.CopyState | configCon.PastePropertiesToObjects();
            // As with the adaptor configuration, the container's direct Objects list supplies the
            // MultiplexerActiveStates.
            state |= Lambda.PasteObjectListAsProperty<MultiplexerConfig, MultiplexerActiveState>(configCon.Objects, configLeft, configRight, (o, v) => o.MultiplexerActiveStates = v);

            // The delete and insert delegates throw InvalidOperationException. Any path in
            // WriteObjToSystems that tries to remove or add the configuration therefore fails with
            // an exception rather than writing, leaving update as the only delegate that changes
            // it.
            Lambda.WriteObjToSystems(systemLeft, systemRight, configLeft, configRight, state,
                   s => s.GetMultiplexerConfiguration(),
                   s => { throw new InvalidOperationException("Attempted to delete the multiplexer configuration"); },
                   (s, o) => { throw new InvalidOperationException("Attempted to insert a multiplexer configuration"); },
                   (s, o) => s.UpdateMultiplexerConfiguration(o));

        }

        /// <summary>
        /// A missing multiplexer list means nothing is saved; each Multiplexer child is saved with
        /// its states and items.
        /// </summary>
        private void SaveMulitplexers(CompareContainer multuplexersCon)
        {
            if (multuplexersCon != null)
                foreach (var multiplexerCon in multuplexersCon.FindAllOfFirstLevelChilds(CompareObjectType.Multiplexer))
                {
                    SaveMultiplexer(multiplexerCon as CompareContainer);
                }
        }

        /// <summary>
        /// A multiplexer is written first, then its states and then its items, both addressed by
        /// multiplexerCon.Name.
        /// </summary>
        private void SaveMultiplexer(CompareContainer multiplexerCon)
        {
            var multiplexerLeft = multiplexerCon.ObjectLeft as RaldeRen.Provider.Multiplexer;
            var multiplexerRight = multiplexerCon.ObjectRight as RaldeRen.Provider.Multiplexer;

            var state = multiplexerCon.CopyState | multiplexerCon.PastePropertiesToObjects();
            Lambda.WriteObjToSystems(systemLeft, systemRight, multiplexerLeft, multiplexerRight, state,
                s => s.GetMultiplexer(multiplexerCon.Name),
                s => s.DeleteMultiplexer(multiplexerCon.Name),
                (s, o) => s.InsertMultiplexer(o),
                (s, o) => s.UpdateMultiplexer(multiplexerCon.Name, o));


            // Reads the MultiplexerStates child; the method it calls saves the MultiplexerState
            // nodes found there.
            SaveMultiplexerVariableSet((CompareContainer)multiplexerCon.FindFirstOf(CompareObjectType.MultiplexerStates), multiplexerCon.Name);

            SaveMultiplexerItems((CompareContainer)multiplexerCon.FindFirstOf(CompareObjectType.MultiplexerItems), multiplexerCon.Name);

        }

        private void SaveMultiplexerItems(CompareContainer compareContainer, string multiplexerName)
        {
            if (compareContainer != null)
                foreach (var itemCon in compareContainer.FindAllOfFirstLevelChilds(CompareObjectType.MultiplexerItem))
                {
                    SaveMultiplexerItem(itemCon as CompareContainer, multiplexerName);
                }

        }

        /// <summary>
        /// Each multiplexer item's States list comes from the item's direct Objects, as with the
        /// configuration, rather than from a sub-container.
        /// </summary>
        private void SaveMultiplexerItem(CompareContainer itemCon, String multiplexerName)
        {
            var itemLeft = itemCon.ObjectLeft as RaldeRen.Provider.MultiplexerItem;
            var itemRight = itemCon.ObjectRight as RaldeRen.Provider.MultiplexerItem;

            var state = itemCon.CopyState | itemCon.PastePropertiesToObjects();
            state |= Lambda.PasteObjectListAsProperty<RaldeRen.Provider.MultiplexerItem, MultiplexerItemState>(itemCon.Objects, itemLeft, itemRight, (o, v) => o.States = v);
            // Keyed by multiplexer name plus item name.
            Lambda.WriteObjToSystems(systemLeft, systemRight, itemLeft, itemRight, state,
                s => s.GetMultiplexerItem(multiplexerName, itemCon.Name),
                s => s.DeleteMultiplexerItem(multiplexerName, itemCon.Name),
                (s, o) => s.InsertMultiplexerItem(multiplexerName, o),
                (s, o) => s.UpdateMultiplexerItem(multiplexerName, itemCon.Name, o));

        }

        private void SaveMultiplexerVariableSet(CompareContainer compareBase, String multiplexerName)
        {
            if (compareBase != null)
                foreach (CompareObject variableCon in compareBase.FindAllOfFirstLevelChilds(CompareObjectType.MultiplexerState))
                {
                    SaveMultiplexerVariable(variableCon, multiplexerName);
                }
        }

        /// <summary>
        /// Multiplexer states carry no child list, so only copy and pasted-property flags reach the
        /// write.
        /// </summary>
        private void SaveMultiplexerVariable(CompareObject con, String multiplexerName)
        {
            var stateLeft = con.ObjectLeft as MultiplexerState;
            var stateRight = con.ObjectRight as MultiplexerState;

            var state = con.CopyState | con.PastePropertiesToObjects();

            // Keyed by multiplexer name plus state name; insert needs only the multiplexer name.
            Lambda.WriteObjToSystems(systemLeft, systemRight, stateLeft, stateRight, state,
                s => s.GetMultiplexerState(multiplexerName, con.Name),
                s => s.DeleteMultiplexerState(multiplexerName, con.Name),
                (s, o) => s.InsertMultiplexerState(multiplexerName, o),
                (s, o) => s.UpdateMultiplexerState(multiplexerName, con.Name, o));

        }

        #endregion

        #region Unit classes

        /// <summary>
        /// Variable unit classes are saved before language unit classes; either sub-container may
        /// be missing and is then skipped.
        /// </summary>
        private void SaveUnitClasses(CompareContainer unitClassesCon)
        {
            if (unitClassesCon == null)
                return;
            SaveVariableUnitClasses(unitClassesCon.FindFirstOf(CompareObjectType.VariableUnitClasses) as CompareContainer);

            SaveLanguageUnitClasses(unitClassesCon.FindFirstOf(CompareObjectType.LanguageUnitClasses) as CompareContainer);

        }

        private void SaveLanguageUnitClasses(CompareContainer langUnitClassesCon)
        {
            if (langUnitClassesCon != null)
                foreach (CompareObject langUnitClassCon in langUnitClassesCon.FindAllOfFirstLevelChilds(CompareObjectType.LanguageUnitClass))
                {
                    SaveLanguageUnitClass(langUnitClassCon as CompareContainer);
                }
        }

        /// <summary>
        /// A language unit class is written first, then its language units.
        /// </summary>
        private void SaveLanguageUnitClass(CompareContainer langUnitClassCon)
        {
            var unitClassLeft = langUnitClassCon.ObjectLeft as UnitClassLanguage;
            var unitClassRight = langUnitClassCon.ObjectRight as UnitClassLanguage;

            var state = langUnitClassCon.CopyState | langUnitClassCon.PastePropertiesToObjects();


            Lambda.WriteObjToSystems(systemLeft, systemRight, unitClassLeft, unitClassRight, state,
                s => s.GetUnitClassLanguage(langUnitClassCon.Name),
                s => s.DeleteUnitClassLanguage(langUnitClassCon.Name),
                (s, o) => s.InsertUnitClassLanguage(o),
                (s, o) => s.UpdateUnitClassLanguage(langUnitClassCon.Name, o));


            // The class container itself is passed as the parent, so language units are found as
            // its direct LanguageUnit children.
            SaveLanguageUnitClassStates(langUnitClassCon, langUnitClassCon.Name);
        }

        /// <summary>
        /// This method has no null check, so it relies on the caller passing an existing container.
        /// </summary>
        private void SaveLanguageUnitClassStates(CompareContainer statesCon, String unitClassName)
        {
            foreach (CompareObject stateObj in statesCon.FindAllOfFirstLevelChilds(CompareObjectType.LanguageUnit))
            {
                SaveLanguageUnitClassLanguage(stateObj, unitClassName);
            }
        }

        /// <summary>
        /// Language units are keyed by class name plus an integer index parsed from the node name.
        /// </summary>
        private void SaveLanguageUnitClassLanguage(CompareObject stateObj, String unitClassName)
        {
            var stateLeft = stateObj.ObjectLeft as UnitLanguage;
            var stateRight = stateObj.ObjectRight as UnitLanguage;

            var state = stateObj.CopyState | stateObj.PastePropertiesToObjects();

            // Int32.Parse runs inside each delegate, so it runs only when WriteObjToSystems
            // invokes that delegate. A name like "3" becomes key 3, while a non-numeric or
            // out-of-range name throws FormatException or OverflowException at that point. Insert
            // needs no index.
            Lambda.WriteObjToSystems(systemLeft, systemRight, stateLeft, stateRight, state,
                s => s.GetUnitLanguage(unitClassName, Int32.Parse(stateObj.Name)),
                s => s.DeleteUnitLanguage(unitClassName, Int32.Parse(stateObj.Name)),
                (s, o) => s.InsertUnitLanguage(unitClassName, o),
                (s, o) => s.UpdateUnitLanguage(unitClassName, Int32.Parse(stateObj.Name), o));
        }


        private void SaveVariableUnitClasses(CompareContainer varUnitClassesCon)
        {
            if (varUnitClassesCon != null)
                foreach (CompareObject varUnitClassCon in varUnitClassesCon.FindAllOfFirstLevelChilds(CompareObjectType.VariableUnitClass))
                {
                    SaveVariableUnitClasse(varUnitClassCon as CompareContainer);
                }
        }

        /// <summary>
        /// A variable unit class is written first, then its unit variables, mirroring the language
        /// unit class path.
        /// </summary>
        private void SaveVariableUnitClasse(CompareContainer varUnitClassCon)
        {
            var unitClassLeft = varUnitClassCon.ObjectLeft as UnitClassVariable;
            var unitClassRight = varUnitClassCon.ObjectRight as UnitClassVariable;

            var state = varUnitClassCon.CopyState | varUnitClassCon.PastePropertiesToObjects();

            Lambda.WriteObjToSystems(systemLeft, systemRight, unitClassLeft, unitClassRight, state,
                s => s.GetUnitClassVariable(varUnitClassCon.Name),
                s => s.DeleteUnitClassVariable(varUnitClassCon.Name),
                (s, o) => s.InsertUnitClassVariable(o),
                (s, o) => s.UpdateUnitClassVariable(varUnitClassCon.Name, o));

            // Again the class container is the parent, and unit variables are its direct
            // VariableUnitClassVariable children.
            SaveVariableUnitClassStates(varUnitClassCon, varUnitClassCon.Name);
        }

        private void SaveVariableUnitClassStates(CompareContainer statesCon, String unitClassName)
        {
            foreach (CompareObject stateObj in statesCon.FindAllOfFirstLevelChilds(CompareObjectType.VariableUnitClassVariable))
            {
                SaveVariableUnitClassVariable(stateObj, unitClassName);
            }
        }
        /// <summary>
        /// Unit variables are keyed by class name plus an integer index parsed from the node name.
        /// </summary>
        private void SaveVariableUnitClassVariable(CompareObject stateObj, String unitClassName)
        {
            var stateLeft = stateObj.ObjectLeft as UnitVariable;
            var stateRight = stateObj.ObjectRight as UnitVariable;

            var state = stateObj.CopyState | stateObj.PastePropertiesToObjects();

            // As with language units, a node name such as "7" becomes index 7 only when a keyed
            // delegate runs, and a non-numeric name throws there.
            Lambda.WriteObjToSystems(systemLeft, systemRight, stateLeft, stateRight, state,
                s => s.GetUnitVariable(unitClassName, Int32.Parse(stateObj.Name)),
                s => s.DeleteUnitVariable(unitClassName, Int32.Parse(stateObj.Name)),
                (s, o) => s.InsertUnitVariable(unitClassName, o),
                (s, o) => s.UpdateUnitVariable(unitClassName, Int32.Parse(stateObj.Name), o));
        }

        #endregion

        #endregion
        #endregion
    }
}
