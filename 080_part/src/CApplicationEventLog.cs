using System;
using System.Collections.Generic;
using System.Diagnostics;
using RaldeRen.Driver;

/// <summary>
/// Event log of the runtime kernel as a .NET driver sees it. Stand-in for the kernel's event log
/// (native, not in this tree): entries are kept in <see cref="Entries"/> and written to Trace.
/// </summary>
internal class CApplicationEventLog : IApplicationEventLog
{
	// Texts registered by the driver, by text index
	private readonly Dictionary<string, string> m_Texts = new Dictionary<string, string>();

	// Logged entries
	private readonly List<KeyValuePair<EventCategory, string>> m_Entries = new List<KeyValuePair<EventCategory, string>>();

	internal CApplicationEventLog(int nSystemLcid, string strChannel, string strDriver)
	{
		SystemLCID = nSystemLcid;
		Channel = strChannel;
		Driver = strDriver;
	}

	#region IApplicationEventLog Members

	public int SystemLCID { get; private set; }

	public string Channel { get; private set; }

	public string Driver { get; private set; }

	public void AddLogText(string strTextIndex, string strLogText)
	{
		lock (m_Texts)
		{
			m_Texts[strTextIndex] = strLogText;
		}
	}

	public void Log(EventCategory category, string logText)
	{
		Write(category, logText);
	}

	public void Log(EventCategory category, string logText, object param1)
	{
		Write(category, logText, param1);
	}

	public void Log(EventCategory category, string logText, object param1, object param2)
	{
		Write(category, logText, param1, param2);
	}

	public void Log(EventCategory category, string logText, object param1, object param2, object param3)
	{
		Write(category, logText, param1, param2, param3);
	}

	#endregion

	/// <summary>
	/// Logged entries: category and text with its parameters filled in.
	/// </summary>
	internal KeyValuePair<EventCategory, string>[] Entries
	{
		get
		{
			lock (m_Entries)
			{
				return m_Entries.ToArray();
			}
		}
	}

	// A registered text index is replaced by its text; @n and $n take the n-th parameter.
	private void Write(EventCategory category, string logText, params object[] parameters)
	{
		string text;
		lock (m_Texts)
		{
			if (logText == null || !m_Texts.TryGetValue(logText, out text))
			{
				text = logText;
			}
		}
		for (int i = parameters.Length; i >= 1; i--)
		{
			string value = Convert.ToString(parameters[i - 1]);
			text = text.Replace("@" + i, value).Replace("$" + i, value);
		}
		lock (m_Entries)
		{
			m_Entries.Add(new KeyValuePair<EventCategory, string>(category, text));
		}
		Trace.WriteLine(string.Format("{0} {1} {2}: {3}", Driver, Channel, category, text));
	}
}
