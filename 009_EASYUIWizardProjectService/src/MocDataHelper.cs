/*
 * Produces sample project content for the wizard: a list of three files to copy from a mock folder
 * into a project, a fixed set of placeholder tokens, and generated lists of variables, texts,
 * alarms, trends, rights, users, recipe variables and events. The generators share one pattern.
 * Each loops from 0 to maxCount - 1 and names the item prefix plus index. Every generated item
 * except users gets two language texts from GetTextInfos. All methods are static, keep no state
 * between calls and return freshly built lists, so they can be called in any order; only
 * GetMocFiles reads application settings.
 */
using System;
using System.Collections.Generic;
using RaldeRen.IDE.ProjectManagement;
using RaldeRen.Provider;
using RaldeRen.Settings;
using RaldeRen.MWin.BaseType;

namespace EASY.UI.Wizard.ProjectService
{
    /// <summary>
    /// Holds no fields and every member is static, so no instance is needed to use it.
    /// </summary>
    public class MocDataHelper
    {
        #region GetMocFiles

        /// <summary>
        /// Source paths are joined to the mock folder with Path.Combine. Each destination is
        /// projectPath plus a literal backslash and the same file name, so projectPath C:\Proj
        /// gives C:\Proj\LANROVEL.dll.
        /// </summary>
        public static System.Collections.Generic.List<CopyFileInfo> GetMocFiles(string projectPath)
        {
            var returnList = new List<CopyFileInfo>();

            // The mock files lie in the folder the settings name (this machine's
            // <common application data>/Lanrovel/LanrovelFiles when none is set).
            string mocFolder = string.IsNullOrEmpty(Properties.Settings.Default.MocFilesFolder)
                ? System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Lanrovel", "LanrovelFiles")
                : Properties.Settings.Default.MocFilesFolder;
            // Only the .txt entry passes true as the last constructor argument; the .dll and .pdb
            // entries pass false there.
            returnList.Add(new CopyFileInfo(System.IO.Path.Combine(mocFolder, "LANROVEL.txt"), projectPath + "\\LANROVEL.txt", true, true));
            returnList.Add(new CopyFileInfo(System.IO.Path.Combine(mocFolder, "LANROVEL.dll"), projectPath + "\\LANROVEL.dll", true, false));
            returnList.Add(new CopyFileInfo(System.IO.Path.Combine(mocFolder, "LANROVEL.pdb"), projectPath + "\\LANROVEL.pdb", true, false));

            return returnList;
        }

        #endregion

        #region GetMocPlaceHolders

        /// <summary>
        /// Each entry pairs a %-delimited token with a sample value, numbered 1 to 3. The
        /// X-prefixed tokens map to the shorter "LANROVEL n." values.
        /// </summary>
        public static System.Collections.Generic.List<FilePlaceHolder> GetMocPlaceHolders()
        {
            var returnList = new List<FilePlaceHolder>();
            returnList.Add(new FilePlaceHolder("%LanrovelProjectName1%", "Projekt-LANROVEL1"));
            returnList.Add(new FilePlaceHolder("%LanrovelProjectName2%", "Projekt-LANROVEL2"));
            returnList.Add(new FilePlaceHolder("%LanrovelProjectName3%", "Projekt-LANROVEL3"));

            returnList.Add(new FilePlaceHolder("%XLanrovelProjectName1%", "LANROVEL 1."));
            returnList.Add(new FilePlaceHolder("%XLanrovelProjectName2%", "LANROVEL 2."));
            returnList.Add(new FilePlaceHolder("%XLanrovelProjectName3%", "LANROVEL 3."));

            return returnList;
        }

        #endregion

        #region GetTextInfos

