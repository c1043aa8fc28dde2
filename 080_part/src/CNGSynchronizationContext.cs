using System;
using System.Threading;
using System.Windows.Forms;

/// <summary>
/// Runs calls of the runtime into a driver that open windows (the diagnostics dialog) on a
/// thread of their own: an STA thread with a message loop, which keeps the dialog alive.
/// </summary>
internal class CNGSynchronizationContext : SynchronizationContext, IDisposable
{
	private readonly Thread m_thread;
	private readonly ManualResetEvent m_ready = new ManualResetEvent(false);

	// Created on the message loop thread; calls are marshalled through it
	private Control m_marshal;

	internal CNGSynchronizationContext()
	{
		m_thread = new Thread(MessageLoop);
		m_thread.IsBackground = true;
		m_thread.SetApartmentState(ApartmentState.STA);
		m_thread.Start();
		m_ready.WaitOne();
	}

	public override void Send(SendOrPostCallback d, object state)
	{
		m_marshal.Invoke(d, state);
	}

	public override void Post(SendOrPostCallback d, object state)
	{
		m_marshal.BeginInvoke(d, state);
	}

	public void Dispose()
	{
		m_marshal.BeginInvoke(new MethodInvoker(Application.ExitThread));
		m_thread.Join();
	}

	private void MessageLoop()
	{
		m_marshal = new Control();
		// Reading the handle creates the window the calls are marshalled through
		IntPtr handle = m_marshal.Handle;
		m_ready.Set();
		Application.Run();
		m_marshal.Dispose();
	}
}
