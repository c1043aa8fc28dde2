/*
 * Builds a tree of comparison containers for the alarm systems of two projects. CompareProject
 * takes each project's alarm system, and LoadProjects fills one root container in a fixed order:
 * configuration, alarm classes, alarm types, then alarm groups, with a progress report before each
 * of the four stages. Each Compare method first checks that its model type is supported by both
 * sides' DbInfo. It then fetches the left and right collections, pairs them by name through
 * CreateChildContainer or CreateChildObjects, and attaches the result to its parent. Alarm groups
 * recurse through nested groups and then into alarms and free parameter values, while alarm types
 * descend into their bit-block or numerical alarms.
 */
using System.Collections.Generic;
using RaldeRen.Localization;
using RaldeRen.ProjectCompare.Resources;
using RaldeRen.Provider;
using RaldeRen.ProjectCompare.Extensions;
using System.Reflection;

namespace RaldeRen.ProjectCompare.Model
{
    internal class AlarmSystemLoader
    {
        #region Fields
        /// <summary>
        /// Progress labels passed to Report. Because nameof yields the identifier's own text, each
        /// value is the same as its constant name, for example "ComparingAlarmClasses".
        /// </summary>
        private const string ComparingAlarmSystemConfig = nameof(ComparingAlarmSystemConfig);
        private const string ComparingAlarmClasses = nameof(ComparingAlarmClasses);
        private const string ComparingAlarmTypes = nameof(ComparingAlarmTypes);
        private const string ComparingAlarmGroups = nameof(ComparingAlarmGroups);
        /// <summary>
        /// The two systems under comparison. They are set once by the constructor and read by every
        /// Compare method, so left and right stay consistent across the whole tree.
        /// </summary>
        private readonly IAlarmSystem systemLeft;
        private readonly IAlarmSystem systemRight;
        #endregion

        #region Constructors
        /// <summary>
        /// Private, so the only way to get an instance in this class is CompareProject.
        /// </summary>
        private AlarmSystemLoader(IAlarmSystem systemLeft, IAlarmSystem systemRight)
        {            
            this.systemLeft = systemLeft;
            this.systemRight = systemRight;
        }
        #endregion

        #region Methods - Loading of Alarm Config

        /// <summary>
        /// Resolves the alarm system of each project and runs one loader over the pair. The parent
        /// becomes the parent of the returned alarm-system container.
        /// </summary>
        public static CompareContainer CompareProject(IProject projectLeft, IProject projectRight, CompareBase parent, NestableProgress nestableProgress)
        {
            var systemLeft = projectLeft.GetSystem<IAlarmSystem>();
            var systemRight = projectRight.GetSystem<IAlarmSystem>();
            AlarmSystemLoader loader = new AlarmSystemLoader(systemLeft, systemRight);
            return loader.LoadProjects(parent, nestableProgress);

        }

        private CompareContainer LoadProjects(CompareBase parent, NestableProgress nestableProgress)
        {
            // The divisor matches the four Report calls below. The post-increment reports 0/4,
            // 1/4, 2/4 and 3/4 (0, 0.25, 0.5, 0.75) before each stage, so this method itself never
            // reports 1.0.
            double percentCount = (double)4;
            double actProgress = 0;

            // The root stands for the alarm system as a whole, so Dummy.Default takes the place of
            // a left and right object. Its DbInfo is what the support checks in the child stages
            // read.
            CompareContainer alarmSystemContainer = new CompareContainer(systemLeft, systemRight, Dummy.Default, Dummy.Default, null, parent, CompareObjectType.AlarmSystem);
            nestableProgress.Report(actProgress++ / percentCount, ComparingAlarmSystemConfig);
            // CompareConfiguration, CompareAlarmClasses and the typed alarm-type methods return
            // null when their type is unsupported. That value is passed to AddContainer as it is.
            alarmSystemContainer.AddContainer(CompareConfiguration(alarmSystemContainer));

            nestableProgress.Report(actProgress++ / percentCount, ComparingAlarmClasses);
            alarmSystemContainer.AddContainer(CompareAlarmClasses(alarmSystemContainer));

            nestableProgress.Report(actProgress++ / percentCount, ComparingAlarmTypes);
            alarmSystemContainer.AddContainer(CompareAlarmTypes(alarmSystemContainer));

            // The groups container is created and attached before it is filled.
            // CompareChildAlarmGroups then starts the group lookup from this container's FullPath.
            CompareContainer alarmGroupsContainer = new CompareContainer(systemLeft, systemRight, Dummy.Default, Dummy.Default, null, alarmSystemContainer, CompareObjectType.AlarmGroups);
            alarmSystemContainer.AddContainer(alarmGroupsContainer);
            nestableProgress.Report(actProgress++ / percentCount, ComparingAlarmGroups);
            CompareChildAlarmGroups(alarmGroupsContainer);

            return alarmSystemContainer;
        }

