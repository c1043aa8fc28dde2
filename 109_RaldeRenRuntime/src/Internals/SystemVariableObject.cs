/*
 * Exposes a system variable as a variable object and keeps both in step in each direction. Changes
 * reported by the system variable update the timestamp and quality and fire change events, while
 * values written to the cache are passed on to it.
 */
using RaldeRen.ProjectFileModel;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.VariableServer;
using RaldeRen.Runtime.VariableServer.VariableObjects;

namespace RaldeRen.Runtime.Internals;

internal class SystemVariableObject : VariableSingleObject
{
	private readonly SystemVariable systemVariable;

	public SystemVariableObject(
		SystemVariable systemVariable,
		Variable definition,
		DataChannelObject channel,
		VariableGroup group)
		: base(
			definition,
			channel,
			group)
	{
		this.systemVariable = systemVariable;

		this.systemVariable.ChangedAction = value =>
		{
			UpdateValueInfos(FastDateTime.Now, DataQuality.Good);

			// Events fire only when DataChanged reports a new value, and the returned task is not
			// awaited.
			if (DataChanged(null, value, DebugTrackInfo.ProcessChange))
			{
				FireChangeEventsAsync(Guid.Empty, 0, null, DataItemType.Default).HandleErrors();
			}
		};
	}

	protected override int GetItemCount()
	{
		return 0;
	}

	public override bool SetValueToCache(
			   object objValue,
			   VariableAddressInfo assignement,
			   RemChangeSources changeSource)
	{
		if (!base.SetValueToCache(objValue, assignement, changeSource))
		{
			return false;
		}

		// Forwarded only after the base has accepted the value.
		this.systemVariable?.WriteValue(objValue);
		return true;
	}
}
