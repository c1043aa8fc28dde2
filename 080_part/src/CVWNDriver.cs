using System;
using System.Collections.Generic;
using System.Security;
using System.Security.Permissions;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

using RaldeRen.Driver;

#pragma warning disable 649

internal partial class CVWNDriver : IDisposable
{

	#region FIELDS    

    // Backing field of CanWriteArrayElements
    private bool m_bCanWriteArrayElements;

    // Backing field of CanWriteStructElements
    private bool m_bCanWriteStructElements;

    // Backing field of CanWriteBits
    private bool m_bCanWriteBits;

	// Block activation status
	private int m_nBlockActivationActive;      
	
	// Collection of optimized activations
	private List<IItemHandle> m_Activations;  

    // Collection of deactivations
    private List<IItemHandle> m_Deactivations;

    // Used for logging driver exceptions
    private CApplicationEventLog m_EventLog;

    // Kernel driver name
    private string m_strDriver;
    
    // Synchronization context
    private CNGSynchronizationContext m_syncOperation;

    // RaldeRen/NET driver
    private IRaldeRenDriver m_Driver;

    private int m_blobMode;
    private bool m_bCommunicationStarted;
    #endregion
    
	#region CONSTRUCTORS

	internal CVWNDriver()
	{
        m_Activations = new List<IItemHandle>();
        m_Deactivations = new List<IItemHandle>();
        m_blobMode = 0;
        m_bCommunicationStarted = false;
	}
	#endregion

	#region EVENTS

    private void OnDestroy()
    {
        Exit();
    }
    #endregion

    #region PROPERTIES    

    // indicates if array elements can be written
    public bool CanWriteArrayElements
    {
        // Marshals as a one-byte boolean instead of the default four-byte BOOL.
        [return: MarshalAs(UnmanagedType.U1)]
        get { return m_bCanWriteArrayElements; }
        [param: MarshalAs(UnmanagedType.U1)]
        set { m_bCanWriteArrayElements = value; }
    }

    // indicates if structure elements can be written
    public bool CanWriteStructElements
    {
        [return: MarshalAs(UnmanagedType.U1)]
        get { return m_bCanWriteStructElements; }
        [param: MarshalAs(UnmanagedType.U1)]
        set { m_bCanWriteStructElements = value; }
    }

    // indicates if bit values can be written
    public bool CanWriteBits
    {
        [return: MarshalAs(UnmanagedType.U1)]
        get { return m_bCanWriteBits; }
        [param: MarshalAs(UnmanagedType.U1)]
        set { m_bCanWriteBits = value; }
    }
    #endregion

    #region METHODS
        
	/// <summary>
	/// Copies size integers from native memory, and plarray must point to at least that many.
	/// Example: size 3 copies plarray[0..2].
	/// </summary>
	public static unsafe int[] CreateManagedArray(int* plarray, int size)
	{
		// The length is simply size. Zero gives an empty array, and a negative size throws
		// OverflowException.
		int[] ret = new int[size-1 + 1];
		int iloop = 0;
		// Needed because the do-while runs its body once before testing. Without it, size 0 would
		// read plarray[0] and index past the empty array.
		if (0 < size)
		{
			do
			{
                ret[iloop] = plarray[iloop];
				iloop++;
			} while (iloop < size);
		}
		return ret;
	}
	#region METHODS INTEGRATIONSERVER INTERFACE

	/// <summary>
	/// The driver is shut down only on explicit disposal.
	/// </summary>
	protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		if (disposing)
		{
            Exit();
		}
	}
	#endregion
	#region METHODS IDISPOSABLE

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}
	#endregion
	#endregion
}
#pragma warning restore 649
