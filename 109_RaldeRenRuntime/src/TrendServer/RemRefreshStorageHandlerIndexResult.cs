/*
 * Reports whether a storage handler index refresh succeeded, with context names.
 */
namespace RaldeRen.Runtime.TrendServer
{
   public class RemRefreshStorageHandlerIndexResult
   {
      public bool Succeeded { get; set; }
      public string[] ContextNames { get; set; }
   }
}
