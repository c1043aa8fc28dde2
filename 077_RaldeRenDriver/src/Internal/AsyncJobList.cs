/*
 * Untyped CollectionBase list of read/write jobs whose Add locks the list's SyncRoot.
 */
namespace RaldeRen.Driver.Internal
{
	using System.Collections;
	using System.Collections.Generic;
	
	internal class AsyncJobList : CollectionBase
	{
		/// <summary>
		/// Returns the new index, or -1 if the add throws for any reason.
		/// </summary>
		public int Add(ReadWriteBaseJob readWriteBaseJob)
		{
			try
			{
				lock(this.SyncRoot)
					return List.Add(readWriteBaseJob);
			}
			catch
			{
				return -1;
			}
		}
        /// <summary>
        /// Exposes the inner list's lock object, so callers can hold the same lock while
        /// enumerating or removing.
        /// </summary>
        public object SyncRoot
        {
            get {return List.SyncRoot;}
        }

	}
}
