using System.Reflection;

namespace MelveLor.PDB.Helper
{
   /// <summary>
   /// The installed product's version and service pack, read from the version of this
   /// (installed) assembly: major.minor is the version, the build number the service pack.
   /// </summary>
   public static class RaldeRenInfoVersion
   {
      extension(RaldeRenInfo info)
      {
         public string ActualVersion
         {
            get
            {
               System.Version version = typeof(RaldeRenInfo).Assembly.GetName().Version;
               return version.Major + "." + version.Minor;
            }
         }

         /// <summary>
         /// The service pack installed for the version; empty when another version is asked for.
         /// The product type does not change it: all products share one installation.
         /// </summary>
         public string GetServicePack(string version, ProductTypes productType)
         {
            System.Version installed = typeof(RaldeRenInfo).Assembly.GetName().Version;
            return version == installed.Major + "." + installed.Minor ? installed.Build.ToString() : string.Empty;
         }
      }
   }
}
