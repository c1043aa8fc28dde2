using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;

using RaldeRen.Driver;
using RaldeRen.Driver.Diagnostic;

/// <summary>
/// Calls of the runtime kernel into the .NET driver: load and initialise it, configure its items,
/// activate them, read and write, show its diagnostics and end it.
/// </summary>
internal partial class CVWNDriver
{
	#region METHODS INTEGRATIONSERVER INTERFACE

	/// <summary>
	/// Loads the driver assembly and creates its driver class RaldeRen.Driver.&lt;file name&gt;,
	/// then initialises it with the event log of the channel.
	/// </summary>
	/// <param name="strDriverFile">path of the driver assembly, e.g. .../Sample.dll</param>
	/// <param name="strChannel">channel the driver serves</param>
	/// <param name="nSystemLcid">language of the texts</param>
	internal bool Init(string strDriverFile, string strChannel, int nSystemLcid)
	{
		m_strDriver = Path.GetFileNameWithoutExtension(strDriverFile);
		Assembly driverAssembly = Assembly.LoadFrom(strDriverFile);
		Type driverType = driverAssembly.GetType("RaldeRen.Driver." + m_strDriver, true);
		m_Driver = (IRaldeRenDriver)Activator.CreateInstance(driverType);
		m_EventLog = new CApplicationEventLog(nSystemLcid, strChannel, m_strDriver);
		if (!m_Driver.InitNextGenerationDriver(m_EventLog, RunTimeType.Standard))
		{
			return false;
		}
		m_Driver.SetDriverProperty("ChannelName", strChannel);
		CanWriteArrayElements = true.Equals(m_Driver.GetDriverProperty("WriteArrayElements"));
		CanWriteStructElements = true.Equals(m_Driver.GetDriverProperty("WriteStructElements"));
		CanWriteBits = true.Equals(m_Driver.GetDriverProperty("WriteBits"));
		return true;
	}

	internal CApplicationEventLog EventLog
	{
		get { return m_EventLog; }
	}

	internal bool PutConfig(string strConfiguration)
	{
		return m_Driver.PutConfig(strConfiguration);
	}

	/// <summary>
	/// Hands the runtime variables to the driver; the driver sets ServerHandle and Result of each.
	/// </summary>
	internal bool AddItems(IItemGroup[] groups)
	{
		return m_Driver.AddItems(groups);
	}

	internal bool StartCommunication()
	{
		m_bCommunicationStarted = m_Driver.StartCommunication();
		return m_bCommunicationStarted;
	}

	/// <summary>
	/// Activations between BeginActivation and EndActivation are handed to the driver in one call.
	/// </summary>
	internal void BeginActivation()
	{
		m_nBlockActivationActive++;
	}

	internal bool EndActivation()
	{
		if (m_nBlockActivationActive > 0)
		{
			m_nBlockActivationActive--;
		}
		return m_nBlockActivationActive > 0 || ChangeItemActiveStates();
	}

	/// <summary>
	/// Activates or deactivates a variable by the server handle the driver gave it.
	/// </summary>
	internal bool ActivateItem(int hItem, bool bActivate)
	{
		(bActivate ? m_Activations : m_Deactivations).Add(new CActivateSingle(hItem));
		return m_nBlockActivationActive > 0 || ChangeItemActiveStates();
	}

	/// <summary>
	/// Values, qualities and timestamps the driver has read since the last call.
	/// </summary>
	internal IDriverResult[] GetResults()
	{
		return m_Driver.GetResults();
	}

	internal bool SyncRead(IDriverData command)
	{
		return m_Driver.SyncRead(command);
	}

	internal bool SyncWrite(IDriverData command)
	{
		return m_Driver.SyncWrite(command);
	}

	/// <summary>
	/// Opens the diagnostics dialog of the driver on the dialog thread.
	/// </summary>
	internal bool ShowDiagnostic()
	{
		if (m_syncOperation == null)
		{
			m_syncOperation = new CNGSynchronizationContext();
		}
		bool bShown = false;
		m_syncOperation.Send(state => bShown = m_Driver.ShowDiagnostic(), null);
		return bShown;
	}

	/// <summary>
	/// Diagnostics data of the driver (groups, items, access counters), null if it has none.
	/// </summary>
	internal IDriverDiagnostics GetDriverDiagnostics()
	{
		IDriverDebugConfiguration debugConfiguration = m_Driver as IDriverDebugConfiguration;
		return debugConfiguration == null ? null : debugConfiguration.GetDriverDiagnostics();
	}

	/// <summary>
	/// Ends the driver: stops its communication, closes its dialog thread.
	/// </summary>
	internal void Exit()
	{
		if (m_Driver != null)
		{
			if (m_syncOperation != null)
			{
				m_syncOperation.Send(state => m_Driver.Exit(), null);
				m_syncOperation.Dispose();
				m_syncOperation = null;
			}
			else
			{
				m_Driver.Exit();
			}
			m_Driver = null;
		}
		m_bCommunicationStarted = false;
	}

	private bool ChangeItemActiveStates()
	{
		if (m_Activations.Count == 0 && m_Deactivations.Count == 0)
		{
			return true;
		}
		bool bResult = m_Driver.ChangeItemActiveStates(CreateActivation(m_Activations), CreateActivation(m_Deactivations));
		m_Activations.Clear();
		m_Deactivations.Clear();
		return bResult;
	}

	private static IActivationData CreateActivation(List<IItemHandle> handles)
	{
		if (handles.Count == 0)
		{
			return null;
		}
		if (handles.Count == 1)
		{
			return (IActivationData)handles[0];
		}
		return new CMultiActivate(handles);
	}

	#endregion
}
