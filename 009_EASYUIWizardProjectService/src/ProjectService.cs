/*
 * Wraps a ProjectManagementService for a wizard. Its properties hold solution and project names,
 * paths, versions and selected templates, and its methods create, open and close solutions and
 * projects through that service. Most edit methods walk every loaded server project of the current
 * solution, have a ProviderServices instance write process data, users, alarms, texts or channel
 * settings, and save each project. Version and template lists come from the service and from
 * application settings, and SaveConfiguration stores the choices back. A further group compares
 * project and installed versions of process data and of the lanrovel-lib script files, to decide
 * whether a solution can be updated or is not supported.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using FAST.UI.LMH.Contracts;
using FAST.UI.LMH.Enums;
using FAST.UI.Logging.Contracts;
using FAST.UI.LXD.Contracts;
using Microsoft.Win32;
using RaldeRen.IDE.ProjectManagement;
using RaldeRen.IDE.ProjectManagement.Base;
using RaldeRen.IDE.ProjectManagement.Base.Enum;
using RaldeRen.IDE.ProjectManagement.Exceptions;
using RaldeRen.Provider;
using MelveLor;
using static System.String;
using EASY.UI.Wizard.ProjectService.Enumerations;
using EASY.UI.Wizard.ProjectService.Helper;
using EASY.UI.Wizard.ProjectService.Interfaces;
using EASY.UI.Wizard.ProjectService.Model;

namespace EASY.UI.Wizard.ProjectService
{
    /// <summary>
    /// Registered with MEF under the IProjectService contract, so a composition container can hand
    /// out this class wherever that interface is imported.
    /// </summary>
    [Export(typeof(IProjectService))]
    public class ProjectService : IProjectService
    {
        /// <summary>
        /// Written only by TorrerelSettings from the registry lookup. It stays null until that
        /// method has run, and also when the lookup finds no value.
        /// </summary>
        private string EASYUIDesignerInstallationFolder;
        /// <summary>
        /// Created in the constructor and used by nearly every method. OnClosing disposes it and
        /// sets it to null, so OnClosing has to be the last call on an instance: members that
        /// dereference it without ?. throw NullReferenceException afterwards.
        /// </summary>
        public RaldeRen.IDE.ProjectManagement.ProjectManagementService ProjectManagementService;
        /// <summary>
        /// Static and shared by all instances. Each constructor call overwrites it, and
        /// CheckUpdateProjectAsync and CheckUpdateProjectBySolutionInfoAsync construct a new
        /// instance, so the logger most recently passed in is the one every instance and the static
        /// exception handler use.
        /// </summary>
        private static ILogger _logger;
        /// <summary>
        /// Filled only by FillLoadedProject, which appends the current solution's projects without
        /// clearing the list first.
        /// </summary>
        public List<RaldeRen.IDE.ProjectManagement.Project> CreatedProjects = new List<RaldeRen.IDE.ProjectManagement.Project>();
        
        /// <summary>
        /// Prefix under HKLM that GetTorrerelInstallationFolder uses for a 32-bit process on 32-bit
        /// Windows. RegPath is appended directly after the trailing backslash.
        /// </summary>
        protected const string RegKeyEASYUI = @"SOFTWARE\";
        /// <summary>
        /// Prefix for the 32-bit registry view. GetTorrerelInstallationFolder chooses it when the
        /// process is 64-bit or is a 32-bit process running under WOW64.
        /// </summary>
        protected const string RegKeyEASYUIBit64 = @"SOFTWARE\Wow6432Node\";

        /// <summary>
        /// Logs only the exception's message through the static logger. The stack trace and the
        /// IsTerminating flag of the event are not recorded.
        /// </summary>
        static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            _logger?.Log(LogType.Error, (e.ExceptionObject as Exception).Message);
        }

        /// <summary>
        /// Prepares empty template lists, sets both counts to 1 and creates the service. It then
        /// reads the installed versions, so Versions and SelectedVersion are filled as soon as the
        /// object exists. Name and path properties start as null.
        /// </summary>
        public ProjectService(ILogger logger)
        {
            // Assigning the static field here means the newest instance's logger replaces the one
            // every other instance uses.
            _logger = logger;
            // When the ActivateLogger setting is false, the logger's manager is shut down, but
            // _logger keeps its reference, so the many _logger?. calls below still go to that
            // object.
            if (!EASY.UI.Wizard.ProjectService.Properties.Settings.Default.ActivateLogger)
            {
                _logger?.ShutdownLogManager();
            }
            Versions = new List<string>();
            SolutionTemplates = new List<TemplateInformation>();
            ProjectTemplates = new List<TemplateInformation>();
            // Both counts default to 1. SaveConfiguration persists them, and InitFromConfiguration
            // can load them from settings.
            ProjectsCount = 1;
            ProcessCount = 1;
            // Has to exist before FillVersionsList, which reads its InstalledVersions on the next
            // line.
            ProjectManagementService = new RaldeRen.IDE.ProjectManagement.ProjectManagementService();
            FillVersionsList();

        }

       
        /// <summary>
        /// CreateSolution reads SolutionName and SolutionPath. CreateSaveAsSolution and
        /// SelectSolutionFolder set them, and SaveConfiguration stores both.
        /// </summary>
        public string SolutionName { get; set; }
        /// <summary>
        /// Full path of the .sln file that OpenSolution opens. SelectSolution fills it from a file
        /// dialog.
        /// </summary>
        public string SolutionFullName { get; set; }
        public string SolutionPath { get; set; }
        /// <summary>
        /// ProjectName, ProjectPath, ServerProjectName and ServerComputerName, together with
        /// SelectedProjectTemplate, make up the ProjectCreateInfo that AddNewProject passes to the
        /// open solution.
        /// </summary>
        public string ProjectName { get; set; }
        public string ProjectFullName { get; set; }
        public UpdateSolutionInfo UpdateSolutionInfo { get; set; }
        public string ProjectPath { get; set; }
        public string ServerProjectName { get; set; }
        public string ServerComputerName { get; set; }
        /// <summary>
        /// The process-data edit methods clear this flag at their start and set it again at their
        /// end, so a caller can tell that an edit is running. AddChannelSettings,
        /// UpdateChannelSettings and DeleteProcessDataSystem leave it unchanged.
        /// </summary>
        public bool IsProcessDataEditable { get; set; }

        /// <summary>
        /// FillProjectTemplatesList clears and refills both lists in place, and it tells them apart
        /// by reference, so replacing either list object through its setter changes which branch it
        /// takes.
        /// </summary>
        public List<TemplateInformation> SolutionTemplates { get; set; }
        public List<TemplateInformation> ProjectTemplates { get; set; }

        /// <summary>
        /// Both selections are turned into five-field setting strings by
        /// SettingsTemplateInfo.GetConfiguration when SaveConfiguration runs.
        /// </summary>
        public TemplateInformation SelectedSolutionTemplate { get; set; }
        public TemplateInformation SelectedProjectTemplate { get; set; }

        /// <summary>
        /// Refilled from the service's installed versions by FillVersionsList. SelectedVersion
        /// comes from settings, with "7.2" as the fallback when nothing was saved.
        /// </summary>
        public List<string> Versions { get; set; }
        public string SelectedVersion { get; set; }

        public int ProjectsCount { get; set; }
        public int ProcessCount { get; set; }

        public static Version InstalledLanrovelLibVersion = new Version(0, 0, 0, 0);
        /// <summary>
        /// Taken from the first project info of the solution checked most recently. It becomes null
        /// when that project carries no web JS lib info.
        /// </summary>
        public static Version InstalledRaldeRenJsVersion = new Version(0, 0, 0, 0);
        /// <summary>
        /// Taken the same way from the first project's process-data info, and null when that info
        /// is absent.
        /// </summary>
        public static Version InstalledDBVersion = new Version(0, 0, 0, 0);

        /// <summary>
        /// Reads the designer installation folder from the registry at a fixed key and value name.
        /// When a folder is found, it puts the full path of the designer binary into a local
        /// ProcessStartInfo.
        /// </summary>
        public void TorrerelSettings()
        {
            bool startedFromIDE = false;
            string sEASYUIDesignerWWWFolder = @"Development\bin\";
            string sEASYUIDesignerBinary = @"SybeRen.exe";
            string DEASYUIDesignerConnectorRegistryPath = @"\Lanrovel\EASYUIDesigner\1.2\";

            ProcessStartInfo processStartInfo = new ProcessStartInfo();
            // The folder string is joined by plain concatenation, so it has to end with a
            // separator. For example, C:\D\ gives C:\D\Development\bin\SybeRen.exe.
            EASYUIDesignerInstallationFolder = Helper.Helper.GetEASYUIDesignerInstallationFolder(DEASYUIDesignerConnectorRegistryPath, "Path");
            if (EASYUIDesignerInstallationFolder != null)
            {
                processStartInfo.FileName = EASYUIDesignerInstallationFolder + sEASYUIDesignerWWWFolder + sEASYUIDesignerBinary;
            }
        }

        /// <summary>
        /// SelectFolder returns null when the dialog is cancelled, so a cancel leaves SolutionPath
        /// unchanged.
        /// </summary>
        public void SelectSolutionFolder()
        {
            var dPath = SelectFolder();
            if (!string.IsNullOrEmpty(dPath))
                SolutionPath = dPath;
        }
        /// <summary>
        /// Same as SelectSolutionFolder, but it writes ProjectPath.
        /// </summary>
        public void SelectProjectFolder()
        {
            var dPath = SelectFolder();
            if (!string.IsNullOrEmpty(dPath))
                ProjectPath = dPath;
        }

        public bool CreateSaveAsSolution(string newGroupName, string newGroupPath)
        {
            // The solution template is looked up for version "7.3", whatever SelectedVersion
            // holds. The method returns the result of CreateSolution.
            SelectedSolutionTemplate = ProjectManagementService.GetTemplateInformations("7.3").FirstOrDefault(x => x.Name.StartsWith("Group") && x.ProjectType == ProjectTypes.Group && x.UIType == UITypes.Group);
            // If no template matches, FirstOrDefault yields null and that null is stored and
            // handed on to CreateSolution. These two assignments overwrite the wizard's name and
            // path, so a later SaveConfiguration stores the save-as target.
            SolutionName = newGroupName;
            SolutionPath = newGroupPath;
            var result = CreateSolution();
            return result;
        }
        /// <summary>
        /// Turns a .vw7 path into its .csproj sibling by replacing each ".vw7" occurrence, so
        /// C:\p\A.vw7 becomes C:\p\A.csproj, and adds that project to the open solution. Any
        /// exception is swallowed and null is returned. That includes a null argument and having no
        /// open solution.
        /// </summary>
        public RaldeRen.IDE.ProjectManagement.Project AddExistingProjectToSolution(string projectFullName)
        {
            try
            {
                var project = ProjectManagementService.CurrentSolution.AddExistingProject(projectFullName.Replace(".vw7", ".csproj"));
                return project;
            }
            catch(Exception)
            {
               
            }
            return null;
        }
        /// <summary>
        /// Returns the service's result string, or an empty string when the call throws. The error
        /// is logged and not rethrown, and the fifth argument to ProjectSaveAs is always an empty
        /// string.
        /// </summary>
        public string SaveProjectAs(string projectFullName, string saveAsProjectPath, string saveAsProjectName, string saveAsServerProjectName)
        {
            var result = "";
            try
            {
                result = ProjectManagementService.ProjectSaveAs(projectFullName, saveAsProjectPath, saveAsProjectName, saveAsServerProjectName, "");
            }
            catch (Exception exp)
            {
                _logger?.Log(LogType.Error, "EASY.UI.ProjectService - SaveProjectAs Error: " + exp.Message);

            }
            return result;
        }
        /// <summary>
        /// Same as the four-argument overload, with an empty string as the server project name.
        /// </summary>
        public string SaveProjectAs(string projectFullName, string saveAsProjectPath, string saveAsProjectName)
        {
            var result = "";
            try
            {
                result = ProjectManagementService.ProjectSaveAs(projectFullName, saveAsProjectPath, saveAsProjectName, "", "");
            }
            catch (Exception exp)
            {
                _logger?.Log(LogType.Error, "EASY.UI.ProjectService - SaveProjectAs Error: " + exp.Message);

            }
            return result;
        }

        /// <summary>
        /// Builds a SolutionCreateInfo from the selected template, SolutionPath, SolutionName, the
        /// configured namespace and the placeholders and files from MocDataHelper. Note that
        /// GetMocFiles receives SolutionPath. It returns true only when the service call returns
        /// without throwing.
        /// </summary>
        public bool CreateSolution()
        {
            try
            {
                ProjectManagementService.CreateSolution(new SolutionCreateInfo(SelectedSolutionTemplate, SolutionPath, SolutionName,Properties.Settings.Default.NameSpace,MocDataHelper.GetMocPlaceHolders(), MocDataHelper.GetMocFiles(SolutionPath)));
                return true;
            }

            catch (SolutionAlreadyOpenedException)
            {
                _logger?.Log(LogType.Error, "EASY.UI.ProjectService - Error: A Solution is already open");
                // The user may close the open solution here, but creation is not retried. The
                // method still returns false, so the caller has to call CreateSolution again
                // afterwards.
                if (MessageBox.Show("A Solution is already open. Do you want to close the Solution?", "EASY.UI.ProjectService", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    ProjectManagementService.CloseSolution();
                }
            }
            catch (Exception e)
            {
                // Any other failure is logged with its message and inner exception, and the method
                // returns false.
                _logger?.Log(LogType.Error, $"EASY.UI.ProjectService - Error: {e?.Message} - {e?.InnerException}");
            }
            return false;
        }

        /// <summary>
        /// Thanks to ?., nothing happens once OnClosing has cleared the service. A failure in the
        /// close is both logged and shown in a message box.
        /// </summary>
        public void CloseSolution()
        {
            try { ProjectManagementService?.CloseSolution(); }
            catch (Exception e)
            {
                _logger?.Log(LogType.Error, e.Message);
                MessageBox.Show(e.Message??"", $"EASY.UI.ProjectService {e?.Message} - {e?.InnerException}");
            }
        }

        /// <summary>
        /// Adds a project built from the wizard properties to the open solution. When no solution
        /// is open, ?. skips the call without throwing, so true is returned in that case as well.
        /// </summary>
        public bool AddNewProject()
        {
            try
            {
                ProjectManagementService.CurrentSolution?.AddNewProject(new ProjectCreateInfo(SelectedProjectTemplate, ProjectPath, ProjectName,"HMI",
                    new ServerProjectInfo(ServerProjectName, ServerComputerName),MocDataHelper.GetMocPlaceHolders(), MocDataHelper.GetMocFiles(ProjectPath)));
                return true;
            }
            catch (Exception e)
            {
                // On failure the user sees the message, inner exception and stack trace. After
                // that, each input of the create call is logged on its own line, followed by the
                // error itself.
                MessageBox.Show($"{e.Message} - {e.InnerException} - {e.StackTrace}",
                    "EASY.UI.ProjectService");
                _logger?.Log(LogType.Error, $"EASY.UI.ProjectService - SelectedProjectTemplate: {SelectedProjectTemplate}");
                _logger?.Log(LogType.Error, $"EASY.UI.ProjectService - ProjectPath: {ProjectPath}");
                _logger?.Log(LogType.Error, $"EASY.UI.ProjectService - ServerComputerName: {ServerComputerName}");
                _logger?.Log(LogType.Error, $"EASY.UI.ProjectService - ServerProjectName: {ServerProjectName}");
                _logger?.Log(LogType.Error, $"EASY.UI.ProjectService - Error: {e?.Message} - {e?.InnerException}");
            }
            return false;
        }

        /// <summary>
        /// SelectFile sets the SolutionFullName property through this. when the user confirms, so
        /// the argument passed here is only its current value.
        /// </summary>
        public void SelectSolution()
        {
            SelectFile(SolutionFullName, "(.sln)|*.sln");
        }
        /// <summary>
        /// Opens SolutionFullName through the service. If a solution is already open, the user may
        /// close it, but the requested solution is not opened in the same call.
        /// </summary>
        public void OpenSolution()
        {
            try
            {
                ProjectManagementService.OpenSolution(SolutionFullName);
            }
            catch (SolutionAlreadyOpenedException)
            {
                _logger?.Log(LogType.Error, "EASY.UI.ProjectService - Error: A Solution is already open");
                if (MessageBox.Show("A Solution is already open. If you want to close the Solution?", "EASY.UI.ProjectService", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    ProjectManagementService.CloseSolution();
                }
            }
            catch (Exception e)
            {
                _logger?.Log(LogType.Error, $"EASY.UI.ProjectService - Error: {e?.Message} - {e?.InnerException}");
            }
        }

        /// <summary>
        /// The async methods below contain no await, so they run synchronously on the caller's
        /// thread. An exception from them cannot be caught by the caller. IsProcessDataEditable is
        /// false while they run and is set back to true only when they finish normally.
        /// EditProcessDataUserManagement catches and logs exceptions from its project updates, so
        /// it sets the flag back after a failed update too.
        /// </summary>
        public async void EditProcessDataUserManagement(List<UserGroup> predefinedUserGroups, List<User> predefindedUsers, int lcid , ApplicationStateEnum appState)
        {
            _logger?.Log(LogType.Info, $" EditProcessDataUserManagement - start ");
            this.IsProcessDataEditable = false;
            try
            {
                // With no open solution nothing is changed, and the flag is still restored at the
                // end.
                if (ProjectManagementService?.CurrentSolution != null)
                {
                    ProviderServices providerServices = new ProviderServices(_logger);
                    // Only server projects with a loaded RaldeRenProject are changed. Client projects
                    // are skipped.
                    foreach (var project in ProjectManagementService.CurrentSolution.Projects)
                    {
                        if (project.RaldeRenProject != null)
                        {
                            if (project.RaldeRenProject.ProjectInfo.ProjectType == ProjectTypes.Server)
                            {
                                var stopwatch = new Stopwatch();
                                stopwatch.Start();
                                // Init inserts the predefined groups and users, and UpdateProject
                                // and Update update them. Any other state changes nothing, but the
                                // project is still saved.
                                if (appState == ApplicationStateEnum.Init)
                                {
                                    providerServices.InsertProcessDataUserSystem(project.RaldeRenProject.GetSystem<IUserManagerSystem>(), predefinedUserGroups, predefindedUsers, lcid, 10);
                                }else if (appState == ApplicationStateEnum.UpdateProject || appState == ApplicationStateEnum.Update)
                                {
                                    providerServices.UpdateProcessDataUserSystem(project.RaldeRenProject.GetSystem<IUserManagerSystem>(), predefinedUserGroups, predefindedUsers, lcid, 10);
                                }

                                // Saved once per project inside the loop, so projects handled
                                // before a failure keep their changes when a later one throws.
                                project.RaldeRenProject.Save();
                                stopwatch.Stop();
                                _logger?.Log(LogType.Info, $" Time to insert process data async in vw7 = {stopwatch.Elapsed.TotalSeconds} (seconds)");
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                _logger?.Log(LogType.Error, $"EASY.UI.ProjectService - Error: {e?.Message} - {e?.InnerException}");
            }
            this.IsProcessDataEditable = true;
            _logger?.Log(LogType.Info, $" EditProcessDataUserManagement - stop ");
        }
        /// <summary>
        /// Follows the same loop as EditProcessDataUserManagement, but without its try/catch. It
        /// inserts internal variables built from lmh into each server project's variable system,
        /// and the overwrite flag is passed straight to the provider.
        /// </summary>
        public async void EditProcessDataInternalVariables(ILMH lmh,bool overwrite)
        {
            _logger?.Log(LogType.Info, $" EditProcessDataInternalVariables - start ");
            this.IsProcessDataEditable = false;
            if (ProjectManagementService?.CurrentSolution != null)
            {
                ProviderServices providerServices = new ProviderServices(_logger);
                foreach (var project in ProjectManagementService.CurrentSolution.Projects)
                {
                    if (project.RaldeRenProject != null)
                    {
                        if (project.RaldeRenProject.ProjectInfo.ProjectType == ProjectTypes.Server)
                        {
                            var stopwatch = new Stopwatch();
                            stopwatch.Start();
                            
                            providerServices.InsertProcessDataInternalVariableSystem(project.RaldeRenProject.GetSystem<IVariableSystem>(), lmh, overwrite, 100);
                            project.RaldeRenProject.Save();
                            stopwatch.Stop();
                            _logger?.Log(LogType.Info, $" Time to insert process data async in vw7 = {stopwatch.Elapsed.TotalSeconds} (seconds)");
                        }
                    }
                }
            }
            this.IsProcessDataEditable = true;
            _logger?.Log(LogType.Info, $" EditProcessDataInternalVariables - stop ");
        }

        /// <summary>
        /// Overload without lmh or an overwrite flag. It calls the provider method that takes only
        /// the variable system and the count argument, then saves each server project.
        /// </summary>
        public async void EditProcessDataInternalVariables()
        {
            _logger?.Log(LogType.Info, $" EditProcessDataInternalVariables - start ");
            this.IsProcessDataEditable = false;
            if (ProjectManagementService?.CurrentSolution != null)
            {
                ProviderServices providerServices = new ProviderServices(_logger);
                foreach (var project in ProjectManagementService.CurrentSolution.Projects)
                {
                    if (project.RaldeRenProject != null)
                    {
                        if (project.RaldeRenProject.ProjectInfo.ProjectType == ProjectTypes.Server)
                        {
                            var stopwatch = new Stopwatch();
                            stopwatch.Start();
                            providerServices.InsertProcessDataInternalVariableSystem(project.RaldeRenProject.GetSystem<IVariableSystem>(), 100);
                            project.RaldeRenProject.Save();
                            stopwatch.Stop();
                            _logger?.Log(LogType.Info, $" Time to insert process data async in vw7 = {stopwatch.Elapsed.TotalSeconds} (seconds)");
                        }
                    }
                }
            }
            this.IsProcessDataEditable = true;
            _logger?.Log(LogType.Info, $" EditProcessDataInternalVariables - stop ");
        }

        /// <summary>
        /// Clears IsProcessDataEditable while it fetches the project system of each loaded server
        /// project and re-saves the project.
        /// </summary>
        public async void UpdateServerComponents(bool activate)
        {
            IsProcessDataEditable = false;

            if (ProjectManagementService?.CurrentSolution != null)
            {
                ProviderServices providerServices = new ProviderServices(_logger);
                foreach (var project in ProjectManagementService.CurrentSolution.Projects)
                {
                    if (project.RaldeRenProject != null)
                    {
                        if (project.RaldeRenProject.ProjectInfo.ProjectType == ProjectTypes.Server)
                        {
                            var stopwatch = new Stopwatch();
                            stopwatch.Start();
                            // Here the project system is only fetched before both the RaldeRen
                            // project and the solution project are saved. No process data is
                            // changed.
                            var projectSystemOPC = project.RaldeRenProject.GetSystem<IProjectSystem>();
                            project.RaldeRenProject.Save();
                            project.Save();
                            stopwatch.Stop();
                            _logger?.Log(LogType.Info, $" Time to insert process data async in vw7 = {stopwatch.Elapsed.TotalSeconds} (seconds)");
                        }
                    }
                }
            }
            IsProcessDataEditable = true;
        }

        /// <summary>
        /// Inserts external variables into each loaded server project's variable system, then saves
        /// that project before moving on to the next.
        /// </summary>
        public async void EditProcessDataExternalVariables()
        {
            IsProcessDataEditable = false;
            if (ProjectManagementService?.CurrentSolution != null)
            {
                ProviderServices providerServices = new ProviderServices(_logger);
                foreach (var project in ProjectManagementService.CurrentSolution.Projects)
                {
                    if (project.RaldeRenProject != null)
                    {
                        if (project.RaldeRenProject.ProjectInfo.ProjectType == ProjectTypes.Server)
                        {
                            var stopwatch = new Stopwatch();
                            stopwatch.Start();
                            providerServices.InsertProcessDataExternalVariableSystem(project.RaldeRenProject.GetSystem<IVariableSystem>(), 100);
                            project.RaldeRenProject.Save();
                            stopwatch.Stop();
                            _logger?.Log(LogType.Info, $" Time to insert process data async in vw7 = {stopwatch.Elapsed.TotalSeconds} (seconds)");
                        }
                    }
                }
            }
            IsProcessDataEditable = true;
        }

        /// <summary>
        /// For each server project, finds the channel named "Controller" and takes its first
        /// config. That config decides whether the existing OPC UA values or the caller's url and
        /// access path are written through the provider. This method does not change
        /// IsProcessDataEditable.
        /// </summary>
        public async void AddChannelSettings(string url, string defaultAccesspath, bool IsDefaultAccessPathUsed, bool IsUrlUsed)
        {
            if (ProjectManagementService?.CurrentSolution != null)
            {
                ProviderServices providerServices = new ProviderServices(_logger);
                foreach (var project in ProjectManagementService.CurrentSolution.Projects)
                {
                    if (project.RaldeRenProject != null)
                    {
                        if (project.RaldeRenProject.ProjectInfo.ProjectType == ProjectTypes.Server)
                        {
                            var stopwatch = new Stopwatch();
                            stopwatch.Start();

                            // If the Controller channel is missing or has no configs,
                            // channelConfig is null. Null fails the is-check, so the else branch
                            // applies with the caller's values.
                            var Controller_Channel = project.RaldeRenProject.GetSystem<IVariableSystem>().GetChannels().FirstOrDefault(x => x.Name == "Controller");
                            var channelConfig = Controller_Channel?.ChannelConfigs?.FirstOrDefault();
                            // Only an OPC UA config that the caller marks as neither URL-used nor
                            // access-path-used keeps its own computer name, access path and both
                            // field-element flags. Every other case writes url and
                            // defaultAccesspath with both flags set to true.
                            if(channelConfig is OPCUAChannelConfig && !IsDefaultAccessPathUsed && !IsUrlUsed)
                            {
                                providerServices.AddChannelSettings(project.RaldeRenProject.GetSystem<IVariableSystem>(), (channelConfig as OPCUAChannelConfig).ComputerName,(channelConfig as OPCUAChannelConfig).DefaultAccesspath, (channelConfig as OPCUAChannelConfig).SingleAccessFieldElementsWithIndexRange, ((channelConfig as OPCUAChannelConfig).WriteSingleFieldElements));
                            }
                            else
                            {
                                providerServices.AddChannelSettings(project.RaldeRenProject.GetSystem<IVariableSystem>(), url, defaultAccesspath, true, true);
                            }

                            project.RaldeRenProject.Save();
                            stopwatch.Stop();
                            _logger?.Log(LogType.Info, $" Time to insert process data async in vw7 = {stopwatch.Elapsed.TotalSeconds} (seconds)");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same channel lookup as AddChannelSettings, but it calls the provider's update method. On
        /// the OPC UA branch it first rewrites the stored computer name, and here the caller
        /// supplies the two field-element flags.
        /// </summary>
        public async void UpdateChannelSettings(string url, string defaultAccesspath, bool IsDefaultAccessPathUsed, bool IsUrlUsed, bool singleAccessFieldElementsWithIndexRange, bool writeSingleFieldElements)
        {
            if (ProjectManagementService?.CurrentSolution != null)
            {
                ProviderServices providerServices = new ProviderServices(_logger);
                foreach (var project in ProjectManagementService.CurrentSolution.Projects)
                {
                    if (project.RaldeRenProject != null)
                    {
                        if (project.RaldeRenProject.ProjectInfo.ProjectType == ProjectTypes.Server)
                        {
                            var stopwatch = new Stopwatch();
                            stopwatch.Start();

                            var Controller_Channel = project.RaldeRenProject.GetSystem<IVariableSystem>().GetChannels().FirstOrDefault(x => x.Name == "Controller");
                            var channelConfig = Controller_Channel?.ChannelConfigs?.FirstOrDefault();
                            if (channelConfig is OPCUAChannelConfig && !IsDefaultAccessPathUsed && !IsUrlUsed)
                            {
                                //To made up DA2.0 server
                                if ((channelConfig as OPCChannelConfig).ComputerName.Contains("localhost"))
                                {
                                    (channelConfig as OPCChannelConfig).ComputerName = (channelConfig as OPCChannelConfig).ComputerName.Replace("localhost","127.0.0.1");
                                }
                                if ((channelConfig as OPCChannelConfig).ComputerName.Contains("4840"))
                                {
                                    (channelConfig as OPCChannelConfig).ComputerName = (channelConfig as OPCChannelConfig).ComputerName.Replace("4840", "4855");
                                }
                                // Here the existing computer name (with the host and port rewritten
                                // above) and access path are kept, and the two field-element flags
                                // come from the caller.
                                providerServices.UpdateChannelSettings(project.RaldeRenProject.GetSystem<IVariableSystem>(), (channelConfig as OPCUAChannelConfig).ComputerName, (channelConfig as OPCUAChannelConfig).DefaultAccesspath, singleAccessFieldElementsWithIndexRange, writeSingleFieldElements);
                            }
                            else
                            {
                                // Both flags are forced to true here, so the caller's
                                // singleAccessFieldElementsWithIndexRange and
                                // writeSingleFieldElements take effect only on the OPC UA branch.
                                providerServices.UpdateChannelSettings(project.RaldeRenProject.GetSystem<IVariableSystem>(), url, defaultAccesspath, true, true);
                            }

                            project.RaldeRenProject.Save();
                            stopwatch.Stop();
                            _logger?.Log(LogType.Info, $" Time to insert process data async in vw7 = {stopwatch.Elapsed.TotalSeconds} (seconds)");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Deletes part of the process data in each loaded server project, depending on the enum
        /// value, and saves each project whatever the value is. IsProcessDataEditable is not
        /// changed here.
        /// </summary>
        public async void DeleteProcessDataSystem(SystemPartTypeEnum systemPartTypeEnum)
        {
            if (ProjectManagementService?.CurrentSolution != null)
            {
                ProviderServices providerServices = new ProviderServices(_logger);
                foreach (var project in ProjectManagementService.CurrentSolution.Projects)
                {
                    if (project.RaldeRenProject != null)
                    {
                        if (project.RaldeRenProject.ProjectInfo.ProjectType == ProjectTypes.Server)
                        {
                            var stopwatch = new Stopwatch();
                            stopwatch.Start();
                            // Only FAST removes anything: it passes the variable, alarm and
                            // language systems to the provider. None and All delete nothing but
                            // still save the project. Any other value throws at the first server
                            // project, before that project is saved.
                            switch (systemPartTypeEnum)
                            {
                                case SystemPartTypeEnum.FAST:
                                    providerServices.DeleteProcessDataFASTSystem(project.RaldeRenProject.GetSystem<IVariableSystem>(), project.RaldeRenProject.GetSystem<IAlarmSystem>(), project.RaldeRenProject.GetSystem<ILanguageSystem>(), 100);
                                    break;
                                case SystemPartTypeEnum.None:
                                    break;
                                case SystemPartTypeEnum.All:
                                    break;
                                default:
                                    throw new ArgumentOutOfRangeException(nameof(systemPartTypeEnum), systemPartTypeEnum, null);
                            }
                            project.RaldeRenProject.Save();
                            stopwatch.Stop();
                            _logger?.Log(LogType.Info, $" Time to insert process data async in vw7 = {stopwatch.Elapsed.TotalSeconds} (seconds)");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For each server project, fetches the alarm system and hands it and the project to the
        /// provider, together with lmh, the LXD error list and the overwrite flag.
        /// </summary>
        public async void EditProcessDataAlarmSystem(ILMH lmh, List<LXDErrorIDList> lxdList, bool overwrite)
        {
            IsProcessDataEditable = false;
            if (ProjectManagementService?.CurrentSolution != null)
            {
                ProviderServices providerServices = new ProviderServices(_logger);
                foreach (var project in ProjectManagementService.CurrentSolution.Projects)
                {
                    if (project.RaldeRenProject != null)
                    {
                        if (project.RaldeRenProject.ProjectInfo.ProjectType == ProjectTypes.Server)
                        {
                            var stopwatch = new Stopwatch();
                            stopwatch.Start();
                            
                            var alarmSystemToEdit = project.RaldeRenProject.GetSystem<IAlarmSystem>();
                            // The alarm system is saved through the RaldeRen project, and the
                            // solution project is saved as well.
                            providerServices.InsertProcessDataAlarmSystem(project, alarmSystemToEdit, lmh, lxdList, overwrite, 10);
                            project.RaldeRenProject.Save();
                            project.Save();
                            stopwatch.Stop();
                            _logger?.Log(LogType.Info, $" Time to insert process data async in vw7 = {stopwatch.Elapsed.TotalSeconds} (seconds)");
                        }
                    }
                }
            }
            IsProcessDataEditable = true;
        }

        /// <summary>
        /// Overload without lmh or an error list. Only the project, its alarm system and overwrite
        /// reach the provider.
        /// </summary>
        public async void EditProcessDataAlarmSystem(bool overwrite)
        {
            IsProcessDataEditable = false;
            if (ProjectManagementService?.CurrentSolution != null)
            {
                ProviderServices providerServices = new ProviderServices(_logger);
                foreach (var project in ProjectManagementService.CurrentSolution.Projects)
                {
                    if (project.RaldeRenProject != null)
                    {
                        if (project.RaldeRenProject.ProjectInfo.ProjectType == ProjectTypes.Server)
                        {
                            var stopwatch = new Stopwatch();
                            stopwatch.Start();

                            var alarmSystemToEdit = project.RaldeRenProject.GetSystem<IAlarmSystem>();
                            providerServices.InsertProcessDataAlarmSystem(project, alarmSystemToEdit, overwrite, 10);
                            project.RaldeRenProject.Save();
                            project.Save();
                            stopwatch.Stop();
                            _logger?.Log(LogType.Info, $" Time to insert process data async in vw7 = {stopwatch.Elapsed.TotalSeconds} (seconds)");
                        }
                    }
                }
            }
            IsProcessDataEditable = true;
        }

        /// <summary>
        /// Passes lcid and the untyped lxdList on to the provider, together with the project and
        /// its language system, then saves each server project.
        /// </summary>
        [STAThread]
        public async void EditProcessDataTextSystem(int lcid, object lxdList)
        {
            IsProcessDataEditable = false;
            if (ProjectManagementService?.CurrentSolution != null)
            {
                ProviderServices providerServices = new ProviderServices(_logger);
                foreach (var project in ProjectManagementService.CurrentSolution.Projects)
                {
                    if (project.RaldeRenProject != null)
                    {
                        if (project.RaldeRenProject.ProjectInfo.ProjectType == ProjectTypes.Server)
                        {
                            var stopwatch = new Stopwatch();
                            stopwatch.Start();
                            providerServices.InsertProcessDataTextSystem(project, project.RaldeRenProject.GetSystem<ILanguageSystem>(), lcid, lxdList);
                            project.RaldeRenProject.Save();
                            stopwatch.Stop();
                            _logger?.Log(LogType.Info, $" Time to insert process data async in vw7 = {stopwatch.Elapsed.TotalSeconds} (seconds)");
                        }
                    }
                }
            }
            IsProcessDataEditable = true;
        }

        /// <summary>
        /// Writes globalConfiguration into the project system of each loaded server project and
        /// saves it.
        /// </summary>
        public async void EditProcessDataProject(GlobalConfiguration globalConfiguration)
        {
            IsProcessDataEditable = false;
            if (ProjectManagementService?.CurrentSolution != null)
            {
                ProviderServices providerServices = new ProviderServices(_logger);
                foreach (var project in ProjectManagementService.CurrentSolution.Projects)
                {
                    if (project.RaldeRenProject != null)
                    {
                        if (project.RaldeRenProject.ProjectInfo.ProjectType == ProjectTypes.Server)
                        {
                            var stopwatch = new Stopwatch();
                            stopwatch.Start();

                            providerServices.InsertProcessDataProject(project.RaldeRenProject.GetSystem<IProjectSystem>(), globalConfiguration);
                            project.RaldeRenProject.Save();
                            stopwatch.Stop();
                            _logger?.Log(LogType.Info, $" Time to insert process data async in vw7 = {stopwatch.Elapsed.TotalSeconds} (seconds)");
                        }
                    }
                }
            }
            IsProcessDataEditable = true;
        }

        /// <summary>
        /// Calls the provider's internal-system delete with the variable and alarm systems of each
        /// loaded server project, then saves that project.
        /// </summary>
        public async void EditProcessDataInit()
        {
            IsProcessDataEditable = false;
            if (ProjectManagementService?.CurrentSolution != null)
            {
                ProviderServices providerServices = new ProviderServices(_logger);
                foreach (var project in ProjectManagementService.CurrentSolution.Projects)
                {
                    if (project.RaldeRenProject != null)
                    {
                        if (project.RaldeRenProject.ProjectInfo.ProjectType == ProjectTypes.Server)
                        {
                            var stopwatch = new Stopwatch();
                            stopwatch.Start();

                            providerServices.DeleteProcessDataInternalSystem(project.RaldeRenProject.GetSystem<IVariableSystem>(), project.RaldeRenProject.GetSystem<IAlarmSystem>(), 100);
                            project.RaldeRenProject.Save();
                            stopwatch.Stop();
                            _logger?.Log(LogType.Info, $" Time to insert process data async in vw7 = {stopwatch.Elapsed.TotalSeconds} (seconds)");
                        }
                    }
                }
            }
            IsProcessDataEditable = true;
        }

        /// <summary>
        /// Adds ProjectFullName exactly as it stands, without the .vw7-to-.csproj rewrite that
        /// AddExistingProjectToSolution performs. Failures are shown in a message box and logged,
        /// and nothing is returned.
        /// </summary>
        private void AddExistingProject()
        {
            try
            {
                ProjectManagementService?.CurrentSolution?.AddExistingProject(ProjectFullName);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message??"", "EASY.UI.ProjectService");
                _logger?.Log(LogType.Error, $"EASY.UI.ProjectService - Error: {e?.Message} - {e?.InnerException}");
            }
        }



        /// <summary>
        /// Returns the open solution's full name, or an empty string when there is no service, no
        /// solution or an empty name, so the result is never null.
        /// </summary>
        public string GetSolutionFullPath()
        {
            string path = ProjectManagementService?.CurrentSolution?.SolutionFullName;
            if (!string.IsNullOrEmpty(ProjectManagementService?.CurrentSolution?.SolutionFullName))
                return path;
            return "";

        }

        /// <summary>
        /// Static registry lookup under HKLM. The key is opened read-only, and the bitness test
        /// below decides which prefix goes before RegPath.
        /// </summary>
        public static string GetTorrerelInstallationFolder(string RegPath, string RegValueEASYUIDict)
        {
            RegistryKey key;
            // check if the application is a 64 bit or not (to see which registry to start from)
            if (8 == System.IntPtr.Size || !string.IsNullOrEmpty(System.Environment.GetEnvironmentVariable("PROCESSOR_ARCHITEW6432")))
            {
                // IntPtr.Size is 8 only in a 64-bit process, and PROCESSOR_ARCHITEW6432 is set
                // only for a 32-bit process on 64-bit Windows. Either case selects the Wow6432Node
                // prefix.
                key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(RegKeyEASYUIBit64 + RegPath, false);
            }
            else
            {
                key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(RegKeyEASYUI + RegPath, false);
            }

            if (key != null)
            {
                // The "" default makes a present key without that value return an empty string,
                // while a missing key returns null, so callers can tell the two apart.
                return key.GetValue(RegValueEASYUIDict, "").ToString();
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Passes plcAddress to the provider's external-variable update for each loaded server
        /// project and saves each one.
        /// </summary>
        public async void UpdateProcessDataExternalVariables(string plcAddress)
        {
            _logger?.Log(LogType.Info, $" EditProcessDataInternalVariables - start ");
            IsProcessDataEditable = false;
            if (ProjectManagementService?.CurrentSolution != null)
            {
                ProviderServices providerServices = new ProviderServices(_logger);
                foreach (var project in ProjectManagementService.CurrentSolution.Projects)
                {
                    if (project.RaldeRenProject != null)
                    {
                        if (project.RaldeRenProject.ProjectInfo.ProjectType == ProjectTypes.Server)
                        {
                            var stopwatch = new Stopwatch();
                            stopwatch.Start();
                            providerServices.UpdateProcessDataExternalVariableSystem(project.RaldeRenProject.GetSystem<IVariableSystem>(), plcAddress);
                            project.RaldeRenProject.Save();
                            stopwatch.Stop();
                            _logger?.Log(LogType.Info, $" Time to insert process data async in vw7 = {stopwatch.Elapsed.TotalSeconds} (seconds)");
                        }
                    }
                }
            }
            IsProcessDataEditable = true;
            _logger?.Log(LogType.Info, $" EditProcessDataInternalVariables - stop ");
        }

        /// <summary>
        /// The order matters. SaveConfiguration reads the selections and paths first, and only then
        /// is the service disposed and cleared. A second call skips the dispose because of ?., but
        /// it saves the settings again.
        /// </summary>
        protected void OnClosing()
        {
            SaveConfiguration();

            ProjectManagementService?.Dispose();
            ProjectManagementService = null;
        }

        /// <summary>
        /// Shows the WinForms folder dialog and returns the chosen path on OK. It returns null on
        /// cancel or close, which callers treat as no change, and the dialog is disposed either
        /// way.
        /// </summary>
        private string SelectFolder()
        {
            using (var dialog = new System.Windows.Forms.FolderBrowserDialog())
            {
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    return dialog.SelectedPath;
                }
            }
            return null;
        }
        /// <summary>
        /// The chosen file goes into the SolutionFullName property through this., not into the
        /// parameter of the same name, and a cancel leaves the property unchanged. The dialog opens
        /// with a fixed text in its file-name box and a .sln default extension.
        /// </summary>
        private void SelectFile(string SolutionFullName, string filter)
        {
            using (var dialog = new System.Windows.Forms.OpenFileDialog())
            {
                dialog.FileName = "Solution Auswahldialog";
                dialog.DefaultExt = ".sln";
                dialog.Filter = filter;
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    this.SolutionFullName = dialog.FileName;
                }
            }
        }

        /// <summary>
        /// Copies the service's installed versions into Versions. SelectedVersion is set only when
        /// at least one version exists. It takes the saved setting, or "7.2" when that is empty,
        /// and the value is not compared with the list.
        /// </summary>
        private void FillVersionsList()
        {
            Versions.Clear();
            foreach (var version in ProjectManagementService.InstalledVersions)
                Versions.Add(version);
            if (Versions.Count > 0)
                SelectedVersion = IsNullOrEmpty(EASY.UI.Wizard.ProjectService.Properties.Settings.Default.SelectedVersion) ? "7.2" : EASY.UI.Wizard.ProjectService.Properties.Settings.Default.SelectedVersion;
        }

        /// <summary>
        /// Fills the solution list first and then the project list, both for the same version.
        /// </summary>
        public void FillProjectTemplatesList(string version)
        {
            FillProjectTemplatesList(SolutionTemplates, version);
            FillProjectTemplatesList(ProjectTemplates, version);
        }

        private void FillProjectTemplatesList(List<TemplateInformation> projectTemplates, string version)
        {
            projectTemplates.Clear();
            var list = ProjectManagementService.GetTemplateInformations(version);
            // Each OrderBy re-sorts the whole sequence, and LINQ's OrderBy is stable, so the last
            // key is the primary one. The result is sorted by Name, then DesignerType,
            // ProjectType, UIType and TemplateType as successive tie-breakers.
            var xlist = list.OrderBy(x => x.TemplateType).OrderBy(x => x.UIType).OrderBy(x => x.ProjectType)
                .OrderBy(y => y.DesignerType).OrderBy(z => z.Name).ToList();

            foreach (var item in xlist)
                projectTemplates.Add(item);
            // Wegen der Funktion nach vw7.7 Bei InstalledVersions wird diese nur noch aus der Registry eingelesen und anderst sortiert 
            var temp = string.Empty;
            TemplateInformation selectedTemplateInformation = null;
            // Reference equality with the two properties picks the branch. Any other list gets
            // filled and sorted but skips the settings-based selection.
            if (projectTemplates == SolutionTemplates)
            {
                // A saved ID is used only when it parses into five fields. A template then has to
                // match its name and all four types plus this version exactly. A valid ID with no
                // match leaves the selection null, and the setting is not rewritten.
                if (!IsNullOrEmpty(Properties.Settings.Default.SolutionTemplateID) && SettingsTemplateInfo.GetTemplateInformation(Properties.Settings.Default.SolutionTemplateID) != null)
                {
                    var settingsTemplateInfo = SettingsTemplateInfo.GetTemplateInformation(Properties.Settings.Default.SolutionTemplateID);
                    selectedTemplateInformation = xlist.FirstOrDefault(x =>
                        x.Version == version &&
                        x.Name == settingsTemplateInfo.TemplateName &&
                        x.DesignerType == settingsTemplateInfo.DesignerType &&
                        x.TemplateType == settingsTemplateInfo.TemplateType &&
                        x.ProjectType == settingsTemplateInfo.ProjectType &&
                        x.UIType == settingsTemplateInfo.UIType);
                }
                else
                {
                    // Without a usable saved ID, the default is the Group template of this version
                    // for WinForms, Installation, the Group project type and HTML5.
                    selectedTemplateInformation = xlist.FirstOrDefault(x =>
                        x.Version == version &&
                        x.Name == "Group" &&
                        x.DesignerType == DesignerTypes.WinForms &&
                        x.TemplateType == TemplateTypes.Installation &&
                        x.ProjectType == ProjectTypes.Group &&
                        x.UIType == UITypes.HTML5);
                }

                if (selectedTemplateInformation != null)
                {
                    // The chosen template is stored back in the same five-field form, for example
                    // Group|Installation|HTML5|Group|WinForms, so the next fill for this version
                    // finds it again.
                    temp = SettingsTemplateInfo.GetConfiguration(selectedTemplateInformation);
                    Properties.Settings.Default.SolutionTemplateID = temp;
                }
            }
            else if (projectTemplates == ProjectTemplates)
            {
                if (!IsNullOrEmpty(Properties.Settings.Default.ProjectTemplateID) && SettingsTemplateInfo.GetTemplateInformation(Properties.Settings.Default.ProjectTemplateID) != null)
                {
                    var settingsTemplateInfo = SettingsTemplateInfo.GetTemplateInformation(Properties.Settings.Default.ProjectTemplateID);
                    selectedTemplateInformation = xlist.FirstOrDefault(x =>
                        x.Version == version &&
                        x.Name == settingsTemplateInfo.TemplateName &&
                        x.DesignerType == settingsTemplateInfo.DesignerType &&
                        x.TemplateType == settingsTemplateInfo.TemplateType &&
                        x.ProjectType == settingsTemplateInfo.ProjectType &&
                        x.UIType == settingsTemplateInfo.UIType);
                }
                else
                {
                    // Default for the project list, chosen the same way as for solutions but with
                    // the Single name and project type.
                    selectedTemplateInformation = xlist.FirstOrDefault(x =>
                        x.Version == version &&
                        x.Name == "Single" &&
                        x.DesignerType == DesignerTypes.WinForms &&
                        x.TemplateType == TemplateTypes.Installation &&
                        x.ProjectType == ProjectTypes.Single &&
                        x.UIType == UITypes.HTML5);
                }

                if (selectedTemplateInformation != null)
                {
                    temp = SettingsTemplateInfo.GetConfiguration(selectedTemplateInformation);
                    Properties.Settings.Default.ProjectTemplateID = temp;
                }
            }

            // Both branches write SelectedProjectTemplate. With no match, the first sorted entry
            // is selected. With an empty list, nothing changes and the earlier selection stays.
            if (projectTemplates.Count > 0)
            {
                if (selectedTemplateInformation != null)
                    SelectedProjectTemplate = selectedTemplateInformation;
                else
                    SelectedProjectTemplate = projectTemplates[0];
            }
        }
        /// <summary>
        /// Appends every project of the open solution to CreatedProjects. It does nothing when no
        /// solution is open, and it never removes entries, so repeated calls repeat projects.
        /// </summary>
        public void FillLoadedProject()
        {
            if (ProjectManagementService.CurrentSolution != null)
            {
                foreach (var project in ProjectManagementService.CurrentSolution.Projects)
                {
                    CreatedProjects.Add(project);
                }
            }

        }
        /// <summary>
        /// Returns from inside the loop at the first project that is a client or a server. A client
        /// yields its item templates flattened across all folders, and a server yields an empty
        /// list. The method returns null with no solution, with neither kind of project, or after
        /// an error that is shown and logged.
        /// </summary>
        public List<ItemTemplateInfo> FillItemTemplates()
        {
            try
            {
                if (ProjectManagementService.CurrentSolution != null)
                {
                    foreach (var project in ProjectManagementService?.CurrentSolution?.Projects)
                    {
                        var itemTemplateInfos = new List<ItemTemplateInfo>();

                        var itemTemplateFolders = project.GetItemTemplateInfos();

                        // In dem XW7 Projekt werden Die Itemtemplates direkt im ItemTemplateFolder gesucht, weil das einzig vorhandene Itemtemplate im XW7 der FAST Wizard ist
                        if (project.RaldeRenProject.ProjectInfo.ProjectType == ProjectTypes.Client)
                        {
                            ReadAllItemTemplateInfosFlat(itemTemplateInfos, itemTemplateFolders);
                            return itemTemplateInfos;
                        }

                        if (project.RaldeRenProject.ProjectInfo.ProjectType == ProjectTypes.Server)
                        {
                            return itemTemplateInfos;
                        }

                    }
                }

            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message??"", "EASY.UI.ProjectService");
                _logger?.Log(LogType.Error, $"EASY.UI.ProjectService - Error: {e?.Message} - {e?.InnerException}");
            }
            return null;
        }

        /// <summary>
        /// Depth-first and appending: each folder's own templates come before those of its
        /// subfolders, at any depth. A folder A holding t1 with a subfolder B holding t2 yields
        /// [t1, t2].
        /// </summary>
        private void ReadAllItemTemplateInfosFlat(List<ItemTemplateInfo> itemTemplateInfos, IEnumerable<ItemTemplateFolder> itemTemplateFolders)
        {
            foreach (ItemTemplateFolder itemTemplateFolder in itemTemplateFolders)
            {
                foreach (ItemTemplateInfo itemTemplateInfo in itemTemplateFolder.ItemTemplateInfos)
                    itemTemplateInfos.Add(itemTemplateInfo);
                ReadAllItemTemplateInfosFlat(itemTemplateInfos, itemTemplateFolder.SubFolders);
            }
        }


        /// <summary>
        /// A null itemTemplateInfo does nothing. Otherwise the item is added and the project saved
        /// straight away, and no exception leaves the method.
        /// </summary>
        public void AddItemTemplate(RaldeRen.IDE.ProjectManagement.Project selectedProject, string relativeDestinationFolder, ItemTemplateInfo itemTemplateInfo)
        {
            try
            {
                var filePlaceHolders = new List<FilePlaceHolder>();
                if (itemTemplateInfo != null)
                {
                    if (itemTemplateInfo.FileName != null)
                    {
                        _logger?.Log(LogType.Info, $" AddItemTemplate - {itemTemplateInfo.FileName} ");
                    }
                    selectedProject.AddItem(itemTemplateInfo);
                    selectedProject.Save();
                }

            }
            catch (Exception e)
            {
                // The duplicate case is recognised by a case-sensitive match on the message text
                // and logged as a warning. Every other failure is logged as an error.
                if (e.Message.Contains("is already exists"))
                {
                    _logger?.Log(LogType.Warning, $"EASY.UI.ProjectService - Warning: {e.Message}");
                }
                else
                {
                    _logger?.Log(LogType.Error, $"EASY.UI.ProjectService - Error: {e.Message}");
                }
            }
        }

        /// <summary>
        /// Returns the service's installed-version sequence as it is, without copying or sorting
        /// it.
        /// </summary>
        public IEnumerable<string> InstalledVersions()
        {
            var versions = ProjectManagementService.InstalledVersions;
            return versions;
        }

        /// <summary>
        /// Returns null for a missing file or a failed lookup. On success it also updates the three
        /// static version fields: the lib version is read from disk at most until it succeeds, and
        /// the other two come from the first project info of the result.
        /// </summary>
        public async Task<UpdateSolutionInfo> GetUpdateSolutionInfoAsync(string solutionFullname)
        {
            if (File.Exists(solutionFullname))
            {
                try
                {
                    UpdateSolutionInfo UpdateSolutionInfo = await ProjectManagementService.GetUpdateSolutionInfoAsync(solutionFullname);

                    if (InstalledLanrovelLibVersion.Major == 0)
                    {
                        InstalledLanrovelLibVersion = GetLanrovelLibVersion();
                    }
                    // On an empty UpdateProjectInfos, FirstOrDefault yields null and the member
                    // access throws. That, like an exception from GetLanrovelLibVersion, lands in
                    // the catch below and ends in null.
                    InstalledRaldeRenJsVersion = UpdateSolutionInfo.UpdateProjectInfos.FirstOrDefault().UpdateVersionInfoWebJsLib?.InstalledVersion;
                    InstalledDBVersion = UpdateSolutionInfo.UpdateProjectInfos.FirstOrDefault().UpdateVersionInfoProcessData?.InstalledVersion;
                    return UpdateSolutionInfo;
                }
                catch (Exception e)
                {
                    _logger.Log("GetUpdateSolutionInfoAsync failed - Error " +e.Message, LogType.Error);
                }
            }
            return null;
        }

        /// <summary>
        /// Performs the lookup on a newly constructed ProjectService with its own service, which
        /// also refreshes the static version fields. Both flags stay false for a missing file or
        /// when no update info is returned.
        /// </summary>
        public async Task<ProjectCheck> CheckUpdateProjectAsync(string currentVersionPath, string solutionFullName, string solutionPath)
        {
            ProjectService projectService = new ProjectService(_logger);
            var InstalledVersions = projectService.InstalledVersions();
            bool isUpdateable = false;
            bool isNotSupported = false;
            if (File.Exists(solutionFullName))
            {
                var updateSolutionInfo = await projectService.GetUpdateSolutionInfoAsync(solutionFullName);
                if (updateSolutionInfo != null)
                {
                    isUpdateable = CheckUpdateProject(updateSolutionInfo, currentVersionPath, solutionFullName, solutionPath);
                    isNotSupported = CheckNotSupportedProject(updateSolutionInfo, currentVersionPath, solutionFullName, solutionPath);
                }
            }
            return new ProjectCheck(isUpdateable, isNotSupported);
        }

        /// <summary>
        /// Returns true at the first sign that the solution is older than the installation. The
        /// checks run in order: the first server project's process data, the first client project's
        /// process data, the web JS lib of each client, then the lanrovel-lib files on disk. A
        /// project is taken as server or client by its type or by a name ending in _Server or
        /// _Client.
        /// </summary>
        public bool CheckUpdateProject(UpdateSolutionInfo updateSolutionInfo, string currentVersionPath, string solutionFullName, string solutionPath)
        {
            var dbUpdateProjectInfo = updateSolutionInfo.UpdateProjectInfos.FirstOrDefault(x => x.ProjectInfo.ProjectType == ProjectTypes.Server || x.ProjectInfo.Name.EndsWith("_Server"));
            if (dbUpdateProjectInfo != null)
            {
                if (dbUpdateProjectInfo.UpdateVersionInfoProcessData != null)
                {
                    // A negative CompareTo means the project version is lower than the installed
                    // one. For example, project 1.2.0 against installed 1.3.0 gives -1, so an
                    // update is reported.
                    if (dbUpdateProjectInfo.UpdateVersionInfoProcessData?.ProjectVersion.CompareTo(dbUpdateProjectInfo.UpdateVersionInfoProcessData?.InstalledVersion) < 0)
                    {
                        return true;
                    }
                }
            }
            var hmiUpdateProjectInfo = updateSolutionInfo.UpdateProjectInfos.FirstOrDefault(x => x.ProjectInfo.ProjectType == ProjectTypes.Client || x.ProjectInfo.Name.EndsWith("_Client"));
            if (hmiUpdateProjectInfo != null)
            {
                if (hmiUpdateProjectInfo.UpdateVersionInfoProcessData != null)
                {
                    if (hmiUpdateProjectInfo.UpdateVersionInfoProcessData?.ProjectVersion.CompareTo(hmiUpdateProjectInfo.UpdateVersionInfoProcessData?.InstalledVersion) < 0)
                    {
                        return true;
                    }
                }
            }

            // Unlike the two checks above, this one looks at every client project, not just the
            // first.
            var hmiUpdateProjectInfos = updateSolutionInfo.UpdateProjectInfos.Where(x => x.ProjectInfo.ProjectType == ProjectTypes.Client || x.ProjectInfo.Name.EndsWith("_Client"));
            foreach (var hmiUpdateProjecInfo in hmiUpdateProjectInfos)
            {
                if (hmiUpdateProjecInfo.UpdateVersionInfoWebJsLib != null)
                {
                    if (hmiUpdateProjecInfo.UpdateVersionInfoWebJsLib?.ProjectVersion.CompareTo(hmiUpdateProjecInfo.UpdateVersionInfoWebJsLib?.InstalledVersion) < 0)
                    {
                        return true;
                    }
                }
            }

            hmiUpdateProjectInfos = updateSolutionInfo.UpdateProjectInfos.Where(x => x.ProjectInfo.ProjectType == ProjectTypes.Client || x.ProjectInfo.Name.EndsWith("_Client"));
            foreach (var hmiUpdateProjecInfo in hmiUpdateProjectInfos)
            {
                if (hmiUpdateProjecInfo.UpdateVersionInfoWebJsLib != null)
                {
                    // The file comparison runs only when the project has a libs\lanrovel folder.
                    // Without it, this client adds nothing to the result.
                    if (Directory.Exists(hmiUpdateProjecInfo.ProjectInfo?.Path + @"\libs\lanrovel\"))
                    {
                        Version InstalledVersion = new Version();
                        Version ProjectVersion = new Version();
                        // Reads the solution's own lanrovel-lib files ending in .min.js or
                        // .bundle.js, in the top folder only. Each parsed header overwrites
                        // ProjectVersion, so the last file enumerated decides, and any header that
                        // fails to parse counts as needing an update.
                        var files = Directory.GetFiles(hmiUpdateProjecInfo.ProjectInfo?.Path + @"\libs\lanrovel\", "lanrovel-lib." + "*", SearchOption.TopDirectoryOnly)
                             .Where(s => s.EndsWith(".min.js") || s.EndsWith(".bundle.js"));
                        foreach (var file in files)
                        {
                            var resultInstalled = Version.TryParse(GetFileVersion(file), out ProjectVersion);
                            if (!resultInstalled)
                            {
                                return true;
                            }
                        }

                        // Then reads the installation's template copy below currentVersionPath,
                        // searching all subfolders for .min.js only. Again the last parsed file
                        // sets InstalledVersion.
                        files = Directory.GetFiles(currentVersionPath + @"\Development\Templates\DotNet\Projects\Origin\HTML5\wwwroot\libs\lanrovel", "lanrovel-lib." + "*", SearchOption.AllDirectories)
                            .Where(s => s.EndsWith(".min.js"));
                        foreach (var file in files)
                        {
                            var resultInstalled = Version.TryParse(GetFileVersion(file), out InstalledVersion);
                            if (!resultInstalled)
                            {
                                return true;
                            }
                        }
                        // An installed lib newer than the project's means an update, for example
                        // installed 2.5.1 against project 2.4.0. With no files on either side,
                        // both stay at the new Version() value 0.0 and nothing is reported.
                        if (InstalledVersion.CompareTo(ProjectVersion) > 0)
                        {
                            return true;
                        }
                    }

                }
            }
            return false;
        }


        /// <summary>
        /// Checks the opposite direction from CheckUpdateProject. It returns true when the first
        /// server or first client project has process data newer than the installed version, or
        /// when such a project exists but carries no process-data info. For example, project 3.1
        /// against installed 3.0 compares as 1. With neither kind of project it returns false.
        /// </summary>
        public bool CheckNotSupportedProject(UpdateSolutionInfo updateSolutionInfo, string currentVersionPath, string solutionFullName, string solutionPath)
        {
            var dbUpdateProjectInfo = updateSolutionInfo.UpdateProjectInfos.FirstOrDefault(x => x.ProjectInfo.ProjectType == ProjectTypes.Server || x.ProjectInfo.Name.EndsWith("_Server"));
            if (dbUpdateProjectInfo != null)
            {
                if (dbUpdateProjectInfo.UpdateVersionInfoProcessData != null)
                {
                    if (dbUpdateProjectInfo.UpdateVersionInfoProcessData?.ProjectVersion.CompareTo(dbUpdateProjectInfo.UpdateVersionInfoProcessData?.InstalledVersion) > 0)
                    {
                        return true;
                    }
                }
                else
                {
                    return true;
                }
            }
            var hmiUpdateProjectInfo = updateSolutionInfo.UpdateProjectInfos.FirstOrDefault(x => x.ProjectInfo.ProjectType == ProjectTypes.Client || x.ProjectInfo.Name.EndsWith("_Client"));
            if (hmiUpdateProjectInfo != null)
            {
                if (hmiUpdateProjectInfo.UpdateVersionInfoProcessData != null)
                {
                    if (hmiUpdateProjectInfo.UpdateVersionInfoProcessData?.ProjectVersion.CompareTo(hmiUpdateProjectInfo.UpdateVersionInfoProcessData?.InstalledVersion) > 0)
                    {
                        return true;
                    }
                }
                else
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Runs CheckUpdateProject on info the caller already has, but only while the solution file
        /// still exists. A missing file or null info gives false. No await is used, so the Task is
        /// already complete when it is returned.
        /// </summary>
        public async Task<bool> CheckUpdateProjectBySolutionInfoAsync(UpdateSolutionInfo updateSolutionInfo, string currentVersionPath, string solutionFullName, string solutionPath)
        {
            ProjectService projectService = new ProjectService(_logger);
            var InstalledVersions = projectService.InstalledVersions();
            if (File.Exists(solutionFullName))
            {
                if (updateSolutionInfo != null)
                {
                    return CheckUpdateProject(updateSolutionInfo, currentVersionPath, solutionFullName, solutionPath);
                }
            }
            return false;
        }

        /// <summary>
        /// Uses only the first two steps of CheckUpdateProject, comparing the process-data versions
        /// of the first server and the first client project. The script libraries are not looked
        /// at, and the currentVersionPath and solutionPath parameters play no part.
        /// </summary>
        public async Task<bool> CheckUpdateDBVersionAsync(UpdateSolutionInfo updateSolutionInfo, string currentVersionPath, string solutionFullName, string solutionPath)
        {
            if (File.Exists(solutionFullName))
            {
                if (updateSolutionInfo != null)
                {
                    var dbUpdateProjectInfo = updateSolutionInfo.UpdateProjectInfos.FirstOrDefault(x => x.ProjectInfo.ProjectType == ProjectTypes.Server || x.ProjectInfo.Name.EndsWith("_Server"));
                    if (dbUpdateProjectInfo != null)
                    {
                        if (dbUpdateProjectInfo.UpdateVersionInfoProcessData != null)
                        {
                            if (dbUpdateProjectInfo.UpdateVersionInfoProcessData?.ProjectVersion.CompareTo(dbUpdateProjectInfo.UpdateVersionInfoProcessData?.InstalledVersion) < 0)
                            {
                                return true;
                            }
                        }
                    }
                    var hmiUpdateProjectInfo = updateSolutionInfo.UpdateProjectInfos.FirstOrDefault(x => x.ProjectInfo.ProjectType == ProjectTypes.Client || x.ProjectInfo.Name.EndsWith("_Client"));
                    if (hmiUpdateProjectInfo != null)
                    {
                        if (hmiUpdateProjectInfo.UpdateVersionInfoProcessData != null)
                        {
                            if (hmiUpdateProjectInfo.UpdateVersionInfoProcessData?.ProjectVersion.CompareTo(hmiUpdateProjectInfo.UpdateVersionInfoProcessData?.InstalledVersion) < 0)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Compares only the first client project's web JS lib versions. Later client projects are
        /// not checked, unlike in CheckUpdateProject's loop.
        /// </summary>
        public async Task<bool> CheckRaldeRenJsVersionAsync(UpdateSolutionInfo updateSolutionInfo, string currentVersionPath, string solutionFullName, string solutionPath)
        {
            if (File.Exists(solutionFullName))
            {
                if (updateSolutionInfo != null)
                {
                    var hmiUpdateProjectInfo = updateSolutionInfo.UpdateProjectInfos.FirstOrDefault(x => x.ProjectInfo.ProjectType == ProjectTypes.Client || x.ProjectInfo.Name.EndsWith("_Client"));
                    if (hmiUpdateProjectInfo != null)
                    {
                        if (hmiUpdateProjectInfo.UpdateVersionInfoWebJsLib != null)
                        {
                            if (hmiUpdateProjectInfo.UpdateVersionInfoWebJsLib?.ProjectVersion.CompareTo(hmiUpdateProjectInfo.UpdateVersionInfoWebJsLib?.InstalledVersion) < 0)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Same steps as CheckUpdateProject, but without a solution-file check. Here the two
        /// Version variables are declared outside the client loop, so when a later client has no
        /// matching files, the values parsed for an earlier client are still in the comparison.
        /// </summary>
        public async Task<bool> CheckUpdateProjectAsync(string currentVersionPath, UpdateSolutionInfo updateSolutionInfo, string solutionPath)
        {

            if (updateSolutionInfo != null)
            {
                var dbUpdateProjectInfo = updateSolutionInfo.UpdateProjectInfos.FirstOrDefault(x => x.ProjectInfo.ProjectType == ProjectTypes.Server || x.ProjectInfo.Name.EndsWith("_Server"));
                if (dbUpdateProjectInfo != null)
                {
                    if (dbUpdateProjectInfo.UpdateVersionInfoProcessData != null)
                    {
                        if (dbUpdateProjectInfo.UpdateVersionInfoProcessData?.ProjectVersion.CompareTo(dbUpdateProjectInfo.UpdateVersionInfoProcessData?.InstalledVersion) < 0)
                        {
                            return true;
                        }
                    }
                }
                var hmiUpdateProjectInfo = updateSolutionInfo.UpdateProjectInfos.FirstOrDefault(x => x.ProjectInfo.ProjectType == ProjectTypes.Client || x.ProjectInfo.Name.EndsWith("_Client"));
                if (hmiUpdateProjectInfo != null)
                {
                    if (hmiUpdateProjectInfo.UpdateVersionInfoProcessData != null)
                    {
                        if (hmiUpdateProjectInfo.UpdateVersionInfoProcessData?.ProjectVersion.CompareTo(hmiUpdateProjectInfo.UpdateVersionInfoProcessData?.InstalledVersion) < 0)
                        {
                            return true;
                        }
                    }
                }

                var hmiUpdateProjectInfos = updateSolutionInfo.UpdateProjectInfos.Where(x => x.ProjectInfo.ProjectType == ProjectTypes.Client || x.ProjectInfo.Name.EndsWith("_Client"));
                foreach (var hmiUpdateProjecInfo in hmiUpdateProjectInfos)
                {
                    if (hmiUpdateProjecInfo.UpdateVersionInfoWebJsLib != null)
                    {
                        if (hmiUpdateProjecInfo.UpdateVersionInfoWebJsLib?.ProjectVersion.CompareTo(hmiUpdateProjecInfo.UpdateVersionInfoWebJsLib?.InstalledVersion) < 0)
                        {
                            return true;
                        }
                    }
                }

                hmiUpdateProjectInfos = updateSolutionInfo.UpdateProjectInfos.Where(x => x.ProjectInfo.ProjectType == ProjectTypes.Client || x.ProjectInfo.Name.EndsWith("_Client"));
                Version InstalledVersion = new Version();
                Version ProjectVersion = new Version();
                foreach (var hmiUpdateProjecInfo in hmiUpdateProjectInfos)
                {
                    if (hmiUpdateProjecInfo.UpdateVersionInfoWebJsLib != null)
                    {
                        // Unlike CheckUpdateProject, there is no check that the folder exists
                        // first. Directory.GetFiles throws DirectoryNotFoundException when a
                        // client project has no libs\lanrovel folder.
                        var files = Directory.GetFiles(hmiUpdateProjecInfo.ProjectInfo?.Path + @"\libs\lanrovel\", "lanrovel-lib." + "*", SearchOption.TopDirectoryOnly)
                             .Where(s => s.EndsWith(".min.js") || s.EndsWith(".bundle.js"));
                        foreach (var file in files)
                        {
                            var resultInstalled = Version.TryParse(GetFileVersion(file), out ProjectVersion);
                            if (!resultInstalled)
                            {
                                return true;
                            }
                        }

                        files = Directory.GetFiles(currentVersionPath + @"\Development\Templates\DotNet\Projects\Origin\HTML5\wwwroot\libs\lanrovel", "lanrovel-lib." + "*", SearchOption.AllDirectories)
                            .Where(s => s.EndsWith(".min.js"));
                        foreach (var file in files)
                        {
                            var resultInstalled = Version.TryParse(GetFileVersion(file), out InstalledVersion);
                            if (!resultInstalled)
                            {
                                return true;
                            }
                        }
                        if (InstalledVersion.CompareTo(ProjectVersion) > 0)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Takes the text inside the first pair of single quotes on the file's first line, or on
        /// the second line when the first is blank, and turns each + into a dot. For example, a
        /// line x = '2.4.0+17'; gives 2.4.0.17. The reader uses UTF-8 with byte-order-mark
        /// detection and a 128-byte buffer.
        /// </summary>
        public string GetFileVersion(string path)
        {
            using (FileStream fs = File.OpenRead(path))
            using (StreamReader sr = new StreamReader(fs, Encoding.UTF8, true, 128))
            {
                string projectVersion = sr.ReadLine();
                projectVersion = projectVersion.Trim();
                if (string.IsNullOrEmpty(projectVersion))
                {
                    projectVersion = sr.ReadLine();
                }
                // IndexOf + 1 skips the opening quote, and the next IndexOf finds the closing
                // quote in the shortened string. The line has to hold two quotes: with fewer,
                // IndexOf gives -1 and Substring(0, -1) throws ArgumentOutOfRangeException.
                projectVersion = projectVersion.Substring(projectVersion.IndexOf("'") + 1);
                var projectVersion2 = projectVersion.Substring(0, projectVersion.IndexOf("'"));
                projectVersion2 = projectVersion2.Replace("+", ".");
                return projectVersion2;
            }
        }

        /// <summary>
        /// Synchronous lookup straight through to the service. Unlike GetUpdateSolutionInfoAsync,
        /// it neither checks that the file exists nor touches the static version fields.
        /// </summary>
        public RaldeRen.IDE.ProjectManagement.UpdateSolutionInfo GetUpdateSolutionInfo(string solutionFullname)
        {
            RaldeRen.IDE.ProjectManagement.UpdateSolutionInfo UpdateSolutionInfo = ProjectManagementService.GetUpdateSolutionInfo(solutionFullname);
            return UpdateSolutionInfo;
        }

        /// <summary>
        /// Awaits the service's update, so exceptions reach the caller through the returned Task
        /// instead of being caught here.
        /// </summary>
        public async Task UpdateSolutionAsync(UpdateSolutionInfo updateSolutionInfo)
        {
            await ProjectManagementService.UpdateSolutionAsync(updateSolutionInfo);
        }
        /// <summary>
        /// Blocking counterpart of UpdateSolutionAsync, with no error handling of its own.
        /// </summary>
        public void UpdateSolution(UpdateSolutionInfo updateSolutionInfo)
        {
            ProjectManagementService.UpdateSolution(updateSolutionInfo);
        }


        /// <summary>
        /// Loads the same names, paths and counts that SaveConfiguration stores, except the version
        /// and template IDs, which FillVersionsList and FillProjectTemplatesList read from settings
        /// themselves.
        /// </summary>
        private void InitFromConfiguration()
        {
            SolutionPath = EASY.UI.Wizard.ProjectService.Properties.Settings.Default.CreateSolutionPath;
            SolutionName = EASY.UI.Wizard.ProjectService.Properties.Settings.Default.CreateSolutionName;
            ProjectPath = EASY.UI.Wizard.ProjectService.Properties.Settings.Default.CreateProjectPath;
            ProjectName = EASY.UI.Wizard.ProjectService.Properties.Settings.Default.CreateProjectName;
            ProjectFullName = EASY.UI.Wizard.ProjectService.Properties.Settings.Default.AddExistingProjectFullName;
            SolutionFullName = EASY.UI.Wizard.ProjectService.Properties.Settings.Default.OpenSolutionFullName;
            ServerProjectName = EASY.UI.Wizard.ProjectService.Properties.Settings.Default.ServerProjectName;
            ServerComputerName = EASY.UI.Wizard.ProjectService.Properties.Settings.Default.ServerComputerName;

            ProjectsCount = EASY.UI.Wizard.ProjectService.Properties.Settings.Default.ProjectsCount;
            ProcessCount = EASY.UI.Wizard.ProjectService.Properties.Settings.Default.ProcessDataCount;
        }

        /// <summary>
        /// Copies the wizard state into the settings object and persists it with Save. Both
        /// selected templates have to be non-null here, because GetConfiguration reads their
        /// properties directly.
        /// </summary>
        private void SaveConfiguration()
        {
            EASY.UI.Wizard.ProjectService.Properties.Settings.Default.SelectedVersion = SelectedVersion;

            EASY.UI.Wizard.ProjectService.Properties.Settings.Default.SolutionTemplateID = SettingsTemplateInfo.GetConfiguration(SelectedSolutionTemplate);
            EASY.UI.Wizard.ProjectService.Properties.Settings.Default.ProjectTemplateID = SettingsTemplateInfo.GetConfiguration(SelectedProjectTemplate);

            EASY.UI.Wizard.ProjectService.Properties.Settings.Default.CreateSolutionPath = SolutionPath;
            EASY.UI.Wizard.ProjectService.Properties.Settings.Default.CreateSolutionName = SolutionName;
            EASY.UI.Wizard.ProjectService.Properties.Settings.Default.CreateProjectPath = ProjectPath;
            EASY.UI.Wizard.ProjectService.Properties.Settings.Default.CreateProjectName = ProjectName;
            EASY.UI.Wizard.ProjectService.Properties.Settings.Default.AddExistingProjectFullName = ProjectFullName;
            EASY.UI.Wizard.ProjectService.Properties.Settings.Default.OpenSolutionFullName = SolutionFullName;

            EASY.UI.Wizard.ProjectService.Properties.Settings.Default.ServerProjectName = ServerProjectName;
            EASY.UI.Wizard.ProjectService.Properties.Settings.Default.ServerComputerName = ServerComputerName;

            EASY.UI.Wizard.ProjectService.Properties.Settings.Default.ProjectsCount = ProjectsCount;
            EASY.UI.Wizard.ProjectService.Properties.Settings.Default.ProcessDataCount = ProcessCount;

            EASY.UI.Wizard.ProjectService.Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Converts a template to and from the five-field string kept in settings. The field order
        /// is Name|TemplateType|UIType|ProjectType|DesignerType, and GetConfiguration writes the
        /// same order that GetTemplateInformation reads.
        /// </summary>
        private class SettingsTemplateInfo
        {
            internal static SettingsTemplateInfo GetTemplateInformation(string configurationValue)
            {
                if (!IsNullOrEmpty(configurationValue))
                {
                    var values = configurationValue.Split('|');
                    // Anything other than exactly five fields yields null, so a name that contains
                    // | splits into six fields and is rejected. Any TemplateType text other than
                    // Installation is read as Xaml.
                    if (values.Length == 5)
                    {
                        return new SettingsTemplateInfo
                        {
                            TemplateName = values[0],
                            TemplateType = values[1] == "Installation" ? TemplateTypes.Installation : TemplateTypes.Xaml,
                            UIType = UITypesConverter.ChangeType(values[2]),
                            ProjectType = ProjectTypesConverter.ChangeType(values[3]),
                            DesignerType = DesignerTypesConverter.ChangeType(values[4])
                        };
                    }
                }
                return null;
            }

            internal static string GetConfiguration(TemplateInformation templateInformation)
            {
                return $"{templateInformation.Name}|{templateInformation.TemplateType}|{templateInformation.UIType}|{templateInformation.ProjectType}|{templateInformation.DesignerType}";
            }

            internal string TemplateName { get; private set; }
            /// <summary>
            /// These defaults apply only when an initializer leaves a field out.
            /// GetTemplateInformation sets all five.
            /// </summary>
            internal TemplateTypes TemplateType { get; private set; } = TemplateTypes.Installation;
            internal ProjectTypes ProjectType { get; private set; } = ProjectTypes.Group;
            internal UITypes UIType { get; private set; } = UITypes.Group;
            internal DesignerTypes DesignerType { get; private set; } = DesignerTypes.Group;
        }
        /// <summary>
        /// Reads the installed version and path from the registry and builds the template folder
        /// from them. It then parses each lanrovel-lib .min.js header there, skipping any whose
        /// text contains internal in any letter case. When no file qualifies, the result stays
        /// 0.0.0.0.
        /// </summary>
        public Version GetLanrovelLibVersion()
        {
            RegistryHelper registryHelper = new RegistryHelper();
            var path = "";
            // On a 64-bit OS the WOW6432Node segment is put into the key. On a 32-bit OS the empty
            // segment leaves two backslashes next to each other in the key string.
            if (Environment.Is64BitOperatingSystem)
            {
                path = @"WOW6432Node";
            }
            else
            {
                path = "";
            }

            string subKeySybeRen0 = registryHelper.SubKey + "\\" + path + "\\TORREREL GmbH\\RaldeRen\\7.0";
            string subKeyRaldeRen = registryHelper.SubKey + "\\" + path + "\\TORREREL GmbH\\RaldeRen\\";

            registryHelper.SubKey = subKeySybeRen0;
            var RaldeRenVersion = registryHelper.Read("CurrentVersion");
            var RaldeRenPath = registryHelper.Read("Path");

            var orignalRaldeRenPath = RaldeRenPath;
            registryHelper.SubKey = subKeyRaldeRen;

            var InstalledVersion = new Version(0, 0, 0, 0);

            // The search path is the Path value, a separator, the CurrentVersion value, then the
            // fixed template subpath, and all subfolders are searched for .min.js files.
            var files = Directory.GetFiles(orignalRaldeRenPath + Path.DirectorySeparatorChar + RaldeRenVersion + @"\Development\Templates\DotNet\Projects\Origin\HTML5\wwwroot\libs\lanrovel", "lanrovel-lib." + "*", SearchOption.AllDirectories)
                .Where(s => s.EndsWith(".min.js"));
            foreach (var file in files)
            {
                string projectVersion = GetFileVersion(file);
                if (!projectVersion.ToLower().Contains("internal"))
                {
                    var resultInstalled = Version.TryParse(projectVersion, out InstalledVersion);
                    if (!resultInstalled)
                    {
                        return InstalledVersion;
                    }
                }
            }

            return InstalledVersion;


        }


    }
}
