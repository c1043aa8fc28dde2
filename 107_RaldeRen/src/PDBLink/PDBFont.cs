/*
 * Plain font description with public mutable fields: name, family, size and four style flags.
 */
namespace RaldeRen.PDBLink
{
    public class PDBFont
    {
        public string strName;
        public string strFamily;
        public float ftSize;
        public bool bBold;
        public bool bStrike;
        public bool bUnderline;
        public bool bItalic;
    }
}
