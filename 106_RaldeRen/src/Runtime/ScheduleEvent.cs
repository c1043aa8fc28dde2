using System;
using System.Threading;
using RaldeRen.Runtime.Shared;

namespace RaldeRen.Runtime
{
    /// <summary>
    /// Schedule event containing the execution time and an action to perform.
    /// </summary>
    public class ScheduleEvent
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ScheduleEvent"/> class.
        /// </summary>
        /// <param name="executionTime">The execution time.</param>
        /// <param name="eventAction">The scheduled action.</param>
        /// <exception cref="System.ArgumentNullException">eventAction</exception>
        public ScheduleEvent(DateTime executionTime, Action eventAction)
        {
            Guard.ThrowIfArgumentNull("executionTime", executionTime);
            Guard.ThrowIfArgumentNull("eventAction", eventAction);

            // ExecutionTime is always UTC. A value of kind Unspecified is treated as local time by
            // ToUniversalTime.
            this.ExecutionTime = executionTime.ToUniversalTime(); //Always in UTC
            this.EventAction = eventAction;
        }

        /// <summary>
        /// A null syncContext falls back to the context current on the constructing thread. The
        /// two-argument constructor leaves SyncContext null.
        /// </summary>
        public ScheduleEvent(DateTime executionTime, Action eventAction, SynchronizationContext syncContext)
            :this(executionTime, eventAction)
        {
            this.SyncContext = syncContext ?? SynchronizationContext.Current;
        }

        /// <summary>
        /// Gets the execution time of the scheduled action.
        /// </summary>
        /// <value>
        /// The execution time.
        /// </value>
        public DateTime ExecutionTime
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the scheduled action to perform.
        /// </summary>
        /// <value>
        /// The event action.
        /// </value>
        public Action EventAction
        {
            get;
            private set;
        }
        /// <summary>
        /// Gets the synchronization context to use when the action is invoked.
        /// </summary>
        /// <value>
        /// The synchronization context. <c>null</c> means no synchronization; run on a thread pool thread.
        /// </value>
        public SynchronizationContext SyncContext
        {
            get;
            private set;
        }

        /// <summary>
        /// Convert the Schedule Event to string
        /// </summary>
        /// <returns>The Action includes method and target </returns>
        public override string ToString()
        {
            // ExecutionTime is printed in UTC and formatted with the current culture.
            return string.Format("[{0}] Method = {1}, Target= {2}",
                this.ExecutionTime,
                this.EventAction.Method,
                this.EventAction.Target);
        }
    }
}
