/*
 * Carries one recorded change to a recipe variable: which variable, when, which user on which
 * machine, and the value before and after. Both values are typed object, so any value travels
 * boxed.
 */
using System;

using RaldeRen.NetCommands;

namespace RaldeRen.RemoteService
{
    public class RemRecipeChange
    {
        [Order(97)]
        public string VariableName
        {
            get;
            set;
        }

        [Order(100)]
        public DateTimeOffset Timestamp
        {
            get;
            set;
        }

        [Order(103)]
        public string UserName
        {
            get;
            set;
        }

        [Order(106)]
        public string MachineName
        {
            get;
            set;
        }

        [Order(109)]
        public object PreviousValue
        {
            get;
            set;
        }

        [Order(112)]
        public object NewValue
        {
            get;
            set;
        }
    }
}
