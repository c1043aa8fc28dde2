/*
 * Data carriers for one trend system configuration change: the archive, who modified it, the
 * change type and a data payload. The payload carries a cause, and its derived type adds a trend
 * definition.
 */
using RaldeRen.NetCommands;
using RaldeRen.RemoteService;

namespace RaldeRen.Runtime.TrendServer
{
    public class RemTrendSystemConfigurationChangeData
    {
        [Order(17)]
        public RemItemModifiedCause Cause { get; set; }
    }

    public class RemTrendSystemConfigurationChanges
    {
        [Order(23)]
        public string Archive { get; set; }

        [Order(26)]
        public string ModifiedBy { get; set; }

        [Order(29)]
        public RemTrendSystemConfigurationChangeType ChangeType { get; set; }

        /// <summary>
        /// Typed as the base class, so it can also hold a RemTrendConfigurationChangeData with its
        /// trend definition.
        /// </summary>
        [Order(32)]
        public RemTrendSystemConfigurationChangeData Data { get; set; }
    }

    public class RemTrendConfigurationChangeData : RemTrendSystemConfigurationChangeData
    {
        [Order(38)]
        public RemTrendDefinition TrendDefinition { get; set; }
    }
}
