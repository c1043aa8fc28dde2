using System;
using System.Text;

using FAST.UI.Logging.Contracts;

using RaldeRen.Runtime.AlarmServer;
namespace FAST.UI.LEM
{
    public class LEMServiceCurrentAlarmsHandling
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="alarmServer"></param>
        /// <param name="logger"></param>
        public LEMServiceCurrentAlarmsHandling(IAlarmServer alarmServer, ILogger logger)
        {
            _logger = logger;
            _alarmServer = alarmServer;
        }

        #region Fields
        /// <summary> Logger</summary>
        private ILogger _logger;
        /// <summary> Alarm Server </summary>
        private IAlarmServer _alarmServer;
        /// <summary> LEM User Info</summary>
        private readonly LEMUserInfo _lemUserInfo = new LEMUserInfo();
        #endregion

        #region Constants
        /// <summary> Param1          </summary>
        private const string PARAM1 = "Param1";
        /// <summary> Param2          </summary>
        private const string PARAM2 = "Param2";
        /// <summary> OnlineAlarm     </summary>
        private const string OnlineAlarmName = "OnlineAlarm";
        /// <summary> OnlineAlarm text group     </summary>
        private const string OnlineAlarmTextGroup = "FAST.OnlineAlarms.TextOnlineAlarm";

        #endregion


        /// <summary>
        /// Computes a 32-bit hash code from the given text.
        /// </summary>
        /// <param name="strText"></param>
        /// <returns></returns>
        private uint GetUInt32HashCode(string strText)
        {
            // Null and empty text both map to 0. Hashed text can also give 0, so 0 does not prove
            // the text was empty.
            if (string.IsNullOrEmpty(strText))
                return 0;

            // Encoding.Unicode is UTF-16 little-endian. Changing the encoding changes every code
            // derived so far.
            byte[] message = Encoding.Unicode.GetBytes(strText);

            // SHA-1 gives a 20-byte digest, so the reads at offsets 0, 8 and 16 all stay in range.
            // Bytes 4 to 7 and 12 to 15 are left out of the result.
            byte[] hashValue = hash.ComputeHash(message);
            uint i1 = BitConverter.ToUInt32(hashValue, 0);
            uint i2 = BitConverter.ToUInt32(hashValue, 8);
            uint i3 = BitConverter.ToUInt32(hashValue, 16);

            // XOR-folding the three words keeps the code unchanged for the same text on every run,
            // unlike string.GetHashCode.
            uint i4 = i1 ^ i2 ^ i3;
            // This is the bitwise complement of i4. For example, i4 = 0 gives 4294967295.
            uint i5 = UInt32.MaxValue - i4;

            return i5;
        }



        /// <summary>Alarm text par.</summary>
        private string TextParameterName = "#Text#";
        private readonly System.Security.Cryptography.SHA1 hash = new System.Security.Cryptography.SHA1CryptoServiceProvider();
    }
}
