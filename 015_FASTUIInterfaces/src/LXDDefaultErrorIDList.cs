/*
 * Error ID list that stores device errors as LXDDeviceError items, together with the culture and
 * file fields from its interface.
 */
using System.Collections.Generic;
using System.Globalization;
using LXD;

namespace FAST.UI.Interfaces
{
    public class LXDDefaultErrorIDList : ILXDErrorIDList
    {
        #region members
        /// <summary>
        /// Not part of ILXDErrorIDList, so code holding the interface must cast to reach it.
        /// </summary>
        public List<LXDDeviceError> ErrorList
        { get; set; }

        public CultureInfo CultureInfo
        { get; set; }

        public string CommunicationPath
        { get; set; }

        public string LdpFile
        { get; set; }

        public string LxdFile
        { get; set; }
        #endregion
    } // class

} // namespace
