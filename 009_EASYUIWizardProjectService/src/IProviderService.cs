using System.Collections.Generic;
using RaldeRen.Provider;

namespace EASY.UI.Wizard.ProjectService
{
    /// <summary>
    /// The wizard's provider service (exported by <see cref="ProviderService"/>): a project opened
    /// through RaldeRen.Provider, its users, groups and languages, and the removal of what the wizard
    /// generated in it.
    /// </summary>
    public interface IProviderService
    {
        void DeleteFASTStructure();
        void DeleteFASTVariable();
        void DeleteFASTVariables();
        void DeleteRecipeSystemVariables(string NameOfVariableGroup);
        void DeleteAlarmClasses(IAlarmSystem alarmSystem);
        void DeleteFASTNumericAlarmTypes();
        void DeleteFASTAlarmGroups();
        IEnumerable<UserGroup> GetUserGroups();
        IEnumerable<User> GetUsers(string userGroupName);
        IEnumerable<Language> GetLanguages();
        bool DeleteLanguage(string LCID);
        void DeleteRecipeSystemTexts(string textGroupName);
        void DeleteFASTTexts();
        void InitProvider(string projectname);
        void CloseProvider();
        void SaveProject();
    }
}
