namespace RaldeRen.RemoteService
{
   using System;
   using Runtime;
   using Runtime.Language;

   /// <summary>
   /// Defines a <see cref="IHistoricalAlarmState"/>.
   /// </summary>
   public abstract class HistoricalAlarmState
   {
      /// <summary>
      /// Gets or sets the state of the <see cref="IHistoricalAlarmState"/> to create.
      /// </summary>
      public RemAlarmStates State { get; set; }

      /// <summary>
      /// Gets or sets the activation counter of the <see cref="IHistoricalAlarmState"/> to create.
      /// </summary>
      public int ActivationCounter { get; set; }

      /// <summary>
      /// Gets or sets the activation order of the <see cref="IHistoricalAlarmState"/> to create.
      /// </summary>
      public int ActivationOrder { get; set; }

      /// <summary>
      /// Gets or sets the activation time when alarm was raised active (entered).
      /// </summary>
      public DateTimeOffset ActivationTime { get; set; }

      /// <summary>
      /// Gets or sets the deactivation time when alarm was raised inactive (leaved).
      /// </summary>
      public DateTimeOffset? DeactivationTime { get; set; }

      /// <summary>
      /// Gets or sets the acknowledge time of the alarm.
      /// </summary>
      public DateTimeOffset? AcknowledgeTime { get; set; }

      /// <summary>
      /// Gets or sets the localized alarm texts, which are optionally <see cref="LocalizableText.ParameterValues"/>.
      /// </summary>
      public RemLocalizedAlarmTexts AlarmTexts { get; set; }

      /// <summary>
      /// Gets or sets the user who initiated (caused) the alarm entry.
      /// </summary>
      public string User { get; set; }

      /// <summary>
      /// Gets or sets the machine where who initiated (caused) the alarm entry.
      /// </summary>
      public string Machine { get; set; }

      /// <summary>
      /// Gets or sets the collection of parameter values of the alarm.
      /// </summary>
      public RemParameterValue[] ParameterValues { get; set; }
   }
}
