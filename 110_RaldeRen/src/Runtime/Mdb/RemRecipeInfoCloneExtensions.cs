using RaldeRen.RemoteService;

namespace RaldeRen.Runtime.Mdb
{
    /// <summary>
    /// Deep copies of the recipe class state that RemRecipeClassInfoExtensions keeps per class, so
    /// a stored state never shares its details with a result or another caller.
    /// </summary>
    internal static class RemRecipeInfoCloneExtensions
    {
        public static RemRecipeClassInfo DeepClone(this RemRecipeClassInfo info)
        {
            if (info == null)
            {
                return null;
            }

            return new RemRecipeClassInfo
            {
                Class = info.Class,
                HasChangesForFile = info.HasChangesForFile,
                HasChangesForPlc = info.HasChangesForPlc,
                LastRecipeLoadedToBuffer = info.LastRecipeLoadedToBuffer.DeepClone(),
                LastRecipeSentToProcess = info.LastRecipeSentToProcess.DeepClone(),
                LastRecipeSavedToFile = info.LastRecipeSavedToFile.DeepClone()
            };
        }

        public static RemRecipeInfoDetails DeepClone(this RemRecipeInfoDetails details)
        {
            if (details == null)
            {
                return null;
            }

            return new RemRecipeInfoDetails
            {
                Directory = details.Directory,
                Name = details.Name,
                Description = details.Description,
                Timestamp = details.Timestamp,
                User = details.User,
                Machine = details.Machine
            };
        }
    }
}
