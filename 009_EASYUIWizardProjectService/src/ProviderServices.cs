/*
 * Creates, updates and removes the process data of an automation project through provider
 * interfaces for variables, alarms, users, languages, trends, recipes and logging. Most public
 * methods return at once on a null system and otherwise run private helpers in a fixed order. Most
 * helpers build a list of (parent path, model object) tuples, group it with ToLookup and send one
 * batch per parent; when overwrite is true they delete before inserting. InsertNumericAlarmType
 * stores the alarm types it builds in the NumericalAlarmTypes field, and InsertAlarms reads that
 * field later. InsertNumericAlarm and InsertAlarms both take the first existing alarm class whose
 * name contains "LEM", so alarm classes must be inserted before them. Most provider calls return a
 * bool that is kept in a local and never checked; only some variable helpers catch and log
 * exceptions.
 */
using FAST.UI.LMH.Contracts;
using static FAST.UI.LMH.Contracts.LMH;
using FAST.UI.LXD.Contracts;
using static FAST.UI.LXD.Contracts.LXD;
using FAST.UI.Logging.Contracts;
using EASY.UI.Wizard.ProjectService.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using RaldeRen.IDE.ProjectManagement;
using RaldeRen.Provider;
using RaldeRen.Settings;
using RaldeRen.MWin.BaseType;

namespace EASY.UI.Wizard.ProjectService
{
    /// <summary>
    /// Keeps one logger and, between calls, the numerical alarm type list, so the alarm-type step
    /// and the alarm step of one build must run on the same instance. No member takes a lock, and
    /// InsertProcessDataAsync is the only method that moves work onto another thread.
    /// </summary>
    public class ProviderServices
    {

        #region Private Property

        /// <summary>
        /// May be null: every log call goes through ?., so without a logger the exceptions caught
        /// in the insert helpers disappear with no trace at all.
        /// </summary>
        private ILogger _logger;

        private List<AlarmGroup> alarmGroups = new List<AlarmGroup>();

        /// <summary>
        /// Null until InsertNumericAlarmType replaces it with a fresh list, and each later call of
        /// that method throws the previous list away. InsertAlarms enumerates this field with no
        /// null check, so calling it on an instance that never built alarm types throws
        /// NullReferenceException.
        /// </summary>
        private List<RaldeRen.Provider.NumericalAlarmType> NumericalAlarmTypes = null;

        /// <summary>
        /// Parent text-group path used by InsertProcessDataTextSystem. The key taken from a text
        /// name is appended after a dot, e.g. "Alarms.AlarmTypes.Numerical.Err_5".
        /// </summary>
        public static string AlarmNumericalPrefix = "Alarms.AlarmTypes.Numerical";
        /// <summary>
        /// Leading part of the text names built in InsertProcessDataTextSystem. That method later
        /// cuts exactly this prefix plus one dot off each name to find its group key, so changing
        /// this value changes both the names and the grouping.
        /// </summary>
        public static string AlarmValueTypesPrefix = "AlarmSystem.ValueTypes";
        /// <summary>
        /// Prefix for numerical alarm type and alarm names built from a TextRefID; e.g. TextRefID
        /// 12 gives "Err_12". RIDs without a dot that end in this prefix followed by 0 are skipped.
        /// These prefix fields are public, static and writable, so a change made at runtime affects
        /// every later call on every instance.
        /// </summary>
        public static string ErrorIDPrefix = "Err_";
        public static string TextRefIDPrefix = "Err_";
        /// <summary>
        /// Top-level alarm group name. InsertRootAlarmGroup creates it with parent "" and returns
        /// it. InsertAlarms uses it as the first segment of every component group path and as the
        /// parent of every alarm it inserts.
        /// </summary>
        public static string RootAlarmGroupPrefix = "LMH_AlarmGroup";
        /// <summary>
        /// The root name plus an underscore, computed once by the static field initializer;
        /// assigning RootAlarmGroupPrefix later does not change this value.
        /// </summary>
        public static string AlarmGroupPrefix = RootAlarmGroupPrefix + "_";
        /// <summary>
        /// Prepended to a component's reduced instance path in InsertLSHVariables, e.g.
        /// "__FAST.LSH." + "Plc_Module". The resulting names start with "__FAST.L", so
        /// DeleteFASTVariables removes them again.
        /// </summary>
        public static string VariableGroupPrefix = "__FAST.LSH.";

        #endregion

        #region Public Methods

