/*
 * Keeps event handlers without keeping their objects alive. A handler on a static method is held
 * strongly. A handler on an instance method is held as its MethodInfo plus a weak reference to its
 * target. Add and Remove change the entry list under one lock. Raise removes dead entries,
 * rebuilds a delegate for each live target into a snapshot, and then calls the snapshot outside
 * the lock.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace RaldeRen;

/// <summary>
/// Event storage that does not keep its subscribers alive: handlers on instance methods are held
/// through a weak reference to their target and dropped once it has been collected.
/// </summary>
public class WeakEvent<TDelegate> where TDelegate : Delegate
{
    private readonly object mutex = new object();
    /// <summary>
    /// Holds one Entry for each single delegate, in subscription order. The same handler added
    /// twice gives two entries.
    /// </summary>
    private readonly List<Entry> entries = new List<Entry>();

    public void Add(TDelegate handler)
    {
        if (handler == null)
        {
            return;
        }
        lock (mutex)
        {
            // A multicast delegate is split into its parts, so each part is held on its own and
            // can be removed on its own.
            foreach (var d in handler.GetInvocationList())
            {
                entries.Add(new Entry(d));
            }
        }
    }

    public void Remove(TDelegate handler)
    {
        if (handler == null)
        {
            return;
        }
        lock (mutex)
        {
            foreach (var d in handler.GetInvocationList())
            {
                // The last match is removed, so a handler added twice must be removed twice to
                // stop it being called.
                var index = entries.FindLastIndex(e => e.Matches(d));
                if (index >= 0)
                {
                    entries.RemoveAt(index);
                }
            }
        }
    }

    /// <summary>
    /// Calls the live handlers in subscription order with the given arguments.
    /// </summary>
    public void Raise(params object[] args)
    {
        List<Delegate> handlers = new List<Delegate>();
        lock (mutex)
        {
            // Entries whose target has been collected are dropped here, so the list does not keep
            // growing with dead subscribers.
            entries.RemoveAll(e => !e.IsAlive);
            foreach (var entry in entries)
            {
                var d = entry.CreateDelegate();
                // The target can still be collected after the IsAlive check; CreateDelegate then
                // returns null and that entry is skipped.
                if (d != null)
                {
                    handlers.Add(d);
                }
            }
        }
        // Handlers run on the snapshot after the lock is released. A handler may therefore Add or
        // Remove without changing this loop, and other threads are not blocked while handlers run.
        foreach (var d in handlers)
        {
            try
            {
                d.DynamicInvoke(args);
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                // Rethrows the handler's own exception with its original stack trace. Handlers
                // later in the snapshot are not called.
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }

    private sealed class Entry
    {
        private readonly WeakReference target;
        private readonly MethodInfo method;
        private readonly Delegate staticHandler;

        public Entry(Delegate handler)
        {
            // A delegate with no target is on a static method. It keeps no object alive, so it is
            // stored as it is.
            if (handler.Target == null)
            {
                staticHandler = handler;
            }
            else
            {
                target = new WeakReference(handler.Target);
                method = handler.Method;
            }
        }

        public bool IsAlive => staticHandler != null || target.IsAlive;

        /// <summary>
        /// For an instance handler, a match needs the same method and the very same target object.
        /// A freshly created delegate to that method and object therefore removes the entry.
        /// </summary>
        public bool Matches(Delegate d) => staticHandler != null ? staticHandler.Equals(d) : (d.Method == method && ReferenceEquals(d.Target, target.Target));

        public Delegate CreateDelegate()
        {
            if (staticHandler != null)
            {
                return staticHandler;
            }
            var t = target.Target;
            // The local t keeps the target reachable while the typed delegate is created;
            // Delegate.CreateDelegate binds the stored method to it again.
            return t == null ? null : Delegate.CreateDelegate(typeof(TDelegate), t, method);
        }
    }
}