        /// <summary>
        /// Depth-first walk of the group hierarchy. For each matched group it sets the path,
        /// recurses into subgroups, compares the group's alarms, and only then attaches the group
        /// to its parent, so a child arrives fully populated.
        /// </summary>
        private void CompareChildAlarmGroups(CompareContainer parent)
        {
            if (!typeof(AlarmGroup).IsSupportedByBoth(parent.DbInfo))
                return;

            var alarmGroupChildrenLeft = systemLeft.GetAlarmGroups(parent.FullPath).ThisOrEmpty();
            var alarmGroupChildrenRight = systemRight.GetAlarmGroups(parent.FullPath).ThisOrEmpty();
            // Sequential comparison
            foreach (var child in alarmGroupChildrenLeft.CreateChildContainer(alarmGroupChildrenRight, a => a.Name, parent, CompareObjectType.AlarmGroup))
            {
                // This must happen before the two calls below, because both look up their children
                // by the FullPath of the container passed in.
                child.FullPath = child.DetermineFullGroupPath();
                CompareChildAlarmGroups(child);
                CompareAlarmGroupAlarms(child);
                parent.AddContainer(child);
            }
        }

        /// <summary>
        /// Pairs the alarms directly under one group by Name. Each alarm container gets its free
        /// parameter values before it is attached.
        /// </summary>
        private void CompareAlarmGroupAlarms(CompareContainer parent)
        {
            if (!typeof(Alarm).IsSupportedByBoth(parent.DbInfo))
                return;

            var alarmsLeft = systemLeft.GetAlarms(parent.FullPath).ThisOrEmpty();
            var alarmsRight = systemRight.GetAlarms(parent.FullPath).ThisOrEmpty();
            // Sequential comparison            
            foreach (var childContainer in alarmsLeft.CreateChildContainer(alarmsRight, a => (a.Name), parent, CompareObjectType.Alarm))
            {
                CompareAlarmFreeParameters(childContainer);

                parent.AddContainer(childContainer);
            }
        }

        /// <summary>
        /// Compares an alarm's free parameter values by Name. The localized values of each
        /// parameter are added as per-language child objects.
        /// </summary>
        private void CompareAlarmFreeParameters(CompareContainer parent)
        {
            // Both the type and the Alarm.AlarmFreeParameterValues member must be supported on
            // both sides. The member is looked up with GetField here, while alarm classes use
            // GetProperty.
            if (!typeof(AlarmFreeParameterValue).IsSupportedByBoth(parent.DbInfo) || !typeof(Alarm).GetField(nameof(Alarm.AlarmFreeParameterValues)).IsSupportedByBoth(parent.DbInfo))
                return;

            // One side can be absent when an alarm exists in only one project. The as casts and ?.
            // then hand a null collection to ThisOrEmpty.
            var alarmLeft = parent.ObjectLeft as Alarm;
            var alarmRight = parent.ObjectRight as Alarm;

            var alarmFreeParametersLeft = (alarmLeft?.AlarmFreeParameterValues).ThisOrEmpty();
            var alarmFreeParametersRight = (alarmRight?.AlarmFreeParameterValues).ThisOrEmpty();
            // DataType, Value and Values are left out of the field comparison. Values is instead
            // compared per language below.
            var exlcudeFields = new SortedSet<string>(new[] { nameof(AlarmFreeParameterValue.DataType), nameof(AlarmFreeParameterValue.Value), nameof(AlarmFreeParameterValue.Values) });

            foreach (var childContainer in alarmFreeParametersLeft.CreateChildContainer(alarmFreeParametersRight, p => p.Name, parent, CompareObjectType.AlarmFreeParameterValue, exlcudeFields))
            {
                if (typeof(LocalizableValue).IsSupportedByBoth(childContainer.DbInfo))
                {
                    var valuesLeft = ((childContainer.ObjectLeft as AlarmFreeParameterValue)?.Values).ThisOrEmpty();
                    var valuesRight = ((childContainer.ObjectRight as AlarmFreeParameterValue)?.Values).ThisOrEmpty();
                    var fields = new SortedSet<string>(new[] { nameof(LocalizableValue.LCID) });
                    // Values are matched by LCID text; for example, LCID 1033 on both sides pairs
                    // the two entries under key "1033". The LCID field is excluded because it is
                    // already the key.
                    IEnumerable<CompareObject> compareObjects = valuesLeft.CreateChildObjects(valuesRight, o => o.LCID.ToString(), childContainer, CompareObjectType.LocalizedFreeAlarmParameterValue, fields);
                    childContainer.AddObjects(compareObjects);
                }

                parent.AddContainer(childContainer);
            }
        }

