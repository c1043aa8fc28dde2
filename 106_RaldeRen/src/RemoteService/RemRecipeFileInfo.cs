/*
 * Describes the last change to a recipe file: the user and machine, the time as a DateTimeOffset
 * with its UTC offset, and a free-text description.
 */
using System;

using RaldeRen.NetCommands;

namespace RaldeRen.RemoteService
{
    public class RemRecipeFileInfo
    {
        [Order(120)]
        public string UserName
        {
            get;
            set;
        }

        [Order(123)]
        public string MachineName
        {
            get;
            set;
        }

        [Order(126)]
        public DateTimeOffset LastChanged
        {
            get;
            set;
        }

        [Order(129)]
        public string Description
        {
            get;
            set;
        }
    }
}
