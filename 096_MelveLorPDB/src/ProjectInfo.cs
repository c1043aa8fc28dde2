using System;
using System.Diagnostics;
using System.IO;
using System.Xml;

using SybeRen.PDB;
using SybeRen.PDB.AccessHelper;
using SybeRen.PDB.Global.Helper;
using MelveLor.PDB.Helper;

namespace MelveLor.PDB
{
    /// <summary>
    /// Reads the Global section of a project file once, at construction, and holds it as read-only
    /// values. The file format is detected from content, not extension: Access database, XML with a
    /// Global element, or otherwise XAML.
    /// </summary>
    internal class ProjectInfo : IProjectInfo, IDevelopmentProjectInfo
    {
        #region Fields (19)

        private string _sName, _sVersion, _sPath, _sVwnFileFullName;
        private ProductTypes _productType;
        private ProjectTypes _projectType;
        private FrameworkTypes _frameworkType;
        private DatabaseTypes _databaseType;
        int _iInstallationLCID;
        private String _sDBVersion;
        private string _sProjectTemplate;
        private DesignerTypes _sDesignerType;
        private string _sDesignerProject;
        private string _sUserTemplate;
        private int _iDeveloperLCID;
        private string _sDateCreated;
        private string _sDateLastModified;
        private string _sProjectVersion;
        private string _sCustomer;
        private string _sDeveloper;
        private string _sComment;
        private UITypes _uiType = UITypes.None;
        private PlugInSupportOptions _plugInSupportOption = PlugInSupportOptions.Disabled;

        private bool _projectFileIsReadOnly = true;

        #endregion Fields

        #region Constructors (2)

        /// <summary>
        /// If the file does not exist, nothing is read and the instance stays incomplete, so
        /// IsComplete returns false.
        /// </summary>
        public ProjectInfo(string strVwnFileFullName)
        {
            this._sVwnFileFullName = strVwnFileFullName;
            this._sPath = Path.GetDirectoryName(_sVwnFileFullName);
            this._iInstallationLCID = RaldeRenInfoHelper.RaldeRenInfo.Culture.LCID;
            this._projectFileIsReadOnly = ProjectFileHelper.IsProjectFileReadOnly(_sVwnFileFullName);
            ReadProjectInfoFromUnkownDB();
        }

        /// <summary>
        /// Only name, path and project type are taken from the source; the file name is rebuilt as
        /// path, separator, name plus ".vw7" and everything else is re-read from that file,
        /// overwriting the copied project type.
        /// </summary>
        [DebuggerStepThrough]
        public ProjectInfo(IProjectInfo projectInfo)
        {
            _sName = projectInfo.ProjectName;
            _sPath = projectInfo.ProjectPath;
            _projectType = projectInfo.ProjectType;
            _frameworkType = FrameworkTypes.DotNet;
            _iInstallationLCID = RaldeRenInfoHelper.RaldeRenInfo.Culture.LCID;
            // For example, path "C:\Prj" and name "Plant" give "C:\Prj\Plant.vw7".
            this._sVwnFileFullName = projectInfo.ProjectPath + Path.DirectorySeparatorChar + projectInfo.ProjectName + ".vw7";
            this._projectFileIsReadOnly = ProjectFileHelper.IsProjectFileReadOnly(_sVwnFileFullName);
            ReadProjectInfoFromUnkownDB();
        }

        #endregion Constructors

        #region Properties (26)

        internal bool ProjectFileIsReadOnly
        {
            get { return _projectFileIsReadOnly; }
        }

        /// <summary>
        /// Retrieves the language Code ID of the installation language
        /// </summary>
        public int LCID
        {
            get { return _iInstallationLCID; }
        }

        /// <summary>
        /// Returns the product type as <see cref="ProductTypes"/> value.
        /// </summary>
        /// <seealso cref="ProductTypes" />
        /// <seealso cref="ProjectTypes" />
        public ProductTypes ProductType
        {
            get
            {
                return _productType;
            }
        }

        /// <summary>
        /// Returns the project name of the RaldeRen.NET project.
        /// </summary>
        /// <returns>The project name of the opened project.</returns>
        public string ProjectName
        {
            get
            {
                return _sName;
            }
        }

