/*
 * An exception carrying an application name, a category, an event name and the string forms of
 * extra arguments, kept across binary serialization. GetObjectData writes the three strings, then
 * the argument count, then each argument under an indexed key. The serialization constructor reads
 * them back using the same scheme.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace RaldeRen.Runtime
{
    [Serializable]
    public class RuntimeException : Exception, ISerializable
    {
        public string ApplicationId { get; private set; }

        public string Category { get; private set; }

        public string Event { get; private set; }

        public string[] Arguments { get; private set; }

        public RuntimeException()
        {
        }

        /// <summary>
        /// The message is category and event joined by a dot, such as "Io.ReadFailed". Each
        /// argument is stored through ToString, and a null args array leaves Arguments null.
        /// </summary>
        [Obsolete("Use dotnet exceptions.")]
        public RuntimeException(string category, string eventName, params object[] args) : base(category + "." + eventName)
        {
            ApplicationId = AppDomain.CurrentDomain.FriendlyName;
            Category = category;
            Event = eventName;
            Arguments = args?.Select(arg => arg.ToString()).ToArray();
        }

        protected RuntimeException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            ApplicationId = info.GetString(nameof(ApplicationId));
            Category = info.GetString(nameof(Category));
            Event = info.GetString(nameof(Event));

            var argLength = info.GetInt32("ArgumentsLength");
            // A count of zero leaves Arguments null, so an empty array comes back as null after a
            // round trip.
            if (argLength <= 0)
            {
                return;
            }

            var argsList = new List<string>();
            for (var index = 0; index < argLength; index++)
            {
                argsList.Add(info.GetString($"Arguments[{index}]"));
            }

            Arguments = argsList.ToArray();
        }

        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue(nameof(ApplicationId), ApplicationId);
            info.AddValue(nameof(Category), Category);
            info.AddValue(nameof(Event), Event);

            // A null Arguments is written as count 0 with no indexed entries.
            var arguments = Arguments ?? Array.Empty<string>();
            info.AddValue("ArgumentsLength", arguments.Length);
            for (var index = 0; index < arguments.Length; index++)
            {
                info.AddValue($"Arguments[{index}]", arguments[index]);
            }

            base.GetObjectData(info, context);
        }
    }
}
