using System;
using System.Collections.Generic;
using RaldeRen.Driver;

/// <summary>
/// Several activations handed to the driver in one call.
/// </summary>
internal class CMultiActivate : IMultiActivate
{
	internal CMultiActivate(IEnumerable<IItemHandle> handles)
	{
		List<IActivationData> values = new List<IActivationData>();
		foreach (IItemHandle handle in handles)
		{
			values.Add(new CActivateSingle(handle));
		}
		Values = values.ToArray();
	}

	public IActivationData[] Values { get; private set; }

	public CommandType Type
	{
		get { return CommandType.Multi; }
	}
}

/// <summary>
/// Synchronous read of one variable; the driver fills in value, quality and timestamp.
/// </summary>
internal class CReadDataSingle : IReadDataSingle
{
	internal CReadDataSingle(int hItem)
	{
		ServerHandle = new CItemHandle(hItem);
	}

	public IItemHandle ClientHandle { get; set; }

	public IItemHandle ServerHandle { get; private set; }

	public object Value { get; set; }

	public DateTime TimeStamp { get; set; }

	public OPCQuality Quality { get; set; }

	public CommandType Type
	{
		get { return CommandType.Single; }
	}
}

/// <summary>
/// Synchronous write of one variable; the driver fills in the quality of the write.
/// </summary>
internal class CWriteDataSingle : IWriteDataSingle
{
	internal CWriteDataSingle(int hItem, object value)
	{
		ServerHandle = new CItemHandle(hItem);
		Value = value;
		BitNumber = -1;
	}

	public IItemHandle ClientHandle { get; set; }

	public IItemHandle ServerHandle { get; private set; }

	public object Value { get; set; }

	public OPCQuality Quality { get; set; }

	public int BitNumber { get; private set; }

	public CommandType Type
	{
		get { return CommandType.Single; }
	}
}

/// <summary>
/// A group of runtime variables with its update rate, as the kernel hands it to the driver.
/// </summary>
internal class CItemGroup : IItemGroup
{
	internal CItemGroup(string strName, int nUpdateRate, bool bActive, IInitItem[] items)
	{
		Name = strName;
		UpdateRate = nUpdateRate;
		Active = bActive;
		Items = items;
	}

	public string Name { get; set; }

	public int UpdateRate { get; set; }

	public IInitItem[] Items { get; set; }

	public bool Active { get; set; }
}
