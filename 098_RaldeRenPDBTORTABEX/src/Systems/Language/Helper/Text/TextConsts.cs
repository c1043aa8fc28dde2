	
/*
 * Names the columns used for text tables. A language column is "L" plus the LCID, so
 * GetLanguage(1031) returns "L1031".
 */
namespace RaldeRen.PDB.TORTABEX.Systems.Language.Helper.Text
{
	internal class TextConsts
	{
		public TextConsts()
		{
		}
		internal class Columns
		{
			internal const string Key = "Key";
			internal const string Name = "Name";
			internal const string Description = "Description";
			internal const string ParamNames = "ParamNames";
			internal const string LocalizedSystemTextInfo = "TagLocalizedSystemTextInfo";

			internal static string GetLanguage(int lcid)
			{
				return "L" + lcid.ToString();
			}
		}
	}
}
