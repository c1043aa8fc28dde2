/*
 * Carries a structure version and the LEM event ID to clear.
 */
using FAST.UI.Runtime;

namespace FAST.UI.Service.Provider.Contracts.LEM
{
    public struct LEMClearErrorData
    {



        public uint Version;

        public LEM_EVENT_ID EventId;

    }
}
