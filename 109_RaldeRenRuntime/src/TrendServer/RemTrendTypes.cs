namespace RaldeRen.Runtime.TrendServer
{
   using System;
   using RaldeRen.RemoteService;

   /// <summary>
   /// Enumeration of records modes.
   /// </summary>
   public enum RemSampleModes
   {
      /// <summary>
      /// Asynchronous recording.
      /// </summary>
      Asynchron       = 1,

      /// <summary>
      /// Trigger recording.
      /// </summary>
      Trigger         = 3,

      /// <summary>
      /// Manual recording.
      /// </summary>
      Manual          = 6,
   }

   /// <summary>
   /// Enumeration of trendcurve modes.
   /// </summary>
   public enum RemCurveModes
   {
      /// <summary>
      /// Linear interpolation.
      /// </summary>
      Interpolated     = 0,

      /// <summary>
      /// Stepcurve interpolation.
      /// </summary>
      StepCurve       = 1,
   }

   /// <summary>
   /// Enumeration of trend filter modes.
   /// </summary>
   public enum RemTrendFilterModes
   {
      /// <summary>
      /// No filter in use.
      /// </summary>
      NoFilter       = 0,

      /// <summary>
      /// Filter uses SampleDeadband to filter active samples.
      /// </summary>
      AverageValue              = 1,

      /// <summary>
      /// Filter uses SampleDeadband to filter averaged samples.
      /// </summary>
      Averaging   = 2,

      /// <summary>
      /// Filter uses SampleDeadband to filter samples with maximum value.
      /// </summary>
      Max        = 3,

      /// <summary>
      /// Filter uses SampleDeadband to filter samples with minimum value.
      /// </summary>
      Min        = 4
   }

   /// <summary>
   /// Enumeration for hysteresis options.
   /// </summary>
   public enum RemHysteresisModes
   {
      /// <summary>
      /// No hysteresis will be used.
      /// </summary>
      NoHysteresis        = 0,

      /// <summary>
      /// Using absolute value for the difference between maximum and minimum.
      /// </summary>
      Absolute        = 1,

      /// <summary>
      /// Using X per mille of the difference between the maximum and the minimum of the trending variable from
      /// the last stored valu as hysteresis.
      /// </summary>
      PromilleMaxMin    = 2,

      /// <summary>
      /// Using X per mille of the last stored value as hysteresis.
      /// </summary>
      PromilleValue    = 3,
   }

   /// <summary>
   /// Bit mask of the sample state, if it has been stored.
   /// </summary>
   [Flags]
   public enum RemSampleStates
   {
      /// <summary>
      /// No Special State
      /// </summary>
      Standard,

      /// <summary>
      /// The value is a maximum of a series of value, if recording uses Min/Max
      /// </summary>
      MaxValue = 1,

      /// <summary>
      /// The value is a minimum of a series of value, if recording uses Min/Max
      /// </summary>
      MinValue = 2,

      /// <summary>
      /// The value is a substituted max. Max or min were missing, so the other was used.
      /// This can happen at the beginning a new files with Max/Min-Recording as substitution.
      /// </summary>
      SubstitutedMaxValue = 4,

      /// <summary>
      /// The value is a substituted min. Max or min were missing, so the other was used.
      /// This can happen at the beginning a new files with Max/Min-Recording as substitution.
      /// </summary>
      SubstitutedMinValue = 8,

      /// <summary>
      /// The value is an error state.
      /// </summary>
      ErrorValue = 16,

      /// <summary>
      /// The hysteresis is true.
      /// </summary>
      HysteresisValue = 32,

      /// <summary>
      /// The recording did not happen on good quality.
      /// </summary>
      BadQuality = 16777216,

      /// <summary>
      /// The recording has been started in this sample.
      /// </summary>
      StartedRecording = 67108864,

      /// <summary>
      /// The archive was cleared before writing this sample.
      /// </summary>
      ArchiveCleared = 134217728,

      /// <summary>
      /// This is the first value of a new trend file.
      /// </summary>
      FirstValueInNewFile = 268435456,

      /// <summary>
      /// The current recorded value is greater than the maximum defined for the trend point.
      /// This is only for runtime
      /// </summary>
      OutsideInterval = 536870912,

      /// <summary>
      /// Trend2D has several sets of value for a X. This sample has a 'one time event' double entry
      /// for a X value.
      /// </summary>
      SameYNewX = 1073741824
   }

   /// <summary>
   /// The result of setting a trend archive.
   /// </summary>
   public enum RemSetTrendArchiveSuccess
   {
      /// <summary>
      /// Setting was successful.
      /// </summary>
      Succeeded,

      /// <summary>
      /// The archive name is invalid.
      /// </summary>
      InvalidArchive,

      /// <summary>
      /// There was an error in the trend display object.
      /// </summary>
      TrendResultHasErrors,

      /// <summary>
      /// The client is not registered.
      /// </summary>
      ClientNotRegistered,

      /// <summary>
      /// Setting failed.
      /// </summary>
      Failed
   }

   /// <summary>
   /// Type of trend system configuration change.
   /// </summary>
   public enum RemTrendSystemConfigurationChangeType
   {
      /// <summary>
      /// ArchiveStarted event.
      /// </summary>
      ArchiveStarted,

      /// <summary>
      /// ArchiveStopped event.
      /// </summary>
      ArchiveStopped,

      /// <summary>
      /// DataChanged event.
      /// </summary>
      DataChanged
   }

   /// <summary>
   /// The result of deleting a trend.
   /// </summary>
   public enum RemDeleteTrendSuccess
   {
      /// <summary>
      /// Trend was deleted.
      /// </summary>
      Succeeded,

      /// <summary>
      /// The archive name is invalid.
      /// </summary>
      UnknownArchive,

      /// <summary>
      /// The trend name is invalid.
      /// </summary>
      UnknownTrend,

      /// <summary>
      /// Deleting failed.
      /// </summary>
      Failed
   }

   /// <summary>
   /// The result of setting display parameters.
   /// </summary>
   public enum RemSetTrendDisplayParamsSuccess
   {
      /// <summary>
      /// Setting was successful.
      /// </summary>
      Succeeded,

      /// <summary>
      /// The archive name is invalid.
      /// </summary>
      UnknownArchive,

      /// <summary>
      /// The trend name is invalid.
      /// </summary>
      UnknownTrendName,

      /// <summary>
      /// Setting failed.
      /// </summary>
      Failed
   }

   /// <summary>
   /// The result of storing trend samples.
   /// </summary>
   public enum RemStoreTrendSamplesSuccess
   {
      /// <summary>
      /// Store samples was successful.
      /// </summary>
      Succeeded,

      /// <summary>
      /// The archive name is invalid.
      /// </summary>
      UnknownArchive,

      /// <summary>
      /// The trend name is invalid.
      /// </summary>
      UnknownTrend,

      /// <summary>
      /// The variable name is invalid.
      /// </summary>
      UnknownVariableName,

      /// <summary>
      /// Writing Failed.
      /// </summary>
      Failed
   }

   /// <summary>
   /// The result of setting online trend state.
   /// </summary>
   public enum RemSetTrendStateSuccess
   {
      /// <summary>
      /// The state was successfully set.
      /// </summary>
      Succeeded,

      /// <summary>
      /// SetTrendState was called with an invalid trend name.
      /// </summary>
      UnknownTrend,

      /// <summary>
      /// The client is not registered.
      /// </summary>
      TrendIsNotRegistered
   }
}