        /// <summary>
        /// Returns a new two-item list on every call, so items that store the result never share
        /// one list instance with another item.
        /// </summary>
        public static System.Collections.Generic.List<TextInfo> GetTextInfos(string textPrefix = "")
        {
            // A dot joins prefix and label only when a prefix is given: "Alarm" yields "Alarm.Text
            // (ger)", while an empty or null prefix yields "Text (ger)". The change is made to the
            // local parameter and does not reach the caller.
            if(!string.IsNullOrEmpty(textPrefix))
                textPrefix += ".";

            // 1031 and 1033 are the Windows locale IDs for German (Germany) and English (United
            // States), matching the (ger) and (eng) labels.
            var returnList = new List<TextInfo>()
            {
                new TextInfo(1031, textPrefix + "Text (ger)"),
                new TextInfo(1033, textPrefix + "Text (eng)"),
            };

            return returnList;
        }

        #endregion

        #region GetVariables

        /// <summary>
        /// The result holds the 16 fixed frame entries first and then maxCount generated ones, so
        /// maxCount 100 gives 116 items. The List is built eagerly and returned as the IEnumerable.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<Variable> GetVariables(string variablePrefix, int maxCount = 100)
        {
            // Fixed entries carry full metadata: data type, read/write access, group and text. The
            // first three sit in group __FAST.LMH and the rest in __FAST.LEM groups.
            // NumberOfComponents, UpdateLogbook and NumberOfLogbookItems each occur twice, so
            // names in this list are not unique.
            var variableList = new List<Variable>()
            {
                new Variable(){Name = "NumberOfComponents", Comment = "Lanrovel FAST Frame Variable (do not delete this variable!)", DataType = VariableDataType.Int32, AccessRight = VariableAccessRight.Read | VariableAccessRight.Write, GroupName = "__FAST.LMH", Text = "NumberOfComponents" },
                new Variable(){Name = "DeviceTree", Comment = "Lanrovel FAST Frame Variable (do not delete this variable!)", DataType = VariableDataType.Binary, AccessRight = VariableAccessRight.Read | VariableAccessRight.Write, GroupName = "__FAST.LMH", Text = "DeviceTree" },
                new Variable(){Name = "NumberOfComponents", Comment = "Lanrovel FAST Frame Variable (do not delete this variable!)", DataType = VariableDataType.Int32, AccessRight = VariableAccessRight.Read | VariableAccessRight.Write, GroupName = "__FAST.LMH", Text = "NumberOfComponents" },
                new Variable(){Name = "UpdateCurrentAlarms", Comment = "Lanrovel FAST Frame Variable (do not delete this variable!)", DataType = VariableDataType.Bit, AccessRight = VariableAccessRight.Read | VariableAccessRight.Write, GroupName = "__FAST.LEM.", Text = "UpdateCurrentAlarms" },
                new Variable(){Name = "UpdateLogbook", Comment = "Lanrovel FAST Frame Variable (do not delete this variable!)", DataType = VariableDataType.Bit, AccessRight = VariableAccessRight.Read | VariableAccessRight.Write, GroupName = "__FAST.LEM", Text = "UpdateLogbook" },
                new Variable(){Name = "RequestReset", Comment = "Lanrovel FAST Frame Variable (do not delete this variable!)", DataType = VariableDataType.Bit, AccessRight = VariableAccessRight.Read | VariableAccessRight.Write, GroupName = "__FAST.LEM", Text = "RequestReset" },
                new Variable(){Name = "DeleteLogbook", Comment = "Lanrovel FAST Frame Variable (do not delete this variable!)", DataType = VariableDataType.Bit, AccessRight = VariableAccessRight.Read | VariableAccessRight.Write, GroupName = "__FAST.LEM", Text = "DeleteLogbook" },
                new Variable(){Name = "UpdateLogbook", Comment = "Lanrovel FAST Frame Variable (do not delete this variable!)", DataType = VariableDataType.Bit, AccessRight = VariableAccessRight.Read | VariableAccessRight.Write, GroupName = "__FAST.LEM", Text = "UpdateLogbook" },
                new Variable(){Name = "RequestLogbookFilter", Comment = "Lanrovel FAST Frame Variable (do not delete this variable!)", DataType = VariableDataType.Binary, AccessRight = VariableAccessRight.Read | VariableAccessRight.Write, GroupName = "__FAST.LEM", Text = "RequestLogbookFilter" },
                new Variable(){Name = "Logbook", Comment = "Lanrovel FAST Frame Variable (do not delete this variable!)", DataType = VariableDataType.Binary, AccessRight = VariableAccessRight.Read | VariableAccessRight.Write, GroupName = "__FAST.LEM", Text = "Logbook" },
                new Variable(){Name = "NumberOfLogbookItems", Comment = "Lanrovel FAST Frame Variable (do not delete this variable!)", DataType = VariableDataType.Int32, AccessRight = VariableAccessRight.Read | VariableAccessRight.Write, GroupName = "__FAST.LEM", Text = "NumberOfLogbookItems" },
                new Variable(){Name = "RequestLogbookTrigger", Comment = "Lanrovel FAST Frame Variable (do not delete this variable!)", DataType = VariableDataType.Bit, AccessRight = VariableAccessRight.Read | VariableAccessRight.Write, GroupName = "__FAST.LEM", Text = "RequestLogbookTrigger" },
                new Variable(){Name = "NumberOfLogbookItems", Comment = "Lanrovel FAST Frame Variable (do not delete this variable!)", DataType = VariableDataType.Int32, AccessRight = VariableAccessRight.Read | VariableAccessRight.Write, GroupName = "__FAST.LEM", Text = "NumberOfLogbookItems" },
                new Variable(){Name = "NumberOfPageLogbookItems", Comment = "Lanrovel FAST Frame Variable (do not delete this variable!)", DataType = VariableDataType.Int32, AccessRight = VariableAccessRight.Read | VariableAccessRight.Write, GroupName = "__FAST.LEM", Text = "NumberOfPageLogbookItems" },
                new Variable(){Name = "NumberOfCurrentAlarms", Comment = "Lanrovel FAST Frame Variable (do not delete this variable!)", DataType = VariableDataType.Int32, AccessRight = VariableAccessRight.Read | VariableAccessRight.Write, GroupName = "__FAST.LEM", Text = "NumberOfCurrentAlarms" },
                new Variable(){Name = "CurrentAlarms", Comment = "Lanrovel FAST Frame Variable (do not delete this variable!)", DataType = VariableDataType.Binary, AccessRight = VariableAccessRight.Read | VariableAccessRight.Write, GroupName = "__FAST.LEM", Text = "CurrentAlarms" },
            };



            // Generated entries set only Name, Comment and TextInfos, leaving data type, access
            // and group at Variable's defaults. With prefix "Var" and maxCount 3 this adds Var0,
            // Var1 and Var2, each with the texts "Var.Text (ger)" and "Var.Text (eng)". A maxCount
            // of 0 or less adds nothing.
            for(int i = 0; i < maxCount; i++)
            {
                variableList.Add(new Variable()
                {
                    Name = $"{variablePrefix}{i}",
                    Comment = "EASY UI Designer Variables",
                    TextInfos = GetTextInfos(variablePrefix)
                });
            }

            return variableList;
        }

