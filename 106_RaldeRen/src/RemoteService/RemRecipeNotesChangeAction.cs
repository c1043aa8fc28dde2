namespace RaldeRen.RemoteService
{
  public enum RemRecipeNotesChangeAction
  {
    /// <summary>
    /// RemoveAll applies to the whole data set, not to one note.
    /// </summary>
    Add, // A note was added to the data set.
    Change, // A note was changed in the data set.
    Remove, // A note was removed from the data set.
    RemoveAll // All notes were removed from the data set.
  }
}
