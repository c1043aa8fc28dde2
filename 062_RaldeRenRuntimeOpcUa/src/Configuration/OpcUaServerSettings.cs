/*
 * Holds the server's size limits, timeouts, counts and queue sizes as one settings object. The
 * constructor presets every property except ShutdownDelay, and callers may then overwrite any of
 * them through the public setters. Each property carries an Order attribute from the NetCommands
 * namespace, and its values rise by three in declaration order, from 47 to 137. No validation
 * happens here, so min/max pairs such as MinSessionTimeout and MaxSessionTimeout stay consistent
 * only if whoever sets them keeps them so.
 */
using RaldeRen.NetCommands;

namespace RaldeRen.Runtime.OpcUa.Configuration
{
    public class OpcUaServerSettings
    {
        /// <summary>
        /// Assigns the defaults in a different order from the declarations; the order has no effect
        /// because each line sets an independent property.
        /// </summary>
        public OpcUaServerSettings()
        {
            // 1048576 is 2^20, and the next value, 4194304, is four times that; MaxMessageSize
            // uses the same 4194304, so by default the largest message equals the largest byte
            // string.
            MaxStringLength = 1048576;
            MaxByteStringLength = 4194304;
            // MaxArrayLength and MaxBufferSize share 65535, which is 2^16 - 1.
            MaxArrayLength = 65535;
            MaxMessageSize = 4194304;
            MaxBufferSize = 65535;
            OperationTimeout = 600000;
            ChannelLifetime = 300000;
            SecurityTokenLifetime = 3600000;
            DiagnosticsEnabled = false;
            MaxSessionCount = 100;
            // The session timeout bounds default to 10000 and 3600000, so the minimum starts below
            // the maximum; nothing here keeps it so after either setter is used.
            MinSessionTimeout = 10000;
            MaxSessionTimeout = 3600000;
            MaxBrowseContinuationPoints = 10;
            MaxQueryContinuationPoints = 10;
            MaxHistoryContinuationPoints = 100;
            MaxRequestAge = 600000;
            // MinPublishingInterval 100 sits below MaxPublishingInterval 3600000, and
            // PublishingResolution 50 is half the minimum interval.
            MinPublishingInterval = 100;
            MaxPublishingInterval = 3600000;
            PublishingResolution = 50;
            MaxSubscriptionLifetime = 3600000;
            MaxMessageQueueSize = 100;
            MaxNotificationQueueSize = 100;
            MaxNotificationsPerPublish = 1000;
            MinMetadataSamplingInterval = 1000;
            MaxRegistrationInterval = 30000;
            MaxPublishRequestCount = 20;
            MaxEventQueueSize = 10000;
            MaxTrustListSize = 100;
            MaxSubscriptionCount = 255;
            MinSubscriptionLifetime = 10000;
        }

        [Order(47)]
        public bool DiagnosticsEnabled { get; set; }

        [Order(50)]
        public int MaxStringLength { get; set; }

        [Order(53)]
        public int MaxByteStringLength { get; set; }

        [Order(56)]
        public int MaxArrayLength { get; set; }

        [Order(59)]
        public int MaxMessageSize { get; set; }

        [Order(62)]
        public int MaxBufferSize { get; set; }

        [Order(65)]
        public int OperationTimeout { get; set; }

        [Order(68)]
        public int ChannelLifetime { get; set; }

        [Order(71)]
        public int SecurityTokenLifetime { get; set; }

        [Order(74)]
        public int MaxSessionCount { get; set; }

        [Order(77)]
        public int MinSessionTimeout { get; set; }

        [Order(80)]
        public int MaxSessionTimeout { get; set; }

        [Order(83)]
        public int MaxBrowseContinuationPoints { get; set; }

        [Order(86)]
        public int MaxQueryContinuationPoints { get; set; }

        [Order(89)]
        public int MaxHistoryContinuationPoints { get; set; }

        [Order(92)]
        public int MaxRequestAge { get; set; }

        [Order(95)]
        public int MinPublishingInterval { get; set; }

        [Order(98)]
        public int MaxPublishingInterval { get; set; }

        [Order(101)]
        public int PublishingResolution { get; set; }

        [Order(104)]
        public int MaxSubscriptionLifetime { get; set; }

        [Order(107)]
        public int MaxMessageQueueSize { get; set; }

        [Order(110)]
        public int MaxNotificationQueueSize { get; set; }

        [Order(113)]
        public int MaxNotificationsPerPublish { get; set; }

        [Order(116)]
        public int MinMetadataSamplingInterval { get; set; }

        [Order(119)]
        public int MaxRegistrationInterval { get; set; }

        [Order(122)]
        public int MinSubscriptionLifetime { get; set; }

        [Order(125)]
        public int MaxPublishRequestCount { get; set; }

        [Order(128)]
        public int MaxSubscriptionCount { get; set; }

        [Order(131)]
        public int MaxEventQueueSize { get; set; }

        /// <summary>
        /// ShutdownDelay is the one property the constructor does not assign, so it stays 0 unless
        /// a caller sets it.
        /// </summary>
        [Order(134)]
        public int ShutdownDelay { get; set; }

        [Order(137)]
        public int MaxTrustListSize { get; set; }
    }
}
