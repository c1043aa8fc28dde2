/*
 * Events raised when a cached value is added, changed or removed, or several values change at
 * once.
 */
using System;

namespace RaldeRen.Runtime {
	internal interface IDataCacheEvents<TValue> {
		event EventHandler<DataCacheEventArgs<TValue>> DataAdded;
		event EventHandler<DataCacheEventArgs<TValue>> DataChanged;
		event EventHandler<DataCacheEventArgs<TValue[]>> DataChanges;
		event EventHandler<DataCacheEventArgs<TValue>> DataRemoved;
	}
}