        /// <summary>
        /// Retrieves the project path of the RaldeRen.NET project.
        /// </summary>
        public string ProjectPath
        {
            get
            {
                return _sPath;
            }
        }

        /// <summary>
        /// Returns the <see cref="ProjectTypes" /> of the actual loaded project.
        /// </summary>
        /// <seealso cref="ProjectTypes" />
        public ProjectTypes ProjectType
        {
            get
            {
                return _projectType;
            }
        }

        /// <summary>
        /// Provides the <see cref="FrameworkTypes" /> of the actual loaded project.
        /// </summary>
        public FrameworkTypes FrameworkType
        {
            get { return _frameworkType; }
        }

        /// <summary>
        /// Provides the <see cref="DatabaseTypes" /> of the actual loaded project.
        /// </summary>
        public DatabaseTypes DatabaseType
        {
            get { return _databaseType; }
        }

        /// <summary>
        /// Gets the RaldeRen version stored in the project file.
        /// </summary>
        /// <value>The RaldeRen version.</value>
        public string Version
        {
            get { return _sVersion; }
        }

        public String DBVersion
        {
            get { return _sDBVersion; }

        }

        /// <summary>
        /// Gets the template of the project.
        /// </summary>
        public string ProjectTemplate
        {
            get { return _sProjectTemplate; }
        }

        /// <summary>
        /// Retrieves the designer type of the RaldeRen.NET project.
        /// </summary>
        public DesignerTypes DesignerType
        {
            get { return _sDesignerType; }
        }

        /// <summary>
        /// Gets the project name of the designer project.
        /// </summary>
        public string DesignerProject
        {
            get { return _sDesignerProject; }
        }

        /// <summary>
        /// Retrieves the user template of the project.
        /// </summary>
        public string UserTemplate
        {
            get { return _sUserTemplate; }
        }

        /// <summary>
        /// Retrieves the language Code ID representing the project language
        /// </summary>
        public int DeveloperLCID
        {
            get { return _iDeveloperLCID; }
        }

        /// <summary>
        /// Returns the date when the project was created.
        /// </summary>
        public string DateCreated
        {
            get { return _sDateCreated; }
        }

        /// <summary>
        /// Returns the date when the project was changed the last time.
        /// </summary>
        public string DateLastModified
        {
            get { return _sDateLastModified; }
        }

        /// <summary>
        /// Gets the project version string of the RaldeRen.NET project.
        /// </summary>
        public string ProjectVersion
        {
            get { return _sProjectVersion; }
        }

        /// <summary>
        /// Gets the contract partner for which the project was developed.
        /// </summary>
        /// <value>The customer.</value>
        public string Customer
        {
            get { return _sCustomer; }
        }

        /// <summary>
        /// Gets the developer of the project.
        /// </summary>
        /// <value>The developer.</value>
        public string Developer
        {
            get { return _sDeveloper; }
        }

        /// <summary>
        /// Returns the user comment of the RaldeRen.NET project.
        /// </summary>
        public string Comment
        {
            get { return _sComment; }
        }

        /// <summary>
        /// Gets the type of UI the project is been made for.
        /// </summary>
        public UITypes UIType
        {
            get { return _uiType; }
        }

        /// <summary>
        /// Gets the plug in support option for this project. Only valid for PlugIns.
        /// </summary>
        public PlugInSupportOptions PlugInSupportOption
        {
            get { return _plugInSupportOption; }
        }

        #endregion Properties

        #region Methods (5)

        /// <summary>
        /// Equality uses only name and RaldeRen version, so two files with the same pair count as
        /// the same project; Provider keys its caches on this.
        /// </summary>
        public override bool Equals(object obj)
        {
            ProjectInfo info = obj as ProjectInfo;
            if (info == null) { return false; }
            if (_sName == info._sName && _sVersion == info._sVersion) { return true; }
            return false;
        }

        /// <summary>
        /// Must stay consistent with Equals. Throws if name or version is null, which only complete
        /// instances avoid, so only complete ones may be used as dictionary keys.
        /// </summary>
        public override int GetHashCode()
        {
            return _sName.GetHashCode() ^ _sVersion.GetHashCode();
        }

        public override string ToString()
        {
            return "ProjectName = " + _sName + ";ProjectVersion = " + _sVersion;
        }

