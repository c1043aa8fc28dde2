/*
 * Lists twenty-six table columns with their OleDbTypes, numbered by position from ID at 0 to
 * InitialRecipeDescription at 25. The first nineteen members carry no ReleasedInVersion tag. From
 * TextID on, every member carries one, and the version strings never decrease down the list.
 */
using System;
using System.Data.OleDb;

namespace RaldeRen.DataAccessLayerMdb.Data
{
 	public enum TrcpRecipeColumns
	{
		[AutoIncrement, PrimaryKey, OleDbColumnType(Type=OleDbType.Integer)]
		ID,
		[OleDbColumnType(Type=OleDbType.BSTR, Size=255)]
		Name,
		[OleDbColumnType(Type=OleDbType.BSTR, Size=255)]
		FilePath,
		/// <summary>
		/// FileExtension has Size 2, far shorter than the 255-character text columns around it.
		/// </summary>
		[OleDbColumnType(Type=OleDbType.BSTR, Size=2)]
		FileExtension,
		[OleDbColumnType(Type=OleDbType.BSTR, Size=255)]
		VarRecipeName,
		[OleDbColumnType(Type=OleDbType.BSTR, Size=255)]
		VarDescription,
		[OleDbColumnType(Type=OleDbType.BSTR, Size=255)]
		VarSave,
		[OleDbColumnType(Type=OleDbType.BSTR, Size=255)]
		VarLoad,
		[OleDbColumnType(Type=OleDbType.BSTR, Size=255)]
		VarWrite,
		[OleDbColumnType(Type=OleDbType.BSTR, Size=255)]
		VarRead,
		/// <summary>
		/// StandardValue is the only Double here, and it sits among the BSTR text columns.
		/// </summary>
		[OleDbColumnType(Type=OleDbType.Double)]
		StandardValue,
		[OleDbColumnType(Type=OleDbType.BSTR, Size=255)]
		VarSetValue,
		[OleDbColumnType(Type=OleDbType.Boolean)]
		SaveSubRecipes,
		[OleDbColumnType(Type=OleDbType.BSTR, Size=255)]
		Comment,
		[OleDbColumnType(Type=OleDbType.Boolean)]
		Enabled,
		[OleDbColumnType(Type=OleDbType.Boolean)]
		SaveChanges,
		/// <summary>
		/// CryptEngine is a Boolean like the flags before it, with value 16.
		/// </summary>
		[OleDbColumnType(Type=OleDbType.Boolean)]
		CryptEngine,
		[OleDbColumnType(Type=OleDbType.Integer)]
		Options,
		[OleDbColumnType(Type=OleDbType.Integer)]
		PlugInOptions,
		/// <summary>
		/// TextID takes value 19 and is the first member tagged ReleasedInVersion.
		/// </summary>
		[ReleasedInVersion("7.3.0.0"), OleDbColumnType(Type=OleDbType.Integer)]
		TextID,
		[ReleasedInVersion("7.3.0.3"), OleDbColumnType(Type=OleDbType.Integer)]
		PlugInSourceProjectID,
		/// <summary>
		/// This member and the four after it share one ReleasedInVersion string and take values 21
		/// to 25.
		/// </summary>
		[ReleasedInVersion("7.3.0.4"), OleDbColumnType(Type=OleDbType.BSTR, Size=255)]
		VarSend,
		[ReleasedInVersion("7.3.0.4"), OleDbColumnType(Type=OleDbType.BSTR, Size=255)]
		VarNameProcess,
		[ReleasedInVersion("7.3.0.4"), OleDbColumnType(Type=OleDbType.BSTR, Size=255)]
		VarNameBuffer,
		[ReleasedInVersion("7.3.0.4"), OleDbColumnType(Type=OleDbType.BSTR, Size=255)]
		InitialRecipeName,
		[ReleasedInVersion("7.3.0.4"), OleDbColumnType(Type=OleDbType.BSTR, Size=255)]
		InitialRecipeDescription,
	}
}
