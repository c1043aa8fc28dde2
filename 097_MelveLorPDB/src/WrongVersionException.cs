using System;

namespace MelveLor.PDB
{
   /// <summary>
   /// The project file was made with another product version than the project info expects.
   /// </summary>
   [Serializable]
   public class WrongVersionException : Exception
   {
      public WrongVersionException(string expectedVersion, string projectVersion)
         : base(string.Format("The project file has version '{0}', expected '{1}'.", projectVersion, expectedVersion))
      {
         ExpectedVersion = expectedVersion;
         ProjectVersion = projectVersion;
      }

      public string ExpectedVersion { get; private set; }
      public string ProjectVersion { get; private set; }
   }
}
