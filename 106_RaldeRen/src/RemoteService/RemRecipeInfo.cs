/*
 * Reports the state of one recipe class: two change flags and the details of the recipe last
 * loaded to the buffer, last sent to the process and last saved to file. Each of those three is a
 * RemRecipeInfoDetails giving directory, name, description, timestamp, user and machine.
 */
using System;

using RaldeRen.NetCommands;

namespace RaldeRen.RemoteService
{
    [Serializable]
    public class RemRecipeClassInfo
    {
        [Order(266)]
        public string Class
        {
            get;
            set;
        }

        [Order(268)]
        public bool HasChangesForFile
        {
            get;
            set;
        }

        [Order(270)]
        public bool HasChangesForPlc
        {
            get;
            set;
        }

        [Order(272)]
        public RemRecipeInfoDetails LastRecipeLoadedToBuffer
        {
            get;
            set;
        }

        [Order(274)]
        public RemRecipeInfoDetails LastRecipeSentToProcess
        {
            get;
            set;
        }

        [Order(276)]
        public RemRecipeInfoDetails LastRecipeSavedToFile
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Also marked Serializable, because runtime serialization of RemRecipeClassInfo walks these
    /// nested details and fails on a nested type without the attribute.
    /// </summary>
    [Serializable]
    public class RemRecipeInfoDetails
    {
        [Order(283)]
        public string Directory
        {
            get;
            set;
        }

        [Order(285)]
        public string Name
        {
            get;
            set;
        }

        [Order(287)]
        public string Description
        {
            get;
            set;
        }

        [Order(289)]
        public DateTimeOffset Timestamp
        {
            get;
            set;
        }

        [Order(291)]
        public string User
        {
            get;
            set;
        }

        [Order(293)]
        public string Machine
        {
            get;
            set;
        }
    }

}
