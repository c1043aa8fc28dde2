/*
 * Holds the text and ID of a recipe note, with its time stamp, user name and machine name.
 */
namespace RaldeRen.WebGateway.Commands.Subclasses
{
    public class RecipeNote
    {
        public string Text { get; set; }
        public long Timestamp { get; set; }
        public string UserName { get; set; }
        public string MachineName { get; set; }
        public int ID { get; set; }
    }
}
