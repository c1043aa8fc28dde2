/*
 * Keeps a date-time parameter at the current time: it needs no subscription to attach, and the
 * timer's calls to UpdateByTimer write the timer's timestamp into it.
 */
using System;
using System.Threading.Tasks;
using RemService = RaldeRen.RemoteService;

namespace RaldeRen.Runtime.System.Language
{
    /// <summary>
    /// A system time parameter: the localized text's one-second timer sets it to the current time.
    /// </summary>
    internal class UpdateDateTimeParameterValue : IUpdateParameterValue
    {
        private readonly RemService.RemValueParameterValue parameterValue;

        internal UpdateDateTimeParameterValue(RemService.RemValueParameterValue parameterValue)
        {
            this.parameterValue = parameterValue;
        }

        public event EventHandler<ParameterChangedEventArgs> ParameterChanged;

        public RemService.RemParameterValue ParameterValue => this.parameterValue;

        public Task<bool> DoAttachAsync()
        {
            return Task.FromResult(true);
        }

        public Task<bool> DoDetachAsync()
        {
            // Detaching reports true only while a ParameterChanged handler is still subscribed.
            return Task.FromResult(this.ParameterChanged != null);
        }

        public bool UpdateByTimer(DateTime timestamp)
        {
            // Timestamp and value get the same instant, and true is always returned, so each timer
            // tick counts as a change.
            this.parameterValue.Timestamp = timestamp;
            this.parameterValue.Value = timestamp;
            return true;
        }
    }
}
