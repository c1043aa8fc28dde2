/*
 * Plain result holders: ItemResult pairs a value with its timestamp, and ItemResultQ adds the OPC
 * quality of that value.
 */
#region Using Directives

using System;

#endregion

namespace RaldeRen.Driver
{
    public class ItemResult
    {
        #region public properties

        public object ItemValue { get; set; }

        public DateTime Timestamp { get; set; } 

        #endregion
    }

    public class ItemResultQ : ItemResult
    {
        #region public properties
        public OPCQuality Quality { get; set; }

        #endregion
    }
}