        /// <summary>
        /// The types container is always returned, even when neither subtype is supported.
        /// Bit-block types are added first, then numerical types.
        /// </summary>
        private CompareContainer CompareAlarmTypes(CompareContainer parent)
        {
            CompareContainer typeContainers = new CompareContainer(systemLeft, systemRight, Dummy.Default, Dummy.Default, null, parent, CompareObjectType.AlarmTypes);

            typeContainers.AddContainer(CompareBitBlockAlarmTypes(typeContainers));
            typeContainers.AddContainer(CompareNumericAlarmTypes(typeContainers));
            return typeContainers;
        }

        /// <summary>
        /// Returns null when numerical alarm types are unsupported. Otherwise it returns a
        /// container of matched types, each holding its alarms.
        /// </summary>
        private CompareContainer CompareNumericAlarmTypes(CompareContainer parent)
        {
            if (!typeof(NumericalAlarmType).IsSupportedByBoth(parent.DbInfo))
                return null;

            var numAlarmTypesLeft = systemLeft.GetNumericalAlarmTypes().ThisOrEmpty();
            var numAlarmTypesRight = systemRight.GetNumericalAlarmTypes().ThisOrEmpty();


            CompareContainer numericAlarmTypesContainer = new CompareContainer(systemLeft, systemRight, Dummy.Default, Dummy.Default, null, parent, CompareObjectType.NumericalAlarmTypes);
            // Sequential comparison
            foreach (CompareContainer child in numAlarmTypesLeft.CreateChildContainer(numAlarmTypesRight, a => (a.Name), numericAlarmTypesContainer, CompareObjectType.NumericalAlarmType))
            {
                CompareNumericalAlarms(child);

                numericAlarmTypesContainer.AddContainer(child);
            }

            return numericAlarmTypesContainer;
        }

        private void CompareNumericalAlarms(CompareContainer parent)
        {
            if (!typeof(NumericalAlarm).IsSupportedByBoth(parent.DbInfo))
                return;

            // Numerical alarms are fetched by the type container's Name, not by a FullPath as
            // alarm groups are.
            var numAlarmsLeft = systemLeft.GetNumericalAlarms(parent.Name).ThisOrEmpty();
            var numAlarmsRight = systemRight.GetNumericalAlarms(parent.Name).ThisOrEmpty();

            // Sequential comparison
            IEnumerable<CompareContainer> childContainers = numAlarmsLeft.CreateChildContainer(numAlarmsRight, a => (a.Name), parent, CompareObjectType.NumericalAlarm);
            // The alarms are leaves here, so the matched containers are added in one call with no
            // further descent.
            parent.AddContainers(childContainers);

        }

        /// <summary>
        /// Works the same way as the numerical alarm types, but for bit-block alarm types and their
        /// alarms.
        /// </summary>
        private CompareContainer CompareBitBlockAlarmTypes(CompareContainer parent)
        {
            if (!typeof(BitBlockAlarmType).IsSupportedByBoth(parent.DbInfo))
                return null;

            var bitBlockAlarmTypesLeft = systemLeft.GetBitBlockAlarmTypes().ThisOrEmpty();
            var bitBlockAlarmTypesRight = systemRight.GetBitBlockAlarmTypes().ThisOrEmpty();

            CompareContainer bitBlockAlarmTypesContainer = new CompareContainer(systemLeft, systemRight, Dummy.Default, Dummy.Default, null, parent, CompareObjectType.BitBlockAlarmTypes);
            // Sequential comparison
            foreach (CompareContainer child in bitBlockAlarmTypesLeft.CreateChildContainer(bitBlockAlarmTypesRight, a => (a.Name), bitBlockAlarmTypesContainer, CompareObjectType.BitBlockAlarmType))
            {
                CompareBitBlockAlarms(child);

                bitBlockAlarmTypesContainer.AddContainer(child);
            }

            return bitBlockAlarmTypesContainer;
        }