        #endregion

        #region GetTexts

        /// <summary>
        /// Uses the same numbering as GetVariables but has no fixed entries, so exactly maxCount
        /// texts come back, or none when maxCount is 0 or negative. The label goes into Description
        /// rather than Comment.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<Text> GetTexts(string textPrefix, int maxCount = 100)
        {
            var textList = new List<Text>();

            for(int i = 0; i < maxCount; i++)
            {
                textList.Add(new Text()
                {
                    Name = $"{textPrefix}{i}",
                    Description = "EASY UI Designer Texts",
                    TextInfos = GetTextInfos(textPrefix)
                });
            }

            return textList;
        }

        #endregion

        #region GetAlarms

        /// <summary>
        /// Alarm names run from prefix0 to prefix(maxCount-1). Each alarm's text strings are built
        /// from the prefix alone, so all alarms from one call carry identical texts, such as
        /// "Alarm.Text (eng)".
        /// </summary>
        public static System.Collections.Generic.IEnumerable<Alarm> GetAlarms(string alarmPrefix, int maxCount = 100)
        {
            var alarmList = new List<Alarm>();

            for(int i = 0; i < maxCount; i++)
            {
                alarmList.Add(new Alarm()
                {
                    Name = $"{alarmPrefix}{i}",
                    Comment = "EASY UI Designer Alarms",
                    TextInfos = GetTextInfos(alarmPrefix)
                });
            };

            return alarmList;
        }

