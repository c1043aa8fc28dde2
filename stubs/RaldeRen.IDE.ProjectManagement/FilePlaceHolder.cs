// STAND-IN: replaces the studio's FilePlaceHolder (RaldeRen.IDE.ProjectManagement, not in the
// tree): a token in a copied file and the text the studio puts in its place.
namespace RaldeRen.IDE.ProjectManagement
{
    public class FilePlaceHolder
    {
        public FilePlaceHolder(string placeHolder, string value)
        {
            this.PlaceHolder = placeHolder;
            this.Value = value;
        }

        public string PlaceHolder { get; }

        public string Value { get; }
    }
}
