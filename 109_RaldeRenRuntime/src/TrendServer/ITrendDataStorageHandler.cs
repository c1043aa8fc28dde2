namespace RaldeRen.Runtime.TrendServer
{
   using System.Threading.Tasks;
   using RaldeRen.Runtime.StorageServer;

   /// <summary>
   /// Interface for storage implementation
   /// </summary>
   public interface ITrendDataStorageHandler : ICurrentContextStorageHandler, IHistoricalTrendDataStorageHandler, IHistoricalStorageHandler<RemSampleExt>
   {
      /// <summary>
      /// Asynchronously clears the cache.
      /// </summary>
      /// <param name="user">The user.</param>
      /// <returns>Returns a task.</returns>
      Task ClearCacheAsync( ExecutingUserInfo user );

      /// <summary>
      /// Asynchronously saves the samples.
      /// </summary>
      /// <param name="samplesToStore">The samples to store.</param>
      /// <returns>Returns a task.</returns>
      Task SaveSamplesAsync( StorableTrendSample[] samplesToStore );

      /// <summary>
      /// Asynchronously adds the sample to cache.
      /// </summary>
      /// <param name="sampleToStore">The sample to store.</param>
      /// <returns>Returns a task.</returns>
      Task AddSampleToCacheAsync( StorableTrendSample sampleToStore );
   }
}
