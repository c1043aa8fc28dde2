namespace RaldeRen.PDB.TORTABEX.Systems.Language.Helper.TextGroup
{
	/// <summary>
	/// Names of the fixed text groups; the dotted values give the full path of a subgroup under its
	/// root group.
	/// </summary>
	internal class TextGroupConsts
	{

		#region Class Language Texts

		/// <summary>
		/// Name of the group for the language dependend texts for the whole project.
		/// </summary>
		internal const string Application = "Application";

		/// <summary>
		/// Full name of the Root-Group for the language dependend texts for user management.
		/// </summary>
		internal const string UserSystem = "UserSystem";
		/// <summary>
		/// Full name of the Group for the language dependend texts for user group management.
		/// </summary>
		internal const string UserSystem_UserGroups = "UserSystem.UserGroups";
		/// <summary>
		/// Full name of the Group for the language dependend texts for right management.
		/// </summary>
		internal const string UserSystem_Rights = "UserSystem.Rights";

		/// <summary>
		/// Full name of the Group for the language dependend texts for the dialogs.
		/// </summary>
		internal const string Dialogs = "Dialogs";

		/// <summary>
		/// Full name of the Group for the language dependend texts for the objects.
		/// </summary>
		internal const string Components = "Components";

		/// <summary>
		/// Full name of the Root-Group for the language dependend texts for the alarm system.
		/// </summary>
		internal const string AlarmSystem = "AlarmSystem";
		/// <summary>
		/// Full name of the Group for the language dependend texts for the alarm classes.
		/// </summary>
		internal const string AlarmSystem_Classes = "AlarmSystem.Classes";
		/// <summary>
		/// Full name of the Group for the language dependend texts for the alarm groups.
		/// </summary>
		internal const string AlarmSystem_Groups = "AlarmSystem.Groups";
		/// <summary>
		/// Full name of the Root-Group for the language dependend texts for the alarm types.
		/// </summary>
		internal const string AlarmSystem_Types = "AlarmSystem.Types";
		/// <summary>
		/// Full name of the Group for the language dependend texts for the bit alarm blocks.
		/// </summary>
		internal const string AlarmSystem_Types_BitBlockAlarms = "AlarmSystem.Types.BitBlockAlarms";
		/// <summary>
		/// Full name of the Group for the language dependend texts for the value alarms.
		/// </summary>
		internal const string AlarmSystem_Types_ValueAlarms = "AlarmSystem.Types.ValueAlarms";

		/// <summary>
		/// Full name of the Root-Group for the language dependend texts for the archive system.
		/// </summary>
		internal const string ArchiveSystem = "ArchiveSystem";

		/// <summary>
		/// Full name of the Root-Group for the language dependend texts for the logging system.
		/// </summary>
		internal const string LoggingSystem = "LoggingSystem";

		/// <summary>
		/// Full name of the Root-Group for the language dependend texts for the item system.
		/// </summary>
		internal const string ItemSystem = "ItemSystem";

		/// <summary>
		/// Full name of the Root-Group for the language dependend texts for the recipe system.
		/// </summary>
		internal const string RecipeSystem = "RecipeSystem";

		#endregion Class Language Texts

		#region Class Columns

		/// <summary>
		/// Contains all columns IDs.
		/// </summary>
		internal class Columns
		{
			#region Column IDs

			/// <summary>
			/// Column holding the editable text name; it is used as the add-row name column and for
			/// the frozen name configuration entry.
			/// </summary>
			internal const string Name = "Name";

			#endregion Column IDs
		}

		#endregion Class Columns
	}
}
