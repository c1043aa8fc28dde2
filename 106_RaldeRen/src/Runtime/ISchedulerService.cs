namespace RaldeRen.Runtime
{
	using System;
	using System.Collections.ObjectModel;
	using System.Threading;

	/// <summary>
	/// This is the interface of SchedulerService.
	/// </summary>
	public interface ISchedulerService
	{
		/// <summary>
		/// Adds an event at a certain fix time.
		/// </summary>
		/// <param name="executionTime">
		/// Moment to execute the event.
		/// </param>
		/// <param name="eventAction">
		/// Event that should be executed at the given time.
		/// </param>
		/// <returns>
		/// Scheduled event that will be executed at the given time.
		/// </returns>
		ScheduleEvent AddEvent(DateTime executionTime, Action eventAction);

		/// <summary>
		/// Adds an event at a certain time.
		/// </summary>
		/// <param name="timeSpanToExecution">
		/// TimeSpan after which the event should be executed.
		/// </param>
		/// <param name="eventAction">
		/// Event that should be executed at the given time.
		/// </param>
		/// <returns>
		/// Scheduled event that will be executed at the given time.
		/// </returns>
		ScheduleEvent AddEvent(TimeSpan timeSpanToExecution, Action eventAction);

		/// <summary>
		/// Adds an event at a certain fix time.
		/// Some operations will only succeed if they are not executed on a MDB thread.
		/// In this case the SynchronizationContext can be used to call such operations.
		/// </summary>
		/// <param name="executionTime">
		/// Moment to execute the event.
		/// </param>
		/// <param name="eventAction">
		/// Event that should be executed at the given time.
		/// </param>
		/// <param name="syncContext">
		/// SynchronizationContext that will be used to publish the event.
		/// </param>
		/// <returns>
		/// Scheduled event that will be executed at the given time.
		/// </returns>
		ScheduleEvent AddEvent(DateTime executionTime, Action eventAction, SynchronizationContext syncContext);

		/// <summary>
		/// Adds an event at a certain time.
		/// Some operations will only succeed if they are not executed on a MDB thread.
		/// In this case the SynchronizationContext can be used to call such operations.
		/// </summary>
		/// <param name="timeSpanToExecution">
		/// TimeSpan after which the event should be executed.
		/// </param>
		/// <param name="eventAction">
		/// Event that should be executed at the given time.
		/// </param>
		/// <param name="syncContext">
		/// SynchronizationContext that will be used to publish the event.
		/// </param>
		/// <returns>
		/// Scheduled event that will be executed at the given time.
		/// </returns>
		ScheduleEvent AddEvent(TimeSpan timeSpanToExecution, Action eventAction, SynchronizationContext syncContext);

		/// <summary>
		/// Adds a premade event.
		/// </summary>
		/// <param name="scheduleEvent">
		/// Event that should be executed at his scheduled time.
		/// </param>
		void AddEvent(ScheduleEvent scheduleEvent);

		/// <summary>
		/// Gets all scheduled events.
		/// </summary>
		ReadOnlyCollection<ScheduleEvent> Events { get; }

		/// <summary>
		/// Removes an event from the schedule.
		/// </summary>
		/// <param name="scheduleEvent">
		/// Event that should be removed from the schedule.
		/// </param>
		void RemoveEvent(ScheduleEvent scheduleEvent);

		/// <summary>
		/// Clears the schedule.
		/// </summary>
		void ClearEvents();
	}
}
