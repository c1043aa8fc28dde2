/*
 * Identifies a logging event by application ID, category and event name. Equality requires the
 * exact same runtime type and culture-invariant, case-sensitive matches on all three strings;
 * derived types add their own fields by overriding OnEquals.
 */
using System;
using RaldeRen.Communication.NetCommand;
using RaldeRen.NetCommands;
using RaldeRen.Runtime;

namespace RaldeRen.Diagnostics.Communication
{
    /// <summary>
    /// Unique identification of a logging event
    /// </summary>
    public class LogEvent
    {
        #region Overrides
        /// <summary>
        /// Expects a non-null other of the same runtime type, which Equals checks before calling
        /// it.
        /// </summary>
        protected virtual bool OnEquals(LogEvent other)
        {
            return string.Equals(ApplicationId, other.ApplicationId, StringComparison.InvariantCulture) &&
                   string.Equals(Category, other.Category, StringComparison.InvariantCulture) &&
                   string.Equals(EventName, other.EventName, StringComparison.InvariantCulture);
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Because the types must match exactly, a LogEvent never equals an instance of a
            // derived type, even with the same three fields.
            if (obj.GetType() != this.GetType()) return false;
            return OnEquals((LogEvent) obj);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // Unchecked lets the multiply-by-397 steps wrap on overflow instead of throwing; null
            // fields contribute 0.
            unchecked
            {
                var hashCode = (ApplicationId != null ? StringComparer.InvariantCulture.GetHashCode(ApplicationId) : 0);
                hashCode = (hashCode*397) ^ (Category != null ? StringComparer.InvariantCulture.GetHashCode(Category) : 0);
                hashCode = (hashCode*397) ^ (EventName != null ? StringComparer.InvariantCulture.GetHashCode(EventName) : 0);
                return hashCode;
            }
        }
        #endregion

        /// <summary>Application the event this event belongs to.</summary>
        public string ApplicationId { get; set; }

        /// <summary>Category in which the event is located.</summary>
        public string Category { get; set; }

        /// <summary>Event name the event has.</summary>
        public string EventName { get; set; }
    }
}