        private void CompareBitBlockAlarms(CompareContainer parent)
        {
            if (!typeof(BitBlockAlarm).IsSupportedByBoth(parent.DbInfo))
                return;

            // Bit-block alarms are also looked up by the owning type's Name.
            var bitBlockAlarmsLeft = systemLeft.GetBitBlockAlarms(parent.Name).ThisOrEmpty();
            var bitBlockAlarmsRight = systemRight.GetBitBlockAlarms(parent.Name).ThisOrEmpty();
            // Sequential comparison
            IEnumerable<CompareContainer> childContainers = bitBlockAlarmsLeft.CreateChildContainer(bitBlockAlarmsRight, a => (a.Name), parent, CompareObjectType.BitBlockAlarm);
            parent.AddContainers(childContainers);

        }

        /// <summary>
        /// Alarm classes are compared as flat objects, not containers. Their eight status-text
        /// members are excluded from the plain field comparison, and the four TextInfo lists are
        /// then compared separately.
        /// </summary>
        private CompareContainer CompareAlarmClasses(CompareContainer parent)
        {
            if (!typeof(AlarmClass).IsSupportedByBoth(parent.DbInfo))
                return null;

            var alarmClassesLeft = systemLeft.GetAlarmClasses().ThisOrEmpty();
            var alarmClassesRight = systemRight.GetAlarmClasses().ThisOrEmpty();

            CompareContainer childContainer = new CompareContainer(systemLeft, systemRight, Dummy.Default, Dummy.Default, null, parent, CompareObjectType.AlarmClasses);
            SortedSet<string> excludeFields = new SortedSet<string>(new[] {
                nameof(AlarmClass.StatusTextActiveTextInfos),
                nameof(AlarmClass.StatusTextActiveAcknowledgeTextInfos),
                nameof(AlarmClass.StatusTextInActiveTextInfos),
                nameof(AlarmClass.StatusTextInActiveAcknowledgeTextInfos),
                nameof(AlarmClass.StatusTextActive),
                nameof(AlarmClass.StatusTextActiveAcknowledge),
                nameof(AlarmClass.StatusTextInActive),
                nameof(AlarmClass.StatusTextInActiveAcknowledge)});

            foreach (var alarmClassObject in alarmClassesLeft.CreateChildObjects(alarmClassesRight, ac => ac.Name, childContainer, CompareObjectType.AlarmClass, excludeFields))
            {
                var alarmClassLeft = alarmClassObject.ObjectLeft as AlarmClass;
                var alarmClasssRight = alarmClassObject.ObjectRight as AlarmClass;

                // Each CompareTextInfos gets a label, a getter that reads the list from either
                // side, and a setter that casts the target to AlarmClass and assigns the value as
                // IEnumerable<TextInfo>. Each list is added only when its property is supported on
                // both sides.
                if (typeof(AlarmClass).GetProperty(nameof(AlarmClass.StatusTextActiveTextInfos)).IsSupportedByBoth(alarmClassObject.DbInfo))
                    alarmClassObject.AddTextInfoCompareObject(new CompareTextInfos(systemLeft, systemRight, alarmClassLeft, alarmClasssRight, nameof(AlarmClass.StatusTextActive), c => (c as AlarmClass)?.StatusTextActiveTextInfos, (c, o, s, v) => { (o as AlarmClass).StatusTextActiveTextInfos = (IEnumerable<TextInfo>)v; }, alarmClassObject, CompareObjectType.AlarmClassStatusTextActiveTextInfos));
                if (typeof(AlarmClass).GetProperty(nameof(AlarmClass.StatusTextActiveAcknowledgeTextInfos)).IsSupportedByBoth(alarmClassObject.DbInfo))
                    alarmClassObject.AddTextInfoCompareObject(new CompareTextInfos(systemLeft, systemRight, alarmClassLeft, alarmClasssRight, nameof(AlarmClass.StatusTextActiveAcknowledge), c => (c as AlarmClass)?.StatusTextActiveAcknowledgeTextInfos, (c, o, s, v) => { (o as AlarmClass).StatusTextActiveAcknowledgeTextInfos = (IEnumerable<TextInfo>)v; }, alarmClassObject, CompareObjectType.AlarmClassStatusTextActiveAcknowledgeTextInfos));
                // The label here is a string literal. Its casing, "Inactive", differs from the
                // property name StatusTextInActive, so renaming the property does not change this
                // label.
                if (typeof(AlarmClass).GetProperty(nameof(AlarmClass.StatusTextInActiveTextInfos)).IsSupportedByBoth(alarmClassObject.DbInfo))
                    alarmClassObject.AddTextInfoCompareObject(new CompareTextInfos(systemLeft, systemRight, alarmClassLeft, alarmClasssRight, "StatusTextInactive", c => (c as AlarmClass)?.StatusTextInActiveTextInfos, (c, o, s, v) => { (o as AlarmClass).StatusTextInActiveTextInfos = (IEnumerable<TextInfo>)v; }, alarmClassObject, CompareObjectType.AlarmClassStatusTextInActiveTextInfos));
                if (typeof(AlarmClass).GetProperty(nameof(AlarmClass.StatusTextInActiveAcknowledgeTextInfos)).IsSupportedByBoth(alarmClassObject.DbInfo))
                    alarmClassObject.AddTextInfoCompareObject(new CompareTextInfos(systemLeft, systemRight, alarmClassLeft, alarmClasssRight, "StatusTextInactiveAcknowledge", c => (c as AlarmClass)?.StatusTextInActiveAcknowledgeTextInfos, (c, o, s, v) => { (o as AlarmClass).StatusTextInActiveAcknowledgeTextInfos = (IEnumerable<TextInfo>)v; }, alarmClassObject, CompareObjectType.AlarmClassStatusTextInActiveAcknowledgeTextInfos));

                // The object is added only after its TextInfo comparisons are attached.
                childContainer.AddObject(alarmClassObject);
            }            
            return childContainer;
        }

