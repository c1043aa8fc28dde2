using System;
using System.Threading;

namespace RaldeRen;

/// <summary>
/// Dispose pattern in one place: Dispose runs OnDisposeManaged and then OnDisposeUnmanaged once;
/// the finalizer of an undisposed object runs OnDisposeUnmanaged only.
/// </summary>
public abstract class DisposableBase : IDisposable
{
    private int disposed;

    ~DisposableBase()
    {
        Dispose(false);
    }

    protected bool IsDisposed => disposed != 0;

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    private void Dispose(bool disposing)
    {
        if (Interlocked.Exchange(ref disposed, 1) != 0)
        {
            return;
        }
        if (disposing)
        {
            OnDisposeManaged();
        }
        OnDisposeUnmanaged();
    }

    protected virtual void OnDisposeManaged()
    {
    }

    protected virtual void OnDisposeUnmanaged()
    {
    }
}
