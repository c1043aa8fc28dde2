/*
 * Carries the sub-parameter values before and after a parameter changed; LocalizedText diffs the
 * two arrays to swap nested updaters.
 */
using System;
using RemService = RaldeRen.RemoteService;

namespace RaldeRen.Runtime.System.Language
{
    /// <summary>
    /// Description of ParameterChangedEventArgs.
    /// </summary>
    public class ParameterChangedEventArgs : EventArgs
    {
        public RemService.RemParameterValue[] PreviousSubParameterValues
        {
            get; set;
        }

        public RemService.RemParameterValue[] CurrentSubParameterValues
        {
            get; set;
        }

        /// <summary>
        /// Shared instance with empty arrays, meaning no sub-parameters changed; its setters are
        /// public, so assigning to them affects every user.
        /// </summary>
        public static readonly ParameterChangedEventArgs Nothing = new ParameterChangedEventArgs
        {
            PreviousSubParameterValues = new RemService.RemParameterValue[0],
            CurrentSubParameterValues = new RemService.RemParameterValue[0]
        };
    }
}
