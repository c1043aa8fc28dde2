/*
 * Reports application credit figures behind an LLM data header: total available, worst-case,
 * configured, active and maximum needs, and a configuration mode.
 */
namespace FAST.UI.Service.Provider.Contracts.LLM
{
    public struct LLMTotalAppCreditInfo
    {

        public LLMDataHeader DataHeader;

        public uint TotalAvailable;

        public uint WorstCaseNeeded;

        public uint Configured;

        public uint ActiveNeeded;

        public uint MaxNeeded;

        public uint ConfigMode;

    }
}
