using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Globalization;
using System.Linq;
using System.Text;
using RaldeRen.ProjectFileModel.Internals;
using RaldeRen.RemoteService;
using RaldeRen.Runtime;

namespace RaldeRen.ProjectFileModel
{
    /// <summary>
    /// The recipe definitions of an MDB project as the MDB project runtime reads them
    /// (TrcpRecipe, TrcpRecipeMember): each recipe keeps its row (ID, TextID) beside the model
    /// object built from it, and the runtime wraps both in RecipeExt/RecipeItemExt.
    /// </summary>
    public static class ProjectFileFactoryMdb
    {
        /// <summary>A TrcpRecipe row and the recipe built from it.</summary>
        public class RecipeMdb
        {
            public int ID { get; set; }

            public int TextID { get; set; }

            public RecipeMdbItem Item { get; set; }
        }

        /// <summary>
        /// A TrcpRecipeMember row: a member (ChildID 0) or a sub recipe (ChildID of the sub
        /// recipe). TextIdentifier is the name the member's results are reported under.
        /// </summary>
        public class RecipeItemMdb
        {
            public int ID { get; set; }

            public int ParentID { get; set; }

            public int ChildID { get; set; }

            public int TextID { get; set; }

            public string TextIdentifier { get; set; }

            public RecipeItemMdbItem Item { get; set; }
        }

        /// <summary>The recipe settings of the MDB that the project model's Recipe lacks.</summary>
        public class RecipeMdbItem : Recipe
        {
            public string InitialRecipeName { get; set; }

            public string InitialRecipeDescription { get; set; }

            public bool LoadOnStartup { get; set; }

            public double ScalingFactor { get; set; } = 1.0;

            public string ScalingBaseVariableFullName { get; set; }
        }

        /// <summary>A recipe member with its default value (TrcpRecipeMember.DefaultValue).</summary>
        public class RecipeItemMdbItem : RecipeItem
        {
            public object DefaultValue { get; set; }
        }

        /// <summary>A sub recipe entry with its sort index and row.</summary>
        public class SubRecipeMdbItem : SubRecipe
        {
            public int SortIndex { get; set; }

            public RecipeItemMdb Mdb { get; set; }
        }
    }
}

namespace RaldeRen.ProjectFileModel.Mdb
{
    using static RaldeRen.ProjectFileModel.ProjectFileFactoryMdb;

    /// <summary>
    /// Readers of the MDB project database that the MDB project runtime calls when it enters a
    /// project (ServerAdapter.EnterProject) and when it loads recipe members on demand.
    /// </summary>
    public static class ProjectFileFactoryMdbExtensions
    {
        /// <summary>
        /// Bit of TrcpRecipe.Options that loads the last recipe file on startup.
        /// </summary>
        private const int LoadLastRecipeFileOnStartupOption = 0x01;

        /// <summary>The project languages (TcfgLanguages), in table order.</summary>
        public static Language[] GetLanguages(this OleDbConnection mdb)
        {
            var languages = new List<Language>();
            using (var command = new OleDbCommand("SELECT LCID FROM TcfgLanguages", mdb))
            using (var reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    languages.Add(new Language { Lcid = Convert.ToInt32(reader["LCID"], CultureInfo.InvariantCulture) });
                }
            }

            return languages.ToArray();
        }

        /// <summary>
        /// The fixed values of the free alarm parameters per alarm id: the parameters are the
        /// message channels (TalaMessageChannels), their values per alarm and language the
        /// outputs (TalaMessageOutput, one column per LCID, the value stored as bytes).
        /// </summary>
        public static Dictionary<int, Dictionary<string, LocalizableFreeAlarmParameter>> GetFreeAlarmParameterLookup(this OleDbConnection mdb)
        {
            var channels = new Dictionary<int, (string Name, RemExtAlarmParamType DataType, int DefaultLcid)>();
            using (var command = new OleDbCommand("SELECT ID, Name, DataType, DefaultLCID FROM TalaMessageChannels", mdb))
            using (var reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    channels[Convert.ToInt32(reader["ID"], CultureInfo.InvariantCulture)] = (
                        Convert.ToString(reader["Name"], CultureInfo.InvariantCulture),
                        (RemExtAlarmParamType)Convert.ToInt32(reader["DataType"], CultureInfo.InvariantCulture),
                        Convert.ToInt32(reader["DefaultLCID"], CultureInfo.InvariantCulture));
                }
            }

