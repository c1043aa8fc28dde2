/*
 * Wraps an item handle as a command, passing each constructor's arguments to the base class, and
 * always reports its type as single activation.
 */
using System;
using RaldeRen.Driver;

internal class CActivateSingle: CItemHandle, IActivateSingle
{

	#region CONSTRUCTORS

	internal CActivateSingle(IItemHandle handle) : base(handle)
	{		
	}

	internal CActivateSingle(int hItem, int hMember) : base(hItem, hMember)
	{
	}

    internal CActivateSingle(int hItem) : base(hItem)
    {
    }

	#endregion

	#region IActivate Members

    /// <summary>
    /// Virtual, so a subclass may report a different command type.
    /// </summary>
    public virtual CommandType Type
    {
        get { return CommandType.ctActivateSingle; }
    }
	#endregion

}
