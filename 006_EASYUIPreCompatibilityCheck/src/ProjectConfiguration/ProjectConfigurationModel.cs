/*
 * Maps the project configuration XML onto classes that XmlSerializer fills. The root holds one
 * ProjectGroup, which carries the project attributes and the Clients and Servers lists, and each
 * Server has Device, Communication and Features children. Properties marked XmlAttribute read
 * attributes; the rest read child elements named after the property. An absent element leaves its
 * property null and an absent attribute leaves the type's default, so readers must check each
 * level before going down.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace EASY.UI.PreCompatibilityCheck.ProjectConfiguration
{
    // XmlSerializer model of "<project>.Project.Configuration.xml":
    // <ProjectConfiguration><ProjectGroup NameOfProjectGroup=".." ...>
    //   <Clients><Client NameOfClient=".." ...><Settings DeviceWidth="800" DeviceHeight="480" /></Client></Clients>
    //   <Servers><Server NameOfServer=".." ...><Device TypeOfDevice="c550" ... /><Communication ..>..</Communication><Features>..</Features></Server></Servers>
    // </ProjectGroup></ProjectConfiguration>

    [XmlRoot("ProjectConfiguration")]
    public class ProjectConfigurationModel
    {
        /// <summary>
        /// XmlSerializer leaves this null when the root has no ProjectGroup element.
        /// </summary>
        public ProjectGroup ProjectGroup { get; set; }
    }

    public class ProjectGroup
    {
        /// <summary>
        /// XmlAttribute without a name reads the attribute spelled like the property.
        /// </summary>
        [XmlAttribute] public string NameOfProjectGroup { get; set; }
        [XmlAttribute] public string PathOfProjectGroup { get; set; }
        [XmlAttribute] public string DateOfProject { get; set; }
        [XmlAttribute] public string VersionOfRuntime { get; set; }
        [XmlAttribute] public string ProjectLanguage { get; set; }
        [XmlAttribute] public string ProjectLanguageName { get; set; }
        /// <summary>
        /// Clients and Servers are wrapper elements, and each is null when its element is absent.
        /// </summary>
        public Clients Clients { get; set; }
        public Servers Servers { get; set; }
    }

    public class Clients
    {
        /// <summary>
        /// XmlElement on a list reads repeated Client elements directly inside Clients; the
        /// initialized list stays empty when there are none.
        /// </summary>
        [XmlElement("Client")] public List<Client> ClientList { get; set; } = new List<Client>();
    }

    public class Client
    {
        [XmlAttribute] public string NameOfClient { get; set; }
        [XmlAttribute] public string NameOfServer { get; set; }
        [XmlAttribute] public string DisplayType { get; set; }
        [XmlAttribute] public string DeviceLayout { get; set; }
        [XmlAttribute] public string DeviceTheme { get; set; }
        [XmlAttribute] public string DeviceStyle { get; set; }
        [XmlAttribute] public string DesignerType { get; set; }
        [XmlAttribute] public string ProjectTemplate { get; set; }
        [XmlAttribute] public string UIType { get; set; }
        [XmlAttribute] public string Version { get; set; }
        [XmlAttribute] public string ProjectType { get; set; }
        public ClientSettings Settings { get; set; }
    }

    public class ClientSettings
    {
        /// <summary>
        /// A missing attribute leaves 0, and text that isn't an integer makes deserialization fail.
        /// </summary>
        [XmlAttribute] public int DeviceWidth { get; set; }
        [XmlAttribute] public int DeviceHeight { get; set; }
    }

    public class Servers
    {
        [XmlElement("Server")] public List<Server> ServerList { get; set; } = new List<Server>();
    }

    public class Server
    {
        [XmlAttribute] public string NameOfServer { get; set; }
        [XmlAttribute] public string ProjectTemplate { get; set; }
        [XmlAttribute] public string ProjectType { get; set; }
        public Device Device { get; set; }
        public Communication Communication { get; set; }
        public Features Features { get; set; }
    }

    public class Device
    {
        /// <summary>
        /// Bool attributes take XML boolean text: true, false, 1 or 0.
        /// </summary>
        [XmlAttribute] public bool IsVisible { get; set; }
        [XmlAttribute] public string TypeOfDevice { get; set; }
        [XmlAttribute] public string DescriptionFileName { get; set; }
        [XmlAttribute] public string RestrictionFileName { get; set; }
    }

    public class Communication
    {
        [XmlAttribute] public bool IsVisible { get; set; }
        [XmlAttribute] public bool IsAuthenticationActivated { get; set; }
        /// <summary>
        /// These are child elements named Offline and Online, after the property names.
        /// </summary>
        public OfflineCommunication Offline { get; set; }
        public OnlineCommunication Online { get; set; }
    }

    public class OfflineCommunication
    {
        [XmlAttribute] public bool Activate { get; set; }
        [XmlAttribute] public bool IsPLCDesignerInstalled { get; set; }
        [XmlAttribute] public bool IsSymbolProjectFileSelected { get; set; }
        [XmlAttribute] public bool PLCProjectExists { get; set; }
        [XmlAttribute] public string TypeOfOfflineFiles { get; set; }
    }

    public class OnlineCommunication
    {
        [XmlAttribute] public bool Activate { get; set; }
        /// <summary>
        /// Port is an int, so a missing Port reads as 0.
        /// </summary>
        [XmlAttribute] public int Port { get; set; }
    }

    public class Features
    {
        [XmlAttribute] public bool IsVisible { get; set; }
        public AlarmSystem AlarmSystem { get; set; }
        public SystemFeature RecipeSystem { get; set; }
        public SystemFeature LanguageSystem { get; set; }
        public SystemFeature TrendSystem { get; set; }
        public VariableSystem VariableSystem { get; set; }
        /// <summary>
        /// The only feature typed SystemFeatureWithVisibility directly; VariableSystem gets the
        /// same attributes by subclassing.
        /// </summary>
        public SystemFeatureWithVisibility FASTSystem { get; set; }
        public UserManagementSystem UserManagementSystem { get; set; }
    }

    public class SystemFeature
    {
        [XmlAttribute] public bool Activate { get; set; }
    }

    /// <summary>
    /// XmlSerializer includes inherited attributes, so this class reads both Activate and
    /// IsVisible.
    /// </summary>
    public class SystemFeatureWithVisibility : SystemFeature
    {
        [XmlAttribute] public bool IsVisible { get; set; }
    }

    /// <summary>
    /// Adds nothing to SystemFeature; only the type differs.
    /// </summary>
    public class AlarmSystem : SystemFeature
    {
    }

    public class VariableSystem : SystemFeatureWithVisibility
    {
    }

    public class UserManagementSystem : SystemFeature
    {
        [XmlAttribute] public bool AutoLogon { get; set; }
        [XmlAttribute] public bool CreateGuestAccount { get; set; }
        public PredefinedGroups PredefinedGroups { get; set; }
        public PredefinedUsers PredefinedUsers { get; set; }
    }

    public class PredefinedGroups
    {
        /// <summary>
        /// The text of each Group element becomes one string.
        /// </summary>
        [XmlElement("Group")] public List<string> Groups { get; set; } = new List<string>();
    }

    public class PredefinedUsers
    {
        /// <summary>
        /// Same shape as Groups, for User elements.
        /// </summary>
        [XmlElement("User")] public List<string> Users { get; set; } = new List<string>();
    }
}