        /// <summary>
        /// The configuration is a single object per side, so no pairing is needed. The two
        /// configurations themselves become the container's left and right objects.
        /// </summary>
        private CompareContainer CompareConfiguration(CompareContainer parent)
        {
            if (!typeof(AlarmConfiguration).IsSupportedByBoth(parent.DbInfo))
                return null;

            var configLeft = systemLeft.GetAlarmConfiguartion();
            var configRight = systemRight.GetAlarmConfiguartion();

            CompareContainer childContainer = new CompareContainer(systemLeft, systemRight, configLeft, configRight, null, parent, CompareObjectType.AlarmSystemConfiguration);
            // The free parameter definitions hang below the configuration container, and the null
            // case follows the same rule as above.
            childContainer.AddContainer(CompareConfigFreeParameters(childContainer));

            return childContainer;
        }

        /// <summary>
        /// Compares the free parameter definitions of the configuration as flat objects matched by
        /// Name. These are the definitions, not the per-alarm values compared in
        /// CompareAlarmFreeParameters.
        /// </summary>
        private CompareContainer CompareConfigFreeParameters(CompareContainer parent)
        {
            if (!typeof(AlarmFreeParameter).IsSupportedByBoth(parent.DbInfo))
                return null;

            var freeParamConfigsLeft = systemLeft.GetAlarmFreeParameters().ThisOrEmpty();
            var freeParamConfigsRight = systemRight.GetAlarmFreeParameters().ThisOrEmpty();


            CompareContainer freeParameterConfigContainer = new CompareContainer(systemLeft, systemRight, Dummy.Default, Dummy.Default, null, parent, CompareObjectType.FreeParameterConfigs);
            // Sequential comparison

            IEnumerable<CompareObject> compareObjects = freeParamConfigsLeft.CreateChildObjects(freeParamConfigsRight, fp => (fp.Name), freeParameterConfigContainer, CompareObjectType.AlarmFreeParameter);
            freeParameterConfigContainer.AddObjects(compareObjects);
            
            return freeParameterConfigContainer;
        }
        #endregion
    }
}