            var lookup = new Dictionary<int, Dictionary<string, LocalizableFreeAlarmParameter>>();
            if (channels.Count == 0)
            {
                return lookup;
            }

            var lcids = mdb.GetLanguages().Select(l => l.Lcid).ToArray();
            using (var command = new OleDbCommand("SELECT * FROM TalaMessageOutput WHERE ChannelID <> 0", mdb))
            using (var reader = command.ExecuteReader())
            {
                var columns = Enumerable.Range(0, reader.FieldCount).Select(reader.GetName).ToArray();
                while (reader.Read())
                {
                    if (!channels.TryGetValue(Convert.ToInt32(reader["ChannelID"], CultureInfo.InvariantCulture), out var channel))
                    {
                        continue;
                    }

                    var alarmId = Convert.ToInt32(reader["ParentID"], CultureInfo.InvariantCulture);
                    if (!lookup.TryGetValue(alarmId, out var parameters))
                    {
                        lookup[alarmId] = parameters = new Dictionary<string, LocalizableFreeAlarmParameter>();
                    }

                    var parameter = new LocalizableFreeAlarmParameter { ParameterName = channel.Name, DataType = channel.DataType, DefaultLcid = channel.DefaultLcid };
                    foreach (var lcid in lcids)
                    {
                        var column = lcid.ToString(CultureInfo.InvariantCulture);
                        if (columns.Contains(column))
                        {
                            parameter.LocalizedValues[lcid] = ToFreeParameterValue(channel.DataType, reader[column]);
                        }
                    }

                    parameters[channel.Name] = parameter;
                }
            }

