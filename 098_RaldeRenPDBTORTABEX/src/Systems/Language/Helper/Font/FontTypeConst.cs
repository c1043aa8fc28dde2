/*
 * Names the columns of a font type table: the type's name, font name and size, and the italic,
 * bold, underline and strikethrough flags.
 */
namespace RaldeRen.PDB.TORTABEX.Systems.Language.Helper.Font {
    class FontTypeConst {
        internal class Columns {
            internal const string Name = "Name";
            internal const string FontName = "FontName";
            internal const string Size = "Size";
            internal const string Italic = "Italic";
            internal const string Bold = "Bold";
            internal const string UnderLine = "Underline";
            internal const string StrikeThrough = "Strikethrough";
        }
    }
}
