/*
 * Runs scheduled actions on a background thread started by the constructor. Callers add
 * ScheduleEvent entries to a list guarded by eventsLock, and each new entry signals
 * proceedSchedulingEvent so the thread works out its sleep again. After waking, the thread runs
 * every entry whose ExecutionTime has passed, either inline or posted to the entry's
 * SynchronizationContext, and then removes it, so each entry fires once. Dispose sets
 * cancelScheduling, empties the list and wakes the thread so the loop ends.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using RaldeRen.Runtime.Shared;

namespace RaldeRen.Runtime.Internals
{
    public class SchedulerService : ISchedulerService, IDisposable
    {
        private Thread schedulerThread;

        /// <summary>
        /// Volatile so the scheduler thread sees the value Dispose writes without taking a lock;
        /// the loop checks it after every wait and before every action.
        /// </summary>
        private volatile bool cancelScheduling;

        public ReadOnlyCollection<ScheduleEvent> Events
        {
            get
            {
                lock (eventsLock)
                {
                    // AsReadOnly wraps the live list rather than copying it; the lock covers only
                    // creating the wrapper, so later adds and removals show through it.
                    return events.AsReadOnly();
                }
            }
        }

        private List<ScheduleEvent> events = new List<ScheduleEvent>();

        private readonly object eventsLock = new object();
        private readonly object thisLock = new object();

        private AutoResetEvent proceedSchedulingEvent = new AutoResetEvent(false);

        public SchedulerService()
        {
            schedulerThread = new Thread(OnScheduleEvents);
            schedulerThread.IsBackground = true;
            schedulerThread.Name = "schedulerThread";
            schedulerThread.Start();
        }

        public void Dispose()
        {
            cancelScheduling = true;
            ClearEvents();
            lock (thisLock)
            {
                // Setting the event releases a thread sleeping in WaitOne, which may have no
                // timeout when the list is empty, so it reaches the cancel check; Join then gives
                // it one second before Abort.
                proceedSchedulingEvent?.Set();
                if (schedulerThread != null)
                {
                    if (!schedulerThread.Join(1000))
                    {
                        schedulerThread.Abort();
                    }
                    schedulerThread = null;
                }
                proceedSchedulingEvent?.Close();
                proceedSchedulingEvent = null;
            }
        }

        public void AddEvent(ScheduleEvent scheduleEvent)
        {
            if (cancelScheduling)
            {
                throw new ObjectDisposedException("Cannot AddEvent, scheduler is disposed.");
            }
            Guard.ThrowIfArgumentNull("scheduleEvent", scheduleEvent);
            lock (eventsLock)
            {
                // Entries already present by ScheduleEvent's equality are ignored and do not wake
                // the thread.
                if (!events.Contains(scheduleEvent))
                {
                    events.Add(scheduleEvent);
                    proceedSchedulingEvent.Set();
                }
            }
        }

        public ScheduleEvent AddEvent(DateTime executionTime, Action eventAction)
        {
            if (cancelScheduling)
            {
                // The other overloads reach AddEvent(ScheduleEvent) and throw
                // ObjectDisposedException after Dispose; this one returns null instead.
                return null;
            }
            Guard.ThrowIfArgumentNull("executionTime", executionTime);
            Guard.ThrowIfArgumentNull("eventAction", eventAction);
            ScheduleEvent scheduleEvent = new ScheduleEvent(executionTime, eventAction);
            AddEvent(scheduleEvent);
            return scheduleEvent;
        }

        public ScheduleEvent AddEvent(DateTime executionTime, Action eventAction, SynchronizationContext syncContext)
        {
            Guard.ThrowIfArgumentNull("executionTime", executionTime);
            Guard.ThrowIfArgumentNull("eventAction", eventAction);
            ScheduleEvent scheduleEvent = new ScheduleEvent(executionTime, eventAction, syncContext);
            AddEvent(scheduleEvent);
            return scheduleEvent;
        }

        public ScheduleEvent AddEvent(TimeSpan timeSpanToExecution, Action eventAction)
        {
            Guard.ThrowIfArgumentNull("timeSpanToExecution", timeSpanToExecution);
            Guard.ThrowIfArgumentNull("eventAction", eventAction);
            // The due time is now plus the span, so a negative span makes the event already due
            // and it runs on the next pass.
            ScheduleEvent scheduleEvent = new ScheduleEvent(FastDateTime.UtcNow + timeSpanToExecution, eventAction);
            AddEvent(scheduleEvent);
            return scheduleEvent;
        }

        public ScheduleEvent AddEvent(TimeSpan timeSpanToExecution, Action eventAction, SynchronizationContext syncContext)
        {
            Guard.ThrowIfArgumentNull("timeSpanToExecution", timeSpanToExecution);
            Guard.ThrowIfArgumentInvalid("timeSpanToExecution", () => timeSpanToExecution == TimeSpan.Zero, "Timespan 0:00:00 is invalid");
            Guard.ThrowIfArgumentNull("eventAction", eventAction);
            ScheduleEvent scheduleEvent = new ScheduleEvent(FastDateTime.UtcNow + timeSpanToExecution, eventAction, syncContext);
            AddEvent(scheduleEvent);
            return scheduleEvent;
        }

        public void RemoveEvent(ScheduleEvent scheduleEvent)
        {
            Guard.ThrowIfArgumentNull("scheduleEvent", scheduleEvent);
            lock (eventsLock)
            {
                if (events.Contains(scheduleEvent))
                {
                    events.Remove(scheduleEvent);
                }
            }
        }

        public void ClearEvents()
        {
            lock (eventsLock)
            {
                events.Clear();
            }
        }

        private void OnScheduleEvents()
        {
            while (!cancelScheduling)
            {
                // Each pass sleeps until the earliest due time, for at most one minute, or until
                // AddEvent or Dispose signals. A wake-up with nothing due just works out the wait
                // again.
                TimeSpan timeToNextEvent = GetTimeToNextEvent();
                AutoResetEvent resetEvent;
                lock (thisLock)
                {
                    // Read under thisLock because Dispose nulls the field; when it is already null
                    // the wait is skipped and the cancel check below ends the loop.
                    resetEvent = proceedSchedulingEvent;
                }
                resetEvent?.WaitOne(timeToNextEvent);
                if (cancelScheduling)
                {
                    return;
                }
                DateTime currentTime = FastDateTime.UtcNow;
                ScheduleEvent[] eventsToInvoke;
                lock (eventsLock)
                {
                    // Due entries are copied under the lock and run outside it, so actions and
                    // other threads can add or remove events without waiting on the list.
                    eventsToInvoke = events.Where((ScheduleEvent entry) => entry.ExecutionTime <= currentTime).ToArray();
                }
                foreach (ScheduleEvent invokedEvent in eventsToInvoke)
                {
                    if (cancelScheduling)
                    {
                        return;
                    }
                    try
                    {
                        if (invokedEvent.SyncContext != null)
                        {
                            // A posted action runs later on the context's thread, outside this try
                            // block, and its entry is removed right after posting rather than
                            // after it runs.
                            invokedEvent.SyncContext.Post(delegate
                            {
                                invokedEvent.EventAction();
                            }, null);
                        }
                        else
                        {
                            invokedEvent.EventAction();
                        }
                    }
                    catch (Exception)
                    {
                    }
                    // Removed even when the action threw, so a failing event does not fire again.
                    RemoveEvent(invokedEvent);
                }
            }
        }

        private TimeSpan GetTimeToNextEvent()
        {
            // An empty list gives -1 ms, an infinite wait; otherwise the result is the gap to the
            // earliest ExecutionTime, clamped to 0 through 1 minute. Example: events 5 s and 90 s
            // ahead give 5 s, a single event 90 s ahead gives 60 s, and an overdue one gives 0.
            lock (eventsLock)
            {
                if (events.Count == 0)
                {
                    return TimeSpan.FromMilliseconds(-1.0);
                }
                DateTime currentTime = DateTime.UtcNow;
                TimeSpan result = events.Min((ScheduleEvent entry) => entry.ExecutionTime - currentTime);
                if (result < TimeSpan.Zero)
                {
                    return TimeSpan.Zero;
                }
                if (result > TimeSpan.FromMinutes(1.0))
                {
                    return TimeSpan.FromMinutes(1.0);
                }
                return result;
            }
        }
    }
    internal static class AutoRestEventExtensions
    {
        internal static void WaitOne(this AutoResetEvent autoResetEvent, TimeSpan timeSpan)
        {
            // Rounds to whole milliseconds, so -1 ms stays -1 and means wait forever; spans beyond
            // Int32.MaxValue milliseconds would overflow Convert.ToInt32, which the scheduler's
            // one-minute cap keeps away.
            int timeInMilliseconds = Convert.ToInt32(timeSpan.TotalMilliseconds);
            autoResetEvent.WaitOne(timeInMilliseconds, false);
        }
    }
}
