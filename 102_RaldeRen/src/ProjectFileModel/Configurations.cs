/*
 * Defines the configuration objects that hang under a project system: client settings, global
 * project metadata, and named multi-server system groups. ClientConfig and
 * MultipleServerSystemConfig each own a child collection that is created on first read and takes
 * the owner as its parent. The constructors set the non-default starting values, and any property
 * they leave out starts at its type default: false, zero or null. The type aliases at the top only
 * rename built-in types and change no behavior.
 */
using System;
using int32 = System.Int32;
using uint32 = System.UInt32;
using bool_t = System.Boolean;
using time_t = System.Int32;
using uint64 = System.UInt64;
using String = System.String;

namespace RaldeRen.ProjectFileModel
{

#region Class CLIENTCONFIG

    public class ClientConfig : Internals.ConfigurationBase<ProjectSystem>
    {
        /// <summary>
        /// Backing field for ServerProjectConfigs; it stays null until the getter first runs.
        /// </summary>
        private ServerProjectConfigCollection serverProjectConfigs;
        private MultipleServerSystemConfigCollection multipleServerSystemConfigs;

        /// <summary>
        /// Sets the non-default starting values, including a 2 s server start delay, a 300 ms blink
        /// cycle and a 3 s alarm line toggle. DefaultServerName is not set here, so it starts as
        /// null rather than as DEFAULT_SERVER_NAME.
        /// </summary>
        public ClientConfig()
        {
            EventLogMaxSize = 1000000;
            EventLogFlags = 0xFFFF;
            EventLogClearOnStartup = true;
            ClientAccessMode = ClientAccessMode.Full;
            CurrentLcid = 1031;
            EventViewFlags = 0xffff;
            EventViewPosition = EventViewPosition.CenterVCenter;
            ServerStartDelay = TimeSpan.FromSeconds(2);
            BlinkCycle = TimeSpan.FromMilliseconds(300);
            ToggleAlarmLineCycle = TimeSpan.FromSeconds(3);
            SwitchMarkupXmlLanguage = true;
            RunSingleAsClientServer = false;
        }

        public int32 EventLogMaxSize { get; set; }

        public String EventLogPath { get; set; }

        public uint64 EventLogFlags { get; set; }

        public bool_t EventLogClearOnStartup { get; set; }

        public bool_t EatsF1 { get; set; }

        public bool_t EatsF10 { get; set; }

        public bool_t RunSingleAsClientServer { get; set; }

        public bool_t EventViewDisabled { get; set; }

        public uint64 EventViewFlags { get; set; }

        public EventViewPosition EventViewPosition { get; set; }


        public bool_t EventViewTopmost { get; set; }

        public ClientAccessMode ClientAccessMode { get; set; }

        public int32 CurrentLcid { get; set; }

        public TimeSpan ServerStartDelay { get; set; }

        public TimeSpan BlinkCycle { get; set; }

        public TimeSpan ToggleAlarmLineCycle { get; set; }

        public bool_t TopAlarmToggleNormal { get; set; }

        public bool_t UnitConversionInTexts { get; set; }

        public bool_t SybeRenDefaultBorderStyle { get; set; }

        public bool_t OptimizedItemActivation { get; set; }

        public bool_t PropertyBindingEvaluatesQuality { get; set; }

        public bool_t DeferredActivationEnabled { get; set; }

        public bool_t KeepViewsLoaded { get; set; }

        public bool_t SingleInstanceApplication { get; set; }

        public bool_t SwitchMarkupXmlLanguage { get; set; }

        [Obsolete]
        public int32 DebugLevel { get; set; }

        /// <summary>
        /// The collection is created on first read with this config as its parent and then cached,
        /// so every read returns the same instance. There is no setter, so it can be neither
        /// replaced nor cleared.
        /// </summary>
        public ServerProjectConfigCollection ServerProjectConfigs
        {
            get => serverProjectConfigs ?? (serverProjectConfigs = new ServerProjectConfigCollection(this));
        }

        public bool_t MultipleServerEnabled { get; set; }

        public String DefaultServerName { get; set; }

