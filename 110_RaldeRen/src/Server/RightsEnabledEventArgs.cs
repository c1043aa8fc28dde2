using System;

namespace RaldeRen.Server
{
    /// <summary>
    /// Allow or forbid rights event args
    /// </summary>
    class RightsEnabledEventArgs : EventArgs
    {
        /// <summary>
        /// User tries to allow or forbids the redefaind rights
        /// </summary>
        public bool Enabled { get; set; }

        /// <summary>
        /// The redefaind rights to allow or forbid
        /// </summary>
        public string[] Rights { get; set; }
    }
}
