/*
 * Exception carrying the timestamp and quality of a variable value that could not be used,
 * identified either by handle or by name.
 */
using System;
using System.Runtime.InteropServices;

namespace RaldeRen.Runtime.VariableServer
{
    public class InvalidVariableValueException : Exception
    {
        String variableName;
        int errorCode;

        /// <summary>
        /// Only this constructor sets VariableHandle and wraps errorCode in a COMException as
        /// InnerException; the name-based ones leave VariableHandle 0 and use the default message.
        /// </summary>
        public InvalidVariableValueException(uint variableHandle, DateTime dateTime, DataQuality quality, int errorCode) : base("InvalidVariableValueException" , new COMException("InvalidVariableValueException" , errorCode )) 
        {
            VariableHandle = variableHandle;
            Timestamp = dateTime;
            Quality = quality;
        }

        public InvalidVariableValueException(String variableName, DateTime timestamp, DataQuality quality, int errorCode)
        {
            this.variableName = variableName;
            this.Timestamp = timestamp;
            this.Quality = quality;
            this.errorCode = errorCode;
        }

        public InvalidVariableValueException(String variableName, DateTime timestamp, DataQuality quality)
        {
            this.variableName = variableName;
            this.Timestamp = timestamp;
            this.Quality = quality;
        }

        public uint VariableHandle { get; private set; }

        public DateTime Timestamp { get; private set; }

        public DataQuality Quality { get; private set; }
    }
}
