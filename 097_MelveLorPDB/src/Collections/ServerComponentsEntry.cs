using System;

namespace MelveLor.PDB.Collections
{
   /// <summary>
   /// The display value of one server component in the project's ServerComponents enumeration:
   /// its localized name and description.
   /// </summary>
   [Serializable]
   public class ServerComponentsEntry
   {
      public ServerComponentsEntry(string name, string description)
      {
         Name = name;
         Description = description;
      }

      public string Name { get; private set; }
      public string Description { get; private set; }

      public override string ToString()
      {
         return Name;
      }
   }
}
