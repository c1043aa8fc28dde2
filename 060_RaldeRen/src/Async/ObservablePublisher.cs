/*
 * Fans values out to a list of observers, guarded by a lock on that list, and calls each observer
 * outside the lock on a snapshot copy. The stopped flag, set by the first OnError or OnCompleted,
 * turns every later publication into a no-op. Disposing a subscription removes its observer.
 */
using System;
using System.Collections.Generic;

namespace RaldeRen.Async;

/// <summary>
/// An observable that the producer feeds by hand: each OnNext/OnError/OnCompleted goes to every
/// subscribed observer; after OnError or OnCompleted nothing more is published.
/// </summary>
public class ObservablePublisher<T> : IObservable<T>, IObserver<T>
{
    private readonly List<IObserver<T>> observers = new List<IObserver<T>>();
    private bool stopped;

    public IDisposable Subscribe(IObserver<T> observer)
    {
        lock (observers)
        {
            // After completion, observers are still added here but never called, because every
            // snapshot is then empty.
            observers.Add(observer);
        }

        return new Subscription(this, observer);
    }

    public void OnNext(T value)
    {
        foreach (var observer in Snapshot())
        {
            observer.OnNext(value);
        }
    }

    public void OnError(Exception error)
    {
        foreach (var observer in Snapshot(stop: true))
        {
            observer.OnError(error);
        }
    }

    public void OnCompleted()
    {
        foreach (var observer in Snapshot(stop: true))
        {
            observer.OnCompleted();
        }
    }

    /// <summary>
    /// The copy is taken under the lock, so observers may subscribe or unsubscribe during a
    /// callback; one removed after the copy still receives that single call.
    /// </summary>
    private IObserver<T>[] Snapshot(bool stop = false)
    {
        lock (observers)
        {
            if (stopped)
            {
                return Array.Empty<IObserver<T>>();
            }

            // OnNext passes false, and stopped is already false at this point; only a terminating
            // call switches it on.
            stopped = stop;
            return observers.ToArray();
        }
    }

    private sealed class Subscription : IDisposable
    {
        private readonly ObservablePublisher<T> publisher;
        private readonly IObserver<T> observer;

        public Subscription(ObservablePublisher<T> publisher, IObserver<T> observer)
        {
            this.publisher = publisher;
            this.observer = observer;
        }

        public void Dispose()
        {
            lock (publisher.observers)
            {
                publisher.observers.Remove(observer);
            }
        }
    }
}
