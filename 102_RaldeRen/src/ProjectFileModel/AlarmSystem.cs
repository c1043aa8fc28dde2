/*
 * Holds the alarm part of a project model: an AlarmSystem owns an alarm configuration, a storage
 * handler configuration and four lazily created collections of alarm classes, value alarm types,
 * bit-block alarm types and alarm groups. Value and bit-block alarm types each own a lazily
 * created collection of alarms. Children are linked to their owner through SetParent or by passing
 * the owner to a collection constructor, so names and localizable keys can be built from the
 * parent chain. TryGetHierarchicalItemByLocalizableName works in the other direction: it matches a
 * localizable key's prefix and searches the matching collection. Renames call NameHasChanged with
 * the name read before the change.
 */
using System;
using RaldeRen.ProjectFileModel.Internals;

namespace RaldeRen.ProjectFileModel
{
    public class AlarmSystem : SystemBase
    {
        /// <summary>
        /// Key looked up in ProjectFile.Settings to override the storage handler name.
        /// DefaultStorageHandlerName is used when the key is absent.
        /// </summary>
        public const string StorageHandlerConfigurationNameSettings = "AlarmSystem.StorageHandlerConfiguration.Name";
        public const string DefaultStorageHandlerName = "Alarms";

        AlarmConfig alarmConfig;
        IStorageHandlerConfiguration storageHandlerConfiguration;
        AlarmClassCollection alarmClasses;
        ValueAlarmTypeCollection valueAlarmTypes;
        BitBlockAlarmTypeCollection bitBlockAlarmTypes;
        AlarmGroupCollection alarmGroups;

        /// <summary>
        /// Returns ToString of the settings value when the key exists, so a non-string setting
        /// still yields text. When the key is missing it returns "Alarms".
        /// </summary>
        public static string GetDefaultStorageHandlerName()
        {
            object alarmName;
            if (!ProjectFile.Settings.TryGetValue(StorageHandlerConfigurationNameSettings, out alarmName))
                return DefaultStorageHandlerName;

            return alarmName.ToString();
        }

        /// <summary>
        /// Both assignments run their setters. The storage handler setter renames the new
        /// HistoricalFileStorageHandlerConfiguration from its constructor default "StorageHandler"
        /// to GetDefaultStorageHandlerName(), for example "Alarms" when no setting exists.
        /// </summary>
        public AlarmSystem()
        {
            Config = new AlarmConfig();
            StorageHandlerConfiguration = new HistoricalFileStorageHandlerConfiguration();
        }

        public AlarmConfig Config
        {
            // A null value clears the field without a parent link. A non-null value is parented to
            // this system under the property name "Config".
            get => alarmConfig; set { alarmConfig = value; alarmConfig?.SetParent(this, nameof(Config)); }
        }

        public IStorageHandlerConfiguration StorageHandlerConfiguration
        {
            get => storageHandlerConfiguration;
            // A historical configuration assigned here has its Name overwritten with the default
            // storage handler name, so any name set on it beforehand is lost. Other
            // IStorageHandlerConfiguration types keep their own names. Null is stored without
            // further action.
            set
            {
                storageHandlerConfiguration = value;
                if (storageHandlerConfiguration != null)
                {
                    storageHandlerConfiguration.SetParent(this, nameof(StorageHandlerConfiguration));
                    if (StorageHandlerConfiguration is HistoricalStorageHandlerConfigurationBase historicalConfiguration)
                        historicalConfiguration.Name = GetDefaultStorageHandlerName();
                }
            }
        }

        /// <summary>
        /// Created on first read with this system as parent, so the getter never returns null. The
        /// three collections below follow the same pattern.
        /// </summary>
        public AlarmClassCollection AlarmClasses
        {
            get
            {
                if (alarmClasses == null)
                    alarmClasses = new AlarmClassCollection(this);
                return alarmClasses;
            }
        }

