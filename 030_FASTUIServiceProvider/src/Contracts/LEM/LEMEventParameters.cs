/*
 * Groups the parameter items that go with one LEM event.
 */
using System.Runtime.InteropServices;

namespace FAST.UI.Service.Provider.Contracts.LEM
{
    public struct LEMEventParameters
    {



        /// <summary>
        /// Marshals as an inline block of exactly ten LEMParameterItem entries, not as a pointer.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public LEMParameterItem[] EventParameters;
    
    }
}
