/*
 * Holds the details of one recipe file change as settable properties: the action taken, class,
 * name, directory, user and machine.
 */
using RaldeRen.Runtime.System.Recipe;
using RaldeRen.RemoteService;

namespace RaldeRen.Runtime.System.Recipe
{
    public class RecipeFileChangedEventArgs
    {
        public FileAction FileAction { get; set; }

        public string ClassName { get; set; }

        public string Name { get; set; }

        public string Directory { get; set; }

        public string User { get; set; }

        public string Machine { get; set; }
    }
}