        public ValueAlarmTypeCollection ValueAlarmTypes
        {
            get
            {
                if (valueAlarmTypes == null)
                    valueAlarmTypes = new ValueAlarmTypeCollection(this, nameof(ValueAlarmTypes));
                return valueAlarmTypes;
            }
        }

        public BitBlockAlarmTypeCollection BitBlockAlarmTypes
        {
            get
            {
                if (bitBlockAlarmTypes == null)
                    bitBlockAlarmTypes = new BitBlockAlarmTypeCollection(this, nameof(BitBlockAlarmTypes));
                return bitBlockAlarmTypes;
            }
        }

        public AlarmGroupCollection AlarmGroups
        {
            get
            {
                if (alarmGroups == null)
                    alarmGroups = new AlarmGroupCollection(this);
                return alarmGroups;
            }
        }

        /// <summary>
        /// Resolves a localizable key to an item and returns false with a null item when nothing
        /// matches. The key must not be null, because StartsWith is called on it first. Prefixes
        /// are tried in a fixed order, and the first one that TryGetFullName or TryGetGroupAndName
        /// accepts decides the result. Later prefixes are not tried, even if that lookup finds
        /// nothing.
        /// </summary>
        public override bool TryGetHierarchicalItemByLocalizableName(string localizableKey, out IHierarchicalItem hierarchicalItem)
        {
            hierarchicalItem = null;
            if (!localizableKey.StartsWith("@AlarmSystem"))
                return false;

            if (localizableKey.TryGetFullName("@AlarmSystem.Alarms.", out var relativeKey))
            {
                // Alarms are searched by full name through nested groups, descending via each
                // group's AlarmGroups and matching entries in its Alarms.
                hierarchicalItem = AlarmGroups.FindHierarchicalItemByFullName(relativeKey,
                    grp => grp.AlarmGroups, grp => grp.Alarms);
                return hierarchicalItem != null;
            }
            if (localizableKey.TryGetFullName("@AlarmSystem.Classes.", out relativeKey))
            {
                // Only the first dot-separated segment names the class. For example, a relative
                // key "Fault.Text" looks up "Fault" and ignores the rest.
                var parts = relativeKey.Split('.');
                if (parts.Length >= 1)
                    hierarchicalItem = AlarmClasses.GetValueOrDefault(parts[0]);

                return hierarchicalItem != null;
            }
            if (localizableKey.TryGetFullName("@AlarmSystem.Groups.", out relativeKey))
            {
                // Group keys are matched against groups only, without looking at the alarms inside
                // them.
                hierarchicalItem = AlarmGroups.FindHierarchicalGroupByFullName(relativeKey, grp => grp.AlarmGroups);
                return hierarchicalItem != null;
            }
            // Item1 names the bit-block alarm type and Item2, after TrimSuffix, the bit within it.
            // A missing type yields null through the null-conditional chain, so the method returns
            // false.
            if (localizableKey.TryGetGroupAndName("@AlarmSystem.BitBlockTypes.",
                out var groupAndName))
            {
                var bitBlockType = BitBlockAlarmTypes.GetValueOrDefault(groupAndName.Item1);
                hierarchicalItem = bitBlockType?.Bits?.GetValueOrDefault(groupAndName.Item2.TrimSuffix());
                return hierarchicalItem != null;
            }

            // Same two-step lookup as for bit blocks, applied to value alarm types and their
            // Values.
            if (localizableKey.TryGetGroupAndName("@AlarmSystem.ValueTypes.",
                out groupAndName))
            {
                var valueType = ValueAlarmTypes.GetValueOrDefault(groupAndName.Item1);
                hierarchicalItem = valueType?.Values?.GetValueOrDefault(groupAndName.Item2.TrimSuffix());
                return hierarchicalItem != null;
            }

            return false;
        }
    }