        /// <summary>
        /// Determines whether this instance contains all complete project info.
        /// </summary>
        /// <returns><c>true</c> if this instance is complete; otherwise, <c>false</c>.</returns>
        public bool IsComplete
        {
            get
            {
                // DeveloperLCID and the optional text fields are not checked; an empty string
                // counts as present here, only null fails.
                if ((_sName == null) ||
                    (_sVersion == null) ||
                    (_sPath == null) ||
                    (_sVwnFileFullName == null) ||
                    (_productType == ProductTypes.None) ||
                    (_projectType == ProjectTypes.None) ||
                    (_frameworkType == FrameworkTypes.None) ||
                    (_databaseType == DatabaseTypes.None) ||
                    (_iInstallationLCID == 0)
                    )
                {
                    return false;
                }
                return true;
            }
        }


        [DebuggerStepThrough]
        private void ReadProjectInfoFromUnkownDB()
        {
            // A missing file is not an error here; fields keep their defaults and the caller sees
            // an incomplete instance.
            if (File.Exists(_sVwnFileFullName))
            {
                Exception ex = null;
                if (RaldeRenInfoHelper.IsFileAccessDatabase(_sVwnFileFullName, out ex))
                {
                    // When the Access check reports an exception, nothing is read and the
                    // exception is rethrown below, so the constructor fails rather than returning
                    // a partial object.
                    if (ex == null)
                    {
                        ReadProjectInfoFromMdb();
                    }
                }
                else
                {
                    ReadProjectInfoFromXml();
                }

                if (ex != null)
                {
                    throw ex;
                }
            }
        }

        private void ReadProjectInfoFromXml()
        {
            using (XmlTextReader reader = new XmlTextReader(_sVwnFileFullName))
            {
                // External entity and DTD resolution is turned off, so reading the file fetches
                // nothing else.
                reader.XmlResolver = null;
                // XML without a Global element is treated as a XAML project file rather than as an
                // error.
                if (reader.ReadToFollowing("Global"))
                {
                    _productType = ProductTypesConverter.ChangeType(reader.GetAttribute("ProductType"));
                    _projectType = ProjectTypesConverter.ChangeType(reader.GetAttribute("ProjectType"));
                    _sVersion = reader.GetAttribute("MelveLorVersion");
                    _sName = reader.GetAttribute("ProjectName");
                    _sDBVersion = reader.GetAttribute("DBVersion");
                    _sProjectTemplate = reader.GetAttribute("ProjectTemplate");
                    _sDesignerType = DesignerTypesConverter.ChangeType(reader.GetAttribute("DesignerType"));
                    _sDesignerProject = reader.GetAttribute("DesignerProject");
                    _sUserTemplate = reader.GetAttribute("UserTemplate");
                    // Unlike the other two readers there is no default here: a missing or
                    // non-numeric LCID attribute throws.
                    _iDeveloperLCID = int.Parse(reader.GetAttribute("LCID"));
                    _sDateCreated = reader.GetAttribute("DateCreated");
                    _sDateLastModified = reader.GetAttribute("DateLastModified");
                    _sProjectVersion = reader.GetAttribute("ProjectVersion");
                    _sCustomer = reader.GetAttribute("Customer");
                    _sDeveloper = reader.GetAttribute("Developer");
                    _sComment = reader.GetAttribute("Comment");
                    _frameworkType = FrameworkTypes.DotNet;
                    _databaseType = DatabaseTypes.Xml;
                    _uiType = UITypesConverter.ChangeType(reader.GetAttribute("UIType"));
                    _plugInSupportOption = PlugInSupportOptionsConverter.ChangeType(reader.GetAttribute("PlugInSupportOption"));
                }
                else
                {
                    ReadProjectInfoFromXaml();
                }
            }
        }

