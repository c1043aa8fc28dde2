namespace MelveLor.PDB.Collections
{
   public partial class StateCollection
   {
      /// <summary>
      /// The state at position index, in the order the states were read or added.
      /// </summary>
      public State this[int index]
      {
         get { return ToArray()[index]; }
      }
   }
}
