// Stand-in for the UTools dongle reader (USB licence dongle and its native access library), in
// the synchronous form the MDB project runtime calls (Init, GetDongleType, TryGetLicInt, Exit).
// There is no dongle here: no dongle type is found and no licence value is read, so the caller
// reports the licensed feature as not licensed.
namespace RaldeRen.IniFile
{
    public class DongleReader
    {
        /// <summary>Dongle type code of "no dongle".</summary>
        public const int NoDongle = 0;

        public void Init()
        {
        }

        /// <summary>Returns the type code of the dongle found; there is none.</summary>
        public int GetDongleType() => NoDongle;

        /// <summary>Reads an integer licence value; without a dongle there is none.</summary>
        public bool TryGetLicInt(string sectionName, string keyName, out int resultValue)
        {
            resultValue = 0;
            return false;
        }

        public void Exit()
        {
        }
    }
}