        public bool_t UseDefaultServerNameAsPrefix { get; set; }

        /// <summary>
        /// Unlike ServerProjectConfigs this property has a setter. Assigning null makes the next
        /// read build a fresh empty collection parented to this config, while an assigned
        /// collection is stored as given.
        /// </summary>
        public MultipleServerSystemConfigCollection MultipleServerSystemConfigs
        {
            get => multipleServerSystemConfigs ?? (multipleServerSystemConfigs = new MultipleServerSystemConfigCollection(this));
            set => multipleServerSystemConfigs = value;
        }

        /// <summary>
        /// A shared constant; no code here copies it into DefaultServerName.
        /// </summary>
        public static readonly String DEFAULT_SERVER_NAME = "Server1";
    }

#endregion

#region Class GLOBALPREFS

    public class GlobalConfig : Internals.ConfigurationBase<ProjectSystem>
    {
        /// <summary>
        /// Most string metadata starts as an empty string. Developer, Customer, Comment,
        /// ProjectVersion, RuntimeType and ProductType are not set here and start as null.
        /// </summary>
        public GlobalConfig()
        {
            Lcid = 0;

            ProjectType = String.Empty;
            UIType = String.Empty;

            DateCreated = String.Empty;
            DateLastModified = String.Empty;
            DesignerProject = String.Empty;
            DesignerType = String.Empty;
            DBVersion = String.Empty;
            UserTemplate = String.Empty;
            RaldeRenVersion = String.Empty;
            ProjectTemplate = String.Empty;

            Licensee = String.Empty;
            LicenseKey = String.Empty;
            PlugInSupportOption = String.Empty;
            VendorID = String.Empty;

            StoreLanguagesExplicit = false;
        }

        public int32 Lcid { get; set; }

        public String ProjectType { get; set; }

        public String UIType { get; set; }


        public String DateCreated { get; set; }

        public String DateLastModified { get; set; }

        public String DesignerProject { get; set; }

        public String DesignerType { get; set; }

        public String DBVersion { get; set; }

        public String UserTemplate { get; set; }

        public String RaldeRenVersion { get; set; }

        public String ProjectTemplate { get; set; }

        public String Developer { get; set; }

        public String Customer { get; set; }

        public String Comment { get; set; }


        public String ProjectVersion { get; set; }

        public String PlugInSupportOption { get; set; }

        public String Licensee { get; set; }

        public String LicenseKey { get; set; }

        public String VendorID { get; set; }

        [Obsolete]
        public String RuntimeType { get; set; }
        [Obsolete]
        public String ProductType { get; set; }
        /// <summary>
        /// DefaultLcid and StartupLcid are nullable, so null means no language was chosen. The
        /// non-nullable DeveloperLcid, DesignLcid and HistoryLcid start at 0.
        /// </summary>
        public int32? DefaultLcid { get; set; }

        public int32 DeveloperLcid { get; set; }

        public int32 DesignLcid { get; set; }

        public int32? StartupLcid { get; set; }

        public int32 HistoryLcid { get; set; }

        public bool_t StoreLanguagesExplicit { get; set; }

        public ServerManagerRuntimeHandling ServerManagerRuntimeHandling { get; set; }
        
    }

#endregion

#region Class MULTISERVERConfig

    public class MultipleServerSystemConfig : Internals.ConfigurationBase<ClientConfig>
    {
        public string SystemName { get; set; }
        public string DefaultServerName { get; set; }

        private System.Collections.Generic.List<String> serverNames;
        /// <summary>
        /// A read never returns null. A null list, whether never set or assigned, is replaced by a
        /// new empty list on the next read.
        /// </summary>
        public System.Collections.Generic.List<String> ServerNames
        {
            get => serverNames ?? (serverNames = new System.Collections.Generic.List<string>());
            set => serverNames = value;
        }

        /// <summary>
        /// A system group is named in the hierarchy by its SystemName, not by its
        /// DefaultServerName.
        /// </summary>
        public override string GetName()
        {
            return SystemName;
        }

    }

#endregion
}