    /// <summary>
    /// Collection of merge modes owned by an alarm type, registered under the
    /// AttachedParameterMergeModes property name.
    /// </summary>
    public class AttachedParameterMergeModeCollection : HierarchicalCollection<AlarmTypeBase, AttachedParameterMergeModeBase>
    {
        public AttachedParameterMergeModeCollection(AlarmTypeBase parent)
            : base(parent, nameof(AlarmTypeBase.AttachedParameterMergeModes))
        {
        }
    }


    /// <summary>
    /// Merge mode entry whose identifying name is its ParameterName.
    /// </summary>
    public abstract class AttachedParameterMergeModeBase : ParameterlessItemDefinitionBase<AlarmTypeBase>
    {
        string parameterName;
        public string ParameterName
        {
            get => parameterName;
            // GetName is read before the field changes so that NameHasChanged receives the
            // previous name. Reading it afterwards would report the new name as the old one. Every
            // Name setter in this file follows this order.
            set
            {
                var oldName = GetName();
                parameterName = value;
                this.NameHasChanged(oldName);
            }
        }

        public override string GetName()
        {
            return ParameterName;
        }
    }

    /// <summary>
    /// Merge mode for value-typed attached parameters, chosen from AlarmTypeValueParameterMode.
    /// </summary>
    public class AttachedParameterValueMergeMode : AttachedParameterMergeModeBase
    {
        public AlarmTypeValueParameterMode Mode { get; set; }
    }

    /// <summary>
    /// Merge mode for text attached parameters, chosen from AlarmTypeStringParameterMode.
    /// </summary>
    public class AttachedParameterTextMergeMode : AttachedParameterMergeModeBase
    {
        public AlarmTypeStringParameterMode Mode { get; set; }
    }





    /// <summary>
    /// Definition shared by value and bit-block alarm types. It holds a name, a default assignment,
    /// per-parameter modes and a lazily created merge mode collection, and it is owned by an
    /// AlarmSystem.
    /// </summary>
    public abstract class AlarmTypeBase : ItemDefinitionBase<AlarmSystem>
    {
        string name;
        AttachedParameterMergeModeCollection attachedParameterMergeModes;

        /// <summary>
        /// Defaults to taking the alarm class from the alarm type definition.
        /// </summary>
        public AlarmClassMode AlarmClassMode { get; set; } = AlarmClassMode.UseAlarmTypeDefinition;

        public AlarmTypeBase()
        {
        }

        public string Name
        {
            get => name;
            set
            {
                var oldName = GetName();
                name = value;
                this.NameHasChanged(oldName);
            }
        }

        public string DefaultAssignment { get; set; }

        public AlarmTypeValueParameterMode PriorityMode { get; set; }
        public AlarmTypeStringParameterMode TextMode { get; set; }
        public AlarmTypeStringParameterMode NameMode { get; set; }
        public AttachedParameterMergeModeCollection AttachedParameterMergeModes
        {
            get
            {
                if (attachedParameterMergeModes == null)
                    attachedParameterMergeModes = new AttachedParameterMergeModeCollection(this);
                return attachedParameterMergeModes;
            }
        }

        public AlarmTypeStringParameterMode StateVariableMode { get; set; }

        public AlarmTypeStringParameterMode AcknowledgeVariableMode { get; set; }

        public override string GetName()
        {
            return Name;
        }

        public string LocalizableName
        {
            get
            {
                return "@AlarmSystem.ValueTypes." + GetName();
            }
        }
    }

    /// <summary>
    /// Alarm type whose alarms are told apart by a numeric Value and kept in a lazily created
    /// Values collection. A ResetMode is stored alongside them.
    /// </summary>
    public class ValueAlarmType : AlarmTypeBase
    {
        private ValueAlarmCollection values;
        public ValueAlarmType()
        {
        }
        public ValueAlarmCollection Values
        {
            get
            {
                if (values == null)
                    values = new ValueAlarmCollection(this);
                return values;
            }
        }

        public ResetMode ResetMode { get; set; }
    }

