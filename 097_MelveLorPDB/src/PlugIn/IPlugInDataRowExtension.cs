namespace RaldeRen.Development.PDB
{
   /// <summary>
   /// A property object whose row carries plug-in values (PlugInOptions, PlugInSourceProjectID...),
   /// read and written by name.
   /// </summary>
   public interface IPlugInDataRowExtension
   {
      object GetPlugInValue(string name, object defaultValue);
      void SetPlugInValue(string name, object value);
   }
}