        #endregion

        #region GetTrends

        /// <summary>
        /// Follows the alarm pattern for trends: maxCount items, each named prefix plus index, with
        /// texts built from the bare prefix.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<Trend> GetTrends(string trendPrefix, int maxCount = 100)
        {
            var returnList = new List<Trend>();

            for(int i = 0; i < maxCount; i++)
            {
                returnList.Add(new Trend()
                {
                    Name = $"{trendPrefix}{i}",
                    Comment = "EASY UI Designer Trends",
                    TextInfos = GetTextInfos(trendPrefix)
                });
            };

            return returnList;
        }

        #endregion

        #region GetRights

        /// <summary>
        /// Uses the same pattern for rights. A null prefix gives the names "0", "1" and so on,
        /// because interpolating null adds nothing, and it gives texts without a dot.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<Right> GetRights(string rightPrefix, int maxCount = 100)
        {
            var returnList = new List<Right>();

            for(int i = 0; i < maxCount; i++)
            {
                returnList.Add(new Right()
                {
                    Name = $"{rightPrefix}{i}",
                    Comment = "EASY UI Designer Rights",
                    TextInfos = GetTextInfos(rightPrefix)
                });
            };

            return returnList;
        }

        #endregion

        #region GetUsers

        /// <summary>
        /// Users get no text infos; each one gets a full name and a code instead.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<User> GetUsers(string userPrefix, int maxCount = 100)
        {
            var returnList = new List<User>();

            for(int i = 0; i < maxCount; i++)
            {
                // Code is "CODE_000" followed by the unpadded index, so index 7 gives CODE_0007
                // but index 42 gives CODE_00042. FullName for prefix "User" and index 3 is
                // FullName_User3.
                returnList.Add(new User()
                {
                    Name = $"{userPrefix}{i}",
                    FullName = $"FullName_{userPrefix}{i}",
                    Code = $"CODE_000{i}",
                    Comment = "EASY UI Designer  Users"
                });
            };

            return returnList;
        }

        #endregion

        #region GetRecpeItems

        /// <summary>
        /// Calls GetTextInfos with no prefix, so every recipe variable gets the plain texts "Text
        /// (ger)" and "Text (eng)" whatever recipeVariablePrefix is.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<RecipeVariable> GetRecipeItems(string recipeVariablePrefix, int maxCount = 100)
        {
            var returnList = new List<RecipeVariable>();

            for(int i = 0; i < maxCount; i++)
            {
                returnList.Add(new RecipeVariable()
                {
                    Name = $"{recipeVariablePrefix}{i}",
                    Comment = "EASY UI Designer Recipes",
                    TextInfos = GetTextInfos()

                });
            }

            return returnList;
        }

        #endregion

        #region GetEvents

        /// <summary>
        /// Mirrors GetRecipeItems for events: maxCount items named prefix plus index, all carrying
        /// the unprefixed pair of texts.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<Event> GetEvents(string eventPrefix, int maxCount = 100)
        {
            var returnList = new List<Event>();

            for(int i = 0; i < maxCount; i++)
            {
                returnList.Add(new Event()
                {
                    Name = $"{eventPrefix}{i}",
                    Comment = "EASY UI Designer Events",
                    TextInfos = GetTextInfos()

                });
            }

            return returnList;
        }

        #endregion
    }

}