        [DebuggerStepThrough]
        private void ReadProjectInfoFromMdb()
        {
            using (TcfgSystemHelper cfgSys = new TcfgSystemHelper(_sVwnFileFullName))
            {
                // Defaults to 1031 when the entry is absent; other entries default to an empty
                // string, which the converters receive as is.
                _iDeveloperLCID = int.Parse(cfgSys.GetValue("Global", "LCID", "1031"));
                _productType = ProductTypesConverter.ChangeType(cfgSys.GetValue("Global", "ProductType", ""));
                _projectType = ProjectTypesConverter.ChangeType(cfgSys.GetValue("Global", "ProjectType", ""));
                _sVersion = cfgSys.GetValue("Global", "MelveLorVersion", "");
                _sName = cfgSys.GetValue("Global", "ProjectName", "");
                _sDBVersion = cfgSys.GetValue("Global", "DBVersion", "");
                _sProjectTemplate = cfgSys.GetValue("Global", "ProjectTemplate", "");
                _sDesignerType = DesignerTypesConverter.ChangeType(cfgSys.GetValue("Global", "DesignerType", ""));
                _sDesignerProject = cfgSys.GetValue("Global", "DesignerProject", "");
                _sUserTemplate = cfgSys.GetValue("Global", "UserTemplate", "");
                _sDateCreated = cfgSys.GetValue("Global", "DateCreated", "");
                _sDateLastModified = cfgSys.GetValue("Global", "DateLastModified", "");
                _sProjectVersion = cfgSys.GetValue("Global", "ProjectVersion", "");
                _sCustomer = cfgSys.GetValue("Global", "Customer", "");
                _sDeveloper = cfgSys.GetValue("Global", "Developer", "");
                _sComment = cfgSys.GetValue("Global", "Comment", "");
                _uiType = UITypesConverter.ChangeType(cfgSys.GetValue("Global", "UIType", ""));
                _plugInSupportOption = PlugInSupportOptionsConverter.ChangeType(cfgSys.GetValue("Global", "PlugInSupportOption", ""));
            }

            // Set after the helper is disposed; these values come from the file format, not from
            // the stored entries.
            _frameworkType = FrameworkTypes.DotNet;
            _databaseType = DatabaseTypes.Mdb;
        }

        private void ReadProjectInfoFromXaml()
        {
            XamlFileReader reader = new XamlFileReader(_sVwnFileFullName);

            if (reader != null)
            {
                // A missing ProjectName falls back to the file name without extension, so
                // "Plant.vw7" gives "Plant".
                _sName = reader.GetGlobalConfigurationEntry("ProjectName", Path.GetFileNameWithoutExtension(_sVwnFileFullName));
                _productType = ProductTypesConverter.ChangeType(reader.GetGlobalConfigurationEntry("ProductType", "SybeRen"));
                _projectType = ProjectTypesConverter.ChangeType(reader.GetGlobalConfigurationEntry("ProjectType", "Single")); ;
                _sDesignerType = DesignerTypesConverter.ChangeType(reader.GetGlobalConfigurationEntry("DesignerType", "C#"));
                _sDesignerProject = reader.GetGlobalConfigurationEntry("DesignerProject", "");
                _sVersion = reader.GetGlobalConfigurationEntry("RaldeRenVersion", "7.0");
                _sDBVersion = reader.GetGlobalConfigurationEntry("DBVersion", "7.0.0.0");
                // A present but non-numeric LCID entry still throws, since only absence uses the
                // default.
                _iDeveloperLCID = int.Parse(reader.GetGlobalConfigurationEntry("LCID", "1031"));
                _sProjectTemplate = reader.GetGlobalConfigurationEntry("ProjectTemplate", "7.0.");
                _sUserTemplate = reader.GetGlobalConfigurationEntry("UserTemplate", "");
                _sDateCreated = reader.GetGlobalConfigurationEntry("DateCreated", "");
                _sDateLastModified = reader.GetGlobalConfigurationEntry("DateLastModified", "");
                _sProjectVersion = reader.GetGlobalConfigurationEntry("ProjectVersion", "");
                _sCustomer = reader.GetGlobalConfigurationEntry("Customer", "");
                _sDeveloper = reader.GetGlobalConfigurationEntry("Developer", "");
                _sComment = reader.GetGlobalConfigurationEntry("Comment", "");
                _frameworkType = FrameworkTypes.DotNet;
                _databaseType = DatabaseTypes.Xaml;
                _uiType = UITypesConverter.ChangeType(reader.GetGlobalConfigurationEntry("UIType", ""));
                _plugInSupportOption = PlugInSupportOptionsConverter.ChangeType(reader.GetGlobalConfigurationEntry("PlugInSupportOption", ""));
            }
        }

        #endregion Methods
    }
}
