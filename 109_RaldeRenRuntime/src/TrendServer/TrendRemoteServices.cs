using RaldeRen.NetCommands;
using RaldeRen.ProjectFileModel;
using RaldeRen.RemoteService;

namespace RaldeRen.Runtime.TrendServer
{
    /// <summary>
    ///  This class acts as a wrapper for <see cref="RemSample"/>
    /// </summary>
    public static class RemTrendSampleExtensions
    {
        /// <summary>
        /// Create a copy of the given trend sample.
        /// </summary>
        /// <param name="trendSample">Trend sample, which needs a copy.</param>
        /// <returns>The copied <see cref="RemSample"/></returns>
        public static RemSample Copy(this RemSample trendSample)
        {
            // Copies the fields into a new object, so changing the copy's State does not touch the
            // source. Value is shared, not cloned.
            return new RemSample
            {
                State = trendSample.State,
                Timestamp = trendSample.Timestamp,
                DataQuality = trendSample.DataQuality,
                Value = trendSample.Value,
            };
        }
    }

    /// <summary>
    /// Remote object definition for storable trend data
    /// </summary>
    public class RemStorableTrendSample
    {
        /// <summary>
        /// Timestamp.
        /// </summary>
        /// <value>
        /// The timestamp.
        /// </value>
        [Order(10)]
        public System.DateTime Timestamp { get; set; }

        /// <summary>
        /// Trend value.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        [Order(13)]
        public object Value { get; set; }
    }

    /// <summary>
    /// Remote object definition for storable trend data with additional DataQuality info.
    /// </summary>
    public class RemStorableTrendSampleWithQuality : RemStorableTrendSample
    {
        /// <summary>
        /// Data quality.
        /// </summary>
        /// <value>
        /// The quality of the data.
        /// </value>
        [Order(20)]
        public ushort DataQuality { get; set; }
    }

    /// <summary>
    /// Remote object definition for a trend sample.
    /// </summary>
    public class RemSample
    {
        /// <summary>
        /// Timestamp
        /// </summary>
        /// <value>
        /// The timestamp.
        /// </value>
        [Order(104)]
        public System.DateTime Timestamp { get; set; }

        /// <summary>
        /// Trend value.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        [Order(107)]
        public object Value { get; set; }

        /// <summary>
        /// The internal trend status
        /// </summary>
        /// <value>
        /// The status.
        /// </value>
        [Order(110)]
        public RemSampleStates State { get; set; }

        /// <summary>
        /// Gets or sets the data quality.
        /// </summary>
        /// <value>
        /// The data quality.
        /// </value>
        [Order(113)]
        public int DataQuality { get; set; }
    }

    /// <summary>
    /// Remote object definition for a trend sample including the <see cref="TrendId"/>.
    /// </summary>
    public class RemSampleExt : RemSample
    {
        /// <summary>
        /// The trend Id.
        /// </summary>
        /// <value>
        /// The trend id.
        /// </value>
        [Order(119)]
        public uint TrendId { get; set; }
    }

    /// <summary>
    /// Remote object definition for trend change
    /// </summary>
    public class RemTrendSampleExt : RemSampleExt
    {
    }

    /// <summary>
    /// Remote object definition for trend data change
    /// </summary>
    public class RemTrendDataChanges
    {
        /// <summary>
        /// The name of the archive
        /// </summary>
        /// <value>
        /// The archive.
        /// </value>
        [Order(130)]
        public string Archive { get; set; }

        /// <summary>
        /// Gets or sets trend data.
        /// </summary>
        /// <value>
        /// The data.
        /// </value>
        [Order(133)]
        public RemTrendData[] Data { get; set; }
    }

    /// <summary>
    /// Remote object definition for trend data
    /// </summary>
    public class RemTrendData
    {
        /// <summary>
        /// The trend name
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        [Order(139)]
        public string Name { get; set; }

        /// <summary>
        /// The trend id
        /// </summary>
        /// <value>
        /// The id.
        /// </value>
        [Order(142)]
        public uint Id { get; set; }

        /// <summary>
        /// Sample data
        /// </summary>
        /// <value>
        /// The samples.
        /// </value>
        [Order(145)]
        public RemSample[] Samples { get; set; }
    }

    /// <summary>
    /// Remote object definition for an archive
    /// </summary>
    public class RemArchiveDefinition
    {
        /// <summary>
        /// The name of the archive
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        [Order(164)]
        public string Name { get; set; }

        /// <summary>
        /// The localized text
        /// </summary>
        /// <value>
        /// The localized text.
        /// </value>
        [Order(167)]
        public string LocalizableText { get; set; }

        /// <summary>
        /// The trend recording mode
        /// </summary>
        /// <value>
        /// The sample mode.
        /// </value>
        [Order(176)]
        public RemSampleModes SampleMode { get; set; }

        /// <summary>
        /// The trend scan time in ms
        /// </summary>
        /// <value>
        /// The scan time.
        /// </value>
        [Order(179)]
        public int ScanTime { get; set; }

        /// <summary>
        /// The max. number of trend samples which will be stored in the trend file
        /// </summary>
        /// <value>
        /// The max samples.
        /// </value>
        [Order(182)]
        public int MaxSamples { get; set; }

        /// <summary>
        /// Gets or sets the trend names.
        /// </summary>
        /// <value>
        /// The trend names.
        /// </value>
        [Order(187)]
        public string[] TrendNames { get; set; }

        /// <summary>
        /// Gets or sets the parameters.
        /// </summary>
        /// <value>
        /// The parameters.
        /// </value>
        [Order(190)]
        public RemParameter[] Parameters { get; set; }
    }

    /// <summary>
    /// Remote object definition for an hysteresis
    /// </summary>
    public class RemTrendHysteresisDefinition
    {
        /// <summary>
        /// Gets or sets the maximum.
        /// </summary>
        /// <value>
        /// The maximum.
        /// </value>
        [Order(198)]
        public double Max { get; set; }

        /// <summary>
        /// Gets or sets the minimum.
        /// </summary>
        /// <value>
        /// The minimum.
        /// </value>
        [Order(201)]
        public double Min { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        [Order(204)]
        public double Value { get; set; }

        /// <summary>
        /// Gets or sets the mode.
        /// </summary>
        /// <value>
        /// The mode.
        /// </value>
        [Order(207)]
        public RemHysteresisModes Mode { get; set; }
    }
}
