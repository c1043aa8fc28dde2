using System.IO;
using System.Reflection;

namespace RaldeRen.Runtime
{
  // The folder the drivers are searched beside (DriverFactory); kept apart from the rest of
  // ProjectManager so that the variable server builds while ProjectManager.cs is left out.
  public partial class ProjectManager
  {
    public static string AssemblyDirectory
    {
      get
      {
        // Without an explicit value the directory of the calling assembly is used, so the result
        // depends on who reads the property.
        return assemblyDirectory ?? Path.GetDirectoryName(Assembly.GetCallingAssembly().Location);
      }
      set
      {
        assemblyDirectory = value;
      }
    }

    private static string assemblyDirectory = null;
  }
}