            return lookup;
        }

        /// <summary>
        /// The recipes (TrcpRecipe) with their sub recipes (TrcpRecipeMember rows with a ChildID),
        /// created by createRecipe and keyed by keySelector; the members are read later with
        /// GetRecipeMembers.
        /// </summary>
        public static IDictionary<string, T> GetRecipes<T>(this OleDbConnection mdb, Func<RecipeMdb, T> createRecipe, Func<T, string> keySelector, bool ignoreCase)
        {
            var recipes = new List<RecipeMdb>();
            using (var command = new OleDbCommand("SELECT * FROM TrcpRecipe ORDER BY ID", mdb))
            using (var reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    var item = new RecipeMdbItem
                    {
                        Name = GetString(reader, "Name"),
                        Comment = GetString(reader, "Comment"),
                        Enabled = GetBool(reader, "Enabled"),
                        CryptEngine = GetBool(reader, "CryptEngine"),
                        IncludeSubRecipesInFile = GetBool(reader, "SaveSubRecipes"),
                        SaveRecipeValueChanges = GetBool(reader, "SaveChanges"),
                        NameInBufferVariableFullName = GetString(reader, "VarRecipeName"),
                        DescriptionInBufferVariableFullName = GetString(reader, "VarDescription"),
                        SaveVariableFullName = GetString(reader, "VarSave"),
                        LoadVariableFullName = GetString(reader, "VarLoad"),
                        SetVariableFullName = GetString(reader, "VarWrite"),
                        GetVariableFullName = GetString(reader, "VarRead"),
                        InitialRecipeName = GetString(reader, "InitialRecipeName"),
                        InitialRecipeDescription = GetString(reader, "InitialRecipeDescription"),
                        LoadOnStartup = (GetInt(reader, "Options") & LoadLastRecipeFileOnStartupOption) != 0,
                    };
                    recipes.Add(new RecipeMdb { ID = GetInt(reader, "ID"), TextID = GetInt(reader, "TextID"), Item = item });
                }
            }

            var byId = recipes.ToDictionary(r => r.ID);
            using (var command = new OleDbCommand("SELECT * FROM TrcpRecipeMember WHERE ChildID <> 0 ORDER BY SortIndex", mdb))
            using (var reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    var row = ReadMember(reader);
                    if (byId.TryGetValue(row.ParentID, out var parent) && byId.TryGetValue(row.ChildID, out var child))
                    {
                        parent.Item.SubRecipes.Add(new SubRecipeMdbItem
                        {
                            RecipeName = child.Item.Name,
                            Enabled = child.Item.Enabled,
                            Comment = GetString(reader, "Comment"),
                            RecipeFileNameVariableFullName = row.TextIdentifier,
                            SortIndex = GetInt(reader, "SortIndex"),
                            Mdb = row
                        });
                    }
                }
            }

            var result = new Dictionary<string, T>(ignoreCase ? StringComparer.OrdinalIgnoreCase : StringComparer.Ordinal);
            foreach (var recipe in recipes)
            {
                var created = createRecipe(recipe);
                result[keySelector(created)] = created;
            }

            return result;
        }

        /// <summary>The members (TrcpRecipeMember rows without a ChildID) of a recipe, by sort index.</summary>
        public static IEnumerable<RecipeItemMdb> GetRecipeMembers(this OleDbConnection mdb, RecipeMdb recipe)
        {
            var members = new List<RecipeItemMdb>();
            using (var command = new OleDbCommand("SELECT * FROM TrcpRecipeMember WHERE ParentID = ? AND ChildID = 0 ORDER BY SortIndex", mdb))
            {
                command.Parameters.AddWithValue("ParentID", recipe.ID);
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var row = ReadMember(reader);
                        row.Item = new RecipeItemMdbItem
                        {
                            Name = row.TextIdentifier,
                            Comment = GetString(reader, "Comment"),
                            Enabled = true,
                            SortIndex = GetInt(reader, "SortIndex"),
                            DefaultValue = reader["DefaultValue"] is DBNull ? null : reader["DefaultValue"]
                        };
                        members.Add(row);
                    }
                }
            }

            return members;
        }

        /// <summary>
        /// The channels of the project (TpdbDevices) with the OPC UA settings the project keeps
        /// for them, for the configuration the project server extensions read.
        /// </summary>
        public static VariableSystem GetOPCUAChannelConfigurations(this OleDbConnection mdb)
        {
            var variableSystem = new VariableSystem();
            using (var command = new OleDbCommand("SELECT * FROM TpdbDevices", mdb))
            using (var reader = command.ExecuteReader())
            {
                var columns = Enumerable.Range(0, reader.FieldCount).Select(reader.GetName).ToArray();
                while (reader.Read())
                {
                    var channel = new Channel { Name = GetString(reader, "Name") };
                    var config = new OPCUAChannelConfig();
                    if (columns.Contains("ServerCertificate"))
                    {
                        config.ServerCertificate = GetString(reader, "ServerCertificate");
                    }

                    channel.ChannelConfigs.Add(config);
                    variableSystem.Channels.Add(channel);
                }
            }

            return variableSystem;
        }

        private static RecipeItemMdb ReadMember(OleDbDataReader reader)
        {
            return new RecipeItemMdb
            {
                ID = GetInt(reader, "ID"),
                ParentID = GetInt(reader, "ParentID"),
                ChildID = GetInt(reader, "ChildID"),
                TextID = GetInt(reader, "TextID"),
                TextIdentifier = GetString(reader, "VarRecipe")
            };
        }

        /// <summary>
        /// A stored free parameter value: 4 bytes for Long, 8 for Double, UTF-16 for Text, the
        /// bytes themselves for any other type.
        /// </summary>
        private static object ToFreeParameterValue(RemExtAlarmParamType dataType, object stored)
        {
            if (!(stored is byte[] data))
            {
                return stored is DBNull ? null : stored;
            }

            switch (dataType)
            {
                case RemExtAlarmParamType.Long:
                    return data.Length == 4 ? BitConverter.ToInt32(data, 0) : (object)null;
                case RemExtAlarmParamType.Double:
                    return data.Length == 8 ? BitConverter.ToDouble(data, 0) : (object)null;
                case RemExtAlarmParamType.Text:
                    return Encoding.Unicode.GetString(data);
                default:
                    return data;
            }
        }

        private static string GetString(OleDbDataReader reader, string column) => reader[column] is DBNull ? null : Convert.ToString(reader[column], CultureInfo.InvariantCulture);

        private static int GetInt(OleDbDataReader reader, string column) => reader[column] is DBNull ? 0 : Convert.ToInt32(reader[column], CultureInfo.InvariantCulture);

        private static bool GetBool(OleDbDataReader reader, string column) => !(reader[column] is DBNull) && Convert.ToBoolean(reader[column], CultureInfo.InvariantCulture);
    }
}