        /// <summary>
        /// Stores the logger exactly as given; null is allowed because every use of it is
        /// null-conditional.
        /// </summary>
        public ProviderServices(ILogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Runs the user-system insert on a thread-pool thread through Task.Run and returns that
        /// task without awaiting it. providerProject is dereferenced inside the task, so a null
        /// project shows up as a faulted task rather than an exception at the call site. The
        /// caller's group and user lists are read on that thread, so they should stay unchanged
        /// until the task completes.
        /// </summary>
        public Task InsertProcessDataAsync(RaldeRen.Provider.IProject providerProject, List<UserGroup> userGroups, List<User> users, int lcid, int maxCount = 100)
        {
            return Task.Run(() =>
            {
                // If GetSystem returns null, the null guard in InsertProcessDataUserSystem lets
                // the task finish without doing any work.
                InsertProcessDataUserSystem(providerProject.GetSystem<IUserManagerSystem>(), userGroups, users, lcid, 10);
            });
        }

        /// <summary>
        /// Update Server Components.
        /// </summary>
        /// <param name="projectSystem"></param>
        /// <param name="actiate"></param>
        public void UpdateServerComponents(IProjectSystem projectSystem, bool actiate)
        {
            // A null project system makes the whole call a no-op.
            if (projectSystem != null)
            {
                // Reads the current server components and hands that same object straight back to
                // UpdateServerComponents, with nothing changed in between.
                ServerComponents serverComponents = projectSystem.GetServerComponents();

                projectSystem.UpdateServerComponents(serverComponents);
            }
        }

        /// <summary>
        /// Insert Process Data Project.
        /// </summary>
        /// <param name="projectSystem"></param>
        /// <param name="globalConfiguration"></param>
        public void InsertProcessDataProject(IProjectSystem projectSystem, GlobalConfiguration globalConfiguration)
        {
            // A null project system means nothing happens. globalConfiguration itself is not
            // checked, so a null argument throws NullReferenceException at the first property copy
            // below.
            if (projectSystem != null)
            {
                // The project's own configuration object is fetched and edited in place, so every
                // setting not copied below keeps its current project value.
                GlobalConfiguration globalProjectConfiguration = projectSystem.GetGlobalConfiguration();
                CustomerLicense customerLicense = projectSystem.GetCustomerLicense();

                string licensee = customerLicense.Licensee;
                string licenseKey = customerLicense.LicenseKey;

                // Only Comment, Customer, Developer and Version come from the caller, and they are
                // copied as they are, empty or null. A caller object with an empty Comment
                // therefore clears the project's comment.
                globalProjectConfiguration.Comment = globalConfiguration.Comment;
                globalProjectConfiguration.Customer = globalConfiguration.Customer;
                globalProjectConfiguration.Developer = globalConfiguration.Developer;
                globalProjectConfiguration.Version = globalConfiguration.Version;
                // The edited object is written back in one call; without this line the changes
                // would stay only on the fetched copy held in the local.
                projectSystem.UpdateGlobalConfiguration(globalProjectConfiguration);
            }
        }

        /// <summary>
        /// Delete Alarm Class.
        /// </summary>
        /// <param name="alarmSystem"></param>
        private void DeleteAlarmClass(IAlarmSystem alarmSystem)
        {
            // Removes four alarm classes by fixed name. Each bool result is discarded, so a name
            // that is not present does not stop the next delete unless the provider throws. These
            // names differ from the six classes InsertAlarmClass creates, so those classes are not
            // touched here.
            alarmSystem.DeleteAlarmClass("alarmClass");
            alarmSystem.DeleteAlarmClass("alarmClassUpdated");
            alarmSystem.DeleteAlarmClass("alarmClass2");
            alarmSystem.DeleteAlarmClass("alarmClass2Updated");
        }

        /// <summary>
        /// Delete Structure.
        /// </summary>
        /// <param name="variableSystem"></param>
        private void DeleteStructure(IVariableSystem variableSystem)
        {
            // The name must match the one used in InsertStructure character for character,
            // spelling included; otherwise no structure of that name is removed.
            variableSystem.DeleteStructure("LEM_LobgbookItem");
        }

        /// <summary>
        /// Delete Variable.
        /// </summary>
        /// <param name="variableSystem"></param>
        private void DeleteVariable(IVariableSystem variableSystem)
        {
            // Removes two logbook variables and the device-tree variable from the "Intern" group
            // by exact name; the results are not looked at.
            variableSystem.DeleteVariable("Intern", "__FAST.LEM.NumberOfLogbookSegments");
            variableSystem.DeleteVariable("Intern", "__FAST.LEM.LogbookSegment");

            variableSystem.DeleteVariable("Intern", "__FAST.LMH.DeviceTree");
            // The LMH variable group is deleted under three path spellings. Each call stands alone
            // and its result is dropped, so a spelling that does not exist does not stop the
            // others unless the provider throws.
            variableSystem.DeleteVariableGroup("Internal.__FAST.LMH"); // delete __Fast...
            variableSystem.DeleteVariableGroup("Intern.__FAST.LMH"); // delete __Fast...
            variableSystem.DeleteVariableGroup("__FAST.LMH"); // delete __Fast...
        }

        /// <summary>
        /// Delete Variables.
        /// </summary>
        /// <param name="variableSystem"></param>
        private void DeleteVariables(IVariableSystem variableSystem)
        {
            // Collects the names of all "Intern" variables whose name starts with "__FAST.LMH" and
            // removes them in one batch. When nothing matches, an empty list is still sent.
            IEnumerable<RaldeRen.Provider.Variable> variables = variableSystem.GetVariables("Intern");
            List<String> ListToDel = new List<string>();
            foreach (var v in variables)
            {
                // StartsWith(string) compares case-sensitively using the current culture, so a
                // name written as "__fast.lmh..." is not collected.
                if (v.Name.StartsWith("__FAST.LMH"))
                {
                    ListToDel.Add(v.Name);
                }
            }
            variableSystem.DeleteVariables("Intern", ListToDel);
        }

        private void DeleteAlarmGroups(IAlarmSystem alarmSystem)
        {
            // Lists the groups at parent path "", the same parent InsertRootAlarmGroup uses, so
            // groups nested under another group are not inspected here.
            IEnumerable<RaldeRen.Provider.AlarmGroup> alarmSystemAlarmGroups = alarmSystem.GetAlarmGroups("");
            List<string> ListToDel = new List<string>();
            foreach (var item in alarmSystemAlarmGroups)
            {
                // Keeps the names that begin with ProviderService.AlarmGroupPrefix; all of them
                // are then deleted from parent "" in a single batch.
                if (item.Name.StartsWith(ProviderService.AlarmGroupPrefix))
                {
                    ListToDel.Add(item.Name);
                }
            }
            alarmSystem.DeleteAlarmGroups("", ListToDel);
        }

        private void DeleteNumericAlarmTypes(IAlarmSystem alarmSystem)
        {
            List<string> ListToDel = new List<string>();
            IEnumerable<RaldeRen.Provider.NumericalAlarmType> numericalAlarmTypes = alarmSystem.GetNumericalAlarmTypes();

            foreach (var item in numericalAlarmTypes)
            {
                // Only types whose name starts with "Err_" are removed. A name prefixed with a
                // communication path, such as "Dev_App_Err_12" built when
                // IsTextRefIDSeparatedByComPath is set, does not start with it and is kept.
                if (item.Name.StartsWith("Err_"))
                {
                    ListToDel.Add(item.Name);
                }
            }


            // One batch delete with every collected name; the list may be empty.
            alarmSystem.DeleteNumericalAlarmTypes(ListToDel);
        }
        /// <summary>
        /// Removes the internal items in this order: alarm classes, the logbook structure, named
        /// variables and groups, every remaining "__FAST.LMH" variable, the prefixed alarm groups
        /// and the "Err_" alarm types.
        /// </summary>
        public void DeleteProcessDataInternalSystem(IVariableSystem variableSystem, IAlarmSystem alarmSystem, int maxCount = 100)
        {
            // Only variableSystem is tested. A null alarmSystem throws NullReferenceException in
            // DeleteAlarmClass, the first step, before anything has been removed.
            if (variableSystem != null)
            {
                DeleteAlarmClass(alarmSystem);
                DeleteStructure(variableSystem);
                DeleteVariable(variableSystem);
                //Delete all FAST Variables

                DeleteVariables(variableSystem);

                DeleteAlarmGroups(alarmSystem);

                DeleteNumericAlarmTypes(alarmSystem);
            }
        }



        /// <summary>
        /// Delete FAST Alarm Class.
        /// </summary>
        /// <param name="alarmSystem"></param>
        private void DeleteFASTAlarmClass(IAlarmSystem alarmSystem)
        {
            // Removes the same four fixed alarm class names as DeleteAlarmClass.
            alarmSystem.DeleteAlarmClass("alarmClass");
            alarmSystem.DeleteAlarmClass("alarmClassUpdated");
            alarmSystem.DeleteAlarmClass("alarmClass2");
            alarmSystem.DeleteAlarmClass("alarmClass2Updated");
        }

        /// <summary>
        /// Delete FAST Structure.
        /// </summary>
        /// <param name="variableSystem"></param>
        private void DeleteFASTStructure(IVariableSystem variableSystem)
        {
            // Same structure removal as DeleteStructure, with the same exact-name requirement.
            variableSystem.DeleteStructure("LEM_LobgbookItem");
        }

        /// <summary>
        /// Delete FAST Variable.
        /// </summary>
        /// <param name="variableSystem"></param>
        private void DeleteFASTVariable(IVariableSystem variableSystem)
        {
            // Builds an array of the names of "Intern" variables whose GroupName, not Name, starts
            // with "__FAST.L". The Where filter is deferred, so each Count() and ToArray() call
            // below runs it again over all the variables.
            IEnumerable<RaldeRen.Provider.Variable> variables = variableSystem.GetVariables("Intern");
            IEnumerable<RaldeRen.Provider.Variable> __FASTVariables = variables.Where(x => x.GroupName.ToString().StartsWith("__FAST.L"));
            string[] testArray = new string[__FASTVariables.Count()];
            for (int i = 0; i < __FASTVariables.Count(); i++)
            {
                testArray[i] = __FASTVariables.ToArray()[i].Name;

            }

            bool success;

            //delete all FAST groups
            success = variableSystem.DeleteVariableGroup("Internal.__FAST.LMH"); // delete __Fast...
            success = variableSystem.DeleteVariableGroup("Intern.__FAST.LMH"); // delete __Fast...
            success = variableSystem.DeleteVariableGroup("__FAST.LMH"); // delete __Fast...

            success = variableSystem.DeleteVariableGroup("Internal.__FAST.LEM"); // delete __Fast...
            success = variableSystem.DeleteVariableGroup("Intern.__FAST.LEM"); // delete __Fast...
            success = variableSystem.DeleteVariableGroup("__FAST.LEM"); // delete __Fast...

            success = variableSystem.DeleteVariableGroup("Internal.__FAST.LSH"); // delete __Fast...
            success = variableSystem.DeleteVariableGroup("Intern.__FAST.LSH"); // delete __Fast...
            success = variableSystem.DeleteVariableGroup("__FAST.LSH"); // delete __Fast...
        }

        /// <summary>
        /// Delete FAST Variables.
        /// </summary>
        /// <param name="variableSystem"></param>
        private void DeleteFASTVariables(IVariableSystem variableSystem)
        {
            IEnumerable<RaldeRen.Provider.Variable> variables = variableSystem.GetVariables("Intern");
            // One pass keeps every "Intern" variable name that starts with "__FAST.L". That covers
            // the "__FAST.LEM", "__FAST.LMH", "__FAST.LLM", "__FAST.LAM" and "__FAST.LSH." names
            // the insert helpers create, target groups included. The "__CURRENT_*" and
            // "__SYSTEM.*" variables do not match and stay.
            List<String> ListToDel = variables.Where(variable => variable.Name.StartsWith("__FAST.L"))
                                             .Select(variable => variable.Name)
                                             .ToList();
            // Sent as one batch to "Intern", even when the list is empty.
            variableSystem.DeleteVariables("Intern", ListToDel);
        }

        /// <summary>
        /// Delete FAST Alarm Groups.
        /// </summary>
        /// <param name="alarmSystem"></param>
        private void DeleteFASTAlarmGroups(IAlarmSystem alarmSystem)
        {
            // Same scan of the groups at parent "" and the same batch delete as DeleteAlarmGroups.
            IEnumerable<RaldeRen.Provider.AlarmGroup> alarmSystemAlarmGroups = alarmSystem.GetAlarmGroups("");

            List<string> ListToDel = new List<string>();
            foreach (var item in alarmSystemAlarmGroups)
            {
                if (item.Name.StartsWith(ProviderService.AlarmGroupPrefix))
                {
                    ListToDel.Add(item.Name);
                }
            }
            alarmSystem.DeleteAlarmGroups("", ListToDel);
        }

        private void DeleteFASTNumericAlarmTypes(IAlarmSystem alarmSystem)
        {
            List<string> ListToDel = new List<string>();
            IEnumerable<RaldeRen.Provider.NumericalAlarmType> numericalAlarmTypes = alarmSystem.GetNumericalAlarmTypes();

            foreach (var item in numericalAlarmTypes)
            {
                // Same "Err_" prefix filter as DeleteNumericAlarmTypes, so types named with a
                // communication path in front are kept.
                if (item.Name.StartsWith("Err_"))
                {
                    ListToDel.Add(item.Name);
                }
            }

            alarmSystem.DeleteNumericalAlarmTypes(ListToDel);
        }

        /// <summary>
        /// Removes the variables, alarm groups, alarm types and texts that the insert methods
        /// create, in that order.
        /// </summary>
        public void DeleteProcessDataFASTSystem(IVariableSystem variableSystem, IAlarmSystem alarmSystem, ILanguageSystem languageSystem, int maxCount = 100)
        {
            // Only variableSystem is tested for null. A null alarmSystem throws after the
            // variables are already gone, and a null languageSystem throws after the alarm parts
            // are already gone.
            if (variableSystem != null)
            {
                //Delete all FAST Variables
                DeleteFASTVariables(variableSystem);

                DeleteFASTAlarmGroups(alarmSystem);

                DeleteFASTNumericAlarmTypes(alarmSystem);

                // Drops the whole "FAST" text group under "Application" in a single call.
                DeleteFASTTexts(languageSystem);
            }
        }

        #endregion

        #region Design-Time Methods

        /// <summary>
        /// Insert Structure.
        /// </summary>
        /// <param name="variableSystem"></param>
        /// <param name="overwrite"></param>
        private void InsertStructure(IVariableSystem variableSystem, bool overwrite)
        {
            // Creates the logbook structure with no members; InsertStructureMember adds members to
            // a structure of the same name.
            Structure s = new Structure();
            s.Name = "LEM_LobgbookItem";
            s.OrderByOffset = false;
            s.Comment = "Structure of an item of the LEM Lobgbook";
            // With overwrite the structure is deleted and then inserted under the same name;
            // otherwise UpdateStructure is called with that name. Both results are dropped.
            if (overwrite)
            {
                var success = variableSystem.DeleteStructure(s.Name);
                success = variableSystem.InsertStructure(s);
            }
            else
            {
                var success = variableSystem.UpdateStructure(s.Name, s);
            }

        }

        /// <summary>
        /// Insert Structure Member.
        /// </summary>
        /// <param name="variableSystem"></param>
        private void InsertStructureMember(IVariableSystem variableSystem)
        {
            // Six members are queued in this order: InstanceID (Unsigned32), Layer (Unsigned8),
            // EventID (Unsigned16), Severity (Unsigned8), Time (DateTime) and Text (String).
            // ToLookup keeps that order inside each group.
            List<Tuple<string, StructureMember>> projectStructureMembers = new List<Tuple<string, StructureMember>>();
            StructureMember sm = new StructureMember();
            sm.Name = "InstanceID";
            sm.DataType = VariableDataType.Unsigned32;
            projectStructureMembers.Add(Tuple.Create("LEM_LobgbookItem", sm));
            sm = new StructureMember();
            sm.Name = "Layer";
            sm.DataType = VariableDataType.Unsigned8;
            projectStructureMembers.Add(Tuple.Create("LEM_LobgbookItem", sm));
            sm = new StructureMember();
            sm.Name = "EventID";
            sm.DataType = VariableDataType.Unsigned16;
            projectStructureMembers.Add(Tuple.Create("LEM_LobgbookItem", sm));
            sm = new StructureMember();
            sm.Name = "Severity";
            sm.DataType = VariableDataType.Unsigned8;
            projectStructureMembers.Add(Tuple.Create("LEM_LobgbookItem", sm));
            sm = new StructureMember();
            sm.Name = "Time";
            sm.DataType = VariableDataType.DateTime;
            projectStructureMembers.Add(Tuple.Create("LEM_LobgbookItem", sm));
            sm = new StructureMember();
            sm.Name = "Text";
            sm.DataType = VariableDataType.String;
            projectStructureMembers.Add(Tuple.Create("LEM_LobgbookItem", sm));


            //create the members by structure
            projectStructureMembers.ToLookup(item => item.Item1, item => item).ToList().ForEach(s =>
            {
                // All tuples share one structure name, so ToLookup yields a single group and
                // InsertStructureMembers runs once with all six members; a tuple with a second
                // structure name would add a second call.
                bool success = variableSystem.InsertStructureMembers(s.Key, s.ToList().ConvertAll(t => t.Item2));
            });

        }

        /// <summary>
        /// Insert LCID Variable.
        /// </summary>
        /// <param name="variableSystem"></param>
        private void InsertLCIDVariable(IVariableSystem variableSystem)
        {
            // Adds the client-internal __CURRENT_LANGUAGE.LCID as Unsigned32 to "Intern".
            // InsertLangVariable defines the same name as Signed32, and InsertLLSVariables repeats
            // this definition with overwrite handling.
            List<Tuple<string, Variable>> projectVariables = new List<Tuple<string, Variable>>();
            Variable v = new Variable { Name = $"__CURRENT_LANGUAGE.LCID", ClientIntern = true, DataType = VariableDataType.Unsigned32, AccessRight = VariableAccessRight.ReadWriteValue };
            projectVariables.Add(Tuple.Create("Intern", v));

            // The grouping pattern used in all the variable helpers: tuples are grouped by their
            // first item, the target variable group, and one InsertVariables batch is sent per
            // group. Because every tuple here uses "Intern", exactly one call is made.
            projectVariables.ToLookup(item => item.Item1, item => item).ToList().ForEach(s =>
            {
                try
                {
                    bool success = variableSystem.InsertVariables(s.Key, s.ToList().ConvertAll(t => t.Item2));
                }
                catch (Exception e)
                {
                    // Any exception from the insert is logged at Information level, with its
                    // message and inner exception, and is not rethrown, so
                    // InsertProcessDataInternalVariableSystem carries on with nothing after it
                    // skipped.
                    _logger?.Log(LogType.Information, $"UpdateVariables not successfull -->  error: {e.Message} - {e.InnerException}");
                }

            });
        }

        /// <summary>
        /// Insert Page Variable.
        /// </summary>
        /// <param name="variableSystem"></param>
        private void InsertPageVariable(IVariableSystem variableSystem)
        {
            // Adds __CURRENT_PAGE.NAME as a client-internal string variable.
            List<Tuple<string, Variable>> projectVariables = new List<Tuple<string, Variable>>();
            Variable v = new Variable { Name = $"__CURRENT_PAGE.NAME", ClientIntern = true, Comment = "Name of current page", DataType = VariableDataType.String, AccessRight = VariableAccessRight.ReadWriteValue };
            projectVariables.Add(Tuple.Create("Intern", v));


            // No try/catch here, so an insert exception propagates to the caller and the helpers
            // after this one do not run.
            projectVariables.ToLookup(item => item.Item1, item => item).ToList().ForEach(s =>
            {
                bool success = variableSystem.InsertVariables(s.Key, s.ToList().ConvertAll(t => t.Item2));
            });
        }

        /// <summary>
        /// Insert Language Variable.
        /// </summary>
        /// <param name="variableSystem"></param>
        private void InsertLangVariable(IVariableSystem variableSystem)
        {
            // Adds four client-internal language variables in one batch. There is no exception
            // handling, so a failure stops the calling overload.
            List<Tuple<string, Variable>> projectVariables = new List<Tuple<string, Variable>>();
            Variable v = new Variable { Name = $"__CURRENT_LANGUAGE.CULTUREINFO", ClientIntern = true, Comment = "culture info (e.g. 'English (United States)'", DataType = VariableDataType.String, AccessRight = VariableAccessRight.ReadWriteValue };
            projectVariables.Add(Tuple.Create("Intern", v));
            v = new Variable { Name = $"__CURRENT_LANGUAGE.LANGUAGE", ClientIntern = true, Comment = "language (e.g. 'English')", DataType = VariableDataType.String, AccessRight = VariableAccessRight.ReadWriteValue };
            projectVariables.Add(Tuple.Create("Intern", v));
            // LCID is Signed32 here, unlike the Unsigned32 definition in InsertLCIDVariable and
            // InsertLLSVariables.
            v = new Variable { Name = $"__CURRENT_LANGUAGE.LCID", ClientIntern = true, Comment = "LCID (e.g. '1033')", DataType = VariableDataType.Signed32, AccessRight = VariableAccessRight.ReadWriteValue };
            projectVariables.Add(Tuple.Create("Intern", v));
            v = new Variable { Name = $"__CURRENT_LANGUAGE.LOCALE", ClientIntern = true, Comment = "locale (e.g. 'en-US')", DataType = VariableDataType.String, AccessRight = VariableAccessRight.ReadWriteValue };
            projectVariables.Add(Tuple.Create("Intern", v));


            projectVariables.ToLookup(item => item.Item1, item => item).ToList().ForEach(s =>
            {
                bool success = variableSystem.InsertVariables(s.Key, s.ToList().ConvertAll(t => t.Item2));
            });
        }

        /// <summary>
        /// Insert User Variable.
        /// </summary>
        /// <param name="variableSystem"></param>
        private void InsertUserVariable(IVariableSystem variableSystem)
        {
            // Builds the client-internal current-user variables and sends them in one batch with
            // no exception handling.
            List<Tuple<string, Variable>> projectVariables = new List<Tuple<string, Variable>>();
            Variable v = new Variable { Name = $"__CURRENT_USER.GROUPNAME", ClientIntern = true, Comment = "Client -internal system variable: contains the name of the user group object of the user currently logged in", DataType = VariableDataType.String, AccessRight = VariableAccessRight.ReadWriteValue };
            projectVariables.Add(Tuple.Create("Intern", v));
            v = new Variable { Name = $"__CURRENT_USER.GROUPTEXT", ClientIntern = true, Comment = "Client-internal system variable: contains the language-switchable user group text of the user currently logged on", DataType = VariableDataType.String, AccessRight = VariableAccessRight.ReadWriteValue };
            projectVariables.Add(Tuple.Create("Intern", v));
            // LEVEL is the only variable here with ReadValue access; all the others allow reading
            // and writing the value.
            v = new Variable { Name = $"__CURRENT_USER.LEVEL", ClientIntern = true, Comment = "Client-internal system variable: contains the authorization level of the user currently logged on(only valid for level-oriented user systems)", DataType = VariableDataType.Signed32, AccessRight = VariableAccessRight.ReadValue };
            projectVariables.Add(Tuple.Create("Intern", v));
            v = new Variable { Name = $"__CURRENT_USER.SECONDS_TO_AUTOLOGOFF", ClientIntern = true, Comment = "Client-internal system variable: contains the seconds until the user currently logged in is automatically logged out", DataType = VariableDataType.Signed32, AccessRight = VariableAccessRight.ReadWriteValue };
            projectVariables.Add(Tuple.Create("Intern", v));
            v = new Variable { Name = $"__CURRENT_USER.FULLNAME", ClientIntern = true, Comment = "Client-internal system variable: contains the full name of the user currently logged in", DataType = VariableDataType.String, AccessRight = VariableAccessRight.ReadWriteValue };
            // FULLNAME goes into the batch only when GetVariable already finds a variable of that
            // name in "Intern". If none exists, the batch holds five variables instead of six.
            if (variableSystem.GetVariable("Intern", v.Name) != null)
            {
                projectVariables.Add(Tuple.Create("Intern", v));
            }

            v = new Variable { Name = $"__CURRENT_USER.NAME", ClientIntern = true, Comment = "Client -internal system variable: contains the name of the user currently logged on", DataType = VariableDataType.String, AccessRight = VariableAccessRight.ReadWriteValue };
            projectVariables.Add(Tuple.Create("Intern", v));

            // One InsertVariables call for the whole "Intern" batch; any exception escapes to the
            // caller.
            projectVariables.ToLookup(item => item.Item1, item => item).ToList().ForEach(s =>
            {
                bool success = variableSystem.InsertVariables(s.Key, s.ToList().ConvertAll(t => t.Item2));
            });
        }

        /// <summary>
        /// Insert Target Group Variables.
        /// </summary>
        /// <param name="variableSystem"></param>
        /// <param name="overwrite"></param>
        private void InsertTargetGroupVariables(IVariableSystem variableSystem, bool overwrite)
        {
            List<Tuple<string, Variable>> projectVariables = new List<Tuple<string, Variable>>();

            // Six string target-group variables, each sent at startup and each with a default
            // value equal to its last name segment, e.g. "TargetGroup3".
            Variable v = new Variable { Name = $"__FAST.LEM.TargetGroups.LanrovelTargetGroup", DataType = VariableDataType.String, AccessRight = VariableAccessRight.ReadWriteValue, SendOnStartup = true, InsertIntoVariable = true, DefaultValue = "LanrovelTargetGroup" };
            projectVariables.Add(Tuple.Create("Intern", v));
            v = new Variable { Name = $"__FAST.LEM.TargetGroups.TargetGroup1", DataType = VariableDataType.String, AccessRight = VariableAccessRight.ReadWriteValue, SendOnStartup = true, InsertIntoVariable = true, DefaultValue = "TargetGroup1" };
            projectVariables.Add(Tuple.Create("Intern", v));
            v = new Variable { Name = $"__FAST.LEM.TargetGroups.TargetGroup2", DataType = VariableDataType.String, AccessRight = VariableAccessRight.ReadWriteValue, SendOnStartup = true, InsertIntoVariable = true, DefaultValue = "TargetGroup2" };
            projectVariables.Add(Tuple.Create("Intern", v));
            v = new Variable { Name = $"__FAST.LEM.TargetGroups.TargetGroup3", DataType = VariableDataType.String, AccessRight = VariableAccessRight.ReadWriteValue, SendOnStartup = true, InsertIntoVariable = true, DefaultValue = "TargetGroup3" };
            projectVariables.Add(Tuple.Create("Intern", v));
            v = new Variable { Name = $"__FAST.LEM.TargetGroups.TargetGroup4", DataType = VariableDataType.String, AccessRight = VariableAccessRight.ReadWriteValue, SendOnStartup = true, InsertIntoVariable = true, DefaultValue = "TargetGroup4" };
            projectVariables.Add(Tuple.Create("Intern", v));
            v = new Variable { Name = $"__FAST.LEM.TargetGroups.TargetGroup5", DataType = VariableDataType.String, AccessRight = VariableAccessRight.ReadWriteValue, SendOnStartup = true, InsertIntoVariable = true, DefaultValue = "TargetGroup5" };
            projectVariables.Add(Tuple.Create("Intern", v));

            // Groups by target variable group as in InsertLCIDVariable, but the overwrite flag
            // decides whether a delete runs before the insert.
            projectVariables.ToLookup(item => item.Item1, item => item).ToList().ForEach(s =>
            {
                // With overwrite, a batch delete runs first outside any try/catch; only the insert
                // is guarded. A delete exception therefore escapes, while an insert exception is
                // logged and swallowed.
                if (overwrite)
                {
                    bool success = variableSystem.DeleteVariables(s.Key, s.ToList().ConvertAll(t => t.Item1));

                    try
                    {
                        success = variableSystem.InsertVariables(s.Key, s.ToList().ConvertAll(t => t.Item2));
                    }
                    catch (Exception e)
                    {
                        _logger?.Log(LogType.Information, $"UpdateVariables not successfull -->  error: {e.Message} - {e.InnerException}");
                    }
                }
                else
                {
                    // Without overwrite only the insert runs, so what happens to variables that
                    // already exist depends on InsertVariables.
                    try
                    {
                        bool success = variableSystem.InsertVariables(s.Key, s.ToList().ConvertAll(t => t.Item2));
                    }
                    catch (Exception e)
                    {
                        _logger?.Log(LogType.Information, $"UpdateVariables not successfull -->  error: {e.Message} - {e.InnerException}");
                    }
                }
            });
        }

        /// <summary>
        /// Insert System Variables.
        /// </summary>
        /// <param name="variableSystem"></param>
        /// <param name="overwrite"></param>
        private void InsertSystemVariables(IVariableSystem variableSystem, bool overwrite)
        {
            // Adds six __SYSTEM variables, each with an English (1033) and a German (1031) display
            // text, in one "Intern" batch.
            List<Tuple<string, Variable>> projectVariables = new List<Tuple<string, Variable>>();

            List<TextInfo> textInfoList = new List<TextInfo>();
            TextInfo textInfo = new TextInfo(1033, "Reset acknowledged alarm");
            textInfoList.Add(textInfo);
            textInfo = new TextInfo(1031, "Bestätigte Alarme zurücksetzen");
            textInfoList.Add(textInfo);
            Variable v = new Variable { Name = $"__SYSTEM.ACKNOWLEDGE_RESET", TextInfos = textInfoList, Comment = "reset acknowledge state of all alarms", DataType = VariableDataType.Bit, AccessRight = VariableAccessRight.ReadWriteValue };
            projectVariables.Add(Tuple.Create("Intern", v));

            // A new TextInfo list is created for each variable, so no two variables share one list
            // object.
            textInfoList = new List<TextInfo>();
            textInfo = new TextInfo(1033, "Active alarms");
            textInfoList.Add(textInfo);
            textInfo = new TextInfo(1031, "Aktive Alarme");
            textInfoList.Add(textInfo);
            v = new Variable { Name = $"__SYSTEM.ACTIVE_ALARMS", TextInfos = textInfoList, Comment = "number of active alarms (not acknowledged)", DataType = VariableDataType.Signed32, AccessRight = VariableAccessRight.ReadWriteValue };
            projectVariables.Add(Tuple.Create("Intern", v));

            textInfoList = new List<TextInfo>();
            textInfo = new TextInfo(1033, "Active items");
            textInfoList.Add(textInfo);
            textInfo = new TextInfo(1031, "Aktive Variablen");
            textInfoList.Add(textInfo);
            v = new Variable { Name = $"__SYSTEM.ACTIVE_ITEMS", TextInfos = textInfoList, Comment = "display amount of connected items", DataType = VariableDataType.Signed32, AccessRight = VariableAccessRight.ReadWriteValue };
            projectVariables.Add(Tuple.Create("Intern", v));

            textInfoList = new List<TextInfo>();
            textInfo = new TextInfo(1033, "Maximum system cycle time");
            textInfoList.Add(textInfo);
            textInfo = new TextInfo(1031, "Höchste Systemzykluszeit");
            textInfoList.Add(textInfo);
            v = new Variable { Name = $"__SYSTEM.CYCLE_MAX", TextInfos = textInfoList, Comment = "max systemcycletime", DataType = VariableDataType.Signed32, AccessRight = VariableAccessRight.ReadWriteValue };
            projectVariables.Add(Tuple.Create("Intern", v));

            textInfoList = new List<TextInfo>();
            textInfo = new TextInfo(1033, "system cycle time");
            textInfoList.Add(textInfo);
            textInfo = new TextInfo(1031, "Systemzykluszeit");
            textInfoList.Add(textInfo);
            v = new Variable { Name = $"__SYSTEM.CYCLE_TIME", TextInfos = textInfoList, Comment = "current systemcycletime", DataType = VariableDataType.Signed32, AccessRight = VariableAccessRight.ReadWriteValue };
            projectVariables.Add(Tuple.Create("Intern", v));

            textInfoList = new List<TextInfo>();
            textInfo = new TextInfo(1033, "Project server status");
            textInfoList.Add(textInfo);
            textInfo = new TextInfo(1031, "Projekt Server Status");
            textInfoList.Add(textInfo);
            v = new Variable { Name = $"__SYSTEM.SYSTEM_STATE", TextInfos = textInfoList, Comment = "interner Systemstatus", DataType = VariableDataType.Signed32, AccessRight = VariableAccessRight.ReadWriteValue };
            projectVariables.Add(Tuple.Create("Intern", v));

            // Same overwrite, delete-first and insert-logging pattern as
            // InsertTargetGroupVariables.
            projectVariables.ToLookup(item => item.Item1, item => item).ToList().ForEach(s =>
            {
                if (overwrite)
                {
                    bool success = variableSystem.DeleteVariables(s.Key, s.ToList().ConvertAll(t => t.Item1));
                    try
                    {
                        success = variableSystem.InsertVariables(s.Key, s.ToList().ConvertAll(t => t.Item2));
                    }
                    catch (Exception e)
                    {
                        _logger?.Log(LogType.Information, $"UpdateVariables not successfull -->  error: {e.Message} - {e.InnerException}");
                    }

                }
                else
                {
                    try
                    {
                        bool success = variableSystem.InsertVariables(s.Key, s.ToList().ConvertAll(t => t.Item2));
                    }
                    catch (Exception e)
                    {
                        _logger?.Log(LogType.Information, $"UpdateVariables not successfull -->  error: {e.Message} - {e.InnerException}");
                    }
                }
            });
        }

        /// <summary>
        /// Insert LEM Variable.
        /// </summary>
        /// <param name="variableSystem"></param>
        /// <param name="overwrite"></param>
        private void InsertLEMVariable(IVariableSystem variableSystem, bool overwrite)
        {
            // Sixteen logbook and current-alarm variables in "Intern": strings for the filter,
            // queue, logbook and alarm payloads, bits for triggers and requests, Unsigned16
            // counters and Unsigned8 hide flags. None is client-internal.
            List<Tuple<string, Variable>> projectVariables = new List<Tuple<string, Variable>>();
            Variable v = new Variable { Name = $"__FAST.LEM.RequestLogbookFilter", DataType = VariableDataType.String, AccessRight = VariableAccessRight.ReadWriteValue };
            projectVariables.Add(Tuple.Create("Intern", v));
            v = new Variable { Name = $"__FAST.LEM.RequestLogbookTrigger", DataType = VariableDataType.Bit, AccessRight = VariableAccessRight.ReadWriteValue };
            projectVariables.Add(Tuple.Create("Intern", v));
            v = new Variable { Name = $"__FAST.LEM.NumberOfPageLogbookItems", DataType = VariableDataType.Unsigned16, AccessRight = VariableAccessRight.ReadWriteValue };
            projectVariables.Add(Tuple.Create("Intern", v));
            v = new Variable { Name = $"__FAST.LEM.HideInstanceID", DataType = VariableDataType.Unsigned8, AccessRight = VariableAccessRight.ReadWriteValue };
            projectVariables.Add(Tuple.Create("Intern", v));
            v = new Variable { Name = $"__FAST.LEM.HideEventID", DataType = VariableDataType.Unsigned8, AccessRight = VariableAccessRight.ReadWriteValue };
            projectVariables.Add(Tuple.Create("Intern", v));
            v = new Variable { Name = $"__FAST.LEM.HideComponentType", DataType = VariableDataType.Unsigned8, AccessRight = VariableAccessRight.ReadWriteValue };
            projectVariables.Add(Tuple.Create("Intern", v));
            v = new Variable { Name = $"__FAST.LEM.HideComponentName", DataType = VariableDataType.Unsigned8, AccessRight = VariableAccessRight.ReadWriteValue };
            projectVariables.Add(Tuple.Create("Intern", v));
            v = new Variable { Name = $"__FAST.LEM.UpdateLogbook", DataType = VariableDataType.Bit, AccessRight = VariableAccessRight.ReadWriteValue };
            projectVariables.Add(Tuple.Create("Intern", v));
            v = new Variable { Name = $"__FAST.LEM.DeleteLogbook", DataType = VariableDataType.Bit, AccessRight = VariableAccessRight.ReadWriteValue };
            projectVariables.Add(Tuple.Create("Intern", v));
            v = new Variable { Name = $"__FAST.LEM.RequestReset", DataType = VariableDataType.Bit, AccessRight = VariableAccessRight.ReadWriteValue };
            projectVariables.Add(Tuple.Create("Intern", v));
            v = new Variable { Name = $"__FAST.LEM.UpdateCurrentAlarms", DataType = VariableDataType.Bit, AccessRight = VariableAccessRight.ReadWriteValue };
            projectVariables.Add(Tuple.Create("Intern", v));
            v = new Variable { Name = $"__FAST.LEM.RequestLogbookQueue", DataType = VariableDataType.String, AccessRight = VariableAccessRight.ReadWriteValue };
            projectVariables.Add(Tuple.Create("Intern", v));
            v = new Variable { Name = $"__FAST.LEM.Logbook", DataType = VariableDataType.String, AccessRight = VariableAccessRight.ReadWriteValue };
            projectVariables.Add(Tuple.Create("Intern", v));
            v = new Variable { Name = $"__FAST.LEM.NumberOfLogbookItems", DataType = VariableDataType.Unsigned16, AccessRight = VariableAccessRight.ReadWriteValue };
            projectVariables.Add(Tuple.Create("Intern", v));
            v = new Variable { Name = $"__FAST.LEM.NumberOfCurrentAlarms", DataType = VariableDataType.Unsigned16, AccessRight = VariableAccessRight.ReadWriteValue };
            projectVariables.Add(Tuple.Create("Intern", v));
            v = new Variable { Name = $"__FAST.LEM.CurrentAlarms", DataType = VariableDataType.String, AccessRight = VariableAccessRight.ReadWriteValue };
            projectVariables.Add(Tuple.Create("Intern", v));


            // Same overwrite, delete-first and insert-logging pattern as
            // InsertTargetGroupVariables.
            projectVariables.ToLookup(item => item.Item1, item => item).ToList().ForEach(s =>
            {
                if (overwrite)
                {
                    bool success = variableSystem.DeleteVariables(s.Key, s.ToList().ConvertAll(t => t.Item1));
                    try
                    {
                        success = variableSystem.InsertVariables(s.Key, s.ToList().ConvertAll(t => t.Item2));
                    }
                    catch (Exception e)
                    {
                        _logger?.Log(LogType.Information, $"UpdateVariables not successfull -->  error: {e.Message} - {e.InnerException}");
                    }
                }
                else
                {
                    try
                    {
                        bool success = variableSystem.InsertVariables(s.Key, s.ToList().ConvertAll(t => t.Item2));
                    }
                    catch (Exception e)
                    {
                        _logger?.Log(LogType.Information, $"UpdateVariables not successfull -->  error: {e.Message} - {e.InnerException}");
                    }
                }
            });
        }

        /// <summary>
        /// Insert LLS Variables.
        /// </summary>
        /// <param name="variableSystem"></param>
        /// <param name="overwrite"></param>
        private void InsertLLSVariables(IVariableSystem variableSystem, bool overwrite)
        {
            List<Tuple<string, Variable>> projectVariables = new List<Tuple<string, Variable>>();
            // Same LCID definition as InsertLCIDVariable, combined with the overwrite handling
            // used by the other helpers.
            Variable v = new Variable { Name = $"__CURRENT_LANGUAGE.LCID", ClientIntern = true, DataType = VariableDataType.Unsigned32, AccessRight = VariableAccessRight.ReadWriteValue };
            projectVariables.Add(Tuple.Create("Intern", v));


            // Same overwrite, delete-first and insert-logging pattern as
            // InsertTargetGroupVariables.
            projectVariables.ToLookup(item => item.Item1, item => item).ToList().ForEach(s =>
            {
                if (overwrite)
                {
                    bool success = variableSystem.DeleteVariables(s.Key, s.ToList().ConvertAll(t => t.Item1));
                    try
                    {
                        success = variableSystem.InsertVariables(s.Key, s.ToList().ConvertAll(t => t.Item2));
                    }
                    catch (Exception e)
                    {
                        _logger?.Log(LogType.Information, $"UpdateVariables not successfull -->  error: {e.Message} - {e.InnerException}");
                    }
                }
                else
                {
                    try
                    {
                        bool success = variableSystem.InsertVariables(s.Key, s.ToList().ConvertAll(t => t.Item2));
                    }
                    catch (Exception e)
                    {
                        _logger?.Log(LogType.Information, $"UpdateVariables not successfull -->  error: {e.Message} - {e.InnerException}");
                    }
                }
            });
        }
        private void InsertLSHVariables(IVariableSystem variableSystem, ILMH lmh, bool overwrite)
        {
            // Builds one Unsigned8 variable per non-null component from its instance path. When
            // the path is null or empty, the component name is used instead.
            List<Tuple<string, Variable>> projectVariables = new List<Tuple<string, Variable>>();
            foreach (var item in lmh.Components)
            {
                if (item != null)
                {
                    string instancePath = item.InstancePath;
                    if (String.IsNullOrEmpty(instancePath))
                    {
                        instancePath = item.Name;
                    }
                    // Replace removes every occurrence of "IoConfig_Globals.", not only a leading
                    // one.
                    if (instancePath.Contains($"IoConfig_Globals."))
                    {
                        instancePath = instancePath.Replace($"IoConfig_Globals.", "");
                    }
                    // Cuts off the last segment. For example, "IoConfig_Globals.Plc.Module.Axis"
                    // becomes "Plc.Module.Axis", then "Plc.Module", then "Plc_Module", giving
                    // "__FAST.LSH.Plc_Module". A path with no dot makes LastIndexOf return -1, and
                    // Substring then throws ArgumentOutOfRangeException.
                    instancePath = instancePath.Substring(0, instancePath.LastIndexOf("."));
                    // Dots become underscores, so the reduced path forms one name segment after
                    // the prefix.
                    instancePath = instancePath.Replace(".", "_");
                    var v = new Variable
                    {
                        Name = $"{VariableGroupPrefix}{instancePath}",
                        DataType = VariableDataType.Unsigned8,
                        AccessRight = VariableAccessRight.ReadWriteValue
                    };
                    // Components whose paths differ only in their last segment produce the same
                    // name, so the batch can hold that name more than once.
                    projectVariables.Add(Tuple.Create("Intern", v));
                }
            }

            // Same overwrite, delete-first and insert-logging pattern as
            // InsertTargetGroupVariables.
            projectVariables.ToLookup(item => item.Item1, item => item).ToList().ForEach(s =>
            {
                if (overwrite)
                {
                    bool success = variableSystem.DeleteVariables(s.Key, s.ToList().ConvertAll(t => t.Item1));
                    try
                    {
                        success = variableSystem.InsertVariables(s.Key, s.ToList().ConvertAll(t => t.Item2));
                    }
                    catch (Exception e)
                    {
                        _logger?.Log(LogType.Information, $"UpdateVariables not successfull -->  error: {e.Message} - {e.InnerException}");
                    }
                }
                else
                {
                    try
                    {
                        bool success = variableSystem.InsertVariables(s.Key, s.ToList().ConvertAll(t => t.Item2));
                    }
                    catch (Exception e)
                    {
                        _logger?.Log(LogType.Information, $"UpdateVariables not successfull -->  error: {e.Message} - {e.InnerException}");
                    }
                }
            });
        }

        /// <summary>
        /// Insert LMH Variable.
        /// </summary>
        /// <param name="variableSystem"></param>
        /// <param name="overwrite"></param>
        private void InsertLMHVariable(IVariableSystem variableSystem, bool overwrite)
        {
            // Four LMH device-tree and component variables in "Intern": two strings, one bit and
            // one Unsigned16 counter.
            List<Tuple<string, Variable>> projectVariables = new List<Tuple<string, Variable>>();
            Variable v = new Variable { Name = $"__FAST.LMH.DeviceTree", DataType = VariableDataType.String, AccessRight = VariableAccessRight.ReadWriteValue };
            projectVariables.Add(Tuple.Create("Intern", v));
            v = new Variable { Name = $"__FAST.LMH.ResetComponentInstanceID", DataType = VariableDataType.Bit, AccessRight = VariableAccessRight.ReadWriteValue };
            projectVariables.Add(Tuple.Create("Intern", v));
            v = new Variable { Name = $"__FAST.LMH.NumberOfComponents", DataType = VariableDataType.Unsigned16, AccessRight = VariableAccessRight.ReadWriteValue };
            projectVariables.Add(Tuple.Create("Intern", v));
            v = new Variable { Name = $"__FAST.LMH.ComponentInstanceID", DataType = VariableDataType.String, AccessRight = VariableAccessRight.ReadWriteValue};
            projectVariables.Add(Tuple.Create("Intern", v));

            // Same overwrite, delete-first and insert-logging pattern as
            // InsertTargetGroupVariables.
            projectVariables.ToLookup(item => item.Item1, item => item).ToList().ForEach(s =>
            {
                if (overwrite)
                {
                    bool success = variableSystem.DeleteVariables(s.Key, s.ToList().ConvertAll(t => t.Item1));
                    try
                    {
                        success = variableSystem.InsertVariables(s.Key, s.ToList().ConvertAll(t => t.Item2));
                    }
                    catch (Exception e)
                    {
                        _logger?.Log(LogType.Information, $"UpdateVariables not successfull -->  error: {e.Message} - {e.InnerException}");
                    }
                }
                else
                {
                    try
                    {
                        bool success = variableSystem.InsertVariables(s.Key, s.ToList().ConvertAll(t => t.Item2));
                    }
                    catch (Exception e)
                    {
                        _logger?.Log(LogType.Information, $"UpdateVariables not successfull -->  error: {e.Message} - {e.InnerException}");
                    }
                }
            });
        }
        /// <summary>
        /// Single-variable form. The given name is also used as the display text, the type is
        /// Unsigned8, and the singular DeleteVariable and InsertVariable calls run with no
        /// exception handling.
        /// </summary>
        private void InsertLMHVariable(IVariableSystem variableSystem, string VariableName, bool overwrite)
        {
            var v = new Variable
            {
                Name = VariableName,
                Text = VariableName,
                DataType = VariableDataType.Unsigned8,
                AccessRight = VariableAccessRight.ReadWriteValue
            };

            if (overwrite)
            {
                var success = variableSystem.DeleteVariable("Intern", v.Name);
                success = variableSystem.InsertVariable("Intern", v);
            }
            else
            {
                var success = variableSystem.InsertVariable("Intern", v);
            }
        }

        /// <summary>
        /// Insert LLM Variable.
        /// </summary>
        /// <param name="variableSystem"></param>
        /// <param name="overwrite"></param>
        private void InsertLLMVariable(IVariableSystem variableSystem, bool overwrite)
        {
            // Two LLM string variables in "Intern".
            List<Tuple<string, Variable>> projectVariables = new List<Tuple<string, Variable>>();
            Variable v = new Variable { Name = $"__FAST.LLM.LicenseManager", DataType = VariableDataType.String, AccessRight = VariableAccessRight.ReadWriteValue };
            projectVariables.Add(Tuple.Create("Intern", v));
            v = new Variable { Name = $"__FAST.LLM.LicenseComponent", DataType = VariableDataType.String, AccessRight = VariableAccessRight.ReadWriteValue };
            projectVariables.Add(Tuple.Create("Intern", v));


            // Same overwrite, delete-first and insert-logging pattern as
            // InsertTargetGroupVariables.
            projectVariables.ToLookup(item => item.Item1, item => item).ToList().ForEach(s =>
            {
                if (overwrite)
                {
                    bool success = variableSystem.DeleteVariables(s.Key, s.ToList().ConvertAll(t => t.Item1));
                    try
                    {
                        success = variableSystem.InsertVariables(s.Key, s.ToList().ConvertAll(t => t.Item2));
                    }
                    catch (Exception e)
                    {
                        _logger?.Log(LogType.Information, $"UpdateVariables not successfull -->  error: {e.Message} - {e.InnerException}");
                    }
                }
                else
                {
                    try
                    {
                        bool success = variableSystem.InsertVariables(s.Key, s.ToList().ConvertAll(t => t.Item2));
                    }
                    catch (Exception e)
                    {
                        _logger?.Log(LogType.Information, $"UpdateVariables not successfull -->  error: {e.Message} - {e.InnerException}");
                    }
                }
            });
        }

        /// <summary>
        /// Insert LAM Variable.
        /// </summary>
        /// <param name="variableSystem"></param>
        /// <param name="overwrite"></param>
        private void InsertLAMVariable(IVariableSystem variableSystem, bool overwrite)
        {
            // One LAM string variable in "Intern".
            List<Tuple<string, Variable>> projectVariables = new List<Tuple<string, Variable>>();
            Variable v = new Variable { Name = $"__FAST.LAM.AssetManager", DataType = VariableDataType.String, AccessRight = VariableAccessRight.ReadWriteValue };
            projectVariables.Add(Tuple.Create("Intern", v));

            // Same overwrite, delete-first and insert-logging pattern as
            // InsertTargetGroupVariables.
            projectVariables.ToLookup(item => item.Item1, item => item).ToList().ForEach(s =>
            {
                if (overwrite)
                {
                    bool success = variableSystem.DeleteVariables(s.Key, s.ToList().ConvertAll(t => t.Item1));
                    try
                    {
                        success = variableSystem.InsertVariables(s.Key, s.ToList().ConvertAll(t => t.Item2));
                    }
                    catch (Exception e)
                    {
                        _logger?.Log(LogType.Information, $"UpdateVariables not successfull -->  error: {e.Message} - {e.InnerException}");
                    }
                }
                else
                {
                    try
                    {
                        bool success = variableSystem.InsertVariables(s.Key, s.ToList().ConvertAll(t => t.Item2));
                    }
                    catch (Exception e)
                    {
                        _logger?.Log(LogType.Information, $"UpdateVariables not successfull -->  error: {e.Message} - {e.InnerException}");
                    }
                }
            });
        }

        /// <summary>
        /// Insert Process Data Internal Variable System (Internal Use).
        /// </summary>
        /// <param name="variableSystem"></param>
        /// <param name="lmh"></param>
        /// <param name="overwrite"></param>
        /// <param name="maxCount"></param>
        public void InsertProcessDataInternalVariableSystem(IVariableSystem variableSystem, ILMH lmh, bool overwrite, int maxCount = 100)
        {
            // Creates the internal structure and variables in a fixed order: the logbook structure
            // first, then the target-group, system, LEM, LMH and LLM variables, and last the LCID
            // variable. Each helper that takes overwrite deletes before inserting when it is true.
            if (variableSystem != null)
            {
                //Insert FAST structures
                InsertStructure(variableSystem, overwrite);

                //Insert FAST variables
                InsertTargetGroupVariables(variableSystem, overwrite);
                // A delete exception in any overwrite step escapes and stops the steps after it;
                // insert exceptions are only logged.
                InsertSystemVariables(variableSystem, overwrite);
                InsertLEMVariable(variableSystem, overwrite);
                InsertLMHVariable(variableSystem, overwrite);


                InsertLLMVariable(variableSystem, overwrite);

                // InsertLCIDVariable takes no overwrite flag, so this last step always only
                // inserts, and its failures are logged rather than thrown.
                InsertLCIDVariable(variableSystem);
            }
        }
        /// <summary>
        /// Overload that adds only the client-internal language, user and page variables. None of
        /// the three helpers deletes first or catches exceptions, so a failure in one skips the
        /// ones after it.
        /// </summary>
        public void InsertProcessDataInternalVariableSystem(IVariableSystem variableSystem, int maxCount = 100)
        {
            if (variableSystem != null)
            {
                InsertLangVariable(variableSystem);
                InsertUserVariable(variableSystem);

                InsertPageVariable(variableSystem);

            }
        }

        /// <summary>
        /// Update PLC Address Variables.
        /// </summary>
        /// <param name="variableSystem"></param>
        private void UpdatePLCAddressVariables(IVariableSystem variableSystem, string plcAddress)
        {
            // Rewrites the first dot-separated part of every variable's PLC address on every
            // channel. It then writes each channel's variables back in one UpdateVariables call
            // keyed by their names.
            IEnumerable<RaldeRen.Provider.Channel> channels = variableSystem.GetChannels();
            foreach (var c in channels)
            {
                // Variables are read per channel, using the channel name as the variable group.
                IEnumerable<RaldeRen.Provider.Variable> variables = variableSystem.GetVariables(c.Name);
                List<string> ListToDel = new List<string>();
                foreach (var v in variables)
                {
                    // Each name is recorded before the address changes, so UpdateVariables gets
                    // the list of names alongside the edited objects.
                    ListToDel.Add(v.Name);
                    // Example: address "s=|var|OldPlc.Application.GVL.x" with plcAddress "NewPlc"
                    // becomes "s=|var|NewPlc.Application.GVL.x". An address with no dot is
                    // replaced entirely by the new first part, and a null PLCAddress throws on
                    // Split.
                    string[] PLCAddress = v.PLCAddress.Split('.');
                    PLCAddress[0] = $"s=|var|{plcAddress}";
                    v.PLCAddress = string.Join(".", PLCAddress);
                }

                variableSystem.UpdateVariables(c.Name, ListToDel, variables);
            }
        }

        /// <summary>
        /// Update Process Data External Variable System (Internal Use).
        /// </summary>
        /// <param name="variableSystem"></param>
        /// <param name="plcAddress"></param>
        public void UpdateProcessDataExternalVariableSystem(IVariableSystem variableSystem, string plcAddress)
        {
            // A null variable system leaves every address unchanged.
            if (variableSystem != null)
            {
                //Update PLC Address Variables
                UpdatePLCAddressVariables(variableSystem, plcAddress);
            }
        }

        /// <summary>
        /// Insert Process Data External Variable System (Example).
        /// </summary>
        /// <param name="variableSystem"></param>
        /// <param name="maxCount"></param>
        public void InsertProcessDataExternalVariableSystem(IVariableSystem variableSystem, int maxCount = 100)
        {
            // Inserts one OPC UA channel and then, under that channel's name, maxCount sample
            // variables from MocDataHelper. The channel is inserted first because the variable
            // batch is addressed by its name.
            if (variableSystem != null)
            {
                //Insert Channel
                variableSystem.InsertChannel(new RaldeRen.Provider.Channel()
                {
                    Name = "M1001BeckhoffSPS",
                    ChannelType = ChannelType.OPCUA,
                    DeviceId = "Sample",
                    Comment = "Communication to  lanrovel plc"
                });

                #region Insert Variables

                variableSystem.InsertVariables("M1001BeckhoffSPS",
                    MocDataHelper.GetVariables("X1002.Variable", maxCount));

                #endregion
            }
        }

        /// <summary>
        /// Add Channel Settings.
        /// </summary>
        /// <param name="variableSystem"></param>
        /// <param name="url"></param>
        /// <param name="defaultAccesspath"></param>
        public void AddChannelSettings(IVariableSystem variableSystem, string url, string defaultAccesspath, bool singleAccessFieldElementsWithIndexRange, bool writeSingleFieldElements)
        {
            // For every channel, replaces the comment with a fixed note and configures only the
            // first OPCUAChannelConfig found.
            if (variableSystem != null)
            {
                IEnumerable<RaldeRen.Provider.Channel> channels = variableSystem.GetChannels();

                foreach (var channel in channels)
                {
                    channel.Comment = "Browser: OPCUA\\RaldeRen.LanrovelOPCUA.Brw.dll and Default-Accesspath: urn:Lanrovel:PLCOpen";
                    foreach (var item in channel.ChannelConfigs)
                    {
                        OPCUAChannelConfig opcUAChannelConfig = item as OPCUAChannelConfig;
                        if (opcUAChannelConfig != null)
                        {
                            // url is stored as the computer name exactly as given; nothing here
                            // checks or normalizes it.
                            opcUAChannelConfig.ComputerName = url;
                            opcUAChannelConfig.DefaultAccesspath = defaultAccesspath;
                            opcUAChannelConfig.WriteSingleFieldElements = writeSingleFieldElements;
                            opcUAChannelConfig.SingleAccessFieldElementsWithIndexRange = singleAccessFieldElementsWithIndexRange;
                            // These two options are set to fixed values on every call, whatever
                            // the arguments are.
                            opcUAChannelConfig.OnCreateMonitorItemsDoNotUseRegisterNodes = false;
                            opcUAChannelConfig.OnReadingWritingVariablesUseNodeId = true;
                            // The break stops the inner loop, so any later OPC UA config on the
                            // same channel keeps its settings.
                            break;
                        }
                    }
                    // UpdateChannel also runs for a channel that has no OPC UA config, so that
                    // channel's comment is still replaced.
                    variableSystem.UpdateChannel(channel.Name, channel);
                }
            }
        }

        /// <summary>
        /// Update Channel Settings.
        /// </summary>
        /// <param name="variableSystem"></param>
        /// <param name="url"></param>
        public void UpdateChannelSettings(IVariableSystem variableSystem, string url, string defaultAccesspath, bool singleAccessFieldElementsWithIndexRange , bool writeSingleFieldElements)
        {
            // Same walk over channels as AddChannelSettings, but the existing computer name is
            // edited rather than set. Substrings are replaced in place, and the other options come
            // from the arguments or fixed values.
            if (variableSystem != null)
            {
                IEnumerable<RaldeRen.Provider.Channel> channels = variableSystem.GetChannels();

                foreach (var channel in channels)
                {
                    channel.Comment = "Browser: OPCUA\\RaldeRen.LanrovelOPCUA.Brw.dll and Default-Accesspath: urn:Lanrovel:PLCOpen";
                    foreach (var item in channel.ChannelConfigs)
                    {
                        OPCUAChannelConfig opcUAChannelConfig = item as OPCUAChannelConfig;
                        if (opcUAChannelConfig != null)
                        {
                            if (opcUAChannelConfig.ComputerName.Contains("localhost"))
                            {
                                opcUAChannelConfig.ComputerName = opcUAChannelConfig.ComputerName.Replace("localhost", "127.0.0.1");
                            }
                            if (opcUAChannelConfig.ComputerName.Contains("4840"))
                            {
                                opcUAChannelConfig.ComputerName = opcUAChannelConfig.ComputerName.Replace("4840", "4855");
                            }
                            opcUAChannelConfig.SingleAccessFieldElementsWithIndexRange = singleAccessFieldElementsWithIndexRange;
                            opcUAChannelConfig.WriteSingleFieldElements = writeSingleFieldElements;
                            opcUAChannelConfig.OnCreateMonitorItemsDoNotUseRegisterNodes = false;
                            opcUAChannelConfig.OnReadingWritingVariablesUseNodeId = true;
                            opcUAChannelConfig.DefaultAccesspath = defaultAccesspath;
                            break;
                        }
                    }
                    // Each channel is written back by its name after its first OPC UA config, if
                    // any, has been edited.
                    variableSystem.UpdateChannel(channel.Name, channel);
                }
            }
        }

        /// <summary>
        /// Insert Alarm Class.
        /// </summary>
        /// <param name="alarmSystem"></param>
        /// <param name="overwrite"></param>
        private void InsertAlarmClass(IAlarmSystem alarmSystem, bool overwrite)
        {
            // Inserts six alarm classes whose names contain "LEM": ERROR, TROUBLE, FAULT,
            // WARNING_LOCK, WARNING and INFO. InsertNumericAlarm, InsertAlarms and InsertAlarm
            // later use the first class with "LEM" in its name, in the order GetAlarmClasses
            // returns them, and this method does not set that order.
            AlarmClass alarmClass = new AlarmClass();
            alarmClass.Name = "ERROR_LEM";
            alarmClass.Text = "ERROR_LEM";
            alarmClass.Comment = "Lanrovel specific FAST Frame error class";
            // All four background colors are opaque white and both inactive foreground colors are
            // opaque black; only the two active foreground colors vary between classes.
            alarmClass.BackColorActive = System.Drawing.Color.FromArgb(255, 255, 255, 255);
            alarmClass.BackColorActiveAcknowledge = System.Drawing.Color.FromArgb(255, 255, 255, 255);
            alarmClass.BackColorInActive = System.Drawing.Color.FromArgb(255, 255, 255, 255);
            alarmClass.BackColorInActiveAcknowledge = System.Drawing.Color.FromArgb(255, 255, 255, 255);
            alarmClass.ForeColorActive = System.Drawing.Color.FromArgb(255, 230, 0, 48);
            alarmClass.ForeColorInActive = System.Drawing.Color.FromArgb(255, 0, 0, 0);
            alarmClass.ForeColorActiveAcknowledge = System.Drawing.Color.FromArgb(255, 230, 0, 48);
            alarmClass.ForeColorInActiveAcknowledge = System.Drawing.Color.FromArgb(255, 0, 0, 0);
            // Save is false on every class created here.
            alarmClass.Save = false;
            // The first four classes use AlarmTypeAcknowledge; WARNING_LEM and INFO_LEM use
            // Normal.
            alarmClass.AcknowledgeType = AcknowledgeType.AlarmTypeAcknowledge;
            // With overwrite each class is deleted by name and inserted again; otherwise it is
            // only inserted. Results are dropped, and the same pattern repeats for each class
            // below.
            if (overwrite)
            {
                var success = alarmSystem.DeleteAlarmClass(alarmClass.Name);
                success = alarmSystem.InsertAlarmClass(alarmClass);
            }
            else
            {
                var success = alarmSystem.InsertAlarmClass(alarmClass);
            }

            // TROUBLE_LEM matches ERROR_LEM in every setting apart from its name and text.
            alarmClass = new AlarmClass();
            alarmClass.Name = "TROUBLE_LEM";
            alarmClass.Text = "TROUBLE_LEM";
            alarmClass.Comment = "Lanrovel specific FAST Frame error class";
            alarmClass.BackColorActive = System.Drawing.Color.FromArgb(255, 255, 255, 255);
            alarmClass.BackColorActiveAcknowledge = System.Drawing.Color.FromArgb(255, 255, 255, 255);
            alarmClass.BackColorInActive = System.Drawing.Color.FromArgb(255, 255, 255, 255);
            alarmClass.BackColorInActiveAcknowledge = System.Drawing.Color.FromArgb(255, 255, 255, 255);
            alarmClass.ForeColorActive = System.Drawing.Color.FromArgb(255, 230, 0, 48);
            alarmClass.ForeColorInActive = System.Drawing.Color.FromArgb(255, 0, 0, 0);
            alarmClass.ForeColorActiveAcknowledge = System.Drawing.Color.FromArgb(255, 230, 0, 48);
            alarmClass.ForeColorInActiveAcknowledge = System.Drawing.Color.FromArgb(255, 0, 0, 0);
            alarmClass.Save = false;
            alarmClass.AcknowledgeType = AcknowledgeType.AlarmTypeAcknowledge;
            if (overwrite)
            {
                var success = alarmSystem.DeleteAlarmClass(alarmClass.Name);
                success = alarmSystem.InsertAlarmClass(alarmClass);
            }
            else
            {
                var success = alarmSystem.InsertAlarmClass(alarmClass);
            }


            // FAULT_LEM matches ERROR_LEM in every setting apart from its name and text.
            alarmClass = new AlarmClass();
            alarmClass.Name = "FAULT_LEM";
            alarmClass.Text = "FAULT_LEM";
            alarmClass.Comment = "Lanrovel specific FAST Frame error class";
            alarmClass.BackColorActive = System.Drawing.Color.FromArgb(255, 255, 255, 255);
            alarmClass.BackColorActiveAcknowledge = System.Drawing.Color.FromArgb(255, 255, 255, 255);
            alarmClass.BackColorInActive = System.Drawing.Color.FromArgb(255, 255, 255, 255);
            alarmClass.BackColorInActiveAcknowledge = System.Drawing.Color.FromArgb(255, 255, 255, 255);
            alarmClass.ForeColorActive = System.Drawing.Color.FromArgb(255, 230, 0, 48);
            alarmClass.ForeColorInActive = System.Drawing.Color.FromArgb(255, 0, 0, 0);
            alarmClass.ForeColorActiveAcknowledge = System.Drawing.Color.FromArgb(255, 230, 0, 48);
            alarmClass.ForeColorInActiveAcknowledge = System.Drawing.Color.FromArgb(255, 0, 0, 0);
            alarmClass.Save = false;
            alarmClass.AcknowledgeType = AcknowledgeType.AlarmTypeAcknowledge;
            if (overwrite)
            {
                var success = alarmSystem.DeleteAlarmClass(alarmClass.Name);
                success = alarmSystem.InsertAlarmClass(alarmClass);
            }
            else
            {
                var success = alarmSystem.InsertAlarmClass(alarmClass);
            }


            alarmClass = new AlarmClass();
            // Both warning classes share an active foreground color that differs from the error
            // classes.
            alarmClass.Name = "WARNING_LOCK_LEM";
            alarmClass.Text = "WARNING_LOCK_LEM";
            alarmClass.Comment = "Lanrovel specific FAST Frame error class";
            alarmClass.BackColorActive = System.Drawing.Color.FromArgb(255, 255, 255, 255);
            alarmClass.BackColorActiveAcknowledge = System.Drawing.Color.FromArgb(255, 255, 255, 255);
            alarmClass.BackColorInActive = System.Drawing.Color.FromArgb(255, 255, 255, 255);
            alarmClass.BackColorInActiveAcknowledge = System.Drawing.Color.FromArgb(255, 255, 255, 255);
            alarmClass.ForeColorActive = System.Drawing.Color.FromArgb(255, 241, 145, 66);
            alarmClass.ForeColorInActive = System.Drawing.Color.FromArgb(255, 0, 0, 0);
            alarmClass.ForeColorActiveAcknowledge = System.Drawing.Color.FromArgb(255, 241, 145, 66);
            alarmClass.ForeColorInActiveAcknowledge = System.Drawing.Color.FromArgb(255, 0, 0, 0);
            alarmClass.Save = false;
            alarmClass.AcknowledgeType = AcknowledgeType.AlarmTypeAcknowledge;
            if (overwrite)
            {
                var success = alarmSystem.DeleteAlarmClass(alarmClass.Name);
                success = alarmSystem.InsertAlarmClass(alarmClass);
            }
            else
            {
                var success = alarmSystem.InsertAlarmClass(alarmClass);
            }

            alarmClass = new AlarmClass();
            alarmClass.Name = "WARNING_LEM";
            alarmClass.Text = "WARNING_LEM";
            alarmClass.Comment = "Lanrovel specific FAST Frame error class";
            alarmClass.BackColorActive = System.Drawing.Color.FromArgb(255, 255, 255, 255);
            alarmClass.BackColorActiveAcknowledge = System.Drawing.Color.FromArgb(255, 255, 255, 255);
            alarmClass.BackColorInActive = System.Drawing.Color.FromArgb(255, 255, 255, 255);
            alarmClass.BackColorInActiveAcknowledge = System.Drawing.Color.FromArgb(255, 255, 255, 255);
            alarmClass.ForeColorActive = System.Drawing.Color.FromArgb(255, 241, 145, 66);
            alarmClass.ForeColorInActive = System.Drawing.Color.FromArgb(255, 0, 0, 0);
            alarmClass.ForeColorActiveAcknowledge = System.Drawing.Color.FromArgb(255, 241, 145, 66);
            alarmClass.ForeColorInActiveAcknowledge = System.Drawing.Color.FromArgb(255, 0, 0, 0);
            alarmClass.Save = false;
            alarmClass.AcknowledgeType = AcknowledgeType.Normal;
            if (overwrite)
            {
                var success = alarmSystem.DeleteAlarmClass(alarmClass.Name);
                success = alarmSystem.InsertAlarmClass(alarmClass);
            }
            else
            {
                var success = alarmSystem.InsertAlarmClass(alarmClass);
            }


            // INFO_LEM has its own active foreground color and Normal acknowledgement.
            alarmClass = new AlarmClass();
            alarmClass.Name = "INFO_LEM";
            alarmClass.Text = "INFO_LEM";
            alarmClass.Comment = "Lanrovel specific FAST Frame error class";
            alarmClass.BackColorActive = System.Drawing.Color.FromArgb(255, 255, 255, 255);
            alarmClass.BackColorActiveAcknowledge = System.Drawing.Color.FromArgb(255, 255, 255, 255);
            alarmClass.BackColorInActive = System.Drawing.Color.FromArgb(255, 255, 255, 255);
            alarmClass.BackColorInActiveAcknowledge = System.Drawing.Color.FromArgb(255, 255, 255, 255);
            alarmClass.ForeColorActive = System.Drawing.Color.FromArgb(255, 0, 48, 112);
            alarmClass.ForeColorInActive = System.Drawing.Color.FromArgb(255, 0, 0, 0);
            alarmClass.ForeColorActiveAcknowledge = System.Drawing.Color.FromArgb(255, 0, 48, 112);
            alarmClass.ForeColorInActiveAcknowledge = System.Drawing.Color.FromArgb(255, 0, 0, 0);
            alarmClass.Save = false;
            alarmClass.AcknowledgeType = AcknowledgeType.Normal;
            if (overwrite)
            {
                var success = alarmSystem.DeleteAlarmClass(alarmClass.Name);
                success = alarmSystem.InsertAlarmClass(alarmClass);
            }
            else
            {
                var success = alarmSystem.InsertAlarmClass(alarmClass);
            }
        }

        /// <summary>
        /// Insert Numeric Alarm Type.
        /// </summary>
        /// <param name="alarmSystem"></param>
        /// <param name="lmh"></param>
        /// <param name="lxdList"></param>
        /// <param name="overwrite"></param>
        private void InsertNumericAlarmType(IAlarmSystem alarmSystem, ILMH lmh, List<LXDErrorIDList> lxdList, bool overwrite)
        {
            // Rebuilds the shared type list from scratch. InsertAlarms later creates one alarm per
            // entry, so this list decides which alarms exist.
            NumericalAlarmTypes = new List<NumericalAlarmType>();
            // Only English lists (LCID 1033) produce types. Lists in other languages are used only
            // by InsertNumericAlarm, for the extra texts.
            foreach (LXDErrorIDList errorList in lxdList.Where(x => x.CultureInfo.LCID.Equals(1033)))
            {
                // A list with a device part is read only as a device list; its application part is
                // read only when the device part is null.
                if (errorList.LXDList?.Device != null)
                {
                    foreach (LXDDeviceError data in errorList.LXDList?.Device?.ErrorList)
                    {
                        NumericalAlarmType newNumericalAlarm = new NumericalAlarmType();
                        string numericalAlarmTypeName = data.RID;

                        // For a dotted RID, the part before the first dot names the type, so
                        // "Err_12.3" and "Err_12.4" share the type "Err_12". RIDs ending in ".0"
                        // create no type.
                        if (data.RID.Contains("."))
                        {
                            if (!data.RID.EndsWith(".0"))
                            {
                                // A RID that starts with a dot has IndexOf 0, so the whole RID is
                                // kept as the name.
                                if (data.RID.IndexOf(".") > 0)
                                {
                                    numericalAlarmTypeName = data.RID.Substring(0, data.RID.IndexOf("."));
                                }

                                // The communication path with its dots turned to underscores;
                                // "Dev.App" becomes "Dev_App". With IsTextRefIDSeparatedByComPath
                                // set the type is "Dev_App_Err_12", otherwise "Err_12". The name
                                // is checked against every type built so far, across all lists, so
                                // its first occurrence wins.
                                string comPath = errorList.CommunicationPath.Replace(".", "_");
                                // no duplicate with same communication path
                                if (NumericalAlarmTypes.Any(s => s.Name == (Settings.Default.IsTextRefIDSeparatedByComPath ? $"{comPath}_{numericalAlarmTypeName}" : numericalAlarmTypeName)) == false)
                                {
                                    if (Settings.Default.IsTextRefIDSeparatedByComPath)
                                    {
                                        newNumericalAlarm.Name = $"{comPath}_{numericalAlarmTypeName}";
                                    }
                                    else
                                    {
                                        newNumericalAlarm.Name = $"{numericalAlarmTypeName}";
                                    }
                                    newNumericalAlarm.ResetMode = 0;
                                    newNumericalAlarm.Comment = "";
                                    // The acknowledge, state and priority modes are the same for
                                    // every type built here, and ResetMode is 0.
                                    newNumericalAlarm.AcknowledgeVariableMode = AlarmTypeVariableMode.AlarmName;
                                    newNumericalAlarm.StateVariableMode = AlarmTypeVariableMode.AlarmName;
                                    newNumericalAlarm.PriorityMode = AlarmTypePriorityMode.DataType;
                                    NumericalAlarmTypes.Add(newNumericalAlarm);
                                }
                            }
                        }
                        else
                        {
                            // For a dotless RID, one ending in "Err_0" is skipped; otherwise the
                            // type name comes from TextRefID, so TextRefID 12 gives "Err_12".
                            if (!data.RID.EndsWith($"{ErrorIDPrefix}0"))
                            {
                                numericalAlarmTypeName = "Err_Unknown";

                                // With TextRefID 0 nothing is added to the list.
                                if (data.TextRefID != 0)
                                {
                                    numericalAlarmTypeName = $"{ErrorIDPrefix}{data.TextRefID.ToString()}";
                                    string comPath = errorList.CommunicationPath.Replace(".", "_");
                                    // no duplicate with same communication path
                                    if (NumericalAlarmTypes.Any(s => s.Name == (Settings.Default.IsTextRefIDSeparatedByComPath ? $"{comPath}_{numericalAlarmTypeName}" : numericalAlarmTypeName)) == false)
                                    {
                                        if (Settings.Default.IsTextRefIDSeparatedByComPath)
                                        {
                                            newNumericalAlarm.Name = $"{comPath}_{numericalAlarmTypeName}";
                                        }
                                        else
                                        {
                                            newNumericalAlarm.Name = $"{numericalAlarmTypeName}";
                                        }
                                        newNumericalAlarm.ResetMode = 0;
                                        newNumericalAlarm.Comment = "";
                                        newNumericalAlarm.AcknowledgeVariableMode = AlarmTypeVariableMode.AlarmName;
                                        newNumericalAlarm.StateVariableMode = AlarmTypeVariableMode.AlarmName;
                                        newNumericalAlarm.PriorityMode = AlarmTypePriorityMode.DataType;
                                        NumericalAlarmTypes.Add(newNumericalAlarm);
                                    }
                                }
                            }
                        }
                    }
                }
                else if (errorList.LXDList?.Application != null)
                {
                    // Application errors follow the same dotted-RID rule and the same duplicate
                    // check as device errors.
                    foreach (LXDApplicationError data in errorList.LXDList?.Application?.ErrorList)
                    {
                        NumericalAlarmType newNumericalAlarm = new NumericalAlarmType();
                        string numericalAlarmTypeName = data.RID;

                        if (data.RID.Contains("."))
                        {
                            if (!data.RID.EndsWith(".0"))
                            {
                                if (data.RID.IndexOf(".") > 0)
                                {
                                    numericalAlarmTypeName = data.RID.Substring(0, data.RID.IndexOf("."));
                                }

                                string comPath = errorList.CommunicationPath.Replace(".", "_");
                                // no duplicate with same communication path
                                if (NumericalAlarmTypes.Any(s => s.Name == (Settings.Default.IsTextRefIDSeparatedByComPath ? $"{comPath}_{numericalAlarmTypeName}" : numericalAlarmTypeName)) == false)
                                {
                                    if (Settings.Default.IsTextRefIDSeparatedByComPath)
                                    {
                                        newNumericalAlarm.Name = $"{comPath}_{numericalAlarmTypeName}";
                                    }
                                    else
                                    {
                                        newNumericalAlarm.Name = $"{numericalAlarmTypeName}";
                                    }
                                    newNumericalAlarm.ResetMode = 0;
                                    newNumericalAlarm.Comment = "";
                                    newNumericalAlarm.AcknowledgeVariableMode = AlarmTypeVariableMode.AlarmName;
                                    newNumericalAlarm.StateVariableMode = AlarmTypeVariableMode.AlarmName;
                                    newNumericalAlarm.PriorityMode = AlarmTypePriorityMode.DataType;
                                    NumericalAlarmTypes.Add(newNumericalAlarm);
                                }
                            }
                        }
                        else
                        {
                            // Dotless application RIDs add no type, whatever their ending.
                            if (!data.RID.EndsWith($"{ErrorIDPrefix}0"))
                            {
                                numericalAlarmTypeName = "Err_Unknown";
                            }
                        }
                    }
                }
            }
            // With overwrite, all built names are deleted in one batch and then the whole list is
            // inserted; otherwise only the insert runs. An empty list is still sent.
            if (overwrite)
            {
                var success = alarmSystem.DeleteNumericalAlarmTypes(NumericalAlarmTypes.Select(o => o.Name).ToList());
                success = alarmSystem.InsertNumericalAlarmTypes(NumericalAlarmTypes);
            }
            else
            {
                var success = alarmSystem.InsertNumericalAlarmTypes(NumericalAlarmTypes);
            }
        }

        /// <summary>
        /// Insert Numeric Alarm.
        /// </summary>
        /// <param name="alarmSystem"></param>
        /// <param name="lxdList"></param>
        /// <param name="overwrite"></param>
        private void InsertNumericAlarm(IAlarmSystem alarmSystem, List<LXDErrorIDList> lxdList, bool overwrite)
        {
            // Collects the names of all existing alarm classes containing "LEM". Index 0 is used
            // for every alarm below, so when there is no such class, ArgumentOutOfRangeException
            // is thrown at the first error entry.
            List<string> projectAlarmClasses = new List<string>();
            IEnumerable<RaldeRen.Provider.AlarmClass> alarmSystemAlarmClasses = alarmSystem.GetAlarmClasses();

            foreach (var item in alarmSystemAlarmClasses)
            {
                if (item.Name.Contains("LEM"))
                {
                    projectAlarmClasses.Add(item.Name);
                }
            }

            // Handles one English list at a time: its alarms are grouped by parent type name and
            // sent before the next list is read.
            foreach (LXDErrorIDList errorList in lxdList.Where(x => x.CultureInfo.LCID.Equals(1033)))
            {
                // Holds the parent type name for the current entry; it is set again for every
                // entry that gets added.
                string refIDPrefix = "";
                List<Tuple<string, NumericalAlarm>> projectNumAlarms = new List<Tuple<string, NumericalAlarm>>();

                if (errorList.LXDList?.Device != null)
                {
                    foreach (LXDDeviceError data in errorList.LXDList?.Device?.ErrorList)
                    {
                        NumericalAlarm newNumericalAlarm = new NumericalAlarm();

                        // Every alarm starts with its English text, taken from the entry's Value.
                        List<TextInfo> texts = new List<TextInfo>
                        {
                            new TextInfo(1033, data.Value),
                        };

                        // The German text comes from the first list with the same communication
                        // path and a non-1033 LCID, searched for an entry with the same RID. That
                        // text is stored under 1031 whatever LCID the list really has; with no
                        // such list or entry, the alarm keeps only the English text.
                        LXDErrorIDList tempDevice = lxdList.FirstOrDefault(x => x.CommunicationPath == errorList.CommunicationPath && !(x.CultureInfo.LCID.Equals(1033)));
                        LXDStringTableEntry entry = tempDevice?.LXDList.StringTable.Entry.FirstOrDefault(x => x.RID == data.RID);
                        if (entry != null)
                        {
                            var referenceText = new TextInfo(1031, entry.Value);
                            texts.Add(referenceText);
                        }
                        newNumericalAlarm.TextInfos = texts;

                        Int64 tempRid;
                        // Every alarm gets the first LEM class, is enabled, and has priority 0 and
                        // empty parameters.
                        newNumericalAlarm.ClassName = projectAlarmClasses[0];
                        newNumericalAlarm.Comment = "";
                        newNumericalAlarm.Enabled = true;
                        newNumericalAlarm.Parameter1 = "";
                        newNumericalAlarm.Parameter2 = 0;
                        newNumericalAlarm.Priority = 0;
                        // For a dotted RID, the name is the RID with dots turned to underscores
                        // and the value is the number after the first dot. For example, "Err_12.3"
                        // gives name "Err_12_3", value 3 and parent "Err_12", or "Dev_App_Err_12"
                        // with IsTextRefIDSeparatedByComPath and path "Dev.App".
                        if (data.RID.Contains("."))
                        {
                            newNumericalAlarm.Name = data.RID.Replace(".", "_");
                            // Entries ending in ".0" are skipped here too, so they never get an
                            // alarm.
                            if (!data.RID.EndsWith(".0"))
                            {
                                // int.Parse throws FormatException when the part after the first
                                // dot is not a whole number, e.g. "Err_12.3.1".
                                tempRid = int.Parse(data.RID.Substring(data.RID.IndexOf(".") + 1));
                                newNumericalAlarm.Value = (int)tempRid;
                                if (Settings.Default.IsTextRefIDSeparatedByComPath)
                                {
                                    if (refIDPrefix != $"{errorList.CommunicationPath}_{data.RID.Substring(0, data.RID.IndexOf("."))}")
                                    {
                                        refIDPrefix = $"{errorList.CommunicationPath}_{data.RID.Substring(0, data.RID.IndexOf("."))}";
                                    }
                                }
                                else
                                {
                                    if (refIDPrefix != $"{data.RID.Substring(0, data.RID.IndexOf("."))}")
                                    {
                                        refIDPrefix = $"{data.RID.Substring(0, data.RID.IndexOf("."))}";
                                    }
                                }
                                // After this replace, the parent name equals the type name
                                // InsertNumericAlarmType built for the same RID, since both turn
                                // the path's dots into underscores.
                                refIDPrefix = refIDPrefix.Replace(".", "_");
                                projectNumAlarms.Add(Tuple.Create(refIDPrefix, newNumericalAlarm));
                            }
                        }
                        else
                        {
                            newNumericalAlarm.Name = data.RID.Replace(".", "_");
                            // A dotless RID is skipped when it ends in "Err_0" or its TextRefID is
                            // 0. Otherwise TextRefID 7 with Number 4, for example, gives name
                            // "Err_7_4", value 4 and parent "Err_7".
                            if (!data.RID.EndsWith($"{ErrorIDPrefix}0"))
                            {
                                string rid = "Err_Unknown";
                                if (data.TextRefID != 0)
                                {
                                    newNumericalAlarm.Name = $"{ErrorIDPrefix}{data.TextRefID.ToString()}_{data.Number.ToString()}";
                                    rid = $"{ErrorIDPrefix}{data.TextRefID.ToString()}";
                                    if (Settings.Default.IsTextRefIDSeparatedByComPath)
                                    {
                                        // With IsTextRefIDSeparatedByComPath the parent carries
                                        // the path; "Dev.App" and "Err_7" give "Dev_App_Err_7"
                                        // after the replace below.
                                        refIDPrefix = $"{errorList.CommunicationPath}_{rid}";
                                    }
                                    else
                                    {
                                        refIDPrefix = $"{rid}";
                                    }
                                    refIDPrefix = refIDPrefix.Replace(".", "_");
                                    newNumericalAlarm.Value = (int)data.Number;
                                    projectNumAlarms.Add(Tuple.Create(refIDPrefix, newNumericalAlarm));
                                }
                            }
                        }

                    }
                }
                else if (errorList.LXDList?.Application != null)
                {
                    foreach (LXDApplicationError data in errorList.LXDList?.Application?.ErrorList)
                    {
                        NumericalAlarm newNumericalAlarm = new NumericalAlarm();

                        List<TextInfo> texts = new List<TextInfo>
                        {
                            new TextInfo(1033, data.Value),
                        };

                        // Same German-text lookup as for device errors.
                        LXDErrorIDList tempApp = lxdList.FirstOrDefault(x => x.CommunicationPath == errorList.CommunicationPath && !(x.CultureInfo.LCID.Equals(1033)));
                        LXDStringTableEntry entry = tempApp?.LXDList.StringTable.Entry.FirstOrDefault(x => x.RID == data.RID);
                        if (entry != null)
                        {
                            var referenceText = new TextInfo(1031, entry.Value);
                            texts.Add(referenceText);
                        }
                        newNumericalAlarm.TextInfos = texts;

                        Int64 tempRid;
                        // Application alarms get the same class, flags and defaults as device
                        // alarms.
                        newNumericalAlarm.ClassName = projectAlarmClasses[0];
                        newNumericalAlarm.Comment = "";
                        newNumericalAlarm.Enabled = true;
                        newNumericalAlarm.Parameter1 = "";
                        newNumericalAlarm.Parameter2 = 0;
                        newNumericalAlarm.Priority = 0;
                        // Dotted application RIDs use the same name, value and parent rules as
                        // dotted device RIDs.
                        if (data.RID.Contains("."))
                        {
                            newNumericalAlarm.Name = data.RID.Replace(".", "_");
                            if (!data.RID.EndsWith(".0"))
                            {
                                tempRid = int.Parse(data.RID.Substring(data.RID.IndexOf(".") + 1));
                                newNumericalAlarm.Value = (int)tempRid;
                                if (Settings.Default.IsTextRefIDSeparatedByComPath)
                                {
                                    if (refIDPrefix != $"{errorList.CommunicationPath}_{data.RID.Substring(0, data.RID.IndexOf("."))}")
                                    {
                                        refIDPrefix = $"{errorList.CommunicationPath}_{data.RID.Substring(0, data.RID.IndexOf("."))}";
                                    }
                                }
                                else
                                {
                                    if (refIDPrefix != $"{data.RID.Substring(0, data.RID.IndexOf("."))}")
                                    {
                                        refIDPrefix = $"{data.RID.Substring(0, data.RID.IndexOf("."))}";
                                    }
                                }
                                refIDPrefix = refIDPrefix.Replace(".", "_");
                                projectNumAlarms.Add(Tuple.Create(refIDPrefix, newNumericalAlarm));
                            }
                        }
                        else
                        {
                            // Dotless application RIDs are named but never added to the batch, so
                            // they are not sent.
                            newNumericalAlarm.Name = data.RID.Replace(".", "_");
                            if (!data.RID.EndsWith($"{ErrorIDPrefix}0"))
                            {
                                string rid = "Err_Unknown";
                            }
                        }

                    }
                }

                // Sends one batch per parent type name, in the order each name first appeared. The
                // key is the type name built by InsertNumericAlarmType, which runs before this
                // method in InsertProcessDataAlarmSystem.
                projectNumAlarms.ToLookup(item => item.Item1, item => item).ToList().ForEach(s =>
                {
                    if (overwrite)
                    {
                        // With overwrite a delete by key runs before the insert; otherwise only
                        // the insert runs. Results are dropped.
                        var success = alarmSystem.DeleteNumericalAlarms(s.Key, s.ToList().ConvertAll(t => t.Item1));
                        success = alarmSystem.InsertNumericalAlarms(s.Key, s.ToList().ConvertAll(t => t.Item2));
                    }
                    else
                    {
                        var success = alarmSystem.InsertNumericalAlarms(s.Key, s.ToList().ConvertAll(t => t.Item2));
                    }
                });
            }
        }

        /// <summary>
        /// Insert Root Alarm Group.
        /// </summary>
        /// <param name="alarmSystem"></param>
        /// <param name="root"></param>
        /// <param name="overwrite"></param>
        private string InsertRootAlarmGroup(IAlarmSystem alarmSystem, LMHApplicationViewComponent root, bool overwrite)
        {
            // Creates the top-level group named RootAlarmGroupPrefix, with the given component's
            // name as its text, and returns the group name for use as a parent path.
            AlarmGroup newAlarmGroup = new AlarmGroup();
            newAlarmGroup.Name = RootAlarmGroupPrefix;
            newAlarmGroup.Text = root.Name;
            // With overwrite the root group is deleted from parent "" and inserted again;
            // otherwise it is only inserted.
            if (overwrite)
            {
                var success = alarmSystem.DeleteAlarmGroup("", newAlarmGroup.Name);
                success = alarmSystem.InsertAlarmGroup("", newAlarmGroup);
            }
            else
            {
                var success = alarmSystem.InsertAlarmGroup("", newAlarmGroup);
            }
            return RootAlarmGroupPrefix;
        }

        /// <summary>
        /// String overload: Name and Text are both RootAlarmGroupPrefix. It returns that name,
        /// which InsertProcessDataAlarmSystem passes on as the parent path.
        /// </summary>
        private string InsertRootAlarmGroup(IAlarmSystem alarmSystem, string root, bool overwrite)
        {
            AlarmGroup newAlarmGroup = new AlarmGroup();
            newAlarmGroup.Name = RootAlarmGroupPrefix;
            newAlarmGroup.Text = RootAlarmGroupPrefix;
            if (overwrite)
            {
                var success = alarmSystem.DeleteAlarmGroup("", newAlarmGroup.Name);
                success = alarmSystem.InsertAlarmGroup("", newAlarmGroup);
            }
            else
            {
                var success = alarmSystem.InsertAlarmGroup("", newAlarmGroup);
            }
            return RootAlarmGroupPrefix;
        }

        /// <summary>
        /// Insert Device Application Alarm Group.
        /// </summary>
        /// <param name="alarmSystem"></param>
        /// <param name="root"></param>
        /// <param name="lmh"></param>
        /// <param name="overwrite"></param>
        private void InsertDeviceApplicationAlarmGroup(IAlarmSystem alarmSystem, string root, ILMH lmh, bool overwrite)
        {
            // Adds two levels below root: the device group, then the application group under
            // "root.device". Root "LMH_AlarmGroup", device "Ctrl" and application "App" give
            // "LMH_AlarmGroup.Ctrl" and "LMH_AlarmGroup.Ctrl.App". With no DeviceInfo nothing is
            // added.
            if (lmh.DeviceInfo != null)
            {
                AlarmGroup newAlarmGroup = new AlarmGroup();
                newAlarmGroup.Name = lmh.DeviceInfo.Name;
                newAlarmGroup.Text = lmh.DeviceInfo.Name;
                if (overwrite)
                {
                    var success = alarmSystem.DeleteAlarmGroup(root, newAlarmGroup.Name);
                    success = alarmSystem.InsertAlarmGroup(root, newAlarmGroup);
                }
                else
                {
                    var success = alarmSystem.InsertAlarmGroup(root, newAlarmGroup);
                }

                string deviceApplicationAlarmGroup = lmh.DeviceInfo.Name;

                newAlarmGroup = new AlarmGroup();
                newAlarmGroup.Name = lmh.DeviceInfo.Application;
                newAlarmGroup.Text = lmh.DeviceInfo.Application;
                if (overwrite)
                {
                    // The parent path joins group names with dots, the same path form InsertAlarms
                    // starts from.
                    var success = alarmSystem.DeleteAlarmGroup(root + "." + deviceApplicationAlarmGroup, newAlarmGroup.Name);
                    success = alarmSystem.InsertAlarmGroup(root + "." + deviceApplicationAlarmGroup, newAlarmGroup);
                }
                else
                {
                    var success = alarmSystem.InsertAlarmGroup(root + "." + deviceApplicationAlarmGroup, newAlarmGroup);
                }
            }
        }

        /// <summary>
        /// Creates one group under the given parent and returns its full path, so parent "A.B" and
        /// group "C" give "A.B.C". An empty parent gives ".C".
        /// </summary>
        private string InsertAlarmGroup(IAlarmSystem alarmSystem, string _alarmGroup, string _alarmGroupParent, bool overwrite)
        {
            AlarmGroup newAlarmGroup = new AlarmGroup();
            newAlarmGroup.Name = _alarmGroup;
            newAlarmGroup.Text = _alarmGroup;
            if (overwrite)
            {
                var success = alarmSystem.DeleteAlarmGroup(_alarmGroupParent, newAlarmGroup.Name);
                success = alarmSystem.InsertAlarmGroup(_alarmGroupParent, newAlarmGroup);
            }
            else
            {
                var success = alarmSystem.InsertAlarmGroup(_alarmGroupParent, newAlarmGroup);
            }
            return _alarmGroupParent + "." + newAlarmGroup.Name;
        }

        /// <summary>
        /// Insert Alarms.
        /// </summary>
        /// <param name="alarmSystem"></param>
        /// <param name="lmh"></param>
        /// <param name="overwrite"></param>
        private void InsertAlarms(IAlarmSystem alarmSystem, ILMH lmh, bool overwrite)
        {
            // Mirrors each component's instance path as a chain of nested alarm groups below the
            // application group, and adds one alarm per numerical alarm type under the root group.
            // It needs NumericalAlarmTypes from InsertNumericAlarmType and at least one LEM alarm
            // class.
            List<Tuple<string, RaldeRen.Provider.Alarm>> projectAlarms = new List<Tuple<string, RaldeRen.Provider.Alarm>>();
            List<Tuple<string, AlarmGroup>> projectAlarmGroups = new List<Tuple<string, AlarmGroup>>();

            // With a null component list nothing is inserted, not even the alarms for the types.
            if (lmh.Components != null)
            {
                string root = RootAlarmGroupPrefix;
                // Path of the application group made by InsertDeviceApplicationAlarmGroup, e.g.
                // "LMH_AlarmGroup.Ctrl.App". A null DeviceInfo adds empty strings, giving
                // "LMH_AlarmGroup..".
                string rootGroup = root + "." + lmh.DeviceInfo?.Name + "." + lmh.DeviceInfo?.Application;

                List<string> projectAlarmClasses = new List<string>();
                IEnumerable<RaldeRen.Provider.AlarmClass> alarmSystemAlarmClasses = alarmSystem.GetAlarmClasses();

                foreach (var item in alarmSystemAlarmClasses)
                {
                    if (item.Name.Contains("LEM"))
                    {
                        projectAlarmClasses.Add(item.Name);
                    }
                }

                foreach (var item in lmh.Components)
                {
                    if (item != null)
                    {

                        string instancePath = item.InstancePath;
                        if (string.IsNullOrEmpty(instancePath))
                        {
                            instancePath = item.Name;
                        }

                        // The path is split on dots, and the device name, the application name and
                        // three fixed container segments are removed. List.Remove drops only the
                        // first occurrence of each, so "Ctrl.App.IoConfig_Globals.Line1.Motor"
                        // leaves ["Line1", "Motor"].
                        List<string> parameters = instancePath?.Split(new[] { "." }, StringSplitOptions.RemoveEmptyEntries).ToList();
                        if (parameters?.Contains(lmh.DeviceInfo?.Name) ?? false) { parameters.Remove(lmh.DeviceInfo?.Name); }
                        if (parameters?.Contains(lmh.DeviceInfo?.Application) ?? false) { parameters.Remove(lmh.DeviceInfo?.Application); }
                        if (parameters?.Contains("IoConfig_Globals") ?? false) { parameters.Remove("IoConfig_Globals"); }
                        if (parameters?.Contains("ModuleHandlerBase") ?? false) { parameters.Remove("ModuleHandlerBase"); }
                        if (parameters?.Contains("DeviceModuleHandler") ?? false) { parameters.Remove("DeviceModuleHandler"); }
                        instancePath = "";
                        string rootGroup2 = rootGroup;
                        string root2 = rootGroup;
                        // Each remaining segment becomes a group under the previous one: "Line1"
                        // under rootGroup, then "Motor" under rootGroup + ".Line1". instancePath
                        // grows from "Line1" to "Line1_Motor".
                        foreach(var param in parameters)
                        {
                            if(instancePath != "")
                            {
                                instancePath = instancePath + "_" + param;
                            }
                            else
                            {
                                instancePath = param;
                            }
                            AlarmGroup temp1 = new AlarmGroup();
                            temp1.Name = param;
                            temp1.Text = param;
                            List<TextInfo> refTextList = new List<TextInfo>();
                            // With IsTextRefIDSeparatedByComPath set the group gets an empty
                            // TextInfos list. Otherwise its German and English texts both hold the
                            // dotted path so far, e.g. "Line1.Motor".
                            if (Settings.Default.IsTextRefIDSeparatedByComPath)
                            {
                            }
                            else
                            {
                                refTextList.Add(new TextInfo(1031, $"{instancePath.Replace("_", ".")}"));
                                refTextList.Add(new TextInfo(1033, $"{instancePath.Replace("_", ".")}"));
                            }
                            temp1.TextInfos = refTextList;
                            instancePath = instancePath.Replace(".", "_");
                            // Components sharing leading segments add each group once under the
                            // same parent.
                            if (!projectAlarmGroups.Any(g => g.Item1 == rootGroup2 && g.Item2.Name == temp1.Name))
                                projectAlarmGroups.Add(Tuple.Create(rootGroup2, temp1));
                            // Moves the parent path down one level, so the next segment nests
                            // under this group.
                            rootGroup2 = rootGroup2 + "." + temp1.Name;

                            instancePath = instancePath.Replace(".", "_");
                        }
                        
                    }
                }
                
                // One alarm per numerical alarm type, named after the type and linked to it
                // through AlarmTypeName. All of them go under the root group, not under the
                // component groups.
                foreach(var item in NumericalAlarmTypes)
                {
                    RaldeRen.Provider.Alarm newNumAlarm = new RaldeRen.Provider.Alarm();
                    newNumAlarm.Name = item.Name;
                    newNumAlarm.Comment = RootAlarmGroupPrefix;
                    newNumAlarm.VariableEventBitNumber = 0;
                    newNumAlarm.Priority = 0;
                    // The same first LEM class as in InsertNumericAlarm; an empty class list
                    // throws here.
                    newNumAlarm.ClassName = projectAlarmClasses[0];
                    newNumAlarm.AlarmType = AlarmType.NumericalType;
                    // TextParameter
                    List<TextParameter> textParameters = new List<TextParameter>();
                    // A single parent-text parameter is attached, and the texts below carry the
                    // @1@ marker next to it.
                    TextParameter textParameter = new TextParameterParentText();
                    textParameter.Comment = "Parent- Information.";
                    textParameter.IsSystem = false;
                    textParameter.Storable = false;
                    textParameters.Add(textParameter);
                    newNumAlarm.TextParameters = textParameters;

                    List<TextInfo> refTextList = new List<TextInfo>();
                    newNumAlarm.AlarmTypeName = newNumAlarm.Name;
                    // With IsTextRefIDSeparatedByComPath the text is the root prefix, an
                    // underscore, the type name and " : @1@", e.g. "LMH_AlarmGroup_Err_12 : @1@";
                    // otherwise it is "@1@" alone. German and English get the same text.
                    if (Settings.Default.IsTextRefIDSeparatedByComPath)
                    {
                        refTextList.Add(new TextInfo(1031, $"{RootAlarmGroupPrefix}_{item.Name} : @1@"));
                        refTextList.Add(new TextInfo(1033, $"{RootAlarmGroupPrefix}_{item.Name} : @1@"));
                    }
                    else
                    {
                        refTextList.Add(new TextInfo(1031, $"@1@"));
                        refTextList.Add(new TextInfo(1033, $"@1@"));
                    }
                    newNumAlarm.TextInfos = refTextList;
                    projectAlarms.Add(Tuple.Create(root, newNumAlarm));
                }

                // Groups are inserted per parent path, in the order paths first appeared. A group
                // is always queued before any child is queued beneath it, so a parent's batch is
                // sent before its children's batch.
                projectAlarmGroups.ToLookup(item => item.Item1, item => item).ToList().ForEach(s =>
                {
                    if (overwrite)
                    {
                        var success = alarmSystem.DeleteAlarmGroups(s.Key, s.ToList().ConvertAll(t => t.Item1));
                        success = alarmSystem.InsertAlarmGroups(s.Key, s.ToList().ConvertAll(t => t.Item2));
                    }
                    else
                    {
                        var success = alarmSystem.InsertAlarmGroups(s.Key, s.ToList().ConvertAll(t => t.Item2));
                    }
                });

                // Alarms are sent after all groups, in one batch under the root group, since every
                // tuple uses root as its key.
                projectAlarms.ToLookup(item => item.Item1, item => item).ToList().ForEach(s =>
                {
                    if (overwrite)
                    {
                        var success = alarmSystem.DeleteAlarms(s.Key, s.ToList().ConvertAll(t => t.Item1));
                        success = alarmSystem.InsertAlarms(s.Key, s.ToList().ConvertAll(t => t.Item2));
                    }
                    else
                    {
                        var success = alarmSystem.InsertAlarms(s.Key, s.ToList().ConvertAll(t => t.Item2));
                    }
                });
            }
        }

        /// <summary>
        /// Returns the Description attribute text of an enum member. It returns null when the value
        /// is not a single named member, such as an undefined cast value or a flags combination
        /// without its own name, or when the member has no such attribute.
        /// </summary>
        private string GetDescription(Enum value)
        {
            Type type = value.GetType();
            string name = Enum.GetName(type, value);
            if (name != null)
            {
                FieldInfo field = type.GetField(name);
                if (field != null)
                {
                    DescriptionAttribute attr =
                           Attribute.GetCustomAttribute(field,
                             typeof(DescriptionAttribute)) as DescriptionAttribute;
                    if (attr != null)
                    {
                        return attr.Description;
                    }
                }
            }
            return null;
        }

        private void InsertAlarm(IAlarmSystem alarmSystem, string AlarmGroupName, string AlarmName, string AlarmComment)
        {
            List<string> projectAlarmClasses = new List<string>();
            IEnumerable<RaldeRen.Provider.AlarmClass> alarmSystemAlarmClasses = alarmSystem.GetAlarmClasses();

            foreach (var item in alarmSystemAlarmClasses)
            {
                if (item.Name.Contains("LEM"))
                {
                    projectAlarmClasses.Add(item.Name);
                }
            }

            RaldeRen.Provider.Alarm newNumAlarm = new RaldeRen.Provider.Alarm();
            newNumAlarm.Name = AlarmComment;
            newNumAlarm.Comment = AlarmGroupName;
            newNumAlarm.VariableEventBitNumber = 0;
            newNumAlarm.Priority = 0;
            newNumAlarm.ClassName = projectAlarmClasses[0];
            newNumAlarm.AlarmType = AlarmType.NumericalType;
            newNumAlarm.AlarmTypeName = newNumAlarm.Name;
            // add alarm text
            newNumAlarm.Text = AlarmName + " : @1@";
            newNumAlarm.TextParams = $"ParentText@0@1@@True@False@";     //Hard coded for the current version                         

            // The result of the single insert is dropped, so a failed insert goes unnoticed unless
            // the provider throws.
            var success = alarmSystem.InsertAlarm(AlarmGroupName, newNumAlarm);
        }

        /// <summary>
        /// Insert Process Data Alarm System (Internal Use).
        /// </summary>
        /// <param name="project"></param>
        /// <param name="alarmSystem"></param>
        /// <param name="overwrite"></param>
        /// <param name="maxCount"></param>
        public void InsertProcessDataAlarmSystem(RaldeRen.IDE.ProjectManagement.Project project, IAlarmSystem alarmSystem, bool overwrite, int maxCount = 10)
        {
            // Base alarm setup: inserts the six LEM alarm classes and saves, then the root group
            // and saves again. It must run before the other overload, whose numerical alarms and
            // alarms need a LEM class. project is not null-checked.
            if (alarmSystem != null)
            {
                //Insert alarm class
                _logger?.Log(LogType.Information, " InsertProcessDataAlarmSystem : InsertAlarmClass - start");
                InsertAlarmClass(alarmSystem, overwrite);
                _logger?.Log(LogType.Information, " InsertProcessDataAlarmSystem : InsertAlarmClass - stop");
                project.Save();

                //Insert Root Group
                _logger?.Log(LogType.Information, " InsertProcessDataAlarmSystem : InsertRootAlarmGroup - start");
                string rootAlarmGroup = InsertRootAlarmGroup(alarmSystem, "", overwrite);
                _logger?.Log(LogType.Information, " InsertProcessDataAlarmSystem : InsertRootAlarmGroup - stop");
                project.Save();
            }
        }

        /// <summary>
        /// Insert Process Data Alarm System (Example).
        /// </summary>
        /// <param name="project"></param>
        /// <param name="alarmSystem"></param>
        /// <param name="lmh"></param>
        /// <param name="lxdList"></param>
        /// <param name="overwrite"></param>
        /// <param name="maxCount"></param>
        public void InsertProcessDataAlarmSystem(RaldeRen.IDE.ProjectManagement.Project project, IAlarmSystem alarmSystem, ILMH lmh, List<LXDErrorIDList> lxdList, bool overwrite, int maxCount = 10)
        {
            // Full alarm build in dependency order: the numerical alarm types, which also fill
            // NumericalAlarmTypes; the numerical alarms keyed by those type names; the root and
            // device/application groups; and last the component groups and alarms. That last step
            // needs both the type list and the application group path. The project is saved after
            // each stage.
            if (alarmSystem != null)
            {
                //Insert numerical alarm types
                _logger?.Log(LogType.Information, " InsertProcessDataAlarmSystem : InsertNumericAlarmType - start");
                InsertNumericAlarmType(alarmSystem, lmh, lxdList, overwrite);
                _logger?.Log(LogType.Information, " InsertProcessDataAlarmSystem : InsertNumericAlarmType - stop");
                project.Save();

                _logger?.Log(LogType.Information, " InsertProcessDataAlarmSystem : InsertNumericAlarm - start");
                InsertNumericAlarm(alarmSystem, lxdList, overwrite);
                _logger?.Log(LogType.Information, " InsertProcessDataAlarmSystem : InsertNumericAlarm - stop");
                project.Save();


                //Insert Root Group
                _logger?.Log(LogType.Information, " InsertProcessDataAlarmSystem : InsertRootAlarmGroup - start");
                // The returned root name becomes the parent path of the device group.
                string rootAlarmGroup = InsertRootAlarmGroup(alarmSystem, "", overwrite);
                //Insert Device/Application Group
                InsertDeviceApplicationAlarmGroup(alarmSystem, rootAlarmGroup, lmh, overwrite);
                project.Save();
                _logger?.Log(LogType.Information, " InsertProcessDataAlarmSystem : InsertRootAlarmGroup - stop");

                //Insert Alarms
                _logger?.Log(LogType.Information, " InsertProcessDataAlarmSystem : InsertAlarms - start");
                // Runs after the device/application groups exist, because its component groups
                // hang below that path.
                InsertAlarms(alarmSystem, lmh, overwrite);
                _logger?.Log(LogType.Information, " InsertProcessDataAlarmSystem : InsertAlarms - stop");

                project.Save();
            }
        }

        #endregion

        #region Run-Time Methods

        /// <summary>
        /// Insert Process Data User System.
        /// </summary>
        /// <param name="userSystem"></param>
        /// <param name="maxCount"></param>
        public void InsertProcessDataUserSystem(IUserManagerSystem userSystem, List<UserGroup> userGroups, List<User> users, int lcid, int maxCount = 10)
        {
            // Inserts every given group with one text in the given LCID, using an empty text when
            // the name is null. It then adds all given users, and only to the group named
            // "Guests".
            if (userSystem != null)
            {
                // add user group
                foreach (var _userGroup in userGroups)
                {
                    List<TextInfo> textInfos = new List<TextInfo>
                    {
                        new TextInfo(lcid, _userGroup.Name ?? "")
                    };
                    userSystem.InsertUserGroup(new UserGroup { Name = _userGroup.Name, Comment = _userGroup.Comment, Text = _userGroup.Name, TextInfos = textInfos });
                }

                // add users
                foreach (var _userGroup in userGroups)
                {
                    // The comparison is exact and case-sensitive. When the list holds no "Guests"
                    // group no users are inserted, and if the name appears twice the users are
                    // inserted twice.
                    if (_userGroup.Name == "Guests")
                    {
                        // The update passes the caller's group object as given, not the one built
                        // with a single text in the first loop.
                        userSystem.UpdateUserGroup(_userGroup.Name, _userGroup);

                        IEnumerable<User> _users = users;
                        userSystem.InsertUsers(_userGroup.Name, _users);
                    }
                }
            }
        }

        /// <summary>
        /// Update Process Data User System.
        /// </summary>
        /// <param name="userSystem"></param>
        /// <param name="maxCount"></param>
        public void UpdateProcessDataUserSystem(IUserManagerSystem userSystem, List<UserGroup> userGroups, List<User> users, int lcid, int maxCount = 10)
        {
            // Brings the project's groups in line with the given list by name, then refreshes the
            // users of "Guests".
            if (userSystem != null)
            {
                // add or remove user groups
                var projectUserGroups = userSystem.GetUserGroups();
                foreach (var _userGroup in projectUserGroups)
                {
                    // Removes every project group whose name is not in the list. Names are
                    // compared with ==, so a difference in case counts as a different group.
                    if (userGroups.Any(x => x.Name == _userGroup.Name) == false)
                    {
                        userSystem.DeleteUserGroup(_userGroup.Name);
                    }
                }

                foreach (var userGroup in userGroups)
                {
                    // Adds the listed groups that the project lacks, with the same single-LCID
                    // text as the insert method; groups that already exist are not updated.
                    if (projectUserGroups.Any(x => x.Name == userGroup.Name) == false)
                    {
                        List<TextInfo> textInfos = new List<TextInfo>
                        {
                            new TextInfo(lcid, userGroup.Name ?? "")
                        };
                        var flag = userSystem.InsertUserGroup(new UserGroup { Name = userGroup.Name, Comment = userGroup.Comment, Text = userGroup.Name, TextInfos = textInfos });
                    }
                }

                // add users
                foreach (var userGroup in userGroups)
                {
                    if (userGroup.Name == "Guests")
                    {
                        foreach (var _user in userSystem.GetUsers(userGroup.Name))
                        {
                            // Existing Guests users that also appear in the incoming list are
                            // deleted, then every incoming user is inserted; users not in the list
                            // stay. Existing {a, b} with incoming {b, c} ends as {a, b, c}.
                            if (users.Any(x => x.Name == _user.Name))
                            {
                                userSystem.DeleteUser(userGroup.Name, _user.Name);
                            }
                        }

                        var _users = new List<string>();
                        IEnumerable<User> users_ = users;
                        // All given users go in one call, whatever group they name themselves.
                        var flag = userSystem.InsertUsers(userGroup.Name, users_);
                    }
                }
            }
        }
        #endregion

        #region Trend System

        /// <summary>
        /// Inserts two archives and maxCount sample trends into each. Each archive is inserted
        /// before its trends, which are addressed by archive name.
        /// </summary>
        private void InsertProcessDataTrendSystem(ITrendSystem trendSystem, int maxCount = 10)
        {
            if (trendSystem != null)
            {
                trendSystem.InsertArchive(new Archive { Name = "Curves1", Comment = "I love RaldeRen 7", TextInfos = MocDataHelper.GetTextInfos("") });

                trendSystem.InsertTrends("Curves1", MocDataHelper.GetTrends("trendA", maxCount));

                trendSystem.InsertArchive(new Archive { Name = "Curves2", Comment = "I love RaldeRen 7", TextInfos = MocDataHelper.GetTextInfos("") });

                trendSystem.InsertTrends("Curves2", MocDataHelper.GetTrends("trendB", maxCount));
            }
        }

        #endregion

        #region Language

        /// <summary>
        /// Insert Process Data Text System.
        /// </summary>
        /// <param name="project"></param>
        /// <param name="textSystem"></param>
        /// <param name="lcid"></param>
        /// <param name="lxdList"></param>
        public void InsertProcessDataTextSystem(RaldeRen.IDE.ProjectManagement.Project project, ILanguageSystem textSystem, int lcid, object lxdList)
        {
            // Fills the language system from lxdList, whose exact runtime type picks the branch: a
            // list of device-error lists or a list of string-table entry lists. GetType() ==
            // typeof requires that exact type, so a derived list type matches neither branch, and
            // a null lxdList throws NullReferenceException.
            if (textSystem != null)
            {
                if (lxdList.GetType() == typeof(List<List<LXDDeviceError>>))
                {
                    string refIDPrefix = "";
                    List<Tuple<string, NumericalAlarm>> projectNumAlarms = new List<Tuple<string, NumericalAlarm>>();

                    // For each inner list, one text is made holding every entry's Value as a
                    // TextInfo in the same lcid, named after the last entry's RID. An empty inner
                    // list gives a text with an empty name.
                    foreach (List<LXDDeviceError> item in (lxdList as List<List<LXDDeviceError>>))
                    {
                        List<TextInfo> textInfoList = new List<TextInfo>();
                        List<Text> proTexts = null;
                        string tempRid = "";
                        foreach (LXDDeviceError m in item)
                        {
                            TextInfo textInfo = new TextInfo(lcid, m.Value);
                            textInfoList.Add(textInfo);
                            tempRid = m.RID;
                        }
                        proTexts = new List<Text> { new Text { Name = tempRid, TextInfos = textInfoList } };
                        TextGroup txtGroup = new TextGroup();
                        txtGroup.Name = "TestTextGroup1";
                        // The group is inserted again on every pass, just before its texts are
                        // inserted under "Application.TestTextGroup1".
                        textSystem.InsertTextGroup("Application", txtGroup);
                        textSystem.InsertTexts("Application.TestTextGroup1", proTexts);
                    }
                }
                else if (lxdList.GetType() == typeof(List<List<LXDStringTableEntry>>))
                {
                    string refIDPrefix = "";
                    List<Tuple<string, NumericalAlarm>> projectNumAlarms = new List<Tuple<string, NumericalAlarm>>();

                    foreach (List<LXDStringTableEntry> item in (lxdList as List<List<LXDStringTableEntry>>))
                    {
                        List<TextInfo> textInfoList = null;
                        List<Text> texts = new List<Text>();
                        string refId = "";
                        string errId = ErrorIDPrefix;
                        string refIdSub = "";
                        // Each entry's RID is split at its first dot; "Err_5.2" gives errId
                        // "Err_5", refIdSub "2" and the text name
                        // "AlarmSystem.ValueTypes.Err_5.Err_5_2Text". A RID without a dot makes
                        // Substring throw.
                        foreach (LXDStringTableEntry m in item)
                        {
                            errId = m.RID.Substring(0, m.RID.IndexOf("."));

                            refIdSub = m.RID.Substring(m.RID.IndexOf(".") + 1);

                            TextInfo textInfo = new TextInfo(lcid, m.Value);
                            // A new TextInfo list per entry gives each text its own
                            // single-language list.
                            textInfoList = new List<TextInfo>();
                            textInfoList.Add(textInfo);

                            texts.Add(new Text
                            {
                                Name = $"{AlarmValueTypesPrefix}.{errId}.{errId}_{refIdSub}Text",
                                Description = "",
                                TextInfos = textInfoList
                            });
                        }

                        //Group for ALarm Error Texts 
                        TextGroup txtGroup = new TextGroup();
                        txtGroup.Name = "Alarms.AlarmTypes.Numerical";

                        //Text Alarm 0 - if there is no Error RID
                        List<Text> proTexts1 = new List<Text>();
                        TextInfo textInfo1 = new TextInfo(lcid, "hallo");
                        List<TextInfo> textInfoList1 = new List<TextInfo>();
                        textInfoList1.Add(textInfo1);
                        //For Error 0
                        string TextPath = $"{AlarmValueTypesPrefix}.{errId}.{errId}_{refIdSub}Text";
                        TextPath = $"{AlarmValueTypesPrefix}.Err_0.Err_0_0Text";
                        proTexts1.Add(new Text
                        {
                            Name = TextPath,
                            Description = "",
                            TextInfos = textInfoList1
                        });

                        string ErrId = $"Err_0";

                        // Each alarm type's texts go to its own text group, e.g. "Alarms.AlarmTypes.Numerical.Err_5".
                        texts.ToLookup(t => t.Name.Substring(AlarmValueTypesPrefix.Length + 1).Split('.')[0]).ToList().ForEach(s =>
                        {
                            // The group key is the segment right after the prefix and its dot, so
                            // texts for "Err_5" and "Err_6" go out in two InsertTexts calls.
                            var success = textSystem.InsertTexts($"{AlarmNumericalPrefix}." + s.Key, s.ToList());
                        });

                        TextGroup txtAppGroup = new TextGroup();
                        txtAppGroup.Name = "TestTextGroup1";
                        
                        List<Text> proTexts2 = new List<Text>();
                        string AlarmName = "_hallo";
                        List<TextInfo> textInfoList02 = new List<TextInfo> { new TextInfo(1031, AlarmName + "Text (ger)"), new TextInfo(1033, AlarmName + "Text (eng)") };
                        int myAnwer = 7;
                        proTexts2.Add(new Text
                        {
                            Name = $"{AlarmName}" + myAnwer,
                            Description = "I love RaldeRen 7",
                            TextInfos = textInfoList02
                        });

                        // The loop stops after its first pass, so only the first inner list of
                        // entries is turned into texts.
                        break;
                    }
                }
            }
        }

        #endregion

        #region Recipe

        /// <summary>
        /// Insert Process Data Recipe System.
        /// </summary>
        /// <param name="recipeSystem"></param>
        /// <param name="maxCount"></param>
        private void InsertProcessDataRecipeSystem(IRecipeSystem recipeSystem, int maxCount = 100)
        {
            // Inserts two recipes and maxCount sample recipe items into each. Each recipe is
            // inserted before its items, which are addressed by recipe name.
            if (recipeSystem != null)
            {
                recipeSystem.InsertRecipe(new Recipe { Name = "MyRecipe001", Comment = "I love RaldeRen 7", TextInfos = MocDataHelper.GetTextInfos("") });

                recipeSystem.InsertRecipeVariables("MyRecipe001", MocDataHelper.GetRecipeItems("MyRecipeMember001", maxCount));

                recipeSystem.InsertRecipe(new Recipe { Name = "MyRecipe002", Comment = "I love RaldeRen 7", TextInfos = MocDataHelper.GetTextInfos("") });

                recipeSystem.InsertRecipeVariables("MyRecipe002", MocDataHelper.GetRecipeItems("MyRecipeMember002", maxCount));
            }
        }

        #endregion

        #region Logging

        /// <summary>
        /// Insert Process Data Logging System.
        /// </summary>
        /// <param name="loggingSystem"></param>
        /// <param name="maxCount"></param>
        private void InsertProcessDataLoggingSystem(ILoggingSystem loggingSystem, int maxCount = 10)
        {
            // Inserts two categories and maxCount sample events into each, with each category
            // inserted before its events.
            if (loggingSystem != null)
            {
                loggingSystem.InsertCategory(new Category { Name = "MyCategory001", Comment = "I love RaldeRen 7", TextInfos = MocDataHelper.GetTextInfos("") });

                loggingSystem.InsertEvents("MyCategory001", MocDataHelper.GetEvents("MyEvent001", maxCount));

                loggingSystem.InsertCategory(new Category { Name = "MyCategory002", Comment = "I love RaldeRen 7", TextInfos = MocDataHelper.GetTextInfos("") });

                loggingSystem.InsertEvents("MyCategory002", MocDataHelper.GetEvents("MyEvent002", maxCount));
            }
        }

        #endregion

        #region Delete existing Units of FAST (Run-Time)

        /// <summary>
        /// Delete FAST Texts.
        /// </summary>
        /// <param name="languageSystem"></param>
        private void DeleteFASTTexts(ILanguageSystem languageSystem)
        {
            // Deletes the whole "FAST" group under "Application" in one call;
            // DeleteProcessDataFASTSystem calls this as its last step, after the alarm parts.
            languageSystem.DeleteTextGroup("Application", "FAST");
        }

        #endregion
    }
}
