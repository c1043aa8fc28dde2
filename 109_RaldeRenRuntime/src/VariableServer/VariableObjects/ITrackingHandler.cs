/*
 * Declares tracking for a variable. AddTrackType registers a filter for an address, Tracky
 * receives the old and new values with debug track info, and TrackActivation receives activation
 * changes.
 */
namespace RaldeRen.Runtime.VariableServer.VariableObjects
{
   using RaldeRen.ProjectFileModel;
   using RaldeRen.Runtime.Internals;

   /// <summary>
   /// Tracks value changes and activation of a variable.
   /// </summary>
   public interface ITrackingHandler
   {
      void AddTrackType( VariableValueTrackingFilters trackingFilter, VariableAddressInfo addressInfo );

      void Tracky( VariableAddressInfo addressInfo, DebugTrackInfo trackInfo, object objOld, object objNew );

      void TrackActivation( bool activated );

      string ToTrackType();
   }
}