    /// <summary>
    /// The constructor is internal, so only code in this assembly, such as ValueAlarmType.Values,
    /// creates the collection.
    /// </summary>
    public class ValueAlarmCollection : HierarchicalCollection<ValueAlarmType, ValueAlarm>
    {
        internal ValueAlarmCollection(ValueAlarmType parent) : base(parent, nameof(ValueAlarmType.Values))
        {
        }
    }

    /// <summary>
    /// One alarm of a value alarm type. It holds its class, priority, state and acknowledge
    /// variable bindings and an enabled flag, and its localizable keys derive from its full name in
    /// the hierarchy.
    /// </summary>
    public class ValueAlarm : LocalizableItemDefinitionBase<ValueAlarmType>, IAlarmTypeItem
    {
        string name;
        public ValueAlarm()
        {
        }


        public string Name
        {
            get => name;
            set
            {
                var oldName = GetName();
                name = value;
                this.NameHasChanged(oldName);
            }
        }

        public int Value { get; set; }

        public string ClassName { get; set; }

        public int Priority { get; set; }

        public string StateVariableFullName { get; set; }

        public byte StateVariableBitNumber { get; set; }

        public string AcknowledgeVariableFullName { get; set; }

        public byte AcknowledgeVariableBitNumber { get; set; }

        public bool Enabled { get; set; }

        public override string GetName()
        {
            return Name;
        }
        public string LocalizableText
        {
            get
            {
                return "@AlarmSystem.ValueTypes." + this.GetFullName() + "Text";
            }
        }

        /// <summary>
        /// Converted from LocalizableText through the base class GetServerTextId.
        /// </summary>
        public string TextId => GetServerTextId(LocalizableText);

        protected override string GetLocalizableName()
        {
            return "@AlarmSystem.ValueTypes." + this.GetFullName();
        }
    }




    /// <summary>
    /// Alarm type whose alarms are individual bits, held in a lazily created Bits collection.
    /// </summary>
    public class BitBlockAlarmType : AlarmTypeBase
    {
        private BitBlockAlarmCollection bits;
        public BitBlockAlarmType()
        {
        }
        public BitBlockAlarmCollection Bits
        {
            get
            {
                if (bits == null)
                    bits = new BitBlockAlarmCollection(this);
                return bits;
            }
        }
    }

    /// <summary>
    /// The internal constructor limits creation to this assembly, such as BitBlockAlarmType.Bits.
    /// </summary>
    public class BitBlockAlarmCollection : HierarchicalCollection<BitBlockAlarmType, BitBlockAlarm>
    {
        internal BitBlockAlarmCollection(BitBlockAlarmType parent) : base(parent, nameof(BitBlockAlarmType.Bits))
        {
        }
    }

    /// <summary>
    /// One bit of a bit-block alarm type. Besides the fields it shares with ValueAlarm, it carries
    /// BitNumber and LowActive.
    /// </summary>
    public class BitBlockAlarm : LocalizableItemDefinitionBase<BitBlockAlarmType>, IAlarmTypeItem
    {
        string name;
        public string Name
        {
            get => name;
            set
            {
                var oldName = GetName();
                name = value;
                this.NameHasChanged(oldName);
            }
        }

        public string ClassName { get; set; }

        public int Priority { get; set; }

        public string StateVariableFullName { get; set; }

        public byte StateVariableBitNumber { get; set; }

        public string AcknowledgeVariableFullName { get; set; }

        public byte AcknowledgeVariableBitNumber { get; set; }

        public bool Enabled { get; set; }



        public int BitNumber { get; set; }

        public bool LowActive { get; set; }

        public override string GetName()
        {
            return Name;
        }


        public string LocalizableText
        {
            get
            {
                return "@AlarmSystem.BitBlockTypes." + this.GetFullName() + "Text";
            }
        }


        public string TextId => GetServerTextId(LocalizableText);

        protected override string GetLocalizableName()
        {
            return "@AlarmSystem.BitBlockTypes." + this.GetFullName();
        }
    }
}
