/*
 * Declares the contract only: the wizard's current solution and project choices as settable
 * properties, and the operations that create, open, save, update and configure solutions and
 * projects. Several operations take no arguments, among them CreateSolution, AddNewProject,
 * OpenSolution and EditProcessDataInit, so the caller passes them nothing to act on, and these
 * properties are the only state the contract exposes. Update checks come both as synchronous
 * methods and as Task-returning variants with matching parameter lists.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using FAST.UI.LMH.Contracts;
using FAST.UI.LMH.Enums;
using FAST.UI.LXD.Contracts;
using RaldeRen.IDE.ProjectManagement;
using RaldeRen.IDE.ProjectManagement.Base;
using RaldeRen.Provider;
using EASY.UI.Wizard.ProjectService.Enumerations;
using EASY.UI.Wizard.ProjectService.Model;

namespace EASY.UI.Wizard.ProjectService.Interfaces
{
    /// <summary>
    /// The wizard's solution and project service (exported by <see cref="ProjectService"/>): solutions
    /// and projects from templates through the studio's project management, and the process data of
    /// the solution's server projects.
    /// </summary>
    public interface IProjectService
    {
        /// <summary>
        /// Name, full name and path of the solution are three independent setters, and the contract
        /// does not tie them together.
        /// </summary>
        string SolutionName { get; set; }
        string SolutionFullName { get; set; }
        string SolutionPath { get; set; }
        string ProjectName { get; set; }
        string ProjectFullName { get; set; }
        /// <summary>
        /// The property has the same name as its type. C# resolves UpdateSolutionInfo in the
        /// parameter lists below to the type, so the two do not clash.
        /// </summary>
        UpdateSolutionInfo UpdateSolutionInfo { get; set; }
        string ProjectPath { get; set; }
        string ServerProjectName { get; set; }
        string ServerComputerName { get; set; }
        bool IsProcessDataEditable { get; set; }
        /// <summary>
        /// Each template list pairs with a Selected property below. FillProjectTemplatesList takes
        /// its version as a string, the same type as Versions and SelectedVersion.
        /// </summary>
        List<TemplateInformation> SolutionTemplates { get; set; }
        List<TemplateInformation> ProjectTemplates { get; set; }
        TemplateInformation SelectedSolutionTemplate { get; set; }
        TemplateInformation SelectedProjectTemplate { get; set; }
        List<string> Versions { get; set; }
        string SelectedVersion { get; set; }
        int ProjectsCount { get; set; }
        int ProcessCount { get; set; }
        void TorrerelSettings();
        void SelectSolutionFolder();
        void SelectProjectFolder();
        /// <summary>
        /// Unlike CreateSolution, this takes the new name and path as arguments. Both report
        /// success as a bool.
        /// </summary>
        bool CreateSaveAsSolution(string newGroupName, string newGroupPath);
        RaldeRen.IDE.ProjectManagement.Project AddExistingProjectToSolution(string projectFullName);
        /// <summary>
        /// This overload also takes a name for the server project, and the one below leaves it out.
        /// Both return a string.
        /// </summary>
        string SaveProjectAs(string projectFullName, string saveAsProjectPath, string saveAsProjectName, string saveAsServerProjectName);
        string SaveProjectAs(string projectFullName, string saveAsProjectPath, string saveAsProjectName);
        bool CreateSolution();
        void CloseSolution();
        bool AddNewProject();
        void SelectSolution();
        void OpenSolution();
        void EditProcessDataUserManagement(List<UserGroup> predefinedUserGroups, List<User> predefindedUsers, int lcid, ApplicationStateEnum appState);
        /// <summary>
        /// This overload gets an ILMH and an overwrite flag, and the one below takes no arguments
        /// at all.
        /// </summary>
        void EditProcessDataInternalVariables(ILMH lmh, bool overwrite);
        void EditProcessDataInternalVariables();
        void UpdateServerComponents(bool activate);
        void EditProcessDataExternalVariables();
        void AddChannelSettings(string url, string defaultAccesspath, bool IsDefaultAccessPathUsed, bool IsUrlUsed);
        void UpdateChannelSettings(string url, string defaultAccesspath, bool IsDefaultAccessPathUsed, bool IsUrlUsed, bool singleAccessFieldElementsWithIndexRange, bool writeSingleFieldElements);
        void DeleteProcessDataSystem(SystemPartTypeEnum systemPartTypeEnum);
        /// <summary>
        /// The alarm system has the same pair of overloads, but its short form still keeps the
        /// overwrite flag.
        /// </summary>
        void EditProcessDataAlarmSystem(ILMH lmh, List<LXDErrorIDList> lxdList, bool overwrite);
        void EditProcessDataAlarmSystem(bool overwrite);
        void EditProcessDataTextSystem(int lcid, object lxdList);
        void EditProcessDataProject(GlobalConfiguration globalConfiguration);
        void EditProcessDataInit();
        string GetSolutionFullPath();
        void UpdateProcessDataExternalVariables(string plcAddress);
        void FillProjectTemplatesList(string version);
        void FillLoadedProject();
        List<ItemTemplateInfo> FillItemTemplates();
        void AddItemTemplate(RaldeRen.IDE.ProjectManagement.Project selectedProject, string relativeDestinationFolder, ItemTemplateInfo itemTemplateInfo);
        IEnumerable<string> InstalledVersions();
        Task<UpdateSolutionInfo> GetUpdateSolutionInfoAsync(string solutionFullname);
        /// <summary>
        /// The two CheckUpdateProjectAsync overloads differ in both return type and parameters.
        /// This one returns a ProjectCheck from three strings. The last one in the group returns a
        /// bool and takes an UpdateSolutionInfo as its second argument, so the argument types pick
        /// the overload.
        /// </summary>
        Task<ProjectCheck> CheckUpdateProjectAsync(string currentVersionPath, string solutionFullName, string solutionPath);
        /// <summary>
        /// These two checks are synchronous and share the four-argument shape of the Async checks
        /// below, which return Task&lt;bool&gt;.
        /// </summary>
        bool CheckUpdateProject(UpdateSolutionInfo updateSolutionInfo, string currentVersionPath, string solutionFullName, string solutionPath);
        bool CheckNotSupportedProject(UpdateSolutionInfo updateSolutionInfo, string currentVersionPath, string solutionFullName, string solutionPath);
        Task<bool> CheckUpdateProjectBySolutionInfoAsync(UpdateSolutionInfo updateSolutionInfo, string currentVersionPath, string solutionFullName, string solutionPath);
        Task<bool> CheckUpdateDBVersionAsync(UpdateSolutionInfo updateSolutionInfo, string currentVersionPath, string solutionFullName, string solutionPath);
        Task<bool> CheckRaldeRenJsVersionAsync(UpdateSolutionInfo updateSolutionInfo, string currentVersionPath, string solutionFullName, string solutionPath);
        Task<bool> CheckUpdateProjectAsync(string currentVersionPath, UpdateSolutionInfo updateSolutionInfo, string solutionPath);
        string GetFileVersion(string path);
        UpdateSolutionInfo GetUpdateSolutionInfo(string solutionFullname);
        /// <summary>
        /// UpdateSolutionAsync returns a plain Task, so it reports nothing beyond completion or a
        /// thrown exception.
        /// </summary>
        Task UpdateSolutionAsync(UpdateSolutionInfo updateSolutionInfo);
        void UpdateSolution(UpdateSolutionInfo updateSolutionInfo);
        Version GetLanrovelLibVersion();
    }
}
